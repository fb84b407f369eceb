/*
 * Lets another process on the same machine raise window, menu and tablet-tool events in this one
 * over a named pipe, and keeps one shared set of credentials. LorvatorConnectHost.Start builds one
 * LorvatorConnectService, hosts that very object on the pipe and returns it so the caller can
 * subscribe to its events. Each remote call then runs a service method that raises the matching
 * event through its On...Event method. LorvatorConnectClient is the calling side: Connect builds a
 * proxy for the same pipe URL and binding settings, and a keep-alive tick rebuilds the proxy when
 * its channel has faulted.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Diagnostics;
using Lorvator.Utility;

namespace Lorvator.ActionPoint.Remoting
{
    /// <summary>
    /// Serializable holder for the values stored by SetCredentials. A fresh instance has null
    /// strings and Guid.Empty, which is also the state ResetCredentials restores. GetCredentials
    /// returns the service's one instance, so a remote caller gets a serialized copy while an
    /// in-process caller gets the live object.
    /// </summary>
    [DataContractAttribute]
    public class Credentials
    {
        private string username;
        private string password;
        private Guid districtID;
        private string districtName;

        [DataMemberAttribute]
        public string UserName
        {
            get { return username; }
            set { username = value; }
        }

        [DataMemberAttribute]
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        [DataMemberAttribute]
        public Guid DistrictID
        {
            get { return districtID; }
            set { districtID = value; }
        }

        [DataMemberAttribute]
        public string DistrictName
        {
            get { return districtName; }
            set { districtName = value; }
        }
    }

	/// <summary>
	/// Owns the WCF host for the connect service; Stop closes the host that Start opened, so Start
	/// must have run first.
	/// </summary>
	public class LorvatorConnectHost
	{
		private string urlService;
		private string urlMeta;
		private	LorvatorConnectService service;
		private ServiceHost host;

		#region Methods

		public LorvatorConnectService Start()
		{
			try
			{
				urlService = @"net.pipe://localhost/ConnectService";

				service = new LorvatorConnectService();
                // Giving ServiceHost an object rather than a type makes every call land on this
                // one instance, which requires the InstanceContextMode.Single behavior declared on
                // LorvatorConnectService.
                host = new ServiceHost(service, new Uri(LocalPipe.Address(@"net.pipe://localhost/ConnectService")));

				NetNamedPipeBinding pipe = new NetNamedPipeBinding();
				// Security is turned off here and in every client channel built below; both ends
				// must use the same mode or the channel cannot be established.
				pipe.Security.Mode = NetNamedPipeSecurityMode.None;
				host.AddServiceEndpoint(typeof(ILorvatorConnectService), LocalPipe.Binding(pipe), LocalPipe.Address(urlService));

				// If anything in building or opening the host throws, the catch traces it and
				// Start returns null, so a caller must check the result before subscribing to
				// events.
				host.Open();
			}
			catch (Exception exc)
			{
				Trace.WriteLine(exc.ToString());
				return null;
			}
			// SingletonInstance is the object passed to the ServiceHost constructor, so this is
			// the same instance held in service.
			return host.SingletonInstance as LorvatorConnectService;
		}

		public void Stop()
		{
			host.Close();
		}

		#endregion

	}

	/// <summary>
	/// Every client shares this one object, so its events and credentials are common to all
	/// callers. Each service method wraps the raise in try/catch and only traces failures, so an
	/// exception from an event subscriber is not sent back to the remote caller.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public class LorvatorConnectService : ILorvatorConnectService
	{
		// Event Handler for processing menu events
		public delegate void ServiceEventHandler(object sender, System.EventArgs e);
        /// <summary>
        /// Created once in the constructor and never replaced; SetCredentials and ResetCredentials
        /// change it in place.
        /// </summary>
        private Credentials credentials;

		// Event Handler for processing tablet tool events
		public delegate void TabletToolEventHandler(object sender, TabletToolEventArgs e);

        public event ServiceEventHandler ShowWindowEvent;
        public event ServiceEventHandler ShowPreferencesEvent;
        public event ServiceEventHandler ShowZalveDexEvent;
        public event ServiceEventHandler ShowContentManagerEvent;
        public event ServiceEventHandler ShowResultsEvent;
        public event ServiceEventHandler ShowParticipantsEvent;
        public event ServiceEventHandler ShowSurveyBarEvent;
        public event TabletToolEventHandler TabletToolEvent;   

        public LorvatorConnectService()
        {
            credentials = new Credentials();
        }

        /// <summary>
        /// Gives a client a call with no effect for probing the channel;
        /// LorvatorConnectClient.timer_Elapsed uses it and rebuilds its proxy when the call reports
        /// a faulted channel.
        /// </summary>
        public void KeepAlive()
        {
            // This is a no-op -- but keeps the Service "Alive"
        }

        #region Events

        public void ShowWindow()
        {
            try
            {
                // Subscribers receive null rather than EventArgs.Empty as the event data, as in
                // every Show... method here.
                OnShowWindowEvent(this, null);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }
        }

        public void ShowPreferences()
        {
            try
            {
                OnShowPreferencesEvent(this, null);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }
        }

        public void ShowZalveDex()
        {
            try
            {
                OnShowZalveDexEvent(this, null);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }
        }

        public void ShowContentManager()
        {
            try
            {
                OnShowContentManagerEvent(this, null);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }
        }

        public void ShowResults()
        {
            try
            {
                OnShowResultsEvent(this, null);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }
        }

        public void ShowParticipants()
        {
            try
            {
                OnShowParticipantsEvent(this, null);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }
        }

        public void ShowSurveyBar()
        {
            try
            {
                OnShowSurveyBarEvent(this, null);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }
        }

        /// <summary>
        /// Overwrites all four values as given, with no checks; null strings or Guid.Empty are
        /// stored as they are.
        /// </summary>
        public void SetCredentials(string Username, string Password, Guid DistrictID, string DistrictName)
        {
            try
            {
                credentials.UserName = Username;
                credentials.Password = Password;
                credentials.DistrictID = DistrictID;
                credentials.DistrictName = DistrictName;
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }
        }

        /// <summary>
        /// Returns to the state of a fresh Credentials: null strings and Guid.Empty. Unlike
        /// SetCredentials it has no try/catch.
        /// </summary>
        public void ResetCredentials()
        {
            credentials.UserName = null;
            credentials.Password = null;
            credentials.DistrictID = Guid.Empty;
            credentials.DistrictName = null;
        }

        /// <summary>
        /// Returns the shared instance, not a copy, so in-process changes made through it are what
        /// every later caller sees.
        /// </summary>
        public Credentials GetCredentials()
        {
            return credentials;
        }
        #endregion

        #region Tablet Tools

        public void UsePen()
        {
            try
            {
                // The Use... methods and ClearTools differ only in the TabletTool value placed in
                // the event data; subscribers tell them apart by e.Tool.
                TabletToolEventArgs ttEvent = new TabletToolEventArgs(TabletToolEventArgs.TabletTool.Pen);
                OnTabletToolEvent(this, ttEvent);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }
        }

        public void UseHighlighter()
        {
            try
            {
                TabletToolEventArgs ttEvent = new TabletToolEventArgs(TabletToolEventArgs.TabletTool.Highlight);
                OnTabletToolEvent(this, ttEvent);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }
        }

        public void UseLineTool()
        {
            try
            {
                TabletToolEventArgs ttEvent = new TabletToolEventArgs(TabletToolEventArgs.TabletTool.Line);
                OnTabletToolEvent(this, ttEvent);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }
        }

        public void UseTextTool()
        {
            try
            {
                TabletToolEventArgs ttEvent = new TabletToolEventArgs(TabletToolEventArgs.TabletTool.Text);
                OnTabletToolEvent(this, ttEvent);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }
        }

        public void UseMediaTool()
        {
            try
            {
                TabletToolEventArgs ttEvent = new TabletToolEventArgs(TabletToolEventArgs.TabletTool.Media);
                OnTabletToolEvent(this, ttEvent);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }
        }

        /// <summary>
        /// Signals that no tool is selected through the same TabletToolEvent, using
        /// TabletTool.None.
        /// </summary>
        public void ClearTools()
        {
            try
            {
                TabletToolEventArgs ttEvent = new TabletToolEventArgs(TabletToolEventArgs.TabletTool.None);
                OnTabletToolEvent(this, ttEvent);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }
        }
		#endregion

        /// <summary>
        /// Raises the event with this as sender whatever sender was passed in, and does nothing
        /// when no handler is subscribed. Every On...Event method below follows the same pattern,
        /// and being virtual each can be overridden by a subclass.
        /// </summary>
        public virtual void OnTabletToolEvent(object sender, TabletToolEventArgs e)
        {
            if (TabletToolEvent != null)
            {
                TabletToolEvent(this, e);
            }
        }

        public virtual void OnShowWindowEvent(object sender, System.EventArgs e)
        {
            if (ShowWindowEvent != null)
            {
                ShowWindowEvent(this, e);
            }
        }

        public virtual void OnShowPreferencesEvent(object sender, System.EventArgs e)
        {
            if (ShowPreferencesEvent != null)
            {
                ShowPreferencesEvent(this, e);
            }
        }

        public virtual void OnShowZalveDexEvent(object sender, System.EventArgs e)
        {
            if (ShowZalveDexEvent != null)
            {
                ShowZalveDexEvent(this, e);
            }
        }

        public virtual void OnShowContentManagerEvent(object sender, System.EventArgs e)
        {
            if (ShowContentManagerEvent != null)
            {
                ShowContentManagerEvent(this, e);
            }
        }

        public virtual void OnShowResultsEvent(object sender, System.EventArgs e)
        {
            if (ShowResultsEvent != null)
            {
                ShowResultsEvent(this, e);
            }
        }

        public virtual void OnShowParticipantsEvent(object sender, System.EventArgs e)
        {
            if (ShowParticipantsEvent != null)
            {
                ShowParticipantsEvent(this, e);
            }
        }

        public virtual void OnShowSurveyBarEvent(object sender, System.EventArgs e)
        {
            if (ShowSurveyBarEvent != null)
            {
                ShowSurveyBarEvent(this, e);
            }
        }
    }

    /// <summary>
    /// Calling side of the pipe. Client stays null until Connect runs and can be replaced by the
    /// keep-alive or fault handlers, so callers should read the field each time rather than keep a
    /// copy.
    /// </summary>
    public class LorvatorConnectClient
    {
        private System.Timers.Timer timer;
        private string endPointAddr;
        public ILorvatorConnectService Client;
    
		#region Methods

		public void Connect()
		{
            // Saved in a field so the fault and keep-alive paths rebuild the proxy for the same
            // address.
            endPointAddr = @"net.pipe://localhost/ConnectService";

            EndpointAddress endpointAddress = new EndpointAddress(endPointAddr);

            NetNamedPipeBinding netpipe = new NetNamedPipeBinding();
            netpipe.Security.Mode = NetNamedPipeSecurityMode.None;

            // CreateChannel returns a proxy without contacting the service; the channel opens on
            // the first call, so a missing host shows up only then.
            Client = ChannelFactory<ILorvatorConnectService>.CreateChannel(LocalPipe.Binding(netpipe), new EndpointAddress(LocalPipe.Address(endPointAddr)));
            IContextChannel channel = Client as IContextChannel;
            // Proxies made by ChannelFactory implement IContextChannel, so this cast succeeds; a
            // call that runs past 20 seconds ends in a TimeoutException.
            channel.OperationTimeout = new TimeSpan(0, 0, 20);   // 20 seconds time out
		}

        public void Close()
        {
            // Close on a Faulted channel throws, so a faulted channel is aborted instead; a null
            // Client, as before Connect, is skipped.
            ICommunicationObject ico = this.Client as ICommunicationObject;
            if (ico != null)
            {
                if (ico.State == CommunicationState.Faulted)
                    ico.Abort();
                else
                    ico.Close();
            }
        }

        /// <summary>
        /// Aborts the faulted channel and, if the sender is the service proxy, builds a new one on
        /// the saved address with a 5-second timeout instead of the 20 seconds Connect sets.
        /// </summary>
        void ico_Faulted(object sender, EventArgs e)
        {
            ICommunicationObject ico = sender as ICommunicationObject;
            if (ico != null)
                ico.Abort();

            if (sender is ILorvatorConnectService)
            {
                // Re-Create Client Channel
                EndpointAddress endpointAddress = new EndpointAddress(endPointAddr);

                NetNamedPipeBinding netpipe = new NetNamedPipeBinding();
                netpipe.Security.Mode = NetNamedPipeSecurityMode.None;

                Client = ChannelFactory<ILorvatorConnectService>.CreateChannel(LocalPipe.Binding(netpipe), new EndpointAddress(LocalPipe.Address(endPointAddr)));
                IContextChannel channel = Client as IContextChannel;
                channel.OperationTimeout = new TimeSpan(0, 0, 5);   // 5 seconds time out
            }
        }

        /// <summary>
        /// Probes the channel with KeepAlive. Only CommunicationObjectFaultedException leads to a
        /// new proxy; any other failure, including a timeout, is traced and the same proxy is kept
        /// for the next tick.
        /// </summary>
        private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (Client != null)
            {
                try
                {
                    // Need to stop the timer from firing while we are communicating
                    timer.Stop();

                    Client.KeepAlive();
                }
                catch (CommunicationObjectFaultedException exc)
                {
                    Trace.WriteLine(exc.ToString());
                    // Re-Create Client Channel
                    EndpointAddress endpointAddress = new EndpointAddress(endPointAddr);

                    NetNamedPipeBinding netpipe = new NetNamedPipeBinding();
                    netpipe.Security.Mode = NetNamedPipeSecurityMode.None;

                    Client = ChannelFactory<ILorvatorConnectService>.CreateChannel(LocalPipe.Binding(netpipe), new EndpointAddress(LocalPipe.Address(endPointAddr)));
                    IContextChannel channel = Client as IContextChannel;
                    channel.OperationTimeout = new TimeSpan(0, 0, 5);   // 5 seconds time out
                }
                catch (Exception exc)
                {
                    Trace.WriteLine(exc.ToString());
                }
                finally
                {
                    // Allow the timer to fire again once we are done communicating
                    timer.Start();
                }
            }
        }
		#endregion
    }

    /// <summary>
    /// Event data holding one TabletTool value, fixed at construction and read-only afterward.
    /// </summary>
    public class TabletToolEventArgs : System.EventArgs
    {
        /// <summary>
        /// Enum for different available tools on tablet
        /// </summary>
        public enum TabletTool
        {
            None,           // No selection in tablet tray
            Pen,            // Pen tool was selected in table tray
            Highlight,      // Highlight tool will highlight text and images
            Line,           // Straight line tool (hold down shift key to draw vertical/horizontal lines)
            Text,           // Text entry tool
            Media,           // Media tool
            ClearScreen,    // Clear screen command
            Close           // Close Tablet control
        }

        private TabletTool tool;

        public TabletToolEventArgs(TabletTool tool)
        {
            this.tool = tool;
        }

        public TabletTool Tool
        {
            get { return tool; }
        }
    }
}

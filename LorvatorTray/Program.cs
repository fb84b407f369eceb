using System;
using System.IO;
using System.ServiceModel;
using System.Windows.Forms;
using Lorvator.Logging;
using Lorvator.ActionPoint;
using Lorvator.ActionPoint.Remoting;
using Lorvator.ActionPoint.Participants;
using Lorvator.ActionPoint.Forms;
using Lorvator.Utility;
using Lorvator.Services;

namespace LorvatorTray
{
    /// <summary>
    /// The top of the running program: sets up logging and the global exception handler, hosts the
    /// Lorvator service (the session engine for client applications), 023's Connect service and
    /// QuavoRia (the WizTeach service), starts FileDrop, then runs the message loop that the services and forms of the parts use.
    /// It shows no window of its own.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Follows the online processing of uploaded results (Lorvator.Global.ResultsSubmissionMonitor).
        /// </summary>
        private static Lorvator.Global.ResultsFileManager resultsFileManager;

        /// <summary>
        /// Made on the UI thread: the services' events, which arrive on WCF and watcher threads,
        /// open their forms through it.
        /// </summary>
        private static Control invoker;
        private static LorvatorService lorvatorService;
        private static LorvatorConnectHost connectHost;
        private static FileDrop fileDrop;
        /// <summary>The WizTeach bridge: dropped command files pose its questions.</summary>
        private static QuavoRia quavoRia;
        private static ServiceHost quavoRiaHost;
        private static DallaZo.Web.PelleTo pelleTo;

        [STAThread]
        public static void Main(string[] args)
        {
            Trace.CreateLogFileNameInCommonAppData("LorvatorTray", 10);
            UnhandledExceptionManager.SetGlobalExceptionHandler();
            Trace.WriteLine("LorvatorTray started");

            Application.EnableVisualStyles();
            invoker = new Control();
            invoker.CreateControl();

            lorvatorService = new LorvatorService(invoker);
            if (!lorvatorService.Start())
            {
                // Another LorvatorTray serves it.
                Trace.WriteLine("LorvatorTray: the Lorvator service could not be opened; ending");
                return;
            }

            resultsFileManager = new Lorvator.Global.ResultsFileManager(true);

            connectHost = new LorvatorConnectHost();
            LorvatorConnectService connect = connectHost.Start();
            if (connect != null)
            {
                connect.ShowWindowEvent += delegate { OnUIThread(delegate { Lorvator.ActionPoint.ActionPoint.LorvatorToolbar.Show(); }); };
                connect.ShowPreferencesEvent += delegate { OnUIThread(delegate { new PresentationSetup2().Show(); }); };
                connect.ShowZalveDexEvent += delegate { OnUIThread(ShowZalveDex); };
                connect.ShowContentManagerEvent += delegate { OnUIThread(delegate { StartProgram("ContentManager.exe"); }); };
                connect.ShowResultsEvent += delegate { OnUIThread(delegate { new ResultsMergerForm().Show(); }); };
                connect.ShowParticipantsEvent += delegate { OnUIThread(ShowParticipants); };
                connect.ShowSurveyBarEvent += delegate { OnUIThread(delegate { StartProgram("Survey.exe"); }); };
            }
            else
                connectHost = null;

            quavoRia = new QuavoRia();
            quavoRia.Owner = invoker;
            quavoRiaHost = HostQuavoRia();
            fileDrop = new FileDrop();
            fileDrop.FileDropEvent += delegate(object sender, System.Xml.XmlNode node) { OnUIThread(delegate { quavoRia.ProcessExternalCommand(node); }); };

            Application.ApplicationExit += delegate
            {
                lorvatorService.Stop();
                if (connectHost != null)
                    connectHost.Stop();
                if (quavoRiaHost != null)
                    quavoRiaHost.Close();
                if (pelleTo != null)
                    pelleTo.Dispose();
            };
            lorvatorService.Started = true;
            Application.Run(new ApplicationContext());
        }

        private static void OnUIThread(MethodInvoker action)
        {
            invoker.BeginInvoke(action);
        }

        /// <summary>
        /// Serves QuavoRia at net.pipe://localhost/QuavoRia (net.tcp on localhost under Mono), as the
        /// Connect service is served. Null when it cannot be opened.
        /// </summary>
        private static ServiceHost HostQuavoRia()
        {
            try
            {
                string url = LocalPipe.Address("net.pipe://localhost/QuavoRia");
                ServiceHost host = new ServiceHost(quavoRia, new Uri(url));
                NetNamedPipeBinding pipe = new NetNamedPipeBinding();
                pipe.Security.Mode = NetNamedPipeSecurityMode.None;
                host.AddServiceEndpoint(typeof(IQuavoRia), LocalPipe.Binding(pipe), url);
                host.Open();
                return host;
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
                return null;
            }
        }

        /// <summary>
        /// The participant wizard. A list it hands on in a temporary file (SavedQPLFilePath, when it
        /// saves to the QPL manager) is filed with the participant lists, where QPLFileManager and the setup dialogs find them.
        /// </summary>
        private static void ShowParticipants()
        {
            ParticipantWizardForm wizard = new ParticipantWizardForm(Lorvator.Languages.ReadCsv.SharedLocalizer);
            wizard.FormClosed += delegate
            {
                string made = wizard.SavedQPLFilePath;
                if (wizard.DialogResult == DialogResult.OK && wizard.SaveToQPLManager && File.Exists(made))
                {
                    File.Copy(made, Path.Combine(Lorvator.IO.IO.RemotesFolder, Path.GetFileName(made)), true);
                    File.Delete(made);
                }
            };
            wizard.Show();
        }

        /// <summary>
        /// The content site, signed in with the online account when there is one.
        /// </summary>
        private static void ShowZalveDex()
        {
            if (pelleTo == null)
                pelleTo = new DallaZo.Web.PelleTo();
            pelleTo.ShowSearchSite(ConnectSettings.FromDefaultFile().ContentSiteURL, null);
        }

        /// <summary>
        /// Starts a program of the suite installed beside this one (ActionPoint's presence probes look there).
        /// </summary>
        private static void StartProgram(string fileName)
        {
            Helpers.StartProcess(Path.Combine(Lorvator.ActionPoint.ActionPoint.AssemblyDirectory, fileName), null, true);
        }
    }
}

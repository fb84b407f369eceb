/*
 * Wraps a duplex WCF named-pipe channel to the Lorvator service for one client application.
 * Connect launches the tray process if none is running, retries opening the channel for up to 20
 * seconds, waits for the tray to report it has started, and then pings the service on a timer.
 * RequestHost records the application ID that most later calls pass to the service. The other
 * public methods forward to the channel and return a fixed default when no channel exists. Fault
 * handling aborts the faulted channel and, for the channel Connect opened, builds a replacement;
 * Close ends the channel asynchronously and stops the timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Windows.Forms;
using Lorvator.Data;
using Lorvator.Shared;
using System.Drawing;
using System.Threading;
using Lorvator.Utility;
using Lorvator.ActionPoint.Forms.PopUps;
using System.Diagnostics;
using Lorvator.ActionPoint.Presentation.ManualPresentation;


namespace Lorvator.Services.Client
{
    /// <summary>
    /// Holds one channel per instance in client. The instance methods assume Connect has run first
    /// and RequestHost after it, since most calls send the application ID that RequestHost stores.
    /// </summary>
    public class LorvatorServiceClientEx
    {
        /// <summary>
        /// Set by Connect and read by ico_Faulted, so a rebuilt channel goes to the same address.
        /// </summary>
        string endPointAddr;
        /// <summary>
        /// Kept so ico_Faulted can create the replacement channel on the same callback object.
        /// </summary>
        InstanceContext instanceContext;
        /// <summary>
        /// Replaced by Connect and again by ico_Faulted; every wrapper below checks it for null
        /// before use.
        /// </summary>
        ILorvatorService client;
        /// <summary>
        /// Static, so it is shared by all instances and by CreateLorvatorClient; it ends up
        /// pointing at whichever channel was created last.
        /// </summary>
        static IContextChannel icc;

        /// <summary>
        /// Opens a separate duplex channel that no instance tracks, without the retry, tray start
        /// or keep-alive that Connect adds; the caller owns the returned channel.
        /// </summary>
        public static ILorvatorService CreateLorvatorClient(object LorvatorServiceCallBack)
        {
            // The InstanceContext routes service callbacks to the given object.
            InstanceContext instanceContext = new InstanceContext(LorvatorServiceCallBack);

            string endPointAddr = "net.pipe://localhost/Lorvator.Services/LorvatorService";

            // This also replaces the static icc; the Faulted handler acts on the channel that
            // faulted, whichever path created it.
            ILorvatorService client = CreateLorvatorServiceChannel(instanceContext, endPointAddr);

            icc = client as IContextChannel;
            // Open with no argument uses the binding's default open timeout, and a failure throws
            // to the caller.
            icc.Open();
            icc.Faulted += new EventHandler(icc_Faulted);

            return client;
        }

        /// <summary>
        /// Shared by every channel. It aborts the channel that faulted (the sender), not whatever
        /// channel icc points to at that moment. A faulted channel cannot be closed gracefully,
        /// only aborted.
        /// </summary>
        static void icc_Faulted(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLine("-------------Client icc Faulted--------------");

                Trace.WriteLine(e.ToString());

                ((ICommunicationObject)sender).Abort();
            }
            catch (Exception err)
            {
                Trace.WriteLine(err.ToString());
            }
        }

        // duplex service clients
        public bool Connect(ILorvatorServiceCallback callback)
        {
            try
            {
                // Its result decides below whether to wait for the tray to report readiness.
                bool issueTrayStart = StartTrayIfNotRunning();

                // for first time calls this will cause us to wait 20 seconds before giving up on the service client Open request.
                DateTime timeout = DateTime.Now.AddSeconds(20);
                // Ends the loop only when Open returns without throwing.
                bool isOpened = false;
                // Saved in the field so ico_Faulted can rebuild a channel to the same address.
                endPointAddr = "net.pipe://localhost/Lorvator.Services/LorvatorService";

                // if starting Lorvator for first time, sometimes the localhost name is not resolved immediately so try for 20 seconds
                do
                {
                    try
                    {
                        // A fresh context and channel on each attempt, because a channel whose
                        // Open failed cannot be opened again.
                        instanceContext = new InstanceContext(callback);

                        client = CreateLorvatorServiceChannel(instanceContext, endPointAddr);
                        icc = client as IContextChannel;
                        // Each attempt subscribes the same static handler, which aborts only the
                        // channel that faulted.
                        icc.Faulted += new EventHandler(icc_Faulted);
                        // Each attempt waits at most 5 seconds, and a failure is swallowed and
                        // retried at once with no pause; if every attempt times out, attempts
                        // start near 0, 5, 10 and 15 seconds, so about four fit before the
                        // 20-second deadline.
                        icc.Open(TimeSpan.FromSeconds(5));

                        isOpened = true;
                        // Added only after Open succeeds, so only the connected channel gets
                        // rebuilt on a fault; handlers run in subscription order, so icc_Faulted
                        // aborts first and ico_Faulted then rebuilds.
                        icc.Faulted += new EventHandler(ico_Faulted);
                    }
                    catch (System.Exception)
                    {
                    }
                }
                while (!isOpened && DateTime.Now < timeout);

                // Reached after the deadline with every attempt failed.
                if (!isOpened)
                    return false;

                // if Open() call succeeded then the work is done - we just need to see if we issued a Start for the tray and wait for it to complete
                // first, get rid of the keepalive timer
                try
                {
                    // Stops a timer left by an earlier Connect on this instance, so two timers
                    // never ping at once.
                    if (keepAliveTimer != null)
                    {
                        keepAliveTimer.Dispose();
                        keepAliveTimer = null;
                    }
                }
                catch (System.Exception)
                {
                }

                // Only when this call launched the tray; a tray already running is not waited for.
                if (issueTrayStart)
                {
                    timeout = DateTime.Now.AddSeconds(30);
                    // IsTrayStarted is a service call, polled every 100 ms for up to 30 seconds,
                    // about 300 checks; if it throws, the outer catch returns false even though
                    // the channel is open.
                    while (!client.IsTrayStarted() && DateTime.Now < timeout)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                }

                //----------------------------------------------
                // setup keepAliveTimer
                //----------------------------------------------
                keepAliveTimer = new System.Threading.Timer(new TimerCallback(doKeepAlive), null, 0, 300000);
                // Returns true even when the 30-second wait ended without the tray reporting
                // started.
                return true;
            }
            catch (System.Exception ex)
            {
                // Errors outside the open loop end up here and report failure.
                Trace.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Builds a duplex channel but does not open it; each caller opens it with its own timeout.
        /// </summary>
        static ILorvatorService CreateLorvatorServiceChannel(InstanceContext instanceContext, string endPointAddress)
        {
            // LocalPipe.Address receives the fixed pipe address string.
            EndpointAddress endPoint = new EndpointAddress(LocalPipe.Address(endPointAddress));
            NetNamedPipeBinding binding = new NetNamedPipeBinding();

            // A process-wide ServicePointManager setting, so it applies to all later HTTP
            // connections, not only this channel.
            System.Net.ServicePointManager.DefaultConnectionLimit = 200;

            // No transport security is applied on this pipe.
            binding.Security.Mode = NetNamedPipeSecurityMode.None;
            // These limits are raised to Int32.MaxValue so large presentations and images passed
            // in calls stay within the binding's quotas.
            binding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
            binding.MaxReceivedMessageSize = Int32.MaxValue;
            binding.MaxBufferPoolSize = Int32.MaxValue;

            ILorvatorService channel = DuplexChannelFactory<ILorvatorService>.CreateChannel(instanceContext, LocalPipe.Binding(binding), endPoint);

            // Overwrites the static icc, which is why the callers' handlers use it right after
            // this returns.
            icc = channel as IContextChannel;
            icc.OperationTimeout = new TimeSpan(0, 5, 0);

            // This overrides the 5-minute value just set, so the effective timeout is unlimited. A
            // call that hangs in the service blocks its caller indefinitely. (Mono waits at most
            // Int32.MaxValue milliseconds and refuses TimeSpan.MaxValue.)
            icc.OperationTimeout = LocalPipe.OnMono ? TimeSpan.FromMilliseconds(Int32.MaxValue) : TimeSpan.MaxValue;
            return channel;
        }

        /// <summary>
        /// Returns true only when this call launched the tray process, and it does not wait for the
        /// process to start; Connect does the waiting.
        /// </summary>
        public static bool StartTrayIfNotRunning()
        {
            Process[] p = Process.GetProcessesByName("LorvatorTray");

            // The vshost name matches the tray when it runs under the Visual Studio hosting
            // process.
            if (p.Length == 0) p = Process.GetProcessesByName("LorvatorTray.vshost");

            if (p.Length == 0)
            {
                // First looks beside this assembly.
                string trayPath = ActionPoint.ActionPoint.AssemblyDirectory;
                trayPath = System.IO.Path.Combine(trayPath, "LorvatorTray.exe");
                if (!System.IO.File.Exists(trayPath))
                {
                    // Registry.GetValue returns the default when the value is missing, which here
                    // is the full exe path; combining that with the exe name again gives a path
                    // that fails the existence check below, so the method returns false.
                    string installPath = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Lorvator\\Connect", "InstallPath", trayPath);
                    trayPath = System.IO.Path.Combine(installPath, "LorvatorTray.exe");
                }
                if (System.IO.File.Exists(trayPath))
                {
                    ProcessStartInfo psi = new ProcessStartInfo(trayPath);
                    // The started process is not kept or awaited.
                    Process.Start(psi);
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Created in Connect with a due time of 0 and a period of 300000 ms, so it pings at once
        /// and then every five minutes.
        /// </summary>
        System.Threading.Timer keepAliveTimer;

        /// <summary>
        /// Runs on a thread-pool thread, so every error is swallowed rather than thrown; it sends
        /// the application ID stored by RequestHost.
        /// </summary>
        public void doKeepAlive(object stateInfo)
        {
            try
            {
                if (client != null)
                    client.KeepAlive(applicationID);
            }
            catch (System.Exception)
            {
            }
        }

        // duplex service clients
        public void Close()
        {
            // Close leaves client set, so IsConnected afterwards reports the channel's actual
            // state rather than a null check.
            ICommunicationObject ico = client as ICommunicationObject;
            if (ico != null)
            {
                // A faulted channel cannot close gracefully, so it is aborted.
                if (ico.State == CommunicationState.Faulted)
                    ico.Abort();
                else
                {
                    try
                    {
                        // The close is asynchronous and this method returns before it completes;
                        // the channel goes with it, so a Connect before the callback runs does not
                        // change the channel it ends.
                        ico.BeginClose(CloseFinished, ico);
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(e.ToString());
                    }
                }

                // Inside the null check because Connect only creates the timer after a channel has
                // opened.
                if (keepAliveTimer != null)
                {
                    keepAliveTimer.Dispose();
                    keepAliveTimer = null;
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, so a failed close (under Mono, closing the tray's session
        /// times out after a minute) is only traced: thrown, it would end the process.
        /// </summary>
        void CloseFinished(object o)
        {
            // The channel was passed as the state object to BeginClose, so it comes back through
            // AsyncState.
            IAsyncResult ar = o as IAsyncResult;
            ICommunicationObject ico = ar.AsyncState as ICommunicationObject;
            try
            {
                if (ico != null)
                    ico.EndClose(ar);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Rebuilds a channel on the saved context and address after aborting the faulted one, with
        /// a 5-second operation timeout. It uses smaller quotas than CreateLorvatorServiceChannel.
        /// </summary>
        void ico_Faulted(object sender, EventArgs e)
        {
            ICommunicationObject ico = sender as ICommunicationObject;
            if (ico != null)
                ico.Abort();

            // Other senders are aborted but not replaced.
            if (sender is ILorvatorService)
            {
                EndpointAddress endPoint = new EndpointAddress(LocalPipe.Address(endPointAddr));
                NetNamedPipeBinding binding = new NetNamedPipeBinding();
                binding.Security.Mode = NetNamedPipeSecurityMode.None;
                binding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                binding.MaxReceivedMessageSize = Int32.MaxValue;

                // Reusing instanceContext keeps callbacks going to the same object; this channel
                // gets no Faulted handler and icc is not updated, so a later fault on it is not
                // rebuilt here.
                client = DuplexChannelFactory<ILorvatorService>.CreateChannel(instanceContext, LocalPipe.Binding(binding), endPoint);
                IContextChannel channel = client as IContextChannel;
                channel.OperationTimeout = new TimeSpan(0, 0, 5);
                // Open takes the binding default timeout; an exception here is not caught in this
                // handler.
                channel.Open();
            }
        }

        public bool IsConnected
        {
            get
            {
                // True only for Opened; Created, Opening, Closing, Closed and Faulted all read as
                // disconnected.
                return (GetCommunicationState() == CommunicationState.Opened);
            }
        }

        public CommunicationState GetCommunicationState()
        {
            // With no channel this reports Closed.
            ICommunicationObject ico = client as ICommunicationObject;
            if (ico != null)
                return ico.State;
            else
                return CommunicationState.Closed;
        }

        public bool TrayStarted
        {
            get
            {
                // Each read is a round trip to the service.
                if (null != client)
                    return client.IsTrayStarted();
                else
                    return false;
            }
        }

        // duplex service clients
        public void Subscribe()
        {
            // This and Unsubscribe send no application ID.
            if (null != client)
                client.Subscribe();
        }

        // duplex service clients
        public void Unsubscribe()
        {
            if (null != client)
                client.Unsubscribe();
        }


        /// <summary>
        /// Stored by RequestHost and sent with most later calls and every keep-alive.
        /// </summary>
        Guid applicationID;
        public ServiceState RequestHost(Guid applicationID, string applicationName, ServiceAccessMode mode, string licensesFilePath = null)
        {
            if (null != client)
            {
                // Stored before the call, so it is kept even if the service refuses the host
                // request.
                this.applicationID = applicationID;
                return client.RequestHost(this.applicationID, applicationName, mode, licensesFilePath);
            }
            else
                return ServiceState.Unavailable;
        }

        /// <summary>
        /// Exceptions from this and the other plain wrappers reach the caller; only PoseQuestion
        /// and the keep-alive catch them.
        /// </summary>
        public void ReleaseHost()
        {
            if (null != client)
                client.ReleaseHost(applicationID);
        }

        public void StartPresentation(PresentationSettings settings)
        {
            if (null != client)
                client.StartPresentation(applicationID, settings);
        }

        public void StartPresentationSelfPaced(PresentationSettings settings, BasePresentation[] presentations)
        {
            if (null != client)
            {
                // Times the whole hand-off, serialization included, for the trace below.
                var t = new Stopwatch();
                t.Start();

                // Counts questions across all presentations; for example three presentations of 40
                // questions make 120, over the limit, so they go by temp files, while two of 50
                // make exactly 100 and are sent in the call itself.
                int totalPoses = 0;
                foreach (var presentation in presentations)
                {
                    totalPoses += presentation.Questions.Count;
                }
                // Stays empty unless the file path below runs, which decides which service call is
                // used.
                List<string> filenames = new List<string>(presentations.Count());

                if (totalPoses > 100)
                {
                    ProgressForm pf = new ProgressForm();
                    pf.ShowCancelButton(false);
                    string sID = String.Empty;
                    // When not running in English and the looked-up label still begins with the
                    // English phrase, the localized Please Wait text is shown instead.
                    sID = Languages.ReadCsv.SharedLocalizer.GetStringID(963);
                    if (!Languages.ReadCsv.IsEnglish)
                    {
                        if (sID.StartsWith("Saving presentations"))
                            sID = Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.PleaseWait];
                    }
                    pf.Label(sID);
                    // The bar counts presentations, not questions.
                    pf.Setup(0, presentations.Count());
                    Helpers.CenterRadForm(pf, null, null);
                    pf.Show();
                    
                    pf.Value(0);
                    pf.Refresh();
                    int progress = 0;
                    foreach (var presentation in presentations)
                    {
                        foreach (var q in presentation.Questions)
                        {
                            // Images are converted from base64 before serializing and converted
                            // back after, so each question ends in its base64 form.
                            q.ConvertBase64ImageStringToImage();
                        }

                        // serialize each presentation to a temp file.
                        var dcs = new System.Runtime.Serialization.DataContractSerializer(typeof(BasePresentation));
                        // One temp file per presentation; the service receives their paths in the
                        // same order.
                        string f = System.IO.Path.GetTempFileName();
                        filenames.Add(f);
                        using (var writer = new System.IO.FileStream(f, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                        {
                            // UTF-8 text XML; Flush runs before the using block closes the stream
                            // so all output reaches the file.
                            System.Xml.XmlDictionaryWriter w = System.Xml.XmlDictionaryWriter.CreateTextWriter(writer, Encoding.UTF8);
                            dcs.WriteObject(w, presentation);
                            w.Flush();
                        }

                        foreach (var q in presentation.Questions)
                        {
                            q.ConvertImageToBase64ImageString(-1);
                        }

                        progress++;
                        pf.Value(progress);
                        pf.Refresh();
                    }
                    // The form is only hidden and disposed when no exception occurs in the loop.
                    pf.Hide();
                    pf.Dispose();
                }

                // Sends file paths when serialization ran, otherwise passes the presentations
                // directly in the call.
                if (filenames.Count > 0)
                    client.StartPresentationSelfPacedFromFiles(applicationID, settings, filenames.ToArray());
                else
                    client.StartPresentationSelfPaced(applicationID, settings, presentations);

                t.Stop();
                // Elapsed time covers serialization and the service call together.
                Trace.WriteLine("StartPresentationSelfPaced took " + t.ElapsedMilliseconds.ToString() + " milliseconds");
                t.Start();
            }
        }

        /// <summary>
        /// The only forwarding method that catches and traces its own errors.
        /// </summary>
        public void PoseQuestion(Question q)
        {
            try
            {
                if (null != client)
                {
                    client.PoseQuestion(applicationID, q);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }

        public void InsertQuestion(Question q, int index)
        {
            if (null != client)
                client.InsertQuestion(applicationID, q, index);
        }

        public void UpdateQuestion(Question q, int index)
        {
            if (null != client)
                client.UpdateQuestion(applicationID, q, index);
        }

        public void UpdateQuestionAnswer(Lorvator.Data.Answers.AdvancedAnswer answer)
        {
            if (null != client)
                client.UpdateQuestionAnswer(applicationID, answer);
        }

        public void UpdateQuestionImage(Image image)
        {
            UpdateQuestionImage(image, null);
        }

        public void UpdateQuestionImage(Image image, Image highQualityImage)
        {
            if (null != client)
                client.UpdateQuestionImage(applicationID, image, highQualityImage);
        }

        public void UpdateQuestionBase64Image(string base64Image, string highQualityBase64Image)
        {
            if (null != client)
                client.UpdateQuestionBase64Image(applicationID, base64Image, highQualityBase64Image);
        }
        
        /// <summary>
        /// Takes an application name, not the stored ID, so it works without RequestHost.
        /// </summary>
        public bool PoseSpontaneousQuestion(string applicationName, Question q)
        {
            if (null != client)
                return client.PoseSpontaneousQuestion(applicationName, q);
            else
                return false;
        }
        
        public bool PoseSpontaneousQuestion(string applicationName, QuestionType questionType, string answer)
        {
            if (null != client)
                return client.PoseSpontaneousQuestionWithTypeAndAnswer(applicationName, questionType, answer);
            else
                return false;
        }

        /// <summary>
        /// Returns -1 when there is no channel, otherwise whatever the service returns.
        /// </summary>
        public int PresentNextQuestion()
        {
            if (null != client)
                return client.PresentNextQuestion(applicationID);
            else
                return -1;
        }
        /// <summary>
        /// Calls the overload with wrap false.
        /// </summary>
        public int PresentPreviousQuestion()
        {
            return PresentPreviousQuestion(false);
        }
        public int PresentPreviousQuestion(bool wrap)
        {
            if (null != client)
                return client.PresentPreviousQuestion(applicationID, wrap);
            else
                return -1;
        }

        public void QuestionTimeOut()
        {
            if (null != client)
                client.QuestionTimeOut(applicationID);
        }

        public void StopQuestion()
        {
            if (null != client)
                client.StopQuestion(applicationID);
        }

        public void StopPresentation()
        {
            if (null != client)
                client.StopPresentation(applicationID);
        }

        public void SaveResults(string filename)
        {
            if (null != client)
                client.SaveResults(applicationID, filename);
        }

        public void ShowChart(bool visible)
        {
            if (null != client)
                client.ShowChart(applicationID, visible);
        }

        /// <summary>
        /// Reports Unavailable with no channel, the same as RequestHost.
        /// </summary>
        public ServiceState GetState()
        {
            if (null != client)
                return client.GetState(applicationID);
            else
                return ServiceState.Unavailable;
        }

        /// <summary>
        /// With no channel it returns a new status whose fields all hold their defaults.
        /// </summary>
        public PresentationStatus GetPresentationStatus()
        {
            if (null != client)
                return client.GetPresentationStatus();
            else
                return new PresentationStatus();
        }

        /// <summary>
        /// Callers must handle null when no channel exists.
        /// </summary>
        public ParticipantList GetLatestData()
        {
            if (null != client)
                return client.GetLatestData(applicationID);
            else
                return null;
        }

        public void PickParticipant(string participantID)
        {
            if (null != client)
                client.PickParticipant(applicationID, participantID);
        }

        public void UpdateQuestionSimpleAnswer(string Answer)
        {
            if (null != client)
                client.UpdateQuestionSimpleAnswer(applicationID, Answer);
        }

        public void ShowGame(bool visible)
        {
            if (null != client)
                client.ShowGame(applicationID, visible);
        }

        public void OnToolbarEvent(LorvatorToolBarEventArgs args)
        {
            if (null != client)
                client.OnToolbarEvent(applicationID, args);
        }

        public void UpdateScreenshot()
        {
            if (null != client)
                client.UpdateScreenshot(applicationID);
        }

        public void UpdateQVRImage(Image image, int answerSlideNumber)
        {
            UpdateQVRImage(image, null, answerSlideNumber);
        }

        public void UpdateQVRImage(Image image, Image highQualityImage, int answerSlideNumber)
        {
            if (null != client)
                client.UpdateQVRImage(applicationID, image, highQualityImage, answerSlideNumber);
        }

        public void RefreshChart()
        {
            if (null != client)
                client.RefreshChart(applicationID);
        }

        public void HideToolbars(bool lorvatorBar, bool pickform)
        {
            if (null != client)
                client.HideToolbars(applicationID, lorvatorBar, pickform);
        }

        public void ShowLorvatorToolbar()
        {
            if (null != client)
                client.ShowLorvatorToolbar(applicationID);
        }

        /// <summary>
        /// Passes Rectangle.Empty as the bounds.
        /// </summary>
        public void EnableAutomaticScreenshot()
        {
            EnableAutomaticScreenshot(Rectangle.Empty);
        }
        public void EnableAutomaticScreenshot(Rectangle screenShotBounds)
        {
            if (null != client)
                client.EnableAutomaticScreenshot(applicationID, screenShotBounds);
        }

        public void DisableAutomaticScreenshot()
        {
            if (null != client)
                client.DisableAutomaticScreenshot(applicationID);
        }

        public void SubmitAnswer(ParticipantResponse participantResponse)
        {
            if (null != client)
                client.SubmitAnswer(applicationID, participantResponse);
        }
        /// <summary>
        /// Returns 0 when there is no channel.
        /// </summary>
        public int QuestionAlreadyRecorded(Question q)
        {
            if (null != client)
                return client.QuestionAlreadyRecorded(applicationID, q);
            else
                return 0;
        }

        public void ClearAnswers(int questionID)
        {
            if (null != client)
                client.ClearAnswers(applicationID, questionID);
        }

        public void StartTimer(int time)
        {
            if (null != client)
                client.StartTimer(applicationID, time);
        }

        public void Q7SetTabletMode(bool isKeyboardMode)
        {
            if (null != client)
                client.Q7SetTabletMode(applicationID, isKeyboardMode);
        }

        public void Q7ShowSpeakerNotes(string speakerNotes)
        {
            if (null != client)
                client.Q7ShowSpeakerNotes(applicationID, speakerNotes);
        }

        public void Q7ClearList()
        {
            if (null != client)
                client.Q7ClearList(applicationID);
        }

        public void RenumberQuestion(int questionID, int newID)
        {
            if (null != client)
                client.RenumberQuestion(applicationID, questionID, newID);
        }

        public void SetCurrentQuestion(Question q)
        {
            if (null != client)
                client.SetCurrentQuestion(applicationID, q);
        }

        /// <summary>
        /// Guid.Empty stands for no channel.
        /// </summary>
        public Guid GetResultsFileID()
        {
            if (null != client)
                return client.GetResultsFileID(applicationID);
            else
                return Guid.Empty;
        }

        public bool AllQuestionsVisited()
        {
            if (null != client)
                return client.AllQuestionsVisited(applicationID);
            else
                return false;
        }

        public void AddDemographic(Question question)
        {
            if (null != client)
                client.AddDemographic(applicationID, question);
        }

        /// <summary>
        /// Kept by the service per application, so each get and set is a round trip, and without a
        /// channel the setter does nothing and the getter reads false.
        /// </summary>
        public bool DoingFlashNext
        {
            get
            {
                if (null != client)
                    return client.GetDoingFlashNext(applicationID);
                else
                    return false;
            }
            set
            {
                if (null != client)
                    client.SetDoingFlashNext(applicationID, value);
            }
        }

        /// <summary>
        /// Same pattern as DoingFlashNext: each get or set is a call to the service for this
        /// application.
        /// </summary>
        public bool IssuedProceedCommand
        {
            get
            {
                if (null != client)
                    return client.GetIssuedProceedCommand(applicationID);
                else
                    return false;
            }
            set
            {
                if (null != client)
                    client.SetIssuedProceedCommand(applicationID, value);
            }
        }
    }

}

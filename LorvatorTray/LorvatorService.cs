using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using Lorvator.ActionPoint;
using Lorvator.ActionPoint.Forms.PopUps;
using Lorvator.ActionPoint.Presentation.ManualPresentation;
using Lorvator.ActionPoint.Tablet;
using Lorvator.Activation;
using Lorvator.Activation.Services;
using Lorvator.Collaboration;
using Lorvator.Data;
using Lorvator.Remotes;
using Lorvator.Shared;
using Lorvator.Utility;
using BravaTor;
using BravaTor.Interfaces;

namespace Lorvator.Services
{
    /// <summary>
    /// The Lorvator service that client applications run sessions through: one application at a
    /// time holds the host (RequestHost) and drives the session engine, PresentationPlayer, which
    /// runs on the program's UI thread; the engine's presentation, toolbar and collaboration
    /// events go to the host application and to every subscribed client.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, UseSynchronizationContext = false)]
    public class LorvatorService : ILorvatorService
    {
        private readonly Control invoker;
        private ServiceHost host;
        private PresentationPlayer player;
        private Guid hostID = Guid.Empty;
        private ServiceAccessMode hostMode;
        private ILorvatorServiceCallback hostCallback;
        private readonly List<ILorvatorServiceCallback> subscribers = new List<ILorvatorServiceCallback>();
        /// <summary>Questions posed in the running presentation, by question ID.</summary>
        private readonly HashSet<int> visited = new HashSet<int>();

        /// <summary>
        /// Set once the program has started its services.
        /// </summary>
        public bool Started { get; set; }

        /// <param name="invoker">A control made on the UI thread, which the engine runs on.</param>
        public LorvatorService(Control invoker)
        {
            this.invoker = invoker;
        }

        #region Host
        /// <summary>
        /// Opens the service at net.pipe://localhost/Lorvator.Services/LorvatorService (net.tcp on
        /// localhost under Mono). False when it cannot be opened.
        /// </summary>
        public bool Start()
        {
            try
            {
                string url = LocalPipe.Address("net.pipe://localhost/Lorvator.Services/LorvatorService");
                host = new ServiceHost(this, new Uri(url));
                NetNamedPipeBinding pipe = new NetNamedPipeBinding();
                pipe.Security.Mode = NetNamedPipeSecurityMode.None;
                pipe.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                pipe.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
                pipe.MaxReceivedMessageSize = Int32.MaxValue;
                pipe.MaxBufferPoolSize = Int32.MaxValue;
                host.AddServiceEndpoint(typeof(ILorvatorService), LocalPipe.Binding(pipe), url);
                host.Open();
                return true;
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
                host = null;
                return false;
            }
        }

        public void Stop()
        {
            if (host != null)
                host.Close();
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Runs the work on the UI thread and waits for it.
        /// </summary>
        private T OnUI<T>(Func<T> work)
        {
            return (T)invoker.Invoke(work);
        }

        /// <summary>
        /// Runs the work on the UI thread and waits for it; a failure is traced.
        /// </summary>
        private void OnUI(MethodInvoker work)
        {
            try
            {
                invoker.Invoke(work);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }
        }

        /// <summary>
        /// The engine, for the application that holds the host; null for any other caller or
        /// when no presentation was started.
        /// </summary>
        private PresentationPlayer Player(Guid applicationID)
        {
            return applicationID == hostID ? player : null;
        }

        private void Notify(Action<ILorvatorServiceCallback> send)
        {
            List<ILorvatorServiceCallback> targets;
            lock (subscribers)
            {
                targets = new List<ILorvatorServiceCallback>(subscribers);
                if (hostCallback != null && !targets.Contains(hostCallback))
                    targets.Add(hostCallback);
            }
            foreach (ILorvatorServiceCallback callback in targets)
            {
                try
                {
                    send(callback);
                }
                catch (Exception exc)
                {
                    Trace.WriteLine(exc.ToString());
                    lock (subscribers)
                        subscribers.Remove(callback);
                }
            }
        }

        private void player_PresentationEvent(object sender, PresentationEventArgs e)
        {
            Notify(c => c.OnPresentationEvent(e));
        }

        private void player_LorvatorToolbarStatusEvent(object sender, LorvatorToolbarStatusEventArgs e)
        {
            Notify(c => c.OnLorvatorToolbarEvent(e));
        }

        private void player_CollaborationEvent(object sender, CollaborationEventArgs e)
        {
            Notify(c => c.OnCollaborationEvent(e));
        }

        /// <summary>
        /// Starts a new engine on the presentations with the settings (on the UI thread).
        /// </summary>
        private void Run(PresentationSettings settings, List<IPresentation> presentations)
        {
            // The receivers come without their devices (not serialized): found again by detection, as PresentationSettings.FromFile does.
            if (settings.HardwareSettings.Hosts.Count > 0)
                settings.DetectHosts();
            OnUI(delegate
            {
                if (player != null && player.Running)
                    player.Stop();
                visited.Clear();
                player = new PresentationPlayer(presentations);
                player.PresentationEvent += player_PresentationEvent;
                player.LorvatorToolbarStatusEvent += player_LorvatorToolbarStatusEvent;
                player.CollaborationEvent += player_CollaborationEvent;
                player.PresentationSettings = settings;
                player.Run();
            });
        }

        private void Pose(Question q)
        {
            BasePresentation presentation = player.CurrentPresentation as BasePresentation;
            Question known = player.CurrentPresentation.GetQuestion(q.QuestionID);
            if (known == null && presentation != null)
                presentation.AddQuestion(q);
            else if (known != null)
                q = known;
            visited.Add(q.QuestionID);
            player.PoseQuestion(q);
        }
        #endregion

        #region ILorvatorService
        public bool IsTrayStarted()
        {
            return Started;
        }

        public void Subscribe()
        {
            ILorvatorServiceCallback callback = OperationContext.Current.GetCallbackChannel<ILorvatorServiceCallback>();
            lock (subscribers)
            {
                if (!subscribers.Contains(callback))
                    subscribers.Add(callback);
            }
        }

        public void Unsubscribe()
        {
            ILorvatorServiceCallback callback = OperationContext.Current.GetCallbackChannel<ILorvatorServiceCallback>();
            lock (subscribers)
                subscribers.Remove(callback);
        }

        /// <summary>
        /// Grants the host to the application when nobody holds it (Exclusive, or
        /// ExclusiveAllowSpontaneous when it lets other applications pose spontaneous questions);
        /// another application gets Locked, or SpontaneousOnly. The licences of the given licence
        /// file are the ones the session's checks read.
        /// </summary>
        public ServiceState RequestHost(Guid applicationID, string applicationName, ServiceAccessMode mode, string licensesFilePath = null)
        {
            lock (subscribers)
            {
                if (hostID != Guid.Empty && hostID != applicationID)
                    return GetState(applicationID);
                hostID = applicationID;
                hostMode = mode;
                hostCallback = OperationContext.Current.GetCallbackChannel<ILorvatorServiceCallback>();
            }
            Trace.WriteLine("LorvatorService: host granted to " + applicationName);
            if (!string.IsNullOrEmpty(licensesFilePath))
                ActivationManager.LicenseManager = LicenseManagerFactory.GetLicenseManager<LicenseFetcher, HddSerialNumberUniqueKeyGenerator>(Path.GetDirectoryName(licensesFilePath));
            return GetState(applicationID);
        }

        /// <summary>
        /// Ends the host's presentation and frees the host.
        /// </summary>
        public void ReleaseHost(Guid applicationID)
        {
            if (applicationID != hostID)
                return;
            StopPresentation(applicationID);
            lock (subscribers)
            {
                hostID = Guid.Empty;
                hostCallback = null;
            }
        }

        public void StartPresentation(Guid applicationID, PresentationSettings settings)
        {
            if (applicationID == hostID)
                Run(settings, new List<IPresentation> { new BasePresentation() });
        }

        public void StartPresentationSelfPaced(Guid applicationID, PresentationSettings settings, BasePresentation[] presentations)
        {
            if (applicationID == hostID)
                Run(settings, new List<IPresentation>(presentations));
        }

        /// <summary>
        /// The presentations as the client wrote them to files (DataContract XML).
        /// </summary>
        public void StartPresentationSelfPacedFromFiles(Guid applicationID, PresentationSettings settings, string[] presentations)
        {
            var dcs = new System.Runtime.Serialization.DataContractSerializer(typeof(BasePresentation));
            List<BasePresentation> read = new List<BasePresentation>();
            foreach (string file in presentations)
            {
                using (FileStream stream = File.OpenRead(file))
                    read.Add((BasePresentation)dcs.ReadObject(stream));
            }
            StartPresentationSelfPaced(applicationID, settings, read.ToArray());
        }

        /// <summary>
        /// Poses the presentation's question with the question's ID; a question the presentation
        /// does not have yet is added to it first.
        /// </summary>
        public void PoseQuestion(Guid applicationID, Question q)
        {
            PresentationPlayer p = Player(applicationID);
            if (p != null)
                OnUI(delegate { Pose(q); });
        }

        public void InsertQuestion(Guid applicationID, Question q, int index)
        {
            PresentationPlayer p = Player(applicationID);
            if (p != null)
                OnUI(delegate { ((BasePresentation)p.CurrentPresentation).InsertQuestion(index, q); });
        }

        public void UpdateQuestion(Guid applicationID, Question q, int index)
        {
            PresentationPlayer p = Player(applicationID);
            if (p != null)
                OnUI(delegate { ((BasePresentation)p.CurrentPresentation).SetQuestion(index, q); });
        }

        public void UpdateQuestionSimpleAnswer(Guid applicationID, string Answer)
        {
            PresentationPlayer p = Player(applicationID);
            if (p != null && p.CurrentQuestion != null)
                OnUI(delegate { p.CurrentQuestion.Answer = Answer; });
        }

        public void UpdateQuestionAnswer(Guid applicationID, Lorvator.Data.Answers.AdvancedAnswer answer)
        {
            PresentationPlayer p = Player(applicationID);
            if (p != null && p.CurrentQuestion != null)
                OnUI(delegate { p.CurrentQuestion.AdvancedAnswer = answer; });
        }

        public void UpdateQuestionImage(Guid applicationID, Image image, Image highQualityImage)
        {
            PresentationPlayer p = Player(applicationID);
            if (p != null)
                OnUI(delegate { p.UpdateQuestionImage(image, highQualityImage); });
        }

        public void UpdateQuestionBase64Image(Guid applicationID, string base64Image, string highQualityBase64Image)
        {
            PresentationPlayer p = Player(applicationID);
            if (p != null)
                OnUI(delegate { p.UpdateQuestionBase64Image(base64Image, highQualityBase64Image); });
        }

        /// <summary>
        /// A question from any application, while a presentation runs and its host allows
        /// spontaneous questions (or nobody holds the host). False when it is not posed.
        /// </summary>
        public bool PoseSpontaneousQuestion(string applicationName, Question q)
        {
            PresentationPlayer p = player;
            if (p == null || !p.Running || (hostID != Guid.Empty && hostMode == ServiceAccessMode.Exclusive))
                return false;
            OnUI(delegate
            {
                if (p.IsPosing)
                    p.StopQuestion();
                p.SpontaneousQuestionNumber++;
                q.IsSpontaneousQuestion = true;
                q.SpontaneousQuestionNumber = p.SpontaneousQuestionNumber;
                q.QuestionID = p.SpontaneousQuestionNumber;
                p.PoseQuestion(q);
            });
            return true;
        }

        public bool PoseSpontaneousQuestionWithTypeAndAnswer(string applicationName, QuestionType questionType, string answer)
        {
            Question q = new Question();
            q.Type = questionType;
            q.Answer = answer;
            q.Points = 1;
            return PoseSpontaneousQuestion(applicationName, q);
        }

        /// <summary>
        /// Moves the presentation to its next question; returns that question's slide number, or
        /// -1 without a presentation.
        /// </summary>
        public int PresentNextQuestion(Guid applicationID)
        {
            PresentationPlayer p = Player(applicationID);
            if (p == null)
                return -1;
            return OnUI(delegate
            {
                p.CurrentPresentation.Next();
                p.CurrentQuestion = p.CurrentPresentation.CurrentQuestion;
                return p.CurrentQuestion.SlideNumber;
            });
        }

        /// <summary>
        /// Moves to the previous question; from the first, with wrap, to the last.
        /// </summary>
        public int PresentPreviousQuestion(Guid applicationID, bool wrap)
        {
            PresentationPlayer p = Player(applicationID);
            if (p == null)
                return -1;
            return OnUI(delegate
            {
                IPresentation presentation = p.CurrentPresentation;
                if (wrap && presentation.CurrentQuestion == presentation[0])
                    presentation.Last();
                else
                    presentation.Previous();
                p.CurrentQuestion = presentation.CurrentQuestion;
                return p.CurrentQuestion.SlideNumber;
            });
        }

        public void QuestionTimeOut(Guid applicationID)
        {
            StopQuestion(applicationID);
        }

        public void StopQuestion(Guid applicationID)
        {
            PresentationPlayer p = Player(applicationID);
            if (p != null)
                OnUI(delegate { p.StopQuestion(); });
        }

        public void StopPresentation(Guid applicationID)
        {
            PresentationPlayer p = Player(applicationID);
            if (p != null && p.Running)
                OnUI(delegate { p.Stop(); });
        }

        /// <summary>
        /// Writes the results of the presentation (questions, answers, attendance and engagement)
        /// to the file.
        /// </summary>
        public void SaveResults(Guid applicationID, string filename)
        {
            PresentationPlayer p = Player(applicationID);
            if (p != null)
                OnUI(delegate { p.Student_Class.SaveResults(p.CurrentPresentation, null, true, true).Save(filename); });
        }

        public ServiceState GetState(Guid applicationID)
        {
            if (hostID == Guid.Empty)
                return ServiceState.Available;
            if (hostID == applicationID)
                return hostMode == ServiceAccessMode.Exclusive ? ServiceState.Exclusive : ServiceState.ExclusiveAllowSpontaneous;
            return hostMode == ServiceAccessMode.Exclusive ? ServiceState.Locked : ServiceState.SpontaneousOnly;
        }

        public PresentationStatus GetPresentationStatus()
        {
            PresentationStatus status = new PresentationStatus();
            PresentationPlayer p = player;
            if (p == null || !p.Running)
                return status;
            return OnUI(delegate
            {
                PresentationType type = p.PresentationSettings.SessionSettings.PresentationType;
                bool selfPaced = type == PresentationType.SelfPaced || type == PresentationType.MultipleSelfPaced;
                status.PresentationState = (p.IsPosing ? PresentationState.Posing : PresentationState.Idle)
                    | (selfPaced ? PresentationState.SelfPaced : PresentationState.Normal);
                status.QuestionNumber = p.QuestionNumber;
                status.SpontaneousQuestionNumber = p.SpontaneousQuestionNumber;
                status.NumberOfLoggedInParticipants = p.Student_Class.Participants.Count(x => x.LoginTime != null);
                Question q = p.CurrentQuestion;
                if (q != null)
                    status.NumberOfResponsesToCurrentQuestion = p.Student_Class.Participants.Count(x =>
                        (q.IsSpontaneousQuestion ? x.GetSpontaneousAnswer(q.SpontaneousQuestionNumber) : x.GetAnswer(q.QuestionID)) != null);
                return status;
            });
        }

        public ParticipantList GetLatestData(Guid applicationID)
        {
            PresentationPlayer p = Player(applicationID);
            return p == null ? null : p.Student_Class;
        }

        public void ShowChart(Guid applicationID, bool visible)
        {
            PresentationPlayer p = Player(applicationID);
            if (p != null && visible)
                p.ShowFlashGraph();
        }

        public void ShowGame(Guid applicationID, bool visible)
        {
            PresentationPlayer p = Player(applicationID);
            if (p != null)
                OnUI(delegate { p.FlashGameWindow.Visible = visible; });
        }

        /// <summary>
        /// Shows the participant's name in the pick window.
        /// </summary>
        public void PickParticipant(Guid applicationID, string participantID)
        {
            PresentationPlayer p = Player(applicationID);
            Participant participant = p == null ? null : p.Student_Class.FindParticipant(participantID);
            if (participant != null)
                OnUI(delegate
                {
                    ActionPoint.ActionPoint.PickForm.SetName(participant.Name);
                    ActionPoint.ActionPoint.PickForm.Show();
                });
        }

        /// <summary>
        /// A button of the client's toolbar acts on the session as the engine's toolbar does.
        /// </summary>
        public void OnToolbarEvent(Guid applicationID, LorvatorToolBarEventArgs e)
        {
            PresentationPlayer p = Player(applicationID);
            if (p != null)
                OnUI(delegate { p.LorvatorToolbar_LorvatorToolBarEvent(this, e); });
        }

        /// <summary>
        /// The screen becomes the posed question's picture.
        /// </summary>
        public void UpdateScreenshot(Guid applicationID)
        {
            PresentationPlayer p = Player(applicationID);
            if (p != null)
                OnUI(delegate
                {
                    using (Bitmap screen = p.GetScreen())
                        p.UpdateQuestionImage(screen, null);
                });
        }

        /// <summary>
        /// The picture of the question on the given slide, when it is the posed one.
        /// </summary>
        public void UpdateQVRImage(Guid applicationID, Image image, Image highQualityImage, int answerSlideNumber)
        {
            PresentationPlayer p = Player(applicationID);
            if (p != null && p.CurrentQuestion != null && p.CurrentQuestion.SlideNumber == answerSlideNumber)
                OnUI(delegate { p.UpdateQuestionImage(image, highQualityImage); });
        }

        public void RefreshChart(Guid applicationID)
        {
            PresentationPlayer p = Player(applicationID);
            Question q = p == null ? null : p.CurrentQuestion;
            if (q != null)
                OnUI(delegate { p.RefreshFlashGraphPicture(q.InputNumber, q.QuestionID, q.SlideNumber, q.IsSpontaneousQuestion, q.SpontaneousQuestionNumber); });
        }

        public void HideToolbars(Guid applicationID, bool lorvatorBar, bool pickform)
        {
            OnUI(delegate
            {
                if (lorvatorBar)
                    ActionPoint.ActionPoint.LorvatorToolbar.Hide();
                if (pickform)
                    ActionPoint.ActionPoint.PickForm.Hide();
            });
        }

        public void ShowLorvatorToolbar(Guid applicationID)
        {
            OnUI(delegate { ActionPoint.ActionPoint.LorvatorToolbar.Show(); });
        }

        // The engine takes no automatic screenshots (nothing sets the flag AutomaticScreenShotsEnabled
        // reads), so these two have nothing to switch.
        public void EnableAutomaticScreenshot(Guid applicationID, Rectangle screenShotBounds)
        {
        }

        public void DisableAutomaticScreenshot(Guid applicationID)
        {
        }

        public void SubmitAnswer(Guid applicationID, ParticipantResponse participantResponse)
        {
            PresentationPlayer p = Player(applicationID);
            if (p != null)
                OnUI(delegate { p.SubmitAnswer(applicationID, participantResponse); });
        }

        /// <summary>
        /// How many participants have an answer recorded for the question.
        /// </summary>
        public int QuestionAlreadyRecorded(Guid applicationID, Question q)
        {
            PresentationPlayer p = Player(applicationID);
            if (p == null)
                return 0;
            return OnUI(() => p.Student_Class.Participants.Count(x => x.GetAnswer(q.QuestionID) != null));
        }

        public void ClearAnswers(Guid applicationID, int questionID)
        {
            PresentationPlayer p = Player(applicationID);
            if (p != null)
                OnUI(delegate
                {
                    foreach (Participant participant in p.Student_Class.Participants)
                        participant.Answers.RemoveAll(a => a.ID == questionID);
                });
        }

        public void StartTimer(Guid applicationID, int time)
        {
            OnUI(delegate
            {
                ActionPoint.ActionPoint.LorvatorToolbar.TimerSet(time);
                ActionPoint.ActionPoint.LorvatorToolbar.TimerRun();
            });
        }

        /// <summary>
        /// The receivers' tablets type into the foreground application (keyboard mode) or drive
        /// the session (in control).
        /// </summary>
        public void Q7SetTabletMode(Guid applicationID, bool isKeyboardMode)
        {
            PresentationPlayer p = Player(applicationID);
            if (p != null)
                foreach (IRemoteBase remoteHost in p.PresentationSettings.HardwareSettings.GetSelectedHosts())
                    remoteHost.SetTabletMode(isKeyboardMode ? TabletMode.KeyBoardMode : TabletMode.InControl, 0);
        }

        public void Q7ShowSpeakerNotes(Guid applicationID, string speakerNotes)
        {
            if (Player(applicationID) != null)
                TabletProcessing.ListManager.SetSpeakerNotes(speakerNotes);
        }

        public void Q7ClearList(Guid applicationID)
        {
            PresentationPlayer p = Player(applicationID);
            if (p != null)
                foreach (IRemoteBase remoteHost in p.PresentationSettings.HardwareSettings.GetSelectedHosts())
                    remoteHost.MenuClearList();
        }

        public void RenumberQuestion(Guid applicationID, int questionID, int newID)
        {
            PresentationPlayer p = Player(applicationID);
            Question q = p == null ? null : p.CurrentPresentation.GetQuestion(questionID);
            if (q != null)
                OnUI(delegate { q.QuestionID = newID; });
        }

        public void SetCurrentQuestion(Guid applicationID, Question q)
        {
            PresentationPlayer p = Player(applicationID);
            if (p != null)
                OnUI(delegate { p.CurrentQuestion = q; });
        }

        public Guid GetResultsFileID(Guid applicationID)
        {
            PresentationPlayer p = Player(applicationID);
            return p == null ? Guid.Empty : p.ResultsFileID;
        }

        /// <summary>
        /// Whether every question of the presentation has been posed.
        /// </summary>
        public bool AllQuestionsVisited(Guid applicationID)
        {
            PresentationPlayer p = Player(applicationID);
            return p != null && OnUI(() => p.CurrentPresentation.Questions.All(q => visited.Contains(q.QuestionID)));
        }

        /// <summary>
        /// The demographic question joins the presentation's questions.
        /// </summary>
        public void AddDemographic(Guid applicationID, Question question)
        {
            PresentationPlayer p = Player(applicationID);
            if (p != null)
                OnUI(delegate { ((BasePresentation)p.CurrentPresentation).AddQuestion(question); });
        }

        public void SetDoingFlashNext(Guid applicationID, bool value)
        {
            PresentationPlayer p = Player(applicationID);
            if (p != null)
                p.DoingFlashNext = value;
        }

        public bool GetDoingFlashNext(Guid applicationID)
        {
            PresentationPlayer p = Player(applicationID);
            return p != null && p.DoingFlashNext;
        }

        public void SetIssuedProceedCommand(Guid applicationID, bool value)
        {
            PresentationPlayer p = Player(applicationID);
            if (p != null)
                p.IssuedProceedCommand = value;
        }

        public bool GetIssuedProceedCommand(Guid applicationID)
        {
            PresentationPlayer p = Player(applicationID);
            return p != null && p.IssuedProceedCommand;
        }

        public void KeepAlive(Guid applicationID)
        {
            // This is a no-op -- but keeps the Service "Alive"
        }
        #endregion
    }
}

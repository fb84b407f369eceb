using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using Lorvator.Data;
using Lorvator.Flash.ExternalInterface;
using Lorvator.Flash;
using Lorvator.Remotes;
using Lorvator.ActionPoint.Forms;
using Lorvator.ActionPoint.Forms.PopUps;
using Lorvator.ActionPoint.VirtualRemote;
using Lorvator.ActionPoint.Tablet;
using Lorvator.Shared;

namespace Lorvator.ActionPoint
{
    /// <summary>
    /// The session's state, which the other pieces of PresentationPlayer read and change: the
    /// activities and settings of the session, the participant list the answers go into, the
    /// receivers, virtual remotes and collaboration clients, the question being posed, and the
    /// flash game and chart windows; and the core methods the other pieces call.
    /// </summary>
    public partial class PresentationPlayer
    {
        #region SESSION
        private List<IPresentation> presentations;
        private IPresentationSettings2 presentationSettings;
        private PresentationType presentationType;
        private ITestProgressForm TestProgress;
        /// <summary>The self-paced session's marking grid while it is open.</summary>
        private MarkingGridForm markingGrid;
        private Control parent;
        private bool running;
        private bool sessionStarted;
        private bool requestExit;
        private bool requestPause;
        private bool startRunningCalledInQuit;
        private bool testProgressIsClosing;
        private bool issuedProceedCommand;
        private bool doingFlashNext;
        private DateTime PresentationStartTime;
        private GameOptions gameOptions;
        #endregion SESSION

        #region PARTICIPANTS AND REMOTES
        /// <summary>
        /// The participants of the session; every answer is recorded here.
        /// </summary>
        public ParticipantList Student_Class;
        private HostManager hostManager;
        private RemoteMap remoteMapper;
        private bool forceDuplicate;
        private bool studentsAdded;
        private int manualNumber;
        private int VRCounter;
        /// <summary>Keypad serials of logins waiting for a confirmation, by user ID.</summary>
        private Hashtable waitList = new Hashtable();
        /// <summary>Whether each remote ID logged in as a remote control.</summary>
        private Dictionary<int, bool> remoteTypes = new Dictionary<int, bool>();
        /// <summary>Test number of each remote that finished its self-paced test.</summary>
        private Dictionary<int, int> completedTests = new Dictionary<int, int>();
        private Dictionary<short, string> helpRemotes = new Dictionary<short, string>();
        private LoginHelpForm loginHelpForm;
        private LoginScreen loginScreen;
        /// <summary>The session's channel, told to remotes that log in on another one.</summary>
        private byte[] _dataDesiredChannel = new byte[1];
        #endregion PARTICIPANTS AND REMOTES

        #region QUESTION
        private Question currentQuestion;
        private Question previousPosedQuestion;
        private bool isPosing;
        private bool isBuzzIn;
        private bool isSpontaneousQuestion;
        private int spontaneousQuestionNumber;
        private int questionNumber;
        private int inputNumber;
        private int currentTake;
        /// <summary>The question index each remote answered, for the question being posed.</summary>
        private Dictionary<int, int> answers = new Dictionary<int, int>();
        /// <summary>Questions made up during the session (spontaneous questions).</summary>
        private List<Question> spontaneousQuestions = new List<Question>();
        private int totalPoints;
        private int globaltotalPoints;
        #endregion QUESTION

        #region VIRTUAL REMOTES AND COLLABORATION
        private VirtualPresentationManager vpm;
        private Dictionary<string, Participant> qvrSeatMap = new Dictionary<string, Participant>();
        private List<int> qvrTestNumbers = new List<int>();
        private bool autoQVRUpdate;
        private CollaborationServer server;
        private System.Threading.Timer streamTimer;
        private Remoting.LorvatorConnectClient wcfClient;
        #endregion VIRTUAL REMOTES AND COLLABORATION

        #region SCREEN CAPTURE
        /// <summary>Size of the desktop frames streamed to collaboration clients.</summary>
        private const int ThumbWidth = 640;
        private const int ThumbHeight = 480;
        private const int SRCCOPY = 0x00CC0020;
        private IntPtr newBMP;
        #endregion SCREEN CAPTURE

        #region GAMES AND CHARTS
        protected FlashGameController flashGameController;
        private FlashGraphController flashGraphController;
        /// <summary>The share of participants who answered, drawn while the chart updates live.</summary>
        private ProgressIndicator progressIndicator = new ProgressIndicator();
        #endregion GAMES AND CHARTS
    
        #region ANSWERS
        /// <summary>
        /// The question a remote's answer belongs to: the spontaneous question while one is posed,
        /// otherwise the question of the activity with the answer's ID.
        /// </summary>
        private Question AnsweredQuestion(RemoteAnswer answer)
        {
            if (isSpontaneousQuestion)
                return CurrentQuestion;
            return CurrentPresentation == null ? null : CurrentPresentation.GetQuestion(answer.Question);
        }

        /// <summary>
        /// Scores the answer against its question's answer key.
        /// </summary>
        private Lorvator.Data.Answers.AnswerStatus CheckAnswer(RemoteAnswer answer)
        {
            int points;
            return AnsweredQuestion(answer).CheckAnswer(answer.Answer, out points);
        }

        /// <summary>
        /// Whether the remote's participant already answered this question in this take.
        /// </summary>
        private bool AnswerExists(short remote, RemoteAnswer answer)
        {
            Participant p = Student_Class.FindParticipantByRemoteID(remote);
            if (p == null)
                return false;
            List<Answer> given = isSpontaneousQuestion ? p.SpontaneousAnswers : p.Answers;
            return given != null && given.Exists(a => a.ID == answer.Question && a.TakeNumber == currentTake);
        }

        /// <summary>
        /// Queues the answer's points for the chart window, which adds them to the participant's
        /// total. The answer is a remote event: the question's chart and game points are saved when
        /// it is stopped (SaveGraphXmlAndPoints).
        /// </summary>
        private void SendPointsToFlash(short remote, RemoteAnswer answer)
        {
            if (flashGameController != null)
                flashGameController.IsRemoteEvent = true;
            if (flashGraphController == null || !presentationSettings.SessionSettings.UseFlashGraph)
                return;
            Question q = AnsweredQuestion(answer);
            Participant p = Student_Class.FindParticipantByRemoteID(remote);
            if (q == null || p == null)
                return;
            int points;
            bool correct = q.CheckAnswer(answer.Answer, out points) == Lorvator.Data.Answers.AnswerStatus.Correct;
            TotalPoints t = new TotalPoints();
            t.ActiveThisQuestion = true;
            t.InputNumber = inputNumber;
            t.QuestionNumber = q.QuestionID;
            t.SlideNumber = q.SlideNumber;
            t.QuestionPoints = q.Points;
            t.RemoteID = remote;
            t.ParticipantID = p.ParticipantID;
            t.Name = p.Name;
            t.Selected = answer.Answer;
            t.Points_Current = points;
            t.ResponseTime = answer.TimeStamp;
            t.IsCorrectAnswer = correct;
            t.AllowChangedAnswers = presentationSettings.SessionSettings.AllowChangedAnswers;
            t.IsSpontaneousQuestion = isSpontaneousQuestion;
            t.SpontaneousQuestionNumber = spontaneousQuestionNumber;
            flashGraphController.AddQueueScoring(t);
        }
        #endregion ANSWERS

        #region GAME WINDOW
        private System.Windows.Forms.Timer keepWindowsOnTopTimer;

        private void ShowFlashGame()
        {
            flashGameController.ShowFlashGame(true);
        }

        private void HideFlashGame()
        {
            if (flashGameController != null && flashGameController.IsFlashGameVisible)
                flashGameController.ShowFlashGame(false);
        }

        /// <summary>
        /// While on, the game window and the toolbar are brought back on top every second, so a
        /// slide show cannot hide them; it is paused while a message box is open.
        /// </summary>
        private void SetKeepWindowsOnTopTimerEnabled(bool enabled)
        {
            if (keepWindowsOnTopTimer == null)
            {
                keepWindowsOnTopTimer = new System.Windows.Forms.Timer();
                keepWindowsOnTopTimer.Interval = 1000;
                keepWindowsOnTopTimer.Tick += delegate
                {
                    if (flashGameController != null && flashGameController.IsFlashGameVisible)
                        flashGameController.ShowFlashGameTopMost(true);
                    Form toolbar = LorvatorToolbar as Form;
                    if (toolbar != null && toolbar.Visible)
                        toolbar.TopMost = true;
                };
            }
            keepWindowsOnTopTimer.Enabled = enabled;
        }
        #endregion GAME WINDOW

        #region SLIDES
        /// <summary>
        /// Writes a preview picture of every question that has an image for the chart window (a
        /// preview already written is kept).
        /// </summary>
        private void CreateSlidePreviews()
        {
            if (flashGraphController == null)
                return;
            foreach (IPresentation presentation in presentations)
            {
                foreach (Question q in presentation.Questions)
                {
                    if (q.Image != null)
                        UpdateFlashGraphScreenShot(q.Image, q);
                }
            }
        }

        public void RefreshFlashGraphPicture(int inputNumber, int questionNumber, int slideNumber, bool isSpontaneousQuestion, int spontaneousQuestionNumber)
        {
            if (flashGraphController != null)
                flashGraphController.RefreshFlashGraphPicture(inputNumber, questionNumber, slideNumber, isSpontaneousQuestion, spontaneousQuestionNumber);
        }

        /// <summary>
        /// Sends the question's slide to the virtual remotes; active tells them whether they may
        /// answer it now.
        /// </summary>
        private void SendQVRSlide(Question q, bool active, string qvrIndex)
        {
            if (vpm == null || q == null)
                return;
            SessionSettings session = presentationSettings.SessionSettings;
            int slideTimer = session.TimerSettings == TimerAction.GlobalTimer ? session.GlobalTimer : q.Time;
            vpm.Pose(q, active, session.TimerSettings != TimerAction.None, slideTimer, qvrIndex);
        }
        #endregion SLIDES

        #region POSE AND STOP
        /// <summary>
        /// Opens the question for answers: the receivers and the virtual remotes get it, the chart
        /// and the toolbar start a new tally, and the answers of the previous question are
        /// forgotten.
        /// </summary>
        public void PoseQuestion(Question q)
        {
            CurrentQuestion = q;
            CurrentQuestionIndex = q.QuestionID;
            questionNumber = q.QuestionID;
            inputNumber = q.InputNumber;
            isSpontaneousQuestion = q.IsSpontaneousQuestion;
            answers.Clear();
            ActionPoint.ChartManager.SetQuestionType(q.Type, q.Answer ?? string.Empty);
            CreateFlashQuestion(q);
            RefreshFlashGraphPicture(q.InputNumber, q.QuestionID, q.SlideNumber, q.IsSpontaneousQuestion, q.SpontaneousQuestionNumber);
            if (LorvatorToolbar != null && LorvatorToolbar.IsHandleCreated)
                LorvatorToolbar.Invoke(new Action(LorvatorToolbar.Clear));
            if (hostManager != null)
                hostManager.Question(q.QuestionID, q.Type, Storage.NoStorage);
            IsPosing = true;
            QuestionPoseTime = DateTime.Now;
            SendQVRSlide(q, true, null);
            ShowQuestionStatus(true);
        }

        /// <summary>
        /// Closes the posed question: the receivers go idle and answers are no longer recorded; its
        /// chart and game points are saved.
        /// </summary>
        public void StopQuestion()
        {
            if (hostManager != null)
                hostManager.Idle();
            if (vpm != null)
                vpm.StopQuestion();
            if (isPosing)
                SaveGraphXmlAndPoints(CurrentQuestion.InputNumber, CurrentQuestion.QuestionID, CurrentQuestion.IsSpontaneousQuestion, CurrentQuestion.SpontaneousQuestionNumber);
            IsPosing = false;
            ShowQuestionStatus(false);
        }

        /// <summary>
        /// In a randomized activity the next question is the one after the current question in
        /// the shuffled list (slide numbers count in that list from 1).
        /// </summary>
        private void PresentNextQuestion()
        {
            BasePresentation presentation = CurrentPresentation as BasePresentation;
            int index = presentation.PresentationList.IndexOf(CurrentQuestion);
            if (index >= 0 && index + 1 < presentation.PresentationList.Count)
                CallPresentationGoToSlide(index + 2);
        }
        #endregion POSE AND STOP

        #region RUN AND STOP
        /// <summary>
        /// Starts the session with the settings given: the selected receivers report to
        /// RemoteBase_RemoteEvent, the participant list of the settings is used unless one was
        /// set (an empty one without either), virtual remotes join when they are on, and
        /// collaboration clients are accepted when collaboration is on.
        /// </summary>
        public void Run()
        {
            SessionSettings session = presentationSettings.SessionSettings;
            presentationType = session.PresentationType;
            if (Student_Class == null)
                Student_Class = session.ParticipantList ?? new ParticipantList();
            // The toolbar's settings show the list the session uses.
            session.ParticipantList = Student_Class;
            remoteMapper = new RemoteMap(Student_Class);

            hostManager = new HostManager();
            foreach (IRemoteBase host in presentationSettings.HardwareSettings.GetSelectedHosts())
            {
                if (!host.IsOpen)
                    host.Open();
                host.RemoteEvent += new RemoteEventHandler(RemoteBase_RemoteEvent);
                hostManager.Add(host);
                if (hidBase == null)
                    hidBase = host as Lorvator.Remotes.Base.HIDRemoteBase;
            }

            if (hidBase != null)
                _dataDesiredChannel[0] = hidBase.Channel;

            if (flashGameController == null)
                flashGameController = new FlashGameController(ClientScreen);
            flashGameController.FlashGameEvent += flashGameController_FlashGameEvent;
            flashGraphController = new FlashGraphController(ClientScreen);
            ChartSettings chart = presentationSettings.ChartSettings;
            if (session.UseFlashGraph)
                flashGraphController.SetupFlashGraph(chart.SmallPicID, chart.SmallPicFilename, chart.HtmlFilename, chart.ScreenLayoutID, session.ResultsFile, chart.UseBackground ? chart.BackgroundFilename : null);
            if (session.PresentationType == PresentationType.Game)
                flashGameController.LoadFlashGameHtml(System.IO.Path.Combine(FlashPath.AssemblyDirectory, "Games", presentationSettings.GameSettings.GameTitle + ".html"), session.ResultsFile);

            // The engine is the toolbar's host: it reads the participants from here and its
            // buttons act on the session.
            LorvatorToolbar = ActionPoint.LorvatorToolbar;
            LorvatorToolbar.Host = this;
            LorvatorToolbar.SetPresentationSettings(ref presentationSettings);
            LorvatorToolbar.LorvatorToolBarEvent += LorvatorToolbar_LorvatorToolBarEvent;
            if (session.ShowStartStop)
                LorvatorToolbar.Show();

            if (session.ShowLoginScreen)
            {
                loginScreen = new LoginScreen();
                loginScreen.Show();
            }

            // Virtual remotes join through the QVR session the setup registered; without the
            // presenter's seat (no licence) the session runs without them.
            if (presentationSettings.HardwareSettings.UseVirtualRemotes)
            {
                AdvancedSettings advanced = presentationSettings.AdvancedSettings;
                vpm = new VirtualPresentationManager();
                vpm.QVREvent += vpm_QVREvent;
                vpm.Connect(advanced.QVRUserName, advanced.QVRPassword, advanced.QVRDistrict);
                if (!vpm.Start(presentationSettings.HardwareSettings.VirtualRemoteSession, session.AllowChangedAnswers, session.UseFeedback))
                    vpm = null;
            }

            if (presentationSettings.HardwareSettings.CollaborationEnabled)
            {
                server = new CollaborationServer(presentationSettings.HardwareSettings.CollaborationServerPort);
                server.ClientConnected += delegate(object sender, Lorvator.Collaboration.ClientConnectedEventArgs e) { CollaborationClientConnected(e); };
                server.ClientReconnected += delegate(object sender, Lorvator.Collaboration.ClientConnectedEventArgs e) { CollaborationClientReconnected(e); };
                server.AnswerReceived += CollaborationClientAnswerReceived;
                server.HelpRequestReceived += CollaborationClientHelpRequestReceived;
                server.Start();
            }

            PresentationStartTime = DateTime.Now;
            running = true;
            sessionStarted = true;
            StartRunning();
        }

        /// <summary>
        /// Ends the session: the posed question is closed, the receivers stop reporting, the
        /// collaboration server and virtual remotes are let go, and the chart and game windows close.
        /// Returns true once stopped.
        /// </summary>
        public bool Stop()
        {
            if (isPosing)
                StopQuestion();
            running = false;
            if (hostManager != null)
            {
                foreach (IRemoteBase host in hostManager.GetHosts())
                    host.RemoteEvent -= new RemoteEventHandler(RemoteBase_RemoteEvent);
            }
            if (server != null)
            {
                server.Stop();
                server = null;
            }
            if (vpm != null)
                vpm.Stop();
            if (flashGameController != null)
                flashGameController.Close();
            flashGameController = null;
            if (flashGraphController != null)
                flashGraphController.Close();
            flashGraphController = null;
            if (LorvatorToolbar != null)
            {
                LorvatorToolbar.LorvatorToolBarEvent -= LorvatorToolbar_LorvatorToolBarEvent;
                if (LorvatorToolbar.IsHandleCreated)
                    LorvatorToolbar.Invoke(new Action(LorvatorToolbar.Hide));
            }
            // The marking grid closes with the session, unless its closing stopped the session.
            MarkingGridForm grid = markingGrid;
            markingGrid = null;
            if (grid != null && !testProgressIsClosing)
                parent.Invoke(new Action(delegate() { grid.FormClosed -= MarkingGridForm_FormClosed; grid.Close(); ActionPoint.MarkingGridForm = null; }));
            SaveResults();

            PresentationEventArgs args = new PresentationEventArgs();
            args.Command = PresentationCommand.Stop;
            OnPresentationEvent(args);
            return true;
        }

        /// <summary>
        /// Writes the session's results as the settings ask: to the file named (Normal, External,
        /// ResumeLater), or, named after the activity, into the results folder, where the Results
        /// Manager lists it (AutoName, LorvatorManager; ResultsFileID then names it there).
        /// </summary>
        private void SaveResults()
        {
            SessionSettings session = presentationSettings.SessionSettings;
            string path;
            switch (session.ResultsType)
            {
                case ResultsFileType.Normal:
                case ResultsFileType.External:
                case ResultsFileType.ResumeLater:
                    path = session.ResultsFile;
                    break;
                case ResultsFileType.AutoName:
                case ResultsFileType.LorvatorManager:
                    path = System.IO.Path.Combine(Lorvator.IO.IO.DefaultResultsFolder,
                        CurrentPresentation.ActivityName + " " + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".QRX");
                    break;
                default:
                    return;
            }
            if (string.IsNullOrEmpty(path))
                return;
            Student_Class.SaveResults(CurrentPresentation, spontaneousQuestions, true, true).Save(path);
            Lorvator.Global.ResultsFile file = new Lorvator.Global.ResultsFileManager(false).GetFiles()
                .Find(f => string.Equals(f.FilePath, path, StringComparison.OrdinalIgnoreCase));
            if (file != null)
                resultsFileID = file.ID;
        }

        /// <summary>
        /// The toolbar's buttons act on the session.
        /// </summary>
        public void LorvatorToolbar_LorvatorToolBarEvent(object sender, LorvatorToolBarEventArgs e)
        {
            switch (e.Button)
            {
                case LorvatorToolBarButton.StartStop:
                    ProcessStartStopToggle((bool)e.Value);
                    break;
                case LorvatorToolBarButton.PickStudent:
                    PickStudent();
                    break;
                case LorvatorToolBarButton.Chart:
                    ShowFlashGraph();
                    break;
                case LorvatorToolBarButton.ShowGame:
                    ShowFlashGame();
                    break;
                case LorvatorToolBarButton.StartGame:
                    RunTheGame();
                    break;
                case LorvatorToolBarButton.SaveResults:
                    SaveResults();
                    break;
                case LorvatorToolBarButton.ExitPresentation:
                    Stop();
                    break;
                case LorvatorToolBarButton.ShowingDialog:
                    SetKeepWindowsOnTopTimerEnabled(!(bool)e.Value);
                    break;
                case LorvatorToolBarButton.ShowCollaboration:
                    if (collaborationDashboard == null || collaborationDashboard.IsDisposed)
                        collaborationDashboard = new Lorvator.ActionPoint.Forms.Collaboration.CollaborationDashboard { ParticipantList = Student_Class };
                    collaborationDashboard.Show();
                    break;
            }
        }
        #endregion RUN AND STOP

        #region PICK AND CHART
        /// <summary>
        /// Shows the name of the participant with this remote in the pick window.
        /// </summary>
        private void PickStudent(short remote)
        {
            string name = Student_Class.GetParticipantName(remote);
            parent.Invoke(new Action(delegate()
            {
                ActionPoint.PickForm.SetName(name);
                ActionPoint.PickForm.Show();
            }));
        }

        private static readonly Random pickRandom = new Random();

        /// <summary>
        /// Picks one of the logged-in participants at random.
        /// </summary>
        private void PickStudent()
        {
            PickStudent(1, CurrentQuestion);
        }

        /// <summary>
        /// Picks a logged-in participant at random, as the pick-special menu offers: 1 from
        /// everyone, 2 using the predefined odds (PickChance), 3 among those who answered the
        /// question correctly, 4 incorrectly, 5 among those who did not answer. With nobody to pick
        /// from, the pick window says so.
        /// </summary>
        private void PickStudent(int mode, Question q)
        {
            List<Participant> candidates = new List<Participant>();
            List<int> weights = new List<int>();
            foreach (Participant p in Student_Class.Participants)
            {
                if (p.LoginTime == null)
                    continue;
                Answer answer = q == null ? null : p.GetAnswer(q.QuestionID);
                bool include;
                switch (mode)
                {
                    case 3:
                    case 4:
                        int points;
                        include = answer != null && q.HasAnswer
                            && (q.CheckAnswer(answer.Text, out points) == Lorvator.Data.Answers.AnswerStatus.Correct) == (mode == 3);
                        break;
                    case 5:
                        include = answer == null;
                        break;
                    default:
                        include = true;
                        break;
                }
                if (include)
                {
                    candidates.Add(p);
                    weights.Add(mode == 2 ? Math.Max(p.PickChance, 0) : 1);
                }
            }

            int total = 0;
            foreach (int w in weights)
                total += w;
            if (total == 0)
            {
                parent.Invoke(new Action(delegate() { ActionPoint.PickForm.SetName(null); ActionPoint.PickForm.Show(); }));
                return;
            }
            int draw = pickRandom.Next(total);
            for (int i = 0; i < candidates.Count; i++)
            {
                draw -= weights[i];
                if (draw < 0)
                {
                    PickStudent(candidates[i].RemoteID);
                    return;
                }
            }
        }

        private void ClearPickForm()
        {
            parent.Invoke(new Action(delegate()
            {
                if (ActionPoint.PickForm.Visible)
                    ActionPoint.PickForm.Hide();
            }));
        }

        /// <summary>
        /// Opens the chart window on the question being asked.
        /// </summary>
        public void ShowFlashGraph()
        {
            if (flashGraphController != null)
                parent.Invoke(new Action(delegate() { flashGraphController.ShowFlashGraph(questionNumber, isSpontaneousQuestion, spontaneousQuestionNumber); }));
        }
        #endregion PICK AND CHART


        #region INSTRUCTOR REMOTE
        /// <summary>
        /// Takes the presenter's markup tools (laser pointer, spotlight, window blind) off the
        /// screen before the instructor remote moves on.
        /// </summary>
        private void ClearMarkup()
        {
            parent.Invoke(new Action(delegate()
            {
                ActionPoint.ClearLaserPointer();
                ActionPoint.ClearSpotlight();
                ActionPoint.ClearWindowBlind();
            }));
        }

        /// <summary>
        /// Whether the slides are shown on this computer, so the instructor remote can move
        /// through them; a spontaneous session shows none.
        /// </summary>
        private bool IsComputerInstructor()
        {
            return presentationSettings.SessionSettings.PresentationType != PresentationType.Spontaneous;
        }

        /// <summary>
        /// Holds the exam where it is: the host pauses the presentation.
        /// </summary>
        private void HoldExam()
        {
            requestPause = false;
            PresentationEventArgs args = new PresentationEventArgs();
            args.Command = PresentationCommand.Pause;
            OnPresentationEvent(args);
        }

        /// <summary>
        /// Recounts the answers of the chart shown on the slide.
        /// </summary>
        private void RefreshSlideChart()
        {
            ActionPoint.ChartManager.UpdateAnswerData();
        }

        /// <summary>
        /// Poses the current question (start) or closes it; PoseQuestion and StopQuestion show the
        /// state on the toolbar.
        /// </summary>
        private void ProcessStartStopToggle(bool start)
        {
            if (start)
                PoseQuestion(CurrentQuestion);
            else
                StopQuestion();
        }

        /// <summary>
        /// The toolbar's pose/stop button shows whether a question is posed, wherever it was posed
        /// or stopped, and the host's client applications are told (toolbar status QuestionStatus).
        /// </summary>
        private void ShowQuestionStatus(bool posing)
        {
            if (LorvatorToolbar != null && LorvatorToolbar.IsHandleCreated)
                LorvatorToolbar.Invoke(new Action(delegate() { LorvatorToolbar.QuestionStatus = posing; }));
            LorvatorToolbarStatusEventArgs args = new LorvatorToolbarStatusEventArgs();
            args.toolbarAction = LorvatorToolbarAction.QuestionStatus;
            args.value = posing;
            OnLorvatorToolbarStatusEvent(args);
        }

        /// <summary>
        /// The instructor remote poses a question made up on the spot, of the type it answered
        /// with; its answers go to the participants' spontaneous answers.
        /// </summary>
        private void DoSpontaneousQuestion(IRemoteBase Base, RemoteAnswer answer)
        {
            if (isPosing)
                StopQuestion();
            spontaneousQuestionNumber++;
            Question q = new Question();
            q.Type = answer.Type;
            q.IsSpontaneousQuestion = true;
            q.SpontaneousQuestionNumber = spontaneousQuestionNumber;
            q.QuestionID = spontaneousQuestionNumber;
            spontaneousQuestions.Add(q);
            PoseQuestion(q);

            PresentationEventArgs args = new PresentationEventArgs();
            args.Command = PresentationCommand.SpontaneousQuestion;
            args.Value = q;
            OnPresentationEvent(args);
        }

        /// <summary>
        /// A remote-control keypad's answer as the question takes it: without surrounding spaces;
        /// an empty answer is not valid.
        /// </summary>
        private bool PrepareQ2Answer(Question q, ref RemoteAnswer answer)
        {
            if (q == null || answer.Answer == null)
                return false;
            answer.Answer = answer.Answer.Trim();
            return answer.Answer.Length > 0;
        }

        /// <summary>
        /// Tells the flash content that the chart's table now shows who answered.
        /// </summary>
        private void FlashTableAnswered()
        {
            FlashSetValue value = new FlashSetValue();
            value.EventName = "ShowHideTable";
            value.Value = FlashGraphController.FlashGraphTableStatus.ANSWERED.ToString();
            OnFlashContentInstructorRemote(value.ToString());
        }

        /// <summary>
        /// WizTeach draws its own chart, so the live chart is not refreshed while it runs.
        /// </summary>
        private bool WizTeachOrRemember
        {
            get { return IsWizTeachRunning(); }
        }

        /// <summary>
        /// Redraws the chart window's picture of the question being answered.
        /// </summary>
        private void RefreshFlash()
        {
            if (CurrentQuestion != null)
                RefreshFlashGraphPicture(inputNumber, questionNumber, CurrentQuestion.SlideNumber, isSpontaneousQuestion, spontaneousQuestionNumber);
        }

        /// <summary>
        /// The length of the question's text and of its answer texts, for a keypad that shows
        /// them; textType gets the answer texts' kind.
        /// </summary>
        private int GetQuestionTextInfo(IPresentation presentation, int questionID, ref int altTextLength, ref TextType textType)
        {
            Question q = presentation.GetQuestion(questionID);
            if (q == null)
                return 0;
            altTextLength = GetQuestionTextData(presentation, questionID, q.AlternateTextType).Length;
            textType = q.AlternateTextType;
            return string.IsNullOrEmpty(q.QuestionText) ? 0 : q.QuestionText.Length;
        }

        /// <summary>
        /// The question's text (TextType.None) or its answer texts, one after another separated
        /// by '|'.
        /// </summary>
        private string GetQuestionTextData(IPresentation presentation, int questionID, TextType textType)
        {
            Question q = presentation.GetQuestion(questionID);
            if (q == null)
                return string.Empty;
            if (textType == TextType.None)
                return q.QuestionText ?? string.Empty;
            return q.AlternateText == null ? string.Empty : string.Join("|", q.AlternateText.ToArray());
        }

        /// <summary>
        /// The game window, which takes the game menu's keys.
        /// </summary>
        private Lorvator.Flash.Games.Html.frmFlashGameWeb PresentationForm
        {
            get { return (Lorvator.Flash.Games.Html.frmFlashGameWeb)FlashGameWindow; }
        }
        #endregion INSTRUCTOR REMOTE

        #region SOFT KEYS
        /// <summary>
        /// A soft key of the presenter's tablet runs what the hot-key template maps to it for the
        /// application in front.
        /// </summary>
        private void ProcessSoftKey(int softKeyIndex, IRemoteBase Base)
        {
            ApplicationMapping mapping = TabletProcessing.HotKeyManager.Applications[ForegroundProcessName()];
            ActionItem item = mapping == null ? null : mapping.ActionItem(softKeyIndex);
            if (item != null)
                PerformActionItem(item, Base);
        }

        /// <summary>
        /// Without a hot-key template the tablet's fixed soft keys send their shortcuts.
        /// </summary>
        private void ProcessLegacySoftKeys(DefaultSoftKeys softKey, IRemoteBase Base)
        {
            TabletProcessing.SendKey((int)softKey);
        }

        /// <summary>
        /// A key typed on the instructor unit goes to the application in front.
        /// </summary>
        private void ProcessVirtualKey(VirtualKeyPress vk, IRemoteBase Base)
        {
            TabletProcessing.MySend(vk.Key.ToString());
        }

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int GetWindowThreadProcessId(IntPtr hWnd, out int processId);

        private static string ForegroundProcessName()
        {
            int processId;
            GetWindowThreadProcessId(GetForegroundWindow(), out processId);
            return System.Diagnostics.Process.GetProcessById(processId).ProcessName;
        }

        /// <summary>
        /// Runs one mapped action: opens a program, file or web site, sends a keystroke with its
        /// modifiers, shows a list of actions on the tablet, or runs one of the program's own
        /// functions.
        /// </summary>
        private void PerformActionItem(ActionItem item, IRemoteBase Base)
        {
            switch (item.ActionType)
            {
                case SoftkeyActions.OpenApplication:
                case SoftkeyActions.OpenFile:
                case SoftkeyActions.OpenWebsite:
                    System.Diagnostics.Process.Start(item.Action);
                    break;
                case SoftkeyActions.Keystroke:
                    TabletProcessing.MySend(item.Action);
                    break;
                case SoftkeyActions.Keystroke_CTRL:
                    TabletProcessing.MySend("^" + item.Action);
                    break;
                case SoftkeyActions.Keystroke_ALT:
                    TabletProcessing.MySend("%" + item.Action);
                    break;
                case SoftkeyActions.Keystroke_CTRL_ALT:
                    TabletProcessing.MySend("^%" + item.Action);
                    break;
                case SoftkeyActions.Keystroke_CTRL_SHIFT:
                    TabletProcessing.MySend("^+" + item.Action);
                    break;
                case SoftkeyActions.Keystroke_ALT_SHIFT:
                    TabletProcessing.MySend("%+" + item.Action);
                    break;
                case SoftkeyActions.Keystroke_CTRL_ALT_SHIFT:
                    TabletProcessing.MySend("^%+" + item.Action);
                    break;
                case SoftkeyActions.ListOfActions:
                    TabletList list = new TabletList(item.ActionName);
                    foreach (ActionItem sub in item.ListItems)
                        list.Items.Add(new TabletListItem() { Text = sub.ActionName, ID = sub.SoftKeyNumber, ActionItem = sub, IsAction = true });
                    TabletProcessing.ListManager.GenericList = list;
                    TabletProcessing.ListManager.CurrentListType = ListType.GenericList;
                    Base.MenuShowList(ListType.GenericList, list.GetItemCount());
                    break;
                case SoftkeyActions.RemoteFunction:
                    PerformLorvatorAction(TabletProcessing.GetActionFromFriendlyName(item.Action));
                    break;
            }
        }

        /// <summary>
        /// The program's own functions a soft key can run.
        /// </summary>
        private void PerformLorvatorAction(LorvatorActions action)
        {
            switch (action)
            {
                case LorvatorActions.ToolPen:
                case LorvatorActions.ToolHighlight:
                case LorvatorActions.ToolLine:
                case LorvatorActions.ToolText:
                case LorvatorActions.ToolMedia:
                    WizTeach.SendCommand(action.ToString().Substring("Tool".Length));
                    break;
                case LorvatorActions.WindowBlind:
                    parent.Invoke(new Action(ActionPoint.WindowBlind));
                    break;
                case LorvatorActions.LaserPointer:
                    parent.Invoke(new Action(ActionPoint.LaserPointer));
                    break;
                case LorvatorActions.Pick:
                    PickStudent();
                    break;
                case LorvatorActions.Pose:
                    ProcessStartStopToggle(true);
                    break;
                case LorvatorActions.Stop:
                    ProcessStartStopToggle(false);
                    break;
                case LorvatorActions.PublicGraph:
                    ShowFlashGraph();
                    break;
            }
        }
        #endregion SOFT KEYS


        #region WIZTEACH
        /// <summary>
        /// The questions made up during the session are no longer kept apart (WizTeach adds them
        /// to its own activity).
        /// </summary>
        public void ClearSpontaneousQuestionList()
        {
            spontaneousQuestions.Clear();
        }

        /// <summary>
        /// Each participant's answers to the questions made up during the session join their
        /// answers to the activity's questions.
        /// </summary>
        public void MoveSpontaneousAnswers()
        {
            foreach (Participant p in Student_Class.Participants)
            {
                p.Answers.AddRange(p.SpontaneousAnswers);
                p.SpontaneousAnswers.Clear();
            }
        }

        /// <summary>
        /// Ends a WizTeach session, its results saved to the file WizTeach names. WizTeach keeps
        /// no database here: it passes saveToDB false.
        /// </summary>
        public bool StopWT(bool saveToDB, string fileName)
        {
            presentationSettings.SessionSettings.ResultsType = ResultsFileType.External;
            presentationSettings.SessionSettings.ResultsFile = fileName;
            return Stop();
        }
        #endregion WIZTEACH

        #region CORE
        public delegate void GenericVoid();

        /// <summary>
        /// Raised once for each remote's first answer to the question being posed.
        /// </summary>
        public event AnswerEventHandler AnswerEvent;

        protected virtual void OnAnswerEvent(AnswerEventArgs e)
        {
            if (AnswerEvent != null)
                AnswerEvent(this, e);
            ToolbarParticipantEvent(ParticipantAction.Answer, e.Remote);
        }

        /// <summary>
        /// Tells the toolbar, on its thread, that a participant logged in or answered, so it
        /// counts them.
        /// </summary>
        private void ToolbarParticipantEvent(ParticipantAction action, int remote)
        {
            if (LorvatorToolbar == null || !LorvatorToolbar.IsHandleCreated)
                return;
            ParticipantEventArgs args = new ParticipantEventArgs();
            args.Action = action;
            args.Participant = Student_Class.FindParticipantByRemoteID(remote);
            LorvatorToolbar.Invoke(new Action<ParticipantEventArgs>(LorvatorToolbar.LorvatorToolbar_ParticipantListEvent), new object[] { args });
        }

        /// <summary>
        /// The number the remotes answer the posed question under (its QuestionID, which the
        /// receivers are given); PoseQuestion sets it.
        /// </summary>
        public static int CurrentQuestionIndex { get; private set; }

        /// <summary>
        /// The participants of the session, for the toolbar.
        /// </summary>
        public ParticipantList ParticipantList
        {
            get { return Student_Class; }
        }

        /// <summary>
        /// Passes a remote event the engine has handled (a login, answer, help or test status of a
        /// receiver's remote, a virtual remote or a collaboration client) to the open marking grid.
        /// </summary>
        private void OnRemoteEvent(RemoteEventArgs e)
        {
            MarkingGridForm grid = markingGrid;
            if (grid != null)
                grid.OnRemoteEvent(this, e);
        }

        /// <summary>
        /// Tells the host (and through it the collaboration clients) about a change.
        /// </summary>
        private void SendCollaborationEvent(Lorvator.Collaboration.CollaborationCommand command, object value)
        {
            OnCollaborationEvent(new Lorvator.Collaboration.CollaborationEventArgs() { Command = command, Value = value });
        }

        private bool IsSelfPaced()
        {
            return IsSelfPaced(presentationSettings.SessionSettings.PresentationType);
        }

        private static bool IsSelfPaced(PresentationType type)
        {
            return type == PresentationType.SelfPaced || type == PresentationType.MultipleSelfPaced;
        }
        #endregion CORE
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using Lorvator.Data;
using Lorvator.Flash;
using Lorvator.Remotes;
using Lorvator.ActionPoint.Forms;
using Lorvator.ActionPoint.VirtualRemote;

namespace Lorvator.ActionPoint
{
    /// <summary>
    /// The session's state, which the other pieces of PresentationPlayer read and change: the
    /// activities and settings of the session, the participant list the answers go into, the
    /// receivers, virtual remotes and collaboration clients, the question being posed, and the
    /// flash game and chart windows. (Work in progress: the fields only; the core methods the
    /// pieces call are still to be written, see the README.)
    /// </summary>
    public partial class PresentationPlayer
    {
        #region SESSION
        private List<IPresentation> presentations;
        private IPresentationSettings2 presentationSettings;
        private PresentationType presentationType;
        private ITestProgressForm TestProgress;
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
        private ParticipantList Student_Class;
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
        private FlashGameController flashGameController;
        private FlashGraphController flashGraphController;
        #endregion GAMES AND CHARTS
    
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
        }

        /// <summary>
        /// Index of the posed question in its activity; PoseQuestion sets it.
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
        /// Events made here (virtual remotes and collaboration clients in a self-paced test) are
        /// handled as if a receiver had reported them.
        /// </summary>
        private void OnRemoteEvent(RemoteEventArgs e)
        {
            RemoteBase_RemoteEvent(this, e);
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

using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Lorvator.Data
{
    /// <summary>
    /// How a session runs: the kind of presentation, who may take part and how, timers, points
    /// and where the results go.
    /// </summary>
    [DataContract]
    public class SessionSettings
    {
        [DataMember]
        public PresentationType PresentationType = PresentationType.Normal;
        [DataMember]
        public string PresentationName = null;
        [DataMember]
        public int SessionID = 0;

        [DataMember]
        public ParticipantListType ParticipantListType = ParticipantListType.Anonymous;
        [DataMember]
        public string ParticipantListFile = null;
        /// <summary>
        /// Not stored in the settings file: the list is loaded again from ParticipantListFile.
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public ParticipantList ParticipantList = null;
        [DataMember]
        public int AnonymousClassSize = 0;
        [DataMember]
        public bool AddParticipants = false;
        [DataMember]
        public bool UseLogin = false;
        [DataMember]
        public bool UseLoginTimeOut = false;
        /// <summary>
        /// Minutes after the start of the presentation during which logins are accepted.
        /// </summary>
        [DataMember]
        public int LoginTimeOut = 0;
        [DataMember]
        public bool ShowLoginScreen = false;

        [DataMember]
        public bool AllowChangedAnswers = false;
        [DataMember]
        public bool UseFeedback = false;
        [DataMember]
        public bool RandomizeQuestionOrder = false;
        [DataMember]
        public bool HideAnswersInSelfPaced = false;
        [DataMember]
        public bool ShowAllSlidesInAutoPilot = false;
        [DataMember]
        public bool ShowStartStop = true;
        [DataMember]
        public bool ShowProgressBar = true;
        [DataMember]
        public bool UseFlashGraph = false;
        [DataMember]
        public SpontaneousQuestionAction SpontaneousQuestionAction = SpontaneousQuestionAction.Create;

        [DataMember]
        public TimerAction TimerSettings = TimerAction.None;
        [DataMember]
        public int GlobalTimer = 0;
        [DataMember]
        public bool UseGlobalPoints = false;
        [DataMember]
        public int GlobalPoints = 0;

        [DataMember]
        public ResultsFileType ResultsType = ResultsFileType.None;
        [DataMember]
        public string ResultsFile = null;
        [DataMember]
        public Guid ResultsPluginID = Guid.Empty;
    }
}

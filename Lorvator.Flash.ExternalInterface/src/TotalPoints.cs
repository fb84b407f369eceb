/*
 * Defines the command and play-mode values used on this external interface, plus a mutable record
 * of one participant's answer and point state. TotalPoints has no methods and only pass-through
 * properties. Any link between its fields, such as current versus total points or this question
 * versus the last one, has to be kept by the code that sets them. Demographic is the only member
 * that needs the System.Xml import.
 */
using System.Xml;

namespace Lorvator.Flash.ExternalInterface
{
    /// <summary>
    /// Members take values 0 to 11 in declaration order; reordering changes any integer value
    /// stored or compared elsewhere.
    /// </summary>
    public enum FlashCommandType
    {
        /// <summary>
        /// SetupGame is 0, so a FlashCommandType field that is never assigned reads as SetupGame
        /// rather than as the no-command member.
        /// </summary>
        SetupGame,
        ShowAnswer,
        GotoSlideNumber,
        GotoPreviousQuestion,
        GotoNextQuestion,
        AdHocQuestion,
        StartContinuousFeedback,
        StopContinuousFeedback,
        ShowGraph,
        Quit,
        Exit,
        /// <summary>
        /// eFlashCommand_NoCommand is 11, the highest value. Casting an integer of 12 or more to
        /// this enum gives an undefined value without any error.
        /// </summary>
        eFlashCommand_NoCommand
    }

    /// <summary>
    /// Auto is 0, the default of an unset field of this type.
    /// </summary>
    public enum FlashPlayMode { Auto, Manual, eQuandaryGame }


    /// <summary>
    /// Mutable per-participant record of answer and point state. Every property is a plain get/set
    /// with no validation, so negative points or an empty ParticipantID are kept as given.
    /// </summary>
    public class TotalPoints
    {
        #region properties

        /// <summary>
        /// Starts false, so a new record counts as inactive for the current question until a caller
        /// sets it.
        /// </summary>
        bool mActiveThisQuestion;
        public bool ActiveThisQuestion
        {
            get { return mActiveThisQuestion; }
            set { mActiveThisQuestion = value; }
        }

        int mInputNumber;
        public int InputNumber
        {
            get { return mInputNumber; }
            set { mInputNumber = value; }
        }

        int mQuestionNumber;
        public int QuestionNumber
        {
            get { return mQuestionNumber; }
            set { mQuestionNumber = value; }
        }

        /// <summary>
        /// Nothing here copies QuestionNumber into LastQuestionNumber, so both have to be assigned
        /// explicitly when the question changes.
        /// </summary>
        int mLastQuestionNumber;
        public int LastQuestionNumber
        {
            get { return mLastQuestionNumber; }
            set { mLastQuestionNumber = value; }
        }

        int mQuestionPoints;
        public int QuestionPoints
        {
            get { return mQuestionPoints; }
            set { mQuestionPoints = value; }
        }

        int mQuestionTotalPoints;
        public int QuestionTotalPoints
        {
            get { return mQuestionTotalPoints; }
            set { mQuestionTotalPoints = value; }
        }

        int mSlideNumber;
        public int SlideNumber
        {
            get { return mSlideNumber; }
            set { mSlideNumber = value; }
        }

        /// <summary>
        /// Holds a reference to the node, which stays tied to its owner document.
        /// </summary>
        XmlNode mDemographic;
        /// <summary>
        /// Null is accepted and returned unchanged, so readers must check for a missing node
        /// themselves.
        /// </summary>
        public XmlNode Demographic
        {
            get { return mDemographic; }
            set { mDemographic = value; }
        }
        
        int mRemoteID;
        public int RemoteID
        {
            get { return mRemoteID; }
            set { mRemoteID = value; }
        }

        string mParticipantID;
        public string ParticipantID
        {
            get { return mParticipantID; }
            set { mParticipantID = value; }
        }

        string mName;
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        /// <summary>
        /// The only field with a non-default start value: weight 1, while counters start at 0,
        /// flags at false and strings at null.
        /// </summary>
        int mVotingWeight = 1;
        /// <summary>
        /// The setter also accepts 0 or negative weights and replaces the default of 1 without any
        /// check.
        /// </summary>
        public int VotingWeight
        {
            get { return mVotingWeight; }
            set { mVotingWeight = value; }
        }

        string mSelected;
        public string Selected
        {
            get { return mSelected; }
            set { mSelected = value; }
        }

        int mPoints_Current;
        public int Points_Current
        {
            get { return mPoints_Current; }
            set { mPoints_Current = value; }
        }

        /// <summary>
        /// Points_Total is not derived from Points_Current. For example, setting Points_Current to
        /// 5 leaves Points_Total unchanged until a caller adds it.
        /// </summary>
        int mPoints_Total;
        public int Points_Total
        {
            get { return mPoints_Total; }
            set { mPoints_Total = value; }
        }

        /// <summary>
        /// This only changes when assigned. Callers that want the previous total must copy
        /// Points_Total here before updating it.
        /// </summary>
        int mPoints_Total_Last;
        public int Points_Total_Last
        {
            get { return mPoints_Total_Last; }
            set { mPoints_Total_Last = value; }
        }

        int mResponseTime;
        public int ResponseTime
        {
            get { return mResponseTime; }
            set { mResponseTime = value; }
        }

        /// <summary>
        /// Game points are kept separately from the Points_ fields, and nothing in this class adds
        /// one set to the other.
        /// </summary>
        int mGamePoints_Current;
        public int GamePoints_Current
        {
            get { return mGamePoints_Current; }
            set { mGamePoints_Current = value; }
        }

        int mGamePoints_Total;
        public int GamePoints_Total
        {
            get { return mGamePoints_Total; }
            set { mGamePoints_Total = value; }
        }

        bool mIsCorrectAnswer;
        public bool IsCorrectAnswer
        {
            get { return mIsCorrectAnswer; }
            set { mIsCorrectAnswer = value; }
        }

        bool mAllowChangedAnswers;
        public bool AllowChangedAnswers
        {
            get { return mAllowChangedAnswers; }
            set { mAllowChangedAnswers = value; }
        }

        bool mIsSpontaneousQuestion;
        public bool IsSpontaneousQuestion
        {
            get { return mIsSpontaneousQuestion; }
            set { mIsSpontaneousQuestion = value; }
        }

        /// <summary>
        /// The number is stored independently of IsSpontaneousQuestion, so a non-zero value can
        /// stay set while the flag is false.
        /// </summary>
        int mSpontaneousQuestionNumber;
        public int SpontaneousQuestionNumber
        {
            get { return mSpontaneousQuestionNumber; }
            set { mSpontaneousQuestionNumber = value; }
        }

        bool mRepose;
        public bool Repose
        {
            get { return mRepose; }
            set { mRepose = value; }
        }
        #endregion
    }
}

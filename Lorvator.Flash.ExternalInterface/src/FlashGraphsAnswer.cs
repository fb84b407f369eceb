/*
 * Holds one answer record as settable properties: question, slide and input identifiers, the
 * participant and remote, the response and its time, correct-answer text and point totals. Each
 * property simply reads and writes its backing field with no validation, so any value, including
 * null, is stored and returned unchanged.
 */
namespace Lorvator.Flash.ExternalInterface
{
    public class FlashGraphsAnswer
    {
        private string mInputNumber = "";
        public string InputNumber
        {
            get { return mInputNumber; }
            set { mInputNumber = value; }
        }

        private string mQuestionNumber = "";
        public string QuestionNumber
        {
            get { return mQuestionNumber; }
            set { mQuestionNumber = value; }
        }

        private string mSlideNumber = "";
        public string SlideNumber
        {
            get { return mSlideNumber; }
            set { mSlideNumber = value; }
        }

        /// <summary>
        /// IsSpontaneousQuestion is text rather than a bool, so its meaning rests on the exact
        /// string a caller stores.
        /// </summary>
        private string mIsSpontaneousQuestion = "";
        public string IsSpontaneousQuestion
        {
            get { return mIsSpontaneousQuestion; }
            set { mIsSpontaneousQuestion = value; }
        }

        private string mSpontaneousQuestionNumber = "";
        public string SpontaneousQuestionNumber
        {
            get { return mSpontaneousQuestionNumber; }
            set { mSpontaneousQuestionNumber = value; }
        }

        private string mCorrectAnswer = "";
        public string CorrectAnswer
        {
            get { return mCorrectAnswer; }
            set { mCorrectAnswer = value; }
        }

        private string mCorrectAnswerForGraph = "";
        public string CorrectAnswerForGraph
        {
            get { return mCorrectAnswerForGraph; }
            set { mCorrectAnswerForGraph = value; }
        }

        /// <summary>
        /// Point values here and in the Points_* properties are text, so callers that add or
        /// compare them must parse first and cope with the empty-string default.
        /// </summary>
        private string mQuestionTotalPoints = "";
        public string QuestionTotalPoints
        {
            get { return mQuestionTotalPoints; }
            set { mQuestionTotalPoints = value; }
        }

        private string mQuestionPoints = "";
        public string QuestionPoints
        {
            get { return mQuestionPoints; }
            set { mQuestionPoints = value; }
        }

        private string mRemoteID = "";
        public string RemoteID
        {
            get { return mRemoteID; }
            set { mRemoteID = value; }
        }

        private string mParticipantID = "";
        public string ParticipantID
        {
            get { return mParticipantID; }
            set { mParticipantID = value; }
        }

        private string mName = "";
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        private string mResponsed = "";
        public string Responsed
        {
            get { return mResponsed; }
            set { mResponsed = value; }
        }

        private string mResponseTime = "";
        public string ResponseTime
        {
            get { return mResponseTime; }
            set { mResponseTime = value; }
        }

        /// <summary>
        /// These three properties repeat the names and defaults of FlashGraphsPoints, but the two
        /// classes are unrelated types, so values have to be copied between them member by member.
        /// </summary>
        private string mPoints_Current = "";
        public string Points_Current
        {
            get { return mPoints_Current; }
            set { mPoints_Current = value; }
        }

        private string mPoints_Total = "";
        public string Points_Total
        {
            get { return mPoints_Total; }
            set { mPoints_Total = value; }
        }

        private string mPoints_Total_Last = "";
        public string Points_Total_Last
        {
            get { return mPoints_Total_Last; }
            set { mPoints_Total_Last = value; }
        }

        /// <summary>
        /// Correct and xpoints are the only non-text members; a new instance reports false and 0
        /// until they are set.
        /// </summary>
        private bool mCorrect = false;
        public bool Correct
        {
            get { return mCorrect; }
            set { mCorrect = value; }
        }

        private int mxpoints = 0;
        public int xpoints
        {
            get { return mxpoints; }
            set { mxpoints = value; }
        }
    }
}

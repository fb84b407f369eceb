using System.Xml;

namespace Lorvator.Flash.ExternalInterface
{
    /// <summary>
    /// Plain holder of one question's data. No setter checks its input, so numbers may be zero or
    /// negative and strings stay null until assigned.
    /// </summary>
    public class FlashQuestion
    {
        #region Instance variables
        private int mQuestionNumber;
        private int mSlideNumber;
        private int mInputNumber;
        private string mName;
        private string mQuestionType;
        private string mQuestionTypeMode;
        private string mAnswerType;
        private string mCorrectAnswer;
        private int mPoints;
        private int mTotalPoints;
        private string mToggleAnswer;
        private int mTotalRemotes;
        private XmlNode mDemographic;
        #endregion Instance variables

        #region Public properties
        /// <summary>
        /// QuestionNumber, SlideNumber and InputNumber are independent values, and nothing here
        /// keeps them consistent with each other.
        /// </summary>
        public int QuestionNumber
        {
            get { return mQuestionNumber; }
            set { mQuestionNumber = value; }
        }

        public int SlideNumber
        {
            get { return mSlideNumber; }
            set { mSlideNumber = value; }
        }

        public int InputNumber
        {
            get { return mInputNumber; }
            set { mInputNumber = value; }
        }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public string QuestionType
        {
            get { return mQuestionType; }
            set { mQuestionType = value; }
        }

        public string QuestionTypeMode
        {
            get { return mQuestionTypeMode; }
            set { mQuestionTypeMode = value; }
        }

        public string AnswerType
        {
            get { return mAnswerType; }
            set { mAnswerType = value; }
        }

        public string CorrectAnswer
        {
            get { return mCorrectAnswer; }
            set { mCorrectAnswer = value; }
        }

        public int Points
        {
            get { return mPoints; }
            set { mPoints = value; }
        }

        /// <summary>
        /// Points and TotalPoints are stored separately, and nothing here checks that Points stays
        /// within TotalPoints.
        /// </summary>
        public int TotalPoints
        {
            get { return mTotalPoints; }
            set { mTotalPoints = value; }
        }

        public string ToggleAnswer
        {
            get { return mToggleAnswer; }
            set { mToggleAnswer = value; }
        }

        public int TotalRemotes
        {
            get { return mTotalRemotes; }
            set { mTotalRemotes = value; }
        }

		/// <summary>
		/// Stores the node reference it is given, so later edits to that node show through this
		/// property.
		/// </summary>
		public XmlNode Demographic
		{
			get{return mDemographic;}
			set{mDemographic = value;}
		}

		#region Spontaneous Question 

		//There are certain differences between personal question and scenario based 
		//questions which we need to model for the spontaneous questions feature.
		//since until the process someone is using the class we do not know which one is 
		//really the case and so we will incorporate the new flags and methods to this existing 
		//type filling in the data members when there is valid input. 

		private bool mIsSpontaneousQuestion;
		/// <summary>
		/// These fields stay false or 0 until set, so a question that was never filled in reads as
		/// not spontaneous.
		/// </summary>
		private int mSpontaneousQuestionNumber;
		private bool mRepose;
		private int mTotalQuestions;
		
		public bool IsSpontaneousQuestion
		{
			get{return mIsSpontaneousQuestion;}
			set{mIsSpontaneousQuestion = value;}
		}

		public int SpontaneousQuestionNumber
		{
			get{return mSpontaneousQuestionNumber;}
			set{mSpontaneousQuestionNumber = value;}
		}

		public bool Repose
		{
			get{return mRepose;}
			set{mRepose = value;}
		}

		public int TotalQuestions
		{
			get{return mTotalQuestions;}
			set{mTotalQuestions = value;}
		}
		#endregion spontaneous question

		#endregion Public properties

    }
}

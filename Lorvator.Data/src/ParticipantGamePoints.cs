namespace Lorvator.Data
{
    /// <summary>
    /// Plain holder for one participant's result figures. No setter validates or derives anything,
    /// so keeping current and total points consistent is up to the caller.
    /// </summary>
    public class ParticipantGamePoints
    {
        private int mRemoteID;
        /// <summary>
        /// ParticipantID is a string and RemoteID is an int. They are stored separately, and
        /// nothing here links one to the other.
        /// </summary>
        private string mParticipantID;
        private bool mIsCorrectAnswer;
        private int mPoints_Current;
        private int mPoints_Total;
        /// <summary>
        /// ResponseTime is stored exactly as given. This class does not convert it or check its
        /// range.
        /// </summary>
        private int mResponseTime;
        private int mGamePoints_Current;
        private int mGamePoints_Total;

        /// <summary>
        /// Gets or sets the remote ID.
        /// </summary>
        /// <value>The remote ID.</value>
        public int RemoteID
        {
            get { return mRemoteID; }
            set { mRemoteID = value; }
        }
        /// <summary>
        /// Gets or sets the participant ID.
        /// </summary>
        /// <value>The participant ID.</value>
        public string ParticipantID
        {
            get { return mParticipantID; }
            set { mParticipantID = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is correct answer.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is correct answer; otherwise, <c>false</c>.
        /// </value>
        public bool IsCorrectAnswer
        {
            get { return mIsCorrectAnswer; }
            set { mIsCorrectAnswer = value; }
        }
        /// <summary>
        /// Gets or sets the points_ current.
        /// </summary>
        /// <value>The points_ current.</value>
        public int Points_Current
        {
            get { return mPoints_Current; }
            set { mPoints_Current = value; }
        }
        /// <summary>
        /// Gets or sets the points_ total.
        /// </summary>
        /// <value>The points_ total.</value>
        public int Points_Total
        {
            get { return mPoints_Total; }
            set { mPoints_Total = value; }
        }
        /// <summary>
        /// Gets or sets the response time.
        /// </summary>
        /// <value>The response time.</value>
        public int ResponseTime
        {
            get { return mResponseTime; }
            set { mResponseTime = value; }
        }
        /// <summary>
        /// Gets or sets the game points_ current.
        /// </summary>
        /// <value>The game points_ current.</value>
        public int GamePoints_Current
        {
            get { return mGamePoints_Current; }
            set { mGamePoints_Current = value; }
        }
        /// <summary>
        /// Gets or sets the game points_ total.
        /// </summary>
        /// <value>The game points_ total.</value>
        public int GamePoints_Total
        {
            get { return mGamePoints_Total; }
            set { mGamePoints_Total = value; }
        }
    }
}

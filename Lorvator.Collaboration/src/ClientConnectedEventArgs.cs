namespace Lorvator.Collaboration
{
    using Lorvator.Shared;

    /// <summary>
    /// Add events to add additional arguments for the ClientConnectedHandler delegate
    /// </summary>
    public class ClientConnectedEventArgs
    {
        #region Public Properties

        /// <summary>
        /// Get the client on which's behalf the event is fired
        /// </summary>
        public ICommunicationClient Client
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the participant ID.
        /// </summary>
        /// <value>The participant ID.</value>
        public string ParticipantID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the test a user is signing up for
        /// </summary>
        /// <value>The test number.</value>
        public int TestNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the remote ID if attempting to
        /// associate to a preassigned remote ID.
        /// </summary>
        /// <value>The remote ID.</value>
        public short RemoteID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the result of the login.
        /// </summary>
        /// <value>The login result.</value>
        public LoginResult LoginResult
        {
            get;
            set;
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientConnectedEventArgs"/> class.
        /// </summary>
        public ClientConnectedEventArgs()
        {
            // A RemoteID of 0 means no preassigned remote is requested.
            this.RemoteID = 0;
            this.TestNumber = 0;
            // Logins are treated as successful until a handler sets LoginResult otherwise; Client
            // stays null with this constructor.
            this.LoginResult = LoginResult.Success;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientConnectedEventArgs"/> class.
        /// </summary>
        /// <param name="communicationsClient">The communications client.</param>
        public ClientConnectedEventArgs(ICommunicationClient communicationsClient)
        {
            // Only this constructor sets Client; it leaves RemoteID and TestNumber at their int
            // defaults of 0 and LoginResult at its enum default, which need not be Success.
            this.Client = communicationsClient;
        }
        #endregion
    }
}

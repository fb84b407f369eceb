namespace Lorvator.Collaboration
{
    /// <summary>
    /// This will be sent from the client communication client to the answer client.
    /// </summary>
    public class NextClientMessageRaw
    {
        public int PreviousMessageNumber { get; set; }
    }
    /// <summary>
    /// This will be sent from the client communication client to the answer client.
    /// </summary>
    public class NextClientMessage : ICommunicationClientMessage
    {
        #region ICommunicationClientMessage Members
        public ICommunicationClient Client { get; set; }
        #endregion

        /// <summary>
        /// The number of the last message the client received, letting the answer client choose
        /// which message comes next.
        /// </summary>
        public int PreviousMessageNumber { get; set; }

        /// <summary>
        /// Client is not set here; the receiver assigns it, and a null nextClientMessageRaw throws.
        /// </summary>
        public NextClientMessage(NextClientMessageRaw nextClientMessageRaw)
        {
            this.PreviousMessageNumber = nextClientMessageRaw.PreviousMessageNumber;
        }
    }
}

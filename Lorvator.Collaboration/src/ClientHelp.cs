namespace Lorvator.Collaboration
{
    /// <summary>
    /// This will be sent from the client communication client to the answer client.
    /// </summary>
    public class ClientHelp : ICommunicationClientMessage
    {
        #region ICommunicationClientMessage Members
        public ICommunicationClient Client { get; set; }

        #endregion

        /// <summary>
        /// True asks for help and false clears the request.
        /// </summary>
        public bool NeedHelp { get; set; }
    }
}

namespace Lorvator.Collaboration
{
    /// <summary>
    /// Data-only form of a join request, without the sending client.
    /// </summary>
    public class ClientJoinRaw
    {
        public string ParticipantID { get; set; }
        public string Name { get; set; }
    }
    /// <summary>
    /// This will be sent from the client communication client to the answer client.
    /// </summary>
    public class ClientJoin : ICommunicationClientMessage
    {
        #region ICommunicationClientMessage Members
        public ICommunicationClient Client { get; set; }

        #endregion

        public string ParticipantID { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Copies the raw fields as they are, so null values carry through; Client must be set
        /// separately, and a null clientJoinRaw throws.
        /// </summary>
        public ClientJoin(ClientJoinRaw clientJoinRaw)
        {
            this.ParticipantID = clientJoinRaw.ParticipantID;
            this.Name = clientJoinRaw.Name;
        }
    }
}

namespace Lorvator.Collaboration
{
    /// <summary>
    /// This will be sent from the client communication client to the answer client.
    /// </summary>
    public interface ICommunicationClientMessage
    {
        /// <summary>
        /// Gets or sets the client from which we received this.
        /// </summary>
        /// <value>The client.</value>
        ICommunicationClient Client { get; set; }
    }
}

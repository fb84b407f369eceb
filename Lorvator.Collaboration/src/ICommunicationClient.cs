namespace Lorvator.Collaboration
{
    /// <summary>
    /// Defines methods required by all collaboration synchronizers that provide
    /// the conduit for sending and receiving synchronization objects.
    /// </summary>
    public interface ICommunicationClient
    {
        #region Public Methods and Properties
        /// <summary>
        /// The unique ID of the collaboration device
        /// </summary>
        string UniqueID { get; }

        /// <summary>
        /// Display name of the client, which can be changed after connecting.
        /// </summary>
        string Name { get; set; }
        #endregion
    }
}

namespace Lorvator.Collaboration
{
    /// <summary>
    /// Event handler delegate that is fired when a client connects
    /// </summary>
    /// <param name="sender">object sending the message</param>
    /// <param name="e">event parameters</param>
    public delegate void ClientConnectedHandler(object sender, ClientConnectedEventArgs e);
}

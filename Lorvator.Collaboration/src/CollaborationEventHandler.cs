namespace Lorvator.Collaboration
{
    /// <summary>
    /// Event handler delegate that defines the signature of
    /// messages sent between two collaboration clients
    /// </summary>
    /// <param name="sender">object sending the message</param>
    /// <param name="e">event parameters</param>
    public delegate void CollaborationEventHandler(object sender, CollaborationEventArgs e);
}

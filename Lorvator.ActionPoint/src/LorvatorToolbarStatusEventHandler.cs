namespace Lorvator.ActionPoint
{
    /// <summary>
    /// Type of the LorvatorToolbarEvent on both add-in host interfaces.
    /// </summary>
    public delegate void LorvatorToolbarStatusEventHandler(object sender, LorvatorToolbarStatusEventArgs e);
}

namespace Interact.Design
{
    /// <summary>
    /// Delegate NameEventHandler
    /// </summary>
    /// <param name="sender">Sender causing delegate</param>
    /// <param name="e">NameEventArgs</param>
    public delegate void NameEventHandler(object sender, NameEventArgs e);
}

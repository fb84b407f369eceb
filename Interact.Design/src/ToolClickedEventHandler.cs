/*
 * Handler signature for tool clicks, taking a sender and ToolClickedEventArgs.
 */
namespace Interact.Design  {
	public delegate void ToolClickedEventHandler(object sender, ToolClickedEventArgs e);
}

/*
 * Handler signature for events that pass a ColorEventArgs along with the sender.
 */
namespace Interact.Design
{
    public delegate void ColorEventHandler(object sender, ColorEventArgs ce);
}

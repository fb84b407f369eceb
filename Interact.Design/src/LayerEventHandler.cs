/*
 * Handler signature for events that pass a LayerEventArgs along with the sender.
 */
namespace Interact.Design
{
    public delegate void LayerEventHandler(object sender, LayerEventArgs ce);
}

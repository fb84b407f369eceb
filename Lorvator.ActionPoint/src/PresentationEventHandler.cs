/*
 * Callback type of both add-in hosts' PresentationEvent, carrying presentation event data.
 */
namespace Lorvator.ActionPoint
{
    public delegate void PresentationEventHandler(object sender, Lorvator.Data.PresentationEventArgs e);
}

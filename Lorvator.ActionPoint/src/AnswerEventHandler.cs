/*
 * Declares the callback signature for events that carry AnswerEventArgs.
 */
namespace Lorvator.ActionPoint
{
    public delegate void AnswerEventHandler(object sender, AnswerEventArgs e);
}

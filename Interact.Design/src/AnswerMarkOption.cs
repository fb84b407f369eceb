/*
 * How answers get marked; DoNothing, zero, is the default choice.
 */
namespace Interact.Design
{
    public enum AnswerMarkOption
    {
        DoNothing = 0,
        RemoveIncorrect,
        MarkChar
    }
}

/*
 * Brush styles; None comes last, so its value is 2, not 0.
 */
namespace Interact.Design
{
    public enum BrushType
    {
        Solid,
        Hatch,
        None
    }
}

/*
 * Flip direction, with Horizontal at 0 and Vertical at 1.
 */
namespace Interact.Design
{
    public enum FlipType
    {
        Horizontal = 0,
        Vertical
    }
}

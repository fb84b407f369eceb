/*
 * Nine anchor points of a three-by-three grid, numbered row by row from 0, so Middle is 4.
 */
namespace Interact.Design
{
    public enum AnchorEdge
    {
        TopLeft = 0,
        Top,
        TopRight,
        Left,
        Middle,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }
}

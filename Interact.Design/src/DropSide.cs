/*
 * Internal choice of side relative to a target, with Before at 0 and After at 1.
 */
namespace Interact.Design
{
    enum DropSide
    {
        Before,
        After
    }
}

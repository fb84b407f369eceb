/*
 * Difficulty levels in rising order, from Simple at 0 to Expert at 3.
 */
namespace Interact.Design
{
    public enum Difficulty
    {
        Simple = 0,
        Intermediate,
        Advanced,
        Expert
    }
}

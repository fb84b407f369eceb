/*
 * Two function categories, with Trignometric at 0 and Algebric at 1.
 */
namespace Interact.Design
{
    public enum Functions
    {
        Trignometric = 0,
        Algebric
    }
}

/*
 * Holds a pair of float coordinates named x and y.
 */
namespace Lorvator.Collaboration
{
    public class Pathoffset
    {
        public float x { get; set; }
        public float y { get; set; }
    }
}

using System.Drawing;

namespace Interact.Design
{
    /// <summary>
    /// A colour as the workspace's environment keeps it (blue, green, red, alpha).
    /// </summary>
    public struct ColorBgra
    {
        public byte B;
        public byte G;
        public byte R;
        public byte A;

        public static ColorBgra FromColor(Color c)
        {
            ColorBgra x;
            x.B = c.B;
            x.G = c.G;
            x.R = c.R;
            x.A = c.A;
            return x;
        }

        public Color ToColor()
        {
            return Color.FromArgb(A, R, G, B);
        }
    }

    /// <summary>
    /// The pen the drawing tools use.
    /// </summary>
    public class PenInfo
    {
        private float width;

        public PenInfo(float width)
        {
            this.width = width;
        }

        public float Width
        {
            get { return width; }
        }
    }
}

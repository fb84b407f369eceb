using System;
using System.Drawing;

namespace Interact.Design
{
    /// <summary>
    /// The zoom between the slide's logical units and the device (screen) units of the workspace.
    /// </summary>
    public class ScaleFactor
    {
        private double ratio;

        public static readonly ScaleFactor OneToOne = new ScaleFactor(1.0);

        public ScaleFactor(double ratio)
        {
            this.ratio = ratio;
        }

        public double Ratio
        {
            get { return ratio; }
        }

        public int ScaleScalar(int x) { return (int)Math.Round(x * ratio); }
        public float ScaleScalar(float x) { return (float)(x * ratio); }
        public double ScaleScalar(double x) { return x * ratio; }
        public int UnscaleScalar(int x) { return (int)Math.Round(x / ratio); }
        public float UnscaleScalar(float x) { return (float)(x / ratio); }
        public double UnscaleScalar(double x) { return x / ratio; }

        public Point ScalePoint(Point p) { return new Point(ScaleScalar(p.X), ScaleScalar(p.Y)); }
        public PointF ScalePoint(PointF p) { return new PointF(ScaleScalar(p.X), ScaleScalar(p.Y)); }
        public Point UnscalePoint(Point p) { return new Point(UnscaleScalar(p.X), UnscaleScalar(p.Y)); }
        public PointF UnscalePoint(PointF p) { return new PointF(UnscaleScalar(p.X), UnscaleScalar(p.Y)); }

        public Size ScaleSize(Size s) { return new Size(ScaleScalar(s.Width), ScaleScalar(s.Height)); }
        public SizeF ScaleSize(SizeF s) { return new SizeF(ScaleScalar(s.Width), ScaleScalar(s.Height)); }
        public Size UnscaleSize(Size s) { return new Size(UnscaleScalar(s.Width), UnscaleScalar(s.Height)); }
        public SizeF UnscaleSize(SizeF s) { return new SizeF(UnscaleScalar(s.Width), UnscaleScalar(s.Height)); }

        public Rectangle ScaleRectangle(Rectangle r) { return new Rectangle(ScalePoint(r.Location), ScaleSize(r.Size)); }
        public RectangleF ScaleRectangle(RectangleF r) { return new RectangleF(ScalePoint(r.Location), ScaleSize(r.Size)); }
    }
}

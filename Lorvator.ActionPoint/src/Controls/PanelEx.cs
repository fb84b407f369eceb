using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Lorvator.ActionPoint.Controls
{
    /// <summary>
    /// Direction of the background gradient from BackColor to BackColor2.
    /// </summary>
    public enum LinearGradientMode
    {
        Horizontal = 0,
        Vertical = 1,
        ForwardDiagonal = 2,
        BackwardDiagonal = 3
    }

    /// <summary>
    /// Which corners are rounded by Curvature.
    /// </summary>
    [Flags]
    public enum CornerCurveMode
    {
        None = 0,
        TopLeft = 1,
        TopRight = 2,
        BottomLeft = 4,
        BottomRight = 8,
        TopLeft_TopRight = TopLeft | TopRight,
        BottomRight_BottomLeft = BottomRight | BottomLeft,
        BottomRight_TopRight = BottomRight | TopRight,
        BottomRight_TopRight_BottomLeft = BottomRight | TopRight | BottomLeft,
        All = TopLeft | TopRight | BottomLeft | BottomRight
    }

    /// <summary>
    /// Panel with a gradient background, a coloured border and rounded corners.
    /// </summary>
    public class PanelEx : Panel
    {
        private Color backColor2 = Color.Empty;
        private Color borderColor = Color.Black;
        private int borderWidth = 1;
        private int curvature = 0;
        private LinearGradientMode gradientMode = LinearGradientMode.Vertical;
        private CornerCurveMode curveMode = CornerCurveMode.All;

        public PanelEx()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public Color BackColor2 { get { return backColor2; } set { backColor2 = value; Invalidate(); } }
        public Color BorderColor { get { return borderColor; } set { borderColor = value; Invalidate(); } }
        public int BorderWidth { get { return borderWidth; } set { borderWidth = value; Invalidate(); } }
        public int Curvature { get { return curvature; } set { curvature = value; Invalidate(); } }
        public LinearGradientMode GradientMode { get { return gradientMode; } set { gradientMode = value; Invalidate(); } }
        public CornerCurveMode CurveMode { get { return curveMode; } set { curveMode = value; Invalidate(); } }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            PaintEx(e.Graphics, ClientRectangle, BackColor, backColor2, gradientMode, curvature, curveMode, BorderStyle != BorderStyle.None ? borderWidth : 0, borderColor);
        }

        /// <summary>
        /// Fills rect with the gradient inside the rounded outline and draws the border on it.
        /// An empty colour is transparent.
        /// </summary>
        internal static void PaintEx(Graphics g, Rectangle rect, Color color1, Color color2, LinearGradientMode mode, int curvature, CornerCurveMode curveMode, int borderWidth, Color borderColor)
        {
            if (rect.Width <= 1 || rect.Height <= 1)
                return;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (GraphicsPath path = RoundedPath(new Rectangle(rect.X, rect.Y, rect.Width - 1, rect.Height - 1), curvature, curveMode))
            {
                if (color2 == Color.Empty)
                    color2 = color1;
                if (color1 != Color.Empty)
                    using (LinearGradientBrush brush = new LinearGradientBrush(rect, color1, color2, (System.Drawing.Drawing2D.LinearGradientMode)mode))
                        g.FillPath(brush, path);
                if (borderWidth > 0 && borderColor != Color.Empty)
                    using (Pen pen = new Pen(borderColor, borderWidth))
                        g.DrawPath(pen, path);
            }
        }

        internal static GraphicsPath RoundedPath(Rectangle r, int curvature, CornerCurveMode curveMode)
        {
            GraphicsPath path = new GraphicsPath();
            int d = Math.Min(curvature * 2, Math.Min(r.Width, r.Height));
            if (d <= 0)
            {
                path.AddRectangle(r);
                return path;
            }
            if ((curveMode & CornerCurveMode.TopLeft) != 0) path.AddArc(r.X, r.Y, d, d, 180, 90); else path.AddLine(r.X, r.Y, r.X, r.Y);
            if ((curveMode & CornerCurveMode.TopRight) != 0) path.AddArc(r.Right - d, r.Y, d, d, 270, 90); else path.AddLine(r.Right, r.Y, r.Right, r.Y);
            if ((curveMode & CornerCurveMode.BottomRight) != 0) path.AddArc(r.Right - d, r.Bottom - d, d, d, 0, 90); else path.AddLine(r.Right, r.Bottom, r.Right, r.Bottom);
            if ((curveMode & CornerCurveMode.BottomLeft) != 0) path.AddArc(r.X, r.Bottom - d, d, d, 90, 90); else path.AddLine(r.X, r.Bottom, r.X, r.Bottom);
            path.CloseFigure();
            return path;
        }
    }
}

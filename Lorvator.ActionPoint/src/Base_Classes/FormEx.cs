using System;
using System.Drawing;
using System.Windows.Forms;
using Lorvator.ActionPoint.Controls;

namespace Lorvator.ActionPoint.Base_Classes
{
    /// <summary>
    /// Borderless form with a gradient background, a coloured border and rounded corners (the
    /// window region follows the rounded outline). Base of the toolbar and its pop-ups.
    /// </summary>
    public class FormEx : Form
    {
        private Color backColor2 = Color.Empty;
        private Color borderColor = Color.Black;
        private BorderStyle borderStyle = BorderStyle.None;
        private int borderWidth = 1;
        private int curvature = 0;
        private LinearGradientMode gradientMode = LinearGradientMode.Vertical;
        private CornerCurveMode curveMode = CornerCurveMode.All;

        public FormEx()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public Color BackColor2 { get { return backColor2; } set { backColor2 = value; Invalidate(); } }
        public Color BorderColor { get { return borderColor; } set { borderColor = value; Invalidate(); } }
        public BorderStyle BorderStyle { get { return borderStyle; } set { borderStyle = value; Invalidate(); } }
        public int BorderWidth { get { return borderWidth; } set { borderWidth = value; Invalidate(); } }
        public int Curvature { get { return curvature; } set { curvature = value; UpdateRegion(); } }
        public LinearGradientMode GradientMode { get { return gradientMode; } set { gradientMode = value; Invalidate(); } }
        public CornerCurveMode CurveMode { get { return curveMode; } set { curveMode = value; UpdateRegion(); } }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            PanelEx.PaintEx(e.Graphics, ClientRectangle, BackColor, backColor2, gradientMode, curvature, curveMode, borderStyle != BorderStyle.None ? borderWidth : 0, borderColor);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateRegion();
        }

        private void UpdateRegion()
        {
            if (curvature > 0 && Width > 0 && Height > 0)
                using (System.Drawing.Drawing2D.GraphicsPath path = PanelEx.RoundedPath(new Rectangle(0, 0, Width, Height), curvature, curveMode))
                    Region = new Region(path);
            else
                Region = null;
            Invalidate();
        }
    }
}

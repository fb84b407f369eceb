using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lorvator.ActionPoint.Forms
{
    /// <summary>
    /// Darkens the whole screen except a circle around the mouse. Its right-click menu switches to
    /// the laser pointer.
    /// </summary>
    public class SpotlightForm : Form
    {
        private const int Radius = 120;
        private Timer followTimer;
        private Point lastCursor;

        public event EventHandler LaserPointerClicked;

        public SpotlightForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            BackColor = Color.Black;
            Opacity = 0.7;
            Bounds = SystemInformation.VirtualScreen;
            ContextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip.Items.Add("Laser pointer", null, delegate(object s, EventArgs e) { if (LaserPointerClicked != null) LaserPointerClicked(this, e); });
            followTimer = new Timer();
            followTimer.Interval = 30;
            followTimer.Tick += delegate { UpdateHole(); };
            followTimer.Start();
            UpdateHole();
        }

        private void UpdateHole()
        {
            Point p = PointToClient(Cursor.Position);
            if (p == lastCursor && Region != null)
                return;
            lastCursor = p;
            Region region = new Region(new Rectangle(0, 0, Width, Height));
            using (System.Drawing.Drawing2D.GraphicsPath hole = new System.Drawing.Drawing2D.GraphicsPath())
            {
                hole.AddEllipse(p.X - Radius, p.Y - Radius, Radius * 2, Radius * 2);
                region.Exclude(hole);
            }
            Region = region;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                followTimer.Dispose();
            base.Dispose(disposing);
        }
    }
}

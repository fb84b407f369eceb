using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lorvator.ActionPoint.Forms
{
    /// <summary>
    /// A round, see-through dot that follows the mouse over every window. Its right-click menu
    /// switches to the spotlight.
    /// </summary>
    public class LaserPointerForm : Form
    {
        private Timer followTimer;

        public event EventHandler SpotLightClicked;

        public LaserPointerForm() : this(20, Color.Red, 0.8)
        {
        }

        public LaserPointerForm(int size, Color color, double opacity)
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            BackColor = color;
            Opacity = opacity;
            Size = new Size(size, size);
            using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
            {
                path.AddEllipse(0, 0, size, size);
                Region = new Region(path);
            }
            ContextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip.Items.Add("Spotlight", null, delegate(object s, EventArgs e) { if (SpotLightClicked != null) SpotLightClicked(this, e); });
            followTimer = new Timer();
            followTimer.Interval = 20;
            followTimer.Tick += delegate { Location = new Point(Cursor.Position.X - Width / 2, Cursor.Position.Y - Height / 2); };
            followTimer.Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                followTimer.Dispose();
            base.Dispose(disposing);
        }
    }
}

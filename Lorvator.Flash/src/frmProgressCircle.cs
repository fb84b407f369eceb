using System.Drawing;
using System.Windows.Forms;

namespace Lorvator.Flash
{
    /// <summary>
    /// A small borderless window drawing a progress circle filled to Perc percent, shown while the
    /// scoring queue drains.
    /// </summary>
    public class frmProgressCircle : Form
    {
        private int perc;

        public int Perc
        {
            get { return perc; }
            set { perc = value; Invalidate(); }
        }

        public frmProgressCircle(int pPerc)
        {
            perc = pPerc;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            ClientSize = new Size(64, 64);
            DoubleBuffered = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = new Rectangle(4, 4, ClientSize.Width - 8, ClientSize.Height - 8);
            e.Graphics.DrawEllipse(Pens.Gray, r);
            e.Graphics.FillPie(Brushes.SteelBlue, r, -90, perc * 360 / 100);
        }
    }
}

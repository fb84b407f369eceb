/*
 * Picture box that drops oversized images and logs painting errors to the trace output instead of
 * letting them propagate.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace Interact.Design
{
    public class InteractPictureBx : PictureBox
    {
        public InteractPictureBx()
        {
        }
        protected override void OnSizeModeChanged(EventArgs e)
        {
            // An image with either side at 32767 pixels or more is cleared before the base applies
            // the new size mode.
            if (this.Image != null)
                if (this.Image.Width >= 32767 || this.Image.Height >= 32767)
                    this.Image = null;
            base.OnSizeModeChanged(e);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // Any exception from the base paint is written to Trace and swallowed, leaving that
            // paint incomplete.
            try
            {
                base.OnPaint(e);
            }
            catch (Exception e2) { Trace.WriteLine(e2.ToString()); }
        }
    }
}

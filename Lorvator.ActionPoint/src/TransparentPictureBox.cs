/*
 * A PictureBox that requests a transparent window style and skips its own drawing.
 */
using System.Windows.Forms;

namespace Lorvator.ActionPoint
{
    public class TransparentPictureBox : PictureBox
    {
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // 0x20 is the Win32 WS_EX_TRANSPARENT extended style, which makes sibling windows
                // beneath paint first.
                cp.ExStyle |= 0x20;
                return cp;
            }
        }

        /// <summary>
        /// Left empty without calling base.OnPaint, so neither the image nor any Paint event
        /// handlers are drawn.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
        }
    }
}

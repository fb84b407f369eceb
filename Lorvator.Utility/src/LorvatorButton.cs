using System;
using System.Windows.Forms;

namespace Lorvator.Utility
{
    /// <summary>
    /// Implement 1st click function described in KB-1173.
    /// </summary>
    public class LorvatorButton: Button
    {
        private bool gotFocus = false;

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            gotFocus = true;
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // Cleared on leaving, so the next click that comes without focus is again treated as a
            // first click.
            gotFocus = false;
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            // implement 1st click function described in KB-1173.
            // never got focus?
            if (!gotFocus)
            {
                // When the click arrives while the button has no focus, PerformClick raises Click
                // once more.
                this.PerformClick();
            }
        }
    }
}

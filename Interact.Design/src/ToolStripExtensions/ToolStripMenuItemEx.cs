using System;
using System.Windows.Forms;

namespace ToolStripExtensions
{
    public class WinConst
    {
        /// <summary>The mouse has moved in a window.</summary>
        public const uint WM_MOUSEMOVE = 0x0200;

        public const uint WM_MOUSEACTIVATE = 0x0021;

        /// <summary>
        /// Activate window and handle message.
        /// </summary>
        /// <remarks>Activates the window and lets the message be handled.</remarks>
        public const uint MA_ACTIVATE = 1;

        /// <summary>
        /// Activate window and discard message.
        /// </summary>
        /// <remarks>Activates the window and discards the message.</remarks>
        public const uint MA_ACTIVATEANDEAT = 2;

        /// <summary>
        /// Do not activate.
        /// </summary>
        /// <remarks>Does not activate, and does not discard the message.</remarks>
        public const uint MA_NOACTIVATE = 3;

        /// <summary>
        /// Do not activate but eat message.
        /// </summary>
        /// <remarks>Does not activate, but discards the message.</remarks>
        public const uint MA_NOACTIVATEANDEAT = 4;
    }


    public class MenuStripEx : MenuStrip
    {
        private bool clickThrough;
        private bool suppressHighlighting = true;
        

        /// <summary>
        /// Gets/Sets value indicating whether the first mouse
        /// click on the control should activate control and
        /// carry through to control
        /// </summary>
        public bool ClickThrough
        {
            get { return clickThrough; }
            set { clickThrough = value; }
        }

        public bool SuppressHighlighting
        {
            get { return suppressHighlighting; }
            set { suppressHighlighting = value; }
        }

        protected override void WndProc(ref Message m)
        {
            // While the window holding this menu strip lacks focus, mouse moves are dropped, so
            // items are not highlighted on hover.
            if (m.Msg == WinConst.WM_MOUSEMOVE && suppressHighlighting && !this.TopLevelControl.ContainsFocus)
            {
                return;
            }
            base.WndProc(ref m);
            // This is checked after base handling, so only the result chosen by the base is
            // rewritten.
            if (m.Msg == WinConst.WM_MOUSEACTIVATE)
            {
                // mouse is about to activate window
                if (clickThrough && (m.Result == (IntPtr)WinConst.MA_ACTIVATEANDEAT))
                {
                    m.Result = (IntPtr)WinConst.MA_ACTIVATE;
                }
            }
        } 


    }
}

/*
 * Two combo boxes track whether they hold focus and, when clicked while unfocused and closed, open
 * their drop-down list at once.
 */
using System;
using System.Windows.Forms;

namespace Lorvator.Utility
{
    /// <summary>
    /// Implement 1st click function described in KB-1173.
    /// </summary>
    public class LorvatorComboBox : ComboBox
    {
        /// <summary>
        /// Set by OnGotFocus and cleared by OnLostFocus; OnClick reads it.
        /// </summary>
        private bool gotFocus = false;

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            gotFocus = true;
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            gotFocus = false;
        }

        /// <summary>
        /// Runs normal click handling first, then opens the list only if the control lacks focus
        /// and the list is not already open.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            // implement 1st click function described in KB-1173.
            // never got focus?
            if (!gotFocus && !this.DroppedDown)
            {
                DroppedDown = true;
            }
        }
    }

    /// <summary>
    /// Same logic for a ToolStripComboBox, with its focus and click hooks overridden the same way.
    /// </summary>
    public class LorvatorToolStripComboBox:ToolStripComboBox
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
            gotFocus = false;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            // implement 1st click function described in KB-1173.
            // never got focus?
            if (!gotFocus && !this.DroppedDown)
            {                
                DroppedDown = true;                
            }
        }


    }

}

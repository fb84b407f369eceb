using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lorvator.ActionPoint.Controls
{
    /// <summary>
    /// A combo box whose drop-down is a context menu: opening it shows Menu under the box instead
    /// of a list, and the menu's handlers set the box's Text from the item clicked.
    /// </summary>
    public class DropDownMenuComboBox : ComboBox
    {
        private ContextMenuStrip menu;

        public ContextMenuStrip Menu
        {
            get { return menu; }
            set { menu = value; }
        }

        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            if (menu == null)
                return;
            // The list itself stays closed; the menu takes its place.
            BeginInvoke(new MethodInvoker(delegate
            {
                DroppedDown = false;
                menu.Show(this, new Point(0, Height));
            }));
        }
    }
}

// Stands in for DotNetWidgets (not served): the toolbar of TemplateSetWindow, built on ToolStrip;
// its button items are ToolStripButtons and a click on one raises ButtonClick.
using System;
using System.Windows.Forms;

namespace DotNetWidgets
{
    public class DotNetToolbar : ToolStrip
    {
        public delegate void ButtonClickEventHandler(object sender, DotNetToolbarItemClickEventArgs e);

        public event ButtonClickEventHandler ButtonClick;

        public ToolStripItemCollection Buttons
        {
            get { return Items; }
        }

        public bool DrawGrabHandle
        {
            get { return GripStyle == ToolStripGripStyle.Visible; }
            set { GripStyle = value ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden; }
        }

        public object MenuProvider { get; set; }

        public bool NegotiateToolTips { get; set; }

        protected override void OnItemClicked(ToolStripItemClickedEventArgs e)
        {
            base.OnItemClicked(e);
            DotNetToolbarButtonItem button = e.ClickedItem as DotNetToolbarButtonItem;
            if (button != null && ButtonClick != null)
                ButtonClick(this, new DotNetToolbarItemClickEventArgs(button));
        }
    }

    public class DotNetToolbarButtonItem : ToolStripButton
    {
    }

    public class DotNetToolbarItemClickEventArgs : EventArgs
    {
        public DotNetToolbarItemClickEventArgs(DotNetToolbarButtonItem button)
        {
            Button = button;
        }

        public DotNetToolbarButtonItem Button { get; private set; }
    }
}

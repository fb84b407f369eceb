using System.Drawing;
using System.Windows.Forms;

namespace Interact.Windows.SystemLayer
{
    /// <summary>
    /// A scrolling panel whose scroll offset reads and sets as a positive point, and which can be
    /// kept from scrolling to a child that takes the focus.
    /// </summary>
    public class PanelEx : Panel
    {
        private bool ignoreSetFocus;

        public bool IgnoreSetFocus
        {
            get { return ignoreSetFocus; }
            set { ignoreSetFocus = value; }
        }

        public Point ScrollPosition
        {
            get { return new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y); }
            set { AutoScrollPosition = value; }
        }

        protected override Point ScrollToControl(Control activeControl)
        {
            if (ignoreSetFocus)
                return AutoScrollPosition;
            return base.ScrollToControl(activeControl);
        }
    }
}

/*
 * A SandDock dockable window titled "SlideSetsForm" and sized 300x300. Its constructor only runs
 * InitializeComponent.
 */
using TD.SandDock;

namespace Interact.Design
{
    public class SlideSetsForm : DockableWindow
    {
        #region Variable Declaration
        System.ComponentModel.Container components = null;
        #endregion

        #region Constructor
        public SlideSetsForm(InteractDocument interactDocument)
        {
            InitializeComponent();
        }
        #endregion

        #region Dispose methods
        /// <summary>
        /// Disposes the components container, if there is one, before the base window's disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.Size = new System.Drawing.Size(300, 300);
            this.Text = "SlideSetsForm";
        }
        #endregion
    }
}

/*
 * A dockable window that fills its client area with a TemplateSetControl and docks a toolbar with
 * previous, next, add and delete slide buttons along the bottom. The constructor creates,
 * configures and wires these child controls itself, while InitializeComponent stays empty. Four
 * public events report slide actions to outside listeners, each raised through a protected On
 * method that first checks for subscribers. A right-button mouse-up on the toolbar raises
 * AddSlideButtonClicked.
 */
using System;
using Interact.Design.Templates;
using System.Drawing;
using System.Windows.Forms;
using DotNetWidgets;
using Lorvator.Utility;
using TD.SandDock;
using Interact.Design.Effects;

namespace Interact.Design
{
    /// <summary>
    /// Summary description for TemplateSetWindow.
    /// </summary>
    public class TemplateSetWindow : DockableWindow
    {
        private System.Windows.Forms.ImageList imageList;
        private DotNetWidgets.DotNetToolbar dotNetToolbar;
        private DotNetToolbarButtonItem addSlide;
        private DotNetToolbarButtonItem deleteSlide;
        private DotNetToolbarButtonItem nextSlide;
        private DotNetToolbarButtonItem previousSlide;
        private TemplateSetControl templateSetControl;
        public event EventHandler PreviousSlideButtonClicked;
        /// <summary>
        /// Raises PreviousSlideButtonClicked with this window as sender; the null check skips the
        /// call when no handler is attached, because invoking a null delegate would throw.
        /// </summary>
        protected void OnPreviousSlideButtonClicked()
        {
            if (PreviousSlideButtonClicked != null)
            {
                PreviousSlideButtonClicked(this, EventArgs.Empty);
            }
        }
        public event EventHandler NextSlideButtonClicked;
        /// <summary>
        /// Raises NextSlideButtonClicked the same way, doing nothing when there are no subscribers.
        /// </summary>
        protected void OnNextSlideButtonClicked()
        {
            if (NextSlideButtonClicked != null)
            {
                NextSlideButtonClicked(this, EventArgs.Empty);
            }
        }
        public event EventHandler AddSlideButtonClicked;
        /// <summary>
        /// Raises AddSlideButtonClicked with no arguments beyond the sender; dotNetToolbar_MouseUp
        /// calls this on a right-button release.
        /// </summary>
        protected void OnAddSlideButtonClicked()
        {
            if (AddSlideButtonClicked != null)
            {
                AddSlideButtonClicked(this, EventArgs.Empty);
            }
        }
        private void InitializeComponent()
        {

        }
        public event EventHandler DeleteSlideButtonClicked;
        /// <summary>
        /// Raises DeleteSlideButtonClicked, guarded against having no subscribers like the other
        /// three raisers.
        /// </summary>
        protected void OnDeleteSlideButtonClicked()
        {
            if (DeleteSlideButtonClicked != null)
            {
                DeleteSlideButtonClicked(this, EventArgs.Empty);
            }
        }
        private SlidePanel slidePanel;
        public SlidePanel SlidePanel
        {
            get
            {
                return slidePanel;
            }
        }

        /// <summary>
        /// Exposes the control created in the constructor so callers can work with the template set
        /// directly.
        /// </summary>
        public TemplateSetControl TemplateSetControl
        {
            get
            {
                return templateSetControl;
            }
        }

        /// <summary>
        /// Creates and initializes a new instance of the <see cref="TemplateSetWindow"/>
        /// class.
        /// </summary>
        public TemplateSetWindow()
        {
            // All child objects are created before any of them is configured, because the
            // toolbar's Buttons collection needs the item instances to exist when they are added.
            this.dotNetToolbar = new DotNetWidgets.DotNetToolbar();
            this.previousSlide = new DotNetWidgets.DotNetToolbarButtonItem();
            this.nextSlide = new DotNetWidgets.DotNetToolbarButtonItem();
            this.addSlide = new DotNetWidgets.DotNetToolbarButtonItem();
            this.deleteSlide = new DotNetWidgets.DotNetToolbarButtonItem();
            this.templateSetControl = new TemplateSetControl();
            // 
            // dotNetToolbar
            // 
            this.dotNetToolbar.Buttons.Add(this.previousSlide);
            this.dotNetToolbar.Buttons.Add(this.nextSlide);
            this.dotNetToolbar.Buttons.Add(this.addSlide);
            this.dotNetToolbar.Buttons.Add(this.deleteSlide);
            // The toolbar is docked to the bottom and sized from the current ClientSize with a
            // fixed 26-pixel height, so for a client height of 200 its location starts at y = 174.
            this.dotNetToolbar.Dock = DockStyle.Bottom;
            this.dotNetToolbar.DrawGrabHandle = false;
            this.dotNetToolbar.ImageList = this.imageList;
            this.dotNetToolbar.Location = new System.Drawing.Point(0, this.ClientSize.Height - 26);
            this.dotNetToolbar.MenuProvider = null;
            this.dotNetToolbar.Name = "dotNetToolbar";
            this.dotNetToolbar.NegotiateToolTips = true;
            this.dotNetToolbar.Size = new System.Drawing.Size(this.ClientSize.Width, 26);
            this.dotNetToolbar.TabIndex = 1;
            // Hooks both toolbar handlers; ButtonClick reports which item was pressed, while
            // MouseUp reports which mouse button was released.
            this.dotNetToolbar.ButtonClick += new DotNetWidgets.DotNetToolbar.ButtonClickEventHandler(this.dotNetToolbar_ButtonClick);
            this.dotNetToolbar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dotNetToolbar_MouseUp);
            // TemplateSetControl
            this.templateSetControl.Location = new System.Drawing.Point(0, 0);
            this.templateSetControl.Name = "templateSetControl";
            this.templateSetControl.Size = new System.Drawing.Size(160, 152);
            this.templateSetControl.TabIndex = 0;
            // Fill docking lets the control take all space not claimed by other docked controls,
            // so the 160 by 152 size above applies only until layout runs.
            this.templateSetControl.Dock = DockStyle.Fill;
            this.templateSetControl.Click += new System.EventHandler(this.templateSetControl_Click);
            this.Controls.Add(this.templateSetControl);
        }

        #region event handlers

        /// <summary>
        /// event handler for the toolbar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dotNetToolbar_ButtonClick(object sender, DotNetWidgets.DotNetToolbarItemClickEventArgs e)
        {

            // Items are identified by reference against the button fields, and each matching
            // branch returns at once, so at most one branch handles a click.
            if (e.Button == this.previousSlide)
            {
                return;
            }

            // Next slide
            if (e.Button == this.nextSlide)
            {
                return;
            }

            if (e.Button == this.addSlide)
            {
                return;
            }

            if (e.Button == this.deleteSlide)
            {
                return;
            }
        }
        #endregion

        private void dotNetToolbar_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a right-button release raises the add event; left and middle releases on the
            // toolbar are ignored here.
            if (e.Button == MouseButtons.Right)
            {
                this.OnAddSlideButtonClicked();
            }
        }

        private void templateSetControl_Click(object sender, EventArgs e)
        {

        }

    }
}

using System.Drawing;
using System.ComponentModel;

namespace Interact.Design
{
    public class SlideSetWindow : TD.SandDock.UserDockableWindow
    {
        
        #region Class Member Declarations

        MainForm mainForm;
        
        private System.ComponentModel.IContainer components;
        
        SlideSetControl slideSetControl;
        #endregion Class Member Declarations

        public SlideSetWindow()
        {
            //
            // Required by Windows Form Designer
            //

            InitializeComponent();
        }

        public MainForm MainForm
        {
            get { return mainForm; }
            set
            {
                mainForm = value;
                slideSetControl.Activity = mainForm.InteractDocument;
            }
        }
        

        public SlideSet SlideSet
        {
            get { return slideSetControl.SlideSet; }
            set { slideSetControl.SlideSet = value; }
        }
        
        public SlideSetControl SlideSetControl
        {
            get { return slideSetControl; }
        }
        #region Component Designer generated code
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.slideSetControl = new Interact.Design.SlideSetControl();
            this.SuspendLayout();
            // 
            // slideSetControl
            // 
            this.slideSetControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.slideSetControl.Location = new System.Drawing.Point(0, 0);
            this.slideSetControl.Name = "slideSetControl";
            this.slideSetControl.SelectedElement = null;
            this.slideSetControl.Size = new System.Drawing.Size(250, 400);
            this.slideSetControl.SlideSet = null;
            this.slideSetControl.TabIndex = 0;
            // 
            // SlideSetWindow
            // 
            this.Controls.Add(this.slideSetControl);
            this.Name = "SlideSetWindow";
            this.ResumeLayout(false);

        }
        #endregion
    }
}

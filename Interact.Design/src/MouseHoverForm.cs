/*
 * Makes a form nearly transparent while the pointer is away from it and opaque while the pointer
 * is over it. It does this by polling the pointer position with a WinForms timer every 500 ms.
 * Show, Hide and the Visible setter start and stop the timer together with the form's visibility.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace Interact.Design
{
    public class MouseHoverForm : Interact.Design.InteractBaseForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Set once the first Dispose call finishes its work, so later calls skip both the cleanup
        /// and base.Dispose.
        /// </summary>
        private bool disposed = false;

        public MouseHoverForm()
        {
            InitializeComponent();
            // Starts at the outside level, so a new form stays almost invisible until a tick finds
            // the pointer over it; field initializers have already run, so this reads 0.01.
            this.Opacity = m_mouseOutsideOpacity;

            m_opacityTimer.Interval = 500;
            m_opacityTimer.Tick += new EventHandler(m_opacityTimer_Tick);
        }
        public void Show()
        {
            base.Show();

            m_opacityTimer.Enabled = true;
        }
        public void Hide()
        {
            base.Hide();

            m_opacityTimer.Enabled = false;
        }
        /// <summary>
        /// Hides the base property so that setting Visible also starts or stops polling; reading
        /// just passes through.
        /// </summary>
        public new bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
                m_opacityTimer.Enabled = value;
            }
        }
        //Private data members for Opacity properties
        double m_mouseInsideOpactity = 1.00;
        double m_mouseOutsideOpacity = 0.01;
        //private data member for opacity checker

        Timer m_opacityTimer = new Timer();
        /// <summary>
        /// Read on every tick, so a new value shows on the next tick where the pointer is inside
        /// and the current opacity differs.
        /// </summary>
        public double MouseInsideOpactity
        {
            get
            {
                return m_mouseInsideOpactity;
            }
            set
            {
                m_mouseInsideOpactity = value;
            }
        }
        public double MouseOutsideOpacity
        {
            get
            {
                return m_mouseOutsideOpacity;
            }
            set
            {
                m_mouseOutsideOpacity = value;
            }
        }

        /// <summary>
        /// Compares the form's screen bounds with the pointer's screen position: with Bounds
        /// (100,100,200,150), a pointer at (150,120) gets the inside opacity and one at (50,50) the
        /// outside one. Opacity is assigned only when it differs from the target.
        /// </summary>
        private void m_opacityTimer_Tick(object sender, EventArgs e)
        {
            Rectangle Bounds = this.Bounds;

            if (!(Bounds.Contains(Control.MousePosition)) && this.Opacity != m_mouseOutsideOpacity)
            {
                this.Opacity = m_mouseOutsideOpacity;
            }
            else if (this.Bounds.Contains(Control.MousePosition) && this.Opacity != m_mouseInsideOpactity)
            {
                this.Opacity = m_mouseInsideOpactity;
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                try
                {
                    if (disposing && components != null)
                    {
                        components.Dispose();
                    }
                    if (disposing)
                    {
                        // Removing the handler before disposing the timer stops any further Tick
                        // from calling into this form.
                        m_opacityTimer.Tick -= new EventHandler(m_opacityTimer_Tick);
                        m_opacityTimer.Dispose();
                    }
                    disposed = true;
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "MouseHoverForm";
        }
        #endregion
    }
}

/*
 * A borderless control that draws one equation picture stretched over its whole area and paints no
 * background of its own. It keeps the picture in EquationImage and the loaded file name in
 * FileName. Moving the control rebuilds its window handle, and resizing it forces an immediate
 * repaint, so the stretched picture follows the control's position and size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Interact.Design.ScreenObjects
{
    /// <summary>
    /// Summary description for EquationControl.
    /// </summary>
    public class EquationControl : ScreenObjectControlBase
    {
        private System.ComponentModel.Container components = null;
        private string name = null;
        private Image equationImage;

        public string FileName
        {
            get { return name; }
            set { name = value; }
        }

        public Image EquationImage
        {
            get { return equationImage; }
            set 
            {
                // The old picture is disposed only when a different instance replaces it, so
                // assigning the same image again keeps it usable.
                if (equationImage != null && equationImage != value)
                {
                    equationImage.Dispose();
                    equationImage = null;
                }
                equationImage = value;
            }
        }

        public EquationControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            // 
            // EquationControl
            // 
            this.Name = "EquationControl";

        }
        #endregion

        protected override CreateParams CreateParams
        {
            get 
            {
                // The base parameters are kept and one extended style bit is added on top, so the
                // normal window styles stay in place.
                CreateParams createParams = base.CreateParams;
                createParams.ExStyle = createParams.ExStyle | 0x20;
                return createParams;
            }
        }

        /// <summary>
        /// The background is left unpainted on purpose, so the default background never covers what
        /// lies behind the control.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnMove(EventArgs e)
        {
            // The window handle is rebuilt on every move, so the control is redrawn at its new
            // place rather than keeping the old content.
            this.RecreateHandle();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            if (this.EquationImage != null)
            {
                Graphics g = pe.Graphics;
                // The picture is scaled to the current Width and Height with no regard for aspect
                // ratio. For example, a 100x50 picture in a 200x200 control is stretched to fill
                // all 200x200.
                g.DrawImage(equationImage, 0, 0, this.Width, this.Height);

            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Refresh repaints at once, so the picture is drawn again at the new size.
            this.Refresh();
        }

    }
}

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using Telerik.WinControls.UI;


namespace Interact.Design.ScreenObjects
{
    /// <summary>
    /// Summary description for ImageControl.
    /// </summary>
    public class ImageControl : ScreenObjectControlBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private String name;
        private String location;
        private Bitmap curBitmap;


        /*** Custom properties exposed in the PropertyGrid ***/
        [Category("Properties")]
        [ReadOnly(true)]
        public String FileName
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                LoadImage();
            }
        }

        [ReadOnly(true)]
        [Category("Properties")]
        public String FileLocation
        {
            get
            {
                return location;
            }
            set
            {
                location = value;
                LoadImage();
            }
        }

        /// <summary>
        /// Image currently shown, used when replacing the image
        /// </summary>
        [Browsable(false)]
        public Image Image
        {
            get
            {
                return curBitmap;
            }
        }

        /// <summary>
        /// Property for image file browse editing
        /// </summary>
        private string changeImage;
        /// <summary>
        /// Setting this only stores the chosen path; loading happens through FileName and
        /// FileLocation.
        /// </summary>
        [Category("Select")]
        [Editor(typeof(Filter), typeof(System.Drawing.Design.UITypeEditor))]
        public string ChangeImage
        {
            get
            {
                return changeImage;
            }
            set
            {
                changeImage =
                    value;
            }
        }


        // Constructor.
        public ImageControl()
        {
            InitializeComponent();
            // Ensure that the background is re-rendered after a resize.
            ResizeRedraw = true;
        }


        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
            Debug.WriteLine("ImageControl: Toolbar Added");
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // ImageControl
            // 
            this.Name = "ImageControl";
        }
        #endregion

        private void LoadImage()
        {
            // The previous bitmap is released first, so a failed or skipped load leaves no image
            // rather than the old one.
            if (curBitmap != null)
            {
                // Don't let GDI leak.
                curBitmap.Dispose();
                curBitmap = null;
            }

            // Verify parameters.
            if ((null == FileName) || (0 == FileName.Length)
                || (null == FileLocation) || (0 == FileLocation.Length)
                || (!System.IO.File.Exists(FileLocation + "\\" + FileName)))
            {
                return;
            }

            try
            {
                // Read in the file as a stream and create a bitmap from that.  This allows the file to
                // be closed and avoids locking onto the file while in use.
                System.IO.FileStream newStream = new System.IO.FileStream(FileLocation + "\\" + FileName,
                    System.IO.FileMode.Open, System.IO.FileAccess.Read);

                Image image = Image.FromStream(newStream);
                // The bitmap is copied from the decoded image so the stream and the first image
                // can be closed, leaving the file unlocked.
                curBitmap = new Bitmap(image);
                newStream.Close();
                image.Dispose();
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
                MessageBox.Show("Could not load " + FileLocation + "\\" + FileName +
                    ". Reason: " + e.ToString());
            }
        }


        protected override void OnPaint(PaintEventArgs pe)
        {
            try
            {
                // With no file name nothing is drawn at all, not even the background colour.
                if (null != FileName)
                {
                    Graphics g = pe.Graphics;
                    if (null != curBitmap)
                    {
                        // The image is stretched to the control's current size, whatever its own
                        // aspect ratio.
                        g.DrawImage(curBitmap, 0, 0, Width, Height);
                    }
                    else
                    {
                        g.Clear(BackColor);
                    }
                }
            }
            catch (Exception)
            {
            }
        }


        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // WS_EX_TRANSPARENT makes the window paint after its siblings, so whatever is
                // beneath shows through areas the image leaves uncovered.
                cp.ExStyle |= 0x20; // WS_EX_TRANSPARENT
                return cp;
            }
        }

        /// <summary>
        /// The background is left unpainted so the parent's drawing stays visible under the
        /// control.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // Do nothing to receive transparency.
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            RefreshControl();
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            RefreshControl();
        }

        protected void RefreshControl()
        {
            // With no parent there is nothing beneath to repaint, so the refresh is skipped.
            if (null == Parent)
            {
                return;
            }

            // Invalidate what is below this control.
            Rectangle bounds = new Rectangle(this.Location, Size);
            this.Parent.Invalidate(bounds, true);

            this.Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.Refresh();
        }


        /// <summary>
        /// The property grid opens this editor, which limits the file dialog to common image types.
        /// </summary>
        private class Filter : System.Windows.Forms.Design.FileNameEditor
        {
            protected override void InitializeDialog(OpenFileDialog openFileDialog)
            {
                base.InitializeDialog(openFileDialog);
                openFileDialog.Filter = "All Image Files (*.BMP;*.JPG;*.JPEG;*.GIF;*.PNG;*.ICO;*.WMF;*.EMF)|*.BMP;*.JPG;*.JPEG;*.GIF;*.PNG;*.ICO;*.WMF;*.EMF";
            }
        }
    }
}

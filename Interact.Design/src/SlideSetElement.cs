/*
 * A control that shows a slide set as a thumbnail of its first slide above a label holding the
 * set's ID. Mouse events on the control, its label and its thumbnail are all forwarded as this
 * element's own SlideSet events. The Delete key raises SlideSetDelete. OnPaint draws a yellow
 * border when IsSelected is true and a black one otherwise. The thumbnail image can be the very
 * bitmap stored in the first slide's ThumbnailBitmap, which is why Dispose checks identity before
 * disposing it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Lorvator.Utility;

namespace Interact.Design
{
    [Serializable]
    public class SlideSetElement : System.Windows.Forms.UserControl, System.ICloneable
    {
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Slide set object
        /// </summary>
        private SlideSet slideSet = null;
        public Thumbnail thumbnail;
        public Label lblName;

        /// <summary>
        /// Default constructor
        /// </summary>
        public SlideSetElement()
        {
            InitializeComponent();
            // Creates the control and its child controls right away, before the constructors below
            // use them.
            CreateControl();
        }

        /// <summary>
        /// slideSet must be non-null. An empty Slides list leaves the thumbnail with no image.
        /// </summary>
        public SlideSetElement(SlideSet slideSet)
            : this()
        {
            this.slideSet = slideSet;
            if (slideSet.Slides.Count > 0)
            {
                Slide leadSlide = slideSet.Slides[0];
                if (thumbnail.Image != null)
                {
                    thumbnail.Image.Dispose();
                }
                // A lead slide with dynamic objects is re-rendered: it is bound to this set,
                // refreshed, rendered, scaled into its ThumbnailBitmap, and then its objects are
                // unloaded. The full-size render is disposed once it has been scaled.
                if (leadSlide.ContainsDynamicStandardObjects())
                {
                    leadSlide.SlideSet = slideSet;
                    leadSlide.RefreshContent();
                    Image image = leadSlide.GetImage();
                    // ReSizeImage receives the preview height first and the width second.
                    leadSlide.ThumbnailBitmap = Utility.ReSizeImage(Utility.PREVIEW_HEIGHT, Utility.PREVIEW_WIDTH, image);
                    image.Dispose();
                    // The thumbnail and the slide now hold the same bitmap. Dispose relies on this
                    // to skip disposing it.
                    thumbnail.Image = leadSlide.ThumbnailBitmap;
                    leadSlide.UnloadObjects();
                }
                else
                {
                    // A static slide's stored thumbnail is shown as it is, without copying it, so
                    // it stays owned by the slide.
                    thumbnail.Image = slideSet.Slides[0].ThumbnailBitmap;
                }
            }
            else
            {
                thumbnail.Image = null;
            }
            lblName.Text = slideSet.ID.ToString();
            // Each event is wired on the control, the label and the thumbnail, so the pointer
            // reaches a handler wherever it lands. This same wiring is repeated in the copy
            // constructor, and the two must be kept matching.
            thumbnail.MouseDown += new MouseEventHandler(OnElementMouseDown);
            lblName.MouseDown += new MouseEventHandler(OnElementMouseDown);
            this.MouseDown += new MouseEventHandler(OnElementMouseDown);

            thumbnail.MouseUp += new MouseEventHandler(OnElementMouseUp);
            lblName.MouseUp += new MouseEventHandler(OnElementMouseUp);
            this.MouseUp += new MouseEventHandler(OnElementMouseUp);

            this.MouseEnter += new EventHandler(OnElementMouseEnter);
            thumbnail.MouseEnter += new EventHandler(OnElementMouseEnter);
            lblName.MouseEnter += new EventHandler(OnElementMouseEnter);

            this.MouseMove += new MouseEventHandler(OnElementMouseMove);
            thumbnail.MouseMove += new MouseEventHandler(OnElementMouseMove);
            lblName.MouseMove += new MouseEventHandler(OnElementMouseMove);

            this.DoubleClick += new EventHandler(OnElementDoubleClick);
            lblName.DoubleClick += new EventHandler(OnElementDoubleClick);
            thumbnail.DoubleClick += new EventHandler(OnElementDoubleClick);
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public SlideSetElement(SlideSetElement objectToCopy)
            : this()
        {
            // The copy refers to a cloned slide set, so changes through it do not reach the source
            // element's set.
            slideSet = (objectToCopy.SlideSet.Clone()) as SlideSet;
            // A copy always starts unselected.
            isSelected = false;
            // This replaces the thumbnail made by InitializeComponent in Controls, keeping its
            // bounds; the handlers below attach to the clone.
            Thumbnail original = thumbnail;
            thumbnail = objectToCopy.thumbnail.Clone() as Thumbnail;
            thumbnail.Location = original.Location;
            thumbnail.Size = original.Size;
            Controls.Remove(original);
            original.Dispose();
            Controls.Add(thumbnail);
            // The label text is copied from the source element rather than rebuilt from the cloned
            // set's ID.
            lblName.Text = objectToCopy.lblName.Text;

            thumbnail.MouseDown += new MouseEventHandler(OnElementMouseDown);
            lblName.MouseDown += new MouseEventHandler(OnElementMouseDown);
            this.MouseDown += new MouseEventHandler(OnElementMouseDown);

            thumbnail.MouseUp += new MouseEventHandler(OnElementMouseUp);
            lblName.MouseUp += new MouseEventHandler(OnElementMouseUp);
            this.MouseUp += new MouseEventHandler(OnElementMouseUp);

            this.MouseEnter += new EventHandler(OnElementMouseEnter);
            thumbnail.MouseEnter += new EventHandler(OnElementMouseEnter);
            lblName.MouseEnter += new EventHandler(OnElementMouseEnter);

            this.MouseMove += new MouseEventHandler(OnElementMouseMove);
            thumbnail.MouseMove += new MouseEventHandler(OnElementMouseMove);
            lblName.MouseMove += new MouseEventHandler(OnElementMouseMove);

            this.DoubleClick += new EventHandler(OnElementDoubleClick);
            lblName.DoubleClick += new EventHandler(OnElementDoubleClick);
            thumbnail.DoubleClick += new EventHandler(OnElementDoubleClick);
        }

        /// <summary>
        /// Overridden Dispose method
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The image may be a bitmap shared with the lead slide, which the slide keeps.
                if (thumbnail.Image != null
                    && (slideSet == null || slideSet.Slides.Count == 0
                        || !object.ReferenceEquals(thumbnail.Image, slideSet.Slides[0].ThumbnailBitmap)))
                {
                    thumbnail.Image.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Needs slideSet to be set, which the default constructor does not do. Only a lead slide
        /// with dynamic objects is re-rendered; an empty set or a static lead slide leaves the
        /// thumbnail unchanged.
        /// </summary>
        public void RefreshDynamicContent()
        {
            if (slideSet.Slides.Count > 0)
            {
                Slide leadSlide = slideSet.Slides[0];
                if (leadSlide.ContainsDynamicStandardObjects())
                {
                    if (thumbnail.Image != null)
                    {
                        // The image disposed here may be the slide's previous ThumbnailBitmap,
                        // which is replaced a few lines below.
                        thumbnail.Image.Dispose();
                    }
                    leadSlide.SlideSet = slideSet;
                    leadSlide.RefreshContent();
                    Image image = leadSlide.GetImage();
                    leadSlide.ThumbnailBitmap = Utility.ReSizeImage(Utility.PREVIEW_HEIGHT, Utility.PREVIEW_WIDTH, image);
                    image.Dispose();
                    thumbnail.Image = leadSlide.ThumbnailBitmap;
                    leadSlide.UnloadObjects();

                }
            }
        }

        /// <summary>
        /// Overriding the onpaint event to add the new display 
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics graphics = e.Graphics;

            Pen p;

            // If this node has been selected, draw the highlight.
            if (IsSelected)
                p = new Pen(Brushes.Yellow, 10);
            else
                p = new Pen(Brushes.Black, 10);

            graphics.DrawRectangle(p, 0, 0, this.Width, this.Height);
            p.Dispose();
        }

        /// <summary>
        /// Produces a copy through the copy constructor, which has its own cloned slide set and
        /// thumbnail.
        /// </summary>
        public object Clone()
        {
            return new SlideSetElement(this);
        }

        #region Component Designer generated code
        /// <summary>
        /// Places the label at (12,10), 160x23, and the thumbnail at (12,46), 162x122, inside a
        /// 184x176 control.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblName = new System.Windows.Forms.Label();
            this.thumbnail = new Thumbnail();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(12, 10);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(160, 23);
            this.lblName.TabIndex = 0;
            // 
            // thumbnail
            // 
            this.thumbnail.Location = new System.Drawing.Point(12, 46);
            this.thumbnail.Name = "thumbnail";
            this.thumbnail.Size = new System.Drawing.Size(162, 122);
            this.thumbnail.TabIndex = 1;
            // 
            // SlideSetElement
            // 
            this.Controls.Add(this.thumbnail);
            this.Controls.Add(this.lblName);
            this.Name = "SlideSetElement";
            this.Size = new System.Drawing.Size(184, 176);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Read by OnPaint to choose the border colour.
        /// </summary>
        private bool isSelected = false;

        #region Event Definitions
        /// <summary>
        /// Each of these events is raised with this element as sender, except SlideSetDoubleClick,
        /// which passes along the original sender.
        /// </summary>
        public event SlideSetElementMouseDown SlideSetMouseDown;

        public event SlideSetElementMouseOver SlideSetMouseOver;

        public event SlideSetElementMouseMove SlideSetMouseMove;

        public event SlideSetElementMouseUp SlideSetMouseUp;

        public event SlideSetElementDoubleClick SlideSetDoubleClick;

        public event SlideSetElementDelete SlideSetDelete;
        #endregion

        #region Event Handlers
        private void OnElementClick(object sender, EventArgs e)
        {
        }

        private void OnDoubleClick(object sender, EventArgs e)
        {
            OnDoubleClick(e);
        }

        /// <summary>
        /// Subscriber exceptions are caught and passed to ExceptionHandler.HandleException, so they
        /// do not reach the Windows Forms event dispatch. MouseUp, MouseEnter and MouseMove follow
        /// the same pattern.
        /// </summary>
        private void OnElementMouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (SlideSetMouseDown != null)
                {
                    SlideSetMouseDown(this, e);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
        }

        private void OnElementMouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (SlideSetMouseUp != null)
                {
                    SlideSetMouseUp(this, e);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
        }

        private void OnElementMouseEnter(object sender, EventArgs e)
        {
            try
            {
                if (SlideSetMouseOver != null)
                {
                    SlideSetMouseOver(this, e);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
        }

        private void OnElementMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (SlideSetMouseMove != null)
                {
                    SlideSetMouseMove(this, e);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Unlike the other forwarders, this one has no try/catch. Its sender may be the label or
        /// the thumbnail rather than this element.
        /// </summary>
        private void OnElementDoubleClick(object sender, EventArgs e)
        {
            if (SlideSetDoubleClick != null)
            {
                SlideSetDoubleClick(sender, e);
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Only the two message codes tested here are handled. keyData includes modifier keys,
            // so Shift+Delete does not match Keys.Delete. The key is always passed on to the base
            // class afterwards, so other key handling still runs.
            if (msg.Msg == 0x100 || msg.Msg == 0x104)
            {
                switch (keyData)
                {
                    case Keys.Delete:
                        if (SlideSetDelete != null)
                            SlideSetDelete(this, new EventArgs());

                        break;

                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        /// <summary>
        /// Read-only; it is set only by the constructors.
        /// </summary>
        public SlideSet SlideSet
        {
            get { return slideSet; }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; }
        }

        /// <summary>
        /// Reads and writes the label text directly, so setting it does not change the slide set's
        /// ID.
        /// </summary>
        public string SlideSetLabel
        {
            get { return lblName.Text; }
            set { lblName.Text = value; }
        }


    }
}

/*
 * Displays one slide as a clickable thumbnail framed by a border. A child Thumbnail control shows
 * the slide's ThumbnailBitmap. Its click, double-click and mouse down, move and up events are
 * re-raised as this control's own events, so handlers attached to the element fire wherever the
 * user clicks. OnPaint draws a yellow 8-pixel border when IsSelected is true and a black 6-pixel
 * border otherwise.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

namespace Interact.Design
{
	/// <summary>
	/// Summary description for SlideElement.
	/// </summary>
	public class SlideElement : UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public Thumbnail thumbnail;
		private SlideElementRenderArgs renderArgs;
		private Slide slide;
		private bool isSelected;

		public SlideElementRenderArgs RenderArgs
		{
			get { return renderArgs; }
			set { renderArgs = value; }
		}

		public Slide Slide
		{
			get { return slide; }
			// Assigning null keeps the thumbnail's current image, while a non-null slide replaces
			// it with that slide's ThumbnailBitmap.
			set
			{
				slide = value;
				if (slide != null)
				{
					thumbnail.Image = slide.ThumbnailBitmap;
				}
			}
		}

        public bool IsSelected
        {
            get { return isSelected; }
            // Only stores the flag, so the border color changes at the next paint; callers that
            // need it shown at once must invalidate the control.
            set { isSelected = value; }
        }

        public string Narration
        {
            // Reads slide with no null check, so a slide must already be set through the
            // constructor or the Slide property.
            get { return slide.Narration; }
        }

		/// <summary>
		/// Leaves slide null, so no image is shown until Slide is assigned.
		/// </summary>
		public SlideElement()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
	
			// Register for click events
			thumbnail.Click += new EventHandler(OnElementClick);

			// Register for mouse up events
			thumbnail.MouseUp += new MouseEventHandler(OnElementMouseUp);

            thumbnail.DoubleClick += new EventHandler(OnDoubleClick);
            thumbnail.MouseDown += new MouseEventHandler(thumbnail_MouseDown);
            thumbnail.MouseMove += new MouseEventHandler(thumbnail_MouseMove);
		}

		public SlideElement(Slide slide)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			this.slide = slide;		
			// The slide argument must not be null, since its bitmap is read here.
			thumbnail.Image = slide.ThumbnailBitmap;
			
			// Register for click events
			thumbnail.Click += new EventHandler(OnElementClick);

	        // Register for mouse up events
			thumbnail.MouseUp += new MouseEventHandler(OnElementMouseUp);

            thumbnail.DoubleClick += new EventHandler(OnDoubleClick);
            thumbnail.MouseDown += new MouseEventHandler(thumbnail_MouseDown);
            thumbnail.MouseMove += new MouseEventHandler(thumbnail_MouseMove);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Private Methods

		private void InitializeComponent()
		{
			this.thumbnail = new Interact.Design.Thumbnail();
			this.SuspendLayout();
			// 
			// thumbnail
			// 
			this.thumbnail.Location = new System.Drawing.Point(4, 8);
			this.thumbnail.Name = "thumbnail";
			this.thumbnail.Size = new System.Drawing.Size(162, 122);
			this.thumbnail.TabIndex = 0;
			// 
			// SlideElement
			// 
			this.Controls.Add(this.thumbnail);
			this.Name = "SlideElement";
			this.Size = new System.Drawing.Size(170, 138);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Re-raises the thumbnail's event as this control's own, with the same arguments, and each
		/// forwarder below does the same for its event.
		/// </summary>
		private void OnElementClick(object sender, EventArgs e)
		{
			OnClick(e);
		}

        private void OnDoubleClick(object sender, EventArgs e)
        {
            OnDoubleClick(e);
        }

        private void OnElementMouseUp(object sender, MouseEventArgs e)
        {
            OnMouseUp(e);
        }

        private void thumbnail_MouseMove(object sender, MouseEventArgs e)
        {
            OnMouseMove(e);
        }

        private void thumbnail_MouseDown(object sender, MouseEventArgs e)
        {
            OnMouseDown(e);
        }
		#endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;

            Pen p;

            if (IsSelected)
            {
                p = new Pen(Brushes.Yellow, 8);
            }
            else
            {
                p = new Pen(Brushes.Black, 6);
            }

            // The pen is centered on the control's edges, so about half its width falls outside
            // the client area; an 8-pixel pen therefore shows roughly 4 pixels, the thumbnail's
            // left offset.
            g.DrawRectangle(p, 0, 0, this.Width, this.Height);
        }
	} // end public class SlideElement : UserControl	
} // end namespace Interact.Design

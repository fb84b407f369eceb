/*
 * Supplies a picture box that stretches its image over the whole control on every paint, and an
 * editor that brackets a screen object's thumbnail drawing with two events. The editor holds one
 * thumbnail handed in at construction. EditThubnail raises editingStarted, passes the editor to
 * the screen object's GetThumbnail, then raises renderingEnded. Both events carry the same
 * thumbnail and screen object in a ThumbnailEventArgs.
 */
using System;
using System.Windows.Forms;
using Interact.Design.ScreenObjects;
using Interact.Design;
using System.Drawing;

namespace Interact.Design
{
    public class InteractPictureBox : PictureBox
    {
        public InteractPictureBox() : base()
        {
        }

        /// <summary>
        /// Throws before the base handler runs when the current image is 32767 pixels or more in
        /// width or height; with no image, or a smaller one, the size-mode change passes through.
        /// </summary>
        protected override void OnSizeModeChanged(EventArgs e)
        {
            if (this.Image != null && (this.Image.Width >= 32767 || this.Image.Height >= 32767))
                throw new Exception("Caught here");
            base.OnSizeModeChanged(e);
        }

        /// <summary>
        /// Draws the image from the origin, scaled to the control's full size, on top of the normal
        /// background, so SizeMode does not change where it lands.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
            if (this.Image != null)
            {
                Graphics g = pevent.Graphics;
                Rectangle r = new Rectangle(new Point(0, 0), this.Size);
                g.DrawImage(this.Image, r);
            }
        }

        /// <summary>
        /// Repeats the background-plus-stretched-image drawing rather than calling base.OnPaint, so
        /// the picture box's own image layout is not used.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
            if (this.Image != null)
            {
                Graphics g = pevent.Graphics;
                Rectangle r = new Rectangle(new Point(0, 0), this.Size);
                g.DrawImage(this.Image, r);
            }
        }
    }

    public class ThumbnailEditor
    {

        public event ThumbnailEventHandler editingStarted;
        public event ThumbnailEventHandler renderingEnded;


        protected void OnEditingStarted(ScreenObject screenObject)
        {
            if (this.editingStarted != null)
                this.editingStarted(this, new ThumbnailEventArgs(this.Thumbnail, screenObject));
        }

        /// <summary>
        /// Raises renderingEnded; no separate ended event exists.
        /// </summary>
        protected void OnEditingEnded(ScreenObject screenObject)
        {
            if (this.renderingEnded != null)
                this.renderingEnded(this, new ThumbnailEventArgs(this.Thumbnail, screenObject));
        }

        /// <summary>
        /// Fixed at 0.1 for every editor; the shown code never sets it.
        /// </summary>
        public double Scalefactor
        {
            get
            {
                return 0.1;
            }
        }

        private Thumbnail thumbnail;
        public Thumbnail Thumbnail
        {
            get
            {
                return this.thumbnail;
            }
        }

        public ThumbnailEditor(Thumbnail thumbnail)
        {
            this.thumbnail = thumbnail;
        }

        /// <summary>
        /// Handlers registered on editingStarted see the object before GetThumbnail runs, and
        /// renderingEnded handlers see it after. The method returns 0 in every case.
        /// </summary>
        public int EditThubnail(ScreenObject screenObject)
        {
            this.OnEditingStarted(screenObject);
            screenObject.GetThumbnail(this);
            this.OnEditingEnded(screenObject);

            return 0;
        }

    }

    public class ThumbnailEventArgs : EventArgs
    {
        private Thumbnail thumbnail;
        private ScreenObject screenObject;

        public Thumbnail Thumbnail
        {
            get
            {
                return this.thumbnail;
            }
        }

        public ScreenObject ScreenObject
        {
            get
            {
                return this.screenObject;
            }
        }

        public ThumbnailEventArgs(Thumbnail thumbnail, ScreenObject screenObject)
        {
            this.thumbnail = thumbnail;
            this.screenObject = screenObject;
        }

    }
}

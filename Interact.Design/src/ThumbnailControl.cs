using System;
using System.Drawing;
using System.Windows.Forms;

namespace Interact.Design
{
    /// <summary>
    /// The picture of a slide in the slide sorter: pictureBox1 fills it and its mouse input is
    /// raised again as the thumbnail's own. Screen objects draw their thumbnails on it through a
    /// ThumbnailEditor.
    /// </summary>
    public class Thumbnail : UserControl, ICloneable
    {
        public InteractPictureBox pictureBox1;

        public Thumbnail()
        {
            pictureBox1 = new InteractPictureBox();
            pictureBox1.Dock = DockStyle.Fill;
            pictureBox1.Click += delegate(object sender, EventArgs e) { OnClick(e); };
            pictureBox1.DoubleClick += delegate(object sender, EventArgs e) { OnDoubleClick(e); };
            pictureBox1.MouseDown += delegate(object sender, MouseEventArgs e) { OnMouseDown(e); };
            pictureBox1.MouseMove += delegate(object sender, MouseEventArgs e) { OnMouseMove(e); };
            pictureBox1.MouseUp += delegate(object sender, MouseEventArgs e) { OnMouseUp(e); };
            Controls.Add(pictureBox1);
        }

        public Image Image
        {
            get { return pictureBox1.Image; }
            set { pictureBox1.Image = value; }
        }

        public object Clone()
        {
            Thumbnail copy = new Thumbnail();
            copy.Size = Size;
            copy.Location = Location;
            copy.Image = Image;
            return copy;
        }
    }
}

using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using Lorvator.Media;
using Lorvator.Utility;

namespace Interact.Design
{
    /// <summary>
    /// Makes the poster (still picture) of a media file: the picture itself for an image file, the
    /// first frame of a video. GotBitmap is raised when GetPoster is done; Poster stays null when
    /// no frame could be read.
    /// </summary>
    public class MediaHelper
    {
        public event EventHandler GotBitmap;

        public Bitmap Poster { get; private set; }

        public void GetPoster(string url)
        {
            try
            {
                if (MediaManager.IsImageExtension(Path.GetExtension(url)))
                {
                    using (Image img = Image.FromFile(url))
                        Poster = new Bitmap(img);
                }
                else
                {
                    using (VideoFrameReader vfr = new VideoFrameReader(url))
                    using (Image frame = vfr.GetFrame(0))
                        Poster = frame == null ? null : new Bitmap(frame);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                Poster = null;
            }
            if (GotBitmap != null)
                GotBitmap(this, EventArgs.Empty);
        }
    }
}

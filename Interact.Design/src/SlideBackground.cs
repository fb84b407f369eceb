/*
 * Stores a slide's background: its colour, filter, image layout, background image and background
 * movie. The image and movie are loaded lazily: outside code stores their XML nodes in the public
 * node fields, and the first read of BackgroundImage or BackgroundMovie runs the matching
 * Deserialize method. A loaded flag makes each load run at most once. Replacing either object
 * through its setter first unloads the old one. The movie setter also forces fixed playback
 * settings and fits the movie to the slide area. Clone reads both properties first, so the lazy
 * loads have run before anything is copied.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Interact.Design.Effects;
using Interact.Design.ScreenObjects;
using Interact.Design.Styles;
using System.Xml;


namespace Interact.Design
{
    /// <summary>
    /// Slide Background.
    /// </summary>
    public class SlideBackground : ICloneable
    {
        // IMPORTANT: When changing this value, be sure to handle 
        // backwards compatibility in DeserializeBackgroundImage()
        public const int CurrentBackgroundImageVersion = 1;
        private Color m_color;
        private bool m_colorStyleModified = false;
        /// <summary>
        /// A new object starts with its own Filter; Clone gives the copy a cloned Filter rather
        /// than this instance.
        /// </summary>
        private Filter m_filter = new Filter();
        private Interact.Design.ScreenObjects.ScreenObjectImage m_backgroundImage;
        private ScreenObjectMedia m_backgroundMovie;
        private ImageLayout m_backgroundImageLayout = ImageLayout.Stretch;
        /// <summary>
        /// Each Deserialize method sets its flag before reading the node. A node assigned after the
        /// first read of the property is therefore never read.
        /// </summary>
        public bool m_backgroundImageLoaded = false;
        public bool m_backgroundMovieLoaded = false;
        /// <summary>
        /// Source XML for the lazy load. It has to be set before the first read of BackgroundImage
        /// or BackgroundMovie, because a null node still marks the object as loaded and the
        /// property then returns null.
        /// </summary>
        public XmlNode m_backgroundImageNode;
        public XmlNode m_backgroundMovieNode;
        /// <summary>
        /// Starts at the current version. DeserializeBackgroundImage overwrites it from the node's
        /// Version attribute, then sets it back to current once the layout has been corrected.
        /// </summary>
        private int backgroundImageVersion = CurrentBackgroundImageVersion;

        public Color Color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public bool ColorStyleModified
        {
            get
            {
                return m_colorStyleModified;
            }
            set
            {
                m_colorStyleModified = value;
            }
        }

        public Filter Filter
        {
            get { return m_filter; }
            set { m_filter = value; }
        }

        public ScreenObjectImage BackgroundImage
        {
            get
            {
                // The first read triggers deserialization from m_backgroundImageNode. Later reads
                // return the stored field.
                if (!m_backgroundImageLoaded)
                {
                    DeserializeBackgroundImage();
                }
                return m_backgroundImage;
            }
            set
            {
                // The previous image is unloaded before it is replaced, so whoever supplied it
                // must not keep relying on its loaded image data.
                if (m_backgroundImage != null)
                    m_backgroundImage.UnloadImage();
                m_backgroundImage = value;
            }
        }

        public ImageLayout BackgroundImageLayout
        {
            get { return m_backgroundImageLayout; }
            set { m_backgroundImageLayout = value; }
        }

        public int BackgroundImageVersion
        {
            get
            {
                return backgroundImageVersion;
            }
            set
            {
                backgroundImageVersion = value;
            }
        }

        public ScreenObjectMedia BackgroundMovie
        {
            get
            {
                if (!m_backgroundMovieLoaded)
                {
                    DeserializeBackgroundMovie();
                }
                return m_backgroundMovie;
            }
            set
            {
                // The old movie is unloaded before the new one is stored; setting null only
                // unloads.
                if (m_backgroundMovie != null)
                    m_backgroundMovie.UnloadMovie();
                m_backgroundMovie = value;

                //Overriding some properties 
                if (m_backgroundMovie != null)
                {
                    m_backgroundMovie.Bounds = new RectangleF(0, 0, Utility.ONE_TO_ONE_WIDTH, Utility.ONE_TO_ONE_HEIGHT);
                    // Auto play doesn't work in the background video
                    m_backgroundMovie.AutoPlay.Delay = 0;
                    m_backgroundMovie.AutoPlay.Play = false;
                    // Repeat play works only in this case.
                    m_backgroundMovie.Repeat = true;
                    m_backgroundMovie.VisibleInPresentation = false;
                    m_backgroundMovie.FullScreen = false;

                    //Maintain Aspect Ratio of the movie
                    RectangleF bounds = RectangleF.Empty;
                    // Fits the movie inside the slide area while keeping its aspect ratio, then
                    // centres it. For example, with a hypothetical 800x600 area, a 1920x1080 movie
                    // gives height 800*1080/1920 = 450, so the bounds are 800x450 at (0.5, 75.5).
                    float backgroundMovieWidth = m_backgroundMovie.Width;
                    float backgroundMovieHeight = m_backgroundMovie.Height;

                    float resizeWidth = Utility.ONE_TO_ONE_WIDTH;
                    float resizeHeight = resizeWidth * backgroundMovieHeight / backgroundMovieWidth;
                    // A movie too tall for full width is fitted by height instead. For example, a
                    // 600x1200 movie in an 800x600 area gets height 600 and width 600*600/1200 =
                    // 300, placed at X = (800-300)/2+0.5 = 250.5.
                    if (resizeHeight > Utility.ONE_TO_ONE_HEIGHT)
                    {
                        resizeHeight = Utility.ONE_TO_ONE_HEIGHT;
                        resizeWidth = resizeHeight * backgroundMovieWidth / backgroundMovieHeight;
                    }
                    // The 0.5 is added to the float offset and nothing rounds it away, so both
                    // offsets end up half a unit past the exact centre.
                    bounds.X = (float)(((double)Utility.ONE_TO_ONE_WIDTH - resizeWidth) / 2.0 + 0.5);
                    bounds.Y = (float)(((double)Utility.ONE_TO_ONE_HEIGHT - resizeHeight) / 2.0 + 0.5);
                    bounds.Width = resizeWidth;
                    bounds.Height = resizeHeight;

                    m_backgroundMovie.Bounds = bounds;
                }
            }
        }

        /// <summary>
        /// Fixes a bug in versions before 3.2.06 where the background images did not 
        /// respect their stored layout and loaded directly into a 640x480 image.
        /// </summary>
        public void DeserializeBackgroundImage()
        {
            // The flag is set before any work is done. The BackgroundImage getter is called inside
            // this method, and it then returns at once instead of re-entering.
            if (m_backgroundImageLoaded)
            {
                return;
            }
            m_backgroundImageLoaded = true;
            if (m_backgroundImageNode != null)
            {
                // Get version.
                XmlAttribute versionAttribute = m_backgroundImageNode.Attributes["Version"];
                // A node with no Version attribute counts as version 0, which is older data. A
                // Version value that does not parse is treated as the current version.
                if (versionAttribute == null)
                {
                    BackgroundImageVersion = 0;
                }
                else
                {
                    int version = CurrentBackgroundImageVersion;
                    if (Int32.TryParse(versionAttribute.Value, out version))
                    {
                        BackgroundImageVersion = version;
                    }
                    else
                    {
                        BackgroundImageVersion = CurrentBackgroundImageVersion;
                    }
                }

                // Build image.
                BackgroundImage = new ScreenObjectImage();
                XmlAttribute layoutAttribute = m_backgroundImageNode.Attributes["Layout"];
                if (layoutAttribute != null)
                {
                    // Enum.Parse throws ArgumentException if the Layout text is not an ImageLayout
                    // name.
                    BackgroundImageLayout = (ImageLayout)Enum.Parse(typeof(ImageLayout), layoutAttribute.InnerText);
                }
                if (m_backgroundImageNode.Attributes["Name"] != null)
                {
                    BackgroundImage.FriendlyName = m_backgroundImageNode.Attributes["Name"].Value;
                }
                string fileExtension = string.Empty;
                if (m_backgroundImageNode.Attributes["FileExtension"] != null)
                {
                    fileExtension = m_backgroundImageNode.Attributes["FileExtension"].Value;
                }
                string uriSource = string.Empty;
                if (m_backgroundImageNode.Attributes["Reference"] != null)
                {
                    uriSource = m_backgroundImageNode.Attributes["Reference"].Value;
                }
                // The media file name is Reference + "." + FileExtension, so Reference "bg" with
                // extension "png" gives "bg.png". MediaManager then turns that name into a full
                // path.
                uriSource += "." + fileExtension;

                BackgroundImage.FilePath = MediaManager.SharedInstance.MediaPathForFileName(uriSource);

                // Fix image.
                if (BackgroundImageVersion < CurrentBackgroundImageVersion)
                {
                    BackgroundImageLayout = ImageLayout.Stretch;
                }
                PointF imageLocation = new Point(0, 0);
                // The bitmap's natural size is kept for every layout except Stretch. Only Stretch
                // and Center change the size or position; Tile, Zoom and None stay at (0,0) at
                // natural size.
                SizeF imageSize = BackgroundImage.BitmapSize;
                if (BackgroundImageLayout == ImageLayout.Stretch)
                {
                    imageSize = new Size(Utility.ONE_TO_ONE_WIDTH, Utility.ONE_TO_ONE_HEIGHT);
                }
                else if (BackgroundImageLayout == ImageLayout.Center)
                {
                    // Centres the bitmap's natural size in the slide area. For example, a 400x300
                    // image in an 800x600 area is placed at (200,150). An image larger than the
                    // area gets negative offsets and overhangs equally on each side.
                    imageLocation = new PointF((Utility.ONE_TO_ONE_WIDTH - imageSize.Width) / 2, (Utility.ONE_TO_ONE_HEIGHT - imageSize.Height) / 2);
                }
                BackgroundImage.Bounds = new RectangleF(imageLocation, imageSize);
                // After the correction the object counts as current-version data, so this
                // correction is not applied again.
                BackgroundImageVersion = CurrentBackgroundImageVersion;
            }
        }

        /// <summary>
        /// Deserializes the background movie. This method must be called after the media<BackgroundMovie> node is accessible.
        /// </summary>
        public void DeserializeBackgroundMovie()
        {
            // Works like the image load: the flag is set first, so this runs once, and a null node
            // leaves BackgroundMovie null.
            if (m_backgroundMovieLoaded)
            {
                return;
            }
            m_backgroundMovieLoaded = true;
            if (m_backgroundMovieNode != null)
            {
                ScreenObjectMedia backgroundMovie = new ScreenObjectMedia();

                if (m_backgroundMovieNode.Attributes["Name"] != null)
                {
                    backgroundMovie.FriendlyName = m_backgroundMovieNode.Attributes["Name"].Value;
                }
                string fileExtension = string.Empty;
                if (m_backgroundMovieNode.Attributes["FileExtension"] != null)
                {
                    fileExtension = m_backgroundMovieNode.Attributes["FileExtension"].Value;
                }
                string uriSource = string.Empty;
                if (m_backgroundMovieNode.Attributes["Reference"] != null)
                {
                    uriSource = m_backgroundMovieNode.Attributes["Reference"].Value;
                }
                uriSource += "." + fileExtension;
                backgroundMovie.URL = MediaManager.SharedInstance.MediaPathForFileName(uriSource);
                // The movie is assigned through the property, so the setter's playback overrides
                // and aspect-fit bounds are applied to it.
                this.BackgroundMovie = backgroundMovie;
            }
        }

        // ICloneable Members

        public object Clone()
        {
            // The copy's node fields are null and its loaded flags false. On first read it finds
            // no node and keeps the cloned objects assigned below.
            SlideBackground objectCopy = new SlideBackground();
            objectCopy.Color = m_color;
            objectCopy.ColorStyleModified = m_colorStyleModified;
            objectCopy.Filter = (Filter)m_filter.Clone();
            // The Clone() of this object will be called when the MCE isn't loaded yet.
            // This causes problems because the MCE might not have loaded the media yet.
            // Thus we need to ensure this data is loaded before cloning.
            ScreenObjectImage tempimageCheck = BackgroundImage;
            // The field, rather than the property, is checked here; the property read on the line
            // above has already loaded it if needed.
            if (m_backgroundImage != null)
            {
                objectCopy.BackgroundImage = (ScreenObjectImage)m_backgroundImage.Clone();
            }
            ScreenObjectMedia tempMovieCheck = BackgroundMovie;
            if (m_backgroundMovie != null)
            {
                // Going through the copy's setter applies the playback overrides and aspect-fit
                // bounds again to the cloned movie.
                objectCopy.BackgroundMovie = (ScreenObjectMedia)m_backgroundMovie.Clone();
            }
            objectCopy.BackgroundImageLayout = m_backgroundImageLayout;
            return objectCopy;
        }
    }
}

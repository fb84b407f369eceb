using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Lorvator.Utility.LorvatorExtensions;

namespace Lorvator.Utility
{
    public static class GraphicsUtils
    {
        /// <summary>
        /// Fits oldSize inside newSize keeping its aspect ratio, rounding half up.
        /// </summary>
        public static Size ResizeSizeProportionallyToSize(Size oldSize, Size newSize)
        {
            RectangleF fitted = new RectangleF(PointF.Empty, newSize).GetProportionalBounds(oldSize);
            return new Size((int)(fitted.Width + 0.5), (int)(fitted.Height + 0.5));
        }

        public static RectangleF GetProportionalBounds(RectangleF bounds, SizeF size)
        {
            return bounds.GetProportionalBounds(size);
        }
    }

    public static class ImageUtilities
    {
        /// <summary>
        /// Saves the image to the stream; a JPEG with a quality of 0 to 100 is encoded at that
        /// quality, otherwise the encoder's default is used.
        /// </summary>
        public static void SaveImage(Image image, Stream stream, ImageFormat format, int quality)
        {
            ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().FirstOrDefault(c => c.FormatID == format.Guid);
            if (quality < 0 || quality > 100 || codec == null || format.Guid != ImageFormat.Jpeg.Guid)
            {
                image.Save(stream, format);
                return;
            }
            using (EncoderParameters parameters = new EncoderParameters(1))
            {
                parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)quality);
                image.Save(stream, codec, parameters);
            }
        }
    }

    public class FontInfo
    {
        private readonly string familyName;
        private readonly float size;
        private readonly FontStyle style;

        public FontInfo(string familyName, float size, FontStyle style)
        {
            this.familyName = familyName;
            this.size = size;
            this.style = style;
        }

        /// <summary>
        /// A font of the family in the style asked for; a family that lacks the style gives its
        /// first style that exists.
        /// </summary>
        public Font CreateFont()
        {
            using (FontFamily family = new FontFamily(familyName))
            {
                foreach (FontStyle fs in new[] { style, FontStyle.Regular, FontStyle.Bold, FontStyle.Italic, FontStyle.Bold | FontStyle.Italic })
                {
                    if (family.IsStyleAvailable(fs))
                        return new Font(family, size, fs);
                }
            }
            return new Font(familyName, size, style);
        }
    }
}

using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Lorvator.Utility.LorvatorExtensions;

namespace Interact.Design
{
    /// <summary>
    /// Drawing, image and resource helpers of the activity designer, also used by the session
    /// engine and the data classes. Sizes are in slide units: ONE_TO_ONE_ is the full slide,
    /// PREVIEW_ a slide thumbnail.
    /// </summary>
    public static class Utility
    {
        public const int ONE_TO_ONE_WIDTH = 800;
        public const int ONE_TO_ONE_HEIGHT = 600;
        public const int PREVIEW_WIDTH = 160;
        public const int PREVIEW_HEIGHT = 120;

        /// <summary>
        /// Saved files hold sizes at 96 DPI; the screen may run at another DPI. At 96 DPI both
        /// ratios are 1 and scaling does nothing.
        /// </summary>
        public static readonly double SCALE_RATIO_LOAD = ScreenDpi() / 96.0;
        public static readonly double SCALE_RATIO_SAVE = 96.0 / ScreenDpi();

        private static float ScreenDpi()
        {
            try
            {
                using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    return g.DpiX;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                return 96f;
            }
        }

        public static int ScaleSave(double value)
        {
            return (int)Math.Round(value * SCALE_RATIO_SAVE);
        }

        public static int ScaleLoad(double value)
        {
            return (int)Math.Round(value * SCALE_RATIO_LOAD);
        }

        /// <summary>
        /// Draws the whole image stretched to the given size, keeping its pixel format and DPI.
        /// </summary>
        public static Bitmap ReSizeImage(int imageHeight, int imageWidth, Image imgPhoto)
        {
            Bitmap bmPhoto = new Bitmap(imageWidth, imageHeight, imgPhoto.PixelFormat);
            // Mono gives a new Bitmap no resolution (0), which SetResolution refuses.
            if (imgPhoto.HorizontalResolution > 0 && imgPhoto.VerticalResolution > 0)
                bmPhoto.SetResolution(imgPhoto.HorizontalResolution, imgPhoto.VerticalResolution);
            using (Graphics grPhoto = Graphics.FromImage(bmPhoto))
            {
                grPhoto.InterpolationMode = InterpolationMode.HighQualityBicubic;
                grPhoto.DrawImage(imgPhoto, 0, 0, imageWidth, imageHeight);
            }
            return bmPhoto;
        }

        /// <summary>
        /// Slide thumbnails are stored as JPEG.
        /// </summary>
        public static string ConvertImageToBase64String(Image pBitmap)
        {
            return ConvertImageToBase64String(pBitmap, ImageFormat.Jpeg, -1);
        }

        public static string ConvertImageToBase64String(Image pBitmap, ImageFormat format)
        {
            return ConvertImageToBase64String(pBitmap, format, -1);
        }

        /// <summary>
        /// Returns an empty string for a null image and for any failure while saving or encoding.
        /// Exceptions are only traced.
        /// </summary>
        public static string ConvertImageToBase64String(Image pBitmap, ImageFormat format, int quality)
        {
            string sBase64 = string.Empty;

            if (pBitmap == null)
                return sBase64;

            try
            {
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    Lorvator.Utility.ImageUtilities.SaveImage(pBitmap, ms, format, quality);                 
                    Byte[] byteImage = new Byte[(int)ms.Length];
                    // Rewind so the read starts at the first written byte, whatever position
                    // SaveImage left the stream at.
                    ms.Seek(0, System.IO.SeekOrigin.Begin);
                    long iRead = ms.Read(byteImage, 0, (int)ms.Length);
                    ms.Close();
                    sBase64 = System.Convert.ToBase64String(byteImage, 0, byteImage.Length);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }

            return sBase64;
        }

        /// <summary>
        /// Returns null for null or empty input, for invalid Base64 and for bytes that do not load
        /// as an image.
        /// </summary>
        public static Image ConvertBase64ToImage(string base64String)
        {
            if (base64String == null || base64String.Length == 0)
                return null;

            // Convert Base64 String to byte[]
            byte[] imageBytes;
            try
            {
                imageBytes = Convert.FromBase64String(base64String);
            }
            catch (ArgumentNullException ex)
            {
                Trace.WriteLine(ex.ToString());
                return null;
            }
            catch (FormatException fe)
            {
                Trace.WriteLine(fe.ToString());
                return null;
            }
            System.IO.MemoryStream ms = new System.IO.MemoryStream(imageBytes);
            Image im = null;
            try
            {
                // An image from Image.FromStream needs its stream kept open for its whole
                // lifetime. Copying it into a new Bitmap lets the stream be closed below.
                im = new Bitmap(Image.FromStream(ms));
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            ms.Close();
            ms.Dispose();

            return im;
        }

        /// <summary>
        /// Reads an embedded resource of the calling assembly by the end of its name, e.g.
        /// "Icons.LineToolIcon.bmp" or "Cursors.LineToolCursor.cur". Null when there is none.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Stream GetResourceStream(string name)
        {
            return GetResourceStream(Assembly.GetCallingAssembly(), name);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Bitmap GetImageResource(string name)
        {
            Stream stream = GetResourceStream(Assembly.GetCallingAssembly(), name);
            return stream == null ? null : new Bitmap(stream);
        }

        private static Stream GetResourceStream(Assembly assembly, string name)
        {
            foreach (string resource in assembly.GetManifestResourceNames())
            {
                if (resource == name || resource.EndsWith("." + name, StringComparison.OrdinalIgnoreCase))
                    return assembly.GetManifestResourceStream(resource);
            }
            Trace.WriteLine("Resource not found: " + name);
            return null;
        }

        /// <summary>
        /// The rectangle spanned by two corners given in any order.
        /// </summary>
        public static Rectangle GetRectangle(Point p1, Point p2)
        {
            return Rectangle.FromLTRB(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y));
        }

        public static bool IsPointInRectangle(PointF point, RectangleF rectangle)
        {
            return rectangle.Contains(point);
        }

        public static Rectangle RoundRectangle(RectangleF rectangle)
        {
            return Rectangle.Round(rectangle);
        }

        public static Rectangle RoundRectangleToNearest(RectangleF rectangle)
        {
            return rectangle.RoundRectangleToNearest();
        }

        public static Point[] RoundPoints(PointF[] points)
        {
            return Array.ConvertAll(points, Point.Round);
        }

		/// <summary>
		/// Returns a plain rectangle when radius &lt;= 0. When radius reaches half the shorter
		/// side, it returns a capsule, because the corner arcs would overlap. For example, width 40
		/// with radius 20 gives a capsule.
		/// </summary>
		public static GraphicsPath GetRoundedRect(RectangleF baseRect, float radius)
		{
			GraphicsPath path;
			// if corner radius is less than or equal to zero, 
			// return the original rectangle 
			if (radius <= 0.0F)
			{
				path = new GraphicsPath();
				path.AddRectangle(baseRect);
				path.CloseFigure();
				return path;

			}

			// if the corner radius is greater than or equal to 
			// half the width, or height (whichever is shorter) 
			// then return a capsule instead of a lozenge 
			float edgeSize = 2.0F * radius;
			if (radius >= (Math.Min(baseRect.Width, baseRect.Height) / 2.0))
			{
				return GetCapsule(baseRect);
			}


			// create the arc for the rectangle sides and declare 
			// a graphics path object for the drawing 
			SizeF sizeF = new SizeF(edgeSize, edgeSize);
			RectangleF arc = new RectangleF(baseRect.Location, sizeF);

			path = new GraphicsPath();
			// Arcs go clockwise from the top-left: 180, 270, 0, then 90 degrees. GraphicsPath
			// joins consecutive arcs with straight edges.
			path.AddArc(arc, 180, 90);

			// top right arc 
			arc.X = baseRect.Right - edgeSize;
			path.AddArc(arc, 270, 90);

			// bottom right arc 
			arc.Y = baseRect.Bottom - edgeSize;
			path.AddArc(arc, 0, 90);

			// bottom left arc
			arc.X = baseRect.Left;
			path.AddArc(arc, 90, 90);

			path.CloseFigure();
			return path;
		}
		/// <summary>
		/// Uses semicircles on the shorter dimension. Equal sides give a circle, and any failure
		/// falls back to an ellipse so a path is always returned.
		/// </summary>
		private static GraphicsPath GetCapsule(RectangleF baseRect)
		{
			float diameter;
			RectangleF arc;
			GraphicsPath path = new GraphicsPath();
			try
			{
				if (baseRect.Width > baseRect.Height)    // return horizontal capsule 
				{
					diameter = baseRect.Height;
					SizeF sizeF = new SizeF(diameter, diameter);
					arc = new RectangleF(baseRect.Location, sizeF);
					path.AddArc(arc, 90, 180);
					arc.X = baseRect.Right - diameter;
					path.AddArc(arc, 270, 180);
				}
				else if (baseRect.Width < baseRect.Height) // return vertical capsule 
				{
					diameter = baseRect.Width;
					SizeF sizeF = new SizeF(diameter, diameter);
					arc = new RectangleF(baseRect.Location, sizeF);
					path.AddArc(arc, 180, 180);
					arc.Y = baseRect.Bottom - diameter;
					path.AddArc(arc, 0, 180);
				}
				else // return circle 
				{
					path.AddEllipse(baseRect);
				}
			}
			catch (Exception e)
			{
				path.AddEllipse(baseRect);
				System.Diagnostics.Trace.WriteLine(e.ToString());
			}
			finally
			{
				path.CloseFigure();
			}
			return path;
		}
    }
}

/*
 * Redraws a rotated annotation image upright. UnrotateNotesPlusImage draws the image onto a new
 * bitmap, rotated by the negative of the annotation's angle. The bitmap's size is the annotation's
 * width and height times a scale ratio. When the annotation stores no ratio, CalculateScaleRatio
 * derives one as the image width over the width of the annotation's rotated bounding box.
 */
namespace Lorvator.Collaboration
{
    using System.Linq;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using Lorvator.Data;

    public static class Utility
    {
        public static Image UnrotateNotesPlusImage(AnnotationObject annotationImage, Image image)
        {
            double scaleRatio = annotationImage.scaleRatio;
            // A stored ratio of zero is replaced by one derived from the image.
            if (scaleRatio == 0.0)
            {
                scaleRatio = CalculateScaleRatio(annotationImage, image);
            }
            // Adding 0.5 before the cast rounds positive sizes to the nearest pixel, so 100 ×
            // 1.237 = 123.7 becomes 124.
            int width = (int)(annotationImage.width * scaleRatio + 0.5);
            int height = (int)(annotationImage.height * scaleRatio + 0.5);

            var workingImage = new Bitmap(width, height);
            var g = Graphics.FromImage(workingImage);

            var mx = new Matrix();

            // Moves the image center to the origin, rotates it back by the angle, then centers it
            // in the new bitmap.
            mx.Translate(-(image.Width / 2f), -(image.Height / 2f));
            mx.Rotate(-annotationImage.angle, MatrixOrder.Append);
            mx.Translate(width / 2f, height / 2f, MatrixOrder.Append);
            
            g.Transform = mx;
            g.DrawImage(image, 0, 0);
            g.Dispose();
            return workingImage;
        }

        private static double CalculateScaleRatio(AnnotationObject annotationImage, Image image)
        {
            Matrix mx = new Matrix();

            // Rotates the annotation's rectangle about its own center, so the transformed corners
            // give its rotated bounding box.
            mx.Translate(-(annotationImage.width / 2f), -(annotationImage.height / 2f));
            mx.Rotate(annotationImage.angle, MatrixOrder.Append);
            mx.Translate(annotationImage.width / 2f, annotationImage.height / 2f, MatrixOrder.Append);

            PointF[] transformPts = new PointF[]{
                new PointF(0, 0),
                new PointF(annotationImage.width, 0),
                new PointF(annotationImage.width, annotationImage.height),
                new PointF(0, annotationImage.height),
            };

            mx.TransformPoints(transformPts);

            float maxX = float.MinValue, minX = float.MaxValue, maxY = float.MinValue, minY = float.MaxValue;

            foreach (PointF pt in transformPts)
            {
                if (pt.X > maxX)
                {
                    maxX = pt.X;
                }

                if (pt.X < minX)
                {
                    minX = pt.X;
                }

                if (pt.Y > maxY)
                {
                    maxY = pt.Y;
                }

                if (pt.Y < minY)
                {
                    minY = pt.Y;
                }
            }


            float transformedWidth = maxX - minX;
            float transformedHeight = maxY - minY;
            // For example, a 100×50 box at 90 degrees spans 50 wide, so an image 200 wide gives a
            // ratio of 4.
            double ratio = image.Width / transformedWidth;


            return ratio;
        }

    }
}

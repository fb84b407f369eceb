using System;
using System.Collections.Generic;
using Interact.Design.ScreenObjects;
using System.Drawing;
using System.Windows.Forms;
using Interact.Design.Styles;

namespace Interact.Design
{
    /// <summary>
    /// Pen presets drawn as a sine-wave stroke. It also keeps a separate highlighter list that is
    /// never saved or loaded.
    /// </summary>
    public class ObjectPalettePen : ObjectPalette
    {
        private const int itemWidth = 100;
        private const int itemHeight = 25;
        private const int itemThickness = 8;

        private List<Point> sinPoints = new List<Point>();

        public List<ScreenObject> highlighters = new List<ScreenObject>();

        public ObjectPalettePen()
            : base("PenObjectPalette")
        {
            // The wave is computed once, and every preset shares this same list of points.
            sinPoints = CalcSinePoints(new Size(itemWidth, itemHeight));
            CreateHighlighters();
        }

        public List<Point> DefaultPoints
        {
            get
            {
                return this.sinPoints;
            }
        }

        protected override void CreateDefaultObjectPalette()
        {
            this.ScreenObjects.Clear();
            ScreenObjectPen op = new ScreenObjectPen();
            op.Points = sinPoints;
            op.AntiAlias = true;
            op.LineColor = Color.Black;
            op.Thickness = itemThickness;
            op.Position = new Position(0, 0);
            op.ObjectSize = new ObjectSize(itemWidth, itemHeight);
            op.MakeImage(2);
            this.ScreenObjects.Add((ScreenObject)op.Clone());
            op = new ScreenObjectPen();
            op.Points = sinPoints;
            op.AntiAlias = true;
            op.LineColor = Color.Blue;
            op.Thickness = itemThickness;
            op.Position = new Position(0, 0);
            op.ObjectSize = new ObjectSize(itemWidth, itemHeight);
            op.MakeImage(2);
            this.ScreenObjects.Add((ScreenObject)op.Clone());
            op = new ScreenObjectPen();
            op.Points = sinPoints;
            op.AntiAlias = true;
            op.LineColor = Color.Yellow;
            op.Thickness = itemThickness;
            op.Position = new Position(0, 0);
            op.ObjectSize = new ObjectSize(itemWidth, itemHeight);
            op.MakeImage(2);
            this.ScreenObjects.Add((ScreenObject)op.Clone());
        }

        private void CreateHighlighters()
        {
            this.highlighters.Clear();
            ScreenObjectPen op = new ScreenObjectPen();
            op = new ScreenObjectPen();
            op.Points = sinPoints;
            op.AntiAlias = true;
            op.LineColor = Color.FromArgb(128, Color.Yellow);
            // 50 against the default pen's 8 is 6.25 times thicker. Alpha 128 makes the yellow
            // about half transparent.
            op.Thickness = 50;  // a little more than 6x thicker than the default pen
            op.Position = new Position(0, 0);
            op.ObjectSize = new ObjectSize(itemWidth, itemHeight);
            op.MakeImage(2);
            this.highlighters.Add((ScreenObject)op.Clone());
        }

        public bool IsHighlighter(ScreenObject candidate)
        {
            return this.highlighters.Contains(candidate);
        }

        /// <summary>
        /// Sets the field directly, because the SelectedScreenObject setter would reject a
        /// highlighter, which is in neither list.
        /// </summary>
        public void SelectHilighter()
        {
            this.selectedScreenObject = this.highlighters[0];
        }
        public override ScreenObject CreateNewObject()
        {
            ScreenObjectPen op = new ScreenObjectPen();
            op.Points = sinPoints;
            op.AntiAlias = true;
            op.LineColor = Color.Black;
            op.Thickness = itemThickness;
            op.Position = new Position(0, 0);
            op.ObjectSize = new ObjectSize(itemWidth, itemHeight);
            op.MakeImage(2);
            return op;
        }

        /// <summary>
        /// Adds the items from style to the object palette.  
        /// </summary>
        /// <param name="style"></param>
        public override void AddStyleItems(SlideStyle style)
        {
            base.AddStyleItems(style);
            ScreenObjectPen op = new ScreenObjectPen();
            op.Points = sinPoints;
            op.AntiAlias = true;
            if (style.Shapes.ApplyColor)
                op.LineColor = style.Shapes.Color;
            else
                op.LineColor = Color.Black;
            if (style.Shapes.ApplyThickness)
                op.Thickness = style.Shapes.Width;
            else
                op.Thickness = itemThickness;
            op.Position = new Position(0, 0);
            op.ObjectSize = new ObjectSize(itemWidth, itemHeight);
            // The second argument is false only for a pure white line, which is compared by ARGB
            // so that named and unnamed whites match.
            op.MakeImage(2, (op.LineColor.ToArgb() != Color.White.ToArgb()));
            this.StyleScreenObjects.Add((ScreenObject)op.Clone());
        }

        /// <summary>
        /// calcultes the points which make up a sine curve contained in the specified size.
        /// </summary>        
        /// <returns></returns>
        protected List<Point> CalcSinePoints(Size size)
        {
            // Takes 6 pixels off each side and 1 off the top and bottom. For 100x25 this gives
            // 88x23, and the points are shifted back by (+6, +1) below.
            size.Width -= 12;  // adjust the width down so that the sine will be inset in the available size 
                               // parameter. Magic number 6 arrived at empirically to provide "white-space" at start and end
            size.Height -= 2;  // adjust the height down so that the sine will be inset in the available size 
                               // parameter.  Magic number 1 arrived at empirically to provide "white-space" at start and end
            // Screens are often not square.  For e.g. A typical 15" screen supports 1024 by 768 resolution or 1.333
            // Measure the proportion of the parameter received and correct it to the proportion of the screen.
            double proportion = (double)size.Width / (double)size.Height;
            Rectangle screenBounds = Screen.PrimaryScreen.Bounds;
            double screenProportion = (double)screenBounds.Width / (double)screenBounds.Height;
            // The number of cycles depends on the primary screen's shape. For 88/23 ≈ 3.83 on a
            // 1024x768 screen (1.333), proportion ≈ 5.10, so the wave spans about 5.1 periods.
            proportion = proportion * screenProportion;
            // One point per pixel column, so 88 points for the default item size.
            int points = size.Width / 1;
            // periodSpacing is the number of points after which the cycle repeats itself
            double periodSpacing = (proportion * 2.0 * Math.PI) / points;  // 2*PI = 360degrees
            List<Point> Points = new List<Point>(points);
            // Create the set of points 
            int currentX;
            double radians_degrees_entry = 0;
            Point point = Point.Empty;
            for (currentX = 0; currentX < points; currentX++)
            {
                point.X = currentX;
                // Maps sin from [-1, 1] onto [0, height], with Y flipped so that positive sine
                // values are drawn upward. The +.5 rounds to the nearest pixel.
                point.Y = size.Height - (int)((size.Height * (Math.Sin(radians_degrees_entry) + 1.0) / 2.0) + .5);
                point.X = point.X + 6; // shifts the sine wave off the left margin by 6 pixels.  Pixels Magic Number from other code in the function.
                point.Y += 1; // shifts the sine wave off the top margin by 1 pixel.  Pixels Magic Number from other code in the function.
                Points.Add(point);
                radians_degrees_entry += periodSpacing;
            }
            return Points;
        }
    }
}

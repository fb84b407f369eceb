/*
 * Draws and hit-tests the selection tracker for a text screen object. Knobs are laid out around
 * the target's device bounds, each pushed outward by half a knob: a left and a right knob always,
 * plus corner, top and bottom knobs when the text object is a template. Draw paints a hatched move
 * border before the base tracker draws. IsBorderSelectd tests a point against a band built from
 * the same inflated rectangle, so the painted border and the clickable area line up.
 */
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Interact.Design.ScreenObjects;

namespace Interact.Design.ScreenObjects
{
    public class ScreenObjectTextTracker : ScreenObjectRectTracker
    {
        /// <summary>
        /// Set once the knob list has been released, so later Dispose calls do nothing further.
        /// </summary>
        private bool m_disposed;
        public ScreenObjectTextTracker(ScreenObject screenObject)
            : base(screenObject, true)
        {
            // CreateKnobs reads this offset, so it must be set before the call below; with a knob
            // size of 10, each knob sits 5 units outside the bounds.
            this.m_knobOffset = this.m_knobSize / 2f;

            this.CreateKnobs();
        }

        private void Dispose(bool disposing)
        {
            if (!this.m_disposed)
            {
                // Only the explicit dispose path releases the knob list, because from the
                // finalizer other managed objects may already have been finalized.
                if (disposing)
                {
                    this.m_Knobs.Dispose();
                }

                this.m_disposed = true;
            }
        }

        ~ScreenObjectTextTracker()
        {
            this.Dispose(false);
        }


        /// <summary>
        /// Rebuilds the knob list from scratch on each call, then TransformKnobs adjusts the fresh
        /// positions.
        /// </summary>
        protected override void CreateKnobs()
        {
            RectangleF screenRect = this.m_targetObject.DeviceBounds;
            this.m_Knobs.Clear();

            // Side knobs sit at the vertical middle of the bounds; for bounds with top 20 and
            // height 40, their y is 40.
            this.m_Knobs.Add(new Knob(TRACKER_KNOBS.KNOB_LEFT,
                this.KnobSize,
                new PointF(screenRect.Left - m_knobOffset, screenRect.Top + screenRect.Height / 2),
                this.canRotate));

            this.m_Knobs.Add(new Knob(TRACKER_KNOBS.KNOB_RIGHT,
                this.KnobSize,
                new PointF(screenRect.Right + m_knobOffset, screenRect.Top + screenRect.Height / 2),
                this.canRotate));


            // TextObject is null when the target is not a ScreenObjectText, so this check needs a
            // text target.
            if (TextObject.IsTemplate)
            {
                this.m_Knobs.Add(new Knob(TRACKER_KNOBS.KNOB_BOTTOM_LEFT,
                this.KnobSize,
                new PointF(screenRect.Left - m_knobOffset, screenRect.Bottom + m_knobOffset),
                this.canRotate));

                this.m_Knobs.Add(new Knob(TRACKER_KNOBS.KNOB_BOTTOM,
                this.KnobSize,
                new PointF(screenRect.Left + screenRect.Width / 2, screenRect.Bottom + m_knobOffset),
                this.canRotate));

                this.m_Knobs.Add(new Knob(TRACKER_KNOBS.KNOB_BOTTOM_RIGHT,
                this.KnobSize,
                new PointF(screenRect.Right + m_knobOffset, screenRect.Bottom + m_knobOffset),
                this.canRotate));

                this.m_Knobs.Add(new Knob(TRACKER_KNOBS.KNOB_TOP_RIGHT,
                this.KnobSize,
                new PointF(screenRect.Right + m_knobOffset, screenRect.Top - m_knobOffset),
                this.canRotate));

                this.m_Knobs.Add(new Knob(TRACKER_KNOBS.KNOB_TOP,
                this.KnobSize,
                new PointF(screenRect.Left + screenRect.Width / 2, screenRect.Top - m_knobOffset),
                this.canRotate));

                this.m_Knobs.Add(new Knob(TRACKER_KNOBS.KNOB_TOP_LEFT,
                this.KnobSize,
                new PointF(screenRect.Left - m_knobOffset, screenRect.Top - m_knobOffset),
                this.canRotate));

                this.m_Knobs.Add(new Knob(TRACKER_KNOBS.KNOB_LEFT,
                this.KnobSize,
                new PointF(screenRect.Left - m_knobOffset, screenRect.Top + screenRect.Height / 2),
                this.canRotate));
            }
            this.TransformKnobs();
        }

        public override RectangleF DirtyRectangle
        {
            get
            {
                RectangleF dirtyRect = base.DirtyRectangle;

                Rectangle bbRect = this.m_targetObject.DeviceBounds;
                // Grows the repaint area to the bounds plus one knob size on every side, which
                // takes in the knobs and the move border drawn around them.
                bbRect.Inflate(this.m_knobSize, this.m_knobSize);

                dirtyRect = RectangleF.Union(dirtyRect, bbRect);

                return dirtyRect;
            }
        }

        public override void Draw(Graphics g)
        {
            // The border is drawn first so the base tracker's drawing lands on top of it.
            DrawMoveBorder(g);
            base.Draw(g);
        }

        private void DrawMoveBorder(Graphics g)
        {
            Rectangle bbRect = this.m_targetObject.DeviceBounds;
            // Uses the same inflation as IsBorderSelectd so the painted border and the clickable
            // band coincide; the one-pixel upward nudge applies to drawing only.
            bbRect.Inflate(this.m_knobSize - 5, this.m_knobSize - 5);
            bbRect.Y -= 1;

            // Hatch lines on a fully transparent background leave the content under the border
            // visible.
            Brush pgBrush = new HatchBrush(HatchStyle.BackwardDiagonal, Color.Black, Color.FromArgb(0, Color.White));
            Pen pgMoveBorderPen = new Pen(pgBrush, 5);
            // Anchoring the hatch origin at the border's corner keeps the stripe pattern fixed
            // relative to the rectangle as it moves.
            g.RenderingOrigin = new Point(bbRect.Left, bbRect.Top);
            g.DrawRectangle(pgMoveBorderPen, bbRect);

            pgMoveBorderPen.Dispose();
            pgBrush.Dispose();

            if (TextObject.IsTemplate)
            {
                //Draw selection rectangle around Text object
                Pen rectPen = new Pen(Color.Black);
                rectPen.DashStyle = DashStyle.Custom;
                rectPen.DashPattern = new float[] { 4, 4 };

                bbRect = this.m_targetObject.DeviceBounds;
                // Drawn one pixel outside the device bounds, inside the hatched move border.
                bbRect.Inflate(1, 1);

                g.DrawRectangle(rectPen, bbRect);

                rectPen.Dispose();
            }
        }

        public override bool IsBorderSelectd(Point pt)
        {
            Rectangle rect = this.m_targetObject.DeviceBounds;
            rect.Inflate(this.m_knobSize - 5, this.m_knobSize - 5);

            GraphicsPath gp = new GraphicsPath();

            gp.AddRectangle(rect);
            // Widening by a 5-wide pen turns the outline into a band about 2.5 units to either
            // side of it, matching the width of the pen that paints the border.
            gp.Widen(new Pen(Color.Black, 5));

            // The transform is applied only for a nonzero rotation, so unrotated objects are
            // tested against the plain band.
            if (m_targetObject.Rotation != 0)
            {
                gp.Transform(m_targetObject.Transform);
            }
            return gp.IsVisible(pt);
        }

        public ScreenObjectText TextObject
        {
            // Yields null for any target that is not a ScreenObjectText.
            get { return this.m_targetObject as ScreenObjectText; }
        }
    }
}

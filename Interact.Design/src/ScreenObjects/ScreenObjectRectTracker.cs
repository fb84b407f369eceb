/*
 * Resizes and rotates a rectangular screen object by dragging one of eight knobs. CreateKnobs puts
 * the knobs at the corners and edge midpoints of the object's device bounds, pushed outward by the
 * knob offset. MoveKnobTo handles each pointer move for the selected knob: a rotating knob sets
 * Rotation from the pointer's angle about the bounds center, while a resize knob maps the pointer
 * into the unrotated logical frame and changes the bounds. The resize also shifts the rectangle by
 * sine and cosine terms, and switches to the mirror knob when dragged past the opposite edge.
 * m_objectBounds and m_selectedKnob carry the state between these steps, and the result is written
 * back through the target's Bounds.
 */
namespace Interact.Design.ScreenObjects
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using Interact.Design;
    

    /// <summary>
    ///  this class represents the tracker of rectangle shape gon object
    /// </summary>
    public class ScreenObjectRectTracker : ScreenObjectTracker
    {
        /// <summary>
        /// Smallest width or height, in logical units, that a resize may produce; a step that would
        /// go below it is dropped by returning before Bounds is written.
        /// </summary>
        private const int MIN_SIZE = 10;
        
        /// <summary>
        /// Makes the body of Dispose(bool) run at most once.
        /// </summary>
        private bool m_disposed = false;

        public ScreenObjectRectTracker(ScreenObject screenObject)
            : base(screenObject)
        {
        }

        /// <summary>
        /// canRotate goes to the base constructor; CreateKnobs passes it to every Knob it builds.
        /// </summary>
        public ScreenObjectRectTracker(ScreenObject screenObject, bool canRotate) : base(screenObject, canRotate)
        {
        }

        /// <summary>
        /// Only the disposing path calls the parameterless Dispose; when called from the finalizer,
        /// just the flag is set.
        /// </summary>
        private void Dispose(bool disposing)
         {
             if (!this.m_disposed)
             {
                 if (disposing)
                 {
                     this.Dispose();
                 }       
                 this.m_disposed = true;
             }
         }

         /// <summary>
         /// Passes false, so finalization only marks the tracker disposed.
         /// </summary>
         ~ScreenObjectRectTracker()
         {
             this.Dispose(false);
         }

        /// <summary>
        /// Rebuilds the knob list from scratch, so calling it again replaces the old knobs rather
        /// than adding to them.
        /// </summary>
        protected override void CreateKnobs()
        {
            // Positions come from DeviceBounds, not the logical Bounds used by MoveKnobTo.
            RectangleF R = (RectangleF)m_targetObject.DeviceBounds;
            m_Knobs.Clear();

            // The add order (bottom-left, bottom, bottom-right, right, top-right, top, top-left,
            // left) is the list order that ExchangeKnobs indexes by enum value. Corners sit
            // m_knobOffset outside both edges, and edge knobs sit at the midpoint of their edge.
            m_Knobs.Add(new Knob(TRACKER_KNOBS.KNOB_BOTTOM_LEFT, KnobSize, new PointF(R.Left - m_knobOffset, R.Bottom + m_knobOffset), canRotate));
            m_Knobs.Add(new Knob(TRACKER_KNOBS.KNOB_BOTTOM, KnobSize, new PointF(R.Left + R.Width / 2, R.Bottom + m_knobOffset), canRotate));
            m_Knobs.Add(new Knob(TRACKER_KNOBS.KNOB_BOTTOM_RIGHT, KnobSize, new PointF(R.Right + m_knobOffset, R.Bottom + m_knobOffset), canRotate));
            m_Knobs.Add(new Knob(TRACKER_KNOBS.KNOB_RIGHT, KnobSize, new PointF(R.Right + m_knobOffset, R.Top + R.Height / 2), canRotate));
            m_Knobs.Add(new Knob(TRACKER_KNOBS.KNOB_TOP_RIGHT, KnobSize, new PointF(R.Right + m_knobOffset, R.Top - m_knobOffset), canRotate));
            m_Knobs.Add(new Knob(TRACKER_KNOBS.KNOB_TOP, KnobSize, new PointF(R.Left + R.Width / 2, R.Top - m_knobOffset), canRotate));
            m_Knobs.Add(new Knob(TRACKER_KNOBS.KNOB_TOP_LEFT, KnobSize, new PointF(R.Left - m_knobOffset, R.Top - m_knobOffset), canRotate));
            m_Knobs.Add(new Knob(TRACKER_KNOBS.KNOB_LEFT, KnobSize, new PointF(R.Left - m_knobOffset, R.Top + R.Height / 2), canRotate));

            // Runs after all eight knobs exist, on the whole list.
            TransformKnobs();
        }

        /// <summary>
        /// The pointer p and prevP arrive untransformed. proportionate is only honoured for
        /// corners, and the corner check below sets it to true anyway.
        /// </summary>
        public override void MoveKnobTo(PointF p, PointF prevP, bool proportionate)
        {

            // Nothing to do when the pointer is exactly on the selected knob's point.
            if (m_selectedKnob.ObjectPoint == p) return;

            // Every branch below converts points through DocumentWorkspace, so without it there is
            // no logical frame to work in.
            if (m_targetObject.DocumentWorkspace == null) return; // shouldn't happen

            PointF objectPoint = p;
            Knob knob = m_selectedKnob;


            //1. rotation
            //first calc the the rotation angle 
            //then update all points inside.
            RectangleF targetObjectRect = m_targetObject.Bounds;
            // Seeds m_objectBounds with the current bounds, so the flip handling below starts from
            // the unchanged rectangle when a limit flag stops the assignment.
            m_objectBounds = targetObjectRect;


            // Rotation branch: the new angle is the pointer's angle about the center minus the
            // angle at which this knob sits when unrotated.
            if (SelectedKnobIsRotating)
            {
                // Rotation is measured in logical space around the center of the logical Bounds.
                objectPoint = m_targetObject.DocumentWorkspace.PointToLogical(objectPoint);
                PointF rotatingCenter = new PointF(targetObjectRect.X + targetObjectRect.Width / 2,
                    targetObjectRect.Y + targetObjectRect.Height / 2);
                double degree = GetAngle(rotatingCenter, objectPoint, false);

                // The knob's unrotated position gives its rest angle, so grabbing, for example,
                // the top knob does not snap the object by that knob's own angle.
                Knob knbRotatingCenter = FindUntransformedKnob(knob.KnobPosition);
                PointF rotCenter = knbRotatingCenter.ObjectPoint;
                rotCenter = m_targetObject.DocumentWorkspace.PointToLogical(rotCenter);

                double degree2 = GetAngle(rotatingCenter, rotCenter, false);
                // Example: the right knob rests at 0 degrees; with the pointer straight below the
                // center (y grows downward) degree is 90, so 90 + 360 - 0 = 450, wrapped to 90.
                // The sum lies between 0 and 720, so one subtraction brings it into (0, 360].
                degree += 360 - degree2;
                if (degree > 360) degree -= 360;

                m_targetObject.Rotation = (float)degree;
                m_selectedKnob = FindKnob(m_selectedKnob.KnobPosition);
                m_selectedKnob = FindKnob(m_selectedKnob.KnobPosition);

            }
            else //Resizing
            {
                // Resize branch: the inverse of the object's transform takes the pointer and the
                // knob back into the unrotated frame, so dx and dy run along the rectangle's own
                // axes.
                Matrix transformMatrix = m_targetObject.TransformInvert;
                PointF otherKnob = m_selectedKnob.ObjectPoint;

                // All three points are mapped in one call; TransformPoints overwrites the array in
                // place.
                PointF[] transformPts = { p, prevP, otherKnob };

                transformMatrix.TransformPoints(transformPts);
                p = transformPts[0];
                prevP = transformPts[1];
                otherKnob = transformPts[2];

                float scale = (float)m_targetObject.DocumentWorkspace.DocumentView.ScaleFactor.Ratio;
                otherKnob = m_targetObject.DocumentWorkspace.PointToLogical(otherKnob);
                p = m_targetObject.DocumentWorkspace.PointToLogical(p);
                prevP = m_targetObject.DocumentWorkspace.PointToLogical(prevP);

                // dx and dy are how far the pointer is from the selected knob's current position,
                // in logical units.
                float dx = p.X - otherKnob.X;
                float dy = p.Y - otherKnob.Y;

                double r = m_targetObject.Rotation * System.Math.PI / 180;
                double s = System.Math.Sin(r);
                double c = System.Math.Cos(r);

                // Snaps near-zero sine and cosine to exactly 0, so at multiples of 90 degrees the
                // shift terms below vanish instead of leaving float noise.
                if (System.Math.Abs(s) < 0.00001) s = 0;
                if (System.Math.Abs(c) < 0.00001) c = 0;

                // Flipped angle (y up, counterclockwise from the +x axis) of the drag direction;
                // the corner cases use it to pick which axis drives the proportional resize.
                double angle = GetAngle(otherKnob, p, true);
                float W = targetObjectRect.Width;
                float H = targetObjectRect.Height;

                TRACKER_KNOBS selPos = knob.KnobPosition;

                Boolean bLimit = false;
                Boolean bVerticalLimit = false;

                // After this test every corner drag keeps the aspect ratio; edge knobs never read
                // proportionate.
                if (!proportionate &&
                    (selPos == TRACKER_KNOBS.KNOB_BOTTOM_LEFT || selPos == TRACKER_KNOBS.KNOB_BOTTOM_RIGHT ||
                     selPos == TRACKER_KNOBS.KNOB_TOP_RIGHT || selPos == TRACKER_KNOBS.KNOB_TOP_LEFT))
                    proportionate = true;

                switch (selPos)
                {
                    // Dragging the bottom knob above the top edge only sets the vertical flip
                    // flag; the bounds are not resized on that move.
                    case TRACKER_KNOBS.KNOB_BOTTOM:
                        if (p.Y < targetObjectRect.Top) bVerticalLimit = true;
                        else
                        {
                            // Growing the height by dy moves the center by dy/2 along the rotated
                            // down axis (-sin, cos). Example at 90 degrees (c=0, s=1): Y -= dy/2,
                            // H += dy and X -= dy/2, so the center moves left by dy/2 and the
                            // opposite edge stays put on screen. At 0 degrees only Height changes.
                            targetObjectRect.Y += -(float)(dy / 2 * (1 - c));
                            targetObjectRect.Height += dy;
                            targetObjectRect.X -= (float)(dy / 2 * s);

                            // bLimit is still false here, so a result under MIN_SIZE returns with
                            // the target untouched.
                            if (System.Math.Abs(targetObjectRect.Width) < MIN_SIZE ||
                                System.Math.Abs(targetObjectRect.Height) < MIN_SIZE)
                                if (!bLimit) return;
                            m_objectBounds = targetObjectRect;
                        }
                        break;  
                    // Bottom-left grows leftward and downward: the width shrinks by dx and the
                    // height grows by dy.
                    case TRACKER_KNOBS.KNOB_BOTTOM_LEFT:
                        if (proportionate)
                        {
                            // For angles between 45 and 225 dx drives the change; otherwise dy
                            // does. Each sign is forced so both sides grow or shrink together.
                            // Example: W=200, H=100, dx=-20 gives dy=+10, so the result is
                            // 220x110.
                            if (angle > 45 && angle < 225)
                            {
                                dy = dx * (H / W);
                                if (dx > 0) dy = -System.Math.Abs(dy);
                                else dy = System.Math.Abs(dy);
                            }
                            else
                            {
                                dx = dy * (W / H);

                                if (dy > 0) dx = -System.Math.Abs(dx);
                                else dx = System.Math.Abs(dx);
                            }
                        }

                        // The X and Y shifts combine both axes, because at a nonzero rotation a
                        // change of width or height moves the center in both screen directions.
                        targetObjectRect.X += (float)(dx / 2 * (1 + c) - dy / 2 * s);
                        targetObjectRect.Width -= dx;
                        targetObjectRect.Height += dy;
                        targetObjectRect.Y += (float)(-dy / 2 * (1 - c) + dx / 2 * s);

                        // The flags are tested against the already-adjusted rectangle; a set flag
                        // stops the assignment below and triggers the mirror handling after the
                        // switch.
                        if (p.X > targetObjectRect.Right) bLimit = true;
                        if (p.Y < targetObjectRect.Top) bVerticalLimit = true;

                        // Unlike the other corners, this size test returns even when a flip flag
                        // is set.
                        if (System.Math.Abs(targetObjectRect.Width) < MIN_SIZE ||
                            System.Math.Abs(targetObjectRect.Height) < MIN_SIZE) return;
                        if (!bLimit && !bVerticalLimit) m_objectBounds = targetObjectRect;
                        break;

                    // Top knob: a downward dy moves Y down and shrinks the height, so at 0 degrees
                    // the bottom edge stays fixed.
                    case TRACKER_KNOBS.KNOB_TOP:
                        if (p.Y > targetObjectRect.Bottom) bVerticalLimit = true;
                        else
                        {
                            targetObjectRect.Y += (float)(dy / 2 * (1 + c));
                            targetObjectRect.Height -= dy;
                            targetObjectRect.X += -(float)(dy / 2 * s);

                            if (System.Math.Abs(targetObjectRect.Width) < MIN_SIZE ||
                                System.Math.Abs(targetObjectRect.Height) < MIN_SIZE)
                                if (!bVerticalLimit) return;
                            m_objectBounds = targetObjectRect;
                        }
                        break;
                    case TRACKER_KNOBS.KNOB_BOTTOM_RIGHT:
                        // Here dx and dy keep the same sign, since dragging the bottom-right knob
                        // right or down grows both sides. dx drives when the angle is above 315 or
                        // at most 135.
                        if (proportionate)
                        {
                            if (angle > 315 || angle <= 135)
                            {
                                dy = dx * (H / W);
                                if (dx > 0) dy = System.Math.Abs(dy);
                                else dy = -System.Math.Abs(dy);
                            }
                            else
                            {
                                dx = dy * (W / H);
                                if (dy > 0) dx = System.Math.Abs(dx);
                                else dx = -System.Math.Abs(dx);
                            }
                        }

                        targetObjectRect.X += (float)(-dx / 2 * (1 - c) - dy / 2 * s);
                        targetObjectRect.Width += dx;

                        targetObjectRect.Y += (float)(-dy / 2 * (1 - c) + dx / 2 * s);
                        targetObjectRect.Height += dy;

                        if (p.X < targetObjectRect.Left) bLimit = true;
                        if (p.Y < targetObjectRect.Top) bVerticalLimit = true;


                        if (System.Math.Abs(targetObjectRect.Width) < MIN_SIZE ||
                            System.Math.Abs(targetObjectRect.Height) < MIN_SIZE)
                            if (!bLimit && !bVerticalLimit) return;
                        if (!bLimit && !bVerticalLimit) m_objectBounds = targetObjectRect;
                        break;

                    // Right knob: dragged left of the left edge it only sets bLimit; otherwise the
                    // width grows by dx with the matching center shift.
                    case TRACKER_KNOBS.KNOB_RIGHT:
                        if (p.X < targetObjectRect.Left) bLimit = true;
                        else
                        {
                            targetObjectRect.X += -(float)(dx / 2 * (1 - c));
                            targetObjectRect.Width += dx;
                            targetObjectRect.Y += (float)(dx / 2 * s);

                            if (System.Math.Abs(targetObjectRect.Width) < MIN_SIZE ||
                                System.Math.Abs(targetObjectRect.Height) < MIN_SIZE)
                                if (!bLimit) return;
                            m_objectBounds = targetObjectRect;
                        }
                        break;
                    // Top-right pairs growing width with shrinking height, so the forced signs are
                    // opposite: a positive dy gives a negative dx.
                    case TRACKER_KNOBS.KNOB_TOP_RIGHT:
                        if (proportionate)
                        {
                            if (angle >= 45 && angle <= 225)
                            {
                                dx = dy * (W / H);
                                if (dy > 0) dx = -System.Math.Abs(dx);
                                else dx = System.Math.Abs(dx);
                            }
                            else
                            {
                                dy = dx * (H / W);
                                if (dx > 0) dy = -System.Math.Abs(dy);
                                else dy = System.Math.Abs(dy);
                            }
                        }
                        targetObjectRect.Width += dx;
                        targetObjectRect.X += (float)(-dx / 2 * (1 - c) - dy / 2 * s);
                        targetObjectRect.Height -= dy;
                        targetObjectRect.Y += (float)((dy / 2 * (1 + c)) + (float)(dx / 2 * s));

                        if (p.X < targetObjectRect.Left) bLimit = true;
                        if (p.Y > targetObjectRect.Bottom) bVerticalLimit = true;

                        if (System.Math.Abs(targetObjectRect.Width) < MIN_SIZE ||
                            System.Math.Abs(targetObjectRect.Height) < MIN_SIZE)
                            if (!bLimit && !bVerticalLimit) return;
                        if (!bLimit && !bVerticalLimit) m_objectBounds = targetObjectRect;
                        break;
                    // Left knob: dx moves the left edge, so the width shrinks by dx; a drag past
                    // the right edge only sets bLimit.
                    case TRACKER_KNOBS.KNOB_LEFT:
                        if (p.X > targetObjectRect.Right) bLimit = true;
                        else
                        {
                            targetObjectRect.X += (float)(dx / 2 * (1 + c));
                            targetObjectRect.Width -= dx;
                            targetObjectRect.Y += (float)(dx / 2 * s);

                            if (System.Math.Abs(targetObjectRect.Width) < MIN_SIZE ||
                                System.Math.Abs(targetObjectRect.Height) < MIN_SIZE)
                                if (!bLimit) return;
                            m_objectBounds = targetObjectRect;
                        }
                        break;

                    // Top-left scales one delta from the other with no sign change, because moving
                    // up and left makes both dx and dy negative.
                    case TRACKER_KNOBS.KNOB_TOP_LEFT:
                        if (proportionate)
                        {
                            if (angle > 315 || angle <= 135) dx = dy * (W / H);
                            else dy = dx * (H / W);
                        }
                        
                        targetObjectRect.X += (float)((dx / 2 * (1 + c)) - (dy / 2 * s));
                        targetObjectRect.Width -= dx;
                        targetObjectRect.Y += (float)((dy / 2 * (1 + c)) + (float)(dx / 2 * s));
                        targetObjectRect.Height -= dy;

                        if (p.X > targetObjectRect.Right) bLimit = true;
                        if (p.Y > targetObjectRect.Bottom) bVerticalLimit = true;

                        if (System.Math.Abs(targetObjectRect.Width) < MIN_SIZE ||
                            System.Math.Abs(targetObjectRect.Height) < MIN_SIZE)
                            if (!bLimit && !bVerticalLimit) return;
                        if (!bLimit && !bVerticalLimit) m_objectBounds = targetObjectRect;
                        break;
                }
                // Horizontal flip: moves the unchanged rectangle one width along the rotated x
                // axis (cos, sin), mirroring it across the fixed edge, and selects the mirror knob
                // so the drag continues from the other side. Example at 0 degrees: left knob on
                // X=0, W=50 gives X=50 with the right knob selected.
                if (bLimit)
                {
                    switch (m_selectedKnob.KnobPosition)
                    {
                        case TRACKER_KNOBS.KNOB_TOP_LEFT:
                            m_objectBounds.X += (float)(m_objectBounds.Width * c);
                            m_objectBounds.Y += (float)(m_objectBounds.Width * s);
                            m_selectedKnob = FindKnob(TRACKER_KNOBS.KNOB_TOP_RIGHT);
                            break;
                        case TRACKER_KNOBS.KNOB_TOP_RIGHT:
                            m_objectBounds.X += (float)(-m_objectBounds.Width * c);
                            m_objectBounds.Y += (float)(-m_objectBounds.Width * s); ;
                            m_selectedKnob = FindKnob(TRACKER_KNOBS.KNOB_TOP_LEFT);
                            break;
                        case TRACKER_KNOBS.KNOB_LEFT:
                            m_objectBounds.X += (float)(m_objectBounds.Width * c);
                            m_objectBounds.Y += (float)(m_objectBounds.Width * s);
                            m_selectedKnob = FindKnob(TRACKER_KNOBS.KNOB_RIGHT);
                            break;
                        case TRACKER_KNOBS.KNOB_RIGHT:
                            m_objectBounds.X += (float)(-m_objectBounds.Width * c);
                            m_objectBounds.Y += (float)(-m_objectBounds.Width * s);
                            m_selectedKnob = FindKnob(TRACKER_KNOBS.KNOB_LEFT);
                            break;
                        case TRACKER_KNOBS.KNOB_BOTTOM_LEFT:
                            m_objectBounds.X += (float)(m_objectBounds.Width * c);
                            m_objectBounds.Y += (float)(m_objectBounds.Width * s);
                            m_selectedKnob = FindKnob(TRACKER_KNOBS.KNOB_BOTTOM_RIGHT);
                            break;
                        case TRACKER_KNOBS.KNOB_BOTTOM_RIGHT:
                            m_objectBounds.X += (float)(-m_objectBounds.Width * c);
                            m_objectBounds.Y += (float)(-m_objectBounds.Width * s);
                            m_selectedKnob = FindKnob(TRACKER_KNOBS.KNOB_BOTTOM_LEFT);
                            break;
                    }
                    m_objectBounds.Width = System.Math.Abs(m_objectBounds.Width);
                }
                // The vertical flip runs after the horizontal one and reads m_selectedKnob again,
                // so a corner that crossed both edges ends up on the diagonally opposite knob.
                // Corners shift along the rotated y axis; the top and bottom knobs shift Y by the
                // full height.
                if (bVerticalLimit)
                {
                    m_objectBounds.Height = System.Math.Abs(m_objectBounds.Height);
                    switch (m_selectedKnob.KnobPosition)
                    {
                        case TRACKER_KNOBS.KNOB_TOP_LEFT:
                            m_objectBounds.Y += (float)(m_objectBounds.Height * c);
                            m_objectBounds.X += (float)(-m_objectBounds.Height * s);
                            m_selectedKnob = FindKnob(TRACKER_KNOBS.KNOB_BOTTOM_LEFT);
                            break;
                        case TRACKER_KNOBS.KNOB_BOTTOM_LEFT:
                            m_objectBounds.Y -= (float)(m_objectBounds.Height * c);
                            m_objectBounds.X += (float)(m_objectBounds.Height * s);
                            m_selectedKnob = FindKnob(TRACKER_KNOBS.KNOB_TOP_LEFT);
                            break;
                        case TRACKER_KNOBS.KNOB_TOP:
                            m_objectBounds.Y += (float)m_objectBounds.Height;
                            m_selectedKnob = FindKnob(TRACKER_KNOBS.KNOB_BOTTOM);
                            break;
                        case TRACKER_KNOBS.KNOB_BOTTOM:
                            m_objectBounds.Y -= (float)m_objectBounds.Height;
                            m_selectedKnob = FindKnob(TRACKER_KNOBS.KNOB_TOP);
                            break;
                        case TRACKER_KNOBS.KNOB_TOP_RIGHT:
                            m_objectBounds.Y += (float)(m_objectBounds.Height * c);
                            m_objectBounds.X += (float)(-m_objectBounds.Height * s);
                            m_selectedKnob = FindKnob(TRACKER_KNOBS.KNOB_BOTTOM_RIGHT);
                            break;
                        case TRACKER_KNOBS.KNOB_BOTTOM_RIGHT:
                            m_objectBounds.Y -= (float)(m_objectBounds.Height * c);
                            m_objectBounds.X += (float)(m_objectBounds.Height * s);
                            m_selectedKnob = FindKnob(TRACKER_KNOBS.KNOB_TOP_RIGHT);
                            break;
                    }
                }
                // Writes the result back even when no case changed it, which leaves the original
                // bounds in place.
                m_targetObject.Bounds = m_objectBounds;
                // Looks the selected knob up again by position after the bounds change, so later
                // moves use the entry that FindKnob returns now.
                m_selectedKnob = FindKnob(m_selectedKnob.KnobPosition);
            }
        }

        /// <summary>
        /// Returns the direction from a to b in degrees, in [0, 360). Without bFlip, y grows
        /// downward, so angles turn clockwise on screen; with bFlip, dy is negated, so they run
        /// counterclockwise with up as 90.
        /// </summary>
        public double GetAngle(PointF a, PointF b, Boolean bFlip)
        {
            double opposite = b.X - a.X;
            double adjacent = b.Y - a.Y;
            if (bFlip) adjacent = -adjacent;

            double angle = 0;

            // On the vertical axis: coincident points give 0, dy positive gives 90, and dy
            // negative gives 270.
            if (opposite == 0)
            {
                if (adjacent == 0) angle = 0;
                else if (adjacent > 0) angle = System.Math.PI / 2;
                else angle = System.Math.PI * 3 / 2;
            }
            else if (adjacent == 0)
            {
                // With dy zero, b.Y equals a.Y, so neither inner test fires and a point to the
                // right keeps the angle 0. A point to the left gives 180.
                if (opposite > 0)
                {
                    if (b.Y < a.Y)
                        angle = System.Math.PI / 2;
                    if (b.Y > a.Y)
                        angle = System.Math.PI * 3 / 2;
                }
                else angle = System.Math.PI;
            }
            else
            {
                // Quadrant fix for Atan: a=(0,0), b=(-1,1) gives -45+180=135, and b=(1,-1) gives
                // -45+360=315.
                if (opposite < 0) angle = System.Math.Atan(adjacent / opposite) + System.Math.PI;
                else if (adjacent < 0) angle = System.Math.Atan(adjacent / opposite) + System.Math.PI * 2;
                else angle = System.Math.Atan(adjacent / opposite);
            }
            // Converts from radians to the degrees that Rotation and the corner tests use.
            angle = angle * 180 / System.Math.PI;
            
            return angle;
        }

        /// <summary>
        /// Straight-line distance between the two points; for example (0,0) to (3,4) gives 5.
        /// </summary>
        public double GetLength(PointF a, PointF b)
        {
            double dX = System.Math.Pow(b.X - a.X, 2);
            double dY = System.Math.Pow(b.Y - a.Y, 2);
            double euclideanDistance = System.Math.Sqrt(dX + dY);
            return euclideanDistance;
        }

        /// <summary>
        /// Swaps two knobs by using the enum values as list indexes, so it depends on m_Knobs being
        /// ordered to match TRACKER_KNOBS.
        /// </summary>
        private void ExchangeKnobs(TRACKER_KNOBS left, TRACKER_KNOBS right)
        {
            Knob knob = m_Knobs[(int)left];
            m_Knobs[(int)left] = m_Knobs[(int)right];
            m_Knobs[(int)right] = knob;
        }

        /// <summary>
        /// This base version reports no border hit for any point; it is virtual so subclasses can
        /// override it.
        /// </summary>
        public virtual Boolean IsBorderSelectd(Point pt)
        {
            return false;
        }
    }
}

using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Interact.Design.ScreenObjects
{
	public class ScreenObjectLineTracker : ScreenObjectTracker
	{
		bool m_disposed;

		public ScreenObjectLineTracker(ScreenObject screenObject) : base(screenObject)
		{
		}

		private void Dispose(bool disposing)
		{
			if (!(this.m_disposed))
			{
				if (disposing)
					this.Dispose();
                this.m_disposed = true;
			}
		}

		~ScreenObjectLineTracker()
		{
			this.Dispose(false);
		}

		protected override void CreateKnobs()
		{
			ScreenObjectLine slo = this.m_targetObject as ScreenObjectLine;
			PointF startPoint = slo.StartDevicePoint;
			PointF endPoint = slo.EndDevicePoint;
			// The knob list is rebuilt in full each time, start knob first and end knob second.
			m_Knobs.Clear();
			m_Knobs.Add(new Knob(TRACKER_KNOBS.KNOB_START_POINT, KnobSize, new PointF(startPoint.X, startPoint.Y)));
			m_Knobs.Add(new Knob(TRACKER_KNOBS.KNOB_END_POINT, KnobSize, new PointF(endPoint.X, endPoint.Y)));
				
			// Calculate the path dimensions to include with knobs
			TransformKnobs();
		}

		public override RectangleF DirtyRectangle
		{
			get 
			{
				// Get the aggregate path with which we need to include
				// the knobs, we need to create path first
				RectangleF bRect = RectangleF.Empty;
                float offsetW = m_knobOffset;
                float offsetH = m_knobSize;

				for (int i = 0; i < this.m_Knobs.Count; i++)
				{
					RectangleF knobRect = m_Knobs[i].DirtyRectangle;

                    //Multiply by three to account for the shadow that may be drawn as well.
                    knobRect.Inflate(((ScreenObjectLine)m_targetObject).Thickness * 3, ((ScreenObjectLine)m_targetObject).Thickness * 3);


                    // Starting from the first knob avoids a union with the empty rectangle at the
                    // origin, which would stretch the area to reach 0,0.
                    if (bRect != RectangleF.Empty)
						bRect = RectangleF.Union(bRect, knobRect);
					else
						bRect = knobRect;
				}
				
				return bRect; 
			}
		}

		public override void MoveKnobTo(PointF p, PointF prevP, bool proportionately)
		{
			GraphicsPath knobPath = m_selectedKnob.Path;

			// Find the knob at the opposite end of the line
			TRACKER_KNOBS index = ((m_selectedKnob.KnobPosition == TRACKER_KNOBS.KNOB_START_POINT)? TRACKER_KNOBS.KNOB_END_POINT: TRACKER_KNOBS.KNOB_START_POINT);
			Knob currentKnob = FindKnob(index);
			GraphicsPath currentPath = currentKnob.Path;
			
			Matrix trans = new Matrix();
			// Shifts by the change since the previous pointer position, not to the absolute point,
			// so each call must pass the last reported position.
			trans.Translate(p.X - prevP.X, p.Y - prevP.Y);
			knobPath.Transform(trans);

			ScreenObjectLine slo = this.m_targetObject as ScreenObjectLine;

			// Update the endpoints of the line
			RectangleF rec = knobPath.GetBounds();

			// The knob centre is taken from the bounds of the moved path and truncated to whole
			// pixels, so a centre at 10.7 becomes 10.
			Point knobPoint = new Point((int)(rec.Left + rec.Width / 2.0f), (int)(rec.Top + rec.Height / 2.0f));

			// Only the dragged end changes; the other end keeps its current device point.
			if (m_selectedKnob.KnobPosition == TRACKER_KNOBS.KNOB_START_POINT)
				slo.SetDeviceEndPoints(knobPoint, slo.EndDevicePoint);
			else
				slo.SetDeviceEndPoints(slo.StartDevicePoint, knobPoint);
		}
	}
}

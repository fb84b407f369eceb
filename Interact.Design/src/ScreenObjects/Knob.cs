/*
 * Builds and draws one circular handle centred on a point of a screen object, with an optional
 * larger ring around it that marks a rotation zone. The constructors that take a size build the
 * GraphicsPath shapes through UpdateGraphicsPath. HitTest and IsInRotationZone then test points
 * against those shapes. Draw and DirtyRectangle both depend on the shadow offset, so they agree on
 * the area a repaint must cover. Both paths are owned by the knob: Dispose releases them, and the
 * copy constructor clones them so the two copies never share a path.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Interact.Design.ScreenObjects
{
	/// <summary>
	/// Summary description for Knob.
	/// </summary>
	public class Knob : IDisposable, ICloneable
	{
		/// <summary>
		/// Default diameter, in pixels, of the knob circle.
		/// </summary>
		protected const int DEF_CONTROL_KNOB_SIZE = 10;
		/// <summary>
		/// Extra diameter added to the knob to form the outer rotation ring.
		/// </summary>
		protected const int DEF_ROTATION_ZONE_SIZE = 10;

		public Knob() {}

		private bool m_disposed = false;

		#region IDisposable
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			if (!m_disposed) 
			{
				if (disposing) 
				{
					// Dispose managed resources.
					if (m_path != null)
						m_path.Dispose();
					if (m_rotationPath != null)
						m_rotationPath.Dispose();
				}
			}
			m_disposed = true;
		}
		~Knob()      
		{
			Dispose(false);
		}
		#endregion



		/// <summary>
		/// Takes ownership of an existing path as the knob shape; no rotation ring is built, so
		/// CanRotate stays false.
		/// </summary>
		public Knob(GraphicsPath gp, TRACKER_KNOBS knobPosition, PointF objectPoint)
		{
			if (m_path != null)
				m_path.Dispose();
			m_path = gp;
			m_knobPosition = knobPosition;
			m_objectPoint = objectPoint;
		}

		/// <summary>
		/// Convenience overloads that default to no rotation and the default ring size.
		/// </summary>
		public Knob(TRACKER_KNOBS knobPosition, int knobSize, PointF objectPoint) : this(knobPosition, knobSize, objectPoint, false, DEF_ROTATION_ZONE_SIZE)
		{}
		public Knob(TRACKER_KNOBS knobPosition, int knobSize, PointF objectPoint, bool canRotate) : this(knobPosition, knobSize, objectPoint, canRotate, DEF_ROTATION_ZONE_SIZE)
		{}
		/// <summary>
		/// Fields are set directly here, so the shadow offset keeps its initial value of 1 rather
		/// than being derived from knobSize.
		/// </summary>
		public Knob(TRACKER_KNOBS knobPosition, int knobSize, PointF objectPoint, bool canRotate, int rotationZoneSize)
		{
			m_knobPosition = knobPosition;
			m_knobSize = knobSize;
			m_objectPoint = objectPoint;

			m_canRotate = canRotate;
			m_rotationZoneSize = rotationZoneSize;
			// create the graphicspath
			UpdateGraphicsPath();
		}

		/// <summary>
		/// Rebuilds both shapes from the current point, size and rotation settings, disposing the
		/// previous ones. Call it after changing ObjectPoint, KnobSize, CanRotate or
		/// RotationZoneSize, because those setters do not update the paths.
		/// </summary>
		public void UpdateGraphicsPath()
		{
			if (m_path != null)
			{
				m_path.Dispose();
			}

			if (m_rotationPath != null)
			{
				m_rotationPath.Dispose();
				m_rotationPath = null;
			}

			m_path = new GraphicsPath();
			// The circle is centred on the object point. For example, point (50,50) and size 10
			// give the ellipse rectangle (45,45,10,10).
			m_path.AddEllipse(m_objectPoint.X - ((float)m_knobSize / 2), m_objectPoint.Y - ((float)m_knobSize / 2), m_knobSize, m_knobSize);

			if (m_canRotate)
			{
				m_rotationPath = new GraphicsPath();
				// With size 10 and zone 10 the ring has diameter 20, giving the rectangle
				// (40,40,20,20) around the same centre.
				int rotKnobSize = m_knobSize + m_rotationZoneSize;
				m_rotationPath.AddEllipse(m_objectPoint.X - ((float)rotKnobSize / 2), m_objectPoint.Y - ((float)rotKnobSize / 2), rotKnobSize, rotKnobSize);
			}
		}

		public Knob(Knob knobToCopy)
		{
			CopyMembersOfObject(knobToCopy);
		}

		/// <summary>
		/// Clones the paths so that disposing either knob leaves the other's shapes intact.
		/// </summary>
		private void CopyMembersOfObject(Knob knobToCopy)
		{
			m_path = (GraphicsPath)knobToCopy.m_path.Clone();
			if (knobToCopy.RotationPath != null)
				m_rotationPath = (GraphicsPath)knobToCopy.m_rotationPath.Clone();
			m_knobPosition = knobToCopy.m_knobPosition;
			m_objectPoint = knobToCopy.m_objectPoint;

			m_canRotate = knobToCopy.m_canRotate;
		}

		public object Clone()
		{
			return new Knob(this);
		}

		#region Accessors

		public GraphicsPath Path
		{
			get { return m_path; }
			set { m_path = value; }
		}

		public GraphicsPath RotationPath
		{
			get { return m_rotationPath; }
			set { m_rotationPath = value; }
		}

		public bool CanRotate
		{
			get { return m_canRotate; }
			set { m_canRotate = value; }
		}
		public int RotationZoneSize
		{
			get { return m_rotationZoneSize; }
			set { m_rotationZoneSize = value; }
		}

		public TRACKER_KNOBS KnobPosition
		{
			get { return m_knobPosition; }
			set { m_knobPosition = value; }
		}

		public PointF ObjectPoint
		{
			get { return m_objectPoint; }
			set { m_objectPoint = value; }
		}

		public int KnobSize
		{
			get { return m_knobSize; }
			set 
			{
				m_knobSize = value; 
				// The shadow scales with the knob, so size 10 gives an offset of 1.0.
				m_shadowOffset = m_knobSize/10.0f;
			}
		}

		public float ShadowOffset
		{
			get { return m_shadowOffset; }
		}
		/// <summary>
		/// Area to invalidate when the knob is redrawn, based on the inner circle's bounds.
		/// </summary>
		public RectangleF DirtyRectangle
		{
			get
			{
				RectangleF bounds = m_path.GetBounds();

				if (!this.CanRotate)
				{
					// Without rotation, only the right and bottom edges grow, because the shadow
					// is drawn shifted down and right. For example, (45,45,10,10) with offset 1
					// becomes (45,45,12,12).
					bounds.Width += this.ShadowOffset + 1;
					bounds.Height += this.ShadowOffset + 1;
				}
				else
				{
					// With rotation, the rectangle grows on all sides by the offset, plus one
					// extra pixel in width and height.
					bounds.X -= this.ShadowOffset;
					bounds.Y -= this.ShadowOffset;
					bounds.Width += (this.ShadowOffset*2) + 1;
					bounds.Height += (this.ShadowOffset*2) + 1;
				}

				return bounds;
			}

		}
		#endregion

		/// <summary>
		/// Returns flags for where the point lies relative to the knob centre. For example, a point
		/// left of and above the centre gives LEFT|ABOVE. A coordinate equal to the centre adds no
		/// flag, so the centre itself gives NONE.
		/// </summary>
		public Direction DirectionForPoint(PointF point)
		{
			Direction dir = Direction.NONE;
			if (point.X < m_objectPoint.X)
				dir |= Direction.LEFT;
			if (point.X > m_objectPoint.X)
				dir |= Direction.RIGHT;

			if (point.Y < m_objectPoint.Y)
				dir |= Direction.ABOVE;
			if (point.Y > m_objectPoint.Y)
				dir |= Direction.BELOW;

			return dir;
		}

		public void Draw(Graphics g)
		{
			// The shadow is a copy of the circle moved by the shadow offset and filled with
			// half-transparent black, drawn first so the knob covers it.
			Matrix mat = new Matrix();
			mat.Translate(m_shadowOffset, m_shadowOffset);
			GraphicsPath gp = (GraphicsPath)m_path.Clone();
			gp.Transform(mat);
			g.FillPath(new SolidBrush(Color.FromArgb(128, Color.Black)), gp);

			gp = (GraphicsPath)m_path.Clone();
			// Antialiasing is switched on only after the shadow is filled, and it stays set on the
			// Graphics afterwards.
			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.FillPath(Brushes.LightGray, gp);
		}

		public bool HitTest(Point p)
		{
			// The rotation ring contains the inner circle, so when a ring exists, a point in
			// either shape counts as a hit.
			return (this.m_rotationPath != null ? m_rotationPath.IsVisible(p) : m_path.IsVisible(p));
		}

		public bool IsInRotationZone(Point p)
		{
			// True only for points inside the ring but outside the inner circle, so a click on the
			// knob itself counts as a drag, not a rotation.
			return ((m_rotationPath != null) && (!m_path.IsVisible(p)) && m_rotationPath.IsVisible(p)); 

		}

		#region Private members

		// ivars
		private int m_knobSize = DEF_CONTROL_KNOB_SIZE;
		private int m_rotationZoneSize = DEF_ROTATION_ZONE_SIZE;
		private float m_shadowOffset = 1;

		private GraphicsPath	m_path;
		private GraphicsPath	m_rotationPath;
		private TRACKER_KNOBS	m_knobPosition = TRACKER_KNOBS.KNOB_NONE;
		private PointF	m_objectPoint;

		private bool	m_canRotate = false;

		#endregion

	}
}

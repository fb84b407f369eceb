/*
 * Abstract base for the set of knobs that resize or rotate a ScreenObject. A subclass's
 * CreateKnobs fills m_Knobs in the object's untransformed coordinates. TransformKnobs maps those
 * centres through the target's Transform into m_transformedKnobs. Hit testing and selection then
 * use the transformed copies, while Draw and DirtyRectangle use the untransformed ones. The
 * tracker owns both collections and disposes them together.
 */
using System;
using System.Drawing;

namespace Interact.Design.ScreenObjects
{
	public abstract class ScreenObjectTracker : IDisposable
	{
		/// <summary>
		/// Default knob diameter, in pixels, for trackers.
		/// </summary>
		protected const int CONTROL_KNOB_SIZE = 10;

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
					m_Knobs.Dispose();
					m_transformedKnobs.Dispose();
				}
			}
			m_disposed = true;
		}
		~ScreenObjectTracker()  
		{
			Dispose(false);
		}
		#endregion

		// ivars
		protected int m_knobSize = CONTROL_KNOB_SIZE;
		protected KnobCollection m_Knobs = new KnobCollection();
		protected KnobCollection m_transformedKnobs = new KnobCollection();
		protected RectangleF m_objectBounds = RectangleF.Empty;
		protected ScreenObject m_targetObject;
		protected float m_knobOffset = 0;
		protected Knob m_selectedKnob = null;
		/// <summary>
		/// Set by SelectKnobAtPoint from the ring test at the moment of selection.
		/// </summary>
		protected bool m_selectedKnobIsRotating = false;

		protected bool canRotate = true;

		public ScreenObjectTracker(ScreenObject screenObject) : this(screenObject, true)
		{}
		/// <summary>
		/// CreateKnobs runs from this base constructor, before the subclass constructor body, so it
		/// may only rely on state set by field initializers or by this base constructor.
		/// </summary>
		public ScreenObjectTracker(ScreenObject screenObject, bool canRotate)
		{
			this.canRotate = canRotate;
			m_targetObject = screenObject;

			this.CreateKnobs();
		}

		protected void TransformKnobs()
		{
			// The transform rewrites the array in place. Because KnobPoints keeps list order,
			// pts[i] is the new centre of m_Knobs[i].
			PointF[] pts = m_Knobs.KnobPoints.ToArray();
			m_targetObject.Transform.TransformPoints(pts);

			m_transformedKnobs.Clear();

			for (int i = 0; i < m_Knobs.Count; i++)
			{
				Knob knob = m_Knobs[i];
				// A new knob is built rather than cloned, so its circle and ring are rebuilt
				// around the transformed centre at the original size.
				Knob newKnob = new Knob(knob.KnobPosition, knob.KnobSize, pts[i], knob.CanRotate, knob.RotationZoneSize);
				m_transformedKnobs.Add(newKnob);
			}
		}

		public abstract void MoveKnobTo(PointF p, PointF prevP, bool proportionately);
				

		protected abstract void CreateKnobs();

		/// <summary>
		/// The first knob in list order whose shape contains the point is selected. A miss clears
		/// both the selection and the rotating flag.
		/// </summary>
		public bool SelectKnobAtPoint(Point p)
		{
			for (int i = 0; i < m_transformedKnobs.Count; i++)
			{
				if (m_transformedKnobs[i].HitTest(p))
				{
					m_selectedKnob = m_transformedKnobs[i];
					m_selectedKnobIsRotating = m_selectedKnob.IsInRotationZone(p);
					return true;
				}
			}

			m_selectedKnob = null;
			m_selectedKnobIsRotating = false;
			return false;
		}

		/// <summary>
		/// Like SelectKnobAtPoint, but leaves the selection unchanged.
		/// </summary>
		public Knob HitTest(Point p)
		{
			for (int i = 0; i < m_transformedKnobs.Count; i++)
			{
				if (m_transformedKnobs[i].HitTest(p))
				{
					return m_transformedKnobs[i];
				}
			}
			return null;
		}

		public Knob FindUntransformedKnob(TRACKER_KNOBS pos)
		{
			for (int i = 0; i < m_Knobs.Count; i++)
			{
				if (m_Knobs[i].KnobPosition == pos)
					return m_Knobs[i];
			}
			return null;
		}

		public Knob FindKnob(TRACKER_KNOBS pos)
		{
			for (int i = 0; i < m_transformedKnobs.Count; i++)
			{
				if (m_transformedKnobs[i].KnobPosition == pos)
					return m_transformedKnobs[i];
			}
			return null;
		}

		#region Accessors

		public int KnobSize
		{
			get { return m_knobSize; }
			set { m_knobSize = value; }
		}

		public Knob SelectedKnob
		{
			get { return m_selectedKnob; }
			set { m_selectedKnob = value; }
		}

		public bool SelectedKnobIsRotating
		{
			get { return m_selectedKnobIsRotating; }
		}

		/// <summary>
		/// Reads the selected knob, so it needs IsAKnobSelected to be true; otherwise dereferencing
		/// null throws.
		/// </summary>
		public PointF SelectedKnobOrigin
		{
			get { return m_selectedKnob.ObjectPoint; }
		}

		public KnobCollection Knobs
		{
			get { return m_Knobs; }
			set { m_Knobs = value; }
		}

		public KnobCollection TransformedKnobs
		{
			get { return m_transformedKnobs; }
			set { m_transformedKnobs = value; }
		}

		public RectangleF ObjectBounds
		{
			get { return m_objectBounds; }
			set { m_objectBounds = value; }
		}

		public virtual RectangleF DirtyRectangle
		{
			get
			{
				// return a rectangle that bounds all the knob's dirty rects
				RectangleF dirtyRect = RectangleF.Empty;

				// Uses the untransformed knobs, the same set that Draw paints.
				for (int i = 0; i < m_Knobs.Count; i++)
				{
					RectangleF knobRect = m_Knobs[i].DirtyRectangle;
					// The first knob's rectangle seeds the result. Uniting with Empty would
					// stretch the result to include the origin; for example, (45,45,12,12) would
					// become (0,0,57,57).
					if (dirtyRect != RectangleF.Empty)
					{
						dirtyRect = RectangleF.Union(dirtyRect, knobRect);
					}
					else
					{
						dirtyRect = knobRect;
					}
				}
				
				return dirtyRect;
			}
		}
	
		public virtual float KnobOffset
		{
			get { return m_knobOffset; }
			set { m_knobOffset = value; }
		}

		public bool IsAKnobSelected
		{
			get { return m_selectedKnob != null; }
		}

		#endregion

		/// <summary>
		/// Rebuilds m_Knobs through the subclass; m_transformedKnobs is refreshed only by a later
		/// TransformKnobs call.
		/// </summary>
		public void RepositionKnobs()
		{
			this.CreateKnobs();
		}

		public virtual void Draw(Graphics g)
		{
			for (int i = 0; i < m_Knobs.Count; i++)
			{
				Knob knob = m_Knobs[i];
				knob.Draw(g);
			}
		}
	}
}

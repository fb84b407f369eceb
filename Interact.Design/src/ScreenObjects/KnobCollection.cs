/*
 * Holds a tracker's knobs in insertion order. Disposing the collection disposes every knob it
 * still holds. KnobPoints lists each knob's centre in that same order, so callers can match the
 * points back to the knobs by index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Interact.Design.ScreenObjects
{
	/// <summary>
	/// Summary description for KnobCollection.
	/// </summary>
	public class KnobCollection : List<Knob>, IDisposable
	{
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
					foreach (Knob knob in this)
						knob.Dispose();
				}
			}
			m_disposed = true;
		}

		~KnobCollection()      
		{
			Dispose(false);
		}
		#endregion
		/// <summary>
		/// Builds a new list on each read, so changing it leaves the knobs unchanged.
		/// </summary>
		public List<PointF> KnobPoints
		{
			get
			{
				List<PointF> points = new List<PointF>();
				foreach (Knob k in this)
				{
					points.Add(k.ObjectPoint);
				}
				return points;
			}
		}



	}

	
}

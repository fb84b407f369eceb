/*
 * Holds a slide thumbnail image and an identifying Guid; a copy clones the image and gets a new
 * Guid, so it never shares an id with its source.
 */
using System;
using System.Drawing;
using Lorvator.Data;

namespace Interact.Design
{
    public class SlideThumbnail : ICloneable
	{
		#region Data Members
		private Image m_bitmap;
		private Guid m_guid = Guid.NewGuid();
		#endregion

		#region Constructors
		public SlideThumbnail()
		{
		}

		public SlideThumbnail(SlideThumbnail objectToCopy)
		{
			if (objectToCopy.Bitmap != null)
			{
				m_bitmap = (Image)objectToCopy.Bitmap.Clone();
			}
			m_guid = Guid.NewGuid();
		}
		#endregion

		#region ICloneable Members
		public object Clone()
		{
			return new SlideThumbnail(this);
		}
		#endregion

		#region Public Properties & Methods
		public Image Bitmap
		{
			get { return m_bitmap; }
			// The thumbnail owns its image: replacing it disposes the old one, so callers must not
			// keep using an image after setting a new one.
			set { 
				if (m_bitmap != null)
				{
					m_bitmap.Dispose();
				}
				m_bitmap = value; 
			}
		}

		public Guid Guid
		{
			get { return m_guid; }
			set { m_guid = value; }
		}
		#endregion
	}
}

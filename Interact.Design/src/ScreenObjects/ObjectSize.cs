using System;
using System.Drawing;
using System.Xml;
using System.Text;

namespace Interact.Design.ScreenObjects
{
	/// <summary>
	/// Width/height pair that saves to XML as whole numbers and can be rescaled for display
	/// scaling.
	/// </summary>
	[Serializable]
	public class ObjectSize
	{
		private float width;
		private float height;

		public object Clone() 
		{   
			return MemberwiseClone(); 
		}

		public ObjectSize(SizeF size)
		{
			// Goes through the properties, while the float constructor sets the fields; both give
			// the same result.
			this.Width = size.Width;;
			this.Height = size.Height;
		}

		public ObjectSize(float width, float height)
		{
			this.width = width;;
			this.height = height;
		}

		public SizeF ToSize()
		{
			return new SizeF(this.width, this.height);
		}

		public override bool Equals(object obj)
		{
			if (obj != null && obj is ObjectSize)
			{
				if ((((ObjectSize)obj).width == this.width) && (((ObjectSize)obj).height == this.height))
				{
					return true;
				}
				else 
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("w={0}", width.ToString());
			sb.AppendFormat("; h={0}", height.ToString());
			return sb.ToString();
		}

		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}
 
		public static bool operator == (ObjectSize p1, ObjectSize p2)
		{
			// Null on the left is handled here; a null right side reaches Equals, which returns
			// false.
			if ((object)p1 == null)
			{
				return (object)p2 == null;
			}
			// Return true if the fields match:
			return p1.Equals(p2);
		}

		public static bool operator != (ObjectSize p1, ObjectSize p2)
		{
			if ((object)p1 == null)
			{
				return (object)p2 != null;
			}
			// Return false if the fields match:
			return !p1.Equals(p2);
		}

		public float Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}

		public float Height 
		{
			get
			{
				return height;
			}
			
			set
			{
				height = value;
			}

		}

		public int Serialize(XmlWriter w)
		{
			w.WriteStartElement("Size");
			// Rounds up on save, unlike Position which floors, so 10.2 is written as 11 and the
			// saved size never shrinks below the drawn one.
			w.WriteAttributeString("Width", ((int) Math.Ceiling(width)).ToString());
			w.WriteAttributeString("Height", ((int) Math.Ceiling(height)).ToString());
			w.WriteEndElement();
			return 0;
		}

		public bool Deserialize(XmlElement SizeElement)
		{
			// Get the dimension width
			XmlAttribute Width = SizeElement.Attributes["Width"];
			if (Width == null)
				{
				return false;
				}
			// A missing Height attribute returns false after width has already been changed.
			width = System.Convert.ToInt32(Width.InnerText);
			
			// Get the dimension height
			XmlAttribute Height = SizeElement.Attributes["Height"];
			if (Height == null)
				{
				return false;
				}
			height = System.Convert.ToInt32(Height.InnerText);

			return true;
		}

		// Performs a operation like X.ScaleSave() for each property in the class
		// useful for saving scaled settings in a stable environment  if scale factor is 1 it is a NOP
		public void ScaleSave()
		{
			width = Utility.ScaleSave((double) width);
			height = Utility.ScaleSave((double) height);
		}

		// Performs a operation like X.ScaleLoad() for each property in the class
		// useful for loading sacled settings in an unstable environment aka anytime windows reloads everthing.
		// if scale factor is 1 it is a NOP
		public void ScaleLoad()
		{
			width = Utility.ScaleLoad((double) width);
			height = Utility.ScaleLoad((double) height);
		}
	}
}

using System;
using System.Xml;
using System.Drawing;
using System.Text;

namespace Interact.Design.ScreenObjects
{
	/// <summary>
	/// X/Y point in control coordinates that saves to XML as whole numbers and can be rescaled for
	/// display scaling.
	/// </summary>
	[Serializable]
	public class Position : ICloneable
	{
		protected float x;
		protected float y;

		public virtual object Clone() 
		{   
			// Shallow copy is enough because the only fields are two floats.
			return MemberwiseClone(); 
		}

		public Position()
		{
			x = 0;
			y = 0;
		}

		public Position(System.Drawing.PointF point)
		{
			this.x = point.X;
			this.y = point.Y;
		}

		public Position(float X, float Y)
		{
			x = X;
			y = Y;
		}

		public float X
		{
			get
			{
				return(x);
			}
			set
			{
				x = value;
			}
		}

		public float Y 
		{
			get
			{
				return(y);
			}
			
			set
			{
				y = value;
			}

		}		

		public PointF ToPoint()
		{
			return new PointF((float)this.X, (float)this.Y);
		}

		/// <summary>
		/// Exact float comparison; 1.0 and 1.0000001 are unequal.
		/// </summary>
		public override bool Equals( object obj)
		{
			if (obj != null && obj is Position)
			{
				if (((Position)obj).x == this.x && ((Position)obj).y == this.y)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			return false;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("x={0}", x.ToString());
			sb.AppendFormat("; y={0}", y.ToString());
			return sb.ToString();
		}
        
		/// <summary>
		/// Hash comes from the formatted text, so positions that are Equal also format identically
		/// and hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}
 
		/// <summary>
		/// Reference check first covers both-null and same-instance without calling Equals.
		/// </summary>
		public static bool operator == (Position p1, Position p2)
		{
			// If both are null, or both are same instance, return true.
			if (System.Object.ReferenceEquals(p1, p2))
			{
				return true;
			}

			// If one is null, but not both, return false.
			if (((object)p1 == null) || ((object)p2 == null))
			{
				return false;
			}
			// Return true if the fields match:
			return p1.Equals(p2);
		}

		public static bool operator != (Position p1, Position p2)
		{
			// If both are null, or both are same instance, return false.
			if (System.Object.ReferenceEquals(p1, p2))
			{
				return false;
			}

			// If one is null, but not both, return true.
			if (((object)p1 == null) || ((object)p2 == null))
			{
				return true;
			}
			// Return false if the fields match:
			return !p1.Equals(p2);
		}

		public int Serialize(XmlWriter w)
		{
			w.WriteStartElement("Position");
			// Floors on save, so 12.7 is written as 12 and -0.5 as -1; fractional parts are lost
			// in a save/load round trip.
			w.WriteAttributeString("X", ((int) Math.Floor(x)).ToString());
			w.WriteAttributeString("Y", ((int)Math.Floor(y)).ToString());
			w.WriteEndElement();
			return 0;
		}

		public bool Deserialize(XmlElement PositionElement)
		{
			// Get the dimension width
			XmlAttribute X = PositionElement.Attributes["X"];
			if (X == null)
				{
				return false;
				}
			// Convert.ToInt32 accepts only whole numbers, matching what Serialize writes; a value
			// like "12.5" throws.
			this.X = System.Convert.ToInt32(X.InnerText);
			
			// Get the dimension height
			XmlAttribute Y = PositionElement.Attributes["Y"];
			// A missing Y returns false after X has already been overwritten, leaving the object
			// partly updated.
			if (Y == null)
				{
				return false;
				}
			this.Y = System.Convert.ToInt32(Y.InnerText);

			return true;
		}

		// Performs a operation like X.ScaleSave() for each property in the class
		// useful for saving scaled settings in a stable environment  if scale factor is 1 it is a NOP
		public void ScaleSave()
		{
			X = Utility.ScaleSave((double) X);
			Y = Utility.ScaleSave((double) Y);
		}

		// Performs a operation like X.ScaleLoad() for each property in the class
		// useful for loading sacled settings in an unstable environment aka anytime windows reloads everthing.
		// if scale factor is 1 it is a NOP
		public void ScaleLoad()
		{
			X = Utility.ScaleLoad((double) X);
			Y = Utility.ScaleLoad((double) Y);
		}
	}
}

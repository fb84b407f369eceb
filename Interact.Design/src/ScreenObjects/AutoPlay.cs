using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Interact.Design.ScreenObjects
{
	/// <summary>
	/// This class handles the play and the delay of the movie being called from the animation.
	/// </summary>
	[TypeConverter(typeof(AutoPlayConverter))]
	public class AutoPlay
	{
		/// <summary>
		/// Defaults to false when built by the parameterless constructor, as XmlSerializer does.
		/// </summary>
		private bool play;
		private int delay;

		/// <summary>
		/// This is the default constructor of this class
		/// Need for XmlSerialization
		/// </summary>
		public AutoPlay(){}

		/// <summary>
		/// This is the overloaded constructor of this class
		/// </summary>
		/// <param name="play">This boolean value tells whether the video should play automatically when it occurs in the animation sequence</param>
		/// <param name="delay">The delay before the movie starts playing</param>
		public AutoPlay(bool play, int delay)
		{
			Play=play;
			Delay=delay;
		}
		/// <summary>
		/// Gets or sets the play of a movement.
		/// </summary>
		/// <value>A boolean value indicating whether the movement should play or not</value>
		/// <remarks>Get or set the play associated with a movement</remarks>
		[
		Category("Properties"),
		Description("Does the movie participate in the AutoPlay sequence."),
		DisplayName("Play")
		]
		public bool Play
		{
			get
			{
				return play;
			}
			set
			{
				play=value;
			}
		}
		
		/// <summary>
		/// Gets or sets the delay of a movement
		/// </summary>
		/// <value>A number indicating the delay of a movement</value>
		/// <remarks>Get or sets the delay to be observed after one movement is over and before the next movement begins</remarks>
		[
		Description("The delay after the previous movie before this movie starts playing."),
		Category("Properties"),
		DisplayName("Delay")
		]
		public int Delay
		{
			get
			{
				return delay;
			}
			set
			{
				delay=value;
			}
		}
	}
	#region AutoPlayConverter

	/// <summary>
	/// This type converter converts an AutoPlay to and from a string and shows it as an expandable property.
	/// </summary>
	internal class AutoPlayConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// Accepting string is what lets the property grid edit the value as text as well as
		/// through its expanded child rows.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context,Type t)
		{
			if (t == typeof(string)) 
				return true;

			return base.CanConvertFrom(context, t);
		} 
		
		public override object ConvertFrom(ITypeDescriptorContext context, 
			System.Globalization.CultureInfo info, object value)
		{
			if (value is System.String)
			{
				try
				{
					// get the value to convert as a string
					string s = (string)value;

					// Only the first comma splits the text, so "True, 5" yields Play "True" and
					// Delay " 5"; Convert.ToInt32 accepts the leading space left by ConvertTo's ",
					// " separator.
					int comaPoint		= s.IndexOf(',');
					if (comaPoint != -1)
					{
						// get the play
						string play		= s.Substring(0, comaPoint);
						// get the delay
						string delay		= s.Substring(comaPoint+1, s.Length-comaPoint-1);

						// create and return the object
						return new AutoPlay(){
												Play		= Convert.ToBoolean(play),
													Delay		= Convert.ToInt32(delay)
											};
					}
				}
				catch { }
				// Reached both when no comma is present and when either part fails to parse, since
				// the empty catch swallows the parse exception and falls through to here.
				throw new ArgumentException("Can not convert '" + (string)value + "' to type AutoPlay");
			}
			return base.ConvertFrom(context, info, value);
		}
        
		public override object ConvertTo(ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture, object value, Type destType)
		{
			if (destType == typeof(string) && value is AutoPlay)
			{
				AutoPlay autoplay		= (AutoPlay) value;
				// Produces "True, 5" style text; ConvertFrom must keep accepting this exact shape
				// so a value round-trips through the property grid.
				return autoplay.Play.ToString() + ", " + autoplay.Delay.ToString();
			}
			return base.ConvertTo(context, culture, value, destType);
		}
	}

	#endregion
}

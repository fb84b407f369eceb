using System.Xml.Serialization;

namespace Lorvator.Data.Answers
{
	public enum MultipleAnswerFlags
	{	/// <summary>
		/// No points awareded when incorrect answers are selected - no minus points
		/// </summary>
		NONE	= 0,
		/// <summary>
		/// Minus points for incorrect answers
		/// </summary>
		AND		= 1,
		/// <summary>
		/// No minus points for incorrect answers
		/// </summary>
		OR		= 2
	}
}

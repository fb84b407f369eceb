namespace Lorvator.Data.Answers
{
	/// <summary>
	/// The ordinal values are part of the stored format, so members should not be reordered.
	/// </summary>
	public enum AnswerType
	{
		None,					// This answer has not been set
		Equation,				// Mathematical expression answer, if not TextAnswer 
		Numeric,				// Numbers only
		NumericRange,			// Numbers only
		Sequence,				// All entered answers must be contained in a sequential order
		Text,					// Text, multiple answers
		TextEdit,				// One best answer
		Multiple,				// Multiple correct, non-order answers
		Simple,					// A, B, C, D, etc
	}
}

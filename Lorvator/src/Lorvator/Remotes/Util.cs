using Lorvator.Shared;

namespace Lorvator.Remotes
{
	/// <summary>
	/// Question families by handset code (see Lorvator.Shared.QuestionType), as answer decoding
	/// needs them.
	/// </summary>
	internal static class Util
	{
		public static bool IsMultipleChoice(QuestionType type)
		{
			return (type >= QuestionType.MultipleChoice2 && type <= QuestionType.MultipleChoice6) || type == QuestionType.MultipleChoice;
		}

		public static bool IsMultipleMark(QuestionType type)
		{
			return (type >= QuestionType.MultipleMark2 && type <= QuestionType.MultipleMark6) ||
				type == QuestionType.MultipleMark_10 || type == QuestionType.MultipleMark_20;
		}

		public static bool IsRatingScale(QuestionType type)
		{
			return (type >= QuestionType.RatingScale1To10 && type <= QuestionType.RatingScale_1_100) ||
				(type >= QuestionType.RatingScale2 && type <= QuestionType.RatingScale7);
		}

		public static bool IsSpontaneousSequence(QuestionType type)
		{
			return type >= QuestionType.SimpleSequence2 && type <= QuestionType.SimpleSequence9;
		}
	}
}

/*
 * Numbers every question kind explicitly, but the codes are not grouped by kind, so
 * MultipleChoice2Answer is 11 while MultipleChoice4Answer is 5.
 */
namespace Interact.Design {
	public enum QuestionType {
		/// <summary>
		/// All is -1, outside the 0 to 47 range of the real kinds, so it can stand for every kind
		/// without matching any one of them.
		/// </summary>
		All = -1,

		Information = 0,
		TrueOrFalse = 1,
		Completion1 = 2,
		ShortAnswer = 3,
		Essay = 4,

		MultipleChoice4Answer = 5,
		MultipleAnswer4 = 6,

		ShortAnswerSpecific = 7,
		ShortAnswerNumeric = 8,
		YesNo = 9,

		Sequence5 = 10,
		MultipleChoice2Answer = 11,
		MultipleChoice3Answer = 12,
		MultipleChoice5Answer = 13,
		MultipleChoice6Answer = 14,

		Sequence2 = 15,
		Sequence3 = 16,
		Sequence4 = 17,

		MultipleAnswer2 = 18,
		MultipleAnswer3 = 19,
		MultipleAnswer5 = 20,
		MultipleAnswer6 = 21,

		Completion2 = 22,


		MultipleMark2 = 23,
		MultipleMark3 = 24,
		MultipleMark4 = 25,
		MultipleMark5 = 26,
		MultipleMark6 = 27,

		Range = 28,

		BuzzIn = 29,

		Completion3 = 30,

		RatingScale1to10 = 31,
		RatingScaleMin5toPlus5 = 32,
		RatingScaleMin3toPlus3 = 33,
		RatingScale1to5 = 34,
		RatingScale1to7 = 35,
		RatingScale1to100 = 36,


		SimpleSequence2 = 37,
		SimpleSequence3 = 38,
		SimpleSequence4 = 39,
		SimpleSequence5 = 40,
		SimpleSequence6 = 41,
		SimpleSequence7 = 42,
		SimpleSequence8 = 43,
		SimpleSequence9 = 44,

		LongAnswer = 45,

		Equation = 46,

		/// <summary>
		/// New members need an unused number, 48 or above, because each value is fixed by its
		/// number and not by its position.
		/// </summary>
		TextEdit = 47
	};
}

/*
 * Options for spontaneous questions: create, notify, plus-minus, or allow only during a
 * presentation.
 */
namespace Lorvator.Data
{
	public enum SpontaneousQuestionAction
	{
		Create					= 0,
		Notify					= 1,
		PlusMinus				= 2,
		AllowedDuringPresentationOnly	= 3
	}
}

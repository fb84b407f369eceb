/*
 * Text roles, from Heading at 0 through FreeFloating at 9, in declared order.
 */
namespace Interact.Design {
	public enum TextSubType {
		Heading = 0,
		AnswerHeader,
		Body1,
		Body2,
		InfoBullets,
		AnswerChoices,
		StateTitle,
		CategoryPlaceholder,
		StandardsPlaceholder,
		FreeFloating
	}
}

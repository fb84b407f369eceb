/*
 * Five editor modes, numbered 0 to 4 in declared order.
 */
namespace Interact.Design  {
	public enum SlideEditorModes {
		Creating,
		PosingExisting,
		PosingNew,
		PosingSpontaneous,
		QuestionOver
	};
}

/*
 * Slide kinds, where None is 0, so an unset value reads as None.
 */
namespace Interact.Design  {
	public enum SlideType {
		None,
		Question,
		Answer,
		Information
	};
}

/*
 * Two slide change kinds: object added (0) or removed (1).
 */
namespace Interact.Design  {
	public enum SlideActionTypes {
		ObjectAdded,
		ObjectRemoved
	}
}

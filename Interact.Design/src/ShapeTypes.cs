/*
 * Four shape kinds, numbered 0 to 3 in declared order.
 */
namespace Interact.Design  {
	public enum ShapeTypes {
		rectangle,
		circle,
		ellips,
		square
	}
}

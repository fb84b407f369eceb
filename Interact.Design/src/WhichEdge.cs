/*
 * Edge positions: the first eight run clockwise from TopLeft, then RightMiddle and None follow.
 */
namespace Interact.Design {
	public enum WhichEdge {
		TopLeft, 
		Top, 
		TopRight, 
		Right, 
		BottomRight, 
		Bottom, 
		BottomLeft, 
		Left,
		RightMiddle, 
		None
	}
}

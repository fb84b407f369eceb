/*
 * Left starts at 1, so 0 is no member and default(TextAlignment) matches none of them.
 */
namespace Interact.Design {
	public enum TextAlignment {
		Left = 1,
		Center,
		Right
	}
}

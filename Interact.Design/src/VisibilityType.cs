/*
 * Visibility state where visible is 0, so default values are visible.
 */
namespace Interact.Design  {
	public enum  VisibilityType{
		visible,
		invisible
	}
}

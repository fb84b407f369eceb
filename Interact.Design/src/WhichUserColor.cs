/*
 * Picks which user color applies: foreground (0) or background (1).
 */
namespace Interact.Design  {
	public enum WhichUserColor {
		Foreground,
		Background
	}
}

/*
 * Z-order moves: to the front or back, one step either way, or custom.
 */
namespace Interact.Design.ScreenObjects {
	public enum ZOrderChangeOptions {
		BringToFront,
		SendToBack,
		BringForward,
		SendBackward,
		CustomAction
	}
}

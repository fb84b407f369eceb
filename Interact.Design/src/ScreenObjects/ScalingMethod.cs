/*
 * Scaling rule choice between Round and Truncate, numbered 0 and 1.
 */
namespace Interact.Design.ScreenObjects {
	public enum ScalingMethod {
		Round,
		Truncate
	}
}

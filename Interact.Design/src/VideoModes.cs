/*
 * Video display size, where fullScreen is 0 and halfScreen is 1.
 */
namespace Interact.Design  {
	public enum VideoModes {
		fullScreen=0,
		halfScreen
	};
}

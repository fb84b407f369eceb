/*
 * Three view modes, from IntegratedMode at 0 through GlassMode at 2.
 */
namespace Interact.Design  {
	public enum ViewMode {
		IntegratedMode = 0,
		FullScreenMode,
		GlassMode
	}
}

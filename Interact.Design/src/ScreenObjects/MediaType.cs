/*
 * Media kind, numbered 0 to 2: none, video, sound only.
 */
namespace Interact.Design.ScreenObjects {
	public enum MediaType {
		None,
		Video,
		SoundOnly
	}
}

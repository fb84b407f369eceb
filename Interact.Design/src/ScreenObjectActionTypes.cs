/*
 * Three change kinds for a screen object: added, modified, removed.
 */
namespace Interact.Design {
	public enum ScreenObjectActionTypes {
		Added,
		Modified,
		Removed
	}
}

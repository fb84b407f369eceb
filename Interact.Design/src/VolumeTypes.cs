/*
 * Volume fill style, where hollow is 0 and filled is 1.
 */
namespace Interact.Design  {
	public enum VolumeTypes {
		hollow=0,
		filled
	}
}

/*
 * Flag values, where Both is 3, the union of Interior and Outline.
 */
namespace Interact.Design {
	[System.Flags]
	public enum ShapeDrawType {
		Interior = 1,
		Outline = 2,
		Both = 3
	}
}

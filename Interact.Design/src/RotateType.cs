/*
 * Seven rotation choices: three clockwise angles, three counterclockwise, plus none.
 */
namespace Interact.Design  {
	public enum RotateType {
		Clockwise90,
		Clockwise180,
		Clockwise270,
		CounterClockwise90,
		CounterClockwise180,
		CounterClockwise270,
		NoRotation
	};
}

/*
 * Handle codes: 0 to 7 run clockwise from the top, -2 means move and -1 none, and 100 and 101 mark
 * the start and end points.
 */
namespace Interact.Design.ScreenObjects
{
	public enum TRACKER_KNOBS { 
		KNOB_MOVE	= -2, 
		KNOB_NONE	= -1, 
		KNOB_TOP	= 0, 
		KNOB_TOP_RIGHT   = 1, 
		KNOB_RIGHT       = 2, 
		KNOB_BOTTOM_RIGHT = 3, 
		KNOB_BOTTOM      = 4, 
		KNOB_BOTTOM_LEFT = 5, 
		KNOB_LEFT        = 6, 
		KNOB_TOP_LEFT    = 7,
		KNOB_START_POINT = 100,
		KNOB_END_POINT	 = 101
	};
}

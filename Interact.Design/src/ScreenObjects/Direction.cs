/*
 * Bit flags for relative direction, so values combine; for example, LEFT|ABOVE is 5.
 */
using System;

namespace Interact.Design.ScreenObjects {
	[Flags]
	public enum Direction {
		NONE 	= 0,
		LEFT	= 1,
		RIGHT	= 2,
		ABOVE	= 4,
		BELOW	= 8
	};
}

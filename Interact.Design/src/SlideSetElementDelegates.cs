/*
 * Delegate signatures for slide set element events; the mouse-down, mouse-move and mouse-up ones
 * receive Windows Forms MouseEventArgs with button and position, and the rest receive plain
 * EventArgs.
 */
using System;

using Lorvator.Utility;

namespace Interact.Design {
	public delegate void SlideSetElementDelete(object sender, EventArgs e);
	public delegate void SlideSetElementDoubleClick(object sender, EventArgs e);
	public delegate void SlideSetElementMouseDown(object sender, System.Windows.Forms.MouseEventArgs e);
	public delegate void SlideSetElementMouseMove(object sender, System.Windows.Forms.MouseEventArgs e);
	public delegate void SlideSetElementMouseOver(object sender, EventArgs e);
	public delegate void SlideSetElementMouseUp(object sender, System.Windows.Forms.MouseEventArgs e);
}

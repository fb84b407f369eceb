/*
 * Wraps the Shockwave Flash ActiveX control and re-raises its mouse button window messages as
 * MouseDown and MouseUp events. WndProc lets the base control process each message first, then
 * maps the message code to a button and click count at the cursor's client position.
 */
using System;
using System.Windows.Forms;
using AxShockwaveFlashObjects;

namespace Interact.Design.ScreenObjects
{
	public class LorvatorAxShockwaveFlash : AxShockwaveFlash
	{
		# region events

		/// <summary>
		/// Hides the inherited Control event of the same name, so WndProc raises it only for
		/// handlers attached through this type.
		/// </summary>
		public event MouseEventHandler MouseDown;

		public event MouseEventHandler MouseUp;

		#endregion events

		# region constructor

		public LorvatorAxShockwaveFlash()
		{
		}

		# endregion constructor


		# region LorvatorAxShockwaveFlash Methods

		protected override void WndProc(ref Message m)
		{
			// The base control handles the message before any event is raised.
			base.WndProc(ref m);

			// Reads the current global cursor position rather than coordinates carried in the
			// message.
			System.Drawing.Point pt = PointToClient(Control.MousePosition);

			switch (m.Msg)
			{
				// Left Click
				case (0x201):
					if (this.MouseDown != null)
					{
						this.MouseDown(this, new MouseEventArgs(MouseButtons.Left, 1, pt.X, pt.Y, 0));
						return;
					}
					break;
				// Left Double Click
				case (0x203):
					// Double-clicks are raised through MouseDown with a click count of 2.
					if (this.MouseDown != null)
					{
						this.MouseDown(this, new MouseEventArgs(MouseButtons.Left, 2, pt.X, pt.Y, 0));
						return;
					}
					break;
				// Right Click
				case (0x204):
					if (this.MouseDown != null)
					{
						this.MouseDown(this, new MouseEventArgs(MouseButtons.Right, 1, pt.X, pt.Y, 0));
						return;
					}
					break;
				// Right Double Click
				case (0x206):
					if (this.MouseDown != null)
					{
						this.MouseDown(this, new MouseEventArgs(MouseButtons.Right, 2, pt.X, pt.Y, 0));
						return;
					}
					break;

					// Left Click
				case (0x202):
					if (this.MouseUp != null)
					{
						this.MouseUp(this, new MouseEventArgs(MouseButtons.Left, 1, pt.X, pt.Y, 0));
						return;
					}
					break;
				// Right Click
				case (0x205):
					if (this.MouseUp != null)
					{
						this.MouseUp(this, new MouseEventArgs(MouseButtons.Right, 1, pt.X, pt.Y, 0));
					}
					break;
			}
		}

		# endregion LorvatorAxShockwaveFlash Methods
	}
}

/*
 * Gives a base window a system-drawn drop shadow when the running system supports it, and fades
 * the window in from a timer tick by raising its opacity step by step.
 */
#region using
using System;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Lorvator.Global;
#endregion
namespace Lorvator.ActionPoint
{
	/// <summary>
	/// DropShadowForm
	/// </summary>
	public class DropShadowForm : System.Windows.Forms.Form
	{
		private const int CS_DROPSHADOW = 0x00020000;
		private System.Windows.Forms.Timer fader;
		private int fadeTime = 30;
		
		#region " Constructors/Destructors/Load "
		public DropShadowForm()
		{
		}
		protected override System.Windows.Forms.CreateParams CreateParams {
			[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, UnmanagedCode = true)]
			get {
				System.Windows.Forms.CreateParams cp = base.CreateParams;
                if (DropShadowSupported)
                {
					// The shadow bit is ORed onto the base class style so the other class bits
					// stay set; it only takes effect when the window handle is created.
					cp.ClassStyle = cp.ClassStyle | CS_DROPSHADOW;
				}
				return cp;
			}
		}

        public static bool DropShadowSupported
        {
            get { return IsWindowsXPOrAbove; }
        }
        
        public static bool IsWindowsXPOrAbove
        {
            get
            {
                System.OperatingSystem os = System.Environment.OSVersion;
                // Version 5.1 is Windows XP, so 5.0 compares lower and yields false while 5.1 or
                // 6.0 yields true.
                return os.Platform == System.PlatformID.Win32NT && !(os.Version.CompareTo(new System.Version(5, 1, 0, 0)) < 0);
            }
        }

		#endregion

        #region " Properties "

        public int FadeTime {
			get { return fadeTime; }
			set { fadeTime = value; }
		}

        #endregion

        #region " Events "

        private void DropShadowForm_Shown(System.Object sender, System.EventArgs e)
        {
        }

        private void Fader_Tick(System.Object sender, System.EventArgs e)
        {
            // Each tick adds 0.10, so starting from 0 it takes ten ticks to reach full opacity.
            this.Opacity += .10f;

            if (this.Opacity == 1)
            {
                fader.Stop();
                fader.Dispose();
            }
        }
        #endregion
    }
}

using System;
using System.Windows.Forms;
using System.Drawing;

namespace Lorvator.WizTeach.Licensing
{
	/// <summary>
	/// Summary description for USBDeviceForm.
	/// </summary>
	public class USBDeviceForm : System.Windows.Forms.Form
	{
		private BelteTia belteTia;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		public const int WM_DEVICECHANGE = 0x219;

		/// <summary>
		/// Private so the form is never built without the object WndProc reads.
		/// </summary>
		private USBDeviceForm()
		{
		}

		public USBDeviceForm(BelteTia belteTia)
		{
			this.belteTia = belteTia;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Any device change is handled by licensing state alone, not by message parameters: while
		/// the key counts as connected it is taken as removal, and while a check is pending as
		/// attachment.
		/// </summary>
		protected override void WndProc(ref Message message) 
		{
			if (message.Msg == WM_DEVICECHANGE) 
			{
				if (belteTia.USBDeviceConnected)
				{
					USBRemoved(ref message);
				}
				else if (belteTia.USBDeviceChecking)
				{
					USBAttached(ref message);
				}
			}
			// Always passed on so default handling still runs.
			base.WndProc(ref message);
		}

		public void USBRemoved(ref Message msg) 
		{
			try 
			{
				belteTia.USBRemoved(ref msg);
			}
			catch (Exception e) 
			{
				MessageBox.Show(e.ToString());
			}
		}

		public void USBAttached(ref Message msg) 
		{
			try 
			{
				belteTia.USBAttached(ref msg);
			}
			catch (Exception e) 
			{
				MessageBox.Show(e.ToString());
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "USBDeviceForm";
		}
		#endregion
	}
}

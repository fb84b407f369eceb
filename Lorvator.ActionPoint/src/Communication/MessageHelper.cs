using System;
using System.Runtime.InteropServices;

namespace Lorvator.ActionPoint.Communication
{
	/// <summary>
	/// Sends a text to another program's window as a WM_COPYDATA message.
	/// </summary>
	public class MessageHelper
	{
		private const int WM_COPYDATA = 0x4A;

		[StructLayout(LayoutKind.Sequential)]
		private struct COPYDATASTRUCT
		{
			public IntPtr dwData;
			public int cbData;
			[MarshalAs(UnmanagedType.LPStr)]
			public string lpData;
		}

		[DllImport("user32.dll")]
		private static extern int SendMessage(int hWnd, int Msg, int wParam, ref COPYDATASTRUCT lParam);

		/// <summary>
		/// Returns the window's answer to the message; wParam is passed as dwData.
		/// </summary>
		public int sendWindowsStringMessage(int hWnd, int wParam, string msg)
		{
			COPYDATASTRUCT cds = new COPYDATASTRUCT();
			cds.dwData = (IntPtr)wParam;
			cds.lpData = msg;
			cds.cbData = msg.Length + 1;
			return SendMessage(hWnd, WM_COPYDATA, 0, ref cds);
		}
	}
}

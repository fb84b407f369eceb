using System;
using System.Runtime.InteropServices;

namespace Lorvator.Remotes.HID
{
	internal sealed class DebuggingDeclarations
	{
		internal const int FORMAT_MESSAGE_FROM_SYSTEM = 0x1000;

		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		internal static extern int FormatMessage(int dwFlags, ref long lpSource, int dwMessageId, int dwLanguageZId, string lpBuffer, int nSize, int Arguments);
	}
}

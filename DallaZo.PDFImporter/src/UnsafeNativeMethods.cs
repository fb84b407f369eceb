using System;
using System.Text;

namespace DallaZo
{
    /// <summary>
    /// The Win32 printing, message and global memory calls and the print driver's pipe call that
    /// the importer makes. These machines have neither Windows nor the driver, so each call goes to
    /// its stand-in: stubs/Win32 (gdi32, winspool, user32, kernel32) and stubs/QuateVioDriver (the
    /// driver's pipe DLL).
    /// </summary>
    internal static class UnsafeNativeMethods
    {
        [Flags]
        internal enum SendMessageTimeoutFlags : uint
        {
            SMTO_NORMAL = 0x0
        }

        internal static IntPtr CreateDC(string lpszDriver, string lpszDevice, string lpszOutput, IntPtr lpInitData)
        {
            return Win32.Winspool.CreateDC(lpszDriver, lpszDevice, lpszOutput, lpInitData);
        }

        internal static bool DeleteDC(IntPtr hdc)
        {
            return Win32.Winspool.DeleteDC(hdc);
        }

        internal static bool GetDefaultPrinter(StringBuilder pszBuffer, ref int pcchBuffer)
        {
            return Win32.Winspool.GetDefaultPrinter(pszBuffer, ref pcchBuffer);
        }

        internal static bool SetDefaultPrinter(string Name)
        {
            return Win32.Winspool.SetDefaultPrinter(Name);
        }

        internal static IntPtr SendMessageTimeout(IntPtr hWnd, uint Msg, UIntPtr wParam, IntPtr lParam, SendMessageTimeoutFlags fuFlags, uint uTimeout, out UIntPtr lpdwResult)
        {
            return Win32.WindowMessages.SendMessageTimeout(hWnd, Msg, wParam, lParam, (uint)fuFlags, uTimeout, out lpdwResult);
        }

        internal static IntPtr GlobalLock(IntPtr hMem)
        {
            return Win32.Kernel32.GlobalLock(hMem);
        }

        internal static UIntPtr GlobalSize(IntPtr hMem)
        {
            return Win32.Kernel32.GlobalSize(hMem);
        }

        internal static bool GlobalUnlock(IntPtr hMem)
        {
            return Win32.Kernel32.GlobalUnlock(hMem);
        }

        internal static IntPtr GlobalFree(IntPtr hMem)
        {
            return Win32.Kernel32.GlobalFree(hMem);
        }

        internal static bool WaitForPrnPipeWithPriority(string szPipeName, IntPtr hWnd, int nMsg, int nPriority)
        {
            return QuateVioDriver.PrnPipe.WaitForPrnPipeWithPriority(szPipeName, hWnd, nMsg, nPriority);
        }
    }
}

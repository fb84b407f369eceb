// Stands in for the Windows print spooler calls (winspool GetDefaultPrinter, SetDefaultPrinter and
// gdi32 CreateDC/DeleteDC for a printer), which these machines lack. The printers and the default
// are kept where Windows keeps them for the user: the value names of
// HKCU\Software\Microsoft\Windows NT\CurrentVersion\Devices are the installed printers, and
// "Device" under ...\CurrentVersion\Windows names the default ("name,winspool,port").
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;

namespace Win32
{
    public static class Winspool
    {
        private const string DevicesKey = @"HKEY_CURRENT_USER\Software\Microsoft\Windows NT\CurrentVersion\Devices";
        private const string WindowsKey = @"HKEY_CURRENT_USER\Software\Microsoft\Windows NT\CurrentVersion\Windows";

        private const int ERROR_FILE_NOT_FOUND = 2;
        private const int ERROR_INSUFFICIENT_BUFFER = 122;
        private const int ERROR_INVALID_PRINTER_NAME = 1801;

        private static int lastDC;

        public static bool IsInstalled(string printerName)
        {
            return !string.IsNullOrEmpty(printerName) && Registry.GetValue(DevicesKey, printerName, null) != null;
        }

        public static bool GetDefaultPrinter(StringBuilder pszBuffer, ref int pcchBuffer)
        {
            var device = Registry.GetValue(WindowsKey, "Device", null) as string;
            if (string.IsNullOrEmpty(device))
            {
                return Fail(ERROR_FILE_NOT_FOUND);
            }
            string name = device.Split(',')[0];
            if (pszBuffer == null || pcchBuffer <= name.Length)
            {
                pcchBuffer = name.Length + 1;
                return Fail(ERROR_INSUFFICIENT_BUFFER);
            }
            pszBuffer.Clear().Append(name);
            pcchBuffer = name.Length + 1;
            return true;
        }

        public static bool SetDefaultPrinter(string printerName)
        {
            if (!IsInstalled(printerName))
            {
                return Fail(ERROR_INVALID_PRINTER_NAME);
            }
            Registry.SetValue(WindowsKey, "Device", printerName + "," + Registry.GetValue(DevicesKey, printerName, null));
            // Mono writes a changed key to disk about 3 s later; the reader, started next in its own
            // process, reads the default from there.
            using (RegistryKey windows = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\Windows"))
            {
                windows.Flush();
            }
            return true;
        }

        // A device context only for the "WINSPOOL" driver and an installed printer.
        public static IntPtr CreateDC(string lpszDriver, string lpszDevice, string lpszOutput, IntPtr lpInitData)
        {
            if (!string.Equals(lpszDriver, "WINSPOOL", StringComparison.OrdinalIgnoreCase) || !IsInstalled(lpszDevice))
            {
                Fail(ERROR_INVALID_PRINTER_NAME);
                return IntPtr.Zero;
            }
            return new IntPtr(System.Threading.Interlocked.Increment(ref lastDC));
        }

        public static bool DeleteDC(IntPtr hdc)
        {
            return hdc != IntPtr.Zero;
        }

        // The callers read the cause through Marshal.GetLastWin32Error, as after a real call.
        private static bool Fail(int error)
        {
            typeof(Marshal).GetMethod("SetLastWin32Error", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { error });
            return false;
        }
    }
}

using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Lorvator.Utility
{
    public static class WIN32Helpers
    {
        private const int SW_RESTORE = 9;

        [DllImport("user32.dll")]
        private static extern int SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int IsIconic(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Restores the window if it is minimized and makes it the foreground window.
        /// </summary>
        public static void BringWindowToFront(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return;
            if (IsIconic(handle) != 0)
                ShowWindow(handle, SW_RESTORE);
            SetForegroundWindow(handle);
        }

        /// <summary>
        /// The main window of the first process whose title contains caption; IntPtr.Zero if none.
        /// </summary>
        public static IntPtr GetWindowHandleFromPartialCaption(string caption)
        {
            foreach (Process process in Process.GetProcesses())
            {
                using (process)
                {
                    try
                    {
                        if (process.MainWindowTitle.Contains(caption))
                            return process.MainWindowHandle;
                    }
                    catch (Exception)
                    {
                        // the process ended or cannot be read
                    }
                }
            }
            return IntPtr.Zero;
        }
    }

    public static class SystemMisc
    {
        /// <summary>
        /// True on Windows 2000 (NT 5.0) or later.
        /// </summary>
        public static bool IsWin2KOrGreater()
        {
            OperatingSystem os = Environment.OSVersion;
            return os.Platform == PlatformID.Win32NT && os.Version.Major >= 5;
        }
    }
}

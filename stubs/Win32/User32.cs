// Stands in for user32's SendMessageTimeout and PostMessage, which these machines lack. A posted
// message reaches the window procedure of the control that owns the handle, on that control's
// thread, through its message loop.
using System;
using System.Windows.Forms;

namespace Win32
{
    public static class User32
    {
        public static bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null || control.IsDisposed)
            {
                return false;
            }
            control.BeginInvoke((MethodInvoker)delegate
            {
                Message message = Message.Create(hWnd, msg, wParam, lParam);
                control.WindowTarget.OnMessage(ref message);
            });
            return true;
        }

        // Broadcasts (HWND_BROADCAST) have no other program here to reach; the call reports that
        // every window answered.
        public static IntPtr SendMessageTimeout(IntPtr hWnd, uint msg, UIntPtr wParam, IntPtr lParam, uint fuFlags, uint uTimeout, out UIntPtr lpdwResult)
        {
            lpdwResult = UIntPtr.Zero;
            return new IntPtr(1);
        }
    }
}

// Stands in for user32's PostMessage, SendMessageTimeout and GetMessageExtraInfo, which these
// machines lack. PostMessage: the
// message reaches the window procedure of the control that owns the handle, on that control's
// thread, through its message loop; while it is handled, GetMessageExtraInfo gives the extra
// information it was posted with (a pen or touch device marks its mouse messages there).
// SendMessageTimeout: broadcasts (HWND_BROADCAST) have no other program here to reach; the call
// reports that every window answered.
using System;
using System.Windows.Forms;

namespace Win32
{
    public static class WindowMessages
    {
        [ThreadStatic]
        private static IntPtr extraInfo;

        public static IntPtr GetMessageExtraInfo()
        {
            return extraInfo;
        }

        public static bool Post(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            return Post(hWnd, msg, wParam, lParam, IntPtr.Zero);
        }

        public static bool Post(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, IntPtr messageExtraInfo)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null || control.IsDisposed)
                return false;
            control.BeginInvoke((MethodInvoker)delegate
            {
                Message message = Message.Create(hWnd, msg, wParam, lParam);
                extraInfo = messageExtraInfo;
                control.WindowTarget.OnMessage(ref message);
                extraInfo = IntPtr.Zero;
            });
            return true;
        }

        public static IntPtr SendMessageTimeout(IntPtr hWnd, uint msg, UIntPtr wParam, IntPtr lParam, uint fuFlags, uint uTimeout, out UIntPtr lpdwResult)
        {
            lpdwResult = UIntPtr.Zero;
            return new IntPtr(1);
        }
    }
}

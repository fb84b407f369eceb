// Stands in for user32's GetClassName and RealGetWindowClass, which these machines lack: the
// class of a window made by a WinForms control is the name of that control's type.
using System;
using System.Text;
using System.Windows.Forms;

namespace Win32
{
    public static class WindowClass
    {
        public static int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount)
        {
            Control control = Control.FromHandle(hWnd);
            string name = control == null ? "" : control.GetType().FullName;
            if (name.Length >= nMaxCount)
            {
                name = name.Substring(0, nMaxCount - 1);
            }
            lpClassName.Length = 0;
            lpClassName.Append(name);
            return name.Length;
        }

        public static uint RealGetWindowClass(IntPtr hwnd, StringBuilder pszType, uint cchType)
        {
            return (uint)GetClassName(hwnd, pszType, (int)cchType);
        }
    }
}

/*
 * Mirrors the Win32 ICONINFO structure; sequential layout keeps the fields in declaration order
 * for native calls.
 */
using System;
using System.Runtime.InteropServices;

namespace Interact.Design
{
    [StructLayout(LayoutKind.Sequential)]
    public struct IconInfo
    {
        public bool fIcon;
        public int xHotspot;
        public int yHotspot;
        public IntPtr hbmMask;
        public IntPtr hbmColor;
    }
}

namespace Interact.Windows.SystemLayer
{
    using System.Runtime.InteropServices;

    /// <summary>Structures of the Win32 text calls, as the text objects read them.</summary>
    public static class NativeStructs
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct TEXTMETRIC
        {
            public int tmHeight;
            public int tmAscent;
            public int tmDescent;
        }
    }
}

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

        // Font.ToLogFont fills it as LOGFONTW (a face name of 32 UTF-16 characters); CharSet.Auto would be
        // one byte a character under Mono, and the font's face name would run past the struct.
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public class LOGFONT
        {
            public int lfHeight;
            public int lfWidth;
            public int lfEscapement;
            public int lfOrientation;
            public int lfWeight;
            public byte lfItalic;
            public byte lfUnderline;
            public byte lfStrikeOut;
            public byte lfCharSet;
            public byte lfOutPrecision;
            public byte lfClipPrecision;
            public byte lfQuality;
            public byte lfPitchAndFamily;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string lfFaceName;
        }
    }
}

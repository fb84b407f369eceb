namespace Interact.Windows.SystemLayer
{
    using System.Drawing;

    /// <summary>Facts about fonts that GDI knows: whether a face is a symbol font.</summary>
    public static class Fonts
    {
        private const byte SYMBOL_CHARSET = 2;

        public static bool IsSymbolFont(Font font)
        {
            NativeStructs.LOGFONT logFont = new NativeStructs.LOGFONT();
            font.ToLogFont(logFont);
            return logFont.lfCharSet == SYMBOL_CHARSET;
        }
    }
}

/*
 * Glyph-to-text conversion choices, where AUTO is zero and LEGACY_AUTO is a separate value at 3.
 */
namespace QuaneTec {
    public enum enumTextGlyphConversion {
        TEXTOUTPUT_GLYPHCONVERSION_AUTO = 0,
        TEXTOUTPUT_GLYPHCONVERSION_TABLE = 1,
        TEXTOUTPUT_GLYPHCONVERSION_SHIFT = 2,
        TEXTOUTPUT_GLYPHCONVERSION_LEGACY_AUTO = 3
    }
}

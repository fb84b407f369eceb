/*
 * Three text output formats, and zero, the default, is plain text.
 */
namespace QuaneTec {
    public enum enumTextFormat {
        TEXTOUTPUT_FORMAT_PLAIN = 0,
        TEXTOUTPUT_FORMAT_POSITION_AND_STYLE = 1,
        TEXTOUTPUT_FORMAT_LAYOUT = 2
    }
}

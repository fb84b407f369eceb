/*
 * Output text encodings, where zero, the default, is UTF-8 and ANSI is 3.
 */
namespace QuaneTec {
    public enum enumTextEncoding {
        TEXTOUTPUT_CHARSET_UTF8 = 0,
        TEXTOUTPUT_CHARSET_UTF16LE = 1,
        TEXTOUTPUT_CHARSET_UTF16BE = 2,
        TEXTOUTPUT_CHARSET_ANSI = 3
    }
}

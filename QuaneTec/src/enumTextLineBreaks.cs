/*
 * Line-break styles for text output, where zero is NONE, followed by CRLF, LF and CR.
 */
namespace QuaneTec {
    public enum enumTextLineBreaks {
        TEXTOUTPUT_LINEBREAK_NONE = 0,
        TEXTOUTPUT_LINEBREAK_CRLF = 1,
        TEXTOUTPUT_LINEBREAK_LF = 2,
        TEXTOUTPUT_LINEBREAK_CR = 3
    }
}

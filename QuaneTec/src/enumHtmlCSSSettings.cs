/*
 * Three CSS output choices for HTML, and zero, the default, is NONE.
 */
namespace QuaneTec {
    public enum enumHtmlCSSSettings {
        OBRAVIK_HTML_CSS_NONE = 0,
        OBRAVIK_HTML_CSS_SEPARATE = 1,
        OBRAVIK_HTML_CSS_INLINE_SEPARATE = 2
    }
}

/*
 * Three ways to size HTML pages: by width, by height, or fit.
 */
namespace QuaneTec {
    public enum enumHtmlPageSettings {
        OBRAVIK_HTML_ASPECTRATIO_PAGEWIDTH = 0,
        OBRAVIK_HTML_ASPECTRATIO_PAGEHEIGHT = 1,
        OBRAVIK_HTML_ASPECTRATIO_FIT = 2
    }
}

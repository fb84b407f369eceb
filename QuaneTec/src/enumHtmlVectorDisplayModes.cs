/*
 * Vector graphics in HTML are either hidden, the default zero, or PNG.
 */
namespace QuaneTec {
    public enum enumHtmlVectorDisplayModes {
        OBRAVIK_HTML_VECTORGRAPHICS_HIDE = 0,
        OBRAVIK_HTML_VECTORGRAPHICS_PNG = 1
    }
}

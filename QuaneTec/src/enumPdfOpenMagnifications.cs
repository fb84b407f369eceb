/*
 * Initial zoom for an opened PDF, where CUSTOM at 4 stands apart from the default and three fit
 * modes.
 */
namespace QuaneTec {
    public enum enumPdfOpenMagnifications {
        OBRAVIK_PDF_OPEN_MAGNIFICATION_DEFAULT = 0,
        OBRAVIK_PDF_OPEN_MAGNIFICATION_FITTOWIDTH = 1,
        OBRAVIK_PDF_OPEN_MAGNIFICATION_FITTOHEIGHT = 2,
        OBRAVIK_PDF_OPEN_MAGNIFICATION_FITTOWINDOW = 3,
        OBRAVIK_PDF_OPEN_MAGNIFICATION_CUSTOM = 4
    }
}

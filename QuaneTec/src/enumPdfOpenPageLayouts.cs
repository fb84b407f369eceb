/*
 * Initial PDF page layout: default at zero, then single page, plain or continuous. Values 3 and 4
 * are the continuous two-page pair, and 5 and 6 the non-continuous pair, each with LEFT before
 * RIGHT.
 */
namespace QuaneTec {
    public enum enumPdfOpenPageLayouts {
        OBRAVIK_PDF_OPEN_PAGE_LAYOUT_DEFAULT = 0,
        OBRAVIK_PDF_OPEN_PAGE_LAYOUT_SINGLE = 1,
        OBRAVIK_PDF_OPEN_PAGE_LAYOUT_SINGLE_CONTINUOUS = 2,
        OBRAVIK_PDF_OPEN_PAGE_LAYOUT_TWO_CONTINUOUS_LEFT = 3,
        OBRAVIK_PDF_OPEN_PAGE_LAYOUT_TWO_CONTINUOUS_RIGHT = 4,
        OBRAVIK_PDF_OPEN_PAGE_LAYOUT_TWO_LEFT = 5,
        OBRAVIK_PDF_OPEN_PAGE_LAYOUT_TWO_RIGHT = 6
    }
}

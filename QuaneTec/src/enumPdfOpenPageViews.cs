/*
 * What an opened PDF shows: page only at zero, bookmarks, thumbnails or fullscreen.
 */
namespace QuaneTec {
    public enum enumPdfOpenPageViews {
        OBRAVIK_PDF_OPEN_PAGE_VIEW_PAGE_ONLY = 0,
        OBRAVIK_PDF_OPEN_PAGE_VIEW_BOOKMARKS = 1,
        OBRAVIK_PDF_OPEN_PAGE_VIEW_THUMBNAILS = 2,
        OBRAVIK_PDF_OPEN_PAGE_VIEW_FULLSCREEN = 3
    }
}

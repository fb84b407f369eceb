/*
 * UI tab indices from 0 to 8 with no gaps, so a value can serve as a zero-based tab position, with
 * file format first.
 */
namespace QuaneTec {
    public enum enumUITabs {
        UI_TAB_FILEFORMAT = 0,
        UI_TAB_FILENAMEGENERATION = 1,
        UI_TAB_STARTAPPLICATION = 2,
        UI_TAB_WATERMARK = 3,
        UI_TAB_ANNOTATION = 4,
        UI_TAB_BATES = 5,
        UI_TAB_PROFILEMANAGER = 6,
        UI_TAB_REDIRECTPRINTING = 7,
        UI_TAB_BARCODE = 8
    }
}

/*
 * Paper size units, where zero is inches, unlike header and footer units.
 */
namespace QuaneTec {
    public enum enumPaperSizeUnit {
        PAPER_SIZE_UNIT_INCHES = 0,
        PAPER_SIZE_UNIT_MM = 1,
        PAPER_SIZE_UNIT_PIXELS = 2
    }
}

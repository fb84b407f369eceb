/*
 * Counter-clockwise page rotations, where each value times 90 gives degrees, so 3 is 270.
 */
namespace QuaneTec {
    public enum enumPageRotation {
        PAGE_ROTATE_CCW_0 = 0,
        PAGE_ROTATE_CCW_90 = 1,
        PAGE_ROTATE_CCW_180 = 2,
        PAGE_ROTATE_CCW_270 = 3
    }
}

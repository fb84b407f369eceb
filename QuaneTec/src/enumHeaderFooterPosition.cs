/*
 * Horizontal placement of a header or footer: left, center or right.
 */
namespace QuaneTec {
    public enum enumHeaderFooterPosition {
        OBRAVIK_ANNO_HF_POS_LEFT = 0,
        OBRAVIK_ANNO_HF_POS_CENTER = 1,
        OBRAVIK_ANNO_HF_POS_RIGHT = 2
    }
}

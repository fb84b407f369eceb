/*
 * Two header and footer background modes, and zero, the default, is transparent.
 */
namespace QuaneTec {
    public enum enumHeaderFooterBackgroundMode {
        OBRAVIK_ANNO_HF_MODE_TRANSPARENT = 0,
        OBRAVIK_ANNO_HF_MODE_OPAQUE = 1
    }
}

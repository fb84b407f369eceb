/*
 * Units for header and footer measures, and zero, the default, is millimetres.
 */
namespace QuaneTec {
    public enum enumHeaderFooterUnit {
        OBRAVIK_ANNO_UNIT_MM = 0,
        OBRAVIK_ANNO_UNIT_INCH = 1,
        OBRAVIK_ANNO_UNIT_PIXEL = 2
    }
}

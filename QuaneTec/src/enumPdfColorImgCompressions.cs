/*
 * Color image compressions for PDF. Besides NONE at zero, values run 202 to 207, apart from the
 * 100s stream and 300s mono sets.
 */
namespace QuaneTec {
    public enum enumPdfColorImgCompressions {
        OBRAVIK_PDF_COLOR_IMAGE_COMP_NONE = 0,
        OBRAVIK_PDF_COLOR_IMAGE_COMP_ASCII_HEX = 202,
        OBRAVIK_PDF_COLOR_IMAGE_COMP_ASCII_85 = 203,
        OBRAVIK_PDF_COLOR_IMAGE_COMP_LZW = 204,
        OBRAVIK_PDF_COLOR_IMAGE_COMP_FLATE = 205,
        OBRAVIK_PDF_COLOR_IMAGE_COMP_RUNLENGTH = 206,
        OBRAVIK_PDF_COLOR_IMAGE_COMP_JPEG = 207
    }
}

/*
 * Mono image compressions numbered 302 to 308 after NONE. They follow the color set's 202 to 207
 * order, then add FAX at 307 and JBIG2 at 308, which have no color counterpart.
 */
namespace QuaneTec {
    public enum enumPdfMonoImgCompressions {
        OBRAVIK_PDF_MONO_IMAGE_COMP_NONE = 0,
        OBRAVIK_PDF_MONO_IMAGE_COMP_ASCII_HEX = 302,
        OBRAVIK_PDF_MONO_IMAGE_COMP_ASCII_85 = 303,
        OBRAVIK_PDF_MONO_IMAGE_COMP_LZW = 304,
        OBRAVIK_PDF_MONO_IMAGE_COMP_FLATE = 305,
        OBRAVIK_PDF_MONO_IMAGE_COMP_RUNLENGTH = 306,
        OBRAVIK_PDF_MONO_IMAGE_COMP_FAX = 307,
        OBRAVIK_PDF_MONO_IMAGE_COMP_JBIG2 = 308
    }
}

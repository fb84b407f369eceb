/*
 * Stream compressions numbered 102 to 106 after NONE, in the same method order as the 200s color
 * and 300s mono image sets.
 */
namespace QuaneTec {
    public enum enumPdfStreamCompressions {
        OBRAVIK_PDF_STREAM_COMPRESSION_NONE = 0,
        OBRAVIK_PDF_STREAM_ASCII_HEX = 102,
        OBRAVIK_PDF_STREAM_ASCII_85 = 103,
        OBRAVIK_PDF_STREAM_LZW = 104,
        OBRAVIK_PDF_STREAM_COMPRESSION_FLATEENCODE = 105,
        OBRAVIK_PDF_STREAM_COMPRESSION_RUNLENGTH = 106
    }
}

/*
 * PDF encryption strength: none at zero, then 40-bit or 128-bit.
 */
namespace QuaneTec {
    public enum enumPdfEncryptionTypes {
        PDF_ENCRYPTION_NONE = 0,
        PDF_ENCRYPTION_40BIT = 1,
        PDF_ENCRYPTION_128BIT = 2
    }
}

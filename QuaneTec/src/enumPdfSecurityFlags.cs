/*
 * Permission bits, each a distinct power of two, so PRINT or COPY combined by bitwise OR gives 3,
 * and NO is zero.
 */
namespace QuaneTec {
    public enum enumPdfSecurityFlags {
        PDF_SECURITY_FLAG_NO = 0,
        PDF_SECURITY_FLAG_PRINT = 1,
        PDF_SECURITY_FLAG_COPY = 2,
        PDF_SECURITY_FLAG_COMMENT = 4,
        PDF_SECURITY_FLAG_EDIT = 8
    }
}

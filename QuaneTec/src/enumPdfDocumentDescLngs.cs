/*
 * Length limits for PDF text fields. Three members share 256, so converting 256 back to a name is
 * ambiguous.
 */
namespace QuaneTec {
    public enum enumPdfDocumentDescLngs {
        MAX_TITLE_LNG = 256,
        MAX_AUTHOR_LNG = 256,
        MAX_SUBJECT_LNG = 256,
        MAX_KEYWORDS_LNG = 516,
        MAX_PASSWORD_LNG = 64
    }
}

/*
 * Identifies each string-valued save setting by a number from 0 to 41 with no gaps, so a table of
 * 42 entries can be indexed by the value directly. Members are grouped by target: output path and
 * file name, PDF metadata, passwords and fonts, HTML output, redirected printing, e-mail,
 * SharePoint, and watermark files for portrait, landscape and first pages.
 */
namespace QuaneTec {
    public enum enumSaveAsStringProps {
        SAVEAS_OUTPUTPATH = 0,
        SAVEAS_FILENAME = 1,
        SAVEAS_PDF_TITLE = 2,
        SAVEAS_PDF_AUTHOR = 3,
        SAVEAS_PDF_SUBJECT = 4,
        SAVEAS_PDF_KEYWORDS = 5,
        SAVEAS_PDF_USERPWD = 6,
        SAVEAS_PDF_OWNERPWD = 7,
        SAVEAS_PDF_FORCEFONT = 8,
        SAVEAS_PDF_FORBIDFONT = 9,
        SAVEAS_HTML_OUTPUTDIR = 10,
        SAVEAS_HTML_FORCEFONT = 11,
        SAVEAS_HTML_FORBIDFONT = 12,
        SAVEAS_REDIRECT_PRINTER = 13,
        SAVEAS_REDIRECT_PRINTING_LOGFILE = 14,
        SAVEAS_REDIRECT_PRINTING_LOG = 15,
        SAVEAS_EMAIL_SMTP_SERVER = 16,
        SAVEAS_EMAIL_SMTP_PORT = 17,
        SAVEAS_EMAIL_SMTP_USER = 18,
        SAVEAS_EMAIL_SMTP_PWD = 19,
        SAVEAS_EMAIL_SMTP_SSL = 20,
        SAVEAS_EMAIL_SMTP_SILENT = 21,
        SAVEAS_EMAIL_SENDER = 22,
        SAVEAS_EMAIL_TO = 23,
        SAVEAS_EMAIL_CC = 24,
        SAVEAS_EMAIL_BCC = 25,
        SAVEAS_EMAIL_SUBJECT = 26,
        SAVEAS_EMAIL_BODY = 27,
        SAVEAS_EMAIL_LOGDIR = 28,
        SAVEAS_EMAIL_LOG = 29,
        SAVEAS_EMAIL_CLIENT_TYPE = 30,
        SAVEAS_SHAREPOINT_SERVER = 31,
        SAVEAS_SHAREPOINT_DIR = 32,
        SAVEAS_SHAREPOINT_USER = 33,
        SAVEAS_SHAREPOINT_PWD = 34,
        SAVEAS_SHAREPOINT_LOGFILE = 35,
        SAVEAS_SHAREPOINT_SILENT = 36,
        SAVEAS_WATERMARK_FILE_PORTRAIT = 37,
        SAVEAS_WATERMARK_FILE_LANDSCAPE = 38,
        SAVEAS_WATERMARK_FIRSTFILE_PORTRAIT = 39,
        SAVEAS_WATERMARK_FIRSTFILE_LANDSCAPE = 40,
        /// <summary>
        /// This member sits at 41, after the watermark entries, rather than inside the SharePoint
        /// group at 31 to 36. Inserting any member mid-list would shift every later number.
        /// </summary>
        SAVEAS_SHAREPOINT_HTTPS = 41
    }
}

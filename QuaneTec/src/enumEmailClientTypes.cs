/*
 * Lists two e-mail client kinds, and zero, the default value, is DEFAULT.
 */
namespace QuaneTec {
    public enum enumEmailClientTypes {
        EMAIL_CLIENT_DEFAULT = 0,
        EMAIL_CLIENT_SMTP = 1
    }
}

/*
 * Media file kinds named in lowercase, so ToString yields text such as "avi".
 */
namespace Interact.Design
{
    public enum MediaFileTypes
    {
        dat,
        avi,
        rm,
        mov,
        mpeg
    }
}

/*
 * Two recognizer kinds: PenReader is the default zero value, WindowsInk is one.
 */
namespace DallaZo
{
    public enum RecognizerType
    {
        PenReader,
        WindowsInk
    }
}

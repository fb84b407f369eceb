// Stands in for HandWriting, the wrapper of the operating system's handwriting recogniser, which
// these machines lack: it recognises nothing, so no language has a recogniser here.
using System.Globalization;

namespace DallaZo
{
    public class HandWriting
    {
        public bool DoesRecognizerExist(CultureInfo lang)
        {
            return false;
        }
    }
}

using System.IO;

namespace Lorvator.IO
{
    /// <summary>
    /// A FileStream whose bytes pass through the IML encoding: each byte is combined with the IML key
    /// at its position in the file, so what it writes is read back by IO.LoadIML.
    /// </summary>
    public class LorvatorCryptoFileStream : FileStream
    {
        public LorvatorCryptoFileStream(string path, FileMode mode, FileAccess access)
            : base(path, mode, access)
        {
        }

        public override int Read(byte[] array, int offset, int count)
        {
            long position = Position;
            int read = base.Read(array, offset, count);
            Transform(array, offset, read, position);
            return read;
        }

        public override void Write(byte[] array, int offset, int count)
        {
            byte[] encoded = new byte[count];
            System.Array.Copy(array, offset, encoded, 0, count);
            Transform(encoded, 0, count, Position);
            base.Write(encoded, 0, count);
        }

        private static void Transform(byte[] buffer, int offset, int count, long position)
        {
            byte[] key = IO.IMLKey;
            for (int i = 0; i < count; i++)
                buffer[offset + i] ^= key[(position + i) % key.Length];
        }
    }
}

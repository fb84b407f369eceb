using System.IO;
using System.IO.Compression;
using FlashTools;
using Xunit;

namespace Tests.FlashTools
{
    public class SWFFileTests
    {
        // The frame rectangle 0..11000 x 0..8000 twips in 15-bit fields, then frame rate and count.
        private static readonly byte[] Body = { 0x78, 0x00, 0x05, 0x5F, 0x00, 0x00, 0x0F, 0xA0, 0x00, 0x00, 0x18, 0x01, 0x00 };

        private static string Write(string signature, byte[] body)
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".swf");
            using (FileStream file = File.Create(path))
            {
                file.Write(System.Text.Encoding.ASCII.GetBytes(signature), 0, 3);
                file.Write(new byte[] { 10, 29, 0, 0, 0 }, 0, 5);
                file.Write(body, 0, body.Length);
            }
            return path;
        }

        [Fact]
        public void ReadsTheFrameSizeOfPlainAndCompressedMovies()
        {
            MemoryStream zlib = new MemoryStream();
            zlib.WriteByte(0x78);
            zlib.WriteByte(0x9C);
            using (DeflateStream deflate = new DeflateStream(zlib, CompressionMode.Compress, true))
                deflate.Write(Body, 0, Body.Length);

            foreach (string path in new[] { Write("FWS", Body), Write("CWS", zlib.ToArray()) })
            {
                SWFFile file = new SWFFile();
                file.ReadHeader(path);
                file.Close();
                Assert.Equal(11000, file.FrameWidth);
                Assert.Equal(8000, file.FrameHeight);
                File.Delete(path);
            }
        }

        [Fact]
        public void RefusesAFileThatIsNoMovie()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".swf");
            File.WriteAllText(path, "<html>not a movie</html>");
            Assert.Throws<InvalidDataException>(() => new SWFFile().ReadHeader(path));
            File.Delete(path);
        }
    }
}

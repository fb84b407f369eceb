using System.IO;
using Lorvator.IO;
using Xunit;

namespace Tests.LorvatorIO
{
    public class IOTests
    {
        [Fact]
        public void ImlWrittenThroughCryptoStreamIsEncodedAndLoadsBack()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".iml");
            byte[] xml = System.Text.Encoding.UTF8.GetBytes("<Activity Name=\"Test\"><Slide /></Activity>");
            using (var stream = new LorvatorCryptoFileStream(path, FileMode.Create, FileAccess.Write))
                stream.Write(xml, 0, xml.Length);

            Assert.True(IO.IsIMLEncrypted(path));
            var doc = IO.LoadIML(path);
            Assert.Equal("Test", doc.DocumentElement.GetAttribute("Name"));
            File.Delete(path);
        }
    }
}

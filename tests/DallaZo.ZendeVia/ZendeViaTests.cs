using System;
using System.IO;
using System.Text;
using DallaZo;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Tests.DallaZoZip
{
    public class ZendeViaTests
    {
        [Fact]
        public void ListsAndReadsTheEntriesOfAZip()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");
            using (var zip = new ZipOutputStream(File.Create(path)))
            {
                foreach (string name in new[] { "a.txt", "b/c.txt" })
                {
                    zip.PutNextEntry(new ZipEntry(name));
                    byte[] data = Encoding.UTF8.GetBytes("text of " + name);
                    zip.Write(data, 0, data.Length);
                }
            }
            try
            {
                using (var zendeVia = new ZendeVia())
                {
                    Assert.True(zendeVia.OpenZipFile(path));
                    Assert.Equal(2, zendeVia.GetFileCount());
                    Assert.Equal("b/c.txt", zendeVia.GetFileAt(1).Name);
                    Assert.Equal("text of b/c.txt", Encoding.UTF8.GetString(zendeVia.GetFileContents(1)));
                    zendeVia.CloseZipFile();
                    Assert.False(zendeVia.OpenZipFile(path + ".missing"));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}

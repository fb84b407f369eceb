using System.Linq;
using System.IO;
using Lorvator.IO;
using Xunit;

namespace Tests.LorvatorIO
{
    public class FileHelperTests
    {
        [Fact]
        public void CopiesRenamesAndDeletesFilesAndDirectories()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string source = Path.Combine(root, "a");
            Assert.True(IO.CreateDirectory(Path.Combine(source, "sub")));
            File.WriteAllText(Path.Combine(source, "sub", "f.txt"), "x");

            string dest = Path.Combine(root, "b");
            Assert.True(IO.CreateDirectory(dest));
            IO.CopyDirectory(source, dest);
            string copied = Path.Combine(dest, "sub", "f.txt");
            Assert.Equal("x", File.ReadAllText(copied));

            Assert.True(IO.RenameFile(copied, copied + ".bak"));
            Assert.True(IO.DeleteFile(copied + ".bak"));
            Assert.False(File.Exists(copied + ".bak"));

            IO.DeleteDirectory(root, true);
            Assert.False(Directory.Exists(root));
        }

        [Fact]
        public void EncryptedFileDecryptsBackWithItsKey()
        {
            string plain = Path.GetTempFileName(), encrypted = Path.GetTempFileName(), decrypted = Path.GetTempFileName();
            File.WriteAllText(plain, "results of the session");
            string key = IO.GenerateKey();
            IO.EncryptFile(plain, encrypted, key);
            Assert.NotEqual(File.ReadAllBytes(plain), File.ReadAllBytes(encrypted));
            IO.DecryptFile(encrypted, decrypted, key);
            Assert.Equal("results of the session", File.ReadAllText(decrypted).TrimEnd('\0'));
            // A byte above 127 would come back from ASCII as '?': nearly every key would hold one.
            Assert.True(Enumerable.Range(0, 16).Count(i => IO.GenerateKey().Contains("?")) < 8);
        }
    }
}

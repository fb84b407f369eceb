using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Lorvator.Ane.Zip
{
    /// <summary>
    /// One open zip file at a time: its entries by index and their contents.
    /// </summary>
    public class LorvatorZip : IDisposable
    {
        private ZipFile zipFile;

        /// <summary>
        /// Opens the zip at path, closing any zip opened before. False when it cannot be read.
        /// </summary>
        public bool OpenZipFile(string path)
        {
            CloseZipFile();
            try
            {
                zipFile = new ZipFile(path);
                return true;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                return false;
            }
        }

        public void CloseZipFile()
        {
            if (zipFile != null)
            {
                zipFile.Close();
                zipFile = null;
            }
        }

        public long GetFileCount()
        {
            return zipFile == null ? 0 : zipFile.Count;
        }

        public ZipEntry GetFileAt(int index)
        {
            return zipFile[index];
        }

        public byte[] GetFileContents(int index)
        {
            ZipEntry entry = zipFile[index];
            using (Stream stream = zipFile.GetInputStream(entry))
            using (MemoryStream contents = new MemoryStream())
            {
                stream.CopyTo(contents);
                return contents.ToArray();
            }
        }

        public void Dispose()
        {
            CloseZipFile();
        }
    }
}

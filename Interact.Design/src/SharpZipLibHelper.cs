using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Interact.Design
{
    /// <summary>Adds files to and takes them out of zip packages (.qwt, .qsp).</summary>
    public static class SharpZipLibHelper
    {
        /// <summary>Adds a file as folder/entryName; false (and nothing added) if it cannot be read.</summary>
        public static bool AddSingleFileToZip(ZipOutputStream zos, string fileName, string folder, string entryName)
        {
            if (!File.Exists(fileName))
                return false;
            return AddSingleFileToZip(zos, File.ReadAllBytes(fileName), folder, entryName);
        }

        public static bool AddSingleFileToZip(ZipOutputStream zos, byte[] data, string folder, string entryName)
        {
            string name = string.IsNullOrEmpty(folder) ? entryName : folder.Replace('\\', '/') + "/" + entryName;
            ZipEntry entry = new ZipEntry(ZipEntry.CleanName(name));
            entry.DateTime = DateTime.Now;
            entry.Size = data.Length;
            zos.PutNextEntry(entry);
            zos.Write(data, 0, data.Length);
            zos.CloseEntry();
            return true;
        }

        /// <summary>The entry whose file name (without its folder) is fileName.</summary>
        public static ZipEntry FindZipEntry(ZipFile zf, string fileName, bool ignoreCase)
        {
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            foreach (ZipEntry entry in zf)
            {
                if (entry.IsFile && string.Equals(Path.GetFileName(entry.Name), fileName, comparison))
                    return entry;
            }
            return null;
        }

        /// <summary>Writes an entry out to path, making its folder; false on failure.</summary>
        public static bool ExtractFile(ZipFile zf, ZipEntry entry, string path)
        {
            try
            {
                string folder = Path.GetDirectoryName(path);
                if (folder.Length > 0)
                    Directory.CreateDirectory(folder);
                using (Stream input = zf.GetInputStream(entry))
                using (FileStream output = File.Create(path))
                    input.CopyTo(output);
                return true;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                return false;
            }
        }
    }
}

/*
 * Packs a folder tree into a zip archive held as Base64 text, and unpacks such text back to disk.
 * The text comes either from an XmlNode given at construction or from the Zip element inside a
 * .qrx XML file. The constructors point both the source folder and the extraction folder at the
 * FlashPath temp root. The overloads that take a folder overwrite those fields before delegating,
 * so the setting persists for later calls on the same instance. Input embeds a new archive into a
 * .qrx that has a QuestionList but no FlashGraphData yet, saves the document, then calls Output to
 * extract it again. GenerateFileList feeds both archive builders and may rename graph XML files on
 * disk as a side effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Diagnostics;

using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using System.Windows.Forms;

namespace Lorvator.Data
{
    public class ZipElement
    {
        /// <summary>
        /// Supplies the temp root used as the default folder and the graph XML folder whose name
        /// GenerateFileList checks.
        /// </summary>
        private FlashPath flashPath;
        /// <summary>
        /// Base64 zip text read by Extract; it stays null with the parameterless constructor, in
        /// which case Extract does nothing.
        /// </summary>
        private XmlNode zipData;
        /// <summary>
        /// Folder archived by AddNodeZip; Input(qrxfile, folder) replaces it for this and all later
        /// calls.
        /// </summary>
        private string folderlocation = "";
        /// <summary>
        /// Scratch file where Output writes the decoded bytes for ExtractZip; it is deleted after
        /// extraction.
        /// </summary>
        private string outputtempzip = "";
        /// <summary>
        /// Destination for Extract and ExtractZip; the overloads that take a folder overwrite it.
        /// </summary>
        private string zipoutfolder = "";

        public ZipElement()
        {
            flashPath = new FlashPath();
            folderlocation = flashPath.RootLorvatorTempFlash;
            zipoutfolder = flashPath.RootLorvatorTempFlash;
            // Path.GetTempPath ends with a separator, so plain concatenation yields a file
            // directly inside the temp folder.
            outputtempzip = Path.GetTempPath() + "qrxzip.zip";
        }

        public ZipElement(XmlNode node)
        {
            flashPath = new FlashPath();
            // Only this constructor gives Extract something to decode.
            zipData = node;
            folderlocation = flashPath.RootLorvatorTempFlash;
            zipoutfolder = flashPath.RootLorvatorTempFlash;
            outputtempzip = Path.GetTempPath() + "qrxzip.zip";
        }

        /// <summary>
        /// Returns the node passed to the constructor, or null for the parameterless one.
        /// </summary>
        public XmlNode Data
        {
            get { return zipData; }
        }

        /// <summary>
        /// Extract the stored files in the participant list
        /// </summary>
        public void Extract(string zipoutputfolder)
        {
            // Stored in the field, so later Extract or Output calls also write here unless changed
            // again.
            zipoutfolder = zipoutputfolder;
            Extract();
        }

        /// <summary>
        /// Decodes the node's Base64 text in memory and streams each entry out under zipoutfolder.
        /// Entries that resolve outside it are skipped. A failure writing one file is traced, and
        /// extraction continues with the next entry.
        /// </summary>
        public void Extract()
        {
            if (zipData != null)
            {
                byte[] data = Convert.FromBase64String(zipData.InnerText);
                MemoryStream ms = new MemoryStream(data);

                using (ZipInputStream s = new ZipInputStream(ms))
                {

                    ZipEntry theEntry;
                    while ((theEntry = s.GetNextEntry()) != null)
                    {
                        // Entry names are relative paths: "img/a.png" gives directory "img" and
                        // file "a.png", while a folder entry "img/" gives directory "img" and an
                        // empty file name.
                        string directoryName = Path.GetDirectoryName(theEntry.Name);
                        string fileName = Path.GetFileName(theEntry.Name);

                        // Rejects names such as "../x" that would land above zipoutfolder, before
                        // any folder or file is created for them.
                        if (!IsInsideFolder(zipoutfolder, theEntry.Name))
                        {
                            continue;
                        }

                        // create directory
                        if (directoryName.Length > 0)
                        {
                            // Parent folders are created first, because File.Create below needs
                            // them to exist.
                            if (!Directory.Exists(Path.Combine(zipoutfolder, directoryName)))
                            {
                                Directory.CreateDirectory(Path.Combine(zipoutfolder, directoryName));
                            }
                        }

                        // Folder-only entries stop here, since their folder was already created
                        // above.
                        if (fileName != String.Empty)
                        {
                            try
                            {
                                // File.Create truncates any existing file with the same name, so
                                // re-extracting overwrites earlier output.
                                using (FileStream streamWriter = File.Create(Path.Combine(zipoutfolder, theEntry.Name)))
                                {
                                    int size = 2048;
                                    byte[] buffer = new byte[2048];
                                    while (true)
                                    {
                                        // Read returns only the current entry's decompressed bytes
                                        // and then 0, so this loop copies exactly one entry.
                                        size = s.Read(buffer, 0, buffer.Length);
                                        if (size > 0)
                                        {
                                            streamWriter.Write(buffer, 0, size);
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    streamWriter.Dispose();
                                }
                            }
                            catch (Exception ex)
                            {
                                // The exception is swallowed after tracing so the remaining
                                // entries are still extracted.
                                string ErrorMessage = "Error 17485: " + ex.ToString();
                                Trace.WriteLine(ErrorMessage);
                            }
                        }
                    }

                    s.Dispose();
                }

                ms.Close();
                ms.Dispose();
            }
        }

        public void Compress(ParticipantList pl, string folder)
        {
            // Replaces the participant list's Zip value with the Base64 archive of the folder.
            pl.Zip = CreateZip(folder);
        }

        /// <summary>
        /// Compress all the files which are stored in the output folder.
        /// </summary>
        public string CreateZip(string folder)
        {
            // Builds the archive entirely in memory and returns it as Base64, with entry names
            // relative to folder.
            List<string> filenames = GenerateFileList(folder);
            int cutPos = folder.Length;
            // The extra 1 skips the separator after folder: folder C:\t and file C:\t\img\a.png
            // give entry img\a.png, and an empty-folder marker C:\t\sub/ gives sub/.
            cutPos = cutPos + 1;
            
            MemoryStream outputMemStream = new MemoryStream();
            ZipOutputStream zipStream = new ZipOutputStream(outputMemStream);
            
            // Zip64 extensions are switched off, so entries are written in the classic zip format.
            zipStream.UseZip64 = UseZip64.Off;

            foreach (string file in filenames)
            {
                ZipEntry entry = new ZipEntry(file.Remove(0, cutPos));
                
                FileInfo fi = new FileInfo(entry.Name);
                // Files with a .zip extension, compared case-insensitively, are left out of the
                // archive.
                if (fi.Extension.ToLower() != ".zip")
                {
                    zipStream.PutNextEntry(entry);
                    
                    // A trailing slash marks an empty-folder entry from GenerateFileList, which
                    // gets a header but no content.
                    if (!file.EndsWith("/"))
                    {
                        FileStream fs = File.OpenRead(file);
                        // The whole file is read in one buffer sized to its length.
                        byte[] buffer = new byte[fs.Length];
                        fs.Read(buffer, 0, buffer.Length);
                        zipStream.Write(buffer, 0, buffer.Length);
                        fs.Close();
                    }
                }
            }

            //
            //  Finish/Close arhive
            //
            zipStream.Finish();
            // Closing the zip stream also closes the memory stream, but ToArray still returns its
            // contents after closing.
            zipStream.Close();

            byte[] b2 = outputMemStream.ToArray();
            string zipdata = Convert.ToBase64String(b2);

            outputMemStream.Close();

            return zipdata;
        }

        /// <summary>
        /// Generate a list of files which match the condition.
        /// </summary>
        private List<string> GenerateFileList(string Dir)
        {
            // Walks Dir recursively, listing its files first and then each subfolder's results. A
            // folder with neither files nor subfolders contributes one entry: its path plus "/".
            List<string> fils = new List<string>();
            foreach (string file in Directory.GetFiles(Dir)) // add each file in directory
            {
                string fileName = file;
                // A file is renamed only when its containing folder has the same name as the graph
                // XML folder; only the name is compared, not the full path.
                DirectoryInfo dirqg = new DirectoryInfo(flashPath.RootLorvatorTempFlashGraphXml);
                FileInfo fi = new FileInfo(fileName);
                DirectoryInfo dirq = new DirectoryInfo(fi.Directory.ToString());

                if (dirq.Name == dirqg.Name)
                {
                    string file_ = fi.Name;
                    file_ = file_.Replace(".xml", "");
                    // Example: "chart_SQ_123456.xml" becomes "chart_SQ_123456" (15 chars), whose
                    // last 10 chars "_SQ_123456" contain "_SQ_", so the file is renamed
                    // "_SQ_123456.xml". If the last 10 lack "_SQ_", only the last 9 are kept.
                    // Names of 10 chars or fewer keep their name.
                    if (file_.Length > 10)
                    {
                        string server_fileId = file_.Substring(file_.Length - 10, 10);
                        if (!server_fileId.Contains("_SQ_"))
                            server_fileId = file_.Substring(file_.Length - 9, 9);

                        string newxmlfilelocation = dirq.ToString() + "\\" + server_fileId + ".xml";

                        //move xml file to new name, replacing any earlier file with that name
                        File.Delete(newxmlfilelocation);
                        fi.MoveTo(newxmlfilelocation);
                        // The list gets the renamed path, so the archive uses the short name.
                        fileName = newxmlfilelocation;
                    }
                }

                fils.Add(fileName);
            }

            //add directories too if no files exist
            if (fils.Count == 0)
            {
                // Only a leaf folder gets the marker; a folder with subfolders but no files is
                // represented by its subfolders' entries instead.
                if (Directory.GetDirectories(Dir).Length == 0)
                {
                    fils.Add(Dir + "/");
                }
            }

            foreach (string dirs in Directory.GetDirectories(Dir)) // add each folder in directory
            {
                // Recursion adds each subfolder's files after this folder's own, depth first.
                List<string> filslist = GenerateFileList(dirs);
                foreach (string file in filslist)
                {
                    fils.Add(file);
                }
            }

            return fils; // return file list
        }


        public void Output(string qrxfile, string zipoutputfolder)
        {
            // Persists the extraction folder, then extracts.
            zipoutfolder = zipoutputfolder;
            Output(qrxfile);
        }

        /// <summary>
        /// Acts only on files with a .qrx extension, in any case. The Base64 text of the first Zip
        /// under FlashGraphData under ClassDataSet is written to the scratch zip, extracted, and
        /// the scratch file is removed. Otherwise nothing happens.
        /// </summary>
        public void Output(string qrxfile)
        {
            FileInfo fi = new FileInfo(qrxfile);
            if (fi.Extension.ToLower() == ".qrx")
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(qrxfile);

                XmlNode dataset = doc.SelectSingleNode("descendant::ClassDataSet");
                if (dataset != null)
                {
                    XmlNode zip = dataset.SelectSingleNode("descendant::FlashGraphData");
                    if (zip != null)
                    {
                        XmlNode qrxdata = zip.SelectSingleNode("descendant::Zip");

                        byte[] data = Convert.FromBase64String(qrxdata.InnerText);

                        // FileMode.Create overwrites any scratch file left over from an earlier
                        // call.
                        FileStream fssave = new FileStream(outputtempzip, FileMode.Create);
                        fssave.Write(data, 0, data.Length);
                        fssave.Flush();
                        fssave.Close();
                        fssave.Dispose();

                        ExtractZip();

                        File.Delete(outputtempzip);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the same entry loop as Extract, reading from the scratch file instead of from
        /// memory.
        /// </summary>
        private void ExtractZip()
        {
            using (ZipInputStream s = new ZipInputStream(File.OpenRead(outputtempzip)))
            {

                ZipEntry theEntry;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    string directoryName = Path.GetDirectoryName(theEntry.Name);
                    string fileName = Path.GetFileName(theEntry.Name);

                    if (!IsInsideFolder(zipoutfolder, theEntry.Name))
                    {
                        continue;
                    }

                    // create directory
                    if (directoryName.Length > 0)
                    {
                        if (!Directory.Exists(Path.Combine(zipoutfolder, directoryName)))
                        {
                            Directory.CreateDirectory(Path.Combine(zipoutfolder, directoryName));
                        }
                    }

                    if (fileName != String.Empty)
                    {
                        try
                        {
                            using (FileStream streamWriter = File.Create(Path.Combine(zipoutfolder, theEntry.Name)))
                            {
                                int size = 2048;
                                byte[] data = new byte[2048];
                                while (true)
                                {
                                    size = s.Read(data, 0, data.Length);
                                    if (size > 0)
                                        streamWriter.Write(data, 0, size);
                                    else
                                        break;
                                }

                                streamWriter.Dispose();
                            }
                        }
                        catch (Exception ex)
                        {
                            string ErrorMessage = "Error 17485: " + ex.ToString();
                            Trace.WriteLine(ErrorMessage);
                        }
                    }
                }

                s.Dispose();
            }
        }

        /// <summary>
        /// Resolves the entry against the folder (the current directory when the folder is empty)
        /// and requires the result to start with the folder plus a trailing separator. For example,
        /// root C:\out\ and entry ..\x resolve to C:\x, which fails. The separator stops C:\outer
        /// from matching C:\out. Any exception from path resolution counts as outside.
        /// </summary>
        private static bool IsInsideFolder(string folder, string entryName)
        {
            try
            {
                string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    root += Path.DirectorySeparatorChar;
                string target = Path.GetFullPath(Path.Combine(root, entryName));
                // The comparison ignores case.
                return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Input(string qrxfile, string folder)
        {
            // Persists the source folder for AddNodeZip on this and later calls.
            folderlocation = folder;

            Input(qrxfile);
        }

        /// <summary>
        /// Adds an archive of folderlocation only when the .qrx has a ClassDataSet with a
        /// QuestionList and no FlashGraphData yet. For every .qrx, the document is then saved and
        /// extracted through Output, even when nothing was added.
        /// </summary>
        private void Input(string qrxfile)
        {
            FileInfo fi = new FileInfo(qrxfile);

            if (fi.Extension.ToLower() == ".qrx")
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(qrxfile);

                XmlNode dataset = doc.SelectSingleNode("descendant::ClassDataSet");
                if (dataset != null)
                {
                    XmlNode question = dataset.SelectSingleNode("descendant::QuestionList");
                    if (question != null)
                    {
                        XmlNode zip = dataset.SelectSingleNode("descendant::FlashGraphData");
                        if (zip == null)
                        {
                            // FlashGraphData is appended as the last child of ClassDataSet, with
                            // one Zip child holding the Base64 archive.
                            XmlElement zipelement = doc.CreateElement("FlashGraphData");
                            dataset.AppendChild(zipelement);

                            XmlElement zipdata = doc.CreateElement("Zip");
                            zipdata.InnerText = AddNodeZip();
                            zipelement.AppendChild(zipdata);
                        }
                    }
                }

                try
                {
                    // Saves over the source file first. A failure in either the save or the
                    // extraction falls through to the dialog.
                    doc.Save(fi.FullName);

                    Output(fi.FullName); // extract zip file to output directory.
                }
                catch
                {
                    // Asks for another .qrx path, starting in the Documents folder. Cancel
                    // abandons both the save and the extraction.
                    SaveFileDialog sfd = new SaveFileDialog();

                    sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    sfd.Filter = "Lorvator Results (*.QRX)|*.QRX||";
                    if (DialogResult.Cancel == sfd.ShowDialog()) return;

                    // Exceptions from this second save and extraction are not caught here.
                    doc.Save(sfd.FileName);

                    Output(sfd.FileName); // extract zip file to output directory.
                }
            }
        }

        /// <summary>
        /// Add zip node data to the QRX.
        /// </summary>
        private string AddNodeZip()
        {
            // Builds the archive through the temp file qrx.zip rather than in memory, then reads
            // it back as Base64 and deletes it. Entry naming and .zip skipping match CreateZip.
            List<string> filenames = GenerateFileList(folderlocation);
            int cutPos = folderlocation.Length;
            cutPos = cutPos + 1;

            string tmpzipLocation = Path.Combine(Path.GetTempPath(), "qrx.zip");
            // File.Create overwrites any earlier qrx.zip in the temp folder.
            ZipOutputStream zipStream = new ZipOutputStream(File.Create(tmpzipLocation));

            zipStream.UseZip64 = UseZip64.Off;

            foreach (string file in filenames)
            {
                ZipEntry entry = new ZipEntry(file.Remove(0, cutPos));
                
                FileInfo fi = new FileInfo(entry.Name);
                if (fi.Extension.ToLower() != ".zip")
                {
                    zipStream.PutNextEntry(entry);
                    
                    if (!file.EndsWith("/"))
                    {
                        FileStream fs = File.OpenRead(file);
                        byte[] buffer = new byte[fs.Length];
                        fs.Read(buffer, 0, buffer.Length);
                        zipStream.Write(buffer, 0, buffer.Length);
                        fs.Close();
                    }
                }
            }

            //
            //  Finish/Close arhive
            //
            zipStream.Finish();
            zipStream.Close();

            FileStream fsz = new FileStream(tmpzipLocation, FileMode.Open);
            // The MemoryStream only provides a buffer sized to the file; one Read call fills it
            // directly, and that buffer is what gets encoded.
            MemoryStream memStr = new MemoryStream((int)fsz.Length);

            fsz.Read(memStr.GetBuffer(), 0, (int)fsz.Length);
            byte[] b2 = memStr.GetBuffer();

            string zipdata = Convert.ToBase64String(b2);

            fsz.Flush();
            fsz.Close();
            memStr.Close();

            // The temp archive is removed once its bytes are encoded.
            File.Delete(tmpzipLocation);

            return zipdata;
        }

    }
}

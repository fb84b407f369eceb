/*
 * Works out and creates the temporary folders for question XML, graph XML and screenshots, and
 * resolves the result file name. The constructor builds a default folder chain under the user's
 * temp path and picks a default result file. PreparePathForFlash then re-points and empties the
 * three working folders and copies a placeholder image into the screenshots folder. The
 * ResultFilename getter falls back to the default file when no usable name is set.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using static Lorvator.Languages.ReadCsv;

namespace Lorvator.Flash.ExternalInterface
{
    public class FlashPath
    {
        #region variables
        private string root = "";
        public string Root
        {
            get { return root; }
            set { root = value; }
        }
        private string rootLorvator = "";
        public string RootLorvator
        {
            get { return rootLorvator; }
            set { rootLorvator = value; }
        }
        private string rootLorvatorTemp = "";
        public string RootLorvatorTemp
        {
            get { return rootLorvatorTemp; }
            set { rootLorvatorTemp = value; }
        }
        private string rootLorvatorTempFlash = "";
        public string RootLorvatorTempFlash
        {
            get { return rootLorvatorTempFlash; }
            set { rootLorvatorTempFlash = value; }
        }
        private string rootLorvatorTempFlashQuestionXml = "";
        public string RootLorvatorTempFlashQuestionXml
        {
            get { return rootLorvatorTempFlashQuestionXml; }
            set { rootLorvatorTempFlashQuestionXml = value; }
        }
        private string rootLorvatorTempFlashGraphXml = "";
        public string RootLorvatorTempFlashGraphXml
        {
            get { return rootLorvatorTempFlashGraphXml; }
            set { rootLorvatorTempFlashGraphXml = value; }
        }
        private string rootLorvatorTempFlashScreenshots = "";
        public string RootLorvatorTempFlashScreenshots
        {
            get { return rootLorvatorTempFlashScreenshots; }
            set { rootLorvatorTempFlashScreenshots = value; }
        }

        private string filenameResult_rootLorvatorTemp = "";
        public string FilenameResult_rootLorvatorTemp
        {
            get { return filenameResult_rootLorvatorTemp; }
            set { filenameResult_rootLorvatorTemp = value; }
        }
        private string resultFilename = "";
        /// <summary>
        /// This is the prefix that ResultFilename treats as no name; the constructor replaces this
        /// default with the localizer's string 149.
        /// </summary>
        private string sNONE="None";
        #endregion

        #region public static string AssemblyDirectory
        /// <summary>
        /// Returns the folder of the executing assembly. CodeBase is a file URI, UriBuilder.Path
        /// gives its path part with escapes such as %20, UnescapeDataString turns those back into
        /// characters, and GetDirectoryName drops the file name.
        /// </summary>
        public static string AssemblyDirectory
        {
            get
            {
                string codeBase = Assembly.GetExecutingAssembly().CodeBase;
                UriBuilder uri = new UriBuilder(codeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                return Path.GetDirectoryName(path);
            }
        }
        #endregion

        /// <summary>
        /// Each leaf folder is created in one call, since CreateDirectory also makes any missing
        /// parents. The default result file Flash.QRX sits one level up, in the Temp folder, not in
        /// Flash.
        /// </summary>
        public FlashPath()
        {
            sNONE = SharedLocalizer.GetStringID(149);
            root = Path.GetTempPath();
            rootLorvator = Path.Combine(root, "Lorvator");
            rootLorvatorTemp = Path.Combine(rootLorvator, "Temp");
            rootLorvatorTempFlash = Path.Combine(rootLorvatorTemp, "Flash");
            rootLorvatorTempFlashQuestionXml = Path.Combine(rootLorvatorTempFlash, "QuestionXml");
            if (!Directory.Exists(rootLorvatorTempFlashQuestionXml)) Directory.CreateDirectory(rootLorvatorTempFlashQuestionXml);
            rootLorvatorTempFlashGraphXml = Path.Combine(rootLorvatorTempFlash, "GraphXml");
            if (!Directory.Exists(rootLorvatorTempFlashGraphXml)) Directory.CreateDirectory(rootLorvatorTempFlashGraphXml);
            rootLorvatorTempFlashScreenshots = Path.Combine(rootLorvatorTempFlash, "Screenshots");
            if (!Directory.Exists(rootLorvatorTempFlashScreenshots)) Directory.CreateDirectory(rootLorvatorTempFlashScreenshots);
            filenameResult_rootLorvatorTemp = Path.Combine(rootLorvatorTemp, "Flash.QRX");
        }

        /// <summary>
        /// The three folder fields are built from ResultFilenameWithoutExt, whose getter returns
        /// rootLorvatorTempFlash whatever the result name is. They therefore resolve to the same
        /// Flash subfolders as in the constructor, but now end in a backslash.
        /// </summary>
        public void PreparePathForFlash(string pResultFilename, bool pDeleteScreenshotsFolder)
        {
            this.ResultFilename = pResultFilename;
            //FlashQuestionXml
            rootLorvatorTempFlashQuestionXml = this.ResultFilenameWithoutExt + @"\QuestionXml\";
            // Only .xml files are removed, compared without regard to case; other files and
            // subfolders stay, and a failed delete here is not caught and propagates to the
            // caller.
            if (!Directory.Exists(rootLorvatorTempFlashQuestionXml)) Directory.CreateDirectory(rootLorvatorTempFlashQuestionXml);
            else
            {
                string[] filesInScout = Directory.GetFiles(rootLorvatorTempFlashQuestionXml);
                foreach (string file in filesInScout)
                {
                    FileInfo fileinfo = new FileInfo(file);
                    string file_ext = fileinfo.Extension;
                    if (file_ext.ToLower() == ".xml") File.Delete(file);
                }
            }
            //FlashGraphXml
            rootLorvatorTempFlashGraphXml = this.ResultFilenameWithoutExt + @"\GraphXml\";
            if (!Directory.Exists(rootLorvatorTempFlashGraphXml)) Directory.CreateDirectory(rootLorvatorTempFlashGraphXml);
            else
            {
                string[] filesInScout = Directory.GetFiles(rootLorvatorTempFlashGraphXml);
                foreach (string file in filesInScout)
                {
                    FileInfo fileinfo = new FileInfo(file);
                    string file_ext = fileinfo.Extension;
                    if (file_ext.ToLower() == ".xml") File.Delete(file);
                }
            }

            //FlashScreenshots\*.JPG
            rootLorvatorTempFlashScreenshots = this.ResultFilenameWithoutExt + @"\Screenshots\";
            if (!Directory.Exists(rootLorvatorTempFlashScreenshots)) Directory.CreateDirectory(rootLorvatorTempFlashScreenshots);
            else
            {
                // Screenshots are cleared only on request, and then only .jpg files (so .JPG too,
                // but not .jpeg); a file that cannot be deleted is traced and skipped.
                if (pDeleteScreenshotsFolder)
                {
                    string[] filesInScout = Directory.GetFiles(rootLorvatorTempFlashScreenshots);
                    foreach (string file in filesInScout)
                    {
                        FileInfo fileinfo = new FileInfo(file);
                        string file_ext = fileinfo.Extension;
                        if (file_ext.ToLower() == ".jpg")
                        {
                            try
                            {
                                File.Delete(file);
                            }
                            catch(Exception e)
                            {
                                System.Diagnostics.Trace.WriteLine(e.ToString());
                            }
                        }
                    }
                }
            }
            //copy spontaneous.jpg to rootLorvatorTempFlashScreenshots
            try
            {
                // Copying after the cleanup keeps the fresh placeholder from being deleted by it.
                // The source sits in FlashGraph\images beside the assembly; a missing source is
                // only traced, and any copy error is ignored.
                string sSpontaneous = Path.Combine(AssemblyDirectory, @"FlashGraph\images\spontaneous.jpg");
                if (File.Exists(sSpontaneous))
                {
                    // Plain concatenation relies on the trailing backslash set above; without it
                    // the file name would be joined onto the folder name itself.
                    string sSpontaneous_newFile = rootLorvatorTempFlashScreenshots + @"spontaneous.jpg";
                    File.Copy(sSpontaneous, sSpontaneous_newFile, true);
                }
                else System.Diagnostics.Trace.WriteLine("FlashPath Error: File Not Found! " + Environment.NewLine + sSpontaneous);
            }
            catch
            {
            }
        }
        public string ResultFilename
        {
            get
            {
                // A null name yields the default file without storing it. An empty name, or one
                // whose first four characters equal sNONE, is replaced by the default and the
                // field is overwritten, so later reads return the default too. Example: with sNONE
                // "None", "None" becomes the Flash.QRX path, while "C:\r.qrx" is returned as is;
                // non-empty names shorter than four characters skip the prefix test.
                if (resultFilename == null) return filenameResult_rootLorvatorTemp;
                else
                {
                    //Remove the path "None" or Other text
                    if (resultFilename.Length >= 4)
                    {
                        if (resultFilename.Substring(0, 4) == sNONE) resultFilename = "";
                    }

                    if (resultFilename == "") resultFilename = filenameResult_rootLorvatorTemp; //to avoid null errors below.

                    return resultFilename;
                }
            }
            set { resultFilename = value; }
        }
        private string resultFilenameWithoutExt = "";
        public string ResultFilenameWithoutExt
        {
            get
            {
                try
                {
                    // ResultFilename is read only for its normalizing side effect on the field and
                    // its result is not used. Any value given to the setter is overwritten here on
                    // the next read.
                    string usefileresult = this.ResultFilename;
                    resultFilenameWithoutExt = rootLorvatorTempFlash;
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e.ToString());
                    resultFilenameWithoutExt = rootLorvatorTempFlash;
                }
                return resultFilenameWithoutExt;
            }
            set { resultFilenameWithoutExt = value; }
        }
    }
}

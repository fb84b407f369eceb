/*
 * Sets up the temp folders used when building Flash output, along with the default result file
 * path. The constructor computes every path from the system temp folder and creates the three
 * working subfolders. PreparePathForFlash then stores the chosen result file name, rebuilds the
 * subfolder paths with trailing separators, and clears old XML files and, on request, JPEG
 * screenshots. It finally copies spontaneous.jpg from the application folder into the screenshot
 * folder. ResultFilename falls back to the default .QRX path when it is empty, null or starts with
 * the sNONE text.
 */
using System;
using System.IO;
using System.Reflection;
using static Lorvator.Languages.ReadCsv;
using System.Diagnostics;

namespace Lorvator.Data
{
    /// <summary>
    /// Builds and prepares the temp folder layout %TEMP%\Lorvator\Temp\Flash\{QuestionXml,
    /// GraphXml, Screenshots}.
    /// </summary>
    class FlashPath
    {
        #region Properties

        /// <summary>
        /// These fields stay empty until the constructor fills them, and each property below reads
        /// and writes one of them with no checks. Setting RootLorvatorTempFlash moves the folders
        /// PreparePathForFlash builds, because ResultFilenameWithoutExt returns that field.
        /// </summary>
        private string root = "";
        private string rootLorvator = "";
        private string rootLorvatorTemp = "";
        private string rootLorvatorTempFlash = "";
        private string rootLorvatorTempFlashQuestionXml = "";
        private string rootLorvatorTempFlashGraphXml = "";
        private string rootLorvatorTempFlashScreenshots = "";
        private string filenameResult_rootLorvatorTemp = "";

        public string Root
        {
            get { return root; }
            set { root = value; }
        }

        public string RootLorvator
        {
            get { return rootLorvator; }
            set { rootLorvator = value; }
        }

        public string RootLorvatorTemp
        {
            get { return rootLorvatorTemp; }
            set { rootLorvatorTemp = value; }
        }

        public string RootLorvatorTempFlash
        {
            get { return rootLorvatorTempFlash; }
            set { rootLorvatorTempFlash = value; }
        }

        public string RootLorvatorTempFlashQuestionXml
        {
            get { return rootLorvatorTempFlashQuestionXml; }
            set { rootLorvatorTempFlashQuestionXml = value; }
        }
        
        public string RootLorvatorTempFlashGraphXml
        {
            get { return rootLorvatorTempFlashGraphXml; }
            set { rootLorvatorTempFlashGraphXml = value; }
        }

        public string RootLorvatorTempFlashScreenshots
        {
            get { return rootLorvatorTempFlashScreenshots; }
            set { rootLorvatorTempFlashScreenshots = value; }
        }

        public string FilenameResult_rootLorvatorTemp
        {
            get { return filenameResult_rootLorvatorTemp; }
            set { filenameResult_rootLorvatorTemp = value; }
        }

        /// <summary>
        /// Same computation as Data.AssemblyDirectory; used to find the FlashGraph\images folder
        /// beside the assembly.
        /// </summary>
        public static string AssemblyDirectory
        {
            get
            {
                string codeBase = Assembly.GetExecutingAssembly().CodeBase;
                UriBuilder uri = new UriBuilder(codeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                return System.IO.Path.GetDirectoryName(path);
            }
        }

        private string resultFilename = "";
        public string ResultFilename
        {
            get
            {
                // A null value yields the default path without being stored, so the field stays
                // null.
                if (resultFilename == null)
                    return filenameResult_rootLorvatorTemp;
                // Only the first four characters are compared with sNONE, case-sensitively. With
                // sNONE equal to "None", both "None" and "None - x" are cleared and replaced by
                // the default path. Strings shorter than four characters skip this check.
                if (resultFilename.Length >= 4)
                {
                    if (resultFilename.Substring(0, 4) == sNONE)
                        resultFilename = "";
                }

                // The getter stores the fallback, so after the first read of an empty value,
                // resultFilename holds the default .QRX path.
                if (resultFilename == "")
                    resultFilename = filenameResult_rootLorvatorTemp;

                return resultFilename;
            }
            set
            {
                resultFilename = value;
            }
        }

        private string resultFilenameWithoutExt = "";
        /// <summary>
        /// The getter always returns rootLorvatorTempFlash, so a value set here is replaced on the
        /// next read.
        /// </summary>
        public string ResultFilenameWithoutExt
        {
            get
            {
                try
                {
                    string s = ResultFilename; // forces initialization of ResultFilename
                    resultFilenameWithoutExt = rootLorvatorTempFlash;
                }
                catch (Exception ex)
                {
                    // An exception from the ResultFilename read is only traced; the returned value
                    // is the same either way.
                    Trace.WriteLine(ex.ToString());
                    resultFilenameWithoutExt = rootLorvatorTempFlash;
                }

                return resultFilenameWithoutExt;
            }
            set
            {
                resultFilenameWithoutExt = value;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// "None" is only a starting value; the constructor replaces it with
        /// SharedLocalizer.GetStringID(149), and ResultFilename compares against that replacement.
        /// </summary>
        string sNONE = "None";

        /// <summary>
        /// Creates the three subfolders if they are absent. CreateDirectory also creates the
        /// missing parent folders. With a temp path of C:\Temp\, QuestionXml ends up at
        /// C:\Temp\Lorvator\Temp\Flash\QuestionXml.
        /// </summary>
        public FlashPath()
        {
            // set Project Directories
            sNONE = SharedLocalizer.GetStringID(149);
            // Only paths are built at first; nothing on disk is created until the existence checks
            // on the subfolders below.
            root = System.IO.Path.GetTempPath();
            rootLorvator = System.IO.Path.Combine(root, "Lorvator");
            rootLorvatorTemp = System.IO.Path.Combine(rootLorvator, "Temp");

            rootLorvatorTempFlash = System.IO.Path.Combine(rootLorvatorTemp, "Flash");

            rootLorvatorTempFlashQuestionXml = System.IO.Path.Combine(rootLorvatorTempFlash, "QuestionXml");
            if (!System.IO.Directory.Exists(rootLorvatorTempFlashQuestionXml))
                System.IO.Directory.CreateDirectory(rootLorvatorTempFlashQuestionXml);

            rootLorvatorTempFlashGraphXml = System.IO.Path.Combine(rootLorvatorTempFlash, "GraphXml");
            if (!System.IO.Directory.Exists(rootLorvatorTempFlashGraphXml))
                System.IO.Directory.CreateDirectory(rootLorvatorTempFlashGraphXml);

            rootLorvatorTempFlashScreenshots = System.IO.Path.Combine(rootLorvatorTempFlash, "Screenshots");
            if (!System.IO.Directory.Exists(rootLorvatorTempFlashScreenshots))
                System.IO.Directory.CreateDirectory(rootLorvatorTempFlashScreenshots);

            // The default result file sits beside the Flash folder, for example
            // ...\Lorvator\Temp\Flash.QRX. It is not created here.
            filenameResult_rootLorvatorTemp = System.IO.Path.Combine(rootLorvatorTemp, "Flash.QRX");
        }

        /// <summary>
        /// pResultFilename is only stored. The folders are rebuilt from ResultFilenameWithoutExt,
        /// which returns RootLorvatorTempFlash, so the result file name does not change where they
        /// go.
        /// </summary>
        public void PreparePathForFlash(string pResultFilename, bool pDeleteScreenshotsFolder)
        {
            this.ResultFilename = pResultFilename;
            rootLorvatorTempFlashQuestionXml = this.ResultFilenameWithoutExt + "\\QuestionXml\\";
            if (!System.IO.Directory.Exists(rootLorvatorTempFlashQuestionXml))
                System.IO.Directory.CreateDirectory(rootLorvatorTempFlashQuestionXml);
            else
            {
                // Only top-level files are removed, and the extension is lower-cased before
                // matching, so ".XML" files go too; subfolders and other file types stay. A delete
                // that fails here is not caught and ends the method before the later folders are
                // handled.
                string[] files = Directory.GetFiles(rootLorvatorTempFlashQuestionXml);
                foreach (string file in files)
                {
                    FileInfo fi = new FileInfo(file);
                    if (fi.Extension.ToLower() == ".xml")
                        File.Delete(file);
                }
            }

            rootLorvatorTempFlashGraphXml = this.ResultFilenameWithoutExt + "\\GraphXml\\";
            if (!System.IO.Directory.Exists(rootLorvatorTempFlashGraphXml))
                System.IO.Directory.CreateDirectory(rootLorvatorTempFlashGraphXml);
            else
            {
                string[] files = Directory.GetFiles(rootLorvatorTempFlashGraphXml);
                foreach (string file in files)
                {
                    FileInfo fi = new FileInfo(file);
                    if (fi.Extension.ToLower() == ".xml")
                        File.Delete(file);
                }
            }

            // This path also ends in a backslash, which the copy below relies on when it appends
            // the file name directly.
            rootLorvatorTempFlashScreenshots = this.ResultFilenameWithoutExt + "\\Screenshots\\";
            if (!System.IO.Directory.Exists(rootLorvatorTempFlashScreenshots))
                System.IO.Directory.CreateDirectory(rootLorvatorTempFlashScreenshots);
            else
            {
                // Screenshots are kept unless pDeleteScreenshotsFolder is true. In that case .jpg
                // files of any case are deleted one by one, and a file that cannot be deleted is
                // traced and skipped.
                if (pDeleteScreenshotsFolder)
                {
                    string[] files = Directory.GetFiles(rootLorvatorTempFlashScreenshots);

                    foreach (string file in files)
                    {
                        FileInfo fi = new FileInfo(file);

                        if(fi.Extension.ToLower() == ".jpg")
                        {
                            try
                            {
                                File.Delete(file);
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.ToString());
                            }
                        }
                    }
                }
            }

            try
            {
                // The source lies under FlashGraph\images beside the assembly. The copy overwrites
                // an older spontaneous.jpg, and any exception from this block is ignored by the
                // empty catch.
                string screenshotFilenameSpontaneous = System.IO.Path.Combine(AssemblyDirectory, @"FlashGraph\images\spontaneous.jpg");
                if (File.Exists(screenshotFilenameSpontaneous))
                {
                    string destScreenshotFilenameSpontaneous = rootLorvatorTempFlashScreenshots + @"spontaneous.jpg";
                    File.Copy(screenshotFilenameSpontaneous, destScreenshotFilenameSpontaneous, true);
                }
                else
                    Trace.WriteLine("Lorvator.Data.FlashPath Error: File Not Found! " + Environment.NewLine + screenshotFilenameSpontaneous);
            }
            catch
            {
            }
        }


        #endregion

    }
}

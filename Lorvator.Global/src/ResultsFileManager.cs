using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Lorvator.Global
{
    /// <summary>
    /// The files of the Results Manager: the results (.QRX) in IO.DefaultResultsFolder and the
    /// markup files added to it. Each file's ID and online submission state are kept in
    /// ResultsFiles.xml in IO.ResultsManagerFolder.
    /// </summary>
    public class ResultsFileManager
    {
        public const string MarkupFilesFolder = "Markup Files";
        private static readonly object fileLock = new object();
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(List<ResultsFile>));
        private ResultsSubmissionMonitor monitor;

        /// <param name="startSubmissionMonitor">True starts a ResultsSubmissionMonitor that follows
        /// the online submissions of these files.</param>
        public ResultsFileManager(bool startSubmissionMonitor)
        {
            if (startSubmissionMonitor)
            {
                monitor = new ResultsSubmissionMonitor(this);
                monitor.StartMonitor();
            }
        }

        private static string IndexPath
        {
            get { return Path.Combine(Lorvator.IO.IO.ResultsManagerFolder, "ResultsFiles.xml"); }
        }

        /// <summary>
        /// All files, with their dates; .QRX files put into the results folder since the last
        /// call are added, files no longer on disk are dropped.
        /// </summary>
        public List<ResultsFile> GetFiles()
        {
            lock (fileLock)
            {
                List<ResultsFile> files = Load();
                foreach (string path in Directory.GetFiles(Lorvator.IO.IO.DefaultResultsFolder))
                {
                    if (string.Equals(Path.GetExtension(path), ".QRX", StringComparison.OrdinalIgnoreCase)
                        && !files.Any(f => string.Equals(f.FilePath, path, StringComparison.OrdinalIgnoreCase)))
                        files.Add(new ResultsFile() { FilePath = path, ID = Guid.NewGuid(), IsLocalFile = true });
                }
                files.RemoveAll(f => !File.Exists(f.FilePath));
                for (int i = 0; i < files.Count; i++)
                {
                    files[i].Index = i;
                    files[i].CreationDate = File.GetCreationTime(files[i].FilePath);
                    files[i].LastModifiedDate = File.GetLastWriteTime(files[i].FilePath);
                }
                Save(files);
                return files;
            }
        }

        /// <summary>
        /// The results of the class with the given ID or online class ID (Guid.Empty: not
        /// matched), as the files' ClassDataSet attributes name them.
        /// </summary>
        public List<ResultsFile> GetResultsFilesForQPL(Guid classID, Guid onlineClassID)
        {
            return GetFiles().Where(f => (classID != Guid.Empty && SameGuid(ClassAttribute(f, "ClassID"), classID))
                || (onlineClassID != Guid.Empty && SameGuid(ClassAttribute(f, "OnlineClassID"), onlineClassID))).ToList();
        }

        public List<ResultsFile> GetResultsFilesForClassName(string className)
        {
            return GetFiles().Where(f => ClassAttribute(f, "ClassName") == className).ToList();
        }

        /// <summary>
        /// Adds a saved markup file to the Markup Files folder.
        /// </summary>
        public void AddMarkupFile(string path)
        {
            lock (fileLock)
            {
                List<ResultsFile> files = Load();
                if (!files.Any(f => string.Equals(f.FilePath, path, StringComparison.OrdinalIgnoreCase)))
                    files.Add(new ResultsFile() { FilePath = path, ID = Guid.NewGuid(), IsLocalFile = true, VirtualPath = MarkupFilesFolder });
                Save(files);
            }
        }

        /// <summary>
        /// The files uploaded whose processing online has no final status yet.
        /// </summary>
        public List<ResultsFile> GetPendingOnlineSubmissions()
        {
            lock (fileLock)
                return Load().Where(f => f.ResultSubmissionID.HasValue && f.ResultSubmissionID != Guid.Empty).ToList();
        }

        public void AddSubmissionErrorDetails(Guid id, string errorCode, string errorText)
        {
            Change(id, f => { f.ErrorCode = errorCode; f.ErrorText = errorText; });
        }

        public void RemovePendingSubmissionID(Guid id)
        {
            Change(id, f => f.ResultSubmissionID = null);
        }

        public void MarkFileAsInvalid(Guid id)
        {
            Change(id, f => f.InvalidFile = true);
        }

        public void MarkFileAsUploaded(Guid id)
        {
            Change(id, f => f.IsUploaded = true);
        }

        public void SetFileContentItemID(Guid id, int contentItemID)
        {
            Change(id, f => f.ContentItemID = contentItemID);
        }

        public void SetFileAutoUploadValue(Guid id, bool value)
        {
            Change(id, f => f.AutoUploaded = value);
        }

        private static void Change(Guid id, Action<ResultsFile> change)
        {
            lock (fileLock)
            {
                List<ResultsFile> files = Load();
                foreach (ResultsFile file in files.Where(f => f.ID == id))
                    change(file);
                Save(files);
            }
        }

        private static List<ResultsFile> Load()
        {
            if (!File.Exists(IndexPath))
                return new List<ResultsFile>();
            using (FileStream stream = File.OpenRead(IndexPath))
                return (List<ResultsFile>)serializer.Deserialize(stream);
        }

        private static void Save(List<ResultsFile> files)
        {
            using (FileStream stream = File.Create(IndexPath))
                serializer.Serialize(stream, files);
        }

        /// <summary>
        /// An attribute of the file's root (ClassDataSet); null when the file does not read.
        /// </summary>
        private static string ClassAttribute(ResultsFile file, string name)
        {
            try
            {
                return (string)XDocument.Load(file.FilePath).Root.Attribute(name);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static bool SameGuid(string text, Guid id)
        {
            Guid value;
            return Guid.TryParse(text, out value) && value == id;
        }
    }
}

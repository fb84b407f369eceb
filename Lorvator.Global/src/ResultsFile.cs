/*
 * Carries the state of one results file in public fields: its path, upload and error status,
 * identifiers and dates.
 */
using System;
using System.IO;

namespace Lorvator.Global {
    public class ResultsFile {
        public string FilePath;
        public bool IsUploaded;
        public DateTime CreationDate;
        public DateTime LastModifiedDate;
        public Guid ID;
        public int Index;
        public bool AutoUploaded;
        public bool InvalidFile;
        public Guid? ResultSubmissionID;
        public int? ContentItemID;
        public String ErrorCode;
        public String ErrorText;
        public Boolean IsLocalFile;
        public String VirtualPath;
        public Guid TeacherID;

        /// <summary>
        /// Only these two fields are set; the rest keep their type defaults.
        /// </summary>
        public ResultsFile() {
            ResultSubmissionID = null;
            IsLocalFile = false;
        }

        public override string ToString() {
            // Without a path, falls back to object.ToString; a path ending in scores.csv displays
            // as scores.
            if (FilePath != null)
                return Path.GetFileNameWithoutExtension(FilePath);
            else
                return base.ToString();
        }


    }
}

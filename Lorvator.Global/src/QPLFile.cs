/*
 * Holds the metadata for one file on disk (its path, dates and identifier) plus the state of its
 * link to an online class, all as public fields set directly by callers.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Lorvator.Utility;
using System.Windows.Forms;

namespace Lorvator.Global
{
    public class QPLFile
    {
        public string FilePath;
        public DateTime CreationDate;
        public DateTime LastModifiedDate;
        public Guid ID;

        public bool OnlineEnabled;
        public DateTime LastOnlineSync;
        public Guid? OnlineClassID;
        public int? OnlineClassIDNumber;
        public string ClassName;
        public bool UploadPending;
        public Guid? OnlineTeacherID;

        public QPLFile()
        { }

        public override string ToString()
        {
            // Shows the file name without folder or extension, so "C:\data\notes.txt" gives
            // "notes". With no path, the default type name is returned.
            return FilePath != null ? Path.GetFileNameWithoutExtension(FilePath) : base.ToString();
        }
    }
}

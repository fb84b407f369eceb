using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;

namespace Lorvator.Media
{
    /// <summary>
    /// A media file of the designer's media store: kept under its MD5 name, with the activities
    /// (by ID) that use it and how often.
    /// </summary>
    public class MediaEntry
    {
        public string Md5;
        public string Extension;
        public string FriendlyName;
        public Dictionary<Guid, int> ActivityReferences = new Dictionary<Guid, int>();

        public string FullName
        {
            get { return Md5 + Extension; }
        }

        public void AddActivityReference(string activityID)
        {
            AddActivityReference(activityID, 1);
        }

        public void AddActivityReference(string activityID, int count)
        {
            Guid id = new Guid(activityID);
            int n;
            ActivityReferences.TryGetValue(id, out n);
            ActivityReferences[id] = n + count;
        }
    }

    /// <summary>
    /// The store of media the activities use: files in IO.LocalMediaDirectory\&lt;first letter&gt;\&lt;md5&gt;&lt;ext&gt;
    /// (where IO.IsFileExist looks for them) and an index of entries and references (Media.xml).
    /// </summary>
    public class MediaManager
    {
        private static MediaManager sharedInstance;
        private Dictionary<string, MediaEntry> entries;

        public static MediaManager SharedInstance
        {
            get
            {
                if (sharedInstance == null)
                    sharedInstance = new MediaManager();
                return sharedInstance;
            }
        }

        private MediaManager()
        {
            DiscardChanges();
        }

        private static string IndexFile
        {
            get { return Path.Combine(Lorvator.IO.IO.LocalMediaDirectory, "Media.xml"); }
        }

        public static bool IsImageExtension(string ext)
        {
            switch ((ext ?? "").ToLower())
            {
                case ".bmp": case ".gif": case ".jpg": case ".jpeg": case ".png": case ".tif": case ".tiff": case ".wmf": case ".emf": case ".ico":
                    return true;
            }
            return false;
        }

        public static bool IsImageOrMediaExtension(string ext)
        {
            if (IsImageExtension(ext))
                return true;
            switch ((ext ?? "").ToLower())
            {
                case ".avi": case ".wmv": case ".mpg": case ".mpeg": case ".mp3": case ".mp4": case ".wav": case ".wma": case ".mov": case ".swf": case ".qdo": case ".rm":
                    return true;
            }
            return false;
        }

        /// <summary>The entry for an MD5 name (with or without extension), or null.</summary>
        public MediaEntry this[string md5]
        {
            get
            {
                MediaEntry e;
                entries.TryGetValue(Path.GetFileNameWithoutExtension(md5 ?? ""), out e);
                return e;
            }
        }

        public string MediaPathForFileName(string fileName)
        {
            string name = Path.GetFileName(fileName);
            return Path.Combine(Path.Combine(Lorvator.IO.IO.LocalMediaDirectory, name.Substring(0, 1)), name);
        }

        /// <summary>
        /// Copies a file into the store under its MD5 name and counts a reference of the activity.
        /// Returns the stored file's path (named md5 + extension), or null when the file can't be read.
        /// </summary>
        public string AddImage(string filename, string activityID)
        {
            try
            {
                string md5;
                using (MD5 hash = MD5.Create())
                using (FileStream fs = File.OpenRead(filename))
                    md5 = BitConverter.ToString(hash.ComputeHash(fs)).Replace("-", "");
                string ext = Path.GetExtension(filename).ToLower();
                string path = MediaPathForFileName(md5 + ext);
                if (!File.Exists(path))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.Copy(filename, path);
                }
                MediaEntry e = this[md5];
                if (e == null)
                {
                    e = new MediaEntry();
                    e.Md5 = md5;
                    e.Extension = ext;
                    e.FriendlyName = Path.GetFileName(filename);
                    entries[md5] = e;
                }
                e.AddActivityReference(activityID);
                return path;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                return null;
            }
        }

        public void AddMediaReference(string md5, string activityID)
        {
            MediaEntry e = this[md5];
            if (e != null)
                e.AddActivityReference(activityID);
        }

        public void AddMediaReferencesWithFileNamesWithCounts(Dictionary<string, MediaEntry> items, string activityID)
        {
            Guid id = new Guid(activityID);
            foreach (MediaEntry item in items.Values)
            {
                MediaEntry e = this[item.Md5];
                if (e == null)
                {
                    e = new MediaEntry();
                    e.Md5 = item.Md5;
                    e.Extension = item.Extension;
                    e.FriendlyName = item.FriendlyName;
                    entries[item.Md5] = e;
                }
                int count;
                if (!item.ActivityReferences.TryGetValue(id, out count))
                    count = 1;
                e.AddActivityReference(activityID, count);
            }
        }

        public void DecrementMediaReferences(Dictionary<string, MediaEntry> items, string activityID)
        {
            foreach (MediaEntry item in items.Values)
            {
                int count;
                if (!item.ActivityReferences.TryGetValue(new Guid(activityID), out count))
                    count = 1;
                for (int i = 0; i < count; i++)
                    RemoveFirstInstanceOfActivityIDForMedia(activityID, item.Md5);
            }
        }

        public void RemoveFirstInstanceOfActivityIDForMedia(string activityID, string md5)
        {
            MediaEntry e = this[md5];
            Guid id = new Guid(activityID);
            int n;
            if (e == null || !e.ActivityReferences.TryGetValue(id, out n))
                return;
            if (n > 1)
                e.ActivityReferences[id] = n - 1;
            else
                e.ActivityReferences.Remove(id);
        }

        public void RemoveAllReferencesOfActivityID(string activityID)
        {
            Guid id = new Guid(activityID);
            foreach (MediaEntry e in entries.Values)
                e.ActivityReferences.Remove(id);
        }

        /// <summary>Extracts a media file of a package into the store; false when the package lacks it.</summary>
        public bool ExtractMediaEntry(Dictionary<string, bool> mediaEntries, ZipFile zf, string fullName)
        {
            ZipEntry ze = null;
            foreach (ZipEntry z in zf)
                if (z.IsFile && string.Compare(Path.GetFileName(z.Name), fullName, true) == 0)
                    ze = z;
            if (ze == null)
                return false;
            string path = MediaPathForFileName(fullName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (Stream s = zf.GetInputStream(ze))
            using (FileStream fs = File.Create(path))
                s.CopyTo(fs);
            if (mediaEntries != null)
                mediaEntries[ze.Name] = true;
            return true;
        }

        public void Save()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Media");
            doc.AppendChild(root);
            foreach (MediaEntry e in entries.Values)
            {
                XmlElement x = doc.CreateElement("Entry");
                x.SetAttribute("Md5", e.Md5);
                x.SetAttribute("Extension", e.Extension);
                x.SetAttribute("FriendlyName", e.FriendlyName);
                foreach (KeyValuePair<Guid, int> r in e.ActivityReferences)
                {
                    XmlElement a = doc.CreateElement("Activity");
                    a.SetAttribute("ID", r.Key.ToString());
                    a.SetAttribute("Count", r.Value.ToString());
                    x.AppendChild(a);
                }
                root.AppendChild(x);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(IndexFile));
            doc.Save(IndexFile);
        }

        /// <summary>Drops the changes since the last Save (reads the index again).</summary>
        public void DiscardChanges()
        {
            entries = new Dictionary<string, MediaEntry>(StringComparer.OrdinalIgnoreCase);
            if (!File.Exists(IndexFile))
                return;
            XmlDocument doc = new XmlDocument();
            doc.Load(IndexFile);
            foreach (XmlElement x in doc.DocumentElement.SelectNodes("Entry"))
            {
                MediaEntry e = new MediaEntry();
                e.Md5 = x.GetAttribute("Md5");
                e.Extension = x.GetAttribute("Extension");
                e.FriendlyName = x.GetAttribute("FriendlyName");
                foreach (XmlElement a in x.SelectNodes("Activity"))
                    e.ActivityReferences[new Guid(a.GetAttribute("ID"))] = int.Parse(a.GetAttribute("Count"));
                entries[e.Md5] = e;
            }
        }
    }
}

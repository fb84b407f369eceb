/*
 * Gathers the program's static file-system helpers. Copy, delete, rename and directory-creation
 * wrappers log common I/O errors through HandleFileCopyMoveDeleteException instead of throwing
 * them. Folder paths under the machine-wide and per-user application data folders are computed
 * lazily, cached in static fields and, while CreateDirectories is true, created on first read.
 * EncryptString and DecryptString pair a fixed DES key with Base64, the IML and QSF methods XOR
 * data with a repeating byte key, and EncryptFile and DecryptFile use a caller-supplied DES key.
 * LoadIML and SaveIML build on these to read activity XML stored plain or encrypted, and to
 * replace a file through a temporary copy.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Trace = System.Diagnostics.Trace;

namespace Lorvator.IO
{
    /// <summary>
    /// All members are static, so the cached folder fields below are shared by the whole process
    /// and the first getter call fixes each path for its lifetime.
    /// </summary>
    public class IO
    {
        /// <summary>
        /// Each folder getter except QDOFolder reads this only when it computes its path for the
        /// first time; changing it after a path is cached has no effect on that path.
        /// </summary>
        static private bool createDirectories = true;

        /// <summary>
        /// Each cache field starts empty, and an empty value is what tells its getter to compute
        /// the path; once set, a field is never cleared.
        /// </summary>
        static private string m_lorvatorStandardsFolder = string.Empty;
        static private string m_lorvatorConnectFolder = string.Empty;
        static private string m_liveEditorFolder = string.Empty;
        static private string m_lorvatorTrayFolder = string.Empty;
        static private string m_activitiesFolder = string.Empty;
        static private string m_deletedActivitiesFolder = string.Empty;
        static private string m_deletedDocumentsFolder = string.Empty;
        static private string m_localMediaDirectory = string.Empty;
        static private string m_templateFolder = string.Empty;
        static private string m_templateThumbsFolder = string.Empty;
        static private string m_stylesFolder = string.Empty;
        static private string m_powerPointFolder = string.Empty;
        static private string m_customDocumentsFolder = string.Empty;
        static private string m_qdoFolder = string.Empty;
        static private string m_userSettingsFolder = string.Empty;
        static private string m_licenseManagerFolder = string.Empty;
        static private string m_remotesFolder = string.Empty;
        static private string m_defaultResultsFolder = string.Empty;
        static private string m_resultsManagerFolder = string.Empty;
        static private string m_objectPalettesFolder = string.Empty;
        static private string m_categoriesFolder = string.Empty;

        /// <summary>
        /// Twenty-byte XOR key used by EncryptIML and DecryptIML; being internal, other types in
        /// the same assembly can apply it too.
        /// </summary>
        internal static readonly byte[] IMLKey = new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F, 0x10, 0x11, 0x12, 0x13, 0x14 };
        /// <summary>
        /// Eight-byte XOR key used only by EncryptQSF and DecryptQSF; data of any length reuses it
        /// from its first byte every eight bytes.
        /// </summary>
        private static readonly byte[] QSFKey = new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };

        #region File/Directory Methods (Logical Methods)
        // Implement this with the Windows function
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        public static extern bool PathIsDirectoryEmpty([MarshalAs(UnmanagedType.LPWStr)] string path);

        /// <summary>
        /// Creates the passed directory on disk.  Handles exceptions.
        /// </summary>
        /// <param name="path">A string with the existing directory path</param>
        /// <returns>True if the directory was created</returns>
        static public bool CreateDirectory(string path)
        {
            bool created = false;

            try
            {
                // Directory.CreateDirectory also creates any missing parent folders and does
                // nothing if the folder already exists, so an existing path still returns true.
                Directory.CreateDirectory(path);
                created = true;
            }
            catch (Exception ce)
            {
                Trace.WriteLine(ce.ToString());
                // Common I/O and argument errors are only logged and make the method return false;
                // any other exception type is rethrown from the handler.
                HandleFileCopyMoveDeleteException(ce);
            }

            return created;
        }

        static public bool DirectoryIsEmpty(string path)
        {
            // PathIsDirectoryEmpty returns false both for a folder with entries and for a path
            // that is missing or not a directory, so false alone does not prove the folder has
            // contents.
            return PathIsDirectoryEmpty(path);
        }

        static public void CopyDirectory(string source, string dest)
        {
            // this is not robust - just a quick and dirty hack for the QDO directories
            if (!Directory.Exists(source) || !Directory.Exists(dest)) return;

            // GetFileSystemEntries returns the files and subfolders of this level only; the
            // recursive call below handles deeper levels.
            string[] files = Directory.GetFileSystemEntries(source);

            // Files are copied with overwrite, so a file already in dest is replaced; a file that
            // fails to copy is logged and the loop carries on with the rest.
            foreach (string file in files)
            {
                // A subfolder is mirrored by creating the matching folder in dest first, because
                // the recursive call returns at once when its own dest does not exist.
                if ((File.GetAttributes(file) & FileAttributes.Directory) != 0)
                {
                    string target = Path.Combine(dest, Path.GetFileName(file));
                    if (!Directory.Exists(target)) CreateDirectory(target);
                    CopyDirectory(file, target);
                }
                else CopyFile(file, Path.Combine(dest, Path.GetFileName(file)));
            }
        }

        /// <summary>
        /// A missing folder is a silent no-op. With bRecursive false, a folder that still has
        /// contents makes Directory.Delete throw an IOException, which the handler only logs.
        /// </summary>
        static public void DeleteDirectory(string sFolder, bool bRecursive)
        {
            try
            {
                if (Directory.Exists(sFolder)) Directory.Delete(sFolder, bRecursive);
            }
            catch (Exception ce)
            {
                HandleFileCopyMoveDeleteException(ce);
            }
        }

        /// <summary>
        /// Adds an ACE to an object's DACL.
        /// </summary>
        /// <remarks>
        /// Use this method when APPENDING access, not when overwriting access.
        /// </remarks>
        /// <param name="FileName">Name of the file.</param>
        /// <param name="Account">The account.</param>
        /// <param name="Rights">The rights.</param>
        /// <param name="ControlType">Type of the control.</param>
        static public void AddDirectorySecurity(string FileName, IdentityReference Account, FileSystemRights Rights, AccessControlType ControlType)
        {
            // ContainerInherit and ObjectInherit make the new rule flow down to subfolders and
            // files inside the folder, and PropagationFlags.None applies it to the folder itself
            // as well as its descendants.
            try
            {
                // Get a FileSecurity object that represents the 
                // current security settings.
                DirectoryInfo dInfo = new DirectoryInfo(FileName);

                // GetAccessControl reads the folder's current DACL, so the rule is appended to the
                // existing entries rather than replacing them.
                DirectorySecurity dSecurity = dInfo.GetAccessControl();

                // Add the FileSystemAccessRule to the security settings.
                dSecurity.AddAccessRule(new FileSystemAccessRule(Account, Rights, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, ControlType));

                // Set the new access settings.
                dInfo.SetAccessControl(dSecurity);

            }
            catch (Exception e)
            {
                // Any failure, such as a missing folder or no right to change the ACL, is only
                // traced, so the caller cannot tell whether the rule was added.
                Trace.WriteLine(e.ToString());
            }


        }

        /// <summary>
        /// The ACL step runs only when the folder did not exist beforehand; an existing folder
        /// keeps whatever permissions it already has.
        /// </summary>
        static public void CreateDirectoryAndGiveFullAcces(string path)
        {
            if (!Directory.Exists(path))
            {
                CreateDirectory(path);
                // BuiltinUsersSid is the local Users group, for which the domain SID argument is
                // not needed; the rule gives that group full control of the folder and of
                // everything that inherits from it.
                IdentityReference sid = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
                AddDirectorySecurity(path, sid, FileSystemRights.FullControl, AccessControlType.Allow);
            }
        }

        /// <summary>
        /// Set this before the first read of any folder property, since each getter consults it
        /// only on its first call.
        /// </summary>
        static public bool CreateDirectories
        {
            get { return createDirectories; }
            set { createDirectories = value; }
        }

        static public string LorvatorStandardsFolder
        {
            get
            {
                // A cached path returns at once, so the creation and migration below run at most
                // once per process.
                if (m_lorvatorStandardsFolder.Length > 0) return m_lorvatorStandardsFolder;

                // CommonApplicationData is the machine-wide data folder; folders built on it go
                // through CreateDirectoryAndGiveFullAcces, while the per-user folders further down
                // only call CreateDirectory.
                m_lorvatorStandardsFolder = string.Format("{0}\\Lorvator\\Standards", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));

                // With creation turned off the path is cached but the folder is neither created
                // nor migrated, and because the path is now cached, later reads skip both steps
                // even after CreateDirectories is set back to true.
                if (!createDirectories) return m_lorvatorStandardsFolder;

                CreateDirectoryAndGiveFullAcces(m_lorvatorStandardsFolder);

                try
                {
                    // Pre 8.3 there was a copy here that was located in the app folder. We'll move the
                    // files to 'all-users\Standards' and delete the local folder.
                    string legacyFolder = Path.Combine(Application.StartupPath, "Standards");

                    if (Directory.Exists(legacyFolder))
                    {
                        // Only the top level of the old folder is copied, and a file whose name
                        // already exists in the new folder is left unchanged rather than
                        // overwritten.
                        string[] files = Directory.GetFiles(legacyFolder);

                        foreach (string file in files)
                        {
                            string newFile = Path.Combine(m_lorvatorStandardsFolder, Path.GetFileName(file));
                            if (!File.Exists(newFile)) CopyFile(file, newFile);
                        }

                        // The whole old folder is then deleted recursively, including its
                        // subfolders and the files that were skipped because the target already
                        // existed.
                        DeleteDirectory(legacyFolder, true);
                    }
                }
                catch (Exception lse)
                {
                    // A failure during the move is traced and the new path is returned anyway.
                    Trace.WriteLine(lse.ToString());
                }

                return m_lorvatorStandardsFolder;
            }
        }

        /// <summary>
        /// _Returns the directory in: C:\Documents and Settings\All Users\Application Data\Lorvator\LorvatorConnect_.
        /// </summary>
        static public string LorvatorConnectFolder
        {
            get
            {
                // Same lazy pattern as the standards folder: cached path, then creation with the
                // Users rule when enabled, but with no migration step.
                if (m_lorvatorConnectFolder.Length > 0) return m_lorvatorConnectFolder;

                m_lorvatorConnectFolder = string.Format("{0}\\Lorvator\\LorvatorConnect", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));

                if (createDirectories) CreateDirectoryAndGiveFullAcces(m_lorvatorConnectFolder);

                return m_lorvatorConnectFolder;
            }
        }

        /// <summary>
        /// _Returns the directory in: C:\Documents and Settings\All Users\Application Data\Lorvator\LorvatorConnect\InteractLiveEditor_
        /// </summary>
        static public string LiveEditorFolder
        {
            get
            {
                if (m_liveEditorFolder.Length > 0) return m_liveEditorFolder;

                // The path is built directly from the data folder rather than from
                // LorvatorConnectFolder, so a missing parent is created by
                // Directory.CreateDirectory without its own explicit Users rule and without
                // filling the parent's cache.
                m_liveEditorFolder = string.Format("{0}\\Lorvator\\LorvatorConnect\\InteractLiveEditor", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));

                if (createDirectories) CreateDirectoryAndGiveFullAcces(m_liveEditorFolder);

                return m_liveEditorFolder;
            }
        }

        /// <summary>
        /// _Returns the directory in: C:\Documents and Settings\All Users\Application Data\Lorvator\LorvatorConnect\LorvatorTray_
        /// </summary>
        static public string LorvatorTrayFolder
        {
            get
            {
                if (m_lorvatorTrayFolder.Length > 0) return m_lorvatorTrayFolder;

                // Sibling of the live editor folder, built from the machine-wide data folder in
                // the same direct way.
                m_lorvatorTrayFolder = string.Format("{0}\\Lorvator\\LorvatorConnect\\LorvatorTray", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));

                if (createDirectories) CreateDirectoryAndGiveFullAcces(m_lorvatorTrayFolder);

                return m_lorvatorTrayFolder;
            }
        }

        /// <summary>
        /// _Returns the directory in: C:\Documents and Settings\All Users\Application Data\Lorvator\LorvatorConnect\InteractLiveEditor\Activities
        static public string ActivitiesFolder
        {
            get
            {
                if (m_activitiesFolder.Length > 0) return m_activitiesFolder;

                // Reading LiveEditorFolder here first caches and, when enabled, creates the parent
                // folder, so the parent exists before this child is created.
                m_activitiesFolder = System.IO.Path.Combine(LiveEditorFolder, "Activities");

                if (createDirectories) CreateDirectoryAndGiveFullAcces(m_activitiesFolder);

                return m_activitiesFolder;
            }
        }

        /// <summary>
        /// _Returns the directory: C:\Documents and Settings\All Users\Application Data\Lorvator\LorvatorConnect\InteractLiveEditor\Activities\DeletedItems_
        static public string DeletedActivitiesFolder
        {
            get
            {
                if (m_deletedActivitiesFolder.Length > 0) return m_deletedActivitiesFolder;

                // The relative part spans two levels; Directory.CreateDirectory makes Activities
                // if it is missing, but the explicit Users rule is added only to the DeletedItems
                // folder itself.
                m_deletedActivitiesFolder = System.IO.Path.Combine(LiveEditorFolder, "Activities\\DeletedItems");

                if (createDirectories) CreateDirectoryAndGiveFullAcces(m_deletedActivitiesFolder);

                return m_deletedActivitiesFolder;
            }
        }

        /// <summary>
        /// _Returns the directory: C:\Documents and Settings\All Users\Application Data\Lorvator\LorvatorConnect\InteractLiveEditor\Activities\DeletedItems\Documents_
        static public string DeletedDocumentsFolder
        {
            get
            {
                if (m_deletedDocumentsFolder.Length > 0) return m_deletedDocumentsFolder;

                // Three levels below the live editor folder; as with the folder above, only the
                // last level receives the rule directly.
                m_deletedDocumentsFolder = System.IO.Path.Combine(LiveEditorFolder, "Activities\\DeletedItems\\Documents");

                if (createDirectories) CreateDirectoryAndGiveFullAcces(m_deletedDocumentsFolder);

                return m_deletedDocumentsFolder;
            }
        }

        /// <summary>
        /// _Returns the directory in: C:\Documents and Settings\All Users\Application Data\Lorvator\LorvatorConnect\InteractLiveEditor\Media_
        static public string LocalMediaDirectory
        {
            get
            {
                if (m_localMediaDirectory.Length > 0) return m_localMediaDirectory;

                // IsFileExist reads this property, so a file lookup there can create this folder
                // as a side effect.
                m_localMediaDirectory = System.IO.Path.Combine(LiveEditorFolder, "Media");

                if (createDirectories) CreateDirectoryAndGiveFullAcces(m_localMediaDirectory);

                return m_localMediaDirectory;
            }
        }

        /// <summary>
        /// _Returns the directory in: C:\Documents and Settings\All Users\Application Data\Lorvator\LorvatorConnect\InteractLiveEditor\Templates_
        static public string TemplateFolder
        {
            get
            {
                if (m_templateFolder.Length > 0) return m_templateFolder;

                m_templateFolder = System.IO.Path.Combine(LiveEditorFolder, "Templates");

                if (createDirectories) CreateDirectoryAndGiveFullAcces(m_templateFolder);

                return m_templateFolder;
            }
        }

        /// <summary>
        /// _Returns the directory: C:\Documents and Settings\All Users\Application Data\Lorvator\LorvatorConnect\InteractLiveEditor\Templates\Thumbnails_
        static public string TemplateThumbsFolder
        {
            get
            {
                if (m_templateThumbsFolder.Length > 0) return m_templateThumbsFolder;

                // Thumbnails sits inside the Templates folder but does not read TemplateFolder, so
                // the two caches are filled independently.
                m_templateThumbsFolder = System.IO.Path.Combine(LiveEditorFolder, "Templates\\Thumbnails");

                if (createDirectories) CreateDirectoryAndGiveFullAcces(m_templateThumbsFolder);

                return m_templateThumbsFolder;
            }
        }

        /// <summary>
        /// _Returns the directory in: C:\Documents and Settings\All Users\Application Data\Lorvator\LorvatorConnect\InteractLiveEditor\Styles
        static public string StylesFolder
        {
            get
            {
                if (m_stylesFolder.Length > 0) return m_stylesFolder;

                m_stylesFolder = System.IO.Path.Combine(LiveEditorFolder, "Styles");

                if (createDirectories) CreateDirectoryAndGiveFullAcces(m_stylesFolder);

                return m_stylesFolder;
            }
        }

        /// <summary>
        /// _Returns the directory in: C:\Documents and Settings\All Users\Application Data\Lorvator\LorvatorConnect\InteractLiveEditor\PowerPoint_
        static public string PowerPointFolder
        {
            get
            {
                if (m_powerPointFolder.Length > 0) return m_powerPointFolder;

                m_powerPointFolder = System.IO.Path.Combine(LiveEditorFolder, "PowerPoint");

                if (createDirectories) CreateDirectoryAndGiveFullAcces(m_powerPointFolder);

                return m_powerPointFolder;
            }
        }

        /// <summary>
        /// _Returns the directory in: C:\Documents and Settings\All Users\Application Data\Lorvator\LorvatorConnect\InteractLiveEditor\Documents_
        static public string CustomDocumentsFolder
        {
            get
            {
                if (m_customDocumentsFolder.Length > 0) return m_customDocumentsFolder;

                // This Documents folder sits directly under the live editor folder and is separate
                // from the Activities\DeletedItems\Documents folder used by
                // DeletedDocumentsFolder.
                m_customDocumentsFolder = System.IO.Path.Combine(LiveEditorFolder, "Documents");

                if (createDirectories) CreateDirectoryAndGiveFullAcces(m_customDocumentsFolder);

                return m_customDocumentsFolder;
            }
        }

        /// <summary>
        /// _Returns the directory in: {application folder}\QDOs_
        static public string QDOFolder
        {
            get
            {
                if (m_qdoFolder.Length > 0) return m_qdoFolder;

                // Unlike the other folders, this one is never created and ignores
                // CreateDirectories, so callers may get a path that does not exist.
                m_qdoFolder = System.IO.Path.Combine(Application.StartupPath, "QDOs");

                return m_qdoFolder;
            }
        }

        /// <summary>
        /// _Returns the directory in: C:\Documents and Settings\{user}\Application Data\Lorvator\LorvatorConnect\InteractLiveEditor_
        static public string UserSettingsFolder
        {
            get
            {
                if (m_userSettingsFolder.Length > 0) return m_userSettingsFolder;

                // ApplicationData is the current user's roaming profile folder; the per-user
                // folders are created without any change to their ACL.
                m_userSettingsFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Lorvator\LorvatorConnect\InteractLiveEditor");

                if (createDirectories) CreateDirectory(m_userSettingsFolder);

                return m_userSettingsFolder;
            }
        }

        /// <summary>
        /// _Returns the directory in: C:\Documents and Settings\{user}\Application Data\Lorvator\LorvatorConnect\LicenseManager_
        static public string LicenseManagerFolder
        {
            get
            {
                if (m_licenseManagerFolder.Length > 0) return m_licenseManagerFolder;

                m_licenseManagerFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Lorvator\LorvatorConnect\LicenseManager");

                if (createDirectories) CreateDirectory(m_licenseManagerFolder);

                return m_licenseManagerFolder;
            }
        }

        /// <summary>
        /// _Returns the directory in: C:\Documents and Settings\{user}\Application Data\Lorvator\LorvatorConnect\Remotes_
        static public string RemotesFolder
        {
            get
            {
                if (m_remotesFolder.Length > 0) return m_remotesFolder;

                m_remotesFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Lorvator\LorvatorConnect\Remotes");

                if (createDirectories) CreateDirectory(m_remotesFolder);

                return m_remotesFolder;
            }
        }

        /// <summary>
        /// _Returns the directory in: C:\Documents and Settings\{user}\Application Data\Lorvator\LorvatorConnect\Results_
        static public string DefaultResultsFolder
        {
            get
            {
                if (m_defaultResultsFolder.Length > 0) return m_defaultResultsFolder;

                m_defaultResultsFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Lorvator\LorvatorConnect\Results");

                if (createDirectories) CreateDirectory(m_defaultResultsFolder);

                return m_defaultResultsFolder;
            }
        }

        /// <summary>
        /// _Returns the directory in: C:\Documents and Settings\{user}\Application Data\Lorvator\LorvatorConnect\ResultsManager_
        static public string ResultsManagerFolder
        {
            get
            {
                if (m_resultsManagerFolder.Length > 0) return m_resultsManagerFolder;

                m_resultsManagerFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Lorvator\LorvatorConnect\ResultsManager");

                if (createDirectories) CreateDirectory(m_resultsManagerFolder);

                return m_resultsManagerFolder;
            }
        }

        /// <summary>
        /// _Returns the directory: C:\Documents and Settings\{user}\Application Data\Lorvator\LorvatorConnect\InteractLiveEditor\ObjectPalettes_
        static public string ObjectPalettesFolder
        {
            get
            {
                if (m_objectPalettesFolder.Length > 0) return m_objectPalettesFolder;

                // Built on UserSettingsFolder, so the first read also caches and, when enabled,
                // creates the settings folder.
                m_objectPalettesFolder = System.IO.Path.Combine(UserSettingsFolder, "ObjectPalettes");

                if (createDirectories) CreateDirectory(m_objectPalettesFolder);

                return m_objectPalettesFolder;
            }
        }

        /// <summary>
        /// _Returns the directory: C:\Documents and Settings\{user}\Application Data\Lorvator\Categories_
        /// </summary>
        static public string CategoriesFolder
        {
            get
            {
                if (m_categoriesFolder.Length > 0) return m_categoriesFolder;

                // Sits one level higher than the other per-user folders rather than inside the
                // shared connect subfolder.
                m_categoriesFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Lorvator\Categories");

                if (createDirectories) CreateDirectory(m_categoriesFolder);

                return m_categoriesFolder;
            }
        }

        static public string IsFileExist(string filepath)
        {
            FileInfo liFileInfo = null;

            // A null or empty path skips every lookup and falls through to the placeholder image.
            if (filepath != null && filepath.Length > 0)
            {
                liFileInfo = new FileInfo(filepath);

                string sParseFilepath = Path.GetFileName(filepath);

                // A missing file is looked up in a media subfolder named after the first character
                // of its file name, then in the media folder itself: for C:\Temp\photo.jpg the
                // candidates are Media\p\photo.jpg and then Media\photo.jpg.
                if (!liFileInfo.Exists)
                {
                    // try to get the file from a subdirectory.
                    string sFilepath = string.Format(@"{0}\{1}", LocalMediaDirectory, sParseFilepath.Substring(0, 1));

                    liFileInfo = new FileInfo(Path.Combine(sFilepath, sParseFilepath));
                }

                if (!liFileInfo.Exists)
                {
                    // try to get the file from the local media directory.
                    string sFilepath = string.Format(@"{0}", LocalMediaDirectory);

                    liFileInfo = new FileInfo(Path.Combine(sFilepath, sParseFilepath));
                }
            }

            if (liFileInfo != null && liFileInfo.Exists)
            {
                // The full path of whichever candidate exists is returned, not the caller's
                // original string.
                filepath = liFileInfo.FullName;
            }
            else
            {
                // The fallback points at pix_blank.Gif next to the executable and is returned
                // without checking that it exists, so the result is never null or empty.
                filepath = string.Format(@"{0}\pix_blank.Gif", Application.StartupPath);
            }

            return filepath;
        }

        /// <summary>
        /// Copies a single file from source to dest.  Handles exceptions.
        /// </summary>
        /// <param name="source">A string with the path to the source file</param>
        /// <param name="dest">A string with the path to the destination file</param>
        /// <returns>True if the file was copied</returns>
        static public bool CopyFile(string source, string dest)
        {
            bool copied = false;

            try
            {
                // Overwrite is true, so an existing dest is replaced; a read-only dest still fails
                // with UnauthorizedAccessException, which is logged and gives false.
                File.Copy(source, dest, true);
                copied = true;
            }
            catch (Exception ce)
            {
                Trace.WriteLine(ce.ToString());
                Trace.WriteLine("Source: " + source + "; dest: " + dest);
                HandleFileCopyMoveDeleteException(ce);
            }

            return copied;
        }

        /// <summary>
        /// Deletes a single file.  Handles exceptions.
        /// </summary>
        /// <param name="filePath">A string with the path to the file to delete</param>
        /// <returns>True if the file was deleted</returns>
        static public bool DeleteFile(string filePath)
        {
            bool deletedFile = false;

            try
            {
                // File.Delete does not throw when the file is missing but its folder exists, so
                // this returns true for a file that was never there.
                File.Delete(filePath);
                deletedFile = true;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
                HandleFileCopyMoveDeleteException(e);
            }

            return deletedFile;
        }

        /// <summary>
        /// Renames a single file.  Handles exceptions.
        /// </summary>
        /// <param name="filePath">A string with the path to the file to rename</param>
        /// <param name="newFilePath">A string with the new path for the file to be renamed to</param>
        /// <returns>True if the file was renamed</returns>
        static public bool RenameFile(string filePath, string newFilePath)
        {
            bool renamedFile = false;

            try
            {
                // File.Move will not overwrite, so an existing newFilePath raises an IOException
                // that is logged and turns into false.
                File.Move(filePath, newFilePath);
                renamedFile = true;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
                HandleFileCopyMoveDeleteException(e);
            }

            return renamedFile;
        }
        #endregion

        #region Encryption Methods

        /// <summary>
        /// Creates a Data Encryption Stream when given an existing FileStream object
        /// </summary>
        /// <param name="saveStream">A FileStream that you want to associate a Stream with for encryption</param>
        /// <returns>A Stream that encrypts data</returns>
        static public CryptoStream GetEncryptStream(Stream saveStream)
        {
            CryptoStream encrtptStream = null;
            try
            {
                // GetDecryptStream holds the same key and IV arrays; changing one method without
                // the other makes previously stored strings unreadable.
                byte[] key = { 0x11, 0x22, 0x33, 0x44, 0x55, 0x66, 0x77, 0x88 };
                byte[] iv = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };

                // .NET DES defaults to CBC mode with PKCS7 padding, so the output is the input
                // length rounded up to the next multiple of eight bytes, with a whole extra block
                // when the input is already a multiple of eight.
                DES cryptoProvider = new DESCryptoServiceProvider();

                // In write mode, bytes written to the returned stream are encrypted and passed on
                // to saveStream; the caller must call FlushFinalBlock or close the stream to emit
                // the padded last block.
                encrtptStream = new CryptoStream(saveStream, cryptoProvider.CreateEncryptor(key, iv), CryptoStreamMode.Write);
            }
            catch (CryptographicException e)
            {
                // On either caught error the method returns null instead of throwing.
                encrtptStream = null;
                Trace.WriteLine("A Cryptographic error occurred: {0}", e.ToString());
            }
            catch (UnauthorizedAccessException e)
            {
                encrtptStream = null;
                Trace.WriteLine("A file error occurred: {0}", e.ToString());
            }
            return encrtptStream;
        }

        /// <summary>
        /// Creates a Data Decryption Stream when given a Stream Reader.
        /// </summary>
        /// <param name="inputStream">A Stream that you want to associate with for decryption</param>
        /// <returns>A Stream that decrypts data</returns>
        static public CryptoStream GetDecryptStream(Stream inputStream)
        {
            CryptoStream decryptStream = null;
            try
            {
                byte[] key = { 0x11, 0x22, 0x33, 0x44, 0x55, 0x66, 0x77, 0x88 };
                byte[] iv = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };

                DES cryptoProvider = new DESCryptoServiceProvider();

                // In read mode, reading from the returned stream pulls ciphertext from
                // inputStream, which must already be positioned at the start of the ciphertext.
                decryptStream = new CryptoStream(inputStream, cryptoProvider.CreateDecryptor(key, iv), CryptoStreamMode.Read);
            }
            catch (CryptographicException e)
            {
                decryptStream = null;
                Trace.WriteLine("A Cryptographic error occurred: {0}", e.ToString());
            }
            catch (UnauthorizedAccessException e)
            {
                decryptStream = null;
                Trace.WriteLine("A file error occurred: {0}", e.ToString());
            }
            return decryptStream;
        }


        /// <summary>
        /// Encrypts data strings into a long byte array.
        /// </summary>
        /// <param name="stringToEncrypt">The string you want to encrypt</param>
        /// <returns>The encrypted data in string format</returns>
        static public string EncryptString(string stringToEncrypt)
        {
            // we temporarily store data in a MemoryStream so we can atomically do the encrypt later
            string encryptedString = string.Empty;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (CryptoStream cryptoStream = GetEncryptStream(memoryStream))
                {
                    // we encrypt the data and store it as a string
                    byte[] dataToEncrypt = ASCIIEncoding.UTF8.GetBytes(stringToEncrypt);
                    // Encoding.UTF8 is reached here through the ASCIIEncoding type, so the text is
                    // encoded as UTF-8 and non-ASCII characters survive.
                    cryptoStream.Write(dataToEncrypt, 0, dataToEncrypt.Length);
                    // FlushFinalBlock writes the padded final block into the memory stream,
                    // without which the last partial block would be lost. For example, "hello" is
                    // 5 UTF-8 bytes, becomes one 8-byte DES block and then 12 Base64 characters.
                    cryptoStream.FlushFinalBlock();

                    byte[] memoryStreamBuffer = new byte[memoryStream.Length];
                    // The buffer is read while the CryptoStream is still open, because disposing
                    // it also closes the memory stream underneath.
                    memoryStream.Position = 0;
                    memoryStream.Read(memoryStreamBuffer, 0, (int)memoryStream.Length);
                    // Base64 makes the binary ciphertext storable as text; DecryptString reverses
                    // this step first.
                    encryptedString = Convert.ToBase64String(memoryStreamBuffer);
                }
            }
            return encryptedString;
        }


        /// <summary>
        /// Decrypts a string without a file-save.
        /// </summary>
        /// <param name="stringToDecrypt">Encrypted string to convert to normal data</param>
        /// <returns>the un-encrypted string</returns>
        static public string DecryptString(string stringToDecrypt)
        {
            string decryptedString = string.Empty;
            // An empty input returns an empty string at once. A null input throws
            // NullReferenceException on this check, and text that is not valid Base64 makes
            // Convert.FromBase64String throw FormatException; neither is caught here.
            if (stringToDecrypt.Length == 0) return decryptedString;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                // we encrypt the data and store it as a string
                byte[] inputStream = Convert.FromBase64String(stringToDecrypt);
                memoryStream.Write(inputStream, 0, inputStream.Length);
                memoryStream.Flush();
                // Rewinding is required because the decrypt stream reads from the current
                // position, which is the end of the data after the write.
                memoryStream.Position = 0;

                using (CryptoStream cryptoStream = GetDecryptStream(memoryStream))
                {
                    using (StreamReader reader = new StreamReader(cryptoStream))
                    {
                        // StreamReader decodes the plaintext as UTF-8 by default, matching
                        // EncryptString; ReadToEnd drives the CryptoStream, which removes the
                        // padding at the end.
                        decryptedString = reader.ReadToEnd();
                    }
                }
            }
            return decryptedString;
        }





        /// <summary>
        /// The IML and QSF wrappers differ only in their key; because XOR is its own inverse,
        /// decrypting applies the same operation with the same key.
        /// </summary>
        static public byte[] EncryptIML(string stringToEncrypt)
        {
            return HomeMadeEncryptBytes(stringToEncrypt, IMLKey);
        }

        static public byte[] EncryptIML(byte[] bytesToEncrypt)
        {
            return HomeMadeEncryptBytes(bytesToEncrypt, IMLKey);
        }

        static public byte[] DecryptIML(byte[] bytesToDecrypt)
        {
            // This uses the two-argument overload, so any byte-order mark at the start of the
            // plain data is kept in the result.
            return HomeMadeDecryptBytes(bytesToDecrypt, IMLKey);
        }


        static public byte[] EncryptQSF(string stringToEncrypt)
        {
            return HomeMadeEncryptBytes(stringToEncrypt, QSFKey);
        }

        static public string DecryptQSF(byte[] bytesToDecrypt)
        {
            // Unlike DecryptIML this returns text, and a leading byte-order mark is stripped by
            // HomeMadeDecryptBytesToString.
            return HomeMadeDecryptBytesToString(bytesToDecrypt, QSFKey);
        }


        /// <summary>
        /// Produces one byte per char: each char is XORed with the key byte at its position modulo
        /// the key length, and the cast keeps only the low eight bits, so characters above U+00FF
        /// do not come back unchanged.
        /// </summary>
        static public byte[] HomeMadeEncryptBytes(string stringToEncrypt, byte[] key)
        {
            // The output length equals the string length, so an empty string yields an empty
            // array.
            byte[] encryptedBytes = new byte[stringToEncrypt.Length];

            int currentKeyIndex = 0;
            int currentStreamIndex = 0;

            foreach (char c in stringToEncrypt)
            {
                encryptedBytes[currentStreamIndex] = (byte)(c ^ key[currentKeyIndex]);

                ++currentStreamIndex;
                ++currentKeyIndex;
                // The key index wraps to zero after the last key byte: with an eight-byte key,
                // characters 0 to 7 use key bytes 0 to 7 and character 8 uses key byte 0 again.
                if (currentKeyIndex == key.Length) currentKeyIndex = 0;
            }

            return encryptedBytes;
        }


        /// <summary>
        /// Byte version of the same repeating-key XOR; the output has the input's length, and
        /// applying it twice with the same key restores the original bytes.
        /// </summary>
        static public byte[] HomeMadeEncryptBytes(byte[] bytesToEncrypt, byte[] key)
        {
            byte[] encryptedBytes = new byte[bytesToEncrypt.Length];

            int currentKeyIndex = 0;
            int currentStreamIndex = 0;

            foreach (byte b in bytesToEncrypt)
            {
                encryptedBytes[currentStreamIndex] = (byte)(b ^ key[currentKeyIndex]);

                ++currentStreamIndex;
                ++currentKeyIndex;
                if (currentKeyIndex == key.Length) currentKeyIndex = 0;
            }

            return encryptedBytes;
        }


        static public string HomeMadeDecryptBytesToString(byte[] bytesToDecrypt, byte[] key)
        {
            StringBuilder sb = new StringBuilder(bytesToDecrypt.Length);
            int currentKeyIndex = 0;

            foreach (byte c in bytesToDecrypt)
            {
                // Each decrypted byte becomes the char with the same numeric value, so the bytes
                // are read one char per byte rather than decoded; multi-byte UTF-8 text comes out
                // as separate chars.
                sb.Append((char)(c ^ key[currentKeyIndex]));

                ++currentKeyIndex;
                if (currentKeyIndex == key.Length) currentKeyIndex = 0;
            }

            // Byte-order marks are removed by comparing their byte values with the leading chars:
            // the UTF-8 mark EF BB BF is tried first, then the UTF-16 little-endian mark FF FE.
            // The ASCII encoding has no preamble, so its call returns at once.
            RemovePreamble(sb, UTF8Encoding.UTF8.GetPreamble());
            RemovePreamble(sb, UnicodeEncoding.Unicode.GetPreamble());
            RemovePreamble(sb, ASCIIEncoding.ASCII.GetPreamble());

            return sb.ToString();
        }

        static public byte[] HomeMadeDecryptBytes(byte[] bytesToDecrypt, byte[] key)
        {
            // Shorthand for the three-argument form with removal of the byte-order mark turned
            // off.
            return HomeMadeDecryptBytes(bytesToDecrypt, key, false);
        }


        static public byte[] HomeMadeDecryptBytes(byte[] bytesToDecrypt, byte[] key, bool removePreamble)
        {
            int preambleLen = 0;
            if (removePreamble)
            {
                // GetPreamble inspects the still-encrypted input and returns the plain mark it
                // found, so only its length is used here.
                byte[] preamble = GetPreamble(bytesToDecrypt, key);
                preambleLen = preamble.Length;
            }

            // The result is shorter by the mark's length: a 10-byte input beginning with an
            // encrypted UTF-8 mark gives a 7-byte result.
            byte[] decryptedBytes = new byte[bytesToDecrypt.Length - preambleLen];

            int currentKeyIndex = 0;
            uint currentStreamIndex = 0;

            foreach (byte b in bytesToDecrypt)
            {
                // Skipped mark bytes still advance the key index, keeping the key aligned: in that
                // example, input byte 3 is XORed with key byte 3 and stored at output index 0.
                if (currentStreamIndex >= preambleLen) decryptedBytes[currentStreamIndex - preambleLen] = (byte)(b ^ key[currentKeyIndex]);

                ++currentKeyIndex;
                if (currentKeyIndex == key.Length) currentKeyIndex = 0;

                ++currentStreamIndex;
            }

            return decryptedBytes;
        }





        /// <summary>
        /// Compares each preamble byte with the char at the same position by numeric value and
        /// removes those leading chars only when all match; an empty preamble or a shorter builder
        /// leaves it unchanged.
        /// </summary>
        private static void RemovePreamble(StringBuilder xmlString, byte[] preamble)
        {
            if (preamble.Length == 0 || xmlString.Length < preamble.Length) return;

            int j = 0;
            bool found = true;
            foreach (byte b in preamble)
            {
                if (b != xmlString[j])
                {
                    found = false;
                    break;
                }
                ++j;
            }

            if (found) xmlString.Remove(0, preamble.Length);
        }


        private static byte[] GetPreamble(byte[] bytes, byte[] key)
        {
            byte[] utf8Preamble = UTF8Encoding.UTF8.GetPreamble();
            byte[] unicodePreamble = UnicodeEncoding.Unicode.GetPreamble();

            // The marks are encrypted with the same key before comparison because the input is
            // still ciphertext and encryption starts at key byte 0, matching the first data bytes.
            // An empty key would make HomeMadeEncryptBytes fail on its first byte, so the plain
            // marks are compared instead.
            if (key.Length != 0)
            {
                utf8Preamble = HomeMadeEncryptBytes(utf8Preamble, key);
                unicodePreamble = HomeMadeEncryptBytes(unicodePreamble, key);
            }

            // UTF-8 is tested before UTF-16, and when neither matches an empty array is returned
            // so that no bytes are skipped.
            if (HasPreamble(bytes, utf8Preamble)) return UTF8Encoding.UTF8.GetPreamble();
            else if (HasPreamble(bytes, unicodePreamble)) return UnicodeEncoding.Unicode.GetPreamble();
            else return new byte[0];
        }

        private static bool HasPreamble(byte[] bytes, byte[] preamble)
        {
            // Prefix test on byte arrays: true only when bytes begins with every byte of a
            // non-empty preamble.
            if (preamble.Length == 0 || bytes.Length < preamble.Length) return false;

            int j = 0;
            bool found = true;
            foreach (byte b in preamble)
            {
                if (b != bytes[j])
                {
                    found = false;
                    break;
                }
                ++j;
            }

            return found;
        }


        static public bool IsIMLEncrypted(string imlPath)
        {
            // Debug.Assert fires only in debug builds; the explicit check below throws in every
            // build.
            Debug.Assert(File.Exists(imlPath));

            if (!File.Exists(imlPath))
            {
                throw new InvalidOperationException("ISIMLEncrypted: file does not exist");
            }

            bool isEncrypted = true;
            try
            {
                char[] testBlock = new char[10];
                string scannedBlock;
                using (StreamReader reader = new StreamReader(imlPath))
                {
                    // StreamReader detects and skips a leading byte-order mark, so the ten chars
                    // are counted after it. A file shorter than ten chars is reported as
                    // encrypted.
                    int readCount = reader.Read(testBlock, 0, testBlock.Length);
                    if (readCount < testBlock.Length) return true;
                }

                scannedBlock = new string(testBlock);
                // A file counts as plain only when the nine-char text "<Activity" starts at char 0
                // or 1 of the block, so a plain file that opens with an XML declaration is also
                // reported as encrypted.
                isEncrypted = scannedBlock.IndexOf("<Activity") == -1;
            }
            catch (Exception e)
            {
                // A read error is traced and the method falls back to its initial answer,
                // encrypted.
                Trace.WriteLine(e.ToString());
            }

            return isEncrypted;
        }


        static public XmlDocument LoadIML(string filePath)
        {
            Debug.Assert((filePath.Length > 0));

            // A missing file is reported by returning null rather than throwing; callers must
            // treat null as a failed load.
            if (!File.Exists(filePath))
            {
                Trace.WriteLine("LoadIML: File does not exist (" + filePath + ")");
                return null; // file does not exist
            }

            bool success = true;
            XmlDocument xmlDoc = null;

            try
            {
                xmlDoc = new XmlDocument();

                string xmlString = string.Empty;
                // The result of this test decides which stream the XML is read from; an exception
                // it throws is handled by the outer catch.
                if (IsIMLEncrypted(filePath))
                {
                    using (LorvatorCryptoFileStream fileStream = new LorvatorCryptoFileStream(filePath, FileMode.Open, FileAccess.Read))
                    {
                        success = false;
                        try
                        {
                            xmlDoc.Load(fileStream);
                            success = true;
                        }
                        catch (XmlException)
                        {
                            // we'll catch this next time
                        }

                        // In case there is a discrepancy between the document encoding and the state of the encryption stream.
                        // Sadly, there is no way to find out the encoding unless you read it.
                        if (!success)
                        {
                            // The retry opens a fresh stream because the first attempt already
                            // consumed part of the file, and it parses through an XmlReader whose
                            // parser context carries Encoding.Default, the system's ANSI code
                            // page.
                            using (LorvatorCryptoFileStream retryStream = new LorvatorCryptoFileStream(filePath, FileMode.Open, FileAccess.Read))
                            using (XmlReader reader = XmlReader.Create(retryStream, null, new XmlParserContext(null, null, null, XmlSpace.None, System.Text.Encoding.Default)))
                            {
                                // An XmlException on this second attempt is not caught locally and
                                // goes to the outer handler, which reports it to the user.
                                xmlDoc.Load(reader);
                                success = true;
                            }
                        }
                    }
                }
                else
                {
                    success = false;
                    try
                    {
                        xmlDoc.Load(filePath);
                        success = true;
                    }
                    catch (XmlException)
                    {
                        // we'll catch this next time
                    }

                    // In case there is a discrepancy between the document encoding and the state of the encryption stream.
                    // Sadly, there is no way to find out the encoding unless you read it.
                    if (!success)
                    {
                        // Same fallback for plain files, reading straight from the path with the
                        // ANSI code page in the parser context.
                        using (XmlReader reader = XmlReader.Create(filePath, null, new XmlParserContext(null, null, null, XmlSpace.None, System.Text.Encoding.Default)))
                        {
                            xmlDoc.Load(reader);
                            success = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
                // Every other failure ends here: it is traced, shown in a modal message box that
                // blocks until dismissed, and null is returned.
                MessageBox.Show(e.ToString(), "Error loading activity");
                success = false;
            }

            if (success) return xmlDoc;
            else return null;
        }


        static public bool SaveIML(XmlDocument xDoc, string filePath)
        {
            // The temporary file gets a random name in the target's folder, so the later rename
            // stays on the same volume and a failed write leaves the existing file untouched.
            string tempFilePath = Path.Combine(Path.GetDirectoryName(filePath), Path.GetRandomFileName());

            bool success = true;
            // Opening the temporary file happens outside the try, so a missing folder or denied
            // access throws out of the method rather than returning false.
            using (FileStream stream = new FileStream(tempFilePath, FileMode.Create, FileAccess.Write))
            {
                try
                {
                    // The document is written as plain XML; no IML encryption is applied here.
                    xDoc.Save(stream);
                }
                catch (Exception ex)
                {
                    success = false;
                    // A save error is shown to the user, and the method returns false after the
                    // partial temporary file is deleted.
                    MessageBox.Show(string.Format("Error writing {0}: {1}", filePath, ex.ToString()), "Lorvator Connect", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            if (success)
            {
                // The original is deleted before the rename because File.Move will not overwrite.
                // If the rename then fails, the error is only logged, the data stays in the
                // temporary file and the method still returns true.
                DeleteFile(filePath);
                RenameFile(tempFilePath, filePath);
            }
            else DeleteFile(tempFilePath);

            return success;
        }

        #endregion

        #region Exceptions

        public static void HandleFileCopyMoveDeleteException(Exception pe)
        {
            // FileNotFound, DirectoryNotFound and PathTooLong derive from IOException, and
            // ArgumentNull from ArgumentException; since every listed type is only traced, branch
            // order does not change the outcome. Any other type, such as a SecurityException, is
            // rethrown to the caller.
            if (pe is FileNotFoundException)
                Trace.WriteLine(pe.ToString());
            else if (pe is DirectoryNotFoundException)
                Trace.WriteLine(pe.ToString());
            else if (pe is PathTooLongException)
                Trace.WriteLine(pe.ToString());
            else if (pe is IOException)
                Trace.WriteLine(pe.ToString());
            else if (pe is NotSupportedException)
                Trace.WriteLine(pe.ToString());
            else if (pe is UnauthorizedAccessException)
                Trace.WriteLine(pe.ToString());
            else if (pe is ArgumentNullException)
                Trace.WriteLine(pe.ToString());
            else if (pe is ArgumentException)
                Trace.WriteLine(pe.ToString());
            else
                throw pe;
        }

        #endregion

        #region File Encryption Methods

        public static string GenerateKey()
        {
            // A new DES provider generates a random eight-byte key when Key is first read.
            DESCryptoServiceProvider desCrypto = (DESCryptoServiceProvider)DESCryptoServiceProvider.Create();
            // EncryptFile reads the key back as ASCII, so each byte keeps to 7 bits rather than become '?'.
            byte[] key = desCrypto.Key;
            for (int i = 0; i < key.Length; i++)
                key[i] &= 0x7F;
            // With every byte below 0x80, the ASCII string has exactly eight chars and converts
            // back to the same bytes; for example, 0xC3 is masked to 0x43, the char C.
            return ASCIIEncoding.ASCII.GetString(key);
        }

        public static void EncryptFile(string sInputFilename, string sOutputFilename, string sKey)
        {
            FileStream fsInput = new FileStream(sInputFilename, FileMode.Open, FileAccess.Read);
            FileStream fsEncrypted = new FileStream(sOutputFilename, FileMode.Create, FileAccess.Write);

            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            // The same string serves as both key and IV, so it must encode to exactly eight ASCII
            // bytes; any other length makes the Key or IV setter throw CryptographicException.
            DES.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            DES.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
            ICryptoTransform desencrypt = DES.CreateEncryptor();
            CryptoStream cryptostream = new CryptoStream(fsEncrypted, desencrypt, CryptoStreamMode.Write);

            // The whole input file is read into memory in one Read call and passed to the
            // CryptoStream in one piece.
            byte[] bytearrayinput = new byte[fsInput.Length];
            fsInput.Read(bytearrayinput, 0, bytearrayinput.Length);
            cryptostream.Write(bytearrayinput, 0, bytearrayinput.Length);
            // Closing the CryptoStream writes the final padded block and also closes fsEncrypted,
            // so the later Close on fsEncrypted has nothing left to flush.
            cryptostream.Close();
            fsInput.Close();
            fsEncrypted.Close();
        }

        public static void DecryptFile(string sInputFilename, string sOutputFilename, string sKey)
        {
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            // Key and IV are derived from sKey exactly as in EncryptFile, so the same eight-char
            // string must be passed to both methods.
            DES.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            DES.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
            FileStream fsread = new FileStream(sInputFilename, FileMode.Open, FileAccess.Read);
            ICryptoTransform desdecrypt = DES.CreateDecryptor();
            CryptoStream cryptostreamDecr = new CryptoStream(fsread, desdecrypt, CryptoStreamMode.Read);
            StreamWriter fsDecrypted = new StreamWriter(sOutputFilename);

            // The decrypted bytes are decoded as text by StreamReader and written by StreamWriter
            // as UTF-8 without a byte-order mark, so the output is re-encoded text rather than a
            // byte copy of the original input.
            fsDecrypted.Write(new StreamReader(cryptostreamDecr).ReadToEnd());
            fsDecrypted.Flush();
            fsDecrypted.Close();
            fsread.Close();
        }

        #endregion
    }
}

/*
 * Loads translated interface text from a languages.csv file and answers lookups by numeric ID,
 * enum value or English text. The static constructor builds one shared instance. It takes the
 * culture name from the current thread culture, lets a per-user registry value override it, and
 * then calls ReadFile to fill both the row list and the ID-to-text dictionary. Setting CultureName
 * reloads the file and writes the new name back to the registry, while Reset repeats the whole
 * startup sequence. lists.csv supplies display names for cultures, and flag images come from
 * embedded resources named after the culture.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Security.Permissions;
using System.Collections.Generic;
using System.Threading;
using System.IO;

using Microsoft.Win32;

using DataStreams.Csv;
using System.Reflection;
using System.Drawing;

namespace Lorvator.Languages
{
    /// <summary>
    /// Each value is a distinct power of two, so the values combine with bitwise OR; for example,
    /// Key | Value gives 5.
    /// </summary>
    [Flags]
    public enum RegChangeNotifyFilter
    {
        Key = 1,
        Attribute = 2,
        Value = 4,
        Security = 8
    }
    public interface ILocalizable
    {
        void Localize();
    }

    public class ReadCsv
    {
        /// <summary>
        /// Maps each row ID to its translated text. It stays null until ReadFile finds
        /// languages.csv, and while it is null the indexer returns null for every key.
        /// </summary>
        Dictionary<int, string> strings;

        static ReadCsv localizer;
        /// <summary>
        /// Holds the requested culture, which may be a full name such as "de-DE" even when the
        /// loaded rows use a two-letter fallback column.
        /// </summary>
        static string cultureName;


        /// <summary>
        /// The resource name is built from the lowercased culture, so "de-DE" looks up
        /// "Lorvator.Languages.Flags.de-de.png". The method returns null when no such resource
        /// exists.
        /// </summary>
        public static Image GetCountryFlag(string CultureName)
        {
            Stream resFilestream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Lorvator.Languages.Flags."+ CultureName.ToLower()+".png");
            if(resFilestream != null)
            {
                return new Bitmap(resFilestream);
            }
            return null;
        }

        /// <summary>
        /// Re-reads lists.csv on every call and compares names exactly and case-sensitively. It
        /// returns "English (US)" when the culture is not listed or the file is absent.
        /// </summary>
        public static string GetLanguageName(string CultureName)
        {
            List<LanguageList> langlist = ReadLists();
            
            foreach(LanguageList ll in langlist)
            {
                if(ll.CultureName == CultureName)
                {
                    return ll.Description;
                }
            }
            
            
            return "English (US)";
        }
        /// <summary>
        /// The order matters here: the instance must exist and cultureName must be set before
        /// ReadFile runs.
        /// </summary>
        static ReadCsv()
        {
            localizer = new ReadCsv();
            InitCultureName();
            localizer.ReadFile(cultureName);
        }

        /// <summary>
        /// Builds a fresh instance, so a caller that kept an earlier SharedLocalizer reference
        /// keeps the old strings.
        /// </summary>
        public static void Reset()
        {
            InitCultureName();
            localizer = new ReadCsv();
            localizer.ReadFile(cultureName);
        }


        /// <summary>
        /// Starts from the thread culture. If the per-user key is missing, it creates the key and
        /// stores that culture, so later starts read the stored value back; any failure during
        /// creation is swallowed and the thread culture stays in use.
        /// </summary>
        private static void InitCultureName()
        {
            cultureName = Thread.CurrentThread.CurrentCulture.Name;
            var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Lorvator\Actionpoint", true);
            if (key == null)
            {
                RegistryPermission p = new RegistryPermission(RegistryPermissionAccess.AllAccess, @"HKEY_CURRENT_USER\Software\Lorvator\Actionpoint");
                try
                {
                    p.Demand();
                    key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Lorvator\Actionpoint");
                    if (key != null)
                    {
                        key.SetValue("CultureName", cultureName);
                        key.Close();
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
            }
            else
            {
                // The registry value wins when present, and the thread culture is the default when
                // the value is absent.
                cultureName =(string)key.GetValue("CultureName", cultureName);
                Trace.WriteLine(cultureName);
            }
        }
        /// <summary>
        /// Persists the current culture. Security exceptions are dropped silently, while other
        /// errors are only traced.
        /// </summary>
        private static void SetCultureRegKey()
        {
            RegistryPermission p = new RegistryPermission(RegistryPermissionAccess.AllAccess, @"HKEY_CURRENT_USER\Software\Lorvator\Actionpoint");
            try
            {
                p.Demand();
                var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Lorvator\Actionpoint");
                if (key != null)
                {
                    key.SetValue("CultureName",cultureName);
                    key.Close();
                }
            }
            catch (System.Security.SecurityException)
            {
                // ignored
            }
            catch (Exception x)
            {
                Trace.WriteLine("SetCultureRegKey: " + x.ToString());
            }
        }      

        public static string CultureName
        {
            get 
            {
                return cultureName;
            }
            set
            {
                // Assigning the current name again neither reloads the file nor writes the
                // registry.
                if (cultureName != value)
                {
                    cultureName = value;
                    localizer.ReadFile(cultureName);
                    SetCultureRegKey();
                }
            }
        }
        public static bool IsEnglish
        {
            get
            {
                // This is a case-sensitive prefix test, so "en-GB" counts as English but "EN-GB"
                // does not.
                return cultureName.StartsWith("en"); 
            }
        }
        public static ReadCsv SharedLocalizer
        {
            get
            {
                return localizer;
            }
        }
        public int Count
        {
            get
            {
                return Languages.Count;
            }
        }


        List<LanguageClass> Languages = new List<LanguageClass>();
        
        /// <summary>
        /// Guards every read and rebuild of Languages.
        /// </summary>
        readonly object lockObject = new object();
        public ReadCsv()
        {
        }
        /// <summary>
        /// Returns the internal list itself, so callers see its contents cleared and refilled by
        /// later ReadFile calls.
        /// </summary>
        public List<LanguageClass> LanguageItems
        {
            get
            {
                return Languages;
            }
        }

        /// <summary>
        /// Expects header columns named CultureName and Description. When the file is missing, the
        /// result is an empty list.
        /// </summary>
        public static List<LanguageList> ReadLists()
        {
            List<LanguageList> langList = new List<LanguageList>();
            string pathString = Path.Combine(GetLanguagesFolderPath(), "lists.csv");
         
            if (File.Exists(pathString))
            {
                using (CsvReader csv = new CsvReader(pathString))
                {
                    csv.ReadHeaders();


                    while (csv.ReadRecord())
                    {
                        LanguageList ll = new LanguageList();
                        ll.CultureName = csv["CultureName"];
                        ll.Description = csv["Description"];

                        langList.Add(ll);
                    }
                    csv.Close();
                }
            }
            return langList;

        }

        /// <summary>
        /// When languages.csv is missing, nothing changes and the previously loaded data stays.
        /// Otherwise every row with a non-empty ID is reloaded. A non-numeric ID throws
        /// FormatException, and a repeated ID throws from strings.Add after the row has already
        /// been added to Languages.
        /// </summary>
        public  void ReadFile(string pCultureName)
        {
            
            string pathString = Path.Combine(GetLanguagesFolderPath(), "languages.csv");
            
            if (File.Exists(pathString))
            {
                // A fresh dictionary is created before loading, so IDs from the previous culture
                // do not carry over.
                strings = new Dictionary<int, string>();
                lock (lockObject)
                {
                    Languages.Clear();
                    using (CsvReader csv = new CsvReader(pathString))
                    {
                        csv.ReadHeaders();
                        
                        string cultureName = pCultureName;

                        bool foundInHeader = false;

                        for(int hi=0; hi< csv.Headers.Length; hi++)
                        {
                            if(csv.Headers[hi] == pCultureName)
                            {
                                foundInHeader = true;
                                break;
                            }
                        }

                        // If there is no exact column for the culture, the code falls back to its
                        // first two letters; for example, "de-AT" with no "de-AT" column reads the
                        // "de" column.
                        if (!foundInHeader)
                        {
                            if (pCultureName.Length > 2)
                            {
                                cultureName = pCultureName.Substring(0, 2);
                            }
                        }

                        while (csv.ReadRecord())
                        {
                            LanguageClass lc = new LanguageClass();
                            
                            if (csv["ID"].ToString() != "")
                            {
                                lc.ID = Convert.ToInt32(csv["ID"]);
                                lc.English = csv["ENGLISH"];
                                // If even the fallback column does not exist, indexing it throws
                                // and the English text is used instead.
                                try
                                {
                                    lc.Other = csv[cultureName];
                                }
                                catch
                                {
                                    lc.Other = csv["ENGLISH"];
                                }
                                // An empty cell in the culture column also falls back to English,
                                // so every loaded row has some text.
                                if (lc.Other == "")
                                {
                                    lc.Other = csv["ENGLISH"];
                                }
                                // Stores the column actually read, which may be the truncated
                                // name, and GetCultureName reports this value.
                                lc.CultureName = cultureName;

                                this.Languages.Add(lc);
                                strings.Add(lc.ID, lc.Other);
                            }
                        }
                        csv.Close();
                    }
                }
            }

        }
        /// <summary>
        /// Looks for a Languages folder beside the executing assembly. CodeBase is a URI, so its
        /// path is unescaped (%20 becomes a space) before use. If that folder is absent, the
        /// install path from HKLM is used, with the assembly directory as the default; the returned
        /// folder may still not exist.
        /// </summary>
        public static string GetLanguagesFolderPath()
        {
            UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            string path = Uri.UnescapeDataString(uri.Path);
            path = Path.GetDirectoryName(path);
            var langpath = Path.Combine(path, "Languages");
            if (!Directory.Exists(langpath))
            {
                string regpath = (string) Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Lorvator\Connect", "InstallPath", path);
                if (regpath != null)
                {
                    path = regpath;
                }
                langpath = Path.Combine(path, "Languages");
            }
            return langpath;
        }

        public string Translate(string label, object obj)
        {
            Translate(ref label, obj);
            return label;
        } 

        /// <summary>
        /// The label passed in is kept unchanged when the lookup gives null or empty text, so it
        /// acts as the fallback.
        /// </summary>
        public void Translate(ref string label, object obj)
        {
            string lstr = this[obj];
            if (lstr != null && lstr.Length > 0)
            {
                label = lstr;
            }
        }

        /// <summary>
        /// An int key is used directly. A string key of the form "Group.Member" is resolved through
        /// FindEnumValue. Any other object is treated as an enum and converted to its numeric value
        /// by parsing its name, and a non-enum object makes Enum.Parse throw.
        /// </summary>
        public string this[object obj]
        {
            get
            {
                if (strings != null)
                {
                    int intid = 0;
                    if (obj is int)
                    {
                        intid = (int)obj;
                    }
                    else if (obj is string)
                    {
                        // A string that cannot be resolved yields 0, so the lookup uses ID 0.
                        intid = FindEnumValue(obj.ToString());
                    }
                    else
                    {
                        intid = (int)Enum.Parse(obj.GetType(), obj.ToString());
                    }
                    string rstr = String.Empty;
                    if (strings.TryGetValue(intid, out rstr))
                    {
                        return rstr;
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Parses the object's text as either a member name or a numeric value of T.
        /// </summary>
        public T GetEnum<T>(object obj)
        {
            return (T)Enum.Parse(typeof(T), obj.ToString());
        }

        /// <summary>
        /// "Menu.Open" finds the nested enum Menu inside Strings and returns the constant of its
        /// Open field. Only the first two segments are used, and any name that does not resolve
        /// returns 0.
        /// </summary>
        public int FindEnumValue(string value)
        {

            string[] strArr = value.ToString().Split('.');
            if (strArr.Length > 1)
            {
                Type nestType = typeof(Strings).GetNestedType(strArr[0]);
                if (nestType != null && nestType.IsEnum)
                {
                    FieldInfo fieldInfo = nestType.GetField(strArr[1]);
                    if (fieldInfo != null)
                    {
                        // The cast requires the enum's underlying type to be int.
                        return (int)fieldInfo.GetRawConstantValue();
                    }
                }
            }
            return 0;


        }

        /// <summary>
        /// Requires exactly one row with the ID. When no row or more than one row matches, the
        /// method returns the error text.
        /// </summary>
        public string GetStringID(int pID)
        {

            string langstring = "Err: ID " + pID.ToString() + " - Not Found";
            lock (lockObject)
            {
                var q = from lc in Languages.Cast<LanguageClass>() where lc.ID == pID select lc;
                if (q.Count() == 1)
                {
                    langstring = q.First().Other;
                }
            }
            return langstring;

        }
        /// <summary>
        /// When the ID is not unique or not found, the method returns a new, empty LanguageClass
        /// instead of null.
        /// </summary>
        public LanguageClass GetLanguageClassID(int pID)
        {
            LanguageClass lclass = new LanguageClass();
            lock (lockObject)
            {
                var q = from lc in Languages.Cast<LanguageClass>() where lc.ID == pID select lc;
                if (q.Count() == 1)
                {
                    lclass = q.First();
                }
            }
            return lclass;

        }
        /// <summary>
        /// Reads the first row's culture, or returns an empty string when nothing is loaded.
        /// </summary>
        public string GetCultureName()
        {
            string lstring = "";
            lock (lockObject)
            {
                if (Languages.Count > 0)
                {
                    lstring = Languages[0].CultureName;
                }
            }
            return lstring;

        }
        /// <summary>
        /// Matches English text case-sensitively, the first row in file order wins, and unknown
        /// text is returned unchanged.
        /// </summary>
        public string GetString(string pENGLISH)
        {
            string langstring = pENGLISH;
            lock (lockObject)
            {
                var q = from lc in Languages.Cast<LanguageClass>() where lc.English == pENGLISH select lc;
                if (q.Count() >= 1)
                {
                    langstring = q.First().Other;
                }
            }

            return langstring;
        }

        /// <summary>
        /// Several English strings can share one translation, for example when rows fell back to
        /// English, and in that case the first row in file order decides the result.
        /// </summary>
        public string GetEnglish(string pOTHER)
        {
            string langstring = pOTHER;
            lock (lockObject)
            {
                if (Languages.Count > 0)
                {
                    var q = from lc in Languages.Cast<LanguageClass>() where lc.Other == pOTHER select lc;
                    if (q.Count() >= 1)
                    {
                        langstring = q.First().English;
                    }
                }
            }
            return langstring;
        }
    }

}

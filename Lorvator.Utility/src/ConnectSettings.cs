/*
 * Holds the application's connection settings, mostly service URLs plus a state, update-check
 * values and two collaboration ports, and persists them as XML with XmlSerializer. The protected
 * constructor supplies defaults; FromDefaultFile loads DefaultPath when it exists and falls back
 * to those defaults when loading yields null. FromFile deserializes a file and, when its Version
 * differs from currentVersion, applies stepwise migrations, stamps the current version and saves
 * the file back. Save writes the whole object and, only for a file it has just created, grants
 * full control to the built-in Users group.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using System.Diagnostics;
using Lorvator.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;

namespace Lorvator.Utility
{
    /// <summary>
    /// Each instance property is a plain get/set pair that XmlSerializer reads and writes; no value
    /// is validated.
    /// </summary>
    public class ConnectSettings
    {
        #region Properties

        #region Version

        /// <summary>
        /// Stored settings-format version; FromFile compares it with currentVersion to decide
        /// whether to migrate.
        /// </summary>
        string version;
        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        #endregion //Version

        #region State

        /// <summary>
        /// Empty by default; a file older than 1.4 whose State is empty gets
        /// GlobalDataManager.SelectedState during migration.
        /// </summary>
        string state;
        public string State
        {
            get { return state; }
            set { state = value; }
        }

        #endregion //State

        #region PreferCommonCoreStandards

        private bool preferCommonCoreStandards;
        public bool PreferCommonCoreStandards
        {
            get { return preferCommonCoreStandards; }
            set { preferCommonCoreStandards = value; }
        }

        #endregion //PreferCommonCoreStandards


        #region APO Web Service URL

        string apoWSURL;
        public string ApoWSURL
        {
            get { return apoWSURL; }
            set { apoWSURL = value; }
        }

        #endregion //APO Web Service URL

        #region QTopiaURL

        string qtopiaURL;
        public string QTopiaURL
        {
            get { return qtopiaURL; }
            set { qtopiaURL = value; }
        }

        #endregion //QTopiaURL

        #region DistrictReportingSiteURL

        string districtReportingSiteURL;
        /// <summary>
        /// URL to the district reporting site
        /// </summary>
        public string DistrictReportingSiteURL
        {
            get { return districtReportingSiteURL; }
            set { districtReportingSiteURL = value; }
        }
        #endregion //DistrictReportingSiteURL

        #region ClientRequestAPIURL

        string clientRequestAPIURL;
        /// <summary>
        /// URL to the client request api.
        /// </summary>
        public string ClientRequestAPIURL
        {
            get { return clientRequestAPIURL; }
            set { clientRequestAPIURL = value; }
        }
        #endregion //ClientRequestAPIURL

        #region ContentSiteURL

        string contentSiteURL;
        /// <summary>
        /// URL to the content site.
        /// </summary>
        public string ContentSiteURL
        {
            get { return contentSiteURL; }
            set { contentSiteURL = value; }
        }
        #endregion //ContentSiteURL

        #region ConnectUpdatesURL

        string connectUpdatesURL;
        /// <summary>
        /// URL to the URL for updates.
        /// </summary>
        public string ConnectUpdatesURL
        {
            get { return connectUpdatesURL; }
            set { connectUpdatesURL = value; }
        }
        #endregion //ConnectUpdatesURL

        #region MediaSearchURL

        string mediaSearchURL;
        /// <summary>
        /// URL to the media search.
        /// </summary>
        public string MediaSearchURL
        {
            get { return mediaSearchURL; }
            set { mediaSearchURL = value; }
        }
        #endregion //MediaSearchURL

        #region QVRURL

        string qvrURL;
        public string QVRURL
        {
            get { return qvrURL; }
            set { qvrURL = value; }
        }
        #endregion //QVRURL

        #region RegistrationURL
        
        string registrationURL;
        /// <summary>
        /// URL to the URL for teacher registration.
        /// </summary>
        public string RegistrationURL
        {
            get { return registrationURL; }
            set { registrationURL = value; }
        }

        #endregion //RegistrationURL

        #region ActivationApiUrl

        string activationApiUrl;

        /// <summary>
        /// URL of the activation system's API.
        /// </summary>
        public string ActivationApiUrl
        {
            get { return activationApiUrl; }
            set { activationApiUrl = value; }
        }

        #endregion //ActivationApiUrl

        #region ActivationSiteUrl

        string activationSiteUrl;

        /// <summary>
        /// URL of the activation system's site.
        /// </summary>
        public string ActivationSiteUrl
        {
            get { return activationSiteUrl; }
            set { activationSiteUrl = value; }
        }

        #endregion //ActivationSiteUrl

        #region QTopiaRESTAPIURL

        string qtopiaRESTAPIURL;

        public string QTopiaRESTAPIURL
        {
            get { return qtopiaRESTAPIURL; }
            set { qtopiaRESTAPIURL = value; }
        }

        #endregion //QTopiaRESTAPIURL

        #region LastAutoUpdateCheck

        /// <summary>
        /// Stored as text rather than as a date; empty by default, and the interval below defaults
        /// to "EVERYWEEK".
        /// </summary>
        string lastAutoUpdateCheck;
        public string LastAutoUpdateCheck
        {
            get { return lastAutoUpdateCheck; }
            set { lastAutoUpdateCheck = value; }
        }

        #endregion //LastAutoUpdateCheck

        #region AutoUpdateCheckInterval

        private string autoUpdateCheckInterval;
        public string AutoUpdateCheckInterval
        {
            get { return autoUpdateCheckInterval; }
            set { autoUpdateCheckInterval = value; }
        }

        #endregion //AutoUpdateCheckInterval

        #region CollaborationWebServerPort

        /// <summary>
        /// Defaults to 8080, with CollaborationCommunicationPort defaulting to 8081.
        /// </summary>
        private int collaborationWebServerPort;
        public int CollaborationWebServerPort
        {
            get { return collaborationWebServerPort; }
            set { collaborationWebServerPort = value; }
        }
        #endregion //CollaborationWebServerPort

        #region CollaborationCommunicationPort

        private int collaborationCommunicationPort;
        public int CollaborationCommunicationPort
        {
            get { return collaborationCommunicationPort; }
            set { collaborationCommunicationPort = value; }
        }

        #endregion //CollaborationCommunicationPort


        #endregion //Properties

        
        #region CTOR

        /// <summary>
        /// Protected, so code outside the class and its subclasses gets instances through the
        /// factory methods. It sets every URL default and stamps the current version, so a new
        /// object needs no migration.
        /// </summary>
        protected ConnectSettings()
        {
            Version = currentVersion;
            State = string.Empty;
            ApoWSURL = "http://services.vendor.example/migration/connect/v1_1/apows.asmx";
            QTopiaURL = "http://services.portal.example/zalvedex/v1_0/ZalveDex.svc";
            DistrictReportingSiteURL = "http://reports.vendor.example";
            ClientRequestAPIURL = "http://connect.vendor.example/Home/RequestClientAPI";
            ContentSiteURL = "http://connect.vendor.example";
            ConnectUpdatesURL = "http://www.vendor.example/releases/Connect/Windows";
            MediaSearchURL = "http://services.portal.example/ZalveDex/V1_0/ZalveDexContent.svc";
            QVRURL = "http://services.portal.example/QVR/v1_0/qvr.svc";
            // Some defaults are assigned to backing fields directly; with these plain properties
            // that has the same effect as using the setters.
            registrationURL = "http://register.vendor.example";
            ActivationApiUrl = "https://licensing.vendor.example/webapi";
            activationSiteUrl = "https://licensing.vendor.example";
            qtopiaRESTAPIURL = "http://portal.example/webapi";
            
            preferCommonCoreStandards = false;

            lastAutoUpdateCheck = "";
            autoUpdateCheckInterval = "EVERYWEEK";

            collaborationWebServerPort = 8080;
            collaborationCommunicationPort = 8081;
        }

        #endregion

        #region Factory Methods

        public static string DefaultPath
        {
            get { return IO.IO.LorvatorConnectFolder + "\\Settings.xml"; }
        }

        /// <summary>
        /// Factory method that loads the settings from the default file. If the default file does not exist,
        /// this settings object is initialized with default values.
        /// </summary>
        /// <returns>A new ConnectSettings object.</returns>
        public static ConnectSettings FromDefaultFile()
        {
            // Starts null so that a missing file and a failed load, where FromFile returns null,
            // both lead to the defaults below.
            ConnectSettings settings = null;

            if (File.Exists(DefaultPath))
            {
                settings = FromFile(DefaultPath);
            }

            // initialize to default values if we could'nt load the settings from the file.
            if (settings == null)
            {
                // The defaults are not written to disk here; the file appears only once a caller
                // invokes Save.
                settings = new ConnectSettings();
            }

            return settings;
        }


        /// <summary>
        /// Factory method that loads the settings from a file.
        /// </summary>
        /// <param name="filename">The name of the file that contains the settings object.
        /// The method assumes the file exists.</param>
        /// <returns>A new ConnectSettings object.</returns>
        public static ConnectSettings FromFile(string filename)
        {
            try
            {
                // An exception while reading, deserializing, parsing the version or migrating is
                // caught below, traced, and turned into a null result.
                XmlSerializer s = new XmlSerializer(typeof(ConnectSettings));
                ConnectSettings settings;
                using (TextReader r = new StreamReader(filename))
                {
                    settings = (ConnectSettings)s.Deserialize(r);
                }

                #region Version Check
                // Migration runs only when the stored version differs from "2.0". Each step checks
                // the old version on its own, so a file at 1.2 gets all three fixes in turn, one
                // at 1.4 only the 1.5 fix, and one at 1.5 or later none before being restamped.
                if (settings.Version != currentVersion)
                {
                    // Parsed with the invariant culture so "1.4" reads as one point four whatever
                    // the machine's decimal separator; a non-numeric version throws and makes the
                    // load return null.
                    double oldVersion = double.Parse(settings.version, CultureInfo.InvariantCulture);
                    if (oldVersion < 1.3)
                    {
                        // fix the url if it's the old one
                        if (settings.MediaSearchURL == @"http://services.vendor.example/migration/media/v1_1/contentsearch.asmx")
                        {
                            settings.MediaSearchURL = @"http://services.portal.example/ZalveDex/V1_0/ZalveDexContent.svc";
                        }
                    }

                    if (oldVersion < 1.4)
                    {
                        // Only an empty State is replaced, so a state already stored in the file
                        // is kept.
                        if (settings.State.Length == 0)
                        {
                            // use current selected in addin
                            settings.State = GlobalDataManager.SelectedState;
                        }
                    }

                    if (oldVersion < 1.5)
                    {
                        // fix the url if it's the old one
                        if (settings.QVRURL == @"http://services.portal.example/ZalveDex/v1_0/qvr.svc")
                        {
                            settings.QVRURL = @"http://services.portal.example/QVR/v1_0/qvr.svc";
                        }
                    }

                    // Restamping and saving right away means a file is migrated once. A failure in
                    // this Save shows a message but still lets the migrated settings be returned.
                    settings.Version = currentVersion;
                    settings.Save(filename);
                }
                #endregion

                return settings;
            }
            catch(Exception ex)
            {
                // Failures are only traced, so the caller sees nothing but a null result.
                Trace.WriteLine("ConnectSettings::Load(" + filename + ")");
                Trace.WriteLine(ex.Message);
            }

            return null;
        }

        #endregion Factory Methods

        #region Save

        /// <summary>
        /// Saves this object to the default file
        /// </summary>
        public void Save()
        {
            // Writes to DefaultPath, the same file FromDefaultFile reads.
            Save(DefaultPath);
        }

        /// <summary>
        /// Saves this object to the given file
        /// </summary>
        /// <param name="filename"></param>
        public void Save(string filename)
        {
            try
            {
                // Checked before writing because FileMode.Create makes the file exist either way;
                // the access rule is added only to a newly created file.
                bool fileExisted = File.Exists(filename);
                // FileMode.Create truncates an existing file, so the whole object is rewritten on
                // every save.
                using (FileStream textWriter = new FileStream(filename, FileMode.Create))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ConnectSettings));
                    serializer.Serialize(textWriter, this);
                }
                if (!fileExisted)
                {
                    FileInfo fileInfo = new FileInfo(filename);
                    FileSecurity sec = fileInfo.GetAccessControl();
                    // The SID is that of the built-in Users group, so local users get full control
                    // of a newly created settings file.
                    IdentityReference everyone = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
                    sec.AddAccessRule(new FileSystemAccessRule(everyone, FileSystemRights.FullControl, AccessControlType.Allow));
                    fileInfo.SetAccessControl(sec);
                }
            }
            catch (Exception exception)
            {
                // Errors are not rethrown; the user gets a message box and the details go to the
                // trace output.
                MessageBox.Show("The Connect Settings file could not be saved. Another application may be writing to the file.");
                Trace.WriteLine(exception.ToString());
            }
		}

		#endregion Save

		#region CURRENT VERSION
		/// <summary>
		/// Compared as a string before any numeric parsing, so a stored "2.00" still enters
		/// migration, parses as 2.0, matches no step and is restamped "2.0". The migration steps in
		/// FromFile are keyed to numeric thresholds below this value.
		/// </summary>
		private const string currentVersion = "2.0";
		#endregion CURRENT VERSION
	}
}

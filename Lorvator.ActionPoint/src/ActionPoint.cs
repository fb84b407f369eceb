/*
 * Provides process-wide static helpers: a one-time user-settings migration and an AssemblyResolve
 * hook, both set up in the static constructor, single-instance screen overlays, detection of
 * remote hosts and of installed companion tools, markup file saving, mappings between
 * question-type labels, tags and QuestionType, and discovery of plugin classes in a Plugins
 * folder. Nearly all state is static, so every caller shares the same overlay forms, the lazily
 * created dialogs behind the properties, and currentPluginPath. That path is written by
 * GetServicePlugin(string) and by the resolve handler, and the resolve handler reads it whenever
 * an assembly load fails. AssemblyDirectory anchors the Plugins folder, debug.txt and the install
 * checks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

using Lorvator.Data.Plugins;

using Lorvator.Remotes;

using Lorvator.Data;
using Lorvator.Shared;
using Lorvator.ActionPoint.Forms;
using Lorvator.ActionPoint.Forms.PopUps;
using Lorvator.ActionPoint.Properties;

using Lorvator.Global;
using System.Diagnostics;
using System.IO;
using System.Resources;

using System.Drawing;
using Telerik.WinControls;

using Telerik.WinControls.UI;
using System.Windows.Forms;
using System.Reflection;

namespace Lorvator.ActionPoint
{
    /// <summary>
    /// The fixed GUID gives this class a stable identity for COM interop. Almost every member is
    /// static. Initialize and the parameterless DetectHosts are the only instance methods. Creating
    /// an object, like touching any static member, first runs the static constructor.
    /// </summary>
    [Guid("5AF4AFAF-AF95-4DE5-B17D-6ED756EEFE0E")]
    public class ActionPoint
    {
        /// <summary>
        /// The remote ID a key login gets when its remote is on another channel than the session's.
        /// </summary>
        public const short WRONG_CHANNEL_CODE = -2;

        /// <summary>
        /// Cached by the Resources property on first read. A value assigned through the setter
        /// replaces it, and assigning null makes the next read build a fresh manager.
        /// </summary>
        static ResourceManager resources = null;

        /// <summary>
        /// Created on the first read of ChartManager. Its setter replaces it without disposing the
        /// old manager.
        /// </summary>
        static ChartManager chartManager;
        /// <summary>
        /// lorvatorToolbar, pickForm, sessionForm, markingGridForm, questionForm and
        /// testProgressForm back the properties of the same names. Each getter creates its object
        /// on first read, and each setter disposes the previous object when a different one is
        /// assigned.
        /// </summary>
        static LorvatorToolbar lorvatorToolbar;
        static PickForm pickForm;
        static SessionInfoForm sessionForm;
        static MarkingGridForm markingGridForm;
        static QuestionForm questionForm;
        static NonRemoteInputForm nonRemoteInputForm;
        static TestProgressForm testProgressForm;

        /// <summary>
        /// These overlay forms are only created by their show methods: LaserPointer or
        /// SpotlightPointer, WindowBlind, and Spotlight. A non-null value is what makes a second
        /// show call return without doing anything. spotlightForm and windowBlindForm go back to
        /// null from their FormClosed handlers. laserPointerForm goes back to null only through
        /// ClearLaserPointer.
        /// </summary>
        static LaserPointerForm laserPointerForm;
        static WindowBlindForm windowBlindForm;
        static SpotlightForm spotlightForm;

        /// <summary>
        /// Full path of the plugin file that the AssemblyResolve handler loads from.
        /// GetServicePlugin(string) sets it before loading a plugin. The resolve handler replaces
        /// it whenever a request names an assembly that the path does not contain. One value is
        /// shared by every resolve request in the application domain.
        /// </summary>
        static String currentPluginPath = null;

         /// <summary>
         /// Runs once, before the first use of any member. When CallUpgrade is set, it migrates
         /// user settings, then clears the flag and saves. Any failure in that work resets the
         /// settings to defaults instead. Exceptions are caught here because one escaping a static
         /// constructor would make every later use of the class throw TypeInitializationException.
         /// The AssemblyResolve handler is attached last, whatever happened to the settings.
         /// </summary>
         static ActionPoint()
        {
            Properties.Settings settings = Properties.Settings.Default;

            // Migration runs only while CallUpgrade is set. The success path clears it and saves,
            // so a completed migration is not repeated on later starts.
            if (settings.CallUpgrade)
            {
                // success turns false only when the outer try throws. Failures of the inner
                // Upgrade calls are traced and do not count.
                bool success = true;
                try
                {
                    //user.config
                    string oldSettingsPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    // The old per-user file is looked for at this fixed path under local
                    // application data. Its presence decides between the built-in Upgrade and the
                    // copy from OldSettings.
                    oldSettingsPath += "\\Lorvator\\LorvatorConnect\\user.config";

                    if (File.Exists(oldSettingsPath))
                    {
                        try
                        {
                            // Upgrade pulls values from the settings of an earlier assembly
                            // version. A failure here is only traced, so CallUpgrade is still
                            // cleared below and the upgrade is not retried.
                            settings.Upgrade();
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.ToString());
                        }
                    }
                    else if (!settings.GotOldSettings)
                    {
                        // Reached only when the old user.config is missing and no copy has been
                        // done yet. The flag is set before the copy starts, and the reset path
                        // below also sets it before saving.
                        settings.GotOldSettings = true;
                        OldSettings oldSettings = new OldSettings();
                        // OldSettings has its own one-time upgrade, guarded by its own CallUpgrade
                        // flag, which is cleared and saved afterwards. An exception from its
                        // Upgrade is traced, and the copy still goes ahead with whatever values
                        // OldSettings holds.
                        if (oldSettings.CallUpgrade)
                        {
                            try
                            {
                                oldSettings.Upgrade();
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.ToString());
                            }
                            oldSettings.CallUpgrade = false;
                            oldSettings.Save();
                        }
                        // Only the properties assigned in this block carry over from OldSettings.
                        // Every other setting keeps its current value.
                        settings.ActionPointOnlinePassword = oldSettings.ActionPointOnlinePassword;
                        settings.ActionPointOnlineServer = oldSettings.ActionPointOnlineServer;
                        settings.ActionPointOnlineUsername = oldSettings.ActionPointOnlineUsername;
                        settings.APORemember = oldSettings.APORemember;
                        settings.BuzzInPosition = oldSettings.BuzzInPosition;
                        settings.CultureName = oldSettings.CultureName;
                        settings.GlobalMediaManagerURI = oldSettings.GlobalMediaManagerURI;
                        settings.LocalMediaManagerURI = oldSettings.LocalMediaManagerURI;
                        settings.NetworkMode = oldSettings.NetworkMode;
                        settings.NumberRemotes = oldSettings.NumberRemotes;
                        settings.RemoteType_Q2 = oldSettings.RemoteType_Q2;
                        settings.RemoteType_Q4 = oldSettings.RemoteType_Q4;
                        settings.RemoteType_Q5 = oldSettings.RemoteType_Q5;
                        settings.RemoveSelf = oldSettings.RemoveSelf;
                        settings.StartStopPosition = oldSettings.StartStopPosition;
                        settings.TimerPosition = oldSettings.TimerPosition;
                        settings.ToolBarPosition = oldSettings.ToolBarPosition;
                        settings.UseAPO = oldSettings.UseAPO;
                        settings.UseBackLight = oldSettings.UseBackLight;

                    }
                    // Cleared and saved after either inner branch. It is also cleared when neither
                    // branch runs, that is, when the old file is missing and GotOldSettings is
                    // already true.
                    settings.CallUpgrade = false;
                    settings.Save();
                }
                catch (Exception ex)
                {
                    // Any exception in the migration, including one from Save, leads to the reset
                    // below.
                    success = false;
                    System.Diagnostics.Trace.WriteLine("Lorvator.ActionPoint: Error upgrading old settings\r\n" + ex.ToString());
                }
                if (!success)
                {
                    try
                    {
                        // Reset restores and persists the default values. GotOldSettings is then
                        // set and saved again, so the copy from OldSettings is skipped next time.
                        // If this also throws, the error is only traced and the static constructor
                        // still finishes.
                        settings.Reset();
                        settings.GotOldSettings = true;
                        settings.Save();
                    }
                    catch (Exception ex)
                    {
                        success = false;
                        System.Diagnostics.Trace.WriteLine("Lorvator.ActionPoint: Error upgrading settings\r\n" + ex.ToString());
                    }
                }
            }

            // Attached once per process, because the static constructor runs once. From here on,
            // every failed assembly load in the application domain reaches
            // CurrentDomain_AssemblyResolve, not only loads for plugins.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
         }

         static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
         {
             AssemblyName assemblyName = new AssemblyName(args.Name);
             // currentPluginPath is set by an earlier resolve or by GetServicePlugin(string). The
             // Plugins folder is searched again when the request does not match that file.
             if (currentPluginPath == null || !currentPluginPath.Contains(assemblyName.Name))
             {
                 // A search that finds nothing returns null at once and leaves currentPluginPath
                 // as it was.
                 string pluginPath = FindPlugin(assemblyName.Name);
                 if (pluginPath.Length > 0)
                     currentPluginPath = pluginPath;
                 else
                     return null;
             }
             if (currentPluginPath.Contains(assemblyName.Name))
             {
                 // LoadFrom on a path whose assembly is already loaded returns that loaded
                 // assembly, so repeated requests for one name get the same assembly.
                 return Assembly.LoadFrom(currentPluginPath);
             }
             
             return null;
         }

         /// <summary>
         /// Returns the full path of the first *.DLL in the Plugins folder, in GetFiles order,
         /// whose path contains nameOfPlugin. It returns an empty string when the folder is missing
         /// or nothing matches. The name test is an ordinal, case-sensitive Contains, so Foo.Bar
         /// does not match foo.bar.dll.
         /// </summary>
         static string FindPlugin(string nameOfPlugin)
         {
             string filePathToReturn = string.Empty;
             string assemblyPath = AssemblyDirectory;
            string pluginsFolderPath = System.IO.Path.Combine(assemblyPath, "Plugins");

            if (Directory.Exists(pluginsFolderPath))
            {
                string[] files = Directory.GetFiles(pluginsFolderPath, "*.DLL");
                foreach (string file in files)
                {
                    if (file.Contains(nameOfPlugin))
                    {
                        filePathToReturn = file;
                        break;
                    }
                }
            }
            return filePathToReturn;
         }

        /// <summary>
        /// Does nothing. A caller that creates an instance to call this has already triggered the
        /// static constructor, with its settings migration and resolve hook.
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// Shows the single laser pointer overlay. While laserPointerForm is non-null a call
        /// returns at once, so an open pointer is neither shown again nor brought to the front. The
        /// SpotLightClicked subscription lets the pointer hand over to the spotlight.
        /// </summary>
        public static void LaserPointer()
        {
            if (laserPointerForm != null) return;

            if (laserPointerForm == null)
            {
                laserPointerForm = new LaserPointerForm();
                laserPointerForm.SpotLightClicked += new EventHandler(laserPointerForm_SpotLightClicked);
            }
            laserPointerForm.Show();
            laserPointerForm.Activate();
        }

        /// <summary>
        /// Resets the cursor, closes the pointer form and clears the field, so the next show call
        /// builds a new form. The form may come from LaserPointer or SpotlightPointer, because both
        /// use laserPointerForm. When nothing is open, only the cursor is reset.
        /// </summary>
        public static void ClearLaserPointer()
        {
            Cursor.Current = Cursors.Default;
            if (laserPointerForm != null)
                laserPointerForm.Close();
            laserPointerForm = null;
        }

        /// <summary>
        /// Raised after the overlay has switched, with the sender and arguments of the click that
        /// caused the switch. Because these events are static, a subscriber stays referenced until
        /// it unsubscribes.
        /// </summary>
        public static event EventHandler SwitchedToSpotlight;
        public static event EventHandler SwitchedToLaserPointer;

        /// <summary>
        /// Order matters here. The pointer is closed and its field cleared before Spotlight opens,
        /// and subscribers hear of the switch only after the spotlight is shown. With no
        /// subscribers the event is skipped.
        /// </summary>
        static void laserPointerForm_SpotLightClicked(object sender, EventArgs e)
        {
            ClearLaserPointer();
            Spotlight();
            if (SwitchedToSpotlight != null)
                SwitchedToSpotlight(sender, e);
        }

        /// <summary>
        /// Mirror of the handler above. ClearSpotlight clears spotlightForm before LaserPointer
        /// runs, but LaserPointer still does nothing if a pointer form is already open.
        /// </summary>
        static void spotlightForm_LaserPointerClicked(object sender, EventArgs e)
        {
            ClearSpotlight();
            LaserPointer();
            if (SwitchedToLaserPointer != null)
                SwitchedToLaserPointer(sender, e);
        }

        /// <summary>
        /// Follows the same single-instance rule as LaserPointer and uses the same field. A laser
        /// pointer and this variant cannot both be open: whichever was opened first stays, and a
        /// call while either is open does nothing. Only the constructor arguments differ.
        /// </summary>
        public static void SpotlightPointer()
        {
            if (laserPointerForm != null) return;

            if (laserPointerForm == null)
            {
                laserPointerForm = new LaserPointerForm(50, Color.Yellow, 0.5);
                laserPointerForm.SpotLightClicked += new EventHandler(laserPointerForm_SpotLightClicked);
            }
            laserPointerForm.Show();
            laserPointerForm.Activate();
        }

        /// <summary>
        /// Shows the single spotlight overlay. The FormClosed handler clears spotlightForm however
        /// the form closes. A mouse click on the form closes it, and the LaserPointerClicked
        /// subscription switches to the pointer.
        /// </summary>
        public static void Spotlight()
        {
            if (spotlightForm != null) return;

            if (spotlightForm == null)
            {
                spotlightForm = new SpotlightForm();
                spotlightForm.MouseClick += new MouseEventHandler(spotlightForm_MouseClick);
                spotlightForm.FormClosed += new FormClosedEventHandler(spotlightForm_FormClosed);
                spotlightForm.LaserPointerClicked += new EventHandler(spotlightForm_LaserPointerClicked);
            }
            spotlightForm.Show();
            spotlightForm.Activate();
        }

        /// <summary>
        /// Clearing the field here covers closes not made through ClearSpotlight. A later Spotlight
        /// call then builds a new form instead of returning early on a closed one.
        /// </summary>
        static void spotlightForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            spotlightForm = null;
        }

        /// <summary>
        /// Any mouse click on the spotlight form dismisses it through ClearSpotlight, which also
        /// resets the cursor.
        /// </summary>
        static void spotlightForm_MouseClick(object sender, MouseEventArgs e)
        {
            ClearSpotlight();
        }

        /// <summary>
        /// Close raises FormClosed, whose handler also clears the field. The assignment here leaves
        /// the field null in any case.
        /// </summary>
        public static void ClearSpotlight()
        {
            Cursor.Current = Cursors.Default;
            if (spotlightForm != null)
            {
                spotlightForm.Close();
                spotlightForm = null;
            }
        }


        /// <summary>
        /// Shows the single window blind overlay, returning early while one exists. Unlike the
        /// spotlight, the blind gets no click or switch handlers here, only FormClosed to clear the
        /// field.
        /// </summary>
        public static void WindowBlind()
        {
            if (windowBlindForm != null) return;
            
            if (windowBlindForm == null)
            {
                windowBlindForm = new WindowBlindForm();
                windowBlindForm.FormClosed += new FormClosedEventHandler(windowBlindForm_FormClosed);
            }
            windowBlindForm.Show();
            windowBlindForm.Activate();
        }

        /// <summary>
        /// The only place windowBlindForm goes back to null, whether the form closes through
        /// ClearWindowBlind or some other way.
        /// </summary>
        static void windowBlindForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            windowBlindForm = null;
        }

        /// <summary>
        /// Only closes the form. The field is cleared by windowBlindForm_FormClosed, which Close
        /// raises.
        /// </summary>
        public static void ClearWindowBlind()
        {
            if (windowBlindForm != null)
                windowBlindForm.Close();
        }

        /// <summary>
        /// Converts detected hosts into HostSettings marked Active, with Host taken from each
        /// object's ToString. Detection runs without message boxes, so errors are only traced, and
        /// this method returns an empty list instead of null. Contains relies on HostSettings
        /// equality, so two hosts are merged only if that equality treats them as equal.
        /// </summary>
        public List<HostSettings> DetectHosts()
        {
            List<HostSettings> hostsToReturn = new List<HostSettings>();
            List<IRemoteBase> hosts = DetectHosts(false);
            if (hosts != null)
            {
                foreach (IRemoteBase hostOb in hosts)
                {
                    HostSettings setting = new HostSettings();
                    setting.Host = hostOb.ToString();
                    setting.HostInterface = hostOb;
                    setting.SessionID = hostOb.SessionID;
                    setting.Version = hostOb.Version;
                    setting.Active = true;
                    if (!hostsToReturn.Contains(setting))
                            hostsToReturn.Add(setting);
                }
            }
            return hostsToReturn;
        }
        /// <summary>
        /// Runs a fresh HostManager detection and returns null when detection throws, so callers
        /// must handle null. With showMessage, a HID device error shows advice to the user and is
        /// not traced, while any other error is both shown and traced. Without showMessage, both
        /// kinds are only traced.
        /// </summary>
        public static List<IRemoteBase> DetectHosts(bool showMessage)
        {
            HostManager hostManager = new HostManager();
            List<IRemoteBase> hosts = null;
            try { hosts = hostManager.DetectHosts(); }
            catch (UsbLibrary.HIDDeviceException hde)
            {
                if (showMessage)
                    MessageBox.Show("There was an error opening the HID Host. You should try shutting down all Lorvator applications, then unplugging and re-plugging the HID host.");
                else
                    Trace.WriteLine(hde.ToString());
            }
            catch (Exception ge)
            {
                if (showMessage)
                    MessageBox.Show("There was an error detecting remote hosts. Please check the log files for more information.");
        
                Trace.WriteLine(ge.ToString());
            }
            return hosts;
        }

        /// <summary>
        /// Sets the application-wide theme name from the Theme setting. Values 1 to 5 each pick a
        /// theme. Zero, negatives and anything above 5 fall to the default, which is the same theme
        /// as 3. The numbers are matched as literals here, not through OfficeThemes.
        /// </summary>
        public static void SetGlobalTheme()
        {
            int option = Properties.Settings.Default.Theme;
            switch (option)
            {
                case 1:
                    ThemeResolutionService.ApplicationThemeName = "Office2007Silver";
                    break;
                case 2:
                    ThemeResolutionService.ApplicationThemeName = "Office2007Black";
                    break;
                case 3:
                    ThemeResolutionService.ApplicationThemeName = "Office2010Silver";
                    break;
                case 4:
                    ThemeResolutionService.ApplicationThemeName = "Vista";
                    break;
                case 5:
                    ThemeResolutionService.ApplicationThemeName = "Windows7";
                    break;
                default:
                    ThemeResolutionService.ApplicationThemeName = "Office2010Silver";
                    break;
            }
        }

        /// <summary>
        /// Confirm maps to Correct, Clear to Clear, Reject to Wrong, and every other value to None.
        /// </summary>
        public static TestFeedback FeedbackToTestFeedback(Feedback feedback)
        {
            switch (feedback)
            {
                case Feedback.Confirm:
                    return TestFeedback.Correct;
                case Feedback.Clear:
                    return TestFeedback.Clear;
                case Feedback.Reject:
                    return TestFeedback.Wrong;
                default:
                    return TestFeedback.None;
               
            }   
        }

        /// <summary>
        /// Values start at 1, so default(OfficeThemes), which is 0, names no member.
        /// </summary>
        public enum OfficeThemes
        {
            Office2007Blue = 1,
            Office2007Silver = 2,
            Office2007Black = 3,
            Office2010 = 4 
        }

        /// <summary>
        /// CodeBase is a file URI. UriBuilder.Path gives its escaped path, and UnescapeDataString
        /// turns escapes back, so a folder My%20App becomes My App. GetDirectoryName then drops the
        /// file name. The value is recomputed on every read.
        /// </summary>
        public static string AssemblyDirectory
        {
            get
            {
                string codeBase = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;
                UriBuilder uri = new UriBuilder(codeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                return Path.GetDirectoryName(path);
            }
        }

        /// <summary>
        /// process is a name without the .exe extension, as GetProcessesByName expects. The result
        /// is true if at least one process of that name runs on the local computer.
        /// </summary>
        public static bool IsProcessRunning(string process)
        {
            System.Diagnostics.Process[] processEventList = System.Diagnostics.Process.GetProcessesByName(process);
            if (processEventList.Length > 0)
                return true;
            return false;
        }

        /// <summary>
        /// True only when a ContentManager process runs, directly or under the .vshost name of a
        /// debugging host process, and the helper also finds a window handle for the partial
        /// caption Live Editor:. The process test comes first, so the window search is skipped when
        /// neither process exists.
        /// </summary>
        public static bool IsLiveEditorPresentationRunning()
        {
            string name = "ContentManager";
            bool isRunning = false;

            if (IsProcessRunning(name) || IsProcessRunning(name + ".vshost"))
            {
                IntPtr liveEditor = Lorvator.Utility.WIN32Helpers.GetWindowHandleFromPartialCaption("Live Editor:");
                isRunning = (liveEditor != IntPtr.Zero);
            }
            return isRunning;
        }

        /// <summary>
        /// Decides the mode SaveMarkupFile uses. It is true when ContentManager.exe sits in the
        /// same folder as this assembly. Only the file's presence is checked, not whether it is
        /// running.
        /// </summary>
        public static bool IsConnect()
        {
            string pathToContentManager = AssemblyDirectory;
            pathToContentManager = Path.Combine(pathToContentManager, "ContentManager.exe");
            return (File.Exists(pathToContentManager));
        }

        /// <summary>
        /// This and the two checks after it only test whether a file exists next to this assembly.
        /// The file is never opened or loaded.
        /// </summary>
        public static bool IsSurveyInstalled()
        {
            string pathToSurvey = AssemblyDirectory;
            pathToSurvey = Path.Combine(pathToSurvey, "Survey.exe");
            return (File.Exists(pathToSurvey));
        }

        public static bool IsAnswerKeyInstalled()
        {
            string pathToAnswerKey = AssemblyDirectory;
            pathToAnswerKey = Path.Combine(pathToAnswerKey, "AnswerKey.exe");
            return (File.Exists(pathToAnswerKey));
        }

        /// <summary>
        /// Checks for a DLL rather than an executable, in the same assembly folder.
        /// </summary>
        public static bool IsAPToolbarInstalled()
        {
            string pathToAPToolbar = AssemblyDirectory;
            pathToAPToolbar = Path.Combine(pathToAPToolbar, "InteractPower.dll");
            return (File.Exists(pathToAPToolbar));
        }

        /// <summary>
        /// Builds the expected path of Oktopus\Oktopus.exe under an install folder.
        /// Registry.GetValue returns the given default, AssemblyDirectory, when the value is
        /// missing, and null when the key itself is missing. A stored value that is not a string
        /// makes the cast throw. The path is returned whether or not the file exists;
        /// IsOktopusInstalled checks that.
        /// </summary>
        public static string GetOktopusPath()
        {
            string pathToOktopus = AssemblyDirectory;
            string oktopusInstallPath = (String)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Lorvator\Connect", "InstallPath", pathToOktopus);
            // Null here means the key was missing, and the assembly folder stays as the base.
            if (oktopusInstallPath != null)
                pathToOktopus = oktopusInstallPath;
            pathToOktopus = Path.Combine(pathToOktopus, "Oktopus\\Oktopus.exe");

            return pathToOktopus;
        }

        public static bool IsOktopusInstalled()
        {
            string pathToOktopus = GetOktopusPath();
            return (File.Exists(pathToOktopus));
        }

        

        /// <summary>
        /// Returns the executable's full path, or an empty string when it is in neither place.
        /// IsWizTeachInstalled treats empty as not installed. The sibling folder is checked first,
        /// and the registry is read only when that file is missing.
        /// </summary>
        public static string GetWizTeachPath()
        {
            string file = "Lorvator.WizTeach.Main.exe";
            string assemblyPath = AssemblyDirectory;
            // Looks first in a "Lorvator WizTeach" folder next to this assembly's folder, e.g.
            // X\App gives X\Lorvator WizTeach.
            DirectoryInfo lorvatorFolderPath = Directory.GetParent(assemblyPath);
            string pathToWizTeach = Path.Combine(lorvatorFolderPath.FullName, "Lorvator WizTeach");
            string path = Path.Combine(pathToWizTeach, file);

            if (File.Exists(path))
            {
                return path;
            }
            else
            {
                //check the registry for the install directory
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Lorvator\Wizteach");
                // The key's default, unnamed value is taken as the install folder. The file must
                // exist there as well; otherwise the method falls through to the empty string.
                if (key != null)
                {
                    object value = key.GetValue(null);
                    if (value != null)
                    {
                        string installDir = value.ToString();
                        installDir = Path.Combine(installDir, file);
                        if (File.Exists(installDir)) return installDir;
                    }
                }
            }

            return string.Empty;
        }

        public static bool IsWizTeachInstalled()
        {
            string pathToWizTeach = GetWizTeachPath();

            return pathToWizTeach.Length > 0;
        }

        /// <summary>
        /// Returns true when a probed registry key exists and has a default value. IntPtr.Size is 8
        /// only in a 64-bit process, and that decides which App Paths key is opened.
        /// </summary>
        public static bool IsPowerPointInstalled(bool showErrorMessage)
        {
            bool toReturn = true;

            bool is64Bit = IntPtr.Size == 8;
            Microsoft.Win32.RegistryKey key = null;
            if (!is64Bit)
                key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\powerpnt.exe\");
            else
                key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\App Paths\powerpnt.exe\");

            // Falls back to the installer feature key under HKEY_CLASSES_ROOT when the App Paths
            // key is missing or has no default value.
            if ((key == null) || (key.GetValue(null) == null))
            {
                key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"Installer\Features\00004109D60090400000000000F01FEC");// Clasroot, cuz, that's how MS Office Act's
            }

            // Failure requires the fallback key to be missing or to lack a default value as well.
            // The message box appears only when the caller asks for it.
            if ((key == null) || (key.GetValue(null) == null))
            {
                toReturn = false;
                if (showErrorMessage)
                    System.Windows.Forms.MessageBox.Show("ActionPoint requires PowerPoint to function. Please install PowerPoint.", "Error");
            }

            return toReturn;
        }

        /// <summary>
        /// Same as the overload below, with the warning shown if every attempt fails.
        /// </summary>
        public static bool RunPowerPoint()
        {
            return RunPowerPoint(true);
        }

        /// <summary>
        /// Tries powerpnt.exe by name first. When StartProcess reports failure, it tries the
        /// handler executable under the Program Files folder with a fixed quoted argument. It
        /// returns false only when both attempts fail.
        /// </summary>
        public static bool RunPowerPoint(bool showErrorMessage)
        {
            bool toReturn = true;

            if (!Lorvator.Utility.Helpers.StartProcess("powerpnt.exe", null, false))
            {
                string programfiles86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles); // returns C:\Programme oder C:\Program Files (x86)
                string cvhexe = Path.Combine(programfiles86, "Common Files\\Microsoft Shared\\Virtualization Handler\\CVH.EXE");

                // The argument is passed exactly as written, quotes included.
                if (!Lorvator.Utility.Helpers.StartProcess(cvhexe, new string[] { "\"Microsoft PowerPoint 2010 9014006104090000\"" }, false))
                {
                    toReturn = false;
                    if (showErrorMessage)
                        MessageBox.Show("Please make sure PowerPoint is installed.", "Lorvator ActionPoint", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Only the presence of debug.txt next to this assembly matters; its content is not read.
        /// </summary>
        public static bool IsDebug()
        {
            string assemblyDirectory = AssemblyDirectory;
            string path = Path.Combine(assemblyDirectory, "debug.txt");
            return File.Exists(path);
        }

        /// <summary>
        /// Opens the markup grid in one of two ways. With resultfile true, it opens on an existing
        /// results file with NewFile false. Otherwise it builds a new markup from markupFile and a
        /// participant list the user picks, with NewFile true. If the picker is cancelled, the grid
        /// is still shown, with none of Results, Participants or MarkupFile set by this method.
        /// </summary>
        public static void DoMarkup(string markupFile, bool resultfile)
        {
            MarkupGridForm markupForm = new MarkupGridForm();
            if (resultfile)
            {
                markupForm.Results = new ParticipantList(markupFile);
                markupForm.NewFile = false;
            }

            else
            {
                ParticipantList markupFileMarkup = new ParticipantList(markupFile);
                ParticipantListSelectForm form = new ParticipantListSelectForm();
                if (DialogResult.OK == form.ShowDialog())
                {
                    markupForm.Participants = form.ParticipantList;
                    markupForm.MarkupFile = markupFileMarkup;
                    markupForm.NewFile = true;
                }
            }

            // The dialog result is not used. The grid is modal, so this method returns only after
            // it closes.
            if (markupForm.ShowDialog() == DialogResult.OK) { }
        }

        /// <summary>
        /// Saves the presentation's markup in one of two modes, chosen by IsConnect. Without
        /// ContentManager.exe, the user picks the path in a save dialog. With it, the file goes
        /// into the default results folder under the activity name and is registered with
        /// ResultsFileManager. Cancelling either dialog returns without saving.
        /// </summary>
        public static void SaveMarkupFile(IPresentation presentation)
        {
            string activityName = presentation.ActivityName;
            string markupFolderPath = Lorvator.IO.IO.DefaultResultsFolder;
            string pathToSave = string.Empty;

            if (!IsConnect())
            {
                using (SaveFileDialog FD = new SaveFileDialog())
                {
                    // When the presentation has an activity name, the dialog suggests it plus
                    // .Markup as the file name. AddExtension appends the extension if the user
                    // types a name without one.
                    FD.Filter = "Markup Files (*.Markup)|*.Markup||";
                    FD.AddExtension = true;
                    if (!string.IsNullOrEmpty(activityName))
                        FD.FileName = activityName + ".Markup";
                    if (DialogResult.OK == FD.ShowDialog())
                    {
                        pathToSave = FD.FileName;
                    }
                    else
                        return;
                }
            }
            else
            {
                // An activity name is required in this mode because it becomes the file name. The
                // user is asked for one when it is null or empty.
                if ((presentation.ActivityName == null) || (presentation.ActivityName.Length == 0))
                {
                    Lorvator.Utility.Dialogs.InputForm ifrm = new Lorvator.Utility.Dialogs.InputForm();
                    ifrm.Description = "Please enter a Activity Name";
                    if (DialogResult.OK == ifrm.ShowDialog())
                    {
                        activityName = ifrm.Input;
                    }
                    else return;
                }

                // Appends the extension unless it is already there in any letter case. Quiz1
                // becomes Quiz1.Markup, while Quiz1.markup is kept as typed. The name is then
                // joined to DefaultResultsFolder.
                if (!activityName.ToUpper().EndsWith(".MARKUP"))
                    activityName += ".Markup";
                pathToSave = Path.Combine(markupFolderPath, activityName);
            }
            
            // SaveMarkup gets false here for the same argument to which GenerateMarkupFile passes
            // true.
            ParticipantList markup = new ParticipantList();
            markup.SaveMarkup(pathToSave, presentation, false);

            // IsConnect is checked again after saving. In this mode the file is registered and the
            // message shows only the name, while the other mode shows the full path.
            if (IsConnect())
            {
                ResultsFileManager manager = new ResultsFileManager(false);
                manager.AddMarkupFile(pathToSave);
                MessageBox.Show("Markup file has been saved to the Results Manager in the Markup Files folder as : " + activityName, "Lorvator ActionPoint");
            }
            else
            {
                MessageBox.Show("Markup file has been saved as: " + System.Environment.NewLine + pathToSave, "Lorvator ActionPoint");
             }
        }

        /// <summary>
        /// Writes the presentation's markup to a new temporary path and returns that path, leaving
        /// the file to the caller. GetTempFileName creates an empty .tmp file. The path's .tmp is
        /// then replaced by .markup, so tmp3A.tmp becomes tmp3A.markup, which is where SaveMarkup
        /// writes.
        /// </summary>
        public static string GenerateMarkupFile(IPresentation presentation)
        {
            string tempPath = Path.GetTempFileName();
            if (tempPath.ToLower().EndsWith(".tmp"))
                tempPath = tempPath.Replace(".tmp", ".markup");
            string activityName = presentation.ActivityName;
            ParticipantList markup = new ParticipantList();
            markup.SaveMarkup(tempPath, presentation, true);
            return tempPath;
        }

        // non-alpha area of the bitmap is switched off
        public static System.Drawing.Region GetRegion(System.Drawing.Bitmap _img, System.Drawing.Color color)
        {
            // The key colour is rebuilt from R, G and B only, so it is always fully opaque. A
            // pixel matches only when its ARGB value is exactly that, and a pixel with any other
            // alpha counts as part of the region.
            Color _keyColor = System.Drawing.Color.FromArgb(color.R, color.G, color.B);

            // Starts empty and grows by one rectangle per horizontal run of non-key pixels. The
            // caller receives the Region, which is disposable, and owns it.
            Region activeRegion = new Region();
            activeRegion.MakeEmpty();

            Rectangle rgn = new Rectangle(0, 0, 0, 0);

            // pressed is true while the scan is inside a run, and rgn.X holds where that run
            // began. Take a row of five pixels K A A K B with key K. The run starting at x=1
            // closes at x=3 with width 2. The run starting at x=4 is still open at the row's end,
            // so it is closed there with width 5 - 4 = 1.
            bool pressed = false;
            // for each line
            for (int y = 0; y < _img.Height; y++)
            {
                for (int x = 0; x < _img.Width; x++)
                {
                    if (!pressed)
                    {
                        if (_img.GetPixel(x, y) != _keyColor)
                        {
                            pressed = true;
                            rgn.X = x;
                            rgn.Y = y;
                            rgn.Height = 1;
                        }
                    }
                    else
                    {
                        if (_img.GetPixel(x, y) == _keyColor)
                        {
                            pressed = false;
                            rgn.Width = x - rgn.X;
                            activeRegion.Union(rgn);
                        }
                    }
                }
                // Closing an open run at the row's end keeps runs from spanning two rows, and
                // resetting pressed makes the next row start outside a run. A bitmap of only key
                // pixels yields an empty region.
                if (pressed) // reach image edge with none alpha region
                {
                    pressed = false;
                    rgn.Width = _img.Width - rgn.X;
                    activeRegion.Union(rgn);
                }
            }

            return activeRegion;
        }

        /// <summary>
        /// Maps a question-type label to QuestionType, ignoring case through ToUpper, so
        /// questionType must not be null. Several labels share one type. Plain SEQUENCE, with no
        /// count, maps to Numeric rather than a Sequence type. OTHER, NONE, INFORMATION and any
        /// label not listed give None.
        /// </summary>
        public static QuestionType MapQuestionType(string questionType)
        {
            QuestionType type = QuestionType.None;
            switch (questionType.ToUpper())
            {
                case "YESNO":
                case "YES/NO":
                    type = QuestionType.YesNo;
                    break;
                case "TRUEFALSE":
                case "TRUE/FALSE":
                    type = QuestionType.TrueFalse;
                    break;
                case "NUMERIC":
                case "SEQUENCE":
                    type = QuestionType.Numeric;
                    break;
                case "MULTIPLECHOICE 2":
                    type = QuestionType.MultipleChoice2;
                    break;
                case "MULTIPLECHOICE 3":
                    type = QuestionType.MultipleChoice3;
                    break;
                case "MULTIPLECHOICE 4":
                    type = QuestionType.MultipleChoice4;
                    break;
                case "MULTIPLECHOICE 5":
                    type = QuestionType.MultipleChoice5;
                    break;
                case "MULTIPLECHOICE 6":
                    type = QuestionType.MultipleChoice6;
                    break;
                case "MULTIPLEMARK 2":
                    type = QuestionType.MultipleMark2;
                    break;
                case "MULTIPLEMARK 3":
                    type = QuestionType.MultipleMark3;
                    break;
                case "MULTIPLEMARK 4":
                    type = QuestionType.MultipleMark4;
                    break;
                case "MULTIPLEMARK 5":
                    type = QuestionType.MultipleMark5;
                    break;
                case "MULTIPLEMARK 6":
                    type = QuestionType.MultipleMark6;
                    break;
                case "RATINGSCALE -5 TO 5":
                    type = QuestionType.MinToPlus5;
                    break;
                case "RATINGSCALE -3 TO 3":
                    type = QuestionType.MinToPlus3;
                    break;
                case "RATINGSCALE 1 TO 5":
                    type = QuestionType._1To5;
                    break;
                case "RATINGSCALE 1 TO 7":
                    type = QuestionType._1To7;
                    break;
                case "RATINGSCALE 1 TO 10":
                    type = QuestionType._1To10;
                    break;
                case "FILL IN BLANK 1":
                    type = QuestionType.FillInBlank_1;
                    break;
                case "FILL IN BLANK 2":
                    type = QuestionType.FillInBlank_2;
                    break;
                case "FILL IN BLANK 3":
                    type = QuestionType.FillInBlank_3;
                    break;
                case "TEXTINPUT":
                case "SHORT ANSWER":
                    type = QuestionType.ShortAnswer;
                    break;
                case "TEXT RESPONSE":
                case "TEXT EDIT":
                case "TEXT ANSWER":
                case "LONG ANSWER":
                    type = QuestionType.LongAnswer;
                    break;
                case "EQUATION":
                    type = QuestionType.Equation;
                    break;
                case "SEQUENCE 2":
                    type = QuestionType.Sequence_2;
                    break;
                case "SEQUENCE 3":
                    type = QuestionType.Sequence_3;
                    break;
                case "SEQUENCE 4":
                    type = QuestionType.Sequence_4;
                    break;
                case "SEQUENCE 5":
                    type = QuestionType.Sequence_5;
                    break;
                case "SEQUENCE 6":
                    type = QuestionType.Sequence_6;
                    break;
                case "SEQUENCE 7":
                    type = QuestionType.Sequence_7;
                    break;
                case "SEQUENCE 8":
                    type = QuestionType.Sequence_8;
                    break;
                case "SEQUENCE 9":
                    type = QuestionType.Sequence_9;
                    break;
                case "OTHER":
                case "NONE":
                case "INFORMATION":
                    type = QuestionType.None;
                    break;
                
            }
            return type;
        }

        /// <summary>
        /// Builds the label for a QuestionType, and types not listed give Other. Ranking_2 to
        /// Ranking_5 and Sequence_2 to Sequence_5 give the same labels, so passing either result
        /// through MapQuestionType yields a Sequence type. LongAnswer gives Text Answer, which
        /// MapQuestionType maps back to LongAnswer.
        /// </summary>
        public static string MapQuestionTypeToMenuTag(QuestionType questionType)
        {
            string type = "Other";
            switch (questionType)
            {
                case QuestionType.YesNo:
                    type = "YesNo";
                    break;
                case QuestionType.TrueFalse:
                    type = "TrueFalse";
                    break;
                case QuestionType.Numeric:
                    type = "Numeric";
                    break;
                case QuestionType.Ranking_2:
                    type = "Sequence 2";
                    break;
                case QuestionType.Ranking_3:
                    type = "Sequence 3";
                    break;
                case QuestionType.Ranking_4:
                    type = "Sequence 4";
                    break;
                case QuestionType.Ranking_5:
                    type = "Sequence 5";
                    break;
                case QuestionType.MultipleChoice2:
                    type = "MultipleChoice 2";
                    break;
                case QuestionType.MultipleChoice3:
                    type = "MultipleChoice 3";
                    break;
                case QuestionType.MultipleChoice4:
                    type = "MultipleChoice 4";
                    break;
                case QuestionType.MultipleChoice5:
                    type = "MultipleChoice 5";
                    break;
                case QuestionType.MultipleChoice6:
                    type = "MultipleChoice 6";
                    break;
                case QuestionType.MultipleMark2:
                    type = "MultipleMark 2";
                    break;
                case QuestionType.MultipleMark3:
                    type = "MultipleMark 3";
                    break;
                case QuestionType.MultipleMark4:
                    type = "MultipleMark 4";
                    break;
                case QuestionType.MultipleMark5:
                    type = "MultipleMark 5";
                    break;
                case QuestionType.MultipleMark6:
                    type = "MultipleMark 6";
                    break;
                case QuestionType.MinToPlus5:
                    type = "RatingScale -5 to 5";
                    break;
                case QuestionType.MinToPlus3:
                    type = "RatingScale -3 to 3";
                    break;
                case QuestionType._1To5:
                    type = "RatingScale 1 to 5";
                    break;
                case QuestionType._1To7:
                    type = "RatingScale 1 to 7";
                    break;
                case QuestionType._1To10:
                    type = "RatingScale 1 to 10";
                    break;
                case QuestionType.FillInBlank_1:
                    type = "Fill in Blank 1";
                    break;
                case QuestionType.FillInBlank_2:
                    type = "Fill in Blank 2";
                    break;
                case QuestionType.FillInBlank_3:
                    type = "Fill in Blank 3";
                    break;
                case QuestionType.ShortAnswer:
                    type = "Short Answer";
                    break;
                case QuestionType.Equation:
                    type = "Equation";
                    break;
                case QuestionType.LongAnswer:
                    type = "Text Answer";
                    break;
                case QuestionType.Sequence_2:
                    type = "Sequence 2";
                    break;
                case QuestionType.Sequence_3:
                    type = "Sequence 3";
                    break;
                case QuestionType.Sequence_4:
                    type = "Sequence 4";
                    break;
                case QuestionType.Sequence_5:
                    type = "Sequence 5";
                    break;
                case QuestionType.Sequence_6:
                    type = "Sequence 6";
                    break;
                case QuestionType.Sequence_7:
                    type = "Sequence 7";
                    break;
                case QuestionType.Sequence_8:
                    type = "Sequence 8";
                    break;
                case QuestionType.Sequence_9:
                    type = "Sequence 9";
                    break;
                case QuestionType.None:
                    type = "Other";
                    break;
            }
            return type;
        }

        /// <summary>
        /// Translates the compact tag form, such as MULTIPLECHOICECAPITALSTWO or
        /// RATINGSCALEMIN5TOPLUS5, into the label form used by MapQuestionTypeToMenuTag, ignoring
        /// case. TEXTEDIT gives Text Edit, which MapQuestionType maps to LongAnswer. Unknown tags
        /// give Other.
        /// </summary>
        public static string MapQuestionTagToAKString(string type)
        {
            string toReturn = "Other";
            switch (type.ToUpper())
            {
                case "YESNO":
                    toReturn = "YesNo";
                    break;
                case "TRUEFALSE":
                    toReturn = "TrueFalse";
                    break;
                case "NUMERIC":
                     toReturn = "Numeric";
                    break;
                case "MULTIPLECHOICECAPITALSTWO":
                    toReturn = "MultipleChoice 2";
                    break;
                case "MULTIPLECHOICECAPITALSTHREE":
                    toReturn = "MultipleChoice 3";
                    break;
                case "MULTIPLECHOICECAPITALSFOUR":
                    toReturn = "MultipleChoice 4";
                    break;
                case "MULTIPLECHOICECAPITALSFIVE":
                    toReturn = "MultipleChoice 5";
                    break;
                case "MULTIPLECHOICECAPITALSSIX":
                    toReturn = "MultipleChoice 6";
                    break;
                case "MULTIPLEMARKCAPITALSTWO":
                    toReturn = "MultipleMark 2";
                    break;
                case "MULTIPLEMARKCAPITALSTHREE":
                    toReturn = "MultipleMark 3";
                    break;
                case "MULTIPLEMARKCAPITALSFOUR":
                    toReturn = "MultipleMark 4";
                    break;
                case "MULTIPLEMARKCAPITALSFIVE":
                    toReturn = "MultipleMark 5";
                    break;
                case "MULTIPLEMARKCAPITALSSIX":
                    toReturn = "MultipleMark 6";
                    break;
                case "RATINGSCALEMIN5TOPLUS5":
                    toReturn = "RatingScale -5 to 5";
                    break;
                case "RATINGSCALEMIN3TOPLUS3":
                    toReturn = "RatingScale -3 to 3";
                    break;
                case "RATINGSCALE1TO5":
                    toReturn = "RatingScale 1 to 5";
                    break;
                case "RATINGSCALE1TO7":
                    toReturn = "RatingScale 1 to 7";
                    break;
                case "RATINGSCALE1TO10":
                    toReturn = "RatingScale 1 to 10";
                    break;
                case "SHORTANSWER30CHARS":
                    toReturn = "Short Answer";
                    break;
                case "EQUATION":
                    toReturn = "Equation";
                    break;
                case "LONGANSWER":
                    toReturn = "Text Answer";
                    break;
                case "TEXTEDIT":
                    toReturn = "Text Edit";
                    break;
                case "SIMPLESEQUENCE2":
                    toReturn = "Sequence 2";
                    break;
                case "SIMPLESEQUENCE3":
                    toReturn = "Sequence 3";
                    break;
                case "SIMPLESEQUENCE4":
                    toReturn = "Sequence 4";
                    break;
                case "SIMPLESEQUENCE5":
                    toReturn = "Sequence 5";
                    break;
                case "SIMPLESEQUENCE6":
                    toReturn = "Sequence 6";
                    break;
                case "SIMPLESEQUENCE7":
                    toReturn = "Sequence 7";
                    break;
                case "SIMPLESEQUENCE8":
                    toReturn = "Sequence 8";
                    break;
                case "SIMPLESEQUENCE9":
                    toReturn = "Sequence 9";
                    break;
                default:
                    toReturn = "Other";
                    break;
            }

             return toReturn;
        }


        /// <summary>
        /// Takes the same tags as MapQuestionTagToAKString but returns a localised display label
        /// and sets type. A compound label joins a category and a count with a colon and a space.
        /// For example, SIMPLESEQUENCE3 gives the Sequence label, then ': ', then the ThreeChoice
        /// label, with type Sequence_3. SIMPLESEQUENCE9 is not listed here, so it gives the Other
        /// label with type None. TEXTEDIT keeps its own label but reports LongAnswer.
        /// </summary>
        public static string MapQuestionTagToHumanString(string tag, out QuestionType type)
        {
            // type starts as None and only the listed tags change it, so the default branch leaves
            // it None.
            type = QuestionType.None;
            string toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Label.None];

            switch (tag.ToUpper())
            {
                case "YESNO":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.YesDashNo];
                    type = QuestionType.YesNo;
                    break;
                case "TRUEFALSE":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.TrueDashFalse];
                    type = QuestionType.TrueFalse;
                    break;
                case "NUMERIC":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.Numeric];
                    type = QuestionType.Numeric;
                    break;
                case "SIMPLESEQUENCE2":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.Sequence] + ": " + Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.TwoChoice];
                    type = QuestionType.Sequence_2;
                    break;
                case "SIMPLESEQUENCE3":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.Sequence] + ": " + Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.ThreeChoice];
                    type = QuestionType.Sequence_3;
                    break;
                case "SIMPLESEQUENCE4":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.Sequence] + ": " + Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.FourChoice];
                    type = QuestionType.Sequence_4;
                    break;
                case "SIMPLESEQUENCE5":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.Sequence] + ": " + Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.FiveChoice];
                    type = QuestionType.Sequence_5;
                    break;
                case "SIMPLESEQUENCE6":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.Sequence] + ": " + Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.SixChoice];
                    type = QuestionType.Sequence_6;
                    break;
                case "SIMPLESEQUENCE7":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.Sequence] + ": " + Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.SevenChoice];
                    type = QuestionType.Sequence_7;
                    break;
                case "SIMPLESEQUENCE8":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.Sequence] + ": " + Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.EightChoice];
                    type = QuestionType.Sequence_8;
                    break;
                case "MULTIPLECHOICECAPITALSTWO":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.MultipleChoice] + ": " + Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.TwoChoice];
                    type = QuestionType.MultipleChoice2;
                    break;
                case "MULTIPLECHOICECAPITALSTHREE":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.MultipleChoice] + ": " + Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.ThreeChoice];
                    type = QuestionType.MultipleChoice3;
                    break;
                case "MULTIPLECHOICECAPITALSFOUR":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.MultipleChoice] + ": " + Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.FourChoice];
                    type = QuestionType.MultipleChoice4;
                    break;
                case "MULTIPLECHOICECAPITALSFIVE":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.MultipleChoice] + ": " + Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.FiveChoice];
                    type = QuestionType.MultipleChoice5;
                    break;
                case "MULTIPLECHOICECAPITALSSIX":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.MultipleChoice] + ": " + Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.SixChoice];
                    type = QuestionType.MultipleChoice6;
                    break;
                case "MULTIPLEMARKCAPITALSTWO":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.MultipleMark] + ": " + Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.TwoChoice];
                    type = QuestionType.MultipleMark2;
                    break;
                case "MULTIPLEMARKCAPITALSTHREE":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.MultipleMark] + ": " + Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.ThreeChoice];
                    type = QuestionType.MultipleMark3;
                    break;
                case "MULTIPLEMARKCAPITALSFOUR":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.MultipleMark] + ": " + Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.FourChoice];
                    type = QuestionType.MultipleMark4;
                    break;
                case "MULTIPLEMARKCAPITALSFIVE":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.MultipleMark] + ": " + Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.FiveChoice];
                    type = QuestionType.MultipleMark5;
                    break;
                case "MULTIPLEMARKCAPITALSSIX":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.MultipleMark] + ": " + Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.SixChoice];
                    type = QuestionType.MultipleMark6;
                    break;
                case "RATINGSCALEMIN5TOPLUS5":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.RatingScale] + ": " + Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.Min5To5];
                    type = QuestionType.MinToPlus5;
                    break;
                case "RATINGSCALEMIN3TOPLUS3":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.RatingScale] + ": " + Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.Min3To3];
                    type = QuestionType.MinToPlus3;
                    break;
                case "RATINGSCALE1TO5":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.RatingScale] + ": " + Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.OneTo5];
                    type = QuestionType._1To5;
                    break;
                case "RATINGSCALE1TO7":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.RatingScale] + ": " + Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.OneTo7];
                    type = QuestionType._1To7;
                    break;
                case "RATINGSCALE1TO10":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.RatingScale] + ": " + Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.OneTo10];
                    type = QuestionType._1To10;
                    break;
                case "SHORTANSWER30CHARS":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.ShortAnswer];
                    type = QuestionType.ShortAnswer;
                    break;
                case "EQUATION":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.Equation];
                    type = QuestionType.Equation;
                    break;
                case "LONGANSWER":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.LongAnswer];
                    type = QuestionType.LongAnswer;
                    break;
                case "TEXTEDIT":
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.QuestionType.TextEdit];
                    type = QuestionType.LongAnswer;
                    break;
                default:
                    toReturn = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Label.Other];
                    break;
            }
            return toReturn;
        }

        /// <summary>
        /// Returns the answer codes for a type, in display order, as a new list on each call.
        /// Letter types share lists by count, so MultipleChoice3, Ranking_3 and MultipleMark3 all
        /// give A, B, C. Signed scales write zero as -0, so MinToPlus5 gives 11 entries: -5 to -1,
        /// then -0, then 1 to 5. Every type not given letters or numbers here gets an empty list.
        /// </summary>
        public static List<string> GetAnswerOptions(QuestionType questionType)
        {
            List<string> answers = new List<string>();
            switch (questionType)
            {
                case QuestionType.YesNo:
                    answers.Add("Y");
                    answers.Add("N");
                    break;
                case QuestionType.TrueFalse:
                    answers.Add("T");
                    answers.Add("F");
                    break;
                case QuestionType.Numeric:
                    break;
                case QuestionType.MultipleChoice2:
                case QuestionType.Ranking_2:
                case QuestionType.MultipleMark2:
                    answers.Add("A");
                    answers.Add("B");
                    break;
                case QuestionType.MultipleChoice3:
                case QuestionType.Ranking_3:
                case QuestionType.MultipleMark3:
                    answers.Add("A");
                    answers.Add("B");
                    answers.Add("C");
                    break;
                case QuestionType.MultipleChoice4:
                case QuestionType.Ranking_4:
                case QuestionType.MultipleMark4:
                    answers.Add("A");
                    answers.Add("B");
                    answers.Add("C");
                    answers.Add("D");
                    break;
                case QuestionType.MultipleChoice5:
                case QuestionType.Ranking_5:
                case QuestionType.MultipleMark5:
                    answers.Add("A");
                    answers.Add("B");
                    answers.Add("C");
                    answers.Add("D");
                    answers.Add("E");
                    break;
                case QuestionType.MultipleChoice6:
                case QuestionType.MultipleMark6:
                    answers.Add("A");
                    answers.Add("B");
                    answers.Add("C");
                    answers.Add("D");
                    answers.Add("E");
                    answers.Add("F");
                    break;
                case QuestionType.MinToPlus5:
                    answers.Add("-5");
                    answers.Add("-4");
                    answers.Add("-3");
                    answers.Add("-2");
                    answers.Add("-1");
                    answers.Add("-0");
                    answers.Add("1");
                    answers.Add("2");
                    answers.Add("3");
                    answers.Add("4");
                    answers.Add("5");
                    break;
                case QuestionType.MinToPlus3:
                    answers.Add("-3");
                    answers.Add("-2");
                    answers.Add("-1");
                    answers.Add("-0");
                    answers.Add("1");
                    answers.Add("2");
                    answers.Add("3");
                    break;
                case QuestionType._1To5:
                    answers.Add("1");
                    answers.Add("2");
                    answers.Add("3");
                    answers.Add("4");
                    answers.Add("5");
                    break;
                case QuestionType._1To7:
                    answers.Add("1");
                    answers.Add("2");
                    answers.Add("3");
                    answers.Add("4");
                    answers.Add("5");
                    answers.Add("6");
                    answers.Add("7");
                    break;
                case QuestionType._1To10:
                    answers.Add("1");
                    answers.Add("2");
                    answers.Add("3");
                    answers.Add("4");
                    answers.Add("5");
                    answers.Add("6");
                    answers.Add("7");
                    answers.Add("8");
                    answers.Add("9");
                    answers.Add("10");
                    break;
                case QuestionType.None:
                    break;
                case QuestionType.ShortAnswer:
                    break;
                case QuestionType.FillInBlank_1:
                case QuestionType.FillInBlank_2:
                case QuestionType.FillInBlank_3:
                    break;

            }
            return answers;
        }

        /// <summary>
        /// Builds a number from the current local time. The parts are the year without century or
        /// padding (%y), the day of the year as plain digits, then two-digit minutes and seconds.
        /// The ### format has no effect because that argument is already a string. For example,
        /// year 12, day 345, minute 06 and second 59 give 123450659.
        /// </summary>
        public static uint GenerateTestNumber()
        {
            DateTime now = DateTime.Now;

            string testNumber = string.Format("{0:%y}{1:###}{0:mm}{0:ss}", now, now.DayOfYear.ToString());
            // Only a nine-character string loses index 7, the tens digit of the seconds, so the
            // example becomes 12345059. A one-digit year or a day below 100 gives a shorter
            // string, which is kept whole. At most eight digits remain, so the value fits in a
            // uint.
            if (testNumber.Length == 9)
                testNumber = testNumber.Remove(7, 1);
            return Convert.ToUInt32(testNumber);
        }

        /// <summary>
        /// Loads one plugin file and returns a new instance of its first service plugin type. It
        /// returns null when the file is missing, cannot be loaded, holds no such type, or fails
        /// while its types are read or created. currentPluginPath is set before LoadFrom, so
        /// resolve requests whose name appears in that path are served from this file.
        /// </summary>
        public static ILorvatorServicePlugin GetServicePlugin(string pluginPath)
        {
            try
            {
                // A missing file returns null before currentPluginPath is changed.
                if (!File.Exists(pluginPath))
                    return null;

                currentPluginPath = pluginPath;
                Assembly assembly = Assembly.LoadFrom(pluginPath);
                if (assembly != null)
                {
                    try
                    {
                        Type[] Types = assembly.GetTypes();
                        foreach (Type type in Types)
                        {
                            // Returns the first concrete type, in GetTypes order, that implements the
                            // interface. That type needs a public parameterless constructor. Any
                            // failure, including a type that cannot be created, ends with null.
                            if (typeof(ILorvatorServicePlugin).IsAssignableFrom(type) && !type.IsAbstract)
                            {
                                ILorvatorServicePlugin plugin = (ILorvatorServicePlugin)Activator.CreateInstance(type);
                                return plugin;
                            }
                        }
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        // GetTypes throws ReflectionTypeLoadException when some types cannot be
                        // loaded. Each loader exception is traced, and no plugin is returned from
                        // this file.
                        foreach (Exception loaderException in ex.LoaderExceptions)
                        {
                            Trace.WriteLine(loaderException.ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(pluginPath);
                        Trace.WriteLine(ex.ToString());
                    }
                }

            }
            catch (Exception)
            { } // ignoring this
            return null;
        }
        /// <summary>
        /// Finds a plugin by PluginID through GetServicePlugins, so every service plugin type in
        /// the folder is instantiated on each call. Only the first match, in folder and type order,
        /// is returned, and the rest are dropped. The result is null when no PluginID matches.
        /// </summary>
        public static ILorvatorServicePlugin GetServicePlugin(Guid pluginID)
        {
            List<ILorvatorServicePlugin> serviceList = GetServicePlugins();
            foreach (ILorvatorServicePlugin service in serviceList)
            {
                if (service.PluginID == pluginID)
                {
                    return service;
                }
            }
            return null;
        }
        /// <summary>
        /// Scans every *.DLL in the Plugins folder, given as full paths by GetFiles, and creates
        /// one instance of each concrete service plugin type found. A missing folder gives an empty
        /// list. Each call creates new instances, even though loading a file again returns the
        /// assembly already loaded from it.
        /// </summary>
        public static List<ILorvatorServicePlugin> GetServicePlugins()
        {
            List<ILorvatorServicePlugin> toReturn = new List<ILorvatorServicePlugin>();
            try
            {
                string assemblyPath = AssemblyDirectory;
                string pluginsFolderPath = System.IO.Path.Combine(assemblyPath, "Plugins");

                if (!Directory.Exists(pluginsFolderPath))
                    return toReturn;

                string[] files = Directory.GetFiles(pluginsFolderPath, "*.DLL");
                foreach (string file in files)
                {
                    // A file in Plugins that is not a loadable assembly is traced and skipped, and
                    // the scan goes on with the next file.
                    Assembly assembly = null;
                    try
                    {
                        assembly = Assembly.LoadFrom(file);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(file);
                        Trace.WriteLine(ex.ToString());
                    }
                    if (assembly != null)
                    {
                        try
                        {
                            Type[] Types = assembly.GetTypes();
                            foreach (Type type in Types)
                            {
                                // IsAssignableFrom is also true for the interface itself.
                                // Interfaces count as abstract, so !IsAbstract keeps the interface
                                // and abstract bases out. A type without a public parameterless
                                // constructor makes CreateInstance throw.
                                if (typeof(ILorvatorServicePlugin).IsAssignableFrom(type) && !type.IsAbstract)
                                {
                                    // Plugins are added as they are created. If a later type in
                                    // the same assembly throws, the ones added before it stay, and
                                    // the rest of that assembly is skipped.
                                    ILorvatorServicePlugin plugin = (ILorvatorServicePlugin)Activator.CreateInstance(type);
                                    toReturn.Add(plugin);
                                }
                            }
                        }
                        catch (ReflectionTypeLoadException ex)
                        {
                            foreach (Exception loaderException in ex.LoaderExceptions)
                            {
                                Trace.WriteLine(loaderException.ToString());
                            }
                        }
                        catch (Exception ex)
                        { 
                            Trace.WriteLine(file);
                            Trace.WriteLine(ex.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only errors outside the per-file handling, such as failing to read the folder,
                // reach this trace. The list built so far is still returned.
                Trace.WriteLine(ex.ToString());
            } // ignoring this
            return toReturn;
        }

        /// <summary>
        /// Runs the same scan as GetServicePlugins, but for data plugin types. A missing folder
        /// gives an empty list, and each call builds new instances.
        /// </summary>
        public static List<ILorvatorDataPlugin> GetPlugins()
        {
            List<ILorvatorDataPlugin> toReturn = new List<ILorvatorDataPlugin>();
            try
            {
                string assemblyPath = AssemblyDirectory;
                string pluginsFolderPath = System.IO.Path.Combine(assemblyPath, "Plugins");

                if (!Directory.Exists(pluginsFolderPath))
                    return toReturn;

                string[] files = Directory.GetFiles(pluginsFolderPath, "*.DLL");
                foreach (string file in files)
                {
                    // Same loading rule as GetServicePlugins: a file that fails to load is
                    // skipped. Failures inside one assembly are dropped without any trace.
                    Assembly assembly = null;
                    try
                    {
                        assembly = Assembly.LoadFrom(file);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(file);
                        Trace.WriteLine(ex.ToString());
                    }
                    if (assembly != null)
                    {
                        try
                        {
                            Type[] Types = assembly.GetTypes();
                            foreach (Type type in Types)
                            {
                                // Each scan picks only its own interface. A class implementing
                                // both plugin interfaces would be created once by each method.
                                if (typeof(ILorvatorDataPlugin).IsAssignableFrom(type) && !type.IsAbstract)
                                {
                                    // Plugins created before a failing type in the same assembly
                                    // stay in the list.
                                    ILorvatorDataPlugin plugin = (ILorvatorDataPlugin)Activator.CreateInstance(type);
                                    toReturn.Add(plugin);
                                }
                            }
                        }
                        catch (Exception)
                        { }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached only by errors outside the per-file handling. The partial list is still
                // returned.
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            } // ignoring this
            return toReturn;
        }

        #region Properties
        /// <summary>
        /// The base name must match the full name of the embedded resource table in this assembly,
        /// or lookups through this manager throw MissingManifestResourceException.
        /// </summary>
        public static ResourceManager Resources
        {
            get
            {
                if (resources == null)
                    resources = new ResourceManager("Lorvator.ActionPoint.Properties.Resources", typeof(ActionPoint).Assembly);
                return resources;
            }
            set
            {
                resources = value;
            }
        }

        /// <summary>
        /// The setter swaps in another manager without disposing or otherwise touching the old one.
        /// </summary>
        public static ChartManager ChartManager
        {
            get 
            {
                if (chartManager == null)
                    chartManager = new ChartManager();
                return chartManager; 
            }
            set
            {
                chartManager = value;
            }
        }

        /// <summary>
        /// The form properties from here through TestProgressForm share one pattern. The getter
        /// creates the form when the field is null, and the setter disposes the old form when a
        /// different one is assigned. Assigning null disposes the current form, and the next read
        /// builds a new one. Assigning the same form again leaves it untouched.
        /// </summary>
        public static QuestionForm QuestionForm
        {
            get
            {
                // The getter does not check IsDisposed, so a form disposed elsewhere is returned
                // as it is until null is assigned.
                if (questionForm == null)
                    questionForm = new QuestionForm();
                return questionForm;
            }
            set
            {
                if ((questionForm != value) && questionForm != null)
                    questionForm.Dispose();
                questionForm = value;
            }
        }

        public static LorvatorToolbar LorvatorToolbar
        {
            get
            {
                if (lorvatorToolbar == null)
                    lorvatorToolbar = new LorvatorToolbar();
                return lorvatorToolbar;
            }
            set
            {
                if ((lorvatorToolbar != value) && lorvatorToolbar != null)
                    lorvatorToolbar.Dispose();
                lorvatorToolbar = value;
            }
        }

        public static PickForm PickForm
        {
            get
            {
                if (pickForm == null)
                    pickForm = new PickForm();
                return ActionPoint.pickForm;
            }
            set
            {
                if ((pickForm != value) && pickForm != null)
                    pickForm.Dispose();
                pickForm = value;
            }
        }

        public static SessionInfoForm SessionForm
        {
            get
            {
                if (sessionForm == null)
                    sessionForm = new SessionInfoForm();
                return ActionPoint.sessionForm;
            }
            set
            {
                if ((sessionForm != value) && sessionForm != null)
                    sessionForm.Dispose();
                sessionForm = value;
            }
        }
        public static MarkingGridForm MarkingGridForm
        {
            get
            {
                if (markingGridForm == null)
                    markingGridForm = new MarkingGridForm();
                return ActionPoint.markingGridForm;
            }
            set
            {
                if ((markingGridForm != value) && markingGridForm != null)
                    markingGridForm.Dispose();
                markingGridForm = value;
            }
        }

        public static TestProgressForm TestProgressForm
        {
            get
            {
                if (testProgressForm == null)
                    testProgressForm = new TestProgressForm();
                return ActionPoint.testProgressForm;
            }
            set
            {
                if ((testProgressForm != value) && testProgressForm != null)
                    testProgressForm.Dispose();
                testProgressForm = value;
            }
        }

        /// <summary>
        /// Unlike the properties above, these three only report the current overlay and never
        /// create one. Each returns null before its show method has run and after its field has
        /// been cleared.
        /// </summary>
        public static LaserPointerForm LaserPointerForm
        {
            get
            {
                return laserPointerForm;
            }
        }

        public static WindowBlindForm WindowBlindForm
        {
            get
            {
                return windowBlindForm;
            }
        }

        public static SpotlightForm SpotlightForm
        {
            get
            {
                return spotlightForm;
            }
        }
        #endregion
    }
}

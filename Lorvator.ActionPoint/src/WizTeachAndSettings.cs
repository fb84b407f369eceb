/*
 * Holds small helpers for the host application. WizTeach.SendCommand hands a tool command to a
 * separate process: it does nothing during a live editor presentation, starts the process with the
 * command on its command line when none is running, and otherwise restores, focuses and messages
 * the existing window. Settings is a static facade over one shared Properties.Settings instance;
 * its static constructor runs a one-time upgrade, and callers use Save or Reload explicitly. The
 * remaining types carry event data (one of them as a serializable data contract) and give a custom
 * settings provider its product name.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Lorvator.Data;
using Lorvator.IO;
using Lorvator.Remotes;
using Lorvator.ActionPoint;
using Lorvator.ActionPoint.Forms.PopUps;
using Lorvator.ActionPoint.Communication;
using Lorvator.Utility;
using Telerik.WinControls;
using System.Runtime.Serialization;

namespace Lorvator.ActionPoint
{
    /// <summary>
    /// Static bridge that either launches or drives the external process named in SendCommand,
    /// using raw Win32 calls to bring its window forward.
    /// </summary>
    public class WizTeach
    {
        /// <summary>
        /// Win32 ShowWindow command value that restores a minimized window to its previous size and
        /// position.
        /// </summary>
        private const int SW_RESTORE = 9;

        [DllImport("user32.dll")]
        private static extern int SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Returns nonzero when the window is minimized; SendCommand uses it to decide whether a
        /// restore is needed before focusing.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int IsIconic(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Sends one tool command by name. There are three outcomes: an early return, a fresh
        /// launch with "/tool=&lt;command&gt; /ap", or a window message carrying
        /// "/tool=&lt;command&gt;" to a process that is already running.
        /// </summary>
        public static void SendCommand(string command)
        {
            //start wiz-teach main app
            if (ActionPoint.IsLiveEditorPresentationRunning())
            {
                // While a live editor presentation runs, no process is started and no message is
                // sent, so the command is dropped.
                return;
            }
            // The name is matched without the ".exe" extension; if several instances exist, only
            // the first element in the returned array is targeted below.
            Process[] procs = Process.GetProcessesByName("Lorvator.WizTeach.Main");
            if (procs.Length == 0)
            {
                //not running
                if ((string.Compare("Arrow", command, true) == 0) || (string.Compare("ClearScreen", command, true) == 0))
                {
                    //dont start app for these commands
                }
                else
                {
                    // When no process is running, "Arrow" and "ClearScreen" are ignored rather
                    // than launching the app. If the path from GetWizTeachPath does not exist,
                    // nothing happens and no error is raised.
                    string wtpath = ActionPoint.GetWizTeachPath();
                    if (File.Exists(wtpath))
                    {
                        ProcessStartInfo s = new ProcessStartInfo(wtpath);
                        // The working directory is set to the executable's own folder, so relative
                        // file lookups in the launched process resolve next to it.
                        s.WorkingDirectory = Path.GetDirectoryName(wtpath);
                        // For a command "Highlight" the arguments become "/tool=Highlight /ap";
                        // the command text is inserted as is.
                        s.Arguments = "/tool=" + command + " /ap";
                        System.Diagnostics.Process.Start(s);
                    }
                }
            }
            else
            {
                // The window handle of the first matching process is reused for the restore, focus
                // and message calls that follow.
                IntPtr handle = procs[0].MainWindowHandle;
                // A minimized window is restored first; without this step SetForegroundWindow
                // would activate a window that stays minimized.
                if (IsIconic(handle) != 0)
                {
                    ShowWindow(handle, SW_RESTORE);
                }
                SetForegroundWindow(handle);
                // The running instance gets the same "/tool=" text as a launch would, but without
                // "/ap". The returned result is stored and not inspected.
                MessageHelper myhelper = new MessageHelper();
                int sendresult = 0;
                //send message
                sendresult = myhelper.sendWindowsStringMessage(handle.ToInt32(), 0, "/tool=" + command);
            }
        }
    }

    /// <summary>
    /// Static access point for persisted user settings. Every member goes through the single field
    /// s, so reads and writes from anywhere share one in-memory copy.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// Shared settings instance, created in the static constructor and re-created on demand by
        /// any accessor that finds it null.
        /// </summary>
        static Lorvator.ActionPoint.Properties.Settings s;

        /// <summary>
        /// Runs once, before the first use of any static member. When CallUpgrade is true, settings
        /// from a previous install are pulled forward and the flag is then cleared and saved.
        /// </summary>
        static Settings()
        {
            if (s == null)
                s = new Lorvator.ActionPoint.Properties.Settings();
            if (s.CallUpgrade)
            {
                // A failing Upgrade is only traced. The flag is still cleared and saved, so a
                // failed upgrade is not retried on the next start and the current values stay in
                // use.
                try
                {
                    s.Upgrade();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.ToString());
                }
                s.CallUpgrade = false;
                s.Save();
            }
        }

        #region SETTINGS PROPERTIES
        /// <summary>
        /// Each property below passes straight through to the shared instance. Setters change only
        /// that instance; nothing is persisted until Save is called.
        /// </summary>
        public static bool NoRemotes
        {
            // The null check is repeated in every accessor, so none of them relies on the static
            // constructor having already assigned s.
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.NoRemotes; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.NoRemotes = value; }
        }

        public static bool RemoveSelf
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.RemoveSelf; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.RemoveSelf = value; }
        }

        public static uint NumberRemotes
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.NumberRemotes; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.NumberRemotes = value; }
        }

        public static bool RemoteType_Q2
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.RemoteType_Q2; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.RemoteType_Q2 = value; }
        }

        public static bool RemoteType_Q4
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.RemoteType_Q4; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.RemoteType_Q4 = value; }
        }

        public static bool RemoteType_Q5
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.RemoteType_Q5; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.RemoteType_Q5 = value; }
        }

        public static bool RemoteType_Q6
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.RemoteType_Q6; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.RemoteType_Q6 = value; }
        }

        public static bool RemoteType_QVOTE
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.RemoteType_QVOTE; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.RemoteType_QVOTE = value; }
        }

        public static bool OldQ4s
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.OldQ4s; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.OldQ4s = value; }
        }

        public static bool UseBackLight
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.UseBackLight; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.UseBackLight = value; }
        }

        public static short NetworkMode
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.NetworkMode; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.NetworkMode = value; }
        }

        public static Point BuzzInPosition
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.BuzzInPosition; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.BuzzInPosition = value; }
        }

        public static int BuzzInType
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.BuzzInType; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.BuzzInType = value; }
        }

        public static Point TimerPosition
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.TimerPosition; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.TimerPosition = value; }
        }

        public static Point ToolBarPosition
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.ToolBarPosition; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.ToolBarPosition = value; }
        }

        public static Point StartStopPosition
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.StartStopPosition; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.StartStopPosition = value; }
        }

        public static string ActionPointOnlineUserName
        {
            // The facade name uses "UserName" while the underlying setting is
            // "ActionPointOnlineUsername"; any rename has to keep this mapping intact.
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.ActionPointOnlineUsername; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.ActionPointOnlineUsername = value; }
        }

        public static string ActionPointOnlinePassword
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.ActionPointOnlinePassword; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.ActionPointOnlinePassword = value; }
        }

        public static string ActionPointOnlineServer
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.ActionPointOnlineServer; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.ActionPointOnlineServer = value; }
        }

        public static bool UseAPO
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.UseAPO; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.UseAPO = value; }
        }

        public static bool ShowTimer
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.ShowTimer; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.ShowTimer = value; }
        }

        public static bool ShowTools
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.ShowTools; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.ShowTools = value; }
        }

        public static bool ShowBuzzIn
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.ShowBuzzIn; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.ShowBuzzIn = value; }
        }

        public static bool ShowGrid
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.ShowGrid; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.ShowGrid = value; }
        }

        public static int GridSize
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.GridSize; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.GridSize = value; }
        }

        public static int GridDockMode
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.GridDockMode; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.GridDockMode = value; }
        }

        public static int GridColumns
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.GridColumns; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.GridColumns = value; }
        }

        public static int TransparencyMode
        {
            get { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); return s.TransparencyMode; }
            set { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.TransparencyMode = value; }
        }
        #endregion SETTINGS PROPERTIES

        /// <summary>
        /// Save persists the values currently held by the shared instance. Reload replaces them
        /// with the stored values, which discards any unsaved setter changes.
        /// </summary>
        public static void Save() { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.Save(); }
        public static void Reload() { if (s == null) s = new Lorvator.ActionPoint.Properties.Settings(); s.Reload(); }
    }

    /// <summary>
    /// Event data for one received answer: the remote's number as a short and its RemoteAnswer.
    /// Both are left at their default values until the setters are called.
    /// </summary>
    public class AnswerEventArgs : EventArgs
    {
        private short remote;
        private RemoteAnswer answer;

        public AnswerEventArgs()
        {
        }

        public Lorvator.Remotes.RemoteAnswer Answer
        {
            get
            {
                return answer;
            }
            set
            {
                answer = value;
            }
        }

        public short Remote
        {
            get
            {
                return this.remote;
            }
            set
            {
                this.remote = value;
            }
        }
    }

    /// <summary>
    /// Serializable toolbar status message. The KnownType list names the runtime types that the
    /// object field value may hold, so the data contract serializer can handle them; an unlisted
    /// type in value makes serialization fail.
    /// </summary>
    [DataContract]
    [KnownType(typeof(LorvatorToolBarButton))]
    [KnownType(typeof(Boolean))]
    [KnownType(typeof(LorvatorToolbarAction))]
    [KnownType(typeof(ParticipantEventArgs))]
    [KnownType(typeof(ParticipantPropertyChangedEventArgs))]
    public class LorvatorToolbarStatusEventArgs : EventArgs
    {
        /// <summary>
        /// The toolbar action that this status message reports.
        /// </summary>
        [DataMember]
        public LorvatorToolbarAction toolbarAction;

        /// <summary>
        /// Payload typed as object; its actual type must be one of the known types declared on the
        /// class.
        /// </summary>
        [DataMember]
        public object value;

        /// <summary>
        /// A public parameterless constructor, so the class can also be created directly before its
        /// fields are set.
        /// </summary>
        public LorvatorToolbarStatusEventArgs() { }

    }

    /// <summary>
    /// Specializes the custom settings provider only by the product name it reports; everything
    /// else is inherited.
    /// </summary>
    public class ActionPointSettingsProvider :  Lorvator.Utility.CustomSettingsProvider
	{
        /// <summary>
        /// Backed by a field rather than a constant, so a subclass or the base class can change the
        /// name through the setter.
        /// </summary>
        protected override string ProductName  
        {
            get  
            {     
                return this._productName ;  
            }     
            set  
            {     
                this._productName = value;  
            }     
        }

        /// <summary>
        /// Default product name returned by ProductName until something assigns a different value.
        /// </summary>
        protected string _productName = "Lorvator.ActionPoint";
	}
}

/*
 * Hosts an HTML game page in a borderless, maximized WebBrowser and relays string messages both
 * ways. SendFlashCommand queues outgoing commands, and a 20 ms timer hands at most one per tick to
 * the page's sendMessage script function, and only once the document has fully loaded. The page
 * calls back into the form's public methods. BackFromFlash parses its message as XML and raises
 * FlashGameEvent, while BackFromFlashTrace forwards text through FlashGameTraceEvent. A close by
 * the user only hides the form; DoClose must be called to stop the timer and really close it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Lorvator.Logging;
using Lorvator.Languages;
using Lorvator.Flash.ExternalInterface;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Lorvator.Flash.Games.Html
{
    /// <summary>
    /// ComVisible(true) lets the WebBrowser accept this form as its ObjectForScripting, so page
    /// script can call its public methods.
    /// </summary>
    [ComVisible(true)]
    [PermissionSetAttribute(SecurityAction.Demand, Name = "FullTrust")]
    public class frmFlashGameWeb : Form
    {
        public delegate void FlashGameEventHandler(object sender, FlashEventArgs e);
        public delegate void FlashGameTraceEventHandler(object sender, string e);

        private bool m_showOnLoad = true;
        /// <summary>
        /// Outgoing messages in first-in, first-out order, drained one per tick by
        /// timer_remotes_Tick.
        /// </summary>
        Queue<string> myQueue_GameData = new Queue<string>();
        /// <summary>
        /// DoClose sets this to null, and the tick handler checks for that so it does not re-enable
        /// a disposed timer.
        /// </summary>
        Timer timer_remotes = null;

        private ReadCsv csvLang = null;
        FlashPath flashPath = null;

        private WebBrowser webBrowser1;
        private IContainer components = null;

        public event FlashGameEventHandler FlashGameEvent;
        protected virtual void OnFlashGameEvent(FlashEventArgs e)
        {
            if (FlashGameEvent != null)
            {
                FlashGameEvent(this, e);
            }
        }

        public event FlashGameTraceEventHandler FlashGameTraceEvent;
        protected virtual void OnFlashGameTraceEvent(string e)
        {
            if (FlashGameTraceEvent != null)
            {
                FlashGameTraceEvent(this, e);
            }
        }

        string sGameXmlFolder = "";
        public string GameXmlFolder
        {
            get
            {
                return sGameXmlFolder;
            }
            set
            {
                sGameXmlFolder = value;
            }
        }

        public bool ShowOnLoad
        {
            get
            {
                return m_showOnLoad;
            }
            set
            {
                m_showOnLoad = value;
            }
        }

        public frmFlashGameWeb(ReadCsv pcsvLang)
        {
            csvLang = pcsvLang;
            flashPath = new FlashPath();

            InitializeComponent();

            // This is created after InitializeComponent and handed to the timer, so Dispose also
            // disposes the timer.
            components = new Container();

            FormBorderStyle = FormBorderStyle.None;
            WindowState = FormWindowState.Maximized;

            webBrowser1.AllowWebBrowserDrop = false;
            webBrowser1.IsWebBrowserContextMenuEnabled = false;
            webBrowser1.WebBrowserShortcutsEnabled = false;
            webBrowser1.ObjectForScripting = this;
            webBrowser1.ScriptErrorsSuppressed = true;

            timer_remotes = new Timer(components);
            // The timer is enabled from construction; ticks before a page loads just leave the
            // queue waiting.
            timer_remotes.Enabled = true;
            timer_remotes.Interval = 20;
            timer_remotes.Tick += new EventHandler(timer_remotes_Tick);

        }

        /// <summary>
        /// Only DoClose sets this; until then frmFlashGameWeb_FormClosing cancels a user close.
        /// </summary>
        private bool isActuallyClosing = false;

        private void frmFlashGameWeb_Load(object sender, EventArgs e)
        {

        }

        private void frmFlashGameWeb_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The form is hidden on every path, including a real close, but only a user close
            // before DoClose is cancelled; closes for other reasons proceed.
            if (!isActuallyClosing && e.CloseReason == CloseReason.UserClosing)
            {

                bool logLiveEditorShutdown = false;
                var regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ActionpointSuite\Interact");
                if (regKey != null)
                {
                    // The value defaults to false when absent, and TryParse leaves the flag false
                    // for any text that is not a boolean, so logging is opt-in.
                    object value = regKey.GetValue("LogLiveEditorShutdown", false);
                    Boolean.TryParse(value.ToString(), out logLiveEditorShutdown);
                }
                if (logLiveEditorShutdown)
                {
                    System.Diagnostics.Trace.WriteLine("LiveEditorWin shutdown: OnFormClosing - close presentation");
                    System.Diagnostics.Trace.Flush();
                }

                //we are closing by the red X, make close cancel
                //until we specifically say that were closing, by calling DoClose()
                e.Cancel = true;

            }

            // remove from view 
            this.Hide();
        }

        public void LoadHtml(string pFileNameHTML)
        {

            // Navigate returns before the page loads, so commands sent right away stay queued
            // until ReadyState is Complete.
            if( m_showOnLoad )
               this.Show();
            webBrowser1.Navigate(pFileNameHTML);
        }

        public void UnLoadHtml()
        {
            webBrowser1.Navigate("");
        }

        public void BackFromFlash(string pMessage)
        {
            Trace.WriteLine(pMessage);

            System.Xml.XmlDocument X = new System.Xml.XmlDocument();
            // A null XmlResolver stops the parser from fetching external DTDs or entities named in
            // page text; malformed XML makes LoadXml throw before any event is raised.
            X.XmlResolver = null;
            X.LoadXml(pMessage);

            FlashEventArgs dfe = new FlashEventArgs(X);
            OnFlashGameEvent(dfe);
        }

        public void BackFromFlashTrace(string pMessage)
        {
            OnFlashGameTraceEvent(pMessage);
        }

        private void timer_remotes_Tick(object sender, EventArgs e)
        {
            if (timer_remotes == null)
                return;

            // The timer is disabled during the work because Application.DoEvents below can pump
            // another tick or a DoClose call while this one runs.
            timer_remotes.Enabled = false;

            // At most one message goes out per tick, so three queued messages need at least three
            // ticks, about 60 ms.
            if (myQueue_GameData.Count > 0 && webBrowser1.Document != null
                && webBrowser1.ReadyState == WebBrowserReadyState.Complete)
            {
                string Message = myQueue_GameData.Dequeue();
                SaySomethingToFlash(Message);
            }

            Application.DoEvents();

            // If DoClose ran inside DoEvents, timer_remotes is now null and stays stopped.
            if( timer_remotes != null )
                timer_remotes.Enabled = true;
        }

        public void DoClose()
        {
            // The timer is stopped and nulled first so that a pending tick returns early;
            // isActuallyClosing must be set before Close, or FormClosing would cancel it.
            timer_remotes.Stop();
            timer_remotes.Tick -= new EventHandler(timer_remotes_Tick);
            timer_remotes.Dispose();
            timer_remotes = null;

            isActuallyClosing = true;

            Close();


        }
        private void SaySomethingToFlash(string pMessage)
        {
            Trace.WriteLine(pMessage);
            // Calls the page's global sendMessage function with the message as its single
            // argument.
            webBrowser1.Document.InvokeScript("sendMessage", new String[] { pMessage });
        }

        public void SendFlashCommand(string pMessage)
        {

            // This only queues the message; delivery happens on a later tick, so callers get no
            // error if the page never loads.
            myQueue_GameData.Enqueue(pMessage);
        }

        /// <summary>
        /// Presses the second item of the game's instructor menu, as the instructor remote's key
        /// Two does there (the key the game knows as Gate).
        /// </summary>
        public void KeyPress_Menu2()
        {
            FlashInstructorRemote instructorRemote = new FlashInstructorRemote();
            instructorRemote.KeyPress = "Gate";
            SendFlashCommand(instructorRemote.ToString());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.webBrowser1 = new WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = DockStyle.Fill;
            this.webBrowser1.Location = new Point(0, 0);
            this.webBrowser1.MinimumSize = new Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScrollBarsEnabled = false;
            this.webBrowser1.Size = new Size(752, 438);
            this.webBrowser1.TabIndex = 1;
            // 
            // frmFlashGameWeb
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(752, 438);
            this.Controls.Add(this.webBrowser1);
            this.Name = "frmFlashGameWeb";
            this.Text = "Game";
            this.Load += new EventHandler(this.frmFlashGameWeb_Load);
            this.FormClosing += new FormClosingEventHandler(this.frmFlashGameWeb_FormClosing);
            this.ResumeLayout(false);
        }

    }
}

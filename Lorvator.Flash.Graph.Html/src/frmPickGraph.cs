using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using Lorvator.Flash.ExternalInterface;

namespace Lorvator.Flash.Graph.Html
{
    /// <summary>
    /// The chart picker: a dialog showing the FlashGraph\lorvator.flash.graph.pickgraph.html page of
    /// chart thumbnails in a WebBrowser. The page is told the current choice (SendToHtml) and reports
    /// the picked chart by calling PickGraph, which closes the dialog with OK.
    /// </summary>
    [ComVisible(true)]
    [PermissionSetAttribute(SecurityAction.Demand, Name = "FullTrust")]
    public class frmPickGraph : Form
    {
        Queue<string> myQueue_PickData = new Queue<string>();
        Timer timer_pick = new Timer();
        private WebBrowser webBrowser1;

        public string ScreenSmallPicID { get; set; }
        public string ScreenSmallPicFilename { get; set; }
        public int ScreenLayoutID { get; set; }
        public string ScreenLayoutFilename { get; set; }

        public frmPickGraph()
        {
            InitializeComponent();

            webBrowser1.IsWebBrowserContextMenuEnabled = false;
            webBrowser1.WebBrowserShortcutsEnabled = false;
            webBrowser1.ObjectForScripting = this;
            webBrowser1.ScriptErrorsSuppressed = true;
            webBrowser1.Navigate(Path.Combine(Path.Combine(FlashPath.AssemblyDirectory, "FlashGraph"), "lorvator.flash.graph.pickgraph.html"));

            timer_pick.Interval = 20;
            timer_pick.Tick += new EventHandler(timer_pick_Tick);
            timer_pick.Enabled = true;
        }

        /// <summary>
        /// Tells the page which chart is chosen now, so it shows it selected.
        /// </summary>
        public void SendToHtml(string pSmallPicID)
        {
            FlashSetValue setValue = new FlashSetValue();
            setValue.EventName = "SelectGraph";
            setValue.Element = "SmallPicID";
            setValue.Value = pSmallPicID;
            myQueue_PickData.Enqueue(setValue.ToString());
        }

        /// <summary>
        /// Called by the page when a chart is picked.
        /// </summary>
        public void PickGraph(string pSmallPicID, int pLayoutID, string pLayoutFilename, string pSmallPicFilename)
        {
            ScreenSmallPicID = pSmallPicID;
            ScreenLayoutID = pLayoutID;
            ScreenLayoutFilename = pLayoutFilename;
            ScreenSmallPicFilename = pSmallPicFilename;
            DialogResult = DialogResult.OK;
        }

        private void timer_pick_Tick(object sender, EventArgs e)
        {
            if (myQueue_PickData.Count > 0 && webBrowser1.Document != null && webBrowser1.ReadyState == WebBrowserReadyState.Complete)
                webBrowser1.Document.InvokeScript("sendMessage", new String[] { myQueue_PickData.Dequeue() });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer_pick.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.webBrowser1 = new WebBrowser();
            this.SuspendLayout();
            this.webBrowser1.Dock = DockStyle.Fill;
            this.webBrowser1.MinimumSize = new Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.webBrowser1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPickGraph";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Graph";
            this.ResumeLayout(false);
        }
    }
}

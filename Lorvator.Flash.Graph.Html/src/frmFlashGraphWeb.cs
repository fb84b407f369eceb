using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Xml;
using Lorvator.Flash.ExternalInterface;

namespace Lorvator.Flash.Graph.Html
{
    /// <summary>
    /// The chart window, twin of frmFlashGameWeb: a borderless window showing a
    /// FlashGraph\lorvator.flash.graph.*.html page in a WebBrowser. It holds the current question's
    /// chart XML (built and updated by GraphXml), saves it per question in the FlashPath GraphXml
    /// folder, and sends messages to the page through a queue, one per timer tick, with
    /// InvokeScript("sendMessage", xml).
    /// </summary>
    [ComVisible(true)]
    [PermissionSetAttribute(SecurityAction.Demand, Name = "FullTrust")]
    public class frmFlashGraphWeb : Form
    {
        Queue<string> myQueue_GraphData = new Queue<string>();
        Timer timer_graph = null;
        GraphXml graphXml = new GraphXml();
        FlashPath flashPath = new FlashPath();
        XmlDocument xmlGraph = null;
        bool showCorrectAnswer = false;
        private bool isActuallyClosing = false;

        private WebBrowser webBrowser1;
        private IContainer components = null;

        public string ChartBackgroundImage { get; set; }
        public int BackGroundSWFAlpha { get; set; }
        public string ScreenSmallPicID { get; set; }
        public string ScreenSmallPicFilename { get; set; }
        public int ScreenLayoutID { get; set; }
        public string ScreenLayoutFilename { get; set; }

        public string ScreenShotsPath
        {
            get { return flashPath.RootLorvatorTempFlashScreenshots; }
        }

        public frmFlashGraphWeb()
        {
            InitializeComponent();

            components = new Container();

            webBrowser1.AllowWebBrowserDrop = false;
            webBrowser1.IsWebBrowserContextMenuEnabled = false;
            webBrowser1.WebBrowserShortcutsEnabled = false;
            webBrowser1.ObjectForScripting = this;
            webBrowser1.ScriptErrorsSuppressed = true;

            timer_graph = new Timer(components);
            timer_graph.Interval = 20;
            timer_graph.Tick += new EventHandler(timer_graph_Tick);
            timer_graph.Enabled = true;

            // FlashGraphController marshals its scoring timer onto this form
            // (SynchronizingObject), which needs the window handle before the form is first shown.
            CreateHandle();
        }

        #region Layout and pages

        /// <summary>
        /// Borderless and maximised on the screen the controller placed it on, like the game window.
        /// </summary>
        public void LayoutSetup()
        {
            FormBorderStyle = FormBorderStyle.None;
            WindowState = FormWindowState.Maximized;
        }

        /// <summary>
        /// Prepares the QuestionXml, GraphXml and Screenshots folders for the result file and keeps
        /// the page and background to show.
        /// </summary>
        public void createPath(string pHtmlFilename, string pOutputFilename, bool pIsPassThru, string pBackgroundFilename, int pBackgroundAlpha, bool pDeleteScreenshotsFolder)
        {
            flashPath.PreparePathForFlash(pOutputFilename, pDeleteScreenshotsFolder);
            graphXml.Path = flashPath.RootLorvatorTempFlashGraphXml;
            graphXml.ResultFilenameWithoutExt = flashPath.ResultFilenameWithoutExt;
            ScreenLayoutFilename = pHtmlFilename;
            ChartBackgroundImage = pBackgroundFilename;
            BackGroundSWFAlpha = pBackgroundAlpha;
        }

        /// <summary>
        /// Loads the layout page from &lt;exe dir&gt;\FlashGraph and queues its SetupGraph message.
        /// </summary>
        public void NewLayout2(string pSmallPicID, int pLayoutID, string pLayoutFilename, string pSmallPicFilename, bool pShow)
        {
            ScreenSmallPicID = pSmallPicID;
            ScreenLayoutID = pLayoutID;
            ScreenLayoutFilename = pLayoutFilename;
            ScreenSmallPicFilename = pSmallPicFilename;

            if (pShow)
                Show();
            webBrowser1.Navigate(Path.Combine(Path.Combine(FlashPath.AssemblyDirectory, "FlashGraph"), pLayoutFilename));
            addQueueData(new FlashGraphs().CreateSetupGraphXml().OuterXml);
        }

        /// <summary>
        /// Reloads the saved chart of a question and shows its slide picture.
        /// </summary>
        public void LoadData(int pInputNumber, int pQuestionNumber, int pSlideNumber, bool pIsSpontaneousQuestion, int pSpontaneousQuestionNumber)
        {
            string filename = GraphXmlFilename(pInputNumber, pQuestionNumber, pIsSpontaneousQuestion, pSpontaneousQuestionNumber);
            if (File.Exists(filename))
            {
                xmlGraph = new XmlDocument();
                xmlGraph.XmlResolver = null;
                xmlGraph.Load(filename);
            }
            FlashGraphXmlFileName loadGraphXml = new FlashGraphXmlFileName();
            loadGraphXml.FileName = filename;
            addQueueData(loadGraphXml.ToString());
            ReloadScreenPreview(pSlideNumber);
        }

        public void ReloadScreenPreview(int pSlideNumber)
        {
            addQueueValue("ScreenPreview", "FileName", Path.Combine(ScreenShotsPath, "Slide" + pSlideNumber.ToString() + ".jpg"));
        }

        #endregion Layout and pages

        #region Chart XML

        private string GraphXmlFilename(int pInputNumber, int pQuestionNumber, bool pIsSpontaneousQuestion, int pSpontaneousQuestionNumber)
        {
            string name = pIsSpontaneousQuestion ? "SQ" + pSpontaneousQuestionNumber.ToString() : "Q" + pQuestionNumber.ToString();
            return Path.Combine(flashPath.RootLorvatorTempFlashGraphXml, name + "_" + pInputNumber.ToString() + ".xml");
        }

        /// <summary>
        /// Starts the chart XML of a new question, keeps its question XML and shows it.
        /// </summary>
        public void SaveQuestion(FlashQuestion pFlashQuestion)
        {
            xmlGraph = graphXml.CreateXml(pFlashQuestion);
            graphXml.RememberQuestionNumber = pFlashQuestion.QuestionNumber;
            string name = pFlashQuestion.IsSpontaneousQuestion ? "SQ" + pFlashQuestion.SpontaneousQuestionNumber.ToString() : "Q" + pFlashQuestion.QuestionNumber.ToString();
            xmlGraph.Save(Path.Combine(flashPath.RootLorvatorTempFlashQuestionXml, name + ".xml"));
            SendChart();
        }

        public void SaveGraphXml(int pInputNumber, int pQuestionNumber, bool pIsSpontaneousQuestion, int pSpontaneousQuestionNumber)
        {
            if (xmlGraph != null)
                xmlGraph.Save(GraphXmlFilename(pInputNumber, pQuestionNumber, pIsSpontaneousQuestion, pSpontaneousQuestionNumber));
        }

        public void AppendXml_Remotes(ArrayList pArrList)
        {
            if (xmlGraph == null)
                return;
            xmlGraph = graphXml.AppendXml_Remotes(xmlGraph, pArrList);
            SendChart();
        }

        public void AppendXml_DemographicGroupRemotes(TotalPoints pCurrentUser)
        {
            if (xmlGraph != null)
                xmlGraph = graphXml.AppendXml_DemographicGroupRemotes(xmlGraph, pCurrentUser);
        }

        public bool IsUserResponseBefore(int pRemoteID)
        {
            return xmlGraph != null && graphXml.IsUserResponseBefore(xmlGraph, pRemoteID);
        }

        /// <summary>
        /// Takes the remote's points for this question back out of its total and returns what is
        /// left.
        /// </summary>
        public FlashGraphsPoints ResetUser(int pRemoteID)
        {
            xmlGraph = graphXml.ResetUser(xmlGraph, pRemoteID);
            return graphXml.GetUserPoints(xmlGraph, pRemoteID);
        }

        public void UpdateQuestionXml_TotalRemotes(int pTotalRemotes)
        {
            if (xmlGraph == null)
                return;
            xmlGraph = graphXml.UpdateXml_TotalRemotes(xmlGraph, pTotalRemotes);
            SendChart();
        }

        public void UpdateQuestionXml_Reposed()
        {
            if (xmlGraph == null)
                return;
            xmlGraph = graphXml.UpdateXml_Reposed(xmlGraph);
            SendChart();
        }

        public void addDemographic(int pQuestionNumber, string pDescription, ArrayList arGroup)
        {
            if (xmlGraph != null)
                xmlGraph = graphXml.AppendXml_Demographic(xmlGraph, pQuestionNumber, pDescription, arGroup);
        }

        public void ToggleShowCorrectAnswer()
        {
            if (xmlGraph == null)
                return;
            showCorrectAnswer = !showCorrectAnswer;
            graphXml.SetShowCorrectAnswer(xmlGraph, showCorrectAnswer);
            SendChart();
        }

        /// <summary>
        /// The chart data goes to the page as the JSON GraphXml makes of the chart XML.
        /// </summary>
        private void SendChart()
        {
            addQueueValue("ChartData", "Json", graphXml.GetchartDataJSONStringFromChartXML(xmlGraph));
        }

        #endregion Chart XML

        #region Messages to the page

        public void addQueueToggle(int pQuestionNumber, bool pIsSpontaneousQuestion, int pSpontaneousQuestionNumber)
        {
            addQueueUpdateTitle(pQuestionNumber, pIsSpontaneousQuestion, pSpontaneousQuestionNumber);
            Show();
            Activate();
        }

        public void addQueueUpdateTitle(int pQuestionNumber, bool pIsSpontaneousQuestion, int pSpontaneousQuestionNumber)
        {
            Text = pIsSpontaneousQuestion ? "SQ" + pSpontaneousQuestionNumber.ToString() : "Q" + pQuestionNumber.ToString();
            addQueueValue("UpdateTitle", "Title", Text);
        }

        /// <summary>
        /// The wait clock, 0 to 100 percent of the time to the next chart update.
        /// </summary>
        public void myclock(int pPerc)
        {
            addQueueValue("Clock", "Perc", pPerc.ToString());
        }

        private void addQueueValue(string pEventName, string pElement, string pValue)
        {
            FlashSetValue setValue = new FlashSetValue();
            setValue.EventName = pEventName;
            setValue.Element = pElement;
            setValue.Value = pValue;
            addQueueData(setValue.ToString());
        }

        public void addQueueData(string pValue)
        {
            myQueue_GraphData.Enqueue(pValue);
        }

        private void timer_graph_Tick(object sender, EventArgs e)
        {
            if (timer_graph == null)
                return;
            timer_graph.Enabled = false;

            if (myQueue_GraphData.Count > 0 && webBrowser1.Document != null && webBrowser1.ReadyState == WebBrowserReadyState.Complete)
                webBrowser1.Document.InvokeScript("sendMessage", new String[] { myQueue_GraphData.Dequeue() });

            if (timer_graph != null)
                timer_graph.Enabled = true;
        }

        #endregion Messages to the page

        /// <summary>
        /// FlashStatic.IsFlashGraphVisible follows this window.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            FlashStatic.IsFlashGraphVisible = Visible;
            base.OnVisibleChanged(e);
        }

        private void frmFlashGraphWeb_FormClosing(object sender, FormClosingEventArgs e)
        {
            // As in the game window, only DoClose really closes; a user close hides.
            if (!isActuallyClosing && e.CloseReason == CloseReason.UserClosing)
                e.Cancel = true;
            this.Hide();
        }

        public void DoClose()
        {
            timer_graph.Stop();
            timer_graph.Tick -= new EventHandler(timer_graph_Tick);
            timer_graph.Dispose();
            timer_graph = null;

            isActuallyClosing = true;
            Close();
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
            this.webBrowser1.Dock = DockStyle.Fill;
            this.webBrowser1.Location = new Point(0, 0);
            this.webBrowser1.MinimumSize = new Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScrollBarsEnabled = false;
            this.webBrowser1.Size = new Size(752, 438);
            this.webBrowser1.TabIndex = 1;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(752, 438);
            this.Controls.Add(this.webBrowser1);
            this.Name = "frmFlashGraphWeb";
            this.Text = "Graph";
            this.FormClosing += new FormClosingEventHandler(this.frmFlashGraphWeb_FormClosing);
            this.ResumeLayout(false);
        }
    }
}

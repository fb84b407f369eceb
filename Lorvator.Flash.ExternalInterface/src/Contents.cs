/*
 * Builds and keeps up to date an array of topic records by merging a version list downloaded from
 * a web server with the topic XML files in a local folder. ReadContentXmlFiles_Topics is the entry
 * point. CheckUpdateAvailable first sizes the shared topiclists field, from the downloaded list
 * when the server answers or from a local file count otherwise.
 * ReadContentXmlFiles_Topics_FromInternal then loads each local file through GetXML_Content, which
 * fills the matching slot and decides whether an update is available. Progress goes out through
 * three events, and errors appear as message boxes or trace output.
 */
using System;
using System.Windows.Forms; //pls do not removed
using System.Xml;
using System.Net.NetworkInformation;
using System.Net;
using System.IO;
using System.Threading;
using static Lorvator.Languages.ReadCsv;

namespace Lorvator.Flash.ExternalInterface
{
    public class Contents
    {
        /// <summary>
        /// Shared state for the whole class. It is null until CheckUpdateAvailable or the download
        /// callback assigns an array, and GetXML_Content then fills that array in place. Its length
        /// sets how many topics can be loaded.
        /// </summary>
        Lorvator.Flash.ExternalInterface.Flash_Container_OpenFile[] topiclists;

        /// <summary>
        /// Progress is reported as Open with a label and maximum, then Value with a running count,
        /// then Close; in this class only ReadContentXmlFiles_Topics_FromInternal raises them.
        /// </summary>
        public delegate void ProgressBarCloseEventHandler(object sender);
        public delegate void ProgressBarOpenEventHandler(object sender, string pLabel, int pMax);
        public delegate void ProgressBarValueEventHandler(object sender, int e);

        /// <summary>
        /// <para>event for display on ProgressBarOpen</para>
        /// </summary>
        public event ProgressBarOpenEventHandler ProgressBarOpenEvent;

        /// <summary>
        /// <para>event for display on ProgressBarOpen</para>
        /// </summary>
        protected virtual void OnProgressBarOpenEvent(string pLabel, int pMax)
        {
            // The null check skips raising when nothing is subscribed; the other two raisers use
            // the same pattern.
            if (ProgressBarOpenEvent != null)
            {
                ProgressBarOpenEvent(this, pLabel, pMax);
            }
        }

        /// <summary>
        /// <para>event for close ProgressBar</para>
        /// </summary>
        public event ProgressBarCloseEventHandler ProgressBarCloseEvent;

        /// <summary>
        /// <para>event for close ProgressBar</para>
        /// </summary>
        protected virtual void OnProgressBarCloseEvent()
        {
            if (ProgressBarCloseEvent != null)
            {
                ProgressBarCloseEvent(this);
            }
        }

        /// <summary>
        /// <para>Event for ProgressBarValue</para>
        /// </summary>
        public event ProgressBarValueEventHandler ProgressBarValueEvent;

        /// <summary>
        /// <para>Event for ProgressBarValue</para>
        /// </summary>
        protected virtual void OnProgressBarValueEvent(int e)
        {
            if (ProgressBarValueEvent != null)
            {
                ProgressBarValueEvent(this, e);
            }
        } 

        /// <summary>
        /// Needs topiclists to be non-null, which ReadContentXmlFiles_Topics ensures by calling
        /// CheckUpdateAvailable first. A zero-length array skips all reading and raises no progress
        /// events.
        /// </summary>
        public Lorvator.Flash.ExternalInterface.Flash_Container_OpenFile[] ReadContentXmlFiles_Topics_FromInternal(string pStartUpPath, string pContentXmlPath)
        {
            if (topiclists.Length > 0)
            {
                for (int i = 0; i < topiclists.Length; i++)
                {
                    if (topiclists[i] != null)
                    {
                        // Only machine-specific fields are cleared. TopicID, TopicName,
                        // VersionNumberWebSite and the download fields stay, because
                        // GetXML_Content matches files to slots by TopicID and compares against
                        // the website version. Null slots are left for GetXML_Content to create.
                        topiclists[i].SubjectID = "";
                        topiclists[i].AgeGroup = "";
                        topiclists[i].SubjectName = "";
                        topiclists[i].StartUpPath = "";
                        topiclists[i].StartUpFilename = "";
                        topiclists[i].QuestionDataSet = "";
                        topiclists[i].VersionNumberThisMachine = "";
                        topiclists[i].IsFileExisted = false;
                        topiclists[i].IsUpdateAvailable = false;
                    }
                }
                // The guard below counts only .xml files that yield a topic ID. If they
                // outnumber the slots, nothing is read and the cleared list is returned.
                int icount = 0;
                // Get a listing of files in the directory.
                if (CountTopicXmlFiles(pContentXmlPath) <= topiclists.Length)
                {
                    // The maximum is the slot count and each value is the number of files loaded
                    // so far; the guard above keeps that count at or below the maximum.
                    OnProgressBarOpenEvent("Connecting Topics...", topiclists.Length);
                    foreach (var file in Directory.GetFiles(pContentXmlPath))
                    {
                        FileInfo fileinfo = new FileInfo(file);
                        string file_ext = fileinfo.Extension;
                        // Each accepted file is parsed here once for its ID and again inside
                        // GetXML_Content. Files without a topic ID are ignored, matching
                        // CountTopicXmlFiles.
                        if (file_ext.ToLower() == ".xml" && GetXML_Topic_ID(file).Length > 0)
                        {
                            // GetXML_Content mutates and returns the same array, so the
                            // reassignment keeps the field pointing at it.
                            topiclists = GetXML_Content(topiclists, pStartUpPath, file);

                            icount = icount + 1;
                            OnProgressBarValueEvent(icount);
                            Thread.Sleep(1);
                        }
                    }
                    OnProgressBarCloseEvent();
                }
                else
                {
                    MessageBox.Show("ERROR: Please update VersionTopics.xml file!");
                }
            }
            return topiclists;
        }

        /// <summary>
        /// The order matters. CheckUpdateAvailable sizes or replaces topiclists, from the web list
        /// when the server responds or from the local file count otherwise, and only then can the
        /// local files be merged in.
        /// </summary>
        public Lorvator.Flash.ExternalInterface.Flash_Container_OpenFile[] ReadContentXmlFiles_Topics(string pStartUpPath, string pContentXmlPath)
        {
            //check updates
            CheckUpdateAvailable(pStartUpPath, pContentXmlPath);

            //update all topiclists for file existed only
            topiclists = ReadContentXmlFiles_Topics_FromInternal(pStartUpPath, pContentXmlPath);

            return topiclists;
        }

        /// <summary>
        /// Returns the ID of the first Topic below the first FlashContent element. It returns ""
        /// when the file cannot be loaded, when either element is missing, or when the ID attribute
        /// is absent; in that last case a NullReferenceException is absorbed by the empty catch.
        /// </summary>
        private string GetXML_Topic_ID(string pFilename)
        {
            string tid = "";
            try
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.Load(pFilename);
                XmlNode node = xdoc.SelectSingleNode("descendant::FlashContent");
                if (node != null)
                {
                    XmlNode new_node = node.SelectSingleNode("descendant::Topic");
                    if (new_node != null)
                    {
                        XmlAttribute xtid = new_node.Attributes["ID"];
                        tid = xtid.Value.ToString();
                    }
                }
            }
            catch
            {
            }
            return tid;
        }

        /// <summary>
        /// Counts .xml files in the folder that yield a non-empty topic ID.
        /// </summary>
        private int CountTopicXmlFiles(string pContentXmlPath)
        {
            // Uses the same extension and topic-ID test as the reading loop, so the guard in
            // ReadContentXmlFiles_Topics_FromInternal compares like with like. The extension test
            // ignores case, so .XML counts.
            int count = 0;
            foreach (var file in Directory.GetFiles(pContentXmlPath))
            {
                if (new FileInfo(file).Extension.ToLower() == ".xml" && GetXML_Topic_ID(file).Length > 0)
                    count = count + 1;
            }
            return count;
        }

        private static XmlNode FindLessonNode(XmlNode lessons_node, string pLessonID)
        {
            // Searches every Lesson at any depth below Lessons and returns the first in document
            // order whose ID matches exactly, case included. Lessons without an ID are skipped,
            // and null means no match.
            foreach (XmlNode candidate in lessons_node.SelectNodes("descendant::Lesson"))
            {
                XmlAttribute xid = candidate.Attributes["ID"];
                if (xid != null && xid.Value == pLessonID) return candidate;
            }
            return null;
        }

        /// <summary>
        /// Follows FlashContent, Topic, Lessons and then the matching Lesson, and returns its
        /// QuestionID text unchanged. A missing step, an unreadable file or an absent attribute
        /// gives "".
        /// </summary>
        public string GetLesson_QuestionIDs(string pFilename, string pLessonID)
        {
            string QuestionIDs = "";
            try
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.Load(pFilename);
                XmlNode node = xdoc.SelectSingleNode("descendant::FlashContent");
                if (node != null)
                {
                    XmlNode new_node = node.SelectSingleNode("descendant::Topic");
                    if (new_node != null)
                    {
                        XmlNode lessons_node = new_node.SelectSingleNode("descendant::Lessons");
                        if (lessons_node != null)
                        {
                            XmlNode lesson_node = FindLessonNode(lessons_node, pLessonID);
                            if (lesson_node != null)
                            {
                                XmlAttribute xqid = lesson_node.Attributes["QuestionID"];
                                QuestionIDs = xqid.Value.ToString();
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return QuestionIDs;

        }

        /// <summary>
        /// Uses the same lookup path as GetLesson_QuestionIDs but returns the lesson's Name
        /// attribute, with "" for every failure case.
        /// </summary>
        public string GetLesson_Name(string pFilename, string pLessonID)
        {
            string Name = "";
            try
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.Load(pFilename);
                XmlNode node = xdoc.SelectSingleNode("descendant::FlashContent");
                if (node != null)
                {
                    XmlNode new_node = node.SelectSingleNode("descendant::Topic");
                    if (new_node != null)
                    {
                        XmlNode lessons_node = new_node.SelectSingleNode("descendant::Lessons");
                        if (lessons_node != null)
                        {
                            XmlNode lesson_node = FindLessonNode(lessons_node, pLessonID);
                            if (lesson_node != null)
                            {
                                XmlAttribute xname = lesson_node.Attributes["Name"];
                                Name = xname.Value.ToString();
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return Name;

        }


        /// <summary>
        /// Parses one topic file into a scratch record, checks the installed Version.xml for it,
        /// and copies the result into the matching slot of the array it is given, which it returns.
        /// The parameter hides the field of the same name, so the caller decides which array is
        /// changed.
        /// </summary>
        public Lorvator.Flash.ExternalInterface.Flash_Container_OpenFile[] GetXML_Content(Lorvator.Flash.ExternalInterface.Flash_Container_OpenFile[] topiclists, string pStartUpPath, string pFilename)
        {
            Lorvator.Flash.ExternalInterface.Flash_Container_OpenFile topiclist = new Lorvator.Flash.ExternalInterface.Flash_Container_OpenFile();
            try
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.Load(pFilename);
                XmlNode node = xdoc.SelectSingleNode("descendant::FlashContent");
                if (node != null)
                {
                    XmlNode sub_node = node.SelectSingleNode("descendant::Subject");
                    if (sub_node != null)
                    {
                        // A missing attribute throws here and the catch below reports it. Fields
                        // already set keep their values, and ContentXmlFilename stays unset
                        // because it is assigned only after the whole parse succeeds.
                        XmlAttribute xsubjectid = sub_node.Attributes["ID"];
                        topiclist.SubjectID = xsubjectid.Value.ToString();
                        XmlAttribute xAgeGroup = sub_node.Attributes["AgeGroup"];
                        topiclist.AgeGroup = xAgeGroup.Value.ToString();
                        XmlAttribute xsubjectname = sub_node.Attributes["Name"];
                        topiclist.SubjectName = xsubjectname.Value.ToString();
                    }

                    XmlNode top_node = node.SelectSingleNode("descendant::Topic");
                    if (top_node != null)
                    {
                        XmlAttribute xtopicid = top_node.Attributes["ID"];
                        topiclist.TopicID = xtopicid.Value.ToString();
                        XmlAttribute xname = top_node.Attributes["Name"];
                        topiclist.TopicName = xname.Value.ToString();
                        XmlAttribute xfolder = top_node.Attributes["StartUpPath"];
                        // The folder attribute is joined to the start-up path with a trailing
                        // backslash: for example "C:\App" and "Topic1" give "C:\App\Topic1\". A
                        // rooted attribute value replaces the start-up path entirely.
                        string sStartUpPath = System.IO.Path.Combine(pStartUpPath, xfolder.Value.ToString() + "\\");
                        topiclist.StartUpPath = sStartUpPath;
                        XmlAttribute xStartUpFilename = top_node.Attributes["StartUpFilename"];
                        topiclist.StartUpFilename = xStartUpFilename.Value.ToString();
                        topiclist.QuestionDataSet = "";
                    }
                } 
                topiclist.ContentXmlFilename = pFilename;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                // Parse errors are shown to the user and processing continues, so a partly filled
                // record can still be merged below.
                MessageBox.Show(e.ToString());
            }

            //IsFileExisted
            bool IsFileExisted = false;
            if (topiclist.StartUpPath != "")
            {
                string pXmlFile = System.IO.Path.Combine(topiclist.StartUpPath, "Version.xml");
                if (pXmlFile != "")
                {
                    if (File.Exists(pXmlFile))
                    {
                        IsFileExisted = true;
                        // GetVersionNoXml has no catch of its own, so a malformed Version.xml
                        // throws out of this method.
                        topiclist.VersionNumberThisMachine = GetVersionNoXml(pXmlFile);
                    }
                    else
                    {
                        topiclist.VersionNumberThisMachine = "";
                    }
                }
            }
            topiclist.IsFileExisted = IsFileExisted;

            // Slots are scanned in order, and the first null slot is created and claimed with this
            // topic's ID, so it matches at once. Example: slots [A, null, null] and a file for
            // topic B fill slot 1. Null slots appear when the array was sized offline or when the
            // web list had fewer Version entries than TopicsCount.
            for (int x = 0; x < topiclists.Length; x++)
            {
                if (topiclists[x] == null)
                {
                    topiclists[x] = new Flash_Container_OpenFile();
                    topiclists[x].TopicID = topiclist.TopicID;
                }

                if (topiclists[x].TopicID == topiclist.TopicID)
                {
                    topiclists[x].SubjectID = topiclist.SubjectID;
                    topiclists[x].AgeGroup = topiclist.AgeGroup;
                    topiclists[x].SubjectName = topiclist.SubjectName;
                    topiclists[x].TopicName = topiclist.TopicName;
                    topiclists[x].StartUpPath = topiclist.StartUpPath;
                    topiclists[x].StartUpFilename = topiclist.StartUpFilename;
                    topiclists[x].QuestionDataSet = topiclist.QuestionDataSet;
                    topiclists[x].ContentXmlFilename = topiclist.ContentXmlFilename;
                    topiclists[x].VersionNumberThisMachine = topiclist.VersionNumberThisMachine;
                    topiclists[x].IsFileExisted = topiclist.IsFileExisted;

                    //IsUpdateAvailable
                    bool IsUpdateAvailable = false;
                    if (topiclists[x].VersionNumberThisMachine == "")
                    {
                        IsUpdateAvailable = true;
                    }
                    else
                    {
                        if (topiclists[x].VersionNumberWebSite != "")
                        {
                            double dblVersionNumberThisMachine = Convert.ToDouble(topiclists[x].VersionNumberThisMachine);
                            double dblVersionNumberWebSite = Convert.ToDouble(topiclists[x].VersionNumberWebSite);
                            if (dblVersionNumberWebSite > dblVersionNumberThisMachine)
                            {
                                if (topiclists[x].DownloadTopicFilenameOnly != null)
                                    if (topiclists[x].DownloadTopicFilenameOnly.Length > 0)
                                        IsUpdateAvailable = true;
                            }
                        }
                    }
                    topiclists[x].IsUpdateAvailable = IsUpdateAvailable;
                    // Only the first matching slot is updated; if a topic ID appears in several
                    // slots, the later ones are left untouched.
                    break;
                }
            }

            return topiclists;
        }

        /// <summary>
        /// Returns the text of the first VersionNo below the first Topic, or "" if either is
        /// missing; load and parse errors are not caught.
        /// </summary>
        private string GetVersionNoXml(string pFilename)
        {
            string sVersionNo = "";
            XmlDocument xdoc = new XmlDocument();
            xdoc.Load(pFilename);
            XmlNode node = xdoc.SelectSingleNode("descendant::Topic");
            if (node != null)
            {
                XmlNode new_node = node.SelectSingleNode("descendant::VersionNo");
                if (new_node != null)
                {
                    sVersionNo = new_node.InnerText;
                }
            }
            return sVersionNo;
        }

        /// <summary>
        /// Set by ReadVersionTopicsXml or by the wait loop's timeout and error paths; the loop in
        /// CheckUpdateAvailable polls it.
        /// </summary>
        bool IsDownloadStringCompleted = false;
        private void CheckUpdateAvailable(string pStartUpPath, string pContentXmlPath)
        {
            bool IsConnected = false;
            try
            {
                // Any ping exception, or a status other than Success, counts as offline. That
                // skips the download and goes straight to the local fallback.
                Ping pingSender = new Ping();
                PingReply reply = pingSender.Send("203.0.113.10");
                if (reply.Status == IPStatus.Success) IsConnected = true;
                else IsConnected = false;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                IsConnected = false;
            }


            if (IsConnected)
            {
                IsDownloadStringCompleted = false;
                Uri address = new Uri(@"http://www.vendor.example/download/software/Synaptiqs/updater/Topics/VersionTopics.xml");

                WebClient client = new WebClient();
                client.DownloadStringCompleted += new DownloadStringCompletedEventHandler(client_DownloadStringCompleted);
                // WebClient raises DownloadStringCompleted through the current synchronization
                // context. On a WinForms UI thread the handler therefore only runs while
                // Application.DoEvents pumps messages in the loop below.
                client.DownloadStringAsync(address);

                int icount = 0;
                while (IsDownloadStringCompleted != true)
                {
                    try
                    {
                        Thread.Sleep(50);
                        icount = icount + 1;
                        Application.DoEvents();
                        // The loop polls about 1200 times at 50 ms or more each, roughly a minute,
                        // before giving up. A download error or a reply without the expected root
                        // element never sets the flag, so those cases also end here.
                        if (icount > 1200)
                        {
                            IsDownloadStringCompleted = true;
                            MessageBox.Show("ERROR 1111: Timeout - Check for Topics version numbers");
                        }
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Trace.WriteLine(e.ToString());
                        IsDownloadStringCompleted = true;
                        MessageBox.Show("ERROR 1112: Check for Topics version numbers: " + e.ToString());
                    }
                }
                System.Diagnostics.Trace.WriteLine("CheckUpdateAvailable (Value of icount): " + icount.ToString());
            }
            // Runs when offline, or when online but no list has been set, such as after a timeout.
            // A fresh array of null slots, sized to the local topic-file count, replaces the
            // field; a missing folder gives a zero-length array. When online and a list already
            // exists, from this download or an earlier call, it is kept.
            if (!IsConnected || topiclists == null)
            {
                int Count_topiclists = 0;
                if (Directory.Exists(pContentXmlPath))
                {
                    // Get a listing of files in the directory.
                    foreach (var file in Directory.GetFiles(pContentXmlPath))
                    {
                        FileInfo fileinfo = new FileInfo(file);
                        string file_ext = fileinfo.Extension;
                        if (file_ext.ToLower() == ".xml")
                        {
                            string tid = GetXML_Topic_ID(file);
                            if (tid.Length > 0)
                            {
                                Count_topiclists = Count_topiclists + 1;
                            }
                        }
                    }
                }
                topiclists = new Flash_Container_OpenFile[Count_topiclists];
                return; 

            }
        }
        void client_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            // Only a successful download is parsed; on error nothing changes and the wait loop
            // runs to its timeout.
            if (e.Error == null)
            {
                string result = e.Result;
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(result);
                bool rs = ReadVersionTopicsXml(doc);
            }
        }
        /// <summary>
        /// read VersionTopics.xml file and then assign to topiclists
        /// align
        /// </summary>
        private bool ReadVersionTopicsXml(XmlDocument xmlDoc)
        {
            bool b = true;
            // When the root element is absent, the method returns true without touching topiclists
            // or the completion flag.
            XmlNode node = xmlDoc.SelectSingleNode("descendant::SynaptiqsTopics");
            if (node != null)
            {
                try
                {
                    //get Download
                    XmlAttribute xdownload = node.Attributes["Download"];
                    string sDownloadLinkPath = xdownload.Value.ToString();

                    //get TopicsCount
                    XmlAttribute xTopicsCount = node.Attributes["TopicsCount"];
                    // TopicsCount sizes the new array. More Version entries than that make the
                    // slot assignment below throw; the throw is caught and the earlier entries are
                    // kept. Fewer entries leave trailing null slots for GetXML_Content. A missing
                    // or non-integer count throws before the array is replaced.
                    int TopicsCount = Convert.ToInt32(xTopicsCount.Value.ToString());

                    //set topiclists
                    topiclists = new Flash_Container_OpenFile[TopicsCount];

                    //align data File - fileURL - version no
                    int tcount = 0;
                    // Unlike the descendant queries elsewhere, this selects only the direct
                    // Version children of the root.
                    XmlNodeList nodeList = node.SelectNodes("Version");
                    foreach (XmlNode Snode in nodeList)
                    {
                        //get TopicID
                        XmlAttribute xTopicID = Snode.Attributes["TopicID"];
                        string TopicID = xTopicID.Value.ToString();
                        //get currentVersion
                        XmlAttribute xcurrentVersion = Snode.Attributes["currentVersion"];
                        string VersionNumberWebSite = xcurrentVersion.Value.ToString();
                        //get Active
                        XmlAttribute xActive = Snode.Attributes["Active"];
                        bool Active = false;
                        // Active is true only for the exact text "Yes", case included.
                        if (xActive.Value.ToString() == "Yes")
                            Active = true;

                        //get FileURL
                        XmlAttribute xFileURL = Snode.Attributes["FileURL"];
                        string DownloadTopicFilenameOnly = xFileURL.Value.ToString();
                        // The download URL is the Download base plus a slash plus FileURL: for
                        // example "base/dl" and "t1.zip" give "base/dl/t1.zip".
                        string DownloadTopicFilenameWithPath = sDownloadLinkPath + "/" + xFileURL.Value.ToString();

                        //get TopicName
                        XmlAttribute xTopicName = Snode.Attributes["TopicName"];
                        string TopicName = xTopicName.Value.ToString();

                        //get ContentXmlFilename
                        XmlAttribute xContentXmlFilename = Snode.Attributes["ContentXmlFilename"];
                        string ContentXmlFilename = xContentXmlFilename.Value.ToString();
 
                        // IsUpdateAvailable starts false and ContentXmlFilename holds the web
                        // value. For topics found on disk, GetXML_Content later recomputes the
                        // first and overwrites the second with the local path.
                        topiclists[tcount] = new Flash_Container_OpenFile();
                        topiclists[tcount].Active = Active;
                        topiclists[tcount].TopicID = TopicID;
                        topiclists[tcount].TopicName = TopicName;
                        topiclists[tcount].VersionNumberWebSite = VersionNumberWebSite;
                        topiclists[tcount].IsUpdateAvailable = false;
                        topiclists[tcount].DownloadTopicFilenameOnly = DownloadTopicFilenameOnly;
                        topiclists[tcount].DownloadTopicFilenameWithPath = DownloadTopicFilenameWithPath;
                        topiclists[tcount].DownloadTopicPathOnly = sDownloadLinkPath;
                        topiclists[tcount].ContentXmlFilename = ContentXmlFilename;
                        tcount = tcount + 1;
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e.ToString());
                    b = false;
                    MessageBox.Show(e.ToString());
                }
                // The flag is set after the try, so a failed parse still releases the wait loop
                // once its message box is closed.
                IsDownloadStringCompleted = true;
            }
            return b;
        }
    }
}

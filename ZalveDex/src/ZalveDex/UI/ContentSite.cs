using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Net;
using System.Xml.Linq;
using System.IO;
using System.Web;
using System.Collections.Specialized;
using System.Diagnostics;
using Interact.WebServices;
using Connect_Integration;
using ZalveDex;

namespace ZalveDex.UI
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public partial class ContentSite : UserControl
    {
        public const string ControlName = "ContentSiteControl";
        #region Events
        /// <summary>
        /// Triggered when the website finished loading the content
        /// </summary>
        public event HostedContentEvent PageLoaded;
        public event HostedContentTransferStarted TransferStarted;
        public event HostedContentTransferProgress TransferProgressChanged;
        public event HostedContentTransferProgress TransferComplete;
        #endregion

        private Dictionary<WebClient, DownloadWorkerDetails> workerDetails = new Dictionary<WebClient, DownloadWorkerDetails>();
        private Dictionary<WebClient, WorkerDetails> uploadWorkerDetails = new Dictionary<WebClient, WorkerDetails>();
        private Object lockObject = new Object();
        private int activeTransferCount = 0;
        private TransferProgress progressControl;
        public XElement _wsInfo;
        
        private string _username, _password;
        private Guid? _districtID;
        private string _loginUrl, _addFileUrl;
        // data for upload process
        private string _pathToPackageOnDisk;
        private string _uploadContentName;

        public ContentSite()
        {
            InitializeComponent();
            webBrowser.ObjectForScripting = this;
            TransferStarted += new HostedContentTransferStarted(ContentSite_TransferStarted);
            TransferComplete += new HostedContentTransferProgress(ContentSite_TransferComplete);
            TransferProgressChanged += new HostedContentTransferProgress(ContentSite_TransferProgressChanged);
        }

        private void CancelDownloads()
        {
            lock (lockObject)
            {
                foreach (var item in workerDetails)
                {
                    item.Key.CancelAsync();
                }
            }
        }

        private void CancelUploads()
        {
            lock (lockObject)
            {
                foreach (var item in uploadWorkerDetails)
                {
                    item.Key.CancelAsync();
                }
            }
        }

        public void Initialize(string siteURL, string username, string password, Guid? districtID, string partnerCode)
        {
            if (String.IsNullOrEmpty(siteURL))
            {
                throw new Exception("No siteURL provided");
            }

            _username = username;
            _password = password;
            _districtID = districtID;

            string anchorData = String.Empty;
            int idx = siteURL.IndexOf("#");
            if (idx != -1)
            {
                anchorData = siteURL.Substring(idx);
                siteURL = siteURL.Substring(0, idx);
            }
            if (!siteURL.Contains("?"))
            {
                if (!siteURL.EndsWith("/"))
                {
                    siteURL += "/";
                }
                siteURL += "?";
            }
            else
            {
                siteURL += "&";
            }

            siteURL += "PLATFORM=WIN";
            if (!String.IsNullOrEmpty(username) && ! String.IsNullOrEmpty(password))
            {
                siteURL += String.Format("&UN={0}&PW={1}", Uri.EscapeDataString(username), Uri.EscapeDataString(password));
            }

            if (districtID.HasValue)
            {
                siteURL += String.Format("&DID={0}", districtID.Value);
            }
            if (!String.IsNullOrEmpty(partnerCode))
            {
                siteURL += String.Format("&PartnerCode={0}", partnerCode);
            }

            if (anchorData.Length > 0)
            {
                siteURL += anchorData;
            }

            bool isFirstNavigation = webBrowser.Url == null;
            webBrowser.Url = new Uri(siteURL);
            if (!isFirstNavigation)
            {
                System.Windows.Forms.Timer refreshTimer = new System.Windows.Forms.Timer() { Interval = 2000 };
                refreshTimer.Start();
                refreshTimer.Tick += new EventHandler(refreshTimer_Tick);
            }
        }
        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            (sender as System.Windows.Forms.Timer).Dispose();
            webBrowser.Refresh();
        }

        private NameValueCollection SplitQueryString(string query)
        {
            NameValueCollection parameters = new NameValueCollection();
            string[] pairs = query.Split('&');
            foreach (string pair in pairs)
            {
                string[] data = pair.Split('=');
                if (data.Any()) // parameters may have no values
                {
                    string name = data[0].Trim(new char[] { '?', ' ' });
                    string value = data.Length > 1 ? data[1].Trim() : String.Empty;
                    parameters.Add(name, value);
                }
            }
            return parameters;
        }

        public void StartContentItemDownload(string url, string type, string name)
        {
            lock (lockObject)
            {
                if (workerDetails.Count >= 2)
                {
                    MessageBox.Show("You may only have two simultaneous downloads. Download cancelled.");
                    return;
                }
                foreach (var item in workerDetails.Values)
                {
                    if (item.DownloadURL == url)
                    {
                        MessageBox.Show("You are already downloading this file.");
                        return;
                    }
                }
            }
            url = url.Trim();
            type = type.Trim();
            name = name.Trim();
            lock (lockObject)
            {
                string tempFile;
                try
                {
                    tempFile = Path.GetTempFileName();
                }
                catch (IOException)
                {
                    MessageBox.Show("Could not create a temporary file for download. Clean your temp folder.");
                    return;
                }

                DownloadWorkerDetails newDetails = new DownloadWorkerDetails()
                {
                    ID = Guid.NewGuid(),
                    DownloadURL = url.Trim(),
                    Type = type.Trim(),
                    Name = name.Trim(),
                    FilePath = tempFile
                };

                CookieAwareWebClient client;
                if (_wsInfo == null)
                {
                    client = new CookieAwareWebClient();
                    _wsInfo = client._wsInfo;
                }
                else
                {
                    client = new CookieAwareWebClient(_wsInfo);
                }

                #region auth
                client.AuthenticateUser(_username, _password, _districtID);
                #endregion

                client.DownloadFileCompleted += new AsyncCompletedEventHandler(client_DownloadFileCompleted);
                client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
                //store a reference between the client object and the worker details
                workerDetails.Add(client, newDetails);
                client.DownloadFileAsync(new Uri(url), tempFile);
                OnTransferStarted(newDetails);
            }
        }

        /// <summary>
        /// We need to Log out, this should only be called upon application exit
        /// </summary>
        public void LogOut()
        {
            APOWSManager.OnOnlineDisconnect();
        }

        /// <summary>
        /// This is used to login after the app begins to idle
        /// You can't just rely on the integration WS call because the website might need to log back in
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        public void LogIn(string username, string password, string districtID)
        {
            Guid? districtGuid = null;
            if (!string.IsNullOrEmpty(districtID))
            {
                try
                {
                    districtGuid = new Guid(districtID);
                }
                catch (Exception)
                {
                    districtGuid = null;
                }

            }
            Helpers.AuthenticateUser(username, password, districtGuid);
        }

        public void SubmitContent(string pathToPackage, string name, string description, string keywords)
        {
            try
            {
                CookieAwareWebClient upload = new CookieAwareWebClient();
                _uploadContentName = name;
                name = HttpUtility.UrlEncode(name);
                keywords = HttpUtility.UrlEncode(keywords);
                description = HttpUtility.UrlEncode(description);
                Uri postAddress = new Uri(
                    String.Format(upload.UploadUrl + 
                    String.Format("&PLATFORM=WIN&UN={0}&PW={1}&DID={2}", 
                        Uri.EscapeDataString(_username), //escaping it allows paswords/usernames to have special chars like & 
                        Uri.EscapeDataString(_password), 
                        _districtID.HasValue ? _districtID.Value.ToString() : String.Empty), 
                    name, 
                    keywords, 
                    description));

                webBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(_browser_DocumentCompleted);
                webBrowser.Navigate(postAddress, null, new Byte[] { 1 }, "Content-Type: application/x-www-form-urlencoded");
                _loginUrl = upload._loginUrl;
                _addFileUrl = upload._addFileUrl;
                _pathToPackageOnDisk = pathToPackage;
            }
            catch (Exception)
            {
                throw;
            }
        }
        private void _browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            webBrowser.DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(_browser_DocumentCompleted);
            webBrowser.Document?.InvokeScript("DisableSubmit");
            var details = new WorkerDetails() { ID = Guid.NewGuid(), FilePath = _pathToPackageOnDisk.Trim(), Name = _uploadContentName };
            var client = new CookieAwareWebClientV2(Helpers.SetupWebProxy());
            client.AuthenticateUser(_loginUrl, _username, _password, _districtID.ToString());
            client.UploadFile(_addFileUrl, _pathToPackageOnDisk, CookieAwareWebClient_UploadFileCompleted);
            client.UploadProgressChanged += new UploadProgressChangedEventHandler(client_UploadProgressChanged);
            uploadWorkerDetails.Add(client, details);
            OnTransferStarted(details);
        }

        void client_UploadProgressChanged(object sender, UploadProgressChangedEventArgs e)
        {
            lock (lockObject)
            {
                WorkerDetails w = uploadWorkerDetails[sender as WebClient];
                /*
                 When the browser doesn't have a cached authentication information and performs 
                 a pre-authentication (sends one request without authentication information to get the
                 WWW-Authenticate header in the response), the total bytes will be doubled causing
                 odd progress results (slightly less than 50% even when the transfer is complete).
                 http://stackoverflow.com/questions/1700971/c-sharp-net-webclient-uploadfileasync-httpwebrequest-progress-issue
                 */
                int percentageComplete = (int)Math.Round(((double)e.BytesSent / (double)e.TotalBytesToSend) * 100);
                if (w.PercentageComplete != percentageComplete)
                {
                    w.PercentageComplete = percentageComplete;
                    w.Status = TransferStatus.TRANSFERING;
                    OnTransferProgressChanged(w);
                }
            }
        }

        public void CookieAwareWebClient_UploadFileCompleted(object sender, UploadFileCompletedEventArgs e)
        {
            WebClient client = sender as WebClient;
            WorkerDetails details = uploadWorkerDetails[client];
            details.PercentageComplete = 100;
            details.Status = TransferStatus.FINISHED;

            bool completed = e.Error == null && !e.Cancelled;

            //for the log
            if (e.Error != null)
            {
                var ex = e.Error as WebException;
                if (ex == null || ex.Status != WebExceptionStatus.RequestCanceled)
                {
                    Trace.WriteLine(e.Error.ToString());
                }
            }

            if (completed)
            {
                OnTransferComplete(details);
            }
            else if (!this.IsDisposed)
            {
                this.Invoke(new Action(() => ContentSite_TransferComplete(details)));
            }
            //we want to make sure we release the worker details from the Dicitionary otherwise we hit an exception for having 3 active downloads open
            if (uploadWorkerDetails.ContainsKey(client))
            {
                uploadWorkerDetails.Remove(client);
            }
            //cancelled uploads usually mean the website closed
            if (completed && !webBrowser.IsDisposed)
            {
                #region Wait for webBrowser Document to Load
                //wait for the web control to settle down
                var isBusy = true;
                var maxDate = DateTime.Now.AddSeconds(.5); //we don't want the browser to get stuck in this loop indefinatly
                while (isBusy)
                {
                    webBrowser.Invoke(new Action(() => { isBusy = webBrowser.IsBusy; }));
                    Thread.Sleep(100);
                    if (maxDate < DateTime.Now)
                        break;
                }
                #endregion

                string responseText = Encoding.Default.GetString(e.Result);
                webBrowser.Invoke(new Action(() =>
                {
                    if (webBrowser.Document != null)
                    {
                        webBrowser.Document.InvokeScript("UploadComplete", new object[] { responseText });
                    }
                }));
            }
        }

        private void webBrowser_DocumentCompletedInitialNavigation(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            webBrowser.Document.InvokeScript("DisableSubmit");
        }
        void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            lock (lockObject)
            {
                if (workerDetails.ContainsKey(sender as WebClient))
                {
                    DownloadWorkerDetails w = workerDetails[sender as WebClient];
                    if (w.PercentageComplete != e.ProgressPercentage)
                    {
                        w.PercentageComplete = e.ProgressPercentage;
                        w.Status = TransferStatus.TRANSFERING;
                        OnTransferProgressChanged(w);
                    }
                }
            }
        }
        void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            DownloadWorkerDetails details = null;
            lock (lockObject)
            {
                WebClient client = sender as WebClient;
                details = workerDetails[client];
                details.PercentageComplete = 100;
                details.Status = TransferStatus.FINISHED;
                //we want to make sure we release the worker details from the Dicitionary otherwise we hit an exception for having 3 active downloads open
                if (workerDetails.ContainsKey(client))
                {
                    workerDetails.Remove(client);
                }
            }
            bool completed = e.Error == null && !e.Cancelled;
            if (e.Error != null)
            {
                var ex = e.Error as WebException;
                if (ex == null || ex.Status != WebExceptionStatus.RequestCanceled)
                {
                    Trace.WriteLine(e.Error.ToString());
                }
            }

            if (completed)
            {
                OnTransferComplete(details);
            }
            else
            {
                if (!this.IsDisposed)
                {
                    this.Invoke(new Action(() => ContentSite_TransferComplete(details)));
                }
                try
                {
                    File.Delete(details.FilePath);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.ToString());
                }
            }
        }
        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
        }

        #region Events Infrastructure
        private void OnPageLoaded()
        {
            if (PageLoaded != null)
            {
                PageLoaded();
            }
        }
        private void OnTransferStarted(WorkerDetails details)
        {
            if (!this.InvokeRequired)
            {
                SendTransferStartedNotfication(details);
            }
            else // we need to invoke the call because we'll run of of items in the queue before the transfer gets added to the UI
            {
                this.Invoke(new Action(() =>
                {
                    SendTransferStartedNotfication(details);
                }));
            }
        }
        private void SendTransferStartedNotfication(WorkerDetails details)
        {
            if (TransferStarted != null)
            {
                TransferStarted(details);
            }
        }
        private void OnTransferProgressChanged(WorkerDetails details)
        {
            if (!this.InvokeRequired)
            {
                SendTransferProgressChangedNotification(details);
            }
            else // we need to invoke the call because we may run out of items in the queue before the transfer gets added to the UI
            {
                this.Invoke(new Action(() =>
                {
                    SendTransferProgressChangedNotification(details);
                }));
            }
        }
        private void SendTransferProgressChangedNotification(WorkerDetails details)
        {
            if (TransferProgressChanged != null)
            {
                TransferProgressChanged(details);
            }
        }
        private void OnTransferComplete(WorkerDetails details)
        {
            if (!this.InvokeRequired)
            {
                SendTransferCompleteNotification(details);
            }
            else // we need to invoke the call because we'll run of of items in the queue before the transfer gets added to the UI
            {
                this.Invoke(new Action(() =>
                {
                    SendTransferCompleteNotification(details);
                }));
            }
        }
        private void SendTransferCompleteNotification(WorkerDetails details)
        {
            if (TransferComplete != null)
            {
                TransferComplete(details);
            }
        }
        //This is invoked when a download is started
        private void ContentSite_TransferStarted(WorkerDetails details)
        {
            lock (lockObject)
            {
                activeTransferCount++;
                if (activeTransferCount > 0)
                {
                    ShowProgressControl();
                }
            }
            progressControl.AddTransferItem(
                details.ID,
                details.Name,
                details.PercentageComplete);
        }
        //This is invoked when a download completes
        private void ContentSite_TransferComplete(WorkerDetails details)
        {
            lock (lockObject)
            {
                activeTransferCount--;
                progressControl.RemoveTransferItem(details.ID);
                if (activeTransferCount == 0)
                {
                    RemoveProgressControl();
                }
            }
        }
        private void ContentSite_TransferProgressChanged(WorkerDetails details)
        {
            if (progressControl != null)
            {
                progressControl.UpdateTransferItem(details.ID, details.PercentageComplete);
            }
        }
        private void ShowProgressControl()
        {
            if (progressControl == null)
            {
                progressControl = new TransferProgress();
                progressControl.Dock = DockStyle.Bottom;
                webBrowser.SendToBack();
                progressControl.BringToFront();
                this.Controls.Add(progressControl);
            }
        }
        private void RemoveProgressControl()
        {
            if (progressControl != null)
            {
                this.Controls.Remove(progressControl);
                progressControl = null;
            }
        }
        #endregion
        #region Web Browser Handlers
        public void ClearCache()
        {
            WebBrowserHelper.ClearCache();
        }
        #endregion

        private delegate void VoidDelegate();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CancelDownloads();
                CancelUploads();
                
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    public class WorkerDetails
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public int PercentageComplete { get; set; }
        public TransferStatus Status { get; set; }
        public string FilePath { get; set; }
    }


    public class DownloadWorkerDetails : WorkerDetails
    {
        public string DownloadURL { get; set; }
        public string Type { get; set; }
    }
}

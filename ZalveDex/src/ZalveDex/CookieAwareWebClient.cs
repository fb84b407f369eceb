using System;
using System.Linq;
using System.Net;
using System.Collections.Specialized;
using System.Xml.Linq;
using System.Diagnostics;
using System.IO;
using Interact.WebServices;
using Helpers = Interact.WebServices.Helpers;
using Lorvator.Utility;

namespace ZalveDex
{
    /// <summary>
    /// This class uploads content through the website upload API
    /// There is no method for downloading content from the S3 repository as that is handled by the
    /// client over http
    /// </summary>
    public class CookieAwareWebClient : WebClient
    {
        #region E/I
        public XElement _wsInfo;
        public readonly string _loginUrl;
        public readonly string UploadUrl;
        public readonly string _addFileUrl;
        public readonly string _clientRequestUrl;
        private CookieContainer m_container = new CookieContainer();
        public CookieAwareWebClient()
        {
            Proxy = Helpers.SetupWebProxy();
            Headers.Add("user-agent", "foo");
            // Configure info for new upload and new download classes
            String wsEndpoints = null;
            try
            {
                ConnectSettings settings = ConnectSettings.FromDefaultFile();
                if (string.IsNullOrEmpty(settings.ClientRequestAPIURL))
                {
                    throw new Exception("ClientRequestAPIURL is not present in config file.");
                }
                _clientRequestUrl = settings.ClientRequestAPIURL;
                wsEndpoints = DownloadString(_clientRequestUrl);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            if (wsEndpoints == null)
            {
                throw new Exception("No info returned from website");
            }

            _wsInfo = XElement.Parse(wsEndpoints);
            _loginUrl = _wsInfo.Element("Login").Value;
            UploadUrl = _wsInfo.Element("Upload").Value;
            _addFileUrl = _wsInfo.Element("AddFile").Value;
        }

        public CookieAwareWebClient(XElement wsInfo)
        {
            Proxy = Helpers.SetupWebProxy();
            Headers.Add("user-agent", "foo");
            _wsInfo = wsInfo;
            _loginUrl = _wsInfo.Element("Login").Value;
            UploadUrl = _wsInfo.Element("Upload").Value;
            _addFileUrl = _wsInfo.Element("AddFile").Value;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest wr = base.GetWebRequest(address);
            if (wr is HttpWebRequest)
            {
                (wr as HttpWebRequest).CookieContainer = m_container;
            }

            return wr;
        }

        public void AuthenticateUser(string username, string password, Guid? districtID)
        {
            string loginUrl = String.Format(_loginUrl, Uri.EscapeDataString(username ?? String.Empty), Uri.EscapeDataString(password ?? String.Empty), districtID);
            Uri uri = new Uri(loginUrl);
            NameValueCollection parameters = SplitQueryString(uri.Query);
            string uriPath = loginUrl.Substring(0, loginUrl.Length - uri.Query.Length);
            try
            {
                UploadValues(uriPath, "POST", parameters);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }

        public void AddFile(string pathToPackage, UploadFileCompletedEventHandler handler)
        {
            try
            {
                File.ReadAllBytes(pathToPackage);
                UploadFileCompleted += handler;
                UploadFileAsync(new Uri(_addFileUrl), "POST", pathToPackage);
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
        public static NameValueCollection SplitQueryString(string query)
        {
            NameValueCollection parameters = new NameValueCollection();
            string[] pairs = query.Split('&');
            foreach (string pair in pairs)
            {
                string[] data = pair.Split(new char[] { '=' }, 2);
                if (data.Any()) // parameters may have no values
                {
                    string name = Uri.UnescapeDataString(data[0].Trim(new char[] { '?', ' ' }));
                    string value = data.Length > 1 ? Uri.UnescapeDataString(data[1]) : String.Empty;
                    parameters.Add(name, value);
                }
            }
            return parameters;
        }
        #region Debug
        public void CustomUploadFile(string pathToFile, UploadFileCompletedEventHandler handler)
        {
            UploadFileCompleted += handler;
            UploadFileAsync(new Uri(_addFileUrl), "POST", pathToFile);
        }
        #endregion
    }
}

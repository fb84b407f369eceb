using System;
using System.Linq;
using System.Net;
using System.Collections.Specialized;
using System.Diagnostics;

namespace ZalveDex
{
    /// <summary>
    /// This class uploads content through the website upload API
    /// There is no method for downloading content from the S3 repository as that is handled by the
    /// client over http
    /// </summary>
    public class CookieAwareWebClientV2 : WebClient
    {
        #region E/I
        private CookieContainer m_container = new CookieContainer();
        public CookieAwareWebClientV2(IWebProxy proxy) 
        {
            Proxy = proxy;
        }

        public String DownloadString(string address)
        {
            Headers.Add("user-agent", "Lorvator Connect Prototype 1.0");
            String returnValue = String.Empty;
            try
            {
                returnValue = base.DownloadString(address);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            return returnValue;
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

        public void AuthenticateUser(string loginUrl, string username, string password, string districtID)
        {
            loginUrl = String.Format(loginUrl, Uri.EscapeDataString(username ?? String.Empty), Uri.EscapeDataString(password ?? String.Empty), districtID);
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

        public void UploadFile(string addFileUrl, string pathToFile, UploadFileCompletedEventHandler handler)
        {
           UploadFileCompleted += handler;
           UploadFileAsync(new Uri(addFileUrl), "POST", pathToFile);
        }
        #endregion
        public static NameValueCollection SplitQueryString(string query)
        {
            NameValueCollection parameters = new NameValueCollection();
            string[] pairs = query.Split('&');
            foreach (string pair in pairs)
            {
                string[] data = pair.Split(new char[] { '=' }, 2);
                if(data.Any()) // parameters may have no values
                {
                    string name = Uri.UnescapeDataString(data[0].Trim(new char[] { '?', ' ' }));
                    string value = data.Length > 1 ? Uri.UnescapeDataString(data[1]) : String.Empty;
                    parameters.Add(name, value);
                }
            }
            return parameters;
        }
    }
}

using System;

namespace Lorvator.Ane.Web
{
    public delegate void WebEventHandler(object sender, WebEventArgs e);

    public enum WebEventType
    {
        LogIn,
        LogOut,
        QAPDownloaded
    }

    /// <summary>
    /// An event of the content web site: a log-in or log-out, or a downloaded activity.
    /// </summary>
    public class WebEventArgs : EventArgs
    {
        public WebEventType Type { get; set; }
    }

    /// <summary>
    /// A .qap activity was downloaded from the content site to QapPath.
    /// </summary>
    public class WebQAPDownloadedEventArgs : WebEventArgs
    {
        public WebQAPDownloadedEventArgs()
        {
            Type = WebEventType.QAPDownloaded;
        }

        public string QapPath { get; set; }
    }
}

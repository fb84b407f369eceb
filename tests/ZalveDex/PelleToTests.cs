using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using DallaZo.Web;
using Interact.WebServices;
using Lorvator.Ane.Dialogs;
using Lorvator.Ane.Web;
using Tests.WebServices;
using Xunit;
using ZalveDex.UI;

namespace Tests.Content
{
    public class PelleToTests : IDisposable
    {
        private readonly SynchronizationContext previous = SynchronizationContext.Current;
        private readonly PelleTo pelleTo;

        public PelleToTests()
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            pelleTo = new PelleTo();
        }

        public void Dispose()
        {
            pelleTo.Dispose();
            SynchronizationContext.SetSynchronizationContext(previous);
        }

        [Fact]
        public void DownloadedActivityFromTheSearchSiteIsHandedOn()
        {
            string root = "http://127.0.0.1:" + OnlineSettings.ContentPort + "/";
            using (new ContentServer.ContentServer(OnlineSettings.ContentPort))
            {
                new WebClient().UploadData(root + "files/cells.qap", new byte[] { 4, 5, 6 });
                WebQAPDownloadedEventArgs downloaded = null;
                pelleTo.WebEvent += (s, e) => downloaded = e as WebQAPDownloadedEventArgs;
                pelleTo.ShowSearchSite(root + "search", null);
                Form form = Application.OpenForms.OfType<WebSiteForm>().Single();
                ((ContentSite)form.Controls["ContentSiteControl"]).StartContentItemDownload(root + "files/cells.qap", "Activity", "cells.qap");
                ContentSiteTests.PumpUntil(() => downloaded != null);
                Assert.Equal("cells.qap", Path.GetFileName(downloaded.QapPath));
                Assert.Equal(new byte[] { 4, 5, 6 }, File.ReadAllBytes(downloaded.QapPath));
                pelleTo.CloseWebView();
                File.Delete(downloaded.QapPath);
            }
        }

        [Fact]
        public void LogInWithoutPasswordIsRefused()
        {
            Assert.False(pelleTo.LogIn("ann", ""));
            using (new APOWSStandIn(OnlineSettings.ApoPort))
                Assert.False(pelleTo.LogIn("ann", "wrong"));
        }

        [Fact]
        public void LogInIsRefusedWhenTheServiceCannotBeReached()
        {
            // The settings point at the APOWS stand-in's loopback port (so the shared client made here serves the later
            // tests), where nothing listens during this test.
            Assert.NotEqual(0, OnlineSettings.ApoPort);
            Assert.False(pelleTo.LogIn("ann", "pw1"));
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Tests.WebServices;
using Xunit;
using ZalveDex.UI;

namespace Tests.Content
{
    public class ContentSiteTests : IDisposable
    {
        private static readonly string Root = "http://127.0.0.1:" + OnlineSettings.ContentPort + "/";
        private readonly SynchronizationContext previous = SynchronizationContext.Current;

        public void Dispose()
        {
            // The tests after these do not pump messages: give them back the thread's own context.
            SynchronizationContext.SetSynchronizationContext(previous);
        }

        /// <summary>
        /// The content site on a shown form, so that its Invoke calls work while the test pumps messages.
        /// </summary>
        private static ContentSite ShowSite(Form form)
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            var site = new ContentSite();
            form.Controls.Add(site);
            form.Show();
            return site;
        }

        internal static void PumpUntil(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done());
        }

        [Fact]
        public void DownloadsGoToTempFilesAndAThirdWaitsForTheFirstTwo()
        {
            using (new ContentServer.ContentServer(OnlineSettings.ContentPort))
            using (var form = new Form())
            {
                foreach (string name in new[] { "a.qap", "b.qap", "c.qap" })
                    new WebClient().UploadData(Root + "files/" + name, new byte[] { 1, 2, (byte)name[0] });
                ContentSite site = ShowSite(form);
                var started = new List<WorkerDetails>();
                var done = new List<DownloadWorkerDetails>();
                site.TransferStarted += d => started.Add(d);
                site.TransferComplete += d => done.Add((DownloadWorkerDetails)d);

                site.StartContentItemDownload(Root + "files/a.qap", "Activity", "a.qap");
                site.StartContentItemDownload(Root + "files/b.qap", "Activity", "b.qap");
                bool refused = false;
                var closer = new System.Windows.Forms.Timer { Interval = 100 };
                closer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                    if (box != null) { refused = true; closer.Stop(); box.Close(); }
                };
                closer.Start();
                site.StartContentItemDownload(Root + "files/c.qap", "Activity", "c.qap");
                Assert.True(refused);
                Assert.Equal(2, started.Count);

                PumpUntil(() => done.Count == 2);
                site.StartContentItemDownload(Root + "files/c.qap", "Activity", "c.qap");
                PumpUntil(() => done.Count == 3);
                DownloadWorkerDetails c = done.Single(d => d.Name == "c.qap");
                Assert.Equal(Path.GetTempPath().TrimEnd('/'), Path.GetDirectoryName(c.FilePath));
                Assert.Equal(new byte[] { 1, 2, (byte)'c' }, File.ReadAllBytes(c.FilePath));
                Assert.Equal(TransferStatus.FINISHED, c.Status);
            }
        }

        [Fact]
        public void SubmittedContentIsUploadedBySignedInUser()
        {
            string package = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".qap");
            File.WriteAllBytes(package, new byte[] { 7, 8, 9 });
            using (new ContentServer.ContentServer(OnlineSettings.ContentPort))
            using (var form = new Form())
            {
                new WebClient().UploadString(Root + "feed", "<Feed><Account UN='ann' PW='pw1' /></Feed>");
                ContentSite site = ShowSite(form);
                bool uploaded = false;
                site.TransferComplete += d => uploaded = true;
                site.Initialize(Root + "search", "ann", "pw1", null, "0");
                site.SubmitContent(package, "Cells", "About cells", "biology");
                // The browser has loaded the upload page: Mono's WebBrowser has no engine, so raise its DocumentCompleted.
                var browser = (WebBrowser)site.Controls["webBrowser"];
                typeof(WebBrowser).GetMethod("OnDocumentCompleted", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(browser, new object[] { new WebBrowserDocumentCompletedEventArgs(browser.Url) });
                PumpUntil(() => uploaded);
                Assert.Equal(new byte[] { 7, 8, 9 }, new WebClient().DownloadData(Root + "files/" + Path.GetFileName(package)));
            }
            File.Delete(package);
        }

        [Fact]
        public void ClientsSignInWithAPasswordHoldingQueryCharacters()
        {
            string package = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".qap");
            File.WriteAllBytes(package, new byte[] { 7, 8, 9 });
            string login = Root + "Account/Login?UN={0}&PW={1}&DID={2}";
            using (new ContentServer.ContentServer(OnlineSettings.ContentPort))
            {
                new WebClient().UploadString(Root + "feed", "<Feed><Account UN='ann' PW='p&amp;w=1 %' /></Feed>");
                var client = new ZalveDex.CookieAwareWebClient(new System.Xml.Linq.XElement("ClientAPI",
                    new System.Xml.Linq.XElement("Login", login), new System.Xml.Linq.XElement("Upload", ""), new System.Xml.Linq.XElement("AddFile", "")));
                client.AuthenticateUser("ann", "p&w=1 %", null);
                client.UploadFile(Root + "Content/AddFile", package);
                var clientV2 = new ZalveDex.CookieAwareWebClientV2(null);
                clientV2.AuthenticateUser(login, "ann", "p&w=1 %", "");
                clientV2.UploadFile(Root + "Content/AddFile", package);
                Assert.Equal(new byte[] { 7, 8, 9 }, new WebClient().DownloadData(Root + "files/" + Path.GetFileName(package)));
            }
            File.Delete(package);
        }
    }
}

using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using Lorvator.ActionPoint;
using Lorvator.ActionPoint.Remoting;
using Lorvator.Utility;
using Xunit;

namespace Tests.ActionPointServices
{
    public class ConnectServiceTests
    {
        [Fact]
        public void ClientCallRaisesTheHostEvent()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            LocalPipe.TcpPort = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            LorvatorConnectHost host = new LorvatorConnectHost();
            LorvatorConnectService service = host.Start();
            Assert.NotNull(service);
            try
            {
                int shown = 0;
                service.ShowResultsEvent += (s, e) => shown++;
                LorvatorConnectClient client = new LorvatorConnectClient();
                client.Connect();
                client.Client.ShowResults();
                client.Client.SetCredentials("teacher", "pw", Guid.Empty, "District");
                Assert.Equal(1, shown);
                Assert.Equal("teacher", client.Client.GetCredentials().UserName);
                client.Close();
            }
            finally
            {
                host.Stop();
            }
        }

        [Fact]
        public void DroppedPoseQuestionFileRaisesTheCommand()
        {
            FileDrop drop = new FileDrop();
            XmlNode got = null;
            ManualResetEvent raised = new ManualResetEvent(false);
            drop.FileDropEvent += (s, node) => { got = node; raised.Set(); };
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Lorvator", "FileDrop");
            // Mono's watcher starts watching a moment after it is enabled: a drop it missed is dropped again.
            string file = Path.Combine(dir, "LorvatorCommandFileDrop.xml");
            for (int i = 0; i < 10 && !raised.WaitOne(0); i++)
            {
                File.Delete(file);
                File.WriteAllText(file, "<LorvatorCommand Command=\"PoseQuestion\" Type=\"TrueFalse\" />");
                raised.WaitOne(1000);
            }
            // The watcher ends with the test: left watching, it would take LorvatorTray's drop in a later test.
            ((FileSystemWatcher)typeof(FileDrop).GetField("watcher", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(drop)).Dispose();
            Assert.True(raised.WaitOne(0));
            Assert.Equal("TrueFalse", got.Attributes["Type"].Value);
        }
    }
}

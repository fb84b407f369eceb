using System.Collections.Generic;
using System.Xml.Linq;
using Lorvator.ActionPoint.QVRService;
using Lorvator.ActionPoint.VirtualRemote;
using Lorvator.Utility;
using Tests.WebServices;
using Xunit;

namespace Tests.ActionPointServices
{
    public class VirtualRemoteTests
    {
        [Fact]
        public void SignsInRegistersASessionKeyAndIsRefusedThePresenterSeat()
        {
            int port = OnlineSettings.QvrPort;
            string url = ConnectSettings.FromDefaultFile().QVRURL;
            Assert.Equal("http://localhost:" + port + "/QVR/v1_0/qvr.svc", url);
            using (QVRServer.QVRServer server = new QVRServer.QVRServer(url))
            {
                server.AddAccount("ann", "pw1", 41, "Ann", "Bell",
                    new Group { ID = 7, Name = "Biology", Type = GroupTypes.Class },
                    new Group { ID = 8, Name = "Old class", Type = GroupTypes.Class, IsDeleted = true });
                VirtualPresentationManager vpm = new VirtualPresentationManager();
                Assert.Null(vpm.Connect("ann", "wrong", null));

                List<Group> classes = vpm.Connect("ann", "pw1", null);
                Assert.Equal("Biology", Assert.Single(classes).Name);
                Assert.False(vpm.HasQVRLicense());

                string key = vpm.RegisterSessionKey(SessionKeyType.Class, 7, null, false, false);
                XElement session = server.GetSession(key);
                Assert.Equal("7", (string)session.Attribute("ClassID"));
                Assert.Equal("41", (string)session.Attribute("AccountID"));

                Assert.False(vpm.Start(key, false, false));
                Assert.Empty(server.GetSession(key).Elements("Update"));
                vpm.Stop();
            }
        }
    }
}

using System.Linq;
using ActionPointOnline;
using Tests.WebServices;
using Xunit;

namespace Tests.ActionPointOnline
{
    public class ActionPointOnlinePluginTests
    {
        [Fact]
        public void LoginLetsOnlyTeachersInAndReportsWhy()
        {
            using (var server = new APOWSStandIn())
            {
                var plugin = new ActionPointOnlinePlugin();
                string userID = "x";
                Assert.Equal(ActionPointOnlinePlugin.LoginStatus.MissingCredentials, plugin.Login("ann", "", server.Url, ref userID));
                Assert.Null(userID);
                Assert.Equal(ActionPointOnlinePlugin.LoginStatus.InvalidCredentials, plugin.Login("ann", "wrong", server.Url, ref userID));
                Assert.Equal(ActionPointOnlinePlugin.LoginStatus.NotATeacher, plugin.Login("sam", "pw2", server.Url, ref userID));
                Assert.Equal(ActionPointOnlinePlugin.LoginStatus.OK, plugin.Login("ann", "pw1", server.Url, ref userID));
                Assert.Equal(APOWSStandIn.TeacherID, userID);
                Assert.Equal(ActionPointOnlinePlugin.LoginStatus.ConnectionFailed,
                    plugin.Login("ann", "pw1", "http://127.0.0.1:" + APOWSStandIn.FreePort() + "/apows.asmx", ref userID));
            }
        }

        [Fact]
        public void ClassesAndParticipantsComeBackAsTheServerHoldsThem()
        {
            using (var server = new APOWSStandIn())
            {
                var plugin = new ActionPointOnlinePlugin();
                string userID = null;
                plugin.Login("ann", "pw1", server.Url, ref userID);
                var classes = plugin.GetClasses(userID).Select(c => new APOClass(c)).ToArray();
                Assert.Equal(new[] { "Biology" }, classes.Select(c => c.ToString()));
                var participants = plugin.GetParticipants(classes[0].ClassID);
                Assert.Equal(new[] { "7 Sam Lee", "8 Kim Roe" }, participants.Select(p => p.ParticipantID + " " + p.FirstName + " " + p.LastName));
            }
        }
    }
}

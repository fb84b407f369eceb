using System.IO;
using Interact.WebServices;
using Xunit;

namespace Tests.WebServices
{
    public class APOWSManagerTests
    {
        [Fact]
        public void SignsInAgainstTheServiceOfTheSettingsAndRefusesAWrongPassword()
        {
            int port = APOWSStandIn.FreePort();
            Directory.CreateDirectory(Lorvator.IO.IO.LorvatorConnectFolder);
            File.WriteAllText(Lorvator.Utility.ConnectSettings.DefaultPath, "<ConnectSettings><Version>2.0</Version><ApoWSURL>http://127.0.0.1:" + port + "/apows.asmx</ApoWSURL></ConnectSettings>");
            using (new APOWSStandIn(port))
            {
                int signedIn = 0;
                APOWSManager.OnlineAuthentication += () => signedIn++;
                Assert.False(Helpers.AuthenticateUser("ann", "wrong", null).Authenticated);
                Assert.False(APOWSManager.IsAuthenticated);

                Assert.True(Helpers.AuthenticateUser("ann", "pw1", null).Authenticated);
                Assert.True(APOWSManager.IsAuthenticated);
                Assert.Equal(1, signedIn);
                Assert.Equal("ann", APOWSManager.OnlineUsername);
                Assert.Equal(APOWSStandIn.TeacherID, APOWSManager.OnlineUserInformation.AccountInformation.OnlineID.Value.ToString());

                Helpers.DisconnectOnlineUser();
                Assert.False(APOWSManager.IsAuthenticated);
            }
        }
    }
}

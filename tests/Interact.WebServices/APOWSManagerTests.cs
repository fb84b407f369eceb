using Interact.WebServices;
using Xunit;

namespace Tests.WebServices
{
    public class APOWSManagerTests
    {
        [Fact]
        public void SignsInAgainstTheServiceOfTheSettingsAndRefusesAWrongPassword()
        {
            using (new APOWSStandIn(OnlineSettings.ApoPort))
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

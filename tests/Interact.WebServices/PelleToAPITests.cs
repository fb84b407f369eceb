using System;
using System.Linq;
using System.Net;
using Interact.WebServices.REST.PelleToAPI;
using Xunit;
using Data = global::Lorvator.Data;

namespace Tests.WebServices
{
    public class PelleToAPITests
    {
        [Fact]
        public void UploadedQrxIsImportedIntoACourseOfTheSignedInAccount()
        {
            using (new PelleToAPI.PelleToAPIServer(OnlineSettings.RestPort))
            {
                new WebClient().UploadString("http://127.0.0.1:" + OnlineSettings.RestPort + "/feed",
                    "<Feed><Account Username='ann' Password='pw1' AccountId='12'><Course id='5' treeId='50' name='Biology' /></Account></Feed>");
                var api = PelleToAPIWSManager.PelleToAPIWSMgr;
                Data.PptImportAuthenticateResult result;
                Assert.False(api.PPTImportAuthenticate(new Data.AuthenticateContext { Username = "ann", Password = "wrong" }, out result));
                Assert.True(api.PPTImportAuthenticate(new Data.AuthenticateContext { Username = "ann", Password = "pw1" }, out result));
                Data.PptImportAccountCourses course = result.accountCourses.Single();
                Assert.Equal("Biology", course.name);

                Guid uploadID;
                Assert.True(api.UpploadPPTQRX(new byte[] { 1, 2, 3 }, "Week 3", out uploadID));
                var context = new Data.PptImportContext { accountId = api.PptAuthenticateResult.accountId, courseId = course.id, courseTreeId = course.treeId, fileId = uploadID };
                Data.ImportResponse response = api.ImportPPTQRX(context);
                Assert.True(response.success);
                Assert.NotEqual(0, response.contentItemId);
                context.fileId = Guid.NewGuid();
                Assert.False(api.ImportPPTQRX(context).success);
            }
        }
    }
}

/*
 * Wraps a web service client for teacher login and for reading classes, students, products and
 * licenses, and for adding products and licenses. The constructor builds the client, and Login
 * stores the credentials and server, checks them and requires the Teacher role. Every other public
 * method first calls IsLive, which pings the service and, if the ping fails or throws, rebuilds
 * the client and logs in again with the stored values before the real call runs.
 */
using System;
using APOWS = Interact.WebServices.APOWS;
using System.Windows.Forms;

namespace ActionPointOnline
{
    public class ActionPointOnlinePlugin
    {
        /// <summary>
        /// Replaced on each reconnect, so its header, cookies and URL are rebuilt as well.
        /// </summary>
        private APOWS.ActionPointOnlineWebService apoWS;
        private string Server;
        private string UserName;
        private string PassWord;
        /// <summary>
        /// Set through ref when IsLive replays Login, and null until a login succeeds as a teacher.
        /// </summary>
        private string userID;

        public enum LoginStatus
        {
            OK,
            ConnectionFailed,
            MissingCredentials,
            InvalidCredentials,
            NotATeacher
        };

        public ActionPointOnlinePlugin()
        {
            InitWS();
        }

        private void InitWS()
        {
            apoWS = new APOWS.ActionPointOnlineWebService();
            apoWS.AuthHeaderValue = new APOWS.AuthHeader();
            apoWS.AuthHeaderValue.Username = "MSClient";
            apoWS.AuthHeaderValue.Password = "password";
            apoWS.CookieContainer = new System.Net.CookieContainer();
            // Timeout is in milliseconds, so 120000 is two minutes.
            apoWS.Timeout = 120000;
        }

        public ActionPointOnlinePlugin.LoginStatus Login(string userName, string password, string server, ref string userID)
        {
            // Stored before validation so that a later reconnect replays exactly what was given,
            // even empty values.
            UserName = userName;
            PassWord = password;
            Server = server;
            // Cleared first, so every result other than OK leaves the caller with null.
            userID = null;
            if (userName == null || password == null || userName.Length == 0 || password.Length == 0) {
                return LoginStatus.MissingCredentials;
            }
            // The server argument is used as the endpoint URL.
            apoWS.Url = server;
            try {
                bool flag = apoWS.AuthenticateUser(userName, password, APOWS.ParticipantType.Unknown);
                if (!flag) {
                    return LoginStatus.InvalidCredentials;
                }
                APOWS.UserInformation userInformation = apoWS.GetUserInformation(userName, null);
                // The SystemID is parsed as a Guid, so an ID that is not a Guid throws and is
                // reported as ConnectionFailed.
                APOWS.ParticipantType role = apoWS.GetUsersRole(new Guid(userInformation.SystemID));
                if (role != APOWS.ParticipantType.Teacher) {
                    return LoginStatus.NotATeacher;
                }
                userID = userInformation.SystemID;
                return LoginStatus.OK;
            } catch (Exception ex) {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                return LoginStatus.ConnectionFailed;
            }
        }
		
        public APOWS.Class[] GetClasses(string teacherID)
        {
            IsLive();
            return apoWS.GetClassList(teacherID);
        }

        public APOWS.Participant[] GetParticipants(string classID)
        {
            IsLive();
            return apoWS.GetStudentList(classID);
        }

        public void AddNewProduct(int productID, string name, string description)
        {
            IsLive();
            apoWS.AddNewProduct(productID, name, description);
        }

        public void AddDistrictLicense(string districtID, string productKey, DateTime? expireDate)
        {
            IsLive();
            apoWS.AddDistrictLicense(districtID, productKey, expireDate);
        }

        public void AddSiteLicense(string districtID, string siteID, string productKey, DateTime? expireDate)
        {
            IsLive();
            apoWS.AddSiteLicense(districtID, siteID, productKey, expireDate);
        }

        public void AddUserLicense(string districtID, string userID, string productKey, DateTime? expireDate)
        {
            IsLive();
            apoWS.AddUserLicense(districtID, userID, productKey, expireDate);
        }

        public APOWS.LicensingProduct[] GetAllProducts()
        {
            IsLive();
            return apoWS.GetAllProducts();
        }

        public string GetUserLicenses(string teacherID)
        {
            IsLive();
            // Unlike the other license getters, this returns a single string.
            return apoWS.ws_GetUserLicenses(teacherID);
        }

        public APOWS.OnlineLicnese[] GetSiteLicenses(string districtID, string siteID)
        {
            IsLive();
            return apoWS.GetSiteLicenses(districtID, siteID);
        }

        public APOWS.OnlineLicnese[] GetDistrictLicenses(string districtID)
        {
            IsLive();
            return apoWS.GetDistrictLicenses(districtID);
        }

        /// <summary>
        /// A false ping and an exception both count as not live.
        /// </summary>
        private void IsLive()
        {
            bool live = true;
            try
            {
                live = apoWS.PingWS();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                live = false;
            }
            finally
            {
                if (!live)
                {
                    // The status from the replayed Login is discarded, so the caller's service
                    // call still runs even if the re-login failed.
                    InitWS();
                    // Passing the userID field by ref updates the stored ID.
                    Login(UserName, PassWord, Server, ref userID);
                }
            }
        }
    }
}

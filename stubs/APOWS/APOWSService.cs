// Stands in for the ActionPointOnline web service (APOWS): the web methods that the
// Interact.WebServices.APOWS proxy calls, answered from the accounts, classes with their
// participants, result submissions and standards it is fed. It holds no licences and grants none.
using System;
using System.Linq;
using System.Xml.Linq;
using Interact.WebServices.APOWS;

namespace APOWS
{
    public class APOWSService
    {
        private readonly XElement store = new XElement("APOWS");

        /// <summary>
        /// Keeps the elements of a fed document: Account (UserName, Password, Role, SystemID,
        /// FirstName, LastName, FullName, DistrictID, Type), Class (ClassID, ClassName,
        /// TeacherID) with Participant children (ParticipantID, FirstName, LastName, SystemID),
        /// Result (ID, Status, Errors) and Standard (State, Url).
        /// </summary>
        internal XElement Feed(XElement document)
        {
            lock (this)
                store.Add(document.Elements());
            return new XElement("Fed", document.Elements().Count());
        }

        private XElement Account(string attribute, string value)
        {
            return store.Elements("Account").FirstOrDefault(a => Same((string)a.Attribute(attribute), value));
        }

        private static bool Same(string a, string b)
        {
            Guid ga, gb;
            if (Guid.TryParse(a, out ga) && Guid.TryParse(b, out gb))
                return ga == gb;
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        private static T Parse<T>(XAttribute attribute, T otherwise) where T : struct
        {
            T value;
            return attribute != null && Enum.TryParse(attribute.Value, true, out value) ? value : otherwise;
        }

        private XElement SignIn(string userName, string password)
        {
            XElement account = Account("UserName", userName);
            return account != null && (string)account.Attribute("Password") == password ? account : null;
        }

        public bool AuthenticateUser(string userName, string password, ParticipantType type)
        {
            XElement account = SignIn(userName, password);
            return account != null && (type == ParticipantType.Unknown || Parse(account.Attribute("Role"), ParticipantType.Unknown) == type);
        }

        public UserInformation GetUserInformation(string userName, string districtID)
        {
            XElement account = Account("UserName", userName);
            return account == null ? null : new UserInformation { SystemID = (string)account.Attribute("SystemID") };
        }

        public ParticipantType GetUsersRole(Guid systemID)
        {
            XElement account = Account("SystemID", systemID.ToString());
            return account == null ? ParticipantType.Unknown : Parse(account.Attribute("Role"), ParticipantType.Unknown);
        }

        public Class[] GetClassList(string teacherID)
        {
            return store.Elements("Class").Where(c => Same((string)c.Attribute("TeacherID"), teacherID))
                .Select(c => new Class { ClassID = (string)c.Attribute("ClassID"), ClassName = (string)c.Attribute("ClassName") }).ToArray();
        }

        public Participant[] GetStudentList(string classID)
        {
            return store.Elements("Class").Where(c => Same((string)c.Attribute("ClassID"), classID)).Elements("Participant")
                .Select(p => new Participant { ParticipantID = (string)p.Attribute("ParticipantID"), FirstName = (string)p.Attribute("FirstName"),
                    LastName = (string)p.Attribute("LastName"), SystemID = (string)p.Attribute("SystemID") }).ToArray();
        }

        public void AddNewProduct(int productID, string name, string description)
        {
            store.Add(new XElement("Product", new XAttribute("ProductID", productID), new XAttribute("Name", name ?? ""), new XAttribute("Description", description ?? "")));
        }

        public LicensingProduct[] GetAllProducts()
        {
            return store.Elements("Product").Select(p => new LicensingProduct { ProductID = (int)p.Attribute("ProductID"),
                Name = (string)p.Attribute("Name"), Description = (string)p.Attribute("Description") }).ToArray();
        }

        public void AddDistrictLicense(string districtID, string productKey, DateTime? expireDate)
        {
            throw new InvalidOperationException("This server grants no licences.");
        }

        public void AddSiteLicense(string districtID, string siteID, string productKey, DateTime? expireDate)
        {
            throw new InvalidOperationException("This server grants no licences.");
        }

        public void AddUserLicense(string districtID, string userID, string productKey, DateTime? expireDate)
        {
            throw new InvalidOperationException("This server grants no licences.");
        }

        public OnlineLicnese[] GetSiteLicenses(string districtID, string siteID)
        {
            return new OnlineLicnese[0];
        }

        public OnlineLicnese[] GetDistrictLicenses(string districtID)
        {
            return new OnlineLicnese[0];
        }

        public bool PingWS()
        {
            return true;
        }

        public AuthenticateInfo ws_AuthenticateUser(string username, string password, Guid? districtID)
        {
            XElement account = SignIn(username, password);
            if (account == null)
                return new AuthenticateInfo { Authenticated = false };
            return new AuthenticateInfo
            {
                Authenticated = true,
                AccountInformation = new OnlineAccount
                {
                    OnlineID = (Guid?)account.Attribute("SystemID"),
                    FirstName = (string)account.Attribute("FirstName"),
                    LastName = (string)account.Attribute("LastName"),
                    FullName = (string)account.Attribute("FullName"),
                    DistrictID = (Guid?)account.Attribute("DistrictID") ?? districtID,
                    Type = Parse(account.Attribute("Type"), OnlineAccountType.Unknown)
                }
            };
        }

        public string ws_GetUserLicenses(string onlineID)
        {
            return "<Keys />";
        }

        public string ws_GetLatestProductXML(int version)
        {
            return string.Empty;
        }

        public ResultsFileStatus ws_GetResultFileStatusV2(Guid submissionID)
        {
            XElement result = store.Elements("Result").FirstOrDefault(r => Same((string)r.Attribute("ID"), submissionID.ToString()));
            return result == null ? ResultsFileStatus.Failed : Parse(result.Attribute("Status"), ResultsFileStatus.Failed);
        }

        public string ws_GetResultFileErrorDetails(Guid submissionID)
        {
            XElement result = store.Elements("Result").FirstOrDefault(r => Same((string)r.Attribute("ID"), submissionID.ToString()));
            return result == null ? null : (string)result.Attribute("Errors");
        }

        public string[] ws_GetStandardsForState(string state)
        {
            return store.Elements("Standard").Where(s => Same((string)s.Attribute("State"), state)).Select(s => (string)s.Attribute("Url")).ToArray();
        }
    }
}

// Stands in for the QVR web service (web "virtual remotes"), which cannot be had: a WCF host
// (BasicHttpBinding, no security) at the loopback address of ConnectSettings.QVRURL that answers the
// Lorvator.ActionPoint.QVRService proxy. It keeps the accounts it is given, the sessions presenters
// register, the seats, the presenters' updates, and the logins and answers that virtual remotes send.
// It holds no licences and grants none, so a presenter's seat request is refused, as the real
// server refuses an unlicensed presenter.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;
using Lorvator.ActionPoint.QVRService;
using Lorvator.Utility;

namespace QVRServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, UseSynchronizationContext = false)]
    public class QVRServer : ILorvatorQVRService, IDisposable
    {
        private class Session
        {
            public string Key, ClassID;
            public int AccountID;
            public SessionKeyType KeyType;
            public SessionType Type;
            public XElement QplData;
            public readonly List<XElement> Updates = new List<XElement>();
            public readonly List<XElement> Answers = new List<XElement>();
            public readonly List<XElement> Requests = new List<XElement>();
        }

        private readonly Dictionary<string, string> passwords = new Dictionary<string, string>();
        private readonly Dictionary<string, AccountInformation> accounts = new Dictionary<string, AccountInformation>();
        private readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        private readonly Dictionary<string, Session> seats = new Dictionary<string, Session>();
        private readonly Dictionary<string, XElement> logins = new Dictionary<string, XElement>();
        private readonly Random random = new Random();
        private readonly ServiceHost host;

        public static void Main()
        {
            using (new QVRServer(ConnectSettings.FromDefaultFile().QVRURL))
            {
                Console.WriteLine("QVR stand-in listening; press Enter to stop.");
                Console.ReadLine();
            }
        }

        /// <summary>Answers at a loopback address such as http://localhost:8742/QVR/v1_0/qvr.svc.</summary>
        public QVRServer(string url)
        {
            host = new ServiceHost(this);
            host.AddServiceEndpoint(typeof(ILorvatorQVRService), new BasicHttpBinding(), url);
            host.Open();
        }

        public void Dispose()
        {
            host.Close();
        }

        /// <summary>An account that can sign in, with the class groups it teaches; it gets no licences.</summary>
        public void AddAccount(string username, string password, int id, string firstName, string lastName, params Group[] groups)
        {
            lock (this)
            {
                passwords[username] = password;
                accounts[username] = new AccountInformation { ID = id, AssignedID = id.ToString(), FirstName = firstName, LastName = lastName, Licenses = new License[0], UserGroups = groups };
            }
        }

        /// <summary>The session registered under the key, as XML (Key, KeyType, Type, ClassID, AccountID, the QPL data and the updates received), or null.</summary>
        public XElement GetSession(string sessionKey)
        {
            lock (this)
            {
                Session s;
                if (!sessions.TryGetValue(sessionKey, out s))
                    return null;
                return new XElement("Session", new XAttribute("Key", s.Key), new XAttribute("KeyType", s.KeyType), new XAttribute("Type", s.Type),
                    new XAttribute("ClassID", s.ClassID ?? ""), new XAttribute("AccountID", s.AccountID), new XElement("QplData", s.QplData), s.Updates);
            }
        }

        /// <summary>A virtual remote joins a session: it gets a seat, and the presenter a remote id request. Returns the seat key.</summary>
        public string ClientLogin(string sessionKey, XElement userData)
        {
            lock (this)
            {
                Session s = sessions[sessionKey];
                string seatKey = NewKey(seats.ContainsKey);
                seats[seatKey] = s;
                logins[seatKey] = userData;
                s.Requests.Add(new XElement("request", new XElement("id", s.Requests.Count + 1), new XElement("seatKey", seatKey),
                    new XElement("sessionKey", sessionKey), new XElement("userData", new XCData(userData.ToString()))));
                return seatKey;
            }
        }

        /// <summary>A virtual remote answers the slide; the presenter reads it with GetSessionData.</summary>
        public void ClientAnswer(string seatKey, string slideNumber, string userAnswer)
        {
            lock (this)
                seats[seatKey].Answers.Add(new XElement("QvrClient", new XAttribute("Time", DateTime.UtcNow), new XElement("SeatKey", seatKey),
                    logins[seatKey], new XElement("SlideNumber", slideNumber), new XElement("UserAnswer", userAnswer)));
        }

        private string NewKey(Func<string, bool> taken)
        {
            string key;
            do key = random.Next(100000, 1000000).ToString();
            while (taken(key));
            return key;
        }

        public AuthenticateInfo AuthenticateUser(string username, string password, string districtID)
        {
            lock (this)
            {
                string known;
                if (username == null || !passwords.TryGetValue(username, out known) || known != password)
                    return new AuthenticateInfo { Authenticated = false };
                return new AuthenticateInfo { Authenticated = true, AccountInformation = accounts[username] };
            }
        }

        public string RegisterSession(SessionKeyType keyType, SessionType sessionType, string classID, string accountID, XElement qplData)
        {
            lock (this)
            {
                int id;
                if (!int.TryParse(accountID, out id) || !accounts.Values.Any(a => a.ID == id))
                    return null;
                string key = NewKey(sessions.ContainsKey);
                sessions[key] = new Session { Key = key, KeyType = keyType, Type = sessionType, ClassID = classID, AccountID = id, QplData = qplData };
                return key;
            }
        }

        public LicenseSeat AcquireSessionSeat(string sessionKey, XElement data, LicenseSeatType seatType)
        {
            lock (this)
            {
                Session s;
                if (!sessions.TryGetValue(sessionKey, out s))
                    return null;
                AccountInformation account = accounts.Values.FirstOrDefault(a => a.ID == (int?)data.Element("AccountID"));
                if (account == null || !account.Licenses.Any(l => l.Type == LicenseTypes.VirtualRemote))
                    return null;
                string seatKey = NewKey(seats.ContainsKey);
                seats[seatKey] = s;
                return new LicenseSeat { SeatKey = seatKey };
            }
        }

        public void Update(string seatKey, UpdateTypes type, XElement data)
        {
            lock (this)
                seats[seatKey].Updates.Add(new XElement("Update", new XAttribute("Type", type), data));
        }

        public XElement GetSessionData(string seatKey, DateTime? lastUpdate)
        {
            lock (this)
            {
                var answers = seats[seatKey].Answers.Where(a => lastUpdate == null || (DateTime)a.Attribute("Time") > lastUpdate.Value).ToList();
                XElement data = new XElement("SessionData", answers);
                if (answers.Count > 0)
                    data.Add(new XElement("LastUpdate", answers.Max(a => (DateTime)a.Attribute("Time"))));
                return data;
            }
        }

        public XElement GetRemoteIdRequestsXml(string sessionKey)
        {
            lock (this)
                return new XElement("remotIdRequests", sessions[sessionKey].Requests.Where(r => r.Element("loginResult") == null));
        }

        public void UpdateRemoteIdRequestsXml(string remoteIdRequestsXml)
        {
            lock (this)
                foreach (XElement answered in XElement.Parse(remoteIdRequestsXml).Elements("request"))
                {
                    List<XElement> requests = sessions[(string)answered.Element("sessionKey")].Requests;
                    int i = requests.FindIndex(r => (int)r.Element("id") == (int)answered.Element("id"));
                    requests[i] = answered;
                }
        }
    }
}

// Stands in for the PelleTo web API (REST, JSON), which cannot be had: a loopback server on the
// port of ConnectSettings.QTopiaRESTAPIURL. It signs in the accounts it is fed (POST an XML
// document to /feed), lists their courses, keeps the QRX files uploaded to it and the content
// items imported from them into a course, and maps the legacy ids it is fed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Web.Script.Serialization;
using System.Xml.Linq;
using Lorvator.Utility;

namespace PelleToAPI
{
    public class PelleToAPIServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly JavaScriptSerializer json = new JavaScriptSerializer();
        /// <summary>
        /// Account (Username, Password, AccountId) with Course children (id, treeId, name), and
        /// Legacy (LegacyID, ID, IsLink), as fed; Upload and ContentItem as sent.
        /// </summary>
        private readonly XElement store = new XElement("PelleTo");
        private readonly Dictionary<Guid, byte[]> uploads = new Dictionary<Guid, byte[]>();

        public static void Main()
        {
            using (new PelleToAPIServer(new Uri(ConnectSettings.FromDefaultFile().QTopiaRESTAPIURL).Port))
            {
                Console.WriteLine("PelleTo API stand-in listening on 127.0.0.1; press Enter to stop.");
                Console.ReadLine();
            }
        }

        public PelleToAPIServer(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                object answer;
                try
                {
                    answer = Answer(context.Request);
                }
                catch (Exception ex)
                {
                    context.Response.StatusCode = 500;
                    answer = new { message = ex.Message };
                }
                if (answer == null)
                    context.Response.StatusCode = 404;
                context.Response.ContentType = "application/json";
                using (var writer = new StreamWriter(context.Response.OutputStream))
                    writer.Write(json.Serialize(answer));
                context.Response.Close();
            }
        }

        private object Answer(HttpListenerRequest request)
        {
            string path = request.Url.AbsolutePath;
            byte[] body;
            using (var copy = new MemoryStream())
            {
                request.InputStream.CopyTo(copy);
                body = copy.ToArray();
            }
            if (path.EndsWith("/feed"))
            {
                store.Add(XElement.Parse(System.Text.Encoding.UTF8.GetString(body)).Elements());
                return new { fed = true };
            }
            if (path.EndsWith("/api/pptimport/upload"))
            {
                Guid id = Guid.NewGuid();
                uploads[id] = body;
                store.Add(new XElement("Upload", new XAttribute("id", id), new XAttribute("name", request.QueryString["name"] ?? "")));
                return new { id };
            }
            if (path.EndsWith("/api/legacy/id"))
            {
                XElement legacy = store.Elements("Legacy").FirstOrDefault(l => string.Equals((string)l.Attribute("LegacyID"), request.QueryString["legacyId"], StringComparison.OrdinalIgnoreCase));
                return new { id = (int?)legacy?.Attribute("ID"), isLink = (bool?)legacy?.Attribute("IsLink") ?? false };
            }
            var data = json.Deserialize<Dictionary<string, object>>(System.Text.Encoding.UTF8.GetString(body));
            if (path.EndsWith("/api/pptimport/authenticate"))
            {
                XElement account = store.Elements("Account").FirstOrDefault(a => (string)a.Attribute("Username") == (string)data["Username"] && (string)a.Attribute("Password") == (string)data["Password"]);
                if (account == null)
                    return new { authenticated = false };
                return new
                {
                    accountId = (int)account.Attribute("AccountId"),
                    authenticated = true,
                    accountCourses = account.Elements("Course").Select(c => new { id = (int)c.Attribute("id"), treeId = (int)c.Attribute("treeId"), name = (string)c.Attribute("name") }).ToArray()
                };
            }
            if (path.EndsWith("/api/pptimport/import"))
            {
                XElement course = store.Elements("Account").Where(a => (int)a.Attribute("AccountId") == Convert.ToInt32(data["accountId"])).Elements("Course")
                    .FirstOrDefault(c => (int)c.Attribute("id") == Convert.ToInt32(data["courseId"]) && (int)c.Attribute("treeId") == Convert.ToInt32(data["courseTreeId"]));
                Guid fileId = new Guid((string)data["fileId"]);
                if (course == null || !uploads.ContainsKey(fileId))
                    return new { success = false };
                int contentItemId = store.Descendants("ContentItem").Count() + 1;
                course.Add(new XElement("ContentItem", new XAttribute("id", contentItemId), new XAttribute("fileId", fileId), new XAttribute("topicId", data["topicId"])));
                return new { success = true, contentItemId };
            }
            return null;
        }
    }
}

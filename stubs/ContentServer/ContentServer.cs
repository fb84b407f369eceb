// Stands in for the content web site's server, which cannot be had: a loopback server on the
// port of ConnectSettings.ClientRequestAPIURL. That URL answers the list of the Login, Upload and
// AddFile URLs; Login signs in the accounts it is fed (POST <Feed><Account UN='' PW='' /></Feed>
// to /feed) with a session cookie; Upload records the submitted name, keywords and description;
// AddFile keeps the file a signed-in client uploads; /files/<name> serves the files it holds,
// uploaded or fed (POST the bytes to /files/<name>).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Lorvator.Utility;

namespace ContentServer
{
    public class ContentServer : IDisposable
    {
        private static readonly Encoding Bytes = Encoding.GetEncoding("ISO-8859-1");
        private readonly HttpListener listener = new HttpListener();
        private readonly string root;
        /// <summary>
        /// Account (UN, PW) as fed, Session (id, UN) per sign-in, Submission (UN, Name, Keywords, Description) as sent.
        /// </summary>
        private readonly XElement store = new XElement("ContentServer");
        private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        public static void Main()
        {
            using (new ContentServer(new Uri(ConnectSettings.FromDefaultFile().ClientRequestAPIURL).Port))
            {
                Console.WriteLine("Content server stand-in listening on 127.0.0.1; press Enter to stop.");
                Console.ReadLine();
            }
        }

        public ContentServer(int port)
        {
            root = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(root);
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
                byte[] answer;
                try
                {
                    lock (store)
                        answer = Answer(context.Request, context.Response);
                }
                catch (Exception ex)
                {
                    context.Response.StatusCode = 500;
                    answer = Encoding.UTF8.GetBytes(ex.Message);
                }
                if (answer == null)
                    context.Response.StatusCode = 404;
                else
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }

        private byte[] Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath;
            byte[] body;
            using (var copy = new MemoryStream())
            {
                request.InputStream.CopyTo(copy);
                body = copy.ToArray();
            }
            if (path.StartsWith("/files/"))
            {
                string name = Uri.UnescapeDataString(path.Substring("/files/".Length));
                if (request.HttpMethod == "POST")
                    files[name] = body;
                return files.ContainsKey(name) ? files[name] : null;
            }
            if (path == "/feed")
            {
                store.Add(XElement.Parse(Encoding.UTF8.GetString(body)).Elements());
                return new byte[0];
            }
            if (path.EndsWith("/RequestClientAPI"))
            {
                return Encoding.UTF8.GetBytes(new XElement("ClientAPI",
                    new XElement("Login", root + "Account/Login?UN={0}&PW={1}&DID={2}"),
                    new XElement("Upload", root + "Content/Upload?Name={0}&Keywords={1}&Description={2}"),
                    new XElement("AddFile", root + "Content/AddFile")).ToString());
            }
            if (path == "/Account/Login")
            {
                var form = System.Web.HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body));
                if (!store.Elements("Account").Any(a => (string)a.Attribute("UN") == form["UN"] && (string)a.Attribute("PW") == form["PW"]))
                {
                    response.StatusCode = 401;
                    return new byte[0];
                }
                string session = Guid.NewGuid().ToString();
                store.Add(new XElement("Session", new XAttribute("id", session), new XAttribute("UN", form["UN"])));
                response.SetCookie(new Cookie("session", session, "/"));
                return new byte[0];
            }
            if (path == "/Content/Upload")
            {
                var query = request.QueryString;
                store.Add(new XElement("Submission", new XAttribute("UN", query["UN"] ?? ""), new XAttribute("Name", query["Name"] ?? ""),
                    new XAttribute("Keywords", query["Keywords"] ?? ""), new XAttribute("Description", query["Description"] ?? "")));
                return Encoding.UTF8.GetBytes("<html><body></body></html>");
            }
            if (path == "/Content/AddFile")
            {
                Cookie session = request.Cookies["session"];
                if (session == null || !store.Elements("Session").Any(s => (string)s.Attribute("id") == session.Value))
                {
                    response.StatusCode = 401;
                    return new byte[0];
                }
                // multipart/form-data: one part, the file
                string text = Bytes.GetString(body);
                string boundary = "\r\n" + text.Substring(0, text.IndexOf("\r\n"));
                int name = text.IndexOf("filename=\"") + "filename=\"".Length;
                string fileName = Path.GetFileName(text.Substring(name, text.IndexOf('"', name) - name));
                int start = text.IndexOf("\r\n\r\n") + 4;
                files[fileName] = Bytes.GetBytes(text.Substring(start, text.IndexOf(boundary, start) - start));
                return Encoding.UTF8.GetBytes(new XElement("Uploaded", new XAttribute("Name", fileName)).ToString());
            }
            return null;
        }
    }
}

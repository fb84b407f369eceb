// Stands in for the ActionPointOnline web service (APOWS, SOAP 1.1 over HTTP), which cannot be
// had: a loopback server on the port of ConnectSettings.ApoWSURL that answers the calls of the
// Interact.WebServices.APOWS proxy from the data it is fed (POST an XML document to /feed).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using System.Xml.Serialization;
using Lorvator.Utility;
using Ns = Interact.WebServices.APOWS.ActionPointOnlineWebService;

namespace APOWS
{
    public class APOWSServer : IDisposable
    {
        private static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private readonly HttpListener listener = new HttpListener();
        private readonly APOWSService service = new APOWSService();

        public static void Main()
        {
            using (new APOWSServer(new Uri(ConnectSettings.FromDefaultFile().ApoWSURL).Port))
            {
                Console.WriteLine("APOWS stand-in listening on 127.0.0.1; press Enter to stop.");
                Console.ReadLine();
            }
        }

        public APOWSServer(int port)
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
                XElement answer;
                try
                {
                    XElement request = XElement.Load(context.Request.InputStream);
                    if (context.Request.Url.AbsolutePath.EndsWith("/feed"))
                        answer = service.Feed(request);
                    else
                        answer = Envelope(Call(request.Element(soap + "Body").Elements().First()));
                }
                catch (Exception ex)
                {
                    context.Response.StatusCode = 500;
                    answer = Envelope(new XElement(soap + "Fault", new XElement("faultcode", "soap:Server"),
                        new XElement("faultstring", (ex.InnerException ?? ex).Message)));
                }
                context.Response.ContentType = "text/xml; charset=utf-8";
                answer.Save(context.Response.OutputStream);
                context.Response.Close();
            }
        }

        private static XElement Envelope(XElement content)
        {
            return new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap), new XElement(soap + "Body", content));
        }

        /// <summary>
        /// Calls the service method named by the body element with the parameters read from its
        /// children, and wraps the result as a document/literal response.
        /// </summary>
        private XElement Call(XElement call)
        {
            MethodInfo method = typeof(APOWSService).GetMethod(call.Name.LocalName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            object[] args = method.GetParameters().Select(p => Read(call.Element(XName.Get(p.Name, Ns.Namespace)), p)).ToArray();
            object result;
            lock (service)
                result = method.Invoke(service, args);
            XElement response = new XElement(XName.Get(method.Name + "Response", Ns.Namespace));
            if (method.ReturnType != typeof(void))
            {
                XDocument doc = new XDocument();
                using (var writer = doc.CreateWriter())
                    Serializer(method.ReturnType, method.Name + "Result").Serialize(writer, result);
                response.Add(doc.Root);
            }
            return response;
        }

        private static object Read(XElement element, ParameterInfo parameter)
        {
            return element == null ? null : Serializer(parameter.ParameterType, parameter.Name).Deserialize(element.CreateReader());
        }

        private static XmlSerializer Serializer(Type type, string name)
        {
            return new XmlSerializer(type, new XmlRootAttribute(name) { Namespace = Ns.Namespace, IsNullable = !type.IsValueType || Nullable.GetUnderlyingType(type) != null });
        }
    }
}

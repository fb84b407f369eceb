// Stands in for the licence activation server (ConnectSettings.ActivationApiUrl), which cannot be had:
// every activate, deactivate, status, trial, upgrade and migration call is refused in the JSON form
// BravaTor's OnlineActivation reads. It grants no licence and hands out no key.
using System;
using System.Net;
using System.Text;

namespace ActivationServer
{
    public class ActivationServerStandIn
    {
        private readonly HttpListener _listener = new HttpListener();

        /// <summary>Starts answering on a loopback prefix such as http://localhost:8090/.</summary>
        public void Start(string prefix)
        {
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            _listener.BeginGetContext(OnRequest, null);
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void OnRequest(IAsyncResult asyncResult)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(asyncResult);
                _listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return; // stopped
            }

            // api/activation/* read ActivationStatus (NotValid); the upgrade and migration calls read 1 as failure
            string body = context.Request.Url.AbsolutePath.Contains("/api/activation/")
                ? "{\"status\":\"NotValid\",\"message\":\"Refused: this stand-in activates nothing.\"}"
                : "{\"status\":1}";
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public static void Main(string[] args)
        {
            var server = new ActivationServerStandIn();
            server.Start(args.Length > 0 ? args[0] : "http://localhost:8090/");
            Console.WriteLine("Activation server stand-in refusing every call; press Enter to stop.");
            Console.ReadLine();
            server.Stop();
        }
    }
}

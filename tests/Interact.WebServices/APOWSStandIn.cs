using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using APOWS;

namespace Tests.WebServices
{
    /// <summary>
    /// The APOWS stand-in on a free loopback port, fed a teacher (ann/pw1) with one class of two
    /// participants, and a student (sam/pw2).
    /// </summary>
    public sealed class APOWSStandIn : IDisposable
    {
        public const string TeacherID = "3f2504e0-4f89-11d3-9a0c-0305e82c3301";
        public readonly string Url;
        private readonly APOWSServer server;

        public APOWSStandIn(int port = 0)
        {
            port = port == 0 ? FreePort() : port;
            server = new APOWSServer(port);
            Url = "http://127.0.0.1:" + port + "/apows.asmx";
            new WebClient().UploadString("http://127.0.0.1:" + port + "/feed", "<Feed>" +
                "<Account UserName='ann' Password='pw1' Role='Teacher' SystemID='" + TeacherID + "' FirstName='Ann' LastName='Bell' Type='Educational' />" +
                "<Account UserName='sam' Password='pw2' Role='Student' SystemID='9a0c4f89-11d3-3f25-04e0-0305e82c3302' />" +
                "<Class ClassID='c1' ClassName='Biology' TeacherID='" + TeacherID + "'>" +
                "<Participant ParticipantID='7' FirstName='Sam' LastName='Lee' /><Participant ParticipantID='8' FirstName='Kim' LastName='Roe' /></Class>" +
                "<Class ClassID='c2' ClassName='Other teacher' TeacherID='" + Guid.NewGuid() + "' /></Feed>");
        }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            server.Dispose();
        }
    }

    /// <summary>
    /// Points ConnectSettings' Settings.xml, once per run and in a folder of its own, at loopback ports for the stand-ins.
    /// </summary>
    public static class OnlineSettings
    {
        public static readonly int ApoPort = APOWSStandIn.FreePort(), RestPort = APOWSStandIn.FreePort(), ContentPort = APOWSStandIn.FreePort(), QvrPort = APOWSStandIn.FreePort();

        static OnlineSettings()
        {
            // A folder of this run, so that test runs beside each other do not share the file.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            typeof(global::Lorvator.IO.IO).GetField("m_lorvatorConnectFolder", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, folder);
            File.WriteAllText(global::Lorvator.Utility.ConnectSettings.DefaultPath, "<ConnectSettings><Version>2.0</Version>" +
                "<ApoWSURL>http://127.0.0.1:" + ApoPort + "/apows.asmx</ApoWSURL><QTopiaRESTAPIURL>http://127.0.0.1:" + RestPort + "/webapi</QTopiaRESTAPIURL>" +
                "<ClientRequestAPIURL>http://127.0.0.1:" + ContentPort + "/Home/RequestClientAPI</ClientRequestAPIURL>" +
                "<QVRURL>http://localhost:" + QvrPort + "/QVR/v1_0/qvr.svc</QVRURL></ConnectSettings>");
        }
    }
}

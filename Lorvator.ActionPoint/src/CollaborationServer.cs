using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using Lorvator.Collaboration;

namespace Lorvator.ActionPoint
{
    /// <summary>
    /// Accepts collaboration clients on the presenter's machine (HardwareSettings.
    /// CollaborationServerPort). Each line a client sends is one JSON object whose "Type" is Join,
    /// Reconnect, Answer or Help; the other fields are those of 002's ClientJoinRaw,
    /// ClientAnswerRaw and ClientHelp (Reconnect carries RemoteID). The server answers a Join or
    /// Reconnect with "Joined" (RemoteID, TestNumber, LoginResult) and an Answer with
    /// "AnswerResponse" (Feedback, AnswerStatus, Points), and sends every client the "ScreenShot"
    /// lines that Broadcast passes (Data: the image in base64).
    /// </summary>
    public class CollaborationServer
    {
        private readonly TcpListener listener;
        private readonly List<Connection> connections = new List<Connection>();
        private readonly JavaScriptSerializer serializer = new JavaScriptSerializer() { MaxJsonLength = int.MaxValue };
        private Thread acceptThread;
        /// <summary>Each client is served on its own thread; the session takes their messages one at a time.</summary>
        private readonly object handling = new object();

        public event ClientConnectedHandler ClientConnected;
        public event ClientConnectedHandler ClientReconnected;
        public event Func<ClientAnswer, ClientAnswerResponse> AnswerReceived;
        public event Action<ClientHelp> HelpRequestReceived;

        public CollaborationServer(int port)
        {
            listener = new TcpListener(IPAddress.Any, port);
        }

        /// <summary>
        /// The port listened on (the one chosen by the system when 0 was given).
        /// </summary>
        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public void Start()
        {
            listener.Start();
            acceptThread = new Thread(AcceptClients) { IsBackground = true, Name = "CollaborationServer" };
            acceptThread.Start();
        }

        public void Stop()
        {
            listener.Stop();
            lock (connections)
            {
                foreach (Connection c in connections)
                    c.Close();
                connections.Clear();
            }
        }

        public void Broadcast(byte[] content)
        {
            string line = serializer.Serialize(new { Type = "ScreenShot", Data = Convert.ToBase64String(content) });
            lock (connections)
            {
                foreach (Connection c in connections)
                    c.Send(line);
            }
        }

        private void AcceptClients()
        {
            try
            {
                while (true)
                {
                    Connection c = new Connection(listener.AcceptTcpClient());
                    lock (connections)
                        connections.Add(c);
                    new Thread(() => Serve(c)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Serve(Connection c)
        {
            try
            {
                string line;
                while ((line = c.Reader.ReadLine()) != null)
                {
                    if (line.Trim().Length > 0)
                        lock (handling)
                            Handle(c, line);
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            lock (connections)
                connections.Remove(c);
            c.Close();
        }

        private void Handle(Connection c, string line)
        {
            // A line that is not JSON is an unknown message.
            Dictionary<string, object> message = null;
            try { message = serializer.Deserialize<Dictionary<string, object>>(line); }
            catch (ArgumentException) { }
            object type = null;
            if (message != null)
                message.TryGetValue("Type", out type);
            switch (type as string)
            {
                case "Join":
                    ClientJoin join = new ClientJoin(serializer.Deserialize<ClientJoinRaw>(line)) { Client = c };
                    c.Name = join.Name;
                    ClientConnectedEventArgs joined = new ClientConnectedEventArgs(c) { ParticipantID = join.ParticipantID };
                    if (ClientConnected != null)
                        ClientConnected(this, joined);
                    SendJoined(c, joined);
                    break;
                case "Reconnect":
                    ClientConnectedEventArgs rejoined = new ClientConnectedEventArgs(c) { RemoteID = Convert.ToInt16(message["RemoteID"]) };
                    if (ClientReconnected != null)
                        ClientReconnected(this, rejoined);
                    SendJoined(c, rejoined);
                    break;
                case "Answer":
                    ClientAnswer answer = new ClientAnswer(serializer.Deserialize<ClientAnswerRaw>(line)) { Client = c };
                    ClientAnswerResponse response = AnswerReceived != null ? AnswerReceived(answer) : null;
                    if (response != null)
                        c.Send(serializer.Serialize(new { Type = "AnswerResponse", Feedback = response.Feedback.ToString(), AnswerStatus = response.AnswerStatus.ToString(), Points = response.Points }));
                    break;
                case "Help":
                    ClientHelp help = serializer.Deserialize<ClientHelp>(line);
                    help.Client = c;
                    if (HelpRequestReceived != null)
                        HelpRequestReceived(help);
                    break;
                default:
                    Trace.WriteLine("CollaborationServer: unknown message " + line);
                    break;
            }
        }

        private void SendJoined(Connection c, ClientConnectedEventArgs e)
        {
            c.Send(serializer.Serialize(new { Type = "Joined", RemoteID = e.RemoteID, TestNumber = e.TestNumber, LoginResult = e.LoginResult.ToString() }));
        }

        /// <summary>
        /// One connected client.
        /// </summary>
        private class Connection : ICommunicationClient
        {
            private readonly TcpClient client;
            private readonly StreamWriter writer;

            public Connection(TcpClient client)
            {
                this.client = client;
                UniqueID = Guid.NewGuid().ToString();
                NetworkStream stream = client.GetStream();
                Reader = new StreamReader(stream, new UTF8Encoding(false));
                writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            }

            public string UniqueID { get; private set; }
            public string Name { get; set; }
            public StreamReader Reader { get; private set; }

            public void Send(string line)
            {
                try
                {
                    lock (writer)
                        writer.WriteLine(line);
                }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
            }

            public void Close()
            {
                client.Close();
            }
        }
    }
}

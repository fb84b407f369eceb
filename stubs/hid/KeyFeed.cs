// Stands in for the remotes' keypads: key press lines ("remote key") come from whoever tests the
// receiver, on a loopback TCP port or from a file, named by LORVATOR_RFHOST_FEED (a port number
// or a file path; unset means port 19780).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Hid
{
    internal static class KeyFeed
    {
        public static void Start(Action<string> press)
        {
            string feed = Environment.GetEnvironmentVariable("LORVATOR_RFHOST_FEED");
            int port;
            if (String.IsNullOrEmpty(feed))
                feed = "19780";
            Thread t;
            if (Int32.TryParse(feed, out port))
                t = new Thread(() => Listen(port, press));
            else
                t = new Thread(() => Follow(feed, press));
            t.IsBackground = true;
            t.Start();
        }

        private static void Listen(int port, Action<string> press)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            try { listener.Start(); }
            catch (SocketException) { return; }
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (StreamReader r = new StreamReader(client.GetStream()))
                {
                    string line;
                    while ((line = r.ReadLine()) != null)
                        press(line);
                }
            }
        }

        /// <summary>Reads the file's lines as they are appended.</summary>
        private static void Follow(string path, Action<string> press)
        {
            while (!File.Exists(path))
                Thread.Sleep(50);
            using (StreamReader r = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
            {
                while (true)
                {
                    string line = r.ReadLine();
                    if (line == null)
                        Thread.Sleep(50);
                    else
                        press(line);
                }
            }
        }
    }
}

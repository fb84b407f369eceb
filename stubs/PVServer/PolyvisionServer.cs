// Stands in for the Polyvision board driver (pvserver), the local server that Polyvision's API
// class talks to; these machines have no board. It listens on loopback, reports the boards it is
// given, answers each of the 18 commands ({int16 cmd; int32 len} + payload) with
// {int32 type; int32 value; int32 len} + data, and sends the ink fed to it
// ({int32 id; int16 x, y, pressure; byte penUp}) to the clients that hooked that board's ink.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace PVServer
{
    public class PolyvisionServer : IDisposable
    {
        public class Board
        {
            public int Handle;
            public short Type;
            public int Width;
            public int Height;
        }

        // Response types and error codes, in the order of the API's ResponseEventType and ErrorCode.
        private const int RESPONSE = 0, INKEVENT = 5, VERSION = 6;
        private const int OK = 0, NOSUCHBOARD = 4, BOARDNOTOPEN = 5, NOSUCHBTN = 6, ALREADYOPEN = 8;

        private readonly TcpListener listener;
        private readonly int version;
        private readonly List<Board> boards;
        private readonly HashSet<int> openBoards = new HashSet<int>();
        private readonly Dictionary<Stream, HashSet<int>> inkHooks = new Dictionary<Stream, HashSet<int>>();

        public PolyvisionServer(int port, int version, params Board[] boards)
        {
            this.version = version;
            this.boards = new List<Board>(boards);
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        /// <summary>Sends one ink point of the board to every client that hooked its ink.</summary>
        public void SendInk(int boardHandle, int id, short x, short y, short pressure, bool penUp)
        {
            MemoryStream ink = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ink);
            w.Write(id);
            w.Write(x);
            w.Write(y);
            w.Write(pressure);
            w.Write((byte)(penUp ? 1 : 0));
            lock (inkHooks)
                foreach (KeyValuePair<Stream, HashSet<int>> client in inkHooks)
                    if (client.Value.Contains(boardHandle))
                        Reply(client.Key, INKEVENT, boardHandle, ink.ToArray());
        }

        public void Dispose()
        {
            listener.Stop();
            lock (inkHooks)
                foreach (Stream client in inkHooks.Keys)
                    client.Close();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    Stream client = listener.AcceptTcpClient().GetStream();
                    lock (inkHooks)
                        inkHooks[client] = new HashSet<int>();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Serve(Stream client)
        {
            BinaryReader r = new BinaryReader(client);
            try
            {
                while (true)
                {
                    short cmd = r.ReadInt16();
                    byte[] payload = r.ReadBytes(r.ReadInt32());
                    int handle = payload.Length >= 4 ? BitConverter.ToInt32(payload, 0) : 0;
                    bool known = boards.Exists(b => b.Handle == handle);
                    switch (cmd)
                    {
                        case 0: // get version
                            Reply(client, VERSION, version, null);
                            break;
                        case 1: // get board list
                            Reply(client, RESPONSE, OK, BoardList());
                            break;
                        case 2: // open board
                            Reply(client, RESPONSE, !known ? NOSUCHBOARD : openBoards.Add(handle) ? OK : ALREADYOPEN, null);
                            break;
                        case 3: // close board
                            Reply(client, RESPONSE, !known ? NOSUCHBOARD : openBoards.Remove(handle) ? OK : BOARDNOTOPEN, null);
                            break;
                        case 12: // hook ink messages
                            int hooked = !known ? NOSUCHBOARD : !openBoards.Contains(handle) ? BOARDNOTOPEN : OK;
                            if (hooked == OK)
                                lock (inkHooks)
                                    inkHooks[client].Add(handle);
                            Reply(client, RESPONSE, hooked, null);
                            break;
                        case 13: // stop recording ink
                            lock (inkHooks)
                                Reply(client, RESPONSE, inkHooks[client].Remove(handle) ? OK : BOARDNOTOPEN, null);
                            break;
                        case 4: // disable, enable, hook, unhook and perform pen tray buttons: the boards here have none
                        case 5:
                        case 6:
                        case 7:
                        case 8:
                        case 10:
                            Reply(client, RESPONSE, NOSUCHBTN, null);
                            break;
                        default: // OEM extension, OEM button, configuration dialog, system menu: taken
                            Reply(client, RESPONSE, OK, null);
                            break;
                    }
                }
            }
            catch (Exception)
            {
                lock (inkHooks)
                    inkHooks.Remove(client);
            }
        }

        private byte[] BoardList()
        {
            MemoryStream list = new MemoryStream();
            BinaryWriter w = new BinaryWriter(list);
            foreach (Board b in boards)
            {
                w.Write(b.Handle);
                w.Write(b.Type);
                w.Write(b.Width);
                w.Write(b.Height);
            }
            return list.ToArray();
        }

        private static void Reply(Stream client, int type, int value, byte[] data)
        {
            MemoryStream reply = new MemoryStream();
            BinaryWriter w = new BinaryWriter(reply);
            w.Write(type);
            w.Write(value);
            w.Write(data == null ? 0 : data.Length);
            if (data != null)
                w.Write(data);
            lock (client)
                client.Write(reply.ToArray(), 0, (int)reply.Length);
        }
    }
}

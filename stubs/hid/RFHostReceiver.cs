// Stands in for the RF Host receiver (USB vendor 0x1EBE, product 2; product 1 while in its
// bootloader). It answers the commands the host software sends and turns remote key presses,
// fed in by whoever tests it (see KeyFeed), into the reports a receiver sends.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace Hid
{
    internal static class RFHostReceiver
    {
        private const int VendorId = 0x1EBE;
        private static readonly Queue<object> commands = new Queue<object>();
        private static HidDevice device;
        private static int hostId, sessionId, sessionType, sessionSize, status;
        private static int questionNumber, questionType;
        private static readonly Dictionary<int, int> remotes = new Dictionary<int, int>();

        public static void Start()
        {
            string id = Environment.GetEnvironmentVariable("LORVATOR_RFHOST_ID");
            hostId = sessionId = String.IsNullOrEmpty(id) ? 0x1234 : Int32.Parse(id) & 0xFFFFFF;
            Thread t = new Thread(Run);
            t.IsBackground = true;
            t.Start();
            Plug(2);
            KeyFeed.Start(Enqueue);
        }

        private static void Plug(int productId)
        {
            device = new HidDevice(VendorId, productId, hostId.ToString("x6"), Received);
            HidBus.Attach(device);
        }

        /// <summary>Leaving for or returning from the bootloader re-enumerates the device.</summary>
        private static void Replug(int productId)
        {
            HidBus.Detach(device);
            Plug(productId);
        }

        private static void Received(byte[] report)
        {
            byte[] cmd = new byte[report[1]];
            Array.Copy(report, 2, cmd, 0, cmd.Length);
            Enqueue(cmd);
        }

        /// <summary>
        /// Commands and key presses are handled in the order they reach the receiver.
        /// </summary>
        private static void Enqueue(object item)
        {
            lock (commands)
            {
                commands.Enqueue(item);
                Monitor.Pulse(commands);
            }
        }

        private static void Run()
        {
            while (true)
            {
                object item;
                lock (commands)
                {
                    while (commands.Count == 0)
                        Monitor.Wait(commands);
                    item = commands.Dequeue();
                }
                // A USB round trip takes at least a frame.
                Thread.Sleep(2);
                if (item is string)
                    Press((string)item);
                else
                    Execute((byte[])item);
            }
        }

        private static void Execute(byte[] c)
        {
            bool bootloader = device.ProductId == 1;
            switch (c[0])
            {
                case 0x6e:
                    if (c[1] == 0x00)
                    {
                        if (c.Length >= 7 && (c[2] | c[3] | c[4]) != 0)
                        {
                            sessionId = (c[2] << 16) | (c[3] << 8) | c[4];
                            sessionType = c[5];
                            sessionSize = c[6];
                            status = 2;
                        }
                        Send('N', 0x00, (byte)(sessionId >> 16), (byte)(sessionId >> 8), (byte)sessionId);
                    }
                    else if (c[1] == 0x17)
                        remotes[(c[2] << 8) | c[3]] = (c[4] << 8) | c[5];
                    else if (c[1] == 0x18)
                        remotes.Remove((c[2] << 8) | c[3]);
                    else if (c[1] == 0x1e)
                        Send('N', 0x1e, (byte)(sessionId >> 16), (byte)(sessionId >> 8), (byte)sessionId, (byte)sessionType, (byte)sessionSize);
                    else if (c[1] == 0x1f)
                        Send('N', 0x1f, 0x00);
                    break;
                case 0x73:
                    Send('S', (byte)(remotes.Count >> 8), (byte)remotes.Count, (byte)status, 0x01, 0x10, 0x00, 0x0b, 0x00, 0x00);
                    break;
                case 0x75:
                    questionNumber = c[1];
                    questionType = c[2];
                    status = 3;
                    Send('U', c[1], c[2], c[3]);
                    break;
                case 0x69:
                    // Idle: the remotes sleep, so key presses send no answers until the next question.
                    status = 2;
                    break;
                case 0x6b:
                    if (c[1] == 0xff)
                        remotes.Clear();
                    else
                        foreach (KeyValuePair<int, int> r in new List<KeyValuePair<int, int>>(remotes))
                            if (r.Value == ((c[1] << 8) | c[2]))
                                remotes.Remove(r.Key);
                    break;
                case 0x65:
                    if (c[1] == 0xfe)
                        Replug(2);
                    break;
                case 0x7a:
                    if (!bootloader)
                    {
                        if (c[1] == 0x01)
                            Replug(1);
                    }
                    else if (c[1] == 0x05)
                    {
                        // The bootloader acknowledges only S-records whose checksum holds.
                        int sum = 0;
                        for (int i = 2; i < c.Length - 1; i++)
                            sum += c[i];
                        if ((byte)~sum == c[c.Length - 1])
                            Send('Z', 0x05);
                    }
                    else if (c[1] == 0x04)
                    {
                        Send('Z', 0x04);
                        Replug(2);
                    }
                    else if (c[1] == 0x06 || c[1] == 0x09)
                        Send('Z', c[1], 0x01, 0x00);
                    else
                        Send('Z', c[1]);
                    break;
            }
        }

        private static void Send(char command, params byte[] data)
        {
            byte[] d = new byte[data.Length + 1];
            d[0] = (byte)command;
            data.CopyTo(d, 1);
            device.Input(d);
        }

        /// <summary>
        /// One key press line: "remote login userid", "remote help", "remote instructor key" (a key
        /// of the instructor's remote, e.g. L, R or E, sent whatever the receiver's state),
        /// "remote softkey n" (a tablet's soft key n, sent as the instructor report 0x58 n), or
        /// "remote answer" for the question on the receiver (none while the receiver is idle). A remote that has logged in can answer until its login is
        /// denied; an accepted login gives it the remote ID the software assigned.
        /// </summary>
        private static void Press(string line)
        {
            string[] p = line.Trim().Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            int remote;
            if (p.Length < 2 || !Int32.TryParse(p[0], out remote))
                return;
            if (p[1] == "login")
            {
                int user = p.Length > 2 ? Int32.Parse(p[2]) : 0;
                remotes[remote] = remote;
                Send('N', 18, (byte)(remote >> 16), (byte)(remote >> 8), (byte)remote, (byte)(remote >> 8), (byte)remote,
                    (byte)(user >> 24), (byte)(user >> 16), (byte)(user >> 8), (byte)user, 0x02, 0x00, 0x00);
            }
            else if (p[1] == "help")
            {
                int id;
                if (remotes.TryGetValue(remote, out id))
                    Send('H', (byte)(id >> 8), (byte)id, 0x01);
            }
            else if (p[1] == "instructor" && p.Length > 2)
                Send('U', (byte)(remote >> 8), (byte)remote, (byte)questionNumber, 0xe1, 0x00, 0x00, (byte)p[2][0], 0xff);
            else if (p[1] == "softkey" && p.Length > 2)
                Send('U', (byte)(remote >> 8), (byte)remote, (byte)questionNumber, 0xe1, 0x00, 0x00, 0x58, Byte.Parse(p[2]), 0xff);
            else
            {
                int id;
                if (!remotes.TryGetValue(remote, out id) || status != 3)
                    return;
                List<byte> d = new List<byte>(new byte[] { (byte)(id >> 8), (byte)id, (byte)questionNumber, (byte)questionType, 0x00, 0x00 });
                d.AddRange(Encode(p[1]));
                d.Add(0xff);
                Send('U', d.ToArray());
            }
        }

        /// <summary>
        /// A key as the remote sends it: multiple choice one bit per letter, multiple mark the
        /// letter bits over bit 7, rating scales -5..-1 and 10 as single codes, anything else as
        /// text.
        /// </summary>
        private static byte[] Encode(string key)
        {
            if ((questionType & 0xf8) == 0x40 && key.Length == 1)
                return new byte[] { (byte)(1 << (key[0] - 'A')) };
            if ((questionType & 0xf8) == 0x48)
            {
                byte b = 0x80;
                foreach (char ch in key)
                    b |= (byte)(1 << (ch - 'A'));
                return new byte[] { b };
            }
            if ((questionType & 0xf0) == 0x90)
            {
                if (key == "10")
                    return new byte[] { 0x3a };
                if (key.StartsWith("-"))
                    return new byte[] { (byte)(0x30 + Int32.Parse(key)) };
            }
            return Encoding.GetEncoding("iso-8859-1").GetBytes(key);
        }
    }
}

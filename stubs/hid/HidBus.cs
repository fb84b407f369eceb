// Stands in for the system's HID layer (hid.dll, setupapi.dll and the WM_DEVICECHANGE
// notifications of user32) on a machine where no RF Host receiver can be attached: it holds one
// stand-in receiver (RFHostReceiver) and lets the device classes enumerate, open, read and write it.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Hid
{
    public static class HidBus
    {
        public const int ReportLength = 65;

        private static readonly List<HidDevice> devices = new List<HidDevice>();
        private static readonly Dictionary<IntPtr, IntPtr> notifications = new Dictionary<IntPtr, IntPtr>();
        private static int nextNotification = 1;
        private static readonly Queue<KeyValuePair<int, string>> pending = new Queue<KeyValuePair<int, string>>();
        private static Thread notifier;

        static HidBus()
        {
            RFHostReceiver.Start();
        }

        public static string[] FindDevices(int vendorId, int productId)
        {
            List<string> paths = new List<string>();
            lock (devices)
                foreach (HidDevice d in devices)
                    if (d.VendorId == vendorId && d.ProductId == productId)
                        paths.Add(d.Path);
            return paths.ToArray();
        }

        public static HidHandle Open(string path)
        {
            lock (devices)
                foreach (HidDevice d in devices)
                    if (String.Compare(d.Path, path, true) == 0)
                        return d.Open();
            return null;
        }

        public static IntPtr RegisterDeviceNotification(IntPtr hWnd, Guid interfaceClass)
        {
            lock (notifications)
            {
                IntPtr token = new IntPtr(nextNotification++);
                notifications[token] = hWnd;
                return token;
            }
        }

        public static bool UnregisterDeviceNotification(IntPtr token)
        {
            lock (notifications)
                return notifications.Remove(token);
        }

        internal static void Attach(HidDevice device)
        {
            lock (devices)
                devices.Add(device);
            Post(0x8000, device.Path);
        }

        /// <summary>
        /// Unplugging fails the reads pending on the device at once; the removal notification
        /// follows a moment later, as it does from the system.
        /// </summary>
        internal static void Detach(HidDevice device)
        {
            lock (devices)
                devices.Remove(device);
            device.Unplug();
            Post(0x8004, device.Path);
        }

        /// <summary>
        /// Notifications go out in order on their own thread, as the system's do, so a window
        /// may talk to the device while it handles one.
        /// </summary>
        private static void Post(int eventType, string path)
        {
            lock (pending)
            {
                pending.Enqueue(new KeyValuePair<int, string>(eventType, path));
                if (notifier == null)
                {
                    notifier = new Thread(Deliver);
                    notifier.IsBackground = true;
                    notifier.Start();
                }
                Monitor.Pulse(pending);
            }
        }

        private static void Deliver()
        {
            while (true)
            {
                KeyValuePair<int, string> n;
                lock (pending)
                {
                    while (pending.Count == 0)
                        Monitor.Wait(pending);
                    n = pending.Dequeue();
                }
                Thread.Sleep(100);
                Notify(n.Key, n.Value);
            }
        }

        /// <summary>
        /// Sends WM_DEVICECHANGE with a DEV_BROADCAST_DEVICEINTERFACE naming the device to every
        /// registered window.
        /// </summary>
        private static void Notify(int eventType, string path)
        {
            List<IntPtr> windows;
            lock (notifications)
                windows = new List<IntPtr>(notifications.Values);
            if (windows.Count == 0)
                return;
            byte[] name = System.Text.Encoding.Unicode.GetBytes(path + "\0");
            IntPtr lParam = Marshal.AllocHGlobal(28 + name.Length);
            try
            {
                Marshal.WriteInt32(lParam, 0, 28 + name.Length);
                Marshal.WriteInt32(lParam, 4, 5);
                Marshal.WriteInt32(lParam, 8, 0);
                Marshal.Copy(new byte[16], 0, new IntPtr(lParam.ToInt64() + 12), 16);
                Marshal.Copy(name, 0, new IntPtr(lParam.ToInt64() + 28), name.Length);
                MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
                foreach (IntPtr hWnd in windows)
                {
                    Control c = Control.FromHandle(hWnd);
                    if (c == null || c.IsDisposed)
                        continue;
                    Message m = Message.Create(hWnd, 0x0219, new IntPtr(eventType), lParam);
                    wndProc.Invoke(c, new object[] { m });
                }
            }
            finally
            {
                Marshal.FreeHGlobal(lParam);
            }
        }
    }

    /// <summary>
    /// An attached HID interface. Every open handle receives every input report.
    /// </summary>
    internal class HidDevice
    {
        public readonly int VendorId, ProductId;
        public readonly string Path;
        private readonly Action<byte[]> output;
        private readonly List<HidHandle> handles = new List<HidHandle>();
        public bool Attached = true;

        public HidDevice(int vendorId, int productId, string serial, Action<byte[]> output)
        {
            VendorId = vendorId;
            ProductId = productId;
            Path = String.Format(@"\\?\hid#vid_{0:x4}&pid_{1:x4}#{2}#{{4d1e55b2-f16f-11cf-88cb-001111000030}}", vendorId, productId, serial);
            this.output = output;
        }

        public HidHandle Open()
        {
            HidHandle h = new HidHandle(this);
            lock (handles)
                handles.Add(h);
            return h;
        }

        internal void Closed(HidHandle h)
        {
            lock (handles)
                handles.Remove(h);
        }

        internal bool Write(byte[] report)
        {
            if (!Attached)
                return false;
            output(report);
            return true;
        }

        /// <summary>
        /// Queues an input report: report ID 0, the length of what follows, then command and data.
        /// </summary>
        public void Input(byte[] data)
        {
            byte[] report = new byte[HidBus.ReportLength];
            report[1] = (byte)data.Length;
            Array.Copy(data, 0, report, 2, Math.Min(data.Length, report.Length - 2));
            lock (handles)
                foreach (HidHandle h in handles)
                    h.Queue(report);
        }

        public void Unplug()
        {
            Attached = false;
            lock (handles)
                foreach (HidHandle h in handles)
                    h.Queue(null);
        }
    }
}

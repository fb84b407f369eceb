// Stands in for an open HID device file handle (CreateFile/ReadFile/WriteFile on a HID path).
using System.Collections.Generic;
using System.Threading;

namespace Hid
{
    public class HidHandle
    {
        private readonly HidDevice device;
        private readonly Queue<byte[]> input = new Queue<byte[]>();
        private bool closed;

        internal HidHandle(HidDevice device)
        {
            this.device = device;
        }

        public string Path { get { return device.Path; } }
        public int ReportLength { get { return HidBus.ReportLength; } }
        public bool IsAttached { get { return device.Attached && !closed; } }
        public bool IsClosed { get { return closed; } }

        public bool Write(byte[] report)
        {
            return !closed && device.Write(report);
        }

        /// <summary>
        /// Blocks until an input report arrives; null once the device is unplugged or the handle
        /// closed.
        /// </summary>
        public byte[] Read()
        {
            lock (input)
            {
                while (input.Count == 0 && !closed && device.Attached)
                    Monitor.Wait(input);
                return input.Count > 0 ? input.Dequeue() : null;
            }
        }

        internal void Queue(byte[] report)
        {
            lock (input)
            {
                if (report != null)
                    input.Enqueue(report);
                Monitor.PulseAll(input);
            }
        }

        public void Close()
        {
            closed = true;
            device.Closed(this);
            Queue(null);
        }
    }
}

using System;
using System.Threading.Tasks;

namespace UsbLibrary
{
    /// <summary>
    /// The RF Host receiver (or its bootloader) as a HID device: output reports out, input
    /// reports in through asynchronous reads.
    /// </summary>
    public class RFHostHIDDevice : HIDDevice
    {
        private class RFHostInputReport : InputReport
        {
            public RFHostInputReport(HIDDevice oDev)
                : base(oDev) { }

            public override byte[] GetData()
            {
                return Buffer;
            }
        }

        private RFHostHIDDevice(Hid.HidHandle h)
        {
            handle = h;
        }

        /// <summary>
        /// Opens the first attached device with these IDs, or the one whose path is deviceId.
        /// Null when none is attached.
        /// </summary>
        public static RFHostHIDDevice FindSpecifiedDevice(int vendorId, int productId, string deviceId)
        {
            foreach (string path in FindDevices(vendorId, productId))
            {
                if (deviceId != null && String.Compare(path, deviceId, true) != 0)
                    continue;
                Hid.HidHandle h = Hid.HidBus.Open(path);
                if (h != null)
                    return new RFHostHIDDevice(h);
            }
            return null;
        }

        /// <summary>
        /// Monitor mode opens the device the same way; every open handle sees every input report.
        /// </summary>
        public static RFHostHIDDevice MonitorDevice(int vendorId, int productId, string deviceId)
        {
            return FindSpecifiedDevice(vendorId, productId, deviceId);
        }

        public bool DeviceReady { get { return handle.IsAttached; } }

        public OutputReport CreateOutputReport(Report.ReportTypes type)
        {
            return new OutputReport(this);
        }

        public void SendData(OutputReport report)
        {
            if (!handle.Write(report.Buffer))
                throw new HIDDeviceException("Device not attached");
        }

        public IAsyncResult BeginAsyncRead()
        {
            return Task.Factory.StartNew<byte[]>(handle.Read, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// The report read, or null when the read ended because the device went away (which also
        /// raises OnDeviceRemoved) or the handle was closed.
        /// </summary>
        public InputReport ReadCompleted(IAsyncResult result)
        {
            byte[] data = ((Task<byte[]>)result).Result;
            if (data == null)
            {
                if (!handle.IsClosed)
                    HandleDeviceRemoved();
                return null;
            }
            RFHostInputReport report = new RFHostInputReport(this);
            report.SetData(data);
            return report;
        }
    }
}

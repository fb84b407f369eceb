namespace UsbLibrary
{
    /// <summary>
    /// A HID report: a fixed-length buffer whose first byte is the report ID.
    /// </summary>
    public abstract class Report
    {
        public enum ReportTypes { Default }

        private byte[] buffer;

        protected Report(HIDDevice oDev)
        {
            buffer = new byte[oDev.ReportLength];
        }

        public byte[] Buffer { get { return buffer; } }

        protected void SetBuffer(byte[] arrData)
        {
            buffer = arrData;
        }
    }

    /// <summary>
    /// A report sent to the device. Fill frames the data the way input reports arrive: report ID
    /// 0, then the data length, then the data.
    /// </summary>
    public class OutputReport : Report
    {
        public OutputReport(HIDDevice oDev)
            : base(oDev) { }

        public void Fill(byte[] data)
        {
            if (data.Length > Buffer.Length - 2)
                throw new HIDDeviceException("Output report too long: " + data.Length + " bytes");
            Buffer[0] = 0;
            Buffer[1] = (byte)data.Length;
            System.Array.Copy(data, 0, Buffer, 2, data.Length);
        }
    }

    public class HIDDeviceException : System.Exception
    {
        public HIDDeviceException(string message)
            : base(message) { }
    }
}

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UsbLibrary
{
    /// <summary>
    /// An open HID device interface, reached through the system's HID layer (Hid.HidBus).
    /// </summary>
    public abstract class HIDDevice : IDisposable
    {
        public enum DeviceNameCompareResult { Match, NoMatch }

        protected Hid.HidHandle handle;

        public event EventHandler OnDeviceRemoved;

        public int ReportLength { get { return handle.ReportLength; } }

        public string ID { get { return handle.Path; } }

        /// <summary>
        /// Device paths of the attached HID interfaces with this vendor and product ID.
        /// </summary>
        public static List<string> FindDevices(int vendorId, int productId)
        {
            return new List<string>(Hid.HidBus.FindDevices(vendorId, productId));
        }

        /// <summary>
        /// Compares the device name in a DEV_BROADCAST_DEVICEINTERFACE (the LParam of
        /// WM_DEVICECHANGE) with this device's path.
        /// </summary>
        public DeviceNameCompareResult DeviceNameCompare(IntPtr lParam)
        {
            if (lParam == IntPtr.Zero || Marshal.ReadInt32(lParam, 4) != Win32Usb.DBT_DEVTYP_DEVICEINTERFACE)
                return DeviceNameCompareResult.NoMatch;
            string name = Marshal.PtrToStringUni(new IntPtr(lParam.ToInt64() + 28));
            return String.Compare(name, ID, true) == 0 ? DeviceNameCompareResult.Match : DeviceNameCompareResult.NoMatch;
        }

        protected void HandleDeviceRemoved()
        {
            if (OnDeviceRemoved != null)
                OnDeviceRemoved(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            if (handle != null)
                handle.Close();
        }
    }
}

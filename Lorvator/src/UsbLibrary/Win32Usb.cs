using System;

namespace UsbLibrary
{
    /// <summary>
    /// Device-change notification for HID interfaces: the WM_DEVICECHANGE constants and the
    /// registration of a window for them.
    /// </summary>
    public class Win32Usb
    {
        public const int WM_DEVICECHANGE = 0x0219;
        public const int DEVICE_ARRIVAL = 0x8000;
        public const int DEVICE_REMOVECOMPLETE = 0x8004;
        public const int DBT_DEVTYP_DEVICEINTERFACE = 5;

        /// <summary>
        /// The device interface class GUID of HID devices.
        /// </summary>
        public static readonly Guid HIDGuid = new Guid("4d1e55b2-f16f-11cf-88cb-001111000030");

        public static IntPtr RegisterForUsbEvents(IntPtr hWnd, Guid gClass)
        {
            return Hid.HidBus.RegisterDeviceNotification(hWnd, gClass);
        }

        public static bool UnregisterForUsbEvents(IntPtr hHandle)
        {
            return Hid.HidBus.UnregisterDeviceNotification(hHandle);
        }
    }
}

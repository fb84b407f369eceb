/*
 * Watches for USB attach and removal of three Lorvator HID devices (a bootloader, an RF Host and a
 * tablet) and reports each change as a DeviceEvent carrying a DeviceEventType. The constructor
 * builds one UsbHidPort per product ID under a shared vendor ID, wires each port's arrival and
 * removal callbacks, and forces this hidden control's window handle to exist. Monitor then
 * registers that handle with every port. Later, WndProc passes each WM_DEVICECHANGE message to
 * ParseMessages, which hands it to every port still held. Close unregisters, disposes and nulls
 * the ports, after which ParseMessages skips them.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Diagnostics;
using UsbLibrary;

namespace Lorvator.Remotes
{
    using Lorvator.Remotes.Base;
    /// <summary>
    /// Lorvator Mini-8 types monitor class, <b>never use this class directly</b>.
    /// </summary>
    /// 
    public class DeviceMonitor : Control
    {
        /* HID Defines */
        private const int LorvatorHIDBootloaderProductID = 1;
        private const int RFHostHIDProductID = 2;
        private const int RFTabletHIDProductID = 3;
        /// <summary>
        /// Same vendor as the 0x1EBE constant in HostManager, written in decimal.
        /// </summary>
        private const int LorvatorUSBVendorID = 7870;

        private const int MAX_ERRORS = 5;

        private const int DEFAULT_USB_RESPONSE_TIMEOUT = 100;

        /// <summary>
        /// Backing delegate for DeviceEvent; it is null while nobody is subscribed, which is why
        /// every handler tests it before invoking.
        /// </summary>
        private DeviceEventHandler deviceEvent;

        /* Host HID Device */
        private UsbHidPort _RFHostHID;
        /* Tablet HID Device */
        private UsbHidPort _RFTabletHID;
        /* Bootloader HID Device */
        private UsbHidPort _LorvatorCFBootloaderHID;

        /// <summary>
        /// Raised when a bootloader, RF Host or tablet HID device is attached or removed.
        /// </summary>
        public event DeviceEventHandler DeviceEvent
        {
            // Synchronized locks on this instance, so concurrent subscribe and unsubscribe calls
            // cannot lose a handler through the non-atomic read-modify-write of the delegate
            // field.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                deviceEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                deviceEvent -= value;
            }
        }

        public DeviceMonitor()
        {
            _LorvatorCFBootloaderHID = new UsbHidPort(LorvatorHIDBootloaderProductID, LorvatorUSBVendorID);
            _RFHostHID = new UsbHidPort(RFHostHIDProductID, LorvatorUSBVendorID);
            _RFTabletHID = new UsbHidPort(RFTabletHIDProductID, LorvatorUSBVendorID);

            _LorvatorCFBootloaderHID.OnSpecifiedDeviceArrived += new EventHandler(_LorvatorCFBootloaderHID_OnSpecifiedDeviceArrived);
            _LorvatorCFBootloaderHID.OnSpecifiedDeviceRemoved += new EventHandler(_LorvatorCFBootloaderHID_OnSpecifiedDeviceRemoved);
            _RFHostHID.OnSpecifiedDeviceArrived += new EventHandler(_RFHostHID_OnSpecifiedDeviceArrived);
            _RFHostHID.OnSpecifiedDeviceRemoved += new EventHandler(_RFHostHID_OnSpecifiedDeviceRemoved);
            _RFTabletHID.OnSpecifiedDeviceArrived += new EventHandler(_RFTabletHID_OnSpecifiedDeviceArrived);
            _RFTabletHID.OnSpecifiedDeviceRemoved += new EventHandler(_RFTabletHID_OnSpecifiedDeviceRemoved);

            //make sure the control gets created
            CreateControl();
            // Reading Handle forces the window handle to be created now, so Monitor has a real
            // handle to register; the local value is not used.
            IntPtr myHandle = Handle;
        }

        /// <summary>
        /// Call after construction, before device changes can be reported. Each registration is
        /// skipped once the control is disposed, and a disposed control releases all ports through
        /// Close instead.
        /// </summary>
        public void Monitor()
        {
            if (IsDisposed == false)
            {
                _LorvatorCFBootloaderHID.RegisterHandle(Handle);
            }
            if (IsDisposed == false)
            {
                _RFHostHID.RegisterHandle(Handle);
            }

            if (IsDisposed == false)
            {
                _RFTabletHID.RegisterHandle(Handle);
            }

            if (IsDisposed == true)
            {
                Close();
            }
        }
        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        public void Close()
        {
            // Ports are unregistered before being disposed and then set to null. The null checks
            // let Close run more than once, and let ParseMessages ignore ports that are gone.
            if (_LorvatorCFBootloaderHID != null)
            {
                _LorvatorCFBootloaderHID.UnregisterHandle();
                _LorvatorCFBootloaderHID.Dispose();
                _LorvatorCFBootloaderHID = null;

            }
            if (_RFHostHID != null)
            {
                _RFHostHID.UnregisterHandle();
                _RFHostHID.Dispose();
                _RFHostHID = null;

            }

            if (_RFTabletHID != null)
            {
                _RFTabletHID.UnregisterHandle();
                _RFTabletHID.Dispose();
                _RFTabletHID = null;

            }
        }

        /// <summary>
        /// Only device-change messages are forwarded to the ports; base.WndProc still runs for
        /// every message, including these, so normal control processing is kept.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // Listen for operating system messages.
            if (m.Msg == 0x0219) // WM_DEVICECHANGE
            {
                ParseMessages(m);
            }
            base.WndProc(ref m);

        }
        /// <summary>
        /// The same message is offered to each port that has not been released by Close, in the
        /// order bootloader, host, tablet.
        /// </summary>
        protected void ParseMessages(Message m)
        {
            if (_LorvatorCFBootloaderHID != null)
            {
                _LorvatorCFBootloaderHID.ParseMessages(m);
            }
            if (_RFHostHID != null)
            {
                _RFHostHID.ParseMessages(m);
            }
            if (_RFTabletHID != null)
            {
                _RFTabletHID.ParseMessages(m);
            }
        }

        #region Event Handlers
        /// <summary>
        /// Each of these handlers maps one port's callback to a single DeviceEventType and raises
        /// DeviceEvent with this monitor as sender; with no subscribers only the trace line (where
        /// present) has any effect.
        /// </summary>
        private void _LorvatorCFBootloaderHID_OnSpecifiedDeviceRemoved(object sender, EventArgs e)
        {
            Trace.WriteLine(": Bootloader HID device removed!");
            if (deviceEvent != null)
            {
                DeviceEventArgs args = new DeviceEventArgs();
                args.Type = DeviceEventArgs.DeviceEventType.BootloaderRemoved;
                deviceEvent(this, args);
            }
        }
        private void _LorvatorCFBootloaderHID_OnSpecifiedDeviceArrived(object sender, EventArgs e)
        {
            if (deviceEvent != null)
            {
                DeviceEventArgs args = new DeviceEventArgs();
                args.Type = DeviceEventArgs.DeviceEventType.BootloaderArrived;
                deviceEvent(this, args);
            }
            // The trace is written after subscribers run, so an exception thrown by a subscriber
            // skips it.
            Trace.WriteLine(": Bootloader HID device attached!");
        }
        private void _RFHostHID_OnSpecifiedDeviceRemoved(object sender, EventArgs e)
        {
            Trace.WriteLine(": RFHost HID device removed!");
            if (deviceEvent != null)
            {
                DeviceEventArgs args = new DeviceEventArgs();
                args.Type = DeviceEventArgs.DeviceEventType.HostRemoved;
                deviceEvent(this, args);
            }
        }
        /// <summary>
        /// Unlike the bootloader and removal handlers, host arrival writes no trace line.
        /// </summary>
        private void _RFHostHID_OnSpecifiedDeviceArrived(object sender, EventArgs e)
        {
            if (deviceEvent != null)
            {
                DeviceEventArgs args = new DeviceEventArgs();
                args.Type = DeviceEventArgs.DeviceEventType.HostArrived;
                deviceEvent(this, args);
            }
        }

        private void _RFTabletHID_OnSpecifiedDeviceRemoved(object sender, EventArgs e)
        {
            Trace.WriteLine(": RFHost HID device removed!");
            if (deviceEvent != null)
            {
                DeviceEventArgs args = new DeviceEventArgs();
                args.Type = DeviceEventArgs.DeviceEventType.TabletRemoved;
                deviceEvent(this, args);
            }
        }

        /// <summary>
        /// Tablet arrival raises TabletArrived and, like host arrival, writes no trace line.
        /// </summary>
        private void _RFTabletHID_OnSpecifiedDeviceArrived(object sender, EventArgs e)
        {
            if (deviceEvent != null)
            {
                DeviceEventArgs args = new DeviceEventArgs();
                args.Type = DeviceEventArgs.DeviceEventType.TabletArrived;
                deviceEvent(this, args);
            }
        }
        #endregion
    }
}

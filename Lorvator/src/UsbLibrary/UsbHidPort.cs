using System;
using System.Windows.Forms;

namespace UsbLibrary
{
    /// <summary>
    /// Custom class for accessing a USB device.
    /// The class wraps the generic methods for registring, parsing and connecting 
    /// Windows messages to the Win32 lvl USB helper class and adds two events for 
    /// handling attaching and removing of the USB device. 
    /// </summary>
    public class UsbHidPort : IDisposable
    {
        private Int32 product_id;           // The product id for the device we want to access
        private Int32 vendor_id;            // The vendor id for the device we want to access
        private String device_id;           // The internal id for the device
        private Guid device_class;          // The HID GUID
        /// <summary>
        /// Stays IntPtr.Zero until RegisterHandle is called.
        /// </summary>
        private IntPtr usb_event_handle;   // The handle for the event filter for USB events

        private RFHostHIDDevice specified_device = null;            // The HID device with the correct product and vendor id.

        /// <summary>
        /// Read by RegisterHandle and on each arrival message, so set it before registering.
        /// </summary>
        public Boolean MonitorOnly;     // Connect in monitor mode (monitor packets to and from device)

        // Here we define the event delegates we use to pass events to the 
        // parent application
        public event EventHandler OnSpecifiedDeviceArrived;
        public event EventHandler OnSpecifiedDeviceRemoved;

        //Constructors
        public UsbHidPort()
        {
            // Zero ids until the properties are set. RegisterHandle searches with whatever ids are
            // set at that moment.
            this.product_id = 0;
            this.vendor_id = 0;

            this.specified_device = null;
            // Setting up the generic class GUID for HID
            this.device_class = Win32Usb.HIDGuid;
        }

        public UsbHidPort(Int32 ProductID, Int32 VendorID)
        {
            this.product_id = ProductID;
            this.vendor_id = VendorID;
 
            this.specified_device = null;
            // Setting up the generic class GUID for HID
            this.device_class = Win32Usb.HIDGuid;
        }

        public UsbHidPort(Int32 ProductID, Int32 VendorID, String DeviceID)
        {
            this.product_id = ProductID;
            this.vendor_id = VendorID;
            this.device_id = DeviceID;

            this.specified_device = null;
            // Setting up the generic class GUID for HID
            this.device_class = Win32Usb.HIDGuid;            
        
        }

        // Properties
        public Int32 ProductId
        {
            get
            {
                return this.product_id;
            }
            set
            {
                this.product_id = value;
            }
        }

        public Int32 VendorId
        {
            get
            {
                return this.vendor_id;
            }
            set
            {
                this.vendor_id = value;
            }
        }

        public String DeviceID
        {
            get
            {
                return this.device_id;
            }
            set
            {
                this.device_id = value;
            }
        }

        public Guid DeviceClass
        {
            get
            {
                return this.device_class;
            }
        }

        // Methods
        /// <summary>
        /// This method will register the win form to recieve window messages for 
        /// Usb events.
        /// </summary>
        /// <param name="Handle">The form handle</param>
        public void RegisterHandle(IntPtr Handle)
        {
            // Registring for the Usb events
            this.usb_event_handle = Win32Usb.RegisterForUsbEvents(Handle, device_class);

            // Check to see if the device is currently connected
            CheckDevicePresent(MonitorOnly);

            if (specified_device != null)
            {
                this.device_id = this.specified_device.ID;

                // Attach the specified device's event handler for removal to our event handler
                this.specified_device.OnDeviceRemoved -= new EventHandler(this.specified_device_OnDeviceRemoved);
                this.specified_device.OnDeviceRemoved += new EventHandler(this.specified_device_OnDeviceRemoved);
            }

        }

        /// <summary>
        /// This method will unregister the win form from recieving Usb event messages.
        /// </summary>
        public Boolean UnregisterHandle()
        {
            // False when RegisterHandle was never called.
            if (this.usb_event_handle != IntPtr.Zero)
            {
                return Win32Usb.UnregisterForUsbEvents(this.usb_event_handle);
            }

            return false;
        }

        /// <summary>
        /// Does the all the windows message parsing
        /// </summary>
        /// <param name="m">The Windows Message to parse</param>
        public void ParseMessages(Message m)
        {
            // Every other message is ignored, so a form can pass all of its WndProc messages here.
            if (m.Msg == Win32Usb.WM_DEVICECHANGE)
            {
                // WParam contains infomration about the message type.
                // I only wnat to do anything if a USB device was inserted or removed
                long WParam = m.WParam.ToInt64();
                switch (WParam)
                {
                    case Win32Usb.DEVICE_ARRIVAL:
                        {
                            // Arrivals are ignored while a device is held, so plugging in a second
                            // HID device never replaces the connected receiver. The search uses
                            // the MonitorOnly field.
                            if (this.specified_device == null)
                                this.CheckDevicePresent(MonitorOnly);
                        }
                        break;

                    case Win32Usb.DEVICE_REMOVECOMPLETE:
                        {
                            if (this.specified_device != null)
                            {
                                // A removal broadcast names one device interface. Only a Match
                                // means our receiver was pulled; removing any other USB device
                                // leaves the current connection untouched.
                                HIDDevice.DeviceNameCompareResult result = this.specified_device.DeviceNameCompare(m.LParam);
                                if (result == HIDDevice.DeviceNameCompareResult.Match)
                                {
                                    // this is our device being removed
                                    this.specified_device.Dispose();
                                    // Clearing the reference makes DeviceReady false, SendData
                                    // return false and ReadAsync return null, and lets the next
                                    // arrival search again.
                                    this.specified_device = null;

                                    if (OnSpecifiedDeviceRemoved != null)
                                        OnSpecifiedDeviceRemoved(this, EventArgs.Empty);
                                }
                            }
                        }
                        break;
                } // switch (WParam)
            } // if
        } // ParseMessages()

        /// <summary>
        /// Checks to see if the device is currently connected
        /// </summary>
        public void CheckDevicePresent()
        {
            // Always does a normal search and ignores the MonitorOnly field.
            CheckDevicePresent(false);
        }

        /// <summary>
        /// Checks to see if the device is currently connected
        /// </summary>
        /// <param name="MonitorOnly">Connect in monitor mode (monitor all packets to and from device)</param>
        public void CheckDevicePresent(Boolean MonitorOnly)
        {
            // Monitor mode opens the device through MonitorDevice instead of FindSpecifiedDevice.
            // Either result replaces the held device, including with null when nothing matches.
            if (MonitorOnly)
                specified_device = RFHostHIDDevice.MonitorDevice(vendor_id, product_id, device_id);
            else
                specified_device = RFHostHIDDevice.FindSpecifiedDevice(vendor_id, product_id, device_id);

            if (specified_device != null)
            {
                // The found device's ID replaces any ID given to the constructor, and later
                // searches after a replug are passed this ID.
                this.device_id = specified_device.ID;

                // Atatch the specified device's event handler for removal to our event handler
                specified_device.OnDeviceRemoved += new EventHandler(this.specified_device_OnDeviceRemoved);

                // Raised synchronously inside this call, so subscribers also fire during
                // RegisterHandle when the receiver is already plugged in. Subscribe before
                // registering.
                if (OnSpecifiedDeviceArrived != null)
                    OnSpecifiedDeviceArrived(this, new EventArgs());
            }
        }

        /// <summary>
        /// Creates an OutputReport for the connected device.
        /// </summary>
        public OutputReport CreateOutputReport(Report.ReportTypes type)
        {
            if (this.specified_device != null)
                return this.specified_device.CreateOutputReport(type);

            // Null when no receiver is connected, so callers must check before filling the report.
            return null;
        }

        /// <summary>
        /// Sends an output report to the connected device.
        /// </summary>
        public Boolean SendData(OutputReport report)
        {
            if (this.specified_device != null)
            {
                this.specified_device.SendData(report);
                // True means only that a device was held when the report was handed over.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Starts an asynchronous read operation.
        /// </summary>
        public IAsyncResult ReadAsync()
        {
            if (this.specified_device == null)
            {
                // Null when nothing is connected. Callers must check this before calling EndRead.
                return null;
            }
            else
            {
                return this.specified_device.BeginAsyncRead();
            }

        }

        /// <summary>
        /// Finishes an asynchronous read operation and returns the results.
        /// </summary>
        public InputReport EndRead(IAsyncResult result)
        {
            if (this.specified_device != null)
            {
                return this.specified_device.ReadCompleted(result);
            }
            return null;
        }

        // Internal event handlers
        private void specified_device_OnDeviceRemoved(Object sender, EventArgs e)
        {
            // Removal reported by the device object itself. The reference is only dropped here,
            // not disposed.
            this.specified_device = null;

            if (this.OnSpecifiedDeviceRemoved != null)
            {
                OnSpecifiedDeviceRemoved(this, e);
            }

        }

        /// <summary>
        /// False whenever no receiver is held, without asking the device.
        /// </summary>
        public Boolean DeviceReady
        { 
            get 
            {
                if (this.specified_device == null)
                    return false;

                return specified_device.DeviceReady;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region IDisposable Members

        protected virtual void Dispose(Boolean bDisposing)
        {
            if (bDisposing)
            {
                // Only a device still held is disposed. One already removed was disposed in
                // ParseMessages.
                if (this.specified_device != null)
                {
                    this.specified_device.Dispose();
                }


            }
        }

        #endregion
    }
}

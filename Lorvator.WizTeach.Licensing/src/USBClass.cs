using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using HidSharp;

namespace Lorvator.WizTeach.FlashBox
{
	/// <summary>
	/// Finds USB HID devices by vendor and product id (through HidSharp) and reports devices arriving
	/// and leaving: from the WM_DEVICECHANGE messages passed to ProcessWindowsMessage, and, once
	/// registered, from the system's HID device list, raised on the registered form's thread.
	/// </summary>
	public class USBClass
	{
		private const int WM_DEVICECHANGE = 0x219;
		private const int DBT_DEVICEARRIVAL = 0x8000;
		private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

		public class DeviceProperties
		{
		}

		public class USBDeviceEventArgs : EventArgs
		{
		}

		public delegate void USBDeviceEventHandler(object sender, USBDeviceEventArgs e);

		public event USBDeviceEventHandler USBDeviceAttached;
		public event USBDeviceEventHandler USBDeviceRemoved;

		private Control receiver;
		private HashSet<string> knownDevicePaths;

		/// <summary>
		/// True when a HID device with the vendor and product id is attached.
		/// </summary>
		public static bool GetUSBDevice(uint vendorID, uint productID, ref DeviceProperties deviceProperties, bool getComPort)
		{
			return DeviceList.Local.GetHidDevices((int)vendorID, (int)productID).Any();
		}

		/// <summary>
		/// Starts (or stops) reporting HID devices arriving and leaving, on the thread of the receiver.
		/// </summary>
		public bool RegisterForDeviceChange(bool register, Control receiver)
		{
			DeviceList.Local.Changed -= DeviceList_Changed;
			this.receiver = null;
			if (register)
			{
				this.receiver = receiver;
				knownDevicePaths = CurrentDevicePaths();
				DeviceList.Local.Changed += DeviceList_Changed;
			}
			return true;
		}

		public void ProcessWindowsMessage(ref Message m)
		{
			if (m.Msg != WM_DEVICECHANGE)
			{
				return;
			}
			switch (m.WParam.ToInt32())
			{
				case DBT_DEVICEARRIVAL:
					OnDeviceChange(USBDeviceAttached);
					break;
				case DBT_DEVICEREMOVECOMPLETE:
					OnDeviceChange(USBDeviceRemoved);
					break;
			}
		}

		private static HashSet<string> CurrentDevicePaths()
		{
			return new HashSet<string>(DeviceList.Local.GetHidDevices().Select(device => device.DevicePath));
		}

		private void DeviceList_Changed(object sender, DeviceListChangedEventArgs e)
		{
			Control target = receiver;
			if (target == null || !target.IsHandleCreated)
			{
				return;
			}
			HashSet<string> current = CurrentDevicePaths();
			bool attached = current.Except(knownDevicePaths).Any();
			bool removed = knownDevicePaths.Except(current).Any();
			knownDevicePaths = current;
			target.BeginInvoke(new MethodInvoker(delegate
			{
				if (attached) OnDeviceChange(USBDeviceAttached);
				if (removed) OnDeviceChange(USBDeviceRemoved);
			}));
		}

		private void OnDeviceChange(USBDeviceEventHandler handler)
		{
			if (handler != null)
			{
				handler(this, new USBDeviceEventArgs());
			}
		}
	}
}

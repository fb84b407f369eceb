/*
 * Finds an Elo HID touch controller through the EloHidExdApi wrapper, opens it, and turns its
 * input into .NET events. Enable starts a one-second Windows Forms timer that calls InitDevice
 * until a device opens. InitDevice then registers a removal notification aimed at the host form
 * and a native pointer callback. The host form must forward its window messages to ProcessMessage,
 * which routes message 1300 to OnRemoveDev and 1301 to OnRawPoint. Pen and touch pointer data
 * arrive through PointerInputCallback, and the two SetTouchMode methods change the mode value
 * written with EX5960SoftRestart.
 */
using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Lorvator.WizTeach.MultiInput
{
    /// <summary>
    /// Owns one open HID handle at a time, held in hidDevice. Disable and OnRemoveDev both return
    /// that handle to IntPtr.Zero, which IsDeviceRegistered and the message handlers read as "no
    /// device".
    /// </summary>
    public class EloEttiTouchPens : IDisposable
	{
		public delegate void EloDeviceRemovedEventHandler(object sender, EloDeviceRemovedEventArgs eloDeviceRemovedEventArgs);
		public event EloDeviceRemovedEventHandler EloDeviceRemoved;

		public delegate void EloDeviceRegisteredEventHandler(object sender, System.EventArgs eventArgs);
		public event EloDeviceRegisteredEventHandler EloDeviceRegistered;

		public delegate void EloEETIRawMultiTouchEventHandler(object sender, EloEETIRawMultiTouchEventArgs eloMouseEventArgs);
		public event EloEETIRawMultiTouchEventHandler EloEETIRawMultiTouchReceived;

		public delegate void EloWindowsRawTouchPointsEventHandler(object sender, EloWindowsRawTouchPointsEventArgs eloEttiRawPointsEventArgs);
		public event EloWindowsRawTouchPointsEventHandler EloWindowsRawTouchPointsReceived;

		public delegate void EloWindowsRawPenPointsEventHandler(object sender, EloWindowsRawPenPointsEventArgs eloEttiWindowsRawPointsEventArgs);
		public event EloWindowsRawPenPointsEventHandler EloWindowsRawPenPointsReceived;

		/// <summary>
		/// A Windows Forms timer, so DeviceTimer_Tick runs on the UI thread of the host form. No
		/// second thread reaches InitDevice.
		/// </summary>
		private Timer deviceTimer = new Timer();
        /// <summary>
        /// The removal notification is registered against this form's Handle, so the form must
        /// exist and have a window handle before the first successful InitDevice.
        /// </summary>
        private readonly System.Windows.Forms.Form flashBox;
        private bool enabled;
        private EloHidExdApi.MY_HID_DEVICE hidDevice = new EloHidExdApi.MY_HID_DEVICE();
        /// <summary>
        /// Filled by OnRawPoint from the buffer that the message's LParam points to. It keeps the
        /// last report even when no one subscribes to the raw multi-touch event.
        /// </summary>
        private EloHidExdApi.VENDOR_BUFFER rawPointBuffer;
        /// <summary>
        /// One packet per pen number, made when a pen number is first used. Pen numbers come from
        /// MellaVia's counter that all device types share, so they can pass any fixed count.
        /// </summary>
        private PointPackets currentPoints = new PointPackets();
        /// <summary>
        /// Set to 4096 here. InitDevice sets it again for each controller it opens (4096 or 16384),
        /// so a value assigned through the property lasts only until the next device opens.
        /// </summary>
        private int rawPointResolution;
        private IntPtr hPCAPNotify = IntPtr.Zero;
        private IntPtr hPCAPPointer = IntPtr.Zero;
        /// <summary>
        /// Disable and OnRemoveDev unregister this handle when it is nonzero.
        /// </summary>
        private IntPtr hPCAPRawTouch = IntPtr.Zero;
        /// <summary>
        /// false means mode 0 was last written to the controller. InitDevice and the two
        /// SetTouchMode methods set this value.
        /// </summary>
        private bool inputType;       

        public EloEttiTouchPens(Form form)
		{
			flashBox = form;
			deviceTimer.Interval = 1000;
			deviceTimer.Tick += DeviceTimer_Tick;
			rawPointResolution = 4096;
            // Keeping the delegate in a field keeps it reachable while the native registration
            // made in InitDevice still calls it.
            pointerCallback = new EloHidExdApi.POINTER_CALLBACK(PointerInputCallback);
        }

        public bool Enabled { get => enabled; set => enabled = value; }
        public PointPackets CurrentPoints { get => currentPoints; }
        public int RawPointResolution { get => rawPointResolution; set => rawPointResolution = value; }

        /// <summary>
        /// Only starts polling; the device opens on a later timer tick. The method returns true
        /// even if no controller is ever found.
        /// </summary>
        public bool Enable()
        {
            deviceTimer.Start();
            this.Enabled = true;
            return true;
        }

        public void Disable()
        {
            deviceTimer.Stop();
            if (hidDevice.m_hDeviceHandle != IntPtr.Zero)
            {
                // A true inputType means the controller was last put in the 0x2000 mode, so it is
                // written back to mode 0 before the handle closes.
                if (inputType)
                {
                    EloHidExdApi.EX5960SoftRestart(hidDevice.m_hDeviceHandle, 0);
                }
                if (hPCAPNotify != IntPtr.Zero)
                {
                    EloHidExdApi.UnRegisterHookCmd(hidDevice.m_hDeviceHandle, hPCAPNotify);
                    hPCAPNotify = IntPtr.Zero;
                }
                if (hPCAPPointer != IntPtr.Zero)
                {
                    EloHidExdApi.UnRegisterEETIPointer(hPCAPPointer);
                    hPCAPPointer = IntPtr.Zero;
                }
                if (hPCAPRawTouch != IntPtr.Zero)
                {
                    EloHidExdApi.UnRegisterHookCmd(hidDevice.m_hDeviceHandle, hPCAPRawTouch);
                    hPCAPRawTouch = IntPtr.Zero;
                }
                // CloseHIDDevice 之後 Notify Message會收不到，因此要先處理
                EloHidExdApi.CloseHIDDevice(hidDevice.m_hDeviceHandle);
                hidDevice.m_hDeviceHandle = IntPtr.Zero;
            }
            this.Enabled = false;
        }

        /// <summary>
        /// Stopping the timer only after InitDevice succeeds keeps retrying once a second until a
        /// controller can be opened.
        /// </summary>
        private void DeviceTimer_Tick(object sender, EventArgs e)
		{
			if (InitDevice())
			{
				deviceTimer.Stop();
			}
		}

		/// <summary>
		/// Does nothing and returns false while a handle is already open. It returns true only
		/// after it has opened the device, read its model, type and version strings, registered
		/// both hooks, reset the mode and raised EloDeviceRegistered.
		/// </summary>
		private bool InitDevice()
		{
			if (hidDevice.m_hDeviceHandle == IntPtr.Zero)
			{
				// The handle lets the static EnumUsbHidCallback find this instance's device object
				// through an IntPtr context. It is freed as soon as EnumerateHidDevices returns.
				GCHandle gch = GCHandle.Alloc(this.hidDevice);

				//
				// Enumerate all HID Devices
				//
				EloHidExdApi.EnumerateHidDevices(GCHandle.ToIntPtr(gch), EnumUsbHidCallback);
				gch.Free();
				//
				// Open HID Device
				//
				if (hidDevice.m_HIDDeviceInfo.strDeviceName != null && hidDevice.m_HIDDeviceInfo.strDeviceName.Length > 0)
				{
					// If opening fails, the handle stays zero and the method falls through to
					// return false, so the timer tries again on the next tick.
					hidDevice.m_hDeviceHandle = EloHidExdApi.OpenHIDDevice(hidDevice.m_HIDDeviceInfo);
					if (hidDevice.m_hDeviceHandle != IntPtr.Zero)
					{
						StringBuilder sb = new StringBuilder(64);

						//
						// 取得 Elo Model Name (ex: E276827 或 E403455)
						//
						EloHidExdApi.GetDevModelName(hidDevice.m_hDeviceHandle, sb);
						hidDevice.m_szModel = sb.ToString();
						sb.Clear();

						//
						// 取得 Elo DevType Name (ex: 10 或 15)
						//
						EloHidExdApi.GetDevTypeName(hidDevice.m_hDeviceHandle, sb);
						hidDevice.m_szDevType = sb.ToString();
						sb.Clear();

						//
						// 取得 Elo Device Version 資訊
						//
						EloHidExdApi.GetDevVersionName(hidDevice.m_hDeviceHandle, sb);
						hidDevice.m_szDevVersion = sb.ToString();

						//
						// 註冊 Device Remove Notify
						//  
						this.hPCAPNotify = EloHidExdApi.RegisterDeviceRemoveMsg(hidDevice.m_hDeviceHandle, flashBox.Handle, 1300u);

						//
						// 註冊 Callback Pointer
						//
						hPCAPPointer = EloHidExdApi.RegisterEETIPointerWnd(IntPtr.Zero, pointerCallback, IntPtr.Zero);

						//
						// 成功取得 Elo Device 使用權後，要優先Disable DevicePointerMode
						//
						inputType = false;
						// Forcing mode 0 and clearing inputType keeps the flag in step with the
						// controller, so Disable knows whether a reset is needed.
						EloHidExdApi.EX5960SoftRestart(hidDevice.m_hDeviceHandle, 0);

						//
						// 依據Touch的Firmware不同，要重新定義點位解析度
						// 右下角的點位值
						// P73XX/P74XX/T835 Series X=0x=4095, Y=0x4095(4095)
						// P80XX/T83M/T856 --> --> X=0x7fff, Y=0x7fff(16384)
						//
						if (EloHidExdApi.IsP80H84SeriesFW(EloHidExdApi.CheckControllerType(this.hidDevice.m_hDeviceHandle, this.hidDevice.m_HIDDeviceInfo)) == true)
						{
							rawPointResolution = 16384;
						}
						else
						{
							rawPointResolution = 4096;
						}
						this.EloDeviceRegistered?.Invoke(this, EventArgs.Empty);
						return true;
					} // if (hidDevice.m_hDeviceHandle != IntPtr.Zero)
				}
				else
				{
					// No usable name came back from enumeration; the handle is set to zero so the
					// next tick enumerates again.
					hidDevice.m_hDeviceHandle = IntPtr.Zero;
					return false;
				}
			} //if (hidDevice.m_hDeviceHandle == IntPtr.Zero) 
			return false;
		} 

		public bool IsDeviceRegistered()
		{
			return (hidDevice.m_hDeviceHandle != IntPtr.Zero) ? true : false;
		}



		/// <summary>
		/// Records a device's name and report lengths in the device object passed as context. It
		/// skips any device whose input or output length is not 64.
		/// </summary>
		public static bool EnumUsbHidCallback(IntPtr hHidDevice, string szDeviceName, string szProduct, uint ulInLength, uint ulOutLength)
		{

			GCHandle gch = GCHandle.FromIntPtr(hHidDevice);
			EloHidExdApi.MY_HID_DEVICE hidDevice = gch.Target as EloHidExdApi.MY_HID_DEVICE;
			// The name is upper-cased with the invariant culture. A blank name becomes the empty
			// string, which still passes the length check here.
			string processedDeviceName = !string.IsNullOrWhiteSpace(szDeviceName) ? szDeviceName.ToUpper(CultureInfo.InvariantCulture) : string.Empty;
			if (ulInLength != 64u || ulOutLength != 64u)
			{
				return false;
			}

			// The result is the upper-cased name followed by 512 NUL characters. For example, a
			// name "abc" becomes "ABC" plus 512 NULs, a string of length 515.
			hidDevice.m_HIDDeviceInfo.strDeviceName = new string('\0', 512);
			hidDevice.m_HIDDeviceInfo.strDeviceName = hidDevice.m_HIDDeviceInfo.strDeviceName.Insert(0, processedDeviceName);
			hidDevice.m_HIDDeviceInfo.m_ulInLength = ulInLength;
			hidDevice.m_HIDDeviceInfo.m_ulOutLength = ulOutLength;
			return true;
		}

		//
		// callback function等同原ActivX Event-------->開始
		//
		//
		// 用來做Callback Procedure
		//
		private static EloHidExdApi.POINTER_CALLBACK pointerCallback;

		/// <summary>
		/// Bit 2 is tested first, so a PointerType with both bits set (3) is read as pen data. The
		/// structs are read back to back at a stride of their marshalled size: item i starts at i
		/// times SizeOf. When NumsOfPointers is zero, subscribers still get an empty collection.
		/// </summary>
		public void PointerInputCallback(IntPtr pContext,  string pDevName, int PointerType, int NumsOfPointers, IntPtr pPointepPointerInputBufrParam)
		{
			if ((PointerType & 2) == 2)
			{
				EloHidExdApi.PEN_POINT[] RawInput = new EloHidExdApi.PEN_POINT[NumsOfPointers];
				for (int i = 0; i < NumsOfPointers; i++)
				{
					RawInput[i] = Marshal.PtrToStructure<EloHidExdApi.PEN_POINT>(pPointepPointerInputBufrParam + (Marshal.SizeOf<EloHidExdApi.PEN_POINT>() * i));
				}
				if (EloWindowsRawPenPointsReceived != null)
				{
					EloWindowsRawPenPointsEventArgs eloEttiWindowsRawPointsEventArgs = new EloWindowsRawPenPointsEventArgs(RawInput);
					EloWindowsRawPenPointsReceived(this, eloEttiWindowsRawPointsEventArgs);
				} 
			}
			else if ((PointerType & 1) == 1)
			{
				EloHidExdApi.MTOUCH_POINT[] RawInput = new EloHidExdApi.MTOUCH_POINT[NumsOfPointers];
				for (int i = 0; i < NumsOfPointers; i++)
				{
					RawInput[i] = Marshal.PtrToStructure<EloHidExdApi.MTOUCH_POINT>(pPointepPointerInputBufrParam + (Marshal.SizeOf<EloHidExdApi.MTOUCH_POINT>() * i));
				}
				if (EloWindowsRawTouchPointsReceived != null)
				{
					EloWindowsRawTouchPointsEventArgs eloEttiRawPointsEventArgs = new EloWindowsRawTouchPointsEventArgs(RawInput);
					EloWindowsRawTouchPointsReceived(this, eloEttiRawPointsEventArgs);
				}
			}
		}

		//
		// 接收Windows Message 做事件處理及導引Callback訊息給Device Callback Procedure
		//
		public void ProcessMessage(Message message)
		{
			// Does nothing with messages it doesn't know. The host must call this from its own
			// window procedure, or removal and raw-point messages are never handled.
			switch (message.Msg)
			{
				case 1300: // Device 移除
					this.OnRemoveDev(message);
					message.Result = (IntPtr)0;
					break;
				case 1301:
					this.OnRawPoint(message);
					break;
				default:
					break;
			}
		}

		//
		// Device 移除
		//
		private long OnRemoveDev(Message message)
		{
			// Releases everything InitDevice set up and clears the cached device strings. It then
			// restarts the timer, so plugging a controller back in reopens it on its own.
			if (hidDevice.m_hDeviceHandle != IntPtr.Zero)
			{
				if (hPCAPNotify != IntPtr.Zero)
				{
					EloHidExdApi.UnRegisterHookCmd(hidDevice.m_hDeviceHandle, hPCAPNotify);
					hPCAPNotify = IntPtr.Zero;
				}
				if (hPCAPPointer != IntPtr.Zero)
				{
					EloHidExdApi.UnRegisterEETIPointer(hPCAPPointer);
					hPCAPPointer = IntPtr.Zero;
				}
				if (hPCAPRawTouch != IntPtr.Zero)
				{
					EloHidExdApi.UnRegisterHookCmd(hidDevice.m_hDeviceHandle, hPCAPRawTouch);
					hPCAPRawTouch = IntPtr.Zero;
				}
				// CloseHIDDevice 之後 Notify Message會收不到，因此要先處理
				EloHidExdApi.CloseHIDDevice(hidDevice.m_hDeviceHandle);
				hidDevice.m_hDeviceHandle = IntPtr.Zero;
				hidDevice.m_szDevVersion = string.Empty;
				hidDevice.m_szModel = string.Empty;
				hidDevice.m_szDevType = string.Empty;
				deviceTimer.Start();
				if(EloDeviceRemoved != null)
				{
					EloDeviceRemovedEventArgs eloDeviceRemovedEventArgs = new EloDeviceRemovedEventArgs();
					// Always zero here; the removal event carries no contact information.
					eloDeviceRemovedEventArgs.contactId = 0;
					EloDeviceRemoved(this, eloDeviceRemovedEventArgs);
				}
			}

			return 0;
		}

		//
		// Callback function送回原始的Point訊息
		//
		private long OnRawPoint(Message message)
		{
			// Ignores messages that arrive after the handle has closed, and any message whose
			// LParam is null.
			if (hidDevice.m_hDeviceHandle != IntPtr.Zero)
			{
				if (message.LParam != IntPtr.Zero)
				{
					// 取得在HID Callback中所回check的Raw Multi Touch資訊
					rawPointBuffer = (EloHidExdApi.VENDOR_BUFFER)Marshal.PtrToStructure(message.LParam, typeof(EloHidExdApi.VENDOR_BUFFER));
				}
				else
				{
					return 0;
				}

				int numberOfTouches = rawPointBuffer.MTReport.NumsOfContacts;
				if (this.EloEETIRawMultiTouchReceived != null)
				{
					// Copies the first NumsOfContacts entries of the fixed Contact array, from
					// index 0 up. The array is built only when there is a subscriber.
					List<EloHidExdApi.MT_CONTACT> contacts = new List<EloHidExdApi.MT_CONTACT>(numberOfTouches);
					for (int i = 0; i < numberOfTouches; i++)
					{
						contacts.Add(rawPointBuffer.MTReport.Contact[i]);
					}
					EloEETIRawMultiTouchEventArgs eloMouseEventArgs = new EloEETIRawMultiTouchEventArgs(contacts.ToArray());
					this.EloEETIRawMultiTouchReceived(this, eloMouseEventArgs);
				}
			}

			return 0;
		}

		//
		// 訊息解析及處理
		//

		public void SetTouchModeToWindowsTouch()
		{
			//Windows指令顯示點位(不送Report)，觸發windows_pointer_callback----->DisplayWindowsPoint(ref struct vendor_rwp RWPRecord)及DisplayHidTouch進一步處理訊息
			EloHidExdApi.EX5960SoftRestart(hidDevice.m_hDeviceHandle, 0);
			inputType = false;
		}

		public void SetTouchModeToEttiRawPoint()
		{
			//Vendor指定 Y/N mode(送Raw Point Report)，觸發touch_callback----->導引Windows Message(ETMSG_RAW_POINT)--->MultiTouch.DefWindowProc(ETMSG_RAW_POINT)
			EloHidExdApi.EX5960SoftRestart(hidDevice.m_hDeviceHandle, 0x2000);
			inputType = true;
		}

		/// <summary>
		/// Writes one formatted line for each of the first CountOfPoints entries, using the current
		/// culture. CountOfPoints must not exceed the array length.
		/// </summary>
		private void LogTouchData(EloHidExdApi.MTOUCH_POINT[] RawInput, int CountOfPoints)
		{
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < CountOfPoints; i++)
			{
				_ = builder.AppendFormat(CultureInfo.CurrentCulture, "Finger: ID:{0}, Down:{1}, CX:{2}, CY:{3}, CZ:{4}" + Environment.NewLine,
						RawInput[i].ContactID,
						EloHidExdApi.GET_TOUCH_DOWN_INFO(RawInput[i].State),
						RawInput[i].CX,
						RawInput[i].CY,
						RawInput[i].CZ
				);
			}

			Lorvator.WizTeach.Logging.Trace.WriteLine(builder.ToString());
		}



		/// <summary>
		/// Like LogTouchData, but each pen entry takes two lines: the state bits decoded by the
		/// GET_PEN helpers, then the coordinates and pressure.
		/// </summary>
		private void LogPenData(EloHidExdApi.PEN_POINT[] RawInput, int CountOfPoints)
		{
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < CountOfPoints; i++)
			{
				_ = builder.AppendFormat(CultureInfo.CurrentCulture, "Pen: ID:{0}, InRange:{1}, Tip:{2}, EraserBtn:{3}, BarrelBtn:{4}," + Environment.NewLine
						+ "\t\t CX:{5}, CY:{6}, Pressure:{7}" + Environment.NewLine,
						RawInput[i].PenID,
						EloHidExdApi.GET_PEN_INRANGE_INFO(RawInput[i].State),
						EloHidExdApi.GET_PEN_TIP_INFO(RawInput[i].State),
						EloHidExdApi.GET_PEN_ERASER_INFO(RawInput[i].State),
						EloHidExdApi.GET_PEN_BARREL_INFO(RawInput[i].State),
						RawInput[i].CX,
						RawInput[i].CY,
						RawInput[i].Pressure
				);
			}

			Lorvator.WizTeach.Logging.Trace.WriteLine(builder.ToString());
		}

        #region IDisposable Support
        private bool disposedValue = false; // 偵測多餘的呼叫

        /// <summary>
        /// Only the timer is released here. The open HID handle and native registrations are freed
        /// only by Disable or by a removal message.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    this.deviceTimer.Dispose();
                }

                disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // 請勿變更這個程式碼。請將清除程式碼放入上方的 Dispose(bool disposing) 中。
            Dispose(true);
        }
        #endregion
    }

    public class EloDeviceRemovedEventArgs
    {
        /// <summary>
        /// The only value set anywhere in this file is 0, in OnRemoveDev.
        /// </summary>
        public byte contactId { get; set; }
	}

    public class EloWindowsRawTouchPointsEventArgs
    {
        private ReadOnlyCollection<EloHidExdApi.MTOUCH_POINT> touchPoints;

        public EloWindowsRawTouchPointsEventArgs(EloHidExdApi.MTOUCH_POINT[] pPointerParam)
        {
            // ReadOnlyCollection wraps the given array rather than copying it. Each callback
            // builds a fresh array, so nothing else changes it afterwards.
            touchPoints = new ReadOnlyCollection<EloHidExdApi.MTOUCH_POINT>(pPointerParam);
        }

        public ReadOnlyCollection<EloHidExdApi.MTOUCH_POINT> TouchPoints { get => touchPoints; }
    }

    public class EloWindowsRawPenPointsEventArgs
    {
        private ReadOnlyCollection<EloHidExdApi.PEN_POINT> penPoints;

        public EloWindowsRawPenPointsEventArgs(EloHidExdApi.PEN_POINT[] pPointerParam)
        {
            penPoints = new ReadOnlyCollection<EloHidExdApi.PEN_POINT>(pPointerParam);
        }

        public ReadOnlyCollection<EloHidExdApi.PEN_POINT> PenPoints { get => penPoints; }
    }

    public class EloEETIRawMultiTouchEventArgs
    {
        private ReadOnlyCollection<EloHidExdApi.MT_CONTACT> contacts;

        public EloEETIRawMultiTouchEventArgs(EloHidExdApi.MT_CONTACT[] contacts)
        {
            // Wraps the array that OnRawPoint builds from the report, so the collection holds
            // exactly NumsOfContacts entries.
            this.contacts = new ReadOnlyCollection<EloHidExdApi.MT_CONTACT>(contacts);
        }

        public ReadOnlyCollection<EloHidExdApi.MT_CONTACT> Contacts { get => contacts; }
    }
}

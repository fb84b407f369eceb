using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Lorvator.Remotes;
using Lorvator.Shared;
using UsbLibrary;

namespace LorleRo
{
	/// <summary>
	/// A null report with disconnected true means the device was removed. A null report with
	/// disconnected false means one arrived. Otherwise report holds received input.
	/// </summary>
	public class HIDEventArgs : EventArgs
	{
		public bool disconnected;
		public InputReport report;
	}
	
	/// <summary>
	/// Back-end for communication with an attached device over USB HID.
	/// Device attachment and removal are tracked through window messages, and
	/// a background thread handles the responses (it must be a background
	/// thread, because reads are blocking in nature, meaning we can't tell how
	/// long it will be before it completes).
	/// </summary>
	internal class LorvatorHIDBase: Control
	{
        /// <summary>
        /// Values are indexes into m_WaitHandles, and WaitAny returns such an index, so the order
        /// must match the array. USBDataRecd is last so the array can be shrunk to drop it while no
        /// read is pending.
        /// </summary>
        private enum WaitHandleIDs 
		{
			MessageQueue = 0,
			USBWriteTimeout = 1,
			USBDataRecd = 2
		}		
		
		private const int LorvatorHIDBootloaderProductID = 0x001;
		private const int RFHostHIDProductID = 0x002;
		private const int RFTabletHIDProductID = 0x003;
		private const int LorvatorUSBVendorID = 0x1EBE;
		private const int MAX_ERRORS = 0x005;
		/// <summary>
		/// Milliseconds. The timer fires once per Start because AutoReset is false.
		/// </summary>
		private const int DEFAULT_USB_RESPONSE_TIMEOUT = 100;

        UsbHidPort _CurrentRFHostHID;
		UsbHidPort _RFHostApplicationHID;
		UsbHidPort _LorvatorCFBootloaderHID; 
		object lockObject = new object();
		
		Boolean _appInitialized;
		Thread workerThread;
		System.Timers.Timer _USBResponseTimer;
		Queue<OutputReport> _outputReportQueue;
		WaitHandle[] m_WaitHandles;
		/// <summary>
		/// Set under lockObject in Close and read by the worker after each wakeup.
		/// </summary>
		protected Boolean _shutdown;
		/// <summary>
		/// While true, writes are queued instead of sent. It is cleared on a timeout with an empty
		/// queue, or on removal.
		/// </summary>
		Boolean _txInProgress;
        //HACK (see comment above Attached).
        private Boolean bAttached = false;

		public event HIDEventHandler HIDEvent;

		public LorvatorHIDBase(LorvatorDevice type, String deviceID, Boolean isBootloader):base() {
			_appInitialized = false;
			_txInProgress = false;
			
			_USBResponseTimer = new System.Timers.Timer(DEFAULT_USB_RESPONSE_TIMEOUT);
			_USBResponseTimer.Elapsed += 
				new System.Timers.ElapsedEventHandler(
					_USBResponseTimer_Elapsed
				);
			_USBResponseTimer.AutoReset = false;
			_outputReportQueue = new Queue<OutputReport>();

			// Only two handles exist at first. The worker adds the pending read's handle as the
			// third slot.
			m_WaitHandles = new WaitHandle[3];
			m_WaitHandles[(int)WaitHandleIDs.MessageQueue] = 
				new AutoResetEvent(false);
            m_WaitHandles[(int)WaitHandleIDs.USBWriteTimeout] =
                new AutoResetEvent(false);
            //HACK? It looks like the existing Host code doesn't account for an
            // attached bootloader, so I'm considering _CurrentRFHostHID to be
            // null.
            _CurrentRFHostHID = null;

			_LorvatorCFBootloaderHID = 
				new UsbLibrary.UsbHidPort(
					LorvatorHIDBootloaderProductID, 
					LorvatorUSBVendorID
				);

            if (type == LorvatorDevice.Host)
            {
				// A given deviceID selects one Host unit. Tablet ports are always created without
				// one.
				if(deviceID!=null){
					_RFHostApplicationHID =
						new UsbLibrary.UsbHidPort(
							RFHostHIDProductID,
							LorvatorUSBVendorID, 
							deviceID
						);
				}else{
					_RFHostApplicationHID =
						new UsbLibrary.UsbHidPort(
							RFHostHIDProductID,
							LorvatorUSBVendorID
						);
				}
            }
            else if (type == LorvatorDevice.Tablet)
            {
                _RFHostApplicationHID =
                    new UsbLibrary.UsbHidPort(
                        RFTabletHIDProductID,
                        LorvatorUSBVendorID
                    );
            }
			
			_LorvatorCFBootloaderHID.OnSpecifiedDeviceArrived +=
				new EventHandler(
					_LorvatorCFBootloaderHID_OnSpecifiedDeviceArrived
				);
			_LorvatorCFBootloaderHID.OnSpecifiedDeviceRemoved +=
				new EventHandler(
					_LorvatorCFBootloaderHID_OnSpecifiedDeviceRemoved
				);
			_RFHostApplicationHID.OnSpecifiedDeviceArrived +=
				new EventHandler(
					_RFHostApplicationHID_OnSpecifiedDeviceArrived
				);
			_RFHostApplicationHID.OnSpecifiedDeviceRemoved +=
				new EventHandler(
					_RFHostApplicationHID_OnSpecifiedDeviceRemoved
				);

			// The window handle must exist before RegisterHandle, because arrival and removal
			// reach the ports through WM_DEVICECHANGE sent to this control.
			CreateControl();
			
			//Obtain window handle
			Int64 hWnd = (Int64)Handle;
			
			try
			{
				//HACK: There is no BootLoader so this will throw an exception
				_LorvatorCFBootloaderHID.RegisterHandle(Handle);
			}
			catch(Exception ex)
			{
				//Fail silently
				Trace.WriteLine("BootLoaderHID.RegisterHandle Failed");
                Trace.WriteLine(ex.ToString());
			}

            //Hack? This mimics the existing Host code - Receiver attachment
            // (normal) will make the Reset() call, while RemoteBoot attachment
            // (bootloader) will skip the Reset() call.  Although this might be
            // a bug in the existing Host code, I'm going to keep it this way to
            // eliminate the possibility that it was done this way to work around
            // specific React functionality (unlikely as React has been able to 
            // undergo numerous changes in the past without this seemingly-needed
            // chunk of code being ported).
            if (_CurrentRFHostHID != null && !isBootloader)
            {
                // Reached only if an arrival handler already ran during the bootloader
                // registration above, since those handlers are the only code that makes
                // _CurrentRFHostHID non-null.
                Reset();
                _CurrentRFHostHID.Dispose();
                _CurrentRFHostHID = null;
            }
			
			try
			{
				// A HIDDeviceException leaves bAttached false and ends the constructor. Other
				// exception types propagate to the caller.
				_RFHostApplicationHID.RegisterHandle(Handle);
			}
			catch (HIDDeviceException e)
			{
                //Fail silently but leave no chance for blithe exceptions...
                Trace.WriteLine("Error connecting to Host");
                Trace.WriteLine(e.ToString());
                Trace.WriteLine(e.Message);
                bAttached = false;
                return;
			}
            //HACK: Regarding attachment - if one is registered, then we will
            // consider Boot Loader as attached, otherwise registering a Host
            // is necessary.  This is a poor implementation as it doesn't allow
            // for one wandering RF to be detected if two RF's are attached (as
            // would be the case if both a Boot Loader and a Host exist), but
            // it matches the existing Host code
            if (_CurrentRFHostHID != null)
            {
                bAttached = true;
                return;
            }
            bAttached = false;
		}

        public void RegisterBootLoader()
        {
            _LorvatorCFBootloaderHID.RegisterHandle(Handle);
            //HACK: bootloader or host registered?
            if (_CurrentRFHostHID != null)
            {
                bAttached = true;
                return;
            }
            bAttached = false;
        }

        public bool IsBootloader
        {
            // True only while the bootloader port is the current device.
            get { return _CurrentRFHostHID == _LorvatorCFBootloaderHID; }
        }

        //HACK: the Host CommunicationsService needs Attached, but Receiver 
        // (really LorvatorHIDBase) has to report true as long as _any_ device is
        //attached for the operation to function as expected, hence the bAttached
        //parameter.
        public Boolean Attached
        {
            get { return bAttached; }
        }

		protected override void WndProc(ref Message m) {
			// Device-change messages go to both ports before base handling. All other messages go
			// only to base.
			if(m.Msg == 0x0219) { // WM_DEVICECHANGE
				ParseMessages(m);
			}
			base.WndProc(ref m);
		}

		protected void ParseMessages(Message m) {
			//Check because they might not be initialized
			if(_LorvatorCFBootloaderHID != null){
				_LorvatorCFBootloaderHID.ParseMessages(m);
			}
			if(_RFHostApplicationHID != null){
				_RFHostApplicationHID.ParseMessages(m);
			}
		}

		//HACK: the Host HID implementation makes the Host extremely unresponsive
		//(even to the hardware mute button) while a background thread is active,
		//so I've increased the priority of this THREAD to Highest to get around
		//the whole warped time-thing.  I don't recommend doing this for real 
		//products, but it works for demo applications.
		public void ThreadProc()
		{
			IAsyncResult ar = null;

			try
			{
				do
				{
					if (_CurrentRFHostHID != null && _CurrentRFHostHID.DeviceReady)
					{
						if (ar == null) // Begin reading input report ?
						{
							// A read is started only when none is pending. Its handle goes in the
							// last slot so WaitAny wakes when data arrives.
							ar = _CurrentRFHostHID.ReadAsync();
							if (ar != null)
							{
								if (m_WaitHandles.Length < (int)WaitHandleIDs.USBDataRecd + 1) 
									Array.Resize<WaitHandle>(ref m_WaitHandles, (int)WaitHandleIDs.USBDataRecd+ 1);
								m_WaitHandles[(int)WaitHandleIDs.USBDataRecd] = ar.AsyncWaitHandle;
							}
							else
							{
								// If no read could be started, the read slot is removed so WaitAny
								// never waits on a stale handle.
								Array.Resize<WaitHandle>(ref m_WaitHandles, (int)WaitHandleIDs.USBDataRecd);
							}
						}
					}
					else
					{
						// With no ready device, a read that already finished is still delivered
						// while its port remains, and any pending read is dropped with its slot.
						if (ar != null && ar.IsCompleted && _CurrentRFHostHID != null)
						{
							// Transfer was completed before we got here
							HandleUSBInputReport(ar);
							ar = null;
						}

						if (m_WaitHandles.Length > (int)WaitHandleIDs.USBDataRecd)
							Array.Resize<WaitHandle>(ref m_WaitHandles, (int)WaitHandleIDs.USBDataRecd);
						ar = null;
					}

					// When several handles are signalled, WaitAny returns the lowest index, so a
					// MessageQueue wakeup is handled first.
					int index = WaitHandle.WaitAny(m_WaitHandles);
					switch ((WaitHandleIDs)index)
					{
						case WaitHandleIDs.USBDataRecd:
						HandleUSBInputReport(ar);
						ar = null;
						break;

						case WaitHandleIDs.USBWriteTimeout:
                            if(_CurrentRFHostHID != null && _CurrentRFHostHID.DeviceReady)
                                Trace.WriteLine(": USB Timeout!");
                            //We need to get back to the queue rather than
                            // hanging indefinitely.
						if (_outputReportQueue.Count > 0)
						{
							// The next queued report is sent on timeout. _txInProgress stays set
							// while reports remain.
							TxHIDReport(_outputReportQueue.Dequeue());
						}
						else
						{
							_txInProgress = false;
						}
						break;

                            //A single wait handle used for anything that 
                            // involves responding to a Check() call.
                            case WaitHandleIDs.MessageQueue:
                            //Just go...
                            break;
						}
					} while (!_shutdown);
                    
                // Cleanup the stinking thread...
                _USBResponseTimer.Stop();
				// This cleanup runs only when the loop exits by seeing _shutdown. An exception in
				// the loop skips it.
				_USBResponseTimer.Dispose();
				_outputReportQueue.Clear();
                if (_CurrentRFHostHID != null)
                {
                    _CurrentRFHostHID.UnregisterHandle();
                    _CurrentRFHostHID.Dispose();
                    _CurrentRFHostHID = null;
                }
			}
            catch (ThreadAbortException ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            catch (Exception ex)
            {
                //It should not be thrown to the main thread, but it ends this
                //worker, so it is traced.
                Trace.WriteLine(ex.ToString());
            }
		}
		
		//Right now, it will anonymously open the console - we might want to change this...
		public Boolean Open(){			
			// With no current device, no worker is started and false is returned, so call this
			// after an arrival.
			if (_CurrentRFHostHID == null) {
				return false;
			}
			
			workerThread = new Thread(new ThreadStart(ThreadProc));
			workerThread.Priority = ThreadPriority.Highest;
			workerThread.IsBackground = true; //Can't have this running when we
			// want to exit, so we have to shut it down manually or close it down.
			workerThread.Start();
	
			return true;
		}
		
		public void Close()
		{
			try
			{
				// Check after setting _shutdown wakes the worker from WaitAny so it sees the flag
				// and runs its cleanup.
				lock (lockObject){
                    //Obtain the mutex, prepare the thread for closing...
					_shutdown = true;

                    //Strongly suspected of causing deadlocks...but simulations
                    //indicate that this is what did NOT work - when the thread
                    // is shut down, the main process dies before this thread has
                    // a chance to unregister USB HID activity, and the takedown
                    // procedure never gets executed.
					Check();
				}
				while (workerThread.ThreadState == System.Threading.ThreadState.Running){
					Thread.Sleep(20);
				}
				workerThread = null;
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Host Close(): " + ex.ToString());
			}
		}

		public void DiscardInBuffer()
		{
		}

		public void DiscardOutBuffer()
		{
		}

		private void HandleUSBInputReport(IAsyncResult result) {
			// Read once: a removal on another thread may clear the current device meanwhile, and
			// then the read's result is dropped.
			UsbHidPort port = _CurrentRFHostHID;
			InputReport ir = port != null ? port.EndRead(result) : null;
			if(ir != null) {
				if(HIDEvent != null){
					HIDEventArgs args = new HIDEventArgs();
					args.report = ir;
					HIDEvent(this, args);
				}
			} else {
				Trace.WriteLine(": Couldn't retrieve input report.");
			}
		}
		
		private void Reset() {
			try {
				// Goes through the normal write path, so it waits behind any transmission in
				// progress.
				byte[] output = new byte[]{0x7A, 0x04};
				Write(output);
			}catch(Exception e){
				Trace.WriteLine(e.ToString());
			}
		}

		public void Write(byte[] buffer) {
			// If report creation fails, this is only traced and the buffer is dropped.
			OutputReport or = _CurrentRFHostHID.CreateOutputReport(UsbLibrary.Report.ReportTypes.Default);
			if(or == null) {
				Trace.WriteLine("Couldn't create output report.");
				return;
			}
			or.Fill(buffer);
			QueueHIDReport(or);
		}
		
		/// <summary>
		/// Copies length bytes starting at start. For example, start 2 and length 3 send buffer[2],
		/// buffer[3] and buffer[4]. It throws if start plus length exceeds buffer.Length.
		/// </summary>
		public void Write(byte[] buffer, int start, int length) {
			int t = 0;
			byte[] tempBuf = new byte[length];
			int tempBufPos = start;
			while(t < length) {
				tempBuf[t++] = buffer[tempBufPos++];
			}
			Write(tempBuf);
		}
		
		void _LorvatorCFBootloaderHID_OnSpecifiedDeviceRemoved(object sender, System.EventArgs e) {
			// Acts only when the bootloader is current, so removing any other device leaves the
			// state untouched.
			if(_CurrentRFHostHID == _LorvatorCFBootloaderHID) {
				//Kill async stuff.
                //Any outstanding USB transmissions should be dropped if the
                //device is removed, so the whole queue is cleared.
                _USBResponseTimer.Stop();
				_outputReportQueue.Clear();
				_txInProgress = false;
				_CurrentRFHostHID = null;
				bAttached = false;
                Trace.WriteLine(": Bootloader HID device removed!");
                      // force the loop to wake up and handle this
					AutoResetEvent e1 = (AutoResetEvent)m_WaitHandles[(int)WaitHandleIDs.MessageQueue];
					// Wakes the worker so it sees the null device and drops the read slot.
					e1.Set();
			}
		}
		
		void _LorvatorCFBootloaderHID_OnSpecifiedDeviceArrived(object sender, System.EventArgs e) {
			if(_CurrentRFHostHID != null) {
				Trace.WriteLine(": Multiple devices attached!");
			}
			//Since we don't have to worry about multiple devices, always assign the last device.
			_CurrentRFHostHID = _LorvatorCFBootloaderHID;
            bAttached = true;
			             //force the loop to wake up and handle this,
					AutoResetEvent e1 = (AutoResetEvent)m_WaitHandles[(int)WaitHandleIDs.MessageQueue];
					e1.Set();
            Trace.WriteLine(": Bootloader HID device attached!");
		}
		
		void _RFHostApplicationHID_OnSpecifiedDeviceRemoved(object sender, System.EventArgs e) {
			if(_CurrentRFHostHID == _RFHostApplicationHID) {
				//HACK: Mimic existing Host code, to clear CurrentRFHostHID at
                //this point...this seems like it should be the only real place
                //to do it, but based on what the Host.cs is showing, it's done
                //_all over the place_ - so who knows...
				//Kill async stuff.
                // Knock off any HID activity and USB timer.  This implicitly
                // unregisters USB HID activity, along with flushing out our
                //buffered packets.
				_USBResponseTimer.Stop();
				_outputReportQueue.Clear();
				_txInProgress = false;
				// Here _CurrentRFHostHID is the same object as _RFHostApplicationHID, so the
				// application port itself is disposed.
				_CurrentRFHostHID.Dispose();
				_CurrentRFHostHID = null;
				bAttached = false;
                Trace.WriteLine(": RFHost HID device removed!");
                      // force the loop to wake up and handle this,
					AutoResetEvent e1 = (AutoResetEvent)m_WaitHandles[(int)WaitHandleIDs.MessageQueue];
					e1.Set();

				// Subscribers get disconnected true with a null report after the device state is
				// cleared.
				HIDEventArgs args = new HIDEventArgs();
				args.report = null;
				args.disconnected = true;
				//call the event handler so that CCSDK can catch it.
				if (HIDEvent != null){
					HIDEvent(this, args);
				}
			}
		}

		void _RFHostApplicationHID_OnSpecifiedDeviceArrived(object sender, System.EventArgs e) {
			if(_CurrentRFHostHID != null) {
				Trace.WriteLine(": Multiple devices attached!");
			}
			//Since we don't have to worry about multiple devices, always assign the last device.
            //We have to assign this to the current Host.
			_CurrentRFHostHID = _RFHostApplicationHID;
			             //force the loop to wake up and handle this,
					AutoResetEvent e1 = (AutoResetEvent)m_WaitHandles[(int)WaitHandleIDs.MessageQueue];
					e1.Set();
            bAttached = true;
			if(HIDEvent!=null){
				HIDEventArgs args = new HIDEventArgs();
				args.report = null;
				args.disconnected = false;
				//call the event handler so that CCSDK can catch it.
				HIDEvent(this, args);
			}
		}

		private void QueueHIDReport( OutputReport @or) {
					
			// While a transmission is in progress, reports wait in FIFO order. Otherwise the
			// report is sent at once on the caller's thread.
			if (_txInProgress) {
				_outputReportQueue.Enqueue(@or);
			} else {
				TxHIDReport(@or);
			}
		}

		private void TxHIDReport(OutputReport @or) {
			_CurrentRFHostHID.SendData(@or);
		}
		
		private void _USBResponseTimer_Elapsed( object sender, System.Timers.ElapsedEventArgs e)
		{
					// Runs on a timer thread and only signals the worker, which does the
					// dequeueing.
					AutoResetEvent e1 = (AutoResetEvent)m_WaitHandles[(int)WaitHandleIDs.USBWriteTimeout];
					e1.Set();	
		}
	
		/// <summary>
		/// Several Set calls before the worker wakes collapse into one wakeup, because the event
		/// auto-resets.
		/// </summary>
		public void Check() {
                          // force the loop to wake up and handle this,
					AutoResetEvent e1 = (AutoResetEvent)m_WaitHandles[(int)WaitHandleIDs.MessageQueue];
					e1.Set();
		}
		
		
	}
}

namespace Lorvator.Remotes
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Text;

    using UsbLibrary;
    using Lorvator.Shared;
    using Lorvator.Remotes.Base;


	/// <summary>
	/// Provides access all the functionality provided by a Lorvator RF Host regardless of the number of Hosts 
    /// that are currently plugged into the computer.
	/// </summary>
    [ClassInterface(ClassInterfaceType.None)]    
    public class HostManager : IHostManager
    {
        private List<IRemoteBase> hosts;

            /* HID Defines */
        private const int RFHostHIDProductID = 2;
        private const int LorvatorUSBVendorID = 0x1EBE;


        /// <summary>
        /// Creates a Host Manager object that can be used to monitor attached Hosts.
        /// </summary>
        public HostManager()
        {
            hosts = new List<IRemoteBase>();
        }


        /// <summary>
        /// Gets the number of RF Hosts that have been detected
        /// <remarks>
        /// Call DetectHosts() to populate hosts in the list
        /// </remarks>
        /// </summary>
        /// <returns>
        /// An int which represents the number of RF Hosts
        /// </returns>
        public int NumHosts
        {
            get { return hosts.Count; }
        }

        /// <summary>
        /// Walks the list rather than indexing it, so an out-of-range or negative index returns
        /// null instead of throwing.
        /// </summary>
        public IRemoteBase this[int index] 
        {
            get 
            { 
                int counter = 0; 
                foreach (IRemoteBase r in hosts) 
                { 
                    if (counter == index) return r; 
                    counter++; 
                } 
                return null; 
            }
        }

        /// <summary>
        /// Adds an RF Host to the list of detected Hosts.
        /// </summary>
        /// <param name="lorvatorBase"></param>
        public void Add(IRemoteBase lorvatorBase)
        {
            hosts.Add(lorvatorBase);
        }

        /// <summary>
        /// Removes an RF Host from the list of detected Hosts.
        /// </summary>
        /// <param name="lorvatorBase"></param>
        public void Remove(IRemoteBase lorvatorBase)
        {
            hosts.Remove(lorvatorBase);
        }



        /// <summary>
        /// Sets the filter rate on every RF Host in the list.
        /// </summary>
        /// <param name="filterRate">
        /// The filter rate passed on to each RF Host.
        /// </param>
        public int FilterRate
        {
            // Write-only: the value is pushed to every host in the list, open or not, and is not
            // remembered for hosts detected later.
            set
            {
                foreach (IRemoteBase r in hosts)
                {
                    r.FilterRate = value;
                }
            }
        }

        /// <summary>
        /// Clears the transmit buffer in the RF Host if it is open.
        /// </summary>
        public void ClearTxBuffer()
        {
            foreach (IRemoteBase r in hosts)
            {
                // Hosts that are closed are skipped silently, so the call has no effect until a
                // host is opened.
                if (r.IsOpen) r.ClearTxBuffer();
            }
         }

        /// <summary>
        /// Puts the Lorvator RF Host into Tablet mode given a specific tabletID.  When 
		/// tablet mode is in effect, the RF Host will only listen to keypress events from 
		/// the specified tablet.  The RF Host will, however, still receive login events from 
		/// all remotes.  Use SetTabletMode(TabletMode) to set the host into normal mode where 
		/// the host will listen to all keypress events as well as login events.
        /// <remarks>
		/// The RF Host MUST be open before this function is called, otherwise it will have no effect.
	    /// This function should be called only if you are using the mh3xx tablets.
        /// </remarks>
        /// </summary>
		/// <param name="mode">
		/// The mode to set the RF Host into.  Normal mode means the RF Host will listen to all 
		/// keypress and login events.  Tablet mode means the RF Host will listen to all login events 
		/// and only keypress events from the specified tabletID
		/// </param>
        /// <param name="tabletID">
		/// Valid <b>values</b>:
		/// <list type="bullet">
        /// <item>Any byte value within the limits of a byte.  Only the lower nybble will be used.</item>
		/// </list>
        /// </param>
        public void SetTabletMode(TabletMode mode, int tabletID)
        {
            foreach (IRemoteBase r in hosts)
            {
                if (r.IsOpen) r.SetTabletMode(mode, tabletID);
            }
        }

        /// <summary>
        /// Sets the follow graph type along with however many items that will be shown.
        /// <remarks>
        /// The follow graph only displays 5 items at a time and can be scrolled through
        /// with the up and down menu keys and tabs through the two following defined menu modes:
        /// <list type="table">
        /// <item>
        /// <term>Qwiz Menu</term>            
        /// <description>tabs between the different quizzes that are loaded</description>
        /// </item>
        /// <item>
        /// <term>Session Menu</term>            
        /// <description>tabs between who is and who is not in the current session</description>
        /// </item>
        /// </list>
        /// </remarks>
        /// </summary>
        /// <param name="type">
        /// <b>Values</b>
        /// <list type="bullet">
        /// <item>QWIZMENU - shows a list of questions loaded in curretn quiz (or if the quiz is over, last quiz played)</item>
        /// <item>SESSIONMENU - shows a list of players that are currently logged in for the current session</item>
        /// </list>
        /// </param>
        /// <param name="numItems">the total number of items in the list so that the correct number of scrolls can be shown</param>
        public void SetTabletList(ListType type, int numItems)
        {
            foreach (IRemoteBase r in hosts)
            {
                if (r.IsOpen) r.MenuShowList(type, numItems);
            }
        }

        /// <summary>
        /// Clears the follow graph display.
        /// </summary>
        public void ClearTabletList()
        {
            foreach (IRemoteBase r in hosts)
            {
                if (r.IsOpen) r.MenuClearList();
            }
        }

        /// <summary>
        /// Detects the RF Hosts and returns them as an array.
        /// </summary>
        /// <returns>
        /// A list of all RF Hosts that have been found.
        /// </returns>
        public IRemoteBase[] GetHosts()
        {
            // This rescans and replaces the managed list, closing and disposing every host found
            // before; earlier arrays from this method hold disposed objects.
            List<IRemoteBase> hosts = DetectHosts();
            IRemoteBase[] arr = new IRemoteBase[hosts.Count];
            int i = 0;

            foreach (IRemoteBase h in hosts)
            {
                // Copies the detected list into a new array; the array is not kept in step with
                // later Add or Remove calls.
                arr[i++] = h;
            }

            return arr;
        }


        
        /// <summary>
        /// Scan the serial ports and the USB HID devices for any and all Lorvator RF Hosts.
        /// Previously detected hosts are closed and disposed.
        /// </summary>
        /// <returns>
        /// The list of RF Hosts that were physically detected.
        /// </returns>
        public List<IRemoteBase> DetectHosts()
        {
            // Each old host is closed and disposed before the list is replaced, so no serial port
            // or HID handle stays held across a rescan.
            if (hosts != null)
            {
                foreach (object o in hosts)
                {
					if (o is RemoteBase)
					{
						(o as RemoteBase).Close();
						(o as RemoteBase).Dispose();
					}
					if (o is HIDRemoteBase)
					{
						(o as HIDRemoteBase).Close();
						(o as HIDRemoteBase).Dispose();
					}
                }
                // Forces collection so that released port and device handles are finalized before
                // the same ports are opened again below.
                System.GC.Collect();
            }
 
            hosts = new List<IRemoteBase>();
            StringBuilder strBuffer = new StringBuilder("");
            uint nIndex = 0;
            int result = 0;

            while (true)
            {
                result = DeviceInfo.EnumerateDevices(nIndex, "ports", strBuffer);
                // The index is advanced before the result is checked, so every call asks for the
                // next device in order until the enumerator reports the end.
                nIndex++; //loops through devices linearly   

                // A result of -2 ends the scan normally; -1 is an error and also ends it, so
                // devices after a failing entry are not examined.
                if (result == -2) // no more devices to check
                {
                    break;
                }

                if (result == -1) //This is an error you should examine the string and troubleshoot
                {
                    break;
                }
                // Only port names beginning with "Lorvator" count; the COM name is taken from
                // between the first "(" and the first ")" of that name.
                if (strBuffer.ToString().StartsWith("Lorvator"))
                {
                    string comPort = strBuffer.ToString();
                    int start = comPort.IndexOf("(");
                    int end = comPort.IndexOf(")");
                    // If the name has no parentheses, IndexOf returns -1 and Substring throws,
                    // aborting the whole scan.
                    String com = comPort.Substring(start + 1, end - (start + 1));
                    RemoteBase lorvatorBase = new RemoteBase(com);
                    // Each host is opened only long enough to read its ID, then closed; callers
                    // must open it again before sending commands, since most methods here skip
                    // closed hosts.
                    lorvatorBase.Open();
                    lorvatorBase.GetHostID();
                    lorvatorBase.Close();
                    hosts.Add(lorvatorBase);

                }
            }
            // HID hosts are probed after serial ones, so serial hosts always come first in the
            // returned list.
            List<HIDRemoteBase> list = FindHIDDevices();
            foreach (HIDRemoteBase lorvatorBase in list)
            {
                lorvatorBase.Open();
                lorvatorBase.GetHostID();
                lorvatorBase.Close();
                hosts.Add(lorvatorBase);
            }
            return hosts;
        }
        /// <summary>
        /// Builds one HIDRemoteBase per device path matching the vendor and product ID; the devices
        /// are not opened here.
        /// </summary>
        public static List<HIDRemoteBase> FindHIDDevices()
        {
            List<HIDRemoteBase> hosts = new List<HIDRemoteBase>();
            List<String> list = HIDDevice.FindDevices(LorvatorUSBVendorID, RFHostHIDProductID);
            foreach (String path in list)
            {

                HIDRemoteBase lorvatorBase = new HIDRemoteBase(path);
                hosts.Add(lorvatorBase);
            }

            return hosts;
        }

        /// <summary>
        /// Clear the receive buffer in the RF Host if it is open.
        /// </summary>
        public void ClearRxBuffer()
        {
            foreach (IRemoteBase r in hosts)
            {
                if (r.IsOpen) r.ClearRxBuffer();
            }
        }

        /// <summary>
        /// Forcibly lose connection to a specified keypad by rf host.
        /// <remarks>
        /// This function will work if the RF Host is open.  Use this function to cause a remote to spontaneously
        /// log out in the event that a student is trying to do an answer check.
        /// </remarks>
        /// <param name="remoteID">
        /// Valid <b>values</b>:
        /// <list type="bullet">
        /// <item>Any short value within the limits of a short</item>
        /// </list>
        /// </param>
        /// </summary>
        public void KillRemote(short remoteID)
        {
            foreach (IRemoteBase r in hosts)
            {
                if (r.IsOpen) r.KillRemote(remoteID);
            }
        }

        /// <summary>
        /// Turns off LCDs in RF Hosts
        /// </summary>
        public void Idle()
        {
            foreach (IRemoteBase r in hosts)
            {
                if (r.IsOpen) r.Idle();
            }
        }

        
        /// <summary>
        /// Close all RF Hosts managed by this object.
        /// </summary>
        public void Close()
        {
            foreach (IRemoteBase r in hosts)
            {
                // Unlike the other commands, Close is called on every host, open or not.
                r.Close();
            }
        }

        /// <summary>
        /// Tell the RF Host a new question is beginning
        /// </summary>
        /// <remarks>
        /// Once you have called this function, you must wait for the RefreshEvent to determine when the RF Host in question has
		/// actually processed the command.  The RemoteType.REFRESH remote will be active as soon as the RF Host has processed the
		/// command.
		/// <para>
		/// By default the current mode is set to normal.  In normal mode the RF Host will listen for login events from 
		/// any remote and will process keypress and answer data only from remotes that have performed a login and have
		/// not logged out.  Once the mode has been set to display mode, the RF Host will ONLY listen for keypress events 
		/// from remotes.  It will not listen for login events and it will not process an answer event.
		/// </para>
		/// <para>
		/// The main use of display mode is for the 
		/// software to become aware of which remotes are being used and subsequently to put the appropriate remotes into a test 
		/// sequence by calling the TestIndividual method on all remotes that have been seen by the host.  Once this is done the 
		/// last time, the RF Host should be set back into normal mode via calling Question.
		/// </para>
		/// </remarks>
        /// <param name="questionNumber">
        /// The question number   
        /// <list type="bullet">
        /// <item>minimum value of zero</item>
        /// </list>
        /// </param>
        /// <param name="type">
        /// The question type
        /// Valid <b>values</b> are:
        /// <list type="bullet">
		/// <item>Normal</item>
		/// <item>TrueFalse</item>
		/// <item>Numeric</item>
		/// <item>Multiple</item>
        /// <item>YesNo</item>
        /// <item>Numeric8Nybble</item>
        /// <item>NumericVar</item>
        /// <item>QuestionType.Generic type is also accepted for generic response types, that type is deprecated.</item>
        /// </list>
        /// </param>
        /// <param name="storage">
        /// The storage array to use to get expected length of the generic response objects
        /// </param>
        public void Question(int questionNumber, QuestionType type, Storage storage)
        {
            foreach (IRemoteBase r in hosts)
            {
                // Only open hosts receive the question; a host closed at this point misses it and
                // will not raise its refresh event.
                if (r.IsOpen) r.Question(questionNumber, type, storage);
            }
        }
    }
}

/*
 * Drives a base unit over a HID port. The public methods build fixed command frames, with
 * multi-byte fields sent high byte first, and write them through hidPort; replies come back on
 * hidPort_HIDEvent, which picks a Receive* parser by the command byte at Buffer[2]. Parsers turn
 * each report into a RemoteEventArgs and push it, under a lock on the queue, onto the instructor,
 * participant or hardware queue; the three thread-pool timers started by Open drain those queues
 * and raise RemoteEvent or HardwareEvent. Request/response calls such as GetHostID, GetLastSession
 * and the bootloader steps reset the static mre, write, and block until a parser sets it or a
 * timeout passes. Long answers split across several reports are put back together per remote ID in
 * partialAnswers and partialTestAnswers, and each chunk is acknowledged back to the base.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using UsbLibrary;
using LorleRo;
using Lorvator.Remotes.Bootloader;
using Lorvator.Shared;

namespace Lorvator.Remotes.Base
{
	/// <summary>
	/// Exposed to COM with no generated class interface, with events sourced through IRemoteEvents.
	/// Every instance shares the static mre, so a reply handled by one instance can release a wait
	/// started in another.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("2EC38351-5F10-4bbc-B4B3-107A218DA2E6")]
	[ComSourceInterfaces(typeof(IRemoteEvents))]
	public class HIDRemoteBase : IRemoteBase, IRemoteBase3, IBootloader, IDisposable
	{
		/// <summary>
		/// Null until Open finds an attached device, and null again after Close; nearly every
		/// sender checks it and Attached before writing, and returns silently otherwise.
		/// </summary>
		private LorleRo.LorvatorHIDBase hidPort;
		/// <summary>
		/// Static, so every instance shares this one signal. Each waiting method resets it before
		/// writing its request, so only a reply handled after the write can release the wait.
		/// RxNetworkSession, RxNetworkLastHostSession, RxNetworkRestorePreviousSession and
		/// ReceiveFirmware are the handlers that set it.
		/// </summary>
		public static ManualResetEvent mre = new ManualResetEvent(false);
		/// <summary>
		/// Copied from the latest status report by ReceiveStatus, and exposed through Channel,
		/// ClearChannel and OtherHost; they stay 0 until such a report arrives.
		/// </summary>
		private byte channel, cca, otherHost;
		/// <summary>
		/// Set by ConfigureSession and cleared by Close. On a reconnect it is compared with the
		/// base's stored last session to decide whether RestoreLastSession is sent.
		/// </summary>
		private ISessionInfo lastSessionInfo;
		/// <summary>
		/// Replaced by a new object on each status report, so readers holding the old reference do
		/// not see later updates; null until the first report arrives.
		/// </summary>
		private BaseStatus status;
		/// <summary>
		/// Window in milliseconds for dropping repeated instructor key presses in ReceiveQuestion.
		/// The constructors set 0 and the FilterRate setter ignores its value, so it stays 0 in
		/// this class.
		/// </summary>
		private int filterRate;
		/// <summary>
		/// Last instructor key press that was queued; ReceiveQuestion compares each new press
		/// against it for the repeat filter.
		/// </summary>
		private TeacherResponse lastResponse;
		/// <summary>
		/// Firmware version parsed from the status report. It is 0 until then, which counts as
		/// below 1.1 for the adjustments in SendDataQuestionTextInfo and SendDataQuestionTextData.
		/// </summary>
		private float version;
		private bool isOpen;
		private LorvatorDevice deviceType;
		/// <summary>
		/// Filled by RxNetworkLastHostSession and read by GetLastSession once its wait ends;
		/// GetLastSession sets it to null first, so a timeout yields null.
		/// </summary>
		private SessionInfo recoveredSession;
		/// <summary>
		/// Chunks of a long answer received so far, keyed by remote ID. The stored RemoteAnswer's
		/// TimeStamp holds the startByte of its last accepted chunk, not a time, and
		/// ReceiveLongAnswer compares against it to reject repeats.
		/// </summary>
		private Dictionary<short, RemoteAnswer> partialAnswers;
		/// <summary>
		/// Partly received long test answers, keyed by remote ID; the stored TestEventArgs uses
		/// ActivityID to hold the last accepted startByte instead of the activity.
		/// </summary>
		private Dictionary<short, TestEventArgs> partialTestAnswers;
		private string deviceID;
		private bool isBootLoader;
		/// <summary>
		/// Written by RxNetworkSession from the base's reply and returned by GetHostID; the
		/// SessionID property also reads and writes it directly.
		/// </summary>
		private int sessionID;
		/// <summary>
		/// Backing delegate for RemoteEvent; OnRemoteEvent calls it from the instructor and
		/// participant timer callbacks.
		/// </summary>
		private RemoteEventHandler f;
		/// <summary>
		/// Backing delegate for HardwareEvent; OnHardwareEvent calls it from the hardware timer
		/// callback.
		/// </summary>
		private RemoteEventHandler g;
		/// <summary>
		/// Parsers on the HID event thread enqueue under lock(queue), and the matching timer
		/// callback holds the same monitor while it raises events, so an enqueue waits until
		/// subscribers of the current batch return.
		/// </summary>
		private Queue<RemoteEventArgs> instructorQueue, participantQueue, hardwareQueue;
		private System.Threading.Timer instructorTimer, participantTimer, hardwareTimer;
		/// <summary>
		/// Set by Question after its write succeeds and cleared by ReceiveQuestion, which drops the
		/// one question report that arrives while it is set.
		/// </summary>
		private bool AskedQuestion;
		
		public BaseStatus Status { get { return status; } }
		public byte Channel { get { return channel; } }
		public byte ClearChannel { get { return cca; } }
		public byte OtherHost { get { return otherHost; } }

        /// <summary>
        /// Code-page name resolved with Encoding.GetEncoding each time question text is encoded, a
        /// text login ID is decoded or an answer is turned into a string. GetAnswerString also
        /// checks whether the name contains "8859-5" when it reads high answer bytes.
        /// </summary>
        private string encoding = "iso-8859-1";

		/// <summary>
		/// Host device in normal mode; nothing touches the hardware until Open.
		/// </summary>
		public HIDRemoteBase()
		{
			filterRate = 0;
			instructorQueue = new Queue<RemoteEventArgs>();
			participantQueue = new Queue<RemoteEventArgs>();
			hardwareQueue = new Queue<RemoteEventArgs>();
			version = 0.0f;
			isOpen = false;
			deviceType = LorvatorDevice.Host;
			isBootLoader = false;
			lastResponse = null;
			partialAnswers = new Dictionary<short, RemoteAnswer>();
			partialTestAnswers = new Dictionary<short, TestEventArgs>();
		}

		/// <summary>
		/// Opens the given device type in bootloader mode, so Open skips its status request.
		/// </summary>
		public HIDRemoteBase( LorvatorDevice type )
		{
			filterRate = 0;
			instructorQueue = new Queue<RemoteEventArgs>();
			participantQueue = new Queue<RemoteEventArgs>();
			hardwareQueue = new Queue<RemoteEventArgs>();
			version = 0.0f;
			isOpen = false;
			deviceType = type;
			isBootLoader = true;
		}

		/// <summary>
		/// Same set-up as the default constructor, plus DeviceID, which Open passes to the
		/// LorvatorHIDBase constructor.
		/// </summary>
		public HIDRemoteBase( string DeviceID )
		{
			filterRate = 0;
			instructorQueue = new Queue<RemoteEventArgs>();
			participantQueue = new Queue<RemoteEventArgs>();
			hardwareQueue = new Queue<RemoteEventArgs>();
			version = 0.0f;
			isOpen = false;
			deviceType = LorvatorDevice.Host;
			isBootLoader = false;
			lastResponse = null;
			partialAnswers = new Dictionary<short, RemoteAnswer>();
			partialTestAnswers = new Dictionary<short, TestEventArgs>();
			deviceID = DeviceID;
		}

		/// <summary>
		/// Closes only when a port exists; after Close or a failed Open hidPort is null and this
		/// does nothing.
		/// </summary>
		public void Dispose()
		{
			if( hidPort != null )
				Close();
		}

		public override string ToString()
		{
			return "Lorvator HID Host";
		}
        
		public float Version { get { return version; } }

        /// <summary>
        /// Write-only. The name is resolved only when used, so an unknown name throws at that point
        /// inside the sender's or parser's try and is traced or dropped there.
        /// </summary>
        public string TextEncoding
        {
            set { encoding = value; }
        }
        /// <summary>
        /// Creates the port and, when no device is attached, disposes it and returns false without
        /// starting anything. Otherwise it hooks hidPort_HIDEvent and starts the three drain timers
        /// (instructor every 200 ms, participant every 100 ms, hardware every 500 ms) before
        /// opening the port. In normal mode a successful open also sends GetStatus; its reply
        /// arrives later through ReceiveStatus as a Status event, so Status and Version are not yet
        /// filled when Open returns.
        /// </summary>
        public bool Open()
        {
            hidPort = new LorleRo.LorvatorHIDBase(deviceType, deviceID, isBootLoader);
            if (!hidPort.Attached)
            {
                hidPort.Dispose();
                hidPort = null;
                return false;
            }
            hidPort.HIDEvent += new LorleRo.HIDEventHandler(hidPort_HIDEvent);
            instructorTimer = new System.Threading.Timer(new TimerCallback(OnInstructorTimer), this, 200, 200);
            participantTimer = new System.Threading.Timer(new TimerCallback(OnParticipantTimer), this, 100, 100);
            hardwareTimer = new System.Threading.Timer(new TimerCallback(OnHardwareTimer), this, 500, 500);
            isOpen = hidPort.Open();
            if (isOpen && !isBootLoader)
                GetStatus();
            return isOpen;
        }
        /// <summary>
        /// The argument is ignored.
        /// </summary>
        public bool Open(string s)
        {
            return Open();
        }

        /// <summary>
        /// Clearing lastSessionInfo means a later connect notification will not try to restore a
        /// session until ConfigureSession runs again.
        /// </summary>
        public void Close()
        {
            if (hidPort != null)
            {
                hidPort.Close();
                hidPort.Dispose();
                hidPort = null;
            }
            isOpen = false;
            lastSessionInfo = null;
        }

		/// <summary>
		/// Sends the session command with a zero-filled payload and waits up to 5 s for
		/// RxNetworkSession to store the base's 24-bit session ID and set mre. The wait result is
		/// not checked, so on a timeout this returns whatever sessionID held before; only an
		/// exception gives 0.
		/// </summary>
		public int GetHostID()
		{
			try
			{
				if( !IsOpen )
					hidPort.Open();
				hidPort.DiscardInBuffer();
				hidPort.DiscardOutBuffer();
				//[0]-CMD_NETWORK = 0x6e
				//[1]-CMD_NETWORK_SESSION = 0x00
				//[2-6]-Padding
				byte[] cmd = new byte[7]{ 0x6e, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
				// Reset comes before Write: if it came after, a reply handled between the two
				// calls would be wiped and the wait would run to its full timeout.
				mre.Reset();
				hidPort.Write( cmd, 0, cmd.Length );
				//timeout is 5 seconds
				mre.WaitOne(5000, false);

			}
			catch( Exception ex )
			{
				Trace.WriteLine( ex.ToString() );
				return 0;
			}

			return sessionID;
		}

		public void EngineerTest()
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//[0]-CMD_TEST			=0x65	//Test server
				//[1]-CMD_ENGINEER_TEST	=0x00	//Test flash/beep handheld
				byte[] cmd = new byte[2]{ 0x65, 0x00 };

				hidPort.Write( cmd );
			}
			catch( Exception ex )
			{
				Trace.WriteLine( ex.ToString() );
			}
		}

		/// <summary>
		/// -1 and -2 are sentinels, for all remotes and for clearing the cache; any other ID goes
		/// out high byte first. The sentinel bytes FF FF and FF FE are also what the general branch
		/// would produce, since -1 and -2 as shorts are 0xFFFF and 0xFFFE.
		/// </summary>
		public void KillRemote( short remote )
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//[0]-CMD_KILL	=0x6B
				//[1-2]-short for remote keypad id to kill (hiByte, loByte)
				byte[] cmd = new byte[3]{ 0x6b, 0x00, 0x00 };
				if( remote == -1 )
				{  //kill all
					cmd[1] = 255;
					cmd[2] = 255;
				}
				else if( remote == -2 )
				{  //clear cache
					cmd[1] = 255;
					cmd[2] = 254;
				}
				else
				{  //Just need to kill a single keypad
					// On a little-endian machine BitConverter gives the low byte first, which
					// every [1]-then-[0] swap in this class relies on: ID 0x0102 yields [02, 01]
					// and is sent as 01 02.
					byte[] data = BitConverter.GetBytes( remote );
					cmd[1] = data[1];
					cmd[2] = data[0];
				}

				hidPort.Write( cmd );
			}
			catch( Exception ex )
			{
				Trace.WriteLine( ex.ToString() );
			}
		}

		/// <summary>
		/// The temporary ID goes out high byte first in bytes 2–3; the reply to a login request
		/// arrives later through ReceiveNetwork.
		/// </summary>
		public void RequestUserLogin( short tempID )
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//[0]-CMD_NETWORK			=0x6E
				//[1]-CMD_BASE_LOGIN		=0x15
				//[2-3]-TempID from LogIin
				byte[] cmd = new byte[]{ 0x6e, 0x15, 0x00, 0x00 };
				byte[] temp = BitConverter.GetBytes( tempID );
				cmd[2] = temp[1];
				cmd[3] = temp[0];

				hidPort.Write( cmd );
			}
			catch( Exception ex )
			{
				Trace.WriteLine( ex.ToString() );
			}
		}

		/// <summary>
		/// Only sends the request; ReceiveStatus parses the reply on the HID event thread and
		/// queues a Status event.
		/// </summary>
		public void GetStatus()
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//[0]-CMD_GET_STATUS=0x73	//Base unit current status
				byte[] cmd = new byte[]{ 0x73 };
				hidPort.Write( cmd );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		public void Toggle() { }

		public void ClearTxBuffer()
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try { hidPort.DiscardOutBuffer(); } catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		public void ClearRxBuffer()
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try { hidPort.DiscardInBuffer(); } catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		/// <summary>
		/// Sends help code 0x02 for one remote, ID high byte first; AcknowledgeAllHelp sends code
		/// 0x04 with ID 0.
		/// </summary>
		public void AcknowledgeHelp( short remote )
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//[0]-CMD_DATA =0x68 //Help
				//[1-2]- Remote ID
				//[3]-  RemoteHelpByte = RemoteHelpBiteMask.SoftwareClearHelp
				byte[] cmd = new byte[]{ 0x68, 0x00, 0x00, 0x02 };
				byte[] data = BitConverter.GetBytes( remote );
				cmd[1] = data[1];
				cmd[2] = data[0];

				hidPort.Write( cmd );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		public void AcknowledgeAllHelp()
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//[0]-CMD_DATA =0x68 //Help
				//[1-2]- Remote ID (0x00)
				//[3]-  RemoteHelpByte = RemoteHelpBiteMask.InstructorClearAll
				byte[] cmd = new byte[]{ 0x68, 0x00, 0x00, 0x04 };
				hidPort.Write( cmd );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		/// <summary>
		/// Starts a fresh session. Both chunk dictionaries are replaced, so no half-built long
		/// answer carries over, and the session is kept in lastSessionInfo for the reconnect check
		/// in hidPort_HIDEvent. The trailing one-second sleep blocks the caller; no reply is
		/// awaited.
		/// </summary>
		public void ConfigureSession( int sessionID, SessionType sessionType, int classSize )
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				partialAnswers = new Dictionary<short, RemoteAnswer>();
				partialTestAnswers = new Dictionary<short, TestEventArgs>();
				lastSessionInfo = new SessionInfo();
				lastSessionInfo.SessionID = sessionID;
				// The class size goes through GetClassSizeFlag, so 100 students becomes 0x01; byte
				// 6 is later overwritten with this flag, replacing the 0x02 placeholder.
				lastSessionInfo.SessionSize = (SessionSize)GetClassSizeFlag( classSize );
				lastSessionInfo.SessionType = sessionType;
				//[0]-CMD_HID_NETWORK=0x6E	//Network Command
				//[1]-CMD_NETWORK_SESSION=0x00	//Command Session ID
				// [2-4] - Session ID - Host will generate and keep track
				byte[] cmd = new byte[]
				{
					0x6e,   // CMD_NETWORK
					0x00,   // 0x00 == CMD_NETWORK_SESSION
					0x00,   // session ID, high byte
					0x00,   // session ID, middle byte
					0x00,   // session ID, low byte
					0x00,   // session type
					0x02    // class size
				};
				// Only the low 24 bits of the ID are sent, high byte first: 0x012345 goes out as
				// 01 23 45 and any higher bits are dropped.
				byte[] data = BitConverter.GetBytes( sessionID );
				// The cast to byte keeps only the enum's low byte, which type[0] then carries into
				// byte 5.
				byte[] type = BitConverter.GetBytes( (short)(byte)sessionType );
				cmd[2] = data[2];
				cmd[3] = data[1];
				cmd[4] = data[0];
				cmd[5] = type[0];
				cmd[6] = (byte)lastSessionInfo.SessionSize;

				hidPort.Write( cmd, 0, cmd.Length );
				//Wait for the base to finish creating the session.
				System.Threading.Thread.Sleep( 1000 );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		public void AcceptLogin( int remoteUID, short tempID, short remoteID )
		{
			AcceptLogin( remoteUID, tempID, remoteID, AnswerStatus.None );
		}

		/// <summary>
		/// Frame: temporary ID and remote ID, each high byte first, then remoteUID's low 24 bits
		/// masked out byte by byte (0x123456 gives 12 34 56), then the answer status. After the
		/// write, any half-built long test answer stored under remoteID is removed, so a later
		/// chunk sequence for that ID starts with no entry.
		/// </summary>
		public void AcceptLogin( int remoteUID, short tempID, short remoteID, AnswerStatus status )
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//[0]-CMD_NETWORK			=0x6E
				//[1]-CMD_BASE_LOGIN_ACCEPT	=0x17
				//[2-3]-TempID				=//remote creates andkeeps track of this
				//[4-5]-Remote ID			=//Host creates&keeps track
				//[6-8]-RF Unique ID		=//Host creates based on session - 3byte int
				//[9]-					=Answer Status
				byte[] cmd = new byte[]{ 0x6e, 0x17, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
				byte[] temp = BitConverter.GetBytes( tempID );
				byte[] rid = BitConverter.GetBytes( remoteID );
				cmd[2] = temp[1];
				cmd[3] = temp[0];
				cmd[4] = rid[1];
				cmd[5] = rid[0];
				cmd[6] = (byte)((remoteUID & 0xFF0000) >> 0x10);
				cmd[7] = (byte)((remoteUID & 0x00FF00) >> 0x08);
				cmd[8] = (byte)((remoteUID & 0x0000FF) >> 0x00);
				cmd[9] = (byte)status;

				hidPort.Write( cmd, 0, cmd.Length );
				if( partialTestAnswers != null )
				{
					if( partialTestAnswers.ContainsKey( remoteID ) )
						partialTestAnswers.Remove( remoteID );
				}
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		/// <summary>
		/// Takes the UID's low 24 bits through BitConverter indices 2, 1, 0 rather than masks; on a
		/// little-endian machine the bytes match those AcceptLogin sends.
		/// </summary>
		public void DenyLogin( int remoteUID, short tempID, DenyReason reason )
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//[0]-CMD_NETWORK			=0x6E
				//[1]-CMD_BASE_LOGIN_DENY	=0x18
				//[2-3]-TempID						=//remote creates andkeeps track of this
				//[4]-login deny reason
				//[5-7]-RF Unique ID
				byte[] cmd = new byte[]{ 0x6e, 0x18, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
				byte[] temp = BitConverter.GetBytes( tempID );
				cmd[2] = temp[1];
				cmd[3] = temp[0];
				cmd[4] = (byte)reason;
				byte[] tuid = BitConverter.GetBytes( remoteUID );
				cmd[5] = tuid[2];
				cmd[6] = tuid[1];
				cmd[7] = tuid[0];

				hidPort.Write( cmd );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		public void DisableMenu( RemoteMenu menu )
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//[0]-CMD_NETWORK			=0x6E
				//[1]-CMD_HELP			=0x02
				//[2]-Enable Menus		=0x01=CMD_MENU_ENABLE, 0x02=CMD_MENU_DISABLE
				//[3]-Menu specified		= MENU RemoteMenu.None(0x00) RemoteMenu.Teacher(0x01) RemoteMenu.Help(0x02) RemoteMenu.Both(0x03)
				byte[] cmd = new byte[]{ 0x6e, 0x02, 0x01, 0x00 };
				cmd[3] = (byte)menu;

				hidPort.Write( cmd );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		/// <summary>
		/// Sends only the low byte of number, so question 300 goes out as 0x2C. A successful write
		/// sets AskedQuestion, which makes ReceiveQuestion drop the next question report. When a
		/// port exists, partialAnswers is cleared afterwards even if the write threw, so chunks of
		/// a long answer to the previous question are discarded; the early return for a missing
		/// port skips the clear.
		/// </summary>
		public void Question( int number, QuestionType type, Storage storage )
		{
			try
			{
				if( hidPort == null || !hidPort.Attached )
					return;
				try
				{
					//[0]-CMD_QUESTION   =0x75  //Question Command
					//[1]-Quesiton Number
					//[2]-Quesiton Type
					//[3]- Storage
					byte[] cmd = new byte[4] { 0x75, 0x00, 0x00, 0x00 };
					byte[] t = BitConverter.GetBytes( number );
					cmd[1] = t[0];
					cmd[2] = (byte)type;
					cmd[3] = (byte)storage;
					hidPort.Write( cmd );
					AskedQuestion = true;
				}
				catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
			if( partialAnswers != null )
				partialAnswers.Clear();
		}

		/// <summary>
		/// ReceiveQuestion calls this with remote 0 for every instructor key report.
		/// </summary>
		public void Flash( short remote )
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//[0]-CMD_REMOTE	=0x66	//Remote Command
				//[1-2]-short int to flash
				byte[] cmd = new byte[] { 0x66, 0x00, 0x00 };
				byte[] temp = BitConverter.GetBytes( remote );
				cmd[1] = temp[1];
				cmd[2] = temp[0];

				hidPort.Write( cmd );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		/// <summary>
		/// The command byte itself carries the verdict: 0x67 when correct, 0x72 otherwise; the
		/// remote ID follows high byte first.
		/// </summary>
		public void SendFeedback( short remote, bool correct )
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//[0]-CMD_FEEDBACK =0x67 /0x72 //Feedback
				//[1-2]-short int remote keypad id (hiByte, loByte)
				byte[] cmd = new byte[] { 0x67, 0x00, 0x00 };
				if( !correct )
					cmd[0] = 0x72;
				byte[] temp = BitConverter.GetBytes( remote );
				cmd[1] = temp[1];
				cmd[2] = temp[0];

				hidPort.Write( cmd );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

        public void SendLongAnswerFeedback(short remoteNumber, TestFeedback feedback)
        {
            SendLongAnswerFeedback(remoteNumber, (byte)0x00, feedback);
        }

        /// <summary>
        /// Acknowledges a long-answer chunk: ReceiveLongAnswer calls this with the chunk's
        /// startByte after storing or rejecting it. Only the first 5 of the 12 allocated bytes are
        /// written.
        /// </summary>
        public void SendLongAnswerFeedback(short remoteNumber, byte startByte, TestFeedback feedback)
        {
            if (hidPort == null || !hidPort.Attached)
                return;
            try
            {
                int ptr = 0;

                byte[] cmd = new byte[12];

                //NC_TEST_LONG_ANSWER_FEEDBACK=0x61
                //NC_HID_REMOTE_ID=0x00,
                //NC_HID_REMOTE_ID=0x00,
                //0x00 (startByte),
                //TestFeedback Received.
                cmd[ptr++] = 0x61;

                byte[] bytes = System.BitConverter.GetBytes(remoteNumber);
                cmd[ptr++] = bytes[1];
                cmd[ptr++] = bytes[0];

                cmd[ptr++] = startByte;
                cmd[ptr++] = (byte)feedback;
                hidPort.Write(cmd, 0, ptr);
            }
            catch (Exception ex) { Trace.WriteLine(ex.ToString()); }
        }

        /// <summary>
        /// Pending input is discarded before the single-byte command is written.
        /// </summary>
        public void Idle()
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//cmd[0]-CMD_IDLE	=0x69	//Put remote handhelds into sleep mode
				byte[] cmd = new byte[1] { 0x69 };
				hidPort.DiscardInBuffer();
				hidPort.Write( cmd );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		//size of message must be 8 or less
		public void SetIdleText( string text )
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//[0]-CMD_DATA            =0x64
				//[1]-CMD_DATA_PARTICIPANT=0x07
				//[2-N]-The message we want to display on the idle screen
				int size = 2;
				// Text is cut to 8 chars and each char is narrowed to its low byte with no
				// terminator, so "HELLO" gives a 7-byte frame. A null text throws inside the try
				// and is only traced.
				if( text.Length > 8 )
					text = text.Substring( 0, 8 );    //make sure we're not too big
				size += text.Length;
				byte[] cmd = new byte[size];
				cmd[0] = 0x64;
				cmd[1] = 0x07;
				char[] chars = text.ToCharArray();
				for( int i = 0; i < text.Length; i++ )
				{
					cmd[i + 2] = (byte)chars[i];
				}
				hidPort.Write( cmd, 0, size );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		/// <summary>
		/// Null becomes empty and names are cut to 30 chars. The frame is header, remote ID high
		/// byte first, length byte, one low byte per char and 0xFF, so "Ann" gives 9 bytes with
		/// length byte 3.
		/// </summary>
		public void SendDataParticipantName( short remote, string name )
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			if( name == null )
				name = string.Empty;
			try
			{
				if( name.Length > 30 )
					name = name.Substring( 0, 30 );//make sure we're not too big
				int size = name.Length + 6;
				byte[] cmd = new byte[size];
				cmd[0] = 0x64;
				cmd[1] = 0x01;
				byte[] temp = BitConverter.GetBytes( remote );
				cmd[2] = temp[1];
				cmd[3] = temp[0];
				cmd[4] = (byte)name.Length;
				char[] chars = name.ToCharArray();
				for( int i = 0; i < name.Length; i++ )
				{
					cmd[i + 5] = (byte)chars[i];
				}
				cmd[size - 1] = 0xff;

				hidPort.Write( cmd, 0, size );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		/// <summary>
		/// Sends at most 10 IDs, and a null array sends a count of 0. The count appears twice, as a
		/// 16-bit value high byte first in bytes 2–3 and as one byte in byte 4, and the frame is 6
		/// + 2 × count bytes, so 3 IDs give 12 bytes ending in 0xFF. The ref parameter is only
		/// read.
		/// </summary>
		public void SendDataHelpUpdate( ref short[] remoteIDs )
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				int count = 0;
				if( remoteIDs != null )
					count = remoteIDs.Length;
				if( count > 10 )
					count = 10;
				int size = (count * 2) + 6;

				byte[] cmd = new byte[size];
				cmd[0] = 0x64;
				cmd[1] = 0x03;
				byte[] byteCount = BitConverter.GetBytes( count );
				cmd[2] = byteCount[1];
				cmd[3] = byteCount[0];
				cmd[4] = (byte)count;
				int index = 5;
				for( int i = 0; i < count; i++ )
				{
					ushort val = (ushort)remoteIDs[i];
					byte[] temp = BitConverter.GetBytes( val );
					cmd[index++] = temp[1];
					cmd[index++] = temp[0];
				}
				cmd[size - 1] = 0xff;

				hidPort.Write( cmd, 0, size );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		/// <summary>
		/// Writes the graph's prebuilt buffer as it is; unlike most senders here it checks hidPort
		/// but not Attached.
		/// </summary>
		public void SendDataGraph( RemoteGraph graph )
		{
			if( hidPort == null || graph == null || graph.Buffer == null )
				return;
			try
			{
				hidPort.Write( graph.Buffer, 0, graph.Buffer.Length );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		public void SendDataAnswerData( short remote, int questionNumber, QuestionType type, Feedback feedback, string answer )
		{
			SendDataAnswerData( remote, questionNumber, type, feedback, answer, false );
		}

		/// <summary>
		/// Frame: header, remote ID, length byte, question number's low byte, type, feedback flags,
		/// answer bytes, 0xFF. The size is 9 + answer length, with one zero placeholder when the
		/// answer is empty, and byte 4 is size − 5, the number of bytes after it. For "TF" on a
		/// true/false type that is 11 bytes with a length byte of 6.
		/// </summary>
		public void SendDataAnswerData( short remote, int questionNumber, QuestionType type, Feedback feedback, string answer, bool isQ2 )
		{
			if( hidPort == null || !hidPort.Attached )
				return;

			// Unless isQ2 is set, Y/N becomes T/F; GetAnswerString turns T/F back into Y/N for
			// SurveyYesNo. Q2 answers keep Y and N, which the 0x10 test below looks for.
			if( !isQ2 )
			{
				//remove the T/F Vs. Y/N variance...
				if( answer == "Y" )
					answer = "T";
				if( answer == "N" )
					answer = "F";
			}

			try
			{
				// The cut to 53 chars keeps the frame at no more than 62 bytes.
				if( answer.Length > 53 )
					answer = answer.Substring( 0, 53 );//make sure we're not too big

				int size = 9;
				if( answer.Length == 0 )
					size++;  //make sure we have one placeholder if the answer string is empty
				else
					size += ( answer.Length );

				byte[] cmd = new byte[size];

				cmd[0] = 0x64;
				cmd[1] = 0x05;
				byte[] temp = BitConverter.GetBytes( remote );
				cmd[2] = temp[1];
				cmd[3] = temp[0];
				cmd[4] = (byte)( size - 5 );
				cmd[5] = (byte)questionNumber;
				cmd[6] = (byte)type;
				//Type|(bit0-1=Emph)|(bit2=duration)|(bit3=options)|(bit4=alternatecount/q2remote)
				//special handling for None(With duration, as NoneD)
				if( feedback == Feedback.None )
					cmd[7] = 0x03;
				else if( feedback == Feedback.Emphasis )
					cmd[7] = 0x02;
				else if( feedback == Feedback.Duration )
					cmd[7] = 0x01;
				else
					cmd[7] = 0x00;
				// For Q2 remotes, bit 0x10 is added for Y or N and for answers starting with A–J
				// unless the type is MultipleChoice5; Feedback.Emphasis with "B" on such a type
				// gives 0x02 + 0x10 = 0x12.
				if( isQ2 )
				{
					//QZD-400	32-bit on for later remotes when sending answer, not simple multiple choice, not Y/N, e.g. Spontaneous...
					if( answer == "Y" || answer == "N" || ( answer.Length > 0 && answer[0] >= 'A' && answer[0] <= 'J' && type != QuestionType.MultipleChoice5 ) )
						cmd[7] += 0x0010;
				}
				if( answer.Length == 0 )
					//no answer selected
					cmd[8] = 0x00;
				else
				{
					// These types send one bitmask byte with 0x80 set. Only the single letters A–F
					// add a bit, so "C" gives 0x84 in a 10-byte frame, while any other string,
					// including several letters, sends 0x80 alone and leaves the rest zero.
					if( type == QuestionType.MultipleChoice5 || type == QuestionType.MultipleChoice_10 ||
						type == QuestionType.MultipleMark5 || type == QuestionType.MultipleMark_10 ||
						type == QuestionType.MultipleMark_20 )
					{
						//single byte with 1-6 bits for A-F 
						byte resp = 0x80;
						if( answer == "A" )
							resp |= 0x01;
						if( answer == "B" )
							resp |= 0x02;
						if( answer == "C" )
							resp |= 0x04;
						if( answer == "D" )
							resp |= 0x08;
						if( answer == "E" )
							resp |= 0x10;
						if( answer == "F" )
							resp |= 0x20;
						cmd[8] = resp;
					}
					else
					{
						char[] cArray = answer.ToCharArray();
						for( int i = 0; i < answer.Length; i++ )
						{
							cmd[i + 8] = (byte)cArray[i];
						}
					}
				}

				cmd[size - 1] = 0xff;

				hidPort.Write( cmd, 0, size );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

        public void SendDataLongAnswerData(short remote, int questionNumber, QuestionType type, TestFeedback feedback, string answer)
        {
            SendDataLongAnswerData(remote, questionNumber, type, feedback, answer, 1);
        }

        /// <summary>
        /// Sends one chunk of up to 48 answer chars starting at the 1-based startByte, with 0
        /// treated as 1; byte 7 holds the whole answer's length as a byte and byte 8 the startByte.
        /// For a 100-char answer, startByte 1 sends chars 0–47 in a 58-byte frame, 49 sends chars
        /// 48–95, and 97 sends the last 4 in 14 bytes. An empty answer sends 11 bytes with a single
        /// zero placeholder, and a null answer throws and is traced.
        /// </summary>
        public void SendDataLongAnswerData(short remote, int questionNumber, QuestionType type, TestFeedback feedback, string answer, int startByte)
        {
            if (hidPort == null || !hidPort.Attached)
                return;

            try
            {
                int size = 10; // 15 for STYLUS
                int MAX_RSP_LEN_NON_CHUNK = 48; // 53 for STYLUS
                int totalLen = answer.Length;
                if (startByte == 0)
                    startByte = 1;
                int instructorStartByte = startByte - 1;

                int remainingLen = (answer.Length - instructorStartByte);
                if (remainingLen > MAX_RSP_LEN_NON_CHUNK)
                {
                    totalLen = instructorStartByte + MAX_RSP_LEN_NON_CHUNK;
                }

                // Calculate length
                if (answer.Length == 0)
                    size++;  //make sure we have one placeholder if the answer string is empty
                else
                    size += (totalLen - instructorStartByte);

                int index = 0;
                byte[] cmd = new byte[size];

                //[0] - CMD_DATA = 0x64
                //[1] - CMD_DATA_LONG_ANSWER_DATA = 0x08
                //[2 - 3] - remote
                //[4] - questionNumber
                //[5] - questionType
                //[6] - testFeedback
                //[7] - text length
                //[8] - startByte
                //[9 - N] - Answer
                cmd[index++] = 0x64;
                cmd[index++] = 0x08;
                byte[] bytes = BitConverter.GetBytes(remote);
                cmd[index++] = bytes[1];
                cmd[index++] = bytes[0];
                cmd[index++] = (byte)questionNumber;
                cmd[index++] = (byte)type;
                cmd[index++] = (byte)feedback;
                cmd[index++] = (byte)answer.Length;
                cmd[index++] = (byte)startByte;

                // Answer
                char[] cArray = answer.ToCharArray();
                for (int i = instructorStartByte; i < totalLen; i++)
                {
                    cmd[index++] = (byte)cArray[i];
                }

                cmd[size - 1] = 0xff;
                hidPort.Write(cmd, 0, size);
            }
            catch (Exception ex) { Trace.WriteLine(ex.ToString()); }
        }

        /// <summary>
        /// Sends the main and alternate text lengths as single bytes, so lengths above 255 wrap. An
        /// Unknown alternate type forces the alternate length to 0.
        /// </summary>
        public void SendDataQuestionTextInfo(short remote, int questionNumber, int questionTextLength, int altTextLength, TextType altTextType)
        {
            if(hidPort == null || !hidPort.Attached)
                return;

            try
            {
                //HACK to accommodate behavior changes for version 1.0/1.1:
                if (questionTextLength == 0 && altTextLength != 0 && version < 1.1f)
                    questionTextLength = 1;

                int size = 8;
                int index = 0;
                byte[] cmd = new byte[size];

                //[0] - CMD_DATA = 0x64
                //[1] - CMD_DATA_QUESTION_TEXT_LENGTH = 0x09
                //[2 - 3] - remote
                //[4] - questionNumber
                //[5] - questionTextLength
                //[6] - secondaryTextLength (WARNING: must be unsigned)
                //[7] - secondaryTextType

                cmd[index++] = 0x64;
                cmd[index++] = 0x09;
                byte[] bytes = BitConverter.GetBytes(remote);
                cmd[index++] = bytes[1];
                cmd[index++] = bytes[0];
                cmd[index++] = (byte)questionNumber;
                cmd[index++] = (byte)questionTextLength; //WARNING: must be unsigned
                if(altTextType == TextType.Unknown)
                    cmd[index++] = (byte)0;
                else
                    cmd[index++] = (byte)altTextLength; //WARNING: must be unsigned
                cmd[index++] = (byte)altTextType;

                hidPort.Write(cmd, 0, size);
            }
            catch (Exception ex) { Trace.WriteLine(ex.ToString()); }
        }

        public void SendDataQuestionTextData(short remote, int questionNumber, string text, TextType textType)
        {
            SendDataQuestionTextData(remote, questionNumber, text, textType, 1);
        }

        /// <summary>
        /// Sends one chunk of up to 51 text bytes from the 1-based startByte (0 counts as 1), with
        /// no terminator. For 120 chars, startByte 1 sends bytes 0–50 in 58 bytes, 52 sends 51–101,
        /// and 103 sends the last 18 in 25 bytes. Chunk bounds count characters but index the
        /// encoded byte array; the two line up for a single-byte encoding such as the default
        /// iso-8859-1.
        /// </summary>
        public void SendDataQuestionTextData(short remote, int questionNumber, string text, TextType textType, int startByte)
        {
            if(hidPort == null || !hidPort.Attached || text == null)
                return;

            try
            {
                //HACK to accommodate behavior changes for version 1.0/1.1:
                if (text.Length == 0 && version < 1.1f)
                    text = " ";

                int size = 7;
                int MAX_TEXT_LEN_NON_CHUNK = 51;
                int totalLen = text.Length;
                if (startByte == 0)
                    startByte = 1;
                int instructorStartByte = startByte - 1;

                int remainingLen = (text.Length - instructorStartByte);
                if (remainingLen > MAX_TEXT_LEN_NON_CHUNK)
                {
                    totalLen = instructorStartByte + MAX_TEXT_LEN_NON_CHUNK;
                }

                // Calculate length
                size += (totalLen - instructorStartByte);

                int index = 0;
                byte[] cmd = new byte[size];

                //[0] - CMD_DATA = 0x64
                //[1] - CMD_DATA_QUESTION_TEXT_DATA = 0x0a
                //[2 - 3] - remote
                //[4] - questionNumber
                //[5] - textType
                //[6] - startByte
                //[7 - N] - text
                cmd[index++] = 0x64;
                cmd[index++] = 0x0a;
                byte[] bytes = BitConverter.GetBytes(remote);
                cmd[index++] = bytes[1];
                cmd[index++] = bytes[0];
                cmd[index++] = (byte)questionNumber;
                cmd[index++] = (byte)textType;
                cmd[index++] = (byte)startByte;

                //USING 8859-1 AS CURRENT STANDARD
                Encoding enc = Encoding.GetEncoding(encoding);

                byte[] stringBytes = enc.GetBytes(text);
                for (int i = instructorStartByte; i < totalLen; i++)
                {
                    cmd[index++] = stringBytes[i];
                }
                hidPort.Write(cmd, 0, size);
            }
            catch (Exception ex) { Trace.WriteLine(ex.ToString()); }
        }

        /// <summary>
        /// The total goes out as a 16-bit value, high byte first, in bytes 2–3.
        /// </summary>
        public void SendDataTotalRemotes(short totalRemotes)
        {
            if (hidPort == null || !hidPort.Attached)
                return;

            try
            {
                int size = 4;
                int index = 0;
                byte[] cmd = new byte[size];

                //[0] - CMD_DATA = 0x64
                //[1] - CMD_DATA_TOTAL_REMOTES = 0x0e
                //[2 - 3] - total remotes                
                cmd[index++] = 0x64;
                cmd[index++] = 0x0e;
                byte[] bytes = BitConverter.GetBytes(totalRemotes);
                cmd[index++] = bytes[1];
                cmd[index++] = bytes[0];
                hidPort.Write(cmd, 0, size);
            }
            catch (Exception ex) { Trace.WriteLine(ex.ToString()); }
        }

        /// <summary>
        /// Question number, type and options are each narrowed to their low byte; byte 7 stays
        /// zero.
        /// </summary>
        public void SendDataAdaptiveSession(short remote, int questionNumber, QuestionType questionType, AdaptiveSessionOptions options)
        {
            if (hidPort == null || !hidPort.Attached)
                return;

            try
            {
                int size = 8;
                int index = 0;
                byte[] cmd = new byte[size];

                //[0] - CMD_DATA = 0x64
                //[1] - CMD_DATA_ADAPTIVE_SESSION = 0x0b
                //[2 - 3] - remote
                //[4] - questionnNumber
                //[5] - questionType
                //[6] - options (bit field)
                //[7] - reserved (0x00)
                cmd[index++] = 0x64;
                cmd[index++] = 0x0b;
                byte[] bytes = System.BitConverter.GetBytes(remote);
                cmd[index++] = bytes[1];
                cmd[index++] = bytes[0];
                cmd[index++] = (byte)questionNumber;
                cmd[index++] = (byte)questionType;
                cmd[index++] = (byte)options;
                cmd[index++] = (byte)0x00; //reserved
                hidPort.Write(cmd, 0, size);
            }
            catch (Exception ex) { Trace.WriteLine(ex.ToString()); }
        }

        /// <summary>
        /// Every field after the remote ID is a single byte; performAction becomes 0x01 or 0x00 in
        /// byte 7, and byte 11 stays zero.
        /// </summary>
        public void SendDataAdaptiveSessionNav(short remote, AdaptiveSessionNavType navType, int questionNumber, QuestionType questionType, bool performAction, int newQuestionNumber, QuestionType newQuestionType, AdaptiveSessionOptions options)
        {
            if (hidPort == null || !hidPort.Attached)
                return;

            try
            {
                int size = 12;
                int index = 0;
                byte[] cmd = new byte[size];

                //[0] - CMD_DATA = 0x64
                //[1] - CMD_DATA_ADAPTIVE_SESSION_NAV = 0x0c
                //[2 - 3] - remote
                //[4] - adaptive session navigation type: next, finish, jump show, hide
                //[5] - questionnNumber
                //[6] - questionType
                //[7] - boolean perform action (dependent upon nav)
                //[8] - new question number
                //[9] - new question type
                //[10] - options
                //[11] - reserved (must be 0)
                cmd[index++] = 0x64;
                cmd[index++] = 0x0c;
                byte[] bytes = System.BitConverter.GetBytes(remote);
                cmd[index++] = bytes[1];
                cmd[index++] = bytes[0];
                cmd[index++] = (byte)navType;
                cmd[index++] = (byte)questionNumber;
                cmd[index++] = (byte)questionType;
                if(performAction)
                    cmd[index++] = (byte)0x01;
                else
                    cmd[index++] = (byte)0x00;
                cmd[index++] = (byte)newQuestionNumber;
                cmd[index++] = (byte)newQuestionType;
                cmd[index++] = (byte)options;
                cmd[index++] = (byte)0; //reserved, must = 0

                hidPort.Write(cmd, 0, size);
            }
            catch (Exception ex) { Trace.WriteLine(ex.ToString()); }
        }

		// CONVERSION TO TEST ANSWER COMMANDS
		public void StartTestMode( int testNumber, byte activityID, TestStatus status, short numQuestions, TestType type )
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//[0]-CMD_TEST=0x74	//Test Command
				//[1]-0x00
				//[2-5]-TEST Number
				//[6]-Activity ID	
				//[7]-Status
				//[8]-Number of Questions
				//[9]-Test Mode Type		//NON BLOCKING(0x01)or BLOCKING(0x00)
				byte[] cmd = new byte[10] { 0x74, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

				// The test number is sent as all four bytes, high first, so 0x00010203 gives 00 01
				// 02 03; numQuestions and the enums keep only their low byte.
				byte[] temp = BitConverter.GetBytes( testNumber );
				cmd[2] = temp[3];
				cmd[3] = temp[2];
				cmd[4] = temp[1];
				cmd[5] = temp[0];
				cmd[6] = activityID;
				cmd[7] = (byte)status;
				cmd[8] = (byte)numQuestions;
				cmd[9] = (byte)type;
				hidPort.Write( cmd );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

        /// <summary>
        /// Same field order as StartTestMode, with sub-command 0x01 and the remote ID inserted
        /// before the test number.
        /// </summary>
        public void TestModeInfoRequest(short remoteNumber, int testNumber, byte activityID, TestStatus status, short numQuestions, TestType type)
        {
            if (hidPort == null || !hidPort.Attached)
                return;
            try
            {
                //[0]-CMD_TEST=0x74	//Test Command
                //[1]-CMD_TEST_INFO_RESPONSE=0x01	//TestModeInfoResponse
                //[2-3]-Remote ID
                //[4-7]-TEST Number
                //[8]-Activity ID	
                //[9]-Status
                //[10]-Number of Questions
                //[11]-Test Mode Type		//NON BLOCKING(0x01)or BLOCKING(0x00)
                byte[] cmd = new byte[12] { 0x74, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

                byte[] temp = BitConverter.GetBytes(remoteNumber);
                cmd[2] = temp[1];
                cmd[3] = temp[0];
                temp = BitConverter.GetBytes(testNumber);
                cmd[4] = temp[3];
                cmd[5] = temp[2];
                cmd[6] = temp[1];
                cmd[7] = temp[0];
                cmd[8] = activityID;
                cmd[9] = (byte)status;
                cmd[10] = (byte)numQuestions;
                cmd[11] = (byte)type;
                hidPort.Write(cmd);
            }
            catch (Exception ex) { Trace.WriteLine(ex.ToString()); }
        }

        /// <summary>
        /// The 4-byte test number is included only when activityID is 0, so frames for a nonzero
        /// activity are 4 bytes shorter. The array is sized for the longer form (12 header bytes,
        /// one per type, one checksum) and only the i bytes filled are written. Each element of
        /// types must unbox to QuestionType, or the cast throws and nothing is sent.
        /// </summary>
        public void TestModeQuestionRequest(short remoteNumber, int testNumber, byte activityID, TestStatus status, short numRequested, short startNumber, ArrayList types)
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
                int i = 0;
                byte[] cmd = new byte[13 + types.Count];

				//[0]-CMD_TEST=0x74	//Test Command
				//[1]-CMD_TEST_QUESTION_RESPONSE=0x02	//TestModeQuestionResponse

                //[2-3]-NC_HID_REMOTE_ID=0x00, //Remote ID
                //[4] - NC_TEST_ACT_ID	//Activity ID
                //[5-8] - NC_TEST_NUM	// Test Number (if activity id == 0)

                //[ ] - NC_TEST_STATUS	//TestStatus
                //[ ] - NC_TEST_NUM_Q	//Test Number of Q
                //[ ] - NC_TEST_STRT_Q	//Start Question Number
                //[ ] - NC_TEST_TYPE_Q	//Question Types - 1 byte for each "num_q" amount
                //[ ] - NC_TEST_CHK_Q		//checksum for above data
				byte[] temp;
                cmd[i++] = 0x74;
                cmd[i++] = 0x02;
                temp = BitConverter.GetBytes(remoteNumber); //Remote ID
                cmd[i++] = temp[1];
                cmd[i++] = temp[0];
                cmd[i++] = activityID; //Activity ID
                if (activityID == 0)
                {
                    temp = BitConverter.GetBytes(testNumber); // Test Number (if activity id == 0)
                    cmd[i++] = temp[3];
                    cmd[i++] = temp[2];
                    cmd[i++] = temp[1];
                    cmd[i++] = temp[0];
                }
                cmd[i++] = (byte)status; // TestStatus
                cmd[i++] = (byte)numRequested; // Test Number of Q
				cmd[i++] = (byte)startNumber;// Start Question Number
                // Checksum and question types
                byte checkSum = (byte)(numRequested + startNumber);
				// The checksum covers the question count, start number and type bytes, not the
				// header, with byte arithmetic wrapping mod 256: count 2, start 1 and type bytes 3
				// and 4 sum to 10, and 0xFF − 10 = 245 is sent.
				foreach(Object val in types)
				{
                    QuestionType q = (QuestionType)val;
                    cmd[i++] = (byte)q; // Question Types - 1 byte for each "num_q" amount
                    checkSum += (byte)q;
				}
                checkSum = (byte)(0xff - checkSum);
                cmd[i++] = checkSum; // checksum for above data

				hidPort.Write( cmd, 0, i);
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		public void TestModeStatus( byte activityID, TestStatus status )
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//[0]-CMD_TEST=0x74	//Test Command
				//[1]-CMD_TEST_STATUS=0x04	//TestModeResponse
				//[2]-Activity ID
				//[3]-Status
                byte[] cmd = new byte[4] { 0x74, 0x04, 0x00, 0x00, };
				cmd[2] = activityID;
				cmd[3] = (byte)status;
			
				hidPort.Write( cmd );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		public void TestModeResponse( short remoteNumber, int testNumber, byte activityID, TestStatus status, short questionNumber, TestFeedback feedback )
		{
			TestModeResponse( remoteNumber, testNumber, activityID, status, questionNumber, feedback, false );
		}

		/// <summary>
		/// With activityID 0 the frame fills all 12 bytes; otherwise it is 8. isQ2Alternate adds
		/// 0x10 to the feedback byte.
		/// </summary>
		public void TestModeResponse( short remoteNumber, int testNumber, byte activityID, TestStatus status, short questionNumber, TestFeedback feedback, bool isQ2Alternate )
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//[0]-CMD_TEST=0x74	//Test Command
				//[1]-CMD_TEST_ANSWER_RESPONSE=0x05	//TestModeAnswerResponse
				//[2-3]-Remote ID
				//[4]-Activity ID
				//[5-8]-TestNumber (if activity id == 0)
				//[ ]-Status (Started/Completed)
				//[ ]-QuestionNumber
				//[ ]-TestFeedback
				int ptr = 0;
				byte[] cmd = new byte[12];
				cmd[ptr++] = 0x74;
				cmd[ptr++] = 0x05;
				byte[] temp = BitConverter.GetBytes( remoteNumber );
				cmd[ptr++] = temp[1];
				cmd[ptr++] = temp[0];
				cmd[ptr++] = activityID;
				if( activityID == 0 )
				{
					temp = BitConverter.GetBytes( testNumber );
					cmd[ptr++] = temp[3];
					cmd[ptr++] = temp[2];
					cmd[ptr++] = temp[1];
					cmd[ptr++] = temp[0];
				}
				cmd[ptr++] = (byte)status;
				cmd[ptr++] = (byte)questionNumber;
				byte feedb = (byte)feedback;
				if( isQ2Alternate )
					// 32-bit received, sending normal...
					feedb += (byte)0x10;
				cmd[ptr++] = feedb;

				hidPort.Write( cmd, 0, ptr );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		public void TestModeComplete( short remoteNumber, int testNumber, byte activityID )
		{
			TestModeComplete( remoteNumber, testNumber, activityID, string.Empty );
		}

		public void TestModeComplete( short remoteNumber, int testNumber, byte activityID, string statusMsg )
		{
			TestModeComplete( remoteNumber, testNumber, activityID, statusMsg, false );
		}

		/// <summary>
		/// The status text is cut to 8 chars, or 3 for Q2 remotes, and sent as a length byte plus
		/// one low byte per char; null sends a zero length. The buffer of 10 + length bytes is
		/// exactly the longest frame, reached when activityID is 0: "DONE" with activity 0 writes
		/// 14 bytes.
		/// </summary>
		public void TestModeComplete( short remoteNumber, int testNumber, byte activityID, string statusMsg, bool isQ2Remote )
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//[0]-CMD_TEST=0x74	//Test Command
				//[1]-CMD_TEST_COMPLETED=0x06	//TestModeComplete
				//[2-3]-RemoteID
				//[4]-Test Activity
				//[5-8]-Test Number
				//[9]-Size of Status Message
				//[10-11]-Status Msg
				int ptr = 0;
				int size = 10;
				int MAX_STATUS_MSG_LEN = 8;
				if( isQ2Remote )
					MAX_STATUS_MSG_LEN = 3;
				if( statusMsg != null )
				{
					if( statusMsg.Length > MAX_STATUS_MSG_LEN )
						statusMsg = statusMsg.Substring( 0, MAX_STATUS_MSG_LEN );
					size += statusMsg.Length;
				}

				byte[] cmd = new byte[size];
				cmd[ptr++] = 0x74;
				cmd[ptr++] = 0x06;
				byte[] temp = BitConverter.GetBytes( remoteNumber );
				cmd[ptr++] = temp[1];
				cmd[ptr++] = temp[0];
				cmd[ptr++] = activityID;
				if( activityID == 0 )
				{
					byte[] temp2 = BitConverter.GetBytes( testNumber );
					cmd[ptr++] = temp2[3];
					cmd[ptr++] = temp2[2];
					cmd[ptr++] = temp2[1];
					cmd[ptr++] = temp2[0];
				}
				if( statusMsg != null )
				{
					cmd[ptr++] = (byte)statusMsg.Length;
					foreach( char ch in statusMsg )
						cmd[ptr++] = (byte)ch;
				}
				else
					cmd[ptr++] = 0x00;
				hidPort.Write( cmd, 0, ptr );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

        public void TestModeLongAnswerFeedback(short remoteNumber, int testNumber, byte activityID, TestStatus status, short questionNumber, TestFeedback feedback)
        {
            TestModeLongAnswerFeedback(remoteNumber, testNumber, activityID, status, questionNumber, (byte)0x00, feedback);
        }

        /// <summary>
        /// Acknowledges a long test-answer chunk; RxTestLongAnswerData calls it with
        /// TestStatus.Started and the chunk's startByte. The frame is 13 bytes when activityID is 0
        /// and 9 otherwise.
        /// </summary>
        public void TestModeLongAnswerFeedback(short remoteNumber, int testNumber, byte activityID, TestStatus status, short questionNumber, byte startByte, TestFeedback feedback)
        {
            if (hidPort == null || !hidPort.Attached)
                return;
            try
            {
                //Size: 13		
                //0	cmd	NC_CMD_TEST
                //1	cmd	NC_TEST_LONG_ANSWER_FEEDBACK
                //2-3 cmd	remote number (2 bytes)
                //4	cmd	NC_TEST_ACT_ID Activity ID
                //5-8 cmd  Test Number, if activity id == 0
                //9 cmd NC_TEST_STATUS
                //10 cmd Question number
                //11 cmd Start byte
                //12 cmd TestFeedback type
                int ptr = 0;
                byte[] cmd = new byte[13];
                cmd[ptr++] = 0x74;
                cmd[ptr++] = 0x07;
                byte[] temp = BitConverter.GetBytes(remoteNumber);
                cmd[ptr++] = temp[1];
                cmd[ptr++] = temp[0];
                cmd[ptr++] = activityID;
                if (activityID == 0)
                {
                    temp = BitConverter.GetBytes(testNumber);
                    cmd[ptr++] = temp[3];
                    cmd[ptr++] = temp[2];
                    cmd[ptr++] = temp[1];
                    cmd[ptr++] = temp[0];
                }
                cmd[ptr++] = (byte)status;
                cmd[ptr++] = (byte)questionNumber;
                cmd[ptr++] = startByte;
                byte feedb = (byte)feedback;
                cmd[ptr++] = feedb;
                hidPort.Write(cmd, 0, ptr);
            }
            catch (Exception ex) { Trace.WriteLine(ex.ToString()); }
        }
		// END OF CONVERSION TEST ANSWER COMMANDS

		public void ForceChannelScan( HostChannel channel )
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//[0]-CMD_NETWORK			=0x6E
				//[1]-CMD_NETWORK_HOP	=0x04

				//[2-3]-Channel num
				byte[] cmd = new byte[4] { 0x6e, 0x04, 0x00, 0x00 };

				// The channel enum is narrowed to a short and sent high byte first in bytes 2–3.
				byte[] temp = BitConverter.GetBytes( (short)channel );
				cmd[2] = temp[1];
				cmd[3] = temp[0];
				hidPort.Write( cmd );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		/// <summary>
		/// The payload is copied unchanged after the setting code; a null data array throws and is
		/// only traced.
		/// </summary>
		public void SendGenericData( byte settingCode, ref byte[] data )
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//[0]-CMD_NETWORK			=0x6E
				//[1]-CMD_NETWORK_SETTING	=0x20
				//[2]-setting code
				//[3..]-data
				byte[] cmd = new byte[3 + data.Length];
				cmd[0] = 0x6e;
				cmd[1] = 0x20;
				cmd[2] = settingCode;
				data.CopyTo( cmd, 3 );
				hidPort.Write( cmd );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		/// <summary>
		/// Byte 2 is 0x01 here; StopFreeFormMode sends the same command with 0x00, and
		/// StartAdaptiveFreeFormMode with 0x02 plus its settings.
		/// </summary>
		public void StartFreeFormMode()
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//[0]-CMD_NETWORK			=0x6E
				//[1]-CMD_NETWORK_HOP	=0x01

				//[2]-status
				byte[] cmd = new byte[3] { 0x6e, 0x01, 0x01 };

				hidPort.Write( cmd );
			}
			catch( Exception ex )
            {
                Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Mode, options and check-in are each narrowed to their low byte, so a check-in of 300
        /// goes out as 0x2C.
        /// </summary>
        public void StartAdaptiveFreeFormMode(AdaptiveSessionMode mode, AdaptiveSessionOptions options, int checkin)
        {
            if (hidPort == null || !hidPort.Attached)
                return;
            try
            {
                //[0]-CMD_NETWORK			=0x6E
                //[1]-CMD_NETWORK_HOP	=0x01
                //[2]-CMD_NETWORK_PARTICIPANTS = 0x02
                //[3]-CMD_PARTICIPANTS_MODE
                //[4]-CMD_PARTICIPANTS_OPTIONS
                //[5]-CMD_PARTICIPANTS_CHECKIN
                byte[] cmd = new byte[6] { 0x6e, 0x01, 0x02, 0x00, 0x00, 0x00 };
                cmd[3] = (byte)mode;
                cmd[4] = (byte)options;
                cmd[5] = (byte)checkin;
                hidPort.Write(cmd);
            }
            catch (Exception ex) { Trace.WriteLine(ex.ToString()); }
        }

		public void StopFreeFormMode()
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//[0]-CMD_NETWORK			=0x6E
				//[1]-CMD_NETWORK_HOP	=0x01

				//[2]status
				byte[] cmd = new byte[3] { 0x6e, 0x01, 0x00 };

				hidPort.Write( cmd );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		/// <summary>
		/// Text is cut to 32 chars and each char narrowed to a byte. Byte 4 holds 4 plus the text
		/// length, and the write length is that value plus 4, so "Why?" gives a length byte of 8
		/// and 12 bytes written. A null text throws and is traced.
		/// </summary>
		public void FreeFormQuestion( short remoteNumber, short questionNumber, QuestionType type, Storage storage, string text )
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				byte[] cmd = new byte[42];

				//[0]-CMD_DATA=0x64
				//[1]-CMD_DATAFREEFORM_QUESTION=0x04
				//[2-3]-remote
				//[4]-length
				//[5]-question number
				//[6]-question type
				//[7]-question storage
				//[8-39]-question text
				//[ ]-0xFF terminator
				cmd[0] = 0x64;
				cmd[1] = 0x04;
				byte[] temp = BitConverter.GetBytes( remoteNumber );
				cmd[2] = temp[1];
				cmd[3] = temp[0];
				int count = text.Length;
				if( count > 32 )
					count = 32;
				int ptr = 4;
				int size = ptr + count;
				cmd[ptr++] = (byte)size;
				cmd[ptr++] = (byte)questionNumber;
				cmd[ptr++] = (byte)type;
				cmd[ptr++] = (byte)storage;
				for( int i = 0; i < count; i++ )
					cmd[ptr++] = (byte)text[i];
				cmd[ptr++] = 0xff;
				hidPort.Write( cmd, 0, size + 4 );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

        /// <summary>
        /// The array's starting values are overwritten; tablet ID and mode each go out as their low
        /// 16 bits, high byte first.
        /// </summary>
        public void SetTabletMode(TabletMode mode, int tabletID)
        {
            if (hidPort == null || !hidPort.Attached)
                return;
            try
            {
                byte[] cmd = new byte[6] { 0x6f, 0x00, 0x00, 0x00, 0x00, 0x00 }; // Setup TabletID and mode
                int ptr = 0;
                cmd[ptr++] = 0x6f;
                cmd[ptr++] = 0x01; // SetupActiveTabletAppMode
                byte[] temp = BitConverter.GetBytes(tabletID);
                cmd[ptr++] = temp[1];
                cmd[ptr++] = temp[0];
                temp = BitConverter.GetBytes((int)mode);
                cmd[ptr++] = temp[1];
                cmd[ptr++] = temp[0];
                hidPort.Write(cmd);
            }
            catch (Exception ex) { Trace.WriteLine(ex.ToString()); }
        }

        public void MenuShowList(ListType type, int numItems)
        {
            MenuShowList(type, numItems, false);
        }

        public void MenuShowList(ListType type, int numItems, bool isResponse)
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//[0]-CMD_MENU=0x6D
				//[1]-Handheld Menu Command (0x02) or Menu Response (0x01)
                //[2]-List Type				(See ListType enumeration)
                //[3]-Number of Items + 1	(extra item is used for exit)
				byte[] cmd = new byte[4] { 0x6d, 0x00, 0x00, 0x00 };

                // 0x02 sends a new list to the handheld and 0x01 answers a list request, as the
                // request flag says.
                cmd[1] = !isResponse ? (byte)0x02 : (byte)0x01;
				cmd[2] = (byte)type;
				cmd[3] = (byte)( numItems + 1 ); //add one for exit - handhelds are 5 based to exclude the exit button
				hidPort.Write( cmd );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		public void MenuClearList()
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//[0]-CMD_MENU	=0x6D
				//[1]-CMD_MENU_CLEARLIST	=0x03
				byte[] cmd = new byte[2] { 0x6d, 0x03 };

				hidPort.Write( cmd );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		public void MenuSendItemData( int itemNumber, int itemID, string text )
		{
			MenuSendItemData( itemNumber, itemID, text, false );
		}

		/// <summary>
		/// Selectable items get bit 0x80 ORed into the ID, so ID 3 becomes 0x83. Text is cut to 25
		/// chars; the frame is 6 + length bytes ending in 0xFF, with a zero length byte for null
		/// text.
		/// </summary>
		public void MenuSendItemData( int itemNumber, int itemID, string text, bool selectable )
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//[0]-CMD_MENU	=0x6D
				//[1]-CMD_MENU_SETLISTITEM	=0x04
				//[2]-Item Number (1 through 4)
				//[3]-Item ID(attached to a not so good hack - bit0-6 are the menu item number - bit7 is 0 for not selectable and 1 for selecatble

				//[4...]-holds the item text (ASCII encoded, max size 25)
				int size = 6;
				if( text != null )
				{
					if( text.Length > 25 )
						text = text.Substring( 0, 25 );
					size += text.Length;
				}

				byte[] cmd = new byte[size];

				cmd[0] = 0x6d;
				cmd[1] = 0x04;
				cmd[2] = (byte)itemNumber;
				if( selectable )
					cmd[3] = (byte)( 0x80 | itemID );
				else
					cmd[3] = (byte)itemID;
				int ptr = 4;
				if( text != null )
				{
					cmd[ptr++] = (byte)text.Length;
					foreach( char ch in text )
						cmd[ptr++] = (byte)ch;
				}
				else
					cmd[ptr++] = 0x00;
				cmd[ptr++] = 0xff;

				hidPort.Write( cmd );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		/// <summary>
		/// For item 0 the action byte comes from forwardToPC (0x01 when true, else 0x02) and
		/// menuAction is ignored; other items send menuAction. The keypress char is narrowed to one
		/// byte. Text is cut to 25 chars and the frame is 7 + length bytes ending in 0xFF.
		/// </summary>
		public void MenuSendExtendedItemData( int itemNumber, byte menuAction, char keypress, bool forwardToPC, string itemText )
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//[0]-CMD_MENU=0x6D
				//[1]-CMD_MENU_EXTENDED_LIST_ITEM_DATA = 0x06

				//[2]-Item Number (1 through 4)

				//[3]-Menu Action (what to do when item is selected)
				//				a) 0x01 send message to PC
				//				b) 0x02 send keypress message
				//				c) 0x03 vote for menu item
				//				FOR MAGMA: d) 0x04 output
				//				FOR MAGMA: e) 0x05 voting plpy
				//				FOR MAGMA: f) 0x06 user tags		
					
				//[4]-Keypress (if CMD_MENU_EXTENDED_LIST_ITEM_DATA=0x02)		
				//the keyboard charachter to send ithe PC when the item is selected
                
				//[5]-Length of lsit item text (0-25)		
				
                //[6...]-holds the item text (7.1 string, max size 25)
                //[6+textlen] = 0xFF
                int size = 7;
				if( itemText != null )
				{
					if( itemText.Length > 25 )
						itemText = itemText.Substring(0, 25);
					size += itemText.Length;
				}

				byte[] cmd = new byte[size];

				int ptr = 0;
				cmd[ptr++] = 0x6d;
				cmd[ptr++] = 0x06;
				cmd[ptr++] = (byte)itemNumber;
				if( itemNumber == 0 )
				{
					if( forwardToPC )
						cmd[ptr++] = 0x01;
					else
						cmd[ptr++] = 0x02;
				}
				else
					cmd[ptr++] = menuAction;
				cmd[ptr++] = (byte)keypress;
				if( itemText != null )
				{
					cmd[ptr++] = (byte)itemText.Length;
					foreach( char ch in itemText )
						cmd[ptr++] = (byte)ch;
				}
				else
					cmd[ptr++] = 0x00;
				cmd[ptr++] = 0xff;

				hidPort.Write( cmd );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		/// <summary>
		/// A single command byte, 0x76 here and 0x77 in NoMultipleAnswersQ2, followed by the remote
		/// ID high byte first.
		/// </summary>
		public void InvalidDataQ2(short remoteNumber)
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				byte[] cmd = new byte[3];
				byte[] temp = BitConverter.GetBytes( remoteNumber );
				cmd[0] = 0x76;
				cmd[1] = temp[1];
				cmd[2] = temp[0];
				hidPort.Write( cmd );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		public void NoMultipleAnswersQ2(short remoteNumber)
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				byte[] cmd = new byte[3];
				byte[] temp = BitConverter.GetBytes(remoteNumber);
				cmd[0] = 0x77;
				cmd[1] = temp[1];
				cmd[2] = temp[0];
				hidPort.Write( cmd );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		/// <summary>
		/// The synchronized accessors lock this instance while f changes; raising the event reads f
		/// without that lock.
		/// </summary>
		public event RemoteEventHandler RemoteEvent
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { f += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { f -= value; }
		}

		public event RemoteEventHandler HardwareEvent
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { g += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { g -= value; }
		}
		
		public int SessionID
		{
			get { return sessionID; }
			set { sessionID = value; }
		}

		/// <summary>
		/// Reads as 0 and ignores writes; the filterRate field keeps the value the constructor gave
		/// it.
		/// </summary>
		public int FilterRate
		{
			get { return 0; }
			set { }
		}

		public string Port { get { return "HID Device"; } }

		public bool IsOpen { get { return isOpen; } }

		/// <summary>
		/// Clears recoveredSession, asks the base for its stored session and waits up to 500 ms for
		/// RxNetworkLastHostSession to fill the field and set mre. Returns null on a timeout, an
		/// error or a missing port. hidPort_HIDEvent calls this on reconnect to decide whether to
		/// restore.
		/// </summary>
		public ISessionInfo GetLastSession()
		{
			if( hidPort == null || !hidPort.Attached )
				return null;
			try
			{
				recoveredSession = null;
				//[0]-CMD_NETWORK	=0x6E
				//[1]-CMD_NETWORK_GET_LAST_HOST_SESSION=0x1E
				byte[] cmd = new byte[2] { 0x6e, 0x1e };

				hidPort.DiscardInBuffer();
				hidPort.DiscardOutBuffer();
				mre.Reset();
				hidPort.Write( cmd );
				mre.WaitOne( 500, false );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }

			return recoveredSession;
		}

		/// <summary>
		/// Does not wait for the restore reply, which only sets mre, and returns true whenever the
		/// port was attached, even if the write threw.
		/// </summary>
		public bool RestoreLastSession()
		{
			if( hidPort == null || !hidPort.Attached )
				return false;
			try
			{
				//[0]-CMD_NETWORK	=0x6E
				//[1]-CMD_NETWORK_RESTORE_HOST_SESSION=0x1F
				byte[] cmd = new byte[2] { 0x6e, 0x1f };

				hidPort.Write( cmd );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
			return true;
		}

		public void ForceReset()
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				//[0]-CMD_TEST			=0x65
				//[1]-CMD_TEST_REBOOT	=0xFE
				byte[] cmd = new byte[2] { 0x65, 0xFE };
				hidPort.Write( cmd );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		/// <summary>
		/// False when no port exists; otherwise the port's own IsBootloader flag.
		/// </summary>
		public bool Bootloader { get { return hidPort != null ? hidPort.IsBootloader : false; } }

		/// <summary>
		/// Returns true at once if the port already reports bootloader mode. Otherwise it writes
		/// the programming command, calls Check on the port, and waits up to 2 s; the result is
		/// read from the port's IsBootloader rather than from the wait.
		/// </summary>
		public bool EnableBootloader()
		{
			if( Bootloader )
				return true;
			if( hidPort == null || !hidPort.Attached )
				return false;
			try
			{
				byte[] cmd = new byte[2] { 0x7a, 0x01 };
				//check the device so we get notification of the attach...
				mre.Reset();
				hidPort.Write( cmd );
				hidPort.Check();
				mre.WaitOne( 2000, false );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
			return hidPort.IsBootloader;
		}

		/// <summary>
		/// Same command as EnableBootloader without Check, with a 12 s wait that ends early when
		/// ReceiveFirmware or another mre handler sets the signal; the return value again comes
		/// from IsBootloader.
		/// </summary>
		public bool StartProgramming()
		{
			if( hidPort == null || !hidPort.Attached )
				return false;
			try
			{
				byte[] cmd = new byte[2] { 0x7a, 0x01 };

				mre.Reset();
				hidPort.Write( cmd );
				mre.WaitOne( 12000, false );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
			return hidPort.IsBootloader;
		}

		/// <summary>
		/// The frame is 7 header bytes, the record's data and its checksum, so 16 data bytes give
		/// 24; the address goes out as four bytes high first. Returns true only when mre is set
		/// within 500 ms, which ReceiveFirmware does for any of its four bootloader replies. A
		/// missing port or null data returns false.
		/// </summary>
		public bool SendData( Lorvator.Remotes.Bootloader.SRecord data )
		{
			if( hidPort == null || !hidPort.Attached || data.Data == null )
				return false;
			bool success = false;
			try
			{
				byte[] cmd = new byte[8 + data.Data.Length];
				//[0]			0x7a
				//[1]			0x05
				//[2]			length
				//[3...]		address
				//[x..y]		data
				//[last]		checksum
				cmd[0] = 0x7a;
				cmd[1] = 0x05;
				cmd[2] = data.Length;
				byte[] addr = BitConverter.GetBytes( data.Address );
				cmd[3] = addr[3];
				cmd[4] = addr[2];
				cmd[5] = addr[1];
				cmd[6] = addr[0];
				int index = 7;
				for( int i = 0; i < data.Data.Length; i++ )
					cmd[index++] = data.Data[i];
				cmd[index] = data.Checksum;

				mre.Reset();
				hidPort.Write( cmd );
				success = mre.WaitOne( 500, false );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
			return success;
		}

		/// <summary>
		/// Waits up to 300 ms for a ProgrammingComplete or other firmware reply but does not report
		/// whether one came.
		/// </summary>
		public void EndProgramming()
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				byte[] cmd = new byte[2] { 0x7a, 0x03 };

				mre.Reset();
				hidPort.Write( cmd );
				mre.WaitOne( 300, false );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		public void Reset()
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				byte[] cmd = new byte[2] { 0x7a, 0x04 };
				hidPort.Write( cmd );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		public void GetBootloaderVersion()
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				byte[] cmd = new byte[2] { 0x7a, 0x06 };
				hidPort.Write( cmd );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		public void GetProtocolVersion()
		{
			if( hidPort == null || !hidPort.Attached )
				return;
			try
			{
				byte[] cmd = new byte[2] { 0x7a, 0x09 };
				hidPort.Write( cmd );
			}
			catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
		}

		#region Timer tick event handlers
		/// <summary>
		/// Waits up to 100 ms for the queue lock, skipping the tick if it is still held. The timer
		/// is stopped even when the queue is empty, so callbacks cannot overlap while events are
		/// raised, and the finally block restarts it at 500 ms. If a subscriber throws, the items
		/// not yet dequeued stay for the next tick.
		/// </summary>
		private void OnHardwareTimer( object state )
		{
			if(System.Threading.Monitor.TryEnter(hardwareQueue,100))
			{
				try
				{
					hardwareTimer.Change( -1, -1 );
					int count = hardwareQueue.Count;
					for( int i = 0; i < count; i++ )
					{
						RemoteEventArgs eventArgs = hardwareQueue.Dequeue();
						OnHardwareEvent( state, eventArgs );
					}
				}
				catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
				finally
				{
					System.Threading.Monitor.Exit( hardwareQueue );
					hardwareTimer.Change( 500, 500 );
				}
			}
		}

		/// <summary>
		/// TryEnter without a timeout skips this tick if the lock is busy. The timer is stopped
		/// only when there are items to raise, and the finally block restarts it at 200 ms in
		/// either case; a throwing subscriber leaves the remaining items for the next tick.
		/// </summary>
		private void OnInstructorTimer( object state )
		{
			if(System.Threading.Monitor.TryEnter(instructorQueue))
			{
				try
				{
					int count = instructorQueue.Count;
					if( count > 0 )
					{
						instructorTimer.Change( -1, -1 );
						for( int i = 0; i < count; i++ )
						{
							RemoteEventArgs eventArgs = instructorQueue.Dequeue();
							OnRemoteEvent( state, eventArgs );
						}
					}
				}
				catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
				finally
				{
					System.Threading.Monitor.Exit( instructorQueue );
					instructorTimer.Change( 200, 200 );
				}
			}
		}

		/// <summary>
		/// Before raising a Question event, the raw answer bytes are turned into text with
		/// GetAnswerString, so that conversion runs on the timer thread while the participant queue
		/// is locked.
		/// </summary>
		private void OnParticipantTimer( object state )
		{
			if(System.Threading.Monitor.TryEnter(participantQueue))
			{
				try
				{
					int count = participantQueue.Count;
					if( count > 0 )
					{
						participantTimer.Change( -1, -1 );
						for( int i = 0; i < count; i++ )
						{
							RemoteEventArgs eventArgs = participantQueue.Dequeue();
							if( eventArgs.Type == RemoteEventType.Question )
							{
								RemoteAnswer answer = eventArgs.Value as RemoteAnswer;
								if( answer != null )
								{
									answer.Answer = GetAnswerString( answer.Type, answer.Response );
									eventArgs.Value = answer;
								}
							}
							OnRemoteEvent( state, eventArgs );
						}
					}
				}
				catch( Exception ex ) { Trace.WriteLine( ex.ToString() ); }
				finally
				{
					System.Threading.Monitor.Exit( participantQueue );
					participantTimer.Change( 100, 100 );
				}
			}
		}
		#endregion

		#region HID Device Event Handling

		/// <summary>
		/// Runs on the port's event thread. A null report signals a connection change; otherwise
		/// Buffer[2] selects the parser. Every exception, including one from a report too short for
		/// its parser, is swallowed without tracing, so such a report produces no event.
		/// </summary>
		private void hidPort_HIDEvent( object sender, HIDEventArgs e )
		{
			try
			{
				LorvatorHIDBase port = sender as LorvatorHIDBase;

				if( e.report == null )
				{
					RemoteEventArgs arg = new RemoteEventArgs();
					if( e.disconnected )
					{
						arg.Type = RemoteEventType.HIDHostDisconnect;
						lock( hardwareQueue ) hardwareQueue.Enqueue( arg );
					}
					else
					{
						arg.Type = RemoteEventType.HIDHostConnect;
						
						// The status is marked NotInitialized and refreshed with GetStatus, whose
						// reply comes back through ReceiveStatus. If it still reads NotInitialized
						// and ConfigureSession has run since the last Close, the base's last
						// session is fetched and RestoreLastSession is sent only when ID, size and
						// type all match; in that branch no connect event is queued. A null status
						// throws here and the outer catch drops the notification.
						Status.Status = Lorvator.Remotes.Status.NotInitialized;
						GetStatus();
						if( Status.Status == Lorvator.Remotes.Status.NotInitialized && lastSessionInfo != null )
						{
							ISessionInfo session = GetLastSession();
							if( session != null && session.SessionID == lastSessionInfo.SessionID &&
								session.SessionSize == lastSessionInfo.SessionSize && session.SessionType == lastSessionInfo.SessionType )
							{
								RestoreLastSession();
							}
						}
						else 
							lock( hardwareQueue ) hardwareQueue.Enqueue( arg );
					}
					return;
				}

				// Payload fields start at byte 3, or at byte 4 for commands whose byte 3 is a
				// sub-command. Unknown command bytes are ignored.
				int command = e.report.Buffer[2];
				switch( command )
				{
					case 0x41: ReceiveLongAnswer( e.report ); break;
					case 0x44: ReceiveData( e.report ); break;
					case 0x53: ReceiveStatus( e.report ); break;
					case 0x4b: ReceiveKill( e.report ); break;
					case 0x4c: ReceiveLevel( e.report ); break;
					case 0x54: ReceiveTest( e.report ); break;
					case 0x48: ReceiveHelp( e.report, port ); break;
					case 0x4d: ReceiveMenu( e.report, port ); break;
					case 0x4e: ReceiveNetwork( e.report, port ); break;
					case 0x4f: ReceiveTabletMode( e.report, port ); break;
					case 0x55: ReceiveQuestion( e.report ); break;
					case 0x5a: ReceiveFirmware( e.report, port ); break;
				}
			}
			catch( Exception ) { }
		}
		#endregion

		/// <summary>
		/// Parses one chunk of a long answer: remote ID and a 16-bit timer value, both high byte
		/// first, question number and type, the total response size, a 1-based startByte, then up
		/// to 48 payload bytes. Answers of 48 bytes or fewer go straight to the participant queue.
		/// Longer ones are kept in partialAnswers and each chunk is acknowledged with
		/// SendLongAnswerFeedback, until a chunk whose remainder fits in 48 bytes completes them:
		/// for a 100-byte answer, the chunks at startByte 1 and 49 are stored and acknowledged, and
		/// the one at 97 is merged and queued.
		/// </summary>
		private void ReceiveLongAnswer( InputReport report )
		{
			byte[] temp2 = new byte[2];
            byte[] temp = new byte[48]; // variable payload, hardcode to max for now 
            byte[] longTemp = new byte[4];

			int pos = 3;
			temp2[1] = report.Buffer[pos++];
			temp2[0] = report.Buffer[pos++];
			short remoteNum = BitConverter.ToInt16( temp2, 0 );
			int questionNum = report.Buffer[pos++];
			int questionTypeValue = report.Buffer[pos++];

            longTemp[1] = report.Buffer[pos++];
            longTemp[0] = report.Buffer[pos++];
            ushort ms = BitConverter.ToUInt16(longTemp, 0);
            byte responseSize = report.Buffer[pos++];
            byte startByte = report.Buffer[pos++];
            // respEndByte marks where this chunk's payload stops: size 100 with startByte 49 gives
            // pos + 52, capped to pos + 48.
            int respEndByte = pos + (responseSize - (startByte-1));
            if (respEndByte > (pos + 48)) // Safety catch
                respEndByte = (pos + 48);
            bool returnToApp = true;
            if (responseSize > 48) // certainly not a chunk
                returnToApp = false;

            // The chunk is final when what remains from its 1-based startByte fits in 48 bytes:
            // 100 − 48 = 52 is not final, 100 − 96 = 4 is.
            bool finalSegment = ((responseSize - (startByte-1)) <= 48) ? true : false;
			byte b = 0x00;
			int count = 0;
            // Copies bytes until a 0xFF terminator, the chunk end, the report end or 48 bytes; the
            // 0xFF itself is not stored and unused slots stay zero.
            while( b != 0xff && (pos < respEndByte) && pos < report.Buffer.Length && count < temp.Length )
			{
				b = report.Buffer[pos++];
				if( b != 0xff )
					temp[count] = b;
				count++;
			}

            // Init Chunk session
            if (startByte == 1 && partialAnswers.ContainsKey(remoteNum))
                partialAnswers.Remove(remoteNum);

			// A startByte of 1 has just dropped any unfinished sequence for this remote, so a
			// restarted answer does not merge with an old one.
			RemoteAnswer answer = new RemoteAnswer();
			answer.Question = questionNum;
			answer.Type = (QuestionType)questionTypeValue;
			answer.Response = temp;
            answer.IsLongAnswer = true;
			// assumes clock speed of 450kHz
			float msTicks = ms * 2.23f;
			// The 16-bit value is scaled by 2.23 and rounded to an int: 1000 becomes 2230.
			answer.TimeStamp = System.Convert.ToInt32(msTicks);

            if (!returnToApp)
            {
                // Update local state
                if (partialAnswers.ContainsKey(remoteNum))
                {
                    RemoteAnswer currAnswer = partialAnswers[remoteNum];
                    // A chunk is accepted only when it continues the stored question and type and
                    // its startByte differs from the one kept in TimeStamp; a repeated or
                    // mismatched chunk is discarded but still acknowledged with its own startByte.
                    if ((currAnswer.Question == answer.Question) && (currAnswer.Type == answer.Type) && (currAnswer.TimeStamp != startByte))
                    {
                        // Got the next segment.
                        byte[] tempByteArr = MergeResponses(currAnswer.Response, answer.Response);

                        if (finalSegment)
                        {
                            answer.Response = tempByteArr;
                            returnToApp = true;
                        }
                        else
                        {
                            currAnswer.Response = tempByteArr;
                            // TimeStamp now holds the startByte of the last accepted chunk, which
                            // the check above compares against on the next report.
                            currAnswer.TimeStamp = (int) startByte; // Update the time stamp
                            partialAnswers[remoteNum] = currAnswer;
                            //Next number that we are waiting for...
                            SendLongAnswerFeedback(remoteNum, startByte, TestFeedback.Received);
                        }
                    }
                    else
                    {
                        // We got a packet in the wrong order, throw it away and ask for the next...
                        SendLongAnswerFeedback(remoteNum, startByte, TestFeedback.Received);
                    }
                }
                else
                {
                    // New
                    answer.TimeStamp = (int) startByte; // Update the time stamp
                    // The first chunk is stored with its startByte in TimeStamp, so its real
                    // timestamp is lost; the final event carries the timestamp of the last chunk.
                    partialAnswers.Add(remoteNum, answer);
                    SendLongAnswerFeedback(remoteNum, startByte, TestFeedback.Received);
                }
            }

            if (returnToApp)
            {
                // return to app
			RemoteEventArgs eventArgs = new RemoteEventArgs();
			eventArgs.Remote = remoteNum;
			eventArgs.Type = RemoteEventType.Question;
			eventArgs.Value = answer;

                // Reset local state if necessary.
                if (partialAnswers.ContainsKey(remoteNum))
                {
                    partialAnswers.Remove(remoteNum);
                }

			lock( participantQueue ) participantQueue.Enqueue( eventArgs );
		}
        }

        /// <summary>
        /// Concatenates the two arrays in full, so each 48-byte chunk buffer is appended whole; two
        /// chunks give 96 bytes.
        /// </summary>
        private byte[] MergeResponses(byte[] a1, byte[] a2)
        {
            byte[] a3 = new byte[a1.Length + a2.Length];
            Buffer.BlockCopy(a1, 0, a3, 0, a1.Length);
            Buffer.BlockCopy(a2, 0, a3, a1.Length, a2.Length);
            return a3;
        }

        /// <summary>
        /// Parses a single question report: remote ID and a 16-bit timer value, both high byte
        /// first, question number, type, then up to 33 answer bytes ending at 0xFF. TeacherResponse
        /// reports are instructor key presses and go to the instructor queue; every other type
        /// becomes a RemoteAnswer on the participant queue, whose bytes OnParticipantTimer later
        /// turns into text.
        /// </summary>
        private void ReceiveQuestion( InputReport report )
		{
			byte[] temp2 = new byte[2];
			byte[] longTemp = new byte[4];
			byte[] temp = new byte[33];

            // The first question report after Question() is dropped, whatever its remote or
            // content, and the flag is cleared.
            if (AskedQuestion)
            {
                AskedQuestion = false;
                return;
            }

            int pos = 3;
			temp2[1] = report.Buffer[pos++];
			temp2[0] = report.Buffer[pos++];
			short remoteNum = BitConverter.ToInt16( temp2, 0 );
			int questionNum = report.Buffer[pos++];
			int questionTypeValue = report.Buffer[pos++];
			longTemp[1] = report.Buffer[pos++];
			longTemp[0] = report.Buffer[pos++];
			ushort ms = BitConverter.ToUInt16( longTemp, 0 );
			//THIS IS 33/53 BASED ON NORMAL MESSAGE SIZING
			//AND USE OF EXTENDED FOR Q2...
			int count = 0;
			byte b = 0x00;
			while( b != 0xff && pos < report.Buffer.Length && count < temp.Length )
			{
				b = report.Buffer[pos++];
				if( b != 0xff )
					temp[count] = b;
				count++;
			}

			if( (int)QuestionType.TeacherResponse == questionTypeValue )
			{
				// Remote 0 is flashed for every instructor key report, including ones the repeat
				// filter below then drops.
				Flash( 0 );
				TeacherResponse response = new TeacherResponse();
				response.Command = (KeyPress)temp[0];
				response.TimeStamp = DateTime.Now.Ticks;
				bool ignoreRespose = false;

				if( lastResponse != null )
				{
					// DateTime ticks are 100 ns, so filterRate milliseconds × 10000 gives ticks:
					// 250 ms would be 2,500,000. With filterRate 0, only a repeat of the same
					// command stamped no later than the previous one is dropped.
					if( response.TimeStamp <= lastResponse.TimeStamp + ( filterRate * 10000 ) )
					{
						if( response.Command == lastResponse.Command )
							ignoreRespose = true;
					}
				}
				if( lastResponse == null || !ignoreRespose )
				{
					RemoteEventArgs eventArgs = new RemoteEventArgs();
					eventArgs.Remote = remoteNum;
					lastResponse = response;
					// A first byte of 0x58 marks a tablet soft key and 0x56 a virtual key, and in
					// both the second byte is the value; any other first byte is taken as a
					// KeyPress command.
					if( temp[0] == 0x58 )
					{
						eventArgs.Type = RemoteEventType.TabletSoftKey;
						byte iValue = temp[1];
						eventArgs.Value = (int)iValue;
					}
					else if( temp[0] == 0x56 )
					{
						eventArgs.Type = RemoteEventType.VirtualKey;
						VirtualKeyPress vkResponse = new VirtualKeyPress();
						vkResponse.Question = questionNum;
						vkResponse.Key = (char)( (int)temp[1] );
						eventArgs.Value = vkResponse;
					}
					else
					{
						eventArgs.Type = RemoteEventType.Instructor;
						InstructorCommand command = new InstructorCommand();
						byte valueB = temp[0];
						command.Question = questionNum;
						command.KeyPress = (KeyPress)valueB;
						eventArgs.Value = command;
					}
					lock( instructorQueue ) instructorQueue.Enqueue( eventArgs );
				}
			}
			else
			{
				RemoteEventArgs eventArgs = new RemoteEventArgs();
				eventArgs.Remote = remoteNum;
				RemoteAnswer answer = new RemoteAnswer();
				eventArgs.Type = RemoteEventType.Question;
				answer.Question = questionNum;
				answer.Type = (QuestionType)questionTypeValue;
				answer.Response = temp;
				answer.IsLongAnswer = false;
				// assumes clock speed of 450kHz
				float msTicks = ms * 2.23f;
				answer.TimeStamp = System.Convert.ToInt32(msTicks);
				eventArgs.Value = answer;
				lock( participantQueue ) participantQueue.Enqueue( eventArgs );
			}
		}

		/// <summary>
		/// Byte 3 selects the request. Most carry a remote ID high byte first and a few bytes
		/// packed into a small array as the event value. Sub-requests 0x07, 0x0b and 0x0e, and a
		/// 0x0d payload that does not parse as a short, return without an event; every other value
		/// ends up on the instructor queue.
		/// </summary>
		private void ReceiveData( InputReport report )
		{
			RemoteEventArgs eventArgs = new RemoteEventArgs();
			int pos = 3;
			int requestValue = report.Buffer[pos++];
			if( requestValue == 0x01 ) //name request
			{
				byte[] temp = new byte[2];
				temp[1] = report.Buffer[pos++];
				temp[0] = report.Buffer[pos++];
				short remoteNum = BitConverter.ToInt16( temp, 0 );
				eventArgs.Remote = remoteNum;
				eventArgs.Type = RemoteEventType.DataNameRequest;
			}
			else if( requestValue == 0x02 ) //chart request
			{
				eventArgs.Type = RemoteEventType.DataChartRequest;
			}
			else if( requestValue == 0x03 ) //help request
			{
				eventArgs.Type = RemoteEventType.DataHelpRequest;
			}
            else if (requestValue == 0x05) //answer data request
            {
                byte[] temp = new byte[2];
                temp[1] = report.Buffer[pos++];
                temp[0] = report.Buffer[pos++];
                short remoteNum = BitConverter.ToInt16(temp, 0);
                byte remoteQuestion = report.Buffer[pos++];
                byte remoteType = report.Buffer[pos++];
                byte[] d = new byte[2];
                d[0] = remoteQuestion;
                d[1] = remoteType;
                eventArgs.Remote = remoteNum;
                eventArgs.Type = RemoteEventType.DataAnswerDataRequest;
                eventArgs.Value = d;
            }
            else if (requestValue == 0x06) //skipped question info
            {
                byte[] temp = new byte[2];
                temp[1] = report.Buffer[pos++];
                temp[0] = report.Buffer[pos++];
                short remoteNum = BitConverter.ToInt16(temp, 0);
                byte questionNum = report.Buffer[pos++];
                eventArgs.Remote = remoteNum;
                eventArgs.Type = RemoteEventType.SkippedQuestion;
                eventArgs.Value = questionNum;
            }
            else if (requestValue == 0x07)
            {
                return;
            }
            else if (requestValue == 0x08) //long answer data request
            {
                byte[] temp = new byte[2];
                temp[1] = report.Buffer[pos++];
                temp[0] = report.Buffer[pos++];
                short remoteNum = BitConverter.ToInt16(temp, 0);
                byte remoteQuestion = report.Buffer[pos++];
                byte remoteType = report.Buffer[pos++];
                byte remoteLength = report.Buffer[pos++];
                byte[] d = new byte[3];
                d[0] = remoteQuestion;
                d[1] = remoteType;
                d[2] = remoteLength;
                eventArgs.Remote = remoteNum;
                eventArgs.Type = RemoteEventType.DataLongAnswerDataRequest;
                eventArgs.Value = d;
            }
            else if (requestValue == 0x09) //question text info request
            {
                byte[] temp = new byte[2];
                temp[1] = report.Buffer[pos++];
                temp[0] = report.Buffer[pos++];
                short remoteNum = BitConverter.ToInt16(temp, 0);
                byte remoteQuestion = report.Buffer[pos++];
                eventArgs.Remote = remoteNum;
                eventArgs.Type = RemoteEventType.DataQuestionTextInfoRequest;
                eventArgs.Value = remoteQuestion;
            }
            else if (requestValue == 0x0a) //question text data request
            {
                byte[] temp = new byte[2];
                temp[1] = report.Buffer[pos++];
                temp[0] = report.Buffer[pos++];
                short remoteNum = BitConverter.ToInt16(temp, 0);
                byte remoteQuestion = report.Buffer[pos++];
                byte textType = report.Buffer[pos++];
                byte startByte = report.Buffer[pos++];
                byte[] d = new byte[3];
                d[0] = remoteQuestion;
                d[1] = textType;
                d[2] = startByte;
                eventArgs.Remote = remoteNum;
                eventArgs.Type = RemoteEventType.DataQuestionTextDataRequest;
                eventArgs.Value = d;
            }
            else if (requestValue == 0x0b) //total remotes request
            {
                return;
            }
            else if (requestValue == 0x0c) //adaptive session navigation request
            {
                byte[] temp = new byte[2];
                temp[1] = report.Buffer[pos++];
                temp[0] = report.Buffer[pos++];
                short remoteNum = BitConverter.ToInt16(temp, 0);
                byte markedQuestion = report.Buffer[pos++];
                byte nextQuestion = report.Buffer[pos++];
                byte nextQuestionType = report.Buffer[pos++];
                byte[] d = new byte[3];
                d[0] = markedQuestion;
                d[1] = nextQuestion;
                d[2] = nextQuestionType;
                eventArgs.Remote = remoteNum;
                eventArgs.Type = RemoteEventType.DataAdaptiveSessionNav;
                eventArgs.Value = d;
            }
            else if (requestValue == 0x0d) //session info request
            {
                // Buffer[1] minus 2 is taken as the number of ASCII digits, clamped to the bytes
                // left and to zero: a length byte of 5 reads 3 bytes, and "042" parses to 42, sent
                // with remote 0.
                int inboundSize = report.Buffer[1] - 2;
                if (inboundSize > report.Buffer.Length - pos)
                    inboundSize = report.Buffer.Length - pos;
                if (inboundSize < 0)
                    inboundSize = 0;
                byte[] strBuffer = new byte[inboundSize];
                for (int i = 0; i < inboundSize; i++)
                {
                    strBuffer[i] = report.Buffer[pos++];
                }
                string special = System.Text.Encoding.ASCII.GetString(strBuffer);
                short result = (short)0;
                if(Int16.TryParse(special, out result))
                {
                    eventArgs.Remote = 0;
                    eventArgs.Type = RemoteEventType.DataPickSpecial;
                    eventArgs.Value = result;
                }
                else
                    return;
            }
            else if (requestValue == 0x0e) //answer count request
            {
                // Not implemented on base, not sent from base.
                return;
            }

			lock( instructorQueue ) instructorQueue.Enqueue( eventArgs );
		}

		/// <summary>
		/// Builds a new BaseStatus and also updates version, channel, cca and otherHost. The two
		/// version bytes are each printed as two hex digits and the result parsed as a decimal:
		/// 0x01 and 0x10 give "01.10", i.e. 1.1, while 0x01 and 0x01 give 1.01, below the 1.1
		/// threshold used by the question-text senders.
		/// </summary>
		private void ReceiveStatus( InputReport report )
		{
			status = new BaseStatus();
			byte[] temp = new byte[2];
			int pos = 3;
			temp[1] = report.Buffer[pos++];
			temp[0] = report.Buffer[pos++];
			status.Remotes = BitConverter.ToInt16( temp, 0 );
			status.Status = (Status)report.Buffer[pos++];
			status.Version = report.Buffer[pos++].ToString( "x2" ) + "." + report.Buffer[pos++].ToString( "x2" );
			status.LastReset = report.Buffer[pos++];
			version = (float)(Convert.ToDouble( status.Version, CultureInfo.InvariantCulture ));
			channel = report.Buffer[pos++];
			cca = report.Buffer[pos++];
			otherHost = report.Buffer[pos++];
			status.Channel = channel;
			status.CCA = cca;
			status.OtherHost = otherHost;
			RemoteEventArgs eventArgs = new RemoteEventArgs();
			eventArgs.Type = RemoteEventType.Status;
			eventArgs.Value = status;

			lock( instructorQueue ) instructorQueue.Enqueue( eventArgs );
		}

        /// <summary>
        /// Byte 3 is the test sub-command and the Rx handlers read from byte 4; Setup, Status and
        /// unknown values produce no event.
        /// </summary>
        private void ReceiveTest(InputReport report)
        {
            int result = report.Buffer[3];
            switch ((TestEventType)result)
            {
                case TestEventType.Setup: RxTestSetup(report); break;
                case TestEventType.InfoRequest: RxTestInfoRequest(report); break;
                case TestEventType.QuestionRequest: RxTestQuestionRequest(report); break;
                case TestEventType.Status: RxTestStatus(report); break;
                case TestEventType.AnswerData: RxTestAnswerData(report); break;
                case TestEventType.Completed: RxTestCompleted(report); break;
                case TestEventType.LongAnswerData: RxTestLongAnswerData(report); break;
                default: break;
            }
        }

        // N/A because the base is the one that cares about the Test Info per unit retaining their answer sets or not.
		private void RxTestSetup( InputReport report )
		{
		}

		/// <summary>
		/// Remote ID then a full 4-byte test number, both high byte first; the event is queued
		/// whatever the values.
		/// </summary>
		private void RxTestInfoRequest( InputReport report )
		{
			//[0]-CMD_TEST=0x74
			//[1]-CMD_TEST_INFO_REQUEST=0x00
			//[2-3]-Remote ID
			//[4-7]-TEST Number
			byte[] temp = new byte[2];
			byte[] temp2 = new byte[4];
			int pos = 4;
			temp[1] = report.Buffer[pos++];
			temp[0] = report.Buffer[pos++];
			short remoteID = BitConverter.ToInt16( temp, 0 );
			temp2[3] = report.Buffer[pos++];
			temp2[2] = report.Buffer[pos++];
			temp2[1] = report.Buffer[pos++];
			temp2[0] = report.Buffer[pos++];

			int testNumber = BitConverter.ToInt32( temp2, 0 );
			RemoteEventArgs args = new RemoteEventArgs();
			args.Type = RemoteEventType.Test;
			args.Remote = remoteID;
			TestEventArgs testArgs = new TestEventArgs();
			testArgs.TestNumber = testNumber;
			testArgs.Type = TestEventType.InfoRequest;
			args.Value = testArgs;
			lock( participantQueue ) participantQueue.Enqueue( args );
		}

		/// <summary>
		/// The test number follows only when activityID is 0, matching the frames
		/// TestModeQuestionRequest builds; otherwise TestNumber stays 0. The requested count and
		/// start number travel in a TestModeQuestionResponse value.
		/// </summary>
		private void RxTestQuestionRequest( InputReport report )
		{
			//[0]-CMD_TEST=0x74
			//[1]-CMD_TEST_QUESTION_REQUEST=0x01
			//[2-3]-Remote ID
			//[4-7]-TEST Number

			int testNumber = 0;
			byte[] temp = new byte[4];
			byte[] temp2 = new byte[2];
			int pos = 4;
			temp2[1] = report.Buffer[pos++];
			temp2[0] = report.Buffer[pos++];
			short remoteID = BitConverter.ToInt16( temp2, 0 );
			byte activityID = report.Buffer[pos++];
			if( activityID == 0 )
			{
				temp[3] = report.Buffer[pos++];
				temp[2] = report.Buffer[pos++];
				temp[1] = report.Buffer[pos++];
				temp[0] = report.Buffer[pos++];
				testNumber = BitConverter.ToInt32( temp, 0 );
			}

			byte numQ = report.Buffer[pos++];
			byte startNum = report.Buffer[pos++];
			RemoteEventArgs args = new RemoteEventArgs();
			args.Type = RemoteEventType.Test;
			TestEventArgs testArgs = new TestEventArgs();
			testArgs.Type = TestEventType.QuestionRequest;
			testArgs.TestNumber = testNumber;
			testArgs.ActivityID = activityID;
			TestModeQuestionResponse response = new TestModeQuestionResponse();
			response.NumQuestions = numQ;
			response.StartNumber = startNum;
			testArgs.Value = response;
			args.Remote = remoteID;
			args.Value = testArgs;
			lock( participantQueue ) participantQueue.Enqueue( args );
		}

        // N/A because the base is the one that cares about the Test Status.
		private void RxTestStatus( InputReport report )
		{
		}

        // Capture an individual test answer and process it...
		private void RxTestAnswerData( InputReport report )
		{
			// Same optional test number as the other test handlers. The answer, up to 33 bytes
			// ending at 0xFF, is turned into text with GetAnswerString here on the HID event
			// thread, so the event already carries a string.
			byte[] temp = new byte[2];
			byte[] longTemp = new byte[4];
			byte[] temp2 = new byte[33];

			int pos = 4;
			temp[1] = report.Buffer[pos++];
			temp[0] = report.Buffer[pos++];
			short remoteNum = BitConverter.ToInt16( temp, 0 );
			int activityID = report.Buffer[pos++];
			int testNumber = 0;
			if( activityID == 0 )
			{
				longTemp[3] = report.Buffer[pos++];
				longTemp[2] = report.Buffer[pos++];
				longTemp[1] = report.Buffer[pos++];
				longTemp[0] = report.Buffer[pos++];
				testNumber = BitConverter.ToInt32( longTemp, 0 );
			}
			int questionNum = report.Buffer[pos++];
			int questionTypeValue = report.Buffer[pos++];
			int count = 0;
			byte b = 0x00;
			while( b != 0xff && pos < report.Buffer.Length && count < temp2.Length )
			{
				b = report.Buffer[pos++];
				if( b != 0xff )
					temp2[count] = b;
				count++;
			}
			string answer = GetAnswerString( (QuestionType)questionTypeValue, temp2 );
			
			RemoteEventArgs args = new RemoteEventArgs();
			args.Type = RemoteEventType.Test;
			args.Remote = remoteNum;
			TestEventArgs testArgs = new TestEventArgs();
			testArgs.Type = TestEventType.AnswerData;
			testArgs.TestNumber = testNumber;
			testArgs.ActivityID = (byte) activityID;
			TestModeAnswerResponse response = new TestModeAnswerResponse();
			response.QuestionNumber = (short)questionNum;
			response.Type = (QuestionType)questionTypeValue;
			response.Answer = answer;
			response.IsLongAnswer = false;
			testArgs.Value = response;
			args.Value = testArgs;
			lock( participantQueue ) participantQueue.Enqueue( args );
		}

        // Process that a unit has compeleted the test package and is not waiting any additional content.
		private void RxTestCompleted( InputReport report )
		{
			// Reads the remote ID and, when activityID is 0, the 4-byte test number; queues a
			// Completed test event.
			byte[] temp2 = new byte[4];
			byte[] temp3 = new byte[2];
			int pos = 4;
			temp3[1] = report.Buffer[pos++];
			temp3[0] = report.Buffer[pos++];
			short remoteID = BitConverter.ToInt16( temp3, 0 );
			byte activityID = report.Buffer[pos++];
			int testNumber = 0;
			if( activityID == 0 )
			{
				temp2[3] = report.Buffer[pos++];
				temp2[2] = report.Buffer[pos++];
				temp2[1] = report.Buffer[pos++];
				temp2[0] = report.Buffer[pos++];
				testNumber = BitConverter.ToInt32( temp2, 0 );
			}

			RemoteEventArgs args = new RemoteEventArgs();
			args.Type = RemoteEventType.Test;
			args.Remote = remoteID;
			TestEventArgs testArgs = new TestEventArgs();
			testArgs.Type = TestEventType.Completed;
			testArgs.TestNumber = testNumber;
			testArgs.ActivityID = activityID;
			args.Value = testArgs;
			lock( participantQueue ) participantQueue.Enqueue( args );
		}

		/// <summary>
		/// Test counterpart of ReceiveLongAnswer, but each chunk is turned into a string first and
		/// the strings are joined, so trimming happens per chunk. A stored entry's ActivityID holds
		/// the last accepted startByte; the event sent to the application is built from the final
		/// chunk and carries the real activity ID. Each stored or rejected chunk is acknowledged
		/// with TestModeLongAnswerFeedback.
		/// </summary>
		private void RxTestLongAnswerData( InputReport report )
        {
            byte[] temp = new byte[2];
            byte[] longTemp = new byte[4];
            byte[] temp2 = new byte[48]; // protocol can only return a max amount at the base specified...

            int pos = 4;
            temp[1] = report.Buffer[pos++];
            temp[0] = report.Buffer[pos++];
            short remoteNum = BitConverter.ToInt16(temp, 0);
            int activityID = report.Buffer[pos++];
            int testNumber = 0;
            if(activityID == 0)
            {
                longTemp[3] = report.Buffer[pos++];
                longTemp[2] = report.Buffer[pos++];
                longTemp[1] = report.Buffer[pos++];
                longTemp[0] = report.Buffer[pos++];
                testNumber = BitConverter.ToInt32(longTemp, 0);
            }
            int questionNumber = report.Buffer[pos++];
            int questionTypeValue = report.Buffer[pos++];
            int totalLen = report.Buffer[pos++];
            byte startByte = report.Buffer[pos++];
            // A startByte of 1 starts a new sequence and drops any unfinished one for this remote.
            if (startByte == 1 && partialTestAnswers.ContainsKey(remoteNum))
                partialTestAnswers.Remove(remoteNum);

            bool returnToApp = true;
            if (totalLen > 48)
                returnToApp = false;

            // This counts the remaining length from the 1-based startByte, as ReceiveLongAnswer
            // does. Example: totalLen 100 with startByte 49 leaves 52, which is not final, and
            // startByte 97 leaves 4, which is final.
            bool finalSegment = ((totalLen - (startByte - 1)) <= 48) ? true : false;

            int count = 0;
            byte b = 0x00;
            while (b != 0xff && pos < report.Buffer.Length && count < temp2.Length)
            {
                b = report.Buffer[pos++];
                if (b != 0xff)
                    temp2[count] = b;
                count++;
            }
            string answer = GetAnswerString((QuestionType)questionTypeValue, temp2);

            TestEventArgs testArgs = new TestEventArgs();
            testArgs.Type = TestEventType.AnswerData;
            testArgs.TestNumber = testNumber;
            testArgs.ActivityID = (byte)activityID;
            TestModeAnswerResponse response = new TestModeAnswerResponse();
            response.QuestionNumber = (short)questionNumber;
            response.Type = (QuestionType)questionTypeValue;
            response.Answer = answer;
            response.IsLongAnswer = true;
            testArgs.Value = response;

            if (!returnToApp)
            {
                // Update local state
                if (partialTestAnswers.ContainsKey(remoteNum))
                {
                    TestEventArgs currAnswer = partialTestAnswers[remoteNum];
                    TestModeAnswerResponse currResponse = currAnswer.Value as TestModeAnswerResponse;
                    // A chunk continues the stored answer only with the same test and question
                    // number and a startByte different from the one kept in ActivityID; anything
                    // else is discarded and acknowledged.
                    if ((currAnswer.TestNumber == testNumber) && (currResponse.QuestionNumber == questionNumber) && (currAnswer.ActivityID != startByte))
                    {
                        // Got the next segment.
                        string tempStr = currResponse.Answer + response.Answer;

                        if (finalSegment)
                        {
                            response.Answer = tempStr;
                            returnToApp = true;
                        }
                        else
                        {
                            currResponse.Answer = tempStr;
                            // ActivityID now records this chunk's startByte for the repeat check
                            // on the next chunk.
                            currAnswer.ActivityID = startByte;
                            partialTestAnswers[remoteNum] = currAnswer;
                            TestModeLongAnswerFeedback(remoteNum, testNumber, (byte)activityID, TestStatus.Started, (short)questionNumber, startByte, TestFeedback.Received);
                        }
                    }
                    else
                    {
                        // We got a packet in the wrong order, throw it away and ask for the next...
                        TestModeLongAnswerFeedback(remoteNum, testNumber, (byte)activityID, TestStatus.Started, (short)questionNumber, startByte, TestFeedback.Received);
                    }
                }
                else
                {
                    // New
                    testArgs.ActivityID = startByte;
                    // First chunk of a sequence; testArgs goes in with its ActivityID replaced by
                    // the startByte.
                    partialTestAnswers.Add(remoteNum, testArgs);
                    TestModeLongAnswerFeedback(remoteNum, testNumber, (byte)activityID, TestStatus.Started, (short)questionNumber, startByte, TestFeedback.Received);
                }
            }

            if (returnToApp)
            {
                // reset local after final
                if (partialTestAnswers.ContainsKey(remoteNum))
                {
                    partialTestAnswers.Remove(remoteNum);
                }

                RemoteEventArgs args = new RemoteEventArgs();
            args.Type = RemoteEventType.Test;
            args.Remote = remoteNum;
            args.Value = testArgs;
                lock (participantQueue) participantQueue.Enqueue(args);
        }
        }

		/// <summary>
		/// Remote ID high byte first, then a one-byte level, queued as a Level event.
		/// </summary>
		private void ReceiveLevel( InputReport report )
		{
			byte[] temp = new byte[2];
			int pos = 3;
			temp[1] = report.Buffer[pos++];
			temp[0] = report.Buffer[pos++];
			short remoteNum = BitConverter.ToInt16( temp, 0 );
			int level = report.Buffer[pos++];

			RemoteEventArgs eventArgs = new RemoteEventArgs();
			eventArgs.Remote = remoteNum;
			eventArgs.Type = RemoteEventType.Level;
			eventArgs.Value = level;
			lock( participantQueue ) participantQueue.Enqueue( eventArgs );
		}

		private void ReceiveKill( InputReport report )
		{
			byte[] temp = new byte[2];
			int pos = 3;
			temp[1] = report.Buffer[pos++];
			temp[0] = report.Buffer[pos++];
			short remoteNum = BitConverter.ToInt16( temp, 0 );

			RemoteEventArgs eventArgs = new RemoteEventArgs();
			eventArgs.Remote = remoteNum;
			eventArgs.Type = RemoteEventType.Kill;
			lock( participantQueue ) participantQueue.Enqueue( eventArgs );
		}

		/// <summary>
		/// Help codes the remote clears itself need no reply. Every other code, such as a raised
		/// hand, is echoed back as 0x68, the remote ID and the code through the port that sent the
		/// report, before the Help event is queued.
		/// </summary>
		private void ReceiveHelp( InputReport report, LorleRo.LorvatorHIDBase port )
		{
			byte[] temp = new byte[3];
			int pos = 3;
			temp[1] = report.Buffer[pos++];
			temp[0] = report.Buffer[pos++];
			short remote = BitConverter.ToInt16( temp, 0 );
			RemoteHelp help = (RemoteHelp)report.Buffer[pos++];

			switch( help )
			{
				case RemoteHelp.SoftwareClearHelp:  //Remote obviously clearing his help, no response needed				 
					break;
				case RemoteHelp.SoftwareClearAll:  //no response needed
					break;
				default:  //HARDWARE_HAND_RAISED or CMD_INSTRUCTOR_CLEAR_HELP - ACK receiving to the Remote
					byte[] cmd = new byte[4];
					cmd[0] = 0x68;
					cmd[1] = temp[1];
					cmd[2] = temp[0];
					cmd[3] = (byte)help;
					port.Write( cmd, 0, 4 );
					break;
			}

			RemoteEventArgs eventArgs = new RemoteEventArgs();
			if( help == RemoteHelp.InstructorClearAll )
				eventArgs.Remote = 0;
			eventArgs.Remote = remote;
			eventArgs.Type = RemoteEventType.Help;
			eventArgs.Value = help;
			lock( participantQueue ) participantQueue.Enqueue( eventArgs );
		}

		/// <summary>
		/// Byte 3 is the sub-command. Protocol and server versions are parsed, but only sub-command
		/// 2 queues an event, whose value is the server version's two bytes, low byte first.
		/// </summary>
		private void ReceiveTabletMode( InputReport report, LorleRo.LorvatorHIDBase port )
		{
			int pos = 4;
			byte[] temp = new byte[2];
			//protocol & server version
			temp[1] = report.Buffer[pos++];
			temp[0] = report.Buffer[pos++];
			short protocol = BitConverter.ToInt16( temp, 0 );
			temp[1] = report.Buffer[pos++];
			temp[0] = report.Buffer[pos++];
			short server = BitConverter.ToInt16( temp, 0 );
			if( report.Buffer[3] == 1 )
			{
				//session requested
			}
			else if( report.Buffer[3] == 2 )
			{
				//tablet mode exit
				RemoteEventArgs eventArgs = new RemoteEventArgs();
				eventArgs.Type = RemoteEventType.TabletModeExit;
				eventArgs.Value = temp;
				lock( instructorQueue ) instructorQueue.Enqueue( eventArgs );
			}
		}

		/// <summary>
		/// Bytes 4 and 5 are copied in received order, not swapped like ID fields elsewhere. An
		/// item selection is acknowledged with 0x6D 0x05 and the item byte before its event is
		/// queued; ShowNewList, ClearList and unknown values produce nothing.
		/// </summary>
		private void ReceiveMenu( InputReport report, LorleRo.LorvatorHIDBase port )
		{
			int ident = report.Buffer[3];
			//lookup for the appropriate handler - the other stuff can be safely ignored..
			switch((MenuSubCommand)ident)
			{
                case MenuSubCommand.ListRequest:
                    byte[] temp3 = new byte[2];
                    temp3[0] = report.Buffer[4];
                    temp3[1] = report.Buffer[5];
                    RemoteEventArgs eventArgs3 = new RemoteEventArgs();
                    eventArgs3.Type = RemoteEventType.TabletRequestListInfo;
                    eventArgs3.Value = temp3;
                    lock( instructorQueue ) instructorQueue.Enqueue( eventArgs3 );
                    break;

                case MenuSubCommand.RequestItemData:
                    byte[] temp = new byte[2];
                    temp[0] = report.Buffer[4];
                    temp[1] = report.Buffer[5];
                    RemoteEventArgs eventArgs = new RemoteEventArgs();
                    eventArgs.Type = RemoteEventType.TabletRequestListData;
                    eventArgs.Value = temp;
                    lock( instructorQueue ) instructorQueue.Enqueue( eventArgs );
                    break;

                case MenuSubCommand.ItemSelect:
                    //send ack to the BT256 sending the selection
                    int byteValue2 = report.Buffer[4];
                    byte[] cmd = new byte[3] { 0x6d, 0x05, 0x00 };
                    cmd[2] = (byte)byteValue2;
                    port.Write( cmd, 0, cmd.Length );

                    RemoteEventArgs eventArgs2 = new RemoteEventArgs();
                    eventArgs2.Type = RemoteEventType.TabletListItemSelected;
                    eventArgs2.Value = byteValue2;
                    lock( instructorQueue ) instructorQueue.Enqueue( eventArgs2 );
                    break;

                //extended list item
                case MenuSubCommand.ExtendedListItemDataRequest:
                    byte[] temp2 = new byte[2];
                    temp2[0] = report.Buffer[4];
                    temp2[1] = report.Buffer[5];
                    RemoteEventArgs eventArgs4 = new RemoteEventArgs();
                    eventArgs4.Type = RemoteEventType.InstructorRequestExtendedListData;
                    eventArgs4.Value = temp2;
                    lock( instructorQueue ) instructorQueue.Enqueue( eventArgs4 );
                    break;

                case MenuSubCommand.ShowNewList:
                case MenuSubCommand.ClearList:
                    break;
			}
		}

		/// <summary>
		/// Sub-commands are matched in decimal; 18 and 19 are the numeric-ID and text-ID login
		/// forms.
		/// </summary>
		private void ReceiveNetwork( InputReport report, LorleRo.LorvatorHIDBase port )
		{
			int subCommand = report.Buffer[3];
			switch( subCommand )
			{
				case 0:  RxNetworkSession( report ); break;
				case 5:  RxNetworkOtherHost( report ); break;
				case 18: RxNetworkRemoteLogin( report, port ); break;
				case 19: RxNetworkRemoteLoginASCII( report, port ); break;
				case 21: RxNetworkUserLogin( report ); break;
				case 22: RxNetworkUserInfo( report ); break;
				case 23: RxNetworkAcceptLogin( report ); break;
				case 24: RxNetworkDenyLogin( report ); break;
				case 30: RxNetworkLastHostSession( report ); break;
				case 31: RxNetworkRestorePreviousSession( report ); break;
			}
		}

		/// <summary>
		/// Rebuilds the 24-bit session ID high byte first (01 23 45 gives 0x012345) and releases
		/// GetHostID's wait.
		/// </summary>
		private void RxNetworkSession( InputReport report )
		{
			int pos = 4;
			byte[] temp = new byte[4];
			temp[2] = report.Buffer[pos++];
			temp[1] = report.Buffer[pos++];
			temp[0] = report.Buffer[pos++];
			sessionID = BitConverter.ToInt32( temp, 0 );
			mre.Set();
		}

		/// <summary>
		/// Reads a 3-byte serial, the assigned remote ID, a 4-byte user ID, the login type and a
		/// 16-bit type value, each high byte first. The login is acknowledged with 0x6E 0x12 and
		/// the remote ID before the NetworkLogin event is queued.
		/// </summary>
		private void RxNetworkRemoteLogin( InputReport report, LorleRo.LorvatorHIDBase port )
		{
			byte[] temp = new byte[4];
			byte[] temp2 = new byte[2];
			byte[] uid = new byte[4];
			byte[] typeVal = new byte[2];
			int pos = 4;
			//Should be remote-serial, decode and discard for now.
			temp[2] = report.Buffer[pos++];
			temp[1] = report.Buffer[pos++];
			temp[0] = report.Buffer[pos++];
			//assigned remote ID
			temp2[1] = report.Buffer[pos++];
			temp2[0] = report.Buffer[pos++];
			//get UID for this user (ID which would be scancode, qbc, etc.)  in base were temporarily assigned
			uid[3] = report.Buffer[pos++];
			uid[2] = report.Buffer[pos++];
			uid[1] = report.Buffer[pos++];
			uid[0] = report.Buffer[pos++];
			//get login type
			int loginType = report.Buffer[pos++];
			//below: para length (NUMERIC_LOGIN) - deprecated?
			typeVal[1] = report.Buffer[pos++];
			typeVal[0] = report.Buffer[pos++];

			byte[] cmd = new byte[4];
			cmd[0] = 0x6e;
			cmd[1] = 0x12;
			cmd[2] = temp2[1];
			cmd[3] = temp2[0];
			port.Write( cmd, 0, 4 );

			RemoteLogin login = new RemoteLogin();
			login.LoginType = (LoginType)loginType;
			//look up by system id and not barcode
			login.UserID = BitConverter.ToInt32( uid, 0 ).ToString();
			login.TypeValue = BitConverter.ToInt16( typeVal, 0 );
			RemoteEventArgs eventArgs = new RemoteEventArgs();
			eventArgs.Type = RemoteEventType.NetworkLogin;
			eventArgs.Remote = BitConverter.ToInt16( temp2, 0 );
			eventArgs.RemoteSerial = BitConverter.ToInt32( temp, 0 );
			eventArgs.Value = login;

			lock( participantQueue ) participantQueue.Enqueue( eventArgs );
		}

		/// <summary>
		/// Same layout as the numeric login without the 4-byte user ID; after the type value come a
		/// length byte and the ID text. Acknowledged with 0x6E 0x13 and the remote ID.
		/// </summary>
		private void RxNetworkRemoteLoginASCII( InputReport report, LorleRo.LorvatorHIDBase port )
		{
			byte[] temp = new byte[4];
			byte[] temp2 = new byte[2];
			byte[] ascii = new byte[15];
			byte[] typeVal = new byte[2];
			int pos = 4;
			//Should be remote-serial, decode and discard for now.
			temp[2] = report.Buffer[pos++];
			temp[1] = report.Buffer[pos++];
			temp[0] = report.Buffer[pos++];
			//assigned remote ID
			temp2[1] = report.Buffer[pos++];
			temp2[0] = report.Buffer[pos++];
			//get login type
			int loginType = report.Buffer[pos++];
			//below: para length (NUMERIC_LOGIN) - deprecated?
			typeVal[1] = report.Buffer[pos++];
			typeVal[0] = report.Buffer[pos++];
			int typeLen = report.Buffer[pos++];
			// Up to 15 ID bytes are read, and fewer if the report is shorter. Unused bytes stay
			// zero, and are trimmed from the decoded UserID.
			if( typeLen > ascii.Length )
				typeLen = ascii.Length;
			if( typeLen > report.Buffer.Length - pos )
				typeLen = report.Buffer.Length - pos;
			for( int i = 0; i < typeLen; i++ )
				ascii[i] = report.Buffer[pos++];

			byte[] cmd = new byte[4];
			cmd[0] = 0x6e;
			cmd[1] = 0x13;
			cmd[2] = temp2[1];
			cmd[3] = temp2[0];
			port.Write( cmd, 0, 4 );

			RemoteLogin login = new RemoteLogin();
			login.LoginType = (LoginType)loginType;
			login.UserID = System.Text.Encoding.GetEncoding(encoding).GetString(ascii).TrimEnd('\0');
			login.TypeValue = BitConverter.ToInt16( typeVal, 0 );
			RemoteEventArgs eventArgs = new RemoteEventArgs();
			eventArgs.Type = RemoteEventType.NetworkLogin;
			eventArgs.Remote = BitConverter.ToInt16( temp2, 0 );
			eventArgs.RemoteSerial = BitConverter.ToInt32( temp, 0 );
			eventArgs.Value = login;

			lock( participantQueue ) participantQueue.Enqueue( eventArgs );
		}

		private void RxNetworkDenyLogin( InputReport report )
		{  //actually the host devie would do this

		}

		/// <summary>
		/// Decodes the reply's fields but discards them; no event is raised.
		/// </summary>
		private void RxNetworkAcceptLogin( InputReport report )
		{  //actually the host devie would do this

			byte[] temp = new byte[2];
			byte[] temp2 = new byte[2];
			byte[] temp3 = new byte[4];
			int pos = 4;
			temp[1] = report.Buffer[pos++];
			temp[0] = report.Buffer[pos++];
			//tempid
			temp2[1] = report.Buffer[pos++];
			temp2[0] = report.Buffer[pos++];
			//uid
			temp3[2] = report.Buffer[pos++];
			temp3[1] = report.Buffer[pos++];
			temp3[0] = report.Buffer[pos++];
			//not used.. - we see switch tids to remoteids and decode uid
			int d1 = BitConverter.ToInt32( temp3, 0 );
			short d2 = BitConverter.ToInt16( temp2, 0 );
			short d3 = BitConverter.ToInt16( temp, 0 );
		}

		private void RxNetworkUserLogin( InputReport report )
		{  //not used...

		}

		/// <summary>
		/// One byte after the remote ID is skipped; the 3-byte UID and other-host ID follow, each
		/// high byte first. The event goes to the hardware queue, so HardwareEvent raises it.
		/// </summary>
		private void RxNetworkOtherHost( InputReport report )
		{
			int pos = 4;
			byte[] remoteCheckin = new byte[2];
			byte[] threeByte = new byte[4];
			byte[] fourByte = new byte[4];
			remoteCheckin[1] = report.Buffer[pos++];
			remoteCheckin[0] = report.Buffer[pos++];
			pos++;
			threeByte[2] = report.Buffer[pos++];
			threeByte[1] = report.Buffer[pos++];
			threeByte[0] = report.Buffer[pos++];
			fourByte[2] = report.Buffer[pos++];
			fourByte[1] = report.Buffer[pos++];
			fourByte[0] = report.Buffer[pos++];
			// NOTE: from last remote the checkin of a remote already bound to another host - too late to do anything
			//   Packet Revision ( ... , token, otherhostid[2], emptyby,  rfuid[3], mist_id[3]), 
			short remoteID = BitConverter.ToInt16( remoteCheckin, 0 );
			int remoteUID = BitConverter.ToInt32( threeByte, 0 );
			int otherHostID = BitConverter.ToInt32( fourByte, 0 );
			RemoteEventArgs eventArgs = new RemoteEventArgs();
			eventArgs.Type = RemoteEventType.ChannelConflict;
			eventArgs.Remote = remoteID;
			eventArgs.RemoteSerial = remoteUID;
			eventArgs.Value = otherHostID;

			lock( hardwareQueue ) hardwareQueue.Enqueue( eventArgs );
		}

		/// <summary>
		/// Parses a remote ID and a 4-byte login value and discards both; no event is raised.
		/// </summary>
		private void RxNetworkUserInfo( InputReport report )
		{
			int pos = 4;
			byte[] temp = new byte[2];
			byte[] temp2 = new byte[4];
			temp[1] = report.Buffer[pos++];
			temp[0] = report.Buffer[pos++];
			temp2[3] = report.Buffer[pos++];
			temp2[2] = report.Buffer[pos++];
			temp2[1] = report.Buffer[pos++];
			temp2[0] = report.Buffer[pos++];
			short remoteID = BitConverter.ToInt16( temp, 0 );
			int loginTypeUID = BitConverter.ToInt32( temp2, 0 );
		}

		/// <summary>
		/// Fills recoveredSession before setting mre, so GetLastSession finds the value in place
		/// when its wait ends.
		/// </summary>
		private void RxNetworkLastHostSession( InputReport report )
		{
			int pos = 4;
			byte[] idBytes = new byte[4];
			idBytes[2] = report.Buffer[pos++];
			idBytes[1] = report.Buffer[pos++];
			idBytes[0] = report.Buffer[pos++];
			recoveredSession = new SessionInfo();
			recoveredSession.SessionID = BitConverter.ToInt32( idBytes, 0 );
			recoveredSession.SessionType = (SessionType)report.Buffer[pos++];
			recoveredSession.SessionSize = (SessionSize)report.Buffer[pos++];

			mre.Set();
		}

		/// <summary>
		/// The status byte is read but not used; the signal only releases a waiting caller.
		/// </summary>
		private void RxNetworkRestorePreviousSession( InputReport report )
		{
			int pos = 4;
			byte status = report.Buffer[pos];
			mre.Set();
		}

		/// <summary>
		/// Any of these four bootloader replies releases the current mre waiter; other bootloader
		/// commands are ignored.
		/// </summary>
		private void ReceiveFirmware( InputReport report, LorleRo.LorvatorHIDBase port )
		{
			BootloaderCommand cmd = (BootloaderCommand)report.Buffer[3];
			switch( cmd )
			{
				case BootloaderCommand.StartProgramming:
				case BootloaderCommand.ProgrammingComplete:
				case BootloaderCommand.Reset:
				case BootloaderCommand.Data:
					mre.Set();  //quick check for now...
					break;
			}
		}

		/// <summary>
		/// Turns raw answer bytes into text, judged mostly by the first byte, so Response must hold
		/// at least one byte. Values 129–159, and 160 or more unless the encoding name contains
		/// 8859-5 and the type is not multiple-mark, are bitmaps whose mask bits give letters: 0x85
		/// gives "AC". Type-specific rules below may replace that result. Anything still empty and
		/// not marked as no answer is decoded from the whole array with the configured encoding.
		/// </summary>
		private string GetAnswerString(QuestionType questionType, byte[] Response)
        {
            string answerString = String.Empty;
            bool isBitmapped = false;
			byte ansValue = (Response[0]);
            bool isSpecial = false;

            if (ansValue > 128 && ansValue < 160)
            {
                isSpecial = true;
            }
            if (ansValue >= 160)
            {
                if ((!encoding.Contains("8859-5")) || Util.IsMultipleMark(questionType))
                {
                    isSpecial = true;
                }
            }
			if( isSpecial )
			{
				if( ( ansValue & 0x81 ) == 0x81 )
					answerString += "A";
				if( (ansValue & 0x82) == 0x82 )
					answerString += "B";
				if( (ansValue & 0x84) == 0x84 )
					answerString += "C";
				if( (ansValue & 0x88) == 0x88 )
					answerString += "D";
				if( (ansValue & 0x90) == 0x90 )
					answerString += "E";
				if( (ansValue & 0xA0) == 0xA0 )
					answerString += "F";
			}
			// For open and yes/no surveys and spontaneous sequences, 0x01 means no answer.
			if( questionType == QuestionType.SurveyOpen ||
				questionType == QuestionType.SurveyYesNo ||
				Util.IsSpontaneousSequence( questionType ) )
			{
				if( ansValue == 0x01 )
				{
					answerString = string.Empty;
					isBitmapped = true;
				}
			}
			// A single bit for multiple choice overwrites any bitmap result with one letter, and
			// 0x60 means no answer; for multiple mark, 0x80 with no letter bits means no answer.
			if( Util.IsMultipleChoice( questionType ) )
			{
				if( ansValue == 0x01 )
					answerString = "A";
				if( ansValue == 0x02 )
					answerString = "B";
				if( ansValue == 0x04 )
					answerString = "C";
				if( ansValue == 0x08 )
					answerString = "D";
				if( ansValue == 0x10 )
					answerString = "E";
				if( ansValue == 0x20 )
					answerString = "F";
				if( ansValue == 0x60 )
				{
					answerString = string.Empty;
					isBitmapped = true;
				}
			}
			else if( Util.IsMultipleMark( questionType ) )
			{
				if( ansValue == 0x80 )
				{
					answerString = string.Empty;
					isBitmapped = true;
				}
			}
			// 0x01 means no answer and the listed codes map to -5 … -1 and "10"; other values fall
			// through to text decoding.
			if( Util.IsRatingScale( questionType ) )
			{
				if( ansValue == 0x01 )
				{
					answerString = string.Empty;
					isBitmapped = true;
				}
				//USE DEC2HEX VALUE BELOW: -5 is 43 ... 10 is 58
				if( ansValue == 0x2B )
					answerString = "-5";
				if( ansValue == 0x2C )
					answerString = "-4";
				if( ansValue == 0x2D )
					answerString = "-3";
				if( ansValue == 0x2E )
					answerString = "-2";
				if( ansValue == 0x2F )
					answerString = "-1";
				if( ansValue == 0x3A )
					answerString = "10";
			}

            // Decoding uses the whole array, so zero padding becomes NUL characters, which the
            // trims below remove from the ends.
            if (answerString.Length == 0 && !isBitmapped)
            {
                    Encoding enc = Encoding.GetEncoding(encoding);
                    answerString = enc.GetString(Response);
            }
            // QZD-509
            if (questionType == QuestionType.TextEntry_100)
            {
                answerString = answerString.Trim('\0');
            }
            else
            {
                answerString = answerString.Trim('\0', (char)15);
                answerString = answerString.Replace((char)15, ';');
            }

            // Reverses the Y/N to T/F mapping SendDataAnswerData applies, for yes/no surveys.
            if (questionType == QuestionType.SurveyYesNo)
            {
                if (answerString == "T")
                    answerString = "Y";
                if (answerString == "F")
                    answerString = "N";
            }
            return answerString;
        }

		/// <summary>
		/// Passes this as the sender, not the sender argument; the timers hand in their state,
		/// which Open set to this anyway.
		/// </summary>
		protected virtual void OnRemoteEvent( object sender, RemoteEventArgs e )
		{
			if( f != null )
				f( this, e );
		}

		protected virtual void OnHardwareEvent( object sender, RemoteEventArgs e )
		{
			if( g != null )
				g( this, e );
		}

		/// <summary>
		/// Upper bounds are exclusive: 60 gives 0x00, 61 and 125 give 0x01, 250 gives 0x02, 500
		/// gives 0x03, and 501 or more 0x04; zero or negative counts give 0x00.
		/// </summary>
		private byte GetClassSizeFlag( int numStudents )
		{
			if( numStudents < 61 )
				return 0x00;  //standard class size
			if( numStudents < 126 )
				return 0x01;  //jumbo class size
			if( numStudents < 251 )
				return 0x02;  //extra large class size
			if( numStudents < 501 )
				return 0x03;  //gigantic class size
			return 0x04;      //over 500
		}
	}
}

/*
 * Drives a classroom response base over a serial port. Public methods build short command packets
 * and write them under a lock on the port object. port_DataReceived reads one command byte per
 * call and hands the rest of the packet to a matching Receive or Rx method. Those parsers turn the
 * bytes into RemoteEventArgs and push them onto instructorQueue or participantQueue rather than
 * raising the event on the reading thread. Two timers started by Open drain the queues every 200
 * ms and 100 ms and raise RemoteEvent, decoding participant answers with GetAnswerString at that
 * point. Multi-byte numbers are sent and read high byte first, and parsed replies and events both
 * depend on Open having hooked the handler and started the timers.
 */
using System;
using System.Collections;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Diagnostics;
using System.Collections.Generic;

using Lorvator.Shared;

namespace Lorvator.Remotes
{
    /// <summary>
    /// Constructs RemoteBase objects for control of the Lorvator base.
    /// </summary>
    [Guid("2EC38351-5F10-4BBC-B4B3-107A218DA2E4")]
    [ComSourceInterfaces(typeof(IRemoteEvents))]
    [ClassInterface(ClassInterfaceType.None)]
    public class RemoteBase : IRemoteBase, IDisposable
    {
        #region Member Variables

        /// <summary>
        /// Shared by every instance because it is static. GetHostID resets it and waits on it, and
        /// RxNetworkSession sets it whenever any instance parses a session reply.
        /// </summary>
        public static ManualResetEvent mre = new ManualResetEvent(false);

        /// <summary>
        /// True only while GetHostID is waiting for its reply; RxNetworkSession then leaves the
        /// version and checksum bytes of the session reply unread.
        /// </summary>
        private bool waitingForSession = false;
        /// <summary>
        /// Last status parsed by ReceiveStatus; null until the base answers the request sent by
        /// GetStatus.
        /// </summary>
        private BaseStatus status;

        /// <summary>
        /// Delegate behind the RemoteEvent event; the add and remove accessors combine into it and
        /// OnRemoteEvent invokes it.
        /// </summary>
        RemoteEventHandler c;

        /// <summary>
        /// Status, data and instructor key press events, filled on the receiving thread under lock
        /// and drained by OnInstructorTimer, which also uses the queue as its lock object.
        /// </summary>
        private Queue<RemoteEventArgs> instructorQueue;
        /// <summary>
        /// Events from remotes (answers, help, level, kill, login, test mode), drained by
        /// OnParticipantTimer, which also uses the queue as its lock object.
        /// </summary>
        private Queue<RemoteEventArgs> participantQueue;
        /// <summary>
        /// Both timers are created by Open and disposed by Close; this one fires OnInstructorTimer
        /// every 200 ms and the other fires OnParticipantTimer every 100 ms.
        /// </summary>
        System.Threading.Timer instructorTimer = null;
        System.Threading.Timer participantTimer = null;

        /// <summary>
        /// Port object used for all traffic. It is also the lock taken around writes and, through
        /// port_DataReceived, around every parsed packet, so a write waits until the packet being
        /// read is consumed.
        /// </summary>
        private SerialPort serialPort;

        /// <summary>
        /// Filled from the three-byte number in a session reply, returned by GetHostID, and
        /// readable or settable through SessionID.
        /// </summary>
        private int sessionID = 0;
        /// <summary>
        /// Set by Question before it writes its 'u' packet so the next 'U' packet is taken as the
        /// echo; ReceiveQuestion then reads three bytes and clears the flag.
        /// </summary>
        private bool AskedQuestion = false;

        /// <summary>
        /// Name passed to Encoding.GetEncoding when GetAnswerString falls back to decoding the raw
        /// answer bytes as text; changed through TextEncoding.
        /// </summary>
        private string encoding = "iso-8859-1";

        private System.ComponentModel.License license;
        /// <summary>
        /// Window in milliseconds in which a repeated instructor key press is dropped; with 0 only
        /// a repeat carrying the very same tick count is dropped.
        /// </summary>
        private int filterRate = 0;
        /// <summary>
        /// Most recent instructor key press that was passed on; the duplicate window is measured
        /// from it, not from presses that were dropped.
        /// </summary>
        private TeacherResponse lastResponse = null;


        /// <summary>
        /// Firmware version parsed from the status reply, 0 until then. AcceptLogin and
        /// RxNetworkAcceptLogin each handle one more byte when it is at least 0.932.
        /// </summary>
        private float version = 0;
        #endregion
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public RemoteBase()
        {
            // LicenseManager.Validate throws when no valid license is found, so construction stops
            // before any queue or port exists; Dispose releases the license.
            license = LicenseManager.Validate(typeof(RemoteBase), this);
            filterRate = 0;

            // Queues exist from construction, so receive handlers and timer callbacks never find
            // them null, even before Open runs.
            instructorQueue = new Queue<RemoteEventArgs>();
            participantQueue = new Queue<RemoteEventArgs>();

            version = 0f;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public RemoteBase(string ComPort)
        {
            license = LicenseManager.Validate(typeof(RemoteBase), this);
            filterRate = 0;

            instructorQueue = new Queue<RemoteEventArgs>();
            participantQueue = new Queue<RemoteEventArgs>();

            version = 0f;

            // The port object is created but neither opened nor hooked to port_DataReceived;
            // Open() later replaces it with a fresh instance of the same name, and GetHostID opens
            // it if needed.
            serialPort = new SerialPort(ComPort);
        }

        #endregion

        #region Dispose
        /// <summary>
        /// Releases the license.
        /// </summary>
        public void Dispose()
        {
            // Only the license is released; timers and port stay until Close is called. Clearing
            // the field makes a second Dispose do nothing.
            if (license != null)
            {
                license.Dispose();
                license = null;
            }
        }
        #endregion
        #region Properties & Methods

        #region Properties


        /// <summary>
        /// Each status reply builds a new BaseStatus, so a caller holding an older object keeps its
        /// values; null before the first reply.
        /// </summary>
        public BaseStatus Status
        {
            get
            {
                return status;
            }
        }


        /// <summary>
        /// Overridden method.  Returns Lorvator Host & COM port number that the base resides on.
        /// </summary>
        /// <returns>A formated string representing the base on which this object resides.</returns>
        public override string ToString()
        {
            // A generic USB label is returned when no port object exists; otherwise the label
            // includes the port name.
            if (serialPort != null)
                return "Lorvator Host (" + serialPort.PortName + ")";
            return "Lorvator USB Host";
        }

        /// <summary>
        /// Sets the character encoding used when sending text data to the base.
        /// </summary>
        public string TextEncoding
        {
            // Write-only and not checked here; an unknown name fails only when GetAnswerString
            // calls Encoding.GetEncoding inside a timer callback, where the exception is traced.
            set 
            { 
                encoding = value; 
            }
        }
        #endregion
        #region Methods

        #region Private Methods
        /// <summary>
        /// Timer Callback
        /// </summary>
        private void OnInstructorTimer(object state)
        {
            // TryEnter skips this tick instead of blocking when a receive handler is enqueuing or
            // an earlier tick is still raising events; the records wait for the next 200 ms tick.
            if (Monitor.TryEnter(instructorQueue))
            {
                try
                {
                // The lock is held for the whole loop, so a receive handler that wants to enqueue
                // blocks until all counted events are raised. If a handler throws, the catch ends
                // the loop: that event is gone, but later records stay queued for the next tick.
                int numRecords = instructorQueue.Count;
                for (int i = 0; i < numRecords; i++)
                {
                    RemoteEventArgs e = instructorQueue.Dequeue();
                    OnRemoteEvent(state, e);
                }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.ToString());
                }
                finally
                {
                    Monitor.Exit(instructorQueue);
                }
            }
        }

        /// <summary>
        /// Timer Callback
        /// </summary>
        private void OnParticipantTimer(object state)
        {
            // Same pattern as OnInstructorTimer on the participant queue every 100 ms; a tick that
            // cannot take the lock is skipped.
            if (Monitor.TryEnter(participantQueue))
            {
                try
                {
                int numRecords = participantQueue.Count;
                if (numRecords > 0)
                {
                    for (int i = 0; i < numRecords; i++)
                    {
                        RemoteEventArgs e = participantQueue.Dequeue(); //Get the queued event.

                        // Question answers arrive as raw bytes and become text here, on the timer
                        // thread, so the TextEncoding in force when the event is raised applies,
                        // not the one at receipt.
                        if (e.Type == RemoteEventType.Question)
                        {
                            RemoteAnswer answer = e.Value as RemoteAnswer;
                            if (answer != null)
                            {
                                // For example, a response starting with 0x85 on a multiple-choice
                                // type becomes "AC"; GetAnswerString holds the full rules.
                                answer.Answer = GetAnswerString( answer.Type, answer.Response );
                                e.Value = answer;
                            }
                        }

                        OnRemoteEvent(state, e);
                    }
                }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.ToString());
                }
                finally
                {
                    Monitor.Exit(participantQueue);
                }
            }
        }
        #endregion
        #region DetectBase
        /// <summary>
        /// Autodetects USB bases.
        /// </summary>
        /// <returns>Returns a list of all the USB connected devices.</returns>
        public static ArrayList DetectBase()
        {            
            ArrayList devices = new ArrayList();
            StringBuilder path = new StringBuilder("");
            uint i = 0;
            int status = 0;

            status = DeviceInfo.EnumerateDevices(i, "ports", path);
            i++;

            // Indexes are tried from 0 upwards until EnumerateDevices returns -1 or -2; any other
            // status lets the scan go on to the next index.
            while (status != -2 && status != -1)
            {
                // Only entries whose path starts with the fixed prefix are kept, so other ports on
                // the machine are skipped; the list holds those path strings.
                if (path.ToString().StartsWith("Lorvator"))
                {
                    devices.Add(path.ToString());
                }

                status = DeviceInfo.EnumerateDevices(i, "ports", path);
                i++;
            }

            return devices;

        }
        #endregion
        #region StaticToggle
        /// <summary>
        /// Toggles a free form question to Host IR frequency.
        /// </summary>
        /// <param name="Port">String representing the device port.</param>
        public static void Toggle( string Port )
        {
            // Works on a port name alone and needs no instance or open port; the instance Toggle
            // passes its own port name to the same call.
            DeviceInfo.ToggleBase( Port );
        }
        #endregion
        #region GetHostID
        /// <summary>
        /// Gets the session ID.
        /// </summary>
        /// <returns>Returns an int representing the session ID.</returns>
        public int GetHostID()
        {
            // Returns 0 when no port object exists; the same 0 comes back when any step throws.
            if ( serialPort == null )
                return 0;

            try
            {
                if (!serialPort.IsOpen)
                    serialPort.Open(false);

                //clear the buffers.
                serialPort.DiscardInBuffer(); 
                serialPort.DiscardOutBuffer();

                // Seven-byte 'n' packet with subcommand 0 and every session byte zero;
                // ConfigureSession writes the same layout with a real number, and RxNetworkSession
                // sets mre when the session reply is parsed.
                byte[] nBuffer = new byte[7];
                nBuffer[0] = (byte)'n';
                nBuffer[1] = 0;
                nBuffer[2] = 0;
                nBuffer[3] = (byte)0; //high byte
                nBuffer[4] = (byte)0; //low byte
                nBuffer[5] = (byte)0;
                nBuffer[6] = (byte)0;

                // Set before the write because the reply can be parsed on the receiving thread
                // before WaitOne starts, and RxNetworkSession must already see the flag.
                waitingForSession = true;

                // Resetting before the write means only a reply arriving after this point releases
                // the wait; a Set left from an earlier reply would otherwise return at once.
                mre.Reset();

                lock (serialPort)
                {
                    serialPort.Write( nBuffer, 0, 7 );
                }

                // Waits up to five seconds. On timeout sessionID is still returned and holds its
                // earlier value: 0 on a new object, or whatever SessionID or a previous reply
                // stored.
                mre.WaitOne( 5000, false );

                //the connection is established and SessionID has been established.
                waitingForSession = false;
                return sessionID;

            }
            catch( Exception ex )
            {
                Trace.WriteLine( ex.ToString() );
                return 0;
            }
        }
        #endregion
        #region Remote Event Handler

        /// <summary>
        /// Exposes events for remote events.  This should be treated as a form delegate and used with the += and -= operators.
        /// </summary>
        public event RemoteEventHandler RemoteEvent
        {
            // Synchronized locks the instance for add and remove, so concurrent subscriptions do
            // not lose handlers; raising in OnRemoteEvent takes no lock.
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                c += value;
            }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                c -= value;
            }
        }
        #endregion
        #region VB Interop Methods

        /// <summary>
        /// VB Interop Method, not used.
        /// </summary>
        public void SetTabletMode( TabletMode mode, int id )
        {}
        /// <summary>
        /// VB Interop Method, not used.
        /// </summary>
        public void ForceChannelScan( HostChannel channel ) 
        {}
        /// <summary>
        /// VB Interop Method, not used.
        /// </summary>
        public void SendGenericData(byte settingCode, ref byte[] data)
        {}
        /// <summary>
        /// VB Interop Method, not used.
        /// </summary>
        public void MenuClearList() 
        {}
        /// <summary>
        /// VB Interop Method, not used.
        /// </summary>
        public void MenuShowList(ListType type, int numChildren ) 
        {}
        /// <summary>
        /// VB Interop Method, not used.
        /// </summary>
        public void MenuShowList(ListType type, int numChildren, bool isResponse ) 
        {}
        /// <summary>
        /// VB Interop Method, not used.
        /// </summary>
        public void MenuSendItemData(int item, int children, string text ) 
        {}
        /// <summary>
        /// VB Interop Method, not used.
        /// </summary>
        public void MenuSendItemData(int item, int children, string text, bool selectable ) 
        {}

        #endregion
        #region IRemoteObserver Methods

        /// <summary>
        /// Exposed method from the IRemoteObserver interface.
        /// </summary>
        /// <param name="sender">Must be sent a valid remote command.</param>
        /// <param name="e">The command to send.</param>
        protected virtual void OnRemoteEvent(object sender, RemoteEventArgs e)
        {
            // Called only from the timer callbacks, never directly from the serial receive path,
            // so handlers run on thread-pool threads, not a UI thread.
            if (c != null)
                c(this, e);
        }

        /// <summary>
        /// Internal serial port handler.
        /// </summary>
        /// <param name="sender">Object triggering the event.</param>
        /// <param name="e">The data to handle.</param>
        private void port_DataReceived(object sender, System.EventArgs e)
        {

            try
            {
                // Locks the port for the whole packet, the same object the write methods lock.
                // ReceiveHelp and RxNetworkRemoteLogin write from inside this lock, which Monitor
                // allows because it is reentrant for the same thread.
                Monitor.Enter(sender);

                SerialPort port = (SerialPort)sender;

                // Exactly one command byte is consumed per call, so each Receive method must read
                // its whole packet for the next call to start on a command byte; bytes matching no
                // case are dropped.
                int temp = port.ReadByte();

                switch (temp)
                {
                    // Most of these letters are uppercase forms of commands this class writes
                    // ('d', 's', 'k', 't', 'h', 'n', 'u').
                    case 'D':
                        ReceiveData(port);
                        break;						
                    case 'S':
                        ReceiveStatus(port);						
                        break;
                    case 'K':
                        ReceiveKill(port);						
                        break;
                    case 'L':
                        ReceiveLevel(port);						
                        break;
                    case 'T':
                        ReceiveTest(port);
                        break;
                    case 'H':
                        ReceiveHelp(port);						
                        break;
                    case 'N':
                        ReceiveNetwork(port);						
                        break;
                    case 'U':
                        ReceiveQuestion(port);						
                        break;
                    // These five match the lowercase letters written by Flash, SendFeedback,
                    // InvalidDataQ2 and NoMultipleAnswersQ2; ReceiveFeedback only consumes the
                    // remote number that follows.
                    case 'F':
                    case 'G':
                    case 'R':
                    case 'V':
                    case 'W':
                        ReceiveFeedback(port);						
                        break;
                    default:
                        break;
                }
            }
            catch (Exception exe)
            {
            }
            finally
            {
                Monitor.Exit(sender);
            }

        }
        #endregion
        #region SerialPort Receive Methods

        /// <summary>
        /// Receives Data.
        /// </summary>
        private void ReceiveData(SerialPort port)
        {
            // Waits only for the one-byte data type; each branch then waits again for its own
            // fields.
            while (port.BytesToRead < 1)
                continue;

            RemoteEventArgs e = new RemoteEventArgs();

            int type = port.ReadByte();

            // Type 1 carries a remote number; types 2 and 3 carry nothing more and their events
            // have no remote set.
            if (type == 1/*DATA_COMMAND_NAME_REQUEST*/)
            {
                byte[] buff = new byte[2];
                while (port.BytesToRead < 2) ;
                // Remote numbers come high byte first: bytes 0x01 0x2C go to buff[1] and buff[0]
                // and, with BitConverter little-endian as on common Windows hardware, give 300.
                buff[1] = (byte)port.ReadByte();
                buff[0] = (byte)port.ReadByte();

                Int16 i = BitConverter.ToInt16(buff, 0);

                e.Remote = i;
                e.Type = RemoteEventType.DataNameRequest;
                
            }
            else if (type == 2)
            {
                e.Type = RemoteEventType.DataChartRequest;
            }
            else if (type == 3 /* DATA_COMMAND_HELP_REQUEST */)
            {
                e.Type = RemoteEventType.DataHelpRequest;
            }
            else if (type == 4 /* DATA_COMMAND_RESPONSE_REQUEST */)
            {
                // Six bytes follow type 4 and are consumed to keep the stream aligned; the queued
                // event keeps its default fields, as it does for any type not listed here.
                byte[] buff = port.Read(6);
            }
            else if (type == 5 /* DATA_PARTICIPANT_ANSWER_DATA_REQUEST */)
            {
                // Type 5 carries a remote number followed by two value bytes, passed on as a
                // two-byte array in the order received.
                byte[] buff = new byte[2];
                while (port.BytesToRead < 2) ;
                buff[1] = (byte)port.ReadByte();
                buff[0] = (byte)port.ReadByte();

                Int16 remote = BitConverter.ToInt16(buff, 0);
                byte temp = (byte)port.ReadByte();
                byte temp2 = (byte)port.ReadByte();

                byte[] vals = new byte[2];
                vals[0] = temp; vals[1] = temp2;

                e.Remote = remote;
                e.Type = RemoteEventType.DataAnswerDataRequest;
                e.Value = vals;
            }
            else if (type == 6 /* DATA_SKIPPED_QUESTION_REQUEST */)
            {
                // Type 6 carries a remote number and one byte, passed on boxed as the event Value.
                byte[] buff = new byte[2];
                while (port.BytesToRead < 2) ;
                buff[1] = (byte)port.ReadByte();
                buff[0] = (byte)port.ReadByte();

                Int16 remote = BitConverter.ToInt16( buff, 0 );

                byte temp = (byte)port.ReadByte();

                e.Remote = remote;
                e.Type = RemoteEventType.SkippedQuestion;
                e.Value = temp;
            }
            else if( type == 7 )
            {
                // Type 7 ends the packet without queuing anything.
                return;
            }
            
            //queue up the response.
            lock (instructorQueue)
            {
                // Data events go to the instructor queue, so they are raised on the 200 ms timer.
                instructorQueue.Enqueue( e );
            }
        
        }
        /// <summary>
        /// Receives Status.
        /// </summary>
        private void ReceiveStatus(SerialPort port)
        {
            // Status reply: remote count, status code and three version bytes.
            while (port.BytesToRead < 5)
                continue;

            byte[] s = port.Read(5);

            // A new object each time, so a caller holding an earlier Status keeps its values.
            status = new BaseStatus();

            status.Remotes = Convert.ToInt32(s[0]);
            status.Status = (Status)s[1];
            // Each version byte is printed as hex without padding: bytes 0x00, 0x09, 0x32 give
            // "0.932", which also becomes the float version 0.932 compared by the login methods.
            status.Version = s[2].ToString("x") + "." + s[3].ToString("x") + s[4].ToString("x");
            version = (float)Convert.ToDouble(status.Version);

            // create the event to tell the instructor
            RemoteEventArgs e = new RemoteEventArgs();
            e.Type = RemoteEventType.Status;
            e.Value = status;

            // add to queue.
            lock (instructorQueue) instructorQueue.Enqueue( e );
        }
        /// <summary>
        /// Receives Test event.
        /// </summary>
        private void ReceiveTest(SerialPort port)
        {
            // Waits for four buffered bytes before reading the subtype byte; each Rx method then
            // waits for its own byte count.
            while (port.BytesToRead < 4)
                continue;

            // Subtype values are those of TestEventType; all six listed subtypes read their fields
            // from the same port.
            TestEventType type = (TestEventType)port.ReadByte();

            switch(type)
            {
                case TestEventType.Setup:           //setup HRC
                    RxTestSetup( port );
                    break;
                case TestEventType.InfoRequest:     //remote asking for test info
                    RxTestInfoRequest( port );
                    break;
                case TestEventType.QuestionRequest: //remote asking for question
                    RxTestQuestionRequest( port );
                    break;
                case TestEventType.Status:          //not used in Impact
                    RxTestStatus( port );
                    break;
                case TestEventType.AnswerData:      //remote response questions
                    RxTestAnswerData( port );
                    break;
                case TestEventType.Completed:        //remote are done.
                    RxTestCompleted( port );
                    break;
                default:
                    break;

            }
        }
        /// <summary>
        /// Receives Test Setup.
        /// </summary>
        private void RxTestSetup( SerialPort port )
        {
            // Setup packet: a four-byte index high byte first and four single bytes; all eight are
            // read so the stream stays aligned, and no event is queued.
            while( port.BytesToRead < 8 )
                continue;

            byte[] index = new byte[4];
            index[3] = (byte)port.ReadByte();
            index[2] = (byte)port.ReadByte();
            index[1] = (byte)port.ReadByte();
            index[0] = (byte)port.ReadByte();
            byte cmd = (byte)port.ReadByte();
            byte val = (byte)port.ReadByte();
            byte arg1 = (byte)port.ReadByte();
            byte arg2 = (byte)port.ReadByte();
        }
        /// <summary>
        /// Receives Test Info Request
        /// </summary>
        private void RxTestInfoRequest(SerialPort port)
        {
            // Remote number (two bytes) then test number (four bytes), both high byte first: 00 05
            // 00 00 01 02 gives remote 5 and test 258.
            while (port.BytesToRead < 6)
                continue;

            byte[] index = new byte[4];
            byte[] indexr = new byte[2];
            indexr[1] = (byte)port.ReadByte();
            indexr[0] = (byte)port.ReadByte();
            Int16 remote = BitConverter.ToInt16(indexr, 0);
            index[3] = (byte)port.ReadByte();
            index[2] = (byte)port.ReadByte();
            index[1] = (byte)port.ReadByte();
            index[0] = (byte)port.ReadByte();
            Int32 val = BitConverter.ToInt32(index, 0);

            RemoteEventArgs e = new RemoteEventArgs();
            e.Type = RemoteEventType.Test;
            e.Remote = remote;

            TestEventArgs tea = new TestEventArgs();
            tea.TestNumber = val;
            tea.Type = TestEventType.InfoRequest;
                                    
            e.Value = tea;

            // Test events go to the participant queue as RemoteEventType.Test, with a
            // TestEventArgs value whose Type tells the subtypes apart.
            lock (participantQueue) participantQueue.Enqueue(e);
        }
        /// <summary>
        /// Receives Test Question Request.
        /// </summary>
        private void RxTestQuestionRequest(SerialPort port )
        {
            // Five bytes is the short form; when the activity ID is 0 four test-number bytes come
            // before count and start, the same optional-field rule TestModeQuestionRequest uses
            // when writing.
            while( port.BytesToRead < 5 )
                continue;

            int index = 0;
            byte[] indexRaw = new byte[4];
            byte[] remoteRaw = new byte[2];
            remoteRaw[1] = (byte)port.ReadByte();
            remoteRaw[0] = (byte)port.ReadByte();
            Int16 remote = BitConverter.ToInt16(remoteRaw, 0);
            byte activityID = (byte)port.ReadByte();
            // Activity ID 0 means a four-byte test number follows; any other ID leaves TestNumber
            // at 0.
            if (activityID == 0)
            {
                indexRaw[3] = (byte)port.ReadByte();
                indexRaw[2] = (byte)port.ReadByte();
                indexRaw[1] = (byte)port.ReadByte();
                indexRaw[0] = (byte)port.ReadByte();

                index = BitConverter.ToInt32(indexRaw, 0);
            }
            byte count = (byte)port.ReadByte();
            byte start = (byte)port.ReadByte();
            
            RemoteEventArgs e = new RemoteEventArgs();
            e.Type = RemoteEventType.Test;

            TestEventArgs tea = new TestEventArgs();
            tea.Type = TestEventType.QuestionRequest;
            tea.TestNumber = index;
            tea.ActivityID = activityID;

            TestModeQuestionResponse tmqr = new TestModeQuestionResponse();
            tmqr.NumQuestions = count;
            tmqr.StartNumber = start;

            tea.Value = tmqr;

            e.Remote = remote;
            e.Value = tea;

            lock (participantQueue) participantQueue.Enqueue(e);
        }
        /// <summary>
        /// Receives Test Status.
        /// </summary>
        private void RxTestStatus(SerialPort port)
        {
            // Two bytes are consumed so the stream stays aligned; no event is queued.
            while (port.BytesToRead < 2)
                continue;

            int numQ2 = port.ReadByte();
            int numQ1 = port.ReadByte();
        }
        /// <summary>
        /// Receives Test Answer Data.
        /// </summary>
        private void RxTestAnswerData(SerialPort port )
        {
            while (port.BytesToRead < 6)
                continue;

            int index = 0;
            byte[] indexRaw = new byte[4];
            byte[] remoteID = new byte[2];
            byte[] Response = new byte[33];

            remoteID[1] = (byte)port.ReadByte();
            remoteID[0] = (byte)port.ReadByte();
            Int16 remote = BitConverter.ToInt16(remoteID, 0);
            byte activityID = (byte)port.ReadByte();
            if (activityID == 0)
            {
                indexRaw[3] = (byte)port.ReadByte();
                indexRaw[2] = (byte)port.ReadByte();
                indexRaw[1] = (byte)port.ReadByte();
                indexRaw[0] = (byte)port.ReadByte();

                index = BitConverter.ToInt32(indexRaw, 0);
            }
            // After the optional test number come the question number and the question type that
            // GetAnswerString uses to decode the response.
            byte questionNumber = (byte)port.ReadByte();
            byte type = (byte)port.ReadByte();

            // Response bytes run until a 255 terminator. Only the first 33 are stored and the rest
            // are read and dropped, so the loop always consumes the whole answer; the terminator
            // itself is not stored.
            int j = 0;
            byte b = 0;
            while (b != 255)        // Until ends with 255
            {
                b = (byte)port.ReadByte();
                if (b != 255 && j < Response.Length)
                    Response[j] = b;

                ++j;
            }
            
            // create the event to tell the student.
            string answer = GetAnswerString( (QuestionType)type, Response );
                        
            RemoteEventArgs e = new RemoteEventArgs();
            e.Type = RemoteEventType.Test;
            e.Remote = remote;

            TestEventArgs tea = new TestEventArgs();
            tea.Type = TestEventType.AnswerData;
            tea.TestNumber = index;
            tea.ActivityID = activityID;

            TestModeAnswerResponse tmar = new TestModeAnswerResponse();
            tmar.QuestionNumber = questionNumber;
            tmar.Type = (QuestionType)type;
            tmar.Answer = answer;

            tea.Value = tmar;

            e.Value = tea;

            lock (participantQueue) participantQueue.Enqueue(e);
        }
        /// <summary>
        /// Receives Test Completed.
        /// </summary>
        private void RxTestCompleted(SerialPort port)
        {
            // Three bytes cover remote and activity; a zero activity ID adds four test-number
            // bytes, read as in the other test parsers.
            while (port.BytesToRead < 3)
                continue;

            byte activityID;

            int index = 0;
            byte[] indexRaw = new byte[4];
            byte[] remoteID = new byte[2];

            remoteID[1] = (byte)port.ReadByte();
            remoteID[0] = (byte)port.ReadByte();
            Int16 remote = BitConverter.ToInt16( remoteID, 0 );
            activityID = (byte)port.ReadByte();
            if (activityID == 0)
            {
                indexRaw[3] = (byte)port.ReadByte();
                indexRaw[2] = (byte)port.ReadByte();
                indexRaw[1] = (byte)port.ReadByte();
                indexRaw[0] = (byte)port.ReadByte();

                index = BitConverter.ToInt32(indexRaw, 0);
            }

            RemoteEventArgs e = new RemoteEventArgs();
            e.Type = RemoteEventType.Test;
            e.Remote = remote;

            TestEventArgs tea = new TestEventArgs();
            tea.Type = TestEventType.Completed;
            tea.TestNumber = index;
            tea.ActivityID = activityID;

            e.Value = tea;

            lock (participantQueue) participantQueue.Enqueue( e );
        }
        /// <summary>
        /// Receives Level.
        /// </summary>
        private void ReceiveLevel(SerialPort port)
        {
            byte[] remote = new byte[2];
            while (port.BytesToRead < 3)
                continue;

            remote[1] = (byte)port.ReadByte();
            remote[0] = (byte)port.ReadByte();

            // Remote number high byte first, then one level byte passed on boxed as an int in
            // Value.
            Int16 r = BitConverter.ToInt16(remote, 0);
            int level = port.ReadByte();

            RemoteEventArgs e = new RemoteEventArgs();
            e.Remote = r;
            e.Type = RemoteEventType.Level;
            e.Value = level;

            lock (participantQueue) participantQueue.Enqueue(e);
        }
        /// <summary>
        /// Receives Kill.
        /// </summary>
        private void ReceiveKill(SerialPort port)
        {
            // Only the remote number follows; the Kill event carries no value.
            byte[] remote = new byte[2];
            while (port.BytesToRead < 2)
                continue;

            remote[1] = (byte)port.ReadByte();
            remote[0] = (byte)port.ReadByte();

            Int16 r = BitConverter.ToInt16(remote, 0);

            RemoteEventArgs e = new RemoteEventArgs();
            e.Remote = r;
            e.Type = RemoteEventType.Kill;

            lock (participantQueue) participantQueue.Enqueue(e);
        }
        /// <summary>
        /// Receives Help.
        /// </summary>
        private void ReceiveHelp(SerialPort port)
        {
            // temp[1] receives the high byte and temp[0] the low byte, so the pair can be echoed
            // below in the order received.
            byte[] temp = new byte[3];
            byte[] helpRequest;

            while (port.BytesToRead < 3)
                continue;

            temp[1] = (byte)port.ReadByte();
            temp[0] = (byte)port.ReadByte();

            Int16 remote = BitConverter.ToInt16(temp, 0);

            // The third byte is the help type, cast to RemoteHelp.
            RemoteHelp type = (RemoteHelp)port.ReadByte();

            switch (type)
            {
                case RemoteHelp.SoftwareClearHelp:
                    break;
                case RemoteHelp.SoftwareClearAll:
                    break;
                // For every help type except the two software clear types, the base is sent 'h',
                // the remote bytes in received order and the same type byte, the layout
                // AcknowledgeHelp uses with a fixed type.
                default:
                    helpRequest = new byte[4];

                    helpRequest[0] = (byte)'h';
                    helpRequest[1] = temp[1];
                    helpRequest[2] = temp[0];
                    helpRequest[3] = (byte)type;

                    // lock(port) re-enters the Monitor port_DataReceived already holds on the same
                    // object, so it does not block.
                    lock (port)
                    {
                        port.Write(helpRequest, 0, 4);
                    }

                    break;
            }

            RemoteEventArgs e = new RemoteEventArgs();
            if (type == RemoteHelp.InstructorClearAll)
            {
                e.Remote = 0;
            }
            e.Remote = remote;
            // Every help packet, the clear types included, is queued as a Help event carrying its
            // RemoteHelp value.
            e.Type = RemoteEventType.Help;
            e.Value = type;

            lock (participantQueue) participantQueue.Enqueue(e);
        }
        /// <summary>
        /// Receives Network commands.
        /// </summary>
        private void ReceiveNetwork(SerialPort port)
        {
            // Reads the subcommand without waiting for it to be buffered; each handler then
            // consumes its own fields. The numbers match those this class writes after an 'n'
            // command byte.
            int j = port.ReadByte();

            switch (j)
            {
                case 0 /* REQUEST_COMMAND_SESSION */ : // session aquisition & status. (hail)
                    RxNetworkSession(port);
                    break;
                // Ready and question replies carry one and two trailing bytes that are read and
                // dropped.
                case 1 /* REQUEST_COMMAND_READY */:
                    port.ReadByte();
                    break;
                case 2 /* REQUEST_COMMAND_QUESTION */:
                    port.ReadByte();
                    port.ReadByte();
                    break;
                case 18	/* REQUEST_COMMAND_RESPONSE_REMOTE_LOGIN */:
                    RxNetworkRemoteLogin(port);
                    break;
                case 21 /* XX_REQUEST_COMMAND_USER_LOGIN */:
                    RxNetworkUserLogin(port);
                    break;
                case 22 /* XX_REQUEST_COMMAND_USER_INFO */:
                    RxNetworkUserInfo(port);
                    break;
                case 23 /* REQUEST_COMMAND_ACCEPT_LOGIN */:
                    RxNetworkAcceptLogin(port);
                    break;
                case 24 /* REQUEST_COMMAND_DENY_LOGIN */:
                    RxNetworkDenyLogin(port);
                    break;
                // Cancel, reserved and unknown subcommands consume nothing more.
                case 19 /* REQUEST_COMMAND_RESERVED */:
                case 20 /* REQUEST_COMMAND_CANCEL_LOGIN */:
                default:
                    break;
            }
        }
        /// <summary>
        /// Receives a response on Session aquisiton (Hail)
        /// </summary>
        private void RxNetworkSession(SerialPort port)
        {
            // Session reply: a three-byte session number high byte first, then version and
            // checksum. s[3] stays 0, so bytes 01 02 03 give session 66051 (0x010203).
            byte[] s = new byte[4];
            while (port.BytesToRead < 5)
                continue;

            s[2] = (byte)port.ReadByte();
            s[1] = (byte)port.ReadByte();
            s[0] = (byte)port.ReadByte();

            sessionID = BitConverter.ToInt32(s, 0);
            // Signalled as soon as the number is stored, releasing GetHostID; since mre is static
            // this releases a wait in any instance.
            mre.Set();// signal getSessionID that we got a sessionid

            // While GetHostID is waiting, the version and checksum bytes are not read here.
            if (!waitingForSession)
            {
                port.ReadByte(); // this is the version
                port.ReadByte(); // checksum
            }
        }
        /// <summary>
        /// Receives remote login
        /// </summary>
        private void RxNetworkRemoteLogin(SerialPort port)
        {
            // Login packet: three-byte remote serial, two-byte remote number, four-byte user ID, a
            // login type byte and a two-byte type value, all high byte first.
            while (port.BytesToRead < 12)
                continue;

            byte[] hID = new byte[4];
            byte[] remote = new byte[2];
            byte[] userID = new byte[4];
            byte[] typeValue = new byte[2];

            hID[2] = (byte)port.ReadByte();
            hID[1] = (byte)port.ReadByte();
            hID[0] = (byte)port.ReadByte();
            remote[1] = (byte)port.ReadByte();
            remote[0] = (byte)port.ReadByte();
            userID[3] = (byte)port.ReadByte();
            userID[2] = (byte)port.ReadByte();
            userID[1] = (byte)port.ReadByte();
            userID[0] = (byte)port.ReadByte();
            int type = port.ReadByte();
            typeValue[1] = (byte)port.ReadByte();
            typeValue[0] = (byte)port.ReadByte();


            // acknowledge that we heard them
            byte[] ack = new byte[4];
            // The acknowledgement repeats subcommand 18 with the remote number in received order;
            // it needs no lock of its own because port_DataReceived already holds the port's
            // Monitor.
            ack[0] = (byte)'n';
            ack[1] = 18;
            ack[2] = remote[1];
            ack[3] = remote[0];

            port.Write(ack, 0, 4);

            RemoteLogin login = new RemoteLogin();
            login.LoginType = (LoginType)type;
            // UserID becomes its decimal text: bytes 00 00 30 39 give "12345".
            login.UserID = BitConverter.ToInt32( userID, 0 ).ToString();
            login.TypeValue = BitConverter.ToInt16( typeValue, 0 );

            RemoteEventArgs e = new RemoteEventArgs();
            e.Type = RemoteEventType.NetworkLogin;
            e.Remote = BitConverter.ToInt16( remote, 0 );
            // The serial fills hID[2..0] with hID[3] left 0, giving a 24-bit value in
            // RemoteSerial.
            e.RemoteSerial = BitConverter.ToInt32( hID, 0 );
            e.Value = login;

            lock (participantQueue) participantQueue.Enqueue( e );
        }
        /// <summary>
        /// Receives login Deny.
        /// </summary>
        private void RxNetworkDenyLogin(SerialPort port)
        {
            // Deny reply: remote number and three more bytes, all read to keep the stream aligned;
            // no event is queued.
            while (port.BytesToRead < 5)
                continue;

            byte[] r = new byte[2];
            byte[] id = new byte[4];

            r[1] = (byte)port.ReadByte();
            r[0] = (byte)port.ReadByte();
            id[2] = (byte)port.ReadByte(); // this is really the reason
            id[1] = (byte)port.ReadByte();
            id[0] = (byte)port.ReadByte();
        }
        /// <summary>
        /// Receives login accept.
        /// </summary>
        private void RxNetworkAcceptLogin(SerialPort port)
        {
            // Accept reply is seven bytes, plus one more when the version is at least 0.932, the
            // same threshold AcceptLogin uses for its extra status byte; nothing is queued.
            while (port.BytesToRead < 7)
                continue;

            byte[] rc = new byte[2];
            byte[] tempid = new byte[2];
            byte[] remoteid = new byte[4];

            rc[1] = (byte)port.ReadByte();
            rc[0] = (byte)port.ReadByte();
            tempid[1] = (byte)port.ReadByte();
            tempid[0] = (byte)port.ReadByte();
            remoteid[2] = (byte)port.ReadByte();
            remoteid[1] = (byte)port.ReadByte();
            remoteid[0] = (byte)port.ReadByte();

            // Version is 0 until a status reply arrives, so before that the extra byte is not
            // read.
            if (version >= .932f)
                port.ReadByte();

            Int32 rid = BitConverter.ToInt32( remoteid, 0 );
            Int16 tid = BitConverter.ToInt16( tempid, 0 );
            Int16 res	= BitConverter.ToInt16( rc, 0 );
        }
        /// <summary>
        /// Receives login block.
        /// </summary>
        private void RxNetworkUserLogin(SerialPort port)
        {
            // Two bytes of remote number are consumed; no event is queued.
            while (port.BytesToRead < 2)
                continue;

            byte[] rc = new byte[2];
            
            rc[1] = (byte)port.ReadByte();
            rc[0] = (byte)port.ReadByte();
        }
        /// <summary>
        /// Receives login info.
        /// </summary>
        private void RxNetworkUserInfo(SerialPort port)
        {
            // Remote number and four-byte user ID are read and combined locally; no event is
            // queued.
            while (port.BytesToRead < 6)
                continue;

            byte[] remote = new byte[2];
            byte[] userid = new byte[4];

            remote[1] = (byte)port.ReadByte();
            remote[0] = (byte)port.ReadByte();
            userid[3] = (byte)port.ReadByte();
            userid[2] = (byte)port.ReadByte();
            userid[1] = (byte)port.ReadByte();
            userid[0] = (byte)port.ReadByte();

            Int16 r = BitConverter.ToInt16( remote, 0 );
            Int32 uid = BitConverter.ToInt32( userid, 0 );
        }
        /// <summary>
        /// Receives Question.
        /// </summary>
        private void ReceiveQuestion(SerialPort port)
        {
            byte[] i = new byte[2];
            byte[] uS = new byte[2];
            byte[] response = new byte[33];
            int j;

            // After Question writes a 'u' packet the next 'U' is treated as its echo: three bytes
            // are read, the flag is cleared and nothing is queued.
            if( AskedQuestion ) // we're waiting on the echo.
            {
                port.ReadByte();
                port.ReadByte();
                port.ReadByte();
                AskedQuestion = false;
                return;
            }

            // Answer header: remote number, question number, question type and a two-byte timer
            // count, followed by response bytes up to a 255 terminator, of which at most 33 are
            // kept.
            while (port.BytesToRead < 8)
                continue;

            i[1] = (byte)port.ReadByte();
            i[0] = (byte)port.ReadByte();
            Int16 remote = BitConverter.ToInt16(i, 0);
            int question = port.ReadByte();
            int type = port.ReadByte();
            uS[1] = (byte)port.ReadByte();
            uS[0] = (byte)port.ReadByte();
            UInt16 microSeconds = BitConverter.ToUInt16(uS, 0);

            j = 0;
            byte b = 0;
            while (b != 255)        // Until ends with 255
            {
                b = (byte)port.ReadByte();
                if (b != (byte)255 && j < response.Length)
                    response[j] = b;

                ++j;
            }

            // The TeacherResponse type marks a key press on the instructor's remote; it goes to
            // the instructor queue as an InstructorCommand, not as an answer.
            if ((int)QuestionType.TeacherResponse == type) // it's an instructor response...
            {
                // An 'f' packet for remote 0 is written on every instructor key press, including
                // ones later dropped as duplicates.
                Flash(0);

                TeacherResponse r = new TeacherResponse();
                // Only the first response byte matters here; it is the KeyPress code.
                r.Command = (KeyPress)response[0];

                // For keys other than Key0 and KeyHelp both port buffers are cleared, so input
                // queued behind this packet is dropped before it is parsed.
                if (r.Command != KeyPress.Key0 && r.Command != KeyPress.KeyHelp)
                {
                    ClearRxBuffer();
                    ClearTxBuffer();
                }

                r.TimeStamp = DateTime.Now.Ticks;
                
                bool dupe = false;
                // DateTime ticks are 100 ns, so filterRate milliseconds times 10,000 gives the
                // window. With FilterRate 250 the same key within 2,500,000 ticks of the last
                // accepted press is dropped; a different key always passes.
                if (lastResponse != null && 
                    r.TimeStamp <= (lastResponse.TimeStamp + (filterRate * 10000)) && 
                    r.Command == lastResponse.Command)
                {
                    dupe = true;
                }

                if (lastResponse == null || !dupe )
                {
                    RemoteEventArgs e = new RemoteEventArgs();
                    e.Remote = remote;

                    // Only accepted presses update lastResponse: with a 250 ms filter a key
                    // repeated every 100 ms passes at 0, 300 and 600 ms.
                    lastResponse = r;

                    e.Type = RemoteEventType.Instructor;
                    InstructorCommand InstructorCom = new InstructorCommand();
                    InstructorCom.Question = question;
                    byte tmp = response[0];
                    InstructorCom.KeyPress = (KeyPress)tmp;
                    e.Value = InstructorCom;
                    lock (instructorQueue) instructorQueue.Enqueue( e ); 
                }

                return;
            }

            RemoteEventArgs eve = new RemoteEventArgs();

            eve.Remote = remote;

            RemoteAnswer answer = new RemoteAnswer();
            eve.Type = RemoteEventType.Question;
            answer.Question = question;
            answer.Type = (QuestionType)type;
            // Response stays as raw bytes; OnParticipantTimer fills the Answer text when the event
            // is raised.
            answer.Response = response;
            // The raw count is scaled by 2.23 and Convert.ToInt32 rounds to the nearest integer,
            // halves to even; a count of 100 gives 223.
            float ms = (float)microSeconds * 2.23f;
            answer.TimeStamp = Convert.ToInt32(ms); // 2.23 milliseconds for each increment.

            eve.Value = answer;
            lock (participantQueue) participantQueue.Enqueue( eve );
        }
        /// <summary>
        /// Receives Feedback event.
        /// </summary>
        private void ReceiveFeedback(SerialPort port)
        {
            // Feedback packets carry only a remote number, which is read and dropped.
            byte[] rID = new byte[2];
            
            while (port.BytesToRead < 2)
                continue;

            rID[1] = (byte)port.ReadByte();
            rID[0] = (byte)port.ReadByte();
        }

        #endregion
        #region Open, Close, Toggle, ToString
        /// <summary>
        /// Set the SessionID
        /// </summary>
        public int SessionID
        {
            set
            {
                // Setting this changes what GetHostID returns when no session reply arrives within
                // its wait; a later reply overwrites it.
                sessionID = value;
            }
            get
            {
                return sessionID;
            }
        }
        /// <summary>
        /// Get/Set the receiving filter rate.  Value is in milliseconds.
        /// </summary>
        public int FilterRate
        {
            set
            {
                // Read on each instructor key press, so a change applies to the next one; zero or
                // negative values let practically every press through.
                filterRate = value;
            }
            get
            {
                return filterRate;
            }
        }
        /// <summary>
        /// Returns the port name.
        /// </summary>
        public string Port
        {
            get
            {
                if (serialPort != null)
                    return serialPort.PortName;

                // Empty string when no port object exists yet.
                return string.Empty;
            }
        }
        /// <summary>
        /// Tests the status of the serial port.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                // False when no port object exists, as well as when it is closed.
                return ( serialPort != null && serialPort.IsOpen );
            }
        }
        /// <summary>
        /// Opens the base comm port.
        /// </summary>
        public bool Open( string comPort )
        {
            // Passes true for InternalThread, the same value Open() uses.
            return Open( comPort, true );
        }
        /// <summary>
        /// Opens the base comm port.
        /// </summary>
        public bool Open( string comPort, bool InternalThread )
        {
            try
            {

                // Timers start before the port opens; with empty queues their ticks do nothing
                // until packets are parsed.
                instructorTimer = new System.Threading.Timer(new TimerCallback(OnInstructorTimer), this, 200, 200 );
                participantTimer = new System.Threading.Timer(new TimerCallback(OnParticipantTimer), this, 100, 100  );

                // A new port object replaces any created by the constructor.
                serialPort = new SerialPort( comPort );

                if( !serialPort.IsOpen )
                    serialPort.Open( InternalThread );

                // Buffers are discarded before the handler is attached, so stale bytes are not
                // parsed as commands.
                serialPort.DiscardInBuffer();
                serialPort.DiscardOutBuffer();
                serialPort.DataReceived += new EventHandler(port_DataReceived);

                // The 's' reply fills Status and Version through ReceiveStatus; the login methods
                // rely on Version to choose their packet length.
                GetStatus(); // update number of remotes and Version #...

                return true;
            }
            catch (Exception exe)
            {
            }
            // Any exception, including a port that fails to open, ends here as false.
            return false;
        }
        /// <summary>
        /// Re-opens the base after it was closed by one session.
        /// </summary>
        public bool Open()
        {
            try
            {

                instructorTimer = new System.Threading.Timer(new TimerCallback(OnInstructorTimer), this, 200, 200);
                participantTimer = new System.Threading.Timer(new TimerCallback(OnParticipantTimer), this, 100, 100);

                // Re-opening needs a port object from the constructor or an earlier Open; without
                // one false is returned.
                if( serialPort == null )
                    return false;

                string port = serialPort.PortName;
                
                if( serialPort.IsOpen )
                    serialPort.Close();

                // A new port object with the same name replaces the closed one, and the handler is
                // attached to the new instance.
                serialPort = null;
                serialPort = new SerialPort( port ); //create a new instance of the port.
   
                // Always opened with InternalThread true.
                serialPort.Open( true );

                serialPort.DiscardInBuffer();
                serialPort.DiscardOutBuffer();
                serialPort.DataReceived += new EventHandler(port_DataReceived);

                GetStatus(); // update number of remotes and Version #...

                return true;
                
            }
            catch (Exception exe)
            {
            }
            return false;
        }
        /// <summary>
        /// Closes the base session.
        /// </summary>
        public void Close()
        {
            try
            {
                // Disposing the timers stops further queue draining; events still in the queues
                // are not raised.
                if (instructorTimer != null)
                    instructorTimer.Dispose();
                if (participantTimer != null)
                    participantTimer.Dispose();

                if (serialPort != null && serialPort.IsOpen)
                {
                    serialPort.DiscardOutBuffer();
                    serialPort.DiscardInBuffer();
                    serialPort.Close();
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        #endregion
        #region KillRemote
        /// <summary>
        /// Sends the base a kill remote command.
        /// </summary>
        public void KillRemote( short remote )
        {
            if (serialPort == null)
                return;

            try
            {
                byte[] kBuffer = new byte[3];
                kBuffer[0] = (byte)'k';

                // -1 and -2 send the fixed pairs FF FF and FF FE; any other remote number goes
                // high byte first, so 300 is sent as 01 2C.
                if (remote == -1)
                {
                    kBuffer[1] = 255;
                    kBuffer[2] = 255;
                }
                else if (remote == -2)
                {
                    kBuffer[1] = 255;
                    kBuffer[2] = 254;
                }
                else
                {
                    byte[] r = BitConverter.GetBytes(remote);

                    kBuffer[1] = r[1];
                    kBuffer[2] = r[0];
                }

                lock (serialPort)
                {
                    serialPort.Write(kBuffer, 0, 3);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        #endregion
        #region RequestUserLogin
        /// <summary>
        /// Sends as remote a request for login info.
        /// </summary>
        public void RequestUserLogin( short tempID )
        {
            if (serialPort == null)
                return;

            try
            {
                // 'n' subcommand 21 with the temporary ID high byte first; incoming subcommand 21
                // is handled by RxNetworkUserLogin.
                byte[] aBuffer = new byte[4];
                aBuffer[0] = (byte)'n'; // command
                aBuffer[1] = 21; // XX_REQUEST_COMMAND_USER_LOGIN
                byte[] r = BitConverter.GetBytes(tempID);
                aBuffer[2] = r[1];
                aBuffer[3] = r[0];

                lock (serialPort)
                {
                    serialPort.Write(aBuffer, 0, 4);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }

        }
        #endregion
        #region GetStatus
        /// <summary>
        /// Gets the status of the base.
        /// </summary>
        public void GetStatus()
        {
           // Sends the single byte 's'; the status comes back later as an 'S' packet and updates
           // Status and Version.
           if (serialPort == null)
                return;

            try
            {
                byte[] sBuffer = new byte[1];
                sBuffer[0] = (byte)'s';

                lock (serialPort)
                {
                    serialPort.Write(sBuffer);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        #endregion
        #region Toggle
        /// <summary>
        /// Toggles the base between 220MHz and Host IR.
        /// </summary>
        public void Toggle()
        {
            // Uses the name of the current port object; the static Toggle does the same work for
            // any port name.
            DeviceInfo.ToggleBase( serialPort.PortName.ToString() );
        }
        #endregion
        #region ClearTxBuffer
        /// <summary>
        /// Clears the transmit buffer.
        /// </summary>
        public void ClearTxBuffer()
        {
            if (serialPort == null)
                return;

            try
            {
                serialPort.DiscardOutBuffer();
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        #endregion
        #region ClearRxBuffer
        /// <summary>
        /// Clears the receive buffer.
        /// </summary>
        public void ClearRxBuffer()
        {
            if (serialPort == null)
                return;

            try
            {
                // Reads and drops what has already arrived before discarding the input buffer;
                // ReceiveQuestion calls this while parsing a packet.
                serialPort.ReadExisting();
                serialPort.DiscardInBuffer();
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        #endregion
        #region AcknowledgeHelp
        /// <summary>
        /// Sends a remote a his help request acknowledgement.
        /// </summary>
        public void AcknowledgeHelp( short remote )
        {
            if (serialPort == null)
                return;

            try
            {
                // Packet 'h', remote high byte then low byte, then type 2; ReceiveHelp writes the
                // same layout with the received help type.
                byte[] hBuffer = new byte[4];
                hBuffer[0] = (byte)'h';
                
                byte[] r = BitConverter.GetBytes( remote );

                hBuffer[1] = r[1];
                hBuffer[2] = r[0];
                hBuffer[3] = 2;


                lock (serialPort)
                {
                    serialPort.Write(hBuffer, 0, 4);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }


        }
        #endregion
        #region AcknowledgeAllHelp
        /// <summary>
        /// Sends a global acknowledgement of all helps.
        /// </summary>
        public void AcknowledgeAllHelp()
        {
            if (serialPort == null)
                return;

            try
            {
                // Remote bytes 0 and 0 with type 4 address no single remote.
                byte[] hBuffer = new byte[4];
                hBuffer[0] = (byte)'h';
                hBuffer[1] = 0;
                hBuffer[2] = 0;
                hBuffer[3] = 4;

                lock (serialPort)
                {
                    serialPort.Write(hBuffer, 0, 4);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        #endregion
        #region ConfigureSession
        /// <summary>
        /// Configures the host to hold a class session.
        /// </summary>
        public void ConfigureSession(int sessionID, SessionType sessionType, int classSize )
        {
            if (serialPort == null)
                return;

            try
            {
                // Layout: 'n', subcommand 0, the low three bytes of sessionID high byte first, the
                // session type byte and the class-size flag; session 0x010203 with a class of 100
                // sends n 00 01 02 03, the type byte, 01.
                byte[] nBuffer = new byte[7];
                nBuffer[0] = (byte)'n';
                nBuffer[1] = 0;

                byte[] r = BitConverter.GetBytes(sessionID);
                // The session type is narrowed to a byte, widened to short, and only that low byte
                // is sent.
                byte[] s = BitConverter.GetBytes((short)(byte)sessionType);

                nBuffer[2] = r[2];
                nBuffer[3] = r[1];
                nBuffer[4] = r[0];
                nBuffer[5] = s[0];
                nBuffer[6] = GetClassSizeFlag( classSize );

                lock (serialPort)
                {
                    serialPort.Write(nBuffer, 0, 7);
                }

                // Blocks the calling thread for one second after the write; an exception from the
                // write skips the wait.
                Thread.Sleep(1000); // give the host time to response...

            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        #endregion
        #region AcceptLogin
        /// <summary>
        /// Sends a remote his login confirmation.
        /// </summary>
        public void AcceptLogin(int remoteUID, short tempID, short remoteID)
        {
            // AnswerStatus.None reaches the base only when its version is at least 0.932.
            AcceptLogin(remoteUID, tempID, remoteID, AnswerStatus.None);
        }

        public void AcceptLogin(int remoteUID, short tempID, short remoteID, AnswerStatus status )
        {
            if (serialPort == null)
                return;

            // Layout: 'n', 23, temporary ID and remote ID high byte first, the low three bytes of
            // remoteUID, then the status byte for newer bases; the buffer fits the ten-byte form
            // and older bases get the first nine.
            byte[] aBuffer = new byte[10];

            try
            {
                aBuffer[0] = (byte)'n';
                aBuffer[1] = 23; // REQUEST_COMMAND_ACCEPT_LOGIN

                byte[] r = BitConverter.GetBytes(tempID);
                byte[] s = BitConverter.GetBytes(remoteID);
                byte[] t = BitConverter.GetBytes(remoteUID);

                aBuffer[2] = r[1];
                aBuffer[3] = r[0];
                aBuffer[4] = s[1];
                aBuffer[5] = s[0];
                aBuffer[6] = t[2];
                aBuffer[7] = t[1];
                aBuffer[8] = t[0];
                
                // Version comes from the last status reply and is 0 before one arrives, so the
                // nine-byte form is sent until then.
                if (version >= .932f)
                {
                    aBuffer[9] = (byte)status;

                    lock (serialPort)
                    {
                        serialPort.Write(aBuffer, 0, 10);
                    }
                }
                else
                {
                    lock (serialPort)
                    {
                        serialPort.Write(aBuffer, 0, 9);
                    }
                }

                // Whatever input is buffered right after the write is read into aBuffer and
                // dropped.
                aBuffer = serialPort.Read( serialPort.BytesToRead );
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        #endregion
        #region DenyLogin
        /// <summary>
        /// Sends a remote his login request denial.
        /// </summary>
        public void DenyLogin( int remoteUID, short tempID, DenyReason reason )
        {
            if (serialPort == null)
                return;

            try
            {
                // Layout: 'n', 24, temporary ID high byte first, reason byte, then the low three
                // bytes of remoteUID high byte first; remoteUID 70000 (0x011170) goes out as 01 11
                // 70.
                byte[] dBuffer = new byte[8];
                dBuffer[0] = (byte)'n';
                dBuffer[1] = 24; // REQUEST_COMMAND_DENY_LOGIN

                byte[] r = BitConverter.GetBytes(tempID);
                dBuffer[2] = r[1];
                dBuffer[3] = r[0];
                dBuffer[4] = (byte)reason;

                byte[] s = BitConverter.GetBytes(remoteUID);
                dBuffer[5] = s[2];
                dBuffer[6] = s[1];
                dBuffer[7] = s[0];

                lock (serialPort)
                {
                    serialPort.Write(dBuffer, 0, 8);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        #endregion
        #region DisableMenu
        /// <summary>
        /// NOT supported on Impact.
        /// </summary>
        public void DisableMenu( RemoteMenu menu )
        {
            if (serialPort == null)
                return;

            try
            {
                // 'n' subcommand 2 with flag 1 and the menu value as one byte.
                byte[] dBuffer = new byte[4];
                dBuffer[0] = (byte)'n';
                dBuffer[1] = 2; // REQUEST_COMMAND_QUESTION
                dBuffer[2] = 1; // flag
                dBuffer[3] = (byte)menu;

                lock (serialPort)
                {
                    serialPort.Write(dBuffer, 0, 4);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        #endregion
        #region Question
        /// <summary>
        /// Pops up a question on the remote.
        /// </summary>
        public void Question( int number, QuestionType type, Storage storage )
        {
            if (serialPort == null)
                return;

            try
            {
                // Only the low byte of the question number is sent, so 300 goes out as 44 (0x2C).
                byte[] qBuffer = new byte[4];
                qBuffer[0] = (byte)'u';
                byte[] r = BitConverter.GetBytes(number);
                qBuffer[1] = r[0];
                qBuffer[2] = (byte)type;
                qBuffer[3] = (byte)storage;
                // Set before the write so the echo is recognised even if it is parsed before Write
                // returns.
                AskedQuestion = true;

                lock (serialPort)
                {
                    serialPort.Write(qBuffer, 0, 4);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        #endregion
        #region Flash
        /// <summary>
        /// Flashes a remote.  Global flash is not supported.
        /// </summary>
        public void Flash(short remote)
        {
            if (serialPort == null)
                return;

            try
            {
                // 'f' plus the remote number high byte first; ReceiveQuestion sends this for
                // remote 0 on every instructor key press.
                byte[] fBuffer = new byte[3];
                fBuffer[0] = (byte)'f';

                byte[] r = BitConverter.GetBytes(remote);

                fBuffer[1] = r[1];
                fBuffer[2] = r[0];


                lock (serialPort)
                {
                    serialPort.Write(fBuffer, 0, 3);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        #endregion
        #region SendFeedback
        /// <summary>
        /// Sends a feedback signal to a remote.
        /// 5 Quick flashes indicates a correct answer.
        /// 2 sets of 5 quick flashes indicates an incorrect answer.
        /// </summary>
        public void SendFeedback(short remote, bool correct)
        {
            if (serialPort == null)
                return;

            try
            {
                byte[] fBuffer = new byte[3];

                // 'g' for correct and 'r' for incorrect, each followed by the remote number high
                // byte first.
                if (correct)
                    fBuffer[0] = (byte)'g';
                else
                    fBuffer[0] = (byte)'r';

                byte[] r = BitConverter.GetBytes(remote);

                fBuffer[1] = r[1];
                fBuffer[2] = r[0];

                lock (serialPort)
                {
                    serialPort.Write(fBuffer, 0, 3);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        #endregion
        #region Idle
        /// <summary>
        /// Tells the remote to return to idle, doing a complete re-initialization. 
        /// </summary>
        public void Idle()
        {
            if (serialPort == null)
                return;

            try
            {
                byte[] iBuffer = new byte[1];
                iBuffer[0] = (byte)'i';

                // Pending input is discarded before 'i' is written, outside the write lock.
                serialPort.DiscardInBuffer();

                lock (serialPort)
                {
                    serialPort.Write(iBuffer, 0, 1);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        #endregion
        #region SetIdleText
        /// <summary>
        /// Sets the base idle text.
        /// </summary>
        public void SetIdleText(string text)
        {
            if (serialPort == null)
                return;

            try
            {
                int size = 2;

                // Text is cut to 8 characters and carries no length byte or terminator; the packet
                // is 'd', 7 and the characters, so "READY" gives 7 bytes.
                if (text.Length > 8)
                    text = text.Substring( 0, 8);
    
                size += text.Length;

                byte[] dBuffer = new byte[size];
                dBuffer[0] = (byte)'d';
                dBuffer[1] = 7;

                char[] cBuffer = text.ToCharArray();
                // Each character is cast straight to a byte, keeping its low 8 bits; TextEncoding
                // does not apply to outgoing text.
                for (int i = 0; i < text.Length; i++)
                    dBuffer[i + 2] = (byte)cBuffer[i];
 
                lock (serialPort)
                {
                    serialPort.Write(dBuffer, 0, size);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        #endregion
        #region SendDataParticipantName
        /// <summary>
        /// Sends Std Name data to a specific remote.
        /// </summary>
        public void SendDataParticipantName(short remote, string name)
        {
            if (serialPort == null)
                return;

            // A null name is sent as an empty one: 'd', 1, remote, length 0 and the terminator,
            // six bytes.
            if (name == null)
                name = string.Empty;

            try
            {
                if (name.Length > 30)
                    name = name.Substring(0, 30);

                // Six bytes of overhead: 'd', 1, two remote bytes, the length byte and the closing
                // 255; "Ann" gives nine bytes.
                int size = name.Length + 6;

                byte[] dBuffer = new byte[size];
                dBuffer[0] = (byte)'d';
                dBuffer[1] = 1;
                byte[] r = BitConverter.GetBytes(remote);
                dBuffer[2] = r[1];
                dBuffer[3] = r[0];
                dBuffer[4] = (byte)name.Length;

                char[] cBuffer = name.ToCharArray();
                for (int i = 0; i < name.Length; i++)
                    dBuffer[i + 5] = (byte)cBuffer[i];
                dBuffer[size - 1] = 255;

                lock (serialPort)
                {
                    serialPort.Write(dBuffer, 0, size);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }


        }
        #endregion
        #region SendDataHelpUpdate
        /// <summary>
        /// Sends Std Help data to all remotes.
        /// </summary>
        public void SendDataHelpUpdate(ref short[] remoteIDs)
        {
            if (serialPort == null)
                return;

            try
            {
                // At most 10 remote IDs are sent and a null array sends an empty list; three IDs
                // give 12 bytes: 'd', 3, 00 03, 03, six ID bytes and 255.
                int l = 0;

                if (remoteIDs != null)
                    l = remoteIDs.Length;

                if (l > 10)
                    l = 10;

                int size = (l * 2) + 6;

                byte[] buf = new byte[size];
                buf[0] = (byte)'d';
                buf[1] = 3;

                // The count appears twice, once as two bytes high first and once as a single byte.
                byte[] len = BitConverter.GetBytes(l);
                buf[2] = len[1];
                buf[3] = len[0];
                buf[4] = (byte)l;

                int offset = 5;
                for (int i = 0; i < l; i++)
                {
                    // Each ID is reinterpreted as unsigned before splitting, which keeps the same
                    // two bytes as the short.
                    UInt16 remote = (UInt16)remoteIDs[i];
                    byte[] rID = BitConverter.GetBytes(remote);
                    buf[offset++] = rID[1];
                    buf[offset++] = rID[0];
                }
                buf[size - 1] = 255;

                lock (serialPort)
                {
                    serialPort.Write(buf, 0, size);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        #endregion
        #region SendDataGraph
        /// <summary>
        /// Sends Std Graph data.
        /// </summary>
        public void SendDataGraph(RemoteGraph graph)
        {
            // The graph's buffer is written as it stands, so it must already hold the complete
            // packet; a null graph or buffer sends nothing.
            if (serialPort == null || graph == null || graph.Buffer == null)
                return;

            try
            {
                lock (serialPort)
                {
                    serialPort.Write(graph.Buffer, 0, graph.Buffer.Length );
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        #endregion
        #region SendDataAnswerData
        /// <summary>
        /// Sends Std Question data to a specific remote.
        /// </summary>
        public void SendDataAnswerData(short remote, int questionNumber, QuestionType type, Feedback feedback, string answer)
        {
            // Defaults to a non-Q2 remote, so Y and N answers go out as T and F.
            SendDataAnswerData(remote, questionNumber, type, feedback, answer, false);
        }
        /// <summary>
        /// Sends Std Question data to a specific remote.
        /// </summary>
        /// <param name="remote">The  tudent's remote number.</param>
        /// <param name="questionNumber">The question''s number.</param>
        /// <param name="type">The question type.</param>
        /// <param name="feedback">The feedback to send.</param>
        /// <param name="answer">The answer text.</param>
        /// <param name="isQ2">Is this a Q2 capable remote.</param>
        public void SendDataAnswerData(short remote, int questionNumber, QuestionType type, Feedback feedback, string answer, bool isQ2)
        {
            if (serialPort == null)
                return;

            // Non-Q2 remotes get T and F in place of Y and N before the packet is built.
            if (!isQ2)
            {
                if (answer == "Y")
                    answer = "T";
                if (answer == "N")
                    answer = "F";
            }

            try
            {
                // Nine bytes of overhead plus the answer length, with one data byte kept for an
                // empty answer: "AB" gives 11 bytes with length field 6, and an empty answer 10
                // bytes with a 0 data byte.
                int size = 9;

                if (answer.Length == 0)
                    size++;
                else
                    size += answer.Length;

                byte[] aBuffer = new byte[size];
                aBuffer[0] = (byte)'d';
                aBuffer[1] = 5;

                byte[] r = BitConverter.GetBytes(remote);
                aBuffer[2] = r[1];
                aBuffer[3] = r[0];

                // The length field counts everything after the first five bytes.
                aBuffer[4] = (byte)(size - 5);
                aBuffer[5] = (byte)questionNumber;
                aBuffer[6] = (byte)type;

                // Feedback maps to 3 for No, 2 for CorrectOnly, 1 for IncorrectOnly and 0 for
                // every other value.
                if (feedback == Feedback.No)
                    aBuffer[7] = 3;
                else if (feedback == Feedback.CorrectOnly)
                    aBuffer[7] = 2;
                else if (feedback == Feedback.IncorrectOnly)
                    aBuffer[7] = 1;
                else
                    aBuffer[7] = 0;		// fb_Fb_Yes, fb_CfbOnly

                if (isQ2)
                {
                    // For Q2 remotes 16 is added when the answer is Y or N or starts with a letter
                    // A to J on a non-survey question; CorrectOnly with answer "C" sends 18.
                    if (answer == "Y" || answer == "N" || (answer.Length > 0 && answer[0] >= 'A' && answer[0] <= 'J' && type != QuestionType.QuestionCodeSurvey))
                        aBuffer[7] += 16;   //Remote knows to use warning codes
                }

                if (answer.Length == 0)
                {
                    aBuffer[8] = 0;
                }
                else if (type == QuestionType.QuestionCodeFast ||
                         type == QuestionType.QuestionCodeSondin ||
                         type == QuestionType.QuestionCodeX ||
                         type == QuestionType.QuestionCodeCustom ||
                         type == QuestionType.QuestionCodeVStep)
                {
                    // These types send one bit mask with 0x80 set: "A" gives 0x81, "C" 0x84, "F"
                    // 0xA0, and any other answer, including two letters, leaves 0x80.
                    byte tr = 0x80;

                    if (answer == "A") tr |= 0x01;
                    if (answer == "B") tr |= 0x02;
                    if (answer == "C") tr |= 0x04;
                    if (answer == "D") tr |= 0x08;
                    if (answer == "E") tr |= 0x10;
                    if (answer == "F") tr |= 0x20;

                    aBuffer[8] = tr;
                }
                else
                {
                    char[] cBuffer = answer.ToCharArray();
                    for (int i = 0; i < answer.Length; i++)
                        aBuffer[i + 8] = (byte)cBuffer[i];		// mc1 through mc5, ff, tf, fb and mc (live results) all send the actual letter(s)
                }

                aBuffer[size - 1] = 255;					// All questions set this last byte to 255.  Forms and mc2 would error without it.

                lock (serialPort)
                {
                    serialPort.Write(aBuffer, 0, size);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        #endregion
        #region StartTestMode, TestModeInfoRequest, TestModeQuestionRequest, TestModeStatus, TestModeResponse, TestModeComplete
        /// <summary>
        /// Send test data to the base.
        /// </summary>
        public void StartTestMode(int testNumber, byte activityID, TestStatus status, Int16 numQuestions, TestType type)
        {
            if (serialPort == null)
                return;

            try
            {
                // Ten bytes: 't', 0, the test number as four bytes high first, activity, status,
                // question count and type; test 258 goes out as 00 00 01 02, and only the low byte
                // of numQuestions is sent.
                byte[] tBuffer = new byte[10];
                tBuffer[0] = (byte)'t';
                tBuffer[1] = 0;

                byte[] r = BitConverter.GetBytes(testNumber);

                tBuffer[2] = r[3];
                tBuffer[3] = r[2];
                tBuffer[4] = r[1];
                tBuffer[5] = r[0];

                tBuffer[6] = activityID;
                tBuffer[7] = (byte)status;
                tBuffer[8] = (byte)numQuestions;
                tBuffer[9] = (byte)type;

                lock (serialPort)
                {
                    serialPort.Write(tBuffer, 0, 10);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        /// <summary>
        /// Send test data to the base.
        /// </summary>
        public void TestModeInfoRequest(short remoteNumber, int testNumber, byte activityID, TestStatus status, Int16 numQuestions, TestType type)
        {
            if (serialPort == null)
                return;

            try
            {
                // Twelve bytes: 't', 1, remote high byte first, then the same fields as
                // StartTestMode, with the test number always included.
                byte[] tBuffer = new byte[12];
                tBuffer[0] = (byte)'t';
                tBuffer[1] = 1;
                byte[] remote = BitConverter.GetBytes(remoteNumber);
                tBuffer[2] = remote[1];
                tBuffer[3] = remote[0];

                byte[] r = BitConverter.GetBytes(testNumber);

                tBuffer[4] = r[3];
                tBuffer[5] = r[2];
                tBuffer[6] = r[1];
                tBuffer[7] = r[0];

                tBuffer[8] = activityID;
                tBuffer[9] = (byte)status;
                tBuffer[10] = (byte)numQuestions;
                tBuffer[11] = (byte)type;

                lock (serialPort)
                {
                    serialPort.Write(tBuffer, 0, 12);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        /// <summary>
        /// Send test data to the base.
        /// </summary>
        public void TestModeQuestionRequest(short remoteNumber, int testNumber, byte activityID, TestStatus status, Int16 numRequested, Int16 startNumber, ArrayList types)
        {
            if (serialPort == null)
                return;

            try
            {
                // A running index is used because the four test-number bytes appear only for
                // activity ID 0; the buffer fits that longest form and only i bytes are written.
                int i = 0;

                byte[] tBuffer = new byte[13 + types.Count];
                tBuffer[i++] = (byte)'t';
                tBuffer[i++] = 2;
                byte[] r = BitConverter.GetBytes(remoteNumber);
                tBuffer[i++] = r[1];
                tBuffer[i++] = r[0];

                tBuffer[i++] = activityID;
                if (activityID == 0)
                {
                    byte[] s = BitConverter.GetBytes(testNumber);

                    tBuffer[i++] = s[3];
                    tBuffer[i++] = s[2];
                    tBuffer[i++] = s[1];
                    tBuffer[i++] = s[0];
                }

                tBuffer[i++] = (byte)status;
                tBuffer[i++] = (byte)numRequested;
                tBuffer[i++] = (byte)startNumber;

                // The checksum is 255 minus the byte sum of count, start number and every type,
                // wrapping at 256: count 5, start 1 and types 2 and 3 sum to 11 and give 244.
                byte checksum = (byte)(numRequested + startNumber);
                foreach (object y in types)
                {
                    QuestionType type = (QuestionType)y;
                    tBuffer[i++] = (byte)type;
                    checksum += (byte)type;
                }

                checksum = (byte)(255 - checksum);
                tBuffer[i++] = checksum;

                lock (serialPort)
                {
                    serialPort.Write(tBuffer, 0, i);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        /// <summary>
        /// Send test data to the base.
        /// </summary>
        public void TestModeStatus(byte activityID, TestStatus status)
        {
            if (serialPort == null)
                return;

            try
            {
                // Four bytes: 't', 4, activity and status, with no remote or test number.
                byte[] tBuffer = new byte[4];
                tBuffer[0] = (byte)'t';
                tBuffer[1] = 4;

                tBuffer[2] = activityID;
                tBuffer[3] = (byte)status;

                lock (serialPort)
                {
                    serialPort.Write(tBuffer, 0, 4);
                }

            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        /// <summary>
        /// Send test data to the base.
        /// </summary>
        public void TestModeResponse(short remoteNumber, int testNumber, byte activityID, TestStatus status, Int16 questionNumber, TestFeedback feedback)
        {
            // Uses the plain feedback byte without the 0x10 flag.
            TestModeResponse(remoteNumber, testNumber, activityID, status, questionNumber, feedback, false);
        }
        /// <summary>
        /// Send test data to the base.
        /// </summary>
        public void TestModeResponse(short remoteNumber, int testNumber, byte activityID, TestStatus status, Int16 questionNumber, TestFeedback feedback, bool isQ2Alternate)
        {
            if (serialPort == null)
                return;

            try
            {
                int i = 0;

                // Twelve bytes are written with activity ID 0, otherwise eight, because the test
                // number is skipped.
                byte[] tBuffer = new byte[12];
                tBuffer[i++] = (byte)'t';
                tBuffer[i++] = 5;
                byte[] r = BitConverter.GetBytes(remoteNumber);
                tBuffer[i++] = r[1];
                tBuffer[i++] = r[0];

                tBuffer[i++] = activityID;
                if (activityID == 0)
                {
                    byte[] s = BitConverter.GetBytes(testNumber);

                    tBuffer[i++] = s[3];
                    tBuffer[i++] = s[2];
                    tBuffer[i++] = s[1];
                    tBuffer[i++] = s[0];
                }

                tBuffer[i++] = (byte)status;
                tBuffer[i++] = (byte)questionNumber;
                byte feedbackByte = (byte)feedback;
                // isQ2Alternate adds 0x10 to the feedback byte, the same value SendDataAnswerData
                // adds for Q2 warning codes.
                if (isQ2Alternate)
                    feedbackByte += 0x10;
                tBuffer[i++] = feedbackByte;

                lock (serialPort)
                {
                    serialPort.Write(tBuffer, 0, i);
                }


            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        /// <summary>
        /// Send test data to the base.
        /// </summary>
        public void TestModeComplete(short remoteNumber, int testNumber, byte activityID)
        {
            // An empty message still sends a length byte of 0.
            TestModeComplete(remoteNumber, testNumber, activityID, string.Empty);
        }
        /// <summary>
        /// Send test data to the base.
        /// </summary>
        public void TestModeComplete(short remoteNumber, int testNumber, byte activityID, string statusMsg)
        {
            TestModeComplete(remoteNumber, testNumber, activityID, statusMsg, false);
        }
        /// <summary>
        /// Send test data to the base.
        /// </summary>
        public void TestModeComplete(short remoteNumber, int testNumber, byte activityID, string statusMsg, bool isQ2Remote)
        {
            if (serialPort == null)
                return;

            try
            {
                int i = 0;

                // Ten bytes cover the fixed fields, the test number and the length byte; the
                // message is cut to 8 characters, or 3 for Q2 remotes. "DONE" with activity 0
                // sends 14 bytes to a standard remote and 13 ("DON") to a Q2 remote.
                int size = 10;
                if (statusMsg != null)
                {
                    int max = 8; //single line Impact msg.
                    if( isQ2Remote )
                        max = 3;

                    if (statusMsg.Length > max)
                        statusMsg = statusMsg.Substring(0, max);
                    size += statusMsg.Length;
                }

                byte[] tBuffer = new byte[size];
                tBuffer[i++] = (byte)'t';
                tBuffer[i++] = 6;
                byte[] r = BitConverter.GetBytes(remoteNumber);
                tBuffer[i++] = r[1];
                tBuffer[i++] = r[0];

                tBuffer[i++] = activityID;
                if (activityID == 0)
                {
                    byte[] s = BitConverter.GetBytes(testNumber);

                    tBuffer[i++] = s[3];
                    tBuffer[i++] = s[2];
                    tBuffer[i++] = s[1];
                    tBuffer[i++] = s[0];
                }

                // A null message sends a length byte of 0, the same as an empty one.
                if (statusMsg != null)
                {
                    tBuffer[i++] = (byte)statusMsg.Length;
                    foreach (char c in statusMsg)
                        tBuffer[i++] = (byte)c;
                }
                else
                    tBuffer[i++] = 0;

                lock (serialPort)
                {
                    serialPort.Write(tBuffer, 0, i);
                }

            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        #endregion
        #region StartFreeFormMode, StopFreeFormMode, FreeFormQuestion
        /// <summary>
        /// Set the base into free form remote mode.
        /// </summary>
        public void StartFreeFormMode()
        {
            if (serialPort == null)
                return;

            try
            {
                // 'n' subcommand 1 with value 1; StopFreeFormMode sends 0 in the same place.
                byte[] sBuffer = new byte[3];
                sBuffer[0] = (byte)'n';
                sBuffer[1] = 1; // REQUEST_COMMAND_READY
                sBuffer[2] = 1;

                lock (serialPort)
                {
                    serialPort.Write(sBuffer, 0, 3);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        /// <summary>
        /// Set the base into standard question mode.
        /// </summary>
        public void StopFreeFormMode()
        {
            if (serialPort == null)
                return;

            try
            {
                byte[] sBuffer = new byte[3];
                sBuffer[0] = (byte)'n';
                sBuffer[1] = 1; // REQUEST_COMMAND_READY
                sBuffer[2] = 0;

                lock (serialPort)
                {
                    serialPort.Write(sBuffer, 0, 3);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        /// <summary>
        /// Send a free form question.
        /// </summary>
        public void FreeFormQuestion( short remoteNumber, short questionNumber, QuestionType type, Storage storage, string text )
        {
            if ( serialPort == null)
                return;

            try
            {
                byte[] fBuffer = new byte[42];
                fBuffer[0] = (byte)'d';
                fBuffer[1] = 4;

                byte[] r = BitConverter.GetBytes(remoteNumber);

                fBuffer[2] = r[1];
                fBuffer[3] = r[0];

                // Text is cut to 32 characters, and the byte at index 4 holds 4 plus that length,
                // so a 10-character text stores 14.
                int tLen = text.Length;
                if (tLen > 32)
                    tLen = 32;

                int size = 4 + tLen;
                fBuffer[4] = (byte)size;
                fBuffer[5] = (byte)questionNumber;
                fBuffer[6] = (byte)type;
                fBuffer[7] = (byte)storage;

                int index = 8;
                // Characters are cast to bytes directly, keeping their low 8 bits.
                for( int i = 0; i < tLen; i++ )
                    fBuffer[index++] = (byte)text[i];
                fBuffer[index++] = (byte)255;

                lock (serialPort)
                {
                    serialPort.Write(fBuffer, 0, size + 4);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }

        }
        #endregion
        #region Q2
        /// <summary>
        /// Tells a Q2 remote that its data was invalid.
        /// </summary>
        public void InvalidDataQ2(short remoteNumber)
        {
            if (serialPort == null)
                return;
             try
            {
                // 'v' plus the remote number high byte first; NoMultipleAnswersQ2 uses 'w' in the
                // same layout.
                byte[] tBuffer = new byte[3];
                byte[] remote = BitConverter.GetBytes(remoteNumber);
                tBuffer[0] = (byte)'v';
                tBuffer[1] = remote[1];
                tBuffer[2] = remote[0];
                 
                lock (serialPort)
                {
                    serialPort.Write(tBuffer, 0, 3);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        /// <summary>
        /// Tells a Q2 remote that multiple answers are not allowed.
        /// </summary>
        public void NoMultipleAnswersQ2(short remoteNumber)
        {
            if (serialPort == null)
                return;
             try
            {
                byte[] tBuffer = new byte[3];
                byte[] remote = BitConverter.GetBytes(remoteNumber);
                tBuffer[0] = (byte)'w';
                tBuffer[1] = remote[1];
                tBuffer[2] = remote[0];
                 
                lock (serialPort)
                {
                    serialPort.Write(tBuffer, 0, 3);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }
        #endregion
        #region Misc
        /// <summary>
        /// Determines the class size flag to use.  Generally, larger than actual, for buffer.
        /// </summary>
        private byte GetClassSizeFlag(int numStudents)
        {
            // Upper bounds 60, 125, 250 and 500 map to flags 0 to 3, and 501 or more gives 4: a
            // class of 100 gives 1 and 251 gives 3.
            if (numStudents < 61)
                return 0;
            if (numStudents < 126)
                return 1;
            if (numStudents < 251)
                return 2;
            if (numStudents < 501)
                return 3;
            return 4;
        }
        /// <summary>
        /// Converts a raw remote response into its answer text.
        /// </summary>
        private string GetAnswerString(QuestionType questionType, byte[] Response)
        {
            string Temp = string.Empty;
            bool changedAnswer = false;

            // Only the first response byte is checked for codes; the rest matters only when the
            // whole array is decoded as text.
            byte val = Response[0];

            // With bit 0x80 set, each of the low six bits adds a letter in order A to F: 0x85
            // gives "AC" and 0xA0 gives "F". This runs for every question type before the type
            // checks below.
            if ((val & 0x81) == 0x81)
                    Temp += "A";

            if ((val & 0x82) == 0x82)
                Temp += "B";

            if ((val & 0x84) == 0x84)
                Temp += "C";

            if ((val & 0x88) == 0x88)
                Temp += "D";

            if ((val & 0x90) == 0x90)
                Temp += "E";

            if ((val & 0xA0) == 0xA0)
                Temp += "F";


            // For true/false and survey types a lone 0x01 means the answer was cleared: the text
            // is emptied and changedAnswer stops the fallback decoding.
            if (questionType == QuestionType.QuestionCodeTrueFalse ||
                questionType == QuestionType.QuestionCodeSurvey ||
                questionType == QuestionType.QuestionCodeQ2TF ||
                questionType == QuestionType.QuestionCodeQ2Survey ||
                questionType == QuestionType.QuestionCodeQ2FFTF ||
                questionType == QuestionType.QuestionCodeQ2FFSurvey )
            {
                if (val == 0x01)
                {
                    Temp = string.Empty;
                    changedAnswer = true;
                }
            }


            // Multiple-choice types also accept a single bit without 0x80, from 0x01 for A up to
            // 0x20 for F, replacing any letters found above; 0x60 marks a cleared answer.
            if (questionType == QuestionType.QuestionCodeFast ||
                questionType == QuestionType.QuestionCodeSondin ||
                questionType == QuestionType.QuestionCodeX ||
                questionType == QuestionType.QuestionCodeCustom ||
                questionType == QuestionType.QuestionCodeVStep ||
                /* Q2 & Q2FF */
                questionType == QuestionType.QuestionCodeQ2MC4 ||
                questionType == QuestionType.QuestionCodeQ2MC5 ||
                questionType == QuestionType.QuestionCodeQ2MC6 ||
                questionType == QuestionType.QuestionCodeQ2MC7 ||
                questionType == QuestionType.QuestionCodeQ2MC8 ||
                questionType == QuestionType.QuestionCodeQ2FFMC4 ||
                questionType == QuestionType.QuestionCodeQ2FFMC5 ||
                questionType == QuestionType.QuestionCodeQ2FFMC6 ||
                questionType == QuestionType.QuestionCodeQ2FFMC7 ||
                questionType == QuestionType.QuestionCodeQ2FFMC8)
            {
                if (val == 0x01)
                    Temp = "A";

                if (val == 0x02)
                    Temp = "B";

                if (val == 0x04)
                    Temp = "C";

                if (val == 0x08)
                    Temp = "D";

                if (val == 0x10)
                    Temp = "E";

                if (val == 0x20)
                    Temp = "F";

                if (val == 0x60)
                {
                    Temp = string.Empty;
                    changedAnswer = true;
                }

            }
            else if (questionType == QuestionType.QuestionCodeFreeResponse ||
                        questionType == QuestionType.QuestionCodeFormula ||
                        questionType == QuestionType.QuestionCodeNumeric ||
                        questionType == QuestionType.QuestionCodeExact ||
                        questionType == QuestionType.QuestionCodeKeyword ||
                        questionType == QuestionType.QuestionCodeConcepts ||
                        questionType == QuestionType.QuestionCodeType ||
                        questionType == QuestionType.QuestionCodeTypenaLotta ||
                        questionType == QuestionType.QuestionCodeIdea ||
                        /* Q2 & Q2FF */
                        questionType == QuestionType.QuestionCodeQ2Fill ||
                        questionType == QuestionType.QuestionCodeQ2Formula ||
                        questionType == QuestionType.QuestionCodeQ2QFormula ||
                        questionType == QuestionType.QuestionCodeQ2QFill ||
                        questionType == QuestionType.QuestionCodeQ2QFreeForm ||
                        questionType == QuestionType.QuestionCodeQ2FFFill)
            {
                // For free-text types a lone 0x80 marks a cleared answer; ordinary text bytes lack
                // bit 0x80, leave Temp empty above and reach text decoding.
                if (val == 0x80)
                {
                    Temp = string.Empty;
                    changedAnswer = true;
                }
            }


            if (questionType == QuestionType.QuestionCodeThreeBar ||
                questionType == QuestionType.QuestionCodeProceed ||
                /* Q2 & Q2FF */
                questionType == QuestionType.QuestionCodeQ2FFBar ||
                questionType == QuestionType.QuestionCodeQ2Sequence ||
                questionType == QuestionType.QuestionCodeQ2Matching ||
                questionType == QuestionType.QuestionCodeQ2SatisfactionScale )
            {
                // For bar and scale types 0x01 clears the answer and six byte values map to fixed
                // strings; any other value is decoded as text below.
                if (val == 0x01)
                {
                    Temp = string.Empty;
                    changedAnswer = true;
                }

                if (val == 0x2B)
                    Temp = "-5";

                if (val == 0x2C)
                    Temp = "-4";

                if (val == 0x2D)
                    Temp = "-3";

                if (val == 0x2E)
                    Temp = "-2";

                if (val == 0x2F)
                    Temp = "-1";

                if (val == 0x3A)
                    Temp = "10";

            }

            // When no code matched and nothing was cleared, the whole response array is decoded
            // with the configured encoding, so a free response "42" followed by zero bytes comes
            // back as "42" once trimmed.
            if (Temp.Length == 0 && !changedAnswer)
            {
                Encoding enc = Encoding.GetEncoding( encoding );
                Temp = enc.GetString( Response );
            }

            // Leading and trailing NUL and character 15 are trimmed and any character 15 left
            // inside becomes a semicolon: "A", character 15, "B" and trailing NULs end as "A;B".
            Temp = Temp.Trim(new char[] { '\0', (char)15 });
            Temp = Temp.Replace((char)15, ';');

            // Only the plain true/false type maps T to Y and F to N; the Q2 true/false types keep
            // T and F.
            if (questionType == QuestionType.QuestionCodeTrueFalse)
            {
                if (Temp == "T")
                    Temp = "Y";

                if (Temp == "F")
                    Temp = "N";
            }

            return Temp;
        }
        #endregion

        #endregion
        #endregion
        #region IRemoteBase Members


        /// <summary>
        /// Parsed from the hex version digits of the last status reply; 0 until one arrives.
        /// </summary>
        public float Version
        {
            get 
            {
                return version; 
            }
        }

        #endregion

        #region IRemoteBaseExtended Members

        public void MenuSendExtendedItemData(int itemNumber, byte menuAction, char keypress, bool forwardToPC, string itemText)
        {                       
        }

        #endregion
    }
}

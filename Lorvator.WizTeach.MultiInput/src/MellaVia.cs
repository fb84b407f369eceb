/*
 * Gathers pointer input from several device sources (multiple mice through MultiPointController,
 * plus the teamboard, penSync, ontecEPen and elo objects) and republishes each contact as
 * InputEventArgs, singly through InputEvent or in batches through InputListEvent. Each raw device
 * handle, stylus id, pen id or contact id is mapped, per DeviceType, to a pen number drawn from
 * the shared nextDeviceID counter, so numbers stay distinct across sources. The constructor builds
 * the hidden MultiPointForm and sizes it to the main window's screen. Init creates the device
 * objects, and Start attaches handlers and hides and clips the cursor, while Suspend undoes this
 * one second later. elo contacts are queued per pen number in elo.CurrentPoints and flushed by a
 * 17 ms timer on the form's thread; the other sources raise one event per report.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Lorvator.WizTeach.MultiPoint;
using Lorvator.WizTeach.Logging;
using System.Drawing;
using System.Text;
using System.Media;
using System.Threading;
using System.Diagnostics;
using System.Timers;
using System.Linq;

namespace Lorvator.WizTeach.MultiInput
{
    public class MellaVia : IDisposable
    {

        /// <summary>
        /// Raised once per translated mouse, teamboard, penSync or ontecEPen report, and once per
        /// pen number when a device is removed.
        /// </summary>
        public event InputEventHandler InputEvent;
        /// <summary>
        /// Raised by the elo flush timer with every event queued since the previous tick, in
        /// CurrentPoints order.
        /// </summary>
        public event InputListEventHandler InputListEvent;

        /// <summary>
        /// The form covers this screen's bounds. Mouse positions are offset by its Bounds origin
        /// and filtered against its WorkingArea height.
        /// </summary>
        private Screen scrn = Screen.PrimaryScreen;

        /// <summary>
        /// Keys of InputDeviceListMap; the constructor adds one inner map per value, so indexing
        /// the outer map by any member never misses.
        /// </summary>
        private enum DeviceType
        { MultiPoint = 0, TeamBoard, PenSync, Anoto, Touch, OntecEPen, EloPen, EloTouch };
        //enable the multipointform
        private MultiPointForm multiPointForm;
        MultiPointController mp;
        TeamBoard teamboard;
        int teamBoardZRange;
        PenSync penSync;
        OntecEPen ontecEPen;
        EloEttiTouchPens elo;

        /// <summary>
        /// Interval of 17 ms. It is started when an elo device registers and stopped on elo removal
        /// or disable. Init sets SynchronizingObject, so Elapsed is marshalled to the thread that
        /// owns the form.
        /// </summary>
        private System.Timers.Timer eloSendEventsTimer = new System.Timers.Timer(17);

        /// <summary>
        /// For each device type, maps a raw id to the pen number handed to listeners. Numbers come
        /// from nextDeviceID and are not reused, even after an entry is removed.
        /// </summary>
        private Dictionary<DeviceType, Dictionary<uint, uint>> InputDeviceListMap = new Dictionary<DeviceType, Dictionary<uint, uint>>();
        // teamboards is a Map from stylus id to teamboardeventdata object
        static uint tbZClickThreshold = 55;
        /// <summary>
        /// Both thresholds are on the 0 to 100 scale of zP. Pressure above tbZClickThreshold starts
        /// a press; pressure below tbZClickTreshold within 300 ms of that press ends it.
        /// </summary>
        static uint tbZClickTreshold = 55;
        /// <summary>
        /// Static, so every instance shares this per-stylus press state. It is keyed by the stylus
        /// id from TBTouchEventArgs and is not cleared anywhere in this class.
        /// </summary>
        static Dictionary<int, TeamBoardEventData> teamboardStyluses = new Dictionary<int, TeamBoardEventData>(2);

        /// <summary>
        /// Reused buffer for the teamboard text line that detects repeated reports; setting Length
        /// to 0 empties it on each event.
        /// </summary>
        StringBuilder multipointMessage = new StringBuilder(1024);

        int numberOfDevices = 0;


        /// <summary>
        /// These hold the last report seen by each elo handler. A report whose location equals the
        /// stored one is skipped, so only back-to-back duplicates are dropped, compared across all
        /// contacts of that source.
        /// </summary>
        EloHidExdApi.MTOUCH_POINT prvWindowsRawTouchPoint = new EloHidExdApi.MTOUCH_POINT();
        EloHidExdApi.PEN_POINT prvPenPoint = new EloHidExdApi.PEN_POINT();
        EloHidExdApi.MT_CONTACT prvTouchPoint = new EloHidExdApi.MT_CONTACT();
        /// <summary>
        /// Set by Suspend while its one-second timer is pending and cleared at the end of
        /// DisableMultiPoint; teamboard reports are ignored in between.
        /// </summary>
        bool startedMutipointDisable = false;

        private bool disposed = false;

        /// <summary>
        /// Shared pen-number counter for all device types; it increments only when an id is seen
        /// for the first time.
        /// </summary>
        uint nextDeviceID = 0;

        /// <summary>
        /// Both teamboard X and Y contact values are divided by this to scale into the form's size;
        /// e.g. ContactX 32768 on a 1920-wide form gives 32768*1920/65535, about 960.
        /// </summary>
        const int stylus0MaxAllowedX = 65535;
        const int stylus1MinAllowedX = 0;

        //import these user32 functions to get window class names

        public static int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount) => Win32.WindowClass.GetClassName(hWnd, lpClassName, nMaxCount);

        private static uint RealGetWindowClass(IntPtr hwnd, [Out] System.Text.StringBuilder pszType, uint cchType) => Win32.WindowClass.RealGetWindowClass(hwnd, pszType, cchType);

        /// <summary>
        /// GetClassName writes at most sb.Capacity characters including the terminator, so longer
        /// class names come back cut short.
        /// </summary>
        public static string GetWindowClassName(IntPtr hWnd)
        {
            StringBuilder sb = new StringBuilder(255);    //to store test
            int i = GetClassName(hWnd, sb, sb.Capacity);  //grabs the class name
            return sb.ToString();                         //returns class name

        }

        /// <summary>
        /// Same as GetWindowClassName but through RealGetWindowClass, with the buffer capacity
        /// passed as an unsigned count.
        /// </summary>
        public static string RealGetWindowClassM(IntPtr hWnd)
        {
            StringBuilder Buff = new StringBuilder();
            Buff.Capacity = 255;
            RealGetWindowClass(hWnd, Buff, (uint)Buff.Capacity);
            return Buff.ToString();
        }

        public MellaVia()
        {
            multiPointForm = new MultiPointForm(this);
            // CreateControl and the Handle read force the form's window to exist before Init
            // passes the form to the device objects.
            multiPointForm.CreateControl();
            IntPtr sinkWindowHandle = multiPointForm.Handle;

            using (Process myProc = Process.GetCurrentProcess())
            {
                IntPtr MainWindow = myProc.MainWindowHandle;
                // The form is placed over the monitor that shows this process's main window,
                // falling back to the primary screen when FromHandle gives null.
                scrn = Screen.FromHandle(MainWindow);
                if (scrn == null)
                {
                    scrn = Screen.PrimaryScreen;
                }
                multiPointForm.Bounds = scrn.Bounds;
            }

            // One empty map per DeviceType, so every handler can index InputDeviceListMap without
            // checking for the key first.
            foreach (DeviceType deviceType in Enum.GetValues(typeof(DeviceType)))
            {
                InputDeviceListMap.Add(deviceType, new Dictionary<uint, uint>());
            }

        }

        /// <summary>
        /// Must run after the constructor and before Start, because EnableMultiPoint uses every
        /// object created here.
        /// </summary>
        public void Init()
        {

            mp = new MultiPointController(multiPointForm);
            numberOfDevices = mp.EnumerateDevices().Count;
            teamboard = new TeamBoard(multiPointForm);
            penSync = new PenSync(multiPointForm);
            ontecEPen = new OntecEPen();
            elo = new EloEttiTouchPens(multiPointForm);
            // Elapsed is attached only here; Elo_EloDeviceRegistered starts the timer, and elo
            // removal or DisableMultiPoint stops it.
            eloSendEventsTimer.Elapsed += EloSendEventsTimer_Elapsed;
            eloSendEventsTimer.SynchronizingObject = multiPointForm;

            string strClass = GetWindowClassName(multiPointForm.Handle);
            System.Diagnostics.Trace.WriteLine("MultiPointForm window class: "+strClass);
        }

        public void Start()
        {
            EnableMultiPoint();
        }

        /// <summary>
        /// Disabling is deferred by a one-second Windows Forms timer whose tick disposes it and
        /// calls DisableMultiPoint; meanwhile startedMutipointDisable makes teamboard_TBMove drop
        /// reports.
        /// </summary>
        public void Suspend()
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 1000;
            timer.Tick += disableMultiPoint_Tick;
            timer.Start();
            startedMutipointDisable = true;
            Lorvator.WizTeach.Logging.Trace.WriteLine("Started disable multipoint timer");
        }

        public int NumberOfDetectedMouseDevices()
        {
            // Returns 0 before Init has created the controller.
            if (mp == null)
            {
                return 0;
            }
            return mp.NumberOfDetectedDevices();
        }

        /*
         * For multi-monitor support.
         * Move the multipoint form to the monitor hosting the window the software ui is attached to.
         * Move all invisible elements and aspects of multipoint such as the form that hosts the pen and registers touchscreen/interactive whiteboard feature 
        */
        public void MonitorChanged(int monitorID)
        {
            // The cursor's offset within the old screen is kept so it lands at the same relative
            // spot on the new one; e.g. a cursor at (2020, 300) on a screen starting at X 1920
            // gives offset (100, 300).
            Point prevCursorOffset = new Point(Cursor.Position.X - scrn.Bounds.X, Cursor.Position.Y - scrn.Bounds.Y);

            // monitorID indexes Screen.AllScreens directly, so it must lie between 0 and the
            // screen count minus one, or the indexer throws.
            scrn = Screen.AllScreens[monitorID];
            multiPointForm.Bounds = scrn.Bounds;
            
            RecreateMultiPointController(prevCursorOffset);

        }

        /// <summary>
        /// Handlers and the message filter are detached from the old controller before it is
        /// replaced, so only the new controller feeds MPmouseMoved and MPDeviceRemoved. They are
        /// attached to it only while multipoint is enabled; else EnableMultiPoint attaches them.
        /// </summary>
        private void RecreateMultiPointController(Point prevCursorOffset)
        {
            mp.mouseMoved -= MPmouseMoved;
            mp.deviceRemoved -= MPDeviceRemoved;
            mp.removemsgfilter();
            // Rebuilt on the same form so devices are enumerated again after the move.
            mp = new MultiPointController(multiPointForm);
            numberOfDevices = mp.EnumerateDevices().Count;

            if (multiPointForm.MultipointEnabled)
            {
                mp.mouseMoved += MPmouseMoved;
                mp.deviceRemoved += MPDeviceRemoved;
                mp.addmsgfilter();
            }

            // The saved offset is added to the form's new location; e.g. offset (100, 300) with
            // the form at (1920, 0) puts the cursor at (2020, 300).
            Cursor.Position = new Point(multiPointForm.Location.X + prevCursorOffset.X, multiPointForm.Location.Y + prevCursorOffset.Y);
            // The clip is reapplied because the form has moved to the new monitor's bounds; while
            // multipoint is disabled the cursor stays free.
            if (multiPointForm.MultipointEnabled)
            {
                Cursor.Clip = new Rectangle(multiPointForm.Location, multiPointForm.Size);
            }
        }

        /// <summary>
        /// The timer is disposed on its first tick, so DisableMultiPoint runs only once per Suspend
        /// call.
        /// </summary>
        void disableMultiPoint_Tick(object sender, EventArgs e)
        {
            (sender as System.Windows.Forms.Timer).Dispose();
            DisableMultiPoint();
        }

        /// <summary>
        /// Called by Start. The controller's handlers and message filter are attached first, then
        /// the cursor is hidden and clipped to the form. Each optional device is subscribed only if
        /// its enable call reports success, and any exception rolls everything back through
        /// DisableMultiPoint.
        /// </summary>
        private void EnableMultiPoint()
        {
            try
            {
                mp.mouseMoved += MPmouseMoved;
                mp.deviceRemoved += MPDeviceRemoved;
                Cursor.Hide();
                mp.addmsgfilter();
                multiPointForm.MultipointEnabled = true;
                multiPointForm.Cursor = new Cursor(Cursor.Current.Handle);
                Cursor.Clip = new Rectangle(multiPointForm.Location, multiPointForm.Size);

                if (penSync.Enable(uint.Parse("464", System.Globalization.NumberStyles.HexNumber)))
                {
                    // DisableMultiPoint unsubscribes this handler only when penSync.Enabled is
                    // set, mirroring the condition here.
                    penSync.MouseEvent += PenSyncMouseEvent;
                }

                // ontecEPen is subscribed without an enable check; its messages arrive through
                // ProcessOntecEPenMessage.
                ontecEPen.EPenEvent += ontecEPen_EPenEvent;

                if (teamboard.EnableTBMT())
                {
                    teamboard.TBMove += new EventHandler<TeamBoard.TBTouchEventArgs>(teamboard_TBMove);
                    // This range is cached for the Z percentage calculation in teamboard_TBMove.
                    teamBoardZRange = teamboard.ZCalMax - teamboard.ZCalMin;
                }
                if (elo.Enable())
                {
                    elo.EloDeviceRemoved += Elo_EloDeviceRemoved;
                    elo.EloDeviceRegistered += Elo_EloDeviceRegistered;
                    elo.EloEETIRawMultiTouchReceived += Elo_EloMultiTouchReceived;
                    elo.EloWindowsRawTouchPointsReceived += Elo_EloWindowsRawTouchPointsReceived;
                    elo.EloWindowsRawPenPointsReceived += Elo_EloWindowsRawPenPointsReceived;
                }
            }
            catch (Exception e)
            {
                string debugException = "Error EnableMP: " + e.ToString();
                Lorvator.WizTeach.Logging.Trace.WriteLine("Error EnableMP: " + e.Message, debugException, false);
                DisableMultiPoint();
            }
        }

        /// <summary>
        /// Undoes EnableMultiPoint, and also serves as its rollback when enabling fails partway.
        /// Each device is unsubscribed only if its Enabled flag is set. Errors are logged and not
        /// rethrown, and startedMutipointDisable is cleared whether or not one occurs.
        /// </summary>
        private void DisableMultiPoint()
        {
            try
            {
                multiPointForm.MultipointEnabled = false;
                mp.mouseMoved -= MPmouseMoved;
                mp.deviceRemoved -= MPDeviceRemoved;
                mp.removemsgfilter();
                multiPointForm.Cursor = new Cursor(Cursor.Current.Handle);
                Cursor.Show();
                // An empty rectangle releases the cursor clip.
                Cursor.Clip = new Rectangle();

                if (penSync.Enabled)
                {
                    penSync.Disable();
                    penSync.MouseEvent -= PenSyncMouseEvent;
                }

                ontecEPen.EPenEvent -= ontecEPen_EPenEvent;

                if (teamboard.Enabled)
                {
                    teamboard.DisableTBMT();
                    teamboard.TBMove -= new EventHandler<TeamBoard.TBTouchEventArgs>(teamboard_TBMove);
                }
                if (elo.Enabled)
                {
                    // The flush timer stops before elo is disabled, so no later tick raises a
                    // batch.
                    eloSendEventsTimer.Stop();
                    elo.Disable();
                    elo.EloDeviceRemoved -= Elo_EloDeviceRemoved;
                    elo.EloDeviceRegistered -= Elo_EloDeviceRegistered;
                    elo.EloEETIRawMultiTouchReceived -= Elo_EloMultiTouchReceived;
                    elo.EloWindowsRawTouchPointsReceived -= Elo_EloWindowsRawTouchPointsReceived;
                    elo.EloWindowsRawPenPointsReceived -= Elo_EloWindowsRawPenPointsReceived;
                }
            }
            catch (Exception e)
            {
                string debugException = "Error CloseMP: " + e.ToString();
                Lorvator.WizTeach.Logging.Trace.WriteLine("Error CloseMP: " + e.Message, debugException, false);

            }
            startedMutipointDisable = false;
        }

        /// <summary>
        /// These methods are entry points through which window message handling passes raw messages
        /// to each device object. ProcessPenSyncMessage returns whatever penSync.DecodeEvent
        /// reports.
        /// </summary>
        public void ProcessMultiPointMessage(ref Message message)
        {
            mp.ProcessMessage(message);
        }

        public bool ProcessPenSyncMessage(ref Message message)
        {
            return penSync.DecodeEvent(ref message);
        }

        public void ProcessOntecEPenMessage(Message message)
        {
            ontecEPen.ProcessMessage(message);
        }

        public void ProcessEloEttiMultiTouchMessage(Message message)
        {
            elo.ProcessMessage(message);
        }

        /// <summary>
        /// The device handle, cast to uint, gets a pen number the first time it is seen. The button
        /// state is mapped to down, up or move.
        /// </summary>
        private void MPmouseMoved(object sender, MultiPointController.MouseEventArgs e)
        {
            // With multipoint we see first the mouse down, possibly some moves and a mouse up.  For each 'mouse'
            // device we send up a deviceID, button state, x and y
            Dictionary<uint, uint> multiPointMap = InputDeviceListMap[DeviceType.MultiPoint];

            if (!multiPointMap.ContainsKey((uint)e.Mouse.deviceHandle.ToInt32()))
            {
                multiPointMap.Add((uint)e.Mouse.deviceHandle.ToInt32(), nextDeviceID++);
            }

            uint deviceID = multiPointMap[(uint)e.Mouse.deviceHandle.ToInt32()];

            InputEventArgs eventParams = new InputEventArgs();
            eventParams.EventType = MouseEventStateToInputEventType(e.Mouse.state);
            eventParams.PenNumber = deviceID;
            eventParams.X = e.Mouse.x;
            eventParams.Y = e.Mouse.y;
            eventParams.Z = e.Mouse.z;

            //For multi-monitor support
            //Prevent the cursor from entering the launcher monitor by only sending mouse positions on the valid 
            if (e.Mouse.y < scrn.WorkingArea.Height)
            {
                // Only reached when y is less than the working-area height; e.g. with a 1040-pixel
                // working area, a report at y 1050 is neither raised nor moves the cursor.
                OnInputEvent(eventParams);

                // Report coordinates are relative to the screen, so the screen's Bounds origin is
                // added to get desktop coordinates for the system cursor.
                Cursor.Position = new Point(scrn.Bounds.X + e.Mouse.x, scrn.Bounds.Y + e.Mouse.y);
            }
        }

        /// <summary>
        /// Unknown handles are ignored. A known handle is removed from the map and a DeviceRemoved
        /// event carries its old pen number; if the same handle returns later, it gets a new
        /// number.
        /// </summary>
        private void MPDeviceRemoved(object sender, MultiPointController.MouseEventArgs e)
        {
            Dictionary<uint, uint> multiPointMap = InputDeviceListMap[DeviceType.MultiPoint];
            uint deviceIDValue;

            if (!multiPointMap.TryGetValue((uint)e.Mouse.deviceHandle.ToInt32(), out deviceIDValue))
            {
                return;
            }

            multiPointMap.Remove((uint)e.Mouse.deviceHandle.ToInt32());

            InputEventArgs eventParams = new InputEventArgs();
            eventParams.EventType = InputEventType.DeviceRemoved;
            eventParams.PenNumber = deviceIDValue;
            eventParams.X = e.Mouse.x;
            eventParams.Y = e.Mouse.y;
            eventParams.Z = e.Mouse.z;
            OnInputEvent(eventParams);
        }

        /// <summary>
        /// Raises InputEvent synchronously on the caller's thread and does nothing when there are
        /// no subscribers.
        /// </summary>
        public void OnInputEvent(InputEventArgs inputEventArgs)
        {
            if (InputEvent != null)
            {
                InputEvent(this, inputEventArgs);
            }
        }

        public void OnInputListEvent(List<InputEventArgs> inputListEventArgs)
        {
            if (InputListEvent != null)
            {
                InputListEvent(this, inputListEventArgs);
            }
        }

        /// <summary>
        /// Any state other than button down or up, including 0, becomes MouseMove; the pen handlers
        /// rely on this for event types they leave unmapped.
        /// </summary>
        private InputEventType MouseEventStateToInputEventType(ushort state)
        {
            switch (state)
            {
                case Constants.MouseBtnDown:
                    return InputEventType.MouseDown;
                case Constants.MouseBtnUp:
                    return InputEventType.MouseUp;
                case Constants.MouseDefault:
                default:
                    return InputEventType.MouseMove;
            }
        }
        /// <summary>
        /// Converts raw Z to a 0 to 100 percentage and infers press and release from it. Then it
        /// raises one event unless the formatted report equals that stylus's previous one.
        /// </summary>
        private void teamboard_TBMove(object sender, TeamBoard.TBTouchEventArgs e)
        {
            if (startedMutipointDisable)
            {
                return;
            }
            //6-30-2011 updated for new stylus detection
            TeamBoardEventData tbEvents;
            ushort tbState = Constants.MouseDefault;
            //Calculate z value
            long zP = (e.RawZ - teamboard.ZCalMin) * 100 / teamBoardZRange;
            if (zP < 0)
            {
                zP = 0;
            }
            if (zP > 100)
            {
                zP = 100;
            }

            //Gets context for the styluses: Whether their z is down or not and the previous state of their xy
            Dictionary<uint, uint> teamBoardMap = InputDeviceListMap[DeviceType.TeamBoard];
            if (!teamboardStyluses.TryGetValue(e.Id, out tbEvents))
            {
                tbEvents = new TeamBoardEventData();
                teamboardStyluses.Add(e.Id, tbEvents);
            }
            if (!teamBoardMap.ContainsKey((uint)e.Id))
            {
                teamBoardMap.Add((uint)e.Id, nextDeviceID++);
            }
            uint deviceID = teamBoardMap[(uint)e.Id];

            // e.g. zP 75 while not pressed starts a press. zP 20 at 150 ms later ends it, but zP
            // 20 at 400 ms stays a move, because after 300 ms only a button-up state from the
            // stylus ends the press.
            if ((zP > tbZClickThreshold) && (!tbEvents.ZMouseDown))
            {
                tbState = Constants.MouseBtnDown;

                tbEvents.ZMouseDown = true;
                tbEvents.MouseDownTime = DateTime.Now;

                tbEvents.TBZMouseUpThreshold = 0;
            }
            else if (tbEvents.ZMouseDown && ((e.State == Constants.MouseBtnUp) ||
              (((DateTime.Now - tbEvents.MouseDownTime).TotalMilliseconds < 300) && (zP < tbZClickTreshold))))
            {
                tbState = Constants.MouseBtnUp;
                tbEvents.ZMouseDown = false;
                tbEvents.TBZMouseUpThreshold = tbZClickTreshold;
            }
            else
            {
                tbState = Constants.MouseDefault;
            }
            // Id, state, scaled x and y, and zP are joined as text and compared with the previous
            // line for this stylus; an identical line returns before any event, even a repeated
            // down or up.
            multipointMessage.Length = 0;
            multipointMessage.Append(e.Id).Append(",").Append(tbState).Append(",").Append(e.ContactX * multiPointForm.Width / stylus0MaxAllowedX).Append(",").Append(e.ContactY * multiPointForm.Height / stylus0MaxAllowedX).Append(",").Append(zP);

            //If moving, and line position is same as previous, do not fire moves
            if (multipointMessage.ToString() == tbEvents.PrvFlashMsg) return;
            tbEvents.PrvFlashMsg = multipointMessage.ToString();
            Console.WriteLine(multipointMessage.ToString());
            // Only stylus ids 0 and 1 can pass. Reports from any other id still update the stored
            // line but raise nothing.
            if ((e.Id == 0 && e.ContactX <= stylus0MaxAllowedX) || (e.Id == 1 && e.ContactX >= stylus1MinAllowedX))
            {
                InputEventArgs eventParams = new InputEventArgs();
                eventParams.EventType = MouseEventStateToInputEventType(tbState);
                eventParams.PenNumber = deviceID;
                eventParams.X = e.ContactX * multiPointForm.Width / stylus0MaxAllowedX;
                eventParams.Y = e.ContactY * multiPointForm.Height / stylus0MaxAllowedX;
                eventParams.Z = zP;
                OnInputEvent(eventParams);
            }

        }

        /// <summary>
        /// Pen ids get pen numbers the first time they are seen. PenLDown, PenMove and PenLUp
        /// become down, move and up; any other type keeps state 0, which becomes a move, and Z is
        /// always 0.
        /// </summary>
        private void PenSyncMouseEvent(object sender, PenSyncEvent penSyncEvent)
        {
            Dictionary<uint, uint> penNumberMap = InputDeviceListMap[DeviceType.PenSync];

            if (!penNumberMap.ContainsKey(penSyncEvent.PenID))
            {
                penNumberMap.Add(penSyncEvent.PenID, nextDeviceID++);
            }

            uint penNumber = penNumberMap[penSyncEvent.PenID];
            ushort buttonState = 0;

            if (penSyncEvent.Type == PenSyncEventType.PensyncEventPenLDown)
            {
                buttonState = Constants.MouseBtnDown;
            }
            else if (penSyncEvent.Type == PenSyncEventType.PensyncEventPenMove)
            {
                buttonState = Constants.MouseDefault;
            }
            else if (penSyncEvent.Type == PenSyncEventType.PensyncEventPenLUp)
            {
                buttonState = Constants.MouseBtnUp;
            }

            InputEventArgs eventParams = new InputEventArgs();
            eventParams.EventType = MouseEventStateToInputEventType(buttonState);
            eventParams.PenNumber = penNumber;
            eventParams.X = penSyncEvent.X;
            eventParams.Y = penSyncEvent.Y;
            eventParams.Z = 0;
            OnInputEvent(eventParams);

        }

        /// <summary>
        /// Logs each event, then maps it the same way as the penSync handler. OntecEventPenPress
        /// maps to a move, and only OntecEventMouseDown produces a MouseDown.
        /// </summary>
        private void ontecEPen_EPenEvent(object sender, OntecEPenEvent e)
        {
            Lorvator.WizTeach.Logging.Trace.WriteLine("Handling EPen event:\n" +
                "Event type: " + e.EventType +
                "\nPen ID: " + e.OntecEPenID +
                "\nX: " + e.X +
                "\nY: " + e.Y);

            Dictionary<uint, uint> oespenNumberMap = InputDeviceListMap[DeviceType.OntecEPen];

            if (!oespenNumberMap.ContainsKey(e.OntecEPenID))
            {
                oespenNumberMap.Add(e.OntecEPenID, nextDeviceID++);
            }

            uint penNumber = oespenNumberMap[e.OntecEPenID];
            ushort buttonState = 0;

            if (e.EventType == OntecEPenEventType.OntecEventPenPress)
            {
                buttonState = Constants.MouseDefault;
            }
            else if (e.EventType == OntecEPenEventType.OntecEventMouseDown)
            {
                buttonState = Constants.MouseBtnDown;
            }
            else if (e.EventType == OntecEPenEventType.OntecEventMouseUp)
            {
                buttonState = Constants.MouseBtnUp;
            }

            InputEventArgs eventParams = new InputEventArgs();
            eventParams.EventType = MouseEventStateToInputEventType(buttonState);
            eventParams.PenNumber = penNumber;
            eventParams.X = e.X;
            eventParams.Y = e.Y;
            eventParams.Z = 0;
            OnInputEvent(eventParams);
        }


        public void OntecEPenMouseDown(int penID, Message message)
        {
        }

        public void OntecEPenMouseMove(int penID, Message message)
        {
        }

        public void OntecEPenMouseUp(int penID, Message message)
        {
        }

        //Elo Touch Devices

        private void Elo_EloDeviceRemoved(object sender, EloDeviceRemovedEventArgs eloDeviceRemovedEventArgs)
        {
            // Removal of an elo device reports DeviceRemoved for every pen number in both elo
            // maps, clears both maps and stops the flush timer.
            RemoveEloInputs(InputDeviceListMap[DeviceType.EloPen]);
            RemoveEloInputs(InputDeviceListMap[DeviceType.EloTouch]);
            eloSendEventsTimer.Stop();
        }

        /// <summary>
        /// On registration the mouse controller is rebuilt and resubscribed regardless of
        /// MultipointEnabled, and the flush timer starts.
        /// </summary>
        private void Elo_EloDeviceRegistered(object sender, EventArgs eventArgs)
        {
            if (mp != null)
            {
                mp.mouseMoved -= MPmouseMoved;
                mp.deviceRemoved -= MPDeviceRemoved;
                mp.removemsgfilter();
            }

            mp = new MultiPointController(multiPointForm);
            numberOfDevices = mp.EnumerateDevices().Count;

            mp.mouseMoved += MPmouseMoved;
            mp.deviceRemoved += MPDeviceRemoved;
            mp.addmsgfilter();

            eloSendEventsTimer.Start();
        }

        /// <summary>
        /// Each entry becomes a DeviceRemoved event with only PenNumber set. The map is cleared
        /// after the loop, since changing it inside the foreach would throw.
        /// </summary>
        private void RemoveEloInputs(Dictionary<uint, uint> deviceMap)
        {
            foreach (KeyValuePair<uint, uint> deviceID in deviceMap)
            {
                InputEventArgs eventParams = new InputEventArgs();
                eventParams.EventType = InputEventType.DeviceRemoved;
                eventParams.PenNumber = deviceID.Value;
                OnInputEvent(eventParams);
            }

            deviceMap.Clear();
        }

        /// <summary>
        /// Contacts are turned into events and queued on elo.CurrentPoints at their pen number
        /// rather than raised directly; the flush timer sends them. Pen numbers here come from the
        /// EloPen map.
        /// </summary>
        private void Elo_EloMultiTouchReceived(object sender, EloEETIRawMultiTouchEventArgs e)
        {
            foreach (EloHidExdApi.MT_CONTACT contact in e.Contacts)
            {
                if (EloHidExdApi.MT_CONTACT.LocationEqual(contact, prvTouchPoint))
                {
                    continue;
                }

                prvTouchPoint = contact;

                int contactID = contact.ContactID;

                Dictionary<uint, uint> eloTouchMap = InputDeviceListMap[DeviceType.EloPen];

                if (!eloTouchMap.ContainsKey((uint)contactID))
                {
                    eloTouchMap.Add((uint)contactID, nextDeviceID++);
                }

                uint deviceID = eloTouchMap[(uint)contact.ContactID];

                InputEventArgs eventParams = new InputEventArgs();
                eventParams.PenNumber = deviceID;
                // Raw coordinates are scaled from elo.RawPointResolution to the form's size; e.g.
                // CX 2048 with resolution 4096 on a 1920-wide form gives 960.
                eventParams.X = contact.CX * multiPointForm.Width/elo.RawPointResolution/1.0;
                eventParams.Y = contact.CY * multiPointForm.Height / elo.RawPointResolution/1.0;
                eventParams.Z = contact.CZ/1.0;

                bool sendEvent = true;
                
                // Bit 0 of State is the down flag, and bValid records whether this pen number is
                // currently down. A down while not valid becomes MouseDown and a down while valid
                // becomes MouseMove; an up while not valid is dropped, so listeners never see an
                // unmatched MouseUp.
                if ((contact.State & 0x1) == 1) // state down
                {
                    // CurrentPoints is indexed by pen number, not raw id.
                    if (elo.CurrentPoints[deviceID].bValid == 0)
                    {
                        eventParams.EventType = InputEventType.MouseDown;
                        elo.CurrentPoints[deviceID].bValid = (char)1;
                    }
                    else
                    {
                        eventParams.EventType = InputEventType.MouseMove;
                    }
                    elo.CurrentPoints[deviceID].Point.X = (int)eventParams.X;
                    elo.CurrentPoints[deviceID].Point.Y = (int)eventParams.Y;
                }
                else // state up
                {
                    if (elo.CurrentPoints[deviceID].bValid == 0)
                    {
                        sendEvent = false;
                    }

                    eventParams.EventType = InputEventType.MouseUp;
                    elo.CurrentPoints[deviceID].bValid = (char)0;
                }

                if (sendEvent)
                {
                    elo.CurrentPoints[deviceID].queuedEvents.Add(eventParams);
                }
            }
        }

        /// <summary>
        /// Uses the same down, move and up tracking as the multi-touch handler. Here coordinates
        /// pass through unscaled, contact width and height travel in XTilt and YTilt, and pen
        /// numbers come from the EloTouch map.
        /// </summary>
        private void Elo_EloWindowsRawTouchPointsReceived(object sender, EloWindowsRawTouchPointsEventArgs e)
        {
            uint deviceID = 0;

            foreach (EloHidExdApi.MTOUCH_POINT touchPoint in e.TouchPoints)
            {
                if (EloHidExdApi.MTOUCH_POINT.LocationEqual(touchPoint, prvWindowsRawTouchPoint))
                {
                    continue;
                }

                prvWindowsRawTouchPoint = touchPoint;

                int touchState = EloHidExdApi.GET_TOUCH_DOWN_INFO(touchPoint.State);
                uint contactID = touchPoint.ContactID;

                Dictionary<uint, uint> eloTouchMap = InputDeviceListMap[DeviceType.EloTouch];

                if (!eloTouchMap.ContainsKey(contactID))
                {
                    eloTouchMap.Add(contactID, nextDeviceID++);
                }

                deviceID = eloTouchMap[contactID];

                InputEventArgs eventParams = new InputEventArgs();
                eventParams.PenNumber = deviceID;
                eventParams.X = touchPoint.CX;
                eventParams.Y = touchPoint.CY;
                eventParams.Z = touchPoint.CZ;
                eventParams.XTilt = touchPoint.Width;
                eventParams.YTilt = touchPoint.Height;

                bool sendEvent = true;

                if (touchState == 1)
                { //state down
                    if (elo.CurrentPoints[deviceID].bValid == 0)
                    {
                        eventParams.EventType = InputEventType.MouseDown;
                        elo.CurrentPoints[deviceID].bValid = (char)1;
                    }
                    else
                    {
                        eventParams.EventType = InputEventType.MouseMove;
                    }
                    elo.CurrentPoints[deviceID].Point.X = touchPoint.CX;
                    elo.CurrentPoints[deviceID].Point.Y = touchPoint.CY;
                }
                else
                { //state up
                    if (elo.CurrentPoints[deviceID].bValid == 0)
                    {
                        sendEvent = false;
                    }

                    eventParams.EventType = InputEventType.MouseUp;
                    elo.CurrentPoints[deviceID].bValid = (char)0;
                }

                if (sendEvent)
                {
                    elo.CurrentPoints[deviceID].queuedEvents.Add(eventParams);
                }
            }
        }

        /// <summary>
        /// Collects every queued event across all CurrentPoints entries in array order and clears
        /// each queue. It raises one InputListEvent only if something was queued.
        /// </summary>
        private void EloSendEventsTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            List<InputEventArgs> inputEventArgs = new List<InputEventArgs>();

            foreach (EloHidExdApi.MY_POINT_PACKET eloPoint in elo.CurrentPoints)
            {
                if (eloPoint.queuedEvents.Count > 0)
                {
                    inputEventArgs.AddRange(eloPoint.queuedEvents);
                    eloPoint.queuedEvents.Clear();
                }
            }

            if (inputEventArgs.Count > 0)
            {
                OnInputListEvent(inputEventArgs);
            }
        }

        /// <summary>
        /// The tip bit from GET_PEN_TIP_INFO decides down or up, with the same bValid tracking as
        /// the touch handlers. Pressure becomes Z and the tilts pass through, while coordinates
        /// stay unscaled.
        /// </summary>
        private void Elo_EloWindowsRawPenPointsReceived(object sender, EloWindowsRawPenPointsEventArgs e)
        {
            uint deviceID = 0;

            foreach (EloHidExdApi.PEN_POINT penPoint in e.PenPoints)
            {
                if (EloHidExdApi.PEN_POINT.LocationEqual(penPoint, prvPenPoint))
                {
                    continue;
                }

                prvPenPoint = penPoint;

                int penTipState = EloHidExdApi.GET_PEN_TIP_INFO(penPoint.State);
                uint penID = penPoint.PenID;

                Dictionary<uint, uint> eloPenMap = InputDeviceListMap[DeviceType.EloPen];

                if (!eloPenMap.ContainsKey(penID))
                {
                    eloPenMap.Add(penID, nextDeviceID++);
                }

                deviceID = eloPenMap[penID];

                InputEventArgs eventParams = new InputEventArgs();
                eventParams.PenNumber = deviceID;
                eventParams.X = penPoint.CX;
                eventParams.Y = penPoint.CY;
                eventParams.Z = penPoint.Pressure;
                eventParams.XTilt = penPoint.xTilt;
                eventParams.YTilt = penPoint.yTilt;

                bool sendEvent = true;

                if (penTipState == 1)
                { //state down
                    if (elo.CurrentPoints[deviceID].bValid == 0)
                    {
                        eventParams.EventType = InputEventType.MouseDown;
                        elo.CurrentPoints[deviceID].bValid = (char)1;
                    }
                    else
                    {
                        eventParams.EventType = InputEventType.MouseMove;
                    }
                    elo.CurrentPoints[deviceID].Point.X = penPoint.CX;
                    elo.CurrentPoints[deviceID].Point.Y = penPoint.CY;
                }
                else
                { //state up
                    if (elo.CurrentPoints[deviceID].bValid == 0)
                    {
                        sendEvent = false;
                    }

                    eventParams.EventType = InputEventType.MouseUp;
                    elo.CurrentPoints[deviceID].bValid = (char)0;
                }

                if (sendEvent)
                {
                    elo.CurrentPoints[deviceID].queuedEvents.Add(eventParams);
                }
            }
        }

        /// <summary>
        /// Only a call with disposing true closes the form, and only the first such call does;
        /// later calls just set disposed again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    multiPointForm.Close();
                }
            }
            this.disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

/*
 * Floating, borderless, always-on-top toolbar form that shows an answer count, a countdown and a
 * row of tool buttons. It turns button clicks and menu choices into LorvatorToolBarEvent
 * notifications for subscribers. The constructor builds the controls and creates a BuzzInGrid
 * docked to the toolbar. LoadSettings then writes the stored flags into the menu checks and
 * replays the menu handlers, so panel visibility, width and opacity follow from those checks. The
 * form and its child controls share mouse handlers that drag the toolbar and carry a docked grid
 * and docked forms along. Participant events feed the answers list, counts and grid cells, and
 * settings are written back on release, visibility change, closing and end of session.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Lorvator.Logging;
using Lorvator.Utility;
using Lorvator.Data;
using Lorvator;



namespace Lorvator.ActionPoint.Forms.PopUps
{
    /// <summary>
    /// Implements ILorvatorToolbar partly through explicit members near the end of the class. Those
    /// members forward to the Form members, so a caller holding only the interface can show, hide,
    /// invoke and create the handle.
    /// </summary>
    public class LorvatorToolbar : Lorvator.ActionPoint.Base_Classes.FormEx, ILorvatorToolbar
    {
        /// <summary>
        /// Used by TimerRun to marshal TimerShow onto the UI thread through Invoke.
        /// </summary>
        public delegate void GenercVoid();
        /// <summary>
        /// Used by ApplyButtonMask to call itself again through Invoke when it is entered from
        /// another thread.
        /// </summary>
        public delegate void GenericMask(LorvatorToolBarButton mask);

        /// <summary>
        /// False shows the percentage view and true shows the answered/active count.
        /// labelParticipants_Click flips it and redraws.
        /// </summary>
        private bool participantMode = false;
        /// <summary>
        /// Copied from answers.Count on a participant's first answer and reset to 0 by Clear. It is
        /// the numerator in DisplayResult.
        /// </summary>
        private int numAnswered = 0;
        /// <summary>
        /// Only stored and passed on to the grid. DisplayResult divides by activeParticipants, not
        /// by this value.
        /// </summary>
        private int totalParticipants = 0;
        /// <summary>
        /// Refreshed from Host.ParticipantList.CurrentParticipants on each Login or Remove. It is
        /// the denominator in DisplayResult, and while it is 0 the percentage view shows "0%".
        /// </summary>
        private int activeParticipants = 0;
        /// <summary>
        /// Starts true because the designer layout is the expanded one. Expand compares against it
        /// and returns early when nothing would change.
        /// </summary>
        private bool expanded = true;
        /// <summary>
        /// Cursor position inside the pressed control, taken at MouseDown. MouseMove subtracts it
        /// from the screen point so the grabbed spot stays under the cursor while dragging.
        /// </summary>
        private Point mouseOffset;
        /// <summary>
        /// Gap from the toolbar's location to the grid's location, taken at MouseDown. MouseMove
        /// adds it back to the new toolbar location for a docked grid.
        /// </summary>
        private Point mouseGridOffset;
        const int fullFlowWidth = 400;
        /// <summary>
        /// Set only by TransparencyToolStripMenuItem_Click. MouseEnter and MouseLeave read it, and
        /// SaveSettings stores it as an int.
        /// </summary>
        private TransparencyMode transparencyMode;
        /// <summary>
        /// Opacity used for Always, for Automatic when the pointer is away, and for an expanded
        /// toolbar that is not Off.
        /// </summary>
        const double transparency = 0.6f;
        /// <summary>
        /// Created in the constructor with this form as DockParent. Its visibility follows the
        /// answer-grid menu check combined with the toolbar's own visibility.
        /// </summary>
        private BuzzInGrid buzzInGrid;
        /// <summary>
        /// Maps each docked form to the side it hangs on. UpdateDockedForms walks it after every
        /// move, expand, collapse and opacity change.
        /// </summary>
        private Dictionary<Form, AnchorStyles> dockedChildren;
        /// <summary>
        /// Countdown driver. Its Tick handler decrements timeInstance through GetTime and stops the
        /// timer at zero.
        /// </summary>
        private System.Windows.Forms.Timer timer;
        /// <summary>
        /// Seconds left plus one pending decrement. GetTime lowers it before formatting, and
        /// timer_Tick stops the timer once it reaches 0.
        /// </summary>
        private int timeInstance;
        /// <summary>
        /// Set by a left MouseDown and cleared by a left MouseUp. MouseMove drags only while it is
        /// true, so hovering never moves the form.
        /// </summary>
        private bool isMouseDown = false;
        /// <summary>
        /// Set on every drag step and cleared at the end of MouseUp. It lets a click be told apart
        /// from a drag.
        /// </summary>
        private bool wasMoving = false;
        /// <summary>
        /// A single settings dialog instance reused for every showing. It also holds the
        /// presentation settings read by SetPresentationSettings, the settings dialog and the link
        /// click.
        /// </summary>
        private LorvatorToolbarSettings lorvatorToolbarSettings;
        /// <summary>
        /// RemoteIDs of participants who have answered since the last Clear, each stored once.
        /// </summary>
        private List<Int16> answers = new List<short>();
        /// <summary>
        /// Static, so the alternation in linkLabelQVR_LinkClicked is shared by every toolbar
        /// instance.
        /// </summary>
        private static int itemShown = 1;
        /// <summary>
        /// Source of the participant list for Login and Remove events. While it is null those
        /// events change nothing.
        /// </summary>
        private ILorvatorToolbarHost host = null;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Signature of TimerEvent. The toolbar raises it with null args.
        /// </summary>
        public delegate void TimerEventHandler(object sender, EventArgs e);
        const int PositionA = 3;
        /// <summary>
        /// PositionA to PositionC step by an 80 px panel plus a 6 px gap, matching the designer's
        /// panel widths.
        /// </summary>
        const int PositionB = PositionA + 80 + 6;
        const int PositionC = PositionB + 80 + 6;
        /// <summary>
        /// Height used while the link row is visible, matching the designer's client height of 64.
        /// Otherwise UpdateWidth uses 48.
        /// </summary>
        const int startHeight = 64;
        /// <summary>
        /// Created on the first link click and disposed in LorvatorToolbar_Disposed.
        /// </summary>
        private PickForm bigQVRForm = null;

        /// <summary>
        /// A plain Panel, so UpdateWidth places its three child panels by hand rather than through
        /// any layout engine.
        /// </summary>
        private Panel flowLayoutPanel1;

        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem toolbarSettingsToolStripMenuItem;
        private ToolStripMenuItem buzzInBoxToolStripMenuItem;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem timerToolStripMenuItem;
        private ToolStripMenuItem answerGridToolStripMenuItem;

        private Lorvator.ActionPoint.Controls.PanelEx panelParticipants;
        private Label labelParticipants;
        private Lorvator.ActionPoint.Controls.PanelEx panelTimer;
        private Label labelTimer;
        private Lorvator.ActionPoint.Controls.PanelEx panelTools;
        private Button buttonShowGame;
        private Button buttonChart;
        private Button buttonPickStudent;
        private PictureBox pictureBox1;
        private ToolTip toolTip1;
        private Label labelTimerMinus;
        private Label labelTimerPlus;
        private Button buttonStartStop;
        private ToolStripMenuItem tToolStripMenuItem;
        private ToolStripMenuItem offToolStripMenuItem;
        private ToolStripMenuItem automaticToolStripMenuItem;
        private ToolStripMenuItem alwaysToolStripMenuItem;
        private ToolStripMenuItem settingsToolStripMenuItem;
        private ToolStripMenuItem endSessionToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem saveResultsToolStripMenuItem;
        private PictureBox pictureBox2;
        private LinkLabel linkLabelQVR;
        private Button buttonCollaborationDashboard;

        /// <summary>
        /// The order matters here. Controls exist only after InitializeComponent, and the grid and
        /// the settings dialog must exist before LoadSettings replays the menu handlers that use
        /// them.
        /// </summary>
        public LorvatorToolbar()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            // Keeps the toolbar above other windows. Docked forms and the grid are positioned
            // relative to it.
            this.TopMost = true;
            this.dockedChildren = new Dictionary<Form, AnchorStyles>();
            this.buzzInGrid = new BuzzInGrid();
            this.buzzInGrid.DockParent = this;
            // These are defaults until LoadSettings and TotalParticipants replace them.
            this.buzzInGrid.Columns = 20;
            this.buzzInGrid.Participants = 40;
            // The form's own mouse events. pictureBox1 and flowLayoutPanel1 are wired to the same
            // three handlers in InitializeComponent, so a drag can start on the logo, the panel
            // area or the form background.
            this.MouseUp += new MouseEventHandler(LorvatorToolbar_MouseUp);
            this.MouseDown += new MouseEventHandler(LorvatorToolbar_MouseDown);
            this.MouseMove += new MouseEventHandler(LorvatorToolbar_MouseMove);

            // set comment on each panel
            this.toolTip1.SetToolTip(this.buttonChart, Languages.ReadCsv.SharedLocalizer[Languages.Strings.Options.ShowGraph]);
            // These calls replace the English tooltip texts set in InitializeComponent with
            // localized ones. linkLabelQVR gets its tooltip later, in SetPresentationSettings.
            this.toolTip1.SetToolTip(this.buttonPickStudent, Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.PickParticipant]);
            this.toolTip1.SetToolTip(this.buttonStartStop, Languages.ReadCsv.SharedLocalizer[Languages.Strings.Action.STOP_QUESTION]);
            this.toolTip1.SetToolTip(this.buttonShowGame, Languages.ReadCsv.SharedLocalizer[Languages.Strings.Options.START_SHOW_GAME]);
            this.toolTip1.SetToolTip(this.labelParticipants, Languages.ReadCsv.SharedLocalizer.GetStringID(970));
            this.toolTip1.SetToolTip(this.buttonCollaborationDashboard, Languages.ReadCsv.SharedLocalizer.GetStringID(972));

            // set context menu items
            if (!Languages.ReadCsv.IsEnglish)
            {
                // Only non-English runs replace the designer's menu texts. An English run keeps
                // the designer strings, including their & mnemonics.
                this.settingsToolStripMenuItem.Text = Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.Settings];
                this.toolbarSettingsToolStripMenuItem.Text = Languages.ReadCsv.SharedLocalizer[Languages.Strings.Action.View];
                this.saveResultsToolStripMenuItem.Text = Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.SaveResults];
                this.endSessionToolStripMenuItem.Text = Languages.ReadCsv.SharedLocalizer[Languages.Strings.Action.EndSession];
                this.tToolStripMenuItem.Text = Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.Transparency];
                this.offToolStripMenuItem.Text = Languages.ReadCsv.SharedLocalizer.GetStringID(838);
                this.automaticToolStripMenuItem.Text = Languages.ReadCsv.SharedLocalizer.GetStringID(840);
                this.alwaysToolStripMenuItem.Text = Languages.ReadCsv.SharedLocalizer.GetStringID(839);
                this.buzzInBoxToolStripMenuItem.Text = Languages.ReadCsv.SharedLocalizer.GetStringID(836);
                this.toolsToolStripMenuItem.Text = Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.Tools];
                this.timerToolStripMenuItem.Text = Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.Timer];
                this.answerGridToolStripMenuItem.Text = Languages.ReadCsv.SharedLocalizer.GetStringID(837);
            }
            

            this.flowLayoutPanel1.BackColor = Color.Transparent;
            // Must be created before LoadSettings, because answerGridToolStripMenuItem_Click,
            // which LoadSettings calls, writes this object's ShowGrid.
            this.lorvatorToolbarSettings = new LorvatorToolbarSettings();

            // Runs before the form is first shown. It sets StartPosition to Manual so that Windows
            // keeps the stored Location instead of choosing one.
            SetPosition();

            
            // Created in components, so Dispose releases it along with the form.
            this.timer = new System.Windows.Forms.Timer(this.components);
            // One tick per second. The timer stays stopped until TimerRun or a click on the timer
            // label.
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            this.timer.Enabled = false;
            // Starts as stopped, so the first click reports the question as running.
            this.buttonStartStop.Tag = false;

            // Runs after the grid is created because it applies the stored grid settings.
            this.LoadSettings();

            // Handles the one object the form creates outside components.
            this.Disposed += new EventHandler(LorvatorToolbar_Disposed);
        }

        /// <summary>
        /// The pick form is not in components, so it is released here.
        /// </summary>
        void LorvatorToolbar_Disposed(object sender, EventArgs e)
        {
            if(this.bigQVRForm != null)
                this.bigQVRForm.Dispose();
        }

        /// <summary>
        /// Controls whether the End Session item appears in the context menu. The item's handler is
        /// unaffected.
        /// </summary>
        public void EndSessionVisible(bool visible)
        {
            this.endSessionToolStripMenuItem.Visible = visible;
        }

        /// <summary>
        /// Drives the UI through the menu items, which act as the state holders. Each stored flag
        /// goes into a Checked value, and the matching handler then derives panels, width and
        /// opacity from that check.
        /// </summary>
        private void LoadSettings()
        {
            // reload and cache settings
            Settings.Reload();

            // Any stored value other than Always or Automatic falls back to Off.
            this.transparencyMode = (TransparencyMode)Settings.TransparencyMode;
            // The menu item passed as sender selects the branch, because
            // TransparencyToolStripMenuItem_Click compares sender by reference.
            if (this.transparencyMode == TransparencyMode.Always)
            {
                this.alwaysToolStripMenuItem.Checked = true;
                this.TransparencyToolStripMenuItem_Click(this.alwaysToolStripMenuItem, null);
            }
            else if (this.transparencyMode == TransparencyMode.Automatic)
            {
                this.automaticToolStripMenuItem.Checked = true;
                this.TransparencyToolStripMenuItem_Click(this.automaticToolStripMenuItem, null);
            }
            else
            {
                this.offToolStripMenuItem.Checked = true;
                this.TransparencyToolStripMenuItem_Click(this.offToolStripMenuItem, null);
            }
            

            // These four checks are applied before any handler runs, so each UpdateWidth call
            // inside the handlers sees the new Visible states of the panels already set.
            this.toolsToolStripMenuItem.Checked = Settings.ShowTools;
            this.timerToolStripMenuItem.Checked = Settings.ShowTimer;
            this.buzzInBoxToolStripMenuItem.Checked = Settings.ShowBuzzIn;
            this.answerGridToolStripMenuItem.Checked = Settings.ShowGrid;
            // Setting Checked does not raise Click, so the handlers are called here to show or
            // hide the panels and recompute the width.
            this.toolsToolStripMenuItem_Click(this, null);
            this.timerToolStripMenuItem_Click(this, null);
            this.buzzInBoxToolStripMenuItem_Click(this, null);
            // The toolbar is not yet visible during construction, so this hides the grid.
            // OnVisibleChanged shows it later if its item is checked.
            this.answerGridToolStripMenuItem_Click(this, null);
            // Columns here overrides the 20 set in the constructor.
            this.buzzInGrid.Location = Settings.BuzzInPosition;
            // The stored ints are cast straight to the grid enums, so they must hold values those
            // enums define.
            this.buzzInGrid.CellSize = (BuzzInGrid.GridSize)Settings.GridSize;
            this.buzzInGrid.DockMode = (BuzzInGrid.GridDockMode)Settings.GridDockMode;
            this.buzzInGrid.Columns = Settings.GridColumns;
        }

        /// <summary>
        /// Reload runs first and then only the toolbar-owned keys below are overwritten before
        /// Save. Any key not written here keeps the value just reloaded.
        /// </summary>
        private void SaveSettings()
        {
            Settings.Reload();

            // ShowGrid is not written here, because the answer-grid handler stores it itself.
            Settings.TransparencyMode = (int)transparencyMode;
            Settings.ShowTools = toolsToolStripMenuItem.Checked;
            Settings.ShowTimer = timerToolStripMenuItem.Checked;
            Settings.ShowBuzzIn = buzzInBoxToolStripMenuItem.Checked;

            Settings.BuzzInPosition = buzzInGrid.Location;
            Settings.GridSize = (int)buzzInGrid.CellSize;
            Settings.GridDockMode = (int)buzzInGrid.DockMode;
            Settings.GridColumns = buzzInGrid.Columns;

            Settings.Save();
        }

        /// <summary>
        /// Restores the toolbar to its stored screen position. A position that lies on no screen
        /// falls back to (10,10).
        /// </summary>
        private void SetPosition()
        {
            try
            {
                System.Drawing.Point point = new System.Drawing.Point(0, 0);
                Screen screen = Screen.PrimaryScreen;
                Point toolBarPoint = Settings.ToolBarPosition;
                // Screen.FromPoint returns the nearest screen when the point lies on none, which
                // the bounds check below catches.
                screen = Screen.FromPoint(Settings.ToolBarPosition);
                // Location is in desktop coordinates, so a stored point from a monitor that is no
                // longer attached is caught by the Contains check below.
                point = Settings.ToolBarPosition;


                this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                var maxWidth = screen.Bounds.Width;
                var maxHeight = screen.Bounds.Height;
                this.Location = point;

                // Keeps the toolbar out of the taskbar, since it is a floating tool window.
                this.ShowInTaskbar = false;

                // fail sanity check in case location is out of bounds
                if (!screen.Bounds.Contains(point))
                    this.Location = new Point(10, 10);

            }
            catch (Exception ex)
            {
                // A failure is only traced, and the location stays as far as it was set.
                Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Drags the toolbar while the left button is held. For example, a mouseOffset of (10,5)
        /// and a cursor at screen point (510,305) put the toolbar at (500,300).
        /// </summary>
        private void LorvatorToolbar_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.isMouseDown == true)
            {
                System.Drawing.Point p = new System.Drawing.Point();
                p = default(System.Drawing.Point);
                p = PointToScreen(new System.Drawing.Point(e.X, e.Y));
                
                // the user clicked on the toolbar 
                p.Offset(this.mouseOffset.X * -1, this.mouseOffset.Y * -1);

                // Setting Location raises no MouseUp, so nothing is saved during the drag. The
                // position is stored once, on release.
                Location = p;
                if (this.buzzInGrid.DockMode != BuzzInGrid.GridDockMode.None)
                {
                    // A docked grid keeps the gap recorded at MouseDown. With the toolbar at
                    // (100,50) and the grid at (100,98), the grid stays 48 px below as the toolbar
                    // moves.
                    p.Offset(this.mouseGridOffset.X, this.mouseGridOffset.Y);
                    this.buzzInGrid.Location = p;
                }


                // Docked forms follow on every step, not only at the end of the drag.
                this.UpdateDockedForms();
                // Marks the press as a drag so that neither MouseUp nor the logo click expands a
                // collapsed toolbar.
                this.wasMoving = true;
            }
        }

        /// <summary>
        /// Only the left button starts a drag. A right press leaves isMouseDown false, so opening
        /// the context menu never moves the toolbar.
        /// </summary>
        private void LorvatorToolbar_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // save the mouse offset;
                this.mouseOffset = new Point(e.X, e.Y);
                // The grid offset is captured even when the grid is not docked. MouseMove applies
                // it only when DockMode is not None.
                this.mouseGridOffset = new Point(this.buzzInGrid.Location.X - Location.X, this.buzzInGrid.Location.Y - Location.Y);
                this.isMouseDown = true;
            }
        }

        /// <summary>
        /// Every left release saves, including a plain click with no movement.
        /// </summary>
        private void LorvatorToolbar_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A plain click on a collapsed toolbar expands it, while a release after dragging
                // does not.
                if (!wasMoving && !this.expanded)
                    this.Expand(true);
                this.isMouseDown = false;

                // Save runs before SaveSettings, whose first step is Settings.Reload. The new
                // position is therefore already stored when that reload happens.
                Settings.ToolBarPosition = Location;
                Settings.Save();
                this.SaveSettings();
                this.wasMoving = false;
            }
        }

        /// <summary>
        /// Setting this only resizes the grid through its Participants. It does not touch the
        /// displayed counts.
        /// </summary>
        public int TotalParticipants
        {
            get { return totalParticipants; }
            set 
            {
                totalParticipants = value;
                this.buzzInGrid.Participants = value;
            }
        }

        /// <summary>
        /// Write-only. Setting it does not change the label, which updates on the next tick or
        /// through an explicit GetTime call.
        /// </summary>
        public int Timer
        {
            set
            {
                // Stores one more than the value because GetTime decrements before formatting.
                // Timer = 30 stores 31, so the first GetTime shows "30".
                this.timeInstance = value + 1;
            }
        }


        /// <summary>
        /// Changes only Tag and the image and raises no event. Only buttonStartStop_Click raises
        /// StartStop. For example, false shows Remote24Off.
        /// </summary>
        public bool QuestionStatus
        {
            set
            {
                // Tag holds the running state as a boxed bool, and buttonStartStop_Click reads it
                // back to toggle.
                this.buttonStartStop.Tag = value as object;

                if (!value)
                {
                    this.buttonStartStop.Image = Lorvator.ActionPoint.Properties.Resources.Remote24Off;
                }
                else
                {
                    this.buttonStartStop.Image = Lorvator.ActionPoint.Properties.Resources.Remote24;
                }
            }
        }

        /// <summary>
        /// Flags outside the five buttons, such as TimerChange, never appear in the getter's result
        /// and are ignored by the setter.
        /// </summary>
        public LorvatorToolBarButton ButtonMask
        {
            get 
            {
                // Built from the buttons' Enabled state, so it round-trips with the setter.
                LorvatorToolBarButton retval = LorvatorToolBarButton.None;
                if (this.buttonPickStudent.Enabled) retval |= LorvatorToolBarButton.PickStudent;
                if (this.buttonChart.Enabled) retval |= LorvatorToolBarButton.Chart;
                if (this.buttonShowGame.Enabled) retval |= LorvatorToolBarButton.ShowGame;
                if (this.buttonStartStop.Enabled) retval |= LorvatorToolBarButton.StartStop;
                if (this.buttonCollaborationDashboard.Enabled) retval |= LorvatorToolBarButton.ShowCollaboration;
                return retval;
            }
            set 
            {
                ApplyButtonMask(value);
            }
        }

        private void ApplyButtonMask(LorvatorToolBarButton value)
        {
            // Marshals to the UI thread when set from another thread. Invoke blocks until the mask
            // is applied.
            if (this.InvokeRequired)
            {
                GenericMask dg = new GenericMask(ApplyButtonMask);
                this.Invoke(dg, value);
            }
            else
            {
                // value & flag yields the enum, and Convert.ToBoolean treats any non-zero result
                // as true.
                this.buttonPickStudent.Enabled = Convert.ToBoolean(value & LorvatorToolBarButton.PickStudent);
                this.buttonChart.Enabled = Convert.ToBoolean(value & LorvatorToolBarButton.Chart);
                this.buttonShowGame.Enabled = Convert.ToBoolean(value & LorvatorToolBarButton.ShowGame);
                this.buttonStartStop.Enabled = Convert.ToBoolean(value & LorvatorToolBarButton.StartStop);
                this.buttonCollaborationDashboard.Enabled = Convert.ToBoolean(value & LorvatorToolBarButton.ShowCollaboration);
            }
        }

        /// <summary>
        /// Exposes the grid so that callers can read and change its dock, size and cells directly.
        /// </summary>
        public BuzzInGrid BuzzInGrid
        {
            get { return this.buzzInGrid; }
        }

        #region Timer Stuff


        private void labelTimerPlus_Click(object sender, EventArgs e)
        {
            // Adds 6 because the forced tick below takes one back. 20 becomes 26 and then shows
            // 25, a net gain of five seconds.
            timeInstance += 6;
            // Passing timer as sender is what lets timer_Tick act, so the label updates even while
            // paused. If the count is already 0, this disables the timer and raises TimerEvent.
            timer_Tick(timer, null);

            // No Value is set on this event. The new count is available through CurrentTime.
            LorvatorToolBarEventArgs args = new LorvatorToolBarEventArgs();
            args.Button = LorvatorToolBarButton.TimerChange;
            OnLorvatorToolBarEvent(args);
        }

        private void labelTimerMinus_Click(object sender, EventArgs e)
        {
            // Subtracts 4 so that the forced tick brings the loss to five: 20 becomes 16 and then
            // shows 15. At 5 or less nothing is subtracted, but the tick still removes one second.
            if (timeInstance > 5) timeInstance -= 4;
            // With timeInstance at 3, nothing is subtracted and the tick shows "02".
            timer_Tick(timer, null);

            LorvatorToolBarEventArgs args = new LorvatorToolBarEventArgs();
            args.Button = LorvatorToolBarButton.TimerChange;
            OnLorvatorToolBarEvent(args);
        }

        /// <summary>
        /// timer.Start and timer.Stop set the same Enabled flag that TimerPause and TimerResume
        /// change.
        /// </summary>
        private void labelTimer_Click(object sender, EventArgs e)
        {
            // The label colour doubles as the paused flag, with Black meaning running. Any other
            // colour counts as paused, so a click then starts the timer.
            if (this.labelTimer.ForeColor == Color.Black)
            {
                timer.Stop();
                this.labelTimer.ForeColor = Color.Gray;
            }
            else
            {
                timer.Start();
                this.labelTimer.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// Raised only from timer_Tick when the count reaches zero, always with null args.
        /// </summary>
        public event TimerEventHandler TimerEvent;

        protected virtual void OnTimerEvent(EventArgs e)
        {
            if (TimerEvent != null)
            {
                TimerEvent(this, e);
            }
        }
        
        /// <summary>
        /// Pads single digits to two places, and larger values pass through unchanged, so 100 shows
        /// as "100". Callers such as the settings dialog path use it to show a new value at once.
        /// </summary>
        public string GetTime()
        {
            string istrTime = "";
            // Every call uses up one second, so call it once per displayed change. Values below 10
            // get a leading zero, so 7 shows as "07".
            this.timeInstance--;
            if (timeInstance < 10)
            {
                istrTime = "0" + timeInstance.ToString();
            }
            else
            {
                istrTime = timeInstance.ToString();
            }
            return istrTime;
        }

        /// <summary>
        /// Reading returns the raw count, which is one above what the label would show after the
        /// next GetTime.
        /// </summary>
        public int CurrentTime
        {
            get { return timeInstance; }
            // Raw access with no +1 adjustment, unlike Timer. Setting 30 here makes the next tick
            // show 29.
            set { this.timeInstance = value; }
        }

        /// <summary>
        /// Only calls whose sender is the timer do anything. The real Tick and the plus and minus
        /// handlers all pass the timer. With the count at 1, a tick shows "00". The next tick finds
        /// 0, stops the timer and raises TimerEvent, so "00" stays visible for one second first.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (sender == timer)
            {
                if (this.timeInstance > 0)
                {
                    this.labelTimer.Text = GetTime();
                }
                else
                {
                    // At zero the timer stops itself and TimerEvent fires with null args, so
                    // handlers must not read e.
                    timer.Enabled = false;
                    this.OnTimerEvent(null);
                }
            }
        }

        /// <summary>
        /// Same +1 storage as the Timer setter. The label is not changed.
        /// </summary>
        public void TimerSet(int val)
        {
            this.Timer = val;
        }

        /// <summary>
        /// PerformClick raises Click, and CheckOnClick flips the check first. The timer handler
        /// then shows the panel and UpdateWidth widens the toolbar, so the check test avoids
        /// toggling a visible panel off.
        /// </summary>
        public void TimerShow()
        {
            if (!this.timerToolStripMenuItem.Checked)
                this.timerToolStripMenuItem.PerformClick();
        }

        /// <summary>
        /// Mirrors TimerShow. The click unchecks the item, hides the panel and narrows the toolbar.
        /// </summary>
        public void TimerHide()
        {
            if (this.timerToolStripMenuItem.Checked)
                this.timerToolStripMenuItem.PerformClick();
        }

        /// <summary>
        /// The timer is enabled after Invoke returns, so the timer panel is already visible when
        /// counting starts.
        /// </summary>
        public void TimerRun()
        {
            GenercVoid dg = new GenercVoid(TimerShow);
            // Invoke runs TimerShow on the UI thread and needs the window handle to exist.
            this.Invoke(dg);

            timer.Enabled = true;
            timer.Start();
            // Refresh repaints immediately. The label text changes only at the first tick, one
            // second later.
            this.Refresh();
        }

        /// <summary>
        /// Stops counting without touching timeInstance, so TimerResume or a click on the label
        /// continues from the same count.
        /// </summary>
        public void TimerStop()
        {

            if (timer != null)
            {
                timer.Stop();
                timer.Enabled = false;
            }
        }

        public void TimerPause()
        {
            // Changes only Enabled. The label colour that labelTimer_Click reads is left as it is.
            timer.Enabled = false;
        }

        public void TimerResume()
        {
            timer.Enabled = true;
        }
        #endregion timer stuff

        #region Dock Stuff
        /// <summary>
        /// Only forgets the forms. They keep their current position and opacity, and CurveMode is
        /// not reset.
        /// </summary>
        public void ClearDockedForms()
        {
            this.dockedChildren.Clear();
        }

        public void AddDockedForm(Form form, AnchorStyles anchorStyle)
        {
            // Dictionary.Add throws ArgumentException if the same form is added twice, so call
            // ClearDockedForms before docking it again.
            this.dockedChildren.Add(form, anchorStyle);
            // A bottom dock rounds only the top corners of the toolbar so its lower edge meets the
            // docked form.
            if(anchorStyle == AnchorStyles.Bottom)
                this.CurveMode = Lorvator.ActionPoint.Controls.CornerCurveMode.TopLeft_TopRight;
            this.UpdateDockedForms();
        }

        /// <summary>
        /// Places each docked form against the toolbar's current bounds. With the toolbar at
        /// (500,100) and 437 wide, a 200 px wide form docked Left goes to (300,100) and one docked
        /// Right goes to (937,100).
        /// </summary>
        public void UpdateDockedForms()
        {
            foreach (KeyValuePair<Form, AnchorStyles> pair in this.dockedChildren)
            {
                Point p = Location;
                switch (pair.Value)
                {
                    case AnchorStyles.None:
                        // Forms docked with None keep their own position and opacity.
                        continue;
                    case AnchorStyles.Left:
                        p = new Point(p.X - pair.Key.Width, p.Y);
                        break;
                    case AnchorStyles.Right:
                        p = new Point(p.X + this.Width, p.Y);
                        break;
                    case AnchorStyles.Top:
                        p = new Point(p.X, p.Y - pair.Key.Height);
                        break;
                    case AnchorStyles.Bottom:
                    case (AnchorStyles.Top | AnchorStyles.Bottom):
                    case (AnchorStyles.Top | AnchorStyles.Left):
                    case (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left):
                    default:
                        // Bottom, every combined style and any other value place the form under
                        // the toolbar, one pixel in and overlapping its last 3 px. A toolbar at
                        // (100,200) with height 48 puts the form at (101,245).
                        p = new Point(p.X + 1, p.Y + (this.Height - 3));
                        // Set again for every form placed below. Nothing in this method restores
                        // the other corner modes.
                        CurveMode = Lorvator.ActionPoint.Controls.CornerCurveMode.TopLeft_TopRight;
                        break;
                }

                pair.Key.Location = p;
                // Docked forms copy the toolbar's opacity, so this must run after every opacity
                // change.
                pair.Key.Opacity = this.Opacity;
            }
        }
        #endregion Dock Stuff

        /// <summary>
        /// Called when a presentation starts.  This function can be used to set settings
        /// for the toolbar based on the presentation you're showing.
        /// </summary>
        /// <param name="settings"></param>
        public void SetPresentationSettings(ref IPresentationSettings2 settings)
        {
            // The settings are passed on by ref, so anything assigned to the reference there is
            // visible to the caller.
            this.lorvatorToolbarSettings.SetPresentationSettings(ref settings);

            // The link row appears for virtual remotes, for collaboration, or for a non-zero
            // session ID when remotes are in use. Parts are joined with "; " and the session ID
            // always ends the text.
            if ((lorvatorToolbarSettings.PresentationSettings.HardwareSettings.UseVirtualRemotes ||
                lorvatorToolbarSettings.PresentationSettings.HardwareSettings.CollaborationEnabled)
                || (!Settings.NoRemotes && lorvatorToolbarSettings.PresentationSettings.SessionSettings.SessionID != 0))
            {
                // show the link
                string text = String.Empty;
                if (lorvatorToolbarSettings.PresentationSettings.HardwareSettings.UseVirtualRemotes)
                {
                    // For example, with virtual remotes on session "ABC", no collaboration and
                    // session ID 12, the text becomes "QVR: ABC; " followed by the localized
                    // session-ID label and "12".
                    text = "QVR: " + lorvatorToolbarSettings.PresentationSettings.HardwareSettings.VirtualRemoteSession;
                }
                if (lorvatorToolbarSettings.PresentationSettings.HardwareSettings.CollaborationEnabled)
                {
                    if (text.Length > 0)
                        text += "; ";
                    text += lorvatorToolbarSettings.PresentationSettings.HardwareSettings.CollaborationURL;
                }
                if (text.Length > 0)
                    text += "; ";
                text += Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.SessionID] + " " + lorvatorToolbarSettings.PresentationSettings.SessionSettings.SessionID.ToString();
                this.linkLabelQVR.Text = text;
                // Making the link visible does not resize the form. The height changes to
                // startHeight only when UpdateWidth next runs.
                this.linkLabelQVR.Visible = true;
                // The tooltip repeats the full text, because a long URL list can be clipped in the
                // 20 px high link row.
                this.toolTip1.SetToolTip(this.linkLabelQVR, this.linkLabelQVR.Text);
            }
            else
                this.linkLabelQVR.Visible = false;

        }

        /// <summary>
        /// Resets the answered count, the answers list and the grid's answer marks together, so the
        /// three stay in step for the next question.
        /// </summary>
        public void Clear()
        {
            // Only answers are reset. activeParticipants is kept, so the percentage restarts from
            // 0 for the same audience.
            this.numAnswered = 0;
            this.answers.Clear();
            this.DisplayResult();
            this.buzzInGrid.ClearAnswerState();
        }

        /// <summary>
        /// Unlike answerGridToolStripMenuItem_Click, this shows the grid even while the toolbar is
        /// hidden, and it does not store ShowGrid.
        /// </summary>
        public void GridVisible(bool visible)
        {
            this.answerGridToolStripMenuItem.Checked = visible;
            if (this.answerGridToolStripMenuItem.Checked)
                this.buzzInGrid.Show();
            else
                this.buzzInGrid.Hide();
        }

        /// <summary>
        /// Only repaints the toolbar and its panel.
        /// </summary>
        public void UpdateDockState(BuzzInGrid.GridDockMode dockMode)
        {
            this.Invalidate();
            this.flowLayoutPanel1.Invalidate();
        }

        /// <summary>
        /// For example, participant 5 answering twice: the first event adds 5, finds its cell not
        /// yet Answered, sets numAnswered to 1 and marks the cell. The second event finds 5 already
        /// listed and the cell Answered, so nothing changes.
        /// </summary>
        public void LorvatorToolbar_ParticipantListEvent(ParticipantEventArgs e)
        {
            switch (e.Action)
            {
                case ParticipantAction.Answer:
                    if (e.Participant != null)
                    {
                        // Each RemoteID is stored once, so repeated updates from one participant
                        // count once.
                        if (!answers.Contains(e.Participant.RemoteID))
                            answers.Add(e.Participant.RemoteID);
                        BuzzInGrid.CellState state = this.buzzInGrid.GetParticipantState(e.Participant.RemoteID);
                        // The count and the grid change only on a participant's first answer since
                        // the last Clear.
                        if (state != BuzzInGrid.CellState.Answered)
                        {
                            this.numAnswered = answers.Count;
                            this.DisplayResult();
                            this.buzzInGrid.SetParticipantState(e.Participant.RemoteID, BuzzInGrid.CellState.Answered);
                        }
                    }
                    break;
                case ParticipantAction.Login:
                case ParticipantAction.Remove:
                    // Needs Host and its ParticipantList. Without them the active count stays as
                    // it was.
                    if (this.Host != null)
                    {
                        ParticipantList participantList = this.Host.ParticipantList;
                        if (participantList != null)
                        {
                            activeParticipants = participantList.CurrentParticipants;
                            if (e.Participant != null)
                            {
                                // A Login sets Present and a Remove sets None. Either one replaces
                                // an Answered mark, because no state check comes before it.
                                this.buzzInGrid.SetParticipantState(e.Participant.RemoteID, e.Action == ParticipantAction.Remove ? BuzzInGrid.CellState.None : BuzzInGrid.CellState.Present);
                            }
                            this.DisplayResult();
                        }
                    }
                    break;
            }
        }

        #region Event Handlers

        /// <summary>
        /// Each of these handlers reads Checked rather than toggling it. They give the same result
        /// whether Click flipped the check through CheckOnClick or code set the check and called
        /// the handler directly.
        /// </summary>
        private void buzzInBoxToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.panelParticipants.Visible = buzzInBoxToolStripMenuItem.Checked;
            UpdateWidth();
        }

        private void toolsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.panelTools.Visible = toolsToolStripMenuItem.Checked;
            UpdateWidth();
        }

        private void timerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.panelTimer.Visible = timerToolStripMenuItem.Checked;
            UpdateWidth();
        }

        /// <summary>
        /// Also stores ShowGrid at once, both in the dialog object and in Settings.
        /// </summary>
        private void answerGridToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // show/hide the window
            if (answerGridToolStripMenuItem.Checked && this.Visible)
                this.buzzInGrid.Show();
            else
                this.buzzInGrid.Hide();
            this.lorvatorToolbarSettings.ShowGrid = this.answerGridToolStripMenuItem.Checked;
            Settings.ShowGrid = this.answerGridToolStripMenuItem.Checked;
            Settings.Save();
        }

        #endregion Event Handlers

        /// <summary>
        /// Switches between the count and percentage views without changing any counts.
        /// </summary>
        private void labelParticipants_Click(object sender, EventArgs e)
        {
            this.participantMode = !participantMode;
            this.DisplayResult();
        }

        /// <summary>
        /// The percentage uses integer division, so 2 of 3 answered shows "66 %". The zero-audience
        /// case is written as "0%", with no space.
        /// </summary>
        public void DisplayResult()
        {
            string text = string.Empty;
            if (participantMode)
            {
                // Count view, for example "7/9". Clicking the label switches between this view and
                // the percentage.
                text = numAnswered.ToString() + "/" + activeParticipants.ToString();
            }
            else
            {
                if (activeParticipants > 0)
                    text = (numAnswered * 100 / activeParticipants).ToString() + " %";
                else
                    text = "0%";
            }
            SetParticipantsText(text);
        }

        public delegate void SetTextCallback(string text);

        /// <summary>
        /// Can be reached from a participant event on another thread. Invoke blocks the caller
        /// until the label has changed.
        /// </summary>
        private void SetParticipantsText(string text)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (this.labelParticipants.InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(SetParticipantsText);
                this.Invoke(d, new object[] { text });
            }
            else
            {
                this.labelParticipants.Text = text;
            }
        }

        /// <summary>
        /// For example, with Tag false, isRunning becomes true, the image switches to Remote24 and
        /// the event carries Value true.
        /// </summary>
        private void buttonStartStop_Click(object sender, EventArgs e)
        {
            // Convert.ToBoolean treats a null Tag as false.
            bool isRunning = !Convert.ToBoolean(buttonStartStop.Tag);
            QuestionStatus = isRunning;
            
            LorvatorToolBarEventArgs args = new LorvatorToolBarEventArgs();
            args.Button = LorvatorToolBarButton.StartStop;
            args.Value = isRunning;
            this.OnLorvatorToolBarEvent(args);
            // Runs after every handler of the event has returned, since OnLorvatorToolBarEvent
            // calls them synchronously.
            this.UpdateWidth();
            this.Invalidate();
        }

        /// <summary>
        /// Each tool button only raises LorvatorToolBarEvent with its own flag and no Value. The
        /// toolbar itself does no further work.
        /// </summary>
        private void buttonPickStudent_Click(object sender, EventArgs e)
        {
            LorvatorToolBarEventArgs args = new LorvatorToolBarEventArgs();
            args.Button = LorvatorToolBarButton.PickStudent;
            this.OnLorvatorToolBarEvent(args);
        }

        private void buttonChart_Click(object sender, EventArgs e)
        {
            LorvatorToolBarEventArgs args = new LorvatorToolBarEventArgs();
            args.Button = LorvatorToolBarButton.Chart;
            this.OnLorvatorToolBarEvent(args);
        }

        private void buttonRecord_Click(object sender, EventArgs e)
        {
            LorvatorToolBarEventArgs args = new LorvatorToolBarEventArgs();
            args.Button = LorvatorToolBarButton.RecordAnswers;
            this.OnLorvatorToolBarEvent(args);
        }

        private void buttonShowGame_Click(object sender, EventArgs e)
        {
            LorvatorToolBarEventArgs args = new LorvatorToolBarEventArgs();
            args.Button = LorvatorToolBarButton.ShowGame;
            this.OnLorvatorToolBarEvent(args);
        }

        private void buttonCollaborationDashboard_Click(object sender, EventArgs e)
        {
            LorvatorToolBarEventArgs args = new LorvatorToolBarEventArgs();
            args.Button = LorvatorToolBarButton.ShowCollaboration;
            this.OnLorvatorToolBarEvent(args);
        }

        /// <summary>
        /// Handlers run synchronously on the raising thread. With no subscribers, clicks have no
        /// effect beyond the toolbar's own state changes.
        /// </summary>
        protected virtual void OnLorvatorToolBarEvent(LorvatorToolBarEventArgs e)
        {
            if (LorvatorToolBarEvent != null)
            {
                LorvatorToolBarEvent(this, e);
            }
        }

        public event LorvatorToolBarEventHandler LorvatorToolBarEvent;

        #region Toolbar MouseMoves

        /// <summary>
        /// In Off and Always modes, entering changes nothing. Only Automatic mode raises the
        /// opacity.
        /// </summary>
        private void LorvatorToolbar_MouseEnter(object sender, EventArgs e)
        {
            // All child controls share these handlers, so Automatic mode stays opaque over any of
            // them.
            if (this.transparencyMode == TransparencyMode.Automatic)
            {
                this.Opacity = 1.0;
                this.UpdateDockedForms();
            }
        }

        private void LorvatorToolbar_MouseLeave(object sender, EventArgs e)
        {
            if (this.transparencyMode == TransparencyMode.Automatic)
            {
                // Leaving a child control also raises MouseLeave, so the toolbar stays opaque
                // while the cursor is still within its bounds shrunk by 2 px.
                Rectangle r = this.Bounds;
                // For example, bounds of (100,100,437,48) shrink to (102,102,433,44). A cursor on
                // the outer 2 px ring counts as outside.
                r.Inflate(-2, -2);
                if (r.Contains(Cursor.Position))
                    this.Opacity = 1.0;
                else
                    this.Opacity = transparency;
                // DoEvents runs pending messages, which can re-enter these handlers before the
                // repaint.
                Application.DoEvents();
                System.Threading.Thread.Sleep(0);
                this.Refresh();
                this.UpdateDockedForms();
            }
        }

        #endregion Toolbar MouseMoves

        /// <summary>
        /// Expanding here and in MouseUp is harmless, because Expand returns early once the toolbar
        /// is already expanded.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            Trace.WriteLine("WasMoving:" + this.wasMoving.ToString());
            // Click is raised before MouseUp, so wasMoving still reflects the drag here. A drag
            // that ends over the logo therefore does not expand the toolbar.
            if (!this.wasMoving)
                this.Expand(true);
        }

        /// <summary>
        /// Collapses the toolbar to its logo.
        /// </summary>
        private void pictureBox2_Click(object sender, EventArgs e)
        {
            this.Expand(false);
        }

        /// <summary>
        /// The expanded width comes from UpdateWidth, and the collapsed width is fixed.
        /// </summary>
        public void Expand(bool bExpand)
        {
            Trace.WriteLine("CurState: " + this.expanded + " newState: " + bExpand);
            // Calling with the current state does nothing, so MouseUp and the logo click can both
            // request expansion safely.
            if (this.expanded == bExpand)
                return;
            this.expanded = bExpand;
            if (this.expanded)
            {
                this.pictureBox2.Visible = true;
                this.flowLayoutPanel1.Visible = true;
                this.pictureBox1.Image = Lorvator.ActionPoint.Properties.Resources.Qv5_01;
                this.pictureBox1.Width = 38;
                // Restores the width and height for the current panel and link visibility, since
                // collapsing had set Width to 67.
                this.UpdateWidth();
                if (offToolStripMenuItem.Checked)
                    Opacity = 1.0;
                else
                    Opacity = transparency;
            }
            else
            {
                this.pictureBox2.Visible = false;
                this.flowLayoutPanel1.Visible = false;
                this.pictureBox1.Image = Lorvator.ActionPoint.Properties.Resources.QToolsv5_Whole;
                // The wider 65 px logo fills the collapsed form, with 1 px to spare on each side
                // of the 67 px width.
                this.pictureBox1.Width = 65;
                // When collapsed, the toolbar is a fixed 67 px wide logo at 30% opacity, whatever
                // the transparency mode.
                this.Width = 67;
                Opacity = 0.30f;
            }
            // A grid docked on the right follows the new width.
            if (this.buzzInGrid.DockMode == BuzzInGrid.GridDockMode.Right)
            {
                this.buzzInGrid.DockParent = this;
                this.buzzInGrid.ReDock();
            }
            // Docked forms are moved and given the new opacity after the size change.
            this.UpdateDockedForms();
        }

        /// <summary>
        /// Also sets Height, so this is the one place that switches between 48 and startHeight when
        /// the link row appears or disappears.
        /// </summary>
        private void UpdateWidth()
        {
            int height = 48;
            // Width is 41, plus each visible panel's width and a 6 px gap, plus 38. With all three
            // panels (80, 80, 180) that is 41 + 86 + 86 + 186 + 38 = 437.
            int width = 41;
            // pickstudent, answers record, Toolbar toggle
            if (this.panelParticipants.Visible)
                width += this.panelParticipants.Width + 6;
            if (this.panelTimer.Visible)
                width += this.panelTimer.Width + 6;
            if (panelTools.Visible)
                width += this.panelTools.Width + 6;
            width += 38;
            this.Width = width;
            if (this.linkLabelQVR.Visible)
                height = startHeight;
            this.Height = height;
            // Visible panels are packed from the left at x = 3, 89 and 175. PositionB and
            // PositionC assume 80 px panels in front of them.
            if (panelParticipants.Visible)
            {
                panelParticipants.Location = new Point(PositionA, 6);
                if (panelTimer.Visible)
                {
                    panelTimer.Location = new Point(PositionB, 6);
                    if (panelTools.Visible)
                        panelTools.Location = new Point(PositionC, 6);
                }
                else if(panelTools.Visible)
                    panelTools.Location = new Point(PositionB, 6);
            }
            else if (panelTimer.Visible)
            {
                panelTimer.Location = new Point(PositionA, 6);
                if (panelTools.Visible)
                    panelTools.Location = new Point(PositionA + panelTimer.Width + 6, 6);
            }
            else if (panelTools.Visible)
            {
                panelTools.Location = new Point(PositionA, 6);
            }
        }

        /// <summary>
        /// Applies the width and height for the panel and link state present when the form first
        /// loads.
        /// </summary>
        private void LorvatorToolbar_Load(object sender, EventArgs e)
        {
            UpdateWidth();
        }

        #region Transparency
        /// <summary>
        /// Sets the mode, the three checks and the base opacity for the chosen item. A sender that
        /// matches none of the three items skips the branches but still passes the current mode to
        /// the grid and refreshes the docked forms.
        /// </summary>
        private void TransparencyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (sender == this.offToolStripMenuItem)
            {
                // These items lack CheckOnClick, so the three checks are kept exclusive here by
                // hand.
                transparencyMode = TransparencyMode.None;
                this.offToolStripMenuItem.Checked = true;
                this.automaticToolStripMenuItem.Checked = false;
                this.alwaysToolStripMenuItem.Checked = false;
                Opacity = 1.0;
            }
            else if (sender == this.alwaysToolStripMenuItem)
            {
                transparencyMode = TransparencyMode.Always;
                Opacity = transparency;
                this.offToolStripMenuItem.Checked = false;
                this.automaticToolStripMenuItem.Checked = false;
                this.alwaysToolStripMenuItem.Checked = true;
            }
            else if (sender == this.automaticToolStripMenuItem)
            {
                transparencyMode = TransparencyMode.Automatic;
                this.offToolStripMenuItem.Checked = false;
                this.alwaysToolStripMenuItem.Checked = false;
                this.automaticToolStripMenuItem.Checked = true;

                // Automatic starts opaque, and MouseLeave lowers the opacity once the pointer
                // leaves.
                Opacity = 1.0;
            }
            // The grid follows the same mode, and docked forms copy the new opacity.
            this.buzzInGrid.TransparencyMode = transparencyMode;
            this.UpdateDockedForms();
        }
        #endregion Transparency

        #region Event Code

        /// <summary>
        /// For example, with a 1920 px working width, a toolbar at x 1800 and a 300 px wide dialog,
        /// x becomes 1620.
        /// </summary>
        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Screen screen = Screen.FromControl(this);
            int height = screen.WorkingArea.Height;
            int width = screen.WorkingArea.Width;
            int x = Location.X;
            int y = Location.Y + Height;
            // Places the dialog under the toolbar, pulled left to fit the working area's width. If
            // there is not enough room below, it goes above the toolbar, overlapping by 3 px. With
            // a working height of 1040 and a toolbar at Y 1000 with height 48, y would be 1048, so
            // the dialog moves up.
            if (width - x < this.lorvatorToolbarSettings.Width)
                x = width - this.lorvatorToolbarSettings.Width;
            if (height - y < this.lorvatorToolbarSettings.Height)
                y = Location.Y - (this.lorvatorToolbarSettings.Height - 3);
            this.lorvatorToolbarSettings.Location = new Point(x, y);
            // The dialog is loaded with the current menu checks so that it opens showing the
            // toolbar's present layout.
            this.lorvatorToolbarSettings.ShowTools = toolsToolStripMenuItem.Checked;
            this.lorvatorToolbarSettings.ShowGrid = answerGridToolStripMenuItem.Checked;
            this.lorvatorToolbarSettings.ShowCounter = buzzInBoxToolStripMenuItem.Checked;
            this.lorvatorToolbarSettings.ShowTimer = timerToolStripMenuItem.Checked;

            // Captured before the dialog so that a changed game title can be detected afterwards
            // and raise StartGame.
            string gameName = string.Empty;
            if (this.lorvatorToolbarSettings.PresentationSettings.SessionSettings.PresentationType == PresentationType.Game)
                gameName = this.lorvatorToolbarSettings.PresentationSettings.GameSettings.GameTitle;

            // ShowingDialog is raised as true before the modal dialog and as false after it,
            // whether or not OK is chosen.
            this.SendShowingDialogEvent(true);
            if (DialogResult.OK == lorvatorToolbarSettings.ShowDialog())
            {
                // Changes are applied only on OK. Cancel leaves every check, panel and the timer
                // as they were.
                buzzInBoxToolStripMenuItem.Checked = lorvatorToolbarSettings.ShowCounter;
                // Setting Checked in code does not raise Click, so each handler is called directly
                // to apply the change.
                buzzInBoxToolStripMenuItem_Click(this, null);
                // GridVisible sets the check and shows or hides the grid without storing ShowGrid.
                this.GridVisible(lorvatorToolbarSettings.ShowGrid);
                toolsToolStripMenuItem.Checked = lorvatorToolbarSettings.ShowTools;
                toolsToolStripMenuItem_Click(this, null);
                timerToolStripMenuItem.Checked = lorvatorToolbarSettings.ShowTimer;
                timerToolStripMenuItem_Click(this, null);
             
                // Only the GlobalTimer mode resets the countdown. Other timer modes leave
                // timeInstance untouched.
                if (this.lorvatorToolbarSettings.PresentationSettings.SessionSettings.TimerSettings == TimerAction.GlobalTimer)
                {
                    Timer = this.lorvatorToolbarSettings.PresentationSettings.SessionSettings.GlobalTimer;
                    // Shows the new global time at once. With the +1 from Timer, the label reads
                    // the configured value.
                    this.labelTimer.Text = GetTime();
                }
                if (this.lorvatorToolbarSettings.PresentationSettings.SessionSettings.PresentationType == PresentationType.Game && this.lorvatorToolbarSettings.PresentationSettings.GameSettings.GameTitle != gameName)
                {
                    LorvatorToolBarEventArgs args = new LorvatorToolBarEventArgs();
                    args.Button = LorvatorToolBarButton.StartGame;
                    this.OnLorvatorToolBarEvent(args);
                }
            }
            this.SendShowingDialogEvent(false);
        }

        /// <summary>
        /// Lets subscribers know when the modal settings dialog opens and closes, through Value.
        /// </summary>
        private void SendShowingDialogEvent(bool showing)
        {
            LorvatorToolBarEventArgs args = new LorvatorToolBarEventArgs();
            args.Button = LorvatorToolBarButton.ShowingDialog;
            args.Value = showing;
            this.OnLorvatorToolBarEvent(args);
        }

        /// <summary>
        /// This also runs for the Hide and Show calls made through ILorvatorToolbar, so the
        /// settings are stored on each of them.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // Every show or hide stores the settings. The grid follows the toolbar's visibility
            // when its menu item is checked.
            base.OnVisibleChanged(e);
            // save the settings
            this.SaveSettings();
            
            // show/hide the grid
            if (this.Visible && this.answerGridToolStripMenuItem.Checked)
                this.buzzInGrid.Show();
            else
                this.buzzInGrid.Hide();
        }

        /// <summary>
        /// Only raises SaveResults. The toolbar itself stores nothing for this item.
        /// </summary>
        private void saveResultsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LorvatorToolBarEventArgs args = new LorvatorToolBarEventArgs();
            args.Button = LorvatorToolBarButton.SaveResults;
            this.OnLorvatorToolBarEvent(args);
        }

        /// <summary>
        /// After raising the event, the toolbar does nothing more, so a handler may close or
        /// dispose it.
        /// </summary>
        private void endSessionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Settings are stored before ExitPresentation is raised, so they are saved even if a
            // handler closes the toolbar.
            this.SaveSettings();
            LorvatorToolBarEventArgs args = new LorvatorToolBarEventArgs();
            args.Button = LorvatorToolBarButton.ExitPresentation;
            this.OnLorvatorToolBarEvent(args);
        }

        #endregion Event Handlers

        /// <summary>
        /// A grid docked on the right is redocked when the width changes, for example after
        /// UpdateWidth or Expand. The null check covers a size change raised before the constructor
        /// assigns buzzInGrid.
        /// </summary>
        private void LorvatorToolbar_SizeChanged(object sender, EventArgs e)
        {
            if (this.buzzInGrid != null && this.buzzInGrid.DockMode == BuzzInGrid.GridDockMode.Right)
            {
                this.buzzInGrid.DockParent = this;
                this.buzzInGrid.ReDock();
            }
        }

        private void flowLayoutPanel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void LorvatorToolbar_Resize(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Stores the settings on every close, whether or not a handler cancels it.
        /// </summary>
        private void LorvatorToolbar_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveSettings();
        }

        /// <summary>
        /// Must be set before participant Login or Remove events arrive, or the active count is not
        /// refreshed.
        /// </summary>
        public ILorvatorToolbarHost Host
        {
            get { return this.host; }
            set { this.host = value; }
        }


        /// <summary>
        /// Explicit interface members forward to the Form members, so callers holding only
        /// ILorvatorToolbar avoid the Control versions that hide them.
        /// </summary>
        void ILorvatorToolbar.Hide()
        {
            this.Hide();
        }

        /// <summary>
        /// Raises VisibleChanged, so OnVisibleChanged stores the settings and shows the grid if its
        /// item is checked.
        /// </summary>
        void ILorvatorToolbar.Show()
        {
            base.Show();
        }

        bool ILorvatorToolbar.IsDisposed
        {
            get { return this.IsDisposed; }
        }

        /// <summary>
        /// Blocks until the delegate has run on the UI thread and returns its result.
        /// </summary>
        object ILorvatorToolbar.Invoke(Delegate del)
        {
            return this.Invoke(del);
        }

        void ILorvatorToolbar.CreateControl()
        {
            base.CreateControl();
        }

        bool ILorvatorToolbar.IsHandleCreated
        {
            get
            {
                return base.IsHandleCreated;
            }
        }

        private void linkLabelQVR_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (bigQVRForm == null)
            {
                // Created on first use and then reused. It is disposed with the toolbar in
                // LorvatorToolbar_Disposed.
                this.bigQVRForm = new PickForm();
            }
            // A click while the form is shown only hides it, so it takes two clicks to bring up
            // the next item.
            if (this.bigQVRForm.Visible)
                this.bigQVRForm.Hide();
            else
            {
                // When the link shows only the session ID, clicking opens nothing.
                if (!this.lorvatorToolbarSettings.PresentationSettings.HardwareSettings.UseVirtualRemotes &&
                    !this.lorvatorToolbarSettings.PresentationSettings.HardwareSettings.CollaborationEnabled)
                    return;

                // Chooses what PickForm shows, with 0 for the virtual remote session and 1 for the
                // collaboration URL. With only one enabled, that one is always chosen. With both
                // enabled, the choice alternates on each opening, starting with the session
                // because itemShown begins at 1.
                int n = (lorvatorToolbarSettings.PresentationSettings.HardwareSettings.CollaborationEnabled 
                    && LorvatorToolbar.itemShown == 0) || !lorvatorToolbarSettings.PresentationSettings.HardwareSettings.UseVirtualRemotes ? 1 : 0;
                LorvatorToolbar.itemShown = n;
                if (n == 0)
                    this.bigQVRForm.SetName(lorvatorToolbarSettings.PresentationSettings.HardwareSettings.VirtualRemoteSession);
                else
                {
                    // Spaces are dropped and each comma-separated address goes on its own line, so
                    // "a, b" shows "a" and "b" on two lines.
                    String curl = this.lorvatorToolbarSettings.PresentationSettings.HardwareSettings.CollaborationURL.Replace(" ", "");
                    string[] addresses = curl.Split(new char[] {','});
                    string url = string.Join("\r\n", addresses);
                    this.bigQVRForm.SetName(url);
                }
                this.bigQVRForm.TopMost = true;
                // Passing this makes the toolbar the owner, so the form stays with it when the
                // toolbar is minimized or closed.
                this.bigQVRForm.Show(this);
            }
        }

        /// <summary>
        /// Disposal of bigQVRForm is handled by the Disposed event, not here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // components holds the timer, tooltip and context menu, so they are disposed with
                // the form.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the English layout, which the constructor then partly localizes. Almost every
        /// control and menu item is wired to the shared MouseEnter and MouseLeave handlers, so
        /// Automatic transparency can track the pointer over the whole toolbar and its open menu.
        /// The View items use CheckOnClick, while the transparency items are checked by their
        /// handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LorvatorToolbar));
            this.flowLayoutPanel1 = new System.Windows.Forms.Panel();
            this.panelParticipants = new Lorvator.ActionPoint.Controls.PanelEx();
            this.labelParticipants = new System.Windows.Forms.Label();
            this.panelTimer = new Lorvator.ActionPoint.Controls.PanelEx();
            this.labelTimer = new System.Windows.Forms.Label();
            this.labelTimerMinus = new System.Windows.Forms.Label();
            this.labelTimerPlus = new System.Windows.Forms.Label();
            this.panelTools = new Lorvator.ActionPoint.Controls.PanelEx();
            this.buttonCollaborationDashboard = new System.Windows.Forms.Button();
            this.buttonShowGame = new System.Windows.Forms.Button();
            this.buttonChart = new System.Windows.Forms.Button();
            this.buttonPickStudent = new System.Windows.Forms.Button();
            this.buttonStartStop = new System.Windows.Forms.Button();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolbarSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.buzzInBoxToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.answerGridToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.offToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.automaticToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alwaysToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.saveResultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.endSessionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.linkLabelQVR = new System.Windows.Forms.LinkLabel();
            this.flowLayoutPanel1.SuspendLayout();
            this.panelParticipants.SuspendLayout();
            this.panelTimer.SuspendLayout();
            this.panelTools.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanel1.Controls.Add(this.panelParticipants);
            this.flowLayoutPanel1.Controls.Add(this.panelTimer);
            this.flowLayoutPanel1.Controls.Add(this.panelTools);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(38, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.flowLayoutPanel1.Size = new System.Drawing.Size(383, 44);
            this.flowLayoutPanel1.TabIndex = 0;
            this.flowLayoutPanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.flowLayoutPanel1_Paint);
            this.flowLayoutPanel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.LorvatorToolbar_MouseDown);
            this.flowLayoutPanel1.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.flowLayoutPanel1.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            this.flowLayoutPanel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.LorvatorToolbar_MouseMove);
            this.flowLayoutPanel1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LorvatorToolbar_MouseUp);
            // 
            // panelParticipants
            // 
            this.panelParticipants.BackColor = System.Drawing.Color.Empty;
            this.panelParticipants.BackColor2 = System.Drawing.Color.Empty;
            this.panelParticipants.BorderColor = System.Drawing.Color.DarkGray;
            this.panelParticipants.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelParticipants.Controls.Add(this.labelParticipants);
            this.panelParticipants.Curvature = 5;
            this.panelParticipants.GradientMode = Lorvator.ActionPoint.Controls.LinearGradientMode.Horizontal;
            this.panelParticipants.Location = new System.Drawing.Point(3, 6);
            this.panelParticipants.Name = "panelParticipants";
            this.panelParticipants.Size = new System.Drawing.Size(80, 36);
            this.panelParticipants.TabIndex = 0;
            this.panelParticipants.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.panelParticipants.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // labelParticipants
            // 
            this.labelParticipants.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelParticipants.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.labelParticipants.Location = new System.Drawing.Point(0, 0);
            this.labelParticipants.Name = "labelParticipants";
            this.labelParticipants.Size = new System.Drawing.Size(80, 36);
            this.labelParticipants.TabIndex = 0;
            this.labelParticipants.Text = "0/0";
            this.labelParticipants.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.labelParticipants, "Participants Responded - Click to toggle view");
            this.labelParticipants.Click += new System.EventHandler(this.labelParticipants_Click);
            this.labelParticipants.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.labelParticipants.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // panelTimer
            // 
            this.panelTimer.BackColor = System.Drawing.Color.Transparent;
            this.panelTimer.BackColor2 = System.Drawing.Color.Empty;
            this.panelTimer.BorderColor = System.Drawing.Color.DarkGray;
            this.panelTimer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelTimer.Controls.Add(this.labelTimer);
            this.panelTimer.Controls.Add(this.labelTimerMinus);
            this.panelTimer.Controls.Add(this.labelTimerPlus);
            this.panelTimer.Curvature = 5;
            this.panelTimer.GradientMode = Lorvator.ActionPoint.Controls.LinearGradientMode.Horizontal;
            this.panelTimer.Location = new System.Drawing.Point(89, 6);
            this.panelTimer.Name = "panelTimer";
            this.panelTimer.Size = new System.Drawing.Size(80, 36);
            this.panelTimer.TabIndex = 1;
            this.panelTimer.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.panelTimer.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // labelTimer
            // 
            this.labelTimer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelTimer.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.labelTimer.Location = new System.Drawing.Point(16, 0);
            this.labelTimer.Name = "labelTimer";
            this.labelTimer.Size = new System.Drawing.Size(48, 36);
            this.labelTimer.TabIndex = 1;
            this.labelTimer.Text = "0";
            this.labelTimer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.labelTimer, "Click Timer to Pause/Resume");
            this.labelTimer.Click += new System.EventHandler(this.labelTimer_Click);
            this.labelTimer.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.labelTimer.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // labelTimerMinus
            // 
            this.labelTimerMinus.BackColor = System.Drawing.Color.Transparent;
            this.labelTimerMinus.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelTimerMinus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTimerMinus.ForeColor = System.Drawing.Color.Crimson;
            this.labelTimerMinus.Location = new System.Drawing.Point(0, 0);
            this.labelTimerMinus.Name = "labelTimerMinus";
            this.labelTimerMinus.Size = new System.Drawing.Size(16, 36);
            this.labelTimerMinus.TabIndex = 2;
            this.labelTimerMinus.Text = "-";
            this.labelTimerMinus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.labelTimerMinus, "Subtract 5 seconds from the Timer");
            this.labelTimerMinus.Click += new System.EventHandler(this.labelTimerMinus_Click);
            this.labelTimerMinus.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.labelTimerMinus.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // labelTimerPlus
            // 
            this.labelTimerPlus.BackColor = System.Drawing.Color.Transparent;
            this.labelTimerPlus.Dock = System.Windows.Forms.DockStyle.Right;
            this.labelTimerPlus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTimerPlus.ForeColor = System.Drawing.Color.Crimson;
            this.labelTimerPlus.Location = new System.Drawing.Point(64, 0);
            this.labelTimerPlus.Name = "labelTimerPlus";
            this.labelTimerPlus.Size = new System.Drawing.Size(16, 36);
            this.labelTimerPlus.TabIndex = 3;
            this.labelTimerPlus.Text = "+";
            this.labelTimerPlus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.labelTimerPlus, "Add 5 Seconds to the Timer");
            this.labelTimerPlus.Click += new System.EventHandler(this.labelTimerPlus_Click);
            this.labelTimerPlus.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.labelTimerPlus.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // panelTools
            // 
            this.panelTools.BackColor = System.Drawing.Color.Empty;
            this.panelTools.BackColor2 = System.Drawing.Color.Empty;
            this.panelTools.BorderColor = System.Drawing.Color.DarkGray;
            this.panelTools.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelTools.Controls.Add(this.buttonCollaborationDashboard);
            this.panelTools.Controls.Add(this.buttonShowGame);
            this.panelTools.Controls.Add(this.buttonChart);
            this.panelTools.Controls.Add(this.buttonPickStudent);
            this.panelTools.Controls.Add(this.buttonStartStop);
            this.panelTools.Curvature = 5;
            this.panelTools.GradientMode = Lorvator.ActionPoint.Controls.LinearGradientMode.Horizontal;
            this.panelTools.Location = new System.Drawing.Point(175, 6);
            this.panelTools.Name = "panelTools";
            this.panelTools.Size = new System.Drawing.Size(180, 36);
            this.panelTools.TabIndex = 2;
            this.panelTools.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.panelTools.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // buttonCollaborationDashboard
            // 
            this.buttonCollaborationDashboard.BackColor = System.Drawing.Color.Transparent;
            this.buttonCollaborationDashboard.Dock = System.Windows.Forms.DockStyle.Left;
            this.buttonCollaborationDashboard.FlatAppearance.BorderSize = 0;
            this.buttonCollaborationDashboard.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCollaborationDashboard.Image = ((System.Drawing.Image)(resources.GetObject("buttonCollaborationDashboard.Image")));
            this.buttonCollaborationDashboard.Location = new System.Drawing.Point(144, 0);
            this.buttonCollaborationDashboard.Name = "buttonCollaborationDashboard";
            this.buttonCollaborationDashboard.Size = new System.Drawing.Size(36, 36);
            this.buttonCollaborationDashboard.TabIndex = 9;
            this.toolTip1.SetToolTip(this.buttonCollaborationDashboard, "Collaboration Controls");
            this.buttonCollaborationDashboard.UseVisualStyleBackColor = false;
            this.buttonCollaborationDashboard.Click += new System.EventHandler(this.buttonCollaborationDashboard_Click);
            this.buttonCollaborationDashboard.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.buttonCollaborationDashboard.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // buttonShowGame
            // 
            this.buttonShowGame.BackColor = System.Drawing.Color.Transparent;
            this.buttonShowGame.Dock = System.Windows.Forms.DockStyle.Left;
            this.buttonShowGame.FlatAppearance.BorderSize = 0;
            this.buttonShowGame.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonShowGame.Image = ((System.Drawing.Image)(resources.GetObject("buttonShowGame.Image")));
            this.buttonShowGame.Location = new System.Drawing.Point(108, 0);
            this.buttonShowGame.Name = "buttonShowGame";
            this.buttonShowGame.Size = new System.Drawing.Size(36, 36);
            this.buttonShowGame.TabIndex = 7;
            this.toolTip1.SetToolTip(this.buttonShowGame, "Show Game");
            this.buttonShowGame.UseVisualStyleBackColor = false;
            this.buttonShowGame.Click += new System.EventHandler(this.buttonShowGame_Click);
            this.buttonShowGame.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.buttonShowGame.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // buttonChart
            // 
            this.buttonChart.BackColor = System.Drawing.Color.Transparent;
            this.buttonChart.Dock = System.Windows.Forms.DockStyle.Left;
            this.buttonChart.FlatAppearance.BorderSize = 0;
            this.buttonChart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonChart.Image = ((System.Drawing.Image)(resources.GetObject("buttonChart.Image")));
            this.buttonChart.Location = new System.Drawing.Point(72, 0);
            this.buttonChart.Name = "buttonChart";
            this.buttonChart.Size = new System.Drawing.Size(36, 36);
            this.buttonChart.TabIndex = 4;
            this.toolTip1.SetToolTip(this.buttonChart, "Show Graph");
            this.buttonChart.UseVisualStyleBackColor = false;
            this.buttonChart.Click += new System.EventHandler(this.buttonChart_Click);
            this.buttonChart.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.buttonChart.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // buttonPickStudent
            // 
            this.buttonPickStudent.BackColor = System.Drawing.Color.Transparent;
            this.buttonPickStudent.Dock = System.Windows.Forms.DockStyle.Left;
            this.buttonPickStudent.FlatAppearance.BorderSize = 0;
            this.buttonPickStudent.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonPickStudent.Image = ((System.Drawing.Image)(resources.GetObject("buttonPickStudent.Image")));
            this.buttonPickStudent.Location = new System.Drawing.Point(36, 0);
            this.buttonPickStudent.Name = "buttonPickStudent";
            this.buttonPickStudent.Size = new System.Drawing.Size(36, 36);
            this.buttonPickStudent.TabIndex = 5;
            this.buttonPickStudent.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip1.SetToolTip(this.buttonPickStudent, "Pick a Participant");
            this.buttonPickStudent.UseVisualStyleBackColor = false;
            this.buttonPickStudent.Click += new System.EventHandler(this.buttonPickStudent_Click);
            this.buttonPickStudent.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.buttonPickStudent.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // buttonStartStop
            // 
            this.buttonStartStop.BackColor = System.Drawing.Color.Transparent;
            this.buttonStartStop.Dock = System.Windows.Forms.DockStyle.Left;
            this.buttonStartStop.FlatAppearance.BorderSize = 0;
            this.buttonStartStop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonStartStop.Image = ((System.Drawing.Image)(resources.GetObject("buttonStartStop.Image")));
            this.buttonStartStop.Location = new System.Drawing.Point(0, 0);
            this.buttonStartStop.Name = "buttonStartStop";
            this.buttonStartStop.Size = new System.Drawing.Size(36, 36);
            this.buttonStartStop.TabIndex = 8;
            this.buttonStartStop.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip1.SetToolTip(this.buttonStartStop, "Click to Toggle Active Question On/Off");
            this.buttonStartStop.UseVisualStyleBackColor = false;
            this.buttonStartStop.Click += new System.EventHandler(this.buttonStartStop_Click);
            this.buttonStartStop.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.buttonStartStop.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsToolStripMenuItem,
            this.toolStripSeparator1,
            this.toolbarSettingsToolStripMenuItem,
            this.tToolStripMenuItem,
            this.toolStripSeparator2,
            this.saveResultsToolStripMenuItem,
            this.endSessionToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(146, 126);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.settingsToolStripMenuItem.Text = "&Settings";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            this.settingsToolStripMenuItem.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.settingsToolStripMenuItem.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(142, 6);
            this.toolStripSeparator1.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.toolStripSeparator1.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // toolbarSettingsToolStripMenuItem
            // 
            this.toolbarSettingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buzzInBoxToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.timerToolStripMenuItem,
            this.answerGridToolStripMenuItem});
            this.toolbarSettingsToolStripMenuItem.Name = "toolbarSettingsToolStripMenuItem";
            this.toolbarSettingsToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.toolbarSettingsToolStripMenuItem.Text = "&View";
            this.toolbarSettingsToolStripMenuItem.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.toolbarSettingsToolStripMenuItem.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // buzzInBoxToolStripMenuItem
            // 
            this.buzzInBoxToolStripMenuItem.Checked = true;
            this.buzzInBoxToolStripMenuItem.CheckOnClick = true;
            this.buzzInBoxToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.buzzInBoxToolStripMenuItem.Name = "buzzInBoxToolStripMenuItem";
            this.buzzInBoxToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.buzzInBoxToolStripMenuItem.Text = "Buzz-In Box";
            this.buzzInBoxToolStripMenuItem.Click += new System.EventHandler(this.buzzInBoxToolStripMenuItem_Click);
            this.buzzInBoxToolStripMenuItem.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.buzzInBoxToolStripMenuItem.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.Checked = true;
            this.toolsToolStripMenuItem.CheckOnClick = true;
            this.toolsToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.toolsToolStripMenuItem.Text = "Tools";
            this.toolsToolStripMenuItem.Click += new System.EventHandler(this.toolsToolStripMenuItem_Click);
            this.toolsToolStripMenuItem.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.toolsToolStripMenuItem.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // timerToolStripMenuItem
            // 
            this.timerToolStripMenuItem.Checked = true;
            this.timerToolStripMenuItem.CheckOnClick = true;
            this.timerToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.timerToolStripMenuItem.Name = "timerToolStripMenuItem";
            this.timerToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.timerToolStripMenuItem.Text = "Timer";
            this.timerToolStripMenuItem.Click += new System.EventHandler(this.timerToolStripMenuItem_Click);
            this.timerToolStripMenuItem.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.timerToolStripMenuItem.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // answerGridToolStripMenuItem
            // 
            this.answerGridToolStripMenuItem.CheckOnClick = true;
            this.answerGridToolStripMenuItem.Name = "answerGridToolStripMenuItem";
            this.answerGridToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.answerGridToolStripMenuItem.Text = "Answer Grid";
            this.answerGridToolStripMenuItem.Click += new System.EventHandler(this.answerGridToolStripMenuItem_Click);
            this.answerGridToolStripMenuItem.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.answerGridToolStripMenuItem.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // tToolStripMenuItem
            // 
            this.tToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.offToolStripMenuItem,
            this.automaticToolStripMenuItem,
            this.alwaysToolStripMenuItem});
            this.tToolStripMenuItem.Name = "tToolStripMenuItem";
            this.tToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.tToolStripMenuItem.Text = "&Transparency";
            this.tToolStripMenuItem.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.tToolStripMenuItem.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // offToolStripMenuItem
            // 
            this.offToolStripMenuItem.Checked = true;
            this.offToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.offToolStripMenuItem.Name = "offToolStripMenuItem";
            this.offToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.offToolStripMenuItem.Text = "Off";
            this.offToolStripMenuItem.Click += new System.EventHandler(this.TransparencyToolStripMenuItem_Click);
            this.offToolStripMenuItem.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.offToolStripMenuItem.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // automaticToolStripMenuItem
            // 
            this.automaticToolStripMenuItem.Name = "automaticToolStripMenuItem";
            this.automaticToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.automaticToolStripMenuItem.Text = "Automatic";
            this.automaticToolStripMenuItem.Click += new System.EventHandler(this.TransparencyToolStripMenuItem_Click);
            this.automaticToolStripMenuItem.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.automaticToolStripMenuItem.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // alwaysToolStripMenuItem
            // 
            this.alwaysToolStripMenuItem.Name = "alwaysToolStripMenuItem";
            this.alwaysToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.alwaysToolStripMenuItem.Text = "On";
            this.alwaysToolStripMenuItem.Click += new System.EventHandler(this.TransparencyToolStripMenuItem_Click);
            this.alwaysToolStripMenuItem.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.alwaysToolStripMenuItem.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(142, 6);
            this.toolStripSeparator2.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.toolStripSeparator2.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // saveResultsToolStripMenuItem
            // 
            this.saveResultsToolStripMenuItem.Name = "saveResultsToolStripMenuItem";
            this.saveResultsToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.saveResultsToolStripMenuItem.Text = "Save Results";
            this.saveResultsToolStripMenuItem.Click += new System.EventHandler(this.saveResultsToolStripMenuItem_Click);
            this.saveResultsToolStripMenuItem.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.saveResultsToolStripMenuItem.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // endSessionToolStripMenuItem
            // 
            this.endSessionToolStripMenuItem.Name = "endSessionToolStripMenuItem";
            this.endSessionToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.endSessionToolStripMenuItem.Text = "&End Session";
            this.endSessionToolStripMenuItem.Click += new System.EventHandler(this.endSessionToolStripMenuItem_Click);
            this.endSessionToolStripMenuItem.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.endSessionToolStripMenuItem.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.ContextMenuStrip = this.contextMenuStrip1;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox1.Image = Lorvator.ActionPoint.Properties.Resources.Qv5_01;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(38, 44);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.LorvatorToolbar_MouseDown);
            this.pictureBox1.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.pictureBox1.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.LorvatorToolbar_MouseMove);
            this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LorvatorToolbar_MouseUp);
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox2.Dock = System.Windows.Forms.DockStyle.Right;
            this.pictureBox2.Enabled = false;
            this.pictureBox2.Image = Lorvator.ActionPoint.Properties.Resources.Qv5_02;
            this.pictureBox2.Location = new System.Drawing.Point(392, 0);
            this.pictureBox2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(29, 44);
            this.pictureBox2.TabIndex = 4;
            this.pictureBox2.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBox2, "Contract Toolbar");
            this.pictureBox2.Visible = false;
            this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
            this.pictureBox2.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.pictureBox2.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            // 
            // linkLabelQVR
            // 
            this.linkLabelQVR.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelQVR.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.linkLabelQVR.LinkColor = System.Drawing.Color.Black;
            this.linkLabelQVR.Location = new System.Drawing.Point(0, 44);
            this.linkLabelQVR.Name = "linkLabelQVR";
            this.linkLabelQVR.Padding = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.linkLabelQVR.Size = new System.Drawing.Size(421, 20);
            this.linkLabelQVR.TabIndex = 5;
            this.linkLabelQVR.TabStop = true;
            this.linkLabelQVR.Text = "QVR:";
            this.linkLabelQVR.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelQVR_LinkClicked);
            // 
            // LorvatorToolbar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackColor2 = System.Drawing.Color.Gray;
            this.BorderColor = System.Drawing.Color.DarkGray;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.BorderWidth = 4;
            this.ClientSize = new System.Drawing.Size(421, 64);
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.linkLabelQVR);
            this.Curvature = 12;
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.GradientMode = Lorvator.ActionPoint.Controls.LinearGradientMode.Vertical;
            this.Name = "LorvatorToolbar";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "LorvatorToolbar";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LorvatorToolbar_FormClosing);
            this.Load += new System.EventHandler(this.LorvatorToolbar_Load);
            this.SizeChanged += new System.EventHandler(this.LorvatorToolbar_SizeChanged);
            this.MouseEnter += new System.EventHandler(this.LorvatorToolbar_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.LorvatorToolbar_MouseLeave);
            this.Resize += new System.EventHandler(this.LorvatorToolbar_Resize);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.panelParticipants.ResumeLayout(false);
            this.panelTimer.ResumeLayout(false);
            this.panelTools.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

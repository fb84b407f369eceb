/*
 * Shows a grid of participants against question columns and fills its cells from remote test
 * events or from the user's clicks. OnRemoteEvent only queues events from any thread, and a 500 ms
 * thread-pool timer drains the queue through OnUpdateEvent, which runs each grid change on the UI
 * thread through Invoke. Setting Participants adds one row per participant. Setting Presentations
 * inserts question columns after the fixed columns, pads every row and appends an averages row;
 * when there is one presentation and Type isn't Vote it also reads the participant list, so
 * Participants and Type must be set first. On load a privacy panel covers the grid, and a 7 s
 * timer shows it again once there has been no click or mouse move for over 60 s.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using Lorvator.Data;
using Lorvator.Data.Answers;
using Lorvator.Remotes;
using Lorvator.ActionPoint.Controls;
using System.Runtime.InteropServices;
using System.Diagnostics;
using timers = System.Timers;


namespace Lorvator.ActionPoint.Forms
{
    public class MarkingGridForm : DropShadowForm
    {
    	
        #region Native Functionality
        /// <summary>
        /// Overload for messages whose wParam and lParam are plain integers; here it reads and
        /// writes the list view's extended style word.
        /// </summary>
        [DllImport("user32")]
        private static extern int SendMessage(
                        IntPtr windowHandle,    // handle of destination window
                        int Msg,                // LVM_GETEXTENDEDLISTVIEWSTYLE
                        int wParam,             // not used
                        int lParam);            // not used

        [DllImport("user32")]
        private static extern bool SendMessage(IntPtr hWnd,     // handle of destination window
                        int msg,        // message to send
                        int wParam,     // depends on message
                        [In, Out] ref LV_ITEM lParam);    // depends on message

        [DllImport("user32")]
        private static extern int SendMessage(IntPtr hWnd,     // handle of destination window
                        int wMsg,       // message to send
                        int wParam,     // depends on message
                        [In, Out] ref RECT lParam);   // depends on message

        [DllImport("user32.dll")]
        static extern int GetScrollPos(IntPtr hWnd, int fnBar);


        /// <summary>
        /// Message numbers are offsets from LVM_FIRST (0x1000), as the list-view messages are
        /// numbered in the Win32 headers.
        /// </summary>
        private const int LVM_GETEXTENDEDLISTVIEWSTYLE = 0x1000 + 55;
        private const int LVM_SETEXTENDEDLISTVIEWSTYLE = 0x1000 + 54;
        private const int LVS_EX_BORDERSELECT = 0x00008000;
        private const int LVS_EX_SUBITEMIMAGES = 0x00000002;

        private const int LVIF_IMAGE = 0x00000002;

        private const int LVM_FIRST = 0x1000;   
        private const int LVM_GETITEM = LVM_FIRST + 5;

        private const int SB_HORZ = 0x0;
        private const int SB_VERT = 0x1;

        private const int LVM_SETITEM = LVM_FIRST + 6;

        /// <summary>
        /// Layout of the native list-view item passed by reference with LVM_GETITEM/LVM_SETITEM;
        /// mask says which fields the control reads or fills, e.g. LVIF_IMAGE for iImage.
        /// </summary>
        struct LV_ITEM
        {
            public uint mask; // Type of mask.
            public int iItem; // Item index.
            public int iSubItem; // Subitem index.
            public uint state; // Item state.
            public uint stateMask; // Valid bits of state member.
            public string pszText; // Text of item.
            public int cchTextMax; // Size of pszText buffer.
            public int iImage; // Image of item.
            public IntPtr lParam; // Userdefined value.
        };

        struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        private const int SIF_PAGE = 0x2;
        private const int SIF_POS = 0x4;
        private const int SIF_RANGE = 0x1;
        private const int SIF_TRACKPOS = 0x0010;


        #endregion Native Functionality

        private ColumnHeader ColumnTestNumber;
        private ColumnHeader ColumnTotal;
        private System.Windows.Forms.Button buttonEndSession;
        private System.Windows.Forms.CheckBox checkBoxPrivacy;
        /// <summary>
        /// Thread-pool timer that drains updateQueue every 500 ms; it is created in the Load
        /// handler and disposed when the form closes.
        /// </summary>
        private System.Threading.Timer updateTimer;
        /// <summary>
        /// Events waiting for the grid; the queue object itself is the lock shared by OnRemoteEvent
        /// and OnUpdateTimer.
        /// </summary>
        private System.Collections.Generic.Queue<RemoteEventArgs> updateQueue;
        private PictureBox pb;
        
        /// <summary>
        /// These delegates let OnUpdateEvent, which runs on the timer thread, call list view
        /// members on the UI thread through Control.Invoke.
        /// </summary>
        private delegate ListViewItem AddDelegate(ListViewItem lvItem);
        private delegate ListViewItem FindDelegate(int column, string value);
        private delegate void ProcessAnswerDelegate(int remote, int column, int score, IPresentation presentation, ListViewItem avgRow);
        private delegate void RegisterDelegate(int testNumber, int remoteID);

        private Panel panel6;
        private PictureBox pictureBox3;
        private Label labelActivityName;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private ImageList imageList1;
        private ImageList imageListGrid;
        private MarkingGridControl listView1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader Remote;
        private System.ComponentModel.IContainer components;


        private System.Windows.Forms.Form PrivacyScreen;
        private System.Timers.Timer fadeTimer;
        /// <summary>
        /// Time of the last click or mouse move. The UI handlers write it and the fade timer thread
        /// reads it to decide when the privacy screen comes back.
        /// </summary>
        private DateTime lastAction;

        private PresentationType type = 0;
        private int NumQuestions;
        private ParticipantList participants;
        /// <summary>
        /// Row holding the column averages; ProcessAnswer and UpdateColumnAverage write into it,
        /// and click handling skips it by index.
        /// </summary>
        private ListViewItem avgRow;
        private bool bReadOnly;
        private List<IPresentation> presentations;

        public MarkingGridForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The designer adds five fixed columns (Name, ID, Remote, TestNumber, Score), so
            // question columns start at index 5.
            listView1.QuestionOffset = listView1.Columns.Count;//3; StudentNumber/ ID/Remote

            // The current extended style is read and the sub-item image flag ORed in, so existing
            // bits are kept and cells beyond the first column can show images from imageListGrid.
            int extendedStyle = SendMessage(listView1.Handle,
                LVM_GETEXTENDEDLISTVIEWSTYLE, 0, 0);
            extendedStyle |= LVS_EX_SUBITEMIMAGES;
            SendMessage(listView1.Handle, LVM_SETEXTENDEDLISTVIEWSTYLE, 0, extendedStyle);

            extendedStyle = 0;
            extendedStyle = SendMessage(listView1.Handle,
                LVM_GETEXTENDEDLISTVIEWSTYLE, 0, 0);
         
            // The grid starts read-only, and clicks change no marks until ReadOnly is set to
            // false.
            bReadOnly = true;
            type = 0;
            updateQueue = new Queue<RemoteEventArgs>();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void OnUpdateTimer(object state)
        {
            // TryEnter doesn't wait: if OnRemoteEvent holds the lock, this tick drains nothing and
            // the next tick 500 ms later picks the events up.
            if (System.Threading.Monitor.TryEnter(updateQueue))
            {
                // The count is read once before the loop, and every event queued at that point is
                // handled in arrival order.
                for (int i = updateQueue.Count, j = 0; j < i; j++)
                {
                    RemoteEventArgs e = updateQueue.Dequeue();
                    // state is the form passed when the timer was created, so it arrives as the
                    // sender.
                    OnUpdateEvent(state, e);
                }
                System.Threading.Monitor.Exit(updateQueue);
            }
        }

        public ParticipantList Participants
        {
            set
            {
                participants = value;
                LoadStudents();
            }
        }

        public List<IPresentation> Presentations
        {
            set
            {
                presentations = value;
                GenerateColumns();
            }
        }

        public bool ReadOnly
        {
            get
            {
                return bReadOnly;
            }
            set
            {
                bReadOnly = value;
            }
        }

        public PresentationType Type
        {
            set
            {
                type = value;
            }
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarkingGridForm));
			this.panel6 = new System.Windows.Forms.Panel();
			this.checkBoxPrivacy = new System.Windows.Forms.CheckBox();
			this.buttonEndSession = new System.Windows.Forms.Button();
			this.labelActivityName = new System.Windows.Forms.Label();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.imageListGrid = new System.Windows.Forms.ImageList(this.components);
			this.listView1 = new Lorvator.ActionPoint.Controls.MarkingGridControl();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.Remote = new System.Windows.Forms.ColumnHeader();
			this.ColumnTestNumber = new System.Windows.Forms.ColumnHeader();
			this.ColumnTotal = new System.Windows.Forms.ColumnHeader();
			this.panel6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
			this.SuspendLayout();
			// 
			// panel6
			// 
			this.panel6.BackColor = System.Drawing.Color.MidnightBlue;
			this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel6.Controls.Add(this.checkBoxPrivacy);
			this.panel6.Controls.Add(this.buttonEndSession);
			this.panel6.Controls.Add(this.labelActivityName);
			this.panel6.Controls.Add(this.pictureBox3);
			this.panel6.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel6.Location = new System.Drawing.Point(0, 0);
			this.panel6.Name = "panel6";
			this.panel6.Size = new System.Drawing.Size(704, 40);
			this.panel6.TabIndex = 18;
			// 
			// checkBoxPrivacy
			// 
			this.checkBoxPrivacy.AutoSize = true;
			this.checkBoxPrivacy.Checked = true;
			this.checkBoxPrivacy.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxPrivacy.ForeColor = System.Drawing.Color.White;
			this.checkBoxPrivacy.Location = new System.Drawing.Point(512, 11);
			this.checkBoxPrivacy.Name = "checkBoxPrivacy";
			this.checkBoxPrivacy.Size = new System.Drawing.Size(98, 17);
			this.checkBoxPrivacy.TabIndex = 14;
			this.checkBoxPrivacy.Text = "Privacy Screen";
			this.checkBoxPrivacy.UseVisualStyleBackColor = true;
			this.checkBoxPrivacy.CheckedChanged += new System.EventHandler(this.checkBoxPrivacy_CheckedChanged);
			// 
			// buttonEndSession
			// 
			this.buttonEndSession.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonEndSession.BackColor = System.Drawing.SystemColors.Control;
			this.buttonEndSession.Location = new System.Drawing.Point(616, 7);
			this.buttonEndSession.Name = "buttonEndSession";
			this.buttonEndSession.Size = new System.Drawing.Size(75, 23);
			this.buttonEndSession.TabIndex = 13;
			this.buttonEndSession.Text = "End Session";
			this.buttonEndSession.UseVisualStyleBackColor = false;
			this.buttonEndSession.Click += new System.EventHandler(this.buttonEndSession_Click);
			// 
			// labelActivityName
			// 
			this.labelActivityName.AutoEllipsis = true;
			this.labelActivityName.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelActivityName.ForeColor = System.Drawing.Color.White;
			this.labelActivityName.Location = new System.Drawing.Point(72, 6);
			this.labelActivityName.Name = "labelActivityName";
			this.labelActivityName.Size = new System.Drawing.Size(434, 24);
			this.labelActivityName.TabIndex = 12;
			this.labelActivityName.Text = "ActivityName";
			// 
			// pictureBox3
			// 
			this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
			this.pictureBox3.Location = new System.Drawing.Point(16, 2);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new System.Drawing.Size(32, 32);
			this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox3.TabIndex = 11;
			this.pictureBox3.TabStop = false;
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "");
			// 
			// imageListGrid
			// 
			this.imageListGrid.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListGrid.ImageStream")));
			this.imageListGrid.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListGrid.Images.SetKeyName(0, "");
			this.imageListGrid.Images.SetKeyName(1, "");
			this.imageListGrid.Images.SetKeyName(2, "");
			this.imageListGrid.Images.SetKeyName(3, "");
			// 
			// listView1
			// 
			this.listView1.AutoArrange = false;
			this.listView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.Remote,
            this.ColumnTestNumber,
            this.ColumnTotal});
			this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView1.GridLines = true;
			this.listView1.Location = new System.Drawing.Point(0, 40);
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.QuestionOffset = 0;
			this.listView1.Size = new System.Drawing.Size(704, 381);
			this.listView1.SmallImageList = this.imageListGrid;
			this.listView1.TabIndex = 19;
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView1_ColumnClick);
			this.listView1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MarkingGridForm_MouseMove);
			this.listView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseDown);
			this.listView1.Click += new System.EventHandler(this.MarkingGridForm_Click);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Name";
			this.columnHeader1.Width = 150;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "ID";
			this.columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.columnHeader2.Width = 80;
			// 
			// Remote
			// 
			this.Remote.Text = "Remote";
			this.Remote.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// ColumnTestNumber
			// 
			this.ColumnTestNumber.Text = "TestNumber";
			this.ColumnTestNumber.Width = 77;
			// 
			// ColumnTotal
			// 
			this.ColumnTotal.Text = "Score";
			// 
			// MarkingGridForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(704, 421);
			this.Controls.Add(this.listView1);
			this.Controls.Add(this.panel6);
			this.DoubleBuffered = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "MarkingGridForm";
			this.Text = "Paper-Based Score Entry";
			this.Load += new System.EventHandler(this.PaperBasedScoresForm_Load);
			this.SizeChanged += new System.EventHandler(this.MarkingGridForm_SizeChanged);
			this.Click += new System.EventHandler(this.MarkingGridForm_Click);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MarkingGridForm_FormClosing);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MarkingGridForm_MouseMove);
			this.panel6.ResumeLayout(false);
			this.panel6.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
			this.ResumeLayout(false);

        }
        #endregion


        /// <summary>
        /// Builds the privacy screen as a borderless-style child form docked inside the list view,
        /// so it covers only the grid and not the header panel.
        /// </summary>
        private void PaperBasedScoresForm_Load(object sender, EventArgs e)
        {
            //Privacy screen
            PrivacyScreen = new Form();
            PrivacyScreen.FormBorderStyle = FormBorderStyle.FixedToolWindow;

            System.Windows.Forms.Panel panelPrivacy = new Panel();
            panelPrivacy.BorderStyle = BorderStyle.FixedSingle;
            panelPrivacy.BackColor = Color.White;
            panelPrivacy.Dock = DockStyle.Fill;

            PrivacyScreen.Controls.Add(panelPrivacy);
            PrivacyScreen.FormClosing += new FormClosingEventHandler(PrivacyScreen_FormClosing);
            PrivacyScreen.Dock = DockStyle.Fill;
            PrivacyScreen.TopLevel = false;

            // The close image below comes from ActionPoint.Resources, so that object is set up
            // first when nothing has done so yet.
            if (ActionPoint.Resources == null)
            {
                ActionPoint ap = new ActionPoint();
                ap.Initialize(); //Ensures that ActionPoint.Resources is initialized
            }

            pb = new PictureBox();
            pb.BorderStyle = BorderStyle.None;
            pb.Width = 30;
            pb.Height = 30;
            // Placed 60 px in from the form's right edge; MarkingGridForm_SizeChanged keeps it
            // there when the form is resized.
            pb.Location = new Point(this.Width - 60, 5);
            pb.Image = ((Image)(ActionPoint.Resources.GetObject("X30")));
            panelPrivacy.Controls.Add(pb);
            pb.Click += new EventHandler(pb_Click);

            Label labelPrivacy = new Label();
            labelPrivacy.AutoSize = true;
            labelPrivacy.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            labelPrivacy.ForeColor = Color.Black;
            labelPrivacy.BackColor = Color.White;
            labelPrivacy.Location = new Point(0, 0);
            labelPrivacy.Name = "labelPrivacy";
            labelPrivacy.Size = panelPrivacy.Size;
            labelPrivacy.Dock = DockStyle.Fill;
            labelPrivacy.TextAlign = ContentAlignment.MiddleCenter;
            labelPrivacy.Text = "Privacy Screen Active...";
            panelPrivacy.Controls.Add(labelPrivacy);

            listView1.Controls.Add(PrivacyScreen);

            // Checks idle time every 7 s, so the screen comes back between 60 and about 67 s after
            // the last activity.
            fadeTimer = new System.Timers.Timer(7000);
            fadeTimer.Elapsed += new System.Timers.ElapsedEventHandler(fadeTimer_Elapsed);
            fadeTimer.Start();
            lastAction = DateTime.Now;

            PrivacyScreen.Show();

            // The update timer starts last, after the grid and privacy screen exist; its first
            // tick comes after 500 ms and then every 500 ms.
            updateTimer = new System.Threading.Timer(new System.Threading.TimerCallback(OnUpdateTimer), this, 500, 500);
        }

        /// <summary>
        /// Clicking the close image clears the check box, whose handler hides the screen, so the
        /// box and the screen stay in step.
        /// </summary>
        private void pb_Click(object sender, EventArgs e)
        {
            checkBoxPrivacy.Checked = false;
        }

        private void checkBoxPrivacy_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxPrivacy.Checked)
                PrivacyScreen.Show();
            else
                PrivacyScreen.Hide();
        }

        /// <summary>
        /// This Elapsed handler runs on a thread-pool thread, so Show has to go through Invoke to
        /// reach the UI thread.
        /// </summary>
        void fadeTimer_Elapsed(object sender, timers.ElapsedEventArgs e)
        {
            TimeSpan ts = DateTime.Now.Subtract(lastAction);
            if (ts.TotalSeconds > 60)
            {
                GenericVoid g = new GenericVoid(PrivacyScreen.Show);
                Invoke(g);
            }
        }

        /// <summary>
        /// When the user closes the privacy form the close is cancelled and the form is only
        /// hidden, so the same instance can be shown again later.
        /// </summary>
        void PrivacyScreen_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {

                bool logShutdown = false;
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\ActionpointSuite\\Interact");
                if (key != null)
                {
                    // The registry value defaults to false; any value whose text doesn't parse as
                    // a Boolean leaves logShutdown false.
                    object obj = key.GetValue("LogLiveEditorShutdown", false);
                    Boolean.TryParse(obj.ToString(), out logShutdown);
                }

                if (logShutdown)
                {
                    Trace.WriteLine("LiveEditorWin shutdown: OnFormClosing - close presentation");
                    Trace.Flush();
                }
                
                e.Cancel = true;
            }

            PrivacyScreen.Hide();
        }

        public void OnRemoteEvent(object sender, RemoteEventArgs e)
        {
            // Events are only queued here; all grid work happens later in OnUpdateTimer. They come
            // from several threads (receivers, collaboration clients), so the queue is taken under
            // the lock the timer drains it under.
            lock (updateQueue)
                updateQueue.Enqueue(e);
        }


        /// <summary>
        /// Runs on the timer thread. Test events assign the test to the remote's participant and
        /// may mark one cell, and ParticipantID events add a row for a remote that isn't in the
        /// grid yet.
        /// </summary>
        public void OnUpdateEvent(object sender, RemoteEventArgs e)
        {
            if (e.Type == RemoteEventType.Test)
            {
                TestEventArgs tea = e.Value as TestEventArgs;

                // Every Test event, even a Status one, first links its test number to the
                // participant on that remote.
                RegisterDelegate d = new RegisterDelegate(listView1.AssignTestToParticipant);
                object[] args = new object[]{tea.TestNumber, e.Remote};
                listView1.Invoke(d, args);

                if (tea.Type == TestEventType.Status)
                {
                }
                else if (tea.Type == TestEventType.AnswerData)
                {
                    TestModeAnswerResponse r = tea.Value as TestModeAnswerResponse;
                    int column;
                    IPresentation presentation = null;

                    // ActivityID 0 means the presentation is picked by test number, and the last
                    // match in the list wins; any other value is a 1-based index into
                    // presentations.
                    if (tea.ActivityID == 0)
                    {
                        foreach (IPresentation p in presentations)
                        {
                            if (p.TestNumber == tea.TestNumber)
                                presentation = p;
                        }
                    }
                    else
                        presentation = presentations[tea.ActivityID - 1];

                    //Tally the score
                    int qIdx = r.QuestionNumber - 1;
                    int correct = 0;
                    bool isCorrect = presentation[qIdx].CheckAnswer(r.Answer, out correct) == Lorvator.Data.Answers.AnswerStatus.Correct;
                    int status = 2;
                    // Status 1 is used when the answer is correct or the question has no answer to
                    // check against, and 2 otherwise; e.g. a wrong answer to a question that has
                    // an answer gives 2.
                    if (isCorrect || !presentation[qIdx].HasAnswer) status = 1;
                    // Default column is offset plus the 0-based question index, e.g.
                    // QuestionNumber 3 with offset 5 gives column 7.
                    column = qIdx + listView1.QuestionOffset;
                    // With one presentation each header carries its Question in Tag, so the column
                    // is found by QuestionID instead and the default is kept when nothing matches.
                    if (presentations.Count == 1)
                    {
                        foreach (ColumnHeader ch in listView1.Columns)
                        {
                            Question question = ch.Tag as Question;
                            if (question != null && question.QuestionID == r.QuestionNumber)
                            {
                                column = ch.Index;
                                break;
                            }
                        }
                    }

                    ProcessAnswerDelegate d1 = new ProcessAnswerDelegate(listView1.ProcessAnswer);
                    object[] args1 = new object[]{e.Remote, column, status, presentation, avgRow};
                    listView1.Invoke(d1, args1);
                }

            }
            else if (e.Type == RemoteEventType.ParticipantID)
            {
                FindDelegate d = new FindDelegate(listView1.Find);
                // Column 2 holds the remote number, so a row already showing this remote is found
                // and not added twice.
                object[] args = new object[] { 2, e.Remote.ToString() };
                ListViewItem found = listView1.Invoke(d, args) as ListViewItem;
                if (found == null)
                {
                    ListViewItem item = new ListViewItem("Participant " + e.Remote.ToString());
                    item.SubItems.Add(e.Value.ToString());
                    item.SubItems.Add(e.Remote.ToString());
                    // Empty cells are added from the fourth column on, so the new row has one
                    // sub-item per current column.
                    for (int i = 3; i < listView1.Columns.Count; i++)
                    {
                        item.SubItems.Add(string.Empty);
                    }
                    AddDelegate d1 = new AddDelegate(listView1.Items.Add);
                    object[] args1 = new object[]{item};
                    listView1.Invoke(d1, args1);
                }
            }
        }

        /// <summary>
        /// Adds one row per participant with name, ID and remote number, padded with empty cells to
        /// the current column count.
        /// </summary>
        private void LoadStudents()
        {
            foreach (Participant p in participants.Participants)
            {
                ListViewItem item = new ListViewItem(p.ToString());

                item.SubItems.Add(p.ParticipantID);
                item.SubItems.Add(p.RemoteID.ToString());
                for (int i = 3; i < listView1.Columns.Count; i++)
                {
                    item.SubItems.Add(string.Empty);
                }
                listView1.Items.Add(item);
            }
        }

        /// <summary>
        /// QuestionOffset is taken from the current column count before inserting, so question
        /// columns go straight after the existing ones and the Score column stays just before them.
        /// </summary>
        public void GenerateColumns()
        {
            NumQuestions = 0;
            listView1.QuestionOffset = listView1.Columns.Count;//3; StudentNumber/ ID/Remote
            foreach (IPresentation p in presentations)
            {
                if (p.Questions.Count > NumQuestions)
                    NumQuestions = p.Questions.Count;
            }

            // For a single presentation every question gets a column, non-questions included as
            // zero-width unnamed ones, so column position matches question position and the header
            // shows the slide number.
            if (presentations.Count == 1)
            {
                IPresentation p = presentations[0];
                int idx = 0;
                foreach (Question q in p.Questions)
                {
                    if (q.Type != Lorvator.Shared.QuestionType.NonQuestion)
                    {
                        ColumnHeader ch = new ColumnHeader();
                        ch.Text = q.SlideNumber.ToString();
                        ch.Tag = q;
                        SizeF sf = new SizeF();
                        Graphics g = listView1.CreateGraphics();
                        sf = g.MeasureString(ch.Text, listView1.Font);
                        g.Dispose();
                        // Width is the measured header text plus 30 px of room for the cell image.
                        ch.Width = (int)sf.Width + 30;
                        ch.TextAlign = HorizontalAlignment.Center;
                        listView1.Columns.Insert(listView1.QuestionOffset + idx++, ch);
                    }
                    else
                    {
                        ColumnHeader ch = new ColumnHeader();
                        ch.Text = "";
                        ch.Tag = q;
                        ch.Width = 0;
                        listView1.Columns.Insert(listView1.QuestionOffset + idx++, ch);
                    }
                }
            }
            else
            {
                // With several presentations the columns are numbered 1 to NumQuestions, taken
                // from the presentation with the most questions.
                for (int j = 0; j < NumQuestions; j++)
                {
                    ColumnHeader ch = new ColumnHeader();
                    ch.Text = (j+1).ToString();
                    SizeF sf = new SizeF();
                    Graphics g = listView1.CreateGraphics();
                    sf = g.MeasureString(ch.Text, listView1.Font);
                    g.Dispose();
                    ch.Width = (int)sf.Width + 30;
                    ch.TextAlign = HorizontalAlignment.Center;
                    listView1.Columns.Insert(listView1.QuestionOffset + j, ch);
                }
            }


            // Rows added before the columns existed get empty cells until each has one per column.
            foreach (ListViewItem item in listView1.Items)
            {
                while (item.SubItems.Count < listView1.Columns.Count)
                    item.SubItems.Add(string.Empty);
            }


            if (presentations != null)
            {
                if (type != PresentationType.Vote)
                {
                    if (presentations.Count == 1)
                    {
                        IPresentation p = presentations[0];
                        // Every participant gets the single presentation's test number, and the
                        // header label shows its activity name.
                        foreach (Participant ps in participants.Participants)
                            ps.TestNumber = p.TestNumber;

                        labelActivityName.Text = p.ActivityName;
                    }

                }

                ListViewItem av = new ListViewItem(string.Empty);
                // The first row builds up to the Score column: with offset 5 the loop adds 3
                // sub-items, so "Averages:" lands at index 4, the Score column, and one empty cell
                // follows per question column.
                for (int i = 1; i < listView1.QuestionOffset - 1; i++)
                    av.SubItems.Add(string.Empty);
                av.SubItems.Add("Averages:");
                for (int i = listView1.QuestionOffset; i < listView1.Columns.Count; i++)
                {
                    av.SubItems.Add(string.Empty);
                }

                avgRow = listView1.Items.Add(av);
            }
        }

        /// <summary>
        /// Returns the first presentation whose ActivityID matches, or null.
        /// </summary>
        public IPresentation FindActivity(Guid activityID)
        {
            foreach (IPresentation p in presentations)
            {
                if (p.ActivityID.Equals(activityID))
                    return p;
            }
            return null;
        }

        public IPresentation FindActivity(int testNumber)
        {
            foreach (IPresentation p in presentations)
            {
                if (p.TestNumber == testNumber)
                    return p;
            }
            return null;
        }

        /// <summary>
        /// Looks for an exact match in the ID column (sub-item 1) and returns the first matching
        /// row or null; the averages row's ID cell is empty.
        /// </summary>
        public ListViewItem FindParticipant(string participantID)
        {
            foreach (ListViewItem item in listView1.Items)
            {
                if (participantID.CompareTo(item.SubItems[1].Text) == 0)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Cycles a cell state through 1, 2, 0: -1 and 0 give 1, 1 gives 2, 2 gives 0, and any
        /// value above 2 also gives 0.
        /// </summary>
        private int ToggleScoreValue(int scoreValue)
        {
            if (scoreValue == -1)
                scoreValue = 0;
            scoreValue++;
            if (scoreValue > 2)
                scoreValue = 0;
            return scoreValue;
        }

        /// <summary>
        /// Any header click counts as activity for the privacy timer, even when the grid is
        /// read-only.
        /// </summary>
        private void listView1_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            lastAction = DateTime.Now;

            if (bReadOnly)
                return;


            // Only question columns toggle; the name, ID, remote, test number and score headers
            // change nothing.
            if (e.Column >= listView1.QuestionOffset)
            {
                // The first participant row's state decides the new value, and every participant row
                // in the column is then set to it.
                int score = listView1.GetImage(avgRow.Index == 0 ? 1 : 0, e.Column);
                int val = ToggleScoreValue(score);
                // The averages row is left out wherever it is: participants that log in later are
                // added after it.
                for (int i = 0; i < listView1.Items.Count; i++)
                {
                    if (i == avgRow.Index)
                        continue;
                    listView1.SetImage(i, e.Column, val);
                    listView1.UpdateScore(i, null);
                }

                // Once every row is set, the column average is worked out again a single time.
                listView1.UpdateColumnAverage(e.Column, avgRow);
            }
        }

        /// <summary>
        /// Clicking a question cell cycles that cell, and clicking the name cell cycles every
        /// question cell in the row; other fixed cells only refresh the row score.
        /// </summary>
        private void listView1_MouseDown(object sender, MouseEventArgs e)
        {
            lastAction = DateTime.Now;

            if (bReadOnly)
                return;


            Point p = new Point(e.X, e.Y);
            
            // FullRowSelect is turned on so GetItemAt finds the row from a click anywhere in it,
            // not only on the first column's text.
            listView1.FullRowSelect = true;
            int columnIndex = listView1.GetSubItemAt(p);
            // A click outside any cell or in the Score column (the last one before the questions)
            // changes nothing.
            if (columnIndex == -1 || columnIndex == listView1.QuestionOffset-1)
                return;
            
            ListViewItem currentItem = listView1.GetItemAt(p.X, p.Y);
            listView1.FullRowSelect = false;
           
            if (currentItem == null)
                return;
            int i = currentItem.Index;

            if (i == avgRow.Index)
                return;

            if (columnIndex >= listView1.QuestionOffset)
            {
                int sv = 1;
                sv = ToggleScoreValue(listView1.GetImage(i, columnIndex));

                if (sv > 2)
                    sv = 0;
                listView1.SetImage(i, columnIndex, sv);
                listView1.UpdateColumnAverage(columnIndex, avgRow);
            }
            else if (columnIndex == 0)
            {
                // The row's first question column decides the new state, and all question cells in
                // the row get that state, so mixed rows become uniform.
                int sv = 2;
                sv = ToggleScoreValue(listView1.GetImage(i, listView1.QuestionOffset));
                for (int j = listView1.QuestionOffset; j < listView1.Columns.Count; j++)
                {
                    listView1.SetImage(i, j, sv);
                    listView1.UpdateColumnAverage(j, avgRow);
                }
            }
            // Each accepted click recomputes the clicked row's total.
            listView1.UpdateScore(i, null);
        }
 

        private void MarkingGridForm_Click(object sender, EventArgs e)
        {
            lastAction = DateTime.Now;
        }


        private void MarkingGridForm_MouseMove(object sender, MouseEventArgs e)
        {
            lastAction = DateTime.Now;
        }

        /// <summary>
        /// Stopping the timers keeps their threads from calling Invoke once the form is closing.
        /// </summary>
        private void MarkingGridForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stopping the timers keeps Elapsed and OnUpdateTimer from calling Invoke on a form
            // that is closing.
            if (fadeTimer != null)
                fadeTimer.Stop();
            if (updateTimer != null)
                updateTimer.Dispose();
        }

        private void buttonEndSession_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Keeps the privacy close image 60 px in from the right edge; pb is null until the Load
        /// handler has run.
        /// </summary>
        private void MarkingGridForm_SizeChanged(object sender, EventArgs e)
        {
            if (pb != null)
                pb.Location = new Point(this.Width - 60, 5);
        }

    }
}

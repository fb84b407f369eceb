/*
 * Provides a small, borderless, always-on-top toolbar of image buttons. Each click becomes a
 * ToolBarEventArgs carrying a PptToolBarButton value, raised through ToolBarEvent, so the
 * subscriber decides what happens. The toolbar position lives in Settings: it is read in the
 * constructor and again on Load, and written back on mouse up. Dragging shares two fields: mouse
 * down records the grab point and sets the dragging flag, mouse move repositions the form while
 * that flag is set, and mouse up clears it. Opacity rises to full when the pointer enters and
 * drops to partial when it really leaves the form.
 */
using static Lorvator.Languages.ReadCsv;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Lorvator.ActionPoint.Forms
{
    /// <summary>
    ///Toolbar form which consist buttons for to pick student, chart and  re-pose question.
    /// </summary>
    public class ToolForm : System.Windows.Forms.Form
    {
        #region Private variables

        /// <summary>
        /// Holds the grab point relative to the control that received the mouse down. Mouse move
        /// subtracts it so the same spot stays under the cursor.
        /// </summary>
        private Point myPointClicked;
        /// <summary>
        /// This is true only between mouse down and mouse up; mouse move ignores movement while it
        /// is false.
        /// </summary>
        private bool myFormDragging = false;
        private System.ComponentModel.IContainer components = null;
        private Button buttonChart;
        private Button buttonPickStudent;
        private ToolTip toolTip1;
        private Panel panel1;
        private Button buttonRecord;
        private Button buttonShowGame;

        #endregion Private variables

        #region Constructor

        /// <summary>
        /// Constructor: intializes the member variables and member components.
        /// </summary>
        public ToolForm()
        {
            // Settings are refreshed before SetThePosition reads the saved toolbar position.
            Settings.Reload();
            InitializeComponent();

            // These localized tooltips overwrite the English ones set in InitializeComponent, so
            // they must run after it.
            toolTip1.SetToolTip(buttonChart, SharedLocalizer.GetStringID((int)Lorvator.Languages.Strings.Options.ShowGraph) /*"Show Response Graph"*/);
            toolTip1.SetToolTip(buttonPickStudent, SharedLocalizer.GetStringID((int)Lorvator.Languages.Strings.Label.PickParticipant) /*"Pick a Random Student"*/);
            toolTip1.SetToolTip(buttonRecord, SharedLocalizer.GetStringID((int)Lorvator.Languages.Strings.Action.Repose) /*"Re-Pose this Question to the Remotes"*/);
            toolTip1.SetToolTip(buttonShowGame, SharedLocalizer.GetStringID((int)Lorvator.Languages.Strings.Options.START_SHOW_GAME) /*"Show Game"*/);

            SetThePosition();
        }

        private void SetThePosition()
        {
            try
            {
                Screen scin = Screen.PrimaryScreen;
                int sw = scin.Bounds.Width;
                int sh = scin.Bounds.Height;
                // The form is first moved to the origin, so a failure reading the saved position
                // leaves it at the top-left corner.
                DesktopLocation = new System.Drawing.Point(0, 0);
                ShowInTaskbar = false;

                System.Drawing.Point tbp = Settings.ToolBarPosition;
                DesktopLocation = Settings.ToolBarPosition;
                // The saved point is checked only against the primary screen. A point such as X =
                // 2500 on a 1920-pixel-wide screen, or any negative coordinate, resets the toolbar
                // to (0,0).
                if (DesktopLocation.X > sw || DesktopLocation.X < 0 || DesktopLocation.Y > sh || DesktopLocation.Y < 0)
                    DesktopLocation = new System.Drawing.Point(0, 0);
            }
            catch (Exception ex)
            {
                // Errors are traced and also shown to the user; construction continues with
                // whatever location was set.
                Trace.WriteLine(ex.ToString());
                MessageBox.Show(ex.ToString());
            }
        }

        #endregion Constructor

        #region Public methods

        /// <summary>
        /// This is write-only. Each button maps to a width just past that button's right edge, so
        /// later buttons are cut off. For example, 60 leaves only the pick button visible, since it
        /// spans x 3 to 58.
        /// </summary>
        public PptToolBarButton LastButton
        {
            set
            {
                // Any value not listed here leaves the width unchanged.
                switch (value)
                {
                    case (PptToolBarButton.PickStudent):
                        SetWidth(60);
                        break;

                    case (PptToolBarButton.Chart):
                        SetWidth(120);
                        break;

                    case (PptToolBarButton.RecordAnswers):
                        SetWidth(176);
                        break;

                    case (PptToolBarButton.ShowGame):
                        SetWidth(235);
                        break;
                }
            }
        }

        /// <summary>
        /// This delegate type lets SetWidth re-invoke itself on the UI thread.
        /// </summary>
        public delegate void voidInt(int x);

        private void SetWidth(int width)
        {
            // From another thread, Invoke marshals the call to the thread that owns the form and
            // waits for it. The re-entered call then finds InvokeRequired false and sets Width
            // directly.
            if (this.InvokeRequired)
            {
                voidInt method = new voidInt(SetWidth);
                this.Invoke(method, new object[] { width });
            }
            else
                this.Width = width;
        }

        #endregion Public methods

        #region Private Methods

        /// <summary>
        /// Loading the position from the settings file. if no poistion available it will have default positon.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PptToolBar_Load(object sender, EventArgs e)
        {
            // The settings and position are read again on Load, repeating what the constructor
            // did.
            Settings.Reload();
            SetThePosition();
        }

        /// <summary>
        /// Sets the form opacity to 1 when mouse pointer enter the form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PptToolBar_MouseEnter(object sender, EventArgs e)
        {
            Opacity = 1d;
        }

        /// <summary>
        /// Sets the form opacity to 0.3 when mouse pointer leave the form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PptToolBar_MouseLeave(object sender, EventArgs e)
        {
            // MouseLeave also fires when the pointer moves from the form onto the panel or a
            // button. The pointer's screen position is therefore tested against the form's bounds,
            // edges included. With Location (100,50) and size 234x40, a pointer at (200,70) keeps
            // opacity at 1, while one at (340,70) fades the form to 0.3.
            int x1 = Location.X;
            int x2 = x1 + Width;
            int y1 = Location.Y;
            int y2 = y1 + Height;

            if (MousePosition.X >= x1 && MousePosition.X <= x2 && MousePosition.Y >= y1 && MousePosition.Y <= y2)
                Opacity = 1d;
            else
                Opacity = 0.3;
        }

        /// <summary>
        /// Stores the start position when mouse down is pressed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PptToolBar_MouseDown(object sender, MouseEventArgs e)
        {
            myFormDragging = true;
            // The coordinates are client coordinates of the sender. The panel is docked to fill at
            // (0,0), so they match the form's own.
            myPointClicked = new Point(e.X, e.Y);
        }

        /// <summary>
        /// Moving the toolbar form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PptToolBar_MouseMove(object sender, MouseEventArgs e)
        {
            if (myFormDragging)
            {
                Point myPointMoveTo;

                myPointMoveTo = new Point();
                // The pointer is converted to screen coordinates and shifted back by the grab
                // point. Grabbing at (10,5) with the pointer now at screen (510,305) moves the
                // form to (500,300).
                myPointMoveTo = this.PointToScreen(new Point(e.X, e.Y));
                myPointMoveTo.Offset((myPointClicked.X * -1), (myPointClicked.Y * -1));
                this.Location = myPointMoveTo;
            }
        }

        /// <summary>
        /// Stores the toolbar form position in the settings file when it is moved to different location.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PptToolBar_MouseUp(object sender, MouseEventArgs e)
        {
            // The position is saved on every mouse up, even when the form was not moved.
            myFormDragging = false;

            Settings.ToolBarPosition = Location;
            Settings.Save();
        }

        /// <summary>
        /// To initialize the button click event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonChart_Click(object sender, EventArgs e)
        {
            // Each click handler builds fresh args with its own button value and raises them
            // through OnToolBarEvent.
            ToolBarEventArgs ea = new ToolBarEventArgs();
            ea.Button = PptToolBarButton.Chart;
            this.OnToolBarEvent(ea);
        }

        /// <summary>
        /// To initialize the button click event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonPickStudent_Click(object sender, EventArgs e)
        {
            ToolBarEventArgs ea = new ToolBarEventArgs();
            ea.Button = PptToolBarButton.PickStudent;
            this.OnToolBarEvent(ea);
        }

        /// <summary>
        /// To initialize the button click event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonRecord_Click(object sender, EventArgs e)
        {
            ToolBarEventArgs ea = new ToolBarEventArgs();
            ea.Button = PptToolBarButton.RecordAnswers;
            this.OnToolBarEvent(ea);
        }

        /// <summary>
        /// To initialize the button click event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonStop_Click(object sender, EventArgs e)
        {
            ToolBarEventArgs ea = new ToolBarEventArgs();
            ea.Button = PptToolBarButton.Stop;
            this.OnToolBarEvent(ea);
        }

        /// <summary>
        /// To initialize the button click event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonShowGame_Click(object sender, EventArgs e)
        {
            ToolBarEventArgs ea = new ToolBarEventArgs();
            ea.Button = PptToolBarButton.ShowGame;
            this.OnToolBarEvent(ea);
        }

        /// <summary>
        /// Invokes the delegate.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnToolBarEvent(ToolBarEventArgs e)
        {
            // With no subscribers, a click has no effect.
            if (ToolBarEvent != null)
            {
                ToolBarEvent(this, e);
            }
        }

        /// <summary>
        /// Subscribers receive this toolbar as the sender and the clicked button in the args.
        /// </summary>
        public event ToolBarEventHandler ToolBarEvent;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the base form disposes the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToolForm));
            this.buttonChart = new System.Windows.Forms.Button();
            this.buttonPickStudent = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.buttonRecord = new System.Windows.Forms.Button();
            this.buttonShowGame = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.buttonChart.BackColor = System.Drawing.Color.White;
            this.buttonChart.FlatAppearance.BorderSize = 0;
            this.buttonChart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonChart.Image = ((System.Drawing.Image)(resources.GetObject("buttonChart.Image")));
            this.buttonChart.Location = new System.Drawing.Point(64, -1);
            this.buttonChart.Name = "buttonChart";
            this.buttonChart.Size = new System.Drawing.Size(55, 40);
            this.buttonChart.TabIndex = 0;
            this.toolTip1.SetToolTip(this.buttonChart, "Show Response Graph");
            this.buttonChart.UseVisualStyleBackColor = false;
            this.buttonChart.MouseLeave += new System.EventHandler(this.PptToolBar_MouseLeave);
            this.buttonChart.Click += new System.EventHandler(this.buttonChart_Click);
            this.buttonChart.MouseEnter += new System.EventHandler(this.PptToolBar_MouseEnter);
            this.buttonPickStudent.BackColor = System.Drawing.Color.White;
            this.buttonPickStudent.FlatAppearance.BorderSize = 0;
            this.buttonPickStudent.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonPickStudent.Image = ((System.Drawing.Image)(resources.GetObject("buttonPickStudent.Image")));
            this.buttonPickStudent.Location = new System.Drawing.Point(3, -1);
            this.buttonPickStudent.Name = "buttonPickStudent";
            this.buttonPickStudent.Size = new System.Drawing.Size(55, 40);
            this.buttonPickStudent.TabIndex = 1;
            this.toolTip1.SetToolTip(this.buttonPickStudent, "Pick a Random Student");
            this.buttonPickStudent.UseVisualStyleBackColor = false;
            this.buttonPickStudent.MouseLeave += new System.EventHandler(this.PptToolBar_MouseLeave);
            this.buttonPickStudent.Click += new System.EventHandler(this.buttonPickStudent_Click);
            this.buttonPickStudent.MouseEnter += new System.EventHandler(this.PptToolBar_MouseEnter);
            this.buttonRecord.BackColor = System.Drawing.Color.White;
            this.buttonRecord.FlatAppearance.BorderSize = 0;
            this.buttonRecord.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonRecord.Image = ((System.Drawing.Image)(resources.GetObject("buttonRecord.Image")));
            this.buttonRecord.Location = new System.Drawing.Point(115, -1);
            this.buttonRecord.Name = "buttonRecord";
            this.buttonRecord.Size = new System.Drawing.Size(55, 40);
            this.buttonRecord.TabIndex = 2;
            this.toolTip1.SetToolTip(this.buttonRecord, "Re-Pose this Question to the Remotes");
            this.buttonRecord.UseVisualStyleBackColor = false;
            this.buttonRecord.Click += new System.EventHandler(this.buttonRecord_Click);
            this.buttonShowGame.BackColor = System.Drawing.Color.White;
            this.buttonShowGame.FlatAppearance.BorderSize = 0;
            this.buttonShowGame.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonShowGame.Image = ((System.Drawing.Image)(resources.GetObject("buttonShowGame.Image")));
            this.buttonShowGame.Location = new System.Drawing.Point(173, -1);
            this.buttonShowGame.Name = "buttonShowGame";
            this.buttonShowGame.Size = new System.Drawing.Size(55, 40);
            this.buttonShowGame.TabIndex = 3;
            this.toolTip1.SetToolTip(this.buttonShowGame, "Show Game");
            this.buttonShowGame.UseVisualStyleBackColor = false;
            this.buttonShowGame.Click += new System.EventHandler(this.buttonShowGame_Click);
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.buttonShowGame);
            this.panel1.Controls.Add(this.buttonRecord);
            this.panel1.Controls.Add(this.buttonChart);
            this.panel1.Controls.Add(this.buttonPickStudent);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(234, 40);
            this.panel1.TabIndex = 2;
            this.panel1.MouseLeave += new System.EventHandler(this.PptToolBar_MouseLeave);
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            this.panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PptToolBar_MouseMove);
            this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PptToolBar_MouseDown);
            this.panel1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PptToolBar_MouseUp);
            this.panel1.MouseEnter += new System.EventHandler(this.PptToolBar_MouseEnter);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(234, 40);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ToolForm";
            this.Opacity = 0.4D;
            this.Text = "PptToolBar";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.PptToolBar_Load);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PptToolBar_MouseUp);
            this.MouseEnter += new System.EventHandler(this.PptToolBar_MouseEnter);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PptToolBar_MouseDown);
            this.MouseLeave += new System.EventHandler(this.PptToolBar_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PptToolBar_MouseMove);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Private Methods

        private void panel1_Paint(object sender, PaintEventArgs e)
        {
        }
    }

    /// <summary>
    ///  Provides access to the information in button click event.
    /// </summary>
    public class ToolBarEventArgs : EventArgs
    {
        /// <summary>
        /// This is the backing field for Button; it holds the enum's default value until it is set.
        /// </summary>
        private PptToolBarButton button;

        public PptToolBarButton Button
        {
            get { return button; }
            set { button = value; }
        }
    }
}

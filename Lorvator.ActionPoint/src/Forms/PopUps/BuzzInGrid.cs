/*
 * Shows a borderless, always-on-top form that draws numbered participant cells in a fixed number
 * of columns, each cell showing whether that participant is absent, present or has answered. The
 * form's size is recomputed from the participant count, the column count and the cell size
 * whenever any of them changes, so the window always fits the grid. The context menu and the
 * public properties both change column count, cell size and docking; the properties also keep the
 * menu checkmarks in step. When docked, the form sits against a LorvatorToolbar and dragging it
 * moves that toolbar too. Transparency either stays fixed or follows the mouse entering and
 * leaving the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using Lorvator.ActionPoint.Base_Classes;
using Lorvator.ActionPoint.Controls;

namespace Lorvator.ActionPoint.Forms.PopUps
{
    public partial class BuzzInGrid : FormEx
    {
        /// <summary>
        /// True only while the left button is held after a press on the form; mouse moves drag the
        /// window only while it is set.
        /// </summary>
        private bool isMouseDown = false;

        /// <summary>
        /// Cell count per row; the menu offers 5, 10, 15, 20 and 25, but any value is stored and
        /// used for layout.
        /// </summary>
        private int columns;
        private int fontSize;
        private int cellSize;
        /// <summary>
        /// Margin in pixels on each side of the grid, so it is counted twice in the width and
        /// height.
        /// </summary>
        private const int baseWidth = 10;
        private const int baseHeight = 10;
        /// <summary>
        /// Horizontal inset from the toolbar's left edge when docked at the bottom; also subtracted
        /// from the toolbar width when picking corner curves.
        /// </summary>
        private const int dockOffset = 40;
        /// <summary>
        /// Opacity applied when transparency is active; 1 means fully opaque.
        /// </summary>
        private const double transparency = 0.6F;
        private GridDockMode dockMode;

        /// <summary>
        /// Client coordinates of the point where the left button was pressed, so dragging keeps
        /// that point under the cursor.
        /// </summary>
        private Point mouseOffset;
        /// <summary>
        /// Toolbar location minus grid location at press time, used to move the docked toolbar by
        /// the same amount as the grid.
        /// </summary>
        private Point mouseParentOffset;
        private StringFormat sf;
        /// <summary>
        /// Maps participant number to its cell state; enumeration order gives the drawing order,
        /// and access is guarded by locking the dictionary itself.
        /// </summary>
        private Dictionary<int, CellState> participants;
        private TransparencyMode transparencyMode;

        public BuzzInGrid()
        {
            // InitializeComponent must run first because the Columns and CellSize setters change
            // checkmarks on menu items it creates.
            this.InitializeComponent();
            this.TopMost = true;
            this.CellColor = Color.White;
            this.CellTextColor = Color.Black;
            this.CellSize = GridSize.Small;
            this.CellColorSelected = Color.Black;
            this.CellTextColorSelected = Color.White;
            // Setting Columns before Participants means the first layout with participants already
            // has a non-zero column count to divide by.
            this.Columns = 20;
            // Creates participants 1 to 40, all in state None, which with 20 columns and Small
            // cells gives width 10*2+20*35 = 720 and height 10*2+2*35 = 90.
            this.Participants = 40;
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.sf = new StringFormat();
            this.sf.Alignment = StringAlignment.Center;
            // Centers each participant number both ways inside its cell rectangle.
            this.sf.LineAlignment = StringAlignment.Center;

            this.MouseDown += BuzzInGrid_MouseDown;
            this.MouseUp += BuzzInGrid_MouseUp;
            this.MouseMove += BuzzInGrid_MouseMove;
        }

        /// <summary>
        /// Drags the form by placing its top-left corner at the screen cursor minus the press
        /// offset; when docked, the toolbar follows at its stored offset.
        /// </summary>
        void BuzzInGrid_MouseMove(object sender, MouseEventArgs e)
        { 
            if (this.isMouseDown)
            {
                Point NewPoint = new Point();
                NewPoint = this.PointToScreen(new Point(e.X, e.Y));

                NewPoint.Offset(this.mouseOffset.X * -1, this.mouseOffset.Y * -1);
                this.Location = NewPoint;

                if (this.dockMode != GridDockMode.None && this.DockParent != null)
                {
                    // The grid location just assigned plus the toolbar offset gives the toolbar's
                    // new location, so both windows keep their relative position.
                    NewPoint.Offset(mouseParentOffset.X, mouseParentOffset.Y);
                    this.DockParent.Location = NewPoint;
                }
            }
        }

        /// <summary>
        /// Ends a drag on left-button release; the repaint runs for any button.
        /// </summary>
        private void BuzzInGrid_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.isMouseDown = false;
            }

            this.Invalidate();
        }

        private void BuzzInGrid_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.mouseOffset = new Point(e.X, e.Y);
                // The toolbar offset is captured only when a toolbar is attached; otherwise the
                // previous value stays but is not used for moving.
                if (DockParent != null)
                    mouseParentOffset = new Point(DockParent.Location.X - this.Location.X, DockParent.Location.Y - this.Location.Y);
                this.isMouseDown = true;
            }
        }

        /// <summary>
        /// Updates a known participant's state and repaints, or adds an unknown number as a new
        /// cell and resizes the form; does nothing when the dictionary has not been created.
        /// </summary>
        public void SetParticipantState(int remoteID, CellState state)
        {
            if (this.participants != null)
            {
                bool containsKey = false;
                lock (this.participants)
                {
                    containsKey = this.participants.ContainsKey(remoteID);
                }

                // The key check and the write use two separate lock sections, so the dictionary is
                // not held between them.
                if (containsKey)
                {
                    lock (this.participants)
                    {
                        this.participants[remoteID] = state;
                    }
                }
                else
                {
                    this.SuspendLayout();

                    lock (this.participants)
                    {
                        this.participants.Add(remoteID, state);
                    }
                    this.ResumeLayout();
                    // UpdateSize already invalidates, so this branch returns without the repaint
                    // below.
                    UpdateSize();
                    return;
                }

                this.Invalidate();
            }
        }

        /// <summary>
        /// Returns None both for an unknown number and for a participant stored as None, so callers
        /// cannot tell the two apart.
        /// </summary>
        public CellState GetParticipantState(int remoteID)
        {
            if (this.participants != null)
            {
                lock (this.participants)
                {
                    if (this.participants.ContainsKey(remoteID))
                        return this.participants[remoteID];
                }
            }

            return CellState.None;
        }

        /// <summary>
        /// Turns every Answered cell back to Present and leaves None and Present cells unchanged;
        /// it relies on the dictionary having been created, as the constructor does.
        /// </summary>
        public void ClearAnswerState()
        {
            lock (this.participants)
            {
                for (int i = 0; i < this.participants.Count; i++)
                {
                    // ElementAt re-enumerates from the start on each step, so writing a value for
                    // an existing key never happens inside a live enumeration.
                    KeyValuePair<int, CellState> item = this.participants.ElementAt(i);

                    if (item.Value == CellState.Answered)
                        this.participants[item.Key] = CellState.Present;
                }
            }

            this.Invalidate();
        }

        /// <summary>
        /// Always fixes opacity at 0.6; any other mode sets full opacity here, and Automatic then
        /// lowers it only when the mouse leaves the form.
        /// </summary>
        public TransparencyMode TransparencyMode
        {
            set
            {
                this.transparencyMode = value;
                if (value == TransparencyMode.Always)
                    this.Opacity = transparency;
                else
                    this.Opacity = 1;
            }
        }

        /// <summary>
        /// Toolbar the grid docks against; when null, docking to Bottom or Right has no effect and
        /// Hide hides the form itself.
        /// </summary>
        public LorvatorToolbar DockParent
        {
            get;
            set;
        }

        public GridDockMode DockMode
        {
            get
            {
                return dockMode;
            }
            // The field is stored before the menu handler runs, so without a DockParent the Bottom
            // or Right mode is recorded even though the handler does not move the form.
            set
            {
                dockMode = value;
                
                if(dockMode == GridDockMode.Bottom)
                    dockToolStripMenuItem_Click(this.bottomToolStripMenuItem, null);
                else if (dockMode == GridDockMode.Right)
                    dockToolStripMenuItem_Click(this.rightToolStripMenuItem, null);
                else
                    dockToolStripMenuItem_Click(this.noneToolStripMenuItem, null);
            }
        }

        /// <summary>
        /// Resizes the participant set to numbers 1 to value; shrinking discards all entries and
        /// their states, while growing keeps existing entries and adds the missing higher numbers
        /// as None.
        /// </summary>
        public int Participants
        {
            set
            {
                if (participants == null || (participants != null && participants.Count > value))
                    participants = new Dictionary<int, CellState>();

                // Adding from Count+1 assumes the stored keys are exactly 1 to Count; with 40
                // entries and value 45 this adds keys 41 to 45.
                int count = participants.Count + 1;
                for (int i = count; i <= value; i++)
                {
                    participants.Add(i, CellState.None);
                }

                UpdateSize();
            }
        }

        #region Properties

        public int Columns
        {
            get 
            { 
                return this.columns;
            }
            set 
            {
                this.columns = value;

                this.toolStripMenuItem2.Checked = false;
                this.toolStripMenuItem3.Checked = false;
                this.toolStripMenuItem4.Checked = false;
                this.toolStripMenuItem5.Checked = false;
                this.toolStripMenuItem6.Checked = false;

                // Values other than the five menu choices leave every column item unchecked but
                // still drive the layout.
                switch (value)
                {
                    case 5:
                        this.toolStripMenuItem2.Checked = true;
                        break;
                    case 10:
                        this.toolStripMenuItem3.Checked = true;
                        break;
                    case 15:
                        this.toolStripMenuItem4.Checked = true;
                        break;
                    case 20:
                        this.toolStripMenuItem5.Checked = true;
                        break;
                    case 25:
                        this.toolStripMenuItem6.Checked = true;
                        break;
                }
                this.UpdateSize();
            }
        }

        /// <summary>
        /// Reads the size back from the menu checkmarks, which the setter and menu handler keep in
        /// step; with no item checked it reports Small.
        /// </summary>
        public GridSize CellSize
        {
            get
            {
                if (this.tinyToolStripMenuItem.Checked)
                    return GridSize.Tiny;
                else if (this.extraSmallToolStripMenuItem.Checked)
                    return GridSize.ExtraSmall;
                else if (this.smallToolStripMenuItem.Checked)
                    return GridSize.Small;
                else if (this.mediumToolStripMenuItem.Checked)
                    return GridSize.Medium;
                else if (this.largeToolStripMenuItem.Checked)
                    return GridSize.Large;
                else if (this.extraLargeToolStripMenuItem.Checked)
                    return GridSize.ExtraLarge;
                else
                    return GridSize.Small;
            }
            set
            {
                this.tinyToolStripMenuItem.Checked = false;
                this.extraSmallToolStripMenuItem.Checked = false;
                this.smallToolStripMenuItem.Checked = false;
                this.mediumToolStripMenuItem.Checked = false;
                this.largeToolStripMenuItem.Checked = false;
                this.extraLargeToolStripMenuItem.Checked = false;

                // Each size pairs a font size with a square cell edge in pixels; a value not
                // listed leaves both unchanged and no item checked.
                switch (value)
                {
                    case GridSize.Tiny:
                        this.fontSize = 6;
                        this.cellSize = 20;
                        this.tinyToolStripMenuItem.Checked = true;
                        break;
                    case GridSize.ExtraSmall:
                        this.fontSize = 8;
                        this.cellSize = 26;
                        this.extraSmallToolStripMenuItem.Checked = true;
                        break;
                    case GridSize.Small:
                        this.fontSize = 12;
                        this.cellSize = 35;
                        this.smallToolStripMenuItem.Checked = true;
                        break;
                    case GridSize.Medium:
                        this.fontSize = 16;
                        this.cellSize = 46;
                        this.mediumToolStripMenuItem.Checked = true;
                        break;
                    case GridSize.Large:
                        this.fontSize = 20;
                        this.cellSize = 58;
                        this.largeToolStripMenuItem.Checked = true;
                        break;
                    case GridSize.ExtraLarge:
                        this.fontSize = 24;
                        this.cellSize = 70;
                        this.extraLargeToolStripMenuItem.Checked = true;
                        break;


                }
                this.UpdateSize();
            }
        }

        public Color CellColor
        {
            get;
            set;
        }

        public Color CellColorSelected
        {
            get;
            set;
        }

        public Color CellTextColor
        {
            get;
            set;
        }

        public Color CellTextColorSelected
        {
            get;
            set;
        }

        #endregion Properties
        #region Paint Events

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            this.DrawGrid(e.Graphics);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
        }

        /// <summary>
        /// Sets corner curves from the dock side, then sizes the form to the grid; calls from
        /// another thread are sent to the UI thread through Invoke.
        /// </summary>
        private void UpdateSize()
        {
            if (this.InvokeRequired)
            {
                GenericVoid activePollingState = new GenericVoid(UpdateSize);
                this.Invoke(activePollingState);
            }
            else
            {
                if (this.DockParent != null)
                {
                    if (this.DockMode == GridDockMode.None)
                        this.CurveMode = CornerCurveMode.All;
                    else if (this.DockMode == GridDockMode.Right)
                    {
                        // When docked right, a grid taller than the toolbar extends below it, so
                        // its bottom-left corner is rounded as well.
                        if (this.Height > this.DockParent.Height)
                            this.CurveMode = CornerCurveMode.BottomRight_TopRight_BottomLeft;
                        else
                            this.CurveMode = CornerCurveMode.BottomRight_TopRight;
                    }
                    else if (this.DockMode == GridDockMode.Bottom)
                    {
                        // Docked at the bottom, the grid starts 40 pixels in from the toolbar's
                        // left edge, so it is compared with the toolbar width minus that inset to
                        // decide whether it sticks out past the right end.
                        if (this.Width > this.DockParent.Width - BuzzInGrid.dockOffset)
                            this.CurveMode = CornerCurveMode.BottomRight_TopRight_BottomLeft;
                        else
                            this.CurveMode = CornerCurveMode.BottomRight_BottomLeft;
                    }
                }
                
                // Fewer participants than columns shrinks the width to fit them; 7 participants
                // with 20 Small columns gives 10*2+7*35 = 265.
                if (participants != null && participants.Count < columns)
                    this.Width = BuzzInGrid.baseWidth * 2 + participants.Count * cellSize;
                else
                    this.Width = BuzzInGrid.baseWidth * 2 + (columns * cellSize);

                // With no participants the height falls back to 64 rows.
                int rows = 64;
                if (participants != null && participants.Count > 0)
                    rows = (int)Math.Ceiling(participants.Count / (float)columns);

                this.Height = BuzzInGrid.baseHeight * 2 + (rows * cellSize);
                this.Invalidate();
            }
        }

        /// <summary>
        /// Draws each participant as a square cell left to right, wrapping after the column count;
        /// Answered cells use the selected colors, Present cells show their number in the normal
        /// colors, and None cells are empty.
        /// </summary>
        public void DrawGrid(Graphics g)
        {
            int column = 0;
            int row = 0;

            Pen black = new Pen(Color.Black);
            Font font = new Font("Arial", fontSize, FontStyle.Bold);
            Brush brush = new SolidBrush(this.CellColor);
            Brush brushSelected = new SolidBrush(this.CellColorSelected);
            Brush textBrush = new SolidBrush(this.CellTextColor);
            Brush textBrushSelected = new SolidBrush(this.CellTextColorSelected);

            List<KeyValuePair<int, CellState>> list = null;
            // Copies the entries under the lock so drawing does not hold the dictionary while
            // other threads change states.
            lock (this.participants)
            {
                list = this.participants.ToList<KeyValuePair<int, CellState>>();

            }
            foreach (KeyValuePair<int, CellState> item in list)
            {
                // Cells start at the margin; with 20 columns and Small cells the 21st entry lands
                // at column 0, row 1, so x = 10 and y = 10+35 = 45.
                int x = column * cellSize + BuzzInGrid.baseWidth;
                int y = row * cellSize + BuzzInGrid.baseHeight;
                Rectangle bounds = new Rectangle(x, y, cellSize, cellSize);

                if ( item.Value == CellState.Answered)
                {
                    g.FillRectangle(brushSelected, bounds);
                    g.DrawString(item.Key.ToString(), font, textBrushSelected, bounds, sf);
                }
                else
                {
                    g.FillRectangle(brush, bounds);
                    if (item.Value == CellState.Present)
                        g.DrawString(item.Key.ToString(), font, textBrush, bounds, sf);
                }
                // Every cell gets a black outline whatever its state.
                g.DrawRectangle(black, bounds);

                column++;
                if (column >= this.columns)
                {
                    column = 0;
                    row++;
                }
            }
        }

        #endregion  Paint Events

        #region Menu

        /// <summary>
        /// Maps the clicked column item to its column count; the Columns setter updates checks and
        /// size.
        /// </summary>
        private void columnsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (sender == toolStripMenuItem2)
                Columns = 5;
            else if (sender == toolStripMenuItem3)
                Columns = 10;
            else if (sender == toolStripMenuItem4)
                Columns = 15;
            else if (sender == toolStripMenuItem5)
                Columns = 20;
            else if (sender == toolStripMenuItem6)
                Columns = 25;
        }

        /// <summary>
        /// Maps the clicked size item to a GridSize; the CellSize setter updates font, cell edge,
        /// checks and size.
        /// </summary>
        private void sizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (sender == this.tinyToolStripMenuItem)
            {
                this.CellSize = GridSize.Tiny;
            }
            else if (sender == this.extraSmallToolStripMenuItem)
            {
                this.CellSize = GridSize.ExtraSmall;
            }
            else if (sender == this.smallToolStripMenuItem)
            {
                this.CellSize = GridSize.Small;
            }
            else if (sender == this.mediumToolStripMenuItem)
            {
                this.CellSize = GridSize.Medium;
            }
            else if (sender == this.largeToolStripMenuItem)
            {
                this.CellSize = GridSize.Large;
            }
            else if (sender == this.extraLargeToolStripMenuItem)
            {
                this.CellSize = GridSize.ExtraLarge;
            }
        }

        /// <summary>
        /// Undocking always works; docking to Bottom or Right needs a DockParent and places the
        /// grid so it overlaps the toolbar edge by 3 pixels.
        /// </summary>
        private void dockToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (sender == this.noneToolStripMenuItem)
            {
                this.dockMode = GridDockMode.None;
                // Undocked, all corners are rounded because no edge touches the toolbar.
                this.CurveMode = CornerCurveMode.All;
                this.Invalidate();
                if(DockParent != null)
                    this.DockParent.UpdateDockState(GridDockMode.None);
                this.bottomToolStripMenuItem.Checked = false;
                this.rightToolStripMenuItem.Checked = false;
                if (!this.noneToolStripMenuItem.Checked)
                {
                    this.noneToolStripMenuItem.Checked = true;
                }
            }
            else if (this.DockParent != null)
            {
                Point parentLocation = this.DockParent.Location;
                int parentHeight = this.DockParent.Height;
                int parentWidth = this.DockParent.Width;

                if (sender == this.bottomToolStripMenuItem)
                {
                    this.dockMode = GridDockMode.Bottom;
                    // Below the toolbar: 40 pixels in from its left edge and 3 pixels up into its
                    // bottom edge.
                    this.Location = new Point(parentLocation.X + BuzzInGrid.dockOffset, parentLocation.Y + parentHeight - 3);
                    if(DockParent != null)
                        this.DockParent.UpdateDockState(GridDockMode.Bottom);
                    this.noneToolStripMenuItem.Checked = false;
                    this.rightToolStripMenuItem.Checked = false;
                    if (!this.bottomToolStripMenuItem.Checked)
                    {
                        this.bottomToolStripMenuItem.Checked = true;
                    }
                }
                else if (sender == this.rightToolStripMenuItem)
                {
                    this.dockMode = GridDockMode.Right;
                    // Right of the toolbar: top edges aligned and the grid 3 pixels into the
                    // toolbar's right edge.
                    this.Location = new Point(parentLocation.X + parentWidth - 3, parentLocation.Y);
                    if (DockParent != null)
                        this.DockParent.UpdateDockState(GridDockMode.Right);
                    this.noneToolStripMenuItem.Checked = false;
                    this.bottomToolStripMenuItem.Checked = false;
                    if (!this.rightToolStripMenuItem.Checked)
                    {
                        this.rightToolStripMenuItem.Checked = true;
                    }
                }

                this.UpdateSize();
            }
        }

        /// <summary>
        /// With a toolbar attached, hiding goes through the toolbar's GridVisible instead of hiding
        /// the form directly.
        /// </summary>
        private void hideToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.DockParent != null)
                this.DockParent.GridVisible(false);
            else
                this.Hide();
        }

        /// <summary>
        /// Re-applies right docking from the toolbar's current position and size; bottom docking is
        /// not re-applied here.
        /// </summary>
        public void ReDock()
        {
            if( this.dockMode == GridDockMode.Right)
                dockToolStripMenuItem_Click(this.rightToolStripMenuItem, null);
        }

        #endregion  Menu

        #region Transparency

        /// <summary>
        /// In Automatic mode the form becomes opaque while the mouse is over it.
        /// </summary>
        private void BuzzInGrid_MouseEnter(object sender, EventArgs e)
        {
            if (transparencyMode == TransparencyMode.Automatic)
                Opacity = 1;
        }

        private void BuzzInGrid_MouseLeave(object sender, EventArgs e)
        {
            if (transparencyMode == TransparencyMode.Automatic)
            {
                int left = this.Location.X;
                int right = left + this.Width;
                int top = this.Location.Y;
                int bottom = top + this.Height;

                // Compares the screen cursor with the form bounds, edges included; if the cursor
                // is still inside, the form stays opaque instead of fading.
                if (Control.MousePosition.X >= left &&
                    Control.MousePosition.X <= right &&
                    Control.MousePosition.Y >= top &&
                    Control.MousePosition.Y <= bottom)
                    Opacity = 1;
                else
                    Opacity = transparency;
            }
        }

        #endregion  Transparency

        /// <summary>
        /// None draws an empty cell, Present draws the number in normal colors, and Answered draws
        /// it in the selected colors.
        /// </summary>
        public enum CellState
        {
            None,
            Present,
            Answered
        }

        public enum GridSize
        {
            Tiny,
            ExtraSmall,
            Small,
            Medium,
            Large,
            ExtraLarge
        }

        public enum GridDockMode
        {
            None,
            Bottom,
            Right
        }

    }
}

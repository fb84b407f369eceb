/*
 * Shows a borderless, always-on-top form that starts covering the primary screen, with its
 * background image rescaled to that size, and lets the user resize it by dragging small picture
 * boxes at its edges and corners. Where a handle has a MouseDown handler, that handler stores in
 * offset the gap between the cursor and the edge being dragged. Each handle's MouseMove then
 * rebuilds Bounds from the screen cursor position and that offset, refusing any size not larger
 * than MinimumSize. Every accepted resize is also copied into restoreBounds, which the maximize
 * picture box uses to switch back from full-screen size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Lorvator.ActionPoint.Forms.PopUps
{
    public class WindowBlindForm : Form
    {
        /// <summary>
        /// Cursor-to-edge distance in screen pixels, written by the MouseDown handlers and read by
        /// the MouseMove handlers. The top, left and left-top handles have no MouseDown wired, so
        /// they read whatever value was last stored, which is (0,0) at start.
        /// </summary>
        private System.Drawing.Point offset;
        private System.Windows.Forms.PictureBox closeBox;
        private System.Windows.Forms.PictureBox MaximizeBox;
        private System.Windows.Forms.PictureBox topDragPt;
        private System.Windows.Forms.PictureBox rightDragPt;
        private System.Windows.Forms.PictureBox bottomDragPt;
        private System.Windows.Forms.PictureBox leftDragPt;
        private System.Windows.Forms.PictureBox leftTopDragPt;
        private System.Windows.Forms.PictureBox topRightDragPt;
        private System.Windows.Forms.PictureBox bottomRightDragPt;
        private System.Windows.Forms.PictureBox bottomLeftDragPt;
        /// <summary>
        /// Last size set by a drag, or the screen bounds set in the constructor. MaximizeBox_Click
        /// returns to it when the form already fills the screen, and skips it while it is
        /// Rectangle.Empty.
        /// </summary>
        private System.Drawing.Rectangle restoreBounds = System.Drawing.Rectangle.Empty;
        /// <summary>
        /// Dispose releases this container, but it stays null here because InitializeComponent
        /// never assigns it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        public WindowBlindForm()
        {
            // InitializeComponent must run first, because it loads the background image that the
            // lines below read and then dispose.
            InitializeComponent();
            this.Bounds = Screen.PrimaryScreen.Bounds;
            restoreBounds = this.Bounds;
            // Builds a bitmap sized to the screen, passing height before width. Layout None then
            // draws it at that size instead of stretching it, and the old image is disposed only
            // after the new copy exists.
            System.Drawing.Bitmap b = Interact.Design.Utility.ReSizeImage(this.Bounds.Height, this.Bounds.Width, this.BackgroundImage);
            this.BackgroundImageLayout = ImageLayout.None;
            this.BackgroundImage.Dispose();
            this.BackgroundImage = b;

            
        }

        private void closeBox_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void MaximizeBox_Click(object sender, EventArgs e)
        {
            // Any size other than the full primary screen jumps to full screen; at full screen the
            // form returns to restoreBounds. Because the constructor sets restoreBounds to the
            // screen, a click before any drag leaves the bounds unchanged.
            if (this.Bounds != Screen.PrimaryScreen.Bounds)
                this.Bounds = Screen.PrimaryScreen.Bounds;
            else if (restoreBounds != Rectangle.Empty )
                this.Bounds = restoreBounds;
            

        }

        private void closeBox_MouseDown(object sender, MouseEventArgs e)
        {
        }


        private void closeBox_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void MaximizeBox_MouseDown(object sender, MouseEventArgs e)
        {
            // Shows the pressed image while the button is held; MouseUp restores the normal one.
            MaximizeBox.Image = Properties.Resources.clearmax2Pressed;
        }

        private void MaximizeBox_MouseUp(object sender, MouseEventArgs e)
        {
            MaximizeBox.Image = Properties.Resources.clearmax2;
        }

        private void topDragPt_MouseMove(object sender, MouseEventArgs e)
        {
            // Uses screen coordinates from Control.MousePosition rather than e.Location, because
            // the handle moves with the form as it resizes, so its own coordinates would shift
            // under the cursor.
            if (e.Button == MouseButtons.Left)
            {
                System.Drawing.Rectangle rect = this.Bounds;
                int bottomLocation = rect.Y;
                // Moves the top edge to the cursor and grows the height by the same amount, so the
                // bottom stays put. For example, Y=100, Height=200, offset.Y=0 and the cursor at
                // 80 give Y=80, Height=220.
                rect.Y = (System.Windows.Forms.Control.MousePosition.Y - offset.Y);
                rect.Height += (bottomLocation - rect.Y);

                // Ignores heights not above MinimumSize.Height, and skips reassigning an unchanged
                // rectangle so small mouse jitters cause no extra layout.
                if (rect.Height > this.MinimumSize.Height && this.Bounds != rect)
                {
                    this.Bounds = rect;
                    restoreBounds = rect;
                }
            }
        }

        private void rightDragPt_MouseDown(object sender, MouseEventArgs e)
        {
            // Distance from the cursor to the right edge; for example, Right=300 with the cursor
            // at X=295 gives 5.
            offset.X = this.Right - System.Windows.Forms.Control.MousePosition.X;
        }

        private void rightDragPt_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                System.Drawing.Rectangle rect = this.Bounds;
                // Keeps that grip distance: with offset.X=5 and Right=300, moving the cursor to
                // 345 adds 345+5-300=50 to the width.
                rect.Width = rect.Width + (System.Windows.Forms.Control.MousePosition.X + offset.X - rect.Right);

                if (rect.Width > this.MinimumSize.Width && this.Bounds != rect)
                {
                    this.Bounds = rect;
                    restoreBounds = rect;
                }
            }
        }

        private void bottomDragPt_MouseDown(object sender, MouseEventArgs e)
        {
            offset.Y = this.Bottom - System.Windows.Forms.Control.MousePosition.Y;
        }

        private void bottomDragPt_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                System.Drawing.Rectangle rect = this.Bounds;
                // Works like the right edge on the vertical axis: the bottom follows the cursor
                // plus offset.Y while the top stays fixed.
                rect.Height = rect.Height + (System.Windows.Forms.Control.MousePosition.Y + offset.Y - rect.Bottom);
                if (rect.Height > this.MinimumSize.Height && this.Bounds != rect)
                {
                    this.Bounds = rect;
                    restoreBounds = rect;
                }
            }
        }

        private void leftDragPt_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {

                System.Drawing.Rectangle rect = this.Bounds;
                int right = rect.Right;

                // Places the left edge at cursor X minus offset.X and sets the width to the
                // distance from there to the fixed right edge.
                int newTop = System.Windows.Forms.Control.MousePosition.X - offset.X;
                int newHeight = right - newTop;
                // Compared with MinimumSize.Width; if the result is too narrow, nothing changes.
                if (newHeight > this.MinimumSize.Width)
                {
                    rect.X = newTop;
                    rect.Width = newHeight;
                    if (this.Bounds != rect)
                    {
                        this.Bounds = rect;
                        restoreBounds = rect;
                    }
                }
            }
        }

        private void leftTopDragPt_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                System.Drawing.Rectangle rect = this.Bounds;
                int right = rect.Right;

                // Checks the horizontal and vertical parts separately, so one axis can change
                // while the other is refused at its minimum.
                int newTop = System.Windows.Forms.Control.MousePosition.X - offset.X;
                int newHeight = right - newTop;
                if (newHeight > this.MinimumSize.Width)
                {
                    rect.X = newTop;
                    rect.Width = newHeight;
                }

                // Reads the bottom after the horizontal step, which does not alter it; the top
                // edge then moves while the bottom stays fixed.
                int bottom = rect.Bottom;

                newTop = System.Windows.Forms.Control.MousePosition.Y - offset.Y;
                newHeight = bottom - newTop;
                if (newHeight > this.MinimumSize.Height)
                {
                    rect.Y = newTop;
                    rect.Height = newHeight;
                }
                if (rect != this.Bounds)
                {
                    this.Bounds = rect;
                    restoreBounds = rect;
                }
            }
        }

        private void topRightDragPt_MouseDown(object sender, MouseEventArgs e)
        {
            offset.X = this.Right - System.Windows.Forms.Control.MousePosition.X;
            // Unlike the other handles, offset.Y here is the cursor minus the top edge, which is
            // why MouseMove subtracts it to get the new top.
            offset.Y = System.Windows.Forms.Control.MousePosition.Y - this.Top;
        }

        private void topRightDragPt_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                System.Drawing.Rectangle rect = this.Bounds;
                // The width grows from the fixed left edge to the cursor plus the grip distance
                // from the right edge.
                int newWidth = System.Windows.Forms.Control.MousePosition.X + offset.X - rect.X;
                if (newWidth > this.MinimumSize.Width)
                {
                    rect.Width = newWidth;
                }
                int bottom = rect.Bottom;

                int newTop = System.Windows.Forms.Control.MousePosition.Y - offset.Y;
                int newHeight = bottom - newTop;
                if (newHeight > this.MinimumSize.Height)
                {
                    rect.Y = newTop;
                    rect.Height = newHeight;
                }
                if (rect != this.Bounds)
                {
                    this.Bounds = rect;
                    restoreBounds = rect;
                }
            }
        }

        private void bottomRightDragPt_MouseDown(object sender, MouseEventArgs e)
        {
            offset.X = this.Right - System.Windows.Forms.Control.MousePosition.X;
            offset.Y = this.Bottom - System.Windows.Forms.Control.MousePosition.Y;
        }

        private void bottomRightDragPt_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                System.Drawing.Rectangle rect = this.Bounds;
                // The right and bottom edges both follow the cursor from a fixed top-left corner,
                // and each axis is kept only when it is above its minimum.
                int newWidth = System.Windows.Forms.Control.MousePosition.X + offset.X - rect.X;
                if (newWidth > this.MinimumSize.Width)
                {
                    rect.Width = newWidth;
                }
                int newHeight = System.Windows.Forms.Control.MousePosition.Y + offset.Y - rect.Top;
                if (newHeight > this.MinimumSize.Height)
                {
                    rect.Height = newHeight;
                }
                if (rect != this.Bounds)
                {
                    this.Bounds = rect;
                    restoreBounds = rect;
                }
            }
        }

        private void bottomLeftDragPt_MouseDown(object sender, MouseEventArgs e)
        {
            // Measures offset.X from the left edge here, matching the subtraction in MouseMove.
            offset.X = System.Windows.Forms.Control.MousePosition.X - this.Left;
            offset.Y = this.Bottom - System.Windows.Forms.Control.MousePosition.Y;
        }

        private void bottomLeftDragPt_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                System.Drawing.Rectangle rect = this.Bounds;
                int right = rect.Right;

                // The left edge follows the cursor with the right edge fixed, as with the left
                // handle, while the bottom follows cursor Y plus offset.Y from the fixed top.
                int newTop = System.Windows.Forms.Control.MousePosition.X - offset.X;
                int newHeight = right - newTop;
                if (newHeight > this.MinimumSize.Width)
                {
                    rect.X = newTop;
                    rect.Width = newHeight;
                }
                int newHeight2 = System.Windows.Forms.Control.MousePosition.Y + offset.Y - rect.Top;
                if (newHeight2 > this.MinimumSize.Height)
                {
                    rect.Height = newHeight2;
                }
                if (rect != this.Bounds)
                {
                    this.Bounds = rect;
                    restoreBounds = rect;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Releases components only when called through Dispose rather than a finalizer, then
            // lets the base form release its own controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout for a 304x224 borderless topmost form with ten transparent picture
        /// boxes: eight resize handles with sizing cursors, a close box, and a hidden maximize box.
        /// The constructor then replaces this size with the screen bounds, and MinimumSize 125x125
        /// is the limit every drag handler tests against.
        /// </summary>
        private void InitializeComponent()
        {
            this.closeBox = new System.Windows.Forms.PictureBox();
            this.MaximizeBox = new System.Windows.Forms.PictureBox();
            this.topDragPt = new System.Windows.Forms.PictureBox();
            this.rightDragPt = new System.Windows.Forms.PictureBox();
            this.bottomDragPt = new System.Windows.Forms.PictureBox();
            this.leftDragPt = new System.Windows.Forms.PictureBox();
            this.leftTopDragPt = new System.Windows.Forms.PictureBox();
            this.topRightDragPt = new System.Windows.Forms.PictureBox();
            this.bottomRightDragPt = new System.Windows.Forms.PictureBox();
            this.bottomLeftDragPt = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.closeBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MaximizeBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.topDragPt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rightDragPt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bottomDragPt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.leftDragPt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.leftTopDragPt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.topRightDragPt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bottomRightDragPt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bottomLeftDragPt)).BeginInit();
            this.SuspendLayout();
            // 
            // closeBox
            // 
            this.closeBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.closeBox.BackColor = System.Drawing.Color.Transparent;
            this.closeBox.Image = Properties.Resources.Closewhite2;
            this.closeBox.Location = new System.Drawing.Point(268, 2);
            this.closeBox.Name = "closeBox";
            this.closeBox.Size = new System.Drawing.Size(15, 15);
            this.closeBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.closeBox.TabIndex = 0;
            this.closeBox.TabStop = false;
            this.closeBox.Click += new System.EventHandler(this.closeBox_Click);
            this.closeBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.closeBox_MouseDown);
            this.closeBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.closeBox_MouseUp);
            // 
            // MaximizeBox
            // 
            this.MaximizeBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.MaximizeBox.BackColor = System.Drawing.Color.Transparent;
            this.MaximizeBox.Image = Properties.Resources.clearmax2;
            this.MaximizeBox.Location = new System.Drawing.Point(268, 23);
            this.MaximizeBox.Name = "MaximizeBox";
            this.MaximizeBox.Size = new System.Drawing.Size(15, 15);
            this.MaximizeBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.MaximizeBox.TabIndex = 1;
            this.MaximizeBox.TabStop = false;
            this.MaximizeBox.Visible = false;
            this.MaximizeBox.Click += new System.EventHandler(this.MaximizeBox_Click);
            this.MaximizeBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MaximizeBox_MouseDown);
            this.MaximizeBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MaximizeBox_MouseUp);
            // 
            // topDragPt
            // 
            this.topDragPt.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.topDragPt.BackColor = System.Drawing.Color.Transparent;
            this.topDragPt.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.topDragPt.Image = Properties.Resources.Dimple;
            this.topDragPt.Location = new System.Drawing.Point(141, 3);
            this.topDragPt.Name = "topDragPt";
            this.topDragPt.Size = new System.Drawing.Size(13, 12);
            this.topDragPt.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.topDragPt.TabIndex = 2;
            this.topDragPt.TabStop = false;
            this.topDragPt.MouseMove += new System.Windows.Forms.MouseEventHandler(this.topDragPt_MouseMove);
            // 
            // rightDragPt
            // 
            this.rightDragPt.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.rightDragPt.BackColor = System.Drawing.Color.Transparent;
            this.rightDragPt.Cursor = System.Windows.Forms.Cursors.SizeWE;
            this.rightDragPt.Image = Properties.Resources.Dimple;
            this.rightDragPt.Location = new System.Drawing.Point(289, 106);
            this.rightDragPt.Name = "rightDragPt";
            this.rightDragPt.Size = new System.Drawing.Size(13, 12);
            this.rightDragPt.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.rightDragPt.TabIndex = 3;
            this.rightDragPt.TabStop = false;
            this.rightDragPt.MouseMove += new System.Windows.Forms.MouseEventHandler(this.rightDragPt_MouseMove);
            this.rightDragPt.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rightDragPt_MouseDown);
            // 
            // bottomDragPt
            // 
            this.bottomDragPt.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.bottomDragPt.BackColor = System.Drawing.Color.Transparent;
            this.bottomDragPt.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.bottomDragPt.Image = Properties.Resources.Dimple;
            this.bottomDragPt.Location = new System.Drawing.Point(141, 202);
            this.bottomDragPt.Name = "bottomDragPt";
            this.bottomDragPt.Size = new System.Drawing.Size(13, 12);
            this.bottomDragPt.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.bottomDragPt.TabIndex = 4;
            this.bottomDragPt.TabStop = false;
            this.bottomDragPt.MouseMove += new System.Windows.Forms.MouseEventHandler(this.bottomDragPt_MouseMove);
            this.bottomDragPt.MouseDown += new System.Windows.Forms.MouseEventHandler(this.bottomDragPt_MouseDown);
            // 
            // leftDragPt
            // 
            this.leftDragPt.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.leftDragPt.BackColor = System.Drawing.Color.Transparent;
            this.leftDragPt.Cursor = System.Windows.Forms.Cursors.SizeWE;
            this.leftDragPt.Image = Properties.Resources.Dimple;
            this.leftDragPt.Location = new System.Drawing.Point(3, 106);
            this.leftDragPt.Name = "leftDragPt";
            this.leftDragPt.Size = new System.Drawing.Size(13, 12);
            this.leftDragPt.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.leftDragPt.TabIndex = 5;
            this.leftDragPt.TabStop = false;
            this.leftDragPt.MouseMove += new System.Windows.Forms.MouseEventHandler(this.leftDragPt_MouseMove);
            // 
            // leftTopDragPt
            // 
            this.leftTopDragPt.BackColor = System.Drawing.Color.Transparent;
            this.leftTopDragPt.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
            this.leftTopDragPt.Image = Properties.Resources.Dimple;
            this.leftTopDragPt.Location = new System.Drawing.Point(3, 3);
            this.leftTopDragPt.Name = "leftTopDragPt";
            this.leftTopDragPt.Size = new System.Drawing.Size(13, 12);
            this.leftTopDragPt.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.leftTopDragPt.TabIndex = 6;
            this.leftTopDragPt.TabStop = false;
            this.leftTopDragPt.MouseMove += new System.Windows.Forms.MouseEventHandler(this.leftTopDragPt_MouseMove);
            // 
            // topRightDragPt
            // 
            this.topRightDragPt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.topRightDragPt.BackColor = System.Drawing.Color.Transparent;
            this.topRightDragPt.Cursor = System.Windows.Forms.Cursors.SizeNESW;
            this.topRightDragPt.Image = Properties.Resources.Dimple;
            this.topRightDragPt.Location = new System.Drawing.Point(289, 3);
            this.topRightDragPt.Name = "topRightDragPt";
            this.topRightDragPt.Size = new System.Drawing.Size(13, 12);
            this.topRightDragPt.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.topRightDragPt.TabIndex = 7;
            this.topRightDragPt.TabStop = false;
            this.topRightDragPt.MouseMove += new System.Windows.Forms.MouseEventHandler(this.topRightDragPt_MouseMove);
            this.topRightDragPt.MouseDown += new System.Windows.Forms.MouseEventHandler(this.topRightDragPt_MouseDown);
            // 
            // bottomRightDragPt
            // 
            this.bottomRightDragPt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bottomRightDragPt.BackColor = System.Drawing.Color.Transparent;
            this.bottomRightDragPt.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
            this.bottomRightDragPt.Image = Properties.Resources.Dimple;
            this.bottomRightDragPt.Location = new System.Drawing.Point(289, 202);
            this.bottomRightDragPt.Name = "bottomRightDragPt";
            this.bottomRightDragPt.Size = new System.Drawing.Size(13, 12);
            this.bottomRightDragPt.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.bottomRightDragPt.TabIndex = 8;
            this.bottomRightDragPt.TabStop = false;
            this.bottomRightDragPt.MouseMove += new System.Windows.Forms.MouseEventHandler(this.bottomRightDragPt_MouseMove);
            this.bottomRightDragPt.MouseDown += new System.Windows.Forms.MouseEventHandler(this.bottomRightDragPt_MouseDown);
            // 
            // bottomLeftDragPt
            // 
            this.bottomLeftDragPt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bottomLeftDragPt.BackColor = System.Drawing.Color.Transparent;
            this.bottomLeftDragPt.Cursor = System.Windows.Forms.Cursors.SizeNESW;
            this.bottomLeftDragPt.Image = Properties.Resources.Dimple;
            this.bottomLeftDragPt.Location = new System.Drawing.Point(3, 202);
            this.bottomLeftDragPt.Name = "bottomLeftDragPt";
            this.bottomLeftDragPt.Size = new System.Drawing.Size(13, 12);
            this.bottomLeftDragPt.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.bottomLeftDragPt.TabIndex = 9;
            this.bottomLeftDragPt.TabStop = false;
            this.bottomLeftDragPt.MouseMove += new System.Windows.Forms.MouseEventHandler(this.bottomLeftDragPt_MouseMove);
            this.bottomLeftDragPt.MouseDown += new System.Windows.Forms.MouseEventHandler(this.bottomLeftDragPt_MouseDown);
            // 
            // WindowBlindForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = Properties.Resources.LargeWindowShadeDark;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(304, 224);
            this.ControlBox = false;
            this.Controls.Add(this.bottomLeftDragPt);
            this.Controls.Add(this.bottomRightDragPt);
            this.Controls.Add(this.topRightDragPt);
            this.Controls.Add(this.leftTopDragPt);
            this.Controls.Add(this.leftDragPt);
            this.Controls.Add(this.bottomDragPt);
            this.Controls.Add(this.rightDragPt);
            this.Controls.Add(this.topDragPt);
            this.Controls.Add(this.MaximizeBox);
            this.Controls.Add(this.closeBox);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(125, 125);
            this.Name = "WindowBlindForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.closeBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MaximizeBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.topDragPt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rightDragPt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bottomDragPt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.leftDragPt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.leftTopDragPt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.topRightDragPt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bottomRightDragPt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bottomLeftDragPt)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }



    }
}

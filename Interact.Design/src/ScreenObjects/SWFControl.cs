/*
 * Wraps an embedded Flash player form as a media control. Init creates and stops the player and
 * forwards its mouse events. The URL setter reads the SWF header for the media size, loads the
 * movie stopped and prepares a poster. Playing shows the player as an owned window over the parent
 * form and tracks the parent's moves and resizes. When Repeat is off, it also starts a one second
 * timer that raises OnReachedEnd once the movie stops on its last position. Stopped, Paused and
 * Close stop playback to different degrees; Close also disposes the player and sets flash to null,
 * after which members that use flash without a check cannot be used.
 */
using FlashTools;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using f_in_box__lib;
using Interact.Design.ScreenObjects.Controls;

namespace Interact.Design.ScreenObjects
{
    public class SWFControl : MediaContainerControl
    {
        /// <summary>
        /// Created in Init here, built through a host in the configurable subclass, and set to null
        /// by RemoveFlashControl.
        /// </summary>
        protected f_in_box__form flash;
        /// <summary>
        /// Media size in pixels taken from the SWF header; stays Size.Empty until a movie is
        /// loaded.
        /// </summary>
        protected Size currentMediaSize = Size.Empty;
        protected Timer checkForEndTimer = new Timer();
        /// <summary>
        /// Time and area of the last mouse-up, used by flash_MouseUp to detect a double click.
        /// </summary>
        private Stopwatch dblClickSW = new Stopwatch();
        private Rectangle clickArea = Rectangle.Empty;
        private string flashScaleMode = "ExactFit";
        private bool allowFullScreen;
        private Control parentControl;
        private bool playTransparently;

        /// <summary>
        /// Init is virtual and runs from the constructor, so an override executes before any
        /// subclass constructor body.
        /// </summary>
        public SWFControl() : base()
        {
            this.InitializeComponent();
            this.Init();
        }

        public SWFControl(ScreenObject screenObject) : base(screenObject)
        {
            this.InitializeComponent();
            this.Init();
        }

        protected virtual void Init()
        {
            this.BackColor = System.Drawing.Color.CornflowerBlue;

            if (this.screenObject != null)
                this.playTransparently = ((ScreenObjectMedia)this.screenObject).PlayTransparently;
            // Stopped at once so that no movie plays before Playing is set.
            this.flash = new FInBoxForm();
            this.flash.Context = "90950957-1462-409f-9da3-12198a6dab0c";
            this.flash.FlashMethod_Stop();
            this.flash.OnFlashCall += new f_in_box__form.OnFlashCallEventHandler(this.flash_OnFlashCall);
            this.flash.OnFSCommand += new f_in_box__form.OnFSCommandEventHandler(this.flash_OnFSCommand);
            this.flash.OnProgress += new f_in_box__form.OnProgressEventHandler(this.flash_OnProgress);
            this.flash.OnReadyStateChange += new f_in_box__form.OnReadyStateChangeEventHandler(this.flash_OnReadyStateChange);
            this.flash.MouseDown += new MouseEventHandler(this.flash_MouseDown);
            this.flash.MouseUp += new MouseEventHandler(this.flash_MouseUp);
            this.flash.MouseDoubleClick += new MouseEventHandler(this.flash_MouseDoubleClick);
            this.flash.Dock = DockStyle.Fill;

            this.checkForEndTimer.Interval = 1000; //set to check every second for end
            this.checkForEndTimer.Tick += new EventHandler(this.checkForEndTimer_Tick);
        }

        /// <summary>
        /// Reads two numeric properties of the root timeline by index. The end is reported only
        /// when the player is not playing and the two values are equal. Playing starts this timer
        /// only when Repeat is off.
        /// </summary>
        protected void checkForEndTimer_Tick(object sender, EventArgs e)
        {
            double pos = this.flash.FlashMethod_TGetPropertyAsNumber("_level0", 4);
            double dur = this.flash.FlashMethod_TGetPropertyAsNumber("_level0", 5);
            if (!flash.FlashProperty_Playing && pos == dur)
            {
                this.OnReachedEnd();
            }
        }

        protected void flash_MouseDown(object sender, MouseEventArgs e)
        {
            this.OnMouseDown(e);
        }

        /// <summary>
        /// Raises the plain mouse-up, then synthesizes a double click: if the previous mouse-up was
        /// less than DoubleClickTime ago and inside the area saved around it, OnMouseDown runs
        /// again with a click count of 2.
        /// </summary>
        protected void flash_MouseUp(object sender, MouseEventArgs e)
        {
            this.OnMouseUp(e);

            //start double click timer
            if (this.dblClickSW.IsRunning)
            {
                //check the time elapsed.
                long time = dblClickSW.ElapsedMilliseconds;
                if (time < SystemInformation.DoubleClickTime && this.clickArea.Contains(new Point(e.X, e.Y)))
                {
                    this.OnMouseDown(new MouseEventArgs(e.Button, 2, e.X, e.Y, e.Delta));
                }
            }
            // The area is DoubleClickSize centred on this release: with a 4 by 4 size and a
            // release at (100, 50) it spans x 98 to 101 and y 48 to 51. The stopwatch restarts on
            // every release, so a quick third release also counts as a double click.
            this.clickArea = new Rectangle(e.X - SystemInformation.DoubleClickSize.Width / 2, e.Y - SystemInformation.DoubleClickSize.Height / 2, SystemInformation.DoubleClickSize.Width, SystemInformation.DoubleClickSize.Height);
            this.dblClickSW.Reset();
            this.dblClickSW.Start();

        }

        protected void flash_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.OnMouseDoubleClick(e);
        }

        /// <summary>
        /// These four player callbacks are attached in Init but do nothing with their events.
        /// </summary>
        protected void flash_OnReadyStateChange(Object sender, f_in_box__form.ReadyState state)
        {
        }

        protected void flash_OnProgress(Object sender, int percentDone)
        {
        }

        protected void flash_OnFSCommand(object sender, string command, string args)
        {
        }

        protected void flash_OnFlashCall(object sender, string request)
        {
        }

        public override Control ControlledPlayer
        {
            get
            {
                return this.flash;
            }
        }

        /// <summary>
        /// The setter writes to the player only when the value changes.
        /// </summary>
        public override bool Repeat
        {
            get
            {
                return this.flash.FlashProperty_Loop;
            }
            set
            {
                if (this.flash.FlashProperty_Loop != value)
                    this.flash.FlashProperty_Loop = value;
            }
        }

        /// <summary>
        /// Returns without change when flash is null. Otherwise it disposes the old poster and
        /// sizes the player to this control's client area in screen coordinates, keeping the
        /// player's location when it is visible. It then sets the window mode from
        /// playTransparently and captures the player image as the new poster.
        /// </summary>
        public override void LoadPosterImage()
        {
            if (flash == null)
                return;

            if (m_imgPoster != null)
                m_imgPoster.Dispose();

            if (flash.Visible)
            {
                flash.Bounds = new Rectangle(flash.Bounds.Location, this.RectangleToScreen(this.ClientRectangle).Size);
            }
            else
                flash.Bounds = this.RectangleToScreen(this.ClientRectangle);
            if (!this.playTransparently)
                flash.FlashProperty_WMode = "Opaque";
            else
                flash.FlashProperty_WMode = "Transparent";
            m_imgPoster = flash.GetBitmap();
        }

        public override Size ActualMediaSize
        {
            get { return this.currentMediaSize; }
        }

        /// <summary>
        /// Stops the end timer, then removes the player on the UI thread, going through Invoke when
        /// called from another thread. The KeepPlaying flag of a configurable screen object is
        /// cleared only when a player existed.
        /// </summary>
        public override void Close()
        {

            this.checkForEndTimer.Stop();
            if (flash != null)
            {
                if (!InvokeRequired)
                {
                    RemoveFlashControl();
                }
                else
                {
                    System.Windows.Forms.MethodInvoker d = null;
                    if (d == null)
                        d = new System.Windows.Forms.MethodInvoker(() => {
                            RemoveFlashControl();
                        });
                    this.Invoke(d);
                }
                if (this.screenObject is ScreenObjectConfigurableFlashObject)
                    ((ScreenObjectConfigurableFlashObject)this.screenObject).KeepPlaying = false;
            }
        }

        /// <summary>
        /// Stops, hides and unloads the movie before removing and disposing the form, leaving flash
        /// null.
        /// </summary>
        private void RemoveFlashControl()
        {
            this.flash.FlashMethod_Stop();
            this.flash.FlashMethod_StopPlay();
            this.flash.Hide();
            this.flash.FlashMethod_LoadMovie(0, "");
            this.flash.FlashProperty_Movie = "";
            this.Controls.Remove(this.flash);
            this.flash.Dispose();
            this.flash = null;
        }

        public override bool FullScreenMode
        {
            get
            {
                return this.allowFullScreen;
            }
            set
            {
                this.allowFullScreen = value;
            }
        }

        public Control ParentControl
        {
            get
            {
                return this.parentControl;
            }
            set
            {
                this.parentControl = value;
            }
        }

        public bool PlayTransparently
        {
            get
            {
                return this.playTransparently;
            }
            set
            {
                this.playTransparently = value;
            }
        }

        public override bool Playing
        {
            get
            {
                return this.flash.FlashProperty_Playing;
            }
            // A visible player that is asked to play, or one with no owner, only has its Playing
            // property set. Otherwise the player becomes an owned window of the parent form. When
            // playing, it covers the whole screen in full screen mode, or else this control's
            // parent mapped to screen coordinates. parentControl must be set for this path.
            set
            {
            
                if (flash.Visible && (value || this.flash.Owner == null))
                {
                    this.flash.FlashProperty_Playing = value;
                    return;
                }
                //fullscreen stuff
                this.flash.Owner = this.parentControl.FindForm();
                                
                if (this.FullScreenMode && value != false)
                {
                    this.flash.Bounds = Screen.FromControl(this.parentControl).Bounds;
                }
                else if (value)
                {
                    Rectangle bounds = this.parentControl.RectangleToScreen(this.Parent.Bounds);
                    flash.Bounds = bounds;
                }
                
                // Removing the handlers before adding them keeps exactly one subscription however
                // often Playing is set.
                this.parentControl.LocationChanged -= new EventHandler(this.parentControl_BoundsChanged); 
                this.parentControl.SizeChanged -= new EventHandler(this.parentControl_BoundsChanged);
                this.parentControl.LocationChanged += new EventHandler(this.parentControl_BoundsChanged);
                this.parentControl.SizeChanged += new EventHandler(this.parentControl_BoundsChanged);
                
                
                if (!this.playTransparently)
                    this.flash.FlashProperty_WMode = "Opaque";
                else
                    this.flash.FlashProperty_WMode = "Transparent";
                this.flash.FlashProperty_Playing = value;
                // The end timer runs only while playing with Repeat off; stopping also stops the
                // timer and hides the player.
                if (value)
                {
                    //set this to check the position every second in case loop is off
                    if (!this.Repeat)
                        checkForEndTimer.Start();
                    flash.Show();
                    flash.BringToFront();
                }
                else
                {
                    this.checkForEndTimer.Stop();
                    flash.Hide();
                }
            }
        }

        /// <summary>
        /// Keeps the owned player window over the screen object when the parent moves or resizes,
        /// by mapping DeviceBounds to screen coordinates through parentControl.
        /// </summary>
        private void parentControl_BoundsChanged(object sender, EventArgs e)
        {
            if (this.screenObject == null || flash == null)
                return;
            Rectangle oldBounds = this.screenObject.DeviceBounds;
            Rectangle newBounds = this.parentControl.RectangleToScreen(oldBounds);
            flash.Bounds = newBounds;
        }

        /// <summary>
        /// Reads the inverse of the player's IsPlaying. The setter stops or plays only when the
        /// requested state differs, so repeated calls change nothing.
        /// </summary>
        public override bool Paused
        {
            get
            {
                return !this.flash.FlashMethod_IsPlaying();
            }
            set
            {
                if (this.flash.FlashMethod_IsPlaying() && value)
                {
                    this.flash.FlashMethod_Stop();
                }
                else if (!this.flash.FlashMethod_IsPlaying() && !value)
                {
                    this.flash.FlashMethod_Play();
                }
            }
        }

        /// <summary>
        /// Setting true unsubscribes the parent bounds handlers and stops both the movie and the
        /// end timer. Setting false goes through Playing = true.
        /// </summary>
        public override bool Stopped
        {
            get
            {
                return !this.flash.FlashProperty_Playing;
            }
            set
            {
                if (value)
                {
                    if (this.parentControl != null)
                    {
                        this.parentControl.LocationChanged -= new EventHandler(this.parentControl_BoundsChanged);
                        this.parentControl.SizeChanged -= new EventHandler(this.parentControl_BoundsChanged);
                    }
                    this.flash.FlashMethod_Stop();
                    this.flash.FlashMethod_StopPlay();
                    this.checkForEndTimer.Stop();
                }
                else
                {
                    this.Playing = true;
                }
            }
        }

        public override bool ControllerVisible
        {
            get
            {
                return this.flash.FlashProperty_Menu;
            }
            set
            {
                this.flash.FlashProperty_Menu = value;
            }
        }

        public virtual string FlashScaleMode
        {
            get
            {
                return this.flashScaleMode;
            }
            set
            {
                this.flashScaleMode = value;
            }
        }

        public override string URL
        {
            get
            {
                return this.flash.FlashProperty_Movie;
            }
            // Only a changed path to an existing file is loaded; any other value is ignored. The
            // header gives the media size, and the scale mode is applied before the movie is
            // loaded into level 0. The movie is then stopped, so it waits for Playing.
            set
            {
                if (this.flash.FlashProperty_Movie != value && File.Exists(value))
                {
                    if (value.Length > 0)
                    {
                        SWFFile file = new SWFFile();
                        file.ReadHeader(value);
                        this.currentMediaSize = new Size(file.FrameWidth / 20, file.FrameHeight / 20);
                        file.Close();
                    }
                    this.flash.FlashProperty_Scale = this.flashScaleMode;
                    // With NoScale the player is sized to the workspace container rather than to
                    // the media.
                    if (this.flashScaleMode == "NoScale")
                    { 
                        this.SetFlashSize();
                    }
                    this.flash.FlashMethod_LoadMovie(0, value);
                    this.flash.FlashMethod_Stop();
                    this.flash.CreateControl();
                    // The control takes the media size, keeping the player's location only when
                    // the player is visible.
                    if (this.flash.Visible)
                        this.Bounds = new Rectangle(this.flash.Bounds.Location, this.currentMediaSize);
                    else
                        this.Bounds = new Rectangle(new Point(0, 0), this.currentMediaSize);
                    // A PosterHint replaces the captured poster once and is then cleared.
                    if (this.PosterHint == null)
                        this.LoadPosterImage();
                    else
                    {
                        this.Poster = this.PosterHint;
                        this.PosterHint = null;
                    }
                }
            }
        }

        /// <summary>
        /// Leaves the player size unchanged when the screen object, its workspace or the container
        /// is missing.
        /// </summary>
        protected void SetFlashSize()
        {
            if (this.screenObject != null && this.screenObject.DocumentWorkspace != null && this.screenObject.DocumentWorkspace.ScreenObjectsContainer != null)
            {
                flash.Width = this.screenObject.DocumentWorkspace.ScreenObjectsContainer.Width;
                flash.Height = this.screenObject.DocumentWorkspace.ScreenObjectsContainer.Height;
            }
        }

        public void Rewind()
        {
            this.flash.FlashMethod_Rewind();
        }

        #region Component Designer generated code
        private bool m_disposed = false;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// m_disposed makes repeated calls do nothing, and base.Dispose runs in finally even if
        /// disposing components or flash throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                try
                {
                    if (disposing && components != null)
                    {
                        components.Dispose();
                    }
                    if (disposing && flash != null)
                    {
                        flash.Dispose();
                    }
                    m_disposed = true;
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SWFControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SWFControl";
            this.ResumeLayout(false);

        }
        #endregion
    }
}

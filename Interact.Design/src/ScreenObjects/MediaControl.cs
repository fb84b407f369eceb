/*
 * Hosts one media player control, chosen by the file extension of the assigned URL, inside a
 * screen object and docks it to fill this control. The URL setter is the central path: it keeps
 * the current container when the extension maps to the same player type, otherwise it builds a new
 * container, hooks its events, docks it and disposes the old one. Playback, controller,
 * full-screen and repeat properties forward to that container, often guarded so that failures are
 * swallowed. End-of-media and mouse events from the container are re-raised from this control, and
 * Close and Dispose unhook the container before releasing it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using Lorvator.Utility;
using System.Xml.Serialization;
using System.Drawing.Design;

namespace Interact.Design.ScreenObjects
{
    public class MediaControl : ScreenObjectControlBase
    {
        #region Public Events

        /// <summary>
        /// Raised when the hosted container reports the end of its media; the sender passed is the
        /// owning screen object, not this control.
        /// </summary>
        public event EventHandler ReachedEnd;

        #endregion

        #region Private Data

        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Null until a URL is first assigned; many properties dereference it directly, so they
        /// require a URL to have been set.
        /// </summary>
        private MediaContainerControl mediaContainerControl;
        private string changeMedia;
        private bool visibleInPresentation = true;
        private bool m_disposed = false;
        /// <summary>
        /// Autoplay settings object, created per instance and replaceable through the AutoPlay
        /// property.
        /// </summary>
        private AutoPlay autoplay = new AutoPlay();
        private bool show;
        private bool play;
        /// <summary>
        /// Poster image waiting for the next URL assignment, which hands it to the container and
        /// then clears it.
        /// </summary>
        private Bitmap posterHint;
        /// <summary>
        /// Passed to SWF and configurable Flash containers only when they are created, so changing
        /// FlashScaleMode later does not reach a container that already exists.
        /// </summary>
        private string flashScaleMode = "ExactFit";
        /// <summary>
        /// Static flags shared by every instance, so each missing-player message box appears at
        /// most once per process.
        /// </summary>
        private static bool inFormedOfMissingQT;
        private static bool inFormedOfMissingFlashPlayer;
        #endregion

        #region Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="MediaControl"/> class.
        /// </summary>
        public MediaControl()
        {
            InitializeComponent ();
        }
        #endregion

        #region Properties

        [System.ComponentModel.Category("Properties")]
        [System.ComponentModel.Browsable (false)]
        /// <summary>
        /// Gets the media container.
        /// </summary>
        /// <value>The media container.</value>
        public MediaContainerControl MediaContainer
        {
            get
            {
                return this.mediaContainerControl;
            }
        }

        [System.ComponentModel.Category("Properties")]
        /// <summary>
        /// Gets or sets a value indicating whether [full screen mode].
        /// </summary>
        /// <value><c>true</c> if [full screen mode]; otherwise, <c>false</c>.</value>
        public bool FullScreenMode
        {
            get
            {
                // Reads the container directly, so it requires a container to exist.
                if (!mediaContainerControl.FullScreenMode)
                {
                    return false;
                }
                return true;
            }
            set
            {
                // Exceptions from the container are written to the trace output and not passed on
                // to the caller.
                try
                {
                    mediaContainerControl.FullScreenMode = value;
                    this.show = value;
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e.ToString());
                }


            }
        }

        [System.ComponentModel.Category("Properties")]
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="MediaControl"/> is playing.
        /// </summary>
        /// <value><c>true</c> if playing; otherwise, <c>false</c>.</value>
        public bool Playing
        {
            get
            {
                if (this.mediaContainerControl == null)
                {
                    return false;
                }
                else
                {
                    return this.mediaContainerControl.Playing;
                }
            }
            // Only two transitions act. Setting true on a player that is not playing starts it,
            // and setting false on one that is playing and not paused pauses it rather than
            // stopping it. Any other combination does nothing, and exceptions, including a missing
            // container, are swallowed.
            set
            {
                try
                {
                    if (!this.mediaContainerControl.Playing)
                    {
                        if (value)
                        {
                            this.mediaContainerControl.Playing = true;
                            this.play = value;
                            return;
                        }
                    }
                    if ((!this.mediaContainerControl.Paused) && (this.mediaContainerControl.Playing))
                    {
                        if (!value)
                        {
                            this.mediaContainerControl.Paused = true;
                            this.play = value;
                            return;
                        }
                    }
                }

                catch
                { }



            }
        }

        [System.ComponentModel.Browsable (false)]
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="MediaControl"/> is paused.
        /// </summary>
        /// <value><c>true</c> if paused; otherwise, <c>false</c>.</value>
        public bool Paused
        {
            get
            {
                return this.mediaContainerControl.Paused;
            }
            // Setting true pauses a player that is not paused. Setting false clears the pause only
            // when the player is paused and not playing, so a paused player that still reports
            // Playing stays paused. Errors are swallowed.
            set
            {
                try
                {
                    if (!this.mediaContainerControl.Paused)
                    {
                        if (value)
                        {
                            this.mediaContainerControl.Paused = true;
                            return;
                        }
                    }
                    if (this.mediaContainerControl.Paused)
                    {
                        if (!this.mediaContainerControl.Playing)
                        {
                            if (!value)
                            {
                                this.mediaContainerControl.Paused = false;
                                return;
                            }
                        }
                    }
                }

                catch
                { }



            }
        }

        [System.ComponentModel.Browsable (false)]
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="MediaControl"/> is stopped.
        /// </summary>
        /// <value><c>true</c> if stopped; otherwise, <c>false</c>.</value>
        public bool Stopped
        {
            get
            {
                return this.mediaContainerControl.Stopped;
            }
            // Passed straight to the container without a guard, so a missing container or a player
            // error reaches the caller.
            set
            {
                this.mediaContainerControl.Stopped = value;
            }
        }

        [System.ComponentModel.Category("Properties")]
        /// <summary>
        /// Gets or sets a value indicating whether [controller visible].
        /// </summary>
        /// <value><c>true</c> if [controller visible]; otherwise, <c>false</c>.</value>
        public bool ControllerVisible
        {
            get
            {
                return mediaContainerControl.ControllerVisible;
            }
            // Writes only when the value differs from the container's, and swallows any exception.
            set
            {
                try
                {
                    if (this.mediaContainerControl.ControllerVisible != value)
                    {
                        this.mediaContainerControl.ControllerVisible = value;
                        return;
                    }
                }
                catch { }
            }
        }

        [System.ComponentModel.Browsable (false)]
        /// <summary>
        /// Gets or sets the poster hint.
        /// </summary>
        /// <value>The poster hint.</value>
        public Bitmap PosterHint
        {
            get
            {
                return posterHint;
            }
            set
            {
                posterHint = value;
            }
        }

        /// <summary>
        /// Reads give an empty string when no container exists yet.
        /// </summary>
        [System.ComponentModel.Category("Properties")]
        [System.ComponentModel.ReadOnly(true)]
        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>The URL.</value>
        public string URL
        {
            get
            {
                if (this.mediaContainerControl != null)
                    return this.mediaContainerControl.URL;
                else
                    return ""; 
            }
            set
            {

                // The previous container is kept so it can be unhooked and disposed once a
                // replacement is docked, or released when creation fails.
                MediaContainerControl old_mc = this.mediaContainerControl; ;
                bool createdOne = false;

                // The extension is lowercased because the IsXxxExt checks compare
                // case-sensitively; the value must not be null.
                string newExt = Path.GetExtension(value).ToLower();
                string oldExt = "";
                if (this.mediaContainerControl != null)
                    oldExt = Path.GetExtension(this.mediaContainerControl.URL).ToLower();

                // Containers are compared by the player type each extension maps to. Going from
                // .mp3 to .wmv keeps the Windows Media container and only swaps the URL, while
                // going from .mp3 to .swf builds a new SWFControl.
                if (this.mediaContainerControl == null ||
                    MediaContainerControlForExt(oldExt) != MediaContainerControlForExt(newExt))
                {
                    createdOne = true;
                    this.mediaContainerControl = null;
                    // Creation of the Windows Media container is not wrapped in a try, so an
                    // exception there propagates out of the setter; the other three player types
                    // trace the exception and leave the field null.
                    if (IsWMPExt(newExt))
                    {
                        // Create the proper WindowsMediaPlayer  control
                        this.mediaContainerControl = new WMPControl(this.screenObject);
                    } 
                    else if (newExt == ".swf")
                    {
                        
                        try
                        {
                            
                            this.mediaContainerControl = new SWFControl (this.screenObject);
                            (this.mediaContainerControl as SWFControl).FlashScaleMode = flashScaleMode;

                        }
                        catch (Exception e)
                        {
                            System.Diagnostics.Trace.WriteLine(e.ToString());
                        }
                    }
                    else if (newExt == ".qdo")
                    {
                        try
                        {
                            this.mediaContainerControl = new ConfigurableFlashOjectControl(this.screenObject);
                            (this.mediaContainerControl as ConfigurableFlashOjectControl).FlashScaleMode = flashScaleMode;
                        }
                        catch (Exception e)
                        {
                            System.Diagnostics.Trace.WriteLine(e.ToString());
                        }
                    }
                    else
                    {
                        try
                        {
                            this.mediaContainerControl = new QTControl(this.screenObject);
                        }
                        catch (Exception e)
                        {
                            System.Diagnostics.Trace.WriteLine(e.ToString());
                        }
                    }

                    // All four handlers are attached to a new container only; a reused container
                    // keeps the handlers it already has.
                    if (this.mediaContainerControl != null)
                    {
                        this.mediaContainerControl.ReachedEnd +=new EventHandler(mediaContainerControl_ReachedEnd);
                        this.mediaContainerControl.MouseDown += new MouseEventHandler(mediaContainerControl_MouseDown);
                        this.mediaContainerControl.MouseUp += new MouseEventHandler(mediaContainerControl_MouseUp);
                        this.mediaContainerControl.MouseDoubleClick += new MouseEventHandler(mediaContainerControl_MouseDoubleClick);
                    }
                    else
                    {
                        // When the constructor threw, the field is null and the previous player,
                        // if any, is not given the new URL but released. createdOne is cleared here
                        // so the null container is not docked.
                        createdOne = false;
                        if (old_mc != null)
                        {
                            old_mc.ReachedEnd -= new EventHandler(mediaContainerControl_ReachedEnd);
                            old_mc.MouseDown -= new MouseEventHandler(mediaContainerControl_MouseDown);
                            old_mc.MouseUp -= new MouseEventHandler(mediaContainerControl_MouseUp);
                            old_mc.Dispose();
                        }

                        // The message depends on the extension, and each static flag is set after
                        // the first message, so later failures of the same kind stay silent.
                        if (IsQTExt(newExt))
                        {


                            if (!inFormedOfMissingQT)
                            {
                                MessageBox.Show("Couuld not load QuickTime movie '" + value + "'. Make sure you have installed QuickTime.");
                                inFormedOfMissingQT = true;
                            }
                        }
                        else if (newExt == ".swf" || newExt == ".qdo")
                        {
                            if (!inFormedOfMissingFlashPlayer)
                            {
                                MessageBox.Show("Couuld not load Flash movie '" + value + "'. Make sure you have installed FlashPlayer.");
                                inFormedOfMissingFlashPlayer = true;
                            }

                        }
                    }
                }

                if (this.mediaContainerControl != null)
                {
                    // Forces the hosted player control to be created before PosterHint and URL are
                    // handed to the container.
                    if (this.mediaContainerControl.ControlledPlayer != null)
                    {
                        this.mediaContainerControl.ControlledPlayer.CreateControl();
                    }
                    this.mediaContainerControl.PosterHint = this.posterHint;
                    this.mediaContainerControl.URL = value;
                    // Cleared after handover so a poster hint applies to a single URL assignment.
                    this.posterHint = null;
                }


                // The new container is docked and added before the old one is disposed, so the
                // control always holds a player while the swap happens.
                if (createdOne)
                {
                    this.mediaContainerControl.Dock = DockStyle.Fill;
                    this.Controls.Add(this.mediaContainerControl);
                    if (old_mc != null)
                    {
                        old_mc.ReachedEnd -= new EventHandler(mediaContainerControl_ReachedEnd);
                        old_mc.MouseDown -= new MouseEventHandler(mediaContainerControl_MouseDown);
                        old_mc.MouseUp -= new MouseEventHandler(mediaContainerControl_MouseUp);
                        old_mc.Dispose();

                    }
                }

            }

        }


        public static bool IsQTExt(string ext)
        {
            // Matches only lowercase extensions that include the leading dot.
            return ext == ".mov" || ext == ".movie";
        }

        public static bool IsSWFExt(string ext)
        {
            return ext == ".swf";
        }

        public static bool IsWMPExt(string ext)
        {
            // Windows Media is the fallback: any extension that is not SWF, QuickTime or .qdo,
            // including an empty one, maps here.
            return !IsSWFExt(ext) && !IsQTExt(ext) && (ext != ".qdo");
        }

        /// <summary>
        /// Gives the same type choice as the creation branches in the URL setter, so equal types
        /// mean the existing container can be reused.
        /// </summary>
        private Type MediaContainerControlForExt(string ext)
        {
            if (IsSWFExt(ext))
            {
                return typeof(SWFControl);
            }
            else if (IsQTExt(ext))
            {
                return typeof(QTControl);
            }

            else if (ext == ".qdo")
            {
                return typeof(ConfigurableFlashOjectControl);
            }
            else
            {
                return typeof(WMPControl);
            }
        }
        
        /// <summary>
        /// Property-grid editor for ChangeMedia that opens a file dialog limited to the listed
        /// media extensions.
        /// </summary>
        private class Filter : System.Windows.Forms.Design.FileNameEditor
        {
            protected override void InitializeDialog(OpenFileDialog openFileDialog)
            {
                base.InitializeDialog(openFileDialog);
                openFileDialog.Filter = "All Media Files(*.mp3; *.mpg; *.mpeg; *.avi; *.wav; *.aiff; *.wmv; *.wma; *.mpa; *.mov; *.swf; *.dat)|*.mp3; *.mpg; *.mpeg; *.avi; *.wav; *.aiff; *.wmv; *.wma; *.mpa; *.mov; *.swf; *.dat";

            }
        }



        private void mediaContainerControl_ReachedEnd(object sender, EventArgs e)
        {
            // Copying the delegate to a local first keeps a handler that unsubscribes on another
            // thread from leaving a null delegate between the check and the call.
            EventHandler handler = ReachedEnd;
            if (handler != null)
            {
                handler(this.screenObject, EventArgs.Empty);
            }
        }
        
        private void mediaContainerControl_MouseDown (object sender, MouseEventArgs e)
        {
            this.OnMouseDown (e);
        }

        private void mediaContainerControl_MouseUp(object sender, MouseEventArgs e)
        {
            // The mouse-up is re-raised from this control first, then a right click also opens the
            // screen object's context menu.
            this.OnMouseUp(e);
            if (e.Button == MouseButtons.Right)
            {
                // e refers to the mediacontainer window
                // we have to let the container show the context menu though
                Point pt = this.ScreenObject.DocumentWorkspace.DocumentView.surfaceBox.PointToClient(this.PointToScreen(new Point(e.X, e.Y)));
                pt = this.ScreenObject.DocumentWorkspace.DocumentView.ScaleFactor.UnscalePoint(pt);
                this.screenObject.ShowContextMenu(pt);
            }
        }
        
        private void mediaContainerControl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // propagate the double click
            this.OnMouseDoubleClick(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
        }
        #endregion

        #region Public Methods
        
        /// <summary>
        /// Unhooks the container, asks it to close, then disposes it and clears the field, so later
        /// reads of Poster or URL see no container.
        /// </summary>
        public void Close()
        {
            if (this.mediaContainerControl != null)
            {
                this.mediaContainerControl.ReachedEnd -=new EventHandler(mediaContainerControl_ReachedEnd);
                this.mediaContainerControl.MouseDown -= new MouseEventHandler(mediaContainerControl_MouseDown);
                this.mediaContainerControl.MouseUp -= new MouseEventHandler(mediaContainerControl_MouseUp);
                this.mediaContainerControl.Close();
                if (this.mediaContainerControl != null)
                {
                    this.mediaContainerControl.Dispose();
                }
                this.mediaContainerControl = null;
            }

            // Detaches this control from its parent even when no container existed.
            this.Parent = null;
        }

        /// <summary>
        /// These wrappers set the matching property, so they follow its transitions: Play on a
        /// player that is already playing does nothing.
        /// </summary>
        public void Play()
        {
            this.Playing = true;
        }

        public void Stop()
        {
            this.Stopped = true;
        }

        public void Pause()
        {
            this.Paused = true;
        }

        public void ShowController()
        {
            this.ControllerVisible = true;
        }

        public void HideController()
        {
            this.ControllerVisible = false;
        }

        public void ShowFullScreen()
        {
            this.FullScreenMode = true;
        }

        public void ShowNormalWindow()
        {
            this.FullScreenMode = false;
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MediaControl
            // 
            this.Name = "MediaControl";
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MediaControl_MouseUp);
            this.ResumeLayout(false);

        }

        #endregion

        [Browsable(false)]
        /// <summary>
        /// Gets the poster.
        /// </summary>
        /// <value>The poster.</value>
        public Bitmap Poster
        {
            // Returns null when no container exists, so this getter can be read before a URL is
            // set.
            get
            {
                if (mediaContainerControl == null)
                {
                    return null;
                }
                else
                {
                    return mediaContainerControl.Poster;
                }
            }
        }

        /// <summary>
        /// Only stores the chosen path; the property grid uses the Filter editor to pick it.
        /// </summary>
        [Editor (typeof(Filter), typeof(UITypeEditor))]
        [System.ComponentModel.Category("Select")]
        /// <summary>
        /// Gets or sets the change media.
        /// </summary>
        /// <value>The change media.</value>
        public string ChangeMedia
        {
            get
            {
                return changeMedia;
            }
            set
            {
                changeMedia = value;
            }
        }

        /// <summary>
        /// Plain stored flag; this control does not read it itself.
        /// </summary>
        [System.ComponentModel.Category("Properties")]
        [System.ComponentModel.Description ("If this is false, movie preview will not be visible in presentation.")]
        /// <summary>
        /// Gets or sets a value indicating whether [visible in presentation].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [visible in presentation]; otherwise, <c>false</c>.
        /// </value>
        public virtual bool VisibleInPresentation
        {
            get
            {
                return visibleInPresentation;
            }
            set
            {
                visibleInPresentation = value;
            }
        }

        [System.ComponentModel.Description ("Movie will repeat when played.")]
        [System.ComponentModel.Category("Properties")]
        /// <summary>
        /// Gets or sets a value indicating whether [repeat].
        /// </summary>
        /// <value><c>true</c> if [repeat]; otherwise, <c>false</c>.</value>
        public bool Repeat
        {
            // The getter needs a container; the setter stores the value locally, then forwards it
            // only when it differs from the container's value and swallows any error.
            get
            {
                return this.mediaContainerControl.Repeat;
            }
            set
            {
                repeat = value;
                try
                {
                    if (this.mediaContainerControl.Repeat != value)
                    {
                        this.mediaContainerControl.Repeat = value;
                        return;
                    }
                }
                catch { }
            }
        }
        private bool repeat;

        /// <summary>
        /// PlayOnClick, CloseOnFinish and Maximized are plain stored flags that this control does
        /// not read.
        /// </summary>
        [System.ComponentModel.Category("Properties")]
        [System.ComponentModel.Description("Movie will play when clicked in presentation.")]

        public bool PlayOnClick
        {
            get { return playOnClick; }
            set { playOnClick = value; }
        }
        private bool playOnClick;

        [System.ComponentModel.Description("Movie will stay open when finished.")]
        [System.ComponentModel.Category("Properties")]

        public bool CloseOnFinish
        {
            get { return closeOnFinish; }
            set { closeOnFinish = value; }
        }
        private bool closeOnFinish;

        [System.ComponentModel.Category("Properties")]
        [System.ComponentModel.Description("Movie play as large as possible while maintaining its aspect ratio.")]

        public bool Maximized
        {
            get { return maximized; }
            set { maximized = value; }
        }
        private bool maximized;

        [System.ComponentModel.Category("Properties")]
        [System.ComponentModel.Description("Movie participates in autoplay and the delay after the previous movie before it starts playing.")]

        public AutoPlay AutoPlay
        {
            get { return autoplay; }
            set { autoplay = value; }
        }

        /// <summary>
        /// Read directly from the container, so it requires one to exist.
        /// </summary>
        [System.ComponentModel.Browsable (false)]
        /// <summary>
        /// Gets the actual size of the media.
        /// </summary>
        /// <value>The actual size of the media.</value>
        public virtual Size ActualMediaSize
        {
            get
            {
                return mediaContainerControl.ActualMediaSize;
            }
        }



        /// <summary>
        /// Stored value that the URL setter passes to Flash-type containers at the moment they are
        /// created.
        /// </summary>
        public virtual string FlashScaleMode
        {
            get { return flashScaleMode; }
            set { flashScaleMode = value; }
        }


        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The m_disposed flag makes repeated calls do nothing, so the container is unhooked
            // and disposed at most once.
            if (!(this.m_disposed))
            {
                try
                {
                    if (disposing)
                    {
                        if (this.components != null)
                            this.components.Dispose();

                        if (this.mediaContainerControl != null)
                        {
                            this.mediaContainerControl.ReachedEnd -= new EventHandler(mediaContainerControl_ReachedEnd);
                            this.mediaContainerControl.MouseDown -=new MouseEventHandler(mediaContainerControl_MouseDown);
                            this.mediaContainerControl.MouseUp -=new MouseEventHandler(mediaContainerControl_MouseUp);
                            this.mediaContainerControl.Dispose();
                        }
                    }
                    this.m_disposed = true;
                }
                finally
                {
                    // Running in finally means base disposal happens even if unhooking or
                    // disposing the container throws.
                    base.Dispose(disposing);
                }

            }
        }

        private void MediaControl_MouseUp(object sender, MouseEventArgs e)
        {
            
        }
    }


}

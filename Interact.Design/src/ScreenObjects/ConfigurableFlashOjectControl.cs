/*
 * Hosts a configurable Flash movie whose player form is built by the screen object's
 * FlashObjectHost rather than by the base class. Init registers the host's poster and data
 * callbacks. Setting URL to a new path disposes any current player, has the host build a new one
 * from the file, pushes the screen object's configuration data into the host, and sizes the
 * control from the movie header. When the player form is shown, or when Configure or
 * StartAnimation is called, the host starts the animation. Poster images arrive through
 * PosterReadyHandler, so LoadPosterImage is left empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using FlashObjects;
using f_in_box__lib;
using FlashTools;

namespace Interact.Design.ScreenObjects
{
    public class ConfigurableFlashOjectControl : SWFControl
    {
        public ConfigurableFlashOjectControl()
            : this(null)
        {
        }

        private string url = string.Empty;

        public ConfigurableFlashOjectControl(ScreenObject screenObject)
            : base(screenObject)
        {
        }

        /// <summary>
        /// Replaces the base Init without calling it, so no player is created here; flash stays
        /// null until URL builds one through the host. Both casts expect screenObject to be a
        /// ScreenObjectConfigurableFlashObject. A null host leaves the poster and data callbacks
        /// unregistered.
        /// </summary>
        protected override void Init()
        {
            BackColor = System.Drawing.Color.CornflowerBlue;

            if (this.screenObject != null)
            {
                this.PlayTransparently = ((ScreenObjectMedia)this.screenObject).PlayTransparently;

                ScreenObjectConfigurableFlashObject screenObject = this.screenObject as ScreenObjectConfigurableFlashObject;
                FlashObjectHost host = screenObject.ConfigurableFlashObjectHost;
                if (host != null)
                {
                    host.ImageDrawComplete(this.PosterReadyHandler);
                    host.DataReady(this.DataReady);
                }
            }

            this.checkForEndTimer.Interval = 1000; //set to check every second for end
            this.checkForEndTimer.Tick += new EventHandler(this.checkForEndTimer_Tick);
        }

        /// <summary>
        /// Empty, so the base class's capture from the player is not used; the poster comes from
        /// the host through PosterReadyHandler instead.
        /// </summary>
        public override void LoadPosterImage()
        {
            
        }

        /// <summary>
        /// Builds the player from the movie file through the host. Size stays Size.Empty when the
        /// screen object or its Bounds is empty; otherwise it is DeviceBounds rounded. The file
        /// stream is disposed right after the host call. With no host, flash is left null and
        /// nothing after the null check runs.
        /// </summary>
        private void CreateConfiguableFlashObjectControl(string url)
        {
            ScreenObjectConfigurableFlashObject screenObject = this.screenObject as ScreenObjectConfigurableFlashObject;

            // A control made without its screen object has no host, so it gets no flash form.
            FlashObjectHost host = screenObject != null ? screenObject.ConfigurableFlashObjectHost : null;
            Size size = Size.Empty;
            if (this.screenObject != null)
            {
                if (!this.screenObject.Bounds.IsEmpty)
                    size = Utility.RoundRectangle(this.screenObject.DeviceBounds).Size;    
            }

            FileStream stream = File.OpenRead(url);
            flash = host != null ? (f_in_box__form)host.CreateFlashObject(stream, size) : null;

            
            stream.Dispose();

            if (flash == null)
                return;
            // Stop then rewind leaves the movie on its first frame until the host starts it.
            flash.FlashMethod_Stop();
            flash.FlashMethod_Rewind();

            // Configuration data from the screen object replaces the host data only when it is
            // non-empty.
            if (!string.IsNullOrEmpty(screenObject.ConfigurationData))
                host.Data = screenObject.ConfigurationData;
            else
                host.Data = host.Data;

            flash.OnFlashCall += new f_in_box__form.OnFlashCallEventHandler(this.flash_OnFlashCall);
            flash.OnFSCommand += new f_in_box__form.OnFSCommandEventHandler(this.flash_OnFSCommand);
            flash.OnProgress += new f_in_box__form.OnProgressEventHandler(this.flash_OnProgress);
            flash.OnReadyStateChange += new f_in_box__form.OnReadyStateChangeEventHandler(this.flash_OnReadyStateChange);
            flash.MouseDown += new MouseEventHandler(this.flash_MouseDown);
            flash.MouseUp += new MouseEventHandler(this.flash_MouseUp);
            flash.MouseDoubleClick += new MouseEventHandler(this.flash_MouseDoubleClick);
            flash.Dock = DockStyle.Fill;

            // The animation is started from the Shown event, so it begins once the player form is
            // displayed.
            flash.Shown += new EventHandler(this.flash_Shown);
        }

        /// <summary>
        /// Sends the current configuration data to the host and starts its animation. screenObject
        /// must be a ScreenObjectConfigurableFlashObject with a non-null host, since both are used
        /// without a check.
        /// </summary>
        public void Configure()
        {
            ScreenObjectConfigurableFlashObject screenObject = this.screenObject as ScreenObjectConfigurableFlashObject;

            FlashObjectHost host = screenObject.ConfigurableFlashObjectHost;

            if (!string.IsNullOrEmpty(screenObject.ConfigurationData))
                host.Data = screenObject.ConfigurationData;
            else
                host.Data = host.Data;
            host.StartAnimation();
            
        }

        public void StartAnimation()
        {
            ScreenObjectConfigurableFlashObject screenObject = this.screenObject as ScreenObjectConfigurableFlashObject;

            FlashObjectHost host = screenObject.ConfigurableFlashObjectHost;

            host.StartAnimation();
        }

        private void flash_Shown(object sender, EventArgs e)
        {
            ScreenObjectConfigurableFlashObject screenObject = this.screenObject as ScreenObjectConfigurableFlashObject;

            FlashObjectHost host = screenObject.ConfigurableFlashObjectHost;

            host.StartAnimation();
        }

        /// <summary>
        /// Takes the bitmap from the host as the new poster, disposing the previous poster first,
        /// then tells the screen object that the poster is ready.
        /// </summary>
        private void PosterReadyHandler(Bitmap image)
        {
            if (this.Poster != null)
                this.Poster.Dispose();

            this.Poster = image;

            if (this.screenObject != null)
            {
                ((ScreenObjectConfigurableFlashObject)this.screenObject).PosterReady();
            }
        }

        private void DataReady(object sender, EventArgs e)
        {
            if (this.screenObject != null)
            {
                ((ScreenObjectConfigurableFlashObject)this.screenObject).DataReady();
            }
        }

        /// <summary>
        /// Keeps its own url field instead of reading the player's movie, because the movie reaches
        /// the host as a file stream.
        /// </summary>
        public override string URL
        {
            get { return this.url; }
            set
            {
                if (this.url != value)
                {
                    // Any earlier player is disposed before a new one is built; an empty value
                    // builds no new player.
                    this.url = value;
                    if (flash != null)
                        flash.Dispose();

                    if (!string.IsNullOrEmpty(value))
                    {
                        this.CreateConfiguableFlashObjectControl(value);
                        if (flash != null)
                        {
                            SWFFile file = new SWFFile();
                            file.ReadHeader(value);
                            // SWF frame sizes are in twips, twenty per pixel, so a header width of
                            // 16000 gives an 800 pixel media width.
                            this.currentMediaSize = new Size(file.FrameWidth / 20, file.FrameHeight / 20);
                            file.Close();
                            this.flash.FlashProperty_Scale = this.FlashScaleMode;
                            if (this.FlashScaleMode == "NoScale")
                            {
                                this.SetFlashSize();
                            }
                            this.flash.CreateControl();
                            if (this.flash.Visible)
                                this.Bounds = new Rectangle(this.flash.Bounds.Location, this.currentMediaSize);
                            else
                                this.Bounds = new Rectangle(new Point(0, 0), this.currentMediaSize);
                            // A PosterHint is used once and then cleared; without one
                            // LoadPosterImage runs, which does nothing in this class.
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
            }
        }
    }
}

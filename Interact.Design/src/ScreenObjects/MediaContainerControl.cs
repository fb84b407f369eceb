/*
 * Defines an abstract base for screen-object controls that host a media player. Subclasses supply
 * the player control, the repeat flag, poster loading, the actual media size and closing. The base
 * class supplies default playback properties that subclasses may override, a poster bitmap it
 * loads on first use and frees on disposal, and events that subclasses raise through the protected
 * On methods. ChangeMedia is edited in the designer through a file dialog that lists media types.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Lorvator.Utility;
using System.Windows.Forms.Design;
using System.IO;
using System.ComponentModel.Design;

namespace Interact.Design.ScreenObjects
{
	public abstract class MediaContainerControl : ScreenObjectControlBase
	{
		/// <summary>
		/// Designer component container; Dispose frees it when it is non-null.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		string changeMedia;

		/// <summary>
		/// Poster bitmap owned by this control: the Poster setter replaces it with a clone, and
		/// Dispose frees it.
		/// </summary>
		protected System.Drawing.Bitmap m_imgPoster;


		private bool m_disposed = false;

        /// <summary>
        /// Kept as given and never disposed here, so the caller that sets it keeps ownership.
        /// </summary>
        private System.Drawing.Bitmap posterHint;

        [Category("Properties")]
        public abstract System.Windows.Forms.Control ControlledPlayer
        {
            get;
        }

        public abstract bool Repeat
        {
            get;
            set;
        }

        public abstract void LoadPosterImage();

        [Browsable(false)]
        public abstract System.Drawing.Size ActualMediaSize
        {
            get;
        }

        public abstract void Close();

		/// <summary>
		/// The m_disposed flag makes later calls do nothing, and the finally block still runs base
		/// disposal if freeing the container or poster throws.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(!m_disposed )
			{
				try
				{
					if( disposing && components != null )
					{
						components.Dispose();
					}

					if(disposing && m_imgPoster != null)
					{
						m_imgPoster.Dispose();
					}
					m_disposed = true;
				}
				finally
				{
					base.Dispose( disposing );
				}
			}
		}

        #region Properties
		/// <summary>
		/// This and the next four playback properties return fixed defaults and ignore assigned
		/// values until a subclass overrides them.
		/// </summary>
		[Category("Properties")]
		public virtual bool FullScreenMode
		{
			get
			{
				return false;
			}
			set {}
		}

		[ Category("Properties")]
		public virtual bool Playing
		{
			get
			{
				return false;
			}
			set {}
		}

		public virtual bool Paused
		{
			get
			{
				return false;
			}
			set {}
		}

		public virtual bool Stopped
		{
			get
			{
				return false;
			}
			set {}
		}
		
		[Category("Properties")]
		public virtual bool ControllerVisible
		{
			get
			{
				return true;
			}
			set {}
		}

        [Category("Properties")]
        [ReadOnly(true)]
		public virtual string URL
		{
			get
			{
				return "";
			}
			set {}
		}

		public virtual System.Drawing.Bitmap Poster
		{
			get
			{
				// Loads the poster only when none is cached and URL names an existing file;
				// LoadPosterImage is expected to fill m_imgPoster, or null is returned.
				if(m_imgPoster == null && File.Exists(URL))
					LoadPosterImage();
				return m_imgPoster;
			}
			set
			{
				// Frees the previous poster before storing a clone, so the caller may dispose its
				// own bitmap without affecting this control.
				if(m_imgPoster != null)m_imgPoster.Dispose();
				
				m_imgPoster = (Bitmap)value.Clone();
			}
		}
        
        [Browsable(false)]
        public System.Drawing.Bitmap PosterHint
        {
            get { return posterHint; }
            set { posterHint = value; }
        }

        #endregion

		/// <summary>
		/// File-name editor whose open dialog shows only the listed media extensions; the Editor
		/// attribute on ChangeMedia makes the property grid use it.
		/// </summary>
		private class Filter : FileNameEditor
		{
			protected override void InitializeDialog(OpenFileDialog openFileDialog)
			{
				base.InitializeDialog(openFileDialog);
				openFileDialog.Filter = "All Media Files(*.mp3; *.mpg; *.mpeg; *.avi; *.wav; *.aiff; *.wmv; *.wma; *.mpa; *.mov; *.swf; *.dat)|*.mp3; *.mpg; *.mpeg; *.avi; *.wav; *.aiff; *.wmv; *.wma; *.mpa; *.mov; *.swf; *.dat";
			}
		}

        #region Changing the selected media
        [Category("Select"), Editor(typeof (Filter),typeof(System.Drawing.Design.UITypeEditor))]
        public string ChangeMedia
        {
            get { return changeMedia; }
            set { changeMedia = value; }
        }
        #endregion
        
        [Browsable(false)]
        public virtual System.Drawing.Size MediaControlSize
        {
            get
            {
                 // Falls back to a 0 by 0 size when no player control exists.
                 if(ControlledPlayer != null)
                    return ControlledPlayer.Size;
                 else return new System.Drawing.Size();
            }
        }

        #region Media Related Events
        /// <summary>
        /// Gets raised when Media Opens
        /// </summary>
        public event System.EventHandler MediaOpened;
        /// <summary>
        /// Each On method checks for subscribers first, so raising with no handlers does nothing.
        /// </summary>
        protected virtual void OnMediaOpened()
        {
            if (MediaOpened != null)
                MediaOpened(this, EventArgs.Empty);
        }
        /// <summary>
        /// Gets raised when Media starts playing
        /// </summary>
        public event EventHandler MediaPlaying;
        /// <summary>
        /// Calls the MediaPlaying Event Handler
        /// </summary>
        protected virtual void OnMediaPlaying()
        {
            if (MediaPlaying != null)
                MediaPlaying(this, EventArgs.Empty);
        }
        /// <summary>
        /// Gets raised when Media is paused
        /// </summary>
        public event EventHandler MediaPaused;
        /// <summary>
        /// Calls the MediaPaused Event Handler
        /// </summary>
        protected virtual void OnMediaPaused()
        {
            if (MediaPaused != null)
                MediaPaused(this, EventArgs.Empty);
        }
        /// <summary>
        /// Gets raised when Media reaches its end
        /// </summary>
        public event EventHandler ReachedEnd;
        /// <summary>
        /// Calls the ReachedEnd Event Handler
        /// </summary>
        protected void OnReachedEnd()
        {
            // Unlike the other events, ReachedEnd sends screenObject rather than this control as
            // the sender.
            if (ReachedEnd != null)
                ReachedEnd(screenObject, EventArgs.Empty);
        }
        #endregion

		public MediaContainerControl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Passes the screen object to the base constructor, which makes it available to
		/// OnReachedEnd as the event sender.
		/// </summary>
		public MediaContainerControl(ScreenObject screenObject):base(screenObject)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MediaContainerControl));
		}
		#endregion
	}
}

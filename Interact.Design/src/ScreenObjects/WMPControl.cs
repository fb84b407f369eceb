/*
 * A screen object that wraps an embedded Windows Media Player control and maps the media
 * container's play, pause, stop, repeat and controller properties onto that player's play state,
 * settings and UI mode. Each setter checks the current play state first, so it only issues a
 * command that changes something, and it swallows any exception the player throws. Player events
 * are turned into this control's mouse, key and media notifications, with double-click toggling
 * playback through the owning screen object. Close stops the media and releases the embedded
 * player, and after that the poster methods return early because the player field is null.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;

namespace Interact.Design.ScreenObjects
{
	/// <summary>
	/// Media container control hosting the Windows Media Player.
	/// </summary>
	public class WMPControl : MediaContainerControl
		{
				private AxWMPLib.AxWindowsMediaPlayer axWindowsMediaPlayer1;
		/// <summary>
		/// Set only by the open-state handler, the first time media reports a size, and returned by
		/// ActualMediaSize.
		/// </summary>
		public  System.Drawing.Size currentMediaSize;

				private bool m_fullScreenMode = false;
		#region IDisposable Members

		private bool m_disposed = false;

		protected override void Dispose(bool disposing)
		{
			// The flag makes repeated Dispose calls harmless, and the finally block still runs the
			// base cleanup when disposing the player throws.
			if(!m_disposed)
				{
					try
					{
						if(disposing)
						{
							if(axWindowsMediaPlayer1 != null)
								axWindowsMediaPlayer1.Dispose();
						}

						m_disposed = true;
					}
					finally
					{
						base.Dispose(disposing);
					}
				}
		}

		#endregion

		#region MediaContainer Properties
        [System.ComponentModel.Category("Properties")]
        public AxWMPLib.AxWindowsMediaPlayer MediaPlayer { get { return axWindowsMediaPlayer1; } }

		[System.ComponentModel.Browsable(false)]
				public override System.Windows.Forms.Control ControlledPlayer
				{
						get { return axWindowsMediaPlayer1; }
				}

				/// <summary>
				/// If true, displays the media in a full screen mode; otherwise, the media will
				/// be displayed in GDI+ Window.
				/// </summary>

				[System.ComponentModel.Category("Properties")]
				public override bool FullScreenMode
				{
						get{
								return m_fullScreenMode;
						}
						set{
								try
								{
										m_fullScreenMode = value;
								}
								catch(Exception er)
								{
										System.Diagnostics.Trace.WriteLine(er);
								}
						}
				}

				/// <summary>
				/// True is media is playing, false otherwise.
				/// If true, makes the media play; if false, makes the media stop playing.
				/// </summary>
        [System.ComponentModel.Category("Properties")]
				public override bool Playing
				{

						get{
								// Only the playing state reads as true, so paused, stopped or
								// buffering all read as false.
								if(MediaPlayer.playState ==  WMPLib.WMPPlayState.wmppsPlaying)
										return true;
								return false;
						}
						set{
								try
								{
										// Play is started only when the player is not already
										// playing. Pause is sent only when it is playing and not
										// already paused, so setting false on a stopped player
										// does nothing.
										if (MediaPlayer.playState != WMPLib.WMPPlayState.wmppsPlaying && value == true)
										{
												System.Diagnostics.Trace.WriteLine("Playing play, repeat: " +
														Repeat.ToString() +
														", ID: " +
														ID.ToString() +
														", URL: " +
														URL.ToString());
												// stretchToFit is set after play starts, so the
												// media fills the control.
												MediaPlayer.Ctlcontrols.play();
												//this custom stretching cannot be set outside
												MediaPlayer.stretchToFit = true;
										}
										else if (MediaPlayer.playState != WMPLib.WMPPlayState.wmppsPaused && Playing == true && value == false)
										{
												System.Diagnostics.Trace.WriteLine("Playing pause, repeat: " +
														Repeat.ToString() +
														", ID: " +
														ID.ToString() +
														", URL: " +
														URL.ToString());
												MediaPlayer.Ctlcontrols.pause();
										}
								}
								catch{}
						}
				}

				public override bool Paused
				{
						get
						{
								return (MediaPlayer.playState == WMPLib.WMPPlayState.wmppsPaused);
						}
						set
						{
								try
								{
										// When setting true, the player pauses unless it is
										// already paused. When setting false, it resumes play only
										// from the paused state, so a stopped player stays
										// stopped.
										if (MediaPlayer.playState != WMPLib.WMPPlayState.wmppsPaused && value == true)
										{
												System.Diagnostics.Trace.WriteLine("Paused pause, repeat: " +
														Repeat.ToString() +
														", ID: " +
														ID.ToString() +
														", URL: " +
														URL.ToString());
												//the movie should pause when the slide timer reaches the total length of the controller
												MediaPlayer.Ctlcontrols.pause();
										}
										else if (MediaPlayer.playState == WMPLib.WMPPlayState.wmppsPaused &&
												MediaPlayer.playState != WMPLib.WMPPlayState.wmppsPlaying && value == false)
										{
												System.Diagnostics.Trace.WriteLine("Paused play, repeat: " +
														Repeat.ToString() +
														", ID: " +
														ID.ToString() +
														", URL: " +
														URL.ToString());
												MediaPlayer.Ctlcontrols.play();
										}
								}
								catch{}
						}
				}

				/// <summary>
				/// True is media is stopped, false otherwise.
				/// If true, makes the media stop playing; if false, makes the media play or resume play if it is paused.
				/// </summary>
				public override bool Stopped
				{
						get{
								if(MediaPlayer.playState ==  WMPLib.WMPPlayState.wmppsStopped)
										return true;
								
								return false;
						}
						set{
								try
								{
										// Setting true stops any state except stopped. Setting
										// false starts play only while the player is not playing,
										// which covers both paused and stopped media.
										if (MediaPlayer.playState != WMPLib.WMPPlayState.wmppsStopped && value == true)
										{
												AxWMPLib.AxWindowsMediaPlayer player = axWindowsMediaPlayer1;
												System.Diagnostics.Trace.WriteLine("Stopped stop, repeat: " +
														Repeat.ToString() +
														", ID: " +
														ID.ToString() +
														", URL: " +
														URL.ToString() +
														"Sending player URL: " + 
														player.URL.ToString() + 
														", Sending player playcount: " + 
														player.settings.playCount.ToString());
												MediaPlayer.Ctlcontrols.stop();
										}
										else if (MediaPlayer.playState != WMPLib.WMPPlayState.wmppsPlaying &&  Playing == false  && value == false)
										{
												System.Diagnostics.Trace.WriteLine("stopped play, repeat: " +
														Repeat.ToString() +
														", ID: " +
														ID.ToString() +
														", URL: " +
														URL.ToString());
												MediaPlayer.Ctlcontrols.play();	
										}
								}
								catch{}
						}
				}

        [System.ComponentModel.Category("Properties")]
		public override bool ControllerVisible
		{
			get
			{
				// Only the "full" mode reads as visible, so any other mode reads false, not just
				// "none".
				if(MediaPlayer.uiMode == "full")
					return true;

				return false;
			}
			set
			{
				try
				{
					if (MediaPlayer.uiMode != "full" && value == true)
					{
						MediaPlayer.uiMode = "full";
					}
					else if (MediaPlayer.uiMode != "none" && value == false)
					{
						MediaPlayer.uiMode = "none";
					}
				}
				catch{}
			}
		}

		public override bool Repeat
		{
			get
			{
				// Any play count above 1 counts as repeating. A count of 3 set on the player reads
				// true, and setting false then resets it to 1.
				return axWindowsMediaPlayer1.settings.playCount > 1;
			}
			set
			{
				// Repeating is done by giving the player the largest play count an int can hold,
				// so it loops for as long as that count lasts.
				if(value)
					axWindowsMediaPlayer1.settings.playCount = int.MaxValue;
				else
					axWindowsMediaPlayer1.settings.playCount = 1;

				System.Diagnostics.Trace.WriteLine("Repeat property, playcount: " +
					axWindowsMediaPlayer1.settings.playCount.ToString() +
					", ID: " +
					ID.ToString() +
					", URL: " +
					URL.ToString());
			}
		}

		/// <summary>
		/// The URL of the Media.
		/// </summary>
		[System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Category("Properties")]
		public override string URL
		{
			get
			{
				return axWindowsMediaPlayer1.URL;
			}
			set
			{
				// The cached poster belongs to the old media, so it is released before the URL
				// changes.
				if(m_imgPoster != null)
				{
					m_imgPoster.Dispose();
					m_imgPoster = null;
				}
				
				axWindowsMediaPlayer1.URL = value;
			}
		}

		private bool loadingPoster = false;
		public bool LoadingPoster
		{
			get
			{
				return loadingPoster;
			}
		}

		public override void LoadPosterImage()
		{
			if(axWindowsMediaPlayer1 == null) return;

			try
			{
				// For media files that are not images, frame 0 is read as the poster. Image files
				// are loaded directly.
				if(!MediaManager.IsImageExtension(Path.GetExtension(axWindowsMediaPlayer1.URL)))
				{
					using (Lorvator.Utility.VideoFrameReader vfr = new Lorvator.Utility.VideoFrameReader(axWindowsMediaPlayer1.URL))
					{
						if(m_imgPoster != null)
							m_imgPoster.Dispose();
						m_imgPoster = (Bitmap)vfr.GetFrame(0);
					}
				}
				else
				{
					if(m_imgPoster != null)
					{
						m_imgPoster.Dispose();
						m_imgPoster = null;
					}
					// The image is copied into a new Bitmap and the loaded one is disposed, so
					// Image.FromFile does not keep the file locked.
					using (System.Drawing.Image img = System.Drawing.Image.FromFile(axWindowsMediaPlayer1.URL))
					{
						m_imgPoster = new Bitmap(img);
					}
				}
			}
			catch(Exception exc)
			{
				// A failure is only traced, so the caller gets no error and the poster may be left
				// unset.
				System.Diagnostics.Trace.WriteLine("Error processing "+axWindowsMediaPlayer1.URL+": "+exc.ToString());
			}
		}


		public void CreatePosterFromControl()
		{

			if(axWindowsMediaPlayer1 == null) return;

			// A poster can only be captured when the control sits inside MainForm. Otherwise the
			// method returns and keeps the existing poster.
			MainForm mForm = this.TopLevelControl as MainForm;
			if(mForm == null) return;

			if(m_imgPoster != null)
				m_imgPoster.Dispose();
			m_imgPoster = (Bitmap)mForm.CaptureControl(axWindowsMediaPlayer1);
			loadingPoster = false;
		}

		#endregion

		[System.ComponentModel.Browsable(false)]
		public override Size ActualMediaSize
		{
			get
			{
				return this.currentMediaSize;
			}
		}
				/// <summary>
				/// Creates a new WMPControl
				/// </summary>
				public WMPControl() : base()
				{
			InitializeComponent();
		}

				/// <summary>
				/// Creates a new WMPControl
				/// </summary>
				public WMPControl(ScreenObject screenObject):base(screenObject)
				{
			InitializeComponent();
				}

		#region Methods

		/// <summary>
		/// Stops the media and releases the player.
		/// </summary>
		public override void Close()
		{
				System.Diagnostics.Trace.WriteLine("Close stop, repeat: " +
						Repeat.ToString() +
						", ID: " +
						ID.ToString() +
						", URL: " +
						URL.ToString());
				// Stopping, clearing the URL and closing happen before the player is removed and
				// disposed. Once this runs, members that read the player, such as Repeat or URL,
				// can no longer be used.
				axWindowsMediaPlayer1.Ctlcontrols.stop();

				//empties url: summary of bug: in COLLAB the next media plays loading ms at the end.
				axWindowsMediaPlayer1.URL = "";
				
				axWindowsMediaPlayer1.close();

				this.Controls.Remove(this.axWindowsMediaPlayer1);
				this.axWindowsMediaPlayer1.Dispose();
				this.axWindowsMediaPlayer1 = null;
		}
		#endregion
		
		#region Private Methods

		#region Windows Member

		private void InitializeComponent()
		{
				System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WMPControl));
				this.axWindowsMediaPlayer1 = new AxWMPLib.AxWindowsMediaPlayer();
				((System.ComponentModel.ISupportInitialize)(this.axWindowsMediaPlayer1)).BeginInit();
				this.SuspendLayout();
				// 
				// axWindowsMediaPlayer1
				// 
				this.axWindowsMediaPlayer1.Dock = System.Windows.Forms.DockStyle.Fill;
				this.axWindowsMediaPlayer1.Enabled = true;
				this.axWindowsMediaPlayer1.Location = new System.Drawing.Point(0, 0);
				this.axWindowsMediaPlayer1.Name = "axWindowsMediaPlayer1";
				this.axWindowsMediaPlayer1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWindowsMediaPlayer1.OcxState")));
				this.axWindowsMediaPlayer1.Size = new System.Drawing.Size(200, 200);
				this.axWindowsMediaPlayer1.TabIndex = 0;
		this.axWindowsMediaPlayer1.PlayStateChange += new AxWMPLib._WMPOCXEvents_PlayStateChangeEventHandler(this.axWindowsMediaPlayer1_PlayStateChange);
				this.axWindowsMediaPlayer1.MouseUpEvent += new AxWMPLib._WMPOCXEvents_MouseUpEventHandler(this.axWindowsMediaPlayer1_MouseUpEvent);
		this.axWindowsMediaPlayer1.DoubleClickEvent += new AxWMPLib._WMPOCXEvents_DoubleClickEventHandler(this.axWindowsMediaPlayer1_DoubleClickEvent);
				this.axWindowsMediaPlayer1.Resize += new System.EventHandler(this.axWindowsMediaPlayer1_Resize);
				this.axWindowsMediaPlayer1.KeyDownEvent += new AxWMPLib._WMPOCXEvents_KeyDownEventHandler(this.axWindowsMediaPlayer1_KeyDownEvent);
				this.axWindowsMediaPlayer1.StatusChange += new System.EventHandler(this.axWindowsMediaPlayer1_StatusChange);
		this.axWindowsMediaPlayer1.OpenStateChange += new AxWMPLib._WMPOCXEvents_OpenStateChangeEventHandler(this.axWindowsMediaPlayer1_OpenStateChange);
		this.axWindowsMediaPlayer1.ClickEvent += new AxWMPLib._WMPOCXEvents_ClickEventHandler(this.axWindowsMediaPlayer1_ClickEvent);
				// 
				// WMPControl
				// 
				this.Controls.Add(this.axWindowsMediaPlayer1);
				this.Name = "WMPControl";
		this.Location = new System.Drawing.Point(15,15);
				this.Size = new System.Drawing.Size(200,200);
				((System.ComponentModel.ISupportInitialize)(this.axWindowsMediaPlayer1)).EndInit();
				this.ResumeLayout(false);
				axWindowsMediaPlayer1.enableContextMenu = false;

		}

		#endregion

		#region Events

		private void axWindowsMediaPlayer1_MouseUpEvent(object sender, AxWMPLib._WMPOCXEvents_MouseUpEvent e)
		{
			// A button-1 release is passed on as a left mouse-up. A button-2 release is passed on
			// as a right mouse-up only while the media is not playing.
			if(e.nButton == 1)
				this.OnMouseUp(new MouseEventArgs(System.Windows.Forms.MouseButtons.Left,1,e.fX,e.fY,0));
			else if(e.nButton == 2 && Playing == false)
				this.OnMouseUp(new MouseEventArgs(System.Windows.Forms.MouseButtons.Right,1,e.fX,e.fY,0));
		}

				private void axWindowsMediaPlayer1_DoubleClickEvent(object sender, AxWMPLib._WMPOCXEvents_DoubleClickEvent e)
				{
						// Double-click toggles playback through the owning screen object rather
						// than the player directly, and it reads the state from the object's
						// MediaControl.
						if(((ScreenObjectMedia)screenObject).MediaControl.Playing == true)
								((ScreenObjectMedia)screenObject).Stop();
						else
								((ScreenObjectMedia)screenObject).Play();

				}

				private void axWindowsMediaPlayer1_KeyDownEvent(object sender, AxWMPLib._WMPOCXEvents_KeyDownEvent e)
				{
			KeyEventArgs args = null;
						// The key code is compared as text. Only the two codes below are
						// forwarded, and every other key is ignored.
						if(e.nKeyCode.ToString() == "27") //Esc
						{
				args = new KeyEventArgs(Keys.Escape);
						}
						else if(e.nKeyCode.ToString() == "46") //Delete
						{
				args = new KeyEventArgs(System.Windows.Forms.Keys.Delete);

						}
			if(args != null)
			{
				this.OnKeyDown(args);
			}
				}

				private void axWindowsMediaPlayer1_Resize(object sender, System.EventArgs e)
				{
						this.Refresh();
				}

		private void axWindowsMediaPlayer1_ClickEvent(object sender, AxWMPLib._WMPOCXEvents_ClickEvent e)
		{
			// The player's click is raised as a mouse-down on this control, using the player's
			// coordinates.
			if(e.nButton == 1)
				this.OnMouseDown(new MouseEventArgs(MouseButtons.Left,1,e.fX,e.fY,0));
			else if(e.nButton == 2)
				this.OnMouseDown(new MouseEventArgs(MouseButtons.Right,1,e.fX,e.fY,0));
		}

		private void axWindowsMediaPlayer1_OpenStateChange(object sender, AxWMPLib._WMPOCXEvents_OpenStateChangeEvent e)
		{
			// The size is recorded and OnMediaOpened raised only while currentMediaSize is still
			// empty. Media reporting 0x0 keeps it empty, so the notification can fire again on a
			// later open.
			if(e.newState == 13 && this.currentMediaSize.IsEmpty)
			{
				currentMediaSize = new Size(this.axWindowsMediaPlayer1.currentMedia.imageSourceWidth,this.axWindowsMediaPlayer1.currentMedia.imageSourceHeight);
				this.OnMediaOpened();
			}
		}

		private void axWindowsMediaPlayer1_PlayStateChange(object sender, AxWMPLib._WMPOCXEvents_PlayStateChangeEvent e)
		{
			// Media Changed... notify...
			if (e.newState == 3)
			{
				this.OnMediaPlaying();
			}
			else if(e.newState == 2)
			{
				this.OnMediaPaused();
			}
			if(e.newState == 8) //media stoped
			{
				AxWMPLib.AxWindowsMediaPlayer player = (AxWMPLib.AxWindowsMediaPlayer)sender;
				System.Diagnostics.Trace.WriteLine("movie ended, repeat: " +
						Repeat.ToString() +
						", ID: " +
						ID.ToString() +
						", URL: " +
						URL.ToString() +
						"Sending player URL: " + 
						player.URL.ToString() + 
						", Sending player playcount: " + 
						player.settings.playCount.ToString());

				// With repeat off, reaching the stopped state raises OnReachedEnd. With repeat on,
				// the player's own play count handles looping and no end is reported.
				if(Repeat == false)
					OnReachedEnd();
			}
			else if (e.newState == 3 && FullScreenMode != MediaPlayer.fullScreen)
			{
                // Full-screen mode is applied only once play starts, so it only takes effect while
                // media is playing.
                MediaPlayer.fullScreen = FullScreenMode;
			}
		}

		private void axWindowsMediaPlayer1_StatusChange(object sender, System.EventArgs e)
		{
		}


		#endregion
		
		#endregion
		}

}

/*
 * Represents a video or sound item on a slide in the design workspace. At rest it paints a poster
 * bitmap or an icon-and-name placeholder, and it creates a MediaControl only when it must play the
 * media or produce a poster. Assigning URL loads the file into that control and takes a poster
 * from it. UpdateScreenObjectProperties then sizes zero-sized bounds from the media's native size,
 * and either disposes the control or starts a background worker to build the poster. The
 * playCalled flag separates real playback from these short poster-only uses, and arePosterReady
 * lets DrawToGraphics block until a poster exists. Settings are mirrored into Dummy* properties
 * for the property grid and are written to and read from a "Movie" XML element.
 */
namespace Interact.Design.ScreenObjects {
	#region Using Directives

	using System;
	using System.IO;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Collections.Generic;
	using System.Xml;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	using System.Threading;
	using Lorvator;
	using Lorvator.Utility;
	using Lorvator.Utility.LorvatorExtensions;
	using Lorvator.Logging;
	using Interact.Design.Properties;
	#endregion
	/// <summary>
	/// Each browsable option is held twice: a hidden property backed by the real field, and a
	/// Dummy* twin with a DisplayName that the property grid shows and edits.
	/// </summary>
	[Serializable]
	public class ScreenObjectMedia : ScreenObject {
		// local references
		protected System.Drawing.Bitmap posterImage;
		/// <summary>
		/// Null whenever the object is at rest. It is created by CreateMediaControl and cleared by
		/// DoDisposeControl or UnloadMovie, so every use outside Play needs a null check.
		/// </summary>
		protected MediaControl mediaControl;
		string changeMedia;
		protected string url;
		string m_friendlyName;
		/// <summary>
		/// Set from the file extension, but ScreenObjectMedia_MediaPaused switches it to SoundOnly
		/// when no poster frame can be captured.
		/// </summary>
		MediaType mediaType;
		/// <summary>
		/// Set by the URL setter when the control produced a MediaContainer. Play refuses to start
		/// while it is false, and context-menu items are disabled.
		/// </summary>
		bool loaded;
		protected bool fullScreen;
		/// <summary>
		/// Native pixel size of the media. It is used to derive bounds whenever Bounds has zero
		/// width or height.
		/// </summary>
		protected Size initialMediaSize;
		/// <summary>
		/// When not empty, the media is fitted proportionally into this rectangle instead of being
		/// centred at its own size. PropertiesHandler stores the old bounds here before it reloads
		/// media.
		/// </summary>
		RectangleF m_templateBounds;
		protected bool maximized;

		protected bool playOnClick;
		bool playWhenOpened;
		protected bool closeOnFinish = true;
		protected bool repeat;
		protected bool showController;
		protected bool playTransparently;
		protected bool visibleInPresentation = true;

		/// <summary>
		/// True from Play until the control is disposed. Poster and sizing code checks it so that
		/// it does not stop or dispose media the user is actually playing.
		/// </summary>
		protected bool playCalled = false;

		/// <summary>
		/// Delays disposal of QT, WMP and configurable flash controls; see DisposeObjectcontrol.
		/// </summary>
		System.Windows.Forms.Timer qtDisposeTimer = null;

        /// <summary>
        /// Produces the poster on the wmp worker thread. mh_GotBitmap reads it and then sets it
        /// back to null.
        /// </summary>
        private MediaHelper mh = null;

		/// <summary>
		/// Builds a bare instance and delegates all copying to SetPropertiesToClone.
		/// </summary>
		public override object Clone() {
			ScreenObjectMedia screenObject = new ScreenObjectMedia();
			SetPropertiesToClone(screenObject);
			return screenObject;
		}

		protected override void SetPropertiesToClone(ScreenObject screenObject) {
			base.SetPropertiesToClone(screenObject);
			// The target is flagged as initializing for the whole copy and cleared again at the
			// end.
			screenObject.Initializing = true;
			ScreenObjectMedia cast = (ScreenObjectMedia)screenObject;
			cast.mediaType = this.mediaType;
            // A new AutoPlay is made because AutoPlay's members are assigned in place elsewhere;
            // sharing one instance would let edits to the clone change the original.
            cast.AutoPlay = new AutoPlay(this.AutoPlay.Play, this.AutoPlay.Delay);
			cast.CloseOnFinish = this.CloseOnFinish;
			cast.FullScreen = this.FullScreen;
			cast.Position = this.Position;
			cast.Maximized = this.Maximized;
			cast.PlayOnClick = this.PlayOnClick;
			cast.Repeat = this.Repeat;
			cast.ControllerVisible = this.ControllerVisible;
			cast.ObjectSize = this.ObjectSize;
			cast.SubType = this.SubType;
			// A new instance has no control, so the URL setter here only stores the string and
			// does not load anything.
			cast.URL = this.URL;
            cast.FriendlyName = this.FriendlyName;
            cast.VisibleInPresentation = VisibleInPresentation;

			if (this.posterImage != null) {
				// The bitmap is cloned so each object owns its own poster; the URL setter and
				// UnloadMovie dispose posterImage.
				cast.posterImage = (Bitmap)this.posterImage.Clone();
			}
			screenObject.Initializing = false;
		}

		#region Object Properties
		protected Point location = new Point(0, 0);
		string subtype = "";
		/// <summary>
		/// The default auto-play setting is: take part in auto-play, with a delay of 1.
		/// </summary>
		protected AutoPlay autoplay = new AutoPlay(true, 1);
		#endregion

		public ScreenObjectMedia() {
			url = "";
			Init();
		}

		/// <summary>
		/// Derives the media type from the path's extension, for example Audio vs Video, before the
		/// placeholder icons are loaded.
		/// </summary>
		public ScreenObjectMedia(string filePath) {
			url = filePath;
			DetermineMediaTypeFromExtension();
			Init();
		}

		/// <summary>
		/// The placeholder icons are static. They are loaded once at 24x24 and shared by every
		/// instance.
		/// </summary>
		void Init() {
			if (placeHolderIconVideo == null) {
				placeHolderIconVideo = new Icon(Resources.Video3, new Size(24, 24));
			}
			if (placeHolderIconAudio == null) {
				placeHolderIconAudio = new Bitmap(Resources.Audio, new Size(24, 24));
			}
		}

		/// <summary>
		/// Any extension not in the audio list, including none at all, leaves Video. The comparison
		/// ignores case, so "clip.MP3" becomes SoundOnly.
		/// </summary>
		protected void DetermineMediaTypeFromExtension() {
			mediaType = MediaType.Video;
			string extension = Path.GetExtension(url);
			if (extension.Length == 0) {
				return;
			}
			if (string.Compare(extension, ".wma", true) == 0
				|| string.Compare(extension, ".wav", true) == 0
				|| string.Compare(extension, ".mp3", true) == 0
				|| string.Compare(extension, ".mpa", true) == 0
				|| string.Compare(extension, ".aiff", true) == 0
				) {
				mediaType = MediaType.SoundOnly;
			}
		}

		/// <summary>
		/// Hooks three handlers that DoDisposeControl removes again. The control's back-reference
		/// lets those handlers reach this object.
		/// </summary>
		void CreateMediaControl() {
			mediaControl = new MediaControl();
			// pass object reference to container for easier event handling
			mediaControl.ScreenObject = this;
			mediaControl.MouseDown += new MouseEventHandler(mediaControl_MouseDown);
			mediaControl.DoubleClick += new EventHandler(mediaControl_DoubleClick);
			mediaControl.ReachedEnd += new System.EventHandler(mediaControl_ReachedEnd);
		}

		/// <summary>
		/// Re-assigning URL loads the stored path into the newly created control. The native size
		/// is recorded only when that load succeeded.
		/// </summary>
		public override void InitializeControlProperties() {
			URL = url;
			if (!Loaded) return;
			this.initialMediaSize = mediaControl.ActualMediaSize;
		}

		public override void UpdateScreenObjectProperties() {
			UpdateScreenObjectProperties(false);
		}

		/// <summary>
		/// Auto-reset event. It is signalled when a poster worker or the dispose timer finishes,
		/// and DrawToGraphics waits on it when it has no live workspace.
		/// </summary>
		protected System.Threading.AutoResetEvent arePosterReady = new System.Threading.AutoResetEvent(false);
		/// <summary>
		/// Sizes the object from its media when Bounds has zero width or height, and then decides
		/// the fate of the control. It either disposes it, keeps it, or replaces it with a
		/// background poster worker; the flash worker starts only when startFlashObjectPosterWorker
		/// is true.
		/// </summary>
		public void UpdateScreenObjectProperties(bool startFlashObjectPosterWorker) {
			base.UpdateScreenObjectProperties();	// handles Bounds and Transform properties

			// ALERT: Updating bounds and size properties of ScreenObjectMedia need to be done here instead of base.UpdateScreenObjectProperties()

			bool proceed = false;
			if (mediaControl != null) {
				if (this.Bounds.Height == 0 || this.Bounds.Width == 0) {
					// With a WMP container, no poster and no known size, no size can be set yet. A
					// poster worker is scheduled only for a non-audio WMP extension that is not
					// being played.
					if (mediaControl.MediaContainer is WMPControl && posterImage == null && this.initialMediaSize == Size.Empty) {
						// wait for the poster to be generated in the background
						if (!playCalled && MediaControl.IsWMPExt(Path.GetExtension(url).ToLower()) && mediaType != MediaType.SoundOnly && posterImage == null) {
							proceed = true;
						}
					} else {
						// Falls back to the poster's size when the control reported no media size.
						if (this.initialMediaSize.IsEmpty) {
							initialMediaSize = posterImage.Size;
						}
						// A 3:2 frame is reshaped to 4:3 on the same height. For example, 720x480
						// becomes 480*4/3 = 640 wide, so 640x480.
						if (mediaControl.MediaContainer is WMPControl && (((float)this.initialMediaSize.Width) / this.initialMediaSize.Height) == 1.5F) {
							this.initialMediaSize.Width = this.initialMediaSize.Height * 4 / 3;
						}
						if (mediaType == MediaType.Video) {
							// With no template, the native size is clamped to the ONE_TO_ONE
							// limits while keeping the aspect ratio, and rounded. For example,
							// 1600x900 with a width limit of 800 gives w=800 and
							// h=(800*900/1600)+0.5 truncated, which is 450.
							if (m_templateBounds == RectangleF.Empty) {
								//reset to size ratio (but slightly smaller)
								int w = this.initialMediaSize.Width;
								int h = this.initialMediaSize.Height;
								if (w > Utility.ONE_TO_ONE_WIDTH) {
									w = Utility.ONE_TO_ONE_WIDTH;
									h = (int)((((double)w * this.initialMediaSize.Height) / this.initialMediaSize.Width) + 0.5);
								}
								if (h > Utility.ONE_TO_ONE_HEIGHT) {
									h = Utility.ONE_TO_ONE_HEIGHT;
									w = (int)((((double)h * this.initialMediaSize.Width) / this.initialMediaSize.Height) + 0.5);
								}
								// While the size is zero, Left/Top hold the intended centre point.
								// The new rectangle is centred there and then pushed back to 0 if
								// it would start off the left or top edge. For example, a centre
								// of (100,50) with 320x240 gives (-60,-70), which is clamped to
								// (0,0).
								RectangleF newBounds = new RectangleF(this.Bounds.Left - w / 2, this.Bounds.Top - h / 2, w, h);
								if (newBounds.X < 0) {
									newBounds.Location = new PointF(0, newBounds.Y);
								}
								if (newBounds.Y < 0) {
									newBounds.Location = new PointF(newBounds.X, 0);
								}
								this.Bounds = newBounds;
							} else {
								// The template area is assigned first so that
								// GetProportionalBounds can fit the media's aspect ratio inside
								// it.
								this.Bounds = m_templateBounds;
								Bounds = GraphicsUtils.GetProportionalBounds(Bounds, initialMediaSize);
							}
						} else {
							// Sound-only media gets the placeholder's size and is hidden in the
							// presentation by default.
							SizeF sz = GetPlaceHolderSize();
							this.Bounds = new RectangleF(this.Bounds.Left - sz.Width / 2, this.Bounds.Top - sz.Height / 2, sz.Width, sz.Height);
							this.visibleInPresentation = false;
						}
					}
				} else {
					// Already sized: a poster worker is needed only for an existing, non-audio WMP
					// file that has no poster and is not playing.
					if (!playCalled && MediaControl.IsWMPExt(Path.GetExtension(url).ToLower()) && mediaType != MediaType.SoundOnly && posterImage == null && File.Exists(url)) {
						proceed = true;
					}
				}
			}
			// A configurable flash object without a poster keeps its control, because only the dfo
			// worker can produce its poster.
			bool b = this is ScreenObjectConfigurableFlashObject && posterImage == null;
			// Disposes any control not needed for playback, the WMP poster worker or the flash
			// poster worker.
			if (!playCalled && mediaControl != null && mediaControl.MediaContainer != null
				&& !proceed && !b
				) {
				DisposeObjectcontrol();
			}
			if (proceed) {
				// The current control is disposed before the worker starts. The poster comes from
				// MediaHelper, not from this control, and is applied on completion.
				DoDisposeControl();
				if (wmpPosterLoadWorker != null) wmpPosterLoadWorker.Dispose();
				wmpPosterLoadWorker = new System.ComponentModel.BackgroundWorker();
				wmpPosterLoadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(wmpPosterLoadWorker_RunWorkerCompleted);
				wmpPosterLoadWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(wmpPosterLoadWorker_DoWork);
				wmpPosterLoadWorker.RunWorkerAsync();
			} else {
				if (b) {
					// The flash worker is started only on request; DrawToGraphics passes true when
					// it must render without a workspace.
					if (startFlashObjectPosterWorker) {
						DoDisposeControl();
						if (dfoPosterLoadWorker != null) dfoPosterLoadWorker.Dispose();
						dfoPosterLoadWorker = new System.ComponentModel.BackgroundWorker();
						dfoPosterLoadWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(dfoPosterLoadWorker_DoWork);
						dfoPosterLoadWorker.WorkerSupportsCancellation = true;
						dfoPosterLoadWorker.RunWorkerAsync();
					}
				}
			}
		}

        BackgroundWorker wmpPosterLoadWorker;
		/// <summary>
		/// Runs on a pool thread. It fetches the poster through MediaHelper and signals
		/// arePosterReady so that a waiting DrawToGraphics can continue.
		/// </summary>
		void wmpPosterLoadWorker_DoWork(object sender, DoWorkEventArgs e) {
            mh = new MediaHelper();
            mh.GetPoster(url);
            arePosterReady.Set();
		}
		/// <summary>
		/// BackgroundWorker raises this on the synchronization context captured by RunWorkerAsync,
		/// so the poster is applied there.
		/// </summary>
		void wmpPosterLoadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            this.mh_GotBitmap(this, EventArgs.Empty);
		}
		/// <summary>
		/// Applies the helper's poster and returns early when there is no helper or no poster.
		/// Zero-sized bounds are set much as in screenObjectMedia_MediaOpened. The object is then
		/// selected, any non-playing control is disposed, and the workspace is repainted.
		/// </summary>
		void mh_GotBitmap(object sender, EventArgs e) {
            if (mh == null) return;
            this.posterImage = mh.Poster;
            if (this.posterImage == null) return;
            this.initialMediaSize = posterImage.Size;
            bool Refresh = false;
            if (this.Bounds.Height == 0 || this.Bounds.Width == 0) {
                if (mediaType == MediaType.Video) {
                    if (this.initialMediaSize.Width / (float)this.initialMediaSize.Height == 1.5F) this.initialMediaSize.Width = this.initialMediaSize.Height * 4 / 3;
                    if (m_templateBounds == RectangleF.Empty) {
                        // No ONE_TO_ONE clamp is applied here: the video is centred at its full
                        // native size.
                        this.Bounds = new RectangleF(this.Bounds.Left - initialMediaSize.Width / 2, this.Bounds.Top - initialMediaSize.Height / 2, initialMediaSize.Width, initialMediaSize.Height);
                    } else {
                        this.Bounds = m_templateBounds;
                        this.Bounds = Bounds.GetProportionalBounds(this.initialMediaSize);
                    }
                } else {
                    ScaleFactor sf = ScaleFactor.OneToOne;
                    if (ScreenObject.Workspace != null) sf = ScreenObject.Workspace.ContentAreaScaleFactor;
                    SizeF sz = GetPlaceHolderSize();
                    // The placeholder is measured in device pixels. Unscaling by the content-area
                    // factor turns it into document units before it becomes Bounds.
                    sz = sf.UnscaleSize(sz);
                    this.Bounds = new RectangleF(this.Bounds.Left - sz.Width / 2, this.Bounds.Top - sz.Height / 2, sz.Width, sz.Height);
                    this.visibleInPresentation = false;
                }
                IsSelected = true;
                Refresh = true;
            }
            // Media that the user started is left running; only poster-time controls are disposed.
            if (!playCalled)
                DisposeObjectcontrol();
            playCalled = false;
            if (Refresh) ScreenObject.Workspace.UpdateSlideSetControl();
            mh.GotBitmap -= mh_GotBitmap;
            mh = null;
            if (documentWorkspace != null && documentWorkspace.ScreenObjectsContainer != null) {
                // Drawing suspension on the main form is lifted just long enough for the
                // invalidated area to repaint, and then restored to its previous value.
                bool suspendDrawing = ((MainForm)documentWorkspace.TopLevelControl).SuspendDrawing;
                ((MainForm)documentWorkspace.TopLevelControl).SuspendDrawing = false;
                documentWorkspace.ScreenObjectsContainer.Invalidate(SelectionDeviceBounds);
                // Update is marshalled with Invoke when this runs off the container's UI thread,
                // for example when called from DrawToGraphics on a render thread.
                if (!documentWorkspace.ScreenObjectsContainer.InvokeRequired) {
                    documentWorkspace.ScreenObjectsContainer.Update();
                } else {
                    documentWorkspace.ScreenObjectsContainer.Invoke((MethodInvoker)delegate { documentWorkspace.ScreenObjectsContainer.Update(); });
                }
                ((MainForm)documentWorkspace.TopLevelControl).SuspendDrawing = suspendDrawing;
                documentWorkspace.UpdateSlideSetControl();
            }
		}

		BackgroundWorker dfoPosterLoadWorker;
		ApplicationContext dfoPosterLoadWorkerApplicationContext;
		/// <summary>
		/// Builds and loads the flash control on the worker thread. When the load succeeds, it runs
		/// a message loop there with Application.Run until the context's ExitThread is called.
		/// Cancellation is checked between steps. The finally block always disposes the context and
		/// the control and then signals arePosterReady, so a waiter is released even after an
		/// exception.
		/// </summary>
		void dfoPosterLoadWorker_DoWork(object sender, DoWorkEventArgs e) {
			BackgroundWorker bw = sender as BackgroundWorker;
			try {
				if (!bw.CancellationPending) {
					CreateScreenObjectcontrol();
				}
				if (!bw.CancellationPending) {
					InitializeControlProperties();
				}
				if (!bw.CancellationPending && this.Loaded) {
					dfoPosterLoadWorkerApplicationContext = new ApplicationContext();
					if (!bw.CancellationPending) {
						Application.Run(dfoPosterLoadWorkerApplicationContext);
					}
				}
			} catch (Exception exception) {
				System.Diagnostics.Trace.WriteLine(exception.ToString());
			} finally {
				if (dfoPosterLoadWorkerApplicationContext != null) {
					dfoPosterLoadWorkerApplicationContext.Dispose();
					dfoPosterLoadWorkerApplicationContext = null;
				}
				DoDisposeControl();
				arePosterReady.Set();
			}
		}

		#region Control Management

		public override void CreateScreenObjectcontrol() {
			CreateMediaControl();
		}

		public override Control ScreenObjectControl {
			get {
				return mediaControl;
			}
		}

		/// <summary>
		/// Clears playCalled first. QT, WMP and configurable flash controls are not destroyed at
		/// once: a 100 ms timer is started, with a deadline one second ahead stored in its Tag.
		/// Calling this again replaces any pending timer. Other containers are disposed
		/// immediately.
		/// </summary>
		public override void DisposeObjectcontrol() {
			playCalled = false;
			if (mediaControl == null) return;
			// delay dispose if media is QT, WMP or a configurable flash object
            if (mediaControl.MediaContainer is QTControl || mediaControl.MediaContainer is WMPControl
                || mediaControl.MediaContainer is ConfigurableFlashOjectControl
				) {
				if (qtDisposeTimer != null) {
					qtDisposeTimer.Enabled = false;
					qtDisposeTimer.Tick -= new EventHandler(qtDisposeTimer_Tick);
					qtDisposeTimer.Dispose();
				}
				qtDisposeTimer = new System.Windows.Forms.Timer();
				qtDisposeTimer.Interval = 100;
				qtDisposeTimer.Tick += new EventHandler(qtDisposeTimer_Tick);
				qtDisposeTimer.Tag = DateTime.Now.AddSeconds(1);
				qtDisposeTimer.Start();
			} else {
				DoDisposeControl();
			}
		}

		/// <summary>
		/// Does nothing while a configurable flash object is set to KeepPlaying. Removing handlers
		/// with new delegate instances works because delegates compare by target and method. The
		/// base cleanup runs before Close and Dispose, and the field is nulled last.
		/// </summary>
		void DoDisposeControl() {
            if (mediaControl == null || this is ScreenObjectConfigurableFlashObject && ((ScreenObjectConfigurableFlashObject)this).KeepPlaying) return;
			if (mediaControl.MediaContainer != null) {
				if (mediaControl.MediaContainer is WMPControl) {
					((WMPControl)mediaControl.MediaContainer).MediaOpened -= new EventHandler(screenObjectMedia_MediaOpened);
				}
			}
			mediaControl.MouseDown -= new MouseEventHandler(mediaControl_MouseDown);
			mediaControl.DoubleClick -= new EventHandler(mediaControl_DoubleClick);
			mediaControl.ReachedEnd -= new System.EventHandler(mediaControl_ReachedEnd);
			base.DisposeObjectcontrol();
			mediaControl.Close();
			if (mediaControl != null) {
				mediaControl.Dispose();
			}
			mediaControl = null;
			if (this is ScreenObjectConfigurableFlashObject && documentWorkspace != null) {
				documentWorkspace.ScreenObjectsContainer.Invalidate(SelectionDeviceBounds);
			}
		}

		/// <summary>
		/// If the bounds are still zero, the tick returns until the one-second deadline passes
		/// (about ten ticks) and then sizes the object through screenObjectMedia_MediaOpened.
		/// Otherwise the first tick, after 100 ms, stops the timer, disposes the control and
		/// signals arePosterReady.
		/// </summary>
		void qtDisposeTimer_Tick(object sender, EventArgs e) {
			if (this.Bounds.Height == 0 || this.Bounds.Width == 0) {
				DateTime dt = (DateTime)qtDisposeTimer.Tag;
				if (dt > DateTime.Now) {
					return;
				}
				// if movie size is zero try to size it here
				screenObjectMedia_MediaOpened(this, EventArgs.Empty);
			}
			qtDisposeTimer.Enabled = false;
			qtDisposeTimer.Tick -= new EventHandler(qtDisposeTimer_Tick);
			qtDisposeTimer.Dispose();
			qtDisposeTimer = null;
			DoDisposeControl();
			arePosterReady.Set();
		}

		#endregion

		protected override void CreateTracker() {
			m_tracker = new ScreenObjectRectTracker(this, false);
		}
		// media place holder

		static Icon placeHolderIconVideo = null;
		static Bitmap placeHolderIconAudio = null;
		/// <summary>
		/// Width is the larger of the name's width and the icon's width; height is the name's
		/// height plus the icon's height, both in Arial 10. The result is at least 16x16. For
		/// example, a 24x24 icon and an 80x16 name give 80x40.
		/// </summary>
		SizeF GetPlaceHolderSize() {
			Size nameSize = Size.Empty;
			Size iconSize = Size.Empty;
			if (mediaType == MediaType.Video) { 
				iconSize = placeHolderIconVideo.Size;
			} else {
				iconSize = placeHolderIconAudio.Size;
			}
			using (Font font = new Font("Arial", 10)) {
				string text = FriendlyName;
				nameSize = TextRenderer.MeasureText(text, font);
				nameSize = new Size(Math.Max(nameSize.Width, iconSize.Width), nameSize.Height + iconSize.Height);
			}
			if (nameSize.Width < 16) nameSize.Width = 16;
			if (nameSize.Height < 16) nameSize.Height = 16;
			return nameSize;
		}

		/// <summary>
		/// Widens the selection rectangle to cover a placeholder larger than the object, centred on
		/// it, with 1 pixel added on each side, then inflates by 1. For example, X=100, Width=10
		/// and a placeholder 80 wide give X=100+5-40-1=64 and Width=82, which becomes 63 and 84
		/// after Inflate.
		/// </summary>
		public override Rectangle SelectionDeviceBounds {
			get {
				Rectangle rect = base.SelectionDeviceBounds;
				SizeF sz = GetPlaceHolderSize();
				if (sz.Width > rect.Width) {
					rect.X = (int)(rect.X + rect.Width / 2 - sz.Width / 2 - 1);
					rect.Width = (int)sz.Width + 2;
				}
				if (sz.Height > rect.Height) {
					rect.Y = (int)(rect.Y + rect.Height / 2 - sz.Height / 2 - 1);
					rect.Height = (int)sz.Height + 2;
				}
				rect.Inflate(1, 1);
				return rect;
			}
		}

		public override void Paint(PaintEventArgs e) {
			Paint(e, ScreenObject.Workspace.ContentAreaScaleFactor, ScreenObject.Workspace.ContentAreaClientRectangle.Location);
		}

		/// <summary>
		/// Draws the poster scaled and offset into Bounds, unless an SWF or configurable flash
		/// control exists and draws itself. Without a poster it draws the placeholder, except over
		/// a configurable flash control. The selection tracker is drawn last, and the graphics
		/// state is restored.
		/// </summary>
		public void Paint(PaintEventArgs e, ScaleFactor scaleFactor, PointF drawingOffset) {
			Graphics g = e.Graphics;
			System.Drawing.Drawing2D.GraphicsState gs = g.Save();
			g.InterpolationMode = InterpolationMode.HighQualityBicubic;
			if (posterImage != null) {
				if (mediaControl == null || !(mediaControl.MediaContainer is SWFControl) 
                    && !(mediaControl.MediaContainer is ConfigurableFlashOjectControl)
					) {
					RectangleF r = scaleFactor.ScaleRectangle(Bounds);
					r.Offset(drawingOffset);
					g.DrawImage(posterImage, r);
				}
			} else if (mediaControl == null || !(mediaControl.MediaContainer is ConfigurableFlashOjectControl)) {
				DrawPlaceHolder(g);
			}
			if (IsSelected) {
				m_tracker.Draw(e.Graphics);
			}
			g.Restore(gs);
		}

		/// <summary>
		/// Renders the object for slide output. A video without a poster first needs one. Inside a
		/// workspace that has a top-level control, the object is drawn into the workspace
		/// temporarily and removed again at the end. Otherwise the control is built on this thread,
		/// poster generation is started, and the thread blocks on arePosterReady. The poster, or
		/// the placeholder, is then drawn at the given scale and offset.
		/// </summary>
		public override void DrawToGraphics(Graphics g, Rectangle graphicsSize, ScaleFactor scaleFactor, PointF drawingOffset) {
			bool tempAddedToWorkspace = posterImage == null && MediaType == MediaType.Video;
			if (tempAddedToWorkspace) {
                if (ScreenObject.Workspace != null && ScreenObject.Workspace.TopLevelControl != null) {
					// && binds tighter than ||. A configurable flash object therefore always skips
					// the temporary add, and so does a WMP control that is already loading a
					// poster.
					if (tempAddedToWorkspace
						&& mediaControl != null && mediaControl.MediaContainer != null
						&& mediaControl.MediaContainer is WMPControl && ((WMPControl)mediaControl.MediaContainer).LoadingPoster
						|| this is ScreenObjectConfigurableFlashObject
						) {
						tempAddedToWorkspace = false;
					}
                    if (tempAddedToWorkspace) {
						ScreenObject.Workspace.DrawScreenObject(this);
						ScreenObject.Workspace.ScreenObjectsContainer.Invalidate();
                   }
				} else {
					CreateScreenObjectcontrol();
					InitializeControlProperties();
					// Reset before any worker starts, so that a signal left over from earlier work
					// cannot end the wait early.
					arePosterReady.Reset();
					if (this.Loaded) {
						UpdateScreenObjectProperties(true);
					}
					if (posterImage == null) {
						if (arePosterReady.WaitOne(5 * 60 * 1000)) { // 5 minutes to be safe
							// Applies a MediaHelper poster on this thread. For the flash path mh
							// is null, so the call returns at once and the poster is whatever the
							// worker set.
							mh_GotBitmap(this, EventArgs.Empty);
						} else {
							System.Diagnostics.Trace.WriteLine("Movie took more than 5 minutes to generate poster! " + ToString());
							if (dfoPosterLoadWorker != null) {
								dfoPosterLoadWorker.CancelAsync();
								if (dfoPosterLoadWorkerApplicationContext != null) {
									dfoPosterLoadWorkerApplicationContext.ExitThread();
								}
								// After the flash worker's loop is asked to exit, waits up to 5
								// seconds for its finally block to signal before the worker is
								// disposed.
								arePosterReady.Reset();
								arePosterReady.WaitOne(5 * 1000);
								dfoPosterLoadWorker.Dispose();
								dfoPosterLoadWorker = null;
							}
						}
					}
				}
			}
			// draw object in slide show
			System.Drawing.Drawing2D.GraphicsState gs = g.Save();
			g.InterpolationMode = InterpolationMode.HighQualityBicubic;
			if (posterImage != null) {
				RectangleF r = scaleFactor.ScaleRectangle(Bounds);
				r.Offset(drawingOffset);
				g.DrawImage(posterImage, r);
			} else {
				DrawPlaceHolder(g, scaleFactor, drawingOffset);
			}
			g.Restore(gs);
			// undo temporary add to workspace, keep documentWorkspace the same
			if (tempAddedToWorkspace && ScreenObject.Workspace != null && ScreenObject.Workspace.TopLevelControl != null) {
				DocumentWorkspace documentWorkspace = this.documentWorkspace;
				ScreenObject.Workspace.RemoveScreenObject(this);
				// Removing the object from the workspace changes documentWorkspace, so the saved
				// reference is put back.
				this.documentWorkspace = documentWorkspace;
			}
		}

		/// <summary>
		/// Scales and offsets Bounds to output coordinates and rounds them to whole pixels for the
		/// shared placeholder drawing.
		/// </summary>
		void DrawPlaceHolder(Graphics g, ScaleFactor sf, PointF offset) {
			RectangleF r = sf.ScaleRectangle(Bounds); r.Offset(offset);
			Rectangle rect = r.RoundRectangleToNearest();
			DrawPlaceHolder(g, rect);
		}

		/// <summary>
		/// Uses device coordinates when a workspace exists, and the plain integer bounds otherwise.
		/// </summary>
		void DrawPlaceHolder(Graphics g) {
			Rectangle rect;
			if (ScreenObject.Workspace != null) {
				rect = DeviceBounds;
			} else {
				rect = IntBounds;
			}
			DrawPlaceHolder(g, rect);
		}

		/// <summary>
		/// Draws a black border with the icon above the friendly name. The icon and name block is
		/// centred vertically, and each part is centred horizontally, each shifted by 1 pixel. For
		/// example, an area of 0..100 by 0..60 with a 24-pixel icon and an 80x40 block puts the
		/// icon at (39,11) and the name at (11,35).
		/// </summary>
		void DrawPlaceHolder(Graphics g, Rectangle area) {
			System.Drawing.Drawing2D.GraphicsState gs = g.Save();
			// black border
			g.DrawRectangle(Pens.Black, area);
			Size iconSize = Size.Empty;
			if (mediaType == MediaType.Video) {
				iconSize = placeHolderIconVideo.Size;
			} else {
				iconSize = placeHolderIconAudio.Size;
			}
			using (Font font = new Font("Arial", 10)) {
				string text = FriendlyName;
				SizeF sz = g.MeasureString(text, font);
				Size nameSize = new Size(Math.Max((int)(sz.Width + 0.5), iconSize.Width), (int)(sz.Height + 0.5) + iconSize.Height);
				// icon
				int x = (area.Right + area.Left - iconSize.Width) / 2 + 1;
				int y = (area.Bottom + area.Top - nameSize.Height) / 2 + 1;
				if (mediaType == MediaType.SoundOnly) {
					g.DrawImage(placeHolderIconAudio, x, y);
				} else {
					g.DrawIcon(placeHolderIconVideo, x, y);
				}
				// media name
				x = (area.Right + area.Left - nameSize.Width) / 2 + 1;
				y += iconSize.Height;
				using (SolidBrush sb = new SolidBrush(Color.Black)) {
					g.DrawString(text, font, sb, x, y);
				}
			}
			g.Restore(gs);
		}
		#region event raising
		/// <summary>
		/// Raised from mediaControl_ReachedEnd after the full-screen and close-on-finish handling.
		/// </summary>
		public event System.EventHandler ReachedEnd;

		#endregion
		/// <summary>
		/// A left double-click always plays. A single left click plays only when PlayOnClick is set
		/// and the object is Locked or the main form is Posing. Returning after Play keeps the
		/// final check from stopping the media just started; any other click stops playing media.
		/// </summary>
		public override void OnMouseDown(object sender, MouseEventArgs e) {
			base.OnMouseDown(sender, e);
			if (e.Button == MouseButtons.Left) {
				if (e.Clicks > 1 || (PlayOnClick && (Locked || (((MainForm)ScreenObject.Workspace.FindForm()).Posing)))) {
					this.Play();
					return;
				}
			}
			if (Playing == true) this.Stop();
		}

		/// <summary>
		/// Handles the WMP MediaOpened event hooked in the URL setter, and is also called by the
		/// dispose timer. It pauses unless playback was wanted and sizes zero-sized bounds. For a
		/// video without a poster it starts a brief playback that ScreenObjectMedia_MediaPlaying
		/// and ScreenObjectMedia_MediaPaused turn into a captured frame.
		/// </summary>
		public void screenObjectMedia_MediaOpened(object s, EventArgs e) {
			if (!playWhenOpened && !playCalled) {
                this.mediaControl.Playing = false;
			}
			this.initialMediaSize = mediaControl.ActualMediaSize;

			bool Refresh = false;
			bool tempAddedToWorkspace = mediaType == MediaType.Video && posterImage == null;
			if (this.Bounds.Height == 0 || this.Bounds.Width == 0) {
				if (mediaType == MediaType.Video) {
					if (((float)this.initialMediaSize.Width) / this.initialMediaSize.Height == 1.5F) this.initialMediaSize.Width = this.initialMediaSize.Height * 4 / 3;
					if (m_templateBounds == RectangleF.Empty) {
						this.Bounds = new RectangleF(this.Bounds.Left - initialMediaSize.Width / 2, this.Bounds.Top - initialMediaSize.Height / 2, initialMediaSize.Width, initialMediaSize.Height);
					} else {
						this.Bounds = m_templateBounds;
						this.Bounds = Bounds.GetProportionalBounds(this.initialMediaSize);
					}

				} else {
					ScaleFactor sf = ScaleFactor.OneToOne;
					if (ScreenObject.Workspace != null) sf = ScreenObject.Workspace.ContentAreaScaleFactor;
					SizeF sz = GetPlaceHolderSize();
					sz = sf.UnscaleSize(sz);
					this.Bounds = new RectangleF(this.Bounds.Left - sz.Width / 2, this.Bounds.Top - sz.Height / 2, sz.Width, sz.Height);
					this.visibleInPresentation = false;
				}
				IsSelected = true;
				Refresh = true;
			}

			if (tempAddedToWorkspace) {
				// During the poster-only playback, full screen is switched off, and playCalled is
				// restored afterwards because Play sets it to true.
				bool oldFullScreen = this.FullScreen;
				this.FullScreen = false;
				bool oldPlayCalled = playCalled;

				if (this.mediaControl.MediaContainer is WMPControl) {
					((WMPControl)mediaControl.MediaContainer).MediaPlaying += new EventHandler(ScreenObjectMedia_MediaPlaying);
					((WMPControl)mediaControl.MediaContainer).MediaPaused += new EventHandler(ScreenObjectMedia_MediaPaused);
				}
				this.Play();

				this.FullScreen = oldFullScreen;
				playCalled = oldPlayCalled;
				Refresh = true;
			}

			// The control stays alive while a poster is being captured or the user is playing;
			// otherwise it is disposed.
			if (!playCalled && !tempAddedToWorkspace)
				DisposeObjectcontrol();
			playCalled = false;
			if (Refresh) ScreenObject.Workspace.UpdateSlideSetControl();
		}

		/// <summary>
		/// Pauses the poster-only playback as soon as it starts, which then raises MediaPaused. It
		/// does nothing once a poster exists or during real playback.
		/// </summary>
		void ScreenObjectMedia_MediaPlaying(object sender, EventArgs e) {
			if (posterImage != null || playCalled) return;
			this.mediaControl.Pause();
		}

		/// <summary>
		/// Waits 100 ms before capturing a frame from the paused control. If no frame is available,
		/// the media is treated as sound-only from then on. The control is then stopped, which
		/// removes and disposes it.
		/// </summary>
		void ScreenObjectMedia_MediaPaused(object sender, EventArgs e) {
			if (posterImage != null || playCalled) return;
			Thread.Sleep(100);
			(mediaControl.MediaContainer as WMPControl).CreatePosterFromControl();
			if (MediaControl.Poster != null) posterImage = new Bitmap(MediaControl.Poster);
			else this.mediaType = MediaType.SoundOnly; 
			if (!playCalled) Stop();
			playCalled = false;
			ScreenObject.Workspace.UpdateSlideSetControl();
		}

		[Browsable(false)]
		public Bitmap Poster {
			get { return posterImage; }
		}
		[Browsable(false)]

		public MediaControl MediaControl {
			get { return mediaControl; }
			set { mediaControl = value; }
		}

		/// <summary>
		/// Keeps the live control's rectangle in step with the object: in device coordinates
		/// through the workspace, or rounded when there is none. The inner QT player is resized to
		/// fill its container.
		/// </summary>
		public override RectangleF Bounds {
			get {
				return base.Bounds;
			}
			set {
				base.Bounds = value;
				// update media control dimention
				if (mediaControl != null) {
					if (ScreenObject.Workspace != null) {
						mediaControl.Bounds = ScreenObject.Workspace.RectangleToDevice(value);
					} else {
						mediaControl.Bounds = value.RoundRectangleToNearest();
					}
					if (mediaControl.MediaContainer is QTControl && mediaControl.MediaContainer.Size != Size.Empty) {
						mediaControl.MediaContainer.ControlledPlayer.Bounds = new Rectangle(new Point(0, 0), mediaControl.MediaContainer.Size);
					}
				}
			}

		}

		[Browsable(false)]
		public RectangleF TemplateBounds {
			get { return m_templateBounds; }
			set { m_templateBounds = value; }
		}

		/// <summary>
		/// Like the Bounds setter, but with an explicit scale factor. It needs an existing control.
		/// </summary>
		public void SetMediaControlBounds(ScaleFactor scaleFactor) {
			mediaControl.Bounds = scaleFactor.ScaleRectangle(Bounds).RoundRectangleToNearest();
			if (mediaControl.MediaContainer is QTControl && mediaControl.MediaContainer.Size != Size.Empty) {
				mediaControl.MediaContainer.ControlledPlayer.Bounds = new Rectangle(new Point(0, 0), mediaControl.MediaContainer.Size);
			}
		}

		/// <summary>
		/// Moves a live control to the device point of the new position; this requires
		/// ScreenObject.Workspace.
		/// </summary>
		public override Position Position {
			get {
				return base.Position;
			}
			set {
				base.Position = value;
				// update media position
				if (mediaControl != null) {
					mediaControl.Location = ScreenObject.Workspace.PointToDevice(position.ToPoint());
				}
			}
		}

		[Browsable (false)]
		public override ObjectSize ObjectSize {
			get {
				return base.ObjectSize;
			}
			set {
				// A live control is resized to the new size scaled by the workspace content-area
				// factor.
				base.ObjectSize = value;
				if (mediaControl != null) {
					// update media size
					ScaleFactor sf = ScreenObject.Workspace.ContentAreaScaleFactor;
					mediaControl.Size = sf.ScaleSize(Size.Round(this.ObjectSize.ToSize()));
				}
			}
		}

		[Category("Properties")]
		[Browsable(false)]
		[ReadOnly(true)]
		public string URL {
			get { return url; }
			set {
				string oldURL = url;
				this.url = value;
				if (mediaControl != null
					&& !String.IsNullOrEmpty(value)) {
					// Assigning the same URL again, as Play does, reloads the file but keeps the
					// current poster.
					bool copy = oldURL != url;
					if (mediaControl.MediaContainer != null) {
						if (mediaControl.MediaContainer is WMPControl) {
							((WMPControl)mediaControl.MediaContainer).MediaOpened -= new EventHandler(screenObjectMedia_MediaOpened);
						}
					}
					if (!playCalled) {
						if (copy) {
							if (posterImage != null) {
								posterImage.Dispose();
							}
							posterImage = null;
						}
					}
					mediaControl.PosterHint = posterImage;
					mediaControl.URL = value;
					if (mediaControl.MediaContainer != null) {
						loaded = true;
						this.initialMediaSize = mediaControl.ActualMediaSize;
						// The poster is taken from the control for non-audio media, either when
						// the URL changed and nothing is playing, or when there is no poster yet.
						if (mediaType != MediaType.SoundOnly
							&& (!playCalled && copy || posterImage == null)) {
							// refresh the poster whenever the URL changes
							if (mediaControl.Poster != null) {
								if (posterImage != null) {
									posterImage.Dispose();
								}
								posterImage = new Bitmap(mediaControl.Poster);
							}
						}
						// The MediaOpened handler is detached before the reload and attached again
						// afterwards, so it is never hooked twice.
						if (mediaControl.MediaContainer is WMPControl) {
							((WMPControl)mediaControl.MediaContainer).MediaOpened += new EventHandler(screenObjectMedia_MediaOpened);
						}
					} else {
						loaded = false;
					}
				}
			}
		}

		/// <summary>
		/// Changing the type does not reload or resize anything.
		/// </summary>
		public MediaType MediaType {
			get { return mediaType; }
			set {
				mediaType = value;
			}
		}

		/// <summary>
		/// Runs itself again on the control's thread when needed. It disposes the poster and closes
		/// the control directly, without the delayed-dispose timer.
		/// </summary>
		public void UnloadMovie() {
			if (mediaControl != null && mediaControl.InvokeRequired) {
				mediaControl.Invoke((MethodInvoker)delegate{UnloadMovie();});
				return;
			}
			if (posterImage != null) {
				posterImage.Dispose();
			}
			posterImage = null;
			if (mediaControl != null) {
				mediaControl.Close();
				mediaControl.Dispose();
				mediaControl = null;
			}
		}

		public bool Loaded {
			get { return loaded; }
			set { loaded = value; }
		}

		static bool checkedQuickTime;
		static bool isQuickTimeInstalled;
		/// <summary>
		/// Probes once by constructing and disposing a QTControl; any exception means false. The
		/// answer is cached in static fields for the life of the process.
		/// </summary>
		public static bool IsQuickTimeInstalled {
			get {
				if (!checkedQuickTime) {
					try {
						QTControl control = new QTControl();
						control.Dispose();
						isQuickTimeInstalled = true;
					} catch (Exception) {
						isQuickTimeInstalled = false;
					}
					checkedQuickTime = true;
				}
				return isQuickTimeInstalled;
			}
		}

		[Browsable(false)]
		[ReadOnly(true)]
		[Category("Properties")]
		public string UrlString {
			get { return url; }
			set {
				url = value;
				DetermineMediaTypeFromExtension();
			}
		}

		[Description("File Name")]
		public string FriendlyName {
			get {
				return m_friendlyName;
			}
			set {
				m_friendlyName = value;
			}
		}

		[Browsable(false)]
		public string SubType {
			get { return subtype; }
			set { subtype = value; }
		}

		/// <summary>
		/// Setting the real property also updates its Dummy twin. Editing the twin in the grid
		/// reaches the real property only through propertyGrid1_PropertyValueChanged, matched by
		/// DisplayName.
		/// </summary>
		[Browsable(false)]
		public virtual bool VisibleInPresentation {
			get { return visibleInPresentation; }
			set { 
				visibleInPresentation = value;
				this.dummyVisibleInPresentation = value;
			}
		}

		bool dummyVisibleInPresentation;
		[ Description("If this is false, movie preview will not be visible in presentation.")]
		[DisplayName("Visible In Presentation")]
		[Category("Properties")]
		public bool DummyVisibleInPresentation {
			get { return dummyVisibleInPresentation; }
			set { dummyVisibleInPresentation = value; }
		}

		[Browsable(false)]
		public bool Repeat {
			get {
				return repeat;
			}
			set {
				repeat = value;
				this.dummyRepeat = value;
			}
		}

		bool dummyRepeat;
		[Category("Properties")]
		[DisplayName("Repeat")]
		[Description("Movie will repeat when played.")]
		public bool DummyRepeat {
			get { return dummyRepeat; }
			set { dummyRepeat = value; }
		}

		[Browsable(false)]
		public bool PlayOnClick {
			get { return playOnClick; }
			set {
				playOnClick = value;
				this.dummyPlayOnClick = value;
			}
		}

		[Browsable(false)]
		public bool PlayWhenOpened {
			get { return playWhenOpened; }
			set { playWhenOpened = value; }
		}

		bool dummyPlayOnClick;
		[Description("Movie will play when clicked in presentation.")]
		[Category("Properties")]
		[DisplayName("Play On Click")]
		public bool DummyPlayOnClick {
			get { return dummyPlayOnClick; }
			set { dummyPlayOnClick = value; }
		}

		[Browsable(false)]
		public bool CloseOnFinish {
			get {
				return closeOnFinish;
			}
			set {
				closeOnFinish = value;
				this.dummyCloseOnFinish = value;
			}
		}

		/// <summary>
		/// Starts true to match closeOnFinish, so the grid shows the right default before anything
		/// is set.
		/// </summary>
		bool dummyCloseOnFinish = true;
		[Description("Movie will stay open when finished.")]
		[DisplayName("Close On Finish")]
		[Category("Properties")]
		public bool DummyCloseOnFinish {
			get { return dummyCloseOnFinish; }
			set { dummyCloseOnFinish = value; }
		}

		[Browsable(false)]
		public bool Maximized {
			get {
				return maximized;
			}
			set {
				maximized = value;
				this.dummyMaximized = value;
			}
		}

		bool dummyMaximized;
		[DisplayName("Maximized")]
		[Browsable(false)]
		[Category("Properties")]
		[Description("Movie play as large as possible while maintaining its aspect ratio.")]
		public bool DummyMaximized {
			get { return dummyMaximized; }
			set { dummyMaximized = value; }
		}

		[Browsable(false)]
		public bool PlayTransparently {
			get {
				return playTransparently;
			}
			set {
				playTransparently = value;
				this.dummyPlayTransparently = value;
			}
		}

		bool dummyPlayTransparently;
		[Browsable(false)]
		[DisplayName("PlayTransparently")]
		[Category("Properties")]
		[Description("Whether background of flash movies should be transparent.")]
		public bool DummyPlayTransparently {
			get { return dummyPlayTransparently; }
			set { dummyPlayTransparently = value; }
		}

		[Browsable(false)]
        public AutoPlay AutoPlay {
			get {
				return autoplay;
			}
			set {
				autoplay = value;
                // The dummy gets its own copy, so grid edits to it never change the live AutoPlay
                // instance in place.
                this.dummyAutoPlay = new AutoPlay(value.Play, value.Delay);
			}
		}

        AutoPlay dummyAutoPlay = new AutoPlay(true, 1);
		[Category("Properties")]
		[Description("Movie participates in autoplay and the delay after the previous movie before it starts playing.")]
		[DisplayName("AutoPlay")]
        public AutoPlay DummyAutoPlay {
			get { return dummyAutoPlay; }
			set { dummyAutoPlay = value; }
		}

		[Browsable(false)]
		public bool FullScreen {
			get {
				return fullScreen;
			}
			set {
				fullScreen = value;
				this.dummyFullScreen = value;
			}
		}

		bool dummyFullScreen;
		[DisplayName("Full Screen")]
		[Category("Properties")]
		public bool DummyFullScreen {
			get { return dummyFullScreen; }
			set { dummyFullScreen = value; }
		}

		/// <summary>
		/// Reports false, and ignores assignment, while there is no control.
		/// </summary>
		[Category("Properties")]
		public bool Playing {
			get {
				if (mediaControl == null) return false;
				return mediaControl.Playing;
			} 
			set {
				if (mediaControl == null) return;
				mediaControl.Playing = value;
			}
		}

		[Browsable(false)]
		public bool ControllerVisible {
			get {
				return showController;
			}
			set {
				showController = value;
				this.dummyControllerVisible = value;
			}
		}

		bool dummyControllerVisible;
		[DisplayName("Controller Visible")]
		[Category("Properties")]
		public bool DummyControllerVisible {
			get { return dummyControllerVisible; }
			set { dummyControllerVisible = value; }
		}

		[DisplayName("Change Media")]
		[Browsable(false)]
		public string ChangeMedia {
			get { return changeMedia; }
			set { changeMedia = value; }
		}

		[Browsable(false)]
		public Size InitialMediaSize {
			get { return initialMediaSize; }
		}

		/// <summary>
		/// Kept in its own location field. It moves a live control to the device point and
		/// repositions the tracker knobs.
		/// </summary>
		[Browsable(false)]
		public Point Loaction {
			get {
				return location;
			}
			set {
				location = value;
				if (mediaControl != null) {
					mediaControl.Location = ScreenObject.Workspace.PointToDevice(location);
				}
				if (m_tracker != null) {
					m_tracker.RepositionKnobs();
				}
			}
		}

		#region Player Controls
		// need virtual method
		public virtual void Stop() {
			if (mediaControl != null) {
				mediaControl.Stop();
                if (mediaControl.Parent != null) {
				    mediaControl.Parent.Controls.Remove(mediaControl);
                }
				DisposeObjectcontrol();
				playCalled = false;
			}
			documentWorkspace.ScreenObjectsContainer.Invalidate(SelectionDeviceBounds);
		}

		public void Play() {
			this.Play(false);
		}

		public void Play(Control parent) {
			this.Play(false, parent);
		}
		public void PlayAuto() {
			this.Play(true);
		}

		/// <summary>
		/// Does nothing if the file is missing or not Loaded. A control already in the container,
		/// or a flash player already visible, is simply resumed. Otherwise playCalled is set, the
		/// control is created and loaded if needed, and it is configured and started.
		/// </summary>
		void Play(bool isAutoPlay, Control Container) {
			if (!File.Exists(url) || !Loaded) {
				return;
			}
			if (mediaControl != null && Container.Controls.Contains(mediaControl)) {
				if (!Playing) mediaControl.Play();
				return;
			}
			if (mediaControl != null) {
                if (mediaControl.MediaContainer is SWFControl
                    || mediaControl.MediaContainer is ConfigurableFlashOjectControl
                    ) {
					MediaContainerControl mcc = mediaControl.MediaContainer;
					if (mcc.ControlledPlayer.Visible) {
						if (!Playing) mediaControl.Play();
						return;
					}
				}
			}
			playCalled = true;
            if (ScreenObject.Workspace != null) {
                IsSelected = false;
            }
			if (mediaControl == null) {
				CreateScreenObjectcontrol();
				InitializeControlProperties();
				UpdateScreenObjectProperties();
			}
			if (!isAutoPlay) {
				// Auto-play never repeats; only a manual play honours Repeat.
				mediaControl.Repeat = Repeat;
			} else {
				mediaControl.Repeat = false;
			}
			mediaControl.ControllerVisible = this.ControllerVisible;
			mediaControl.FullScreenMode = this.FullScreen;
			if (mediaType == MediaType.Video
				&& !(mediaControl.MediaContainer is SWFControl)
                && !(mediaControl.MediaContainer is ConfigurableFlashOjectControl)
				) {
				// Only non-flash video controls are placed in the container. Audio plays without a
				// visible control, and flash controls are given the parent through ParentControl.
				Container.Controls.Add(mediaControl);
			}
			URL = URL; // force any conversion errors to be reported (such as Error getting AVI informationHRESULT:0x800C0005)
			if (mediaControl.MediaContainer is SWFControl
                || mediaControl.MediaContainer is ConfigurableFlashOjectControl
                ) {
                if (mediaControl.MediaContainer is SWFControl) {
                    ((SWFControl)mediaControl.MediaContainer).ParentControl = Container;
                    ((SWFControl)mediaControl.MediaContainer).PlayTransparently = PlayTransparently;
                } else {
                    ((ConfigurableFlashOjectControl)mediaControl.MediaContainer).ParentControl = Container;
                    ((ConfigurableFlashOjectControl)mediaControl.MediaContainer).PlayTransparently = PlayTransparently;
                }
			}
			mediaControl.Play();
			// FullScreenMode is applied again after Play.
			mediaControl.FullScreenMode = FullScreen;
		}

		void Play(bool isAutoPlay) {
			  Play(isAutoPlay, ScreenObject.Workspace.ScreenObjectsContainer);
		}
		#endregion

		/// <summary>
		/// Adds a separator and disables rotation when common items exist. Play-control items
		/// depend on the control's current state, and each is enabled only when the media is
		/// Loaded.
		/// </summary>
		public override void AddAdditionalContextMenuItems(ContextMenuStrip contextMenu) {
			AddCommonMenuItems(contextMenu);
			if (contextMenu.Items.Count > 0) {
				contextMenu.Items.Add(new ToolStripSeparator());
				ToolStripItem[] items = contextMenu.Items.Find("RotationMenuItem", false);
				if (items.Length > 0) {
					items[0].Enabled = false;
				}
			}

			contextMenu.Items.Add("&Properties", null, new EventHandler(PropertiesHandler));
			ToolStripItem item = null;
			// Play is offered when there is no control, when it is not playing, or when it is in
			// full screen.
			if (mediaControl == null || !mediaControl.Playing || mediaControl.FullScreenMode) {
				item = contextMenu.Items.Add("&Play", null, new EventHandler(PlayHandler));
				item.Enabled = this.Loaded;
			}

			if (mediaControl != null && !mediaControl.Paused && Playing && mediaControl.FullScreenMode) {
				item = contextMenu.Items.Add("Pause", null, new EventHandler(this.PauseHandler));
				item.Enabled = this.Loaded;
			}

			if (mediaControl != null && !mediaControl.Stopped) {
				item = contextMenu.Items.Add("&Stop", null, new EventHandler(this.StopHandler));
				item.Enabled = this.Loaded;
			}

			if (mediaControl != null && !mediaControl.ControllerVisible && mediaControl.FullScreenMode) {
				item = contextMenu.Items.Add("&Show Controller", null, new EventHandler(this.ShowBottomHandler));
				item.Enabled = this.Loaded;
			}

			if (mediaControl != null && mediaControl.ControllerVisible && mediaControl.FullScreenMode) {
				item = contextMenu.Items.Add("&Hide Controller", null, new EventHandler(this.HideBottomHandler));
				item.Enabled = this.Loaded;
			}
			if (mediaControl == null || !mediaControl.FullScreenMode) {
				item = contextMenu.Items.Add("&Full Screen Mode", null, new EventHandler(this.FullScreenHandler));
				item.Enabled = this.Loaded;
			}

			if (mediaControl != null && mediaControl.FullScreenMode) {
				item = contextMenu.Items.Add("&Normal Screen Mode", null, new EventHandler(this.NormalScreenHandler));
				item.Enabled = this.Loaded;
			}

			contextMenu.Items.Add("&Convert to template", null, new EventHandler(MakeTemplateHandler));
		}
		/// <summary>
		/// Fills the media dialog from the current settings and applies the edits on OK. A
		/// different file is imported through MediaManager, whose returned key becomes the new URL;
		/// the object is then resized into its old area. Toggling transparency on an .swf file
		/// rebuilds the poster the same way. Any exception while applying clears the URL.
		/// </summary>
		public void PropertiesHandler(object sender, EventArgs e) {
			using (SetMediaProperties propForm = new SetMediaProperties()) {
				FileInfo fi = new FileInfo(URL);

				try {
					propForm.FileName = FriendlyName + Path.GetExtension(url);
					propForm.FileLocation = fi.DirectoryName;
					propForm.ActualName = fi.Name;
					propForm.VisibleInPresentation = VisibleInPresentation;
					propForm.PlayWhenClicked = PlayOnClick;
					propForm.ShowController = ControllerVisible;
					propForm.Repeat = Repeat;
					propForm.CloseWhenFinished = CloseOnFinish;
					propForm.PlayFullScreen = FullScreen;
					propForm.MaximizedWindow = Maximized;
					propForm.PlayTransparently = PlayTransparently;
					propForm.PlayAutomatically = AutoPlay.Play;
					propForm.Delay = AutoPlay.Delay;
				} catch {
					propForm.FileName = "";
					propForm.FileLocation = "";
				}
				propForm.ShowDialog();
				if (propForm.DialogResult == DialogResult.OK) {
					try {
						OnScreenObjectChanging();
						VisibleInPresentation = propForm.VisibleInPresentation;
						PlayOnClick = propForm.PlayWhenClicked;
						ControllerVisible = propForm.ShowController;
						Repeat = propForm.Repeat;
						CloseOnFinish = propForm.CloseWhenFinished;
						FullScreen = propForm.PlayFullScreen;
						Maximized = propForm.MaximizedWindow;
						bool playTransparently = PlayTransparently;
						PlayTransparently = propForm.PlayTransparently;
                        AutoPlay.Play = propForm.PlayAutomatically;
						AutoPlay.Delay = propForm.Delay;

						string filename = propForm.FileLocation + "\\" + propForm.ActualName;
						string fileName = fi.DirectoryName + "\\" + FriendlyName + Path.GetExtension(url);

						if (filename != URL) {
							string oldMD5 = URL;
							MediaManager.SharedInstance.Save();
                            string md5 = MediaManager.SharedInstance.AddImage(filename, ScreenObject.Workspace.InteractDocument.ID);
							// A null key means the import failed; pending MediaManager changes are
							// discarded and the object keeps its old media.
							if (md5 == null) {
                                MessageBox.Show("The media could not be added to the local media manager.");
                                MediaManager.SharedInstance.DiscardChanges();
							} else {
                                MediaManager.SharedInstance.RemoveFirstInstanceOfActivityIDForMedia(ScreenObject.Workspace.InteractDocument.ID, oldMD5);
							    FriendlyName = Path.GetFileNameWithoutExtension(filename);
								documentWorkspace.ScreenObjectsContainer.Invalidate(SelectionDeviceBounds);
								RectangleF oldBounds = Bounds;
								// Collapsing the object to a zero-size rectangle at its centre,
								// with the old rectangle as template, makes
								// UpdateScreenObjectProperties fit the new media into the old
								// area.
								this.Bounds = new RectangleF(new PointF(Left + Width / 2, Top + Height / 2), new SizeF(0, 0));
								m_templateBounds = oldBounds;
								CreateScreenObjectcontrol();
								URL = md5;
								if (mediaControl != null && mediaControl.MediaContainer != null
									&& (mediaControl.MediaContainer is WMPControl)) {
									((WMPControl)mediaControl.MediaContainer).currentMediaSize = Size.Empty;
								}
								UpdateScreenObjectProperties();
								documentWorkspace.Widgets.MediaListForm.Slide = ScreenObject.Workspace.Slide;
								documentWorkspace.ScreenObjectsContainer.Invalidate(SelectionDeviceBounds);
								documentWorkspace.ScreenObjectsContainer.Update();
								if (mediaControl != null) {
									mediaControl.Refresh();
								}
								MediaManager.SharedInstance.Save();
							}
						} else {
							if (playTransparently != PlayTransparently && Path.GetExtension(url).ToLower() == ".swf") {
								if (posterImage != null) {
									posterImage.Dispose();
								}
								posterImage = null;
								documentWorkspace.ScreenObjectsContainer.Invalidate(SelectionDeviceBounds);
								RectangleF oldBounds = Bounds;
								this.Bounds = new RectangleF(new PointF(Left + Width / 2, Top + Height / 2), new SizeF(0, 0));
								m_templateBounds = oldBounds;
								CreateScreenObjectcontrol();
								URL = url;
								UpdateScreenObjectProperties();
								documentWorkspace.ScreenObjectsContainer.Invalidate(SelectionDeviceBounds);
                                documentWorkspace.ScreenObjectsContainer.Update();
                                if (mediaControl != null) {
									mediaControl.Refresh();
								}
							}
						}
						OnScreenObjectChanged();
					} catch {
						URL = "";
						if (mediaControl != null) {
							mediaControl.Refresh();
						}
					}
				}
			}
		}

		public void PlayHandler(object sender, EventArgs e) {
			this.Play();
		}

		public void PauseHandler(object sender, EventArgs e) {
			this.mediaControl.Pause();
		}

		public void StopHandler(object sender, EventArgs e) {
			this.Stop();
		}

		public void ShowBottomHandler(object sender, EventArgs e) {
			this.mediaControl.ShowController();
		}

		public void HideBottomHandler(object sender, EventArgs e) {
			this.mediaControl.HideController();
		}

		/// <summary>
		/// A control that does not exist yet is created by playing first. It is taken out of the
		/// container before going full screen. Exceptions are swallowed.
		/// </summary>
		public void FullScreenHandler(object sender, EventArgs e) {
			try {
				// Media at rest has no control; it is played, as Play makes one, and then goes full
				// screen.
				if (mediaControl == null) {
					Play();
				}
				if (mediaControl.Parent != null) {
					ScreenObject.Workspace.ScreenObjectsContainer.Controls.Remove(mediaControl);
				}
				mediaControl.ShowFullScreen();
			} catch {}
		}

		/// <summary>
		/// A non-flash video control is put back into the container before the normal window is
		/// restored.
		/// </summary>
		public void NormalScreenHandler(object sender, EventArgs e) {
			if (mediaType == MediaType.Video
				&& !(mediaControl.MediaContainer is SWFControl) 
                && !(mediaControl.MediaContainer is ConfigurableFlashOjectControl)
                ) {
				ScreenObject.Workspace.ScreenObjectsContainer.Controls.Add(mediaControl);
			}
			mediaControl.ShowNormalWindow();
		}

		/// <summary>
		/// Swaps this object for a graphic template at the same z-order, bounds and ID, selects the
		/// template, and records the change in history with a clone of this object.
		/// </summary>
		public void MakeTemplateHandler(object sender, EventArgs e) {
			ScreenObject.Workspace.Deselect();
            ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(SelectionDeviceBounds);
			int zOrder = this.ZOrder;
			ScreenObject.Workspace.Slide.ScreenObjects.Remove(this);
			ScreenObjectGraphicTemplate screenObject = new ScreenObjectGraphicTemplate();
			screenObject.Bounds = Bounds;
			ScreenObject.Workspace.Slide.ScreenObjects.Add(screenObject, zOrder);
			ToolInfo toolInfo = ScreenObject.Workspace.GetToolInfo(typeof(GraphicTemplateScreenObjectTool));
			screenObject.ToolInfo = toolInfo;
			ScreenObject.Workspace.SelectScreenObject(screenObject);
            screenObject.ID = ID;
			HistoryAction action =
                new ScreenObjectHistoryAction(this.ToolInfo.Name, this.ToolInfo.Image,
									ScreenObject.Workspace, ScreenObject.Workspace.ActiveLayerIndex,
									ScreenObjectActionTypes.Modified, (ScreenObject)this.Clone(),
									ScreenObject.Workspace.Slide, zOrder);
			ScreenObject.Workspace.History.PushNewAction(action);
		}

		/// <summary>
		/// No thumbnail is produced; 0 is returned.
		/// </summary>
		public override int GetThumbnail(ThumbnailEditor thumbnailEditor) {
			return 0;
		}

		/// <summary>
		/// Writes a ScreenObject element of Type "Movie". Position and size are scaled for saving
		/// on clones, so the live values keep their scale. The Movie element holds Name,
		/// FileExtension without its dot, and Reference. For example, a URL ending in "clip.mp4"
		/// gives FileExtension "mp4" and Reference "clip".
		/// </summary>
		public override int Serialize(XmlWriter w) {
 			// The position and objectSize fields are refreshed from the current properties before
 			// they are cloned and written.
 			position = new Position(this.Position.X, this.Position.Y);
			SizeF size = new SizeF(this.ObjectSize.Width, this.ObjectSize.Height);
			objectSize = new ObjectSize(size);

			w.WriteStartElement("ScreenObject");
			w.WriteAttributeString("Type", "Movie");

			Position scaledPosition = (Position)(position.Clone());
			ObjectSize scaledSize = (ObjectSize)(objectSize.Clone());
			scaledPosition.ScaleSave();
			scaledSize.ScaleSave();
			// position
			scaledPosition.Serialize(w);
			// size
			scaledSize.Serialize(w);
			// properties
			w.WriteStartElement("Movie");
			w.WriteAttributeString("Name", FriendlyName);
			string ext = Path.GetExtension(URL);
			if (ext.Length > 0) {
				w.WriteAttributeString("FileExtension", ext.Substring(1));
			} else {
				w.WriteAttributeString("FileExtension", "");
			}
			w.WriteAttributeString("Reference", Path.GetFileNameWithoutExtension(URL));
			w.WriteEndElement();

			shadow.Serialize(w);

			w.WriteStartElement("Properties");
			w.WriteElementString("Visible", visibleInPresentation.ToString());
			w.WriteElementString("Repeat", repeat.ToString());
			w.WriteElementString("ShowController", showController.ToString());
			w.WriteElementString("PlayOnClick", playOnClick.ToString());
			w.WriteElementString("CloseOnFinish", closeOnFinish.ToString());
			w.WriteElementString("FullScreen", fullScreen.ToString());
			w.WriteElementString("Maximized", maximized.ToString());
			w.WriteElementString("PlayTransparently", playTransparently.ToString());
			w.WriteStartElement("AutoPlay");
            w.WriteAttributeString("Play", autoplay.Play.ToString());
			w.WriteAttributeString("Delay", autoplay.Delay.ToString());
			w.WriteEndElement();
			w.WriteEndElement(); // end properties

			w.WriteEndElement();
			return 0;
		}


		/// <summary>
		/// Returns false when Position, Size or Movie is missing or fails to parse, or when Shadow
		/// fails. Reference and FileExtension are joined and resolved to a path by MediaManager,
		/// and the media type follows from that extension. Properties is optional; both spellings
		/// of ShowController and AutoPlay are accepted.
		/// </summary>
		public override bool Deserialize(XmlNode ScreenObjectNode) {
			XmlElement positionNode = ScreenObjectNode["Position"];
			if (positionNode == null) {
				return false;
			}
			if (!position.Deserialize(positionNode)) {
				return false;
			}
			// Scaling X and Y value to saved resolution
			position.ScaleLoad();

			XmlElement sizeNode = ScreenObjectNode["Size"];
			if (sizeNode == null) {
				return false;
			}
			if (!objectSize.Deserialize(sizeNode)) {
				return false;
			}
			// Scaling ScreenObject Size to saved resolution
			objectSize.ScaleLoad();
			XmlElement movieNode = ScreenObjectNode["Movie"];
			if (movieNode == null) {
				return false;
			}
			if (movieNode.Attributes["Name"] != null) {
				FriendlyName = movieNode.Attributes["Name"].Value;
			}
			string ext = string.Empty;
			if (movieNode.Attributes["FileExtension"] != null) {
				ext = movieNode.Attributes["FileExtension"].Value;
			}
			string reference = string.Empty;
			if (movieNode.Attributes["Reference"] != null) {
				reference = movieNode.Attributes["Reference"].Value;
			}
			if (ext.Length > 0) {
				reference += "." + ext;
			}
            url = MediaManager.SharedInstance.MediaPathForFileName(reference);
			DetermineMediaTypeFromExtension();

			XmlElement shadowNode = ScreenObjectNode["Shadow"];
			if (shadowNode != null) {
				if (!shadow.Deserialize(shadowNode)) {
					return false;
				}
			}

			XmlElement propertiesNode = ScreenObjectNode["Properties"];
			if (propertiesNode != null) {
				XmlElement visibleNode = propertiesNode["Visible"];
				if (visibleNode != null) {
                    VisibleInPresentation = visibleNode.InnerText.BoolValue();
				}

				XmlElement repeatNode = propertiesNode["Repeat"];
				if (repeatNode != null) {
                    Repeat = repeatNode.InnerText.BoolValue();
				}

				XmlElement showcontrollerNode = propertiesNode["ShowController"];
				if (showcontrollerNode == null) {
					showcontrollerNode = propertiesNode["Showcontroller"];
				}
				if (showcontrollerNode != null) {
                    ControllerVisible = showcontrollerNode.InnerText.BoolValue();
				}

				XmlElement playOnClickNode = propertiesNode["PlayOnClick"];
				if (playOnClickNode != null) {
                    PlayOnClick = playOnClickNode.InnerText.BoolValue();
				}

				XmlElement closeOnFinishNode = propertiesNode["CloseOnFinish"];
				if (closeOnFinishNode != null) {
                    CloseOnFinish = closeOnFinishNode.InnerText.BoolValue();
				}

				XmlElement fullScreenNode = propertiesNode["FullScreen"];
				if (fullScreenNode != null) {
                    FullScreen = fullScreenNode.InnerText.BoolValue();
				}

				XmlElement playTransparentlyNode = propertiesNode["PlayTransparently"];
				if (playTransparentlyNode != null) {
                    // Assigned to the field, so DummyPlayTransparently keeps its earlier value.
                    playTransparently = playTransparentlyNode.InnerText.BoolValue();
				}

				XmlElement autoPlayNode = propertiesNode["AutoPlay"];
				if (autoPlayNode == null) {
					autoPlayNode = propertiesNode["Autoplay"];
				}
				int delay = 0;
				bool play = false;
				if (autoPlayNode != null) {
					XmlAttribute autoplayAttribute = autoPlayNode.Attributes["Play"];
					if (autoplayAttribute != null) {
                        play = autoplayAttribute.InnerText.BoolValue();
					}

					autoplayAttribute = autoPlayNode.Attributes["Delay"];
					if (autoplayAttribute != null) {
                        delay = autoplayAttribute.InnerText.IntValue();
					}
				}
                // When Properties exists but has no AutoPlay element, auto-play becomes off with
                // delay 0. Without Properties, the constructor default is kept.
                this.AutoPlay = new AutoPlay(play, delay);
			}
			return true;
		}

		#region Handlers
		/// <summary>
		/// Matches changed grid items by label, including AutoPlay's Play and Delay members, and
		/// copies the edited value into the real property. Each change is bracketed by
		/// OnScreenObjectChanging and OnScreenObjectChanged. It acts only when this object is
		/// selected and the grid shows a ScreenObjectMedia.
		/// </summary>
		protected override void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e) {
			base.propertyGrid1_PropertyValueChanged(s, e);
			if (ScreenObject.Workspace.propertyGrid1.SelectedObject is ScreenObjectMedia
                && IsSelected) {
				if (e.ChangedItem.Label == "Change Media") {
					OnScreenObjectChanging();
					try {
						if (mediaControl != null) {
							URL = mediaControl.ChangeMedia;
						}
					} catch {
						URL = "";
						mediaControl.Refresh();
					}
					OnScreenObjectChanged();
					mediaControl.Refresh();
				}

				if (e.ChangedItem.Label == "Controller Visible") {
					OnScreenObjectChanging();
					ControllerVisible = (bool)e.ChangedItem.Value;
					OnScreenObjectChanged();
				}

				if (e.ChangedItem.Label == "Visible In Presentation") {
					OnScreenObjectChanging();
					VisibleInPresentation = (bool)e.ChangedItem.Value;
					OnScreenObjectChanged();
				}

				if (e.ChangedItem.Label == "Repeat") {
					OnScreenObjectChanging();
					Repeat = (bool)e.ChangedItem.Value;
					OnScreenObjectChanged();
				}

				if (e.ChangedItem.Label == "Play On Click") {
					OnScreenObjectChanging();
					PlayOnClick = (bool)e.ChangedItem.Value;
					OnScreenObjectChanged();
				}

				if (e.ChangedItem.Label == "Close On Finish") {
					OnScreenObjectChanging();
					CloseOnFinish = (bool)e.ChangedItem.Value;
					OnScreenObjectChanged();
				}

				if (e.ChangedItem.Label == "Maximized") {
					OnScreenObjectChanging();
					Maximized = (bool)e.ChangedItem.Value;
					OnScreenObjectChanged();
				}

				if (e.ChangedItem.Label == "Full Screen") {
					OnScreenObjectChanging();
					this.FullScreen = (bool)e.ChangedItem.Value;
					OnScreenObjectChanged();
				}

				if (e.ChangedItem.Label == "Delay") {
					OnScreenObjectChanging();
                    this.AutoPlay = new AutoPlay(this.AutoPlay.Play, (int)e.ChangedItem.Value);
					OnScreenObjectChanged();
				}

				if (e.ChangedItem.Label == "Play") {
					OnScreenObjectChanging();
                    this.AutoPlay = new AutoPlay((bool)e.ChangedItem.Value, this.AutoPlay.Delay);
					OnScreenObjectChanged();
				}

				if (e.ChangedItem.Label == "AutoPlay") {
					OnScreenObjectChanging();
                    this.AutoPlay = (AutoPlay)e.ChangedItem.Value; 
					OnScreenObjectChanged();
				}
			}
		}

		void mediaControl_DoubleClick(object sender, EventArgs e) {
			Play();
		}

		/// <summary>
		/// Leaves full screen, stops the media if CloseOnFinish is set, and then raises this
		/// object's ReachedEnd.
		/// </summary>
		void mediaControl_ReachedEnd(object sender, System.EventArgs e) {
			if (fullScreen) {
				mediaControl.FullScreenMode = false;
			}
			if (CloseOnFinish) this.Stop();

			if (ReachedEnd != null) ReachedEnd(this, EventArgs.Empty);
		}

		/// <summary>
		/// A left click stops non-flash media. A flash control stops only on a double-click while
		/// unlocked. The object is selected unless it is Locked.
		/// </summary>
		protected virtual void mediaControl_MouseDown(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Left) {
				if (!(mediaControl.MediaContainer is SWFControl) 
                    && !(mediaControl.MediaContainer is ConfigurableFlashOjectControl)
					|| ((e.Clicks > 1) && !Locked)) {
					if(!Locked) IsSelected = true;
					Stop();
				}
			}
		}
		#endregion
        /// <summary>
        /// Keys entries by file name. An entry is created on first sight, with the name without its
        /// extension as Md5, and then gains one activity reference on each call. Repeated uses of
        /// the same file therefore share one entry.
        /// </summary>
        public override void GetMediaItems(Dictionary<string, MediaEntry> fileNames, string activityID, bool includeMediaItems) {
            string name;
            MediaEntry e;
            if (!includeMediaItems) return;
            name = Path.GetFileName(URL);
            if (name != null) {
                e = null;
                name = Path.GetFileName(name);
                fileNames.TryGetValue(name, out e);
                if (e == null) {
                    e = new MediaEntry();
                    e.Md5 = Path.GetFileNameWithoutExtension(name);
                    e.Extension = Path.GetExtension(name);
                    e.FriendlyName = FriendlyName + e.Extension;
                    fileNames[name] = e;
                }
                e.AddActivityReference(activityID);
            }
        }
		/// <summary>
		/// The friendly name is also what the five-minute poster timeout trace prints.
		/// </summary>
		public override string ToString() {
			return this.FriendlyName;
		}
	}
}

/*
 * Wraps a hosted ActiveX movie control behind the MediaContainerControl interface. The
 * playback-state properties are read from the movie's rate, where nonzero means playing, and most
 * setters swallow exceptions. Setting URL loads the movie and records its native size for
 * ActualMediaSize. It also fills the poster, either from a one-shot PosterHint or by copying the
 * poster frame through the clipboard. Callbacks from the control become base-class mouse events,
 * hide/show with saved bounds, or an end-of-movie notification. Close stops and disconnects the
 * movie and sets the hosted control field to null, so it has to be the last call.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AxQTOControlLib;
using Interact.Design.ScreenObjects;
using QTOLibrary;
namespace Interact.Design.ScreenObjects
{
	public class QTControl : MediaContainerControl
	{
		/// <summary>
		/// Guards Dispose so that base.Dispose runs only once per instance.
		/// </summary>
		private bool m_disposed;

		private AxQTOControlLib.AxQTControl axQTControl1;

		/// <summary>
		/// Bounds saved when status code 4097 hides the control, and restored when 4098 shows it
		/// again.
		/// </summary>
		private Rectangle prvWinBounds;

		[Category("Properties")]
		public AxQTControl MediaPlayer => axQTControl1;

		[Browsable(false)]
		public override Control ControlledPlayer => axQTControl1;

		[Category("Properties")]
		public override bool FullScreenMode
		{
			get
			{
				return axQTControl1.FullScreen;
			}
			// Any failure from the control is written to Trace instead of being thrown.
			set
			{
				try
				{
					axQTControl1.FullScreen = value;
				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex.ToString());
				}
			}
		}

		[Category("Properties")]
		public override bool Playing
		{
			get
			{
				// With no movie loaded this reports false. With a movie, any nonzero rate, forward
				// or backward, counts as playing.
				if (axQTControl1.Movie != null)
				{
					return ((IQTMovie)axQTControl1.Movie).Rate != 0f;
				}
				return false;
			}
			set
			{
				try
				{
					if (axQTControl1.Movie == null)
					{
						return;
					}
					// Playback starts at rate 1.0 only from rate zero. The end-of-movie listener
					// is added only when none exists, so repeated plays do not stack listeners.
					// Pausing through this setter removes every listener, which stops end
					// notifications until play starts again here.
					if (((IQTMovie)axQTControl1.Movie).Rate == 0f && value)
					{
						((IQTMovie)axQTControl1.Movie).Play(1.0);
						if (((IQTMovie)axQTControl1.Movie).EventListeners.Count == 0)
						{
							((IQTMovie)axQTControl1.Movie).EventListeners.Add(QTEventClassesEnum.qtEventClassStateChange, QTEventIDsEnum.qtEventMovieDidEnd, null, null);
						}
					}
					else if (((IQTMovie)axQTControl1.Movie).Rate > 0f && !value)
					{
						((IQTMovie)axQTControl1.Movie).Pause();
						((IQTMovie)axQTControl1.Movie).EventListeners.RemoveAll();
					}
				}
				catch
				{
				}
			}
		}

		public override bool Paused
		{
			// Returns the same value as Stopped: true when there is no movie or the rate is zero.
			get
			{
				if (axQTControl1.Movie != null)
				{
					return ((IQTMovie)axQTControl1.Movie).Rate == 0f;
				}
				return true;
			}
			set
			{
				try
				{
					if (axQTControl1.Movie == null)
					{
						return;
					}
					// Unlike Playing, this setter leaves the event listeners as they are.
					if (((IQTMovie)axQTControl1.Movie).Rate > 0f && value)
					{
						((IQTMovie)axQTControl1.Movie).Pause();
					}
					else if (((IQTMovie)axQTControl1.Movie).Rate == 0f && !value)
					{
						((IQTMovie)axQTControl1.Movie).Play(1.0);
					}
				}
				catch
				{
				}
			}
		}

		public override bool Stopped
		{
			get
			{
				if (axQTControl1.Movie != null)
				{
					return ((IQTMovie)axQTControl1.Movie).Rate == 0f;
				}
				return true;
			}
			set
			{
				try
				{
					if (axQTControl1.Movie == null)
					{
						return;
					}
					// Every assignment leaves full screen first, even when no rate change follows.
					FullScreenMode = false;
					if (((IQTMovie)axQTControl1.Movie).Rate > 0f && value)
					{
						((IQTMovie)axQTControl1.Movie).Stop();
					}
					else if (((IQTMovie)axQTControl1.Movie).Rate == 0f && !value)
					{
						((IQTMovie)axQTControl1.Movie).Play(1.0);
					}
				}
				catch
				{
				}
			}
		}

		[Category("Properties")]
		public override bool ControllerVisible
		{
			get
			{
				return axQTControl1.MovieControllerVisible;
			}
			set
			{
				try
				{
					if (axQTControl1.MovieControllerVisible != value)
					{
						axQTControl1.MovieControllerVisible = value;
					}
				}
				catch
				{
				}
			}
		}

		public override bool Repeat
		{
			get
			{
				if (axQTControl1.Movie != null)
				{
					return ((IQTMovie)axQTControl1.Movie).Loop;
				}
				return false;
			}
			set
			{
				// With no movie loaded this does nothing, so a value set before URL is assigned is
				// not kept.
				if (axQTControl1.Movie != null && ((IQTMovie)axQTControl1.Movie).Loop != value)
				{
					((IQTMovie)axQTControl1.Movie).Loop = value;
				}
			}
		}

		[Category("Properties")]
		[ReadOnly(true)]
		public override string URL
		{
			get
			{
				return axQTControl1.URL;
			}
			set
			{
				// Assigning the current URL again does nothing, so the poster and the media size
				// are kept.
				if (!(axQTControl1.URL == value))
				{
					if (m_imgPoster != null)
					{
						m_imgPoster.Dispose();
						m_imgPoster = null;
					}
					axQTControl1.ErrorHandling = 2;
					// The control fits the movie while it loads. At the end it is switched so that
					// the movie scales to the control.
					axQTControl1.Sizing = QTOControlLib.QTSizingModeEnum.qtControlFitsMovie;
					// A failed load is logged for COM errors and ignored otherwise. The steps
					// below continue with whatever Movie the control holds afterwards.
					try
					{
						axQTControl1.URL = value;
					}
					catch (COMException ex)
					{
						string text = "Error Code: " + ex.ErrorCode.ToString("X") + "\n";
						QTUtils qTUtils = new QTUtilsClass();
						text = text + "QT Error code : " + qTUtils.QTErrorFromErrorCode(ex.ErrorCode).ToString();
						Trace.WriteLine(ex.ToString());
					}
					catch (Exception)
					{
					}
					// When the load leaves no movie, the previous size stays in place.
					if (axQTControl1.Movie != null)
					{
						currentMediaSize = new Size(((IQTMovie)axQTControl1.Movie).Width, ((IQTMovie)axQTControl1.Movie).Height);
					}
					// A PosterHint is used once and then cleared, so the next URL change captures
					// the poster from the movie.
					if (PosterHint == null)
					{
						LoadPosterImage();
					}
					else
					{
						Poster = PosterHint;
						PosterHint = null;
					}
					axQTControl1.Sizing = QTOControlLib.QTSizingModeEnum.qtMovieFitsControl;
				}
			}
		}

		[Browsable(false)]
		private Size currentMediaSize = Size.Empty;

		public override void LoadPosterImage()
		{
			// The frame at PosterTime is copied to the system clipboard, replacing what it held,
			// and then read back as a bitmap. If the read fails, the old poster is kept.
			if (axQTControl1 != null && axQTControl1.Movie != null)
			{
				((IQTMovie)axQTControl1.Movie).CopyFrame(((IQTMovie)axQTControl1.Movie).PosterTime);
				object obj = null;
				try
				{
					obj = Clipboard.GetData(DataFormats.Bitmap);
				}
				catch (Exception)
				{
				}
				if (obj != null)
				{
					// The old poster is disposed only when a new bitmap replaces it.
					if (m_imgPoster != null)
					{
						m_imgPoster.Dispose();
					}
					m_imgPoster = (Bitmap)obj;
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (!m_disposed)
			{
				try
				{
					m_disposed = true;
				}
				finally
				{
					base.Dispose(disposing);
				}
			}
		}

		public override Size ActualMediaSize => currentMediaSize;

		public QTControl()
		{
			InitializeComponent();
		}

		public QTControl(ScreenObject screenObject)
			: base(screenObject)
		{
			InitializeComponent();
		}

		public override void Close()
		{
			// Listeners are removed before Disconnect so that no end event fires during teardown.
			if (axQTControl1.Movie != null)
			{
				((IQTMovie)axQTControl1.Movie).Stop();
				((IQTMovie)axQTControl1.Movie).EventListeners.RemoveAll();
				((IQTMovie)axQTControl1.Movie).Disconnect();
			}
			axQTControl1.URL = "";
			base.Controls.Remove(axQTControl1);
			axQTControl1 = null;
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QTControl));
			axQTControl1 = new AxQTOControlLib.AxQTControl();
			((System.ComponentModel.ISupportInitialize)axQTControl1).BeginInit();
			SuspendLayout();
			axQTControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			axQTControl1.Enabled = true;
			axQTControl1.Location = new System.Drawing.Point(0, 0);
			axQTControl1.Name = "axQTControl1";
			axQTControl1.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("axQTControl1.OcxState");
			axQTControl1.Size = new System.Drawing.Size(200, 200);
			axQTControl1.TabIndex = 0;
			axQTControl1.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(axQTControl1_PreviewKeyDown);
			axQTControl1.MouseDownEvent += new AxQTOControlLib._IQTControlEvents_MouseDownEventHandler(axQTControl1_MouseDownEvent);
			axQTControl1.MouseUpEvent += new AxQTOControlLib._IQTControlEvents_MouseUpEventHandler(axQTControl1_MouseUpEvent);
			axQTControl1.StatusUpdate += new AxQTOControlLib._IQTControlEvents_StatusUpdateEventHandler(axQTControl1_StatusUpdate);
			axQTControl1.QTEvent += new AxQTOControlLib._IQTControlEvents_QTEventEventHandler(axQTControl1_QTEvent);
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.Controls.Add(axQTControl1);
			base.Name = "QTControl";
			base.Location = new System.Drawing.Point(15, 15);
			Size = new System.Drawing.Size(200, 200);
			((System.ComponentModel.ISupportInitialize)axQTControl1).EndInit();
			ResumeLayout();
		}

		private void axQTControl1_QTEvent(object sender, AxQTOControlLib._IQTControlEvents_QTEventEvent e)
		{
			// Raises OnReachedEnd for this one event ID. The listener that produces these events
			// is added by the Playing setter.
			if (e.eventID == 1835363940)
			{
				OnReachedEnd();
			}
		}

		private void axQTControl1_MouseUpEvent(object sender, AxQTOControlLib._IQTControlEvents_MouseUpEvent e)
		{
			// Button 1 maps to left and button 2 to right, and any other button is ignored.
			// Coordinates are truncated to int, with a click count of 1.
			if (e.button == 1)
			{
				OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, (int)e.x, (int)e.y, 0));
			}
			else if (e.button == 2)
			{
				OnMouseUp(new MouseEventArgs(MouseButtons.Right, 1, (int)e.x, (int)e.y, 0));
			}
		}

		private void axWindowsMediaPlayer1_Resize(object sender, EventArgs e)
		{
			Refresh();
		}

		private void axQTControl1_MouseDownEvent(object sender, AxQTOControlLib._IQTControlEvents_MouseDownEvent e)
		{
			// While the controller is visible, presses with no movie loaded or below the movie's
			// height are not forwarded.
			if (ControllerVisible && (axQTControl1.Movie == null || e.y > (float)((IQTMovie)axQTControl1.Movie).Height))
			{
				return;
			}
			if (e.button == 1)
			{
				OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, (int)e.x, (int)e.y, 0));
			}
			else if (e.button == 2)
			{
				OnMouseDown(new MouseEventArgs(MouseButtons.Right, 1, (int)e.x, (int)e.y, 0));
			}
		}

		private void axQTControl1_StatusUpdate(object sender, AxQTOControlLib._IQTControlEvents_StatusUpdateEvent e)
		{
			// Only status type 0 is handled. Codes 4097 and 4098 hide and restore the control, and
			// all other codes are ignored.
			if (e.statusCodeType != 0)
			{
				return;
			}
			switch (e.statusCode)
			{
			case 4097:
				prvWinBounds = Bounds;
				Hide();
				break;
			case 4098:
				Bounds = prvWinBounds;
				Show();
				break;
			}
		}

		private void axQTControl1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				// Sets the control directly, so a failure here is not caught the way the
				// FullScreenMode setter catches it.
				axQTControl1.FullScreen = false;
			}
		}
	}
}

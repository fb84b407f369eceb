/*
 * Runs a chain of autoplay media on one slide, lets the user toggle playback, and starts or
 * configures the slide's configurable Flash objects. StartAutoplay picks the first media flagged
 * for autoplay, and DoAutoplay either starts it at once or arms a delay timer whose tick starts
 * it. When a started movie raises ReachedEnd, the handler moves on to the next flagged media in
 * slide order. m_autoPlayMovie holds the current or pending autoplay movie, and KillAutoPlay stops
 * the timer and clears it. Slide must be set first; with no slide, every lookup returns null and
 * nothing plays.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

using Interact.Design.ScreenObjects;

using Lorvator.Flash;
using Lorvator.Utility;

using WMPLib;
using AxWMPLib;
using AxShockwaveFlashObjects;
using Keyoti.RapidSpell;
using FlashObjects;

namespace Interact.Design
{
	public class MovieController
	{
		/// <summary>
		/// Each time the timer is armed it fires once: the tick stops it and starts whatever
		/// m_autoPlayMovie holds at that moment.
		/// </summary>
		Timer m_autoPlayDelayTimer = new Timer();
		/// <summary>
		/// Holds the running movie or the one waiting on the delay timer; AutoPlay reports true
		/// whenever this is non-null.
		/// </summary>
		private ScreenObjectMedia m_autoPlayMovie;

		#region Slide
		private Slide m_slide;
		public Slide Slide { get { return m_slide; } set { m_slide = value; } }
		#endregion

		#region AutoPlay
		public bool AutoPlay
		{
			get { return (m_autoPlayMovie != null) ? true : false; }
			set
			{
				// The setter acts only on a change of state. Setting true on a slide with no
				// flagged media leaves AutoPlay false.
				if (m_autoPlayMovie != null && value == false)
				{
					KillAutoPlay();
				}
				else if (m_autoPlayMovie == null && value == true)
				{
					StartAutoplay();
				}
			}
		}
		#endregion

		#region Constructor
		public MovieController()
		{
			m_autoPlayDelayTimer.Tick += new EventHandler(m_autoPlayDelayTimer_Tick);
		}
		#endregion

		#region AutoPlay
		public void KillAutoPlay()
		{
			// Stopping the timer first cancels a delayed start that is still pending.
			StopAllTimers();

			if (m_autoPlayMovie != null)
			{
				// Detaching the handler keeps this movie's later end from moving the chain
				// forward.
				m_autoPlayMovie.ReachedEnd -= new EventHandler(media_ReachedEnd);
				if (m_autoPlayMovie.Playing)
					m_autoPlayMovie.Stop();
			}

			m_autoPlayMovie = null;
		}

		public void StartAutoplay()
		{
			m_autoPlayMovie = GetFirstAutoplay();
			if (m_autoPlayMovie == null) return;

			DoAutoplay(m_autoPlayMovie);
		}

		public void ToggleMovies()
		{
			// While autoplay is active, a toggle only cancels it. Otherwise it pauses or resumes
			// the playing or paused movie, and if there is none it plays the slide's first media.
			if (m_autoPlayMovie != null)
			{
				KillAutoPlay();
				return;
			}

			ScreenObjectMedia playingMovie = CurrentlyPlayingMovie;
			if (playingMovie == null)
				playingMovie = FirstMovie;

			if (playingMovie != null)
			{
				if (!playingMovie.Playing) playingMovie.Play();
				else playingMovie.Playing = false;
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Walks the media in slide order and returns the first flagged media after
		/// currentAutoPlay. For example, with flagged A, B, C and current B, it returns C. With
		/// current C, or a current that is not flagged, it returns null, which ends the chain.
		/// </summary>
		private ScreenObjectMedia GetNextAutoPlay(ScreenObjectMedia currentAutoPlay)
		{
			if (currentAutoPlay == null || m_slide == null) return null;

			ScreenObjectMedia nextAutoPlayMovie = null;

			bool found = false;
			foreach (ScreenObject so in m_slide.ScreenObjects)
				if (so is ScreenObjectMedia)
				{
					ScreenObjectMedia media = so as ScreenObjectMedia;

					if (media.AutoPlay.Play == true)
					{
						if (media == currentAutoPlay)
						{
							found = true;
						}
						else if (found == true)
						{
							nextAutoPlayMovie = media;
							break;
						}
					}
				}

				return nextAutoPlayMovie;
		}

		private ScreenObjectMedia GetFirstAutoplay()
		{
			if (m_slide == null) return null;

			ScreenObjectMedia nextAutoPlayMovie = null;

			foreach (ScreenObject so in m_slide.ScreenObjects)
				if (so is ScreenObjectMedia)
				{
					ScreenObjectMedia media = so as ScreenObjectMedia;

					if (media.AutoPlay.Play == true)
					{
						nextAutoPlayMovie = media;
						break;
					}
				}

				return nextAutoPlayMovie;
		}

		/// <summary>
		/// Uses the same test as GetFirstAutoplay but only reports whether any flagged media
		/// exists.
		/// </summary>
		public bool HasAutoPlay()
		{
			if (m_slide == null) return false;

			bool autoPlay = false;
			foreach (ScreenObject so in m_slide.ScreenObjects)
			{
				if (so is ScreenObjectMedia)
				{
					ScreenObjectMedia media = so as ScreenObjectMedia;

					if (media.AutoPlay.Play == true)
					{
						autoPlay = true;
						break;
					}

				}
			}

			return autoPlay;
		}

		private void DoAutoplay(ScreenObjectMedia autoPlayMovie)
		{
			if (autoPlayMovie == null) return;

			if (autoPlayMovie.AutoPlay.Delay > 0)
			{
				// Delay is in seconds and Interval is in milliseconds, so a delay of 3 gives 3000.
				// A delay of zero or less skips the timer.
				m_autoPlayDelayTimer.Interval = autoPlayMovie.AutoPlay.Delay * 1000;
				m_autoPlayDelayTimer.Start();
			}
			else
			{
				m_autoPlayMovie = StartAutoPlayMovie(autoPlayMovie);
			}
		}

		private ScreenObjectMedia StartAutoPlayMovie(ScreenObjectMedia media)
		{
			if (media == null) return null;

			media.PlayAuto();
			// The handler is attached for each start, so a movie that ends advances the chain
			// once.
			media.ReachedEnd += new EventHandler(media_ReachedEnd);

			return media;
		}

		private ScreenObjectMedia PlayNextAutoPlayMovie(ScreenObjectMedia currentAutoPlayMovie)
		{
			ScreenObjectMedia newAutoPlayMovie = GetNextAutoPlay(currentAutoPlayMovie);

			DoAutoplay(newAutoPlayMovie);
			return newAutoPlayMovie;
		}
		#endregion

		#region Properties
		private ScreenObjectMedia FirstMovie
		{
			get
			{
				if (m_slide == null)
					return null;

				ScreenObjectMedia media = null;

				foreach (ScreenObject so in m_slide.ScreenObjects)
				{
					if (so is ScreenObjectMedia)
					{
						media = so as ScreenObjectMedia;
						break;
					}
				}

				return media;
			}
		}

		/// <summary>
		/// Counts paused media as current, so ToggleMovies resumes a paused movie instead of
		/// jumping to the first one.
		/// </summary>
		private ScreenObjectMedia CurrentlyPlayingMovie
		{
			get
			{
				if (m_slide == null)
					return null;

				ScreenObjectMedia media = null;
				foreach (ScreenObject so in m_slide.ScreenObjects)
				{
					if (so is ScreenObjectMedia)
					{
						media = so as ScreenObjectMedia;
						// Media objects are examined in order; the first that is playing or paused
						// is returned, and if none is, the result is null.
						if (media.MediaControl == null ||
							(
							!media.MediaControl.Playing &&
							!media.MediaControl.Paused)
							)
						{
							media = null;
							continue;
						}
						else
						{
							media = so as ScreenObjectMedia;
							break;
						}
					}
				}

				return media;
			}
		}
		#endregion

		#region ScreenObjectMedia Events
		private void media_ReachedEnd(object sender, EventArgs e)
		{
			((ScreenObjectMedia)sender).ReachedEnd -= new EventHandler(media_ReachedEnd);

			ScreenObjectMedia media = sender as ScreenObjectMedia;
			// SWF containers are left running at their end, while other containers are stopped
			// before the chain moves on.
			if (media.MediaControl != null &&
				media.MediaControl.MediaContainer != null &&
				!(media.MediaControl.MediaContainer is SWFControl))
				((ScreenObjectMedia)sender).Stop();
			// Advances from m_autoPlayMovie rather than from sender, keeping the slide order of
			// the chain.
			m_autoPlayMovie = PlayNextAutoPlayMovie(m_autoPlayMovie);
		}
		#endregion

		#region Timers
		private void m_autoPlayDelayTimer_Tick(object sender, EventArgs e)
		{
			m_autoPlayDelayTimer.Stop();
			// If KillAutoPlay cleared the field, this receives null and starts nothing.
			m_autoPlayMovie = StartAutoPlayMovie(m_autoPlayMovie);
		}

		private void StopAllTimers()
		{
			m_autoPlayDelayTimer.Stop();
		}
		#endregion

		#region Flash
		/// <summary>
		/// Starts every configurable Flash object on the slide at once, separately from the
		/// autoplay chain.
		/// </summary>
		public void PlayFlashObjects()
		{
			if (this.Slide == null)
				return;
			foreach (ScreenObject screenObject in this.Slide.ScreenObjects)
			{
				if (screenObject is ScreenObjectConfigurableFlashObject)
				{
					ScreenObjectConfigurableFlashObject configurableFlashObject = screenObject as ScreenObjectConfigurableFlashObject;
                    Trace.WriteLine("PlayFlashObjects play immediately");
					configurableFlashObject.Play();
					configurableFlashObject.KeepPlaying = true;
				}
			}
		}

		public void StartFlashObjectConfiguration()
		{
			if (this.Slide == null)
				return;
			foreach (ScreenObject screenObject in this.Slide.ScreenObjects)
			{
				if (screenObject is ScreenObjectConfigurableFlashObject)
				{
					ScreenObjectConfigurableFlashObject configurableFlashObject = screenObject as ScreenObjectConfigurableFlashObject;
					// Configure runs only when the whole chain down to the player is present and
					// the player is a ConfigurableFlashOjectControl; any other player is skipped.
					if (configurableFlashObject.MediaControl != null && configurableFlashObject.MediaControl.MediaContainer != null && configurableFlashObject.MediaControl.MediaContainer.ControlledPlayer != null)
					{
						ConfigurableFlashOjectControl flashControl = configurableFlashObject.MediaControl.MediaContainer.ControlledPlayer as ConfigurableFlashOjectControl;
						if (flashControl != null)
						{
							flashControl.Configure();
						}
					}
				}
			}
		}
		#endregion
	}
}

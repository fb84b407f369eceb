/*
 * Shows an embedded content website in a WinForms window, keeps it in step with the online
 * account's sign-in state, and imports files the site downloads. The constructor subscribes to the
 * static authentication and disconnect events. On sign-in the site is reinitialized with
 * credentials, two worker threads refresh licenses and state standards files, and WebEvent reports
 * the change. LogIn and the auto-login thread authenticate and store credentials in the global
 * data manager. Finished downloads are queued under a lock and handled one per tick of a WinForms
 * timer: each is renamed next to its temp file, then raised as an event or offered for saving.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Diagnostics;
using System.Threading;
using System.Collections.Generic;
using Lorvator.IO;
using Lorvator.Ane.Web;
using Interact.WebServices;
using Interact.WebServices.APOWS;
using Lorvator.Utility;
using Lorvator.Ane.Dialogs;
using System.Net;
using BravaTor;
using Lorvator.Global;
using ZalveDex.UI;
using Lorvator.Standards;
using Helpers = Interact.WebServices.Helpers;

namespace DallaZo.Web
{
	public class PelleTo : IDisposable
	{
		public PelleTo()
		{
			eventLockSyncObject = new object();
			// Reading Handle forces the control's window handle to be created on the constructing
			// thread, so GetLicenses can later Invoke back onto that thread.
			invoker = new Control();
			var h = invoker.Handle;

			// These events are static, so they keep this instance referenced until Dispose removes
			// the handlers.
			APOWSManager.OnlineAuthentication += APOWSManager_OnlineAuthentication;
			APOWSManager.OnlineDisconnect += APOWSManager_OnlineDisconnect;
		}
		#region Private Member Variables
		private bool disposed = false;

		private WebSiteForm webSiteFormSearch = null;
		private ContentSite contentSite = null;
		private string contentSiteURL = null;
		/// <summary>
		/// Used as the partner code whenever ShowSearchSite is passed a null or empty one.
		/// </summary>
		private string partnerCode = "0";

		private Control invoker = null;
		private Thread autoLoginThread = null;

		private object eventLockSyncObject = null;
		#endregion

		#region Public Member Variables/Events

		public event WebEventHandler WebEvent;

		public string ContentSiteURL
		{
			get { return contentSiteURL; }
			set { contentSiteURL = value; }
		}

		public string PartnerCode
		{
			get { return partnerCode; }
			set { partnerCode = value; }
		}
		#endregion

		#region Public Member Functions

		/// <summary>
		/// Reuses an open window and only builds a new form and content site when none exists. The
		/// empty-url check runs only on that creation path. Any exception, including the one thrown
		/// for an empty url, is only traced, and the window is not shown.
		/// </summary>
		public void ShowSearchSite(string url, string partnerCode)
		{
			try
			{
				contentSiteURL = url;
				if (!String.IsNullOrEmpty(partnerCode))
					this.partnerCode = partnerCode;

				if (webSiteFormSearch == null)
				{
					if (String.IsNullOrEmpty(url))
					{
						throw new Exception("Search url is empty.");
					}

					// create a new Client browser
					contentSite = new ContentSite();
					contentSite.Name = "ContentSiteControl";
					contentSite.Dock = DockStyle.Fill;
					contentSite.TransferComplete += contentSite_TransferComplete;

					webSiteFormSearch = new WebSiteForm();
					webSiteFormSearch.Controls.Add(contentSite);

					// Removing the handler before adding it keeps a single Tick subscription each
					// time a new window is built.
					contentSiteDownloadTimer.Tick -= new EventHandler(contentSiteDownloadTimer_Tick);
					contentSiteDownloadTimer.Tick += new EventHandler(contentSiteDownloadTimer_Tick);
				}
			
				webSiteFormSearch.Text = "Search";
				// The first matching substring wins, ignoring case: a url containing both
				// "summary" and "courses" gets the title "Online Results".
				if (url.ToLower().Contains("summary"))
				{
					webSiteFormSearch.Text = "Online Results";
				}
				else if(url.ToLower().Contains("classes"))
				{
					webSiteFormSearch.Text = "Online Classes";
				}
				else if (url.ToLower().Contains("courses"))
				{
					webSiteFormSearch.Text = "Online Courses";
				}

				// A signed-in user gets their credentials and district passed to the site.
				// Otherwise the site starts anonymously with null credentials.
				if (APOWSManager.IsAuthenticated)
				{
					contentSite.Initialize(contentSiteURL, APOWSManager.OnlineUsername,
						APOWSManager.OnlinePassword,
						APOWSManager.OnlineUserInformation.AccountInformation.DistrictID,
						PartnerCode);
				}
				else
				{
					contentSite.Initialize(contentSiteURL, null, null, null, PartnerCode);
				}

				PositionSearchSite();
				// Closing the window clears the field, so the next ShowSearchSite builds a fresh
				// form and content site.
				webSiteFormSearch.FormClosed += new FormClosedEventHandler(webSiteFormSearch_FormClosed);
				webSiteFormSearch.Show();
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.ToString());
			}
		}

		/// <summary>
		/// Fills most of the working area with a fixed margin. For example, a 1920x1040 area at
		/// (0,0) gives left 200, top 45, width 1700 and height 980. That leaves 20 px on the right
		/// and 15 px at the bottom.
		/// </summary>
		private void PositionSearchSite()
		{
			Process p = Process.GetCurrentProcess();
			Screen screen = null;

			try
			{
				screen = Screen.FromHandle(p.MainWindowHandle);
			}
			catch (Exception)
			{
				// Falls back to the primary screen if the screen of the main window handle cannot
				// be determined.
				screen = Screen.PrimaryScreen;
			}

			webSiteFormSearch.SuspendLayout();
			webSiteFormSearch.Left = screen.WorkingArea.Left + 200;
			webSiteFormSearch.Top = screen.WorkingArea.Top + 45;
			webSiteFormSearch.Width = screen.WorkingArea.Width - 220;
			webSiteFormSearch.Height = screen.WorkingArea.Height - 60;
			webSiteFormSearch.ResumeLayout();
		}

		private void webSiteFormSearch_FormClosed(object sender, FormClosedEventArgs e)
		{
			webSiteFormSearch = null;
		}

		public void CloseWebView()
		{
			if (webSiteFormSearch != null)
			{
				webSiteFormSearch.Close();
			}
		}

		public void HideWebView()
		{
			if (webSiteFormSearch != null)
			{
				webSiteFormSearch.Hide();
			}	
		}

		public void ShowWebView()
		{
			if (webSiteFormSearch != null)
			{
				PositionSearchSite();
				webSiteFormSearch.Show();
			}
		}

		public bool IsWebViewVisible()
		{
			if (webSiteFormSearch == null)
			{
				return false;
			}

			return webSiteFormSearch.Visible;
		}

		/// <summary>
		/// Returns true only when the service accepts the credentials. Empty fields, a rejection,
		/// or a null reply from AuthenticateUser all return false. With saveCredentials false, any
		/// stored auto-login is cleared.
		/// </summary>
		public bool LogIn(string username, string password, bool saveCredentials = true)
		{

			// Set before the empty-field check, so it stays set even when the call returns false.
			APOWSManager.IsNetworkEstablished = true;
			AuthenticateInfo authInfo = null;
			System.Nullable<Guid> districtID = null;

			if (String.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
			{
				Trace.WriteLine("LogIn: missing username or password parameter.");
				return false;
			}

			// If we are running in demo mode, use the DistrictID gotten from the
			// demo license. This will allow the user to login in to ZalveDex
			if (GlobalDataManager.HasDistrictInfo)
			{
				districtID = GlobalDataManager.DistrictOnlineID;
			}

			string locUsername = username;
			string locPassword = password;

			authInfo = Helpers.AuthenticateUser(locUsername, locPassword, districtID);

			if (authInfo != null)
			{
				// If authentication is successful we are done, else we need
				// to unblock the UI so that the user can try again.
				if (authInfo.Authenticated)
				{
					if (saveCredentials)
					{
						GlobalDataManager.SetAutoLogin(true, locUsername, locPassword);
					}
					else
					{
						GlobalDataManager.SetAutoLogin(false, null, null);
					}

					GlobalDataManager.Username = locUsername;
					GlobalDataManager.Password = locPassword;
					APOWSManager.DistrictID = GlobalDataManager.DistrictOnlineID;

				}
				else
				{
					Trace.WriteLine("LogIn: invalid username or password.");
					return false;
				}
			}

			return authInfo != null;
		}

		/// <summary>
		/// Authentication runs on its own thread. A second call overwrites the field even if a
		/// previous run is still going.
		/// </summary>
		public void AttemptAutoLogin()
		{
            autoLoginThread = new Thread(new ThreadStart(DoAutoLogin));
            autoLoginThread.Start();
        }

        public void ShowLogin(Point? p, string registrationURL)
        {
            Helpers.ShowAuthenticationDialogWithoutAutlogin(null, p, registrationURL);
        }


		public void LogOff()
		{
			Helpers.DisconnectOnlineUser();
		}
		#endregion

		#region Private Member Functions
		/// <summary>
		/// Acts only when auto-login is enabled and no user is signed in yet. The message boxes are
		/// shown from this worker thread. A failed login leaves the stored auto-login settings
		/// unchanged.
		/// </summary>
		private void DoAutoLogin()
		{
			try
			{
				if (GlobalDataManager.AutoLogin && !APOWSManager.IsAuthenticated)
				{
					APOWSManager.IsNetworkEstablished = true;
					AuthenticateInfo authInfo = null;
					System.Nullable<Guid> districtID = null;

					if (String.IsNullOrEmpty(GlobalDataManager.OnlineUsername) ||
						string.IsNullOrEmpty(GlobalDataManager.OnlinePassword))
					{
						MessageBox.Show("Username and password are required", "Missing Required Fields",
						MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return;
					}

					// If we are running in demo mode, use the DistrictID gotten from the
					// demo license. This will allow the user to login in to ZalveDex
					if (GlobalDataManager.HasDistrictInfo)
					{
						districtID = GlobalDataManager.DistrictOnlineID;
					}

					string locUsername = GlobalDataManager.OnlineUsername;
					string locPassword = GlobalDataManager.OnlinePassword;

					authInfo = Helpers.AuthenticateUser(locUsername, locPassword, districtID);

					if (authInfo != null)
					{
						// If authentication is successful we are done, else we need
						// to unblock the UI so that the user can try again.
						if (authInfo.Authenticated)
						{
							GlobalDataManager.SetAutoLogin(true, locUsername, locPassword);
							GlobalDataManager.Username = locUsername;
							GlobalDataManager.Password = locPassword;
							APOWSManager.DistrictID = GlobalDataManager.DistrictOnlineID;

						}
						else
						{
							MessageBox.Show("Your username or password are invalid", "Authentication Failed",
								MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
					}
				}
			}
			catch (ThreadAbortException)
			{ }
			finally
			{
				// Clears the field on every exit path, including an abort.
				autoLoginThread = null;
			}
		}

		/// <summary>
		/// May run on whichever thread raises the event. The lock serializes it with the disconnect
		/// handler. LogIn is reported inside the lock without waiting for the license or standards
		/// threads.
		/// </summary>
		private void APOWSManager_OnlineAuthentication()
		{
			try
			{
				lock (eventLockSyncObject)
				{
					if (webSiteFormSearch != null)
					{
						contentSite.Initialize(contentSiteURL, APOWSManager.OnlineUsername,
							APOWSManager.OnlinePassword,
							APOWSManager.OnlineUserInformation.AccountInformation.DistrictID,
							PartnerCode);
					}

					Thread t = new Thread(new ThreadStart(GetLicenses));
					t.Start();


					Thread t2 = new Thread(new ThreadStart(GetStandardFiles));
					t2.Start();

					SendWebEvent(WebEventType.LogIn);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
		}

		private void APOWSManager_OnlineDisconnect()
		{
			try
			{
				lock (eventLockSyncObject)
				{
					if (webSiteFormSearch != null)
					{
						// Returns an open site to anonymous browsing after sign-out.
						contentSite.Initialize(contentSiteURL, null, null, null, PartnerCode);
					}

					SendWebEvent(WebEventType.LogOut);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Runs on a worker thread: fetches the latest product XML, then revalidates premium modes,
		/// then marshals the status update onto the invoker's thread.
		/// </summary>
		private void GetLicenses()
		{
			Lorvator.Global.LicenseManager.Manager.GetLatestProductXMLFromOnline();
			Lorvator.Global.LicenseManager.ValidatePremiumModes(true);

			if (invoker.InvokeRequired)
			{
				invoker.Invoke(new MethodInvoker(() =>
				{
					GotLicenses();
				}));
			}
			else
			{
				GotLicenses();
			}
		}

		private void GotLicenses()
		{
			try
			{
				APOWSManager.OnPremiumModeStatusUpdated();
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.ToString());
			}
		}

		/// <summary>
		/// Downloads only the standards files for the configured state that are missing locally.
		/// Existing files are never refreshed. One WebClient, set up with the proxy, is created
		/// lazily on the first download. An exception stops all remaining downloads and is only
		/// traced.
		/// </summary>
		private void GetStandardFiles()
		{
			try
			{
				if (APOWSManager.IsAuthenticated)
				{
					ConnectSettings ss = ConnectSettings.FromDefaultFile();
					string stateAbbrv = Lorvator.Utility.Helpers.GetStatesAbbreviation(ss.State);

					if (String.IsNullOrEmpty(stateAbbrv))
						return;
					

					string[] standardsFiles = APOWSManager.MainWS.ws_GetStandardsForState(stateAbbrv);

					if(standardsFiles == null)
					{
						Trace.WriteLine("GetStandardFiles returned null. Cannot synch standard files.");
						return;
					}

					string folder = XmlStandards.StandardFolder;
					string[] currentFiles = Directory.GetFiles(folder);
					WebClient wc = null;

					foreach (string standardsFile in standardsFiles)
					{
						// The local name is the last '/' segment, so "a/b/TX.xml" is compared as
						// "TX.xml". The comparison is case-sensitive.
						string[] sfSplit = standardsFile.Split(new char[] { '/' });
						bool exist = false;

						foreach (string cf in currentFiles)
						{
							if (String.Compare(sfSplit[sfSplit.Length - 1],
								new FileInfo(cf).Name) == 0)
							{
								exist = true;
								break;
							}
						}

						if (!exist)
						{
							string targetPath = Path.Combine(folder, sfSplit[sfSplit.Length - 1]);
							// A name that resolves outside the standards folder, such as one
							// containing "..", is skipped rather than written.
							if (!IsInFolder(folder, targetPath))
							{
								Trace.WriteLine("GetStandardFiles: skipping invalid file name '" + standardsFile + "'.");
								continue;
							}

							if (wc == null)
							{
								wc = new WebClient();
								WebProxy cowp = Helpers.SetupWebProxy();
								wc.Proxy = cowp;
							}

							wc.DownloadFile(standardsFile, targetPath);

						}
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.ToString());
			}
		}

		/// <summary>
		/// Tells whether path resolves strictly inside folder, ignoring case. An empty folder means
		/// the current directory. The base gets exactly one trailing separator, so "C:\Std" does
		/// not accept "C:\StdOther\x", and the folder itself returns false. Any path that
		/// GetFullPath rejects also returns false.
		/// </summary>
		private static bool IsInFolder(string folder, string path)
		{
			try
			{
				string baseFull = Path.GetFullPath(String.IsNullOrEmpty(folder) ? "." : folder)
					.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
				return Path.GetFullPath(path).StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
			}
			catch (Exception)
			{
				return false;
			}
		}

		private void SendWebEvent(WebEventType result)
		{
			WebEventArgs webea = new WebEventArgs();
			webea.Type = result;
			OnWebEvent(webea);
		}

		/// <summary>
		/// Raises WebEvent synchronously on the caller's thread. It is used both for login/logout
		/// events and for downloaded .qap files.
		/// </summary>
		public void OnWebEvent(WebEventArgs webea)
		{
			if (WebEvent != null)
			{
				WebEvent(this, webea);
			}
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Runs its cleanup once, later calls do nothing. Closing the window fires FormClosed,
		/// which clears webSiteFormSearch.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					APOWSManager.OnlineAuthentication -= APOWSManager_OnlineAuthentication;
					APOWSManager.OnlineDisconnect -= APOWSManager_OnlineDisconnect;

					if (webSiteFormSearch != null)
					{
						webSiteFormSearch.Close();
					}

					if (invoker != null)
					{
						invoker.Dispose();
						invoker = null;
					}
				}
				
				disposed = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		#region Content Site Import Events

		/// <summary>
		/// Ignores any transfer that is not a download. The details are copied into the queue, and
		/// the timer is started if it is stopped.
		/// </summary>
		private void contentSite_TransferComplete(WorkerDetails details)
		{
			if (!(details is DownloadWorkerDetails))
				return;

			DownloadWorkerDetails dwd = details as DownloadWorkerDetails;
			
			//We don't want to start importing right away.
			//We want to make sure the donwload window can 
			//smoothly close itself before a dialog box pops 
			//up to confuse the user.
			lock (contentSiteLockObject)
			{
				ContentSiteDownloadDetails qd = new ContentSiteDownloadDetails();
				qd.Type = dwd.Type;
				qd.Name = dwd.Name;
				qd.TempFilePath = dwd.FilePath;
				contentSiteDownloadQueue.Enqueue(qd);

				if (contentSiteDownloadTimer.Enabled == false)
					contentSiteDownloadTimer.Start();
			}
		}

		/// <summary>
		/// Shared between TransferComplete and the timer tick, and always accessed under
		/// contentSiteLockObject. The WinForms timer keeps its default 100 ms interval.
		/// </summary>
		System.Collections.Generic.Queue<ContentSiteDownloadDetails> contentSiteDownloadQueue = new Queue<ContentSiteDownloadDetails>();
		object contentSiteLockObject = new object();
		System.Windows.Forms.Timer contentSiteDownloadTimer = new System.Windows.Forms.Timer();


		/// <summary>
		/// Stops the timer before taking the lock so no tick starts a new item. It then deletes
		/// each queued temp file and empties the queue.
		/// </summary>
		private void CancelQueuedImports()
		{
			contentSiteDownloadTimer.Stop();
			lock (contentSiteLockObject)
			{
				foreach (ContentSiteDownloadDetails details in contentSiteDownloadQueue)
				{
					if (File.Exists(details.TempFilePath))
					{
						Lorvator.IO.IO.DeleteFile(details.TempFilePath);
					}
				}
				contentSiteDownloadQueue.Clear();
			}
		}

		void contentSiteDownloadTimer_Tick(object sender, EventArgs e)
		{
			// Stopping first means only one item is handled per tick. A modal dialog during
			// processing cannot trigger another tick. The timer is restarted only while items
			// remain.
			contentSiteDownloadTimer.Stop();

			ContentSiteDownloadDetails dd;

			lock (contentSiteLockObject)
			{
				if (contentSiteDownloadQueue.Count == 0)
					return;

				dd = contentSiteDownloadQueue.Dequeue();
			}

			string tempDir = Path.GetDirectoryName(dd.TempFilePath);
			string dir = null;
			try
			{
				// The target is the download's name placed beside its temp file: temp "C:\T\x.tmp"
				// with name "Unit1.qap" gives "C:\T\Unit1.qap". A name that Combine rejects yields
				// null.
				dir = Path.Combine(tempDir, dd.Name);
			}
			catch (ArgumentException)
			{
				dir = null;
			}

			// A null target, or a name like "..\Unit1.qap" that resolves outside the temp
			// directory, discards the download. The timer then moves on to the next item.
			if (dir == null || !IsInFolder(tempDir, dir))
			{
				Lorvator.IO.IO.DeleteFile(dd.TempFilePath);
				MessageBox.Show("Could not import '" + dd.Name + "'. Cancelling import.");
				lock (contentSiteLockObject)
				{
					if (contentSiteDownloadQueue.Count > 0)
						contentSiteDownloadTimer.Start();
				}
				return;
			}

			// An earlier file of the same name is replaced.
			if (File.Exists(dir))
				Lorvator.IO.IO.DeleteFile(dir);

			if (!Lorvator.IO.IO.RenameFile(dd.TempFilePath, dir))
			{
				Lorvator.IO.IO.DeleteFile(dd.TempFilePath);
				MessageBox.Show("Could not rename temporary file '" + dd.TempFilePath + "' to '" +
					dir + "'. Cancelling import.");
				// This return does not restart the timer, so remaining items wait until the next
				// TransferComplete starts it.
				return;
			}

			try
			{
				// The extension check is case-sensitive, so ".QAP" falls through to the Type
				// checks. A "Document" is left renamed in place. Images and media are copied, with
				// overwrite, to a location the user picks.
				if (Path.GetExtension(dir) == ".qap")
				{

					WebQAPDownloadedEventArgs qapea = new WebQAPDownloadedEventArgs();
					qapea.QapPath = dir;
					OnWebEvent(qapea);

				}
				else if (dd.Type == "Document")
				{
				}
				else if (dd.Type == "Image" || dd.Type == "Media")
				{
					using (SaveFileDialog sfd = new SaveFileDialog())
					{
						sfd.Title = "Download finished. Please select a location for '" +
							Path.GetFileName(dir) + "'";
						sfd.FileName = Path.GetFileName(dir);
						if (sfd.ShowDialog() == DialogResult.OK)
						{
							File.Copy(dir, sfd.FileName, true);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.ToString());
			}

			lock (contentSiteLockObject)
			{
				if(contentSiteDownloadQueue.Count > 0)
					contentSiteDownloadTimer.Start();
			}
		}

		#endregion
	}
}

/*
 * Installs process-wide crash handling for a Windows Forms application. Exceptions on the UI
 * thread arrive at Application_ThreadException, and exceptions on other threads arrive at
 * CurrentDomain_UnhandledException. Both handlers write the exception chain to the trace listeners
 * through LogException. They then show a message that names the log file read from the first trace
 * listener. SetGlobalExceptionHandler has to run before any form is created, because the
 * unhandled-exception mode cannot be changed after that.
 */
#define TRACE

using System;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;

namespace Lorvator.Logging
{
	public static class UnhandledExceptionManager
	{
		#region Public Methods

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags=System.Security.Permissions.SecurityPermissionFlag.ControlAppDomain)]
		public static void SetGlobalExceptionHandler() 
		{
			Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
			// CatchException sends UI-thread exceptions to the ThreadException handler instead of
			// letting them reach the AppDomain handler.
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

			// Set the unhandled exception method for the current domain
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
		}

		#endregion

		#region Private Methods

		static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e) 
		{
			UnhandledException((Exception)e.ExceptionObject);
			// If the runtime is not already tearing the process down, it is killed here, after the
			// user has seen the "must be closed" message.
			if (!e.IsTerminating) 
			{
				Process.GetCurrentProcess().Kill();
			}
		}

		static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e) 
		{
			// The result stays Cancel if logging or the dialog throws. In that case the catch
			// block handles shutdown.
			DialogResult result = DialogResult.Cancel;
			try 
			{
				LogException(e.Exception);

				result = ShowThreadExceptionDialog("Windows Forms Error", e.Exception);

				if (result == DialogResult.Abort)
					Application.Exit();
			}
			catch 
			{
				// This is a fallback when logging or the dialog fails: a fixed message is shown,
				// and the application exits even if that message itself fails.
				try 
				{
					MessageBox.Show("Fatal Error", "Fatal Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
				finally 
				{
					Application.Exit();
				}
			}

			// Exits the program when the user clicks Abort.
			if (result == DialogResult.Abort)
				Application.Exit();
		}

		static void UnhandledException(Exception ex) 
		{
			LogException(ex);

			ErrorBox(null, ErrorString);
		}

		static string ErrorString 
		{
			get 
			{
				// Listener 0 must be a DefaultTraceListener, as set up by
				// Trace.CreateLogFileNameInCommonAppData with its default listener; otherwise this
				// cast throws.
				string logFile = ((DefaultTraceListener)System.Diagnostics.Trace.Listeners[0]).LogFileName;

				return "There was an unhandled error, and the application must be closed. Please see the log file: " + logFile;
			}
		}

		static void LogException(Exception ex) 
		{
			// This call goes to Lorvator.Logging.Trace, so only this line gets the bracketed
			// timestamp prefix.
			Trace.WriteLine("Crash log for " + GetFullAppName());
			System.Diagnostics.Trace.WriteLine("Time of crash: " + System.DateTime.Now.ToString());
			System.Diagnostics.Trace.WriteLine("");

			// log the exception (possibly a series of 'InnerExceptions'
			Exception e = ex;
			bool first = true;
			// With one inner exception, the output is "Exception details:", then a blank line and
			// "Inner Exception details:".
			while (e != null) 
			{
				if(!first)
				{
					System.Diagnostics.Trace.WriteLine("");
					System.Diagnostics.Trace.Write("Inner ");
				}
				System.Diagnostics.Trace.WriteLine("Exception details:");
				System.Diagnostics.Trace.WriteLine(e.ToString());
				e = e.InnerException;
				first = false;
			}

			System.Diagnostics.Trace.WriteLine ("------------------------------------------------------------------------------");
		}
		#endregion


		#region Public utility functions

		/// <summary>
		/// Shows an error message box
		/// <param name="parent">Parent window</param>
		/// <param name="message">The message to display</param>
		/// </summary>
		public static void ErrorBox(IWin32Window parent, string message)
		{
			MessageBox.Show(
				parent,
				message,
				Application.ProductName,
				MessageBoxButtons.OK,
				MessageBoxIcon.Error);
		}

		/// <summary>
		/// Gets the formatted name of the application
		/// </summary>
		/// <returns>Name and version number of the application</returns>
		static public string GetFullAppName()
		{
			return Application.ProductName + " (" + GetVersionString() + ")";
		}

		/// <summary>
		/// Gets the version number of the application
		/// </summary>
		/// <returns>Version number as a string</returns>
		static public string GetVersionString()
		{
			// This is the version of the assembly containing this code, which is not necessarily
			// the application's entry assembly.
			return Assembly.GetExecutingAssembly().GetName().Version.ToString();
		}
		#endregion


		#region Private Methods

		static private DialogResult ShowThreadExceptionDialog(string title, Exception ex) 
		{
			// Abort exits the application. Retry and Ignore both return, and the message loop
			// keeps running.
			return MessageBox.Show(ErrorString, title, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Stop);
		}
		#endregion

	}
}

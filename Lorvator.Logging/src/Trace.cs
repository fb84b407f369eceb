#define TRACE

using System.Diagnostics;
using System.Windows.Forms;
using Lorvator.IO;
using System;
using System.IO;

namespace Lorvator.Logging
{
	/// <summary>
	/// Static wrapper over System.Diagnostics.Trace that sets up a per-product log file and
	/// prepends a timestamp to each message.
	/// </summary>
	public class Trace
	{
		/// <summary>
		/// Creates the log file under %ApplicationData%\Lorvator\Logs\%pProductName%.
		/// Older log files beyond the maximum are deleted and a new one is created.
		/// This method makes the assumption that we want to log ALL trace messages.
		/// </summary>
		/// <param name="pProductName"></param>
		/// <param name="pMaxFiles">The maximum number of log files that shall be kept.</param>
		public static void CreateLogFileNameInCommonAppData( string pProductName, int pMaxFiles )
		{
			CreateLogFileNameInCommonAppData( pProductName, pMaxFiles, false, true );
		}
		public static void CreateLogFileNameInCommonAppData( string pProductName, int pMaxFiles, bool logProductName )
		{
			CreateLogFileNameInCommonAppData( pProductName, pMaxFiles, logProductName, true );
		}
		/// <summary>
		/// Creates the log file under %ApplicationData%\Lorvator\Logs\%pProductName%.
		/// Older log files beyond the maximum are deleted and a new one is created.
		/// This method makes the assumption that we want to log ALL trace messages.
		/// </summary>
		/// <param name="pProductName"></param>
		/// <param name="pMaxFiles">The maximum number of log files that shall be kept.</param>
		/// <param name="useDefaultListener">Indicates whether the first Listener shall be used.</param>
		public static void CreateLogFileNameInCommonAppData( string pProductName, int pMaxFiles, bool logProductName, bool useDefaultListener)
		{
			// With useDefaultListener the first registered listener is redirected, so any earlier
			// listener change alters which one gets the file.
			TraceListener listener = null;
			if (useDefaultListener)
				listener = System.Diagnostics.Trace.Listeners[0];

			// When the default listener is wanted but none exists, nothing is set up and no file
			// is created.
			if(listener != null || !useDefaultListener)
			{

				// make sure output is logged immediately
				System.Diagnostics.Trace.AutoFlush = true;

				// retrieve Application Data dir
				string path = Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData );
				// make Lorvator Logs dir w/in it
				string qwiz = Path.Combine( path, @"Lorvator\Logs" );
				// make product subdir w/in that
				string logsPath = Path.Combine( qwiz, pProductName );

				// If it doesn't exist, create it
				if ( !Directory.Exists( logsPath ) )
					Lorvator.IO.IO.CreateDirectoryAndGiveFullAcces( logsPath );

				// Now make sure we don't have more than the specified # of log files
				// retrieve the files already in log directory (should only be log files)
				string [] logFileList = Directory.GetFiles( logsPath );

				// only delete files if we have more than the legal minimum
				if ( logFileList.Length > pMaxFiles )
				{	
					// sort the list so the oldest files come first
					Array.Sort( logFileList );

					// determine the # of files to delete
					int nFilesToDelete = logFileList.Length - pMaxFiles;
					// delete that number of files (starting from the beginning because the list is sorted by date)
					for ( int i = 0;  i < nFilesToDelete;  i++ )
						Lorvator.IO.IO.DeleteFile( logFileList[i] );
				}

				// name the new file created based on current time
				string fileName = DateTime.Now.Ticks.ToString() + ".log";
				// Ticks make the name unique per call, for example 638000000000000000.log.
				string newLogFile = Path.Combine( logsPath, fileName );

				// create new log file for appending (using pProductName as the trace listener name)
				if (useDefaultListener)
					(listener as DefaultTraceListener).LogFileName = newLogFile;
				else
					System.Diagnostics.Trace.Listeners.Add(listener = new TextWriterTraceListener(newLogFile, pProductName));

				// Log a message identifying which application we are logging
				if (logProductName)
					WriteLine(pProductName);
			}
		}

		/// <summary>
		/// This is just a wrapper class. It prepends @[TIME] to the trace message
		/// </summary>
		/// <param name="pString">trace message</param>
		public static void WriteLine( string pString )
		{
			System.Diagnostics.Trace.WriteLine( "[" + System.DateTime.Now.ToString() + "] " + pString );
		}

		/// <summary>
		/// This is just a wrapper class. It prepends @[TIME] to the trace message
		/// </summary>
		/// <param name="pString">trace message.</param>
		/// <param name="pShowErrorMessage">Set to TRUE, if user should be shown a message.</param>
		public static void WriteLine( string pString, bool pShowErrorMessage )
		{
			System.Diagnostics.Trace.WriteLine( "[" + System.DateTime.Now.ToString() + "] " + pString);
			if(pShowErrorMessage)
			{
				MessageBox.Show(pString);
			}
		}


		/// <summary>
		/// Trace switch you want to use as an application wide design time constant (must be passed by reference).
		/// This inside any class, call QTraceSwitch and write tracing code to control it at the application
		/// level.
		/// </summary>
		public static TraceSwitch QTraceSwitch = new TraceSwitch( "General", "Entire Application" );


		/// <summary>
		/// Writes the CURRENT THREAD'S call stack to the Trace log. It skips the first frame because 
		/// that is the DisplayCallStack() function itself; the caller is what we want.
		/// Use this to help debug and pinpoint where we are when something happens in the appliation.
		/// Use this whenever: incomin window proc messages, timers go off, 
		/// etc. etc.
		/// </summary>
		public static void DisplayCallStack( )
		{
			// Skipping one frame leaves DisplayCallStack out, so the stack starts at the caller.
			StackTrace st = new StackTrace( 1, true );

			WriteLine( st.ToString() );
		}


	}
}

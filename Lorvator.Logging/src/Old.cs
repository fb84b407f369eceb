/*
 * Picks the next file in a rotating set of ten log files, 01.log to 10.log, under My
 * Documents\Temp\Lorvator\Logs. It returns the first missing number and deletes the file that
 * follows it, so a gap always stays just after the newest log. If all ten exist, it clears 01 and
 * 02 and reuses 01.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace Lorvator.Logging
{
	class Old
	{
		private string getLogFile()
		{
			string logFile = "";

			string myDocuments = Environment.GetFolderPath( Environment.SpecialFolder.Personal );       
			string temp = myDocuments + @"\Temp";
			string path = temp + @"\Lorvator";
			string logPath = path + @"\Logs";


			//create directory
			if ( !Directory.Exists( logPath ) )
			{
				// A failure is only reported in a message box; the search below still runs.
				// File.Exists then finds nothing, so 01.log is returned.
				try
				{
					Directory.CreateDirectory( logPath );
				}
				catch ( Exception ex )
				{
					String msg = "ERROR: Create Directory." + Environment.NewLine +
						"logPath: " + logPath + Environment.NewLine +
						"Message: " + ex.ToString();
					MessageBox.Show( msg );
				}
			}	

			string nameNum = "";
			bool foundFile = false;
			// For example, if 01 to 04 exist and 05 is missing, 05 is chosen and 06 is deleted if
			// present.
			for ( int i = 1;  i <= 10;  i++ )
			{
				nameNum = "";
				if ( i <= 9 ) nameNum = "0" + i.ToString();
				else nameNum = i.ToString();

				logFile = logPath + @"\" + nameNum + ".log";
				if ( !File.Exists( logFile ) )
				{
					//make sure the next one doesn't exist
					int next = i + 1;
					// After 10 the cycle wraps to 01, so choosing 10.log deletes 01.log.
					if ( next == 11 ) next = 1;

					nameNum = "";
					if ( next <= 9 ) nameNum = "0" + next.ToString();
					else nameNum = next.ToString();

					string nextFileName = logPath + @"\" + nameNum + ".log";
					if ( File.Exists( nextFileName ) )
					{
						File.Delete( nextFileName  );
					}

					foundFile = true;
					break;
				}
			}

			// Reached only when all ten files already exist.
			if ( !foundFile )
			{
				logFile = logPath + @"\01.log";
				if ( File.Exists( logFile ) )
				{
					File.Delete( logFile );
				}

				//rare worse case scenario... only 2 log files exist, we're going to be deleting 01 and 02
				string nextFile = logPath + @"\02.log";
				if ( File.Exists( nextFile ) )
				{
					File.Delete( nextFile );
				}
			}

			return logFile;
		}
	}
}

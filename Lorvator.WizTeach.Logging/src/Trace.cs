/*
 * Sends diagnostic trace output to a new log file for each run, kept under the common application
 * data folder, and offers helpers that write timestamped lines. CreateLogFileName should run
 * before the messages meant for the file are written. It finds the default trace listener, makes
 * sure the log folder exists, deletes the oldest files beyond a limit, and then points the
 * listener at a new file named with the current tick count. The WriteLine overloads put the local
 * time in front of each message and can also show it in a message box.
 */
namespace Lorvator.WizTeach.Logging
{
    using System;
    using System.IO;
    using System.Security.AccessControl;
    using System.Diagnostics;
    using System.Windows.Forms;

    public class Trace
    {
#region Methods

        public static void CreateLogFileName(string pProductName, int pMaxFiles)
        {
            // Only the first registered listener is checked; if it is not a DefaultTraceListener,
            // nothing is set up and trace output keeps its earlier destination.
            DefaultTraceListener defaultTraceListener = System.Diagnostics.Trace.Listeners[0] as DefaultTraceListener;

            if (defaultTraceListener != null)
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Lorvator\WizTeach\Logs");
                if (!Directory.Exists(path))
                {
                    try
                    {
                        Directory.CreateDirectory(path);
                    }
                    catch (Exception exception)
                    {
                        string msg = 
                            "ERROR: Create Directory." +
                            Environment.NewLine + "Logs Path: " + path +
                            Environment.NewLine + "Message: " + exception.ToString();
                        // The error goes to the trace and a message box, and the method returns
                        // before the listener gets a file name.
                        WriteLine(msg, true);
                        return;
                    }
                }

                string[] files = Directory.GetFiles(path);
                // Example: with 12 files and pMaxFiles of 10, the two names that sort first are
                // deleted.
                if (files.Length > pMaxFiles)
                {
                    // A failed delete ends the loop, so any surplus files not yet deleted stay in
                    // place.
                    try
                    {
                        // Sort in ascending order (start is the earliest date - oldest)
                        Array.Sort(files);

                        // Delete from the beginning when files to delete is beyond the max
                        int filesToDelete = files.Length - pMaxFiles;
                        for (int i = 0; i < filesToDelete; i++)
                        {
                            File.Delete(files[i]);
                        }
                    }
                    catch
                    {
                        // Nothing we can do and we cannot re-throw the exception as we are not interested in trashing the application because of the logging operation
                    }
                }
                
                //create log file
                string logFileName = pProductName + "_" + System.DateTime.Now.Ticks.ToString() + ".log";
                string file = Path.Combine(path, logFileName);
                // From here on the listener appends trace output to this file, so the product name
                // written next becomes the file's first line.
                defaultTraceListener.LogFileName = file;
                WriteLine(pProductName);
                // A failure while adding the access rule is ignored, and the log file name stays
                // set either way.
                try
                {
                    DirectoryInfo DInfo = new DirectoryInfo(file);
                    DirectorySecurity DSecurity = DInfo.GetAccessControl();
                    DSecurity.AddAccessRule(new FileSystemAccessRule("BUILTIN\\Users", FileSystemRights.FullControl, AccessControlType.Allow));
                    DInfo.SetAccessControl(DSecurity);
                }
                catch (Exception)
                { }
            }
        }

        public static void WriteLine(string pString)
        {
            // The timestamp is local time in the current culture's default date format.
            System.Diagnostics.Trace.WriteLine("[" + System.DateTime.Now.ToString() + "] " + pString);
        }

        public static void WriteLine(string pString, bool pShowErrorMessage)
        {
            System.Diagnostics.Trace.WriteLine("[" + System.DateTime.Now.ToString() + "] " + pString);
            if (pShowErrorMessage)
            {
                // The message box blocks the calling thread until the user closes it.
                MessageBox.Show(pString, "Lorvator WizTeach"); 
            }
        }

        /// <summary>
        /// Only the short text is shown to the user, and only the long text goes to the trace.
        /// </summary>
        public static void WriteLine(string pStringShort, string pStringLong, bool pShowErrorMessage)
        {
            System.Diagnostics.Trace.WriteLine("[" + System.DateTime.Now.ToString() + "] " + pStringLong);
            if(pShowErrorMessage)
            {
                MessageBox.Show(pStringShort, "Lorvator WizTeach");
            }
        }
#endregion
    }
}

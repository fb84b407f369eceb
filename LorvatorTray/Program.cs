using System;
using System.Windows.Forms;
using Lorvator.Logging;

namespace LorvatorTray
{
    /// <summary>
    /// The top of the running program: sets up logging and the global exception handler,
    /// then runs the message loop that the services and forms of the parts use. It shows no window of its own.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Follows the online processing of uploaded results (Lorvator.Global.ResultsSubmissionMonitor).
        /// </summary>
        private static Lorvator.Global.ResultsFileManager resultsFileManager;

        [STAThread]
        public static void Main(string[] args)
        {
            Trace.CreateLogFileNameInCommonAppData("LorvatorTray", 10);
            UnhandledExceptionManager.SetGlobalExceptionHandler();
            Trace.WriteLine("LorvatorTray started");

            resultsFileManager = new Lorvator.Global.ResultsFileManager(true);
            Application.EnableVisualStyles();
            Application.Run(new ApplicationContext());
        }
    }
}

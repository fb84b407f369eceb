using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests.LorvatorLogging
{
    public class TraceTests
    {
        [Fact]
        public void LogFileIsCreatedUnderTheProductFolderAndReceivesMessages()
        {
            string product = "TraceTest" + Guid.NewGuid().ToString("N");
            string logs = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Lorvator\Logs"), product);
            var saved = Trace.Listeners.Cast<TraceListener>().ToArray();
            try
            {
                Trace.Listeners.Clear();
                Trace.Listeners.Add(new DefaultTraceListener());
                Lorvator.Logging.Trace.CreateLogFileNameInCommonAppData(product, 10, true);
                Lorvator.Logging.Trace.WriteLine("hello log");

                string file = Directory.GetFiles(logs).Single();
                string text = File.ReadAllText(file);
                Assert.Contains(product, text);
                Assert.Contains("] hello log", text);
            }
            finally
            {
                Trace.Listeners.Clear();
                Trace.Listeners.AddRange(saved);
                if (Directory.Exists(logs)) Directory.Delete(logs, true);
            }
        }

        [Fact]
        public void OwnListenerWritesMessagesToTheNewLogFile()
        {
            string product = "TraceTest" + Guid.NewGuid().ToString("N");
            string logs = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Lorvator\Logs"), product);
            var saved = Trace.Listeners.Cast<TraceListener>().ToArray();
            try
            {
                Trace.Listeners.Clear();
                Lorvator.Logging.Trace.CreateLogFileNameInCommonAppData(product, 10, true, false);
                Lorvator.Logging.Trace.WriteLine("hello log");
                foreach (TraceListener listener in Trace.Listeners)
                    listener.Close();

                string text = File.ReadAllText(Directory.GetFiles(logs).Single());
                Assert.Contains(product, text);
                Assert.Contains("] hello log", text);
            }
            finally
            {
                Trace.Listeners.Clear();
                Trace.Listeners.AddRange(saved);
                if (Directory.Exists(logs)) Directory.Delete(logs, true);
            }
        }
    }
}

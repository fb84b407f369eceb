using System;
using System.Collections.Concurrent;
using System.IO;
using Lorvator.Remotes;
using Lorvator.Remotes.Base;
using Lorvator.Remotes.Bootloader;
using Lorvator.Shared;
using Xunit;

namespace Tests.Remotes
{
    /// <summary>
    /// Runs against the stand-in receiver (stubs/hid); key presses go in through its feed file.
    /// </summary>
    public class RemotesTests
    {
        private static readonly string feed = Path.Combine(Path.GetTempPath(), "rfhost-feed-" + Guid.NewGuid().ToString("N") + ".txt");

        static RemotesTests()
        {
            Environment.SetEnvironmentVariable("LORVATOR_RFHOST_FEED", feed);
            Environment.SetEnvironmentVariable("LORVATOR_RFHOST_ID", "7777");
            File.WriteAllText(feed, "");
        }

        private static void Press(string line)
        {
            File.AppendAllText(feed, line + "\n");
        }

        private static RemoteEventArgs Next(BlockingCollection<RemoteEventArgs> events, RemoteEventType type)
        {
            RemoteEventArgs e;
            while (events.TryTake(out e, 20000))
                if (e.Type == type)
                    return e;
            throw new TimeoutException(type.ToString());
        }

        [Fact]
        public void DetectHostsFindsTheReceiverWithItsHostId()
        {
            var hosts = new HostManager().DetectHosts();

            var host = Assert.IsType<HIDRemoteBase>(Assert.Single(hosts));
            Assert.True(host.Open());
            Assert.Equal(7777, host.GetHostID());
            host.Close();
        }

        [Fact]
        public void LoginsAnswersAndHelpArriveAsRemoteEvents()
        {
            var host = (HIDRemoteBase)HostManager.FindHIDDevices()[0];
            var events = new BlockingCollection<RemoteEventArgs>();
            host.RemoteEvent += (s, e) => events.Add(e);
            Assert.True(host.Open());
            try
            {
                Press("5 login 1001");
                var login = Next(events, RemoteEventType.NetworkLogin);
                Assert.Equal(5, login.Remote);
                Assert.Equal("1001", ((RemoteLogin)login.Value).UserID);
                host.AcceptLogin(login.RemoteSerial, login.Remote, 21);

                Press("6 login 1002");
                var denied = Next(events, RemoteEventType.NetworkLogin);
                host.DenyLogin(denied.RemoteSerial, denied.Remote, DenyReason.NotRegistered);

                host.Question(1, QuestionType.MultipleChoice4, Storage.NoStorage);
                Press("6 A");
                Press("5 C");
                var answer = Next(events, RemoteEventType.Question);
                Assert.Equal(21, answer.Remote);
                Assert.Equal("C", ((RemoteAnswer)answer.Value).Answer);

                Press("5 help");
                var help = Next(events, RemoteEventType.Help);
                Assert.Equal(21, help.Remote);
                Assert.Equal(RemoteHelp.RemoteRequestHelp, help.Value);
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void RemoteGraphBuildsTheMultipleChoicePacketForATally()
        {
            var graph = new RemoteGraph();
            graph.MultipleChoice(3, 1, 2, 1, 0, 0, 0, 2);

            Assert.Equal(new byte[] { 0x64, 0x02, 0x01, 0, 4, 50, 3, 3, 0, 1, 0, 2, 0, 1, 25, 50, 25, 2, 0xff }, graph.Buffer);
        }

        [Fact]
        public void ProgramDeviceFlashesAnS19FileThroughTheBootloader()
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, new[] { "S00600004844521B", "S30900004000AABBCCDDA8", "S70500004000BA" });
            var done = new System.Threading.ManualResetEvent(false);
            var bootloader = new Bootloader();
            bootloader.ProgressEvent += (s, e) => { if (e.Progress == 100) done.Set(); };

            bootloader.ProgramDevice(LorvatorDevice.Host, path);

            Assert.True(done.WaitOne(30000));
            // The receiver leaves its bootloader after the last progress report, and the removal and arrival
            // notices follow it: the other tests wait for them.
            for (int i = 0; i < 100 && HostManager.FindHIDDevices().Count == 0; i++)
                System.Threading.Thread.Sleep(50);
            System.Threading.Thread.Sleep(500);
            File.Delete(path);
        }

        [Fact]
        public void ProgramDeviceReportsAFailureWhenTheBootloaderRefusesARecord()
        {
            string path = Path.GetTempFileName();
            // The record's checksum is well formed but wrong, so the bootloader never acknowledges it.
            File.WriteAllLines(path, new[] { "S00600004844521B", "S30900004000AABBCCDDA9", "S70500004000BA" });
            var failed = new System.Threading.ManualResetEvent(false);
            var done = new System.Threading.ManualResetEvent(false);
            string text = null;
            var bootloader = new Bootloader();
            bootloader.ProgressEvent += (s, e) => { if (e.Progress == 0) { text = e.Text; failed.Set(); } else if (e.Progress == 100) done.Set(); };

            bootloader.ProgramDevice(LorvatorDevice.Host, path);

            Assert.True(failed.WaitOne(30000));
            Assert.Equal("Timeout programming host", text);
            // The receiver stays in its bootloader: a good file brings it back for the other tests.
            bootloader.Close();
            File.WriteAllLines(path, new[] { "S00600004844521B", "S30900004000AABBCCDDA8", "S70500004000BA" });
            bootloader.ProgramDevice(LorvatorDevice.Host, path);
            Assert.True(done.WaitOne(30000));
            for (int i = 0; i < 100 && HostManager.FindHIDDevices().Count == 0; i++)
                System.Threading.Thread.Sleep(50);
            System.Threading.Thread.Sleep(500);
            File.Delete(path);
        }

        [Fact]
        public void S19FileReadsDataRecordsAndRejectsAMalformedChecksum()
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, new[] { "S00600004844521B", "S30900004000AABBCCDDA8", "S70500004000BA" });
            var file = new S19File(path);
            Assert.Equal(1, file.NumLines);
            SRecord rec;
            Assert.Equal(S19File.GetRecordReturnCode.OK, file.GetNextRecord(out rec));
            Assert.Equal(0x4000, rec.Address);
            Assert.Equal(new byte[] { 0xAA, 0xBB, 0xCC, 0xDD }, rec.Data);
            file.Close();

            File.WriteAllLines(path, new[] { "S00600004844521B", "S30900004000AABBCCDDZZ" });
            Assert.Equal(S19File.GetRecordReturnCode.PARSE_ERROR, new S19File(path).GetNextRecord(out rec));
            File.Delete(path);
        }
    }
}

using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Linq;
using System.Xml.Linq;
using Lorvator.ActionPoint.Presentation.ManualPresentation;
using Lorvator.Collaboration;
using Lorvator.Data;
using Lorvator.Services;
using Lorvator.Services.Client;
using Lorvator.Shared;
using Lorvator.Utility;
using Xunit;

namespace Tests.Services
{
    public class LorvatorServiceTests
    {
        [System.ServiceModel.CallbackBehavior(UseSynchronizationContext = false)]
        public class Callback : ILorvatorServiceCallback
        {
            public readonly BlockingCollection<PresentationCommand> Commands = new BlockingCollection<PresentationCommand>();
            public void OnPresentationEvent(PresentationEventArgs args) { Commands.Add(args.Command); }
            public void OnLorvatorToolbarEvent(Lorvator.ActionPoint.LorvatorToolbarStatusEventArgs args) { }
            public void OnCollaborationEvent(CollaborationEventArgs args) { }
        }

        // The client's calls wait without limit, so each runs with a timeout here.
        private static T Within<T>(Func<T> call)
        {
            Task<T> task = Task.Run(call);
            Assert.True(task.Wait(60000), "LorvatorTray did not answer");
            return task.Result;
        }

        private static PresentationCommand Next(Callback callback)
        {
            PresentationCommand command;
            Assert.True(callback.Commands.TryTake(out command, 30000), "no presentation event");
            return command;
        }

        private static Question Question(int id, string answer)
        {
            return new Question { QuestionID = id, SlideNumber = id, InputNumber = id, Type = QuestionType.MultipleChoice4, Answer = answer, Points = 1 };
        }

        // LorvatorTray serves on its default ports; its stand-in receiver reads the key feed given.
        internal static void StartTray(string feed, int port = 8732)
        {
            StopTrays();
            LocalPipe.TcpPort = 8731;
            ProcessStartInfo start = new ProcessStartInfo(Path.Combine(Lorvator.ActionPoint.ActionPoint.AssemblyDirectory, "LorvatorTray.exe")) { UseShellExecute = false };
            start.EnvironmentVariables["LORVATOR_RFHOST_FEED"] = feed;
            Process.Start(start);
            for (DateTime end = DateTime.Now.AddSeconds(60); ; System.Threading.Thread.Sleep(200))
            {
                try { using (new TcpClient("localhost", port)) return; }
                catch (SocketException) { Assert.True(DateTime.Now < end, "LorvatorTray did not start"); }
            }
        }

        // A client's Connect starts a tray of its own when it sees none running, which under Mono, the
        // tray's process being mono's, is always; one left running would hold the ports and serve the
        // next test, so no tray outlives a test and none is running when a test starts its own.
        internal static void StopTrays()
        {
            foreach (Process p in Process.GetProcesses())
                try
                {
                    if (File.ReadAllText("/proc/" + p.Id + "/cmdline").Contains("LorvatorTray.exe"))
                    {
                        p.Kill();
                        p.WaitForExit();
                    }
                }
                catch (Exception) { }
        }

        [Fact]
        public void ClientRunsASessionThroughLorvatorTray()
        {
            StartTray(Path.GetTempFileName());
            try
            {
                Callback callback = new Callback();
                LorvatorServiceClientEx client = new LorvatorServiceClientEx();
                Assert.True(client.Connect(callback));
                Assert.Equal(ServiceState.Exclusive, Within(() => client.RequestHost(Guid.NewGuid(), "Test", ServiceAccessMode.Exclusive)));

                PresentationSettings settings = new PresentationSettings();
                ParticipantList participants = new ParticipantList();
                participants.CreateParticipant(1, 1, "Ann", "A");
                participants.CreateParticipant(2, 2, "Bob", "B");
                settings.SessionSettings.ParticipantListType = ParticipantListType.ParticipantList;
                settings.SessionSettings.ParticipantList = participants;
                Question first = Question(1, "B");
                client.StartPresentation(settings);
                client.InsertQuestion(first, 0);
                client.InsertQuestion(Question(2, "C"), 1);
                Assert.Equal(PresentationCommand.Start, Next(callback));

                client.PoseQuestion(first);
                client.SubmitAnswer(new ParticipantResponse { PlayerIndex = 0, Answer = "B" });
                client.SubmitAnswer(new ParticipantResponse { PlayerIndex = 1, Answer = "D" });
                ParticipantList data = Within(() => client.GetLatestData());
                Assert.Equal("B", data.Participants[0].GetAnswer(1).Text);
                Assert.Equal("D", data.Participants[1].GetAnswer(1).Text);

                // Another application is refused the host while this one holds it.
                LorvatorServiceClientEx other = new LorvatorServiceClientEx();
                Assert.True(Within(() => other.Connect(new Callback())));
                Assert.Equal(ServiceState.Locked, Within(() => other.RequestHost(Guid.NewGuid(), "Other", ServiceAccessMode.Exclusive)));
                other.Close();

                string results = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".QRX");
                client.StopQuestion();
                client.StopPresentation();
                client.SaveResults(results);
                Assert.Equal(PresentationCommand.Stop, Next(callback));
                Assert.Equal(ServiceState.Exclusive, Within(() => client.GetState()));
                XDocument saved = XDocument.Load(results);
                Assert.Equal(2, saved.Root.Element("QuestionList").Elements("Question").Count());
                Assert.Equal("true", (string)saved.Root.Elements("Participant").First().Attribute("Attended"));
                File.Delete(results);

                client.ReleaseHost();
                client.Close();
            }
            finally
            {
                StopTrays();
            }
        }

        private static void WaitFor(Func<bool> done, string what)
        {
            for (DateTime end = DateTime.Now.AddSeconds(30); !done(); System.Threading.Thread.Sleep(200))
                Assert.True(DateTime.Now < end, what);
        }

        [Fact]
        public void TheReceiverTheClientDetectedRecordsLoginsAndAnswersInLorvatorTray()
        {
            string feed = Path.GetTempFileName();
            StartTray(feed);
            try
            {
                Callback callback = new Callback();
                LorvatorServiceClientEx client = new LorvatorServiceClientEx();
                Assert.True(client.Connect(callback));
                Within(() => client.RequestHost(Guid.NewGuid(), "Test", ServiceAccessMode.AllowSpontaneous));

                // The client finds the receiver; the settings reach LorvatorTray without its device.
                PresentationSettings settings = new PresentationSettings();
                settings.SessionSettings.UseLogin = true;
                settings.SessionSettings.AddParticipants = true;
                settings.DetectHosts();
                Assert.Single(settings.HardwareSettings.Hosts);
                Question q = Question(1, "C");
                client.StartPresentation(settings);
                client.InsertQuestion(q, 0);
                client.InsertQuestion(Question(2, "A"), 1);
                Assert.Equal(PresentationCommand.Start, Next(callback));

                File.AppendAllText(feed, "5 login 1001\n6 login 1002\n");
                WaitFor(() => Within(() => client.GetPresentationStatus()).NumberOfLoggedInParticipants == 2, "logins");
                client.PoseQuestion(q);
                WaitFor(() => (Within(() => client.GetPresentationStatus()).PresentationState & PresentationState.Posing) != 0, "posed");
                File.AppendAllText(feed, "5 C\n6 A\n");
                WaitFor(() => Within(() => client.GetPresentationStatus()).NumberOfResponsesToCurrentQuestion == 2, "answers");

                // A spontaneous question, then the next activity question, count their own answers.
                Assert.True(Within(() => client.PoseSpontaneousQuestion("Test", QuestionType.MultipleChoice4, "B")));
                Assert.Equal(0, Within(() => client.GetPresentationStatus()).NumberOfResponsesToCurrentQuestion);
                File.AppendAllText(feed, "5 B\n");
                WaitFor(() => Within(() => client.GetPresentationStatus()).NumberOfResponsesToCurrentQuestion == 1, "spontaneous answer");
                client.PoseQuestion(Question(2, "A"));
                WaitFor(() => Within(() => client.GetPresentationStatus()).QuestionNumber == 2, "question 2 posed");
                Assert.Equal(0, Within(() => client.GetPresentationStatus()).NumberOfResponsesToCurrentQuestion);
                File.AppendAllText(feed, "6 D\n");
                WaitFor(() => Within(() => client.GetPresentationStatus()).NumberOfResponsesToCurrentQuestion == 1, "activity answer");

                string results = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".QRX");
                client.StopQuestion();
                client.StopPresentation();
                client.SaveResults(results);
                Within(() => client.GetState());
                ParticipantList saved = new ParticipantList(results);
                File.Delete(results);
                Assert.Equal(1, saved.GetParticipantScore(saved.Questions, "1001"));
                Assert.Equal(0, saved.GetParticipantScore(saved.Questions, "1002"));
                Assert.Equal("A", saved.FindParticipant("1002").GetAnswer(1).Text);
                client.ReleaseHost();
                client.Close();
            }
            finally
            {
                StopTrays();
            }
        }
    }
}

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Lorvator.ActionPoint;
using Lorvator.Data;
using Lorvator.Global;
using Lorvator.Remotes;
using Lorvator.Shared;
using Xunit;

namespace Tests.ActionPoint
{
    /// <summary>
    /// A session run through PresentationPlayer with the stand-in receiver, its toolbar and a
    /// collaboration client on the loopback port.
    /// </summary>
    public class SessionEngineTests
    {
        // One stand-in receiver serves the whole test run; its key feed is the one the remotes' tests set up.
        private static readonly string feed = (string)typeof(Tests.Remotes.RemotesTests).GetField("feed", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        // The engine marshals its work to this thread, so messages are pumped while waiting.
        private static void WaitFor(Func<bool> done, string what)
        {
            for (DateTime end = DateTime.Now.AddSeconds(20); DateTime.Now < end; Thread.Sleep(20))
            {
                Application.DoEvents();
                if (done())
                    return;
            }
            throw new TimeoutException(what);
        }

        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        private static string ReadLine(BlockingCollection<string> lines, string what)
        {
            string line = null;
            WaitFor(() => lines.TryTake(out line), what);
            return line;
        }

        [Fact]
        public void ASessionScoresChartsAndSavesTheAnswersOfRemotesAndACollaborationClient()
        {
            var question = new Question { QuestionID = 1, Type = QuestionType.MultipleChoice4, Answer = "C", Points = 10 };
            var presentation = new BasePresentation { ActivityName = "Engine " + Guid.NewGuid().ToString("N") };
            presentation.AddQuestion(question);

            var host = (IRemoteBase)HostManager.FindHIDDevices()[0];
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var settings = new PresentationSettings();
            settings.SessionSettings.UseLogin = true;
            settings.SessionSettings.AddParticipants = true;
            settings.SessionSettings.UseFeedback = true;
            settings.SessionSettings.ResultsType = ResultsFileType.LorvatorManager;
            var list = new ParticipantList();
            list.CreateParticipant(3001, 4, "Cleo", "Ng");
            settings.SessionSettings.ParticipantList = list;
            settings.HardwareSettings.Hosts.Add(new HostSettings { Active = true, HostInterface = host });
            settings.HardwareSettings.CollaborationEnabled = true;
            settings.HardwareSettings.CollaborationServerPort = port;

            var player = new PresentationPlayer(presentation);
            player.PresentationSettings = settings;
            player.Run();
            try
            {
                File.AppendAllText(feed, "5 login 1001\n6 login 1002\n7 login 1003\n");
                WaitFor(() => player.ParticipantList.CurrentParticipants == 3, "logins");

                using (var client = new TcpClient("127.0.0.1", port))
                {
                    var stream = client.GetStream();
                    var writer = new StreamWriter(stream) { AutoFlush = true, NewLine = "\n" };
                    var reader = new StreamReader(stream);
                    var lines = new BlockingCollection<string>();
                    new Thread(() => { try { string l; while ((l = reader.ReadLine()) != null) lines.Add(l); } catch (IOException) { } }) { IsBackground = true }.Start();

                    writer.WriteLine("{\"Type\":\"Join\",\"ParticipantID\":\"3001\",\"Name\":\"Cleo\"}");
                    Assert.Contains("\"RemoteID\":4", ReadLine(lines, "joined"));

                    // The toolbar's Start/Stop poses the current question.
                    player.CurrentQuestion = question;
                    Field<Button>(player.LorvatorToolbar, "buttonStartStop").PerformClick();
                    Assert.True(player.IsPosing);
                    File.AppendAllText(feed, "5 C\n6 A\n");
                    writer.WriteLine("{\"Type\":\"Answer\",\"SlideNumber\":0,\"QuestionId\":1,\"Answer\":\"C\"}");
                    Assert.Contains("\"Feedback\":\"Correct\"", ReadLine(lines, "answer response"));
                    WaitFor(() => player.ParticipantList.CurrentTakeParticipants == 3, "answers");
                }

                // Scores: the right answer earns the question's points, the wrong one none.
                Assert.Equal("100", player.ParticipantList.GetScore(presentation, 1));
                Assert.Equal("0", player.ParticipantList.GetScore(presentation, 2));
                // The chart tallies three answers, two of them (67 %) the correct one.
                byte[] chart = Lorvator.ActionPoint.ActionPoint.ChartManager.GetPrivateChart().Buffer;
                Assert.Equal(3, chart[4]);
                Assert.Equal(67, chart[5]);

                // The toolbar counts who answered: three of the four logged in.
                Assert.Equal("75 %", Field<Label>(player.LorvatorToolbar, "labelParticipants").Text);

                // Once the question is stopped from the toolbar, an answer is not recorded.
                Field<Button>(player.LorvatorToolbar, "buttonStartStop").PerformClick();
                Assert.False(player.IsPosing);
                File.AppendAllText(feed, "7 B\n5 help\n");
                WaitFor(() => player.HelpRemotes.ContainsKey(1), "help");
                Assert.Null(player.ParticipantList.FindParticipant("1003").GetAnswer(1));

                // The help request reaches the toolbar through its host.
                ILorvatorToolbar toolbar = player.LorvatorToolbar;
                Assert.Same(player, toolbar.Host);
                Assert.True(toolbar.Host.ParticipantList.FindParticipantByRemoteID(1).RequestingHelp);

                // The toolbar's dashboard button opens the collaboration dashboard on the session's participants.
                Field<Button>(player.LorvatorToolbar, "buttonCollaborationDashboard").PerformClick();
                var dashboard = Application.OpenForms.OfType<Lorvator.ActionPoint.Forms.Collaboration.CollaborationDashboard>().Single();
                Assert.Same(player.ParticipantList, dashboard.ParticipantList);
                // Its Collaboration tab lists the participant who joined on a collaboration client, not the remotes.
                Assert.Equal(1, Field<Telerik.WinControls.UI.RadGridView>(dashboard, "radGridViewCollaborators").RowCount);
                dashboard.Close();
            }
            finally
            {
                player.Stop();
                host.Close();
            }

            // Stop saved the results where the Results Manager lists them.
            ResultsFile saved = new ResultsFileManager(false).GetFiles().Find(f => f.ID == player.ResultsFileID);
            Assert.NotNull(saved);
            try
            {
                var results = new ParticipantList(saved.FilePath);
                Assert.Equal("C", results.FindParticipant("1001").GetAnswer(1).Text);
                Assert.Equal("A", results.FindParticipant("1002").GetAnswer(1).Text);
                Assert.Equal("C", results.FindParticipant("3001").GetAnswer(1).Text);
            }
            finally
            {
                File.Delete(saved.FilePath);
            }
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void AQuestionPosedByTheHostShowsOnTheToolbarAndOneClickStopsIt()
        {
            var question = new Question { QuestionID = 1, Type = QuestionType.MultipleChoice4, Answer = "A" };
            var presentation = new BasePresentation();
            presentation.AddQuestion(question);
            var player = new PresentationPlayer(presentation) { PresentationSettings = new PresentationSettings() };
            var statuses = new List<object>();
            player.LorvatorToolbarStatusEvent += (s, e) => { if (e.toolbarAction == LorvatorToolbarAction.QuestionStatus) statuses.Add(e.value); };
            player.Run();
            try
            {
                // Posed as LorvatorTray's service poses for a client application, not from the toolbar.
                player.PoseQuestion(question);
                Field<Button>(player.LorvatorToolbar, "buttonStartStop").PerformClick();
                Assert.False(player.IsPosing);
                Assert.Equal(new object[] { true, false }, statuses);
            }
            finally
            {
                player.Stop();
            }
        }

        [Fact]
        public void ASelfPacedSessionsMarkingGridScoresTheAnswersAndClosingItEndsTheSession()
        {
            var presentation = new BasePresentation { ActivityName = "Quiz 7" };
            presentation.AddQuestion(new Question { QuestionID = 1, SlideNumber = 1, Type = QuestionType.MultipleChoice4, Answer = "B", Points = 1 });
            var settings = new PresentationSettings();
            settings.SessionSettings.PresentationType = PresentationType.SelfPaced;
            var list = new ParticipantList();
            list.CreateParticipant(3001, 4, "Cleo", "Ng");
            list.CreateParticipant(3002, 5, "Dan", "Ito");
            settings.SessionSettings.ParticipantList = list;
            settings.HardwareSettings.CollaborationEnabled = true;
            settings.HardwareSettings.CollaborationServerPort = FreePort();
            var player = new PresentationPlayer(presentation) { PresentationSettings = settings };
            bool stopped = false;
            player.PresentationEvent += (s, e) => stopped |= e.Command == PresentationCommand.Stop;
            player.Run();
            try
            {
                var grid = Application.OpenForms.OfType<Lorvator.ActionPoint.Forms.MarkingGridForm>().Single();
                Assert.Equal("Quiz 7", Field<Label>(grid, "labelActivityName").Text);
                using (var client = new TcpClient("127.0.0.1", settings.HardwareSettings.CollaborationServerPort))
                {
                    var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" };
                    writer.WriteLine("{\"Type\":\"Join\",\"ParticipantID\":\"3001\",\"Name\":\"Cleo\"}");
                    writer.WriteLine("{\"Type\":\"Answer\",\"SlideNumber\":1,\"QuestionId\":1,\"Answer\":\"B\"}");
                    // Cleo's row (remote 4) scores her right answer; Dan's stays empty.
                    var rows = Field<Lorvator.ActionPoint.Controls.MarkingGridControl>(grid, "listView1");
                    WaitFor(() => rows.Find(2, "4").SubItems[4].Text == "1", "score");
                    Assert.Equal("Cleo Ng", rows.Find(2, "4").Text);
                    Assert.Equal("", rows.Find(2, "5").SubItems[4].Text);
                }
                grid.Close();
                Assert.True(stopped);
                Assert.False(player.Running);
            }
            finally
            {
                if (player.Running)
                    player.Stop();
            }
        }

        // The chart XML the chart window saved for a question: its answer bars and each remote's choice.
        private static System.Xml.Linq.XElement SavedChart(int question)
        {
            return System.Xml.Linq.XDocument.Load(Path.Combine(Path.GetTempPath(), "Lorvator", "Temp", "Flash", "GraphXml", "Q" + question + "_" + question + ".xml")).Root;
        }

        private static string Chosen(System.Xml.Linq.XElement chart)
        {
            return string.Join(",", chart.Descendants("Remote").Select(r => (string)r.Attribute("Selected")).OrderBy(a => a));
        }

        [Fact]
        public void EachPosedQuestionGetsItsChartAndItsRemotesAnswersScoreTheGame()
        {
            var presentation = new BasePresentation { ActivityName = "Chart " + Guid.NewGuid().ToString("N") };
            presentation.AddQuestion(new Question { QuestionID = 1, InputNumber = 1, SlideNumber = 1, Type = QuestionType.MultipleChoice4, Answer = "C", Points = 10 });
            presentation.AddQuestion(new Question { QuestionID = 2, InputNumber = 2, SlideNumber = 2, Type = QuestionType.TrueFalse, Answer = "T", Points = 10 });
            var host = (IRemoteBase)HostManager.FindHIDDevices()[0];
            var settings = new PresentationSettings();
            settings.SessionSettings.UseLogin = true;
            settings.SessionSettings.AddParticipants = true;
            settings.SessionSettings.UseFlashGraph = true;
            settings.SessionSettings.PresentationType = PresentationType.Game;
            settings.GameSettings.GameTitle = "FastTrack";
            settings.ChartSettings.HtmlFilename = "lorvator.flash.graph.a1.html";
            settings.HardwareSettings.Hosts.Add(new HostSettings { Active = true, HostInterface = host });
            var player = new PresentationPlayer(presentation) { PresentationSettings = settings };
            player.Run();
            try
            {
                File.AppendAllText(feed, "11 login 2001\n12 login 2002\n");
                WaitFor(() => player.ParticipantList.CurrentParticipants == 2, "logins");
                Participant first = player.ParticipantList.FindParticipant("2001"), second = player.ParticipantList.FindParticipant("2002");

                // A remote that never logged in is left out.
                player.PoseQuestion(presentation.GetQuestion(1));
                File.AppendAllText(feed, "11 C\n12 A\n13 B\n");
                WaitFor(() => second.GetAnswer(1) != null, "answers to question 1");
                player.StopQuestion();
                Assert.Equal("ABCD", (string)SavedChart(1).Descendants("Question").Single().Attribute("AnswerType"));
                Assert.Equal("A,C", Chosen(SavedChart(1)));

                // The second question's answers are not taken for changed ones of the first.
                player.PoseQuestion(presentation.GetQuestion(2));
                File.AppendAllText(feed, "11 F\n12 T\n");
                WaitFor(() => second.GetAnswer(2) != null, "answers to question 2");
                byte[] tally = Lorvator.ActionPoint.ActionPoint.ChartManager.GetPrivateChart().Buffer;
                player.StopQuestion();
                Assert.Equal("F,T", Chosen(SavedChart(2)));
                Assert.All(SavedChart(2).Descendants("Remote"), r => Assert.Equal("10", (string)r.Attribute("Points_Total")));
                Assert.Equal(new byte[] { 2, 50 }, new[] { tally[4], tally[5] });

                // The game's points are those the right answers scored.
                Assert.Equal(10, first.GetAnswer(1).GamePoints);
                Assert.Equal(0, first.GetAnswer(2).GamePoints);
                Assert.Equal(10, second.GetAnswer(2).GamePoints);
            }
            finally
            {
                player.Stop();
                host.Close();
            }
        }

        [Fact]
        public void AGameThatIsNotQuandaryIsSetUpInItsOwnPlayMode()
        {
            var presentation = new BasePresentation { ActivityName = "Game " + Guid.NewGuid().ToString("N") };
            presentation.AddQuestion(new Question { QuestionID = 1, InputNumber = 1, SlideNumber = 1, Type = QuestionType.MultipleChoice4, Answer = "C", Points = 10 });
            var host = (IRemoteBase)HostManager.FindHIDDevices()[0];
            var settings = new PresentationSettings();
            settings.SessionSettings.PresentationType = PresentationType.Game;
            settings.GameSettings.GameTitle = "FastTrack";
            settings.HardwareSettings.Hosts.Add(new HostSettings { Active = true, HostInterface = host });
            var player = new PresentationPlayer(presentation) { PresentationSettings = settings };
            player.Run();
            try
            {
                // The game page asks for its data; the engine's answer is queued for the page.
                var game = Field<Lorvator.Flash.FlashGameController>(player, "flashGameController").FlashGameWindow;
                game.BackFromFlash("<lorvator><flashplayer><event name=\"SetupGame\"/></flashplayer></lorvator>");
                string setup = Field<Queue<string>>(game, "myQueue_GameData").Last();
                Assert.Equal("Auto", System.Xml.Linq.XDocument.Parse(setup).Descendants("playmode").Single().Value);
            }
            finally
            {
                player.Stop();
                host.Close();
            }
        }

        // A session with the stand-in receiver and the chart window.
        private static PresentationPlayer ChartSession(BasePresentation presentation, IRemoteBase host)
        {
            var settings = new PresentationSettings();
            settings.SessionSettings.UseLogin = true;
            settings.SessionSettings.AddParticipants = true;
            settings.SessionSettings.UseFlashGraph = true;
            settings.ChartSettings.HtmlFilename = "lorvator.flash.graph.a1.html";
            settings.HardwareSettings.Hosts.Add(new HostSettings { Active = true, HostInterface = host });
            var player = new PresentationPlayer(presentation) { PresentationSettings = settings };
            player.Run();
            return player;
        }

        [Fact]
        public void AnActivityQuestionPosedAfterASpontaneousOneRecordsScoresAndChartsItsAnswers()
        {
            var presentation = new BasePresentation();
            presentation.AddQuestion(new Question { QuestionID = 4, InputNumber = 4, SlideNumber = 1, Type = QuestionType.MultipleChoice4, Answer = "A", Points = 10 });
            var host = (IRemoteBase)HostManager.FindHIDDevices()[0];
            var player = ChartSession(presentation, host);
            try
            {
                File.AppendAllText(feed, "21 login 2101\n22 login 2102\n");
                WaitFor(() => player.ParticipantList.CurrentParticipants == 2, "logins");
                // A spontaneous question, posed as LorvatorTray's service poses one.
                var spontaneous = new Question { Type = QuestionType.TrueFalse, Answer = "T", IsSpontaneousQuestion = true, SpontaneousQuestionNumber = ++player.SpontaneousQuestionNumber };
                spontaneous.QuestionID = spontaneous.SpontaneousQuestionNumber;
                player.PoseQuestion(spontaneous);
                player.StopQuestion();

                player.PoseQuestion(presentation.GetQuestion(4));
                File.AppendAllText(feed, "21 A\n22 C\n");
                Participant first = player.ParticipantList.FindParticipant("2101"), second = player.ParticipantList.FindParticipant("2102");
                WaitFor(() => second.GetAnswer(4) != null, "answers");
                player.StopQuestion();
                Assert.Equal("A", first.GetAnswer(4).Text);
                Assert.Equal("100", player.ParticipantList.GetScore(presentation, first.RemoteID));
                Assert.Equal("0", player.ParticipantList.GetScore(presentation, second.RemoteID));
                Assert.Equal("A,C", Chosen(SavedChart(4)));
            }
            finally
            {
                player.Stop();
                host.Close();
            }
        }

        [Fact]
        public void TheKeypadChartCountsShortAnswersAndShowsARatingScaleWithNoAnswersYet()
        {
            var charts = new ChartManager();
            charts.SetQuestionType(QuestionType.shortAnswer, "cat");
            string[] given = { "cat", "dog", "cat" };
            for (short remote = 1; remote <= given.Length; remote++)
                charts.OnAnswerEvent(this, new AnswerEventArgs { Remote = remote, Answer = new RemoteAnswer { Answer = given[remote - 1] } });
            byte[] chart = charts.GetPrivateChart().Buffer;
            // Three answers: "cat" (the right one) twice on the first bar, "dog" once.
            Assert.Equal(new byte[] { 3, 0, 2 }, new[] { chart[4], chart[7], chart[8] });

            charts.SetQuestionType(QuestionType.ratingScale, "");
            Assert.Equal(0, charts.GetPrivateChart().Buffer[4]);
        }

        [Fact]
        public void AMultipleMarkQuestionGetsTheMultipleMarkChartWithItsAnswers()
        {
            var presentation = new BasePresentation();
            presentation.AddQuestion(new Question { QuestionID = 5, InputNumber = 5, SlideNumber = 1, Type = QuestionType.MultipleMark4, Answer = "AC", Points = 10 });
            var host = (IRemoteBase)HostManager.FindHIDDevices()[0];
            var player = ChartSession(presentation, host);
            try
            {
                File.AppendAllText(feed, "31 login 3101\n32 login 3102\n");
                WaitFor(() => player.ParticipantList.CurrentParticipants == 2, "logins");
                player.PoseQuestion(presentation.GetQuestion(5));
                File.AppendAllText(feed, "31 AC\n32 B\n");
                WaitFor(() => player.ParticipantList.FindParticipant("3102").GetAnswer(5) != null, "answers");
                player.StopQuestion();
                System.Xml.Linq.XElement chart = SavedChart(5);
                Assert.Equal("MultipleMark", (string)chart.Descendants("Question").Single().Attribute("QuestionType"));
                Assert.Equal("AC,B", Chosen(chart));
            }
            finally
            {
                player.Stop();
                host.Close();
            }
        }
    }
}

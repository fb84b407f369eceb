using System;
using System.IO;
using System.Reflection;
using Lorvator.Flash;
using Lorvator.Flash.ExternalInterface;
using Lorvator.Flash.Graph.Html;
using Xunit;

namespace Tests.Flash
{
    public class FlashControllerTests
    {
        [Fact]
        public void GamePageEventReachesControllerAndUnknownNameIsRefused()
        {
            FlashGameController controller = new FlashGameController(null);
            try
            {
                FlashEventArgs received = null;
                controller.FlashGameEvent += (s, e) => received = e;
                controller.FlashGameWindow.BackFromFlash("<lorvator><flashplayer version=\"2.0\"><event name=\"GotoSlideNumber\"><QuestionNumber>3</QuestionNumber></event></flashplayer></lorvator>");
                Assert.Equal(FlashCommandType.GotoSlideNumber, received.Type);
                Assert.Equal("3", received.XmlDoc.SelectSingleNode("//QuestionNumber").InnerText);

                Assert.Throws<ArgumentException>(() => controller.FlashGameWindow.BackFromFlash("<lorvator><flashplayer version=\"2.0\"><event name=\"Dance\"/></flashplayer></lorvator>"));
            }
            finally
            {
                controller.Close();
            }
        }

        [Fact]
        public void GameCommandWaitsWhileNoPageIsLoaded()
        {
            FlashGameController controller = new FlashGameController(null);
            try
            {
                controller.FlashGameWindow.SendFlashCommand("<lorvator />");
                controller.FlashGameWindow.GetType().GetMethod("timer_remotes_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(controller.FlashGameWindow, new object[] { null, EventArgs.Empty });
                object queue = controller.FlashGameWindow.GetType().GetField("myQueue_GameData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller.FlashGameWindow);
                Assert.Equal(1, ((System.Collections.Generic.Queue<string>)queue).Count);
            }
            finally
            {
                controller.Close();
            }
        }

        static TotalPoints Answer(int question, string selected, int points)
        {
            return new TotalPoints { RemoteID = 4, ParticipantID = "p4", Name = "n4", QuestionNumber = question, Selected = selected, ResponseTime = 3, Points_Current = points };
        }

        [Fact]
        public void ScoringAddsUpPointsPerParticipantOverQuestions()
        {
            // Question numbers no other run uses, since the graph XML goes to the shared temp folder.
            int q1 = new Random().Next(100000, 900000), q2 = q1 + 1;
            string folder = Path.Combine(Path.GetTempPath(), "Lorvator", "Temp", "Flash", "GraphXml");
            FlashGraphController controller = new FlashGraphController(null);
            try
            {
                foreach (int q in new[] { q1, q2 })
                {
                    controller.AddQueueQuestion(new FlashQuestion { QuestionNumber = q, SlideNumber = 1, InputNumber = 1, Name = "Q", QuestionType = "MultipleChoice", QuestionTypeMode = "", AnswerType = "AB", CorrectAnswer = "A", ToggleAnswer = "False", TotalRemotes = 1 });
                    controller.AddQueueScoring(Answer(q, "A", 10));
                    if (q == q2)
                        controller.AddQueueScoring(Answer(q, "B", 0)); // a changed vote, not allowed
                    controller.CleanUp_Points_Current(1, q, false, 0, true);
                }
                FlashGraphsAnswer first = new GraphXml().ReadXml(4, Path.Combine(folder, "Q" + q1 + "_1.xml"));
                FlashGraphsAnswer second = new GraphXml().ReadXml(4, Path.Combine(folder, "Q" + q2 + "_1.xml"));
                Assert.Equal("10", first.Points_Total);
                Assert.Equal("A", second.Responsed);
                Assert.Equal("20", second.Points_Total);
                Assert.Equal("10", second.Points_Total_Last);
            }
            finally
            {
                controller.Close();
                File.Delete(Path.Combine(folder, "Q" + q1 + "_1.xml"));
                File.Delete(Path.Combine(folder, "Q" + q2 + "_1.xml"));
            }
        }
    }
}

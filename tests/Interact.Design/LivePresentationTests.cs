using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Interact.Design;
using Interact.Design.Presentation;
using Lorvator.Data;
using Lorvator.Remotes;
using Xunit;

namespace Tests.InteractDesign
{
    /// <summary>
    /// An activity presented live (Stage) in the slide editor, driven by the instructor's remote
    /// through the stand-in receiver.
    /// </summary>
    public class LivePresentationTests
    {
        private static readonly string feed = (string)typeof(Tests.Remotes.RemotesTests).GetField("feed", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        // The remote's keys reach the editor through its thread, so messages are pumped while waiting.
        private static void Press(string line, Func<bool> done, string what)
        {
            File.AppendAllText(feed, line + "\n");
            for (DateTime end = DateTime.Now.AddSeconds(20); DateTime.Now < end; Thread.Sleep(20))
            {
                Application.DoEvents();
                if (done())
                    return;
            }
            throw new TimeoutException(what);
        }

        /// <summary>
        /// An activity of two slide sets, a multiple choice question with an answer slide and a
        /// true/false question, presented on Stage in the editor.
        /// </summary>
        private static void Present(Action<InteractDocument, MainForm, InteractPresentation, InteractPresentationPlayer> run)
        {
            InteractDocument activity = MainForm.NewActivity();
            SlideSet first = activity.SlideSets[0];
            first.AddSlide(new Slide());
            first.QuestionType = QuestionType.MultipleChoice4Answer;
            SlideSet second = new SlideSet(activity);
            second.AddSlide(new Slide());
            second.QuestionType = QuestionType.TrueOrFalse;
            activity.SlideSets.Add(second);

            var host = (IRemoteBase)HostManager.FindHIDDevices()[0];
            using (MainForm editor = new MainForm(activity))
            {
                editor.Show();
                var settings = new PresentationSettings();
                settings.SessionSettings.PresentationType = PresentationType.Stage;
                settings.SessionSettings.ParticipantList = new ParticipantList();
                settings.HardwareSettings.Hosts.Add(new HostSettings { Active = true, HostInterface = host });
                var presentation = new InteractPresentation(editor);
                var player = new InteractPresentationPlayer(presentation);
                player.PresentationSettings = settings;
                player.Run();
                try
                {
                    run(activity, editor, presentation, player);
                }
                finally
                {
                    player.Stop();
                    host.Close();
                }
            }
        }

        [Fact]
        public void InstructorRemoteMovesThroughTheSlidesAndPosesEachSlideSetsQuestion()
        {
            Present((activity, editor, presentation, player) =>
            {
                SlideSet first = activity.SlideSets[0], second = activity.SlideSets[1];

                // Enter re-poses the question of the slide set shown.
                Press("0 instructor E", () => player.IsPosing, "repose");
                Assert.Equal(1, player.CurrentQuestion.QuestionID);
                Assert.Equal(Lorvator.Shared.QuestionType.MultipleChoice4, player.CurrentQuestion.Type);

                // Right: the answer slide of the same set, its question still open.
                Press("0 instructor R", () => editor.DocumentWorkspace.Slide == first.Slides[1], "next slide");
                Assert.True(player.IsPosing);

                // Right again: the next set's question slide poses its question.
                Press("0 instructor R", () => editor.DocumentWorkspace.Slide == second.Slides[0], "next set");
                Assert.Equal(2, player.CurrentQuestion.QuestionID);
                Assert.Equal(Lorvator.Shared.QuestionType.TrueFalse, player.CurrentQuestion.Type);
                Assert.True(player.IsPosing);

                // Left: back on the first set's answer slide, the second question stopped.
                Press("0 instructor L", () => editor.DocumentWorkspace.Slide == first.Slides[1], "previous slide");
                Assert.False(player.IsPosing);
                Assert.Equal(1, presentation.CurrentQuestion.QuestionID);
            });
        }

        [Fact]
        public void AQuestionKeyedOnTheInstructorRemoteGoesInAfterTheSlideSetShownAndIsPosed()
        {
            Present((activity, editor, presentation, player) =>
            {
                Press("0 instructor E", () => player.IsPosing, "repose");
                // The instructor's remote (remote 0) answers the question on the receiver, a 4-choice one.
                Press("0 login 0\n0 A", () => activity.SlideSets.Count == 3, "new question");
                SlideSet added = activity.SlideSets[1];
                Assert.Equal(QuestionType.MultipleChoice4Answer, added.QuestionType);
                Assert.Same(added.Slides[0], editor.DocumentWorkspace.Slide);
                Assert.Equal(3, presentation.Questions[1].QuestionID);
                Assert.Same(presentation.Questions[1], player.CurrentQuestion);
                Assert.True(player.IsPosing);
            });
        }
    }
}

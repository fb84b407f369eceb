using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Lorvator.ActionPoint.Forms;
using Lorvator.Data;
using Lorvator.Remotes;
using Telerik.WinControls.Enumerations;
using Xunit;

namespace Tests.ActionPoint
{
    public class SessionDialogsTests
    {
        private static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void Click(object form, string handler)
        {
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        private static RemoteEventArgs Next(BlockingCollection<RemoteEventArgs> events, RemoteEventType type)
        {
            // The form runs on this thread, so its messages are pumped while waiting.
            RemoteEventArgs e;
            for (DateTime end = DateTime.Now.AddSeconds(5); DateTime.Now < end; Application.DoEvents())
                if (events.TryTake(out e, 50) && e.Type == type)
                    return e;
            throw new TimeoutException(type.ToString());
        }

        private static string TempFile(string extension)
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
        }

        // Participant i answers i of the questions, each worth a point, so its score is i.
        private static ParticipantList Results(Guid activity, int participants, int questions)
        {
            var pl = new ParticipantList();
            pl.ActivityID = activity;
            for (int q = 1; q <= questions; q++)
                pl.Questions.Add(new Question { QuestionID = q, Points = 1 });
            for (int i = 0; i < participants; i++)
            {
                Participant p = pl.CreateParticipant(i + 1, i + 1, "P" + i, "L");
                for (int q = 1; q <= i && q <= questions; q++)
                    p.Answers.Add(new Answer { ID = q, Text = "A" });
            }
            return pl;
        }

        [Fact]
        public void GroupsFormGroupsTenParticipantsByScoreInThrees()
        {
            string qrx = TempFile(".QRX");
            ParticipantList scores = Results(Guid.NewGuid(), 10, 10);
            // Listed from the best score down, so the sort by score has work to do.
            var list = new ParticipantList();
            foreach (Participant p in scores.Participants.Reverse())
                list.CreateParticipant(int.Parse(p.ParticipantID), p.RemoteID, p.FirstName, p.LastName);
            try
            {
                scores.Save(qrx);
                using (var form = new GroupsForm(list))
                {
                    form.Show();
                    Field<RadioButton>(form, "radRadioButtonGroupSimilar").Checked = true;
                    Field<RadioButton>(form, "radRadioButtonActivityScore").Checked = true;
                    Field<Control>(form, "radDropDownButton1").Tag = new Lorvator.Global.QPLFile { FilePath = qrx };
                    Field<Control>(form, "radTextBoxGroupSize").Text = "3";
                    Click(form, "radButtonGenerate_Click");
                    Click(form, "radButtonOK_Click");
                }
                // 10 in threes makes four groups, evened out to 2, 2, 3, 3; the first holds the two lowest scores.
                Assert.Equal(new[] { 2, 2, 3, 3 }, list.Groups.Select(g => g.Participants.Count));
                Assert.Equal(new[] { "1", "2" }, list.Groups[0].Participants.Select(p => p.ParticipantID));
            }
            finally
            {
                File.Delete(qrx);
            }
        }

        [Fact]
        public void GroupsFormKeepsItsGroupsWhenThePickedResultsFileIsGone()
        {
            ParticipantList list = Results(Guid.NewGuid(), 4, 0);
            var reds = new Group("Reds", 1);
            reds.Participants.Add(list.Participants[0]);
            list.Groups.Add(reds);
            using (var form = new GroupsForm(list))
            {
                form.Show();
                Field<RadioButton>(form, "radRadioButtonGroupSimilar").Checked = true;
                Field<RadioButton>(form, "radRadioButtonActivityScore").Checked = true;
                Field<Control>(form, "radDropDownButton1").Tag = new Lorvator.Global.ResultsFile { ID = Guid.NewGuid(), FilePath = TempFile(".QRX") };
                Field<Control>(form, "radTextBoxGroupSize").Text = "2";
                CloseMessageBoxes(() => Click(form, "radButtonGenerate_Click"));
                Click(form, "radButtonOK_Click");
            }
            Assert.Equal("Reds", list.Groups.Single().Name);
            Assert.Equal(new[] { "1" }, list.Groups[0].Participants.Select(p => p.ParticipantID));
        }

        [Fact]
        public void ResultsMergerFormMergesTwoResultsFiles()
        {
            Guid activity = Guid.NewGuid();
            string first = TempFile(".QRX"), second = TempFile(".QRX"), output = TempFile(".QRX");
            ParticipantList a = Results(activity, 2, 1);
            ParticipantList b = new ParticipantList { ActivityID = activity };
            b.Questions.Add(new Question { QuestionID = 2, Points = 1 });
            b.CreateParticipant(1, 1, "P0", "L").Answers.Add(new Answer { ID = 2, Text = "B" });
            try
            {
                a.Save(first);
                b.Save(second);
                using (var form = new ResultsMergerForm())
                {
                    Field<Control>(form, "radTextBoxFile1").Text = first;
                    Field<Control>(form, "radTextBoxFile2").Text = second;
                    Field<Control>(form, "radTextBoxOutputFile").Text = output;
                    CloseMessageBoxes(() => Click(form, "radButtonMerge_Click"));
                }
                var merged = new ParticipantList(output);
                Assert.Equal(new[] { 1, 2 }, merged.Questions.Select(q => q.QuestionID).OrderBy(i => i));
                Assert.Equal("B", merged.FindParticipant("1").GetAnswer(2).Text);
                Assert.Equal("A", merged.FindParticipant("2").GetAnswer(1).Text);
            }
            finally
            {
                foreach (string f in new[] { first, second, output })
                    File.Delete(f);
            }
        }

        [Fact]
        public void RemoteAssignmentFormExAssignsTheNextNumberToTheRemoteThatLogsIn()
        {
            // One stand-in receiver serves the whole test run; its key feed is the one the remotes' tests set up.
            string feed = (string)typeof(Tests.Remotes.RemotesTests).GetField("feed", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            using (var form = new RemoteAssignmentFormEx())
            {
                form.Show();
                var host = (IRemoteBase)Field<Control>(form, "radTextBoxSessionID").Tag;
                Field<Control>(form, "radTextBoxRemote").Text = "40";
                Field<Telerik.WinControls.UI.RadToggleButton>(form, "radToggleButtonAssign").ToggleState = ToggleState.On;
                var events = new BlockingCollection<RemoteEventArgs>();
                host.RemoteEvent += (s, e) => events.Add(e);
                try
                {
                    File.AppendAllText(feed, "9 login 1009\n");
                    Next(events, RemoteEventType.NetworkLogin);
                    // The help press carries the number the form gave the remote.
                    File.AppendAllText(feed, "9 help\n");
                    Assert.Equal(40, Next(events, RemoteEventType.Help).Remote);
                }
                finally
                {
                    Click(form, "radButtonDone_Click");
                }
            }
        }

        // The merge confirms with a message box; a timer closes whatever window opens over the test.
        private static void CloseMessageBoxes(Action action)
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) if (f.Modal) f.Close(); SendKeys.SendWait("{ENTER}"); };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Lorvator.ActionPoint.Controls;
using Lorvator.ActionPoint.Forms;
using Lorvator.ActionPoint.Forms.PopUps;
using Lorvator.ActionPoint.Participants;
using Lorvator.Data;
using Lorvator.Remotes;
using Xunit;
using AP = Lorvator.ActionPoint.ActionPoint;

namespace Tests.ActionPoint
{
    public class PresenterFormsTests
    {
        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        private static void Answer(LorvatorToolbar toolbar, short remote)
        {
            toolbar.LorvatorToolbar_ParticipantListEvent(new ParticipantEventArgs { Action = ParticipantAction.Answer, Participant = new Participant { RemoteID = remote } });
        }

        [Fact]
        public void BuzzInGridMarksTheRemotesThatAnswerUntilCleared()
        {
            using (var toolbar = new LorvatorToolbar())
            {
                toolbar.TotalParticipants = 10;
                Answer(toolbar, 7);
                Answer(toolbar, 3);
                Answer(toolbar, 7);
                BuzzInGrid grid = toolbar.BuzzInGrid;
                Assert.Equal(new[] { 3, 7 }, Enumerable.Range(1, 10).Where(r => grid.GetParticipantState(r) == BuzzInGrid.CellState.Answered));
                // A second answer from 7 is not counted again.
                Assert.Equal(2, Field<int>(toolbar, "numAnswered"));
                toolbar.Clear();
                Assert.Equal(BuzzInGrid.CellState.Present, grid.GetParticipantState(7));
                Assert.Equal(BuzzInGrid.CellState.None, grid.GetParticipantState(1));
            }
        }

        private class ListHost : Lorvator.ActionPoint.ILorvatorToolbarHost
        {
            public ParticipantList ParticipantList { get; set; }
        }

        [Fact]
        public void BuzzInGridClearsTheCellOfARemovedParticipant()
        {
            var list = new ParticipantList();
            Participant ann = list.CreateParticipant(1, 4, "Ann", "Lee");
            using (var toolbar = new LorvatorToolbar())
            {
                toolbar.Host = new ListHost { ParticipantList = list };
                toolbar.TotalParticipants = 10;
                toolbar.LorvatorToolbar_ParticipantListEvent(new ParticipantEventArgs { Action = ParticipantAction.Login, Participant = ann });
                Assert.Equal(BuzzInGrid.CellState.Present, toolbar.BuzzInGrid.GetParticipantState(4));
                toolbar.LorvatorToolbar_ParticipantListEvent(new ParticipantEventArgs { Action = ParticipantAction.Remove, Participant = ann });
                Assert.Equal(BuzzInGrid.CellState.None, toolbar.BuzzInGrid.GetParticipantState(4));
            }
        }

        [Fact]
        public void ToolbarTimerCountsDownAndStartStopRaisesTheToolbarEvent()
        {
            using (var toolbar = new LorvatorToolbar())
            {
                toolbar.Show();
                var shown = new List<string>();
                bool expired = false;
                toolbar.TimerEvent += (s, e) => expired = true;
                Label label = Field<Label>(toolbar, "labelTimer");
                label.TextChanged += (s, e) => shown.Add(label.Text);
                toolbar.TimerSet(2);
                toolbar.TimerRun();
                for (DateTime end = DateTime.Now.AddSeconds(10); DateTime.Now < end && !expired; Application.DoEvents())
                    System.Threading.Thread.Sleep(50);
                Assert.True(expired);
                Assert.Equal(new[] { "02", "01", "00" }, shown);

                var events = new List<LorvatorToolBarEventArgs>();
                toolbar.LorvatorToolBarEvent += (s, e) => events.Add(e);
                Field<Button>(toolbar, "buttonStartStop").PerformClick();
                Assert.Equal(LorvatorToolBarButton.StartStop, events.Single().Button);
                Assert.Equal(true, events.Single().Value);
            }
        }

        private static void AnswerData(MarkingGridForm form, short remote, short question, string answer)
        {
            var tea = new TestEventArgs { TestNumber = 5, Type = TestEventType.AnswerData, Value = new TestModeAnswerResponse { QuestionNumber = question, Answer = answer } };
            form.OnRemoteEvent(null, new RemoteEventArgs { Type = RemoteEventType.Test, Remote = remote, Value = tea });
        }

        [Fact]
        public void MarkingGridFormShowsEachParticipantsScore()
        {
            var list = new ParticipantList();
            list.CreateParticipant(1, 1, "Ann", "Lee");
            list.CreateParticipant(2, 2, "Bob", "Ray");
            var presentation = new BasePresentation();
            presentation.TestNumber = 5;
            presentation.AddQuestion(new Question { QuestionID = 1, SlideNumber = 1, Answer = "A", Points = 1, Type = Lorvator.Shared.QuestionType.MultipleChoice4 });
            presentation.AddQuestion(new Question { QuestionID = 2, SlideNumber = 2, Answer = "C", Points = 1, Type = Lorvator.Shared.QuestionType.MultipleChoice4 });
            using (var form = new MarkingGridForm())
            {
                form.Participants = list;
                form.Presentations = new List<IPresentation> { presentation };
                form.Show();
                AnswerData(form, 1, 1, "A");
                AnswerData(form, 1, 2, "C");
                AnswerData(form, 2, 1, "B");
                AnswerData(form, 2, 2, "C");
                var grid = Field<MarkingGridControl>(form, "listView1");
                // The form drains its queue every 500 ms.
                Func<string, string> score = remote => grid.Find(2, remote).SubItems[4].Text;
                for (DateTime end = DateTime.Now.AddSeconds(10); DateTime.Now < end && (score("1") != "2" || score("2") != "1"); Application.DoEvents())
                    System.Threading.Thread.Sleep(50);
                Assert.Equal("2", score("1"));
                Assert.Equal("1", score("2"));
                Assert.Equal("5", grid.Find(2, "1").SubItems[3].Text);
            }
        }

        // A shown, editable grid: Ann (remote 1) and Bob (remote 2) in rows 0 and 1, the averages row 2;
        // columns Name, ID, Remote, TestNumber, Score, then questions 1 and 2 (columns 5 and 6).
        private static MarkingGridForm EditableGrid()
        {
            var list = new ParticipantList();
            list.CreateParticipant(1, 1, "Ann", "Lee");
            list.CreateParticipant(2, 2, "Bob", "Ray");
            var presentation = new BasePresentation { TestNumber = 5 };
            presentation.AddQuestion(new Question { QuestionID = 1, SlideNumber = 1, Answer = "A", Points = 1, Type = Lorvator.Shared.QuestionType.MultipleChoice4 });
            presentation.AddQuestion(new Question { QuestionID = 2, SlideNumber = 2, Answer = "C", Points = 1, Type = Lorvator.Shared.QuestionType.MultipleChoice4 });
            var form = new MarkingGridForm { ReadOnly = false };
            form.Participants = list;
            form.Presentations = new List<IPresentation> { presentation };
            form.Show();
            return form;
        }

        private static void Call(MarkingGridForm form, string handler, EventArgs e)
        {
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, e });
        }

        private static void ClickCell(MarkingGridForm form, int row, int column)
        {
            System.Drawing.Rectangle r = Field<MarkingGridControl>(form, "listView1").Items[row].SubItems[column].Bounds;
            Call(form, "listView1_MouseDown", new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0));
        }

        [Fact]
        public void MarkingGridFormTakesNoQueuedEventOnceClosed()
        {
            using (var form = EditableGrid())
            {
                form.Close();
                form.OnRemoteEvent(null, new RemoteEventArgs { Type = RemoteEventType.Status, Remote = 1 });
                System.Threading.Thread.Sleep(1500);
                // The update timer went with the form, so nothing drains the queue into the closed grid.
                Assert.Single(Field<Queue<RemoteEventArgs>>(form, "updateQueue"));
            }
        }

        [Fact]
        public void MarkingGridFormsColumnToggleMarksARowAddedAfterTheAveragesRow()
        {
            using (var form = EditableGrid())
            {
                var grid = Field<MarkingGridControl>(form, "listView1");
                form.OnRemoteEvent(null, new RemoteEventArgs { Type = RemoteEventType.ParticipantID, Remote = 3, Value = "3" });
                for (DateTime end = DateTime.Now.AddSeconds(10); DateTime.Now < end && grid.Find(2, "3") == null; Application.DoEvents())
                    System.Threading.Thread.Sleep(50);
                Call(form, "listView1_ColumnClick", new ColumnClickEventArgs(5));
                // The three participants are marked in question 1, the averages row (row 2) is not.
                Assert.Equal(new[] { 1, 1, -1, 1 }, Enumerable.Range(0, 4).Select(r => grid.GetImage(r, 5)));
                Assert.Equal("1", grid.Find(2, "3").SubItems[4].Text);
                Assert.Equal("100%", grid.Items[2].SubItems[5].Text);
            }
        }

        [Fact]
        public void MarkingGridFormTogglesTheQuestionCellsUpToTheLastColumnAndNoOther()
        {
            using (var form = EditableGrid())
            {
                var grid = Field<MarkingGridControl>(form, "listView1");
                ClickCell(form, 0, 6);   // Ann's last question
                ClickCell(form, 0, 2);   // Ann's remote
                ClickCell(form, 1, 0);   // Bob's name: his whole row
                Call(form, "listView1_ColumnClick", new ColumnClickEventArgs(4));   // the Score header
                Assert.Equal(new[] { -1, -1, -1, -1, 1 }, Enumerable.Range(2, 5).Select(c => grid.GetImage(0, c)));
                Assert.Equal(new[] { -1, -1, -1, 1, 1 }, Enumerable.Range(2, 5).Select(c => grid.GetImage(1, c)));
                Assert.Equal(new[] { "1", "2" }, new[] { grid.Items[0].SubItems[4].Text, grid.Items[1].SubItems[4].Text });
                Assert.Equal(new[] { "Averages:", "50%", "100%" }, new[] { grid.Items[2].SubItems[4].Text, grid.Items[2].SubItems[5].Text, grid.Items[2].SubItems[6].Text });
            }
        }

        [Fact]
        public void WindowBlindCoversTheScreenAndUncovers()
        {
            AP.WindowBlind();
            WindowBlindForm blind = AP.WindowBlindForm;
            Assert.True(blind.Visible);
            Assert.Equal(Screen.PrimaryScreen.Bounds, blind.Bounds);
            AP.ClearWindowBlind();
            Assert.True(blind.IsDisposed);
            Assert.Null(AP.WindowBlindForm);
        }

        [Fact]
        public void PickFormShowsThePickedNameAndHidesOnItsCloseBox()
        {
            PickForm pick = AP.PickForm;
            pick.SetName("Ann Lee");
            pick.Show();
            Assert.Equal("Ann Lee", Field<Label>(pick, "labelName").Text);
            pick.SetName(null);
            Assert.Equal("No Participants", Field<Label>(pick, "labelName").Text);
            pick.GetType().GetMethod("pictureBox1_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pick, new object[] { null, EventArgs.Empty });
            Assert.False(pick.Visible);
            Assert.Same(pick, AP.PickForm);
        }

        private static void AddRow(DataTable table, string first, string last)
        {
            // A new row is given the next free participant ID by the data page.
            DataRow row = table.NewRow();
            row["FirstName"] = first;
            row["LastName"] = last;
            table.Rows.Add(row);
        }

        [Fact]
        public void ParticipantWizardCreatesAListThatQPLFileManagerReads()
        {
            string saved = null;
            using (var wizard = new ParticipantWizardForm(Lorvator.Languages.ReadCsv.SharedLocalizer))
            {
                wizard.SaveToQPLManager = true;
                wizard.Show();
                var info = Field<WizardPageInfo>(wizard, "pageInfo");
                Field<RadioButton>(info, "radioButtonNewList").Checked = true;
                string name = "Period" + Guid.NewGuid().ToString("N").Substring(0, 8);
                Field<TextBox>(info, "TxtNewListName").Text = name;
                wizard.Next();   // info -> fields
                wizard.Next();   // fields -> data
                var data = Field<WizardPageData>(wizard, "pageData");
                DataTable table = Field<DataView>(data, "dataView").Table;
                AddRow(table, "Ann", "Lee");
                AddRow(table, "Bob", "Ray");
                // A row without a participant ID is refused: the data page's table does not allow it.
                DataRow bad = table.NewRow();
                bad["FirstName"] = "Cy";
                bad["ParticipantID"] = DBNull.Value;
                Assert.Throws<NoNullAllowedException>(() => table.Rows.Add(bad));
                wizard.Next();   // saves
                Assert.Equal(DialogResult.OK, wizard.DialogResult);
                saved = wizard.SavedQPLFilePath;
                Assert.Equal(name + ".qpl", Path.GetFileName(saved));
            }
            // The QPL manager lists the lists in the remotes folder.
            string listed = Path.Combine(Lorvator.IO.IO.RemotesFolder, Path.GetFileName(saved));
            File.Move(saved, listed);
            try
            {
                Lorvator.Global.QPLFile file = Lorvator.Global.QPLFileManager.Instance.GetFiles().Single(f => f.FilePath == listed);
                Assert.Equal(Path.GetFileNameWithoutExtension(listed), file.ClassName);
                var list = new ParticipantList(listed);
                Assert.Equal(new[] { "Ann Lee", "Bob Ray" }, list.Participants.Select(p => p.FirstName + " " + p.LastName).OrderBy(s => s));
                // Each row got its own participant ID and remote number.
                Assert.Equal(2, list.Participants.Select(p => p.ParticipantID).Distinct().Count());
                Assert.Equal(2, list.Participants.Select(p => p.RemoteID).Where(r => r > 0).Distinct().Count());
            }
            finally
            {
                File.Delete(listed);
            }
        }

        [Fact]
        public void ParticipantWizardSavesAModifiedList()
        {
            string path = Path.Combine(Path.GetTempPath(), "Modify" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".qpl");
            var made = new ParticipantList();
            made.Participants.Add(new Participant { ParticipantID = "1", RemoteID = 1, FirstName = "Ann", LastName = "Lee" });
            made.Save(path);
            try
            {
                using (var wizard = new ParticipantWizardForm(Lorvator.Languages.ReadCsv.SharedLocalizer))
                {
                    wizard.Show();
                    // The wizard opens with "new list" checked; the user then picks the existing list.
                    var info = Field<WizardPageInfo>(wizard, "pageInfo");
                    Field<RadioButton>(info, "radioButtonModifyList").Checked = true;
                    Field<TextBox>(info, "TxtExistingList").Text = path;
                    wizard.Next();   // info -> fields
                    wizard.Next();   // fields -> data
                    DataTable table = Field<DataView>(Field<WizardPageData>(wizard, "pageData"), "dataView").Table;
                    table.Rows[0]["FirstName"] = "Anna";
                    wizard.Next();   // Finish
                    Assert.Equal(DialogResult.OK, wizard.DialogResult);
                }
                Assert.Equal("Anna", new ParticipantList(path).Participants.Single().FirstName);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ParticipantWizardSavesAListWhoseAbilityWasLeftBlank()
        {
            string path = Path.Combine(Path.GetTempPath(), "Blank" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".qpl");
            var made = new ParticipantList();
            made.Participants.Add(new Participant { ParticipantID = "1", RemoteID = 1, FirstName = "Ann", LastName = "Lee", Ability = 3 });
            made.Save(path);
            try
            {
                using (var wizard = new ParticipantWizardForm(Lorvator.Languages.ReadCsv.SharedLocalizer))
                {
                    wizard.Show();
                    var info = Field<WizardPageInfo>(wizard, "pageInfo");
                    Field<RadioButton>(info, "radioButtonModifyList").Checked = true;
                    Field<TextBox>(info, "TxtExistingList").Text = path;
                    wizard.Next();   // info -> fields
                    wizard.Next();   // fields -> data
                    DataTable table = Field<DataView>(Field<WizardPageData>(wizard, "pageData"), "dataView").Table;
                    table.Rows[0]["Ability"] = DBNull.Value;
                    wizard.Next();   // Finish
                    Assert.Equal(DialogResult.OK, wizard.DialogResult);
                }
                // The blank number takes the column's default.
                Assert.Equal(1u, new ParticipantList(path).Participants.Single().Ability);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}

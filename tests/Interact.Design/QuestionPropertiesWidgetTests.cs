using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Interact.Design;
using Lorvator.ActionPoint.Forms.AnswerForms;
using Xunit;

namespace Tests.InteractDesign
{
    public class QuestionPropertiesWidgetTests
    {
        private static QuestionPropertiesWidget Widget(MainForm form)
        {
            return form.Controls.OfType<ToolStripPanel>().SelectMany(p => p.Controls.OfType<QuestionPropertiesWidget>()).Single();
        }

        private static ToolStripItem MenuItem(ToolStripItemCollection items, string tag)
        {
            foreach (ToolStripItem item in items)
            {
                if (tag.Equals(item.Tag))
                    return item;
                ToolStripMenuItem menu = item as ToolStripMenuItem;
                ToolStripItem found = menu == null ? null : MenuItem(menu.DropDownItems, tag);
                if (found != null)
                    return found;
            }
            return null;
        }

        // The user picks "4 Choices" from the type menu, B from the answer list and 3 points.
        private static void SetMultipleChoiceB(QuestionPropertiesWidget widget)
        {
            MenuItem(widget.QuestionTypeCombo.Menu.Items, "MultipleChoice 4").PerformClick();
            widget.AnswerCombo.SelectedItem = "B";
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(widget.AnswerCombo, new object[] { EventArgs.Empty });
            widget.Items.OfType<ToolStripControlHost>().Select(h => h.Control).OfType<NumericUpDown>().Last().Value = 3;
        }

        [Fact]
        public void WidgetSetsAMultipleChoiceQuestionWithItsAnswerAndPointsOnTheSlideSet()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                SetMultipleChoiceB(Widget(form));
                SlideSet slideSet = form.DocumentWorkspace.Slide.SlideSet;
                Assert.Equal(QuestionType.MultipleChoice4Answer, slideSet.QuestionType);
                Assert.Equal("B", slideSet.Answers.Single().Default.Value);
                Assert.Equal(3u, slideSet.Points);
            }
        }

        [Fact]
        public void TimeAndPointsBoxesStayOnTheToolbarOnceATypeIsChosenAndTakeTheirValues()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                QuestionPropertiesWidget widget = Widget(form);
                // A click on True/False in the type menu sets the box to its tag; the answer button joins the toolbar,
                // and the Time and Points boxes stay on it, 70 px wide.
                widget.QuestionTypeCombo.Text = (string)MenuItem(widget.QuestionTypeCombo.Menu.Items, "TrueFalse").Tag;
                ToolStripControlHost[] boxes = widget.Items.OfType<ToolStripControlHost>().Where(h => h.Control is NumericUpDown).ToArray();
                Assert.All(boxes, h => Assert.Equal(ToolStripItemPlacement.Main, h.Placement));
                Assert.All(boxes, h => Assert.True(h.Width >= 70));
                ((NumericUpDown)boxes[0].Control).Value = 45;
                ((NumericUpDown)boxes[1].Control).Value = 7;
                SlideSet slideSet = form.DocumentWorkspace.Slide.SlideSet;
                Assert.Equal(QuestionType.TrueOrFalse, slideSet.QuestionType);
                Assert.Equal(45u, slideSet.TimeLimit);
                Assert.Equal(7u, slideSet.Points);
            }
        }

        [Fact]
        public void AnswerButtonEditsTheAnswerKeyInAnswerFormAndTheSlideSetKeepsIt()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                QuestionPropertiesWidget widget = Widget(form);
                SetMultipleChoiceB(widget);
                // The answer key dialog opens modally: a timer gives B 5 points and a second answer D, then OK.
                var timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    AnswerForm answerForm = Application.OpenForms.OfType<AnswerForm>().FirstOrDefault();
                    if (answerForm == null)
                        return;
                    timer.Stop();
                    var grid = (DataGridView)typeof(AnswerForm).GetField("gridAnswers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(answerForm);
                    grid.Rows[0].Cells[1].Value = 5;
                    grid.Rows.Add("D", 2);
                    answerForm.AcceptButton.PerformClick();
                };
                timer.Start();
                try { widget.Items.OfType<ToolStripButton>().Single().PerformClick(); }
                finally { timer.Stop(); timer.Dispose(); }

                SlideSet slideSet = form.DocumentWorkspace.Slide.SlideSet;
                var key = (Lorvator.Data.Answers.AdvancedAnswer)Lorvator.Data.Answers.AdvancedAnswerFactory.Create(Lorvator.Data.Answers.AnswerType.Multiple, slideSet.AdvancedAnswer);
                Assert.Equal(new[] { "B:5", "D:2" }, key.Answers.Select(a => a.Text + ":" + a.Points));
                // With an answer key the points come from it: the best answer's.
                Assert.Equal(5u, slideSet.Points);
            }
        }
    }
}

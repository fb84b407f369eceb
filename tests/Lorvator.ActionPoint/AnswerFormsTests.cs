using System.Linq;
using Lorvator.ActionPoint.Forms.AnswerForms;
using Lorvator.Data.Answers;
using Xunit;

namespace Tests.ActionPoint
{
    public class AnswerFormsTests
    {
        [Fact]
        public void AnswerFormReturnsTheAnswerAndQuestionTextItWasGivenWithoutBeingShown()
        {
            // QuavoRia hands a posed question's answer through the form without showing it.
            var answer = (AdvancedAnswer)AdvancedAnswerFactory.Create(AnswerType.Text, null, "Paris");
            answer.IgnoreCaps = true;
            answer.SinglePointValue = 2;
            using (var form = new TextAnswerForm())
            {
                form.SetQuestionText(new QuestionText { Text = "Capital of France?", SendQuestionText = true });
                form.SetAnswer(Lorvator.Shared.QuestionType.TextA, answer);
                var back = (AdvancedAnswer)form.GetAnswer();
                Assert.True(back.IgnoreCaps);
                Assert.Equal(new[] { "Paris:2" }, back.Answers.Select(a => a.Text + ":" + a.Points));
                Assert.Equal(AnswerStatus.Correct, back.CheckAnswer("PARIS", out int points));
                QuestionText text = form.GetQuestionText();
                Assert.Equal("Capital of France?", text.Text);
                Assert.True(text.SendQuestionText);
            }
        }
    }
}

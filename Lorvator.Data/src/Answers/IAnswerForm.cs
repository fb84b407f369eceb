using System.Windows.Forms;
using Lorvator.Shared;

namespace Lorvator.Data.Answers
{
    /// <summary>
    /// Editor dialog for an answer key. SetAnswer must be called before ShowDialog, and GetAnswer
    /// returns the edited result.
    /// </summary>
    public interface IAnswerForm
    {
        // pass the necessary information to the form and tell it to create it's form.
        void SetAnswer(QuestionType type, IAdvancedAnswer answer);

        // allow the user to modify for the answer.
        IAdvancedAnswer GetAnswer();

        // Show the form.
        DialogResult ShowDialog();

        void SetQuestionText(QuestionText qt);
        QuestionText GetQuestionText();

    }
}

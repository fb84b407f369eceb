namespace Lorvator.ActionPoint.Forms.AnswerForms
{
    /// <summary>Answer key of a Yes/No, True/False or single-choice question: the answer and its points, no grading options.</summary>
    public class SimpleAnswerForm : AnswerForm
    {
        protected override void AddOptions()
        {
        }
    }
}

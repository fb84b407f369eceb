namespace Lorvator.ActionPoint.Forms.AnswerForms
{
    /// <summary>Answer key of a Text Edit question: the corrected text, matched exactly, and its points.</summary>
    public class TextEditAnswerForm : AnswerForm
    {
        protected override void AddOptions()
        {
        }
    }
}

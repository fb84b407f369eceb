using Lorvator.Languages;

namespace Lorvator.ActionPoint.Forms.AnswerForms
{
    /// <summary>Answer key of a sequence question: the sequence (e.g. "ACBD") and whether each item in place scores a point.</summary>
    public class SequenceAnswerForm : AnswerForm
    {
        protected override void AddOptions()
        {
            AddOption(ReadCsv.SharedLocalizer[Strings.Action.GivePositionPoint], a => a.IgnoreItemOrder, (a, v) => a.IgnoreItemOrder = v);
        }
    }
}

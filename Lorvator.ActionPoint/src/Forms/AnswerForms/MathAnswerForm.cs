using Lorvator.Languages;

namespace Lorvator.ActionPoint.Forms.AnswerForms
{
    /// <summary>Answer key of an equation question: the accepted equations with their points and how replies are compared.</summary>
    public class MathAnswerForm : AnswerForm
    {
        protected override void AddOptions()
        {
            ReadCsv text = ReadCsv.SharedLocalizer;
            AddOption(text[Strings.Options.IgnoreCaps], a => a.IgnoreCaps, (a, v) => a.IgnoreCaps = v);
            AddOption(text[Strings.Options.IgnoreSpacing], a => a.IgnoreSpacing, (a, v) => a.IgnoreSpacing = v);
            AddOption(text[Strings.Options.IgnoreItemOrder], a => a.IgnoreItemOrder, (a, v) => a.IgnoreItemOrder = v);
        }
    }
}

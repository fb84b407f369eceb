using Lorvator.Languages;

namespace Lorvator.ActionPoint.Forms.AnswerForms
{
    /// <summary>Answer key of a text response: the accepted texts with their points and how replies are compared.</summary>
    public class TextAnswerForm : AnswerForm
    {
        protected override void AddOptions()
        {
            ReadCsv text = ReadCsv.SharedLocalizer;
            AddOption(text[Strings.Options.IgnoreCaps], a => a.IgnoreCaps, (a, v) => a.IgnoreCaps = v);
            AddOption(text[Strings.Options.IgnoreSpacing], a => a.IgnoreSpacing, (a, v) => a.IgnoreSpacing = v);
            AddOption(text[Strings.Options.IgnorePunctuation], a => a.IgnorePunctuation, (a, v) => a.IgnorePunctuation = v);
            AddOption(text[Strings.Options.IgnoreAdditionalWords], a => a.IgnoreAdditionalWords, (a, v) => a.IgnoreAdditionalWords = v);
        }
    }
}

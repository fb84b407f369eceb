using System.Windows.Forms;
using Lorvator.Data.Answers;
using Lorvator.Languages;

namespace Lorvator.ActionPoint.Forms.AnswerForms
{
    /// <summary>
    /// Answer key of a numeric question: the accepted numbers with their points, or with Between a
    /// range (first answer the lower bound, second the upper), fractions converted, and the digits
    /// required after the point.
    /// </summary>
    public class NumericAnswerForm : AnswerForm
    {
        private NumericUpDown numericUpDownPrecision;

        protected override void AddOptions()
        {
            ReadCsv text = ReadCsv.SharedLocalizer;
            AddOption(text[Strings.Label.Between], a => a.AnswerType == AnswerType.NumericRange, (a, v) => a.AnswerType = v ? AnswerType.NumericRange : AnswerType.Numeric);
            AddOption(text[Strings.Action.ConvertFractions], a => a.ConvertFractionsToFloat, (a, v) => a.ConvertFractionsToFloat = v);
            AddOption(text[Strings.Action.RequirePrecision], a => a.RequirePrecision, (a, v) => a.RequirePrecision = v);
            numericUpDownPrecision = new NumericUpDown();
            numericUpDownPrecision.Width = 50;
            panelOptions.Controls.Add(numericUpDownPrecision);
        }

        protected override void ShowAnswer(AdvancedAnswer answer)
        {
            base.ShowAnswer(answer);
            numericUpDownPrecision.Value = answer.Precision;
        }

        protected override void ReadAnswer(AdvancedAnswer answer)
        {
            base.ReadAnswer(answer);
            answer.Precision = (int)numericUpDownPrecision.Value;
        }
    }
}

using System.Windows.Forms;

namespace Interact.Design
{
    /// <summary>
    /// The answer box of the question toolbar: its list offers "None" and the answers a handset
    /// can give to the question type (the choice letters, Yes/No, True/False); other answers are typed.
    /// </summary>
    public class DropDownAnswerComboBox : ComboBox
    {
        private QuestionType questionType = QuestionType.Information;

        public QuestionType QuestionType
        {
            get { return questionType; }
            set
            {
                questionType = value;
                Items.Clear();
                Items.Add("None");
                if (QuestionTypeCollection.IsMultipleChoice(value) || QuestionTypeCollection.IsMultipleMark(value))
                {
                    for (char c = 'A'; c <= QuestionTypeCollection.MaxMCMM(value); c++)
                        Items.Add(c.ToString());
                }
                else if (value == QuestionType.YesNo)
                    Items.AddRange(new object[] { "Yes", "No" });
                else if (value == QuestionType.TrueOrFalse)
                    Items.AddRange(new object[] { "True", "False" });
            }
        }
    }
}

using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Lorvator.Data.Answers;

namespace Interact.Design
{
    /// <summary>
    /// Edits a question's text as sent to the devices (QuestionTextInfo XML): the question text
    /// and the answer lines, each with whether it is sent.
    /// </summary>
    public class QuestionTextForm : Form
    {
        private CheckBox checkBoxSendQuestionText = new CheckBox();
        private TextBox textBoxQuestionText = new TextBox();
        private CheckBox checkBoxSendAlternateText = new CheckBox();
        private TextBox textBoxAlternateText = new TextBox();

        public QuestionTextForm()
        {
            checkBoxSendQuestionText.Text = "Send Question Text";
            checkBoxSendQuestionText.Bounds = new Rectangle(8, 8, 200, 20);
            textBoxQuestionText.Multiline = true;
            textBoxQuestionText.Bounds = new Rectangle(8, 32, 200, 120);
            checkBoxSendAlternateText.Text = "Send Answer Data";
            checkBoxSendAlternateText.Bounds = new Rectangle(216, 8, 200, 20);
            textBoxAlternateText.Multiline = true;
            textBoxAlternateText.Bounds = new Rectangle(216, 32, 200, 120);
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Location = new Point(260, 162);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.Location = new Point(341, 162);
            Controls.AddRange(new Control[] { checkBoxSendQuestionText, textBoxQuestionText, checkBoxSendAlternateText, textBoxAlternateText, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            Text = "Question Text";
            ClientSize = new Size(424, 194);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        public string XmlData
        {
            get
            {
                QuestionText q = new QuestionText();
                q.SendQuestionText = checkBoxSendQuestionText.Checked;
                q.Text = textBoxQuestionText.Text;
                q.SendAlternateText = checkBoxSendAlternateText.Checked;
                q.AlternateText = new List<string>(textBoxAlternateText.Lines);
                return q.XmlData;
            }
            set
            {
                QuestionText q = new QuestionText(value);
                checkBoxSendQuestionText.Checked = q.SendQuestionText;
                textBoxQuestionText.Text = q.Text;
                checkBoxSendAlternateText.Checked = q.SendAlternateText;
                textBoxAlternateText.Lines = q.AlternateText.ToArray();
            }
        }
    }
}

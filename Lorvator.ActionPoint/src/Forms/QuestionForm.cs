using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lorvator.ActionPoint.Forms
{
    /// <summary>
    /// Small window naming the question that is being asked.
    /// </summary>
    public class QuestionForm : Form
    {
        private Label labelQuestion;
        private int questionNumber;

        public QuestionForm()
        {
            labelQuestion = new Label();
            labelQuestion.Dock = DockStyle.Fill;
            labelQuestion.TextAlign = ContentAlignment.MiddleCenter;
            labelQuestion.Font = new Font(Font.FontFamily, 16F, FontStyle.Bold);
            Controls.Add(labelQuestion);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            TopMost = true;
            Size = new Size(220, 90);
            Text = "Question";
        }

        public int QuestionNumber
        {
            get { return questionNumber; }
            set
            {
                questionNumber = value;
                labelQuestion.Text = "Question " + value;
            }
        }
    }
}

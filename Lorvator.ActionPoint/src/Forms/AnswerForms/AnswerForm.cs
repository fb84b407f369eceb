using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Lorvator.Data.Answers;
using Lorvator.Languages;
using Lorvator.Shared;

namespace Lorvator.ActionPoint.Forms.AnswerForms
{
    /// <summary>
    /// Answer key editor: the question text and the text shown on the device (answer data), the
    /// accepted answers with their points, and the grading options of the answer type. This base
    /// form edits Multiple (choice letters) and plain text answers; the other answer forms add
    /// their own grading options. The controls hold the answer from SetAnswer on, so GetAnswer
    /// returns it whether or not the dialog was shown.
    /// </summary>
    public class AnswerForm : Form, IAnswerForm
    {
        private CheckBox checkBoxSendQuestionText;
        private TextBox textBoxQuestionText;
        private CheckBox checkBoxSendAnswerData;
        private TextBox textBoxAnswerData;
        private DataGridView gridAnswers;
        protected FlowLayoutPanel panelOptions;
        private Button buttonOK;
        private Button buttonCancel;
        private List<(CheckBox box, Func<AdvancedAnswer, bool> get, Action<AdvancedAnswer, bool> set)> options = new List<(CheckBox, Func<AdvancedAnswer, bool>, Action<AdvancedAnswer, bool>)>();
        private IAdvancedAnswer answer;
        private QuestionText questionText = new QuestionText();

        public AnswerForm()
        {
            InitializeComponent();
            AddOptions();
        }

        /// <summary>The grading options of this form's answer type.</summary>
        protected virtual void AddOptions()
        {
            // Multiple-mark answers score a point per choice marked when the order is ignored.
            AddOption(ReadCsv.SharedLocalizer[Strings.Action.GivePartialPoints], a => a.IgnoreItemOrder, (a, v) => a.IgnoreItemOrder = v);
        }

        /// <summary>A grading option: a check box showing one flag of the answer.</summary>
        protected void AddOption(string text, Func<AdvancedAnswer, bool> get, Action<AdvancedAnswer, bool> set)
        {
            CheckBox box = new CheckBox();
            box.Text = text;
            box.AutoSize = true;
            panelOptions.Controls.Add(box);
            options.Add((box, get, set));
        }

        public void SetAnswer(QuestionType type, IAdvancedAnswer answer)
        {
            this.answer = answer;
            AdvancedAnswer advanced = answer as AdvancedAnswer;
            gridAnswers.Rows.Clear();
            if (advanced == null)
                return;
            foreach (Answer a in advanced.Answers)
            {
                int row = gridAnswers.Rows.Add(a.Text, a.Points);
                gridAnswers.Rows[row].Tag = a;
            }
            ShowAnswer(advanced);
        }

        public IAdvancedAnswer GetAnswer()
        {
            AdvancedAnswer advanced = answer as AdvancedAnswer;
            if (advanced == null)
                return answer;
            List<Answer> answers = new List<Answer>();
            foreach (DataGridViewRow row in gridAnswers.Rows)
            {
                if (row.IsNewRow)
                    continue;
                string text = Convert.ToString(row.Cells[0].Value);
                if (text.Length == 0)
                    continue;
                Answer a = row.Tag as Answer;
                if (a == null)
                {
                    // A new row takes the type and the AND/OR flag of the answers already there.
                    a = new Answer(advanced.AnswerType);
                    if (advanced.Answers.Count > 0)
                        a.Flags = advanced.Answers[0].Flags;
                }
                a.Text = text;
                int points;
                int.TryParse(Convert.ToString(row.Cells[1].Value), out points);
                a.Points = points;
                answers.Add(a);
            }
            advanced.Answers = answers;
            ReadAnswer(advanced);
            return advanced;
        }

        /// <summary>Shows the grading options of the answer.</summary>
        protected virtual void ShowAnswer(AdvancedAnswer answer)
        {
            foreach (var option in options)
                option.box.Checked = option.get(answer);
        }

        /// <summary>Writes the grading options shown back into the answer.</summary>
        protected virtual void ReadAnswer(AdvancedAnswer answer)
        {
            foreach (var option in options)
                option.set(answer, option.box.Checked);
        }

        public void SetQuestionText(QuestionText qt)
        {
            questionText = qt;
            checkBoxSendQuestionText.Checked = qt.SendQuestionText;
            textBoxQuestionText.Text = qt.Text;
            checkBoxSendAnswerData.Checked = qt.SendAlternateText;
            textBoxAnswerData.Lines = qt.AlternateText.ToArray();
        }

        public QuestionText GetQuestionText()
        {
            questionText.SendQuestionText = checkBoxSendQuestionText.Checked;
            questionText.Text = textBoxQuestionText.Text;
            questionText.SendAlternateText = checkBoxSendAnswerData.Checked;
            questionText.AlternateText = new List<string>(textBoxAnswerData.Lines);
            return questionText;
        }

        private void InitializeComponent()
        {
            ReadCsv text = ReadCsv.SharedLocalizer;
            checkBoxSendQuestionText = new CheckBox();
            textBoxQuestionText = new TextBox();
            checkBoxSendAnswerData = new CheckBox();
            textBoxAnswerData = new TextBox();
            gridAnswers = new DataGridView();
            panelOptions = new FlowLayoutPanel();
            buttonOK = new Button();
            buttonCancel = new Button();
            GroupBox groupQuestion = new GroupBox();
            GroupBox groupAnswers = new GroupBox();
            GroupBox groupOptions = new GroupBox();
            SuspendLayout();

            checkBoxSendQuestionText.Text = text[Strings.Action.SendQuestionText];
            checkBoxSendQuestionText.Location = new Point(10, 18);
            checkBoxSendQuestionText.AutoSize = true;
            textBoxQuestionText.Multiline = true;
            textBoxQuestionText.ScrollBars = ScrollBars.Vertical;
            textBoxQuestionText.Bounds = new Rectangle(10, 42, 200, 96);
            checkBoxSendAnswerData.Text = text[Strings.Action.SendAnswerData];
            checkBoxSendAnswerData.Location = new Point(220, 18);
            checkBoxSendAnswerData.AutoSize = true;
            textBoxAnswerData.Multiline = true;
            textBoxAnswerData.ScrollBars = ScrollBars.Vertical;
            textBoxAnswerData.Bounds = new Rectangle(220, 42, 200, 96);
            groupQuestion.Text = text[Strings.Label.QuestionText];
            groupQuestion.Bounds = new Rectangle(8, 8, 430, 148);
            groupQuestion.Controls.AddRange(new Control[] { checkBoxSendQuestionText, textBoxQuestionText, checkBoxSendAnswerData, textBoxAnswerData });

            gridAnswers.Columns.Add("Answer", text[Strings.Label.Answer]);
            gridAnswers.Columns.Add("Points", text[Strings.Label.Points]);
            gridAnswers.Columns[0].Width = 280;
            gridAnswers.Dock = DockStyle.Fill;
            gridAnswers.RowHeadersVisible = false;
            groupAnswers.Text = text[Strings.Label.AnswerChoices];
            groupAnswers.Bounds = new Rectangle(8, 162, 430, 150);
            groupAnswers.Controls.Add(gridAnswers);

            panelOptions.Dock = DockStyle.Fill;
            groupOptions.Text = text[Strings.Label.GradingOptions];
            groupOptions.Bounds = new Rectangle(8, 318, 430, 80);
            groupOptions.Controls.Add(panelOptions);

            buttonOK.Text = text[Strings.Action.OK];
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new Point(282, 406);
            buttonCancel.Text = text[Strings.Action.Cancel];
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(363, 406);

            Text = text[Strings.Label.QuestionProperties];
            ClientSize = new Size(446, 438);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            Controls.AddRange(new Control[] { groupQuestion, groupAnswers, groupOptions, buttonOK, buttonCancel });
            ResumeLayout(false);
        }
    }
}

/*
 * Provides a fixed-size dialog that edits up to five topics (a name and a question list each) plus
 * team and scoring options, all held in a shared QuandaryTopicsManager. A caller assigns
 * QuandaryTopicsManager, calls LoadValue to copy stored values into the controls, then shows the
 * form; the constructor does not load anything itself. OK rebuilds the topic store from the five
 * rows, writes the options back into the same manager object and sets DialogResult, while Cancel
 * closes without writing. The five question boxes share one KeyPress filter while typing and one
 * Validating handler that normalizes their text when focus leaves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Lorvator.Data;

namespace Lorvator.Flash.ExternalInterface
{
    public class frmGameSettingQuandary : Form
    {
        /// <summary>
        /// Starts with its own manager so LoadValue and OK work even if none is assigned; OK
        /// mutates whichever object is held here, so a caller that assigned its own manager sees
        /// the edits directly.
        /// </summary>
        QuandaryTopicsManager quandaryTopicsManager = new QuandaryTopicsManager();

        public QuandaryTopicsManager QuandaryTopicsManager
        {
            get { return quandaryTopicsManager; }
            set { quandaryTopicsManager = value; }
        }
        private GroupBox groupBox1;
        private TextBox txtSlideNumber5;
        private TextBox txtSlideNumber4;
        private TextBox txtSlideNumber3;
        private TextBox txtSlideNumber2;
        private TextBox txtSlideNumber1;
        private TextBox txtTopicName5;
        private TextBox txtTopicName4;
        private TextBox txtTopicName3;
        private TextBox txtTopicName2;
        private TextBox txtTopicName1;
        private Label label2;
        private Label label1;
        private Button buttonCancel;
        private Button buttonOK;
        private Label label3;
        private GroupBox groupBox2;
        private RadioButton radioScoringOption1;
        private RadioButton radioScoringOption2;
        private Label label4;
        private NumericUpDown numericUpDownNumTeams;
        private CheckBox checkBoxUseTeamsFromParticipantList;
        private ToolTip toolTip1;

        private System.ComponentModel.IContainer components = null;
        public frmGameSettingQuandary()
        {
            InitializeComponent();
            
        }

        private void frmGameSettingQuandary_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Rows are filled by list position, not by each topic's Number: the first five entries go
        /// to rows 1 to 5 and any further entries are ignored. With fewer entries the remaining
        /// rows keep their designer text, such as "Topic1" and "1-5" in row 1.
        /// </summary>
        public void LoadValue()
        {

            if (quandaryTopicsManager.QuandaryTopicsStore != null)
            {
                for (int n = 0; n < quandaryTopicsManager.QuandaryTopicsStore.quandaryTopicsList.Count; n++)
                {
                    switch (n)
                    {
                        case 0:
                            txtTopicName1.Text = quandaryTopicsManager.QuandaryTopicsStore.quandaryTopicsList[n].Description;
                            txtSlideNumber1.Text = quandaryTopicsManager.QuandaryTopicsStore.quandaryTopicsList[n].Question;
                            break;
                        case 1:
                            txtTopicName2.Text = quandaryTopicsManager.QuandaryTopicsStore.quandaryTopicsList[n].Description;
                            txtSlideNumber2.Text = quandaryTopicsManager.QuandaryTopicsStore.quandaryTopicsList[n].Question;
                            break;
                        case 2:
                            txtTopicName3.Text = quandaryTopicsManager.QuandaryTopicsStore.quandaryTopicsList[n].Description;
                            txtSlideNumber3.Text = quandaryTopicsManager.QuandaryTopicsStore.quandaryTopicsList[n].Question;
                            break;
                        case 3:
                            txtTopicName4.Text = quandaryTopicsManager.QuandaryTopicsStore.quandaryTopicsList[n].Description;
                            txtSlideNumber4.Text = quandaryTopicsManager.QuandaryTopicsStore.quandaryTopicsList[n].Question;
                            break;
                        case 4:
                            txtTopicName5.Text = quandaryTopicsManager.QuandaryTopicsStore.quandaryTopicsList[n].Description;
                            txtSlideNumber5.Text = quandaryTopicsManager.QuandaryTopicsStore.quandaryTopicsList[n].Question;
                            break;
                        default:
                            break;
                    }
                }
                
            }

            if (quandaryTopicsManager.GameOptions != null)
            {
                // ScoringOption 2 selects the first radio button ("first correct response wins");
                // any other value, 0 and 1 included, selects the second. buttonOK_Click applies
                // the reverse mapping.
                if (quandaryTopicsManager.GameOptions.ScoringOption == 2)
                {
                    radioScoringOption1.Checked = true;
                    radioScoringOption2.Checked = false;
                  
                }
                else
                {
                    radioScoringOption1.Checked = false;
                    radioScoringOption2.Checked = true;
                   
                }

                // NumericUpDown.Value throws when set outside Minimum 2 and Maximum 8, so values
                // such as 0 or 9 become 8 first. This correction is written back into the manager
                // even if the dialog is later cancelled.
                if (quandaryTopicsManager.GameOptions.NumTeams < 2 || quandaryTopicsManager.GameOptions.NumTeams > 8)
                    quandaryTopicsManager.GameOptions.NumTeams = 8;
                numericUpDownNumTeams.Value = Convert.ToDecimal(quandaryTopicsManager.GameOptions.NumTeams);
                checkBoxUseTeamsFromParticipantList.Checked = quandaryTopicsManager.GameOptions.UseTeamsFromParticipantList;

            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The old store is always discarded, so the result holds exactly five topics numbered
            // 1 to 5, including rows left blank.
            quandaryTopicsManager.QuandaryTopicsStore = null;
            quandaryTopicsManager.QuandaryTopicsStore = new QuandaryTopicsStore();
            quandaryTopicsManager.QuandaryTopicsStore.quandaryTopicsList = new List<QuandaryTopics>();
            for (int n = 1; n <= 5; n++)
            {
                QuandaryTopics topic = new QuandaryTopics();
                topic.Number = n;
                
                switch (n)
                {
                    case 1:
                        topic.Description = txtTopicName1.Text;
                        topic.Question = txtSlideNumber1.Text;
                        break;
                    case 2:
                        topic.Description = txtTopicName2.Text;
                        topic.Question = txtSlideNumber2.Text;
                        break;
                    case 3:
                        topic.Description = txtTopicName3.Text;
                        topic.Question = txtSlideNumber3.Text;
                        break;
                    case 4:
                        topic.Description = txtTopicName4.Text;
                        topic.Question = txtSlideNumber4.Text;
                        break;
                    case 5:
                        topic.Description = txtTopicName5.Text;
                        topic.Question = txtSlideNumber5.Text;
                        break;
                    default:
                        break;
                }

                quandaryTopicsManager.QuandaryTopicsStore.quandaryTopicsList.Add(topic);
                
            }

            if (quandaryTopicsManager.GameOptions == null)
                quandaryTopicsManager.GameOptions = new GameOptions();

            // These options have no controls on the form and are overwritten with fixed values on
            // every OK; GameOptions fields not assigned here keep whatever values they had.
            quandaryTopicsManager.GameOptions.SkipWelcome = false;
            quandaryTopicsManager.GameOptions.SkipWelcomeMovie = true;
            quandaryTopicsManager.GameOptions.SkipOptionScreen = true;
            if (radioScoringOption1.Checked)
				quandaryTopicsManager.GameOptions.ScoringOption = 2;
			else
				quandaryTopicsManager.GameOptions.ScoringOption = 1;
            quandaryTopicsManager.GameOptions.LoopGame = false;
            quandaryTopicsManager.GameOptions.QuestionsPerGame = 25;
            quandaryTopicsManager.GameOptions.TimeBetweenGames = 5;
            quandaryTopicsManager.GameOptions.GameMode = 3;
            // The cast loses nothing as long as the control stays limited to whole values between
            // 2 and 8.
            quandaryTopicsManager.GameOptions.NumTeams = (int)numericUpDownNumTeams.Value;
            quandaryTopicsManager.GameOptions.UseTeamsFromParticipantList = checkBoxUseTeamsFromParticipantList.Checked;
            // Assigning DialogResult closes a form shown with ShowDialog and hands OK back to the
            // caller.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Lets through only digits, backspace, '-' and ','. A dash is refused if the text already
        /// holds a dash or comma, and a comma is refused if the text is empty or holds a dash, so
        /// "1-5" or "1,2,3" can be typed but "1,2-3" cannot. These checks look at the whole trimmed
        /// text, whatever the caret position.
        /// </summary>
        private void txtSlideNumber1_KeyPress(object sender, KeyPressEventArgs e)
        {
            string strText = ((TextBox)sender).Text.Trim();
            if ((e.KeyChar < '0' || e.KeyChar > '9')
            && (e.KeyChar != '-' && e.KeyChar != ',') 
            && e.KeyChar != '\b')
            {
                e.Handled = true;
            }
            else if (e.KeyChar == '-' && (strText.Contains("-") || strText.Contains(",")))
                e.Handled = true;
            else if (e.KeyChar == ',')
            {
                if (strText.Length == 0 || strText.Contains("-"))
                    e.Handled = true;
            }
        }

        /// <summary>
        /// Trims whitespace and leading or trailing dashes and commas, then scans right to left,
        /// dropping characters other than digits, '-' and ','. Only the rightmost dash survives,
        /// and only when no comma lies to its right; a comma with a kept dash to its right is
        /// dropped. Example "1,2-3": the dash is kept, the comma is removed, giving "12-3".
        /// </summary>
        private string RemoveInvalidQuestionListCharacters(string text)
        {
            text = text.Trim();
            char[] trimchars = { '-', ',' };
            text = text.Trim(trimchars);
            System.Text.StringBuilder TrimBuilder = new System.Text.StringBuilder(text);

            bool foundDash = false;
            bool foundComma = false; 
            for (int i = TrimBuilder.Length - 1; i >= 0; i--)
            {
                char c = TrimBuilder[i];
                if ((c < '0' || c > '9') && c != '-' && c != ',')
                {
                    TrimBuilder.Remove(i, 1);
                }
                if (c == '-') 
                { 
                    if (foundDash || foundComma)
                        TrimBuilder.Remove(i, 1);
                    else
                        foundDash = true;
                }
                if (c == ',')
                {
                    if (foundDash)
                        TrimBuilder.Remove(i, 1);
                    else
                        foundComma = true;
                }
            } 
            

            // Removals can leave a separator at either end again, so the text is trimmed a second
            // time; repeated commas are then collapsed, so "1,,3" becomes "1,3".
            TrimBuilder = new System.Text.StringBuilder(TrimBuilder.ToString().Trim(trimchars));
            while (TrimBuilder.ToString().Contains(",,"))
                TrimBuilder.Replace(",,", ",");
            return TrimBuilder.ToString();
        }


        /// <summary>
        /// Shared by all five question boxes. The cleaned text replaces the box text and e.Cancel
        /// is never set, so focus can always leave the box.
        /// </summary>
        private void txtSlideNumber1_Validating(object sender, CancelEventArgs e)
        {
            string text = RemoveInvalidQuestionListCharacters(((TextBox) sender).Text);
            text = QuandaryTopicsStore.CleanQuestionListString(text);
            ((TextBox)sender).Text = text;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns toolTip1, so disposing it releases the tooltip along with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtSlideNumber5 = new System.Windows.Forms.TextBox();
            this.txtSlideNumber4 = new System.Windows.Forms.TextBox();
            this.txtSlideNumber3 = new System.Windows.Forms.TextBox();
            this.txtSlideNumber2 = new System.Windows.Forms.TextBox();
            this.txtSlideNumber1 = new System.Windows.Forms.TextBox();
            this.txtTopicName5 = new System.Windows.Forms.TextBox();
            this.txtTopicName4 = new System.Windows.Forms.TextBox();
            this.txtTopicName3 = new System.Windows.Forms.TextBox();
            this.txtTopicName2 = new System.Windows.Forms.TextBox();
            this.txtTopicName1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioScoringOption2 = new System.Windows.Forms.RadioButton();
            this.radioScoringOption1 = new System.Windows.Forms.RadioButton();
            this.numericUpDownNumTeams = new System.Windows.Forms.NumericUpDown();
            this.checkBoxUseTeamsFromParticipantList = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumTeams)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtSlideNumber5);
            this.groupBox1.Controls.Add(this.txtSlideNumber4);
            this.groupBox1.Controls.Add(this.txtSlideNumber3);
            this.groupBox1.Controls.Add(this.txtSlideNumber2);
            this.groupBox1.Controls.Add(this.txtSlideNumber1);
            this.groupBox1.Controls.Add(this.txtTopicName5);
            this.groupBox1.Controls.Add(this.txtTopicName4);
            this.groupBox1.Controls.Add(this.txtTopicName3);
            this.groupBox1.Controls.Add(this.txtTopicName2);
            this.groupBox1.Controls.Add(this.txtTopicName1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(354, 188);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Quandary Topics";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(252, 53);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(82, 13);
            this.label4.TabIndex = 12;
            this.label4.Text = "e.g. 1-5 or 1,2,3";
            // 
            // txtSlideNumber5
            // 
            this.txtSlideNumber5.Location = new System.Drawing.Point(185, 150);
            this.txtSlideNumber5.Name = "txtSlideNumber5";
            this.txtSlideNumber5.Size = new System.Drawing.Size(64, 20);
            this.txtSlideNumber5.TabIndex = 11;
            this.txtSlideNumber5.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSlideNumber1_KeyPress);
            this.txtSlideNumber5.Validating += new System.ComponentModel.CancelEventHandler(this.txtSlideNumber1_Validating);
            // 
            // txtSlideNumber4
            // 
            this.txtSlideNumber4.Location = new System.Drawing.Point(185, 124);
            this.txtSlideNumber4.Name = "txtSlideNumber4";
            this.txtSlideNumber4.Size = new System.Drawing.Size(64, 20);
            this.txtSlideNumber4.TabIndex = 10;
            this.txtSlideNumber4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSlideNumber1_KeyPress);
            this.txtSlideNumber4.Validating += new System.ComponentModel.CancelEventHandler(this.txtSlideNumber1_Validating);
            // 
            // txtSlideNumber3
            // 
            this.txtSlideNumber3.Location = new System.Drawing.Point(185, 98);
            this.txtSlideNumber3.Name = "txtSlideNumber3";
            this.txtSlideNumber3.Size = new System.Drawing.Size(64, 20);
            this.txtSlideNumber3.TabIndex = 9;
            this.txtSlideNumber3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSlideNumber1_KeyPress);
            this.txtSlideNumber3.Validating += new System.ComponentModel.CancelEventHandler(this.txtSlideNumber1_Validating);
            // 
            // txtSlideNumber2
            // 
            this.txtSlideNumber2.Location = new System.Drawing.Point(185, 72);
            this.txtSlideNumber2.Name = "txtSlideNumber2";
            this.txtSlideNumber2.Size = new System.Drawing.Size(64, 20);
            this.txtSlideNumber2.TabIndex = 8;
            this.txtSlideNumber2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSlideNumber1_KeyPress);
            this.txtSlideNumber2.Validating += new System.ComponentModel.CancelEventHandler(this.txtSlideNumber1_Validating);
            // 
            // txtSlideNumber1
            // 
            this.txtSlideNumber1.Location = new System.Drawing.Point(185, 46);
            this.txtSlideNumber1.Name = "txtSlideNumber1";
            this.txtSlideNumber1.Size = new System.Drawing.Size(64, 20);
            this.txtSlideNumber1.TabIndex = 7;
            this.txtSlideNumber1.Text = "1-5";
            this.txtSlideNumber1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSlideNumber1_KeyPress);
            this.txtSlideNumber1.Validating += new System.ComponentModel.CancelEventHandler(this.txtSlideNumber1_Validating);
            // 
            // txtTopicName5
            // 
            this.txtTopicName5.Location = new System.Drawing.Point(26, 150);
            this.txtTopicName5.MaxLength = 15;
            this.txtTopicName5.Name = "txtTopicName5";
            this.txtTopicName5.Size = new System.Drawing.Size(153, 20);
            this.txtTopicName5.TabIndex = 6;
            // 
            // txtTopicName4
            // 
            this.txtTopicName4.Location = new System.Drawing.Point(26, 124);
            this.txtTopicName4.MaxLength = 15;
            this.txtTopicName4.Name = "txtTopicName4";
            this.txtTopicName4.Size = new System.Drawing.Size(153, 20);
            this.txtTopicName4.TabIndex = 5;
            // 
            // txtTopicName3
            // 
            this.txtTopicName3.Location = new System.Drawing.Point(26, 98);
            this.txtTopicName3.MaxLength = 15;
            this.txtTopicName3.Name = "txtTopicName3";
            this.txtTopicName3.Size = new System.Drawing.Size(153, 20);
            this.txtTopicName3.TabIndex = 4;
            // 
            // txtTopicName2
            // 
            this.txtTopicName2.Location = new System.Drawing.Point(26, 72);
            this.txtTopicName2.MaxLength = 15;
            this.txtTopicName2.Name = "txtTopicName2";
            this.txtTopicName2.Size = new System.Drawing.Size(153, 20);
            this.txtTopicName2.TabIndex = 3;
            // 
            // txtTopicName1
            // 
            this.txtTopicName1.Location = new System.Drawing.Point(26, 46);
            this.txtTopicName1.MaxLength = 15;
            this.txtTopicName1.Name = "txtTopicName1";
            this.txtTopicName1.Size = new System.Drawing.Size(153, 20);
            this.txtTopicName1.TabIndex = 2;
            this.txtTopicName1.Text = "Topic1";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(182, 30);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(159, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Slide Number (Max. 5 per Topic)";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(23, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Topic Name";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(291, 366);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(210, 366);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 3;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(129, 330);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(167, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Number of Teams (Min. 2 Max. 8):";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.radioScoringOption2);
            this.groupBox2.Controls.Add(this.radioScoringOption1);
            this.groupBox2.Location = new System.Drawing.Point(12, 206);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(354, 97);
            this.groupBox2.TabIndex = 10;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Scoring Option";
            // 
            // radioScoringOption2
            // 
            this.radioScoringOption2.AutoSize = true;
            this.radioScoringOption2.Location = new System.Drawing.Point(26, 55);
            this.radioScoringOption2.Name = "radioScoringOption2";
            this.radioScoringOption2.Size = new System.Drawing.Size(314, 17);
            this.radioScoringOption2.TabIndex = 1;
            this.radioScoringOption2.Text = "Points assigned based on % of correct answers by each team";
            this.radioScoringOption2.UseVisualStyleBackColor = true;
            // 
            // radioScoringOption1
            // 
            this.radioScoringOption1.AutoSize = true;
            this.radioScoringOption1.Checked = true;
            this.radioScoringOption1.Location = new System.Drawing.Point(26, 32);
            this.radioScoringOption1.Name = "radioScoringOption1";
            this.radioScoringOption1.Size = new System.Drawing.Size(276, 17);
            this.radioScoringOption1.TabIndex = 0;
            this.radioScoringOption1.TabStop = true;
            this.radioScoringOption1.Text = "First correct response wins all the points for their team";
            this.radioScoringOption1.UseVisualStyleBackColor = true;
            // 
            // numericUpDownNumTeams
            // 
            this.numericUpDownNumTeams.Location = new System.Drawing.Point(302, 328);
            this.numericUpDownNumTeams.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.numericUpDownNumTeams.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numericUpDownNumTeams.Name = "numericUpDownNumTeams";
            this.numericUpDownNumTeams.Size = new System.Drawing.Size(64, 20);
            this.numericUpDownNumTeams.TabIndex = 11;
            this.numericUpDownNumTeams.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            // 
            // checkBoxUseTeamsFromParticipantList
            // 
            this.checkBoxUseTeamsFromParticipantList.AutoSize = true;
            this.checkBoxUseTeamsFromParticipantList.Location = new System.Drawing.Point(110, 310);
            this.checkBoxUseTeamsFromParticipantList.Name = "checkBoxUseTeamsFromParticipantList";
            this.checkBoxUseTeamsFromParticipantList.Size = new System.Drawing.Size(256, 17);
            this.checkBoxUseTeamsFromParticipantList.TabIndex = 12;
            this.checkBoxUseTeamsFromParticipantList.Text = "Use Teams From Participant List When Available";
            this.toolTip1.SetToolTip(this.checkBoxUseTeamsFromParticipantList, "If you have more than 8 groups, the extras will be ignored. If you have no groups" +
        ", groups will be assigned to match the number specified.");
            this.checkBoxUseTeamsFromParticipantList.UseVisualStyleBackColor = true;
            // 
            // frmGameSettingQuandary
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(383, 401);
            this.Controls.Add(this.checkBoxUseTeamsFromParticipantList);
            this.Controls.Add(this.numericUpDownNumTeams);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmGameSettingQuandary";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Quandary Configuration";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmGameSettingQuandary_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumTeams)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

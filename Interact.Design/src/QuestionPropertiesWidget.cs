/*
 * Provides a toolbar for editing one question's type, answer, time limit and points, and converts
 * between the editor's question types, menu tag strings and handset question type codes. The user
 * picks a type from a tagged context menu shown as the type combo's drop-down. The tag lands in
 * the combo's Text, and TextChanged runs DoQuestionTypeChanged, which maps the text to a type,
 * passes it to the answer combo, clears the stored answer data, shows or hides the edit button and
 * re-applies the enable rules. Callers push values in through the properties while m_bSetting is
 * raised, and learn of user edits through four events. Because a type change wipes advancedAnswer
 * and questionTextInfo, and the answer setters read the current type, a caller loading a question
 * must set QuestionType before SimpleAnswer, AdvancedAnswer and QuestionTextInfo. The edit button
 * opens a dialog picked from the type and keeps its results as serialized strings.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using System.Xml.Linq;

using System.Windows.Forms;

using Lorvator.Data.Answers;
using Lorvator.ActionPoint.Forms.AnswerForms;
using Lorvator.ActionPoint.Forms;

using Lorvator.ActionPoint.Controls;

using Lorvator.Data;
using Question = Lorvator.Data.Question;

#endregion

namespace Interact.Design
{
    /// <summary>
    /// The widget is itself a tool strip. Its Items hold the four captions, four hosted controls
    /// and, for most types, the edit button, so their positions in Items matter to
    /// DoQuestionTypeChanged.
    /// </summary>
    public class QuestionPropertiesWidget : ToolStripExtensions.ToolStripEx
    {
        /// <summary>
        /// The Text of this combo is the only place the question type is kept. The QuestionType
        /// getter parses it again on every read, so any code that writes this Text changes the
        /// type.
        /// </summary>
        private Lorvator.ActionPoint.Controls.DropDownMenuComboBox dropDownMenuComboBoxQuestionType;
        /// <summary>
        /// The answer combo carries its own QuestionType, which DoQuestionTypeChanged compares
        /// against and DoQuestionTypeEnable reads. Its Text holds either the simple answer or the
        /// text form of the advanced answer.
        /// </summary>
        private DropDownAnswerComboBox dropDownAnswerComboBoxAnswer;
        /// <summary>
        /// Time limit box. Its value is read back as a uint by TimeLimit.
        /// </summary>
        private NumericUpDown numericUpDownTime;
        /// <summary>
        /// Points box. It is disabled while advancedAnswer is non-empty, and
        /// UpdateAdvancedAnswerPoints then writes the points derived from that answer.
        /// </summary>
        private NumericUpDown numericUpDownPoints;
        /// <summary>
        /// The edit button is kept in Items only while the type is not Information.
        /// DoQuestionTypeChanged adds and removes it.
        /// </summary>
        private ToolStripButton answerButton;
        /// <summary>
        /// Host for the answer combo, kept in a field. The other controls are wrapped in hosts
        /// created inline.
        /// </summary>
        private ToolStripControlHost dropDownAnswerComboBoxAnswerHost;
        /// <summary>
        /// Serialized advanced answer data. It is cleared by a user pick or typed edit in the
        /// answer combo, by the Answers and SimpleAnswer setters, and by any type change.
        /// </summary>
        private String advancedAnswer = String.Empty;
        /// <summary>
        /// Question-text XML returned by the last dialog closed with OK. It is cleared on a type
        /// change, and the advanced answer dialog uses it only when no live question text can be
        /// read.
        /// </summary>
        private String questionTextInfo = String.Empty;
        /// <summary>
        /// Source of the current slide, its slide set and the live question-text control. The
        /// answer button and ConvertLiveEditorQuestionTextToLorvatorData depend on it, so it must
        /// be set for those to work.
        /// </summary>
        private DocumentWorkspace workspace;
        /// <summary>
        /// This is true while a property setter or helper pushes values into the controls. The
        /// change handlers then skip their events. It is a plain flag, not a counter, so each
        /// nested helper that sets it also resets it to false on return.
        /// </summary>
        private Boolean m_bSetting;
        String prevComboText = String.Empty;

        /// <summary>
        /// Represents the method that will handle  the QuestionTypeChanged event.
        /// </summary>
        public delegate void QustionTypeChangedHandler(Object sender, EventArgs e);
        /// <summary>
        /// Represents the method that will handle the AnswerChanged event.
        /// </summary>
        public delegate void AnswerChangedHandler(Object sender, EventArgs e);
        /// <summary>
        /// Represents the method that will handle the TimeLimitChanged event.
        /// </summary>
        public delegate void TimeLimitChangedHandler(Object sender, EventArgs e);
        /// <summary>
        /// Represents the method that will handle the PointsChanged event.
        /// </summary>
		public delegate void PointsChangedHandler(Object sender, EventArgs e);

		#region constructor
        /// <summary>
        /// The workspace is kept for the answer button, which deselects screen objects and reads
        /// the live question text from it. The Q5/Q6 remote settings are read once here, so later
        /// changes to them do not reach the menu items until a new widget is built.
        /// </summary>
        public QuestionPropertiesWidget(DocumentWorkspace workspace)
        {
            // InitializeComponent must run first because it creates the menu items whose Enabled
            // state is set on the next lines, and the captions added to Items below.
            InitializeComponent();

            this.workspace = workspace;

            // Short Text Response follows only the Q5 flag, while Text Response, Text Edit and
            // Equation follow the Q6 flag. A disabled menu item cannot be clicked, but a question
            // of that type can still be shown through the QuestionType setter.
            shortAnswerSpecificToolStripMenuItem.Enabled = Lorvator.ActionPoint.Settings.RemoteType_Q5;

            longAnswerToolStripMenuItem.Enabled = Lorvator.ActionPoint.Settings.RemoteType_Q6;

            textEditToolStripMenuItem.Enabled = Lorvator.ActionPoint.Settings.RemoteType_Q6;

            equationToolStripMenuItem.Enabled = Lorvator.ActionPoint.Settings.RemoteType_Q6;

            // The hosted controls are created here rather than in InitializeComponent, so the
            // designer does not manage them.
            this.dropDownMenuComboBoxQuestionType = new DropDownMenuComboBox();

            this.dropDownAnswerComboBoxAnswer = new DropDownAnswerComboBox();
            this.numericUpDownTime = new NumericUpDown();
            this.numericUpDownPoints = new NumericUpDown();
            // The button is created but not added to Items here. It first appears when
            // DoQuestionTypeChanged sees a type other than Information.
            this.answerButton = new ToolStripButton();

            this.answerButton.Image = global::Interact.Design.Properties.Resources.edit;
            this.answerButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.answerButton.AutoSize = true;
            this.answerButton.ToolTipText = "Set question text and/or answer...";

            // Layout is suspended on every control and on the strip while properties and items are
            // set, so layout runs once at the end instead of after each change.
            this.dropDownMenuComboBoxQuestionType.SuspendLayout();
            this.dropDownAnswerComboBoxAnswer.SuspendLayout();
            this.numericUpDownTime.SuspendLayout();
            this.numericUpDownPoints.SuspendLayout();
            this.SuspendLayout();

            // Both boxes allow 0 to 1000000, which fits the uint properties. The default time
            // limit is 20 and the default points value is 0.
            this.numericUpDownTime.Maximum = 1000000;
            // Setting Value here raises ValueChanged, but no handler is wired until further down,
            // so no event reaches callers during construction.
            this.numericUpDownTime.Value = 20;
            this.numericUpDownPoints.Maximum = 1000000;
            this.numericUpDownPoints.Value = 0;
            // A toolbar hosts a control at its preferred size, which Mono gives a NumericUpDown as
            // its spinner alone (20 px); this width shows a seven-digit value.
            this.numericUpDownTime.MinimumSize = this.numericUpDownPoints.MinimumSize = new System.Drawing.Size(70, 0);

            // The type combo shows the question-type context menu as its drop-down, so a choice is
            // made by clicking a tagged menu item rather than by picking from a list.
            this.dropDownMenuComboBoxQuestionType.Menu = this.contextMenuStripQuestions;

            // Items are added in a fixed order: Type label at index 0, type host 1, Answer label
            // 2, answer host 3, Time label 4, time host 5, Points label 6, points host 7.
            // DoQuestionTypeChanged relies on index 4 to place the edit button.
            this.Items.Add(toolStripLabelType);
            this.Items.Add(new ToolStripControlHost(this.dropDownMenuComboBoxQuestionType));
            this.Items.Add(toolStripLabelAnswer);
            this.dropDownAnswerComboBoxAnswerHost = new ToolStripControlHost(this.dropDownAnswerComboBoxAnswer);
            this.Items.Add(this.dropDownAnswerComboBoxAnswerHost);
            this.Items.Add(toolStripLabelTime);
            this.Items.Add(new ToolStripControlHost(this.numericUpDownTime));
            this.Items.Add(toolStripLabelPoints);
            this.Items.Add(new ToolStripControlHost(this.numericUpDownPoints));

            // Both TextChanged and TextUpdate lead to DoQuestionTypeChanged, so the type updates
            // whether the Text is set from a menu click, by code or by typing.
            this.dropDownMenuComboBoxQuestionType.TextChanged += new EventHandler(dropDownMenuComboBoxQuestionType_TextChanged);
            this.dropDownMenuComboBoxQuestionType.TextUpdate += new EventHandler(dropDownMenuComboBoxQuestionType_TextUpdate);

            // Items that open submenus raise their own DropDownItemClicked events, not the context
            // menu's ItemClicked. Each submenu parent must be wired here, or clicking a sub-choice
            // such as "3 Choices" would never set the type.
            this.multipleChoiceToolStripMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.contextMenuStripQuestions_ItemClicked);
            this.multipleMarkToolStripMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.contextMenuStripQuestions_ItemClicked);
            this.ratingScaleToolStripMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.contextMenuStripQuestions_ItemClicked);
            this.fillInTheBlankToolStripMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.contextMenuStripQuestions_ItemClicked);
            this.sequenceToolStripMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.contextMenuStripQuestions_ItemClicked);
            this.shortSequenceToolStripMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.contextMenuStripQuestions_ItemClicked);
            this.multipleAnswerListToolStripMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.contextMenuStripQuestions_ItemClicked);
            this.longAnswerToolStripMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.contextMenuStripQuestions_ItemClicked);
            this.textEditToolStripMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.contextMenuStripQuestions_ItemClicked);

            // SelectionChangeCommitted fires only when the user commits a pick from the list, not
            // when code sets Text, so programmatic answer changes never come through here.
            this.dropDownAnswerComboBoxAnswer.SelectionChangeCommitted += new EventHandler(dropDownAnswerComboBoxAnswer_SelectionChangeCommitted);
            this.dropDownAnswerComboBoxAnswer.TextUpdate += new EventHandler(dropDownAnswerComboBoxAnswer_TextUpdate);
            // Clicking the edit button opens either the advanced answer dialog or the
            // question-text dialog, as answerButton_Click decides.
            this.answerButton.Click += new System.EventHandler(this.answerButton_Click);

            // The value handlers are wired after the defaults above are set, so the defaults never
            // raise TimeLimitChanged or PointsChanged.
            this.numericUpDownTime.ValueChanged += new System.EventHandler(this.numericUpDownTime_ValueChanged);
            this.numericUpDownPoints.ValueChanged += new System.EventHandler(this.numericUpDownPoints_ValueChanged);

            // This runs before any type is chosen, so the initial enable state comes from whatever
            // QuestionType the answer combo starts with.
            DoQuestionTypeEnable();

            // ResumeLayout on each control releases the suspension taken earlier. The matching
            // PerformLayout calls below then force one layout pass each.
            this.dropDownMenuComboBoxQuestionType.ResumeLayout();
            this.dropDownAnswerComboBoxAnswer.ResumeLayout();
            this.numericUpDownTime.ResumeLayout();
            this.numericUpDownPoints.ResumeLayout();

            this.dropDownMenuComboBoxQuestionType.PerformLayout();
            this.dropDownAnswerComboBoxAnswer.PerformLayout();
            this.numericUpDownTime.PerformLayout();
            this.numericUpDownPoints.PerformLayout();
            // The strip resumes without an immediate layout and then runs one explicit
            // PerformLayout, so the strip is laid out once, after all of its items are in place.
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	#endregion

		#region event handler
        /// <summary>
        /// m_bSetting is raised by the property setters, so values pushed in by the editor are not
        /// echoed back as user changes.
        /// </summary>
        private void numericUpDownPoints_ValueChanged(object sender, System.EventArgs e)
        {
            if (m_bSetting)
                return;
            // The event carries no values. Subscribers read Points back from the property.
            if (PointsChanged != null)
				PointsChanged(this, EventArgs.Empty);
        }

        private void numericUpDownTime_ValueChanged(object sender, System.EventArgs e)
        {
            if (m_bSetting)
                return;
            // Subscribers read TimeLimit from the property. Only edits made in the box itself
            // reach this point.
            if (TimeLimitChanged != null)
                TimeLimitChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Handles a committed list pick in the answer combo, such as "True" for a True/False
        /// question.
        /// </summary>
        private void dropDownAnswerComboBoxAnswer_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (m_bSetting)
                return;

            // Picking a simple answer replaces any advanced answer. The points box is re-enabled
            // because only an advanced answer fixes the points.
            advancedAnswer = String.Empty;
            numericUpDownPoints.Enabled = true;
            if (AnswerChanged != null)
            {
                // The selected item is copied into Text before AnswerChanged is raised, so
                // handlers that read SimpleAnswer or Answers see the new choice rather than the
                // old text.
                this.dropDownAnswerComboBoxAnswer.Text = this.dropDownAnswerComboBoxAnswer.SelectedItem.ToString();
                AnswerChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// TextUpdate fires for typed edits before the combo redraws. Unlike the list-pick path,
        /// this does not re-enable the points box.
        /// </summary>
        private void dropDownAnswerComboBoxAnswer_TextUpdate(object sender, EventArgs e)
        {

            if (m_bSetting)
                return;
            // Typing in the answer combo also drops the advanced answer, since the typed text is
            // now the answer.
            advancedAnswer = String.Empty;
            if (AnswerChanged != null)
                AnswerChanged(this, EventArgs.Empty);
        }
		#endregion
		#region Public Methods
        /// <summary>
        /// The getter parses the combo text on each call, so text that matches no known name reads
        /// back as Information.
        /// </summary>
        public QuestionType QuestionType
        {
            // For example, combo text "MultipleChoice 4" reads back as MultipleChoice4Answer, and
            // an empty combo reads back as Information.
            get
            {
                return MapQuestionType(this.dropDownMenuComboBoxQuestionType.Text);
            }
            // A type that differs from the current one makes DoQuestionTypeChanged clear
            // advancedAnswer and questionTextInfo. Those must therefore be set after the type, or
            // they are lost.
            set
            {
                m_bSetting = true;
                // The text is set while m_bSetting is true. TextChanged still runs
                // DoQuestionTypeChanged to relayout the toolbar, but QuestionTypeChanged is not
                // raised.
                this.dropDownMenuComboBoxQuestionType.Text = MainForm.MapQuestionTypeToMenuTag(value);
                // Clearing the flag after the assignment restores event reporting for later user
                // edits. DoQuestionTypeChanged has already run to completion by this point.
                m_bSetting = false;
            }
        }

        /// <summary>
        /// The lookup ignores case and checks whole strings, so "multiplechoice 3" maps to
        /// MultipleChoice3Answer. Any unknown string maps to Information. The text must not be
        /// null, because ToUpper is called on it.
        /// </summary>
        public static QuestionType MapQuestionType(String questionType)
        {
            // Information is the starting value and the fallback for any text no case matches.
            QuestionType type = QuestionType.Information;
            // Matching uses upper-cased text against upper-case labels, so the menu tag "Text
            // Response" becomes "TEXT RESPONSE" and maps to LongAnswer.
            switch (questionType.ToUpper())
            {
                case "YESNO":
                case "YES/NO":
                    type = QuestionType.YesNo;
                    break;
                case "TRUEFALSE":
                case "TRUE/FALSE":
                    type = QuestionType.TrueOrFalse;
                    break;
                // The "Sequence" tag on the hidden parent menu item maps to numeric short answer,
                // not to a sequence type.
                case "NUMERIC":
                case "SEQUENCE":
                    type = QuestionType.ShortAnswerNumeric;
                    break;
                case "OLD SEQUENCE 2":
                    type = QuestionType.Sequence2;
                    break;
                case "OLD SEQUENCE 3":
                    type = QuestionType.Sequence3;
                    break;
                case "OLD SEQUENCE 4":
                    type = QuestionType.Sequence4;
                    break;
                case "OLD SEQUENCE 5":
                    type = QuestionType.Sequence5;
                    break;
                // "Sequence 3" and "Sequence 4" map to the SimpleSequence types. The hidden menu
                // items captioned "Old 3 Items" and "Old 4 Items" carry these tags, so they give
                // the new types, not the Sequence3 or Sequence4 types.
                case "SEQUENCE 2":
                    type = QuestionType.SimpleSequence2;
                    break;
                case "SEQUENCE 3":
                    type = QuestionType.SimpleSequence3;
                    break;
                case "SEQUENCE 4":
                    type = QuestionType.SimpleSequence4;
                    break;
                case "SEQUENCE 5":
                    type = QuestionType.SimpleSequence5;
                    break;
                case "SEQUENCE 6":
                    type = QuestionType.SimpleSequence6;
                    break;
                case "SEQUENCE 7":
                    type = QuestionType.SimpleSequence7;
                    break;
                case "SEQUENCE 8":
                    type = QuestionType.SimpleSequence8;
                    break;
                case "SEQUENCE 9":
                    type = QuestionType.SimpleSequence9;
                    break;
                case "MULTIPLECHOICE 2":
                    type = QuestionType.MultipleChoice2Answer;
                    break;
                case "MULTIPLECHOICE 3":
                    type = QuestionType.MultipleChoice3Answer;
                    break;
                case "MULTIPLECHOICE 4":
                    type = QuestionType.MultipleChoice4Answer;
                    break;
                case "MULTIPLECHOICE 5":
                    type = QuestionType.MultipleChoice5Answer;
                    break;
                case "MULTIPLECHOICE 6":
                    type = QuestionType.MultipleChoice6Answer;
                    break;
                case "MULTIPLEMARK 2":
                    type = QuestionType.MultipleMark2;
                    break;
                case "MULTIPLEMARK 3":
                    type = QuestionType.MultipleMark3;
                    break;
                case "MULTIPLEMARK 4":
                    type = QuestionType.MultipleMark4;
                    break;
                case "MULTIPLEMARK 5":
                    type = QuestionType.MultipleMark5;
                    break;
                case "MULTIPLEMARK 6":
                    type = QuestionType.MultipleMark6;
                    break;
                case "RATINGSCALE -5 TO 5":
                    type = QuestionType.RatingScaleMin5toPlus5;
                    break;
                case "RATINGSCALE -3 TO 3":
                    type = QuestionType.RatingScaleMin3toPlus3;
                    break;
                case "RATINGSCALE 1 TO 5":
                    type = QuestionType.RatingScale1to5;
                    break;
                case "RATINGSCALE 1 TO 7":
                    type = QuestionType.RatingScale1to7;
                    break;
                case "RATINGSCALE 1 TO 10":
                    type = QuestionType.RatingScale1to10;
                    break;
                case "FILL IN BLANK 1":
                    type = QuestionType.Completion1;
                    break;
                case "FILL IN BLANK 2":
                    type = QuestionType.Completion2;
                    break;
                case "FILL IN BLANK 3":
                    type = QuestionType.Completion3;
                    break;
                // Three spellings lead to ShortAnswerSpecific. "Short Text Response" is the tag
                // the visible menu item uses.
                case "SHORT ANSWER":
                case "TEXT INPUT":
                case "SHORT TEXT RESPONSE":
                    type = QuestionType.ShortAnswerSpecific;
                    break;
                case "SHORT ANSWER ESSAY":
                    type = QuestionType.ShortAnswer;
                    break;
                case "MULTIPLE ANSWER LIST 2 OPTIONS":
                    type = QuestionType.MultipleAnswer2;
                    break;
                case "MULTIPLE ANSWER LIST 3 OPTIONS":
                    type = QuestionType.MultipleAnswer3;
                    break;
                case "MULTIPLE ANSWER LIST 4 OPTIONS":
                    type = QuestionType.MultipleAnswer4;
                    break;
                case "MULTIPLE ANSWER LIST 5 OPTIONS":
                    type = QuestionType.MultipleAnswer5;
                    break;
                case "MULTIPLE ANSWER LIST 6 OPTIONS":
                    type = QuestionType.MultipleAnswer6;
                    break;
                // "Text Response" is the tag on the visible Text Response menu item, so that item
                // gives LongAnswer.
                case "LONG ANSWER":
                case "TEXT RESPONSE":
                    type = QuestionType.LongAnswer;
                    break;
                case "TEXT EDIT":
                    type = QuestionType.TextEdit;
                    break;
                case "EQUATION":
                    type = QuestionType.Equation;
                    break;
                // "Other" and "Information" are listed next to default only as named spellings.
                // All three give Information.
                case "OTHER":
                case "INFORMATION":
                default:
                    type = QuestionType.Information;
                    break;
            }
            return type;
        }

        /// <summary>
        /// Exposes the control itself. Writing its Text from outside runs the same type-change path
        /// as a menu click, and it raises QuestionTypeChanged unless m_bSetting is set.
        /// </summary>
        public DropDownMenuComboBox QuestionTypeCombo
        {
            get
            {
                return dropDownMenuComboBoxQuestionType;
            }
        }

        /// <summary>
        /// Exposes the answer combo itself. Changing its QuestionType from outside affects the
        /// early-return check in DoQuestionTypeChanged and the rules in DoQuestionTypeEnable.
        /// </summary>
        public DropDownAnswerComboBox AnswerCombo
        {
            get
            {
                return dropDownAnswerComboBoxAnswer;
            }
        }

        /// <summary>
        /// The getter casts the decimal Value to uint. The setter goes through NumericUpDown, which
        /// rejects values above its Maximum of 1000000.
        /// </summary>
        public uint TimeLimit
        {
            get
            {
                // The default Minimum is 0 and DecimalPlaces is 0, so the value is a whole number
                // from 0 to 1000000 and the cast to uint is exact.
                return (uint)numericUpDownTime.Value;
            }
            set
            {
                this.m_bSetting = true;
                // The uint converts implicitly to decimal. ValueChanged fires only if the value
                // actually differs, and the handler then sees m_bSetting and stays quiet.
                numericUpDownTime.Value = value;
                this.m_bSetting = false;
            }
        }

        /// <summary>
        /// Points is limited to 0 through 1000000, like TimeLimit. For example, setting 1000001 is
        /// rejected by the points box.
        /// </summary>
        public uint Points
        {
            get
            {
                return (uint)numericUpDownPoints.Value;
            }
            set
            {
                this.m_bSetting = true;
                // Because the flag is held, a value pushed in here is never echoed back as
                // PointsChanged.
                numericUpDownPoints.Value = value;
                this.m_bSetting = false;
            }
        }

        /// <summary>
        /// Browsable(false) hides this from the designer's property grid, and
        /// ShouldSerializeAnswers below keeps it out of designer-generated code.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public List<Answer> Answers
        {
            // Only the text of the answer combo is read, so an advanced answer shown there comes
            // back as its display text, not as its serialized data.
            get
            {
                // The getter always returns exactly one Answer, holding the trimmed combo text,
                // even when that text is empty.
                List<Answer> answers = new List<Answer>();
                Answer answer = new Answer();
                // Trimming makes "  Yes " read back as "Yes", and text made only of spaces reads
                // back as an empty Default value.
                answer.Default.Value = this.dropDownAnswerComboBoxAnswer.Text.Trim();
                answers.Add(answer);
                return answers;
            }
            set
            {
                // Any answer pushed in through this setter replaces the advanced answer. The
                // points box's Enabled state is left as it was.
                m_bSetting = true;
                advancedAnswer = String.Empty;
                // An empty list clears the combo, and shows "None" when the current answer list
                // offers it. The flag is reset on each return path, so no later user edit stays
                // muted.
                if (value.Count == 0)
                {
                    this.dropDownAnswerComboBoxAnswer.Text = "";
                    if (this.dropDownAnswerComboBoxAnswer.Items.Contains("None"))
                        this.dropDownAnswerComboBoxAnswer.Text = "None";
                    m_bSetting = false;
                    return;
                }

                // Only the first answer is shown, and any further entries are ignored.
                Answer answer = value[0];
                // The stored Default value is shown unchanged. Unlike SimpleAnswer, single-letter
                // codes such as "T" are not widened here.
                this.dropDownAnswerComboBoxAnswer.Text = answer.Default.Value;
                m_bSetting = false;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public String SimpleAnswer
        {
            get
            {
                // For example, combo text " True " reads back as "True".
                return this.dropDownAnswerComboBoxAnswer.Text.Trim();
            }
            set
            {
                m_bSetting = true;
                advancedAnswer = String.Empty;
                // Null and empty are treated the same way as an empty Answers list.
                if (String.IsNullOrEmpty(value))
                {
                    this.dropDownAnswerComboBoxAnswer.Text = "";
                    if (this.dropDownAnswerComboBoxAnswer.Items.Contains("None"))
                        this.dropDownAnswerComboBoxAnswer.Text = "None";
                    m_bSetting = false;
                    return;
                }

                String txt = value;
                // For True/False and Yes/No, single-letter codes are widened for display. For
                // example, "T" becomes "True" and "N" becomes "No". Any other value is shown as
                // given.
                if (this.QuestionType == Design.QuestionType.TrueOrFalse ||
                    this.QuestionType == Design.QuestionType.YesNo)
                {
                    // These comparisons are exact and case-sensitive, so "t" or "Yes" is shown as
                    // given.
                    if (value == "T")
                        txt = "True";
                    else if (value == "F")
                        txt = "False";
                    else if (value == "Y")
                        txt = "Yes";
                    else if (value == "N")
                        txt = "No";
                }
                // Setting Text while the flag is raised raises no AnswerChanged, even though the
                // combo's TextChanged may fire.
                this.dropDownAnswerComboBoxAnswer.Text = txt;
                m_bSetting = false;
            }
        }

        /// <summary>
        /// Holds the serialized advanced answer data. An empty string means there is no advanced
        /// answer.
        /// </summary>
        public String AdvancedAnswer
        {
            // Returns the stored serialized data, not the text in the answer combo.
            get { return advancedAnswer; }
            set
            {
                m_bSetting = true;
                // The value must not be null, because Length is read on it on the next line.
                advancedAnswer = value;
                // Setting an empty string only stores it, leaving the combo text and the points
                // box as they were.
                if (advancedAnswer.Length > 0)
                {
                    // Inside this branch the value is non-empty, so the points box ends up
                    // disabled. With an advanced answer, points come from the answer itself.
                    numericUpDownPoints.Enabled = (value.Length == 0);
                    // The points box is filled before the combo text is replaced. Both helpers
                    // derive the answer type from the current question type, so the type must
                    // already be set.
                    UpdateAdvancedAnswerPoints();
                    // This helper and the one above each set and clear m_bSetting themselves. The
                    // final reset below leaves the flag false either way.
                    ShowAdvancedAnswerInAnswerCombo();
                }
                m_bSetting = false;
            }
        }

        /// <summary>
        /// Holds question-text XML. It is replaced when a dialog returns OK and cleared by any type
        /// change.
        /// </summary>
        public String QuestionTextInfo
        {
            get { return questionTextInfo; }
            set { questionTextInfo = value; }
        }

        /// <summary>
        /// This builds a throwaway Question just to read the points it derives from the advanced
        /// answer. The answer type comes from the current question type, so the type must be set
        /// before this runs.
        /// </summary>
        private void UpdateAdvancedAnswerPoints()
        {
            // With no advanced answer, the points box keeps whatever value it has.
            if (advancedAnswer.Length == 0)
                return;
            m_bSetting = true;
            Question q = new Question();
            // The answer type comes from GetAnswserType, which reads the type combo. For a type
            // that gives None, the factory receives AnswerType.None.
            IAdvancedAnswer ia = AdvancedAnswerFactory.Create(GetAnswserType(), this.advancedAnswer);
            q.AdvancedAnswer = ia;
            // Assigning q.Points to the NumericUpDown throws if it falls outside 0 to 1000000.
            numericUpDownPoints.Value = q.Points;
            m_bSetting = false;
        }

        /// <summary>
        /// This replaces the combo text with the advanced answer's own text form. The flag is held
        /// so this is not reported as a typed change.
        /// </summary>
        private void ShowAdvancedAnswerInAnswerCombo()
        {
            // With no advanced answer, the combo keeps its current text.
            if (advancedAnswer.Length == 0)
                return;
            m_bSetting = true;
            IAdvancedAnswer ia = AdvancedAnswerFactory.Create(GetAnswserType(), this.advancedAnswer);
            // The combo shows the answer object's ToString form, for example a summary of a
            // sequence, rather than the raw serialized data.
            dropDownAnswerComboBoxAnswer.Text = ia.ToString();
            m_bSetting = false;
        }

        /// <summary>
        /// The designer finds this method by its name, ShouldSerialize followed by the property
        /// name. Renaming Answers without renaming this method would bring back designer
        /// serialization of the property.
        /// </summary>
        private Boolean ShouldSerializeAnswers()
        {
            return false;
        }

        /// <summary>
        /// All four events are raised only for user actions. Values set through the properties,
        /// with m_bSetting held, raise none of them.
        /// </summary>
        public event QustionTypeChangedHandler QuestionTypeChanged;
        public event AnswerChangedHandler AnswerChanged;
        public event TimeLimitChangedHandler TimeLimitChanged;
        public event PointsChangedHandler PointsChanged;

		#endregion

		#region Private Methods
        /// <summary>
        /// Items without a Tag, such as separators and submenu parents other than Sequence, leave
        /// the type unchanged. Setting Text fires TextChanged, which performs the whole type
        /// change.
        /// </summary>
        private void contextMenuStripQuestions_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // For example, clicking "3 Choices" sets the text to "MultipleChoice 3", and
            // TextChanged then maps it to MultipleChoice3Answer. Clicking a submenu parent such as
            // "Multiple Choice..." carries no Tag and changes nothing.
            if (e.ClickedItem.Tag != null)
                this.dropDownMenuComboBoxQuestionType.Text = e.ClickedItem.Tag.ToString();
        }

        /// <summary>
        /// This converts a handset question type code to the editor's type. Any code not listed
        /// becomes Information. Code 129 gives ShortAnswerSpecific, so a round trip from
        /// Completion1 comes back as ShortAnswerSpecific.
        /// </summary>
        public static QuestionType MapRemoteQuestionTypeToInteractQuestionType(Lorvator.Shared.QuestionType questionType)
        {
            // Any handset code without a case keeps this Information value.
            QuestionType type = QuestionType.Information;
            // The handset's RatingScale_1_100 code has no case here. So RatingScale1to100, which
            // the reverse conversion sends as that code, comes back as Information.
            switch (questionType)
            {
                case Lorvator.Shared.QuestionType.Information:
                    type = QuestionType.Information;
                    break;
                case Lorvator.Shared.QuestionType.YesNo:
                    type = QuestionType.YesNo;
                    break;
                case Lorvator.Shared.QuestionType.TrueFalse:
                    type = QuestionType.TrueOrFalse;
                    break;
                case Lorvator.Shared.QuestionType.Numeric:
                    type = QuestionType.ShortAnswerNumeric;
                    break;
                case Lorvator.Shared.QuestionType.Sequence2:
                    type = QuestionType.Sequence2;
                    break;
                case Lorvator.Shared.QuestionType.Sequence3:
                    type = QuestionType.Sequence3;
                    break;
                case Lorvator.Shared.QuestionType.Sequence4:
                    type = QuestionType.Sequence4;
                    break;
                case Lorvator.Shared.QuestionType.Sequence5:
                    type = QuestionType.Sequence5;
                    break;
                case Lorvator.Shared.QuestionType.SimpleSequence2:
                    type = QuestionType.SimpleSequence2;
                    break;
                case Lorvator.Shared.QuestionType.SimpleSequence3:
                    type = QuestionType.SimpleSequence3;
                    break;
                case Lorvator.Shared.QuestionType.SimpleSequence4:
                    type = QuestionType.SimpleSequence4;
                    break;
                case Lorvator.Shared.QuestionType.SimpleSequence5:
                    type = QuestionType.SimpleSequence5;
                    break;
                case Lorvator.Shared.QuestionType.SimpleSequence6:
                    type = QuestionType.SimpleSequence6;
                    break;
                case Lorvator.Shared.QuestionType.SimpleSequence7:
                    type = QuestionType.SimpleSequence7;
                    break;
                case Lorvator.Shared.QuestionType.SimpleSequence8:
                    type = QuestionType.SimpleSequence8;
                    break;
                case Lorvator.Shared.QuestionType.SimpleSequence9:
                    type = QuestionType.SimpleSequence9;
                    break;
                case Lorvator.Shared.QuestionType.MultipleChoice2:
                    type = QuestionType.MultipleChoice2Answer;
                    break;
                case Lorvator.Shared.QuestionType.MultipleChoice3:
                    type = QuestionType.MultipleChoice3Answer;
                    break;
                case Lorvator.Shared.QuestionType.MultipleChoice4:
                    type = QuestionType.MultipleChoice4Answer;
                    break;
                case Lorvator.Shared.QuestionType.MultipleChoice5:
                    type = QuestionType.MultipleChoice5Answer;
                    break;
                case Lorvator.Shared.QuestionType.MultipleChoice6:
                    type = QuestionType.MultipleChoice6Answer;
                    break;
                case Lorvator.Shared.QuestionType.MultipleMark2:
                    type = QuestionType.MultipleMark2;
                    break;
                case Lorvator.Shared.QuestionType.MultipleMark3:
                    type = QuestionType.MultipleMark3;
                    break;
                case Lorvator.Shared.QuestionType.MultipleMark4:
                    type = QuestionType.MultipleMark4;
                    break;
                case Lorvator.Shared.QuestionType.MultipleMark5:
                    type = QuestionType.MultipleMark5;
                    break;
                case Lorvator.Shared.QuestionType.MultipleMark6:
                    type = QuestionType.MultipleMark6;
                    break;
                case Lorvator.Shared.QuestionType.RatingScaleMinus5To5:
                    type = QuestionType.RatingScaleMin5toPlus5;
                    break;
                case Lorvator.Shared.QuestionType.RatingScaleMinus3To3:
                    type = QuestionType.RatingScaleMin3toPlus3;
                    break;
                case Lorvator.Shared.QuestionType.RatingScale1To5:
                    type = QuestionType.RatingScale1to5;
                    break;
                case Lorvator.Shared.QuestionType.RatingScale1To7:
                    type = QuestionType.RatingScale1to7;
                    break;
                case Lorvator.Shared.QuestionType.RatingScale1To10:
                    type = QuestionType.RatingScale1to10;
                    break;
                // FillInBlank1 is read back as ShortAnswerSpecific, not as Completion1.
                case Lorvator.Shared.QuestionType.FillInBlank1:
                    type = QuestionType.ShortAnswerSpecific;
                    break;
                case Lorvator.Shared.QuestionType.FillInBlank2:
                    type = QuestionType.Completion2;
                    break;
                case Lorvator.Shared.QuestionType.FillInBlank3:
                    type = QuestionType.Completion3;
                    break;
                // The raw value 49 and ShortAnswer both give ShortAnswerSpecific. The reverse
                // conversion sends ShortAnswerSpecific as 49.
                case (Lorvator.Shared.QuestionType)49:
                case Lorvator.Shared.QuestionType.ShortAnswer:
                    type = QuestionType.ShortAnswerSpecific;
                    break;
                case Lorvator.Shared.QuestionType.LongAnswer:
                    type = QuestionType.LongAnswer;
                    break;
                case Lorvator.Shared.QuestionType.Equation:
                    type = QuestionType.Equation;
                    break;
            }
            return type;
        }

        /// <summary>
        /// This is the reverse of the conversion above, but it is not one-to-one.
        /// ShortAnswerNumeric and the four Sequence types all send 32, Range and RatingScale1to10
        /// both send 144, and TextEdit and LongAnswer both send 50. Converting back cannot recover
        /// which of these was meant.
        /// </summary>
        public static Lorvator.Shared.QuestionType MapInteractQuestionTypeToRemotesQuestionType(QuestionType questionType)
        {
            // Starts at Information, the code the default label also gives.
            Lorvator.Shared.QuestionType type = Lorvator.Shared.QuestionType.Information;
            switch (questionType)
            {
                // The default label shares the Information case, so any type not listed is sent as
                // code 0.
                default:
                case QuestionType.Information:
                    type = Lorvator.Shared.QuestionType.Information;
                    break;
                case QuestionType.YesNo:
                    type = Lorvator.Shared.QuestionType.YesNo;
                    break;
                case QuestionType.TrueOrFalse:
                    type = Lorvator.Shared.QuestionType.TrueFalse;
                    break;
                case QuestionType.ShortAnswerNumeric:
                    type = Lorvator.Shared.QuestionType.Numeric;
                    break;
                // The four old Sequence types are all sent as Numeric. For example, Sequence3 is
                // sent as Numeric and is read back as ShortAnswerNumeric.
                case QuestionType.Sequence2:
                    type = Lorvator.Shared.QuestionType.Numeric;
                    break;
                case QuestionType.Sequence3:
                    type = Lorvator.Shared.QuestionType.Numeric;
                    break;
                case QuestionType.Sequence4:
                    type = Lorvator.Shared.QuestionType.Numeric;
                    break;
                case QuestionType.Sequence5:
                    type = Lorvator.Shared.QuestionType.Numeric;
                    break;
                case QuestionType.SimpleSequence2:
                    type = Lorvator.Shared.QuestionType.SimpleSequence2;
                    break;
                case QuestionType.SimpleSequence3:
                    type = Lorvator.Shared.QuestionType.SimpleSequence3;
                    break;
                case QuestionType.SimpleSequence4:
                    type = Lorvator.Shared.QuestionType.SimpleSequence4;
                    break;
                case QuestionType.SimpleSequence5:
                    type = Lorvator.Shared.QuestionType.SimpleSequence5;
                    break;
                case QuestionType.SimpleSequence6:
                    type = Lorvator.Shared.QuestionType.SimpleSequence6;
                    break;
                case QuestionType.SimpleSequence7:
                    type = Lorvator.Shared.QuestionType.SimpleSequence7;
                    break;
                case QuestionType.SimpleSequence8:
                    type = Lorvator.Shared.QuestionType.SimpleSequence8;
                    break;
                case QuestionType.SimpleSequence9:
                    type = Lorvator.Shared.QuestionType.SimpleSequence9;
                    break;
                case QuestionType.MultipleChoice2Answer:
                    type = Lorvator.Shared.QuestionType.MultipleChoice2;
                    break;
                case QuestionType.MultipleChoice3Answer:
                    type = Lorvator.Shared.QuestionType.MultipleChoice3;
                    break;
                case QuestionType.MultipleChoice4Answer:
                    type = Lorvator.Shared.QuestionType.MultipleChoice4;
                    break;
                case QuestionType.MultipleChoice5Answer:
                    type = Lorvator.Shared.QuestionType.MultipleChoice5;
                    break;
                case QuestionType.MultipleChoice6Answer:
                    type = Lorvator.Shared.QuestionType.MultipleChoice6;
                    break;
                case QuestionType.MultipleMark2:
                    type = Lorvator.Shared.QuestionType.MultipleMark2;
                    break;
                case QuestionType.MultipleMark3:
                    type = Lorvator.Shared.QuestionType.MultipleMark3;
                    break;
                case QuestionType.MultipleMark4:
                    type = Lorvator.Shared.QuestionType.MultipleMark4;
                    break;
                case QuestionType.MultipleMark5:
                    type = Lorvator.Shared.QuestionType.MultipleMark5;
                    break;
                case QuestionType.MultipleMark6:
                    type = Lorvator.Shared.QuestionType.MultipleMark6;
                    break;
                // Range shares the 1-to-10 rating scale code and is read back as RatingScale1to10.
                case QuestionType.Range:
                    type = Lorvator.Shared.QuestionType.RatingScale1To10;
                    break;
                case QuestionType.RatingScale1to10:
                    type = Lorvator.Shared.QuestionType.RatingScale1To10;
                    break;
                // This type has a handset code of its own, but the forward conversion maps that
                // code to Information.
                case QuestionType.RatingScale1to100:
                    type = Lorvator.Shared.QuestionType.RatingScale_1_100;
                    break;
                case QuestionType.RatingScale1to5:
                    type = Lorvator.Shared.QuestionType.RatingScale1To5;
                    break;
                case QuestionType.RatingScale1to7:
                    type = Lorvator.Shared.QuestionType.RatingScale1To7;
                    break;
                case Design.QuestionType.RatingScaleMin3toPlus3:
                    type = Lorvator.Shared.QuestionType.RatingScaleMinus3To3;
                    break;
                case Design.QuestionType.RatingScaleMin5toPlus5:
                    type = Lorvator.Shared.QuestionType.RatingScaleMinus5To5;
                    break;
                case QuestionType.Completion1:
                    type = Lorvator.Shared.QuestionType.FillInBlank1;
                    break;
                case QuestionType.Completion2:
                    type = Lorvator.Shared.QuestionType.FillInBlank2;
                    break;
                case QuestionType.Completion3:
                    type = Lorvator.Shared.QuestionType.FillInBlank3;
                    break;
                // The raw value 49 is read back as ShortAnswerSpecific by the forward conversion.
                case QuestionType.ShortAnswerSpecific:
                    type = (Lorvator.Shared.QuestionType)49;
                    break;
                // TextEdit goes out as LongAnswer and comes back as LongAnswer, so the TextEdit
                // type is lost on a round trip.
                case QuestionType.TextEdit:
                case QuestionType.LongAnswer:
                    type = Lorvator.Shared.QuestionType.LongAnswer;
                    break;
                case QuestionType.Equation:
                    type = Lorvator.Shared.QuestionType.Equation;
                    break;
            }
            return type;
        }

        private void DoQuestionTypeChanged()
        {
            // The text may come from a menu Tag, the QuestionType setter or typing. Any of them is
            // mapped in the same way.
            String questionType = dropDownMenuComboBoxQuestionType.Text;
            QuestionType newType = MapQuestionType(questionType);
            // This returns early when the mapped type equals the one already held by the answer
            // combo. Without it, TextChanged and TextUpdate firing for one edit would each clear
            // questionTextInfo and advancedAnswer and raise QuestionTypeChanged twice.
            if (newType == dropDownAnswerComboBoxAnswer.QuestionType) return;
            // The answer combo is told the new type before the enable rules run, because
            // DoQuestionTypeEnable reads the type from this combo.
            dropDownAnswerComboBoxAnswer.QuestionType = newType;
            // A new type discards the question text and advanced answer, because both were built
            // for the old type's answer dialog.
            questionTextInfo = String.Empty;
            advancedAnswer = String.Empty;
            // Layout is suspended while the edit button is added or removed, so the strip is laid
            // out once.
            this.SuspendLayout();
            if (newType != Design.QuestionType.Information)
            {
                if (!this.Items.Contains(answerButton))
                    this.Items.Insert(4, answerButton);
            }
            else
            {
                if (this.Items.Contains(answerButton))
                    this.Items.Remove(answerButton);
            }

            // advancedAnswer was cleared a few lines above, so on this path the check finds it
            // empty and no points are recalculated.
            if (advancedAnswer.Length > 0)
                UpdateAdvancedAnswerPoints();

            // The matching ResumeLayout lets the strip lay out its items again, with or without
            // the button.
            this.ResumeLayout();

            // The enable rules are re-applied for the new type. This also undoes any blanket state
            // set earlier by SetAnswerEnabled.
            DoQuestionTypeEnable();

            // The layout and enable state are updated before this check, so a programmatic set
            // through the QuestionType property still refreshes the toolbar. Only the event to the
            // editor is held back.
            if (m_bSetting)
                return;

            // Reaching this point means a user action or an outside write to the combo's Text
            // changed the type.
            if (QuestionTypeChanged != null)
                QuestionTypeChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The answer combo is enabled only for types answered on a handset, other than those whose
        /// answer is edited in a dialog (LongAnswer, TextEdit, Equation). The edit button stays
        /// enabled for every type, and the points box stays locked while an advanced answer exists.
        /// </summary>
        public void DoQuestionTypeEnable()
        {
            // The type is read from the answer combo, not parsed from the type combo. In the
            // constructor this is whatever type the answer combo starts with.
            Boolean enable = IsRemoteAnswerable(dropDownAnswerComboBoxAnswer.QuestionType);
            // Examples: YesNo enables the combo. LongAnswer passes IsRemoteAnswerable but is
            // excluded here, so the combo is disabled. Information disables it.
            dropDownAnswerComboBoxAnswer.Enabled = enable &&
                dropDownAnswerComboBoxAnswer.QuestionType != QuestionType.LongAnswer &&
                dropDownAnswerComboBoxAnswer.QuestionType != QuestionType.TextEdit &&
                dropDownAnswerComboBoxAnswer.QuestionType != QuestionType.Equation;
            // For Information the button is not in Items at all, so enabling it there has no
            // visible effect.
            answerButton.Enabled = true;
            // For Information, ShortAnswer and the MultipleAnswer list types the time box is
            // disabled. It is enabled for every other type.
            numericUpDownTime.Enabled = enable;
            // An advanced answer keeps the points box locked even for answerable types. The points
            // then come from UpdateAdvancedAnswerPoints.
            if (advancedAnswer.Length > 0)
                numericUpDownPoints.Enabled = false;
            else
                numericUpDownPoints.Enabled = enable;
        }

        /// <summary>
        /// This sets all four controls at once and ignores the type rules above. A later
        /// DoQuestionTypeEnable call, for instance on a type change, re-applies those rules.
        /// </summary>
        public void SetAnswerEnabled(Boolean enable)
        {
            // Unlike DoQuestionTypeEnable, this applies one value to the answer combo, both number
            // boxes and the edit button, whatever the type is.
            dropDownAnswerComboBoxAnswer.Enabled = enable;
            numericUpDownTime.Enabled = enable;
            numericUpDownPoints.Enabled = enable;
            answerButton.Enabled = enable;
        }

        /// <summary>
        /// Information, ShortAnswer and the MultipleAnswer list types are not answered on a
        /// handset. Every other type, including ones added later, counts as answerable.
        /// </summary>
        public static Boolean IsRemoteAnswerable(QuestionType type)
        {
            // For example, ShortAnswer gives false, while ShortAnswerSpecific reaches the list
            // check below and gives true.
            switch (type)
            {
                case QuestionType.Information:
                case QuestionType.ShortAnswer:
                    return false;
            }
            // MultipleAnswer3 gives false here. Any other type not caught by the switch gives
            // true.
            return !IsMultipleAnswerList(type);
        }

        public static Boolean IsMultipleAnswerList(QuestionType type)
        {
            // Exactly the five MultipleAnswer types, with 2 through 6 options, count as list
            // types.
            return (type == QuestionType.MultipleAnswer2 ||
                type == QuestionType.MultipleAnswer3 ||
                type == QuestionType.MultipleAnswer4 ||
                type == QuestionType.MultipleAnswer5 ||
                type == QuestionType.MultipleAnswer6);
        }

        public static Boolean IsAdvancedAnswerQuestionType(QuestionType type)
        {
            // Covers the eight SimpleSequence types and the three dialog-only types, eleven in
            // all. Old Sequence types and MultipleChoice types are not included, even though
            // GetAnswserType gives MultipleChoice types a dialog.
            return (type == QuestionType.SimpleSequence2 ||
                type == QuestionType.SimpleSequence3 ||
                type == QuestionType.SimpleSequence4 ||
                type == QuestionType.SimpleSequence5 ||
                type == QuestionType.SimpleSequence6 ||
                type == QuestionType.SimpleSequence7 ||
                type == QuestionType.SimpleSequence8 ||
                type == QuestionType.SimpleSequence9 ||
                type == QuestionType.LongAnswer ||
                type == QuestionType.TextEdit ||
                type == QuestionType.Equation);
        }

        /// <summary>
        /// TextUpdate fires for typed edits and TextChanged for every change. Both route here, and
        /// the early return on an unchanged type keeps the work from being done twice.
        /// </summary>
        private void dropDownMenuComboBoxQuestionType_TextUpdate(object sender, EventArgs e)
        {
            // TextUpdate is raised only for typed edits, so this path handles a user typing a type
            // name into the combo.
            this.DoQuestionTypeChanged();
        }

        private void dropDownMenuComboBoxQuestionType_TextChanged(object sender, EventArgs e)
        {
            // Raised for every Text change, including menu clicks and the QuestionType setter.
            this.DoQuestionTypeChanged();
        }

        /// <summary>
        /// This picks the answer dialog for the current type. Types not listed, such as rating
        /// scales, Completion and Information, give None, and the button then opens the
        /// question-text dialog instead.
        /// </summary>
        private AnswerType GetAnswserType()
        {
            AnswerType type = AnswerType.None;
            // The QuestionType getter parses the combo text again here, so this always matches
            // what the combo currently shows.
            switch (QuestionType)
            {
                case QuestionType.TrueOrFalse:
                case QuestionType.YesNo:
                    type = AnswerType.Simple;
                    break;
                case QuestionType.Equation:
                    type = AnswerType.Equation;
                    break;
                case QuestionType.LongAnswer:
                case QuestionType.ShortAnswer:
                case QuestionType.ShortAnswerSpecific:
                    type = AnswerType.Text;
                    break;
                case QuestionType.TextEdit:
                    type = AnswerType.TextEdit;
                    break;
                case QuestionType.SimpleSequence2:
                case QuestionType.SimpleSequence3:
                case QuestionType.SimpleSequence4:
                case QuestionType.SimpleSequence5:
                case QuestionType.SimpleSequence6:
                case QuestionType.SimpleSequence7:
                case QuestionType.SimpleSequence8:
                case QuestionType.SimpleSequence9:
                    type = AnswerType.Sequence;
                    break;
                // Old Sequence2 through Sequence5, the MultipleAnswer list types and Range fall
                // through to None as well.
                case QuestionType.ShortAnswerNumeric:
                    type = AnswerType.Numeric;
                    break;
                case QuestionType.MultipleChoice4Answer:
                case QuestionType.MultipleChoice2Answer:
                case QuestionType.MultipleChoice3Answer:
                case QuestionType.MultipleChoice5Answer:
                case QuestionType.MultipleChoice6Answer:
                case QuestionType.MultipleMark2:
                case QuestionType.MultipleMark3:
                case QuestionType.MultipleMark4:
                case QuestionType.MultipleMark5:
                case QuestionType.MultipleMark6:
                    type = AnswerType.Multiple;
                    break;
            }

            return type;
        }

        /// <summary>
        /// The workspace must be non-null here, because it is used without a check.
        /// </summary>
        private void answerButton_Click(object sender, EventArgs e)
        {
            // Deselecting and moving focus first lets any edit in progress on the slide be
            // committed before the live question text is read.
            workspace.Deselect();
            workspace.ScreenObjectsContainer.Focus();
            // This becomes true only if the chosen dialog reports an OK result.
            bool answerChanged = false;
            AnswerType atype = GetAnswserType();
            // With a type that gives None, for example a rating scale, the button edits the
            // question text only.
            if (atype != AnswerType.None)
                answerChanged = ShowAdvancedAnswerDialog();
            else
                answerChanged = ShowQuestionTextPropertiesDialog();

            // AnswerChanged is raised only when a dialog returned OK. The dialog methods return
            // false when it is cancelled or fails.
            if (answerChanged)
                if (AnswerChanged != null)
                    AnswerChanged(this, EventArgs.Empty);
        }

        private Boolean ShowAdvancedAnswerDialog()
        {
            // The method returns false if no dialog matches the type, the user cancels, or any
            // exception is raised before the OK result is recorded.
            Boolean result = false;
            try
            {
                // The answer type is read again inside the dialog method so it can be called on
                // its own.
                AnswerType type = GetAnswserType();
                // Each form below is cast to Form later, so every IAnswerForm built here must also
                // be a Form.
                IAnswerForm answerForm = null;
                switch (type)
                {
                    case AnswerType.Equation:
                        answerForm = new MathAnswerForm();
                        break;
                    case AnswerType.Text:
                        answerForm = new TextAnswerForm();
                        break;
                    case AnswerType.TextEdit:
                        answerForm = new TextEditAnswerForm();
                        break;
                    case AnswerType.Sequence:
                        answerForm = new SequenceAnswerForm();
                        break;
                    case AnswerType.Numeric:
                        answerForm = new NumericAnswerForm();
                        break;
                    case AnswerType.Multiple:
                        answerForm = new AnswerForm();
                        break;
                    case AnswerType.Simple:
                        answerForm = new SimpleAnswerForm();
                        break;
                }
                // answerForm is null only when the type has no matching dialog. The extra None
                // check guards the same case.
                if (answerForm != null && type != AnswerType.None)
                {
                    // The dialog receives the handset code, so old Sequence types are presented to
                    // it as Numeric.
                    Lorvator.Shared.QuestionType qtype = MapInteractQuestionTypeToRemotesQuestionType(this.QuestionType);
                    String tmp = this.dropDownAnswerComboBoxAnswer.Text;
                    // For these types the combo does not hold a real answer, so its text is not
                    // passed on as a seed answer.
                    if (QuestionType == QuestionType.LongAnswer || QuestionType == QuestionType.TextEdit || QuestionType == QuestionType.Equation)
                        tmp = String.Empty;
                    // The factory receives the stored data and the seed text. With no stored data,
                    // the seed is the only starting content.
                    IAdvancedAnswer answr = AdvancedAnswerFactory.Create(type, advancedAnswer, tmp);
                    // A new advanced answer starts from the current points box value. An existing
                    // one keeps its stored points.
                    if (advancedAnswer.Length == 0 && answr is Lorvator.Data.Answers.AdvancedAnswer)
                        (answr as Lorvator.Data.Answers.AdvancedAnswer).SinglePointValue = (int)Points;

                    // The seeding below applies only when the answer object is a TextEditAnswer
                    // and has no first answer or an empty one.
                    if (answr is Lorvator.Data.Answers.AdvancedAnswer)
                    {
                        // An empty Text Edit answer is seeded with the correct-answer text taken
                        // from the slide set, when the slide set gives one.
                        if ((answr as Lorvator.Data.Answers.AdvancedAnswer).Answers.Count <= 0 ||
                            (answr as Lorvator.Data.Answers.AdvancedAnswer).Answers[0].Text.Length == 0)
                        {
                            TextEditAnswer taa = answr as TextEditAnswer;
                            // Seeding needs both a slide and its slide set. Without them, the Text
                            // Edit answer stays empty.
                            if (taa != null && this.workspace.Slide != null && this.workspace.Slide.SlideSet != null)
                            { 
                                // The text must not be null, because its Length is read next.
                                String text = this.workspace.Slide.SlideSet.GetTextEditCorrectAnswerText();
                                if (text.Length > 0)
                                {
                                    // With no answers, a new TextEdit answer holding the text is
                                    // added. Otherwise the text overwrites the empty first answer.
                                    if ((answr as Lorvator.Data.Answers.AdvancedAnswer).Answers.Count == 0)
                                    {
                                        Lorvator.Data.Answers.Answer a = new Lorvator.Data.Answers.Answer(Lorvator.Data.Answers.AnswerType.TextEdit);
                                        a.Text = text;
                                        (answr as Lorvator.Data.Answers.AdvancedAnswer).Answers.Add(a);
                                    }
                                    else
                                    {
                                        (answr as Lorvator.Data.Answers.AdvancedAnswer).Answers[0].Text = text;
                                    }
                                }
                            }
                        }
                    }

                        // The dialog sees the handset type code and the answer built above,
                        // including any seeded text or starting points.
                        answerForm.SetAnswer(qtype, answr);

                    // The live editor text takes priority. The stored questionTextInfo is used
                    // only when the live text is empty, for instance when no slide is loaded.
                    String qTextInfo = this.ConvertLiveEditorQuestionTextToLorvatorData();
                    if (qTextInfo.Length == 0)
                        qTextInfo = this.questionTextInfo;

                    // The dialog always gets a QuestionText object, built from an empty string
                    // when neither source has text.
                    answerForm.SetQuestionText(new Lorvator.Data.Answers.QuestionText(qTextInfo));

                    // FindForm returns the form that contains this strip. When there is none, the
                    // check below is false and the dialog opens with its own defaults.
                    Form form = this.FindForm();
                    // Inside a floating tool window, the dialog is forced on top and centred on
                    // the screen so it does not open behind that window.
                    if (form is FloatingToolForm)
                    {
                        ((Form)answerForm).TopMost = true;
                        ((Form)answerForm).StartPosition = FormStartPosition.CenterScreen;
                    }

                    // Only an OK result copies anything back. Any other result leaves
                    // advancedAnswer and questionTextInfo as they were.
                    if (DialogResult.OK == answerForm.ShowDialog())
                    {
                        result = true;
                        // The answer is read back from the dialog, replacing the object passed in.
                        answr = answerForm.GetAnswer();
                        Lorvator.Data.Answers.QuestionText qTxt = answerForm.GetQuestionText();
                        // The question text is stored as XML and is not written back into the
                        // workspace's question-text control.
                        this.questionTextInfo = qTxt.XmlData;
                        // Going through the AdvancedAnswer property also updates the points box
                        // and the combo text from the new answer.
                        AdvancedAnswer = answr.GetData();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only written to the trace output. The caller sees the return
                // value and raises no AnswerChanged on false.
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
            // True only when the dialog returned OK and its results were stored.
            return result;
        }
      
        /// <summary>
        /// Edits the question text alone, for types whose answer has no dialog.
        /// </summary>
        private Boolean ShowQuestionTextPropertiesDialog()
        {
            // load workspace question text and assign it to the question text editor
            // the user edits it, then we need to push it back out

            String qTextInfo = this.ConvertLiveEditorQuestionTextToLorvatorData();
            // With no slide, or no question text, the dialog is not shown and nothing is reported
            // as changed.
            if (String.IsNullOrEmpty(qTextInfo)) return false;
            // The dialog starts from the live editor text converted to the data format, not from
            // the stored questionTextInfo.
            QuestionTextForm qtf = new QuestionTextForm();
            qtf.XmlData = qTextInfo;
            Boolean result = false;
            // On a cancel, questionTextInfo keeps its previous value and false is returned.
            if (qtf.ShowDialog() == DialogResult.OK)
            {
                result = true;
                this.questionTextInfo = qtf.XmlData;
            }
            return result;
        }

        /// <summary>
        /// This converts the workspace's question-text XML into the data format the dialogs expect.
        /// Empty fields are filled from the slide set's question and answer text. When there is no
        /// slide it returns an empty string, and when the XML is empty or fails to parse it returns
        /// the slide set's stored QuestionTextInfo.
        /// </summary>
        public String ConvertLiveEditorQuestionTextToLorvatorData()
        {
            // Without a slide or slide set there is no live text and no stored fallback, so the
            // callers see an empty string.
            if (workspace.Slide == null || workspace.Slide.SlideSet == null)
                return String.Empty;

            // The slide set supplies the fallback question text, answer text and stored
            // QuestionTextInfo used below.
            SlideSet slideSet = workspace.Slide.SlideSet;
            Lorvator.Data.Answers.QuestionText qText = new Lorvator.Data.Answers.QuestionText();
            // The expected XML is a root element with an Enabled attribute, a QuestionText child
            // element, and an AlternateText child with its own Enabled attribute and Line elements
            // beneath it.
            String xml = workspace.QuestionTextControl.XmlData;
            if (!String.IsNullOrEmpty(xml))
            {
                try
                {
                    // XElement.Parse throws on malformed XML, and the catch below then returns the
                    // stored QuestionTextInfo.
                    XElement element = XElement.Parse(xml);
                    if (element != null)
                    {
                        // The explicit bool casts throw when the Enabled attribute or the
                        // AlternateText element is missing. The catch below then falls back to the
                        // stored data.
                        qText.SendQuestionText = (bool)element.Attribute("Enabled");
                        // The explicit string conversion gives null when the QuestionText element
                        // is missing, so a missing element and an empty one both fall back to the
                        // slide set's question text.
                        String qTxt = (String)element.Element("QuestionText");
                        // Line breaks are widened to CRLF so multi-line text keeps its lines. For
                        // example, "a\nb" becomes "a\r\nb".
                        if (!String.IsNullOrEmpty(qTxt))
                            qText.Text = qTxt.Replace("\n", "\r\n");
                        else
                            qText.Text = slideSet.GetQuestionText();
                        // The slide set's question text may be null, so it is replaced by an empty
                        // string before XmlData is built.
                        if (qText.Text == null) qText.Text = String.Empty;
                        qText.SendAlternateText = (bool)element.Element("AlternateText").Attribute("Enabled");
                        // An AlternateText element without child elements means no alternate
                        // lines, and the slide set's answer text is used instead.
                        if (element.Element("AlternateText").HasElements)
                        {
                            List<string> list = new List<string>();
                            // Each Line element under AlternateText becomes one alternate-text
                            // entry, in document order.
                            foreach (XElement item in element.Element("AlternateText").Descendants("Line"))
                            {
                                // The explicit string conversion takes the whole text content of
                                // the Line element.
                                String s = (String)item;
                                s = s.Replace("\n", "\r\n");
                                list.Add(s);
                            }
                            // For example, two Line elements "a" and "b\nc" give the list "a" and
                            // "b\r\nc".
                            qText.AlternateText = list;
                        }
                        else
                        {
                            qText.AlternateText = slideSet.GetAnswerText();
                        }
                        // The result is the QuestionText's own XML form, which the dialogs load.
                        return qText.XmlData;
                    }
                    else return slideSet.QuestionTextInfo;
                }
                catch (Exception ex)
                {
                    // Parse or cast failures are only traced. Control falls through to the stored
                    // QuestionTextInfo below.
                    System.Diagnostics.Trace.WriteLine(ex.ToString());
                }
            }
            // This is reached when the live XML is empty or could not be read.
            return slideSet.QuestionTextInfo;
        }

        private void contextMenuStripQuestions_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// The context menu was created with the components container, so disposing components also
        /// disposes the menu and its items.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the four captions and the question-type menu tree. Each item's Tag is the text
        /// MapQuestionType reads, while its Text is the caption only, so a caption can be changed
        /// freely but a changed Tag needs a matching case in MapQuestionType. Several items are
        /// hidden here: Sequence, Fill in the Blank, Short Answer/Essay, Multiple Answer - List,
        /// the second separator and "9 Items".
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStripLabelType = new ToolStripLabel();
            this.toolStripLabelAnswer = new ToolStripLabel();
            this.toolStripLabelTime = new ToolStripLabel();
            this.toolStripLabelPoints = new ToolStripLabel();
            this.contextMenuStripQuestions = new ContextMenuStrip(this.components);
            this.otherToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.multipleChoiceToolStripMenuItem = new ToolStripMenuItem();
            this.choicesToolStripMenuItem = new ToolStripMenuItem();
            this.choicesToolStripMenuItem1 = new ToolStripMenuItem();
            this.choicesToolStripMenuItem2 = new ToolStripMenuItem();
            this.choicesToolStripMenuItem3 = new ToolStripMenuItem();
            this.choicesToolStripMenuItem4 = new ToolStripMenuItem();
            this.yesNoToolStripMenuItem = new ToolStripMenuItem();
            this.trueFalseToolStripMenuItem = new ToolStripMenuItem();
            this.numericToolStripMenuItem = new ToolStripMenuItem();
            this.sequenceToolStripMenuItem = new ToolStripMenuItem();
            this.sequence2ToolStripMenuItem = new ToolStripMenuItem();
            this.itemsToolStripMenuItem = new ToolStripMenuItem();
            this.itemsToolStripMenuItem1 = new ToolStripMenuItem();
            this.itemsToolStripMenuItem2 = new ToolStripMenuItem();
            this.shortSequenceToolStripMenuItem = new ToolStripMenuItem();
            this.shortSequence2ToolStripMenuItem = new ToolStripMenuItem();
            this.shortSequence3ToolStripMenuItem = new ToolStripMenuItem();
            this.shortSequence4ToolStripMenuItem = new ToolStripMenuItem();
            this.shortSequence5ToolStripMenuItem = new ToolStripMenuItem();
            this.shortSequence6ToolStripMenuItem = new ToolStripMenuItem();
            this.shortSequence7ToolStripMenuItem = new ToolStripMenuItem();
            this.shortSequence8ToolStripMenuItem = new ToolStripMenuItem();
            this.shortSequence9ToolStripMenuItem = new ToolStripMenuItem();
            this.multipleMarkToolStripMenuItem = new ToolStripMenuItem();
            this.choicesToolStripMenuItem5 = new ToolStripMenuItem();
            this.choicesToolStripMenuItem6 = new ToolStripMenuItem();
            this.choicesToolStripMenuItem7 = new ToolStripMenuItem();
            this.choicesToolStripMenuItem8 = new ToolStripMenuItem();
            this.choicesToolStripMenuItem9 = new ToolStripMenuItem();
            this.ratingScaleToolStripMenuItem = new ToolStripMenuItem();
            this.to5ToolStripMenuItem = new ToolStripMenuItem();
            this.to3ToolStripMenuItem = new ToolStripMenuItem();
            this.to5ToolStripMenuItem1 = new ToolStripMenuItem();
            this.to7ToolStripMenuItem = new ToolStripMenuItem();
            this.to10ToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator10 = new ToolStripSeparator();
            this.fillInTheBlankToolStripMenuItem = new ToolStripMenuItem();
            this.blankToolStripMenuItem = new ToolStripMenuItem();
            this.blanksToolStripMenuItem = new ToolStripMenuItem();
            this.blanksToolStripMenuItem1 = new ToolStripMenuItem();
            this.shortAnswerSpecificToolStripMenuItem = new ToolStripMenuItem();
            this.longAnswerToolStripMenuItem = new ToolStripMenuItem();
            this.equationToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator11 = new ToolStripSeparator();
            this.shortAnswerEssayToolStripMenuItem = new ToolStripMenuItem();
            this.multipleAnswerListToolStripMenuItem = new ToolStripMenuItem();
            this.multipleAnswerList2OptionsToolStripMenuItem = new ToolStripMenuItem();
            this.multipleAnswerList3OptionsToolStripMenuItem = new ToolStripMenuItem();
            this.multipleAnswerList4OptionsToolStripMenuItem = new ToolStripMenuItem();
            this.multipleAnswerList5OptionsToolStripMenuItem = new ToolStripMenuItem();
            this.multipleAnswerList6OptionsToolStripMenuItem = new ToolStripMenuItem();
            this.textEditToolStripMenuItem = new ToolStripMenuItem();
            this.contextMenuStripQuestions.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripLabelType
            // 
            this.toolStripLabelType.Name = "toolStripLabelType";
            this.toolStripLabelType.Size = new System.Drawing.Size(33, 31);
            this.toolStripLabelType.Text = "Type";
            // 
            // toolStripLabelAnswer
            // 
            this.toolStripLabelAnswer.Name = "toolStripLabelAnswer";
            this.toolStripLabelAnswer.Size = new System.Drawing.Size(46, 31);
            this.toolStripLabelAnswer.Text = "Answer";
            // 
            // toolStripLabelTime
            // 
            this.toolStripLabelTime.Name = "toolStripLabelTime";
            this.toolStripLabelTime.Size = new System.Drawing.Size(34, 31);
            this.toolStripLabelTime.Text = "Time";
            // 
            // toolStripLabelPoints
            // 
            this.toolStripLabelPoints.Name = "toolStripLabelPoints";
            this.toolStripLabelPoints.Size = new System.Drawing.Size(40, 31);
            this.toolStripLabelPoints.Text = "Points";
            // 
            // contextMenuStripQuestions
            // 
            this.contextMenuStripQuestions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.otherToolStripMenuItem,
            this.toolStripSeparator1,
            this.multipleChoiceToolStripMenuItem,
            this.yesNoToolStripMenuItem,
            this.trueFalseToolStripMenuItem,
            this.numericToolStripMenuItem,
            this.sequenceToolStripMenuItem,
            this.shortSequenceToolStripMenuItem,
            this.multipleMarkToolStripMenuItem,
            this.ratingScaleToolStripMenuItem,
            this.toolStripSeparator10,
            this.fillInTheBlankToolStripMenuItem,
            this.shortAnswerSpecificToolStripMenuItem,
            this.longAnswerToolStripMenuItem,
            this.textEditToolStripMenuItem,
            this.equationToolStripMenuItem,
            this.toolStripSeparator11,
            this.shortAnswerEssayToolStripMenuItem,
            this.multipleAnswerListToolStripMenuItem});
            this.contextMenuStripQuestions.Name = "contextMenuStripQuestions";
            this.contextMenuStripQuestions.Size = new System.Drawing.Size(190, 374);
            this.contextMenuStripQuestions.ItemClicked += new ToolStripItemClickedEventHandler(this.contextMenuStripQuestions_ItemClicked);
            this.contextMenuStripQuestions.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripQuestions_Opening);
            // 
            // otherToolStripMenuItem
            // 
            this.otherToolStripMenuItem.Name = "otherToolStripMenuItem";
            this.otherToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.otherToolStripMenuItem.Tag = "Information";
            this.otherToolStripMenuItem.Text = "&None";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(186, 6);
            // 
            // multipleChoiceToolStripMenuItem
            // 
            this.multipleChoiceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.choicesToolStripMenuItem,
            this.choicesToolStripMenuItem1,
            this.choicesToolStripMenuItem2,
            this.choicesToolStripMenuItem3,
            this.choicesToolStripMenuItem4});
            this.multipleChoiceToolStripMenuItem.Name = "multipleChoiceToolStripMenuItem";
            this.multipleChoiceToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.multipleChoiceToolStripMenuItem.Text = "Multiple &Choice...";
            // 
            // choicesToolStripMenuItem
            // 
            this.choicesToolStripMenuItem.Name = "choicesToolStripMenuItem";
            this.choicesToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
            this.choicesToolStripMenuItem.Tag = "MultipleChoice 2";
            this.choicesToolStripMenuItem.Text = "&2 Choices";
            // 
            // choicesToolStripMenuItem1
            // 
            this.choicesToolStripMenuItem1.Name = "choicesToolStripMenuItem1";
            this.choicesToolStripMenuItem1.Size = new System.Drawing.Size(125, 22);
            this.choicesToolStripMenuItem1.Tag = "MultipleChoice 3";
            this.choicesToolStripMenuItem1.Text = "&3 Choices";
            // 
            // choicesToolStripMenuItem2
            // 
            this.choicesToolStripMenuItem2.Name = "choicesToolStripMenuItem2";
            this.choicesToolStripMenuItem2.Size = new System.Drawing.Size(125, 22);
            this.choicesToolStripMenuItem2.Tag = "MultipleChoice 4";
            this.choicesToolStripMenuItem2.Text = "&4 Choices";
            // 
            // choicesToolStripMenuItem3
            // 
            this.choicesToolStripMenuItem3.Name = "choicesToolStripMenuItem3";
            this.choicesToolStripMenuItem3.Size = new System.Drawing.Size(125, 22);
            this.choicesToolStripMenuItem3.Tag = "MultipleChoice 5";
            this.choicesToolStripMenuItem3.Text = "&5 Choices";
            // 
            // choicesToolStripMenuItem4
            // 
            this.choicesToolStripMenuItem4.Name = "choicesToolStripMenuItem4";
            this.choicesToolStripMenuItem4.Size = new System.Drawing.Size(125, 22);
            this.choicesToolStripMenuItem4.Tag = "MultipleChoice 6";
            this.choicesToolStripMenuItem4.Text = "&6 Choices";
            // 
            // yesNoToolStripMenuItem
            // 
            this.yesNoToolStripMenuItem.Name = "yesNoToolStripMenuItem";
            this.yesNoToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.yesNoToolStripMenuItem.Tag = "YesNo";
            this.yesNoToolStripMenuItem.Text = "&Yes / No";
            // 
            // trueFalseToolStripMenuItem
            // 
            this.trueFalseToolStripMenuItem.Name = "trueFalseToolStripMenuItem";
            this.trueFalseToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.trueFalseToolStripMenuItem.Tag = "TrueFalse";
            this.trueFalseToolStripMenuItem.Text = "&True / False";
            // 
            // numericToolStripMenuItem
            // 
            this.numericToolStripMenuItem.Name = "numericToolStripMenuItem";
            this.numericToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.numericToolStripMenuItem.Tag = "Numeric";
            this.numericToolStripMenuItem.Text = "&Numeric";
            // 
            // sequenceToolStripMenuItem
            // 
            this.sequenceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sequence2ToolStripMenuItem,
            this.itemsToolStripMenuItem,
            this.itemsToolStripMenuItem1,
            this.itemsToolStripMenuItem2});
            this.sequenceToolStripMenuItem.Name = "sequenceToolStripMenuItem";
            this.sequenceToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.sequenceToolStripMenuItem.Tag = "Sequence";
            this.sequenceToolStripMenuItem.Text = "&Sequence";
            this.sequenceToolStripMenuItem.Visible = false;
            // 
            // sequence2ToolStripMenuItem
            // 
            this.sequence2ToolStripMenuItem.Name = "sequence2ToolStripMenuItem";
            this.sequence2ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.sequence2ToolStripMenuItem.Tag = "Old Sequence 2";
            this.sequence2ToolStripMenuItem.Text = "2 Items";
            // 
            // itemsToolStripMenuItem
            // 
            this.itemsToolStripMenuItem.Name = "itemsToolStripMenuItem";
            this.itemsToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.itemsToolStripMenuItem.Tag = "Sequence 3";
            this.itemsToolStripMenuItem.Text = "Old 3 Items";
            // 
            // itemsToolStripMenuItem1
            // 
            this.itemsToolStripMenuItem1.Name = "itemsToolStripMenuItem1";
            this.itemsToolStripMenuItem1.Size = new System.Drawing.Size(112, 22);
            this.itemsToolStripMenuItem1.Tag = "Sequence 4";
            this.itemsToolStripMenuItem1.Text = "Old 4 Items";
            // 
            // itemsToolStripMenuItem2
            // 
            this.itemsToolStripMenuItem2.Name = "itemsToolStripMenuItem2";
            this.itemsToolStripMenuItem2.Size = new System.Drawing.Size(112, 22);
            this.itemsToolStripMenuItem2.Tag = "Old Sequence 5";
            this.itemsToolStripMenuItem2.Text = "5 Items";
            // 
            // shortSequenceToolStripMenuItem
            // 
            this.shortSequenceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.shortSequence2ToolStripMenuItem,
            this.shortSequence3ToolStripMenuItem,
            this.shortSequence4ToolStripMenuItem,
            this.shortSequence5ToolStripMenuItem,
            this.shortSequence6ToolStripMenuItem,
            this.shortSequence7ToolStripMenuItem,
            this.shortSequence8ToolStripMenuItem,
            this.shortSequence9ToolStripMenuItem});
            this.shortSequenceToolStripMenuItem.Name = "shortSequenceToolStripMenuItem";
            this.shortSequenceToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.shortSequenceToolStripMenuItem.Text = "Sequence";
            // 
            // shortSequence2ToolStripMenuItem
            // 
            this.shortSequence2ToolStripMenuItem.Name = "shortSequence2ToolStripMenuItem";
            this.shortSequence2ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.shortSequence2ToolStripMenuItem.Tag = "Sequence 2";
            this.shortSequence2ToolStripMenuItem.Text = "2 Items";
            // 
            // shortSequence3ToolStripMenuItem
            // 
            this.shortSequence3ToolStripMenuItem.Name = "shortSequence3ToolStripMenuItem";
            this.shortSequence3ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.shortSequence3ToolStripMenuItem.Tag = "Sequence 3";
            this.shortSequence3ToolStripMenuItem.Text = "3 Items";
            // 
            // shortSequence4ToolStripMenuItem
            // 
            this.shortSequence4ToolStripMenuItem.Name = "shortSequence4ToolStripMenuItem";
            this.shortSequence4ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.shortSequence4ToolStripMenuItem.Tag = "Sequence 4";
            this.shortSequence4ToolStripMenuItem.Text = "4 Items";
            // 
            // shortSequence5ToolStripMenuItem
            // 
            this.shortSequence5ToolStripMenuItem.Name = "shortSequence5ToolStripMenuItem";
            this.shortSequence5ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.shortSequence5ToolStripMenuItem.Tag = "Sequence 5";
            this.shortSequence5ToolStripMenuItem.Text = "5 Items";
            // 
            // shortSequence6ToolStripMenuItem
            // 
            this.shortSequence6ToolStripMenuItem.Name = "shortSequence6ToolStripMenuItem";
            this.shortSequence6ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.shortSequence6ToolStripMenuItem.Tag = "Sequence 6";
            this.shortSequence6ToolStripMenuItem.Text = "6 Items";
            // 
            // shortSequence7ToolStripMenuItem
            // 
            this.shortSequence7ToolStripMenuItem.Name = "shortSequence7ToolStripMenuItem";
            this.shortSequence7ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.shortSequence7ToolStripMenuItem.Tag = "Sequence 7";
            this.shortSequence7ToolStripMenuItem.Text = "7 Items";
            // 
            // shortSequence8ToolStripMenuItem
            // 
            this.shortSequence8ToolStripMenuItem.Name = "shortSequence8ToolStripMenuItem";
            this.shortSequence8ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.shortSequence8ToolStripMenuItem.Tag = "Sequence 8";
            this.shortSequence8ToolStripMenuItem.Text = "8 Items";
            // 
            // shortSequence9ToolStripMenuItem
            // 
            this.shortSequence9ToolStripMenuItem.Name = "shortSequence9ToolStripMenuItem";
            this.shortSequence9ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.shortSequence9ToolStripMenuItem.Text = "9 Items";
            this.shortSequence9ToolStripMenuItem.Visible = false;
            // 
            // multipleMarkToolStripMenuItem
            // 
            this.multipleMarkToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.choicesToolStripMenuItem5,
            this.choicesToolStripMenuItem6,
            this.choicesToolStripMenuItem7,
            this.choicesToolStripMenuItem8,
            this.choicesToolStripMenuItem9});
            this.multipleMarkToolStripMenuItem.Name = "multipleMarkToolStripMenuItem";
            this.multipleMarkToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.multipleMarkToolStripMenuItem.Text = "Multiple &Mark...";
            // 
            // choicesToolStripMenuItem5
            // 
            this.choicesToolStripMenuItem5.Name = "choicesToolStripMenuItem5";
            this.choicesToolStripMenuItem5.Size = new System.Drawing.Size(125, 22);
            this.choicesToolStripMenuItem5.Tag = "MultipleMark 2";
            this.choicesToolStripMenuItem5.Text = "&2 Choices";
            // 
            // choicesToolStripMenuItem6
            // 
            this.choicesToolStripMenuItem6.Name = "choicesToolStripMenuItem6";
            this.choicesToolStripMenuItem6.Size = new System.Drawing.Size(125, 22);
            this.choicesToolStripMenuItem6.Tag = "MultipleMark 3";
            this.choicesToolStripMenuItem6.Text = "&3 Choices";
            // 
            // choicesToolStripMenuItem7
            // 
            this.choicesToolStripMenuItem7.Name = "choicesToolStripMenuItem7";
            this.choicesToolStripMenuItem7.Size = new System.Drawing.Size(125, 22);
            this.choicesToolStripMenuItem7.Tag = "MultipleMark 4";
            this.choicesToolStripMenuItem7.Text = "&4 Choices";
            // 
            // choicesToolStripMenuItem8
            // 
            this.choicesToolStripMenuItem8.Name = "choicesToolStripMenuItem8";
            this.choicesToolStripMenuItem8.Size = new System.Drawing.Size(125, 22);
            this.choicesToolStripMenuItem8.Tag = "MultipleMark 5";
            this.choicesToolStripMenuItem8.Text = "&5 Choices";
            // 
            // choicesToolStripMenuItem9
            // 
            this.choicesToolStripMenuItem9.Name = "choicesToolStripMenuItem9";
            this.choicesToolStripMenuItem9.Size = new System.Drawing.Size(125, 22);
            this.choicesToolStripMenuItem9.Tag = "MultipleMark 6";
            this.choicesToolStripMenuItem9.Text = "&6 Choices";
            // 
            // ratingScaleToolStripMenuItem
            // 
            this.ratingScaleToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.to5ToolStripMenuItem,
            this.to3ToolStripMenuItem,
            this.to5ToolStripMenuItem1,
            this.to7ToolStripMenuItem,
            this.to10ToolStripMenuItem});
            this.ratingScaleToolStripMenuItem.Name = "ratingScaleToolStripMenuItem";
            this.ratingScaleToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.ratingScaleToolStripMenuItem.Text = "&Rating Scale...";
            // 
            // to5ToolStripMenuItem
            // 
            this.to5ToolStripMenuItem.Name = "to5ToolStripMenuItem";
            this.to5ToolStripMenuItem.Size = new System.Drawing.Size(109, 22);
            this.to5ToolStripMenuItem.Tag = "RatingScale -5 to 5";
            this.to5ToolStripMenuItem.Text = "-5 to 5";
            // 
            // to3ToolStripMenuItem
            // 
            this.to3ToolStripMenuItem.Name = "to3ToolStripMenuItem";
            this.to3ToolStripMenuItem.Size = new System.Drawing.Size(109, 22);
            this.to3ToolStripMenuItem.Tag = "RatingScale -3 to 3";
            this.to3ToolStripMenuItem.Text = "-3 to 3";
            // 
            // to5ToolStripMenuItem1
            // 
            this.to5ToolStripMenuItem1.Name = "to5ToolStripMenuItem1";
            this.to5ToolStripMenuItem1.Size = new System.Drawing.Size(109, 22);
            this.to5ToolStripMenuItem1.Tag = "RatingScale 1 to 5";
            this.to5ToolStripMenuItem1.Text = "1 to 5";
            // 
            // to7ToolStripMenuItem
            // 
            this.to7ToolStripMenuItem.Name = "to7ToolStripMenuItem";
            this.to7ToolStripMenuItem.Size = new System.Drawing.Size(109, 22);
            this.to7ToolStripMenuItem.Tag = "RatingScale 1 to 7";
            this.to7ToolStripMenuItem.Text = "1 to 7";
            // 
            // to10ToolStripMenuItem
            // 
            this.to10ToolStripMenuItem.Name = "to10ToolStripMenuItem";
            this.to10ToolStripMenuItem.Size = new System.Drawing.Size(109, 22);
            this.to10ToolStripMenuItem.Tag = "RatingScale 1 to 10";
            this.to10ToolStripMenuItem.Text = "1 to 10";
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(186, 6);
            // 
            // fillInTheBlankToolStripMenuItem
            // 
            this.fillInTheBlankToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.blankToolStripMenuItem,
            this.blanksToolStripMenuItem,
            this.blanksToolStripMenuItem1});
            this.fillInTheBlankToolStripMenuItem.Name = "fillInTheBlankToolStripMenuItem";
            this.fillInTheBlankToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.fillInTheBlankToolStripMenuItem.Text = "&Fill in the Blank...";
            this.fillInTheBlankToolStripMenuItem.Visible = false;
            // 
            // blankToolStripMenuItem
            // 
            this.blankToolStripMenuItem.Name = "blankToolStripMenuItem";
            this.blankToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
            this.blankToolStripMenuItem.Tag = "Fill In Blank 1";
            this.blankToolStripMenuItem.Text = "&1 Blank";
            // 
            // blanksToolStripMenuItem
            // 
            this.blanksToolStripMenuItem.Name = "blanksToolStripMenuItem";
            this.blanksToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
            this.blanksToolStripMenuItem.Tag = "Fill In Blank 2";
            this.blanksToolStripMenuItem.Text = "&2 Blanks";
            // 
            // blanksToolStripMenuItem1
            // 
            this.blanksToolStripMenuItem1.Name = "blanksToolStripMenuItem1";
            this.blanksToolStripMenuItem1.Size = new System.Drawing.Size(117, 22);
            this.blanksToolStripMenuItem1.Tag = "Fill In Blank 3";
            this.blanksToolStripMenuItem1.Text = "&3 Blanks";
            // 
            // shortAnswerSpecificToolStripMenuItem
            // 
            this.shortAnswerSpecificToolStripMenuItem.Name = "shortAnswerSpecificToolStripMenuItem";
            this.shortAnswerSpecificToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.shortAnswerSpecificToolStripMenuItem.Tag = "Short Text Response";
            this.shortAnswerSpecificToolStripMenuItem.Text = "Short Text Response";
            this.shortAnswerSpecificToolStripMenuItem.ToolTipText = "Available if Q5 or Q6 is checked in the remote settings";
            // 
            // longAnswerToolStripMenuItem
            // 
            this.longAnswerToolStripMenuItem.Name = "longAnswerToolStripMenuItem";
            this.longAnswerToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.longAnswerToolStripMenuItem.Tag = "Text Response";
            this.longAnswerToolStripMenuItem.Text = "Text Response";
            this.longAnswerToolStripMenuItem.ToolTipText = "Available if Q6 is checked in the remote settings";
            // 
            // equationToolStripMenuItem
            // 
            this.equationToolStripMenuItem.Name = "equationToolStripMenuItem";
            this.equationToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.equationToolStripMenuItem.Tag = "Equation";
            this.equationToolStripMenuItem.Text = "Equation";
            this.equationToolStripMenuItem.ToolTipText = "Available if Q6 is checked in the remote settings";
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(186, 6);
            this.toolStripSeparator11.Visible = false;
            // 
            // shortAnswerEssayToolStripMenuItem
            // 
            this.shortAnswerEssayToolStripMenuItem.Name = "shortAnswerEssayToolStripMenuItem";
            this.shortAnswerEssayToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.shortAnswerEssayToolStripMenuItem.Tag = "Short Answer Essay";
            this.shortAnswerEssayToolStripMenuItem.Text = "Short Answer/Essay";
            this.shortAnswerEssayToolStripMenuItem.Visible = false;
            // 
            // multipleAnswerListToolStripMenuItem
            // 
            this.multipleAnswerListToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.multipleAnswerList2OptionsToolStripMenuItem,
            this.multipleAnswerList3OptionsToolStripMenuItem,
            this.multipleAnswerList4OptionsToolStripMenuItem,
            this.multipleAnswerList5OptionsToolStripMenuItem,
            this.multipleAnswerList6OptionsToolStripMenuItem});
            this.multipleAnswerListToolStripMenuItem.Name = "multipleAnswerListToolStripMenuItem";
            this.multipleAnswerListToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.multipleAnswerListToolStripMenuItem.Tag = "";
            this.multipleAnswerListToolStripMenuItem.Text = "Multiple Answer - List";
            this.multipleAnswerListToolStripMenuItem.Visible = false;
            // 
            // multipleAnswerList2OptionsToolStripMenuItem
            // 
            this.multipleAnswerList2OptionsToolStripMenuItem.Name = "multipleAnswerList2OptionsToolStripMenuItem";
            this.multipleAnswerList2OptionsToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
            this.multipleAnswerList2OptionsToolStripMenuItem.Tag = "Multiple Answer List 2 Options";
            this.multipleAnswerList2OptionsToolStripMenuItem.Text = "2 Options";
            // 
            // multipleAnswerList3OptionsToolStripMenuItem
            // 
            this.multipleAnswerList3OptionsToolStripMenuItem.Name = "multipleAnswerList3OptionsToolStripMenuItem";
            this.multipleAnswerList3OptionsToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
            this.multipleAnswerList3OptionsToolStripMenuItem.Tag = "Multiple Answer List 3 Options";
            this.multipleAnswerList3OptionsToolStripMenuItem.Text = "3 Options";
            // 
            // multipleAnswerList4OptionsToolStripMenuItem
            // 
            this.multipleAnswerList4OptionsToolStripMenuItem.Name = "multipleAnswerList4OptionsToolStripMenuItem";
            this.multipleAnswerList4OptionsToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
            this.multipleAnswerList4OptionsToolStripMenuItem.Tag = "Multiple Answer List 4 Options";
            this.multipleAnswerList4OptionsToolStripMenuItem.Text = "4 Options";
            // 
            // multipleAnswerList5OptionsToolStripMenuItem
            // 
            this.multipleAnswerList5OptionsToolStripMenuItem.Name = "multipleAnswerList5OptionsToolStripMenuItem";
            this.multipleAnswerList5OptionsToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
            this.multipleAnswerList5OptionsToolStripMenuItem.Tag = "Multiple Answer List 5 Options";
            this.multipleAnswerList5OptionsToolStripMenuItem.Text = "5 Options";
            // 
            // multipleAnswerList6OptionsToolStripMenuItem
            // 
            this.multipleAnswerList6OptionsToolStripMenuItem.Name = "multipleAnswerList6OptionsToolStripMenuItem";
            this.multipleAnswerList6OptionsToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
            this.multipleAnswerList6OptionsToolStripMenuItem.Tag = "Multiple Answer List 6 Options";
            this.multipleAnswerList6OptionsToolStripMenuItem.Text = "6 Options";
            // 
            // textEditToolStripMenuItem
            // 
            this.textEditToolStripMenuItem.Name = "textEditToolStripMenuItem";
            this.textEditToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.textEditToolStripMenuItem.Tag = "Text Edit";
            this.textEditToolStripMenuItem.Text = "Text Edit";
            this.textEditToolStripMenuItem.ToolTipText = "Available if Q6 is checked in the remote settings";
            // 
            // QuestionPropertiesWidget
            // 
            this.contextMenuStripQuestions.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Container that owns the context menu and disposes it in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ToolStripLabel toolStripLabelType;
        private ToolStripLabel toolStripLabelAnswer;
        private ToolStripLabel toolStripLabelTime;
        private ToolStripLabel toolStripLabelPoints;
        /// <summary>
        /// Shown as the type combo's drop-down. Top-level clicks arrive through its ItemClicked,
        /// and submenu clicks through the parents' DropDownItemClicked.
        /// </summary>
        private ContextMenuStrip contextMenuStripQuestions;
        private ToolStripMenuItem yesNoToolStripMenuItem;
        private ToolStripMenuItem trueFalseToolStripMenuItem;
        private ToolStripMenuItem multipleChoiceToolStripMenuItem;
        private ToolStripMenuItem choicesToolStripMenuItem;
        private ToolStripMenuItem choicesToolStripMenuItem1;
        private ToolStripMenuItem choicesToolStripMenuItem2;
        private ToolStripMenuItem choicesToolStripMenuItem3;
        private ToolStripMenuItem choicesToolStripMenuItem4;
        private ToolStripMenuItem multipleMarkToolStripMenuItem;
        private ToolStripMenuItem choicesToolStripMenuItem5;
        private ToolStripMenuItem choicesToolStripMenuItem6;
        private ToolStripMenuItem choicesToolStripMenuItem7;
        private ToolStripMenuItem choicesToolStripMenuItem8;
        private ToolStripMenuItem choicesToolStripMenuItem9;
        private ToolStripMenuItem numericToolStripMenuItem;
        /// <summary>
        /// A hidden submenu parent tagged "Sequence", which maps to ShortAnswerNumeric. Its
        /// children carry the old-style sequence tags.
        /// </summary>
        private ToolStripMenuItem sequenceToolStripMenuItem;
        private ToolStripMenuItem sequence2ToolStripMenuItem;
        private ToolStripMenuItem itemsToolStripMenuItem;
        private ToolStripMenuItem itemsToolStripMenuItem1;
        private ToolStripMenuItem itemsToolStripMenuItem2;
        private ToolStripMenuItem fillInTheBlankToolStripMenuItem;
        private ToolStripMenuItem blankToolStripMenuItem;
        private ToolStripMenuItem blanksToolStripMenuItem;
        private ToolStripMenuItem blanksToolStripMenuItem1;
        private ToolStripMenuItem ratingScaleToolStripMenuItem;
        private ToolStripMenuItem to5ToolStripMenuItem;
        private ToolStripMenuItem to3ToolStripMenuItem;
        private ToolStripMenuItem to5ToolStripMenuItem1;
        private ToolStripMenuItem to7ToolStripMenuItem;
        private ToolStripMenuItem to10ToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator10;
        /// <summary>
        /// Tagged "Short Text Response", which maps to ShortAnswerSpecific. It is enabled from the
        /// Q5 setting.
        /// </summary>
        private ToolStripMenuItem shortAnswerSpecificToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator11;
        /// <summary>
        /// Captioned "None" and tagged "Information". Picking it removes the edit button and
        /// disables the answer controls.
        /// </summary>
        private ToolStripMenuItem otherToolStripMenuItem;
        private ToolStripMenuItem shortAnswerEssayToolStripMenuItem;
        private ToolStripMenuItem multipleAnswerListToolStripMenuItem;
        private ToolStripMenuItem multipleAnswerList2OptionsToolStripMenuItem;
        private ToolStripMenuItem multipleAnswerList3OptionsToolStripMenuItem;
        private ToolStripMenuItem multipleAnswerList4OptionsToolStripMenuItem;
        private ToolStripMenuItem multipleAnswerList5OptionsToolStripMenuItem;
        private ToolStripMenuItem multipleAnswerList6OptionsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        /// <summary>
        /// The visible "Sequence" submenu. Its children carry the tags "Sequence 2" to "Sequence
        /// 9", which map to the SimpleSequence types.
        /// </summary>
        private ToolStripMenuItem shortSequenceToolStripMenuItem;
        /// <summary>
        /// Tagged "Text Response", which maps to LongAnswer. It is enabled from the Q6 setting.
        /// </summary>
        private ToolStripMenuItem longAnswerToolStripMenuItem;
        /// <summary>
        /// Tagged "Equation". It is enabled from the Q6 setting, and its answer is edited only in
        /// the math dialog.
        /// </summary>
        private ToolStripMenuItem equationToolStripMenuItem;
        private ToolStripMenuItem shortSequence2ToolStripMenuItem;
        private ToolStripMenuItem shortSequence3ToolStripMenuItem;
        private ToolStripMenuItem shortSequence4ToolStripMenuItem;
        private ToolStripMenuItem shortSequence5ToolStripMenuItem;
        private ToolStripMenuItem shortSequence6ToolStripMenuItem;
        private ToolStripMenuItem shortSequence7ToolStripMenuItem;
        private ToolStripMenuItem shortSequence8ToolStripMenuItem;
        /// <summary>
        /// Hidden and carries no Tag, so a click on it would leave the type unchanged.
        /// </summary>
        private ToolStripMenuItem shortSequence9ToolStripMenuItem;
        /// <summary>
        /// Tagged "Text Edit", which maps to TextEdit. It is enabled from the Q6 setting.
        /// </summary>
        private ToolStripMenuItem textEditToolStripMenuItem;
        #endregion
    }
}

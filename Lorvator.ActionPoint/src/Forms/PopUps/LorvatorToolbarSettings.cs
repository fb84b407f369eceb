/*
 * A settings pop-up that copies values from an IPresentationSettings2 into three tab pages of
 * controls and writes the edited values back into that same object when OK is pressed. The
 * constructor builds the controls and then Localize sets their texts and fills the two combo
 * boxes. SetPresentationSettings must come after that, because it relies on the combo item order,
 * removes an entry and picks selections. ApplySettings then maps the controls back onto the stored
 * object. Four display options are not part of the settings object and pass through the Show*
 * properties instead. Cancel closes through its DialogResult without writing anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Lorvator.Data;
using Lorvator.Remotes;
using Lorvator.Utility;
using Lorvator.ActionPoint.Base_Classes;
using Lorvator.Languages;


namespace Lorvator.ActionPoint.Forms.PopUps
{
    /// <summary>
    /// Pop-up that loads an IPresentationSettings2 into its controls and writes the edited values
    /// back when OK is pressed.
    /// </summary>
    public class LorvatorToolbarSettings : Lorvator.ActionPoint.Base_Classes.FormEx
    {
        /// <summary>
        /// Set only by SetPresentationSettings and read by ApplySettings and the
        /// PresentationSettings property, so SetPresentationSettings has to run before either of
        /// them.
        /// </summary>
        private IPresentationSettings2 presentationSettings;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TextBox textBoxTimer;
        private Label labelSeconds;
        private ComboBox comboBoxTimer;
        private CheckBox checkBoxShowCorrectAnswer;
        private CheckBox checkBoxShowTools;
        private CheckBox checkBoxShowGrid;
        private CheckBox checkBoxShowCounter;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private Label labelParticipantList;
        private ComboBox comboBoxPresentationType;
        private Label labelPresentationType;
        private CheckBox checkBoxAllowChangedAnswers;
        private CheckBox checkBoxFeedback;
        private Label labelMinutes;
        private TextBox textBoxLoginTimeout;
        private CheckBox checkBoxDenyTimeout;
        private CheckBox checkBoxShowLoginScreen;
        private CheckBox checkBoxAddAndAllow;
        private CheckBox checkBoxRequireLogin;
        private Label labelHostMode;
        private Label labelSessionID;
        private Button buttonOK;
        private Button buttonCancel;
        private CheckBox checkBoxShowTimer;
        private Label labelSessionKey;
        private Label labelCollaborationURL;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="LorvatorToolbarSettings"/> class.
        /// </summary>
        public LorvatorToolbarSettings()
        {
            // Must run before Localize, which writes to the controls created here.
            InitializeComponent();
            // Localize adds combo items rather than replacing them, so a second call would add the
            // timer and presentation entries again.
            Localize();
        }

        /// <summary>
        /// Localizes this instance.
        /// </summary>
        public new void Localize()
        {
            // These texts replace the designer's English defaults, so the designer Text values
            // only show if a lookup returns them.
            buttonOK.Text = ReadCsv.SharedLocalizer[Strings.Action.OK];
            buttonCancel.Text = ReadCsv.SharedLocalizer[Strings.Action.Cancel];
            checkBoxAllowChangedAnswers.Text = ReadCsv.SharedLocalizer[Strings.Options.AllowChangeAnswers];
            checkBoxShowCorrectAnswer.Text = ReadCsv.SharedLocalizer[Strings.Options.ShowAnswerOnChart];
            checkBoxShowLoginScreen.Text = ReadCsv.SharedLocalizer[Strings.Options.ShowLoginScreen];
            checkBoxRequireLogin.Text = ReadCsv.SharedLocalizer[Strings.Options.UseLogin];
            checkBoxAddAndAllow.Text = ReadCsv.SharedLocalizer[Strings.Options.AddAndAllow];
            checkBoxDenyTimeout.Text = ReadCsv.SharedLocalizer[Strings.Label.DenyLogin];
            labelMinutes.Text = ReadCsv.SharedLocalizer[Strings.Label.Minutes];
            labelPresentationType.Text = ReadCsv.SharedLocalizer[Strings.Label.PRESENTATIONTYPE];
            labelSeconds.Text = ReadCsv.SharedLocalizer[Strings.Label.Seconds];
            
            // Any exception while filling the combo boxes is swallowed, so they may be left partly
            // filled or with no selection.
            try
            {
                comboBoxTimer.Items.Add(ReadCsv.SharedLocalizer[Strings.Label.DISABLED]);
                comboBoxTimer.Items.Add(ReadCsv.SharedLocalizer[Strings.Options.ShowStopWatchTimer]);
                comboBoxTimer.Items.Add(ReadCsv.SharedLocalizer[Strings.Options.ShowCountDownTimer]);
                // Moving from no selection to index 0 raises SelectedIndexChanged, whose handler
                // enables the Show Timer box before any settings are loaded.
                comboBoxTimer.SelectedIndex = 0;
                // As the first item, this entry sits at index 0, which ApplySettings reads as the
                // normal presentation type.
                comboBoxPresentationType.Items.Add(ReadCsv.SharedLocalizer[Strings.Options.NormalPresentation]);
                comboBoxPresentationType.SelectedIndex = 0;
            }
            catch (Exception)
            {

            }

            tabPage1.Text = ReadCsv.SharedLocalizer[Strings.Label.Display];
            // The four Show* boxes and the feedback box are labelled through numeric string IDs
            // instead of Strings constants.
            checkBoxShowTimer.Text = ReadCsv.SharedLocalizer.GetStringID(834);
            checkBoxShowTools.Text = ReadCsv.SharedLocalizer.GetStringID(833);
            checkBoxShowGrid.Text = ReadCsv.SharedLocalizer.GetStringID(832);
            checkBoxShowCounter.Text = ReadCsv.SharedLocalizer.GetStringID(831);
            
            tabPage2.Text = ReadCsv.SharedLocalizer[Strings.Label.General];
            checkBoxFeedback.Text = ReadCsv.SharedLocalizer.GetStringID(835);

            tabPage3.Text = ReadCsv.SharedLocalizer[Strings.Label.Login];
        }

        /// <summary>
        /// Sets the presentation settings.
        /// </summary>
        /// <param name="settings">The settings.</param>
        public void SetPresentationSettings(ref IPresentationSettings2 settings)
        {
            // The ref parameter is only read, never reassigned. The form keeps the same reference,
            // so the writes made later by ApplySettings land in the caller's object.
            presentationSettings = settings;

            // Unregistered participants cannot be added to class lists, or to cloud and online
            // lists bound to an OnlineClassID. Nothing here re-enables the box, and its Checked
            // state still shows the stored value.
            if (settings.SessionSettings.ParticipantListType == ParticipantListType.External ||
                (settings.SessionSettings.ParticipantListType == ParticipantListType.ParticipantList && 
                  !string.IsNullOrEmpty(settings.SessionSettings.ParticipantList.OnlineClassID)))
                checkBoxAddAndAllow.Enabled = false;
            // Checked is assigned even when the box was just disabled above, so the stored
            // AddParticipants value is shown but cannot be edited.
            checkBoxAddAndAllow.Checked = settings.SessionSettings.AddParticipants;
            checkBoxAllowChangedAnswers.Checked = settings.SessionSettings.AllowChangedAnswers;
            checkBoxDenyTimeout.Checked = settings.SessionSettings.UseLoginTimeOut;
            // Shown as a plain integer. ApplySettings parses it back on OK.
            textBoxLoginTimeout.Text = settings.SessionSettings.LoginTimeOut.ToString();
            checkBoxFeedback.Checked = settings.SessionSettings.UseFeedback;
            checkBoxRequireLogin.Checked = settings.SessionSettings.UseLogin;
            checkBoxShowCorrectAnswer.Checked = settings.ChartSettings.ShowAnswers;
            checkBoxShowLoginScreen.Checked = settings.SessionSettings.ShowLoginScreen;
            // The session key is shown only when virtual remotes are in use.
            labelSessionKey.Visible = settings.HardwareSettings.UseVirtualRemotes;
            if (settings.HardwareSettings.UseVirtualRemotes)
            {
                // The "QVR: " prefix and value replace the designer's sample text. When virtual
                // remotes are off, the label is hidden and keeps the sample text.
                labelSessionKey.Text = "QVR: " + settings.HardwareSettings.VirtualRemoteSession;
            }
            labelCollaborationURL.Visible = settings.HardwareSettings.CollaborationEnabled;
            if (settings.HardwareSettings.CollaborationEnabled)
            {
                labelCollaborationURL.Text = "URL: " + settings.HardwareSettings.CollaborationURL;
            }
            // The label combines the localized caption with the list's ClassName, for example
            // "Participant List: " followed by the class name.
            labelParticipantList.Text = ReadCsv.SharedLocalizer[Strings.Label.ParticipantList] + ": " + settings.SessionSettings.ParticipantList.ClassName;
            labelSessionID.Text = ReadCsv.SharedLocalizer[Strings.Label.SessionID] + " " + settings.SessionSettings.SessionID.ToString();
            // Network mode 8 gets the any-host text. Every other mode shows fixed-to-host.
            if (Settings.NetworkMode == 8)
            {
                labelHostMode.Text = ReadCsv.SharedLocalizer[Strings.Label.HostModeRoaming];
            }
            else
            {
                labelHostMode.Text = ReadCsv.SharedLocalizer[Strings.Label.HostModeFixedToHost];
            }

            // The TimerAction value is used directly as the item index, so its values must match
            // the item order added in Localize: Disabled, stopwatch, countdown. A value outside 0
            // to 2 throws here.
            comboBoxTimer.SelectedIndex = (int)settings.SessionSettings.TimerSettings;
            // Called by hand because assigning a SelectedIndex equal to the current one raises no
            // SelectedIndexChanged, so the Show Timer lock would not be set up for a stored timer
            // mode.
            comboBoxTimer_SelectedIndexChanged(this, null);
            // Shown as a plain integer beside the Seconds label, and parsed back by ApplySettings.
            textBoxTimer.Text = settings.SessionSettings.GlobalTimer.ToString();

            // Either a null manager or a null store is enough to drop the entry. The manager is
            // checked first so that the store is never read through a null reference.
            if (presentationSettings.GameSettings.QuandaryTopicsManager == null ||
                    presentationSettings.GameSettings.QuandaryTopicsManager.QuandaryTopicsStore == null)
            {
                // Without a topics store the Quandary entry is dropped. The match is on the
                // localized "Game: " text, so the entry must be labelled exactly that way.
                int index = comboBoxPresentationType.FindString(ReadCsv.SharedLocalizer[Strings.Options.Game] + ": Quandary");
                // FindString returns the first item whose text starts with the search text, so
                // only that single entry is removed.
                if (index != -1)
                    comboBoxPresentationType.Items.RemoveAt(index);
            }
            // Only Game has a case. For any other presentation type, the selection set in Localize
            // stays at index 0.
            switch (presentationSettings.SessionSettings.PresentationType)
            {
                case PresentationType.Game:
                    // FindString does a case-insensitive prefix match and returns -1 when no item
                    // starts with the text, which leaves no item selected. Presentation types
                    // other than Game keep index 0 from Localize.
                    comboBoxPresentationType.SelectedIndex =
                        comboBoxPresentationType.FindString(ReadCsv.SharedLocalizer[Strings.Options.Game] + ": " + presentationSettings.GameSettings.GameTitle);
                    break;
            }
        }

        /// <summary>
        /// Applies the settings.
        /// </summary>
        public void ApplySettings()
        {
            // Each value is copied straight from its control, whether or not the control is
            // enabled.
            presentationSettings.SessionSettings.AddParticipants = checkBoxAddAndAllow.Checked;
            presentationSettings.SessionSettings.AllowChangedAnswers = checkBoxAllowChangedAnswers.Checked;
            presentationSettings.SessionSettings.UseLoginTimeOut = checkBoxDenyTimeout.Checked;
            int loginTimeOut;
            // Text that does not parse as an int leaves the stored LoginTimeOut unchanged.
            if (int.TryParse(textBoxLoginTimeout.Text, out loginTimeOut))
                presentationSettings.SessionSettings.LoginTimeOut = loginTimeOut;
            presentationSettings.SessionSettings.UseFeedback = checkBoxFeedback.Checked;
            presentationSettings.SessionSettings.UseLogin = checkBoxRequireLogin.Checked;
            presentationSettings.ChartSettings.ShowAnswers = checkBoxShowCorrectAnswer.Checked;
            presentationSettings.SessionSettings.ShowLoginScreen = checkBoxShowLoginScreen.Checked;
            // The inverse of the cast in SetPresentationSettings. If the combo has no selection,
            // SelectedIndex is -1 and that value is cast and stored.
            presentationSettings.SessionSettings.TimerSettings = (TimerAction)comboBoxTimer.SelectedIndex;
            // GlobalTimer is passed as out, so it must stay a field. Unparsable text makes
            // TryParse write 0, unlike the login timeout above, which keeps its old value.
            int.TryParse(textBoxTimer.Text, out presentationSettings.SessionSettings.GlobalTimer);

            // Index 0 is the standard presentation entry added first in Localize. Every other
            // entry is treated as a game.
            if (comboBoxPresentationType.SelectedIndex == 0)
            {
                // Going back to Normal also clears the game title and the Quandary flag, so no
                // stale game state stays behind.
                presentationSettings.SessionSettings.PresentationType = PresentationType.Normal;
                presentationSettings.GameSettings.GameTitle = null;
                presentationSettings.GameSettings.IsQuandaryGameOn = false;
            }
            else if (comboBoxPresentationType.SelectedIndex > 0)
            {
                // Reached only for index 1 or more. With no selection (-1), neither branch runs,
                // and the type, title and Quandary flag keep their previous values.
                presentationSettings.SessionSettings.PresentationType = PresentationType.Game;
                // The items are strings, so ToString returns the displayed text, such as the
                // localized game prefix followed by the title.
                string presentation = comboBoxPresentationType.SelectedItem.ToString();
                string game = ReadCsv.SharedLocalizer[Strings.Options.Game] + ": ";
                // The title is recovered by stripping the localized prefix, for example "Game:
                // Quandary" becomes "Quandary". The Quandary flag depends on that exact title.
                presentation = presentation.Replace(game, "");
                // Replace strips every occurrence of the prefix, not only the leading one, and the
                // result is stored as the title even when no prefix was found.
                presentationSettings.GameSettings.GameTitle = presentation;

                // If the Selected Item is Quandary then IsQuandaryGameOn becomes true
                if (presentation == "Quandary")
                    presentationSettings.GameSettings.IsQuandaryGameOn = true;
                else
                    presentationSettings.GameSettings.IsQuandaryGameOn = false;
            }
        }

        /// <summary>
        /// No backing field: the value lives only in the check box, so a value set before the form
        /// is shown is what the user sees and edits.
        /// </summary>
        public bool ShowCounter
        {
            set { checkBoxShowCounter.Checked = value; }
            get { return checkBoxShowCounter.Checked; }
        }

        public bool ShowGrid
        {
            set { checkBoxShowGrid.Checked = value; }
            get { return checkBoxShowGrid.Checked; }
        }

        public bool ShowTools
        {
            set { checkBoxShowTools.Checked = value; }
            get { return checkBoxShowTools.Checked; }
        }

        /// <summary>
        /// SetPresentationSettings calls the timer handler, which forces this box on for any timer
        /// mode other than Disabled. A value set before that call can therefore be overwritten with
        /// true. A false set afterwards leaves a locked box unchecked until the timer combo
        /// changes.
        /// </summary>
        public bool ShowTimer
        {
            set { checkBoxShowTimer.Checked = value; }
            get { return checkBoxShowTimer.Checked; }
        }

        /// <summary>
        /// Returns the same object that ApplySettings writes into, so after OK it holds the edited
        /// values.
        /// </summary>
        public IPresentationSettings2 PresentationSettings
        {
            get { return presentationSettings; }
        }

        /// <summary>
        /// Cancel only sets DialogResult, so settings are written back only on OK. The Show* values
        /// are not written by ApplySettings, so the caller has to read them from the properties.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Values are written before Close. The button's designer DialogResult of OK is what
            // ShowDialog returns.
            ApplySettings();
            Close();
        }

        /// <summary>
        /// Repaints the tab page and the whole form once the timer drop-down list closes.
        /// </summary>
        private void comboBoxTimer_DropDownClosed(object sender, EventArgs e)
        {
            tabPage1.Invalidate();
            this.Invalidate();
        }

        /// <summary>
        /// Besides user changes, this is called directly from SetPresentationSettings with a null
        /// EventArgs. The body reads neither argument.
        /// </summary>
        private void comboBoxTimer_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any timer mode other than Disabled forces Show Timer on and locks it. Going back to
            // Disabled unlocks the box but leaves it checked.
            if (comboBoxTimer.SelectedIndex > 0)
            {
                checkBoxShowTimer.Checked = true;
                checkBoxShowTimer.Enabled = false;
            }
            else
                checkBoxShowTimer.Enabled = true;
        }

        /// <summary>
        /// Disposes the designer container when there is one, then lets the base form release the
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.checkBoxShowTimer = new System.Windows.Forms.CheckBox();
            this.textBoxTimer = new System.Windows.Forms.TextBox();
            this.labelSeconds = new System.Windows.Forms.Label();
            this.comboBoxTimer = new System.Windows.Forms.ComboBox();
            this.checkBoxShowCorrectAnswer = new System.Windows.Forms.CheckBox();
            this.checkBoxShowTools = new System.Windows.Forms.CheckBox();
            this.checkBoxShowGrid = new System.Windows.Forms.CheckBox();
            this.checkBoxShowCounter = new System.Windows.Forms.CheckBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.labelParticipantList = new System.Windows.Forms.Label();
            this.comboBoxPresentationType = new System.Windows.Forms.ComboBox();
            this.labelPresentationType = new System.Windows.Forms.Label();
            this.checkBoxAllowChangedAnswers = new System.Windows.Forms.CheckBox();
            this.checkBoxFeedback = new System.Windows.Forms.CheckBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.labelCollaborationURL = new System.Windows.Forms.Label();
            this.labelSessionKey = new System.Windows.Forms.Label();
            this.labelMinutes = new System.Windows.Forms.Label();
            this.textBoxLoginTimeout = new System.Windows.Forms.TextBox();
            this.checkBoxDenyTimeout = new System.Windows.Forms.CheckBox();
            this.checkBoxShowLoginScreen = new System.Windows.Forms.CheckBox();
            this.checkBoxAddAndAllow = new System.Windows.Forms.CheckBox();
            this.checkBoxRequireLogin = new System.Windows.Forms.CheckBox();
            this.labelHostMode = new System.Windows.Forms.Label();
            this.labelSessionID = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(392, 194);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPage1.Controls.Add(this.checkBoxShowTimer);
            this.tabPage1.Controls.Add(this.textBoxTimer);
            this.tabPage1.Controls.Add(this.labelSeconds);
            this.tabPage1.Controls.Add(this.comboBoxTimer);
            this.tabPage1.Controls.Add(this.checkBoxShowCorrectAnswer);
            this.tabPage1.Controls.Add(this.checkBoxShowTools);
            this.tabPage1.Controls.Add(this.checkBoxShowGrid);
            this.tabPage1.Controls.Add(this.checkBoxShowCounter);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(384, 168);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Display";
            // 
            // checkBoxShowTimer
            // 
            this.checkBoxShowTimer.AutoSize = true;
            this.checkBoxShowTimer.Location = new System.Drawing.Point(36, 105);
            this.checkBoxShowTimer.Name = "checkBoxShowTimer";
            this.checkBoxShowTimer.Size = new System.Drawing.Size(82, 17);
            this.checkBoxShowTimer.TabIndex = 7;
            this.checkBoxShowTimer.Text = "Show Timer";
            this.checkBoxShowTimer.UseVisualStyleBackColor = true;
            // 
            // textBoxTimer
            // 
            this.textBoxTimer.Location = new System.Drawing.Point(179, 128);
            this.textBoxTimer.Name = "textBoxTimer";
            this.textBoxTimer.Size = new System.Drawing.Size(57, 20);
            this.textBoxTimer.TabIndex = 6;
            // 
            // labelSeconds
            // 
            this.labelSeconds.AutoSize = true;
            this.labelSeconds.Location = new System.Drawing.Point(242, 135);
            this.labelSeconds.Name = "labelSeconds";
            this.labelSeconds.Size = new System.Drawing.Size(49, 13);
            this.labelSeconds.TabIndex = 5;
            this.labelSeconds.Text = "Seconds";
            // 
            // comboBoxTimer
            // 
            this.comboBoxTimer.FormattingEnabled = true;
            this.comboBoxTimer.Location = new System.Drawing.Point(36, 128);
            this.comboBoxTimer.Name = "comboBoxTimer";
            this.comboBoxTimer.Size = new System.Drawing.Size(121, 21);
            this.comboBoxTimer.TabIndex = 4;
            this.comboBoxTimer.SelectedIndexChanged += new System.EventHandler(this.comboBoxTimer_SelectedIndexChanged);
            this.comboBoxTimer.DropDownClosed += new System.EventHandler(this.comboBoxTimer_DropDownClosed);
            // 
            // checkBoxShowCorrectAnswer
            // 
            this.checkBoxShowCorrectAnswer.AutoSize = true;
            this.checkBoxShowCorrectAnswer.Location = new System.Drawing.Point(36, 82);
            this.checkBoxShowCorrectAnswer.Name = "checkBoxShowCorrectAnswer";
            this.checkBoxShowCorrectAnswer.Size = new System.Drawing.Size(171, 17);
            this.checkBoxShowCorrectAnswer.TabIndex = 3;
            this.checkBoxShowCorrectAnswer.Text = "Show Correct Answer on Chart";
            this.checkBoxShowCorrectAnswer.UseVisualStyleBackColor = true;
            // 
            // checkBoxShowTools
            // 
            this.checkBoxShowTools.AutoSize = true;
            this.checkBoxShowTools.Location = new System.Drawing.Point(36, 59);
            this.checkBoxShowTools.Name = "checkBoxShowTools";
            this.checkBoxShowTools.Size = new System.Drawing.Size(128, 17);
            this.checkBoxShowTools.TabIndex = 2;
            this.checkBoxShowTools.Text = "Show Lorvator Tools";
            this.checkBoxShowTools.UseVisualStyleBackColor = true;
            // 
            // checkBoxShowGrid
            // 
            this.checkBoxShowGrid.AutoSize = true;
            this.checkBoxShowGrid.Location = new System.Drawing.Point(36, 36);
            this.checkBoxShowGrid.Name = "checkBoxShowGrid";
            this.checkBoxShowGrid.Size = new System.Drawing.Size(113, 17);
            this.checkBoxShowGrid.TabIndex = 1;
            this.checkBoxShowGrid.Text = "Show Answer Grid";
            this.checkBoxShowGrid.UseVisualStyleBackColor = true;
            // 
            // checkBoxShowCounter
            // 
            this.checkBoxShowCounter.AutoSize = true;
            this.checkBoxShowCounter.Location = new System.Drawing.Point(36, 13);
            this.checkBoxShowCounter.Name = "checkBoxShowCounter";
            this.checkBoxShowCounter.Size = new System.Drawing.Size(146, 17);
            this.checkBoxShowCounter.TabIndex = 0;
            this.checkBoxShowCounter.Text = "Show Participant Counter";
            this.checkBoxShowCounter.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPage2.Controls.Add(this.labelParticipantList);
            this.tabPage2.Controls.Add(this.comboBoxPresentationType);
            this.tabPage2.Controls.Add(this.labelPresentationType);
            this.tabPage2.Controls.Add(this.checkBoxAllowChangedAnswers);
            this.tabPage2.Controls.Add(this.checkBoxFeedback);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(326, 168);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "General";
            // 
            // labelParticipantList
            // 
            this.labelParticipantList.AutoSize = true;
            this.labelParticipantList.Location = new System.Drawing.Point(17, 3);
            this.labelParticipantList.Name = "labelParticipantList";
            this.labelParticipantList.Size = new System.Drawing.Size(79, 13);
            this.labelParticipantList.TabIndex = 4;
            this.labelParticipantList.Text = "Participant List:";
            // 
            // comboBoxPresentationType
            // 
            this.comboBoxPresentationType.FormattingEnabled = true;
            this.comboBoxPresentationType.Location = new System.Drawing.Point(36, 65);
            this.comboBoxPresentationType.Name = "comboBoxPresentationType";
            this.comboBoxPresentationType.Size = new System.Drawing.Size(204, 21);
            this.comboBoxPresentationType.TabIndex = 3;
            // 
            // labelPresentationType
            // 
            this.labelPresentationType.AutoSize = true;
            this.labelPresentationType.Location = new System.Drawing.Point(17, 48);
            this.labelPresentationType.Name = "labelPresentationType";
            this.labelPresentationType.Size = new System.Drawing.Size(96, 13);
            this.labelPresentationType.TabIndex = 2;
            this.labelPresentationType.Text = "Presentation Type:";
            // 
            // checkBoxAllowChangedAnswers
            // 
            this.checkBoxAllowChangedAnswers.AutoSize = true;
            this.checkBoxAllowChangedAnswers.Enabled = false;
            this.checkBoxAllowChangedAnswers.Location = new System.Drawing.Point(36, 131);
            this.checkBoxAllowChangedAnswers.Name = "checkBoxAllowChangedAnswers";
            this.checkBoxAllowChangedAnswers.Size = new System.Drawing.Size(204, 17);
            this.checkBoxAllowChangedAnswers.TabIndex = 1;
            this.checkBoxAllowChangedAnswers.Text = "Allow participants to change answers.";
            this.checkBoxAllowChangedAnswers.UseVisualStyleBackColor = true;
            // 
            // checkBoxFeedback
            // 
            this.checkBoxFeedback.AutoSize = true;
            this.checkBoxFeedback.Location = new System.Drawing.Point(36, 107);
            this.checkBoxFeedback.Name = "checkBoxFeedback";
            this.checkBoxFeedback.Size = new System.Drawing.Size(159, 17);
            this.checkBoxFeedback.TabIndex = 0;
            this.checkBoxFeedback.Text = "Send right/wrong Feedback";
            this.checkBoxFeedback.UseVisualStyleBackColor = true;
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPage3.Controls.Add(this.labelCollaborationURL);
            this.tabPage3.Controls.Add(this.labelSessionKey);
            this.tabPage3.Controls.Add(this.labelMinutes);
            this.tabPage3.Controls.Add(this.textBoxLoginTimeout);
            this.tabPage3.Controls.Add(this.checkBoxDenyTimeout);
            this.tabPage3.Controls.Add(this.checkBoxShowLoginScreen);
            this.tabPage3.Controls.Add(this.checkBoxAddAndAllow);
            this.tabPage3.Controls.Add(this.checkBoxRequireLogin);
            this.tabPage3.Controls.Add(this.labelHostMode);
            this.tabPage3.Controls.Add(this.labelSessionID);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(326, 168);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Login";
            // 
            // labelCollaborationURL
            // 
            this.labelCollaborationURL.AutoSize = true;
            this.labelCollaborationURL.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCollaborationURL.Location = new System.Drawing.Point(15, 35);
            this.labelCollaborationURL.Name = "labelCollaborationURL";
            this.labelCollaborationURL.Size = new System.Drawing.Size(174, 13);
            this.labelCollaborationURL.TabIndex = 9;
            this.labelCollaborationURL.Text = "URL: http://192.168.100.100:8080";
            // 
            // labelSessionKey
            // 
            this.labelSessionKey.AutoSize = true;
            this.labelSessionKey.Location = new System.Drawing.Point(161, 18);
            this.labelSessionKey.Name = "labelSessionKey";
            this.labelSessionKey.Size = new System.Drawing.Size(118, 13);
            this.labelSessionKey.TabIndex = 8;
            this.labelSessionKey.Text = "QVR Session: 1234563";
            this.labelSessionKey.Visible = false;
            // 
            // labelMinutes
            // 
            this.labelMinutes.AutoSize = true;
            this.labelMinutes.Location = new System.Drawing.Point(208, 154);
            this.labelMinutes.Name = "labelMinutes";
            this.labelMinutes.Size = new System.Drawing.Size(46, 13);
            this.labelMinutes.TabIndex = 7;
            this.labelMinutes.Text = "minutes.";
            // 
            // textBoxLoginTimeout
            // 
            this.textBoxLoginTimeout.Location = new System.Drawing.Point(131, 148);
            this.textBoxLoginTimeout.Name = "textBoxLoginTimeout";
            this.textBoxLoginTimeout.Size = new System.Drawing.Size(70, 20);
            this.textBoxLoginTimeout.TabIndex = 6;
            // 
            // checkBoxDenyTimeout
            // 
            this.checkBoxDenyTimeout.AutoSize = true;
            this.checkBoxDenyTimeout.Location = new System.Drawing.Point(18, 148);
            this.checkBoxDenyTimeout.Name = "checkBoxDenyTimeout";
            this.checkBoxDenyTimeout.Size = new System.Drawing.Size(107, 17);
            this.checkBoxDenyTimeout.TabIndex = 5;
            this.checkBoxDenyTimeout.Text = "Deny Log-in after";
            this.checkBoxDenyTimeout.UseVisualStyleBackColor = true;
            // 
            // checkBoxShowLoginScreen
            // 
            this.checkBoxShowLoginScreen.AutoSize = true;
            this.checkBoxShowLoginScreen.Location = new System.Drawing.Point(18, 124);
            this.checkBoxShowLoginScreen.Name = "checkBoxShowLoginScreen";
            this.checkBoxShowLoginScreen.Size = new System.Drawing.Size(122, 17);
            this.checkBoxShowLoginScreen.TabIndex = 4;
            this.checkBoxShowLoginScreen.Text = "Show Log-in Screen";
            this.checkBoxShowLoginScreen.UseVisualStyleBackColor = true;
            // 
            // checkBoxAddAndAllow
            // 
            this.checkBoxAddAndAllow.AutoSize = true;
            this.checkBoxAddAndAllow.Location = new System.Drawing.Point(18, 100);
            this.checkBoxAddAndAllow.Name = "checkBoxAddAndAllow";
            this.checkBoxAddAndAllow.Size = new System.Drawing.Size(170, 17);
            this.checkBoxAddAndAllow.TabIndex = 3;
            this.checkBoxAddAndAllow.Text = "Allow unregistered Participants";
            this.checkBoxAddAndAllow.UseVisualStyleBackColor = true;
            // 
            // checkBoxRequireLogin
            // 
            this.checkBoxRequireLogin.AutoSize = true;
            this.checkBoxRequireLogin.Enabled = false;
            this.checkBoxRequireLogin.Location = new System.Drawing.Point(18, 76);
            this.checkBoxRequireLogin.Name = "checkBoxRequireLogin";
            this.checkBoxRequireLogin.Size = new System.Drawing.Size(148, 17);
            this.checkBoxRequireLogin.TabIndex = 2;
            this.checkBoxRequireLogin.Text = "Require Log-in by User-ID";
            this.checkBoxRequireLogin.UseVisualStyleBackColor = true;
            // 
            // labelHostMode
            // 
            this.labelHostMode.AutoSize = true;
            this.labelHostMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHostMode.Location = new System.Drawing.Point(15, 52);
            this.labelHostMode.Name = "labelHostMode";
            this.labelHostMode.Size = new System.Drawing.Size(127, 13);
            this.labelHostMode.TabIndex = 1;
            this.labelHostMode.Text = "Host Mode: Fixed to Host";
            // 
            // labelSessionID
            // 
            this.labelSessionID.AutoSize = true;
            this.labelSessionID.Location = new System.Drawing.Point(15, 18);
            this.labelSessionID.Name = "labelSessionID";
            this.labelSessionID.Size = new System.Drawing.Size(112, 13);
            this.labelSessionID.TabIndex = 0;
            this.labelSessionID.Text = "Session ID: 12345678";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(158, 215);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(240, 215);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // LorvatorToolbarSettings
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.BackColor2 = System.Drawing.Color.Gray;
            this.BorderColor = System.Drawing.Color.Black;
            this.BorderWidth = 0;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(416, 250);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.tabControl1);
            this.Curvature = 10;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.GradientMode = Lorvator.ActionPoint.Controls.LinearGradientMode.Vertical;
            this.Name = "LorvatorToolbarSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "LorvatorToolbarSettings";
            this.TopMost = true;
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

    }
}

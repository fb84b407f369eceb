/*
 * Shows a modal dialog of checkboxes for advanced presentation options and exposes each box as a
 * Boolean property. A caller constructs it, which reloads saved settings and builds the controls.
 * It then calls Translate with a language reader, pushes current values through the properties,
 * shows the dialog and reads the properties back. The Enabled-style members clear a box when they
 * disable it, so they have to run before the matching value setters. Only the UseAPO box is tied
 * to Settings.Default; every other value lives in the controls alone.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Lorvator.Languages;
using Lorvator.ActionPoint.Properties;
namespace Lorvator.ActionPoint.Forms
{
    /// <summary>
    /// Modal options dialog. OK and Cancel only set DialogResult; the caller reads the properties
    /// afterwards and applies them or not. The UseAPO binding is the exception, since it writes to
    /// Settings.Default as soon as the box changes, even if the dialog is then cancelled.
    /// </summary>
    public class PresentationSetupAdvanced : Form
    {
        #region Public Methods and Constructors

        /// <summary>
        /// Settings.Default.Reload refreshes every setting, not just UseAPO, so any unsaved
        /// in-memory change to another setting is also discarded when this dialog is built.
        /// </summary>
        public PresentationSetupAdvanced()
        {
            // Reload runs before InitializeComponent because the designer code reads
            // Settings.Default.UseAPO and binds checkBoxUseAPO to it. Reloading first makes the
            // box start from the saved value, not from unsaved in-memory changes.
            Properties.Settings.Default.Reload();

            // Every property and Translate dereferences the control fields created here, so none
            // of them can be used until the constructor has returned.
            InitializeComponent();
        }

        /// <summary>
        /// Call after construction. It overwrites the designer's English texts, and the reader is
        /// kept in csvLang. ID 21 serves as both the window title and the group caption.
        /// </summary>
        public void Translate(ReadCsv pcsvLang)
        {
            csvLang = pcsvLang;

            // A null pcsvLang throws NullReferenceException at this first lookup, after csvLang
            // has been assigned but before any text has changed.
            Text = csvLang.GetStringID(21); //Advanced...
            buttonOK.Text = csvLang.GetStringID(155); //OK
            groupBox2.Text = csvLang.GetStringID(21); //Advanced...
            checkBoxAllowSkippedQuestions.Text = csvLang.GetStringID(299); //Allow Participants to skip questions in self-paced mode
            checkBoxAllowBack.Text = csvLang.GetStringID(300); //Allow Instructor to go back to a previous slide
            checkBoxResetComPort.Text = csvLang.GetStringID(301); //Reset com-port when starting presentation 
            checkBoxConfirmUserID.Text = csvLang.GetStringID(302); //Ask for confirmation when user ID is not in list
            checkBoxUseAPO.Text = csvLang.GetStringID(303); //Login to ActionPoint.Online to retrieve class lists
            groupBoxHardware.Text = csvLang.GetStringID(304); //Hardware

            // IDs 305 to 312 go in order to the eight hardware-group boxes, and the comment after
            // each call names the English text.
            checkBoxNoSendRequired.Text = csvLang.GetStringID(305);
            //Do not require 'Send' on single key answers
            checkBoxLoginUserID.Text = csvLang.GetStringID(306);
            //Disable 'Change UserID' menu during Login
            checkBoxLoginSessionID.Text = csvLang.GetStringID(307);
            //Disable 'Change SessionID' menu during Login
            checkBoxSessionUserID.Text = csvLang.GetStringID(308);
            //Disable 'Change UserID' menu during active Session
            checkBoxSessionSessionID.Text = csvLang.GetStringID(309);
            //Disable 'Change SessionID' menu during active Session
            checkBoxShowPercentage.Text = csvLang.GetStringID(310);
            //Show score on Remote in SelfPaced Mode
            checkBoxQ2KeyFeedback.Text = csvLang.GetStringID(311);
            //Do not show what key was pressed on Q2's
            checkBoxTurnOffRemotes.Text = csvLang.GetStringID(312);
            // Turn off remotes on presentation end

            buttonCancel.Text = csvLang.GetStringID(51); //Cancel
        }

        /// <summary>
        /// Disabling also clears the check. Enabling again does not restore it, so set
        /// ConfirmUserID after this call.
        /// </summary>
        public void SetConfirmUserID(Boolean value)
        {
            checkBoxConfirmUserID.Enabled = value;
            // Example: with the box checked, SetConfirmUserID(false) followed by
            // SetConfirmUserID(true) leaves it enabled but unchecked, and ConfirmUserID then reads
            // false.
            if (!checkBoxConfirmUserID.Enabled)
                checkBoxConfirmUserID.Checked = false;
        }
        #endregion Public Methods and Constructors

        #region Public Properties

        public Boolean AllowPreviousSlideEnabled
        {
            // Reports Enabled, not Checked. The designer leaves the box enabled, so this reads
            // true until it is set to false.
            get { return checkBoxAllowBack.Enabled; }
            // Disabling clears Checked, so set AllowPreviousSlide after this property. Otherwise
            // the value is lost.
            set
            {
                checkBoxAllowBack.Enabled = value;
                // Once disabled, the box cannot be clicked, so it stays unchecked unless
                // AllowPreviousSlide is set in code.
                if (!checkBoxAllowBack.Enabled)
                    checkBoxAllowBack.Checked = false;
            }
        }

        /// <summary>
        /// The designer starts this box checked, so it reads true unless the caller sets it. The
        /// form object keeps its controls after ShowDialog returns, so these getters still work
        /// then.
        /// </summary>
        public Boolean AllowSkippedQuestions
        {
            get { return checkBoxAllowSkippedQuestions.Checked; }
            set { checkBoxAllowSkippedQuestions.Checked = value; }
        }

        /// <summary>
        /// Returns Checked even while the box is disabled.
        /// </summary>
        public Boolean AllowPreviousSlide
        {
            get { return checkBoxAllowBack.Checked; }
            set { checkBoxAllowBack.Checked = value; }
        }

        /// <summary>
        /// The designer starts this box unchecked, and Translate does not give it a translated
        /// text.
        /// </summary>
        public Boolean UseAudio
        {
            get { return checkBoxAudio.Checked; }
            set { checkBoxAudio.Checked = value; }
        }

        /// <summary>
        /// The designer starts this box checked.
        /// </summary>
        public Boolean ResetCOMPort
        {
            get { return checkBoxResetComPort.Checked; }
            set { checkBoxResetComPort.Checked = value; }
        }

        /// <summary>
        /// The designer starts this box and the four Disable boxes below unchecked.
        /// </summary>
        public Boolean SendNotRequired
        {
            get { return checkBoxNoSendRequired.Checked; }
            set { checkBoxNoSendRequired.Checked = value; }
        }

        public Boolean DisableLoginUserIDMenu
        {
            get { return checkBoxLoginUserID.Checked; }
            set { checkBoxLoginUserID.Checked = value; }
        }

        public Boolean DisableSessionUserIDMenu
        {
            get { return checkBoxSessionUserID.Checked; }
            set { checkBoxSessionUserID.Checked = value; }
        }

        public Boolean DisableLoginSessionMenu
        {
            get { return checkBoxLoginSessionID.Checked; }
            set { checkBoxLoginSessionID.Checked = value; }
        }

        public Boolean DisableSessionSessionMenu
        {
            get { return checkBoxSessionSessionID.Checked; }
            set { checkBoxSessionSessionID.Checked = value; }
        }

        /// <summary>
        /// When the box is disabled, the getter reports false whatever Checked holds. The setter
        /// still writes Checked, so a true set while disabled is kept but hidden until
        /// SetConfirmUserID(true).
        /// </summary>
        public Boolean ConfirmUserID
        {
            get
            {
                // Example: Checked true with Enabled false reads false. Calling
                // SetConfirmUserID(true) alone does not bring it back, because disabling already
                // cleared Checked.
                if (checkBoxConfirmUserID.Enabled)
                    return checkBoxConfirmUserID.Checked;
                else
                    return false;
            }
            // Writes Checked without checking Enabled, so call this after SetConfirmUserID if the
            // value should survive.
            set { checkBoxConfirmUserID.Checked = value; }
        }

        /// <summary>
        /// Because of the OnPropertyChanged binding, setting this also updates
        /// Settings.Default.UseAPO in memory. Nothing here saves it to disk.
        /// </summary>
        public Boolean UseAPO
        {
            get { return checkBoxUseAPO.Checked; }
            // The designer sets this box to Visible false, so a user cannot click it. Its value
            // comes from the settings binding or from this setter.
            set { checkBoxUseAPO.Checked = value; }
        }

        /// <summary>
        /// The designer starts this box checked.
        /// </summary>
        public Boolean ShowPercentOnRemote
        {
            get { return checkBoxShowPercentage.Checked; }
            set { checkBoxShowPercentage.Checked = value; }
        }

        /// <summary>
        /// The designer starts this box unchecked.
        /// </summary>
        public Boolean DisableQ2KeyFeedback
        {
            get { return checkBoxQ2KeyFeedback.Checked; }
            set { checkBoxQ2KeyFeedback.Checked = value; }
        }

        /// <summary>
        /// The designer starts this box checked.
        /// </summary>
        public Boolean TurnOffRemotes
        {
            get { return checkBoxTurnOffRemotes.Checked; }
            set { checkBoxTurnOffRemotes.Checked = value; }
        }
        #endregion Public Properties

        #region Private Methods
        /// <summary>
        /// The designer wires this empty handler to Load. Deleting it without deleting that hookup
        /// in InitializeComponent stops the class compiling.
        /// </summary>
        private void PresentationSetupAdvanced_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Wired to the hardware group's Enter event, and it does nothing. It is bound to
        /// InitializeComponent in the same way as the Load handler.
        /// </summary>
        private void groupBoxHardware_Enter(object sender, EventArgs e)
        {
        }
        #endregion

        #region Private Fields
        /// <summary>
        /// Stays null until Translate runs.
        /// </summary>
        Lorvator.Languages.ReadCsv csvLang = null;
        private CheckBox checkBoxAllowBack;
        private CheckBox checkBoxSessionSessionID;
        private CheckBox checkBoxSessionUserID;
        private CheckBox checkBoxLoginSessionID;
        private CheckBox checkBoxLoginUserID;
        private CheckBox checkBoxNoSendRequired;
        private CheckBox checkBoxResetComPort;
        private CheckBox checkBoxConfirmUserID;
        private CheckBox checkBoxAllowSkippedQuestions;
        private Button buttonOK;
        private Button buttonCancel;
        private GroupBox groupBoxHardware;
        private GroupBox groupBox2;
        private CheckBox checkBoxUseAPO;
        private CheckBox checkBoxShowPercentage;
        private CheckBox checkBoxQ2KeyFeedback;
        private System.Windows.Forms.CheckBox checkBoxTurnOffRemotes;
        private System.Windows.Forms.CheckBox checkBoxAudio;
        /// <summary>
        /// InitializeComponent never assigns this field, so it stays null and Dispose skips its
        /// branch.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion


        /// <summary>
        /// Wired to CheckedChanged on the confirm box, so it also fires when SetConfirmUserID or
        /// ConfirmUserID changes Checked, but it does nothing.
        /// </summary>
        private void checkBoxConfirmUserID_CheckedChanged(Object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds only designer-created non-control components. Child controls are
            // disposed by base.Dispose.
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
            this.checkBoxAllowBack = new System.Windows.Forms.CheckBox();
            this.checkBoxSessionSessionID = new System.Windows.Forms.CheckBox();
            this.checkBoxSessionUserID = new System.Windows.Forms.CheckBox();
            this.checkBoxLoginSessionID = new System.Windows.Forms.CheckBox();
            this.checkBoxLoginUserID = new System.Windows.Forms.CheckBox();
            this.checkBoxNoSendRequired = new System.Windows.Forms.CheckBox();
            this.checkBoxResetComPort = new System.Windows.Forms.CheckBox();
            this.checkBoxConfirmUserID = new System.Windows.Forms.CheckBox();
            this.checkBoxAllowSkippedQuestions = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxHardware = new System.Windows.Forms.GroupBox();
            this.checkBoxTurnOffRemotes = new System.Windows.Forms.CheckBox();
            this.checkBoxQ2KeyFeedback = new System.Windows.Forms.CheckBox();
            this.checkBoxShowPercentage = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkBoxAudio = new System.Windows.Forms.CheckBox();
            this.checkBoxUseAPO = new System.Windows.Forms.CheckBox();
            this.groupBoxHardware.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxAllowBack
            // 
            this.checkBoxAllowBack.AutoSize = true;
            this.checkBoxAllowBack.Checked = true;
            this.checkBoxAllowBack.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAllowBack.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxAllowBack.Location = new System.Drawing.Point(6, 17);
            this.checkBoxAllowBack.Name = "checkBoxAllowBack";
            this.checkBoxAllowBack.Size = new System.Drawing.Size(240, 17);
            this.checkBoxAllowBack.TabIndex = 11;
            this.checkBoxAllowBack.Text = "Allow Instructor to go back to a previous slide";
            this.checkBoxAllowBack.UseVisualStyleBackColor = true;
            // 
            // checkBoxSessionSessionID
            // 
            this.checkBoxSessionSessionID.AutoSize = true;
            this.checkBoxSessionSessionID.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxSessionSessionID.Location = new System.Drawing.Point(15, 96);
            this.checkBoxSessionSessionID.Name = "checkBoxSessionSessionID";
            this.checkBoxSessionSessionID.Size = new System.Drawing.Size(289, 17);
            this.checkBoxSessionSessionID.TabIndex = 17;
            this.checkBoxSessionSessionID.Text = "Disable \'Change SessionID\' menu during active Session";
            this.checkBoxSessionSessionID.UseVisualStyleBackColor = true;
            // 
            // checkBoxSessionUserID
            // 
            this.checkBoxSessionUserID.AutoSize = true;
            this.checkBoxSessionUserID.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxSessionUserID.Location = new System.Drawing.Point(15, 77);
            this.checkBoxSessionUserID.Name = "checkBoxSessionUserID";
            this.checkBoxSessionUserID.Size = new System.Drawing.Size(274, 17);
            this.checkBoxSessionUserID.TabIndex = 16;
            this.checkBoxSessionUserID.Text = "Disable \'Change UserID\' menu during active Session";
            this.checkBoxSessionUserID.UseVisualStyleBackColor = true;
            // 
            // checkBoxLoginSessionID
            // 
            this.checkBoxLoginSessionID.AutoSize = true;
            this.checkBoxLoginSessionID.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxLoginSessionID.Location = new System.Drawing.Point(15, 58);
            this.checkBoxLoginSessionID.Name = "checkBoxLoginSessionID";
            this.checkBoxLoginSessionID.Size = new System.Drawing.Size(246, 17);
            this.checkBoxLoginSessionID.TabIndex = 15;
            this.checkBoxLoginSessionID.Text = "Disable \'Change SessionID\' menu during Login";
            this.checkBoxLoginSessionID.UseVisualStyleBackColor = true;
            // 
            // checkBoxLoginUserID
            // 
            this.checkBoxLoginUserID.AutoSize = true;
            this.checkBoxLoginUserID.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxLoginUserID.Location = new System.Drawing.Point(15, 39);
            this.checkBoxLoginUserID.Name = "checkBoxLoginUserID";
            this.checkBoxLoginUserID.Size = new System.Drawing.Size(231, 17);
            this.checkBoxLoginUserID.TabIndex = 14;
            this.checkBoxLoginUserID.Text = "Disable \'Change UserID\' menu during Login";
            this.checkBoxLoginUserID.UseVisualStyleBackColor = true;
            // 
            // checkBoxNoSendRequired
            // 
            this.checkBoxNoSendRequired.AutoSize = true;
            this.checkBoxNoSendRequired.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxNoSendRequired.Location = new System.Drawing.Point(15, 20);
            this.checkBoxNoSendRequired.Name = "checkBoxNoSendRequired";
            this.checkBoxNoSendRequired.Size = new System.Drawing.Size(225, 17);
            this.checkBoxNoSendRequired.TabIndex = 13;
            this.checkBoxNoSendRequired.Text = "Don\'t require \'Send\' on single key answers";
            this.checkBoxNoSendRequired.UseVisualStyleBackColor = true;
            // 
            // checkBoxResetComPort
            // 
            this.checkBoxResetComPort.AutoSize = true;
            this.checkBoxResetComPort.Checked = true;
            this.checkBoxResetComPort.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxResetComPort.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxResetComPort.Location = new System.Drawing.Point(6, 34);
            this.checkBoxResetComPort.Name = "checkBoxResetComPort";
            this.checkBoxResetComPort.Size = new System.Drawing.Size(233, 17);
            this.checkBoxResetComPort.TabIndex = 18;
            this.checkBoxResetComPort.Text = "Reset Com-Port When Starting Presentation";
            this.checkBoxResetComPort.UseVisualStyleBackColor = true;
            // 
            // checkBoxConfirmUserID
            // 
            this.checkBoxConfirmUserID.AutoSize = true;
            this.checkBoxConfirmUserID.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxConfirmUserID.Location = new System.Drawing.Point(6, 51);
            this.checkBoxConfirmUserID.Name = "checkBoxConfirmUserID";
            this.checkBoxConfirmUserID.Size = new System.Drawing.Size(250, 17);
            this.checkBoxConfirmUserID.TabIndex = 19;
            this.checkBoxConfirmUserID.Text = "Ask for confirmation of User ID when not on list.";
            this.checkBoxConfirmUserID.UseVisualStyleBackColor = true;
            this.checkBoxConfirmUserID.CheckedChanged += new System.EventHandler(this.checkBoxConfirmUserID_CheckedChanged);
            // 
            // checkBoxAllowSkippedQuestions
            // 
            this.checkBoxAllowSkippedQuestions.AutoSize = true;
            this.checkBoxAllowSkippedQuestions.Checked = true;
            this.checkBoxAllowSkippedQuestions.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAllowSkippedQuestions.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxAllowSkippedQuestions.Location = new System.Drawing.Point(15, 176);
            this.checkBoxAllowSkippedQuestions.Name = "checkBoxAllowSkippedQuestions";
            this.checkBoxAllowSkippedQuestions.Size = new System.Drawing.Size(290, 17);
            this.checkBoxAllowSkippedQuestions.TabIndex = 21;
            this.checkBoxAllowSkippedQuestions.Text = "Allow participants to Skip Questions in Self-Paced Mode";
            this.checkBoxAllowSkippedQuestions.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(347, 319);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 22;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(428, 319);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 23;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // groupBoxHardware
            // 
            this.groupBoxHardware.BackColor = System.Drawing.Color.WhiteSmoke;
            this.groupBoxHardware.Controls.Add(this.checkBoxTurnOffRemotes);
            this.groupBoxHardware.Controls.Add(this.checkBoxQ2KeyFeedback);
            this.groupBoxHardware.Controls.Add(this.checkBoxShowPercentage);
            this.groupBoxHardware.Controls.Add(this.checkBoxNoSendRequired);
            this.groupBoxHardware.Controls.Add(this.checkBoxLoginUserID);
            this.groupBoxHardware.Controls.Add(this.checkBoxAllowSkippedQuestions);
            this.groupBoxHardware.Controls.Add(this.checkBoxLoginSessionID);
            this.groupBoxHardware.Controls.Add(this.checkBoxSessionUserID);
            this.groupBoxHardware.Controls.Add(this.checkBoxSessionSessionID);
            this.groupBoxHardware.Location = new System.Drawing.Point(12, 114);
            this.groupBoxHardware.Name = "groupBoxHardware";
            this.groupBoxHardware.Size = new System.Drawing.Size(491, 199);
            this.groupBoxHardware.TabIndex = 24;
            this.groupBoxHardware.TabStop = false;
            this.groupBoxHardware.Text = "Advanced Hardware Settings";
            this.groupBoxHardware.Enter += new System.EventHandler(this.groupBoxHardware_Enter);
            // 
            // checkBoxTurnOffRemotes
            // 
            this.checkBoxTurnOffRemotes.AutoSize = true;
            this.checkBoxTurnOffRemotes.Checked = true;
            this.checkBoxTurnOffRemotes.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxTurnOffRemotes.Location = new System.Drawing.Point(15, 134);
            this.checkBoxTurnOffRemotes.Name = "checkBoxTurnOffRemotes";
            this.checkBoxTurnOffRemotes.Size = new System.Drawing.Size(200, 17);
            this.checkBoxTurnOffRemotes.TabIndex = 20;
            this.checkBoxTurnOffRemotes.Text = "Turn off remotes on presentation end";
            this.checkBoxTurnOffRemotes.UseVisualStyleBackColor = true;
            // 
            // checkBoxQ2KeyFeedback
            // 
            this.checkBoxQ2KeyFeedback.AutoSize = true;
            this.checkBoxQ2KeyFeedback.Location = new System.Drawing.Point(15, 115);
            this.checkBoxQ2KeyFeedback.Name = "checkBoxQ2KeyFeedback";
            this.checkBoxQ2KeyFeedback.Size = new System.Drawing.Size(233, 17);
            this.checkBoxQ2KeyFeedback.TabIndex = 19;
            this.checkBoxQ2KeyFeedback.Text = "Do not show what key was pressed on Q2\'s";
            this.checkBoxQ2KeyFeedback.UseVisualStyleBackColor = true;
            // 
            // checkBoxShowPercentage
            // 
            this.checkBoxShowPercentage.AutoSize = true;
            this.checkBoxShowPercentage.Checked = true;
            this.checkBoxShowPercentage.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowPercentage.Location = new System.Drawing.Point(15, 153);
            this.checkBoxShowPercentage.Name = "checkBoxShowPercentage";
            this.checkBoxShowPercentage.Size = new System.Drawing.Size(230, 17);
            this.checkBoxShowPercentage.TabIndex = 18;
            this.checkBoxShowPercentage.Text = "Show score on Remote in SelfPaced Mode";
            this.checkBoxShowPercentage.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.groupBox2.Controls.Add(this.checkBoxAudio);
            this.groupBox2.Controls.Add(this.checkBoxUseAPO);
            this.groupBox2.Controls.Add(this.checkBoxAllowBack);
            this.groupBox2.Controls.Add(this.checkBoxResetComPort);
            this.groupBox2.Controls.Add(this.checkBoxConfirmUserID);
            this.groupBox2.Location = new System.Drawing.Point(12, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(491, 96);
            this.groupBox2.TabIndex = 25;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Advanced Settings";
            // 
            // checkBoxAudio
            // 
            this.checkBoxAudio.AutoSize = true;
            this.checkBoxAudio.Location = new System.Drawing.Point(6, 69);
            this.checkBoxAudio.Name = "checkBoxAudio";
            this.checkBoxAudio.Size = new System.Drawing.Size(242, 17);
            this.checkBoxAudio.TabIndex = 23;
            this.checkBoxAudio.Text = "Use Audio Feedback when using Tablet Keys";
            this.checkBoxAudio.UseVisualStyleBackColor = true;
            // 
            // checkBoxUseAPO
            // 
            this.checkBoxUseAPO.AutoSize = true;
            this.checkBoxUseAPO.Checked = global::Lorvator.ActionPoint.Properties.Settings.Default.UseAPO;
            this.checkBoxUseAPO.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::Lorvator.ActionPoint.Properties.Settings.Default, "UseAPO", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBoxUseAPO.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxUseAPO.Location = new System.Drawing.Point(387, 51);
            this.checkBoxUseAPO.Name = "checkBoxUseAPO";
            this.checkBoxUseAPO.Size = new System.Drawing.Size(256, 17);
            this.checkBoxUseAPO.TabIndex = 22;
            this.checkBoxUseAPO.Text = "Login to ActionPoint Online to retrieve Class Lists";
            this.checkBoxUseAPO.UseVisualStyleBackColor = true;
            this.checkBoxUseAPO.Visible = false;
            // 
            // PresentationSetupAdvanced
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(515, 347);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBoxHardware);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "PresentationSetupAdvanced";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Advanced Presentation Settings";
            this.Load += new System.EventHandler(this.PresentationSetupAdvanced_Load);
            this.groupBoxHardware.ResumeLayout(false);
            this.groupBoxHardware.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }


        #endregion
    }
}

#region

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using static Lorvator.Languages.ReadCsv;

#endregion

namespace Lorvator.ActionPoint.Forms
{
    public partial class PresentationSetupAdvanced2 : Telerik.WinControls.UI.RadForm
    {
        private Telerik.WinControls.UI.RadGroupBox radGroupBox1;
        private Telerik.WinControls.UI.RadCheckBox radCheckBoxSkipQuestions;
 
        private Telerik.WinControls.UI.RadCheckBox radCheckBoxShowScore;
        private Telerik.WinControls.UI.RadCheckBox radCheckBoxTurnOffRemotes;
        private Telerik.WinControls.UI.RadCheckBox radCheckBoxNoShowQ2;
        private Telerik.WinControls.UI.RadCheckBox radCheckBoxNoSend;
        private Telerik.WinControls.UI.RadCheckBox radCheckBoxAudioFeedback;
        private Telerik.WinControls.UI.RadCheckBox radCheckBoxConfirmUserID;
        private Telerik.WinControls.UI.RadButton radButtonOK;
        private Telerik.WinControls.UI.RadButton radButtonCancel;
        private Telerik.WinControls.UI.RadCheckBox radCheckBoxQ4TimeOut;
        private Telerik.WinControls.UI.RadCheckBox radCheckBoxDisableSessionSession;
        private Telerik.WinControls.UI.RadCheckBox radCheckBoxDisableSessionLogin;
        private Telerik.WinControls.UI.RadCheckBox radCheckBoxForgetUserIDinRoaming;
        private Telerik.WinControls.UI.RadPanel radPanel1;


        private List<bool> settings = new List<bool>();

        private System.ComponentModel.IContainer components = null;

        public PresentationSetupAdvanced2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Snapshots or restores the checkbox state. With true it records nine values in a fixed
        /// order; with false it writes them back by index. Indices 0–8 must match in both branches,
        /// so a new setting has to be added at the same position in each.
        /// </summary>
        private void SaveSettings(bool bSave)
        {
            if (bSave)
            {
                // A new list replaces the old one, so each snapshot holds exactly nine entries and
                // never grows across repeated loads.
                settings =
                    new List<bool>();
                // Only these nine properties are captured. DisableLoginSessionMenu and
                // DisableSessionSessionMenu are not, so cancelling leaves those two as the user
                // left them.
                settings.Add(AllowSkippedQuestions);
                settings.Add(UseAudio);
                settings.Add(SendNotRequired);
                settings.Add(ConfirmUserID);
                settings.Add(ShowPercentOnRemote);
                settings.Add(DisableQ2KeyFeedback);
                settings.Add(TurnOffRemotes);
                settings.Add(LongerSleepTime);
                settings.Add(ForgetUserIDinRoaming);
            }
            else
            {
                // The restore happens only when a full snapshot exists. With null or fewer than
                // nine entries, nothing is written back and the current checkbox values stay.
                if (settings != null && settings.Count >= 9)
                {
                    // Each index is read in the same order it was added above, e.g. index 6 is
                    // TurnOffRemotes and index 8 is ForgetUserIDinRoaming.
                    AllowSkippedQuestions = settings[0];
                    UseAudio = settings[1];
                    SendNotRequired = settings[2];
                    ConfirmUserID = settings[3];
                    ShowPercentOnRemote = settings[4];
                    DisableQ2KeyFeedback = settings[5];
                    TurnOffRemotes = settings[6];
                    LongerSleepTime = settings[7];
                    ForgetUserIDinRoaming = settings[8];
                }
            }
        }

        /// <summary>
        /// The snapshot is taken on Load, after the caller has set properties on the form, so
        /// Cancel returns to the values the dialog opened with rather than the designer defaults.
        /// </summary>
        private void PresentationSetupAdvanced2_Load(object sender, System.EventArgs e)
        {
            Localize();
            // The snapshot is taken after Localize. Localize changes only captions, so it does not
            // affect the recorded values.
            SaveSettings(true);
        }

        /// <summary>
        /// Assigns translated captions to the title, buttons, group box and six of the checkboxes.
        /// It can be called again to refresh the captions without touching any checked state.
        /// </summary>
        public void Localize()
        {
            // The window title and the group box caption use the same string code.
            Text = SharedLocalizer.GetStringID(
                (int) Lorvator.Languages.Strings.Label.AdvancedSettings);
            radButtonOK.Text = SharedLocalizer[Lorvator.Languages.Strings.Action.Save];
            radButtonCancel.Text = SharedLocalizer[
                Lorvator.Languages.Strings.Action.Cancel];
            radGroupBox1.Text = SharedLocalizer.GetStringID(
                (int) Lorvator.Languages.Strings.Label.AdvancedSettings);
            radCheckBoxSkipQuestions.Text = SharedLocalizer.GetStringID(
                (int) Lorvator.Languages.Strings.Options.SkipQuestions);
            radCheckBoxConfirmUserID.Text = SharedLocalizer.GetStringID(
                (int) Lorvator.Languages.Strings.Options.ConfirmUserID);
            radCheckBoxNoSend.Text = SharedLocalizer.GetStringID(
                (int) Lorvator.Languages.Strings.AdvancedOptions.NoSendOnSingleKey);
            radCheckBoxShowScore.Text = SharedLocalizer.GetStringID(
                (int) Lorvator.Languages.Strings.AdvancedOptions.ShowScore);
            radCheckBoxNoShowQ2.Text = SharedLocalizer.GetStringID(
                (int) Lorvator.Languages.Strings.AdvancedOptions.Q2NoShow);
            radCheckBoxTurnOffRemotes.Text = SharedLocalizer.GetStringID(
                (int) Lorvator.Languages.Strings.AdvancedOptions.TurnOffRemotes);
        }

        #region Presentation Setup Advanced Properties

        /// <summary>
        ///   Gets and set the checbox value to allow teacher to skip a question
        /// </summary>
        public bool AllowSkippedQuestions
        {
            get { return radCheckBoxSkipQuestions.Checked; }
            set { radCheckBoxSkipQuestions.Checked = value; }
        }

        /// <summary>
        ///   Gets and sets whether to allow the teacher to be able to go back one question.
        ///   default it set to true - this is not controllable in the UI
        /// </summary>
        public bool AllowPreviousSlide
        {
            // This value is fixed. The getter always returns true, and the setter discards
            // whatever is assigned.
            get { return true; }
            set { }
        }

        /// <summary>
        ///   Gets and set whether to use the default sound for a correct/incorrect answer
        /// </summary>
        public bool UseAudio
        {
            get { return radCheckBoxAudioFeedback.Checked; }
            set { radCheckBoxAudioFeedback.Checked = value; }
        }

        /// <summary>
        ///   Gets and sets whether to reset the com port
        ///   default is true - this cannot be changed via the UI
        /// </summary>
        public bool ResetCOMPort
        {
            // This value is fixed. The getter always returns true, and the setter discards
            // whatever is assigned.
            get { return true; }
            set { }
        }

        /// <summary>
        ///   Gets and sets whether sending is not required
        /// </summary>
        public bool SendNotRequired
        {
            get { return radCheckBoxNoSend.Checked; }
            set { radCheckBoxNoSend.Checked = value; }
        }

        /// <summary>
        ///   Gets and sets whether the User ID login menu is disabled
        ///   always false - this cannot be changed via the UI
        /// </summary>
        public bool DisableLoginUserIDMenu
        {
            // This value is fixed. The getter always returns false, and the setter discards
            // whatever is assigned.
            get { return false; }
            set { }
        }

        /// <summary>
        ///   Gets and sets whether the User ID session menu is disabled
        ///   always false - this cannot be changed via the UI
        /// </summary>
        public bool DisableSessionUserIDMenu
        {
            // This value is fixed. The getter always returns false, and the setter discards
            // whatever is assigned.
            get { return false; }
            set { }
        }

        /// <summary>
        ///   Gets and sets whether the login session menu is disabled
        /// </summary>
        public bool DisableLoginSessionMenu
        {
            get { return radCheckBoxDisableSessionLogin.Checked; }
            set { radCheckBoxDisableSessionLogin.Checked = value; }
        }

        /// <summary>
        ///   Gets and sets whether the session menu is disabled
        /// </summary>
        public bool DisableSessionSessionMenu
        {
            get { return radCheckBoxDisableSessionSession.Checked; }
            set { radCheckBoxDisableSessionSession.Checked = value; }
        }

        /// <summary>
        ///   Gets and sets whether the User ID is confirmed by the system
        /// </summary>
        public bool ConfirmUserID
        {
            get { return radCheckBoxConfirmUserID.Checked; }
            set { radCheckBoxConfirmUserID.Checked = value; }
        }

        /// <summary>
        ///   Gets and sets whether the User ID is forgotten when the user roams between classes
        /// </summary>
        public bool ForgetUserIDinRoaming
        {
            get { return radCheckBoxForgetUserIDinRoaming.Checked; }
            set { radCheckBoxForgetUserIDinRoaming.Checked = value; }
        }

        /// <summary>
        ///   Gets and sets whether the remote uses the longer sleep time
        /// </summary>
        public bool LongerSleepTime
        {
            // This property is backed by radCheckBoxQ4TimeOut.
            get { return radCheckBoxQ4TimeOut.Checked; }
            set { radCheckBoxQ4TimeOut.Checked = value; }
        }

        /// <summary>
        ///   Gets and sets whether the score for the user is shown on the remote control
        /// </summary>
        public bool ShowPercentOnRemote
        {
            get { return radCheckBoxShowScore.Checked; }
            set { radCheckBoxShowScore.Checked = value; }
        }

        /// <summary>
        ///   Gets and sets whether key feedback for Q2 is disabled
        /// </summary>
        public bool DisableQ2KeyFeedback
        {
            get { return radCheckBoxNoShowQ2.Checked; }
            set { radCheckBoxNoShowQ2.Checked = value; }
        }

        /// <summary>
        ///   Gets and sets whether the remotes are turned off
        /// </summary>
        public bool TurnOffRemotes
        {
            get { return radCheckBoxTurnOffRemotes.Checked; }
            set { radCheckBoxTurnOffRemotes.Checked = value; }
        }

        #endregion

        /// <summary>
        /// Puts the nine snapshotted settings back into the checkboxes before the dialog closes, so
        /// a caller reading the properties afterwards sees the values from when the dialog opened.
        /// </summary>
        private void radButtonCancel_Click(object sender, System.EventArgs e)
        {
            SaveSettings(false);
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit dispose and only if the
            // designer created one. The base class is always disposed.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

namespace Lorvator.ActionPoint.Forms
{
    partial class PresentationSetupAdvanced2
    {
        /// <summary>
        /// Lays out the controls the dialog declares: the advanced check boxes in one group box and
        /// Save/Cancel on a bottom panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.radGroupBox1 = new Telerik.WinControls.UI.RadGroupBox();
            this.radCheckBoxSkipQuestions = new Telerik.WinControls.UI.RadCheckBox();
            this.radCheckBoxAudioFeedback = new Telerik.WinControls.UI.RadCheckBox();
            this.radCheckBoxNoSend = new Telerik.WinControls.UI.RadCheckBox();
            this.radCheckBoxConfirmUserID = new Telerik.WinControls.UI.RadCheckBox();
            this.radCheckBoxShowScore = new Telerik.WinControls.UI.RadCheckBox();
            this.radCheckBoxNoShowQ2 = new Telerik.WinControls.UI.RadCheckBox();
            this.radCheckBoxTurnOffRemotes = new Telerik.WinControls.UI.RadCheckBox();
            this.radCheckBoxQ4TimeOut = new Telerik.WinControls.UI.RadCheckBox();
            this.radCheckBoxForgetUserIDinRoaming = new Telerik.WinControls.UI.RadCheckBox();
            this.radCheckBoxDisableSessionLogin = new Telerik.WinControls.UI.RadCheckBox();
            this.radCheckBoxDisableSessionSession = new Telerik.WinControls.UI.RadCheckBox();
            this.radPanel1 = new Telerik.WinControls.UI.RadPanel();
            this.radButtonOK = new Telerik.WinControls.UI.RadButton();
            this.radButtonCancel = new Telerik.WinControls.UI.RadButton();
            this.radGroupBox1.SuspendLayout();
            this.radPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            // radGroupBox1: one check box a row
            //
            Telerik.WinControls.UI.RadCheckBox[] boxes = new Telerik.WinControls.UI.RadCheckBox[] {
                this.radCheckBoxSkipQuestions, this.radCheckBoxAudioFeedback, this.radCheckBoxNoSend,
                this.radCheckBoxConfirmUserID, this.radCheckBoxShowScore, this.radCheckBoxNoShowQ2,
                this.radCheckBoxTurnOffRemotes, this.radCheckBoxQ4TimeOut, this.radCheckBoxForgetUserIDinRoaming,
                this.radCheckBoxDisableSessionLogin, this.radCheckBoxDisableSessionSession };
            string[] names = new string[] { "radCheckBoxSkipQuestions", "radCheckBoxAudioFeedback", "radCheckBoxNoSend",
                "radCheckBoxConfirmUserID", "radCheckBoxShowScore", "radCheckBoxNoShowQ2", "radCheckBoxTurnOffRemotes",
                "radCheckBoxQ4TimeOut", "radCheckBoxForgetUserIDinRoaming", "radCheckBoxDisableSessionLogin",
                "radCheckBoxDisableSessionSession" };
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].Name = names[i];
                boxes[i].Location = new System.Drawing.Point(12, 22 + i * 24);
                boxes[i].Size = new System.Drawing.Size(330, 20);
                boxes[i].TabIndex = i;
                this.radGroupBox1.Controls.Add(boxes[i]);
            }
            this.radCheckBoxAudioFeedback.Text = "Audio feedback";
            this.radCheckBoxQ4TimeOut.Text = "Longer sleep time";
            this.radCheckBoxForgetUserIDinRoaming.Text = "Forget user ID when roaming";
            this.radCheckBoxDisableSessionLogin.Text = "Disable login session menu";
            this.radCheckBoxDisableSessionSession.Text = "Disable session menu";
            this.radGroupBox1.Name = "radGroupBox1";
            this.radGroupBox1.Location = new System.Drawing.Point(8, 8);
            this.radGroupBox1.Size = new System.Drawing.Size(354, 296);
            //
            // radPanel1
            //
            this.radButtonOK.Name = "radButtonOK";
            this.radButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.radButtonOK.Location = new System.Drawing.Point(176, 8);
            this.radButtonOK.Size = new System.Drawing.Size(88, 24);
            this.radButtonCancel.Name = "radButtonCancel";
            this.radButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.radButtonCancel.Location = new System.Drawing.Point(272, 8);
            this.radButtonCancel.Size = new System.Drawing.Size(88, 24);
            this.radButtonCancel.Click += new System.EventHandler(this.radButtonCancel_Click);
            this.radPanel1.Controls.Add(this.radButtonOK);
            this.radPanel1.Controls.Add(this.radButtonCancel);
            this.radPanel1.Name = "radPanel1";
            this.radPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.radPanel1.Size = new System.Drawing.Size(370, 40);
            //
            // PresentationSetupAdvanced2
            //
            this.AcceptButton = this.radButtonOK;
            this.CancelButton = this.radButtonCancel;
            this.ClientSize = new System.Drawing.Size(370, 352);
            this.Controls.Add(this.radGroupBox1);
            this.Controls.Add(this.radPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PresentationSetupAdvanced2";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.PresentationSetupAdvanced2_Load);
            this.radGroupBox1.ResumeLayout(false);
            this.radPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

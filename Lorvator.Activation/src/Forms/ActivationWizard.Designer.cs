namespace Lorvator.Activation.Forms
{
	partial class ActivationWizard
	{
		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.radPanelHeader = new Telerik.WinControls.UI.RadPanel();
			this.radLabelHeading = new Telerik.WinControls.UI.RadLabel();
			this.radButtonClose = new Telerik.WinControls.UI.RadButton();
			this.radPageViewWizard = new Telerik.WinControls.UI.RadPageView();
			this.radPageViewPageActivationHasFailed = new Telerik.WinControls.UI.RadPageViewPage();
			this.radPageViewPageOtherActivationOptions = new Telerik.WinControls.UI.RadPageViewPage();
			this.radPageViewPageActivateViaWeb = new Telerik.WinControls.UI.RadPageViewPage();
			this.radPageViewPageActivateViaPhone = new Telerik.WinControls.UI.RadPageViewPage();
			this.radPanelActivationHasFailedInfo = new Telerik.WinControls.UI.RadPanel();
			this.radLabelActivationHasFailedInfo = new Telerik.WinControls.UI.RadLabel();
			this.radLabelActivationHasFailedErrorMessage = new Telerik.WinControls.UI.RadLabel();
			this.radLabel = new Telerik.WinControls.UI.RadLabel();
			this.radButtonActivationHasFailedTryAgain = new Telerik.WinControls.UI.RadButton();
			this.radLabelActivateUsingAnotherMethod = new Telerik.WinControls.UI.RadLabel();
			this.radPanelOtherActivationOptionsInfo = new Telerik.WinControls.UI.RadPanel();
			this.radLabelOtherActivationOptionsInfoLabel = new Telerik.WinControls.UI.RadLabel();
			this.radLabelOtherActivationOptionsHeading = new Telerik.WinControls.UI.RadLabel();
			this.radLabelOtherActivationOptionsExplanation = new Telerik.WinControls.UI.RadLabel();
			this.radLabelOtherActivationOptionsAction = new Telerik.WinControls.UI.RadLabel();
			this.radButtonActivateViaWebsite = new Telerik.WinControls.UI.RadButton();
			this.radButtonActivateViaPhone = new Telerik.WinControls.UI.RadButton();
			this.radButtonActivateViaEmail = new Telerik.WinControls.UI.RadButton();
			this.radPanelActivateViaWebInfo = new Telerik.WinControls.UI.RadPanel();
			this.radLabelActivateViaWebInfoHeading = new Telerik.WinControls.UI.RadLabel();
			this.radLabelActivateViaWebHeading = new Telerik.WinControls.UI.RadLabel();
			this.radLabelActivateViaWebStep1 = new Telerik.WinControls.UI.RadLabel();
			this.radLabelActivateViaWebStep1Instruction = new Telerik.WinControls.UI.RadLabel();
			this.radLabelActivateViaWebStep2 = new Telerik.WinControls.UI.RadLabel();
			this.radLabelActivateViaWebStep2Instruction = new Telerik.WinControls.UI.RadLabel();
			this.radLabelActivateViaWebStep3 = new Telerik.WinControls.UI.RadLabel();
			this.radLabelActivateViaWebStep3Instruction = new Telerik.WinControls.UI.RadLabel();
			this.radLabelActivateViaWebStep4 = new Telerik.WinControls.UI.RadLabel();
			this.radLabelActivateViaWebStep4Instruction = new Telerik.WinControls.UI.RadLabel();
			this.radTextBoxActivateViaWebStep2SerialNumber = new Telerik.WinControls.UI.RadTextBox();
			this.radTextBoxActivateViaWebSN1 = new Telerik.WinControls.UI.RadTextBox();
			this.radTextBoxActivateViaWebSN2 = new Telerik.WinControls.UI.RadTextBox();
			this.radTextBoxActivateViaWebSN3 = new Telerik.WinControls.UI.RadTextBox();
			this.radTextBoxActivateViaWebSN4 = new Telerik.WinControls.UI.RadTextBox();
			this.radTextBoxActivateViaWebSN5 = new Telerik.WinControls.UI.RadTextBox();
			this.radTextBoxActivateViaWebSN6 = new Telerik.WinControls.UI.RadTextBox();
			this.radTextBoxActivateViaWebSN7 = new Telerik.WinControls.UI.RadTextBox();
			this.radTextBoxActivateViaWebSN8 = new Telerik.WinControls.UI.RadTextBox();
			this.radLabelActivateViaWebErrorMessage = new Telerik.WinControls.UI.RadLabel();
			this.radPanelActivateViaPhoneInfo = new Telerik.WinControls.UI.RadPanel();
			this.radLabelActivateViaPhoneInfo = new Telerik.WinControls.UI.RadLabel();
			this.radLabelActivateViaPhoneHeading = new Telerik.WinControls.UI.RadLabel();
			this.radLabelActivateViaPhoneStep1 = new Telerik.WinControls.UI.RadLabel();
			this.radLabelActivateViaPhoneInstructionsStep1 = new Telerik.WinControls.UI.RadLabel();
			this.radLabelActivateViaPhoneStep2 = new Telerik.WinControls.UI.RadLabel();
			this.radLabelActivateViaPhoneInstructionsStep2 = new Telerik.WinControls.UI.RadLabel();
			this.radLabelActivateViaPhoneStep3 = new Telerik.WinControls.UI.RadLabel();
			this.radLabelActivateViaPhoneInstructionsStep3 = new Telerik.WinControls.UI.RadLabel();
			this.radLabelActivateViaPhoneNumber = new Telerik.WinControls.UI.RadLabel();
			this.radTextBoxActivateViaPhoneSerialNumber = new Telerik.WinControls.UI.RadTextBox();
			this.radTextBoxActivateViaPhoneActCode1 = new Telerik.WinControls.UI.RadTextBox();
			this.radTextBoxActivateViaPhoneActCode2 = new Telerik.WinControls.UI.RadTextBox();
			this.radTextBoxActivateViaPhoneActCode3 = new Telerik.WinControls.UI.RadTextBox();
			this.radTextBoxActivateViaPhoneActCode4 = new Telerik.WinControls.UI.RadTextBox();
			this.radTextBoxActivateViaPhoneActCode5 = new Telerik.WinControls.UI.RadTextBox();
			this.radTextBoxActivateViaPhoneActCode6 = new Telerik.WinControls.UI.RadTextBox();
			this.radTextBoxActivateViaPhoneActCode7 = new Telerik.WinControls.UI.RadTextBox();
			this.radTextBoxActivateViaPhoneActCode8 = new Telerik.WinControls.UI.RadTextBox();
			this.radLabelActivateViaPhoneErrorMessage = new Telerik.WinControls.UI.RadLabel();
			this.radPanelCommand = new Telerik.WinControls.UI.RadPanel();
			this.radButtonBack = new Telerik.WinControls.UI.RadButton();
			this.radButtonNext = new Telerik.WinControls.UI.RadButton();
			this.radPageViewWizard.SuspendLayout();
			this.radPanelHeader.SuspendLayout();
			this.radPageViewPageActivationHasFailed.SuspendLayout();
			this.radPageViewPageOtherActivationOptions.SuspendLayout();
			this.radPageViewPageActivateViaWeb.SuspendLayout();
			this.radPageViewPageActivateViaPhone.SuspendLayout();
			this.radPanelActivationHasFailedInfo.SuspendLayout();
			this.radPanelOtherActivationOptionsInfo.SuspendLayout();
			this.radPanelActivateViaWebInfo.SuspendLayout();
			this.radPanelActivateViaPhoneInfo.SuspendLayout();
			this.radPanelCommand.SuspendLayout();
			this.SuspendLayout();
			// 
			// radPanelHeader
			// 
			this.radPanelHeader.Controls.Add(this.radLabelHeading);
			this.radPanelHeader.Controls.Add(this.radButtonClose);
			this.radPanelHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.radPanelHeader.Size = new System.Drawing.Size(560, 40);
			this.radPanelHeader.Name = "radPanelHeader";
			// 
			// radLabelHeading
			// 
			this.radLabelHeading.Location = new System.Drawing.Point(12, 12);
			this.radLabelHeading.AutoSize = true;
			this.radLabelHeading.Name = "radLabelHeading";
			// 
			// radButtonClose
			// 
			this.radButtonClose.Location = new System.Drawing.Point(528, 8);
			this.radButtonClose.Size = new System.Drawing.Size(24, 24);
			this.radButtonClose.Image = global::Lorvator.Activation.Properties.Resources.Close;
			this.radButtonClose.Click += new System.EventHandler(this.radButtonClose_Click);
			this.radButtonClose.Name = "radButtonClose";
			// 
			// radPageViewWizard
			// 
			this.radPageViewWizard.Controls.Add(this.radPageViewPageActivationHasFailed);
			this.radPageViewWizard.Controls.Add(this.radPageViewPageOtherActivationOptions);
			this.radPageViewWizard.Controls.Add(this.radPageViewPageActivateViaWeb);
			this.radPageViewWizard.Controls.Add(this.radPageViewPageActivateViaPhone);
			this.radPageViewWizard.Dock = System.Windows.Forms.DockStyle.Fill;
			this.radPageViewWizard.Location = new System.Drawing.Point(0, 40);
			this.radPageViewWizard.Size = new System.Drawing.Size(560, 360);
			this.radPageViewWizard.SelectedPageChanged += new System.EventHandler(this.radPageViewWizard_SelectedPageChanged);
			this.radPageViewWizard.Name = "radPageViewWizard";
			// 
			// radPageViewPageActivationHasFailed
			// 
			this.radPageViewPageActivationHasFailed.Controls.Add(this.radPanelActivationHasFailedInfo);
			this.radPageViewPageActivationHasFailed.Controls.Add(this.radLabelActivationHasFailedErrorMessage);
			this.radPageViewPageActivationHasFailed.Controls.Add(this.radLabel);
			this.radPageViewPageActivationHasFailed.Controls.Add(this.radButtonActivationHasFailedTryAgain);
			this.radPageViewPageActivationHasFailed.Controls.Add(this.radLabelActivateUsingAnotherMethod);
			this.radPageViewPageActivationHasFailed.Location = new System.Drawing.Point(4, 22);
			this.radPageViewPageActivationHasFailed.Size = new System.Drawing.Size(552, 334);
			this.radPageViewPageActivationHasFailed.Name = "radPageViewPageActivationHasFailed";
			// 
			// radPageViewPageOtherActivationOptions
			// 
			this.radPageViewPageOtherActivationOptions.Controls.Add(this.radPanelOtherActivationOptionsInfo);
			this.radPageViewPageOtherActivationOptions.Controls.Add(this.radLabelOtherActivationOptionsHeading);
			this.radPageViewPageOtherActivationOptions.Controls.Add(this.radLabelOtherActivationOptionsExplanation);
			this.radPageViewPageOtherActivationOptions.Controls.Add(this.radLabelOtherActivationOptionsAction);
			this.radPageViewPageOtherActivationOptions.Controls.Add(this.radButtonActivateViaWebsite);
			this.radPageViewPageOtherActivationOptions.Controls.Add(this.radButtonActivateViaPhone);
			this.radPageViewPageOtherActivationOptions.Controls.Add(this.radButtonActivateViaEmail);
			this.radPageViewPageOtherActivationOptions.Location = new System.Drawing.Point(4, 22);
			this.radPageViewPageOtherActivationOptions.Size = new System.Drawing.Size(552, 334);
			this.radPageViewPageOtherActivationOptions.Name = "radPageViewPageOtherActivationOptions";
			// 
			// radPageViewPageActivateViaWeb
			// 
			this.radPageViewPageActivateViaWeb.Controls.Add(this.radPanelActivateViaWebInfo);
			this.radPageViewPageActivateViaWeb.Controls.Add(this.radLabelActivateViaWebHeading);
			this.radPageViewPageActivateViaWeb.Controls.Add(this.radLabelActivateViaWebStep1);
			this.radPageViewPageActivateViaWeb.Controls.Add(this.radLabelActivateViaWebStep1Instruction);
			this.radPageViewPageActivateViaWeb.Controls.Add(this.radLabelActivateViaWebStep2);
			this.radPageViewPageActivateViaWeb.Controls.Add(this.radLabelActivateViaWebStep2Instruction);
			this.radPageViewPageActivateViaWeb.Controls.Add(this.radLabelActivateViaWebStep3);
			this.radPageViewPageActivateViaWeb.Controls.Add(this.radLabelActivateViaWebStep3Instruction);
			this.radPageViewPageActivateViaWeb.Controls.Add(this.radLabelActivateViaWebStep4);
			this.radPageViewPageActivateViaWeb.Controls.Add(this.radLabelActivateViaWebStep4Instruction);
			this.radPageViewPageActivateViaWeb.Controls.Add(this.radTextBoxActivateViaWebStep2SerialNumber);
			this.radPageViewPageActivateViaWeb.Controls.Add(this.radTextBoxActivateViaWebSN1);
			this.radPageViewPageActivateViaWeb.Controls.Add(this.radTextBoxActivateViaWebSN2);
			this.radPageViewPageActivateViaWeb.Controls.Add(this.radTextBoxActivateViaWebSN3);
			this.radPageViewPageActivateViaWeb.Controls.Add(this.radTextBoxActivateViaWebSN4);
			this.radPageViewPageActivateViaWeb.Controls.Add(this.radTextBoxActivateViaWebSN5);
			this.radPageViewPageActivateViaWeb.Controls.Add(this.radTextBoxActivateViaWebSN6);
			this.radPageViewPageActivateViaWeb.Controls.Add(this.radTextBoxActivateViaWebSN7);
			this.radPageViewPageActivateViaWeb.Controls.Add(this.radTextBoxActivateViaWebSN8);
			this.radPageViewPageActivateViaWeb.Controls.Add(this.radLabelActivateViaWebErrorMessage);
			this.radPageViewPageActivateViaWeb.Location = new System.Drawing.Point(4, 22);
			this.radPageViewPageActivateViaWeb.Size = new System.Drawing.Size(552, 334);
			this.radPageViewPageActivateViaWeb.Name = "radPageViewPageActivateViaWeb";
			// 
			// radPageViewPageActivateViaPhone
			// 
			this.radPageViewPageActivateViaPhone.Controls.Add(this.radPanelActivateViaPhoneInfo);
			this.radPageViewPageActivateViaPhone.Controls.Add(this.radLabelActivateViaPhoneHeading);
			this.radPageViewPageActivateViaPhone.Controls.Add(this.radLabelActivateViaPhoneStep1);
			this.radPageViewPageActivateViaPhone.Controls.Add(this.radLabelActivateViaPhoneInstructionsStep1);
			this.radPageViewPageActivateViaPhone.Controls.Add(this.radLabelActivateViaPhoneStep2);
			this.radPageViewPageActivateViaPhone.Controls.Add(this.radLabelActivateViaPhoneInstructionsStep2);
			this.radPageViewPageActivateViaPhone.Controls.Add(this.radLabelActivateViaPhoneStep3);
			this.radPageViewPageActivateViaPhone.Controls.Add(this.radLabelActivateViaPhoneInstructionsStep3);
			this.radPageViewPageActivateViaPhone.Controls.Add(this.radLabelActivateViaPhoneNumber);
			this.radPageViewPageActivateViaPhone.Controls.Add(this.radTextBoxActivateViaPhoneSerialNumber);
			this.radPageViewPageActivateViaPhone.Controls.Add(this.radTextBoxActivateViaPhoneActCode1);
			this.radPageViewPageActivateViaPhone.Controls.Add(this.radTextBoxActivateViaPhoneActCode2);
			this.radPageViewPageActivateViaPhone.Controls.Add(this.radTextBoxActivateViaPhoneActCode3);
			this.radPageViewPageActivateViaPhone.Controls.Add(this.radTextBoxActivateViaPhoneActCode4);
			this.radPageViewPageActivateViaPhone.Controls.Add(this.radTextBoxActivateViaPhoneActCode5);
			this.radPageViewPageActivateViaPhone.Controls.Add(this.radTextBoxActivateViaPhoneActCode6);
			this.radPageViewPageActivateViaPhone.Controls.Add(this.radTextBoxActivateViaPhoneActCode7);
			this.radPageViewPageActivateViaPhone.Controls.Add(this.radTextBoxActivateViaPhoneActCode8);
			this.radPageViewPageActivateViaPhone.Controls.Add(this.radLabelActivateViaPhoneErrorMessage);
			this.radPageViewPageActivateViaPhone.Location = new System.Drawing.Point(4, 22);
			this.radPageViewPageActivateViaPhone.Size = new System.Drawing.Size(552, 334);
			this.radPageViewPageActivateViaPhone.Name = "radPageViewPageActivateViaPhone";
			// 
			// radPanelActivationHasFailedInfo
			// 
			this.radPanelActivationHasFailedInfo.Controls.Add(this.radLabelActivationHasFailedInfo);
			this.radPanelActivationHasFailedInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.radPanelActivationHasFailedInfo.Location = new System.Drawing.Point(0, 284);
			this.radPanelActivationHasFailedInfo.Size = new System.Drawing.Size(552, 50);
			this.radPanelActivationHasFailedInfo.Name = "radPanelActivationHasFailedInfo";
			// 
			// radLabelActivationHasFailedInfo
			// 
			this.radLabelActivationHasFailedInfo.Location = new System.Drawing.Point(12, 8);
			this.radLabelActivationHasFailedInfo.Size = new System.Drawing.Size(290, 34);
			this.radLabelActivationHasFailedInfo.AutoSize = false;
			this.radLabelActivationHasFailedInfo.Name = "radLabelActivationHasFailedInfo";
			// 
			// radLabelActivationHasFailedErrorMessage
			// 
			this.radLabelActivationHasFailedErrorMessage.Location = new System.Drawing.Point(12, 12);
			this.radLabelActivationHasFailedErrorMessage.Size = new System.Drawing.Size(528, 40);
			this.radLabelActivationHasFailedErrorMessage.AutoSize = false;
			this.radLabelActivationHasFailedErrorMessage.Name = "radLabelActivationHasFailedErrorMessage";
			// 
			// radLabel
			// 
			this.radLabel.Location = new System.Drawing.Point(12, 56);
			this.radLabel.Size = new System.Drawing.Size(528, 40);
			this.radLabel.AutoSize = false;
			this.radLabel.Name = "radLabel";
			// 
			// radButtonActivationHasFailedTryAgain
			// 
			this.radButtonActivationHasFailedTryAgain.Location = new System.Drawing.Point(12, 100);
			this.radButtonActivationHasFailedTryAgain.Size = new System.Drawing.Size(160, 28);
			this.radButtonActivationHasFailedTryAgain.DialogResult = System.Windows.Forms.DialogResult.Retry;
			this.radButtonActivationHasFailedTryAgain.Name = "radButtonActivationHasFailedTryAgain";
			// 
			// radLabelActivateUsingAnotherMethod
			// 
			this.radLabelActivateUsingAnotherMethod.Location = new System.Drawing.Point(12, 140);
			this.radLabelActivateUsingAnotherMethod.Size = new System.Drawing.Size(528, 40);
			this.radLabelActivateUsingAnotherMethod.AutoSize = false;
			this.radLabelActivateUsingAnotherMethod.Name = "radLabelActivateUsingAnotherMethod";
			// 
			// radPanelOtherActivationOptionsInfo
			// 
			this.radPanelOtherActivationOptionsInfo.Controls.Add(this.radLabelOtherActivationOptionsInfoLabel);
			this.radPanelOtherActivationOptionsInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.radPanelOtherActivationOptionsInfo.Location = new System.Drawing.Point(0, 284);
			this.radPanelOtherActivationOptionsInfo.Size = new System.Drawing.Size(552, 50);
			this.radPanelOtherActivationOptionsInfo.Name = "radPanelOtherActivationOptionsInfo";
			// 
			// radLabelOtherActivationOptionsInfoLabel
			// 
			this.radLabelOtherActivationOptionsInfoLabel.Location = new System.Drawing.Point(12, 8);
			this.radLabelOtherActivationOptionsInfoLabel.Size = new System.Drawing.Size(290, 34);
			this.radLabelOtherActivationOptionsInfoLabel.AutoSize = false;
			this.radLabelOtherActivationOptionsInfoLabel.Name = "radLabelOtherActivationOptionsInfoLabel";
			// 
			// radLabelOtherActivationOptionsHeading
			// 
			this.radLabelOtherActivationOptionsHeading.Location = new System.Drawing.Point(12, 12);
			this.radLabelOtherActivationOptionsHeading.AutoSize = true;
			this.radLabelOtherActivationOptionsHeading.Name = "radLabelOtherActivationOptionsHeading";
			// 
			// radLabelOtherActivationOptionsExplanation
			// 
			this.radLabelOtherActivationOptionsExplanation.Location = new System.Drawing.Point(12, 40);
			this.radLabelOtherActivationOptionsExplanation.Size = new System.Drawing.Size(528, 40);
			this.radLabelOtherActivationOptionsExplanation.AutoSize = false;
			this.radLabelOtherActivationOptionsExplanation.Name = "radLabelOtherActivationOptionsExplanation";
			// 
			// radLabelOtherActivationOptionsAction
			// 
			this.radLabelOtherActivationOptionsAction.Location = new System.Drawing.Point(12, 84);
			this.radLabelOtherActivationOptionsAction.Size = new System.Drawing.Size(528, 24);
			this.radLabelOtherActivationOptionsAction.AutoSize = false;
			this.radLabelOtherActivationOptionsAction.Name = "radLabelOtherActivationOptionsAction";
			// 
			// radButtonActivateViaWebsite
			// 
			this.radButtonActivateViaWebsite.Location = new System.Drawing.Point(12, 112);
			this.radButtonActivateViaWebsite.Size = new System.Drawing.Size(220, 28);
			this.radButtonActivateViaWebsite.Click += new System.EventHandler(this.radButtonActivateViaWebsite_Click);
			this.radButtonActivateViaWebsite.Name = "radButtonActivateViaWebsite";
			// 
			// radButtonActivateViaPhone
			// 
			this.radButtonActivateViaPhone.Location = new System.Drawing.Point(12, 146);
			this.radButtonActivateViaPhone.Size = new System.Drawing.Size(220, 28);
			this.radButtonActivateViaPhone.Click += new System.EventHandler(this.radButtonActivateViaPhone_Click);
			this.radButtonActivateViaPhone.Name = "radButtonActivateViaPhone";
			// 
			// radButtonActivateViaEmail
			// 
			this.radButtonActivateViaEmail.Location = new System.Drawing.Point(12, 180);
			this.radButtonActivateViaEmail.Size = new System.Drawing.Size(220, 28);
			this.radButtonActivateViaEmail.Name = "radButtonActivateViaEmail";
			// 
			// radPanelActivateViaWebInfo
			// 
			this.radPanelActivateViaWebInfo.Controls.Add(this.radLabelActivateViaWebInfoHeading);
			this.radPanelActivateViaWebInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.radPanelActivateViaWebInfo.Location = new System.Drawing.Point(0, 284);
			this.radPanelActivateViaWebInfo.Size = new System.Drawing.Size(552, 50);
			this.radPanelActivateViaWebInfo.Name = "radPanelActivateViaWebInfo";
			// 
			// radLabelActivateViaWebInfoHeading
			// 
			this.radLabelActivateViaWebInfoHeading.Location = new System.Drawing.Point(12, 8);
			this.radLabelActivateViaWebInfoHeading.Size = new System.Drawing.Size(290, 34);
			this.radLabelActivateViaWebInfoHeading.AutoSize = false;
			this.radLabelActivateViaWebInfoHeading.Name = "radLabelActivateViaWebInfoHeading";
			// 
			// radLabelActivateViaWebHeading
			// 
			this.radLabelActivateViaWebHeading.Location = new System.Drawing.Point(12, 8);
			this.radLabelActivateViaWebHeading.AutoSize = true;
			this.radLabelActivateViaWebHeading.Name = "radLabelActivateViaWebHeading";
			// 
			// radLabelActivateViaWebStep1
			// 
			this.radLabelActivateViaWebStep1.Location = new System.Drawing.Point(12, 32);
			this.radLabelActivateViaWebStep1.AutoSize = true;
			this.radLabelActivateViaWebStep1.Text = "1.";
			this.radLabelActivateViaWebStep1.Name = "radLabelActivateViaWebStep1";
			// 
			// radLabelActivateViaWebStep1Instruction
			// 
			this.radLabelActivateViaWebStep1Instruction.Location = new System.Drawing.Point(36, 32);
			this.radLabelActivateViaWebStep1Instruction.Size = new System.Drawing.Size(500, 36);
			this.radLabelActivateViaWebStep1Instruction.AutoSize = false;
			this.radLabelActivateViaWebStep1Instruction.Name = "radLabelActivateViaWebStep1Instruction";
			// 
			// radLabelActivateViaWebStep2
			// 
			this.radLabelActivateViaWebStep2.Location = new System.Drawing.Point(12, 72);
			this.radLabelActivateViaWebStep2.AutoSize = true;
			this.radLabelActivateViaWebStep2.Text = "2.";
			this.radLabelActivateViaWebStep2.Name = "radLabelActivateViaWebStep2";
			// 
			// radLabelActivateViaWebStep2Instruction
			// 
			this.radLabelActivateViaWebStep2Instruction.Location = new System.Drawing.Point(36, 72);
			this.radLabelActivateViaWebStep2Instruction.Size = new System.Drawing.Size(500, 20);
			this.radLabelActivateViaWebStep2Instruction.AutoSize = false;
			this.radLabelActivateViaWebStep2Instruction.Name = "radLabelActivateViaWebStep2Instruction";
			// 
			// radLabelActivateViaWebStep3
			// 
			this.radLabelActivateViaWebStep3.Location = new System.Drawing.Point(12, 124);
			this.radLabelActivateViaWebStep3.AutoSize = true;
			this.radLabelActivateViaWebStep3.Text = "3.";
			this.radLabelActivateViaWebStep3.Name = "radLabelActivateViaWebStep3";
			// 
			// radLabelActivateViaWebStep3Instruction
			// 
			this.radLabelActivateViaWebStep3Instruction.Location = new System.Drawing.Point(36, 124);
			this.radLabelActivateViaWebStep3Instruction.Size = new System.Drawing.Size(500, 20);
			this.radLabelActivateViaWebStep3Instruction.AutoSize = false;
			this.radLabelActivateViaWebStep3Instruction.Name = "radLabelActivateViaWebStep3Instruction";
			// 
			// radLabelActivateViaWebStep4
			// 
			this.radLabelActivateViaWebStep4.Location = new System.Drawing.Point(12, 176);
			this.radLabelActivateViaWebStep4.AutoSize = true;
			this.radLabelActivateViaWebStep4.Text = "4.";
			this.radLabelActivateViaWebStep4.Name = "radLabelActivateViaWebStep4";
			// 
			// radLabelActivateViaWebStep4Instruction
			// 
			this.radLabelActivateViaWebStep4Instruction.Location = new System.Drawing.Point(36, 176);
			this.radLabelActivateViaWebStep4Instruction.Size = new System.Drawing.Size(500, 20);
			this.radLabelActivateViaWebStep4Instruction.AutoSize = false;
			this.radLabelActivateViaWebStep4Instruction.Name = "radLabelActivateViaWebStep4Instruction";
			// 
			// radTextBoxActivateViaWebStep2SerialNumber
			// 
			this.radTextBoxActivateViaWebStep2SerialNumber.Location = new System.Drawing.Point(36, 96);
			this.radTextBoxActivateViaWebStep2SerialNumber.ReadOnly = true;
			this.radTextBoxActivateViaWebStep2SerialNumber.Size = new System.Drawing.Size(300, 20);
			this.radTextBoxActivateViaWebStep2SerialNumber.TabIndex = 0;
			this.radTextBoxActivateViaWebStep2SerialNumber.Name = "radTextBoxActivateViaWebStep2SerialNumber";
			// 
			// radTextBoxActivateViaWebSN1
			// 
			this.radTextBoxActivateViaWebSN1.Location = new System.Drawing.Point(36, 148);
			this.radTextBoxActivateViaWebSN1.MaxLength = 4;
			this.radTextBoxActivateViaWebSN1.Size = new System.Drawing.Size(56, 20);
			this.radTextBoxActivateViaWebSN1.TabIndex = 1;
			this.radTextBoxActivateViaWebSN1.TextChanging += new Telerik.WinControls.TextChangingEventHandler(this.radTextBoxSerialNumber_TextChanging);
			this.radTextBoxActivateViaWebSN1.TextChanged += new System.EventHandler(this.radTextBoxSerialNumber_TextChanged);
			this.radTextBoxActivateViaWebSN1.Name = "radTextBoxActivateViaWebSN1";
			// 
			// radTextBoxActivateViaWebSN2
			// 
			this.radTextBoxActivateViaWebSN2.Location = new System.Drawing.Point(98, 148);
			this.radTextBoxActivateViaWebSN2.MaxLength = 4;
			this.radTextBoxActivateViaWebSN2.Size = new System.Drawing.Size(56, 20);
			this.radTextBoxActivateViaWebSN2.TabIndex = 2;
			this.radTextBoxActivateViaWebSN2.TextChanging += new Telerik.WinControls.TextChangingEventHandler(this.radTextBoxSerialNumber_TextChanging);
			this.radTextBoxActivateViaWebSN2.TextChanged += new System.EventHandler(this.radTextBoxSerialNumber_TextChanged);
			this.radTextBoxActivateViaWebSN2.Name = "radTextBoxActivateViaWebSN2";
			// 
			// radTextBoxActivateViaWebSN3
			// 
			this.radTextBoxActivateViaWebSN3.Location = new System.Drawing.Point(160, 148);
			this.radTextBoxActivateViaWebSN3.MaxLength = 4;
			this.radTextBoxActivateViaWebSN3.Size = new System.Drawing.Size(56, 20);
			this.radTextBoxActivateViaWebSN3.TabIndex = 3;
			this.radTextBoxActivateViaWebSN3.TextChanging += new Telerik.WinControls.TextChangingEventHandler(this.radTextBoxSerialNumber_TextChanging);
			this.radTextBoxActivateViaWebSN3.TextChanged += new System.EventHandler(this.radTextBoxSerialNumber_TextChanged);
			this.radTextBoxActivateViaWebSN3.Name = "radTextBoxActivateViaWebSN3";
			// 
			// radTextBoxActivateViaWebSN4
			// 
			this.radTextBoxActivateViaWebSN4.Location = new System.Drawing.Point(222, 148);
			this.radTextBoxActivateViaWebSN4.MaxLength = 4;
			this.radTextBoxActivateViaWebSN4.Size = new System.Drawing.Size(56, 20);
			this.radTextBoxActivateViaWebSN4.TabIndex = 4;
			this.radTextBoxActivateViaWebSN4.TextChanging += new Telerik.WinControls.TextChangingEventHandler(this.radTextBoxSerialNumber_TextChanging);
			this.radTextBoxActivateViaWebSN4.TextChanged += new System.EventHandler(this.radTextBoxSerialNumber_TextChanged);
			this.radTextBoxActivateViaWebSN4.Name = "radTextBoxActivateViaWebSN4";
			// 
			// radTextBoxActivateViaWebSN5
			// 
			this.radTextBoxActivateViaWebSN5.Location = new System.Drawing.Point(284, 148);
			this.radTextBoxActivateViaWebSN5.MaxLength = 4;
			this.radTextBoxActivateViaWebSN5.Size = new System.Drawing.Size(56, 20);
			this.radTextBoxActivateViaWebSN5.TabIndex = 5;
			this.radTextBoxActivateViaWebSN5.TextChanging += new Telerik.WinControls.TextChangingEventHandler(this.radTextBoxSerialNumber_TextChanging);
			this.radTextBoxActivateViaWebSN5.TextChanged += new System.EventHandler(this.radTextBoxSerialNumber_TextChanged);
			this.radTextBoxActivateViaWebSN5.Name = "radTextBoxActivateViaWebSN5";
			// 
			// radTextBoxActivateViaWebSN6
			// 
			this.radTextBoxActivateViaWebSN6.Location = new System.Drawing.Point(346, 148);
			this.radTextBoxActivateViaWebSN6.MaxLength = 4;
			this.radTextBoxActivateViaWebSN6.Size = new System.Drawing.Size(56, 20);
			this.radTextBoxActivateViaWebSN6.TabIndex = 6;
			this.radTextBoxActivateViaWebSN6.TextChanging += new Telerik.WinControls.TextChangingEventHandler(this.radTextBoxSerialNumber_TextChanging);
			this.radTextBoxActivateViaWebSN6.TextChanged += new System.EventHandler(this.radTextBoxSerialNumber_TextChanged);
			this.radTextBoxActivateViaWebSN6.Name = "radTextBoxActivateViaWebSN6";
			// 
			// radTextBoxActivateViaWebSN7
			// 
			this.radTextBoxActivateViaWebSN7.Location = new System.Drawing.Point(408, 148);
			this.radTextBoxActivateViaWebSN7.MaxLength = 4;
			this.radTextBoxActivateViaWebSN7.Size = new System.Drawing.Size(56, 20);
			this.radTextBoxActivateViaWebSN7.TabIndex = 7;
			this.radTextBoxActivateViaWebSN7.TextChanging += new Telerik.WinControls.TextChangingEventHandler(this.radTextBoxSerialNumber_TextChanging);
			this.radTextBoxActivateViaWebSN7.TextChanged += new System.EventHandler(this.radTextBoxSerialNumber_TextChanged);
			this.radTextBoxActivateViaWebSN7.Name = "radTextBoxActivateViaWebSN7";
			// 
			// radTextBoxActivateViaWebSN8
			// 
			this.radTextBoxActivateViaWebSN8.Location = new System.Drawing.Point(470, 148);
			this.radTextBoxActivateViaWebSN8.MaxLength = 4;
			this.radTextBoxActivateViaWebSN8.Size = new System.Drawing.Size(56, 20);
			this.radTextBoxActivateViaWebSN8.TabIndex = 8;
			this.radTextBoxActivateViaWebSN8.TextChanging += new Telerik.WinControls.TextChangingEventHandler(this.radTextBoxSerialNumber_TextChanging);
			this.radTextBoxActivateViaWebSN8.TextChanged += new System.EventHandler(this.radTextBoxSerialNumber_TextChanged);
			this.radTextBoxActivateViaWebSN8.Name = "radTextBoxActivateViaWebSN8";
			// 
			// radLabelActivateViaWebErrorMessage
			// 
			this.radLabelActivateViaWebErrorMessage.Location = new System.Drawing.Point(36, 200);
			this.radLabelActivateViaWebErrorMessage.Size = new System.Drawing.Size(500, 36);
			this.radLabelActivateViaWebErrorMessage.AutoSize = false;
			this.radLabelActivateViaWebErrorMessage.ForeColor = System.Drawing.Color.Red;
			this.radLabelActivateViaWebErrorMessage.Visible = false;
			this.radLabelActivateViaWebErrorMessage.Name = "radLabelActivateViaWebErrorMessage";
			// 
			// radPanelActivateViaPhoneInfo
			// 
			this.radPanelActivateViaPhoneInfo.Controls.Add(this.radLabelActivateViaPhoneInfo);
			this.radPanelActivateViaPhoneInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.radPanelActivateViaPhoneInfo.Location = new System.Drawing.Point(0, 284);
			this.radPanelActivateViaPhoneInfo.Size = new System.Drawing.Size(552, 50);
			this.radPanelActivateViaPhoneInfo.Name = "radPanelActivateViaPhoneInfo";
			// 
			// radLabelActivateViaPhoneInfo
			// 
			this.radLabelActivateViaPhoneInfo.Location = new System.Drawing.Point(12, 8);
			this.radLabelActivateViaPhoneInfo.Size = new System.Drawing.Size(290, 34);
			this.radLabelActivateViaPhoneInfo.AutoSize = false;
			this.radLabelActivateViaPhoneInfo.Name = "radLabelActivateViaPhoneInfo";
			// 
			// radLabelActivateViaPhoneHeading
			// 
			this.radLabelActivateViaPhoneHeading.Location = new System.Drawing.Point(12, 8);
			this.radLabelActivateViaPhoneHeading.AutoSize = true;
			this.radLabelActivateViaPhoneHeading.Name = "radLabelActivateViaPhoneHeading";
			// 
			// radLabelActivateViaPhoneStep1
			// 
			this.radLabelActivateViaPhoneStep1.Location = new System.Drawing.Point(12, 32);
			this.radLabelActivateViaPhoneStep1.AutoSize = true;
			this.radLabelActivateViaPhoneStep1.Text = "1.";
			this.radLabelActivateViaPhoneStep1.Name = "radLabelActivateViaPhoneStep1";
			// 
			// radLabelActivateViaPhoneInstructionsStep1
			// 
			this.radLabelActivateViaPhoneInstructionsStep1.Location = new System.Drawing.Point(36, 32);
			this.radLabelActivateViaPhoneInstructionsStep1.Size = new System.Drawing.Size(500, 20);
			this.radLabelActivateViaPhoneInstructionsStep1.AutoSize = false;
			this.radLabelActivateViaPhoneInstructionsStep1.Name = "radLabelActivateViaPhoneInstructionsStep1";
			// 
			// radLabelActivateViaPhoneStep2
			// 
			this.radLabelActivateViaPhoneStep2.Location = new System.Drawing.Point(12, 84);
			this.radLabelActivateViaPhoneStep2.AutoSize = true;
			this.radLabelActivateViaPhoneStep2.Text = "2.";
			this.radLabelActivateViaPhoneStep2.Name = "radLabelActivateViaPhoneStep2";
			// 
			// radLabelActivateViaPhoneInstructionsStep2
			// 
			this.radLabelActivateViaPhoneInstructionsStep2.Location = new System.Drawing.Point(36, 84);
			this.radLabelActivateViaPhoneInstructionsStep2.Size = new System.Drawing.Size(500, 20);
			this.radLabelActivateViaPhoneInstructionsStep2.AutoSize = false;
			this.radLabelActivateViaPhoneInstructionsStep2.Name = "radLabelActivateViaPhoneInstructionsStep2";
			// 
			// radLabelActivateViaPhoneStep3
			// 
			this.radLabelActivateViaPhoneStep3.Location = new System.Drawing.Point(12, 136);
			this.radLabelActivateViaPhoneStep3.AutoSize = true;
			this.radLabelActivateViaPhoneStep3.Text = "3.";
			this.radLabelActivateViaPhoneStep3.Name = "radLabelActivateViaPhoneStep3";
			// 
			// radLabelActivateViaPhoneInstructionsStep3
			// 
			this.radLabelActivateViaPhoneInstructionsStep3.Location = new System.Drawing.Point(36, 136);
			this.radLabelActivateViaPhoneInstructionsStep3.Size = new System.Drawing.Size(500, 20);
			this.radLabelActivateViaPhoneInstructionsStep3.AutoSize = false;
			this.radLabelActivateViaPhoneInstructionsStep3.Name = "radLabelActivateViaPhoneInstructionsStep3";
			// 
			// radLabelActivateViaPhoneNumber
			// 
			this.radLabelActivateViaPhoneNumber.Location = new System.Drawing.Point(36, 56);
			this.radLabelActivateViaPhoneNumber.AutoSize = true;
			this.radLabelActivateViaPhoneNumber.Name = "radLabelActivateViaPhoneNumber";
			// 
			// radTextBoxActivateViaPhoneSerialNumber
			// 
			this.radTextBoxActivateViaPhoneSerialNumber.Location = new System.Drawing.Point(36, 108);
			this.radTextBoxActivateViaPhoneSerialNumber.ReadOnly = true;
			this.radTextBoxActivateViaPhoneSerialNumber.Size = new System.Drawing.Size(300, 20);
			this.radTextBoxActivateViaPhoneSerialNumber.TabIndex = 0;
			this.radTextBoxActivateViaPhoneSerialNumber.Name = "radTextBoxActivateViaPhoneSerialNumber";
			// 
			// radTextBoxActivateViaPhoneActCode1
			// 
			this.radTextBoxActivateViaPhoneActCode1.Location = new System.Drawing.Point(36, 160);
			this.radTextBoxActivateViaPhoneActCode1.MaxLength = 4;
			this.radTextBoxActivateViaPhoneActCode1.Size = new System.Drawing.Size(56, 20);
			this.radTextBoxActivateViaPhoneActCode1.TabIndex = 1;
			this.radTextBoxActivateViaPhoneActCode1.TextChanging += new Telerik.WinControls.TextChangingEventHandler(this.radTextBoxSerialNumber_TextChanging);
			this.radTextBoxActivateViaPhoneActCode1.TextChanged += new System.EventHandler(this.radTextBoxSerialNumber_TextChanged);
			this.radTextBoxActivateViaPhoneActCode1.Name = "radTextBoxActivateViaPhoneActCode1";
			// 
			// radTextBoxActivateViaPhoneActCode2
			// 
			this.radTextBoxActivateViaPhoneActCode2.Location = new System.Drawing.Point(98, 160);
			this.radTextBoxActivateViaPhoneActCode2.MaxLength = 4;
			this.radTextBoxActivateViaPhoneActCode2.Size = new System.Drawing.Size(56, 20);
			this.radTextBoxActivateViaPhoneActCode2.TabIndex = 2;
			this.radTextBoxActivateViaPhoneActCode2.TextChanging += new Telerik.WinControls.TextChangingEventHandler(this.radTextBoxSerialNumber_TextChanging);
			this.radTextBoxActivateViaPhoneActCode2.TextChanged += new System.EventHandler(this.radTextBoxSerialNumber_TextChanged);
			this.radTextBoxActivateViaPhoneActCode2.Name = "radTextBoxActivateViaPhoneActCode2";
			// 
			// radTextBoxActivateViaPhoneActCode3
			// 
			this.radTextBoxActivateViaPhoneActCode3.Location = new System.Drawing.Point(160, 160);
			this.radTextBoxActivateViaPhoneActCode3.MaxLength = 4;
			this.radTextBoxActivateViaPhoneActCode3.Size = new System.Drawing.Size(56, 20);
			this.radTextBoxActivateViaPhoneActCode3.TabIndex = 3;
			this.radTextBoxActivateViaPhoneActCode3.TextChanging += new Telerik.WinControls.TextChangingEventHandler(this.radTextBoxSerialNumber_TextChanging);
			this.radTextBoxActivateViaPhoneActCode3.TextChanged += new System.EventHandler(this.radTextBoxSerialNumber_TextChanged);
			this.radTextBoxActivateViaPhoneActCode3.Name = "radTextBoxActivateViaPhoneActCode3";
			// 
			// radTextBoxActivateViaPhoneActCode4
			// 
			this.radTextBoxActivateViaPhoneActCode4.Location = new System.Drawing.Point(222, 160);
			this.radTextBoxActivateViaPhoneActCode4.MaxLength = 4;
			this.radTextBoxActivateViaPhoneActCode4.Size = new System.Drawing.Size(56, 20);
			this.radTextBoxActivateViaPhoneActCode4.TabIndex = 4;
			this.radTextBoxActivateViaPhoneActCode4.TextChanging += new Telerik.WinControls.TextChangingEventHandler(this.radTextBoxSerialNumber_TextChanging);
			this.radTextBoxActivateViaPhoneActCode4.TextChanged += new System.EventHandler(this.radTextBoxSerialNumber_TextChanged);
			this.radTextBoxActivateViaPhoneActCode4.Name = "radTextBoxActivateViaPhoneActCode4";
			// 
			// radTextBoxActivateViaPhoneActCode5
			// 
			this.radTextBoxActivateViaPhoneActCode5.Location = new System.Drawing.Point(284, 160);
			this.radTextBoxActivateViaPhoneActCode5.MaxLength = 4;
			this.radTextBoxActivateViaPhoneActCode5.Size = new System.Drawing.Size(56, 20);
			this.radTextBoxActivateViaPhoneActCode5.TabIndex = 5;
			this.radTextBoxActivateViaPhoneActCode5.TextChanging += new Telerik.WinControls.TextChangingEventHandler(this.radTextBoxSerialNumber_TextChanging);
			this.radTextBoxActivateViaPhoneActCode5.TextChanged += new System.EventHandler(this.radTextBoxSerialNumber_TextChanged);
			this.radTextBoxActivateViaPhoneActCode5.Name = "radTextBoxActivateViaPhoneActCode5";
			// 
			// radTextBoxActivateViaPhoneActCode6
			// 
			this.radTextBoxActivateViaPhoneActCode6.Location = new System.Drawing.Point(346, 160);
			this.radTextBoxActivateViaPhoneActCode6.MaxLength = 4;
			this.radTextBoxActivateViaPhoneActCode6.Size = new System.Drawing.Size(56, 20);
			this.radTextBoxActivateViaPhoneActCode6.TabIndex = 6;
			this.radTextBoxActivateViaPhoneActCode6.TextChanging += new Telerik.WinControls.TextChangingEventHandler(this.radTextBoxSerialNumber_TextChanging);
			this.radTextBoxActivateViaPhoneActCode6.TextChanged += new System.EventHandler(this.radTextBoxSerialNumber_TextChanged);
			this.radTextBoxActivateViaPhoneActCode6.Name = "radTextBoxActivateViaPhoneActCode6";
			// 
			// radTextBoxActivateViaPhoneActCode7
			// 
			this.radTextBoxActivateViaPhoneActCode7.Location = new System.Drawing.Point(408, 160);
			this.radTextBoxActivateViaPhoneActCode7.MaxLength = 4;
			this.radTextBoxActivateViaPhoneActCode7.Size = new System.Drawing.Size(56, 20);
			this.radTextBoxActivateViaPhoneActCode7.TabIndex = 7;
			this.radTextBoxActivateViaPhoneActCode7.TextChanging += new Telerik.WinControls.TextChangingEventHandler(this.radTextBoxSerialNumber_TextChanging);
			this.radTextBoxActivateViaPhoneActCode7.TextChanged += new System.EventHandler(this.radTextBoxSerialNumber_TextChanged);
			this.radTextBoxActivateViaPhoneActCode7.Name = "radTextBoxActivateViaPhoneActCode7";
			// 
			// radTextBoxActivateViaPhoneActCode8
			// 
			this.radTextBoxActivateViaPhoneActCode8.Location = new System.Drawing.Point(470, 160);
			this.radTextBoxActivateViaPhoneActCode8.MaxLength = 4;
			this.radTextBoxActivateViaPhoneActCode8.Size = new System.Drawing.Size(56, 20);
			this.radTextBoxActivateViaPhoneActCode8.TabIndex = 8;
			this.radTextBoxActivateViaPhoneActCode8.TextChanging += new Telerik.WinControls.TextChangingEventHandler(this.radTextBoxSerialNumber_TextChanging);
			this.radTextBoxActivateViaPhoneActCode8.TextChanged += new System.EventHandler(this.radTextBoxSerialNumber_TextChanged);
			this.radTextBoxActivateViaPhoneActCode8.Name = "radTextBoxActivateViaPhoneActCode8";
			// 
			// radLabelActivateViaPhoneErrorMessage
			// 
			this.radLabelActivateViaPhoneErrorMessage.Location = new System.Drawing.Point(36, 188);
			this.radLabelActivateViaPhoneErrorMessage.Size = new System.Drawing.Size(500, 36);
			this.radLabelActivateViaPhoneErrorMessage.AutoSize = false;
			this.radLabelActivateViaPhoneErrorMessage.ForeColor = System.Drawing.Color.Red;
			this.radLabelActivateViaPhoneErrorMessage.Visible = false;
			this.radLabelActivateViaPhoneErrorMessage.Name = "radLabelActivateViaPhoneErrorMessage";
			// 
			// radPanelCommand
			// 
			this.radPanelCommand.Controls.Add(this.radButtonBack);
			this.radPanelCommand.Controls.Add(this.radButtonNext);
			this.radPanelCommand.Location = new System.Drawing.Point(320, 344);
			this.radPanelCommand.Size = new System.Drawing.Size(232, 44);
			this.radPanelCommand.Name = "radPanelCommand";
			// 
			// radButtonBack
			// 
			this.radButtonBack.Location = new System.Drawing.Point(8, 8);
			this.radButtonBack.Size = new System.Drawing.Size(100, 28);
			this.radButtonBack.Visible = false;
			this.radButtonBack.Click += new System.EventHandler(this.radButtonBack_Click);
			this.radButtonBack.Name = "radButtonBack";
			// 
			// radButtonNext
			// 
			this.radButtonNext.Location = new System.Drawing.Point(120, 8);
			this.radButtonNext.Size = new System.Drawing.Size(100, 28);
			this.radButtonNext.Click += new System.EventHandler(this.radButtonNext_Click);
			this.radButtonNext.Name = "radButtonNext";
			// 
			// ActivationWizard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(560, 400);
			this.Controls.Add(this.radPanelCommand);
			this.Controls.Add(this.radPageViewWizard);
			this.Controls.Add(this.radPanelHeader);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "ActivationWizard";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.radPageViewWizard.ResumeLayout(false);
			this.radPageViewWizard.PerformLayout();
			this.radPanelHeader.ResumeLayout(false);
			this.radPanelHeader.PerformLayout();
			this.radPageViewPageActivationHasFailed.ResumeLayout(false);
			this.radPageViewPageActivationHasFailed.PerformLayout();
			this.radPageViewPageOtherActivationOptions.ResumeLayout(false);
			this.radPageViewPageOtherActivationOptions.PerformLayout();
			this.radPageViewPageActivateViaWeb.ResumeLayout(false);
			this.radPageViewPageActivateViaWeb.PerformLayout();
			this.radPageViewPageActivateViaPhone.ResumeLayout(false);
			this.radPageViewPageActivateViaPhone.PerformLayout();
			this.radPanelActivationHasFailedInfo.ResumeLayout(false);
			this.radPanelActivationHasFailedInfo.PerformLayout();
			this.radPanelOtherActivationOptionsInfo.ResumeLayout(false);
			this.radPanelOtherActivationOptionsInfo.PerformLayout();
			this.radPanelActivateViaWebInfo.ResumeLayout(false);
			this.radPanelActivateViaWebInfo.PerformLayout();
			this.radPanelActivateViaPhoneInfo.ResumeLayout(false);
			this.radPanelActivateViaPhoneInfo.PerformLayout();
			this.radPanelCommand.ResumeLayout(false);
			this.radPanelCommand.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}

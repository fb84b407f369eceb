using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace Lorvator.ActionPoint.Forms
{
	partial class PresentationSetupForm
	{
		/// <summary>
		/// Lays out the controls the dialog uses: a side bar (radPanelBar1) of three pages whose
		/// buttons choose a page of radTabStrip1 (general, session, logon, game, advanced, chart
		/// settings, chart layout, remotes), and OK/Cancel on a bottom panel. Texts come from Localize.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolTip1 = new ToolTip(this.components);
			this.radContextMenuLorvatorConnect = new RadContextMenu(this.components);
			this.radPanelBar1 = new RadPageView();
			this.radPageViewPage1 = new RadPageViewPage();
			this.radPageViewPage2 = new RadPageViewPage();
			this.radPageViewPage3 = new RadPageViewPage();
			this.radTabStrip1 = new RadPageView();
			this.radPageViewPage4 = new RadPageViewPage();
			this.radPageViewPage5 = new RadPageViewPage();
			this.radPageViewPage6 = new RadPageViewPage();
			this.radPageViewPage7 = new RadPageViewPage();
			this.radPageViewPage8 = new RadPageViewPage();
			this.radPageViewPage9 = new RadPageViewPage();
			this.radPageViewPage10 = new RadPageViewPage();
			this.radPageViewPage11 = new RadPageViewPage();
			this.panel1 = new Panel();
			this.SuspendLayout();
			//
			// radPanelBar1: the side bar
			//
			this.radButtonGeneralSettings = this.AddButton(this.radPageViewPage1, "radButtonGeneralSettings", 4, 8, this.radButtonGeneralSettings_Click);
			this.radButtonGeneralSessionSettings = this.AddButton(this.radPageViewPage1, "radButtonGeneralSessionSettings", 4, 40, this.radButtonGeneralSessionSettings_Click);
			this.radButtonGameSettings = this.AddButton(this.radPageViewPage1, "radButtonGameSettings", 4, 72, this.radButtonGameSettings_Click);
			this.radButtonSessionLogonSettings = this.AddButton(this.radPageViewPage2, "radButtonSessionLogonSettings", 4, 8, this.radButtonSessionLogonSettings_Click);
			this.radButtonSessionAdvancedSettings = this.AddButton(this.radPageViewPage2, "radButtonSessionAdvancedSettings", 4, 40, this.radButtonSessionAdvancedSettings_Click);
			this.radButtonQVRSettings = this.AddButton(this.radPageViewPage2, "radButtonQVRSettings", 4, 72, this.radButtonQVRSettings_Click);
			this.radButtonChartSettings = this.AddButton(this.radPageViewPage3, "radButtonChartSettings", 4, 8, this.radButtonChartSettings_Click);
			this.radButtonChartLayout = this.AddButton(this.radPageViewPage3, "radButtonChartLayout", 4, 40, this.radButtonChartLayout_Click);
			this.radPanelBar1.Controls.Add(this.radPageViewPage1);
			this.radPanelBar1.Controls.Add(this.radPageViewPage2);
			this.radPanelBar1.Controls.Add(this.radPageViewPage3);
			this.radPanelBar1.Name = "radPanelBar1";
			this.radPanelBar1.Dock = DockStyle.Left;
			this.radPanelBar1.Width = 170;
			//
			// radPageViewPage4: participants, results and presentation type
			//
			this.radGroupBoxParticipantSettings = this.AddGroupBox(this.radPageViewPage4, "radGroupBoxParticipantSettings", 8, 8, 500, 140);
			this.radRadioButtonParticipantsAnonymous = this.AddRadioButton(this.radGroupBoxParticipantSettings, "radRadioButtonParticipantsAnonymous", 12, 22, this.radRadioButtonParticipantsBrowse_ToggleStateChanged);
			this.radTextBoxAnon = this.AddTextBox(this.radGroupBoxParticipantSettings, "radTextBoxAnon", 260, 20);
			this.radRadioButtonParticipantsSelfForming = this.AddRadioButton(this.radGroupBoxParticipantSettings, "radRadioButtonParticipantsSelfForming", 12, 50, this.radRadioButtonParticipantsBrowse_ToggleStateChanged);
			this.radTextBoxSelfForming = this.AddTextBox(this.radGroupBoxParticipantSettings, "radTextBoxSelfForming", 260, 48);
			this.radRadioButtonParticipantsBrowse = this.AddRadioButton(this.radGroupBoxParticipantSettings, "radRadioButtonParticipantsBrowse", 12, 78, this.radRadioButtonParticipantsBrowse_ToggleStateChanged);
			this.radTextBoxQPLPath = this.AddTextBox(this.radGroupBoxParticipantSettings, "radTextBoxQPLPath", 160, 76);
			this.radTextBoxQPLPath.Width = 230;
			this.radButtonBrowseQPL = this.AddButton(this.radGroupBoxParticipantSettings, "radButtonBrowseQPL", 400, 75, this.radButtonBrowseQPL_Click);
			this.radButtonBrowseQPL.Text = "...";
			this.radRadioButtonParticipantsLorvatorConnect = this.AddRadioButton(this.radGroupBoxParticipantSettings, "radRadioButtonParticipantsLorvatorConnect", 12, 106, this.radRadioButtonParticipantsBrowse_ToggleStateChanged);
			this.radComboBoxLorvatorConnect = this.AddDropDownList(this.radGroupBoxParticipantSettings, "radComboBoxLorvatorConnect", 160, 104, null);
			this.radComboBoxLorvatorConnect.Click += new System.EventHandler(this.radComboBoxLorvatorConnect_Click);
			this.radGroupBoxResultSettings = this.AddGroupBox(this.radPageViewPage4, "radGroupBoxResultSettings", 8, 156, 500, 140);
			this.radRadioButtonSaveNone = this.AddRadioButton(this.radGroupBoxResultSettings, "radRadioButtonSaveNone", 12, 22, this.radRadioButtonSaveNone_ToggleStateChanged);
			this.radRadioButtonSaveQPL = this.AddRadioButton(this.radGroupBoxResultSettings, "radRadioButtonSaveQPL", 12, 50, this.radRadioButtonSaveNone_ToggleStateChanged);
			this.radTextBoxSavePath = this.AddTextBox(this.radGroupBoxResultSettings, "radTextBoxSavePath", 160, 48);
			this.radTextBoxSavePath.Width = 230;
			this.radButtonBrowseQRX = this.AddButton(this.radGroupBoxResultSettings, "radButtonBrowseQRX", 400, 47, this.radButtonBrowseQRX_Click);
			this.radButtonBrowseQRX.Text = "...";
			this.radRadioButtonSaveAuto = this.AddRadioButton(this.radGroupBoxResultSettings, "radRadioButtonSaveAuto", 12, 78, this.radRadioButtonSaveNone_ToggleStateChanged);
			this.radComboBoxAutoSave = this.AddDropDownList(this.radGroupBoxResultSettings, "radComboBoxAutoSave", 160, 76, this.radComboBoxAutoSave_SelectedIndexChanged);
			this.radButtonBrowseAutoSaveFolder = this.AddButton(this.radGroupBoxResultSettings, "radButtonBrowseAutoSaveFolder", 400, 75, this.radButtonBrowseAutoSaveFolder_Click);
			this.radButtonBrowseAutoSaveFolder.Text = "...";
			this.radLabelAutoSavePath = this.AddLabel(this.radGroupBoxResultSettings, "radLabelAutoSavePath", 12, 110);
			this.radLabelAutoSavePath.AutoSize = false;
			this.radLabelAutoSavePath.Size = new Size(476, 20);
			this.radComboBoxPresentationType = this.AddDropDownList(this.radPageViewPage4, "radComboBoxPresentationType", 20, 306, this.radComboBoxPresentationType_SelectedIndexChanged);
			this.radComboBoxPresentationType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.radCheckBoxShowAllSlides = this.AddCheckBox(this.radPageViewPage4, "radCheckBoxShowAllSlides", 260, 306, null);
			//
			// radPageViewPage5: session settings and timer
			//
			this.radGroupBoxSessionSettings = this.AddGroupBox(this.radPageViewPage5, "radGroupBoxSessionSettings", 8, 8, 500, 84);
			this.radCheckBoxUseFeedback = this.AddCheckBox(this.radGroupBoxSessionSettings, "radCheckBoxUseFeedback", 12, 22, null);
			this.radCheckBoxAllowChangeAnswer = this.AddCheckBox(this.radGroupBoxSessionSettings, "radCheckBoxAllowChangeAnswer", 12, 50, null);
			this.radGroupBoxTimer = this.AddGroupBox(this.radPageViewPage5, "radGroupBoxTimer", 8, 100, 500, 112);
			this.radRadioButtonTimerNone = this.AddRadioButton(this.radGroupBoxTimer, "radRadioButtonTimerNone", 12, 22, null);
			this.radRadioButtonTimerSlide = this.AddRadioButton(this.radGroupBoxTimer, "radRadioButtonTimerSlide", 12, 50, null);
			this.radRadioButtonTimerGlobal = this.AddRadioButton(this.radGroupBoxTimer, "radRadioButtonTimerGlobal", 12, 78, this.radRadioButtonTimerGlobal_ToggleStateChanged);
			this.radTextBoxTimer = this.AddTextBox(this.radGroupBoxTimer, "radTextBoxTimer", 260, 76);
			this.radTextBoxTimer.Validating += new System.ComponentModel.CancelEventHandler(this.radTextBoxTimer_Validating);
			this.radLabelTimerSeconds = this.AddLabel(this.radGroupBoxTimer, "radLabelTimerSeconds", 320, 78);
			//
			// radPageViewPage6: logon settings
			//
			this.radGroupBoxLogonSettings = this.AddGroupBox(this.radPageViewPage6, "radGroupBoxLogonSettings", 8, 8, 500, 170);
			this.radCheckBoxUseLogin = this.AddCheckBox(this.radGroupBoxLogonSettings, "radCheckBoxUseLogin", 12, 24, this.radCheckBoxUseLogin_ToggleStateChanged);
			this.radCheckBoxShowLoginScreen = this.AddCheckBox(this.radGroupBoxLogonSettings, "radCheckBoxShowLoginScreen", 32, 52, null);
			this.radCheckBoxAddAndAllow = this.AddCheckBox(this.radGroupBoxLogonSettings, "radCheckBoxAddAndAllow", 32, 80, null);
			this.radCheckBoxDenyLoginTimeout = this.AddCheckBox(this.radGroupBoxLogonSettings, "radCheckBoxDenyLoginTimeout", 32, 108, this.radCheckBoxDenyLoginTimeout_ToggleStateChanged);
			this.radTextBoxLoginTimeout = this.AddTextBox(this.radGroupBoxLogonSettings, "radTextBoxLoginTimeout", 52, 136);
			this.radLabelDenyTimeMinutes = this.AddLabel(this.radGroupBoxLogonSettings, "radLabelDenyTimeMinutes", 112, 138);
			//
			// radPageViewPage7: Quandary game
			//
			this.radGroupBoxGameQuandaryTopics = this.AddGroupBox(this.radPageViewPage7, "radGroupBoxGameQuandaryTopics", 8, 8, 500, 180);
			this.radGridViewGameQuandaryTopics = new RadGridView();
			this.radGridViewGameQuandaryTopics.Name = "radGridViewGameQuandaryTopics";
			this.radGridViewGameQuandaryTopics.Location = new Point(12, 22);
			this.radGridViewGameQuandaryTopics.Size = new Size(476, 148);
			this.radGridViewGameQuandaryTopics.AllowAddNewRow = false;
			this.radGridViewGameQuandaryTopics.Columns.AddRange(
				new GridViewTextBoxColumn("columnTopicName", null),
				new GridViewTextBoxColumn("columnSlideRange", null));
			this.radGridViewGameQuandaryTopics.CellValidating += new CellValidatingEventHandler(this.radGridViewGameQuandaryTopics_CellValidating);
			this.radGridViewGameQuandaryTopics.KeyPress += new KeyPressEventHandler(this.radGridViewGameQuandaryTopics_KeyPress);
			this.radGroupBoxGameQuandaryTopics.Controls.Add(this.radGridViewGameQuandaryTopics);
			this.radGroupBoxGameScoring = this.AddGroupBox(this.radPageViewPage7, "radGroupBoxGameScoring", 8, 196, 500, 80);
			this.radRadioButtonFirstCorrectWins = this.AddRadioButton(this.radGroupBoxGameScoring, "radRadioButtonFirstCorrectWins", 12, 22, null);
			this.radRadioButtonPointsBasedOnPercentage = this.AddRadioButton(this.radGroupBoxGameScoring, "radRadioButtonPointsBasedOnPercentage", 12, 50, null);
			this.radGroupBoxGamesTeams = this.AddGroupBox(this.radPageViewPage7, "radGroupBoxGamesTeams", 8, 284, 500, 80);
			this.radGroupBoxGamesTeams.Click += new System.EventHandler(this.radGroupBoxTeams_Click);
			this.radLabelNumberOfTeams = this.AddLabel(this.radGroupBoxGamesTeams, "radLabelNumberOfTeams", 12, 24);
			this.radSpinEditorNumTeams = new RadSpinEditor();
			this.radSpinEditorNumTeams.Name = "radSpinEditorNumTeams";
			this.radSpinEditorNumTeams.Location = new Point(200, 22);
			this.radSpinEditorNumTeams.Width = 60;
			this.radSpinEditorNumTeams.Minimum = 2;
			this.radSpinEditorNumTeams.Maximum = 8;
			this.radSpinEditorNumTeams.Value = 8;
			this.radGroupBoxGamesTeams.Controls.Add(this.radSpinEditorNumTeams);
			this.radCheckBoxUseQPLTeams = this.AddCheckBox(this.radGroupBoxGamesTeams, "radCheckBoxUseQPLTeams", 12, 50, null);
			//
			// radPageViewPage8: advanced settings
			//
			this.radGroupBoxAdvancedSettings = this.AddGroupBox(this.radPageViewPage8, "radGroupBoxAdvancedSettings", 8, 8, 500, 110);
			this.radCheckBoxAllowPreviousSlide = this.AddCheckBox(this.radGroupBoxAdvancedSettings, "radCheckBoxAllowPreviousSlide", 12, 22, null);
			this.radCheckBoxConfirmUserID = this.AddCheckBox(this.radGroupBoxAdvancedSettings, "radCheckBoxConfirmUserID", 12, 50, null);
			this.radCheckBoxAllowSkippedQuestions = this.AddCheckBox(this.radGroupBoxAdvancedSettings, "radCheckBoxAllowSkippedQuestions", 12, 78, null);
			this.radGroupBoxAdvancedHardwareSettings = this.AddGroupBox(this.radPageViewPage8, "radGroupBoxAdvancedHardwareSettings", 8, 126, 500, 170);
			this.radCheckBoxResetComPort = this.AddCheckBox(this.radGroupBoxAdvancedHardwareSettings, "radCheckBoxResetComPort", 12, 22, null);
			this.radCheckBoxAudioFeedback = this.AddCheckBox(this.radGroupBoxAdvancedHardwareSettings, "radCheckBoxAudioFeedback", 12, 50, null);
			this.radCheckBoxNoSend = this.AddCheckBox(this.radGroupBoxAdvancedHardwareSettings, "radCheckBoxNoSend", 12, 78, null);
			this.radCheckBoxShowScore = this.AddCheckBox(this.radGroupBoxAdvancedHardwareSettings, "radCheckBoxShowScore", 12, 106, null);
			this.radCheckBoxTurnOffRemotes = this.AddCheckBox(this.radGroupBoxAdvancedHardwareSettings, "radCheckBoxTurnOffRemotes", 12, 134, null);
			this.radCheckBoxLoginSessionID = this.AddCheckBox(this.radGroupBoxAdvancedHardwareSettings, "radCheckBoxLoginSessionID", 256, 22, null);
			this.radCheckBoxLoginUserID = this.AddCheckBox(this.radGroupBoxAdvancedHardwareSettings, "radCheckBoxLoginUserID", 256, 50, null);
			this.radCheckBoxSessionSessionID = this.AddCheckBox(this.radGroupBoxAdvancedHardwareSettings, "radCheckBoxSessionSessionID", 256, 78, null);
			this.radCheckBoxSessionUserID = this.AddCheckBox(this.radGroupBoxAdvancedHardwareSettings, "radCheckBoxSessionUserID", 256, 106, null);
			this.radCheckBoxQ2HideKey = this.AddCheckBox(this.radGroupBoxAdvancedHardwareSettings, "radCheckBoxQ2HideKey", 256, 134, null);
			//
			// radPageViewPage9: chart settings with a sample chart
			//
			this.radGroupBoxChartSettings = this.AddGroupBox(this.radPageViewPage9, "radGroupBoxChartSettings", 8, 8, 500, 360);
			this.radCheckBoxShowAnswerInChart = this.AddCheckBox(this.radGroupBoxChartSettings, "radCheckBoxShowAnswerInChart", 12, 22, this.radCheckBoxShowAnswerInChart_ToggleStateChanged);
			this.radCheckBoxChartBackground = this.AddCheckBox(this.radGroupBoxChartSettings, "radCheckBoxChartBackground", 12, 50, this.radCheckBoxChartBackground_ToggleStateChanged);
			this.radTextBoxChartBackground = this.AddTextBox(this.radGroupBoxChartSettings, "radTextBoxChartBackground", 160, 76);
			this.radTextBoxChartBackground.Width = 230;
			this.radButtonChartBackground = this.AddButton(this.radGroupBoxChartSettings, "radButtonChartBackground", 400, 75, this.radButtonChartBackground_Click);
			this.radButtonChartBackground.Text = "...";
			this.radChartView1 = new RadChartView();
			this.radChartView1.Name = "radChartView1";
			this.radChartView1.Location = new Point(12, 110);
			this.radChartView1.Size = new Size(476, 240);
			BarSeries barSeries1 = new BarSeries();
			barSeries1.DataPoints.Add(new CategoricalDataPoint(3, "A"));
			barSeries1.DataPoints.Add(new CategoricalDataPoint(5, "B"));
			barSeries1.DataPoints.Add(new CategoricalDataPoint(9, "C"));
			barSeries1.DataPoints.Add(new CategoricalDataPoint(2, "D"));
			this.radChartView1.Series.Add(barSeries1);
			this.radGroupBoxChartSettings.Controls.Add(this.radChartView1);
			//
			// radPageViewPage10: chart layout
			//
			this.radGroupBoxChartLayout = this.AddGroupBox(this.radPageViewPage10, "radGroupBoxChartLayout", 8, 8, 500, 360);
			this.radCarousel1 = new RadCarousel();
			this.radCarousel1.Name = "radCarousel1";
			this.radCarousel1.Location = new Point(12, 22);
			this.radCarousel1.Size = new Size(476, 328);
			Image[] chartImages = {
				Properties.Resources.c1, Properties.Resources.c2, Properties.Resources.c3, Properties.Resources.c4,
				Properties.Resources.c5, Properties.Resources.c6, Properties.Resources.c7, Properties.Resources.c8,
				Properties.Resources.c9, Properties.Resources.c10, Properties.Resources.c11, Properties.Resources.c12,
				Properties.Resources.c13, Properties.Resources.c14, Properties.Resources.c15, Properties.Resources.c16,
				Properties.Resources.c17, Properties.Resources.c18, Properties.Resources.c19, Properties.Resources.c20,
				Properties.Resources.c21, Properties.Resources.c22, Properties.Resources.c23 };
			RadImageButtonElement[] chartItems = new RadImageButtonElement[chartImages.Length];
			for (int i = 0; i < chartItems.Length; i++)
			{
				chartItems[i] = new RadImageButtonElement();
				chartItems[i].Name = "radImageButtonElement" + (i + 1);
				chartItems[i].Image = chartImages[i];
				this.radCarousel1.Items.Add(chartItems[i]);
			}
			this.radImageButtonElement1 = chartItems[0];
			this.radImageButtonElement2 = chartItems[1];
			this.radImageButtonElement3 = chartItems[2];
			this.radImageButtonElement4 = chartItems[3];
			this.radImageButtonElement5 = chartItems[4];
			this.radImageButtonElement6 = chartItems[5];
			this.radImageButtonElement7 = chartItems[6];
			this.radImageButtonElement8 = chartItems[7];
			this.radImageButtonElement9 = chartItems[8];
			this.radImageButtonElement10 = chartItems[9];
			this.radImageButtonElement11 = chartItems[10];
			this.radImageButtonElement12 = chartItems[11];
			this.radImageButtonElement13 = chartItems[12];
			this.radImageButtonElement14 = chartItems[13];
			this.radImageButtonElement15 = chartItems[14];
			this.radImageButtonElement16 = chartItems[15];
			this.radImageButtonElement17 = chartItems[16];
			this.radImageButtonElement18 = chartItems[17];
			this.radImageButtonElement19 = chartItems[18];
			this.radImageButtonElement20 = chartItems[19];
			this.radImageButtonElement21 = chartItems[20];
			this.radImageButtonElement22 = chartItems[21];
			this.radImageButtonElement23 = chartItems[22];
			this.radGroupBoxChartLayout.Controls.Add(this.radCarousel1);
			//
			// radPageViewPage11: hardware and virtual remotes
			//
			this.radGroupBox2 = this.AddGroupBox(this.radPageViewPage11, "radGroupBox2", 8, 8, 500, 370);
			this.radGroupBoxHardwareSettings = this.AddGroupBox(this.radGroupBox2, "radGroupBoxHardwareSettings", 8, 18, 484, 140);
			this.radLabelHostMode = this.AddLabel(this.radGroupBoxHardwareSettings, "radLabelHostMode", 12, 20);
			this.radGridViewHosts = new RadGridView();
			this.radGridViewHosts.Name = "radGridViewHosts";
			this.radGridViewHosts.Location = new Point(12, 42);
			this.radGridViewHosts.Size = new Size(460, 90);
			this.radGridViewHosts.AllowAddNewRow = false;
			this.radGridViewHosts.Columns.AddRange(
				new GridViewCheckBoxColumn("columnSelected", null),
				new GridViewTextBoxColumn("columnHostName", null),
				new GridViewTextBoxColumn("columnHostSession", null),
				new GridViewTextBoxColumn("columnUserSession", null),
				new GridViewTextBoxColumn("columnVersion", null),
				new GridViewTextBoxColumn("columnChannel", null));
			this.radGroupBoxHardwareSettings.Controls.Add(this.radGridViewHosts);
			this.radGroupBoxWebQVR = this.AddGroupBox(this.radGroupBox2, "radGroupBoxWebQVR", 8, 164, 484, 80);
			this.radCheckBoxWebQVREnabled = this.AddCheckBox(this.radGroupBoxWebQVR, "radCheckBoxWebQVREnabled", 12, 22, this.radCheckBoxWebQVREnabled_ToggleStateChanged);
			this.radLabelWebSessionKey = this.AddLabel(this.radGroupBoxWebQVR, "radLabelWebSessionKey", 12, 52);
			this.radDropDownButtonSessionKey = new RadDropDownButton();
			this.radDropDownButtonSessionKey.Name = "radDropDownButtonSessionKey";
			this.radDropDownButtonSessionKey.Location = new Point(160, 48);
			this.radDropDownButtonSessionKey.Size = new Size(250, 24);
			this.radDropDownButtonSessionKey.Enabled = false;
			this.radGroupBoxWebQVR.Controls.Add(this.radDropDownButtonSessionKey);
			this.radGroupBoxLocalQVR = this.AddGroupBox(this.radGroupBox2, "radGroupBoxLocalQVR", 8, 250, 484, 112);
			this.radGroupBoxLocalQVR.Click += new System.EventHandler(this.radGroupBoxLocalQVR_Click);
			this.radCheckBoxLocalQVR = this.AddCheckBox(this.radGroupBoxLocalQVR, "radCheckBoxLocalQVR", 12, 22, null);
			this.radLabelServerName = this.AddLabel(this.radGroupBoxLocalQVR, "radLabelServerName", 12, 52);
			this.radTextBoxServerName = this.AddTextBox(this.radGroupBoxLocalQVR, "radTextBoxServerName", 120, 50);
			this.radTextBoxServerName.Width = 160;
			this.radLabelServerPort = this.AddLabel(this.radGroupBoxLocalQVR, "radLabelServerPort", 300, 52);
			this.radTextBoxServerPort = this.AddTextBox(this.radGroupBoxLocalQVR, "radTextBoxServerPort", 380, 50);
			this.radCheckBoxQVRStreaming = this.AddCheckBox(this.radGroupBoxLocalQVR, "radCheckBoxQVRStreaming", 12, 82, null);
			this.radCheckBoxAllowMessaging = this.AddCheckBox(this.radGroupBoxLocalQVR, "radCheckBoxAllowMessaging", 256, 82, null);
			//
			// radTabStrip1
			//
			this.radTabStrip1.Controls.Add(this.radPageViewPage4);
			this.radTabStrip1.Controls.Add(this.radPageViewPage5);
			this.radTabStrip1.Controls.Add(this.radPageViewPage6);
			this.radTabStrip1.Controls.Add(this.radPageViewPage7);
			this.radTabStrip1.Controls.Add(this.radPageViewPage8);
			this.radTabStrip1.Controls.Add(this.radPageViewPage9);
			this.radTabStrip1.Controls.Add(this.radPageViewPage10);
			this.radTabStrip1.Controls.Add(this.radPageViewPage11);
			this.radTabStrip1.Name = "radTabStrip1";
			this.radTabStrip1.Dock = DockStyle.Fill;
			//
			// panel1
			//
			this.radButtonOK = this.AddButton(this.panel1, "radButtonOK", 500, 8, this.radButtonOK_Click);
			this.radButtonCancel = this.AddButton(this.panel1, "radButtonCancel", 600, 8, this.radButtonCancel_Click);
			this.panel1.Name = "panel1";
			this.panel1.Dock = DockStyle.Bottom;
			this.panel1.Height = 40;
			//
			// PresentationSetupForm
			//
			this.CancelButton = this.radButtonCancel;
			this.ClientSize = new Size(700, 480);
			this.Controls.Add(this.radTabStrip1);
			this.Controls.Add(this.radPanelBar1);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PresentationSetupForm";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Load += new System.EventHandler(this.PresentationSetupForm_Load);
			this.ResumeLayout(false);
		}

		private RadLabel AddLabel(Control parent, string name, int x, int y)
		{
			RadLabel label = new RadLabel();
			label.Name = name;
			label.AutoSize = true;
			label.Location = new Point(x, y);
			parent.Controls.Add(label);
			return label;
		}

		private RadGroupBox AddGroupBox(Control parent, string name, int x, int y, int width, int height)
		{
			RadGroupBox box = new RadGroupBox();
			box.Name = name;
			box.Location = new Point(x, y);
			box.Size = new Size(width, height);
			parent.Controls.Add(box);
			return box;
		}

		private RadCheckBox AddCheckBox(Control parent, string name, int x, int y, StateChangedEventHandler toggled)
		{
			RadCheckBox box = new RadCheckBox();
			box.Name = name;
			box.Location = new Point(x, y);
			box.Size = new Size(230, 20);
			if (toggled != null)
				box.ToggleStateChanged += toggled;
			parent.Controls.Add(box);
			return box;
		}

		private RadRadioButton AddRadioButton(Control parent, string name, int x, int y, StateChangedEventHandler toggled)
		{
			RadRadioButton button = new RadRadioButton();
			button.Name = name;
			button.Location = new Point(x, y);
			button.Size = new Size(140, 20);
			if (toggled != null)
				button.ToggleStateChanged += toggled;
			parent.Controls.Add(button);
			return button;
		}

		private RadTextBox AddTextBox(Control parent, string name, int x, int y)
		{
			RadTextBox box = new RadTextBox();
			box.Name = name;
			box.Location = new Point(x, y);
			box.Width = 54;
			parent.Controls.Add(box);
			return box;
		}

		private RadButton AddButton(Control parent, string name, int x, int y, System.EventHandler click)
		{
			RadButton button = new RadButton();
			button.Name = name;
			button.Location = new Point(x, y);
			button.Size = new Size(92, 24);
			button.Click += click;
			parent.Controls.Add(button);
			return button;
		}

		private RadDropDownList AddDropDownList(Control parent, string name, int x, int y, System.EventHandler selectedIndexChanged)
		{
			RadDropDownList list = new RadDropDownList();
			list.Name = name;
			list.Location = new Point(x, y);
			list.Width = 230;
			if (selectedIndexChanged != null)
				list.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(selectedIndexChanged);
			parent.Controls.Add(list);
			return list;
		}
	}
}

using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace Lorvator.ActionPoint.Forms
{
	partial class PresentationSetup2
	{
		/// <summary>
		/// Lays out the controls the dialog declares: four pages (session, login, chart, devices)
		/// and Help/OK/Cancel on a bottom panel. Texts come from Localize.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.radThemeManager1 = new Telerik.WinControls.RadThemeManager();
			this.office2007SilverTheme1 = new Telerik.WinControls.Themes.Office2007SilverTheme();
			this.windows7Theme1 = new Telerik.WinControls.Themes.Windows7Theme();
			this.office2007BlackTheme1 = new Telerik.WinControls.Themes.Office2007BlackTheme();
			this.office2010SilverTheme1 = new Telerik.WinControls.Themes.Office2010SilverTheme();
			this.radPageView1 = new RadPageView();
			this.radPageViewPagePresentationSettings = new RadPageViewPage();
			this.radPageViewPageLogin = new RadPageViewPage();
			this.radPageViewPageChartSettings = new RadPageViewPage();
			this.radPageViewPageDeviceSettings = new RadPageViewPage();
			this.radPanelBottom = new RadPanel();
			this.SuspendLayout();
			//
			// radPageViewPagePresentationSettings
			//
			this.radLabelSessionSettings = this.AddLabel(this.radPageViewPagePresentationSettings, "radLabelSessionSettings", 12, 10);
			this.radLabelPresentAs = this.AddLabel(this.radPageViewPagePresentationSettings, "radLabelPresentAs", 12, 40);
			this.radDropDownButtonPresentationType = this.AddDropDown(this.radPageViewPagePresentationSettings, "radDropDownButtonPresentationType", 160, 38);
			this.radLabelParticipantList = this.AddLabel(this.radPageViewPagePresentationSettings, "radLabelParticipantList", 12, 72);
			this.radDropDownButtonParticipants = this.AddDropDown(this.radPageViewPagePresentationSettings, "radDropDownButtonParticipants", 160, 70);
			this.radMenuItemParticipantsBrowse = this.AddMenuItem(this.radDropDownButtonParticipants, "radMenuItemParticipantsBrowse", this.radMenuItemParticipants_Click);
			this.radMenuItemParticipantsAnonymous = this.AddMenuItem(this.radDropDownButtonParticipants, "radMenuItemParticipantsAnonymous", this.radMenuItemParticipants_Click);
			this.radMenuItemParticipantsSelfForming = this.AddMenuItem(this.radDropDownButtonParticipants, "radMenuItemParticipantsSelfForming", this.radMenuItemParticipants_Click);
			this.radMenuSeparatorItem1 = new RadMenuSeparatorItem();
			this.radDropDownButtonParticipants.Items.Add(this.radMenuSeparatorItem1);
			this.radMenuItemParticipantsConnect = this.AddMenuItem(this.radDropDownButtonParticipants, "radMenuItemParticipantsConnect", null);
			this.radLabelSaveAs = this.AddLabel(this.radPageViewPagePresentationSettings, "radLabelSaveAs", 12, 104);
			this.radDropDownButtonResults = this.AddDropDown(this.radPageViewPagePresentationSettings, "radDropDownButtonResults", 160, 102);
			this.radMenuItemResultsDoNotSave = this.AddMenuItem(this.radDropDownButtonResults, "radMenuItemResultsDoNotSave", this.radMenuItemResultsDoNotSave_Click);
			this.radMenuItemResultsSaveAs = this.AddMenuItem(this.radDropDownButtonResults, "radMenuItemResultsSaveAs", this.radMenuItemResultsDoNotSave_Click);
			this.radMenuItemResultsAutoSave = this.AddMenuItem(this.radDropDownButtonResults, "radMenuItemResultsAutoSave", this.radMenuItemResultsDoNotSave_Click);
			this.radMenuSeparatorItem2 = new RadMenuSeparatorItem();
			this.radDropDownButtonResults.Items.Add(this.radMenuSeparatorItem2);
			this.radMenuItemResultsContentManager = this.AddMenuItem(this.radDropDownButtonResults, "radMenuItemResultsContentManager", this.radMenuItemResultsContentManager_Click);
			this.radLabelTimer = this.AddLabel(this.radPageViewPagePresentationSettings, "radLabelTimer", 12, 136);
			this.radDropDownButtonTimer = this.AddDropDown(this.radPageViewPagePresentationSettings, "radDropDownButtonTimer", 160, 134);
			this.radMenuItemTimerNone = this.AddMenuItem(this.radDropDownButtonTimer, "radMenuItemTimerNone", this.radMenuItemTimerNone_Click);
			this.radMenuItemTimerSlide = this.AddMenuItem(this.radDropDownButtonTimer, "radMenuItemTimerSlide", this.radMenuItemTimerNone_Click);
			this.radMenuItemTimerGlobal = this.AddMenuItem(this.radDropDownButtonTimer, "radMenuItemTimerGlobal", this.radMenuItemTimerNone_Click);
			this.radTextBoxGlobalTimer = this.AddTextBox(this.radPageViewPagePresentationSettings, "radTextBoxGlobalTimer", 380, 134);
			this.radLabelTimerSeconds = this.AddLabel(this.radPageViewPagePresentationSettings, "radLabelTimerSeconds", 440, 136);
			this.radCheckBoxGlobalPoints = this.AddCheckBox(this.radPageViewPagePresentationSettings, "radCheckBoxGlobalPoints", 12, 168);
			this.radTextBoxGlobalPoints = this.AddTextBox(this.radPageViewPagePresentationSettings, "radTextBoxGlobalPoints", 380, 166);
			this.radLabelPoints = this.AddLabel(this.radPageViewPagePresentationSettings, "radLabelPoints", 440, 168);
			this.radCheckBoxAllowChangedAnswers = this.AddCheckBox(this.radPageViewPagePresentationSettings, "radCheckBoxAllowChangedAnswers", 12, 196);
			this.radCheckBoxUseFeedback = this.AddCheckBox(this.radPageViewPagePresentationSettings, "radCheckBoxUseFeedback", 12, 224);
			this.radCheckBoxSelfPacedShowAnswers = this.AddCheckBox(this.radPageViewPagePresentationSettings, "radCheckBoxSelfPacedShowAnswers", 12, 252);
			this.radCheckBoxRandomizeQuestions = this.AddCheckBox(this.radPageViewPagePresentationSettings, "radCheckBoxRandomizeQuestions", 12, 280);
			this.radButtonQuandarySettings = this.AddButton(this.radPageViewPagePresentationSettings, "radButtonQuandarySettings", 12, 312, this.radButtonQuandarySettings_Click);
			this.linkLabelAdvancedSettings = new System.Windows.Forms.LinkLabel();
			this.linkLabelAdvancedSettings.Name = "linkLabelAdvancedSettings";
			this.linkLabelAdvancedSettings.Location = new Point(12, 350);
			this.linkLabelAdvancedSettings.AutoSize = true;
			this.linkLabelAdvancedSettings.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabelAdvancedSettings_LinkClicked);
			this.radPageViewPagePresentationSettings.Controls.Add(this.linkLabelAdvancedSettings);
			this.radPageViewPagePresentationSettings.Name = "radPageViewPagePresentationSettings";
			//
			// radPageViewPageLogin
			//
			this.radGroupBoxLogonSettings = new RadGroupBox();
			this.radGroupBoxLogonSettings.Name = "radGroupBoxLogonSettings";
			this.radGroupBoxLogonSettings.Location = new Point(8, 8);
			this.radGroupBoxLogonSettings.Size = new Size(500, 170);
			this.radGroupBoxLogonSettings.Click += new System.EventHandler(this.radGroupBoxLogonSettings_Click);
			this.radPageViewPageLogin.Controls.Add(this.radGroupBoxLogonSettings);
			this.radCheckBoxUseLogin = this.AddCheckBox(this.radGroupBoxLogonSettings, "radCheckBoxUseLogin", 12, 24);
			this.radCheckBoxUseLogin.ToggleStateChanged += new StateChangedEventHandler(this.radCheckBoxUseLogin_ToggleStateChanged);
			this.radCheckBoxShowLoginScreen = this.AddCheckBox(this.radGroupBoxLogonSettings, "radCheckBoxShowLoginScreen", 32, 52);
			this.radCheckBoxAddAndAllow = this.AddCheckBox(this.radGroupBoxLogonSettings, "radCheckBoxAddAndAllow", 32, 80);
			this.radCheckBoxDenyLoginTimeout = this.AddCheckBox(this.radGroupBoxLogonSettings, "radCheckBoxDenyLoginTimeout", 32, 108);
			this.radTextBoxLoginTimeout = this.AddTextBox(this.radGroupBoxLogonSettings, "radTextBoxLoginTimeout", 52, 136);
			this.radLabelDenyTimeMinutes = this.AddLabel(this.radGroupBoxLogonSettings, "radLabelDenyTimeMinutes", 112, 138);
			this.radPageViewPageLogin.Name = "radPageViewPageLogin";
			//
			// radPageViewPageChartSettings
			//
			this.radGroupBoxChart = new RadGroupBox();
			this.radGroupBoxChart.Name = "radGroupBoxChart";
			this.radGroupBoxChart.Location = new Point(8, 8);
			this.radGroupBoxChart.Size = new Size(500, 380);
			this.radPageViewPageChartSettings.Controls.Add(this.radGroupBoxChart);
			this.radCheckBoxChartShowAnswers = this.AddCheckBox(this.radGroupBoxChart, "radCheckBoxChartShowAnswers", 12, 24);
			this.radLabelChartBackGround = this.AddLabel(this.radGroupBoxChart, "radLabelChartBackGround", 12, 54);
			this.radLabelBackground = this.AddLabel(this.radGroupBoxChart, "radLabelBackground", 12, 54);
			this.radDropDownButtonChartBackground = this.AddDropDown(this.radGroupBoxChart, "radDropDownButtonChartBackground", 160, 52);
			this.radMenuItemChartBackgroundNone = this.AddMenuItem(this.radDropDownButtonChartBackground, "radMenuItemChartBackgroundNone", this.radMenuItemChartBackgroundNone_Click);
			this.radMenuItemChartBackgroundBrowse = this.AddMenuItem(this.radDropDownButtonChartBackground, "radMenuItemChartBackgroundBrowse", this.radMenuItemChartBackgroundBrowse_Click);
			this.radDropDownButton1 = this.AddDropDown(this.radGroupBoxChart, "radDropDownButton1", 380, 52);
			this.radDropDownButton1.Visible = false;
			this.radScrollablePanel1 = new RadScrollablePanel();
			this.radScrollablePanel1.Name = "radScrollablePanel1";
			this.radScrollablePanel1.Location = new Point(12, 86);
			this.radScrollablePanel1.Size = new Size(476, 284);
			this.radGroupBoxChart.Controls.Add(this.radScrollablePanel1);
			this.radPageViewPageChartSettings.Name = "radPageViewPageChartSettings";
			//
			// radPageViewPageDeviceSettings
			//
			this.radLabel1 = this.AddLabel(this.radPageViewPageDeviceSettings, "radLabel1", 12, 10);
			this.radLabelHostMode = this.AddLabel(this.radPageViewPageDeviceSettings, "radLabelHostMode", 160, 10);
			this.radGridViewHosts = new RadGridView();
			this.radGridViewHosts.Name = "radGridViewHosts";
			this.radGridViewHosts.Location = new Point(12, 34);
			this.radGridViewHosts.Size = new Size(496, 110);
			this.radGridViewHosts.AllowAddNewRow = false;
			this.radGridViewHosts.Columns.AddRange(
				new GridViewCheckBoxColumn("columnSelected", null),
				new GridViewTextBoxColumn("columnHostName", null),
				new GridViewTextBoxColumn("columnHostSession", null),
				new GridViewTextBoxColumn("columnUserSession", null),
				new GridViewTextBoxColumn("columnVersion", null),
				new GridViewTextBoxColumn("columnChannel", null));
			this.radPageViewPageDeviceSettings.Controls.Add(this.radGridViewHosts);
			this.radCheckBoxWebQVREnabled = this.AddCheckBox(this.radPageViewPageDeviceSettings, "radCheckBoxWebQVREnabled", 12, 154);
			this.radCheckBoxWebQVREnabled.ToggleStateChanged += new StateChangedEventHandler(this.radCheckBoxWebQVREnabled_ToggleStateChanged);
			this.radButtonConnectOnlineLogin = this.AddButton(this.radPageViewPageDeviceSettings, "radButtonConnectOnlineLogin", 260, 152, this.radButtonConnectOnlineLogin_Click);
			this.radLabelWebSessionKey = this.AddLabel(this.radPageViewPageDeviceSettings, "radLabelWebSessionKey", 380, 154);
			this.radGroupBoxLocalQVR = new RadGroupBox();
			this.radGroupBoxLocalQVR.Name = "radGroupBoxLocalQVR";
			this.radGroupBoxLocalQVR.Location = new Point(8, 180);
			this.radGroupBoxLocalQVR.Size = new Size(500, 120);
			this.radPageViewPageDeviceSettings.Controls.Add(this.radGroupBoxLocalQVR);
			this.radCheckBoxLocalQVR = this.AddCheckBox(this.radGroupBoxLocalQVR, "radCheckBoxLocalQVR", 12, 22);
			this.radLabelServerName = this.AddLabel(this.radGroupBoxLocalQVR, "radLabelServerName", 12, 52);
			this.radTextBoxServerName = this.AddTextBox(this.radGroupBoxLocalQVR, "radTextBoxServerName", 120, 50);
			this.radTextBoxServerName.Width = 160;
			this.radLabelServerPort = this.AddLabel(this.radGroupBoxLocalQVR, "radLabelServerPort", 300, 52);
			this.radTextBoxServerPort = this.AddTextBox(this.radGroupBoxLocalQVR, "radTextBoxServerPort", 380, 50);
			this.radCheckBoxQVRStreaming = this.AddCheckBox(this.radGroupBoxLocalQVR, "radCheckBoxQVRStreaming", 12, 84);
			this.radCheckBoxAllowMessaging = this.AddCheckBox(this.radGroupBoxLocalQVR, "radCheckBoxAllowMessaging", 260, 84);
			this.radCheckBoxUseCollaboration = this.AddCheckBox(this.radPageViewPageDeviceSettings, "radCheckBoxUseCollaboration", 12, 312);
			this.radLabelCollaborationServerPort = this.AddLabel(this.radPageViewPageDeviceSettings, "radLabelCollaborationServerPort", 12, 342);
			this.radTextBoxCollaborationServerPort = this.AddTextBox(this.radPageViewPageDeviceSettings, "radTextBoxCollaborationServerPort", 160, 340);
			this.radButtonConfigureCollaboration = this.AddButton(this.radPageViewPageDeviceSettings, "radButtonConfigureCollaboration", 260, 338, this.radButtonConfigureCollaboration_Click);
			this.radPageViewPageDeviceSettings.Name = "radPageViewPageDeviceSettings";
			//
			// radPageView1
			//
			this.radPageView1.Controls.Add(this.radPageViewPagePresentationSettings);
			this.radPageView1.Controls.Add(this.radPageViewPageLogin);
			this.radPageView1.Controls.Add(this.radPageViewPageChartSettings);
			this.radPageView1.Controls.Add(this.radPageViewPageDeviceSettings);
			this.radPageView1.Name = "radPageView1";
			this.radPageView1.Dock = DockStyle.Fill;
			//
			// radPanelBottom
			//
			this.radButtonHelp = this.AddButton(this.radPanelBottom, "radButtonHelp", 8, 8, this.radButtonHelp_Click);
			this.radButtonOK = this.AddButton(this.radPanelBottom, "radButtonOK", 330, 8, this.radButtonOK_Click);
			this.radButtonCancel = this.AddButton(this.radPanelBottom, "radButtonCancel", 430, 8, this.radButtonCancel_Click);
			this.radPanelBottom.Name = "radPanelBottom";
			this.radPanelBottom.Dock = DockStyle.Bottom;
			this.radPanelBottom.Height = 40;
			//
			// PresentationSetup2
			//
			this.AcceptButton = this.radButtonOK;
			this.CancelButton = this.radButtonCancel;
			this.ClientSize = new Size(530, 470);
			this.Controls.Add(this.radPageView1);
			this.Controls.Add(this.radPanelBottom);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PresentationSetup2";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Load += new System.EventHandler(this.PresentationSetup2_Load);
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

		private RadCheckBox AddCheckBox(Control parent, string name, int x, int y)
		{
			RadCheckBox box = new RadCheckBox();
			box.Name = name;
			box.Location = new Point(x, y);
			box.Size = new Size(240, 20);
			parent.Controls.Add(box);
			return box;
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

		private RadDropDownButton AddDropDown(Control parent, string name, int x, int y)
		{
			RadDropDownButton button = new RadDropDownButton();
			button.Name = name;
			button.Location = new Point(x, y);
			button.Size = new Size(210, 24);
			parent.Controls.Add(button);
			return button;
		}

		private RadMenuItem AddMenuItem(RadDropDownButton owner, string name, System.EventHandler click)
		{
			RadMenuItem item = new RadMenuItem();
			item.Name = name;
			if (click != null)
				item.Click += click;
			owner.Items.Add(item);
			return item;
		}
	}
}

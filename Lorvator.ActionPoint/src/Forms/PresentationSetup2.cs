/*
 * Runs a modal setup dialog that loads PresentationSettings from the default file and shows them
 * on the session, login, chart and device tabs. On OK it checks the choices and writes them back
 * through ApplySettings, which saves them. Load works in order: InitializeSettings copies saved
 * values into the controls and derives loadAction, saveAction and externalID. The type menu, chart
 * buttons and class menus are then built, and the saved class is selected again. Handlers keep
 * each choice in the Tag of the participants, results and timer buttons, which ApplySettings,
 * UpdateSessionKey and OK read. Login enable states wait in cached flags until OnShown sets
 * initialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Lorvator.Utility;
using Lorvator.Global;
using Lorvator.Remotes;
using Lorvator.Data;
using Lorvator.Data.Plugins;
using Lorvator.Shared;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace Lorvator.ActionPoint.Forms
{
	public partial class PresentationSetup2 : Telerik.WinControls.UI.RadForm, Lorvator.Languages.ILocalizable, IPresentationSetupForm
	{
		/// <summary>
		/// The advanced-settings dialog, made once per form in Initialize. InitializeSettings
		/// copies saved values into it, and ApplySettings copies them back, so its edits last
		/// across repeated opens of the Advanced link within one dialog session.
		/// </summary>
		private PresentationSetupAdvanced2 advanced;
		/// <summary>
		/// Folder chosen for auto-named or manager results, or null when none is chosen.
		/// UpdateAutoSaveLocation rebuilds the file name from it whenever the participant list
		/// changes. Every results menu click clears it before the new choice is handled.
		/// </summary>
		private string autoSavePath;
		/// <summary>
		/// Created only in GetOnlineClasses, and only while the web service reports the user as
		/// signed in, so it stays null until then. The session key methods return null when it is
		/// null.
		/// </summary>
		private Lorvator.ActionPoint.VirtualRemote.VirtualPresentationManager vpm;
		public Interact.WebServices.APOWS.OnlineAccount userInfo;
		/// <summary>
		/// The participant source picked in the dialog. ApplySettings stores it as the settings'
		/// ParticipantListType, and both UpdateSessionKey and the OK handler branch on it.
		/// InitializeSettings seeds it from the saved settings.
		/// </summary>
		private ParticipantListType loadAction;
		/// <summary>
		/// The results target picked in the dialog. It decides whether ApplySettings takes the
		/// results path from the button Tag or from its text, and which path checks OK runs.
		/// </summary>
		private ResultsFileType saveAction;
		/// <summary>
		/// Online groups returned by the last successful connect. FillQVRClasses removes, from this
		/// list itself, any group already shown as a local class file, so later calls see the
		/// shorter list.
		/// </summary>
		private List<Lorvator.ActionPoint.QVRService.Group> groups;
		/// <summary>
		/// Parsed by InitializeSettings from ParticipantListFile for External lists. It holds a
		/// Guid for a local class file or an int for an online group, and an int of 0 marks an
		/// add-in class. Load uses it to click the matching connect-menu item.
		/// </summary>
		private object externalID;
		/// <summary>
		/// The chart button that currently holds the pressed look. ApplySettings copies the
		/// ChartInfo in its Tag into ChartSettings.
		/// </summary>
		private Telerik.WinControls.UI.RadButton selectedChartType;
		/// <summary>
		/// The four presentation-type items are created in FillPresentationTypes only for the types
		/// the saved setting allows. radMenuItemPresentationType_Click compares the sender with
		/// these fields by reference and treats any other sender as Game.
		/// </summary>
		private RadMenuItem radMenuItemPresentNormal;
		private RadMenuItem radMenuItemPresentSelfPaced;
		private RadMenuItem radMenuItemPresentMultipleSelfPaced;
		private RadMenuItem radMenuItemPresentAutoPilot;
		/// <summary>
		/// Set to true only by OpenGameSettings when its dialog ends with OK. Nothing in this form
		/// sets it back to false.
		/// </summary>
		private bool quandaryTopicsChanged;
		/// <summary>
		/// Read by ApplySettings only when the results type is UploadToOnlineCourse, to store the
		/// course and tree IDs.
		/// </summary>
		private Lorvator.Data.PptImportAccountCourses selectedCourse;
		private Lorvator.Data.PresentationSettings presentationSettings;
		private bool serviceStopped;

		private Telerik.WinControls.RadThemeManager radThemeManager1;
		private Telerik.WinControls.UI.RadPageView radPageView1;
		private Telerik.WinControls.UI.RadPageViewPage radPageViewPagePresentationSettings;
		private Telerik.WinControls.UI.RadPageViewPage radPageViewPageLogin;
		private Telerik.WinControls.UI.RadPageViewPage radPageViewPageChartSettings;
		private Telerik.WinControls.UI.RadPageViewPage radPageViewPageDeviceSettings;
		private Telerik.WinControls.UI.RadButton radButtonCancel;
		private Telerik.WinControls.UI.RadButton radButtonOK;
		private Telerik.WinControls.UI.RadGroupBox radGroupBoxLogonSettings;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxAddAndAllow;
		private Telerik.WinControls.UI.RadTextBox radTextBoxLoginTimeout;
		private Telerik.WinControls.UI.RadLabel radLabelDenyTimeMinutes;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxDenyLoginTimeout;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxShowLoginScreen;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxUseLogin;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxChartShowAnswers;
		private Telerik.WinControls.UI.RadScrollablePanel radScrollablePanel1;
		private Telerik.WinControls.UI.RadLabel radLabelTimerSeconds;
		/// <summary>
		/// Its Tag holds the current participant choice. That can be a menu item (Anonymous,
		/// Self-forming, Browse or Connect), a browsed file path, an online Group, a QPLFile or a
		/// plugin ParticipantList. ParticipantListName, UpdateSessionKey and OK decide the class
		/// from its type.
		/// </summary>
		private Telerik.WinControls.UI.RadDropDownButton radDropDownButtonParticipants;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxAllowChangedAnswers;
		private Telerik.WinControls.UI.RadTextBox radTextBoxGlobalTimer;
		private Telerik.WinControls.UI.RadLabel radLabelTimer;
		/// <summary>
		/// Its Tag holds the chosen timer menu item. ApplySettings maps that item to a TimerAction.
		/// </summary>
		private Telerik.WinControls.UI.RadDropDownButton radDropDownButtonTimer;
		private Telerik.WinControls.UI.RadLabel radLabelPresentAs;
		/// <summary>
		/// Its Tag holds the chosen results menu item, a plugin export item, or the full results
		/// path. The path form is what ApplySettings and OK read for the auto-name, manager and
		/// upload types. The Tag is null for Do Not Save.
		/// </summary>
		private Telerik.WinControls.UI.RadDropDownButton radDropDownButtonResults;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxGlobalPoints;
		private Telerik.WinControls.UI.RadLabel radLabelPoints;
		private Telerik.WinControls.UI.RadLabel radLabelSaveAs;
		private Telerik.WinControls.UI.RadTextBox radTextBoxGlobalPoints;
		private Telerik.WinControls.UI.RadLabel radLabelParticipantList;
		private Telerik.WinControls.UI.RadLabel radLabelSessionSettings;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxUseFeedback;
		private Telerik.WinControls.UI.RadGroupBox radGroupBoxChart;
		private Telerik.WinControls.UI.RadDropDownButton radDropDownButtonPresentationType;
		private Telerik.WinControls.UI.RadMenuItem radMenuItemParticipantsBrowse;
		private Telerik.WinControls.UI.RadMenuItem radMenuItemParticipantsAnonymous;
		private Telerik.WinControls.UI.RadMenuItem radMenuItemParticipantsSelfForming;
		private Telerik.WinControls.UI.RadMenuSeparatorItem radMenuSeparatorItem1;
		private Telerik.WinControls.UI.RadMenuItem radMenuItemParticipantsConnect;
		private Telerik.WinControls.UI.RadMenuItem radMenuItemResultsDoNotSave;
		private Telerik.WinControls.UI.RadMenuItem radMenuItemResultsSaveAs;
		private Telerik.WinControls.UI.RadMenuItem radMenuItemResultsAutoSave;
		private Telerik.WinControls.UI.RadMenuSeparatorItem radMenuSeparatorItem2;
		private Telerik.WinControls.UI.RadMenuItem radMenuItemResultsContentManager;
		private Telerik.WinControls.UI.RadMenuItem radMenuItemTimerNone;
		private Telerik.WinControls.UI.RadMenuItem radMenuItemTimerSlide;
		private Telerik.WinControls.UI.RadMenuItem radMenuItemTimerGlobal;
		private System.Windows.Forms.ToolTip toolTip1;
		private Telerik.WinControls.Themes.Office2007SilverTheme office2007SilverTheme1;
		private Telerik.WinControls.Themes.Windows7Theme windows7Theme1;
		private Telerik.WinControls.Themes.Office2007BlackTheme office2007BlackTheme1;
		private Telerik.WinControls.UI.RadLabel radLabelChartBackGround;
		private Telerik.WinControls.UI.RadLabel radLabelBackground;
		/// <summary>
		/// Its Tag holds the background image path, or null for no background. ApplySettings sets
		/// UseBackground from whether the Tag is null and takes the file name from the button text.
		/// </summary>
		private Telerik.WinControls.UI.RadDropDownButton radDropDownButtonChartBackground;
		private Telerik.WinControls.UI.RadDropDownButton radDropDownButton1;
		private Telerik.WinControls.UI.RadMenuItem radMenuItemChartBackgroundNone;
		private Telerik.WinControls.UI.RadMenuItem radMenuItemChartBackgroundBrowse;
		private Telerik.WinControls.UI.RadButton radButtonQuandarySettings;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxSelfPacedShowAnswers;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxRandomizeQuestions;
		private Telerik.WinControls.UI.RadButton radButtonConnectOnlineLogin;
		private Telerik.WinControls.UI.RadLabel radLabelWebSessionKey;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxWebQVREnabled;
		private Telerik.WinControls.UI.RadGroupBox radGroupBoxLocalQVR;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxAllowMessaging;
		private Telerik.WinControls.UI.RadTextBox radTextBoxServerName;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxQVRStreaming;
		private Telerik.WinControls.UI.RadTextBox radTextBoxServerPort;
		private Telerik.WinControls.UI.RadLabel radLabelServerPort;
		private Telerik.WinControls.UI.RadLabel radLabelServerName;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxLocalQVR;
		private Telerik.WinControls.UI.RadTextBox radTextBoxCollaborationServerPort;
		private Telerik.WinControls.UI.RadLabel radLabelCollaborationServerPort;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxUseCollaboration;
		private Telerik.WinControls.UI.RadButton radButtonHelp;
		private System.Windows.Forms.LinkLabel linkLabelAdvancedSettings;
		private Telerik.WinControls.UI.RadLabel radLabelHostMode;
		/// <summary>
		/// Columns by index: 0 is the active tick box, 1 the host name, 2 the host session, 3 the
		/// user session ID as text, 4 the version and 5 the channel. A real host row's Tag holds
		/// its HostSettings. The virtual QVR row has no Tag.
		/// </summary>
		private Telerik.WinControls.UI.RadGridView radGridViewHosts;
		private Telerik.WinControls.UI.RadLabel radLabel1;
		private Telerik.WinControls.UI.RadButton radButtonConfigureCollaboration;
		private Telerik.WinControls.Themes.Office2010SilverTheme office2010SilverTheme1;
		private Telerik.WinControls.UI.RadPanel radPanelBottom;

		/// <summary>
		/// Sent as TestNumber elements with the class data when a web session key is registered,
		/// but only in self-paced modes. Initialize sets it to an empty list.
		/// </summary>
		public List<string> TestNumbers { get; set; }

		public Lorvator.Data.PptImportAccountCourses SelectedCourse
		{
			get
			{
				return this.selectedCourse;
			}
			set
			{
				this.selectedCourse = value;
			}
		}

		// used to fill in the class-list in a background thread.  cancel the thread when the form is closing.
		private System.Threading.Thread fillClassThread = null;

		/// <summary>
		/// Initialize a new instance of the ScreenLayoutSetup class.
		/// </summary>
        public PresentationSetup2() : this(new PresentationSetupConfiguration()) { }

    	/// <summary>
    	/// Filled by FillGraphData with 23 buttons, one per chart layout. Load's matching loop
    	/// skips any slot that is still null.
    	/// </summary>
    	private Telerik.WinControls.UI.RadButton[] chartButtons = new Telerik.WinControls.UI.RadButton[23];
		/// <summary>
		/// Cached enable states for the login check boxes. They are applied to the controls only
		/// once the form is shown (initialized is true), so changes made during Load are held here
		/// rather than set on the controls.
		/// </summary>
		bool isFixed = false, radCheckBoxUseLoginEnabled = true, radCheckBoxShowLoginScreenEnabled = true, radCheckBoxAddAndAllowEnabled = true, radCheckBoxDenyLoginTimeoutEnabled = true;
		/// <summary>
		/// Set only in OnShown. When FireLoadFormEvent runs Load without showing the form, it stays
		/// false, so the cached enable flags never reach the controls.
		/// </summary>
		bool initialized = false;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Initialize a new instance of the ScreenLayoutSetup class.
		/// </summary>
        public PresentationSetup2(PresentationSetupConfiguration configuration)
        {
            // Delegates all setup to Initialize, so both constructors share the same order of
            // steps.
            Initialize(configuration);
        }

        protected void Initialize(PresentationSetupConfiguration configuration)
        {
			// This is a static switch on the Telerik control base class. It affects every Telerik
			// control created after this point, not only this form.
			Telerik.WinControls.RadControl.EnableDpiScaling = true;

            // Must run before any control is touched. The tab removal, Localize and the size
            // change all work on designer-created controls.
            this.InitializeComponent();

			// The chart background picker is hidden, but ApplySettings still reads its Tag. The
			// value saved in InitializeSettings therefore carries through unchanged unless code
			// sets the Tag.
			this.radLabelChartBackGround.Visible = false;
			this.radDropDownButtonChartBackground.Visible = false;

            this.ApplyDialogConfiguration(configuration);

    		advanced = new PresentationSetupAdvanced2();
    		advanced.StartPosition = FormStartPosition.CenterParent;

			this.TestNumbers = new List<string>();

			// Localize also enlarges the form by 50 pixels each way for non-English cultures, so
			// it runs once here rather than on every Load.
			this.Localize();

            // Loaded last so that Load, which runs after construction, finds saved settings in
            // place. The setter replaces a null result with fresh defaults.
            this.PresentationSettings = Lorvator.Data.PresentationSettings.FromDefaultFile();
        }

        private void ApplyDialogConfiguration(PresentationSetupConfiguration configuration)
        {
            // HiddenTabs is a bit set. Each set flag removes one page from the page view. Load
            // later checks Contains before selecting the presentation page, because that page may
            // be gone.
            if ((configuration.HiddenTabs & PresentationSetupTabs.PresentationSettingsTab) != 0)
                radPageView1.Controls.Remove(radPageViewPagePresentationSettings);
            if ((configuration.HiddenTabs & PresentationSetupTabs.LoginSettingsTab) != 0)
                radPageView1.Controls.Remove(radPageViewPageLogin);
            if ((configuration.HiddenTabs & PresentationSetupTabs.ChartSettingsTab) != 0)
                radPageView1.Controls.Remove(radPageViewPageChartSettings);
            if ((configuration.HiddenTabs & PresentationSetupTabs.QVRSettingsTab) != 0)
                radPageView1.Controls.Remove(radPageViewPageDeviceSettings);
        }

        #region Methods

    	private void PresentationSetup2_Load(object sender, EventArgs e)
        {
			// Reloads application settings first so that NetworkMode and NoRemotes, read further
			// down and in InitializeSettings and OK, are current.
			Lorvator.ActionPoint.Settings.Reload();

			// A Class list with neither a loaded list nor a file name to find it by cannot be
			// restored, so it falls back to Anonymous.
			if (this.presentationSettings.SessionSettings.ParticipantListType == ParticipantListType.External &&
				this.presentationSettings.SessionSettings.ParticipantList == null &&
				string.IsNullOrEmpty(this.presentationSettings.SessionSettings.ParticipantListFile))
				this.presentationSettings.SessionSettings.ParticipantListType = ParticipantListType.Anonymous;

			// InitializeSettings must run before the menus are built. It sets loadAction,
			// saveAction and externalID, and FillPresentationTypes reads the saved presentation
			// type it leaves in place.
			this.InitializeSettings();
			// FillPresentationTypes ends by selecting the first type item. That sets the
			// self-paced rules that the login handler calls below depend on.
			this.FillPresentationTypes();
			this.FillGraphData();

			// Re-selects the chart button whose small picture ID matches the saved settings. This
			// runs after FillGraphData, which has already made chartButtons[2] the selection.
			foreach (Telerik.WinControls.UI.RadButton chartButton in this.chartButtons)
			{
				if (chartButton != null)
				{
					ChartInfo ci = chartButton.Tag as ChartInfo;
					if (ci != null && ci.smallPicID == this.presentationSettings.ChartSettings.SmallPicID)
					{
						this.chartButton_Click(chartButton, null);
						break;
					}
				}
			}

			this.Cursor = Cursors.WaitCursor;
			// Quandary mode and question randomizing start off each time the dialog loads,
			// whatever was saved.
			this.presentationSettings.GameSettings.IsQuandaryGameOn = false;
			this.PresentationSettings.SessionSettings.RandomizeQuestionOrder = false;

			// InitializeSettings already clicked Anonymous, but it then restored UseLogin from the
			// saved settings and, outside fixed mode, forced it on. Clicking again turns login
			// back off for an anonymous list.
			if (this.presentationSettings.SessionSettings.ParticipantListType == ParticipantListType.Anonymous)
				this.radMenuItemParticipants_Click(this.radMenuItemParticipantsAnonymous, null);

            try
            {
				// Recomputes the login-dependent enable flags from the current check state. It
				// runs with no event arguments, since the handler reads only the controls and
				// settings.
				this.radCheckBoxUseLogin_ToggleStateChanged(this, null);

				// Only the host-mode label depends on this. A NetworkMode of exactly 8 shows the
				// roaming text; every other value shows the fixed-to-host text.
				if (Lorvator.ActionPoint.Settings.NetworkMode == 8)
					this.radLabelHostMode.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.HostModeRoaming];
				else
					this.radLabelHostMode.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.HostModeFixedToHost];

				// In Connect mode the menu is first rebuilt with local class files, because
				// GetLocalClassLists clears it. GetOnlineClasses then appends the online section
				// after them.
				if (ActionPoint.IsConnect())
				{
					this.GetLocalClassLists();
				}
				this.GetOnlineClasses();

				// An external ID is matched against the connect-menu items only when a new session
				// starts. A Guid is matched to local QPL files, a nonzero int to online groups; an
				// int of 0 means an add-in class (see IsAddInClass).
				if (!this.presentationSettings.AdvancedSettings.ResumePreviousSession)
				{
					// The first matching menu item is clicked, which sets the button Tag and the
					// login flags as if the user had chosen it. With no match the Tag stays null,
					// and the fallback below picks Anonymous.
					if (this.PresentationSettings.SessionSettings.ParticipantListType == ParticipantListType.External && this.externalID != null)
					{
						if (this.externalID is Guid)
						{
							foreach (RadItem item in radMenuItemParticipantsConnect.Items)
							{
								QPLFile qpl = item.Tag as QPLFile;
								if (qpl != null && this.externalID.Equals(qpl.ID))
								{
									this.ConnectClassMenuItem_Click(item, null);
									break;
								}
							}
						}
						else if (this.externalID is int)
						{
							int classID = (int)this.externalID;
							if (classID != 0)
							{
								foreach (RadItem item in radMenuItemParticipantsConnect.Items)
								{
									Lorvator.ActionPoint.QVRService.Group g = item.Tag as Lorvator.ActionPoint.QVRService.Group;
									if (g != null && g.ID.HasValue && g.ID.Value == classID)
									{
										this.ConnectClassMenuItem_Click(item, null);
										break;
									}
								}
							}
						}
					}
				}

            	System.Diagnostics.Process p = System.Diagnostics.Process.GetCurrentProcess();
				// The connect menu item gets the localized online-classes text unless the running
				// process name starts with "ContentManager".
				if (!p.ProcessName.StartsWith("ContentManager"))
				{
					// The text comes from localized string 1149, the same ID used for the
					// online-classes header and the class button prefix.
					radMenuItemParticipantsConnect.Text = Lorvator.Languages.ReadCsv.SharedLocalizer.GetStringID(1149);
				}

				// Only unauthenticated users get the click-to-log-in handler. It removes itself
				// after the first use.
				if (!Interact.WebServices.APOWSManager.IsAuthenticated)
				{
					radMenuItemParticipantsConnect.Click += radMenuItemParticipantsConnect_Click;
				}

				if (!ActionPoint.IsConnect())
				{
					// The content-manager results option is collapsed outside Connect mode, though
					// it stays in the item list.
					radMenuItemResultsContentManager.Visibility = ElementVisibility.Collapsed;
				}

				List<ILorvatorServicePlugin> plugins = ActionPoint.GetServicePlugins();
				if (plugins.Count > 0)
				{
					// Item counts are taken before any plugin items are added. This marks where
					// the plugin items start, which the separator inserts below use.
					int participantsCount = radDropDownButtonParticipants.Items.Count;
					int resultsCount = radDropDownButtonResults.Items.Count;
					foreach (ILorvatorServicePlugin plugin in plugins)
					{
						bool hasClasses = true;
						bool hasResults = true;
						// A plugin that implements only the base interface is treated as supplying
						// both classes and results. The newer interface can turn either off.
						ILorvatorServicePlugin2 plugin2 = plugin as ILorvatorServicePlugin2;
						if (plugin2 != null)
						{
							hasClasses = plugin2.HasClasses;
							hasResults = plugin2.HasResults;
						}
						if (hasClasses)
						{
							// Each plugin item starts with no children. pluginItem_Click fills its
							// submenu when it is clicked.
							RadMenuItem pluginItem = new RadMenuItem(plugin.Name);
							pluginItem.Tag = plugin;
							pluginItem.Click += pluginItem_Click;
							radDropDownButtonParticipants.Items.Add(pluginItem);
						}
						if (hasResults)
						{
							RadMenuItem exportItem = new RadMenuItem(plugin.Name);
							exportItem.Tag = plugin;
							exportItem.Click += exportItem_Click;
							// For a plugin that also supplies classes, its results item stays
							// disabled until a class from that plugin is picked in
							// pluginClassItem_Click.
							exportItem.Enabled = !hasClasses;
							radDropDownButtonResults.Items.Add(exportItem);
						}
					}
					// The separator goes at index participantsCount - 1, which is before the last
					// original item. For example, with 5 original items it lands at index 4,
					// between the fourth and fifth.
					if (radDropDownButtonParticipants.Items.Count > participantsCount)
						radDropDownButtonParticipants.Items.Insert(participantsCount - 1, new RadMenuSeparatorItem());
					if (radDropDownButtonResults.Items.Count > resultsCount)
						radDropDownButtonResults.Items.Insert(resultsCount - 1, new RadMenuSeparatorItem());
				}

				// A null Tag here means no saved class was matched. An add-in class keeps its list
				// instead of falling back to Anonymous.
				if (radDropDownButtonParticipants.Tag == null && !this.IsAddInClass())
					this.radMenuItemParticipants_Click(this.radMenuItemParticipantsAnonymous, null);

				this.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
				// Any failure while building the menus is logged and shown with code 3214. Load
				// then goes on with the rest of the setup.
				this.Cursor = Cursors.Default;
                string sMsg = "ERROR 3214: " + ex.ToString();
                Lorvator.Logging.Trace.WriteLine(sMsg);
                MessageBox.Show(sMsg);
            }

			// When resuming, or for an add-in class, the participant list is fixed. This reads
			// ParticipantList.ClassName, so a list must already be set in these cases.
			if (this.presentationSettings.AdvancedSettings.ResumePreviousSession || this.IsAddInClass())
			{
				radDropDownButtonParticipants.Enabled = false;
				radDropDownButtonParticipants.Text = this.presentationSettings.SessionSettings.ParticipantList.ClassName;
				// For an auto-name target the file name is rebuilt from the locked list's name. An
				// External results target is locked along with the list.
				if (this.presentationSettings.SessionSettings.ResultsType == ResultsFileType.AutoName)
					this.UpdateAutoSaveLocation();
				else if (this.presentationSettings.SessionSettings.ResultsType == ResultsFileType.External)
				{
					radDropDownButtonResults.Enabled = false;
				}
			}

			// ShowRandomizeQuestionsCheckBox is set by the caller before Load runs. Its default is
			// false, which hides the box.
			this.radCheckBoxRandomizeQuestions.Visible = this.ShowRandomizeQuestionsCheckBox;
			this.radCheckBoxAllowMessaging.Visible = false;
			// Local QVR always starts unticked, overriding the value InitializeSettings restored.
			// ApplySettings then saves whatever the box shows on OK.
			this.radCheckBoxLocalQVR.Checked = false;

			if (radPageView1.Controls.Contains(radPageViewPagePresentationSettings))
				radPageView1.SelectedPage = radPageViewPagePresentationSettings;

			// A second pass picks up the participant Tag and presentation type settled since the
			// first call.
			this.radCheckBoxUseLogin_ToggleStateChanged(this, null);

			// Self-forming is clicked again because the login handler calls above reset UseLogin
			// and AddAndAllow. The click restores the self-forming rules.
			if (this.PresentationSettings.SessionSettings.ParticipantListType == ParticipantListType.SelfPopulating)
			{
				this.radMenuItemParticipants_Click(this.radMenuItemParticipantsSelfForming, null);
			}

			// Streaming is turned off and hidden, so ApplySettings always saves QVRStream as false
			// from this dialog.
			this.radCheckBoxQVRStreaming.Checked = false;
			this.radCheckBoxQVRStreaming.Visible = false;
        }

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			// From here on, handlers push the cached enable flags straight onto the controls.
			// Before this point, only the flags change.
			this.initialized = true;

			this.radCheckBoxUseLogin.Enabled = radCheckBoxUseLoginEnabled;
			this.radCheckBoxShowLoginScreen.Enabled = radCheckBoxShowLoginScreenEnabled;
			this.radCheckBoxAddAndAllow.Enabled = radCheckBoxAddAndAllowEnabled;
			this.radCheckBoxDenyLoginTimeout.Enabled = radCheckBoxDenyLoginTimeoutEnabled;
		}
    	
    	/// <summary>
    	/// Load uses this to lock the participant button and to skip the Anonymous fallback.
    	/// </summary>
    	bool IsAddInClass()
    	{
    		// True only for a Class list with a loaded list whose external ID is the int 0.
    		return PresentationSettings.SessionSettings.ParticipantList != null && PresentationSettings.SessionSettings.ParticipantListType == ParticipantListType.External && this.externalID != null && externalID is int && (int)this.externalID == 0;
    	}
    	
		void pluginItem_Click(object sender, EventArgs e)
		{
			// The sender is the plugin's top-level item. Every click logs in again and rebuilds
			// its submenu.
			RadMenuItem rmi = (RadMenuItem)sender;
			ILorvatorServicePlugin plugin = rmi.Tag as ILorvatorServicePlugin;
			if (plugin != null)
			{
				// Login failures are ignored, and the class list is still refreshed.
				try
				{
					plugin.Login();
				}
				catch (Exception)
				{
				}
				
				// Rebuilding even after a failed login lets a plugin that works without signing in
				// still list its classes.
				RefreshPlugin(rmi, plugin);
			}
		}

	    /// <summary>
	    /// Rebuilds the plugin's submenu: an optional Configure item, then one item per class. A
	    /// class with assignments gets a child item per assignment and is not clickable itself. The
	    /// dropdown is reopened so the new items show.
	    /// </summary>
	    private void RefreshPlugin(RadMenuItem pluginItem, ILorvatorServicePlugin plugin)
		{
			// Clearing first keeps repeated clicks from stacking duplicate entries.
			pluginItem.Items.Clear();
			if (plugin.HasConfigurePlugin())
			{
				string sText = Lorvator.Languages.ReadCsv.SharedLocalizer.GetStringID(881) + "...";
				RadMenuItem configMenuItem = new RadMenuItem(sText);
				configMenuItem.Tag = plugin;
				configMenuItem.Click += configurePlugin_Click;
				pluginItem.Items.Add(configMenuItem);
				pluginItem.Items.Add(new RadMenuSeparatorItem());
			}

			// Keys are plugin class IDs and values are display names. The key goes into the Tag
			// pair that pluginClassItem_Click reads back.
			Dictionary<string, string> classes = plugin.GetClasses();
			foreach (var group in classes)
			{
				RadMenuItem groupItem = new RadMenuItem(group.Value);
				groupItem.Tag = new KeyValuePair<string, ILorvatorServicePlugin>(group.Key, plugin);
				Dictionary<string, string> assignments = plugin.GetAssignments(group.Key);
				if (assignments != null)
				{
					foreach (var assign in assignments)
					{
						RadMenuItem assignGroupItem = new RadMenuItem(assign.Value);
						assignGroupItem.Tag = new KeyValuePair<string, ILorvatorServicePlugin>(assign.Key, plugin);
						assignGroupItem.Click += pluginClassItem_Click;
						groupItem.Items.Add(assignGroupItem);
					}
				}
				// A class whose assignments are null or empty is clickable itself. A class with
				// assignments only opens its child list.
				if (assignments == null || assignments.Count == 0)
					groupItem.Click += pluginClassItem_Click;
				pluginItem.Items.Add(groupItem);
			}

			radDropDownButtonParticipants.ShowDropDown();
		}
		
		void configurePlugin_Click(object sender, EventArgs e)
		{
			// The Configure item sits directly under the plugin item, so its HierarchyParent is
			// the item that RefreshPlugin rebuilds.
			RadMenuItem m = sender as RadMenuItem;
			if (m != null && m.Tag is ILorvatorServicePlugin)
			{
				var plugin = m.Tag as ILorvatorServicePlugin;
				if (plugin.ConfigurePlugin())
				{
					// refresh the plugin here...
					RefreshPlugin(m.HierarchyParent as RadMenuItem, plugin);
				}
			}
		}

		// RadMenuItem
		void pluginClassItem_Click(object sender, EventArgs e)
		{
			// Every item this handles was tagged in RefreshPlugin with a class-ID and plugin pair.
			// Any failure, including a failed cast or a plugin exception, is swallowed and leaves
			// the earlier selection in place.
			RadMenuItem rmi = sender as RadMenuItem;
			if (rmi != null && rmi.Tag != null)
			{
				try
				{
					KeyValuePair<string, ILorvatorServicePlugin> group = (KeyValuePair<string, ILorvatorServicePlugin>) rmi.Tag;
					string sClassGroupID = group.Key;
					ILorvatorServicePlugin plugin = group.Value;
					string sSessionGroupClassID = null, sSessionID = null, sClassGroupName = null, sSessionName = null;

					// A parent menu item tagged with a plugin pair means an assignment was
					// clicked. The parent key is then the class, and this item's key is the
					// session.
					if ((rmi.HierarchyParent as RadMenuItem).Tag is KeyValuePair<string, ILorvatorServicePlugin>)
					{
						sSessionGroupClassID = ((KeyValuePair<string, ILorvatorServicePlugin>) (rmi.HierarchyParent as RadMenuItem).Tag).Key;
						sClassGroupName = (rmi.HierarchyParent as RadMenuItem).Text;
						sSessionID = sClassGroupID;
						sSessionName = rmi.Text;
					}
					else
					{
						sSessionGroupClassID = sClassGroupID;
						sClassGroupName = rmi.Text;
					}

					// A class item passes its own key and a null session. An assignment passes the
					// class key and its own key. Clicking assignment A2 under class C1 calls
					// GetParticipantList("C1", "A2").
					Lorvator.Data.ParticipantList plist = plugin.GetParticipantList(sSessionGroupClassID, sSessionID);
					
					// enable the results of this plugin
					foreach (Telerik.WinControls.RadItem m in radDropDownButtonResults.Items)
					{
						// Only this plugin's export item is enabled. The export items of other
						// plugins are left as they are.
						if (m.Tag != null && m.Tag is Lorvator.Data.Plugins.ILorvatorServicePlugin)
						{
							if (m.Tag as Lorvator.Data.Plugins.ILorvatorServicePlugin == plugin)
								m.Enabled = true;
						}
					}
					// The text reads the plugin name, a colon, then the class name, with " /
					// session" added for an assignment.
					radDropDownButtonParticipants.Text = plugin.Name + " : " + sClassGroupName; 
					if (!string.IsNullOrEmpty(sSessionName))
					{
						radDropDownButtonParticipants.Text += " / " + sSessionName;
					}
					this.loadAction = ParticipantListType.External;
					this.PresentationSettings.SessionSettings.ParticipantList = plist;
					radDropDownButtonParticipants.Tag = plist;
					// Login is enabled on the control directly rather than through the cached
					// flag.
					radCheckBoxUseLogin.Enabled = true;
				}
				catch (Exception)
				{
				}
			}
		}

		// RadMenuItem
		void exportItem_Click(object sender, EventArgs e)
		{
			RadMenuItem rmi = sender as RadMenuItem;
			// ApplySettings stores an External results file as the button text. That text is the
			// plugin name here, since the Tag holds only the menu item.
			if (rmi != null && rmi.Tag is Lorvator.Data.Plugins.ILorvatorServicePlugin)
			{
				var plugin = rmi.Tag as Lorvator.Data.Plugins.ILorvatorServicePlugin;
				// An External target skips all the path checks in OK.
				this.saveAction = ResultsFileType.External;
				this.PresentationSettings.SessionSettings.ResultsType = ResultsFileType.External;
				this.presentationSettings.SessionSettings.ResultsPluginID = plugin.PluginID;
				radDropDownButtonResults.Text = rmi.Text;
				radDropDownButtonResults.Tag = sender;
			}
		}

		private void radMenuItemParticipantsConnect_Click(object sender, EventArgs e)
		{
			// The handler removes itself after one run, whether the login succeeded or not, so
			// later clicks only open the submenu.
			this.LogInToZalveDexAndDownloadClasses();
			
			radMenuItemParticipantsConnect.Click -= radMenuItemParticipantsConnect_Click;
		}

		private void radMenuItemResultsContentManager_Click(object sender, EventArgs e)
		{
			this.LogInToZalveDexAndDownloadClasses();
			
			// Both login handlers are detached, so after one login through either item, neither
			// item logs in again through these handlers.
			radMenuItemParticipantsConnect.Click -= radMenuItemParticipantsConnect_Click;
			radMenuItemResultsContentManager.Click -= radMenuItemResultsContentManager_Click;
		}
    	
		/// <summary>
		/// Builds the presentation type menu from the saved type. The "Without feedback" self-paced
		/// types offer only their self-paced item and are changed to the "With feedback" type.
		/// Other types get Normal, plus AutoPilot and SelfPaced unless the saved type excludes
		/// them. The first item is then selected.
		/// </summary>
		private void FillPresentationTypes()
		{
			// The menu is rebuilt from nothing on every call, and the type item fields are
			// re-created for the types offered.
			radDropDownButtonPresentationType.Items.Clear();
			

			if (this.PresentationSettings.SessionSettings.PresentationType == PresentationType.OnlySelfPaced)
			{
				radMenuItemPresentSelfPaced = new RadMenuItem(Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Options.SelfPaced]);
				radMenuItemPresentSelfPaced.Click += radMenuItemPresentationType_Click;
				radDropDownButtonPresentationType.Items.Add(radMenuItemPresentSelfPaced);

				this.radCheckBoxChartShowAnswers.Checked = false; // SelfPaced.
				this.PresentationSettings.SessionSettings.PresentationType = PresentationType.SelfPaced;
			}
			else
			{
				if (this.PresentationSettings.SessionSettings.PresentationType == PresentationType.OnlyMultiple)
				{
					radMenuItemPresentMultipleSelfPaced = new RadMenuItem(Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Options.MultipleSelfPaced]);
					radMenuItemPresentMultipleSelfPaced.Click += radMenuItemPresentationType_Click;
					radDropDownButtonPresentationType.Items.Add(radMenuItemPresentMultipleSelfPaced);

					this.radCheckBoxChartShowAnswers.Checked = false; // SelfPaced.
					this.PresentationSettings.SessionSettings.PresentationType = PresentationType.MultipleSelfPaced;
				}
				else
				{
					radMenuItemPresentNormal = new RadMenuItem(Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Action.PresentNormal]);
					radMenuItemPresentNormal.Click += radMenuItemPresentationType_Click;
					radDropDownButtonPresentationType.Items.Add(radMenuItemPresentNormal);
					// A saved Vote type offers only Normal. Competition and scratch-card also get
					// only Normal. AutoPilotWithoutFeedbackOnRemote passes the first test but
					// fails the second, so it gets Normal and AutoPilot.
					if (this.PresentationSettings.SessionSettings.PresentationType != PresentationType.Vote)
					{
						if (this.PresentationSettings.SessionSettings.PresentationType != PresentationType.AutoPilotWithFeedback && 
							this.PresentationSettings.SessionSettings.PresentationType != PresentationType.SelfPacedScratchCard &&
							this.PresentationSettings.SessionSettings.PresentationType != PresentationType.Competition)
						{
							radMenuItemPresentAutoPilot = new RadMenuItem(Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Options.AutoPilot]);
							radMenuItemPresentAutoPilot.Click += radMenuItemPresentationType_Click;
							radDropDownButtonPresentationType.Items.Add(radMenuItemPresentAutoPilot);
						}
						if(this.PresentationSettings.SessionSettings.PresentationType != PresentationType.AutoPilotWithoutFeedbackOnRemote && 
							this.PresentationSettings.SessionSettings.PresentationType != PresentationType.AutoPilotWithoutQuestionOnRemote &&
							this.PresentationSettings.SessionSettings.PresentationType != PresentationType.SelfPacedScratchCard &&
							this.PresentationSettings.SessionSettings.PresentationType != PresentationType.Competition)
						{
							radMenuItemPresentSelfPaced = new RadMenuItem(Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Options.SelfPaced]);
							radMenuItemPresentSelfPaced.Click += radMenuItemPresentationType_Click;
							radDropDownButtonPresentationType.Items.Add(radMenuItemPresentSelfPaced);
						}
					}
				}
			}

			// Selecting the first item overwrites the saved type. A saved AutoPilot becomes Normal
			// here, because Normal is always the first item outside the two single-item cases.
			this.radMenuItemPresentationType_Click(radDropDownButtonPresentationType.Items[0], null);
		}

		private void radMenuItemPresentationType_Click(object sender, EventArgs e)
		{ 
			// The item goes in the Tag and its text on the button. The Game check below reads that
			// text.
			radDropDownButtonPresentationType.Tag = sender;
			radDropDownButtonPresentationType.Text = (sender as RadMenuItem).Text;
			
			// Mapping is by reference to the item fields. Any sender that is none of them is
			// stored as Game.
			if (sender == radMenuItemPresentNormal)
				this.presentationSettings.SessionSettings.PresentationType = PresentationType.Normal;
			else if (sender == radMenuItemPresentSelfPaced)
				this.presentationSettings.SessionSettings.PresentationType = PresentationType.SelfPaced;
			else if (sender == radMenuItemPresentMultipleSelfPaced)
				this.presentationSettings.SessionSettings.PresentationType = PresentationType.MultipleSelfPaced;
			else if (sender == radMenuItemPresentAutoPilot)
				this.presentationSettings.SessionSettings.PresentationType = PresentationType.AutoPilot;
			else
				this.presentationSettings.SessionSettings.PresentationType = PresentationType.Game;

			// Quandary mode is switched off on every type change and switched back on only for a
			// matching Game below.
			this.presentationSettings.GameSettings.IsQuandaryGameOn = false;
			radButtonQuandarySettings.Enabled = false;
			if (this.PresentationSettings.SessionSettings.PresentationType == PresentationType.Game)
			{
				// A Game counts as Quandary only when the dropdown text contains "quandary",
				// ignoring case.
				if (radDropDownButtonPresentationType.Text.ToLower().Contains("quandary"))
				{
					this.presentationSettings.GameSettings.IsQuandaryGameOn = true;
					radButtonQuandarySettings.Enabled = true;
					radButtonQuandarySettings.Visible = true;
				}
				else
					radButtonQuandarySettings.Visible = false;
			}
			else
			{
				radButtonQuandarySettings.Visible = false;
			}
			
			// Self-paced modes cannot show login screens or use a timer, so the timer is forced to
			// None.
			if (sender == radMenuItemPresentSelfPaced || sender == radMenuItemPresentMultipleSelfPaced)
			{
				this.radCheckBoxShowLoginScreen.Checked = false;
				// Only the cached flag changes here. The control is updated just below, and only
				// after the form is shown.
				radCheckBoxShowLoginScreenEnabled = false;
				radDropDownButtonTimer.Enabled = false;
				this.radMenuItemTimerNone_Click(this.radMenuItemTimerNone, null);
			}
			else
			{
				radCheckBoxShowLoginScreenEnabled = true;
				radDropDownButtonTimer.Enabled = true;
			}
			if (initialized)
				this.radCheckBoxShowLoginScreen.Enabled = radCheckBoxShowLoginScreenEnabled;
			
			// IsSelfPaced reads the type stored a few lines above, so randomizing is turned off
			// for self-paced modes and for a Quandary game.
			if (this.IsSelfPaced() || this.presentationSettings.GameSettings.IsQuandaryGameOn == true)
			{
				this.radCheckBoxRandomizeQuestions.Checked = false;
				this.radCheckBoxRandomizeQuestions.Enabled = false;
			}
			else
				this.radCheckBoxRandomizeQuestions.Enabled = true;
		}
		
		/// <summary>
		/// Rebuilds the online section of the connect menu. Old online entries are removed first.
		/// Groups already shown as a local QPL file are dropped, matched by legacy Guid when the
		/// group has one, otherwise by numeric class ID.
		/// </summary>
		public void FillQVRClasses()
		{
			// Entries are collected first and removed after the loop, because removing items from
			// a collection while enumerating it throws.
			List<RadItem> itemsToRemove = new List<RadItem>();
			foreach (var item in radMenuItemParticipantsConnect.Items)
			{
				if (item is RadMenuItem)
				{
					var rmi = item as RadMenuItem;
					if (rmi.Tag != null && (rmi.Tag.ToString() == "OnlineTag" || rmi.Tag is Lorvator.ActionPoint.QVRService.Group))
						itemsToRemove.Add(rmi);
				}
				if (item is RadMenuHeaderItem)
				{
					var rmh = (item as RadMenuHeaderItem);
					if (rmh.Tag != null && rmh.Tag.ToString() == "OnlineTag")
					{
						itemsToRemove.Add(rmh);
					}
				}
			}
			foreach (RadItem item in itemsToRemove)
				radMenuItemParticipantsConnect.Items.Remove(item);
			
			// remove items from the groups in the participants menu...
			List<Lorvator.ActionPoint.QVRService.Group> groupsToRemove = new List<Lorvator.ActionPoint.QVRService.Group>();
			// The itemsToRemove list is cleared but not used again below.
			if (this.groups != null && this.groups.Count > 0)
			{
				itemsToRemove.Clear();
				foreach (Lorvator.ActionPoint.QVRService.Group g in this.groups)
				{
					Guid legacyID = Guid.Empty;
					if (g.Metadata != null)
					{
						// A LegacyID element in the group metadata is parsed as a Guid. Without
						// one, legacyID stays Guid.Empty and the numeric ID comparison is used
						// instead.
						var el = g.Metadata.Element("LegacyID");
	              		if (el != null)
	              			legacyID = new Guid(el.Value);
					}
					foreach (var item in radMenuItemParticipantsConnect.Items)
					{
						if (item is RadMenuItem)
						{
							var rmi = item as RadMenuItem;
							if (rmi.Tag != null && rmi.Tag is QPLFile)
							{
								var qplFile = rmi.Tag as QPLFile;
								if (legacyID != Guid.Empty)
								{
									if (qplFile.OnlineClassID == legacyID || qplFile.ID == legacyID)
									{
										groupsToRemove.Add(g);
									}
								}
								else
								{
									if (qplFile.OnlineClassIDNumber == g.ID)
									{
										groupsToRemove.Add(g);
									}
								}
							}
						}
					}
				}
				// Matched groups are removed from the shared groups list, not only skipped in the
				// menu.
				foreach (var g in groupsToRemove)
					this.groups.Remove(g);
			}
			
			// The header is still added with no groups when not in Connect mode, and then it reads
			// "no online classes".
			if (this.groups != null && (this.groups.Count > 0 || !ActionPoint.IsConnect()))
			{
				RadMenuSeparatorItem rmsi = new RadMenuSeparatorItem();
				radMenuItemParticipantsConnect.Items.Add(rmsi);
				rmsi.Tag = "OnlineTag";
				RadMenuHeaderItem rmhi = new RadMenuHeaderItem(Lorvator.Languages.ReadCsv.SharedLocalizer.GetStringID(1149)); // "Online Classes");
				rmhi.Tag = "OnlineTag";
				rmhi.Font = new System.Drawing.Font(rmhi.Font, System.Drawing.FontStyle.Bold);
				// With no groups left, the header text becomes localized string 1150 instead.
				if (this.groups.Count == 0)
				{
					rmhi.Text = Lorvator.Languages.ReadCsv.SharedLocalizer.GetStringID(1150); // "(No online classes)";
				}
				radMenuItemParticipantsConnect.Items.Add(rmhi);
				foreach (Lorvator.ActionPoint.QVRService.Group g in this.groups)
				{
					// Only groups of type Class get a menu entry. Other group types are not
					// listed.
					if (g.Type == Lorvator.ActionPoint.QVRService.GroupTypes.Class)
					{
						RadMenuItem rmi = new RadMenuItem(g.Name);
						rmi.Tag = g;
						rmi.Click += this.ConnectClassMenuItem_Click;
						// A menu item created here is never the same instance as one already in
						// the list, so this check adds every item.
						if (!radMenuItemParticipantsConnect.Items.Contains(rmi))
				        {
				            radMenuItemParticipantsConnect.Items.Add(rmi);
				        }
					}
				}
			}

			// The connect item is made visible and enabled even when only the header was added.
			radMenuItemParticipantsConnect.Visibility = ElementVisibility.Visible;
			radMenuItemParticipantsConnect.Enabled = true;
		}
		
		// this function is used to fill the top level classes and download sessions from the server...
		public void GetLocalClassLists()
		{
			// Clears the whole connect menu, online entries included. Callers refill the online
			// part afterwards with GetOnlineClasses.
			radMenuItemParticipantsConnect.Items.Clear();

            // add the Local Classes header for later to either sort or categorize local classes...
   			List<QPLFile> classFiles = Lorvator.Global.QPLFileManager.Instance.GetFiles();

            // Starts as Guid.Empty when nobody is signed in. With that value the owner check below
            // lets every file through.
            Guid? thisUserteacherID = Guid.Empty;
            if (Interact.WebServices.APOWSManager.IsAuthenticated)
            {
                thisUserteacherID = Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation.OnlineID;
            }
   			RadMenuHeaderItem rmhi = new RadMenuHeaderItem("Local Classes");
   			rmhi.Font = new System.Drawing.Font(rmhi.Font, System.Drawing.FontStyle.Bold);
            radMenuItemParticipantsConnect.Items.Add(rmhi);
            foreach (QPLFile qpl in classFiles)
            {
            	// don't show invalid files...
                if (System.IO.File.Exists(qpl.FilePath))
                {
                    // Skips class files that belong to a different signed-in online teacher. Files
                    // with no teacher ID are always shown.
                    if (thisUserteacherID != null && thisUserteacherID != Guid.Empty && qpl.OnlineTeacherID != null &&
                        thisUserteacherID != qpl.OnlineTeacherID)
                    {
                        continue; // else it's for a different user!
                    }

					// Each existing class file is opened here to read its class name, so a long
					// file list means many file reads.
					Lorvator.Data.ParticipantList plist = new ParticipantList(qpl.FilePath);

					string sText = plist.ClassName;
                	// A blank class name falls back to the file name, so C:\Lists\Period3.qpl is
                	// listed as Period3.
                	if (sText == string.Empty)
                		sText = System.IO.Path.GetFileNameWithoutExtension(qpl.FilePath);
					
					// The QPLFile goes in the Tag. ConnectClassMenuItem_Click and Load's Guid
					// match read it from there.
					RadMenuItem rmi = new RadMenuItem(sText, qpl);
	                rmi.Click += this.ConnectClassMenuItem_Click;
	                if (!radMenuItemParticipantsConnect.Items.Contains(rmi))
	                {
	                    radMenuItemParticipantsConnect.Items.Add(rmi);
	                }
                }
            }
		}

		#region Fill Classes Thread
			/// <summary>
			/// Meant to run on fillClassThread. The UI update is marshalled back with Invoke, and
			/// fillClassThread is cleared whether it finishes or is aborted.
			/// </summary>
			public void APOFillOnlineClassLists()
			{
				try
				{
					// Signing in is asked for first. If the user ends the dialog without signing
					// in, nothing is fetched and the menu is left unchanged.
					if (!Interact.WebServices.APOWSManager.IsAuthenticated)
						Interact.WebServices.Helpers.ShowAuthenticationDialog(this, new System.Drawing.Point(this.Location.X, this.Location.Y), null);
					
					if (Interact.WebServices.APOWSManager.IsAuthenticated )
	                {
						List<QPLFile> onlineFiles = Lorvator.Global.QPLFileManager.Instance.GetOnlineClasses(this, null);

	                    // Menu items must be changed on the UI thread, so the update is invoked
	                    // there when this runs on the worker thread.
	                    MethodInvoker mid = delegate() { UpdateClassListUI(onlineFiles); };
	                    if (this.InvokeRequired)
	                        this.Invoke(mid);
	                    else
	                        UpdateClassListUI(onlineFiles);
	                }
	            }
				catch (System.Threading.ThreadAbortException)
				{
				}
				finally
				{
					fillClassThread = null;
				}
			}

			private void UpdateClassListUI(List<QPLFile> onlineFiles)
			{
				// Only RadMenuItem entries are checked here. Local file entries keep their
				// FilePath and stay.
				List<RadMenuItem> rmiToRemove = new List<RadMenuItem>();
				foreach (RadItem item in radMenuItemParticipantsConnect.Items)
				{
					if (item is RadMenuItem)
					{
						var rmi = item as RadMenuItem;
						// Entries from an earlier online fill are recognised by the "OnlineTag"
						// tag, or by a QPLFile with no FilePath.
						if (rmi.Tag != null && (rmi.Tag.ToString() == "OnlineTag" || (rmi.Tag is QPLFile && (rmi.Tag as QPLFile).FilePath == null)))
							rmiToRemove.Add(rmi);
					}
				}
				foreach (RadMenuItem rmi in rmiToRemove)
					radMenuItemParticipantsConnect.Items.Remove(rmi);
				// With no online files, the old online entries are removed and nothing is added in
				// their place.
				if (onlineFiles.Count > 0)
				{
					RadMenuSeparatorItem rmsi = new RadMenuSeparatorItem();
					radMenuItemParticipantsConnect.Items.Add(rmsi);
					rmsi.Tag = "OnlineTag";
					RadMenuHeaderItem rmhi = new RadMenuHeaderItem("Online Classes");
					rmhi.Tag = "OnlineTag";
					radMenuItemParticipantsConnect.Items.Add(rmhi);
					foreach (QPLFile qpl in onlineFiles)
					{
						RadMenuItem rmi = new RadMenuItem(qpl.ClassName);
                    	// A null FilePath is what marks this entry as online. UpdateClassListUI
                    	// and GetSessionKeysForClass depend on it.
                    	qpl.FilePath = null; // this is ment for online files...
						rmi.Tag = qpl;
						rmi.Click += this.ConnectClassMenuItem_Click;
						if (!radMenuItemParticipantsConnect.Items.Contains(rmi))
				        {
				            radMenuItemParticipantsConnect.Items.Add(rmi);
				        }
					}
				}
			}
		#endregion
		
		private bool IsSelfPaced()
		{
			// The result depends on the PresentationType currently stored in the settings, so it
			// changes as soon as a type item is clicked.
			return this.presentationSettings.IsSelfPaced();
		}
		
		private System.Xml.Linq.XElement TestNumbersToXml()
		{
			// Returns null for a null or empty list, which MergeTestNumbers takes as nothing to
			// add.
			if (this.TestNumbers == null || this.TestNumbers.Count == 0)
				return null;
			
			// For test numbers T1 and T2 this builds a TestNumbers element with two TestNumber
			// children, T1 and T2, in list order.
			System.Xml.Linq.XElement tests = new System.Xml.Linq.XElement("TestNumbers");
			foreach (string test in this.TestNumbers)
			{
				System.Xml.Linq.XElement e = new System.Xml.Linq.XElement("TestNumber", test);
				tests.Add(e);
			}
			return tests;
		}
		
		/// <summary>
		/// Test numbers are added only in self-paced modes. With no class data, a bare ClassDataSet
		/// element is created to hold them.
		/// </summary>
		private System.Xml.Linq.XElement MergeTestNumbers(System.Xml.Linq.XElement qplData)
		{
			// Outside self-paced modes the input is returned unchanged, even when it is null.
			if (!this.IsSelfPaced())
				return qplData;
			
			var testNumbers = this.TestNumbersToXml();
			if (testNumbers != null && qplData != null)
			{
				// The test numbers are added to the element passed in, so the caller's class XML
				// is changed in place.
				qplData.Add(testNumbers);
			}
			else if (qplData == null)
			{
				qplData = new System.Xml.Linq.XElement("ClassDataSet");
				// If there are no test numbers, testNumbers is null here and an empty ClassDataSet
				// is returned.
				qplData.Add(testNumbers);
			}
			return qplData;
		}
	
		private void ConnectClassMenuItem_Click(object sender, EventArgs e)
		{
			RadMenuItem rmi = sender as RadMenuItem;

			// Selecting a class resets every login enable flag. Online classes (a group, or a QPL
			// with OnlineEnabled) then forbid adding participants.
			radCheckBoxAddAndAllowEnabled = true;
			radCheckBoxUseLoginEnabled = true;
			radCheckBoxShowLoginScreenEnabled = true;
			radCheckBoxDenyLoginTimeoutEnabled = true;
			if (IsSelfPaced())
			{
				radCheckBoxShowLoginScreenEnabled = false;
				radCheckBoxShowLoginScreen.Checked = false;
			}
			// The timeout box is enabled directly, outside the cached flags.
			radTextBoxLoginTimeout.Enabled = true;
			
			if (rmi != null)
			{
				// The Tag decides the branch: an online Group or a QPLFile. Any other Tag leaves
				// only the reset flags in effect.
				Lorvator.ActionPoint.QVRService.Group g = rmi.Tag as Lorvator.ActionPoint.QVRService.Group;
				QPLFile qpl = rmi.Tag as Lorvator.Global.QPLFile;
	            if (g != null)
	            {
	                if (ActionPoint.IsConnect())
	                {
	                	radDropDownButtonParticipants.Text = "Lorvator Connect: " + g.Name.ToString();
	                }
	                else
	                {
		                radDropDownButtonParticipants.Text = Lorvator.Languages.ReadCsv.SharedLocalizer.GetStringID(1149) + ": " + g.Name.ToString();
	                }
	                // The Tag is set before UpdateAutoSaveLocation runs, so ParticipantListName
	                // already returns the group's name for the auto-save file name.
	                radDropDownButtonParticipants.Tag = g;
	                this.loadAction = ParticipantListType.External;
	                UpdateAutoSaveLocation();
	                // The group ID is stored as text. InitializeSettings later reads it back as an
	                // int into externalID, and Load then matches it against Group items.
	                this.PresentationSettings.SessionSettings.ParticipantListFile = g.ID.ToString();
	                radCheckBoxAddAndAllow.Checked = false;
	                radCheckBoxAddAndAllowEnabled = false;
	            }
	            else if (qpl != null)
	            {
	                // An online-enabled class file forbids adding participants, like an online
	                // group does.
	                if (qpl.OnlineEnabled)
	                {
	                    radCheckBoxAddAndAllow.Checked = false;
	                    radCheckBoxAddAndAllowEnabled = false;
	                }
	                else
	                {
	                    radCheckBoxAddAndAllowEnabled = true;
	                }
	                this.loadAction = ParticipantListType.External;
	                if (ActionPoint.IsConnect())
	                {
	                	radDropDownButtonParticipants.Text = "Lorvator Connect: " + qpl.ToString();
	                }
	                else
	                {
		                radDropDownButtonParticipants.Text = Lorvator.Languages.ReadCsv.SharedLocalizer.GetStringID(1149) + ": " + qpl.ToString();
	                }
	                radDropDownButtonParticipants.Tag = qpl;
	                // The file's Guid is stored as text. InitializeSettings parses it back as a
	                // Guid, and Load matches it against QPLFile items.
	                this.PresentationSettings.SessionSettings.ParticipantListFile = qpl.ID.ToString();
	                this.UpdateAutoSaveLocation();
	            }
            }
			
			// Before the form is shown, only the flags change. OnShown applies them later.
			if (this.initialized)
			{
				this.radCheckBoxUseLogin.Enabled = radCheckBoxUseLoginEnabled;
                this.radCheckBoxShowLoginScreen.Enabled = radCheckBoxShowLoginScreenEnabled;
                this.radCheckBoxAddAndAllow.Enabled = radCheckBoxAddAndAllowEnabled;
                this.radCheckBoxDenyLoginTimeout.Enabled = radCheckBoxDenyLoginTimeoutEnabled;
			}
		}
		
		/// <summary>
		/// Builds a list from the online class roster. Participant indexes start at 1. Any failure,
		/// including a missing online user, returns null rather than a partly filled list.
		/// </summary>
		public ParticipantList CreateParticipantListOnline(Guid onlineID, string name)
        {
            // Indexes are given with a post-increment, so the first participant gets 1, the second
            // 2, and so on.
            int index = 1;

            ParticipantList pList = new ParticipantList();
            try
            {
                pList.OnlineClassID = onlineID.ToString();
                // Reading OnlineID.Value throws when the account has no online ID. That failure
                // also lands in the catch and gives null.
                pList.TeacherID = Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation.OnlineID.Value.ToString();                            
                pList.TeacherName = string.Format("{0} {1}", Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation.FirstName, Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation.LastName);
                pList.ClassName = name;

            	List<Interact.WebServices.APOWS.Participant> participants = Lorvator.Global.QPLFileManager.Instance.GetParticipantsForOnlineClass(onlineID);
            	foreach (var participant in participants)
                {
                	// The server's participant ID is converted to an int. A value that does not
                	// convert fails the whole list.
                	Participant part = pList.CreateParticipant(Convert.ToInt32(participant.ParticipantID), index++, participant.FirstName, participant.LastName);
                	part.OnlineID = participant.SystemID;
                }
            }
            catch (Exception)
            {
            	return null;
            }
            return pList;
        }
		
		private string UpdateSessionKey()
		{
			string sessionKey = null;
			
			// No key is made unless a virtual presentation manager exists and web QVR is checked.
			if (this.vpm == null || !this.radCheckBoxWebQVREnabled.Checked)
				return null;
			
            // Anonymous and self-forming sessions send no class ID. They send only the test
            // numbers, through MergeTestNumbers(null).
            if (this.loadAction == ParticipantListType.Anonymous)
            {
                sessionKey = vpm.RegisterSessionKey(Lorvator.ActionPoint.QVRService.SessionKeyType.Anonymous, null, this.MergeTestNumbers(null), this.presentationSettings.SessionSettings.AddParticipants, IsSelfPaced());
            }
            else if (this.loadAction == ParticipantListType.SelfPopulating)
            {
                sessionKey = vpm.RegisterSessionKey(Lorvator.ActionPoint.QVRService.SessionKeyType.SelfForming, null, this.MergeTestNumbers(null), this.presentationSettings.SessionSettings.AddParticipants, IsSelfPaced());
            }
            else if (this.loadAction == ParticipantListType.ParticipantList)
            {
                // For a browsed list the Tag is the file path. If the file is gone, no key is
                // made, and OK reports that no key is available.
                if (radDropDownButtonParticipants.Tag != null && System.IO.File.Exists(radDropDownButtonParticipants.Tag.ToString()))
                {
                    ParticipantList pList = new ParticipantList(radDropDownButtonParticipants.Tag.ToString());
                    var pListXML = pList.ToXElement();
                    sessionKey = vpm.RegisterSessionKey(Lorvator.ActionPoint.QVRService.SessionKeyType.LocalClass, null, this.MergeTestNumbers(pListXML), this.presentationSettings.SessionSettings.AddParticipants, IsSelfPaced());
                }
            }
            else if (this.loadAction == ParticipantListType.External)
            {
                Lorvator.ActionPoint.QVRService.Group g = radDropDownButtonParticipants.Tag as Lorvator.ActionPoint.QVRService.Group;
                QPLFile qpl = radDropDownButtonParticipants.Tag as QPLFile;
	            if (g != null)
	            {
	            	if (vpm != null && this.radCheckBoxWebQVREnabled.Checked)
	            	{
	           			sessionKey = vpm.RegisterSessionKey(Lorvator.ActionPoint.QVRService.SessionKeyType.Class, g.ID, this.MergeTestNumbers(null), presentationSettings.SessionSettings.AddParticipants, IsSelfPaced());
	            	}
   	            }
                else if (this.presentationSettings.SessionSettings.ParticipantListType == ParticipantListType.External && this.presentationSettings.SessionSettings.ParticipantList != null)
                {
                	sessionKey = this.GetSessionKeysForClass(this.PresentationSettings.SessionSettings.ParticipantList);
                }
                else if (qpl != null)
                {
                	sessionKey = this.GetSessionKeysForClass(qpl);
                }
            }
            
            return sessionKey;
		}
		
		/// <summary>
		/// Loads the QPL's list from its file, or from the online roster when it has no path. An
		/// online-enabled class with a numeric online ID registers as a Class key; any other is
		/// registered as a local class.
		/// </summary>
		private string GetSessionKeysForClass(Lorvator.Global.QPLFile myClass)
		{
			// The stored list is cleared first, so a class that cannot be loaded leaves it null
			// instead of holding the previous class.
			this.PresentationSettings.SessionSettings.ParticipantList = null;
            if (myClass != null)
            {
                if (myClass.FilePath != null)
                {
                    this.PresentationSettings.SessionSettings.ParticipantList = new Lorvator.Data.ParticipantList(myClass.FilePath);
                }
                else
                {
                    if (myClass.OnlineClassID != null)
                        this.PresentationSettings.SessionSettings.ParticipantList = this.CreateParticipantListOnline(myClass.OnlineClassID.Value, myClass.ClassName);
                }
                // The list can still be null here, for a QPL with no path and no online ID or a
                // failed download; OK downloads it again and reports a failure.
                if (myClass.OnlineEnabled && this.PresentationSettings.SessionSettings.ParticipantList != null && this.PresentationSettings.SessionSettings.ParticipantList.OnlineClassIDNumber != 0)
                {

                    this.PresentationSettings.SessionSettings.ParticipantList.AutoUpload = true;

                    // An online-enabled class is registered by its numeric online class ID, and
                    // its results are marked for automatic upload.
                    return this.vpm.RegisterSessionKey(Lorvator.ActionPoint.QVRService.SessionKeyType.Class, this.PresentationSettings.SessionSettings.ParticipantList.OnlineClassIDNumber, this.MergeTestNumbers(null), this.presentationSettings.SessionSettings.AddParticipants, IsSelfPaced());

                }
                else
                    return this.GetSessionKeysForClass(this.PresentationSettings.SessionSettings.ParticipantList);
            }
            else
                return null;
		}
		
		private string GetSessionKeysForClass(Lorvator.Data.ParticipantList partList)
        {
            // Registers the list's own XML as a LocalClass key, with test numbers merged in for
            // self-paced modes.
            string sessionKey = null;
        
            if (partList == null || this.vpm == null)
            	return null;
            
            // A missing teacher ID or class name is filled in, and the list is saved back to its
            // file. Save errors are ignored.
            bool fixitup = false;
            if (string.IsNullOrEmpty(partList.TeacherID))
            {
            	if (this.userInfo != null)
            	{
	                partList.TeacherID = this.userInfo.OnlineID.Value.ToString();
	                partList.TeacherName = this.userInfo.FirstName + " " + this.userInfo.LastName;
	                fixitup = true;
            	}
            }
            if (string.IsNullOrEmpty(partList.ClassName))
            {
                if (!string.IsNullOrEmpty(partList.FileName))
                {
                	// A list loaded from C:\Lists\Period3.qpl with no class name gets the class
                	// name Period3.
                	partList.ClassName = System.IO.Path.GetFileNameWithoutExtension(partList.FileName);
	                fixitup = true;
                }
            }
            if (fixitup)
            {
                try
                {
                	if (partList.FileName != null && partList.FileName != string.Empty)
	                   partList.Save(partList.FileName);
                }
                catch (Exception)
                {
                }
            }
            var xe = partList.ToXElement();
            sessionKey = vpm.RegisterSessionKey(Lorvator.ActionPoint.QVRService.SessionKeyType.LocalClass, null, this.MergeTestNumbers(xe), this.presentationSettings.SessionSettings.AddParticipants, IsSelfPaced());
            
            return sessionKey;
        }

        private void FillGraphData()
        {
        	// scrollable panel...        	
        		radScrollablePanel1.PanelContainer.Controls.Clear();

        		// params...
        		int buttonWidth = 164;
        		// Lays out 23 buttons in rows. The column step is 164 and xEnd is 400, so x goes
        		// 17, 181, 345, then 509 passes 400 and wraps. That gives three buttons per row
        		// and 106 pixels between rows.
        		int buttonHeight = 106;
        		int xStart = 17;
        		int xEnd = 400;
        		int yStart = 6;
        		int xIndex = xStart;
        		int yIndex = yStart;
					
        		for (int i = 0; i < 23; i++)
        		{
        			Telerik.WinControls.UI.RadButton button = new Telerik.WinControls.UI.RadButton();
        			// Buttons are 122 wide on a 164-pixel step, leaving a 42-pixel gap between
        			// columns.
        			button.Width = 122;
        			button.Height = 100;
        			button.BackColor = System.Drawing.Color.WhiteSmoke;
        			button.ForeColor = System.Drawing.SystemColors.ControlText;
        			button.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
        			button.Location = new System.Drawing.Point(xIndex, yIndex);
        			button.Name = "radButtonChart" + (i + 1).ToString();
        			button.Visible = true;
        			button.Click += this.chartButton_Click;
        			radScrollablePanel1.PanelContainer.Controls.Add(button);

        			// Each button is kept by index so the image and ChartInfo assignments below
        			// and the Load loop can reach it.
        			this.chartButtons[i] = button;

        			xIndex += buttonWidth;
        			if (xIndex > xEnd)
        			{
        				xIndex = xStart;
        				yIndex += buttonHeight;
        			}
        		}
        		
        		// Positional information no longer being used...
			//Note LayoutIDs (white bkg) have changed from images of #numbers to 'HTMLs'.  Each Image has a specific HTML filename in a TAG attribute.
			chartButtons[0].Image = global::Lorvator.ActionPoint.Properties.Resources.c1;
			// Each tag is "smallPicID,smallPicFilename,layoutID,htmlFile". Load matches on the
			// first field, and ApplySettings copies all four into ChartSettings.
			chartButtons[0].Tag = new ChartInfo("img1,images\\\\01.jpg,0,lorvator.flash.graph.a1.html");
			this.chartButtons[1].Image = global::Lorvator.ActionPoint.Properties.Resources.c2;
			chartButtons[1].Tag = new ChartInfo("img2,images\\\\02.jpg,0,lorvator.flash.graph.c1.html");
			this.chartButtons[2].Image = global::Lorvator.ActionPoint.Properties.Resources.c3;
			chartButtons[2].Tag = new ChartInfo("img3,images\\\\03.jpg,1,lorvator.flash.graph.a1.html");
			this.chartButtons[3].Image = global::Lorvator.ActionPoint.Properties.Resources.c4;
			chartButtons[3].Tag = new ChartInfo("img4,images\\\\04.jpg,0,lorvator.flash.graph.p1.html");
			this.chartButtons[4].Image = global::Lorvator.ActionPoint.Properties.Resources.c5;
			chartButtons[4].Tag = new ChartInfo("img5,images\\\\05.jpg,0,lorvator.flash.graph.b1.html");
			this.chartButtons[5].Image = global::Lorvator.ActionPoint.Properties.Resources.c6;
			chartButtons[5].Tag = new ChartInfo("img6,images\\\\06.jpg,4,lorvator.flash.graph.a1.html");
			this.chartButtons[6].Image = global::Lorvator.ActionPoint.Properties.Resources.c7;
			chartButtons[6].Tag = new ChartInfo("img7,images\\\\07.jpg,0,lorvator.flash.graph.p2.html");
			this.chartButtons[7].Image = global::Lorvator.ActionPoint.Properties.Resources.c8;
			chartButtons[7].Tag = new ChartInfo("img8,images\\\\08.jpg,3,lorvator.flash.graph.a1.html");
			this.chartButtons[8].Image = global::Lorvator.ActionPoint.Properties.Resources.c9;
			chartButtons[8].Tag = new ChartInfo("img9,images\\\\09.jpg,0,lorvator.flash.graph.p3.html");
			this.chartButtons[9].Image = global::Lorvator.ActionPoint.Properties.Resources.c10;
			chartButtons[9].Tag = new ChartInfo("img10,images\\\\10.jpg,2,lorvator.flash.graph.a1.html");
			this.chartButtons[10].Image = global::Lorvator.ActionPoint.Properties.Resources.c11;
			chartButtons[10].Tag = new ChartInfo("img11,images\\\\11.jpg,0,lorvator.flash.graph.p4.html");
			this.chartButtons[11].Image = global::Lorvator.ActionPoint.Properties.Resources.c12;
			chartButtons[11].Tag = new ChartInfo("img12,images\\\\12.jpg,0,lorvator.flash.graph.e1.html");
			this.chartButtons[12].Image = global::Lorvator.ActionPoint.Properties.Resources.c13;
			chartButtons[12].Tag = new ChartInfo("img13,images\\\\13.jpg,0,lorvator.flash.graph.h1.html");
			this.chartButtons[13].Image = global::Lorvator.ActionPoint.Properties.Resources.c14;
			chartButtons[13].Tag = new ChartInfo("img14,images\\\\14.jpg,0,lorvator.flash.graph.l1.html");
			this.chartButtons[14].Image = global::Lorvator.ActionPoint.Properties.Resources.c15;
			chartButtons[14].Tag = new ChartInfo("img15,images\\\\15.jpg,0,lorvator.flash.graph.d1.html");
			this.chartButtons[15].Image = global::Lorvator.ActionPoint.Properties.Resources.c16;
			chartButtons[15].Tag = new ChartInfo("img16,images\\\\16.jpg,0,lorvator.flash.graph.i1.html");
			this.chartButtons[16].Image = global::Lorvator.ActionPoint.Properties.Resources.c17;
			chartButtons[16].Tag = new ChartInfo("img17,images\\\\17.jpg,0,lorvator.flash.graph.m1.html");
			this.chartButtons[17].Image = global::Lorvator.ActionPoint.Properties.Resources.c18;
			chartButtons[17].Tag = new ChartInfo("img18,images\\\\18.jpg,0,lorvator.flash.graph.f1.html");
			this.chartButtons[18].Image = global::Lorvator.ActionPoint.Properties.Resources.c19;
			chartButtons[18].Tag = new ChartInfo("img19,images\\\\19.jpg,0,lorvator.flash.graph.j1.html");
			this.chartButtons[19].Image = global::Lorvator.ActionPoint.Properties.Resources.c20;
			chartButtons[19].Tag = new ChartInfo("img20,images\\\\20.jpg,0,lorvator.flash.graph.n1.html");
			this.chartButtons[20].Image = global::Lorvator.ActionPoint.Properties.Resources.c21;
			chartButtons[20].Tag = new ChartInfo("img21,images\\\\21.jpg,0,lorvator.flash.graph.g1.html");
			this.chartButtons[21].Image = global::Lorvator.ActionPoint.Properties.Resources.c22;
			chartButtons[21].Tag = new ChartInfo("img22,images\\\\22.jpg,0,lorvator.flash.graph.k1.html");
			this.chartButtons[22].Image = global::Lorvator.ActionPoint.Properties.Resources.c23;
			chartButtons[22].Tag = new ChartInfo("img23,images\\\\23.jpg,0,lorvator.flash.graph.o1.html");
        		
        	// to preserve the chart defaults as they were...
        	selectedChartType = chartButtons[2];
        }

		// used to handle clicking on the various graph types.
		private void chartButton_Click(object sender, EventArgs e)
		{
			// The selected chart is shown by holding the button in its pressed look.
			if (this.selectedChartType != null)
				this.selectedChartType.ButtonElement.IsMouseDown = false;
			// Load passes the matched button directly with null arguments. Any other caller must
			// pass a RadButton here.
			this.selectedChartType = sender as Telerik.WinControls.UI.RadButton;
			this.selectedChartType.ButtonElement.IsMouseDown = true;
		}


        public void Localize()
        {
            // Non-English cultures get 50 extra pixels each way for longer text.
            if (!(Lorvator.Languages.ReadCsv.CultureName.ToUpper().StartsWith("EN")))
            {
                this.Height = this.Height + 50;
                this.Width = this.Width + 50;
            }

            this.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.PresentationSetup];
            this.radButtonCancel.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Action.Cancel];
            this.radButtonOK.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Action.OK];

            this.radPageViewPagePresentationSettings.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.PresentationSettings];
            this.radPageViewPageChartSettings.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.ChartOptions.ChartSettings];
            this.radPageViewPageLogin.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.Login];
            this.radPageViewPageDeviceSettings.Text = Lorvator.Languages.ReadCsv.SharedLocalizer.GetStringID(964);
            // The localized text can contain "<br>", which a tab title cannot show.
            this.radPageViewPageDeviceSettings.Text = this.radPageViewPageDeviceSettings.Text.Replace("<br>", " ");

            this.radLabelSessionSettings.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.Session];
            this.radLabelParticipantList.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.ParticipantList];
            this.radMenuItemParticipantsAnonymous.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.Anonymous];
            this.radMenuItemParticipantsBrowse.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Action.Browse];
            this.radMenuItemParticipantsSelfForming.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Options.SelfFormingList];

            this.radLabelSaveAs.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Action.SaveAs];
            this.radMenuItemResultsDoNotSave.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.DoNotSave];
            this.radMenuItemResultsSaveAs.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Action.SaveAs];
            this.radMenuItemResultsAutoSave.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.AutoSavePath];
            this.radMenuItemResultsContentManager.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Options.AutoSaveManager];

            this.radLabelPresentAs.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.PresentAs];
            this.radCheckBoxUseFeedback.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Options.RightWrongFeedback];
            this.radCheckBoxAllowChangedAnswers.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Options.AllowChangeAnswers];
            this.radCheckBoxGlobalPoints.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Options.UseGlobalPoints];
            this.radLabelPoints.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.Points];
            this.radCheckBoxSelfPacedShowAnswers.Text = Lorvator.Languages.ReadCsv.SharedLocalizer.GetStringID(942);
            this.radCheckBoxRandomizeQuestions.Text = Lorvator.Languages.ReadCsv.SharedLocalizer.GetStringID(956);

            this.radMenuItemTimerGlobal.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Options.UseGlobalTimer];
            this.radMenuItemTimerNone.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Options.NoTimer];            
            this.radMenuItemTimerSlide.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Options.UseTimeFromSlides];
            this.radLabelTimerSeconds.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.Seconds];

            this.radGroupBoxLogonSettings.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.Login];
            this.radCheckBoxUseLogin.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Options.UseLogin];
            this.radCheckBoxAddAndAllow.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Options.AddAndAllow];
            this.radCheckBoxShowLoginScreen.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Options.ShowLoginScreen];
            this.radCheckBoxDenyLoginTimeout.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.DenyLogin];
            this.radLabelDenyTimeMinutes.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.Minutes];

            this.linkLabelAdvancedSettings.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.Advanced];

            this.radGroupBoxLocalQVR.Text = Lorvator.Languages.ReadCsv.SharedLocalizer.GetStringID(967);
            this.radCheckBoxUseCollaboration.Text = Lorvator.Languages.ReadCsv.SharedLocalizer.GetStringID(971);
            this.radButtonConfigureCollaboration.Text = Lorvator.Languages.ReadCsv.SharedLocalizer.GetStringID(881) + "...";
            this.radCheckBoxLocalQVR.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Options.EnableLocalQVR];
            this.radCheckBoxWebQVREnabled.Text = Lorvator.Languages.ReadCsv.SharedLocalizer.GetStringID(965);

            // This check is case-sensitive. English keeps the designer text. Other cultures
            // replace the literal two-character sequences \r\n in the string with real line
            // breaks.
            if (!Lorvator.Languages.ReadCsv.CultureName.StartsWith("en"))
            {
                string answer = Lorvator.Languages.ReadCsv.SharedLocalizer.GetStringID(944);
                answer = answer.Replace("\\r\\n", System.Environment.NewLine);
                this.radLabelWebSessionKey.Text = answer;
            }

            this.radLabelServerName.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.ServerName];
            this.radLabelServerPort.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.ServerPort];
            this.radCheckBoxQVRStreaming.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.QVRStream];
            this.radButtonConnectOnlineLogin.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.Login] + "...";

            if (!Lorvator.Languages.ReadCsv.IsEnglish)
                this.radLabel1.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.HostMode];

            // Columns are looked up by name, so these names must match the designer's grid
            // columns.
            this.radGridViewHosts.Columns["columnHostName"].HeaderText = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.Host];
            this.radGridViewHosts.Columns["columnHostSession"].HeaderText = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.HostSession];
            this.radGridViewHosts.Columns["columnUserSession"].HeaderText = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.UserSession];
            this.radGridViewHosts.Columns["columnVersion"].HeaderText = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.Version];
            this.radGridViewHosts.Columns["columnChannel"].HeaderText = Lorvator.Languages.ReadCsv.SharedLocalizer.GetStringID(992);
			
			this.radGroupBoxChart.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.HTMLLabel.ChartSettings];
			this.radCheckBoxChartShowAnswers.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Options.ShowAnswerOnChart];
			this.radDropDownButtonChartBackground.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.None];
			this.radMenuItemChartBackgroundNone.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.None];
			this.radMenuItemChartBackgroundBrowse.Text = Lorvator.Languages.ReadCsv.SharedLocalizer.GetStringID(943);
			this.radLabelChartBackGround.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.ChartBackground];
        }
        #endregion

        #region Properties
        /// <summary>
        /// Setting null stores fresh default settings, so the getter never returns null after
        /// construction.
        /// </summary>
        public Lorvator.Data.PresentationSettings PresentationSettings
        {
            get { return this.presentationSettings; }
            set
            {
                if ((value == null))
                    presentationSettings = new PresentationSettings();
                else
                    presentationSettings = value;
            }
        }

		public string ParticipantListName
		{
			// The name is chosen from what the participant button's Tag holds, and menu items are
			// compared by reference.
			get
			{
				if (radDropDownButtonParticipants.Tag == radMenuItemParticipantsAnonymous)
				{
					return Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Label.Anonymous];
				}
				else if (radDropDownButtonParticipants.Tag == radMenuItemParticipantsSelfForming)
				{
					string name = Lorvator.Languages.ReadCsv.SharedLocalizer[Languages.Strings.Options.SelfFormingList];
					// Drops any bracketed part and all whitespace from the self-forming label.
					// "Self Form (QVR)" becomes "SelfForm".
					System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("\\(.*\\)");
					name = regex.Replace(name, "");
					regex = new System.Text.RegularExpressions.Regex("\\s+");
					name = regex.Replace(name, "");
					return name;
				}
				else if (radDropDownButtonParticipants.Tag == radMenuItemParticipantsBrowse)
				{
					// The Tag is still the Browse item only when the file dialog was cancelled,
					// since a picked file replaces the Tag with its path.
					return System.IO.Path.GetFileNameWithoutExtension(radDropDownButtonParticipants.Text);
				}
				else if (radDropDownButtonParticipants.Tag == radMenuItemParticipantsConnect)
				{
					return radDropDownButtonParticipants.Text;
				}
				else if (radDropDownButtonParticipants.Tag is Lorvator.ActionPoint.QVRService.Group)
				{
					return (radDropDownButtonParticipants.Tag as Lorvator.ActionPoint.QVRService.Group).Name;
				}
				else if (radDropDownButtonParticipants.Tag is QPLFile)
				{
					return (radDropDownButtonParticipants.Tag as QPLFile).ToString();
				}
				else
					return radDropDownButtonParticipants.Text;
			}
		}

    public bool ServiceStopped { get { return serviceStopped; } }

	#endregion

    	// Used to fire the LoadForm Event without actually showing the dialog.
		// This was need to establish the selected dropdown values on the PresentationForm
		// Without running all the OnLoad logic
		public void FireLoadFormEvent()
		{
			PresentationSetup2_Load(this, null);
		}

		#region IMyDialog Members

		public bool QuandaryTopicsChanged
	{
		get 
		{
			return quandaryTopicsChanged;
		}
	}

	#endregion

		public bool PreviousSlideEnabled
		{
			// The value is ignored. ApplySettings always sets AllowPreviousSlide to true.
			set
			{
			}
		}

		/// <summary>
		/// Set by the OK handler when web QVR is on. ApplySettings copies it into
		/// VirtualRemoteSession only when it is not null.
		/// </summary>
		public string sessionKey { get; set; }

		public bool ShowAutoPilotAllSlidesCheckBox { get; set; }

		/// <summary>
		/// Set by the caller before showing the dialog. Load uses it for the randomize check box
		/// visibility.
		/// </summary>
		public bool ShowRandomizeQuestionsCheckBox { get; set; }

		private void radCheckBoxUseLogin_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
		{
			// A chained assignment. The login timeout box, its label and the three cached enable
			// flags all follow the Use Login check state before the special cases below override
			// some of them.
			this.radTextBoxLoginTimeout.Enabled = this.radLabelDenyTimeMinutes.Enabled = radCheckBoxDenyLoginTimeoutEnabled = radCheckBoxAddAndAllowEnabled = radCheckBoxShowLoginScreenEnabled = this.radCheckBoxUseLogin.Checked;

			// Turning login off also unticks the two options that depend on it.
			if (this.radCheckBoxUseLogin.ToggleState == Telerik.WinControls.Enumerations.ToggleState.Off)
			{
				this.radCheckBoxShowLoginScreen.Checked = false;
				this.radCheckBoxDenyLoginTimeout.Checked = false;
			}

			if (this.IsSelfPaced())
			{
				this.radCheckBoxShowLoginScreen.Checked = false;
				radCheckBoxShowLoginScreenEnabled = false;
			}
			
            // With no participant choice yet, the add-and-allow flag keeps the value from the Use
            // Login state.
            if (radDropDownButtonParticipants.Tag != null)
            {
            	bool isOnline = false;
            	var myTag = this.radDropDownButtonParticipants.Tag;
            	QPLFile qplFile = myTag as QPLFile;
            	Lorvator.ActionPoint.QVRService.Group g = myTag as Lorvator.ActionPoint.QVRService.Group;
            	ParticipantList partList = this.PresentationSettings.SessionSettings.ParticipantList;
            	
				// A QPL counts as online by its OnlineEnabled flag; otherwise a loaded list counts
				// as online when it has an OnlineClassID.
				if (qplFile != null)
            		isOnline = qplFile.OnlineEnabled;
            	else if (partList != null)
            		isOnline = partList.OnlineClassID != null ? true : false;
            	
            	if (isOnline || g != null) // is an online class?
	            {
	                this.radCheckBoxAddAndAllow.Checked = false;
	                radCheckBoxAddAndAllowEnabled = false;
	            }
	            else
	            {
	            	radCheckBoxAddAndAllowEnabled = true;
	            }
			}

			// The deny-timeout flag is set above but not pushed onto its control here.
			if (initialized)
			{
				this.radCheckBoxUseLogin.Enabled = radCheckBoxUseLoginEnabled;
				this.radCheckBoxAddAndAllow.Enabled = radCheckBoxAddAndAllowEnabled;

                this.radCheckBoxShowLoginScreen.Enabled = radCheckBoxShowLoginScreenEnabled;
			}

		}
		
		/// <summary>
		/// One handler for all the results menu items. Each branch sets saveAction and puts the
		/// path, or null for Do Not Save, in the Tag. The Tag is what ApplySettings and the OK
		/// checks read.
		/// </summary>
		private void radMenuItemResultsDoNotSave_Click(object sender, EventArgs e)
		{
 			radDropDownButtonResults.Text = (sender as RadMenuItem).Text;
			radDropDownButtonResults.Tag = sender;
			// The tooltip is cleared on every choice, and SetAutoSaveLocation fills it again for
			// path-based targets.
			toolTip1.SetToolTip(radDropDownButtonResults, "");
			// Clearing the folder stops UpdateAutoSaveLocation from rewriting the Tag for the new
			// choice until a folder is chosen again.
			autoSavePath = null;
			if (sender == radMenuItemResultsDoNotSave)
            {
				saveAction = ResultsFileType.None;
				// A null Tag is what ApplySettings and OK see for Do Not Save.
				radDropDownButtonResults.Tag = null;
				return;
            }
			
			if (sender == radMenuItemResultsSaveAs)
            {
				saveAction = ResultsFileType.Normal;
				using (SaveFileDialog sfd = new SaveFileDialog())
	            {
	                sfd.CheckPathExists = true;
	                sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
	                sfd.Filter = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.FileTypes.QRX] + "|*.QRX||";

	                DialogResult dr = sfd.ShowDialog();
	                if (DialogResult.OK == dr)
	                {
						// If the dialog is cancelled, saveAction is still File, and the text shows
						// the menu label.
						radDropDownButtonResults.Text = sfd.FileName;
						radDropDownButtonResults.Tag = sfd.FileName;
	                }
            	}

                return;
            }
			
			if (sender == radMenuItemResultsAutoSave)
			{
				saveAction = ResultsFileType.AutoName;
				using (FolderBrowserDialog fbd = new FolderBrowserDialog())
	            {
	                fbd.ShowNewFolderButton = true;
	                fbd.Description = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Request.SelectResultsFolder];

	                DialogResult dr = fbd.ShowDialog();
	                if (DialogResult.OK == dr)
	                {
	                	// The folder is kept so that later participant-list changes rebuild the
	                	// file name under it.
	                	this.autoSavePath = fbd.SelectedPath;
	                	this.SetAutoSaveLocation(fbd.SelectedPath);
	                }
            	}

                return;
			}
			
			if (sender == radMenuItemResultsContentManager)
			{
				saveAction = ResultsFileType.LorvatorManager;

				// may need to recalculate this each time...
				this.autoSavePath = Lorvator.IO.IO.DefaultResultsFolder;
				// Both the manager and upload types use the default results folder through the
				// same path builder.
				this.SetAutoSaveLocation(Lorvator.IO.IO.DefaultResultsFolder);
			}
		}
		
		private void UpdateAutoSaveLocation()
		{
			// Without a chosen folder this does nothing. This keeps explicit file targets from
			// being replaced when the list changes.
			if (this.autoSavePath != null)
			{
				this.SetAutoSaveLocation(this.autoSavePath);
			}
		}
		
		/// <summary>
		/// Builds "&lt;presentation&gt;_&lt;list&gt;_&lt;M&gt;&lt;DD&gt;_&lt;HH&gt;&lt;mm&gt;.QRX"
		/// under the path. The month has no padding: 9 March at 14:05 gives "0309"? no, it gives
		/// "309_1405". For Database and OnlineCourse only the Tag and tooltip are set.
		/// </summary>
		private void SetAutoSaveLocation(string path)
		{
			// DateTime.Now is read separately for each field. For 14 December at 08:30,
			// presentation Quiz and list Math, the name is Quiz_Math_1214_0830.QRX.
			path = System.IO.Path.Combine(path, this.PresentationSettings.SessionSettings.PresentationName + "_" + System.IO.Path.GetFileNameWithoutExtension(this.ParticipantListName) + "_" + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString("D2") + "_" + DateTime.Now.Hour.ToString("D2") + DateTime.Now.Minute.ToString("D2") + ".QRX");
			toolTip1.SetToolTip(radDropDownButtonResults, path);
			if (this.saveAction != ResultsFileType.LorvatorManager && this.saveAction != ResultsFileType.UploadToOnlineCourse)
				radDropDownButtonResults.Text = path;
			radDropDownButtonResults.Tag = path;
		}

		private void radCheckBoxWebQVREnabled_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
		{
			// Only the ticked state does anything. Unticking the box runs no code in this handler.
			if (this.radCheckBoxWebQVREnabled.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On)
			{
				try
				{
					if (!Interact.WebServices.APOWSManager.IsAuthenticated)
						Interact.WebServices.Helpers.ShowAuthenticationDialog(this, null, null);
				}
				catch (Exception)
				{
					MessageBox.Show("There was a problem communicating with the QVR Server", "Lorvator");
					// Unticking here raises this handler again in the Off state, which returns at
					// once.
					this.radCheckBoxWebQVREnabled.Checked = false;
					return;
				}

				// If the sign-in dialog closes without signing in, the box stays ticked, and OK
				// later fails to get a session key.
				if (Interact.WebServices.APOWSManager.IsAuthenticated)
				{
					this.ConnectToQVR();
				}
			}
		}

		private bool GetOnlineClasses()
		{
			if (Interact.WebServices.APOWSManager.IsAuthenticated)
			{
				// Every call makes a new manager and fetches the groups again.
				this.vpm = new Lorvator.ActionPoint.VirtualRemote.VirtualPresentationManager();
				string userName = Interact.WebServices.APOWSManager.OnlineUsername;
				string password = Interact.WebServices.APOWSManager.OnlinePassword;
				// The "B" format writes the Guid in braces.
				string district = Interact.WebServices.APOWSManager.DistrictID.ToString("B");
				this.groups = this.vpm.Connect(userName, password, district);
			}

			// The menu is rebuilt even when not signed in, using groups from an earlier call, or
			// none if groups is still null.
			this.FillQVRClasses();

			// The result depends on whether user information is present, not on the sign-in state
			// checked above.
			if (Interact.WebServices.APOWSManager.OnlineUserInformation == null)
				return false;

			this.userInfo = Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation;
			return true;
		}

		private void ConnectToQVR()
		{
			if (ActionPoint.IsConnect())
			{
				this.GetLocalClassLists();
			}

			// Local files are listed before the online refresh for the same reason as in Load:
			// GetLocalClassLists clears the menu.
			bool connected = this.GetOnlineClasses();
			if (connected)
			{
				// Being signed in is not enough; web QVR also needs a licence.
				if (this.radCheckBoxWebQVREnabled.Checked && !this.vpm.HasQVRLicense())
				{
					MessageBox.Show(Lorvator.Languages.ReadCsv.SharedLocalizer.GetStringID(999), "Lorvator");
					this.radCheckBoxWebQVREnabled.Checked = false;
				}
			}
			else
			{
				// Without user information, web QVR cannot be used, so the box is unticked.
				this.radCheckBoxWebQVREnabled.Checked = false;
			}
		}

		private void radButtonConnectOnlineLogin_Click(object sender, EventArgs e)
		{
			this.ConnectToQVR();
		}

		private void LogInToZalveDexAndDownloadClasses()
		{
			try
			{
				// The sign-in dialog is shown every time, even for a user already signed in.
				// Failures are only logged.
				Interact.WebServices.Helpers.ShowAuthenticationDialog(this, this.Location, null);
				if (Interact.WebServices.APOWSManager.IsAuthenticated)
				{
					if (ActionPoint.IsConnect())
					{
						this.GetLocalClassLists();
					}
					this.GetOnlineClasses();
				}
			}
			catch (Exception ex)
			{
				Lorvator.Logging.Trace.WriteLine(ex.ToString());
			}
		}

		private void radMenuItemChartBackgroundBrowse_Click(object sender, EventArgs e)
		{		
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
            	dlg.Filter = "*.JPG;*.PNG|*.JPG;*.PNG||";
            	dlg.CheckFileExists = true;
            	if (DialogResult.OK == dlg.ShowDialog())
            	{
					// Putting the path in the Tag marks the background as used, and ApplySettings
					// saves the button text as the file name.
					radDropDownButtonChartBackground.Tag = dlg.FileName;
					radDropDownButtonChartBackground.Text = dlg.FileName;
            	}
            }
		}
		
		#region IPresentationSetupForm Members

		public List<IRemoteBase> GetSelectedHosts()
	    {
			// Only ticked rows whose Tag is a HostSettings are returned, so the virtual QVR row
			// never appears in the result.
			List<IRemoteBase> selectedHosts = new List<IRemoteBase>();
			foreach (Telerik.WinControls.UI.GridViewDataRowInfo gvrow in radGridViewHosts.Rows)
			{
				if (gvrow.Cells[0].Value != null && (bool)gvrow.Cells[0].Value)
				{
					var host = gvrow.Tag is HostSettings ? ((HostSettings)gvrow.Tag).HostInterface : null;
					if (host != null)
					{

						// An empty session cell leaves the host's session ID as it was. Text that
						// is not a number is also ignored.
						if (gvrow.Cells[3].Value as string != string.Empty)
						{
							int session = 0;
							if (int.TryParse(gvrow.Cells[3].Value.ToString(), out session))
								host.SessionID = session;
						}
						selectedHosts.Add(host);
					}
				}
			}
			return selectedHosts;
	    }
		#endregion

		private void radGroupBoxLogonSettings_Click(object sender, EventArgs e)
		{

		}

		#region IPresentationSetupForm Members

		public void InitializeSettings()
	    {
			// force the detection of hosts if we don't have any hosts...
			if (this.presentationSettings.HardwareSettings.Hosts.Count == 0)
			{
				// The pauses and DoEvents calls let pending UI messages run before and during host
				// detection on the UI thread.
				System.Threading.Thread.Sleep(100);
				Application.DoEvents();
				System.Threading.Thread.Sleep(250);
				this.presentationSettings.DetectHosts();
			}

			// hardware settings...
		    radCheckBoxWebQVREnabled.Checked = this.PresentationSettings.HardwareSettings.UseVirtualRemotes;
            if (radCheckBoxWebQVREnabled.Checked)
            {
            	// The toggle handler is called directly so that sign-in and the online class fetch
            	// run when the saved setting has web QVR on.
            	this.radCheckBoxWebQVREnabled_ToggleStateChanged(this, null);
            }
            this.radCheckBoxLocalQVR.Checked = this.PresentationSettings.HardwareSettings.QVREnabled;
			this.radTextBoxServerName.Text = this.PresentationSettings.HardwareSettings.QVRServerName;
			// A stored port of 0 means unset, so the box shows 37777 instead.
			if (this.PresentationSettings.HardwareSettings.QVRServerPort != 0)
            	this.radTextBoxServerPort.Text = this.PresentationSettings.HardwareSettings.QVRServerPort.ToString();
            else
            	this.radTextBoxServerPort.Text = "37777";
            this.radCheckBoxQVRStreaming.Checked = this.PresentationSettings.HardwareSettings.QVRStream;
            this.radCheckBoxAllowMessaging.Checked = this.PresentationSettings.HardwareSettings.QVRMessaging;

			// Lorvator Connect
            this.radCheckBoxUseCollaboration.Checked = this.PresentationSettings.HardwareSettings.CollaborationEnabled;

			if (this.PresentationSettings.HardwareSettings.CollaborationServerPort != 0)
            	this.radTextBoxCollaborationServerPort.Text = this.PresentationSettings.HardwareSettings.CollaborationServerPort.ToString();
            else
            	this.radTextBoxCollaborationServerPort.Text = "8081";


            this.radGridViewHosts.Rows.Clear();
            // we may need to multiple hosts here...
            if (presentationSettings.HardwareSettings.Hosts.Count == 0)
            {
            	Application.DoEvents();
            	System.Threading.Thread.Sleep(200);
            	Application.DoEvents();
            	System.Threading.Thread.Sleep(250);
            	this.presentationSettings.DetectHosts();
            }
            if (presentationSettings.HardwareSettings.Hosts != null)
            {
            	foreach (var host in this.presentationSettings.HardwareSettings.Hosts)
            	{
            		// Hosts with session ID 0 are left out of the grid.
            		if (host.SessionID != 0)
            		{
						Telerik.WinControls.UI.GridViewRowInfo row = radGridViewHosts.Rows.AddNew();
						row.Cells[1].Value = host.HostInterface.ToString();
						row.Cells[2].Value = host.SessionID.ToString();
						row.Cells[3].Value = string.Empty;
						// The F2 format keeps two decimals, so a version of 3.1 shows as 3.10.
						row.Cells[4].Value = host.Version.ToString("F2");
						
						if (host.HostInterface != null && host.HostInterface.Status != null)
						{
							row.Cells[5].Value = host.HostInterface.Status.Channel.ToString();

							Lorvator.Logging.Trace.WriteLine("*** Host Channel: " + host.HostInterface.Status.Channel.ToString());
							Lorvator.Logging.Trace.WriteLine("*** Channel Strength: " + host.HostInterface.Status.CCA.ToString());
			
							// A host that shares a channel with another host, or has no channel
							// yet (255), is opened, made to rescan, asked for status and closed.
							// The sleeps give the device time between the steps.
							if (host.HostInterface.Status.OtherHost != 0 ||
			            		host.HostInterface.Status.Channel == 255)
			            	{
			            		Lorvator.Logging.Trace.WriteLine("*** Duplicate: Host found on Channel or no Channel Yet (" + host.HostInterface.Status.Channel.ToString() + ") ");

					            host.HostInterface.Open();
					            System.Threading.Thread.Sleep(500);
								// The status channel is turned into a one-bit mask for
								// ForceChannelScan. For example, channel 3 gives 1 << 3 = 8. When
								// the channel reads 255, C# masks an int shift count to its low
								// five bits, so the shift is 31 and the result is negative.
								int channel = 1 << host.HostInterface.Status.Channel;					            
					            host.HostInterface.ForceChannelScan((Lorvator.Remotes.HostChannel) channel);
								Application.DoEvents();
					            System.Threading.Thread.Sleep(500);
					            
					            host.HostInterface.GetStatus();
					            
					            System.Threading.Thread.Sleep(400);
					            host.HostInterface.Close();
					            System.Threading.Thread.Sleep(400);
					            Application.DoEvents();
					            System.Threading.Thread.Sleep(400);
								
					            row.Cells[5].Value = host.HostInterface.Status.Channel.ToString();
								Lorvator.Logging.Trace.WriteLine("*** AFTER Host Channel: " + host.HostInterface.Status.Channel.ToString());
								Lorvator.Logging.Trace.WriteLine("*** AFTER Channel Strength: " + host.HostInterface.Status.CCA.ToString());
			            	}
						}

						// The row keeps its HostSettings. GetSelectedHosts and ApplySettings read
						// it back from here.
						row.Tag = host;
            		}
            	}
            	// The first real host is ticked by default.
            	if (radGridViewHosts.Rows.Count > 0)
            	{
            		radGridViewHosts.Rows[0].Cells[0].Value = true;
            	}
            }
            
            if (this.PresentationSettings.HardwareSettings.UserSessionIDs.Count > 0)
            {
            	// 7777 is the session ID placed in the virtual "QVR" row when none was stored. A
            	// first stored ID of 7777 clears the whole list, so the default is not carried on
            	// as a user choice.
            	if (this.PresentationSettings.HardwareSettings.UserSessionIDs[0] == 7777)
            		this.PresentationSettings.HardwareSettings.UserSessionIDs.Clear();
            	else
            	{
            		int i = 0;
            		// Stored IDs are paired with rows by position and stop at the shorter of the
            		// two. With three IDs and two rows, only the first two IDs are shown.
            		while (i < this.PresentationSettings.HardwareSettings.UserSessionIDs.Count && i < radGridViewHosts.Rows.Count)
            		{
	            		Telerik.WinControls.UI.GridViewRowInfo row = radGridViewHosts.Rows[i];
	            		if (row != null)
	            		{
	            			if (this.PresentationSettings.HardwareSettings.UserSessionIDs[i] != 7777)
								row.Cells[3].Value = this.PresentationSettings.HardwareSettings.UserSessionIDs[i].ToString();
	            		}
            			i++;
            		}
            	}
            }
            

		    // presentation Settings...
		    if (this.PresentationSettings.SessionSettings.ParticipantListType == ParticipantListType.Anonymous)
		    {
		    	this.radMenuItemParticipants_Click(this.radMenuItemParticipantsAnonymous, null);
		    }
		    else if (this.PresentationSettings.SessionSettings.ParticipantListType == ParticipantListType.SelfPopulating)
		    {
		    	this.radMenuItemParticipants_Click(this.radMenuItemParticipantsSelfForming, null);
		    }
		    else if (this.PresentationSettings.SessionSettings.ParticipantListType == ParticipantListType.ParticipantList)
		    {
		    	// If the saved file no longer exists, loadAction and the button are left as they
		    	// were.
		    	if (System.IO.File.Exists(this.PresentationSettings.SessionSettings.ParticipantListFile))
		    	{
			    	this.radDropDownButtonParticipants.Tag = this.PresentationSettings.SessionSettings.ParticipantListFile;
		        	this.radDropDownButtonParticipants.Text = this.PresentationSettings.SessionSettings.ParticipantListFile;
		        	this.PresentationSettings.SessionSettings.ParticipantList = new ParticipantList(this.PresentationSettings.SessionSettings.ParticipantListFile);
		        	this.loadAction = ParticipantListType.ParticipantList;
		    	}
		    }
            else if (this.PresentationSettings.SessionSettings.ParticipantListType == ParticipantListType.External)
            {
            	this.loadAction = ParticipantListType.External;
            	string classFile = this.PresentationSettings.SessionSettings.ParticipantListFile;
            	try
            	{
            		// A ParticipantListFile holding a Guid marks a local QPL. Anything else is
            		// read as an int class ID, and text that is not a number gives 0, the add-in
            		// class case.
            		Guid classguid = new Guid(classFile);
            		this.externalID = classguid;
            	}
            	catch (Exception)
            	{
            		int classvalue = 0;
            		int.TryParse(classFile, out classvalue);
            		this.externalID = classvalue;
            	}
            }
            this.radCheckBoxAddAndAllow.Checked = this.PresentationSettings.SessionSettings.AddParticipants;
		    this.radCheckBoxShowLoginScreen.Checked = this.PresentationSettings.SessionSettings.ShowLoginScreen;

		    // save results...
            switch (this.PresentationSettings.SessionSettings.ResultsType)
            {
                case ResultsFileType.None:
		        	// Every results type except External is restored through the same handlers and
		        	// fields the menu clicks use.
		        	this.radMenuItemResultsDoNotSave_Click(this.radMenuItemResultsDoNotSave, null);
                	break;
            	case ResultsFileType.Normal:
			    	// For a plain file, the Tag is the Save As item and the text is the saved
			    	// path. OK and ApplySettings read the text for this type.
			    	radDropDownButtonResults.Tag = radMenuItemResultsSaveAs;
			    	radDropDownButtonResults.Text = this.PresentationSettings.SessionSettings.ResultsFile;
			        this.saveAction = ResultsFileType.Normal;
            		break;
            	case ResultsFileType.AutoName:
		        	radDropDownButtonResults.Tag = radMenuItemResultsAutoSave;
		        	string path = System.IO.Path.GetDirectoryName(this.PresentationSettings.SessionSettings.ResultsFile);
		        	if (!string.IsNullOrEmpty(path))
		        	{
		        		this.autoSavePath = path;
		        		this.UpdateAutoSaveLocation();
		        	}
			        this.saveAction = ResultsFileType.AutoName;
            		break;
            	case ResultsFileType.LorvatorManager:
            	case ResultsFileType.UploadToOnlineCourse:
            		// Both the manager and upload types go through the content-manager item, which
            		// sets saveAction to LorvatorManager. A saved upload target is therefore
            		// restored as manager.
            		this.radMenuItemResultsDoNotSave_Click(this.radMenuItemResultsContentManager, null);
            		break;
            	case ResultsFileType.External:
			        this.saveAction = ResultsFileType.External;
            		break;
            }
            
            // handle the case for those pretty file names...
            if (this.PresentationSettings.SessionSettings.ResultsType == ResultsFileType.AutoName)
            {
            	string fileName = System.IO.Path.GetFileName(this.PresentationSettings.SessionSettings.ResultsFile);
            	// A saved file name that starts with "Browse" opens the folder picker again
            	// instead of reusing the path.
            	if (fileName.StartsWith("Browse"))
            	{
            		this.radMenuItemResultsDoNotSave_Click(this.radMenuItemResultsAutoSave, null);
            	}
            	else
            	{
            		string dirName = System.IO.Path.GetDirectoryName(this.PresentationSettings.SessionSettings.ResultsFile);
            		if (System.IO.Directory.Exists(dirName))
						this.SetAutoSaveLocation(System.IO.Path.GetDirectoryName(this.PresentationSettings.SessionSettings.ResultsFile));
            	}
            }
            // Runs again after the switch, so the Tag ends as the rebuilt path whenever a folder
            // was set.
            this.UpdateAutoSaveLocation();
            
            // making the call to the function caused the context menu item to become undefined as the default selected value...
            switch (this.PresentationSettings.SessionSettings.TimerSettings)
            {
            	case TimerAction.None:
            		this.radMenuItemTimerNone_Click(this.radMenuItemTimerNone, null);
            		break;
            	case TimerAction.UseTimer:
            		this.radMenuItemTimerNone_Click(this.radMenuItemTimerSlide, null);
            		break;
            	case TimerAction.GlobalTimer:
            		this.radMenuItemTimerNone_Click(this.radMenuItemTimerGlobal, null);
            		this.radTextBoxGlobalTimer.Text = this.PresentationSettings.SessionSettings.GlobalTimer.ToString();
            		break;
            }
            this.radCheckBoxChartShowAnswers.Checked = this.PresentationSettings.ChartSettings.ShowAnswers;
            this.radCheckBoxUseFeedback.Checked = this.PresentationSettings.SessionSettings.UseFeedback;
            this.radCheckBoxAllowChangedAnswers.Checked = this.PresentationSettings.SessionSettings.AllowChangedAnswers;
            this.radCheckBoxUseLogin.Checked = this.PresentationSettings.SessionSettings.UseLogin;
            this.radCheckBoxDenyLoginTimeout.Checked = this.PresentationSettings.SessionSettings.UseLoginTimeOut;
            this.radTextBoxLoginTimeout.Text = this.PresentationSettings.SessionSettings.LoginTimeOut.ToString();
            this.radCheckBoxSelfPacedShowAnswers.Checked = this.PresentationSettings.SessionSettings.HideAnswersInSelfPaced;
            this.radCheckBoxRandomizeQuestions.Checked = presentationSettings.SessionSettings.RandomizeQuestionOrder;

			this.radDropDownButtonChartBackground.Tag = null;
			if (this.PresentationSettings.ChartSettings.UseBackground)
			{
				// A chained assignment sets both the Tag and the text to the saved background file
				// name.
				this.radDropDownButtonChartBackground.Tag = this.radDropDownButtonChartBackground.Text = this.PresentationSettings.ChartSettings.BackgroundFilename;
			}

            // is virtual mode
			if (this.PresentationSettings.HardwareSettings.Hosts.Count == 0)
			{
				Telerik.WinControls.UI.GridViewRowInfo row;
				row = this.radGridViewHosts.Rows.AddNew();
				row.Cells[0].Value = true;
				row.Cells[1].Value = "QVR";
				row.Cells[2].Value = "";
				if (this.PresentationSettings.HardwareSettings.UserSessionIDs.Count > 0)
					row.Cells[3].Value = this.PresentationSettings.HardwareSettings.UserSessionIDs[0].ToString();
				else
					row.Cells[3].Value = "7777";

				row.Cells[4].Value = "";

			}

            // advanced...
			this.presentationSettings.HardwareSettings.ResetCOMPort = true;
			this.presentationSettings.AdvancedSettings.AllowPreviousSlide = true;
			advanced.AllowSkippedQuestions = presentationSettings.AdvancedSettings.AllowSkippedQuestions;
			advanced.ConfirmUserID = presentationSettings.AdvancedSettings.ConfirmUnknownUserID;
			advanced.SendNotRequired = presentationSettings.HardwareSettings.SendNotRequired;
			advanced.ShowPercentOnRemote = presentationSettings.HardwareSettings.ShowSelfPacedScore;
			advanced.UseAudio = presentationSettings.HardwareSettings.TabletAudioFeedback;
			advanced.TurnOffRemotes = presentationSettings.HardwareSettings.TurnOffRemotes;
			advanced.DisableQ2KeyFeedback = presentationSettings.HardwareSettings.DisableQ2KeyFeedback;
			advanced.LongerSleepTime = presentationSettings.HardwareSettings.LongerSleepTime;
			// there is no user control for this...
			advanced.ForgetUserIDinRoaming = presentationSettings.AdvancedSettings.ForgetUserIDinRoaming;
			advanced.DisableLoginSessionMenu = presentationSettings.HardwareSettings.DisableLoginSessionMenu;
			advanced.DisableSessionSessionMenu = presentationSettings.HardwareSettings.DisableSessionSessionMenu;
			presentationSettings.HardwareSettings.DisableLoginUserIDMenu = false;
			presentationSettings.HardwareSettings.DisableSessionUserIDMenu = false;
            // Bit 0x02 of NetworkMode marks fixed mode. Other modes always need login, so it is
            // locked on.
            this.isFixed = (Lorvator.ActionPoint.Settings.NetworkMode & 0x02) == 0x02;
			
			if (!this.isFixed)
			{
				this.radCheckBoxUseLogin.Checked = true;
                this.radCheckBoxUseLoginEnabled = false;
			}
			else
                this.radCheckBoxUseLoginEnabled = true;
	    }

	    public void ApplySettings()
	    {		    
	    	// The settings getter never returns null after construction, so this guard only
	    	// matters if the backing field was never set.
	    	if (this.PresentationSettings == null)
	    		return;
	    	
	    	// The participant source saved is the one chosen in the dialog, not the value loaded
	    	// at start.
	    	this.PresentationSettings.SessionSettings.ParticipantListType = this.loadAction;
            // Anonymous classes always use 32 seats.
            this.PresentationSettings.SessionSettings.AnonymousClassSize = 32;
            
			// For a browsed list the path comes from the button text. An External choice keeps the
			// ParticipantListFile its click stored.
			if (this.loadAction == ParticipantListType.ParticipantList)
            	this.PresentationSettings.SessionSettings.ParticipantListFile = radDropDownButtonParticipants.Text;
			else if (this.loadAction != ParticipantListType.External)
				this.PresentationSettings.SessionSettings.ParticipantListFile = "";
			
            this.PresentationSettings.SessionSettings.AddParticipants = this.radCheckBoxAddAndAllow.Checked;
            this.PresentationSettings.SessionSettings.ShowLoginScreen = this.radCheckBoxShowLoginScreen.Checked;

            this.PresentationSettings.SessionSettings.ResultsType = saveAction; 

            // These save types keep the full path in the Tag. Their button text may only be a
            // label.
            if (saveAction == ResultsFileType.AutoName || saveAction == ResultsFileType.LorvatorManager || saveAction == ResultsFileType.UploadToOnlineCourse)
            	this.PresentationSettings.SessionSettings.ResultsFile = radDropDownButtonResults.Tag.ToString();
            else
            	this.PresentationSettings.SessionSettings.ResultsFile = radDropDownButtonResults.Text;

			// The timer is decided by which menu item sits in the timer button's Tag.
			if (radDropDownButtonTimer.Tag == this.radMenuItemTimerGlobal)
			{
				this.PresentationSettings.SessionSettings.TimerSettings = TimerAction.GlobalTimer;
				int globalTimer = 30;
				// Text that is not a number keeps the default of 30.
				if (!int.TryParse(this.radTextBoxGlobalTimer.Text, out globalTimer))
					globalTimer = 30;
				this.PresentationSettings.SessionSettings.GlobalTimer = globalTimer;
			}
			else if (radDropDownButtonTimer.Tag == this.radMenuItemTimerSlide)
				this.PresentationSettings.SessionSettings.TimerSettings = TimerAction.UseTimer;
			else
				this.PresentationSettings.SessionSettings.TimerSettings = TimerAction.None;
				
			
            // Global points, show-all-slides and alternate progress are always saved with fixed
            // values, whatever was loaded.
            this.PresentationSettings.SessionSettings.UseGlobalPoints = false;
            this.PresentationSettings.SessionSettings.GlobalPoints = 1;
            
            this.PresentationSettings.SessionSettings.ShowAllSlidesInAutoPilot = true;


            this.PresentationSettings.SessionSettings.UseFeedback = this.radCheckBoxUseFeedback.Checked;
            this.PresentationSettings.SessionSettings.AllowChangedAnswers = this.radCheckBoxAllowChangedAnswers.Checked;
            
            this.PresentationSettings.SessionSettings.UseLogin = this.radCheckBoxUseLogin.Checked;
            this.PresentationSettings.SessionSettings.UseLoginTimeOut = this.radCheckBoxDenyLoginTimeout.Checked;
            // Timeout text that is not an integer keeps the previous timeout.
            int loginTimeOut;
            if (int.TryParse(this.radTextBoxLoginTimeout.Text, out loginTimeOut))
                this.PresentationSettings.SessionSettings.LoginTimeOut = loginTimeOut;
            
            this.PresentationSettings.SessionSettings.HideAnswersInSelfPaced = this.radCheckBoxSelfPacedShowAnswers.Checked;
            this.PresentationSettings.SessionSettings.RandomizeQuestionOrder = this.radCheckBoxRandomizeQuestions.Checked;
            this.PresentationSettings.AdvancedSettings.AlternateProgress = false;

            // A Game title drops the localized prefix (string 297 followed by ": "), so only the
            // text after it is saved.
            if (this.PresentationSettings.SessionSettings.PresentationType == PresentationType.Game)
            {
                string tempText = radDropDownButtonPresentationType.Text;
                string headerText = Languages.ReadCsv.SharedLocalizer.GetStringID(297) + ": "; //"Game: ";
                tempText = tempText.Replace(headerText, "");
                this.PresentationSettings.GameSettings.GameTitle = tempText;
            }
            else
                this.PresentationSettings.GameSettings.GameTitle = null;

            // The host list is rebuilt from the grid, so hosts left out of the grid (session ID 0)
            // are dropped from the saved settings.
            this.PresentationSettings.HardwareSettings.Hosts = new List<Lorvator.Data.HostSettings>();
            this.PresentationSettings.HardwareSettings.UserSessionIDs.Clear();
            foreach (Telerik.WinControls.UI.GridViewDataRowInfo gvrow in radGridViewHosts.Rows)
            {
            	var hostSetting = gvrow.Tag as Lorvator.Data.HostSettings;
				// A session ID that is not a number is ignored, as GetSelectedHosts ignores it.
				int id;
				// Each distinct ID is kept once. Rows reading 5, 5 and 9 give user session IDs 5
				// and 9.
				if (gvrow.Cells[3].Value != null && int.TryParse(gvrow.Cells[3].Value.ToString(), out id))
				{
					if (!this.PresentationSettings.HardwareSettings.UserSessionIDs.Contains(id))
						this.PresentationSettings.HardwareSettings.UserSessionIDs.Add(id);
					if (hostSetting != null)
						hostSetting.HostInterface.SessionID = id;
				}
            	if (hostSetting != null)
            	{
            		// A row counts as active only when its tick cell holds true. A null cell
            		// counts as inactive.
            		hostSetting.Active = gvrow.Cells[0].Value != null && (bool) gvrow.Cells[0].Value;
            		this.PresentationSettings.HardwareSettings.Hosts.Add(hostSetting);
            	}
            }
            this.PresentationSettings.HardwareSettings.UseVirtualRemotes = this.radCheckBoxWebQVREnabled.Checked;
			if (this.sessionKey != null)
            	this.PresentationSettings.HardwareSettings.VirtualRemoteSession = this.sessionKey;
            this.PresentationSettings.HardwareSettings.QVREnabled = this.radCheckBoxLocalQVR.Checked;
			this.PresentationSettings.HardwareSettings.QVRServerName = this.radTextBoxServerName.Text;
			int val = 37777;
			// As with the timer, port text that is not a number keeps the default, 37777 or 8081.
			if (!int.TryParse(this.radTextBoxServerPort.Text, out val))
				val = 37777;
			this.PresentationSettings.HardwareSettings.QVRServerPort = val;
            this.PresentationSettings.HardwareSettings.QVRStream = this.radCheckBoxQVRStreaming.Checked;
            this.PresentationSettings.HardwareSettings.QVRMessaging = this.radCheckBoxAllowMessaging.Checked;

			// ActionPoint Connect...
            this.PresentationSettings.HardwareSettings.CollaborationEnabled = radCheckBoxUseCollaboration.Checked;
			val = 8081;
			if (!int.TryParse(this.radTextBoxCollaborationServerPort.Text, out val))
				val = 8081;
			this.PresentationSettings.HardwareSettings.CollaborationServerPort = val;

			this.PresentationSettings.ChartSettings.ShowAnswers = this.radCheckBoxChartShowAnswers.Checked;
			this.PresentationSettings.ChartSettings.UseBackground = this.radDropDownButtonChartBackground.Tag != null;
			if (this.PresentationSettings.ChartSettings.UseBackground)
	            this.PresentationSettings.ChartSettings.BackgroundFilename = this.radDropDownButtonChartBackground.Text;

            // default...
            this.PresentationSettings.ChartSettings.SmallPicID = "img3";
            this.PresentationSettings.ChartSettings.SmallPicFilename = "images\\03.jpg";
            this.PresentationSettings.ChartSettings.ScreenLayoutID = 1;
            this.PresentationSettings.ChartSettings.HtmlFilename = "lorvator.flash.graph.a1.html";

            if (this.selectedChartType != null)
            {
            	ChartInfo ci = this.selectedChartType.Tag as ChartInfo;
            	if (ci != null)
            	{
					this.PresentationSettings.ChartSettings.ScreenLayoutID = ci.layoutID;
					this.PresentationSettings.ChartSettings.HtmlFilename = ci.layoutFile;
					this.PresentationSettings.ChartSettings.SmallPicFilename = ci.smallPicFilename;
					this.PresentationSettings.ChartSettings.SmallPicID = ci.smallPicID;
            	}
            }

			// With no hardware hosts, the virtual row's session ID becomes the session's ID,
			// falling back to 7777 for text that is not a number.
			if (this.PresentationSettings.HardwareSettings.Hosts.Count == 0)
			{
				// A single row with no saved hosts is the virtual QVR row. Its session text
				// becomes the session's ID.
				if (radGridViewHosts.Rows.Count == 1)
				{
					int session = 7777;
					int.TryParse(this.radGridViewHosts.Rows[0].Cells[3].Value.ToString(), out session);
					this.PresentationSettings.SessionSettings.SessionID = session;
				}
			}

            // advanced...
			this.presentationSettings.HardwareSettings.ResetCOMPort = true;
			this.presentationSettings.AdvancedSettings.AllowPreviousSlide = true;
			this.presentationSettings.AdvancedSettings.AllowSkippedQuestions = advanced.AllowSkippedQuestions;
			this.presentationSettings.AdvancedSettings.ConfirmUnknownUserID = advanced.ConfirmUserID;
			this.presentationSettings.AdvancedSettings.ForgetUserIDinRoaming = advanced.ForgetUserIDinRoaming;
			this.presentationSettings.HardwareSettings.SendNotRequired = advanced.SendNotRequired;
			this.presentationSettings.HardwareSettings.ShowSelfPacedScore = advanced.ShowPercentOnRemote;
			this.presentationSettings.HardwareSettings.TabletAudioFeedback = advanced.UseAudio;
			this.presentationSettings.HardwareSettings.TurnOffRemotes = advanced.TurnOffRemotes;
			this.presentationSettings.HardwareSettings.DisableQ2KeyFeedback = advanced.DisableQ2KeyFeedback;
			this.presentationSettings.HardwareSettings.LongerSleepTime = advanced.LongerSleepTime;
			this.presentationSettings.HardwareSettings.DisableLoginSessionMenu = advanced.DisableLoginSessionMenu;
			this.presentationSettings.HardwareSettings.DisableLoginUserIDMenu = false;
			this.presentationSettings.HardwareSettings.DisableSessionSessionMenu = advanced.DisableSessionSessionMenu;
			this.presentationSettings.HardwareSettings.DisableSessionUserIDMenu = false;
			
			if (this.saveAction == ResultsFileType.UploadToOnlineCourse)
			{
				// Without a selected course, the upload type is saved without account or course
				// IDs.
				if (this.SelectedCourse != null)
				{
					this.PresentationSettings.AdvancedSettings.OnlineAccountID = Interact.WebServices.REST.PelleToAPI.PelleToAPIWSManager.PelleToAPIWSMgr.PptAuthenticateResult.accountId;
					this.PresentationSettings.AdvancedSettings.CourseID = this.SelectedCourse.id;
					this.PresentationSettings.AdvancedSettings.CourseTreeID = this.SelectedCourse.treeId;
				}
			}
			
			// Saved before the QVR credentials are set below, so the credentials are not written
			// by this Save.
			this.PresentationSettings.Save();
			
    		// These credentials are set after the save, so they live only on the in-memory
    		// settings object.
    		this.PresentationSettings.AdvancedSettings.QVRUserName = Interact.WebServices.APOWSManager.OnlineUsername;
    		this.PresentationSettings.AdvancedSettings.QVRPassword = Interact.WebServices.APOWSManager.OnlinePassword;
    		this.PresentationSettings.AdvancedSettings.QVRDistrict = Interact.WebServices.APOWSManager.DistrictID.ToString("B");
	    }
	    
	    private void radMenuItemParticipants_Click(object sender, EventArgs e)
	    {
  			// hide the results menu items when using plugins...
  			foreach (Telerik.WinControls.RadItem m in radDropDownButtonResults.Items)
  			{
  				// Plugin results items are turned off on any list change. Only choosing a plugin
  				// class turns its item back on.
  				if (m.Tag != null && m.Tag is ILorvatorServicePlugin)
  				{
  					m.Enabled = false;
  				}
  			}
  		
	    	// The clicked item becomes the Tag first. The Browse branch replaces it with the file
	    	// path only when a file is picked.
	    	radDropDownButtonParticipants.Tag = sender;
            this.radCheckBoxUseLoginEnabled = true;

	    	// Anonymous never uses login. Self-forming always uses login and always lets
	    	// participants be added, and neither choice can be changed.
	    	if (sender == this.radMenuItemParticipantsAnonymous || sender == this.radMenuItemParticipantsSelfForming)
	    	{
	    		this.radCheckBoxUseLogin.Checked = false;
                this.radCheckBoxUseLoginEnabled = false;
	    		this.radCheckBoxAddAndAllow.Checked = true;
	    		radDropDownButtonParticipants.Tag = sender;
	    		radDropDownButtonParticipants.Text = ((RadMenuItem) sender).Text;
	            // Anonymous is set first and changed to SelfPopulating when the sender is the
	            // self-forming item.
	            this.loadAction = ParticipantListType.Anonymous;
	            if (sender == this.radMenuItemParticipantsSelfForming)
	            {
	            	this.loadAction = ParticipantListType.SelfPopulating;
	            	this.radCheckBoxUseLogin.Checked = true;
                    this.radCheckBoxUseLoginEnabled = false;
	            	this.radCheckBoxAddAndAllow.Checked = true;
	            	this.radCheckBoxAddAndAllowEnabled = false;
                }
	            // Anonymous also ticks add-and-allow but leaves its enable flag unchanged.
	            this.radCheckBoxAddAndAllow.Checked = true;
	    	}
	    	else if (sender == this.radMenuItemParticipantsBrowse)
	    	{
            	using (OpenFileDialog ofd = new OpenFileDialog())
            	{
            		ofd.CheckFileExists = true;
            		ofd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            		ofd.Filter = Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.FileTypes.QPL] + "|*.QPL||";
					if (DialogResult.OK == ofd.ShowDialog())
					{
						this.loadAction = ParticipantListType.ParticipantList;
						radDropDownButtonParticipants.Text = ofd.FileName;
						radDropDownButtonParticipants.Tag = ofd.FileName;
						this.PresentationSettings.SessionSettings.ParticipantList = new ParticipantList(ofd.FileName);
                        // Ticking the box raises the toggle handler. If it is already ticked, the
                        // handler is called directly so online and self-paced rules run again.
                        if (!this.radCheckBoxUseLogin.Checked)
                            this.radCheckBoxUseLogin.Checked = true;
                        else
                            this.radCheckBoxUseLogin_ToggleStateChanged(this, null);
					}
				}
	    	}
	    	else
	    	{
            	// Any other sender, such as the Connect parent item, marks the choice as External
            	// and turns login on.
            	this.loadAction = ParticipantListType.External;
            	this.radCheckBoxUseLogin.Checked = true;
	    	}
	    	
            this.UpdateAutoSaveLocation();
	    	
			if (initialized)
			{
				this.radCheckBoxUseLogin.Enabled = radCheckBoxUseLoginEnabled;
                this.radCheckBoxAddAndAllow.Enabled = radCheckBoxAddAndAllowEnabled;
			}
	    }
		#endregion

        private void radMenuItemTimerNone_Click(object sender, EventArgs e)
        {
			// One handler serves all three timer items. The Tag records the item for
			// ApplySettings, and only the global timer shows the seconds box.
			radDropDownButtonTimer.Tag = sender;
			radDropDownButtonTimer.Text = (sender as RadMenuItem).Text;
        	if (sender == this.radMenuItemTimerGlobal)
            {
            	radLabelTimerSeconds.Visible = true;
            	this.radTextBoxGlobalTimer.Visible = true;
            }
            else
            {
            	radLabelTimerSeconds.Visible = false;
            	this.radTextBoxGlobalTimer.Visible = false;
            }
        }

        public Shared.QuestionType DefaultQuestionType
        {
            // Always returns True_False. The setter ignores its value.
            get { return Shared.QuestionType.True_False; }
            set
            {
            }
        }

        private void radButtonCancel_Click(object sender, EventArgs e)
        {
			// Only the result is set. Nothing is applied or saved on Cancel.
			this.DialogResult = DialogResult.Cancel;
        }

        private void radButtonOK_Click(object sender, EventArgs e)
        {
	    	if (radCheckBoxWebQVREnabled.Checked)
	    	{
        		// Web QVR needs a session key before anything else is checked; with no key the
        		// dialog stays open.
        		sessionKey = this.UpdateSessionKey();
	    		if (string.IsNullOrEmpty(sessionKey))
	    		{
	    			MessageBox.Show("It appears there is no valid QVR Session Key Available." + Environment.NewLine + "Possible the selected class is currently in another presentation?");
	    			return;
	    		}
	    	}

            // A grid holding only hosts, or only the virtual QVR row, is rejected unless some
            // virtual or collaboration source is on or the NoRemotes setting is set.
            bool isValidHost = this.radCheckBoxWebQVREnabled.Checked || this.radCheckBoxLocalQVR.Checked || this.radCheckBoxUseCollaboration.Checked;
            // The checks run in order, and the first one that fails shows its message and keeps
            // the dialog open.
            if (this.radGridViewHosts.RowCount == 0 && !Lorvator.ActionPoint.Settings.NoRemotes && !isValidHost)
            {
                MessageBox.Show(Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Error.NoHostFound], Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Error.Invalid]);
            }
            else if (this.radGridViewHosts.RowCount == 1 && ((string)this.radGridViewHosts.Rows[0].Cells[1].Value).ToString() == "QVR" && !Lorvator.ActionPoint.Settings.NoRemotes && !isValidHost)
            {
                MessageBox.Show(Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Error.NoHostFound], Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Error.Invalid]);
            }            
            else if (this.loadAction == ParticipantListType.ParticipantList && this.radDropDownButtonParticipants.Text.Length == 0 && !this.radCheckBoxAddAndAllow.Checked)
            {
                MessageBox.Show(Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Request.ParticipantList], Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Error.Invalid]);                
            }
            else if (this.loadAction == ParticipantListType.ParticipantList && this.radDropDownButtonParticipants.Text.Length > 0 && !System.IO.File.Exists(radDropDownButtonParticipants.Text))
            {
                MessageBox.Show(Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Error.FileNotFoundErrorMessage], Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Error.Invalid]);                
            }
            else
            {
				// Path checks run only for types that write to a path. A File target's folder must
				// exist; other types use the path in the Tag.
				if (this.saveAction != ResultsFileType.None && this.saveAction != ResultsFileType.External)
				{
					if (this.saveAction == ResultsFileType.Normal)
					{
						// For a plain file target the path is the button text, and its folder must
						// exist. A malformed path is reported the same way.
						string filePath = radDropDownButtonResults.Text;
			            try
			            {
            				string dirName = System.IO.Path.GetDirectoryName(filePath);
	            			if (!System.IO.Directory.Exists(dirName))
	            			{
	            				MessageBox.Show(Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Request.ValidSaveLocation], Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Error.Invalid]);
	            				return;
	            			}
			            }
			            catch (Exception)
			            {
            				MessageBox.Show(Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Request.ValidSaveLocation], Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Error.Invalid]);
	            			return;
			            }
						
					}
					
					string studentSavePath = this.radDropDownButtonResults.Text;
					if ((saveAction == ResultsFileType.AutoName || saveAction == ResultsFileType.LorvatorManager) || saveAction == ResultsFileType.UploadToOnlineCourse)
					{
						if (this.radDropDownButtonResults.Tag == null)
						{
				            MessageBox.Show(Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Request.ValidSaveLocation], Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Error.Invalid]);
				            return;
						}
						// For these types the full path comes from the Tag, because the button
						// text may be only a label.
						studentSavePath = this.radDropDownButtonResults.Tag.ToString();
					}
		            string testfilepath = string.Empty;
		            try
		            {
		                testfilepath = System.IO.Path.GetDirectoryName(studentSavePath);
		            }
		            catch (Exception)
		            {
	            		MessageBox.Show(Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Error.InvalidPath], Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Error.Invalid]);
					    return;		            	
		            }
					// Every type except Temp needs an existing folder, and an existing file is
					// overwritten only after the user confirms.
					if (this.saveAction != ResultsFileType.Temp && !System.IO.Directory.Exists(testfilepath))
					{
						MessageBox.Show(Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Error.InvalidPath], Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Error.Invalid]);
						return;
					}
					if (this.saveAction != ResultsFileType.Temp && System.IO.File.Exists(studentSavePath))
					{
						if (DialogResult.Cancel == MessageBox.Show(Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Warning.OverwriteResult], Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Warning.Warning], MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
							return;
					}
				}
				
				// For an online group, a new list is built from its members. A member's AssignedID
				// must parse as an int.
				if (this.loadAction == ParticipantListType.External)
				{
					// An online group gets a new list on each OK, with participant numbers counted
					// from 1 in member order.
					var g = this.radDropDownButtonParticipants.Tag as Lorvator.ActionPoint.QVRService.Group;
					if (g != null)
					{
						int studentnum = 1;
						
		            	this.PresentationSettings.SessionSettings.ParticipantList = new ParticipantList();
		                this.PresentationSettings.SessionSettings.ParticipantList.AutoUpload = true;
		                this.PresentationSettings.SessionSettings.ParticipantList.ClassName = g.Name;
		                this.PresentationSettings.SessionSettings.ParticipantList.ClassID = g.ID.ToString();
		                this.PresentationSettings.SessionSettings.ParticipantList.OnlineClassID = g.ID.ToString();
						if (Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation.OnlineID.HasValue)
		                {
		                    // The teacher ID is written with the "B" format, so the Guid is stored
		                    // in braces.
		                    this.PresentationSettings.SessionSettings.ParticipantList.TeacherID = Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation.OnlineID.Value.ToString("B");
		                    this.PresentationSettings.SessionSettings.ParticipantList.SetProperty("OnlineTeacherID", this.PresentationSettings.SessionSettings.ParticipantList.TeacherID);
		                }
						this.PresentationSettings.SessionSettings.ParticipantList.TeacherName = Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation.FullName;
						if (string.IsNullOrEmpty(this.PresentationSettings.SessionSettings.ParticipantList.TeacherName))
						{
							this.PresentationSettings.SessionSettings.ParticipantList.TeacherName = string.Format("{0} {1}", Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation.FirstName, Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation.LastName);
						}
						foreach (var acct in g.Members)
						{
							Participant p = this.PresentationSettings.SessionSettings.ParticipantList.CreateParticipant(int.Parse(acct.AssignedID), studentnum++, acct.FirstName, acct.LastName);
							if (acct.ID != null)
								p.SetProperty("OnlineID", acct.ID.Value.ToString());
						}
					}
					else
					{
					    var onlineQPLFile = this.radDropDownButtonParticipants.Tag as Lorvator.Global.QPLFile;
					    if (onlineQPLFile != null)
					    {
					    	// doesn't allow adding to class if online enabled
					    	if (onlineQPLFile.OnlineClassID != null)
			                    this.radCheckBoxAddAndAllow.Checked = false;
					    
					        // A QPL with a path loads from disk. One without a path is built from
					        // the online roster, and its ClassID is set to the online class ID.
					        if (onlineQPLFile.FilePath != null)
					        {
					            this.PresentationSettings.SessionSettings.ParticipantList = new ParticipantList(onlineQPLFile.FilePath);
					        }
					        else
					        {
					            if (onlineQPLFile.OnlineClassID != null)
					            {
					                var online = this.CreateParticipantListOnline(onlineQPLFile.OnlineClassID.Value, onlineQPLFile.ClassName);
					                // A failed download is reported, and the dialog stays open.
					                if (online == null)
					                {
					                    MessageBox.Show(Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Error.ParticipantFile], Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Error.Error]);
					                    return;
					                }
					                this.PresentationSettings.SessionSettings.ParticipantList = online;
					                this.PresentationSettings.SessionSettings.ParticipantList.ClassID = onlineQPLFile.OnlineClassID.Value.ToString();
					            }
					        }
					        if (onlineQPLFile.OnlineEnabled)
					        {
					            this.PresentationSettings.SessionSettings.ParticipantList.AutoUpload = true;
					        }
					    }
					}
				}
				// Settings are applied and saved only after every check has passed.
				this.ApplySettings();
                this.DialogResult = DialogResult.OK;
                // The dialog closes only after ApplySettings has saved the settings.
                this.Close();
            }
		}

		private void radMenuItemChartBackgroundNone_Click(object sender, EventArgs e)
		{
			// The menu item's own text is shown, and a null Tag marks no background for
			// ApplySettings.
			this.radDropDownButtonChartBackground.Text = this.radMenuItemChartBackgroundNone.Text;
			this.radDropDownButtonChartBackground.Tag = null;
		}

		private void radButtonQuandarySettings_Click(object sender, EventArgs e)
		{
			this.OpenGameSettings();
		}
		
        private bool OpenGameSettings()
        {
            // Returns true and marks the topics as changed only when the Quandary settings dialog
            // ends with OK.
            bool flag1 = false;
            Flash.ExternalInterface.frmGameSettingQuandary gameSettingsForm1 = new Flash.ExternalInterface.frmGameSettingQuandary();
            gameSettingsForm1.QuandaryTopicsManager = this.presentationSettings.GameSettings.QuandaryTopicsManager;
            // LoadValue runs after the topics manager is assigned and before the dialog is shown.
            gameSettingsForm1.LoadValue();

            if (DialogResult.OK == gameSettingsForm1.ShowDialog())
            {
                // The topics edited in the dialog replace the ones in the game settings only on
                // OK.
                this.presentationSettings.GameSettings.QuandaryTopicsManager = gameSettingsForm1.QuandaryTopicsManager;
				this.quandaryTopicsChanged = true;
                flag1 = true;
            }
            return flag1;
        }

		private void linkLabelAdvancedSettings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
    		// The same advanced dialog is shown each time, so its values carry over to
    		// ApplySettings.
    		Lorvator.Utility.Helpers.CenterRadForm(advanced, this);
			advanced.ShowDialog(this);
		}

		private void radButtonHelp_Click(object sender, EventArgs e)
		{
			string sShowText = Lorvator.Languages.ReadCsv.SharedLocalizer.GetStringID(966);

			// Replace escape text chars
			sShowText = sShowText.Replace("&quot;", @"""");
			
			Telerik.WinControls.RadMessageBox.Show(this, sShowText, Lorvator.Languages.ReadCsv.SharedLocalizer.GetStringID(964), MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
		}

		private void radButtonConfigureCollaboration_Click(object sender, EventArgs e)
		{
			// These ports live in a separate settings file. That file is saved at once and does
			// not wait for this dialog's OK.
			Lorvator.Utility.ConnectSettings settings = Lorvator.Utility.ConnectSettings.FromDefaultFile();
			using (Collaboration.CollaborationConfigurationForm dlg = new Collaboration.CollaborationConfigurationForm())
			{
	    		Lorvator.Utility.Helpers.CenterRadForm(dlg, this);
				dlg.WebServerPort = settings.CollaborationWebServerPort;
				dlg.CommunicationServerPort = settings.CollaborationCommunicationPort;
				// Any result other than Cancel counts as accepting the new ports.
				if (dlg.ShowDialog(this) != DialogResult.Cancel)
				{
					settings.CollaborationWebServerPort = dlg.WebServerPort;
					settings.CollaborationCommunicationPort = dlg.CommunicationServerPort;
					settings.Save();
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Only the designer components container is disposed here. Other disposal is left to
			// the base form.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}

/*
 * Presents a dialog that copies a PresentationSettings object into its controls, lets the user
 * edit them, and writes them back when OK is pressed. The constructor fills the auto-save list,
 * the chart tags and the topic grid, then assigns PresentationSettings, whose setter runs
 * InitializeSettings. Load fills the presentation types and, for connect installs, the class
 * lists. Radio-button handlers keep loadAction and saveAction up to date. Control Tags carry state
 * as well: the auto-save label holds the full results path, the connect combo holds the chosen
 * class, and the session key button holds the key. radButtonOK_Click validates this state, builds
 * any external participant list, and then calls ApplySettings, which saves the settings.
 */
#region USING DIRECTIVES

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;

using Lorvator.ActionPoint.VirtualRemote;
using Lorvator.Data;
using Lorvator.Global;
using Lorvator.Flash;
using Lorvator.Flash.ExternalInterface;
using Lorvator.Languages;
using Lorvator.IO;
using Lorvator.Remotes;
using Lorvator.Shared;
using Interact.WebServices;

using Telerik.WinControls.UI;
using Lorvator.ActionPoint.QVRService;
using Telerik.WinControls;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.Themes;
using QVRGroup = Lorvator.ActionPoint.QVRService.Group;
#endregion

namespace Lorvator.ActionPoint.Forms
{
	/// <summary>
	/// This class provides the presentation setup dialog/form.  This form allows the user to
	/// configure the presentation for the following options:
	/// 
	/// Participant list to use
	/// Anonymous list
	/// Self-created list
	/// Results saving options
	/// </summary>
	public partial class PresentationSetupForm : RadForm, ILocalizable, IPresentationSetupForm
	{
		#region Private Properties

        /// <summary>
        /// Directory of the running assembly, set once in the constructor.
        /// </summary>
        string ExecutingPath;

		private Lorvator.Flash.ExternalInterface.frmGameSettingQuandary gameSettings;

		/// <summary>
		/// Participant list type chosen by the participant radio buttons. ApplySettings stores it
		/// as ParticipantListType. The OK handler uses it to pick which class-size box to check and
		/// whether to build an external participant list.
		/// </summary>
		private ParticipantListType loadAction;

		/// <summary>
		/// Online groups returned by the virtual presentation manager's Connect. FillQVRClasses
		/// removes from this list the groups that match a local class, so after that call it holds
		/// only the groups shown under the online header.
		/// </summary>
		private List<QVRGroup> groups;

		/// <summary>
		/// Quandary topics and game options being edited. The constructor creates an empty one.
		/// LoadQuandaryValues replaces it with the manager from GameSettings, SaveQuandaryValues
		/// refills it from the grid, and the OK handler hands it back to GameSettings.
		/// </summary>
		private QuandaryTopicsManager quandaryTopicsManager;

		/// <summary>
		/// Created each time the web QVR check box is turned on. The anonymous and self-forming
		/// handlers register a session key only while it is set.
		/// </summary>
		private VirtualPresentationManager vpm;

		/// <summary>
		/// Settings being edited. Assign it through the PresentationSettings property so that null
		/// is replaced by a new object and the controls are reloaded.
		/// </summary>
		private PresentationSettings presentationSettings;

		#endregion

		#region Designer Fields

		private Telerik.WinControls.RadThemeManager radThemeManager1;
		private Telerik.WinControls.Themes.Office2007BlackTheme office2007BlackTheme1;
		private Telerik.WinControls.Themes.Office2007SilverTheme office2007SilverTheme1;
		private Telerik.WinControls.UI.RadButton radButtonChartLayout;
		private Telerik.WinControls.UI.RadButton radButtonChartSettings;
		private Telerik.WinControls.UI.RadButton radButtonGeneralSessionSettings;
		private Telerik.WinControls.UI.RadButton radButtonGeneralSettings;
		private Telerik.WinControls.UI.RadButton radButtonSessionAdvancedSettings;
		private Telerik.WinControls.UI.RadButton radButtonSessionLogonSettings;
		private Telerik.WinControls.UI.RadGroupBox radGroupBoxParticipantSettings;
		private Telerik.WinControls.UI.RadButton radButtonOK;
		private System.Windows.Forms.Panel panel1;
		private Telerik.WinControls.UI.RadButton radButtonCancel;
		private Telerik.WinControls.UI.RadRadioButton radRadioButtonParticipantsAnonymous;
		private Telerik.WinControls.UI.RadRadioButton radRadioButtonParticipantsBrowse;
		private Telerik.WinControls.UI.RadRadioButton radRadioButtonParticipantsSelfForming;
		private Telerik.WinControls.UI.RadTextBox radTextBoxQPLPath;
		private Telerik.WinControls.UI.RadButton radButtonBrowseQPL;
		private Telerik.WinControls.UI.RadGroupBox radGroupBoxResultSettings;
		private Telerik.WinControls.UI.RadRadioButton radRadioButtonSaveNone;
		private Telerik.WinControls.UI.RadTextBox radTextBoxSavePath;
		private Telerik.WinControls.UI.RadButton radButtonBrowseQRX;
		private Telerik.WinControls.UI.RadRadioButton radRadioButtonSaveAuto;
		private Telerik.WinControls.UI.RadRadioButton radRadioButtonSaveQPL;
		private Telerik.WinControls.UI.RadRadioButton radRadioButtonParticipantsLorvatorConnect;
		private Telerik.WinControls.UI.RadLabel radLabelAutoSavePath;
		private Telerik.WinControls.UI.RadButton radButtonBrowseAutoSaveFolder;
		private Telerik.WinControls.UI.RadRadioButton radRadioButtonTimerGlobal;
		private Telerik.WinControls.UI.RadRadioButton radRadioButtonTimerSlide;
		private Telerik.WinControls.UI.RadRadioButton radRadioButtonTimerNone;
		private Telerik.WinControls.UI.RadGroupBox radGroupBoxTimer;
		private Telerik.WinControls.UI.RadTextBox radTextBoxTimer;
		private Telerik.WinControls.UI.RadLabel radLabelTimerSeconds;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxAllowChangeAnswer;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxUseFeedback;
		private Telerik.WinControls.UI.RadLabel radLabelDenyTimeMinutes;
		private Telerik.WinControls.UI.RadTextBox radTextBoxLoginTimeout;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxUseLogin;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxShowLoginScreen;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxDenyLoginTimeout;
		private Telerik.WinControls.UI.RadGroupBox radGroupBoxHardwareSettings;
		private Telerik.WinControls.UI.RadGridView radGridViewHosts;
		private Telerik.WinControls.UI.RadLabel radLabelHostMode;
		private Telerik.WinControls.UI.RadGroupBox radGroupBoxAdvancedSettings;
		private Telerik.WinControls.UI.RadGroupBox radGroupBoxAdvancedHardwareSettings;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxAudioFeedback;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxConfirmUserID;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxResetComPort;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxAllowPreviousSlide;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxAllowSkippedQuestions;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxShowScore;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxTurnOffRemotes;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxQ2HideKey;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxSessionSessionID;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxSessionUserID;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxLoginSessionID;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxLoginUserID;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxNoSend;
		private Telerik.WinControls.UI.RadGroupBox radGroupBoxChartSettings;
		private Telerik.WinControls.UI.RadGroupBox radGroupBoxChartLayout;
		private Telerik.WinControls.UI.RadCarousel radCarousel1;
		private Telerik.WinControls.UI.RadGroupBox radGroupBox2;
		private Telerik.WinControls.UI.RadTextBox radTextBoxAnon;
		private Telerik.WinControls.UI.RadTextBox radTextBoxSelfForming;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxChartBackground;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxShowAnswerInChart;
		private Telerik.WinControls.UI.RadButton radButtonChartBackground;
		private Telerik.WinControls.UI.RadTextBox radTextBoxChartBackground;
		private System.Windows.Forms.ToolTip toolTip1;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxAddAndAllow;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxShowAllSlides;
		private Telerik.WinControls.UI.RadButton radButtonGameSettings;
		private Telerik.WinControls.UI.RadGroupBox radGroupBoxGameQuandaryTopics;
		private Telerik.WinControls.UI.RadGroupBox radGroupBoxGameScoring;
		private Telerik.WinControls.UI.RadGroupBox radGroupBoxGamesTeams;
		private Telerik.WinControls.UI.RadGridView radGridViewGameQuandaryTopics;
		private Telerik.WinControls.UI.RadContextMenu radContextMenuLorvatorConnect;
		private Telerik.WinControls.UI.RadImageButtonElement radImageButtonElement1;
		private Telerik.WinControls.UI.RadImageButtonElement radImageButtonElement2;
		private Telerik.WinControls.UI.RadImageButtonElement radImageButtonElement3;
		private Telerik.WinControls.UI.RadImageButtonElement radImageButtonElement4;
		private Telerik.WinControls.UI.RadImageButtonElement radImageButtonElement5;
		private Telerik.WinControls.UI.RadImageButtonElement radImageButtonElement6;
		private Telerik.WinControls.UI.RadImageButtonElement radImageButtonElement7;
		private Telerik.WinControls.UI.RadImageButtonElement radImageButtonElement8;
		private Telerik.WinControls.UI.RadImageButtonElement radImageButtonElement9;
		private Telerik.WinControls.UI.RadImageButtonElement radImageButtonElement10;
		private Telerik.WinControls.UI.RadImageButtonElement radImageButtonElement11;
		private Telerik.WinControls.UI.RadImageButtonElement radImageButtonElement12;
		private Telerik.WinControls.UI.RadImageButtonElement radImageButtonElement13;
		private Telerik.WinControls.UI.RadImageButtonElement radImageButtonElement14;
		private Telerik.WinControls.UI.RadImageButtonElement radImageButtonElement15;
		private Telerik.WinControls.UI.RadImageButtonElement radImageButtonElement16;
		private Telerik.WinControls.UI.RadImageButtonElement radImageButtonElement17;
		private Telerik.WinControls.UI.RadImageButtonElement radImageButtonElement18;
		private Telerik.WinControls.UI.RadImageButtonElement radImageButtonElement19;
		private Telerik.WinControls.UI.RadImageButtonElement radImageButtonElement20;
		private Telerik.WinControls.UI.RadImageButtonElement radImageButtonElement21;
		private Telerik.WinControls.UI.RadImageButtonElement radImageButtonElement22;
		private Telerik.WinControls.UI.RadImageButtonElement radImageButtonElement23;
		private Telerik.WinControls.UI.RadGroupBox radGroupBoxLogonSettings;
		private Telerik.WinControls.UI.RadGroupBox radGroupBoxSessionSettings;
		private Telerik.WinControls.UI.RadRadioButton radRadioButtonPointsBasedOnPercentage;
		private Telerik.WinControls.UI.RadRadioButton radRadioButtonFirstCorrectWins;
		private Telerik.WinControls.UI.RadLabel radLabelNumberOfTeams;
		private Telerik.WinControls.UI.RadSpinEditor radSpinEditorNumTeams;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxUseQPLTeams;
		private Telerik.WinControls.UI.RadButton radButtonQVRSettings;
		private Telerik.WinControls.UI.RadGroupBox radGroupBoxWebQVR;
		private Telerik.WinControls.UI.RadLabel radLabelWebSessionKey;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxWebQVREnabled;
		private Telerik.WinControls.UI.RadGroupBox radGroupBoxLocalQVR;
		private Telerik.WinControls.UI.RadLabel radLabelServerPort;
		private Telerik.WinControls.UI.RadLabel radLabelServerName;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxLocalQVR;
		private Telerik.WinControls.UI.RadDropDownButton radDropDownButtonSessionKey;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxQVRStreaming;
		private Telerik.WinControls.UI.RadTextBox radTextBoxServerPort;
		private Telerik.WinControls.UI.RadTextBox radTextBoxServerName;
		private Telerik.WinControls.UI.RadCheckBox radCheckBoxAllowMessaging;
		private Telerik.WinControls.UI.RadGroupBox radGroupBox3;
		private Telerik.WinControls.UI.RadGroupBox radGroupBox1;
		private Telerik.WinControls.UI.RadTextBox radTextBox2;
		private Telerik.WinControls.UI.RadLabel radLabel4;
		private Telerik.WinControls.UI.RadCheckBox radCheckBox2;
		private Telerik.WinControls.UI.RadCheckBox radCheckBox3;
		private Telerik.WinControls.UI.RadCheckBox radCheckBox4;
		private Telerik.WinControls.UI.RadCheckBox radCheckBox1;
		private Telerik.WinControls.UI.RadDropDownButton radDropDownButton3;
		private Telerik.WinControls.UI.RadLabel radLabel3;
		private Telerik.WinControls.UI.RadTextBox radTextBox1;
		private Telerik.WinControls.UI.RadDropDownButton radDropDownButton2;
		private Telerik.WinControls.UI.RadLabel radLabel2;
		private Telerik.WinControls.UI.RadDropDownButton radDropDownButton1;
		private Telerik.WinControls.UI.RadLabel radLabel1;
		private Telerik.WinControls.UI.RadTextBox radTextBox3;
		private Telerik.WinControls.UI.RadDropDownButton radDropDownButton4;
		private Telerik.WinControls.UI.RadLabel radLabel5;
		private Telerik.WinControls.UI.RadDropDownList radComboBoxAutoSave;
		private Telerik.WinControls.UI.RadDropDownList radComboBoxLorvatorConnect;
		private Telerik.WinControls.UI.RadDropDownList radComboBoxPresentationType;
		private Telerik.WinControls.UI.RadPageView radPanelBar1;
		private Telerik.WinControls.UI.RadPageViewPage radPageViewPage1;
		private Telerik.WinControls.UI.RadPageViewPage radPageViewPage2;
		private Telerik.WinControls.UI.RadPageViewPage radPageViewPage3;
		private Telerik.WinControls.UI.RadPageView radTabStrip1;
		private Telerik.WinControls.UI.RadPageViewPage radPageViewPage4;
		private Telerik.WinControls.UI.RadPageViewPage radPageViewPage5;
		private Telerik.WinControls.UI.RadPageViewPage radPageViewPage6;
		private Telerik.WinControls.UI.RadPageViewPage radPageViewPage7;
		private Telerik.WinControls.UI.RadPageViewPage radPageViewPage8;
		private Telerik.WinControls.UI.RadPageViewPage radPageViewPage9;
		private Telerik.WinControls.UI.RadPageViewPage radPageViewPage10;
		private Telerik.WinControls.UI.RadPageViewPage radPageViewPage11;
		private Telerik.WinControls.UI.RadPageViewPage radPageViewPage12;
		private Telerik.WinControls.RootRadElement object_1b12d80c_f7e7_4977_a8de_ad06bac8eed3;
		private Telerik.WinControls.UI.RadChartView radChartView1;
		private Telerik.WinControls.Themes.Office2010SilverTheme office2010SilverTheme1;
		private Telerik.WinControls.Themes.Windows7Theme windows7Theme1;
		/// <summary>
		/// Container for designer components, disposed together with the form in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#endregion

		#region Public methods

		/// <summary>
		/// Creates the dialog and loads the default presentation settings.
		/// </summary>
		public PresentationSetupForm()
		{
			// Must run first, because every statement below reads or changes controls it creates.
			InitializeComponent();
			
			// Without remotes the three hardware-related groups are disabled. Load repeats this
			// for the session and logon groups as well.
			if (Settings.NoRemotes)
			{
				this.radGroupBoxHardwareSettings.Enabled = false;
				this.radGroupBoxAdvancedHardwareSettings.Enabled = false;
				this.radGroupBoxAdvancedSettings.Enabled = false;
			}
			else
			{
				this.radGroupBoxHardwareSettings.Enabled = true;
				this.radGroupBoxAdvancedSettings.Enabled = true;
				this.radGroupBoxAdvancedHardwareSettings.Enabled = true;
			}

            // Traces the name of the hosting process so the log shows which program opened the
            // dialog.
            string currentProcessName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
            System.Diagnostics.Trace.WriteLine("PresentationSetup By: " + currentProcessName);

			// A null Tag means no class has been picked. The OK handler rejects the connect mode
			// in that case, and the login handler then skips its online-class check.
			radComboBoxLorvatorConnect.Tag = null;
            quandaryTopicsManager = new QuandaryTopicsManager();

		    // Assembly directory saved for later path building.
		    ExecutingPath = ActionPoint.AssemblyDirectory;

			// Items are added in the order Folder, Manager, Markup. InitializeSettings turns a
			// ResultsFileType into a list index by that order. The item references are kept in
			// fields so the selection handler can compare by reference instead of by localized
			// text.
			AutoSaveFolder = new RadListDataItem(ReadCsv.SharedLocalizer.GetStringID((int)Strings.Action.SaveAutoFolder));
			radComboBoxAutoSave.Items.Add(AutoSaveFolder);
			// The Manager item exists only on connect installs, and the Markup item only on
			// connect installs without remotes. A plain install therefore has just the Folder
			// item.
			if (ActionPoint.IsConnect())
			{ 
				AutoSaveManager = new RadListDataItem(ReadCsv.SharedLocalizer.GetStringID((int)Strings.Options.AutoSaveManager));
				radComboBoxAutoSave.Items.Add(AutoSaveManager);

			    // The Markup entry is offered only when the connect install also runs without
			    // remotes.
			    if (Settings.NoRemotes)
			    {
                    AutoSaveMarkup = new RadListDataItem(ReadCsv.SharedLocalizer.GetStringID((int)Strings.Options.AutoSaveMarkup));
                    radComboBoxAutoSave.Items.Add(AutoSaveMarkup);
			    }
			}
			else
			{
              //some settings cannot be visible unless they are connect.
				radRadioButtonParticipantsLorvatorConnect.Visible = false;
				radComboBoxLorvatorConnect.Visible = false;
			}

            // Chart tags must be set before the settings are assigned, because InitializeSettings
            // picks the carousel item by matching the SmallPicID held in each tag.
            FillGraphData();
            FillGameQuandaryTopics();

            // Assigning the property runs InitializeSettings, so every control is filled from the
            // default settings file before the form is shown.
            PresentationSettings = PresentationSettings.FromDefaultFile();
		}

		/// <summary>
		/// Auto-save list items, kept so radComboBoxAutoSave_SelectedIndexChanged can tell which
		/// option is selected by reference.
		/// </summary>
		private RadListDataItem AutoSaveFolder;
		private RadListDataItem AutoSaveManager;
		private RadListDataItem AutoSaveMarkup;

		/// <summary>
		/// Worker thread that fills online class lists. It is aborted in OnFormClosing if still
		/// set, and APOFillOnlineClassLists clears it when it ends.
		/// </summary>
		Thread fillClassThread = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer components only on an explicit dispose, not from the finalizer
			// path.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Load handler, also run by FireLoadFormEvent. It reloads global settings, localizes,
		/// rebuilds the presentation type list and the class lists, and then shows the general
		/// page.
		/// </summary>
		private void PresentationSetupForm_Load(object sender, EventArgs e)
		{
            // Reloads Settings so that NoRemotes and NetworkMode, read below, reflect the current
            // stored values.
            Settings.Reload();
			Localize();

            // Collapses the tab strip's first root child. Pages are then switched only by the side
            // buttons, which set SelectedPage.
            this.radTabStrip1.RootElement.Children[0].Visibility  = Telerik.WinControls.ElementVisibility.Collapsed;
            
			// FillPresentationTypes always ends by selecting the first entry. The handler is then
			// run directly so PresentationType, the web QVR box and the game settings button all
			// follow that entry.
			FillPresentationTypes();
            radComboBoxPresentationType_SelectedIndexChanged(this, null);

			// Chained assignment: all five groups get the same Enabled value, which is true only
			// when remotes are in use.
			radGroupBoxAdvancedHardwareSettings.Enabled = radGroupBoxAdvancedSettings.Enabled = radGroupBoxHardwareSettings.Enabled = radGroupBoxSessionSettings.Enabled = radGroupBoxLogonSettings.Enabled = !Settings.NoRemotes;
			
			// Wait cursor while class lists are read. Both the success path and the catch path
			// restore the default cursor.
			this.Cursor = Cursors.WaitCursor;

            // Clears the quandary flag after the type handler has run. The game settings button
            // keeps the state the handler gave it, and the OK handler checks that button.
            presentationSettings.GameSettings.IsQuandaryGameOn = false;			
			
			// The background image is loaded only when the check box is on and a file name is
			// present. The load happens before the try block below, so its catch does not cover
			// it.
			if (radCheckBoxChartBackground.Checked && this.radTextBoxChartBackground.Text.Length > 0)
			{
				// Clones the loaded bitmap and hands the copy to the chart element.
				radChartView1.ChartElement.BackgroundImage = (Bitmap)Bitmap.FromFile(this.radTextBoxChartBackground.Text).Clone();
                radChartView1.Refresh();
			}

            try
            {
				// Applies the enabled states that depend on the use-login box before the network
				// mode can force it on.
				radCheckBoxUseLogin_ToggleStateChanged(this, null);

                // In network mode 8, login is forced on and locked, and the label shows the
                // virtual-on text.
                if (Settings.NetworkMode == 8)
                {
                    radLabelHostMode.Text = ReadCsv.SharedLocalizer.GetStringID((int)Strings.Label.LB_VIRTUAL_ON);
                    radCheckBoxUseLogin.Checked = true;
                    radCheckBoxUseLogin.Enabled = false;
                }
                else
                {
                    radLabelHostMode.Text = ReadCsv.SharedLocalizer.GetStringID((int)Strings.Label.LB_VIRTUAL_OFF);
                }

				// Local lists are read first because GetLocalClassLists clears the whole menu.
				// FillQVRClasses then appends any online groups after them.
				if (ActionPoint.IsConnect())
				{
					GetLocalClassLists();
					FillQVRClasses();
				}

                this.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                // Any failure while reading class lists is traced and shown with a fixed error
                // prefix, and loading continues with the page selection below.
                this.Cursor = Cursors.Default;
		        string message = "ERROR 3214: " + ex.ToString();
               
                System.Diagnostics.Trace.WriteLine(message);
                MessageBox.Show(message);
            }
			
            // Selects the second page and then the first, so the first page ends up selected.
            radTabStrip1.Pages[1].Select();
			radTabStrip1.Pages[0].Select();

			// Shows the general settings page and marks its button as pressed.
			radButtonGeneralSettings_Click(this, null);

			// When a previous session is resumed, the participant group is locked so the list type
			// cannot change.
			if (presentationSettings.AdvancedSettings.ResumePreviousSession == true)
			{
                radGroupBoxParticipantSettings.Enabled = false;
			}

            // Messaging stays hidden. ApplySettings still saves its checked state, which came from
            // HardwareSettings.QVRMessaging.
            radCheckBoxAllowMessaging.Visible = false;
            
            // Runs the self-forming handler again so its text box and login locks hold after the
            // login and network-mode changes made above.
            if (PresentationSettings.SessionSettings.ParticipantListType == ParticipantListType.SelfPopulating)
            {
                this.radRadioButtonParticipantsBrowse_ToggleStateChanged(this.radRadioButtonParticipantsSelfForming, null);
            }
		}

		/// <summary>
		/// Aborts a class-list thread that is still running before the form closes.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (fillClassThread != null)
				fillClassThread.Abort();
			base.OnFormClosing(e);
		}

		private bool serviceStopped = false;
		/// <summary>
		/// Read-only view of serviceStopped.
		/// </summary>
		public bool ServiceStopped
		{
			get
			{
				return serviceStopped;
			}
		}

		/// <summary>
		/// Runs the form's load logic.
		/// </summary>
		public void FireLoadFormEvent()
		{
			// Runs the load logic again with null event args. Presentation types and the local
			// class menu are cleared before they are refilled, so repeated runs do not duplicate
			// those entries.
			this.PresentationSetupForm_Load(this, null);
		}


		/// <summary>
		/// Becomes true when OK is pressed with the game settings button enabled. It is not reset
		/// afterwards.
		/// </summary>
		private bool quandaryTopicsChanged;

        public bool QuandaryTopicsChanged
        {
            get { return quandaryTopicsChanged; }
        }



        /// <summary>
        /// Write-only switch for whether the user can change the allow-previous-slide option.
        /// </summary>
        public bool PreviousSlideEnabled
        {
            set {
                radCheckBoxAllowPreviousSlide.Enabled = value;
            }
        }

        /// <summary>
        /// Key chosen from the session key menu and stored in its Tag by SessionKeyItem_Click.
        /// Empty until a key item has been clicked.
        /// </summary>
        public string sessionKey {
            get
            {
                if(this.radDropDownButtonSessionKey.Tag != null)
                    return this.radDropDownButtonSessionKey.Tag.ToString();
                else
                    return string.Empty;
            }
        }

		#endregion

		#region PowerPoint properties

		/// <summary>
		/// presentationSettings is the only variable used in the set property.
		/// </summary>
		public PresentationSettings PresentationSettings 
		{
			get { return presentationSettings; }
			// Null is replaced by a fresh PresentationSettings, so InitializeSettings always has
			// an object to read.
			set { 
                if (value == null)
                    presentationSettings = new PresentationSettings();
                else
				    presentationSettings = value; 
				// Every assignment reloads all controls, discarding edits not yet applied.
				InitializeSettings();
			}
		}

		/// <summary>
		/// Returns the name of the current participant list or one of the other supported types.
		/// </summary>
		public string ParticipantListName
		{
			// Radio buttons are checked in a fixed order, and the QPL path is the fallback. For
			// example, "C:\\lists\\Room12.qpl" gives "Room12", and an empty path gives an empty
			// name. SetAutoSaveLocation builds results file names from this value.
			get 
			{
				if (radRadioButtonParticipantsAnonymous.ToggleState == ToggleState.On)
					return ReadCsv.SharedLocalizer.GetStringID((int)Strings.Label.Anonymous);
				else if (radRadioButtonParticipantsSelfForming.ToggleState == ToggleState.On)
					return ReadCsv.SharedLocalizer.GetStringID((int)Strings.Options.SelfFormingList);
                else if (radRadioButtonParticipantsLorvatorConnect.ToggleState == ToggleState.On)
                    return radComboBoxLorvatorConnect.Text;
		        else
					return System.IO.Path.GetFileNameWithoutExtension(this.radTextBoxQPLPath.Text);	
			}
		}

        /// <summary>
        /// Together with the AutoPilot type, controls whether the show-all-slides check box is
        /// visible. It must be set before the type handler runs to take effect.
        /// </summary>
        public bool ShowAutoPilotAllSlidesCheckBox { get; set; }

		#endregion

		#region InitSettings Method

		/// <summary>
		/// Returns the remote interfaces of the rows whose column 0 check box is on. The user
		/// session ID typed in column 3 is applied to each one first.
		/// </summary>
		public List<IRemoteBase> GetSelectedHosts()
		{
			List<IRemoteBase> hosts=new List<IRemoteBase>();
			foreach (GridViewDataRowInfo row in radGridViewHosts.Rows)
			{
				// A host is returned only if its check box is set and its Tag holds the
				// HostSettings of a detected device.
				if (row.Cells[0].Value != null && ((bool)row.Cells[0].Value) == true)
				{
					IRemoteBase rb = row.Tag is HostSettings ? ((HostSettings)row.Tag).HostInterface : null;
					if (rb != null)
					{
						if (row.Cells[3].Value as string != string.Empty)
						{
							// Text that is not an integer leaves the remote's SessionID unchanged.
							// For example, "12" sets it to 12, and "x" keeps the old value.
							int temp = 0;
							if (int.TryParse(row.Cells[3].Value.ToString(), out temp))
								rb.SessionID = temp;
						}

						hosts.Add(rb);
					}
				}
			}

			return hosts;

		}

		/// <summary>
		/// This method initialized all of the form variables based upon the presentation settings.
		/// </summary>
		public void InitializeSettings()
		{
			// Calls DetectHosts only when the settings carry no hosts, so a stored host list is
			// reused as is.
			if (presentationSettings.HardwareSettings.Hosts.Count == 0) //Count = number of active hosts
				presentationSettings.DetectHosts();

			// Each branch sets the radio state and then calls the handler directly. Its effects,
			// such as loadAction and the visible size box, then apply even when the state was
			// already on and no change event occurs.
			if (PresentationSettings.SessionSettings.ParticipantListType == ParticipantListType.Anonymous)
			{
				this.radRadioButtonParticipantsAnonymous.ToggleState = ToggleState.On;
				radRadioButtonParticipantsBrowse_ToggleStateChanged(this.radRadioButtonParticipantsAnonymous, null);
			}
			else if (PresentationSettings.SessionSettings.ParticipantListType == ParticipantListType.SelfPopulating)
			{
				this.radRadioButtonParticipantsSelfForming.ToggleState = ToggleState.On;
				radRadioButtonParticipantsBrowse_ToggleStateChanged(this.radRadioButtonParticipantsSelfForming, null);
			}
			else if (PresentationSettings.SessionSettings.ParticipantListType == ParticipantListType.ParticipantList)
			{
				this.radRadioButtonParticipantsBrowse.ToggleState = ToggleState.On;
				radRadioButtonParticipantsBrowse_ToggleStateChanged(radRadioButtonParticipantsBrowse, null);
                // The participant list is loaded only if the stored file still exists. Otherwise
                // the path box keeps its previous text and no list is assigned.
                if (File.Exists(PresentationSettings.SessionSettings.ParticipantListFile))
                {
                    radTextBoxQPLPath.Text = PresentationSettings.SessionSettings.ParticipantListFile;
                    PresentationSettings.SessionSettings.ParticipantList = new ParticipantList(PresentationSettings.SessionSettings.ParticipantListFile);
                }
			}

			// The same stored class size fills both the anonymous and the self-forming boxes.
			// ApplySettings later reads whichever box matches loadAction.
			radTextBoxAnon.Text = PresentationSettings.SessionSettings.AnonymousClassSize.ToString();
		    radTextBoxSelfForming.Text = radTextBoxAnon.Text;
		    radCheckBoxAddAndAllow.Checked = PresentationSettings.SessionSettings.AddParticipants;
			radCheckBoxShowLoginScreen.Checked = PresentationSettings.SessionSettings.ShowLoginScreen;
			radCheckBoxConfirmUserID.Checked = PresentationSettings.AdvancedSettings.ConfirmUnknownUserID;
			// The auto-save path label stays hidden unless an auto-save type is restored below.
			// UpdateAutoSaveLocation later shows it again.
			radLabelAutoSavePath.Visible = false;

			switch(PresentationSettings.SessionSettings.ResultsType)
			{
				// Each case turns on its radio button and calls the save handler directly, which
				// sets saveAction and the enabled state of the path controls.
				case ResultsFileType.None:
					this.radRadioButtonSaveNone.ToggleState = ToggleState.On;
					radRadioButtonSaveNone_ToggleStateChanged(this.radRadioButtonSaveNone,null);
					break;
				case ResultsFileType.Normal:
					this.radRadioButtonSaveQPL.ToggleState = ToggleState.On;
					radRadioButtonSaveNone_ToggleStateChanged(this.radRadioButtonSaveQPL,null);
					this.radTextBoxSavePath.Text = PresentationSettings.SessionSettings.ResultsFile;
					break;
				case ResultsFileType.AutoName:
				case ResultsFileType.LorvatorManager:
                case ResultsFileType.MarkupFile:
					this.radRadioButtonSaveAuto.ToggleState = ToggleState.On;
					radRadioButtonSaveNone_ToggleStateChanged(this.radRadioButtonSaveAuto,null);
					// The auto-save list is filled in the order Folder, Manager, Markup, so the
					// index is the offset from ResultsFileType.AutoName. For example, LorvatorManager is
					// AutoName + 1 and selects index 1. This holds only while the enum keeps these
					// three values consecutive and in the same order as the items added in the
					// constructor.
					this.radComboBoxAutoSave.SelectedIndex = (int)PresentationSettings.SessionSettings.ResultsType - (int)ResultsFileType.AutoName;
					radLabelAutoSavePath.Visible = true;
						break;
			}

		    // For AutoName, a stored file name starting with "Browse" opens the folder dialog
		    // right away. Otherwise the stored folder is reused only if it still exists.
		    if (PresentationSettings.SessionSettings.ResultsType == ResultsFileType.AutoName)
		    {
                if (Path.GetFileName(PresentationSettings.SessionSettings.ResultsFile).StartsWith("Browse"))
                {
                    this.radButtonBrowseAutoSaveFolder_Click(this, null);
                }
                else
                {
                    string dirFullPath = PresentationSettings.SessionSettings.ResultsFile;
                    string dir = Path.GetDirectoryName(dirFullPath);

                    bool pathExists = Directory.Exists(dir);
                    if (pathExists)
                        SetAutoSaveLocation(Path.GetDirectoryName(PresentationSettings.SessionSettings.ResultsFile));
		        }
		    }

		    // Shows the auto-save label and, if its Tag holds a path, rebuilds the file name in
		    // the same folder with the current time.
		    UpdateAutoSaveLocation();
			

			// Only the global timer restores a seconds value. The other timer modes leave the text
			// box as it was.
			switch(PresentationSettings.SessionSettings.TimerSettings)
			{
				case TimerAction.None:
					this.radRadioButtonTimerNone.ToggleState = ToggleState.On;
					break;
				case TimerAction.UseTimer:
					this.radRadioButtonTimerSlide.ToggleState = ToggleState.On;
					break;
				case TimerAction.GlobalTimer:
					this.radRadioButtonTimerGlobal.ToggleState = ToggleState.On;
					radTextBoxTimer.Text = PresentationSettings.SessionSettings.GlobalTimer.ToString();
					break;
			}


			// Copies session, advanced and hardware flags into their check boxes one to one.
			// ApplySettings writes them back the same way.
			radCheckBoxShowAnswerInChart.Checked = PresentationSettings.ChartSettings.ShowAnswers;
            radCheckBoxShowAllSlides.Checked = presentationSettings.SessionSettings.ShowAllSlidesInAutoPilot;
            radCheckBoxUseFeedback.Checked = PresentationSettings.SessionSettings.UseFeedback;
			radCheckBoxAllowChangeAnswer.Checked = PresentationSettings.SessionSettings.AllowChangedAnswers;
			radCheckBoxUseLogin.Checked = PresentationSettings.SessionSettings.UseLogin;
			radCheckBoxDenyLoginTimeout.Checked = PresentationSettings.SessionSettings.UseLoginTimeOut;
			radTextBoxLoginTimeout.Text = PresentationSettings.SessionSettings.LoginTimeOut.ToString();

			radCheckBoxAllowPreviousSlide.Checked = PresentationSettings.AdvancedSettings.AllowPreviousSlide;
			radCheckBoxResetComPort.Checked = PresentationSettings.HardwareSettings.ResetCOMPort;
			radCheckBoxAudioFeedback.Checked = PresentationSettings.HardwareSettings.TabletAudioFeedback;
			radCheckBoxNoSend.Checked = PresentationSettings.HardwareSettings.SendNotRequired;
			radCheckBoxLoginSessionID.Checked = PresentationSettings.HardwareSettings.DisableLoginSessionMenu;
			radCheckBoxLoginUserID.Checked = PresentationSettings.HardwareSettings.DisableLoginUserIDMenu;
			radCheckBoxSessionSessionID.Checked = PresentationSettings.HardwareSettings.DisableSessionSessionMenu;
			radCheckBoxSessionUserID.Checked = PresentationSettings.HardwareSettings.DisableSessionUserIDMenu;
			radCheckBoxQ2HideKey.Checked = PresentationSettings.HardwareSettings.DisableQ2KeyFeedback;
			radCheckBoxTurnOffRemotes.Checked = PresentationSettings.HardwareSettings.TurnOffRemotes;
			radCheckBoxShowScore.Checked = PresentationSettings.HardwareSettings.ShowSelfPacedScore;

            // If the web QVR box was already checked and stays checked, no change event fires. The
            // handler is then called directly so the connection and online class list are rebuilt
            // for the new settings.
            bool qrcBefore = this.radCheckBoxWebQVREnabled.Checked;
            radCheckBoxWebQVREnabled.Checked = PresentationSettings.HardwareSettings.UseVirtualRemotes;
            if (qrcBefore && radCheckBoxWebQVREnabled.Checked)
            {
                radCheckBoxWebQVREnabled_ToggleStateChanged(this, null);
            }


			radCheckBoxLocalQVR.Checked = PresentationSettings.HardwareSettings.QVREnabled;
			radTextBoxServerName.Text = PresentationSettings.HardwareSettings.QVRServerName;
			// A stored port of 0 counts as unset, and the default port number is shown instead.
			// ApplySettings uses the same default when the text is not a number.
			if (PresentationSettings.HardwareSettings.QVRServerPort != 0)
				this.radTextBoxServerPort.Text = PresentationSettings.HardwareSettings.QVRServerPort.ToString();
			else
				this.radTextBoxServerPort.Text = "37777";

			this.radCheckBoxQVRStreaming.Checked = PresentationSettings.HardwareSettings.QVRStream;
			this.radCheckBoxAllowMessaging.Checked = PresentationSettings.HardwareSettings.QVRMessaging;

			// The host grid is rebuilt from HardwareSettings.Hosts. Column 0 is the use check box,
			// 1 the interface, 2 the host session ID, 3 the user session ID, 4 the version and 5
			// the channel.
			radGridViewHosts.Rows.Clear();
			// clear old data
					
			if(presentationSettings.HardwareSettings.Hosts != null)
			{
				foreach(HostSettings h in presentationSettings.HardwareSettings.Hosts)
				{
                    // Hosts whose SessionID is 0 get no row, so they are dropped from the hosts
                    // that ApplySettings saves.
                    if (h.SessionID != 0)
                    {
                        GridViewRowInfo host = radGridViewHosts.Rows.AddNew();
                        host.Cells[1].Value = h.HostInterface.ToString();
                        host.Cells[2].Value = h.SessionID.ToString();
                        host.Cells[3].Value = string.Empty;
                        // Version is shown with two decimals, so 1.5 is displayed as "1.50".
                        host.Cells[4].Value = h.Version.ToString("F2");
                        if (h.HostInterface != null && h.HostInterface.Status != null)
                        {
                            host.Cells[5].Value = h.HostInterface.Status.Channel.ToString();
                            System.Diagnostics.Trace.WriteLine("*** Host Channel: " + h.HostInterface.Status.Channel.ToString());
                            System.Diagnostics.Trace.WriteLine("*** Channel Strength: " + h.HostInterface.Status.CCA.ToString());

                            // When another host is reported on the same channel, the host is
                            // opened, scanned, queried and closed again, and the channel is shown
                            // a second time. The sleeps add up to 2.2 seconds on the UI thread for
                            // each such host.
                            if (h.HostInterface.Status.OtherHost != 0)
                            {
                                System.Diagnostics.Trace.WriteLine("*** Duplicate: Host found on Channel");
                                h.HostInterface.Open();
                                System.Threading.Thread.Sleep(500);

                                // Turns the channel number into a one-bit mask for
                                // ForceChannelScan. For example, channel 3 gives 1 << 3 = 8.
                                int xx = 1 << h.HostInterface.Status.Channel;


                                h.HostInterface.ForceChannelScan((HostChannel)xx);

                                Application.DoEvents();
                                System.Threading.Thread.Sleep(500);

                                h.HostInterface.GetStatus();
                                System.Threading.Thread.Sleep(400);

                                h.HostInterface.Close();
                                System.Threading.Thread.Sleep(400);
                                Application.DoEvents();
                                System.Threading.Thread.Sleep(400);

                                host.Cells[5].Value = h.HostInterface.Status.Channel.ToString();
                                System.Diagnostics.Trace.WriteLine("*** AFTER Host Channel: " + h.HostInterface.Status.Channel.ToString());
                                System.Diagnostics.Trace.WriteLine("*** AFTER Channel Strength: " + h.HostInterface.Status.CCA.ToString());
                            }
                        }

                        // The row Tag keeps the HostSettings, which is how GetSelectedHosts and
                        // ApplySettings find the host behind a row.
                        host.Tag = h;
                    }
				}

                // Default the first host to checked on (if the list isn't empty)
                if (radGridViewHosts.Rows.Count > 0)
                {
                    radGridViewHosts.Rows[0].Cells[0].Value = true;
                }
			}

			// Stored user session IDs are matched to grid rows by position. ID i goes to row i,
			// and IDs beyond the last row are ignored.
			if (PresentationSettings.HardwareSettings.UserSessionIDs.Count > 0)
			{
				for(int index=0;index<PresentationSettings.HardwareSettings.UserSessionIDs.Count && index < radGridViewHosts.Rows.Count;index++)
				{
					GridViewRowInfo row = radGridViewHosts.Rows[index];
					if (row != null)
					{
						row.Cells[3].Value = PresentationSettings.HardwareSettings.UserSessionIDs[index].ToString();
					}
				}
			}


			// The background is cleared first and the carousel reset to its first item. The stored
			// values are then applied, and the item whose ChartInfo SmallPicID matches is
			// selected. With no match, the first item stays selected.
			radCheckBoxChartBackground.Checked = false;
			radTextBoxChartBackground.Text = string.Empty;
			this.radCarousel1.SelectedItem = this.radImageButtonElement1;
			radCheckBoxChartBackground.Checked = PresentationSettings.ChartSettings.UseBackground;
			radTextBoxChartBackground.Text = PresentationSettings.ChartSettings.BackgroundFilename;
			foreach (RadImageButtonElement item in radCarousel1.Items)
			{
				ChartInfo ci = item.Tag as ChartInfo;
				if (ci != null && ci.smallPicID == PresentationSettings.ChartSettings.SmallPicID)
				{
					radCarousel1.SelectedItem = item;
				}
			}
		}

		#endregion
		#region ApplySettings Method

		/// <summary>
		/// This method sets all of the presentation settings based upon the dialog form.
		/// </summary>
		public void ApplySettings()
		{
			// Without settings there is nothing to write to, so nothing is saved.
			if (null == presentationSettings)
				return;

			presentationSettings.SessionSettings.ParticipantListType = loadAction;
            // The class size text must be numeric. Convert.ToInt32 throws on other text and on
            // empty text, so the OK handler checks it first.
            if (loadAction == ParticipantListType.SelfPopulating)
                presentationSettings.SessionSettings.AnonymousClassSize = Convert.ToInt32(radTextBoxSelfForming.Text);
            else
			    presentationSettings.SessionSettings.AnonymousClassSize = Convert.ToInt32(radTextBoxAnon.Text);

			// The QPL path is stored whatever list type is chosen.
			presentationSettings.SessionSettings.ParticipantListFile = this.radTextBoxQPLPath.Text;
			presentationSettings.SessionSettings.AddParticipants = radCheckBoxAddAndAllow.Checked;
			presentationSettings.SessionSettings.ShowLoginScreen = radCheckBoxShowLoginScreen.Checked;

			presentationSettings.SessionSettings.ResultsType = saveAction;
			// Auto-name and Manager results use the full path kept in the auto-save label's Tag.
			// The OK handler checks that this Tag is set before it calls this method. The other
			// types take the save path text box.
			if (saveAction == ResultsFileType.AutoName || saveAction == ResultsFileType.LorvatorManager)
				presentationSettings.SessionSettings.ResultsFile = this.radLabelAutoSavePath.Tag.ToString();
			else
				presentationSettings.SessionSettings.ResultsFile = this.radTextBoxSavePath.Text;

			if (radRadioButtonTimerGlobal.ToggleState == ToggleState.On)
			{
				presentationSettings.SessionSettings.TimerSettings = TimerAction.GlobalTimer;
				// The timer box's Validating handler replaces text that is not an integer with
				// "10" before this conversion runs.
				presentationSettings.SessionSettings.GlobalTimer= Convert.ToInt32(radTextBoxTimer.Text);
			}
			else if (radRadioButtonTimerSlide.ToggleState == ToggleState.On)
				presentationSettings.SessionSettings.TimerSettings = TimerAction.UseTimer;
			else
				presentationSettings.SessionSettings.TimerSettings = TimerAction.None;

            // Global points are always stored as off with a value of 1.
            presentationSettings.SessionSettings.UseGlobalPoints = false;
            presentationSettings.SessionSettings.GlobalPoints = 1;
            presentationSettings.SessionSettings.ShowAllSlidesInAutoPilot = radCheckBoxShowAllSlides.Checked;

			presentationSettings.SessionSettings.UseFeedback = radCheckBoxUseFeedback.Checked;
			presentationSettings.SessionSettings.AllowChangedAnswers = radCheckBoxAllowChangeAnswer.Checked;
			presentationSettings.SessionSettings.UseLogin = radCheckBoxUseLogin.Checked;
			presentationSettings.SessionSettings.UseLoginTimeOut = radCheckBoxDenyLoginTimeout.Checked;
			// Timeout text that is not an integer keeps the previous timeout.
			int loginTimeOut;
			if (int.TryParse(radTextBoxLoginTimeout.Text, out loginTimeOut))
				presentationSettings.SessionSettings.LoginTimeOut = loginTimeOut;


			presentationSettings.AdvancedSettings.AllowPreviousSlide = radCheckBoxAllowPreviousSlide.Checked;
			presentationSettings.AdvancedSettings.ConfirmUnknownUserID = radCheckBoxConfirmUserID.Checked;
			presentationSettings.AdvancedSettings.AllowSkippedQuestions = radCheckBoxAllowSkippedQuestions.Checked;
			presentationSettings.AdvancedSettings.AlternateProgress = false;

			// For games, the title is the selected entry text with the localized "Game: " prefix
			// removed. For example, "Game: Quandary" becomes "Quandary". Replace removes the
			// prefix wherever it occurs in the text.
			if (PresentationSettings.SessionSettings.PresentationType == PresentationType.Game)
			{
				string tag = radComboBoxPresentationType.SelectedItem.Text;
				string prefix = Lorvator.Languages.ReadCsv.SharedLocalizer.GetStringID((int)Strings.Options.Game) + ": ";
				tag = tag.Replace(prefix, "");
				presentationSettings.GameSettings.GameTitle = tag;
			}
			else
				presentationSettings.GameSettings.GameTitle = null;

            // Hosts are rebuilt from the grid rows, and the user session ID list is cleared so it
            // can be refilled from column 3.
            presentationSettings.HardwareSettings.Hosts = new List<HostSettings>();
			if (PresentationSettings.HardwareSettings.UserSessionIDs != null)
				PresentationSettings.HardwareSettings.UserSessionIDs.Clear();

			//storing all the hosts in the hosts
            foreach (GridViewDataRowInfo row in radGridViewHosts.Rows)
            {
                HostSettings h = row.Tag as HostSettings;

				// A session ID that is not a number is ignored, as GetSelectedHosts ignores it.
				int sessionID;
				if (row.Cells[3].Value != null && int.TryParse(row.Cells[3].Value.ToString(), out sessionID))
				{
					// A session ID typed on several rows is stored once. For example, rows "5",
					// "5", "7" store 5 and 7.
					if (!PresentationSettings.HardwareSettings.UserSessionIDs.Contains(sessionID))
						PresentationSettings.HardwareSettings.UserSessionIDs.Add(sessionID);

					if (h != null)
						h.HostInterface.SessionID = sessionID;
				}

                if (h != null)
                {
					// A row's check box decides whether its host is saved as active. Unchecked
					// hosts are still kept in the list.
					h.Active = row.Cells[0].Value != null && (bool)row.Cells[0].Value;
                    presentationSettings.HardwareSettings.Hosts.Add(h);
                }
            }
		
			presentationSettings.HardwareSettings.ResetCOMPort = radCheckBoxResetComPort.Checked;
			presentationSettings.HardwareSettings.TabletAudioFeedback = radCheckBoxAudioFeedback.Checked;
			presentationSettings.HardwareSettings.SendNotRequired = radCheckBoxNoSend.Checked;

			presentationSettings.HardwareSettings.ShowSelfPacedScore = radCheckBoxShowScore.Checked;
			presentationSettings.HardwareSettings.DisableLoginSessionMenu = radCheckBoxLoginSessionID.Checked;
			presentationSettings.HardwareSettings.DisableLoginUserIDMenu = radCheckBoxLoginUserID.Checked;
			presentationSettings.HardwareSettings.DisableSessionSessionMenu = radCheckBoxSessionSessionID.Checked;
			presentationSettings.HardwareSettings.DisableSessionUserIDMenu = radCheckBoxSessionUserID.Checked;
			presentationSettings.HardwareSettings.DisableQ2KeyFeedback = radCheckBoxQ2HideKey.Checked;
			presentationSettings.HardwareSettings.TurnOffRemotes = this.radCheckBoxTurnOffRemotes.Checked;

            presentationSettings.HardwareSettings.UseVirtualRemotes = this.radCheckBoxWebQVREnabled.Checked;

			// The virtual remote session is overwritten only when a key has been chosen, so an
			// earlier key survives otherwise.
			if (this.radDropDownButtonSessionKey.Tag != null)
				presentationSettings.HardwareSettings.VirtualRemoteSession = this.radDropDownButtonSessionKey.Tag.ToString();

			presentationSettings.HardwareSettings.QVREnabled = this.radCheckBoxLocalQVR.Checked;
			presentationSettings.HardwareSettings.QVRServerName = this.radTextBoxServerName.Text;
			// A port that is not a number falls back to the default value shown by
			// InitializeSettings.
			int port = 37777;
			if (!int.TryParse(this.radTextBoxServerPort.Text, out port))
				port = 37777;
			presentationSettings.HardwareSettings.QVRServerPort = port;
			presentationSettings.HardwareSettings.QVRStream = this.radCheckBoxQVRStreaming.Checked;
			presentationSettings.HardwareSettings.QVRMessaging = this.radCheckBoxAllowMessaging.Checked;


			presentationSettings.ChartSettings.ShowAnswers = radCheckBoxShowAnswerInChart.Checked;
			presentationSettings.ChartSettings.UseBackground = this.radCheckBoxChartBackground.Checked;
			presentationSettings.ChartSettings.BackgroundFilename = this.radTextBoxChartBackground.Text;
			// Defaults, equal to the img3 entry in FillGraphData, are used unless the selected
			// carousel item carries a ChartInfo.
			presentationSettings.ChartSettings.SmallPicID = "img3";
			presentationSettings.ChartSettings.SmallPicFilename = "images\\03.jpg";
			presentationSettings.ChartSettings.ScreenLayoutID = 1;
			presentationSettings.ChartSettings.HtmlFilename = "lorvator.flash.graph.a1.html";
			
			RadImageButtonElement img = this.radCarousel1.SelectedItem as RadImageButtonElement;
			if (img != null)
			{
				ChartInfo ci = img.Tag as ChartInfo;
				if (ci != null)
				{
					presentationSettings.ChartSettings.ScreenLayoutID = ci.layoutID;
					presentationSettings.ChartSettings.HtmlFilename = ci.layoutFile;
					presentationSettings.ChartSettings.SmallPicFilename = ci.smallPicFilename;
					presentationSettings.ChartSettings.SmallPicID = ci.smallPicID;

				}
			}

			// Runs after every field has been copied, so the save includes all of the dialog's
			// values.
			presentationSettings.Save();
		}

		#endregion
		#region PageChanges

		/// <summary>
        /// Display the general settings page.
        /// </summary>
        private void radButtonGeneralSettings_Click(object sender, EventArgs e)
        {
            // Shows the general page. IsMouseDown makes the active button in this group look
            // pressed and releases the other two.
            radTabStrip1.SelectedPage = radPageViewPage4;
            this.radButtonGeneralSettings.ButtonElement.IsMouseDown = true;
            this.radButtonGeneralSessionSettings.ButtonElement.IsMouseDown = false;
            this.radButtonGameSettings.ButtonElement.IsMouseDown = false;
        }


		/// <summary>
		/// Display the session settings page.
		/// </summary>
		private void radButtonGeneralSessionSettings_Click(object sender, EventArgs e)
		{
			radTabStrip1.SelectedPage = radPageViewPage5;
			this.radButtonGeneralSettings.ButtonElement.IsMouseDown = false;
			this.radButtonGeneralSessionSettings.ButtonElement.IsMouseDown = true;
			this.radButtonGameSettings.ButtonElement.IsMouseDown = false;
		}

        /// <summary>
        /// Loads the game values before the page is shown, so the grid and options reflect
        /// GameSettings rather than earlier edits.
        /// </summary>
        private void radButtonGameSettings_Click(object sender, EventArgs e)
        {
            LoadQuandaryValues();
            radTabStrip1.SelectedPage = radPageViewPage7;
            this.radButtonGeneralSettings.ButtonElement.IsMouseDown = false;
            this.radButtonGeneralSessionSettings.ButtonElement.IsMouseDown = false;
            this.radButtonGameSettings.ButtonElement.IsMouseDown = true;
        }

		/// <summary>
		/// Display the logon settings page.
		/// </summary>
		private void radButtonSessionLogonSettings_Click(object sender, EventArgs e)
		{
			// The logon, advanced and QVR buttons form their own group of three. Exactly one of
			// them is shown as pressed.
			radTabStrip1.SelectedPage = radPageViewPage6;
			this.radButtonQVRSettings.ButtonElement.IsMouseDown = false;
			this.radButtonSessionAdvancedSettings.ButtonElement.IsMouseDown =false;
			this.radButtonSessionLogonSettings.ButtonElement.IsMouseDown = true;
		}

		/// <summary>
		/// Display the advanced settings page.
		/// </summary>
		private void radButtonSessionAdvancedSettings_Click(object sender, EventArgs e)
		{
			radTabStrip1.SelectedPage = radPageViewPage8;
			this.radButtonQVRSettings.ButtonElement.IsMouseDown = false;
			this.radButtonSessionAdvancedSettings.ButtonElement.IsMouseDown =true;
			this.radButtonSessionLogonSettings.ButtonElement.IsMouseDown = false;
		}

		/// <summary>
		/// The chart settings and chart layout buttons form a pair. Exactly one of them is shown as
		/// pressed.
		/// </summary>
		private void radButtonChartSettings_Click(object sender, EventArgs e)
		{
			this.radTabStrip1.SelectedPage = radPageViewPage9;
			this.radButtonChartSettings.ButtonElement.IsMouseDown = true;
			this.radButtonChartLayout.ButtonElement.IsMouseDown = false;
		}

		private void radButtonChartLayout_Click(object sender, EventArgs e)
		{
			this.radTabStrip1.SelectedPage = radPageViewPage10;
			this.radButtonChartLayout.ButtonElement.IsMouseDown = true;
			this.radButtonChartSettings.ButtonElement.IsMouseDown = false;
		}


		private void radButtonQVRSettings_Click(object sender, EventArgs e)
		{
			this.radTabStrip1.SelectedPage = radPageViewPage11;
			this.radButtonQVRSettings.ButtonElement.IsMouseDown = true;
			this.radButtonSessionAdvancedSettings.ButtonElement.IsMouseDown =false;
			this.radButtonSessionLogonSettings.ButtonElement.IsMouseDown = false;
		}


		#region panelBar - splitPanel events

		/// <summary>
		/// The following section are part of a PanelBar.  These panels specify the list 
		/// name and the tab information in the different Setup sections.
		/// </summary>
		private void radPanelBarGroupElement1_GroupSelectedChanged(object sender, EventArgs e)
		{
			// Selecting a panel bar group opens the first page of that section, with the matching
			// button shown as pressed.
			this.radTabStrip1.SelectedPage = radPageViewPage4;
		}



		private void radPanelBarGroupElement2_GroupSelectedChanged(object sender, EventArgs e)
		{
			this.radTabStrip1.SelectedPage = radPageViewPage6;
			this.radButtonQVRSettings.ButtonElement.IsMouseDown = false;
			this.radButtonSessionAdvancedSettings.ButtonElement.IsMouseDown =false;
			this.radButtonSessionLogonSettings.ButtonElement.IsMouseDown = true;
		} 

		private void radPanelBarGroupElement3_GroupSelectedChanged(object sender, EventArgs e)
		{
			this.radTabStrip1.SelectedPage = radPageViewPage9;
			this.radButtonChartSettings.ButtonElement.IsMouseDown = true;
			this.radButtonChartLayout.ButtonElement.IsMouseDown = false;
		}
		#endregion

		#endregion
		#region Localization

		public void Localize()
		{
            // Cultures other than English enlarge the form by 50 pixels each way to leave room for
            // longer text. Each run of Load adds this again.
            if (!ReadCsv.CultureName.ToUpper().StartsWith("EN"))
            {
                this.Height += 50;
                this.Width += 50;
            }
			
			// Every caption below is read from the shared localizer by string ID, so it follows
			// the culture active when Load runs.
			this.Text = ReadCsv.SharedLocalizer.GetStringID((int)Strings.Label.PresentationSetup);

		    this.radButtonCancel.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Action.Cancel];
			this.radButtonOK.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Action.OK];
			
			radPageViewPage1.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Label.PresentationSettings]; 
			radPageViewPage2.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.HTMLLabel.GenericSettings];
			radPageViewPage3.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.HTMLLabel.ChartSettings];

			this.radButtonGeneralSettings.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Label.PresentationSettings];
			this.radButtonGeneralSessionSettings.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.HTMLLabel.SessionSettings];
			this.radButtonGameSettings.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.HTMLLabel.GameSettings];
			
			// Participants
			this.radGroupBoxParticipantSettings.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Label.ParticipantSettings];
			this.radRadioButtonParticipantsAnonymous.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Label.Anonymous];
			this.radRadioButtonParticipantsSelfForming.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Options.SelfFormingList];
			this.radRadioButtonParticipantsBrowse.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Action.Browse];
			
			// Results
			this.radGroupBoxResultSettings.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Label.ResultsSettings];
			this.radRadioButtonSaveNone.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Action.SaveDoNot];
			this.radRadioButtonSaveQPL.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Action.SaveAs];
			this.radRadioButtonSaveAuto.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Action.AutoSave];

			// Hardware
			this.radGroupBox2.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Label.HardwareSettings];

			// Timer
			this.radGroupBoxSessionSettings.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.HTMLLabel.SessionSettings];
			this.radCheckBoxUseFeedback.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Options.RightWrongFeedback];
			this.radCheckBoxAllowChangeAnswer.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Options.AllowChangeAnswers];

			this.radGroupBoxTimer.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Label.Timer];
			this.radRadioButtonTimerGlobal.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Options.UseGlobalTimer];
			this.radRadioButtonTimerNone.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Options.NoTimer];
			this.radRadioButtonTimerSlide.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Options.UseTimeFromSlides];
			this.radLabelTimerSeconds.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Label.Seconds];

			// Game

			this.radGroupBoxGameQuandaryTopics.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Games.QuandaryTopics];
			this.radGroupBoxGameScoring.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Games.ScoringOption];
			this.radGroupBoxGamesTeams.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Games.GAME_TEAMS];
			this.radRadioButtonFirstCorrectWins.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Games.FirstResponseWins];
			this.radRadioButtonPointsBasedOnPercentage.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Games.PointsBased];
			this.radCheckBoxUseQPLTeams.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Games.UseQPLTeams];
			this.radLabelNumberOfTeams.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Games.NumberTeams];

			// The topics grid uses column 0 for the topic name and column 1 for the slide range.
			// SaveQuandaryValues and the grid validation handlers rely on these positions.
			this.radGridViewGameQuandaryTopics.Columns[0].HeaderText = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Games.TopicName];
			this.radGridViewGameQuandaryTopics.Columns[1].HeaderText = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Games.SlideRange];

			// Session Logon
			this.radButtonSessionLogonSettings.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.HTMLLabel.LogonSettings];
			
            this.radButtonSessionAdvancedSettings.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.HTMLLabel.AdvancedSettings];
            this.radButtonQVRSettings.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.HTMLLabel.RemoteSettings];
			this.radGroupBoxLogonSettings.Text = ReadCsv.SharedLocalizer[Strings.Label.LoginSettings];

			this.radGroupBoxHardwareSettings.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Label.HardwareSettings];

			this.radCheckBoxUseLogin.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Options.UseLogin];
			this.radCheckBoxAddAndAllow.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Options.AddAndAllow];
			this.radCheckBoxShowLoginScreen.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Options.ShowLoginScreen];
			this.radCheckBoxDenyLoginTimeout.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Label.DenyLogin];
			this.radLabelDenyTimeMinutes.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Label.Minutes];
			
			this.radGroupBoxAdvancedSettings.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Label.AdvancedSettings];
			this.radGroupBoxAdvancedHardwareSettings.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Label.AdvancedHWSettings];
			this.radCheckBoxAllowPreviousSlide.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Options.GoBack];
			this.radCheckBoxResetComPort.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Options.Reset];
			this.radCheckBoxConfirmUserID.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Options.ConfirmUserID];
			this.radCheckBoxAudioFeedback.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Action.AC_HARDWARE_AUDIO_FEEDBACK];

			this.radCheckBoxNoSend.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.AdvancedOptions.NoSendOnSingleKey];
			this.radCheckBoxLoginSessionID.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.AdvancedOptions.SessionIDLogin];
			this.radCheckBoxLoginUserID.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.AdvancedOptions.UserIDLogin];
			this.radCheckBoxSessionSessionID.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.AdvancedOptions.SessionIDSession];
			this.radCheckBoxSessionUserID.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.AdvancedOptions.UserIDSession];
			this.radCheckBoxQ2HideKey.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.AdvancedOptions.Q2NoShow];
			this.radCheckBoxTurnOffRemotes.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.AdvancedOptions.TurnOffRemotes];
			this.radCheckBoxShowScore.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.AdvancedOptions.ShowScore];
			this.radCheckBoxAllowSkippedQuestions.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Options.SkipQuestions];

			this.radGroupBoxLocalQVR.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Label.LocalQVRSettings];
            this.radGroupBoxWebQVR.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Label.WebQVRSettings];
			this.radCheckBoxLocalQVR.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Options.EnableLocalQVR];
			this.radCheckBoxWebQVREnabled.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Options.EnableWebQVR];
			this.radLabelWebSessionKey.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Label.WebSessionKey];
			this.radLabelServerName.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Label.ServerName];
			this.radLabelServerPort.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Label.ServerPort];
			this.radCheckBoxQVRStreaming.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Label.QVRStream];
			this.radDropDownButtonSessionKey.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Request.SelectSessionKey];
		

			this.radButtonChartSettings.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.HTMLLabel.ChartSettings];
			this.radButtonChartLayout.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.HTMLLabel.ChartLayout];
			
			this.radGroupBoxChartSettings.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.ChartOptions.ChartSettings];
			this.radCheckBoxShowAnswerInChart.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Options.ShowAnswerOnChart];
			this.radCheckBoxChartBackground.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.Label.ChartBackground];
			this.radGroupBoxChartLayout.Text = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.HTMLLabel.ChartLayout];
		}


		#endregion
		#region File Button clicks

		#region Participant list file button

		/// <summary>
		/// Lets the user browse for a participant list file.
		/// </summary>
		private void radButtonBrowseQPL_Click(object sender, EventArgs e)
		{
			// The chosen QPL file is loaded at once into the session's participant list, and login
			// is turned on.
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.CheckFileExists = true;				
				dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				dialog.Filter = Lorvator.Languages.ReadCsv.SharedLocalizer[Strings.FileTypes.QPL] 
					+ "|*.QPL||";

				if (DialogResult.OK == dialog.ShowDialog())
				{
					radTextBoxQPLPath.Text = dialog.FileName;
                    presentationSettings.SessionSettings.ParticipantList = new ParticipantList(dialog.FileName);
                    // Turning login on raises its change handler. If it is already on, the handler
                    // is called directly so the add-and-allow state is checked again for the new
                    // list.
                    if(radCheckBoxUseLogin.Checked == false)
					    radCheckBoxUseLogin.Checked = true;
                    else
                        radCheckBoxUseLogin_ToggleStateChanged(this, null);
				}
			}
		}
		#endregion

		/// <summary>
		/// Lets the user choose the file the results are saved to.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void radButtonBrowseQRX_Click(object sender, EventArgs e)
		{
			// Only the chosen path is stored here. The OK handler checks that its folder exists
			// and asks before overwriting a file.
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.CheckPathExists = true;				
				dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				dialog.Filter = ReadCsv.SharedLocalizer[Strings.FileTypes.QRX] + "|*.QRX||";
				if (DialogResult.OK == dialog.ShowDialog())
				{
					radTextBoxSavePath.Text = dialog.FileName;
				}
			}
		}

		#region AutoSave

		/// <summary>
		/// Lets the user choose the folder the results are saved to automatically.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void radButtonBrowseAutoSaveFolder_Click(object sender, EventArgs e)
		{
			// A chosen folder becomes the auto-save location, with a generated file name added by
			// SetAutoSaveLocation.
			using (FolderBrowserDialog dialog = new FolderBrowserDialog())
			{
				dialog.ShowNewFolderButton = true;			
				dialog.Description = ReadCsv.SharedLocalizer[Strings.Request.SelectResultsFolder];
				if (DialogResult.OK == dialog.ShowDialog())
				{
					SetAutoSaveLocation(dialog.SelectedPath);
				}
			}
		}

		#endregion

        /// <summary>
        /// Resets the topics grid to five rows, with the first filled as an example topic over
        /// slides "1-5". SaveQuandaryValues skips rows that lack either value.
        /// </summary>
        private void FillGameQuandaryTopics()
        {
            this.radGridViewGameQuandaryTopics.Rows.Clear();
            GridViewRowInfo row = radGridViewGameQuandaryTopics.Rows.AddNew();
            row.Cells[0].Value = "Topic 1";
            row.Cells[1].Value = "1-5";

            for (int i = 1; i < 5; i++)
            {
                radGridViewGameQuandaryTopics.Rows.AddNew();
            }

            radGridViewGameQuandaryTopics.CurrentRow = radGridViewGameQuandaryTopics.Rows[0];
            radGridViewGameQuandaryTopics.TableElement.ScrollToRow(0);
        }

		#endregion

		#region Server List Settings

		public Lorvator.Shared.QuestionType DefaultQuestionType
		{
			// Always reports multiple choice, and the setter ignores any value it is given.
			get {return Lorvator.Shared.QuestionType.MC;}
			set {}
		}
		#endregion "Server List Settings"
		#region Miscellaneous (Auto Save, Choose Research Type, Form close etc.

		/// <summary>
		/// Every call first disables the QPL controls and hides all size boxes and the connect
		/// combo. The branch for the sender then re-enables its own controls, but only while that
		/// sender is on.
		/// </summary>
		private void radRadioButtonParticipantsBrowse_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
		{
			this.radTextBoxQPLPath.Enabled = false;
			this.radButtonBrowseQPL.Enabled = false;
			this.radTextBoxAnon.Visible = false;
		    this.radTextBoxSelfForming.Visible = false;
			this.radComboBoxLorvatorConnect.Visible = false;

			this.radTextBoxAnon.Visible = false;
		    this.radTextBoxSelfForming.Visible = false;

            RadRadioButton button = sender as RadRadioButton;
            if (button != null && button.ToggleState == ToggleState.On)
            {
                if (button == radRadioButtonParticipantsBrowse)
                {
                    radTextBoxQPLPath.Enabled = true;
                    radButtonBrowseQPL.Enabled = true;
                    loadAction = ParticipantListType.ParticipantList;

                    radCheckBoxAddAndAllow.Enabled = true;
                    radCheckBoxUseLogin.Enabled = true;
                }
                else if (button == radRadioButtonParticipantsAnonymous)
                {
                    // Anonymous mode turns login off and add-and-allow on, and locks both, because
                    // anonymous participants are not identified.
                    radTextBoxAnon.Visible = true;
                    loadAction = ParticipantListType.Anonymous;
					radCheckBoxUseLogin.Checked = false;
					radCheckBoxUseLogin.Enabled = false;
				    radCheckBoxAddAndAllow.Checked = true;
					radCheckBoxAddAndAllow.Enabled = false;

					if (vpm != null)
					{
						// The session key menu is replaced by a single item labeled with the
						// button text. The key becomes active only when that item is clicked.
						string sessionKey = vpm.RegisterSessionKey(SessionKeyType.Anonymous, null, null, true,false);
						this.radDropDownButtonSessionKey.Items.Clear();
						RadMenuItem m = new RadMenuItem(((Control)button).Text, sessionKey);
						m.Click += new EventHandler(SessionKeyItem_Click);
						this.radDropDownButtonSessionKey.Items.Add(m);
					}
                }
                else if (button == radRadioButtonParticipantsSelfForming)
				{
                    // Self-forming mode forces login and add-and-allow on and locks both.
                    radTextBoxSelfForming.Visible = true;
                    loadAction = ParticipantListType.SelfPopulating;

                    radCheckBoxUseLogin.Checked = true;
                    radCheckBoxUseLogin.Enabled = false;
                    radCheckBoxAddAndAllow.Checked = true;
                    radCheckBoxAddAndAllow.Enabled = false;

					if (vpm != null)
					{
						// The self-forming key registration passes the stored AddParticipants
						// setting.
						string sessionKey = vpm.RegisterSessionKey(SessionKeyType.SelfForming, null, null, presentationSettings.SessionSettings.AddParticipants, false);
						this.radDropDownButtonSessionKey.Items.Clear();
						RadMenuItem m = new RadMenuItem(((Control)button).Text, sessionKey);
						m.Click += new EventHandler(SessionKeyItem_Click);
						this.radDropDownButtonSessionKey.Items.Add(m);
					}
				}
                else if (button == radRadioButtonParticipantsLorvatorConnect)
                {
					
                    // Connect mode registers a class key only when a group was already picked. A
                    // picked QPLFile gets no key here.
                    radComboBoxLorvatorConnect.Visible = true;
                    loadAction = ParticipantListType.External;
					QVRGroup group = this.radComboBoxLorvatorConnect.Tag as QVRGroup;
					if (group != null)
					{
                        radCheckBoxUseLogin.Enabled = true;

						string sessionKey = vpm.RegisterSessionKey(SessionKeyType.Class, group.ID, null, presentationSettings.SessionSettings.AddParticipants, false);
						this.radDropDownButtonSessionKey.Items.Clear();
						RadMenuItem m = new RadMenuItem(group.Name, sessionKey);
						m.Click += new EventHandler(SessionKeyItem_Click);
						this.radDropDownButtonSessionKey.Items.Add(m);
					}

                }
				// The auto-save file name contains the participant list name, so it is rebuilt
				// whenever the list type changes.
				if (this.radRadioButtonSaveAuto.ToggleState == ToggleState.On)
					UpdateAutoSaveLocation();
			}
		}

		/// <summary>
		/// Result saving choice set by the save radio buttons and the auto-save list. ApplySettings
		/// stores it, and the OK handler validates the matching path.
		/// </summary>
		private ResultsFileType saveAction;	

		private void radRadioButtonSaveNone_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
		{
            RadRadioButton button = sender as RadRadioButton;
            if (button != null && button.ToggleState == ToggleState.On)
            {
                // The None and Normal branches set saveAction directly. The auto branch leaves it
                // to the auto-save list handler.
                if (button == this.radRadioButtonSaveNone)
                {
						this.radTextBoxSavePath.Enabled = false;
						this.radButtonBrowseQRX.Enabled = false;
						this.radButtonBrowseAutoSaveFolder.Enabled = false;
						this.radComboBoxAutoSave.Enabled = false;
                        saveAction = ResultsFileType.None;
                }
                else if (button == this.radRadioButtonSaveQPL)
                {
						this.radTextBoxSavePath.Enabled = true;
						this.radButtonBrowseQRX.Enabled = true;
						this.radButtonBrowseAutoSaveFolder.Enabled = false;
						this.radComboBoxAutoSave.Enabled = false;
                        saveAction = ResultsFileType.Normal;
                }
                else if (button == this.radRadioButtonSaveAuto)
                {
						this.radTextBoxSavePath.Enabled = false;
						this.radButtonBrowseQRX.Enabled = false;
						this.radButtonBrowseAutoSaveFolder.Enabled = true;
						this.radComboBoxAutoSave.Enabled = true;
                        // Auto mode defers to the list handler, which chooses between folder,
                        // Manager and Markup.
                        radComboBoxAutoSave_SelectedIndexChanged(this,null);
                }
            }
		}

		private void radComboBoxAutoSave_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Compared by reference with the stored items. Anything other than the Folder or
			// Manager item, including no selection, counts as Markup.
			if (this.radComboBoxAutoSave.SelectedItem == AutoSaveFolder)
			{
				radButtonBrowseAutoSaveFolder.Enabled = true;
				saveAction = ResultsFileType.AutoName;
			}
			else if (this.radComboBoxAutoSave.SelectedItem == AutoSaveManager)
			{
				radButtonBrowseAutoSaveFolder.Enabled = false;
				saveAction = ResultsFileType.LorvatorManager;
				// The Manager option always saves into IO.IO.DefaultResultsFolder, so browsing is
				// disabled.
				SetAutoSaveLocation(IO.IO.DefaultResultsFolder);
			}
			else
			{
				radButtonBrowseAutoSaveFolder.Enabled = false;
                saveAction = ResultsFileType.MarkupFile;
            }
		}

		/// <summary>
		/// Keeps the current folder and generates a fresh file name in it. With no Tag set, the
		/// label is only made visible.
		/// </summary>
		private void UpdateAutoSaveLocation()
		{
			radLabelAutoSavePath.Visible = true;
			if (radLabelAutoSavePath.Tag != null)
			{
				string fullpath = radLabelAutoSavePath.Tag.ToString();
				string folderPath = Path.GetDirectoryName(fullpath);
				SetAutoSaveLocation(folderPath);
			}
		}

        private void SetAutoSaveLocation(string path)
        {
            // The file name is presentation name, list name, then month, two-digit day, two-digit
            // hour and minute. For example, "Quiz", "Anonymous" at 3 March 09:05 gives
            // "Quiz_Anonymous_303_0905.QRX", and 25 December 14:30 gives "..._1225_1430.QRX".
            path = Path.Combine(path, PresentationSettings.SessionSettings.PresentationName + "_" + Path.GetFileNameWithoutExtension(ParticipantListName) + "_" + System.DateTime.Now.Month.ToString() + System.DateTime.Now.Day.ToString("D2") + "_" + System.DateTime.Now.Hour.ToString("D2") + System.DateTime.Now.Minute.ToString("D2") + ".QRX");
            // The tooltip and Tag keep the full path, and the label shows a shortened form.
            toolTip1.SetToolTip(this.radLabelAutoSavePath, path);
            this.radLabelAutoSavePath.Tag = path;
            this.radLabelAutoSavePath.Text = CompactString(path, radLabelAutoSavePath.Width, radLabelAutoSavePath.Font, 
                                                    TextFormatFlags.PathEllipsis);
        }

        /// <summary>
        /// This function compacts the string for the specified
        /// width and based on the specified formatting.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="width"></param>
        /// <param name="font"></param>
        /// <param name="flags"></param>
        /// <returns></returns>
        private string CompactString(string value, int width, Font font, TextFormatFlags flags)
        {
            // ModifyString makes TextRenderer write the ellipsis form into the string it is given.
            // Measuring a copy leaves the caller's path unchanged while the copy receives the
            // shortened text.
            string result = String.Copy(value);

            TextRenderer.MeasureText(
                result,
                font,
                new Size(400, 0),
                flags | TextFormatFlags.ModifyString);
            return result;
        }

		#endregion

        /// <summary>
        /// Maps the selected entry text to a PresentationType. For example, "Game: Quandary" sets
        /// Game with gameName "Quandary", which enables the game settings button. The evidence
        /// browser entry keeps the current type, and unknown text becomes SelfPaced.
        /// </summary>
        private void radComboBoxPresentationType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both controls are re-enabled first, so a branch below can disable them again for the
            // new type.
            this.radCheckBoxWebQVREnabled.Enabled = true;
            this.radRadioButtonParticipantsSelfForming.Enabled = true;

            string selected = string.Empty;
            if (radComboBoxPresentationType.SelectedItem != null)
                selected = radComboBoxPresentationType.SelectedItem.Text;

            string gameName = null;

            if (selected == ReadCsv.SharedLocalizer[Strings.Options.OY_AUTO_DISP])
                PresentationSettings.SessionSettings.PresentationType = PresentationType.SelfPaced;
            else if (selected == ReadCsv.SharedLocalizer[Strings.Options.AutoPilot])
                PresentationSettings.SessionSettings.PresentationType = PresentationType.AutoPilot;
            else if (selected == ReadCsv.SharedLocalizer[Strings.Options.NormalPresentation])
            {
                // Normal presentations cannot use web virtual remotes, so the box is cleared and
                // locked.
                this.radCheckBoxWebQVREnabled.Checked = false;
                this.radCheckBoxWebQVREnabled.Enabled = false;
                PresentationSettings.SessionSettings.PresentationType = PresentationType.Normal;
            }
            else if (selected == ReadCsv.SharedLocalizer[Strings.Options.OY_EVIDENCE_BROWSER])
            {
                this.radCheckBoxWebQVREnabled.Checked = false;
                this.radCheckBoxWebQVREnabled.Enabled = false;
            }
            else if (selected.StartsWith(ReadCsv.SharedLocalizer[Strings.Options.Game] + ": "))
            {
                PresentationSettings.SessionSettings.PresentationType = PresentationType.Game;
                int prefixLength = (ReadCsv.SharedLocalizer[Strings.Options.Game] + ": ").Length;
                gameName = selected.Substring(prefixLength);
            }
            else
                PresentationSettings.SessionSettings.PresentationType = PresentationType.SelfPaced;

            presentationSettings.GameSettings.IsQuandaryGameOn = false;
            this.radButtonGameSettings.Enabled = false;

            if (PresentationSettings.SessionSettings.PresentationType == PresentationType.Game && gameName.ToLower() == "quandary")
            {
                presentationSettings.GameSettings.IsQuandaryGameOn = true;
                this.radButtonGameSettings.Enabled = true;
            }

            // The show-all-slides box is offered only for AutoPilot and only when the caller has
            // allowed it.
            this.radCheckBoxShowAllSlides.Visible = PresentationSettings.SessionSettings.PresentationType == PresentationType.AutoPilot && ShowAutoPilotAllSlidesCheckBox;
        }

        private void radCheckBoxWebQVREnabled_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            // Turning on authenticates if needed, creates a new virtual presentation manager,
            // connects it and lists the returned groups as online classes. Turning off only
            // disables the session key button.
            if (this.radCheckBoxWebQVREnabled.ToggleState == ToggleState.On)
            {
				this.radDropDownButtonSessionKey.Enabled = true;

                try
                {
                    // if the user is not authenticated yet, ask for the credentials.
                    if (!APOWSManager.IsAuthenticated)
                        Interact.WebServices.Helpers.ShowAuthenticationDialog(this, null, null);
                }
                catch (Exception)
                {
                    // On a communication failure the box is unchecked, which runs this handler
                    // again in the off state.
                    MessageBox.Show("There was a problem communicating with the QVR Server", "Lorvator");
                    radCheckBoxWebQVREnabled.Checked = false;

                    return;
                }

                this.vpm = new Lorvator.ActionPoint.VirtualRemote.VirtualPresentationManager();
                
				string uname = APOWSManager.OnlineUsername;
				string pword = APOWSManager.OnlinePassword;
				// Format "B" writes the district GUID in braces with hyphens for the Connect call.
				string did = APOWSManager.DistrictID.ToString("B");

				this.groups = this.vpm.Connect(uname, pword, did);

				FillQVRClasses();

                // Without online user information after connecting, the box is unchecked again.
                if (APOWSManager.OnlineUserInformation == null)
                {
                    radCheckBoxWebQVREnabled.Checked = false;
                }
            }
            else
            {
				this.radDropDownButtonSessionKey.Enabled = false;
            }
        }

		private void SessionKeyItem_Click(object sender, EventArgs e)
		{
			RadMenuItem item = sender as RadMenuItem;
			if (item != null)
			{
				// The key in the item's Tag becomes the chosen key, which sessionKey and
				// ApplySettings read.
				this.radDropDownButtonSessionKey.Tag = item.Tag;
				this.radDropDownButtonSessionKey.Text = item.Text;
			}
		}

		/// <summary>
		/// Adds the online classes to the class list menu, leaving out
		/// those that are already listed as local class lists.
		/// </summary>
		public void FillQVRClasses()
		{
            // Removes online entries from an earlier call, meaning separators and headers tagged
            // "OnlineTag" and items holding a Group, so repeated calls do not stack them.
            List<RadMenuItem> toRemove = new List<RadMenuItem>();
            foreach (RadItem rm in radContextMenuLorvatorConnect.Items)
            {
                RadMenuItem item = rm as RadMenuItem;
                if (item != null)
                {
                    if (item.Tag != null &&
                        (item.Tag.ToString() == "OnlineTag" ||
                        item.Tag is Lorvator.ActionPoint.QVRService.Group))
                        toRemove.Add(item);
                }
            }

            foreach (RadMenuItem item in toRemove)
                this.radContextMenuLorvatorConnect.Items.Remove(item);

            // leave out the online classes that are already in the local class list.
			List<QVRGroup> pupll = new List<QVRGroup>();

            if (this.groups != null && this.groups.Count > 0)
            {
				toRemove.Clear();
				foreach (QVRGroup item in this.groups)
				{
					// A group is matched to a local class through the LegacyID element in its
					// metadata. Groups without one are never matched and stay listed online.
					Guid ggg = Guid.Empty;
					if (item.Metadata != null)
					{
						var xElement = item.Metadata.Element("LegacyID");
						if (xElement != null) ggg = new Guid(xElement.Value);
					}

					// Scans the connect combo's items for QPLFile tags and marks the group when
					// either the file's OnlineClassID or its ID equals the LegacyID.
					foreach (RadListDataItem rm in radComboBoxLorvatorConnect.Items)
					{
						if (rm.Tag != null)
						{
							if (rm.Tag is QPLFile)
							{
								QPLFile qplf = rm.Tag as QPLFile;

								if (ggg != Guid.Empty)
								{
									if (qplf.OnlineClassID == ggg || qplf.ID == ggg)
									{
										pupll.Add(item);
									}
								}
							}
						}
					}
				}

				// Matched groups are removed from the shared groups list itself, not only from the
				// menu.
				foreach (QVRGroup item in pupll)
					this.groups.Remove(item);
            }

            if (groups != null && this.groups.Count > 0)
			{
				// The separator and header are tagged "OnlineTag" so the next call finds and
				// removes them.
				RadMenuSeparatorItem rmsi = new RadMenuSeparatorItem();
				this.radContextMenuLorvatorConnect.Items.Add(rmsi);
				rmsi.Tag = "OnlineTag";

                RadMenuHeaderItem rmt = new RadMenuHeaderItem("Online Classes");
				rmt.Tag = "OnlineTag";
				rmt.Font = new Font(rmt.Font, FontStyle.Bold);
				this.radContextMenuLorvatorConnect.Items.Add(rmt);

                foreach (QVRGroup item in groups)
				{
					RadMenuItem subMenu2 = new RadMenuItem(item.Name);
					subMenu2.Tag = item;
					subMenu2.Click += new EventHandler(ConnectClassMenuItem_Click);

					if (!this.radContextMenuLorvatorConnect.Items.Contains(subMenu2))
					{
						this.radContextMenuLorvatorConnect.Items.Add(subMenu2);
					}
				}
			}

            this.radComboBoxLorvatorConnect.Enabled = true;
        }

		public void GetLocalClassLists()
		{
			// Clears the whole menu, including online entries. FillQVRClasses has to run
			// afterwards for online groups to appear again.
			this.radContextMenuLorvatorConnect.Items.Clear();
			
			List<QPLFile> files = QPLFileManager.Instance.GetFiles();
			Guid? id = Guid.Empty;

			
			// When signed in, only files with no teacher ID or with the signed-in teacher's ID are
			// listed. Otherwise every existing file is listed.
			if (APOWSManager.IsAuthenticated)
				id = APOWSManager.OnlineUserInformation.AccountInformation.OnlineID;

			RadMenuHeaderItem subMenu2 = new RadMenuHeaderItem("Local Classes");
			subMenu2.Font = new Font(subMenu2.Font, FontStyle.Bold);
			this.radContextMenuLorvatorConnect.Items.Add(subMenu2);

			foreach (QPLFile file in files)
			{
				if (System.IO.File.Exists(file.FilePath) && (id == null || id == Guid.Empty || file.OnlineTeacherID == null || id == file.OnlineTeacherID))
				{
					// Each listed file is opened to read its class name. An empty name falls back
					// to the file name without extension.
					ParticipantList list = new ParticipantList(file.FilePath);

					string lname = list.ClassName;

					if (lname == string.Empty)
						lname = Path.GetFileNameWithoutExtension(file.FilePath);

					// The QPLFile is stored as the item's Tag, which ConnectClassMenuItem_Click
					// copies to the combo.
					RadMenuItem subMenu = new RadMenuItem(lname, file);
					subMenu.Click += new EventHandler(ConnectClassMenuItem_Click);

					if (!this.radContextMenuLorvatorConnect.Items.Contains(subMenu))
					{
						this.radContextMenuLorvatorConnect.Items.Add(subMenu);
					}
				}
			}
		}

		/// <summary>
		/// This method is called by a separate thread to get online-class lists
		/// </summary>
		public void APOFillOnlineClassLists()
		{
			// Meant to run on a worker thread. It signs in if needed, fetches online classes, and
			// updates the menu on the UI thread through Invoke.
			try
			{
                try
                {
					if (!APOWSManager.IsAuthenticated)
						Interact.WebServices.Helpers.ShowAuthenticationDialog(this, new Point(this.Location.X, this.Location.Y), null);

					if (APOWSManager.IsAuthenticated)
					{
                        List<QPLFile> onlineFiles = 
                            QPLFileManager.Instance.GetOnlineClasses(this, null);

						// Menu items belong to the UI thread, so the update is marshalled when
						// called from another thread.
						if (this.InvokeRequired)
							this.Invoke(new MethodInvoker(() => UpdateClassListUI(onlineFiles)));
						else
							UpdateClassListUI(onlineFiles);
					}
                }
                catch (System.Threading.ThreadAbortException)
                {
                }
			}
			finally
			{
				this.fillClassThread = null;
			}
		}

		private void UpdateClassListUI(List<QPLFile> onlineFiles)
		{
			// remove old online items, we don't allow to refresh.
			List<RadMenuItem> ptr = new List<RadMenuItem>();
			foreach (RadItem item in this.radContextMenuLorvatorConnect.Items)
			{
				RadMenuItem mpi = item as RadMenuItem;
				if (mpi != null)
				{
					// Online entries are those tagged "OnlineTag" and those holding a QPLFile
					// whose FilePath is null.
					if (mpi.Tag != null && (mpi.Tag.ToString() == "OnlineTag" || (mpi.Tag is QPLFile && ((QPLFile)mpi.Tag).FilePath == null)))
						ptr.Add(mpi);
				}
			}

			foreach (RadMenuItem item in ptr)
				this.radContextMenuLorvatorConnect.Items.Remove(item);

			if (onlineFiles.Count > 0)
			{
				RadMenuSeparatorItem rmsi = new RadMenuSeparatorItem();
				this.radContextMenuLorvatorConnect.Items.Add(rmsi);
				rmsi.Tag = "OnlineTag";

				RadMenuHeaderItem rmt = new RadMenuHeaderItem("Online Classes");
				rmt.Tag = "OnlineTag";
				this.radContextMenuLorvatorConnect.Items.Add(rmt);

				foreach (QPLFile file in onlineFiles)
				{
					RadMenuItem subMenu2 = new RadMenuItem(file.ClassName);
					// Clearing FilePath marks the file as online-only. Later calls remove it by
					// that mark, and the OK handler downloads its participants instead of opening
					// a file.
					file.FilePath = null;
					subMenu2.Tag = file;
					subMenu2.Click += new EventHandler(ConnectClassMenuItem_Click);

					if (!this.radContextMenuLorvatorConnect.Items.Contains(subMenu2))
					{
						this.radContextMenuLorvatorConnect.Items.Add(subMenu2);
					}
				}
			}

			this.radComboBoxLorvatorConnect.Enabled = true;
		}


		/// <summary>
		/// The combo shows the item's text and keeps its Tag, which is either a local QPLFile or an
		/// online QVRGroup. Only a group registers a class session key.
		/// </summary>
		private void ConnectClassMenuItem_Click(object sender, EventArgs e)
		{
			RadMenuItem item = sender as RadMenuItem;
			if (item != null)
			{
				QVRGroup group = item.Tag as QVRGroup;

				this.radComboBoxLorvatorConnect.Text = item.Text;
				this.radComboBoxLorvatorConnect.Tag = item.Tag;

				if (group != null)
				{
					string sessionKey = vpm.RegisterSessionKey(SessionKeyType.Class, group.ID, null, presentationSettings.SessionSettings.AddParticipants, false);
                    this.radDropDownButtonSessionKey.Items.Clear();
					// The key item shows the group name and key separated by a colon, and keeps
					// the key itself in its Tag.
					RadMenuItem m = new RadMenuItem(group.Name + ":  " + sessionKey, sessionKey);
					m.Click += new EventHandler(SessionKeyItem_Click);
					this.radDropDownButtonSessionKey.Items.Add(m);
				}
			}
		}

		/// <summary>
		/// Builds a participant list for an online class, with the signed-in teacher as owner and
		/// members numbered from 1. Returns null if any step throws.
		/// </summary>
		public ParticipantList CreateParticipantListOnline(Guid onlineID, string name)
		{
			int index = 1;
			ParticipantList list = new ParticipantList();
			try
			{
				list.OnlineClassID = onlineID.ToString();
				list.TeacherID = APOWSManager.OnlineUserInformation.AccountInformation.OnlineID.Value.ToString();
				list.TeacherName = string.Format("{0} {1}", APOWSManager.OnlineUserInformation.AccountInformation.FirstName, APOWSManager.OnlineUserInformation.AccountInformation.LastName);
				list.ClassName = name; //online is the origin anyway, no folder path exists for sure.

				List<Interact.WebServices.APOWS.Participant> parts = QPLFileManager.Instance.GetParticipantsForOnlineClass(onlineID);

				foreach (Interact.WebServices.APOWS.Participant p in parts)
				{
					// Participants from the online class are numbered from 1 in the order
					// returned. Any failure would leave a partly filled list, so null is returned.
					Lorvator.Data.Participant part = list.CreateParticipant(Convert.ToInt32(p.ParticipantID), index++, p.FirstName, p.LastName);
					part.OnlineID = p.SystemID;
				}
			}
			catch (Exception)
			{
				return null;
			}

			return list;
		}

		private void tabItem4_ContentPanel_Paint(object sender, PaintEventArgs e)
		{

		}

		private void radGroupBoxTeams_Click(object sender, EventArgs e)
		{

		}

        /// <summary>
        /// Runs the checks in order. Any failure shows a message and returns with the dialog still
        /// open. When all pass, it builds an external list if needed, calls ApplySettings and
        /// closes with OK.
        /// </summary>
        private void radButtonOK_Click(object sender, EventArgs e)
        {

            // An enabled game settings button means the quandary game is chosen. Its topics are
            // saved into the manager before ApplySettings runs.
            if (radButtonGameSettings.Enabled)
            {
                SaveQuandaryValues();
				presentationSettings.GameSettings.QuandaryTopicsManager = this.quandaryTopicsManager;
                quandaryTopicsChanged = true;
            }

			// An auto-save path still containing "browse" reruns the list handler, which replaces
			// the path when Manager is chosen. The check below then rejects it if it is still
			// unresolved.
			if ((radLabelAutoSavePath.Tag != null) && radLabelAutoSavePath.Tag.ToString().ToLower().Contains("browse"))
				radComboBoxAutoSave_SelectedIndexChanged(this, null);

			// Connect mode needs a chosen class in the combo's Tag.
			if (radRadioButtonParticipantsLorvatorConnect.ToggleState == ToggleState.On && radComboBoxLorvatorConnect.Tag == null)
			{
				MessageBox.Show(ReadCsv.SharedLocalizer[Strings.Error.FileNotFoundErrorMessage], ReadCsv.SharedLocalizer[Strings.Error.ER_APO_TITLE]);
				return;
			}

			if (this.radRadioButtonSaveAuto.ToggleState == ToggleState.On &&
				radLabelAutoSavePath.Tag != null && radLabelAutoSavePath.Tag.ToString().ToLower().Contains("browse"))
			{
				MessageBox.Show(ReadCsv.SharedLocalizer[Strings.Request.ValidSaveLocation], ReadCsv.SharedLocalizer[Strings.Error.ER_APO_TITLE]);
				return;
			}
			else if (this.radGridViewHosts.RowCount == 0 && !Settings.NoRemotes && !this.radCheckBoxWebQVREnabled.Checked)
			{
				MessageBox.Show(ReadCsv.SharedLocalizer[Strings.Error.NoHostFound], ReadCsv.SharedLocalizer[Strings.Error.ER_APO_TITLE]);
				return;
			}

			// ApplySettings copies the class size from the self-forming box or else the anonymous
			// box, so that text must be a number.
			int size;
			if (!int.TryParse(loadAction == ParticipantListType.SelfPopulating ? radTextBoxSelfForming.Text : radTextBoxAnon.Text, out size))
			{
				MessageBox.Show(ReadCsv.SharedLocalizer[Strings.Error.Invalid], ReadCsv.SharedLocalizer[Strings.Error.ER_APO_TITLE]);
				return;
			}

			if (this.radRadioButtonParticipantsAnonymous.ToggleState == ToggleState.On)
			{
				// Anonymous sessions are limited to 16000 participants. The value checked is the
				// class size typed in the box, which ApplySettings saves.
				if (size > 16000)
				{
					MessageBox.Show(ReadCsv.SharedLocalizer[Strings.Request.RQ_ANONYMOUS_16K_ACCUMULATOR_WARNING], ReadCsv.SharedLocalizer[Strings.Error.ER_APO_TITLE]);
					return;
				}
			}
			
			// A participant list path may stay empty only when unknown participants may be added.
			// A path that is given must exist.
			if ( this.radRadioButtonParticipantsBrowse.ToggleState == ToggleState.On && this.radTextBoxQPLPath.Text.Length == 0 && !this.radCheckBoxAddAndAllow.Checked)
			{
				MessageBox.Show(ReadCsv.SharedLocalizer[Strings.Request.ParticipantList], ReadCsv.SharedLocalizer[Strings.Error.ER_APO_TITLE]);
				return;
			}
			
			else if(this.radRadioButtonParticipantsBrowse.ToggleState == ToggleState.On && this.radTextBoxQPLPath.Text.Length > 0 && !System.IO.File.Exists(this.radTextBoxQPLPath.Text))
			{
				MessageBox.Show(ReadCsv.SharedLocalizer[Strings.Error.FileNotFoundErrorMessage], ReadCsv.SharedLocalizer[Strings.Error.ER_APO_TITLE]);
                return;
			}

			// Normal results need an existing folder for the typed file. A path that
			// Path.GetDirectoryName cannot parse ends in the catch with the same message.
			if(this.saveAction != ResultsFileType.None)
			{
				if (this.saveAction == ResultsFileType.Normal)
				{
					string dir = this.radTextBoxSavePath.Text;
					try
					{
						string dirFullPath = Path.GetDirectoryName(dir);
						if(!Directory.Exists(dirFullPath))
						{
							MessageBox.Show(ReadCsv.SharedLocalizer[Strings.Request.ValidSaveLocation], ReadCsv.SharedLocalizer[Strings.Error.ER_APO_TITLE]);
							return;
						}
					}
					catch(Exception)
					{
						MessageBox.Show(ReadCsv.SharedLocalizer[Strings.Request.ValidSaveLocation], ReadCsv.SharedLocalizer[Strings.Error.ER_APO_TITLE]);
						return;
					}
				}
				
				// Normal and Markup take the text box path, and the auto modes take the generated
				// path in the label's Tag.
				string lrn = this.radTextBoxSavePath.Text;

				if (this.saveAction == ResultsFileType.AutoName || this.saveAction == ResultsFileType.LorvatorManager)
				{
					if (this.radLabelAutoSavePath.Tag == null)
					{
						MessageBox.Show(ReadCsv.SharedLocalizer[Strings.Request.ValidSaveLocation], ReadCsv.SharedLocalizer[Strings.Error.ER_APO_TITLE]);
						return;
					}
					
					lrn = this.radLabelAutoSavePath.Tag.ToString();
				}
				
				string directory = string.Empty;
				try
				{
					directory = Path.GetDirectoryName(lrn);
				}
				catch(Exception)
				{
					MessageBox.Show(ReadCsv.SharedLocalizer[Strings.Error.InvalidPath], ReadCsv.SharedLocalizer[Strings.Error.ER_APO_TITLE]);
					return;
				}

				// Markup results skip the folder and overwrite checks. The other types need an
				// existing folder.
				if (this.saveAction != ResultsFileType.MarkupFile && !Directory.Exists(directory))
				{
					MessageBox.Show(ReadCsv.SharedLocalizer[Strings.Error.InvalidPath], ReadCsv.SharedLocalizer[Strings.Error.ER_APO_TITLE]);
					return;
				}
				
				if (this.saveAction != ResultsFileType.MarkupFile && File.Exists(lrn))
				{
					// An existing results file is overwritten only after the user confirms. Cancel
					// keeps the dialog open.
					if(DialogResult.Cancel == MessageBox.Show(ReadCsv.SharedLocalizer[Strings.Warning.OverwriteResult], ReadCsv.SharedLocalizer[Strings.Warning.Warning], MessageBoxButtons.OKCancel, MessageBoxIcon.Warning)) 
						return;
				}
			}

            // For connect classes the participant list is built here, before ApplySettings saves
            // the settings.
            if (this.loadAction == ParticipantListType.External)
            {
				QVRGroup group = this.radComboBoxLorvatorConnect.Tag as QVRGroup;
				if (group != null)
				{
					// Group members are numbered from 1 in member order, and their assigned IDs
					// are parsed as integers. A member with an account ID also gets it as the
					// OnlineID property.
					int index = 1;
					presentationSettings.SessionSettings.ParticipantList = new Lorvator.Data.ParticipantList();
					presentationSettings.SessionSettings.ParticipantList.ClassName = group.Name;
					presentationSettings.SessionSettings.ParticipantList.ClassID = group.ID.ToString();


					foreach (var acc in group.Members)
					{
						var part = presentationSettings.SessionSettings.ParticipantList.CreateParticipant(int.Parse(acc.AssignedID), index++, acc.FirstName, acc.LastName);
						if (acc.ID != null)
							part.SetProperty("OnlineID", acc.ID.Value.ToString());
					}
				}
				QPLFile qplFile = this.radComboBoxLorvatorConnect.Tag as QPLFile;
				if (qplFile != null)
				{
                    // Classes linked to an online class do not allow adding participants. The box
                    // is cleared here, before ApplySettings reads it.
                    if (qplFile.OnlineClassID != null)
                        radCheckBoxAddAndAllow.Checked = false;

					// A local file is loaded from disk. An online-only class, marked by a null
					// FilePath, is downloaded.
					if (qplFile.FilePath != null)
					{
						presentationSettings.SessionSettings.ParticipantList = new Lorvator.Data.ParticipantList(qplFile.FilePath);
					}

					else
					{
						// the class only exists online, so it has to be downloaded.
						if (qplFile.OnlineClassID != null)
						{
							ParticipantList online = CreateParticipantListOnline(qplFile.OnlineClassID.Value, qplFile.ClassName);
							// A failed download is reported, and the dialog stays open.
							if (online == null)
							{
								MessageBox.Show(ReadCsv.SharedLocalizer[Strings.Error.ParticipantFile], ReadCsv.SharedLocalizer[Strings.Error.ER_APO_TITLE]);
								return;
							}
							presentationSettings.SessionSettings.ParticipantList = online;
							presentationSettings.SessionSettings.ParticipantList.ClassID = qplFile.OnlineClassID.Value.ToString();
						}
					}

					// Classes flagged as online-enabled get AutoUpload set on their participant
					// list.
					if (qplFile.OnlineEnabled == true)
					{
						presentationSettings.SessionSettings.ParticipantList.AutoUpload = true;
					}
				}
            }

			// Runs last, so the participant list and add-and-allow changes made above are included
			// in the save.
			ApplySettings();

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void radButtonCancel_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult on a form shown with ShowDialog closes it, and nothing is
			// applied.
			this.DialogResult = DialogResult.Cancel;
		}

		private void radTextBoxTimer_Validating(object sender, CancelEventArgs e)
		{
			int value;
			// Timer text that is not an integer is replaced by "10", so ApplySettings' conversion
			// succeeds. For example, "abc" becomes "10".
			if (!int.TryParse(this.radTextBoxTimer.Text, out value))
			{
				this.radTextBoxTimer.Text = "10";
			}
		}

		private void radRadioButtonTimerGlobal_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
		{
            // Seconds can be typed only while the global timer is selected.
            this.radTextBoxTimer.Enabled = this.radRadioButtonTimerGlobal.ToggleState == ToggleState.On;
		}

		private void radCheckBoxDenyLoginTimeout_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
		{
			this.radTextBoxLoginTimeout.Enabled = this.radCheckBoxDenyLoginTimeout.Checked;
		}

		/// <summary>
		/// Builds the presentation type list from the incoming type and always selects the first
		/// entry. For OnlyNormal and the evidence browser it offers a single entry and rewrites the
		/// type, to Normal and AUTO_SLIDE respectively.
		/// </summary>
		private void FillPresentationTypes()
		{
			radComboBoxPresentationType.Items.Clear();

            if (PresentationSettings.SessionSettings.PresentationType == PresentationType.OnlyNormal)
            {
                radComboBoxPresentationType.Items.Add(new RadListDataItem(ReadCsv.SharedLocalizer.GetStringID((int)Strings.Options.NormalPresentation)));
                this.radCheckBoxWebQVREnabled.Checked = false;
                this.radCheckBoxWebQVREnabled.Enabled = false;
                this.radCheckBoxShowAnswerInChart.Checked = false;
                PresentationSettings.SessionSettings.PresentationType = PresentationType.Normal;
                this.radPageViewPage3.Enabled = false;
            }
            else if (PresentationSettings.SessionSettings.PresentationType == PresentationType.EVIDENCE_BROWSER)
            {
                radComboBoxPresentationType.Items.Add(new RadListDataItem(ReadCsv.SharedLocalizer.GetStringID((int)Strings.Options.OY_EVIDENCE_BROWSER)));
                this.radCheckBoxWebQVREnabled.Checked = false;
                this.radCheckBoxWebQVREnabled.Enabled = false;
                this.radCheckBoxShowAnswerInChart.Checked = false;
                PresentationSettings.SessionSettings.PresentationType = PresentationType.AUTO_SLIDE;
                this.radPageViewPage3.Enabled = false;
            }
            else
            {
                // Self-paced always comes first, so it is the entry selected for every type not
                // handled by the two branches above.
                radComboBoxPresentationType.Items.Add(new RadListDataItem(ReadCsv.SharedLocalizer.GetStringID((int)Strings.Options.OY_AUTO_DISP)));

                // QUANDARY_GAME_PRO and QUANDARY get only the self-paced entry.
                if ((PresentationSettings.SessionSettings.PresentationType != PresentationType.QUANDARY_GAME_PRO) &&
                    (PresentationSettings.SessionSettings.PresentationType != PresentationType.QUANDARY))
                {
                    // AutoPilot is left out for INFUSE_GAME and QUANDARY_GAME.
                    if ((PresentationSettings.SessionSettings.PresentationType != PresentationType.INFUSE_GAME) &&
                        (PresentationSettings.SessionSettings.PresentationType != PresentationType.QUANDARY_GAME)
                        )
                            radComboBoxPresentationType.Items.Add(new RadListDataItem(ReadCsv.SharedLocalizer.GetStringID((int)Strings.Options.AutoPilot)));

                    // Normal is left out for SELF_PACED, LIVE_QUIZ and QUANDARY_GAME.
                    if ((PresentationSettings.SessionSettings.PresentationType != PresentationType.SELF_PACED) && 
                        (PresentationSettings.SessionSettings.PresentationType != PresentationType.LIVE_QUIZ) &&
                        (PresentationSettings.SessionSettings.PresentationType != PresentationType.QUANDARY_GAME)
                        )
                    {
                        radComboBoxPresentationType.Items.Add(new RadListDataItem(ReadCsv.SharedLocalizer.GetStringID((int)Strings.Options.NormalPresentation)));
                    }

				    // Games are listed unless the type is QUANDARY_SELF_PACED or LIVE_QUIZ. Each
				    // game is found under the "games" folder next to the assembly and shown with
				    // the localized "Game: " prefix, which the type handler and ApplySettings
				    // strip again.
				    if (PresentationSettings.SessionSettings.PresentationType != PresentationType.QUANDARY_SELF_PACED && 
					     PresentationSettings.SessionSettings.PresentationType != PresentationType.LIVE_QUIZ)
				    {
					    // we need information about the installed games.
					    string startupPath = Path.Combine(ActionPoint.AssemblyDirectory, "games");
					    Lorvator.Flash.ExternalInterface.FlashGames games = new Lorvator.Flash.ExternalInterface.FlashGames();

					    ArrayList gamelist = games.GetGames(startupPath);

                        if (gamelist != null)
                        {
                            for (int i = 0; i < gamelist.Count; i++)
                            {
                                // A QUANDARY_GAME presentation hides the game named "Quandary".
                                if ((PresentationSettings.SessionSettings.PresentationType == PresentationType.QUANDARY_GAME) &&
                                    (gamelist[i].ToString() == "Quandary"))
                                {
                                    continue;
                                }

                                radComboBoxPresentationType.Items.Add(new Telerik.WinControls.UI.RadListDataItem(ReadCsv.SharedLocalizer.GetStringID((int)Strings.Options.Game) + ": " + gamelist[i].ToString()));
                            }
                        }
				    }
                }
			}

			// QUANDARY presentations clear the allow-previous-slide box.
			if (PresentationSettings.SessionSettings.PresentationType == PresentationType.QUANDARY)
			{
				radCheckBoxAllowPreviousSlide.Checked = false;
			}

			radComboBoxPresentationType.SelectedIndex = 0;
		}

		private void FillGraphData()
		{
			// Each carousel image is tagged with a ChartInfo of picture ID, picture file, layout
			// ID and HTML layout file. InitializeSettings selects by the picture ID, and
			// ApplySettings copies all four fields into ChartSettings.
			this.radImageButtonElement1.Tag = new ChartInfo("img1","images\\01.jpg",0,"lorvator.flash.graph.a1.html");
			this.radImageButtonElement2.Tag = new ChartInfo("img2","images\\02.jpg",0,"lorvator.flash.graph.c1.html");
			this.radImageButtonElement3.Tag = new ChartInfo("img3","images\\03.jpg",1,"lorvator.flash.graph.a1.html");
			this.radImageButtonElement4.Tag = new ChartInfo("img4","images\\04.jpg",0,"lorvator.flash.graph.p1.html");
			this.radImageButtonElement5.Tag = new ChartInfo("img5","images\\05.jpg",0,"lorvator.flash.graph.b1.html");
			this.radImageButtonElement6.Tag = new ChartInfo("img6","images\\06.jpg",4,"lorvator.flash.graph.a1.html");
			this.radImageButtonElement7.Tag = new ChartInfo("img7","images\\07.jpg",0,"lorvator.flash.graph.p2.html");
			this.radImageButtonElement8.Tag = new ChartInfo("img8","images\\08.jpg",3,"lorvator.flash.graph.a1.html");
			this.radImageButtonElement9.Tag = new ChartInfo("img9","images\\09.jpg",0,"lorvator.flash.graph.p3.html");
			this.radImageButtonElement10.Tag = new ChartInfo("img10","images\\10.jpg",2,"lorvator.flash.graph.a1.html");
			this.radImageButtonElement11.Tag = new ChartInfo("img11","images\\11.jpg",0,"lorvator.flash.graph.p4.html");
			this.radImageButtonElement12.Tag = new ChartInfo("img12","images\\12.jpg",0,"lorvator.flash.graph.e1.html");

			this.radImageButtonElement13.Tag = new ChartInfo("img13","images\\13.jpg",0,"lorvator.flash.graph.h1.html");
			this.radImageButtonElement14.Tag = new ChartInfo("img14","images\\14.jpg",0,"lorvator.flash.graph.l1.html");
			this.radImageButtonElement15.Tag = new ChartInfo("img15","images\\15.jpg",0,"lorvator.flash.graph.d1.html");
			this.radImageButtonElement16.Tag = new ChartInfo("img16","images\\16.jpg",0,"lorvator.flash.graph.i1.html");
			this.radImageButtonElement17.Tag = new ChartInfo("img17","images\\17.jpg",0,"lorvator.flash.graph.m1.html");
			this.radImageButtonElement18.Tag = new ChartInfo("img18","images\\18.jpg",0,"lorvator.flash.graph.f1.html");
			this.radImageButtonElement19.Tag = new ChartInfo("img19","images\\19.jpg",0,"lorvator.flash.graph.j1.html");
			this.radImageButtonElement20.Tag = new ChartInfo("img20","images\\20.jpg",0,"lorvator.flash.graph.n1.html");
			this.radImageButtonElement21.Tag = new ChartInfo("img21","images\\21.jpg",0,"lorvator.flash.graph.g1.html");
			this.radImageButtonElement22.Tag = new ChartInfo("img22","images\\22.jpg",0,"lorvator.flash.graph.k1.html");
			this.radImageButtonElement23.Tag = new ChartInfo("img23","images\\23.jpg",0,"lorvator.flash.graph.o1.html");
		    
        }

		private void radCheckBoxUseLogin_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
		{
			// Chained assignment: the timeout box, its label, the timeout box's check box,
			// add-and-allow and show-login-screen are enabled only while login is on.
			this.radTextBoxLoginTimeout.Enabled = this.radLabelDenyTimeMinutes.Enabled =
				this.radCheckBoxDenyLoginTimeout.Enabled = this.radCheckBoxAddAndAllow.Enabled =
				this.radCheckBoxShowLoginScreen.Enabled = this.radCheckBoxUseLogin.ToggleState == ToggleState.On;
			// Turning login off also clears the login screen and timeout options, so they are not
			// saved as on.
			if (radCheckBoxUseLogin.ToggleState == ToggleState.Off)
			{
				this.radCheckBoxShowLoginScreen.Checked = false;
				this.radCheckBoxDenyLoginTimeout.Checked = false;
			}

            // Self-paced presentations never show the login screen.
            if (presentationSettings.IsSelfPaced())
            {
                this.radCheckBoxShowLoginScreen.Checked = false;
                this.radCheckBoxShowLoginScreen.Enabled = false;
            }

			// With a chosen class, an online class locks add-and-allow off. A QPLFile decides
			// through OnlineEnabled, and any other Tag through the current list's OnlineClassID.
			if (this.radComboBoxLorvatorConnect.Tag != null)
			{
				bool isOnline = false;

				Lorvator.Global.QPLFile item = this.radComboBoxLorvatorConnect.Tag as Lorvator.Global.QPLFile;
				Lorvator.Data.ParticipantList list = this.presentationSettings.SessionSettings.ParticipantList;

				if (item != null)
					isOnline = item.OnlineEnabled;
				else if (list != null)
					isOnline = list.OnlineClassID != null ? true : false;

				if (isOnline)
				{
					this.radCheckBoxAddAndAllow.Checked = false;
					this.radCheckBoxAddAndAllow.Enabled = false;
            	}
                else
                    this.radCheckBoxAddAndAllow.Enabled = true;
			}
		}

		private void radCheckBoxShowAnswerInChart_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
		{
			// Expects the chart's first series to be a bar series.
			Telerik.WinControls.UI.BarSeries series = (Telerik.WinControls.UI.BarSeries)radChartView1.Series[0];

			if (this.radCheckBoxShowAnswerInChart.Checked)
			{
				radChartView1.ChartElement.DrawFill = true;
                radChartView1.ChartElement.BackColor = System.Drawing.Color.Red;
                radChartView1.ChartElement.BackColor2 = System.Drawing.Color.DarkRed;

                // The palette is built from three colors and the bar series' point count.
                radChartView1.Area.View.Palette = new CorrectAnswerPalette(Color.CornflowerBlue, Color.Black, Color.Green, series.DataPoints.Count, 2);
			}
			else
			{
				radChartView1.ChartElement.DrawFill = true;
				radChartView1.ChartElement.BackColor = System.Drawing.Color.LightBlue;
				radChartView1.ChartElement.BackColor2 = System.Drawing.Color.CornflowerBlue;
			}
			radChartView1.Refresh();
		}

		private void radCheckBoxChartBackground_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
		{
			// The background path box and its browse button follow the check box.
			bool enabled = this.radCheckBoxChartBackground.ToggleState == ToggleState.On;
			this.radTextBoxChartBackground.Enabled = enabled;
			this.radButtonChartBackground.Enabled = enabled;

			// Whatever the check state, the grid is drawn with half-transparent fills (alpha 128),
			// so a background image shows through.
			CartesianArea area = this.radChartView1.GetArea<CartesianArea>();
			area.ShowGrid = true;
			CartesianGrid grid = area.GetGrid<CartesianGrid>();
			grid.DrawHorizontalFills = true;
			grid.DrawVerticalFills = true;
			grid.DrawHorizontalStripes = false;
			grid.DrawVerticalStripes = false;
			area.Grid.BackColor = Color.FromArgb(128, Color.LightBlue);
			area.Grid.BackColor2 = Color.FromArgb(128, Color.WhiteSmoke);
			area.Grid.AlternatingBackColor = Color.FromArgb(128, Color.LightBlue);
			area.Grid.AlternatingBackColor2 = Color.FromArgb(128, Color.WhiteSmoke);

			radChartView1.Refresh();
		}

		private void radButtonChartBackground_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = "*.JPG;*.PNG" + "|*.JPG;*.PNG||";
				dialog.CheckFileExists = true;				
				if (DialogResult.OK == dialog.ShowDialog())
				{
					radTextBoxChartBackground.Text = dialog.FileName;
					// The chosen file is shown right away as the chart background. Only its path
					// is saved, and Load reloads it from that path.
					radChartView1.ChartElement.BackgroundImage = (Bitmap)Bitmap.FromFile(dialog.FileName).Clone();
					radChartView1.Refresh();
				}
			}
		}

        private void LoadQuandaryValues()
        {
            // Takes the manager from GameSettings, replacing the one the constructor created.
            quandaryTopicsManager = presentationSettings.GameSettings.QuandaryTopicsManager;

            if (quandaryTopicsManager.QuandaryTopicsStore != null)
            {
                radGridViewGameQuandaryTopics.Rows.Clear();

                // One row per stored topic, then blank rows up to five in total. Stores with more
                // than five topics get more rows.
                for (int i = 0; i < quandaryTopicsManager.QuandaryTopicsStore.quandaryTopicsList.Count; i++)
                {
                    GridViewRowInfo row = radGridViewGameQuandaryTopics.Rows.AddNew();
                    row.Cells[0].Value = quandaryTopicsManager.QuandaryTopicsStore.quandaryTopicsList[i].Description;
                    row.Cells[1].Value = quandaryTopicsManager.QuandaryTopicsStore.quandaryTopicsList[i].Question;
                }

                for (int i = quandaryTopicsManager.QuandaryTopicsStore.quandaryTopicsList.Count; i < 5; i++)
                {
                    GridViewRowInfo row = radGridViewGameQuandaryTopics.Rows.AddNew();
                }

                radGridViewGameQuandaryTopics.CurrentRow = radGridViewGameQuandaryTopics.Rows[0];
                radGridViewGameQuandaryTopics.TableElement.ScrollToRow(0);
            }

            if (quandaryTopicsManager.GameOptions != null)
            {
                // Scoring option 2 means first correct wins, and any other value selects
                // percentage-based points, as SaveQuandaryValues writes them.
                if (quandaryTopicsManager.GameOptions.ScoringOption == 2)
                    radRadioButtonFirstCorrectWins.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
                else
                    radRadioButtonPointsBasedOnPercentage.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;

                // Team counts outside 2 to 8 are reset to 8 in the manager itself. For example, 0
                // becomes 8 and 5 stays 5.
                if (quandaryTopicsManager.GameOptions.NumTeams < 2 || quandaryTopicsManager.GameOptions.NumTeams > 8)
                    quandaryTopicsManager.GameOptions.NumTeams = 8;

                radSpinEditorNumTeams.Value = Convert.ToDecimal(quandaryTopicsManager.GameOptions.NumTeams);
                radCheckBoxUseQPLTeams.Checked = quandaryTopicsManager.GameOptions.UseTeamsFromParticipantList;
            }
        }
        
        private void SaveQuandaryValues()
        {
            // Replaces the topic store with a new one built only from the grid's current rows.
            this.quandaryTopicsManager.QuandaryTopicsStore = null;
            this.quandaryTopicsManager.QuandaryTopicsStore = new QuandaryTopicsStore();
            
            this.quandaryTopicsManager.QuandaryTopicsStore.quandaryTopicsList = new List<QuandaryTopics>();
            
            int number = 1;
            foreach (GridViewDataRowInfo row in radGridViewGameQuandaryTopics.Rows)
            {
                QuandaryTopics topics = new QuandaryTopics();
                // Numbers count every grid row, including skipped ones. For example, a blank
                // second row gives topics numbered 1 and 3.
                topics.Number = number++;
                if (row.Cells[0].Value != null && row.Cells[1].Value != null)
                {
                    topics.Description = row.Cells[0].Value.ToString();
                    topics.Question = row.Cells[1].Value.ToString();
                    
                    this.quandaryTopicsManager.QuandaryTopicsStore.quandaryTopicsList.Add(topics);
                }
            }
            
            if (this.quandaryTopicsManager.GameOptions == null)
                this.quandaryTopicsManager.GameOptions = new GameOptions();
            
            // Fixed game options are written on every save. Only the scoring choice, team count
            // and use-QPL-teams flag come from the form.
            this.quandaryTopicsManager.GameOptions.SkipWelcome = false;
            this.quandaryTopicsManager.GameOptions.SkipWelcomeMovie = true;
            this.quandaryTopicsManager.GameOptions.SkipOptionScreen = true;
            if (radRadioButtonFirstCorrectWins.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On)
                this.quandaryTopicsManager.GameOptions.ScoringOption = 2;
            else
                this.quandaryTopicsManager.GameOptions.ScoringOption = 1;
            this.quandaryTopicsManager.GameOptions.LoopGame = false;
            this.quandaryTopicsManager.GameOptions.QuestionsPerGame = 25;
            this.quandaryTopicsManager.GameOptions.TimeBetweenGames = 5;
            this.quandaryTopicsManager.GameOptions.GameMode = 3;
            this.quandaryTopicsManager.GameOptions.NumTeams = (int)radSpinEditorNumTeams.Value;
            this.quandaryTopicsManager.GameOptions.UseTeamsFromParticipantList = radCheckBoxUseQPLTeams.Checked;
        }

        /// <summary>
        /// Cleans a slide range so it contains only digits with either one '-' or commas. For
        /// example, "a1-5-" becomes "1-5", "1,,3" becomes "1,3", and "1-5,7" becomes "15,7".
        /// </summary>
        private string RemoveInvalidQuestionListCharacters(string text)
        {
            // trim the string of whitespace, if there are only spaces, the returned string is empty.
            text = text.Trim();

            // an empty '-' or ',' is unnecessary, so remove them
            char[] trimChars = new char[] { '-', ',' };
            text = text.Trim(trimChars);

            // The loop runs from the end of the text. After a '-', any earlier '-' or ',' is
            // dropped. After a ',', any earlier '-' is dropped.
            StringBuilder sb = new StringBuilder(text);

            int index;
            bool rangeFlag = false;
            bool optionFlag = false;

            // loop through the specified string, starting at the end and decrementing
            // the value we remove invalid or unnecessary characters from the end of 
            // the string to the beginning
            for (index = sb.Length - 1; index >= 0; index--)
            {
                char c = sb[index];

                // if the character is outside of the range (0-9), (-), (,), then
                // remove it from the string, its not valid
                if ((c < '0' || c > '9') && (c != '-') && (c != ','))
                {
                    sb.Remove(index, 1);
                    continue;
                }

                // if a - was found and we already have another -, then remove the second as unecessary
                // if a - was found, lets set the flag in case we see more
                if (c == '-')
                {
                    if (rangeFlag | optionFlag)
                    {
                        sb.Remove(index, 1);
                        continue;
                    }

                    rangeFlag = true;
                }

                // a , has been found, set the flag.
                if (c == ',')
                {
                    if (rangeFlag)
                    {
                        sb.Remove(index, 1);
                        continue;
                    }

                    optionFlag = true;
                }
            }

            // set the string to what is has changed to
            sb = new StringBuilder(sb.ToString().Trim(trimChars));

            // remove consecutive , that may be inline
            while (sb.ToString().Contains(",,"))
                sb.Replace(",,", ",");

            return sb.ToString();
        }

        /// <summary>
        /// Cleans the slide range column only while it is being edited, using the local cleaner and
        /// then QuandaryTopicsStore.CleanQuestionListString. It writes the result back only when
        /// the text changed.
        /// </summary>
        private void radGridViewGameQuandaryTopics_CellValidating(object sender, CellValidatingEventArgs e)
        {
            if (e == null || e.Value == null)
                return;

            if ((this.radGridViewGameQuandaryTopics.CurrentCell != null) &&
                (this.radGridViewGameQuandaryTopics.CurrentCell.ColumnIndex == 1) &&
                (this.radGridViewGameQuandaryTopics.IsInEditMode == true))
            {
                string str = RemoveInvalidQuestionListCharacters(e.Value.ToString());
                str = QuandaryTopicsStore.CleanQuestionListString(str);

                if ((string)e.Value != str)
                {
                    this.radGridViewGameQuandaryTopics.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = str;
                }
            }
        }


        /// <summary>
        /// Filters keys typed in the slide range column. It accepts digits and backspace, a '-'
        /// only when no '-' or ',' is present yet, and a ',' only after some text and when no '-'
        /// is present.
        /// </summary>
        private void radGridViewGameQuandaryTopics_KeyPress(object sender, KeyPressEventArgs e)
        {
            // check for valid keys in the Questions column
            if ((radGridViewGameQuandaryTopics.CurrentCell.ColumnIndex == 1) && (radGridViewGameQuandaryTopics.IsInEditMode == true))
            {
                string str = radGridViewGameQuandaryTopics.CurrentCell.Text.Trim();

                // check to be sure the character typed is valid, (0-9), (-), (,)
                // if its a - or , only allow one of that char otherwise ignore the key pressed
                // if the key pressed isn't valid, ignore it.
                if ((e.KeyChar < '0' || e.KeyChar > '9') && (e.KeyChar != '-') && (e.KeyChar != ',') && (e.KeyChar != (char)Keys.Back))
                    e.Handled = true;
                else if (e.KeyChar == '-' && (str.Contains("-") || str.Contains(",")))
                    e.Handled = true;
                else if (e.KeyChar == ',' && (str.Length == 0 || str.Contains("-")))
                    e.Handled = true;
            }
        }

        private void radGroupBox3_Click(object sender, EventArgs e)
        {

        }

        private void radLabel2_Click(object sender, EventArgs e)
        {

        }

        private void tabItem8_ContentPanel_Paint(object sender, PaintEventArgs e)
        {

        }

        private void radGroupBoxLocalQVR_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opening the drop-down shows the class context menu below the combo. Local and online
        /// classes are held in that menu, not in the combo's own list.
        /// </summary>
        private void radComboBoxLorvatorConnect_DropDownOpening(object sender, CancelEventArgs args)
        {
            this.radContextMenuLorvatorConnect.Show(
                this.radComboBoxLorvatorConnect,
                0,
                this.radComboBoxLorvatorConnect.Height);
        }

        /// <summary>
        /// A click opens the same class menu, so it can be reached without the drop-down arrow.
        /// </summary>
        private void radComboBoxLorvatorConnect_Click(object sender, EventArgs e)
        {
            this.radContextMenuLorvatorConnect.Show(
                this.radComboBoxLorvatorConnect,
                0,
                this.radComboBoxLorvatorConnect.Height);
        }
	}
}

/*
 * Runs the presentation setup dialog. It copies a PresentationSettings object into the controls
 * and lets the user choose a participant list, a results save mode, timers, login rules, hosts,
 * and chart and question options. When OK or export is chosen, it copies everything back and saves
 * it. Assigning the PresentationSettings property is the entry point, because its setter calls
 * InitializeSettings to fill the controls, and ApplySettings is the reverse path. Several handlers
 * are called directly from code so that loading settings leaves the controls as a user click
 * would, and loadAction and saveAction carry those choices until ApplySettings reads them. Online
 * class lists may be filled on a worker thread, which sends its menu changes back through Invoke
 * and is aborted if the form closes first.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.ComponentModel;

using Lorvator.IO;
using Lorvator.Logging;
using Lorvator.Utility;
using Lorvator.Global;
using Lorvator.Data;
using Lorvator.Remotes;
using Lorvator.Shared;
using static Lorvator.Languages.ReadCsv;
using Lorvator.Languages;
using System.Collections.Generic;
using System.Drawing;


namespace Lorvator.ActionPoint.Forms
{
    public partial class PresentationSetup : System.Windows.Forms.Form, IPresentationSetupForm
    {
        /// <summary>
        /// Created on first use by OpenGameSetting and reused afterwards, so the Quandary settings
        /// form keeps its state between openings within one setup dialog.
        /// </summary>
        private Lorvator.Flash.ExternalInterface.frmGameSettingQuandary gameSettings;
        /// <summary>
        /// Set to true only when the Quandary settings form returns OK, and exposed read-only
        /// through QuandaryTopicsChanged.
        /// </summary>
        private bool quandaryTopicsChanged;

        private Lorvator.Global.QPLFileManager qplFileManager;
        /// <summary>
        /// Backing field for PresentationSettings. Replace it only through the property setter,
        /// which rebuilds every control from the new object.
        /// </summary>
        private PresentationSettings presentationSettings;
        private bool serviceStopped;
        /// <summary>
        /// The advanced options dialog is created once in the constructor and keeps its values
        /// between openings. InitializeSettings copies values into it and ApplySettings copies them
        /// out, so nothing changed there is saved until ApplySettings runs.
        /// </summary>
        private PresentationSetupAdvanced advanced;
        /// <summary>
        /// Folder of the running assembly. It is used as the base for the participant list
        /// browser's starting folder.
        /// </summary>
        private string ExecutingPath;
        /// <summary>
        /// Row of listViewHosts whose user session ID cell is being edited in textBox1. It is set
        /// on mouse up and written back when the editor loses focus.
        /// </summary>
        private ListViewItem lvItem;
        /// <summary>
        /// While true, selecting the auto save entry in comboBoxSaveLocation does not open the
        /// folder picker. InitializeSettings raises it around its own selection so that loading
        /// settings never prompts.
        /// </summary>
        private bool DontAutoUpdate;
        /// <summary>
        /// Participant list mode chosen through the participants menu or the connect menu.
        /// ApplySettings stores it, and the OK handler uses it to decide whether an External list
        /// must be built.
        /// </summary>
        private ParticipantListType loadAction;
        /// <summary>
        /// Results mode chosen through comboBoxSaveLocation, or Normal after a file is browsed.
        /// ApplySettings and the OK checks both branch on it.
        /// </summary>
        private ResultsFileType saveAction;

        private ActionPointOnline.ActionPointOnlinePlugin apo = null;
        /// <summary>
        /// Created each time virtual remotes are switched on. While it is null,
        /// GetSessionKeysForClass(ParticipantList) returns at once and leaves the virtual session
        /// list unchanged.
        /// </summary>
        private Lorvator.ActionPoint.VirtualRemote.VirtualPresentationManager vpm;
        /// <summary>
        /// Virtual session keys that GetSessionKeysForClass filters by class. When null, no key
        /// matches and the combo box is unbound.
        /// </summary>
        private Interact.WebServices.VirtualPresentation.SessionKey[] keys;

        /// <summary>
        /// Account of the signed-in user, taken when virtual remotes are turned on. It fills in a
        /// missing teacher ID and name on a participant list.
        /// </summary>
        public Interact.WebServices.APOWS.OnlineAccount userInfo;

        public PresentationSetup()
        {
            serviceStopped = true;
            InitializeComponent();
            // The same check is repeated in PresentationSetup_Load after Settings are reloaded.
            // With no remotes, the login group, hosts group, feedback options and virtual remote
            // controls are disabled.
            if (Settings.NoRemotes)
            {
                groupBox2.Enabled = false;
                groupBox4.Enabled = false;
                checkBoxFeedback.Enabled = false;
                checkBoxChangeAnswer.Enabled = false;
                checkBoxUseVirtualRemotes.Enabled = false;
                comboBoxVirtualRemotes.Enabled = false;
            }
            else
            {
                groupBox2.Enabled = true;
                groupBox3.Enabled = true;
                groupBox4.Enabled = true;
            }
            string name = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
            System.Diagnostics.Trace.WriteLine("PresentationSetup By: " + name);

            // Every caption is replaced with localized text, overriding what the resource file
            // applied in InitializeComponent.
            this.Text = SharedLocalizer.GetStringID(StringID.Presentation_Setup);
            labelAutoSave.Text = SharedLocalizer.GetStringID(StringID.AutoSave);
            advancedSettingsToolStripMenuItem.Text = SharedLocalizer.GetStringID(StringID.AdvancedSettings);
            tabPageGeneral.Text = SharedLocalizer.GetStringID(StringID.General);
            tabPage3.Text = SharedLocalizer.GetStringID(StringID.Tab1);
            tabPageChart.Text = SharedLocalizer.GetStringID(StringID.Charts);
            tabPageQuestion.Text = SharedLocalizer.GetStringID(StringID.Synaptiqs_Question);
            buttonOK.Text = SharedLocalizer.GetStringID(StringID.OK);
            buttonCancel.Text = SharedLocalizer.GetStringID(StringID.Cancel);
            label2.Text = SharedLocalizer.GetStringID(StringID.AddClassOrQuizDropDown);
            label4.Text = SharedLocalizer.GetStringID(StringID.ResultsOptionsDropDown);
            fileToolStripMenuItem.Text = SharedLocalizer.GetStringID(StringID.File);
            labelPresentationType.Text = SharedLocalizer.GetStringID(StringID.PresentationTypeLabelText);
            btnGameSetting.Text = SharedLocalizer.GetStringID(StringID.GameSettingButton);
            groupBox3.Text = SharedLocalizer.GetStringID(StringID.GlobalSettings);
            checkBoxFeedback.Text = SharedLocalizer.GetStringID(StringID.ActivateFeedbackCheckBox);
            checkBoxChangeAnswer.Text = SharedLocalizer.GetStringID(StringID.AllowChangeAnsCheckBox);
            label1.Text = SharedLocalizer.GetStringID(StringID.LabelTimer);
            groupBox2.Text = SharedLocalizer.GetStringID(StringID.BeginSession);
            checkBoxUseLogin.Text = SharedLocalizer.GetStringID(StringID.RequireLoginCheckBox);
            checkBoxShowLoginScreen.Text = SharedLocalizer.GetStringID(StringID.AltLoginScreen);
            checkBoxAddParticipants.Text = SharedLocalizer.GetStringID(StringID.AddParticipants);
            checkBoxDenyLoginTimout.Text = SharedLocalizer.GetStringID(StringID.NoLoginAfter);
            labelMinutes.Text = SharedLocalizer.GetStringID(StringID.Minutes);
            groupBox4.Text = SharedLocalizer.GetStringID(StringID.Hosts);
            labelHostMode.Text = SharedLocalizer.GetStringID(StringID.SessionIDModeSingle);
            label5.Text = SharedLocalizer.GetStringID(StringID.SessionIDHelpLabel);
            columnHeader1.Text = SharedLocalizer.GetStringID(StringID.DeviceIndex);
            columnHeader2.Text = SharedLocalizer.GetStringID(StringID.PartitionID);
            columnHeader3.Text = SharedLocalizer.GetStringID(StringID.SessionID);
            groupBox5.Text = SharedLocalizer.GetStringID(StringID.ChartSettingsTitle);
            checkBoxShowAnswerInChart.Text = SharedLocalizer.GetStringID(StringID.ChkShowAnswerInChartText);
            chkBackgroundFilename.Text = SharedLocalizer.GetStringID(StringID.ChkBackgroundFilenameText);
            label8.Text = SharedLocalizer.GetStringID(StringID.GraphLabelText);
            btnSelectGraph.Text = SharedLocalizer.GetStringID(StringID.BtnSelectGraphText);
            groupBox6.Text = SharedLocalizer.GetStringID(StringID.GroupBox6Title);
            chkQuestion_PresentWith.Text = SharedLocalizer.GetStringID(StringID.ChkQuestion_PresentWith);
            chkQuestion_PreAssessment.Text = SharedLocalizer.GetStringID(StringID.ChkQuestion_PreAssessment);
            chkQuestion_PostAssessment.Text = SharedLocalizer.GetStringID(StringID.ChkQuestion_PostAssessment);
            chkQuestion_Regenerate.Text = SharedLocalizer.GetStringID(StringID.ChkQuestion_Regenerate);
            label10.Text = SharedLocalizer.GetStringID(StringID.LblQuestion_HowMany);
            label9.Text = SharedLocalizer.GetStringID(StringID.LblQuestion_Target);
            // The order of these items fixes their indices. Index 2 enables the timer text box in
            // comboBoxTimer_SelectedIndexChanged, and ApplySettings casts the index straight to
            // TimerAction.
            comboBoxTimer.Items.Add(SharedLocalizer.GetStringID(StringID.GlobalTimerOnlyCommon));
            comboBoxTimer.Items.Add(SharedLocalizer.GetStringID(StringID.GlobalTimer));
            comboBoxTimer.Items.Add(SharedLocalizer.GetStringID(StringID.LoginLimitsTime));
            openPresentationSettingsToolStripMenuItem.Text = SharedLocalizer.GetStringID(StringID.ImportPresentationSettings);
            savePresentationSettingsToolStripMenuItem.Text = SharedLocalizer.GetStringID(StringID.ExportPresentationSettings);
            advancedSettingsToolStripMenuItem.Text = SharedLocalizer.GetStringID(StringID.AdvancedSettings);
            actionPointOnlineSettingsToolStripMenuItem.Text = SharedLocalizer.GetStringID(StringID.ActionpointOnline);
            browseForFileToolStripMenuItem.Text = SharedLocalizer.GetStringID(StringID.BrowseClassList);
            anonymousToolStripMenuItem.Text = SharedLocalizer.GetStringID(StringID.AnonymousMenu);
            selfFormingListRequiresLoginToolStripMenuItem.Text = SharedLocalizer.GetStringID(StringID.FormingList);
            // These indices are fixed: 0 saves nothing, 1 browses for a file and 2 auto saves into
            // a chosen folder. The connect-only entries added below become 3 and 4, matching the
            // branches of comboBoxSaveLocation_SelectedIndexChanged.
            comboBoxSaveLocation.Items.Add(SharedLocalizer.GetStringID(StringID.NotSave));
            comboBoxSaveLocation.Items.Add(SharedLocalizer.GetStringID(StringID.BrowseForResults));
            comboBoxSaveLocation.Items.Add(SharedLocalizer.GetStringID(StringID.AutoSave));
            // Places the minutes box just right of the timeout check box and the label 5 pixels
            // after the box. For example, a check box at X 20 and 150 wide puts the box at 170,
            // and a 40-wide box then puts the label at 215.
            textBoxDenyLoginMinutes.Left = checkBoxDenyLoginTimout.Location.X + checkBoxDenyLoginTimout.Width;
            labelMinutes.Left = textBoxDenyLoginMinutes.Left + textBoxDenyLoginMinutes.Width + 5;

            qplFileManager = Lorvator.Global.QPLFileManager.Instance;
            ExecutingPath = Path.GetDirectoryName(this.GetType().Assembly.Location);
            advanced = new PresentationSetupAdvanced();
            DontAutoUpdate = false;
            // With the connect client, extra save entries are appended, the markup entry only when
            // remotes are off. Without it, the online settings and connect class menus are hidden.
            if (ActionPoint.IsConnect())
            {
                comboBoxSaveLocation.Items.Add("AutoSave to Results Manager");
                if (Settings.NoRemotes)
                {
                    comboBoxSaveLocation.Items.Add("Generate Markup File");
                }
            }
            else
            {
                actionPointOnlineSettingsToolStripMenuItem.Visible = false;
                lorvatorConnectToolStripMenuItem.Visible = false;
            }
            // This must stay last, because the setter runs InitializeSettings, which needs the
            // combo box items, the advanced dialog and qplFileManager created above. A null result
            // becomes a fresh default PresentationSettings.
            PresentationSettings = PresentationSettings.FromDefaultFile();
        }

        /// <summary>
        /// Holds the advanced AllowPreviousSlide value captured by FillPresentationTypes for a
        /// spontaneous presentation. ApplySettings puts it back before saving while the option is
        /// greyed out.
        /// </summary>
        private bool prvAllowPreviousSlide = true;
        private bool isSpontaneous = false;

        /// <summary>
        /// Worker that fills online classes. APOFillOnlineClassLists clears it when it ends, and
        /// OnFormClosing aborts it if it is still running.
        /// </summary>
        private System.Threading.Thread fillClassThread = null;


        /// <summary>
        /// Together with an AutoPilot type, this decides whether checkBoxShowAllSlides is visible.
        /// It is read only when the presentation type selection changes, so set it before that
        /// happens.
        /// </summary>
        private bool showAutoPilotAllSlidesCheckBox = false;
        public bool ShowAutoPilotAllSlidesCheckBox
        {
            get { return showAutoPilotAllSlidesCheckBox; }
            set { showAutoPilotAllSlidesCheckBox = value; }
        }

        // properties

        public PresentationSettings PresentationSettings
        {
            get { return presentationSettings; }
            // Null is replaced by a new settings object, so the property is never null afterwards.
            // Every assignment, including loading an exported file, refreshes all controls.
            set
            {
                if (value == null)
                    presentationSettings = new PresentationSettings();
                else
                    presentationSettings = value;
                InitializeSettings(); // Fills the fields with the data
            }
        }

        /// <summary>
        /// Copies each setting into its control. Participant and save modes are set by calling the
        /// same handlers a user click would run, so enabled states, loadAction and saveAction match
        /// the loaded values. It can be called again at any time, because it clears and rebuilds
        /// the host rows.
        /// </summary>
        public void InitializeSettings()
        {
            // Hosts are searched for only when the settings carry none, so settings that already
            // list hosts keep them.
            if (presentationSettings.HardwareSettings.Hosts.Count == 0)
                presentationSettings.DetectHosts();

            // for participants
            if (PresentationSettings.SessionSettings.ParticipantListType == ParticipantListType.Anonymous)
            {
                // Passing the menu item sets loadAction, locks the login options and stores the
                // item in the combo box Tag, exactly as a user click would.
                contextMenuStripParticipants_ItemClicked(this, new ToolStripItemClickedEventArgs(anonymousToolStripMenuItem));
            }
            else if (PresentationSettings.SessionSettings.ParticipantListType == ParticipantListType.SelfPopulating)
            {
                contextMenuStripParticipants_ItemClicked(this, new ToolStripItemClickedEventArgs(selfFormingListRequiresLoginToolStripMenuItem));
            }
            else if (PresentationSettings.SessionSettings.ParticipantListType == ParticipantListType.ParticipantList)
            {
                // Replayed before the file is shown, as the click puts the menu item's text in the box.
                contextMenuStripParticipants_ItemClicked(this, new ToolStripItemClickedEventArgs(browseForFileToolStripMenuItem));
                if (File.Exists(PresentationSettings.SessionSettings.ParticipantListFile))
                {
                    // When the saved file is missing, the box keeps the menu item text set by the
                    // call above, and the OK handler then checks that text as a file name.
                    comboBoxParticipantList.Text = PresentationSettings.SessionSettings.ParticipantListFile;

                    PresentationSettings.SessionSettings.ParticipantList = new ParticipantList(PresentationSettings.SessionSettings.ParticipantListFile);
                }
            }

            textBoxAnonSize.Text = PresentationSettings.SessionSettings.AnonymousClassSize.ToString();
            checkBoxAddParticipants.Checked = PresentationSettings.SessionSettings.AddParticipants;
            checkBoxShowLoginScreen.Checked = PresentationSettings.SessionSettings.ShowLoginScreen;
            advanced.ConfirmUserID = PresentationSettings.AdvancedSettings.ConfirmUnknownUserID;


            // for auto save
            DontAutoUpdate = true;
            // DontAutoUpdate is true here, so selecting the auto save entry does not prompt. The
            // enum value is used directly as the item index, and the count guard skips
            // connect-only types when those items were not added.
            if ((int)PresentationSettings.SessionSettings.ResultsType < comboBoxSaveLocation.Items.Count)
                comboBoxSaveLocation.SelectedIndex = (int)PresentationSettings.SessionSettings.ResultsType;
            if (PresentationSettings.SessionSettings.ResultsType == ResultsFileType.AutoName)
            {
                // A saved name still starting with "Browse" means no folder was ever chosen, so
                // the picker is opened. Otherwise, if the saved folder still exists, a fresh
                // timestamped name is built inside it.
                if (Path.GetFileName(PresentationSettings.SessionSettings.ResultsFile).StartsWith("Browse"))
                {
                    GetAutoSaveLocation();
                }
                else
                {
                    string dir = PresentationSettings.SessionSettings.ResultsFile;
                    string place = Path.GetDirectoryName(dir);
                    if (Directory.Exists(place))
                        SetAutoSaveLocation(Path.GetDirectoryName(PresentationSettings.SessionSettings.ResultsFile));
                }
            }
            else
            {
                if ((int)PresentationSettings.SessionSettings.ResultsType < comboBoxSaveLocation.Items.Count)
                    comboBoxSaveLocation.SelectedIndex = (int)PresentationSettings.SessionSettings.ResultsType;
            }
            if (PresentationSettings.SessionSettings.ResultsType == ResultsFileType.Normal)
                comboBoxSaveLocation.Text = PresentationSettings.SessionSettings.ResultsFile;
            // Once the flag is cleared, UpdateAutoSaveLocation rebuilds the file name from the
            // current time and list when a folder is known.
            DontAutoUpdate = false;
            UpdateAutoSaveLocation();
            // UpdateAutoSaveLocation always shows the label. It is hidden again unless the
            // folder-based auto save entry, index 2, is selected.
            if (comboBoxSaveLocation.SelectedIndex != 2)
            {
                labelAutoSave.Visible = false;
            }
            if ((int)PresentationSettings.SessionSettings.TimerSettings < comboBoxTimer.Items.Count)
                comboBoxTimer.SelectedIndex = (int)PresentationSettings.SessionSettings.TimerSettings;
            textBoxGlobalTimer.Text = PresentationSettings.SessionSettings.GlobalTimer.ToString();

            // Chart
            checkBoxShowAnswerInChart.Checked = PresentationSettings.ChartSettings.ShowAnswers;

            checkBoxShowAllSlides.Checked = PresentationSettings.SessionSettings.ShowAllSlidesInAutoPilot;

            // feedback
            checkBoxFeedback.Checked = PresentationSettings.SessionSettings.UseFeedback;
            checkBoxChangeAnswer.Checked = PresentationSettings.SessionSettings.AllowChangedAnswers;

            // login
            checkBoxUseLogin.Checked = PresentationSettings.SessionSettings.UseLogin;
            checkBoxDenyLoginTimout.Checked = PresentationSettings.SessionSettings.UseLoginTimeOut;
            textBoxDenyLoginMinutes.Text = PresentationSettings.SessionSettings.LoginTimeOut.ToString();

            // advanced dialog
            advanced.AllowPreviousSlide = PresentationSettings.AdvancedSettings.AllowPreviousSlide;
            advanced.ResetCOMPort = PresentationSettings.HardwareSettings.ResetCOMPort;
            advanced.UseAudio = PresentationSettings.HardwareSettings.TabletAudioFeedback;
            advanced.SendNotRequired = PresentationSettings.HardwareSettings.SendNotRequired;
            advanced.DisableLoginSessionMenu = PresentationSettings.HardwareSettings.DisableLoginSessionMenu;
            advanced.DisableLoginUserIDMenu = PresentationSettings.HardwareSettings.DisableLoginUserIDMenu;
            advanced.DisableSessionSessionMenu = PresentationSettings.HardwareSettings.DisableSessionSessionMenu;
            advanced.DisableSessionUserIDMenu = PresentationSettings.HardwareSettings.DisableSessionUserIDMenu;
            advanced.DisableQ2KeyFeedback = PresentationSettings.HardwareSettings.DisableQ2KeyFeedback;
            advanced.TurnOffRemotes = PresentationSettings.HardwareSettings.TurnOffRemotes;
            advanced.ShowPercentOnRemote = PresentationSettings.HardwareSettings.ShowSelfPacedScore;
            checkBoxUseVirtualRemotes.Checked = PresentationSettings.HardwareSettings.UseVirtualRemotes;
            // Setting Checked raises CheckedChanged only when the value changes. The handler is
            // called here so that sign-in and the creation of vpm also happen when the box was
            // already checked.
            if (checkBoxUseVirtualRemotes.Checked && checkBoxUseVirtualRemotes.Checked)
            {
                checkBoxUseVirtualRemotes_CheckedChanged(this, null);
            }

            // hardware configuration
            listViewHosts.Items.Clear();
            // Rows are built only for hosts with a non-zero SessionID. Each row holds the host
            // text, its session ID, an empty user session ID cell (column 2, edited in place), the
            // version with two decimals (1.5 shows as 1.50) and, when status is known, the
            // channel.
            if (presentationSettings.HardwareSettings.Hosts != null)
            {
                foreach (HostSettings h in presentationSettings.HardwareSettings.Hosts)
                {
                    if (h.SessionID != 0)
                    {
                        //  Identify host channel and channel strength
                        //    Display information in List View along 
                        //    with a tooltip for channel strength

                        ListViewItem item = listViewHosts.Items.Add(h.ToString());
                        item.SubItems.Add(h.SessionID.ToString());
                        item.SubItems.Add(string.Empty);
                        item.SubItems.Add(h.Version.ToString("F2"));
                        if (h.HostInterface != null && h.HostInterface.Status != null)
                        {
                            item.SubItems.Add(h.HostInterface.Status.Channel.ToString());
                            item.ToolTipText = "Channel Strength: " + h.HostInterface.Status.CCA.ToString();
                            System.Diagnostics.Trace.WriteLine("*** Host Channel: " + h.HostInterface.Status.Channel.ToString());
                            System.Diagnostics.Trace.WriteLine("*** Channel Strength: " + h.HostInterface.Status.CCA.ToString());
                            // When the status reports another host on the channel, the host is
                            // opened, told to scan starting from its channel, and has its status
                            // read again before closing, with pauses between the steps. The
                            // channel cell and tooltip are then refreshed. The channel goes in as
                            // a single bit, so channel 3 becomes 1 << 3 = 8.
                            if (h.HostInterface.Status.OtherHost != 0)
                            {
                                System.Diagnostics.Trace.WriteLine("*** Duplicate: Host found on Channel");
                                h.HostInterface.Open();
                                Thread.Sleep(500);
                                int channel = 1 << h.HostInterface.Status.Channel;
                                h.HostInterface.ForceChannelScan((HostChannel)channel);
                                Application.DoEvents();
                                Thread.Sleep(500);
                                h.HostInterface.GetStatus();
                                Thread.Sleep(400);
                                h.HostInterface.Close();
                                Thread.Sleep(400);
                                Application.DoEvents();
                                Thread.Sleep(400);
                                item.SubItems[4].Text = h.HostInterface.Status.Channel.ToString();
                                item.ToolTipText = "Channel Strength: " + h.HostInterface.Status.CCA.ToString();
                                System.Diagnostics.Trace.WriteLine("*** AFTER Host Channel: " + h.HostInterface.Status.Channel.ToString());
                                System.Diagnostics.Trace.WriteLine("*** AFTER Channel Strength: " + h.HostInterface.Status.CCA.ToString());
                            }
                        }
                        // ApplySettings and GetSelectedHosts use this HostSettings in Tag to get
                        // from a row back to its host.
                        item.Tag = h;
                    }
                }
                // Only the first row starts checked after a rebuild.
                if (listViewHosts.Items.Count > 0)
                {
                    listViewHosts.Items[0].Checked = true;
                }
            }
            // Saved user session IDs are matched to rows by position and stop at the shorter list.
            // With three IDs and two rows, the third ID is not shown and is dropped by the next
            // ApplySettings.
            if (PresentationSettings.HardwareSettings.UserSessionIDs.Count > 0)
            {
                for (int i = 0; i < PresentationSettings.HardwareSettings.UserSessionIDs.Count && i < listViewHosts.Items.Count; ++i)
                {
                    ListViewItem item = listViewHosts.Items[i];
                    if (item != null)
                    {
                        item.SubItems[2].Text = PresentationSettings.HardwareSettings.UserSessionIDs[i].ToString();
                    }
                }
            }

            // Synaptiqs Graph Settings
            chkBackgroundFilename.Checked = false;
            // Fixed chart values are written first, and each is then overwritten by the saved
            // chart settings.
            txtBackgroundFilename.Text = "";
            txtScreenSmallPicID.Text = "img3";
            txtScreenLayoutID.Text = "1";
            txtHtmlGraphFilename.Text = "lorvator.flash.graph.a1.html";
            txtHtmlGraphFilenameSmallpic.Text = "images\\03.jpg";

            chkBackgroundFilename.Checked = PresentationSettings.ChartSettings.UseBackground;
            txtBackgroundFilename.Text = PresentationSettings.ChartSettings.BackgroundFilename;
            txtScreenLayoutID.Text = PresentationSettings.ChartSettings.ScreenLayoutID.ToString();
            txtHtmlGraphFilename.Text = PresentationSettings.ChartSettings.HtmlFilename;
            txtScreenSmallPicID.Text = PresentationSettings.ChartSettings.SmallPicID;
            txtHtmlGraphFilenameSmallpic.Text = PresentationSettings.ChartSettings.SmallPicFilename;

            // Synaptiqs Question Settings
            txtQuestion_HowMany.Text = PresentationSettings.ChartSettings.Synaptiqs_Amount;
            chkQuestion_PostAssessment.Checked = PresentationSettings.ChartSettings.Synaptiqs_PostAssessment;
            chkQuestion_PreAssessment.Checked = PresentationSettings.ChartSettings.Synaptiqs_PreAssessment;
            chkQuestion_PresentWith.Checked = PresentationSettings.ChartSettings.Synaptiqs_PresentWith;
            chkQuestion_Regenerate.Checked = PresentationSettings.ChartSettings.Synaptiqs_Regenerate;

            // Enable/Disable QuestionTabSettings
            if (chkQuestion_PresentWith.Checked)
            {
                // This enabling mirrors chkQuestion_PresentWith_CheckedChanged. It is repeated
                // here because setting Checked raises that handler only when the value actually
                // changes.
                txtQuestion_HowMany.Enabled = true;
                chkQuestion_PreAssessment.Enabled = true;
                chkQuestion_PostAssessment.Enabled = true;
                chkQuestion_Regenerate.Enabled = true;
            }
            else
            {
                txtQuestion_HowMany.Enabled = false;
                chkQuestion_PreAssessment.Enabled = false;
                chkQuestion_PostAssessment.Enabled = false;
                chkQuestion_Regenerate.Enabled = false;
            }
        }

        /// <summary>
        /// Copies every control into PresentationSettings and saves it. It is called by the OK
        /// button and by the export menu, each after its checks.
        /// </summary>
        public void ApplySettings()
        {
            if (PresentationSettings == null) return;

            // for participants
            PresentationSettings.SessionSettings.ParticipantListType = loadAction;
            // Convert.ToInt32 throws FormatException for empty or non-numeric text and
            // OverflowException past Int32 range, so OK and the export menu check the text first.
            PresentationSettings.SessionSettings.AnonymousClassSize = Convert.ToInt32(textBoxAnonSize.Text);
            // For anonymous and self-forming lists, this stores the menu item text, because that
            // is what the box then shows.
            PresentationSettings.SessionSettings.ParticipantListFile = comboBoxParticipantList.Text;
            PresentationSettings.SessionSettings.AddParticipants = checkBoxAddParticipants.Checked;
            PresentationSettings.SessionSettings.ShowLoginScreen = checkBoxShowLoginScreen.Checked;

            // for auto save
            PresentationSettings.SessionSettings.ResultsType = saveAction;
            // Auto save modes store the full generated path kept in the label's Tag. Both OK and
            // export refuse to continue while that Tag is null.
            if (saveAction == ResultsFileType.AutoName || saveAction == ResultsFileType.LiveClassAutoSave)
                PresentationSettings.SessionSettings.ResultsFile = labelAutoSave.Tag.ToString();
            else
                PresentationSettings.SessionSettings.ResultsFile = comboBoxSaveLocation.Text;
            // The selected index becomes the TimerAction value, following the item order set in
            // the constructor.
            PresentationSettings.SessionSettings.TimerSettings = (TimerAction)comboBoxTimer.SelectedIndex;
            // Non-numeric timer text has already been replaced by 10, either by the Validating
            // handler or by the call in buttonSave_Click.
            PresentationSettings.SessionSettings.GlobalTimer = Convert.ToInt32(textBoxGlobalTimer.Text);
            PresentationSettings.SessionSettings.UseGlobalPoints = false;
            PresentationSettings.SessionSettings.GlobalPoints = 1;
            PresentationSettings.SessionSettings.ShowAllSlidesInAutoPilot = checkBoxShowAllSlides.Checked;

            // Chart
            PresentationSettings.ChartSettings.ShowAnswers = checkBoxShowAnswerInChart.Checked;

            // feedback
            PresentationSettings.SessionSettings.UseFeedback = checkBoxFeedback.Checked;
            PresentationSettings.SessionSettings.AllowChangedAnswers = checkBoxChangeAnswer.Checked;

            // login
            PresentationSettings.SessionSettings.UseLogin = checkBoxUseLogin.Checked;
            PresentationSettings.SessionSettings.UseLoginTimeOut = checkBoxDenyLoginTimout.Checked;
            // Timeout text that is not an integer keeps the previous timeout.
            int loginTimeOut;
            if (int.TryParse(textBoxDenyLoginMinutes.Text, out loginTimeOut))
                PresentationSettings.SessionSettings.LoginTimeOut = loginTimeOut;

            // advanced dialog
            if (isSpontaneous)
                advanced.AllowPreviousSlide = prvAllowPreviousSlide;
            // For a spontaneous presentation, the lines above first put back the value remembered
            // in prvAllowPreviousSlide. The greyed-out option is therefore saved as it was before
            // the dialog locked it, and it is locked again right after.
            PresentationSettings.AdvancedSettings.AllowPreviousSlide = advanced.AllowPreviousSlide;
            PresentationSettings.AdvancedSettings.ConfirmUnknownUserID = advanced.ConfirmUserID;
            if (isSpontaneous)
                advanced.AllowPreviousSlideEnabled = false;
            PresentationSettings.AdvancedSettings.AllowSkippedQuestions = advanced.AllowSkippedQuestions;
            PresentationSettings.AdvancedSettings.AlternateProgress = false;

            // Game Settings
            if (PresentationSettings.SessionSettings.PresentationType == PresentationType.Game)
            {
                // The game title is the selected entry minus the localized game prefix and ": ".
                // If the prefix read "Game", then "Game: Quandary" would give "Quandary".
                string t = comboBoxPresentationType.SelectedItem.ToString();
                string sPrefix = SharedLocalizer.GetStringID(StringID.PresentationTypeGame) + ": ";
                t = t.Replace(sPrefix, "");
                PresentationSettings.GameSettings.GameTitle = t;
            }
            else
                PresentationSettings.GameSettings.GameTitle = null;


            // hardware configuration
            PresentationSettings.HardwareSettings.Hosts = new List<HostSettings>();
            // The host list is rebuilt from the rows in their current order. Each host's Active
            // flag comes from its row's check box, and rows without a HostSettings in Tag add
            // nothing.
            PresentationSettings.HardwareSettings.UserSessionIDs.Clear();
            for (int i = 0; i < listViewHosts.Items.Count; ++i)
            {
                ListViewItem item = listViewHosts.Items[i];
                HostSettings settings = item.Tag as HostSettings;

                int val;
                if (int.TryParse(item.SubItems[2].Text, out val))
                {
                    // Text that is not an integer is ignored here, as GetSelectedHosts ignores it.
                    // Repeated IDs are stored once (rows 5 and 5 give [5]), but every row's host
                    // still gets its value.
                    if (!PresentationSettings.HardwareSettings.UserSessionIDs.Contains(val))
                        PresentationSettings.HardwareSettings.UserSessionIDs.Add(val);
                    if (settings != null)
                        settings.HostInterface.SessionID = val;
                }
                if (settings != null)
                {
                    settings.Active = item.Checked;
                    PresentationSettings.HardwareSettings.Hosts.Add(settings);
                }
            }
            PresentationSettings.HardwareSettings.ResetCOMPort = advanced.ResetCOMPort;
            PresentationSettings.HardwareSettings.TabletAudioFeedback = advanced.UseAudio;
            PresentationSettings.HardwareSettings.SendNotRequired = advanced.SendNotRequired;
            PresentationSettings.HardwareSettings.ShowSelfPacedScore = advanced.ShowPercentOnRemote;
            PresentationSettings.HardwareSettings.DisableLoginSessionMenu = advanced.DisableLoginSessionMenu;
            PresentationSettings.HardwareSettings.DisableLoginUserIDMenu = advanced.DisableLoginUserIDMenu;
            PresentationSettings.HardwareSettings.DisableSessionSessionMenu = advanced.DisableSessionSessionMenu;
            PresentationSettings.HardwareSettings.DisableSessionUserIDMenu = advanced.DisableSessionUserIDMenu;
            PresentationSettings.HardwareSettings.DisableQ2KeyFeedback = advanced.DisableQ2KeyFeedback;
            PresentationSettings.HardwareSettings.TurnOffRemotes = advanced.TurnOffRemotes;
            PresentationSettings.HardwareSettings.UseVirtualRemotes = checkBoxUseVirtualRemotes.Checked;
            // VirtualRemoteSession is set only when a virtual session is bound and selected.
            // Otherwise the earlier value is kept.
            if (comboBoxVirtualRemotes.SelectedValue != null)
                PresentationSettings.HardwareSettings.VirtualRemoteSession = comboBoxVirtualRemotes.SelectedValue.ToString();

            PresentationSettings.ChartSettings.UseBackground = chkBackgroundFilename.Checked;
            PresentationSettings.ChartSettings.BackgroundFilename = txtBackgroundFilename.Text;
            PresentationSettings.ChartSettings.ScreenLayoutID = Convert.ToInt32(txtScreenLayoutID.Text);
            PresentationSettings.ChartSettings.HtmlFilename = txtHtmlGraphFilename.Text;
            PresentationSettings.ChartSettings.SmallPicFilename = txtHtmlGraphFilenameSmallpic.Text;
            PresentationSettings.ChartSettings.SmallPicID = txtScreenSmallPicID.Text;
            PresentationSettings.ChartSettings.Synaptiqs_PresentWith = chkQuestion_PresentWith.Checked;

            // Pre and post assessment are saved as false whenever questions are not presented.
            // Regenerate and the amount are copied as shown either way.
            if (chkQuestion_PresentWith.Checked)
            {
                PresentationSettings.ChartSettings.Synaptiqs_PreAssessment = chkQuestion_PreAssessment.Checked;
                PresentationSettings.ChartSettings.Synaptiqs_PostAssessment = chkQuestion_PostAssessment.Checked;
            }
            else
            {
                PresentationSettings.ChartSettings.Synaptiqs_PreAssessment = false;
                PresentationSettings.ChartSettings.Synaptiqs_PostAssessment = false;
            }

            PresentationSettings.ChartSettings.Synaptiqs_Regenerate = chkQuestion_Regenerate.Checked;
            PresentationSettings.ChartSettings.Synaptiqs_Amount = txtQuestion_HowMany.Text;

            // Saves to the default settings file. The export menu then saves a second copy to the
            // file it chose.
            PresentationSettings.Save();
        }

        /// <summary>
        /// Returns the flag the constructor sets to true.
        /// </summary>
        public bool ServiceStopped
        {
            get { return serviceStopped; }
        }

        /// <summary>
        /// Runs the Load handler directly, so a caller that reuses the form can repeat the settings
        /// reload, control enabling and class list filling. The handler never reads its arguments,
        /// so null is safe to pass.
        /// </summary>
        public void FireLoadFormEvent()
        {
            PresentationSetup_Load(this, null);
        }

        public bool QuandaryTopicsChanged
        {
            get { return quandaryTopicsChanged; }
        }

        /// <summary>
        /// Write-only pass-through to the advanced dialog's enabled state for its previous slide
        /// option.
        /// </summary>
        public bool PreviousSlideEnabled
        {
            set
            {
                advanced.AllowPreviousSlideEnabled = value;
            }
        }

        // methods

        public List<IRemoteBase> GetSelectedHosts()
        {
            // Returns null, not an empty list, when no row is checked. For each checked row
            // holding a host, a numeric user session ID in column 2 is copied to the host before
            // it is added. Empty or non-numeric text leaves the host's ID unchanged.
            if (listViewHosts.CheckedItems.Count > 0)
            {
                List<IRemoteBase> hosts = new List<IRemoteBase>();
                foreach (ListViewItem item in listViewHosts.CheckedItems)
                {
                    IRemoteBase h = item.Tag is HostSettings ? ((HostSettings)item.Tag).HostInterface : null;
                    if (h != null)
                    {
                        if (item.SubItems[2].Text != string.Empty)
                        {
                            int val = 0;
                            if (int.TryParse(item.SubItems[2].Text, out val))
                                h.SessionID = val;
                        }
                        hosts.Add(h);
                    }
                }
                return hosts;
            }
            else
                return null;
        }

        public string sessionKey
        {
            // Empty when no virtual session is selected. Otherwise it is the bound ID value, the
            // same one ApplySettings stores.
            get { return comboBoxVirtualRemotes.SelectedValue != null ? comboBoxVirtualRemotes.SelectedValue.ToString() : string.Empty; }
        }

        public void GetLocalClassLists()
        {
            // Rebuilds the connect menu from scratch, starting with a bold read-only "Local
            // Classes" header. Online entries added later by UpdateClassListUI come after the
            // local ones.
            while (lorvatorConnectToolStripMenuItem.DropDownItems.Count > 0)
            {
                lorvatorConnectToolStripMenuItem.DropDownItems.RemoveAt(0);
            }

            List<QPLFile> qplFiles = qplFileManager.GetFiles();
            // The ID starts as Guid.Empty and takes the signed-in account's online ID only when
            // authenticated.
            Guid? userID = new Guid?(Guid.Empty);
            if (Interact.WebServices.APOWSManager.IsAuthenticated)
                userID = Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation.OnlineID;

            ToolStripTextBox localLabel = new ToolStripTextBox();
            localLabel.Text = "Local Classes";
            localLabel.Font = new System.Drawing.Font(localLabel.Font, System.Drawing.FontStyle.Bold);
            localLabel.ReadOnly = true;
            lorvatorConnectToolStripMenuItem.DropDownItems.Add(localLabel);
            foreach (QPLFile qpl in qplFiles)
            {
                // Files missing from disk are skipped. Of the rest, a class is listed when its
                // teacher ID equals the signed-in user's, when no user ID is available, or when
                // the file has no teacher ID. A class owned by another teacher is hidden once
                // someone is signed in.
                if (File.Exists(qpl.FilePath))
                {
                    if (userID != null && userID.Value != Guid.Empty && qpl.OnlineTeacherID != null && userID == qpl.OnlineTeacherID ||
                        userID == null || userID.Value == Guid.Empty || qpl.OnlineTeacherID == null)
                    {
                        ParticipantList list = new ParticipantList(qpl.FilePath);
                        string className = list.ClassName;
                        // Falls back to the file name, so "Class 7A.qpl" with no class name shows
                        // as "Class 7A".
                        if (className == string.Empty)
                            className = Path.GetFileNameWithoutExtension(qpl.FilePath);
                        ToolStripMenuItem aClass = new ToolStripMenuItem(className);
                        // The QPLFile in Tag is read both by ConnectClassMenuItem_Click and by the
                        // parent menu's DropDownItemClicked handler, and both run for one click.
                        aClass.Tag = qpl;
                        aClass.Click += new EventHandler(ConnectClassMenuItem_Click);
                        if (!lorvatorConnectToolStripMenuItem.DropDownItems.Contains(aClass))
                        {
                            lorvatorConnectToolStripMenuItem.DropDownItems.Add(aClass);
                        }
                    }
                }
            }
        }

        public void APOFillOnlineClassLists()
        {
            // Runs either on fillClassThread, started by the Load handler, or on the UI thread
            // from the online settings menu. Every control change goes through Invoke when
            // required.
            try
            {
                // A sign-in prompt appears when not authenticated. If still not signed in
                // afterwards, only the online settings menu is made visible.
                if (!Interact.WebServices.APOWSManager.IsAuthenticated)
                    Interact.WebServices.Helpers.ShowAuthenticationDialog(this, new Point?(new Point(Location.X, Location.Y)), null);

                if (Interact.WebServices.APOWSManager.IsAuthenticated && qplFileManager != null)
                {                    
                    List<QPLFile> onlineFiles = qplFileManager.GetOnlineClasses(this);
                    if (this.InvokeRequired)
                        this.Invoke((MethodInvoker)(() => { UpdateClassListUI(onlineFiles); }));
                    else
                        UpdateClassListUI(onlineFiles);
                }
                if (this.InvokeRequired)
                    this.Invoke((MethodInvoker)(() => { actionPointOnlineSettingsToolStripMenuItem.Visible = true; }));
                else
                    actionPointOnlineSettingsToolStripMenuItem.Visible = true;
            }
            catch (ThreadAbortException)
            { 
                //do nothing
            }
            finally
            {
                // Cleared on every exit, including the abort from OnFormClosing, which the catch
                // above swallows. This stops OnFormClosing from aborting a thread that has already
                // finished.
                fillClassThread = null;
            }
        }

        private void UpdateClassListUI(List<QPLFile> onlineFiles)
        {
            // Online entries from an earlier fill are removed first, so repeated fills do not
            // stack. They are recognised by the "OnlineTag" string on the separator and header, or
            // by a QPLFile tag with no file path. Local entries keep their paths and stay.
            List<ToolStripItem> stuffToRemove = new List<ToolStripItem>();
            foreach (var aMenuItem in lorvatorConnectToolStripMenuItem.DropDownItems)
            {
                ToolStripItem item = aMenuItem as ToolStripItem;
                if (item.Tag != null && (item.Tag.ToString() == "OnlineTag" || (item.Tag is QPLFile && ((QPLFile)item.Tag).FilePath == null)))
                    stuffToRemove.Add(item);
            }
            foreach (ToolStripItem remove in stuffToRemove)
                lorvatorConnectToolStripMenuItem.DropDownItems.Remove(remove);

            // The separator and "Online Classes" header are added only when at least one online
            // class came back.
            if (onlineFiles.Count > 0)
            {
                ToolStripSeparator onlineBreak = new ToolStripSeparator();
                lorvatorConnectToolStripMenuItem.DropDownItems.Add(onlineBreak);
                onlineBreak.Tag = "OnlineTag";
                ToolStripTextBox onlineLabel = new ToolStripTextBox();
                onlineLabel.Text = "Online Classes";
                onlineLabel.Tag = "OnlineTag";
                onlineLabel.Font = new System.Drawing.Font(onlineLabel.Font, System.Drawing.FontStyle.Bold);
                onlineLabel.ReadOnly = true;
                lorvatorConnectToolStripMenuItem.DropDownItems.Add(onlineLabel);
            }
            foreach (QPLFile qpl in onlineFiles)
            {
                ToolStripMenuItem aClass = new ToolStripMenuItem(qpl.ClassName);
                // Clearing FilePath marks the entry as online. The next fill removes it because of
                // this, and GetSessionKeysForClass and the OK handler download its participants
                // instead of reading a file.
                qpl.FilePath = null;
                aClass.Tag = qpl;
                aClass.Click += new EventHandler(ConnectClassMenuItem_Click);
                if (!lorvatorConnectToolStripMenuItem.DropDownItems.Contains(aClass))
                {
                    lorvatorConnectToolStripMenuItem.DropDownItems.Add(aClass);
                }
            }
            if (lorvatorConnectToolStripMenuItem.DropDownItems.Count == 0)
            {
                lorvatorConnectToolStripMenuItem.Visible = false;
            }
            else
            {
                lorvatorConnectToolStripMenuItem.Visible = true;
            }
            // Enabled again here because the Load handler disables the menu while the worker fills
            // it.
            lorvatorConnectToolStripMenuItem.Enabled = true;
        }

        private void ConnectClassMenuItem_Click(object sender, EventArgs e)
        {
            // An online-enabled class forces adding participants off and locks it. Other classes
            // unlock it without changing its value. The class's participant list is then loaded
            // and its virtual sessions looked up.
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                QPLFile qpl = item.Tag as QPLFile;
                if (qpl != null)
                {
                    if (qpl.OnlineEnabled)
                    {
                        checkBoxAddParticipants.Checked = false;
                        checkBoxAddParticipants.Enabled = false;
                    }
                    else
                    {
                        checkBoxAddParticipants.Enabled = true;
                    }
                    GetSessionKeysForClass(qpl);
                }
            }
        }

        public ParticipantList CreateParticipantListOnline(Guid onlineID, string name)
        {
            // Participants are numbered from 1 in the order the service returns them, so three
            // participants get 1, 2 and 3. Each also keeps its online SystemID.
            int cntr = 1;
            ParticipantList pl = new ParticipantList();

            try
            {
                pl.OnlineClassID = onlineID.ToString();
                pl.TeacherID = Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation.OnlineID.Value.ToString();
                pl.TeacherName = string.Format("{0} {1}",
                    Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation.FirstName,
                    Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation.LastName);
                pl.ClassName = name;

                List<Interact.WebServices.APOWS.Participant> cls = qplFileManager.GetParticipantsForOnlineClass(onlineID);
                foreach (Interact.WebServices.APOWS.Participant c in cls)
                {
                    // The participant ID is converted to an int. A failure here reaches the catch
                    // below and makes the method return null.
                    Participant student = pl.CreateParticipant(Convert.ToInt32(c.ParticipantID), cntr++, c.FirstName, c.LastName);
                    student.OnlineID = c.SystemID;
                }
            }
            catch (Exception)
            {
                // Any failure, a missing signed-in account included, would leave a partly built
                // list, so null is returned.
                return null;
            }
            return pl;
        }

        private void buttonBrowseCSV_Click(object sender, EventArgs e)
        {
            // Starts in the "Participant Lists" folder beside the executable. After a file is
            // chosen, the class size box is disabled and the list is loaded into the settings. The
            // login handler then re-checks whether adding participants is allowed for an online
            // class, and the auto save name is rebuilt because it contains the list's file name.
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.InitialDirectory = ExecutingPath + "\\Participant Lists";
            dlg.Filter = "Lorvator Participant List (*.QPL)|*.QPL|All Files (*.*)|*.*";
            if (DialogResult.Cancel == dlg.ShowDialog())
                return;

            textBoxAnonSize.Enabled = false;
            comboBoxParticipantList.Text = dlg.FileName;
            PresentationSettings.SessionSettings.ParticipantList = new ParticipantList(dlg.FileName);
            checkBoxUseLogin_CheckedChanged(this, null);
            UpdateAutoSaveLocation();

            // Virtual sessions are looked up with a second list loaded from the same file. That
            // lookup may fill in and save a missing teacher or class name.
            GetSessionKeysForClass(new ParticipantList(dlg.FileName));
        }

        private void buttonBrowseSave_Click(object sender, EventArgs e)
        {
            // Index 2 is folder-based auto save, so the button picks a folder. Any other index
            // picks one results file, starting in Documents, and switches the mode to Normal.
            if (comboBoxSaveLocation.SelectedIndex == 2)
            {
                GetAutoSaveLocation();
            }
            else
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                dlg.Filter = "Actionpoint Results (*.QRX)|*.QRX||";
                if (DialogResult.Cancel == dlg.ShowDialog())
                    return;

                comboBoxSaveLocation.Text = dlg.FileName;
                saveAction = ResultsFileType.Normal;
            }
        }

        private void PresentationSetup_Load(object sender, EventArgs e)
        {
            // Settings are reloaded and the remote-dependent enabling is redone, because they may
            // differ from when the constructor ran or from an earlier showing of the form.
            Settings.Reload();
            if (Settings.NoRemotes)
            {
                groupBox2.Enabled = false;
                groupBox4.Enabled = false;
                checkBoxFeedback.Enabled = false;
                checkBoxChangeAnswer.Enabled = false;
                checkBoxUseVirtualRemotes.Enabled = false;
                comboBoxVirtualRemotes.Enabled = false;
            }
            else
            {
                groupBox2.Enabled = true;
                groupBox3.Enabled = true;
                groupBox4.Enabled = true;
            }
            this.Cursor = Cursors.WaitCursor;
            // Reset here so that only a Quandary selection, made by the type change handler below,
            // can turn it back on.
            presentationSettings.GameSettings.IsQuandaryGameOn = false;

            //Images dir inside FlashGraph folder
            var path = Path.Combine(Path.GetDirectoryName(this.GetType().Assembly.Location), @"FlashGraph\" + txtHtmlGraphFilenameSmallpic.Text);
            // The chart preview is loaded only when the small picture file named in its box exists
            // under FlashGraph beside the assembly.
            if (File.Exists(path))
            {
                picGraph.Load(path);
                picGraph.Update();
            }

            try
            {
                var SynaptiqSetupPath = System.IO.Path.GetDirectoryName(this.GetType().Assembly.Location) +
                                        @"/Lorvator.Synaptiqs.Main.exe";
                // The question tab is removed when the Synaptiqs executable is not found beside
                // the assembly.
                if (!System.IO.File.Exists(SynaptiqSetupPath))
                {
                    tabControl1.TabPages.Remove(tabPageQuestion);
                }

                if (comboBoxTimer.Items.Count > 0)
                    comboBoxTimer.SelectedIndex = 0;

                checkBoxUseLogin_CheckedChanged(this, null);

                // FillPresentationTypes selects the first entry. The handler is then called
                // directly so the dependent controls follow that entry even when no change event
                // fired.
                FillPresentationTypes();
                comboBoxPresentationType_SelectedIndexChanged(this, null);

                // In wireless mode, login is required and its check box is locked on.
                if (Settings.NetworkMode == NetworkMode.Wireless)
                {
                    labelHostMode.Text = SharedLocalizer.GetStringID(StringID.SessionIDMode);
                    checkBoxUseLogin.Checked = true;
                    checkBoxUseLogin.Enabled = false;
                }
                else
                {
                    labelHostMode.Text = SharedLocalizer.GetStringID(StringID.SessionIDModePartition);
                }
                // With the connect client, local classes are listed at once. If the client returns
                // a user name and password, online classes are fetched on a worker thread, and the
                // connect menu stays disabled until UpdateClassListUI enables it. Connection
                // errors are only traced.
                if (ActionPoint.IsConnect())
                {
                    GetLocalClassLists();
                    try
                    {
                        Lorvator.ActionPoint.Remoting.LorvatorConnectClient connect = new Remoting.LorvatorConnectClient();
                        connect.Connect();
                        var remoteCredentials = connect.Client.GetCredentials();
                        connect.Close();
                        if (remoteCredentials != null && remoteCredentials.UserName != null && remoteCredentials.Password != null)
                        {
                            Interact.WebServices.APOWSManager.IsNetworkEstablished = true;
                            lorvatorConnectToolStripMenuItem.Enabled = false;
                            fillClassThread = new Thread(new ThreadStart(APOFillOnlineClassLists));
                            fillClassThread.Start();
                        }
                    }
                    catch (Exception exc)
                    {
                        System.Diagnostics.Trace.WriteLine(exc.Message.ToString());
                    }
                }
                this.Cursor = Cursors.Default;
                var name = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
            }
            catch (Exception ex)
            {
                // Any other failure during loading restores the cursor and shows the full
                // exception text to the user.
                this.Cursor = Cursors.Default;
                string s = "ERROR 3214: " + ex.ToString();
                System.Diagnostics.Trace.WriteLine(s);
                MessageBox.Show(s);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Stops an online class fill that is still running, so it cannot call Invoke on a form
            // that is closing.
            if (fillClassThread != null)
                fillClassThread.Abort();
            base.OnFormClosing(e);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // check if there are any checked hosts.
            if (listViewHosts.Items.Count == 0 && !Settings.NoRemotes && !checkBoxUseVirtualRemotes.Checked)
            {
                // An empty host list blocks OK unless remotes are off or virtual remotes are in
                // use. Nothing is applied and the dialog stays open.
                MessageBox.Show("No hosts found. Please check the connection to the computer or check the 'Do Not use Remotes' checkbox.");
            }
            else
            {
                //make sure Quandary topics set
                if (presentationSettings.GameSettings.IsQuandaryGameOn && 
                    presentationSettings.GameSettings.QuandaryTopicsManager.QuandaryTopicsStore == null)
                {
                    // With Quandary selected and no topics stored, the game settings form must
                    // return OK before OK can continue.
                    if (!OpenGameSetting()) return;
                }

                // check if participant list has been selected
                ToolStripItem selItem = comboBoxParticipantList.Tag as ToolStripMenuItem;
                // ApplySettings copies the class size box for every list type, so its text must
                // be a number.
                int anon;
                if (!int.TryParse(textBoxAnonSize.Text, out anon))
                {
                    MessageBox.Show(SharedLocalizer.GetStringID((int)Strings.Error.Invalid), SharedLocalizer.GetStringID(StringID.Error));
                    return;
                }
                if (selItem == anonymousToolStripMenuItem)
                {
                    // The check uses the size typed in the box, which ApplySettings saves; 16000
                    // passes and 16001 is refused.
                    if (anon > 16000)
                    {
                        MessageBox.Show(SharedLocalizer.GetStringID(StringID.ErrorMsgStringAnonymousClassSize), SharedLocalizer.GetStringID(StringID.Error));
                        return;
                    }
                }

                // With a file list chosen, an empty box is refused only when participants may not
                // be added, and a non-empty box must name an existing file. The menu item text
                // left behind by a failed load falls into the second case.
                if (!checkBoxAddParticipants.Checked &&
                    selItem == browseForFileToolStripMenuItem &&
                    comboBoxParticipantList.Text.Length == 0)
                {
                    MessageBox.Show(SharedLocalizer.GetStringID(StringID.Setup_BrowsePlease), SharedLocalizer.GetStringID(StringID.Error));
                    return;
                }
                else if (selItem == browseForFileToolStripMenuItem &&
                         comboBoxParticipantList.Text.Length > 0 &&
                         !File.Exists(comboBoxParticipantList.Text))
                {
                    MessageBox.Show(SharedLocalizer.GetStringID(StringID.Setup_FileNotFind), SharedLocalizer.GetStringID(StringID.Error));
                    return;
                }
                // These checks run for every mode except None. If the Tag still holds a name
                // containing "browse", no folder was chosen yet, so the selection handler is
                // called again to prompt. If the name still contains it afterwards, OK is refused.
                if (saveAction != ResultsFileType.None)
                {
                    // check if they selected a path if auto-save is selected.
                    if (labelAutoSave.Tag != null)
                        if (labelAutoSave.Tag.ToString().ToLower().Contains("browse"))
                            comboBoxSaveLocation_SelectedIndexChanged(this, null);
                    if (comboBoxSaveLocation.SelectedIndex != 0)
                        if (labelAutoSave.Tag != null)
                            if (labelAutoSave.Tag.ToString().ToLower().Contains("browse"))
                            {
                                MessageBox.Show("There is a problem with your save path - please reselect where you would like to save your results", "Error");
                                return;
                            }

                    if (saveAction == ResultsFileType.Normal)
                    {
                        string file = comboBoxSaveLocation.Text;
                        string dir = Path.GetDirectoryName(file);
                        if (!Directory.Exists(dir))
                        {
                            MessageBox.Show(SharedLocalizer.GetStringID(StringID.Setup_WrongDirectory), SharedLocalizer.GetStringID(StringID.Error));
                            return;
                        }
                    }

                    // For Normal, the path is the combo box text; for auto save modes, it is the
                    // generated name. Its folder must exist except for remote results, and an
                    // existing file needs the user's OK before it is overwritten.
                    string autoSavePath = comboBoxSaveLocation.Text;
                    if (saveAction == ResultsFileType.AutoName || saveAction == ResultsFileType.LiveClassAutoSave)
                    {
                        if (labelAutoSave.Tag == null)
                        {
                            MessageBox.Show(SharedLocalizer.GetStringID(StringID.Setup_WrongDirectory), SharedLocalizer.GetStringID(StringID.Error));
                            return;
                        }
                        autoSavePath = labelAutoSave.Tag.ToString();
                    }

                    if (saveAction != ResultsFileType.UseRemoteResults && !Directory.Exists(Path.GetDirectoryName(autoSavePath)))
                    {
                        MessageBox.Show(SharedLocalizer.GetStringID(StringID.Setup_WrongAutoSaveDirectory), SharedLocalizer.GetStringID(StringID.Error));
                        return;
                    }

                    if (saveAction != ResultsFileType.UseRemoteResults && File.Exists(autoSavePath))
                    {
                        if (DialogResult.Cancel == MessageBox.Show(SharedLocalizer.GetStringID(StringID.FileAlreadyExist),
                            SharedLocalizer.GetStringID(StringID.Error),
                            MessageBoxButtons.OKCancel,
                            MessageBoxIcon.Warning))
                            return;
                    }
                }

                // External lists are built from whatever the combo box Tag holds: class data from
                // a virtual presentation, a local QPL file, or an online class downloaded now.
                // Online classes switch adding participants off, and online-enabled ones are
                // marked to upload automatically.
                if (loadAction == ParticipantListType.External)
                {
                    Interact.WebServices.VirtualPresentation.Class classInfo = comboBoxParticipantList.Tag as Interact.WebServices.VirtualPresentation.Class;
                    if (classInfo != null)
                    {
                        PresentationSettings.SessionSettings.ParticipantList = new ParticipantList(classInfo.ClassQPLData);
                    }
                    QPLFile qplFile = comboBoxParticipantList.Tag as QPLFile;
                    if (qplFile != null)
                    {
                        if (qplFile.OnlineClassID != null)
                            checkBoxAddParticipants.Checked = false;
                        if (qplFile.FilePath != null)
                        {
                            PresentationSettings.SessionSettings.ParticipantList = new ParticipantList(qplFile.FilePath);
                        }
                        else
                        {
                            if (qplFile.OnlineClassID != null)
                            {
                                ParticipantList online = CreateParticipantListOnline(qplFile.OnlineClassID.Value, qplFile.ClassName);
                                // A failed download is reported, and the dialog stays open.
                                if (online == null)
                                {
                                    MessageBox.Show(SharedLocalizer.GetStringID((int)Strings.Error.ParticipantFile), SharedLocalizer.GetStringID(StringID.Error));
                                    return;
                                }
                                PresentationSettings.SessionSettings.ParticipantList = online;
                                PresentationSettings.SessionSettings.ParticipantList.ClassID = qplFile.OnlineClassID.Value.ToString();
                            }
                        }
                        if (qplFile.OnlineEnabled)
                        {
                            PresentationSettings.SessionSettings.ParticipantList.AutoUpload = true;
                        }
                    }
                }
                // ApplySettings runs after the checks above, and DialogResult is set only after it
                // returns.
                ApplySettings();
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void listViewHosts_MouseDown(object sender, MouseEventArgs e)
        {
            // Any press in the list hides the editor. The mouse up handler shows it again when the
            // release lands in an editable cell.
            textBox1.Visible = false;
        }

        private void listViewHosts_MouseUp(object sender, MouseEventArgs e)
        {
            // Places textBox1 over the user session ID cell (column 2) of the clicked row. A click
            // off any row or inside column 0 only hides the editor, and a row scrolled so far left
            // that column 1 is out of view is ignored.
            lvItem = listViewHosts.GetItemAt(e.X, e.Y);
            if (lvItem == null || e.X < listViewHosts.Columns[0].Width)
            {
                textBox1.Visible = false;
            }
            else
            {
                System.Drawing.Rectangle rc = lvItem.Bounds;
                if (rc.Left + listViewHosts.Columns[1].Width < 0)
                {
                    return;
                
                }
                // A negative Left means the list is scrolled sideways, so the editor width is
                // reduced by the hidden part.
                if (rc.Left < 0)
                {
                    if (rc.Left + listViewHosts.Columns[2].Width > listViewHosts.Width)
                    {
                        rc.Width = listViewHosts.Width;
                        rc.X = listViewHosts.Columns[0].Width + listViewHosts.Columns[1].Width;
                    }
                    else
                    {
                        rc.Width = listViewHosts.Columns[2].Width + rc.Left;
                        rc.X = listViewHosts.Columns[0].Width + listViewHosts.Columns[1].Width + 2;
                    }
                }
                else
                    if (listViewHosts.Columns[2].Width > listViewHosts.Width)
                    {
                        rc.Width = listViewHosts.Width;
                    }
                    else
                    {
                        // Without sideways scrolling, the editor starts 2 pixels after columns 0
                        // and 1 and takes column 2's width.
                        rc.Width = listViewHosts.Columns[2].Width;
                        rc.X = listViewHosts.Columns[0].Width + listViewHosts.Columns[1].Width + 2;
                    }
                // Converts to the form's coordinates. With columns 0 and 1 at 80 and 60 wide,
                // column 2 at 70 wide, the list at (10, 20) and the row at Y 30, the editor goes
                // to X 152 and Y 50 with width 70.
                rc.Y = rc.Y + listViewHosts.Bounds.Y;
                rc.X = rc.X + listViewHosts.Bounds.X;
                textBox1.Bounds = rc;
                textBox1.Text = lvItem.SubItems[2].Text;
                textBox1.Visible = true;
                textBox1.BringToFront();
                textBox1.Focus();
            }
        }

        private void textBox1_Leave(object sender, EventArgs e)
        {
            // Losing focus commits the edited text to the row's cell. A null lvItem skips the
            // commit, which the Escape branch below relies on.
            if (lvItem == null) return;
            lvItem.SubItems[2].Text = textBox1.Text;
            textBox1.Visible = false;
        }

        private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                // Escape clears lvItem while hiding the box, so the Leave raised as focus moves
                // away finds null and discards the edit. The row is restored afterwards so later
                // commits still have a target.
                case (char)27:
                    {
                        ListViewItem it = lvItem;
                        lvItem = null;
                        textBox1.Visible = false;
                        lvItem = it;
                    }
                    break;
                // Enter only hides the box. The Leave that follows as focus moves away commits the
                // text.
                case '\r':
                    textBox1.Visible = false;
                    break;
            }
        }

        private void checkBoxAddParticipants_CheckedChanged(object sender, EventArgs e)
        {
            // Passes the add-participants state to the advanced dialog's confirm user ID option.
            advanced.SetConfirmUserID(checkBoxAddParticipants.Checked);
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // ApplySettings needs what OK makes sure of: a timer and class size that are numbers
            // and, for auto save, a chosen folder. A menu click takes no focus, so the timer box
            // is checked here as leaving it would.
            textBoxGlobalTimer_Validating(this, null);
            int anon;
            if (!int.TryParse(textBoxAnonSize.Text, out anon))
            {
                MessageBox.Show(SharedLocalizer.GetStringID((int)Strings.Error.Invalid), SharedLocalizer.GetStringID(StringID.Error));
                return;
            }
            if ((saveAction == ResultsFileType.AutoName || saveAction == ResultsFileType.LiveClassAutoSave) && labelAutoSave.Tag == null)
            {
                MessageBox.Show(SharedLocalizer.GetStringID(StringID.Setup_WrongDirectory), SharedLocalizer.GetStringID(StringID.Error));
                return;
            }
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "ActionPoint Configuration (*.Config)|*.Config||";
                dlg.DefaultExt = "Config";
                if (System.Windows.Forms.DialogResult.Cancel == dlg.ShowDialog())
                    return;
                // Settings are applied only after a file is chosen, so cancelling the dialog
                // changes nothing. ApplySettings also saves the default file before the export
                // copy is written.
                ApplySettings();

                presentationSettings.Save(dlg.FileName);
            }
        }

        private void buttonLoad_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "ActionPoint Configuration (*.Config)|*.Config||";
                dlg.DefaultExt = "Config";
                if (System.Windows.Forms.DialogResult.Cancel == dlg.ShowDialog())
                    return;
                // The setter runs InitializeSettings, so every control is refreshed from the
                // loaded file.
                PresentationSettings = PresentationSettings.FromFile(dlg.FileName);
            }
        }

        private void FillPresentationTypes()
        {
            // The stored type restricts which entries appear. OnlySelfPaced and OnlyNormal each
            // give a single entry, switch the type to SelfPaced or Normal, turn off virtual
            // remotes and remove the chart tab. Otherwise Plain always comes first and the
            // remaining entries depend on the stored type.
            comboBoxPresentationType.Items.Clear();
            selfFormingListRequiresLoginToolStripMenuItem.Visible = true;
            if (PresentationSettings.SessionSettings.PresentationType == PresentationType.OnlySelfPaced)
            {
                comboBoxPresentationType.Items.Clear();
                comboBoxPresentationType.Items.Add(SharedLocalizer.GetStringID(StringID.PresentationTypeEmbedded));
                checkBoxUseVirtualRemotes.Checked = false;
                checkBoxUseVirtualRemotes.Enabled = false;
                comboBoxVirtualRemotes.Enabled = false;
                checkBoxShowAnswerInChart.Checked = false;
                PresentationSettings.SessionSettings.PresentationType = PresentationType.SelfPaced;
                tabControl1.TabPages.Remove(tabPageChart);
            }
            else
                if (PresentationSettings.SessionSettings.PresentationType == PresentationType.OnlyNormal)
                {
                    comboBoxPresentationType.Items.Clear();
                    comboBoxPresentationType.Items.Add(SharedLocalizer.GetStringID(StringID.PresentationTypeGC));
                    checkBoxUseVirtualRemotes.Checked = false;
                    checkBoxUseVirtualRemotes.Enabled = false;
                    comboBoxVirtualRemotes.Enabled = false;
                    checkBoxShowAnswerInChart.Checked = false;
                    PresentationSettings.SessionSettings.PresentationType = PresentationType.Normal;
                    tabControl1.TabPages.Remove(tabPageChart);
                    selfFormingListRequiresLoginToolStripMenuItem.Visible = false;
                }
                else
                {
                    comboBoxPresentationType.Items.Add(SharedLocalizer.GetStringID(StringID.PresentationTypePlain));
                    // AutoPilotLimited and Spontaneous get only Plain. AutoPilot is offered unless
                    // the type is NoAutoPilot or Synaptiqs. Embedded is offered unless the type is
                    // AutoPilot, SelfPacedBasic or Synaptiqs. Games are offered unless the type is
                    // NoGames or SelfPacedBasic.
                    if (PresentationSettings.SessionSettings.PresentationType != PresentationType.AutoPilotLimited &&
                        PresentationSettings.SessionSettings.PresentationType != PresentationType.Spontaneous)
                    {
                        if (PresentationSettings.SessionSettings.PresentationType != PresentationType.NoAutoPilot &&
                            PresentationSettings.SessionSettings.PresentationType != PresentationType.Synaptiqs)
                            comboBoxPresentationType.Items.Add(SharedLocalizer.GetStringID(StringID.PresentationTypeAutoPilot));
                        if (PresentationSettings.SessionSettings.PresentationType != PresentationType.AutoPilot &&
                            PresentationSettings.SessionSettings.PresentationType != PresentationType.SelfPacedBasic &&
                            PresentationSettings.SessionSettings.PresentationType != PresentationType.Synaptiqs)
                        {
                            comboBoxPresentationType.Items.Add(SharedLocalizer.GetStringID(StringID.PresentationTypeEmbedded));
                        }
                        if (PresentationSettings.SessionSettings.PresentationType != PresentationType.NoGames &&
                            PresentationSettings.SessionSettings.PresentationType != PresentationType.SelfPacedBasic)
                        {
                            // Games come from the "games" folder beside the assembly. Each is
                            // shown as the localized game prefix, ": " and the game's name, a form
                            // that ApplySettings and the type handler take apart again.
                            string gameFolder = Path.Combine(Path.GetDirectoryName(this.GetType().Assembly.Location), "games");
                            Lorvator.Flash.ExternalInterface.FlashGames games = new Lorvator.Flash.ExternalInterface.FlashGames();
                            System.Collections.ArrayList gameList = games.GetGames(gameFolder);
                            if (gameList != null)
                            {
                                for (int i = 0; i < gameList.Count; ++i)
                                {
                                    // Hide Quandary for Synaptiqs presentations
                                    if (PresentationSettings.SessionSettings.PresentationType == PresentationType.Synaptiqs)
                                    {
                                        if (gameList[i].ToString() == "Quandary")
                                            continue;
                                    }

                                    comboBoxPresentationType.Items.Add(
                                        SharedLocalizer.GetStringID(StringID.PresentationTypeGame) +
                                        ": " + gameList[i].ToString()
                                    );
                                }
                            }
                        }
                    }
                }
            // Spontaneous presentations lock the previous slide option after remembering its
            // value, which ApplySettings restores before saving.
            if (PresentationSettings.SessionSettings.PresentationType == PresentationType.Spontaneous)
            {
                isSpontaneous = true;
                prvAllowPreviousSlide = advanced.AllowPreviousSlide;
                advanced.AllowPreviousSlideEnabled = false;
            }

            // The first entry is always selected, and the change handler maps its label back to a
            // presentation type.
            comboBoxPresentationType.SelectedIndex = 0;
        }

        private void tabPage3_Click(object sender, EventArgs e)
        {

        }

        private void advancedSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog is translated each time before it is shown. Its values stay in the dialog
            // until ApplySettings copies them.
            advanced.Translate(SharedLocalizer);
            advanced.ShowDialog();
        }

        private void contextMenuStripParticipants_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Also called directly from InitializeSettings. The class size box and browse button
            // start disabled, and each branch enables what its mode needs. The clicked item is
            // kept in the Tag that the OK handler compares against.
            textBoxAnonSize.Enabled = false;
            buttonBrowseCSV.Enabled = false;
            comboBoxParticipantList.Tag = e.ClickedItem;

            if (e.ClickedItem == anonymousToolStripMenuItem)
            {
                // Anonymous lists turn login off and lock it, and lock adding participants on.
                // Virtual sessions are looked up for an anonymous list of the saved class size
                // rather than the size typed in the box.
                loadAction = ParticipantListType.Anonymous;
                checkBoxUseLogin.Checked = false;
                checkBoxUseLogin.Enabled = false;
                textBoxAnonSize.Enabled = true;
                if (comboBoxSaveLocation.SelectedIndex == 2)
                    UpdateAutoSaveLocation();
                checkBoxAddParticipants.Enabled = true;
                checkBoxAddParticipants.Checked = true;
                checkBoxAddParticipants.Enabled = false;
                GetSessionKeysForClass(new ParticipantList(presentationSettings.SessionSettings.AnonymousClassSize));
                if (Settings.NetworkMode == NetworkMode.Wireless)
                {
                    checkBoxAddParticipants.Checked = true;
                    checkBoxAddParticipants.Enabled = false;
                }

                loadAction = ParticipantListType.Anonymous;
                comboBoxParticipantList.Text = e.ClickedItem.Text;
                // Index 3 is run through its handler again, so the default results folder and
                // LiveClassAutoSave are applied once more.
                if (comboBoxSaveLocation.SelectedIndex == 3)
                {
                    comboBoxSaveLocation_SelectedIndexChanged(this, null);
                }
            }
            else 
                if (e.ClickedItem == selfFormingListRequiresLoginToolStripMenuItem)
                {
                    // Self-forming lists require both login and adding participants, and both are
                    // locked on.
                    loadAction = ParticipantListType.SelfPopulating;
                    checkBoxUseLogin.Checked = true;
                    checkBoxAddParticipants.Checked = true;
                    checkBoxUseLogin.Enabled = false;
                    checkBoxAddParticipants.Enabled = false;
                    if (comboBoxSaveLocation.SelectedIndex == 2)
                        UpdateAutoSaveLocation();

                    loadAction = ParticipantListType.SelfPopulating;
                    comboBoxParticipantList.Text = e.ClickedItem.Text;
                    GetSessionKeysForClass(new ParticipantList(presentationSettings.SessionSettings.AnonymousClassSize));
                    if (comboBoxSaveLocation.SelectedIndex == 3)
                    {
                        comboBoxSaveLocation_SelectedIndexChanged(this, null);
                    }
                }
                else
                    if (e.ClickedItem == browseForFileToolStripMenuItem)
                    {
                        // A file list unlocks login, adding participants and the browse button.
                        // The list itself is picked later in buttonBrowseCSV_Click.
                        loadAction = ParticipantListType.ParticipantList;
                        checkBoxAddParticipants.Enabled = true;
                        checkBoxUseLogin.Enabled = true;
                        buttonBrowseCSV.Enabled = true;
                        loadAction = ParticipantListType.ParticipantList;
                        comboBoxParticipantList.Text = e.ClickedItem.Text;
                    }
                    else
                    {
                        // Any other item counts as an external class. It is used only when the
                        // combo box's selected item is a QPLFile, and the clicked item's Tag then
                        // replaces the Tag set above.
                        loadAction = ParticipantListType.External;
                        QPLFile qpl = comboBoxParticipantList.SelectedItem as QPLFile;
                        if (qpl != null)
                        {
                            checkBoxUseLogin.Enabled = true;
                            buttonBrowseCSV.Enabled = false;
                            loadAction = ParticipantListType.External;
                            comboBoxParticipantList.Text = e.ClickedItem.Text;
                            comboBoxParticipantList.Tag = e.ClickedItem.Tag;
                            GetSessionKeysForClass(qpl);
                        }
                    }
            // The auto save name contains the list name, so it is rebuilt for both auto save
            // entries.
            if (comboBoxSaveLocation.SelectedIndex == 2 || comboBoxSaveLocation.SelectedIndex == 3)
                UpdateAutoSaveLocation();
        }

        private void comboBoxSaveLocation_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Maps the index to a results mode: 0 or no selection is None, 1 is Normal, 2 is
            // AutoName, 4 is UseRemoteResults, and any other index, in practice 3, is
            // LiveClassAutoSave in the default results folder. The label is hidden first and shown
            // again by the auto save branches.
            labelAutoSave.Visible = false;
            if (comboBoxSaveLocation.SelectedIndex == 0 || comboBoxSaveLocation.SelectedIndex == -1)
            {
                buttonBrowseSave.Enabled = false;
                saveAction = ResultsFileType.None;
            }
            else
                if (comboBoxSaveLocation.SelectedIndex == 1)
                {
                    buttonBrowseSave.Enabled = true;
                    saveAction = ResultsFileType.Normal;
                }
                else
                    if (comboBoxSaveLocation.SelectedIndex == 2)
                    {
                        // The folder picker is skipped while InitializeSettings is making this
                        // selection.
                        if (!DontAutoUpdate)
                            GetAutoSaveLocation();
                        saveAction = ResultsFileType.AutoName;
                    }
                    else
                        if (comboBoxSaveLocation.SelectedIndex == 4)
                        {
                            buttonBrowseSave.Enabled = false;
                            saveAction = ResultsFileType.UseRemoteResults;
                        }
                        else
                        {
                            buttonBrowseSave.Enabled = false;
                            labelAutoSave.Visible = true;
                            SetAutoSaveLocation(Lorvator.IO.IO.DefaultResultsFolder);
                            saveAction = ResultsFileType.LiveClassAutoSave;
                        }
        }

        private void comboBoxTimer_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the third timer entry allows a typed timer value.
            if (comboBoxTimer.SelectedIndex == 2)
                textBoxGlobalTimer.Enabled = true;
            else
                textBoxGlobalTimer.Enabled = false;
        }

        private void GetAutoSaveLocation()
        {
            // Cancelling the picker leaves any earlier path in the label's Tag, so the previous
            // folder stays in effect.
            labelAutoSave.Visible = true;
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.Description = SharedLocalizer.GetStringID(StringID.AutoSaveLocationDescription);
            dlg.ShowNewFolderButton = true;
            if (DialogResult.OK == dlg.ShowDialog())
            {
                SetAutoSaveLocation(dlg.SelectedPath);
            }
        }

        private void UpdateAutoSaveLocation()
        {
            // Keeps the folder of the current path and rebuilds the file name. With no path yet,
            // it only shows the label.
            labelAutoSave.Visible = true;
            if (labelAutoSave.Tag != null)
            {
                string path = labelAutoSave.Tag.ToString();
                string folder = Path.GetDirectoryName(path);
                SetAutoSaveLocation(folder);
            }
        }

        private void SetAutoSaveLocation(string path)
        {
            // The name joins the presentation name, the list's file name, the date and the time.
            // With presentation "Quiz", list "ClassA.qpl" and 7 March at 09:05, it becomes
            // "Quiz_ClassA_307_0905.QRX", because the month has no leading zero.
            path = Path.Combine(
                path,
                PresentationSettings.SessionSettings.PresentationName + "_" +
                Path.GetFileNameWithoutExtension(comboBoxParticipantList.Text) + "_" +
                DateTime.Now.Month.ToString() +
                DateTime.Now.Day.ToString("D2") + "_" +
                DateTime.Now.Hour.ToString("D2") +
                DateTime.Now.Minute.ToString("D2") + ".QRX");
            toolTip1.SetToolTip(labelAutoSave, path);
            // The full path is kept in Tag, where ApplySettings and the OK checks read it. The
            // label shows a shortened form, with the full path in its tooltip.
            labelAutoSave.Tag = path;
            labelAutoSave.Text = CompactString(path, labelAutoSave.Width, labelAutoSave.Font, TextFormatFlags.PathEllipsis);
        }

        private void checkBoxUseLogin_CheckedChanged(object sender, EventArgs e)
        {
            // enable or disable login options.
            if (checkBoxUseLogin.Checked)
            {
                checkBoxShowLoginScreen.Enabled = true;
                checkBoxAddParticipants.Enabled = true;
                checkBoxDenyLoginTimout.Enabled = true;
                textBoxDenyLoginMinutes.Enabled = true;
                labelMinutes.Enabled = true;
            }
            else
            {
                // Turning login off also unchecks the login screen and timeout options, while
                // adding participants keeps its state.
                checkBoxShowLoginScreen.Enabled = false;
                checkBoxShowLoginScreen.Checked = false;
                checkBoxDenyLoginTimout.Enabled = false;
                checkBoxDenyLoginTimout.Checked = false;
                textBoxDenyLoginMinutes.Enabled = false;
                labelMinutes.Enabled = false;
            }
            // Once a list is chosen, an online class forces adding participants off and locks it.
            // The class is recognised from a QPLFile in the Tag, or failing that from an online
            // class ID on the loaded list.
            if (comboBoxParticipantList.Tag != null)
            {
                bool onlineClass = false;
                QPLFile qpl = comboBoxParticipantList.Tag as QPLFile;
                ParticipantList pl = PresentationSettings.SessionSettings.ParticipantList;
                if (qpl != null)
                    onlineClass = qpl.OnlineEnabled;
                else if (pl != null)
                    onlineClass = pl.OnlineClassID != null;
                if (onlineClass)
                {
                    checkBoxAddParticipants.Checked = false;
                    checkBoxAddParticipants.Enabled = false;
                }
                else
                    checkBoxAddParticipants.Enabled = true;
            }
        }

        private string CompactString(string value, int width, Font font, TextFormatFlags flags)
        {
            // MeasureText with ModifyString writes the shortened text into the string it is given,
            // so a copy is passed and the caller's path string is left intact. The text is fitted
            // to a 400-pixel box.
            string result = string.Copy(value);
            TextRenderer.MeasureText(result, font, new Size(400, 0), flags | TextFormatFlags.ModifyString);
            return result;
        }

        private void textBoxGlobalPoints_TextChanged(object sender, EventArgs e)
        {
        }

        private void textBoxGlobalPoints_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void comboBoxPresentationType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Virtual remotes are re-enabled first, then disabled again for Embedded and the GC
            // entry. The entry is matched by its localized label: the GC entry keeps the type set
            // by FillPresentationTypes, and unknown labels become SelfPaced.
            checkBoxUseVirtualRemotes.Enabled = true;
            comboBoxVirtualRemotes.Enabled = true;
            string key = comboBoxPresentationType.SelectedItem.ToString();
            string selectedGame = null;
            if (key == SharedLocalizer.GetStringID(StringID.PresentationTypePlain))
                PresentationSettings.SessionSettings.PresentationType = PresentationType.SelfPaced;
            else if (key == SharedLocalizer.GetStringID(StringID.PresentationTypeAutoPilot))
                PresentationSettings.SessionSettings.PresentationType = PresentationType.AutoPilot;
            else if (key == SharedLocalizer.GetStringID(StringID.PresentationTypeEmbedded))
            {
                checkBoxUseVirtualRemotes.Checked = false;
                checkBoxUseVirtualRemotes.Enabled = false;
                comboBoxVirtualRemotes.Enabled = false;
                PresentationSettings.SessionSettings.PresentationType = PresentationType.SelfPaced;
            }
            else if (key == SharedLocalizer[StringID.PresentationTypeGC])
            {
                checkBoxUseVirtualRemotes.Checked = false;
                checkBoxUseVirtualRemotes.Enabled = false;
                comboBoxVirtualRemotes.Enabled = false;
            }
            else if (key.StartsWith(SharedLocalizer.GetStringID(StringID.PresentationTypeGame) + ": "))
            {
                PresentationSettings.SessionSettings.PresentationType = PresentationType.Game;
                // The game name is whatever follows the prefix and ": " in the label.
                int idx = (SharedLocalizer.GetStringID(StringID.PresentationTypeGame) + ": ").Length;
                selectedGame = key.Substring(idx);
            }
            else
                PresentationSettings.SessionSettings.PresentationType = PresentationType.SelfPaced;

            presentationSettings.GameSettings.IsQuandaryGameOn = false;
            btnGameSetting.Enabled = false;

            if (PresentationSettings.SessionSettings.PresentationType == PresentationType.Game)
            {
                // Quandary is matched ignoring case and is the only game that gets the settings
                // button.
                if (selectedGame.ToLower() == "quandary")
                {
                    presentationSettings.GameSettings.IsQuandaryGameOn = true;
                    btnGameSetting.Enabled = true; 
                    btnGameSetting.Visible = true;
                }
                else
                    btnGameSetting.Visible = false;
            }
            else
            {
                btnGameSetting.Visible = false;
            }

            // The all-slides box is shown only for AutoPilot and only when
            // ShowAutoPilotAllSlidesCheckBox is true.
            checkBoxShowAllSlides.Visible = PresentationSettings.SessionSettings.PresentationType ==
                PresentationType.AutoPilot &&
                showAutoPilotAllSlidesCheckBox;
        }

        private void actionPointOnlineSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Asks for sign-in when needed, then reloads local and online classes, both on the UI
            // thread.
            if (!Interact.WebServices.APOWSManager.IsAuthenticated)
                Interact.WebServices.Helpers.ShowAuthenticationDialog(this);
            GetLocalClassLists();
            APOFillOnlineClassLists();
        }

        private void btnBackgroundFilename_Click(object sender, EventArgs e)
        {
             if (openFileDialogBackground.ShowDialog() == DialogResult.OK)
             {
                 txtBackgroundFilename.Text = openFileDialogBackground.FileName;
             }
        }

        private void openPickGraph()
        {
            // The four chart fields are saved first so that cancelling the picker restores them,
            // including a blank layout ID that was replaced by 0 for the picker.
            var prvScreenSmallPicID = txtScreenSmallPicID.Text; 
            var prvHtmlGraphFilenameSmallpic = txtHtmlGraphFilenameSmallpic.Text;
            var prvScreenLayoutID = txtScreenLayoutID.Text; 
            var prvHtmlGraphFilename = txtHtmlGraphFilename.Text;

            Lorvator.Flash.Graph.Html.frmPickGraph frm = new Lorvator.Flash.Graph.Html.frmPickGraph();
            frm.ScreenSmallPicID = txtScreenSmallPicID.Text;
            if (txtScreenLayoutID.Text == "")
            {
                txtScreenLayoutID.Text = "0";
            }
            frm.ScreenLayoutID = Convert.ToInt32(txtScreenLayoutID.Text);
            frm.ScreenLayoutFilename = txtHtmlGraphFilename.Text;
            frm.ScreenSmallPicFilename = txtHtmlGraphFilenameSmallpic.Text;
            frm.SendToHtml(txtScreenSmallPicID.Text);
            // On OK, the picker's choices are copied back and the preview is reloaded from the
            // FlashGraph folder.
            if (DialogResult.OK == frm.ShowDialog())
            {
                txtScreenSmallPicID.Text = frm.ScreenSmallPicID; 
                txtScreenLayoutID.Text = frm.ScreenLayoutID.ToString(); 
                txtHtmlGraphFilename.Text = frm.ScreenLayoutFilename; 
                txtHtmlGraphFilenameSmallpic.Text = frm.ScreenSmallPicFilename;
                var path = Path.Combine(Path.GetDirectoryName(this.GetType().Assembly.Location), @"FlashGraph\" + txtHtmlGraphFilenameSmallpic.Text);
                picGraph.Load(path);
                picGraph.Update();
            } 
            else
            {
                txtScreenSmallPicID.Text = prvScreenSmallPicID; 
                txtHtmlGraphFilenameSmallpic.Text = prvHtmlGraphFilenameSmallpic;
                txtScreenLayoutID.Text = prvScreenLayoutID; 
                txtHtmlGraphFilename.Text = prvHtmlGraphFilename;
            }
            frm.Dispose();
        }

        private void picGraph_Click(object sender, EventArgs e)
        {
            openPickGraph();    
        }

        private void btnSelectGraph_Click(object sender, EventArgs e)
        {
            openPickGraph();    
        }

        private void chkQuestion_PresentWith_CheckedChanged(object sender, EventArgs e)
        {
            if (chkQuestion_PresentWith.Checked)
            {
                txtQuestion_HowMany.Enabled = true;
                chkQuestion_PreAssessment.Enabled = true;
                chkQuestion_PostAssessment.Enabled = true;
                chkQuestion_Regenerate.Enabled = true;
            }
            else
            {
                txtQuestion_HowMany.Enabled = false;
                chkQuestion_PreAssessment.Enabled = false;
                chkQuestion_PostAssessment.Enabled = false;
                chkQuestion_Regenerate.Enabled = false;
            }
        }

        private bool OpenGameSetting()
        {
            if (gameSettings == null)
                gameSettings = new Lorvator.Flash.ExternalInterface.frmGameSettingQuandary();

            gameSettings.QuandaryTopicsManager = presentationSettings.GameSettings.QuandaryTopicsManager;
            gameSettings.LoadValue();

            bool result = false;
            // Only OK copies the topics back and sets quandaryTopicsChanged. When this returns
            // false, the main OK handler stops without applying anything.
            if (DialogResult.OK == gameSettings.ShowDialog())
            {
                presentationSettings.GameSettings.QuandaryTopicsManager = gameSettings.QuandaryTopicsManager;
                quandaryTopicsChanged = true;
                result = true;
            }

            return result;
        }

        private void btnGameSetting_Click(object sender, EventArgs e)
        {
            OpenGameSetting();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
        }

        private void lorvatorConnectToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Items without a QPLFile tag, such as the header and the separator, change nothing
            // here except the auto save name refresh.
            if (e.ClickedItem.Tag != null)
            {
                QPLFile qpl = e.ClickedItem.Tag as QPLFile;
                if (qpl != null)
                {
                    // Online-enabled classes lock adding participants here without unchecking it.
                    checkBoxAddParticipants.Enabled = !qpl.OnlineEnabled;

                    checkBoxUseLogin.Enabled = true;
                    buttonBrowseCSV.Enabled = false;
                    loadAction = ParticipantListType.External;
                    comboBoxParticipantList.Text = e.ClickedItem.Text;
                    comboBoxParticipantList.Tag = qpl;
                    GetSessionKeysForClass(qpl);
                }
            }
            if (comboBoxSaveLocation.SelectedIndex == 2 || comboBoxSaveLocation.SelectedIndex == 3)
                UpdateAutoSaveLocation();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The designer also gives this button DialogResult Cancel, so the form closes with
            // that result and nothing is applied.
            this.DialogResult = DialogResult.Cancel;
        }

        private void checkBoxUseVirtualRemotes_CheckedChanged(object sender, EventArgs e)
        {
            // Turning virtual remotes on asks for sign-in when needed. A communication error, or
            // still no account afterwards, unchecks the box again. With an account, a new
            // VirtualPresentationManager is created and the account is kept in userInfo. Turning
            // it off re-enables the participant list box.
            if (checkBoxUseVirtualRemotes.Checked)
            {
                comboBoxVirtualRemotes.Enabled = true;
                try
                {
                    if (!Interact.WebServices.APOWSManager.IsAuthenticated)
                        Interact.WebServices.Helpers.ShowAuthenticationDialog(this);
                }
                catch (Exception)
                {
                    MessageBox.Show("There was a problem communicating with the QVR Server", "Lorvator");
                    checkBoxUseVirtualRemotes.Checked = false;
                    return;
                }
                vpm = new Lorvator.ActionPoint.VirtualRemote.VirtualPresentationManager();
                if (Interact.WebServices.APOWSManager.OnlineUserInformation == null)
                {
                    checkBoxUseVirtualRemotes.Checked = false;
                }
                else
                    userInfo = Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation;
            }
            else
            {
                comboBoxParticipantList.Enabled = true;
            }
        }

        private void GetSessionKeysForClass(QPLFile myClass)
        {
            // The list is cleared first so that a class that cannot be loaded leaves none behind.
            // A QPLFile with a path is read from disk, and one without a path is downloaded by its
            // online class ID.
            this.PresentationSettings.SessionSettings.ParticipantList = null;
            if (myClass != null)
            {
                if (myClass.FilePath != null)
                {
                    PresentationSettings.SessionSettings.ParticipantList = new ParticipantList(myClass.FilePath);
                }
                else
                {
                    if (myClass.OnlineClassID != null)
                        this.PresentationSettings.SessionSettings.ParticipantList = CreateParticipantListOnline((Guid)myClass.OnlineClassID, myClass.ClassName);
                }
                // A failed download leaves no list; OK downloads it again and reports a failure.
                if (myClass.OnlineEnabled && PresentationSettings.SessionSettings.ParticipantList != null)
                {
                    PresentationSettings.SessionSettings.ParticipantList.AutoUpload = true;
                }
                GetSessionKeysForClass(PresentationSettings.SessionSettings.ParticipantList);
            }
        }

        private void GetSessionKeysForClass(ParticipantList partList)
        {
            // Does nothing until virtual remotes have created vpm.
            if (partList == null || vpm == null)
                return;

            // A missing teacher is taken from the signed-in account, and a missing class name from
            // the list's file name. If either was filled in, the list is saved back to its own
            // file, and save errors are ignored.
            bool save = false;
            if (string.IsNullOrEmpty(partList.TeacherID))
            {
                if (userInfo != null)
                {
                    partList.TeacherID = userInfo.OnlineID.Value.ToString();
                    partList.TeacherName = userInfo.FirstName + " " + userInfo.LastName;
                    save = true;
                }
            }
            if (string.IsNullOrEmpty(partList.ClassName))
            {
                if (!string.IsNullOrEmpty(partList.FileName))
                {
                    partList.ClassName = Path.GetFileNameWithoutExtension(partList.FileName);
                    save = true;
                }
            }
            if (save)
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
            // A key is kept when its class name matches the list's, when both names are missing,
            // when it is ANONYMOUS and the list has the fixed class ID string tested here, or when
            // it is SELFFORMED and the list's class ID is the string form of Guid.Empty.
            List<VPInfo> keyList = new List<VPInfo>();
            if (keys != null)
            {
                for (int i = 0; i < keys.Length; ++i)
                {
                    if (keys[i].ClassName == partList.ClassName ||
                        (keys[i].ClassName == null && string.IsNullOrEmpty(partList.ClassName)) ||
                        (keys[i].Type == "ANONYMOUS" && partList.ClassID == "00000000-0000-0000-0000-000000000001") ||
                        (keys[i].Type == "SELFFORMED" && partList.ClassID == Guid.Empty.ToString()))
                        keyList.Add(new VPInfo(keys[i]));
                }
            }

            // Matching keys are bound with Info shown and ID as the value, which sessionKey and
            // ApplySettings read. When nothing matches, the box is unbound.
            if (keyList != null && keyList.Count > 0)
            {
                comboBoxVirtualRemotes.DataSource = keyList;
                comboBoxVirtualRemotes.DisplayMember = "Info";
                comboBoxVirtualRemotes.ValueMember = "ID";
            }
            else
            {
                comboBoxVirtualRemotes.DataSource = null;
            }
        }

        private void comboBoxVirtualRemotes_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void textBoxGlobalTimer_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int val;
            // Non-integer text, including an empty box, is replaced by 10. The handler never reads
            // its event argument, so buttonSave_Click can pass null.
            if (!int.TryParse(textBoxGlobalTimer.Text, out val))
            {
                textBoxGlobalTimer.Text = "10";
            }
        }

        #region Unused events

        /// <summary>
        /// Always reports Normal and ignores any value assigned.
        /// </summary>
        public QuestionType DefaultQuestionType
        {
            get
            {
                return QuestionType.Normal;
            }
            set
            {
            }
        }
        #endregion
    }
}

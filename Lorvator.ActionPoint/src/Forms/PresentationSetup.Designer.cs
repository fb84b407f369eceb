using System;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using System.ComponentModel;

using Lorvator.IO;
using Lorvator.Logging;
using Lorvator.Utility;
using Lorvator.Global;
using Lorvator.Data;
using Lorvator.Remotes;
using Lorvator.Shared;
using Lorvator.Languages;


namespace Lorvator.ActionPoint.Forms
{
    partial class PresentationSetup
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PresentationSetup));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.comboBoxPresentationType = new System.Windows.Forms.ComboBox();
            this.labelPresentationType = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.textBoxAnonSize = new System.Windows.Forms.TextBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openPresentationSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.savePresentationSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.advancedSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.actionPointOnlineSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.presentationWindowHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.contextMenuStripChart = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuStripTimer = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.labelAutoSave = new System.Windows.Forms.Label();
            this.buttonBrowseCSV = new System.Windows.Forms.Button();
            this.comboBoxSaveLocation = new System.Windows.Forms.ComboBox();
            this.buttonBrowseSave = new System.Windows.Forms.Button();
            this.serialPort1 = new System.IO.Ports.SerialPort(this.components);
            this.openFileDialogBackground = new System.Windows.Forms.OpenFileDialog();
            this.btnGameSetting = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStripParticipants = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.browseForFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.anonymousToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selfFormingListRequiresLoginToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.lorvatorConnectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkBoxShowAllSlides = new System.Windows.Forms.CheckBox();
            this.comboBoxParticipantList = new Lorvator.ActionPoint.Controls.DropDownMenuComboBox();
            this.tabPageQuestion = new System.Windows.Forms.TabPage();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtQuestion_HowMany = new System.Windows.Forms.TextBox();
            this.chkQuestion_PostAssessment = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.chkQuestion_PresentWith = new System.Windows.Forms.CheckBox();
            this.chkQuestion_PreAssessment = new System.Windows.Forms.CheckBox();
            this.chkQuestion_Regenerate = new System.Windows.Forms.CheckBox();
            this.tabPageChart = new System.Windows.Forms.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.checkBoxShowAnswerInChart = new System.Windows.Forms.CheckBox();
            this.txtScreenSmallPicID = new System.Windows.Forms.TextBox();
            this.txtHtmlGraphFilenameSmallpic = new System.Windows.Forms.TextBox();
            this.btnSelectGraph = new System.Windows.Forms.Button();
            this.txtHtmlGraphFilename = new System.Windows.Forms.TextBox();
            this.txtScreenLayoutID = new System.Windows.Forms.TextBox();
            this.picGraph = new System.Windows.Forms.PictureBox();
            this.label8 = new System.Windows.Forms.Label();
            this.chkBackgroundFilename = new System.Windows.Forms.CheckBox();
            this.btnBackgroundFilename = new System.Windows.Forms.Button();
            this.txtBackgroundFilename = new System.Windows.Forms.TextBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.textBoxDenyLoginMinutes = new System.Windows.Forms.TextBox();
            this.checkBoxAddParticipants = new System.Windows.Forms.CheckBox();
            this.labelMinutes = new System.Windows.Forms.Label();
            this.checkBoxUseLogin = new System.Windows.Forms.CheckBox();
            this.checkBoxShowLoginScreen = new System.Windows.Forms.CheckBox();
            this.checkBoxDenyLoginTimout = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.labelHostMode = new System.Windows.Forms.Label();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.buttonResetSessionID = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.listViewHosts = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.tabPageGeneral = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.comboBoxVirtualRemotes = new System.Windows.Forms.ComboBox();
            this.checkBoxUseVirtualRemotes = new System.Windows.Forms.CheckBox();
            this.textBoxGlobalTimer = new System.Windows.Forms.TextBox();
            this.comboBoxTimer = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxFeedback = new System.Windows.Forms.CheckBox();
            this.checkBoxChangeAnswer = new System.Windows.Forms.CheckBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.menuStrip1.SuspendLayout();
            this.contextMenuStripParticipants.SuspendLayout();
            this.tabPageQuestion.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.tabPageChart.SuspendLayout();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picGraph)).BeginInit();
            this.tabPage3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // comboBoxPresentationType
            // 
            this.comboBoxPresentationType.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxPresentationType, "comboBoxPresentationType");
            this.comboBoxPresentationType.Name = "comboBoxPresentationType";
            this.comboBoxPresentationType.SelectedIndexChanged += new System.EventHandler(this.comboBoxPresentationType_SelectedIndexChanged);
            // 
            // labelPresentationType
            // 
            resources.ApplyResources(this.labelPresentationType, "labelPresentationType");
            this.labelPresentationType.Name = "labelPresentationType";
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // textBoxAnonSize
            // 
            resources.ApplyResources(this.textBoxAnonSize, "textBoxAnonSize");
            this.textBoxAnonSize.Name = "textBoxAnonSize";
            this.toolTip1.SetToolTip(this.textBoxAnonSize, resources.GetString("textBoxAnonSize.ToolTip"));
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.helpToolStripMenuItem});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openPresentationSettingsToolStripMenuItem,
            this.savePresentationSettingsToolStripMenuItem,
            this.toolStripSeparator1,
            this.advancedSettingsToolStripMenuItem,
            this.actionPointOnlineSettingsToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // openPresentationSettingsToolStripMenuItem
            // 
            this.openPresentationSettingsToolStripMenuItem.Name = "openPresentationSettingsToolStripMenuItem";
            resources.ApplyResources(this.openPresentationSettingsToolStripMenuItem, "openPresentationSettingsToolStripMenuItem");
            this.openPresentationSettingsToolStripMenuItem.Click += new System.EventHandler(this.buttonLoad_Click);
            // 
            // savePresentationSettingsToolStripMenuItem
            // 
            this.savePresentationSettingsToolStripMenuItem.Name = "savePresentationSettingsToolStripMenuItem";
            resources.ApplyResources(this.savePresentationSettingsToolStripMenuItem, "savePresentationSettingsToolStripMenuItem");
            this.savePresentationSettingsToolStripMenuItem.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // advancedSettingsToolStripMenuItem
            // 
            this.advancedSettingsToolStripMenuItem.Name = "advancedSettingsToolStripMenuItem";
            resources.ApplyResources(this.advancedSettingsToolStripMenuItem, "advancedSettingsToolStripMenuItem");
            this.advancedSettingsToolStripMenuItem.Click += new System.EventHandler(this.advancedSettingsToolStripMenuItem_Click);
            // 
            // actionPointOnlineSettingsToolStripMenuItem
            // 
            this.actionPointOnlineSettingsToolStripMenuItem.Name = "actionPointOnlineSettingsToolStripMenuItem";
            resources.ApplyResources(this.actionPointOnlineSettingsToolStripMenuItem, "actionPointOnlineSettingsToolStripMenuItem");
            this.actionPointOnlineSettingsToolStripMenuItem.Click += new System.EventHandler(this.actionPointOnlineSettingsToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.presentationWindowHelpToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // presentationWindowHelpToolStripMenuItem
            // 
            this.presentationWindowHelpToolStripMenuItem.Name = "presentationWindowHelpToolStripMenuItem";
            resources.ApplyResources(this.presentationWindowHelpToolStripMenuItem, "presentationWindowHelpToolStripMenuItem");
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // contextMenuStripChart
            // 
            this.contextMenuStripChart.Name = "contextMenuStripChart";
            resources.ApplyResources(this.contextMenuStripChart, "contextMenuStripChart");
            // 
            // contextMenuStripTimer
            // 
            this.contextMenuStripTimer.Name = "contextMenuStripTimer";
            resources.ApplyResources(this.contextMenuStripTimer, "contextMenuStripTimer");
            // 
            // labelAutoSave
            // 
            resources.ApplyResources(this.labelAutoSave, "labelAutoSave");
            this.labelAutoSave.Name = "labelAutoSave";
            // 
            // buttonBrowseCSV
            // 
            resources.ApplyResources(this.buttonBrowseCSV, "buttonBrowseCSV");
            this.buttonBrowseCSV.Name = "buttonBrowseCSV";
            this.buttonBrowseCSV.UseVisualStyleBackColor = true;
            this.buttonBrowseCSV.Click += new System.EventHandler(this.buttonBrowseCSV_Click);
            // 
            // comboBoxSaveLocation
            // 
            resources.ApplyResources(this.comboBoxSaveLocation, "comboBoxSaveLocation");
            this.comboBoxSaveLocation.FormattingEnabled = true;
            this.comboBoxSaveLocation.Name = "comboBoxSaveLocation";
            this.comboBoxSaveLocation.SelectedIndexChanged += new System.EventHandler(this.comboBoxSaveLocation_SelectedIndexChanged);
            // 
            // buttonBrowseSave
            // 
            resources.ApplyResources(this.buttonBrowseSave, "buttonBrowseSave");
            this.buttonBrowseSave.Name = "buttonBrowseSave";
            this.buttonBrowseSave.UseVisualStyleBackColor = true;
            this.buttonBrowseSave.Click += new System.EventHandler(this.buttonBrowseSave_Click);
            // 
            // openFileDialogBackground
            // 
            resources.ApplyResources(this.openFileDialogBackground, "openFileDialogBackground");
            // 
            // btnGameSetting
            // 
            resources.ApplyResources(this.btnGameSetting, "btnGameSetting");
            this.btnGameSetting.Name = "btnGameSetting";
            this.btnGameSetting.UseVisualStyleBackColor = true;
            this.btnGameSetting.Click += new System.EventHandler(this.btnGameSetting_Click);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // contextMenuStripParticipants
            // 
            this.contextMenuStripParticipants.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.browseForFileToolStripMenuItem,
            this.anonymousToolStripMenuItem,
            this.selfFormingListRequiresLoginToolStripMenuItem,
            this.toolStripSeparator2,
            this.lorvatorConnectToolStripMenuItem});
            this.contextMenuStripParticipants.Name = "contextMenuStripParticipants";
            resources.ApplyResources(this.contextMenuStripParticipants, "contextMenuStripParticipants");
            this.contextMenuStripParticipants.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStripParticipants_ItemClicked);
            // 
            // browseForFileToolStripMenuItem
            // 
            this.browseForFileToolStripMenuItem.Name = "browseForFileToolStripMenuItem";
            resources.ApplyResources(this.browseForFileToolStripMenuItem, "browseForFileToolStripMenuItem");
            // 
            // anonymousToolStripMenuItem
            // 
            this.anonymousToolStripMenuItem.Name = "anonymousToolStripMenuItem";
            resources.ApplyResources(this.anonymousToolStripMenuItem, "anonymousToolStripMenuItem");
            // 
            // selfFormingListRequiresLoginToolStripMenuItem
            // 
            this.selfFormingListRequiresLoginToolStripMenuItem.Name = "selfFormingListRequiresLoginToolStripMenuItem";
            resources.ApplyResources(this.selfFormingListRequiresLoginToolStripMenuItem, "selfFormingListRequiresLoginToolStripMenuItem");
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // lorvatorConnectToolStripMenuItem
            // 
            this.lorvatorConnectToolStripMenuItem.Name = "lorvatorConnectToolStripMenuItem";
            resources.ApplyResources(this.lorvatorConnectToolStripMenuItem, "lorvatorConnectToolStripMenuItem");
            this.lorvatorConnectToolStripMenuItem.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.lorvatorConnectToolStripMenuItem_DropDownItemClicked);
            // 
            // checkBoxShowAllSlides
            // 
            resources.ApplyResources(this.checkBoxShowAllSlides, "checkBoxShowAllSlides");
            this.checkBoxShowAllSlides.Name = "checkBoxShowAllSlides";
            this.checkBoxShowAllSlides.UseVisualStyleBackColor = true;
            // 
            // comboBoxParticipantList
            // 
            this.comboBoxParticipantList.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxParticipantList, "comboBoxParticipantList");
            this.comboBoxParticipantList.Menu = this.contextMenuStripParticipants;
            this.comboBoxParticipantList.Name = "comboBoxParticipantList";
            // 
            // tabPageQuestion
            // 
            this.tabPageQuestion.Controls.Add(this.groupBox6);
            resources.ApplyResources(this.tabPageQuestion, "tabPageQuestion");
            this.tabPageQuestion.Name = "tabPageQuestion";
            this.tabPageQuestion.UseVisualStyleBackColor = true;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.label10);
            this.groupBox6.Controls.Add(this.txtQuestion_HowMany);
            this.groupBox6.Controls.Add(this.chkQuestion_PostAssessment);
            this.groupBox6.Controls.Add(this.label9);
            this.groupBox6.Controls.Add(this.chkQuestion_PresentWith);
            this.groupBox6.Controls.Add(this.chkQuestion_PreAssessment);
            this.groupBox6.Controls.Add(this.chkQuestion_Regenerate);
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // txtQuestion_HowMany
            // 
            resources.ApplyResources(this.txtQuestion_HowMany, "txtQuestion_HowMany");
            this.txtQuestion_HowMany.Name = "txtQuestion_HowMany";
            // 
            // chkQuestion_PostAssessment
            // 
            resources.ApplyResources(this.chkQuestion_PostAssessment, "chkQuestion_PostAssessment");
            this.chkQuestion_PostAssessment.Name = "chkQuestion_PostAssessment";
            this.chkQuestion_PostAssessment.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // chkQuestion_PresentWith
            // 
            resources.ApplyResources(this.chkQuestion_PresentWith, "chkQuestion_PresentWith");
            this.chkQuestion_PresentWith.Name = "chkQuestion_PresentWith";
            this.chkQuestion_PresentWith.UseVisualStyleBackColor = true;
            this.chkQuestion_PresentWith.CheckedChanged += new System.EventHandler(this.chkQuestion_PresentWith_CheckedChanged);
            // 
            // chkQuestion_PreAssessment
            // 
            resources.ApplyResources(this.chkQuestion_PreAssessment, "chkQuestion_PreAssessment");
            this.chkQuestion_PreAssessment.Name = "chkQuestion_PreAssessment";
            this.chkQuestion_PreAssessment.UseVisualStyleBackColor = true;
            // 
            // chkQuestion_Regenerate
            // 
            resources.ApplyResources(this.chkQuestion_Regenerate, "chkQuestion_Regenerate");
            this.chkQuestion_Regenerate.Name = "chkQuestion_Regenerate";
            this.chkQuestion_Regenerate.UseVisualStyleBackColor = true;
            // 
            // tabPageChart
            // 
            this.tabPageChart.Controls.Add(this.groupBox5);
            resources.ApplyResources(this.tabPageChart, "tabPageChart");
            this.tabPageChart.Name = "tabPageChart";
            this.tabPageChart.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.checkBoxShowAnswerInChart);
            this.groupBox5.Controls.Add(this.txtScreenSmallPicID);
            this.groupBox5.Controls.Add(this.txtHtmlGraphFilenameSmallpic);
            this.groupBox5.Controls.Add(this.btnSelectGraph);
            this.groupBox5.Controls.Add(this.txtHtmlGraphFilename);
            this.groupBox5.Controls.Add(this.txtScreenLayoutID);
            this.groupBox5.Controls.Add(this.picGraph);
            this.groupBox5.Controls.Add(this.label8);
            this.groupBox5.Controls.Add(this.chkBackgroundFilename);
            this.groupBox5.Controls.Add(this.btnBackgroundFilename);
            this.groupBox5.Controls.Add(this.txtBackgroundFilename);
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // checkBoxShowAnswerInChart
            // 
            resources.ApplyResources(this.checkBoxShowAnswerInChart, "checkBoxShowAnswerInChart");
            this.checkBoxShowAnswerInChart.Name = "checkBoxShowAnswerInChart";
            this.checkBoxShowAnswerInChart.UseVisualStyleBackColor = true;
            // 
            // txtScreenSmallPicID
            // 
            this.txtScreenSmallPicID.BackColor = System.Drawing.Color.Violet;
            this.txtScreenSmallPicID.ForeColor = System.Drawing.Color.DarkViolet;
            resources.ApplyResources(this.txtScreenSmallPicID, "txtScreenSmallPicID");
            this.txtScreenSmallPicID.Name = "txtScreenSmallPicID";
            // 
            // txtHtmlGraphFilenameSmallpic
            // 
            this.txtHtmlGraphFilenameSmallpic.BackColor = System.Drawing.Color.Violet;
            this.txtHtmlGraphFilenameSmallpic.ForeColor = System.Drawing.Color.DarkViolet;
            resources.ApplyResources(this.txtHtmlGraphFilenameSmallpic, "txtHtmlGraphFilenameSmallpic");
            this.txtHtmlGraphFilenameSmallpic.Name = "txtHtmlGraphFilenameSmallpic";
            // 
            // btnSelectGraph
            // 
            resources.ApplyResources(this.btnSelectGraph, "btnSelectGraph");
            this.btnSelectGraph.Name = "btnSelectGraph";
            this.btnSelectGraph.UseVisualStyleBackColor = true;
            this.btnSelectGraph.Click += new System.EventHandler(this.btnSelectGraph_Click);
            // 
            // txtHtmlGraphFilename
            // 
            this.txtHtmlGraphFilename.BackColor = System.Drawing.Color.Violet;
            this.txtHtmlGraphFilename.ForeColor = System.Drawing.Color.DarkViolet;
            resources.ApplyResources(this.txtHtmlGraphFilename, "txtHtmlGraphFilename");
            this.txtHtmlGraphFilename.Name = "txtHtmlGraphFilename";
            // 
            // txtScreenLayoutID
            // 
            this.txtScreenLayoutID.BackColor = System.Drawing.Color.Violet;
            this.txtScreenLayoutID.ForeColor = System.Drawing.Color.DarkViolet;
            resources.ApplyResources(this.txtScreenLayoutID, "txtScreenLayoutID");
            this.txtScreenLayoutID.Name = "txtScreenLayoutID";
            // 
            // picGraph
            // 
            this.picGraph.BackColor = System.Drawing.Color.Black;
            this.picGraph.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.picGraph, "picGraph");
            this.picGraph.Name = "picGraph";
            this.picGraph.TabStop = false;
            this.picGraph.Click += new System.EventHandler(this.picGraph_Click);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // chkBackgroundFilename
            // 
            resources.ApplyResources(this.chkBackgroundFilename, "chkBackgroundFilename");
            this.chkBackgroundFilename.Name = "chkBackgroundFilename";
            this.chkBackgroundFilename.UseVisualStyleBackColor = true;
            // 
            // btnBackgroundFilename
            // 
            resources.ApplyResources(this.btnBackgroundFilename, "btnBackgroundFilename");
            this.btnBackgroundFilename.Name = "btnBackgroundFilename";
            this.btnBackgroundFilename.UseVisualStyleBackColor = true;
            this.btnBackgroundFilename.Click += new System.EventHandler(this.btnBackgroundFilename_Click);
            // 
            // txtBackgroundFilename
            // 
            resources.ApplyResources(this.txtBackgroundFilename, "txtBackgroundFilename");
            this.txtBackgroundFilename.Name = "txtBackgroundFilename";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.groupBox2);
            this.tabPage3.Controls.Add(this.groupBox4);
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            this.tabPage3.Click += new System.EventHandler(this.tabPage3_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.textBoxDenyLoginMinutes);
            this.groupBox2.Controls.Add(this.checkBoxAddParticipants);
            this.groupBox2.Controls.Add(this.labelMinutes);
            this.groupBox2.Controls.Add(this.checkBoxUseLogin);
            this.groupBox2.Controls.Add(this.checkBoxShowLoginScreen);
            this.groupBox2.Controls.Add(this.checkBoxDenyLoginTimout);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // textBoxDenyLoginMinutes
            // 
            resources.ApplyResources(this.textBoxDenyLoginMinutes, "textBoxDenyLoginMinutes");
            this.textBoxDenyLoginMinutes.Name = "textBoxDenyLoginMinutes";
            // 
            // checkBoxAddParticipants
            // 
            resources.ApplyResources(this.checkBoxAddParticipants, "checkBoxAddParticipants");
            this.checkBoxAddParticipants.Checked = true;
            this.checkBoxAddParticipants.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAddParticipants.Name = "checkBoxAddParticipants";
            this.checkBoxAddParticipants.UseVisualStyleBackColor = true;
            // 
            // labelMinutes
            // 
            resources.ApplyResources(this.labelMinutes, "labelMinutes");
            this.labelMinutes.Name = "labelMinutes";
            // 
            // checkBoxUseLogin
            // 
            resources.ApplyResources(this.checkBoxUseLogin, "checkBoxUseLogin");
            this.checkBoxUseLogin.Name = "checkBoxUseLogin";
            this.checkBoxUseLogin.UseVisualStyleBackColor = true;
            this.checkBoxUseLogin.CheckedChanged += new System.EventHandler(this.checkBoxUseLogin_CheckedChanged);
            // 
            // checkBoxShowLoginScreen
            // 
            resources.ApplyResources(this.checkBoxShowLoginScreen, "checkBoxShowLoginScreen");
            this.checkBoxShowLoginScreen.Name = "checkBoxShowLoginScreen";
            this.checkBoxShowLoginScreen.UseVisualStyleBackColor = true;
            // 
            // checkBoxDenyLoginTimout
            // 
            resources.ApplyResources(this.checkBoxDenyLoginTimout, "checkBoxDenyLoginTimout");
            this.checkBoxDenyLoginTimout.Name = "checkBoxDenyLoginTimout";
            this.checkBoxDenyLoginTimout.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.labelHostMode);
            this.groupBox4.Controls.Add(this.textBox2);
            this.groupBox4.Controls.Add(this.label5);
            this.groupBox4.Controls.Add(this.buttonResetSessionID);
            this.groupBox4.Controls.Add(this.textBox1);
            this.groupBox4.Controls.Add(this.listViewHosts);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // labelHostMode
            // 
            resources.ApplyResources(this.labelHostMode, "labelHostMode");
            this.labelHostMode.Name = "labelHostMode";
            // 
            // textBox2
            // 
            resources.ApplyResources(this.textBox2, "textBox2");
            this.textBox2.Name = "textBox2";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // buttonResetSessionID
            // 
            resources.ApplyResources(this.buttonResetSessionID, "buttonResetSessionID");
            this.buttonResetSessionID.Name = "buttonResetSessionID";
            this.buttonResetSessionID.UseVisualStyleBackColor = true;
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.Leave += new System.EventHandler(this.textBox1_Leave);
            this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
            // 
            // listViewHosts
            // 
            this.listViewHosts.CheckBoxes = true;
            this.listViewHosts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this.listViewHosts.FullRowSelect = true;
            this.listViewHosts.GridLines = true;
            resources.ApplyResources(this.listViewHosts, "listViewHosts");
            this.listViewHosts.Name = "listViewHosts";
            this.listViewHosts.UseCompatibleStateImageBehavior = false;
            this.listViewHosts.View = System.Windows.Forms.View.Details;
            this.listViewHosts.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listViewHosts_MouseUp);
            this.listViewHosts.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listViewHosts_MouseDown);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.Controls.Add(this.groupBox3);
            resources.ApplyResources(this.tabPageGeneral, "tabPageGeneral");
            this.tabPageGeneral.Name = "tabPageGeneral";
            this.tabPageGeneral.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.comboBoxVirtualRemotes);
            this.groupBox3.Controls.Add(this.checkBoxUseVirtualRemotes);
            this.groupBox3.Controls.Add(this.textBoxGlobalTimer);
            this.groupBox3.Controls.Add(this.comboBoxTimer);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.checkBoxFeedback);
            this.groupBox3.Controls.Add(this.checkBoxChangeAnswer);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // comboBoxVirtualRemotes
            // 
            this.comboBoxVirtualRemotes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxVirtualRemotes, "comboBoxVirtualRemotes");
            this.comboBoxVirtualRemotes.FormattingEnabled = true;
            this.comboBoxVirtualRemotes.Items.AddRange(new object[] {
            resources.GetString("comboBoxVirtualRemotes.Items")});
            this.comboBoxVirtualRemotes.Name = "comboBoxVirtualRemotes";
            this.comboBoxVirtualRemotes.SelectedIndexChanged += new System.EventHandler(this.comboBoxVirtualRemotes_SelectedIndexChanged);
            // 
            // checkBoxUseVirtualRemotes
            // 
            resources.ApplyResources(this.checkBoxUseVirtualRemotes, "checkBoxUseVirtualRemotes");
            this.checkBoxUseVirtualRemotes.Name = "checkBoxUseVirtualRemotes";
            this.checkBoxUseVirtualRemotes.UseVisualStyleBackColor = true;
            this.checkBoxUseVirtualRemotes.CheckedChanged += new System.EventHandler(this.checkBoxUseVirtualRemotes_CheckedChanged);
            // 
            // textBoxGlobalTimer
            // 
            resources.ApplyResources(this.textBoxGlobalTimer, "textBoxGlobalTimer");
            this.textBoxGlobalTimer.Name = "textBoxGlobalTimer";
            this.textBoxGlobalTimer.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxGlobalTimer_Validating);
            // 
            // comboBoxTimer
            // 
            this.comboBoxTimer.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxTimer, "comboBoxTimer");
            this.comboBoxTimer.Name = "comboBoxTimer";
            this.comboBoxTimer.SelectedIndexChanged += new System.EventHandler(this.comboBoxTimer_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // checkBoxFeedback
            // 
            resources.ApplyResources(this.checkBoxFeedback, "checkBoxFeedback");
            this.checkBoxFeedback.Checked = true;
            this.checkBoxFeedback.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxFeedback.Name = "checkBoxFeedback";
            this.checkBoxFeedback.UseVisualStyleBackColor = true;
            // 
            // checkBoxChangeAnswer
            // 
            resources.ApplyResources(this.checkBoxChangeAnswer, "checkBoxChangeAnswer");
            this.checkBoxChangeAnswer.Name = "checkBoxChangeAnswer";
            this.checkBoxChangeAnswer.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageGeneral);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPageChart);
            this.tabControl1.Controls.Add(this.tabPageQuestion);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxShowAllSlides);
            this.Controls.Add(this.labelPresentationType);
            this.Controls.Add(this.comboBoxPresentationType);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.btnGameSetting);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labelAutoSave);
            this.Controls.Add(this.comboBoxSaveLocation);
            this.Controls.Add(this.buttonBrowseCSV);
            this.Controls.Add(this.buttonBrowseSave);
            this.Controls.Add(this.textBoxAnonSize);
            this.Controls.Add(this.comboBoxParticipantList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "PresentationSetup";
            this.Load += new System.EventHandler(this.PresentationSetup_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.contextMenuStripParticipants.ResumeLayout(false);
            this.tabPageQuestion.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.tabPageChart.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picGraph)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.tabPageGeneral.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Button buttonCancel;
        private Button buttonOK;
        private ImageList imageList1;
        private ComboBox comboBoxPresentationType;
        private Label labelPresentationType;
        private ToolTip toolTip1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem openPresentationSettingsToolStripMenuItem;
        private ToolStripMenuItem savePresentationSettingsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem advancedSettingsToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem presentationWindowHelpToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private Label label2;
        private Label label4;
        private ContextMenuStrip contextMenuStripChart;
        private ContextMenuStrip contextMenuStripTimer;
        private Label labelAutoSave;
        private TextBox textBoxAnonSize;
        private Button buttonBrowseCSV;
        private ComboBox comboBoxSaveLocation;
        private Button buttonBrowseSave;
        private ToolStripMenuItem actionPointOnlineSettingsToolStripMenuItem;
        private System.IO.Ports.SerialPort serialPort1;
        private OpenFileDialog openFileDialogBackground;
        private Button btnGameSetting;
        private System.Windows.Forms.Timer timer1;
        private Lorvator.ActionPoint.Controls.DropDownMenuComboBox comboBoxParticipantList;
        private ContextMenuStrip contextMenuStripParticipants;
        private ToolStripMenuItem browseForFileToolStripMenuItem;
        private ToolStripMenuItem anonymousToolStripMenuItem;
        private ToolStripMenuItem selfFormingListRequiresLoginToolStripMenuItem;
        private CheckBox checkBoxShowAllSlides;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem lorvatorConnectToolStripMenuItem;
        private TabPage tabPageQuestion;
        private GroupBox groupBox6;
        private Label label10;
        private TextBox txtQuestion_HowMany;
        private CheckBox chkQuestion_PostAssessment;
        private Label label9;
        private CheckBox chkQuestion_PresentWith;
        private CheckBox chkQuestion_PreAssessment;
        private CheckBox chkQuestion_Regenerate;
        private TabPage tabPageChart;
        private GroupBox groupBox5;
        private CheckBox checkBoxShowAnswerInChart;
        private TextBox txtScreenSmallPicID;
        private TextBox txtHtmlGraphFilenameSmallpic;
        private Button btnSelectGraph;
        private TextBox txtHtmlGraphFilename;
        private TextBox txtScreenLayoutID;
        private PictureBox picGraph;
        private Label label8;
        private CheckBox chkBackgroundFilename;
        private Button btnBackgroundFilename;
        private TextBox txtBackgroundFilename;
        private TabPage tabPage3;
        private GroupBox groupBox2;
        private TextBox textBoxDenyLoginMinutes;
        private CheckBox checkBoxAddParticipants;
        private Label labelMinutes;
        private CheckBox checkBoxUseLogin;
        private CheckBox checkBoxShowLoginScreen;
        private CheckBox checkBoxDenyLoginTimout;
        private GroupBox groupBox4;
        private Label labelHostMode;
        private TextBox textBox2;
        private Label label5;
        private Button buttonResetSessionID;
        private TextBox textBox1;
        private ListView listViewHosts;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private TabPage tabPageGeneral;
        private GroupBox groupBox3;
        private ComboBox comboBoxVirtualRemotes;
        private CheckBox checkBoxUseVirtualRemotes;
        private TextBox textBoxGlobalTimer;
        private ComboBox comboBoxTimer;
        private Label label1;
        private CheckBox checkBoxFeedback;
        private CheckBox checkBoxChangeAnswer;
        private TabControl tabControl1;
    }
}

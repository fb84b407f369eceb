/*
 * Runs a four-step wizard for building or editing a participant list, hosting four page forms
 * (info, template, fields, data) inside one panel and moving between them with Next and Back. Each
 * click checks which page is visible and picks the next step from the mode chosen on the info
 * page: Edit and EditStructure load the existing list's fields, Create offers templates when any
 * template XML exists, and Import runs the selected plugin and jumps straight to the data page.
 * Field lists come from XML files in the templates folder beside the assembly, or from the first
 * participant of a loaded list. The static Fields and ParticipantList are shared by every instance
 * and are rewritten as the wizard runs. On finishing, the data page's saved file path is exposed,
 * and it is moved into the temp folder under a .qpl name when SaveToQPLManager is set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.ServiceModel;
using System.Xml;

using Lorvator.Data;

namespace Lorvator.ActionPoint.Participants
{
    /// <summary>
    /// Summary description for Wizard.
    /// </summary>
    public class ParticipantWizardForm : System.Windows.Forms.Form
    {
        #region Man class variables
        /// <summary>
        /// Hosts all four page forms as child controls; AddPage places each at the panel's top-left
        /// corner, so only the page that is visible shows.
        /// </summary>
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Button buttonBack;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Shared by every instance: Load clears it, and LoadExistingClass replaces it with the
        /// fields of the opened list.
        /// </summary>
        public static List<String> Fields =new List<String>();
        /// <summary>
        /// Holds the designer-sized bounds; buttonBack_Click restores them at the current location
        /// when leaving the resizable data page.
        /// </summary>
        private Rectangle fixedSize;

        /// <summary>
        /// Shared by every instance and replaced at several points: the constructor builds it from
        /// qplFile, LoadExistingClass reloads it from the info page's file, and Import sets it to
        /// the plugin result even when that result is null.
        /// </summary>
        public static Lorvator.Data.ParticipantList ParticipantList;

        /// <summary>
        /// The page objects are created once in the constructor, and their Visible flags are what
        /// buttonNext_Click and buttonBack_Click test to decide which step is current.
        /// </summary>
        private WizardPageInfo pageInfo = null;
        private WizardPageTemplate pageTemplate = null;
        private WizardPageFields pageFields = null;
        private WizardPageData pageData = null;
        /// <summary>
        /// Set to the assembly directory; LoadTemplate builds template paths from it.
        /// </summary>
        private string ExecutingPath;

        private Lorvator.Languages.ReadCsv localizer = null;
        /// <summary>
        /// Read for "en-GB" in every constructor, whether or not a localizer is given, and then
        /// handed to the data page.
        /// </summary>
        private Lorvator.Languages.ReadCsv localizedStringsAvailable = new Lorvator.Languages.ReadCsv();
        /// <summary>
        /// Stays null until the data page finishes successfully; it may then point into the temp
        /// folder when SaveToQPLManager is set.
        /// </summary>
        private string savedQPLFilePath = null;
        private bool useExistingList = false;
        private bool saveToQPLManager = false;

        public string SavedQPLFilePath { get { return savedQPLFilePath; } }
        /// <summary>
        /// The setter forwards to the data page. Because pageData is created in the constructor,
        /// setting this after construction reaches the page.
        /// </summary>
        public bool SaveToQPLManager { get { return saveToQPLManager; } set { saveToQPLManager = value; if (pageData != null) pageData.SaveToQPLManager = value; } }
        #endregion


        /// <summary>
        /// Starts with an empty path, so the info page receives an empty file name and
        /// ParticipantList is built from an empty path.
        /// </summary>
        public ParticipantWizardForm(Lorvator.Languages.ReadCsv pLocalizer) : this(string.Empty, pLocalizer) {}

        /// <summary>
        /// Construct a new instance of ParticipantWizardForm within
        /// Action Point Authoring Tool.
        /// </summary>
        /// <param name="qplFile">File path of existing QPL file</param>
        public ParticipantWizardForm(string qplFile, Lorvator.Languages.ReadCsv pLocalizer)
        {

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Captured right after InitializeComponent, so it holds the designer size before any
            // page switches the border style.
            fixedSize = Bounds;

            localizer = pLocalizer;
            localizedStringsAvailable.ReadFile("en-GB");

            // Without a localizer, the caption and buttons keep their texts from the designer
            // resources.
            if (localizer != null)
            {
                this.Text = localizer.GetStringID(169);
                this.buttonBack.Text = localizer.GetStringID(44);
                this.buttonNext.Text = localizer.GetStringID(147);
                this.buttonCancel.Text = localizer.GetStringID(51);
            }

            // Every page gets the same localizer, and the info page also gets the QPL path it
            // should start with.
            this.pageInfo = new WizardPageInfo(qplFile, localizer);
            this.pageTemplate = new WizardPageTemplate(localizer);
            this.pageFields = new WizardPageFields(localizer);
            this.pageData = new WizardPageData(localizer);
            this.pageData.LocalizedStringsAvailable = this.localizedStringsAvailable;
            // Last: the info page hands its options to the wizard and, through it, to the data page.
            this.pageInfo.ParentForm = this;

            ExecutingPath = ActionPoint.AssemblyDirectory;

            ParticipantList = new Lorvator.Data.ParticipantList(qplFile);
        }

        /// <summary>
        /// A null or empty path leaves the wizard unchanged. Otherwise both the info page and the
        /// data page are pointed at the existing file.
        /// </summary>
        public void ConfigureForExistingList(string filePath)
        {
            if (string.IsNullOrEmpty(filePath)) return;
            if (pageInfo != null) pageInfo.ConfigureForExistingList(filePath);
            if (pageData != null) pageData.ConfigureForExistingClass(filePath);
            this.useExistingList = true;
        }

        /// <summary>
        /// Clearing the static Fields drops anything left by an earlier wizard. The pages are then
        /// added in step order and only the info page is made visible, and Back is disabled on this
        /// first step. Any exception is only traced, which can leave the wizard partly built.
        /// </summary>
        private void ParticipantWizardForm_Load(object sender, EventArgs e)
        {
            try
            {
                if (Fields != null)
                    Fields.Clear();
                else
                    Fields = new List<String>();

                AddPage(this.pageInfo);
                AddPage(this.pageTemplate);
                AddPage(this.pageFields);
                AddPage(this.pageData);

                // Only the data page is docked to fill the panel, so it follows the window once
                // buttonNext_Click makes the border sizable.
                pageData.Dock = DockStyle.Fill;
                
                pageInfo.Visible = true;
                buttonBack.Enabled = false;

            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }

        }

        /// <summary>
        /// A Form must have TopLevel set to false before it can be added as a child control. Each
        /// page starts at the panel origin and stays hidden until its Show is called.
        /// </summary>
        private void AddPage(Form page)
        {
            page.TopLevel = false;
            page.Location = new Point(0, 0);
            panelMain.Controls.Add(page);
        }

        /// <summary>
        /// Returns true when the templates folder beside the assembly holds at least one file whose
        /// name ends in .xml, in any letter case. AllFields.xml counts too. A missing folder throws
        /// inside the try; the exception is traced and the method returns false.
        /// </summary>
        private bool TemplateExist()
        {
            bool found = false;
            string path = ActionPoint.AssemblyDirectory;
            try
            {
                string[] files = Directory.GetFiles(path + "\\templates\\");
                for (int i = 0; i < files.Length; i++)
                {
                    if (files[i].ToUpper().EndsWith(".XML"))
                    {
                        found = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            return found;
        }

        /// <summary>
        /// Lets callers advance the wizard as if Next were clicked; the handler ignores its null
        /// event args.
        /// </summary>
        public void Next()
        {
            buttonNext_Click(this, null);
        }

        /// <summary>
        /// The branches are tested in page order: info, template, fields, then data. Only the first
        /// visible page is acted on, once per click.
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            if (pageInfo.Visible)
            {
                // The template page learns the mode before it can be shown.
                pageTemplate.Mode = pageInfo.Mode;
                //  Create or edit file specified
                if (pageInfo.FileName != string.Empty)
                {
                    // Hide(true) returning false keeps the wizard on the info page with nothing
                    // else changed.
                    if (pageInfo.Hide(true))
                    {
                        // The edit modes skip the template step. The available list comes from
                        // AllFields, the used list from the existing file's fields, and then the
                        // fields page is shown.
                        if ((this.pageInfo.Mode == WizardPageInfo.WizardMode.Edit) ||
                            (this.pageInfo.Mode == WizardPageInfo.WizardMode.EditStructure))
                        {

                            LoadAllFieldsTemplate();
                            LoadExistingClass();
                            pageFields.Show(true);
                        }
                        else
                        {
                            // When no template file exists, the available list is filled right
                            // away from the three built-in defaults.
                            if (TemplateExist())
                            {

                                pageTemplate.Show(true);
                            }
                            else
                            {
                                LoadAllFieldsTemplate();
                            }
                            pageFields.Show(true);
                        }
                        buttonBack.Enabled = true;
                    }
                }
                else	// Create, import or upload a file to be edited
                {
                    // Import uses the dropped file when there is one; otherwise the plugin chooses
                    // its own source. The plugin's language is set from the localizer's culture
                    // first.
                    if (pageInfo.Mode == WizardPageInfo.WizardMode.Import)
                    {
                        //Import the file selected
                        pageInfo.SelectedPlugin.Language = localizer.GetCultureName();

                        ParticipantList userList = null;
                        if (pageInfo.DropFile != null)
                            userList = pageInfo.SelectedPlugin.Import(pageInfo.DropFile);
                        else
                            userList = pageInfo.SelectedPlugin.Import();

                        ParticipantList = userList;

                        // A null import leaves the info page visible and the wizard on that step.
                        if (userList != null)
                        {
                            pageData.Mode = WizardPageInfo.WizardMode.Import;
                            pageInfo.Hide(true);

                            // If the data page refuses to show, the info page is shown again.
                            if (pageData.Show(true))
                            {
                                // Disable next while the page is being loaded so user can't skip it
                                // before DataGrid is populated.
                                buttonNext.Enabled = false;
                                // String 107 replaces the Next label here; buttonBack_Click
                                // switches it back to string 147.
                                buttonNext.Text = localizer.GetStringID(107);
                                pageData.FileName = pageInfo.SelectedPlugin.SelectedFile;
                                buttonNext.Enabled = true;
                            }
                            else
                            {
                                pageInfo.Show(false);
                            }
                        }
                    }
                    else if (pageInfo.Mode == WizardPageInfo.WizardMode.Create)
                    {
                        // Create mode with no file name cannot proceed, so a message is shown and
                        // the info page stays.
                        MessageBox.Show(
                            this.localizer.GetStringID(141),
                            this.localizer.GetStringID(278)
                            );
                    }
                    else
                    {
                        MessageBox.Show(
                            this.localizer.GetStringID(186),
                            this.localizer.GetStringID(278)
                            );
                    }
                }
            }
            else if (pageTemplate.Visible)
            {
                // The available list is always reloaded. The chosen template then fills the used
                // list, except in Import mode. Create mode with no template empties the used list,
                // and any other mode keeps the used list as it is.
                pageTemplate.Hide(true);
                LoadAllFieldsTemplate();
                if (pageTemplate.TemplateName != null
                    && pageInfo.Mode != WizardPageInfo.WizardMode.Import)
                {
                    LoadTemplate(pageTemplate.TemplateName, pageFields.ListViewUsed);
                }
                else if (pageInfo.Mode == WizardPageInfo.WizardMode.Create)
                {
                    pageFields.ListViewUsed.Items.Clear();
                }
                pageFields.Show(true);
            }
            else if (pageFields.Visible)
            {
                pageFields.Hide(true);
                // The data page takes the info page's mode, so the last step knows whether it is
                // creating, editing or importing.
                pageData.Mode = pageInfo.Mode;

                // Disable next while the page is being loaded so user can't skip it
                // before DataGrid is populated.
                buttonNext.Enabled = false;
                buttonNext.Text = localizer.GetStringID(107);
                pageData.FileName = pageInfo.FileName;
                // A list chosen to modify is saved back to its own file (the data page's existing-list route).
                if (pageInfo.Mode == WizardPageInfo.WizardMode.Edit || pageInfo.Mode == WizardPageInfo.WizardMode.EditStructure)
                    pageData.ConfigureForExistingClass(pageInfo.FileName);
                // Only the data page is resizable. buttonBack_Click restores FixedSingle and
                // fixedSize. The client size is kept across the change: Mono without a window manager
                // draws the tool window's caption inside the old window size, cutting off the buttons.
                Size clientSize = ClientSize;
                FormBorderStyle = FormBorderStyle.SizableToolWindow;
                ClientSize = clientSize;
                // The Show result is not checked, so Next is re-enabled in either case.
                pageData.Show(true);
                buttonNext.Enabled = true;
            }
            else if (pageData.Visible)
            {
                // Hide(true) returning false keeps the wizard open on the data page.
                if (pageData.Hide(true))
                {
                    // The data page can ask to end the wizard, and then it closes as Cancel with
                    // no saved path recorded.
                    if (pageData.CloseWizard)
                    {
                        DialogResult = DialogResult.Cancel;
                        Close();
                        return;
                    }

                    savedQPLFilePath = pageData.SavedQPLFilePath;
                    if (this.SaveToQPLManager)
                    {
                        string filename = string.Empty;
                        // Builds the temp file name. Import strips an extension of one or two
                        // letters: Extension includes the dot, so "roster.db" (".db", length 3)
                        // gives "roster", while "roster.csv" (length 4) is kept whole and becomes
                        // "roster.csv.qpl". EditStructure keeps the edited file's name.
                        if (pageInfo.Mode == WizardPageInfo.WizardMode.Create)
                            filename = pageInfo.FileName;
                        else if (pageInfo.Mode == WizardPageInfo.WizardMode.Import)
                        {
                            FileInfo fi = new FileInfo(pageData.FileName);
                            if (fi.Extension.Length > 0 && fi.Extension.Length < 4)
                                filename = fi.Name.Split('.')[0];
                            else
                                filename = fi.Name;
                        }
                        else if (pageInfo.Mode == WizardPageInfo.WizardMode.EditStructure)
                        {
                            FileInfo fi = new FileInfo(pageInfo.FileName);
                            filename = fi.Name;
                        }

                        // The check is case-insensitive and matches ".qpl" anywhere in the name,
                        // not only at the end.
                        if (!filename.ToLower().Contains(".qpl"))
                            filename += ".qpl";

                        // File.Move throws if the target already exists, so an older temp file of
                        // the same name is deleted first.
                        string tempFile = Path.Combine(Path.GetTempPath(), filename);
                        if (File.Exists(tempFile))
                            File.Delete(tempFile);
                        File.Move(savedQPLFilePath, tempFile);
                        savedQPLFilePath = tempFile;
                    }

                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        /// <summary>
        /// Undoes one step. From the data page, the fixed border and designer size come back at the
        /// current window position. From the fields page it returns to the template page when any
        /// template file exists, or else to the info page. From the template page it returns to the
        /// info page. Back is disabled whenever the info page is reached.
        /// </summary>
        private void buttonBack_Click(object sender, EventArgs e)
        {
            if (pageData.Visible)
            {
                FormBorderStyle = FormBorderStyle.FixedSingle;
                fixedSize.Location = Location;
                Bounds = fixedSize;

                pageFields.Show(false);
                pageData.Hide(false);

                buttonNext.Text = localizer.GetStringID(147);
            }
            else if (pageFields.Visible)
            {
                if (TemplateExist())
                {
                    pageTemplate.Show(false);
                }
                else
                {
                    pageInfo.Show(false);
                    buttonBack.Enabled = false;
                }
                pageFields.Hide(false);
            }
            else if (pageTemplate.Visible)
            {
                pageInfo.Show(false);
                pageTemplate.Hide(false);
                buttonBack.Enabled = false;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Starts with six fixed field names in a set order, then appends property keys from the
        /// first participant only, skipping names already present. An empty list yields just the
        /// six. For example, properties {"Class", "Ability"} add only "Class". The list must not be
        /// null.
        /// </summary>
        private List<string> LoadFields(Lorvator.Data.ParticipantList pl)
        {
            List<string> Fields = new List<string>();

            Fields.Add("ParticipantID");	// Never changes
            Fields.Add("RemoteID");			// Changes
            Fields.Add("First Name");		// Changes
            Fields.Add("Last Name");		// Changes
            Fields.Add("Ability");          //New
            Fields.Add("PickChance");       //New

            //Add arbitrary fields
            if (pl.Participants.Count > 0)
            {
                Lorvator.Data.Participant p = pl.Participants[0];

                if (p != null)
                {
                    foreach (KeyValuePair<string, string> kvp in p.Properties)
                    {
                        if (!Fields.Contains(kvp.Key))
                            Fields.Add(kvp.Key);
                    }
                }
            }

            return Fields;
        }

        /// <summary>
        /// Reloads the shared ParticipantList from the info page's file and rebuilds the used list
        /// from its fields. Any failure shows an error message and can leave the used list partly
        /// filled.
        /// </summary>
        private void LoadExistingClass()
        {
            try
            {
                pageFields.ListViewUsed.Items.Clear();

                ParticipantList = new Lorvator.Data.ParticipantList(pageInfo.FileName);

                List<string> Fields = LoadFields(ParticipantList);
                // Replaces the shared Fields with the fields of the newly loaded list.
                ParticipantWizardForm.Fields = Fields;
                foreach (string field in Fields)
                {
                    ListViewItem item = new ListViewItem();
                    // The tag is the field name without spaces, so "First Name" becomes
                    // "FirstName". Three tags get fixed localized labels, and every other field is
                    // looked up by its original name.
                    item.Tag = field.Replace(" ", "");

                    if (item.Tag as string == "RemoteID")
                        item.Text = localizer[Lorvator.Languages.Strings.Label.RemoteID];
                    else if (item.Tag as string == "Ability")
                        item.Text = localizer[Lorvator.Languages.Strings.Label.AbilityRating];
                    else if (item.Tag as string == "PickChance")
                        item.Text = localizer[960];
                    else
                        item.Text = localizer.GetString(field);
                    pageFields.ListViewUsed.Items.Add(item);
                }
            }
            catch
            {
                if (localizer != null)
                    MessageBox.Show(localizer.GetStringID(67), localizer.GetStringID(101));
                else
                    MessageBox.Show(ActionPoint.Resources.GetString("ErrorListLoad"), ActionPoint.Resources.GetString("Error"));
            }
        }

        /// <summary>
        /// When any template XML exists, each child element of AllFields.xml becomes one available
        /// item. If that file itself is missing or bad, the error is only traced and the list stays
        /// empty. Otherwise only the three built-in fields are offered.
        /// </summary>
        public void LoadAllFieldsTemplate()
        {
            pageFields.ListViewAvailable.Items.Clear();

            try
            {
                if (TemplateExist())
                {
                    string path = ActionPoint.AssemblyDirectory;
                    XmlDocument doc = new XmlDocument();
                    try
                    {
                        doc.Load(path + "\\templates\\AllFields.xml");
                        foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                        {
                            ListViewItem item = new ListViewItem();
                            item.Tag = node.InnerText.Replace(" ", "");
                            item.Text = localizer.GetString(node.InnerText);
                            pageFields.ListViewAvailable.Items.Add(item);
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.ToString());
                    }
                }
                else
                {
                    pageFields.ListViewAvailable.Items.Add(this.GetItem("ParticipantID"));
                    pageFields.ListViewAvailable.Items.Add(this.GetItem("First Name"));
                    pageFields.ListViewAvailable.Items.Add(this.GetItem("Last Name"));
                }
            }
            catch
            {
                if (localizer != null)
                    MessageBox.Show(localizer.GetStringID(254), localizer.GetStringID(101));
                else
                    MessageBox.Show(ActionPoint.Resources.GetString("ErrorAllFields"), ActionPoint.Resources.GetString("Error"));
            }
        }

        /// <summary>
        /// Builds an item the same way as the template loaders: the tag has spaces removed, and the
        /// text is looked up by the original field name.
        /// </summary>
        private ListViewItem GetItem(string field)
        {
            ListViewItem item = new ListViewItem();
            item.Tag = field.Replace(" ", "");
            item.Text = this.localizer.GetString(field);
            return item;
        }

        /// <summary>
        /// Clears the target list, then adds one item for each child element of TemplateName.xml,
        /// skipping any the fields page reports as duplicates. Returns true on success. Any failure
        /// is traced and shown in a message, returns false, and can leave the list partly filled.
        /// </summary>
        public bool LoadTemplate(string TemplateName, ListView ListControl)
        {
            try
            {
                ListControl.Items.Clear();
                XmlDocument doc = new XmlDocument();
                doc.Load(ExecutingPath + "\\templates\\" + TemplateName + ".xml");

                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    ListViewItem item = new ListViewItem();
                    item.Tag = node.InnerText.Replace(" ", "");
                    item.Text = localizer.GetString(node.InnerText);
                    if (!pageFields.IsDuplicate(ListControl, node.InnerText, true))
                        ListControl.Items.Add(item);
                }
                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                MessageBox.Show(
                    this.localizer.GetStringID(251),
                    this.localizer.GetStringID(101)
                    );
                return false;
            }
        }

        /// <summary>
        /// Lets pages or callers block or allow advancing, for example while their input is
        /// incomplete.
        /// </summary>
        public void ButtonNextEnable(bool enable)
        {
            buttonNext.Enabled = enable;
        }


        private void panelMain_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Only file drops are accepted; any other dragged data gets no drop effect.
        /// </summary>
        private void ParticipantWizardForm_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.All;
            else
                e.Effect = DragDropEffects.None;
        }

        private void ParticipantWizardForm_DragDrop(object sender, DragEventArgs e)
        {

        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are released, and only when disposing; the base form handles
			// the rest.
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParticipantWizardForm));
			this.panelMain = new System.Windows.Forms.Panel();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonBack = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			resources.ApplyResources(this.panelMain, "panelMain");
			this.panelMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelMain.Name = "panelMain";
			this.panelMain.Paint += new System.Windows.Forms.PaintEventHandler(this.panelMain_Paint);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonNext
			// 
			resources.ApplyResources(this.buttonNext, "buttonNext");
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.UseVisualStyleBackColor = true;
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// buttonBack
			// 
			resources.ApplyResources(this.buttonBack, "buttonBack");
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.UseVisualStyleBackColor = true;
			this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
			// 
			// ParticipantWizardForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonBack);
			this.Controls.Add(this.buttonNext);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.panelMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ParticipantWizardForm";
			this.Load += new System.EventHandler(this.ParticipantWizardForm_Load);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.ParticipantWizardForm_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.ParticipantWizardForm_DragEnter);
			this.ResumeLayout(false);

		}
		#endregion
	}
}

/*
 * Lets the user choose between creating a new participant list, modifying an existing .QPL file,
 * or importing through a data plugin. Each radio button's CheckedChanged runs
 * Options_CheckedChanged, which enables the controls that belong to the chosen option and sets the
 * wizard's SaveToQPLManager. The choice is exposed through FileName, Mode and SelectedPlugin.
 * Hide(true) refuses to leave modify mode while the path is empty. Dropping a .csv or .txt file
 * selects import, stores the path in DropFile and moves the wizard on through ParentForm.Next.
 */
using System;
using System.Windows.Forms;
using Lorvator.Languages;
using System.IO;
using System.Collections.Generic;
using Lorvator.Data;

namespace Lorvator.ActionPoint.Participants
{
	public class WizardPageInfo : Form
	{
		#region Control Fields
		private PictureBox pictureBox1;
		private Panel panel1;
		private Label Title;
		private GroupBox groupBox1;
		private RadioButton radioButtonCSV;
		private Label label2;
		private Label label1;
		private RadioButton radioButtonModifyList;
		private RadioButton radioButtonNewList;
		private CheckBox checkBoxStructureOnly;
		private Button BtnBrowse;
		private TextBox TxtExistingList;
		private TextBox TxtNewListName;
		private ComboBox comboBoxPlugins;
		#endregion
		/// <summary>
		/// Looks up interface text by numeric string ID. When it is null, the constructor leaves
		/// the texts loaded from the resources.
		/// </summary>
		private ReadCsv localizer;

		/// <summary>
		/// Hides the inherited Form.ParentForm with a settable wizard reference. The wizard takes the
		/// options as checked when it opens (a new list goes to the QPL manager), as on a change of them.
		/// </summary>
		public ParticipantWizardForm ParentForm { get { return parentForm; } set { parentForm = value; Options_CheckedChanged(this, EventArgs.Empty); } }
		private ParticipantWizardForm parentForm;

		/// <summary>
		/// An empty path skips the modify preselection, so the designer default of new-list mode
		/// stays checked.
		/// </summary>
		public WizardPageInfo(ReadCsv pLocalizer) : this(string.Empty, pLocalizer)
		{
		}

        /// <summary>
        /// Holds the path of a dropped .csv or .txt file, and is null otherwise.
        /// WizardPageInfo_DragDrop sets it and Show clears it.
        /// </summary>
        public string DropFile = null;
		private System.ComponentModel.IContainer components = null;

		public WizardPageInfo(string qplFile, ReadCsv pLocalizer)
		{
			InitializeComponent();
			localizer = pLocalizer;
			if (localizer != null)
			{
				Title.Text = localizer.GetStringID(279);
				groupBox1.Text = localizer.GetStringID(187);
				radioButtonNewList.Text = localizer.GetStringID(72);
				label1.Text = localizer.GetStringID(145);
				radioButtonModifyList.Text = localizer.GetStringID(48);
				label2.Text = localizer.GetStringID(145);
				checkBoxStructureOnly.Text = localizer.GetStringID(129);
				radioButtonCSV.Text = localizer.GetStringID(323);
			}
			// A given list path preselects modify mode.
			if (!String.IsNullOrEmpty(qplFile))
			{
				// This raises CheckedChanged, but parentForm is still null while the constructor
				// runs, so only the control enabling takes effect.
				radioButtonModifyList.Checked = true;
				TxtExistingList.Text = qplFile;
			}

			// Each plugin object itself becomes a combo item, so the list shows its ToString text.
			// SelectedPlugin casts the selected item back to the plugin type.
			List<Lorvator.Data.Plugins.ILorvatorDataPlugin> plugins = ActionPoint.GetPlugins();
			foreach (Lorvator.Data.Plugins.ILorvatorDataPlugin plugin in plugins)
			{
				if (plugin.CanImport)
					this.comboBoxPlugins.Items.Add(plugin);
			}
			// Only plugins that can import are listed. With none, the import option is disabled;
			// otherwise the first one is preselected.
			if (this.comboBoxPlugins.Items.Count == 0)
			{
				this.radioButtonCSV.Enabled = false;
				this.comboBoxPlugins.Enabled = false;
			}
			else
				this.comboBoxPlugins.SelectedIndex = 0;
		}

		private void Options_CheckedChanged(object sender, EventArgs e)
		{
			// This runs for both the radio that unchecks and the one that checks. It reads the
			// current state each time, so the last call leaves the controls consistent.
			// SaveToQPLManager follows the choice: off for an existing list, which the data page
			// does not write to a temporary file.
			if (ParentForm != null)
			{
				ParentForm.SaveToQPLManager = !radioButtonModifyList.Checked;
			}
			if (radioButtonNewList.Checked)
			{
				TxtNewListName.Enabled = true;
				TxtExistingList.Enabled = false;
                BtnBrowse.Enabled = false;
				comboBoxPlugins.Enabled = false;
				checkBoxStructureOnly.Enabled = false;
			}
			else if (radioButtonModifyList.Checked)
			{
				TxtNewListName.Enabled = false;
				TxtExistingList.Enabled = true;
                BtnBrowse.Enabled = true;
				comboBoxPlugins.Enabled = false;
				checkBoxStructureOnly.Enabled = true;
			}
			else if (radioButtonCSV.Checked)
			{
				TxtNewListName.Enabled = false;
				TxtExistingList.Enabled = false;
                BtnBrowse.Enabled = false;
				comboBoxPlugins.Enabled = true;
				checkBoxStructureOnly.Enabled = false;
			}
		}

		private void BtnBrowse_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "ActionPoint Participant Lists (*.QPL)|*.QPL||";
			// The dialog opens in the "Participant Lists" folder next to the assembly. Cancelling
			// leaves the current path unchanged.
			dlg.InitialDirectory = System.IO.Path.Combine(ActionPoint.AssemblyDirectory, "Participant Lists");
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				TxtExistingList.Text = dlg.FileName;
			}
		}

		public void ConfigureForExistingList(string filePath)
		{
			// Locks the page to editing the given list. Structure-only is cleared, so Mode reports
			// Edit.
			radioButtonModifyList.Checked = true;
			checkBoxStructureOnly.Checked = false;
			TxtExistingList.Text = filePath;
			// Checking modify mode first makes Options_CheckedChanged enable the structure-only
			// box, so the user can still tick it and Mode then reports EditStructure.
			radioButtonNewList.Enabled = false;
			radioButtonCSV.Enabled = false;
		}

		public void Show(bool Forward)
		{
			this.Visible = true;
            // Cleared on every show so that a file dropped earlier does not carry over.
            DropFile = null;
		}

		public bool Hide(bool Forward)
		{
			// Only a forward move in modify mode with an empty path is blocked. Returning false
			// leaves the page visible.
			if (Forward)
			{
				if (radioButtonModifyList.Checked)
				{
					// Only the length is tested. A path of two spaces has length 2 and passes, and
					// whether the file exists is not checked here.
					if (TxtExistingList.Text.Length == 0)
					{
						MessageBox.Show(localizer.GetStringID(186), localizer.GetStringID(278));
						return false;
					}
				}
			}

			this.Visible = false;
			return true;
		}

		/// <summary>
		/// For example, a new-list name of "Team/A" gives "Team_A". Backslashes are left as they
		/// are.
		/// </summary>
		public string FileName
		{
			get
			{
				if (radioButtonNewList.Checked)
				{
					// Slashes become underscores. Import mode has no file name and returns empty.
					string fileName = TxtNewListName.Text.Replace('/', '_');
					return fileName;
				}
				else if (radioButtonModifyList.Checked)
					return TxtExistingList.Text;
				else
					return string.Empty;
			}
		}

		/// <summary>
		/// Mode returns None only when none of the three radio buttons is checked.
		/// </summary>
		public enum WizardMode{None, Create, Edit, EditStructure, Import};
		public WizardMode Mode
		{
			get
			{
				// Import is checked first. Structure-only matters only in modify mode.
				if (radioButtonCSV.Checked)
					return WizardMode.Import;
				else if (radioButtonNewList.Checked)
					return WizardMode.Create;
				else if (radioButtonModifyList.Checked)
				{
					if (checkBoxStructureOnly.Checked)
						return WizardMode.EditStructure;
					else
						return WizardMode.Edit;
				}
				else
					return WizardMode.None;
			}
		}

		/// <summary>
		/// Returns null when nothing is selected, which happens when no importing plugin was found.
		/// </summary>
		public Lorvator.Data.Plugins.ILorvatorDataPlugin SelectedPlugin
		{
			get
			{
				return comboBoxPlugins.SelectedItem as Lorvator.Data.Plugins.ILorvatorDataPlugin;
			}
		}

		private void Title_Click(object sender, EventArgs e)
		{

		}

		private void label1_Click(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// This handler is attached to the form and to almost every child control, so a drop
		/// anywhere on the page reaches it. radioButtonCSV is disabled when no plugin can import or
		/// after ConfigureForExistingList, and then a drop does nothing.
		/// </summary>
		private void WizardPageInfo_DragDrop(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
			{
				e.Effect = DragDropEffects.All;
				string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
				// Only the first dropped file counts. Its extension is matched case-insensitively
				// against .csv or .txt, and any other file is ignored.
				if( this.radioButtonCSV.Enabled && (files[0].ToLower().EndsWith(".csv") || files[0].ToLower().EndsWith(".txt")) ){
					this.radioButtonCSV.Checked = true;
                    this.DropFile = files[0];
					// DropFile is set before Next so the following page can read it. ParentForm
					// must already be assigned.
					this.ParentForm.Next();
				}
			}
		}

		/// <summary>
		/// Any file drop is accepted at this point, and the extension is checked only when the drop
		/// happens.
		/// </summary>
		private void WizardPageInfo_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
				e.Effect = DragDropEffects.All;
			else
				e.Effect = DragDropEffects.None;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout and default texts come from the WizardPageInfo resources. The constructor then
		/// overrides the texts when it has a localizer. The new-list radio starts checked, which
		/// makes Create the default Mode.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardPageInfo));
			this.pictureBox1 = new PictureBox();
			this.panel1 = new Panel();
			this.Title = new Label();
			this.groupBox1 = new GroupBox();
			this.comboBoxPlugins = new ComboBox();
			this.radioButtonCSV = new RadioButton();
			this.label2 = new Label();
			this.label1 = new Label();
			this.radioButtonModifyList = new RadioButton();
			this.radioButtonNewList = new RadioButton();
			this.checkBoxStructureOnly = new CheckBox();
			this.BtnBrowse = new Button();
			this.TxtExistingList = new TextBox();
			this.TxtNewListName = new TextBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.panel1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			this.pictureBox1.DragDrop += new DragEventHandler(this.WizardPageInfo_DragDrop);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add(this.Title);
			this.panel1.Controls.Add(this.groupBox1);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			this.panel1.DragDrop += new DragEventHandler(this.WizardPageInfo_DragDrop);
			// 
			// Title
			// 
			resources.ApplyResources(this.Title, "Title");
			this.Title.Name = "Title";
			this.Title.Click += new EventHandler(this.Title_Click);
			this.Title.DragDrop += new DragEventHandler(this.WizardPageInfo_DragDrop);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.TxtExistingList);
			this.groupBox1.Controls.Add(this.TxtNewListName);
			this.groupBox1.Controls.Add(this.comboBoxPlugins);
			this.groupBox1.Controls.Add(this.radioButtonCSV);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.radioButtonModifyList);
			this.groupBox1.Controls.Add(this.radioButtonNewList);
			this.groupBox1.Controls.Add(this.checkBoxStructureOnly);
			this.groupBox1.Controls.Add(this.BtnBrowse);
			this.groupBox1.FlatStyle = FlatStyle.System;
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			this.groupBox1.DragDrop += new DragEventHandler(this.WizardPageInfo_DragDrop);
			// 
			// comboBoxPlugins
			// 
			this.comboBoxPlugins.FormattingEnabled = true;
			resources.ApplyResources(this.comboBoxPlugins, "comboBoxPlugins");
			this.comboBoxPlugins.Name = "comboBoxPlugins";
			this.comboBoxPlugins.DragDrop += new DragEventHandler(this.WizardPageInfo_DragDrop);
			// 
			// radioButtonCSV
			// 
			resources.ApplyResources(this.radioButtonCSV, "radioButtonCSV");
			this.radioButtonCSV.Name = "radioButtonCSV";
			this.radioButtonCSV.UseVisualStyleBackColor = true;
			this.radioButtonCSV.DragDrop += new DragEventHandler(this.WizardPageInfo_DragDrop);
			this.radioButtonCSV.CheckedChanged += new EventHandler(this.Options_CheckedChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			this.label2.DragDrop += new DragEventHandler(this.WizardPageInfo_DragDrop);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			this.label1.Click += new EventHandler(this.label1_Click);
			this.label1.DragDrop += new DragEventHandler(this.WizardPageInfo_DragDrop);
			// 
			// radioButtonModifyList
			// 
			resources.ApplyResources(this.radioButtonModifyList, "radioButtonModifyList");
			this.radioButtonModifyList.Name = "radioButtonModifyList";
			this.radioButtonModifyList.UseVisualStyleBackColor = true;
			this.radioButtonModifyList.DragDrop += new DragEventHandler(this.WizardPageInfo_DragDrop);
			this.radioButtonModifyList.CheckedChanged += new EventHandler(this.Options_CheckedChanged);
			// 
			// radioButtonNewList
			// 
			resources.ApplyResources(this.radioButtonNewList, "radioButtonNewList");
			this.radioButtonNewList.Checked = true;
			this.radioButtonNewList.Name = "radioButtonNewList";
			this.radioButtonNewList.TabStop = true;
			this.radioButtonNewList.UseVisualStyleBackColor = true;
			this.radioButtonNewList.DragDrop += new DragEventHandler(this.WizardPageInfo_DragDrop);
			this.radioButtonNewList.CheckedChanged += new EventHandler(this.Options_CheckedChanged);
			// 
			// checkBoxStructureOnly
			// 
			resources.ApplyResources(this.checkBoxStructureOnly, "checkBoxStructureOnly");
			this.checkBoxStructureOnly.Name = "checkBoxStructureOnly";
			this.checkBoxStructureOnly.UseVisualStyleBackColor = true;
			this.checkBoxStructureOnly.DragDrop += new DragEventHandler(this.WizardPageInfo_DragDrop);
			// 
			// BtnBrowse
			// 
			this.BtnBrowse.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.BtnBrowse, "BtnBrowse");
			this.BtnBrowse.Name = "BtnBrowse";
			this.BtnBrowse.UseVisualStyleBackColor = false;
			this.BtnBrowse.Click += new EventHandler(this.BtnBrowse_Click);
			// 
			// TxtExistingList
			// 
			resources.ApplyResources(this.TxtExistingList, "TxtExistingList");
			this.TxtExistingList.Name = "TxtExistingList";
			this.TxtExistingList.DragDrop += new DragEventHandler(this.WizardPageInfo_DragDrop);
			// 
			// TxtNewListName
			// 
			resources.ApplyResources(this.TxtNewListName, "TxtNewListName");
			this.TxtNewListName.Name = "TxtNewListName";
			this.TxtNewListName.DragDrop += new DragEventHandler(this.WizardPageInfo_DragDrop);
			// 
			// WizardPageInfo
			// 
			this.AllowDrop = true;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.pictureBox1);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Name = "WizardPageInfo";
			this.DragDrop += new DragEventHandler(this.WizardPageInfo_DragDrop);
			this.DragEnter += new DragEventHandler(this.WizardPageInfo_DragEnter);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}

/*
 * Runs a wizard page where the user picks participant fields by moving items between an available
 * list and a used list, reorders the used list and adds custom fields typed into a text box. Items
 * are identified by their Tag string. Going forward, Show adds the predefined fields to the used
 * list, and those fields cannot be moved back out. Going forward, Hide copies the used tags in
 * order into ParticipantWizardForm.Fields, and if a custom field was added it offers to save the
 * list as an XML template.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using Lorvator.Languages;
using System.Xml;
using Lorvator.Data;

namespace Lorvator.ActionPoint.Participants
{
	public class WizardPageFields : Form
	{
		#region Control Fields
		private Panel panel1;
		private Label Description;
		private Label Title;
		private PictureBox pictureBox1;
		private GroupBox groupBox5;
		private GroupBox groupBox4;
		private Button BtnDown;
		private Button BtnUp;
		private Button BtnMoveLeft;
		private Button BtnMoveRight;
		private Label label5;
		private Button BtnCustomField;
		private TextBox TxtCustomField;
		private LinkLabel linkLabel1;
		private ListView ListUsed;
		private ListView ListAvailable;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;

		public ListView ListViewUsed
		{
			get { return ListUsed; }
		}
		public ListView ListViewAvailable
		{
			get { return ListAvailable; }
		}
		#endregion

		/// <summary>
		/// Tags of the required fields. Show matches entries by position to pick each one's display
		/// text, so the order here must line up with the chain of checks in Show.
		/// </summary>
		private System.Collections.Generic.List<string> predefs = new System.Collections.Generic.List<string>(new string[] { 
            "ParticipantID", 
            "RemoteID",
            "FirstName",
            "LastName",
            "Ability",
            "PickChance"
        });

		private ReadCsv localizer = null;

		private System.ComponentModel.IContainer components = null;

		public WizardPageFields(ReadCsv pLocalizer)
		{
			InitializeComponent();
			// Keeps the move-left button disabled while a required field is selected. Clearing the
			// selection leaves the button as it was.
			this.ListUsed.SelectedIndexChanged += new EventHandler(ListUsed_SelectedIndexChanged);
			localizer = pLocalizer;
			if (localizer != null)
			{
				Title.Text = localizer.GetStringID(166);
				Description.Text = localizer.GetStringID(183);
				groupBox4.Text = localizer.GetStringID(42);
				groupBox5.Text = localizer.GetStringID(226);
				label5.Text = localizer.GetStringID(17);
				BtnCustomField.Text = localizer.GetStringID(15);
				linkLabel1.Text = localizer.GetStringID(958);
			}
		}

		/// <summary>
		/// Only the first selected item moves. It is removed from its old list before being added,
		/// because a ListViewItem can belong to only one ListView at a time.
		/// </summary>
		private void BtnMoveRight_Click(object sender, EventArgs e)
		{
			if (ListAvailable.SelectedItems.Count > 0)
			{
				ListViewItem li = ListAvailable.SelectedItems[0];
				ListAvailable.Items.Remove(li);
                if (!ListUsed.Items.Contains(li))
					ListUsed.Items.Add(li);
			}
		}

		private void BtnMoveLeft_Click(object sender, EventArgs e)
		{
			if (ListUsed.SelectedItems.Count > 0)
			{
				ListViewItem li = ListUsed.SelectedItems[0];
				// Required fields are recognised by Tag rather than by their localized display
				// text.
				if (predefs.Contains(li.Tag.ToString()))
				{
					if( ReadCsv.IsEnglish )
						MessageBox.Show("Sorry, this is a required field.", "Lorvator Actionpoint");
					else
						MessageBox.Show(localizer.GetStringID(365), "Lorvator Actionpoint");
				}
				else
				{
					ListUsed.Items.Remove(li);
					if (!ListAvailable.Items.Contains(li))
						ListAvailable.Items.Add(li);
				}
			}
		}

		private void ListUsed_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (ListUsed.SelectedItems.Count > 0)
			{
				ListViewItem li = ListUsed.SelectedItems[0];
				BtnMoveLeft.Enabled = !(predefs.Contains(li.Tag.ToString()));
			}
		}

		/// <summary>
		/// Moves the item by removing it and reinserting it one place earlier. For A,B,C with C
		/// selected (index 2), removing gives A,B and inserting at 1 gives A,C,B. At index 0 the
		/// item goes back to 0 and stays put.
		/// </summary>
		private void BtnUp_Click(object sender, EventArgs e)
		{
			if (ListUsed.SelectedItems.Count > 0)
			{
				ListViewItem li = ListUsed.SelectedItems[0];
				int index = li.Index;
				if (index != -1)
				{
					if (index > 0)
						index--;
					ListUsed.Items.Remove(li);
					ListUsed.Items.Insert(index, li);
				}
			}
		}

		/// <summary>
		/// The target index is checked against the count taken before removal. For A,B,C with A
		/// selected, the index becomes 1, removal leaves B,C and the insert gives B,A,C. The last
		/// item keeps its index, which equals the new count, so it is reinserted at the end.
		/// </summary>
		private void BtnDown_Click(object sender, EventArgs e)
		{
			if (ListUsed.SelectedItems.Count > 0)
			{
				ListViewItem li = ListUsed.SelectedItems[0];
				int index = li.Index;
				if (index != -1)
				{
					if (index < ListUsed.Items.Count - 1)
						index++;
					ListUsed.Items.Remove(li);
					ListUsed.Items.Insert(index, li);
				}
			}
		}

		/// <summary>
		/// Set once any custom field is added and never cleared here; it makes Hide(true) offer the
		/// template save.
		/// </summary>
		bool bCustom = false;
		private void BtnCustomField_Click(object sender, EventArgs e)
		{
			// Empty or blank input still goes through the duplicate check, but the length test
			// below keeps it from being added. Custom items get the same cleaned value as both
			// Text and Tag.
			string newItem = TxtCustomField.Text.Trim();
			// Compared by display text against the input cleaned the same way as when it is added.
			if (IsDuplicate(ListUsed, Utility.LorvatorExtensions.LorvatorExtensions.CleanedString(newItem.Replace(" ", "_")), false))
			{
				MessageBox.Show(localizer.GetStringID(258), localizer.GetStringID(278));
			}
			else if (newItem.Length > 0)
			{

				newItem = newItem.Replace(" ", "_");
				newItem =Utility.LorvatorExtensions.LorvatorExtensions.CleanedString(newItem);
				ListViewItem lvi = new ListViewItem();
				lvi.Text = newItem;
				lvi.Tag = newItem;
				ListUsed.Items.Add(lvi);
				TxtCustomField.Text = string.Empty;
				bCustom = true;
			}
		}

		/// <summary>
		/// Linear scan with exact, case-sensitive comparison, either of Tag.ToString() or of Text,
		/// depending on the Tag flag.
		/// </summary>
		public bool IsDuplicate(ListView listView, string NewText, bool Tag)
		{
			foreach (ListViewItem li in listView.Items)
			{
				if (Tag)
				{
					if (li.Tag.ToString() == NewText) return true;
				}
				else
				{
					if (li.Text == NewText) return true;
				}
			}
			return false;
		}

		/// <summary>
		/// With Forward false, the page is only made visible. With Forward true, any missing
		/// predefined fields are appended in predefs order, then items already in the used list are
		/// removed from the available list by tag.
		/// </summary>
		public void Show(bool Forward)
		{
			this.Visible = true;
			if (Forward)
			{
				foreach (string item in predefs)
				{
					if (!IsDuplicate(ListUsed, item, true))
					{
						ListViewItem lvi = new ListViewItem();
						if (item == predefs[0]) lvi.Text = localizer[Strings.Property.ParticipantID];
						else if (item == predefs[1]) lvi.Text = localizer[Strings.Label.RemoteID];
						else if (item == predefs[2]) lvi.Text = localizer[Strings.Property.FirstName];
						else if (item == predefs[3]) lvi.Text = localizer[Strings.Property.LastName];
						else if (item == predefs[4]) lvi.Text = localizer[Strings.Label.AbilityRating];
						else if (item == predefs[5]) lvi.Text = localizer[960];
						lvi.Tag = item;
						ListUsed.Items.Add(lvi);
					}
				}

				//Remove any fields from the available list that are in the Participant Fields list.
				for (int x = 0; x < ListUsed.Items.Count; x++)
				{
					for (int y = 0; y < ListAvailable.Items.Count; y++)
					{
						if (ListAvailable.Items[y].Tag.ToString() == ListUsed.Items[x].Tag.ToString())
						{
							ListAvailable.Items.Remove(ListAvailable.Items[y]);
							// Stops after the first match, so at most one available item is
							// removed for each used item.
							break;
						}
					}
				}
			}
		}

		public void Hide(bool Forward)
		{
			this.Visible = false;
			if (Forward)
			{
				// Replaces the shared field list with the used tags in their displayed order.
				ParticipantWizardForm.Fields.Clear();
				foreach (ListViewItem li in ListUsed.Items)
				{
					ParticipantWizardForm.Fields.Add(li.Tag.ToString());
				}
				if (bCustom)
				{
				    string path = ActionPoint.AssemblyDirectory;
				    SaveFileDialog dlg = new SaveFileDialog();
				    dlg.InitialDirectory = path + @"\templates\";
				    dlg.Filter = "XML Files (*.XML)|*.XML||";
				    dlg.Title = localizer.GetStringID(282);

				    // Any result other than Cancel is treated as confirmation.
				    if (dlg.ShowDialog() != DialogResult.Cancel)
				    {
				        customTemplate = dlg.FileName;
				        SaveTemplate();
				    }
				}
			}
		}

        private string customTemplate;
		/// <summary>
		/// Writes a ListWizard root with one Field element per used item, holding its display Text,
		/// not its Tag, so predefined fields are saved under their localized names. customTemplate
		/// must already hold a path; both callers set it from the dialog. Any failure is traced and
		/// reported in a message box, and nothing is rethrown.
		/// </summary>
		public void SaveTemplate()
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				XmlElement e = doc.CreateElement("ListWizard");
				doc.AppendChild(e);

				foreach (object attr in ListUsed.Items)
				{
					XmlElement el = doc.CreateElement("Field");
					ListViewItem li = attr as ListViewItem;
					if (li != null)
					{
						el.InnerText = li.Text;
						e.AppendChild(el);
					}
				}
				doc.Save(customTemplate);
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.ToString());
				MessageBox.Show(localizer.GetStringID(25), localizer.GetStringID(101));
			}
		}

		/// <summary>
		/// Offers the same template save as Hide, at any time, whether or not a custom field was
		/// added.
		/// </summary>
		private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			string path = ActionPoint.AssemblyDirectory;
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.InitialDirectory = path + @"\templates\";
			dlg.Filter = "XML Files (*.XML)|*.XML||";
			dlg.Title = localizer.GetStringID(282);

			if (dlg.ShowDialog() != DialogResult.Cancel)
			{
				customTemplate = dlg.FileName;
				SaveTemplate();
			}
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
		/// Layout and default texts come from the form's resources; the constructor calls this
		/// first so the controls exist before it overwrites their texts with localized strings.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardPageFields));
			this.panel1 = new Panel();
			this.Description = new Label();
			this.Title = new Label();
			this.pictureBox1 = new PictureBox();
			this.groupBox5 = new GroupBox();
			this.groupBox4 = new GroupBox();
			this.BtnDown = new Button();
			this.BtnUp = new Button();
			this.BtnMoveLeft = new Button();
			this.BtnMoveRight = new Button();
			this.label5 = new Label();
			this.BtnCustomField = new Button();
			this.TxtCustomField = new TextBox();
			this.linkLabel1 = new LinkLabel();
			this.ListAvailable = new ListView();
			this.ListUsed = new ListView();
			this.columnHeader1 = new ColumnHeader();
			this.columnHeader2 = new ColumnHeader();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.groupBox5.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add(this.Description);
			this.panel1.Controls.Add(this.Title);
			this.panel1.Controls.Add(this.pictureBox1);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// Description
			// 
			resources.ApplyResources(this.Description, "Description");
			this.Description.Name = "Description";
			// 
			// Title
			// 
			resources.ApplyResources(this.Title, "Title");
			this.Title.Name = "Title";
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.ListUsed);
			this.groupBox5.FlatStyle = FlatStyle.System;
			resources.ApplyResources(this.groupBox5, "groupBox5");
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.TabStop = false;
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.ListAvailable);
			this.groupBox4.FlatStyle = FlatStyle.System;
			resources.ApplyResources(this.groupBox4, "groupBox4");
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.TabStop = false;
			// 
			// BtnDown
			// 
			resources.ApplyResources(this.BtnDown, "BtnDown");
			this.BtnDown.Name = "BtnDown";
			this.BtnDown.UseVisualStyleBackColor = true;
			this.BtnDown.Click += new EventHandler(this.BtnDown_Click);
			// 
			// BtnUp
			// 
			resources.ApplyResources(this.BtnUp, "BtnUp");
			this.BtnUp.Name = "BtnUp";
			this.BtnUp.UseVisualStyleBackColor = true;
			this.BtnUp.Click += new EventHandler(this.BtnUp_Click);
			// 
			// BtnMoveLeft
			// 
			resources.ApplyResources(this.BtnMoveLeft, "BtnMoveLeft");
			this.BtnMoveLeft.Name = "BtnMoveLeft";
			this.BtnMoveLeft.UseVisualStyleBackColor = true;
			this.BtnMoveLeft.Click += new EventHandler(this.BtnMoveLeft_Click);
			// 
			// BtnMoveRight
			// 
			resources.ApplyResources(this.BtnMoveRight, "BtnMoveRight");
			this.BtnMoveRight.Name = "BtnMoveRight";
			this.BtnMoveRight.UseVisualStyleBackColor = true;
			this.BtnMoveRight.Click += new EventHandler(this.BtnMoveRight_Click);
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// BtnCustomField
			// 
			resources.ApplyResources(this.BtnCustomField, "BtnCustomField");
			this.BtnCustomField.Name = "BtnCustomField";
			this.BtnCustomField.UseVisualStyleBackColor = true;
			this.BtnCustomField.Click += new EventHandler(this.BtnCustomField_Click);
			// 
			// TxtCustomField
			// 
			resources.ApplyResources(this.TxtCustomField, "TxtCustomField");
			this.TxtCustomField.Name = "TxtCustomField";
			// 
			// linkLabel1
			// 
			resources.ApplyResources(this.linkLabel1, "linkLabel1");
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.TabStop = true;
			this.linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// ListAvailable
			// 
			this.ListAvailable.Columns.AddRange(new ColumnHeader[] { this.columnHeader2 });
			this.ListAvailable.HeaderStyle = ColumnHeaderStyle.None;
			resources.ApplyResources(this.ListAvailable, "ListAvailable");
			this.ListAvailable.Name = "ListAvailable";
			this.ListAvailable.UseCompatibleStateImageBehavior = false;
			this.ListAvailable.View = View.Details;
			// 
			// ListUsed
			// 
			this.ListUsed.Columns.AddRange(new ColumnHeader[] { this.columnHeader1 });
			this.ListUsed.HeaderStyle = ColumnHeaderStyle.None;
			resources.ApplyResources(this.ListUsed, "ListUsed");
			this.ListUsed.Name = "ListUsed";
			this.ListUsed.UseCompatibleStateImageBehavior = false;
			this.ListUsed.View = View.Details;
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// columnHeader2
			// 
			resources.ApplyResources(this.columnHeader2, "columnHeader2");
			// 
			// WizardPageFields
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.linkLabel1);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.groupBox5);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.BtnDown);
			this.Controls.Add(this.BtnUp);
			this.Controls.Add(this.BtnMoveLeft);
			this.Controls.Add(this.BtnMoveRight);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.BtnCustomField);
			this.Controls.Add(this.TxtCustomField);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Name = "WizardPageFields";
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.groupBox5.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}

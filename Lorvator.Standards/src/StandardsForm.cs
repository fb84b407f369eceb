/*
 * Shows one standards file at a time as a tree, lets the user build a list of assigned standards
 * with buttons or drag-and-drop, and reports that list to a host through StandardEvent. Choosing a
 * file in the combo box loads it into the tree through XmlStandard, moves top-level nodes under
 * their ParentID, and, once loading is done, raises a LoadStandards request. The host answers by
 * calling OnStandardEvent with itself as sender, which fills the assigned list from the GUIDs it
 * sends. Events the form raises itself pass through the same method with sender == this and are
 * only forwarded to subscribers. bChanged tracks unapplied edits and drives the apply prompts, and
 * bInit holds back load requests until StandardsForm_Load finishes. The last file and standard are
 * written to the registry on Done and read back on load, and a close started by the user is
 * cancelled so the form only hides.
 */
#region Using directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Data;
using System.Xml.Xsl;
using Microsoft.Win32;

#endregion

namespace Lorvator.Standards
{
	/// <summary>
	/// Form for browsing standards and assigning them to slides or activities.
	/// </summary>
	public class StandardsForm : System.Windows.Forms.Form
	{
		#region Class Properties, Delegates and Event declarations
		
		#region Member Vars and Properties
		XmlStandards pStandards;
		/// <summary>
		/// The last tree node selected, if it is a TopicNode; otherwise null. Add, drag and Done
		/// read it, and it is reset when the file selection is cleared.
		/// </summary>
		TopicNode pSel;

		/// <summary>
		/// Exposed through StandardList and emptied when no file is selected in the combo box.
		/// </summary>
		ArrayList m_StandardList;
		/// <summary>
		/// GUID strings set by the host before showing the form. StandardsForm_Load turns each one
		/// into an assigned node. Each entry must parse as a GUID, because new Guid throws there
		/// and that loop does not catch it.
		/// </summary>
		ArrayList m_Selection;
		/// <summary>
		/// The file whose contents are in the tree. It is compared by reference in
		/// comboStandards_SelectedIndexChanged to skip reloading, and it is null while nothing is
		/// selected.
		/// </summary>
		StandardFile CurrentStandardsFile;
		string m_ActivityID;

		public ArrayList Selection
		{
			get
			{
				return m_Selection;
			}
			set
			{
				m_Selection = value;
			}
		}

		public string ActivityID
		{
			set
			{
				m_ActivityID = value;
			}
			get
			{
				return m_ActivityID;
			}
		}

		#region Custom Event
		/// <summary>
		/// Subscribers receive only the events this form raises itself: AssignStandards, NewSlide,
		/// NextSlide and LoadStandards.
		/// </summary>
		public event StandardEventHandler StandardEvent;
		/// <summary>
		/// Serves two roles. With sender == this the event is passed on to subscribers. With any
		/// other sender it is treated as the host's reply, and only LoadStandards is acted on;
		/// other event types from outside are ignored.
		/// </summary>
		public virtual void OnStandardEvent(object sender, StandardEventArgs e) 
		{
			// Invokes the delegates.
			if (sender != this) {
				// if this is a load type event
				if (e.Type == StandardEventType.LoadStandards) {
					// get the file that should be selected
					if (e.StandardTable != null && e.StandardTable != String.Empty) {

						// With no file loaded yet, this selects the combo item named by the event.
						// Changing SelectedItem fires comboStandards_SelectedIndexChanged, which
						// loads the tree and sets CurrentStandardsFile so that the block below can
						// find nodes.
						if (CurrentStandardsFile == null) {
							foreach(object o in this.comboStandards.Items) {
								StandardFile f = o as StandardFile;
								if (f != null) {
									if (f.FileName.CompareTo(e.StandardTable) == 0) {
										this.comboStandards.SelectedItem=f;
									}
								}
							}
							AssignedStandards.Items.Clear();
						}

						// The list is filled only when the event names the file already in the
						// tree, because IDs from another file would not be found there. Example:
						// <Standards><Standard>{guid}</Standard></Standards> adds that node.
						// Children whose text is not a GUID, or is not in the tree, are skipped
						// without notice.
						if (e.Standards != null) {
							if (CurrentStandardsFile != null && CurrentStandardsFile.FileName == e.StandardTable) {
								AssignedStandards.Items.Clear();
								for (int i=0;i<e.Standards.ChildNodes.Count;i++) {
									string Id = e.Standards.ChildNodes[i].InnerText;
									// if the Standard ID is valid
									if (Lorvator.Utility.Helpers.IsValidGuid(Id)) {
										TopicNode pNode = FindNodeByID(this.StandardsTree.Nodes,
											new Guid(Id));
										if (pNode != null) {
											AssignedStandards.Items.Add(pNode);
										}
									}
								}
							}
						}
					} else {
						// A null or empty table name means the host has nothing assigned, so the
						// list is emptied.
						AssignedStandards.Items.Clear();
						return;
					}
				}
			} else {
				// Events the form raised itself reach subscribers only through this branch.
				if (StandardEvent != null)
					StandardEvent(this, e);
			}
		}
		#endregion

		#endregion

		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.ListBox AssignedStandards;
		private System.Windows.Forms.TreeView StandardsTree;
		private System.Windows.Forms.Button buttonDone;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton radioButtonActivity;
		private System.Windows.Forms.RadioButton radioButtonSlides;
		private System.Windows.Forms.Button buttonNewSlide;
		private System.Windows.Forms.Button buttonApply;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comboStandards;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Button buttonNextSlide;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// bInit is set to false so that combo changes made during loading do not send
		/// LoadStandards to the host.
		/// </summary>
		public StandardsForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// set the form load property to false
			this.bInit = false;

			pStandards = new XmlStandards();
			StandardEvent = null;

			// Create the ArrayList of Standards.
			m_StandardList = new ArrayList();
			m_Selection = new ArrayList();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StandardsForm));
			this.panel1 = new System.Windows.Forms.Panel();
			this.checkBoxCopyStandards = new System.Windows.Forms.CheckBox();
			this.buttonNextSlide = new System.Windows.Forms.Button();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.comboStandards = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.buttonApply = new System.Windows.Forms.Button();
			this.buttonNewSlide = new System.Windows.Forms.Button();
			this.radioButtonSlides = new System.Windows.Forms.RadioButton();
			this.radioButtonActivity = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.buttonDone = new System.Windows.Forms.Button();
			this.StandardsTree = new System.Windows.Forms.TreeView();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.AssignedStandards = new System.Windows.Forms.ListBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.checkBoxCopyStandards);
			this.panel1.Controls.Add(this.buttonNextSlide);
			this.panel1.Controls.Add(this.buttonDelete);
			this.panel1.Controls.Add(this.comboStandards);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.buttonApply);
			this.panel1.Controls.Add(this.buttonNewSlide);
			this.panel1.Controls.Add(this.radioButtonSlides);
			this.panel1.Controls.Add(this.radioButtonActivity);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.buttonAdd);
			this.panel1.Controls.Add(this.buttonRemove);
			this.panel1.Controls.Add(this.buttonDone);
			this.panel1.Controls.Add(this.StandardsTree);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(748, 440);
			this.panel1.TabIndex = 0;
			// 
			// checkBoxCopyStandards
			// 
			this.checkBoxCopyStandards.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.checkBoxCopyStandards.Location = new System.Drawing.Point(644, 12);
			this.checkBoxCopyStandards.Name = "checkBoxCopyStandards";
			this.checkBoxCopyStandards.Size = new System.Drawing.Size(104, 24);
			this.checkBoxCopyStandards.TabIndex = 13;
			this.checkBoxCopyStandards.Text = "Copy Standards";
			this.checkBoxCopyStandards.Visible = false;
			// 
			// buttonNextSlide
			// 
			this.buttonNextSlide.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonNextSlide.BackColor = System.Drawing.Color.CornflowerBlue;
			this.buttonNextSlide.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonNextSlide.Location = new System.Drawing.Point(564, 11);
			this.buttonNextSlide.Name = "buttonNextSlide";
			this.buttonNextSlide.Size = new System.Drawing.Size(75, 23);
			this.buttonNextSlide.TabIndex = 12;
			this.buttonNextSlide.Text = "Next Question";
			this.buttonNextSlide.UseVisualStyleBackColor = false;
			this.buttonNextSlide.Visible = false;
			this.buttonNextSlide.Click += new System.EventHandler(this.buttonNextSlide_Click);
			// 
			// buttonDelete
			// 
			this.buttonDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonDelete.Location = new System.Drawing.Point(391, 12);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new System.Drawing.Size(75, 23);
			this.buttonDelete.TabIndex = 11;
			this.buttonDelete.Text = "Delete";
			this.buttonDelete.Visible = false;
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// comboStandards
			// 
			this.comboStandards.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboStandards.Location = new System.Drawing.Point(104, 13);
			this.comboStandards.Name = "comboStandards";
			this.comboStandards.Size = new System.Drawing.Size(281, 21);
			this.comboStandards.TabIndex = 10;
			this.comboStandards.SelectedIndexChanged += new System.EventHandler(this.comboStandards_SelectedIndexChanged);
			this.comboStandards.DropDown += new System.EventHandler(this.comboStandards_DropDown);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(90, 13);
			this.label2.TabIndex = 9;
			this.label2.Text = "Current Standard:";
			// 
			// buttonApply
			// 
			this.buttonApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonApply.BackColor = System.Drawing.Color.CornflowerBlue;
			this.buttonApply.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonApply.Location = new System.Drawing.Point(588, 412);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new System.Drawing.Size(75, 23);
			this.buttonApply.TabIndex = 8;
			this.buttonApply.Text = "Apply";
			this.buttonApply.UseVisualStyleBackColor = false;
			this.buttonApply.Visible = false;
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// buttonNewSlide
			// 
			this.buttonNewSlide.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonNewSlide.BackColor = System.Drawing.Color.CornflowerBlue;
			this.buttonNewSlide.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonNewSlide.Location = new System.Drawing.Point(484, 11);
			this.buttonNewSlide.Name = "buttonNewSlide";
			this.buttonNewSlide.Size = new System.Drawing.Size(75, 23);
			this.buttonNewSlide.TabIndex = 7;
			this.buttonNewSlide.Text = "New Question";
			this.buttonNewSlide.UseVisualStyleBackColor = false;
			this.buttonNewSlide.Visible = false;
			this.buttonNewSlide.Click += new System.EventHandler(this.buttonNewSlide_Click);
			// 
			// radioButtonSlides
			// 
			this.radioButtonSlides.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.radioButtonSlides.Checked = true;
			this.radioButtonSlides.Location = new System.Drawing.Point(224, 412);
			this.radioButtonSlides.Name = "radioButtonSlides";
			this.radioButtonSlides.Size = new System.Drawing.Size(104, 24);
			this.radioButtonSlides.TabIndex = 6;
			this.radioButtonSlides.TabStop = true;
			this.radioButtonSlides.Text = "Selected Slides";
			// 
			// radioButtonActivity
			// 
			this.radioButtonActivity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.radioButtonActivity.Location = new System.Drawing.Point(144, 412);
			this.radioButtonActivity.Name = "radioButtonActivity";
			this.radioButtonActivity.Size = new System.Drawing.Size(72, 24);
			this.radioButtonActivity.TabIndex = 5;
			this.radioButtonActivity.Text = "Activity";
			this.radioButtonActivity.Visible = false;
			this.radioButtonActivity.CheckedChanged += new System.EventHandler(this.radioButtonActivity_CheckedChanged);
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 416);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(93, 13);
			this.label1.TabIndex = 4;
			this.label1.Text = "Applied Standards";
			// 
			// buttonAdd
			// 
			this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonAdd.BackColor = System.Drawing.Color.CornflowerBlue;
			this.buttonAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonAdd.Location = new System.Drawing.Point(404, 412);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(75, 23);
			this.buttonAdd.TabIndex = 3;
			this.buttonAdd.Text = "Add";
			this.buttonAdd.UseVisualStyleBackColor = false;
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonRemove
			// 
			this.buttonRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonRemove.BackColor = System.Drawing.Color.CornflowerBlue;
			this.buttonRemove.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonRemove.Location = new System.Drawing.Point(484, 412);
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.Size = new System.Drawing.Size(75, 23);
			this.buttonRemove.TabIndex = 2;
			this.buttonRemove.Text = "Remove";
			this.buttonRemove.UseVisualStyleBackColor = false;
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// buttonDone
			// 
			this.buttonDone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonDone.BackColor = System.Drawing.Color.CornflowerBlue;
			this.buttonDone.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonDone.Location = new System.Drawing.Point(668, 412);
			this.buttonDone.Name = "buttonDone";
			this.buttonDone.Size = new System.Drawing.Size(75, 23);
			this.buttonDone.TabIndex = 1;
			this.buttonDone.Text = "Done";
			this.buttonDone.UseVisualStyleBackColor = false;
			this.buttonDone.Click += new System.EventHandler(this.buttonDone_Click);
			// 
			// StandardsTree
			// 
			this.StandardsTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.StandardsTree.HideSelection = false;
			this.StandardsTree.Location = new System.Drawing.Point(0, 48);
			this.StandardsTree.Name = "StandardsTree";
			this.StandardsTree.Size = new System.Drawing.Size(748, 360);
			this.StandardsTree.TabIndex = 0;
			this.StandardsTree.MouseUp += new System.Windows.Forms.MouseEventHandler(this.StandardsTree_MouseUp);
			this.StandardsTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.StandardsTree_AfterSelect);
			this.StandardsTree.MouseMove += new System.Windows.Forms.MouseEventHandler(this.StandardsTree_MouseMove);
			this.StandardsTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.StandardsTree_MouseDown);
			this.StandardsTree.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.StandardsTree_ItemDrag);
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 440);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(748, 3);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			// 
			// AssignedStandards
			// 
			this.AssignedStandards.BackColor = System.Drawing.SystemColors.Info;
			this.AssignedStandards.Dock = System.Windows.Forms.DockStyle.Fill;
			this.AssignedStandards.Location = new System.Drawing.Point(0, 443);
			this.AssignedStandards.Name = "AssignedStandards";
			this.AssignedStandards.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.AssignedStandards.Size = new System.Drawing.Size(748, 160);
			this.AssignedStandards.TabIndex = 2;
			this.AssignedStandards.DragOver += new System.Windows.Forms.DragEventHandler(this.AssignedStandards_DragOver);
			this.AssignedStandards.SelectedIndexChanged += new System.EventHandler(this.AssignedStandards_SelectedIndexChanged);
			this.AssignedStandards.DragDrop += new System.Windows.Forms.DragEventHandler(this.AssignedStandards_DragDrop);
			// 
			// StandardsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.ClientSize = new System.Drawing.Size(748, 605);
			this.Controls.Add(this.AssignedStandards);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "StandardsForm";
			this.Text = "Standards";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.StandardsForm_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.StandardsForm_FormClosing);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion





		/// <summary>
		/// Widens the drop-down list to fit the longest file text, and never makes it narrower than
		/// the combo itself. A scroll bar width is added when there are more items than
		/// MaxDropDownItems. Example: width 281, longest text measuring 300, 10 items with
		/// MaxDropDownItems 8 and a 17-pixel scroll bar gives 317. Any error, including an item
		/// that is not a StandardFile, is only traced.
		/// </summary>
		private void SetComboScrollWidth(object sender)
		{
			try
			{
				ComboBox db = (ComboBox)sender;

				int width = db.Width;
				Graphics g = db.CreateGraphics();
				Font font = db.Font;
				int vertScrollBarWidth =
					(db.Items.Count > db.MaxDropDownItems)
					? SystemInformation.VerticalScrollBarWidth : 0;

				int newWidth;
				foreach (StandardFile s in ((ComboBox)sender).Items)
				{
					if(s.Text != null)
					{
						newWidth = (int) g.MeasureString(s.Text.Trim(), font).Width
							+ vertScrollBarWidth;
						if (width < newWidth)
						{
							width = newWidth;
						}
					}
				}
				db.DropDownWidth = width;
			}
			catch(Exception ex)
			{
				Trace.WriteLine(ex.ToString());
			}
		
		}

		#region General Event Handlers and Methods
		/// <summary>
		/// The order matters here: fill the combo box, restore the registry settings, select a file
		/// (which loads the tree), select a node, set bInit, and only then map m_Selection onto
		/// tree nodes that now exist.
		/// </summary>
		private void StandardsForm_Load(object sender, System.EventArgs e)
		{
			// initialize the selected standard node
			pSel = null;
			this.bChanged = false;
	
			// load the standard files
			this.LoadStandardFiles();

			// get previous standard settings
			string sTableName = GetLastTableNameFromReg();
			Guid idLastStdID = this.GetLastStdIDFromReg();

			// Selecting a combo item here loads the tree through the SelectedIndexChanged handler.
			// bInit is still false, so no LoadStandards event is raised.
			if (this.comboStandards.Items.Count > 0) {
				// set the selected combo item
				if (sTableName != null) {
					foreach(object o in this.comboStandards.Items) {
						StandardFile f = o as StandardFile;
						if (f != null) {
							if (f.FileName.CompareTo(sTableName) == 0) {
								this.comboStandards.SelectedItem=f;
							}
						}
					}
				}

				// if nothings selected, pick the first one
				if (this.comboStandards.SelectedIndex == -1) {
					this.comboStandards.SelectedIndex = 0;
				}

				if (this.StandardsTree.Nodes.Count > 0) {
                    TopicNode pSelectedNode = null;
                    // try and select the last standard selected
					if (idLastStdID != Guid.Empty) {
						// Restores the node the user had selected when Done was last pressed, if
						// it is still in this file.
						pSelectedNode = this.FindNodeByID(
							this.StandardsTree.Nodes,
							idLastStdID);
                    }

					// set the selected node
					if (pSelectedNode != null) {
                        this.StandardsTree.SelectedNode = pSelectedNode;
                    }

					// if the first node isn't expanded the expand it
					if (!this.StandardsTree.Nodes[0].IsExpanded) {
						this.StandardsTree.Nodes[0].Expand();

						// select the first child node if there are any
						if (StandardsTree.Nodes[0].Nodes.Count > 0) {
							this.StandardsTree.SelectedNode = this.StandardsTree.Nodes[0].Nodes[0];
						}
					}				
				}
			}

			// turn the form's init flag on
			this.bInit = true;

			AssignedStandards.Items.Clear();
			// Entries whose node is not found are skipped. Contains compares node references, so
			// the same ID listed twice adds the node only once.
			foreach(String szStandardID in m_Selection)
			{	
				TopicNode pNode =
					FindNodeByID(StandardsTree.Nodes, new Guid(szStandardID));

				if (pNode != null)
				{
					// if this standard isn't already assigned
					if (!AssignedStandards.Items.Contains(pNode))
					{
						AssignedStandards.Items.Add(pNode);
					}
				}
			}

		}

		/// <summary>
		/// Rebuilds the combo box from the installed standards files and keeps the previous
		/// selection by matching FileName. If any file fails, loading stops and only the files
		/// added so far remain.
		/// </summary>
		public void LoadStandardFiles()
		{
			// remember which standardsfile was the one that was originally
			// selected.
			StandardFile idSelectedStandardFileBefore = null;

			if (this.comboStandards.SelectedItem != null)
			{
				idSelectedStandardFileBefore =
					this.comboStandards.SelectedItem as StandardFile;
			}

			// make sure the list is clear.
			this.comboStandards.Items.Clear();
			object objStandardFileAfter = null;
			
			try
			{
				XmlStandards xmlStandards = new XmlStandards();
				String[] aryInstalledStandards = xmlStandards.InstalledStandards();
			
				if (aryInstalledStandards != null)
				{
					for (int i = 0; i < aryInstalledStandards.Length; i++)
					{
						// get the path to the installed standard file
						String szFileName = aryInstalledStandards[i];

						// create a new standard out of the file name
						XmlStandard oStandard = new XmlStandard(szFileName);
				
						// get the XmlStandards object from the standard
						StandardFile oStandardFile = oStandard.GetStandardFile();

						// all the standardsfile objects to the combo box
						this.comboStandards.Items.Add(oStandardFile);

						// see if any of these items where the item that was selected
						// before the new standardsfiles got added. If so, we'll select
						// it again
						if ((idSelectedStandardFileBefore != null) &&
							(idSelectedStandardFileBefore.FileName == oStandardFile.FileName))
						{
							// This is a new instance, so the reference check in
							// comboStandards_SelectedIndexChanged does not treat it as the file
							// already loaded.
							objStandardFileAfter = oStandardFile;
						}
					}
				}

				if (objStandardFileAfter != null)
				{
					this.comboStandards.SelectedItem = objStandardFileAfter;
				}
			}
			catch(Exception me)
			{
				Trace.WriteLine(me.ToString());
			}		
		}
		#endregion

		/// <summary>
		/// Pending changes are applied through Done before anything else. A close started by the
		/// user is cancelled so this instance stays available to be shown again. Other close
		/// reasons go ahead, and the registry flag only controls a trace message.
		/// </summary>
		private void StandardsForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			if (this.bChanged)
				this.buttonDone.PerformClick();

			//If user (i.e. NOT code) closing form (e.g. alt-F4) - BLOCK by cancelling it!
			if (e.CloseReason == CloseReason.UserClosing)
			{
				bool bLogLiveWinClosing = false;

				//If CLIENT shutdown, dump details
				RegistryKey RKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ActionpointSuite\Interact");
				if (RKey != null)
				{
					// A missing value falls back to false, whose text "False" parses to false.
					bool.TryParse(RKey.GetValue("LogLiveEditorShutdown", false).ToString(), out bLogLiveWinClosing);
				}
				if (bLogLiveWinClosing)
				{
					Trace.WriteLine("LiveEditorWin shutdown: OnFormClosing - close presentation");

					Trace.Flush();
				}

				e.Cancel = true;
			}

			this.Hide();
		}

		#region Toolbar Event Handlers
		/// <summary>
		/// Deletes the selected file from disk after confirmation, then selects the first remaining
		/// file or none.
		/// </summary>
		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			StandardFile oStandardFile = comboStandards.SelectedItem as StandardFile;
			if (oStandardFile != null)
				if (MessageBox.Show(
					"Deleting this standards file will make all references to standards contained in this file invalid!\r\n"
					+"If you wish to remove all the standards from the current slide or activity please select CANCEL and use the REMOVE button below!",
					"Standards Error",
					MessageBoxButtons.OKCancel) == DialogResult.OK)
				{
					try {
						File.Delete(oStandardFile.FileName);
						comboStandards.Items.Remove(oStandardFile);
					}
					catch(Exception exc)
					{
						MessageBox.Show("Error deleting Standards", "Error Message");
						Trace.WriteLine(exc.ToString());
					}
				}
			if (comboStandards.Items.Count > 0)
				comboStandards.SelectedIndex = 0;
			else
				comboStandards.SelectedIndex = -1;
			// Calling the handler directly makes the refresh happen even if setting SelectedIndex
			// raised no change event. If the tree was already reloaded, the same-file check
			// returns early.
			comboStandards_SelectedIndexChanged(this, null);		
		}

		/// <summary>
		/// Sends the assigned GUIDs and the current file name as AssignStandards, in activity or
		/// slide mode depending on the radio button. It does nothing when no file is selected.
		/// Because sender is this, the event is only forwarded to subscribers.
		/// </summary>
		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			StandardFile oStandardsFile = comboStandards.SelectedItem as StandardFile;
			if (oStandardsFile == null)
			{
				return;
			}				
			
			StandardEventArgs standardEventArgs = new StandardEventArgs();
			standardEventArgs.Type = StandardEventType.AssignStandards;
			if (radioButtonActivity.Checked)
				standardEventArgs.Mode = StandardAssignMode.AssignToActivity;
			else //selected slides
				standardEventArgs.Mode = StandardAssignMode.AssignToSlides;

			standardEventArgs.Standards = this.GetStandardsNode();
			standardEventArgs.StandardTable = oStandardsFile.FileName;
			
			OnStandardEvent(this, standardEventArgs);		
		}
		

		/// <summary>
		/// Sends the current file, the selected node's ID (Guid.Empty when none) and the assigned
		/// list as NewSlide. Close then passes through StandardsForm_FormClosing.
		/// </summary>
		private void buttonNewSlide_Click(object sender, System.EventArgs e)
		{
			StandardFile oStandardsFile = comboStandards.SelectedItem as StandardFile;
			TopicNode NewSel = this.StandardsTree.SelectedNode as TopicNode;
			if (oStandardsFile == null)
			{
				return;
			}
			
			StandardEventArgs oStandardEventArgs = new StandardEventArgs();
			oStandardEventArgs.StandardTable = oStandardsFile.FileName;
			if (NewSel != null)
			{
				oStandardEventArgs.StandardID = NewSel.ID;
			}
			else
			{
				oStandardEventArgs.StandardID=System.Guid.Empty;
			}

			oStandardEventArgs.Standards = this.GetStandardsNode();
			oStandardEventArgs.Type = StandardEventType.NewSlide;
			
			OnStandardEvent(this, oStandardEventArgs);					
			this.Close();
		}

		/// <summary>
		/// Offers to apply pending changes, then sends NextSlide in slide mode. The assigned list
		/// is copied only when the hidden Copy Standards box is checked. The list is cleared before
		/// raising the event, so it stays empty unless the host sends a LoadStandards reply.
		/// </summary>
		private void buttonNextSlide_Click(object sender, System.EventArgs e)
		{
			if (this.bChanged)
			{
				if (DialogResult.Yes ==
					MessageBox.Show(
					this,
					"Do you want to apply your changes?",
					"Save Changes?",
					MessageBoxButtons.YesNo))
					buttonApply_Click(this, null);
				else
					this.bChanged = false;
			}

			StandardEventArgs standardEventArgs = new StandardEventArgs();
			standardEventArgs.Type = StandardEventType.NextSlide;
			if (this.checkBoxCopyStandards.Checked)
				standardEventArgs.Standards = this.GetStandardsNode();
			else
				standardEventArgs.Standards = null;
			standardEventArgs.Mode = StandardAssignMode.AssignToSlides;
	
			this.AssignedStandards.Items.Clear();
			
			OnStandardEvent(this, standardEventArgs);															
		}
		#endregion

		#region Control Event Handlers

		/// <summary>
		/// Apply runs even when the standard was a duplicate, so the host always receives the
		/// current list.
		/// </summary>
		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			if (pSel != null)
			{
				if (!this.AddStandard(pSel))
				{
					MessageBox.Show(this, "That standard is already selected.");
				}
				buttonApply_Click(this, null);
			}
		}

		private void buttonRemove_Click(object sender, System.EventArgs e)
		{
			// Iterating from the end keeps the remaining indexes valid while items are removed.
			// Example: with 3 selected, indexes 2, 1 and 0 are removed in that order. bChanged is
			// set only if something was removed.
			for(int i=AssignedStandards.SelectedItems.Count-1;i>=0;i--)
			{
				AssignedStandards.Items.Remove(AssignedStandards.SelectedItems[i]);
				this.bChanged = true;
			}
			buttonApply_Click(this, null);
		}

		/// <summary>
		/// Setting bChanged first means Done always sends AssignStandards. It then stores the file
		/// name and the selected standard ID in the registry, clears the flag and hides the form.
		/// </summary>
		private void buttonDone_Click(object sender, System.EventArgs e)
		{
			// DONE is a slide level Apply
            this.bChanged = true;
            buttonApply_Click(this, null);

			if (this.CurrentStandardsFile != null)
				this.SetLastTableNameInReg(this.CurrentStandardsFile.FileName);

			if (this.pSel != null)
				this.SetLastStdIDFromReg(this.pSel.ID);

			this.bChanged = false;
			this.Hide();
		}

		private void comboStandards_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// With no file selected, the tree, the assigned list and the state fields are cleared,
			// and Add and Remove are disabled.
			if (this.comboStandards.SelectedIndex == -1)
			{
				// clear the standards tree and the comboxbox
				this.StandardsTree.Nodes.Clear();
				this.comboStandards.Text = String.Empty;
				this.AssignedStandards.Items.Clear();

				// clear m_StandardList
				this.m_StandardList.Clear();

				// clear the vars
				pSel = null;
				this.CurrentStandardsFile = null;
				this.buttonAdd.Enabled = false;
				this.buttonRemove.Enabled = false;
				
				// exit
				return;
			}

			StandardFile oSelectedStandardFile = this.comboStandards.SelectedItem as StandardFile;
			if (oSelectedStandardFile != null)
			{
				// if they chose the same file, do nothing
				if (oSelectedStandardFile == this.CurrentStandardsFile)
					return;

				// if changes to contorl being a applied, prompt
				if (this.bChanged)
				{
					if (DialogResult.Yes == 
						MessageBox.Show(this, "Do you want to apply your changes?", "Save Changes?", MessageBoxButtons.YesNo))
						buttonApply_Click(this, null);
					else
						this.bChanged = false;
				}

				XmlStandard oStandard = new XmlStandard(oSelectedStandardFile.FileName);
				oStandard.FillTreeNodeCollection(this.StandardsTree.Nodes);
				// The tree is filled first; ReSortTree then moves top-level nodes under their
				// parents by ParentID.
				this.ReSortTree(this.StandardsTree.Nodes);
				this.CurrentStandardsFile = oSelectedStandardFile;

				this.AssignedStandards.Items.Clear();

				// After loading, the form asks the host for this file's assignments. The event
				// carries no table and is forwarded; the reply comes back through OnStandardEvent.
				if (this.bInit)
				{
					StandardEventArgs standardEventArgs = new StandardEventArgs();
					standardEventArgs.Type = StandardEventType.LoadStandards;
					if (radioButtonActivity.Checked)
						standardEventArgs.Mode = StandardAssignMode.AssignToActivity;
					else //selected slides
						standardEventArgs.Mode = StandardAssignMode.AssignToSlides;
					OnStandardEvent(this, standardEventArgs);
				}
			}
		
		}

		/// <summary>
		/// Fires on both check and uncheck of the activity option. After any prompt, it requests
		/// assignments for the new mode with an empty document as Standards.
		/// </summary>
		private void radioButtonActivity_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.bChanged)
			{
				if (DialogResult.Yes == 
                    MessageBox.Show(this, "Do you want to apply your changes?", "Save Changes?", MessageBoxButtons.YesNo))
					buttonApply_Click(this, null);
				else
					this.bChanged = false;
			}

			if (this.bInit)
			{
				StandardEventArgs standardEventArgs = new StandardEventArgs();
				standardEventArgs.Type = StandardEventType.LoadStandards;
				if (radioButtonActivity.Checked)
					standardEventArgs.Mode = StandardAssignMode.AssignToActivity;
				else //selected slides
					standardEventArgs.Mode = StandardAssignMode.AssignToSlides;
				standardEventArgs.Standards = new XmlDocument();
				OnStandardEvent(this, standardEventArgs);
			}
		}

		private void StandardsTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Becomes null when a non-TopicNode node, such as a file-level StandardNode, is
			// selected.
			pSel = this.StandardsTree.SelectedNode as TopicNode;
		}

		private void AssignedStandards_SelectedIndexChanged(object sender, System.EventArgs e){
			// With several items selected, SelectedItem is the first one. Changing the tree
			// selection fires StandardsTree_AfterSelect, which updates pSel.
			this.StandardsTree.SelectedNode = this.AssignedStandards.SelectedItem as TopicNode;
		}
		#endregion

		/// <summary>
		/// Adds this form's handler to the eventhandler passed as the first
		/// param so it is called when StandardEvents happen.
		/// </summary>
		public void SetEventHandler(ref StandardEventHandler sEvent)
		{
			// Because the delegate is passed by ref, the caller's field holds the combined
			// delegate. When the caller raises it with itself as sender, this form treats the
			// event as a reply rather than forwarding it.
			sEvent += new StandardEventHandler(OnStandardEvent);
		}

		/// <summary>
		/// Duplicates are found by ID rather than by reference. It returns false without touching
		/// bChanged when the ID is already listed.
		/// </summary>
		private bool AddStandard(TopicNode pNode)
		{
			foreach (object o in this.AssignedStandards.Items)
			{
				TopicNode pCurrNode = o as TopicNode;
				if (pCurrNode != null)
				{
					if (pCurrNode.ID  == pNode.ID)
					{
						return false;
					}
				}
			}					
			this.AssignedStandards.Items.Add(pNode);
			this.bChanged = true;							
			return true;
		}

		#region Private Helper Methods
		/// <summary>
		/// Depth-first search: each node is checked before its descendants and before its next
		/// sibling, and the first match is returned, or null if none. Nodes that are not TopicNode
		/// are taken to be StandardNode, and only their children are searched.
		/// </summary>
		private TopicNode FindNodeByID(TreeNodeCollection pNodes, Guid ID)
		{
			for(int i=0;i<pNodes.Count;i++)
			{
				TopicNode pCurr = pNodes[i] as TopicNode;
				if (pCurr != null)
				{
					if (pCurr.ID == ID)
						return pCurr;
					TopicNode pNode = FindNodeByID(pCurr.Nodes, ID);
					if (pNode != null)
						return pNode;
				}
				else
				{
					// might be a standard node here, skip to the its kids
					StandardNode oStandardNode = pNodes[i] as StandardNode;
					TopicNode pNode = FindNodeByID(oStandardNode.Nodes, ID);
					if (pNode != null)
					{
						return pNode;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Check the parent ID against real parent, if the real parent
		/// is not null and parent has changed then change it
		/// </summary>
		/// <param name="pNodes"></param>
		private void ReSortTree(TreeNodeCollection pNodes)
		{
			// Only nodes in the collection passed in are examined, not their descendants. A
			// TopicNode with no TopicNode parent, or with one that differs from its ParentID, is
			// moved under the node with that ID when it exists. Example: root node A with ParentID
			// = B.ID is moved under B. The scan then restarts from the tree's roots, because the
			// collection being walked has changed, and the return ends this pass.
			for(int i=0;i<pNodes.Count;i++)
			{
				TopicNode pCurr = pNodes[i] as TopicNode;
				if (pCurr != null)
				{
					TopicNode pRealParent = pCurr.Parent as TopicNode;
					if (pRealParent == null || (pRealParent != null && pCurr.ParentID != pRealParent.ID)) {
						TopicNode pNode = FindNodeByID(pCurr.TreeView.Nodes, pCurr.ParentID);
						if (pNode != null) {
							pCurr.Remove();
							pNode.Nodes.Add(pCurr);							
							ReSortTree(pCurr.TreeView.Nodes);
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds &lt;Standards&gt; with one &lt;Standard&gt; per assigned item, holding its GUID
		/// text in list order. Every item is expected to be a TopicNode.
		/// </summary>
		private XmlNode GetStandardsNode()
		{
			// create a document
			XmlDocument doc = new XmlDocument();

			// create the root node
			XmlElement root = doc.CreateElement("Standards");
		
			foreach(object o in this.AssignedStandards.Items)
			{
				string sID = Convert.ToString((o as TopicNode).ID);
				XmlElement el = doc.CreateElement("Standard");
				el.InnerText = sID;
				root.AppendChild(el);
			}
			return root;
		}

		/// <summary>
		/// Opens the per-user settings key for writing; when it is missing, it creates the key
		/// under the machine hive. Errors are ignored.
		/// </summary>
		private void SetLastTableNameInReg(String LastTableName)
		{
			try
			{
				RegistryKey RKey = 
					Microsoft.Win32.Registry.CurrentUser.OpenSubKey(
					@"SOFTWARE\LORVATOR\INTERACT\6.0\SETTINGS",
					true);

				if (RKey == null) 
				{
					RKey = 
						Microsoft.Win32.Registry.LocalMachine.CreateSubKey(
						@"SOFTWARE\LORVATOR\INTERACT\6.0\SETTINGS");
					if (RKey == null) 
					{
						return;
					}
				}
		
				RKey.SetValue("Last Standards Table", LastTableName);
				RKey.Close();
			}
			catch(Exception)
			{}   
		}

		/// <summary>
		/// Reads the per-user key, falling back to the machine hive. It returns null when the key
		/// or value is missing or on any error.
		/// </summary>
		private string GetLastTableNameFromReg()
		{
			try
			{
				RegistryKey RKey = 
					Microsoft.Win32.Registry.CurrentUser.OpenSubKey(
					@"SOFTWARE\LORVATOR\INTERACT\6.0\SETTINGS");
				if (RKey == null) 
				{
					RKey = 
						Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
						@"SOFTWARE\LORVATOR\INTERACT\6.0\SETTINGS");
				}
				if (RKey == null) 
				{
					return null;
				}
				object Data = RKey.GetValue("Last Standards Table");
				RKey.Close();

				if (Data == null) 
				{
					return null;
				}
				
				return Data.ToString().ToString();
			}
			catch(Exception)
			{}  

			return null;
		}

		/// <summary>
		/// Writes to the per-user key, creating it when needed. Guid.Empty is not stored, so the
		/// previous value is kept. The key is closed whether or not writing failed.
		/// </summary>
		private void SetLastStdIDFromReg(Guid LastStdID)
		{
			RegistryKey RKey = null;
			try
			{
				// open setting key
				RKey = 
					Microsoft.Win32.Registry.CurrentUser.OpenSubKey(
					@"SOFTWARE\LORVATOR\INTERACT\6.0\SETTINGS",
					true);
				if (RKey == null) 
				{
					RKey = 
						Microsoft.Win32.Registry.CurrentUser.CreateSubKey(
						@"SOFTWARE\LORVATOR\INTERACT\6.0\SETTINGS");
					if (RKey == null) 
					{
						return;
					}
				}

				// set the LastStdID
				if (LastStdID != Guid.Empty) 
				{
					RKey.SetValue("LastStdID", LastStdID.ToString());
				}
			}
			catch(Exception oErr)
			{
				Trace.WriteLine(oErr.ToString());
			}
			if (RKey != null)
			{
				RKey.Close();
			}
		}

		/// <summary>
		/// Returns Guid.Empty when the key or value is missing, or when the stored text is not a
		/// GUID; the parse error is traced.
		/// </summary>
		private Guid GetLastStdIDFromReg()
		{
			Guid idLastStdID = Guid.Empty;
			RegistryKey RKey = null;

			try
			{
				RKey = 
					Microsoft.Win32.Registry.CurrentUser.OpenSubKey(
					@"SOFTWARE\LORVATOR\INTERACT\6.0\SETTINGS");

				if (RKey == null) 
				{
					return Guid.Empty;
				}

				object oKeyValue = RKey.GetValue("LastStdID");
				string szKeyValue = null;
				if (oKeyValue != null)
				{
					szKeyValue = oKeyValue.ToString();
				}
				if (szKeyValue != null)
				{
					idLastStdID = new Guid(szKeyValue);
				}
			}
			catch(Exception oErr)
			{
				Trace.WriteLine(oErr.ToString());
			}
			if (RKey != null)
			{
				RKey.Close();
			}

			return idLastStdID;
		}

		#region Drag And Drop handlers

		private void AssignedStandards_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only TopicNode payloads are accepted, as a link, which matches the effect offered by
			// both drag sources below.
			if (e.Data.GetDataPresent(typeof(TopicNode)))
				e.Effect = DragDropEffects.Link;
			else
				e.Effect = DragDropEffects.None;
				
		}

		private void AssignedStandards_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(TopicNode)))
			{
				TopicNode pDragged = e.Data.GetData(typeof(TopicNode)) as TopicNode;
				if (!AddStandard(pDragged))
				{
					MessageBox.Show(this, "That standard is already selected.");
				}
			}
			// Resets the press flag so that a later move without a new press starts no drag.
			this.bMouseDown = false;
		}

		private void StandardsTree_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.bMouseDown = true;			
		}

		private void StandardsTree_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.bMouseDown = false;			
		}

		/// <summary>
		/// Starts a drag of pSel only on the first move after a press; the flag is cleared after
		/// any move, so each press starts at most one drag this way.
		/// </summary>
		private void StandardsTree_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.bMouseDown)
			{
				if (this.pSel != null)
				{
					this.DoDragDrop(this.pSel, DragDropEffects.Link);
				}
			}
			this.bMouseDown = false;
		}

		private void StandardsTree_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			// Drags the node the tree reports, which can differ from pSel.
			this.DoDragDrop(e.Item, DragDropEffects.Link);
		}


		#endregion
		#endregion
		#endregion

		public StandardFile StandardsFile { get { return this.CurrentStandardsFile; } }
		public TopicNode Standard { get { return pSel; } }
		public ArrayList StandardList { get{return m_StandardList;}set{m_StandardList=value;} }
		
		bool bMouseDown;
		/// <summary>
		/// Set by AddStandard and Remove; checked by the apply prompts and FormClosing; cleared by
		/// Done and by answering No.
		/// </summary>
		bool bChanged;

		private System.Windows.Forms.CheckBox checkBoxCopyStandards;

		// required to prevent anything happening in the combobox's SelectedIndex_Changed
		// When the form is being made
		bool bInit;

		/// <summary>
		/// Recomputed each time the list opens, because files can be added or deleted while the
		/// form is open.
		/// </summary>
		private void comboStandards_DropDown(object sender, System.EventArgs e)
		{
			this.SetComboScrollWidth(sender);
		}
	}
}

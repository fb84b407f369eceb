/*
 * Dialog for editing a layout's name and the question types and categories it applies to. The
 * constructor replaces the designer's question-type strings with question type objects and fills
 * the category list from a loaded LayoutCategoryCollection. The property setters check the
 * matching items. The getters build new collections from the checked items and collapse a fully
 * checked list into one "All" entry. The All checkboxes, toggle buttons and ItemCheck handlers
 * keep each All box in step with its list.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Interact.Design.Templates
{
	/// <summary>
	/// Summary description for TemplateProperties.
	/// </summary>
	public class TemplateProperties : System.Windows.Forms.Form
	{
        /// <summary>
        /// Holds the question types in the same order as the list box items, so an index found here
        /// is used directly as a list-box index in the QuestionTypes setter.
        /// </summary>
        private QuestionTypeCollection m_lQuestionTypes;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.CheckBox checkBoxAllQTypes;
		private System.Windows.Forms.Button buttonToggleAllCategories;
		private System.Windows.Forms.CheckBox checkBoxAllCategories;
		private System.Windows.Forms.CheckedListBox checkedListBoxCategories;
		private System.Windows.Forms.Button buttonToggleAllQTypes;
		private System.Windows.Forms.TabPage tabPageQTypes;
		private System.Windows.Forms.CheckedListBox checkedListBoxQTypes;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPageCategories;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Button buttonDone;

		private System.ComponentModel.IContainer components;

		public TemplateProperties()
		{
			InitializeComponent();

            m_lQuestionTypes = QuestionTypeCollection.QuestionTypeCollectionWithNaturalOrder();

            // Clearing drops the designer's placeholder strings so the list holds the collection's
            // own objects. The QuestionTypes getter adds CheckedItems straight into a
            // QuestionTypeCollection and depends on this.
            checkedListBoxQTypes.Items.Clear();
            object[] oaItems = new object[m_lQuestionTypes.Count];
            m_lQuestionTypes.CopyTo(oaItems);
            checkedListBoxQTypes.Items.AddRange(oaItems);

			// Category items are plain strings, so the Categories setter matches them by exact
			// string equality through IndexOf.
			LayoutCategoryCollection cc = new LayoutCategoryCollection();
			cc.Load();
			string[] saItems = new string[cc.Count];
			cc.CopyTo(saItems, 0);
			checkedListBoxCategories.Items.AddRange(saItems);
		}

        /// <summary>
        /// Applies only when no name was set. An empty getter result means no item is checked: with
        /// 30 items and 0 checked, 0 &lt; 30 returns an empty collection. Checking All then checks
        /// every item through its CheckedChanged handler.
        /// </summary>
        private void TemplateProperties_Load(object sender, System.EventArgs e)
        {
            if(LayoutName.Length == 0)
            {
                if(QuestionTypes.Count == 0)
                {
                    checkBoxAllQTypes.Checked = true;
                }

                if(this.Categories.Count == 0)
                {
                    checkBoxAllCategories.Checked = true;
                }
            }
        }

		/// <summary>
		/// Get/Set LayoutName
		/// </summary>
		public string LayoutName 
		{
			get 
			{
				return textBoxName.Text;
			}
			set
			{
				textBoxName.Text = value;
			}
		}

        /// <summary>
        /// Only items whose state differs are changed, so ItemCheck is raised only for real
        /// changes.
        /// </summary>
        private void SetAllQTypes(bool bVal)
        {
            for(int nIndex = 0; nIndex < checkedListBoxQTypes.Items.Count; ++nIndex)
            {
                if(bVal != checkedListBoxQTypes.GetItemChecked(nIndex))
                {
                    checkedListBoxQTypes.SetItemChecked(nIndex, bVal);
                }
            }
        }

		private void SetAllCategories(bool bVal)
		{
			for(int nIndex = 0; nIndex < checkedListBoxCategories.Items.Count; ++nIndex)
			{
				if(bVal != checkedListBoxCategories.GetItemChecked(nIndex))
				{
					checkedListBoxCategories.SetItemChecked(nIndex, bVal);
				}
			}
		}
		/// <summary>
		/// Get/Set QuestionTypes
		/// </summary>
		public QuestionTypeCollection QuestionTypes 
		{
			get 
			{
				QuestionTypeCollection qtCollection = new QuestionTypeCollection();

                // For example, with 30 items and 3 checked, those 3 objects are returned. With all
                // 30 checked, a single QuestionType.All entry is returned, and with none checked
                // the collection is empty.
                if(checkedListBoxQTypes.CheckedItems.Count < checkedListBoxQTypes.Items.Count)
                {
                    // Add only the checked items.
                    for(int nIndex = 0; nIndex < checkedListBoxQTypes.CheckedItems.Count; ++nIndex)
                    {
                        qtCollection.Add(checkedListBoxQTypes.CheckedItems[nIndex]);
                    }
                }
                else
                {
                    qtCollection.Add(new QZQuestionType(QuestionType.All)); // When all are checked, add the "All" signifier.
                }
				return qtCollection;
			}
			set
			{
                // Only adds checks and never clears existing ones. An empty collection changes
                // nothing. Only the first entry is tested for All, and values not found in
                // m_lQuestionTypes (index -1) are skipped.
                if(value.Count == 0)
                    return;

                QZQuestionType qt = (QZQuestionType)value[0];
                if(qt.Value != QuestionType.All)
                {
				    for (int nIndex = 0; nIndex < value.Count; ++nIndex)
				    {
                        qt = (QZQuestionType)value[nIndex];
                        int nValueIndex = m_lQuestionTypes.FindItemWithValue(qt.Value); 
					    if (nValueIndex != -1)
					    {
						    checkedListBoxQTypes.SetItemChecked(nValueIndex, true);
					    }
				    }
                }
                else
                {
                    SetAllQTypes(true);
                }
			}
		}

		/// <summary>
		/// Get/Set Categories
		/// </summary>
		public LayoutCategoryCollection Categories 
		{
			get 
			{
				LayoutCategoryCollection qtCollection = new LayoutCategoryCollection();

				if(checkedListBoxCategories.CheckedItems.Count < checkedListBoxCategories.Items.Count)
				{
                    // Add only the checked items.
					for(int nIndex = 0; nIndex < checkedListBoxCategories.CheckedItems.Count; ++nIndex)
					{
						qtCollection.Add(checkedListBoxCategories.CheckedItems[nIndex].ToString());
					}
				}
				else
				{
					qtCollection.Add("All"); // When all are checked, add the "All" signifier.
				}

				return qtCollection;
			}
			set
			{
				if(value.Count == 0)
					return;

				// Equals is case-sensitive here, so "all" is treated as an ordinary category name
				// and looked up by IndexOf.
				bool bChecked = value[0].Equals("All");
				if (!bChecked)
				{
					for (int nIndex = 0; nIndex < value.Count; ++nIndex)
					{
						string item = value[nIndex];
						int nValueIndex = checkedListBoxCategories.Items.IndexOf(item);
						if (nValueIndex != -1)
						{
							checkedListBoxCategories.SetItemChecked(nValueIndex, true);
						}
					}
				}
				else
				{
					SetAllCategories(true);
				}
			}
		}
        
		#region Event Handlers.
        /// <summary>
        /// Unchecking All leaves the list as it is; only checking it selects every item.
        /// </summary>
        private void checkBoxAllQTypes_CheckedChanged(object sender, System.EventArgs e)
        {
            if(checkBoxAllQTypes.Checked)
            {
                SetAllQTypes(checkBoxAllQTypes.Checked);
            }
        }
        /// <summary>
        /// Any checked item makes this clear the whole list, so a partial selection becomes none
        /// rather than all.
        /// </summary>
        private void buttonToggleAllQTypes_Click(object sender, System.EventArgs e)
        {
            if(checkedListBoxQTypes.CheckedItems.Count > 0)
            {
                SetAllQTypes(false);
            }
            else
            {
                SetAllQTypes(true);
            }
        }

        /// <summary>
        /// ItemCheck fires before the item changes, so CheckedItems.Count still excludes it and +1
        /// gives the count afterwards. For example, with 30 items and 29 checked, checking the last
        /// one sets All and disables it. Unchecking any item while All is set clears All and
        /// enables it again, which is the only way the user can clear a disabled All.
        /// </summary>
        private void checkedListBoxQTypes_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            if((e.CurrentValue == CheckState.Unchecked) && 
                (e.NewValue == CheckState.Checked) && 
                (checkedListBoxQTypes.CheckedItems.Count + 1 == checkedListBoxQTypes.Items.Count))
            {
                if(!checkBoxAllQTypes.Checked)
                    checkBoxAllQTypes.Checked = true;

                checkBoxAllQTypes.Enabled = false; // Disable the all check if all are checked by the
                                                   // user.
            }
            else if((e.CurrentValue == CheckState.Checked) && 
                (e.NewValue == CheckState.Unchecked) && 
                checkBoxAllQTypes.Checked)
            {
                checkBoxAllQTypes.Checked = false;
                checkBoxAllQTypes.Enabled = true;
            }
        }

		private void checkBoxAllCategories_CheckedChanged(object sender, System.EventArgs e)
		{
			if(checkBoxAllCategories.Checked)
			{
				SetAllCategories(checkBoxAllCategories.Checked);
			}
		}
		private void buttonToggleAllCategories_Click(object sender, System.EventArgs e)
		{
			if(checkedListBoxCategories.CheckedItems.Count > 0)
			{
				SetAllCategories(false);
			}
			else
			{
				SetAllCategories(true);
			}
		}
		/// <summary>
		/// Keeps the category All checkbox in step with the category list in the same way as the
		/// question type handler.
		/// </summary>
		private void checkedListBoxCategories_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			if((e.CurrentValue == CheckState.Unchecked) && 
				(e.NewValue == CheckState.Checked) && 
				(checkedListBoxCategories.CheckedItems.Count + 1 == checkedListBoxCategories.Items.Count))
			{
				if(!checkBoxAllCategories.Checked)
					checkBoxAllCategories.Checked = true;

				checkBoxAllCategories.Enabled = false; // Disable the all check if all are checked by the
													   // user.
			}
			else if((e.CurrentValue == CheckState.Checked) && 
				(e.NewValue == CheckState.Unchecked) && 
				checkBoxAllCategories.Checked)
			{
				checkBoxAllCategories.Checked = false;
				checkBoxAllCategories.Enabled = true;
			}
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the components container (the image list and tooltip) is disposed here. The
			// controls are released by base.Dispose through the form's control collection.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateProperties));
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.checkBoxAllQTypes = new System.Windows.Forms.CheckBox();
			this.buttonToggleAllCategories = new System.Windows.Forms.Button();
			this.checkBoxAllCategories = new System.Windows.Forms.CheckBox();
			this.checkedListBoxCategories = new System.Windows.Forms.CheckedListBox();
			this.buttonToggleAllQTypes = new System.Windows.Forms.Button();
			this.tabPageQTypes = new System.Windows.Forms.TabPage();
			this.checkedListBoxQTypes = new System.Windows.Forms.CheckedListBox();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPageCategories = new System.Windows.Forms.TabPage();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.labelName = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.buttonDone = new System.Windows.Forms.Button();
			this.tabPageQTypes.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPageCategories.SuspendLayout();
			this.SuspendLayout();
			// 
			// textBoxName
			// 
			this.textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxName.Location = new System.Drawing.Point(56, 8);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(152, 20);
			this.textBoxName.TabIndex = 29;
			// 
			// checkBoxAllQTypes
			// 
			this.checkBoxAllQTypes.Location = new System.Drawing.Point(0, 0);
			this.checkBoxAllQTypes.Name = "checkBoxAllQTypes";
			this.checkBoxAllQTypes.Size = new System.Drawing.Size(40, 24);
			this.checkBoxAllQTypes.TabIndex = 26;
			this.checkBoxAllQTypes.Text = "All";
			this.checkBoxAllQTypes.CheckedChanged += new System.EventHandler(this.checkBoxAllQTypes_CheckedChanged);
			// 
			// buttonToggleAllCategories
			// 
			this.buttonToggleAllCategories.Location = new System.Drawing.Point(40, 0);
			this.buttonToggleAllCategories.Name = "buttonToggleAllCategories";
			this.buttonToggleAllCategories.Size = new System.Drawing.Size(64, 23);
			this.buttonToggleAllCategories.TabIndex = 19;
			this.buttonToggleAllCategories.Text = "Toggle All";
			this.buttonToggleAllCategories.Click += new System.EventHandler(this.buttonToggleAllCategories_Click);
			// 
			// checkBoxAllCategories
			// 
			this.checkBoxAllCategories.Location = new System.Drawing.Point(0, 0);
			this.checkBoxAllCategories.Name = "checkBoxAllCategories";
			this.checkBoxAllCategories.Size = new System.Drawing.Size(40, 24);
			this.checkBoxAllCategories.TabIndex = 27;
			this.checkBoxAllCategories.Text = "All";
			this.checkBoxAllCategories.CheckedChanged += new System.EventHandler(this.checkBoxAllCategories_CheckedChanged);
			// 
			// checkedListBoxCategories
			// 
			this.checkedListBoxCategories.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.checkedListBoxCategories.CheckOnClick = true;
			this.checkedListBoxCategories.Location = new System.Drawing.Point(0, 24);
			this.checkedListBoxCategories.Name = "checkedListBoxCategories";
			this.checkedListBoxCategories.Size = new System.Drawing.Size(192, 169);
			this.checkedListBoxCategories.TabIndex = 17;
			this.checkedListBoxCategories.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBoxCategories_ItemCheck);
			// 
			// buttonToggleAllQTypes
			// 
			this.buttonToggleAllQTypes.Location = new System.Drawing.Point(40, 0);
			this.buttonToggleAllQTypes.Name = "buttonToggleAllQTypes";
			this.buttonToggleAllQTypes.Size = new System.Drawing.Size(64, 23);
			this.buttonToggleAllQTypes.TabIndex = 25;
			this.buttonToggleAllQTypes.Text = "Toggle All";
			this.buttonToggleAllQTypes.Click += new System.EventHandler(this.buttonToggleAllQTypes_Click);
			// 
			// tabPageQTypes
			// 
			this.tabPageQTypes.Controls.Add(this.buttonToggleAllQTypes);
			this.tabPageQTypes.Controls.Add(this.checkBoxAllQTypes);
			this.tabPageQTypes.Controls.Add(this.checkedListBoxQTypes);
			this.tabPageQTypes.ImageIndex = 0;
			this.tabPageQTypes.Location = new System.Drawing.Point(4, 23);
			this.tabPageQTypes.Name = "tabPageQTypes";
			this.tabPageQTypes.Size = new System.Drawing.Size(192, 193);
			this.tabPageQTypes.TabIndex = 0;
			this.tabPageQTypes.Text = "Question Types";
			this.tabPageQTypes.ToolTipText = "Select question types this layout should be used with. This setting controls whi" +
				"ch templates appear when the layouts question type filter is checked.";
			// 
			// checkedListBoxQTypes
			// 
			this.checkedListBoxQTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.checkedListBoxQTypes.CheckOnClick = true;
			this.checkedListBoxQTypes.Items.AddRange(new object[] {
																	  "Information",
																	  "True/False",
																	  "Yes/No",
																	  "Multiple Choice 2 Answer",
																	  "Multiple Choice 3 Answer",
																	  "Multiple Choice 4 Answer",
																	  "Multiple Choice 5 Answer",
																	  "Multiple Choice 6 Answer",
																	  "Multiple Mark 2 Options",
																	  "Multiple Mark 3 Opttions",
																	  "Multiple Mark 4 Options",
																	  "Multiple Mark 5 Options",
																	  "Multiple Mark 6 Options",
																	  "Numeric",
																	  "Sequence 2 Items",
																	  "Sequence 3 Items",
																	  "Sequence 4 Items",
																	  "Sequence 5 Items",
																	  "Sequence 6 Items",
																	  "Multiple Answer List 2",
																	  "Multiple Answer List 3",
																	  "Multiple Answer List 4",
																	  "Multiple Answer List 5",
																	  "Multiple Answer List 6",
																	  "Fill In/Completion 1 Answer",
																	  "Fill In/Completion 2 Answer",
																	  "Short Answer Specific",
																	  "Short Answer",
																	  "Essay",
																	  "Rating Scale"});
			this.checkedListBoxQTypes.Location = new System.Drawing.Point(0, 24);
			this.checkedListBoxQTypes.Name = "checkedListBoxQTypes";
			this.checkedListBoxQTypes.Size = new System.Drawing.Size(192, 169);
			this.checkedListBoxQTypes.TabIndex = 24;
			this.checkedListBoxQTypes.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBoxQTypes_ItemCheck);
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tabPageQTypes);
			this.tabControl1.Controls.Add(this.tabPageCategories);
			this.tabControl1.ImageList = this.imageList1;
			this.tabControl1.Location = new System.Drawing.Point(8, 40);
			this.tabControl1.Multiline = true;
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(200, 220);
			this.tabControl1.TabIndex = 31;
			// 
			// tabPageCategories
			// 
			this.tabPageCategories.Controls.Add(this.buttonToggleAllCategories);
			this.tabPageCategories.Controls.Add(this.checkBoxAllCategories);
			this.tabPageCategories.Controls.Add(this.checkedListBoxCategories);
			this.tabPageCategories.ImageIndex = 1;
			this.tabPageCategories.Location = new System.Drawing.Point(4, 23);
			this.tabPageCategories.Name = "tabPageCategories";
			this.tabPageCategories.Size = new System.Drawing.Size(192, 193);
			this.tabPageCategories.TabIndex = 1;
			this.tabPageCategories.Text = "Categories";
			this.tabPageCategories.ToolTipText = "Select categories this layout should be used with. This setting controls which t" +
				"emplates appear when the layouts category filter is set.";
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "");
			this.imageList1.Images.SetKeyName(1, "");
			// 
			// labelName
			// 
			this.labelName.Location = new System.Drawing.Point(8, 8);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(48, 23);
			this.labelName.TabIndex = 30;
			this.labelName.Text = "Name";
			// 
			// buttonDone
			// 
			this.buttonDone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonDone.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonDone.Location = new System.Drawing.Point(136, 264);
			this.buttonDone.Name = "buttonDone";
			this.buttonDone.Size = new System.Drawing.Size(75, 23);
			this.buttonDone.TabIndex = 32;
			this.buttonDone.Text = "Done";
			// 
			// TemplateProperties
			// 
			this.AcceptButton = this.buttonDone;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(218, 294);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.buttonDone);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TemplateProperties";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "LayoutProperties";
			this.Load += new System.EventHandler(this.TemplateProperties_Load);
			this.tabPageQTypes.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabPageCategories.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		

		#endregion
	}
}

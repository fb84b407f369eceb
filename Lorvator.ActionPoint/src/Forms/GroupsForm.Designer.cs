namespace Lorvator.ActionPoint.Forms
{
    partial class GroupsForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Telerik.WinControls.UI.RadTreeNode radTreeNode1 = new Telerik.WinControls.UI.RadTreeNode();
            Telerik.WinControls.UI.RadTreeNode radTreeNode2 = new Telerik.WinControls.UI.RadTreeNode();
            Telerik.WinControls.UI.RadTreeNode radTreeNode3 = new Telerik.WinControls.UI.RadTreeNode();
            Telerik.WinControls.UI.RadTreeNode radTreeNode4 = new Telerik.WinControls.UI.RadTreeNode();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupsForm));
            this.radGroupBoxGroups = new Telerik.WinControls.UI.RadGroupBox();
            this.radTreeViewGroups = new Telerik.WinControls.UI.RadTreeView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.radGroupBoxGroupAction = new Telerik.WinControls.UI.RadGroupBox();
            this.radTextBoxGroupSize = new Telerik.WinControls.UI.RadTextBox();
            this.radLabelGroupSize = new Telerik.WinControls.UI.RadLabel();
            this.radRadioButtonGroupRandom = new Telerik.WinControls.UI.RadRadioButton();
            this.radRadioButtonGroupSimilar = new Telerik.WinControls.UI.RadRadioButton();
            this.radRadioButtonGroupBalance = new Telerik.WinControls.UI.RadRadioButton();
            this.radButtonOK = new Telerik.WinControls.UI.RadButton();
            this.radButtonCancel = new Telerik.WinControls.UI.RadButton();
            this.radGroupBoxAssign = new Telerik.WinControls.UI.RadGroupBox();
            this.radDropDownButton1 = new Telerik.WinControls.UI.RadDropDownButton();
            this.radButtonBrowseResult = new Telerik.WinControls.UI.RadButton();
            this.radRadioButtonAbility = new Telerik.WinControls.UI.RadRadioButton();
            this.radRadioButtonActivityScore = new Telerik.WinControls.UI.RadRadioButton();
            this.radButtonGenerate = new Telerik.WinControls.UI.RadButton();
            this.radThemeManager1 = new Telerik.WinControls.RadThemeManager();
            this.office2007SilverTheme1 = new Telerik.WinControls.Themes.Office2007SilverTheme();
            this.office2007BlackTheme1 = new Telerik.WinControls.Themes.Office2007BlackTheme();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.office2010SilverTheme1 = new Telerik.WinControls.Themes.Office2010SilverTheme();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBoxGroups)).BeginInit();
            this.radGroupBoxGroups.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radTreeViewGroups)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBoxGroupAction)).BeginInit();
            this.radGroupBoxGroupAction.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radTextBoxGroupSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabelGroupSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radRadioButtonGroupRandom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radRadioButtonGroupSimilar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radRadioButtonGroupBalance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonOK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBoxAssign)).BeginInit();
            this.radGroupBoxAssign.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radDropDownButton1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonBrowseResult)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radRadioButtonAbility)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radRadioButtonActivityScore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonGenerate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // radGroupBoxGroups
            // 
            this.radGroupBoxGroups.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBoxGroups.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radGroupBoxGroups.Controls.Add(this.radTreeViewGroups);
            this.radGroupBoxGroups.HeaderText = "Groups";
            this.radGroupBoxGroups.Location = new System.Drawing.Point(13, 13);
            this.radGroupBoxGroups.Name = "radGroupBoxGroups";
            this.radGroupBoxGroups.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
            this.radGroupBoxGroups.Size = new System.Drawing.Size(248, 293);
            this.radGroupBoxGroups.TabIndex = 0;
            this.radGroupBoxGroups.Text = "Groups";
            // 
            // radTreeViewGroups
            // 
            this.radTreeViewGroups.AllowDragDrop = true;
            this.radTreeViewGroups.AllowEdit = true;
            this.radTreeViewGroups.BackColor = System.Drawing.Color.FromArgb(240, 241, 242);
            this.radTreeViewGroups.ContextMenuStrip = this.contextMenuStrip1;
            this.radTreeViewGroups.Cursor = System.Windows.Forms.Cursors.Default;
            this.radTreeViewGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radTreeViewGroups.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.radTreeViewGroups.ForeColor = System.Drawing.Color.Black;
            this.radTreeViewGroups.ImageList = this.imageList1;
            this.radTreeViewGroups.Location = new System.Drawing.Point(10, 20);
            this.radTreeViewGroups.Name = "radTreeViewGroups";
            radTreeNode1.Expanded = true;
            radTreeNode1.Name = "Node1";
            radTreeNode2.Expanded = true;
            radTreeNode2.Image = ((System.Drawing.Image)(resources.GetObject("radTreeNode2.Image")));
            radTreeNode2.ImageIndex = 0;
            radTreeNode2.Name = "Node2";
            radTreeNode2.Text = "Child1";
            radTreeNode3.Image = ((System.Drawing.Image)(resources.GetObject("radTreeNode3.Image")));
            radTreeNode3.ImageIndex = 1;
            radTreeNode3.Name = "Node3";
            radTreeNode3.Text = "Node3";
            radTreeNode4.Image = ((System.Drawing.Image)(resources.GetObject("radTreeNode4.Image")));
            radTreeNode4.ImageIndex = 2;
            radTreeNode4.Name = "Node4";
            radTreeNode4.Text = "Node4";
            radTreeNode1.Nodes.AddRange(new Telerik.WinControls.UI.RadTreeNode[] {
            radTreeNode2,
            radTreeNode3,
            radTreeNode4});
            radTreeNode1.Text = "root";
            this.radTreeViewGroups.Nodes.AddRange(new Telerik.WinControls.UI.RadTreeNode[] {
            radTreeNode1});
            this.radTreeViewGroups.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.radTreeViewGroups.ShowLines = true;
            this.radTreeViewGroups.Size = new System.Drawing.Size(228, 263);
            this.radTreeViewGroups.SpacingBetweenNodes = -1;
            this.radTreeViewGroups.TabIndex = 0;
            this.radTreeViewGroups.Editing += new Telerik.WinControls.UI.TreeNodeEditingEventHandler(this.radTreeViewGroups_Editing);
            this.radTreeViewGroups.Edited += new Telerik.WinControls.UI.TreeNodeEditedEventHandler(this.radTreeViewGroups_Edited);
            this.radTreeViewGroups.DragEnding += new Telerik.WinControls.UI.RadTreeView.DragEndingHandler(this.radTreeViewGroups_DragEnding);
            this.radTreeViewGroups.DragEnded += new Telerik.WinControls.UI.RadTreeView.DragEndedHandler(this.radTreeViewGroups_DragEnded);
            this.radTreeViewGroups.DragStarting += new Telerik.WinControls.UI.RadTreeView.DragStartingHandler(this.radTreeViewGroups_DragStarting);
            this.radTreeViewGroups.DragStarted += new Telerik.WinControls.UI.RadTreeView.DragStartedHandler(this.radTreeViewGroups_DragStarted);
            this.radTreeViewGroups.DragOverNode += new System.EventHandler<Telerik.WinControls.UI.RadTreeViewDragCancelEventArgs>(this.radTreeViewGroups_DragOverNode);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newGroupToolStripMenuItem,
            this.renameToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.clearAllToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(135, 92);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // newGroupToolStripMenuItem
            // 
            this.newGroupToolStripMenuItem.Name = "newGroupToolStripMenuItem";
            this.newGroupToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.newGroupToolStripMenuItem.Text = "&New Group";
            this.newGroupToolStripMenuItem.Click += new System.EventHandler(this.newGroupToolStripMenuItem_Click);
            // 
            // renameToolStripMenuItem
            // 
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            this.renameToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.renameToolStripMenuItem.Text = "&Rename";
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.deleteToolStripMenuItem.Text = "&Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // clearAllToolStripMenuItem
            // 
            this.clearAllToolStripMenuItem.Name = "clearAllToolStripMenuItem";
            this.clearAllToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.clearAllToolStripMenuItem.Text = "&Clear All";
            this.clearAllToolStripMenuItem.Click += new System.EventHandler(this.clearAllToolStripMenuItem_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "class.ico");
            this.imageList1.Images.SetKeyName(1, "group3.ico");
            this.imageList1.Images.SetKeyName(2, "student.ico");
            // 
            // radGroupBoxGroupAction
            // 
            this.radGroupBoxGroupAction.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBoxGroupAction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radGroupBoxGroupAction.Controls.Add(this.radTextBoxGroupSize);
            this.radGroupBoxGroupAction.Controls.Add(this.radLabelGroupSize);
            this.radGroupBoxGroupAction.Controls.Add(this.radRadioButtonGroupRandom);
            this.radGroupBoxGroupAction.Controls.Add(this.radRadioButtonGroupSimilar);
            this.radGroupBoxGroupAction.Controls.Add(this.radRadioButtonGroupBalance);
            this.radGroupBoxGroupAction.HeaderText = "Grouping Action";
            this.radGroupBoxGroupAction.Location = new System.Drawing.Point(267, 13);
            this.radGroupBoxGroupAction.Name = "radGroupBoxGroupAction";
            this.radGroupBoxGroupAction.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
            this.radGroupBoxGroupAction.Size = new System.Drawing.Size(234, 151);
            this.radGroupBoxGroupAction.TabIndex = 1;
            this.radGroupBoxGroupAction.Text = "Grouping Action";
            // 
            // radTextBoxGroupSize
            // 
            this.radTextBoxGroupSize.Location = new System.Drawing.Point(154, 108);
            this.radTextBoxGroupSize.Name = "radTextBoxGroupSize";
            this.radTextBoxGroupSize.Size = new System.Drawing.Size(72, 20);
            this.radTextBoxGroupSize.TabIndex = 4;
            this.radTextBoxGroupSize.TabStop = false;
            this.radTextBoxGroupSize.Text = "4";
            // 
            // radLabelGroupSize
            // 
            this.radLabelGroupSize.BackColor = System.Drawing.Color.Transparent;
            this.radLabelGroupSize.Location = new System.Drawing.Point(14, 109);
            this.radLabelGroupSize.Name = "radLabelGroupSize";
            this.radLabelGroupSize.Size = new System.Drawing.Size(61, 18);
            this.radLabelGroupSize.TabIndex = 3;
            this.radLabelGroupSize.Text = "Group Size";
            // 
            // radRadioButtonGroupRandom
            // 
            this.radRadioButtonGroupRandom.BackColor = System.Drawing.Color.Transparent;
            this.radRadioButtonGroupRandom.CheckState = System.Windows.Forms.CheckState.Checked;
            this.radRadioButtonGroupRandom.Location = new System.Drawing.Point(14, 83);
            this.radRadioButtonGroupRandom.Name = "radRadioButtonGroupRandom";
            this.radRadioButtonGroupRandom.Size = new System.Drawing.Size(62, 18);
            this.radRadioButtonGroupRandom.TabIndex = 2;
            this.radRadioButtonGroupRandom.Text = "Random";
            this.radRadioButtonGroupRandom.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            this.radRadioButtonGroupRandom.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.Action_ToggleStateChanged);
            // 
            // radRadioButtonGroupSimilar
            // 
            this.radRadioButtonGroupSimilar.BackColor = System.Drawing.Color.Transparent;
            this.radRadioButtonGroupSimilar.Location = new System.Drawing.Point(14, 58);
            this.radRadioButtonGroupSimilar.Name = "radRadioButtonGroupSimilar";
            this.radRadioButtonGroupSimilar.Size = new System.Drawing.Size(88, 18);
            this.radRadioButtonGroupSimilar.TabIndex = 1;
            this.radRadioButtonGroupSimilar.Text = "Group Similar";
            this.radRadioButtonGroupSimilar.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.Action_ToggleStateChanged);
            // 
            // radRadioButtonGroupBalance
            // 
            this.radRadioButtonGroupBalance.BackColor = System.Drawing.Color.Transparent;
            this.radRadioButtonGroupBalance.Location = new System.Drawing.Point(14, 33);
            this.radRadioButtonGroupBalance.Name = "radRadioButtonGroupBalance";
            this.radRadioButtonGroupBalance.Size = new System.Drawing.Size(59, 18);
            this.radRadioButtonGroupBalance.TabIndex = 0;
            this.radRadioButtonGroupBalance.Text = "Balance";
            this.radRadioButtonGroupBalance.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.Action_ToggleStateChanged);
            // 
            // radButtonOK
            // 
            this.radButtonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.radButtonOK.Location = new System.Drawing.Point(268, 313);
            this.radButtonOK.Name = "radButtonOK";
            this.radButtonOK.Size = new System.Drawing.Size(112, 24);
            this.radButtonOK.TabIndex = 2;
            this.radButtonOK.Text = "OK";
            this.radButtonOK.Click += new System.EventHandler(this.radButtonOK_Click);
            // 
            // radButtonCancel
            // 
            this.radButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.radButtonCancel.Location = new System.Drawing.Point(389, 313);
            this.radButtonCancel.Name = "radButtonCancel";
            this.radButtonCancel.Size = new System.Drawing.Size(112, 24);
            this.radButtonCancel.TabIndex = 3;
            this.radButtonCancel.Text = "Cancel";
            this.radButtonCancel.Click += new System.EventHandler(this.radButtonCancel_Click);
            // 
            // radGroupBoxAssign
            // 
            this.radGroupBoxAssign.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBoxAssign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.radGroupBoxAssign.Controls.Add(this.radDropDownButton1);
            this.radGroupBoxAssign.Controls.Add(this.radButtonBrowseResult);
            this.radGroupBoxAssign.Controls.Add(this.radRadioButtonAbility);
            this.radGroupBoxAssign.Controls.Add(this.radRadioButtonActivityScore);
            this.radGroupBoxAssign.Enabled = false;
            this.radGroupBoxAssign.HeaderText = "Assign members based on";
            this.radGroupBoxAssign.Location = new System.Drawing.Point(268, 170);
            this.radGroupBoxAssign.Name = "radGroupBoxAssign";
            this.radGroupBoxAssign.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
            this.radGroupBoxAssign.Size = new System.Drawing.Size(233, 106);
            this.radGroupBoxAssign.TabIndex = 4;
            this.radGroupBoxAssign.Text = "Assign members based on";
            // 
            // radDropDownButton1
            // 
            this.radDropDownButton1.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.radDropDownButton1.Location = new System.Drawing.Point(14, 48);
            this.radDropDownButton1.Name = "radDropDownButton1";
            this.radDropDownButton1.Size = new System.Drawing.Size(150, 24);
            this.radDropDownButton1.TabIndex = 1;
            this.radDropDownButton1.ToolTipTextNeeded += new Telerik.WinControls.ToolTipTextNeededEventHandler(this.radDropDownButton1_ToolTipTextNeeded);
            // 
            // radButtonBrowseResult
            // 
            this.radButtonBrowseResult.Enabled = false;
            this.radButtonBrowseResult.Location = new System.Drawing.Point(170, 49);
            this.radButtonBrowseResult.Name = "radButtonBrowseResult";
            this.radButtonBrowseResult.Size = new System.Drawing.Size(55, 24);
            this.radButtonBrowseResult.TabIndex = 3;
            this.radButtonBrowseResult.Text = "...";
            this.radButtonBrowseResult.Click += new System.EventHandler(this.radButtonBrowseResult_Click);
            // 
            // radRadioButtonAbility
            // 
            this.radRadioButtonAbility.BackColor = System.Drawing.Color.Transparent;
            this.radRadioButtonAbility.CheckState = System.Windows.Forms.CheckState.Checked;
            this.radRadioButtonAbility.Location = new System.Drawing.Point(14, 81);
            this.radRadioButtonAbility.Name = "radRadioButtonAbility";
            this.radRadioButtonAbility.Size = new System.Drawing.Size(144, 18);
            this.radRadioButtonAbility.TabIndex = 1;
            this.radRadioButtonAbility.Text = "Predefined Ability Rating";
            this.radRadioButtonAbility.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            this.radRadioButtonAbility.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.radRadioButtonAbility_ToggleStateChanged);
            // 
            // radRadioButtonActivityScore
            // 
            this.radRadioButtonActivityScore.BackColor = System.Drawing.Color.Transparent;
            this.radRadioButtonActivityScore.Location = new System.Drawing.Point(13, 24);
            this.radRadioButtonActivityScore.Name = "radRadioButtonActivityScore";
            this.radRadioButtonActivityScore.Size = new System.Drawing.Size(85, 18);
            this.radRadioButtonActivityScore.TabIndex = 0;
            this.radRadioButtonActivityScore.Text = "ActivityScore";
            this.radRadioButtonActivityScore.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.radRadioButtonActivityScore_ToggleStateChanged);
            // 
            // radButtonGenerate
            // 
            this.radButtonGenerate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.radButtonGenerate.Location = new System.Drawing.Point(268, 282);
            this.radButtonGenerate.Name = "radButtonGenerate";
            this.radButtonGenerate.Size = new System.Drawing.Size(233, 24);
            this.radButtonGenerate.TabIndex = 6;
            this.radButtonGenerate.Text = "Generate";
            this.radButtonGenerate.Click += new System.EventHandler(this.radButtonGenerate_Click);
            // 
            // GroupsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(515, 359);
            this.Controls.Add(this.radButtonCancel);
            this.Controls.Add(this.radGroupBoxGroupAction);
            this.Controls.Add(this.radButtonGenerate);
            this.Controls.Add(this.radGroupBoxAssign);
            this.Controls.Add(this.radGroupBoxGroups);
            this.Controls.Add(this.radButtonOK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "GroupsForm";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "GroupsForm";
            this.ThemeName = "Office2007Silver";
            this.Load += new System.EventHandler(this.GroupsForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBoxGroups)).EndInit();
            this.radGroupBoxGroups.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radTreeViewGroups)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBoxGroupAction)).EndInit();
            this.radGroupBoxGroupAction.ResumeLayout(false);
            this.radGroupBoxGroupAction.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radTextBoxGroupSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabelGroupSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radRadioButtonGroupRandom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radRadioButtonGroupSimilar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radRadioButtonGroupBalance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonOK)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBoxAssign)).EndInit();
            this.radGroupBoxAssign.ResumeLayout(false);
            this.radGroupBoxAssign.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radDropDownButton1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonBrowseResult)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radRadioButtonAbility)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radRadioButtonActivityScore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonGenerate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Telerik.WinControls.UI.RadGroupBox radGroupBoxGroups;
        private Telerik.WinControls.UI.RadGroupBox radGroupBoxGroupAction;
        private Telerik.WinControls.UI.RadButton radButtonOK;
        private Telerik.WinControls.UI.RadButton radButtonCancel;
        private Telerik.WinControls.UI.RadRadioButton radRadioButtonGroupBalance;
        private Telerik.WinControls.UI.RadRadioButton radRadioButtonGroupRandom;
        private Telerik.WinControls.UI.RadRadioButton radRadioButtonGroupSimilar;
        private Telerik.WinControls.UI.RadGroupBox radGroupBoxAssign;
        private Telerik.WinControls.UI.RadRadioButton radRadioButtonActivityScore;
        private Telerik.WinControls.UI.RadRadioButton radRadioButtonAbility;
        private Telerik.WinControls.UI.RadButton radButtonBrowseResult;
        private Telerik.WinControls.UI.RadTextBox radTextBoxGroupSize;
        private Telerik.WinControls.UI.RadLabel radLabelGroupSize;
        private Telerik.WinControls.UI.RadTreeView radTreeViewGroups;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem newGroupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearAllToolStripMenuItem;
        private Telerik.WinControls.UI.RadButton radButtonGenerate;
        private Telerik.WinControls.RadThemeManager radThemeManager1;
        private Telerik.WinControls.Themes.Office2007SilverTheme office2007SilverTheme1;
        private Telerik.WinControls.Themes.Office2007BlackTheme office2007BlackTheme1;
        private System.Windows.Forms.ToolTip toolTip1;
        private Telerik.WinControls.UI.RadDropDownButton radDropDownButton1;
        private System.Windows.Forms.ToolStripMenuItem renameToolStripMenuItem;
        private Telerik.WinControls.Themes.Office2010SilverTheme office2010SilverTheme1;
    }
}

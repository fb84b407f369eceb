namespace Lorvator.ActionPoint
{
    partial class GroupForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupForm));
            this.groupBoxGroups = new System.Windows.Forms.GroupBox();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clearAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.clearAllToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBoxAssign = new System.Windows.Forms.GroupBox();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.buttonGenerate = new System.Windows.Forms.Button();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.radioButtonByScore = new System.Windows.Forms.RadioButton();
            this.radioButtonByAbility = new System.Windows.Forms.RadioButton();
            this.groupBoxAction = new System.Windows.Forms.GroupBox();
            this.labelGroupSize = new System.Windows.Forms.Label();
            this.textBoxGroupSize = new System.Windows.Forms.TextBox();
            this.radioButtonRandom = new System.Windows.Forms.RadioButton();
            this.radioButtonGroup = new System.Windows.Forms.RadioButton();
            this.radioButtonBalance = new System.Windows.Forms.RadioButton();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxGroups.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBoxAssign.SuspendLayout();
            this.groupBoxAction.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxGroups
            // 
            this.groupBoxGroups.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxGroups.Controls.Add(this.treeView1);
            this.groupBoxGroups.Location = new System.Drawing.Point(13, 13);
            this.groupBoxGroups.Name = "groupBoxGroups";
            this.groupBoxGroups.Size = new System.Drawing.Size(435, 374);
            this.groupBoxGroups.TabIndex = 0;
            this.groupBoxGroups.TabStop = false;
            this.groupBoxGroups.Text = "Groups";
            // 
            // treeView1
            // 
            this.treeView1.AllowDrop = true;
            this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.treeView1.ContextMenuStrip = this.contextMenuStrip1;
            this.treeView1.ImageIndex = 0;
            this.treeView1.ImageList = this.imageList1;
            this.treeView1.LabelEdit = true;
            this.treeView1.Location = new System.Drawing.Point(6, 19);
            this.treeView1.Name = "treeView1";
            this.treeView1.SelectedImageIndex = 0;
            this.treeView1.Size = new System.Drawing.Size(423, 349);
            this.treeView1.TabIndex = 0;
            this.treeView1.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView1_AfterLabelEdit);
            this.treeView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView1_DragDrop);
            this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
            this.treeView1.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView1_BeforeLabelEdit);
            this.treeView1.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView1_ItemDrag);
            this.treeView1.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView1_DragOver);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearAllToolStripMenuItem,
            this.toolStripMenuItem2,
            this.clearAllToolStripMenuItem1});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(135, 70);
            // 
            // clearAllToolStripMenuItem
            // 
            this.clearAllToolStripMenuItem.Name = "clearAllToolStripMenuItem";
            this.clearAllToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.clearAllToolStripMenuItem.Text = "&New Group";
            this.clearAllToolStripMenuItem.Click += new System.EventHandler(this.buttonNewGroup_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(134, 22);
            this.toolStripMenuItem2.Text = "&Delete";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // clearAllToolStripMenuItem1
            // 
            this.clearAllToolStripMenuItem1.Name = "clearAllToolStripMenuItem1";
            this.clearAllToolStripMenuItem1.Size = new System.Drawing.Size(134, 22);
            this.clearAllToolStripMenuItem1.Text = "&Clear All";
            this.clearAllToolStripMenuItem1.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "class.ico");
            this.imageList1.Images.SetKeyName(1, "group3.ico");
            this.imageList1.Images.SetKeyName(2, "student.ico");
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Location = new System.Drawing.Point(13, 394);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(435, 167);
            this.tabControl1.TabIndex = 1;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.groupBoxAssign);
            this.tabPage1.Controls.Add(this.groupBoxAction);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(427, 141);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Automatic Grouping Options";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(166, 53);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(18, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "by";
            // 
            // groupBoxAssign
            // 
            this.groupBoxAssign.Controls.Add(this.comboBox1);
            this.groupBoxAssign.Controls.Add(this.buttonGenerate);
            this.groupBoxAssign.Controls.Add(this.buttonBrowse);
            this.groupBoxAssign.Controls.Add(this.radioButtonByScore);
            this.groupBoxAssign.Controls.Add(this.radioButtonByAbility);
            this.groupBoxAssign.Location = new System.Drawing.Point(195, 6);
            this.groupBoxAssign.Name = "groupBoxAssign";
            this.groupBoxAssign.Size = new System.Drawing.Size(226, 118);
            this.groupBoxAssign.TabIndex = 1;
            this.groupBoxAssign.TabStop = false;
            this.groupBoxAssign.Text = "Assign members based on";
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(7, 44);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(158, 21);
            this.comboBox1.TabIndex = 5;
            // 
            // buttonGenerate
            // 
            this.buttonGenerate.Location = new System.Drawing.Point(72, 89);
            this.buttonGenerate.Name = "buttonGenerate";
            this.buttonGenerate.Size = new System.Drawing.Size(75, 23);
            this.buttonGenerate.TabIndex = 4;
            this.buttonGenerate.Text = "Generate";
            this.buttonGenerate.UseVisualStyleBackColor = true;
            this.buttonGenerate.Click += new System.EventHandler(this.buttonGenerate_Click);
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new System.Drawing.Point(171, 42);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(49, 23);
            this.buttonBrowse.TabIndex = 3;
            this.buttonBrowse.Text = "...";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // radioButtonByScore
            // 
            this.radioButtonByScore.AutoSize = true;
            this.radioButtonByScore.Enabled = false;
            this.radioButtonByScore.Location = new System.Drawing.Point(7, 21);
            this.radioButtonByScore.Name = "radioButtonByScore";
            this.radioButtonByScore.Size = new System.Drawing.Size(90, 17);
            this.radioButtonByScore.TabIndex = 0;
            this.radioButtonByScore.Text = "Activity Score";
            this.radioButtonByScore.UseVisualStyleBackColor = true;
            this.radioButtonByScore.CheckedChanged += new System.EventHandler(this.radioButtonByScore_CheckedChanged);
            // 
            // radioButtonByAbility
            // 
            this.radioButtonByAbility.AutoSize = true;
            this.radioButtonByAbility.Checked = true;
            this.radioButtonByAbility.Enabled = false;
            this.radioButtonByAbility.Location = new System.Drawing.Point(7, 69);
            this.radioButtonByAbility.Name = "radioButtonByAbility";
            this.radioButtonByAbility.Size = new System.Drawing.Size(140, 17);
            this.radioButtonByAbility.TabIndex = 1;
            this.radioButtonByAbility.TabStop = true;
            this.radioButtonByAbility.Text = "Predefined Ability Rating";
            this.radioButtonByAbility.UseVisualStyleBackColor = true;
            // 
            // groupBoxAction
            // 
            this.groupBoxAction.Controls.Add(this.labelGroupSize);
            this.groupBoxAction.Controls.Add(this.textBoxGroupSize);
            this.groupBoxAction.Controls.Add(this.radioButtonRandom);
            this.groupBoxAction.Controls.Add(this.radioButtonGroup);
            this.groupBoxAction.Controls.Add(this.radioButtonBalance);
            this.groupBoxAction.Location = new System.Drawing.Point(7, 7);
            this.groupBoxAction.Name = "groupBoxAction";
            this.groupBoxAction.Size = new System.Drawing.Size(148, 117);
            this.groupBoxAction.TabIndex = 0;
            this.groupBoxAction.TabStop = false;
            this.groupBoxAction.Text = "Grouping Action";
            // 
            // labelGroupSize
            // 
            this.labelGroupSize.AutoSize = true;
            this.labelGroupSize.Location = new System.Drawing.Point(6, 91);
            this.labelGroupSize.Name = "labelGroupSize";
            this.labelGroupSize.Size = new System.Drawing.Size(59, 13);
            this.labelGroupSize.TabIndex = 4;
            this.labelGroupSize.Text = "Group Size";
            // 
            // textBoxGroupSize
            // 
            this.textBoxGroupSize.Location = new System.Drawing.Point(71, 88);
            this.textBoxGroupSize.Name = "textBoxGroupSize";
            this.textBoxGroupSize.Size = new System.Drawing.Size(57, 20);
            this.textBoxGroupSize.TabIndex = 3;
            this.textBoxGroupSize.Text = "4";
            // 
            // radioButtonRandom
            // 
            this.radioButtonRandom.AutoSize = true;
            this.radioButtonRandom.Checked = true;
            this.radioButtonRandom.Location = new System.Drawing.Point(7, 68);
            this.radioButtonRandom.Name = "radioButtonRandom";
            this.radioButtonRandom.Size = new System.Drawing.Size(65, 17);
            this.radioButtonRandom.TabIndex = 2;
            this.radioButtonRandom.TabStop = true;
            this.radioButtonRandom.Text = "Random";
            this.radioButtonRandom.UseVisualStyleBackColor = true;
            this.radioButtonRandom.CheckedChanged += new System.EventHandler(this.radioButtonBalance_CheckedChanged);
            // 
            // radioButtonGroup
            // 
            this.radioButtonGroup.AutoSize = true;
            this.radioButtonGroup.Location = new System.Drawing.Point(7, 44);
            this.radioButtonGroup.Name = "radioButtonGroup";
            this.radioButtonGroup.Size = new System.Drawing.Size(87, 17);
            this.radioButtonGroup.TabIndex = 1;
            this.radioButtonGroup.Text = "Group Similar";
            this.radioButtonGroup.UseVisualStyleBackColor = true;
            this.radioButtonGroup.CheckedChanged += new System.EventHandler(this.radioButtonBalance_CheckedChanged);
            // 
            // radioButtonBalance
            // 
            this.radioButtonBalance.AutoSize = true;
            this.radioButtonBalance.Location = new System.Drawing.Point(7, 20);
            this.radioButtonBalance.Name = "radioButtonBalance";
            this.radioButtonBalance.Size = new System.Drawing.Size(64, 17);
            this.radioButtonBalance.TabIndex = 0;
            this.radioButtonBalance.Text = "Balance";
            this.radioButtonBalance.UseVisualStyleBackColor = true;
            this.radioButtonBalance.CheckedChanged += new System.EventHandler(this.radioButtonBalance_CheckedChanged);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(284, 567);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(369, 567);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // GroupForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(460, 602);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.groupBoxGroups);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "GroupForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ActionPoint Groups";
            this.Load += new System.EventHandler(this.GroupForm_Load);
            this.groupBoxGroups.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.groupBoxAssign.ResumeLayout(false);
            this.groupBoxAssign.PerformLayout();
            this.groupBoxAction.ResumeLayout(false);
            this.groupBoxAction.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxGroups;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox groupBoxAction;
        private System.Windows.Forms.RadioButton radioButtonBalance;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label labelGroupSize;
        private System.Windows.Forms.TextBox textBoxGroupSize;
        private System.Windows.Forms.RadioButton radioButtonRandom;
        private System.Windows.Forms.RadioButton radioButtonGroup;
        private System.Windows.Forms.GroupBox groupBoxAssign;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.RadioButton radioButtonByScore;
        private System.Windows.Forms.RadioButton radioButtonByAbility;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button buttonGenerate;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem clearAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem clearAllToolStripMenuItem1;
        private System.Windows.Forms.ComboBox comboBox1;
    }
}

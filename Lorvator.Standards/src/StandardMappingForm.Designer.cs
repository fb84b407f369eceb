namespace Lorvator.Standards
{
    partial class StandardMappingForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Telerik.WinControls.UI.GridViewCommandColumn gridViewCommandColumn1 = new Telerik.WinControls.UI.GridViewCommandColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn1 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn2 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn3 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn4 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn5 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn6 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn7 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn8 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn9 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn10 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn11 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn12 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn13 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.TableViewDefinition tableViewDefinition1 = new Telerik.WinControls.UI.TableViewDefinition();
            Telerik.WinControls.UI.GridViewCommandColumn gridViewCommandColumn2 = new Telerik.WinControls.UI.GridViewCommandColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn14 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn15 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn16 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn17 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn18 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn19 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn20 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn21 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn22 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn23 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn24 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn25 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn26 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn27 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn28 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.TableViewDefinition tableViewDefinition2 = new Telerik.WinControls.UI.TableViewDefinition();
            this.radThemeManager1 = new Telerik.WinControls.RadThemeManager();
            this.radGroupBox1 = new Telerik.WinControls.UI.RadGroupBox();
            this.radButtonSearch = new Telerik.WinControls.UI.RadButton();
            this.radLabel1 = new Telerik.WinControls.UI.RadLabel();
            this.radDropDownListStates = new Telerik.WinControls.UI.RadDropDownList();
            this.radGroupBox2 = new Telerik.WinControls.UI.RadGroupBox();
            this.radGridViewResults = new Telerik.WinControls.UI.RadGridView();
            this.radButtonApply = new Telerik.WinControls.UI.RadButton();
            this.radButtonCancel = new Telerik.WinControls.UI.RadButton();
            this.radGroupBox3 = new Telerik.WinControls.UI.RadGroupBox();
            this.radGridViewAssigned = new Telerik.WinControls.UI.RadGridView();
            this.radRadioButtonActivity = new Telerik.WinControls.UI.RadRadioButton();
            this.radRadioButtonSlides = new Telerik.WinControls.UI.RadRadioButton();
            this.office2010SilverTheme1 = new Telerik.WinControls.Themes.Office2010SilverTheme();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).BeginInit();
            this.radGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonSearch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radDropDownListStates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox2)).BeginInit();
            this.radGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radGridViewResults)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridViewResults.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonApply)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox3)).BeginInit();
            this.radGroupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radGridViewAssigned)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridViewAssigned.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radRadioButtonActivity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radRadioButtonSlides)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // radGroupBox1
            // 
            this.radGroupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radGroupBox1.Controls.Add(this.radButtonSearch);
            this.radGroupBox1.Controls.Add(this.radLabel1);
            this.radGroupBox1.Controls.Add(this.radDropDownListStates);
            this.radGroupBox1.HeaderText = "Mapping Options";
            this.radGroupBox1.Location = new System.Drawing.Point(12, 12);
            this.radGroupBox1.Name = "radGroupBox1";
            this.radGroupBox1.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
            this.radGroupBox1.Size = new System.Drawing.Size(992, 61);
            this.radGroupBox1.TabIndex = 0;
            this.radGroupBox1.Text = "Mapping Options";
            // 
            // radButtonSearch
            // 
            this.radButtonSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.radButtonSearch.Location = new System.Drawing.Point(880, 26);
            this.radButtonSearch.Name = "radButtonSearch";
            this.radButtonSearch.Size = new System.Drawing.Size(99, 24);
            this.radButtonSearch.TabIndex = 6;
            this.radButtonSearch.Text = "Search";
            this.radButtonSearch.Click += new System.EventHandler(this.radButtonSearch_Click);
            // 
            // radLabel1
            // 
            this.radLabel1.BackColor = System.Drawing.Color.Transparent;
            this.radLabel1.Location = new System.Drawing.Point(31, 28);
            this.radLabel1.Name = "radLabel1";
            this.radLabel1.Size = new System.Drawing.Size(42, 18);
            this.radLabel1.TabIndex = 1;
            this.radLabel1.Text = "Map to";
            // 
            // radDropDownListStates
            // 
            this.radDropDownListStates.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radDropDownListStates.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.radDropDownListStates.FilterExpression = null;
            this.radDropDownListStates.Location = new System.Drawing.Point(79, 27);
            this.radDropDownListStates.Name = "radDropDownListStates";
            this.radDropDownListStates.Size = new System.Drawing.Size(795, 20);
            this.radDropDownListStates.TabIndex = 0;
            this.radDropDownListStates.Text = "radDropDownList1";
            // 
            // radGroupBox2
            // 
            this.radGroupBox2.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radGroupBox2.Controls.Add(this.radGridViewResults);
            this.radGroupBox2.HeaderText = "Suggested Matches";
            this.radGroupBox2.Location = new System.Drawing.Point(12, 79);
            this.radGroupBox2.Name = "radGroupBox2";
            this.radGroupBox2.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
            this.radGroupBox2.Size = new System.Drawing.Size(992, 357);
            this.radGroupBox2.TabIndex = 1;
            this.radGroupBox2.Text = "Suggested Matches";
            // 
            // radGridViewResults
            // 
            this.radGridViewResults.AutoScroll = true;
            this.radGridViewResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radGridViewResults.Location = new System.Drawing.Point(10, 20);
            // 
            // 
            // 
            this.radGridViewResults.MasterTemplate.AllowAddNewRow = false;
            this.radGridViewResults.MasterTemplate.AllowCellContextMenu = false;
            this.radGridViewResults.MasterTemplate.AllowColumnChooser = false;
            this.radGridViewResults.MasterTemplate.AllowColumnHeaderContextMenu = false;
            this.radGridViewResults.MasterTemplate.AllowColumnReorder = false;
            this.radGridViewResults.MasterTemplate.AllowDeleteRow = false;
            this.radGridViewResults.MasterTemplate.AllowDragToGroup = false;
            this.radGridViewResults.MasterTemplate.AllowEditRow = false;
            this.radGridViewResults.MasterTemplate.AutoGenerateColumns = false;
            gridViewCommandColumn1.DefaultText = "+";
            gridViewCommandColumn1.HeaderText = "";
            gridViewCommandColumn1.Name = "Assign";
            gridViewCommandColumn1.StretchVertically = false;
            gridViewCommandColumn1.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewCommandColumn1.UseDefaultText = true;
            gridViewCommandColumn1.Width = 79;
            gridViewTextBoxColumn1.HeaderText = "Type";
            gridViewTextBoxColumn1.IsVisible = false;
            gridViewTextBoxColumn1.Name = "resultType";
            gridViewTextBoxColumn2.HeaderText = "";
            gridViewTextBoxColumn2.Name = "column1";
            gridViewTextBoxColumn2.ReadOnly = true;
            gridViewTextBoxColumn2.Width = 157;
            gridViewTextBoxColumn3.HeaderText = "";
            gridViewTextBoxColumn3.Name = "column2";
            gridViewTextBoxColumn3.ReadOnly = true;
            gridViewTextBoxColumn3.Width = 79;
            gridViewTextBoxColumn4.HeaderText = "";
            gridViewTextBoxColumn4.Name = "column3";
            gridViewTextBoxColumn4.ReadOnly = true;
            gridViewTextBoxColumn4.Width = 79;
            gridViewTextBoxColumn5.HeaderText = "";
            gridViewTextBoxColumn5.Name = "column4";
            gridViewTextBoxColumn5.ReadOnly = true;
            gridViewTextBoxColumn5.Width = 79;
            gridViewTextBoxColumn6.HeaderText = "";
            gridViewTextBoxColumn6.Name = "column5";
            gridViewTextBoxColumn6.ReadOnly = true;
            gridViewTextBoxColumn6.Width = 157;
            gridViewTextBoxColumn7.HeaderText = "";
            gridViewTextBoxColumn7.Name = "column6";
            gridViewTextBoxColumn7.ReadOnly = true;
            gridViewTextBoxColumn7.Width = 157;
            gridViewTextBoxColumn8.HeaderText = "";
            gridViewTextBoxColumn8.Name = "columnStandardText";
            gridViewTextBoxColumn8.ReadOnly = true;
            gridViewTextBoxColumn8.Width = 153;
            gridViewTextBoxColumn9.HeaderText = "";
            gridViewTextBoxColumn9.Name = "column7";
            gridViewTextBoxColumn10.HeaderText = "";
            gridViewTextBoxColumn10.Name = "column8";
            gridViewTextBoxColumn11.HeaderText = "";
            gridViewTextBoxColumn11.Name = "column9";
            gridViewTextBoxColumn12.HeaderText = "";
            gridViewTextBoxColumn12.Name = "column10";
            this.radGridViewResults.MasterTemplate.Columns.Add(gridViewCommandColumn1);
            this.radGridViewResults.MasterTemplate.Columns.Add(gridViewTextBoxColumn1);
            this.radGridViewResults.MasterTemplate.Columns.Add(gridViewTextBoxColumn2);
            this.radGridViewResults.MasterTemplate.Columns.Add(gridViewTextBoxColumn3);
            this.radGridViewResults.MasterTemplate.Columns.Add(gridViewTextBoxColumn4);
            this.radGridViewResults.MasterTemplate.Columns.Add(gridViewTextBoxColumn5);
            this.radGridViewResults.MasterTemplate.Columns.Add(gridViewTextBoxColumn6);
            this.radGridViewResults.MasterTemplate.Columns.Add(gridViewTextBoxColumn7);
            this.radGridViewResults.MasterTemplate.Columns.Add(gridViewTextBoxColumn8);
            this.radGridViewResults.MasterTemplate.Columns.Add(gridViewTextBoxColumn9);
            this.radGridViewResults.MasterTemplate.Columns.Add(gridViewTextBoxColumn10);
            this.radGridViewResults.MasterTemplate.Columns.Add(gridViewTextBoxColumn11);
            this.radGridViewResults.MasterTemplate.Columns.Add(gridViewTextBoxColumn12);
            this.radGridViewResults.MasterTemplate.EnableAlternatingRowColor = true;
            this.radGridViewResults.MasterTemplate.ShowFilteringRow = false;
            this.radGridViewResults.MasterTemplate.VerticalScrollState = Telerik.WinControls.UI.ScrollState.AlwaysShow;
            this.radGridViewResults.MasterTemplate.ViewDefinition = tableViewDefinition1;
            this.radGridViewResults.Name = "radGridViewResults";
            this.radGridViewResults.NewRowEnterKeyMode = Telerik.WinControls.UI.RadGridViewNewRowEnterKeyMode.None;
            this.radGridViewResults.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.radGridViewResults.ShowGroupPanel = false;
            this.radGridViewResults.Size = new System.Drawing.Size(972, 327);
            this.radGridViewResults.TabIndex = 0;
            // 
            // radButtonApply
            // 
            this.radButtonApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.radButtonApply.Location = new System.Drawing.Point(738, 612);
            this.radButtonApply.Name = "radButtonApply";
            this.radButtonApply.Size = new System.Drawing.Size(130, 24);
            this.radButtonApply.TabIndex = 2;
            this.radButtonApply.Text = "Apply";
            this.radButtonApply.Click += new System.EventHandler(this.radButtonApply_Click);
            // 
            // radButtonCancel
            // 
            this.radButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.radButtonCancel.Location = new System.Drawing.Point(874, 612);
            this.radButtonCancel.Name = "radButtonCancel";
            this.radButtonCancel.Size = new System.Drawing.Size(130, 24);
            this.radButtonCancel.TabIndex = 3;
            this.radButtonCancel.Text = "Close";
            this.radButtonCancel.Click += new System.EventHandler(this.radButtonCancel_Click);
            // 
            // radGroupBox3
            // 
            this.radGroupBox3.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radGroupBox3.Controls.Add(this.radGridViewAssigned);
            this.radGroupBox3.HeaderText = "Assigned Matches";
            this.radGroupBox3.Location = new System.Drawing.Point(12, 442);
            this.radGroupBox3.Name = "radGroupBox3";
            this.radGroupBox3.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
            this.radGroupBox3.Size = new System.Drawing.Size(992, 164);
            this.radGroupBox3.TabIndex = 4;
            this.radGroupBox3.Text = "Assigned Matches";
            // 
            // radGridViewAssigned
            // 
            this.radGridViewAssigned.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radGridViewAssigned.Location = new System.Drawing.Point(10, 20);
            // 
            // 
            // 
            this.radGridViewAssigned.MasterTemplate.AllowAddNewRow = false;
            this.radGridViewAssigned.MasterTemplate.AllowCellContextMenu = false;
            this.radGridViewAssigned.MasterTemplate.AllowColumnChooser = false;
            this.radGridViewAssigned.MasterTemplate.AllowColumnHeaderContextMenu = false;
            this.radGridViewAssigned.MasterTemplate.AllowColumnReorder = false;
            this.radGridViewAssigned.MasterTemplate.AllowDeleteRow = false;
            this.radGridViewAssigned.MasterTemplate.AllowDragToGroup = false;
            this.radGridViewAssigned.MasterTemplate.AllowEditRow = false;
            this.radGridViewAssigned.MasterTemplate.AutoGenerateColumns = false;
            gridViewCommandColumn2.DefaultText = "-";
            gridViewCommandColumn2.HeaderText = "";
            gridViewCommandColumn2.Name = "Assign";
            gridViewCommandColumn2.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewCommandColumn2.UseDefaultText = true;
            gridViewTextBoxColumn14.HeaderText = "Type";
            gridViewTextBoxColumn14.IsVisible = false;
            gridViewTextBoxColumn14.Name = "columnType";
            gridViewTextBoxColumn15.HeaderText = "";
            gridViewTextBoxColumn15.Name = "column1";
            gridViewTextBoxColumn16.HeaderText = "";
            gridViewTextBoxColumn16.Name = "column3";
            gridViewTextBoxColumn17.HeaderText = "";
            gridViewTextBoxColumn17.Name = "column4";
            gridViewTextBoxColumn18.HeaderText = "";
            gridViewTextBoxColumn18.Name = "column5";
            gridViewTextBoxColumn19.HeaderText = "";
            gridViewTextBoxColumn19.Name = "column6";
            gridViewTextBoxColumn20.HeaderText = "";
            gridViewTextBoxColumn20.Name = "column7";
            gridViewTextBoxColumn21.HeaderText = "";
            gridViewTextBoxColumn21.Name = "column2";
            gridViewTextBoxColumn21.ReadOnly = true;
            gridViewTextBoxColumn21.Width = 100;
            gridViewTextBoxColumn22.HeaderText = "";
            gridViewTextBoxColumn22.Name = "column8";
            gridViewTextBoxColumn23.HeaderText = "";
            gridViewTextBoxColumn23.Name = "column9";
            gridViewTextBoxColumn24.HeaderText = "";
            gridViewTextBoxColumn24.Name = "column10";
            gridViewTextBoxColumn25.HeaderText = "";
            gridViewTextBoxColumn25.Name = "column11";
            this.radGridViewAssigned.MasterTemplate.Columns.Add(gridViewCommandColumn2);
            this.radGridViewAssigned.MasterTemplate.Columns.Add(gridViewTextBoxColumn14);
            this.radGridViewAssigned.MasterTemplate.Columns.Add(gridViewTextBoxColumn15);
            this.radGridViewAssigned.MasterTemplate.Columns.Add(gridViewTextBoxColumn16);
            this.radGridViewAssigned.MasterTemplate.Columns.Add(gridViewTextBoxColumn17);
            this.radGridViewAssigned.MasterTemplate.Columns.Add(gridViewTextBoxColumn18);
            this.radGridViewAssigned.MasterTemplate.Columns.Add(gridViewTextBoxColumn19);
            this.radGridViewAssigned.MasterTemplate.Columns.Add(gridViewTextBoxColumn20);
            this.radGridViewAssigned.MasterTemplate.Columns.Add(gridViewTextBoxColumn21);
            this.radGridViewAssigned.MasterTemplate.Columns.Add(gridViewTextBoxColumn22);
            this.radGridViewAssigned.MasterTemplate.Columns.Add(gridViewTextBoxColumn23);
            this.radGridViewAssigned.MasterTemplate.Columns.Add(gridViewTextBoxColumn24);
            this.radGridViewAssigned.MasterTemplate.Columns.Add(gridViewTextBoxColumn25);
            this.radGridViewAssigned.MasterTemplate.EnableAlternatingRowColor = true;
            this.radGridViewAssigned.MasterTemplate.ShowFilteringRow = false;
            this.radGridViewAssigned.MasterTemplate.ViewDefinition = tableViewDefinition2;
            this.radGridViewAssigned.Name = "radGridViewAssigned";
            this.radGridViewAssigned.NewRowEnterKeyMode = Telerik.WinControls.UI.RadGridViewNewRowEnterKeyMode.None;
            this.radGridViewAssigned.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.radGridViewAssigned.ShowGroupPanel = false;
            this.radGridViewAssigned.Size = new System.Drawing.Size(972, 134);
            this.radGridViewAssigned.TabIndex = 1;
            // 
            // radRadioButtonActivity
            // 
            this.radRadioButtonActivity.CheckState = System.Windows.Forms.CheckState.Checked;
            this.radRadioButtonActivity.Location = new System.Drawing.Point(426, 615);
            this.radRadioButtonActivity.Name = "radRadioButtonActivity";
            this.radRadioButtonActivity.Size = new System.Drawing.Size(78, 18);
            this.radRadioButtonActivity.TabIndex = 5;
            this.radRadioButtonActivity.Text = "Tag Activity";
            this.radRadioButtonActivity.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            // 
            // radRadioButtonSlides
            // 
            this.radRadioButtonSlides.Location = new System.Drawing.Point(542, 615);
            this.radRadioButtonSlides.Name = "radRadioButtonSlides";
            this.radRadioButtonSlides.Size = new System.Drawing.Size(142, 18);
            this.radRadioButtonSlides.TabIndex = 6;
            this.radRadioButtonSlides.Text = "Tag Selected Slides Only";
            // 
            // StandardMappingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1016, 648);
            this.Controls.Add(this.radRadioButtonSlides);
            this.Controls.Add(this.radRadioButtonActivity);
            this.Controls.Add(this.radGroupBox3);
            this.Controls.Add(this.radButtonCancel);
            this.Controls.Add(this.radButtonApply);
            this.Controls.Add(this.radGroupBox2);
            this.Controls.Add(this.radGroupBox1);
            this.MinimumSize = new System.Drawing.Size(731, 552);
            this.Name = "StandardMappingForm";
            // 
            // 
            // 
            this.RootElement.ApplyShapeToControl = true;
            this.RootElement.MinSize = new System.Drawing.Size(731, 552);
            this.Text = "Standard Mapping";
            this.ThemeName = "Office2010Silver";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.StandardMappingForm_FormClosing);
            this.Load += new System.EventHandler(this.StandardMappingForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).EndInit();
            this.radGroupBox1.ResumeLayout(false);
            this.radGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonSearch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radDropDownListStates)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox2)).EndInit();
            this.radGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radGridViewResults.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridViewResults)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonApply)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox3)).EndInit();
            this.radGroupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radGridViewAssigned.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridViewAssigned)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radRadioButtonActivity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radRadioButtonSlides)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Telerik.WinControls.RadThemeManager radThemeManager1;
        private Telerik.WinControls.UI.RadGroupBox radGroupBox1;
        private Telerik.WinControls.UI.RadLabel radLabel1;
        private Telerik.WinControls.UI.RadDropDownList radDropDownListStates;
        private Telerik.WinControls.UI.RadGroupBox radGroupBox2;
        private Telerik.WinControls.UI.RadGridView radGridViewResults;
        private Telerik.WinControls.UI.RadButton radButtonApply;
        private Telerik.WinControls.UI.RadButton radButtonCancel;
        private Telerik.WinControls.UI.RadGroupBox radGroupBox3;
        private Telerik.WinControls.UI.RadButton radButtonSearch;
        private Telerik.WinControls.UI.RadGridView radGridViewAssigned;
        private Telerik.WinControls.UI.RadRadioButton radRadioButtonActivity;
        private Telerik.WinControls.UI.RadRadioButton radRadioButtonSlides;
        private Telerik.WinControls.Themes.Office2010SilverTheme office2010SilverTheme1;

    }
}

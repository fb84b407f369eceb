using System;
namespace Lorvator.ActionPoint.Forms
{
    partial class ResultsMergerForm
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
      
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.radGroupBoxSource = new Telerik.WinControls.UI.RadGroupBox();
            this.radButtonBrowseFile2 = new Telerik.WinControls.UI.RadButton();
            this.radTextBoxFile2 = new Telerik.WinControls.UI.RadTextBox();
            this.radLabelFile2 = new Telerik.WinControls.UI.RadLabel();
            this.radButtonBrowseFile1 = new Telerik.WinControls.UI.RadButton();
            this.radTextBoxFile1 = new Telerik.WinControls.UI.RadTextBox();
            this.radLabelFile1 = new Telerik.WinControls.UI.RadLabel();
            this.radGroupBoxTarget = new Telerik.WinControls.UI.RadGroupBox();
            this.radTextBoxOutputFile = new Telerik.WinControls.UI.RadTextBox();
            this.radButtonBrowseOutput = new Telerik.WinControls.UI.RadButton();
            this.radLabelOutputFile = new Telerik.WinControls.UI.RadLabel();
            this.radButtonDone = new Telerik.WinControls.UI.RadButton();
            this.radButtonMerge = new Telerik.WinControls.UI.RadButton();
            this.radPanel1 = new Telerik.WinControls.UI.RadPanel();
            this.radThemeManager1 = new Telerik.WinControls.RadThemeManager();
            this.office2007SilverTheme1 = new Telerik.WinControls.Themes.Office2007SilverTheme();
            this.windows7Theme1 = new Telerik.WinControls.Themes.Windows7Theme();
            this.office2007BlackTheme1 = new Telerik.WinControls.Themes.Office2007BlackTheme();
            this.office2010SilverTheme1 = new Telerik.WinControls.Themes.Office2010SilverTheme();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBoxSource)).BeginInit();
            this.radGroupBoxSource.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonBrowseFile2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radTextBoxFile2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabelFile2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonBrowseFile1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radTextBoxFile1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabelFile1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBoxTarget)).BeginInit();
            this.radGroupBoxTarget.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radTextBoxOutputFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonBrowseOutput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabelOutputFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonDone)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonMerge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radPanel1)).BeginInit();
            this.SuspendLayout();
            // 
            // radGroupBoxSource
            // 
            this.radGroupBoxSource.Controls.Add(this.radButtonBrowseFile2);
            this.radGroupBoxSource.Controls.Add(this.radTextBoxFile2);
            this.radGroupBoxSource.Controls.Add(this.radLabelFile2);
            this.radGroupBoxSource.Controls.Add(this.radButtonBrowseFile1);
            this.radGroupBoxSource.Controls.Add(this.radTextBoxFile1);
            this.radGroupBoxSource.Controls.Add(this.radLabelFile1);
            this.radGroupBoxSource.HeaderText = "Source";
            this.radGroupBoxSource.Location = new System.Drawing.Point(21, 20);
            this.radGroupBoxSource.Name = "radGroupBoxSource";
            this.radGroupBoxSource.Size = new System.Drawing.Size(435, 118);
            this.radGroupBoxSource.TabIndex = 0;
            this.radGroupBoxSource.Text = "Source";
            // 
            // radButtonBrowseFile2
            // 
            this.radButtonBrowseFile2.Location = new System.Drawing.Point(297, 71);
            this.radButtonBrowseFile2.Name = "radButtonBrowseFile2";
            this.radButtonBrowseFile2.Size = new System.Drawing.Size(110, 24);
            this.radButtonBrowseFile2.TabIndex = 5;
            this.radButtonBrowseFile2.Text = "Browse...";
            this.radButtonBrowseFile2.Click += new System.EventHandler(this.radButtonBrowseFile2_Click);
            // 
            // radTextBoxFile2
            // 
            this.radTextBoxFile2.Location = new System.Drawing.Point(9, 71);
            this.radTextBoxFile2.Name = "radTextBoxFile2";
            this.radTextBoxFile2.Size = new System.Drawing.Size(282, 20);
            this.radTextBoxFile2.TabIndex = 4;
            this.radTextBoxFile2.Text = "{Results file name or path}";
            // 
            // radLabelFile2
            // 
            this.radLabelFile2.Location = new System.Drawing.Point(9, 45);
            this.radLabelFile2.Name = "radLabelFile2";
            this.radLabelFile2.Size = new System.Drawing.Size(45, 18);
            this.radLabelFile2.TabIndex = 2;
            this.radLabelFile2.Text = "File # &2";
            // 
            // radButtonBrowseFile1
            // 
            this.radButtonBrowseFile1.Location = new System.Drawing.Point(297, 16);
            this.radButtonBrowseFile1.Name = "radButtonBrowseFile1";
            this.radButtonBrowseFile1.Size = new System.Drawing.Size(110, 24);
            this.radButtonBrowseFile1.TabIndex = 1;
            this.radButtonBrowseFile1.Text = "Browse...";
            this.radButtonBrowseFile1.Click += new System.EventHandler(this.radButtonBrowseFile1_Click);
            // 
            // radTextBoxFile1
            // 
            this.radTextBoxFile1.Location = new System.Drawing.Point(9, 16);
            this.radTextBoxFile1.Name = "radTextBoxFile1";
            this.radTextBoxFile1.Size = new System.Drawing.Size(282, 20);
            this.radTextBoxFile1.TabIndex = 0;
            this.radTextBoxFile1.Text = "{Results file name or path}";
            // 
            // radLabelFile1
            // 
            this.radLabelFile1.Location = new System.Drawing.Point(9, 105);
            this.radLabelFile1.Name = "radLabelFile1";
            this.radLabelFile1.Size = new System.Drawing.Size(45, 18);
            this.radLabelFile1.TabIndex = 3;
            this.radLabelFile1.Text = "File # &1";
            // 
            // radGroupBoxTarget
            // 
            this.radGroupBoxTarget.Controls.Add(this.radTextBoxOutputFile);
            this.radGroupBoxTarget.Controls.Add(this.radButtonBrowseOutput);
            this.radGroupBoxTarget.Controls.Add(this.radLabelOutputFile);
            this.radGroupBoxTarget.HeaderText = "Target";
            this.radGroupBoxTarget.Location = new System.Drawing.Point(21, 150);
            this.radGroupBoxTarget.Name = "radGroupBoxTarget";
            this.radGroupBoxTarget.Size = new System.Drawing.Size(435, 87);
            this.radGroupBoxTarget.TabIndex = 1;
            this.radGroupBoxTarget.Text = "Target";
            // 
            // radTextBoxOutputFile
            // 
            this.radTextBoxOutputFile.Location = new System.Drawing.Point(8, 16);
            this.radTextBoxOutputFile.Name = "radTextBoxOutputFile";
            this.radTextBoxOutputFile.Size = new System.Drawing.Size(282, 20);
            this.radTextBoxOutputFile.TabIndex = 0;
            this.radTextBoxOutputFile.Text = "{Message}";
            // 
            // radButtonBrowseOutput
            // 
            this.radButtonBrowseOutput.Location = new System.Drawing.Point(297, 14);
            this.radButtonBrowseOutput.Name = "radButtonBrowseOutput";
            this.radButtonBrowseOutput.Size = new System.Drawing.Size(110, 24);
            this.radButtonBrowseOutput.TabIndex = 1;
            this.radButtonBrowseOutput.Text = "Browse...";
            this.radButtonBrowseOutput.Click += new System.EventHandler(this.radButtonBrowseOutput_Click);
            // 
            // radLabelOutputFile
            // 
            this.radLabelOutputFile.Location = new System.Drawing.Point(8, 44);
            this.radLabelOutputFile.Name = "radLabelOutputFile";
            this.radLabelOutputFile.Size = new System.Drawing.Size(56, 18);
            this.radLabelOutputFile.TabIndex = 2;
            this.radLabelOutputFile.Text = "&Output file";
            // 
            // radButtonDone
            // 
            this.radButtonDone.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.radButtonDone.Location = new System.Drawing.Point(375, 260);
            this.radButtonDone.Name = "radButtonDone";
            this.radButtonDone.Size = new System.Drawing.Size(81, 24);
            this.radButtonDone.TabIndex = 3;
            this.radButtonDone.Text = "Done";
            this.radButtonDone.Click += new System.EventHandler(this.radButtonDone_Click);
            // 
            // radButtonMerge
            // 
            this.radButtonMerge.Location = new System.Drawing.Point(277, 260);
            this.radButtonMerge.Name = "radButtonMerge";
            this.radButtonMerge.Size = new System.Drawing.Size(81, 24);
            this.radButtonMerge.TabIndex = 2;
            this.radButtonMerge.Text = "Merge";
            this.radButtonMerge.Click += new System.EventHandler(this.radButtonMerge_Click);
            // 
            // radPanel1
            // 
            this.radPanel1.Location = new System.Drawing.Point(0, 249);
            this.radPanel1.Name = "radPanel1";
            this.radPanel1.Size = new System.Drawing.Size(477, 2);
            this.radPanel1.TabIndex = 4;
            // 
            // ResultsMergerForm
            // 
            this.ClientSize = new System.Drawing.Size(477, 300);
            this.Controls.Add(this.radPanel1);
            this.Controls.Add(this.radButtonMerge);
            this.Controls.Add(this.radButtonDone);
            this.Controls.Add(this.radGroupBoxTarget);
            this.Controls.Add(this.radGroupBoxSource);
            this.Name = "ResultsMergerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Merge results";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBoxSource)).EndInit();
            this.radGroupBoxSource.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radButtonBrowseFile2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radTextBoxFile2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabelFile2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonBrowseFile1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radTextBoxFile1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabelFile1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBoxTarget)).EndInit();
            this.radGroupBoxTarget.ResumeLayout(false);
            this.radGroupBoxTarget.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radTextBoxOutputFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonBrowseOutput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabelOutputFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonDone)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonMerge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radPanel1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Telerik.WinControls.UI.RadGroupBox radGroupBoxSource;
        private Telerik.WinControls.UI.RadGroupBox radGroupBoxTarget;
        private Telerik.WinControls.UI.RadButton radButtonBrowseFile1;
        private Telerik.WinControls.UI.RadTextBox radTextBoxFile2;
        private Telerik.WinControls.UI.RadTextBox radTextBoxFile1;
        private Telerik.WinControls.UI.RadLabel radLabelFile2;
        private Telerik.WinControls.UI.RadLabel radLabelFile1;
        private Telerik.WinControls.UI.RadButton radButtonBrowseFile2;
        private Telerik.WinControls.UI.RadTextBox radTextBoxOutputFile;
        private Telerik.WinControls.UI.RadLabel radLabelOutputFile;
        private Telerik.WinControls.UI.RadButton radButtonBrowseOutput;
        private Telerik.WinControls.UI.RadButton radButtonMerge;
        private Telerik.WinControls.UI.RadButton radButtonDone;
        private Telerik.WinControls.RadThemeManager radThemeManager1;
        private Telerik.WinControls.UI.RadPanel radPanel1;
        private Telerik.WinControls.Themes.Office2007SilverTheme office2007SilverTheme1;
        private Telerik.WinControls.Themes.Windows7Theme windows7Theme1;
        private Telerik.WinControls.Themes.Office2007BlackTheme office2007BlackTheme1;
        private Telerik.WinControls.Themes.Office2010SilverTheme office2010SilverTheme1;
    }
}

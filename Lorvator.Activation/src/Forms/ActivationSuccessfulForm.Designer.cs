namespace Lorvator.Activation.Forms
{
    partial class ActivationSuccessfulForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Telerik.WinControls.UI.RadPanel radPanelInfo;
        private Telerik.WinControls.UI.RadLabel radLabelActvationSuccessful;
        
        private Telerik.WinControls.UI.RadPanel radPanelData;
        private Telerik.WinControls.UI.RadLabel radLabelActivationSuccessfulHeader;
        private Telerik.WinControls.UI.RadButton radButtonOk;
        private Telerik.WinControls.UI.RadLabel radLabelRestart;
        private Telerik.WinControls.UI.RadLabel radLabelCongratulations;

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
            this.radPanelInfo = new Telerik.WinControls.UI.RadPanel();
            this.radLabelActvationSuccessful = new Telerik.WinControls.UI.RadLabel();
            this.radPanelData = new Telerik.WinControls.UI.RadPanel();
            this.radLabelActivationSuccessfulHeader = new Telerik.WinControls.UI.RadLabel();
            this.radLabelCongratulations = new Telerik.WinControls.UI.RadLabel();
            this.radLabelRestart = new Telerik.WinControls.UI.RadLabel();
            this.radButtonOk = new Telerik.WinControls.UI.RadButton();
            this.radPanelInfo.SuspendLayout();
            this.radPanelData.SuspendLayout();
            this.SuspendLayout();
            // 
            // radPanelInfo
            // 
            this.radPanelInfo.Controls.Add(this.radLabelActvationSuccessful);
            this.radPanelInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.radPanelInfo.Name = "radPanelInfo";
            this.radPanelInfo.Size = new System.Drawing.Size(400, 50);
            // 
            // radLabelActvationSuccessful
            // 
            this.radLabelActvationSuccessful.AutoSize = true;
            this.radLabelActvationSuccessful.Location = new System.Drawing.Point(12, 16);
            this.radLabelActvationSuccessful.Name = "radLabelActvationSuccessful";
            // 
            // radPanelData
            // 
            this.radPanelData.Controls.Add(this.radLabelActivationSuccessfulHeader);
            this.radPanelData.Controls.Add(this.radLabelCongratulations);
            this.radPanelData.Controls.Add(this.radLabelRestart);
            this.radPanelData.Controls.Add(this.radButtonOk);
            this.radPanelData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radPanelData.Name = "radPanelData";
            // 
            // radLabelActivationSuccessfulHeader
            // 
            this.radLabelActivationSuccessfulHeader.AutoSize = true;
            this.radLabelActivationSuccessfulHeader.Location = new System.Drawing.Point(12, 12);
            this.radLabelActivationSuccessfulHeader.Name = "radLabelActivationSuccessfulHeader";
            // 
            // radLabelCongratulations
            // 
            this.radLabelCongratulations.Location = new System.Drawing.Point(12, 38);
            this.radLabelCongratulations.Name = "radLabelCongratulations";
            this.radLabelCongratulations.Size = new System.Drawing.Size(376, 40);
            // 
            // radLabelRestart
            // 
            this.radLabelRestart.Location = new System.Drawing.Point(12, 82);
            this.radLabelRestart.Name = "radLabelRestart";
            this.radLabelRestart.Size = new System.Drawing.Size(376, 40);
            // 
            // radButtonOk
            // 
            this.radButtonOk.Location = new System.Drawing.Point(288, 130);
            this.radButtonOk.Name = "radButtonOk";
            this.radButtonOk.Size = new System.Drawing.Size(100, 26);
            this.radButtonOk.TabIndex = 0;
            this.radButtonOk.Click += new System.EventHandler(this.radButtonOk_Click);
            // 
            // ActivationSuccessfulForm
            // 
            this.AcceptButton = this.radButtonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 220);
            this.Controls.Add(this.radPanelData);
            this.Controls.Add(this.radPanelInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ActivationSuccessfulForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.radPanelInfo.ResumeLayout(false);
            this.radPanelInfo.PerformLayout();
            this.radPanelData.ResumeLayout(false);
            this.radPanelData.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

namespace Lorvator.Activation.Forms
{
	partial class ActivationForm
	{
		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.radPanelInfo = new Telerik.WinControls.UI.RadPanel();
			this.radLabelProductKey = new Telerik.WinControls.UI.RadLabel();
			this.radPanelData = new Telerik.WinControls.UI.RadPanel();
			this.radLabelEnterProductKey = new Telerik.WinControls.UI.RadLabel();
			this.radTextBoxProductKey1 = new Telerik.WinControls.UI.RadTextBox();
			this.radTextBoxProductKey2 = new Telerik.WinControls.UI.RadTextBox();
			this.radTextBoxProductKey3 = new Telerik.WinControls.UI.RadTextBox();
			this.radTextBoxProductKey4 = new Telerik.WinControls.UI.RadTextBox();
			this.radLabelErrorMessage = new Telerik.WinControls.UI.RadLabel();
			this.radButtonOk = new Telerik.WinControls.UI.RadButton();
			this.radButtonClearAll = new Telerik.WinControls.UI.RadButton();
			this.radButtonTrialMode = new Telerik.WinControls.UI.RadButton();
			this.radPanelInfo.SuspendLayout();
			this.radPanelData.SuspendLayout();
			this.SuspendLayout();
			// 
			// radPanelInfo
			// 
			this.radPanelInfo.Controls.Add(this.radLabelProductKey);
			this.radPanelInfo.Dock = System.Windows.Forms.DockStyle.Top;
			this.radPanelInfo.Name = "radPanelInfo";
			this.radPanelInfo.Size = new System.Drawing.Size(440, 50);
			// 
			// radLabelProductKey
			// 
			this.radLabelProductKey.AutoSize = true;
			this.radLabelProductKey.Location = new System.Drawing.Point(12, 16);
			this.radLabelProductKey.Name = "radLabelProductKey";
			// 
			// radPanelData
			// 
			this.radPanelData.Controls.Add(this.radLabelEnterProductKey);
			this.radPanelData.Controls.Add(this.radTextBoxProductKey1);
			this.radPanelData.Controls.Add(this.radTextBoxProductKey2);
			this.radPanelData.Controls.Add(this.radTextBoxProductKey3);
			this.radPanelData.Controls.Add(this.radTextBoxProductKey4);
			this.radPanelData.Controls.Add(this.radLabelErrorMessage);
			this.radPanelData.Controls.Add(this.radButtonOk);
			this.radPanelData.Controls.Add(this.radButtonClearAll);
			this.radPanelData.Controls.Add(this.radButtonTrialMode);
			this.radPanelData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.radPanelData.Name = "radPanelData";
			// 
			// radLabelEnterProductKey
			// 
			this.radLabelEnterProductKey.AutoSize = true;
			this.radLabelEnterProductKey.Location = new System.Drawing.Point(12, 12);
			this.radLabelEnterProductKey.Name = "radLabelEnterProductKey";
			this.radLabelEnterProductKey.TabIndex = 0;
			// 
			// radTextBoxProductKey1
			// 
			this.radTextBoxProductKey1.Location = new System.Drawing.Point(12, 40);
			this.radTextBoxProductKey1.MaxLength = 4;
			this.radTextBoxProductKey1.Name = "radTextBoxProductKey1";
			this.radTextBoxProductKey1.Size = new System.Drawing.Size(90, 20);
			this.radTextBoxProductKey1.TabIndex = 1;
			this.radTextBoxProductKey1.TextChanging += new Telerik.WinControls.TextChangingEventHandler(this.radTextBoxProductKey_TextChanging);
			this.radTextBoxProductKey1.TextChanged += new System.EventHandler(this.radTextBoxProductKey_TextChanged);
			// 
			// radTextBoxProductKey2
			// 
			this.radTextBoxProductKey2.Location = new System.Drawing.Point(118, 40);
			this.radTextBoxProductKey2.MaxLength = 4;
			this.radTextBoxProductKey2.Name = "radTextBoxProductKey2";
			this.radTextBoxProductKey2.Size = new System.Drawing.Size(90, 20);
			this.radTextBoxProductKey2.TabIndex = 2;
			this.radTextBoxProductKey2.TextChanging += new Telerik.WinControls.TextChangingEventHandler(this.radTextBoxProductKey_TextChanging);
			this.radTextBoxProductKey2.TextChanged += new System.EventHandler(this.radTextBoxProductKey_TextChanged);
			// 
			// radTextBoxProductKey3
			// 
			this.radTextBoxProductKey3.Location = new System.Drawing.Point(224, 40);
			this.radTextBoxProductKey3.MaxLength = 4;
			this.radTextBoxProductKey3.Name = "radTextBoxProductKey3";
			this.radTextBoxProductKey3.Size = new System.Drawing.Size(90, 20);
			this.radTextBoxProductKey3.TabIndex = 3;
			this.radTextBoxProductKey3.TextChanging += new Telerik.WinControls.TextChangingEventHandler(this.radTextBoxProductKey_TextChanging);
			this.radTextBoxProductKey3.TextChanged += new System.EventHandler(this.radTextBoxProductKey_TextChanged);
			// 
			// radTextBoxProductKey4
			// 
			this.radTextBoxProductKey4.Location = new System.Drawing.Point(330, 40);
			this.radTextBoxProductKey4.MaxLength = 4;
			this.radTextBoxProductKey4.Name = "radTextBoxProductKey4";
			this.radTextBoxProductKey4.Size = new System.Drawing.Size(90, 20);
			this.radTextBoxProductKey4.TabIndex = 4;
			this.radTextBoxProductKey4.TextChanging += new Telerik.WinControls.TextChangingEventHandler(this.radTextBoxProductKey_TextChanging);
			this.radTextBoxProductKey4.TextChanged += new System.EventHandler(this.radTextBoxProductKey_TextChanged);
			// 
			// radLabelErrorMessage
			// 
			this.radLabelErrorMessage.ForeColor = System.Drawing.Color.Red;
			this.radLabelErrorMessage.Location = new System.Drawing.Point(12, 70);
			this.radLabelErrorMessage.Name = "radLabelErrorMessage";
			this.radLabelErrorMessage.Size = new System.Drawing.Size(408, 44);
			this.radLabelErrorMessage.Visible = false;
			// 
			// radButtonOk
			// 
			this.radButtonOk.Enabled = false;
			this.radButtonOk.Location = new System.Drawing.Point(320, 124);
			this.radButtonOk.Name = "radButtonOk";
			this.radButtonOk.Size = new System.Drawing.Size(100, 26);
			this.radButtonOk.TabIndex = 5;
			this.radButtonOk.Click += new System.EventHandler(this.radButtonOk_Click);
			// 
			// radButtonClearAll
			// 
			this.radButtonClearAll.Location = new System.Drawing.Point(12, 124);
			this.radButtonClearAll.Name = "radButtonClearAll";
			this.radButtonClearAll.Size = new System.Drawing.Size(100, 26);
			this.radButtonClearAll.TabIndex = 6;
			this.radButtonClearAll.Click += new System.EventHandler(this.radButtonClearAll_Click);
			// 
			// radButtonTrialMode
			// 
			this.radButtonTrialMode.Location = new System.Drawing.Point(118, 124);
			this.radButtonTrialMode.Name = "radButtonTrialMode";
			this.radButtonTrialMode.Size = new System.Drawing.Size(140, 26);
			this.radButtonTrialMode.TabIndex = 7;
			this.radButtonTrialMode.Click += new System.EventHandler(this.radButtonTrialMode_Click);
			// 
			// ActivationForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(440, 216);
			this.Controls.Add(this.radPanelData);
			this.Controls.Add(this.radPanelInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ActivationForm";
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

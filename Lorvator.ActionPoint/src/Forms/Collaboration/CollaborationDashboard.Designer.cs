namespace Lorvator.ActionPoint.Forms.Collaboration
{
	partial class CollaborationDashboard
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
			this.radPageViewCollaboration = new Telerik.WinControls.UI.RadPageView();
			this.radPageViewPageCollaboration = new Telerik.WinControls.UI.RadPageViewPage();
			this.radGridViewCollaborators = new Telerik.WinControls.UI.RadGridView();
			this.radPanel1 = new Telerik.WinControls.UI.RadPanel();
			this.radButtonToggleAllCollaboration = new Telerik.WinControls.UI.RadButton();
			this.radPageViewPageHelp = new Telerik.WinControls.UI.RadPageViewPage();
			this.radGridViewHelp = new Telerik.WinControls.UI.RadGridView();
			this.radPanel2 = new Telerik.WinControls.UI.RadPanel();
			this.radButtonClearAllHelp = new Telerik.WinControls.UI.RadButton();
			((System.ComponentModel.ISupportInitialize)(this.radPageViewCollaboration)).BeginInit();
			this.radPageViewCollaboration.SuspendLayout();
			this.radPageViewPageCollaboration.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.radGridViewCollaborators)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.radGridViewCollaborators.MasterTemplate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.radPanel1)).BeginInit();
			this.radPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.radButtonToggleAllCollaboration)).BeginInit();
			this.radPageViewPageHelp.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.radGridViewHelp)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.radGridViewHelp.MasterTemplate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.radPanel2)).BeginInit();
			this.radPanel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.radButtonClearAllHelp)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// radPageViewCollaboration
			// 
			this.radPageViewCollaboration.Controls.Add(this.radPageViewPageCollaboration);
			this.radPageViewCollaboration.Controls.Add(this.radPageViewPageHelp);
			this.radPageViewCollaboration.Dock = System.Windows.Forms.DockStyle.Fill;
			this.radPageViewCollaboration.Location = new System.Drawing.Point(0, 0);
			this.radPageViewCollaboration.Name = "radPageViewCollaboration";
			this.radPageViewCollaboration.SelectedPage = this.radPageViewPageCollaboration;
			this.radPageViewCollaboration.Size = new System.Drawing.Size(1115, 680);
			this.radPageViewCollaboration.TabIndex = 1;
			this.radPageViewCollaboration.Text = "radPageView1";
			((Telerik.WinControls.UI.RadPageViewStripElement)(this.radPageViewCollaboration.GetChildAt(0))).StripButtons = Telerik.WinControls.UI.StripViewButtons.Scroll;
			// 
			// radPageViewPageCollaboration
			// 
			this.radPageViewPageCollaboration.Controls.Add(this.radGridViewCollaborators);
			this.radPageViewPageCollaboration.Controls.Add(this.radPanel1);
			this.radPageViewPageCollaboration.Location = new System.Drawing.Point(10, 41);
			this.radPageViewPageCollaboration.Name = "radPageViewPageCollaboration";
			this.radPageViewPageCollaboration.Size = new System.Drawing.Size(1094, 628);
			this.radPageViewPageCollaboration.Text = "Collaboration";
			// 
			// radGridViewCollaborators
			// 
			this.radGridViewCollaborators.Dock = System.Windows.Forms.DockStyle.Fill;
			this.radGridViewCollaborators.Location = new System.Drawing.Point(0, 29);
			this.radGridViewCollaborators.Name = "radGridViewCollaborators";
			this.radGridViewCollaborators.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
			this.radGridViewCollaborators.RootElement.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
			this.radGridViewCollaborators.Size = new System.Drawing.Size(1094, 599);
			this.radGridViewCollaborators.TabIndex = 3;
			this.radGridViewCollaborators.Text = "radGridViewCollaborators";
			// 
			// radPanel1
			// 
			this.radPanel1.Controls.Add(this.radButtonToggleAllCollaboration);
			this.radPanel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.radPanel1.Location = new System.Drawing.Point(0, 0);
			this.radPanel1.Name = "radPanel1";
			this.radPanel1.Size = new System.Drawing.Size(1094, 29);
			this.radPanel1.TabIndex = 1;
			// 
			// radButtonToggleAllCollaboration
			// 
			this.radButtonToggleAllCollaboration.AutoSize = true;
			this.radButtonToggleAllCollaboration.Location = new System.Drawing.Point(3, 3);
			this.radButtonToggleAllCollaboration.Name = "radButtonToggleAllCollaboration";
			this.radButtonToggleAllCollaboration.Size = new System.Drawing.Size(64, 22);
			this.radButtonToggleAllCollaboration.TabIndex = 1;
			this.radButtonToggleAllCollaboration.Text = "Select All";
			this.radButtonToggleAllCollaboration.Click += new System.EventHandler(this.radButtonToggleAllCollaboration_Click);
			// 
			// radPageViewPageHelp
			// 
			this.radPageViewPageHelp.Controls.Add(this.radGridViewHelp);
			this.radPageViewPageHelp.Controls.Add(this.radPanel2);
			this.radPageViewPageHelp.Location = new System.Drawing.Point(10, 37);
			this.radPageViewPageHelp.Name = "radPageViewPageHelp";
			this.radPageViewPageHelp.Size = new System.Drawing.Size(817, 500);
			this.radPageViewPageHelp.Text = "Help";
			// 
			// radGridViewHelp
			// 
			this.radGridViewHelp.Dock = System.Windows.Forms.DockStyle.Fill;
			this.radGridViewHelp.Location = new System.Drawing.Point(0, 29);
			this.radGridViewHelp.Name = "radGridViewHelp";
			this.radGridViewHelp.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
			this.radGridViewHelp.RootElement.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
			this.radGridViewHelp.Size = new System.Drawing.Size(817, 471);
			this.radGridViewHelp.TabIndex = 2;
			this.radGridViewHelp.Text = "radGridViewHelp";
			// 
			// radPanel2
			// 
			this.radPanel2.Controls.Add(this.radButtonClearAllHelp);
			this.radPanel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.radPanel2.Location = new System.Drawing.Point(0, 0);
			this.radPanel2.Name = "radPanel2";
			this.radPanel2.Size = new System.Drawing.Size(817, 29);
			this.radPanel2.TabIndex = 3;
			// 
			// radButtonClearAllHelp
			// 
			this.radButtonClearAllHelp.AutoSize = true;
			this.radButtonClearAllHelp.Location = new System.Drawing.Point(3, 3);
			this.radButtonClearAllHelp.Name = "radButtonClearAllHelp";
			this.radButtonClearAllHelp.Size = new System.Drawing.Size(47, 18);
			this.radButtonClearAllHelp.TabIndex = 1;
			this.radButtonClearAllHelp.Text = "Clear All";
			this.radButtonClearAllHelp.Click += new System.EventHandler(this.radButtonClearAllHelp_Click);
			// 
			// CollaborationDashboard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1115, 680);
			this.Controls.Add(this.radPageViewCollaboration);
			this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.Name = "CollaborationDashboard";
			this.RootElement.ApplyShapeToControl = true;
			this.Text = "CollaborationDashboard";
			this.TopMost = true;
			((System.ComponentModel.ISupportInitialize)(this.radPageViewCollaboration)).EndInit();
			this.radPageViewCollaboration.ResumeLayout(false);
			this.radPageViewPageCollaboration.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.radGridViewCollaborators.MasterTemplate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.radGridViewCollaborators)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.radPanel1)).EndInit();
			this.radPanel1.ResumeLayout(false);
			this.radPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.radButtonToggleAllCollaboration)).EndInit();
			this.radPageViewPageHelp.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.radGridViewHelp.MasterTemplate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.radGridViewHelp)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.radPanel2)).EndInit();
			this.radPanel2.ResumeLayout(false);
			this.radPanel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.radButtonClearAllHelp)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private Telerik.WinControls.UI.RadPageView radPageViewCollaboration;
		private Telerik.WinControls.UI.RadPageViewPage radPageViewPageCollaboration;
		private Telerik.WinControls.UI.RadPageViewPage radPageViewPageHelp;
		private Telerik.WinControls.UI.RadPanel radPanel1;
		private Telerik.WinControls.UI.RadButton radButtonToggleAllCollaboration;
		private Telerik.WinControls.UI.RadPanel radPanel2;
		private Telerik.WinControls.UI.RadButton radButtonClearAllHelp;
		private Telerik.WinControls.UI.RadGridView radGridViewHelp;
		private Telerik.WinControls.UI.RadGridView radGridViewCollaborators;
	}
}

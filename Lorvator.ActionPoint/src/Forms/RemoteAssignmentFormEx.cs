/*
 * Hands out numbers to handheld remotes as they log in to a detected host. On load the form
 * localizes its labels, takes the first detected host, may refresh that host's status with a
 * channel scan, and shows the host's session ID with the host stored in that text box's Tag.
 * Turning the assign toggle on reads the start number and session ID, opens the host, clears its
 * buffers, configures a dynamic session and subscribes the login handler. The handler shares
 * remoteCounter and remotes with the toggle. Toggling off, Done and Dispose all end the session
 * through CloseHost.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Lorvator.Remotes;
using Lorvator.Shared;
using Lorvator.Data;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.Localization;
using Lorvator.Languages;
using Telerik.WinControls.Data;

namespace Lorvator.ActionPoint.Forms
{
	/// <summary>
	/// Implements ILocalizable through Localize, which Load calls before it touches the host.
	/// </summary>
	public class RemoteAssignmentFormEx : RadForm, ILocalizable
	{
        private RadButton radButtonDone;
        private Telerik.WinControls.UI.RadGroupBox radGroupBox1;
        private RadLabel radLabelDescription;
        private RadTextBox radTextBoxRemote;
        private RadLabel radLabelRemote;
        private RadLabel radLabelSessionID;
        private Telerik.WinControls.UI.RadToggleButton radToggleButtonAssign;

        /// <summary>
        /// Next number to hand out. The toggle overwrites it from the Remote box before the handler
        /// is subscribed, so the initial 1 only matches that box's default text.
        /// </summary>
        private short remoteCounter = 1;
        /// <summary>
        /// Parsed from the session box on toggle-on and passed to ConfigureSession.
        /// </summary>
        private int sessionID = 0;
        /// <summary>
        /// Maps each remote serial to the number it was given; stays null until assigning is first
        /// turned on.
        /// </summary>
        private Dictionary<int, short> remotes = null;
        /// <summary>
        /// Holds the open host from toggle-on until CloseHost. The login handler answers through
        /// the event's sender instead.
        /// </summary>
        IRemoteBase host = null; 
        private RadThemeManager radThemeManager1;
        private RadTextBox radTextBoxSessionID;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Constructors
		public RemoteAssignmentFormEx()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion Constructors

        #region ILocalizable Members

        /// <summary>
        /// The description label is not set here, so it keeps its designer text in every language.
        /// </summary>
        public void Localize()
        {
            radButtonDone.Text = ReadCsv.SharedLocalizer[Strings.Action.Done];
            radToggleButtonAssign.Text = ReadCsv.SharedLocalizer[Strings.Action.Assign]; 
            radGroupBox1.Text = ReadCsv.SharedLocalizer[Strings.Label.RemoteAssignment];
            // The window title mirrors the group box caption.
            this.Text = radGroupBox1.Text;
            radLabelSessionID.Text = ReadCsv.SharedLocalizer[Strings.Label.SessionID]; 
            radLabelRemote.Text = ReadCsv.SharedLocalizer[Strings.Label.Remote]; 
        }

        #endregion

        #region Events
        #region RemoteAssignmentFormEx_Load
        /// <summary>
        /// When no host is detected, the session box stays empty and its Tag stays null, so a later
        /// toggle-on shows the message box instead of opening anything.
        /// </summary>
        private void RemoteAssignmentFormEx_Load(object sender, EventArgs e)
        {
            Localize();
            List<IRemoteBase> hosts = ActionPoint.DetectHosts(false);
            if (hosts != null && hosts.Count > 0)
            {
                // Only the first detected host is used.
                IRemoteBase h = hosts[0];
                // The open, scan, status and close refresh runs only when a status is present and
                // OtherHost is nonzero. Otherwise the session ID is read as it stands.
                if (h.Status != null && h.Status.OtherHost != 0)
                {
                    h.Open();
                    // The sleeps block the UI thread, about 1.4 s in all; DoEvents lets queued
                    // messages run in between.
                    Thread.Sleep(500);
                    // Turns the channel number into a one-bit flag; channel 3 gives 8.
                    int i = 1 << h.Status.Channel;
                    h.ForceChannelScan((HostChannel)i);
                    Application.DoEvents();
                    Thread.Sleep(500);
                    h.GetStatus();
                    Thread.Sleep(400);
                    h.Close();
                }

                // This text is what the toggle parses back as the session ID, so a user edit here
                // changes the session that gets configured.
                radTextBoxSessionID.Text = h.SessionID.ToString();
                // The assign toggle reads the host back from this Tag.
                radTextBoxSessionID.Tag = h;
            }
        }
        #endregion RemoteAssignmentFormEx_Load
        #region radButtonDone_Click
        /// <summary>
        /// CloseHost runs before Close, so the session ends even if Done is pressed while the
        /// toggle is still on. The button also carries DialogResult.OK.
        /// </summary>
        private void radButtonDone_Click(object sender, EventArgs e)
        {
            CloseHost();
            this.Close();
        }
        #endregion
        #region radToggleButtonAssign_ToggleStateChanged
        /// <summary>
        /// Fires on both transitions, so turning on and turning off are both handled here.
        /// </summary>
        private void radToggleButtonAssign_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            if (radToggleButtonAssign.ToggleState == ToggleState.On)
            {
                // TryParse yields 0 on failure, so non-numeric text starts numbering, or sets the
                // session, at 0.
                short.TryParse(radTextBoxRemote.Text, out remoteCounter);
                int.TryParse(radTextBoxSessionID.Text, out sessionID);
                radToggleButtonAssign.Text = ReadCsv.SharedLocalizer[Strings.Action.Assigning];
                // A fresh map on each start means numbering restarts and numbers from a previous
                // run are not reused.
                remotes = new Dictionary<int, short>();
                // Null when no host was found at load.
                host = radTextBoxSessionID.Tag as IRemoteBase;
                if (host == null)
                {
                    // The toggle stays On and keeps its Assigning text here. Turning it off then
                    // calls CloseHost, which returns at once because host is null.
                    MessageBox.Show(ReadCsv.SharedLocalizer.GetStringID(181), ReadCsv.SharedLocalizer.GetStringID(278));
                }
                else
                {
                    // Order of steps: open, clear both buffers, kill logins, wait, idle twice,
                    // clear again, configure the session, then subscribe.
                    host.Open();
                    host.ClearTxBuffer();
                    host.ClearRxBuffer();

                    //Kill all vestigial remote logins...
                    host.KillRemote(-1);
                    // This sleep also runs on the UI thread, holding the form for two seconds
                    // before the session is configured.
                    Thread.Sleep(2000);
                    host.Idle();
                    host.Idle();
                    host.ClearRxBuffer();
                    host.ClearTxBuffer();

                    SessionType sessionType = SessionType.Dynamic;
                    host.ConfigureSession(sessionID, sessionType, 64);
                    // The map and counter are set before subscribing, so the handler never sees
                    // remotes null.
                    host.RemoteEvent += new RemoteEventHandler(host_RemoteEvent);
                }
            }
            else
            {
                radToggleButtonAssign.Text = ReadCsv.SharedLocalizer[Strings.Action.Assign];
                CloseHost();
            }
        }
        #endregion
        #region CloseHost
        /// <summary>
        /// A null host means nothing is open, so calling this again, as Done does after toggling
        /// off, returns at once.
        /// </summary>
        private void CloseHost()
        {
            // The session is ended and the buffers are cleared before unsubscribing and closing.
            if (host != null)
            {
                host.Idle();
                host.Idle();
                //Kill all and end session
                host.KillRemote(-2);
                Thread.Sleep(1000);
                host.Idle();
                host.Idle();
                host.ClearTxBuffer();
                host.ClearRxBuffer();
                
                // A new delegate built from the same target and method compares equal, so this
                // removes the handler added on toggle-on.
                host.RemoteEvent -= new RemoteEventHandler(host_RemoteEvent);
                host.Close();
                // Clearing the field is what marks the host as closed.
                host = null;
            }
        }
        #endregion
        #region host_RemoteEvent
        /// <summary>
        /// Every exception is caught and traced, so a failing login does not propagate back into
        /// the host that raised the event.
        /// </summary>
        private void host_RemoteEvent(object sender, RemoteEventArgs e)
        {
            try
            {
                // Uses the raising host, shadowing the field.
                IRemoteBase host = sender as IRemoteBase;
                // Only login events are answered; other event types are ignored.
                if (e.Type == RemoteEventType.NetworkLogin)
                {
                    // A Value that is not a RemoteLogin makes this cast throw, and the catch below
                    // handles it.
                    RemoteLogin login = (RemoteLogin)e.Value;
                    if (e.Remote == 0)
                    {
                        // Reject unannounced handhelds.
                        host.DenyLogin(e.RemoteSerial, e.Remote, DenyReason.PresentationNotActive);
                        return;
                    }
                    // A handset logging in again keeps its number; only a new serial takes the
                    // counter and advances it.
                    if (!remotes.ContainsKey(e.RemoteSerial))
                    {
                        // Example: with the Remote box at 5, the first new serial gets 5 and the
                        // counter becomes 6. If that serial logs in again it gets 5 again.
                        short assign = remoteCounter;
                        remotes.Add(e.RemoteSerial, assign);
                        host.AcceptLogin(e.RemoteSerial, e.Remote, assign, AnswerStatus.NotAnswered);
                        // remoteCounter is a short; past 32767 it wraps to -32768 in the default
                        // unchecked context.
                        remoteCounter++;
                    }
                    else
                        host.AcceptLogin(e.RemoteSerial, e.Remote, remotes[e.RemoteSerial], AnswerStatus.NotAnswered);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
        }
        #endregion
        #endregion Events
        #region Dispose
        /// <summary>
        /// Closing the form without pressing Done still ends the session here. After Done has run,
        /// host is already null, so this call does nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				CloseHost();
			}
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion Dispose
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemoteAssignmentFormEx));
            this.radButtonDone = new Telerik.WinControls.UI.RadButton();
            this.radGroupBox1 = new Telerik.WinControls.UI.RadGroupBox();
            this.radLabelDescription = new Telerik.WinControls.UI.RadLabel();
            this.radTextBoxRemote = new Telerik.WinControls.UI.RadTextBox();
            this.radLabelRemote = new Telerik.WinControls.UI.RadLabel();
            this.radTextBoxSessionID = new Telerik.WinControls.UI.RadTextBox();
            this.radLabelSessionID = new Telerik.WinControls.UI.RadLabel();
            this.radToggleButtonAssign = new Telerik.WinControls.UI.RadToggleButton();
            this.radThemeManager1 = new Telerik.WinControls.RadThemeManager();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonDone)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).BeginInit();
            this.radGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radLabelDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radTextBoxRemote)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabelRemote)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radTextBoxSessionID)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabelSessionID)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radToggleButtonAssign)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // radButtonDone
            // 
            this.radButtonDone.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.radButtonDone.Location = new System.Drawing.Point(187, 153);
            this.radButtonDone.Name = "radButtonDone";
            this.radButtonDone.Size = new System.Drawing.Size(138, 24);
            this.radButtonDone.TabIndex = 1;
            this.radButtonDone.Text = "Done";
            this.radButtonDone.Click += new System.EventHandler(this.radButtonDone_Click);
            // 
            // radGroupBox1
            // 
            this.radGroupBox1.Controls.Add(this.radLabelDescription);
            this.radGroupBox1.Controls.Add(this.radTextBoxRemote);
            this.radGroupBox1.Controls.Add(this.radLabelRemote);
            this.radGroupBox1.Controls.Add(this.radTextBoxSessionID);
            this.radGroupBox1.Controls.Add(this.radLabelSessionID);
            this.radGroupBox1.FooterImageIndex = -1;
            this.radGroupBox1.FooterImageKey = "";
            this.radGroupBox1.HeaderImageIndex = -1;
            this.radGroupBox1.HeaderImageKey = "";
            this.radGroupBox1.HeaderMargin = new System.Windows.Forms.Padding(0);
            this.radGroupBox1.HeaderText = "Assign Remote Numbers";
            this.radGroupBox1.Location = new System.Drawing.Point(13, 13);
            this.radGroupBox1.Name = "radGroupBox1";
            this.radGroupBox1.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
            this.radGroupBox1.RootElement.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
            this.radGroupBox1.Size = new System.Drawing.Size(312, 133);
            this.radGroupBox1.TabIndex = 2;
            this.radGroupBox1.Text = "Assign Remote Numbers";
            // 
            // radLabelDescription
            // 
            this.radLabelDescription.AutoSize = false;
            this.radLabelDescription.BackColor = System.Drawing.Color.Transparent;
            this.radLabelDescription.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.radLabelDescription.Location = new System.Drawing.Point(14, 74);
            this.radLabelDescription.Name = "radLabelDescription";
            this.radLabelDescription.Size = new System.Drawing.Size(285, 46);
            this.radLabelDescription.TabIndex = 4;
            this.radLabelDescription.Text = "Numbering starts at above Remote Number and then auto-increments for each Remote.";
            // 
            // radTextBoxRemote
            // 
            this.radTextBoxRemote.Location = new System.Drawing.Point(174, 49);
            this.radTextBoxRemote.Name = "radTextBoxRemote";
            this.radTextBoxRemote.Size = new System.Drawing.Size(125, 20);
            this.radTextBoxRemote.TabIndex = 3;
            this.radTextBoxRemote.TabStop = false;
            this.radTextBoxRemote.Text = "1";
            this.radTextBoxRemote.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // radLabelRemote
            // 
            this.radLabelRemote.BackColor = System.Drawing.Color.Transparent;
            this.radLabelRemote.Location = new System.Drawing.Point(14, 50);
            this.radLabelRemote.Name = "radLabelRemote";
            this.radLabelRemote.Size = new System.Drawing.Size(47, 18);
            this.radLabelRemote.TabIndex = 2;
            this.radLabelRemote.Text = "Remote:";
            // 
            // radTextBoxSessionID
            // 
            this.radTextBoxSessionID.Location = new System.Drawing.Point(174, 23);
            this.radTextBoxSessionID.Name = "radTextBoxSessionID";
            this.radTextBoxSessionID.Size = new System.Drawing.Size(125, 20);
            this.radTextBoxSessionID.TabIndex = 1;
            this.radTextBoxSessionID.TabStop = false;
            this.radTextBoxSessionID.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // radLabelSessionID
            // 
            this.radLabelSessionID.BackColor = System.Drawing.Color.Transparent;
            this.radLabelSessionID.Location = new System.Drawing.Point(14, 24);
            this.radLabelSessionID.Name = "radLabelSessionID";
            this.radLabelSessionID.Size = new System.Drawing.Size(60, 18);
            this.radLabelSessionID.TabIndex = 0;
            this.radLabelSessionID.Text = "Session ID:";
            // 
            // radToggleButtonAssign
            // 
            this.radToggleButtonAssign.Location = new System.Drawing.Point(13, 153);
            this.radToggleButtonAssign.Name = "radToggleButtonAssign";
            this.radToggleButtonAssign.Size = new System.Drawing.Size(138, 24);
            this.radToggleButtonAssign.TabIndex = 3;
            this.radToggleButtonAssign.Text = "Assign";
            this.radToggleButtonAssign.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.radToggleButtonAssign_ToggleStateChanged);
            // 
            // RemoteAssignmentFormEx
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(340, 186);
            this.Controls.Add(this.radToggleButtonAssign);
            this.Controls.Add(this.radGroupBox1);
            this.Controls.Add(this.radButtonDone);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RemoteAssignmentFormEx";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "Remote Assignment";
            this.ThemeName = "ControlDefault";
            this.Load += new System.EventHandler(this.RemoteAssignmentFormEx_Load);
            ((System.ComponentModel.ISupportInitialize)(this.radButtonDone)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).EndInit();
            this.radGroupBox1.ResumeLayout(false);
            this.radGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radLabelDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radTextBoxRemote)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabelRemote)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radTextBoxSessionID)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabelSessionID)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radToggleButtonAssign)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion Windows Form Designer generated code
	}
}

using System;
using System.Windows.Forms;

namespace Lorvator.ActionPoint.Forms
{
    /// <summary>
    /// Lists the participants as they log in at the start of a session (SessionSettings.ShowLoginScreen).
    /// The instructor remote closes it: any key asks for a confirmation, the A key approves it.
    /// </summary>
    public class LoginScreen : Form
    {
        private ListView listViewParticipants;
        private Label labelConfirmation;

        public LoginScreen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds the participant who logged in on the remote; callable from the receiver's thread.
        /// </summary>
        public void AddParticipant(int remoteID, string userID, string name)
        {
            this.BeginInvoke(new Action(delegate()
            {
                listViewParticipants.Items.Add(new ListViewItem(new string[] { remoteID.ToString(), userID, name }));
            }));
        }

        /// <summary>
        /// Asks the instructor to approve closing the log-in screen.
        /// </summary>
        public void Confirmation()
        {
            this.BeginInvoke(new Action(delegate() { labelConfirmation.Visible = true; }));
        }

        /// <summary>
        /// Closes the log-in screen once the instructor approved.
        /// </summary>
        public void ConfirmationApprove()
        {
            this.BeginInvoke(new Action(delegate()
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }));
        }

        private void InitializeComponent()
        {
            this.listViewParticipants = new ListView();
            this.labelConfirmation = new Label();
            this.SuspendLayout();
            this.listViewParticipants.Dock = DockStyle.Fill;
            this.listViewParticipants.View = View.Details;
            this.listViewParticipants.Columns.Add("Remote", 80);
            this.listViewParticipants.Columns.Add("User ID", 120);
            this.listViewParticipants.Columns.Add("Name", 200);
            this.labelConfirmation.Dock = DockStyle.Bottom;
            this.labelConfirmation.Text = "Press A on the instructor remote to close the log-in screen.";
            this.labelConfirmation.Visible = false;
            this.ClientSize = new System.Drawing.Size(420, 320);
            this.Controls.Add(this.listViewParticipants);
            this.Controls.Add(this.labelConfirmation);
            this.Text = "Log-in";
            this.ResumeLayout(false);
        }
    }
}

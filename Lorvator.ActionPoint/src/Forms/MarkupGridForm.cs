using System;
using System.Windows.Forms;
using Lorvator.Data;

namespace Lorvator.ActionPoint.Forms
{
    /// <summary>
    /// Grid of a markup session: the participants with their recorded answers, either from a
    /// results file (Results) or from the chosen participant list (Participants) set against a
    /// markup key (MarkupFile).
    /// </summary>
    public class MarkupGridForm : Form
    {
        private ListView listViewParticipants;

        public MarkupGridForm()
        {
            Text = "Markup";
            Size = new System.Drawing.Size(600, 400);
            StartPosition = FormStartPosition.CenterScreen;
            listViewParticipants = new ListView();
            listViewParticipants.Dock = DockStyle.Fill;
            listViewParticipants.View = View.Details;
            listViewParticipants.GridLines = true;
            listViewParticipants.Columns.Add("Name", 200);
            listViewParticipants.Columns.Add("ID", 120);
            listViewParticipants.Columns.Add("Answers", 80);
            Controls.Add(listViewParticipants);
        }

        public ParticipantList Results { get; set; }
        public ParticipantList Participants { get; set; }
        public ParticipantList MarkupFile { get; set; }
        public bool NewFile { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ParticipantList list = NewFile ? Participants : Results;
            if (list == null || list.Participants == null)
                return;
            foreach (Participant p in list.Participants)
            {
                ListViewItem item = new ListViewItem(p.Name);
                item.SubItems.Add(p.ParticipantID);
                item.SubItems.Add(p.Answers == null ? "0" : p.Answers.Count.ToString());
                listViewParticipants.Items.Add(item);
            }
        }
    }
}

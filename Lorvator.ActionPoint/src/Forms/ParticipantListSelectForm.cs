using System;
using System.IO;
using System.Windows.Forms;
using Lorvator.Data;
using Lorvator.Global;

namespace Lorvator.ActionPoint.Forms
{
    /// <summary>
    /// Picks one of the teacher's participant lists (.qpl); on OK, ParticipantList holds it.
    /// </summary>
    public class ParticipantListSelectForm : Form
    {
        private ListBox listBoxLists;
        private Button buttonOK;
        private Button buttonCancel;

        public ParticipantListSelectForm()
        {
            Text = "Select a participant list";
            Size = new System.Drawing.Size(360, 320);
            StartPosition = FormStartPosition.CenterScreen;
            listBoxLists = new ListBox();
            listBoxLists.SetBounds(10, 10, 325, 230);
            listBoxLists.DisplayMember = "ClassName";
            foreach (QPLFile file in QPLFileManager.Instance.GetFiles())
            {
                if (string.IsNullOrEmpty(file.ClassName))
                    file.ClassName = Path.GetFileNameWithoutExtension(file.FilePath);
                listBoxLists.Items.Add(file);
            }
            buttonOK = new Button();
            buttonOK.Text = "OK";
            buttonOK.SetBounds(180, 250, 75, 25);
            buttonOK.Click += new EventHandler(buttonOK_Click);
            buttonCancel = new Button();
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.SetBounds(260, 250, 75, 25);
            Controls.AddRange(new Control[] { listBoxLists, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        public ParticipantList ParticipantList { get; private set; }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            QPLFile file = listBoxLists.SelectedItem as QPLFile;
            if (file == null)
                return;
            ParticipantList = new ParticipantList(file.FilePath);
            DialogResult = DialogResult.OK;
        }
    }
}

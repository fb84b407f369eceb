using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

namespace Interact.Design
{
    /// <summary>
    /// Edits a list of category names (layout or style categories): add, rename, remove. It works
    /// on a copy: Categories gives the edited names once the dialog closes with OK.
    /// </summary>
    public class FormCategories : Form
    {
        private ListBox listCategories;
        private TextBox textName;
        private Button buttonAdd;
        private Button buttonRename;
        private Button buttonRemove;
        private Button buttonOK;
        private Button buttonCancel;

        public FormCategories()
        {
            listCategories = new ListBox();
            listCategories.SetBounds(12, 12, 200, 200);
            listCategories.SelectedIndexChanged += new EventHandler(listCategories_SelectedIndexChanged);
            textName = new TextBox();
            textName.SetBounds(12, 220, 200, 20);
            buttonAdd = NewButton("&Add", 12);
            buttonAdd.Click += new EventHandler(buttonAdd_Click);
            buttonRename = NewButton("Re&name", 41);
            buttonRename.Click += new EventHandler(buttonRename_Click);
            buttonRemove = NewButton("&Remove", 70);
            buttonRemove.Click += new EventHandler(buttonRemove_Click);
            buttonOK = NewButton("OK", 160);
            buttonOK.DialogResult = DialogResult.OK;
            buttonCancel = NewButton("Cancel", 189);
            buttonCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { listCategories, textName, buttonAdd, buttonRename, buttonRemove, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(312, 252);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Categories";
        }

        private Button NewButton(string text, int top)
        {
            Button button = new Button();
            button.SetBounds(225, top, 75, 23);
            button.Text = text;
            return button;
        }

        public StringCollection Categories
        {
            get
            {
                StringCollection categories = new StringCollection();
                foreach (string name in listCategories.Items)
                    categories.Add(name);
                return categories;
            }
            set
            {
                listCategories.Items.Clear();
                foreach (string name in value)
                    listCategories.Items.Add(name);
            }
        }

        private void listCategories_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listCategories.SelectedItem != null)
                textName.Text = (string)listCategories.SelectedItem;
        }

        /// <summary>Empty names and names already listed (any case) are not added.</summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            string name = textName.Text.Trim();
            if (name.Length == 0 || IndexOf(name) != -1)
                return;
            listCategories.SelectedIndex = listCategories.Items.Add(name);
        }

        private void buttonRename_Click(object sender, EventArgs e)
        {
            string name = textName.Text.Trim();
            int index = listCategories.SelectedIndex;
            if (index == -1 || name.Length == 0 || IndexOf(name) != -1)
                return;
            listCategories.Items[index] = name;
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if (listCategories.SelectedIndex != -1)
                listCategories.Items.RemoveAt(listCategories.SelectedIndex);
        }

        private int IndexOf(string name)
        {
            for (int i = 0; i < listCategories.Items.Count; i++)
                if (string.Compare((string)listCategories.Items[i], name, true) == 0)
                    return i;
            return -1;
        }
    }
}

using System;
using System.Windows.Forms;
using Interact.Design.ScreenObjects.Links;

namespace Interact.Design
{
    /// <summary>
    /// Asks for the target of a link: a document of the media library, a web address or a file path,
    /// and the name shown for it. Link holds the answer after OK.
    /// </summary>
    public class CreateLinkForm : Form
    {
        private ComboBox typeBox = new ComboBox();
        private TextBox referenceBox = new TextBox();
        private TextBox nameBox = new TextBox();
        private ExternalDocumentLink link;

        public CreateLinkForm(ExternalDocumentLink link)
        {
            this.link = link == null ? new ExternalDocumentLink() : (ExternalDocumentLink)link.Clone();
            Text = "Link";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new System.Drawing.Size(360, 140);
            typeBox.DropDownStyle = ComboBoxStyle.DropDownList;
            typeBox.Items.AddRange(new object[] { ExternalDocumentLinkType.Document, ExternalDocumentLinkType.URL, ExternalDocumentLinkType.Path });
            typeBox.SelectedItem = this.link.LinkType;
            referenceBox.Text = this.link.Reference;
            nameBox.Text = this.link.FriendlyName;
            typeBox.SetBounds(10, 10, 340, 20);
            referenceBox.SetBounds(10, 40, 340, 20);
            nameBox.SetBounds(10, 70, 340, 20);
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.SetBounds(190, 105, 75, 25);
            cancel.SetBounds(275, 105, 75, 25);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { typeBox, referenceBox, nameBox, ok, cancel });
        }

        public ExternalDocumentLink Link
        {
            get
            {
                link.LinkType = (ExternalDocumentLinkType)typeBox.SelectedItem;
                link.Reference = referenceBox.Text;
                link.FriendlyName = nameBox.Text;
                return link;
            }
        }
    }
}

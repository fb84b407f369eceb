using System;
using System.IO;
using System.Windows.Forms;
using Lorvator.Media;

namespace Interact.Design
{
    /// <summary>
    /// Picture file of an image object and its rotation. The image tool opens only openFileDialog;
    /// FileName stays null until a file was chosen there.
    /// </summary>
    public class SetImageProperties : Form
    {
        public OpenFileDialog openFileDialog = new OpenFileDialog();
        protected TextBox fileBox = new TextBox();
        protected NumericUpDown rotationBox = new NumericUpDown();
        protected FlowLayoutPanel panel = new FlowLayoutPanel();
        private string fileName;
        private string fileLocation;

        public SetImageProperties()
        {
            openFileDialog.Filter = FileFilter;
            openFileDialog.FileOk += delegate
            {
                fileName = Path.GetFileName(openFileDialog.FileName);
                fileLocation = Path.GetDirectoryName(openFileDialog.FileName);
                fileBox.Text = openFileDialog.FileName;
            };
            Text = "Properties";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new System.Drawing.Size(380, 200);
            panel.Dock = DockStyle.Fill;
            panel.FlowDirection = FlowDirection.TopDown;
            fileBox.Width = 300;
            fileBox.ReadOnly = true;
            Button browse = new Button { Text = "..." };
            browse.Click += delegate { openFileDialog.ShowDialog(this); };
            rotationBox.Minimum = -360;
            rotationBox.Maximum = 360;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            AcceptButton = ok;
            CancelButton = cancel;
            panel.Controls.AddRange(new Control[] { fileBox, browse, new Label { Text = "Rotation" }, rotationBox, ok, cancel });
            Controls.Add(panel);
        }

        protected virtual string FileFilter
        {
            get { return "Pictures|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff;*.wmf;*.emf;*.ico"; }
        }

        /// <summary>True for a file this dialog takes (a picture).</summary>
        public static bool Supports(string filename)
        {
            return MediaManager.IsImageExtension(Path.GetExtension(filename));
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; fileBox.Text = Path.Combine(fileLocation ?? "", value ?? ""); }
        }

        public string FileLocation
        {
            get { return fileLocation; }
            set { fileLocation = value; fileBox.Text = Path.Combine(value ?? "", fileName ?? ""); }
        }

        /// <summary>The stored file's own name (the media library's name for it).</summary>
        public string ActualName { get; set; }

        public float Rotation
        {
            get { return (float)rotationBox.Value; }
            set { rotationBox.Value = (decimal)value; }
        }
    }
}

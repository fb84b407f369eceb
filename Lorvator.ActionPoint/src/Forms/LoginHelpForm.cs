using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lorvator.ActionPoint.Forms
{
    /// <summary>
    /// Shows the participants how to log in (an image); the instructor remote toggles it while the
    /// session waits for logins.
    /// </summary>
    public class LoginHelpForm : Form
    {
        private PictureBox pictureBox;

        public LoginHelpForm()
        {
            pictureBox = new PictureBox();
            pictureBox.Dock = DockStyle.Fill;
            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            Controls.Add(pictureBox);
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(640, 480);
            Text = "Login help";
        }

        public Image Image
        {
            get { return pictureBox.Image; }
            set { pictureBox.Image = value; }
        }

        public bool HasImage
        {
            get { return pictureBox.Image != null; }
        }
    }
}

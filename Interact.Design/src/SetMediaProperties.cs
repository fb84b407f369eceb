using System;
using System.IO;
using System.Windows.Forms;
using Lorvator.Media;

namespace Interact.Design
{
    /// <summary>
    /// Media file of a media object and how it plays. The media tool opens only openFileDialog;
    /// FileName stays null until a file was chosen there.
    /// </summary>
    public class SetMediaProperties : SetImageProperties
    {
        private CheckBox visibleBox = new CheckBox { Text = "Visible in presentation", AutoSize = true };
        private CheckBox clickBox = new CheckBox { Text = "Play when clicked", AutoSize = true };
        private CheckBox controllerBox = new CheckBox { Text = "Show controller", AutoSize = true };
        private CheckBox repeatBox = new CheckBox { Text = "Repeat", AutoSize = true };
        private CheckBox closeBox = new CheckBox { Text = "Close when finished", AutoSize = true };
        private CheckBox fullScreenBox = new CheckBox { Text = "Play full screen", AutoSize = true };
        private CheckBox maximizedBox = new CheckBox { Text = "Maximized window", AutoSize = true };
        private CheckBox transparentBox = new CheckBox { Text = "Play transparently", AutoSize = true };
        private CheckBox autoBox = new CheckBox { Text = "Play automatically", AutoSize = true };
        private NumericUpDown delayBox = new NumericUpDown { Maximum = 3600 };

        public SetMediaProperties()
        {
            ClientSize = new System.Drawing.Size(380, 420);
            panel.Controls.Remove(rotationBox);
            panel.Controls.AddRange(new Control[] { visibleBox, clickBox, controllerBox, repeatBox, closeBox, fullScreenBox, maximizedBox, transparentBox, autoBox, delayBox });
        }

        protected override string FileFilter
        {
            get { return "Media|*.avi;*.wmv;*.mpg;*.mpeg;*.mp3;*.mp4;*.wav;*.wma;*.mov;*.swf;*.rm"; }
        }

        /// <summary>True for a file this dialog takes (media, not a picture).</summary>
        public static new bool Supports(string filename)
        {
            string ext = Path.GetExtension(filename);
            return MediaManager.IsImageOrMediaExtension(ext) && !MediaManager.IsImageExtension(ext) && ext.ToLower() != ".qdo";
        }

        public bool VisibleInPresentation { get { return visibleBox.Checked; } set { visibleBox.Checked = value; } }
        public bool PlayWhenClicked { get { return clickBox.Checked; } set { clickBox.Checked = value; } }
        public bool ShowController { get { return controllerBox.Checked; } set { controllerBox.Checked = value; } }
        public bool Repeat { get { return repeatBox.Checked; } set { repeatBox.Checked = value; } }
        public bool CloseWhenFinished { get { return closeBox.Checked; } set { closeBox.Checked = value; } }
        public bool PlayFullScreen { get { return fullScreenBox.Checked; } set { fullScreenBox.Checked = value; } }
        public bool MaximizedWindow { get { return maximizedBox.Checked; } set { maximizedBox.Checked = value; } }
        public bool PlayTransparently { get { return transparentBox.Checked; } set { transparentBox.Checked = value; } }
        public bool PlayAutomatically { get { return autoBox.Checked; } set { autoBox.Checked = value; } }
        public int Delay { get { return (int)delayBox.Value; } set { delayBox.Value = value; } }
    }
}

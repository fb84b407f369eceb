using System;
using System.Drawing;
using System.Windows.Forms;
using Lorvator.Utility.Dialogs;

namespace Interact.Design
{
    /// <summary>
    /// Shows the progress of a long job from its progress events (which may come from a worker
    /// thread): MinMax sets the range, Step advances, Text and Heading set the caption line,
    /// JOB_INTERMEDIATE makes the bar run without steps, Complete closes the form.
    /// </summary>
    public class ProgressForm : Form
    {
        private Label labelText;
        private ProgressBar progressBar;

        public ProgressForm()
        {
            labelText = new Label();
            labelText.Location = new Point(12, 12);
            labelText.Size = new Size(360, 20);
            progressBar = new ProgressBar();
            progressBar.Location = new Point(12, 40);
            progressBar.Size = new Size(360, 20);
            Controls.Add(labelText);
            Controls.Add(progressBar);
            ClientSize = new Size(384, 72);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            Text = "Please wait";
        }

        public void OnProgressEvent(object sender, ProgressEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ProgressEventHandler(OnProgressEvent), sender, e);
                return;
            }
            switch (e.Type)
            {
                case ProgressEventType.MinMax:
                    progressBar.Style = ProgressBarStyle.Blocks;
                    progressBar.Minimum = e.Min;
                    progressBar.Maximum = Math.Max(e.Min, e.Max);
                    progressBar.Value = Math.Min(Math.Max(e.Value, progressBar.Minimum), progressBar.Maximum);
                    if (e.Text != null)
                        labelText.Text = e.Text;
                    break;
                case ProgressEventType.Step:
                    if (progressBar.Value < progressBar.Maximum)
                        progressBar.Value++;
                    break;
                case ProgressEventType.Text:
                case ProgressEventType.Heading:
                    labelText.Text = e.Text;
                    break;
                case ProgressEventType.JOB_INTERMEDIATE:
                    progressBar.Style = ProgressBarStyle.Marquee;
                    break;
                case ProgressEventType.Complete:
                    Close();
                    break;
            }
        }
    }
}

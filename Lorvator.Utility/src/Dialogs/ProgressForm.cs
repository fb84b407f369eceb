using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lorvator.Utility
{
	/// <summary>
	/// A small progress window: a label, a bar over the range given by Setup, and a Cancel button
	/// that can be hidden (clicking it raises CancelEvent).
	/// </summary>
	public class ProgressForm : System.Windows.Forms.Form
	{
		private Label labelText;
		private ProgressBar progressBar;
		private Button buttonCancel;

		public event EventHandler CancelEvent;

		public ProgressForm()
		{
			InitializeComponent();
		}

		public void ShowCancelButton(bool hasCancel)
		{
			buttonCancel.Visible = hasCancel;
		}

		public void Label(string label)
		{
			labelText.Text = label;
		}

		public void Setup(int min, int max)
		{
			progressBar.Minimum = min;
			progressBar.Maximum = max;
		}

		public void Value(int value)
		{
			progressBar.Value = value;
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			if (CancelEvent != null)
				CancelEvent(this, e);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			labelText = new Label();
			progressBar = new ProgressBar();
			buttonCancel = new Button();
			SuspendLayout();
			labelText.Location = new Point(12, 9);
			labelText.Name = "labelText";
			labelText.Size = new Size(349, 20);
			labelText.TabIndex = 0;
			progressBar.Location = new Point(12, 35);
			progressBar.Name = "progressBar";
			progressBar.Size = new Size(349, 20);
			progressBar.TabIndex = 1;
			buttonCancel.Location = new Point(286, 64);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new Size(75, 23);
			buttonCancel.TabIndex = 2;
			buttonCancel.Text = "Cancel";
			buttonCancel.UseVisualStyleBackColor = true;
			buttonCancel.Click += new EventHandler(buttonCancel_Click);
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(373, 97);
			Controls.Add(labelText);
			Controls.Add(progressBar);
			Controls.Add(buttonCancel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ProgressForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			Text = "Lorvator Connect";
			ResumeLayout(false);
		}
		#endregion
	}
}

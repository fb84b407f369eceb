using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lorvator.Utility.Dialogs
{
	/// <summary>
	/// Asks for one line of text. Description is the prompt above the box; Input is the text,
	/// set before showing to give a starting value and read after OK.
	/// </summary>
	public class InputForm : System.Windows.Forms.Form
	{
		private Label labelDescription;
		private TextBox textBoxInput;
		private Button buttonOK;
		private Button buttonCancel;

		public InputForm()
		{
			InitializeComponent();
		}

		public string Description
		{
			get { return labelDescription.Text; }
			set { labelDescription.Text = value; }
		}

		public string Input
		{
			get { return textBoxInput.Text; }
			set { textBoxInput.Text = value; }
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			labelDescription = new Label();
			textBoxInput = new TextBox();
			buttonOK = new Button();
			buttonCancel = new Button();
			SuspendLayout();
			labelDescription.Location = new Point(12, 9);
			labelDescription.Name = "labelDescription";
			labelDescription.Size = new Size(349, 36);
			labelDescription.TabIndex = 0;
			textBoxInput.Location = new Point(12, 48);
			textBoxInput.Name = "textBoxInput";
			textBoxInput.Size = new Size(349, 20);
			textBoxInput.TabIndex = 1;
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Location = new Point(205, 80);
			buttonOK.Name = "buttonOK";
			buttonOK.Size = new Size(75, 23);
			buttonOK.TabIndex = 2;
			buttonOK.Text = "OK";
			buttonOK.UseVisualStyleBackColor = true;
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(286, 80);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new Size(75, 23);
			buttonCancel.TabIndex = 3;
			buttonCancel.Text = "Cancel";
			buttonCancel.UseVisualStyleBackColor = true;
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(373, 115);
			Controls.Add(labelDescription);
			Controls.Add(textBoxInput);
			Controls.Add(buttonOK);
			Controls.Add(buttonCancel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "InputForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Lorvator Connect";
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion
	}
}

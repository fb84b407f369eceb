/*
 * Shows a fixed-size, centred dialog with a read-only prompt and up to three buttons, and records
 * which button was pressed in m_nChoice. Callers build it with the four-string constructor, show
 * it modally and then read m_nChoice. Each click handler writes the choice before the form closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Lorvator.Utility.Dialogs
{
	public enum ASK_RESPONSE
	{
		RESP_DEFAULT,
		RESP_2,
		RESP_3,
		/// <summary>No answer asked for or given yet.</summary>
		NO_RESPONSE
	}

	public class AskDlg : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Starts as RESP_3, so a dialog closed without a click on either of the first two buttons
		/// reads as the third answer.
		/// </summary>
		public ASK_RESPONSE m_nChoice = ASK_RESPONSE.RESP_3;
		private TextBox textBoxPrompt;
		private Button buttonCancel;
		private Button button2;
		private Button buttonOK;

		public AskDlg()
		{
			InitializeComponent();
			System.Drawing.Size sz = this.ClientSize;
			sz.Height = buttonCancel.Bottom + 10;
			this.ClientSize = sz;
		}

		public AskDlg(string lbl_dflt, string lbl2, string lbl3, string prompt)
		{
			InitializeComponent();
			Init(lbl_dflt, lbl2, lbl3, prompt);
		}

		private void Init(string lbl_dflt, string lbl2, string lbl3, string prompt)
		{
			buttonOK.Text = lbl_dflt;
			button2.Text = lbl2;
			// A null or empty third label hides that button, which leaves two answers.
			if ((lbl3 == null) || (lbl3 == ""))
			{
				this.buttonCancel.Hide();
			}
			else
			{
				buttonCancel.Text = lbl3;
			}
 			textBoxPrompt.Text = prompt;
			// Fits the form height to the button row. With the designer layout the Cancel button
			// ends at 157 + 23 = 180, so the client height becomes 190. A hidden button still
			// reports its Bottom.
			System.Drawing.Size sz = this.ClientSize;
			sz.Height = buttonCancel.Bottom + 10;
			this.ClientSize = sz;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			m_nChoice = ASK_RESPONSE.RESP_DEFAULT;
		}

		private void button2_Click(object sender, EventArgs e)
		{
			m_nChoice = ASK_RESPONSE.RESP_2;
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			m_nChoice = ASK_RESPONSE.RESP_3;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			textBoxPrompt = new TextBox();
			buttonCancel = new Button();
			button2 = new Button();
			buttonOK = new Button();
			SuspendLayout();
			textBoxPrompt.BorderStyle = BorderStyle.None;
			textBoxPrompt.Location = new Point(12, 12);
			textBoxPrompt.Multiline = true;
			textBoxPrompt.Name = "textBoxPrompt";
			textBoxPrompt.ReadOnly = true;
			textBoxPrompt.Size = new Size(349, 136);
			textBoxPrompt.TabIndex = 0;
			textBoxPrompt.TabStop = false;
			textBoxPrompt.Text = "Prompt";
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(286, 157);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new Size(75, 23);
			buttonCancel.TabIndex = 1;
			buttonCancel.Text = "Cancel";
			buttonCancel.UseVisualStyleBackColor = true;
			buttonCancel.Click += new EventHandler(buttonCancel_Click);
			button2.DialogResult = DialogResult.OK;
			button2.Location = new Point(205, 157);
			button2.Name = "button2";
			button2.Size = new Size(75, 23);
			button2.TabIndex = 2;
			button2.Text = "button2";
			button2.UseVisualStyleBackColor = true;
			button2.Click += new EventHandler(button2_Click);
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Location = new Point(124, 157);
			buttonOK.Name = "buttonOK";
			buttonOK.Size = new Size(75, 23);
			buttonOK.TabIndex = 3;
			buttonOK.Text = "OK";
			buttonOK.UseVisualStyleBackColor = true;
			buttonOK.Click += new EventHandler(buttonOK_Click);
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(373, 192);
			ControlBox = false;
			Controls.Add(buttonOK);
			Controls.Add(button2);
			Controls.Add(buttonCancel);
			Controls.Add(textBoxPrompt);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "AskDlg";
			ShowIcon = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Lorvator Connect";
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion
	}
}

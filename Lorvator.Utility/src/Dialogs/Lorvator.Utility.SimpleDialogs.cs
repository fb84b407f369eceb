/*
 * Wraps message boxes, a text-input form and AskDlg in static calls that show a modal window and
 * turn its result into a plain value. Message boxes take their caption from the AppTitle setting.
 * The shorter PostAsk and PostStringPrompt overloads fill in the owner or caption and forward to
 * the fullest overload.
 */
using System.Windows.Forms;
using System.IO;
using Lorvator.Utility.Dialogs;

namespace Lorvator.Utility.Dialogs
{
	public class SimpleDialogs
	{
		/// <summary>
		/// Returns true whatever the user does, and PostError does the same.
		/// </summary>
		public static bool PostNote(string pzsText)
		{
			MessageBox.Show(pzsText, Lorvator.Utility.Properties.Settings.Default.AppTitle, MessageBoxButtons.OK);
			return true;
		}

		public static bool PostYesNo(string pzsText)
		{
			DialogResult res = MessageBox.Show(pzsText, Lorvator.Utility.Properties.Settings.Default.AppTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if(res == DialogResult.Yes)
			{
				return true;
			}
			return false;
		}

		public static bool PostError(string pzsText)
		{
			MessageBox.Show(pzsText,  Lorvator.Utility.Properties.Settings.Default.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return true;
		}

		public static string PostStringPrompt(string prompt)
		{
			// The caption is the executable's file name without its extension, so Tool.exe gives
			// Tool.
			return PostStringPrompt(prompt, Path.GetFileNameWithoutExtension(Application.ExecutablePath));
		}

		public static string PostStringPrompt(string prompt, string caption)
		{
			string returnString = null;
			InputForm dlg = new InputForm();

			dlg.Description = prompt;
			dlg.Text = caption;

			// The result stays null unless the form closes with OK.
			if(dlg.ShowDialog() ==DialogResult.OK)
			{
				returnString = dlg.Input;
			}
			dlg.Dispose();
			return returnString;
		}
		public static ASK_RESPONSE PostAsk(Form win, string lbl_dflt, string lbl2, string lbl3, string prompt, string Caption)
		{
			AskDlg dlg = new AskDlg(lbl_dflt, lbl2, lbl3, prompt);
			dlg.Text = Caption;
			ASK_RESPONSE resp = ASK_RESPONSE.RESP_3;
			// The first two buttons close the dialog with OK and the third with Cancel, so any
			// close other than OK keeps RESP_3.
			if(dlg.ShowDialog(win) == DialogResult.OK)
				resp = dlg.m_nChoice;
			dlg.Dispose();
			return resp;
		}

		public static ASK_RESPONSE PostAsk(Form win, string lbl_dflt, string lbl2, string lbl3, string prompt)
		{
			return PostAsk(win,  lbl_dflt,  lbl2,  lbl3,  prompt, "Please make your selection");
		}
		
		public static ASK_RESPONSE PostAsk(string lbl_dflt, string lbl2, string lbl3, string prompt, string Caption)
		{
			return PostAsk(null,  lbl_dflt,  lbl2,  lbl3,  prompt, Caption);
		}
		
		public static ASK_RESPONSE PostAsk(string lbl_dflt, string lbl2, string lbl3, string prompt)
		{
			return PostAsk(null,  lbl_dflt,  lbl2,  lbl3,  prompt, "Please make your selection");
		}
		
	}
}

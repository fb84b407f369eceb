/*
 * Runs a borderless, draggable activation wizard that starts on an "activation has failed" page,
 * lets the user choose web or phone activation, and collects an activation code typed or pasted
 * into eight four-character boxes. The Back and Next buttons drive the page changes, and the
 * page-changed handler sets which buttons are visible and prepares the web or phone page. Next on
 * the web or phone page joins the eight boxes into one key, validates it against the stored serial
 * number through the license manager, and on success writes a license and closes. The form
 * switches the application theme to its own on load and restores the earlier theme when it is
 * disposed.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using System.Text;
using System.ComponentModel;
using BravaTor.DTO;
using Lorvator.Languages;
using System.Data;
using Lorvator.Utility;
using Lorvator.Activation.Services;
using Lorvator.Activation.Properties;

namespace Lorvator.Activation.Forms
{
	public partial class ActivationWizard : RadForm, ILocalizable
	{
		/// <summary>
		/// Holds the application theme that was active before OnLoad switched to the "Activation"
		/// theme, so the Disposed handler can restore it.
		/// </summary>
		private string prvApplicationThemeName = string.Empty;
		/// <summary>
		/// Accepts one to four hex digits in either case, so "0aF9" passes while "12G" or "12345"
		/// do not; an empty value is allowed separately by the caller.
		/// </summary>
		private Regex productKeyRegEx = new Regex(@"^[\da-fA-F]{1,4}$");
#region Dialog Controls
		private RadTextBox cancelledTextChangeTextBox;
		private RadPanel radPanelHeader;
		private RadButton radButtonClose;
		private RadPageView radPageViewWizard;
		private RadPageViewPage radPageViewPageOtherActivationOptions;
		private RadPageViewPage radPageViewPageActivateViaWeb;
		private RadPageViewPage radPageViewPageActivateViaPhone;
		private RadButton radButtonActivateViaWebsite;
		private RadLabel radLabelOtherActivationOptionsAction;
		private RadLabel radLabelOtherActivationOptionsExplanation;
		private RadLabel radLabelOtherActivationOptionsHeading;
		private RadPanel radPanelOtherActivationOptionsInfo;
		private RadLabel radLabelOtherActivationOptionsInfoLabel;
		private RadLabel radLabelHeading;
		private RadButton radButtonActivateViaPhone;
		private RadButton radButtonActivateViaEmail;
		private RadPageViewPage radPageViewPageActivationHasFailed;
		private RadButton radButtonActivationHasFailedTryAgain;
		private RadLabel radLabelActivateUsingAnotherMethod;
		private RadLabel radLabel;
		private RadLabel radLabelActivationHasFailedErrorMessage;
		private RadPanel radPanelActivationHasFailedInfo;
		private RadLabel radLabelActivationHasFailedInfo;
		private RadLabel radLabelActivateViaWebHeading;
		private RadPanel radPanelActivateViaWebInfo;
		private RadLabel radLabelActivateViaWebInfoHeading;
		private RadLabel radLabelActivateViaWebStep4;
		private RadLabel radLabelActivateViaWebStep3;
		private RadLabel radLabelActivateViaWebStep2;
		private RadLabel radLabelActivateViaWebStep1;
		private RadLabel radLabelActivateViaWebStep4Instruction;
		private RadLabel radLabelActivateViaWebStep3Instruction;
		private RadLabel radLabelActivateViaWebStep2Instruction;
		private RadLabel radLabelActivateViaWebStep1Instruction;
		private RadTextBox radTextBoxActivateViaWebSN1;
		private RadTextBox radTextBoxActivateViaWebSN3;
		private RadTextBox radTextBoxActivateViaWebSN2;
		private RadTextBox radTextBoxActivateViaWebSN8;
		private RadTextBox radTextBoxActivateViaWebSN7;
		private RadTextBox radTextBoxActivateViaWebSN6;
		private RadTextBox radTextBoxActivateViaWebSN5;
		private RadTextBox radTextBoxActivateViaWebSN4;
		private RadPanel radPanelCommand;
		private RadButton radButtonNext;
		private RadButton radButtonBack;
		private RadTextBox radTextBoxActivateViaPhoneActCode8;
		private RadTextBox radTextBoxActivateViaPhoneActCode7;
		private RadTextBox radTextBoxActivateViaPhoneActCode6;
		private RadTextBox radTextBoxActivateViaPhoneActCode5;
		private RadTextBox radTextBoxActivateViaPhoneActCode4;
		private RadTextBox radTextBoxActivateViaPhoneActCode3;
		private RadTextBox radTextBoxActivateViaPhoneActCode2;
		private RadTextBox radTextBoxActivateViaPhoneActCode1;
		private RadLabel radLabelActivateViaPhoneInstructionsStep3;
		private RadLabel radLabelActivateViaPhoneInstructionsStep2;
		private RadLabel radLabelActivateViaPhoneInstructionsStep1;
		private RadLabel radLabelActivateViaPhoneStep3;
		private RadLabel radLabelActivateViaPhoneStep2;
		private RadLabel radLabelActivateViaPhoneStep1;
		private RadLabel radLabelActivateViaPhoneHeading;
		private RadPanel radPanelActivateViaPhoneInfo;
		private RadLabel radLabelActivateViaPhoneInfo;
		private RadLabel radLabelActivateViaPhoneNumber;
		private RadTextBox radTextBoxActivateViaWebStep2SerialNumber;
		private Telerik.WinControls.UI.RadLabel radLabelActivateViaWebErrorMessage;
		private Telerik.WinControls.UI.RadTextBox radTextBoxActivateViaPhoneSerialNumber;
		private Telerik.WinControls.UI.RadLabel radLabelActivateViaPhoneErrorMessage;
#endregion
		/// <summary>
		/// Set to true only after a code validates and the license is written; the dialog result
		/// stays Cancel in that case too, so callers must read this property to tell success from
		/// closing.
		/// </summary>
		public bool ActivationSuccessful { get; set; }
		/// <summary>
		/// Holds the eight web-page code boxes in entry order, filled in the constructor; pasting
		/// and key assembly rely on this order.
		/// </summary>
		private RadTextBox[] activateViaWebActivationCodeTextBoxes = new RadTextBox[8];
		private RadTextBox[] activateViaPhoneActivationCodeTextBoxes = new RadTextBox[8];
		private Timer caretTimer = new Timer();		//caret timer is used to move caret to last char when radTextBox does not take last char

		/// <summary>
		/// Supplies the serial number shown on the web and phone pages and the product and serial
		/// keys sent for validation.
		/// </summary>
		private SerialNumber serialNumber = null;
		/// <summary>
		/// True between a mouse-down and mouse-up on the header, while moving the mouse drags the
		/// window.
		/// </summary>
		private bool mouseCaptured = false;
		/// <summary>
		/// Last screen position of the mouse during a header drag, used to compute how far to move
		/// the form on each move.
		/// </summary>
		private Point prvMovePoint = Point.Empty;
		private System.ComponentModel.IContainer components = null;

		public ActivationWizard(SerialNumber serialNumber)
		{
			this.serialNumber = serialNumber;

			// required design files
			InitializeComponent();

			// manually added design code
			radPanelCommand.Parent = this;
			// Starts on the failure page; the page-changed handler then shows Next and hides Back
			// for it.
			this.radPageViewWizard.SelectedPage = this.radPageViewPageActivationHasFailed;
			this.Disposed += new EventHandler(ActivationForm_Disposed);
			RadPageViewStripElement element = (RadPageViewStripElement)this.radPageViewWizard.ViewElement;
			element.StripButtons = StripViewButtons.All;
			// Collapsing the strip's item container hides the page tabs, so pages change only
			// through the wizard's own buttons.
			element.ItemContainer.Visibility = ElementVisibility.Collapsed;
			this.radPanelHeader.MouseDown += new MouseEventHandler(radPanelHeader_MouseDown);
			this.radPanelHeader.MouseUp += new MouseEventHandler(radPanelHeader_MouseUp);
			this.radPanelHeader.MouseMove += new MouseEventHandler(radPanelHeader_MouseMove);
			// The heading label sits over the header panel, so it gets the same handlers to keep
			// dragging working when the press lands on the text.
			this.radLabelHeading.MouseDown += new MouseEventHandler(radPanelHeader_MouseDown);
			this.radLabelHeading.MouseUp += new MouseEventHandler(radPanelHeader_MouseUp);
			this.radLabelHeading.MouseMove += new MouseEventHandler(radPanelHeader_MouseMove);
			//
			// activate via web
			//
			this.activateViaWebActivationCodeTextBoxes[0] = this.radTextBoxActivateViaWebSN1;
			this.activateViaWebActivationCodeTextBoxes[1] = this.radTextBoxActivateViaWebSN2;
			this.activateViaWebActivationCodeTextBoxes[2] = this.radTextBoxActivateViaWebSN3;
			this.activateViaWebActivationCodeTextBoxes[3] = this.radTextBoxActivateViaWebSN4;
			this.activateViaWebActivationCodeTextBoxes[4] = this.radTextBoxActivateViaWebSN5;
			this.activateViaWebActivationCodeTextBoxes[5] = this.radTextBoxActivateViaWebSN6;
			this.activateViaWebActivationCodeTextBoxes[6] = this.radTextBoxActivateViaWebSN7;
			this.activateViaWebActivationCodeTextBoxes[7] = this.radTextBoxActivateViaWebSN8;
			// Every code box shares one key handler, which tells web boxes from phone boxes by
			// looking the sender up in the web array.
			foreach (RadTextBox activationCodeTextBox in this.activateViaWebActivationCodeTextBoxes)
				activationCodeTextBox.KeyPress += new KeyPressEventHandler(radTextBoxSerialNumberKey_KeyPress);
			// A one-millisecond interval makes the caret fix run on the next timer message, after
			// the text box has finished handling the cancelled change.
			this.caretTimer.Interval = 1;
			this.caretTimer.Tick += new EventHandler(caretTimer_Tick);
			//
			// activate via phone
			//
			this.activateViaPhoneActivationCodeTextBoxes[0] = this.radTextBoxActivateViaPhoneActCode1;
			this.activateViaPhoneActivationCodeTextBoxes[1] = this.radTextBoxActivateViaPhoneActCode2;
			this.activateViaPhoneActivationCodeTextBoxes[2] = this.radTextBoxActivateViaPhoneActCode3;
			this.activateViaPhoneActivationCodeTextBoxes[3] = this.radTextBoxActivateViaPhoneActCode4;
			this.activateViaPhoneActivationCodeTextBoxes[4] = this.radTextBoxActivateViaPhoneActCode5;
			this.activateViaPhoneActivationCodeTextBoxes[5] = this.radTextBoxActivateViaPhoneActCode6;
			this.activateViaPhoneActivationCodeTextBoxes[6] = this.radTextBoxActivateViaPhoneActCode7;
			this.activateViaPhoneActivationCodeTextBoxes[7] = this.radTextBoxActivateViaPhoneActCode8;
			foreach (RadTextBox activationCodeTextBox in this.activateViaPhoneActivationCodeTextBoxes)
				activationCodeTextBox.KeyPress += new KeyPressEventHandler(radTextBoxSerialNumberKey_KeyPress);
			
			// Runs last so every control referenced by Localize already exists.
			this.Localize();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Saved before the switch below so the Disposed handler can put it back.
			this.prvApplicationThemeName = ThemeResolutionService.ApplicationThemeName;
			// The theme package is loaded from the embedded resource only the first time; later
			// forms reuse the registered theme.
			if (ThemeResolutionService.GetTheme("Activation") == null) 
			{ 
				ThemeResolutionService.LoadPackageResource("Lorvator.Activation.Activation.tssp");
			} 
			ThemeResolutionService.ApplicationThemeName = "Activation";
			// Takes the bottom-left corner of the failure info panel in its own coordinates and
			// converts it through screen coordinates into form coordinates, so the command panel
			// can be aligned with it.
			Point topLeftOfHeadingLabel = new Point(0 ,this.radPanelActivationHasFailedInfo.Height);
			Point screenPoint = this.radPanelActivationHasFailedInfo.PointToScreen(topLeftOfHeadingLabel);
			Point clientPoint = this.PointToClient(screenPoint);

			// Places the command panel so its bottom edge meets the bottom of the info panel; with
			// the panel's bottom at client Y 300 and a height of 40, Top becomes 260.
			this.radPanelCommand.Top = clientPoint.Y - this.radPanelCommand.Height;
			// The command panel was reparented to the form, so it must be raised above the page
			// view, and the buttons above the panel, to stay visible and clickable.
			this.radPanelCommand.BringToFront();
			this.radButtonBack.BringToFront();
			this.radButtonNext.BringToFront();
		}
		private void ActivationForm_Disposed(object sender, EventArgs e)
		{
			// Restores the theme saved in OnLoad so other forms keep the application's own look
			// after this wizard closes.
			ThemeResolutionService.ApplicationThemeName = this.prvApplicationThemeName;
		}
		private void radPanelHeader_MouseDown(object sender, MouseEventArgs e)
		{
			// Capture is taken on the header panel even when the press comes from the heading
			// label.
			radPanelHeader.Capture = true;
			mouseCaptured = true;
			prvMovePoint = Control.MousePosition;
		}
		private void radPanelHeader_MouseUp(object sender, MouseEventArgs e)
		{
			radPanelHeader.Capture = false;
			mouseCaptured = false;
		}
		private void radPanelHeader_MouseMove(object sender, MouseEventArgs e)
		{
			if (!mouseCaptured) return;

			// Moves the form by how far the mouse moved since the last event; from (100,100) to
			// (110,95) shifts the form 10 pixels right and 5 up.
			Location = new Point(Location.X + Control.MousePosition.X - prvMovePoint.X, Location.Y + Control.MousePosition.Y - prvMovePoint.Y);
			// Storing the new position makes each move add only its own step, so the offset is not
			// counted twice.
			prvMovePoint = Control.MousePosition;
		}

		private void radButtonClose_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
		private void radButtonNext_Click(object sender, EventArgs e)
		{
			// Next advances from the failure page to the options page; on the web and phone pages
			// it tries to finish activation instead of changing the page.
			if (this.radPageViewWizard.SelectedPage == this.radPageViewPageActivationHasFailed)
			{
				this.radPageViewWizard.SelectedPage = this.radPageViewPageOtherActivationOptions;
			}
			else if (this.radPageViewWizard.SelectedPage == this.radPageViewPageActivateViaWeb)
			{
				FinishManualActivation(this.activateViaWebActivationCodeTextBoxes, this.radLabelActivateViaWebErrorMessage);
			}
			else if (this.radPageViewWizard.SelectedPage == this.radPageViewPageActivateViaPhone)
			{
				FinishManualActivation(this.activateViaPhoneActivationCodeTextBoxes, this.radLabelActivateViaPhoneErrorMessage);
			}
		}
		private void radButtonBack_Click(object sender, EventArgs e)
		{
			// Hides any earlier invalid-code message so it is not still showing when the user
			// comes back to that page.
			if (this.radPageViewWizard.SelectedPage == this.radPageViewPageActivateViaWeb)
			{
				this.radLabelActivateViaWebErrorMessage.Visible = false;
			}
			else if (this.radPageViewWizard.SelectedPage == this.radPageViewPageActivateViaPhone)
			{
				this.radLabelActivateViaPhoneErrorMessage.Visible = false;
			}

			// Back steps one level up: the options page goes to the failure page, and the web and
			// phone pages go to the options page.
			if (this.radPageViewWizard.SelectedPage == this.radPageViewPageOtherActivationOptions)
			{
				this.radPageViewWizard.SelectedPage = this.radPageViewPageActivationHasFailed;
			}
			else if (this.radPageViewWizard.SelectedPage == this.radPageViewPageActivateViaWeb || this.radPageViewWizard.SelectedPage == this.radPageViewPageActivateViaPhone) 
			{
				this.radPageViewWizard.SelectedPage = this.radPageViewPageOtherActivationOptions;
			}
		}
		private void radPageViewWizard_SelectedPageChanged(object sender, EventArgs e)
		{
			// The failure page has nothing before it, so Back is hidden; the options page moves on
			// through its own buttons, so Next is hidden.
			if (this.radPageViewWizard.SelectedPage == this.radPageViewPageActivationHasFailed)
			{
				this.radButtonBack.Visible = false;
				this.radButtonNext.Visible = true;
			}
			else if (this.radPageViewWizard.SelectedPage == this.radPageViewPageOtherActivationOptions)
			{
				this.radButtonBack.Visible = true;
				this.radButtonNext.Visible = false;
			}
			else if (this.radPageViewWizard.SelectedPage == this.radPageViewPageActivateViaWeb || this.radPageViewWizard.SelectedPage == this.radPageViewPageActivateViaPhone)
			{
				this.radButtonBack.Visible = true;
				this.radButtonNext.Visible = true;
			}

			// Each time the web or phone page is entered it is prepared again, so the code boxes
			// are cleared and, for the web page, the activation site is opened again.
			if (this.radPageViewWizard.SelectedPage == this.radPageViewPageActivateViaWeb)
			{
				InitRadPageViewActivateViaWeb();
			}
			else if (this.radPageViewWizard.SelectedPage == this.radPageViewPageActivateViaPhone)
			{
				InitRadPageViewActivateViaPhone();
			}
		}
		private void radButtonActivateViaWebsite_Click(object sender, EventArgs e)
		{
			this.radPageViewWizard.SelectedPage = this.radPageViewPageActivateViaWeb;
			// Back is also made visible by the page-changed handler; setting it here as well keeps
			// it shown right after the click.
			this.radButtonBack.Visible = true;
		}
		private void radButtonActivateViaPhone_Click(object sender, EventArgs e)
		{
			this.radPageViewWizard.SelectedPage = this.radPageViewPageActivateViaPhone;
			this.radButtonBack.Visible = true;
		}
		private void radTextBoxSerialNumber_TextChanging(object sender, Telerik.WinControls.TextChangingEventArgs e)
		{
			//cancel the text change, if not a product key character
			if (e.NewValue.Length > 0 && !this.productKeyRegEx.IsMatch(e.NewValue))
			{
				e.Cancel = true;

				RadTextBox textBox = sender as RadTextBox;
				// Kept for the timer tick, which runs after this event returns and needs to know
				// which box to fix.
				this.cancelledTextChangeTextBox = textBox;
				this.caretTimer.Start();
			}
		}
		private void caretTimer_Tick(object sender, EventArgs e)
		{
			// Stopped at once so the caret fix runs only once per cancelled change.
			this.caretTimer.Stop();

			// Moves the caret to the end of the kept text and clears any selection, after the
			// cancelled change may have left it elsewhere.
			this.cancelledTextChangeTextBox.SelectionStart = this.cancelledTextChangeTextBox.Text.Length;
			this.cancelledTextChangeTextBox.SelectionLength = 0;
		}
		private void radTextBoxSerialNumber_TextChanged(object sender, EventArgs e)
		{
			RadTextBox activationCodeTextBox = sender as RadTextBox;

			if (activationCodeTextBox != null)
			{
				// Once a box holds four characters, focus moves forward in tab order from the
				// active control within the box's parent, wrapping around at the end.
				if (activationCodeTextBox.Text.Length == 4)
					activationCodeTextBox.Parent.SelectNextControl(this.ActiveControl, true, true, true, true);
			}
		} 
		private void radTextBoxSerialNumberKey_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Passes the same event arguments to the form's own key-press handling before the
			// box-specific logic runs.
			base.OnKeyPress(e);

			bool bIngoreKey = false;
			// Ctrl plus a letter arrives as a control character from 1 to 26; the held Control
			// modifier is checked too.
			bool bIsCtrlKey = (e.KeyChar >= 1 && e.KeyChar <= 26) || (ModifierKeys & Keys.Control) == Keys.Control;
			char cChar = e.KeyChar;
			// Maps control characters back to lowercase letters by adding 96, so Ctrl+V's
			// character 22 becomes 'v' (118).
			if (cChar >= 1 && cChar <= 26)
				cChar = (char)((int)cChar + 96);

			if (bIsCtrlKey)
			{
				if (cChar == 'v') // Ctrl + V - paste
				{
					RadTextBox[] activationCodeTextBoxes = null;

					// Picks the web boxes if the sender is one of them, and otherwise the phone
					// boxes.
					if (this.activateViaWebActivationCodeTextBoxes.Contains(sender))
					{
						activationCodeTextBoxes = this.activateViaWebActivationCodeTextBoxes;
					}
					else
					{
						activationCodeTextBoxes = this.activateViaPhoneActivationCodeTextBoxes;
					}

					// Clearing first means a shorter paste does not leave old segments in the
					// later boxes.
					ClearSerialNumberEntries(activationCodeTextBoxes);
					PasteSerialNumber(activationCodeTextBoxes);
					// Marking the key handled stops the box from also pasting the raw clipboard
					// text into itself.
					bIngoreKey = true;
				}
			}
			e.Handled = bIngoreKey;
		}
		private void ClearSerialNumberEntries(RadTextBox[] textBoxes)
		{
			foreach (RadTextBox radTextBox in textBoxes)
				radTextBox.Text = string.Empty;

			// Focus goes back to the first box so typing starts again at segment one.
			textBoxes[0].Focus();
		}
		private void PasteSerialNumber(RadTextBox[] textBoxes)
		{
			// Separators and other non-hex characters are removed first, so "ABCD-1234" is spread
			// as the string "ABCD1234".
			string productKeyString = trimSerialNumberString(Clipboard.GetText());
			int iSerialNumber = 0;
			for (iSerialNumber = 0; iSerialNumber < textBoxes.Length; iSerialNumber++)
			{
				PasteSerialNumberSegment(iSerialNumber, textBoxes, productKeyString);
			}


		}
		/// <summary>
		/// Copies the four characters starting at index iSerialNumber * 4 into box iSerialNumber; a
		/// 30-character key fills boxes 0 to 6 fully, box 7 gets characters 28 and 29, and anything
		/// past 32 characters is dropped.
		/// </summary>
		private void PasteSerialNumberSegment(int iSerialNumber, RadTextBox[] textBoxes, string productKeyString)
		{
			int firstIndex = iSerialNumber * 4;
			int lastIndex = Math.Min(firstIndex + 4, productKeyString.Length );
			int length = lastIndex - firstIndex;
			// Boxes past the end of the key get no text; the check also keeps Substring from
			// reading past the string's end.
			if (length > 0)
			{
				string SerialNumberSegment = productKeyString.Substring(firstIndex, length);
				textBoxes[iSerialNumber].Text = SerialNumberSegment;
			}
		}
		private string trimSerialNumberString(string clipboardText)
		{
			StringBuilder buffer = new StringBuilder(clipboardText.Length);
			foreach (char c in clipboardText)
			{
				if (IsProductKeyChar(c))
					buffer.Append(c);
			}
			return buffer.ToString();
		}
		private bool IsProductKeyChar(char c)
		{
			// Keeps letters and digits as Char.IsLetterOrDigit judges them, but drops any letter
			// whose uppercase form is above 'F', so 'g' or 'Z' are removed while 'a' to 'f' stay.
			var bIsProdKeyChar = true;

			if (!Char.IsLetterOrDigit(c))
				bIsProdKeyChar = false;

			if (Char.IsLetter(c))
			{
				if (Char.ToUpper(c) > 'F')
					bIsProdKeyChar = false;
			}

			return bIsProdKeyChar;
		}
		private void InitRadPageViewActivateViaWeb()
		{
			// Opens the activation site each time the web page is shown, then shows the serial
			// number the user must enter there.
			this.ShowActivationWebSite();
			this.radTextBoxActivateViaWebStep2SerialNumber.Text = this.serialNumber.SerialNumberKey;
			this.ClearSerialNumberEntries(this.activateViaWebActivationCodeTextBoxes);
		}
		private void ShowActivationWebSite()
		{
			// Reads the site URL from the default connection settings and opens it with the
			// shell's default handler.
			System.Diagnostics.Process.Start(ConnectSettings.FromDefaultFile().ActivationSiteUrl);
		}
		private void InitRadPageViewActivateViaPhone()
		{
			this.radTextBoxActivateViaPhoneSerialNumber.Text = this.serialNumber.SerialNumberKey;
			this.ClearSerialNumberEntries(this.activateViaPhoneActivationCodeTextBoxes);
		}
		private void FinishManualActivation(RadTextBox[] activationCodeTextBoxes, RadLabel errorMessageLabel)
		{
			// Without a serial number there is nothing to validate against, so Next does nothing
			// and shows no message.
			if ( this.serialNumber == null || string.IsNullOrEmpty(this.serialNumber.SerialNumberKey) ) 
				return;

			// An all-empty set of boxes leaves Next without effect; a partly filled code is still
			// sent for validation.
			string activationKey = GetActivationKey(activationCodeTextBoxes);
			if (activationKey.Length == 0)
				return;

			bool bValid = true;
			ValidateResult validateResult = null;
			// Sends the joined code together with the serial number's encrypted product key and
			// its serial key to the license manager.
			try
			{ validateResult = ActivationManager.LicenseManager.Validate(new ValidateContext { ActivationKey = activationKey, ProductKey = this.serialNumber.ProductKey.EncryptedKey, SerialNumber = this.serialNumber.SerialNumberKey }); }
			catch (DataException ex) 
			{	 
				bValid = false;
				Trace.WriteLine(ex);
			}
			// A missing result counts as invalid, and the status of a rejected result is written
			// to the trace output.
			if (validateResult != null) 
			{
				bValid = validateResult.IsValid;
				if (!bValid) 
					Trace.WriteLine(validateResult.Status);
			}
			else 
			{
				bValid = false;
			}

			if (!bValid)
			{
				// The same label stays visible until Back is pressed or the code is accepted.
				errorMessageLabel.Text = Resources.Invalid_Activation_Code;
				errorMessageLabel.Visible = true;
			}
			else
			{

				// Writes the license for this serial number and accepted code before the wizard
				// reports success and closes.
				var writer = new LicenseWriter();
				const string productKeyPrivateKey = "<PRODUCT_KEY_PRIVATE_KEY>";
				writer.WriteLicense(this.serialNumber, activationKey, string.Empty, productKeyPrivateKey);
				ActivationSuccessful = true;
				DialogResult = DialogResult.Cancel;
				Close();
			}
		}
		private string GetActivationKey(RadTextBox[] activationCodeTextBoxes)
		{
			// Joins the boxes' text with no separators, in the order of the array, so eight full
			// boxes give a 32-character key.
			var buffer = new StringBuilder();
			foreach (var radTextBox in activationCodeTextBoxes)
			{
				buffer.Append(radTextBox.Text);
			}
			return buffer.ToString();
		}
		public void Localize()
		{
			// Matches the four literal characters backslash, r, backslash, n inside localized
			// strings, not a real line break.
			string[] newLine = new string[] {"\\r\\n"};

			// Each label and button takes its text from the shared localizer by string ID; some
			// IDs serve several controls, such as 1013 for the phone button, info label and
			// heading.
			this.radLabelHeading.Text = ReadCsv.SharedLocalizer.GetStringID(1005);

			this.radButtonNext.Text = ReadCsv.SharedLocalizer.GetStringID(1078);
			this.radButtonBack.Text = ReadCsv.SharedLocalizer.GetStringID(44);

			this.radButtonActivationHasFailedTryAgain.Text = ReadCsv.SharedLocalizer.GetStringID(1059);

			this.radLabelActivationHasFailedInfo.Text = ReadCsv.SharedLocalizer.GetStringID(1079);

			this.radLabelActivationHasFailedErrorMessage.Text = ReadCsv.SharedLocalizer.GetStringID(1056);
			this.radLabel.Text = ReadCsv.SharedLocalizer.GetStringID(1057);

			this.radLabelActivateUsingAnotherMethod.Text = ReadCsv.SharedLocalizer.GetStringID(1058);
			this.radLabelOtherActivationOptionsHeading.Text = ReadCsv.SharedLocalizer.GetStringID(1060);
			this.radLabelOtherActivationOptionsHeading.Text = ReadCsv.SharedLocalizer.GetStringID(1060);
			this.radLabelOtherActivationOptionsExplanation.Text = ReadCsv.SharedLocalizer.GetStringID(1061);

			this.radLabelOtherActivationOptionsAction.Text = ReadCsv.SharedLocalizer.GetStringID(1062);

			this.radButtonActivateViaWebsite.Text = ReadCsv.SharedLocalizer.GetStringID(1015);
			this.radButtonActivateViaEmail.Text = ReadCsv.SharedLocalizer.GetStringID(1014);
			this.radButtonActivateViaPhone.Text = ReadCsv.SharedLocalizer.GetStringID(1013);

			this.radLabelActivateViaPhoneErrorMessage.Text = ReadCsv.SharedLocalizer.GetStringID(1025);

			this.radLabelActivateViaPhoneInfo.Text = ReadCsv.SharedLocalizer.GetStringID(1013);
			this.radLabelActivateViaPhoneHeading.Text = ReadCsv.SharedLocalizer.GetStringID(1013);

			// Splits this localized string at the literal line-break marker: the first part is the
			// step-one instruction and an optional second part fills the phone-number label.
			string[] sStep1InstructionArray = ReadCsv.SharedLocalizer.GetStringID(1063).Split(newLine, StringSplitOptions.None);
			this.radLabelActivateViaPhoneInstructionsStep1.Text = sStep1InstructionArray[0].Trim();
			if (sStep1InstructionArray.Length > 1)
			{
				this.radLabelActivateViaPhoneNumber.Text = sStep1InstructionArray[1].Trim();
			}
			this.radLabelActivateViaPhoneInstructionsStep2.Text = ReadCsv.SharedLocalizer.GetStringID(1064);
			this.radLabelActivateViaPhoneInstructionsStep3.Text = ReadCsv.SharedLocalizer.GetStringID(1065);

			this.radLabelActivateViaWebInfoHeading.Text = ReadCsv.SharedLocalizer.GetStringID(1066);
			this.radLabelActivateViaWebHeading.Text = ReadCsv.SharedLocalizer.GetStringID(1066);

			this.radLabelActivateViaWebErrorMessage.Text = ReadCsv.SharedLocalizer.GetStringID(1025);

			string step1 = ReadCsv.SharedLocalizer.GetStringID(1067);
			// Replaces the literal marker with a real line break so the web step-one instruction
			// shows on several lines.
			step1 = step1.Replace(newLine[0], Environment.NewLine);
			this.radLabelActivateViaWebStep1Instruction.Text = step1;
			this.radLabelActivateViaWebStep2Instruction.Text = ReadCsv.SharedLocalizer.GetStringID(1068);
			this.radLabelActivateViaWebStep3Instruction.Text = ReadCsv.SharedLocalizer.GetStringID(1069);
			this.radLabelActivateViaWebStep4Instruction.Text = ReadCsv.SharedLocalizer.GetStringID(1065);
		}




		protected override void Dispose(bool disposing)
		{
			// Managed components are disposed only on an explicit Dispose, not during
			// finalization.
			if (disposing)
			{
				if ((this.components != null))
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}

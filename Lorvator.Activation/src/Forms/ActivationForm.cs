/*
 * Dialog that collects a 16-digit hexadecimal product key in four boxes of four characters, turns
 * it into a serial number, activates it online and, on success, stores the returned activation key
 * through LicenseWriter. Typing is filtered per box, a full box moves focus on, Ctrl+V spreads the
 * filtered clipboard text across all boxes, and OK is enabled only when the joined text is 16
 * characters long. The caller reads ActivationResult, Result, SerialNumber and ProductKey after
 * the dialog closes. The form switches to its own theme on load and restores the previous
 * application theme when disposed.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Lorvator.Activation.Services;
using Lorvator.Languages;
using static Lorvator.Languages.ReadCsv;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace Lorvator.Activation.Forms
{
	public partial class ActivationForm : RadForm, ILocalizable
	{
		/// <summary>
		/// Matches a whole box value of one to four hex digits of either case; an empty value is
		/// let through separately by the TextChanging handler.
		/// </summary>
		private readonly Regex productKeyRegEx = new Regex( "^[\\da-fA-F]{1,4}$" );
		/// <summary>
		/// The four boxes in key order, filled in the constructor so loops and segment indexing can
		/// address them by number.
		/// </summary>
		private readonly RadTextBox[] productKeyTextBoxes = new RadTextBox[4];
		/// <summary>
		/// Box whose edit was last rejected; it is set before the caret timer starts because the
		/// tick handler reads it.
		/// </summary>
		private RadTextBox cancelledTextChangeTextBox;

		/// <summary>
		/// Stays Cancelled unless OK reaches online activation or the trial button is pressed.
		/// </summary>
		private ActivationResult activationResult = ActivationResult.Cancelled;

		private BravaTor.DTO.OnlineActivationResult result;

		private BravaTor.DTO.SerialNumber _serialNumber;

		/// <summary>
		/// Theme name in effect before OnLoad switched themes; the Disposed handler puts it back.
		/// </summary>
		private string prvApplicationThemeName = string.Empty;

		private System.ComponentModel.IContainer components = null;

		public ActivationResult ActivationResult
		{
			get
			{
				return this.activationResult;
			}
		}

		public BravaTor.DTO.OnlineActivationResult Result
		{
			get { return this.result; }
		}

		public BravaTor.DTO.SerialNumber SerialNumber
		{
			get { return _serialNumber; }
		}

		public string ProductKey
		{
			get { return this.GetProductKey(); }
		}

		/// <summary>
		/// One-shot 1 ms timer that defers the caret move after a rejected edit until the
		/// TextChanging handler has returned.
		/// </summary>
		readonly Timer caretTimer = new System.Windows.Forms.Timer();
		private RadPanel radPanelInfo;
		private RadLabel radLabelProductKey;
		private RadPanel radPanelData;
		private RadLabel radLabelEnterProductKey;
		private RadTextBox radTextBoxProductKey1;
		private RadTextBox radTextBoxProductKey4;
		private RadTextBox radTextBoxProductKey3;
		private RadTextBox radTextBoxProductKey2;
		private RadButton radButtonOk;
		private RadButton radButtonTrialMode;
		private RadButton radButtonClearAll;
		private RadLabel radLabelErrorMessage;

		/// <summary>
		/// InitializeComponent must run first because the array, the KeyPress wiring and Localize
		/// all use the controls it creates, and the array must be filled before the loop that walks
		/// it.
		/// </summary>
		public ActivationForm()
		{
			this.InitializeComponent();
			this.Disposed += new EventHandler( this.ActivationForm_Disposed );

			this.productKeyTextBoxes[0] = this.radTextBoxProductKey1;
			this.productKeyTextBoxes[1] = this.radTextBoxProductKey2;
			this.productKeyTextBoxes[2] = this.radTextBoxProductKey3;
			this.productKeyTextBoxes[3] = this.radTextBoxProductKey4;

			foreach ( RadTextBox radTextBox in this.productKeyTextBoxes )
				radTextBox.KeyPress += new KeyPressEventHandler( radTextBoxProductKey_KeyPress );

			this.caretTimer.Interval = 1;
			this.caretTimer.Tick += new EventHandler( this.caretTimer_Tick );

			this.Localize();
		}


		private void ActivationForm_Disposed( object sender, EventArgs e )
		{
			ThemeResolutionService.ApplicationThemeName = this.prvApplicationThemeName;
		}


		protected override void OnLoad( EventArgs e )
		{
			base.OnLoad( e );

			this.prvApplicationThemeName = ThemeResolutionService.ApplicationThemeName;

			// The theme package is loaded only when no theme named Activation is registered yet,
			// so opening the dialog again reuses the loaded theme.
			if ( ThemeResolutionService.GetTheme( "Activation" ) == null )
			{
				ThemeResolutionService.LoadPackageResource( "Lorvator.Activation.Activation.tssp" );
			}

			ThemeResolutionService.ApplicationThemeName = "Activation";
		}

		/// <summary>
		/// Empties all four boxes, returns focus to the first and hides any error message.
		/// </summary>
		private void ClearProductKeyEntries()
		{
			foreach ( RadTextBoxBase textbox in this.productKeyTextBoxes )
				textbox.Text = string.Empty;

			this.productKeyTextBoxes[0].Focus();

			this.radLabelErrorMessage.Visible = false;
		}

		private void radButtonClearAll_Click( object sender, EventArgs e )
		{
			ClearProductKeyEntries();
		}

		/// <summary>
		/// Rejects an edit whose resulting text is not one to four hex digits: typing G into A1B
		/// gives A1BG and is cancelled, while clearing a box gives an empty value and is always
		/// allowed.
		/// </summary>
		private void radTextBoxProductKey_TextChanging( object sender, Telerik.WinControls.TextChangingEventArgs e )
		{
			if ( e.NewValue.Length > 0 )
			{
				if ( !this.productKeyRegEx.IsMatch( e.NewValue ) )
				{
					// consume the character
					e.Cancel = true;

					RadTextBox sendingTextBox = sender as RadTextBox;
					this.cancelledTextChangeTextBox = sendingTextBox;

					this.caretTimer.Start();
				}
			}
		}

		/// <summary>
		/// Stopped first so it fires once per rejection; it then puts the caret at the end of the
		/// kept text with nothing selected.
		/// </summary>
		private void caretTimer_Tick( object sender, EventArgs e )
		{
			this.caretTimer.Stop();
			this.cancelledTextChangeTextBox.SelectionStart = this.cancelledTextChangeTextBox.Text.Length;
			this.cancelledTextChangeTextBox.SelectionLength = 0;
		}

		private void radTextBoxProductKey_TextChanged( object sender, EventArgs e )
		{
			// if the length has switched to length of 4... seek to the next control and select all text without
			// activating any of the click events that would otherwise activate

			RadTextBox currentTextBox = sender as RadTextBox;
			if ( currentTextBox != null )
			{
				// Reaching four characters moves focus to the next tab stop among the parent's
				// children, wrapping round to the first; the OK state is refreshed after every
				// change.
				if ( currentTextBox.Text.Length == 4 )
					currentTextBox.Parent.SelectNextControl( this.ActiveControl, true, true, true, true );
			}

			this.ValidateOkButtonStatus();
		}

		/// <summary>
		/// Only Ctrl+V is acted on; every other key is left unhandled for the box to process.
		/// </summary>
		private void radTextBoxProductKey_KeyPress( object sender, KeyPressEventArgs e )
		{
			base.OnKeyPress( e );

			bool handled = false;

			// Ctrl+letter produces character codes 1 to 26, so either such a code or a held Ctrl
			// key counts as a control chord.
			bool ctrl = e.KeyChar < 27 && e.KeyChar > 0 || ( ModifierKeys & Keys.Control ) == Keys.Control;
			char c = e.KeyChar;
			// Maps those codes back to lower-case letters by adding the backquote code 96: Ctrl+V
			// gives 22, and 22 + 96 = 118, which is 'v'.
			if ( c < 27 && c > 0 )
				c += '`';

			if ( ctrl )
			{
				switch ( c )
				{
					case 'v':	// paste
						// Boxes are cleared before pasting so segments that the clipboard text is
						// too short to reach end up empty instead of keeping old text.
						ClearProductKeyEntries();
						PasteLicenseKey();
						handled = true;
						break;
				}
			}

			e.Handled = handled;
		}

		private void ValidateOkButtonStatus()
		{
			string licenseKey = this.GetProductKey();
			// Sixteen characters means all four boxes are full, since each box holds at most four.
			this.radButtonOk.Enabled = licenseKey.Length == 16;
		}

		/// <summary>
		/// The filtered text is pasted as four segments of four, so anything past the 16th
		/// character is dropped.
		/// </summary>
		private void PasteLicenseKey()
		{
			// get what's on the clipboard
			string clipboardText = Clipboard.GetText();

			string licenseKey = this.TrimProductKeyString( clipboardText );

			for ( int iKey = 0; iKey < 4; iKey++ )
			{
				this.PasteProductKeySegment( iKey, licenseKey );
			}

			ValidateOkButtonStatus();
		}

		/// <summary>
		/// Segment iKey covers characters iKey*4 to four beyond, clipped to the string end: with 10
		/// characters, segment 2 gets indices 8 and 9, and segment 3 is skipped because its start,
		/// 12, is not below the clipped end, 10.
		/// </summary>
		private void PasteProductKeySegment( int iKey, string productKeyString )
		{
			int firstCharIndex = iKey * 4;
			int lastCharIndex = Math.Min( firstCharIndex + 4, productKeyString.Length );

			if ( lastCharIndex > firstCharIndex )
			{
				string productKeyKeyPaste = productKeyString.Substring( firstCharIndex, lastCharIndex - firstCharIndex );
				this.productKeyTextBoxes[iKey].Text = productKeyKeyPaste;
			}
		}

		/// <summary>
		/// Keeps only characters that IsProductKeyChar accepts, so the dash in a pasted key such as
		/// 1A2B-3C4D is removed.
		/// </summary>
		private string TrimProductKeyString( string clipboardText )
		{
			StringBuilder updated = new StringBuilder( clipboardText.Length );

			foreach ( char c in clipboardText )
			{
				if ( IsProductKeyChar( c ) )
					updated.Append( c );
			}

			return updated.ToString();
		}

		/// <summary>
		/// Accepts digits, and letters whose upper-case form is no greater than 'F', so a and F
		/// pass while g and Z are rejected.
		/// </summary>
		private bool IsProductKeyChar( char c )
		{
			bool isProductKeyChar = true;

			if ( !char.IsLetterOrDigit( c ) )
				isProductKeyChar = false;

			if ( char.IsLetter( c ) )
			{
				if ( char.ToUpper(c) > 'F' )
					isProductKeyChar = false;
			}

			return isProductKeyChar;
		}

		/// <summary>
		/// Joins the boxes in order with no separator; this is the text that OK sends and that
		/// ProductKey returns.
		/// </summary>
		private string GetProductKey()
		{
			return this.radTextBoxProductKey1.Text + this.radTextBoxProductKey2.Text +
				this.radTextBoxProductKey3.Text + this.radTextBoxProductKey4.Text;
		}

		/// <summary>
		/// The serial number is generated from the key first, and a null result or any exception
		/// shows the invalid-key message and keeps the dialog open. Otherwise the key goes online,
		/// and the dialog closes with OK unless a status made the error label visible.
		/// </summary>
		private void radButtonOk_Click( object sender, EventArgs e )
		{
			this.radLabelErrorMessage.Visible = false;

			// Cleared so that a serial number from an earlier click is not kept when generation
			// fails.
			_serialNumber = null;

			try
			{
				_serialNumber = ActivationManager.SerialNumber.GenerateSerialNumber( this.GetProductKey() );
			}
			catch ( Exception serialNumberException )
			{
				System.Diagnostics.Trace.WriteLine( serialNumberException );
			}

			if ( _serialNumber == null )
			{
				this.radLabelErrorMessage.Text = SharedLocalizer.GetStringID( ( int )StringId.USSD_ActivationForm_Error_invalid_key );
				this.radLabelErrorMessage.Visible = true;
			}
			else
			{
				// Set before the online call so that a thrown exception or a Failure status can
				// overwrite it with OnlineActivationFailed.
				this.activationResult = ActivationResult.ProcessedOnlineActivation;

				try
				{
					result = ActivationManager.ActivateProductKey( this.GetProductKey(), SerialNumber );

					switch ( Result.Status )
					{
						case BravaTor.DTO.ActivationStatus.Success:

							LicenseWriter licenseWriter = new LicenseWriter();
							// The last argument is the value that LicenseWriter.SaveLicenseCodes
							// and Blueguard compare against; any other string makes the save
							// return without writing.
							licenseWriter.WriteLicense( this._serialNumber, this.Result.ActivationKey, string.Empty, "gix/abOZIWMyO95sbCkR9CsqVK/puv53czJs0Tm+Uc4=" );

							break;
						case BravaTor.DTO.ActivationStatus.ExceededMax:
							this.radLabelErrorMessage.Text = SharedLocalizer.GetStringID( ( int )StringId.USSD_ActivationForm_FailedExceededMaxActivations );
							this.radLabelErrorMessage.Visible = true;
							break;
						case BravaTor.DTO.ActivationStatus.NotValid:
							this.radLabelErrorMessage.Text = SharedLocalizer.GetStringID( ( int )StringId.USSD_ActivationForm_Error_invalid_key );
							this.radLabelErrorMessage.Visible = true;
							break;
						// Failure, like an exception, shows no message, so the dialog still closes
						// with OK and the caller has to check ActivationResult.
						case BravaTor.DTO.ActivationStatus.Failure:
							System.Diagnostics.Trace.WriteLine( "Unknown error" );
							this.activationResult = ActivationResult.OnlineActivationFailed;
							break;
					}

				}
				catch ( Exception exception )
				{
					System.Diagnostics.Trace.WriteLine( exception.ToString() );
					this.activationResult = ActivationResult.OnlineActivationFailed;
				}

				// ExceededMax and NotValid leave the label visible, which keeps the dialog open
				// for another try.
				if ( !this.radLabelErrorMessage.Visible )
				{
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
			}
		}

		/// <summary>
		/// Trial is reported with DialogResult.Cancel; setting DialogResult on a modal form closes
		/// it.
		/// </summary>
		private void radButtonTrialMode_Click( object sender, EventArgs e )
		{
			this.activationResult = ActivationResult.Trial;
			this.DialogResult = DialogResult.Cancel;
		}

		#region ILocalizable Members

		/// <summary>
		/// Called from the constructor; the error label starts with the invalid-key text, which
		/// radButtonOk_Click replaces when another message applies.
		/// </summary>
		public void Localize()
		{
			this.radLabelEnterProductKey.Text = SharedLocalizer.GetStringID( ( int )StringId.USSD_ActivationForm_lblEnterProductKey );
			this.radLabelProductKey.Text = SharedLocalizer.GetStringID( ( int )StringId.USSD_ActivationForm_lblProdKey );
			this.radLabelErrorMessage.Text = SharedLocalizer.GetStringID( ( int )StringId.USSD_ActivationForm_Error_invalid_key );
			this.Text = SharedLocalizer.GetStringID( ( int )StringId.USSD_ActivationForm_Caption_WindowTitle );
			this.radButtonOk.Text = SharedLocalizer.GetStringID( ( int )StringId.USSD_ActivationForm_BtnOk );
			this.radButtonClearAll.Text = SharedLocalizer.GetStringID( ( int )StringId.USSD_ActivationForm_BtnClearAll );
			this.radButtonTrialMode.Text = SharedLocalizer.GetStringID( ( int )StringId.USSD_ActivationForm_BtnSchoolMode );
		}

		#endregion

		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
	}
}

/*
 * Lets the user browse, create, duplicate, delete, import and export the slide styles held by
 * StyleManager.Styles, and edit the selected style's text, background, shape and category settings
 * with a scaled preview. The combo's entries mirror StyleManager.Styles by index, and the
 * manager's SelectedIndex, not the combo, decides which style the save and load helpers touch.
 * Switching styles runs a fixed sequence: the text controls go into m_selectedTextStyle,
 * UpdateData copies the other tabs into the outgoing style, its background cache is trimmed and it
 * is saved, then the index moves and UpdateStylesScreen fills the controls from the new style. The
 * bInitialized flag keeps that save step from running while controls are being filled.
 * Preview_Paint reads the controls directly, so the preview reflects edits before they are saved,
 * and Done runs the same save sequence before closing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Interact.Design.Styles
{
	/// <summary>
	/// Summary description for StyleManagementForm.
	/// </summary>
	public class StyleManagementForm : Form
	{
		/// <summary>
		/// Used as the font selector's sample size. The preview draws at a fifth of it.
		/// </summary>
		private const float PREVIEW_FONT_SIZE = 36;
		/// <summary>
		/// Stays false until OnLoad finishes and while UpdateStylesScreen or a delete refills the
		/// controls. StylesCombo_SelectedIndexChanged only writes the controls back into the
		/// outgoing style when it is true, so a half-loaded screen is never saved over a style.
		/// </summary>
		private bool bInitialized = false;

		/// <summary>
		/// Set by listBoxTextTypes_SelectedIndexChanged to the Heading, Body or AnswerChoices
		/// object of the current style, and null until the list first has a selection.
		/// StylesCombo_SelectedIndexChanged and buttonDone_Click write the text tab into this
		/// object before the rest of the style, so the text controls go back to the text type they
		/// were loaded from.
		/// </summary>
		SlideTextStyle m_selectedTextStyle = null;

		/// <summary>
		/// Runs before OnLoad and fills the font selector, the style combo and the category
		/// checklist, but selects nothing. With no combo index selected, the tabs show their
		/// initial values until OnLoad picks a style.
		/// </summary>
		public StyleManagementForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//
			// Load in the available fonts into the heading font 
			//
			fontHeading.PopulateFonts();
			// Combo indices are used as StyleManager.Styles indices throughout. New, duplicate and
			// delete therefore insert and remove at the index the manager reports.
			StylesCombo.Items.Clear();
			// Entries are added in manager order, so combo index i shows StyleManager.Styles[i] as
			// long as no entry is null.
			for ( int index = 0; index <StyleManager.Styles.Count ;index++ )
			{
				SlideStyle pStyle = StyleManager.Styles[index];
				if(pStyle!=null)
				{
					StylesCombo.Items.Add(pStyle);
				}
			}

			// The checklist receives the category names as plain strings, so the Categories setter
			// can find them with Items.IndexOf by string equality.
			Interact.Design.StyleCategoryCollection categories = new Interact.Design.StyleCategoryCollection();
			categories.Load();
			String[] items = new String[categories.Count];
			categories.CopyTo(items, 0);
			this.checkedListBoxCategories.Items.AddRange(items);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

			// This runs while bInitialized is false, so the selection handler only refreshes the
			// screen and saves nothing. FindString matches the first entry whose display text
			// starts with "Default", ignoring case.
			if ( StyleManager.Styles.SelectedIndex != -1 && 
				StylesCombo.Items.Count > StyleManager.Styles.SelectedIndex )
			{
				// Assigning the index raises StylesCombo_SelectedIndexChanged, which copies the
				// index back into the manager and fills every tab from that style. The combo
				// starts at -1, so any valid index here counts as a change.
				StylesCombo.SelectedIndex = StyleManager.Styles.SelectedIndex;
			}
			else if ( StylesCombo.Items.Count > 0 )
			{
				// find the index of the default style
				int iDefaultIndex = this.StylesCombo.FindString("Default");
				// FindString returns -1 when no entry's text starts with "Default", and then the
				// first entry is used.
				if(iDefaultIndex != -1)
				{
					// the style exists then select it
					this.StylesCombo.SelectedIndex = iDefaultIndex;
				}
				else
				{
					// just select the first item in the list
					StylesCombo.SelectedIndex = 0;
				}
			}
			else
			{
				// With no styles, nothing is selected and the tabs stay disabled.
				// StylesCombo_SelectedIndexChanged enables them again once a style is selected.
				tabControlMain.Enabled = false;
			}

			// disable content location options if we have older OS since they don't support LayeredWindows
			if( !Lorvator.Utility.SystemMisc.IsWin2KOrGreater() )
			{
				this.labelContentSize.Enabled = false;
				this.numericUpDownContentPercentage.Enabled = false;
				this.groupBoxContentLocation.Enabled = false;
			}

			// set this true now that init's are done
			bInitialized = true;
		}

		/// <summary>
		/// m_selectedTextStyle refers to the style's own text style object. The controls must be
		/// written into it before it is replaced, or edits to the previous text type are lost.
		/// </summary>
		private void listBoxTextTypes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// save the previous style
			if( m_selectedTextStyle != null )
				UpdateSlideTextStyle( ref m_selectedTextStyle );

			// get the new selection 
			m_selectedTextStyle = (SlideTextStyle)listBoxTextTypes.SelectedItem;
			// When the list loses its selection, m_selectedTextStyle becomes null and the controls
			// keep their last values. The next selection then loads without saving anything.
			if( m_selectedTextStyle != null )
			{
				UpdateTextStyleUI( m_selectedTextStyle );
			}
		}

		/// <summary>
		/// Copies the text tab into slideTextStyle. The three toggle buttons are OR-ed into one
		/// FontStyle: Bold and Underline checked gives FontStyle.Bold | FontStyle.Underline, and
		/// none checked gives Regular. Colours come from the pickers' BackColor, and the family is
		/// the name of the font selector's current family.
		/// </summary>
		private void UpdateSlideTextStyle( ref SlideTextStyle slideTextStyle )
		{
			System.Drawing.FontStyle fontStyle = System.Drawing.FontStyle.Regular;
			if( checkBoldH.Checked )
				fontStyle |= System.Drawing.FontStyle.Bold;
			if( checkItalicH.Checked )
				fontStyle |= System.Drawing.FontStyle.Italic;
			if( checkUnderH.Checked )
				fontStyle |= System.Drawing.FontStyle.Underline;

			slideTextStyle.FontFamily = fontHeading.FontFamily.Name;
			slideTextStyle.FontStyle = fontStyle;
			slideTextStyle.Color = lorvatorColorPickerTextColor.BackColor;
			slideTextStyle.AccentColor = lorvatorColorPickerAccent.BackColor;
			slideTextStyle.ApplyFamily = checkBoxFontFamily.Checked;
			slideTextStyle.ApplyStyle = checkBoxStyle.Checked;
			slideTextStyle.ApplyColor = checkBoxColor.Checked;
			slideTextStyle.ApplyAccentColor = checkBoxAccentColor.Checked;
		}

		/// <summary>
		/// Does the inverse of UpdateSlideTextStyle. It sets the apply boxes, splits FontStyle back
		/// into the three toggles, and rebuilds the selector's font at PREVIEW_FONT_SIZE in the
		/// stored style. Both colours pass through GetKnownColor, so a picker shows a named colour
		/// where one matches.
		/// </summary>
		private void UpdateTextStyleUI( SlideTextStyle slideTextStyle )
		{
			this.checkBoxFontFamily.Checked = slideTextStyle.ApplyFamily;
			this.checkBoxStyle.Checked = slideTextStyle.ApplyStyle;
			this.checkBoxColor.Checked = slideTextStyle.ApplyColor;
			this.checkBoxAccentColor.Checked = slideTextStyle.ApplyAccentColor;

			// Each flag is tested by masking. For Bold | Italic, Bold and Italic come out checked
			// and Underline unchecked.
			checkBoldH.Checked = ((slideTextStyle.FontStyle & System.Drawing.FontStyle.Bold)==System.Drawing.FontStyle.Bold);
			checkItalicH.Checked = ((slideTextStyle.FontStyle & System.Drawing.FontStyle.Italic)==System.Drawing.FontStyle.Italic);
			checkUnderH.Checked = ((slideTextStyle.FontStyle & System.Drawing.FontStyle.Underline)==System.Drawing.FontStyle.Underline);

			// update the font selector
			fontHeading.FontFamily = new Lorvator.Utility.FontInfo(slideTextStyle.FontFamily, PREVIEW_FONT_SIZE, slideTextStyle.FontStyle).CreateFont();

			lorvatorColorPickerTextColor.BackColor = this.GetKnownColor(slideTextStyle.Color);
			lorvatorColorPickerAccent.BackColor = this.GetKnownColor(slideTextStyle.AccentColor);
		}

		/// <summary>
		/// This reads and writes StyleManager's index only. The combo is not updated.
		/// </summary>
		public int SelectedIndex
		{
			get
			{
				return StyleManager.Styles.SelectedIndex;
			}
			set
			{
				StyleManager.Styles.SelectedIndex = value;
			}
		}
		
		/// <summary>
		/// The order matters. StyleManager.Styles.SelectedItem is still the outgoing style here, so
		/// the controls are saved into it and written to disk first. Only then does the manager
		/// index move to the combo's new index. If the two steps were swapped, the incoming style
		/// would be overwritten with the previous style's settings.
		/// </summary>
		private void StylesCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// During OnLoad, UpdateStylesScreen and the delete handler this is false, so only the
			// switch and refill below run.
			if ( bInitialized )
			{
				// save the previous text style
				if( m_selectedTextStyle != null )
					UpdateSlideTextStyle( ref m_selectedTextStyle );

				SlideStyle pStyle = StyleManager.Styles.SelectedItem;
				if( pStyle != null)
				{
					// UpdateData writes the shape, background and category tabs into the outgoing
					// style before Save, so Save sees the screen's values. The text tab was
					// already written just above.
					UpdateData(pStyle);
					UpdateStyleBackgroundCache(pStyle);
					pStyle.Save();
				}
			}

			StyleManager.Styles.SelectedIndex = StylesCombo.SelectedIndex;

			// UpdateStylesScreen returns at once for a null style, so with no selection the
			// controls keep their previous values.
			UpdateStylesScreen(StyleManager.Styles.SelectedItem);

			if( StyleManager.Styles.SelectedItem != null )
			{
				// Re-enables the tabs that OnLoad or a delete disabled when no style existed.
				tabControlMain.Enabled = true;
			}

			// The first combo entry is treated as read-only. Its delete button and every control
			// on the four tabs are disabled.
			this.SetEditControlsEnabled( StylesCombo.SelectedIndex == 0 ? false : true );
		}

		/// <summary>
		/// Cached background objects are unloaded when the path differs from the Init path, so the
		/// next use loads the new file.
		/// </summary>
		private static void UpdateStyleBackgroundCache(SlideStyle pStyle)
		{
			// Example: an image loaded earlier under InitBackGroundImagePath "a.jpg", with the
			// path since changed to "b.jpg", leads to UnloadImage and a null reference. With equal
			// paths or no loaded object nothing happens, and the movie is handled the same way
			// below.
			if( pStyle.BackGroundImagePath != pStyle.InitBackGroundImagePath && pStyle.BackgroundImageObject != null )
			{
				(pStyle.BackgroundImageObject as Interact.Design.ScreenObjects.ScreenObjectImage ).UnloadImage();
				pStyle.BackgroundImageObject = null;
			}

			if( pStyle.BackGroundMoviePath != pStyle.InitBackGroundMoviePath && pStyle.BackgroundMovieObject != null )
			{
				(pStyle.BackgroundMovieObject as Interact.Design.ScreenObjects.ScreenObjectMedia ).UnloadMovie();
				pStyle.BackgroundMovieObject = null;
			}
		}

		/// <summary>
		/// Only direct children of each tab page are switched. Controls nested in a group box, such
		/// as the content location buttons, follow the group box, because a disabled parent in
		/// Windows Forms disables its children. The tab control itself and the Done, New,
		/// Duplicate, Import and Export buttons are left alone.
		/// </summary>
		private void SetEditControlsEnabled( bool enable )
		{
			this.buttonDeleteStyle.Enabled = enable;
			foreach(Control control in this.tabPageBackground.Controls )
				control.Enabled = enable;
			foreach(Control control in this.tabPageShapes.Controls )
				control.Enabled = enable;
			foreach(Control control in this.tabPageText.Controls )
				control.Enabled = enable;
			foreach(Control control in this.tabPageCategories.Controls )
				control.Enabled = enable;
		}

		/// <summary>
		/// Copies every tab except the text tab into pStyle; callers write the text tab first with
		/// UpdateSlideTextStyle. Background file paths are not set here. LoadImage, LoadMoviePoster
		/// and the clear buttons write them straight into the selected style when the user picks or
		/// clears a file.
		/// </summary>
		private void UpdateData(SlideStyle pStyle)
		{
			if(pStyle == null)
			{
				return;
			}

			//
			//	Shape Setting Info
			//

			pStyle.Shapes.ApplyThickness = checkBoxShapeThickness.Checked;
			// Text that is not a whole number, an empty box included, leaves the stored width as
			// it is.
			int width;
			if( int.TryParse(ShapeSize.Text, out width) )
				pStyle.Shapes.Width = width;
			pStyle.Shapes.ApplyColor = checkBoxShapeColor.Checked;
			pStyle.Shapes.Color = ColorShape.BackColor;
			pStyle.Shapes.BorderColor = ColorBorder.BackColor;

			//	
			//	Background Setting Info
			//
			pStyle.m_bApplyBackGroundColor = checkBoxBackColor.Checked;
			pStyle.BackGroundColor = colorBackground.BackColor;
			pStyle.m_bApplyBackGroundImage = checkBoxBackImage.Checked;
			pStyle.m_bApplyBackGroundMovie = checkBoxBackMovie.Checked;
			pStyle.m_cContentFilterColor = lorvatorColorPickerContentFilterColor.BackColor;
			// The decimal goes through its string form and back, for example 0.25m to "0.25" to
			// 0.25. Both conversions use the current culture, so the decimal separator matches.
			pStyle.m_lfContentFilterOpacity = Convert.ToDouble(this.numericUpDownContentFilterOpacity.Value.ToString());
			pStyle.m_cFilterColor	= colorPickerFilter.BackColor;
			pStyle.m_lfFilterOpacity = Convert.ToDouble(this.numericUpDownFilterOpacity.Value.ToString());
			// The range 50–100 fits in a byte.
			pStyle.m_nContentPercentage = (byte)Convert.ToInt32(this.numericUpDownContentPercentage.Value.ToString());

			// Any unmatched button, which includes radioButtonCenter, is stored as TopCenter.
			// UpdateStylesScreen maps TopCenter back to radioButtonCenter through its final else.
			if( this.radioButtonBottomMiddle.Checked )
				pStyle.m_eContentLocation = ContentLocation.BottomMiddle;
			else if( this.radioButtonBottomRight.Checked )
				pStyle.m_eContentLocation = ContentLocation.BottomRight;
			else if( this.radioButtonBottomLeft.Checked )
				pStyle.m_eContentLocation = ContentLocation.BottomLeft;
			else if( this.radioButtonTopRight.Checked )
				pStyle.m_eContentLocation = ContentLocation.TopRight;
			else if( this.radioButtonTopLeft.Checked )
				pStyle.m_eContentLocation = ContentLocation.TopLeft;
			else
				pStyle.m_eContentLocation = ContentLocation.TopCenter;

            // The getter builds a new collection from the checklist, so the style stores either
            // the checked names or the single entry "All".
            pStyle.Categories = this.Categories;
		}

		/// <summary>
		/// Setting the index after the list is refilled raises
		/// listBoxTextTypes_SelectedIndexChanged. That handler writes the current text controls
		/// into the previously selected text style, then loads the same text type of the new style.
		/// If nothing was selected, the first entry is used.
		/// </summary>
		private void PopulateTextTypeList(SlideStyle style)
		{
			// save the selected style
			int iSelected = this.listBoxTextTypes.SelectedIndex;

			this.listBoxTextTypes.Items.Clear();

			// The order Heading, Body, AnswerChoices keeps each index pointing at the same text
			// type in every style, so the restored selection stays meaningful.
			Object[] objTextStyles = {style.Heading, style.Body, style.AnswerChoices};
			// The initial placeholder strings are replaced with the style's own SlideTextStyle
			// objects, which listBoxTextTypes_SelectedIndexChanged casts back. The list displays
			// each object's ToString text.
			this.listBoxTextTypes.Items.AddRange( objTextStyles );

			// restore the selected style
			if (iSelected != -1 )
				this.listBoxTextTypes.SelectedIndex = iSelected;
			else
				this.listBoxTextTypes.SelectedIndex = 0;
		}
		/// <summary>
		/// Fills every tab from pStyle with bInitialized false. For any non-null style it sets the
		/// flag to true on return, whatever its value on entry, so callers that cleared it see it
		/// true again afterwards.
		/// </summary>
		private	void UpdateStylesScreen(SlideStyle pStyle)
		{
			if(pStyle==null)
			{
				return;
			}
			// disable events until we are done
			this.bInitialized = false;

            this.PopulateTextTypeList(pStyle);

			//
			//	Shape Settings
			//
			checkBoxShapeThickness.Checked =  pStyle.Shapes.ApplyThickness ;
			// Width is shown as text. UpdateData parses it back and ignores anything that is not a
			// whole number.
			ShapeSize.Text = pStyle.Shapes.Width.ToString();
			checkBoxShapeColor.Checked = pStyle.Shapes.ApplyColor ;
			ColorShape.BackColor = GetKnownColor(pStyle.Shapes.Color);
			ColorBorder.BackColor = GetKnownColor(pStyle.Shapes.BorderColor);

			//
			//	Background Setting
			//
			Preview.BackColor =pStyle.BackGroundColor ;
			checkBoxBackImage.Checked = pStyle.m_bApplyBackGroundImage;
			checkBoxBackMovie.Checked = pStyle.m_bApplyBackGroundMovie;
			Background.Text			  = pStyle.BackGroundImageFriendlyNameWithExtension;
			BackgroundMoviePath.Text  = pStyle.BackGroundMovieFriendlyNameWithExtension;

			// An image path wins over a movie path for the preview. buttonOpenMovie_Click follows
			// the same rule.
			if(pStyle.BackGroundImagePath.Length > 0)
			{
				// LoadImage and LoadMoviePoster write to StyleManager.Styles.SelectedItem, not to
				// pStyle. This relies on the manager's index already pointing at pStyle, which
				// StylesCombo_SelectedIndexChanged ensures by moving it first.
				LoadImage(pStyle.BackGroundImagePath);
			}
			else if(pStyle.BackGroundMoviePath.Length > 0)
			{
				LoadMoviePoster(pStyle.BackGroundMoviePath);
			}
			else
			{
				// With neither path set, the preview shows only the back colour and the overlays
				// drawn in Preview_Paint.
				Preview.Image = null;
			}

			checkBoxBackColor.Checked = pStyle.m_bApplyBackGroundColor;
			colorBackground.BackColor	= GetKnownColor(pStyle.BackGroundColor);
			lorvatorColorPickerContentFilterColor.BackColor	= GetKnownColor(pStyle.m_cContentFilterColor);
			// NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum..Maximum.
			// Both opacities allow 0.01–1 and content size allows 50–100.
			numericUpDownContentFilterOpacity.Value = (decimal)pStyle.m_lfContentFilterOpacity;
			colorPickerFilter.BackColor = GetKnownColor(pStyle.m_cFilterColor);
			numericUpDownFilterOpacity.Value = (decimal)pStyle.m_lfFilterOpacity;
			numericUpDownContentPercentage.Value = (decimal)pStyle.m_nContentPercentage;

			// Checking one radio button here clears the others in groupBoxContentLocation, so one
			// location is set after this chain.
			if( pStyle.m_eContentLocation == ContentLocation.BottomMiddle )
				radioButtonBottomMiddle.Checked = true;
			else if( pStyle.m_eContentLocation == ContentLocation.BottomRight )
				radioButtonBottomRight.Checked = true;
			else if( pStyle.m_eContentLocation == ContentLocation.BottomLeft )
				radioButtonBottomLeft.Checked = true;
			else if( pStyle.m_eContentLocation == ContentLocation.TopRight )
				radioButtonTopRight.Checked = true;
			else if( pStyle.m_eContentLocation == ContentLocation.TopLeft )
				radioButtonTopLeft.Checked = true;
			else
				radioButtonCenter.Checked = true;

			// Categories
			this.Categories = pStyle.Categories;

			// enable events now
			this.bInitialized = true;
			// Preview_Paint reads the controls just filled, so the repaint shows the new style.
			this.Preview.Invalidate();
		}

		/// <summary>
		/// Returns the first named, non-system KnownColor with the same ARGB so a picker shows a
		/// name. For example, 255,255,255,255 becomes Color.White. System colours are skipped
		/// because their values follow the Windows colour settings. With no match, the input comes
		/// back unchanged.
		/// </summary>
		private Color GetKnownColor( Color newColor )
		{
			Color color;
			// Every KnownColor is scanned on each call, and the first match in enum order wins.
			// Aqua and Cyan share an ARGB value, so a cyan input comes back as whichever of them
			// the enum lists first.
			Array arrValues = Enum.GetValues(typeof(KnownColor));
			foreach( int temp in arrValues )
			{
				KnownColor kc = (KnownColor)temp;
				color = Color.FromKnownColor(kc);

				if( newColor.ToArgb() == color.ToArgb() && color.IsSystemColor==false )
					return color;
			}
			return newColor;
		}

		/// <summary>
		/// Prompts for a name, refuses "Default", then inserts and selects the new style. Any other
		/// text, an empty string included, becomes the name. Cancel leaves everything unchanged.
		/// </summary>
		private void buttonNewStyle_Click(object sender, System.EventArgs e)
		{
			using(Lorvator.Utility.Dialogs.InputForm inputForm = new Lorvator.Utility.Dialogs.InputForm())
			{
				inputForm.Description = "Please enter a name for your new Style...";
				if(inputForm.ShowDialog()==DialogResult.Cancel)
				{
					return;
				}
				// Only the exact, case-sensitive text "Default" is refused.
				if(inputForm.Input=="Default")
				{
					MessageBox.Show(
						this, "A style can not be named 'Default'" );
					return;
				}
				SlideStyle pStyle = new SlideStyle(inputForm.Input);
				// AddStyle returns the position the style took. The combo inserts at that same
				// position to stay aligned. Selecting it saves the previously selected style
				// first.
				int iIndex= StyleManager.Styles.AddStyle(pStyle);
				StylesCombo.Items.Insert(iIndex, pStyle);
				StylesCombo.SelectedIndex= iIndex;
				// This comes after the selection, because UpdateStylesScreen would otherwise
				// reapply categories. The new style starts with none checked.
				this.SetAllCategories(false);
			}
		}
		/// <summary>
		/// Copies the selected style under a new name, suggested as the source name plus " Copy",
		/// so "Blue" becomes "Blue Copy". The copy comes from SlideStyle.ReadSlideStyle on the
		/// source's FullPath, not from the in-memory object or the controls. Edits still in the
		/// controls are therefore not part of it.
		/// </summary>
		private void buttonDuplicateStyle_Click(object sender, System.EventArgs e)
		{
			// grab the current style
			SlideStyle currentStyle = StyleManager.Styles.SelectedItem;
			if(currentStyle==null)
			{
				return;
			}

			using(Lorvator.Utility.Dialogs.InputForm inputForm = new Lorvator.Utility.Dialogs.InputForm())
			{
				inputForm.Description = "Please enter a name for your new Style...";
				inputForm.Input = currentStyle.Name + " Copy";

				if(inputForm.ShowDialog()==DialogResult.Cancel)
				{
					return;
				}
				if(inputForm.Input=="Default")
				{
					MessageBox.Show(
						this, "A style can not be named 'Default'" );
					return;
				}

				// make a new style
				SlideStyle pNewStyle = SlideStyle.ReadSlideStyle( currentStyle.FullPath );
				// A fresh ID keeps the copy from sharing identity with its source.
				pNewStyle.ID = Guid.NewGuid();
				pNewStyle.Name = inputForm.Input;

				// save the style
				pNewStyle.Save();

				// load the style
				int iIndex= StyleManager.Styles.AddStyle(pNewStyle);
				StylesCombo.Items.Insert(iIndex, pNewStyle);
				// Selecting the copy runs StylesCombo_SelectedIndexChanged, which first writes the
				// controls into the source style and saves it.
				StylesCombo.SelectedIndex= iIndex;				
			}
		}
		/// <summary>
		/// Deletes the selected style after confirmation, keeping the manager and combo in step.
		/// DeleteStyle runs first, then RemoveAt uses the index read before it, then the combo
		/// moves to whatever index the manager now reports.
		/// </summary>
		private void buttonDeleteStyle_Click(object sender, System.EventArgs e)
		{
			SlideStyle pStyle = StyleManager.Styles.SelectedItem;
			if(DialogResult.OK == MessageBox.Show(this,"Are you sure you wish to delete this style?","Interact Live Editor", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) )
			{
				// The index is read before DeleteStyle, so the matching combo entry can be
				// removed.
				int iIndex = StyleManager.Styles.SelectedIndex;
				StyleManager.DeleteStyle(pStyle);
				StylesCombo.Items.RemoveAt(iIndex);

				// Once no styles remain the tabs are disabled. The selection handler enables them
				// again only when a selected style exists.
				if(StyleManager.Styles.Count == 0)
				{
					tabControlMain.Enabled = false;
				}

				// do not do anything when we update the combobox
				this.bInitialized = false;
				// bInitialized is false here, so StylesCombo_SelectedIndexChanged does not write
				// the controls, which still show the deleted style, into the style that is now
				// selected.
				StylesCombo.SelectedIndex = StyleManager.Styles.SelectedIndex;
				this.bInitialized = true;
			}
		}

		/// <summary>
		/// Cancel leaves the style untouched; otherwise the chosen full path goes to LoadImage.
		/// </summary>
		private void buttonOpenImage_Click(object sender, System.EventArgs e)
		{
			if(openFileDialog1.ShowDialog() == DialogResult.Cancel)
			{
				return;
			}
			string sFileName = openFileDialog1.FileName;
			LoadImage(sFileName);
		}

		/// <summary>
		/// Loads sImage into the preview and the selected style. On success the preview gets the
		/// full bitmap and the style gets a copy resized by Utility.ReSizeImage. If the file does
		/// not exist, the preview is cleared and the path is still recorded. An unreadable file
		/// shows "Invalid image" and returns before any state changes.
		/// </summary>
		private void LoadImage(string sImage)
		{
			Image pImage = null;
			try
			{
				if(System.IO.File.Exists(sImage))
				{
					// Image.FromFile keeps the file locked until disposed, so a Bitmap copy is
					// kept and the original is released. GDI+ reports an unreadable format as
					// OutOfMemoryException.
					using(Image pTemp=System.Drawing.Image.FromFile(sImage))
					{
						pImage = new Bitmap(pTemp);
					}
				}
			}
			catch(OutOfMemoryException)
			{
				System.Windows.Forms.MessageBox.Show(this,"Invalid image");
				return;
			}
			// The old preview bitmap is disposed before it is replaced or cleared, so repeated
			// loads do not hold earlier bitmaps.
			if(Preview.Image != null)
			{
				Preview.Image.Dispose();
			}
			if(pImage!=null)
			{
				// make sure we have a style selected
				if( StyleManager.Styles.SelectedItem != null )
					StyleManager.Styles.SelectedItem.BackGround = Utility.ReSizeImage(Utility.PREVIEW_HEIGHT, Utility.PREVIEW_WIDTH, pImage);

				// Preview uses StretchImage, so the full-size bitmap is scaled to the box. The
				// style keeps its own resized copy.
				Preview.Image = pImage;
			}
			else
			{
				Preview.Image = null;
			}
			// The path is stored even when no image was loaded, for example for a file that has
			// been deleted.
			StyleManager.Styles.SelectedItem.BackGroundImagePath=sImage;
			this.Background.Text = StyleManager.Styles.SelectedItem.BackGroundImageFriendlyName;
		}

		/// <summary>
		/// Picks a media file and rejects names reserved for slide imports. It then loads the
		/// file's poster unless the style already has an image.
		/// </summary>
		private void buttonOpenMovie_Click(object sender, System.EventArgs e)
		{
			string sFileName = null;
			bool bBrowsed = BrowseForMedia(ref sFileName);
			if(!bBrowsed)
			{
				return;
			}
			if(Lorvator.Utility.Filenames.IsPPTScreenName(sFileName))
			{
				System.Windows.Forms.MessageBox.Show(this, "File names of the type Slide#.JPG are reserved for powerpoint importing. You must rename the file.","Invalid Filename");
				return;
			}
			// Update paints the regions the closed dialog uncovered before the poster is read.
			this.Update();
			// When the style has an image, the movie poster is not shown.
			if(StyleManager.Styles.SelectedItem.BackGroundImagePath.Length > 0)
			{
				return;
			}

			// load up a movie if we have one
			LoadMoviePoster(sFileName);
		}

		/// <summary>
		/// Gets a poster frame by creating a media screen object, pointing it at sImage and saving
		/// its Poster to a temporary PNG, then reads that file back for the preview. The media
		/// object is released before the read. The rest follows LoadImage: the old preview is
		/// disposed, a resized copy is stored on the selected style, and the path is recorded.
		/// </summary>
		private void LoadMoviePoster(string sImage)
		{
			Image pImage = null;
			if(System.IO.File.Exists(sImage))
			{
				// use a media object to read the poster
				Interact.Design.ScreenObjects.ScreenObjectMedia controlMedia = new Interact.Design.ScreenObjects.ScreenObjectMedia();
				controlMedia.CreateScreenObjectcontrol();
				controlMedia.URL = sImage;

				// save to a file
				string sFile = System.IO.Path.GetTempFileName();
				// ChangeExtension swaps only the extension, so tmpA1.tmp becomes tmpA1.png and
				// Save writes PNG data to a file whose name says so.
				sFile = System.IO.Path.ChangeExtension( sFile, ".png" );
				controlMedia.MediaControl.Poster.Save( sFile, System.Drawing.Imaging.ImageFormat.Png );

                // The media object is stopped and released before the poster is read back.
                controlMedia.Stop();
                controlMedia.URL = "";
				controlMedia.DisposeObjectcontrol();

				// reload and display
				try
				{
					// As in LoadImage, GDI+ reports unreadable data as OutOfMemoryException.
					pImage = Image.FromFile( sFile );
				}
				catch(OutOfMemoryException)
				{
					System.Windows.Forms.MessageBox.Show(this,"Invalid image");
					return;
				}
			}
			if(Preview.Image != null)
			{
				Preview.Image.Dispose();
			}
			if(pImage!=null)
			{
				// make sure we have a style selected
				if( StyleManager.Styles.SelectedItem != null )
					StyleManager.Styles.SelectedItem.BackGround = Utility.ReSizeImage(Utility.PREVIEW_HEIGHT, Utility.PREVIEW_WIDTH, pImage);

				Preview.Image = pImage;
			}
			else
			{
				Preview.Image = null;
			}
			StyleManager.Styles.SelectedItem.BackGroundMoviePath=sImage;
			this.BackgroundMoviePath.Text = StyleManager.Styles.SelectedItem.BackGroundMovieFriendlyName;
		}

		/// <summary>
		/// Returns false if the dialog is not confirmed or the chosen file does not exist. filename
		/// is set either way.
		/// </summary>
		private static bool BrowseForMedia(ref string filename)
		{
			bool bResult = true;
			using(Interact.Design.SetMediaProperties mediaProperties = new Interact.Design.SetMediaProperties())
			{
				if(mediaProperties.openFileDialog.ShowDialog() != DialogResult.OK)
				{
					bResult = false;
				}
				// File.Exists returns false for an empty or null name, so a dialog that returned
				// no file also fails this check.
				filename = mediaProperties.openFileDialog.FileName;
				if(!System.IO.File.Exists(filename))
				{
					bResult = false;
				}
			}
			return bResult;
		}

		/// <summary>
		/// Clears the background image. The text box is emptied, and the preview falls back to the
		/// movie poster when a movie path exists, or to nothing. The selected style's BackGround
		/// and image path are then reset.
		/// </summary>
		private void buttonImageClear_Click(object sender, System.EventArgs e)
		{
			this.Background.Text = string.Empty;
			// if there is a movie then load the poster
			if( StyleManager.Styles.SelectedItem.BackGroundMoviePath.Length == 0 )
				Preview.Image = null;
			else
				LoadMoviePoster( StyleManager.Styles.SelectedItem.BackGroundMoviePath );

			Preview.Invalidate();
			StyleManager.Styles.SelectedItem.BackGround=null;
			StyleManager.Styles.SelectedItem.BackGroundImagePath=string.Empty;
		}

		/// <summary>
		/// Works like buttonImageClear_Click for the movie. An existing image is reloaded into the
		/// preview before the movie path is emptied.
		/// </summary>
		private void buttonMovieClear_Click(object sender, System.EventArgs e)
		{
			this.BackgroundMoviePath.Text = string.Empty;
			// if there is an image then reload it
			if( StyleManager.Styles.SelectedItem.BackGroundImagePath.Length == 0 )
				Preview.Image = null;
			else
				this.LoadImage( StyleManager.Styles.SelectedItem.BackGroundImagePath );

			Preview.Invalidate();
			StyleManager.Styles.SelectedItem.BackGround=null;
			StyleManager.Styles.SelectedItem.BackGroundMoviePath=string.Empty;
		}

		/// <summary>
		/// Runs the same save sequence as a style switch, so the final edits reach the selected
		/// style, then closes. buttonDone's DialogResult is OK, so a modal caller receives OK.
		/// </summary>
		private void buttonDone_Click(object sender, System.EventArgs e)
		{
			// save the previous style
			if( m_selectedTextStyle != null )
				UpdateSlideTextStyle( ref m_selectedTextStyle );

			SlideStyle selectedStyle = StyleManager.Styles.SelectedItem;
			if(selectedStyle != null)
			{
				this.UpdateData(selectedStyle);
				UpdateStyleBackgroundCache(selectedStyle);
				selectedStyle.Save();
			}
			this.Close();
		}

		/// <summary>
		/// Writes the non-text tabs into the selected style and repaints, but does not save it.
		/// Save happens on a style switch or on Done.
		/// </summary>
		private void fontQBody_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Ignored while controls are being filled.
			if( !this.bInitialized ) return;

			SlideStyle pStyle = StyleManager.Styles.SelectedItem;
			if(pStyle != null)
			{
				this.UpdateData(pStyle);
			}
			Preview.Invalidate();
		}

		/// <summary>
		/// Pixel offsets at 100% content, scaled like the font. Body sits at 20 × 0.8 = 16 px at
		/// 80%.
		/// </summary>
		private const float PIXEL_XOFFSET_CONTENT = 5F;
		/// <summary>
		/// Sets the heading's top offset. At 100% the heading lands at (int)(5 + 0.5) = 5 px below
		/// the content's top edge.
		/// </summary>
		private const float PIXEL_YOFFSET_CONTENT = 5F;
		private const float PIXEL_YOFFSET_BODY = 20F;
		/// <summary>
		/// Sets the answers line's top offset. At 50% it sits at (int)(45 × 0.5 + 0.5) = 23 px
		/// below the content's top edge.
		/// </summary>
		private const float PIXEL_YOFFSET_AP = 45F;
		/// <summary>
		/// Draws over the picture box after its image: the filter over the whole clip area, then
		/// the content rectangle with its own filter, then the three sample labels. Filters, size
		/// and location come from the controls, but fonts and colours come from pStyle. Text
		/// changes therefore show only after they are written into the style.
		/// </summary>
		private void Preview_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			SlideStyle pStyle = StyleManager.Styles.SelectedItem;
			if(pStyle != null)
			{
				// filled paint first and when we turn on+off actionpoint it only changes the opacity ivar
				//   instead of changing the enabled state ie. causes a repaint so we want the filter always painted
				Brush pFilterBrush = new SolidBrush( Color.FromArgb( (int)(Convert.ToDouble(numericUpDownFilterOpacity.Value.ToString()) * 255.0  + 0.5 ), this.colorPickerFilter.BackColor ) );
				try	{ e.Graphics.FillRectangle( pFilterBrush, e.ClipRectangle ); }
				finally	{ if(pFilterBrush!=null) pFilterBrush.Dispose(); }

				// these are use for drawing the content filter
				PointF ptContentOffset = PointF.Empty;
				// At 100% the content fills the box at offset 0,0. For the 115 × 86 box at 80%,
				// the content is 92 × 68.8. Centred it starts at (11.5, 8.6), bottom-middle at
				// (11.5, 17.2) and bottom-right at (23, 17.2); the left and top buttons keep 0 on
				// their axis.
				SizeF szContent = (SizeF)this.Preview.Size;

				// calculate the scalar based on the actual dimensions
				double nScalar = Convert.ToInt32(numericUpDownContentPercentage.Value)/100.0;
			
				// if the content percentage is 100%, there is no content filter
				if(Convert.ToInt32(numericUpDownContentPercentage.Value) < 100)
				{
					// calculate the dimensions of the content (based on the percentage)
					szContent = new SizeF((float)(this.Preview.Width*nScalar), (float)(this.Preview.Height*nScalar));

					// calculate the offset based on the content alignment property
					if(radioButtonCenter.Checked || radioButtonBottomMiddle.Checked)
						ptContentOffset.X = (Preview.Width - szContent.Width)/2;
					else if (radioButtonBottomRight.Checked || radioButtonTopRight.Checked)
						ptContentOffset.X = Preview.Width - szContent.Width;

					// calculate the offset based on the content alignment property
					if(radioButtonCenter.Checked)
						ptContentOffset.Y = (Preview.Height - szContent.Height)/2;
					else if (radioButtonBottomRight.Checked || radioButtonBottomMiddle.Checked || radioButtonBottomLeft.Checked)
						ptContentOffset.Y = Preview.Height - szContent.Height;
				}

				// draw the content filter
				if( Convert.ToDouble(numericUpDownContentFilterOpacity.Value) > 0.01 )
				{
					// This is drawn only above 0.01, so the control's minimum turns the content
					// filter off. Rounding adds 0.5 before truncating, so 11.5 becomes 12 and 68.8
					// becomes 69.
					Brush pContentFilterBrush = new SolidBrush( Color.FromArgb( (int)(Convert.ToDouble(numericUpDownContentFilterOpacity.Value.ToString()) * 255.0  + 0.5 ), this.lorvatorColorPickerContentFilterColor.BackColor ) );
					try	{ e.Graphics.FillRectangle( pContentFilterBrush, new Rectangle( (int)(ptContentOffset.X+0.5), (int)(ptContentOffset.Y+0.5), (int)(szContent.Width+0.5), (int)(szContent.Height+0.5) ) ); }
					finally	{ if(pContentFilterBrush!=null) pContentFilterBrush.Dispose(); }
				}

				// calculate the font size based on the percentage
				float fFontSize = PREVIEW_FONT_SIZE;
				// The preview font is PREVIEW_FONT_SIZE / 5, scaled by content size. That is 7.2
				// at 100% and 36 × 0.8 / 5 = 5.76 at 80%.
				if(Convert.ToInt32(numericUpDownContentPercentage.Value) < 100)
					fFontSize *= (float)nScalar;

				String sTitle = "Heading";
				Font fontHeading = new Lorvator.Utility.FontInfo(pStyle.Heading.FontFamily, fFontSize/5, pStyle.Heading.FontStyle).CreateFont();
				try
				{
					SizeF sz = e.Graphics.MeasureString(sTitle, fontHeading);
					// The heading is centred across the content width, not the whole preview.
					float xOffset = (float)((szContent.Width - sz.Width) / 2);
					// The heading is drawn in pStyle.Heading.Color whether or not its apply flags
					// are set. At 100%, a 20 px wide heading in the 115 px box starts at x =
					// (int)(47.5 + 0.5) = 48.
					TextRenderer.DrawText(e.Graphics, "Heading", fontHeading, new Point( (int)(ptContentOffset.X+xOffset+0.5), (int)(ptContentOffset.Y + PIXEL_YOFFSET_CONTENT*nScalar+0.5)), pStyle.Heading.Color, TextFormatFlags.VerticalCenter);
				}
				finally
				{
					if(fontHeading!=null) fontHeading.Dispose();
				}

				// draw the small text
				Font fontSmall = new Lorvator.Utility.FontInfo(pStyle.Body.FontFamily, fFontSize/5, pStyle.Body.FontStyle).CreateFont();
				try
				{
					// Body and answers start PIXEL_XOFFSET_CONTENT × scale from the content's left
					// edge: 5 px at 100% and (int)(2.5 + 0.5) = 3 px at 50%.
					TextRenderer.DrawText(e.Graphics, "Question", fontSmall, new Point( (int)(ptContentOffset.X+PIXEL_XOFFSET_CONTENT*nScalar+0.5), (int)(ptContentOffset.Y + PIXEL_YOFFSET_BODY*nScalar+0.5)), pStyle.Body.Color, TextFormatFlags.VerticalCenter);
				}
				finally
				{
					if(fontSmall!=null) fontSmall.Dispose();
				}

				// draw the actionpoint label
				Font fontActionPoint = new Lorvator.Utility.FontInfo(pStyle.AnswerChoices.FontFamily, fFontSize/5, pStyle.AnswerChoices.FontStyle).CreateFont();
				try
				{
					TextRenderer.DrawText(e.Graphics, "Answers", fontActionPoint, new Point ( (int)(ptContentOffset.X+PIXEL_XOFFSET_CONTENT*nScalar+0.5), (int)(ptContentOffset.Y + PIXEL_YOFFSET_AP*nScalar+0.5)), pStyle.AnswerChoices.Color, TextFormatFlags.VerticalCenter);
				}
				finally
				{
					if(fontActionPoint!=null) fontActionPoint.Dispose();
				}
			}
		}

		/// <summary>
		/// Only the preview changes here. The style's BackGroundColor is written by UpdateData.
		/// </summary>
		private void ColorBackGround_ColorChanged(object sender, System.EventArgs e)
		{
			Preview.BackColor = colorBackground.BackColor;
			Preview.Invalidate();
		}

		/// <summary>
		/// Also wired to the content filter opacity control.
		/// </summary>
		private void numericUpDownFilterOpacity_ValueChanged(object sender, System.EventArgs e)
		{
			// It only repaints, and only while a style is selected, because Preview_Paint reads
			// the opacity values straight from the controls.
			SlideStyle pStyle = StyleManager.Styles.SelectedItem;
			if(pStyle == null)
			{
				return;
			}
			Preview.Invalidate();
		}

		/// <summary>
		/// Also wired to the six location buttons, the content size control and the content filter
		/// colour picker, all of which only need a repaint.
		/// </summary>
		private void colorPickerFilter_ColorChanged(object sender, System.EventArgs e)
		{
			Preview.Invalidate();
		}

        #region Section - Lorvator Categories implementation

        /// <summary>
        /// Only items whose state differs are changed, so ItemCheck fires only for real changes.
        /// </summary>
        private void SetAllCategories(bool bVal)
        {
            // Each SetItemChecked raises checkedListBoxCategories_ItemCheck, which keeps the "All"
            // box in step.
            for (int i = 0; i < this.checkedListBoxCategories.Items.Count; i++)
            {
                if (bVal != this.checkedListBoxCategories.GetItemChecked(i))
                {
                    this.checkedListBoxCategories.SetItemChecked(i, bVal);
                }
            }
        }

        public Interact.Design.StyleCategoryCollection Categories
        {
            get
            {
                Interact.Design.StyleCategoryCollection categories = new Interact.Design.StyleCategoryCollection();

                // When every category is checked, the style stores the single entry "All" rather
                // than each name. With 3 of 3 checked the result is {"All"}; with 2 of 3 it holds
                // those two names. An empty list also yields "All", because 0 < 0 is false.
                if (this.checkedListBoxCategories.CheckedItems.Count < this.checkedListBoxCategories.Items.Count)
                {
                    for (int i = 0; i < this.checkedListBoxCategories.CheckedItems.Count; i++)
                        categories.Add(this.checkedListBoxCategories.CheckedItems[i].ToString());
                }
                else
                {
                    categories.Add("All");
                }

                return categories;
            }
            // Applies a stored category list to the checklist. It starts from all unchecked, so
            // checks from the previous style do not remain.
            set
            {
                this.SetAllCategories(false);
                // An empty list leaves every item unchecked and the "All" box cleared.
                if (value.Count == 0)
                {
                    this.checkBoxAllCategories.Checked = false;
                    return;
                }

                // "All" is recognised only as the first entry. Names that are no longer in the
                // list are skipped without error.
                bool bAll = value[0].Equals("All");

                // Example: {"Red", "Blue"} with "Blue" no longer listed checks only "Red", while
                // {"All", "Red"} checks everything.
                if (bAll == false)
                {
                    for (int i = 0; i < value.Count; i++)
                    {
                        String item = value[i];
                        int index = this.checkedListBoxCategories.Items.IndexOf(item);
                        if (index != -1)
                            this.checkedListBoxCategories.SetItemChecked(index, true);
                    }
                }
                else
                    this.SetAllCategories(bAll);
            }
        }

        private void checkBoxAllCategories_CheckedChanged(object sender, System.EventArgs e)
        {
            // Only checking "All" acts. Unchecking it leaves the list as it is.
            if (this.checkBoxAllCategories.Checked)
                this.SetAllCategories(this.checkBoxAllCategories.Checked);
        }

        /// <summary>
        /// Any check at all clears the list; only an empty list checks everything. With 2 of 5
        /// checked, one click clears all five and a second click checks them.
        /// </summary>
        private void buttonToggleAllCategories_Click(object sender, System.EventArgs e)
        {
            if (this.checkedListBoxCategories.CheckedItems.Count > 0)
            {
                this.SetAllCategories(false);
                return;
            }

            this.SetAllCategories(true);
        }

        private void checkedListBoxCategories_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            // ItemCheck is raised before the check state changes, so CheckedItems.Count does not
            // yet include the item being checked. For example, with 4 items and 3 checked,
            // checking the fourth gives 3 + 1 == 4. That checks and locks "All".
            if (e.CurrentValue == CheckState.Unchecked && e.NewValue == CheckState.Checked && this.checkedListBoxCategories.CheckedItems.Count + 1 == this.checkedListBoxCategories.Items.Count)
            {
                if (false == this.checkBoxAllCategories.Checked )
                    this.checkBoxAllCategories.Checked = true;

                this.checkBoxAllCategories.Enabled = false;
            }
            else if (e.CurrentValue == CheckState.Checked && e.NewValue == CheckState.Unchecked && this.checkBoxAllCategories.Checked)
            {
                // Setting Checked to false raises checkBoxAllCategories_CheckedChanged, which
                // ignores unchecking, so the other items keep their checks.
                this.checkBoxAllCategories.Checked = false;
                this.checkBoxAllCategories.Enabled = true;
            }
        }

        /// <summary>
        /// Opens the category editor on the shared collection. On OK, its list replaces the shared
        /// one, is saved, and rebuilds the checklist.
        /// </summary>
        private void linkLabelEditCategories_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            Interact.Design.FormCategories f = new Interact.Design.FormCategories();
            f.Categories = Interact.Design.StyleCategoryCollection.SharedInstance;
            if (f.ShowDialog() == DialogResult.Cancel)
                return;

            // The shared list is replaced, saved, and the checklist rebuilt. Checks are then
            // restored from the selected style's stored categories, so names that were removed
            // drop out.
            Interact.Design.StyleCategoryCollection.SharedInstance.Clear();
            System.Collections.Specialized.StringCollection user = f.Categories;
            String[] items = new String[user.Count];
            user.CopyTo(items, 0);
            Interact.Design.StyleCategoryCollection.SharedInstance.AddRange(items);

            //Save all the categories
            Interact.Design.StyleCategoryCollection categories = Interact.Design.StyleCategoryCollection.SharedInstance;
            categories.Save();

            //Update the UI
            items = new String[categories.Count];
            categories.CopyTo(items, 0);
            this.checkedListBoxCategories.Items.Clear();
            this.checkedListBoxCategories.Items.AddRange(items);

            //Update the current style if any.
            this.Categories = StyleManager.Styles.SelectedItem.Categories;
        }

        #endregion // Section - Lorvator Categories implementation

		/// <summary>
		/// Packages the styles into a chosen .qsp file through StyleManager.PackageStyles; the
		/// controls are not written into the selected style first. Any exception, including one
		/// from the dialog, goes to the trace output and is not shown.
		/// </summary>
		private void buttonExportStyles_Click(object sender, System.EventArgs e)
		{
			try
			{				
				using (SaveFileDialog save = new SaveFileDialog())
				{
					save.Filter = "Lorvator Style Packages (qsp)|*.qsp";
					save.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
					save.FileName = "Styles.qsp";

					if (save.ShowDialog() == DialogResult.OK)
					{
						Interact.Design.Styles.StyleManager.PackageStyles( save.FileName );
					}
				}
			}
			catch(Exception ex )
			{
				System.Diagnostics.Trace.WriteLine(ex.ToString());
			}

		}

		/// <summary>
		/// Imports styles from a chosen .qsp file through StyleManager.ImportStyles, passing false
		/// as its second argument.
		/// </summary>
		private void buttonImport_Click(object sender, System.EventArgs e)
		{
			using (OpenFileDialog open = new OpenFileDialog())
			{
				open.RestoreDirectory = true;
				open.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
				open.Filter = "Lorvator Actionpoint Archives (qsp)|*.qsp";

				if (open.ShowDialog() == DialogResult.OK)
				{
					// The filter does not stop a typed name with another extension, so the
					// extension is checked again.
					string ext = System.IO.Path.GetExtension( open.FileName ).ToLower();
					// ToLower makes the test case-insensitive, so "Styles.QSP" gives ".qsp" and is
					// accepted.
					if( ext == ".qsp" )
					{
						Interact.Design.Styles.StyleManager.ImportStyles( open.FileName, false );
					}
					else
					{
						MessageBox.Show( this, "Only files with a .qsp extension can be imported" );
					}
				}
			}
		}

		/// <summary>
		/// components holds the tooltip and the pickers and font selector constructed with it.
		/// base.Dispose releases the child controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}


		#region Windows Controls
		private System.Windows.Forms.GroupBox groupBoxStyleInformation;
		private System.Windows.Forms.Label labelName;
		/// <summary>
		/// Entries are SlideStyle objects kept at the same indices as StyleManager.Styles.
		/// SetEditControlsEnabled treats entry 0 as read-only.
		/// </summary>
		private System.Windows.Forms.ComboBox StylesCombo;
		private System.Windows.Forms.Button buttonDeleteStyle;
		private System.Windows.Forms.Button buttonNewStyle;
		private System.Windows.Forms.GroupBox groupBoxSample;
		/// <summary>
		/// Painted by Preview_Paint after its image. Settings handlers refresh the sample by
		/// calling Invalidate on it.
		/// </summary>
		private System.Windows.Forms.PictureBox Preview;
		private System.Windows.Forms.Label label1Settings;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Disabled when no style exists. SetEditControlsEnabled works on its pages' children
		/// rather than on the tab control itself.
		/// </summary>
		private System.Windows.Forms.TabControl tabControlMain;
		private System.Windows.Forms.TabPage tabPageText;
		private System.Windows.Forms.TabPage tabPageBackground;
		private System.Windows.Forms.Button buttonDone;
		private System.Windows.Forms.TabPage tabPageShapes;
		private System.Windows.Forms.CheckBox checkBoxBackImage;
		private System.Windows.Forms.Label labelBackgroundApply;
		private System.Windows.Forms.ToolTip toolTip1;
		private Interact.Design.Tools.ObjectPalettes.LorvatorColorPicker colorPickerFilter;
		private Interact.Design.Tools.ObjectPalettes.LorvatorColorPicker colorBackground;
		private Interact.Design.Tools.ObjectPalettes.LorvatorColorPicker ColorShape;
		private System.Windows.Forms.Label labelContentSize;
		private System.Windows.Forms.Label labelFilterColor;
		private System.Windows.Forms.CheckBox checkBoxBackColor;
		private System.Windows.Forms.CheckBox checkBoxBackMovie;
		private System.Windows.Forms.TextBox BackgroundMoviePath;
		private System.Windows.Forms.Button buttonMovieClear;
		private System.Windows.Forms.Button buttonOpenMovie;
		private System.Windows.Forms.Button buttonImageClear;
		private System.Windows.Forms.Button buttonOpenImage;
		private System.Windows.Forms.TextBox Background;
		private System.Windows.Forms.NumericUpDown numericUpDownFilterOpacity;
		private System.Windows.Forms.Label labelFilterOpacity;
		/// <summary>
		/// Ranges from a minimum of 50 to the default maximum of 100. Preview_Paint scales content
		/// and fonts by value / 100.
		/// </summary>
		private System.Windows.Forms.NumericUpDown numericUpDownContentPercentage;
		private System.Windows.Forms.GroupBox groupBoxContentLocation;
		private System.Windows.Forms.RadioButton radioButtonCenter;
		private System.Windows.Forms.RadioButton radioButtonBottomRight;
		private System.Windows.Forms.RadioButton radioButtonBottomMiddle;
		/// <summary>
		/// Holds free text. UpdateData keeps the stored width when the text does not parse as a
		/// whole number.
		/// </summary>
		private System.Windows.Forms.TextBox ShapeSize;
		private System.Windows.Forms.CheckBox checkBoxShapeColor;
		private System.Windows.Forms.CheckBox checkBoxShapeThickness;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		/// <summary>
		/// Holds the current style's three SlideTextStyle objects in the order Heading, Body,
		/// AnswerChoices.
		/// </summary>
		private System.Windows.Forms.ListBox listBoxTextTypes;
		private System.Windows.Forms.Label labelTextType;
		private System.Windows.Forms.GroupBox groupBoxAttributes;
		private System.Windows.Forms.CheckBox checkBoxStyle;
		private System.Windows.Forms.CheckBox checkBoxAccentColor;
		private System.Windows.Forms.CheckBox checkBoxColor;
		private System.Windows.Forms.CheckBox checkBoxFontFamily;
		private Interact.Design.Tools.ObjectPalettes.LorvatorColorPicker lorvatorColorPickerAccent;
		private System.Windows.Forms.CheckBox checkUnderH;
		private System.Windows.Forms.CheckBox checkItalicH;
		private System.Windows.Forms.CheckBox checkBoldH;
		private Interact.Design.Tools.ObjectPalettes.LorvatorColorPicker lorvatorColorPickerTextColor;
		/// <summary>
		/// One selector serves whichever text type is selected in listBoxTextTypes.
		/// </summary>
		private FontComboBox fontHeading;
		private Interact.Design.Tools.ObjectPalettes.LorvatorColorPicker ColorBorder;
		private System.Windows.Forms.CheckBox checkBoxShapeBorderColor;
		private System.Windows.Forms.NumericUpDown numericUpDownContentFilterOpacity;
		private System.Windows.Forms.Label labelContentFilterOpacity;
		private System.Windows.Forms.Label labelContentFilterColor;
		private Interact.Design.Tools.ObjectPalettes.LorvatorColorPicker lorvatorColorPickerContentFilterColor;
		private Button buttonExportStyles;
		private Button buttonImport;

		// Lorvator Categories
		private TabPage tabPageCategories;
		private Button buttonToggleAllCategories;
		/// <summary>
		/// Checked and disabled by checkedListBoxCategories_ItemCheck when every item becomes
		/// checked.
		/// </summary>
		private CheckBox checkBoxAllCategories;
		/// <summary>
		/// CheckOnClick makes a single click toggle an item and raise ItemCheck.
		/// </summary>
		private CheckedListBox checkedListBoxCategories;
		private LinkLabel linkLabelEditCategories;
		private Button buttonDuplicateStyle;
		/// <summary>
		/// The six location buttons share groupBoxContentLocation, so checking one clears the
		/// others.
		/// </summary>
		private RadioButton radioButtonBottomLeft;
		private RadioButton radioButtonTopRight;
		private RadioButton radioButtonTopLeft;

		#endregion // Windows Controls
        #region Windows Form Designer generated code
        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupBoxStyleInformation = new System.Windows.Forms.GroupBox();
			this.buttonDuplicateStyle = new System.Windows.Forms.Button();
			this.buttonImport = new System.Windows.Forms.Button();
			this.buttonExportStyles = new System.Windows.Forms.Button();
			this.buttonDeleteStyle = new System.Windows.Forms.Button();
			this.buttonNewStyle = new System.Windows.Forms.Button();
			this.StylesCombo = new System.Windows.Forms.ComboBox();
			this.labelName = new System.Windows.Forms.Label();
			this.groupBoxSample = new System.Windows.Forms.GroupBox();
			this.Preview = new System.Windows.Forms.PictureBox();
			this.label1Settings = new System.Windows.Forms.Label();
			this.tabControlMain = new System.Windows.Forms.TabControl();
			this.tabPageText = new System.Windows.Forms.TabPage();
			this.groupBoxAttributes = new System.Windows.Forms.GroupBox();
			this.checkBoxStyle = new System.Windows.Forms.CheckBox();
			this.checkBoxAccentColor = new System.Windows.Forms.CheckBox();
			this.checkBoxColor = new System.Windows.Forms.CheckBox();
			this.checkBoxFontFamily = new System.Windows.Forms.CheckBox();
			this.lorvatorColorPickerAccent = new Interact.Design.Tools.ObjectPalettes.LorvatorColorPicker(this.components);
			this.checkUnderH = new System.Windows.Forms.CheckBox();
			this.checkItalicH = new System.Windows.Forms.CheckBox();
			this.checkBoldH = new System.Windows.Forms.CheckBox();
			this.lorvatorColorPickerTextColor = new Interact.Design.Tools.ObjectPalettes.LorvatorColorPicker(this.components);
			this.fontHeading = new Interact.Design.Styles.FontComboBox(this.components);
			this.listBoxTextTypes = new System.Windows.Forms.ListBox();
			this.labelTextType = new System.Windows.Forms.Label();
			this.tabPageBackground = new System.Windows.Forms.TabPage();
			this.numericUpDownContentFilterOpacity = new System.Windows.Forms.NumericUpDown();
			this.labelContentFilterOpacity = new System.Windows.Forms.Label();
			this.labelContentFilterColor = new System.Windows.Forms.Label();
			this.groupBoxContentLocation = new System.Windows.Forms.GroupBox();
			this.radioButtonTopLeft = new System.Windows.Forms.RadioButton();
			this.radioButtonTopRight = new System.Windows.Forms.RadioButton();
			this.radioButtonBottomLeft = new System.Windows.Forms.RadioButton();
			this.radioButtonBottomRight = new System.Windows.Forms.RadioButton();
			this.radioButtonBottomMiddle = new System.Windows.Forms.RadioButton();
			this.radioButtonCenter = new System.Windows.Forms.RadioButton();
			this.numericUpDownContentPercentage = new System.Windows.Forms.NumericUpDown();
			this.numericUpDownFilterOpacity = new System.Windows.Forms.NumericUpDown();
			this.labelFilterOpacity = new System.Windows.Forms.Label();
			this.buttonMovieClear = new System.Windows.Forms.Button();
			this.buttonOpenMovie = new System.Windows.Forms.Button();
			this.BackgroundMoviePath = new System.Windows.Forms.TextBox();
			this.buttonImageClear = new System.Windows.Forms.Button();
			this.buttonOpenImage = new System.Windows.Forms.Button();
			this.Background = new System.Windows.Forms.TextBox();
			this.labelContentSize = new System.Windows.Forms.Label();
			this.labelFilterColor = new System.Windows.Forms.Label();
			this.checkBoxBackColor = new System.Windows.Forms.CheckBox();
			this.checkBoxBackMovie = new System.Windows.Forms.CheckBox();
			this.checkBoxBackImage = new System.Windows.Forms.CheckBox();
			this.labelBackgroundApply = new System.Windows.Forms.Label();
			this.lorvatorColorPickerContentFilterColor = new Interact.Design.Tools.ObjectPalettes.LorvatorColorPicker(this.components);
			this.colorPickerFilter = new Interact.Design.Tools.ObjectPalettes.LorvatorColorPicker(this.components);
			this.colorBackground = new Interact.Design.Tools.ObjectPalettes.LorvatorColorPicker(this.components);
			this.tabPageShapes = new System.Windows.Forms.TabPage();
			this.ColorBorder = new Interact.Design.Tools.ObjectPalettes.LorvatorColorPicker(this.components);
			this.checkBoxShapeBorderColor = new System.Windows.Forms.CheckBox();
			this.ShapeSize = new System.Windows.Forms.TextBox();
			this.checkBoxShapeColor = new System.Windows.Forms.CheckBox();
			this.checkBoxShapeThickness = new System.Windows.Forms.CheckBox();
			this.ColorShape = new Interact.Design.Tools.ObjectPalettes.LorvatorColorPicker(this.components);
			this.tabPageCategories = new System.Windows.Forms.TabPage();
			this.linkLabelEditCategories = new System.Windows.Forms.LinkLabel();
			this.buttonToggleAllCategories = new System.Windows.Forms.Button();
			this.checkBoxAllCategories = new System.Windows.Forms.CheckBox();
			this.checkedListBoxCategories = new System.Windows.Forms.CheckedListBox();
			this.buttonDone = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.groupBoxStyleInformation.SuspendLayout();
			this.groupBoxSample.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Preview)).BeginInit();
			this.tabControlMain.SuspendLayout();
			this.tabPageText.SuspendLayout();
			this.groupBoxAttributes.SuspendLayout();
			this.tabPageBackground.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownContentFilterOpacity)).BeginInit();
			this.groupBoxContentLocation.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownContentPercentage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownFilterOpacity)).BeginInit();
			this.tabPageShapes.SuspendLayout();
			this.tabPageCategories.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxStyleInformation
			// 
			this.groupBoxStyleInformation.Controls.Add(this.buttonDuplicateStyle);
			this.groupBoxStyleInformation.Controls.Add(this.buttonImport);
			this.groupBoxStyleInformation.Controls.Add(this.buttonExportStyles);
			this.groupBoxStyleInformation.Controls.Add(this.buttonDeleteStyle);
			this.groupBoxStyleInformation.Controls.Add(this.buttonNewStyle);
			this.groupBoxStyleInformation.Controls.Add(this.StylesCombo);
			this.groupBoxStyleInformation.Controls.Add(this.labelName);
			this.groupBoxStyleInformation.Location = new System.Drawing.Point(8, 8);
			this.groupBoxStyleInformation.Name = "groupBoxStyleInformation";
			this.groupBoxStyleInformation.Size = new System.Drawing.Size(336, 111);
			this.groupBoxStyleInformation.TabIndex = 0;
			this.groupBoxStyleInformation.TabStop = false;
			this.groupBoxStyleInformation.Text = "Style Information";
			// 
			// buttonDuplicateStyle
			// 
			this.buttonDuplicateStyle.Location = new System.Drawing.Point(12, 80);
			this.buttonDuplicateStyle.Name = "buttonDuplicateStyle";
			this.buttonDuplicateStyle.Size = new System.Drawing.Size(75, 23);
			this.buttonDuplicateStyle.TabIndex = 6;
			this.buttonDuplicateStyle.Text = "Duplicate...";
			this.buttonDuplicateStyle.UseVisualStyleBackColor = true;
			this.buttonDuplicateStyle.Click += new System.EventHandler(this.buttonDuplicateStyle_Click);
			// 
			// buttonImport
			// 
			this.buttonImport.Location = new System.Drawing.Point(255, 51);
			this.buttonImport.Name = "buttonImport";
			this.buttonImport.Size = new System.Drawing.Size(75, 23);
			this.buttonImport.TabIndex = 5;
			this.buttonImport.Text = "Import...";
			this.toolTip1.SetToolTip(this.buttonImport, "Import Styles");
			this.buttonImport.UseVisualStyleBackColor = true;
			this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
			// 
			// buttonExportStyles
			// 
			this.buttonExportStyles.Location = new System.Drawing.Point(174, 51);
			this.buttonExportStyles.Name = "buttonExportStyles";
			this.buttonExportStyles.Size = new System.Drawing.Size(75, 23);
			this.buttonExportStyles.TabIndex = 4;
			this.buttonExportStyles.Text = "Export...";
			this.toolTip1.SetToolTip(this.buttonExportStyles, "Export All Styles");
			this.buttonExportStyles.UseVisualStyleBackColor = true;
			this.buttonExportStyles.Click += new System.EventHandler(this.buttonExportStyles_Click);
			// 
			// buttonDeleteStyle
			// 
			this.buttonDeleteStyle.Location = new System.Drawing.Point(93, 51);
			this.buttonDeleteStyle.Name = "buttonDeleteStyle";
			this.buttonDeleteStyle.Size = new System.Drawing.Size(75, 23);
			this.buttonDeleteStyle.TabIndex = 3;
			this.buttonDeleteStyle.Text = "Delete";
			this.buttonDeleteStyle.UseVisualStyleBackColor = true;
			this.buttonDeleteStyle.Click += new System.EventHandler(this.buttonDeleteStyle_Click);
			// 
			// buttonNewStyle
			// 
			this.buttonNewStyle.Location = new System.Drawing.Point(12, 51);
			this.buttonNewStyle.Name = "buttonNewStyle";
			this.buttonNewStyle.Size = new System.Drawing.Size(75, 23);
			this.buttonNewStyle.TabIndex = 2;
			this.buttonNewStyle.Text = "New...";
			this.buttonNewStyle.UseVisualStyleBackColor = true;
			this.buttonNewStyle.Click += new System.EventHandler(this.buttonNewStyle_Click);
			// 
			// StylesCombo
			// 
			this.StylesCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.StylesCombo.FormattingEnabled = true;
			this.StylesCombo.Location = new System.Drawing.Point(48, 24);
			this.StylesCombo.Name = "StylesCombo";
			this.StylesCombo.Size = new System.Drawing.Size(264, 21);
			this.StylesCombo.TabIndex = 1;
			this.StylesCombo.SelectedIndexChanged += new System.EventHandler(this.StylesCombo_SelectedIndexChanged);
			// 
			// labelName
			// 
			this.labelName.AutoSize = true;
			this.labelName.Location = new System.Drawing.Point(8, 26);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(35, 13);
			this.labelName.TabIndex = 0;
			this.labelName.Text = "Name";
			// 
			// groupBoxSample
			// 
			this.groupBoxSample.Controls.Add(this.Preview);
			this.groupBoxSample.Location = new System.Drawing.Point(360, 8);
			this.groupBoxSample.Name = "groupBoxSample";
			this.groupBoxSample.Size = new System.Drawing.Size(192, 111);
			this.groupBoxSample.TabIndex = 4;
			this.groupBoxSample.TabStop = false;
			this.groupBoxSample.Text = "Sample";
			// 
			// Preview
			// 
			this.Preview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Preview.Location = new System.Drawing.Point(43, 17);
			this.Preview.Name = "Preview";
			this.Preview.Size = new System.Drawing.Size(115, 86);
			this.Preview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.Preview.TabIndex = 5;
			this.Preview.TabStop = false;
			this.Preview.Paint += new System.Windows.Forms.PaintEventHandler(this.Preview_Paint);
			// 
			// label1Settings
			// 
			this.label1Settings.AutoSize = true;
			this.label1Settings.Location = new System.Drawing.Point(5, 143);
			this.label1Settings.Name = "label1Settings";
			this.label1Settings.Size = new System.Drawing.Size(45, 13);
			this.label1Settings.TabIndex = 5;
			this.label1Settings.Text = "Settings";
			// 
			// tabControlMain
			// 
			this.tabControlMain.Controls.Add(this.tabPageText);
			this.tabControlMain.Controls.Add(this.tabPageBackground);
			this.tabControlMain.Controls.Add(this.tabPageShapes);
			this.tabControlMain.Controls.Add(this.tabPageCategories);
			this.tabControlMain.Location = new System.Drawing.Point(8, 159);
			this.tabControlMain.Name = "tabControlMain";
			this.tabControlMain.SelectedIndex = 0;
			this.tabControlMain.Size = new System.Drawing.Size(544, 260);
			this.tabControlMain.TabIndex = 6;
			this.toolTip1.SetToolTip(this.tabControlMain, "labelBackgroundApply");
			// 
			// tabPageText
			// 
			this.tabPageText.BackColor = System.Drawing.Color.WhiteSmoke;
			this.tabPageText.Controls.Add(this.groupBoxAttributes);
			this.tabPageText.Controls.Add(this.listBoxTextTypes);
			this.tabPageText.Controls.Add(this.labelTextType);
			this.tabPageText.Location = new System.Drawing.Point(4, 22);
			this.tabPageText.Name = "tabPageText";
			this.tabPageText.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageText.Size = new System.Drawing.Size(536, 234);
			this.tabPageText.TabIndex = 0;
			this.tabPageText.Text = "Text";
			this.tabPageText.UseVisualStyleBackColor = true;
			// 
			// groupBoxAttributes
			// 
			this.groupBoxAttributes.Controls.Add(this.checkBoxStyle);
			this.groupBoxAttributes.Controls.Add(this.checkBoxAccentColor);
			this.groupBoxAttributes.Controls.Add(this.checkBoxColor);
			this.groupBoxAttributes.Controls.Add(this.checkBoxFontFamily);
			this.groupBoxAttributes.Controls.Add(this.lorvatorColorPickerAccent);
			this.groupBoxAttributes.Controls.Add(this.checkUnderH);
			this.groupBoxAttributes.Controls.Add(this.checkItalicH);
			this.groupBoxAttributes.Controls.Add(this.checkBoldH);
			this.groupBoxAttributes.Controls.Add(this.lorvatorColorPickerTextColor);
			this.groupBoxAttributes.Controls.Add(this.fontHeading);
			this.groupBoxAttributes.Location = new System.Drawing.Point(6, 68);
			this.groupBoxAttributes.Name = "groupBoxAttributes";
			this.groupBoxAttributes.Size = new System.Drawing.Size(524, 133);
			this.groupBoxAttributes.TabIndex = 54;
			this.groupBoxAttributes.TabStop = false;
			this.groupBoxAttributes.Text = "Applied Attributes";
			// 
			// checkBoxStyle
			// 
			this.checkBoxStyle.AutoSize = true;
			this.checkBoxStyle.Location = new System.Drawing.Point(451, 19);
			this.checkBoxStyle.Name = "checkBoxStyle";
			this.checkBoxStyle.Size = new System.Drawing.Size(49, 17);
			this.checkBoxStyle.TabIndex = 63;
			this.checkBoxStyle.Text = "Style";
			this.checkBoxStyle.UseVisualStyleBackColor = true;
			// 
			// checkBoxAccentColor
			// 
			this.checkBoxAccentColor.AutoSize = true;
			this.checkBoxAccentColor.Location = new System.Drawing.Point(358, 19);
			this.checkBoxAccentColor.Name = "checkBoxAccentColor";
			this.checkBoxAccentColor.Size = new System.Drawing.Size(87, 17);
			this.checkBoxAccentColor.TabIndex = 62;
			this.checkBoxAccentColor.Text = "Accent Color";
			this.checkBoxAccentColor.UseVisualStyleBackColor = true;
			// 
			// checkBoxColor
			// 
			this.checkBoxColor.AutoSize = true;
			this.checkBoxColor.Location = new System.Drawing.Point(295, 19);
			this.checkBoxColor.Name = "checkBoxColor";
			this.checkBoxColor.Size = new System.Drawing.Size(50, 17);
			this.checkBoxColor.TabIndex = 61;
			this.checkBoxColor.Text = "Color";
			this.checkBoxColor.UseVisualStyleBackColor = true;
			// 
			// checkBoxFontFamily
			// 
			this.checkBoxFontFamily.AutoSize = true;
			this.checkBoxFontFamily.Location = new System.Drawing.Point(6, 19);
			this.checkBoxFontFamily.Name = "checkBoxFontFamily";
			this.checkBoxFontFamily.Size = new System.Drawing.Size(79, 17);
			this.checkBoxFontFamily.TabIndex = 60;
			this.checkBoxFontFamily.Text = "Font Family";
			this.checkBoxFontFamily.UseVisualStyleBackColor = true;
			// 
			// lorvatorColorPickerAccent
			// 
			this.lorvatorColorPickerAccent.BackColor = System.Drawing.Color.CornflowerBlue;
			this.lorvatorColorPickerAccent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lorvatorColorPickerAccent.Location = new System.Drawing.Point(358, 38);
			this.lorvatorColorPickerAccent.Name = "lorvatorColorPickerAccent";
			this.lorvatorColorPickerAccent.Size = new System.Drawing.Size(60, 21);
			this.lorvatorColorPickerAccent.TabIndex = 59;
			this.lorvatorColorPickerAccent.Text = "Test";
			// 
			// checkUnderH
			// 
			this.checkUnderH.Appearance = System.Windows.Forms.Appearance.Button;
			this.checkUnderH.AutoSize = true;
			this.checkUnderH.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.checkUnderH.Location = new System.Drawing.Point(494, 36);
			this.checkUnderH.Name = "checkUnderH";
			this.checkUnderH.Size = new System.Drawing.Size(25, 23);
			this.checkUnderH.TabIndex = 58;
			this.checkUnderH.Text = "U";
			this.checkUnderH.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.checkUnderH.UseVisualStyleBackColor = true;
			// 
			// checkItalicH
			// 
			this.checkItalicH.Appearance = System.Windows.Forms.Appearance.Button;
			this.checkItalicH.AutoSize = true;
			this.checkItalicH.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.checkItalicH.Location = new System.Drawing.Point(475, 36);
			this.checkItalicH.Name = "checkItalicH";
			this.checkItalicH.Size = new System.Drawing.Size(20, 23);
			this.checkItalicH.TabIndex = 57;
			this.checkItalicH.Text = "I";
			this.checkItalicH.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.checkItalicH.UseVisualStyleBackColor = true;
			// 
			// checkBoldH
			// 
			this.checkBoldH.Appearance = System.Windows.Forms.Appearance.Button;
			this.checkBoldH.AutoSize = true;
			this.checkBoldH.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.checkBoldH.Location = new System.Drawing.Point(451, 36);
			this.checkBoldH.Name = "checkBoldH";
			this.checkBoldH.Size = new System.Drawing.Size(25, 23);
			this.checkBoldH.TabIndex = 54;
			this.checkBoldH.Text = "B";
			this.checkBoldH.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.checkBoldH.UseVisualStyleBackColor = true;
			// 
			// lorvatorColorPickerTextColor
			// 
			this.lorvatorColorPickerTextColor.BackColor = System.Drawing.Color.CornflowerBlue;
			this.lorvatorColorPickerTextColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lorvatorColorPickerTextColor.Location = new System.Drawing.Point(295, 38);
			this.lorvatorColorPickerTextColor.Name = "lorvatorColorPickerTextColor";
			this.lorvatorColorPickerTextColor.Size = new System.Drawing.Size(60, 21);
			this.lorvatorColorPickerTextColor.TabIndex = 56;
			this.lorvatorColorPickerTextColor.Text = "Test";
			// 
			// fontHeading
			// 
			this.fontHeading.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.fontHeading.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fontHeading.DropDownWidth = 240;
			this.fontHeading.FontFamily = null;
			this.fontHeading.Location = new System.Drawing.Point(6, 38);
			this.fontHeading.MaxDropDownItems = 20;
			this.fontHeading.Name = "fontHeading";
			this.fontHeading.Size = new System.Drawing.Size(283, 21);
			this.fontHeading.Sorted = true;
			this.fontHeading.TabIndex = 55;
			// 
			// listBoxTextTypes
			// 
			this.listBoxTextTypes.FormattingEnabled = true;
			this.listBoxTextTypes.Items.AddRange(new object[] {
            "Heading",
            "Body",
            "Answer Choices"});
			this.listBoxTextTypes.Location = new System.Drawing.Point(7, 19);
			this.listBoxTextTypes.Name = "listBoxTextTypes";
			this.listBoxTextTypes.Size = new System.Drawing.Size(95, 43);
			this.listBoxTextTypes.TabIndex = 44;
			this.listBoxTextTypes.SelectedIndexChanged += new System.EventHandler(this.listBoxTextTypes_SelectedIndexChanged);
			// 
			// labelTextType
			// 
			this.labelTextType.AutoSize = true;
			this.labelTextType.Location = new System.Drawing.Point(3, 3);
			this.labelTextType.Name = "labelTextType";
			this.labelTextType.Size = new System.Drawing.Size(55, 13);
			this.labelTextType.TabIndex = 43;
			this.labelTextType.Text = "Text Type";
			// 
			// tabPageBackground
			// 
			this.tabPageBackground.Controls.Add(this.numericUpDownContentFilterOpacity);
			this.tabPageBackground.Controls.Add(this.labelContentFilterOpacity);
			this.tabPageBackground.Controls.Add(this.labelContentFilterColor);
			this.tabPageBackground.Controls.Add(this.groupBoxContentLocation);
			this.tabPageBackground.Controls.Add(this.numericUpDownContentPercentage);
			this.tabPageBackground.Controls.Add(this.numericUpDownFilterOpacity);
			this.tabPageBackground.Controls.Add(this.labelFilterOpacity);
			this.tabPageBackground.Controls.Add(this.buttonMovieClear);
			this.tabPageBackground.Controls.Add(this.buttonOpenMovie);
			this.tabPageBackground.Controls.Add(this.BackgroundMoviePath);
			this.tabPageBackground.Controls.Add(this.buttonImageClear);
			this.tabPageBackground.Controls.Add(this.buttonOpenImage);
			this.tabPageBackground.Controls.Add(this.Background);
			this.tabPageBackground.Controls.Add(this.labelContentSize);
			this.tabPageBackground.Controls.Add(this.labelFilterColor);
			this.tabPageBackground.Controls.Add(this.checkBoxBackColor);
			this.tabPageBackground.Controls.Add(this.checkBoxBackMovie);
			this.tabPageBackground.Controls.Add(this.checkBoxBackImage);
			this.tabPageBackground.Controls.Add(this.labelBackgroundApply);
			this.tabPageBackground.Controls.Add(this.lorvatorColorPickerContentFilterColor);
			this.tabPageBackground.Controls.Add(this.colorPickerFilter);
			this.tabPageBackground.Controls.Add(this.colorBackground);
			this.tabPageBackground.Location = new System.Drawing.Point(4, 22);
			this.tabPageBackground.Name = "tabPageBackground";
			this.tabPageBackground.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageBackground.Size = new System.Drawing.Size(536, 234);
			this.tabPageBackground.TabIndex = 1;
			this.tabPageBackground.Text = "Background";
			this.tabPageBackground.UseVisualStyleBackColor = true;
			// 
			// numericUpDownContentFilterOpacity
			// 
			this.numericUpDownContentFilterOpacity.DecimalPlaces = 2;
			this.numericUpDownContentFilterOpacity.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			this.numericUpDownContentFilterOpacity.Location = new System.Drawing.Point(435, 96);
			this.numericUpDownContentFilterOpacity.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericUpDownContentFilterOpacity.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			this.numericUpDownContentFilterOpacity.Name = "numericUpDownContentFilterOpacity";
			this.numericUpDownContentFilterOpacity.Size = new System.Drawing.Size(42, 20);
			this.numericUpDownContentFilterOpacity.TabIndex = 22;
			this.numericUpDownContentFilterOpacity.Value = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			this.numericUpDownContentFilterOpacity.ValueChanged += new System.EventHandler(this.numericUpDownFilterOpacity_ValueChanged);
			// 
			// labelContentFilterOpacity
			// 
			this.labelContentFilterOpacity.AutoSize = true;
			this.labelContentFilterOpacity.Location = new System.Drawing.Point(273, 98);
			this.labelContentFilterOpacity.Name = "labelContentFilterOpacity";
			this.labelContentFilterOpacity.Size = new System.Drawing.Size(156, 13);
			this.labelContentFilterOpacity.TabIndex = 20;
			this.labelContentFilterOpacity.Text = "Content Filter Opacity (0.01-1.0)";
			// 
			// labelContentFilterColor
			// 
			this.labelContentFilterColor.AutoSize = true;
			this.labelContentFilterColor.Location = new System.Drawing.Point(6, 98);
			this.labelContentFilterColor.Name = "labelContentFilterColor";
			this.labelContentFilterColor.Size = new System.Drawing.Size(96, 13);
			this.labelContentFilterColor.TabIndex = 21;
			this.labelContentFilterColor.Text = "Content Filter Color";
			// 
			// groupBoxContentLocation
			// 
			this.groupBoxContentLocation.Controls.Add(this.radioButtonTopLeft);
			this.groupBoxContentLocation.Controls.Add(this.radioButtonTopRight);
			this.groupBoxContentLocation.Controls.Add(this.radioButtonBottomLeft);
			this.groupBoxContentLocation.Controls.Add(this.radioButtonBottomRight);
			this.groupBoxContentLocation.Controls.Add(this.radioButtonBottomMiddle);
			this.groupBoxContentLocation.Controls.Add(this.radioButtonCenter);
			this.groupBoxContentLocation.Location = new System.Drawing.Point(162, 148);
			this.groupBoxContentLocation.Name = "groupBoxContentLocation";
			this.groupBoxContentLocation.Size = new System.Drawing.Size(366, 75);
			this.groupBoxContentLocation.TabIndex = 18;
			this.groupBoxContentLocation.TabStop = false;
			this.groupBoxContentLocation.Text = "Content Location";
			// 
			// radioButtonTopLeft
			// 
			this.radioButtonTopLeft.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonTopLeft.AutoSize = true;
			this.radioButtonTopLeft.Checked = true;
			this.radioButtonTopLeft.Image = global::Interact.Design.Properties.Resources.ContentTopLeft;
			this.radioButtonTopLeft.Location = new System.Drawing.Point(299, 16);
			this.radioButtonTopLeft.Name = "radioButtonTopLeft";
			this.radioButtonTopLeft.Size = new System.Drawing.Size(54, 54);
			this.radioButtonTopLeft.TabIndex = 5;
			this.radioButtonTopLeft.TabStop = true;
			this.radioButtonTopLeft.UseVisualStyleBackColor = true;
			this.radioButtonTopLeft.CheckedChanged += new System.EventHandler(this.colorPickerFilter_ColorChanged);
			// 
			// radioButtonTopRight
			// 
			this.radioButtonTopRight.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonTopRight.AutoSize = true;
			this.radioButtonTopRight.Checked = true;
			this.radioButtonTopRight.Image = global::Interact.Design.Properties.Resources.ContentTopRight;
			this.radioButtonTopRight.Location = new System.Drawing.Point(243, 16);
			this.radioButtonTopRight.Name = "radioButtonTopRight";
			this.radioButtonTopRight.Size = new System.Drawing.Size(54, 54);
			this.radioButtonTopRight.TabIndex = 4;
			this.radioButtonTopRight.TabStop = true;
			this.radioButtonTopRight.UseVisualStyleBackColor = true;
			this.radioButtonTopRight.CheckedChanged += new System.EventHandler(this.colorPickerFilter_ColorChanged);
			// 
			// radioButtonBottomLeft
			// 
			this.radioButtonBottomLeft.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonBottomLeft.AutoSize = true;
			this.radioButtonBottomLeft.Checked = true;
			this.radioButtonBottomLeft.Image = global::Interact.Design.Properties.Resources.ContentBottomLeft;
			this.radioButtonBottomLeft.Location = new System.Drawing.Point(183, 16);
			this.radioButtonBottomLeft.Name = "radioButtonBottomLeft";
			this.radioButtonBottomLeft.Size = new System.Drawing.Size(54, 54);
			this.radioButtonBottomLeft.TabIndex = 3;
			this.radioButtonBottomLeft.TabStop = true;
			this.radioButtonBottomLeft.UseVisualStyleBackColor = true;
			this.radioButtonBottomLeft.CheckedChanged += new System.EventHandler(this.colorPickerFilter_ColorChanged);
			// 
			// radioButtonBottomRight
			// 
			this.radioButtonBottomRight.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonBottomRight.AutoSize = true;
			this.radioButtonBottomRight.Checked = true;
			this.radioButtonBottomRight.Image = global::Interact.Design.Properties.Resources.ContentBottomRight;
			this.radioButtonBottomRight.Location = new System.Drawing.Point(123, 16);
			this.radioButtonBottomRight.Name = "radioButtonBottomRight";
			this.radioButtonBottomRight.Size = new System.Drawing.Size(54, 54);
			this.radioButtonBottomRight.TabIndex = 2;
			this.radioButtonBottomRight.TabStop = true;
			this.radioButtonBottomRight.UseVisualStyleBackColor = true;
			this.radioButtonBottomRight.CheckedChanged += new System.EventHandler(this.colorPickerFilter_ColorChanged);
			// 
			// radioButtonBottomMiddle
			// 
			this.radioButtonBottomMiddle.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonBottomMiddle.AutoSize = true;
			this.radioButtonBottomMiddle.Checked = true;
			this.radioButtonBottomMiddle.Image = global::Interact.Design.Properties.Resources.ContentCennterBottom;
			this.radioButtonBottomMiddle.Location = new System.Drawing.Point(63, 16);
			this.radioButtonBottomMiddle.Name = "radioButtonBottomMiddle";
			this.radioButtonBottomMiddle.Size = new System.Drawing.Size(54, 54);
			this.radioButtonBottomMiddle.TabIndex = 1;
			this.radioButtonBottomMiddle.TabStop = true;
			this.radioButtonBottomMiddle.UseVisualStyleBackColor = true;
			this.radioButtonBottomMiddle.CheckedChanged += new System.EventHandler(this.colorPickerFilter_ColorChanged);
			// 
			// radioButtonCenter
			// 
			this.radioButtonCenter.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonCenter.AutoSize = true;
			this.radioButtonCenter.Checked = true;
			this.radioButtonCenter.Image = global::Interact.Design.Properties.Resources.ContentCentered;
			this.radioButtonCenter.Location = new System.Drawing.Point(3, 16);
			this.radioButtonCenter.Name = "radioButtonCenter";
			this.radioButtonCenter.Size = new System.Drawing.Size(54, 54);
			this.radioButtonCenter.TabIndex = 0;
			this.radioButtonCenter.TabStop = true;
			this.radioButtonCenter.UseVisualStyleBackColor = true;
			this.radioButtonCenter.CheckedChanged += new System.EventHandler(this.colorPickerFilter_ColorChanged);
			// 
			// numericUpDownContentPercentage
			// 
			this.numericUpDownContentPercentage.Location = new System.Drawing.Point(106, 148);
			this.numericUpDownContentPercentage.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
			this.numericUpDownContentPercentage.Name = "numericUpDownContentPercentage";
			this.numericUpDownContentPercentage.Size = new System.Drawing.Size(42, 20);
			this.numericUpDownContentPercentage.TabIndex = 17;
			this.numericUpDownContentPercentage.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.numericUpDownContentPercentage.ValueChanged += new System.EventHandler(this.colorPickerFilter_ColorChanged);
			// 
			// numericUpDownFilterOpacity
			// 
			this.numericUpDownFilterOpacity.DecimalPlaces = 2;
			this.numericUpDownFilterOpacity.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			this.numericUpDownFilterOpacity.Location = new System.Drawing.Point(435, 69);
			this.numericUpDownFilterOpacity.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericUpDownFilterOpacity.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			this.numericUpDownFilterOpacity.Name = "numericUpDownFilterOpacity";
			this.numericUpDownFilterOpacity.Size = new System.Drawing.Size(42, 20);
			this.numericUpDownFilterOpacity.TabIndex = 16;
			this.numericUpDownFilterOpacity.Value = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			this.numericUpDownFilterOpacity.ValueChanged += new System.EventHandler(this.numericUpDownFilterOpacity_ValueChanged);
			// 
			// labelFilterOpacity
			// 
			this.labelFilterOpacity.AutoSize = true;
			this.labelFilterOpacity.Location = new System.Drawing.Point(273, 71);
			this.labelFilterOpacity.Name = "labelFilterOpacity";
			this.labelFilterOpacity.Size = new System.Drawing.Size(116, 13);
			this.labelFilterOpacity.TabIndex = 0;
			this.labelFilterOpacity.Text = "Filter Opacity (0.01-1.0)";
			// 
			// buttonMovieClear
			// 
			this.buttonMovieClear.Location = new System.Drawing.Point(453, 121);
			this.buttonMovieClear.Name = "buttonMovieClear";
			this.buttonMovieClear.Size = new System.Drawing.Size(75, 23);
			this.buttonMovieClear.TabIndex = 13;
			this.buttonMovieClear.Text = "None";
			this.buttonMovieClear.UseVisualStyleBackColor = true;
			this.buttonMovieClear.Visible = false;
			this.buttonMovieClear.Click += new System.EventHandler(this.buttonMovieClear_Click);
			// 
			// buttonOpenMovie
			// 
			this.buttonOpenMovie.Location = new System.Drawing.Point(422, 122);
			this.buttonOpenMovie.Name = "buttonOpenMovie";
			this.buttonOpenMovie.Size = new System.Drawing.Size(25, 23);
			this.buttonOpenMovie.TabIndex = 14;
			this.buttonOpenMovie.Text = "...";
			this.buttonOpenMovie.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.buttonOpenMovie.UseVisualStyleBackColor = true;
			this.buttonOpenMovie.Visible = false;
			this.buttonOpenMovie.Click += new System.EventHandler(this.buttonOpenMovie_Click);
			// 
			// BackgroundMoviePath
			// 
			this.BackgroundMoviePath.Location = new System.Drawing.Point(106, 124);
			this.BackgroundMoviePath.Name = "BackgroundMoviePath";
			this.BackgroundMoviePath.Size = new System.Drawing.Size(310, 20);
			this.BackgroundMoviePath.TabIndex = 12;
			this.BackgroundMoviePath.Visible = false;
			// 
			// buttonImageClear
			// 
			this.buttonImageClear.Location = new System.Drawing.Point(453, 15);
			this.buttonImageClear.Name = "buttonImageClear";
			this.buttonImageClear.Size = new System.Drawing.Size(75, 23);
			this.buttonImageClear.TabIndex = 11;
			this.buttonImageClear.Text = "None";
			this.buttonImageClear.UseVisualStyleBackColor = true;
			this.buttonImageClear.Click += new System.EventHandler(this.buttonImageClear_Click);
			// 
			// buttonOpenImage
			// 
			this.buttonOpenImage.Location = new System.Drawing.Point(422, 16);
			this.buttonOpenImage.Name = "buttonOpenImage";
			this.buttonOpenImage.Size = new System.Drawing.Size(25, 23);
			this.buttonOpenImage.TabIndex = 11;
			this.buttonOpenImage.Text = "...";
			this.buttonOpenImage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.buttonOpenImage.UseVisualStyleBackColor = true;
			this.buttonOpenImage.Click += new System.EventHandler(this.buttonOpenImage_Click);
			// 
			// Background
			// 
			this.Background.Location = new System.Drawing.Point(106, 18);
			this.Background.Name = "Background";
			this.Background.Size = new System.Drawing.Size(310, 20);
			this.Background.TabIndex = 7;
			// 
			// labelContentSize
			// 
			this.labelContentSize.AutoSize = true;
			this.labelContentSize.Location = new System.Drawing.Point(5, 150);
			this.labelContentSize.Name = "labelContentSize";
			this.labelContentSize.Size = new System.Drawing.Size(84, 13);
			this.labelContentSize.TabIndex = 6;
			this.labelContentSize.Text = "Content Size (%)";
			// 
			// labelFilterColor
			// 
			this.labelFilterColor.AutoSize = true;
			this.labelFilterColor.Location = new System.Drawing.Point(3, 71);
			this.labelFilterColor.Name = "labelFilterColor";
			this.labelFilterColor.Size = new System.Drawing.Size(56, 13);
			this.labelFilterColor.TabIndex = 5;
			this.labelFilterColor.Text = "Filter Color";
			// 
			// checkBoxBackColor
			// 
			this.checkBoxBackColor.AutoSize = true;
			this.checkBoxBackColor.Location = new System.Drawing.Point(6, 44);
			this.checkBoxBackColor.Name = "checkBoxBackColor";
			this.checkBoxBackColor.Size = new System.Drawing.Size(78, 17);
			this.checkBoxBackColor.TabIndex = 4;
			this.checkBoxBackColor.Text = "Back Color";
			this.checkBoxBackColor.UseVisualStyleBackColor = true;
			// 
			// checkBoxBackMovie
			// 
			this.checkBoxBackMovie.AutoSize = true;
			this.checkBoxBackMovie.Location = new System.Drawing.Point(6, 126);
			this.checkBoxBackMovie.Name = "checkBoxBackMovie";
			this.checkBoxBackMovie.Size = new System.Drawing.Size(83, 17);
			this.checkBoxBackMovie.TabIndex = 3;
			this.checkBoxBackMovie.Text = "Back Movie";
			this.checkBoxBackMovie.UseVisualStyleBackColor = true;
			this.checkBoxBackMovie.Visible = false;
			// 
			// checkBoxBackImage
			// 
			this.checkBoxBackImage.AutoSize = true;
			this.checkBoxBackImage.Location = new System.Drawing.Point(6, 19);
			this.checkBoxBackImage.Name = "checkBoxBackImage";
			this.checkBoxBackImage.Size = new System.Drawing.Size(83, 17);
			this.checkBoxBackImage.TabIndex = 2;
			this.checkBoxBackImage.Text = "Back Image";
			this.checkBoxBackImage.UseVisualStyleBackColor = true;
			// 
			// labelBackgroundApply
			// 
			this.labelBackgroundApply.AutoSize = true;
			this.labelBackgroundApply.Location = new System.Drawing.Point(3, 3);
			this.labelBackgroundApply.Name = "labelBackgroundApply";
			this.labelBackgroundApply.Size = new System.Drawing.Size(33, 13);
			this.labelBackgroundApply.TabIndex = 1;
			this.labelBackgroundApply.Text = "Apply";
			this.toolTip1.SetToolTip(this.labelBackgroundApply, "If unchecked, these parts will not be applied.");
			// 
			// lorvatorColorPickerContentFilterColor
			// 
			this.lorvatorColorPickerContentFilterColor.BackColor = System.Drawing.Color.CornflowerBlue;
			this.lorvatorColorPickerContentFilterColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lorvatorColorPickerContentFilterColor.Location = new System.Drawing.Point(106, 98);
			this.lorvatorColorPickerContentFilterColor.Name = "lorvatorColorPickerContentFilterColor";
			this.lorvatorColorPickerContentFilterColor.Size = new System.Drawing.Size(150, 21);
			this.lorvatorColorPickerContentFilterColor.TabIndex = 19;
			this.lorvatorColorPickerContentFilterColor.Text = "Test";
			this.lorvatorColorPickerContentFilterColor.ColorChanged += new System.EventHandler(this.colorPickerFilter_ColorChanged);
			// 
			// colorPickerFilter
			// 
			this.colorPickerFilter.BackColor = System.Drawing.Color.CornflowerBlue;
			this.colorPickerFilter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.colorPickerFilter.Location = new System.Drawing.Point(106, 71);
			this.colorPickerFilter.Name = "colorPickerFilter";
			this.colorPickerFilter.Size = new System.Drawing.Size(150, 21);
			this.colorPickerFilter.TabIndex = 0;
			this.colorPickerFilter.Text = "Test";
			this.colorPickerFilter.ColorChanged += new System.EventHandler(this.colorPickerFilter_ColorChanged);
			// 
			// colorBackground
			// 
			this.colorBackground.BackColor = System.Drawing.Color.CornflowerBlue;
			this.colorBackground.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.colorBackground.Location = new System.Drawing.Point(106, 44);
			this.colorBackground.Name = "colorBackground";
			this.colorBackground.Size = new System.Drawing.Size(150, 21);
			this.colorBackground.TabIndex = 15;
			this.colorBackground.Text = "Test";
			this.colorBackground.ColorChanged += new System.EventHandler(this.ColorBackGround_ColorChanged);
			// 
			// tabPageShapes
			// 
			this.tabPageShapes.Controls.Add(this.ColorBorder);
			this.tabPageShapes.Controls.Add(this.checkBoxShapeBorderColor);
			this.tabPageShapes.Controls.Add(this.ShapeSize);
			this.tabPageShapes.Controls.Add(this.checkBoxShapeColor);
			this.tabPageShapes.Controls.Add(this.checkBoxShapeThickness);
			this.tabPageShapes.Controls.Add(this.ColorShape);
			this.tabPageShapes.Location = new System.Drawing.Point(4, 22);
			this.tabPageShapes.Name = "tabPageShapes";
			this.tabPageShapes.Size = new System.Drawing.Size(536, 234);
			this.tabPageShapes.TabIndex = 2;
			this.tabPageShapes.Text = "Shapes";
			this.tabPageShapes.UseVisualStyleBackColor = true;
			// 
			// ColorBorder
			// 
			this.ColorBorder.BackColor = System.Drawing.Color.CornflowerBlue;
			this.ColorBorder.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.ColorBorder.Location = new System.Drawing.Point(137, 59);
			this.ColorBorder.Name = "ColorBorder";
			this.ColorBorder.Size = new System.Drawing.Size(50, 21);
			this.ColorBorder.TabIndex = 16;
			this.ColorBorder.Text = "Test";
			// 
			// checkBoxShapeBorderColor
			// 
			this.checkBoxShapeBorderColor.AutoSize = true;
			this.checkBoxShapeBorderColor.Location = new System.Drawing.Point(7, 61);
			this.checkBoxShapeBorderColor.Name = "checkBoxShapeBorderColor";
			this.checkBoxShapeBorderColor.Size = new System.Drawing.Size(84, 17);
			this.checkBoxShapeBorderColor.TabIndex = 15;
			this.checkBoxShapeBorderColor.Text = "Border Color";
			this.toolTip1.SetToolTip(this.checkBoxShapeBorderColor, "Line color and border color for rectangles and ovals.");
			this.checkBoxShapeBorderColor.UseVisualStyleBackColor = true;
			// 
			// ShapeSize
			// 
			this.ShapeSize.Location = new System.Drawing.Point(137, 3);
			this.ShapeSize.Name = "ShapeSize";
			this.ShapeSize.Size = new System.Drawing.Size(50, 20);
			this.ShapeSize.TabIndex = 13;
			this.ShapeSize.Text = "2";
			// 
			// checkBoxShapeColor
			// 
			this.checkBoxShapeColor.AutoSize = true;
			this.checkBoxShapeColor.Location = new System.Drawing.Point(7, 34);
			this.checkBoxShapeColor.Name = "checkBoxShapeColor";
			this.checkBoxShapeColor.Size = new System.Drawing.Size(65, 17);
			this.checkBoxShapeColor.TabIndex = 12;
			this.checkBoxShapeColor.Text = "Fill Color";
			this.toolTip1.SetToolTip(this.checkBoxShapeColor, "Interior color of rectangles and ovals.");
			this.checkBoxShapeColor.UseVisualStyleBackColor = true;
			// 
			// checkBoxShapeThickness
			// 
			this.checkBoxShapeThickness.AutoSize = true;
			this.checkBoxShapeThickness.Location = new System.Drawing.Point(7, 5);
			this.checkBoxShapeThickness.Name = "checkBoxShapeThickness";
			this.checkBoxShapeThickness.Size = new System.Drawing.Size(109, 17);
			this.checkBoxShapeThickness.TabIndex = 11;
			this.checkBoxShapeThickness.Text = "Shape Thickness";
			this.checkBoxShapeThickness.UseVisualStyleBackColor = true;
			// 
			// ColorShape
			// 
			this.ColorShape.BackColor = System.Drawing.Color.CornflowerBlue;
			this.ColorShape.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.ColorShape.Location = new System.Drawing.Point(137, 32);
			this.ColorShape.Name = "ColorShape";
			this.ColorShape.Size = new System.Drawing.Size(50, 21);
			this.ColorShape.TabIndex = 14;
			this.ColorShape.Text = "Test";
			// 
			// tabPageCategories
			// 
			this.tabPageCategories.Controls.Add(this.linkLabelEditCategories);
			this.tabPageCategories.Controls.Add(this.buttonToggleAllCategories);
			this.tabPageCategories.Controls.Add(this.checkBoxAllCategories);
			this.tabPageCategories.Controls.Add(this.checkedListBoxCategories);
			this.tabPageCategories.Location = new System.Drawing.Point(4, 22);
			this.tabPageCategories.Name = "tabPageCategories";
			this.tabPageCategories.Size = new System.Drawing.Size(536, 234);
			this.tabPageCategories.TabIndex = 3;
			this.tabPageCategories.Text = "Categories";
			this.tabPageCategories.UseVisualStyleBackColor = true;
			// 
			// linkLabelEditCategories
			// 
			this.linkLabelEditCategories.AutoSize = true;
			this.linkLabelEditCategories.Location = new System.Drawing.Point(113, 8);
			this.linkLabelEditCategories.Name = "linkLabelEditCategories";
			this.linkLabelEditCategories.Size = new System.Drawing.Size(87, 13);
			this.linkLabelEditCategories.TabIndex = 39;
			this.linkLabelEditCategories.TabStop = true;
			this.linkLabelEditCategories.Text = "Edit Categories...";
			this.linkLabelEditCategories.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelEditCategories_LinkClicked);
			// 
			// buttonToggleAllCategories
			// 
			this.buttonToggleAllCategories.Location = new System.Drawing.Point(43, 3);
			this.buttonToggleAllCategories.Name = "buttonToggleAllCategories";
			this.buttonToggleAllCategories.Size = new System.Drawing.Size(64, 23);
			this.buttonToggleAllCategories.TabIndex = 37;
			this.buttonToggleAllCategories.Text = "Toggle All";
			this.buttonToggleAllCategories.Click += new System.EventHandler(this.buttonToggleAllCategories_Click);
			// 
			// checkBoxAllCategories
			// 
			this.checkBoxAllCategories.Location = new System.Drawing.Point(3, 3);
			this.checkBoxAllCategories.Name = "checkBoxAllCategories";
			this.checkBoxAllCategories.Size = new System.Drawing.Size(40, 24);
			this.checkBoxAllCategories.TabIndex = 38;
			this.checkBoxAllCategories.Text = "All";
			this.checkBoxAllCategories.CheckedChanged += new System.EventHandler(this.checkBoxAllCategories_CheckedChanged);
			// 
			// checkedListBoxCategories
			// 
			this.checkedListBoxCategories.CheckOnClick = true;
			this.checkedListBoxCategories.IntegralHeight = false;
			this.checkedListBoxCategories.Location = new System.Drawing.Point(3, 27);
			this.checkedListBoxCategories.Name = "checkedListBoxCategories";
			this.checkedListBoxCategories.Size = new System.Drawing.Size(530, 204);
			this.checkedListBoxCategories.TabIndex = 36;
			this.checkedListBoxCategories.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBoxCategories_ItemCheck);
			// 
			// buttonDone
			// 
			this.buttonDone.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonDone.Location = new System.Drawing.Point(473, 425);
			this.buttonDone.Name = "buttonDone";
			this.buttonDone.Size = new System.Drawing.Size(75, 23);
			this.buttonDone.TabIndex = 10;
			this.buttonDone.Text = "Done";
			this.buttonDone.UseVisualStyleBackColor = true;
			this.buttonDone.Click += new System.EventHandler(this.buttonDone_Click);
			// 
			// StyleManagementForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.ClientSize = new System.Drawing.Size(562, 461);
			this.Controls.Add(this.buttonDone);
			this.Controls.Add(this.tabControlMain);
			this.Controls.Add(this.label1Settings);
			this.Controls.Add(this.groupBoxSample);
			this.Controls.Add(this.groupBoxStyleInformation);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "StyleManagementForm";
			this.ShowIcon = false;
			this.Text = "Style Management";
			this.groupBoxStyleInformation.ResumeLayout(false);
			this.groupBoxStyleInformation.PerformLayout();
			this.groupBoxSample.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.Preview)).EndInit();
			this.tabControlMain.ResumeLayout(false);
			this.tabPageText.ResumeLayout(false);
			this.tabPageText.PerformLayout();
			this.groupBoxAttributes.ResumeLayout(false);
			this.groupBoxAttributes.PerformLayout();
			this.tabPageBackground.ResumeLayout(false);
			this.tabPageBackground.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownContentFilterOpacity)).EndInit();
			this.groupBoxContentLocation.ResumeLayout(false);
			this.groupBoxContentLocation.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownContentPercentage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownFilterOpacity)).EndInit();
			this.tabPageShapes.ResumeLayout(false);
			this.tabPageShapes.PerformLayout();
			this.tabPageCategories.ResumeLayout(false);
			this.tabPageCategories.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}

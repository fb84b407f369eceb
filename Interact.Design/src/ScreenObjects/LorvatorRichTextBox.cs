/*
 * An editing control for a screen object that keeps the object's bounds height in step with the
 * height of its rich text. Text edits, key presses and content-resize notifications set the flags
 * bTextChanged, m_updateHeightNeeded and wasEmpty. OnContentsResized reads those flags to decide
 * when to call UpdateHeight. UpdateHeight converts the content height into document units through
 * the workspace scale factor and writes it into the screen object's Bounds, then moves the tracker
 * knobs. WndProc watches vertical scroll messages so focus can leave the box during a thumb drag
 * without ending the edit. The property grid sees only a few size, location and selection-font
 * properties. Many inherited members are hidden or replaced. The transparent subclass changes the
 * window style and skips painting its background.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


using Interact.Windows.SystemLayer;
using Lorvator.Utility;
using Keyoti.RapidSpell;
using Interact.Design.ScreenObjects;

namespace Interact.Design.ScreenObjects
{
	public class LorvatorRichTextBox : AYTRichTextBox, IScreenObjectControl
	{
		private ScreenObject screenObject;
		public event EventHandler RTFChanged;
		private DocumentWorkspace workspace;
		bool ignoreEvents = false;
		/// <summary>
		/// When true, OnTextChanged resizes at once and OnContentsResized resizes even without an
		/// edit. OnContentsResized clears it only after the text becomes non-empty.
		/// </summary>
		bool m_updateHeightNeeded = false;
		/// <summary>
		/// isZooming is true only while the base ZoomFactor is being set. UpdateHeight returns
		/// early in that window, so reflow at the new zoom does not rewrite the object's bounds.
		/// </summary>
		[System.ComponentModel.Browsable(false)]		
		bool isZooming = false;
		/// <summary>
		/// bTextChanged is set by OnTextChanged and OnKeyDown and cleared by EndEdit. It is one of
		/// the flags that allow OnContentsResized to resize.
		/// </summary>
		bool bTextChanged = false;

		/// <summary>
		/// Tracked by OnGotFocus and OnLostFocus so that OnMouseClick can tell a click on an
		/// unfocused box from one during editing.
		/// </summary>
		bool gotFocus = false;
		/// <summary>
		/// Only this constructor sets up the multiline, wrapping, auto-sized, scrollbar-free
		/// layout. The parameterless and ScreenObject constructors keep the base defaults.
		/// </summary>
		public LorvatorRichTextBox(System.Drawing.Color foreColor)
		{
			Multiline = true;
			WordWrap = true;
			AcceptsTab = true;
			ScrollBars = RichTextBoxScrollBars.None;
			AutoSize = true;
			AutoWordSelection = false;
			HideSelection = true;
			ResizeRedraw = true;
			Visible = true;

			ForeColor = foreColor;
		}

		public LorvatorRichTextBox()
		{
		}

		/// <summary>
		/// A point past the last character gives the last character's index, as on Windows (Mono's
		/// RichTextBox gives the text's length there).
		/// </summary>
		public override int GetCharIndexFromPosition(Point pt)
		{
			// Clamps the result to the last character. Example: with TextLength 5 and a base
			// result of 5, this gives Min(5, 4) = 4. With empty text, Max(0, -1) makes the upper
			// limit 0.
			return Math.Min(base.GetCharIndexFromPosition(pt), Math.Max(0, TextLength - 1));
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			// Runs after the native handle exists. Because OnHandleCreated runs for every handle
			// the control creates, typography is applied again after each re-creation.
			RichEditControl.EnableAdvancedTypography(this);
		}

#region Public Properties and Events

		[System.ComponentModel.Browsable(false)]
		public ScreenObject ScreenObject
		{
			get
			{
				return this.screenObject;
			}
			set
			{
				this.screenObject = value;
			}
		}
		public void OnRTFChanged()
		{
			if (this.RTFChanged != null)
				RTFChanged(this, EventArgs.Empty);
		}

		[System.ComponentModel.Browsable(false)]
		public int ID
		{
			get
			{
				// Needs a screen object. The parameterless and color constructors leave
				// screenObject null.
				return this.screenObject.ID;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public DocumentWorkspace Workspace
		{
			get
			{
				return this.workspace;
			}
			set
			{
			}
		}

		[System.ComponentModel.Browsable (false)]
		public new HorizontalAlignment SelectionAlignment
		{
			get
			{
				return base.SelectionAlignment;
			}
			set
			{
				base.SelectionAlignment = value;
			}
		}

		[System.ComponentModel.Browsable (false)]
		public override Color ForeColor
		{
			get 
			{
				return base.ForeColor;
			}
			set 
			{ 
				base.ForeColor = value;
			}
		}

		[System.ComponentModel.Browsable (false)]
		public override Font Font
		{
			get 
			{
				return base.Font;
			}

			set 
			{ 
				// Recomputes height only when the new font differs from the current one, so
				// assigning an equal font does not resize.
				if(this.Font != value)
				{
					base.Font = value;
					this.UpdateHeight();
				}
			}
		}

		[System.ComponentModel.Browsable(false)]
		public new Point Location
		{
			get
			{
				return base.Location;
			}
			set
			{
				base.Location = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public new Size Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				// Only the width is taken; the height stays under UpdateHeight's control. Example:
				// assigning 200x50 to a 100x30 box gives 200x30.
				base.Size = new Size(value.Width, this.Size.Height);
			}
		}


		[System.ComponentModel.DisplayName("Size")]
		[System.ComponentModel.Category("Size and Location")]
		public Size ObjectSize
		{
			get 
			{ 
				return this.Size;
			}
			set 
			{
				// Both sides must be at least 8, and the right and bottom edges must stay strictly
				// inside surfaceBox. Example: at X 100 on an 800-wide surface, width 700 is
				// rejected because 800 is not less than 800. This path sets base.Size, so unlike
				// Size it can change the height. The control is invalidated whether or not the
				// value is accepted.
				if(value.Width >= 8 && value.Height >= 8 &&
					value.Width + this.ObjectLocation.X <this.screenObject.DocumentWorkspace.DocumentView.surfaceBox.Width &&
					value.Height + this.ObjectLocation.Y < this.screenObject.DocumentWorkspace.DocumentView.surfaceBox.Height)
				{
					base.Size = value;
				}
				else
				{
					MessageBox.Show("Invalid value for Width and/or Height!!!");
				}
				this.Invalidate();
			}
		}

		[System.ComponentModel.DisplayName("Location")]
		[System.ComponentModel.Category("Size and Location")]
		public Point ObjectLocation
		{
			get 
			{ 
				return this.Location;
			}
			set 
			{
				// Checks against a fixed 1600x1200 area with inclusive edges, unlike the
				// surfaceBox check in ObjectSize. Example: for width 300, X may be at most 1300.
				if(value.X >= 0 && value.Y >= 0 &&
					value.X + this.ObjectSize.Width <= 1600 &&
					value.Y + this.ObjectSize.Height <= 1200)
				{
					this.Location = value;
				}
				else
				{
					MessageBox.Show("Can not move to the specified location!!!");
				}
				this.Invalidate();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool IgnoreEvents
		{
			get
			{
				return ignoreEvents;
			}
			set
			{
				ignoreEvents = value;
			}
		}

		[System.ComponentModel.Browsable (false)]
		[System.ComponentModel.Localizable  (true)]
		public new bool Enabled
		{
			get 
			{ 
				return base.Enabled;
			}
			set 
			{ 
				base.Enabled = value;
			}
		}

		[System.ComponentModel.Category("Text")]
		[System.ComponentModel.DisplayName("Selection Font")]
		public Font SelectedFont
		{
			get 
			{
				return this.SelectionFont;
			}
			set 
			{ 
				this.SelectionFont = value;
			}
		}

		[System.ComponentModel.Browsable (false)]
		public new Font SelectionFont
		{
			get
			{
				return base.SelectionFont;
			}
			set
			{
				base.SelectionFont = value;
			}

		}


		[System.ComponentModel.DisplayName("Selection Font Color")]
		[System.ComponentModel.Category("Text")]
		public System.Drawing.Color SelectedFontColor
		{
			get 
			{
				return base.SelectionColor;
			}
			set 
			{ 
				base.SelectionColor = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool TextModified
		{
			get
			{
				return this.bTextChanged;
			}
			set
			{
				this.bTextChanged = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool UpdateHeightNeeded
		{
			get
			{
				return this.m_updateHeightNeeded;
			}
			set
			{
				this.m_updateHeightNeeded = value;
			}
		}

		[System.ComponentModel.Browsable (false)]
		public new bool  UseWaitCursor
		{
			get
			{
				return base.UseWaitCursor;
			}
			set
			{
				base.UseWaitCursor = value;
			}
		}

		[System.ComponentModel.Browsable (false)]
		public override ContextMenuStrip ContextMenuStrip
		{
			get
			{
				return base.ContextMenuStrip;
			}
			set
			{
				base.ContextMenuStrip = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public new bool EnableAutoDragDrop
		{
			get
			{
				return base.EnableAutoDragDrop;
			}
			set
			{
				base.EnableAutoDragDrop = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public new bool ShortcutsEnabled
		{
			get
			{
				return base.ShortcutsEnabled;
			}
			set
			{
				base.ShortcutsEnabled = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public new Padding Margin
		{
			get
			{
				return base.Margin;
			}
			set
			{
				base.Margin = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public new Size MaximumSize
		{
			get
			{
				return base.MaximumSize;
			}
			set
			{
				base.MaximumSize = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public new Size MinimumSize
		{
			get
			{
				return base.MinimumSize;
			}
			set
			{
				base.MinimumSize = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public new BorderStyle BorderStyle
		{
			get
			{
				return base.BorderStyle;
			}
			set
			{
				base.BorderStyle = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public new string[] Lines
		{
			get
			{
				return base.Lines;
			}
			set
			{
				base.Lines = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public new bool AutoWordSelection
		{
			get
			{
				return base.AutoWordSelection;
			}
			set
			{
				base.AutoWordSelection = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public new int BulletIndent
		{
			get
			{
				return base.BulletIndent;
			}
			set
			{
				base.BulletIndent = value;
			}
		}

		/// <summary>
		/// These stubs hide inherited members of the same name. The getters return a constant and
		/// the setters store nothing, so code that goes through this type never reaches the base
		/// values.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public string DetectUrls
		{
			get
			{
				return "";
			}
			set
			{
			}
		}

		[System.ComponentModel.Browsable(false)]
		public new bool HideSelection
		{
			get
			{
				return base.HideSelection;
			}
			set
			{
				base.HideSelection = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string MaxLength
		{
			get
			{
				return "";
			}
			set
			{
			}
		}

		[System.ComponentModel.Browsable(false)]
		public new bool ReadOnly
		{
			get
			{
				return base.ReadOnly;
			}
			set
			{
				base.ReadOnly = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string RightMargin
		{
			get
			{
				return "";
			}
			set
			{
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool ShowSelectionMargin
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		[System.ComponentModel.Browsable(false)]
		public new bool Multiline
		{
			get
			{
				return base.Multiline;
			}
			set
			{
				base.Multiline = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public new bool WordWrap
		{
			get
			{
				return base.WordWrap;
			}
			set
			{
				base.WordWrap = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public new bool AcceptsTab
		{
			get
			{
				return base.AcceptsTab;
			}
			set
			{
				base.AcceptsTab = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public new RichTextBoxScrollBars ScrollBars
		{
			get
			{
				return base.ScrollBars;
			}
			set
			{
				base.ScrollBars = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public new bool AutoSize
		{
			get
			{
				return base.AutoSize;
			}
			set
			{
				base.AutoSize = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public new bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				base.Visible = value;
			}
		}


		public float ZoomFactor
		{
			get
			{
				return base.ZoomFactor;
			}
			set
			{
				// Values at or below 1/64 (0.015625) are ignored. The flag is raised around the
				// base assignment so UpdateHeight skips the reflow.
				if(value > 0.015625f)
				{
					this.isZooming = true;
					base.ZoomFactor = value;
					this.isZooming = false;
				}

			}
		}
    
		[System.ComponentModel.Browsable(false)]
		public float Tag
		{
			get
			{
				return 1f;
			}
			set
			{
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string AccessibleName
		{
			get
			{
				return "";
			}
			set
			{
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string AccessibleDescription
		{
			get
			{
				return "";
			}
			set
			{
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string AccessibleRole
		{
			get
			{
				return "";
			}
			set
			{
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string ImeMode
		{
			get
			{
				return "";
			}
			set
			{
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string TabIndex
		{
			get
			{
				return "";
			}
			set
			{
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string TabStop
		{
			get
			{
				return "";
			}
			set
			{
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string DataBindings
		{
			get
			{
				return "";
			}
			set
			{
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string CausesValidation
		{
			get
			{
				return "";
			}
			set
			{
			}
		}

		[System.ComponentModel.Browsable (false)]
		public override bool  AllowDrop
		{
			get
			{
				return base.AllowDrop;
			}
			set
			{
				base.AllowDrop = value;
			}
		}

		[System.ComponentModel.Browsable (false)]
		public override AnchorStyles  Anchor
		{
			get
			{
				return base.Anchor;
			}
			set
			{
				base.Anchor = value;
			}
		}

		[System.ComponentModel.Browsable (false)]
		public override Color  BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}

		[System.ComponentModel.Browsable (false)]
		public override Image  BackgroundImage
		{
			get
			{
				return base.BackgroundImage;
			}
			set
			{
				base.BackgroundImage = value;
			}
		}

		[System.ComponentModel.Browsable (false)]
		public override BindingContext  BindingContext
		{
			get
			{
				return base.BindingContext;
			}
			set
			{
				base.BindingContext = value;
			}
		}

		[System.ComponentModel.Browsable (false)]
		public override ContextMenu  ContextMenu
		{
			get
			{
				return base.ContextMenu;
			}
			set
			{
				base.ContextMenu = value;
			}
		}

		[System.ComponentModel.Browsable (false)]
		public override Cursor  Cursor
		{
			get
			{
				return base.Cursor;
			}
			set
			{
				base.Cursor = value;
			}
		}

		[System.ComponentModel.Browsable (false)]
		protected override ImeMode  DefaultImeMode
		{
			get
			{
				return base.DefaultImeMode;
			}
		}

		[System.ComponentModel.Browsable (false)]
		protected override Size  DefaultSize
		{
			get
			{
				return base.DefaultSize;
			}
		}

		[System.ComponentModel.Browsable (false)]
		public override Rectangle  DisplayRectangle
		{
			get
			{
				return base.DisplayRectangle;
			}
		}

		[System.ComponentModel.Browsable (false)]
		public override DockStyle  Dock
		{
			get
			{
				return base.Dock;
			}
			set
			{
				base.Dock = value;
			}
		}

		[System.ComponentModel.Browsable (false)]
		public override bool  Focused
		{
			get
			{
				return base.Focused;
			}
		}

		[System.ComponentModel.Browsable (false)]
		public override RightToLeft  RightToLeft
		{
			get
			{
				return base.RightToLeft;
			}
			set
			{
				base.RightToLeft = value;
			}
		}

		[System.ComponentModel.Browsable (false)]
		protected override bool  ShowFocusCues
		{
			get
			{
				return base.ShowFocusCues;
			}
		}

		[System.ComponentModel.Browsable (false)]
		public override System.ComponentModel.ISite  Site
		{
			get
			{
				return base.Site;
			}
			set
			{
				base.Site = value;
			}
		}

		[System.ComponentModel.Browsable (false)]
		public override string  Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}
#endregion
		//--------------------------------------------------------------------------------------
		public LorvatorRichTextBox(ScreenObject screenObject)
		{
			// Only this constructor attaches the screen object that ID, UpdateHeight and the mouse
			// handlers depend on.
			this.screenObject = screenObject;
			this.Tag = this.screenObject.ID;
		}
		//-----------------------------------------------------------------------------------
		private void InitializeControl()
		{
		}
		//---------------------------------------------------------------------------------------
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged (e);
			if(TextObject != null)
				TextObject.DisposePaintTextControl();
			bTextChanged = true;
			// Without the flag, the height update waits until OnContentsResized reports the new
			// content rectangle.
			if(this.UpdateHeightNeeded)
				this.UpdateHeight();
		}
		//-----------------------------------------------------------------------------------
		protected override void OnSelectionChanged(EventArgs e)
		{
			base.OnSelectionChanged (e);
		}
		
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus (e);
			this.gotFocus = true;
		}
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus (e);
			this.gotFocus = false;
		}
		//---------------------------------------------------------------------------------------
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick (e);
			// A click on an unfocused box is replayed to the document view as a press followed by
			// a release. The event args are passed unchanged, so their coordinates are relative to
			// this control.
			if(!this.gotFocus)
			{
				this.screenObject.DocumentWorkspace.DocumentView.PerformDocumentMouseDown(e);
				this.screenObject.DocumentWorkspace.DocumentView.PerformDocumentMouseUp(e);
			}
		}
		//------------------------------------------------------------------------------------
		//- This is included to catch when a textbox losses focus without raising an 
		// event.  This is particulary the case for ActiveX controls.
		private bool isThumbTracking = false;
		protected override void OnLeave(EventArgs e)
		{
			// During a thumb drag, WndProc moves focus to the parent, which raises Leave. Skipping
			// it here keeps EndEdit from clearing the modified flag mid-drag.
			if(this.isThumbTracking)
				return;

			base.OnLeave (e);
			this.EndEdit();
		}
		//------------------------------------------------------------------------------------
		public void EndEdit()
		{
			// Clearing the flag means OnContentsResized will resize again only when wasEmpty or
			// m_updateHeightNeeded allows it.
			this.bTextChanged = false;
		}
		//----------------------------------------------------------------------------------
		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged (e);
		}
		//------------------------------------------------------------------------------
		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged (e);
		}
		//----------------------------------------------------------------------------
		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			base.OnInvalidated (e);
		}
		//--------------------------------------------------------------------------
		protected void RefreshControl()
		{
			if(Parent == null) 
				return;
			// Invalidates the parent, child controls included, over the area this control covers,
			// then the control itself. OnKeyDown uses this after Delete.
			Rectangle rc = new Rectangle(Location, Size);
			Parent.Invalidate(rc, true);
			this.Invalidate();
		}
		//--------------------------------------------------------------------------
		private Rectangle contentRect = Rectangle.Empty;
		[System.ComponentModel.Browsable(false)]
		public Rectangle ContentRectangle
		{
			get{return contentRect;}
		}
		bool wasEmpty = false;
		protected override void OnContentsResized(ContentsResizedEventArgs e)
		{
			base.OnContentsResized (e);
			if(TextObject != null)
				TextObject.DisposePaintTextControl();
			this.contentRect = e.NewRectangle;
			// Resizes unconditionally when the last UpdateHeight saw empty text. Otherwise it
			// resizes only when the height differs and an edit or request flag is set. Example:
			// Height 40, new content height 56 and bTextChanged true leads to UpdateHeight.
			if(this.wasEmpty || (e.NewRectangle.Size.Height != this.Height 
				&& (this.bTextChanged || this.m_updateHeightNeeded)))
				this.UpdateHeight();
			if(this.Text.Length != 0)
				this.m_updateHeightNeeded = false;
		}
		//--------------------------------------------------------------------------------------
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// Any key, including navigation keys, marks the text as modified.
			this.bTextChanged = true;
			if(e.KeyCode == Keys.Delete)
				this.RefreshControl();
		}

		//--------------------------------------------------------------------------------------
		public void UpdateHeight()
		{
			// Nothing is resized without a screen object and workspace, for scrollable text
			// objects whose height is fixed, or while zooming.
			if(this.screenObject == null || screenObject.DocumentWorkspace == null || TextObject.Scrollable || this.isZooming)
				return;
			// The old selection bounds are captured before Bounds changes so the later
			// invalidation covers both the old and the new area.
			Rectangle rcInvalidate = this.screenObject.SelectionDeviceBounds;
			
			ScaleFactor scaleFactor = this.screenObject.DocumentWorkspace.ContentAreaScaleFactor;
			RectangleF objectBounds = screenObject.Bounds;
			// Converts the content height from device pixels into unscaled document units; only
			// the height of the current bounds is replaced.
			objectBounds.Height = (float)scaleFactor.UnscaleScalar(this.contentRect.Height);
			// Non-template objects always follow the content height. Templates are resized only
			// when the content is taller than the current bounds or their bottom already lies past
			// Utility.ONE_TO_ONE_HEIGHT.
			if(!TextObject.IsTemplate || objectBounds.Height > this.screenObject.Bounds.Height
				|| screenObject.Bounds.Bottom > Utility.ONE_TO_ONE_HEIGHT)
			{
				// Recorded so the next OnContentsResized resizes unconditionally after the box was
				// empty.
				wasEmpty = this.Text.Length == 0;
				// Bounds are set first with the raw content height. For non-empty text in a
				// parented control or a template, they are set again below with the extra bottom
				// offset from GetSpellOffset.
				screenObject.Bounds = objectBounds;
				if(this.Parent != null || TextObject.IsTemplate)
				{
					if(this.Text.Length != 0)
					{
						int spellOffset = this.GetSpellOffset();
						if(spellOffset != 0)
						{
							int unscaled = scaleFactor.UnscaleScalar(spellOffset);
							objectBounds.Height += scaleFactor.UnscaleScalar(spellOffset);
						}
						this.screenObject.Bounds = objectBounds;
					}
				}
				// Knobs and repainting matter only when the object shows a selection. The union
				// repaints both the old and the new selection area.
				if(this.screenObject.IsSelected)
				{
					screenObject.Tracker.RepositionKnobs();
					Rectangle rc = screenObject.SelectionDeviceBounds;
					Rectangle rcToInvalidate = Rectangle.Union(rcInvalidate, rc);
					this.screenObject.DocumentWorkspace.ScreenObjectsContainer.Invalidate(rcToInvalidate);
				}
			}
		}
		//--------------------------------------------------------------------------------------
		private int GetSpellOffset()
		{
			if(this.Text.Length == 0)
				return 0;
			// The offset is the last character's top plus its baseline offset, minus the content
			// height, plus 4. Example: 40 + 12 - 50 + 4 = 6. With 20 + 12 - 50 + 4 = -14 the
			// result is 4 instead.
			int yPos = GetPositionFromCharIndex(Text.Length-1).Y;
			int yOffset = this.GetBaselineOffsetAtCharIndex(Text.Length-1);
			int yComp = yPos + yOffset;
			int spellOffset = yComp - contentRect.Height + 4;
			if(spellOffset < 0)
				spellOffset = 4;
			return spellOffset;
		}
		
		//--------------------------------------------------------------------------
		protected override void OnVScroll(EventArgs e)
		{
			// Unless vertical scroll bars are set, neither the repaint nor the base VScroll event
			// happens. The color constructor sets None.
			if (this.ScrollBars != RichTextBoxScrollBars.Vertical) 
				return;
			this.Invalidate();
			base.OnVScroll (e);
		}

		//--------------------------------------------------------------------------
#region ThumbTracking
		public event EventHandler ThumbTrackingStarted;
		public event EventHandler ThumbTrackingEnded;
		public bool IsThumbTracking
		{
			get
			{
				return this.isThumbTracking;
			}
		}
		protected void OnThumbTrackingStarted()
		{
			if(ThumbTrackingStarted != null)
				ThumbTrackingStarted(this, EventArgs.Empty);
		}
		protected void OnThumbTrackingEnded()
		{
			if(ThumbTrackingEnded != null)
				ThumbTrackingEnded(this, EventArgs.Empty);
		}
		protected override void WndProc(ref Message m)
		{
			const int WM_VSCROLL = 0x115;
			const int SB_ENDSCROLL = 8;
			const int SB_THUMBTRACK = 5;
			int msg = m.Msg;
			if (msg == WM_VSCROLL)
			{
				IntPtr wParam = m.WParam;
				// The low word of wParam carries the scroll request code that the switch compares.
				int loWParam = wParam.ToInt32() & 0xFFFF;
				int hiWParam = m.WParam.ToInt32() >> 0x10;
				switch (loWParam)
				{
					case SB_THUMBTRACK:
						// Repeated thumb-track messages during one drag are ignored after the
						// first.
						if(this.isThumbTracking)
							break;
						this.isThumbTracking = true;
						// The flag is set before focus moves away, so the resulting OnLeave
						// returns without calling EndEdit.
						if(this.Parent != null)
							this.Parent.Focus();
						else
							this.Workspace.ScreenObjectsContainer.Focus();
						this.OnThumbTrackingStarted();
						break;
					case SB_ENDSCROLL:
						// Tracking ends only if it was started. The flag is cleared, focus returns
						// to the box, and then ThumbTrackingEnded is raised.
						if(this.isThumbTracking)
						{
							this.isThumbTracking = false;
							this.Focus();
							this.OnThumbTrackingEnded();
						}
						break;
				}
			}
			// Every message, including scroll messages, still reaches the base control, so
			// scrolling itself is unchanged.
			base.WndProc (ref m);
		}
		#endregion
		/// <summary>
		/// Lets other code feed mouse events into this control's handlers.
		/// </summary>
		public void PeformMouseDown(MouseEventArgs e)
		{
			this.OnMouseDown(e);
		}
		public void PeformMouseMove(MouseEventArgs e)
		{
			this.OnMouseMove(e);
		}
        
        //-------------------------------------------------------------------------------
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			base.OnMouseUp(mevent);
			if (mevent.Button == MouseButtons.Right)
			{
				// The point goes from control coordinates to screen coordinates, then to
				// surfaceBox client coordinates, then through the document view's scale factor
				// into document coordinates for the context menu.
				Point mouseLoc = ScreenObject.DocumentWorkspace.DocumentView.surfaceBox.PointToClient(this.PointToScreen(new Point(mevent.X, mevent.Y)));
				mouseLoc = this.ScreenObject.DocumentWorkspace.DocumentView.ScaleFactor.UnscalePoint(mouseLoc);
				this.screenObject.ShowContextMenu(mouseLoc);
			}
			// Runs after every mouse release, not only right clicks.
			MakeSureBulletLineSelected();
		}
		
		public void MakeSureBulletLineSelected()
		{
			// Bullet lengths are measured on a temporary copy of the RTF, so this control's text
			// and selection are not disturbed. The copy is disposed on exit.
			using(RichTextBox localRichTextBox = new RichTextBox())
			{
				localRichTextBox.Rtf = this.Rtf;
				System.Collections.Generic.List<int> bulletLengths = TextObject.GetBulletLengths(localRichTextBox);
				int ptr = 0;
				for(int i= 0; i < bulletLengths.Count;i++) 
				{
					int end = ptr + bulletLengths[i];
					// A selection that starts at a bullet run and stops one character short of its
					// end is widened to the whole run. Example: with lengths [6, 8], start 6 and
					// length 7, end 14 equals 6 + 7 + 1, so 8 characters from 6 are selected.
					if(this.SelectionStart == ptr && end == this.SelectionStart+this.SelectionLength+1)
					{
						RichEditControl.SetSelection(this, this.SelectionStart, end-this.SelectionStart);
						break;
					}
					else
					{
						ptr += bulletLengths[i];
					}
				}
			}
		}

		public void MakeSureBulletsSelected()
		{
			// Acts only on a non-empty selection that reaches the end of the text and whose bullet
			// type maps to something other than -1. It then extends the selection one past
			// TextLength, or selects everything when it starts at 0.
			if (this.SelectionStart+this.SelectionLength < this.Text.Length || this.SelectionLength == 0)
				return;
			if ((int)ScreenObjectText.RichEditControlBulletToInteractBulletType(RichEditControl.SelectionBulletType(this)) == -1)
				return;
			if (this.SelectionStart == 0)
			{
				this.SelectAll();
				return;
			}
			RichEditControl.SetSelection(this, this.SelectionStart, this.TextLength - this.SelectionStart + 1);
		}
		public void SelectAll()
		{
			// Selects one past TextLength. This method hides rather than overrides the base
			// SelectAll, so calls made through a base-typed reference use the base version.
			Interact.Windows.SystemLayer.RichEditControl.SetSelection(this, 0, this.TextLength + 1);
		}
		public void DeselectAll()
		{
			Interact.Windows.SystemLayer.RichEditControl.SetSelection(this, 0, 0);
		}
		public ScreenObjectText TextObject
		{
			// Null when the screen object is not a ScreenObjectText; the handlers above check for
			// this before disposing the paint control.
			get{return this.screenObject as ScreenObjectText;}
		}
	}


	//--- Class TransparentLorvatorRichTextBox -------------------------------------
	public class TransparentLorvatorRichTextBox : LorvatorRichTextBox
	{
		public TransparentLorvatorRichTextBox() : base()
		{
		}
		public TransparentLorvatorRichTextBox(System.Drawing.Color foreColor) : base(foreColor)
		{
		}
		public TransparentLorvatorRichTextBox(ScreenObject screenObject) : base(screenObject)
		{
		}
        
		protected override System.Windows.Forms.CreateParams CreateParams 
		{
			get 
			{
				CreateParams baseParams = base.CreateParams;
				// Adds one extended window style bit to whatever the base class requests.
				baseParams.ExStyle |= 0x00000020;
				return baseParams;
			}
		}
        
		/// <summary>
		/// Left empty so no background is painted behind the text.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e) 
		{
		}
	}
}

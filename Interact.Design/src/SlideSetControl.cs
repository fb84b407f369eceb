/*
 * Shows the slide sets of an InteractDocument as a scrollable list of collapsible groups: one
 * CollapsibleSlideElement per set, whose head SlideElement shows the set's first slide and whose
 * children show the other slides. Setting Activity clears and rebuilds the groups, and the nested
 * PanelWithLayout places them in slideElements order, stacked vertically when the control is
 * taller than wide and in a row otherwise. Clicks, right-clicks and the selection methods all go
 * through ElementClickedHandler, which updates slideSet and SelectedElement, raises
 * SlideElementClicked and scrolls the element into view. Thumbnails are either queued on the
 * ThumbnailManager and filled in by OnThumbnailRendered, or rebuilt at once by UpdateThumbnail.
 * Dragging a head element drags its whole group; DragOver picks the target and drop side and runs
 * a timer that scrolls near the panel edges.
 */
namespace Interact.Design
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	using System.Diagnostics;
	using ActionPoint.ActionServer.ConfigData;

	using Interact.Windows.SystemLayer;
	using Interact.Design.ScreenObjects;

	///	<summary>
	///SlideSetControl defines control that graphically represents
	///a SlideSetItem. It derives from UserControl.
	///</summary>
	public class SlideSetControl : System.Windows.Forms.UserControl
	{
		#region external native functions
		/// <summary>
		/// Win32 entry points for sending window messages, getting and releasing device contexts,
		/// and copying pixels between device contexts.
		/// </summary>
		[DllImport("user32.dll")]
		extern static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, long lParam);

		[DllImport("user32.dll")]
		static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("gdi32.dll")]
		static extern IntPtr CreateCompatibleBitmap(IntPtr hDC, int width, int height);

		[DllImport("user32.dll")]
		static extern IntPtr GetWindowDC(IntPtr hwnd);

		[DllImport("gdi32.dll")]
		static extern bool BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, int dwRop);
		#endregion

		/// <summary>
		/// Signature of SlideElementClicked; ElementClickedHandler passes the clicked SlideElement
		/// as sender.
		/// </summary>
		public delegate void SlideElementClickedHandler(object sender, EventArgs e);

		/// <summary>
		/// Raised by OnThumbnailRendered after a queued thumbnail has been stored on both the slide
		/// and its element.
		/// </summary>
		public delegate void ThumbNailRenderedEventHandler(SlideElement slideElement);
		public event ThumbNailRenderedEventHandler ThumbnailRendered;

		/// <summary>
		/// Before means the pointer is in the upper half of the hovered group's head element; After
		/// covers the rest (see SlideSetDragOver).
		/// </summary>
		public enum SlideSetControlDropSide
		{
			Before = 0,
			After = 1,
		}

		public event EventHandler SlideSetChanged;
		#region Override event handlign function
		/// <summary>
		/// Raises SlideSetChanged only when something has subscribed; SlideSetChangedHandler is the
		/// path that calls it.
		/// </summary>
		protected virtual void OnSlideSetChanged()
		{
			if (this.SlideSetChanged != null)
			{
				this.SlideSetChanged(this, EventArgs.Empty);
			}
		}
		#endregion

		/// <summary>
		/// These values are only compared with mintScrollDirection, to tell scrollTimer_Tick which
		/// way to move the panel.
		/// </summary>
		private const int SB_LINEUP   = 0; 
		private const int SB_LINEDOWN = 1; 

		#region data member


		/// <summary>
		/// Slide set of the current selection; ElementClickedHandler and InsertSlideSet set it, and
		/// it is null until something is selected or assigned.
		/// </summary>
		private SlideSet slideSet = null;
		/// <summary>
		/// Holds one CollapsibleSlideElement per slide set, in the same order as SlideSets, so an
		/// index here is also a set index; numbering, hit tests and PanelWithLayout all use this
		/// order.
		/// </summary>
		private ArrayList slideElements = null;


		/// <summary>
		/// Change it through the SelectedElement property so the IsSelected flags and context menus
		/// stay in step.
		/// </summary>
		private SlideElement selectedElement = null;
		private bool canReorderSlideSets = true;
		private bool canChangeSelection = true;


		#region delegates
		/// <summary>
		/// Kept in fields so the same delegate instances can be detached with -= in
		/// ClearSlideSetControl and RemoveSlide.
		/// </summary>
		private EventHandler elementClickedDelegate = null;
		private MouseEventHandler elementMouseUpDelegate = null;
		private EventHandler slideSetChangedDelegate = null;
		private MouseEventHandler pictureBoxClickedDelegate = null;
		#endregion
		private System.ComponentModel.Container components = null;
		private PanelWithLayout SlideSetControlPanel;
		/// <summary>
		/// While a group is dragged, the last group hovered, kept when the pointer is over a gap;
		/// while DraggedObjects are dragged, the hovered SlideElement or null.
		/// </summary>
		private Control dragOverControl = null;
		private SlideSetControlDropSide dropSide;
		/// <summary>
		/// Area around the last mouse-down that the pointer must leave before a drag starts;
		/// Rectangle.Empty means no drag is pending.
		/// </summary>
		private Rectangle dragBoxFromMouseDown;
		private System.Windows.Forms.Timer scrollTimer;
		/// <summary>
		/// Holds SB_LINEUP or SB_LINEDOWN, set by SlideSetControl_DragOver.
		/// </summary>
		private int mintScrollDirection;
		private InteractDocument m_activity;
		private ToolStrip toolStrip1;
		private ToolStripButton toolStripButtonExpandAll;
		private ToolStripButton toolStripButtonContractAll;
		private Interact.Design.Base.ThumbnailManager thumbnailManager = null;
		#endregion

		/// <summary>
		/// InitializeComponent must run first, because SetIconSizes and the panel's back reference
		/// use the controls it creates, and the delegates must exist before any slide element is
		/// hooked up.
		/// </summary>
		public SlideSetControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			SetIconSizes();

			slideSet = null;
			SlideSetControlPanel.ParentSlideSetControl = this;

			slideElements = new ArrayList();

			// Setup the delegates
			elementClickedDelegate = new EventHandler(ElementClickedHandler);
			elementMouseUpDelegate = new MouseEventHandler(ElementMouseUpHandler);
			slideSetChangedDelegate = new EventHandler(SlideSetChangedHandler);
			pictureBoxClickedDelegate = new MouseEventHandler(pictureBox1_MouseUp);

			// SlideSetControl drag-drop event handlers
			DragOver += new DragEventHandler(SlideSetControl_DragOver);
			// Without AllowDrop the DragOver handler above would not be raised.
			AllowDrop = true;

			thumbnailManager = new Interact.Design.Base.ThumbnailManager(this);

			// The timer is added to components so it is disposed with them; DragOver switches the
			// interval between 500 and 100 ms.
			scrollTimer = new System.Windows.Forms.Timer(components);
			scrollTimer.Interval = 500;
			scrollTimer.Tick += new EventHandler(scrollTimer_Tick);
		}

		/// <summary>
		/// Forwards a key-up from a child to this control's own KeyUp event.
		/// </summary>
		private void KeyUpHandler(object sender, KeyEventArgs e)
		{
			OnKeyUp(e);
		}

		/// <summary>
		/// Replaces the designer images of both tool strip buttons with 16x16 bitmaps from the
		/// resource icons, disposing the old images first.
		/// </summary>
		void SetIconSizes()
		{
			System.Drawing.Icon icon = new System.Drawing.Icon(Properties.Resources.Maximize, new Size(16, 16));
			this.toolStripButtonExpandAll.Image.Dispose();
			this.toolStripButtonExpandAll.Image = icon.ToBitmap();
			icon = new System.Drawing.Icon(Properties.Resources.Minimize, new Size(16, 16));
			this.toolStripButtonContractAll.Image.Dispose();
			this.toolStripButtonContractAll.Image = icon.ToBitmap();
		}

		/// <summary>
		/// Index into slideElements; any other out-of-range value is ignored, while -1 clears the
		/// selection, so with three sets index 3 does nothing. A valid index selects the head
		/// element through ElementClickedHandler, so canChangeSelection and SlideElementClicked
		/// apply, and Update forces an immediate repaint.
		/// </summary>
		public void SelectSlideSet(int index)
		{
			if (index < 0 || index >= slideElements.Count)
			{
				if (index == -1)
				{
					this.SelectedElement = null;
				}
				return;
			}

			SlideElement se = ((CollapsibleSlideElement)slideElements[index]).SlideElement;
			ElementClickedHandler(se, EventArgs.Empty);
			Update();
			
		}

		/// <summary>
		/// A null argument clears the selection directly, skipping the canChangeSelection check.
		/// </summary>
		public void SelectSlideElement(SlideElement slideElement)
		{
			if (slideElement != null)
			{
				ElementClickedHandler(slideElement, EventArgs.Empty);
				Update();
			}
			else
			{
				this.SelectedElement = null;
			}
		}

		/// <summary>
		/// Index into the current slideSet's Slides, so slideSet must be set and the index must be
		/// valid for it.
		/// </summary>
		public void SelectSlideElement(int index)
		{
			SlideElement se = GetSlideElement(this.slideSet.Slides[index]);
			ElementClickedHandler(se, EventArgs.Empty);
			Update();

		}

		/// <summary>
		/// Matches the shape of an Image.GetThumbnailImageAbort callback; returning false means the
		/// image creation is never aborted.
		/// </summary>
		private bool ThumbnailCallback()
		{
			// Signal to abort image creation
			return false;
		}

		#region properties

		/// <summary>
		/// this property returns the current activites instance.
		/// You must set this to something before this control can do much.
		/// </summary>
		public InteractDocument Activity
		{
			get { return m_activity; }

			// For a non-null value the old groups are cleared and new ones built from the new
			// SlideSets, with the panel's layout suspended across both steps; for null neither
			// step runs and only PerformLayout is called.
			set
			{
				m_activity = value;

				if (m_activity != null)
				{
					this.SlideSetControlPanel.SuspendLayout();
					this.ClearSlideSetControl();
				}

				m_activity = value;

				if (m_activity != null)
				{
					this.CreateSlideElements();
					this.SlideSetControlPanel.ResumeLayout();
				}

				this.PerformLayout();
			}
		}

		/// <summary>
		/// this property returns the current activites SlideSets
		/// </summary>
		public SlideSetCollection SlideSets
		{
			get
			{
				if (m_activity != null) return m_activity.SlideSets;
				return null;
			}
		}

		/// <summary>
		/// Property that returns the slide set for the currently selected slide.
		/// If no slide is selected this will return null.
		/// </summary>
		public SlideSet SlideSet
		{
			// Assigning this only replaces the field; it does not rebuild groups or change the
			// selection.
			get
			{
				return slideSet;
			}
			set
			{
				this.slideSet = value;
			}
		}

		/// <summary>
		/// This property returns the currently selected slide element.
		/// </summary>
		public SlideElement SelectedElement
		{
			get
			{
				return selectedElement;
			}
			// Setting the same element again deselects it and then reselects it, so it is
			// invalidated twice.
			set
			{
				if (selectedElement != null)
				{
					// Runs while selectedElement still points at the old element, because
					// SetContextMenuStrips finds its group through selectedElement; passing null
					// also disposes that group's previous menu.
					this.SetContextMenuStrips(null);
					selectedElement.IsSelected = false;
					selectedElement.Invalidate();
				}
				this.selectedElement = value;	// Must do this BEFORE setting IsSelected flag to TRUE!
				if (selectedElement != null)
				{
					selectedElement.IsSelected = true;
					selectedElement.Invalidate();
				}
			}
		}

		/// <summary>
		/// this property returns a control being hovered over during a drag
		/// operation. This will return null if no object is beng hovered over
		/// or the drag object cannot be dropped at that location.
		/// </summary>
		public Control DragOverControl
		{
			get
			{
				return dragOverControl;
			}
		}

		/// <summary>
		/// This property returns the Side of the DragOverControl that the
		/// dragged object would be dropped on.
		/// </summary>
		public SlideSetControlDropSide DropSide
		{
			get
			{
				return this.dropSide;
			}
		}

		/// <summary>
		/// When false, slideElement_MouseMove never starts a drag.
		/// </summary>
		public bool CanReorderSlideSets
		{
			get
			{ 
				return canReorderSlideSets; 
			}
			set
			{
				this.canReorderSlideSets = value;
			}
		}

		/// <summary>
		/// When false, ElementClickedHandler and the mouse handlers ignore input; clearing the
		/// selection through null or the SelectedElement property still works.
		/// </summary>
		public bool CanChangeSelection
		{
			get
			{ 
				return canChangeSelection; 
			}
			set
			{
				this.canChangeSelection = value;
			}
		}

		#endregion

		/// <summary>
		/// Builds one group per slide set, numbered from 1, collapsed when the set is stored as not
		/// expanded. Each group goes into slideElements before it goes into the panel, so the
		/// layout raised by Controls.Add can already position it.
		/// </summary>
		private void CreateSlideElements()
		{
			Point point = this.SlideSetControlPanel.AutoScrollPosition;

			this.SlideSetControlPanel.SuspendLayout();

			int slideSetNumber = 1;
			CollapsibleSlideElement collapsibleSlideElement;
			foreach (SlideSet newSlideSet in this.SlideSets)
			{
				// Need to tell each element the Slide it points to
				collapsibleSlideElement = new CollapsibleSlideElement();
				collapsibleSlideElement.SuspendLayout();

				collapsibleSlideElement.SlideSet = newSlideSet;
				collapsibleSlideElement.QuestionNumber = slideSetNumber;
				if (!newSlideSet.IsExpanded)
				{
					collapsibleSlideElement.Collapse();
				}
				// StateButton_Click reads the group back from the button's Tag, so that Tag has to
				// refer to this group.
				collapsibleSlideElement.StateButton.Click += new EventHandler(StateButton_Click);
				
				slideElements.Add(collapsibleSlideElement);

				// Initialize Slide Element
				InitializeSlideElement(collapsibleSlideElement.SlideElement, newSlideSet.Slides[0]);

				// Now add the new SlideElement to our controls
				this.SlideSetControlPanel.Controls.Add(collapsibleSlideElement);

				foreach (SlideElement slideElement in collapsibleSlideElement.Children)
				{
					this.InitializeSlideElement(slideElement, slideElement.Slide);
				}

				slideSetNumber++;
				collapsibleSlideElement.ResumeLayout();
			}
			this.SlideSetControlPanel.ResumeLayout(true);
		}

		/// <summary>
		/// Renumbers the groups 1..n in list order; after the third of three groups moves to the
		/// front, the numbers are reassigned as 1, 2, 3 from the new order.
		/// </summary>
		private void NumberSlidesSets()
		{
			int count = 1;
			foreach (CollapsibleSlideElement collapsibleSlideElement in this.slideElements)
			{
				collapsibleSlideElement.QuestionNumber = count;
				count++;
			}
		}

		/// <summary>
		/// Toggles both the stored SlideSet state, which CreateSlideElements later reads, and the
		/// group's view, then restores the old scroll position so the list does not jump after
		/// relayout.
		/// </summary>
		private void StateButton_Click(object sender, EventArgs e)
		{
			Point scrollPos = this.SlideSetControlPanel.ScrollPosition;
			this.SlideSetControlPanel.SuspendLayout();
			CollapsibleSlideElement collapsibleSlideElement = (CollapsibleSlideElement)((Control)(sender)).Tag;
			SlideSet slideSet = collapsibleSlideElement.SlideElement.Slide.SlideSet;
			if (slideSet.IsExpanded)
			{
				slideSet.Collapse();
				collapsibleSlideElement.Collapse();
			}
			else
			{
				slideSet.Expand();
				collapsibleSlideElement.Expand();
			}
			this.SlideSetControlPanel.ResumeLayout(true);
			this.SlideSetControlPanel.ScrollPosition = scrollPos;
		}

		/// <summary>
		/// Only groups whose set is still expanded are touched; one relayout follows the whole
		/// loop.
		/// </summary>
		public void CollapseAll()
		{
			this.SlideSetControlPanel.SuspendLayout();
			SlideSet slideSet;
			foreach (CollapsibleSlideElement collapsibleSlideElement in this.slideElements)
			{
				slideSet = collapsibleSlideElement.SlideElement.Slide.SlideSet;
				if (slideSet.IsExpanded)
				{
					slideSet.Collapse();
					collapsibleSlideElement.Collapse();
				}
			}
			this.SlideSetControlPanel.ResumeLayout(true);
		}

		/// <summary>
		/// Expanding shifts every later group, so the selected element is scrolled back into view
		/// afterwards.
		/// </summary>
		public void ExpandAll()
		{
			this.SlideSetControlPanel.SuspendLayout();
			SlideSet slideSet;
			foreach (CollapsibleSlideElement collapsibleSlideElement in this.slideElements)
			{
				slideSet = collapsibleSlideElement.SlideElement.Slide.SlideSet;
				if (!slideSet.IsExpanded)
				{
					slideSet.Expand();
					collapsibleSlideElement.Expand();
				}
			}
			this.SlideSetControlPanel.ResumeLayout(true);

			if (this.SelectedElement != null)
			{
				ScrollSlideElementIntoView(this.SelectedElement);
			}
		}

		/// <summary>
		/// The selection is cleared first, which disposes the selected group's menu while that
		/// group still exists and leaves no disposed element selected. Each head element's
		/// delegates are detached before its group is removed and disposed, and a fresh list
		/// replaces the old one.
		/// </summary>
		private void ClearSlideSetControl()
		{
			SelectedElement = null;
			this.SlideSetControlPanel.SuspendLayout();

			SlideElement slideElement;
			foreach (CollapsibleSlideElement collapsibleSlideElement in slideElements)
			{
				slideElement = collapsibleSlideElement.SlideElement;
				slideElement.Click -= elementClickedDelegate;
				slideElement.MouseUp -= elementMouseUpDelegate;
				slideElement.thumbnail.pictureBox1.MouseDown -= pictureBoxClickedDelegate;
 
				this.SlideSetControlPanel.Controls.Remove(collapsibleSlideElement);
				collapsibleSlideElement.Dispose();
			}
			slideElements = new ArrayList();
			this.SlideSetControlPanel.ResumeLayout(true);
		}

		/// <summary>
		/// Hooks click, mouse-up, right-click, drag-start and drag-move handling onto one element
		/// and stores slide.ID in its Tag.
		/// </summary>
		private void InitializeSlideElement(SlideElement slideElement, Slide slide)
		{

			// Event handling
			slideElement.Click += elementClickedDelegate;
			slideElement.MouseUp += elementMouseUpDelegate;
			slideElement.thumbnail.pictureBox1.MouseDown += pictureBoxClickedDelegate;
			slideElement.MouseDown += new MouseEventHandler(slideElement_MouseDown);
			slideElement.MouseMove += new MouseEventHandler(slideElement_MouseMove);

			// Set the tag on the control to be the index position of the Slide
			slideElement.Tag = slide.ID;
		}

		public event SlideElementClickedHandler SlideElementClicked;
		/// <summary>
		/// Every selection path ends here. It ignores input when canChangeSelection is false and
		/// ignores a click on the element that is already selected, so the event is raised once per
		/// change. slideSet is set before SelectedElement, so both agree when SlideElementClicked
		/// handlers run.
		/// </summary>
		private void ElementClickedHandler(object sender, EventArgs e)
		{
			if (!this.canChangeSelection)
			{
				return;
			}

			SlideElement clickedElement = (SlideElement)sender;

			if (clickedElement != this.selectedElement)
			{
				// Set the selected control
				this.slideSet = clickedElement.Slide.SlideSet;
				SelectedElement = clickedElement;

				if (this.SlideElementClicked != null)
				{
					this.SlideElementClicked(sender, EventArgs.Empty);
				}
				ScrollSlideElementIntoView(clickedElement);
			}
		}

		/// <summary>
		/// Raises SlideSetChanged and then repaints at once.
		/// </summary>
		private void SlideSetChangedHandler(object sender, EventArgs e)
		{
			OnSlideSetChanged();
			this.Update();
		}

		/// <summary>
		/// This is property gets/sets the thumbnail manager for the control.
		/// </summary>
		public Interact.Design.Base.ThumbnailManager ThumbnailManager
		{
			get
			{
				return this.thumbnailManager;
			}
			set
			{
				this.thumbnailManager = value;
			}
		}

		/// <summary>
		/// This methods queues a thumbnail update for the currently selected slide set
		/// </summary>
		public void QueueThumbnailUpdate()
		{
			// Does nothing when nothing is selected.
			if (selectedElement != null)
			{
				this.QueueThumbnailUpdate(selectedElement);
			}
		}

		public void QueueThumbnailUpdate(Slide slide)
		{
			SlideElement slideElement = GetSlideElement(slide);
			if (slideElement != null)
			{
				this.QueueThumbnailUpdate(slideElement);
			}
		}

		/// <summary>
		/// Gives the element new render args and queues them with the manager at PREVIEW_WIDTH;
		/// OnThumbnailRendered receives the image later. The element must not be null.
		/// </summary>
		public void QueueThumbnailUpdate(SlideElement slideElement)
		{
			slideElement.RenderArgs = new SlideElementRenderArgs(slideElement);
			this.thumbnailManager.QueueThumbnailUpdate(slideElement.RenderArgs, Utility.PREVIEW_WIDTH, new EventHandler<Base.EventArgs<Base.Pair<Base.IThumbnailProvider, Image>>>(OnThumbnailRendered));
		}

		/// <summary>
		/// First of the pair is the SlideElementRenderArgs queued above and Second is the rendered
		/// image, which is stored on the slide and then shown by the element.
		/// </summary>
		private void OnThumbnailRendered(object sender, Base.EventArgs<Base.Pair<Base.IThumbnailProvider, Image>> e)
		{
			SlideElementRenderArgs args = (SlideElementRenderArgs)e.Data.First;
			SlideElement slideElement = args.SlideElement;

			slideElement.Slide.ThumbnailBitmap = e.Data.Second;
			slideElement.thumbnail.Image = slideElement.Slide.ThumbnailBitmap;
			if (this.ThumbnailRendered != null)
			{
				this.ThumbnailRendered.Invoke(slideElement);
			}
		}

		/// <summary>
		/// Uses the selected element; when nothing is selected the overload below does nothing.
		/// </summary>
		public void UpdateThumbnail()
		{
			UpdateThumbnail(this.selectedElement);
		}

		public void UpdateThumbnail(Slide pSlide)
		{
			SlideElement slideElement = GetSlideElement(pSlide);
			if (slideElement != null)
			{
				this.UpdateThumbnail(slideElement);
			}
		}

		/// <summary>
		/// Synchronous alternative to the queue: renders the slide's full image, resizes it to
		/// PREVIEW_HEIGHT by PREVIEW_WIDTH, disposes the full image and shows the result.
		/// </summary>
		public void UpdateThumbnail(SlideElement slideElement)
		{
			if (slideElement != null)
			{
				Image img = slideElement.Slide.GetImage();
				slideElement.Slide.ThumbnailBitmap = Utility.ReSizeImage(Utility.PREVIEW_HEIGHT, Utility.PREVIEW_WIDTH, img);
				img.Dispose();
				slideElement.thumbnail.Image = slideElement.Slide.ThumbnailBitmap;
			}
		}

		/// <summary>
		/// This method updates the bitmaps in all the slides to be the same as the current thumbnail bitmaps.
		/// We do this before the document is saved.
		/// </summary>
		public void UpdateSlideThumbnails()
		{
			// Copies thumbnails for each slide of the current set from the element that shows
			// that slide.
			int i = 0;
			// Needs SlideSet to be set and an element for every slide in it, since GetSlideElement
			// returns null for a slide it cannot find.
			foreach (Slide slide in this.SlideSet.Slides)
			{
				slide.ThumbnailBitmap = GetSlideElement(slide).thumbnail.Image;
				i++;
			}
		}

		/// <summary>
		/// Gives the element focus; a right button press also selects it, whereas left clicks
		/// select through the Click event. Clearing the drag box stops a later move without a press
		/// from starting a drag.
		/// </summary>
		private void ElementMouseUpHandler(object sender, MouseEventArgs e)
		{
			if (!this.canChangeSelection)
			{
				return;
			}

			SlideElement clickedElement = (SlideElement)sender;
			clickedElement.Select();

			if (e.Button == MouseButtons.Right)
			{
				ElementClickedHandler(sender, EventArgs.Empty);
			}
			this.dragBoxFromMouseDown = Rectangle.Empty;
		}

		/// <summary>
		/// Removes the slide of the selected element, which must not be null, and then selects the
		/// slide now at index, clamped to the last index of the current set; deleting index 2 of
		/// three slides, with two left, selects index 1.
		/// </summary>
		public void DeleteSlide(int index)
		{
			SlideElement slideElement = selectedElement;
			// Set directly because the element is being removed; selectedElement still refers to
			// it until ElementClickedHandler replaces it with a different element.
			slideElement.IsSelected = false;

			this.RemoveSlide(slideElement.Slide);

			int newIndex = index;

			if (newIndex >= this.SlideSet.Slides.Count)
			{
				newIndex = this.SlideSet.Slides.Count - 1;
			}
			slideElement = GetSlideElement(this.SlideSet.Slides[newIndex]);

			ElementClickedHandler(slideElement, new EventArgs());
			ScrollSlideElementIntoView(slideElement);
			Update();
		}

		/// <summary>
		/// Detaches this control's handlers, asks the owning group to drop the slide, then lays out
		/// both this control and the panel again.
		/// </summary>
		private void RemoveSlide(Slide slide)
		{
			CollapsibleSlideElement collapsibleSlideElement = GetCollapsibleSlideElement(slide);
			SlideElement slideElement = GetSlideElement(slide);

			if (slideElement != null)
			{
				slideElement.Click -= elementClickedDelegate;
				slideElement.MouseUp -= elementMouseUpDelegate;
				slideElement.thumbnail.pictureBox1.MouseDown -= pictureBoxClickedDelegate;
				collapsibleSlideElement.RemoveSlide(slide);
			}
			this.PerformLayout();
			this.SlideSetControlPanel.PerformLayout();
		}

		/// <summary>
		/// Linear search over every group's head and children; returns the owning group, or null
		/// when no element shows the slide.
		/// </summary>
		private CollapsibleSlideElement GetCollapsibleSlideElement(Slide slide)
		{
			foreach (CollapsibleSlideElement collapsibleSlideElement in this.slideElements)
			{
				if (collapsibleSlideElement.SlideElement.Slide == slide)
				{
					return collapsibleSlideElement;
				}
				else
				{
					foreach (SlideElement slideElement in collapsibleSlideElement.Children)
					{

						if (slideElement.Slide == slide)
						{
	 						return collapsibleSlideElement;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Same search as GetCollapsibleSlideElement, returning the matching element itself instead
		/// of its group.
		/// </summary>
		private SlideElement GetSlideElement(Slide slide)
		{
			foreach (CollapsibleSlideElement collapsibleSlideElement in this.slideElements)
			{
				if (collapsibleSlideElement.SlideElement.Slide == slide)
				{
					return collapsibleSlideElement.SlideElement;
				}
				else
				{
					foreach (SlideElement slideElement in collapsibleSlideElement.Children)
					{

						if (slideElement.Slide == slide)
						{
							return slideElement;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Relies on a set's index in SlideSets matching its group's index in slideElements. The
		/// group's view is expanded so the new element is visible, and the new element is hooked,
		/// scrolled to, focused and selected.
		/// </summary>
		public void InsertSlide(SlideSet aSlideSet, Slide slide)
		{
			int setNumber = this.SlideSets.IndexOf(aSlideSet);
			CollapsibleSlideElement newCollapsibleSlideElement = (CollapsibleSlideElement)this.slideElements[setNumber];
			newCollapsibleSlideElement.Expand();

			SlideElement slideElement = newCollapsibleSlideElement.InsertSlide(slide);
			this.InitializeSlideElement(slideElement, slide);

			ScrollSlideElementIntoView(slideElement);
			slideElement.Select();
			ElementClickedHandler(slideElement, new EventArgs());
		}

		/// <summary>
		/// Converts the element's bounds to panel client coordinates through screen coordinates. In
		/// range, the scroll moves by delta: r.Top of -50 with clearance 10 gives delta -60,
		/// leaving a 10 pixel gap above; r.Bottom of 200 in a 127 pixel panel gives 200 - 127 + 10
		/// = 83. AutoScrollPosition reads back negative and is set with positive values, hence the
		/// negations.
		/// </summary>
		private void ScrollSlideElementIntoView(SlideElement se)
		{
			CollapsibleSlideElement collapsibleSlideElement = (CollapsibleSlideElement)se.Parent;
			Rectangle rect = collapsibleSlideElement.RectangleToScreen(se.Bounds);
			Rectangle r = this.SlideSetControlPanel.RectangleToClient(rect);

			if (r.Top >= -32766 && r.Bottom <= short.MaxValue)
			{
				int delta = 0;
				if (r.Top < 0)
				{
					delta = r.Top - this.SlideSetControlPanel.HeightClearence;
				}
				if (r.Bottom > this.SlideSetControlPanel.Height)
				{
					delta = r.Bottom - this.SlideSetControlPanel.Height + this.SlideSetControlPanel.HeightClearence;
				}
				if (delta != 0)
				{
					this.SlideSetControlPanel.AutoScrollPosition  = new Point(-this.SlideSetControlPanel.AutoScrollPosition.X, 
						-this.SlideSetControlPanel.AutoScrollPosition.Y + delta);
				}
			}
			else
			{
				// Outside that range the position is computed from the group list instead of
				// screen coordinates.
				Point scroll = this.GetSlideElementLocationAbs(se);
				this.SlideSetControlPanel.ScrollPosition = scroll;
 				this.SlideSetControlPanel.PerformLayout();
 				this.SlideSetControlPanel.Invalidate();
				se.Invalidate();
			}
		}
	
		/// <summary>
		/// Adds the sizes plus clearance of every earlier group to the element's offset inside its
		/// own group: two 100 pixel groups before it give 10 + 110 + 110 = 230 plus se.Top. The
		/// orientation test matches PositionControls.
		/// </summary>
		private Point GetSlideElementLocationAbs(SlideElement se)
		{
			Point loc;
			CollapsibleSlideElement collapsibleSlideElement = (CollapsibleSlideElement)se.Parent;
			if (this.Height > this.Width)
			{
				int y = this.SlideSetControlPanel.HeightClearence;
				foreach(Control c in slideElements)
				{
					if (c == collapsibleSlideElement)
					{
						y += se.Top;
						break;
					}
					y += c.Height + this.SlideSetControlPanel.HeightClearence;
				}
				loc = new Point(0, y);
			}
			else
			{
				int x = this.SlideSetControlPanel.WidthClearence;
				foreach (Control c in slideElements)
				{
					if (c == collapsibleSlideElement)
					{
						x += se.Left;
						break;
					}
					x += c.Width + this.SlideSetControlPanel.WidthClearence;
				}
				loc = new Point(x, 0);
			}
			return loc;
		}
	
		#region Dispose

		protected override void Dispose( bool disposing )
		{
			// The setting only decides whether shutdown steps are written to the trace.
			bool LogShutDown = Settings.CurrentUser.GetBoolean("LogLiveEditorShutdown", false);
			if( disposing )
			{
				if (LogShutDown)
				{
					Trace.WriteLine("LiveEditorShutdown: SlideSetControl Dispose 1");
					Trace.Flush();
				}
				// dispose context menu strips because menus nolonger dispose when they are nolonger being shown.
				foreach (CollapsibleSlideElement collapsibleSlideElement in this.slideElements)
				{
					if (collapsibleSlideElement.ContextMenuStrip != null)
						collapsibleSlideElement.ContextMenuStrip.Dispose();
				}

				// free up the memory in the thumbnail manager
				if (this.thumbnailManager != null)
				{
					if (LogShutDown)
					{
						Trace.WriteLine("LiveEditorShutdown: Dispose renderargs");
						Trace.Flush();
					}
					// Each pending render is taken out of the manager's queue before its args are
					// disposed, and the manager itself is disposed only after all of them.
					foreach (CollapsibleSlideElement collapsibleSlideElement in this.slideElements)
					{
						if (collapsibleSlideElement.SlideElement.RenderArgs != null)
						{
							this.thumbnailManager.RemoveFromQueue(collapsibleSlideElement.SlideElement.RenderArgs);
							collapsibleSlideElement.SlideElement.RenderArgs.Dispose();
							collapsibleSlideElement.SlideElement.RenderArgs = null;
						}
						foreach (SlideElement slideElement in collapsibleSlideElement.Children)
						{
							if (slideElement.RenderArgs != null)
							{
								this.thumbnailManager.RemoveFromQueue(slideElement.RenderArgs);
								slideElement.RenderArgs.Dispose();
								slideElement.RenderArgs = null;
							}
						}
					}
					if (LogShutDown)
					{
						Trace.WriteLine("LiveEditorShutdown: Dispose renderargs finished");
						Trace.Flush();
					}
					if (LogShutDown)
					{
						Trace.WriteLine("LiveEditorShutdown: thumbnailmanager Dispose");
						Trace.Flush();
					}
					this.thumbnailManager.Dispose();
					if (LogShutDown)
					{
						Trace.WriteLine("LiveEditorShutdown: thumbnailmanager disposed");
						Trace.Flush();
					}
					this.thumbnailManager = null;
				}
				if (components != null)
				{
					// Also disposes scrollTimer, which was created with this container.
					components.Dispose();
					components = null;
				}
			}
			
			base.Dispose( disposing );
			if (LogShutDown)
			{
				Trace.WriteLine("LiveEditorShutdown: SlidesetControl Displse finished.");
				Trace.Flush();
			}
		}
		#endregion

		/// <summary>
		/// Inserts a new group at insertIndex in the list, hooks its head and children, renumbers,
		/// and selects its head directly rather than through ElementClickedHandler, so
		/// canChangeSelection is not checked and SlideElementClicked is not raised. The head's Tag
		/// comes from this.slideSet.Slides[0], so slideSet must be set here.
		/// </summary>
		public void InsertSlideSet(SlideSet newSlideSet, int insertIndex)
		{
			this.SlideSetControlPanel.SuspendLayout();

			// Need to tell each element the Slide it points to
			CollapsibleSlideElement collapsibleSlideElement = new CollapsibleSlideElement(newSlideSet);
			collapsibleSlideElement.StateButton.Click += new EventHandler(StateButton_Click);

			this.slideElements.Insert(insertIndex, collapsibleSlideElement);
			// Initialize Slide Element
			this.InitializeSlideElement(collapsibleSlideElement.SlideElement, this.slideSet.Slides[0]);

			// Now add the new SlideElement to our controls
			this.SlideSetControlPanel.Controls.Add(collapsibleSlideElement);

			foreach (SlideElement slideElement in collapsibleSlideElement.Children)
			{
				this.InitializeSlideElement(slideElement, slideElement.Slide);
			}

			NumberSlidesSets();
			if (collapsibleSlideElement.SlideElement != this.selectedElement)
			{
				// Set the selected control
				this.slideSet = collapsibleSlideElement.SlideElement.Slide.SlideSet;
				SelectedElement = collapsibleSlideElement.SlideElement;
			}
			this.SlideSetControlPanel.ResumeLayout();

			// Scroll the control into view if it is not already completely visible
			if (collapsibleSlideElement.Top < 0 || 
				collapsibleSlideElement.Bottom > this.SlideSetControlPanel.Height)
			{
				this.ScrollSlideElementIntoView(collapsibleSlideElement.SlideElement);
			}
		}

		/// <summary>
		/// Needs a selection and at least one group left after removal. The group at the same index
		/// is selected, or the previous one when the last was removed: removing index 3 of four
		/// groups leaves three and selects index 2. Until then selectedElement still refers to the
		/// disposed element; its group is gone from the list, so SetContextMenuStrips returns false
		/// and touches no menu.
		/// </summary>
		public void RemoveSelectedSlideSet()
		{
			this.SlideSetControlPanel.SuspendLayout();
			CollapsibleSlideElement collapsibleSlideElement = GetCollapsibleSlideElement(selectedElement.Slide);
			int oldIndex = this.slideElements.IndexOf(collapsibleSlideElement);

			// dispose context menu strips because menus nolonger dispose when they are nolonger being shown.
			if (collapsibleSlideElement.ContextMenuStrip != null)
			{
				collapsibleSlideElement.ContextMenuStrip.Dispose();
			}
			slideElements.Remove(collapsibleSlideElement);
			this.SlideSetControlPanel.Controls.Remove(collapsibleSlideElement);
			collapsibleSlideElement.Dispose();
			NumberSlidesSets();

			if (oldIndex == this.slideElements.Count)
			{
				oldIndex--;
			}
			collapsibleSlideElement = (CollapsibleSlideElement)this.slideElements[oldIndex];

			ElementClickedHandler(collapsibleSlideElement.SlideElement, new EventArgs());

			this.SlideSetControlPanel.ResumeLayout();

			// Scroll the control into view if it is not already completely visible
			if (collapsibleSlideElement.Top < 0 || 
				collapsibleSlideElement.Bottom > this.SlideSetControlPanel.Height)
			{
				this.ScrollSlideElementIntoView(collapsibleSlideElement.SlideElement);
			}
		}

		/// <summary>
		/// insertPos counts positions in the list before removal, so moving forward is corrected by
		/// one: with five groups, moving index 1 to 4 inserts at 3, between the original groups 3
		/// and 4. Layout follows slideElements, so Controls order does not matter. Always returns
		/// true.
		/// </summary>
		public bool MoveSlideSet(int setIndex, int insertPos)
		{
			this.SlideSetControlPanel.SuspendLayout();
			CollapsibleSlideElement collapsibleSlideElement = (CollapsibleSlideElement)this.slideElements[setIndex];
			this.slideElements.Remove(collapsibleSlideElement);
			this.SlideSetControlPanel.Controls.Remove(collapsibleSlideElement);

			if (setIndex < insertPos)
			{
				insertPos--;
			}
			this.slideElements.Insert(insertPos, collapsibleSlideElement);
			this.SlideSetControlPanel.Controls.Add(collapsibleSlideElement);

			NumberSlidesSets();
			this.SlideSetControlPanel.ResumeLayout();
			return true;
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SlideSetControl));
			this.SlideSetControlPanel = new PanelWithLayout();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonExpandAll = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonContractAll = new System.Windows.Forms.ToolStripButton();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// SlideSetControlPanel
			// 
			this.SlideSetControlPanel.AutoScroll = true;
			this.SlideSetControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.SlideSetControlPanel.IgnoreSetFocus = false;
			this.SlideSetControlPanel.Location = new System.Drawing.Point(0, 25);
			this.SlideSetControlPanel.Name = "SlideSetControlPanel";
			this.SlideSetControlPanel.ParentSlideSetControl = null;
			this.SlideSetControlPanel.ScrollPosition = new System.Drawing.Point(0, 0);
			this.SlideSetControlPanel.Size = new System.Drawing.Size(248, 127);
			this.SlideSetControlPanel.TabIndex = 0;
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripButtonExpandAll,
				this.toolStripButtonContractAll});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(248, 25);
			this.toolStrip1.TabIndex = 1;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// toolStripButtonExpandAll
			// 
			this.toolStripButtonExpandAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonExpandAll.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonExpandAll.Image")));
			this.toolStripButtonExpandAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonExpandAll.Name = "toolStripButtonExpandAll";
			this.toolStripButtonExpandAll.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonExpandAll.Text = "toolStripButtonExpandAll";
			this.toolStripButtonExpandAll.ToolTipText = "Expand All";
			this.toolStripButtonExpandAll.Click += new System.EventHandler(this.toolStripButtonExpandAll_Click);
			// 
			// toolStripButtonContractAll
			// 
			this.toolStripButtonContractAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonContractAll.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonContractAll.Image")));
			this.toolStripButtonContractAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonContractAll.Name = "toolStripButtonContractAll";
			this.toolStripButtonContractAll.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonContractAll.Text = "toolStripButton2";
			this.toolStripButtonContractAll.ToolTipText = "Contract All";
			this.toolStripButtonContractAll.Click += new System.EventHandler(this.toolStripButtonContractAll_Click);
			// 
			// SlideSetControl
			// 
			this.Controls.Add(this.SlideSetControlPanel);
			this.Controls.Add(this.toolStrip1);
			this.Name = "SlideSetControl";
			this.Size = new System.Drawing.Size(248, 152);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
 
		/// <summary>
		/// Event handler for the context sensitive toolbar menus.
		/// </summary>
		/// <param name="sender">The object that raised the event.  Should be a PictureBox.</param>
		/// <param name="e">The underlying MouseEvent arguments.</param>
		private void pictureBox1_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				if (!this.canChangeSelection)
				{
					return;
				}

				// The picture box sits two levels below its SlideElement, so the right button
				// selects that element before its context menu appears.
				SlideElement se = (SlideElement)(((PictureBox)sender).Parent.Parent);
				ElementClickedHandler(se, EventArgs.Empty);
			}
  		}

		/// <summary>
		/// A drag starts only while the left button is held, reordering is allowed and the pointer
		/// has left the drag box, and only from the element showing a set's first slide; the whole
		/// group is the drag data. DoDragDrop returns when the drag ends, after which the drag
		/// state is reset and the scroll timer stopped.
		/// </summary>
		private void slideElement_MouseMove(object sender, MouseEventArgs e)
		{			
			if (((e.Button & MouseButtons.Left) == MouseButtons.Left) && canReorderSlideSets)
			{
				if (dragBoxFromMouseDown != Rectangle.Empty && !dragBoxFromMouseDown.Contains(e.X, e.Y))
				{
					SlideElement slideElement = (SlideElement)sender;
					Control control = null;
					if (slideElement.Slide.SlideSet.Slides.IndexOf(slideElement.Slide) == 0)
					{
						control = GetCollapsibleSlideElement(slideElement.Slide);
					}

					if (control != null)
					{
						this.DoDragDrop(control, DragDropEffects.Move);
						this.dragBoxFromMouseDown = Rectangle.Empty;
						dragOverControl = null;
						scrollTimer.Enabled = false;
					}
				}
			}
		}

		private void slideElement_MouseDown(object sender, MouseEventArgs e)
		{
			// Handle the drag
			Size dragSize = System.Windows.Forms.SystemInformation.DragSize;
			// Centres a SystemInformation.DragSize box on the press point: a 4x4 size at (20, 30)
			// gives a box from (18, 28).
			dragBoxFromMouseDown = new Rectangle( new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
		}

		/// <summary>Drag over event for the SlideSetControl panel.</summary>
		private void SlideSetControl_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// first do the autoscroll test
			if (this.SlideSetControlPanel.VerticalScroll.Visible)
			{
				// With Font.Height 16, points at or above y = 8 from the top scroll up every 500
				// ms and those at or above y = 2 every 100 ms; the bottom edge mirrors this.
				// Without a vertical scroll bar the timer is left as it is.
				Point cp = this.SlideSetControlPanel.PointToClient(new Point(e.X, e.Y));
				if (cp.Y <= (this.Font.Height / 2))
				{
					this.mintScrollDirection = SB_LINEUP;
					this.scrollTimer.Enabled = true;
					if (cp.Y <= (this.Font.Height / 8))
					{
						this.scrollTimer.Interval = 100;
					}
					else
					{
						this.scrollTimer.Interval = 500;
					}
				}
				else if (cp.Y >= (this.SlideSetControlPanel.ClientSize.Height - (this.Font.Height / 2)))
				{
					this.mintScrollDirection = SB_LINEDOWN;
					this.scrollTimer.Enabled = true;
					if (cp.Y >= (this.SlideSetControlPanel.ClientSize.Height - (this.Font.Height / 8)))
					{
						this.scrollTimer.Interval = 100;
					}
					else
					{
						this.scrollTimer.Interval = 500;
					}
				}
				else
				{
					this.scrollTimer.Enabled = false;
				}
			}

			// Handle the drag-over
			if (e.Data.GetDataPresent(typeof(CollapsibleSlideElement)))
			{
				SlideElement dragSlideElement = ((CollapsibleSlideElement)e.Data.GetData(typeof(CollapsibleSlideElement))).SlideElement;
				SlideSetDragOver(e, (CollapsibleSlideElement)e.Data.GetData(typeof(CollapsibleSlideElement)));
			}
			else if (e.Data.GetDataPresent(typeof(DraggedObjects)))
			{
				DraggedObjectsDragOver(e);
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		private void scrollTimer_Tick(object sender, EventArgs e)
		{
			// Each tick moves the panel by VerticalScroll.SmallChange, which PanelWithLayout sets
			// to 148.
			Point scrollPos = this.SlideSetControlPanel.ScrollPosition;
			if (this.mintScrollDirection == SB_LINEUP)
			{
				scrollPos.Y -= this.SlideSetControlPanel.VerticalScroll.SmallChange;
			}
			else
			{
				scrollPos.Y += this.SlideSetControlPanel.VerticalScroll.SmallChange;
			}
			this.SlideSetControlPanel.ScrollPosition  = scrollPos;
		}

		#region Drag Over Event Handlers
		/// <summary>
		/// Finds the hovered group, keeping the previous one over a gap, and picks the side from
		/// the upper half of its head element. breakSide is the hovered index plus one for After
		/// and minus one for Before; a drop is refused onto the dragged group itself or when
		/// breakSide equals the dragged index. Dragging group 2 onto the upper half of group 3
		/// gives breakSide 2, so it is refused.
		/// </summary>
		private void SlideSetDragOver(DragEventArgs e, CollapsibleSlideElement dragElement)
		{
			Point p = this.SlideSetControlPanel.PointToClient(new Point(e.X, e.Y));
			Control control = this.SlideSetControlPanel.GetChildAtPoint(p);
			if (control != null && control is CollapsibleSlideElement)
			{
				this.dragOverControl = (CollapsibleSlideElement)control;
			}

			if (this.dragOverControl != null)
			{
				SlideElement dragOverSlideElement = ((CollapsibleSlideElement)this.dragOverControl).SlideElement;

				if (p.Y < (this.dragOverControl.Bounds.Y + (dragOverSlideElement.Height /2)))
				{
					this.dropSide = SlideSetControlDropSide.Before;
				}
				else
				{
					this.dropSide = SlideSetControlDropSide.After;
				}
			}

			int slideNumber = this.slideElements.IndexOf(dragElement);
			int overNumber = this.slideElements.IndexOf(dragOverControl);
			int breakSide = overNumber;
			if (this.dropSide == SlideSetControlDropSide.After)
			{
				breakSide++;
			}
			else
			{
				breakSide--;
			}

			CollapsibleSlideElement dragData = (CollapsibleSlideElement)e.Data.GetData(typeof(CollapsibleSlideElement));
			if ((this.dragOverControl != null) && (this.dragOverControl != dragData) && (slideNumber != breakSide))
			{
				e.Effect = DragDropEffects.Move;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Two hit tests, first the group in the panel and then the child inside it; Copy is
		/// offered only when the pointer is over a SlideElement.
		/// </summary>
		private void DraggedObjectsDragOver(DragEventArgs e)
		{
			this.dragOverControl = null;
			e.Effect = DragDropEffects.None;

			Point p = this.SlideSetControlPanel.PointToClient(new Point(e.X, e.Y));
			Control control = this.SlideSetControlPanel.GetChildAtPoint(p);

			if (control != null && control is CollapsibleSlideElement)
			{
				CollapsibleSlideElement cSlideElement = (CollapsibleSlideElement)control;
				Point p2 = cSlideElement.PointToClient(new Point(e.X, e.Y));
				Control control2 = cSlideElement.GetChildAtPoint(p2);

				if (control2 != null && control2 is SlideElement)
				{
					this.dragOverControl = control2;
					e.Effect = DragDropEffects.Copy;
				}
			}
		}
		#endregion

		/// <summary>
		/// This methods adds the specified menu to the currently selected slide elements menu.
		/// </summary>
		/// <returns>True if added, else false.</returns>
		public bool SetContextMenuStrips(ContextMenuStrip cms)
		{
			// Gives the selected element's group, its head, every child and their picture boxes
			// the same menu, then disposes the menu the group had before; null clears them all.
			// Returns false when there is no selection, no slide or no group for it.
			CollapsibleSlideElement collapsibleSlideElement;

			if (this.selectedElement == null || this.selectedElement.Slide == null)
			{
				return false;
			}

			collapsibleSlideElement = GetCollapsibleSlideElement(this.selectedElement.Slide);
			if (collapsibleSlideElement == null)
			{
				return false;
			}
			ContextMenuStrip menuToBeDisposed = collapsibleSlideElement.ContextMenuStrip;
			collapsibleSlideElement.ContextMenuStrip = cms;
			collapsibleSlideElement.SlideElement.ContextMenuStrip = cms;
			collapsibleSlideElement.SlideElement.thumbnail.pictureBox1.ContextMenuStrip = cms;
			foreach (SlideElement childSlideElement in collapsibleSlideElement.Children)
			{
				childSlideElement.ContextMenuStrip = cms;
				childSlideElement.thumbnail.pictureBox1.ContextMenuStrip = cms;
			}

			if (menuToBeDisposed != null)
			{
				menuToBeDisposed.Dispose();
			}
			return true;
		}

		private void toolStripButtonExpandAll_Click(object sender, EventArgs e)
		{
			ExpandAll();
		}

		private void toolStripButtonContractAll_Click(object sender, EventArgs e)
		{
			CollapseAll();
		}

		#region PanelWithLayout class

		/// <summary>
		/// Positions the groups itself in the parent's slideElements order, ten pixels apart, and
		/// sets AutoScrollMinSize so the scroll range covers them all.
		/// </summary>
		private sealed class PanelWithLayout : Interact.Windows.SystemLayer.PanelEx
		{
			private const int widthClearence = 10;
			private const int heightClearence = 10;
			private const int childIndent = 25;
			private SlideSetControl parentSlideSetControl = null;

			public SlideSetControl ParentSlideSetControl
			{
				get
				{
					return this.parentSlideSetControl;
				}
				set
				{
					this.parentSlideSetControl = value;
					this.Invalidate();
				}
			}

			public PanelWithLayout() : base()
			{
				// One auto-scroll step while dragging moves 148 pixels.
				this.VerticalScroll.SmallChange = 148;
			}

			#region properties
			public int WidthClearence
			{
				get
				{
					return widthClearence;
				}
			}

			public int HeightClearence
			{
				get
				{
					return heightClearence;
				}
			}

			public int ChildIndent
			{
				get
				{
					return childIndent;
				}
			}
			#endregion 

			/// <summary>
			/// Positions are set before the base layout runs.
			/// </summary>
			protected override void OnLayout(System.Windows.Forms.LayoutEventArgs levent) 
			{
				PositionControls();
				base.OnLayout(levent);
			}

			/// <summary>
			/// The base call updates the scroll position first, so the groups are placed against
			/// the new offset.
			/// </summary>
			protected override void OnScroll(ScrollEventArgs se)
			{
				base.OnScroll (se);
				PositionControls();
			}

			protected override void OnMouseWheel(MouseEventArgs e)
			{
				base.OnMouseWheel (e);
				PositionControls();
			}

			/// <summary>
			/// Vertical when the parent is taller than wide: each group's top is its running offset
			/// minus ScrollPosition.Y. Heights 100 and 60 give tops 10 and 120 and a scroll height
			/// of 190. Left and Top are only assigned when they differ, which avoids needless
			/// moves; otherwise groups are laid out in a row the same way along x.
			/// </summary>
			private void PositionControls()
			{
				this.SuspendLayout();
				if (this.parentSlideSetControl != null)
				{

					if (this.parentSlideSetControl.Height > this.parentSlideSetControl.Width)
					{
						// Since we are vertical, we do not need to change our width a all.
						int y = widthClearence;
						foreach(Control c in this.parentSlideSetControl.slideElements)
						{
							if (c.Left != 0) c.Left = 0;
							if (c.Top != y - (this.ScrollPosition.Y)) c.Top = y - (this.ScrollPosition.Y);
							y += c.Height + widthClearence;
						}
						this.AutoScrollMinSize = new Size(this.AutoScrollMinSize.Width, y);
					}
					else
					{
						// Since we are horizontal we need to set our widths
						int x = heightClearence;
						foreach(Control c in this.parentSlideSetControl.slideElements)
						{
							if (c.Top != heightClearence) c.Top = heightClearence;
							if (c.Left != x - (this.ScrollPosition.X)) c.Left = x - (this.ScrollPosition.X);
							x += c.Width + widthClearence;
						}
						this.AutoScrollMinSize = new Size(x, this.AutoScrollMinSize.Height);
					}
				}
				this.ResumeLayout();

			}

		}
		#endregion
	}
}

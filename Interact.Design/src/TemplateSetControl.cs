/*
 * Shows the stored layout templates as thumbnail elements in a scrolling panel, filtered by
 * question type and category, and lets the user select, drag, apply, delete, rename, export and
 * import them. DrawSlideSet walks TemplateManager.Templates, and for each template that passes the
 * filters it appends the template to m_templates and a SlideElement to slideElements, so the same
 * index in both lists refers to the same template. The nested PanelWithLayout then positions
 * slideElements on every layout, scroll and wheel event. ReloadTemplates clears both lists and
 * rebuilds them, then restores a selection. bInitialized stays false until OnLoad has drawn the
 * set once, so filter changes made before then do not trigger a reload.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Forms.Design;

using Lorvator.Utility;
using Lorvator.Utility.Dialogs;
using Interact.Design.Templates;
using Interact.Windows.SystemLayer;
using Lorvator.IO;
using Interact.Design.ScreenObjects;
using Interact.Design.Properties;

namespace Interact.Design
{
	public class TemplateSetControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Stacks the owner's slide elements in a column when the owner is taller than it is wide,
		/// and in a row otherwise. Positions are written relative to the current scroll offset,
		/// because children of an auto-scrolling panel use client coordinates.
		/// </summary>
		private sealed class PanelWithLayout : PanelEx
		{
			/// <summary>
			/// Gap placed before the first element and between each pair of elements.
			/// </summary>
			private const int borderClearence = 10;
			private const int widthClearence = 10;
			/// <summary>
			/// Also drives the scroll step and the target offset used by
			/// GetSlideElementLocationAbs.
			/// </summary>
			private const int heightClearence = 10;

			private TemplateSetControl parentTemplateSetControl;
			public int HeightClearence
			{
				get
				{
					return heightClearence;
				}
			}

			public TemplateSetControl ParentTemplateSetControl
			{
				get
				{
					return parentTemplateSetControl;
				}
				// Invalidates so the panel repaints for its new owner. While the owner is null,
				// PositionControls does nothing; the designer code sets it to null and the
				// constructor then assigns the real owner.
				set
				{
					parentTemplateSetControl = value;
					this.Invalidate();
				}
			}


			public PanelWithLayout()
			{
				// One arrow click scrolls about one thumbnail: for example, a thumbnail height of
				// 120 gives 120 + 12 + 10 = 142 pixels.
				VerticalScroll.SmallChange = Settings.Default.DefaultThumbnailHeight + 12 + heightClearence;
			}

			protected override void OnLayout(LayoutEventArgs levent)
			{
				// Positions the children and sets AutoScrollMinSize before the base layout runs,
				// so the base can size the scrollbars from the new extent.
				this.PositionControls();
				base.OnLayout (levent);
			}

			private void PositionControls()
			{
				this.SuspendLayout();

				//reset the top of each slide
				if(parentTemplateSetControl != null)
				{
					int currentTop, currentLeft;

					// The owner's shape picks the orientation; a square owner uses the horizontal
					// row.
					if(parentTemplateSetControl.Height > parentTemplateSetControl.Width)
					{
						// Starts at minus the scroll offset so the content moves up as the user
						// scrolls. For example, at scroll 150 the first top is -150 + 10 = -140,
						// and each following top adds that element's height plus 10.
						currentTop = - this.ScrollPosition.Y;
						foreach(Control ctrl in parentTemplateSetControl.slideElements)
						{
							// Writes only values that differ, so elements already in place are not
							// moved again.
							if(ctrl.Left != 20)
							{
								ctrl.Left = 20;
							}

							if(ctrl.Top != currentTop + borderClearence)
							{
								ctrl.Top = currentTop + borderClearence;
							}

							currentTop += ctrl.Height + borderClearence;
						}

						// Adding the scroll offset back gives the unscrolled content extent. For
						// example, three elements of height 132 end at 3 × 142 = 426 whatever the
						// scroll position. The width is kept unchanged.
						AutoScrollMinSize = new Size(AutoScrollMinSize.Width, currentTop + this.ScrollPosition.Y);
					}
					else
					{
						// Horizontal mirror of the branch above: tops are pinned to 20 and lefts
						// advance by width plus clearance.
						currentLeft = - this.ScrollPosition.X;
						foreach(Control ctrl in parentTemplateSetControl.slideElements)
						{
							if(ctrl.Top != 20)
							{
								ctrl.Top = 20;
							}

							if(ctrl.Left != currentLeft + borderClearence)
							{
								ctrl.Left = currentLeft + borderClearence;
							}

							currentLeft += ctrl.Width + borderClearence;
						}

						AutoScrollMinSize = new Size(currentLeft + this.ScrollPosition.X, AutoScrollMinSize.Height);
					}
				}

				this.ResumeLayout();
			}

			/// <summary>
			/// The base scroll runs first so the new offset exists before the children are placed
			/// against it.
			/// </summary>
			protected override void OnScroll(ScrollEventArgs se)
			{
				base.OnScroll (se);
				this.PositionControls();
			}

			protected override void OnMouseWheel(MouseEventArgs e)
			{
				base.OnMouseWheel (e);
				this.PositionControls();
			}
		}

		private PanelWithLayout TemplateSetControlPanel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Row spacing used only by DrawSlideElement.
		/// </summary>
		private const int elementHeight = 160;
		private System.Windows.Forms.ToolTip toolTip1;
		/// <summary>
		/// Area around the mouse-down point that the pointer must leave before a drag starts;
		/// Rectangle.Empty means no drag is pending.
		/// </summary>
		private System.Drawing.Rectangle dragBoxFromMouseDown;

		/// <summary>
		/// Backed by the fc field with an explicit add and remove.
		/// </summary>
		public event System.EventHandler SlideSetChanged
		{
			add {fc = (EventHandler) Delegate.Combine(fc, value);}
			remove {fc = (EventHandler) Delegate.Remove(fc, value);}
		}

		protected virtual void OnSlideSetChanged()
		{
			if(fc != null)
			{
				fc(this, EventArgs.Empty);
			}
		}

		public SlideElement SelectedElement
		{
			get
			{
				return selectedElement;
			}
			// Clears the highlight on the previous element and sets it on the new one,
			// invalidating both so they repaint. Null deselects. Assigning the current element
			// again turns its flag off and then on.
			set
			{
				if(selectedElement != null)
				{
					selectedElement.IsSelected = false;
					selectedElement.Invalidate();
				}

				selectedElement = value;

				if(selectedElement != null)
				{
					selectedElement.IsSelected = true;
					selectedElement.Invalidate();
				}
			}
		}

		/// <summary>
		/// Restores the selection by position, not by identity: the template that was at index n is
		/// looked up first, and after the rebuild whatever now sits at index n is selected.
		/// FilterChanged corrects this by ID when the old template is still present.
		/// </summary>
		public void ReloadTemplates()
		{
			int templateIndex = -1;
			//If we have templates
			if(m_templates.Count > 0)
			{
				//get it's index
				templateIndex = m_templates[selectedElement.Slide];
			}

			//clear the template control
			ClearTemplateSetControl();

			//reload
			DrawSlideSet();
			// Lays out the rebuilt elements before one of them is selected.
			PerformLayout();

			//Select and load the template if its not null
			if( templateIndex != -1 && templateIndex < slideElements.Count)
			{
				SelectedElement = slideElements[templateIndex] as SlideElement;
			}
			else
			{
				//otherwise, select the first
				if(slideElements.Count > 0)
					SelectedElement = slideElements[0] as SlideElement;
			}
		}


		#region Overrides
		/// <summary>
		/// Setting SelectedIndex raises SelectedIndexChanged, but FilterChanged returns early
		/// because bInitialized is still false, so the set is drawn only once. Setting the flag
		/// afterwards enables later filter reloads.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			
			SetCategories();
			comboBoxCategory.SelectedIndex = 0;

			DrawSlideSet();
			bInitialized = true;
		}
		#endregion
	
		/// <summary>
		/// Appends the shared categories after any items already in the combo, such as the leading
		/// "All" entry. BeginUpdate and EndUpdate hold back repainting while the items are added.
		/// </summary>
		protected void SetCategories()
		{
			LayoutCategoryCollection LayoutCategories = LayoutCategoryCollection.SharedInstance;

			comboBoxCategory.BeginUpdate();
				for(int iCategory = 0; iCategory < LayoutCategories.Count; iCategory++)
				{
					comboBoxCategory.Items.Add(LayoutCategories[iCategory]);	
				}
			comboBoxCategory.EndUpdate();
		}
		
		/// <summary>
		/// Appends to both lists without clearing them, so callers clear first (ReloadTemplates),
		/// or start with empty lists (OnLoad).
		/// </summary>
		private void DrawSlideSet()
		{
			//this makes sure that the scrolling works
			Point autoScrollPosition = TemplateSetControlPanel.AutoScrollPosition;
			
			TemplateSetControlPanel.SuspendLayout();

			//for each slide in the set
			foreach (Template template in TemplateManager.Templates)
			{
				// When the filter box is checked, skips a template that lists neither the current
				// question type nor QuestionType.All.
				if (checkBoxQTypeFilter.Checked 
					&& 
					(template.QuestionTypes.FindItemWithValue(m_questionType) == -1)
					&&
					(template.QuestionTypes.FindItemWithValue(QuestionType.All) == -1))
				{
					continue;
				}

				// Skips every template while no category is selected. Otherwise a template is kept
				// if the combo shows "All", or the template is tagged "All", or it carries the
				// selected category. For example, with "Math" selected, a template tagged
				// {"Science"} is skipped and one tagged {"All"} is kept.
				if ((comboBoxCategory.SelectedItem == null) || ((!comboBoxCategory.SelectedItem.Equals("All")) && (!template.Categories.Contains("All")) && (!template.Categories.Contains(comboBoxCategory.SelectedItem.ToString()))))
				{
					continue;
				}

				//Otherwise add it to the collection
				m_templates.Add(template);

				Slide slide = template.Slide;
				//create a slide element
				SlideElement slideElement = new SlideElement(slide);
				// Added in the same step as m_templates.Add, which keeps the two lists
				// index-aligned.
				slideElements.Add(slideElement);

				InitializeSlideElement(slideElement, slide);

				//set the size of the slide element and it's contents
				slideElement.thumbnail.Height = Settings.Default.DefaultThumbnailHeight;
				slideElement.thumbnail.Width = Settings.Default.DefaultThumbnailWidth;
				if (slideElement.thumbnail.Image != null)
				{
					// Scales the existing image to the thumbnail size just set, passing height
					// before width as this helper expects.
					slideElement.thumbnail.Image = Utility.ReSizeImage(slideElement.thumbnail.Height, slideElement.thumbnail.Width, slideElement.thumbnail.Image);
				}

				//add it to the panel
				TemplateSetControlPanel.Controls.Add(slideElement);

				// Each child control takes its own hover, so the same name (without its extension)
				// is set on the element, its thumbnail and the inner picture box.
				toolTip1.SetToolTip(slideElement, Path.GetFileNameWithoutExtension(template.Name));
				//Tool tips on the scroll bar items do not work.. adding it to the image will do for now.
				toolTip1.SetToolTip(slideElement.thumbnail, Path.GetFileNameWithoutExtension(template.Name));
				toolTip1.SetToolTip(slideElement.thumbnail.pictureBox1, Path.GetFileNameWithoutExtension(template.Name));

			}

			// Assigns the field rather than the property, so no highlight flag is set here.
			if(slideElements.Count > 0)
				selectedElement = slideElements[0] as SlideElement;

			// Passing true runs the panel layout at once, and that layout positions the new
			// elements.
			TemplateSetControlPanel.ResumeLayout(true);
		}
		
		
		/// <summary>
		/// Finds the right spot on the panel for a slide element for the specified template.
		/// </summary>
		/// <param name="slideElement"></param>
		public void DrawSlideElement(SlideElement slideElement)
		{
			int index = m_templates.Count - 1;

			//place the element in the correct location, adding the autoscroll value
			slideElement.Location = new Point(0,TemplateSetControlPanel.AutoScrollPosition.Y + elementHeight*(index));

			//add it to the panel
			TemplateSetControlPanel.Controls.Add(slideElement);
		}

		/// <summary>
		/// Disposes all slide elements, clears the panel and removes selections
		/// </summary>
		private void ClearTemplateSetControl()
		{
			//deselect currently selected slide element
			selectedElement = null;

			//for each element, clear it and remove it from the panel
			foreach(SlideElement slideElement in slideElements)
			{
				// Removal works because these are the same cached delegate instances that
				// InitializeSlideElement attached.
				slideElement.Click -= elementClickedDelegate;
				slideElement.MouseUp -= elementMouseUpDelegate;
				TemplateSetControlPanel.Controls.Remove(slideElement);
				slideElement.Dispose();
				m_templates.Clear();
			}

			//swap out the collection for a new one
			this.slideElements = new ArrayList();
		}

		/// <summary>
		/// Attaches events and sets up a slide element
		/// </summary>
		/// <param name="index"></param>
		private void InitializeSlideElement(SlideElement slideElement, Slide slide)
		{
			//Size the slide element 
			slideElement.Height = Convert.ToInt32(Settings.Default.DefaultThumbnailContainerHeight);
			// Element size comes from application settings. The thumbnail size is set separately
			// by DrawSlideSet.
			slideElement.Width = Convert.ToInt32(Settings.Default.DefaultThumbnailContainerWidth);

			//attach the events
			slideElement.Click += elementClickedDelegate;
			// Uses the cached delegates so ClearTemplateSetControl and RemoveSlide can detach
			// them.
			slideElement.MouseUp += elementMouseUpDelegate;

			// The MouseDown and MouseMove pair drives drag detection, through
			// dragBoxFromMouseDown.
			slideElement.MouseDown += new MouseEventHandler(slideElement_MouseDown);
			slideElement.MouseMove += new MouseEventHandler(slideElement_MouseMove);

			//cache the id...
			slideElement.Tag = slide.ID;
		}
		#region SlideSetChanged Delegates
		private void SlidesChangingHandler(object sender, System.ComponentModel.CollectionChangeEventArgs e)
		{
		}

		private void SlidesChangedHandler(object sender, System.ComponentModel.CollectionChangeEventArgs e)
		{
			// Only Add and Remove are handled. The element is cast with as, so a non-Slide element
			// arrives as null.
			if(e.Action == CollectionChangeAction.Add)
			{
				AddSlide(e.Element as Slide);
			}
			else if(e.Action == CollectionChangeAction.Remove)
			{
				RemoveSlide(e.Element as Slide);
			}
		}

		/// <summary>
		/// Sets the panel offset to the element's computed position, then lays the panel out again
		/// so every child is repositioned against that offset.
		/// </summary>
		private void ScrollSlideElementIntoView(SlideElement se)
		{
			Rectangle r = se.Bounds;
			Point here = GetSlideElementLocationAbs(se);
			TemplateSetControlPanel.ScrollPosition = here;
			TemplateSetControlPanel.PerformLayout();
			TemplateSetControlPanel.Invalidate();
			se.Invalidate();
		}

		private Point GetSlideElementLocationAbs(SlideElement se)
		{
			//find the index of the selected element
			int index = this.m_templates[se.Slide];

			//offset the location by this height and make sure it is placed at the beginning
			return new Point(0, 144 * index + TemplateSetControlPanel.HeightClearence);
		}
		/// <summary>
		/// Builds, places, caches, scrolls to and focuses a new element, then lays out both this
		/// control and the panel.
		/// </summary>
		public void AddSlide(Slide slide)
		{
			SlideElement slideElement = new SlideElement(slide);
			InitializeSlideElement(slideElement, slide);

			//draw it on the screen
			DrawSlideElement(slideElement);

			//cache it
			slideElements.Add(slideElement);

			//scroll it into view
			ScrollSlideElementIntoView(slideElement);

			//select it
			slideElement.Select();

			PerformLayout();
			TemplateSetControlPanel.PerformLayout();
		}

		/// <summary>
		/// Linear search comparing Slide references; returns null when no element shows that slide.
		/// </summary>
		private SlideElement GetSlideElement(Slide slide)
		{
			for(int i=0; i<slideElements.Count; i++)
			{
				if( ((SlideElement) slideElements[i]).Slide == slide)
				{
					return (SlideElement) slideElements[i];
				}
			}

			return null;
		}

		/// <summary>
		/// Detaches handlers, removes and disposes the element if one is found, and re-lays out in
		/// either case.
		/// </summary>
		private void RemoveSlide(Slide slide)
		{
			SlideElement slideElement = GetSlideElement(slide);
			if(slideElement != null)
			{
				//dettach event handlers
				slideElement.Click -= elementClickedDelegate;
				slideElement.MouseUp -= elementMouseUpDelegate;

				slideElement.MouseDown -= new MouseEventHandler(slideElement_MouseDown);
				slideElement.MouseMove -= new MouseEventHandler(slideElement_MouseMove);

				//remove and dispose it from the template control
				slideElements.Remove(slideElement);
				TemplateSetControlPanel.Controls.Remove(slideElement);
				slideElement.Dispose();
			}

			PerformLayout();
			TemplateSetControlPanel.PerformLayout();
		}

		#endregion

		#region SlideElement Delegates
		/// <summary>
		/// Raises SlideSetChanged, then Update repaints any pending invalid areas straight away.
		/// </summary>
		private void SlideSetChangedHandler(object sender, EventArgs e)
		{
			//fire our event
			OnSlideSetChanged();

			Update();
		}

		#endregion

		private TemplateCollection m_templates = new TemplateCollection();
		/// <summary>
		/// InitializeComponent must run first, because it creates the panel that is handed this
		/// control as its owner. Each handler delegate is created once here so later removals
		/// match.
		/// </summary>
		public TemplateSetControl() 
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			//tell the inner panel about it's contianer
			TemplateSetControlPanel.ParentTemplateSetControl = this;

			this.slideElements = new ArrayList();


			//cache every delegate that is used
			slidesChangingDelegate = new CollectionChangeEventHandler(SlidesChangingHandler);
			slidesChangedDelegate = new CollectionChangeEventHandler(SlidesChangedHandler);
			elementClickedDelegate = new EventHandler(ElementClickedHandler);
			elementMouseUpDelegate = new MouseEventHandler(ElementMouseUpHandler);
			slideSetChangedDelegate = new EventHandler(SlideSetChangedHandler);
		}


		#region Delegates
		private void KeyUpHandler(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.OnKeyUp(e);
		}

		private bool ThumbnailCallback()
		{
			return false;
		}

		/// <summary>
		/// The sender must be a SlideElement, or the cast throws. Select(int) also calls this
		/// directly to imitate a click.
		/// </summary>
		private void ElementClickedHandler(object sender, EventArgs e)
		{
			SlideElement se = (SlideElement) sender;

			SelectedElement =  se;
		}

		private ContextMenuStrip contextMenu;
		/// <summary>
		/// Any button focuses and selects the element. A right click builds a new menu each time
		/// and shows it at the click point over the element, which makes the element the menu's
		/// SourceControl for DeleteSlideHandler.
		/// </summary>
		private void ElementMouseUpHandler(object sender, MouseEventArgs e)
		{
			SlideElement se = sender as SlideElement;
			se.Select();
			SelectedElement =  se;
			if(e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				//display the context menu
				this.contextMenu = new ContextMenuStrip();
				this.contextMenu.Closed += new ToolStripDropDownClosedEventHandler(contextMenu_Closed);
				//AddSlide, DeleteSlide, Properties
				contextMenu.Items.Add("&Load Template", null, new EventHandler(this.AddSlideHandler));
				contextMenu.Items.Add("&Delete Template", null, new EventHandler(this.DeleteSlideHandler));
				contextMenu.Items.Add("&Properties", null, new EventHandler(this.PropertiesHandler));
				contextMenu.Show(se, new System.Drawing.Point(e.X, e.Y));
			}
		}

		private Timer cmDisposeTimer;
		/// <summary>
		/// Defers disposal of the menu to a timer tick, so the menu is not torn down inside its own
		/// Closed event; the WinForms timer's default interval applies.
		/// </summary>
		private void contextMenu_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			//timer for some time after...we should let this threads die before we end up cleaning things up.. 
			//otherwise we are asking for some bugs here
			cmDisposeTimer = new Timer();
			cmDisposeTimer.Tick += new EventHandler(cmDisposeTimer_Tick);
			cmDisposeTimer.Start();

		}

		private void cmDisposeTimer_Tick(object sender, EventArgs e)
		{
			// Disposing the timer first makes this tick run only once.
			cmDisposeTimer.Dispose();
			cmDisposeTimer = null;

			//close the cm 
			this.contextMenu.Closed -= new ToolStripDropDownClosedEventHandler(contextMenu_Closed);
			this.contextMenu.Dispose();
			this.contextMenu = null;
		}

		private void DeleteSlideHandler(object sender, EventArgs e)
		{
			// Finds the element through the strip that owns the clicked item, which is the element
			// the menu was shown over.
			ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
			//get the menu items parent
			SlideElement se = (SlideElement) (menuItem.Owner as ContextMenuStrip).SourceControl;

			int index = m_templates[se.Slide];
			Template template = this.m_templates[index];

			ASK_RESPONSE result = SimpleDialogs.PostAsk(this.FindForm(),"Cancel", "Delete", null, string.Format("Are you sure you want to delete {0}?", template.Name), "Delete Confirmation");
			
			// Only the RESP_2 answer continues; any other answer leaves the template, files and
			// list untouched.
			if(result != ASK_RESPONSE.RESP_2)
			{
				return;
			}

			se.IsSelected = false;
			
			int origIndex = index;
			int index2 = TemplateManager.Templates.IndexOf(template);
			// Removes the template from the manager, the panel and m_templates before deleting its
			// file, so the reference counts below cover only the remaining elements.
			TemplateManager.Templates.RemoveAt(index2);
			RemoveSlide(se.Slide);
			this.m_templates.RemoveAt(index);
			Lorvator.IO.IO.DeleteFile(template.FilePath);


			string templatesFolder = Lorvator.IO.IO.TemplateFolder;
			string templateThumbFolder = Lorvator.IO.IO.TemplateThumbsFolder;
			
			string filePath = null;
			//if total number of references in the collection (including this one) is 0...delete
			//otherwise don't delete
			if(GetNumSlideThumbRefs(se.Slide.Thumbnail.Guid) == 0)
			{
				//delete the template thumb
				filePath = Path.Combine(templateThumbFolder, template.ID + ".jpg");
				Lorvator.IO.IO.DeleteFile(filePath);
			}

			if(GetNumSlideThumbRefs(se.Slide.BackgroundCapture.Guid) == 0)
			{
				//delete the background capture
				filePath = Path.Combine(templateThumbFolder, se.Slide.BackgroundCapture.Guid.ToString() + ".jpg");
				Lorvator.IO.IO.DeleteFile(filePath);
			}

			//decide the next thing to select
			if(origIndex >= m_templates.Count)
			{
				origIndex --;
			}

			if(origIndex < 0)
				origIndex = 0;

			if(m_templates.Count > 0)
			{
				this.Select(m_templates[origIndex]);
			}

			Update();
		}

		/// <summary>
		/// Counts each element once, even when it matches on both its background capture and its
		/// thumbnail.
		/// </summary>
		private int GetNumSlideThumbRefs(Guid id)
		{
			int count = 0;
			foreach(SlideElement se in slideElements)
			{
				if(id == se.Slide.BackgroundCapture.Guid || id == se.Slide.Thumbnail.Guid)
				{
					count ++;
				}
			}

			return count;
		}

		/// <summary>
		/// Gets the template slide element.
		/// </summary>
		public Template SelectedTemplate
		{
			get
			{
				if(selectedElement == null || selectedElement.Slide == null)
					return null;

				//find the index of the selected element
				int index = this.m_templates[selectedElement.Slide];

				if(index == -1)
					return null;

				return this.m_templates[index];
			}
		}

		/// <summary>
		/// Reloads the template from its .lyt file in the template folder, by ID, and edits only
		/// that copy's name, question types and categories. An empty name is refused.
		/// </summary>
		private void PropertiesHandler(object sender, EventArgs e)
		{
			Template template = SelectedTemplate;
			string originalName = (string) template.Name.Clone();
			string templateFolder = IO.TemplateFolder;
			string templateFilePath = string.Format(	@"{0}\{1}",
				templateFolder,
				template.ID + ".lyt");


			Template templateObject = Template.GetTemplate(templateFilePath);

			//we cannot edit a missing layout file
			if(templateObject == null)
				return;

			TemplateProperties propDialog = new TemplateProperties();
			propDialog.LayoutName = template.Name;
			propDialog.QuestionTypes = templateObject.QuestionTypes;
			propDialog.Categories = templateObject.Categories;
			DialogResult propDialogResult = propDialog.ShowDialog();
			if(propDialogResult != DialogResult.OK)
				return;

			if(propDialog.LayoutName.Length == 0)
			{
				System.Windows.Forms.MessageBox.Show(this,"You must give the layout a name.","Can not update layout");
				return;
			}

			templateObject.Name = propDialog.LayoutName;
			templateObject.QuestionTypes = propDialog.QuestionTypes;
			templateObject.Categories = propDialog.Categories;
			templateObject.FilePath = templateFilePath;
			templateObject.Save();

			// AddUpdateLayout returns the template's position in the manager's full list, which is
			// then mapped to its position in the filtered list after the reload.
			int index = Interact.Design.Templates.TemplateManager.Templates.AddUpdateLayout(templateObject);

			//reload the template
			ReloadTemplates();

			//find the new template placed
			index = m_templates.IndexOf(Interact.Design.Templates.TemplateManager.Templates[index]);

			//select it
			Select(index);
		}

		public void Select(Template template)
		{
			int index = m_templates.IndexOf(template);
			Select(index);
		}

		/// <summary>
		/// Indexes outside m_templates are ignored. Otherwise the element is selected as if clicked
		/// and scrolled into view.
		/// </summary>
		public void Select(int index)
		{
			if(index < 0 || index >= m_templates.Count)
				return;

			SlideElement se = GetSlideElement(m_templates[index].Slide);
			this.ElementClickedHandler ( se, new EventArgs());
			ScrollSlideElementIntoView(se);
		}

		private void AddSlideHandler(object sender, EventArgs e)
		{
			DoLoadTemplate(SelectedElement);
		}

		
		/// <summary>
		/// Copies every screen object of the template's slide into the workspace's current slide
		/// with a new ID, and records one undo action per object. Slide-set control updates are
		/// suspended for the whole step.
		/// </summary>
		private void DoLoadTemplate(SlideElement sec)
		{
			//push to history
			MainForm mainForm = ScreenObject.Workspace.FindForm() as MainForm;
			if (mainForm == null)
				return;

      mainForm.DocumentWorkspace.SuspendSlideSetControlUpdate = true;

			int i = 0;
			HistoryAction[] actions;
			actions = new HistoryAction[sec.Slide.ScreenObjects.Count];
			
			ScreenObject obj;
			foreach (ScreenObject screenObj in sec.Slide.ScreenObjects)
			{
				//clone it
				obj = screenObj.Clone() as ScreenObject;

				obj.GetNewID();

				//add the object to the slide's collection
				Interact.Design.ScreenObjects.ScreenObject.Workspace.Slide.ScreenObjects.Add(obj);

        //increment / add usage counts on the media items used by this content
        Dictionary<string,MediaEntry> mediaItems = new Dictionary<string,MediaEntry>();
        // Media usage is read from the template's own object and counted against the current
        // document's ID. The media manager is saved once, after the loop.
        screenObj.GetMediaItems(mediaItems, Interact.Design.ScreenObjects.ScreenObject.Workspace.InteractDocument.ID);
        MediaManager.SharedInstance.AddMediaReferencesWithFileNamesWithCounts(mediaItems, Interact.Design.ScreenObjects.ScreenObject.Workspace.InteractDocument.ID);

				//Create history action for the new object
				actions[i] = new ScreenObjectHistoryAction(obj.ToolInfo.Name, 
          obj.ToolInfo.Image, 
					Interact.Design.ScreenObjects.ScreenObject.Workspace, 
					Interact.Design.ScreenObjects.ScreenObject.Workspace.ActiveLayerIndex, 
					ScreenObjectActionTypes.Added, 
          (ScreenObject) obj.Clone(), 
          Interact.Design.ScreenObjects.ScreenObject.Workspace.Slide, 
					obj.ZOrder);

				i++;
			}

      MediaManager.SharedInstance.Save();

      Interact.Design.ScreenObjects.ScreenObject.Workspace.InteractDocument.Dirty = true;
			//Push the history item to the stack
			if(actions.Length > 1)
			{
				Interact.Design.ScreenObjects.ScreenObject.Workspace.History.PushNewAction(
					new CompoundHistoryAction("Add Template Objects", 
          Interact.Design.Properties.Resources.Add16, 
          actions));
			}
			else if(actions.Length == 1)
			{
				Interact.Design.ScreenObjects.ScreenObject.Workspace.History.PushNewAction(actions[0]);
			}

			//Redraw screen
			Interact.Design.ScreenObjects.ScreenObject.Workspace.ScreenObjectsContainer.Invalidate();
			Interact.Design.ScreenObjects.ScreenObject.Workspace.ScreenObjectsContainer.Update();

			if(mainForm != null)
			{
				//Apply style 
				mainForm.ApplyStyleToCurrentScreen();
			}

			mainForm.DocumentWorkspace.SuspendSlideSetControlUpdate = false;
		}

		#endregion

		public void PeformAddSlide()
		{
			DoLoadTemplate(this.SelectedElement);
		}

		/// <summary>
		/// Slides not shown in this control, such as ones dragged from elsewhere, are ignored.
		/// </summary>
		public void PeformAddSlide(Slide draggedSlide)
		{
			SlideElement tplEle = GetSlideElement(draggedSlide);
			if(tplEle == null)
				return;

			DoLoadTemplate(tplEle);
		}

		private void checkBoxQTypeFilter_CheckedChanged(object sender, EventArgs e)
		{
			FilterChanged();
		}

		private void comboBoxCategory_SelectedIndexChanged(object sender, EventArgs e)
		{
			FilterChanged();
		}

		/// <summary>
		/// Ignored until OnLoad finishes. Reselects the previously selected template by its ID when
		/// it still passes the new filter; otherwise the fallback choice made by ReloadTemplates
		/// stands.
		/// </summary>
		private void FilterChanged()
		{
			if (bInitialized == false)
				return;

			Template selectedTemplate = SelectedTemplate;
			string earlierTemplateId = null;
			if (selectedTemplate != null)
			{
				earlierTemplateId = selectedTemplate.ID;
			}
			ReloadTemplates();
			if (earlierTemplateId != null)
			{
				// The ID is stored as a string and parsed back into a Guid to look up its new
				// index.
				int templateIndex = m_templates[new Guid(earlierTemplateId)];
				if (templateIndex != -1)
					Select(templateIndex);
			}
		}

		private void buttonEditCategories_Click(object sender, System.EventArgs e)
		{
			FormCategories frmCategories = new FormCategories();
			frmCategories.Categories = LayoutCategoryCollection.SharedInstance;
			DialogResult eResult = frmCategories.ShowDialog();
			if (eResult == DialogResult.Cancel)
				return;

			// Replaces the shared categories with the edited list and saves them, then rebuilds
			// the combo as "All" followed by the categories.
			LayoutCategoryCollection.SharedInstance.Clear();
      string[] categories = new string[frmCategories.Categories.Count];
      frmCategories.Categories.CopyTo(categories, 0);
      LayoutCategoryCollection.SharedInstance.AddRange(categories);

      LayoutCategoryCollection.SharedInstance.Save();

      // Read before the items are cleared, so the previous choice can be restored.
      string selectedCategoryText = comboBoxCategory.SelectedItem.ToString();
      comboBoxCategory.Items.Clear();
			comboBoxCategory.Items.Add("All");
			SetCategories();
			if (comboBoxCategory.Items.Contains(selectedCategoryText) == true)
			{
				// Restores the old category with the guard off, so the reselection does not
				// trigger a reload with an unchanged filter. Falling back to index 0 ("All") does
				// reload.
				bInitialized = false;
				comboBoxCategory.SelectedItem = selectedCategoryText;
				bInitialized = true;
			}
			else
				comboBoxCategory.SelectedIndex = 0;
		}

		private void slideElement_MouseMove(object sender, MouseEventArgs e)
		{
			// If the mouse moves outside the rectangle, start the drag.
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left 
				&& dragBoxFromMouseDown != Rectangle.Empty && !dragBoxFromMouseDown.Contains(e.X, e.Y)) 
			{
				// Proceed with the drag.
				SlideElement s = (SlideElement) sender;
				// Passes the Slide itself as the drag data, allowing only a copy. Resetting the
				// box afterwards allows one drag per press.
				this.DoDragDrop(s.Slide, DragDropEffects.Copy);
				dragBoxFromMouseDown = Rectangle.Empty;
			}
		}

		private void slideElement_MouseDown(object sender, MouseEventArgs e)
		{
			//Construct a Rectangle using the size of a drag box, and center it on the current mouse coordinates
			Size dragSize = SystemInformation.DragSize;
			// Centres the system drag size on the press point: with a 4×4 size, a press at (50,60)
			// gives a box at (48,58) sized 4×4.
			dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					// Disposing the container also disposes toolTip1, which was created inside it.
					components.Dispose();
					components = null;
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      this.components = new System.ComponentModel.Container();
      this.TemplateSetControlPanel = new TemplateSetControl.PanelWithLayout();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.buttonEditCategories = new Lorvator.Utility.LorvatorButton();
      this.buttonExport = new Lorvator.Utility.LorvatorButton();
      this.buttonImport = new Lorvator.Utility.LorvatorButton();
      this.comboBoxCategory = new Lorvator.Utility.LorvatorComboBox();
      this.labelCategory = new System.Windows.Forms.Label();
      this.checkBoxQTypeFilter = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // TemplateSetControlPanel
      // 
      this.TemplateSetControlPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.TemplateSetControlPanel.AutoScroll = true;
      this.TemplateSetControlPanel.IgnoreSetFocus = false;
      this.TemplateSetControlPanel.Location = new System.Drawing.Point(0, 82);
      this.TemplateSetControlPanel.Name = "TemplateSetControlPanel";
      this.TemplateSetControlPanel.ParentTemplateSetControl = null;
      this.TemplateSetControlPanel.ScrollPosition = new System.Drawing.Point(0, 0);
      this.TemplateSetControlPanel.Size = new System.Drawing.Size(255, 369);
      this.TemplateSetControlPanel.TabIndex = 0;
      // 
      // buttonEditCategories
      // 
      this.buttonEditCategories.Location = new System.Drawing.Point(181, 24);
      this.buttonEditCategories.Name = "buttonEditCategories";
      this.buttonEditCategories.Size = new System.Drawing.Size(24, 23);
      this.buttonEditCategories.TabIndex = 22;
      this.buttonEditCategories.Text = "...";
      this.toolTip1.SetToolTip(this.buttonEditCategories, "Edit Template Categories");
      this.buttonEditCategories.Click += new System.EventHandler(this.buttonEditCategories_Click);
      // 
      // buttonExport
      // 
      this.buttonExport.Location = new System.Drawing.Point(3, 53);
      this.buttonExport.Name = "buttonExport";
      this.buttonExport.Size = new System.Drawing.Size(75, 23);
      this.buttonExport.TabIndex = 23;
      this.buttonExport.Text = "Export...";
      this.toolTip1.SetToolTip(this.buttonExport, "Export All Templates");
      this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
      // 
      // buttonImport
      // 
      this.buttonImport.Location = new System.Drawing.Point(84, 53);
      this.buttonImport.Name = "buttonImport";
      this.buttonImport.Size = new System.Drawing.Size(75, 23);
      this.buttonImport.TabIndex = 24;
      this.buttonImport.Text = "Import...";
      this.toolTip1.SetToolTip(this.buttonImport, "Import Templates");
      this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
      // 
      // comboBoxCategory
      // 
      this.comboBoxCategory.Items.AddRange(new object[] {
            "All"});
      this.comboBoxCategory.Location = new System.Drawing.Point(54, 26);
      this.comboBoxCategory.Name = "comboBoxCategory";
      this.comboBoxCategory.Size = new System.Drawing.Size(121, 21);
      this.comboBoxCategory.TabIndex = 21;
      this.comboBoxCategory.SelectedIndexChanged += new System.EventHandler(this.comboBoxCategory_SelectedIndexChanged);
      // 
      // labelCategory
      // 
      this.labelCategory.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.labelCategory.Location = new System.Drawing.Point(3, 29);
      this.labelCategory.Name = "labelCategory";
      this.labelCategory.Size = new System.Drawing.Size(48, 16);
      this.labelCategory.TabIndex = 20;
      this.labelCategory.Text = "Category";
      // 
      // checkBoxQTypeFilter
      // 
      this.checkBoxQTypeFilter.AutoSize = true;
      this.checkBoxQTypeFilter.Checked = true;
      this.checkBoxQTypeFilter.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBoxQTypeFilter.Location = new System.Drawing.Point(3, 3);
      this.checkBoxQTypeFilter.Name = "checkBoxQTypeFilter";
      this.checkBoxQTypeFilter.Size = new System.Drawing.Size(172, 17);
      this.checkBoxQTypeFilter.TabIndex = 19;
      this.checkBoxQTypeFilter.Text = "Filter for selected question type";
      this.checkBoxQTypeFilter.CheckedChanged += new System.EventHandler(this.checkBoxQTypeFilter_CheckedChanged);
      // 
      // TemplateSetControl
      // 
      this.Controls.Add(this.buttonImport);
      this.Controls.Add(this.buttonExport);
      this.Controls.Add(this.comboBoxCategory);
      this.Controls.Add(this.labelCategory);
      this.Controls.Add(this.checkBoxQTypeFilter);
      this.Controls.Add(this.buttonEditCategories);
      this.Controls.Add(this.TemplateSetControlPanel);
      this.Name = "TemplateSetControl";
      this.Size = new System.Drawing.Size(255, 451);
      this.ResumeLayout(false);
      this.PerformLayout();

		}
		#endregion

		#region P/Invokes


		[DllImport("user32.dll")]
		private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, long lParam);
		
		[DllImport("user32.dll")]
		static extern IntPtr GetDC(IntPtr hWnd);
		
		[DllImport("user32.dll")]
		static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
		
		[DllImport("gdi32.dll")]
		static extern IntPtr CreateCompatibleBitmap(IntPtr hDC, int width, int height);

		[DllImport("user32.dll")]
		static extern IntPtr GetWindowDC(IntPtr hwnd);

		[DllImport("gdi32.dll")]
		static extern bool BitBlt(IntPtr hdcDest,	// handle to destination device context
			int nXDest,	// x-coord of destination upper-left corner
			int nYDest,	// y-coord of destination upper-left corner
			int nWidth,	// width of destination rectangle
			int nHeight,	// height of destination rectangle
			IntPtr hdcSrc,	// handle to source device context
			int nXSrc,	// x-coord of source upper-left corner
			int nYSrc,	// y-coord of source upper-left corner
			int dwRop	// raster operation code
			);
		#endregion

		#region Private Fields
		/// <summary>
		/// Cached delegate instances, so the same instance can later be removed with -=.
		/// </summary>
		private System.EventHandler elementClickedDelegate;
		private System.Windows.Forms.MouseEventHandler elementMouseUpDelegate;
		private System.EventHandler slideSetChangedDelegate;
		private System.ComponentModel.CollectionChangeEventHandler slidesChangingDelegate;
		private System.ComponentModel.CollectionChangeEventHandler slidesChangedDelegate;

		/// <summary>
		/// Backing delegate for the SlideSetChanged event; null while it has no subscribers.
		/// </summary>
		private System.EventHandler fc;
		private SlideElement selectedElement;
		/// <summary>
		/// Index-aligned with m_templates: entry i displays the template at m_templates[i].
		/// </summary>
		private ArrayList slideElements;
		#endregion

		private Lorvator.Utility.LorvatorComboBox comboBoxCategory;
		private System.Windows.Forms.Label labelCategory;
		private System.Windows.Forms.CheckBox checkBoxQTypeFilter;
		private Lorvator.Utility.LorvatorButton buttonEditCategories;
		private Lorvator.Utility.LorvatorButton buttonExport;
		private Lorvator.Utility.LorvatorButton buttonImport;

		//indicates if things are initialized and layouts have been loaded after the filter has been changed
		private bool bInitialized = false;

		/// <summary>
		/// Default question type used by the filter until the QuestionType property is set.
		/// </summary>
		private QuestionType m_questionType = QuestionType.MultipleChoice4Answer;



    public QuestionType QuestionType
		{
			get
			{
				return m_questionType;
			}
			// Assigning the current value does nothing. A new value reloads only while the
			// question-type filter is checked.
			set
			{
				if(m_questionType == value)
				{
					return;
				}

				m_questionType = value;

				if(checkBoxQTypeFilter.Checked)
				{
					this.ReloadTemplates();
				}
			}
		}
		
		/// <summary>
		/// Gets the templates contained in the template set control
		/// </summary>
		public TemplateCollection Templates
		{
			// Returns the control's own filtered collection instance.
			get
			{
				return m_templates;
			}
		}

		/// <summary>
		/// Packages the templates into the chosen .qwt file. Any exception is written to Trace and
		/// not shown to the user.
		/// </summary>
		private void buttonExport_Click(object sender, EventArgs e)
		{
			try
			{
				using (SaveFileDialog saveFileDialog = new SaveFileDialog())
				{
					saveFileDialog.Filter = "Lorvator Template Packages (qwt)|*.qwt";
					saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
					saveFileDialog.FileName = "Templates.qwt";
					if (saveFileDialog.ShowDialog() == DialogResult.OK)
					{
 						TemplateManager.PackageTemplates(saveFileDialog.FileName);
					}
				}
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.ToString());
			}
		}

		private void buttonImport_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog openFileDialog = new OpenFileDialog())
			{
				openFileDialog.RestoreDirectory = true;
				openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				openFileDialog.Filter = "Lorvator Template Packages (qwt)|*.qwt";
				if (openFileDialog.ShowDialog() == DialogResult.OK)
				{
					// The extension check is case-insensitive, because the user can type any file
					// name in the dialog.
					if (Path.GetExtension(openFileDialog.FileName).ToLower() == ".qwt")
					{
						TemplateManager.ImportTemplates(openFileDialog.FileName, false);
						// Rebuilds the list so the imported templates appear under the current
						// filters.
						ReloadTemplates();
					}
					else
					{
						System.Windows.Forms.MessageBox.Show(this, "Only files with a .qwt extension can be imported");
					}
				}
			}
		}


	}
}

#region Using Directives
using System;
using System.Drawing;
using System.Windows.Forms;
using Interact.Design.ScreenObjects;


using Lorvator.Utility;
#endregion

namespace Interact.Design
{
	/// <summary>
	/// Summary description for GraphicTemplateScreenObjectTool.
	/// </summary>
	internal class GraphicTemplateScreenObjectTool : TemplateScreenObjectTool
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the GraphicTemplateScreenObjectTool class 
		/// </summary>
		/// <param name="workingspace">To enter the document contents</param>
		public GraphicTemplateScreenObjectTool(DocumentWorkspace workingspace):base(
				workingspace, 
				Utility.GetImageResource(@"Icons.ScreenObjectImageToolIcon.bmp"),
				"Image Template",
				"Adds a new Image Template object",
				" No help Available",
				's'
			)
		{
			#region Temporary Hardcode
			cursorMouseUp		= new Cursor(Utility.GetResourceStream(@"Cursors.RectangleToolCursor.cur"));
			Cursor				= cursorMouseUp;
			#endregion
		}

		#endregion

		#region Dispose

		/// <summary>
		/// <see cref="Control.Dispose(bool)"/>
		/// </summary>
		/// <param name="disposing">indicated whether resources are disposed explicitly.  When <c>true</c>, this method was called by Dispose. When <c>false</c>, this method was called by the finializer.</param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (disposing)
			{
				// Release the managed resources you added in this derived class here.
				#region Release Managed Resources

				if (cursorMouseUp != null) { cursorMouseUp.Dispose(); cursorMouseUp = null; }

				DisposeImage();

				#endregion
			}
		}

		#endregion

		#region Private/Protected Methods 

		/// <summary>
		/// Overriden. Handles the creation of the Graphic Screen Object.
		/// </summary>
		protected override void CreateScreenObject()
		{
			// The template takes no arguments; its size comes from the bounds set by the base tool
			// on release.
			screenObject = new ScreenObjectGraphicTemplate();
		}

		/// <summary>
		/// Overriden. Sets the screen object properties
		/// </summary>
		protected override void SetScreenObjectProperties()
		{
			base.SetScreenObjectProperties ();
		}

		/// <summary>
		/// Overriden. Handles the MouseUp event of the Graphic Template Screen Object Tool
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// The base finishes the object first; this override then handles selection and
			// repainting.
			base.OnMouseUp(e);
			
			Workspace.Environment.SelectedPath.Reset();

			// Repaints the dragged region, children included, so the placement outline does not
			// stay on screen.
			Rectangle rectangle				= 
				InvalidateControlRegion(XDown, YDown, e.X, e.Y);

			Workspace.ScreenObjectsContainer.Invalidate(
				rectangle,
				true);


			try
			{
				// Selects the new object only when the pointer moved on both axes.
				if (XDown != e.X && YDown != e.Y)
				{
					Workspace.SelectScreenObject(screenObject);
				}
				else if (XDown == e.X && YDown == e.Y)
				{
					Workspace.propertyGrid1.SelectedObject	=	null;
					Workspace.Widgets.PenConfigWidget.SizeComboBoxEnabled(true);
					Workspace.Widgets.TextConfigWidget.TextConfigWidgetEnabled(true);
					Workspace.Widgets.ShapeDrawTypeConfigWidget.ShapeDrawTypeConfigWidgetEnabled(true);
					Workspace.Widgets.BrushConfigWidget.BrushConfigWidgetEnabled(true);
					Workspace.Refresh();
				}
			}
			catch {}

			mouseDown				= false;
			mouseMoving				= false;
			screenObject			= null;
		}

		#endregion
	}
}

#region Using Directives
using System;
using System.Drawing;
using System.Windows.Forms;
using Interact.Design.ScreenObjects;


using Lorvator.Utility;
using Interact.Design.Effects;
#endregion

namespace Interact.Design
{
	/// <summary>
	/// Class inherited from ScreenObjectTool Containts the common functionality and properties 
	/// for various Screen Object Templates i.e Text and Graphic Templates
	/// </summary>
	public abstract class TemplateScreenObjectTool : ScreenObjectTool
	{
		#region Protected Methods

		/// <summary>
		/// Overriden. Sets the Default screen Object Properties 
		/// </summary>
		protected override void SetScreenObjectProperties ()
		{
			base.SetScreenObjectProperties ();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Overriden. Handles the MouseMove event of the Template Screen Object Tool
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// The first move of a drag creates the object with its opposite corner at the pointer;
			// later moves only resize it.
			if (mouseDown && mouseMoving) 
			{
				if ( screenObject == null ) 
				{
					XUp = e.X;
					YUp = e.Y;

					GetScreenObject();
				} 
				else 
				{
					Rectangle currentBounds	= screenObject.SelectionDeviceBounds;

					// GetRectangle takes two corners in either order, so dragging up or left still
					// yields a valid rectangle.
					screenObject.Bounds		=
						Utility.GetRectangle(new Point(XDown, YDown), new Point(e.X, e.Y));

					Rectangle newBounds	= screenObject.SelectionDeviceBounds;

					// Repaints the union of old and new bounds so the area the shape just left is
					// cleared too.
					Rectangle rectangle		= Rectangle.Union (currentBounds, newBounds);

					Workspace.ScreenObjectsContainer.Invalidate(rectangle);

					// Paints at once instead of waiting for the message queue, keeping the outline
					// in step with the pointer.
					Workspace.ScreenObjectsContainer.Update();
				}
			}
		}

		/// <summary>
		/// Overriden. Handles the MouseUp event of the Template Screen Object Tool
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// A release that moved on both axes, or with no object yet, goes to the base
			// unchanged.
			if ((XDown != e.X && YDown != e.Y) || screenObject == null )
			{
				base.OnMouseUp(e);
			}
			else 
			{
				// A click, or a drag along only one axis, gets a default 300 by 300 box centred on
				// the release point, e.g. release at (400, 300) gives corners (250, 150) and (550,
				// 450).
				XDown = e.X - 150;
				YDown = e.Y - 150;	
	
				MouseEventArgs mouseEventArgs =	new MouseEventArgs(e.Button, e.Clicks, e.X + 150, e.Y + 150, e.Delta);

				base.OnMouseUp(mouseEventArgs);
			}

			// Bounds are set again from the final corners after the base handler has updated XUp
			// and YUp.
			if(screenObject != null)
			{
				Rectangle rectangle				= 
					Utility.GetRectangle(new Point(XDown, YDown), new Point(XUp, YUp));	

				screenObject.Bounds				= rectangle;

				OnScreenObjectCreated();
			}

			// Runs even when no object was created so the canvas is redrawn after every release.
			Workspace.Update();

			mouseDown				    = false;
			mouseMoving				    = false;
			this.screenObject			= null;
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the TemplateScreenObjectTool class 
		/// </summary>
		/// <param name="workspace">Workspace which is in use to enter the document contents</param>
		/// <param name="toolBarImage">Image to be displayed on the tool bar for this tool</param>
		/// <param name="name">Name of the object</param>
		/// <param name="description">Description of the Object</param>
		/// <param name="helpText">Help Text </param>
		/// <param name="hotKey">Hotkey to select this tool</param>
		public TemplateScreenObjectTool (
								DocumentWorkspace workspace, 
								Image toolBarImage, 
								String name, 
								String description, 
								String helpText, 
								Char hotKey) 
					: base(
								workspace, 
								toolBarImage, 
								name, 
								description, 
								helpText, 
								hotKey
							)
		{	}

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

				if (cursorMouseUp != null) 
				{ 
					cursorMouseUp.Dispose(); 
					cursorMouseUp = null; 
				}

				DisposeImage();

				#endregion
			}
		}

		#endregion
	}
}

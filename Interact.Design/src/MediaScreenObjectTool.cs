#region Using Directives
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Interact.Design.ScreenObjects;
#endregion

namespace Interact.Design
{
	/// <summary>
	/// MediaScreenObjectTool Contains the code to paint a dummy rectangle on the screen and create an instance 
	/// of the Media object with its appropiae parameters after the Mouse pointer is released
	/// </summary>
	public class MediaScreenObjectTool : ScreenObjectTool
	{
		#region Class Variables

		string fileName;
		string fileLocation;
        string urlToPlay;

		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the MediaScreenObjectTool class 
		/// </summary>
		/// <param name="workingspace">The DocumentWorkspace that inherits the Tool objects created for the Document Workspace</param>
		public MediaScreenObjectTool(DocumentWorkspace workingspace):base(
				workingspace, 
				Utility.GetImageResource(@"Icons.ScreenObjectMediaToolIcon.bmp"),
				"Media",
				"Adds a new Media object",
				"No help Available",
				's'
			)
		{
			#region Temporary Hardcode
			this.cursorMouseUp	= new Cursor(Utility.GetResourceStream(@"Cursors.RectangleToolCursor.cur"));
			this.Cursor			= cursorMouseUp;
			#endregion

			this.TrackerEnabled = false;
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
		/// Overriden. Creates an instance of the Media Screen Object
		/// </summary>
		protected override void CreateScreenObject()
		{
			screenObject = new ScreenObjectMedia(this.fileName);
		}

		/// <summary>
		/// Overriden. Sets the properties of the Media Screen Object
		/// </summary>
		protected override void SetScreenObjectProperties()
		{
			base.SetScreenObjectProperties ();

			// The rectangle is computed but not stored; bounds are left to the base class.
			Utility.GetRectangle(new Point(XDown, YDown), new Point(XUp, YUp));

			((ScreenObjectMedia) ScreenObject).URL = this.urlToPlay;
		}

		/// <summary>
		/// Handles the MouseDown event of the Media tool
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{	
			base.OnMouseDown(e);
			
			MouseEventArgs mouseEventArgs =	new MouseEventArgs(e.Button, e.Clicks, e.X + 1, e.Y + 1, e.Delta);
			
			// Same one-pixel synthetic move as the image tool, so a plain click still counts as a
			// drag.
			base.OnMouseMove(mouseEventArgs);
		}

		/// <summary>
		/// Handles the MouseMove event of the Media tool
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
		}

		/// <summary>
		/// Overridden. Handles the MouseUp event of the Media tool before the mouseup event of the base class is executed
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void BeforeMouseUp(MouseEventArgs e)
		{
			// Reports the release at the press point so the base sees no drag movement.
			MouseEventArgs mouseEventArgs =	new MouseEventArgs(e.Button, e.Clicks, XDown, YDown, e.Delta);

			base.BeforeMouseUp(mouseEventArgs);

			if(mouseDown && mouseMoving)
			{
				#region Media Dialog Box
						
				// Created and shown outside the try, so errors from the dialog itself reach the
				// caller rather than the catch below.
				SetMediaProperties setMediaProperties =	new SetMediaProperties();

				setMediaProperties.openFileDialog.ShowDialog();

				try {
					if (setMediaProperties.FileName != null) 
					{
						this.fileName		= setMediaProperties.FileName;
						this.fileLocation	= setMediaProperties.FileLocation;
                        // Full path built from the dialog's location and name with a backslash
                        // separator, e.g. folder C:\clips and name a.wmv give C:\clips\a.wmv.
                        this.urlToPlay=this.fileLocation +@"\" +this.fileName;
					} 
					else 
					{
						Rectangle dirtyRectangle		= 
							InvalidateControlRegion(XDown, YDown,e.X,e.Y);

						Workspace.ScreenObjectsContainer.Invalidate(
							dirtyRectangle, 
							true);

						mouseDown		= false;
						mouseMoving		= false;
					}
				} 
				catch (Exception exception) 
				{
					Trace.WriteLine(exception);
					mouseDown		= false;
					mouseMoving		= false;
				}
				finally
				{
					// Disposed in finally, unlike the image tool, so the dialog is released even
					// when reading its result throws.
					setMediaProperties.Dispose ();	
				}
				#endregion
			}
		}

		/// <summary>
		/// Handles the MouseUp event of the Media tool
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			// Both flags survive only if a file was chosen in BeforeMouseUp.
			if (mouseDown && mouseMoving)
			{
				GetScreenObject();
			}
			
			try
			{
				Workspace.SelectScreenObject(screenObject);
			}
			catch {}

			if(screenObject != null)
			{
				// A clone is stored so undo keeps the state the object had when it was added.
				HistoryAction addScreenObjectAction = 
					new ScreenObjectHistoryAction(
					this.Name, 
					this.Image, 
					this.Workspace, 
					this.Workspace.ActiveLayerIndex, 
					ScreenObjectActionTypes.Added, 
					(ScreenObject)this.ScreenObject.Clone(), 
					this.Workspace.Slide,
					screenObject.ZOrder);
			
				this.Workspace.History.PushNewAction(addScreenObjectAction);
			}

			// Unlike the image tool, the file fields are not cleared here, so the values from the
			// last choice stay until the next dialog replaces them.
			mouseDown				= false;
			mouseMoving				= false;
			screenObject			= null;
		}
		#endregion
	}
}

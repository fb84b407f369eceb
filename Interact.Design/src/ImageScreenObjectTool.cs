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
	/// ImageScreenObjectTool Contains the code to paint a dummy rectangle on the screen and create an 
	/// instance of the Image object with its appropiae parameters after the Mouse pointer is released
	/// </summary>
	public class ImageScreenObjectTool : ScreenObjectTool
	{
		#region Class Variables

		string fileName = "";
		string fileLocation = "";

		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the ImageScreenObjectTool class 
		/// </summary>
		/// <param name="workingspace">Workspace which is in use to enter the document contents</param>
		public ImageScreenObjectTool(DocumentWorkspace workingspace):base(
				workingspace,
				Utility.GetImageResource(@"Icons.ScreenObjectImageToolIcon.bmp"),
				"Image ScreenObject",
				"Adds a new Image object",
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
		/// Overriden. Creates an Image screen Object
		/// </summary>
		protected override void CreateScreenObject()
		{
			// Both fields are filled by the file dialog in BeforeMouseUp, so this only runs after
			// a file was chosen; OnMouseUp clears them again once the object is made.
			ScreenObjectImage image = new ScreenObjectImage(this.fileName,this.fileLocation);
			// The chosen file goes into the media store, whose file the saved activity names (as
			// ScreenObjectGraphicTemplate.DoChangeToImage); the object keeps the chosen file's name.
			string storedPath = Lorvator.Media.MediaManager.SharedInstance.AddImage(image.FilePath, Workspace.InteractDocument.ID);
			if (storedPath != null)
				image.FilePath = storedPath;
			image.FriendlyName = System.IO.Path.GetFileNameWithoutExtension(this.fileName);
			screenObject = image;
		}


		/// <summary>
		/// Handles the MouseDown event of the Image tool
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{	
			base.OnMouseDown(e);

			// Feeding the base a move one pixel away from the press point counts the press as a
			// drag, so a single click still places an image.
			MouseEventArgs mouseEventArgs =	new MouseEventArgs(e.Button, 
				e.Clicks, e.X + 1, e.Y + 1, e.Delta);
			
			// Calls the base handler directly because this class's own OnMouseMove is empty and
			// would swallow the synthetic move.
			base.OnMouseMove(mouseEventArgs);
		}

		/// <summary>
		/// Handles the MouseMove event of the Image tool
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
		}

		/// <summary>
		/// Sets the Properties of the Image Screen Object
		/// </summary>
		protected override void SetScreenObjectProperties()
		{
			base.SetScreenObjectProperties ();

			// The rectangle is computed but not stored, so the object's bounds come from the base
			// class.
			Utility.GetRectangle(new Point(XDown, YDown), new Point(XUp, YUp));
		}

		/// <summary>
		/// Overridden. Handles the MouseUp event of the Image tool before the mouseup event of the base class is executed
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void BeforeMouseUp(MouseEventArgs e)
		{
			// The release is reported at the press point, so the base sees no movement from the
			// drag itself.
			MouseEventArgs mouseEventArgs =	new MouseEventArgs(e.Button, e.Clicks, XDown, YDown, e.Delta);

			base.BeforeMouseUp(mouseEventArgs);

			// The dialog opens only while a press-and-move is still pending; a cancelled or failed
			// choice clears both flags so OnMouseUp creates nothing.
			if(mouseDown && mouseMoving)
			{
				#region Image Dialog Box
				try {					
					SetImageProperties setImageProperties =	new SetImageProperties();

					setImageProperties.openFileDialog.ShowDialog();

					// A null file name means the dialog was dismissed; the outline area is
					// repainted so no leftover frame remains.
					if (setImageProperties.FileName != null) 
					{
						this.fileName		= setImageProperties.FileName;
						this.fileLocation	= setImageProperties.FileLocation;
					} 
					else 
					{
						Rectangle dirtyRectangle				= 
							InvalidateControlRegion(XDown, YDown,e.X,e.Y);

						Workspace.ScreenObjectsContainer.Invalidate(
							dirtyRectangle,true);

						mouseDown				= false;
						mouseMoving				= false;
					}
					// Skipped if ShowDialog or the property reads throw, because the dispose call
					// sits inside the try.
					setImageProperties.Dispose ();	
				} 
				catch (Exception exception) 
				{
					Trace.WriteLine(exception);
					mouseDown				= false;
					mouseMoving				= false;
				}
				#endregion
			}
		}

		/// <summary>
		/// Handles the MouseUp event of the Image tool
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			// Non-short-circuit and; both operands are plain flags, so the result matches and-and.
			if (mouseDown & mouseMoving)
			{
				GetScreenObject();
				// The new image reads its file and takes the picture's size, centred on the click.
				screenObject.UpdateScreenObjectProperties();
			}
			// Cleared right after creation so the next drag cannot reuse a previous file.
			this.fileLocation	=  "";
			this.fileName		=  "";

			// Selection failures are swallowed so the undo entry and state reset below still run.
			try
			{
				Workspace.SelectScreenObject(screenObject);
			}
			catch {}

			if(screenObject != null)
			{
				// Stores a clone, so later edits to the live object do not change what undo
				// restores.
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
			
			// Reset on every release, whether or not an object was made, so the next press starts
			// clean.
			mouseDown				= false;
			mouseMoving				= false;
			screenObject			= null;
		}
		#endregion
	}
}

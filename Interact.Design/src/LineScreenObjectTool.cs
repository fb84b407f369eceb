#region Using Directives

using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;

using Interact.Design.ScreenObjects;
using Lorvator.Utility;

#endregion

namespace Interact.Design
{
	/// <summary>
	/// Contains the code for the line tool. It handles the Mouse action to generate a Line on the 
	/// screen, while also performing the mouse move and mouse up actions
	/// </summary>
	public class LineScreenObjectTool : ScreenObjectTool
	{
		
		/// <summary>
		/// Eight unit-circle points used for Shift snapping, filled in the constructor.
		/// </summary>
		double[,] coords;
		Point pointA;
		/// <summary>
		/// Snapped end point from the last move; OnMouseUp uses it in place of the raw release
		/// position.
		/// </summary>
		Point pointNew;

		/// <summary>
		/// Overridden. Handles the Mouse Up Event from the user
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			MouseEventArgs mouseEventArgs;

			// Non-short-circuit or on the first pair; any move, or no line yet, makes the release
			// end at the snapped point.
			if (XDown != e.X | YDown != e.Y  || screenObject == null)
			{
				#region Calculate Shift Key Ends Points
				mouseEventArgs = new MouseEventArgs(
					e.Button, e.Clicks, pointNew.X, pointNew.Y, e.Delta);
				#endregion
			} 
			else 
			{
				// A click without moving gives a default horizontal line 300 pixels long centred
				// on the click, e.g. click at (400, 200) runs from (250, 200) to (550, 200).
				XDown = e.X - 150;

				((ScreenObjectLine)(this.screenObject)).StartPoint=new Position(e.X-150,e.Y);

				((ScreenObjectLine)(this.screenObject)).EndPoint=new Position(e.X+150,e.Y);

				mouseEventArgs = new MouseEventArgs(e.Button,e.Clicks,e.X + 150,e.Y,e.Delta);
			}

			// The base handler takes the adjusted position, so XUp and YUp hold the snapped or
			// default end.
			base.OnMouseUp(mouseEventArgs);
						
			Rectangle rectangle	= 
				Utility.GetRectangle(new Point(XDown, YDown), new Point(XUp, YUp));	

			Workspace.ScreenObjectsContainer.Update();

			try 
			{
				if (this.screenObject != null)
				{
					// Bounds follow the box spanned by both end points, in either drag direction.
					screenObject.Bounds				= rectangle;
					Workspace.SelectScreenObject(screenObject);

				} 
				else 
				{
					Workspace.propertyGrid1.SelectedObject	= null;
					Workspace.Widgets.PenConfigWidget.SizeComboBoxEnabled(true);
					Workspace.Widgets.TextConfigWidget.TextConfigWidgetEnabled(true);
					Workspace.Widgets.ShapeDrawTypeConfigWidget.ShapeDrawTypeConfigWidgetEnabled(true);
					Workspace.Widgets.BrushConfigWidget.BrushConfigWidgetEnabled(true);
					Workspace.Refresh();
				}
			} 
			catch {}

			mouseDown				    = false;
			mouseMoving				    = false;
			this.screenObject			= null;
		}


		#region Constructor

		/// <summary>
		/// Initializes a new instance of the LineScreenObjectTool class 
		/// </summary>
		/// <param name="workingspace">Workspace which is in use to enter document contents</param>
		public LineScreenObjectTool(DocumentWorkspace workingspace) : base(
			workingspace,
			Utility.GetImageResource(@"Icons.LineToolIcon.bmp"),
			"Line ScreenObject ",
			"Adds a new Line object",
			"No help available",
			's'
			)
		{
			#region Temporary Hardcode
			this.cursorMouseUp	= new Cursor(Utility.GetResourceStream(@"Cursors.LineToolCursor.cur"));
			this.Cursor			= cursorMouseUp;
			#endregion

			#region Calculate array of discrete coords of a circle, from 0 degrees to 315 degrees in 45 degree increments
			coords = new double[8,2];
			
			// Index 0 uses PI/8 but multiplies by zero, so it still gives angle 0: cos 1, sin 0.
			coords[0,0] = Math.Cos(0 * Math.PI/8);
			coords[0,1] = Math.Sin(0 * Math.PI/8);
			
			// Screen y grows downward, so 45 degrees here points down and right: roughly (0.707,
			// 0.707).
			coords[1,0] = Math.Cos(1 * Math.PI/4);
			coords[1,1] = Math.Sin(1 * Math.PI/4);
			
			coords[2,0] = Math.Cos(2 * Math.PI/4);
			coords[2,1] = Math.Sin(2 * Math.PI/4);
			
			coords[3,0] = Math.Cos(3 * Math.PI/4);
			coords[3,1] = Math.Sin(3 * Math.PI/4);
			
			coords[4,0] = Math.Cos(4 * Math.PI/4);
			coords[4,1] = Math.Sin(4 * Math.PI/4);

			coords[5,0] = Math.Cos(5 * Math.PI/4);
			coords[5,1] = Math.Sin(5 * Math.PI/4);

			coords[6,0] = Math.Cos(6 * Math.PI/4);
			coords[6,1] = Math.Sin(6 * Math.PI/4);

			coords[7,0] = Math.Cos(7 * Math.PI/4);
			coords[7,1] = Math.Sin(7 * Math.PI/4);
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
		
		#region Public Methods

		/// <summary>
		/// Overriden. Handles the MouseMove Event of the Line Screen Object
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			if (mouseDown && mouseMoving)
			{
				if ( screenObject == null)
				{
					XUp = e.X;
					YUp = e.Y;
					
					GetScreenObject();
				} 
				else 
				{
					Rectangle currentBounds		= screenObject.SelectionDeviceBounds;

					((ScreenObjectLine)screenObject).EndPoint = new  Position(e.X, e.Y);

					Rectangle newBounds		= screenObject.SelectionDeviceBounds;
					Rectangle rectangle		= Rectangle.Union (currentBounds, newBounds);
					Workspace.ScreenObjectsContainer.Invalidate(rectangle);
					Workspace.ScreenObjectsContainer.Update();
				}

				#region Filter Mouse Move - Make Straight Lines When Shift Key Is Depressed

				// The snapped point is recomputed on every move, so releasing Shift lets the next
				// move follow the pointer freely.
				pointA = new Point(XDown,YDown);
				pointNew = new Point(e.X,e.Y);
				
				// shift key is depressed, make angle 45 degrees interval around circle
				if(ModifierKeys==Keys.Shift)
				{
					// Keeps the dragged length and replaces only the direction, e.g. a drag of
					// (100, 10) from the start gives length about 100.5 and angle about 5.7, which
					// snaps to (101, 0).
					double length = GetLength(pointA, pointNew);
					double angle = GetAngle(pointA, pointNew);
					
					// angle = 0
					if(angle >= 337.5 || angle < 22.5)
					{
						pointNew.X = pointA.X + (int)(length * coords[0,0] + .5);
						pointNew.Y = pointA.Y + (int)(length * coords[0,1] + .5);
					}
					
					// angle = 45
					if(angle >= 22.5 && angle < 67.5)
					{
						pointNew.X = pointA.X + (int)(length * coords[1,0] + .5);
						pointNew.Y = pointA.Y + (int)(length * coords[1,1] + .5);
					}
					
					// angle = 90
					if(angle >= 67.5 && angle < 112.5)
					{
						pointNew.X = pointA.X + (int)(length * coords[2,0] + .5);
						pointNew.Y = pointA.Y + (int)(length * coords[2,1] + .5);
					}
					
					// angle = 135
					if(angle >= 112.5 && angle < 157.5)
					{
						// Unlike most sectors, this one truncates without adding one half, so a
						// negative x moves toward zero instead of being rounded.
						pointNew.X = pointA.X + (int)(length * coords[3,0]);
						pointNew.Y = pointA.Y + (int)(length * coords[3,1]);
					}
					
					// angle = 180
					if(angle >= 157.5 && angle < 202.5)
					{
						pointNew.X = pointA.X + (int)(length * coords[4,0] + .5);
						pointNew.Y = pointA.Y + (int)(length * coords[4,1] + .5);
					}
					
					// angle = 225
					if(angle >= 202.5 && angle < 247.5)
					{
						pointNew.X = pointA.X + (int)(length * coords[5,0] + .5);
						pointNew.Y = pointA.Y + (int)(length * coords[5,1] + .5);
					}
					
					// angle = 270
					if(angle >= 247.5 && angle < 292.5)
					{
						pointNew.X = pointA.X + (int)(length * coords[6,0] + .5);
						pointNew.Y = pointA.Y + (int)(length * coords[6,1] + .5);
					}
					
					// angle = 315
					if(angle >= 292.5 && angle < 337.5)
					{
						// Truncated like the 135 sector; a negative y moves toward zero.
						pointNew.X = pointA.X + (int)(length * coords[7,0]);
						pointNew.Y = pointA.Y + (int)(length * coords[7,1]);
					}
				}				
				#endregion
			}
		}

		/// <summary>
		/// Overriden. Creates an instance of the Line Screen Object
		/// </summary>
		protected override void CreateScreenObject()
		{
			screenObject = new ScreenObjectLine();
		}
		
		/// <summary>
		/// Calculates the angle between two points
		/// </summary>
		/// <param name="a">Point of start</param>
		/// <param name="b">Point of end</param>
		/// <returns>Angle in degrees</returns>
		public double GetAngle(Point a,Point b)
		{
			// *** point() class has ints in it, so we need to cast the calculations as
			// double values, or else the result will be in ints, too clunky...

			double deltaX = b.X - a.X;
			// Y grows downward on screen, so a positive delta means a point below the start.
			double deltaY = b.Y - a.Y;
			double angle = 0;

			if(deltaX == 0)
			{
				// A zero-length line reports 0, which snaps to the zero-degree direction.
				if(deltaY == 0)		{angle = 0;}
				else if(deltaY > 0)	{angle = Math.PI/2;}
				else				{angle = 3*Math.PI/2;}
			}
			else if(deltaY == 0)
			{
				if(deltaX > 0)
				{
					// DeltaY is zero here, so neither test holds and the angle stays 0, as with
					// any drag straight right.
					if(b.Y < a.Y)	{angle = 90;}
					if(b.Y > a.Y)	{angle = 270;}
				}
				else	
				{
					// Radians like the other branches; the conversion below turns it into 180.
					angle = Math.PI;
				}
			}
			else if(deltaX < 0)		{angle = Math.Atan(deltaY/deltaX) + Math.PI;}
			else if(deltaY < 0)		{angle = Math.Atan(deltaY/deltaX) + 2*Math.PI;}
			else					{angle = Math.Atan(deltaY/deltaX);}
	
			// convert to degrees
			angle = angle * 180/Math.PI;
			return angle;
		}

		/// <summary>
		/// Calculates the length between two points
		/// </summary>
		/// <param name="a">Point of start</param>
		/// <param name="b">Point of end</param>
		/// <returns>Length</returns>
		public double GetLength(Point a,Point b)
		{
			double XX = Math.Pow(b.X-a.X,2);
			double YY = Math.Pow(b.Y-a.Y,2);
			double Length = Math.Sqrt(XX+YY);
			
			// Writes a trace line on every Shift-snapped move.
			Trace.WriteLine("Length: " + Length.ToString());
			
			return Length;
		}

		#endregion	

		#region Protected Methods
		/// <summary>
		/// Overriden. Sets the default properties for the Line Screen Object
		/// </summary>
		protected override void SetScreenObjectProperties ()
		{
			base.SetScreenObjectProperties ();

			// This local hides the base field of the same name within the method.
			ScreenObjectLine screenObject = (ScreenObjectLine) ScreenObject;

			Position startPoint			= new Position (XDown, YDown);
			screenObject.StartPoint 	= startPoint;

			Position endPoint 			= new Position (XUp, YUp);
			screenObject.EndPoint		= endPoint;

			// A line selected in the palette supplies the full style; otherwise only thickness and
			// colour come from the current pen.
			if (ObjectPaletteManager.LinePalette.SelectedScreenObject != null)
			{
				ScreenObjectLine screenObjectObjectPalette	= (ScreenObjectLine) 
					ObjectPaletteManager.LinePalette.SelectedScreenObject;

				screenObject.Thickness	= screenObjectObjectPalette.Thickness;
				screenObject.LineColor	= screenObjectObjectPalette.LineColor;

				screenObject.StartLineCap	= screenObjectObjectPalette.StartLineCap;
				screenObject.EndLineCap		= screenObjectObjectPalette.EndLineCap;
				screenObject.DashStyle		= screenObjectObjectPalette.DashStyle;

				screenObject.AntiAlias		= screenObjectObjectPalette.AntiAlias;
				screenObject.Shadow			= screenObjectObjectPalette.Shadow;
			}
			else
			{
				// Pen width is truncated to a whole number, e.g. 2.8 becomes 2.
				screenObject.Thickness			= (int) Workspace.Environment.PenInfo.Width;
				screenObject.LineColor			= Workspace.Environment.ForeColor.ToColor();
			}
		}
		#endregion
	}
}

using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Interact.Design.ScreenObjects
{
	/// <summary>
	/// Summary description for ScreenObjectRectangle.
	/// </summary>
	[Serializable()]
	public class ScreenObjectRectangle : ShapeScreenObject
	{
		
		#region Constructors and Cloner

		public override object Clone()
		{
			ScreenObjectRectangle screenObject = new ScreenObjectRectangle();

			this.SetPropertiesToClone(screenObject);

			return screenObject;
		}

		protected override void SetPropertiesToClone(ScreenObject screenObject)
		{
			base.SetPropertiesToClone (screenObject);
		}

		/// <summary>
		/// Initializes a new instance of the ScreenObjectRectangle class.
		/// </summary>
		public ScreenObjectRectangle()
		{
			SubType = "Rectangle";
		}

		#endregion

		#region Overriden Methods

		public override void CreateScreenObjectcontrol()
		{	
		}

		/// <summary>
		/// Paints a rectangle and fills it with its fill color to the supplied graphics surface.
		/// </summary>
		/// <param name="e">The event containing the graphics surface.</param>
		public override void Paint(PaintEventArgs e)
		{
			ScaleFactor scaleFactor		= ScreenObject.Workspace.ContentAreaScaleFactor;
			Graphics g			= e.Graphics;
			
			// The saved state is restored in the finally block, so the transform and smoothing
			// settings changed below never leak to later painting on the same surface.
			GraphicsState previousState = g.Save();

			g.Transform = this.Transform;
			Pen pen			= null;
			SolidBrush brush	= null;

			try
			{
				pen				= new Pen(ForeColor, scaleFactor.ScaleScalar(this.Thickness));
				brush			= new SolidBrush(FillColor);
				
				// Bounds are in logical units; the workspace maps them to device units before
				// drawing, while DrawToGraphics scales and offsets them itself instead.
				RectangleF i = (RectangleF)ScreenObject.Workspace.RectangleToDevice(this.Bounds);

				//Check to see if antialias property of the rectangle is set to true.
				if (AntiAlias)
				{
					//Set the AntiAalias propetry to true.
					g.SmoothingMode		= SmoothingMode.AntiAlias;
					g.PixelOffsetMode	= PixelOffsetMode.HighQuality;
				}
				else if(!AntiAlias)
				{
					g.SmoothingMode = SmoothingMode.None;
					g.PixelOffsetMode	= PixelOffsetMode.Default;
				}

				if (!Filled)
				{
					g.DrawRectangle(pen, i.Left, i.Top, i.Width, i.Height);
				}
				else if (Filled)
				{
					if (IsBorder)
					{	
						RectangleF j	= Bounds;

						// Thickness / 2 is integer division, so a thickness of 5 shrinks each side
						// by 5/2 - 1 = 1 unit before the fill and border are drawn.
						j.Inflate(-(Thickness / 2) + 1, -(Thickness / 2) + 1);
				
						j		= (RectangleF)ScreenObject.Workspace.RectangleToDevice(j);
						g.FillRectangle(brush, j);
						g.DrawRectangle(pen, j.Left, j.Top, j.Width, j.Height);
					}
					else
					{
						RectangleF k = (RectangleF)ScreenObject.Workspace.RectangleToDevice(Bounds);
						g.FillRectangle(brush, k);
					}
				}
												
				if (IsSelected)
				{
					m_tracker.Draw(g);
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.ToString());
				// Shows the error to the user as well as tracing it, so a failing paint surfaces
				// on every repaint.
				MessageBox.Show(ex.ToString());
			}
			finally
			{
				// The pen and brush are disposed without null checks, so a failure while creating
				// the pen makes these calls throw from the finally block.
				pen.Dispose();
				brush.Dispose();
				g.Restore(previousState);
			}
		}

		/// <summary>
		/// Draws the a rectangle and fills it with its fill color to the supplied graphics surface.
		/// </summary>
		/// <param name="g">The Graphics used to paint.</param>
		/// <param name="graphicsSize">Not used.</param>
		/// <param name="scaleFactor"></param>
		/// <param name="drawingOffset"></param>
		public override void DrawToGraphics(Graphics g, Rectangle graphicsSize, ScaleFactor scaleFactor, PointF drawingOffset)
		{
			GraphicsState previousState = g.Save();

			// GetTransform(scaleFactor) is used instead of the on-screen Transform, so rendering
			// to another surface follows the supplied scale rather than the workspace zoom.
			g.Transform		= GetTransform(scaleFactor);

			Pen pen			= null;
			SolidBrush brush	= null;

			try
			{
				pen				= new Pen(ForeColor, scaleFactor.ScaleScalar(this.Thickness));
				brush			= new SolidBrush(FillColor);
				
				RectangleF r	= Bounds;

				r	= scaleFactor.ScaleRectangle(r);
				
				// The offset is applied after scaling, so drawingOffset is in the target surface's
				// units.
				r.Offset(drawingOffset);

				// Check to see if antialias property of the rectangle is set to true.
				if (AntiAlias)
				{
					// Set the AntiAlias propetry to true.
					g.SmoothingMode		= SmoothingMode.AntiAlias;
					g.PixelOffsetMode	= PixelOffsetMode.HighQuality;
				}
				else if(!AntiAlias)
				{
					// Else set the AntiAlias propetry to false.
					g.SmoothingMode		= SmoothingMode.None;
					g.PixelOffsetMode	= PixelOffsetMode.Default;
				}

				if (!Filled)
				{
					g.DrawRectangle(pen, r.Left, r.Top, r.Width, r.Height);
				}
				else if (Filled)
				{
					if (IsBorder)
					{	
						RectangleF j	= Bounds;

						j.Inflate(-(Thickness / 2) + 1, -(Thickness / 2) + 1);
				
						j = scaleFactor.ScaleRectangle(j);
				
						j.Offset(drawingOffset);
						
						g.FillRectangle(brush, j);
						g.DrawRectangle(pen, j.Left, j.Top, j.Width, j.Height);
					}
					else
					{
						RectangleF k	= scaleFactor.ScaleRectangle(Bounds);

						k.Offset(drawingOffset);

						g.FillRectangle(brush, k);
					}					
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.ToString());
				MessageBox.Show(ex.ToString());
			}
			finally
			{
				pen.Dispose();
                brush.Dispose();
        				
				g.Restore(previousState);
			}
		}
		
		/// <summary>
		/// Determines whether the specified point is contained within this rectangle.
		/// </summary>
		/// <param name="point">The point to check if it is within the rectangle.</param>
		/// <returns>True if the point is inside the rectangle else false.</returns>
		public override bool IsContains(Point point)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				// A minimum stroke of 5 keeps thin outlines clickable; the value is then scaled to
				// the current zoom.
				float t = thickness > 5 ? thickness : 5;

				t = ScreenObject.Workspace.ContentAreaScaleFactor.ScaleScalar(t);

				using (Pen p = new Pen(ForeColor, t))
				{
					// Rectangle to use when adding it to the graphics path for filled shapes.
					RectangleF r	= Bounds;

					// Acount for the line thickness.
					if (Filled)
					{
						// Filled shapes are shrunk by the hit width, rounded to whole units, so
						// clicks near the edge miss the fill; with t = 5, -t + .5 truncates to -4.
						r = RectangleF.Inflate(Bounds, (int)(-t+.5), (int)(-t+.5));
					}


					// add the rectangle to the graphics path.
					path.AddRectangle(r);

					if (Filled)
					{
						// The path is built in untransformed bounds and moved by LogicalTransform
						// afterwards so rotation and position match what is drawn.
						path.Transform(LogicalTransform);

						return path.IsVisible(point);
					}
					else
					{
						// Get the path of the stroked rectangle.
						path.Widen(p);

						path.Transform(LogicalTransform);
					
						return path.IsOutlineVisible(point, p);
					}
				}
			}
		}

		public override void InitializeControlProperties()
		{
		}


		protected override void UpdateObjectOnZooming()
		{
			UpdateScreenObjectProperties();
		}
	
		#endregion

		#region InitializeComponent
		
		
		private void InitializeComponent()
		{
		}
		#endregion
		public override int GetThumbnail(ThumbnailEditor thumbnailEditor)
		{
			// This overload always returns 0.
			GraphicsPath path	= new GraphicsPath(FillMode.Winding);
			Graphics g			= thumbnailEditor.Thumbnail.CreateGraphics();

			Pen pen			= null;
			SolidBrush brush	= null;

			try
			{
				pen				= new Pen(ForeColor, Thickness);
				brush			= new SolidBrush(FillColor);

				// Bounds of the stroked rectangle, inset by half the pen width.
				RectangleF r	= new RectangleF((Thickness / 2), (Thickness / 2),
					Width - Thickness, Height - Thickness);

				g.SmoothingMode	= SmoothingMode.None;

				// If the Filled property of the shape is set to false.
				if (!Filled)
				{
					// add the rectangle to the graphics path.
					path.AddRectangle(r);

					// Draw the path.
					g.DrawPath(pen, path);
				}
				else if (Filled)
				{
					// If the IsBorder propery of the shape is set to true.
					if (IsBorder)
					{
						// Rectangle bounding the filled area inside the border.
						RectangleF r1	= new RectangleF((float)(Thickness), (float)Thickness,
							Width - (Thickness * 2), Height - (Thickness * 2));

						// add the rectangle to the graphics path.
						path.AddRectangle(r1);

						// Fill the path to image.
						g.FillPath(brush, path);
					
						// Create a new path for the border.	
						GraphicsPath thumbPath	= new GraphicsPath(FillMode.Winding);

						// Add the border rectangle to the path.
						thumbPath.AddRectangle(r);
						// Draw the path.
						g.DrawPath(pen, thumbPath);				
					}
					else if(!IsBorder)
					{
						// add the rectangle to the graphics path.
						path.AddRectangle(new RectangleF(0.0F, 0.0F, Width, Height));
						// Fill the path to image.
						g.FillPath(brush, path);
					}	
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.ToString());
			}
			finally
			{
				path.Dispose();
				g.Dispose();
				if(pen != null)
                    pen.Dispose();
				if(brush != null)
                    brush.Dispose();
			}
			
			return 0;
		}
		
		public override Image GetThumbnail(Color backColor, int thumbThickness)
		{
			//To Adjust the position of the object
			int thumbLeft = 5, thumbTop = 0;
			//if the fill color is same as image back color 'trick the transperancy' 
			if (FillColor == backColor)
			{
				// Inverting the ARGB bits gives a background that differs from the fill, so
				// MakeTransparent below does not also clear the fill.
				backColor = Color.FromArgb(~(backColor.ToArgb()));
			}
			Rectangle thumbRect	= this.IntBounds;
			// Sized from IntBounds, so a zero width or height makes the Bitmap constructor throw
			// before the try block.
			Bitmap thumb			= new Bitmap(thumbRect.Width, thumbRect.Height);
			Graphics g			= Graphics.FromImage(thumb);
			Pen pen			= null;
			SolidBrush brush	= null;

			try
			{
				// The background brush created here is never disposed.
				g.FillRectangle(new SolidBrush(backColor), new Rectangle(new Point(0,0), thumbRect.Size));
				pen				= new Pen(ForeColor, thumbThickness);
				brush			= new SolidBrush(FillColor);
				
				// With thumbThickness 4 and Width 100 the stroke rectangle starts at x = 7 and is
				// 86 wide, keeping the half-stroke inside the bitmap.
				RectangleF r	= new RectangleF((thumbThickness / 2) + thumbLeft, (thumbThickness / 2) + thumbTop,
					Width - thumbThickness - (thumbLeft*2), Height - thumbThickness - (thumbTop*2));

				//Check to see if antialias property of the rectangle is set to true.
				if (AntiAlias)
				{
					//Set the AntiAalias propetry to true.
					g.SmoothingMode		= SmoothingMode.AntiAlias;
					g.PixelOffsetMode	= PixelOffsetMode.HighQuality;
				}
				else if(!AntiAlias)
				{
					//Else set the AntiAlias propetry to false.
					g.SmoothingMode = SmoothingMode.None;
					g.PixelOffsetMode	= PixelOffsetMode.Default;
				}

				// If the Filled property of the rectangle is set to false.
				if (!Filled)
				{
					// Create a ne graphics path.
					GraphicsPath path	= new GraphicsPath(FillMode.Winding);

					path.AddRectangle(r);
					g.DrawPath(pen, path);
					path.Dispose();
				}
				else if (Filled)
				{
					// If the IsBorder propery of the rectangle is set to true.
					if (IsBorder)
					{
						// Create a ne graphics path.
						RectangleF r1 = new RectangleF((thumbThickness / 2) + thumbLeft, (thumbThickness / 2) + thumbTop,
							Width - thumbThickness - (thumbLeft*2), Height - thumbThickness - (thumbTop*2));
						GraphicsPath path	= new GraphicsPath(FillMode.Winding);
						// add the rectangle to the graphics path.
						path.AddRectangle(r1);
						// Fill the path to image.
						g.FillPath(brush, path);
						GraphicsPath border	= (GraphicsPath)path.Clone();
						// Draw the border of the rectangle
						g.DrawPath(pen, border);

						path.Dispose();
                        border.Dispose();
                    } 
                    else if(!IsBorder)
                    {
						// Create a new graphics path.
						GraphicsPath path	= new GraphicsPath(FillMode.Winding);

						// add a rectangle to the graphics path.
						path.AddRectangle(new RectangleF(thumbLeft, thumbTop,
							Width - (thumbLeft*2), Height - (thumbTop*2)));

						// Fill the path to image.
						g.FillPath(brush, path);
						path.Dispose();
					}
				}
				// Dealing with the background.
				thumb.MakeTransparent(backColor);	
			}

			catch (Exception ex)
			{
				Trace.WriteLine(ex.ToString());
				// On failure the caller receives null rather than a partly drawn image.
				thumb.Dispose();
				thumb = null;
			}
			finally
			{
				if(pen != null)
                    pen.Dispose();

				if(brush != null)
                    brush.Dispose();
				g.Dispose();
			}
			return thumb;
		}
	}
}

/*
 * Draws a straight line as its own control, with the line's two endpoints held in parent
 * coordinates. Whenever an endpoint or the thickness changes, SetBounds sizes the control to the
 * line's bounding box plus a Thickness margin on every side. Painting subtracts Location to move
 * the endpoints into client space. Each paint then rebuilds the control's Region from the widened
 * stroke, so only the line's own pixels are shown and hit-tested. Setters first invalidate the
 * previous stroke region, then move the bounds, so the old line area is repainted.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace Interact.Design.ScreenObjects
{
	public class LineControl : ScreenObjectControlBase
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Stroke area built by MakeRegion on each paint and reused by the setters to invalidate
		/// the old line; it stays null until the first paint has run.
		/// </summary>
		private System.Drawing.Region myRegion;
		private Color lineColor;
		private LineCap startLineCap;
		private LineCap endLineCap;
		private DashStyle dashStyle;
		/// <summary>
		/// Both endpoints are in the parent's coordinate space, not client space; every draw call
		/// subtracts Location from them.
		/// </summary>
		private Point startPoint;
		private Point endPoint;
		/// <summary>
		/// Pen width in pixels, which SetBounds also uses as the margin added around the line's
		/// bounding box.
		/// </summary>
		private int thickness = 2;

		public LineControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Reduce flicker
			this.SetStyle(ControlStyles.DoubleBuffer,true);  
			this.SetStyle(ControlStyles.UserPaint,true);   
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			// With these defaults and thickness 2, SetBounds produces Bounds (8, 8, 94, 94), so
			// the point (10,10) is drawn at client (2,2).
			startPoint = new Point(10, 10);
			endPoint = new Point(100, 100);
			SetBounds();
		}

		/// <summary>
		/// Unlike the parameterless constructor, this one leaves the control styles at their
		/// defaults and only stores the geometry before sizing the control.
		/// </summary>
		public LineControl(Point startPoint, Point endPoint, int thickness)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.startPoint = startPoint;
			this.endPoint = endPoint;
			this.thickness = thickness;
			SetBounds();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void DrawLine( Graphics g )
		{
			// Draws with the base ForeColor and a pen built from the current cap and dash
			// settings, after making the control visible.
			Show ();
			Pen linePen = new Pen( base.ForeColor, (float) Thickness);
			linePen.DashStyle = this.DashStyle;
			linePen.StartCap = this.StartLineCap;
			linePen.EndCap = this.EndLineCap;
			g.DrawLine( linePen, StartPoint.X -  Location.X, StartPoint.Y - Location.Y, EndPoint.X -  Location.X, EndPoint.Y - Location.Y );
		}


		[System.ComponentModel.Category("Properties")]
		public Color LineColor
		{
			get 
			{
				return lineColor;
			}
			set 
			{
				// Repaints only on a real change; the value is read by OnPaint when it builds its
				// pen.
				if (value != lineColor) 
				{
					lineColor = value;
					Refresh();
				}
			}
		}

		[System.ComponentModel.Category("Properties")]
		public LineCap StartLineCap
		{
			get { return startLineCap; }
			set 
			{
							
				// The Custom and AnchorMask caps are rejected by enum name, so assigning either
				// one silently keeps the previous cap.
				if (value != startLineCap && value.ToString() != "Custom" && value.ToString() != "AnchorMask" )
				{
					startLineCap = value;
					Invalidate(myRegion);
				}
			
			}
		}

		[System.ComponentModel.Category("Properties")]
		public LineCap EndLineCap
		{
			get { return endLineCap; }
			set 
			{
				
				if (value != endLineCap && value.ToString() != "Custom" && value.ToString() != "AnchorMask" )
				{
					endLineCap = value;
					Invalidate(myRegion);
				}
				
			}
		}

		[System.ComponentModel.Category("Properties")]
		public DashStyle DashStyle
		{
			get { return dashStyle; }
			set 
			{

				// Custom is rejected by name, so only the predefined dash patterns can be stored.
				if (value != dashStyle && value.ToString() != "Custom" )
				{
					dashStyle = value;
					Invalidate(myRegion);
				}
			}
		}

		[System.ComponentModel.Category("Properties")]
		public int Thickness
		{
			get { return thickness; }
			set 
			{			
				if (value != thickness )
				{
					thickness = value;
					// Invalidating before SetBounds repaints the old stroke area, and the new
					// margin of Thickness on each side keeps the wider pen inside the control.
					Invalidate(myRegion);
					SetBounds();
				}
			}
		}

		[System.ComponentModel.Browsable(false)]
		public Point StartPoint
		{
			get 
			{
				return startPoint ;
			}
			set 
			{
				if (value != startPoint) 
				{
					startPoint = value;					
					Invalidate(myRegion);
					SetBounds();
				}
			}
		}

		[System.ComponentModel.Browsable(false)]
		public Point EndPoint
		{
			get 
			{
				return endPoint;
			}
			set 
			{
				if (value != endPoint) 
				{
					endPoint = value;					
					Invalidate(myRegion);
					SetBounds();
				}
			}
		}

		[System.ComponentModel.Browsable(false)]
		public Point LineTopLeft
		{
			get 
			{
				// The four corner properties describe the axis-aligned box of the line regardless
				// of its direction: a start of (100,10) and an end of (10,100) give a top-left of
				// (10,10).
				return new Point(Math.Min(StartPoint.X, EndPoint.X), Math.Min (StartPoint.Y, EndPoint.Y)) ;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public Point LineTopRight
		{
			get 
			{
				return new Point(Math.Max(StartPoint.X, EndPoint.X), Math.Min (StartPoint.Y, EndPoint.Y)) ;
			}
        
		}

		[System.ComponentModel.Browsable(false)]
		public Point LineBottomLeft
		{
			get 
			{
				return new Point(Math.Min(StartPoint.X, EndPoint.X), Math.Max (StartPoint.Y, EndPoint.Y)) ;
			}
        
		}

		[System.ComponentModel.Browsable(false)]
		public Point LineBottomRight
		{
			get 
			{
				return new Point(Math.Max(StartPoint.X, EndPoint.X), Math.Max (StartPoint.Y, EndPoint.Y)) ;
			}
        
		}

		private void SetBounds()
		{
			// The rectangle is the line's box grown by Thickness on each side: endpoints (10,10)
			// and (100,100) with thickness 2 give x 8, y 8, width 90+4=94 and height 94.
			this.Bounds = new Rectangle (LineTopLeft.X - Thickness, 
				                         LineTopLeft.Y - Thickness, 
				             LineBottomRight.X - LineTopLeft.X + 2 * Thickness, 
				             LineBottomRight.Y - LineTopLeft.Y + 2 * Thickness ) ;
			
			this.Refresh();
		}
		
		[System.ComponentModel.Browsable(false)]
		public PointF CenterPoint
		{
			get 
			{
				// The sums are halved in integer arithmetic before the float conversion, so
				// endpoints (10,10) and (15,15) give (12,12), not (12.5,12.5).
				return new PointF ((float) ((startPoint.X + endPoint.X) / 2 ), (float) ((startPoint.Y + endPoint.Y) / 2 ));
			}
		}

		[System.ComponentModel.Browsable(false)]
		public double LineLength
		{
			get 
			{
				// This is the Euclidean distance: (10,10) to (100,100) gives sqrt(8100+8100),
				// about 127.28.
				return Math.Sqrt (( startPoint.X - endPoint.X) * (startPoint.X - endPoint.X) + ( startPoint.Y - endPoint.Y )  * (startPoint.Y - endPoint.Y)) ;
			}
		}

		
		[System.ComponentModel.Browsable(false)]
		public double LineAngle
		{
			get 
			{
			
				// Y is negated because screen Y grows downward, so a rising line has a positive
				// angle in radians. From (10,100) to (100,10), 90/90 gives atan(1) = π/4; when
				// both X values are equal, the double division gives an infinity and the result is
				// ±π/2.
				return Math.Atan (System.Convert.ToDouble (startPoint.Y - endPoint.Y) / (endPoint.X - startPoint.X));
			}
		}

		public void SetEndPoints ( Point StartPoint, Point EndPoint )
		{
			// Compares against both stored endpoints, so an unchanged pair causes no repaint or
			// resize.
			if (StartPoint == startPoint && EndPoint == this.EndPoint ){return;}

            startPoint = StartPoint;
            endPoint = EndPoint;
            // Setting both endpoints before one SetBounds avoids an intermediate bounds change
            // that a pair of property sets would trigger.
            Invalidate(myRegion);
            SetBounds();
		}



		protected override void  OnPaint(PaintEventArgs pe)
		{
			//Drawing Line 
			Graphics g = pe.Graphics ;
 
			Pen linePen = new Pen( LineColor, (float)Thickness);
			linePen.DashStyle = this.DashStyle ;
			linePen.StartCap = this.StartLineCap ;
			linePen.EndCap = this.EndLineCap ;

			// High-quality smoothing with a half-pixel offset keeps diagonal strokes even; both
			// settings apply only to this paint's Graphics.
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;

			g.DrawLine (linePen, StartPoint.X -  Location.X , StartPoint.Y -  Location.Y, EndPoint.X -  Location.X  ,EndPoint.Y -  Location.Y );
        
			// The Region is rebuilt on every paint, so the hit-test area follows the current pen
			// width and caps.
			this.Region = MakeRegion ( linePen ) ;
			
			return ;
}

		/// <summary>
		/// Widening the same path with the paint pen makes the region match the stroke's thickness
		/// and cap shapes; the result is also kept in myRegion for later invalidation.
		/// </summary>
		protected Region MakeRegion ( Pen linePen )
		{
			// Setting up Region for Line
			GraphicsPath gp = new GraphicsPath() ;
			gp.AddLine(StartPoint.X -  Location.X , StartPoint.Y - Location.Y, EndPoint.X -  Location.X  ,EndPoint.Y - Location.Y);
			gp.Widen(linePen);
			
            myRegion = new Region(gp);
            gp.Dispose();

			return myRegion ;
		}
 		


       		
	




		


		/// <summary>
		/// Refresh repaints the whole control, then the stored stroke region is invalidated as
		/// well.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			Refresh();			
			this.Invalidate(myRegion);
		}

		/// <summary>
		/// Public entry point that runs the same repaint steps as a resize.
		/// </summary>
		public void OnThicknesschange(EventArgs e)
		{
			OnResize(e);
		}


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>

		private void InitializeComponent()
		{
			this.BackColor = Color.White;
			this.Name = "LineControl";
		}
	
		#endregion

		/// <summary>
		/// Builds a four-sided polygon from the endpoints offset by Thickness, in parent
		/// coordinates without subtracting Location, and returns its bounding box grown by 100 on
		/// every side as a region.
		/// </summary>
		private Region BuildFrame()
		{
			GraphicsPath gp = new GraphicsPath();
			Point[] points = { new Point(StartPoint.X + Thickness, StartPoint.Y), new Point(EndPoint.X, EndPoint.Y - Thickness),
								 new Point(EndPoint.X - Thickness, EndPoint.Y), new Point(StartPoint.X, StartPoint.Y + Thickness),
								 new Point(StartPoint.X + Thickness, StartPoint.Y ) };
			gp.AddPolygon(points);
			RectangleF rect = gp.GetBounds() ;
			gp.Dispose();
			rect.Inflate(100, 100);
			Region frame = new Region( rect );
			return frame;
		}
	}
}

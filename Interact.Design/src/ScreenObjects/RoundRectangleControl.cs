/*
 * Draws a rounded rectangle as a Windows Forms control in one of three modes: an outline, a filled
 * interior, or both. The border color comes from ForeColor and the fill color from BackColor. Each
 * paint rebuilds the rounded path from the current size and Thickness, draws it, and sets the
 * control's Region to that shape, keeping a copy in the region field. Resizing and thickness
 * changes invalidate that stored region so the old shape is redrawn.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing.Drawing2D;

namespace Interact.Design.ScreenObjects
{
	public class RoundRectangleControl :  ScreenObjectControlBase, IShape
	{
		private System.ComponentModel.Container components = null;
		public System.Drawing.Color color = Color.Blue;
		public float width = 2f;
		private RectangleF rectangle;
		private Region region = null;
		private int PreviousWidth;
		private int PreviousHeight;
		/// <summary>
		/// Outline by default, so a new control draws only a border.
		/// </summary>
		protected ShapeDrawType drawType = ShapeDrawType.Outline;
		private bool isAntiAlias;


		
		
		[Browsable(false)]
		public Region RegionOutline 
		{
			// Region set by the most recent paint; null until the control has painted once.
			get {return region;}
		}

		/// <summary>
		/// True for every draw type except Interior, while Filled is true for every type except
		/// Outline, so any other type gets both a border and a fill.
		/// </summary>
		private bool IsBorder
		{
			get 
			{
				if (drawType == ShapeDrawType.Interior)
				{
					return false;
				} 
				else
				{
					return true;
				}
			}
		}

		private bool Filled
		{
			get 
			{
				if (drawType == ShapeDrawType.Outline)
				{
					return false;
				} 
				else
				{
					return true;
				}
			}
		}

		[Browsable(false)]
		public ShapeDrawType DrawType
		{
			get	{return drawType;}
			set	{drawType = value;}
		}

		[Browsable(false)]
		public bool AntiAlias
		{
			get 
			{
				return isAntiAlias;
			}
			
			set 
			{
				// Repaints only when the value actually changes.
				if (isAntiAlias != value)
				{
					isAntiAlias = value;
					Invalidate();
				}
			}
		}
		
		[
		Category("Properties"),
		]
		public float Thickness
		{
			// Rounds the stored width up, so a width of 2.3 paints as 3; the setter stores the
			// value without repainting.
			get { 		
				return (float) Math.Ceiling(Convert.ToDouble(width));}
			set
			{
				if (this.width != value)
				{
					this.width = value;
				}
			}
		}
		
		[Browsable(false)]
        	public Color RoundRectangleColor
       		{
			get { return color; }
			set { color = value; }
		}


		/// <summary>
		/// Border and fill colors live in ForeColor and BackColor, and setting either one repaints.
		/// </summary>
		[
		Category("Properties"),
		]
		public Color BorderColor
		{
			get {return ForeColor;}
			set {ForeColor = value;Invalidate();}
		}
		[
		Category("Properties"),
		]
		public Color FillColor
		{
			get {return BackColor;}
			set {BackColor = value;Invalidate();}
		}

		public RoundRectangleControl(System.Drawing.Color foreColor)
		{
			InitializeComponent();
			ForeColor = foreColor;
			
			// With user painting and double buffering, OnPaint draws the whole control itself.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);

			PreviousHeight = Height;
			PreviousWidth = Width;
		}
		public RoundRectangleControl()
		{
		}
		
		/// <summary>
		/// Without a fill, Complement keeps the part of the full rounded rectangle outside the one
		/// inset by Thickness, leaving a ring; for example, a 100x50 control with Thickness 3 keeps
		/// the band between (0,0,100,50) and (3,3,94,44). With a fill, it returns the full rounded
		/// rectangle.
		/// </summary>
		private Region BuildFrame()
		{
			Region workingRegion;

			if (!Filled) 
			{ 

				RectangleF rectangeuter = new RectangleF(this.Thickness, this.Thickness, Width - 2*this.Thickness, Height - 2*this.Thickness); 
				RectangleF rectangleOuter = new RectangleF(0, 0, Width, Height);
				GraphicsPath roundedRectOuter = Utility.GetRoundedRect(rectangeuter,2*this.Thickness);
				GraphicsPath roundedRect = Utility.GetRoundedRect(rectangleOuter,2*this.Thickness);
				workingRegion = new Region(roundedRectOuter);  
				Region tmpRegion = new Region(roundedRect);
				workingRegion.Complement(tmpRegion);
				
			} 
			else 
			{
				RectangleF rectangleOuter = new RectangleF(0,0, Width ,Height); 
				GraphicsPath roundedRect = Utility.GetRoundedRect(rectangleOuter,2*this.Thickness);
				workingRegion = new Region(roundedRect);  

			}
			return workingRegion;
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent()
		{
			this.Name = "RoundRectangleControl";
		}
		#endregion


		
		protected override void OnPaint(PaintEventArgs pe)
		{
			Graphics canvas = pe.Graphics;
			Pen p = null;
			SolidBrush BackGroundBrush = null;	
			try 
			{
				// Starts at twice Thickness; the bordered fill strokes the outer edge with this
				// pen, so a band Thickness wide falls inside the bounds.
				p = new Pen(ForeColor,Thickness*2);
				BackGroundBrush = new SolidBrush(FillColor);
				// Inset by half the thickness so a centred stroke stays inside; for example, Width
				// 100 and Thickness 3 give x 1.5 and width 97.
				RectangleF outlineRectangle = new System.Drawing.RectangleF(Thickness/2,Thickness/2, Width - Thickness, Height - Thickness);
				rectangle = new RectangleF(0,0, Width,Height);				
				
				// Smoothing and pixel offset are set explicitly in both cases rather than left to
				// the Graphics defaults.
				if(AntiAlias)
				{
					canvas.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					canvas.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
				}
			    if(!AntiAlias)
				{
					canvas.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
					canvas.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Default;
				}
			
				if(!Filled)
				{
					GraphicsPath myPath = Utility.GetRoundedRect(outlineRectangle,2*Thickness);
					try 
					{
						p.Dispose();
						p = new Pen(ForeColor,Thickness);
						// Widen turns the path into the stroke's own area, which then becomes the
						// control Region, so only the border band belongs to the control.
						myPath.Widen(p);
					} 
					catch (Exception e) 
					{
						Trace.WriteLine(e.ToString());
					}
					canvas.DrawPath(p,myPath);
					region=new Region(myPath);
					this.Region=region;
					myPath.Dispose();

				}
				else if(Filled)
				{
					if (IsBorder) 
					{ 
						
						// The fill starts a full Thickness in, where the inner half of the wider
						// border stroke ends.
						RectangleF workRecty = new RectangleF(Thickness, Thickness, Width - Thickness*2, Height -Thickness*2);
									GraphicsPath myPathy = Utility.GetRoundedRect(workRecty,2*Thickness);
						canvas.FillPath(BackGroundBrush,myPathy);
						
						rectangle = new RectangleF(0,0, Width ,Height); 
						GraphicsPath myPath = Utility.GetRoundedRect(rectangle,2*Thickness);
						canvas.DrawPath(p,myPath);
						// The union with the full outer shape makes the Region the whole rounded
						// rectangle, border included.
						region = new Region(myPathy);
					 	region.Union(myPath);
						this.Region = region;
						myPathy.Dispose();
						myPath.Dispose();					
					}
					else
					{
						// Uses the full-size rectangle set before the branches, so the fill covers
						// the whole control.
						GraphicsPath myPath =  Utility.GetRoundedRect(rectangle,2*Thickness);
						canvas.FillPath(BackGroundBrush,myPath);
						region=new Region(myPath);
						this.Region=region;
						myPath.Dispose();
					}
				}
			}
			catch
			{

			}
			finally
			{
				p.Dispose();
				BackGroundBrush.Dispose();
			}
		}
		
		protected override void OnResize(EventArgs e)
		{
			// Invalidates the last painted shape before the base resize handling runs.
			Invalidate(this.region);
			base.OnResize(e);

			PreviousHeight = Height;
			PreviousWidth = Width;
		}

		/// <summary>
		/// The Thickness setter does not repaint, so this reuses the resize handling to invalidate
		/// the last painted region.
		/// </summary>
		public void OnThicknesschange(EventArgs e)
		{
			OnResize(e);
		}
	}
}

/*
 * Draws an ellipse-shaped screen object as an outline ring, a plain fill, or a fill with a border,
 * chosen by drawType, and after each paint sets the window Region to the painted shape. The
 * thickness, color and anti-alias setters call Invalidate to request a repaint. OnPaint first
 * disposes the old Region, then builds a pen, a brush and paths, draws, and assigns the new
 * Region. OnResize repaints only when the size differs from the last recorded one.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Diagnostics;

namespace Interact.Design.ScreenObjects
{
	/// <summary>
	/// Summary description for EllipseControl.
	/// </summary>
	public class EllipseControl : ScreenObjectControlBase,IShape
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
		private RectangleF rectangle;
		/// <summary>
		/// PreviousWidth and PreviousHeight hold the size at the last OnResize repaint, so a resize
		/// that does not change the size does not trigger another redraw.
		/// </summary>
		private int PreviousWidth;
		private int PreviousHeight;
		/// <summary>
		/// Outline gives a ring with no fill, Interior gives a fill with no border, and any other
		/// value gives both, following IsBorder and Filled.
		/// </summary>
		protected ShapeDrawType drawType;
		private bool isAntiAlias;
		//Border fill check property
		private bool IsBorder
		{
			get
			{
				// True for every drawType except Interior.
				if(this.drawType == ShapeDrawType.Interior)
					return false;
				else
					return true;
			}
		}
		//Border draw(with line) check property
		private bool Filled
		{
			get
			{
				// True for every value except Outline, so a third value turns on both fill and
				// border.
				if(this.drawType == ShapeDrawType.Outline)
					return false;
				else
					return true;
			}
		}
		#region IShape Implementation
		[Browsable(false)]
		public ShapeDrawType DrawType
		{
			get
			{
				return this.drawType;

			}
			set
			{
				// The setter does not invalidate, so a new draw type shows only on the next
				// repaint.
				if(this.drawType != value)
				{
					this.drawType = value;
				}
			}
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
				if(isAntiAlias != value)
				{
					isAntiAlias = value;
					this.Invalidate();
				}
			}
		}
		[Category("Properties")]
		public float Thickness
		{
			// Rounds the raw width up, so a width of 2.3 reads as a thickness of 3, while the
			// setter compares against the raw width.
			get { return (float)Math.Ceiling(Convert.ToDouble(this.width)); }
			set
			{
				if(this.width != value)
				{
					this.width = value;
					this.Invalidate();
				}
			}

		}
		/// <summary>
		/// Public backing field for Thickness, so writing it directly skips Invalidate.
		/// </summary>
		public float width = 2.0f;
		[Category("Properties")]
		public Color BorderColor
		{
			// Stored as ForeColor, which OnPaint uses for the pen.
			get { return this.ForeColor; }
			set
			{
				this.ForeColor = value;
				this.Invalidate();
			}
		}
		[Category("Properties")]
		public Color FillColor
		{
			// Stored as BackColor, which OnPaint uses for the brush.
			get { return this.BackColor; }
			set
			{
				this.BackColor = value;
				this.Invalidate();
			}
		}
		#endregion
		public EllipseControl(Color foreColor) : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			this.ForeColor = foreColor;

			//Set to UserPaint to allow overriding OnPaint.
			this.SetStyle(ControlStyles.UserPaint, true);
			// With UserPaint set, the background is not erased separately, and all drawing happens
			// in OnPaint.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true); //changed to avoid reverting colors.
			//To remove Flicker set Doublebuffer to true 
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			//Set Previous Height & Width ot be current control Height & Width
			this.PreviousHeight = this.Height;
			// Records the starting size so that the first OnResize has something to compare
			// against.
			this.PreviousWidth = this.Width;

		}

		/// <summary>
		/// Skips InitializeComponent, the paint styles and the size recording done by the other
		/// constructor.
		/// </summary>
		public EllipseControl()
		{
			
		}

		/// <summary>
		/// Returns the region without border option
		/// </summary>
		/// <returns></returns>
		private Region BuildFrame1()
		{
		
		    // For Outline, returns the full-size ellipse minus an ellipse inset by Thickness on
		    // each side. For example, a 100x60 control with Thickness 3 leaves a ring around a
		    // 94x54 hole at (3,3). Otherwise it returns the whole bounding ellipse.
		    Region _Region;
		
		    if(!Filled) 
		    {

			Debug.WriteLine("Not Filled");

		        Rectangle innerRegion = new Rectangle
		        (  
		            (int)Thickness,
		            (int)Thickness,
		            this.Width - (int)Thickness * 2,
		            this.Height - (int)Thickness * 2
		        );
		
		        Rectangle outerRegion = new Rectangle
		        (
		            0,
		            0,
		            this.Width,
		            this.Height    
		        );
		        
		        GraphicsPath outerPath = new GraphicsPath();
		        GraphicsPath innerPath = new GraphicsPath();
			
		        outerPath.AddEllipse(outerRegion);
		        innerPath.AddEllipse( innerRegion);
		    
		        _Region = new Region(innerPath);
		        Region _RegionOuter = new Region(outerPath);
		
		        _Region.Complement(_RegionOuter);
			Debug.WriteLine("Not Filled End");
		    }
		    else
		    {

			Debug.WriteLine("Filled");

		        GraphicsPath outerPath = new GraphicsPath();

		        outerPath.AddEllipse(0, 0, this.Width, this.Height );
		        _Region = new Region(outerPath);

			Debug.WriteLine("Filled End");
		    }
		
		    return _Region;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
			Debug.WriteLine("EllipseControl: Toolbar Added");
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "EllipseControl";			
			this.Leave += new EventHandler(this.EllipseControl_Leave);
			
		}
		#endregion



		/// <summary>
		/// _Interior = yes , outline = no
		/// </summary>
		/// <param name="pe"></param>

		protected override void OnPaint(PaintEventArgs pe)
		{
			Debug.WriteLine("-- EllipseControl.OnPaint start");
			GraphicsPath drawEllipse = new GraphicsPath(FillMode.Winding);

			Graphics g = pe.Graphics;

			Pen pen  = null;
			SolidBrush brush = null;

			Region oldRegion = this.Region;
			// Clearing the Region before drawing lets the whole client area be painted. The old
			// Region is disposed because a new one is assigned at the end.
			this.Region = null;
			if(oldRegion != null)
				oldRegion.Dispose();

			try
			{
				// The pen is twice the thickness because the bordered outer ellipse sits on the
				// control's edge, so the outer half of the stroke is clipped and about Thickness
				// stays visible.
				pen = new Pen(this.ForeColor,this.Thickness * 2);
				brush  = new SolidBrush(this.BackColor);

				// Insets the ellipse by half the thickness on each side. With Width 100 and
				// Thickness 4, it is (2, 2, 96, …). Only the outline branch uses it.
				this.rectangle = new RectangleF(this.Thickness / 2,this.Thickness / 2,this.Width - this.Thickness,this.Height - this.Thickness);
				
				if(this.AntiAlias)
				{
					g.SmoothingMode = SmoothingMode.AntiAlias;
					g.PixelOffsetMode = PixelOffsetMode.HighQuality;
				}
				else
				{
					g.SmoothingMode = SmoothingMode.None;
					g.PixelOffsetMode = PixelOffsetMode.Default;
				}

				//changed for thickness bug.
				g.PixelOffsetMode = PixelOffsetMode.Half;

				//Draw Shape - ellipse	
				if(!this.Filled)
				{	
					drawEllipse.AddEllipse(this.rectangle);

					try
					{
						pen.Dispose();
						// Widening with a pen of width Thickness turns the ellipse into a band
						// that lies exactly inside the client. With Thickness 4 and Width 100, the
						// band covers x 0–4 and 96–100.
						pen = new Pen(this.ForeColor, this.Thickness);
						drawEllipse.Widen(pen);
					}
					catch(Exception e)
					{
						// If Widen fails, the error is traced and the plain ellipse is drawn
						// instead.
						Trace.WriteLine(e.ToString());
					}
					
					g.DrawPath(pen, drawEllipse);

					// Only the ring belongs to the control, so the centre neither paints nor takes
					// mouse input.
					this.Region = new Region(drawEllipse);
				}
				else if(this.Filled)
				{
					if(this.IsBorder)
					{
						// The fill ellipse is inset by the full thickness, so it sits inside the
						// visible part of the border.
						RectangleF innerRegion = new RectangleF(
							Convert.ToSingle(this.Thickness),
							Convert.ToSingle(this.Thickness),
							Convert.ToSingle(this.Width - this.Thickness * 2),
							Convert.ToSingle(this.Height - this.Thickness * 2)
							);
						GraphicsPath drawInnerEllipse = new GraphicsPath(FillMode.Winding);

						drawInnerEllipse.AddEllipse(innerRegion);
						g.FillPath(brush , drawInnerEllipse);
				


						// Have to recreate the outer ellipse
						GraphicsPath drawOuterEllipse = new GraphicsPath(FillMode.Winding);
						drawOuterEllipse.AddEllipse(
							new RectangleF(0.0f,0.0f,Convert.ToSingle(this.Width),Convert.ToSingle(this.Height))
							);
						g.DrawPath(pen, drawOuterEllipse);

						// The union of the inner and outer ellipses makes the control's shape the
						// full outer ellipse.
						Region region = new Region(drawInnerEllipse);
						region.Union(drawOuterEllipse);
						this.Region = region;

						drawInnerEllipse.Dispose();
						drawOuterEllipse.Dispose();
					}
					else
					{
						// Interior fills the full bounding ellipse and draws no stroke.
						drawEllipse.AddEllipse(new RectangleF(0.0f,0.0f,Convert.ToSingle(this.Width),Convert.ToSingle(this.Height)));
						g.FillPath(brush,drawEllipse);
						this.Region = new Region(drawEllipse);
					}
				}
			}catch(Exception ex)
			{
				// Any exception during painting is shown in a dialog, and this happens on each
				// repaint that fails.
				MessageBox.Show(ex.ToString());
			}
			finally
			{
				pen.Dispose();
				brush.Dispose();
				drawEllipse.Dispose();
			}
			Debug.WriteLine("-- EllipseControl.OnPaint end");
		}

		protected override void OnResize( EventArgs e )
		{
			Debug.WriteLine("-- EllipseControl.OnResize");
			base.OnResize(e);
			// Refresh paints at once, and only then is the new size recorded.
			if(this.Width != this.PreviousWidth | this.Height != this.PreviousHeight)
			{
				this.Refresh();
				this.PreviousHeight = this.Height;
				this.PreviousWidth = this.Width;
			}

		}

		public void OnThicknesschange(EventArgs e)
		{
			// Because it goes through OnResize, it repaints only when the size differs from the
			// recorded one.
			OnResize(e);
		}

		private void EllipseControl_Leave(object sender, EventArgs e)
		{
			Debug.WriteLine("-- EllipseControl_Leave");
		}
	}
}

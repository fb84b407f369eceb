/*
 * Paints a rectangle as its own control, choosing outline only, fill only, or both from the draw
 * type, with ForeColor for the border and BackColor for the fill. Each paint also sets the
 * control's Region to the painted shape, so an outline-only rectangle shows and hit-tests only its
 * border ring. Property setters just invalidate, and the geometry is recomputed from Width, Height
 * and Thickness during every paint.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Diagnostics;


namespace Interact.Design.ScreenObjects
{
	/// <summary>
	/// Summary description for RectangleControl.
	/// </summary>
    public class RectangleControl : ScreenObjectControlBase , IShape
	{


		private System.ComponentModel.Container components = null;
		private RectangleF rectangle;
		private int PreviousWidth;
		private int PreviousHeight;
        private Region region;

        /// <summary>
        /// Decides through IsBorder and Filled what OnPaint draws.
        /// </summary>
        protected ShapeDrawType drawType;

        [Category("Properties")]
       private bool IsBorder
       {
           get 
           { 
           // False only for Interior; together with Filled this gives border only for Outline,
           // fill only for Interior, and both for any other value.
           if(drawType == ShapeDrawType.Interior)
               return false ;
           return true ;
           }
       }
       
       [Category("Properties")]
       private bool Filled
       {
           get 
           { 
           if(drawType == ShapeDrawType.Outline)
               return false ;
           return true ;
           }
       }


       [Browsable(false)]
       [Category("Properties")]
       public ShapeDrawType DrawType
       {
           get{ return drawType;}
           set
           {
               drawType = value ;
               this.Invalidate();
           }
       }

       private bool isAntiAlias;

       [Category("Properties")]
       [Browsable(false)]
       public bool AntiAlias
       {
           get { return isAntiAlias; }
           set 
           { 
               if (isAntiAlias != value)
               {
                   isAntiAlias = value;
                   Invalidate();
               }
           }
       }

        [Category ("Properties")]
        public float Thickness
        {
            // Reports the border width rounded up to a whole number: a width of 2.5 reads as 3,
            // while the setter stores the exact float.
            get { return ((float)Math.Ceiling((System.Convert.ToDouble(width ))));}
            set 
            {
                if (width != value)
                {
                    width = value;
                    Invalidate();        
                }    
            }
        }
       
		[Category ("Properties")]
        public Color BorderColor
		{
			// BorderColor and FillColor are aliases for ForeColor and BackColor, which OnPaint
			// uses for its pen and brush.
			get { return ForeColor;}
			set 
			{
                ForeColor = value;
				Invalidate();
			}
        }
       
		[Category ("Properties")]
        public Color FillColor
		{
             get { return BackColor;}
			set 
			{
                BackColor  = value;
				Invalidate();
			}
		}

        /// <summary>
        /// Exact border width in pixels behind Thickness; the default of 2 applies to both
        /// constructors.
        /// </summary>
        public float width = 2f;
        
        /// <summary>
        /// Records the starting size after the designer setup; the color becomes the border color.
        /// </summary>
        public RectangleControl( Color foreColor )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			ForeColor = foreColor;

			PreviousHeight = this.Height;
			PreviousWidth = this.Width;
		}

        /// <summary>
        /// Left empty so the base class does not fill the bounds with BackColor, which OnPaint uses
        /// only as its fill brush.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //Do Nothing
        }


        /// <summary>
        /// Does no setup beyond the field defaults.
        /// </summary>
        public RectangleControl ( )
		{

		} 

        /// <summary>
        /// Builds a border ring of four strips, each Thickness wide, in client coordinates: the top
        /// and bottom strips span the full width, and the side strips fill the height between them.
        /// </summary>
        private GraphicsPath BuildFrame()
		{
			GraphicsPath Frame = new GraphicsPath() ;
			Frame.AddRectangle( new RectangleF( 0, 0, Width, Thickness ));
			Frame.AddRectangle( new RectangleF(0, Height - Thickness , Width, Thickness ));
			Frame.AddRectangle( new RectangleF( 0, Thickness, Thickness, Height  - 2 * Thickness ));
			Frame.AddRectangle( new RectangleF( Width - Thickness, Thickness , Thickness, Height - 2 * Thickness ));
			return Frame ;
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
		private void InitializeComponent()
		{
			this.Name = "RectangleControl";
		}
		#endregion


        protected override void OnPaint(PaintEventArgs pe)
        {

            Graphics g = pe.Graphics;
            Pen outlinePen = null;
            SolidBrush brush = null;
            try
            {
                
                // The pen is twice Thickness because the combined case strokes the full-bounds
                // rectangle, where half the stroke falls outside the control; with Thickness 3 the
                // 6-pixel pen leaves 3 visible pixels.
                outlinePen = new Pen(this.ForeColor, Thickness * 2);
                brush = new SolidBrush(this.BackColor);

                

                // The rectangle is inset by half the thickness so that a Thickness-wide stroke
                // centered on it reaches exactly the control's edges.
                rectangle = new RectangleF((float)Thickness / 2, (float)Thickness / 2, (Width - Thickness),
                    (Height - Thickness));
                
                if (this.AntiAlias)
                {
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                }
                else if(!AntiAlias)
                {
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                    g.PixelOffsetMode = PixelOffsetMode.Default;

                }

                // For an outline only, the inset rectangle is widened with a Thickness-wide pen
                // into a ring. With Width 100 and Thickness 4, the ring covers x 0–4 and 96–100,
                // and the interior stays outside the Region.
                if (!Filled)
                {
                    GraphicsPath p = new GraphicsPath(FillMode.Winding);
    
                    p.AddRectangle(rectangle);
                    try
                    {
                        outlinePen.Dispose();
                        outlinePen = new Pen(ForeColor, Thickness);
                        p.Widen(outlinePen);
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Trace.WriteLine(e.ToString());
                    }
                        g.DrawPath(outlinePen, p);
                        this.region = new Region(p);
                        this.Region = this.region;
                        p.Dispose();
                    
                }
                else if (Filled)
                {

                    if (IsBorder)
                    {

                        // The fill rectangle is inset by the full thickness so the fill does not
                        // cover the border area.
                        RectangleF fillrectangle = new RectangleF(this.Thickness,
                            this.Thickness, Width - (this.Thickness * 2), Height - (this.Thickness * 2));
                        
                        
                        GraphicsPath p1 = new GraphicsPath(FillMode.Winding);
                        p1.AddRectangle(fillrectangle);
                        g.FillPath(brush, p1);

                        // Stroking the full-bounds rectangle with the doubled pen draws the inner
                        // half of the stroke as the border.
                        GraphicsPath p2 = new GraphicsPath(FillMode.Winding);
                        p2.AddRectangle(new RectangleF(0, 0, Width ,Height ));
                        g.DrawPath(outlinePen, p2);

                        // A region built from a rectangle path covers its whole interior, so the
                        // union makes the entire bounds visible and clickable.
                        this.region = new Region(p1);
                        this.region.Union(p2);
                        this.Region = this.region;
                        p1.Dispose();
                        p2.Dispose();

                    }
                    else
                    {
                        // A fill-only rectangle covers the whole bounds and uses that same area as
                        // its Region.
                        GraphicsPath p = new GraphicsPath(FillMode.Winding);
                        p.AddRectangle(new RectangleF(0, 0, Width, Height));
                        g.FillPath(brush, p);
                        this.region = new Region(p);
                        this.Region = this.region;
                        p.Dispose();
                    }
                }


            }
            catch (Exception e)
            {
                // Paint errors are shown to the user in a message box and not passed on.
                System.Windows.Forms.MessageBox.Show(e.ToString());
            }
            finally
            {
                // Both disposals run in finally, including the pen that replaced the first one in
                // the outline branch.
                outlinePen.Dispose();
                brush.Dispose();
            }
        }

		protected override void  OnResize(EventArgs e)
		{
            // Repaints the last painted region and records the new size.
            Invalidate(region);
			PreviousHeight = this.Height;
			PreviousWidth = this.Width;
		}

		/// <summary>
		/// Public entry point that runs the same invalidation as a resize.
		/// </summary>
		public void OnThicknesschange(EventArgs e)
		{
			OnResize(e);
		}

	}
}

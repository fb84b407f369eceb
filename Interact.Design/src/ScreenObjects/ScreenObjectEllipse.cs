/*
 * Draws an ellipse shape on the design surface, exports it at a given scale and offset, hit-tests
 * it, and makes thumbnails. It has three drawing modes chosen by Filled and IsBorder: outline
 * only, fill plus border on an inset rectangle, or fill only. Every variant reads the same
 * inherited state (Bounds, Thickness, ForeColor, FillColor, AntiAlias). Paint and DrawToGraphics
 * save the Graphics state first and restore it in finally, so the caller's transform and smoothing
 * settings come back even after an error.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Interact.Design.ScreenObjects
{    
    /// <summary>
    /// Ellipse shape. It adds only drawing, hit testing and thumbnails, and keeps no state of its
    /// own.
    /// </summary>
    [Serializable()]
    public class ScreenObjectEllipse : ShapeScreenObject
    {
        /// <summary>
        /// Clone depends on this constructor, so every copy gets the same SubType.
        /// </summary>
        public ScreenObjectEllipse()
        {
            SubType = "Ellipse";
        }

        public override object Clone()
        {
            // Building through the constructor sets SubType; the inherited properties are then
            // copied onto the new object.
            ScreenObjectEllipse rect = new ScreenObjectEllipse();
            this.SetPropertiesToClone(rect);
            return rect;
        }

        protected override void SetPropertiesToClone(ScreenObject screenObject)
        {
            // Only forwards to the base copy, because the ellipse keeps no fields of its own; any
            // field added here would also need copying here.
            base.SetPropertiesToClone(screenObject);            
        }

        public override void CreateScreenObjectcontrol()
        {
            #region event registration
            // code moved to ScreenObject constructor
            #endregion
        }

        #region overrides

        public override void Paint(PaintEventArgs e)
        {
            
            ScaleFactor sf = ScreenObject.Workspace.ContentAreaScaleFactor;
            Graphics g = e.Graphics;
            // Saving before changing Transform, SmoothingMode and PixelOffsetMode lets the finally
            // block hand the Graphics back unchanged.
            GraphicsState oldGraphicsState = g.Save();
            // The shape's own Transform applies to everything drawn below, tracker included, until
            // the restore in finally.
            g.Transform = Transform;
            Pen pen=null;
            SolidBrush brush=null;
            try
            {
                // The stroke width goes through the same content-area scale factor as the bounds,
                // so the line keeps its size relative to the shape when zoomed.
                pen = new Pen(ForeColor, (float)sf.ScaleScalar(Thickness));
                brush = new SolidBrush(FillColor);
                // This local Bounds is in device units and hides the property; this.Bounds further
                // down still means the logical rectangle.
                Rectangle Bounds = ScreenObject.Workspace.RectangleToDevice(this.Bounds);
                if (AntiAlias)
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                }
                else
                {
                    g.SmoothingMode = SmoothingMode.None;
                }
                g.PixelOffsetMode = PixelOffsetMode.Half;

                // Not Filled draws only the outline; Filled with IsBorder fills and strokes the
                // same inset rectangle; Filled without IsBorder fills only.
                if (!Filled)
                {
                    g.DrawEllipse(pen, Bounds);
                }
                else if (Filled)
                {
                    if (IsBorder)
                    {
                        // -Thickness / 2 is integer division done before the cast. Example:
                        // thickness 7 gives an inset of -3 + 1 = -2, so the rect grows by 2 on
                        // each side.
                        RectangleF rect = RectangleF.Inflate(this.Bounds, (float)(-Thickness / 2 + 1), (float)(-Thickness / 2 + 1));
                        // The inset is done in logical units and only then converted, so the fill
                        // and the stroke share one device rectangle.
                        rect = ScreenObject.Workspace.RectangleToDevice(rect);
                        g.FillEllipse(brush, rect);
                        g.DrawEllipse(pen, rect);

                    }
                    else
                    {
                        // This is the same rectangle as the local Bounds above.
                        Rectangle rect = ScreenObject.Workspace.RectangleToDevice(this.Bounds);
                        g.FillEllipse(brush, rect);
                    }
                }                
                if (this.IsSelected)
                {
                    // The tracker is drawn last, so it sits on top of the shape, and only while
                    // the shape is selected.
                    m_tracker.Draw(g);
                }
            }
            catch (Exception ex)
            {
                // Painting errors are not rethrown; they are traced and also shown to the user.
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }
            finally
            {
                // If Pen creation throws, pen is still null and this Dispose throws as well.
                pen.Dispose();
                brush.Dispose();
                g.Restore(oldGraphicsState);
            }
        }

        /// <summary>
        /// For export: the shape is drawn with the given scale factor and shifted by drawingOffset,
        /// and never shows the tracker.
        /// </summary>
        public override void DrawToGraphics(Graphics g, Rectangle graphicsSize,
            ScaleFactor scaleFactor, PointF drawingOffset)
        {
            GraphicsState oldGraphicsState = g.Save();
            // The transform comes from the caller's scale factor, not from the workspace zoom, so
            // the output does not depend on the editor's current view.
            g.Transform = GetTransform(scaleFactor);
            Pen pen = null;
            SolidBrush brush = null;
            try
            {
                pen = new Pen(ForeColor, (float)scaleFactor.ScaleScalar(Thickness));
                brush = new SolidBrush(FillColor);
                RectangleF rect = this.Bounds;
                // The offset is applied after scaling, so it is in output pixels.
                rect = scaleFactor.ScaleRectangle(rect);
                // Example: a scaled rectangle at (20, 30) with offset (5, 5) is drawn at (25, 35).
                rect.Offset(drawingOffset);
               
                if (AntiAlias)
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                }
                else
                {
                    g.SmoothingMode = SmoothingMode.None;
                }

                g.PixelOffsetMode = PixelOffsetMode.Half;

                if (!Filled)
                {
                    g.DrawEllipse(pen, rect);
                }
                else if (Filled)
                {
                    if (IsBorder)
                    {
                        // Same inset as in Paint, but then scaled and offset like the outline
                        // case.
                        System.Drawing.RectangleF rect1 = RectangleF.Inflate(this.Bounds, (float)(-Thickness / 2 + 1), (float)(-Thickness / 2 + 1));
                        rect1 = scaleFactor.ScaleRectangle(rect1);
                        rect1.Offset(drawingOffset);
                        g.FillEllipse(brush, rect1);
                        g.DrawEllipse(pen, rect1);

                    }
                    else
                    {
                        RectangleF rect1 = scaleFactor.ScaleRectangle(this.Bounds);
                        rect1.Offset(drawingOffset);
                        g.FillEllipse(brush, rect1);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }
            finally
            {
                pen.Dispose();
                brush.Dispose();
                g.Restore(oldGraphicsState);
            }
        }


        /// <summary>
        /// Hit tolerance is at least 5 units before zoom scaling. An outline is hit only near its
        /// stroke. A filled shape is hit anywhere inside a slightly smaller ellipse.
        /// </summary>
        public override bool IsContains(System.Drawing.Point point)
        {
            // Example: thickness 2 gives a tolerance of 5; thickness 8 keeps 8.
            float selectionThickness = this.Thickness > 5 ? this.Thickness : 5;
            selectionThickness = ScreenObject.Workspace.ContentAreaScaleFactor.ScaleScalar(selectionThickness);
            using (GraphicsPath selectionPath = new GraphicsPath())
            {
                using (Pen p1 = new Pen(this.ForeColor, selectionThickness))
                {
                    RectangleF inBoundsOnly = Bounds;

                    // Example: tolerance 5 gives -2.5 + 0.5 = -2, so the filled ellipse shrinks by
                    // 2 on each side; tolerance 7 gives -3.
                    if (this.Filled)
                        inBoundsOnly =
                            RectangleF.Inflate(this.Bounds, (float)(int)(-selectionThickness / 2f + 0.5), (float)(int)(-selectionThickness / 2f + 0.5));
                    // The ellipse is built in logical units; LogicalTransform below maps it into
                    // the same space as the point being tested.
                    selectionPath.AddEllipse(inBoundsOnly);
                    
                    if(!Filled)
                    {
                        // Widening first makes the outline band about the width of the pen.
                        selectionPath.Widen(p1);
                        selectionPath.Transform(LogicalTransform);
                        // Testing the outline of the widened band with the same pen makes the hit
                        // zone wider than the pen alone.
                        return selectionPath.IsOutlineVisible(point, p1);
                    }
                    else
                    {
                        selectionPath.Transform(LogicalTransform);
                        // For a filled shape any point inside the shrunken ellipse counts, not
                        // just points near the edge.
                        return selectionPath.IsVisible(point);
                    }
                }
            }
        }


        public override void InitializeControlProperties()
        {
            /// for design time        
        }

        protected override void UpdateObjectOnZooming()
        {
            // Zoom needs nothing ellipse-specific; the shared properties are refreshed.
            UpdateScreenObjectProperties();
        }

        #endregion  

        #region Reports only

        /// <summary>
        /// Draws straight onto the editor's Thumbnail surface at the origin, using the unscaled
        /// Thickness, and returns 0 in every case because errors are only traced.
        /// </summary>
        public override int GetThumbnail(ThumbnailEditor thumbnailEditor)
        {
            System.Drawing.Drawing2D.GraphicsPath myGraphicsPath = new System.Drawing.Drawing2D.GraphicsPath(System.Drawing.Drawing2D.FillMode.Winding);
            Graphics myGraphics = thumbnailEditor.Thumbnail.CreateGraphics();
            Pen myPen =null;
            SolidBrush brush = null;
            
            System.Drawing.Rectangle bounds = IntBounds;
            Bitmap picture = new Bitmap(bounds.Width , bounds.Height );

            try
            {
                myPen = new Pen(ForeColor, Thickness);
                brush = new SolidBrush(FillColor);

                // The outline is inset by half the thickness so the stroke stays within
                // Width×Height.
                RectangleF rect1 = new RectangleF((float)(Thickness / 2), (float)(Thickness / 2), this.Width - Thickness, Height - Thickness);
                // Smoothing is always off here, whatever AntiAlias says.
                myGraphics.SmoothingMode =  SmoothingMode.None;
                if(!Filled) 
                { 
                    myGraphicsPath.AddEllipse(rect1);
                    myGraphics.DrawPath(myPen, myGraphicsPath);
                } 
                else if (Filled) 
                {
                    if (IsBorder)
                    {
                        // Example: Width 100 and Thickness 4 give a fill from x 4 that is 92 wide.
                        // The border is then stroked on the full 0,0,Width,Height ellipse, so half
                        // the pen width falls at negative coordinates.
                        RectangleF rect2 = new RectangleF((float) Thickness, (float) Thickness, this.Width - Thickness * 2, Height - Thickness * 2);

                        myGraphicsPath.AddEllipse(rect2);
                        myGraphics.FillPath(brush, myGraphicsPath);
                        System.Drawing.Drawing2D.GraphicsPath myGraphicsPath2 = new System.Drawing.Drawing2D.GraphicsPath(System.Drawing.Drawing2D.FillMode.Winding);
                        myGraphicsPath2.AddEllipse(new RectangleF(0, 0, this.Width, Height));
                        myGraphics.DrawPath(myPen, myGraphicsPath2);
                    }
                    else
                    {
                        myGraphicsPath.AddEllipse(new RectangleF(0, 0, this.Width, Height));
                        myGraphics.FillPath(brush, myGraphicsPath);
                    }
                
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
            finally
            {
                myGraphicsPath.Dispose();
                myGraphics.Dispose();
                if (myPen != null)
                    myPen.Dispose();
                if (brush != null)
                    brush.Dispose();
            }
            return 0;
        }

           

        /// <summary>
        /// Returns null if drawing fails. Any colour equal to backColor becomes transparent, so a
        /// fill matching the background would disappear. That is why the background is inverted
        /// first.
        /// </summary>
        public override Image GetThumbnail(Color backColor, int thumbThickness)
        {

            System.Drawing.Drawing2D.GraphicsPath myGraphicsPath = new System.Drawing.Drawing2D.GraphicsPath(System.Drawing.Drawing2D.FillMode.Winding);
            // The bitmap takes its size from IntBounds, while the ellipse rectangles below use
            // Width and Height.
            System.Drawing.Rectangle bounds = IntBounds;
            Bitmap picture = new Bitmap(bounds.Width, bounds.Height);
            Graphics myGraphics = Graphics.FromImage(picture);
            Pen myPen = null;
            SolidBrush brush = null;
            int horizontalGap = 5;
            int verticalGap = 0;
            if (this.FillColor == backColor)
            {
                // Complementing ARGB also inverts alpha. Example: opaque white becomes 0x00000000,
                // fully transparent black.
                backColor = Color.FromArgb(~(backColor.ToArgb()));  // ~ gets complemet color since they r same
            }

            try
            {
                // The whole bitmap is first painted in the possibly inverted back colour, so that
                // MakeTransparent can clear exactly those pixels later.
                myGraphics.FillRectangle(new SolidBrush(backColor), new Rectangle(new Point(0, 0), bounds.Size));
                // The pen uses the caller's thumbThickness, not the shape's Thickness.
                myPen = new Pen(ForeColor, thumbThickness);
                brush = new SolidBrush(FillColor);

                // A 5-pixel side margin. With no vertical gap, tall bounds touch the top and
                // bottom edges.
                RectangleF rect1 = new RectangleF((float)(thumbThickness / 2 + horizontalGap), (float)(thumbThickness / 2 + verticalGap)
                    , this.Width - thumbThickness-horizontalGap*2, Height - thumbThickness-verticalGap*2);
                if (AntiAlias)
                {
                    myGraphics.SmoothingMode = SmoothingMode.AntiAlias;
                }
                else
                {
                    myGraphics.SmoothingMode = SmoothingMode.None;
                }
                myGraphics.PixelOffsetMode = PixelOffsetMode.Half;

                if (!Filled)
                {
                    myGraphicsPath.AddEllipse(rect1);
                    
                    myGraphics.DrawPath(myPen, myGraphicsPath);
                }
                else if (Filled)
                {
                    if (IsBorder)
                    {
                        // This is the same rectangle as rect1, so the fill and the border line up
                        // exactly.
                        RectangleF rect2 = new RectangleF((float)(thumbThickness / 2 + horizontalGap), (float)(thumbThickness / 2 + verticalGap), this.Width - thumbThickness - horizontalGap * 2, Height - thumbThickness - verticalGap * 2);

                        //Mask 
                        GraphicsPath myGraphicsPath3 = new GraphicsPath(System.Drawing.Drawing2D.FillMode.Winding);
                        myGraphicsPath3.AddEllipse(rect2);
                        // SourceOver blends the semi-transparent fill and stroke with the
                        // background instead of replacing it.
                        myGraphics.CompositingMode = CompositingMode.SourceOver;
                        myGraphics.CompositingQuality = CompositingQuality.HighQuality;
                        myGraphics.FillPath(brush, myGraphicsPath3);
                        GraphicsPath myGraphicsPath2 = (GraphicsPath)myGraphicsPath3.Clone();
                        // The border is stroked after the fill, so it lies on top of the fill
                        // edge.
                        myGraphics.DrawPath(myPen, myGraphicsPath2);

                        myGraphicsPath3.Dispose();
                        myGraphicsPath2.Dispose();
                    }
                    else
                    {
                        // The fill-only ellipse has no thickness inset. Example: Width 60 gives an
                        // ellipse from x 5 that is 50 wide.
                        myGraphicsPath.AddEllipse(new RectangleF(horizontalGap, verticalGap, this.Width - (horizontalGap*2), Height - (verticalGap*2)));
                        myGraphics.FillPath(brush, myGraphicsPath);
                    }
                    
                }
                // This runs after drawing, so every pixel still in the background colour becomes
                // see-through.
                picture.MakeTransparent(backColor);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                // On failure the half-drawn bitmap is released and the caller gets null.
                picture.Dispose();
                picture = null;
            }
            finally
            {
                // Pen and brush may still be null if the failure came before they were created.
                if (myPen != null)
                    myPen.Dispose();
                if (brush != null)
                    brush.Dispose();
                myGraphicsPath.Dispose();
                myGraphics.Dispose();
                
                
            }
            return picture ;
        }
        #endregion
    }
}

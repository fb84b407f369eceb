/*
 * Represents a freehand pen stroke on a design canvas, stored as a list of points drawn as a
 * cardinal curve or, once MakeImage has rendered it, as a cached bitmap stretched over the
 * object's bounds. Points are collected with AddPoint, then TranslateToOrigin shifts them so the
 * stroke starts near (0,0) and sets Bounds, and MakeImage builds PenImage through the GetThumbnail
 * overloads. Paint draws to screen through the workspace's device mapping, while DrawToGraphics
 * draws at a given scale factor and offset. Pen width and fore colour events from the document
 * environment update Thickness and LineColor while the object is selected, each change wrapped in
 * OnScreenObjectChanging and OnScreenObjectChanged. Serialize writes geometry, width, colour, the
 * anti-alias flag and the image as base64 PNG, and Deserialize rebuilds the object from that image
 * rather than from points.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Xml;
using System.Diagnostics;
using Lorvator.Utility;

namespace Interact.Design.ScreenObjects
{
    public class ScreenObjectPen : ScreenObject
    {
        /// <summary>
        /// Cached rendering of the stroke; whenever it is non-null, both painting paths draw this
        /// bitmap instead of building a curve from points. This object owns it: the PenImage setter
        /// disposes the previous bitmap on replacement, and clones receive their own copy.
        /// </summary>
        private Bitmap penImage = null;
        /// <summary>
        /// The delegates are stored in fields so the same instances that the DocumentWorkspace
        /// setter subscribes can later be removed in DisposeObjectcontrol.
        /// </summary>
        private EventHandler PenInfoChangedDelegate = null;
        private EventHandler LineColorChangedDelegate = null;
        private EventHandler AntiAliasingChangedDelegate = null;

        /// <summary>
        /// Called from the constructor, so the delegate fields are set before any workspace
        /// assignment subscribes them.
        /// </summary>
        protected virtual void SetHandlers()
        {
            PenInfoChangedDelegate = new EventHandler(PenInfoChangedHandler);
            LineColorChangedDelegate = new EventHandler(LineColorChangedHandler);
            AntiAliasingChangedDelegate = new EventHandler(AntiAliasingChangedHandler);
        }
        public override object Clone()
        {
            ScreenObjectPen screenObject = new ScreenObjectPen();
            SetPropertiesToClone(screenObject);
            return screenObject;
        }
        /// <summary>
        /// The property copies happen between setting Initializing to true and back to false on the
        /// clone.
        /// </summary>
        protected override void SetPropertiesToClone(ScreenObject screenObject)
        {
            base.SetPropertiesToClone(screenObject);
            screenObject.Initializing = true;
            ScreenObjectPen so = (ScreenObjectPen)screenObject;
            // A new list is built so adding or moving points on the clone leaves this object's
            // stroke unchanged.
            so.points = new List<Point>(points);
            if (penImage != null)
            {
                // The clone needs its own bitmap because the PenImage setter disposes the old
                // image when a different one is assigned; a shared bitmap would be disposed under
                // the other object.
                so.penImage = (Bitmap)penImage.Clone();
            }
            so.AntiAlias = AntiAlias;
            so.LineColor = LineColor;
            so.Thickness = Thickness;
            screenObject.Initializing = false;
        }
        #region Properties

        /// <summary>
        /// Stroke points in object coordinates; after TranslateToOrigin they are relative to the
        /// top-left of the stroke's pen-widened bounds.
        /// </summary>
        private List<Point> points = new List<Point>();
        private Color lineColor = Color.Black;
        /// <summary>
        /// Stroke width before any zoom scaling; the painting paths pass it through the scale
        /// factor, while bounds and thumbnails use it unscaled.
        /// </summary>
        private int thickness = 2;
        /// <summary>
        /// Read and written only through the Loaction property.
        /// </summary>
        protected Point location = new Point(0, 0);

        protected bool antiAlias = true;

        #endregion
        public ScreenObjectPen()
            : base()
        {
            SetHandlers();
        }
        public override void CreateScreenObjectcontrol()
        { }
        /// <summary>
        /// The tracker's knobs are repositioned whenever Points, PenImage or Loaction is assigned.
        /// </summary>
        protected override void CreateTracker()
        {
            m_tracker = new ScreenObjectRectTracker(this);
        }
        public override void Paint(PaintEventArgs pe)
        {
            Paint(pe.Graphics);
        }

        /// <summary>
        /// Nothing is drawn unless there is either a cached image or at least two points to form a
        /// curve.
        /// </summary>
        public void Paint(Graphics g)
        {
            if (points.Count < 2 && penImage == null)
            {
                return;
            }
            //save the state of the graphics object.
            GraphicsState gs = g.Save();

            try
            {
                // The object's transform is applied to the whole drawing, and the workspace scale
                // factor is taken for the pen width in the curve branch.
                g.Transform = this.Transform; ScaleFactor scaleFactor = ScreenObject.Workspace.ContentAreaScaleFactor;
                if (penImage != null)
                {
                    // This colour matrix is the identity except for the alpha row, which
                    // multiplies each pixel's alpha by the line colour's alpha over 255. For
                    // example, a line alpha of 128 draws the image at about 50% opacity, while RGB
                    // values pass through unchanged.
                    float[][] ptsArray = {
                                            new float[] {1, 0, 0, 0, 0},
                                            new float[] {0, 1, 0, 0, 0},
                                            new float[] {0, 0, 1, 0, 0},
                                            new float[] {0, 0, 0, this.lineColor.A / 255.0F, 0},
                                            new float[] {0, 0, 0, 0, 1}
                                         };

                    ColorMatrix clrMatrix = new ColorMatrix(ptsArray);
                    ImageAttributes imgAttributes = new ImageAttributes();
                    imgAttributes.SetColorMatrix(clrMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                    g.CompositingQuality = CompositingQuality.HighQuality;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    // The image is stretched to the object's device rectangle, so it follows
                    // resizing and zoom without being re-rendered.
                    Rectangle rect = DeviceBounds;
                    g.DrawImage(penImage, rect, 0, 0, penImage.Width, penImage.Height, GraphicsUnit.Pixel, imgAttributes);

                    if (this.IsSelected)
                    {
                        m_tracker.Draw(g);
                    }
                }
                else
                {
                    if (points.Count == 0)
                        return;
                    try
                    {
                        if (AntiAlias)
                        {
                            g.SmoothingMode = SmoothingMode.AntiAlias;
                            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                        }
                        else if (AntiAlias == false)
                        {
                            g.SmoothingMode = SmoothingMode.None;
                            g.PixelOffsetMode = PixelOffsetMode.Default;
                        }
                        using (GraphicsPath graphicsPath = new GraphicsPath(FillMode.Winding))
                        {
                            // The points are copied into an array before mapping to device
                            // coordinates so the stored object-space points are not overwritten.
                            Point[] curvePoints = new Point[points.Count];
                            points.CopyTo(curvePoints, 0);
                            for (int i = 0; i < curvePoints.Length; i++)
                                curvePoints[i] = ScreenObject.Workspace.PointToDevice(curvePoints[i]);

                            graphicsPath.AddCurve(curvePoints);
                            try
                            {
                                // Pen width is Thickness passed through the content area's scale
                                // factor; round joins and caps give the stroke smooth corners and
                                // ends.
                                using (Pen pen = new Pen(LineColor, (float)scaleFactor.ScaleScalar(Thickness)))
                                {
                                    pen.LineJoin = LineJoin.Round;
                                    pen.StartCap = LineCap.Round;
                                    pen.EndCap = LineCap.Round;
                                    g.DrawPath(pen, graphicsPath);
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.ToString());
                            }

                        }
                        if (IsSelected)
                        {
                            m_tracker.Draw(g);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any other failure in the curve branch is traced and also shown to the
                        // user in a message box.
                        Trace.WriteLine(ex.ToString());
                        MessageBox.Show(ex.ToString());
                    }
                }
            }
            finally
            {
                g.Restore(gs);
            }
        }

        /// <summary>
        /// Same drawing as Paint, but for an arbitrary target: the transform comes from
        /// GetTransform(scaleFactor), and positions come from scaleFactor plus drawingOffset
        /// instead of the workspace's device mapping. Its curve pen sets round joins but keeps the
        /// default caps, and its errors are only traced. For example, with a 1:1 scale and offset
        /// (10, 5), a point at (2, 3) is drawn at (12, 8).
        /// </summary>
        public override void DrawToGraphics(Graphics g, Rectangle graphicsSize, ScaleFactor scaleFactor,PointF drawingOffset)
        {
            GraphicsState gs = g.Save();
            try
            {
                g.Transform = GetTransform(scaleFactor);

                if (penImage != null)
                {
                    float[][] ptsArray = {
                                            new float[] {1, 0, 0, 0, 0},
                                            new float[] {0, 1, 0, 0, 0},
                                            new float[] {0, 0, 1, 0, 0},
                                            new float[] {0, 0, 0, this.lineColor.A / 255.0F, 0},
                                            new float[] {0, 0, 0, 0, 1}
                                         };

                    ColorMatrix clrMatrix = new ColorMatrix(ptsArray);
                    ImageAttributes imgAttributes = new ImageAttributes();
                    imgAttributes.SetColorMatrix(clrMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                    g.CompositingQuality = CompositingQuality.HighQuality;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    // The image rectangle is the object's Bounds scaled, shifted by the offset,
                    // and rounded to whole pixels for DrawImage.
                    RectangleF rect = scaleFactor.ScaleRectangle(Bounds);
                    rect.Offset(drawingOffset);
                    g.DrawImage(penImage, Rectangle.Round(rect), 0, 0, penImage.Width, penImage.Height, GraphicsUnit.Pixel, imgAttributes);

                    if (this.IsSelected)
                    {
                        m_tracker.Draw(g);
                    }
                }
                else
                {
                    if (points.Count == 0)
                        return;
                    try
                    {
                        if (AntiAlias)
                        {
                            g.SmoothingMode = SmoothingMode.AntiAlias;
                            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                        }
                        else if (AntiAlias == false)
                        {
                            g.SmoothingMode = SmoothingMode.None;
                            g.PixelOffsetMode = PixelOffsetMode.Default;
                        }
                        using (GraphicsPath graphicsPath = new GraphicsPath(FillMode.Winding))
                        {
                            Point[] curvePoints = new Point[points.Count];
                            points.CopyTo(curvePoints, 0);
                            for (int i = 0; i < curvePoints.Length; i++)
                            {
                                curvePoints[i] = scaleFactor.ScalePoint(curvePoints[i]);
                                // Point holds integers, so the float offset is rounded per axis;
                                // for example, an offset of (10.6, 3.2) moves each point by (11,
                                // 3).
                                curvePoints[i].Offset((int)Math.Round(drawingOffset.X), (int)Math.Round(drawingOffset.Y));
                            }

                            graphicsPath.AddCurve(curvePoints);
                            try
                            {
                                using (Pen pen = new Pen(LineColor, (float)scaleFactor.ScaleScalar(Thickness)))
                                {
                                    pen.LineJoin = LineJoin.Round;
                                    g.DrawPath(pen, graphicsPath);
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.ToString());
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.ToString());
                    }
                }
            }
            finally
            {
                g.Restore(gs);
            }
        }

        /// <summary>
        /// Recolours penImage in place: every pixel that is not fully transparent gets lineColor's
        /// A, R, G and B, so soft anti-aliased edges take the full line alpha. penImage must be
        /// non-null. The bits are locked as 32bpp ARGB, which is laid out in memory as B, G, R, A,
        /// so offset 3 is alpha and offset 0 is blue.
        /// </summary>
        public void ColorImage()
        {
            BitmapData data = penImage.LockBits(Rectangle.FromLTRB(0, 0,
                penImage.Width, penImage.Height), ImageLockMode.ReadWrite,
               System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            IntPtr p = data.Scan0;
            int byteCount = data.Width * data.Height * 4;
            byte[] byteBuffer = new byte[byteCount];
            System.Runtime.InteropServices.Marshal.Copy(p, byteBuffer, 0, byteCount);
            int currPos = 0;
            for (int j = 0; j < data.Height; j++)
                for (int i = 0; i < data.Width; i++)
                {
                    // Pixels with zero alpha are skipped so the background stays transparent. For
                    // example, with a red line colour at alpha 255, bytes (0, 0, 0, 200) become
                    // (0, 0, 255, 255).
                    if (byteBuffer[currPos + 3] != 0)
                    {
                        byteBuffer[currPos + 3] = lineColor.A;
                        byteBuffer[currPos + 2] = lineColor.R;
                        byteBuffer[currPos + 1] = lineColor.G;
                        byteBuffer[currPos] = lineColor.B;
                    }
                    currPos += 4;
                }
            System.Runtime.InteropServices.Marshal.Copy(byteBuffer, 0, p, byteCount);
            penImage.UnlockBits(data);

        }
        #region Activation
        public override void InitializeControlProperties()
        {
        }
        /// <summary>
        /// After the base setter stores the workspace, the stored delegates are attached to the
        /// environment's pen and fore colour events. Each assignment of a non-null workspace adds
        /// one subscription of each; DisposeObjectcontrol removes one of each.
        /// </summary>
        public override DocumentWorkspace DocumentWorkspace
        {
            get
            {
                return base.DocumentWorkspace;
            }
            set
            {
                base.DocumentWorkspace = value;
                if (documentWorkspace != null)
                {
                    documentWorkspace.Environment.PenInfoChanged += PenInfoChangedDelegate;
                    documentWorkspace.Environment.ForeColorChanged += LineColorChangedDelegate;
                }
            }
        }

        #endregion

        #region Update/Reset

        /// <summary>
        /// Each property is assigned to itself so its setter logic runs again. For PenImage, the
        /// same-reference check in the setter keeps this from disposing the bitmap, so only the
        /// tracker knobs are repositioned.
        /// </summary>
        public override void UpdateScreenObjectProperties()
        {
            base.UpdateScreenObjectProperties();

            this.PenImage = this.PenImage;
            this.AntiAlias = this.AntiAlias;
            this.LineColor = this.LineColor;
            this.Thickness = this.Thickness;
        }

        #endregion    

        /// <summary>
        /// Detaches from the environment events before base teardown; the null checks cover objects
        /// that never received a workspace or environment.
        /// </summary>
        public override void DisposeObjectcontrol()
        {
            if (documentWorkspace != null && documentWorkspace.Environment != null)
            {
                documentWorkspace.Environment.PenInfoChanged -= PenInfoChangedDelegate;
                documentWorkspace.Environment.ForeColorChanged -= LineColorChangedDelegate;
            }
            base.DisposeObjectcontrol();
        }

        protected override void UpdateObjectOnZooming()
        {
            //update the size, position and image of the screen object
            this.UpdateScreenObjectProperties();

        }

        #region PenInfo
        [Browsable(false)]
        public List<Point> Points
        {
            get
            {
                return points;
            }
            // The list reference is stored as given, not copied, so later changes by the caller
            // also change this stroke.
            set
            {
                points = value;
                if (m_tracker != null)
                {
                    m_tracker.RepositionKnobs();
                }
            }
        }

        [Browsable(false)]
        public Bitmap PenImage
        {
            get
            {
                return penImage;
            }
            // The previous bitmap is disposed only when a different one is assigned, so assigning
            // the current instance again keeps it alive. The caller hands ownership of the new
            // bitmap to this object.
            set
            {
                if (penImage != null && penImage != value)
                {
                    penImage.Dispose();
                    penImage = null;
                }
                penImage = value;
                if (m_tracker != null)
                {
                    m_tracker.RepositionKnobs();
                }
            }
        }
        /// <summary>
        /// Only appends the point; the bounds and tracker stay as they were until TranslateToOrigin
        /// or a property setter runs.
        /// </summary>
        public void AddPoint(Point point)
        {
            points.Add(point);
        }
        /// <summary>
        /// Moves the stroke so its pen-widened bounds start near (0,0) and makes those bounds the
        /// object's Bounds, so the stroke stays where it was drawn. For example, bounds with Left
        /// 10.3 and Top 20.7 give an offset of (-10, -21), since 10.3 + 0.5 truncates to 10 and
        /// 20.7 + 0.5 truncates to 21. Bounds receives the unrounded rectangle.
        /// </summary>
        public void TranslateToOrigin()
        {
            RectangleF boundsF = this.GetGraphicsPathBounds();
            Point transformPoint = new Point(-(int)(boundsF.Left + 0.5), -(int)(boundsF.Top + 0.5));
            for (int i = 0; i < points.Count; i++)
            {
                Point p = points[i];
                p.Offset(transformPoint);
                points[i] = p;
            }
            this.Bounds = boundsF;
        }

        /// <summary>
        /// Bounds of the curve through the stored points, widened by a pen with Thickness and round
        /// caps, so the bounds include the line width; the identity matrix leaves the points
        /// untransformed.
        /// </summary>
        private RectangleF GetGraphicsPathBounds()
        {
            RectangleF bounds = RectangleF.Empty;
            using (GraphicsPath graphicsPath = new GraphicsPath(FillMode.Winding))
            {
                Point[] curvePoints = new Point[points.Count];
                points.CopyTo(curvePoints, 0);

                graphicsPath.AddCurve(curvePoints);
                using (Pen pen = new Pen(LineColor, Thickness))
                {
                    pen.LineJoin = LineJoin.Round;
                    pen.StartCap = LineCap.Round;
                    pen.EndCap = LineCap.Round;
                    using (Matrix identityMatrix = new Matrix())
                    {
                        bounds = graphicsPath.GetBounds(identityMatrix, pen);
                    }
                }
            }
            return bounds;
        }

        #endregion


        /// <summary>
        /// Shifts the given path in place so its pen-widened bounds start at (0,0), then sets
        /// Bounds to a rectangle of that size placed at the old location plus the path's old
        /// top-left. For example, with path bounds at (5, 8) sized 40x30 and an old Bounds location
        /// of (100, 200), the path moves by (-5, -8) and Bounds becomes (105, 208, 40, 30).
        /// </summary>
        public void AdjustForPreExistingGraphicsPath(GraphicsPath path)
        {
            RectangleF originalBounds = this.Bounds;
            RectangleF bounds = this.GetGraphicsPathBounds(path);
            PointF translatePoint = new PointF(-bounds.Left, -bounds.Top);
            using (Matrix transformation = new Matrix())
            {
                transformation.Translate(translatePoint.X, translatePoint.Y);
                path.Transform(transformation);
            }
            bounds.Offset(originalBounds.Location);
            this.Bounds = bounds;
        }
        /// <summary>
        /// Same pen-widened measurement as the parameterless overload, applied to a caller-supplied
        /// path.
        /// </summary>
        private RectangleF GetGraphicsPathBounds(GraphicsPath path)
        {
            RectangleF bounds = RectangleF.Empty;
            
            using (Pen pen = new Pen(LineColor, Thickness))
            {
                pen.LineJoin = LineJoin.Round;
                pen.StartCap = LineCap.Round;
                pen.EndCap = LineCap.Round;
                using (Matrix identityMatrix = new Matrix())
                {
                    bounds = path.GetBounds(identityMatrix, pen);
                }
            }
            return bounds;
        }

        #region Thumbnail
        /// <summary>
        /// Draws the curve from the raw object-space points, without transform or anti-aliasing,
        /// onto graphics created from the editor's Thumbnail; drawing failures are traced and the
        /// result is always 0.
        /// </summary>
        public override int GetThumbnail(ThumbnailEditor thumbnailEditor)
        {
            using (Graphics g = thumbnailEditor.Thumbnail.CreateGraphics())
            {
                using (GraphicsPath graphicsPath = new GraphicsPath(FillMode.Winding))
                {
                    try
                    {
                        using (Pen pen = new Pen(LineColor, Thickness))
                        {
                            pen.LineJoin = LineJoin.Round;
                            pen.StartCap = LineCap.Round;
                            pen.EndCap = LineCap.Round;

                            g.SmoothingMode = SmoothingMode.None;
                            Point[] curvePoints = new Point[points.Count];
                            points.CopyTo(curvePoints, 0);

                            graphicsPath.AddCurve(curvePoints);

                            g.DrawPath(pen, graphicsPath);
                        }

                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.ToString());
                    }
                }
            }
            return 0;

        }

        /// <summary>
        /// Entry point of the overload chain: white background colour, the object's own thickness,
        /// transparent background and no preset path.
        /// </summary>
        public Image GetThumbnail()
        {
            return this.GetThumbnail(Color.White, this.Thickness);
        }

        public Bitmap GetThumbnail(Color backColor, int thumbThickness)
        {
            return GetThumbnail(backColor, thumbThickness, true);
        }

        public Bitmap GetThumbnail(Color backColor, int thumbThickness, bool transparentBackground)
        {
            return GetThumbnail(backColor, thumbThickness, transparentBackground, null);
        }

        /// <summary>
        /// Renders the stroke into a new bitmap sized to IntBounds, drawing either the preset path
        /// or a curve through the stored points in object coordinates. The background is filled
        /// with fully transparent colour, or with backColor when transparentBackground is false. If
        /// drawing fails, the bitmap is disposed and null is returned.
        /// </summary>
        public Bitmap GetThumbnail(Color backColor, int thumbThickness, bool transparentBackground, GraphicsPath presetGraphicsPath)
        {
            Rectangle bounds = IntBounds;
            Bitmap thumbnail = new Bitmap(bounds.Width, bounds.Height);
            try
            {
                using (Graphics g = Graphics.FromImage(thumbnail))
                {
                    if (transparentBackground)
                    {
                        SolidBrush back = new SolidBrush(Color.FromArgb(0));
                        g.FillRectangle(back, new Rectangle(new System.Drawing.Point(0, 0), bounds.Size));
                    }
                    else
                    {
                        g.FillRectangle(new SolidBrush(backColor), new Rectangle(new System.Drawing.Point(0, 0), bounds.Size));
                    }
                    if (AntiAlias)
                    {
                        g.SmoothingMode = SmoothingMode.AntiAlias;
                        g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                    }
                    else if (AntiAlias == false)
                    {
                        g.SmoothingMode = SmoothingMode.None;
                        g.PixelOffsetMode = PixelOffsetMode.Default;
                    }

                    if (presetGraphicsPath == null)
                    {
                        using (GraphicsPath graphicsPath = new GraphicsPath(FillMode.Winding))
                        {
                            Point[] curvePoints = new Point[points.Count];
                            points.CopyTo(curvePoints, 0);

                            graphicsPath.AddCurve(curvePoints);

                            // The pen uses the line colour at full alpha because Paint and
                            // DrawToGraphics apply the line alpha through the colour matrix;
                            // baking it in here as well would apply it twice.
                            using (Pen pen = new Pen(Color.FromArgb(255, LineColor), thumbThickness))
                            {
                                pen.LineJoin = LineJoin.Round;
                                pen.StartCap = LineCap.Round;
                                pen.EndCap = LineCap.Round;
                                g.DrawPath(pen, graphicsPath);
                            }
                        }
                    }
                    else
                    {
                        using (Pen pen = new Pen(Color.FromArgb(255, LineColor), thumbThickness))
                        {
                            pen.LineJoin = LineJoin.Round;
                            pen.StartCap = LineCap.Round;
                            pen.EndCap = LineCap.Round;


                            g.DrawPath(pen, presetGraphicsPath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                thumbnail.Dispose();
                thumbnail = null;
            }
            return thumbnail;

        }
        #endregion

        #region createThumbnail
        /// <summary>
        /// The image pen width works out to the current thickness.
        /// </summary>
        public void MakeImage()
        {
            int imageThickness = (int)(this.thickness + 0.5);
            this.MakeImage(imageThickness);
        }
        public void MakeImage(GraphicsPath presetGrahpicsPath)
        {
            int imageThickness = (int)(this.thickness + 0.5);
            this.MakeImage(imageThickness, true, presetGrahpicsPath);
        }

        public void MakeImage(int imageThickness)
        {
            this.MakeImage(imageThickness, true);
        }

        public void MakeImage(int imageThickness, bool transparentBackground)
        {
            this.MakeImage(imageThickness, transparentBackground, null);
        }

        /// <summary>
        /// Chooses a background colour for opaque images, then replaces PenImage with the rendered
        /// bitmap; the setter disposes the previous image. White is used unless the line colour
        /// lies within 24 of white on each of R, G and B, in which case PapayaWhip is used so a
        /// near-white stroke still stands out. For example, a line colour of (240, 240, 240)
        /// differs by 15 on each channel and gets PapayaWhip. The chosen colour only matters when
        /// transparentBackground is false.
        /// </summary>
        public void MakeImage(int imageThickness, bool transparentBackground, GraphicsPath presetGraphicsPath)
        {
            Color whiteAnd = Color.White;

            if (Math.Abs(whiteAnd.R - LineColor.R) < 25 && Math.Abs(whiteAnd.G - LineColor.G) < 25 && Math.Abs(whiteAnd.B - LineColor.B) < 25)
            {
                if (whiteAnd != Color.PapayaWhip)
                    whiteAnd = Color.PapayaWhip;
                else
                {
                    whiteAnd = Color.FromArgb(~whiteAnd.ToArgb());
                    whiteAnd = Color.FromArgb(whiteAnd.A, whiteAnd);
                }

            }
            this.PenImage = GetThumbnail(whiteAnd, imageThickness, transparentBackground, presetGraphicsPath);
        }

        #endregion

        #region Handlers

        /// <summary>
        /// While the object is selected, sets Thickness from the environment's pen width truncated
        /// to an integer, bracketed by the change notifications.
        /// </summary>
        private void PenInfoChanged(object sender, EventArgs e)
        {
            if (!IsSelected) return;
            DocumentEnvironment env = (DocumentEnvironment)sender;
            OnScreenObjectChanging();
            Thickness = (int)env.PenInfo.Width;
            OnScreenObjectChanged();
        }

        /// <summary>
        /// While the object is selected, adopts the environment's fore colour, raising change
        /// notifications only when it differs from LineColor.
        /// </summary>
        private void LineColorChanged(object sender, EventArgs e)
        {
            if (!IsSelected) return;
            DocumentEnvironment env = (DocumentEnvironment)sender;
            ColorBgra clr = env.ForeColor;
            if (clr.ToColor() != this.LineColor)
            {
                OnScreenObjectChanging();
                LineColor = env.ForeColor.ToColor();
                OnScreenObjectChanged();
            }
        }

        #endregion

        #region Properties
        [Browsable(false)]
        public Color LineColor
        {
            set
            {
                lineColor = value;
            }
            get
            {
                return lineColor;
            }
        }
        [Browsable(false)]
        public int Thickness
        {
            set
            {
                thickness = value;
            }
            get
            {
                return thickness;
            }
        }

        /// <summary>
        /// Stores the location and repositions the tracker knobs so the selection frame follows.
        /// </summary>
        [Browsable(false)]
        public Point Loaction
        {
            set
            {
                location = value;
                if (m_tracker != null)
                {
                    m_tracker.RepositionKnobs();
                }
            }
            get
            {
                return location;
            }
        }

        [Browsable(false)]
        public bool AntiAlias
        {
            set
            {
                antiAlias = value;
            }
            get
            {
                return antiAlias;
            }
        }

        #endregion

        #region Context Menu

        /// <summary>
        /// A separator is added only when the common items produced something, so the menu never
        /// starts with a separator.
        /// </summary>
        public override void AddAdditionalContextMenuItems(ContextMenuStrip contextMenu)
        {
            AddCommonMenuItems(contextMenu);
            if (contextMenu.Items.Count > 0)
                contextMenu.Items.Add(new ToolStripSeparator());
            contextMenu.Items.Add("&Properties", null, new EventHandler(PropertiesHandler));
        }

        #endregion

        #region Serialization
        /// <summary>
        /// Writes a ScreenObject element with Type "Pen". It expects PenImage to be set, through
        /// MakeImage or Deserialize, because the stroke is saved as an image and not as points.
        /// </summary>
        public override int Serialize(XmlWriter w)
        {
            w.WriteStartElement("ScreenObject");
            w.WriteAttributeString("Type", "Pen");

            WriteStyleModified(w);

            // Position and size are cloned before ScaleSave so scaling for the file does not alter
            // the live object.
            Position pos = (Position)position.Clone();
            ObjectSize size = (ObjectSize)objectSize.Clone();

            pos.ScaleSave();
            size.ScaleSave();

            pos.Serialize(w);
            size.Serialize(w);

            w.WriteElementString("Rotation", rotation.ToString());
            w.WriteElementString("LineWidth", Utility.ScaleSave(this.Thickness).ToString());

            // The colour is written as eight hex digits of ARGB; for example, opaque black gives
            // ff000000, which Deserialize's base-16 Convert.ToInt32 turns back into the same
            // negative Argb value.
            w.WriteElementString("Color", LineColor.ToArgb().ToString("x8"));

            shadow.Serialize(w);

            w.WriteElementString("AntiAlias", AntiAlias.ToString());

            // The image is resized using the ScaleSave-adjusted height and width before PNG
            // encoding, mirroring the ScaleLoad resize on load.
            Image penImage = Utility.ReSizeImage(Utility.ScaleSave(this.penImage.Height), Utility.ScaleSave(this.penImage.Width), this.penImage);

            w.WriteElementString("Image", Utility.ConvertImageToBase64String(penImage,
                System.Drawing.Imaging.ImageFormat.Png));

            w.WriteEndElement();

            return 0;
        }

        /// <summary>
        /// Position, Size, Color and Image are required, and a missing one returns false, possibly
        /// after earlier fields were already set; Rotation, LineWidth and Shadow are optional. No
        /// points are read, so after loading the stroke is painted from PenImage.
        /// </summary>
        public override bool Deserialize(XmlNode ScreenObjectNode)
        {
            ReadStyleModified(ScreenObjectNode);
            XmlElement posNode = ScreenObjectNode["Position"];
            if (posNode == null) return false;
            if (!position.Deserialize(posNode)) return false;
            // ScaleLoad reverses the ScaleSave applied when the position was written.
            position.ScaleLoad();
            
            XmlElement sizeNode = ScreenObjectNode["Size"];
            if (sizeNode == null) return false;
            if (!objectSize.Deserialize(sizeNode)) return false;
            objectSize.ScaleLoad();

            XmlElement rotNode = ScreenObjectNode["Rotation"];
            if (rotNode != null) float.TryParse(rotNode.InnerText, out rotation);

            XmlElement thickNode = ScreenObjectNode["LineWidth"];
            if (thickNode != null)
            {
                this.Thickness = Convert.ToInt32(thickNode.InnerText);
                // The width read from the file is converted through ScaleLoad to undo the
                // ScaleSave used in Serialize.
                thickness = Utility.ScaleLoad(this.thickness);

            }

            XmlElement clrNode = ScreenObjectNode["Color"];
            if (clrNode == null) return false;
            lineColor = Color.FromArgb(Convert.ToInt32(clrNode.InnerText, 16));

            XmlElement ShadowNode = ScreenObjectNode["Shadow"];
            if (ShadowNode != null && !shadow.Deserialize(ShadowNode)) return false;

            XmlElement aaNode = ScreenObjectNode["AntiAlias"];
            // An AntiAlias element that is missing or empty falls back to true, the same as the
            // field's initial value.
            if (aaNode != null && aaNode.InnerText.Length > 0)
                antiAlias = Convert.ToBoolean(aaNode.InnerText);
            else
                antiAlias = true;

            Image img;
            XmlElement imgNode = ScreenObjectNode["Image"];
            if (imgNode == null) return false;
            img = Utility.ConvertBase64ToImage(imgNode.InnerText);
            // The decoded image is resized with ScaleLoad-adjusted dimensions, and UpdateTransform
            // below runs only after the image and geometry are in place.
            img = Utility.ReSizeImage(Utility.ScaleLoad(img.Height), Utility.ScaleLoad(img.Width), img);

            this.PenImage = (Bitmap) img;
            UpdateTransform();

            return true;
        }

        #endregion

        #region Handler

        /// <summary>
        /// Nothing is recorded when the dialog is cancelled or the chosen colour equals the current
        /// one, so unchanged colours raise no notifications.
        /// </summary>
        public void LineColorHandler(object sender, EventArgs e)
        {
            using (ColorDialog colorDialog = new ColorDialog())
            {
                colorDialog.Color = LineColor;
                colorDialog.FullOpen = true;
                if (colorDialog.ShowDialog() == DialogResult.OK)
                {
                    if (colorDialog.Color == LineColor) return;
                    OnScreenObjectChanging();
                    LineColor = colorDialog.Color;
                    OnScreenObjectChanged();
                }
            }
        }

        /// <summary>
        /// The largest thickness offered is half the smaller side of Bounds; for example, bounds of
        /// 80x30 allow up to 15. The form is disposed in the finally block whether or not the
        /// dialog succeeds.
        /// </summary>
        public void ThicknessHandler(object sender, EventArgs e)
        {
            decimal maxValue = decimal.Divide((decimal)Math.Min((float)Bounds.Width, Bounds.Height), 2);
            SetThickness setThicknessForm = new SetThickness(this.Thickness, maxValue);
            try
            {
                setThicknessForm.ShowDialog();
                setThicknessForm.PointToClient(new Point(5, 5));
                if (setThicknessForm.DialogResult == DialogResult.OK)
                {
                    if (setThicknessForm.Thickness == Thickness) return;
                    OnScreenObjectChanging();
                    Thickness = setThicknessForm.Thickness;
                    OnScreenObjectChanged();
                }
            }
            finally { setThicknessForm.Dispose(); }
        }
        /// <summary>
        /// Expects the workspace's top-level control to be a MainForm, which shows this object's
        /// properties.
        /// </summary>
        public void PropertiesHandler(object sender, EventArgs e)
        {
            ((MainForm)ScreenObject.Workspace.TopLevelControl).ShowObjectProperties(this);
        }

        /// <summary>
        /// Acts only while selected, and only when the truncated pen width differs from Thickness;
        /// for example, a width of 3.7 becomes 3, and if Thickness is already 3 no notifications
        /// are raised.
        /// </summary>
        private void PenInfoChangedHandler(object sender, EventArgs e)
        {
            if (!IsSelected) return;
            DocumentEnvironment env = (DocumentEnvironment)sender;
            PenInfo pi = env.PenInfo;
            if ((int)pi.Width != Thickness)
            {
                OnScreenObjectChanging();
                Thickness = (int)env.PenInfo.Width;
                OnScreenObjectChanged();
            }
        }

        /// <summary>
        /// Acts only while selected; the ColorBgra fore colour is converted to a Color and applied
        /// only when it differs from LineColor.
        /// </summary>
        private void LineColorChangedHandler(object sender, EventArgs e)
        {
            if (!IsSelected) return;
            DocumentEnvironment env = (DocumentEnvironment)sender;
            ColorBgra clr = env.ForeColor;
            if (clr.ToColor() != this.LineColor)
            {
                OnScreenObjectChanging();
                LineColor = env.ForeColor.ToColor();
                OnScreenObjectChanged();
            }
        }

        private void AntiAliasingChangedHandler(object sender, EventArgs e)
        {
        }

        #endregion

    }
}

/*
 * Represents a straight line between two logical-coordinate endpoints as an editable screen
 * object, and draws it on the workspace, into other graphics targets and as thumbnails. Every
 * endpoint change goes through the StartPoint, EndPoint, SetEndPoints or SetDeviceEndPoints paths,
 * which recompute Bounds from the two points and reposition the tracker knobs. Style values live
 * in private fields that are mirrored into "dummy" fields, and the dummy properties are the ones
 * the property grid shows. Grid edits come back through propertyGrid1_PropertyValueChanged, which
 * copies them into the real properties between OnScreenObjectChanging and OnScreenObjectChanged
 * calls. The object also subscribes to the document environment's pen and foreground-colour events
 * while it belongs to a workspace, and it reads and writes itself as a "Line" XML element.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;

namespace Interact.Design.ScreenObjects
{
	[Serializable]
	public class ScreenObjectLine : ScreenObject
	{
		/// <summary>
		/// Delegates are kept in fields so the same instances that were subscribed in the
		/// DocumentWorkspace setter can be unsubscribed in DisposeObjectcontrol.
		/// </summary>
		private EventHandler PenInfoChangedDelegate;
		private EventHandler LineColorChangedDelegate;
		private EventHandler AntiAliasingChangedDelegate;


		/// <summary>
		/// create all the EventHandler delegates
		/// </summary>
		protected virtual void SetHandlers()
		{
			// Must run before DocumentWorkspace is set, otherwise null delegates would be
			// subscribed; the constructor calls it for that reason.
			PenInfoChangedDelegate = new EventHandler(this.PenInfoChangedHandler);
			LineColorChangedDelegate = new EventHandler(this.LineColorChangedHandler);
			AntiAliasingChangedDelegate = new EventHandler(this.AntiAliasingChangedHandler);
		}
		
		
		/// <summary>
		/// Builds a fresh line and lets SetPropertiesToClone copy the endpoints, the base state and
		/// the line style onto it.
		/// </summary>
		public override Object Clone()
		{
		    ScreenObjectLine obj = new ScreenObjectLine();
			SetPropertiesToClone(obj);
			return obj;
		}
		
		protected override void SetPropertiesToClone(ScreenObject screenObject)
		{
			// Endpoints are copied before the base properties, and the style is copied after them,
			// all while the clone is flagged as Initializing; the flag is cleared only at the end.
			screenObject.Initializing = true ;
			
			ScreenObjectLine clone = ((ScreenObjectLine)(screenObject));
			
			clone.StartPoint = this.StartPoint;
			clone.EndPoint = this.EndPoint;

							
			base.SetPropertiesToClone(screenObject);
			screenObject.Initializing = true;
			
			clone.AntiAlias = this.AntiAlias;
			clone.DashStyle = this.DashStyle;
			clone.EndLineCap = this.EndLineCap;
			clone.LineColor = this.LineColor;
			clone.StartLineCap = this.StartLineCap;
			clone.Thickness = this.Thickness;
			
			screenObject.Initializing = false;
		}
		
					
		
		public override void CreateScreenObjectcontrol()
		{
		
		}
		

		/// <summary>
		/// Each style value has a matching dummy field; the real setters write both, while the
		/// dummy setters write only the dummy, so a grid edit reaches the drawing only through
		/// propertyGrid1_PropertyValueChanged.
		/// </summary>
		private Color lineColor = Color.Black;
		private Color dummyLineColor = Color.Empty;
		
		private LineCap startlineCap;
		private LineCap dummyStartLineCap;
		
		private LineCap endlineCap;
		private LineCap dummyEndLineCap = LineCap.NoAnchor;
		
		private DashStyle dashStyle;
		private DashStyle dummyDashStyle;
				
		private int thickness = 2;
		private int dummyThickness = 2;
		
		/// <summary>
		/// Endpoints are logical coordinates; the dummy copies hold them as PointF for display in
		/// the grid.
		/// </summary>
		private Position startPoint = new Position();
		private PointF dummyStartPoint = Point.Empty;
		
		private Position endPoint = new Position();
		private PointF dummyEndPoint = Point.Empty;
		
		protected bool antiAlias = true;

		public ScreenObjectLine() 
		{ 
			SetHandlers();
		}

		public override void Paint(PaintEventArgs e)
		{
		    // Uses the workspace's current zoom, so both the pen width and the endpoints are
		    // converted to device space before drawing.
		    ScaleFactor scaleFactor = ScreenObject.Workspace.ContentAreaScaleFactor;
			
			Graphics g = e.Graphics;
			
			Pen linePen = new Pen(LineColor, scaleFactor.ScaleScalar(Thickness));
			linePen.DashStyle = DashStyle;


			// The four anchor caps are replaced by custom caps built below, and any other cap
			// value is passed to the pen unchanged.
			CustomLineCap startCap = GetCustomLineCapForCap(startlineCap);

			if (startCap != null)
			{
				linePen.StartCap = LineCap.Custom;
				linePen.CustomStartCap = startCap;
			}
			else
				linePen.StartCap = StartLineCap;


			CustomLineCap endCap = GetCustomLineCapForCap(endlineCap);

			if (endCap != null)
			{
				linePen.EndCap = LineCap.Custom;
				linePen.CustomEndCap = endCap;
			}
			else
				linePen.EndCap = EndLineCap;

			g.SmoothingMode = SmoothingMode.HighQuality;
			g.PixelOffsetMode = PixelOffsetMode.Half;
			

			// Endpoints are mapped from logical to device coordinates, so a zoomed view draws the
			// line at its scaled position.
			PointF startPoint = ScreenObject.Workspace.PointToDevice(StartPoint.ToPoint());
			PointF endPoint = ScreenObject.Workspace.PointToDevice(EndPoint.ToPoint());
			
			g.DrawLine( linePen, startPoint, endPoint);
						
			// The tracker, which draws the selection knobs, is painted over the line only while
			// the line is selected.
			if(IsSelected)
				m_tracker.Draw(g);

		}

		/// <summary>
		/// Renders with a caller-supplied scale and offset rather than the workspace's, saving the
		/// graphics state and restoring it so the smoothing and offset modes set here do not leak
		/// to the caller.
		/// </summary>
		public override void DrawToGraphics(Graphics g, Rectangle graphicsSize, ScaleFactor scaleFactor, PointF drawingOffset)
		{
			GraphicsState oldState = g.Save();

			Pen linePen = new Pen(LineColor, scaleFactor.ScaleScalar(Thickness));
			linePen.DashStyle = DashStyle;

			CustomLineCap startCap = GetCustomLineCapForCap(startlineCap);

			if (startCap != null)
			{
				linePen.StartCap = LineCap.Custom;
				linePen.CustomStartCap = startCap;
			}
			else
				linePen.StartCap = StartLineCap;


			CustomLineCap endCap = GetCustomLineCapForCap(endlineCap);
			
			if (endCap != null)
			{
				linePen.EndCap = LineCap.Custom;
				linePen.CustomEndCap = endCap;
			}
			else
				linePen.EndCap = EndLineCap;

			g.SmoothingMode = SmoothingMode.HighQuality;
			g.PixelOffsetMode = PixelOffsetMode.Half;
			
			PointF startPoint = scaleFactor.ScalePoint( StartPoint.ToPoint() );
			PointF endPoint = scaleFactor.ScalePoint( EndPoint.ToPoint() );
			
			// The offset is added after scaling, so it is in target pixels; for example, a scaled
			// point of (20, 30) with offset (5, 5) is drawn at (25, 35).
			startPoint = PointF.Add(startPoint, new SizeF(drawingOffset) );
			endPoint = PointF.Add(endPoint, new SizeF(drawingOffset) );
			
			g.DrawLine(linePen, startPoint, endPoint);


			g.Restore(oldState);
		}

        /// <summary>
        /// Returns null for every cap other than the four anchors, and callers treat null as "use
        /// the built-in cap".
        /// </summary>
        public CustomLineCap GetCustomLineCapForCap(LineCap baseCap)
		{
			CustomLineCap customCap = null;
			switch ( baseCap )
			{
				case LineCap.ArrowAnchor:
					customCap = GetCustomArrowAnchor();
					break;
				case LineCap.RoundAnchor:
					customCap = GetCustomRoundAnchor();
					break;
				case LineCap.DiamondAnchor:
					customCap = GetCustomDiamondAnchor();
					break;
				case LineCap.SquareAnchor:
					customCap = GetCustomSquareAnchor();
					break;
			}
			return customCap;
		}
		
		
		private CustomLineCap GetCustomArrowAnchor()
		{															
			// Cap sizes are in units of the pen width in GDI+, so the arrow head grows with
			// Thickness.
			return new AdjustableArrowCap(2.0f, 1f )
			{
				WidthScale = 3f,
				BaseCap = LineCap.Square,
				Height = 1f
			};
		}
		
		public CustomLineCap GetCustomRoundAnchor()
		{
			GraphicsPath anchorPath = new GraphicsPath();
			// A circle three pen-widths across centred on the line end, so the end point sits at
			// its middle.
			anchorPath.AddEllipse(-1.5f,-1.5f,3f,3f);
			CustomLineCap roundAnchor = new CustomLineCap(anchorPath, null);
			anchorPath.Dispose();
			return roundAnchor;
		}
		
		
		public CustomLineCap GetCustomSquareAnchor()
		{
			GraphicsPath anchorPath = new GraphicsPath();
			anchorPath.AddRectangle(new RectangleF(-1.5f,-1.5f,3f,3f));
			CustomLineCap roundAnchor = new CustomLineCap(anchorPath, null, LineCap.Square);
			anchorPath.Dispose();			
			return roundAnchor;
		}
		
								
		
		public CustomLineCap GetCustomDiamondAnchor()
		{
			GraphicsPath anchorPath = new GraphicsPath();
			// The same three-unit square as the square anchor, rotated by -135 degrees so that it
			// stands on a corner as a diamond.
			anchorPath.AddRectangle(new RectangleF(-1.5f,-1.5f,3f,3f));
			Matrix m = new Matrix();
			m.Rotate(-135);
			anchorPath.Transform(m);
			CustomLineCap roundAnchor = new CustomLineCap(anchorPath, null, LineCap.Square);
			anchorPath.Dispose();			
			return roundAnchor;
		}
		
						
		
		
		

		//Returns true if point inside the object
		public override bool IsContains(Point point)
		{
			// Hit-tests against the line's outline using a pen at least 20 units wide so thin
			// lines stay easy to click; a thickness of 2 tests with width 20, and a thickness of
			// 30 tests with 30. The point is compared in logical coordinates.
			using( GraphicsPath path = new GraphicsPath() )
			using(Pen pen = new Pen(LineColor, thickness > 20 ? thickness: 20))
			{
				
				path.AddLine(startPoint.ToPoint(), EndPoint.ToPoint());
				return path.IsOutlineVisible(point, pen);
			}
		}
		
		public override void InitializeControlProperties()
		{
		}
		
		public override DocumentWorkspace DocumentWorkspace
		{
			get{return base.DocumentWorkspace;}
			// After the base stores the workspace, the line subscribes to the environment's pen
			// and foreground-colour changes; the handlers act only while the line is selected.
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
		
		public override void UpdateScreenObjectProperties()
		{
			// Each property is assigned to itself so that its setter runs again, which re-syncs
			// the dummy values, recomputes Bounds and repositions the tracker knobs.
			StartPoint = StartPoint;
			LineColor = LineColor;
			EndPoint = EndPoint;
			
			Thickness = Thickness;
			DashStyle = DashStyle;
			StartLineCap = StartLineCap;
			EndLineCap = EndLineCap;
			LineColor = LineColor;
		}
		
		public override void DisposeObjectcontrol()
		{
			// Unsubscribes the same delegate instances that the DocumentWorkspace setter added.
			if (documentWorkspace != null && documentWorkspace.Environment != null)
			{
				documentWorkspace.Environment.PenInfoChanged -= PenInfoChangedDelegate;			
				documentWorkspace.Environment.ForeColorChanged -= LineColorChangedDelegate;
			}
			base.DisposeObjectcontrol();
		}
		
		
		/// <summary>
		/// Zooming changes device positions, so the setters are re-run to move the tracker knobs.
		/// </summary>
		protected override void UpdateObjectOnZooming()
		{
			UpdateScreenObjectProperties();
		}
				
		/// <summary>
		/// Draws into the thumbnail control with coordinates relative to Position, so the line's
		/// bounding box starts at the thumbnail origin. It returns 0 whether or not drawing throws;
		/// exceptions are only traced.
		/// </summary>
		public override int GetThumbnail(ThumbnailEditor thumbnailEditor)
		{
			GraphicsPath gpContour = new GraphicsPath(FillMode.Winding);
			Graphics toNew = thumbnailEditor.Thumbnail.CreateGraphics();

			try
			{
				Pen linePen = new Pen(LineColor, Thickness);
				linePen.DashStyle = DashStyle;
				linePen.StartCap = StartLineCap;
				linePen.EndCap = EndLineCap;
				
				toNew.SmoothingMode = SmoothingMode.HighQuality;
				toNew.PixelOffsetMode = PixelOffsetMode.Half;
				toNew.DrawLine(linePen, (this.StartPoint.X - this.Position.X), (this.StartPoint.Y - this.Position.Y),
				                   (this.EndPoint.X - this.Position.X), (this.EndPoint.Y - this.Position.Y));
				return 0;
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.ToString());
			}
			return 0;
			
		}
		
		public Image GetThumbnail()
		{							
			return GetThumbnail(Color.White, Thickness, true);
		}
		
		public Image GetThumbnail(Color backColor, int thumbThickness)
		{							
			return GetThumbnail(backColor, thumbThickness, true);
		}
		
		/// <summary>
		/// The bitmap is as wide as the line's bounds and three times the line's own thickness
		/// high, regardless of thumbThickness. The line is drawn horizontally across its middle.
		/// </summary>
		public Image GetThumbnail( Color backColor, int thumbThickness, bool transparentBackground)
		{
			int thumbHeight = thickness * 3;
			Rectangle rect = this.IntBounds;
			
			Bitmap img = new Bitmap(rect.Width, thumbHeight);

			GraphicsPath gpContour = new GraphicsPath(FillMode.Winding);
			Graphics toNew = Graphics.FromImage(img);
						
			// When the line colour is within 25 of the background in all of R, G and B, the
			// background is switched to PapayaWhip, or to the bitwise complement of its ARGB value
			// if it already is PapayaWhip. This keeps the line visible and stops MakeTransparent
			// from also erasing the line pixels.
			if ( Math.Abs(backColor.R - LineColor.R) < 25)
			{
				if ( Math.Abs(backColor.G - LineColor.G) < 25)
				{
					if ( Math.Abs(backColor.B - LineColor.B) < 25)
					{
						if ( backColor != Color.PapayaWhip )
							backColor = Color.PapayaWhip;
						else
						{
							backColor = Color.FromArgb(~backColor.ToArgb());
							backColor = Color.FromArgb(backColor.A, backColor);
						}
					}
				}
			}
			
			try
			{
				toNew.FillRectangle(new SolidBrush(backColor), new Rectangle(new Point(0,0), new Size(rect.Width, thumbHeight)));
				
				Pen linePen = new Pen(LineColor, thumbThickness);
				linePen.DashStyle = DashStyle;
				linePen.StartCap = StartLineCap;
				linePen.EndCap = EndLineCap;
				
				toNew.SmoothingMode = SmoothingMode.HighQuality;
				toNew.PixelOffsetMode = PixelOffsetMode.Half;
				// Insets each end by the pen width plus 5 so the caps fit; with a width of 100,
				// thumbThickness 2 and thickness 4, the line runs from x=7 to x=93 at y=6 on a
				// 12-pixel-high image.
				toNew.DrawLine(linePen, thumbThickness + 5, thumbHeight / 2, rect.Width - thumbThickness - 5, thumbHeight / 2);
				gpContour.Dispose();
				toNew.Dispose();

				if (transparentBackground == true) 
				{
					// Only pixels of exactly the final background colour become transparent.
					img.MakeTransparent(backColor);
				}

				return img;
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.ToString());
			}
			
			// Reached only when drawing throws; callers must handle a null image.
			return null;
		}
		
        private void PenInfoChanged(object sender, EventArgs e)
		{
			if(this.IsSelected==false) return;

			DocumentEnvironment env = (DocumentEnvironment) sender;
			OnScreenObjectChanging();
			
			Thickness = (int)env.PenInfo.Width;
			
			OnScreenObjectChanged();
		}

		private void LineColorChanged(object sender, System.EventArgs e)
		{
			if (this.IsSelected==false) return;

			DocumentEnvironment env = (DocumentEnvironment) sender;
			ColorBgra newColor = env.ForeColor;
			if (newColor.ToColor() != this.LineColor)
			{
				OnScreenObjectChanging();
				LineColor = env.ForeColor.ToColor();
				OnScreenObjectChanged();
			}
		}
		

		/// <summary>
		/// Hidden from the grid; the grid shows DummyLineColor under the display name "Line Color"
		/// instead.
		/// </summary>
		[Browsable(false)]
		public Color LineColor
		{
			get { return lineColor; }
			set
			{
				lineColor = value;
				dummyLineColor = value;
			}
		}

		/// <summary>
		/// The DisplayName strings of the dummy properties are the labels that
		/// propertyGrid1_PropertyValueChanged matches on, so renaming one here breaks that
		/// handler's update.
		/// </summary>
		[Category("Style"), DisplayName("Line Color")]
		public Color DummyLineColor
		{
			get { return dummyLineColor;}
			set{dummyLineColor = value;}
		}
		
		
		
		[Browsable(false)]
		public LineCap StartLineCap
		{
			get{return startlineCap;}
			set{startlineCap = value; dummyStartLineCap = value;}
		}

		[Category("Style"), DisplayName("Start Line Cap")]
		public LineCap DummyStartLineCap
		{
			get { return dummyStartLineCap;}
			set{dummyStartLineCap = value;}
		}
		
		
		[Browsable(false)]
		public LineCap EndLineCap
		{
			get { return endlineCap;}
			set{endlineCap = value; dummyEndLineCap = value;}
		}

		[Category("Style"), DisplayName("End Line Cap")]
		public LineCap DummyEndLineCap
		{
			get{return dummyEndLineCap;}
			set {dummyEndLineCap = value;}
		}
		
		
		[Browsable(false)]
		public DashStyle DashStyle
		{
			get {return dashStyle;}
			set{dashStyle = value; dummyDashStyle = value;}
		}

		[Category("Style"), DisplayName("Dash Style")]
		public DashStyle DummyDashStyle
		{
			get {return dummyDashStyle;}
			set {dummyDashStyle = value;}
		}

		/// <summary>
		/// Setting the thickness recomputes Bounds and moves the tracker knobs, as the endpoint
		/// setters do.
		/// </summary>
		[Browsable(false)]
		public int Thickness
		{
			get {return thickness;}
			set 
			{
				thickness = value;
				dummyThickness = value;
				SetBounds();
				
				if (m_tracker != null)
					m_tracker.RepositionKnobs();
			}
		}

		[DisplayName("Thickness"), Category("Style")]
		public int DummyThickness 
		{
			get { return dummyThickness;}
			set {dummyThickness = value;}
		}

		[Browsable(false)]
		public Position StartPoint
		{
			get {return startPoint;}
			// If no end point exists yet, the end point becomes the very same Position instance as
			// the start point, giving a zero-length line.
			set 
			{
				startPoint = value;
				dummyStartPoint = value.ToPoint();
				if (endPoint == null)
				{
					endPoint = startPoint;
					dummyEndPoint = dummyStartPoint;
				}
				SetBounds();
				
				if (m_tracker != null)
					m_tracker.RepositionKnobs();
			}
		}
		
		[DisplayName("Start Point"), Category("End Points")]
		public PointF DummyStartPoint 
		{
			get	{return dummyStartPoint;}
			set {dummyStartPoint = value;}
		}

		[Browsable(false)]
		public System.Drawing.Point StartDevicePoint
		{
			// The device position is rounded to whole pixels with Point.Round.
			get{ return Point.Round(ScreenObject.Workspace.PointToDevice(startPoint.ToPoint()));}
		}

		[Browsable(false)]
		public System.Drawing.Point EndDevicePoint
		{
			get{	return Point.Round(ScreenObject.Workspace.PointToDevice(endPoint.ToPoint()));}
		}

		public override Position Position
		{
			get
			{
				return base.Position;
			}
			
			// Moving a line means translating both endpoints by the distance from the current
			// top-left corner to the new position. For example, start (10,20) and end (40,5) give
			// top-left (10,5); setting Position to (100,100) gives delta (90,95), start (100,115)
			// and end (130,100).
			set
			{
								
				RectangleF destinationBounds = Bounds;
				destinationBounds.Location = value.ToPoint();
				// A horizontal or vertical line has zero width or height, and an empty rectangle
				// never intersects, so each dimension is forced to at least 1 before the surface
				// check.
				if (destinationBounds.Width == 0)
					destinationBounds.Width = 1;
				if (destinationBounds.Height == 0)
					destinationBounds.Height = 1;
				// Without a workspace the move is accepted unchecked; with one, a box that does
				// not touch the surface is rejected with a message and nothing moves.
				if ((ScreenObject.Workspace == null) ||  destinationBounds.IntersectsWith(ScreenObject.Workspace.DocumentView.surfaceBox.Surface.Bounds))
				{
					if(startPoint != null)
					{
						Position delta = new Position(value.X, value.Y);
						
						PointF toSubtract = LineTopLeft;
						delta.X -= toSubtract.X;
						delta.Y -= toSubtract.Y;
						
						
						Position startPoint = new Position( this.startPoint.X + delta.X, this.startPoint.Y + delta.Y);
						Position endPoint = new Position( this.endPoint.X + delta.X, this.endPoint.Y + delta.Y);
						
						SetEndPoints(startPoint, endPoint);
					}
					base.Position = value;
        		}
        		else
        		MessageBox.Show("Invalid value for this property. Must be within width: " + ScreenObject.Workspace.DocumentView.surfaceBox.Surface.Bounds.Width + " and height: " + ScreenObject.Workspace.DocumentView.surfaceBox.Surface.Bounds.Height);

			}
		}
		
		[Browsable(false)]
		public Position EndPoint
		{
			get {return endPoint;}
			// Mirrors the StartPoint setter: a missing start point is set to the same instance as
			// the new end point.
			set 
			{
				endPoint = value;
				dummyEndPoint = value.ToPoint();
				if (startPoint == null)
				{
					startPoint = endPoint;
					dummyStartPoint = dummyEndPoint;
				}
				SetBounds();
				
				if (m_tracker != null)
					m_tracker.RepositionKnobs();
			}
		}

		[DisplayName("End Point"), Category("End Points")]
		public PointF DummyEndPoint
		{
			get	{return dummyEndPoint;}
			set {dummyEndPoint = value;}
		}
		
						
						
						
				
	
		/// <summary>
		/// Corners of the axis-aligned box around the two endpoints, whichever order the endpoints
		/// are in. For example, start (40,10) and end (10,30) give top-left (10,10) and
		/// bottom-right (40,30).
		/// </summary>
		[Browsable(false)]
		public PointF LineTopLeft
		{
			get
			{
				float xMin = Math.Min(StartPoint.X, EndPoint.X);
				float yMin = Math.Min(StartPoint.Y, EndPoint.Y);
				float xMax = Math.Max(StartPoint.X, EndPoint.X);
				float yMax = Math.Max(StartPoint.Y, EndPoint.Y);

				return new PointF(xMin, yMin);
			}		
		}
		

		[Browsable(false)]
		public PointF LineTopRight
		{
			get
			{
				float xMin = Math.Min(StartPoint.X, EndPoint.X);
				float yMin = Math.Min(StartPoint.Y, EndPoint.Y);
				float xMax = Math.Max(StartPoint.X, EndPoint.X);
				float yMax = Math.Max(StartPoint.Y, EndPoint.Y);

				return new PointF(xMax, yMin);
			}		
		}
		
		
		[Browsable(false)]
		public PointF LineBottomLeft
		{
			get
			{
				float xMin = Math.Min(StartPoint.X, EndPoint.X);
				float yMin = Math.Min(StartPoint.Y, EndPoint.Y);
				float xMax = Math.Max(StartPoint.X, EndPoint.X);
				float yMax = Math.Max(StartPoint.Y, EndPoint.Y);

				return new PointF(xMin, yMax);
			}		
		}

		[Browsable(false)]
		public PointF LineBottomRight
		{
			get
			{
				float xMin = Math.Min(StartPoint.X, EndPoint.X);
				float yMin = Math.Min(StartPoint.Y, EndPoint.Y);
				float xMax = Math.Max(StartPoint.X, EndPoint.X);
				float yMax = Math.Max(StartPoint.Y, EndPoint.Y);
				
				return new PointF(xMax, yMax);
			
			}		
		}

		
		
		/// <summary>
		/// With the example above, Bounds becomes (10, 10, 30, 20); a horizontal line gets a height
		/// of 0.
		/// </summary>
		private void SetBounds()
		{
			Bounds = new RectangleF(LineTopLeft.X, LineTopLeft.Y, LineBottomRight.X - LineTopLeft.X, LineBottomRight.Y - LineTopLeft.Y);
		}
		
		[Browsable(false)]
		public bool AntiAlias
		{
			get{return antiAlias;}
			set{antiAlias = value;}
		}

		/// <summary>
		/// Shown read-only because the size follows from the endpoints.
		/// </summary>
		[DisplayName("Size"), ReadOnly(true), Category("Size and Location")]
		public override SizeF DummySize
		{
			get {return base.DummySize;}
		}
		
		/// <summary>
		/// Sets both endpoints before computing the bounds once, so the box never mixes an old
		/// endpoint with a new one.
		/// </summary>
		public void SetEndPoints(Position StartPoint, Position EndPoint)
		{
			startPoint = StartPoint;
			endPoint = EndPoint;
			dummyStartPoint = StartPoint.ToPoint();
			dummyEndPoint = EndPoint.ToPoint();
			
			SetBounds();
			
			if (m_tracker != null)
					m_tracker.RepositionKnobs();
		}
		

		/// <summary>
		/// Converts device points from the workspace back to logical coordinates before storing
		/// them, the reverse of StartDevicePoint and EndDevicePoint.
		/// </summary>
		public void SetDeviceEndPoints(Point StartDevicePoint, Point EndDevicePoint)
		{
			startPoint = new Position(ScreenObject.Workspace.PointToLogical(StartDevicePoint));
			endPoint = new Position(ScreenObject.Workspace.PointToLogical(EndDevicePoint));
			dummyStartPoint = StartPoint.ToPoint();
			dummyEndPoint = EndPoint.ToPoint();
			
			SetBounds();
			
			if (m_tracker != null)
					m_tracker.RepositionKnobs();
		}
		

        [Browsable(false)]
        public override Rectangle SelectionDeviceBounds
		{
		    get
			{
				// The invalidation area is padded by four times the scaled thickness on each side
				// to cover wide pens and caps. When a tracker exists, its dirty rectangle is
				// included too, and values are rounded by adding 0.5 and truncating.
				ScaleFactor scaleFactor = ScreenObject.Workspace.ContentAreaScaleFactor;
		    	float selectionThickness = scaleFactor.ScaleScalar(thickness);
				if (m_tracker != null)
				{
					RectangleF dirtyRectangle = m_tracker.DirtyRectangle;
					dirtyRectangle = RectangleF.Union(dirtyRectangle, this.DeviceBounds);
					dirtyRectangle.Inflate(selectionThickness * 4, selectionThickness * 4);
					return new Rectangle((int)(dirtyRectangle.Left + 0.5), (int)(dirtyRectangle.Top + 0.5), (int)(dirtyRectangle.Width + 0.5), (int)(dirtyRectangle.Height + 0.5));
				}
				else
				{
					Rectangle deviceBounds = DeviceBounds;
					deviceBounds.Inflate((int)(selectionThickness * 4 + 0.5), (int)(selectionThickness * 4 + 0.5));
					return deviceBounds;
				}
			}
		}



			
	    public override void AddAdditionalContextMenuItems(ContextMenuStrip contextMenu)
		{
			// A separator is added only when the common items put something in the menu, and the
			// rotation item, if present, is disabled for lines.
			AddCommonMenuItems(contextMenu);

			if (contextMenu.Items.Count > 0)
			{
				contextMenu.Items.Add(new ToolStripSeparator());
				ToolStripItem[]array = contextMenu.Items.Find("RotationMenuItem", false);
				if (array.Length > 0)
					array[0].Enabled = false;
			}
			
			contextMenu.Items.Add("&Properties", null, new System.EventHandler(PropertiesHandler));
		}
				
		
		/// <summary>
		/// Writes a "ScreenObject" element of Type "Line" that Deserialize reads back. Caps and
		/// dash style are written as enum names, width and coordinates through Utility.ScaleSave,
		/// and the colour as eight hex digits of ARGB. It always returns 0.
		/// </summary>
		public override int Serialize(XmlWriter w)
		{
			w.WriteStartElement("ScreenObject");
			w.WriteAttributeString("Type", "Line");
			this.WriteStyleModified(w);

			w.WriteElementString("DashStyle", Convert.ToString(DashStyle));
			w.WriteElementString("StartCap", Convert.ToString(StartLineCap));
			w.WriteElementString("EndCap", Convert.ToString(EndLineCap));

			w.WriteElementString("LineWidth", ((float)Utility.ScaleSave(Thickness)).ToString());
			w.WriteElementString("Color", LineColor.ToArgb().ToString("x8"));

			w.WriteStartElement("Vector");
			
			// Endpoints are rounded to whole numbers before scaling, so fractional positions are
			// not kept.
			Point pt1Int = Point.Round(StartPoint.ToPoint());
			Point pt2Int = Point.Round(EndPoint.ToPoint());

			w.WriteAttributeString("X1", Utility.ScaleSave(pt1Int.X).ToString());
			w.WriteAttributeString("Y1", Utility.ScaleSave(pt1Int.Y).ToString());
			w.WriteAttributeString("X2", Utility.ScaleSave(pt2Int.X).ToString());
			w.WriteAttributeString("Y2", Utility.ScaleSave(pt2Int.Y).ToString());

			w.WriteEndElement();
			
			this.shadow.Serialize(w);
			
			w.WriteEndElement();

			return 0;
		}
		
		
		/// <summary>
		/// Reads the element written by Serialize. DashStyle is optional, but a missing StartCap,
		/// EndCap, LineWidth, Color or Vector element makes it return false partway, with the
		/// earlier values already applied. A missing coordinate attribute counts as 0.
		/// </summary>
		public override bool Deserialize(XmlNode ScreenObjectNode)
		{
			
			ReadStyleModified(ScreenObjectNode);
			XmlElement DashStyleNode = ScreenObjectNode["DashStyle"];
			
			if (DashStyleNode != null)
			 DashStyle = (DashStyle) Enum.Parse(typeof(DashStyle), DashStyleNode.InnerText);
			
			XmlElement StartCapNode = ScreenObjectNode["StartCap"];

			if (StartCapNode == null) return false;
			StartLineCap = (LineCap)Enum.Parse(typeof(LineCap), StartCapNode.InnerText);

			XmlElement EndCapNode = ScreenObjectNode["EndCap"];

			if (EndCapNode == null) return false;
			EndLineCap = (LineCap) Enum.Parse(typeof(LineCap), EndCapNode.InnerText);

			
			XmlElement LineWidthNode = ScreenObjectNode["LineWidth"];

			if (LineWidthNode == null) return false; 
			// The saved width is rounded to the nearest integer and then converted with
			// Utility.ScaleLoad through the Thickness setter, so the dummy value and the bounds
			// follow.
			thickness = (int) (float.Parse(LineWidthNode.InnerText) + 0.5);
			Thickness = Utility.ScaleLoad(thickness);
			
			XmlElement LineColorNode = ScreenObjectNode["Color"];

			if (LineColorNode == null) return false;
			// Parsing the eight hex digits as a 32-bit integer restores the full ARGB value,
			// including alpha.
			LineColor = Color.FromArgb(Convert.ToInt32(LineColorNode.InnerText,16));

			XmlElement VectorNode = ScreenObjectNode["Vector"];
			if (VectorNode == null) return false;
			XmlAttributeCollection att = VectorNode.Attributes;
			
			int x1 = 0;				
			int y1 = 0;				
			int x2 = 0;
			int y2 = 0;
			XmlAttribute att1 = att["X1"];
			if (att1 != null) x1 = Convert.ToInt32(att1.InnerText);
			XmlAttribute att2 = att["X2"];
			if (att2 != null) x2 = Convert.ToInt32(att2.InnerText);
			XmlAttribute att3 = att["Y1"];
			if (att3 != null) y1 = Convert.ToInt32(att3.InnerText);
			XmlAttribute att4 = att["Y2"];
			if (att4 != null) y2 = Convert.ToInt32(att4.InnerText);

			x1 = Utility.ScaleLoad(x1);
			x2 = Utility.ScaleLoad(x2);
			y1 = Utility.ScaleLoad(y1);
			y2 = Utility.ScaleLoad(y2);
			
			StartPoint = new Position(x1, y1);
			EndPoint = new Position(x2, y2);
			
			XmlElement ShadowNode = ScreenObjectNode["Shadow"];
			if (ShadowNode != null)
			    shadow.Deserialize(ShadowNode);
	
			RectangleF bounds = this.Bounds;
       		// As in the Position setter, zero dimensions are raised to 1 so that straight
       		// horizontal or vertical lines still pass the intersection test.
       		if (bounds.Width == 0) bounds.Width = 1;
        	if (bounds.Height == 0) bounds.Height = 1;
        	RectangleF RectUS = new RectangleF(0, 0, Utility.ONE_TO_ONE_WIDTH, Utility.ONE_TO_ONE_HEIGHT);

			// Lines lying entirely outside the one-to-one page area are rejected.
			if (bounds.IntersectsWith(RectUS) == false)
				return false;
				
			
			// When no size was stored, the position is set to the top-left corner and the size is
			// derived. For example, x1=10, x2=110, y1=y2=50 and thickness 4 give 100 by max(0,
			// (int)(4*2.5+0.5)) = 100 by 10.
			if (this.objectSize.Height == 0 || this.objectSize.Width == 0)
			{
				this.Position = new Position(LineTopLeft);
				this.ObjectSize = new ObjectSize(Math.Abs(x2 - x1), Math.Max(Math.Abs(y2 - y1), (int)(thickness * 2.5 + 0.5)));
				
				if (Width == 0) Width = 1;
       			if (Height == 0) Height = 1;
			}
			
			return true;
		}
		
		
		
		/// <summary>
		/// Lines use a dedicated tracker whose knobs the setters reposition through m_tracker.
		/// </summary>
		protected override void CreateTracker()
		{
			m_tracker = new ScreenObjectLineTracker(this);
		}
				
				
		/// <summary>
		/// Picking the same colour returns early, so no change notifications fire; the dialog is
		/// disposed in the finally block on every path.
		/// </summary>
		public void LineColorHandler(Object sender, EventArgs e)
		{
			ColorDialog cd = new ColorDialog();

			try
			{
				cd.Color = LineColor;
				cd.FullOpen  = true;
				
				if(cd.ShowDialog() == DialogResult.OK) 
				{
					if (cd.Color == LineColor)
						return;
						
					OnScreenObjectChanging();
					
					LineColor = cd.Color;
					
					OnScreenObjectChanged();
				}

			}
			
			finally{cd.Dispose();}
			
		}
		
		public void ThicknessHandler(Object sender, EventArgs e)
		{
			RectangleF rect = this.Bounds;
			
			// The dialog's limit is half the smaller side of the bounds; for bounds of 100 by 20
			// the limit is 10.
			decimal mamb = (decimal)Math.Min(rect.Width, rect.Height) / new decimal(2);
			
			SetThickness thicknessForm = new SetThickness (Thickness, mamb);
			
			thicknessForm.ShowDialog();
       		System.Drawing.Point p = new System.Drawing.Point(5,5);
    		p = thicknessForm.PointToClient(p);
    		
			if (thicknessForm.DialogResult == DialogResult.OK)
			{
				// An unchanged thickness ends the handler without change notifications.
				if (thicknessForm.Thickness == Thickness) {thicknessForm.Dispose(); return;}

				OnScreenObjectChanging();
				
				Thickness = thicknessForm.Thickness ;
				
				OnScreenObjectChanged();
			}
			
			thicknessForm.Dispose();
		}

		/// <summary>
		/// Applies the environment's pen width, truncated to an integer, to the selected line only
		/// when it differs. For example, a width of 3.7 gives a thickness of 3.
		/// </summary>
		private void PenInfoChangedHandler(object sender, EventArgs e)
		{
			if(this.IsSelected==false) return;

			DocumentEnvironment env = (DocumentEnvironment) sender;
			PenInfo pen = env.PenInfo;
			if((int)pen.Width != this.Thickness)
			{
				OnScreenObjectChanging();
				
				Thickness = (int) env.PenInfo.Width;
				
				OnScreenObjectChanged();
			}
		}

		/// <summary>
		/// Copies the environment's foreground colour to the selected line when it differs,
		/// bracketing the change with the changing and changed notifications.
		/// </summary>
		private void LineColorChangedHandler(object sender, System.EventArgs e)
		{
			if (this.IsSelected==false) return;

			DocumentEnvironment env = (DocumentEnvironment) sender;
			ColorBgra newColor = env.ForeColor;
			if (newColor.ToColor() != this.LineColor)
			{
				OnScreenObjectChanging();
				LineColor = env.ForeColor.ToColor();
				OnScreenObjectChanged();
			}
		}
		
		private void AntiAliasingChangedHandler(object sender, System.EventArgs e)
		{

		}
		
		public void PropertiesHandler(Object sender, EventArgs e)
		{
			((MainForm)ScreenObject.Workspace.TopLevelControl).ShowObjectProperties(this);
		}
		
		/// <summary>
		/// Grid edits land in the dummy properties; this handler copies each one into the real
		/// property, matching on the DisplayName label, and acts only when the grid shows a line
		/// and this line is selected.
		/// </summary>
		protected override void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			base.propertyGrid1_PropertyValueChanged(s, e);

			if (ScreenObject.Workspace.propertyGrid1.SelectedObject is ScreenObjectLine && IsSelected)
			{										
			  // Thickness edits also mark the style as modified and update the pen widget's size
			  // selection to match.
			  if (e.ChangedItem.Label == "Thickness")
              {
                OnScreenObjectChanging();
								
				Thickness = (int)e.ChangedItem.Value;
				this.StyleModified = true;
                OnScreenObjectChanged();
				ScreenObject.Workspace.Widgets.PenConfigWidget.SizeComboBox(Thickness);
              }
              if (e.ChangedItem.Label == "Dash Style")
              {
                   OnScreenObjectChanging();
                   
				   DashStyle = (DashStyle)e.ChangedItem.Value;
                   OnScreenObjectChanged();
              }
              if (e.ChangedItem.Label == "End Line Cap")
              {
                OnScreenObjectChanging();
				EndLineCap = (LineCap)e.ChangedItem.Value;
				OnScreenObjectChanged();
              }
              
              if (e.ChangedItem.Label == "Line Color")
                    {
                    
					OnScreenObjectChanging();

                    LineColor = (Color)e.ChangedItem.Value;
					this.StyleModified = true;
                  	OnScreenObjectChanged();
                    }
					
              if (e.ChangedItem.Label == "Start Line Cap")
              {
                   OnScreenObjectChanging();
				   StartLineCap = (LineCap)e.ChangedItem.Value;
                   OnScreenObjectChanged();
              }
              if (e.ChangedItem.Label == "End Point")
                {
                  OnScreenObjectChanging();
                  // The grid reports the point as a PointF, which is used for the new Position.
                  EndPoint = new Position((PointF)e.ChangedItem.Value);
                  OnScreenObjectChanged();
                }
              if (e.ChangedItem.Label == "Start Point")
                 {OnScreenObjectChanging();
                   // The new Position is built from the PointF reported by the grid, as for the
                   // end point.
                   StartPoint = new Position((PointF)e.ChangedItem.Value);
                 OnScreenObjectChanged();
                 }
            }

		}

	}

}

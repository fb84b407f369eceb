/*
 * Draws a rounded rectangle shape on the design workspace, onto other Graphics targets and as
 * thumbnails, and tests whether a point hits it. Each drawing method has three cases: an unfilled
 * outline, a fill with a border, and a plain fill. In every case the corner radius is twice the
 * thickness. Paint works in workspace device coordinates under the object's own transform, while
 * DrawToGraphics takes an explicit scale factor and offset. Paint and DrawToGraphics save and
 * restore the Graphics state, so the transform and smoothing they set do not carry over to later
 * drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Interact.Design.ScreenObjects
{
	[Serializable]
	public class ScreenObjectRoundRectangle : ShapeScreenObject
	{
		public ScreenObjectRoundRectangle()
		{
			SubType = "RoundRectangle";
		}

		/// <summary>
		/// Builds a fresh instance and lets the SetPropertiesToClone chain copy the shared shape
		/// properties onto it.
		/// </summary>
		public override Object Clone()
		{
			ScreenObjectRoundRectangle so = new ScreenObjectRoundRectangle();
			SetPropertiesToClone(so);
			return so;
		}

		protected override void SetPropertiesToClone(ScreenObject screenObject)
		{
			base.SetPropertiesToClone(screenObject);
		}

		public override void CreateScreenObjectcontrol()
		{

		}

		public override void Paint(PaintEventArgs e)
		{
			// The current zoom of the workspace content area scales the inset rectangle, the
			// corner radius and the outline pen width below.
			ScaleFactor scaleFactor = ScreenObject.Workspace.ContentAreaScaleFactor;
			Graphics graphics = e.Graphics;
			// The state is saved before the transform and smoothing modes change, and it is
			// restored in finally, so that other objects painted with the same Graphics are
			// unaffected.
			GraphicsState graphicsState = graphics.Save();
			graphics.Transform = this.Transform;
			Pen pen = null;
			SolidBrush brush = null;
			try
			{
				pen = new Pen(ForeColor, (Thickness * 2));
				brush = new SolidBrush(FillColor);
				// Insets the bounds by half the thickness on each side. For example, 100x50 bounds
				// with Thickness 4 give a 96x46 rectangle shifted 2 inward.
				RectangleF rectangle = RectangleF.Inflate(Bounds, -Thickness / 2, -Thickness / 2);
				rectangle = scaleFactor.ScaleRectangle(rectangle);
				RectangleF deviceRectangle = (RectangleF)ScreenObject.Workspace.RectangleToDevice(Bounds);

				if (AntiAlias)
				{
					graphics.SmoothingMode = SmoothingMode.AntiAlias;
					graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
				}

				if (!AntiAlias)
				{
					graphics.SmoothingMode = SmoothingMode.None;
					graphics.PixelOffsetMode = PixelOffsetMode.Default;
				}

				if (!Filled)
				{
					// The initial double-thickness pen is replaced here by one of the scaled
					// thickness. Widen then turns the outline into the outline of the band that
					// pen covers, and DrawPath strokes the edges of that band. If Widen throws,
					// the plain outline is still drawn.
					GraphicsPath path = Utility.GetRoundedRect(rectangle, scaleFactor.ScaleScalar(2 * Thickness));
					try
					{
						pen.Dispose();
						pen = new Pen(ForeColor, scaleFactor.ScaleScalar(Thickness));
						path.Widen(pen);
					}
					catch (Exception ex)
					{
						System.Diagnostics.Trace.WriteLine(ex.ToString());
					}
					graphics.DrawPath(pen, path);
					path.Dispose();
				}
				else if (Filled)
				{
					if (IsBorder)//Drawing for Border
					{
						// The fill is inset by the full thickness. The border is drawn on the full
						// bounds with a pen twice the thickness wide, centred on the edge, so at a
						// scale of 1 it reaches inward exactly to the fill's edge.
						RectangleF borderRectangle = RectangleF.Inflate(Bounds, -Thickness, -Thickness);
						borderRectangle = (RectangleF)ScreenObject.Workspace.RectangleToDevice(borderRectangle);

						GraphicsPath pathBack = Utility.GetRoundedRect(borderRectangle, scaleFactor.ScaleScalar(2 * Thickness));
						graphics.FillPath(brush, pathBack);

						GraphicsPath pathPen = Utility.GetRoundedRect(deviceRectangle, scaleFactor.ScaleScalar(2 * Thickness));
						graphics.DrawPath(pen, pathPen);
						pathBack.Dispose();
						pathPen.Dispose();
					}
					else
					{
						GraphicsPath path = Utility.GetRoundedRect(deviceRectangle, scaleFactor.ScaleScalar(2 * Thickness));
						graphics.FillPath(brush, path);
						path.Dispose();
					}
				}

				// The selection tracker is drawn while the object's transform is still applied.
				if (IsSelected)
				{
					m_tracker.Draw(graphics);
				}
			}
			catch (Exception exception)
			{
				System.Diagnostics.Trace.WriteLine(exception.ToString());
				MessageBox.Show(exception.ToString());
			}
			finally
			{
				pen.Dispose();
				brush.Dispose();
				graphics.Restore(graphicsState);
			}
		}

		/// <summary>
		/// Does the same drawing as Paint onto any Graphics. It uses the given scale factor in
		/// place of the workspace's, GetTransform(scaleFactor) in place of Transform, and shifts
		/// every rectangle by drawingOffset. No selection tracker is drawn.
		/// </summary>
		public override void DrawToGraphics(Graphics graphics, Rectangle graphicsSize, ScaleFactor scaleFactor, PointF drawingOffset)
		{
			GraphicsState graphicsState = graphics.Save();
			graphics.Transform = this.GetTransform(scaleFactor);
			Pen pen = null;
			SolidBrush brush = null;
			try
			{
				pen = new Pen(ForeColor, (Thickness * 2));
				brush = new SolidBrush(FillColor);
				RectangleF rectangle = RectangleF.Inflate(Bounds, -Thickness / 2, -Thickness / 2);
				rectangle = scaleFactor.ScaleRectangle(rectangle);
				// Both rectangles are scaled first and offset afterwards, so drawingOffset is
				// applied in already-scaled units.
				rectangle.Offset(drawingOffset);
				RectangleF deviceRectangle = scaleFactor.ScaleRectangle(Bounds);
				deviceRectangle.Offset(drawingOffset);


				if (AntiAlias)
				{
					graphics.SmoothingMode = SmoothingMode.AntiAlias;
					graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
				}

				if (!AntiAlias)
				{
					graphics.SmoothingMode = SmoothingMode.None;
					graphics.PixelOffsetMode = PixelOffsetMode.Default;
				}

				if (!Filled)
				{
					GraphicsPath path = Utility.GetRoundedRect(rectangle, scaleFactor.ScaleScalar(2 * Thickness));
					try
					{
						pen.Dispose();
						pen = new Pen(ForeColor, scaleFactor.ScaleScalar(Thickness));
						path.Widen(pen);
					}
					catch (Exception ex)
					{
						System.Diagnostics.Trace.WriteLine(ex.ToString());
					}
					graphics.DrawPath(pen, path);
					path.Dispose();
				}
				else if (Filled)
				{
					if (IsBorder)//Drawing for Border
					{
						RectangleF borderRectangle = RectangleF.Inflate(Bounds, -Thickness, -Thickness);
						borderRectangle = scaleFactor.ScaleRectangle(borderRectangle);
						borderRectangle.Offset(drawingOffset);

						GraphicsPath pathBack = Utility.GetRoundedRect(borderRectangle, scaleFactor.ScaleScalar(2 * Thickness));
						graphics.FillPath(brush, pathBack);

						GraphicsPath pathPen = Utility.GetRoundedRect(deviceRectangle, scaleFactor.ScaleScalar(2 * Thickness));
						graphics.DrawPath(pen, pathPen);
						pathBack.Dispose();
						pathPen.Dispose();
					}
					else
					{
						GraphicsPath path = Utility.GetRoundedRect(deviceRectangle, scaleFactor.ScaleScalar(2 * Thickness));
						graphics.FillPath(brush, path);
						path.Dispose();
					}
				}
			}
			catch (Exception exception)
			{
				System.Diagnostics.Trace.WriteLine(exception.ToString());
				MessageBox.Show(exception.ToString());
			}
			finally
			{
				pen.Dispose();
				brush.Dispose();
				graphics.Restore(graphicsState);
			}
		}

		public override void InitializeControlProperties()
		{
		}

		/// <summary>
		/// Zooming changes device sizes, so the derived screen properties are recomputed.
		/// </summary>
		protected override void UpdateObjectOnZooming()
		{
			this.UpdateScreenObjectProperties();
		}


		public override bool IsContains(Point point)
		{
			// The hit width is at least 5, so thin outlines stay clickable. For example, thickness
			// 2 tests against a 5-wide band with corner radius 10.
			float lineWidth = thickness > 5 ? thickness : 5;
			using (GraphicsPath path = GetRoundedRect(Bounds, 2.0f * lineWidth))
			using (Pen pen = new Pen(ForeColor, lineWidth))
			{
				if (!Filled)
				{
					path.Widen(pen);
					// The path is built in logical Bounds and only then moved by LogicalTransform,
					// so the point is compared in the same space. An unfilled shape hits only on
					// its widened outline, while a filled one hits anywhere inside.
					path.Transform(LogicalTransform);
					return path.IsOutlineVisible(point, pen);
				}
				else
				{
					path.Transform(LogicalTransform);
					return path.IsVisible(point);
				}
			}
		}

		public GraphicsPath GetRoundedRect(RectangleF baseRect, float radius)
		{
			return Utility.GetRoundedRect(baseRect, radius);
		}

		/// <summary>
		/// Draws straight onto the thumbnail control's surface, at origin 0,0 with the object's
		/// Width and Height. It always returns 0, and only an ArgumentNullException is caught.
		/// </summary>
		public override int GetThumbnail(ThumbnailEditor thumbnailEditor)
		{
			GraphicsPath ptPath = new GraphicsPath(FillMode.Winding);
			Graphics thumbGraphics = thumbnailEditor.Thumbnail.CreateGraphics();
			Pen thumbEditorPen = null;
			SolidBrush thumbEditorBackBrush = null;
			try
			{
				thumbEditorPen = new Pen(ForeColor, (float)Thickness);
				thumbEditorBackBrush = new SolidBrush(FillColor);
				// Insets by half the thickness so the stroke centred on this outline stays inside
				// the Width by Height area.
				RectangleF outend = new RectangleF(Thickness / 2, Thickness / 2, Width - Thickness, Height - Thickness);
				thumbGraphics.SmoothingMode = SmoothingMode.None;
				if (!Filled)
				{
					ptPath.AddPath(GetRoundedRect(outend, 2 * Thickness), false);
					thumbGraphics.DrawPath(thumbEditorPen, ptPath);
				}
				else if (Filled)
				{
					if (IsBorder)
					{
						RectangleF inner = new RectangleF(Thickness, Thickness, Width - (Thickness * 2), Height - (Thickness * 2));
						ptPath.AddPath(GetRoundedRect(inner, 2 * Thickness), false);
						thumbGraphics.FillPath(thumbEditorBackBrush, ptPath);

						//Pen is larger than FillColor brush
						GraphicsPath ptPathOuter = new GraphicsPath(FillMode.Winding);
						ptPathOuter.AddPath(GetRoundedRect(new RectangleF(0, 0, Width, Height), 2 * Thickness), false);
						thumbGraphics.DrawPath(thumbEditorPen, ptPathOuter);
					}
					else
					{
						ptPath.AddPath(GetRoundedRect(new RectangleF(0, 0, Width, Height), 2 * Thickness), false);
						thumbGraphics.FillPath(thumbEditorBackBrush, ptPath);
					}
				}
			}
			catch (System.ArgumentNullException ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.ToString());
				Console.WriteLine("RoundRectangle Exception: " + ex.ToString());
			}
			finally
			{
				ptPath.Dispose();
				thumbGraphics.Dispose();
				if (thumbEditorPen != null)
				{
					thumbEditorPen.Dispose();
				}
				if (thumbEditorBackBrush != null)
				{
					thumbEditorBackBrush.Dispose();
				}
			}
			return 0;
		}

		/// <summary>
		/// Renders the shape into a new bitmap the size of IntBounds, with a transparent
		/// background. On any exception the bitmap is disposed and null is returned.
		/// </summary>
		public override Image GetThumbnail(Color backColor, int thumbThickness)
		{
			Rectangle rectBounds = IntBounds;
			Bitmap bitmapThumb = new Bitmap(rectBounds.Width, rectBounds.Height);
			Graphics thumbGraphics = Graphics.FromImage(bitmapThumb);

			Pen thumbPen = null;
			SolidBrush thumbSolidBrush = null;
			int leftRightOffset = 5;
			int topBottomOffset = 0;
			// MakeTransparent later clears every pixel of backColor. If the fill used that same
			// colour it would vanish, so the background switches to the bitwise complement of the
			// ARGB value, alpha included.
			if (FillColor == backColor)
				backColor = Color.FromArgb(~backColor.ToArgb());

			try
			{
				// Paints the whole bitmap in the background colour so that MakeTransparent can
				// clear it after the shape is drawn.
				thumbGraphics.FillRectangle(new SolidBrush(backColor), new Rectangle(new Point(0, 0), rectBounds.Size)); // Used to make the region transparent on the backgorund

				thumbPen = new Pen(ForeColor, thumbThickness * 2.0f);
				thumbSolidBrush = new SolidBrush(FillColor);
				// Shapes are inset 5 pixels from the left and right edges. thumbThickness / 2 is
				// integer division, so for Width 100 and thumbThickness 3 the outline starts at x
				// 6 and is 87 wide.
				RectangleF outend = new RectangleF(thumbThickness / 2 + leftRightOffset, thumbThickness / 2 + topBottomOffset, Width - thumbThickness - (leftRightOffset * 2), Height - thumbThickness - (topBottomOffset * 2));
				RectangleF filleExtend = new RectangleF(leftRightOffset, topBottomOffset, Width - (leftRightOffset * 2), Height - (topBottomOffset * 2));


				if (AntiAlias)
				{
					thumbGraphics.SmoothingMode = SmoothingMode.AntiAlias;
					thumbGraphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
				}

				if (!AntiAlias)
				{
					thumbGraphics.SmoothingMode = SmoothingMode.None;
					thumbGraphics.PixelOffsetMode = PixelOffsetMode.Default;
				}

				if (!Filled)
				{
					GraphicsPath ptPath = GetRoundedRect(outend, 2 * thumbThickness);
					thumbGraphics.DrawPath(thumbPen, ptPath);
					ptPath.Dispose();
				}
				else if (Filled)
				{
					if (IsBorder)
					{
						RectangleF filleExtendInner = new RectangleF(thumbThickness + leftRightOffset, thumbThickness + topBottomOffset, Width - (thumbThickness * 2) - (leftRightOffset * 2), Height - (thumbThickness * 2) - (topBottomOffset * 2));
						GraphicsPath ptPathInner = GetRoundedRect(filleExtendInner, 2 * thumbThickness);
						thumbGraphics.FillPath(thumbSolidBrush, ptPathInner);

						//Pen is larger than FillColor brush
						GraphicsPath ptPathOuter = GetRoundedRect(filleExtend, 2 * thumbThickness);
						thumbGraphics.DrawPath(thumbPen, ptPathOuter);
						ptPathInner.Dispose();
						ptPathOuter.Dispose();
					}
					else
					{
						GraphicsPath ptPath = GetRoundedRect(filleExtend, 2 * thumbThickness);
						thumbGraphics.FillPath(thumbSolidBrush, ptPath);
						ptPath.Dispose();
					}
				}
				// Only pixels still in the background colour become transparent, which leaves the
				// drawn outline and fill visible.
				bitmapThumb.MakeTransparent(backColor);
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.ToString());
				bitmapThumb.Dispose();
				bitmapThumb = null;
			}
			finally
			{
				if (thumbPen != null)
				{
					thumbPen.Dispose();
				}
				if (thumbSolidBrush != null)
				{
					thumbSolidBrush.Dispose();
				}
				thumbGraphics.Dispose();
			}
			return bitmapThumb;
		}
	}
}

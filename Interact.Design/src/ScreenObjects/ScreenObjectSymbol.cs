/*
 * A design-surface symbol that draws a PNG from the application's Symbols folder, recolored to the
 * object's color. The bitmap is loaded lazily from ShapeName into baseBitmap, then ColorImage
 * copies it into curBitmap and recolors it, and both painting paths draw curBitmap through the
 * Image property. Setting ShapeName or Color reloads or recolors only when a bitmap already
 * exists; otherwise the work waits for the next Image read. The property grid edits DummyColor,
 * and the grid's change handler applies that value to Color so the change passes through
 * undo/redo.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Windows.Forms;



using Telerik.WinControls.UI;


namespace Interact.Design.ScreenObjects

{
	[Serializable]
	public class ScreenObjectSymbol : ScreenObject
	{
		/// <summary>
		/// Name of the symbol file, relative to the Symbols folder; without an extension, ".png" is
		/// added when loading.
		/// </summary>
		private string shapeName;
		private Color color;
		/// <summary>
		/// The bitmap exactly as loaded from disk, kept so every recolor starts from the original
		/// pixels rather than an already tinted copy.
		/// </summary>
		private Bitmap baseBitmap;
		/// <summary>
		/// The recolored copy of baseBitmap that is actually drawn; null means it must be rebuilt
		/// by ColorImage.
		/// </summary>
		private Bitmap curBitmap;
		/// <summary>
		/// Remembers the last name that failed to load so LoadImage does not retry it and show the
		/// message box again on every repaint; it is not carried through serialization.
		/// </summary>
		[NonSerialized]
		private string failedShapeName;
		
		public override object Clone()
		{
			ScreenObjectSymbol clone = new ScreenObjectSymbol();
			SetPropertiesToClone(clone);
			return clone;
		}

		protected override void SetPropertiesToClone(ScreenObject screenObject)
		{
			base.SetPropertiesToClone(screenObject);

			// Initializing stays true while properties are copied into the clone, and is cleared
			// again once the copy is complete.
			screenObject.Initializing = true;

			ScreenObjectSymbol clone = (ScreenObjectSymbol)screenObject;
            clone.ShapeName = ShapeName;
            clone.Color = Color;
            clone.Position = this.Position;
            clone.ObjectSize = this.ObjectSize;

			screenObject.Initializing = false;
		}
 
        public ScreenObjectSymbol()
            : this("")
        {
        }

        protected Size size = new Size(8, 8);
        protected Point location = new Point(0, 0);
        private Color dummyColor = Color.Empty;

        public ScreenObjectSymbol(string shapeName)
        {
            this.shapeName = shapeName;
        }

        public override void CreateScreenObjectcontrol()
        {

        }

        protected override void CreateTracker()
        {
            // A rectangle tracker supplies the selection knobs drawn in Paint and repositioned
            // when ShapeName or Loaction change.
            m_tracker = new ScreenObjectRectTracker(this);
        }

        public override void Paint(PaintEventArgs e)
        {
            try
            {
                Graphics graphics = e.Graphics;
                // The graphics state is saved before the object's transform is applied and
                // restored afterwards, so later objects draw with the caller's settings.
                GraphicsState state = graphics.Save();
                graphics.Transform = this.Transform;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                if (this.Image != null)
                {
                    // Bounds are in workspace units and are mapped to device pixels, so the bitmap
                    // is stretched to the object's on-screen size.
                    graphics.DrawImage(this.Image, ScreenObject.Workspace.RectangleToDevice(this.Bounds));
                }

                if (IsSelected)
                {
                    m_tracker.Draw(graphics);
                }
                graphics.Restore(state);

            }
            catch
            {
            }
        }

        /// <summary>
        /// Same drawing as Paint but for export: bounds are scaled by scaleFactor and shifted by
        /// drawingOffset, and no tracker is drawn.
        /// </summary>
        public override void DrawToGraphics(Graphics g, Rectangle graphicsSize, ScaleFactor scaleFactor, PointF drawingOffset)
        {
            GraphicsState state = g.Save();
            g.Transform = GetTransform(scaleFactor);
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            if (this.Image != null)
            {
                RectangleF drawRect = scaleFactor.ScaleRectangle(this.Bounds);
                drawRect.Offset(drawingOffset);
                g.DrawImage(this.Image, drawRect);
            }
            g.Restore(state);
        }

        public override void InitializeControlProperties()
        {
        }

        public override void UpdateScreenObjectProperties()
        {
            base.UpdateScreenObjectProperties();

            this.ShapeName = ShapeName;
            this.Color = Color;

            RectangleF bounds = this.Bounds;
            // A zero width or height means no real size was loaded. The bounds' top-left is then
            // treated as the symbol's centre, and the bitmap's own size is used. For example, a
            // 32x32 bitmap at (100, 50) gives bounds (84, 34, 32, 32).
            if ((bounds.Height == 0) || (bounds.Width == 0))
            {
                // we have parsed this only from a screen object, which contains treat symbol as
                // as a solid rectangle as opposed to a tool. Here we know that it is a tool, so
                // we need to size it appropriately;
                if (baseBitmap == null)
                {
                    LoadImage();
                }
                if (this.baseBitmap != null)
                this.Bounds = new RectangleF(Bounds.Left - this.baseBitmap.Width / 2, Bounds.Top - this.baseBitmap.Height / 2, this.baseBitmap.Width, this.baseBitmap.Height);
            }
        }

        public override void AddAdditionalContextMenuItems(ContextMenuStrip contextMenu)
        {
            AddCommonMenuItems(contextMenu);
            // A separator is added only when common items exist, so the menu never starts with a
            // separator.
            if (contextMenu.Items.Count > 0)
            {
                contextMenu.Items.Add(new System.Windows.Forms.ToolStripSeparator());
            }
            contextMenu.Items.Add("&Properties", null, new System.EventHandler(this.PropertiesHandler));
        }

        public void PropertiesHandler(object sender, System.EventArgs e)
        {
            ((MainForm)ScreenObject.Workspace.TopLevelControl).ShowObjectProperties(this);
        }

        public override int GetThumbnail(ThumbnailEditor thumbnailEditor)
        {
            Graphics g = thumbnailEditor.Thumbnail.CreateGraphics();
            try
            {
                // Draws curBitmap unscaled at the thumbnail's origin; the result is 0 whether or
                // not drawing succeeds.
                g.DrawImage(curBitmap, 0, 0);
                return 0;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Builds a bitmap the size of the object's integer bounds and stretches the recolored
        /// symbol into it; it returns null if drawing throws.
        /// </summary>
        public Image GetThumbnail()
        {
            Rectangle r = this.IntBounds;
            Bitmap bitmap = new Bitmap(r.Width, r.Height);
            Graphics g = Graphics.FromImage(bitmap);
            if (baseBitmap == null)
            {
                LoadImage();
            }
            if (curBitmap == null)
            {
                ColorImage();
            }
            try
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(curBitmap, 0, 0, r.Width, r.Height);
                // the object can't dispose itself correctly, we needs to do this ourselves
                g.Dispose();
                return bitmap;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
            return null;
        }

		public override int Serialize(XmlWriter w)
		{
			w.WriteStartElement("ScreenObject");
			w.WriteAttributeString("Type", "Symbol");
            WriteStyleModified(w);

			// Position and size are cloned before ScaleSave so the scaling for output does not
			// change the live object.
			Position positionOut = (Position) position.Clone();
			ObjectSize objectSizeOut = (ObjectSize) objectSize.Clone();
			positionOut.ScaleSave();
			objectSizeOut.ScaleSave();

			positionOut.Serialize(w);
			objectSizeOut.Serialize(w);
			w.WriteElementString("Rotation", rotation.ToString());
			w.WriteElementString("ShapeName", this.ShapeName);
			// Written as eight hex digits including alpha, e.g. opaque red becomes "ffff0000",
			// which Deserialize reads back with Convert.ToInt32 base 16.
			w.WriteElementString("Color", color.ToArgb().ToString("x8"));
			this.shadow.Serialize(w);
			w.WriteEndElement();
			return 0;
		}

        /// <summary>
        /// Position, Size and Color elements are required and any missing one makes loading fail;
        /// Rotation and Shadow are optional.
        /// </summary>
        public override bool Deserialize(XmlNode ScreenObjectNode)
        {
            ReadStyleModified(ScreenObjectNode);

            XmlElement E;

            //			Position
            E = ScreenObjectNode["Position"];
            if (E == null)
            {
                return false;
            }
            if (position.Deserialize(E) == false)
            {
                return false;
            }
            position.ScaleLoad();

            //			Size
            E = ScreenObjectNode["Size"];
            if (E == null)
            {
                return false;
            }
            if (objectSize.Deserialize(E) == false)
            {
                return false;
            }
            objectSize.ScaleLoad();

            E = ScreenObjectNode["Rotation"];
            if (E != null)
            {
                // A Rotation that does not parse leaves rotation at 0, since TryParse sets its out
                // value to default on failure.
                Single.TryParse(E.InnerText, out this.rotation);
            }

            //           Symbol
            E = ScreenObjectNode["ShapeName"];
            if (E == null)
            {
                // This is because an early version didn't have a ShapeName
                E = ScreenObjectNode["Name"];
                if (E == null)
                {
                    return false;
                }
            }
            // Assigned to the field directly, bypassing the ShapeName setter, so no image is
            // loaded here; loading happens lazily on first use.
            shapeName = E.InnerText;

            //			Color
            E = ScreenObjectNode["Color"];
            if (E == null)
            {
                return false;
            }
            // Empty text falls back to black.
            if (E.InnerText.Length > 0)
            {
                color = Color.FromArgb(Convert.ToInt32(E.InnerText, 16));
            }
            else
            {
                color = Color.Black;
            }
            // A value saved without alpha, such as "ff0000", parses with A = 0 and would be
            // invisible, so it is made fully opaque: 0x00FF0000 becomes opaque red.
            if (color.A == 0)
            {
                color = Color.FromArgb(255, color);
            }
            // Keeps the grid-facing copy in step with the loaded color.
            this.dummyColor = color;

            //          Shadow
            E = ScreenObjectNode["Shadow"];
            if (E != null)
            {
                // This is for backwards compatability. It is expected that we will always have
                // a shadow value for new movie versions
                if (shadow.Deserialize(E) == false)
                    return false;
            }

            // Rebuilds the transform from the newly read position, size and rotation before the
            // object is drawn.
            UpdateTransform();

            return true;
        }

        [ReadOnly(true)]
        public string ShapeName
        {
            get
            {
                return shapeName;
            }
            set
            {
                // When no bitmap has been loaded yet, only the name is stored; the Image getter
                // loads the new file later.
                if (shapeName != value)
                {
                    shapeName = value;
                    if (baseBitmap != null)
                    {
                        LoadImage();
                    }
                    if (m_tracker != null)
                    {
                        m_tracker.RepositionKnobs();
                    }
                }
            }
        }

        [Browsable(false)]
        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                if (color != value)
                {
                    color = value;
                    dummyColor = value;

                    // Recolors at once only when a colored bitmap already exists; otherwise Image
                    // recolors on demand.
                    if (curBitmap != null)
                    {
                        ColorImage();
                    }
                }
            }
        }

        /// <summary>
        /// Shown in the property grid as "Color". Setting it only stores the value;
        /// propertyGrid1_PropertyValueChanged then applies it to Color so the change is recorded
        /// for undo.
        /// </summary>
        [DisplayName("Color"), Category("Style")]
        public Color DummyColor
        {
            get
            {
                return dummyColor;
            }
            set
            {
                dummyColor = value;
            }
        }

        [Browsable(false)]
        public Image Image
        {
            get
            {
                // A null curBitmap triggers load and recolor here, so callers never need to call
                // ColorImage themselves; it can still return null if the file could not be loaded.
                if (curBitmap == null)
                {
                    ColorImage();
                }
                return curBitmap;
            }
        }
      
        [Browsable(false)]
        public Point Loaction
        {
            get
            {
                return location;
            }
            set
            {
                location = value;

                if (m_tracker != null)
                {
                    m_tracker.RepositionKnobs();
                }
            }
        }

        private void LoadImage()
        {
			// Both bitmaps are disposed first, so after a failed or skipped load no stale image
			// from the previous name remains.
			if (baseBitmap != null)
			{
				baseBitmap.Dispose();
                baseBitmap = null;
			}
			if (curBitmap != null)
			{
				curBitmap.Dispose();
                curBitmap = null;
			}
            // An empty name, or the one that just failed, leaves both bitmaps null without
            // touching the disk.
            if ((ShapeName == null) || (ShapeName.Length == 0) || (ShapeName == failedShapeName))
            {
                return;
            }

			try
			{
                // The name is resolved under the Symbols folder beside the executable, e.g.
                // "Arrow" becomes Symbols\Arrow.png.
                string symbolPath = Path.Combine(Path.Combine(Application.StartupPath, "Symbols"), ShapeName);
                if (Path.HasExtension(symbolPath) == false)
                {
                    symbolPath = Path.ChangeExtension(symbolPath, ".png");
                }

				baseBitmap = (Bitmap)Image.FromFile(symbolPath);
			}
			catch (Exception e)
			{
                Trace.WriteLine(e.ToString());
				failedShapeName = ShapeName;
				MessageBox.Show("Could not load " + ShapeName + ". Reason: " + e.ToString());
			}
		}

		private void ColorImage()
		{
			if (baseBitmap == null)
			{
				LoadImage();
			}
			if (curBitmap != null)
			{
				curBitmap.Dispose();
				curBitmap = null;
			}
			if (baseBitmap == null)
			{
				return;
			}
			// Recolors a fresh clone so baseBitmap stays unchanged for the next color.
			curBitmap = (Bitmap)baseBitmap.Clone();

			int white = Color.White.ToArgb();
			int x;
			int y;

			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();
			for (x=0; x<curBitmap.Width; x++)
			{
				for (y=0; y<curBitmap.Height; y++)
				{
					Color pixel = curBitmap.GetPixel(x, y);
					// Fully transparent pixels are skipped and stay transparent.
					if (pixel.A != 0)
					{
						// Convert to floats
						double r = pixel.R / 255.0;
						double g = pixel.G / 255.0;
						double b = pixel.B / 255.0;

						// Mostly the new color, merged with an attenuated
						// old color that represents shape and shadowing
						Color newPixel;
						try
						{
							// Each channel is c + p - c*p/255, a screen blend. Black symbol pixels
							// take the full new color, white ones stay white, and greys lighten
							// the color. For example, c = 200 and p = 128 give 228. Alpha is
							// scaled by the color's alpha, so 128 with an opaque color stays 128.
							newPixel = Color.FromArgb((int)(pixel.A*color.A/255.0+0.5),  
								(int)(color.R*(1-r)+pixel.R+0.5),
								(int)(color.G*(1-g)+pixel.G+0.5), 
								(int)(color.B*(1-b)+pixel.B+0.5));
						}
						catch(ArgumentException)
						{
                            // If any channel falls outside 0 to 255, Color.FromArgb throws and the
                            // pixel becomes white instead.
                            newPixel = Color.White;
						}
						curBitmap.SetPixel(x, y, newPixel);
					}
				}
			}
			stopWatch.Stop();
			// The time the recolor loop took is written to the trace output.
			Trace.WriteLine(stopWatch.ElapsedMilliseconds);
		}

		#region Help Authoring Controls
        protected override void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            base.propertyGrid1_PropertyValueChanged(s, e);

            if ((ScreenObject.Workspace.propertyGrid1.SelectedObject is ScreenObjectSymbol) && IsSelected)
            {
                // Only the grid's "Color" row, which is backed by DummyColor, is handled here; the
                // value goes through the Color setter to recolor the bitmap.
                if (e.ChangedItem.Label == "Color")
                {
                    // The undo capture must come before the change and the update after it, so
                    // undo restores the previous color.
                    OnScreenObjectChanging(); //Capture current state to undo/redo buffer
                    this.Color = (Color)e.ChangedItem.Value;
                    this.StyleModified = true;
                    OnScreenObjectChanged(); //Update undo/redo buffer
                }
            }
        }
		#endregion
	}
}

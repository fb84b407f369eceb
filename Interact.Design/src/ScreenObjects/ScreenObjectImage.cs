/*
 * Places an image on a slide in the design workspace. The object keeps a path into the media
 * store, loads that file into an in-memory bitmap, and paints either the bitmap scaled into its
 * bounds or a bordered icon-and-name placeholder when no bitmap is loaded. Swapping the image or
 * editing its link goes through the shared MediaManager, adding the new file and releasing the old
 * reference for the current document's activity. Serialize and Deserialize round-trip position,
 * size, rotation, image reference, shadow and link as XML, and loading resolves the reference back
 * to a media path. Mouse handlers show a link tooltip and open the link on a click when locked, or
 * on a double click otherwise.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Lorvator.Utility;
using Interact.Design.ScreenObjects.Links;

namespace Interact.Design.ScreenObjects
{
	/// <summary>
	/// Slide object that owns one decoded bitmap, the path it came from, a display name and an
	/// optional link to a web address or stored document.
	/// </summary>
	[Serializable]
	public class ScreenObjectImage : ScreenObject
	{
		/// <summary>
		/// Decoded copy of the image file; null when no path is set, the file is missing or loading
		/// failed, and painting then falls back to the placeholder.
		/// </summary>
		private Bitmap			curBitmap;
		/// <summary>
		/// Time the link tooltip was last shown; set two seconds back at creation, so the first
		/// hover waits less than later ones.
		/// </summary>
		private DateTime		toolTipStart = System.DateTime.Now.Subtract(new TimeSpan(0, 0, 2));
		/// <summary>
		/// Tooltip used by OnMouseMove to show the link name; disposed in the finalizer.
		/// </summary>
		private ToolTip			linkToolTip = new ToolTip();
		/// <summary>
		/// Shared by every instance and created once by Init; placeholder measuring and drawing
		/// read its size, and each constructor reaches Init through the chain to the path
		/// constructor.
		/// </summary>
		private static Icon		placeHolderIcon;
		
		/// <summary>
		/// Backing value of the hidden Change Image property, copied into FilePath by the
		/// property-grid handler.
		/// </summary>
		private string			changeImage;
		/// <summary>
		/// Full path of the file in the media store; FileName, FileLocation and the extension shown
		/// in the placeholder are all derived from it.
		/// </summary>
		private string			filePath = "";
		/// <summary>
		/// Name shown to the user, without extension; the extension always comes from filePath,
		/// because the stored file name is the media reference rather than the name the user
		/// picked.
		/// </summary>
		private string			m_friendlyName;
		/// <summary>
		/// Optional link; null switches the context menu to Create Link and resets the cursor in
		/// OnMouseMove.
		/// </summary>
		private ExternalDocumentLink	link;

		/// <summary>
		/// Builds a fresh object through the parameterless constructor, then copies state with
		/// SetPropertiesToClone.
		/// </summary>
		public override object Clone()
		{
			ScreenObjectImage ret = new ScreenObjectImage();
			SetPropertiesToClone(ret);
			return ret;
		}

		protected override void SetPropertiesToClone(ScreenObject screenObject)
		{
			base.SetPropertiesToClone (screenObject);
			screenObject.Initializing = true;
			ScreenObjectImage soa = (ScreenObjectImage)screenObject;
			
			if ( this.curBitmap != null )
			{
				// Bitmap.Clone gives the copy its own Bitmap object, so disposing one object's
				// bitmap in LoadImage or UnloadImage leaves the other's intact.
				soa.curBitmap = (Bitmap)this.curBitmap.Clone();
			}
			soa.FilePath = this.filePath;
			soa.FriendlyName = this.FriendlyName;
			soa.ObjectSize = this.ObjectSize;
			soa.Position = this.Position;
			// The link is assigned by reference, so the clone and this object hold the same
			// ExternalDocumentLink instance.
			soa.Link = this.Link;

			screenObject.Initializing = false;
		}

		public ScreenObjectImage() : this("")
		{
		}

		/// <summary>
		/// Joins folder and name with a backslash; e.g. ("a.png", "C:\\media") gives
		/// "C:\\media\\a.png".
		/// </summary>
		public ScreenObjectImage(string fileName, string fileLocation) : this(fileLocation + "\\" + fileName)
		{
		}

		/// <summary>
		/// Stores the path and ensures the shared icon exists; the bitmap is not loaded here but
		/// later by UpdateScreenObjectProperties, Deserialize, the properties dialog or
		/// DrawToGraphics.
		/// </summary>
		public ScreenObjectImage(string filePath)
		{
			this.filePath = filePath;
			Init();
		}

		~ScreenObjectImage()
		{
			linkToolTip.Dispose();
		}

		/// <summary>
		/// Creates the static placeholder icon from the embedded resource on first construction;
		/// later instances reuse it.
		/// </summary>
		private void Init()
		{
			if ( placeHolderIcon == null )
			{
				placeHolderIcon = new Icon(Interact.Design.Properties.Resources.Image1, new Size(24, 24));
			}
		}

		/// <summary>
		/// Rectangular tracker whose knobs Paint draws while the object is selected.
		/// </summary>
		protected override void CreateTracker ()
		{
			m_tracker = new ScreenObjectRectTracker(this);
		}

		/// <summary>
		/// Measures the placeholder block: icon stacked above the label of friendly name plus file
		/// extension, as wide as the wider of the two, at least 16 by 16. Example: a 24×24 icon and
		/// a label measuring 80×16 give 80×40.
		/// </summary>
		private SizeF GetPlaceHolderSize()
		{
			Size placeHolderSize = Size.Empty;

			using ( Font placeHolderLabelFont = new Font("Arial", 10) )
			{
				string placeHolderText = this.FriendlyName + Path.GetExtension(this.filePath);
				placeHolderSize = TextRenderer.MeasureText(placeHolderText, placeHolderLabelFont);
				placeHolderSize = new Size(Math.Max(placeHolderSize.Width, placeHolderIcon.Width), placeHolderSize.Height + placeHolderIcon.Height);
			}

			if ( placeHolderSize.Width < 16) placeHolderSize.Width = 16;
			if ( placeHolderSize.Height < 16) placeHolderSize.Height = 16;

			return placeHolderSize;
		}

		/// <summary>
		/// Grows the base selection rectangle to the placeholder size on any side where the object
		/// is smaller, keeping it centred, then adds one pixel all round. Example: X 100, Width 20,
		/// placeholder width 80 gives X = 100+10-40-1 = 69 and Width 82, then Inflate makes X 68
		/// and Width 84. The placeholder size is used whether or not a bitmap is loaded.
		/// </summary>
		public override Rectangle SelectionDeviceBounds
		{
			get
			{
				Rectangle deviceRectangle = base.SelectionDeviceBounds;
				SizeF placeHolderSize = GetPlaceHolderSize();

				if ( placeHolderSize.Width > deviceRectangle.Width )
				{
					deviceRectangle.X = (int)(deviceRectangle.X + deviceRectangle.Width/2 - placeHolderSize.Width/2 - 1);
					deviceRectangle.Width = (int)placeHolderSize.Width + 2;
				}

				if ( placeHolderSize.Height > deviceRectangle.Height )
				{
					deviceRectangle.Y = (int)(deviceRectangle.Y + deviceRectangle.Height/2 - placeHolderSize.Height/2 - 1);
					deviceRectangle.Height = (int)placeHolderSize.Height + 2;
				}

				deviceRectangle.Inflate(1, 1);
				return deviceRectangle;
			}
		}

		/// <summary>
		/// Pixel size of the loaded bitmap, or Size.Empty when none is loaded.
		/// </summary>
		public Size BitmapSize
		{ 
			get 
			{
				if ( this.curBitmap != null )
				{ 
					return this.curBitmap.Size;
				}
				else
				{
					return Size.Empty;
				}
			}
		}

        /// <summary>
        /// Paints at the workspace's current content-area scale and offset.
        /// </summary>
        public override void Paint(PaintEventArgs e)
        {
            this.Paint(e, ScreenObject.Workspace.ContentAreaScaleFactor, ScreenObject.Workspace.ContentAreaClientRectangle.Location);
        }

        /// <summary>
        /// The bitmap is drawn into the scaled, offset Bounds under the object's stored Transform;
        /// the tracker is drawn only while selected, and any exception ends painting of this object
        /// silently.
        /// </summary>
        public void Paint(PaintEventArgs e, ScaleFactor scaleFactor, PointF drawingOffset)
        {
            try
            {
                Graphics g = e.Graphics;
                // Interpolation and transform are changed only between Save and Restore, so other
                // objects painted with the same Graphics keep their settings.
                GraphicsState prevState = g.Save();

                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.Transform = Transform;
                if (curBitmap != null)
                {
                    RectangleF bounds = scaleFactor.ScaleRectangle(Bounds);
                    bounds.Offset(drawingOffset);
                    g.DrawImage(curBitmap, bounds);
                }
                else
                {
                    // The placeholder here uses DeviceBounds, not the scaleFactor and
                    // drawingOffset passed in.
                    DrawPlaceHolder(g);
                }

                if (this.IsSelected)
                {
                    this.m_tracker.Draw(g);
                }

                g.Restore(prevState);
            }
            catch { }
        }


        /// <summary>
        /// Maps Bounds through the scale factor and offset, rounds to whole pixels and draws the
        /// placeholder there; this is the DrawToGraphics path.
        /// </summary>
        private void DrawPlaceHolder(Graphics g, ScaleFactor sf, PointF offset)
        {
            RectangleF imageRectangle = sf.ScaleRectangle(Bounds);
            imageRectangle.Offset(offset);
            Rectangle bounds = Utility.RoundRectangleToNearest(imageRectangle);
            DrawPlaceHolder(g, bounds);
        }

        /// <summary>
        /// Draws the placeholder in DeviceBounds; this is the on-screen Paint path.
        /// </summary>
        private void DrawPlaceHolder(Graphics g)
        {
            Rectangle bounds = this.DeviceBounds;
            DrawPlaceHolder(g, bounds);
        }

        /// <summary>
        /// Draws a black border, then centres the icon-plus-label block: the icon's top is placed
        /// so the whole block is vertically centred and the label starts right below it. Example
        /// with area 0..100 both ways, a 24-pixel icon and a 60×16 label: icon left (100-24)/2+1 =
        /// 39, block height 40 so icon top (100-40)/2+1 = 31, label left (100-60)/2+1 = 21, label
        /// top 55.
        /// </summary>
        private void DrawPlaceHolder(Graphics g, Rectangle area)
        {
            GraphicsState prevState = g.Save();

            g.DrawRectangle(Pens.Black, area);
            using ( Font placeHolderLabelFont = new Font("Arial", 10) )
            {
                string placeHolderText = this.FriendlyName + Path.GetExtension(this.filePath);
                SizeF phtSize = g.MeasureString(placeHolderText, placeHolderLabelFont);
                Size placeHolderSize = new Size(Math.Max((int)(phtSize.Width + 0.5), placeHolderIcon.Width), (int)(phtSize.Height + 0.5) + placeHolderIcon.Height);
                int curTop, curLeft;

                // draw icon
                curLeft = (int)((area.Right + area.Left - placeHolderIcon.Size.Width)/2 + 1 + 0.5);
                curTop = (int)((area.Bottom + area.Top - placeHolderSize.Height)/2 + 1 + 0.5);
                g.DrawIcon(placeHolderIcon, curLeft, curTop);

                // draw text
                curLeft = (int)((float)(area.Right + area.Left - phtSize.Width)/2 + 1 + 0.5);
                curTop += placeHolderIcon.Height;
                using ( SolidBrush brush = new SolidBrush(Color.Black) )
                {
                    g.DrawString(placeHolderText, placeHolderLabelFont, brush, curLeft, curTop);
                }
            }

            g.Restore(prevState);
        }


        /// <summary>
        /// Unlike Paint, the transform comes from GetTransform(scaleFactor) and the placeholder
        /// follows the given scale and offset.
        /// </summary>
        public override void DrawToGraphics(Graphics g, Rectangle graphicsSize, ScaleFactor scaleFactor, PointF drawingOffset)
		{
			if ( this.curBitmap == null ) 
			{ 
				// Tries a load when no bitmap is present; a missing file leaves it null and
				// drawing falls through to the placeholder.
				this.LoadImage();
			}

			GraphicsState prevState = g.Save();

			g.InterpolationMode = InterpolationMode.HighQualityBicubic;
			g.Transform = this.GetTransform(scaleFactor);
			if ( this.curBitmap != null )
			{ 
                RectangleF bounds = scaleFactor.ScaleRectangle(Bounds);
                bounds.Offset(drawingOffset);
				g.DrawImage(curBitmap, bounds);
			}
			else
			{
                this.DrawPlaceHolder(g, scaleFactor, drawingOffset);
			}

			g.Restore(prevState);
		}



		public override void CreateScreenObjectcontrol()
		{
			// image does not have any extra controls on it
		}

		public override void InitializeControlProperties()
		{
			
		}

		/// <summary>
		/// Always reloads the bitmap from FilePath after the base update, disposing the old one, so
		/// it also picks up a changed path.
		/// </summary>
		public override void UpdateScreenObjectProperties()
		{
			base.UpdateScreenObjectProperties ();
			LoadImage();

		   RectangleF curBounds = Bounds;
		   int width, height;
			// Zero width or height marks a freshly placed or freshly swapped image. It takes the
			// bitmap's own size, scaled down to fit the one-to-one limits with its aspect ratio
			// kept. With no bitmap loaded the bounds stay as they are.
			if ( ( curBounds.Height == 0 || curBounds.Width == 0 ) && curBitmap != null )
			{
				width = curBitmap.Width;
				height = curBitmap.Height;

				// Width is capped first, then height, each time recomputing the other side from
				// the bitmap's ratio with rounding; e.g. 2000×1000 with a width limit of 1000
				// becomes 1000×500, and height is capped again only if 500 still exceeds its
				// limit.
				if ( width > Utility.ONE_TO_ONE_WIDTH )
				{
					width = Utility.ONE_TO_ONE_WIDTH;
					height = (int)( (double)width*curBitmap.Height/curBitmap.Width + 0.5 );
				}

				if ( height > Utility.ONE_TO_ONE_HEIGHT )
				{
					height = Utility.ONE_TO_ONE_HEIGHT;
					width = (int)( (double)height*curBitmap.Width/curBitmap.Height + 0.5 );
				}

				// The new rectangle is centred on the old top-left corner; e.g. Left 400, Top 300
				// and a 200×100 image give X 300, Y 250.
				RectangleF newContentAreaBounds = new RectangleF(
					Bounds.Left - (int)( 0.5*width),
					Bounds.Top - (int)(0.5*height),
					width,
					height);
                // Only negative coordinates are pulled back to zero; the size is kept.
                if ( newContentAreaBounds.X < 0 )
                {
                    newContentAreaBounds.Location  = new PointF(0, newContentAreaBounds.Y);
                }
                
                if ( newContentAreaBounds.Y < 0 )
                {
                    newContentAreaBounds.Location  = new PointF(newContentAreaBounds.X, 0);
                }
                
                Bounds = newContentAreaBounds;
			}
		}


		/// <summary>
		/// Adds the shared items, a separator only when something was added, then Properties,
		/// Convert to template and either Create Link or Edit and Remove Link; Create and Edit both
		/// open CreateLinkHandler prefilled with the current link.
		/// </summary>
		public override void AddAdditionalContextMenuItems (ContextMenuStrip contextMenu)
		{
			this.AddCommonMenuItems(contextMenu);

			if ( contextMenu.Items.Count > 0 )
				contextMenu.Items.Add(new ToolStripSeparator());

			contextMenu.Items.Add("&Properties", null, new EventHandler(this.PropertiesHandler));
			contextMenu.Items.Add("&Convert to template", null, new EventHandler(this.MakeTemplateHandler));
			contextMenu.Items.Add(new ToolStripSeparator());
			if (this.link == null)
			{
				contextMenu.Items.Add("Create &Link...", null, new EventHandler(this.CreateLinkHandler));
			}
			else
			{
				contextMenu.Items.Add("Edit &Link...", null, new EventHandler(this.CreateLinkHandler));
				contextMenu.Items.Add("&Remove Link", null, new EventHandler(this.RemoveLinkHandler));
			}
		}

		/// <summary>
		/// Opens the image properties dialog prefilled from the current name, folder and stored
		/// file. On OK, a different folder or name swaps in the new file through the media manager;
		/// otherwise only a changed rotation is applied.
		/// </summary>
		public void PropertiesHandler(Object sender, EventArgs e)
		{
			using ( SetImageProperties si = new SetImageProperties() )
			{
				FileInfo curFil = new FileInfo(this.filePath);
				// If reading the file's folder or name throws, the dialog starts with an empty
				// name and C: as location.
				try
				{
					si.FileName = FriendlyName + Path.GetExtension(FileName);
					si.FileLocation = curFil.DirectoryName;
					si.ActualName = curFil.Name;
				}
				catch
				{ 
					si.FileName = "";
					si.FileLocation = "C:";
				}
				si.Rotation = this.rotation;
				si.ShowDialog();

				if ( si.DialogResult == DialogResult.OK ) 
				{
					// Only the dialog's extension is lower-cased before comparing; e.g. picking
					// photo.PNG for an object named photo whose stored file ends in .png, in the
					// same folder, counts as unchanged.
					if( si.FileLocation != this.FileLocation || 
						Path.GetFileNameWithoutExtension(si.FileName) + Path.GetExtension(si.FileName).ToLower() != this.FriendlyName + Path.GetExtension(this.FileName) )
					{
						string fullOriginalPath = si.FileLocation + "\\" + si.FileName;
						if ( File.Exists( fullOriginalPath ) )
						{
							// The old area is invalidated before the swap because the new image
							// may cover a different region.
							using ( Region r = this.SelectionRegion )
							{
								ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(r);
							}
							// The old image and link names are captured before AddImage so their
							// references for this activity can be released once the new file is
							// in.
							string oldMD5Name = this.FileName;
							MediaManager manager = MediaManager.SharedInstance;
							manager.Save();
							string oldLinkMD5Name = this.LinkMD5Name;
							// AddImage returns the new file's path in the media store, or null on
							// failure, in which case the object is left unchanged.
							string fullNewPath = manager.AddImage(fullOriginalPath, ScreenObject.Workspace.InteractDocument.ID);

							if ( fullNewPath == null )
							{
								MessageBox.Show("The media could not be added to the local media manager."); 
								manager.DiscardChanges();
							}
							else
							{
								// Releases one activity reference to the old image, and one to the
								// linked document when the link is of Document type.
								manager.RemoveFirstInstanceOfActivityIDForMedia(ScreenObject.Workspace.InteractDocument.ID, oldMD5Name);
								if ( oldLinkMD5Name != null )
								{
									manager.RemoveFirstInstanceOfActivityIDForMedia(ScreenObject.Workspace.InteractDocument.ID, oldLinkMD5Name);
								}
								OnScreenObjectChanging();

								this.FriendlyName = Path.GetFileNameWithoutExtension(fullOriginalPath);
								RectangleF oldBounds = Bounds;
								this.FilePath = fullNewPath;
								this.LoadImage();
								// With Empty bounds, UpdateScreenObjectProperties centres on 0,0
								// and clamps to 0,0, so only the resulting size from the new
								// bitmap matters; GetProportionalBounds then combines it with the
								// old rectangle.
								this.Bounds = Rectangle.Empty;
								this.UpdateScreenObjectProperties();
								this.Bounds = GraphicsUtils.GetProportionalBounds(oldBounds, Bounds.Size);
								if ( this.rotation != si.Rotation )
								{
									this.Rotation = si.Rotation;
								}

								OnScreenObjectChanged();
								manager.Save();
							}
						}
						else
						{
							MessageBox.Show( 
								string.Format("The image could not be changed because the file {0} does not exist.", fullOriginalPath));
						}
					}
					else if ( this.rotation != si.Rotation )
					{
						OnScreenObjectChanging();
						this.Rotation = si.Rotation;
						OnScreenObjectChanged();
						if ( m_tracker != null )
						{
							m_tracker.RepositionKnobs();
						}
						ScreenObject.Workspace.Refresh();
					}
				}
			}
		}
		 
		/// <summary>
		/// Replaces this image on the slide with a graphic template of the same bounds, Z order and
		/// ID, selects the template and records a Modified history action. The Z order is read
		/// before Remove because the template is inserted at that index.
		/// </summary>
		public void MakeTemplateHandler(Object sender, EventArgs e)
		{
			ScreenObject.Workspace.Deselect();
			using ( Region r = this.SelectionRegion )
			{
				ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(r);
			}
			int curZ = this.ZOrder;
			ScreenObject.Workspace.Slide.ScreenObjects.Remove(this);

			ScreenObjectGraphicTemplate gt = new ScreenObjectGraphicTemplate();
			gt.Bounds = this.Bounds;
			ScreenObject.Workspace.Slide.ScreenObjects.Add(gt, curZ);

			ToolInfo newToolInfo = ScreenObject.Workspace.GetToolInfo(typeof(GraphicTemplateScreenObjectTool));
			gt.ToolInfo = newToolInfo;
			ScreenObject.Workspace.SelectScreenObject(gt);

			gt.ID = this.ID;

			// The action holds a clone of this image, taken after it was removed from the slide,
			// together with the original Z index.
			HistoryAction action = new ScreenObjectHistoryAction(
				this.ToolInfo.Name, this.ToolInfo.Image, ScreenObject.Workspace, ScreenObject.Workspace.ActiveLayerIndex,
				ScreenObjectActionTypes.Modified, this.Clone() as ScreenObject, ScreenObject.Workspace.Slide, curZ);
			ScreenObject.Workspace.History.PushNewAction(action);
		}	 

		/// <summary>
		/// Edits the link through CreateLinkForm; a cancelled dialog or an unchanged reference
		/// changes nothing. A Path link has its file added to the media manager and becomes a
		/// Document link; a Document link gains a media reference. The old document reference is
		/// released, and the manager is saved only if either step touched it.
		/// </summary>
		public void CreateLinkHandler(object sender, EventArgs e)
		{
			using (CreateLinkForm linkForm = new CreateLinkForm(link))
			{
				string activityID = ((MainForm)ScreenObject.Workspace.FindForm()).InteractDocument.ID;
				bool needToSave = false;
				if (linkForm.ShowDialog() == DialogResult.OK)
				{
					ExternalDocumentLink newLink = linkForm.Link;
					// Only Reference is compared, so a new link that differs just in type or name
					// is not applied.
					if ((link == null) ||
						newLink.Reference != link.Reference)
					{
						if (newLink.LinkType == ExternalDocumentLinkType.Document ||
							newLink.LinkType == ExternalDocumentLinkType.Path)
						{
							if (newLink.LinkType == ExternalDocumentLinkType.Path)
							{
								string fullNewPath = MediaManager.SharedInstance.AddImage(newLink.Reference, activityID);
								if (fullNewPath == null)
								{
									MessageBox.Show("The document could not be added to the media manager.");
									// A failed add leaves the old link and its media reference
									// untouched.
									return;
								}
								newLink.LinkType = ExternalDocumentLinkType.Document;
								// The reference becomes the stored name without extension; e.g. a
								// returned path ending in abc.pdf gives abc.
								newLink.Reference = Path.GetFileNameWithoutExtension(fullNewPath);
							}
							else
							{
								MediaManager.SharedInstance.AddMediaReference(newLink.Reference, activityID);
							}
							needToSave = true;
						}

						// Only a non-empty Document reference has a media reference to release
						// here.
						if (link != null && link.LinkType == ExternalDocumentLinkType.Document && link.Reference.Length > 0)
						{
							MediaManager.SharedInstance.RemoveFirstInstanceOfActivityIDForMedia(activityID, link.Reference);
							needToSave = true;
						}

						if (needToSave)
						{
							MediaManager.SharedInstance.Save();
						}

						OnScreenObjectChanging();
						link = newLink;
						OnScreenObjectChanged();
					}
				}
			}
		}

		/// <summary>
		/// The menu offers this only when a link exists; the document's media reference for this
		/// activity is released and saved before the link is cleared.
		/// </summary>
		public void RemoveLinkHandler(object sender, EventArgs e)
		{
			if (link.LinkType == ExternalDocumentLinkType.Document && link.Reference.Length > 0)
			{
				string activityID = ((MainForm)ScreenObject.Workspace.FindForm()).InteractDocument.ID;
				MediaManager.SharedInstance.RemoveFirstInstanceOfActivityIDForMedia(activityID, link.Reference);
				MediaManager.SharedInstance.Save();
			}
			
			OnScreenObjectChanging();
			link = null;
			OnScreenObjectChanged();
		}

		public override int GetThumbnail(ThumbnailEditor thumbnailEditor)
		{
			return 0;
		}

		/// <summary>
		/// Writes a ScreenObject element of Type Image: position and size, rotation, an Image
		/// element with the display name, the extension without its dot and the stored name without
		/// extension as Reference, then shadow and the optional link. Example: a stored file
		/// abc.png gives FileExtension png and Reference abc.
		/// </summary>
		public override int Serialize(System.Xml.XmlWriter w)
		{ 
			w.WriteStartElement("ScreenObject");
				w.WriteAttributeString("Type", "Image");
				// ScaleSave runs on clones, so the live position and size keep their current
				// values.
				Position pos = (Position) this.position.Clone();
				ObjectSize size = (ObjectSize) this.objectSize.Clone();
				pos.ScaleSave();
				size.ScaleSave();
				pos.Serialize(w);
				size.Serialize(w);
				w.WriteElementString("Rotation", this.rotation.ToString());
				w.WriteStartElement("Image");
					w.WriteAttributeString("Name", this.FriendlyName);
					string ext = Path.GetExtension(FileName);
					if ( ext.Length > 0 )
					{ 
						w.WriteAttributeString("FileExtension", ext.Substring(1));
					}
					else
					{
						w.WriteAttributeString("FileExtension", "");
					}
					w.WriteAttributeString("Reference", Path.GetFileNameWithoutExtension(FileName)); 
				w.WriteEndElement();
				this.shadow.Serialize(w);
				if (this.link != null)
				{
					this.link.Serialize(w);
				}
			w.WriteEndElement();
			return 0;
		}

		/// <summary>
		/// Reads what Serialize writes. Missing Position, Size or Image, or any part that fails to
		/// parse, returns false; Rotation, Shadow and Link are optional. Reference and extension
		/// are rejoined, e.g. abc plus png as abc.png, and resolved to a full path by the media
		/// manager before the bitmap loads.
		/// </summary>
		public override bool Deserialize(XmlNode ScreenObjectNode)
		{
			XmlElement pos  = ScreenObjectNode["Position"];
			if ( pos == null )
				return false;

			if ( !position.Deserialize(pos) )
				return false;
			position.ScaleLoad();

			XmlElement size = ScreenObjectNode["Size"];
			if ( size == null )
				return false;

			if ( !objectSize.Deserialize(size) )
				return false;
			objectSize.ScaleLoad();

			XmlElement rot = ScreenObjectNode["Rotation"];
			if ( rot != null )
			{
				// An unparsable Rotation leaves rotation at 0, because TryParse writes the default
				// on failure.
				float.TryParse(rot.InnerText, out rotation);
			}

			XmlElement img = ScreenObjectNode["Image"];
			if ( img == null )
				return false;

			if ( img.Attributes["Name"] != null )
			{
				this.FriendlyName = img.Attributes["Name"].Value;
			}

			String extension = String.Empty;
			if ( img.Attributes["FileExtension"] != null )
				extension = img.Attributes["FileExtension"].Value;

			String reference = String.Empty;
			if ( img.Attributes["Reference"] != null )
				reference = img.Attributes["Reference"].Value;

			// An empty extension keeps the bare reference, matching the empty FileExtension
			// Serialize writes for a file without one.
			if (extension.Length > 0)
			{
				reference = reference + "." + extension;
			}
			filePath = MediaManager.SharedInstance.MediaPathForFileName(reference);
			LoadImage();
			
			XmlElement shadow = ScreenObjectNode["Shadow"];
			if ( shadow != null )
			{
				if ( !this.shadow.Deserialize(shadow) )
					return false;
			}

			XmlElement link = ScreenObjectNode["Link"];
			if (link != null)
			{
				// A link that fails to parse is dropped and the whole load reports failure.
				this.link = new ExternalDocumentLink();
				if (!this.link.Deserialize(link))
				{
					this.link = null;
					return false;
				}
			}

			UpdateTransform();
			return true;
		}

		#region Properties

		/// <summary>
		/// FilePath and FilePathString read and write the same field; neither reloads the bitmap,
		/// which takes LoadImage or UpdateScreenObjectProperties.
		/// </summary>
		[Browsable(false)]
		public string FilePath
		{
			get { return filePath; }
			set { filePath = value; }
		}

		[Browsable(false)]
		public string FilePathString
		{
			get { return filePath; }
			set { filePath = value; }
		}


		/// <summary>
		/// Folder of the stored path, compared with the dialog's location in PropertiesHandler.
		/// </summary>
		[DisplayName("File Location")]
		public string FileLocation
		{
			get { return Path.GetDirectoryName(filePath); }
		}

		/// <summary>
		/// Stored file name with extension; Serialize splits it into Reference and FileExtension,
		/// and GetMediaItems uses it as the table key.
		/// </summary>
		[Browsable(false)]
		public string FileName
		{ 
			get { return Path.GetFileName(filePath); }
		}

		/// <summary>
		/// The placeholder, the properties dialog and error messages append the stored file's
		/// extension to this name.
		/// </summary>
		[DisplayName("File Name")]
		public string FriendlyName
		{
			get { return m_friendlyName; }
			set { m_friendlyName = value; }
		}

		[Browsable(false)]
		[DisplayName("Change Image")]
		private string ChangeImage
		{
			get { return changeImage; }
			set { changeImage = value; }
		}

		public ExternalDocumentLink Link
		{
			get { return link; }
			set { link = value; }
		}

		/// <summary>
		/// Non-null only for Document links; PropertiesHandler uses it to release the linked
		/// document's media reference.
		/// </summary>
		public string LinkMD5Name
		{
			get
			{
				if (link != null && link.LinkType == ExternalDocumentLinkType.Document)
				{
					return link.MD5Name;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Same rule as LinkMD5Name; GetMediaItems uses it to name a new link entry.
		/// </summary>
		public string LinkFriendlyName
		{
			get
			{
				if (link != null && link.LinkType == ExternalDocumentLinkType.Document)
				{
					return link.FriendlyName;
				}
				else
				{
					return null;
				}
			}
		}

		#endregion

		/// <summary>
		/// Always disposes the current bitmap first, so a skipped or failed load leaves none. An
		/// empty or missing path returns silently; a shortcut or a decoding error shows a message.
		/// The decoded image is copied into a new Bitmap inside using blocks, so the file stream is
		/// closed once loading finishes.
		/// </summary>
		private void LoadImage()
		{
			if ( curBitmap != null )
			{ 
				curBitmap.Dispose();
				curBitmap = null;
			}
			if ( FilePath.Length == 0 || !File.Exists(FilePath) ) 
				return;
            // The comparison is case-sensitive, so only a lowercase .lnk extension is caught.
            if (Path.GetExtension(FilePath) == ".lnk")
            {
                MessageBox.Show("'" + FriendlyName + Path.GetExtension(FilePath) + "' could not be loaded because it is a shortcut file, not an image.");
                return;
            }

			try
			{
				using (FileStream curStream = new FileStream(this.FilePath, FileMode.Open, FileAccess.Read))
				{
					using (Image curImage = Image.FromStream(curStream))
					{
						curBitmap = new Bitmap(curImage);
					}
				}
			}
			catch ( FileLoadException fle )
			{
				Trace.WriteLine(fle.ToString());
				MessageBox.Show("Could not load image '" + FriendlyName + Path.GetExtension(FileName) + "' at '" + FilePath + "'. Reason: " + fle.ToString());
			}
			catch ( ArgumentException ae )
			{
				Trace.WriteLine(ae.ToString());
				MessageBox.Show("Could not load image '" + FriendlyName + Path.GetExtension(FileName) + "' at '" + FilePath + "'. The file may be corrupt. Message: " + ae.ToString());
			}
			catch ( Exception e )
			{
				Trace.WriteLine(e.ToString());
				MessageBox.Show("Could not load image '" + FriendlyName + Path.GetExtension(FileName) + "' at '" + FilePath + "'. Reason: " + e.ToString());
			}
		}

		/// <summary>
		/// Frees the bitmap but keeps the path, so a later LoadImage or DrawToGraphics can reload
		/// it.
		/// </summary>
		public void UnloadImage()
		{
			if ( curBitmap != null )
			{ 
				curBitmap.Dispose();
				curBitmap = null;
			}
		}

		/// <summary>
		/// Adds this object's media to a table shared across objects: an entry is created the first
		/// time a key is seen and receives AddActivityReference on every call, so two images
		/// sharing one file give one entry with two calls. The image counts only when
		/// includeMediaItems is set; the link's document counts whenever MD5Name is non-null, keyed
		/// by that name.
		/// </summary>
		public override void GetMediaItems(Dictionary<string, MediaEntry> fileNames, string activityID, bool includeMediaItems)
		{
			string key = null;
			MediaEntry entry = null;

			if (includeMediaItems)
			{
				string path = this.FileName;
				if (path != null)
				{
					entry = null;
					key = Path.GetFileName(path);
					fileNames.TryGetValue(key, out entry);
					if (entry == null)
					{
						entry = new MediaEntry();
						entry.Md5 = Path.GetFileNameWithoutExtension(path);
						entry.Extension = Path.GetExtension(path);
						entry.FriendlyName = this.FriendlyName + entry.Extension;
						fileNames[key] = entry;
					}
					entry.AddActivityReference(activityID);
				}
			}

			string linkMD5 = null;
			if (this.link != null)
			{
				linkMD5 = this.link.MD5Name;
			}
			if (linkMD5 != null)
			{
				entry = null;
				fileNames.TryGetValue(linkMD5, out entry);
				if (entry == null)
				{
					entry = new MediaEntry();
					entry.Md5 = Path.GetFileNameWithoutExtension(linkMD5);
					entry.Extension = Path.GetExtension(linkMD5);
					entry.FriendlyName = this.LinkFriendlyName;
					fileNames[linkMD5] = entry;
				}
				entry.AddActivityReference(activityID);
			}
		}

		/// <summary>
		/// Stores a clone of the link keyed by its Reference; the first link seen for a reference
		/// is kept.
		/// </summary>
		public override void GetLinkedItems(Dictionary<string, ExternalDocumentLink> links)
		{
			ExternalDocumentLink entry = null;

			if (this.link != null)
			{
				entry = null;
				links.TryGetValue(this.link.Reference, out entry);
				if (entry == null)
				{
					links[this.link.Reference] = (ExternalDocumentLink)this.link.Clone();
				}
			}
		}
	
		#region Events

		/// <summary>
		/// Reacts only to a Change Image edit on the selected image: the path becomes ChangeImage
		/// and the bitmap reloads between the changing and changed notifications; if that throws,
		/// the path is emptied. The object's area is repainted in either case.
		/// </summary>
		protected override void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			base.propertyGrid1_PropertyValueChanged (s, e);
			if ( ScreenObject.Workspace.propertyGrid1.SelectedObject is ScreenObjectImage && IsSelected && 
				e.ChangedItem.Label == "Change Image" )
			{
				this.OnScreenObjectChanging();
				try
				{
					FilePath = ChangeImage;
					LoadImage();
				}
				catch
				{
					filePath = "";
					using ( Region r = this.SelectionRegion )
					{
						ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(r);
					}
				}
				this.OnScreenObjectChanged();
				using ( Region r = this.SelectionRegion )
				{
					ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(r);
				}
			}
		}

		/// <summary>
		/// Only linked objects react: the hand cursor appears when the object is locked or Ctrl is
		/// held, and a two-second tooltip shows the link's name, or MD5Name if the name is empty.
		/// Without a link the cursor goes back to the default.
		/// </summary>
		public override void OnMouseMove(object sender, MouseEventArgs e)
		{
			base.OnMouseMove (sender, e);

			if (ScreenObject.Workspace == null || ScreenObject.Workspace.ScreenObjectsContainer == null)
				return;

			if (link != null)
			{
				if (ScreenObject.Workspace.ScreenObjectsContainer.Cursor != Cursors.Hand && Locked
					|| (Control.ModifierKeys & Keys.Control) != 0)
				{
					ScreenObject.Workspace.ScreenObjectsContainer.Cursor = Cursors.Hand;
				}

				// TimeSpan.Seconds is the seconds component, not the total; e.g. 3.5 seconds since
				// the last tooltip qualifies.
				TimeSpan time = DateTime.Now.Subtract(toolTipStart);
				if (link != null && time.Seconds > 2)
				{
					if (ScreenObject.Workspace.ScreenObjectsContainer.Cursor != Cursors.Hand && Locked
						|| (Control.ModifierKeys & Keys.Control) != 0)
					{
						ScreenObject.Workspace.ScreenObjectsContainer.Cursor = Cursors.Hand;
					}
					RectangleF bounds = Bounds;
					float x = bounds.Left + bounds.Width / 2;
					float y = bounds.Top + bounds.Height / 2;
					PointF point = new PointF(x, y);
					// A content area not at 100 percent is mapped to surface coordinates first,
					// then to client coordinates, and the point is lifted 10 pixels so the tip
					// sits above the centre.
					if (ScreenObject.Workspace.Slide.ContentArea.Percentage != 100)
					{
						point = ScreenObject.Workspace.ConvertContentAreaPointToSurfaceBox(point);
					}
					point = ScreenObject.Workspace.DocumentView.surfaceBox.SurfaceToClient(point);
					Point toolTipShowPoint = Point.Truncate(point);
					toolTipShowPoint.Offset(0, -10);
					if (!ScreenObject.Workspace.ScreenObjectsContainer.Focused)
					{
						ScreenObject.Workspace.ScreenObjectsContainer.Focus();
					}
					string suffix;
					if (Locked)
					{
						suffix = " (Click to open.)";
					}
					else
					{
						suffix = " (Double click to open.)";
					}
					if (!string.IsNullOrEmpty(link.FriendlyName))
					{
						linkToolTip.Show("Link: " + link.FriendlyName + suffix,
							(IWin32Window)ScreenObject.Workspace.ScreenObjectsContainer, toolTipShowPoint, 2000);
					}
					else
					{
						linkToolTip.Show("Link: " + link.MD5Name + suffix,
							(IWin32Window)ScreenObject.Workspace.ScreenObjectsContainer, toolTipShowPoint, 2000);
					}
					toolTipStart = DateTime.Now;
				}
			}
			else if (ScreenObject.Workspace.ScreenObjectsContainer.Cursor != Cursors.Default)
			{
				ScreenObject.Workspace.ScreenObjectsContainer.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Opens the link on a left click when locked, or on a double click otherwise. URL links
		/// open only as absolute http or https addresses; other types are looked up in the media
		/// manager and the stored file is opened by the shell. A started process is brought to
		/// front after waiting up to five seconds for it to go idle.
		/// </summary>
		public override void OnMouseDown(object sender, MouseEventArgs e)
		{
			base.OnMouseDown (sender, e);

			if (e.Button == MouseButtons.Left && link != null)
			{
				if (Locked || e.Clicks == 2)
				{
					Process process = null;
					if (link.LinkType == ExternalDocumentLinkType.URL)
					{
						Uri webAddress;
						if (Uri.TryCreate(link.Reference, UriKind.Absolute, out webAddress) &&
							(webAddress.Scheme == Uri.UriSchemeHttp || webAddress.Scheme == Uri.UriSchemeHttps))
						{
							try
							{
								process = Process.Start(webAddress.AbsoluteUri);
							}
							catch (Exception ex)
							{
								MessageBox.Show("The web site '" + link.Reference + "' could not be opened. Reason: " + ex.Message);
							}
						}
						else
						{
							MessageBox.Show("The web site '" + link.Reference + "' could not be opened because it is not a web address.");
						}
					}
					else
					{
						MediaEntry entry = MediaManager.SharedInstance[link.Reference];
						if (entry != null)
						{
							string path = MediaManager.SharedInstance.MediaPathForFileName(entry.FullName);
                            try
                            {
							    process = Process.Start(path);
                            }
                            catch (System.ComponentModel.Win32Exception we)
                            {
                                // This native error code gets its own message; any other failure
                                // shows the system text.
                                if (we.NativeErrorCode == -2147221003)
                                {
                                    MessageBox.Show("No application could be found to open this document.");
                                }
                                else
                                {
                                    MessageBox.Show(we.Message, "Could not open the document");
                                }
                            }
						}
					}
					if (process != null)
					{
						try
						{
							// The list includes the new process itself, so one or fewer means no
							// earlier instance was running; the returned Process objects are
							// disposed afterwards.
							Process[] priorInstances = Process.GetProcessesByName(process.ProcessName);
							if (priorInstances.Length <= 1)
							{
								process.WaitForInputIdle(5000);
								Lorvator.Utility.WIN32Helpers.BringWindowToFront(process.MainWindowHandle);
							}
							foreach (Process process2 in priorInstances)
							{
								process2.Dispose();
							}
						}
						catch (InvalidOperationException)
						{
							// The viewer has already exited, e.g. after handing the document to a
							// running instance, so it has no window to bring to front.
						}
					}
				}
			}
		}
		#endregion Events
	}
}

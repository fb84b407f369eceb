/*
 * Implements a slide object that stands for a link to an external document or web address, drawn
 * as a built-in link icon chosen by link type and file extension. LoadImage picks the icon bitmap,
 * UpdateScreenObjectProperties sizes a new object from it, and Paint and DrawToGraphics draw it.
 * Hovering shows a throttled tooltip and a hand cursor. A single click on a locked object, or a
 * double click otherwise, opens the web address or the media-manager document. Serialization
 * persists position, size, rotation, shadow and the link, and a context-menu command swaps the
 * object for a ScreenObjectGraphicTemplate.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Xml;
using System.IO;

using Interact.Design.ScreenObjects.Links;

using Lorvator.Utility;
namespace Interact.Design.ScreenObjects
{
	[Serializable]
	public class ScreenObjectImageLink : ScreenObject
    {
        /// <summary>
        /// The icon bitmap is owned by this object; it is disposed on reload and in UnloadImage,
        /// and it is null until LoadImage runs.
        /// </summary>
        protected Bitmap curBitmap;
        protected ExternalDocumentLink link;

        public override object Clone()
        {
            ScreenObjectImageLink screenObject = new ScreenObjectImageLink();
            SetPropertiesToClone(screenObject);
            return screenObject;
        }

        /// <summary>
        /// Initializing is held true while the fields are copied. The bitmap is cloned, while size,
        /// position and link are assigned through their properties.
        /// </summary>
        protected override void SetPropertiesToClone(ScreenObject screenObject)
        {
            base.SetPropertiesToClone(screenObject);

            screenObject.Initializing = true;
            
            ScreenObjectImageLink so = (ScreenObjectImageLink)screenObject;
            
            if (curBitmap != null)
            {
                so.curBitmap = (Bitmap)curBitmap.Clone();
            }
            so.ObjectSize = this.ObjectSize;
            so.Position = this.Position;
            so.Link = this.Link;
            screenObject.Initializing = false;
        }

        protected ToolTip linkToolTip = new ToolTip();
        /// <summary>
        /// Starts two seconds in the past; OnMouseMove measures elapsed time from this value to
        /// throttle how often the tooltip is shown.
        /// </summary>
        DateTime toolTipStart = DateTime.Now.Subtract(new TimeSpan(0,0,2));

        public ScreenObjectImageLink()
        {                     
        }

        public ScreenObjectImageLink(ExternalDocumentLink link)
        {
            this.link = link;
        }
        ~ScreenObjectImageLink()
        {
            this.linkToolTip.Dispose();
        }

        protected override void CreateTracker()
        {
            this.m_tracker = new ScreenObjectRectTracker(this);
        }        

        /// <summary>
        /// Draws at the workspace's content-area scale, offset by the content area's client
        /// location.
        /// </summary>
        public override void Paint( PaintEventArgs e )
		{
            this.Paint(e, ScreenObject.Workspace.ContentAreaScaleFactor, ScreenObject.Workspace.ContentAreaClientRectangle.Location);
        }
        /// <summary>
        /// Any exception during drawing is swallowed. The selection tracker is drawn only while the
        /// object is selected.
        /// </summary>
        public void Paint(PaintEventArgs e, ScaleFactor scaleFactor, PointF drawingOffset )
        {
            try
            {
                Graphics g = e.Graphics;
                GraphicsState gs = g.Save();

                g.Transform = this.Transform;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                RectangleF destRect = scaleFactor.ScaleRectangle(Bounds);
                
                SizeF onetoOne = scaleFactor.ScaleSize(new SizeF(Utility.ONE_TO_ONE_WIDTH, Utility.ONE_TO_ONE_HEIGHT));
                
                g.Transform = this.Transform;
                destRect.Offset(drawingOffset);
                g.DrawImage(curBitmap, destRect);
                
                if (this.IsSelected)
                {
                    this.m_tracker.Draw(g);
                }
                
                g.Restore(gs);
                
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads the icon on demand, for instance after UnloadImage. It uses the scale-aware
        /// transform instead of the stored one.
        /// </summary>
        public override void DrawToGraphics(Graphics g, System.Drawing.Rectangle graphicsSize, ScaleFactor scaleFactor, PointF drawingOffset)
        {
            if (this.curBitmap == null)
            {
                this.LoadImage();
            }

            GraphicsState gs = g.Save();

            g.Transform = this.GetTransform(scaleFactor);
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;

            RectangleF destRect = scaleFactor.ScaleRectangle(Bounds);

            destRect.Offset(drawingOffset);
            g.DrawImage(curBitmap, destRect);

            g.Restore(gs);
        }

        public override void CreateScreenObjectcontrol()
        {
         
        }

        public override void InitializeControlProperties()
        {
             
        }

        /// <summary>
        /// Sizing runs only when width or height is zero. The bitmap's natural size is capped first
        /// by width and then by height, keeping the aspect ratio with rounding. For example, a
        /// 400x300 bitmap with a width limit of 200 becomes 200 x (200 * 300 / 400 + 0.5) = 150.
        /// </summary>
        public override void UpdateScreenObjectProperties()
        {
            base.UpdateScreenObjectProperties();
            LoadImage();

            int newWidth, newHeight;
            if (Bounds.Height == 0 || Bounds.Width == 0)
            {
                newWidth = this.curBitmap.Width;
                newHeight = this.curBitmap.Height;
                if (newWidth >Utility.ONE_TO_ONE_WIDTH)
                {
                    newWidth = Utility.ONE_TO_ONE_WIDTH;
                    newHeight = (int)((double)newWidth * (double)curBitmap.Height / (double)this.curBitmap.Width + 0.5);
                    
                }
                if (newHeight > Utility.ONE_TO_ONE_HEIGHT)
                {
                    newHeight = Utility.ONE_TO_ONE_HEIGHT;
                    newWidth = (int)((double)newHeight * (double)curBitmap.Width / (double)this.curBitmap.Height + 0.5);                                        
                }
           
                
                // The current top-left is treated as the centre of the new box, and negative
                // coordinates are clamped to zero. For example, a point of (10, 10) with a 64x64
                // box gives (-22, -22), which becomes (0, 0).
                RectangleF newBox = new RectangleF(Bounds.Left-newWidth/2,Bounds.Top-newHeight/2,(float)newWidth,(float)newHeight);
                if (newBox.X < 0)
                    newBox.Location = new PointF(0,newBox.Y);
                if (newBox.Y < 0)
                    newBox.Location = new PointF(newBox.X , 0);
                Bounds = newBox;
            }
        }


        //This function is to add additional menu items to right-click context.
        //We can overwite this to add more menu items to the object. 
        public override void AddAdditionalContextMenuItems(ContextMenuStrip contextMenu)
        {
            this.AddCommonMenuItems(contextMenu);

            if (contextMenu.Items.Count > 0)
            {
                contextMenu.Items.Add(new ToolStripSeparator());
            }

            contextMenu.Items.Add("&Convert to template", null, this.MakeTemplateHandler);  
        }

        /// <summary>
        /// Replaces this link with a template of the same bounds at the same z-order, discarding
        /// the link. The history action records a clone of this link object as Modified.
        /// </summary>
        public void MakeTemplateHandler(object sender, EventArgs e)
        {
            ScreenObject.Workspace.Deselect();
            ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(this.SelectionDeviceBounds);

            int zorder = this.ZOrder;
            ScreenObject.Workspace.Slide.ScreenObjects.Remove(this);

            ScreenObjectGraphicTemplate so = new ScreenObjectGraphicTemplate();
            so.Bounds = this.Bounds;
            ScreenObject.Workspace.Slide.ScreenObjects.Add(so, zorder);

            ToolInfo userType = ScreenObject.Workspace.GetToolInfo(typeof(GraphicTemplateScreenObjectTool));
            so.ToolInfo = userType;
            ScreenObject.Workspace.SelectScreenObject(so);
            so.ID = this.ID; // this will put the old id object in the id table and get rid of the new id object
            HistoryAction action = new ScreenObjectHistoryAction(
                this.ToolInfo.Name, this.ToolInfo.Image, ScreenObject.Workspace, ScreenObject.Workspace.ActiveLayerIndex,
                ScreenObjectActionTypes.Modified, (ScreenObject)this.Clone(), ScreenObject.Workspace.Slide, zorder);
            ScreenObject.Workspace.History.PushNewAction(action);
        }

		public override int GetThumbnail( ThumbnailEditor thumbnailEditor )
		{
			return 0;
		}

        /// <summary>
        /// Writes the "ImageLink" element. Position and size are saved from ScaleSave'd clones, and
        /// the link is written only when one is set.
        /// </summary>
        public override int Serialize( XmlWriter w)
		{
            w.WriteStartElement("ScreenObject");
            w.WriteAttributeString("Type", "ImageLink");

            Position newPosition = (Position)this.position.Clone();
            ObjectSize newSize = (ObjectSize)this.objectSize.Clone();
            
            newPosition.ScaleSave();
            newSize.ScaleSave();
            
            newPosition.Serialize(w);
            newSize.Serialize(w);
            // Rotation is written with ToString and read back with float.TryParse, both using the
            // current culture.
            w.WriteElementString("Rotation", rotation.ToString());

            shadow.Serialize(w);

            if (link != null)
            {
                link.Serialize(w);
            }

            w.WriteEndElement();

			return 0;
		}

        /// <summary>
        /// Position and Size are required. Rotation is optional, and an unparseable value leaves
        /// rotation at 0. Shadow is optional but must load if present. A link that fails to load is
        /// cleared and the method returns false. The transform is rebuilt only on full success.
        /// </summary>
        public override bool Deserialize(System.Xml.XmlNode ScreenObjectNode)
		{
            XmlElement e = (XmlElement)ScreenObjectNode.SelectSingleNode("Position");
            if (e == null)
                return false;

            if (!position.Deserialize(e))
                return false;

            position.ScaleLoad();

            e = (XmlElement)ScreenObjectNode.SelectSingleNode("Size");
            if (e == null)
                return false;

            if (!objectSize.Deserialize(e))
                return false;

            objectSize.ScaleLoad();

            XmlElement rotElement = (XmlElement)ScreenObjectNode.SelectSingleNode("Rotation");
            if (rotElement != null)
            {
                float.TryParse(rotElement.InnerText, out this.rotation);
            }

            XmlElement shadowNode = (XmlElement)ScreenObjectNode.SelectSingleNode("Shadow");
            if (shadowNode != null)
            {
                if (!shadow.Deserialize(shadowNode))
                    return false;
            }

            e = (XmlElement)ScreenObjectNode.SelectSingleNode("Link");
            if (e != null)
            {
                this.link = new ExternalDocumentLink();
                if (!this.link.Deserialize(e))
                {
                    this.link = null;
                    return false;
                }
            }

            this.UpdateTransform();

			return true;
		}

        public ExternalDocumentLink Link
        {
            get
            {
                return this.link;
            }
            set
            {
                this.link = value;
            }
        }

        /// <summary>
        /// Returns a name only for Document-type links; URL links and a missing link give null.
        /// </summary>
        public string LinkMD5Name
        {
            get
            {
                if (link != null)
                {
                    if (link.LinkType == ExternalDocumentLinkType.Document)
                    {
                        return link.MD5Name;
                    }
                }
                return null;
            }
        }

        public string LinkFriendlyName
        {
            get
            {
                if (link != null)
                {
                    if (link.LinkType == ExternalDocumentLinkType.Document)
                    {
                        return link.FriendlyName;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Requires a link to be set. A URL link always gets the URL icon whatever its extension.
        /// Otherwise ".pdf" is matched case-insensitively, then image or media extensions, and
        /// anything else gets the document icon. If loading fails, the bitmap stays null and a
        /// message is shown.
        /// </summary>
        void LoadImage()
        {
            if (curBitmap != null)
            {
                curBitmap.Dispose();
                curBitmap = null;
            }
            string ext = Path.GetExtension(this.link.FriendlyName);
            Image im = null;
            if (link.LinkType == ExternalDocumentLinkType.URL)
            {
                im = Interact.Design.Properties.Resources.URLLink;
            }
            else if (ext.ToLower() == ".pdf")
            {
                im = Interact.Design.Properties.Resources.PDFLink;
            }
            else if (MediaManager.IsImageOrMediaExtension(ext))  
            {
                im = Interact.Design.Properties.Resources.MediaLink;
            }
            else
            {
                im = Interact.Design.Properties.Resources.DocLink;
            }
            try
            {
                // The resource image is copied into a new Bitmap, so disposing curBitmap later
                // does not touch the shared resource.
                curBitmap = new Bitmap(im);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
                MessageBox.Show("Could not load link resource. Reason: " + e.ToString());
            }
        }

        public void UnloadImage()
        {
            if (curBitmap != null)
            {
                curBitmap.Dispose();
                curBitmap = null;
            }
        }

        /// <summary>
        /// Entries are keyed by the link's MD5 name, so several objects with the same file share
        /// one entry, and each call adds the activity reference. A name such as "abc.pdf" is split
        /// into Md5 "abc" and Extension ".pdf".
        /// </summary>
        public override void GetMediaItems(Dictionary<string, MediaEntry> fileNames, string activityID, bool includeMediaItems)
        {
            MediaEntry me = null;
            string md5Name = null;
            if (link != null)
            {
                md5Name = link.MD5Name;
            }
            if (md5Name != null)
            {
                me= null;
                fileNames.TryGetValue(md5Name, out me);
                if (me == null)
                {
                    me = new MediaEntry();
                    me.Md5 = Path.GetFileNameWithoutExtension(md5Name);
                    me.Extension = Path.GetExtension(md5Name);
                    me.FriendlyName = this.LinkFriendlyName;
                    fileNames[md5Name] = me;
                }
                me.AddActivityReference(activityID);
            }
        }

        /// <summary>
        /// Links are keyed by Reference, and the first object to report a reference wins. A clone
        /// is stored so the collection does not share this object's link.
        /// </summary>
        public override void GetLinkedItems(Dictionary<string, ExternalDocumentLink> links)
        {
            ExternalDocumentLink eLink = null;
            if (this.link != null)
            {
                eLink = null;
                links.TryGetValue(this.link.Reference, out eLink);
                if (eLink == null)
                {
                    links[this.link.Reference] = (ExternalDocumentLink)this.link.Clone();
                }
            }
        }

        /// <summary>
        /// Returns early when there is no workspace or container. Because &amp;&amp; binds tighter
        /// than ||, the hand cursor is set either when a locked object's cursor is not yet a hand
        /// or whenever Ctrl is held.
        /// </summary>
        public override void  OnMouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(sender, e);
            if (ScreenObject.Workspace == null)
                return;
            if (ScreenObject.Workspace.ScreenObjectsContainer == null)
                return;
            
            if ((this.link != null))
            {
                if (ScreenObject.Workspace.ScreenObjectsContainer.Cursor != Cursors.Hand && this.Locked
                    || (Control.ModifierKeys & Keys.Control) != 0
                    )
                {
                    ScreenObject.Workspace.ScreenObjectsContainer.Cursor = Cursors.Hand;
                }

                TimeSpan span = DateTime.Now.Subtract(this.toolTipStart);
                // Seconds is the seconds component of the elapsed span, so this needs a span with
                // a seconds part of at least 3.
                if (((this.link != null) && (span.Seconds > 2)))
                {
                    if (ScreenObject.Workspace.ScreenObjectsContainer.Cursor != Cursors.Hand && this.Locked
                        || (Control.ModifierKeys & Keys.Control) != 0
                        )
                    {
                        ScreenObject.Workspace.ScreenObjectsContainer.Cursor = Cursors.Hand;
                    }
                    RectangleF bounds = this.Bounds;
                    float x = bounds.Left + (bounds.Width / 2f);
                    float y = bounds.Top + (bounds.Height / 2f);
                    PointF pf = new PointF(x, y);
                    // The object's centre is mapped to surface-box coordinates only when the
                    // content area is scaled, then converted to client coordinates and raised 10
                    // pixels for the tooltip.
                    if (ScreenObject.Workspace.Slide.ContentArea.Percentage != 100)
                    {
                        pf = ScreenObject.Workspace.ConvertContentAreaPointToSurfaceBox(pf);
                    }
                    pf = ScreenObject.Workspace.DocumentView.surfaceBox.SurfaceToClient(pf);
                    Point pt = Point.Truncate(pf);
                    pt.Offset(0, -10);
                    if (!ScreenObject.Workspace.ScreenObjectsContainer.Focused)
                    {
                        ScreenObject.Workspace.ScreenObjectsContainer.Focus();
                    }
                    string openMessage = null;
                    // The hint matches OnMouseDown, where a locked object opens on a single click
                    // and an unlocked one needs a double click.
                    if (this.Locked)
                    {
                        openMessage = " (Click to open.)";
                    }
                    else
                    {
                        openMessage = " (Double click to open.)";
                    }
                    // Falls back to the MD5 name when no friendly name is set; the tooltip is
                    // shown for 2000 ms, and the timestamp is reset to throttle it.
                    if (!String.IsNullOrEmpty(this.link.FriendlyName))
                    {
                        this.linkToolTip.Show("Link: " + this.link.FriendlyName + openMessage, ScreenObject.Workspace.ScreenObjectsContainer, pt, 2000);
                    }
                    else
                    {
                        this.linkToolTip.Show("Link: " + this.link.MD5Name + openMessage, ScreenObject.Workspace.ScreenObjectsContainer, pt, 2000);
                    }
                    this.toolTipStart = DateTime.Now;
                }
            }
            else 
            {
                // Objects without a link restore the default cursor.
                if (ScreenObject.Workspace.ScreenObjectsContainer.Cursor != Cursors.Default)
                {
                    ScreenObject.Workspace.ScreenObjectsContainer.Cursor = Cursors.Default;
                }
            }
        }

        private static bool TryGetWebUri(string reference, out Uri uri)
        {
            uri = null;
            if (String.IsNullOrEmpty(reference))
                return false;
            string text = reference.Trim();
            if (!Uri.TryCreate(text, UriKind.Absolute, out uri)
                && !Uri.TryCreate("http://" + text, UriKind.Absolute, out uri))
                return false;
            return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
        }

        /// <summary>
        /// Only a left click on an object with a link is handled. URL links are validated and
        /// opened through their AbsoluteUri. Document links are looked up in the media manager by
        /// Reference, and nothing happens if no entry exists.
        /// </summary>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(sender, e);
            if (e.Button == MouseButtons.Left &&
                link != null)
            {
                if (this.Locked || e.Clicks == 2)
                {
                    Process p = null;
                    if (link.LinkType == ExternalDocumentLinkType.URL)
                    {
                        Uri webUri;
                        if (!TryGetWebUri(link.Reference, out webUri))
                        {
                            MessageBox.Show("The web site '" + link.Reference + "' could not be opened. Reason: The link is not a web address.");
                        }
                        else try
                        {
                            p = Process.Start(webUri.AbsoluteUri);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("The web site '" + link.Reference + "' could not be opened. Reason: " + ex.Message);
                        }
                    }
                    else
                    {
                        MediaEntry me = MediaManager.SharedInstance[link.Reference];
                        if (me != null)
                        {
                            string path = MediaManager.SharedInstance.MediaPathForFileName(me.FullName);
                            try
                            {
                                p = Process.Start(path);
                            }
                            catch (System.ComponentModel.Win32Exception ex)
                            {
                                // One particular native error code gets a no-application message;
                                // any other failure shows the exception text.
                                if (ex.NativeErrorCode == -2147221003)
                                {
                                    MessageBox.Show("No application could be found to open this document.");
                                }
                                else
                                {
                                    MessageBox.Show(ex.Message, "Could not open the document");
                                }
                            }
                        }
                    }
                    // p stays null when no process was started or opening failed. The window is
                    // brought forward, after waiting up to 5000 ms for input idle, only when at
                    // most one process with that name is running; the process array is disposed
                    // afterwards.
                    if (p != null)
                    {
                        try
                        {
                            Process[] procs = Process.GetProcessesByName(p.ProcessName);
                            if (procs.Length <= 1)
                            {
                                p.WaitForInputIdle(5000);
                                Lorvator.Utility.WIN32Helpers.BringWindowToFront(p.MainWindowHandle);
                            }
                            foreach (Process proc in procs)
                            {
                                proc.Dispose();
                            }
                        }
                        catch (InvalidOperationException)
                        {
                            // The viewer has already exited, e.g. after handing the document to a
                            // running instance, so it has no window to bring forward.
                        }
                    }
                }
            }
        }
    }
}

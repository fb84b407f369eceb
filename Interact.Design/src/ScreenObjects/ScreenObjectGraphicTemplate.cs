/*
 * Provides a placeholder slide object that draws a dashed outline with two bordered icon buttons,
 * an image button and an equation button, centred inside it. Clicking a button replaces the
 * placeholder with a real image, media or equation object. Paint computes and stores the button
 * rectangles in device coordinates, and OnMouseUp hit-tests the mouse point against them, so
 * clicks register only after the object has been painted at least once. The constructor subscribes
 * the object to its own ObjectIconClicked event, whose handler routes to ChangeToMedia or
 * ChangeToEquation. Each replacement removes this object from the slide, inserts the new object at
 * the same z-order, passes this ID on, and records a Modified history action holding a clone of
 * the placeholder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Xml;
using System.IO;



using Lorvator.Utility;
namespace Interact.Design.ScreenObjects
{
	public class ScreenObjectGraphicTemplate : ScreenObjectTemplate
	{
        public ScreenObjectGraphicTemplate() 
            : base()
        {
            // Both icons are created at 16x16, and IconWidth, IconHeight and Paint all lay out the
            // buttons from these icon sizes.
            m_imageIcon = new Icon(Interact.Design.Properties.Resources.Image1, new Size(16, 16));
            m_equationIcon = new Icon(Interact.Design.Properties.Resources.Equation1, new Size(16, 16));
            // The object listens to its own event, so a click on a button converts it even when no
            // outside handler is attached; outside subscribers are notified too.
            this.ObjectIconClicked += new ObjectIconClickedEventHandler(ScreenObjectGraphicTemplate_ObjectIconClicked);
        }

        /// <summary>
        /// The clone gets fresh icons from the constructor; the button rectangles are not copied
        /// and stay empty until the clone is painted.
        /// </summary>
        public override object Clone()
        {
            ScreenObjectGraphicTemplate screenObject = new ScreenObjectGraphicTemplate();
            SetPropertiesToClone(screenObject);
            return screenObject;
        }

        protected override void SetPropertiesToClone(ScreenObject screenObject)
        {
            base.SetPropertiesToClone(screenObject);
        }

        /// <summary>
        /// The total width is two icons plus six 3D border widths; with 16-pixel icons and a
        /// 2-pixel border that is 16 + 16 + 12 = 44 pixels.
        /// </summary>
        int IconWidth
        {
            get
            {
                int width = m_imageIcon.Width + m_equationIcon.Width + SystemInformation.Border3DSize.Width * 6;
                return width;
            }
        }
        /// <summary>
        /// The height is one icon plus a border above and below, e.g. 16 + 2 * 2 = 20 pixels.
        /// </summary>
        int IconHeight
        {
            get
            {
                int height = m_imageIcon.Height + SystemInformation.Border3DSize.Width * 2;
                return height;
            }
        }

        /// <summary>
        /// Grows the base selection rectangle around its centre whenever the object is smaller than
        /// the button strip, so invalidating this area also repaints the buttons. For example, with
        /// X = 100, Width = 20 and IconWidth = 44, X becomes 100 + 10 - 22 - 1 = 87 and Width
        /// becomes 46; the final Inflate then gives X = 86, Width = 48.
        /// </summary>
        public override Rectangle SelectionDeviceBounds
        {
            get
            {
                Rectangle rect = base.SelectionDeviceBounds;
                if (this.IconWidth > rect.Width)
                {
                    rect.X = rect.X + rect.Width / 2 - this.IconWidth / 2 - 1;
                    rect.Width = this.IconWidth + 2;
                }
                if (this.IconHeight > rect.Height)
                {
                    rect.Y = rect.Y + rect.Height / 2 - this.IconHeight / 2 - 1;
                    rect.Height = this.IconHeight + 2;
                }
                // The one-pixel inflate is applied in every case, not only when the buttons
                // overflow.
                rect.Inflate(1, 1);
                return rect;
            }
        }

        public override void Paint(PaintEventArgs e)
        {
            base.Paint(e);

            Graphics g = e.Graphics;
            GraphicsState gs = g.Save();
            Pen p = null;
            p = new Pen(Color.Black, 1);
            p.DashStyle = DashStyle.Custom;
            p.DashPattern = new float[] { 4, 4 };
            // Anchoring the rendering origin at the object's corner keeps the 4-on, 4-off dash
            // pattern starting at the same point wherever the object sits.
            g.RenderingOrigin = new Point(this.DeviceBounds.Left, this.DeviceBounds.Top);

            g.DrawRectangle(p, this.DeviceBounds);
            p.Dispose();

            if (m_showFeedback)
            {
                g.FillRectangle(new SolidBrush(Color.LightBlue), this.DeviceBounds);
            }

            int totalWidth = this.IconWidth;
            // This is the same value as IconHeight.
            int totalHeight = m_imageIcon.Height + SystemInformation.Border3DSize.Width * 2;
                
            // Centres the whole button strip horizontally and adds one border width so the icon
            // lands inside its own 3D border. If the object is narrower than the strip, x falls to
            // the left of the object's edge.
            int x = this.DeviceBounds.Left + (this.DeviceBounds.Width - totalWidth) / 2 + SystemInformation.Border3DSize.Width;
            int y = this.DeviceBounds.Top + (this.DeviceBounds.Height - totalHeight) / 2 + SystemInformation.Border3DSize.Height;
            g.DrawIcon(m_imageIcon, x, y);
            // The stored rectangle includes the 3D border, so a click on the border counts as a
            // hit in OnMouseUp.
            m_imageIconRect = new System.Drawing.Rectangle(new Point(x, y), m_imageIcon.Size);
            m_imageIconRect.Inflate(SystemInformation.Border3DSize.Width, SystemInformation.Border3DSize.Height);
            ControlPaint.DrawBorder3D(g, m_imageIconRect);
            
            // Steps past the image icon and two border widths, so the two bordered buttons sit
            // edge to edge.
            x += m_imageIcon.Size.Width + SystemInformation.Border3DSize.Width * 2;
            g.DrawIcon(m_equationIcon, x, y);
            m_equationIconRect = new System.Drawing.Rectangle(new Point(x, y), m_equationIcon.Size);
            m_equationIconRect.Inflate(SystemInformation.Border3DSize.Width, SystemInformation.Border3DSize.Height);
            ControlPaint.DrawBorder3D(g, m_equationIconRect);                

            // Restoring the saved state also undoes the RenderingOrigin change made above.
            e.Graphics.Restore(gs);
        }

        /// <summary>
        /// The scaled rendering path draws only the dashed outline and an unconditional light-blue
        /// fill; the buttons are not drawn here. Bounds are scaled by scaleFactor and shifted by
        /// drawingOffset before drawing.
        /// </summary>
        public override void DrawToGraphics(Graphics g, System.Drawing.Rectangle graphicsSize, ScaleFactor scaleFactor, PointF drawingOffset)
        {
            base.DrawToGraphics(g, graphicsSize, scaleFactor, drawingOffset);

            RectangleF scaled = scaleFactor.ScaleRectangle(Bounds);
            scaled.Offset(drawingOffset);

            Pen p = null;
            p = new Pen(Color.Black, 1);
            p.DashStyle = DashStyle.Custom;
            p.DashPattern = new float[] { 4, 4 };
            // Adding 0.5 before truncating rounds to the nearest pixel; for example, 10.6 becomes
            // 11.
            g.RenderingOrigin = new Point((int)(scaled.Left + 0.5), (int)(scaled.Top + 0.5));

            g.DrawRectangle(p, scaled.Left, scaled.Top, scaled.Width, scaled.Height);
            p.Dispose();
            g.FillRectangle(new SolidBrush(Color.LightBlue), scaled.Left, scaled.Top, scaled.Width, scaled.Height);
        }

        /// <summary>
        /// Writes the "GraphicTemplate" element with position and size only. ScaleSave is applied
        /// to clones, so the live position and size are not altered by saving.
        /// </summary>
        public override int Serialize( XmlWriter w)
		{
            w.WriteStartElement("ScreenObject");
            w.WriteAttributeString("Type", "GraphicTemplate");

            Position newPosition = (Position)this.position.Clone();
            ObjectSize newSize = (ObjectSize)this.objectSize.Clone();
            
            newPosition.ScaleSave();
            newSize.ScaleSave();
            
            newPosition.Serialize(w);
            newSize.Serialize(w);

            w.WriteEndElement();

			return 0;
		}

        /// <summary>
        /// Both Position and Size elements are required; the method returns false at the first one
        /// that is missing or fails to load. Position may already have been replaced when Size then
        /// fails. ScaleLoad runs only after each successful load.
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

			return true;
		}

        public enum ObjectIcon
        {
            Image,
            Movie,
            Equation,
        }

        public delegate void ObjectIconClickedEventHandler(object sender, ObjectIcon icon);

        /// <summary>
        /// Raised from OnMouseUp with the button that was released over.
        /// </summary>
        public event ObjectIconClickedEventHandler ObjectIconClicked;

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(sender, e);
        }

        /// <summary>
        /// The mouse point is converted to device coordinates to match the stored button
        /// rectangles. The image button is tested first, and a release outside both buttons raises
        /// nothing.
        /// </summary>
        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            base.OnMouseUp(sender, e);
            Point devicePoint = new Point(e.X, e.Y);
            devicePoint = ScreenObject.Workspace.PointToDevice(devicePoint);
            if (m_imageIconRect.Contains(devicePoint))
            {
                if (this.ObjectIconClicked != null)
                {
                    this.ObjectIconClicked(this, ObjectIcon.Image);
                }
            }
            else if (m_equationIconRect.Contains(devicePoint))
            {
                if (this.ObjectIconClicked != null)
                {
                    this.ObjectIconClicked(this, ObjectIcon.Equation);
                }
            }
        }


        /// <summary>
        /// Any icon value other than Image or Equation leaves the switch without doing anything.
        /// </summary>
        void ScreenObjectGraphicTemplate_ObjectIconClicked(object sender, ObjectIcon icon)
        {
            switch (icon)
            {
                case ObjectIcon.Image:
                    this.ChangeToMedia();
                    break;
                case ObjectIcon.Equation:
                    this.ChangeToEquation();
                    break;
            }
        }

        /// <summary>
        /// A cancelled browse returns without changes. The file is tested as media first, then as
        /// an image, then by a ".qdo" extension; a file matching none of these leaves the
        /// placeholder in place.
        /// </summary>
        void ChangeToMedia()
        {
            string filename = null;
            bool success = MainForm.BrowseForMedia(ref filename);
            if (!success)
                return;

            if (SetMediaProperties.Supports(filename))
            {
                HistoryAction action = this.DoChangeToMovie(filename);

                ScreenObject.Workspace.History.PushNewAction(action);
            }
            else if (SetImageProperties.Supports(filename))
            {
                HistoryAction action = this.DoChangeToImage(filename);

                ScreenObject.Workspace.History.PushNewAction(action);
            }
            else if (Path.GetExtension(filename) == ".qdo")
            {
                HistoryAction action = this.DoChangeToMovie(filename);
                ScreenObject.Workspace.History.PushNewAction(action);
            }
        }

        /// <summary>
        /// Adds the file to the media manager under the current document's ID; if that fails, it
        /// shows a message and returns null before the slide is touched.
        /// </summary>
        public HistoryAction DoChangeToImage(string filename)
        {
            string newMD5FileName = MediaManager.SharedInstance.AddImage(filename, ScreenObject.Workspace.InteractDocument.ID);
            if (newMD5FileName == null)
            {
                MessageBox.Show("The media could not be added to the local media manager.");
                return null;
            }

            // The old selection area is invalidated before removal so the placeholder's buttons
            // are erased from the screen.
            ScreenObject.Workspace.Deselect();
            ScreenObject.Workspace.ScreenObjectsContainer.Focus();
            ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(this.SelectionDeviceBounds);

            // The z-order is captured before Remove so the replacement can be inserted at the same
            // depth.
            int zorder = this.ZOrder;
            ScreenObject.Workspace.Slide.ScreenObjects.Remove(this);

            ScreenObjectImage so = new ScreenObjectImage(newMD5FileName);
            so.FriendlyName = System.IO.Path.GetFileNameWithoutExtension(filename);
            // Bounds are emptied before UpdateScreenObjectProperties, and the resulting size is
            // then fitted proportionally into the placeholder's bounds.
            so.Bounds = System.Drawing.Rectangle.Empty;
            so.UpdateScreenObjectProperties();
            SizeF newSize = so.Bounds.Size;
            so.Bounds = Lorvator.Utility.GraphicsUtils.GetProportionalBounds(this.Bounds, newSize);

            ScreenObject.Workspace.Slide.ScreenObjects.Add(so, zorder);

            ToolInfo userType = ScreenObject.Workspace.GetToolInfo(typeof(ImageScreenObjectTool));
            so.ToolInfo = userType;
            ScreenObject.Workspace.SelectScreenObject(so);
            so.ID = this.ID; // this will put the old id object in the id table and get rid of the new id object
            // The returned action stores a clone of the placeholder as a Modified change; the
            // caller is responsible for pushing it onto the history.
            HistoryAction action = new ScreenObjectHistoryAction(
                this.ToolInfo.Name, this.ToolInfo.Image, ScreenObject.Workspace, ScreenObject.Workspace.ActiveLayerIndex,
                ScreenObjectActionTypes.Modified, (ScreenObject)this.Clone(), ScreenObject.Workspace.Slide, zorder);
            return action;
        }

        /// <summary>
        /// Follows the same steps as DoChangeToImage, but creates a
        /// ScreenObjectConfigurableFlashObject for ".qdo" files and a ScreenObjectMedia otherwise.
        /// </summary>
        public HistoryAction DoChangeToMovie(string filename)
        {
            string newMD5FileName = MediaManager.SharedInstance.AddImage(filename, ScreenObject.Workspace.InteractDocument.ID);
            if (newMD5FileName == null)
            {
                MessageBox.Show("The media could not be added to the local media manager.");
                return null;
            }

            ScreenObject.Workspace.Deselect();
            ScreenObject.Workspace.ScreenObjectsContainer.Focus();
            ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(this.SelectionDeviceBounds);

            int zorder = this.ZOrder;
            ScreenObject.Workspace.Slide.ScreenObjects.Remove(this);
            ScreenObjectMedia movie;
            if (System.IO.Path.GetExtension(filename) != ".qdo")
            {
                movie = new ScreenObjectMedia(newMD5FileName);
            }
            else
            {
                movie = new ScreenObjectConfigurableFlashObject(newMD5FileName);
            }

            movie.FriendlyName = System.IO.Path.GetFileNameWithoutExtension(filename);
            // ".swf" files are set to repeat and stay open when they finish.
            if (System.IO.Path.GetExtension(filename) == ".swf")
            {
                movie.Repeat = true;
                movie.CloseOnFinish = false;
            }
            // Starts the media object as a zero-size box at the placeholder's centre, e.g. Left
            // 100, Width 200, Top 50, Height 100 gives (200, 100), and passes the full placeholder
            // area in TemplateBounds.
            movie.Bounds = new RectangleF(new PointF(this.Left + this.Width / 2, this.Top + this.Height / 2), new System.Drawing.Size(0, 0));
            movie.TemplateBounds = this.Bounds;
            ScreenObject.Workspace.Slide.ScreenObjects.Add(movie, zorder);

            ToolInfo userType = ScreenObject.Workspace.GetToolInfo(typeof(MediaScreenObjectTool));
            movie.ToolInfo = userType;
            ScreenObject.Workspace.SelectScreenObject(movie);
            movie.ID = this.ID; // this will put the old id object in the id table and get rid of the new id object
            HistoryAction action = new ScreenObjectHistoryAction(
                this.ToolInfo.Name, this.ToolInfo.Image, ScreenObject.Workspace, ScreenObject.Workspace.ActiveLayerIndex,
                ScreenObjectActionTypes.Modified, (ScreenObject)this.Clone(), ScreenObject.Workspace.Slide, zorder);
            return action;
        }

        /// <summary>
        /// A null XML result from the dialog is treated as a cancel. Any exception while the dialog
        /// runs is traced and aborts with no change to the slide. Unlike the DoChange methods, this
        /// method pushes its own history action.
        /// </summary>
        void ChangeToEquation()
        {
            string xmlString = null;
            Bitmap eqImage = null;
            try
            {
                bool ok = true;
                // display the SetEquation dialog to allow user to edit an existing equation template or create a new one
                using (SetEquation seDlg = new SetEquation())
                {
                    seDlg.ShowDialog();
                    if (seDlg.XML != null)
                    {
                        xmlString = seDlg.XML;
                        eqImage = (Bitmap)seDlg.Image;
                    }
                    else
                    {
                        ok = false;
                    }
                }
                if (!ok)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                return;
            }


            ScreenObject.Workspace.Deselect();
            ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(this.SelectionDeviceBounds);

            int zorder = this.ZOrder;
            ScreenObject.Workspace.Slide.ScreenObjects.Remove(this);

            ScreenObjectEquation so = new ScreenObjectEquation(
                xmlString, eqImage
                );
            so.Bounds = System.Drawing.Rectangle.Empty;
            so.UpdateScreenObjectProperties();
            // The proportional fit uses the dialog's bitmap size rather than the object's bounds.
            SizeF newSize = eqImage.Size;
            so.Bounds = Lorvator.Utility.GraphicsUtils.GetProportionalBounds(this.Bounds, newSize);

            ScreenObject.Workspace.Slide.ScreenObjects.Add(so, zorder);

            ToolInfo userType = ScreenObject.Workspace.GetToolInfo(typeof(EquationScreenObjectTool));
            so.ToolInfo = userType;
            ScreenObject.Workspace.SelectScreenObject(so);
            so.ID = this.ID; 
            HistoryAction action = new ScreenObjectHistoryAction(
                this.ToolInfo.Name, this.ToolInfo.Image, ScreenObject.Workspace, ScreenObject.Workspace.ActiveLayerIndex,
                ScreenObjectActionTypes.Modified, (ScreenObject)this.Clone(), ScreenObject.Workspace.Slide, zorder);
            ScreenObject.Workspace.History.PushNewAction(action);
        }

        /// <summary>
        /// This flag only controls the light-blue fill in Paint; setting it does not trigger a
        /// repaint.
        /// </summary>
        public bool ShowFeedback
        {
            get
            {
                return this.m_showFeedback;
            }
            set
            {
                this.m_showFeedback = value;
            }
        }

        System.Drawing.Icon m_imageIcon;
        System.Drawing.Icon m_equationIcon;

        /// <summary>
        /// These rectangles are written by Paint and read by OnMouseUp, both in device coordinates.
        /// </summary>
        Rectangle m_imageIconRect;
        Rectangle m_equationIconRect;

        bool m_showFeedback = false;
    }
}

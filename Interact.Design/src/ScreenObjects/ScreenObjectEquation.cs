/*
 * Represents an equation placed on a slide. It keeps the editor's XML markup and a rendered image,
 * draws the image on the design surface and in scaled output, and saves both to XML. The image
 * lives either as a Bitmap in equationImage or as a PNG base64 string. The EquationImage getter
 * decodes the string on demand, and ConvertEquationImageToBase64StringAndDispose, which
 * ScreenObjectHistoryActionData.Dispose calls, goes the other way to free the bitmap. Editing goes
 * through PropertiesHandler and the SetEquation dialog, and the context menu can swap the object
 * for a graphic template, recorded as an undoable Modified history action.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using Interact.Design.ScreenObjects;
using Lorvator.Data;
using Lorvator.Utility;
using Lorvator.Utility.Dialogs;

#endregion

namespace Interact.Design.ScreenObjects
{
    [Serializable()]
    public class ScreenObjectEquation : ScreenObject
    {
        #region Constructor

        public ScreenObjectEquation()
        {
        }

        /// <summary>
        /// Both values go through the property setters; the image field starts null here, so the
        /// setter has nothing to dispose.
        /// </summary>
        public ScreenObjectEquation(string equationXml, Image equationImage)
        {
            EquationXml = equationXml;
            EquationImage = equationImage;
        }

        #endregion

        #region Protected Overridden Methods

        public override void InitializeControlProperties()
        {
        }

        public override void UpdateScreenObjectProperties()
        {
            base.UpdateScreenObjectProperties();
            // Reading EquationImage makes the getter decode base64ImageString into a bitmap if
            // none is loaded. Writing back the same instance then leaves it alone, because the
            // setter disposes only when the new value differs from the old one.
            EquationXml = EquationXml;
            EquationImage = EquationImage;
        }

        public override void CreateScreenObjectcontrol()
        {
        }

        protected override void CreateTracker()
        {
            m_tracker = new ScreenObjectRectTracker(this);
        }

        #endregion

        #region Public Methods

        public override void Paint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            System.Drawing.Drawing2D.GraphicsState graphicsState = g.Save();

            g.Transform = this.Transform;
            // The property is checked rather than the field so a pending base64 image is decoded
            // first; the field can then be drawn directly.
            if(EquationImage != null)
            {
                //draw equation image at current zoom level
                RectangleF rect = (RectangleF)ScreenObject.Workspace.RectangleToDevice(this.Bounds);
                g.DrawImage(equationImage, rect);
            }
            if (IsSelected == true)
                m_tracker.Draw(e.Graphics);

            // Restoring the saved state undoes the Transform change, so objects painted afterwards
            // are not drawn with this object's rotation or position.
            g.Restore(graphicsState);
        }

        public override void DrawToGraphics(Graphics g, Rectangle graphicsSize, ScaleFactor scaleFactor, PointF drawingOffset)
        {
            // With no image and no decodable base64 string there is nothing to draw, and the
            // graphics state is left untouched.
            if (EquationImage == null)
                return;
            //store the Graphics object's state
            System.Drawing.Drawing2D.GraphicsState savedState = g.Save();

            g.Transform = this.GetTransform(scaleFactor);

            // The bounds are scaled first and then shifted by drawingOffset, so the offset is
            // applied in output units, not document units.
            RectangleF rect = scaleFactor.ScaleRectangle(this.Bounds);
            rect.Offset(drawingOffset);
            g.DrawImage(equationImage, rect);

            //reset graphics transform back to its saved state
            g.Restore(savedState);
        }

        #endregion

        #region Method Overrides

        public override void DisposeObjectcontrol()
        {
            base.DisposeObjectcontrol();
        }

        #endregion

        #region Interaction with Tabs

        #region GroupObjectsMenus

        /// <summary>
        /// Override to provide additional menu items to context menu
        /// </summary>        
        public override void AddAdditionalContextMenuItems(ContextMenuStrip contextMenu)
        {
            // The separator is added only when earlier items exist, so the menu never opens with a
            // separator.
            AddCommonMenuItems(contextMenu);

            // Add separator if this wasn't the first group to add items or there
            // were other items in the common section (like the back menu item)
            if (contextMenu.Items.Count > 0) // separator last group
                contextMenu.Items.Add(new ToolStripSeparator());

            // MENU ITEMS - Properties / Convert to template
            contextMenu.Items.Add("&Properties", null, new EventHandler(PropertiesHandler));
            contextMenu.Items.Add("&Convert to template", null, new EventHandler(MakeTemplateHandler));
        }
        public void PropertiesHandler(object sender, EventArgs e)
        {
            // An image without XML cannot be reopened in the editor. If the user declines the
            // warning, the method returns before OnScreenObjectChanging is raised.
            if (string.IsNullOrEmpty(EquationXml) && equationImage != null)
            {
                if (!SimpleDialogs.PostYesNo("This equation was created in Interact and is incompatible with Live Editor equations. If you proceed, the equation editor will be empty and you will need to re-create the equation. Would you like to continue?"))
                    return;
            }

            OnScreenObjectChanging();

            using (SetEquation form = new SetEquation())
            {
                // Existing markup is preloaded so the dialog edits the current equation instead of
                // starting empty.
                if (!string.IsNullOrEmpty(EquationXml))
                    form.XML = EquationXml;

                form.ShowDialog();

                // XML and image are replaced only when the dialog hands back XML; otherwise
                // OnScreenObjectChanged is not raised. Assigning the new image through the setter
                // disposes the previous bitmap.
                if (form.XML != null)
                {
                    EquationXml = form.XML;
                    EquationImage = form.Image;

                    using (Region selectionRegion = SelectionRegion)
                    {
                        ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(selectionRegion);
                    }

                    OnScreenObjectChanged();
                }
            }
        }
        /// <summary>
        /// Replaces this equation with a ScreenObjectGraphicTemplate of the same bounds at the same
        /// z-order, selects it and pushes a Modified history action holding a clone of the
        /// equation.
        /// </summary>
        public void MakeTemplateHandler(object sender, EventArgs e)
        {
            //deselect
            ScreenObject.Workspace.Deselect();

            //invalidate
            using (Region selectionRegion = this.SelectionRegion)
            {
                // The old area is invalidated before removal so the equation's pixels are
                // repainted away.
                ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(selectionRegion);
            }

            // Remove the ScreenObject from the Slide
            int zOrder = this.ZOrder;
            // ZOrder is read before Remove so the template can be inserted at exactly the slot the
            // equation held.
            ScreenObject.Workspace.Slide.ScreenObjects.Remove(this);

            ScreenObjectGraphicTemplate graph = new ScreenObjectGraphicTemplate();
            graph.Bounds = Bounds;

            // Add the new template ScreenObject to the Slide
            ScreenObject.Workspace.Slide.ScreenObjects.Add(graph, zOrder);

            // The template gets the GraphicTemplateScreenObjectTool info so it behaves like a
            // template made with that tool.
            ToolInfo toolInfo = ScreenObject.Workspace.GetToolInfo(typeof(GraphicTemplateScreenObjectTool));
            graph.ToolInfo = toolInfo;

            // select new template
            ScreenObject.Workspace.SelectScreenObject(graph);

            // assign same ID so references to old image in menu commands will get the new image
            graph.ID = this.ID;

            // add event for controling the HistoryAction
            HistoryAction action = new ScreenObjectHistoryAction(this.ToolInfo.Name, this.ToolInfo.Image,
                ScreenObject.Workspace, ScreenObject.Workspace.ActiveLayerIndex,
                ScreenObjectActionTypes.Modified, (ScreenObject)this.Clone(), ScreenObject.Workspace.Slide,
                zOrder);
            // and update UI
            ScreenObject.Workspace.History.PushNewAction(action);
        }

        #endregion

        #region Thumbnail Generator

        /// <summary>
        /// Get Equation Thumbnail - temporary
        /// </summary>
        public override int GetThumbnail(ThumbnailEditor thumbnailEditor)
        {
            GraphicsPath path = new GraphicsPath(FillMode.Winding);

            Graphics drawingGraph = thumbnailEditor.Thumbnail.CreateGraphics();
            return 0;

        }
        #endregion
        #endregion

        #region ScreenObjectEquation Data

        /// <summary>
        /// Holds the markup returned by the SetEquation dialog; Serialize writes it as the Data
        /// element.
        /// </summary>
        private string equationXml;
        /// <summary>
        /// May be null while base64ImageString still holds the picture; the EquationImage getter
        /// fills it on demand.
        /// </summary>
        public Image equationImage;

        #endregion

        #region Protected Methods

        /// <summary>
        /// Resize the bounds of the ScreenObjectEquation objectension
        /// </summary>
        /// <param name="newSize">The new object dimension size</param>
        protected void Resize(Size newSize)
        {
            // Only the size is replaced; the position is left as it was.
            this.ObjectSize = new ObjectSize(newSize);
        }

        public override object Clone()
        {
            // The parameterless constructor leaves every field empty, and SetPropertiesToClone
            // then copies the state across.
            ScreenObjectEquation equation = new ScreenObjectEquation();
            this.SetPropertiesToClone(equation);
            return equation;
        }

        protected override void SetPropertiesToClone(ScreenObject screenObject)
        {
            base.SetPropertiesToClone(screenObject);
            screenObject.Initializing = true;
            ScreenObjectEquation Equation = (ScreenObjectEquation)screenObject;
            // The bitmap is copied into a new Bitmap so the clone owns its own image, and
            // disposing either object's image leaves the other intact.
            if (this.equationImage != null)
                Equation.equationImage = new Bitmap(this.equationImage);

            // The base64 string is copied as well, so a clone taken before the bitmap was decoded
            // can still decode it later.
            Equation.base64ImageString = this.base64ImageString;
            Equation.equationXml = this.equationXml;
            screenObject.Initializing = false;
        }
        #endregion

        #region Public Overridden Methods

        /// <summary>
        /// Serizlize
        /// </summary>
        /// <param name="w">The xml writer</param>
        public override int Serialize(XmlWriter w)
        {
            w.WriteStartElement("ScreenObject");

            // add type attribute
            w.WriteAttributeString("Type", "Equation");

            // Scaled copies are written so the live position and size keep their in-memory values
            // after saving.
            Position savePosition = (Position)this.position.Clone();
            ObjectSize saveObjectSize = (ObjectSize)this.objectSize.Clone();
            savePosition.ScaleSave();
            saveObjectSize.ScaleSave();

            // write position
            savePosition.Serialize(w);

            // write size
            saveObjectSize.Serialize(w);

            // write rotation angle
            w.WriteElementString("Rotation", rotation.ToString());

            // write EquationXML
            w.WriteElementString("Data", this.EquationXml);

            // A loaded bitmap is rescaled to save units and re-encoded as PNG, refreshing
            // base64ImageString. Without a bitmap the cached string is written as-is: the value
            // read by Deserialize, or empty for a new object.
            if (equationImage != null)
            {
                // resize image before saving
                Image image = Utility.ReSizeImage(Utility.ScaleSave(equationImage.Height), Utility.ScaleSave(equationImage.Width), equationImage);

                base64ImageString = Utility.ConvertImageToBase64String(image, System.Drawing.Imaging.ImageFormat.Png);

                // write image
                w.WriteElementString("Image", base64ImageString);
            }
            else
            {
                // write image
                w.WriteElementString("Image", base64ImageString);
            }

            // write shadow
            shadow.Serialize(w);

            w.WriteEndElement(); // ScreenObject

            return 0;
        }

        /// <summary>
        /// Deserialize
        /// </summary>
        /// <param name="ScreenObjectNode">The ScreenObject xml node</param>
        /// <returns>Is successful - true/false</returns>
        public override bool Deserialize(XmlNode ScreenObjectNode)
        {
            // Position and Size are required. A missing element or a failed parse makes the load
            // return false.
            XmlElement positionNode = ScreenObjectNode["Position"];
            if (positionNode == null)
                return false;

            if (!position.Deserialize(positionNode))
                return false;
            else
                position.ScaleLoad();

            XmlElement sizeNode = ScreenObjectNode["Size"];
            if (sizeNode == null)
                return false;

            if (!objectSize.Deserialize(sizeNode))
                return false;
            else
                objectSize.ScaleLoad();

            // load rotation
            XmlElement rotationNode = ScreenObjectNode["Rotation"];
            // Rotation is optional. If the text does not parse, TryParse sets rotation to 0.
            if (rotationNode != null)
                float.TryParse(rotationNode.InnerText, out rotation);

            // Data and Image are both required, even when empty.
            XmlElement dataNode = ScreenObjectNode["Data"];
            if (dataNode == null)
                return false;
            else
                EquationXml = dataNode.InnerText;

            // Only the string is stored here; decoding waits until EquationImage is first read.
            XmlElement imageNode = ScreenObjectNode["Image"];
            if (imageNode == null)
                return false;
            else
                base64ImageString = imageNode.InnerText;

            // load shadow
            XmlElement shadowNode = ScreenObjectNode["Shadow"];
            // Shadow is optional, but a Shadow element that fails to parse rejects the whole
            // object.
            if (shadowNode != null)
                if (!shadow.Deserialize(shadowNode))
                    return false;

            // The transform is rebuilt only after position, size and rotation are all loaded,
            // since it depends on them.
            UpdateTransform();

            return true;
        }
        #endregion

        #region Properties
        [Browsable(false)]
        public string EquationXml
        {
            get { return this.equationXml; }
            set
            {
                this.equationXml = value;
            }
        }

        /// <summary>
        /// PNG image data in base64. Serialize writes it, Deserialize fills it, and the getter
        /// decodes it when no bitmap is loaded. It defaults to empty, meaning no stored image.
        /// </summary>
        public string base64ImageString = string.Empty;

        [Browsable(false)]
        public Image EquationImage
        {
            get
            {
                if (this.equationImage == null)
                {
                    // Decoding happens only when there is no bitmap and the string is non-empty;
                    // otherwise the current field value, possibly null, is returned.
                    if ((this.base64ImageString != null) && (this.base64ImageString.Length > 0))
                    {
                        Image unscaledImage = Utility.ConvertBase64ToImage(this.base64ImageString);
                        if (unscaledImage != null)
                        {
                            int height = Utility.ScaleLoad(unscaledImage.Height);
                            int width = Utility.ScaleLoad(unscaledImage.Width);

                            // The decoded image is resized to load scale only when ScaleLoad
                            // changes a dimension, and the unscaled original is then disposed.
                            // Otherwise the decoded image is used as it is.
                            if ((height != unscaledImage.Height) || (width != unscaledImage.Width))
                            {
                                this.EquationImage = Utility.ReSizeImage(height, width, unscaledImage);
                                unscaledImage.Dispose();
                            }
                            else
                                this.EquationImage = unscaledImage;
                        }
                    }
                }
                return equationImage;
            }

            set
            {
                // The old bitmap is disposed only when a different image replaces it, so assigning
                // the current image back does not destroy it.
                if ((this.equationImage != null) &&
                    (this.equationImage != value))
                {
                    this.equationImage.Dispose();
                    this.equationImage = null;
                }
                equationImage = value;
            }
        }
        /// <summary>
        /// Called when history data is disposed. The bitmap is saved as PNG at save scale into
        /// base64ImageString and then released, so a later read of EquationImage can rebuild it.
        /// </summary>
        public void ConvertEquationImageToBase64StringAndDispose()
        {
            if (equationImage == null)
                return;

            // The same save-scale resize as Serialize, so the stored string matches what a saved
            // file would hold.
            Image image = Utility.ReSizeImage(Utility.ScaleSave(equationImage.Height), Utility.ScaleSave(equationImage.Width), equationImage);

            base64ImageString = Utility.ConvertImageToBase64String(image, System.Drawing.Imaging.ImageFormat.Png);
            DisposeImage();
        }
        public void DisposeImage()
        {
            if (equationImage != null)
            {
                equationImage.Dispose();
                equationImage = null;
            }
        }
        #endregion

        #region Events

        public override ObjectSize ObjectSize
        {
            get
            {
                return base.ObjectSize;
            }
            set
            {
                base.ObjectSize = value;
            }
        }

        /// <summary>
        /// Base handling such as selection runs first; a second click of a double click (Clicks is
        /// 2) then opens the editor.
        /// </summary>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(sender, e);

            // open the equation editor on double click
            if (e.Clicks > 1)
                PropertiesHandler(this, EventArgs.Empty);
        }

        #endregion
    }
}

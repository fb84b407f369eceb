/*
 * Provides the shared behaviour for shapes drawn on the design surface: style state, property grid
 * editing, reaction to toolbar style changes, cloning, and reading and writing the XML form. Style
 * properties exist in pairs. Each real property is hidden from the property grid, and a Dummy
 * mirror shows under the Style category. Setting the real property also updates its mirror, and an
 * edit in the grid is copied back to the real property by matching the row label. Environment
 * events are subscribed when a DocumentWorkspace is assigned and removed in DisposeObjectcontrol.
 * Every change made through a handler is wrapped in OnScreenObjectChanging and
 * OnScreenObjectChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;

namespace Interact.Design.ScreenObjects
{
    public abstract class ShapeScreenObject : ScreenObject
    {
        #region event handler deceleration

        /// <summary>
        /// Delegate instances are created once and kept in fields, so the same objects passed to +=
        /// on the environment events can later be passed to -= to remove them.
        /// </summary>
        private EventHandler ShapeDrawTypeChangedDelegate;
        private EventHandler PenInfoChangedDelegate;
        private EventHandler ForeColorChangedDelegate;
        private EventHandler BackColorChangedDelegate;
        private EventHandler AntiAliasingChangedDelegate;
        private EventHandler ThicknessHandlerDelegate;
        #endregion
        /// <summary>
        /// Called from the constructor, so the delegate fields are filled before any workspace
        /// assignment subscribes them.
        /// </summary>
        protected virtual void SetHandlers()
        {
            #region eventhandlers assignment
            ShapeDrawTypeChangedDelegate = new EventHandler(ShapeDrawTypeChangedHandler);
            PenInfoChangedDelegate = new EventHandler(PenInfoChangedHandler);
            ForeColorChangedDelegate = new EventHandler(ForeColorChangedHandler);
            BackColorChangedDelegate = new EventHandler(BackColorChangedHandler);
            AntiAliasingChangedDelegate = new EventHandler(AntiAliasingChangedHandler);
            ThicknessHandlerDelegate = new EventHandler(ThicknessHandler);
            #endregion
        }
        public abstract Image GetThumbnail(Color backColor, int thumbThickness);

        protected bool antiAlias = true;
        /// <summary>
        /// Line width in the object's own units, starting at 10; DeviceBounds grows by half of it,
        /// and the XML form stores it through Utility.ScaleSave.
        /// </summary>
        protected int thickness = 10;
        /// <summary>
        /// Property grid mirror of thickness; the Thickness setter keeps it in step, but writing
        /// DummyThickness alone does not change the real width until
        /// propertyGrid1_PropertyValueChanged copies it back.
        /// </summary>
        private int dummyThickness = 10;
        protected PointF location = new PointF(0,0);
        protected ShapeDrawType drawType= ShapeDrawType.Outline;
        protected Color fillColor = Color.Black;
        /// <summary>
        /// Mirror of fillColor for the grid's Fill Color row; it stays Color.Empty until FillColor
        /// is assigned, for example by the constructor path of a subclass or by cloning.
        /// </summary>
        private Color dummyFillColor = Color.Empty;
        protected Color foreColor = Color.Black;
        /// <summary>
        /// Mirror of foreColor shown as Border Color in the grid; kept in step only through the
        /// ForeColor setter.
        /// </summary>
        private Color dummyBorderColor = Color.Empty;
        private string subType = "";

        public ShapeScreenObject()
        {
            SetHandlers();
        }

        protected override void SetPropertiesToClone(ScreenObject screenObject)
        {
            base.SetPropertiesToClone(screenObject);
            // this info should be set while instantiation
            screenObject.Initializing = true;
            // Values are assigned through the properties where they exist, so the clone's Dummy
            // mirrors are filled as well; Position and ObjectSize are cloned so the two objects do
            // not share them.
            ShapeScreenObject obj = (ShapeScreenObject)screenObject;

            obj.location    = this.location;
            obj.Position = (Position) this.Position.Clone();
            obj.ObjectSize = (ObjectSize)this.ObjectSize.Clone();

            obj.antiAlias = this.antiAlias;
            obj.drawType = this.drawType;
            obj.FillColor= this.FillColor;
            obj.ForeColor = this.ForeColor;
            obj.Thickness = this.Thickness;
            obj.subType = this.subType;

            // Initializing is held true only for the duration of this copy.
            screenObject.Initializing = false;
        }

        public override void AddAdditionalContextMenuItems(ContextMenuStrip contextMenu)
        {
            AddCommonMenuItems(contextMenu);
            // The separator is added only when the common items put something in the menu, so the
            // menu never begins with a separator before Properties.
            if (contextMenu.Items.Count > 0)
            {
                contextMenu.Items.Add(new ToolStripSeparator());
            }
            contextMenu.Items.Add("&Properties", null, new EventHandler(this.PropertiesHandler));            
        }    

        /// <summary>
        /// True for any draw type except Interior; the pen and border colour handlers act only when
        /// this holds.
        /// </summary>
        [Browsable(false)]
        protected bool IsBorder
        {
            get
            {
                if (drawType == ShapeDrawType.Interior)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// True for any draw type except Outline; the fill colour handler acts only when this
        /// holds.
        /// </summary>
        [Browsable(false)]
        protected bool Filled
        {
            get
            {
                if (drawType == ShapeDrawType.Outline)
                {
                    return false;
                }
                return true;
            }
        }

        [Browsable(false)]
        public bool AntiAlias
        {
            get { return antiAlias; }
            set { antiAlias = value; }
        }

        [Browsable(false)]
        public int Thickness
        {
            get { return thickness; }
            set { 
                // Both the field and the grid mirror change, and the tracker knobs are moved
                // because the drawn extent depends on the width.
                thickness = value;
                dummyThickness = value;
                if (m_tracker != null)
                    m_tracker.RepositionKnobs();
            }
        }

        /// <summary>
        /// The DisplayName string is what propertyGrid1_PropertyValueChanged compares against, so
        /// renaming it stops grid edits from reaching Thickness.
        /// </summary>
        [DisplayName("Thickness")]    // propertygrid
        [Category("Style")]
        public int DummyThickness
        {
            get { return dummyThickness; }
            set { dummyThickness = value; }
        }


        [Browsable(false)]
        public PointF Loaction
        {
            get { return location; }
            // Updates the point and, when a tracker exists, moves its knobs to match.
            set { 
                location = value;
                if (m_tracker != null)
                    m_tracker.RepositionKnobs();
            }
        }

        [Browsable(false)]
        public ShapeDrawType DrawType
        {
            get { return drawType; }
            set { drawType = value; }
        }

        [Browsable(false)]
        public System.Drawing.Color FillColor
        {
            get { return fillColor; }
            set { 
                fillColor = value; 
                dummyFillColor = value;
            }
        }

        /// <summary>
        /// Shown as Fill Color; the label must match the check in
        /// propertyGrid1_PropertyValueChanged.
        /// </summary>
        [Category("Style")]
        [DisplayName("Fill Color")]
        public System.Drawing.Color DummyFillColor
        {
            get { return dummyFillColor; }
            set { dummyFillColor = value; }
        }

        [Browsable(false)]
        public System.Drawing.Color ForeColor
        {
            get { return foreColor; }
            set { 
                foreColor = value;
                dummyBorderColor = value;
            }
        }

        /// <summary>
        /// Shown as Border Color; the label must match the check in
        /// propertyGrid1_PropertyValueChanged.
        /// </summary>
        [DisplayName("Border Color")]     //property grid
        [Category("Style")]
        public Color DummyBorderColor
        {
            get { return dummyBorderColor; }
            set { dummyBorderColor = value; }
        }


        [Browsable(false)]
        public String SubType
        {
            get { return subType; }
            set { subType = value; }
        }

        [Browsable(false)]
        public override System.Drawing.Rectangle DeviceBounds
        {
            // Adds room for a stroke centred on the outline. For example, if the scaled thickness
            // is 10, each side grows by (int)(5 + 1) = 6. If it is 7, each side grows by (int)(3.5
            // + 1) = 4, so a 100-wide rectangle becomes 108 wide.
            get {
                ScaleFactor sf = ScaleFactor.OneToOne;
                // Without a workspace and document view, the one-to-one factor is used.
                if (Workspace != null && Workspace.DocumentView != null )
                {
                    sf = Workspace.ContentAreaScaleFactor;                   
                }
                float scaledThickness = sf.ScaleScalar(thickness);
                Rectangle rect = base.DeviceBounds;
                rect.Inflate((int)(scaledThickness / 2d + 1d), (int)(scaledThickness / 2d + 1d));
                return rect;
            }
        }

        protected override void CreateTracker()
        {
            // Shapes use a rectangle tracker; Thickness and Loaction ask it to reposition its
            // knobs when it exists.
            m_tracker =  new ScreenObjectRectTracker(this);
        }

        public override void InitializeControlProperties()
        {
        }

        public override void UpdateScreenObjectProperties()
        {
            base.UpdateScreenObjectProperties();
            // These self-assignments run each setter again, which refreshes the Dummy mirrors and
            // repositions tracker knobs without changing any value.
            DrawType = DrawType;
            Thickness = Thickness;
            FillColor = FillColor;
            AntiAlias = AntiAlias;
            ForeColor = ForeColor;
        }
        

        public override void DisposeObjectcontrol()
        {
            // Removes the same delegate instances that the DocumentWorkspace setter added, so the
            // environment no longer calls into this object.
            if (documentWorkspace != null && documentWorkspace.Environment != null)
            {
                #region deregister eventhandlers

                documentWorkspace.Environment.ShapeDrawTypeChanged -= ShapeDrawTypeChangedDelegate;
                documentWorkspace.Environment.PenInfoChanged -= PenInfoChangedDelegate;
                documentWorkspace.Environment.ForeColorChanged -= ForeColorChangedDelegate;
                documentWorkspace.Environment.BackColorChanged -= BackColorChangedDelegate;
                documentWorkspace.Environment.AntiAliasingChanged -= AntiAliasingChangedDelegate;
                #endregion
            }     
            base.DisposeObjectcontrol();
        }

        public override DocumentWorkspace DocumentWorkspace
        {
            get { return base.DocumentWorkspace; }
            set
            {
                base.DocumentWorkspace = value;
                // Subscribes five environment events; ThicknessHandlerDelegate is not among them.
                if (documentWorkspace != null)
                {
                    #region register the eventhandlers

                    documentWorkspace.Environment.ShapeDrawTypeChanged += ShapeDrawTypeChangedDelegate;
                    documentWorkspace.Environment.PenInfoChanged += PenInfoChangedDelegate;
                    documentWorkspace.Environment.ForeColorChanged += ForeColorChangedDelegate;
                    documentWorkspace.Environment.BackColorChanged += BackColorChangedDelegate;
                    documentWorkspace.Environment.AntiAliasingChanged += AntiAliasingChangedDelegate;
                    #endregion
                }
            }
        }
                
        public Image GetThumbnail()
        {
            // Thickness is an int, so adding 0.5 and truncating gives the same non-negative value;
            // a width of 10 becomes 10.5, then 10.
            return GetThumbnail(Color.White, (int)(Thickness + 0.5));
        }

        

        #region ScreenObject abstract method implementation

        public override int Serialize(System.Xml.XmlWriter w)
        {
            w.WriteStartElement("ScreenObject");
            w.WriteAttributeString("Type", "Shape");
            w.WriteAttributeString("Subtype", SubType);       
           
            WriteStyleModified(w);

           // Need to scale Position and size

           Position pos = (Position)position.Clone();
           // Scaling is done on clones so the live position and size keep their in-memory values
           // after saving.
           ObjectSize os = (ObjectSize)objectSize.Clone();

           pos.ScaleSave();
           os.ScaleSave();

           pos.Serialize(w);
           os.Serialize(w);

            w.WriteElementString("Rotation", this.rotation.ToString());
            w.WriteElementString("LineWidth", Utility.ScaleSave((double)Thickness).ToString());
            // Write color
            if (drawType != ShapeDrawType.Interior)
            {
                w.WriteElementString("Color", ForeColor.ToArgb().ToString("x8"));
            }
            else
            {
                w.WriteElementString("Color", "");
            }

            // Write fillcolor
            if (drawType != ShapeDrawType.Outline)
            {
                w.WriteElementString("FillColor", FillColor.ToArgb().ToString("x8"));
            }
            else
            {
                // save no fill as transparent fill
                Color c = Color.FromArgb(0, fillColor);
                w.WriteElementString("FillColor", c.ToArgb().ToString("x8"));
            }

            shadow.Serialize(w);                  
            w.WriteElementString("AntiAlias", AntiAlias.ToString());

            w.WriteEndElement();
            // Always reports 0.
            return 0;
        }

        public override bool Deserialize(System.Xml.XmlNode ScreenObjectNode)
        {
            ReadStyleModified(ScreenObjectNode);
            System.Xml.XmlElement node;
           
            // Position, Size, LineWidth and Color are required and return false when absent;
            // Rotation, Shadow and AntiAlias are optional.
            node = ScreenObjectNode["Position"];
            if (node == null)
            {
                return false;
            }
            if (!position.Deserialize(node))
            {
                return false;
            }
            // Applies the reverse of the ScaleSave done in Serialize.
            position.ScaleLoad();           

            node = ScreenObjectNode["Size"];
            if (node == null)
            {
                return false;
            }
            if (!objectSize.Deserialize(node))
            {
                return false;
            }
            objectSize.ScaleLoad();            
            

            node = ScreenObjectNode["Rotation"];
            if (node != null)
            {
                // float.TryParse assigns 0 to the out argument when parsing fails, so unreadable
                // text leaves rotation at 0.
                float.TryParse(node.InnerText, out this.rotation);                
            }

            node = ScreenObjectNode["LineWidth"];
            if (node == null)
            {
                return false;
            }
            // The setter copies the raw file value into the grid mirror and moves knobs; the field
            // is then replaced by the value Utility.ScaleLoad returns.
            Thickness = Convert.ToInt32(node.InnerText);
            thickness = Utility.ScaleLoad((double)thickness);

            node = ScreenObjectNode["Color"];
            if (node == null)
            {
                return false;
            }
            // A non-empty Color means the shape has a border, so it starts as Outline; the fill
            // step below may widen it to Both.
            if (node.InnerText.Length > 0)
            {
                drawType = ShapeDrawType.Outline;
                // Convert.ToInt32 with base 16 reads eight hex digits as a signed value, so
                // "ff000000" becomes -16777216, which Color.FromArgb takes as opaque black.
                ForeColor = Color.FromArgb(Convert.ToInt32(node.InnerText, 16));
            }
            else
            {
                ForeColor = Color.Black;
                drawType = ShapeDrawType.Interior;
            }

            node = ScreenObjectNode["FillColor"];
            if (node != null && node.InnerText.Length > 0)
            {
                // An Outline shape with a fill colour becomes Both, while Interior stays Interior.
                if (DrawType == ShapeDrawType.Outline)
                {
                    DrawType = ShapeDrawType.Both;
                }
                FillColor = Color.FromArgb(Convert.ToInt32(node.InnerText, 16));
                // Previous versions donot save \"NO fill\" correctly
                // Fix it so that the object gets drawn as expected in reivew mode >
                if (fillColor.A == 0)
                {
                    drawType = ShapeDrawType.Outline ;
                    FillColor = Color.FromArgb(255, fillColor);
                }

            }
            else
            {
                // A missing or empty FillColor sets Outline, even if the Color step chose
                // Interior.
                FillColor = Color.Black;
                DrawType = ShapeDrawType.Outline;
            }

            node = ScreenObjectNode["Shadow"];
            if (node != null)
            {
                if (!shadow.Deserialize(node))
                {
                    return false;
                }
            }            

            node = ScreenObjectNode["AntiAlias"];
            if (node != null && node.InnerText.Length > 0)
            {
                antiAlias = Convert.ToBoolean(node.InnerText);
            }
            else
            {
                // Files without AntiAlias default to smoothing on, the same as the field's initial
                // value.
                antiAlias = true;
            }
            // Run after position, size and rotation are all loaded so the transform uses the final
            // values.
            UpdateTransform();
            return true;
        }
        #endregion
        #region event handlers
        public void ThicknessHandler(object sender, EventArgs e)
        {
            decimal Hmax;
            SetThickness f2;
            RectangleF bound = this.Bounds;
            // Half of the smaller side of the bounds; for bounds of 80 by 40 this gives 20. It is
            // passed to the dialog along with the current thickness.
            Hmax = (decimal)Math.Min(bound.Width, bound.Height) / 2;
            f2 = new SetThickness(Thickness, Hmax);
            f2.ShowDialog();
            f2.PointToClient(new Point(5, 5));
            if (f2.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                // Only a changed value is applied, wrapped in the changing and changed
                // notifications; an unchanged OK or a cancel leaves the object alone.
                if (f2.Thickness != Thickness)
                {

                    OnScreenObjectChanging();
                    this.Thickness = f2.Thickness;
                    OnScreenObjectChanged();
                }
                else
                {
                    f2.Dispose();
                    return;
                }
            }
            f2.Dispose();
        }
        /// <summary>
        /// Opens a full colour dialog starting at the current border colour and applies a different
        /// choice as a single notified change; the finally block disposes the dialog on every path.
        /// </summary>
        public void BorderColorHandler(object sender, EventArgs e)
        {
            ColorDialog colorDialog1 = new ColorDialog();
            try
            {
                colorDialog1.Color = this.ForeColor;
                colorDialog1.FullOpen = true;
                if (colorDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (colorDialog1.Color != this.ForeColor)
                    {

                        OnScreenObjectChanging();
                        this.ForeColor = colorDialog1.Color;
                        OnScreenObjectChanged();
                    }
                    else
                    {
                        colorDialog1.Dispose();
                        return;
                    }
                }
            }
            finally
            {
                colorDialog1.Dispose();
            }
        }
        /// <summary>
        /// Opens a full colour dialog starting at the current fill colour and applies a different
        /// choice as a single notified change.
        /// </summary>
        public void BackColorHandler(object sender, EventArgs e)
        {
            ColorDialog colorDialog1 = new ColorDialog();
            try
            {
                colorDialog1.Color = this.FillColor;
                colorDialog1.FullOpen = true;
                this.FillColor = colorDialog1.Color;
                OnScreenObjectChanged();

                if (colorDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (colorDialog1.Color != this.FillColor)
                    {

                        OnScreenObjectChanging();
                        this.FillColor = colorDialog1.Color;
                        OnScreenObjectChanged();
                    }
                    else
                    {
                        colorDialog1.Dispose();
                        return;
                    }
                }

            }
            finally
            {

                colorDialog1.Dispose();
            }


        }

        #endregion
        #region bindable event handlers

        /// <summary>
        /// Only selected shapes follow the toolbar. When the draw type differs, the toolbar's fore
        /// and back colours are also copied, so the new draw type comes with matching colours.
        /// </summary>
        private void ShapeDrawTypeChangedHandler(object sender,EventArgs e)
        {
            // dont handle this event for unselected objects
            if (!this.IsSelected)
                return;
            // The sender is assumed to be the DocumentEnvironment whose events were subscribed.
            DocumentEnvironment uobj = (DocumentEnvironment)sender;
            if (uobj.ShapeDrawType != DrawType)
            {
                OnScreenObjectChanging();
                DrawType = uobj.ShapeDrawType;
                ForeColor = uobj.ForeColor.ToColor();
                FillColor = uobj.BackColor.ToColor();
                OnScreenObjectChanged();
            }
                   
        }

        private void PenInfoChangedHandler(object sender, EventArgs e)
        {
            // dont handle this event for unselected objects
            if (!this.IsSelected)
                return;
            // Width applies only to shapes that draw a border; the float width is truncated, so
            // 2.7 becomes 2.
            if (IsBorder)
            {
                DocumentEnvironment uobj = (DocumentEnvironment)sender;
                OnScreenObjectChanging();
                // update the border thickness just like thicknesshandler does
                Thickness = (int)uobj.PenInfo.Width;        // event will be triggered for shape type change, so not setting dirty flag here
                OnScreenObjectChanged();
            }
        }
        private void ForeColorChangedHandler(object sender, EventArgs e)
        {
            // dont handle this event for unselected objects
            if (!this.IsSelected)
                return;
            if (IsBorder)
            {
                DocumentEnvironment uobj = (DocumentEnvironment)sender;
                Interact.Design.ColorBgra clr = uobj.ForeColor;
                // Applied only when the colour differs, so repeated events with the same colour do
                // not raise change notifications; StyleModified marks the style as edited on this
                // object.
                if (clr.ToColor() != ForeColor)
                {
                    OnScreenObjectChanging();
                    ForeColor = uobj.ForeColor.ToColor();
                    StyleModified = true;
                    OnScreenObjectChanged();
                }
            }
        }

        private void BackColorChangedHandler(object sender, EventArgs e)
        {
            // dont handle this event for unselected objects

            if (!this.IsSelected)
                return;
            // Fill colour changes are ignored for Outline shapes, which draw no interior.
            if (Filled)
            {
                DocumentEnvironment uobj = (DocumentEnvironment)sender;
                Interact.Design.ColorBgra clr = uobj.BackColor;
                if (clr.ToColor() != FillColor)
                {
                    OnScreenObjectChanging();
                    FillColor = uobj.BackColor.ToColor();
                    StyleModified = true;
                    OnScreenObjectChanged();
                }
            }           
        }
        
        private void AntiAliasingChangedHandler(object sender, EventArgs e)
        {
            // dont handle this event for unselected objects
            if (!this.IsSelected)
                return;

            DocumentEnvironment uobj = (DocumentEnvironment)sender;
            // Compared first so that an unchanged setting raises no change notifications.
            if (uobj.AntiAliasing != AntiAlias)
            {
                OnScreenObjectChanging();
                AntiAlias = uobj.AntiAliasing;
                OnScreenObjectChanged();
            }
        }       
        #endregion

        /// <summary>
        /// Opens the property view for this shape through the workspace's top-level form, which is
        /// cast to MainForm.
        /// </summary>
        public void PropertiesHandler(object sender, EventArgs e)
        {
            ((MainForm)ScreenObject.Workspace.TopLevelControl).ShowObjectProperties(this);            
        }

        /// <summary>
        /// Copies edits from the Dummy rows back into the real properties by matching the row's
        /// display label. Each edit is wrapped in change notifications and sets StyleModified.
        /// </summary>
        protected override void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            base.propertyGrid1_PropertyValueChanged(s, e);
            // Execute this only if shape created from shape tool
            if (ScreenObject.Workspace.propertyGrid1.SelectedObject is ShapeScreenObject
                && IsSelected)
            {
                if (e.ChangedItem.Label == "Thickness")
                {
                    OnScreenObjectChanging();
                    Thickness = (int)e.ChangedItem.Value;
                    StyleModified = true;
                    OnScreenObjectChanged();
                    // Also pushes the new width to the pen widget's size combo so the toolbar
                    // shows the same value.
                    ScreenObject.Workspace.Widgets.PenConfigWidget.SizeComboBox(Thickness);
                }
                if (e.ChangedItem.Label == "Border Color")
                {
                    OnScreenObjectChanging();
                    ForeColor = (Color)e.ChangedItem.Value;
                    StyleModified = true;
                    OnScreenObjectChanged();
                }
                if (e.ChangedItem.Label == "Fill Color")
                {
                    OnScreenObjectChanging();
                    FillColor = (System.Drawing.Color)e.ChangedItem.Value;
                    StyleModified = true;
                    OnScreenObjectChanged();
                }
            }
        }

    }
}

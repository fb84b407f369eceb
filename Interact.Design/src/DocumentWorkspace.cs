using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Interact.Design.ScreenObjects;
using Lorvator.Utility;

namespace Interact.Design
{
    /// <summary>
    /// The slide's drawing surface: logical size ONE_TO_ONE_WIDTH x ONE_TO_ONE_HEIGHT.
    /// </summary>
    public class Surface
    {
        public Rectangle Bounds
        {
            get { return new Rectangle(0, 0, Utility.ONE_TO_ONE_WIDTH, Utility.ONE_TO_ONE_HEIGHT); }
        }
    }

    /// <summary>
    /// The control that shows the surface at the view's scale; screen objects paint on it and
    /// their controls (text, media) are its children.
    /// </summary>
    public class SurfaceBox : Panel
    {
        private Surface surface = new Surface();
        private ScaleFactor scaleFactor = ScaleFactor.OneToOne;

        public SurfaceBox()
        {
            this.DoubleBuffered = true;
        }

        public Surface Surface
        {
            get { return surface; }
        }

        public ScaleFactor ScaleFactor
        {
            get { return scaleFactor; }
            set
            {
                scaleFactor = value;
                this.Size = scaleFactor.ScaleSize(surface.Bounds.Size);
            }
        }

        public Point SurfaceToClient(Point p) { return scaleFactor.ScalePoint(p); }
        public PointF SurfaceToClient(PointF p) { return scaleFactor.ScalePoint(p); }
        public Point ClientToSurface(Point p) { return scaleFactor.UnscalePoint(p); }
    }

    /// <summary>
    /// The view of a slide: the surface box, centred, and its scale.
    /// </summary>
    public class DocumentView : UserControl
    {
        public SurfaceBox surfaceBox;

        public event EventHandler ScaleFactorChanged;
        public event MouseEventHandler DocumentMouseDown;
        public event MouseEventHandler DocumentMouseUp;

        public DocumentView()
        {
            this.AutoScroll = true;
            this.BackColor = SystemColors.AppWorkspace;
            surfaceBox = new SurfaceBox();
            surfaceBox.ScaleFactor = ScaleFactor.OneToOne;
            this.Controls.Add(surfaceBox);
        }

        public ScaleFactor ScaleFactor
        {
            get { return surfaceBox.ScaleFactor; }
            set
            {
                surfaceBox.ScaleFactor = value;
                CenterSurface();
                surfaceBox.Invalidate();
                if (ScaleFactorChanged != null)
                    ScaleFactorChanged(this, EventArgs.Empty);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            CenterSurface();
        }

        private void CenterSurface()
        {
            if (surfaceBox == null)
                return;
            surfaceBox.Location = new Point(Math.Max(0, (ClientSize.Width - surfaceBox.Width) / 2),
                Math.Max(0, (ClientSize.Height - surfaceBox.Height) / 2));
        }

        /// <summary>A screen point in the slide's logical units.</summary>
        public Point ScreenToDocument(Point screenPoint)
        {
            return surfaceBox.ClientToSurface(surfaceBox.PointToClient(screenPoint));
        }

        public void PerformDocumentMouseDown(MouseEventArgs e)
        {
            if (DocumentMouseDown != null)
                DocumentMouseDown(this, e);
        }

        public void PerformDocumentMouseUp(MouseEventArgs e)
        {
            if (DocumentMouseUp != null)
                DocumentMouseUp(this, e);
        }
    }

    /// <summary>
    /// The editor's workspace: the slide being edited on its surface, the drawing environment and
    /// tool, the selection, the undo history and the property grid. Mouse events on the surface
    /// go to the environment's tool, or else select and move screen objects.
    /// </summary>
    public class DocumentWorkspace : DocumentView
    {
        private InteractDocument interactDocument;
        private Slide slide;
        private DocumentEnvironment environment = new DocumentEnvironment();
        private HistoryStack history = new HistoryStack();
        private Widgets widgets;
        private bool suspendSlideSetControlUpdate;
        private Dictionary<Type, ToolInfo> toolInfos = new Dictionary<Type, ToolInfo>();
        private ScreenObject mouseTarget;

        public PropertyGrid propertyGrid1 = new PropertyGrid();
        public TextConfigWidget textConfigWidget;
        public ColorsForm colorsForm;
        public QuestionTextControl QuestionTextControl = new QuestionTextControl();

        /// <summary>Raised when the slide sorter should redraw (the slide changed).</summary>
        public event EventHandler SlideSetControlUpdate;
        public event EventHandler SlideChanged;

        public DocumentWorkspace()
        {
            widgets = new Widgets(this);
            textConfigWidget = widgets.TextConfigWidget;
            colorsForm = new ColorsForm(environment);
            ScreenObject.Workspace = this;
            surfaceBox.Paint += new PaintEventHandler(surfaceBox_Paint);
            surfaceBox.MouseDown += new MouseEventHandler(surfaceBox_MouseDown);
            surfaceBox.MouseMove += new MouseEventHandler(surfaceBox_MouseMove);
            surfaceBox.MouseUp += new MouseEventHandler(surfaceBox_MouseUp);
            DocumentMouseDown += new MouseEventHandler(surfaceBox_MouseDown);
            DocumentMouseUp += new MouseEventHandler(surfaceBox_MouseUp);
        }

        public DocumentView DocumentView { get { return this; } }
        public Control ScreenObjectsContainer { get { return surfaceBox; } }
        public DocumentEnvironment Environment { get { return environment; } }
        public HistoryStack History { get { return history; } }
        public Widgets Widgets { get { return widgets; } }
        public int ActiveLayerIndex { get { return 0; } }
        public ScaleFactor ContentAreaScaleFactor { get { return ScaleFactor; } }
        public Rectangle ContentAreaClientRectangle { get { return surfaceBox.ClientRectangle; } }

        public bool SuspendSlideSetControlUpdate
        {
            get { return suspendSlideSetControlUpdate; }
            set { suspendSlideSetControlUpdate = value; }
        }

        public InteractDocument InteractDocument
        {
            get { return interactDocument; }
            set
            {
                interactDocument = value;
                history.Clear();
                Slide = (value != null && value.SlideSets.Count > 0 && value.SlideSets[0].Slides.Count > 0) ? value.SlideSets[0].Slides[0] : null;
            }
        }

        /// <summary>The slide on the surface; setting it shows the slide's objects.</summary>
        public Slide Slide
        {
            get { return slide; }
            set
            {
                if (slide == value)
                    return;
                // Focus leaving a text object's edit box ends the edit (the box's Leave), so what was
                // typed is kept before the box is disposed.
                surfaceBox.Focus();
                Deselect();
                if (slide != null)
                {
                    slide.ScreenObjects.Changed -= ScreenObjects_Changed;
                    foreach (ScreenObject so in slide.ScreenObjects)
                        so.DisposeObjectcontrol();
                }
                slide = value;
                if (slide != null)
                {
                    if (slide.SlideSet != null)
                        slide.SlideSet.ActiveSlide = slide;
                    foreach (ScreenObject so in slide.ScreenObjects)
                    {
                        so.Slide = slide;
                        CreateScreenObjectControl(so);
                    }
                    slide.ScreenObjects.Changed += ScreenObjects_Changed;
                }
                surfaceBox.Invalidate();
                if (SlideChanged != null)
                    SlideChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// An object on the surface gets its control (a text object's edit box, a media object's
        /// player), placed over the object by the object's Bounds setter. An object that Redo puts
        /// back keeps the control it has.
        /// </summary>
        private static void CreateScreenObjectControl(ScreenObject so)
        {
            if (so.ScreenObjectControl == null)
                so.CreateScreenObjectcontrol();
            so.Bounds = so.Bounds;
        }

        /// <summary>An object put on the slide on the surface (by a tool, Undo or Redo) gets its control.</summary>
        private void ScreenObjects_Changed(object sender, System.ComponentModel.CollectionChangeEventArgs e)
        {
            if (e.Action == System.ComponentModel.CollectionChangeAction.Add)
                CreateScreenObjectControl((ScreenObject)e.Element);
        }

        #region Coordinates
        public Point PointToDevice(Point p) { return ScaleFactor.ScalePoint(p); }
        public Point PointToDevice(PointF p) { return Point.Round(ScaleFactor.ScalePoint(p)); }
        public Point PointToLogical(Point p) { return ScaleFactor.UnscalePoint(p); }
        public PointF PointToLogical(PointF p) { return ScaleFactor.UnscalePoint(p); }
        public Rectangle RectangleToDevice(RectangleF r) { return Rectangle.Round(ScaleFactor.ScaleRectangle(r)); }
        public Point ConvertContentAreaPointToSurfaceBox(Point p) { return p; }
        public PointF ConvertContentAreaPointToSurfaceBox(PointF p) { return p; }
        #endregion

        #region Tools
        /// <summary>The ToolInfo of a tool type (made once, from an instance of the tool).</summary>
        public ToolInfo GetToolInfo(Type toolType)
        {
            ToolInfo info;
            if (!toolInfos.TryGetValue(toolType, out info))
            {
                Tool tool = (Tool)Activator.CreateInstance(toolType, this);
                info = tool.Info;
                toolInfos[toolType] = info;
            }
            return info;
        }

        /// <summary>Makes a tool of the type the environment's tool (null: selection).</summary>
        public void SetTool(Type toolType)
        {
            if (environment.Tool != null)
                environment.Tool.Dispose();
            environment.Tool = toolType == null ? null : (Tool)Activator.CreateInstance(toolType, this);
            surfaceBox.Cursor = environment.Tool != null && environment.Tool.Cursor != null ? environment.Tool.Cursor : Cursors.Default;
        }
        #endregion

        #region Selection and objects
        public List<ScreenObject> SelectedObjects
        {
            get { return slide != null ? slide.SelectedObjects : new List<ScreenObject>(); }
        }

        public void SelectScreenObject(ScreenObject so)
        {
            Deselect();
            so.IsSelected = true;
            bindingPropertyGrid(so);
        }

        public void Deselect()
        {
            foreach (ScreenObject so in SelectedObjects)
                so.IsSelected = false;
            propertyGrid1.SelectedObject = null;
        }

        public void bindingPropertyGrid(object o)
        {
            propertyGrid1.SelectedObject = o;
        }

        public void DrawScreenObject(ScreenObject so)
        {
            using (Region r = so.SelectionRegion)
                surfaceBox.Invalidate(r);
        }

        /// <summary>Removes an object from the slide as one undo step.</summary>
        public void RemoveScreenObject(ScreenObject so)
        {
            so.IsSelected = false;
            HistoryAction action = new ScreenObjectHistoryAction("Delete", null, this, ActiveLayerIndex,
                ScreenObjectActionTypes.Removed, (ScreenObject)so.Clone(), slide, so.ZOrder);
            slide.ScreenObjects.Remove(so);
            so.DisposeObjectcontrol();
            history.PushNewAction(action);
            surfaceBox.Invalidate();
            UpdateSlideSetControl();
        }

        public void DeleteSelectedObjects()
        {
            foreach (ScreenObject so in SelectedObjects)
                RemoveScreenObject(so);
        }

        public void BeginTextEdit(ScreenObject so)
        {
            widgets.TextConfigWidget.TextConfigWidgetEnabled(true);
        }

        public void EndTextEdit(ScreenObject so)
        {
            widgets.TextConfigWidget.TextConfigWidgetEnabled(false);
        }

        public void UpdateSlideSetControl()
        {
            if (suspendSlideSetControlUpdate)
                return;
            if (slide != null)
                slide.ThumbnailChanged = true;
            if (SlideSetControlUpdate != null)
                SlideSetControlUpdate(this, EventArgs.Empty);
        }
        #endregion

        #region Surface events
        private void surfaceBox_Paint(object sender, PaintEventArgs e)
        {
            if (slide == null)
                return;
            e.Graphics.Clear(slide.BackColor);
            foreach (ScreenObject so in slide.ScreenObjects)
                so.Paint(e);
        }

        private ScreenObject HitTest(Point devicePoint)
        {
            if (slide == null)
                return null;
            Point p = PointToLogical(devicePoint);
            for (int i = slide.ScreenObjects.Count - 1; i >= 0; i--)
            {
                ScreenObject so = (ScreenObject)slide.ScreenObjects[i];
                if ((so.IsSelected && so.Tracker.HitTest(devicePoint) != null) || so.IsContains(p))
                    return so;
            }
            return null;
        }

        private void surfaceBox_MouseDown(object sender, MouseEventArgs e)
        {
            surfaceBox.Focus();
            if (environment.Tool != null)
            {
                environment.Tool.PerformMouseDown(e);
                return;
            }
            mouseTarget = HitTest(e.Location);
            if (mouseTarget == null)
            {
                Deselect();
                return;
            }
            if (!mouseTarget.IsSelected)
                SelectScreenObject(mouseTarget);
            mouseTarget.OnMouseDown(sender, e);
        }

        private void surfaceBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (environment.Tool != null)
                environment.Tool.PerformMouseMove(e);
            else if (mouseTarget != null)
                mouseTarget.OnMouseMove(sender, e);
        }

        private void surfaceBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (environment.Tool != null)
                environment.Tool.PerformMouseUp(e);
            else if (mouseTarget != null)
                mouseTarget.OnMouseUp(sender, e);
            mouseTarget = null;
        }
        #endregion
    }
}

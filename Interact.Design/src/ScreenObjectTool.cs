/*
 * Base class for tools that place screen objects on a slide with a press, drag and release
 * gesture. Each mouse handler first runs a virtual Before hook that records coordinates and
 * updates mouseDown and mouseMoving, then forwards to Tool only when the gesture qualifies.
 * Subclasses supply CreateScreenObject and may extend SetScreenObjectProperties; GetScreenObject
 * calls them in that order and adds newly created objects to the slide. The protected fields are
 * shared with subclasses, and the subclasses here reset mouseDown, mouseMoving and screenObject
 * after each release.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Lorvator.Utility;
namespace Interact.Design
{
  public abstract class ScreenObjectTool : Tool
  {
    public event EventHandler screenObjectCreated;
    /// <summary>
    /// The object under construction for the current gesture; null means GetScreenObject will
    /// create a new one.
    /// </summary>
    protected Interact.Design.ScreenObjects.ScreenObject screenObject;
    protected Cursor cursorMouseUp;
    protected bool mouseDown;
    protected bool mouseMoving;
    /// <summary>
    /// XDown and YDown are recorded in BeforeMouseDown, XUp and YUp in BeforeMouseUp, all as raw
    /// event coordinates.
    /// </summary>
    protected int XDown, YDown, XUp, YUp;

    public ScreenObjectTool(DocumentWorkspace workspace,
                               Image toolBarImage,
                               string name,
                               string description,
                               string helpText,
                               char hotKey)
      : base(workspace, toolBarImage, name, description, helpText, hotKey)
    {}

    protected abstract void CreateScreenObject();

    protected void GetScreenObject()
    {
      // Separates an object created here from one already placed in screenObject; only newly
      // created objects are added to the slide below.
      bool shapeIsNew = true;

      if (screenObject == null)
      {
        // Creates a new shape
        this.CreateScreenObject();
      }
      else
      {
        // Creates a copy of the same shape
        shapeIsNew = false;
      }
      // Properties are set only for a completed drag; otherwise a just-created object stays
      // unconfigured and off the slide, though screenObject still holds it.
      if (mouseDown && mouseMoving)
      {
        this.SetScreenObjectProperties();
        Workspace.Environment.SelectedPath.Reset();
        if (shapeIsNew)
        {
          // Adds the new shape to the slide only if is a new shape,
          // the copy of the shape is added in the ImageToolBar class.
          Workspace.Slide.ScreenObjects.Add(screenObject);
        }
      }
    }

    protected virtual void SetScreenObjectProperties()
    {
      // Bounds come from the press and release points, so XUp and YUp must already have been set
      // by BeforeMouseUp.
      System.Drawing.Rectangle bounds = Utility.GetRectangle(
          new Point(XDown, YDown), new Point(XUp, YUp));
      screenObject.Bounds = bounds;
      ScreenObject.ToolInfo = Info;
    }

    protected void OnScreenObjectCreated()
    {
      if (screenObjectCreated != null)
      {
        screenObjectCreated(this, EventArgs.Empty);
      }
    }

    public Interact.Design.ScreenObjects.ScreenObject ScreenObject
    {
      get
      {
        return screenObject;
      }
    }

    public bool MouseDown
    {
      get
      {
        return mouseDown;
      }
    }

    /// <summary>
    /// When false, OnMouseMove stops forwarding drag moves to Tool.
    /// </summary>
    private bool trackerEnabled = true;

    public bool TrackerEnabled
    {
      get
      {
        return trackerEnabled;
      }
      set
      {
        this.trackerEnabled = value;
      }
    }

    #region Public Methods
    public void RemoveTracker()
    {
      Workspace.Deselect();
      Workspace.ScreenObjectsContainer.Focus();
    }

    protected virtual void BeforeMouseDown(MouseEventArgs e)
    {
      // Deselects the shape selected at the moment.
      this.RemoveTracker();
      this.XDown = e.X;
      this.YDown = e.Y;
      Point p = new Point(XDown, YDown);
      // A press counts only if it lands inside the surface bounds, tested with raw event
      // coordinates.
      if (Workspace.DocumentView.surfaceBox.Surface.Bounds.Contains(p))
        mouseDown = true;
      else
        mouseDown = false;
      // Reset on each press so movement from an earlier gesture cannot carry over.
      mouseMoving = false;
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      // Right-button presses are ignored entirely, leaving mouseDown and the recorded coordinates
      // unchanged.
      if (e.Button == MouseButtons.Right)
        return;
      this.BeforeMouseDown(e);
      if (mouseDown)
        base.OnMouseDown(e);
    }

    protected virtual void BeforeMouseMove(MouseEventArgs e)
    {
      if (mouseDown)
      {
        // Both coordinates must differ from the press point: from (10,10), a move to (10,40) is
        // not moving, while (15,40) is.
        if (XDown != e.X && YDown != e.Y)
          mouseMoving = true;
        else
          mouseMoving = false;
      }
      else
        mouseMoving = false;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      this.BeforeMouseMove(e);
      if (mouseDown && mouseMoving && this.trackerEnabled)
        base.OnMouseMove(e);
    }

    protected virtual void BeforeMouseUp(MouseEventArgs e)
    {
      this.XUp = e.X;
      this.YUp = e.Y;
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      this.BeforeMouseUp(e);
      // Tool's release handling runs only for a completed drag, but a history entry is pushed
      // whenever screenObject is set, using a clone of it.
      if (mouseDown && mouseMoving)
        base.OnMouseUp(e);
      if (screenObject != null)
      {
        HistoryAction action = new ScreenObjectHistoryAction(Name, Image, Workspace, Workspace.ActiveLayerIndex, ScreenObjectActionTypes.Added, (ScreenObjects.ScreenObject)ScreenObject.Clone(), Workspace.Slide, screenObject.ZOrder);
        Workspace.History.PushNewAction(action);
      }
    }

    #endregion Public Methods

    #region Methods

    /// <summary>
    /// Min and Max normalize the corners so the points may come in any order; the rectangle is then
    /// scaled by the surface box's ScaleFactor and grown by 20 on each side.
    /// </summary>
    protected virtual Rectangle InvalidateControlRegion(int Xdown, int Ydown, int eX, int eY)
    {
      int tempX1 = Math.Min(eX, Xdown);
      int tempX2 = Math.Max(eX, Xdown);
      int tempY1 = Math.Min(eY, Ydown);
      int tempY2 = Math.Max(eY, Ydown);

      Rectangle updateRect = Workspace.DocumentView.surfaceBox.ScaleFactor.ScaleRectangle(new Rectangle(tempX1, tempY1, tempX2, tempY2));
      updateRect.Inflate(20, 20);
      return updateRect;
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);

      if (disposing)
      {
        if (cursorMouseUp != null)
        {
          cursorMouseUp.Dispose();
          cursorMouseUp = null;
        }
        DisposeImage();
      }
    }
    #endregion Methods
  }
}

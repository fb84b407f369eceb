/*
 * Creates symbol screen objects built from a named image, placed with a drag or a single click. It
 * draws the same XOR rubber-band frame in screen coordinates as the equation tool and turns off
 * the base tracker so Tool's move handling is skipped. On release, a click with no movement is
 * treated as a drag, a shape name and color are chosen, and GetScreenObject creates the object,
 * whose bounds are then recomputed from the symbol image's size. Shape and color come from the
 * palette's selected symbol template when there is one, otherwise from the values BeforeMouseUp
 * set.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Lorvator.Utility;
namespace Interact.Design
{
  class SymbolScreenObjectTool : ScreenObjectTool
  {
    #region Fields Symbol
    bool tracking;
    Point startMouseXY;
    Point offset;
    /// <summary>
    /// Set in BeforeMouseUp, read by CreateScreenObject and by the fallback in
    /// SetScreenObjectProperties, and emptied after each release.
    /// </summary>
    string shapeName;
    /// <summary>
    /// Color used only when no symbol template is selected in the palette.
    /// </summary>
    Color color;
    #endregion Fields Symbol

    public SymbolScreenObjectTool(DocumentWorkspace workingspace)
      : base(workingspace, Utility.GetImageResource("Icons.FreeformShapeToolIcon.bmp"),
        "Symbol", "Adds a new Symbol object", "No help Available", 's')
    {
      cursorMouseUp = new Cursor(Utility.GetResourceStream("Cursors.RectangleToolCursor.cur"));
      Cursor = cursorMouseUp;
      // With the tracker off, ScreenObjectTool.OnMouseMove never forwards moves to Tool, while the
      // frame below is still drawn.
      this.TrackerEnabled = false;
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

    public string ShapeName
    {
      get { return shapeName; }
      set { shapeName = value; }
    }

    protected override void CreateScreenObject()
    {
      // Built from the name set in BeforeMouseUp, which runs before GetScreenObject during the
      // release.
      screenObject = new Interact.Design.ScreenObjects.ScreenObjectSymbol(this.shapeName);
    }

    #region HandleMouseEvents

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      if (!tracking)
      {
        startMouseXY = new Point(e.X, e.Y);
        startMouseXY = Point.Round(this.Workspace.ConvertContentAreaPointToSurfaceBox(startMouseXY));
        startMouseXY = Workspace.DocumentView.surfaceBox.SurfaceToClient(startMouseXY);
        startMouseXY = Workspace.DocumentView.surfaceBox.PointToScreen(startMouseXY);
      
        offset = new Point(0, 0);
        this.tracking = true;
        
        Rectangle rc = new Rectangle(startMouseXY.X, startMouseXY.Y, offset.X, offset.Y);
        ControlPaint.DrawReversibleFrame(rc, Color.White, FrameStyle.Dashed);
      }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      Point newMouseXY = new Point(e.X, e.Y);
      if (this.tracking)
      {
        newMouseXY = Point.Round(this.Workspace.ConvertContentAreaPointToSurfaceBox(newMouseXY));
        newMouseXY = Workspace.DocumentView.surfaceBox.SurfaceToClient(newMouseXY);
        newMouseXY = Workspace.DocumentView.surfaceBox.PointToScreen(newMouseXY);
        Point dragOffset = new Point(newMouseXY.X - startMouseXY.X, newMouseXY.Y - startMouseXY.Y);

        Rectangle rc = new Rectangle(startMouseXY.X, startMouseXY.Y, offset.X, offset.Y);
        ControlPaint.DrawReversibleFrame(rc, Color.White, FrameStyle.Dashed);

        rc = new Rectangle(startMouseXY.X, startMouseXY.Y, dragOffset.X, dragOffset.Y);
        ControlPaint.DrawReversibleFrame(rc, Color.White, FrameStyle.Dashed);
        
        offset = dragOffset;
      }
    }

    protected override void SetScreenObjectProperties()
    {
      base.SetScreenObjectProperties();
      Interact.Design.ScreenObjects.ScreenObjectSymbol symbolScreenObject = (Interact.Design.ScreenObjects.ScreenObjectSymbol)this.ScreenObject;
      // The type test keeps a non-symbol template in the shared shapes palette from being cast;
      // such templates fall back to the tool's own name and color.
      if ((ObjectPaletteManager.ShapesPalette.SelectedScreenObject != null)
            && ObjectPaletteManager.ShapesPalette.SelectedScreenObject is Interact.Design.ScreenObjects.ScreenObjectSymbol)
      {
        Interact.Design.ScreenObjects.ScreenObjectSymbol objectFromTemplate = (Interact.Design.ScreenObjects.ScreenObjectSymbol)ObjectPaletteManager.ShapesPalette.SelectedScreenObject;
        symbolScreenObject.Color = objectFromTemplate.Color;
        symbolScreenObject.ShapeName = objectFromTemplate.ShapeName;
      }
      else
      {
        symbolScreenObject.ShapeName = this.shapeName;
        symbolScreenObject.Color = this.color;
      }
      //Fix behaviour of the symbols
      RectangleF boundsSize = symbolScreenObject.Bounds;
      // When both width and height are nonzero, the bounds are replaced with GetProportionalBounds
      // of the current bounds and the image size; a degenerate rectangle keeps its bounds.
      if (boundsSize.Width != 0.0f && this.ScreenObject.Bounds.Height != 0)
        symbolScreenObject.Bounds = Lorvator.Utility.GraphicsUtils.GetProportionalBounds(ScreenObject.Bounds, symbolScreenObject.Image.Size);
    }

    protected override void BeforeMouseUp(MouseEventArgs e)
    {
      base.BeforeMouseUp(e);
      if (this.MouseDown && this.mouseMoving)
      {
        // These fixed values are used when no symbol template is selected, and are set only for a
        // qualifying gesture, including a click promoted in OnMouseUp.
        shapeName = "Heart1.png";
        color = Color.Magenta;
      }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      if (tracking)
      {
        Rectangle rc = new Rectangle(startMouseXY.X, startMouseXY.Y, offset.X, offset.Y);
        ControlPaint.DrawReversibleFrame(rc, Color.White, FrameStyle.Dashed);
        tracking = false;
      }
      // A click with no movement is promoted to a drag here, before base.OnMouseUp runs
      // BeforeMouseUp, so a symbol is still placed, with bounds built from two equal points.
      if (this.XDown == e.X && this.YDown == e.Y)
        this.mouseMoving = true;
      base.OnMouseUp(e);
      if (this.MouseDown & this.mouseMoving)
      {
        this.GetScreenObject();
      }
      // Emptying the name after GetScreenObject has used it keeps a later gesture from reusing it.
      shapeName = "";
      // Selection runs even when screenObject is null; any exception it raises is ignored so the
      // history and reset steps still run.
      try
      {
        Workspace.SelectScreenObject(screenObject);
      }
      catch
      {}
      if (screenObject != null)
      {
        // The history entry stores a clone, so later edits to the placed symbol do not alter the
        // recorded state.
        HistoryAction action = new ScreenObjectHistoryAction(Name, Image, Workspace, Workspace.ActiveLayerIndex, ScreenObjectActionTypes.Added, (ScreenObjects.ScreenObject)ScreenObject.Clone(), Workspace.Slide, screenObject.ZOrder);
        Workspace.History.PushNewAction(action);
      }

      // Reinit fields
      this.mouseDown = false;
      this.mouseMoving = false;
      // Clearing screenObject makes the next release create a new symbol instead of treating the
      // old one as a copy.
      this.screenObject = null;
      
    }
    #endregion HandleMouseEvents
  }
}

/*
 * Creates equation screen objects: the user drags a rectangle, then a SetEquation dialog supplies
 * the equation XML and rendered image that the new object is built from. While dragging, a dashed
 * XOR frame is drawn in screen coordinates with ControlPaint.DrawReversibleFrame; each redraw
 * first repeats the previous frame to erase it, so startMouseXY and offset must always describe
 * the frame currently on screen. BeforeMouseUp runs inside the base release logic and shows the
 * dialog; when it yields no XML, the gesture flags are cleared so no object is created. OnMouseUp
 * then erases the frame, builds, selects and records the object in history, and resets state.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Lorvator.Utility;
namespace Interact.Design
{
  public class EquationScreenObjectTool : ScreenObjectTool
  {
    #region Fields CaptionElement
    /// <summary>
    /// True while a rubber-band frame is on screen and must be erased on release.
    /// </summary>
    bool tracking;
    /// <summary>
    /// Drag origin in screen coordinates, because DrawReversibleFrame works in screen space.
    /// </summary>
    Point startMouseXY;
    /// <summary>
    /// Width and height of the frame currently drawn, starting at zero on each press.
    /// </summary>
    Point offset;
    /// <summary>
    /// Set from the dialog in BeforeMouseUp and consumed by CreateScreenObject.
    /// </summary>
    string equationXml;
    Image equationImage;
    #endregion Fields CaptionElement

    public EquationScreenObjectTool(DocumentWorkspace workingspace)
      : base(workingspace, Utility.GetImageResource("Icons.ScreenObjectEquationToolIcon.bmp"),
      "Equation", "Adds a new Equation object", "No help Available", 's')
    {
      cursorMouseUp = new Cursor(Utility.GetResourceStream("Cursors.RectangleToolCursor.cur"));

      Cursor = cursorMouseUp;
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
    protected override void CreateScreenObject()
    {
      // Uses the values from the most recently accepted dialog; they are not cleared after use.
      screenObject = new Interact.Design.ScreenObjects.ScreenObjectEquation(equationXml, equationImage);
    }

    protected override void SetScreenObjectProperties()
    {
      base.SetScreenObjectProperties();
      System.Drawing.Rectangle bounds = Utility.GetRectangle(
          new Point(XDown, YDown), new Point(XUp, YUp));
    }

    #region HandleMouseEvents

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      if (!tracking)
      {
        // The point is converted in steps: content area to surface box (rounded), surface to
        // client, then client to screen, to match the frame's screen coordinates.
        startMouseXY = new Point(e.X, e.Y);
        startMouseXY = Point.Round(this.Workspace.ConvertContentAreaPointToSurfaceBox(startMouseXY));
        startMouseXY = Workspace.DocumentView.surfaceBox.SurfaceToClient(startMouseXY);
        startMouseXY = Workspace.DocumentView.surfaceBox.PointToScreen(startMouseXY);
      
        // The zero-size first frame is still drawn so the first erase in OnMouseMove has a
        // matching frame to cancel.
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

        // Redrawing the old frame erases it before the new one is drawn. Example: start (100,100),
        // previous offset (30,20), mouse now at (140,150): frame 100,100,30,20 is erased,
        // 100,100,40,50 is drawn, and offset becomes (40,50).
        Rectangle rc = new Rectangle(startMouseXY.X, startMouseXY.Y, offset.X, offset.Y);
        ControlPaint.DrawReversibleFrame(rc, Color.White, FrameStyle.Dashed);

        rc = new Rectangle(startMouseXY.X, startMouseXY.Y, dragOffset.X, dragOffset.Y);
        ControlPaint.DrawReversibleFrame(rc, Color.White, FrameStyle.Dashed);
        
        offset = dragOffset;
      }
    }

    protected override void BeforeMouseUp(MouseEventArgs e)
    {
      base.BeforeMouseUp(e);
      // The dialog appears only for a drag that began on the surface; a plain click or a press
      // outside the surface skips it.
      if (this.MouseDown && this.mouseMoving)
      {
        using (SetEquation dlg = new SetEquation())
        {
          dlg.ShowDialog();
          if (dlg.XML != null)
          {
            equationXml = dlg.XML;
            equationImage = dlg.Image;
          }
          else
          {
            // Clearing these flags makes OnMouseUp skip GetScreenObject, so nothing is added to
            // the slide.
            this.mouseDown = false;
            this.mouseMoving = false;
          }
        }
      }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      // The last frame is erased before the base release runs, since that call can open the modal
      // equation dialog.
      if (tracking)
      {
        Rectangle rc = new Rectangle(startMouseXY.X, startMouseXY.Y, offset.X, offset.Y);
        ControlPaint.DrawReversibleFrame(rc, Color.White, FrameStyle.Dashed);
        tracking = false;
      }
      base.OnMouseUp(e);

      Rectangle updateRect = InvalidateControlRegion(XDown, YDown, e.X, e.Y);
      Workspace.ScreenObjectsContainer.Invalidate(updateRect,true);
      // Both flags reflect BeforeMouseUp's outcome, so a dialog that returned no XML arrives here
      // with them false.
      if (this.MouseDown & this.mouseMoving)
      {
        this.GetScreenObject();
      }
      if (screenObject != null)
      {
        Workspace.SelectScreenObject(screenObject);
        // The history entry stores a clone, so later edits to the live object do not change the
        // recorded state.
        HistoryAction action = new ScreenObjectHistoryAction(Name, Image, Workspace, Workspace.ActiveLayerIndex, ScreenObjectActionTypes.Added, (ScreenObjects.ScreenObject)ScreenObject.Clone(), Workspace.Slide, screenObject.ZOrder);
        Workspace.History.PushNewAction(action);
      }
      Workspace.Update();
      //Reinit fields
      this.mouseDown = false;
      this.mouseMoving = false;
      this.screenObject = null;
    }
    #endregion HandleMouseEvents
  }

}

using System.Drawing;
using System.Windows.Forms;

namespace Interact.Design
{
  /// <summary>
  /// The base of the tools that draw shapes (ellipse, rectangle, rounded rectangle): a finished drag
  /// makes the shape, styled from the selected shape template, and selects it.
  /// </summary>
  public abstract class ShapeScreenObjectTool : ScreenObjectTool
  {
    public ShapeScreenObjectTool(DocumentWorkspace workspace, Image toolBarImage, string name,
                                 string description, string helpText, char hotKey)
      : base(workspace, toolBarImage, name, description, helpText, hotKey)
    {}

    /// <summary>A finished drag makes the shape and adds it to the slide.</summary>
    protected override void BeforeMouseUp(System.Windows.Forms.MouseEventArgs e)
    {
      base.BeforeMouseUp(e);
      if (mouseDown && mouseMoving)
        GetScreenObject();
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
    protected override void SetScreenObjectProperties()
    {
      base.SetScreenObjectProperties();
      Interact.Design.ScreenObjects.ShapeScreenObject shapeScreenObject = (Interact.Design.ScreenObjects.ShapeScreenObject) this.ScreenObject;
      // Any selected template is cast to ShapeScreenObject, so it must be a shape object.
      if (ObjectPaletteManager.ShapesPalette.SelectedScreenObject != null)
      {
        Interact.Design.ScreenObjects.ShapeScreenObject objectFromTemplate = (Interact.Design.ScreenObjects.ShapeScreenObject) ObjectPaletteManager.ShapesPalette.SelectedScreenObject;
        shapeScreenObject.Thickness = objectFromTemplate.Thickness;
        shapeScreenObject.FillColor = objectFromTemplate.FillColor;
        shapeScreenObject.ForeColor = objectFromTemplate.ForeColor;
        shapeScreenObject.DrawType = objectFromTemplate.DrawType;
        shapeScreenObject.AntiAlias = objectFromTemplate.AntiAlias;
      }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      Workspace.Environment.SelectedPath.Reset();

      // Repaints the dragged area with margin so no frame or old drawing stays behind.
      Rectangle updateRect = InvalidateControlRegion(XDown, YDown, e.X, e.Y);
      Workspace.ScreenObjectsContainer.Invalidate(updateRect,true);
      try
      {
        if (screenObject != null)
        {
          Workspace.SelectScreenObject(screenObject);
        }
        else
        {
          Workspace.propertyGrid1.SelectedObject = null;
          Workspace.Widgets.PenConfigWidget.SizeComboBoxEnabled(true);
          Workspace.Widgets.TextConfigWidget.TextConfigWidgetEnabled(true);
          Workspace.Widgets.ShapeDrawTypeConfigWidget.ShapeDrawTypeConfigWidgetEnabled(true);
          Workspace.Widgets.BrushConfigWidget.BrushConfigWidgetEnabled(true);
          Workspace.Refresh();
        }
      }
      catch
      { }
      // Reinit fields
      this.mouseDown = false;
      this.mouseMoving = false;
      this.screenObject = null;
    }
  }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Interact.Design.ScreenObjects;
using Lorvator.Utility;
namespace Interact.Design
{
  /// <summary>
  /// Draws a free stroke with the mouse: the points of one press-move-release become a pen object
  /// with the colour and thickness of the pen selected in the pen palette.
  /// </summary>
  public class PenScreenObjectTool : ScreenObjectTool
  {
    private List<Point> stroke = new List<Point>();

    public PenScreenObjectTool(DocumentWorkspace workspace)
      : base(workspace, Utility.GetImageResource("Icons.PenToolIcon.bmp"),
             "Pen ScreenObject", "Draws a free line", "No help Available", 'p')
    {
    }

    protected override void CreateScreenObject()
    {
      ScreenObjectPen pen = new ScreenObjectPen();
      ScreenObjectPen template = ObjectPaletteManager.PenPalette.SelectedScreenObject as ScreenObjectPen;
      if (template != null)
      {
        pen.LineColor = template.LineColor;
        pen.Thickness = template.Thickness;
      }
      foreach (Point p in stroke)
        pen.AddPoint(p);
      screenObject = pen;
    }

    protected override void SetScreenObjectProperties()
    {
      base.SetScreenObjectProperties();
      ((ScreenObjectPen)screenObject).TranslateToOrigin();
      ((ScreenObjectPen)screenObject).MakeImage();
    }

    protected override void BeforeMouseDown(MouseEventArgs e)
    {
      base.BeforeMouseDown(e);
      stroke.Clear();
      stroke.Add(e.Location);
    }

    protected override void BeforeMouseMove(MouseEventArgs e)
    {
      if (!mouseDown)
        return;
      stroke.Add(e.Location);
      mouseMoving = true;
    }

    protected override void BeforeMouseUp(MouseEventArgs e)
    {
      base.BeforeMouseUp(e);
      if (mouseDown && mouseMoving)
        GetScreenObject();
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      if (screenObject != null)
        Workspace.SelectScreenObject(screenObject);
      Workspace.ScreenObjectsContainer.Invalidate();
      mouseDown = false;
      mouseMoving = false;
      screenObject = null;
    }
  }
}

using System;
using System.Drawing;
using System.Windows.Forms;
using Interact.Design.ScreenObjects;
using Lorvator.Utility;
namespace Interact.Design
{
  /// <summary>
  /// Places a text object where the frame is dragged (a click places it at the point) and opens it
  /// for typing.
  /// </summary>
  public class RichTextBoxScreenObjectTool : ScreenObjectTool
  {
    public RichTextBoxScreenObjectTool(DocumentWorkspace workspace)
      : base(workspace, Utility.GetImageResource("Icons.ScreenObjectTextToolIcon.bmp"),
             "Rich Text Box", " Adds a new Rich Text Box", " No help Available", 's')
    {
    }

    protected override void CreateScreenObject()
    {
      screenObject = new ScreenObjectText();
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      // A click counts as a drag of one pixel, as with the image tool.
      base.OnMouseMove(new MouseEventArgs(e.Button, e.Clicks, e.X + 1, e.Y + 1, e.Delta));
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
      {
        // The new box (given its editor by the workspace as it joined the slide) takes the typing at once.
        Workspace.SelectScreenObject(screenObject);
        ((ScreenObjectText)screenObject).BeginEdit();
      }
      Workspace.ScreenObjectsContainer.Invalidate();
      mouseDown = false;
      mouseMoving = false;
      screenObject = null;
    }
  }
}

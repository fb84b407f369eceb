using System;
using System.Drawing;
using System.Windows.Forms;
using Lorvator.Utility;
namespace Interact.Design
{
  /// <summary>
  /// Places a rectangle that takes its pen and fill style from the selected shape template.
  /// </summary>
  public class RectangleScreenObjectTool : ShapeScreenObjectTool
  {
    public RectangleScreenObjectTool(DocumentWorkspace workingspace)
      : this(workingspace, Utility.GetImageResource("Icons.RectangleToolIcon.bmp"),
             "Rectangle ScreenObject", "Adds a new Rectangle Object")
    {
    }

    protected RectangleScreenObjectTool(DocumentWorkspace workingspace, Image image, string name, string description)
      : base(workingspace, image, name, description, "No help Available", 's')
    {
      Cursor cursor;

      cursor = new Cursor(Utility.GetResourceStream("Cursors.RectangleToolCursor.cur"));

      Cursor = cursor;
    }
    protected override void CreateScreenObject()
    {
      screenObject = new Interact.Design.ScreenObjects.ScreenObjectRectangle();
    }
  }
}

using Lorvator.Utility;
namespace Interact.Design
{
  /// <summary>
  /// Places a rounded rectangle; like the rectangle tool, it takes its style from the selected
  /// shape template.
  /// </summary>
  public class RoundRectangleScreenObjectTool : RectangleScreenObjectTool
  {
    public RoundRectangleScreenObjectTool(DocumentWorkspace workingspace)
      : base(workingspace, Utility.GetImageResource("Icons.RoundedRectangleToolIcon.bmp"),
             "Round Rectangle ScreenObject", "Adds a new Round Rectangle Object")
    {
    }

    protected override void CreateScreenObject()
    {
      screenObject = new Interact.Design.ScreenObjects.ScreenObjectRoundRectangle();
    }
  }
}

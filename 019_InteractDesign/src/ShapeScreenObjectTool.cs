using System.Drawing;

namespace Interact.Design
{
  /// <summary>
  /// The base of the tools that draw shapes (ellipse, rectangle, rounded rectangle).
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
  }
}

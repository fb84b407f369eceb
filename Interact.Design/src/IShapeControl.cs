/*
 * Shape controls add border and fill styling to screen-object controls; callers may set the draw
 * type, thickness and border color, but can only read the other properties.
 */
using System.Drawing;

namespace Interact.Design
{
    /// <summary>
    /// IShapeControl is an IScreenObjectControl.
    /// </summary>
    public interface IShapeControl : IScreenObjectControl
    {
        bool IsBorder { get; }
        bool Filled { get; }
        ShapeDrawType DrawType { get; set; }
        float Thickness { get; set; }
        Color BorderColor { get; set; }
        Color FillColor { get; }
        bool AntiAlias { get; }
    }
}

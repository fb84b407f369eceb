namespace Interact.Design.Styles
{
    /// <summary>Where a style's content area sits on the slide when it is smaller than the slide.</summary>
    public enum ContentLocation
    {
        TopCenter,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomMiddle,
        BottomRight
    }
}

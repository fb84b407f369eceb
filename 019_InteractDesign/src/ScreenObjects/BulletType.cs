namespace Interact.Design.ScreenObjects
{
    /// <summary>
    /// Bullet of a text object. Custom is a typed (manual) label; Hollow is the drawn bullet glyph;
    /// the others number the lines. Saved by name.
    /// </summary>
    public enum BulletType
    {
        Custom,
        Hollow,
        Number,
        AlphaLower,
        AlphaUpper,
        RomanLower,
        RomanUpper
    }
}

namespace Interact.Design.ScreenObjects
{
    /// <summary>
    /// Bullet of a text object. Custom is a typed (manual) label; Hollow is the drawn bullet glyph;
    /// the others from Number to RomanUpper number the lines; Diamond to Check are the layout
    /// gallery's symbol bullets (TemplateManager's names). Saved by name.
    /// </summary>
    public enum BulletType
    {
        Custom,
        Hollow,
        Number,
        AlphaLower,
        AlphaUpper,
        RomanLower,
        RomanUpper,
        Diamond,
        Square,
        HollowSquare,
        QuadDiamond,
        Arrow,
        Check
    }
}

using Interact.Design.Styles;

namespace Interact.Design
{
  /// <summary>
  /// class which manages the object palettes and makes sure they are loaded when returned
  /// </summary>
  internal class ObjectPaletteManager
  {
    //static instances of each palette
    private static ObjectPaletteLines linePalette = new ObjectPaletteLines();
    /// <summary>
    /// All palettes are created once per process and shared by every caller.
    /// </summary>
    private static ObjectPaletteShapes shapesPalette = new ObjectPaletteShapes();
    private static ObjectPaletteText textPalette = new ObjectPaletteText();
    private static ObjectPalettePen penPalette = new ObjectPalettePen();
    /// <summary>
    /// The fancy pen palette is a second, separate ObjectPalettePen instance, not the same object
    /// as the pen palette.
    /// </summary>
    private static ObjectPalettePen fancyPenPalette = new ObjectPalettePen();
    private static ObjectPaletteSymbols symbolPalette = new ObjectPaletteSymbols();

    /// <summary>
    /// Gets the line palette instance, loading it if needed
    /// </summary>
    public static ObjectPaletteLines LinePalette
    {
      get
      {
        // An empty ScreenObjects list is taken to mean not yet loaded, so a palette that loads no
        // objects is reloaded on every get.
        if (linePalette.ScreenObjects.Count == 0)
          //Load the style
          linePalette.Load();
        return linePalette;
      }
    }

    /// <summary>
    /// Gets the shapes instance, loading it if needed
    /// </summary>
    public static ObjectPaletteShapes ShapesPalette
    {
      get
      {
        if (shapesPalette.ScreenObjects.Count == 0)
          //Load the style
          shapesPalette.Load();
        return shapesPalette;
      }
    }

    /// <summary>
    /// Gets the text instance, loading it if needed
    /// </summary>
    public static ObjectPaletteText TextPalette
    {
      get
      {
        if (textPalette.ScreenObjects.Count == 0)
          //Load the style
          textPalette.Load();
        return textPalette;
      }
    }

    /// <summary>
    /// Gets the pen instance, loading it if needed
    /// </summary>
    public static ObjectPalettePen PenPalette
    {
      get
      {
        if (penPalette.ScreenObjects.Count == 0)
          //Load the style
          penPalette.Load();
        return penPalette;
      }
    }

    /// <summary>
    /// Gets the fancy pen instance, loading it if needed
    /// </summary>
    public static ObjectPalettePen FancyPenPalette
    {
      get
      {
        if (fancyPenPalette.ScreenObjects.Count == 0)
          //Load the style
          fancyPenPalette.Load();
        return fancyPenPalette;
      }
    }

    /// <summary>
    /// Gets the symbol instance, loading it if needed
    /// </summary>
    public static ObjectPaletteSymbols SymbolPalette
    {
      get
      {
        if (symbolPalette.ScreenObjects.Count == 0)
          //Load the style
          symbolPalette.Load();
        return symbolPalette;
      }
    }
    
    /// <summary>
    /// Adds the default style to the text, line, shapes and pen palettes
    /// </summary>
    /// <param name="style">The style to base the object default values on</param>
    public static void AddStyleItems(SlideStyle style)
    {
      // Only the line palette goes through its property, so it is loaded first; the text, shapes
      // and pen palettes are styled on their fields even if not yet loaded.
      textPalette.AddStyleItems(style);
      LinePalette.AddStyleItems(style);
      shapesPalette.AddStyleItems(style);
      penPalette.AddStyleItems(style);
    }
    /// <summary>
    /// Clears the style settings from all the palletes
    /// </summary>
    public static void ClearStyleItems()
    {
      // Fancy pen and symbol palettes are cleared here although AddStyleItems never adds style
      // items to them.
      LinePalette.ClearStyleItems();
      shapesPalette.ClearStyleItems();
      textPalette.ClearStyleItems();
      penPalette.ClearStyleItems();
      fancyPenPalette.ClearStyleItems();
      symbolPalette.ClearStyleItems();
    }
  }
}

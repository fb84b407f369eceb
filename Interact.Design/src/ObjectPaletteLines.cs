using Interact.Design.ScreenObjects;
using System.Drawing.Drawing2D;

namespace Interact.Design
{
  /// <summary>
  /// Class that creates a default palette for Lines screen objects and creates new lines from it
  /// </summary>
  public class ObjectPaletteLines : ObjectPalette
  {
    //Standard thickness, width, height, and positioning for lines
    private const int thickness = 8, width = 100, height = 30, xStart = 0, yPos = 15;
    /// <summary>
    /// Creates an object palette with the default lines
    /// </summary>
    public ObjectPaletteLines()
      : base("LinesObjectPalette")
    {
    }

    /// <summary>
    /// designates the objects to be available for creating lines as well as standard
    /// styles they will have initally
    /// </summary>
    protected override void CreateDefaultObjectPalette()
    {
      //remove all current screenobjects
      ScreenObjects.Clear();

      //Create a single line with no arrows
      ScreenObjectLine line = new ScreenObjectLine();
      line.Thickness = thickness;
      line.Position = new Position(xStart, yPos);
      line.ObjectSize = new ObjectSize(width, height);
      line.StartPoint = new Position(xStart, yPos);
      line.EndPoint = new Position(width, yPos);
      // The same line object is cloned after each step so each palette entry keeps the caps set so
      // far: first none, then end arrow, then both.
      ScreenObjects.Add((ScreenObject)line.Clone());

      //Create a black line with arrow on the end
      line.EndLineCap = LineCap.ArrowAnchor;
      // Only the end cap is set here; the start cap stays at its default until the next step.
      ScreenObjects.Add((ScreenObject)line.Clone());

      //Create a black line with arrow on both ends
      line.StartLineCap = LineCap.ArrowAnchor;
      // The start cap is set after the end-arrow clone was added, so that entry keeps a single
      // arrow.
      ScreenObjects.Add((ScreenObject)line.Clone());

      //Create a BLUE line with no arrows
      line = new ScreenObjectLine();
      line.Thickness = thickness;
      line.Position = new Position(xStart, yPos);
      line.ObjectSize = new ObjectSize(width, height);
      line.StartPoint = new Position(xStart, yPos);
      line.EndPoint = new Position(width, yPos);
      // Only the colour differs from the black line; size, thickness and points repeat the shared
      // constants.
      line.LineColor = System.Drawing.Color.Blue;
      ScreenObjects.Add((ScreenObject)line.Clone());

      //Create a BLUE line with an arrow on end
      line.EndLineCap = LineCap.ArrowAnchor;
      ScreenObjects.Add((ScreenObject)line.Clone());

      //Create a BLUE line with arrows on both ends
      line.StartLineCap = LineCap.ArrowAnchor;
      ScreenObjects.Add((ScreenObject)line.Clone());

      //Create a YELLOW line with no arrows
      line = new ScreenObjectLine();
      line.Thickness = thickness;
      line.Position = new Position(xStart, yPos);
      line.ObjectSize = new ObjectSize(width, height);
      line.StartPoint = new Position(xStart, yPos);
      line.EndPoint = new Position(width, yPos);
      line.LineColor = System.Drawing.Color.Yellow;
      ScreenObjects.Add((ScreenObject)line.Clone());

      //Create a YELLOW line with arrow on end
      line.EndLineCap = LineCap.ArrowAnchor;
      ScreenObjects.Add((ScreenObject)line.Clone());

      //Create a YELLOW line with arrows on both ends
      line.StartLineCap = LineCap.ArrowAnchor;
      ScreenObjects.Add((ScreenObject)line.Clone());

      //Create a dashed line with no arrows
      line = new ScreenObjectLine();
      line.Thickness = thickness;
      line.Position = new Position(xStart, yPos);
      line.ObjectSize = new ObjectSize(width, height);
      line.StartPoint = new Position(xStart, yPos);
      line.EndPoint = new Position(width, yPos);
      line.DashStyle = DashStyle.Dash;
      ScreenObjects.Add((ScreenObject)line.Clone());

      //Create a dashed line with an arrow on end
      line.EndLineCap = LineCap.ArrowAnchor;
      ScreenObjects.Add((ScreenObject)line.Clone());

      //Create a dashed line with arrows on both ends
      line.StartLineCap = LineCap.ArrowAnchor;
      ScreenObjects.Add((ScreenObject)line.Clone());
    }

    /// <summary>
    /// creates a new line screen object
    /// </summary>
    /// <returns>A new line with the standard size and position</returns>
    public override ScreenObject CreateNewObject()
    {
      // Uses the same constants as the palette entries, so a new line is 100 by 30 with a
      // horizontal stroke from x 0 to 100 at y 15.
      return new ScreenObjectLine()
      {
        Thickness = thickness,
        Position = new Position(xStart, yPos),
        ObjectSize = new ObjectSize(width, height),
        StartPoint = new Position(xStart, yPos),
        EndPoint = new Position(width, yPos)
      };
    }

    /// <summary>
    /// designates the stylized line to be available for drawing lines in a new slide
    /// </summary>
    /// <param name="style">The style of the slide</param>
    public override void AddStyleItems(Styles.SlideStyle style)
    {
      // The base call runs before the styled line is added; StyleScreenObjects is filled here and
      // emptied by ClearStyleItems.
      base.AddStyleItems(style);

      ScreenObjectLine sol = new ScreenObjectLine();
      // When the style applies thickness, the shape width is used as the line thickness; otherwise
      // the standard 8 is kept.
      if (style.Shapes.ApplyThickness == true)
        sol.Thickness = style.Shapes.Width;
      else
        sol.Thickness = thickness;
      // Colour is set explicitly to black when the style does not apply one, instead of relying on
      // the line's default.
      if (style.Shapes.ApplyColor == true)
        sol.LineColor = style.Shapes.Color;
      else
        sol.LineColor = System.Drawing.Color.Black;
      sol.Position = new Position(xStart, yPos);
      sol.ObjectSize = new ObjectSize(width, height);
      sol.StartPoint = new Position(xStart, yPos);
      sol.EndPoint = new Position(width, yPos);
      // The styled line always gets an end arrow and no start arrow.
      sol.EndLineCap = LineCap.ArrowAnchor;
      StyleScreenObjects.Add((ScreenObject)sol.Clone());
    }
  }
}

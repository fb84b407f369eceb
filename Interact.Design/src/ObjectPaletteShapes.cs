/*
 * Builds the presets for a combined shapes-and-symbols palette saved under "ShapesObjectPalette".
 * CreateDefaultObjectPalette fills ScreenObjects with five items in a fixed order: outline
 * rectangle, interior rectangle, outline ellipse, interior ellipse, then a magenta symbol. The two
 * CreateNewObject overloads and CreateNewSymbolObject build a new object on each call, with the
 * same settings as the matching preset.
 */
using System;
using System.Drawing;
using Interact.Design.ScreenObjects;
using Interact.Design.Styles;

namespace Interact.Design
{
    /// <summary>
    /// Holds rectangles, ellipses and symbols together. Any requested type other than symbol gives
    /// an outline rectangle.
    /// </summary>
    public class ObjectPaletteShapes : MultipleTypeObjectPalette
    {
        /// <summary>
        /// Shape items use the same 100x25 strip as other palettes. Symbol items are square, and
        /// these sizes are shared by the default builder and the factory methods.
        /// </summary>
        private const int itemShapeWidth = 100;
        private const int itemShapeHeight = 25;
        private const int itemSymbolWidth = 64;
        private const int itemSymbolHeight = 64;

        public ObjectPaletteShapes()
            : base("ShapesObjectPalette")
        {
        }

        /// <summary>
        /// The order sets each item's list index, and Save writes that index as the file name. The
        /// shapes become files 0 to 3 and the symbol becomes file 4.
        /// </summary>
        protected override void CreateDefaultObjectPalette()
        {
            this.ScreenObjects.Clear();
            CreateDefaultShapes();
            CreateDefaultSymbols();
        }

        private void CreateDefaultShapes()
        {
            // FillColor is set even for the outline preset, because the same template is switched
            // to Interior below and cloned again.
            ScreenObjectRectangle shape = new ScreenObjectRectangle();
            shape.AntiAlias = true;
            shape.DrawType = ShapeDrawType.Outline;
            shape.ForeColor = Color.Black;
            shape.FillColor = Color.Black;
            shape.Thickness = 2;
            shape.Position = new Position(0, 0);
            shape.ObjectSize = new ObjectSize(itemShapeWidth, itemShapeHeight);

            // Each item is cloned before the template is changed, so the outline and interior
            // presets stay separate.
            this.ScreenObjects.Add((ScreenObject)shape.Clone());
            shape.DrawType = ShapeDrawType.Interior;
            this.ScreenObjects.Add((ScreenObject)shape.Clone());

            // The ellipse follows the rectangle pattern with identical settings, giving indexes 2
            // and 3.
            ScreenObjectEllipse os = new ScreenObjectEllipse();
            os.AntiAlias = true;
            os.DrawType = ShapeDrawType.Outline;
            os.ForeColor = Color.Black;
            os.FillColor = Color.Black;
            os.Thickness = 2;
            os.Position = new Position(0, 0);
            os.ObjectSize = new ObjectSize(itemShapeWidth, itemShapeHeight);
            this.ScreenObjects.Add((ScreenObject)os.Clone());
            os.DrawType = ShapeDrawType.Interior;
            this.ScreenObjects.Add((ScreenObject)os.Clone());
        }
        private void CreateDefaultSymbols()
        {
            ScreenObjectSymbol os = new ScreenObjectSymbol();
            os.Position = new Position(0, 0);
            os.ObjectSize = new ObjectSize(itemSymbolWidth, itemSymbolHeight);
            // The same ShapeName and colour are used in CreateNewSymbolObject, so a new symbol
            // matches this preset.
            os.ShapeName = "Heart1.png";
            os.Color = Color.Magenta;
            this.ScreenObjects.Add((ScreenObject)os.Clone());
        }

        public override ScreenObject CreateNewObject()
        {
            // Returns a new, uncloned rectangle with the same values as preset 0: outline, black,
            // thickness 2, 100x25.
            ScreenObjectRectangle shape = new ScreenObjectRectangle();
            shape.AntiAlias = true;
            shape.Thickness = 2;
            shape.Position = new Position(0, 0);
            shape.ObjectSize = new ObjectSize(itemShapeWidth, itemShapeHeight);
            shape.DrawType = ShapeDrawType.Outline;
            shape.AntiAlias = true;
            shape.FillColor = Color.Black;
            shape.ForeColor = Color.Black;
            return shape;
        }

        /// <summary>
        /// Symbol counterpart of CreateNewObject, matching preset 4.
        /// </summary>
        public ScreenObject CreateNewSymbolObject()
        {
            ScreenObjectSymbol os = new ScreenObjectSymbol();
            os.ShapeName = "Heart1.png";
            os.Color = Color.Magenta;
            os.Position = new Position(0, 0);
            os.ObjectSize = new ObjectSize(itemSymbolWidth, itemSymbolHeight);
            return os;
        }

        public override ScreenObject CreateNewObject(Type screenObjectType)
        {
            // This is an exact type comparison. A type derived from ScreenObjectSymbol, or a null
            // argument, gets the rectangle.
            if (screenObjectType == typeof(ScreenObjects.ScreenObjectSymbol))
                return CreateNewSymbolObject();
            else 
                return CreateNewObject();
        }
    }
}

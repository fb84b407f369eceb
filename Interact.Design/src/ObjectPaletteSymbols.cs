/*
 * Provides a symbol palette whose built-in defaults and new items are the same 64-by-64 heart
 * symbol at the origin, differing only in color.
 */
using Interact.Design.ScreenObjects;
using System.Drawing;
using Interact.Design.Styles;

namespace Interact.Design
{
    public class ObjectPaletteSymbols : ObjectPalette
    {
        private const int itemWidth = 64;
        private const int itemHeight = 64;

        public ObjectPaletteSymbols()
            : base("SymbolsObjectPalette")
        {
        }
        protected override void CreateDefaultObjectPalette()
        {
            this.ScreenObjects.Clear();
            ScreenObjectSymbol os = new ScreenObjectSymbol();
            os.Position = new Position(0, 0);
            os.ObjectSize = new ObjectSize(itemWidth, itemHeight);
            os.ShapeName = "Heart1.png";
            os.Color = Color.Magenta;
            // Each Add stores a clone, so changing the color afterwards affects only the second
            // item; the first stays magenta.
            this.ScreenObjects.Add((ScreenObject)os.Clone());
            os.Color = Color.RoyalBlue;
            this.ScreenObjects.Add((ScreenObject)os.Clone());
        }

        /// <summary>
        /// Returns a fresh object that is not added to ScreenObjects; it matches the first default
        /// item.
        /// </summary>
        public override ScreenObject CreateNewObject()
        {
            ScreenObjectSymbol os = new ScreenObjectSymbol();
            os.ShapeName = "Heart1.png";
            os.Color = Color.Magenta;
            os.Position = new Position(0, 0);
            os.ObjectSize = new ObjectSize(itemWidth, itemHeight);
            return os;
        }
    }
}

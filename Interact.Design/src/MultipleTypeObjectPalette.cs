using System;
using Interact.Design.ScreenObjects;

namespace Interact.Design
{
    /// <summary>
    /// This Class represents an Object Palette which contains objects with differing types.  
    /// Example of differeing types:  Rectangle, RoundedRectangle, Ellipse, and Symbols
    /// </summary>
    public abstract class MultipleTypeObjectPalette : ObjectPalette
    {
        /// <summary>
        /// Palette whose items differ in type, so callers can ask for a new object of a given type.
        /// </summary>
        public MultipleTypeObjectPalette(string Name) : base(Name) { }

        /// <summary>
        /// This creates a screenObject of a specific type. 
        /// </summary>
        /// <param name="screenObjectType"></param>
        /// <returns></returns>
        public abstract ScreenObject CreateNewObject(Type screenObjectType);
    }
}

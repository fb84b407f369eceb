using System;

namespace Interact.Design.Effects
{
    /// <summary>
    /// An effect applied to a slide's background (SlideBackground.Filter); the plain filter
    /// changes nothing.
    /// </summary>
    [Serializable]
    public class Filter : ICloneable
    {
        public object Clone()
        {
            return new Filter();
        }
    }
}

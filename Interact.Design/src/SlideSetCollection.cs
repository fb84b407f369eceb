using System.Collections.Generic;

namespace Interact.Design
{
    /// <summary>
    /// Slide set class will hold all the slide set object
    /// </summary>
    public class SlideSetCollection : InteractCollection
    {
        InteractDocument interactDocument;

        public InteractDocument InteractDocument
        {
            get { return interactDocument; }
        }

        /// <summary>
        /// The owning document is stored for callers; the collection itself never reads it.
        /// </summary>
        public SlideSetCollection(InteractDocument interactDocument)
        {
            this.interactDocument = interactDocument;
        }
        /// <summary>
        /// Indexer for the object
        /// </summary>
        public SlideSet this[int index]
        {
            get
            {
                // The cast assumes only SlideSet objects are ever added to the list; any other
                // item makes it throw InvalidCastException.
                return (SlideSet)this.List[index];
            }
        }
    }
}

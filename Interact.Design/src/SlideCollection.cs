/*
 * Holds the slides belonging to one SlideSet and returns entries from the base List cast to Slide.
 */
namespace Interact.Design
{
    public class SlideCollection : InteractCollection
    {
        SlideSet slideSet;
        public SlideSet SlideSet {get {return slideSet;}}

        public SlideCollection(SlideSet slideSet)
        {
            this.slideSet = slideSet;
        }

        public new Slide this[int index]
        {
            get {	return (Slide)List[index];}
        }

    }
}

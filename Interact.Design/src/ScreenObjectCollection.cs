/*
 * Holds a slide's screen objects and, on add, hooks each object's ScreenObjectChanging and
 * ScreenObjectChanged events to the owning Slide's delegates, then unhooks them on remove. Every
 * add path goes through the indexed Add and every remove through Remove(object), so the
 * subscriptions follow membership.
 */
using System;

namespace Interact.Design
{
	public class ScreenObjectCollection : InteractCollection
	{
        private Slide slide;
        public Slide Slide
        {
            get
            {
                return slide;
            }
        }
        /// <summary>
        /// The cast throws for an item that is not a ScreenObject before anything is inserted;
        /// handlers are attached before the insert raises Changing and Changed.
        /// </summary>
        public override void Add(object item, int index)
        {
            ((Interact.Design.ScreenObjects.ScreenObject)item).ScreenObjectChanging += this.Slide.screenObjectChangingDelegate;
            ((Interact.Design.ScreenObjects.ScreenObject)item).ScreenObjectChanged += this.Slide.screenObjectChangedDelegate;
            base.Add (item, index);
        }
        public override void Add(object item)
        {
            this.Add(item, this.Count);
        }
        public override void Remove(object item)
        {
            base.Remove(item);
            ((Interact.Design.ScreenObjects.ScreenObject)item).ScreenObjectChanging -= this.Slide.screenObjectChangingDelegate;
            ((Interact.Design.ScreenObjects.ScreenObject)item).ScreenObjectChanged -= this.Slide.screenObjectChangedDelegate;
        }
        /// <summary>
        /// Looks the object up by position and removes it by value, so its handlers are detached as
        /// well.
        /// </summary>
        public override void Remove(int index)
        {
            object obj = this.List[index];
            Remove(obj);
        }
        /// <summary>
        /// Linear search by ID; returns the first match, or null if none.
        /// </summary>
        public ScreenObjects.ScreenObject GetScreenObject(int id)
        {
            foreach(ScreenObjects.ScreenObject so in this.List)
                if(so.ID == id)
                    return so;
            return null;
        }
        /// <summary>
        /// slide must be non-null before any Add or Remove, since both dereference Slide.
        /// </summary>
        public ScreenObjectCollection (Slide slide)
        {
            this.slide = slide;
        }
	}
}

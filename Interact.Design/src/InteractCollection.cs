/*
 * Keeps an untyped list of objects on top of CollectionBase and raises Changing before and Changed
 * after each insert or remove. Each event carries a CollectionChangeEventArgs with the action and
 * the item. The events come from the OnInsert and OnRemove hooks, so they fire however the change
 * reaches List, including through subclass overrides of the virtual Add and Remove. Clearing goes
 * through OnClear, which is not overridden here, so it raises neither event.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace Interact.Design
{
    public abstract class InteractCollection : CollectionBase
	{
        /// <summary>
        /// Read-only indexer; an index outside 0..Count-1 throws from the underlying List.
        /// </summary>
        public object this[int index]
        {
            get
            {
                return List[index];
            }
        }
        public int IndexOf(object obj)
        {
            return List.IndexOf(obj);
        }

        public virtual void Add(object item)
        {
            List.Add(item);
        }
        public virtual void Remove(object item)
        {
            List.Remove(item);
        }
        /// <summary>
        /// Inserts at index; an index equal to Count appends.
        /// </summary>
        public virtual void Add(object item, int index)
        {
            List.Insert(index, item);
        }
        public virtual void Remove(int index)
        {
            List.RemoveAt(index);
        }
        /// <summary>
        /// Scans with the object == operator, which compares references, while IndexOf uses Equals;
        /// an equal but distinct instance gives -1 here but may match in IndexOf.
        /// </summary>
        public virtual int GetItemsIndex(object obj)
        {
            int ret = -1;
            for(int i = 0 ; i < this.Count ; i++)
                if(obj == this[i])
                {
                    ret = i;
                    break;
                }
            return ret;
        }

        /// <summary>
        /// Backing delegates for the explicit event accessors; they stay null until a handler
        /// subscribes, hence the null checks before raising.
        /// </summary>
        CollectionChangeEventHandler changing = null;
        CollectionChangeEventHandler changed = null;
        public event CollectionChangeEventHandler Changing
        {
            add
            {
                changing += value;
            }
            remove
            {
                changing -= value;
            }
        }
        public event CollectionChangeEventHandler Changed
        {
            add
            {
                changed += value;
            }
            remove
            {
                changed -= value;
            }
        }
        /// <summary>
        /// Runs before the item leaves the list, so a Changing handler that throws stops the
        /// removal.
        /// </summary>
        protected override void  OnRemove(int index, object value)
        {
            base.OnRemove(index, value);
            if (changing != null)
            {
                changing(this, new CollectionChangeEventArgs(CollectionChangeAction.Remove, value));
            }
        }
        protected override void  OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            if (changed != null)
            {
                changed(this, new CollectionChangeEventArgs(CollectionChangeAction.Remove, value));
            }
        }
        protected override void OnInsert(int index, object value)
        {
            base.OnInsert(index, value);
            if (changing != null)
            {
                changing(this, new CollectionChangeEventArgs(CollectionChangeAction.Add, value));
            }
        }
        /// <summary>
        /// If a Changed handler throws here, CollectionBase takes the just-inserted item back out
        /// before the exception propagates.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            if (changed != null)
            {
                changed(this, new CollectionChangeEventArgs(CollectionChangeAction.Add, value));
            }
        }
        public InteractCollection()
        {
        }
    }
}

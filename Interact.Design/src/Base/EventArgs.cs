using System;

namespace Interact.Design.Base
{
    /// <summary>Event arguments that carry one value.</summary>
    public class EventArgs<T> : EventArgs
    {
        private T data;

        public EventArgs(T data)
        {
            this.data = data;
        }

        public T Data
        {
            get { return data; }
        }
    }
}

using System;
using System.Collections.Generic;

namespace DallaZo
{
    /// <summary>
    /// The host's half of the bridge: every event goes to the receiver the host sets in
    /// EventToFlash, as (event name, event data). Events sent while no receiver is set wait, in
    /// order, and go to the next receiver set.
    /// </summary>
    public partial class DraroRix
    {
        private readonly Queue<KeyValuePair<string, string>> pendingEvents = new Queue<KeyValuePair<string, string>>();

        private Action<string, string> eventToFlash;

        public Action<string, string> EventToFlash
        {
            get { return eventToFlash; }
            set
            {
                lock (pendingEvents)
                {
                    eventToFlash = value;
                    while (eventToFlash != null && pendingEvents.Count > 0)
                    {
                        var pending = pendingEvents.Dequeue();
                        eventToFlash(pending.Key, pending.Value);
                    }
                }
            }
        }

        private void SendLicenseEventToFlash(string eventName, string eventData)
        {
            lock (pendingEvents)
            {
                if (eventToFlash == null)
                {
                    pendingEvents.Enqueue(new KeyValuePair<string, string>(eventName, eventData));
                }
                else
                {
                    eventToFlash(eventName, eventData);
                }
            }
        }
    }
}

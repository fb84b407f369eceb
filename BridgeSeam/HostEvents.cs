using System;
using System.Collections.Generic;

namespace BridgeSeam
{
    /// <summary>
    /// The host's half of a native-extension bridge (005, 006, 015 and 016 link this file): every
    /// event goes to the receiver the host sets, as (event name, event data). Events sent while no
    /// receiver is set wait, in order, and go to the next receiver set.
    /// </summary>
    internal sealed class HostEvents
    {
        private readonly Queue<KeyValuePair<string, string>> pendingEvents = new Queue<KeyValuePair<string, string>>();

        private Action<string, string> receiver;

        public Action<string, string> Receiver
        {
            get { return receiver; }
            set
            {
                lock (pendingEvents)
                {
                    receiver = value;
                    while (receiver != null && pendingEvents.Count > 0)
                    {
                        var pending = pendingEvents.Dequeue();
                        receiver(pending.Key, pending.Value);
                    }
                }
            }
        }

        public void Send(string eventName, string eventData)
        {
            lock (pendingEvents)
            {
                if (receiver == null)
                {
                    pendingEvents.Enqueue(new KeyValuePair<string, string>(eventName, eventData));
                }
                else
                {
                    receiver(eventName, eventData);
                }
            }
        }
    }
}

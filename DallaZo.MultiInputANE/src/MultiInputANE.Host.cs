using System;

namespace DallaZo
{
    /// <summary>
    /// The host's half of the bridge: every event goes to the receiver the host sets in
    /// EventToFlash, through the shared BridgeSeam.HostEvents.
    /// </summary>
    public partial class MultiInputANE
    {
        private readonly BridgeSeam.HostEvents hostEvents = new BridgeSeam.HostEvents();

        public Action<string, string> EventToFlash
        {
            get { return hostEvents.Receiver; }
            set { hostEvents.Receiver = value; }
        }

        private void SendEventToFlash(string eventName, string eventData)
        {
            hostEvents.Send(eventName, eventData);
        }
    }
}

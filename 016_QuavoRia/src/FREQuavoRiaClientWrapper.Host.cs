using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Lorvator.Data;
using Lorvator.Services;

namespace QuavoRia
{
    /// <summary>
    /// The host's half of the bridge: every event goes to the receiver the host sets in
    /// EventToFlash, as (event name, event data). Events sent while no receiver is set wait, in
    /// order, and go to the next receiver set.
    /// </summary>
    public partial class FREQuavoRiaClientWrapper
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

        private void SendEventToFlash(string eventName, string eventData)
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

        /// <summary>
        /// Connects to LorvatorTray, takes the host under this class's ID and starts the presentation
        /// with the settings chosen in DoPresentationSetup. False when the tray or the host is not had.
        /// </summary>
        private bool RunPresentation(BasePresentation presentation)
        {
            if (qHost == null || !qHost.Connect(this))
                return false;

            ServiceState state = qHost.RequestHost(GetType().GUID, presentationSettings.SessionSettings.PresentationName, ServiceAccessMode.Exclusive, licensesFilePath);
            if (state == ServiceState.Unavailable || state == ServiceState.Locked)
                return false;

            qHost.StartPresentationSelfPaced(presentationSettings, new BasePresentation[] { presentation });
            return true;
        }

        /// <summary>
        /// Raises PresentationEvent, answers NextQuestion, and hands every other command to the host
        /// under its name with its value.
        /// </summary>
        private void ProcessPresentationEvent(object state)
        {
            PresentationEventArgs e = (PresentationEventArgs)state;
            DoPresentationEvent(this, e);

            if (e.Command == PresentationCommand.NextQuestion)
                HandleNextQuestion(e);
            else
                SendEventToFlash(e.Command.ToString(), e.Value == null ? null : e.Value.ToString());
        }

        /// <summary>
        /// The list as one array for the host; the pointer is a GCHandle, which the host reads with
        /// GCHandle.FromIntPtr and frees.
        /// </summary>
        private unsafe void* CreateArrayOfActionScriptPelleToEntityViewObjects(List<PelleToEntityVO> list)
        {
            return (void*)GCHandle.ToIntPtr(GCHandle.Alloc(list.ToArray()));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Lorvator.Data;
using Lorvator.Services;

namespace QuavoRia
{
    /// <summary>
    /// The host's half of the bridge: every event goes to the receiver the host sets in
    /// EventToFlash, through the shared BridgeSeam.HostEvents.
    /// </summary>
    public partial class FREQuavoRiaClientWrapper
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

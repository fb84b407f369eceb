/*
 * Mostly write-only inputs for a test progress form: presentation type, presentations,
 * participants, host manager and a close flag, plus a handler for remote events.
 */
using Lorvator.Data;
using Lorvator.Remotes;
using System.Collections.Generic;

namespace Lorvator.ActionPoint
{
    public interface ITestProgressForm
    {
        Lorvator.Data.PresentationType PresentationType { set; }
        List<IPresentation> Presentations { set; }
        ParticipantList Participants { set; }
        IPresentationSettings2 PresentationSettings { get; set; }
        HostManager HostManager { set; }
        bool MustClose { set; }
        void OnRemoteEvent(object sender, RemoteEventArgs e);
    }
}

/*
 * Event data carrying a participant, its action and an answer value in public fields.
 */
using System;

using Lorvator.Remotes;

namespace Lorvator.Data
{
    public class ParticipantEventArgs : EventArgs
    {
        public Participant Participant;
        public ParticipantAction Action;
        public Answer Value;

        public ParticipantEventArgs()
        {
        }
    }
}

/*
 * Event data naming a participant and, as a string, its changed property.
 */
using System;

namespace Lorvator.Data
{
    public class ParticipantPropertyChangedEventArgs : EventArgs
    {
        public Participant Participant;
        public string PropertyName;

        public ParticipantPropertyChangedEventArgs()
        {
        }
    }
}

using System;
using System.Runtime.Serialization;

namespace Lorvator.ActionPoint.Presentation.ManualPresentation
{
    /// <summary>
    /// An answer given for a participant without a remote (a manual presentation): PlayerIndex is
    /// the participant's place in the session's participant list. Sent to the service's
    /// SubmitAnswer.
    /// </summary>
    [DataContract]
    public class ParticipantResponse
    {
        [DataMember]
        public int PlayerIndex { get; set; }

        [DataMember]
        public string Answer { get; set; }
    }
}

using Lorvator.Shared;

namespace Lorvator.Data
{
    /// <summary>
    /// A recorded answer as it is sent back to a keypad that polls for it: the remote, the
    /// question, its type, the feedback for the answer and the answer text.
    /// </summary>
    public class ParticipantAnswer
    {
        public short RemoteID { get; set; }
        public int ID { get; set; }
        public QuestionType Type { get; set; }
        public Feedback Feedback { get; set; }
        public string Answer { get; set; }
    }
}

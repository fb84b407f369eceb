using System;

namespace Lorvator.Shared
{
    /// <summary>
    /// A question as sent to a networked (QVR) remote: its number, type, texts and image.
    /// </summary>
    public class MessageQuestion : IMessage
    {
        public short QuestionNumber;
        public QuestionType QuestionType;
        public string QuestionText;
        public short QuestionTextLength;
        public string AnswerText;
        public short AnswerTextLength;
        public byte[] Image;
        public int ImageLength;

        public MessageQuestion()
        {
            this.Type = MessageType.Question;
        }
    }
}

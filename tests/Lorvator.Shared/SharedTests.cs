using Lorvator.Shared;
using Xunit;

namespace Tests.LorvatorShared
{
    public class SharedTests
    {
        [Fact]
        public void MessageFeedbackWritesHeaderThenBodyAndReadsBack()
        {
            var m = new MessageFeedback { DeviceID = 0x01020304, QuestionNumber = 7, Feedback = Feedback.Reject };
            byte[] b = m.Serialize();

            Assert.Equal(new byte[] { 12, 0, 0, 0, (byte)MessageType.Feedback, 4, 3, 2, 1, 7, 0, (byte)Feedback.Reject }, b);
            var back = MessageFeedback.DeSerialize(b);
            Assert.Equal(0x01020304, back.DeviceID);
            Assert.Equal(Feedback.Reject, back.Feedback);
            Assert.Null(MessageFeedback.DeSerialize(new byte[3]));
        }
    }
}

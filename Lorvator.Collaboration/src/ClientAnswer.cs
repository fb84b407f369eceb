using Lorvator.Data.Answers;
using Lorvator.Data;
using Lorvator.Remotes;
using Lorvator.Shared;
using System;
using System.Xml.Serialization;

namespace Lorvator.Collaboration
{
    /// <summary>
    /// Plain data form of an answer, without the sending client, so it can be filled from a
    /// received message.
    /// </summary>
    public class ClientAnswerRaw
    {
        public ClientAnswerRaw()
        {
            // Starts as an empty string rather than null so readers of Answer need no null check.
            this.Answer = String.Empty;
        }
        public int SlideNumber { get; set; }
        public int QuestionId { get; set; }
        public string Answer { get; set; }
    }
    /// <summary>
    /// This will be sent from the client communication client to the answer client.
    /// </summary>
    public class ClientAnswer : ICommunicationClientMessage
    {
        #region ICommunicationClientMessage Members
        public ICommunicationClient Client { get; set; }

        #endregion

        public int SlideNumber { get; set; }
        public int QuestionId { get; set; }
        public string Answer { get; set; }
        public float ResponseTime { get; set; }

        public ClientAnswer()
        {
            this.Answer = String.Empty;
        }
        /// <summary>
        /// Copies everything but ResponseTime, which stays 0, and Client, which the receiver must
        /// set afterwards; a null clientAnswerRaw throws.
        /// </summary>
        public ClientAnswer(ClientAnswerRaw clientAnswerRaw)
            : this()
        {
            this.Answer = clientAnswerRaw.Answer;
            this.QuestionId = clientAnswerRaw.QuestionId;
            this.SlideNumber = clientAnswerRaw.SlideNumber;
        }
    }

    /// <summary>
    /// This will be sent from answer client back to the communication client.
    /// </summary>
    public class ClientAnswerResponse
    {
        public TestFeedback Feedback { get; set; }
        /// <summary>
        /// The client we are supposedly responding to, no need to serialize.
        /// </summary>
        public ICommunicationClient Client { get; private set; }
        public Lorvator.Data.Answers.AnswerStatus AnswerStatus { get; set; }
        public int Points { get; set; }

        /// <summary>
        /// Feedback starts at None; AnswerStatus and Points keep their defaults until the answer
        /// client fills them in.
        /// </summary>
        public ClientAnswerResponse(ICommunicationClient communicationsClient)
        {
            this.Client = communicationsClient;
            this.Feedback = TestFeedback.None;
        }
    }
}

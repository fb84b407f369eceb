/*
 * Grades a single best-answer text by looking for an answer item equal to the trimmed submission.
 */
using System;

namespace Lorvator.Data.Answers
{
    public class TextEditAnswer : AdvancedAnswer
    {
        public TextEditAnswer() { }
        public TextEditAnswer(string xmlData)
        {
            this.Create(xmlData);
        }

        public override AnswerStatus CheckAnswer(string remoteAnswer, out int points)
        {
            foreach (Answer item in this.Answers)
            {
                // The key text is not trimmed and case matters; any match returns Correct with
                // that item's points, even when they are below the maximum.
                if (item.Text == remoteAnswer.Trim())
                {
                    points = item.Points;
                    return AnswerStatus.Correct;
                }
            }

            points = 0;
            return AnswerStatus.Incorrect;
        }
    }
}

/*
 * Grading outcomes returned by CheckAnswer: incorrect, partially credited, or fully correct.
 */
namespace Lorvator.Data.Answers
{
    public enum AnswerStatus
    {
        Incorrect,
        Partial,
        Correct
    }
}

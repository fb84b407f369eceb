/*
 * Classifies an activity's role; None, zero, is the default value.
 */
namespace Interact.Design
{
    public enum ActivityDesignation
    {
        None = 0,
        Quiz,
        Test,
        Exam,
        Lab,
        Homework,
        Lesson,
        Review
    }
}

/*
 * Numbered from 1, so the default value zero names no member.
 */
namespace Interact.Design
{
    public enum ActivityType
    {
        Normal = 1,
        AnswerKey = 2,
        PowerPoint = 3,
        Pdf = 4,
        Word = 5,
        Txt = 6,
        Excel = 7,
        ExternalDoc = 8
    }
}

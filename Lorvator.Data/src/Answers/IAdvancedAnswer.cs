/*
 * Contract for answer keys that load from and save to XML and grade a submitted answer string.
 */
using System.Xml.Linq;

namespace Lorvator.Data.Answers
{
    public interface IAdvancedAnswer
    {
        void Create(string node);
        string GetData();
        XElement ToXElement();
        bool HasAnswer();
        AnswerStatus CheckAnswer(string answer, out int points);
    }
}

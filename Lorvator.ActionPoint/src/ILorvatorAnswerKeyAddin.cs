/*
 * Contract an answer-key add-in implements: a Name, and Initialize receiving its
 * ILorvatorAddinHost.
 */
using Lorvator.Data.Plugins;

namespace Lorvator.ActionPoint
{
    public interface ILorvatorAnswerKeyAddin
    {
        // Methods
        string ToString();
        void Initialize(ILorvatorAddinHost host);

        // Properties
        string Name { get; }
    }
}

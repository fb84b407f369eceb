using Lorvator.Data;

namespace Lorvator.ActionPoint
{
    /// <summary>
    /// This is the add-in side passed to ILorvatorAddinHost.Present, given settings to initialize.
    /// </summary>
    public interface ILorvatorAnswerKeyAddinPresentationClient
    {
        // Methods
        bool InitPresentationSettings(IPresentationSettings2 presentationSettings);
    }
}

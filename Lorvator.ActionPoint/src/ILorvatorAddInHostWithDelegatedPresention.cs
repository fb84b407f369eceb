using Lorvator.Collaboration;
using Lorvator.Data;
using Lorvator.Data.Plugins;
using System.Collections.Generic;

namespace Lorvator.ActionPoint
{
    /// <summary>
    /// This host has the same events and element lookup as ILorvatorAddinHost, but it is asked to
    /// present by activity name alone. The caller passes no participant list, presentation or
    /// settings.
    /// </summary>
    public interface ILorvatorAddInHostWithDelegatedPresention
    {
        // Events
        event PresentationEventHandler PresentationEvent;
        event LorvatorToolbarStatusEventHandler LorvatorToolbarEvent;
        event CollaborationEventHandler CollaborationEvent;

        // Methods
        ILorvatorElement FindElementByID(ILorvatorAnswerKeyAddin addin, string elementName);
        bool PresentWithAnswerKeyApplication(string activityName);
        void ShowContent(string activityName, List<Question> questions, bool readOnly, bool hideAnswers);
        string ResumeFromResult(ILorvatorServicePlugin addin);

        // Properties
        IPresentation CurrentPresentation
        {
            get;
        }
    }
}

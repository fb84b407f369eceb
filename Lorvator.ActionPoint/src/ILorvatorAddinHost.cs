/*
 * Contract for the host that an answer-key add-in receives through Initialize. The host raises
 * presentation, toolbar-status and collaboration events, finds elements for a given add-in, and
 * starts or shows presentations and content.
 */
using Lorvator.Collaboration;
using Lorvator.Data;
using Lorvator.Data.Plugins;
using Lorvator.ActionPoint.Forms;
using System.Collections.Generic;

namespace Lorvator.ActionPoint
{
    public interface ILorvatorAddinHost
    {
        // Events
        event PresentationEventHandler PresentationEvent;
        event LorvatorToolbarStatusEventHandler LorvatorToolbarEvent;
        event CollaborationEventHandler CollaborationEvent;

        // Methods
        ILorvatorElement FindElementByID(ILorvatorAnswerKeyAddin addin, string elementName);
        /// <summary>
        /// Unlike the other overload, this one takes a client whose InitPresentationSettings can
        /// fill in the settings, and it returns a bool.
        /// </summary>
        bool Present(ILorvatorAnswerKeyAddinPresentationClient presentationClient, ParticipantList pl, BasePresentation presentation, PresentationSetupConfiguration setupConfiguration);
        void Present(ParticipantList pl, IPresentation presentation, IPresentationSettings2 settings);
        void ShowContent(string activityName, List<Question> questions, bool readOnly, bool hideAnswers);
        string ResumeFromResult(ILorvatorServicePlugin addin);
        bool RequestHost();

        // Properties
        IPresentation CurrentPresentation
        {
            get;
        }
    }
}

using System;
using System.CodeDom.Compiler;
using System.Drawing;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.Xml.Schema;
using Lorvator.ActionPoint;
using Lorvator.ActionPoint.Forms.PopUps;
using Lorvator.ActionPoint.Presentation.ManualPresentation;
using Lorvator.Collaboration;
using Lorvator.Data;
using Lorvator.Services;
using Lorvator.Shared;

[GeneratedCode("System.ServiceModel", "3.0.0.0")]
[ServiceContract(Namespace = "http://lorvator.com", ConfigurationName = "ILorvatorService", CallbackContract = typeof(ILorvatorServiceCallback), SessionMode = SessionMode.Required)]
[ServiceKnownType(typeof(Bitmap))]
public interface ILorvatorService
{
    [OperationContract(IsOneWay = false, Action = "http://lorvator.com/ILorvatorService/IsTrayStarted")]
    bool IsTrayStarted();

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/Subscribe")]
    void Subscribe();

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/Unsubscribe")]
    void Unsubscribe();

    [OperationContract(Action = "http://lorvator.com/ILorvatorService/RequestHost", ReplyAction = "http://lorvator.com/ILorvatorService/RequestHostResponse")]
    ServiceState RequestHost(Guid applicationID, string applicationName, ServiceAccessMode mode, string licensesFilePath = null);

    [OperationContract(IsOneWay = false, Action = "http://lorvator.com/ILorvatorService/ReleaseHost")]
    void ReleaseHost(Guid applicationID);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/StartPresentation")]
    void StartPresentation(Guid applicationID, PresentationSettings settings);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/StartPresentationSelfPaced")]
    void StartPresentationSelfPaced(Guid applicationID, PresentationSettings settings, BasePresentation[] presentations);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/StartPresentationSelfPacedFromFiles")]
    void StartPresentationSelfPacedFromFiles(Guid applicationID, PresentationSettings settings, string[] presentations);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/PoseQuestion")]
    void PoseQuestion(Guid applicationID, Question q);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/InsertQuestion")]
    void InsertQuestion(Guid applicationID, Question q, int index);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/UpdateQuestion")]
    void UpdateQuestion(Guid applicationID, Question q, int index);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/UpdateQuestionSimpleAnswer")]
    void UpdateQuestionSimpleAnswer(Guid applicationID, string Answer);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/UpdateQuestionAnswer")]
    void UpdateQuestionAnswer(Guid applicationID, Lorvator.Data.Answers.AdvancedAnswer answer);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/UpdateQuestionImage")]
    void UpdateQuestionImage(Guid applicationID, Image image, Image highQualityImage);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/UpdateQuestionBase64Image")]
    void UpdateQuestionBase64Image(Guid applicationID, string base64Image, string highQualityBase64Image);

    [OperationContract(Action = "http://lorvator.com/ILorvatorService/PoseSpontaneousQuestion", ReplyAction = "http://lorvator.com/ILorvatorService/PoseSpontaneousQuestionResponse")]
    bool PoseSpontaneousQuestion(string applicationName, Question q);

    [OperationContract(Action = "http://lorvator.com/ILorvatorService/PoseSpontaneousQuestionWithTypeAndAnswer", ReplyAction = "http://lorvator.com/ILorvatorService/PoseSpontaneousQuestionWithTypeAndAnswerResponse")]
    bool PoseSpontaneousQuestionWithTypeAndAnswer(string applicationName, QuestionType questionType, string answer);

    [OperationContract(Action = "http://lorvator.com/ILorvatorService/PresentNextQuestion", ReplyAction = "http://lorvator.com/ILorvatorService/PresentNextQuestionResponse")]
    int PresentNextQuestion(Guid applicationID);

    [OperationContract(Action = "http://lorvator.com/ILorvatorService/PresentPreviousQuestion", ReplyAction = "http://lorvator.com/ILorvatorService/PresentPreviousQuestionResponse")]
    int PresentPreviousQuestion(Guid applicationID, bool wrap);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/QuestionTimeOut")]
    void QuestionTimeOut(Guid applicationID);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/StopQuestion")]
    void StopQuestion(Guid applicationID);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/StopPresentation")]
    void StopPresentation(Guid applicationID);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/SaveResults")]
    void SaveResults(Guid applicationID, string filename);

    [OperationContract(Action = "http://lorvator.com/ILorvatorService/GetState", ReplyAction = "http://lorvator.com/ILorvatorService/GetStateResponse")]
    ServiceState GetState(Guid applicationID);

    [OperationContract(Action = "http://lorvator.com/ILorvatorService/GetPresentationStatus", ReplyAction = "http://lorvator.com/ILorvatorService/GetPresentationStatusResponse")]
    PresentationStatus GetPresentationStatus();

    [OperationContract(Action = "http://lorvator.com/ILorvatorService/GetLatestData", ReplyAction = "http://lorvator.com/ILorvatorService/GetLatestDataResponse")]
    ParticipantList GetLatestData(Guid applicationID);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/ShowChart")]
    void ShowChart(Guid applicationID, bool visible);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/ShowGame")]
    void ShowGame(Guid applicationID, bool visible);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/PickParticipant")]
    void PickParticipant(Guid applicationID, string participantID);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/OnToolbarEvent")]
    void OnToolbarEvent(Guid applicationID, LorvatorToolBarEventArgs e);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/UpdateScreenshot")]
    void UpdateScreenshot(Guid applicationID);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/UpdateQVRImage")]
    void UpdateQVRImage(Guid applicationID, Image image, Image highQualityImage, int answerSlideNumber);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/RefreshChart")]
    void RefreshChart(Guid applicationID);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/HideToolbars")]
    void HideToolbars(Guid applicationID, bool lorvatorBar, bool pickform);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/ShowLorvatorToolbar")]
    void ShowLorvatorToolbar(Guid applicationID);

    [OperationContract(IsOneWay = false, Action = "http://lorvator.com/ILorvatorService/EnableAutomaticScreenshot")]
    void EnableAutomaticScreenshot(Guid applicationID, Rectangle screenShotBounds);

    [OperationContract(IsOneWay = false, Action = "http://lorvator.com/ILorvatorService/DisableAutomaticScreenshot")]
    void DisableAutomaticScreenshot(Guid applicationID);

    [OperationContract(IsOneWay = false, Action = "http://lorvator.com/ILorvatorService/SubmitAnswer")]
    void SubmitAnswer(Guid applicationID, ParticipantResponse participantResponse);

    [OperationContract(Action = "http://lorvator.com/ILorvatorService/QuestionAlreadyRecorded", ReplyAction = "http://lorvator.com/ILorvatorService/QuestionAlreadyRecordedResponse")]
    int QuestionAlreadyRecorded(Guid applicationID, Question q);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/ClearAnswers")]
    void ClearAnswers(Guid applicationID, int questionID);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/StartTimer")]
    void StartTimer(Guid applicationID, int time);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/Q7SetTabletMode")]
    void Q7SetTabletMode(Guid applicationID, bool isKeyboardMode);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/Q7ShowSpeakerNotes")]
    void Q7ShowSpeakerNotes(Guid applicationID, string speakerNotes);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/Q7ClearList")]
    void Q7ClearList(Guid applicationID);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/RenumberQuestion")]
    void RenumberQuestion(Guid applicationID, int questionID, int newID);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/SetCurrentQuestion")]
    void SetCurrentQuestion(Guid applicationID, Question q);

    [OperationContract(Action = "http://lorvator.com/ILorvatorService/GetResultsFileID", ReplyAction = "http://lorvator.com/ILorvatorService/GetResultsFileIDResponse")]
    Guid GetResultsFileID(Guid applicationID);

    [OperationContract(Action = "http://lorvator.com/ILorvatorService/AllQuestionsVisited", ReplyAction = "http://lorvator.com/ILorvatorService/AllQuestionsVisitedResponse")]
    bool AllQuestionsVisited(Guid applicationID);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/AddDemographic")]
    void AddDemographic(Guid applicationID, Question question);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/SetDoingFlashNext")]
    void SetDoingFlashNext(Guid applicationID, bool value);

    [OperationContract(Action = "http://lorvator.com/ILorvatorService/GetDoingFlashNext", ReplyAction = "http://lorvator.com/ILorvatorService/GetDoingFlashNextResponse")]
    bool GetDoingFlashNext(Guid applicationID);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/SetIssuedProceedCommand")]
    void SetIssuedProceedCommand(Guid applicationID, bool value);

    [OperationContract(Action = "http://lorvator.com/ILorvatorService/GetIssuedProceedCommand", ReplyAction = "http://lorvator.com/ILorvatorService/GetIssuedProceedCommandResponse")]
    bool GetIssuedProceedCommand(Guid applicationID);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/KeepAlive")]
    void KeepAlive(Guid applicationID);
}

[GeneratedCode("System.ServiceModel", "3.0.0.0")]
public interface ILorvatorServiceCallback
{
    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/OnPresentationEvent")]
    void OnPresentationEvent(PresentationEventArgs args);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/OnLorvatorToolbarEvent")]
    void OnLorvatorToolbarEvent(LorvatorToolbarStatusEventArgs args);

    [OperationContract(IsOneWay = true, Action = "http://lorvator.com/ILorvatorService/OnCollaborationEvent")]
    void OnCollaborationEvent(CollaborationEventArgs args);
}

namespace Lorvator.Services
{
    [GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    [DataContractAttribute(Name="ServiceState", Namespace="http://schemas.datacontract.org/2004/07/Lorvator.Services")]
    public enum ServiceState : int
    {
        [EnumMember]
        Unavailable = 0,

        [EnumMember]
        Available = 1,

        [EnumMember]
        Locked = 2,

        [EnumMember]
        SpontaneousOnly = 3,

        [EnumMember]
        Exclusive = 4,

        [EnumMember]
        ExclusiveAllowSpontaneous = 5,
    }

    [GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    [DataContractAttribute(Name="ServiceAccessMode", Namespace="http://schemas.datacontract.org/2004/07/Lorvator.Services")]
    public enum ServiceAccessMode : int
    {
        [EnumMember]
        Exclusive = 0,

        [EnumMember]
        AllowSpontaneous = 1,
    }

    [GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    [Flags]
    [DataContractAttribute(Name="PresentationState", Namespace="http://schemas.datacontract.org/2004/07/Lorvator.Services")]
    public enum PresentationState : int
    {
        [EnumMember]
        None = 0,

        [EnumMember]
        Idle = 1,

        [EnumMember]
        Posing = 2,

        [EnumMember]
        Normal = 64,

        [EnumMember]
        SelfPaced = 128,
    }
}

using System;
using System.Diagnostics;
using System.ServiceModel;
using System.Drawing;
using Lorvator.Utility;
using Lorvator.Data;
using Lorvator.Services;
using System.CodeDom.Compiler;
using Lorvator.ActionPoint.Presentation.ManualPresentation;
using Lorvator.Languages;
using Lorvator.ActionPoint.Forms.PopUps;
using Lorvator.Shared;
using Lorvator.ActionPoint.Presentation;
using Lorvator.Data.Answers;

[DebuggerStepThrough]
[GeneratedCode("System.ServiceModel", "3.0.0.0")]
public class LorvatorServiceClient : DuplexClientBase<ILorvatorService>, ILorvatorService
{
    public LorvatorServiceClient(InstanceContext callbackInstance) :
            base(callbackInstance)
    {
    }
    public LorvatorServiceClient(InstanceContext callbackInstance, string endpointConfigurationName) :
            base(callbackInstance, endpointConfigurationName)
    {
    }
    public LorvatorServiceClient(InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) :
            base(callbackInstance, endpointConfigurationName, remoteAddress)
    {
    }
    public LorvatorServiceClient(InstanceContext callbackInstance, string endpointConfigurationName, EndpointAddress remoteAddress) :
            base(callbackInstance, endpointConfigurationName, remoteAddress)
    {
    }
    public LorvatorServiceClient(InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
            base(callbackInstance, binding, remoteAddress)
    {
    }

    public System.Boolean IsTrayStarted()
    {
        return base.Channel.IsTrayStarted();
    }

    public void Subscribe()
    {
        base.Channel.Subscribe();
    }

    public void Unsubscribe()
    {
        base.Channel.Unsubscribe();
    }

    public ServiceState RequestHost(System.Guid applicationID, System.String applicationName, ServiceAccessMode mode, System.String licensesFilePath = null)
    {
        return base.Channel.RequestHost(applicationID, applicationName, mode, licensesFilePath);
    }

    public void ReleaseHost(System.Guid applicationID)
    {
        base.Channel.ReleaseHost(applicationID);
    }

    public void StartPresentation(System.Guid applicationID, PresentationSettings settings)
    {
        base.Channel.StartPresentation(applicationID, settings);
    }

    public void StartPresentationSelfPaced(System.Guid applicationID, PresentationSettings settings, BasePresentation[] presentations)
    {
        base.Channel.StartPresentationSelfPaced(applicationID, settings, presentations);
    }

    public void StartPresentationSelfPacedFromFiles(System.Guid applicationID, PresentationSettings settings, System.String[] presentations)
    {
        base.Channel.StartPresentationSelfPacedFromFiles(applicationID, settings, presentations);
    }

    public void PoseQuestion(System.Guid applicationID, Question q)
    {
        base.Channel.PoseQuestion(applicationID, q);
    }

    public void InsertQuestion(System.Guid applicationID, Question q, System.Int32 index)
    {
        base.Channel.InsertQuestion(applicationID, q, index);
    }

    public void UpdateQuestion(System.Guid applicationID, Question q, System.Int32 index)
    {
        base.Channel.UpdateQuestion(applicationID, q, index);
    }

    public void UpdateQuestionSimpleAnswer(Guid applicationID, System.String Answer)
    {
        base.Channel.UpdateQuestionSimpleAnswer(applicationID, Answer);
    }

    public void UpdateQuestionAnswer(System.Guid applicationID, AdvancedAnswer answer)
    {
        base.Channel.UpdateQuestionAnswer(applicationID, answer);
    }

    public void UpdateQuestionImage(System.Guid applicationID, System.Drawing.Image image, System.Drawing.Image highQualityImage)
    {
        base.Channel.UpdateQuestionImage(applicationID, image, highQualityImage);
    }

    public void UpdateQuestionBase64Image(System.Guid applicationID, System.String base64Image, System.String highQualityBase64Image)
    {
        base.Channel.UpdateQuestionBase64Image(applicationID, base64Image, highQualityBase64Image);
    }

    public System.Boolean PoseSpontaneousQuestion(System.String applicationName, Question q)
    {
        return base.Channel.PoseSpontaneousQuestion(applicationName, q);
    }

    public System.Boolean PoseSpontaneousQuestionWithTypeAndAnswer(System.String applicationName, QuestionType questionType, System.String answer)
    {
        return base.Channel.PoseSpontaneousQuestionWithTypeAndAnswer(applicationName, questionType, answer);
    }

    public System.Int32 PresentNextQuestion(System.Guid applicationID)
    {
        return base.Channel.PresentNextQuestion(applicationID);
    }

    public System.Int32 PresentPreviousQuestion(System.Guid applicationID, System.Boolean wrap)
    {
        return base.Channel.PresentPreviousQuestion(applicationID, wrap);
    }

    public void QuestionTimeOut(System.Guid applicationID)
    {
        base.Channel.QuestionTimeOut(applicationID);
    }

    public void StopQuestion(System.Guid applicationID)
    {
        base.Channel.StopQuestion(applicationID);
    }

    public void StopPresentation(System.Guid applicationID)
    {
        base.Channel.StopPresentation(applicationID);
    }

    public void SaveResults(Guid applicationID, System.String filename)
    {
        base.Channel.SaveResults(applicationID, filename);
    }

    public ServiceState GetState(System.Guid applicationID)
    {
        return base.Channel.GetState(applicationID);
    }

    public PresentationStatus GetPresentationStatus()
    {
        return base.Channel.GetPresentationStatus();
    }

    public ParticipantList GetLatestData(System.Guid applicationID)
    {
        return base.Channel.GetLatestData(applicationID);
    }

    public void ShowChart(System.Guid applicationID, System.Boolean visible)
    {
        base.Channel.ShowChart(applicationID, visible);
    }

    public void ShowGame(System.Guid applicationID, System.Boolean visible)
    {
        base.Channel.ShowGame(applicationID, visible);
    }

    public void PickParticipant(System.Guid applicationID, System.String participantID)
    {
        base.Channel.PickParticipant(applicationID, participantID);
    }

    public void OnToolbarEvent(System.Guid applicationID, LorvatorToolBarEventArgs e)
    {
        base.Channel.OnToolbarEvent(applicationID, e);
    }

    public void UpdateScreenshot(System.Guid applicationID)
    {
        base.Channel.UpdateScreenshot(applicationID);
    }

    public void UpdateQVRImage(System.Guid applicationID, System.Drawing.Image image, System.Drawing.Image highQualityImage, System.Int32 answerSlideNumber)
    {
        base.Channel.UpdateQVRImage(applicationID, image, highQualityImage, answerSlideNumber);
    }

    public void KeepAlive(System.Guid applicationID)
    {
        base.Channel.KeepAlive(applicationID);
    }

    public void RefreshChart(System.Guid applicationID)
    {
        base.Channel.RefreshChart(applicationID);
    }

    public void HideToolbars(System.Guid applicationID, System.Boolean lorvatorBar, System.Boolean pickform)
    {
        base.Channel.HideToolbars(applicationID, lorvatorBar, pickform);
    }

    public void ShowLorvatorToolbar(System.Guid applicationID)
    {
        base.Channel.ShowLorvatorToolbar(applicationID);
    }

    public void EnableAutomaticScreenshot(System.Guid applicationID, System.Drawing.Rectangle screenShotBounds)
    {
        base.Channel.EnableAutomaticScreenshot(applicationID, screenShotBounds);
    }

    public void DisableAutomaticScreenshot(System.Guid applicationID)
    {
        base.Channel.DisableAutomaticScreenshot(applicationID);
    }

    public void SubmitAnswer(System.Guid applicationID, ParticipantResponse participantResponse)
    {
        base.Channel.SubmitAnswer(applicationID, participantResponse);
    }

    public System.Int32 QuestionAlreadyRecorded(System.Guid applicationID, Question q)
    {
        return base.Channel.QuestionAlreadyRecorded(applicationID, q);
    }

    public void ClearAnswers(System.Guid applicationID, System.Int32 questionID)
    {
        base.Channel.ClearAnswers(applicationID, questionID);
    }

    public void StartTimer(System.Guid applicationID, System.Int32 time)
    {
        base.Channel.StartTimer(applicationID, time);
    }

    public void Q7SetTabletMode(System.Guid applicationID, System.Boolean isKeyboardMode)
    {
        base.Channel.Q7SetTabletMode(applicationID, isKeyboardMode);
    }

    public void Q7ShowSpeakerNotes(System.Guid applicationID, System.String speakerNotes)
    {
        base.Channel.Q7ShowSpeakerNotes(applicationID, speakerNotes);
    }

    public void Q7ClearList(System.Guid applicationID)
    {
        base.Channel.Q7ClearList(applicationID);
    }

    public void RenumberQuestion(System.Guid applicationID, System.Int32 questionID, System.Int32 newID)
    {
        base.Channel.RenumberQuestion(applicationID, questionID, newID);
    }

    public void SetCurrentQuestion(Guid applicationID, Question q)
    {
        base.Channel.SetCurrentQuestion(applicationID, q);
    }

    public System.Guid GetResultsFileID(Guid applicationID)
    {
        return base.Channel.GetResultsFileID(applicationID);
    }

    public System.Boolean AllQuestionsVisited(System.Guid applicationID)
    {
        return base.Channel.AllQuestionsVisited(applicationID);
    }

    public void AddDemographic(System.Guid applicationID, Question question)
    {
        base.Channel.AddDemographic(applicationID, question);
    }

    public void SetDoingFlashNext(Guid applicationID, System.Boolean value)
    {
        base.Channel.SetDoingFlashNext(applicationID, value);
    }

    public System.Boolean GetDoingFlashNext(Guid applicationID)
    {
        return base.Channel.GetDoingFlashNext(applicationID);
    }

    public void SetIssuedProceedCommand(Guid applicationID, System.Boolean value)
    {
        base.Channel.SetIssuedProceedCommand(applicationID, value);
    }

    public System.Boolean GetIssuedProceedCommand(Guid applicationID)
    {
        return base.Channel.GetIssuedProceedCommand(applicationID);
    }
}

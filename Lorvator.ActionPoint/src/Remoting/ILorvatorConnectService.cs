using System;
using System.ServiceModel;

namespace Lorvator.ActionPoint.Remoting
{
    /// <summary>
    /// Contract of the Connect service (LorvatorConnectService), served at net.pipe://localhost/ConnectService.
    /// </summary>
    [ServiceContract]
    public interface ILorvatorConnectService
    {
        [OperationContract]
        void KeepAlive();
        [OperationContract]
        void ShowWindow();
        [OperationContract]
        void ShowPreferences();
        [OperationContract]
        void ShowZalveDex();
        [OperationContract]
        void ShowContentManager();
        [OperationContract]
        void ShowResults();
        [OperationContract]
        void ShowParticipants();
        [OperationContract]
        void ShowSurveyBar();
        [OperationContract]
        void SetCredentials(string Username, string Password, Guid DistrictID, string DistrictName);
        [OperationContract]
        void ResetCredentials();
        [OperationContract]
        Credentials GetCredentials();
        [OperationContract]
        void UsePen();
        [OperationContract]
        void UseHighlighter();
        [OperationContract]
        void UseLineTool();
        [OperationContract]
        void UseTextTool();
        [OperationContract]
        void UseMediaTool();
        [OperationContract]
        void ClearTools();
    }
}

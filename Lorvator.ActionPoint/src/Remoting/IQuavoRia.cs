using System.ServiceModel;
using System.Xml;

namespace Lorvator.ActionPoint.Remoting
{
    /// <summary>
    /// Contract of the QuavoRia service (the WizTeach bridge), written from the class QuavoRia.
    /// </summary>
    [ServiceContract]
    public interface IQuavoRia
    {
        [OperationContract]
        void StartService();
        [OperationContract]
        void ReleaseLock(string applicationName);
        /// <summary>The command node goes as XML: the data contract serializer does not take an XmlNode.</summary>
        [OperationContract]
        [XmlSerializerFormat]
        void ProcessExternalCommand(XmlNode node);
        [OperationContract]
        int CountQuestions();
        [OperationContract]
        void StopService_WizTeach(string QRXfilename);
        [OperationContract]
        void StopService(string Application);
        [OperationContract]
        void KeepAlive();
        [OperationContract]
        bool IsRunning();
    }
}

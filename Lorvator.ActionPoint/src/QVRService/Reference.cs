// The QVR web service proxy (WCF, BasicHttpBinding, no security), in the style of a generated
// client: the program's own client layer; its server is stood in for by stubs/QVRServer.
namespace Lorvator.ActionPoint.QVRService {
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Xml.Linq;
    
    internal static class Ns {
        public const string Service = "http://services.lorvator.com/QVR/v1_0";
        public const string Data = "http://schemas.datacontract.org/2004/07/Lorvator.QVR";
    }
    
    [DataContract(Namespace=Ns.Data)]
    public enum GroupTypes {
        [EnumMember] Class,
    }
    
    [DataContract(Namespace=Ns.Data)]
    public enum LicenseTypes {
        [EnumMember] VirtualRemote,
    }
    
    [DataContract(Namespace=Ns.Data)]
    public enum LicenseSeatType {
        [EnumMember] Presenter,
    }
    
    [DataContract(Namespace=Ns.Data)]
    public enum SessionKeyType {
        [EnumMember] Anonymous,
        [EnumMember] SelfForming,
        [EnumMember] LocalClass,
        [EnumMember] Class,
    }
    
    [DataContract(Namespace=Ns.Data)]
    public enum SessionType {
        [EnumMember] Standard,
        [EnumMember] SelfPaced,
    }
    
    [DataContract(Namespace=Ns.Data)]
    public enum UpdateTypes {
        [EnumMember] StartPresentation,
        [EnumMember] StopPresentation,
        [EnumMember] SubmitPresenterData,
        [EnumMember] RequestHelp,
        [EnumMember] SelfPaced,
    }
    
    [DataContract(Namespace=Ns.Data)]
    public partial class AuthenticateInfo {
        [DataMember] public bool Authenticated { get; set; }
        [DataMember] public AccountInformation AccountInformation { get; set; }
    }
    
    [DataContract(Namespace=Ns.Data)]
    public partial class AccountInformation {
        [DataMember] public int? ID { get; set; }
        [DataMember] public string AssignedID { get; set; }
        [DataMember] public string FirstName { get; set; }
        [DataMember] public string LastName { get; set; }
        [DataMember] public License[] Licenses { get; set; }
        [DataMember] public Group[] UserGroups { get; set; }
    }
    
    [DataContract(Namespace=Ns.Data)]
    public partial class Group {
        [DataMember] public int? ID { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public GroupTypes Type { get; set; }
        [DataMember] public XElement Metadata { get; set; }
        [DataMember] public bool IsDeleted { get; set; }
        [DataMember] public AccountInformation[] Members { get; set; }
    }
    
    [DataContract(Namespace=Ns.Data)]
    public partial class License {
        [DataMember] public LicenseTypes Type { get; set; }
    }
    
    [DataContract(Namespace=Ns.Data)]
    public partial class LicenseSeat {
        [DataMember] public string SeatKey { get; set; }
    }
    
    [ServiceContract(Namespace=Ns.Service, ConfigurationName="QVRService.ILorvatorQVRService")]
    public interface ILorvatorQVRService {
        
        [OperationContract]
        AuthenticateInfo AuthenticateUser(string username, string password, string districtID);
        
        [OperationContract]
        string RegisterSession(SessionKeyType keyType, SessionType sessionType, string classID, string accountID, XElement qplData);
        
        [OperationContract]
        LicenseSeat AcquireSessionSeat(string sessionKey, XElement data, LicenseSeatType seatType);
        
        [OperationContract]
        void Update(string seatKey, UpdateTypes type, XElement data);
        
        [OperationContract]
        XElement GetSessionData(string seatKey, DateTime? lastUpdate);
        
        [OperationContract]
        XElement GetRemoteIdRequestsXml(string sessionKey);
        
        [OperationContract]
        void UpdateRemoteIdRequestsXml(string remoteIdRequestsXml);
    }
    
    public partial class LorvatorQVRServiceClient : ClientBase<ILorvatorQVRService>, ILorvatorQVRService {
        
        public LorvatorQVRServiceClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
                base(binding, remoteAddress) {
        }
        
        public AuthenticateInfo AuthenticateUser(string username, string password, string districtID) {
            return base.Channel.AuthenticateUser(username, password, districtID);
        }
        
        public string RegisterSession(SessionKeyType keyType, SessionType sessionType, string classID, string accountID, XElement qplData) {
            return base.Channel.RegisterSession(keyType, sessionType, classID, accountID, qplData);
        }
        
        public LicenseSeat AcquireSessionSeat(string sessionKey, XElement data, LicenseSeatType seatType) {
            return base.Channel.AcquireSessionSeat(sessionKey, data, seatType);
        }
        
        public void Update(string seatKey, UpdateTypes type, XElement data) {
            base.Channel.Update(seatKey, type, data);
        }
        
        public XElement GetSessionData(string seatKey, DateTime? lastUpdate) {
            return base.Channel.GetSessionData(seatKey, lastUpdate);
        }
        
        public XElement GetRemoteIdRequestsXml(string sessionKey) {
            return base.Channel.GetRemoteIdRequestsXml(sessionKey);
        }
        
        public void UpdateRemoteIdRequestsXml(string remoteIdRequestsXml) {
            base.Channel.UpdateRemoteIdRequestsXml(remoteIdRequestsXml);
        }
    }
}

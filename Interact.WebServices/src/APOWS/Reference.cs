// The ActionPointOnline web service (APOWS) proxy, in the style of a generated SOAP client:
// the program's own client layer; its server is stood in for by stubs/APOWS.
namespace Interact.WebServices.APOWS {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ActionPointOnlineWebServiceSoap", Namespace=ActionPointOnlineWebService.Namespace)]
    public partial class ActionPointOnlineWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public const string Namespace = "http://companyserver.lorvator.com/APOWS/";
        
        private AuthHeader authHeaderValueField;
        
        public AuthHeader AuthHeaderValue {
            get {
                return this.authHeaderValueField;
            }
            set {
                this.authHeaderValueField = value;
            }
        }
        
        [SoapHeaderAttribute("AuthHeaderValue")]
        [SoapDocumentMethodAttribute(Namespace + "AuthenticateUser", RequestNamespace=Namespace, ResponseNamespace=Namespace)]
        public bool AuthenticateUser(string userName, string password, ParticipantType type) {
            return (bool)this.Invoke("AuthenticateUser", new object[] { userName, password, type })[0];
        }
        
        [SoapHeaderAttribute("AuthHeaderValue")]
        [SoapDocumentMethodAttribute(Namespace + "GetUserInformation", RequestNamespace=Namespace, ResponseNamespace=Namespace)]
        public UserInformation GetUserInformation(string userName, string districtID) {
            return (UserInformation)this.Invoke("GetUserInformation", new object[] { userName, districtID })[0];
        }
        
        [SoapHeaderAttribute("AuthHeaderValue")]
        [SoapDocumentMethodAttribute(Namespace + "GetUsersRole", RequestNamespace=Namespace, ResponseNamespace=Namespace)]
        public ParticipantType GetUsersRole(System.Guid systemID) {
            return (ParticipantType)this.Invoke("GetUsersRole", new object[] { systemID })[0];
        }
        
        [SoapHeaderAttribute("AuthHeaderValue")]
        [SoapDocumentMethodAttribute(Namespace + "GetClassList", RequestNamespace=Namespace, ResponseNamespace=Namespace)]
        public Class[] GetClassList(string teacherID) {
            return (Class[])this.Invoke("GetClassList", new object[] { teacherID })[0];
        }
        
        [SoapHeaderAttribute("AuthHeaderValue")]
        [SoapDocumentMethodAttribute(Namespace + "GetStudentList", RequestNamespace=Namespace, ResponseNamespace=Namespace)]
        public Participant[] GetStudentList(string classID) {
            return (Participant[])this.Invoke("GetStudentList", new object[] { classID })[0];
        }
        
        [SoapHeaderAttribute("AuthHeaderValue")]
        [SoapDocumentMethodAttribute(Namespace + "AddNewProduct", RequestNamespace=Namespace, ResponseNamespace=Namespace)]
        public void AddNewProduct(int productID, string name, string description) {
            this.Invoke("AddNewProduct", new object[] { productID, name, description });
        }
        
        [SoapHeaderAttribute("AuthHeaderValue")]
        [SoapDocumentMethodAttribute(Namespace + "AddDistrictLicense", RequestNamespace=Namespace, ResponseNamespace=Namespace)]
        public void AddDistrictLicense(string districtID, string productKey, [XmlElementAttribute(IsNullable=true)] System.Nullable<System.DateTime> expireDate) {
            this.Invoke("AddDistrictLicense", new object[] { districtID, productKey, expireDate });
        }
        
        [SoapHeaderAttribute("AuthHeaderValue")]
        [SoapDocumentMethodAttribute(Namespace + "AddSiteLicense", RequestNamespace=Namespace, ResponseNamespace=Namespace)]
        public void AddSiteLicense(string districtID, string siteID, string productKey, [XmlElementAttribute(IsNullable=true)] System.Nullable<System.DateTime> expireDate) {
            this.Invoke("AddSiteLicense", new object[] { districtID, siteID, productKey, expireDate });
        }
        
        [SoapHeaderAttribute("AuthHeaderValue")]
        [SoapDocumentMethodAttribute(Namespace + "AddUserLicense", RequestNamespace=Namespace, ResponseNamespace=Namespace)]
        public void AddUserLicense(string districtID, string userID, string productKey, [XmlElementAttribute(IsNullable=true)] System.Nullable<System.DateTime> expireDate) {
            this.Invoke("AddUserLicense", new object[] { districtID, userID, productKey, expireDate });
        }
        
        [SoapHeaderAttribute("AuthHeaderValue")]
        [SoapDocumentMethodAttribute(Namespace + "GetAllProducts", RequestNamespace=Namespace, ResponseNamespace=Namespace)]
        public LicensingProduct[] GetAllProducts() {
            return (LicensingProduct[])this.Invoke("GetAllProducts", new object[0])[0];
        }
        
        [SoapHeaderAttribute("AuthHeaderValue")]
        [SoapDocumentMethodAttribute(Namespace + "GetSiteLicenses", RequestNamespace=Namespace, ResponseNamespace=Namespace)]
        public OnlineLicnese[] GetSiteLicenses(string districtID, string siteID) {
            return (OnlineLicnese[])this.Invoke("GetSiteLicenses", new object[] { districtID, siteID })[0];
        }
        
        [SoapHeaderAttribute("AuthHeaderValue")]
        [SoapDocumentMethodAttribute(Namespace + "GetDistrictLicenses", RequestNamespace=Namespace, ResponseNamespace=Namespace)]
        public OnlineLicnese[] GetDistrictLicenses(string districtID) {
            return (OnlineLicnese[])this.Invoke("GetDistrictLicenses", new object[] { districtID })[0];
        }
        
        [SoapHeaderAttribute("AuthHeaderValue")]
        [SoapDocumentMethodAttribute(Namespace + "PingWS", RequestNamespace=Namespace, ResponseNamespace=Namespace)]
        public bool PingWS() {
            return (bool)this.Invoke("PingWS", new object[0])[0];
        }
        
        [SoapDocumentMethodAttribute(Namespace + "ws_AuthenticateUser", RequestNamespace=Namespace, ResponseNamespace=Namespace)]
        public AuthenticateInfo ws_AuthenticateUser(string username, string password, [XmlElementAttribute(IsNullable=true)] System.Nullable<System.Guid> districtID) {
            return (AuthenticateInfo)this.Invoke("ws_AuthenticateUser", new object[] { username, password, districtID })[0];
        }
        
        [SoapDocumentMethodAttribute(Namespace + "ws_GetUserLicenses", RequestNamespace=Namespace, ResponseNamespace=Namespace)]
        public string ws_GetUserLicenses(string onlineID) {
            return (string)this.Invoke("ws_GetUserLicenses", new object[] { onlineID })[0];
        }
        
        [SoapDocumentMethodAttribute(Namespace + "ws_GetLatestProductXML", RequestNamespace=Namespace, ResponseNamespace=Namespace)]
        public string ws_GetLatestProductXML(int version) {
            return (string)this.Invoke("ws_GetLatestProductXML", new object[] { version })[0];
        }
        
        [SoapDocumentMethodAttribute(Namespace + "ws_GetResultFileStatusV2", RequestNamespace=Namespace, ResponseNamespace=Namespace)]
        public ResultsFileStatus ws_GetResultFileStatusV2(System.Guid submissionID) {
            return (ResultsFileStatus)this.Invoke("ws_GetResultFileStatusV2", new object[] { submissionID })[0];
        }
        
        [SoapDocumentMethodAttribute(Namespace + "ws_GetResultFileErrorDetails", RequestNamespace=Namespace, ResponseNamespace=Namespace)]
        public string ws_GetResultFileErrorDetails(System.Guid submissionID) {
            return (string)this.Invoke("ws_GetResultFileErrorDetails", new object[] { submissionID })[0];
        }
        
        [SoapDocumentMethodAttribute(Namespace + "ws_GetStandardsForState", RequestNamespace=Namespace, ResponseNamespace=Namespace)]
        public string[] ws_GetStandardsForState(string state) {
            return (string[])this.Invoke("ws_GetStandardsForState", new object[] { state })[0];
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=ActionPointOnlineWebService.Namespace)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace=ActionPointOnlineWebService.Namespace, IsNullable=false)]
    public partial class AuthHeader : System.Web.Services.Protocols.SoapHeader {
        public string Username { get; set; }
        public string Password { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=ActionPointOnlineWebService.Namespace)]
    public enum ParticipantType {
        Unknown,
        Teacher,
        Student,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=ActionPointOnlineWebService.Namespace)]
    public partial class UserInformation {
        public string SystemID { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=ActionPointOnlineWebService.Namespace)]
    public partial class Class {
        public string ClassID { get; set; }
        public string ClassName { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=ActionPointOnlineWebService.Namespace)]
    public partial class Participant {
        public string ParticipantID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string SystemID { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=ActionPointOnlineWebService.Namespace)]
    public partial class LicensingProduct {
        public int ProductID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=ActionPointOnlineWebService.Namespace)]
    public partial class OnlineLicnese {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=ActionPointOnlineWebService.Namespace)]
    public enum OnlineAccountType {
        Unknown,
        Educational,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=ActionPointOnlineWebService.Namespace)]
    public partial class OnlineAccount {
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.Guid> OnlineID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string FullName { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.Guid> DistrictID { get; set; }
        public OnlineAccountType Type { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=ActionPointOnlineWebService.Namespace)]
    public partial class AuthenticateInfo {
        public bool Authenticated { get; set; }
        public OnlineAccount AccountInformation { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=ActionPointOnlineWebService.Namespace)]
    public enum ResultsFileStatus {
        Initial,
        InProgress,
        Invalid,
        Successful,
        Failed,
    }
}

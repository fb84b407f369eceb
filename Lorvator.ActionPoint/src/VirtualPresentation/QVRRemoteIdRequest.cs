/*
 * Holds a request's account id, remote id flag and value, id, seat, session, user data and login
 * result, and moves them through two paths: DataContract serialization via the attributed
 * properties, and hand-built XML via FromXElement and ToXElement. Each property setter stores a
 * new value and raises PropertyChanged only when the value differs from the stored one.
 * FromXElement fills a fresh instance from named child elements and leaves any missing or
 * unparsable field at its default. ToXElement writes the same names back, so its output can be
 * read by FromXElement.
 */
namespace Lorvator.ActionPoint.VirtualPresentation {
    using System.Runtime.Serialization;
    
    
    [System.Runtime.Serialization.DataContractAttribute(Name="request", Namespace="http://schemas.datacontract.org/2004/07/Lorvator.ActionPoint.VirtualPresent" +
        "ation")]
    [System.SerializableAttribute()]
    public class QVRRemoteIdRequest : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Kept out of binary ([Serializable]) serialization; it only carries unknown data-contract
        /// members so they survive a DataContract round trip.
        /// </summary>
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// OptionalField lets binary deserialization of older payloads succeed when this member is
        /// absent; the same applies to each field below.
        /// </summary>
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<int> AccountIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private bool HasRemoteIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int IdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string RemoteIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string SeatKeyField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string SessionKeyField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string UserDataField;
        
        [System.Runtime.Serialization.OptionalField()]
        private Lorvator.Shared.LoginResult LoginResultField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> AccountId {
            get {
                return this.AccountIdField;
            }
            set {
                // Nullable Equals handles null on either side, so clearing a set value to null
                // still counts as a change and raises the event.
                if ((this.AccountIdField.Equals(value) != true)) {
                    this.AccountIdField = value;
                    this.RaisePropertyChanged("AccountId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HasRemoteId {
            get {
                return this.HasRemoteIdField;
            }
            set {
                if ((this.HasRemoteIdField.Equals(value) != true)) {
                    this.HasRemoteIdField = value;
                    this.RaisePropertyChanged("HasRemoteId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RemoteId {
            get {
                return this.RemoteIdField;
            }
            set {
                // The comparison is by reference, so assigning an equal string held in a different
                // instance still stores it and raises PropertyChanged; the other string setters
                // behave the same way.
                if ((object.ReferenceEquals(this.RemoteIdField, value) != true)) {
                    this.RemoteIdField = value;
                    this.RaisePropertyChanged("RemoteId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SeatKey {
            get {
                return this.SeatKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.SeatKeyField, value) != true)) {
                    this.SeatKeyField = value;
                    this.RaisePropertyChanged("SeatKey");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SessionKey {
            get {
                return this.SessionKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.SessionKeyField, value) != true)) {
                    this.SessionKeyField = value;
                    this.RaisePropertyChanged("SessionKey");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserData {
            get {
                return this.UserDataField;
            }
            set {
                if ((object.ReferenceEquals(this.UserDataField, value) != true)) {
                    this.UserDataField = value;
                    this.RaisePropertyChanged("UserData");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Lorvator.Shared.LoginResult LoginResult {
            get {
                return this.LoginResultField;
            }
            set {
                // The check compares against the boxed value, so setting the value that is already
                // stored raises no event.
                if ((this.LoginResultField.Equals(value) != true)) {
                    this.LoginResultField = value;
                    this.RaisePropertyChanged("LoginResult");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            // The handler is copied to a local first so an unsubscribe between the null check and
            // the call cannot turn it into a null invocation.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Each child is looked up by a name with no XML namespace, so children in a namespace are
        /// not found and their fields keep their defaults. Setting the properties raises
        /// PropertyChanged, but the instance is new, so no handler can be attached yet.
        /// </summary>
        internal static QVRRemoteIdRequest FromXElement(System.Xml.Linq.XElement remoteIDRequestElt)
        {
            var request = new QVRRemoteIdRequest();
            var accountIdElt = remoteIDRequestElt.Element("accountId");
            if (accountIdElt != null)
            {
                int accountId;
                // A value that fails to parse is ignored rather than rejected: for example,
                // accountId containing "12a" leaves AccountId null.
                if (int.TryParse(accountIdElt.Value, out accountId))
                    request.AccountId = accountId;
            }
            var hasRemoteIdElt = remoteIDRequestElt.Element("hasRemoteId");
            if (hasRemoteIdElt != null)
            {
                bool hasRemoteId;
                // bool.TryParse ignores case, so the "True"/"False" text that ToXElement writes
                // parses back.
                if (bool.TryParse(hasRemoteIdElt.Value, out hasRemoteId))
                    request.HasRemoteId = hasRemoteId;
            }
            var idElt = remoteIDRequestElt.Element("id");
            if (idElt != null)
            {
                int id;
                if (int.TryParse(idElt.Value, out id))
                    request.Id = id;
            }
            var remoteIdElt = remoteIDRequestElt.Element("remoteId");
            if (remoteIdElt != null)
            {
                // An empty element yields an empty string, not null. After a round trip, a
                // RemoteId that was null comes back as an empty string, and the same holds for the
                // other string fields.
                request.RemoteId = remoteIdElt.Value;
            }
            var seatKeyElt = remoteIDRequestElt.Element("seatKey");
            if (seatKeyElt != null)
            {
                request.SeatKey = seatKeyElt.Value;
            }
            var sessionKeyElt = remoteIDRequestElt.Element("sessionKey");
            if (sessionKeyElt != null)
            {
                request.SessionKey = sessionKeyElt.Value;
            }
            var userDataElt = remoteIDRequestElt.Element("userData");
            if (userDataElt != null)
            {
                // Value returns the CDATA text that ToXElement writes, without the CDATA wrapper.
                request.UserData = userDataElt.Value;
            }
            var loginResultElt = remoteIDRequestElt.Element("loginResult");
            if (loginResultElt != null)
            {
                int loginResult;
                // The number is cast without a range check, so any integer is accepted, including
                // one with no named LoginResult value.
                if (int.TryParse(loginResultElt.Value, out loginResult))
                    request.LoginResult = (Lorvator.Shared.LoginResult)loginResult;
            }
            return request;
        }

        internal System.Xml.Linq.XElement ToXElement()
        {
            var requestElt = new System.Xml.Linq.XElement("request");
            // accountId is the only optional element; when AccountId is null it is omitted, and
            // FromXElement then leaves it null.
            if (AccountId.HasValue)
                requestElt.Add(new System.Xml.Linq.XElement("accountId", AccountId.ToString()));
            // A null string produces an empty element. userData is wrapped in CDATA so markup
            // characters in it are kept as text, and null becomes an empty CDATA section.
            requestElt.Add(
                new System.Xml.Linq.XElement("hasRemoteId", HasRemoteId.ToString()),
                new System.Xml.Linq.XElement("id", Id.ToString()),
                new System.Xml.Linq.XElement("remoteId", RemoteId),
                new System.Xml.Linq.XElement("seatKey", SeatKey),
                new System.Xml.Linq.XElement("sessionKey", SessionKey),
                new System.Xml.Linq.XElement("userData", new System.Xml.Linq.XCData(UserData ?? string.Empty)));
            // LoginResult is written as its integer value, for example "3" rather than a name,
            // which matches the int parsing in FromXElement.
            requestElt.Add(new System.Xml.Linq.XElement("loginResult", ((int)LoginResult).ToString()));
            return requestElt;
        }
    }
}

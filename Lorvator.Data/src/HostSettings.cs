using System.Runtime.Serialization;
using System.Xml.Serialization;

using Lorvator.Remotes;

namespace Lorvator.Data
{
    /// <summary>
    /// One receiver (host) of the session and whether it is used.
    /// </summary>
    [DataContract]
    public class HostSettings
    {
        [DataMember]
        public string Host = null;
        [DataMember]
        public int SessionID = 0;
        [DataMember]
        public float Version = 0;
        [DataMember]
        public bool Active = false;
        /// <summary>
        /// The detected device; it is found again by detection, not stored.
        /// </summary>
        [XmlIgnore]
        public IRemoteBase HostInterface = null;
    }
}

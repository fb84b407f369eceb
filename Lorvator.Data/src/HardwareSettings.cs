using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Lorvator.Remotes;

namespace Lorvator.Data
{
    /// <summary>
    /// The receivers, virtual remotes (QVR), tablets and collaboration server of a session.
    /// </summary>
    [DataContract]
    public class HardwareSettings
    {
        [DataMember]
        public List<HostSettings> Hosts = new List<HostSettings>();
        [DataMember]
        public List<int> UserSessionIDs = new List<int>();
        [DataMember]
        public bool ResetCOMPort = false;
        [DataMember]
        public bool TurnOffRemotes = false;
        [DataMember]
        public bool SendNotRequired = false;
        [DataMember]
        public bool LongerSleepTime = false;
        [DataMember]
        public bool ShowSelfPacedScore = true;
        [DataMember]
        public bool TabletAudioFeedback = false;
        [DataMember]
        public bool DisableLoginSessionMenu = false;
        [DataMember]
        public bool DisableLoginUserIDMenu = false;
        [DataMember]
        public bool DisableSessionSessionMenu = false;
        [DataMember]
        public bool DisableSessionUserIDMenu = false;
        [DataMember]
        public bool DisableQ2KeyFeedback = false;

        [DataMember]
        public bool UseVirtualRemotes = false;
        [DataMember]
        public string VirtualRemoteSession = null;
        [DataMember]
        public bool QVREnabled = false;
        [DataMember]
        public string QVRServerName = null;
        [DataMember]
        public int QVRServerPort = 0;
        [DataMember]
        public bool QVRStream = false;
        [DataMember]
        public bool QVRMessaging = false;

        [DataMember]
        public bool CollaborationEnabled = false;
        [DataMember]
        public int CollaborationServerPort = 8081;
        [DataMember]
        public CollaborationObjectDataFormat CollaborationObjectDataFormat = CollaborationObjectDataFormat.SVG;
        [DataMember]
        public int CollaborationCanvasWidth = 0;
        [DataMember]
        public int CollaborationCanvasHeight = 0;

        /// <summary>
        /// The address collaboration clients connect to: this machine at the server port.
        /// </summary>
        public string CollaborationURL
        {
            get { return "http://" + Environment.MachineName + ":" + CollaborationServerPort + "/"; }
        }

        /// <summary>
        /// The detected devices of the hosts chosen for the session.
        /// </summary>
        public List<IRemoteBase> GetSelectedHosts()
        {
            return Hosts.Where(h => h.Active && h.HostInterface != null).Select(h => h.HostInterface).ToList();
        }
    }
}

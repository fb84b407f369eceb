/*
 * Event data for QVR events; the login-request variant adds an array of remote ID requests.
 */
using System;
using System.Xml.Linq;

namespace Lorvator.ActionPoint.VirtualPresentation
{
	public class QVREventArgs : EventArgs
	{
		public int SlideCount { get; set; }
		public QVREventTypes Type { get; set; }
		public string SessionKey { get; set; }
		public XElement XmlData { get; set; }
	}

	public class QVRClientLoginRequestsEventArgs : QVREventArgs
	{
		public QVRRemoteIdRequest[] RemoteIDRequets;
	}


}

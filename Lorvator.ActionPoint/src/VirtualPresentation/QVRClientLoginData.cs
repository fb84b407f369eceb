using System.Linq;
using System.Xml.Linq;

namespace Lorvator.ActionPoint.VirtualPresentation
{
	/// <summary>
	/// Container that holds basic bare-bones information from a login
	/// request response message from a student device. This data does
	/// not specifically include authentication information, participant
	/// status, or extended network device information.
	/// </summary>
	public class QVRClientLoginData : IQVRClientLoginData
	{
		/// <summary>
		/// factory method that converts a QVR0 data element  (as it arrives from 
		/// the connected client) into manageable properties
		/// </summary>
		public static QVRClientLoginData FromUserDataXml(XElement userData)
		{
			// userData must not be null, because the LegacyMappingID lookup below dereferences it.
			QVRClientLoginData loginData = new QVRClientLoginData();
			bool isLocalParticipantID;
			
			string participantID = GetParticipantIDFromQVRUserDataXML(userData, out isLocalParticipantID);
			int testNumber = GetTestNumberFromQVRUserDataXML(userData);
			if (userData.Element("LegacyMappingID") != null)
				loginData.LegacyOnlineID = (string)userData.Element("LegacyMappingID");
			
			loginData.ParticipantID = participantID;
			loginData.IsLocalParticipantID = isLocalParticipantID;
			loginData.TestNumber = testNumber;
			return loginData;
		}

		#region IQVRClientRequestData Members

		/// <summary>
		/// The full unique "key" of which table this participant belonged to
		/// during the presentation.  This value is assigned by the controlling
		/// application, because while a Login User may tell us one thing 
		/// about the participant, it doesn't necessarily tell us the entire 
		/// reported context in regards to their virtualized table. Q3.8 does not specify any "seating table" 
        /// key value on its own. The seat assignment is mapped into the login request data packet
        /// (likely within the <c>RemoteUserLogin.TableKey</c> property, or
        /// possibly as part of the <c>RemoteUserSequenceProvider.Sequence</c> 
        /// property value). </summary>
        public string SeatKey { get; set; }

		/// <summary>
		/// The stringified participant ID of which this user is logged into the system.
		/// The participant does not yet have a SeatKey associated with them, but 
		/// logging in is registered as an "active" participant to the program, which is
		/// necessary to allow responses.
		/// </summary>
		public string ParticipantID { get; set; }

		/// <summary>
		/// online account mapping from older version of online service.
		/// </summary>
		/// <deprecated>Replaced by Lorvator.ActionPoint.Tablet.LoginCard.LegacyMappingID</deprecated>
		public string LegacyOnlineID { get; set; }


		/// <summary>
		/// This value is currently not used, data is due to get the device type in order to determine
		/// whether or not to allow/ignore legacy mapping lookups and translations.  
		/// </summary>
		public bool IsLocalParticipantID { get; set; }

		/// <summary>
		/// the teacher test number that is assigned to the participant which 
		/// is likely to shuffle the order of the questions the receive.
		/// </summary>
		public int TestNumber { get; set; }
		#endregion

		/// <summary>
		/// looks up the response data element in the properties supplied by the 
		/// QVR device information.
		/// </summary>
		protected static string GetParticipantIDFromQVRUserDataXML(XElement userData, out bool isLocalParticipantID)
		{
			// Order of precedence is ParticipantID, then AccountID, then UserInputID. Only
			// ParticipantID marks the id as local. A null or empty element yields an empty string.
			isLocalParticipantID = false;
			string participantID = string.Empty;
			if (userData != null && !userData.IsEmpty) 
			{ 
				if (userData.Element("ParticipantID") != null)
				{
					participantID = (string)userData.Element("ParticipantID");
					isLocalParticipantID = true;
				}
				else if (userData.Element("AccountID") != null)
					participantID = (string)userData.Element("AccountID");
				else if (userData.Element("UserInputID") != null)
					participantID = (string)userData.Element("UserInputID");
			}

			return participantID;
		}

		/// <summary>
		/// returns the test number; which is currently a nullable property of Presentations.
		/// </summary>
		protected static int GetTestNumberFromQVRUserDataXML(XElement userData)
		{
			// Uses the first TestNumber element with non-empty text and ignores any later ones.
			// When there is none, or userData is null, the result is 0. Non-integer text throws.
			if (userData == null)
				return 0;
			
			int testNumber = 0;
			XElement singleElement = null;
			foreach (XElement TNElement in userData.Elements("TestNumber"))
			{
				if (!string.IsNullOrEmpty(TNElement.Value))
				{
					singleElement = TNElement;
					break;
				}
			}
			if (singleElement != null)
				testNumber = (int)singleElement;

			return testNumber;
		}
	}


}

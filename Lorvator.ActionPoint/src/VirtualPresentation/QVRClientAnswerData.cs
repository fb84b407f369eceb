using System.Linq;
using System.Xml.Linq;

namespace Lorvator.ActionPoint.VirtualPresentation
{
	/// <summary>
	/// Container that holds key information from a QVR response message from
	/// a student device.
	/// </summary>
	public class QVRClientAnswerData  : QVRClientLoginData, IQVRClientAnswerData
	{
		/// <summary>
		/// factory method that converts a QVR API answer data element (as it arrives from 
		/// the connected client) into manageable properties
		/// </summary>
		/// <param name="clientDataXML"></param>
		/// <returns></returns>
		public static QVRClientAnswerData FromClientDataXml(XElement clientDataXML)
		{
			// Any element that is absent keeps its default, either an empty string or false.
			QVRClientAnswerData data = new QVRClientAnswerData();

			bool isLocalParticipantID;

			XElement xeUserData = clientDataXML.Element("UserData");
			string participantID = QVRClientLoginData.GetParticipantIDFromQVRUserDataXML(xeUserData, out isLocalParticipantID);
			// When UserData yields no participant, the device UniqueID is used. In that case
			// UniqueID must hold integer text, or the cast throws.
			if(string.IsNullOrEmpty(participantID) && clientDataXML.Element("UniqueID") != null)
			{
				participantID = ((int)clientDataXML.Element("UniqueID")).ToString();
			}
			
			int testNumber = QVRClientLoginData.GetTestNumberFromQVRUserDataXML(xeUserData);
			// Get the legacy online id
			if (xeUserData != null && xeUserData.Element("LegacyMappingID") != null)
				data.LegacyOnlineID = (string)xeUserData.Element("LegacyMappingID");
			
            string seatKey = string.Empty;
            if (clientDataXML.Element("SeatKey") != null)
            {
                seatKey = (string) clientDataXML.Element("SeatKey");
            }

			//QVR Slide Number data
			string slideNumber = string.Empty;
			if (clientDataXML.Element("SlideNumber") != null)
				slideNumber = (string)clientDataXML.Element("SlideNumber");
			
			//QVR Answer data
			string userAnswer = string.Empty;
			if (clientDataXML.Element("UserAnswer") != null)
				userAnswer = (string)clientDataXML.Element("UserAnswer");
			
			//QVR Request Help data
			bool requestsHelp = false;
			// RequestHelp and FinishSelfPaced must be boolean text when present, or the casts
			// throw.
			if (clientDataXML.Element("RequestHelp") != null)
				requestsHelp = (bool)clientDataXML.Element("RequestHelp");

			//QVR client device unique id
			string uniqueID = string.Empty;
			// UniqueID is also stored unchanged, whatever ParticipantID ended up being.
			if (clientDataXML.Element("UniqueID") != null)
				uniqueID = (string)clientDataXML.Element("UniqueID");

            // QVR 5.6 and higher finish-self-pace notification
            bool finishSelfPaced = false;
            if (clientDataXML.Element("FinishSelfPaced") != null)
                finishSelfPaced = (bool)clientDataXML.Element("FinishSelfPaced");

			data.ParticipantID = participantID;
			data.SeatKey = seatKey;
			data.IsLocalParticipantID = isLocalParticipantID;
			data.TestNumber = testNumber;
			data.SlideNumber = slideNumber;
			data.UserAnswer = userAnswer;
			data.RequestsHelp = requestsHelp;
			data.UniqueID = uniqueID;
            data.FinishSelfPaced = finishSelfPaced;
			return data;
		}

		#region IQVRClientAnswerData Members

        /// <summary>
        /// The full unique "key" of which Seat this participant belonged to
        /// during the presentation.  This value is assigned by the controlling
        /// application, because while a Table or UserInput may tell us
        /// about the ID associated with that particular location, it doesn't
        /// necessarily tell us the entire reported context.  Sometimes, it's
        /// just a table location key value (TableName.A.2).  Most of the time,
        /// the reported ID is just mapped onto that seat.  For things over
        /// the "virtual remote" extension, the learner is effectively represented
        /// by that respective ParticipantID they've provided, since the virtual
        /// device context does not provide a Seat Key specifically. 
        /// </summary>
	    public string SeatKey { get; set; }

		/// <summary>
		/// User answer, decoded from the base64 QVR_XML element. (Numbers are intentional, as opposed
		/// to the "decoded" letter designations from GT.DesignProvider
		/// </summary>
		public string UserAnswer { get; set; }

		public bool RequestsHelp { get; set; }

		/// <summary>
		/// unique identifier of the QVR client device used by the participant
		/// </summary>
		public string UniqueID { get; set; }

		/// <summary>
		/// The stringified question number as it was reported by the response; this value could be
		/// 5 or "9.1.2" depending on if the client supports subpoint response validation.
		/// </summary>
		public string SlideNumber { get; set; }

		/// <summary>
        /// Indicates whether the end-user has explicitly notified us that they have finished responding
        /// to their own self-paced presentation.  This value will not be <c>true</c> unless the client 
        /// software supports it, as of QVR 5.6a.
        /// </summary>
		public bool FinishSelfPaced { get; set; }
		#endregion
	}
}

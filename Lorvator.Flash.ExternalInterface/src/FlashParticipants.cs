/*
 * Holds one participant's remote number, participant id, name and group. CreateSetupGameXml reads
 * these from its hashtable values to write each player element.
 */
namespace Lorvator.Flash.ExternalInterface
{
    public class FlashParticipants
    {
		#region Instance variables

		private int mRemoteID;
		private int mParticipantID;
		private string mName;
		private string group;

		#endregion Instance variables

		#region Public properties

		public int RemoteID
		{
			get {return mRemoteID;}
			set {mRemoteID = value;}
		}

		public int ParticipantID
		{
			get {return mParticipantID;}
			set {mParticipantID = value;}
		}

		public string Name
		{
			get {return mName;}
			set {mName = value;}
		}

		public string Group
		{
			get { return group; }
			set { group = value; }
		}

		#endregion Public properties

    }
}

namespace Lorvator.Data
{
	/// <summary>
	/// Anonymous forces the system to accept all clients.
	/// SelfPopulating causes the receiver to add unknown remotes to the list.
	/// ParticipantList (default) causes the receiver to only accept remotes on the list.
	/// </summary>
	public enum ParticipantListType
	{
		Anonymous				= 0,
		ParticipantList			= 1,
		SelfPopulating			= 2,
		External				= 3
	}
}

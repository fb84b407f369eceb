/*
 * Choices for whether a merge ignores or inserts participants missing from the list.
 */
namespace Lorvator.Data
{
	public enum MergeFlags
	{
		IgnoreMissingParticipants				= 0,
		InsertMissingParticipants				= 1
	}
}

/*
 * Before-and-after stages for inserting, removing, setting, clearing and sorting items.
 */
namespace Lorvator.Data.Plugins
{
	public enum ItemsChangeOperation
	{
		Inserting,
		Inserted,
		Removing,
		Removed,
		Setting,
		Set,
		Clearing,
		Cleared,
		Sorting,
        Sorted
	}
}

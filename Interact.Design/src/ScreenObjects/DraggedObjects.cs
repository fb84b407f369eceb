/*
 * Declares an empty class that holds no state and has only a parameterless constructor.
 */
namespace Interact.Design.ScreenObjects
{
	public class DraggedObjects
	{
		public DraggedObjects()
		{
		}
	}
}

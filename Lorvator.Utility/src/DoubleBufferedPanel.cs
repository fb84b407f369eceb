using System.Windows.Forms;

namespace Lorvator.Utility
{
	/// <summary>
	/// This is a panel that uses double buffering.
	/// </summary>
	public class DoubleBufferedPanel : Panel
	{
		public DoubleBufferedPanel()
		{
			// Painting to an off-screen buffer first stops the panel flickering on redraw.
			DoubleBuffered = true;
		}
	}
}

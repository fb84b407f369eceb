using System.Drawing;
using Telerik.WinControls.UI;

namespace Lorvator.ActionPoint.Forms
{
	/// <summary>
	/// Chart palette with one entry per answer: every bar gets the fill colour, the bar of the
	/// correct answer (correctIndex) gets the correct colour; all share one stroke.
	/// </summary>
	public class CorrectAnswerPalette : ChartPalette
	{
		public CorrectAnswerPalette(Color fill, Color stroke, Color correctFill, int count, int correctIndex)
		{
			for (int i = 0; i < count; i++)
				GlobalEntries.Add(new PaletteEntry(i == correctIndex ? correctFill : fill, stroke));
		}
	}
}

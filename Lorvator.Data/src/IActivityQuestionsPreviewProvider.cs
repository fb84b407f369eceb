/*
 * Contract for producing an activity's slide previews in a folder at a preferred size.
 */
using System.Drawing;

namespace Lorvator.Data
{
    public interface IActivityQuestionsPreviewProvider
    {
		void GetSlidePreviews(string previewFolder, Size preferredSize);
	}
}

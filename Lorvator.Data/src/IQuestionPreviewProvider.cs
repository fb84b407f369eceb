/*
 * Contract for producing one question's slide preview in a folder at a preferred size.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace Lorvator.Data
{
	public interface IQuestionPreviewProvider
		{
		void GetSlidePreview(Question question, string previewFolder, Size preferredSize);
		}
}

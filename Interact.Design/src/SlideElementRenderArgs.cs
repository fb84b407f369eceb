using System;
using System.Drawing;
using Interact.Design.Base;

namespace Interact.Design
{
    /// <summary>A slide sorter element's request for a new thumbnail of its slide.</summary>
    public class SlideElementRenderArgs : IThumbnailProvider, IDisposable
    {
        private SlideElement slideElement;

        public SlideElementRenderArgs(SlideElement slideElement)
        {
            this.slideElement = slideElement;
        }

        public SlideElement SlideElement
        {
            get { return slideElement; }
        }

        /// <summary>The slide's picture, scaled to maxEdgeLength wide in the preview's proportions.</summary>
        public Image RenderThumbnail(int maxEdgeLength)
        {
            using (Image image = slideElement.Slide.GetImage())
                return Utility.ReSizeImage(maxEdgeLength * Utility.PREVIEW_HEIGHT / Utility.PREVIEW_WIDTH, maxEdgeLength, image);
        }

        public void Dispose()
        {
            slideElement = null;
        }
    }
}

using System.Drawing;

namespace Interact.Design.Base
{
    /// <summary>Something that can draw a thumbnail of itself.</summary>
    public interface IThumbnailProvider
    {
        /// <summary>A picture no wider or higher than maxEdgeLength.</summary>
        Image RenderThumbnail(int maxEdgeLength);
    }
}

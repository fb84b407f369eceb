namespace Interact.Design
{
    /// <summary>
    /// The picture of a slide in the slide sorter; screen objects draw their thumbnails on it
    /// through a ThumbnailEditor.
    /// </summary>
    public class Thumbnail : InteractPictureBox
    {
    }
}

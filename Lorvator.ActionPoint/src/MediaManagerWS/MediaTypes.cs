namespace Lorvator.ActionPoint.MediaManagerWS
{
    /// <summary>
    /// Media type of a MediaManager item (MediaItem.Type); no code reads its values.
    /// </summary>
    public enum MediaTypes
    {
    }
}

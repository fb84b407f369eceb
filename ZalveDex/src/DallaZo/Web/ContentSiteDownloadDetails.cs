namespace DallaZo.Web
{
    /// <summary>
    /// A finished download of the content site, queued for import.
    /// </summary>
    public class ContentSiteDownloadDetails
    {
        public string Type { get; set; }
        public string Name { get; set; }
        public string TempFilePath { get; set; }
    }
}

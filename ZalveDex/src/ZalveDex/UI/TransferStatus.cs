namespace ZalveDex.UI
{
    /// <summary>
    /// State of a download or upload of the content site.
    /// </summary>
    public enum TransferStatus
    {
        TRANSFERING,
        FINISHED
    }
}

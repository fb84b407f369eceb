using ZalveDex.UI;

namespace Connect_Integration
{
    /// <summary>
    /// Raised by the hosted content site (ContentSite.PageLoaded).
    /// </summary>
    public delegate void HostedContentEvent();

    /// <summary>
    /// Raised when a download or upload of the hosted content site starts.
    /// </summary>
    public delegate void HostedContentTransferStarted(WorkerDetails details);

    /// <summary>
    /// Raised when a transfer of the hosted content site progresses or completes.
    /// </summary>
    public delegate void HostedContentTransferProgress(WorkerDetails details);
}

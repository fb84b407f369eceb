/*
 * Gives the toolbar read-only access to the participant list.
 */
namespace Lorvator.ActionPoint
{
    public interface ILorvatorToolbarHost
    {
        #region Properties
        Lorvator.Data.ParticipantList ParticipantList { get; }
        #endregion
    }
}

namespace Lorvator.ActionPoint
{
    /// <summary>
    /// Values mirror ILorvatorToolbar operations, so a status event can name which toolbar call
    /// occurred.
    /// </summary>
    public enum LorvatorToolbarAction
    {
        None,
        TimerSet,
        TimerRun,
        TimerPause,
        TimerResume,
        TimerStop,
        TimerHide,
        ButtonMask,
        DisplayResult,
        GridVisible,
        Show,
        Hide,
        Clear,
        Refresh,
        Close,
        QuestionStatus,
        TotalParticipants,
        ParticipantListEvent
    }
}

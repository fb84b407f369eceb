namespace Lorvator.Shared
{
    /// <summary>
    /// Answer feedback shown on a remote; MessageFeedback sends it as one byte.
    /// </summary>
    public enum Feedback
    {
        None,
        NotGraded,
        Confirm,
        Reject,
        Clear,
        Emphasis,
        Duration,
        CorrectOnly,
        IncorrectOnly,
        No
    }

    /// <summary>
    /// Kind of the alternate text sent with a question; Unknown sends no text length.
    /// </summary>
    public enum TextType
    {
        None,
        Paragraph,
        Unknown
    }

    /// <summary>
    /// Session kind; the receiver takes it as one byte when a session is configured.
    /// </summary>
    public enum SessionType
    {
        Standard,
        SelfPaced,
        Dynamic
    }

    /// <summary>
    /// Outcome of a participant login.
    /// </summary>
    public enum LoginResult
    {
        Success,
        ForceSuccess,
        Login,
        Exists,
        NotFound,
        Roaming,
        Deny,
        UnknownError
    }
}

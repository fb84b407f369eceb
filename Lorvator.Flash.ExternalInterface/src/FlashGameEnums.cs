namespace Lorvator.Flash.ExternalInterface
{
    /// <summary>
    /// GameOptions.ScoringOption values. LightWeight (1) is what a zero option becomes
    /// (PresentationPlayer.GameScoringOption) and the Quandary dialog's "points assigned based on %
    /// of correct answers by each team"; the dialog's other choice, first correct response wins
    /// all the points, is stored as 2.
    /// </summary>
    public enum FlashScoringOption
    {
        LightWeight = 1
    }

    /// <summary>
    /// GameOptions.GameMode values. Team (3) is the mode the Quandary dialog stores with its team
    /// count.
    /// </summary>
    public enum FlashGameOptionMode
    {
        Team = 3
    }

    /// <summary>
    /// The questionType sent to the game with RespondToCurrentQuestion, as an integer.
    /// </summary>
    public enum FlashQuestionType
    {
        Mc
    }
}

/// <summary>
/// Names of the Animator parameters the scripts set, kept in one place so a typo cannot
/// silently miss a parameter.
/// </summary>
public static class AnimatorPropertyKeys
{
    /// <summary>
    /// Bool, true while the motor is moving.
    /// </summary>
    public const string Moving = "Moving";

    /// <summary>
    /// Trigger for a gun shot.
    /// </summary>
    public const string Fire = "Fire";

    /// <summary>
    /// Trigger for a thrown weapon such as a ninja star or an axe.
    /// </summary>
    public const string FireThrow = "FireThrow";

    /// <summary>
    /// Trigger for a knife stab.
    /// </summary>
    public const string FireKnife = "FireKnife";

    /// <summary>
    /// Trigger that plays the game-over animation.
    /// </summary>
    public const string GameOver = "GameOver";
}

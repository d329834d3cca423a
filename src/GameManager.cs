/// <summary>
/// Game-wide definitions shared by the mission scripts.
/// </summary>
public static class GameManager
{
    /// <summary>
    /// The values saved under "currentDifficulty" when a mission is chosen.
    /// </summary>
    public enum EnemyDifficulty
    {
        Easy = 1,
        Medium = 2,
        Hard = 3,
        Ascended = 4
    }
}

/// <summary>
/// The game's numbers.
/// </summary>
public static class GameConst
{
    public const int STARTING_MONEY = 1500000;
    public const int STARTING_CONSUL = 3;
    public const int STARTING_REPUTATION = 6;

    /// <summary>
    /// Twice the full reputation (10): a faction this strong overthrows the dictator
    /// </summary>
    public const int REPUTATION_MAX_TWICE = 20;

    /// <summary>
    /// Above this the overflow tutorial warns of a too powerful faction
    /// </summary>
    public const int OVERFLOW_WARNING_ZONE = 15;

    /// <summary>
    /// Money a built oil derrick brings each turn
    /// </summary>
    public const int DERRICKS_BONUS = 50000;

    public const int JAIL_TURNS = 3;
}

/// <summary>
/// String names of four scenes: gameplay, achievements, main menu, statistic.
/// </summary>
public static class Scenes
{
    public const string Gameplay = "Gameplay";
    public const string Achievements = "Achievements";
    public const string MainMenu = "MainMenu";
    public const string Statistic = "Statistic";
}

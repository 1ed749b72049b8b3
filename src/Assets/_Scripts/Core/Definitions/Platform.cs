/// <summary>
/// Names the two platform variants, Free and Full, as strings.
/// </summary>
public static class Platform
{
    public const string Free = "Free";
    public const string Full = "Full";
}

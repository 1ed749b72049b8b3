/// <summary>
/// String constants naming the attempt and war faction status icons.
/// </summary>
public static class FactionStatus
{
    public const string Attempt = "AttemptIcon";
    public const string War = "WarIcon";
}

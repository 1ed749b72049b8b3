/// <summary>
/// Sounds played from more than one place
/// </summary>
public static class Audio
{
    public const string FlipSfx = "Audio/SFX/ui_flip";
}

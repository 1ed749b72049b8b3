/// <summary>
/// Path string constants for the Rodchenko and MyriadPro fonts.
/// </summary>
public static class Fonts
{
    public const string Rodchenko = "Fonts/Rodchenko";
    public const string MyriadPro = "Fonts/MyriadPro";
}

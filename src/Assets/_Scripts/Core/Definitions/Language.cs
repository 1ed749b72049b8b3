/// <summary>
/// Culture codes in language-region form for Russian and English.
/// </summary>
public static class Language
{
    public const string Russian = "ru-RU";
    public const string English = "en-US";
}

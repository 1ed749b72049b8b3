/// <summary>
/// Whom the dictator receives: a faction, or a disorder that broke out in one.
/// </summary>
public class Target
{
    private readonly string _nameKey;

    public Target(int id, string keyName, string nameKey, string sfxPath)
    {
        Id = id;
        KeyName = keyName;
        SfxPath = sfxPath;
        _nameKey = nameKey;
    }

    public int Id { get; private set; }

    /// <summary>
    /// Sprite name of the icons, key of the faction's statistics
    /// </summary>
    public string KeyName { get; private set; }

    /// <summary>
    /// Sound of the audience splash; null plays the plain stripes
    /// </summary>
    public string SfxPath { get; private set; }

    public string Name
    {
        get { return LangLibrary.GetText(_nameKey); }
    }
}

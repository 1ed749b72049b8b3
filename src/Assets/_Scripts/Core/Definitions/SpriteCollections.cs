/// <summary>
/// Path strings for eleven sprite atlases. Each follows the pattern Atlases/Name/Name, so the
/// folder and the atlas inside it share one name. Keep that pattern when adding an entry.
/// </summary>
public static class SpriteCollections
{
	public const string MainMenu = "Atlases/MainMenu/MainMenu";
	public const string Gameplay = "Atlases/Gameplay/Gameplay";
	public const string Audience = "Atlases/Audience/Audience";
	public const string BigIcons = "Atlases/BigIcons/BigIcons";
	public const string SmallIcons = "Atlases/SmallIcons/SmallIcons";
	public const string Revolution = "Atlases/Revolution/Revolution";
	public const string Result = "Atlases/Result/Result";
	public const string Achievements = "Atlases/Achievements/Achievements";
	public const string Settings = "Atlases/Settings/Settings";
	public const string Tutorial = "Atlases/Tutorial/Tutorial";
	public const string Free = "Atlases/Free/Free";
}

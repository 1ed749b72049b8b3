using System.IO;

/// <summary>
/// The factions of the current game.
/// </summary>
public class Factions
{
    /// <summary>
    /// Indices into All in the order the screens show them (the report's fourth row is the military)
    /// </summary>
    public static readonly int[] ORDER = { 0, 2, 3, 1, 4, 5 };

    private static Factions _instance;
    public static Factions Instance
    {
        get
        {
            if (_instance == null)
                _instance = new Factions();
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

    /// <summary>
    /// Indexed by faction id, in the order of an answer's reputation pattern
    /// </summary>
    public Faction[] All { get; private set; }

    public Faction Police { get { return All[0]; } }
    public Faction Military { get { return All[1]; } }
    public Faction People { get { return All[2]; } }
    public Faction Riches { get { return All[3]; } }
    public Faction RightDefenders { get { return All[4]; } }
    public Faction Family { get { return All[5]; } }

    public Factions()
    {
        All = new[]
        {
            new Faction(0, "Police"),
            new Faction(1, "Military"),
            new Faction(2, "People"),
            new Faction(3, "Riches"),
            new Faction(4, "Defenders"),
            new Faction(5, "Family")
        };
    }

    public Factions(BinaryReader reader)
        : this()
    {
        foreach (var faction in All)
            faction.Deserialize(reader);
    }

    public void Serialize(BinaryWriter writer)
    {
        foreach (var faction in All)
            faction.Serialize(writer);
    }

    public Factions Clone()
    {
        using (var stream = new MemoryStream())
        {
            Serialize(new BinaryWriter(stream));
            stream.Position = 0;
            return new Factions(new BinaryReader(stream));
        }
    }
}

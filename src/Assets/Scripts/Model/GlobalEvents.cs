/*
 * Holds the game's two world events, War and Cataclysm, behind a lazily made singleton that can be
 * replaced. Saving writes each event in the fixed order of All. Loading builds fresh events and
 * reads them back in that same order, so the order of All is the layout of the saved data.
 */
using System.IO;

/// <summary>
/// The world events of the current game.
/// </summary>
public class GlobalEvents
{
    private static GlobalEvents _instance;
    public static GlobalEvents Instance
    {
        get
        {
            if (_instance == null)
                _instance = new GlobalEvents();
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

    public ActOfGod War { get; private set; }
    public ActOfGod Cataclysm { get; private set; }
    public ActOfGod[] All { get; private set; }

    public GlobalEvents()
    {
        War = new ActOfGod(ActOfGod.Types.War);
        Cataclysm = new ActOfGod(ActOfGod.Types.Cataclysm);
        All = new[] { War, Cataclysm };
    }

    public GlobalEvents(BinaryReader reader)
        : this()
    {
        foreach (var e in All)
            e.Deserialize(reader);
    }

    public void CompleteEvent(ActOfGod.Types type)
    {
        foreach (var e in All)
        {
            if (e.Type == type)
                e.Complete();
        }
    }

    public void Serialize(BinaryWriter writer)
    {
        foreach (var e in All)
            e.Serialize(writer);
    }

    public GlobalEvents Clone()
    {
        using (var stream = new MemoryStream())
        {
            Serialize(new BinaryWriter(stream));
            stream.Position = 0;
            // Rewinding the stream lets the reading constructor read back what was just written,
            // so the copy carries whatever state ActOfGod writes.
            return new GlobalEvents(new BinaryReader(stream));
        }
    }
}

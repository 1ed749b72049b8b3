using System.IO;

/// <summary>
/// Trouble in a faction: a plot, the revolution that follows it, an assassination attempt.
/// </summary>
public class Disorder : Target
{
    /// <summary>
    /// Target id is 2000 + type: the splash knows 2001 (attempt) and 2002 (revolution)
    /// </summary>
    public enum Types : byte
    {
        Plot = 0,
        Revolution = 2,
        Attempt = 1
    }

    public Types Type { get; private set; }

    /// <summary>
    /// Turns before it breaks out
    /// </summary>
    public int TurnsLeft;

    public bool DisorderHappend;

    /// <summary>
    /// What it turns into once it broke out
    /// </summary>
    public Types? Aftermath { get; private set; }

    /// <summary>
    /// Breaks out by the game's own check, not by its turns running out
    /// </summary>
    public bool ManualTrigger { get; private set; }

    public Disorder(Types type)
        : base(2000 + (int)type, type.ToString(), "Disorder." + type, "Audio/SFX/event_" + type.ToString().ToLower())
    {
        Type = type;
        switch (type)
        {
            case Types.Plot:
                Aftermath = Types.Revolution;
                break;
            case Types.Revolution:
                TurnsLeft = 3;
                break;
            case Types.Attempt:
                TurnsLeft = 3;
                ManualTrigger = true;
                break;
        }
    }

    public Disorder(BinaryReader reader)
        : this((Types)reader.ReadByte())
    {
        TurnsLeft = reader.ReadInt32();
        DisorderHappend = reader.ReadBoolean();
    }

    public void Serialize(BinaryWriter writer)
    {
        writer.Write((byte)Type);
        writer.Write(TurnsLeft);
        writer.Write(DisorderHappend);
    }
}

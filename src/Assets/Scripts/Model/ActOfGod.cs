using System.IO;

/// <summary>
/// A world event that comes at random: a war or a cataclysm (or a plague, Parameter 1).
/// </summary>
public class ActOfGod
{
    public enum Types : byte
    {
        War,
        Cataclysm
    }

    private readonly int _duration;
    private readonly int _safeZone;
    private bool _isActive;

    public Types Type { get; private set; }

    public int TurnsLeft;

    /// <summary>
    /// Turn it started on
    /// </summary>
    public int FirstTurn;

    /// <summary>
    /// 1 when the cataclysm is a plague
    /// </summary>
    public int Parameter;

    /// <summary>
    /// Money it brings each turn (negative: it costs)
    /// </summary>
    public int Spendings { get; private set; }

    public int AvailableFromTurn { get; private set; }

    /// <summary>
    /// Turns without a roll once it is available; below zero it counts the turns it has been rolled
    /// </summary>
    public int SafeZone;

    public double ChanceToRoll { get; private set; }

    /// <summary>
    /// Added to the chance for every turn rolled in vain
    /// </summary>
    public double ChanceIncreasing { get; private set; }

    public ActOfGod(Types type)
    {
        Type = type;
        switch (type)
        {
            case Types.War:
                Spendings = -50000;
                AvailableFromTurn = 12;
                _safeZone = 3;
                ChanceToRoll = 0.1;
                ChanceIncreasing = 0.05;
                break;
            case Types.Cataclysm:
                _duration = 3;
                AvailableFromTurn = 8;
                _safeZone = 3;
                ChanceToRoll = 0.1;
                ChanceIncreasing = 0.05;
                break;
        }
        SafeZone = _safeZone;
    }

    public bool IsActive
    {
        get
        {
            return _isActive;
        }
        set
        {
            if (value && !_isActive)
            {
                FirstTurn = GameSession.Current.Turns;
                TurnsLeft = _duration;
            }
            _isActive = value;
        }
    }

    /// <summary>
    /// Ends it; the next one is rolled after a new safe zone
    /// </summary>
    public void Complete()
    {
        _isActive = false;
        TurnsLeft = 0;
        Parameter = 0;
        SafeZone = _safeZone;
    }

    public void Serialize(BinaryWriter writer)
    {
        writer.Write(_isActive);
        writer.Write(TurnsLeft);
        writer.Write(FirstTurn);
        writer.Write(Parameter);
        writer.Write(SafeZone);
    }

    public void Deserialize(BinaryReader reader)
    {
        _isActive = reader.ReadBoolean();
        TurnsLeft = reader.ReadInt32();
        FirstTurn = reader.ReadInt32();
        Parameter = reader.ReadInt32();
        SafeZone = reader.ReadInt32();
    }
}

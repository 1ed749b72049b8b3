/*
 * Saves and restores a resume point: the screen, its named values and a copy of the session.
 * Deserialize reads fields in exactly the order Serialize writes them, so any change must be made
 * to both.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Where the game stands, saved to resume it there: the screen, its values and the session as it was then.
/// </summary>
public class GameState : ISerializable
{
    public enum State : byte
    {
        Audience,
        Question,
        Report,
        Result,
        Passion,
        War,
        Cataclysm
    }

    public State Type;
    public Dictionary<string, SerializableValue> Values;
    public GameSession LastSessionData;

    public void Serialize(BinaryWriter writer)
    {
        writer.Write((byte)Type);
        // A count of −1 marks a null dictionary, so null and empty come back distinct.
        writer.Write(Values == null ? -1 : Values.Count);
        if (Values != null)
        {
            foreach (var pair in Values)
            {
                writer.Write(pair.Key);
                pair.Value.Serialize(writer);
            }
        }
        // A flag written before the session says whether one follows.
        writer.Write(LastSessionData != null);
        if (LastSessionData != null)
            LastSessionData.Serialize(writer);
    }

    public void Deserialize(BinaryReader reader)
    {
        Type = (State)reader.ReadByte();
        int count = reader.ReadInt32();
        // For a negative count, Values stays null and the loop below does not run.
        Values = count < 0 ? null : new Dictionary<string, SerializableValue>();
        for (int i = 0; i < count; i++)
        {
            string key = reader.ReadString();
            var value = new SerializableValue();
            value.Deserialize(reader);
            Values.Add(key, value);
        }
        LastSessionData = reader.ReadBoolean() ? new GameSession(reader) : null;
    }
}

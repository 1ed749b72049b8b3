/*
 * Boxes one int, bool or byte, or nothing, and saves it as a tag byte followed by the value's own
 * bytes; loading reads the tag and then only the bytes that tag calls for.
 */
using System.IO;

/// <summary>
/// A value of a saved game state: an int, a bool (or none) or a byte.
/// </summary>
public class SerializableValue : ISerializable
{
    private const byte NONE = 0;
    private const byte INT = 1;
    private const byte BOOL = 2;
    private const byte BYTE = 3;

    public object Value;

    public static implicit operator SerializableValue(int value)
    {
        return new SerializableValue { Value = value };
    }

    public static implicit operator SerializableValue(bool value)
    {
        return new SerializableValue { Value = value };
    }

    public static implicit operator SerializableValue(bool? value)
    {
        // A bool? boxes to its bool or to null, so a null bool? is saved as NONE and loads back as
        // null.
        return new SerializableValue { Value = value };
    }

    public static implicit operator SerializableValue(byte value)
    {
        return new SerializableValue { Value = value };
    }

    public void Serialize(BinaryWriter writer)
    {
        if (Value is int)
        {
            writer.Write(INT);
            writer.Write((int)Value);
        }
        else if (Value is bool)
        {
            writer.Write(BOOL);
            writer.Write((bool)Value);
        }
        else if (Value is byte)
        {
            writer.Write(BYTE);
            writer.Write((byte)Value);
        }
        else
        {
            writer.Write(NONE);
        }
    }

    public void Deserialize(BinaryReader reader)
    {
        // Example: the int 5 was written as tag 1 followed by four bytes, so case INT reads those
        // four bytes; NONE or any other tag reads nothing more and leaves Value null.
        switch (reader.ReadByte())
        {
            case INT:
                Value = reader.ReadInt32();
                break;
            case BOOL:
                Value = reader.ReadBoolean();
                break;
            case BYTE:
                Value = reader.ReadByte();
                break;
            default:
                Value = null;
                break;
        }
    }
}

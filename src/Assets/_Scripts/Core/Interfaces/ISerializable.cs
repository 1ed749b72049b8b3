/*
 * Contract for types that write to and read from binary streams.
 */
using System.IO;

public interface ISerializable
{
    void Serialize(BinaryWriter writer);
    void Deserialize(BinaryReader reader);
}

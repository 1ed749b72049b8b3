/*
 * Stores typed values in a tree of named nodes, where any node may hold a value and children at
 * once. Getters and setters walk a dotted key, one name per level, through Find. Getters never
 * create nodes, while setters create the missing path unless told not to. Serialize writes the
 * tree depth-first, and Deserialize reads it back in the same order, replacing the node's
 * children.
 */
using System.Collections.Generic;
using System.IO;

namespace Core.Extensions
{
    /// <summary>
    /// A node of a tree of typed values; a dotted key ("Stats.Turns") is the path from this node down.
    /// </summary>
    public class DataTreeNode
    {
        private const byte NONE = 0;
        private const byte INT32 = 1;
        private const byte INT64 = 2;
        private const byte STRING = 3;
        private const byte BOOLEAN = 4;

        private object _value;
        private readonly Dictionary<string, DataTreeNode> _children = new Dictionary<string, DataTreeNode>();

        public int GetInt32(string key, int defaultValue)
        {
            var node = Find(key, false);
            return node != null && node._value is int ? (int)node._value : defaultValue;
        }

        /// <summary>
        /// Sets the value; with create false only a key that is already there is set
        /// </summary>
        public void SetInt32(string key, int value, bool create = true)
        {
            Set(key, value, create);
        }

        public long GetInt64(string key, long defaultValue)
        {
            var node = Find(key, false);
            // A value of another type counts as absent: an int stored at the key is not a long, so
            // GetInt64 there returns the default.
            return node != null && node._value is long ? (long)node._value : defaultValue;
        }

        public void SetInt64(string key, long value)
        {
            Set(key, value, true);
        }

        public string GetString(string key, string defaultValue)
        {
            var node = Find(key, false);
            return node != null && node._value is string ? (string)node._value : defaultValue;
        }

        public void SetString(string key, string value)
        {
            Set(key, value, true);
        }

        public bool GetBoolean(string key, bool defaultValue)
        {
            var node = Find(key, false);
            return node != null && node._value is bool ? (bool)node._value : defaultValue;
        }

        public void SetBoolean(string key, bool value)
        {
            Set(key, value, true);
        }

        public void Serialize(BinaryWriter writer)
        {
            if (_value is int)
            {
                writer.Write(INT32);
                writer.Write((int)_value);
            }
            else if (_value is long)
            {
                writer.Write(INT64);
                writer.Write((long)_value);
            }
            else if (_value is string)
            {
                writer.Write(STRING);
                writer.Write((string)_value);
            }
            else if (_value is bool)
            {
                writer.Write(BOOLEAN);
                writer.Write((bool)_value);
            }
            else
            {
                writer.Write(NONE);
            }

            // Layout of a node: tag byte, value bytes, child count, then for each child its name
            // followed by its own node. Example: a root with no value and one child Stats holding
            // the int 3 is NONE, 1, "Stats", INT32, 3, 0.
            writer.Write(_children.Count);
            foreach (var child in _children)
            {
                writer.Write(child.Key);
                child.Value.Serialize(writer);
            }
        }

        public void Deserialize(BinaryReader reader)
        {
            switch (reader.ReadByte())
            {
                case INT32:
                    _value = reader.ReadInt32();
                    break;
                case INT64:
                    _value = reader.ReadInt64();
                    break;
                case STRING:
                    _value = reader.ReadString();
                    break;
                case BOOLEAN:
                    _value = reader.ReadBoolean();
                    break;
                default:
                    _value = null;
                    break;
            }

            // Clearing first makes a load replace the tree rather than merge into it; a name
            // repeated in the stream makes Add throw.
            _children.Clear();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string name = reader.ReadString();
                var child = new DataTreeNode();
                child.Deserialize(reader);
                _children.Add(name, child);
            }
        }

        private void Set(string key, object value, bool create)
        {
            // With create false, a missing path makes Find return null, and the value is dropped
            // without error.
            var node = Find(key, create);
            if (node != null)
                node._value = value;
        }

        private DataTreeNode Find(string key, bool create)
        {
            var node = this;
            // Example: "Stats.Turns" looks up child Stats, then its child Turns. With create true
            // either one is made if missing, so SetInt32("Stats.Turns", 5) on an empty tree builds
            // both nodes.
            foreach (var name in key.Split('.'))
            {
                DataTreeNode child;
                if (!node._children.TryGetValue(name, out child))
                {
                    if (!create)
                        return null;
                    child = new DataTreeNode();
                    node._children.Add(name, child);
                }
                node = child;
            }
            return node;
        }
    }
}

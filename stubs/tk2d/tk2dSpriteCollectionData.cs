// Stands in for 2D Toolkit's sprite collection asset: the sprites' sizes and attach points, read from Resources/<path>.json.
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;

public class tk2dSpriteCollectionData : Object
{
    Vector2 _defaultSize;
    readonly Dictionary<string, tk2dSpriteDefinition> _definitions = new Dictionary<string, tk2dSpriteDefinition>();

    public tk2dSpriteDefinition GetSpriteDefinition(string name)
    {
        if (name == null)
        {
            return null;
        }
        tk2dSpriteDefinition definition;
        if (!_definitions.TryGetValue(name, out definition))
        {
            // An unknown name gets a new definition of the default size instead of null as in 2D
            // Toolkit, so SetSprite fails only for a null name.
            definition = new tk2dSpriteDefinition { name = name, size = _defaultSize };
            _definitions.Add(name, definition);
        }
        return definition;
    }

    public static tk2dSpriteCollectionData Load(string path)
    {
        string file = Path.Combine(Resources.Root, path + ".json");
        if (!File.Exists(file))
        {
            return null;
        }
        var json = JsonNode.Parse(File.ReadAllText(file));
        var data = new tk2dSpriteCollectionData { _defaultSize = ReadVector(json["size"]) };
        var sprites = json["sprites"] as JsonObject;
        if (sprites == null)
        {
            return data;
        }
        foreach (var sprite in sprites)
        {
            var definition = data.GetSpriteDefinition(sprite.Key);
            if (sprite.Value["size"] != null)
            {
                definition.size = ReadVector(sprite.Value["size"]);
            }
            definition.collider = sprite.Value["collider"] != null && (bool)sprite.Value["collider"];
            var points = new List<tk2dSpriteDefinition.AttachPoint>();
            if (sprite.Value["attachPoints"] is JsonObject attachPoints)
            {
                foreach (var point in attachPoints)
                {
                    points.Add(new tk2dSpriteDefinition.AttachPoint { name = point.Key, position = ReadVector(point.Value) });
                }
            }
            definition.attachPoints = points.ToArray();
        }
        return data;
    }

    static Vector3 ReadVector(JsonNode node)
    {
        var array = node.AsArray();
        return new Vector3((float)array[0], (float)array[1], array.Count > 2 ? (float)array[2] : 0f);
    }
}

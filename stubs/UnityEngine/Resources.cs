// Stands in for UnityEngine.Resources: blank art placeholders, asset data from <Root>/<path>.json, prefabs and Instantiate's copying.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + Root + ":" + path;
            Object asset;
            if (_cache.TryGetValue(key, out asset) && asset)
            {
                return asset;
            }
            // Unlike Unity, which searches the project's Resources folders, this stub reads one
            // JSON file; Load(path) with the plain Object type builds only a prefab, whereas Unity
            // returns whatever asset is at the path.
            string file = Path.Combine(Root, path + ".json");
            JsonNode json = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)) : null;
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                asset = json == null ? null : Prefabs.Build(json, null);
            }
            else if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                // A blank 1x1 texture is returned even when no file exists, unlike Unity, which
                // gives null for a missing asset; the same holds below for audio clips, fonts and
                // materials.
                asset = new Texture2D(1, 1);
            }
            else if (type == typeof(AudioClip))
            {
                asset = new AudioClip { length = json != null && json["length"] != null ? (float)json["length"] : 1f };
            }
            else if (type == typeof(Font))
            {
                asset = new Font();
            }
            else if (type == typeof(Material))
            {
                asset = new Material(Shader.Find("Sprites/Default"));
            }
            else if (type == typeof(Shader))
            {
                asset = new Shader();
            }
            else
            {
                var load = type.GetMethod("Load", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string) }, null);
                // Any other type is loaded through its own public static Load(string), such as
                // tk2dSpriteCollectionData.Load, and a type without one gives null.
                asset = load == null ? null : (Object)load.Invoke(null, new object[] { path });
            }
            if (asset == null)
            {
                return null;
            }
            asset.name = Path.GetFileName(path);
            _cache[key] = asset;
            return asset;
        }
    }

    static class Prefabs
    {
        internal static GameObject Build(JsonNode node, Transform parent)
        {
            var go = new GameObject((string)node["name"], true);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            foreach (var entry in node["components"]?.AsArray() ?? new JsonArray())
            {
                var settings = entry as JsonObject;
                string typeName = settings == null ? (string)entry : (string)settings["type"];
                var component = go.AddComponent(FindType(typeName));
                if (settings == null)
                {
                    continue;
                }
                foreach (var setting in settings.Where(s => s.Key != "type"))
                {
                    var property = component.GetType().GetProperty(setting.Key);
                    property.SetValue(component, setting.Value.Deserialize(property.PropertyType));
                }
            }
            foreach (var child in node["children"]?.AsArray() ?? new JsonArray())
            {
                Build(child, go.transform);
            }
            return go;
        }

        static Type FindType(string name)
        {
            var types = typeof(Component).Assembly.GetTypes().Where(t => typeof(Component).IsAssignableFrom(t));
            var type = types.FirstOrDefault(t => t.FullName == name) ?? types.FirstOrDefault(t => t.Name == name);
            if (type == null)
            {
                throw new ArgumentException("No component type " + name);
            }
            return type;
        }

        internal static Object Clone(Object original)
        {
            var component = original as Component;
            var go = component != null ? component.gameObject : original as GameObject;
            if (go == null)
            {
                var material = original as Material;
                var copy = material != null ? new Material(material) : original.MemberwiseCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var root = Copy(go, null, map);
            root.name = go.name + "(Clone)";
            root.transform.localPosition = go.transform.position;
            root.transform.localRotation = go.transform.rotation;
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            foreach (var o in map.Values.OfType<GameObject>())
            {
                o.IsAsset = false;
                Engine.Register(o);
            }
            Engine.ActivationChanged(root, false);
            return map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, true);
            go.layer = source.layer;
            go.activeSelf = source.activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (var c in source.Components.Where(c => !(c is Transform)))
            {
                map[c] = go.AddComponent(c.GetType());
            }
            foreach (var child in source.transform.Children)
            {
                Copy(child.gameObject, go.transform, map);
            }
            return go;
        }

        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            var behaviour = source as Behaviour;
            if (behaviour != null)
            {
                ((Behaviour)copy).enabled = behaviour.enabled;
            }
            // Only value-type, string and Object fields are copied, private ones included, while
            // lists, arrays and other reference fields keep the new component's own values; Unity
            // instead copies serialized fields only, lists and arrays among them.
            for (var t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(source);
                    if (value is Object)
                    {
                        Object mapped;
                        field.SetValue(copy, map.TryGetValue((Object)value, out mapped) ? mapped : value);
                    }
                    else if (field.FieldType.IsValueType || field.FieldType == typeof(string))
                    {
                        field.SetValue(copy, value);
                    }
                }
            }
        }
    }
}

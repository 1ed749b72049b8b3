/*
 * Builds the settings object once, on first access: it finds the class named after the asset's
 * file, makes an instance of it and fills its fields from the JSON.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

namespace uxLib.Assemblies
{
    /// <summary>
    /// The application's settings, read once from the settings asset (Resources/Settings/uxAssembly.json).
    /// The asset's name is the name of the class it fills; its keys are that class's fields.
    /// </summary>
    public abstract class uxAssemblyBase
    {
        private const string AssetPath = "Settings/uxAssembly";

        private static uxAssemblyBase _instance;

        public static uxAssemblyBase Instance
        {
            get
            {
                if (_instance == null)
                    _instance = Load();
                return _instance;
            }
        }

        public string BundleId;
        public string ProductVersion;

        static uxAssemblyBase Load()
        {
            // Path.GetFileName strips the folder, so the type looked up is uxAssembly, in this
            // class's own assembly.
            var type = typeof(uxAssemblyBase).Assembly.GetType(Path.GetFileName(AssetPath));
            var assembly = (uxAssemblyBase)Activator.CreateInstance(type);
            var options = new JsonSerializerOptions { IncludeFields = true };

            using (var json = JsonDocument.Parse(File.ReadAllText(Path.Combine(Resources.Root, AssetPath + ".json"))))
            {
                foreach (var property in json.RootElement.EnumerateObject())
                {
                    // Each JSON key must name a field, public or not, of the concrete type. The
                    // value is deserialized to that field's type, and IncludeFields lets nested
                    // settings objects such as uxFlurrySettings fill their public fields.
                    var field = type.GetField(property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    field.SetValue(assembly, property.Value.Deserialize(field.FieldType, options));
                }
            }
            return assembly;
        }
    }
}

// Stands in for SmartLocalization's LanguageManager: the string table of the current language, read from Resources/Localization/<language>.txt.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SmartLocalization
{
    public class LanguageManager
    {
        static LanguageManager _instance;
        readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

        public static LanguageManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LanguageManager();
                }
                return _instance;
            }
        }

        public void ChangeLanguage(string language)
        {
            // This stub reads a plain key=value text file from disk and turns \n into line breaks,
            // while SmartLocalization loads its languages as .resx resources.
            string file = Path.Combine(Resources.Root, "Localization", language + ".txt");
            if (!File.Exists(file))
            {
                Debug.LogError("LanguageManager: no string table for " + language);
                return;
            }
            _texts.Clear();
            foreach (string line in File.ReadAllLines(file))
            {
                int separator = line.IndexOf('=');
                if (line.Trim().Length == 0 || line.StartsWith("#") || separator < 0)
                {
                    continue;
                }
                _texts[line.Substring(0, separator)] = line.Substring(separator + 1).Replace("\\n", "\n");
            }
        }

        public string GetTextValue(string key)
        {
            string value;
            return _texts.TryGetValue(key, out value) ? value : null;
        }
    }
}

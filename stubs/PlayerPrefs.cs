// Stand-in for the Unity engine's PlayerPrefs (saved key/value data): a plain replacement so the game's
// scripts run; not the vendor's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Ints, floats and strings by key, read from "playerprefs.txt" in the folder the PLAYERPREFS_DIR
    /// setting names ("saves" under the current directory when unset) and written there by Save().
    /// A line is: type TAB key TAB value, with backslash, tab and line breaks escaped.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.txt";
        private static Dictionary<string, object> _values;
        private static string _path;

        internal static void DropCache()
        {
            _values = null;
            _path = null;
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null)
                {
                    Load();
                }
                return _values;
            }
        }

        private static void Load()
        {
            string folder = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Directory.GetCurrentDirectory(), "saves");
            }
            _path = Path.Combine(folder, FileName);
            _values = new Dictionary<string, object>();
            if (!File.Exists(_path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(_path, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[1]);
                string text = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "int":
                        int number;
                        if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                        {
                            _values[key] = number;
                        }
                        break;
                    case "float":
                        float real;
                        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out real))
                        {
                            _values[key] = real;
                        }
                        break;
                    case "string":
                        _values[key] = text;
                        break;
                }
            }
        }

        public static void Save()
        {
            Dictionary<string, object> values = Values;
            List<string> keys = new List<string>(values.Keys);
            keys.Sort(StringComparer.Ordinal);
            List<string> lines = new List<string>();
            foreach (string key in keys)
            {
                object value = values[key];
                string type = value is int ? "int" : value is float ? "float" : "string";
                string text = value is float ? ((float)value).ToString("R", CultureInfo.InvariantCulture)
                    : Convert.ToString(value, CultureInfo.InvariantCulture);
                lines.Add(type + "\t" + Escape(key) + "\t" + Escape(text));
            }
            string folder = Path.GetDirectoryName(_path);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            File.WriteAllLines(_path, lines, new UTF8Encoding(false));
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string text)
        {
            StringBuilder builder = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    i++;
                    char next = text[i];
                    builder.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next);
                }
                else
                {
                    builder.Append(c);
                }
            }
            return builder.ToString();
        }
    }
}

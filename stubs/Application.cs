// Stand-in for the Unity engine's static services (Time, Input, Debug, Application, Screen, Resources)
// and the Android bridge of a device that is not a television: a plain replacement so the game's
// scripts run; not the vendor's code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Scaled seconds at the start of this frame.</summary>
        public static float time { get { return (float)Engine.time; } }
        public static float deltaTime { get { return Engine.deltaTime; } }

        public static float timeScale
        {
            get { return Engine.timeScale; }
            set { Engine.timeScale = Math.Max(0f, value); }
        }
    }

    public static class Input
    {
        /// <summary>True during the frame after the host pressed that button.</summary>
        public static bool GetButtonDown(string buttonName)
        {
            return Engine.pressedNow.Contains(buttonName);
        }

        public static string[] GetJoystickNames()
        {
            return new string[0];
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Print("Log: " + message);
        }
    }

    public static class Application
    {
        /// <summary>From the APP_VERSION setting; "1.0.0" when it is not set.</summary>
        public static string version
        {
            get
            {
                string setting = Environment.GetEnvironmentVariable("APP_VERSION");
                return string.IsNullOrEmpty(setting) ? "1.0.0" : setting;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            Engine.Print("Open URL: " + url);
        }

        /// <summary>As the player does on quitting, saved data is written first.</summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
            Engine.Print("Application quit");
        }
    }

    public static class Screen
    {
        public const int width = 1920;
        public const int height = 1080;
    }

    /// <summary>
    /// Loads from the Resources folder beside the program: a .prefab file becomes a GameObject template
    /// with one SpriteRenderer, any other file a blank AudioClip named after it; null when nothing is there.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        internal static void ClearCache()
        {
            _loaded.Clear();
        }

        public static Object Load(string path)
        {
            Object asset;
            if (_loaded.TryGetValue(path, out asset) && !Object.IsNull(asset))
            {
                return asset;
            }
            asset = Find(path);
            if (!(asset is null))
            {
                _loaded[path] = asset;
            }
            return asset;
        }

        private static Object Find(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('\\', '/').Trim('/'));
            string folder = Path.GetDirectoryName(full);
            string name = Path.GetFileName(full);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            string[] files = Directory.GetFiles(folder);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                if (Path.GetFileNameWithoutExtension(file) != name)
                {
                    continue;
                }
                if (Path.GetExtension(file).ToLowerInvariant() == ".prefab")
                {
                    GameObject template = Engine.CreatePrefab(name);
                    template.AddComponent<SpriteRenderer>();
                    return template;
                }
                AudioClip clip = new AudioClip();
                clip.name = name;
                return clip;
            }
            return null;
        }
    }

    /// <summary>The Android bridge of a stand-in device: its UI mode is 1 (normal), television is 4.</summary>
    public class AndroidJavaObject
    {
        public T GetStatic<T>(string fieldName)
        {
            return Answer<T>(fieldName == "UI_MODE_TYPE_TELEVISION" ? 4 : 1);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Answer<T>(1);
        }

        /// <summary>The number for an int, else a new bridge object.</summary>
        private static T Answer<T>(int number)
        {
            object answer = typeof(T) == typeof(int) ? number : new AndroidJavaObject();
            return (T)answer;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}

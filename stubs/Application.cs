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
            Engine.Print("Log: " + (message == null ? "Null" : message.ToString()));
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
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    /// <summary>
    /// Loads from the Resources folder beside the program: audio files become blank AudioClips named after
    /// the file, .prefab files GameObject templates with one SpriteRenderer; null when nothing is there.
    /// </summary>
    public static class Resources
    {
        private static readonly string[] _audioExtensions = { ".wav", ".mp3", ".ogg", ".aif", ".aiff" };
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
            string relative = path.Replace('\\', '/').Trim('/');
            int slash = relative.LastIndexOf('/');
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (slash >= 0)
            {
                folder = Path.Combine(folder, relative.Substring(0, slash));
            }
            string name = relative.Substring(slash + 1);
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
                string extension = Path.GetExtension(file).ToLowerInvariant();
                if (Array.IndexOf(_audioExtensions, extension) >= 0)
                {
                    AudioClip clip = new AudioClip();
                    clip.name = name;
                    return clip;
                }
                if (extension == ".prefab")
                {
                    GameObject template = Engine.CreatePrefab(name);
                    template.AddComponent<SpriteRenderer>();
                    return template;
                }
            }
            return null;
        }
    }

    /// <summary>The Android bridge of a stand-in device whose UI mode is "normal", not "television".</summary>
    public class AndroidJavaObject
    {
        internal readonly string className;
        internal readonly object value;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            value = args != null && args.Length > 0 ? args[0] : null;
        }

        public T GetStatic<T>(string fieldName)
        {
            switch (className + "." + fieldName)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity":
                    return As<T>(new AndroidJavaObject("android.app.Activity"));
                case "android.content.Context.UI_MODE_SERVICE":
                    return As<T>("uimode");
                case "android.content.res.Configuration.UI_MODE_TYPE_NORMAL":
                    return As<T>(1);
                case "android.content.res.Configuration.UI_MODE_TYPE_TELEVISION":
                    return As<T>(4);
                default:
                    return default(T);
            }
        }

        public T Call<T>(string methodName, params object[] args)
        {
            switch (className + "." + methodName)
            {
                case "android.app.Activity.getSystemService":
                    return As<T>(new AndroidJavaObject("android.app.UiModeManager"));
                case "android.app.UiModeManager.getCurrentModeType":
                    return As<T>(1);
                default:
                    return default(T);
            }
        }

        private static T As<T>(object result)
        {
            if (result is T typed)
            {
                return typed;
            }
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject("java.lang.Object", result);
            }
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}

// Stands in for the Unity engine (not rebuilt): Time, Application (paths and scenes), Screen and
// Input (set by the host), PlayerPrefs (ints kept in a file under persistentDataPath), Resources
// (what the host registers), Debug and WWW (local files, done at once).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, fixedTime;
        public static float fixedDeltaTime = 0.02f;
        public static float maximumDeltaTime = 1f / 3f;
        public static float timeScale = 1f;
        public static int frameCount;

        internal static void ResetClock()
        {
            time = deltaTime = fixedTime = 0f;
            fixedDeltaTime = 0.02f;
            maximumDeltaTime = 1f / 3f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "OilGame");
        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static int targetFrameRate = -1;
        public static string loadedLevelName = string.Empty;

        /// <summary>
        /// This stub only destroys the root objects not marked to keep and renames loadedLevelName;
        /// unlike Unity, it loads no scene content.
        /// </summary>
        public static void LoadLevel(string name) { Host.LoadLevel(name); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Here these are plain fields at 1024 by 768 that code may assign; Unity's are read-only
        /// and report the real screen.
        /// </summary>
        public static int width = 1024;
        public static int height = 768;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Touch[] current = new Touch[0];
        public static void SetTouches(params Touch[] touches) { current = touches; }
        public static int touchCount { get { return current.Length; } }
        public static Touch GetTouch(int index) { return current[index]; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values != null && loadedFrom == FilePath) return values;
                values = new Dictionary<string, int>();
                loadedFrom = FilePath;
                if (File.Exists(loadedFrom))
                    foreach (string line in File.ReadAllLines(loadedFrom))
                    {
                        int eq = line.LastIndexOf('=');
                        if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
                    }
                return values;
            }
        }

        internal static void Reload() { values = null; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out int v) ? v : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        /// <summary>
        /// This stub writes the file on every SetInt; Unity keeps the value in memory until Save or
        /// quit.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            var lines = new List<string>();
            foreach (var pair in Values) lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // Host side: what the player's build would hold under Resources/path.
        public static void Register(string path, Object asset) { assets[path] = asset; }
        internal static void Clear() { assets.Clear(); }

        public static Object Load(string path) { return assets.TryGetValue(path, out Object asset) ? asset : null; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Goes to the console like Log; Unity marks it as an error.
        /// </summary>
        public static void LogError(object message) { Console.WriteLine(message); }
    }

    // Reads a local path or file:// URL at once; bytes is empty when it can't be read, as in Unity.
    public class WWW
    {
        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
            try { bytes = File.ReadAllBytes(path); }
            catch (IOException) { bytes = new byte[0]; }
        }
        public byte[] bytes { get; private set; }
    }
}

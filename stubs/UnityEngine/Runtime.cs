// Stand-in for the Unity engine: time, input, screen, logging, prefs and other runtime services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>Simulated time: a fixed 1/60 s frame, never the clock.</summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time => (float)Engine.time;
        public static float unscaledTime => (float)Engine.unscaledTime;
        public static float realtimeSinceStartup => (float)Engine.unscaledTime;
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode { None, Space, Escape, E }

    /// <summary>Reads what the host set through Engine.</summary>
    public static class Input
    {
        public static Vector3 mousePosition => Engine.mousePosition;
        public static bool GetMouseButton(int button) => button == 0 && Engine.mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && Engine.mouseUp;
        public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
        /// <summary>
        /// This reads the same set as GetKey, so the two always agree, where Unity's GetKeyDown is
        /// true only in the frame the key goes down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class Debug
    {
        public static bool isDebugBuild => false;
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    /// <summary>
    /// Kept in memory and written through to the file named by PLAYER_PREFS (else playerprefs.txt in
    /// the working directory) on every Set; the file is read at first use. One line a key:
    /// "i" or "s", the key and the value, separated by tabs.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, (bool isInt, string value)> prefs;

        static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYER_PREFS");
                return string.IsNullOrEmpty(path) ? "playerprefs.txt" : path;
            }
        }

        static Dictionary<string, (bool isInt, string value)> Prefs
        {
            get
            {
                if (prefs != null)
                    return prefs;
                prefs = new Dictionary<string, (bool, string)>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length == 3)
                            prefs[parts[1]] = (parts[0] == "i", parts[2]);
                    }
                }
                return prefs;
            }
        }

        internal static void Forget() => prefs = null;

        static void Set(string key, bool isInt, string value)
        {
            Prefs[key] = (isInt, value);
            var lines = new List<string>();
            foreach (var pair in prefs)
                lines.Add((pair.Value.isInt ? "i" : "s") + "\t" + pair.Key + "\t" + pair.Value.value);
            File.WriteAllLines(FilePath, lines, new UTF8Encoding(false));
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            Prefs.TryGetValue(key, out var v) && v.isInt && int.TryParse(v.value, out int i) ? i : defaultValue;

        public static void SetInt(string key, int value) => Set(key, true, value.ToString());

        public static string GetString(string key, string defaultValue = "") =>
            Prefs.TryGetValue(key, out var v) && !v.isInt ? v.value : defaultValue;

        /// <summary>
        /// Tabs and line breaks are turned into spaces before storing, so GetString can give back a
        /// changed string, where Unity returns the string as it was set.
        /// </summary>
        public static void SetString(string key, string value) => Set(key, false, value.Replace('\t', ' ').Replace('\n', ' '));

        public static void DeleteAll()
        {
            Prefs.Clear();
            File.Delete(FilePath);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// <summary>Builds the scene at once, in place of every loaded scene.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);

        /// <summary>Builds the scene on the next frame; the operation is done from then.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Engine.LoadSceneAsync(sceneName);

        public static AsyncOperation UnloadSceneAsync(string sceneName) => Engine.UnloadSceneAsync(sceneName);
    }
}

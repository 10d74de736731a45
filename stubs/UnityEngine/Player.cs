// Stands in for the Unity engine: scenes, resources, input, time, screen, application settings and prefs.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestScene(Engine.SceneIndex(sceneName)); }
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }
        public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.activeScene }; }
    }
}

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Engine.prefabs.TryGetValue(path, out GameObject prefab) ? prefab : null; }
    }

    public static class Input
    {
        internal static readonly bool[] down = new bool[3], up = new bool[3];
        public static Vector3 mousePosition;
        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }
        internal static void Clear() { System.Array.Clear(down); System.Array.Clear(up); }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at one sixtieth of a second, whereas Unity reports the real length of the last
        /// frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Starts at 1920 by 1080 and only the host can change it; Unity reports the real window
        /// size.
        /// </summary>
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static void Quit() { Engine.QuitCalled = true; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    /// <summary>Integer prefs kept as "key=value" lines in the file the host names.</summary>
    public static class PlayerPrefs
    {
        static string file;
        internal static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int>();

        internal static void Open(string path)
        {
            file = path;
            values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }

        public static void Save()
        {
            if (file == null) return;
            List<string> lines = new List<string>();
            foreach (var pair in values) lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(file, lines);
        }
    }
}

// Stand-in for Unity's engine services: Time, Debug, PlayerPrefs, Input, Screen, Cursor,
// Application, SceneManager, and the Inspector attributes. PlayerPrefs live in memory and Save
// writes them to a file when the host names one (PlayerPrefs.FilePath), read back at the next start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f, scaledTime, unscaledDelta, unscaledTotal;
        internal static bool inFixedStep;
        public static float timeScale { get => scale; set => scale = value; }
        public static float time => scaledTime;
        public static float unscaledTime => unscaledTotal;
        public static float deltaTime => inFixedStep ? Host.FixedStep : unscaledDelta * scale;
        internal static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDelta = dt;
            unscaledTotal += dt;
            scaledTime += dt * scale;
        }

        internal static void Reset() { scale = 1f; scaledTime = 0; unscaledDelta = 0; unscaledTotal = 0; frameCount = 0; }
    }

    public static class Debug
    {
        /// <summary>The log is not printed; errors go to the error stream.</summary>
        public static void Log(object message) { }
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        static bool loaded;
        static string path;

        /// <summary>Where Save writes; the saved values are read back from it. Set by the host.</summary>
        public static string FilePath
        {
            get => path;
            set { path = value; loaded = false; }
        }

        static void Load()
        {
            if (loaded) return;
            loaded = true;
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.LastIndexOf('=');
                if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) ints[line.Substring(0, eq)] = v;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { Load(); return ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Load(); ints[key] = value; }

        public static void Save()
        {
            Load();
            if (path != null) File.WriteAllLines(path, ints.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + "=" + p.Value));
        }

        internal static void Reset() { ints.Clear(); loaded = false; path = null; }
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; internal set; }
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Application
    {
        public static string LastOpenedURL { get; private set; }
        public static bool QuitRequested { get; private set; }
        public static void OpenURL(string url) => LastOpenedURL = url;
        public static void Quit() => QuitRequested = true;
        internal static void Reset() { LastOpenedURL = null; QuitRequested = false; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public int order; public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute { public int order; public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => Host.ActiveScene;
        public static void LoadScene(string sceneName) => Host.RequestLoad(sceneName);
        public static void LoadScene(int sceneBuildIndex) => Host.RequestLoad(sceneBuildIndex);
        public static void LoadSceneAsync(string sceneName) => Host.RequestLoad(sceneName);
        public static void LoadSceneAsync(int sceneBuildIndex) => Host.RequestLoad(sceneBuildIndex);
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>The events sent, kept so a run or a test can read them.</summary>
        public static readonly List<(string name, IDictionary<string, object> data)> Sent = new List<(string, IDictionary<string, object>)>();
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) => Sent.Add((customEventName, eventData));
    }
}

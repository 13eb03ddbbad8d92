// Stand-in for the Unity engine: Application (levels, version, paths), AsyncOperation, Time, Screen, SystemInfo, PlayerPrefs, Debug.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static string version => Engine.Version;
        public static string persistentDataPath => Engine.PersistentDataPath;
        public static int loadedLevel => Engine.LoadedLevel;
        public static string loadedLevelName => Engine.LoadedLevelName;

        public static void LoadLevel(int index) => Engine.RequestLoad(index);

        public static void LoadLevel(string name)
        {
            int index = Engine.SceneIndex(name);
            if (index < 0) Debug.LogError($"Level '{name}' couldn't be loaded because it has not been added to the scene list.");
            else Engine.RequestLoad(index);
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            if (index < 0 || index >= Engine.Scenes.Count)
            {
                Debug.LogError($"Level {index} couldn't be loaded because it has not been added to the scene list.");
                return null;
            }
            var op = new AsyncOperation(index);
            Engine.AddLoad(op);
            return op;
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            int index = Engine.SceneIndex(name);
            if (index >= 0) return LoadLevelAsync(index);
            Debug.LogError($"Level '{name}' couldn't be loaded because it has not been added to the scene list.");
            return null;
        }

        /// <summary>
        /// Unity opens the address in the browser, while this stub only logs it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        /// <summary>
        /// Unity closes the player, while here the run goes on after the log line.
        /// </summary>
        public static void Quit() => Debug.Log("Application.Quit");
    }

    /// <summary>A background level load: progress climbs to 0.9 over a few frames, then the level is built at the end of a
    /// frame once allowSceneActivation is true.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal readonly int level;

        internal AsyncOperation(int level) { this.level = level; }

        public bool isDone { get; private set; }
        public float progress { get; private set; }
        public bool allowSceneActivation { get; set; } = true;

        internal bool ReadyToActivate => progress >= 0.9f && allowSceneActivation;

        internal void Advance() => progress = Math.Min(0.9f, progress + 0.3f);

        internal void Finish()
        {
            progress = 1f;
            isDone = true;
        }

        internal static AsyncOperation Done()
        {
            var op = new AsyncOperation(-1);
            op.Finish();
            return op;
        }
    }

    public static class Time
    {
        /// <summary>Seconds of the frame clock: frames run × Engine.FrameTime.</summary>
        public static float time => (float)(Engine.frameCount * (double)Engine.FrameTime);
        /// <summary>
        /// Every frame lasts exactly Engine.FrameTime here, whereas Unity measures the real time
        /// between frames.
        /// </summary>
        public static float deltaTime => Engine.FrameTime;
        public static int frameCount => Engine.frameCount;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720 in this stub, while Unity reports the actual screen or
        /// window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This stub gives one fixed identifier on every run, where Unity returns one per device.
        /// </summary>
        public static string deviceUniqueIdentifier => "standin-device-0001";
    }

    /// <summary>Player preferences, kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteKey(string key) => values.Remove(key);
        internal static void Clear() => values.Clear();
    }

    /// <summary>The console: everything goes to standard output.</summary>
    public static class Debug
    {
        private static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => Console.WriteLine(Text(message));
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + Text(message));
        public static void LogError(object message) => Console.WriteLine("Error: " + Text(message));
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }
}

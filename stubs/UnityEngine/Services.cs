// Stand-in for the Unity engine (UnityEngine): Time, Debug, Application, Screen, Random, PlayerPrefs and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Simulated engine services: a clock that the player advances by hand, console logging that
    /// the player also records, fixed platform, screen and network values, a fixed-seed random
    /// generator and preferences kept in a JSON file under the persistent data path.
    /// </summary>
    public static class Time
    {
        internal static double s_time;
        static float s_deltaTime;
        static int s_frameCount;

        public static float time { get { return (float)s_time; } }
        public static float deltaTime { get { return s_deltaTime; } }
        /// <summary>
        /// Returns the same advanced clock as time, unlike Unity, where this is real wall-clock
        /// time since startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_time; } }
        public static int frameCount { get { return s_frameCount; } }
        public static float timeScale { get; set; }

        static Time()
        {
            timeScale = 1f;
        }

        internal static void Advance(float dt)
        {
            s_deltaTime = dt;
            s_time += dt;
            s_frameCount++;
        }

        internal static void Reset()
        {
            s_time = 0;
            s_deltaTime = 0f;
            s_frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Write("Log", message);
        }

        public static void LogError(object message)
        {
            Write("Error", message);
        }

        public static void LogException(Exception exception)
        {
            UnityPlayer.exceptions.Add(exception);
            Write("Exception", exception);
        }

        static void Write(string kind, object message)
        {
            string line = kind + ": " + (message == null ? "Null" : message.ToString());
            UnityPlayer.AddLog(line);
            Console.WriteLine(line);
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static string persistentDataPath
        {
            get { return UnityPlayer.persistentDataPath; }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            UnityPlayer.quitRequested = true;
        }
    }

    public static class Screen
    {
        public static int width
        {
            // Always 1024 by 768 here, unlike Unity, which reports the actual screen or window
            // size.
            get { return 1024; }
        }

        public static int height
        {
            get { return 768; }
        }
    }

    public static class Random
    {
        /// <summary>
        /// Fixed seed 1, restored by Reset, so every run draws the same sequence, unlike Unity,
        /// which seeds itself differently on each start.
        /// </summary>
        static System.Random s_random = new System.Random(1);

        public static float Range(float min, float max)
        {
            return min + (float)s_random.NextDouble() * (max - min);
        }

        public static int Range(int min, int max)
        {
            return max <= min ? min : s_random.Next(min, max);
        }

        internal static void Reset()
        {
            s_random = new System.Random(1);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_values;
        static bool s_dirty;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return s_values;
            }
        }

        internal static void Reload()
        {
            if (s_dirty)
            {
                Save();
            }
            s_values = null;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            JsonElement v;
            return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            JsonElement v;
            return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, JsonSerializer.SerializeToElement(value));
        }

        public static void SetString(string key, string value)
        {
            Set(key, JsonSerializer.SerializeToElement(value));
        }

        static void Set(string key, JsonElement value)
        {
            Values[key] = value;
            s_dirty = true;
        }

        public static void Save()
        {
            s_dirty = false;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}

// Stand-in for the Unity engine (UnityEngine): attributes, Debug, Time, Input, Application and PlayerPrefs. Not the real engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class MissingReferenceException(string message) : Exception(message)
    {
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard error, not to Unity's console or player log.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public static class Time
    {
        internal static double now;

        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            (now, deltaTime, fixedDeltaTime, frameCount) = (0, 0f, 0.02f, 0);
        }
    }

    /// <summary>
    /// This stub has only seven keys; Unity's KeyCode has many more members.
    /// </summary>
    public enum KeyCode
    {
        Escape = 27,
        G = 103,
        H = 104,
        U = 117,
        Y = 121,
        Home = 278,
        Menu = 319
    }

    public static class Input
    {
        static HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly bool[] held = new bool[3], pendingDown = new bool[3], pendingUp = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];

        /// <summary>Stand-in only (host): the key goes down during the next frame and up during the one after.</summary>
        public static void PressKey(KeyCode key) => pending.Add(key);

        /// <summary>Stand-in only (host): holds or releases a mouse button (0 left, 1 right, 2 middle).</summary>
        public static void SetMouseButton(int button, bool held)
        {
            if (Input.held[button] != held)
            {
                (held ? pendingDown : pendingUp)[button] = true;
            }
            Input.held[button] = held;
        }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => button >= 0 && button < 3 && mouseDown[button];
        public static bool GetMouseButton(int button) => button >= 0 && button < 3 && held[button];
        public static bool GetMouseButtonUp(int button) => button >= 0 && button < 3 && mouseUp[button];

        internal static void BeginFrame()
        {
            (down, pending) = (pending, down);
            Array.Copy(pendingDown, mouseDown, 3);
            Array.Copy(pendingUp, mouseUp, 3);
            Array.Clear(pendingDown);
            Array.Clear(pendingUp);
        }

        internal static void EndFrame()
        {
            down.Clear();
            Array.Clear(mouseDown);
            Array.Clear(mouseUp);
        }

        internal static void Reset()
        {
            foreach (HashSet<KeyCode> set in new[] { pending, down })
            {
                set.Clear();
            }
            foreach (bool[] flags in new[] { held, pendingDown, pendingUp, mouseDown, mouseUp })
            {
                Array.Clear(flags);
            }
        }
    }

    /// <summary>
    /// Unity's enum also has ReachableViaCarrierDataNetwork, which this stub lacks.
    /// </summary>
    public enum NetworkReachability
    {
        NotReachable, ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>Stand-in only: set by Quit(); the host reads it and stops.</summary>
        public static bool quitRequested;

        /// <summary>
        /// Settable here and fixed at the local network unless a host changes it; Unity's property
        /// is read-only and reports the device's connection.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void Quit()
        {
            quitRequested = true;
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Keeps only ints and strings, in a JSON file; Unity's PlayerPrefs also stores floats and has
    /// HasKey and DeleteKey.
    /// </summary>
    public static class PlayerPrefs
    {
        internal sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { WriteIndented = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
        static string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Paradigm", "PlayerPrefs.json");
        static Store store;
        static bool changed;

        /// <summary>Stand-in only: the file the profile is kept in. Setting it writes what is pending and reloads from the new file on next use.</summary>
        public static string FilePath
        {
            set
            {
                SaveChanged();
                filePath = value;
                store = null;
            }
        }

        static Store Data
        {
            get
            {
                if (store == null)
                {
                    store = new Store();
                    try
                    {
                        if (File.Exists(filePath))
                        {
                            store = JsonSerializer.Deserialize<Store>(File.ReadAllText(filePath), options) ?? new Store();
                        }
                    }
                    catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
                    {
                        Debug.LogWarning("PlayerPrefs: could not read " + filePath + ": " + e.Message);
                    }
                }
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.Ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.Strings.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetInt(string key, int value) => Set(key, () => Data.Ints[key] = value);
        public static void SetString(string key, string value) => Set(key, () => Data.Strings[key] = value ?? "");

        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }

        public static void Save()
        {
            changed = false;
            try
            {
                string full = Path.GetFullPath(filePath);
                Directory.CreateDirectory(Path.GetDirectoryName(full));
                File.WriteAllText(full, JsonSerializer.Serialize(Data, options));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Debug.LogError("PlayerPrefs: could not write " + filePath + ": " + e.Message);
            }
        }

        static void Set(string key, Action store)
        {
            Data.Ints.Remove(key);
            Data.Strings.Remove(key);
            store();
            changed = true;
        }

        /// <summary>Stand-in only (engine loop): the changes of a frame are written once, at its end.</summary>
        internal static void SaveChanged()
        {
            if (changed)
            {
                Save();
            }
        }
    }
}

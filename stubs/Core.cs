// Stand-in for the Unity engine (UnityEngine): attributes, Debug, Time, Input, Application and PlayerPrefs. Not the real engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute(string header) : Attribute
    {
        public readonly string header = header;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute(float min, float max) : Attribute
    {
        public readonly float min = min, max = max;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute(int minLines = 3, int maxLines = 3) : Attribute
    {
        public readonly int minLines = minLines, maxLines = maxLines;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute(string tooltip) : Attribute
    {
        public readonly string tooltip = tooltip;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent(Type requiredComponent) : Attribute
    {
        public Type m_Type0 = requiredComponent;
    }

    public class MissingReferenceException(string message) : Exception(message)
    {
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public static class Time
    {
        internal static double now;

        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Reset()
        {
            (now, deltaTime, unscaledDeltaTime, fixedDeltaTime, frameCount, timeScale) = (0, 0f, 0f, 0.02f, 0, 1f);
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Home = 278,
        Menu = 319,
        Mouse0 = 323
    }

    public static class Input
    {
        static HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), released = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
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

        public static bool GetKeyDown(KeyCode key) => down.Contains(key) || (key == KeyCode.Mouse0 && mouseDown[0]);
        public static bool GetKey(KeyCode key) => down.Contains(key) || (key == KeyCode.Mouse0 && held[0]);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key) || (key == KeyCode.Mouse0 && mouseUp[0]);
        public static bool GetMouseButtonDown(int button) => button >= 0 && button < 3 && mouseDown[button];
        public static bool GetMouseButton(int button) => button >= 0 && button < 3 && held[button];
        public static bool GetMouseButtonUp(int button) => button >= 0 && button < 3 && mouseUp[button];

        internal static void BeginFrame()
        {
            (down, pending) = (pending, down);
            (up, released) = (released, up);
            Array.Copy(pendingDown, mouseDown, 3);
            Array.Copy(pendingUp, mouseUp, 3);
            Array.Clear(pendingDown);
            Array.Clear(pendingUp);
        }

        internal static void EndFrame()
        {
            released.UnionWith(down);
            down.Clear();
            up.Clear();
            Array.Clear(mouseDown);
            Array.Clear(mouseUp);
        }

        internal static void Reset()
        {
            foreach (HashSet<KeyCode> set in new[] { pending, down, released, up })
            {
                set.Clear();
            }
            foreach (bool[] flags in new[] { held, pendingDown, pendingUp, mouseDown, mouseUp })
            {
                Array.Clear(flags);
            }
        }
    }

    public enum NetworkReachability
    {
        NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>Stand-in only: set by Quit(); the host reads it and stops.</summary>
        public static bool quitRequested;

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool isPlaying => true;

        public static void Quit()
        {
            quitRequested = true;
            PlayerPrefs.Save();
        }
    }

    public static class PlayerPrefs
    {
        internal sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { WriteIndented = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
        static string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Paradigm", "PlayerPrefs.json");
        static Store store;

        /// <summary>Stand-in only: the file the profile is kept in. Setting it reloads from that file on next use.</summary>
        public static string FilePath
        {
            get => filePath;
            set
            {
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
        public static float GetFloat(string key, float defaultValue = 0f) => Data.Floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.Strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static bool HasKey(string key) => Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key) || Data.Strings.ContainsKey(key);

        public static void SetInt(string key, int value) => Set(key, () => Data.Ints[key] = value);
        public static void SetFloat(string key, float value) => Set(key, () => Data.Floats[key] = value);
        public static void SetString(string key, string value) => Set(key, () => Data.Strings[key] = value ?? "");
        public static void DeleteKey(string key) => Set(key, null);

        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }

        public static void Save()
        {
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
            Data.Floats.Remove(key);
            Data.Strings.Remove(key);
            store?.Invoke();
            Save();
        }
    }
}

// Stand-in for Unity's core services: Time (fixed step of 0.02 s), Debug (one line per message on
// standard output), Application, PlayerPrefs (kept in a file under persistentDataPath), Resources
// (reads the copied src/Resources), Input and Screen (set by the host), RemoteSettings (a key/value
// file in StreamingAssets), coroutine yield types, WWW on local paths and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using StandIn;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Always 0.02 seconds in this stub, so every frame advances the clock by the same amount;
        /// Unity's deltaTime is the measured duration of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static float time { get; internal set; }
        /// <summary>
        /// Equals the game clock here, unlike Unity, where it is real elapsed time unaffected by
        /// time scale.
        /// </summary>
        public static float realtimeSinceStartup => time;
    }

    public static class Debug
    {
        /// <summary>Where the log goes; the host and the tests may point it elsewhere.</summary>
        public static TextWriter Out = Console.Out;

        static void Write(string mark, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            // Line breaks become a literal \n so each message stays on one output line; Unity's
            // console keeps multi-line messages.
            Out.WriteLine(mark + text.Replace("\r", "").Replace("\n", "\\n"));
        }

        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception.GetType().Name + ": " + exception.Message + " " + FirstFrame(exception));
        /// <summary>
        /// Only logs a line here, whereas Unity pauses the Editor.
        /// </summary>
        public static void Break() => Write("", "Debug.Break");

        static string FirstFrame(Exception e)
        {
            string trace = e.StackTrace ?? string.Empty;
            int end = trace.IndexOf('\n');
            return (end < 0 ? trace : trace.Substring(0, end)).Trim();
        }
    }

    public static class Application
    {
        static string _persistentDataPath;

        /// <summary>Set by the host (--data); a per-user folder otherwise.</summary>
        public static string persistentDataPath
        {
            get => _persistentDataPath ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), identifier);
            set { _persistentDataPath = value; PlayerPrefs.Reset(); }
        }

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string identifier { get; set; } = "game";
        /// <summary>
        /// Fixed at false in this stub; Unity gives true when running in the Editor.
        /// </summary>
        public static bool isEditor => false;
        public static string loadedLevelName => Engine.ActiveSceneName;

        /// <summary>
        /// Only writes the URL to the log; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Out.WriteLine("OpenURL: " + url);

        public static void Quit()
        {
            PlayerPrefs.Save();
            Engine.QuitRequested = true;
        }
    }

    /// <summary>Kept in PlayerPrefs.json under persistentDataPath; a restart keeps it.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> _values;
        static bool _dirty;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (_values != null) return _values;
                _values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
                    {
                        string kind = p.Value[0].GetString();
                        JsonElement v = p.Value[1];
                        _values[p.Name] = kind == "i" ? v.GetInt32() : kind == "f" ? v.GetSingle() : (object)v.GetString();
                    }
                }
                return _values;
            }
        }

        internal static void Reset()
        {
            _values = null;
            _dirty = false;
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            _dirty = true;
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) _dirty = true;
        }

        public static void DeleteAll()
        {
            Values.Clear();
            _dirty = true;
        }

        public static void Save()
        {
            if (!_dirty) return;
            var json = new Dictionary<string, object[]>();
            foreach (KeyValuePair<string, object> pair in Values)
                json[pair.Key] = new[] { pair.Value is int ? "i" : pair.Value is float ? "f" : "s", pair.Value };
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(json));
            _dirty = false;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        /// <summary>A text file of the copied src/Resources, by name without extension.</summary>
        public static Object Load(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            if (!Directory.Exists(dir)) return null;
            // Gives a TextAsset built from the first file whose name matches with any extension;
            // Unity's Load returns assets of any type, not only text.
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            return null;
        }

        public static Object[] FindObjectsOfTypeAll(Type type) => Engine.FindObjects(type, true);
    }

    public enum KeyCode
    {
        None, Escape, Z, Space, Return
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// Always 0 here; Unity reports the current touches.
        /// </summary>
        public static int touchCount => 0;
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
        /// <summary>
        /// Always false in this stub, unlike Unity, which reports the button press.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => false;
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
        /// <summary>
        /// Fixed at 1080 by 1920 here; Unity reports the real screen size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    /// <summary>
    /// Unity's remote-config service. Values come from RemoteSettings.txt (key=value lines) in
    /// StreamingAssets; a missing key gives the caller's default. Updated fires once after the first
    /// frame, as when a fetch completes.
    /// </summary>
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        static Dictionary<string, string> _values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (_values != null) return _values;
                _values = new Dictionary<string, string>();
                string file = Path.Combine(Application.streamingAssetsPath, "RemoteSettings.txt");
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0 && !line.StartsWith("#")) _values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                    }
                return _values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
            => Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f)
            => Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;

        /// <summary>
        /// Does nothing in this stub; Unity starts a fetch of the settings.
        /// </summary>
        public static void ForceUpdate() { }

        internal static void FireUpdated() => Updated?.Invoke();

        internal static void Reset()
        {
            Updated = null;
            _values = null;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator>();
        internal bool done;
        internal int resumeFrame;
        internal float resumeTime;
        internal Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    /// <summary>Reads local files only (the streaming assets); the read is done at once.</summary>
    public class WWW : IDisposable
    {
        public string text { get; }
        public string error { get; }

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (File.Exists(path)) text = File.ReadAllText(path);
            else error = "File not found: " + path;
        }

        public void Dispose() { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public abstract class PropertyAttribute : Attribute { }

    public sealed class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;

        public HeaderAttribute(string header) { this.header = header; }
    }

    public sealed class SpaceAttribute : PropertyAttribute
    {
        public readonly float height;

        public SpaceAttribute() { height = 8f; }
        public SpaceAttribute(float height) { this.height = height; }
    }

    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public readonly string menuItem;

        public ContextMenu(string itemName) { menuItem = itemName; }
    }
}

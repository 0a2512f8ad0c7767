// Stand-in for the Unity engine's static services: Time, Debug, Application, PlayerPrefs,
// Resources, SystemInfo, Screen, Input, QualitySettings, RenderSettings and the inspector
// attributes. PlayerPrefs and persistentDataPath live under one data folder the host sets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed at one sixtieth of a second, whereas Unity measures the time the last frame took.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Error(message?.ToString());
        public static void LogException(Exception e) => Error(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        static void Error(string text)
        {
            Runtime.errors.Add(text);
            Console.WriteLine(text);
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum SystemLanguage { Dutch = 6, English = 10, French = 14, German = 15, Unknown = 42 }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class Application
    {
        internal static string dataFolder = Path.Combine(Directory.GetCurrentDirectory(), "userdata");
        /// <summary>
        /// Always LinuxPlayer here, whatever system runs the code.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath
        {
            get { var p = Path.Combine(dataFolder, "persistent"); Directory.CreateDirectory(p); return p; }
        }
        public static SystemLanguage systemLanguage
        {
            get
            {
                // Only four languages map to enum values; any other culture, including one Unity
                // would name, gives Unknown.
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "nl": return SystemLanguage.Dutch;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "en": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string File => Path.Combine(Application.dataFolder, "prefs.json");
        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = System.IO.File.Exists(File) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, object>();
                return prefs;
            }
        }
        internal static void Reload() => prefs = null;

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is long l ? (int)l : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = (long)value;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Prefs[key] = value;
        public static void DeleteAll() => Prefs.Clear();
        /// <summary>
        /// Values reach the file only through Save; Unity also writes PlayerPrefs when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.dataFolder);
            System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(Prefs));
        }
    }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset(string text) { content = text; }
        public string text => content;
        public override string ToString() => content;
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type systemTypeInstance)
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (systemTypeInstance == typeof(TextAsset))
            {
                var file = Directory.Exists(folder) ? Directory.GetFiles(folder, path + ".*").FirstOrDefault() : null;
                return file == null ? null : new TextAsset(System.IO.File.ReadAllText(file)) { name = path };
            }
            // Any type but TextAsset gets a new empty instance named after the path and loaded
            // from nowhere, so no asset is ever missing; Unity returns null for a path it cannot
            // find.
            var asset = (Object)Activator.CreateInstance(systemTypeInstance == typeof(Texture) ? typeof(Texture2D) : systemTypeInstance, true);
            asset.name = Path.GetFileName(path);
            return asset;
        }
        /// <summary>
        /// Returns an operation at once without unloading anything.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public static class SystemInfo
    {
        /// <summary>
        /// deviceUniqueIdentifier gives the machine name, and the model and type are fixed values,
        /// not read from the device as in Unity.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.MachineName;
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string deviceModel => "PC";
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height start at 1920 by 1080 and change only when set internally, not with a
        /// real window.
        /// </summary>
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public enum KeyCode { None = 0, Tab = 9, RightShift = 303, LeftShift = 304 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static Vector3 mouse;
        internal static readonly HashSet<int> buttons = new HashSet<int>(), buttonsDown = new HashSet<int>(), buttonsUp = new HashSet<int>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly List<Touch> touches = new List<Touch>();

        public static Vector3 mousePosition => mouse;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        public static bool GetMouseButton(int button) => buttons.Contains(button);
        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
        public static bool GetMouseButtonUp(int button) => buttonsUp.Contains(button);

        internal static void Reset()
        {
            mouse = Vector3.zero;
            buttons.Clear(); keys.Clear(); axes.Clear(); touches.Clear();
            EndFrame();
        }

        // the one-frame states end with the frame they were set for
        internal static void EndFrame()
        {
            buttonsDown.Clear(); buttonsUp.Clear(); keysDown.Clear(); keysUp.Clear();
        }
    }

    public static class QualitySettings
    {
        public static int level { get; private set; }
        /// <summary>
        /// Only stores the index; no quality settings are applied, and applyExpensiveChanges is
        /// ignored.
        /// </summary>
        public static void SetQualityLevel(int index) => level = index;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = Color.white;
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.SceneManagement { internal static class SceneNamespace { } }

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> persistent = new List<Delegate>();
        internal readonly List<Delegate> runtime = new List<Delegate>();
        internal IEnumerable<Delegate> Calls => persistent.Concat(runtime).ToList();
        public void RemoveAllListeners() => runtime.Clear();
        internal UnityEventBase CopyPersistent()
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.persistent.AddRange(persistent);
            return copy;
        }
        // a listener wired in the scene (the host's stand-in of the inspector's persistent calls)
        internal void AddPersistent(Delegate call) => persistent.Add(call);
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => runtime.Add(call);
        public void Invoke()
        {
            foreach (UnityAction a in Calls) a();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => runtime.Add(call);
        public void Invoke(T0 arg0)
        {
            foreach (var d in Calls)
            {
                if (d is UnityAction<T0> a) a(arg0);
                else ((UnityAction)d)();
            }
        }
    }
}

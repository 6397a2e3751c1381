// Stand-in for the Unity engine's runtime services: Time, Debug, Application, PlayerPrefs, Resources, JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static partial class Time
    {
        static float scaledDelta, unscaledDelta;
        internal static bool inFixedStep;
        public static float deltaTime => inFixedStep ? fixedDeltaTime : scaledDelta;
        public static float unscaledDeltaTime => unscaledDelta;
        /// <summary>
        /// Unsmoothed in this stub: the same as the scaled delta time, where the engine averages it
        /// over recent frames.
        /// </summary>
        public static float smoothDeltaTime => scaledDelta;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => timeScale == 0 ? fixedDeltaTime : fixedDeltaTime / timeScale;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float frame)
        {
            frameCount++;
            unscaledDelta = frame;
            scaledDelta = Math.Min(frame, maximumDeltaTime) * timeScale;
            time += scaledDelta;
            unscaledTime += frame;
            // Real time advances only by the frame lengths passed in here, unlike the engine,
            // which reads the clock.
            realtimeSinceStartup += frame;
        }
        internal static void Reset()
        {
            scaledDelta = unscaledDelta = 0; time = unscaledTime = realtimeSinceStartup = fixedTime = 0;
            timeScale = 1; fixedDeltaTime = 0.02f; frameCount = 0;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static partial class Debug
    {
        static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            string trace = type == LogType.Log ? "" : Environment.StackTrace;
            Console.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text);
            Application.RaiseLog(text, trace, type);
        }
        public static void Log(object message) => Write(LogType.Log, message);
        /// <summary>
        /// The context object is ignored here; the engine uses it to highlight that object in the
        /// editor when the message is selected.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogException(Exception e) => Write(LogType.Exception, e);
        public static void LogException(Exception e, Object context) => Write(LogType.Exception, e);
        /// <summary>
        /// These draw nothing in this stub; the engine draws the lines in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string condition, string trace, LogType type) => logMessageReceived?.Invoke(condition, trace, type);

        /// <summary>Folder of the saves: the setting GAME_PERSISTENT_DATA_PATH, else .data/persistent under the working directory.</summary>
        public static string persistentDataPath => Folder("GAME_PERSISTENT_DATA_PATH", "persistent");
        /// <summary>Folder of the game's data: the setting GAME_DATA_PATH, else .data/data under the working directory.</summary>
        public static string dataPath => Folder("GAME_DATA_PATH", "data");
        static string Folder(string setting, string name)
        {
            var path = Environment.GetEnvironmentVariable(setting);
            if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), ".data", name);
            Directory.CreateDirectory(path);
            return path.Replace('\\', '/');
        }
        /// <summary>
        /// Read from the GAME_VERSION environment setting, else 1.0.0; the engine takes it from the
        /// project's player settings.
        /// </summary>
        public static string version => Environment.GetEnvironmentVariable("GAME_VERSION") ?? "1.0.0";
        public static SystemLanguage systemLanguage =>
            Enum.TryParse(System.Globalization.CultureInfo.CurrentCulture.EnglishName.Split(' ')[0], out SystemLanguage l) ? l : SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static bool isEditor => false;
    }

    /// <summary>The engine's player preferences, kept as JSON in PlayerPrefs.json under Application.persistentDataPath.</summary>
    public static partial class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(loadedFrom) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(loadedFrom)) : new Dictionary<string, object>();
                }
                return values;
            }
        }
        /// <summary>
        /// Every set writes the whole file at once, where the engine keeps changes in memory until
        /// Save or quitting.
        /// </summary>
        static void Set(string key, object v) { Values[key] = v; Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) && (v is double || v is long) ? Convert.ToSingle(v) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
    }

    /// <summary>The game's Resources folders: the assets the start registers under their paths (no art ships with the
    /// scripts, so those are blank placeholders); any other path finds nothing. A fresh start empties them.</summary>
    public static partial class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static Resources() { FrameLoop.Resetting += assets.Clear; }

        /// <summary>Puts an asset in the folders under its path (without extension), as the project's Resources hold it.</summary>
        public static void Register(string path, Object asset) => assets[path] = asset;
        public static Object Load(string path) => path != null && assets.TryGetValue(path, out var asset) && asset ? asset : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        public static Object Load(string path, Type systemTypeInstance) => systemTypeInstance.IsInstanceOfType(Load(path)) ? Load(path) : null;
        public static T[] LoadAll<T>(string path) where T : Object =>
            assets.Where(a => (a.Key == path || a.Key.StartsWith(path.TrimEnd('/') + "/")) && a.Value is T && a.Value).Select(a => (T)a.Value).ToArray();
    }

    /// <summary>The engine's JSON: public and [SerializeField] fields only, as JsonUtility does; handed on to Newtonsoft.Json.</summary>
    public static partial class JsonUtility
    {
        class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var list = new List<MemberInfo>();
                for (var t = objectType; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !IsEngineObject(f.FieldType))
                            list.Add(f);
                return list;
            }
            /// <summary>
            /// Fields holding engine objects, or arrays or lists of them, are left out; Unity
            /// writes such references as instance IDs.
            /// </summary>
            static bool IsEngineObject(Type t)
            {
                if (t.IsArray) t = t.GetElementType();
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
                return typeof(Object).IsAssignableFrom(t);
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                if (c.DefaultCreator == null && !objectType.IsAbstract) c.DefaultCreator = () => Activator.CreateInstance(objectType, true);
                return c;
            }
        }
        /// <summary>
        /// Newtonsoft also writes dictionary fields, which the engine's JsonUtility skips.
        /// </summary>
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore,
        };
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + "'.");
            return JsonConvert.DeserializeObject(json, type, settings);
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, settings);
    }
}

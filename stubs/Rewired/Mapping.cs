// Stand-in for Rewired (input library): keyboard and mouse maps and the user data store that saves them to a file.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Rewired
{
    public class ActionElementMap
    {
        public string actionDescriptiveName { get; }
        public ActionElementMap(string actionDescriptiveName) { this.actionDescriptiveName = actionDescriptiveName; }
    }

    public abstract class ControllerMap
    {
        public IList<ActionElementMap> ButtonMaps { get; } = new List<ActionElementMap>();
        public int categoryId { get; internal set; }
        public int layoutId { get; internal set; }
    }

    public class KeyboardMap : ControllerMap { }

    public class MouseMap : ControllerMap
    {
        public IList<ActionElementMap> AxisMaps { get; } = new List<ActionElementMap>();
    }

    /// <summary>
    /// The default maps stand for the editor data of Rewired's Input Manager (empty unless filled through DefaultMap).
    /// The player's maps are the ones loaded by the user data store, else copies of the defaults; a saved-or-default
    /// map is a new copy of the player's map, which is saved only once it is added to the player.
    /// </summary>
    public sealed class MappingHelper
    {
        readonly Dictionary<string, ControllerMap> defaults = new Dictionary<string, ControllerMap>();
        internal readonly Dictionary<string, ControllerMap> saved = new Dictionary<string, ControllerMap>();
        internal bool loaded;

        public KeyboardMap GetKeyboardMapInstance(int categoryId, int layoutId) => Copy(DefaultMap<KeyboardMap>(categoryId, layoutId));
        public MouseMap GetMouseMapInstance(int categoryId, int layoutId) => Copy(DefaultMap<MouseMap>(categoryId, layoutId));
        public KeyboardMap GetKeyboardMapInstanceSavedOrDefault(int controllerId, int categoryId, int layoutId) => SavedOrDefault<KeyboardMap>(controllerId, categoryId, layoutId);
        public MouseMap GetMouseMapInstanceSavedOrDefault(int controllerId, int categoryId, int layoutId) => SavedOrDefault<MouseMap>(controllerId, categoryId, layoutId);

        /// <summary>For tests and the start (not in Rewired): the default map of a kind, to fill as the editor data would.</summary>
        public T DefaultMap<T>(int categoryId, int layoutId) where T : ControllerMap, new()
        {
            string key = typeof(T).Name + "/" + categoryId + "/" + layoutId;
            if (!defaults.TryGetValue(key, out var map)) defaults[key] = map = new T { categoryId = categoryId, layoutId = layoutId };
            return (T)map;
        }

        T SavedOrDefault<T>(int controllerId, int categoryId, int layoutId) where T : ControllerMap, new()
        {
            // The user data store loads the player's saved maps when Rewired starts, before they are first read.
            if (!loaded) { loaded = true; ReInput.userDataStore.Load(); }
            string key = Key(typeof(T), controllerId, categoryId, layoutId);
            if (!saved.TryGetValue(key, out var map)) saved[key] = map = Copy(DefaultMap<T>(categoryId, layoutId));
            return Copy((T)map);
        }

        internal static string Key(System.Type kind, int controllerId, int categoryId, int layoutId) => kind.Name + "/" + controllerId + "/" + categoryId + "/" + layoutId;

        static T Copy<T>(T source) where T : ControllerMap, new()
        {
            var copy = new T { categoryId = source.categoryId, layoutId = source.layoutId };
            foreach (var m in source.ButtonMaps) copy.ButtonMaps.Add(m);
            if (source is MouseMap mouse) foreach (var m in mouse.AxisMaps) ((MouseMap)(object)copy).AxisMaps.Add(m);
            return copy;
        }
    }

    /// <summary>Saves the player's maps as JSON in Rewired/UserData.json under Application.persistentDataPath.</summary>
    public sealed class UserDataStore
    {
        class MapData { public List<string> buttons = new List<string>(); public List<string> axes = new List<string>(); }

        static string FilePath => Path.Combine(Application.persistentDataPath, "Rewired", "UserData.json");

        public void Save()
        {
            var data = new Dictionary<string, MapData>();
            foreach (var pair in ReInput.mapping.saved)
            {
                var d = data[pair.Key] = new MapData();
                foreach (var m in pair.Value.ButtonMaps) d.buttons.Add(m.actionDescriptiveName);
                if (pair.Value is MouseMap mouse) foreach (var m in mouse.AxisMaps) d.axes.Add(m.actionDescriptiveName);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(data, Formatting.Indented));
        }

        /// <summary>The maps kept are all player 0's, so this saves the same data as Save.</summary>
        public void SavePlayerData(int playerId) => Save();

        /// <summary>Fills the player's maps from the file; maps already handed out are updated in place.</summary>
        public void Load()
        {
            if (!File.Exists(FilePath)) return;
            var data = JsonConvert.DeserializeObject<Dictionary<string, MapData>>(File.ReadAllText(FilePath));
            if (data == null) return;
            foreach (var pair in data)
            {
                if (!ReInput.mapping.saved.TryGetValue(pair.Key, out var map))
                {
                    if (pair.Key.StartsWith(nameof(MouseMap))) map = new MouseMap();
                    else if (pair.Key.StartsWith(nameof(KeyboardMap))) map = new KeyboardMap();
                    else continue;
                    var parts = pair.Key.Split('/');
                    map.categoryId = int.Parse(parts[2]);
                    map.layoutId = int.Parse(parts[3]);
                    ReInput.mapping.saved[pair.Key] = map;
                }
                map.ButtonMaps.Clear();
                foreach (var name in pair.Value.buttons) map.ButtonMaps.Add(new ActionElementMap(name));
                if (map is MouseMap mouse)
                {
                    mouse.AxisMaps.Clear();
                    foreach (var name in pair.Value.axes) mouse.AxisMaps.Add(new ActionElementMap(name));
                }
            }
        }
    }
}

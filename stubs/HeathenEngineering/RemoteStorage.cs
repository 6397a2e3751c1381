// Stand-in for Heathen's Steamworks remote storage (Steam Cloud): files kept in SteamCloud under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using HeathenEngineering.Scriptable;
using Newtonsoft.Json;
using Steamworks;
using UnityEngine;

namespace HeathenEngineering.Scriptable
{
    /// <summary>A library's string variable: empty until a value is set or loaded.</summary>
    public class DataVariable
    {
        public object ObjectValue { get; set; } = "";
    }
}

namespace HeathenEngineering.SteamApi.PlayerServices
{
    public struct FileAddress
    {
        public string fileName;
        public int fileSize;
        public DateTime LocalTimestamp;
    }

    /// <summary>The cloud is a folder on this machine, always available while Steam is.</summary>
    public class SteamworksRemoteStorageManager
    {
        public static SteamworksRemoteStorageManager Instance { get; } = new SteamworksRemoteStorageManager();
        public static bool Initalized => SteamManager.Initialized;
        /// <summary>The cloud's files as last listed by RefreshFileList.</summary>
        public static List<FileAddress> files { get; } = new List<FileAddress>();

        internal static string Folder
        {
            get
            {
                string folder = Path.Combine(Application.persistentDataPath, "SteamCloud");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        SteamworksRemoteStorageManager() { }

        public bool FileExists(string fileName) => File.Exists(Path.Combine(Folder, fileName));

        public static void RefreshFileList()
        {
            files.Clear();
            foreach (var path in Directory.GetFiles(Folder)) files.Add(Address(path));
        }

        internal static FileAddress Address(string path)
        {
            var info = new FileInfo(path);
            return new FileAddress { fileName = info.Name, fileSize = (int)info.Length, LocalTimestamp = info.LastWriteTime };
        }
    }

    public class SteamDataFile
    {
        public FileAddress address;
        public EResult result;
    }

    /// <summary>A set of named values saved to and loaded from one cloud file (as JSON, each value as text).</summary>
    public class SteamDataLibrary : ScriptableObject
    {
        public class Entry
        {
            public string Key;
            public DataVariable Variable = new DataVariable();
        }

        /// <summary>The library's entries, as its asset defines them.</summary>
        public List<Entry> Library = new List<Entry>();
        /// <summary>The file last saved or loaded.</summary>
        public SteamDataFile activeFile = new SteamDataFile();

        public void SaveAs(string fileName)
        {
            var values = new Dictionary<string, string>();
            foreach (var entry in Library) values[entry.Key] = entry.Variable.ObjectValue?.ToString();
            string path = Path.Combine(SteamworksRemoteStorageManager.Folder, fileName);
            File.WriteAllText(path, JsonConvert.SerializeObject(values));
            activeFile = new SteamDataFile { address = SteamworksRemoteStorageManager.Address(path), result = EResult.k_EResultOK };
        }

        /// <summary>Sets each entry whose key the file holds; a missing file leaves the entries as they are.</summary>
        public void Load(string fileName)
        {
            string path = Path.Combine(SteamworksRemoteStorageManager.Folder, fileName);
            if (!File.Exists(path))
            {
                activeFile = new SteamDataFile { address = new FileAddress { fileName = fileName }, result = EResult.k_EResultFileNotFound };
                return;
            }
            var values = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>();
            foreach (var entry in Library)
                if (values.TryGetValue(entry.Key, out var value)) entry.Variable.ObjectValue = value;
            activeFile = new SteamDataFile { address = SteamworksRemoteStorageManager.Address(path), result = EResult.k_EResultOK };
        }
    }
}

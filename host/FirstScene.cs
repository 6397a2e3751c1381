// The first scene ("Prezencyjna"), built as the engine builds it from the scene file: each object is created
// inactive, its components are filled from the game's data (Data/<Component>.json, as the inspector would),
// and then the objects are switched on together, which wakes them.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class FirstScene
{
    public static string DataFolder => Path.Combine(AppContext.BaseDirectory, "Data");

    public static void Build()
    {
        FrameLoop.LoadFirstScene("Prezencyjna");
        var objects = new List<GameObject>
        {
            Make("MasterCodeLogging", typeof(MasterCodeLogging)),
            Make("SteamManager", typeof(SteamManager)),
            Make("GameManager", typeof(GameManager)),
            Make("GameManagerHelper", typeof(GameManagerHelper)),
            Make("LanguageManager", typeof(LanguageManager)),
            Make("SaveDataManager", typeof(SaveDataManager), typeof(EasySaveSystemManager), typeof(SteamStorage)),
            Make("ServerManager", typeof(ServerManager)),
            Make("TournamentManager", typeof(TournamentManager)),
            Make("DLCManager", typeof(DLCManager)),
            Make("MultiplayerManager", typeof(MultiplayerManager)),
            Make("AudioEventController", typeof(AudioEventController)),
            Make("FishingLogs", typeof(FishingLogs)),
            Make("InputManager", typeof(InputManager)),
            Make("FPSCapper", typeof(FPSCapper)),
        };
        foreach (var go in objects) go.SetActive(true);
    }

    static GameObject Make(string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        foreach (var type in components)
        {
            var component = go.AddComponent(type);
            var path = Path.Combine(DataFolder, type.Name + ".json");
            FrameLoop.LoadSerialized(component, File.Exists(path) ? File.ReadAllText(path) : null);
        }
        return go;
    }
}

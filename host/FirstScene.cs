// The first scene ("Prezencyjna"), built as the engine builds it from the scene file: each object is created
// inactive, its components are filled from the game's data (Data/<Component>.json, as the inspector would),
// the references between the scene's objects and assets are set, and then the objects are switched on
// together, which wakes them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Firesplash.UnityAssets.SocketIO;
using HeathenEngineering.SteamApi.Foundation;
using HeathenEngineering.SteamApi.PlayerServices;
using UnityEngine;
using UnityEngine.UI;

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
            Make("GameManager", typeof(GameManager), typeof(InputManager)),
            Make("GameManagerHelper", typeof(GameManagerHelper)),
            Make("LanguageManager", typeof(LanguageManager)),
            Make("SaveDataManager", typeof(SaveDataManager), typeof(EasySaveSystemManager), typeof(SteamStorage)),
            Make("ServerManager", typeof(SocketIOCommunicator), typeof(ServerManager)),
            Make("TournamentManager", typeof(TournamentManager)),
            Make("DLCManager", typeof(DLCManager)),
            Make("MultiplayerManager", typeof(MultiplayerManager)),
            Make("AudioEventController", typeof(AudioEventController)),
            Make("FishingLogs", typeof(FishingLogs)),
            Make("FPSCapper", typeof(FPSCapper)),
            ProfileScreen(),
        };

        // References the scene file holds between its objects and to its assets.
        var server = objects.Find(o => o.name == "ServerManager");
        server.GetComponent<ServerManager>().socket = server.GetComponent<SocketIOCommunicator>();
        server.GetComponent<ServerManager>().userData = ScriptableObject.CreateInstance<SteamUserData>();
        var multiplayer = objects.Find(o => o.name == "MultiplayerManager").GetComponent<MultiplayerManager>();
        Set(multiplayer, "dayTime", ScriptableObject.CreateInstance<_Data.Variabales.DayWeather.ScriptableTimeDayVariable>());
        Set(multiplayer, "weather", ScriptableObject.CreateInstance<ScriptableEnumWeatherType>());
        var assets = Assets();
        Placeholders.Build(assets, objects.Find(o => o.name == "GameManagerHelper").GetComponent<GameManagerHelper>());
        var gameManager = objects.Find(o => o.name == "GameManager").GetComponent<GameManager>();
        MessagePrefabs(assets, gameManager);
        gameManager.LevelPopUpPrefab = LevelUpPrefab(assets);
        gameManager.rentierRewardPopUp = RentierPopUp(assets);
        gameManager.sceneLoaderPrefab = SceneLoaderPrefab(assets);
        Set(gameManager.GetComponent<InputManager>(), "gamepadPopup",
            Prefab<GamepadPopup>(assets, (p, text) => p.messageText = text));
        var storage = objects.Find(o => o.name == "SaveDataManager").GetComponent<SteamStorage>();
        Set(storage, "playerProfilesLiblary", Library("PLAYER_PROFILES"));
        Set(storage, "EasySaveDataLibrary", Library("SettingsData", "PlayerData"));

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

    // The profile screen's canvas: the cloud-saves button and a name label per profile slot.
    static GameObject ProfileScreen()
    {
        var go = Make("ProfileCreation", typeof(Canvas), typeof(ProfileCreation));
        var profiles = go.GetComponent<ProfileCreation>();
        var button = new GameObject("GetCloudSaves", typeof(Button));
        button.transform.SetParent(go.transform, false);
        new GameObject("Text", typeof(Text)).transform.SetParent(button.transform, false);
        profiles.getCloudeButton = button.GetComponent<Button>();
        profiles.profileSlotNames = new Text[3];
        for (int i = 0; i < profiles.profileSlotNames.Length; i++)
        {
            var slot = new GameObject("ProfileSlot" + i, typeof(Text));
            slot.transform.SetParent(go.transform, false);
            profiles.profileSlotNames[i] = slot.GetComponent<Text>();
        }
        return go;
    }

    // Assets (prefabs) are kept under a sleeping holder, so the templates never wake while their copies do.
    static GameObject Assets()
    {
        var assets = new GameObject("Assets");
        assets.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(assets);
        return assets;
    }

    // The message prefabs GameManager holds: the pop-up, and the question and scene-loading boxes: blank panels with
    // their text.
    static void MessagePrefabs(GameObject assets, GameManager gameManager)
    {
        gameManager.MessagePopupPrefab = Prefab<MessagePopup>(assets, (p, text) => p.msgText = text);
        gameManager.MessageBoxesPrefab = new[]
        {
            Prefab<MessageBoxScript>(assets, (b, text) => b.messageText = text),
            Prefab<MessageBoxScript>(assets, (b, text) => b.messageText = text),
        };
    }

    // The rentier reward pop-up GameManager offers in the menu: a blank panel with a line (a blank image holding its
    // text) per reward part.
    static GameObject RentierPopUp(GameObject assets)
    {
        var item = Asset(assets, "RentierPopUp", typeof(RentierItem)).GetComponent<RentierItem>();
        item.moneyText = Blank<Text>(Blank<Image>(item.gameObject, "Money").gameObject, "Text");
        item.expText = Blank<Text>(Blank<Image>(item.gameObject, "Exp").gameObject, "Text");
        item.questPointText = Blank<Text>(Blank<Image>(item.gameObject, "QuestPoints").gameObject, "Text");
        return item.gameObject;
    }

    // The loading screen GameManager.LoadScene spawns: its panels blank, one blank background, the tips from the data.
    static GameObject SceneLoaderPrefab(GameObject assets)
    {
        var prefab = Asset(assets, "SceneLoader", typeof(Animator), typeof(SceneLoader));
        var loader = prefab.GetComponent<SceneLoader>();
        loader.animator = prefab.GetComponent<Animator>();
        loader.backgroundImage = Blank<Image>(prefab, "Background");
        loader.backgroundSprites = new[] { new Sprite() };
        Set(loader, "MapLogo", Blank<Image>(prefab, "MapLogo"));
        Set(loader, "TipTitle", Blank<Text>(prefab, "TipTitle"));
        Set(loader, "TipText", Blank<Text>(prefab, "TipText"));
        foreach (var panel in new[] { "SpaceText", "ReelGameObject", "UfsLogo", "ReelHideGameObject", "LineGameObject" })
            Set(loader, panel, Blank<Transform>(prefab, panel).gameObject);
        FrameLoop.LoadSerialized(loader, File.ReadAllText(Path.Combine(DataFolder, "SceneLoader.json")));
        return prefab;
    }

    // The level-up pop-up GameManager shows: a blank panel, its texts, progress bar and (hidden) icons blank children.
    static GameObject LevelUpPrefab(GameObject assets)
    {
        var prefab = Asset(assets, "LevelUpPanel", typeof(Animator), typeof(LevelUpPanel));
        var panel = prefab.GetComponent<LevelUpPanel>();
        foreach (var field in typeof(LevelUpPanel).GetFields())
            if (field.FieldType == typeof(Text)) field.SetValue(panel, Blank<Text>(prefab, field.Name));
        panel.progressBar = Blank<Image>(prefab, "progressBar");
        panel.NewMapIcon = Blank<Transform>(prefab, "NewMapIcon").gameObject;
        panel.addSkillPointObject = Blank<Transform>(prefab, "addSkillPointObject").gameObject;
        panel.NewMapIcon.SetActive(false);
        panel.addSkillPointObject.SetActive(false);
        return prefab;
    }

    static T Blank<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    // A template under the sleeping holder: placed there before its components are added, so they never wake.
    static GameObject Asset(GameObject assets, string name, params Type[] components)
    {
        var prefab = new GameObject(name);
        prefab.transform.SetParent(assets.transform, false);
        foreach (var type in components) prefab.AddComponent(type);
        return prefab;
    }

    static GameObject Prefab<T>(GameObject assets, Action<T, Text> setText) where T : Component
    {
        var prefab = Asset(assets, typeof(T).Name, typeof(Animator), typeof(T));
        var text = new GameObject("Text", typeof(Text));
        text.transform.SetParent(prefab.transform, false);
        setText(prefab.GetComponent<T>(), text.GetComponent<Text>());
        return prefab;
    }

    static SteamDataLibrary Library(params string[] keys)
    {
        var library = ScriptableObject.CreateInstance<SteamDataLibrary>();
        foreach (var key in keys) library.Library.Add(new SteamDataLibrary.Entry { Key = key });
        return library;
    }

    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}

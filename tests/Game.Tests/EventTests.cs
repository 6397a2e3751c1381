using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UFS2.Gameplay;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;
using static SceneContent;
using CRods = GameManager.PlayerData.CRods;
using ItemType = GameManager.ItemType;
using Slot = GameManager.PlayerData.CSlots;

public class EventTests
{
    static SaveDataManager.SavePlayerDataClass Profile => SaveDataManager.Instance.GetCurrentPlayerData();

    /// <summary>A fresh start with a new profile in the first slot, selected: what the profile menu does.</summary>
    static void StartWithProfile()
    {
        GameBoot.Start();
        SaveDataManager.Instance.ResetSpecifiedPlayerData(0);
        GameManager.Instance._playerData.currentPlayerProfileIndex = 0;
    }

    // ---- Scene content: a fishing scene's hub and player, the tutorial map, the event panels ----

    /// <summary>Templates (prefabs) live under a sleeping holder, so only their copies wake.</summary>
    static T Prefab<T>(params Type[] more) where T : Component
    {
        var assets = new GameObject("Assets");
        assets.SetActive(false);
        return Wire(Child(assets.transform, typeof(T).Name, more.Prepend(typeof(T)).ToArray()).GetComponent<T>());
    }

    static void SetField(object target, string name, object value) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

    /// <summary>
    /// What every fishing scene holds for these jobs: the canvas, the scene settings, the scripts' hub (its own
    /// frame work, the loading overlay, is no part of them) and the player, asleep (moving and casting are other
    /// jobs), with its controller, body and a rod whose line ends in a hook.
    /// </summary>
    static FPlayer FishingScene()
    {
        new GameObject("Canvas", typeof(Canvas));
        new GameObject("Scene", typeof(SceneSettings));
        var go = new GameObject("Player", typeof(CharacterController)) { tag = "Player", layer = LayerMask.NameToLayer("Player") };
        go.SetActive(false);
        var player = go.AddComponent<FPlayer>();
        FrameLoop.LoadSerialized(player, null);
        player.firstPersonController = go.AddComponent<FirstPersonController>();
        player.fullBodyAvatar = go.AddComponent<FullBodyAvatar>();
        SetField(player.fullBodyAvatar, "animator", go.AddComponent<Animator>());
        var hub = new GameObject("Scripts").AddComponent<FScriptsHandler>();
        hub.enabled = false;
        hub.m_PlayerMain = player;

        player.currentRod = Child(player, "Rod", typeof(FRod), typeof(FFishingLine), typeof(FLineHandler)).GetComponent<FRod>();
        player.currentRod.fishingLine = player.currentRod.GetComponent<FFishingLine>();
        var line = player.currentRod.fishingLine.currentLineHandler = player.currentRod.GetComponent<FLineHandler>();
        line.EndLineRigidbody_1 = Child(player, "LineEnd1", typeof(Rigidbody)).GetComponent<Rigidbody>(); // float or lure
        line.EndLineRigidbody_2 = Child(player, "LineEnd2", typeof(Rigidbody)).GetComponent<Rigidbody>(); // hook
        player.currentRod.currentHook = Child(player, "Hook", typeof(FHook)).GetComponent<FHook>();
        return player;
    }

    /// <summary>
    /// The tutorial map: the fishing scene, its HUD, the tutorial manager with its thirteen lessons, the tutorial
    /// gear (two sets) and its pop-ups, the trigger of the first lesson, and the location map with one spawner.
    /// </summary>
    class TutorialMap
    {
        public FPlayer Player = FishingScene();
        public HudManager Hud;
        public TutorialManager Tutorial;
        public TutorialTrigger Trigger;

        public TutorialMap()
        {
            var canvas = FScriptsHandler.Instance.m_Canvas;
            Hud = Child(canvas, "HUD", typeof(HudManager)).GetComponent<HudManager>();
            Hud.enabled = false; // its frame work (pointers, rod sections) is no part of the tutorial
            SetField(Hud, "playermain", Player); // as its FixedUpdate takes it from the hub
            FScriptsHandler.Instance.m_HudManager = Hud;

            var go = new GameObject("TutorialManager");
            go.SetActive(false);
            Tutorial = go.AddComponent<TutorialManager>();
            FrameLoop.LoadSerialized(Tutorial, null);
            for (int i = 0; i < 13; i++)
                Tutorial.lekcje.Add(new TutorialManager.Steps { titleTranslateKey = "LESSON_" + i, contentTranslateKey = "LESSON_" + i + "_TEXT" });
            Tutorial.PlayerRods.Add(new CRods { ID = 0, amount = 2 });
            Tutorial.PlayerSlotsEquip.AddRange(new[] { new Slot { rod = new CRods { ID = 0 } }, new Slot { rod = new CRods { ID = 0 } } });
            Tutorial.TutorialPopUp = Prefab<TutorialPopUpItem>().gameObject;
            Tutorial.EndTutorialPopUp = Prefab<TutorialPopUpItem>(typeof(WelcomeEndTutorialPopUpItem)).gameObject;
            go.SetActive(true);

            Trigger = new GameObject("TutorialTrigger", typeof(BoxCollider), typeof(TutorialTrigger)).GetComponent<TutorialTrigger>();
        }

        /// <summary>The location map, opened over the scene (its additive scene): its spawner button and fade.</summary>
        public LocationMap OpenMap()
        {
            var go = new GameObject("LocationMap", typeof(Canvas));
            go.SetActive(false);
            var map = Wire(go.AddComponent<LocationMap>());
            SetField(map, "timeDay", ScriptableObject.CreateInstance<_Data.Variabales.DayWeather.ScriptableTimeDayVariable>());
            SetField(map, "weather", ScriptableObject.CreateInstance<ScriptableEnumWeatherType>());
            map.mapData = new[] { new LocationMap.LocationMapData
            {
                MapContent = Child(map, "MapContent"), MapMarkersContent = Child(map, "Markers"),
                Spawners = new[] { Child(map, "Spawner").transform },
            } };
            map.mapData[0].Spawners[0].position = new Vector3(50, 0, 50);
            go.SetActive(true);
            return map;
        }

        /// <summary>The catch panel, opened by the HUD for a landed fish (the catch itself is the fishing job's).</summary>
        public FishCatchPanel OpenCatchPanel()
        {
            var panel = Wire(Child(FScriptsHandler.Instance.m_Canvas, "FishCatchPanel", typeof(FishCatchPanel)).GetComponent<FishCatchPanel>());
            Hud.fishCatchPanel = GameManager.Instance.fishCatchPanel = panel;
            return panel;
        }
    }

    /// <summary>The engine's trigger message (the stand-in raises none): the player's collider enters the object's trigger.</summary>
    static void Enter(Component trigger, FPlayer player) =>
        trigger.GetType().GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Invoke(trigger, new object[] { player.GetComponent<Collider>() });

    static T[] Children<T>(Component parent, string name, int count) where T : Component =>
        Enumerable.Range(0, count).Select(i => Child(parent, name + i, typeof(T)).GetComponent<T>()).ToArray();

    /// <summary>
    /// The Christmas map's event panel (on the canvas, with its progress bar, prize and sock icons, and its pop-ups:
    /// the tree prizes bait, decoration, rod, reel at 10, 20, 35 and 50 carp; the sock prize a float and baits) and
    /// the tree with its four decorations.
    /// </summary>
    class ChristmasMap
    {
        public ChristmasEventManager Event;
        public Image Bar;
        public Image[] PrizeIcons, SockIcons;
        public Sprite Reached = new Sprite(), Sock = new Sprite();
        public GameObject[] Decorations;

        public ChristmasMap()
        {
            var go = Child(FScriptsHandler.Instance.m_Canvas, "ChristmasEvent", typeof(Animator));
            go.SetActive(false);
            Event = go.AddComponent<ChristmasEventManager>();
            var prize = Prefab<ChristmasPrize>();
            SetField(prize, "prizeTypeImage", Children<RectTransform>(prize, "Type", 5));
            SetField(prize, "decorationValueText", Children<Text>(prize, "Decoration", 4));
            SetField(prize, "prizeItemType", new[] { ItemType.Bait, ItemType.Bait, ItemType.Rod, ItemType.Reel });
            SetField(prize, "prizeGameId", new[] { 2, 0, 3, 4 });
            var sockPrize = Prefab<ChristmasSockPrize>();
            SetField(sockPrize, "prizeItemType", new[] { ItemType.Float, ItemType.Bait });
            SetField(sockPrize, "prizeGameId", new[] { 1, 3 });
            SetField(Event, "prizesPrefab", prize.gameObject);
            SetField(Event, "SockPrizesPrefab", sockPrize.gameObject);
            SetField(Event, "SockAnimatePrefab", Prefab<ChristmasSockAnimate>().gameObject);
            SetField(Event, "WelcomePrefab", Prefab<WelcomePopUp>().gameObject);
            SetField(Event, "prizesSprite", new[] { new Sprite(), Reached });
            SetField(Event, "prizesImage", PrizeIcons = Children<Image>(Event, "Prize", 4));
            SetField(Event, "socksImage", SockIcons = Children<Image>(Event, "Sock", 5));
            SetField(Event, "sockSprite", Sock);
            SetField(Event, "prizeFishTotal", new[] { 10, 20, 35, 50 });
            Bar = (Image)Wire(Event).GetType().GetField("progressBar", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Event);
            go.SetActive(true);

            var tree = new GameObject("ChristmasTree");
            tree.SetActive(false);
            Decorations = Enumerable.Range(0, 4).Select(i => Child(tree.transform, "Decoration" + i)).ToArray();
            foreach (var d in Decorations) d.SetActive(false);
            SetField(tree.AddComponent<ChristmasTree>(), "treePrizes", Decorations);
            tree.SetActive(true);
        }

        /// <summary>A sock hidden on the map, with its "press E" prompt.</summary>
        public ChristmasSockObject HideSock(int index)
        {
            var sock = new GameObject("Sock" + index, typeof(BoxCollider)).AddComponent<ChristmasSockObject>();
            SetField(sock, "sockIndex", index);
            SetField(sock, "sockGetShowKeyPrefab", Prefab<Text>().gameObject);
            return sock;
        }
    }

    /// <summary>
    /// The Halloween map's quest panel (on the canvas, with its progress bar and prize icons) and its prize pop-up:
    /// a rod, a line, a reel at 10, 25 and 50 zombie bass.
    /// </summary>
    static (HalloweenQuestManager, Image bar, Image[] icons, Sprite reached) HalloweenMap()
    {
        var go = Child(FScriptsHandler.Instance.m_Canvas, "HalloweenQuest", typeof(Animator));
        go.SetActive(false);
        var quest = go.AddComponent<HalloweenQuestManager>();
        var prize = Prefab<HalloweenPrize>(typeof(Image));
        SetField(prize, "prizeTypeSprite", new[] { new Sprite(), new Sprite(), new Sprite() });
        SetField(prize, "prizeItemType", new[] { ItemType.Rod, ItemType.Line, ItemType.Reel });
        SetField(prize, "prizeGameId", new[] { 7, 1, 5 });
        var (icons, reached) = (Children<Image>(quest, "Prize", 3), new Sprite());
        SetField(quest, "prizesPrefab", prize.gameObject);
        SetField(quest, "prizesSprite", new[] { new Sprite(), reached });
        SetField(quest, "prizesImage", icons);
        SetField(quest, "prizeFishTotal", new[] { 10, 25, 50 });
        var bar = Child(quest, "Bar", typeof(Image)).GetComponent<Image>();
        SetField(quest, "progressBar", bar);
        go.SetActive(true);
        return (quest, bar, icons, reached);
    }

    /// <summary>The home's fish net tab: the list, and its row prefab (icon, texts, stars, aquarium and trophy buttons).</summary>
    static FishNetView FishNetScreen()
    {
        var row = Prefab<FishNetItem>(typeof(Image), typeof(Animator));
        row.fishNetStars = Child(row, "Stars", typeof(Animator), typeof(FishNetStars)).GetComponent<FishNetStars>();
        row.fishNetStars.starsImage = new Image[0];
        row.backgrounds = new[] { new Sprite(), new Sprite() };
        foreach (var button in new[] { row.addAquariumButton, row.addTrophyButton })
        {
            button.gameObject.AddComponent<Image>();
            button.gameObject.AddComponent<Hover>();
        }
        new GameObject("FishWeightToLength", typeof(UFS2.FishWeightToLength)); // the rows show the fish's length
        var go = Child(new GameObject("Canvas", typeof(Canvas)).transform, "FishNet");
        go.SetActive(false);
        var view = go.AddComponent<FishNetView>();
        view.fishNetItemPrefab = row.gameObject;
        Wire(view);
        go.SetActive(true);
        FrameLoop.Step();
        return view;
    }

    /// <summary>
    /// The residence: its music, the first aquarium (with its bubbling sound, a sound under the sound manager, and
    /// its feeding spot), and the player's side of it with its info panel and feed prefab.
    /// </summary>
    static (Residence, PlayerResidence, Aquarium) ResidenceScene()
    {
        var player = FishingScene();
        var residence = new GameObject("Residence", typeof(AudioSource)).AddComponent<Residence>();
        var aquarium = new GameObject("Aquarium", typeof(BoxCollider), typeof(AudioSource));
        aquarium.SetActive(false);
        var tank = Wire(aquarium.AddComponent<Aquarium>());
        tank.fishContainer = Child(tank, "Fish").transform;
        tank.feedingSpot = Child(tank, "FeedingSpot").transform;
        tank.transform.position = new Vector3(0, 0, 3); // in front of the player
        residence.residenceAquariums = new[] { tank };
        Child(new GameObject("SoundManager", typeof(DarkTonic.MasterAudio.MasterAudio)).transform, "Sound", typeof(AudioSource));
        var side = new GameObject("PlayerResidence");
        side.SetActive(false);
        var playerResidence = Wire(side.AddComponent<PlayerResidence>());
        playerResidence.feedingPrefab = Prefab<AquariumFeedBait>(typeof(Rigidbody)).gameObject;
        aquarium.SetActive(true);
        side.SetActive(true);
        return (residence, playerResidence, tank);
    }

    /// <summary>
    /// The player closes the open tutorial pop-up (its close key), then does what the lesson asks; gives the lesson
    /// reached and the seconds it took.
    /// </summary>
    static (int, float) Complete(TutorialManager tutorial, Action doLesson)
    {
        if (tutorial.currentTutorialPopUp)
        {
            GameManager.Instance.player.PressButton("jumping");
            FrameLoop.Step();
        }
        int lesson = tutorial.acctualLessonIndex;
        float start = Time.time;
        doLesson();
        while (tutorial.acctualLessonIndex == lesson && Time.time < start + 5) FrameLoop.Step();
        Assert.True(tutorial.lekcje[lesson].isComplete);
        return (tutorial.acctualLessonIndex, (float)Math.Round(Time.time - start, 1));
    }

    [Fact]
    public void TheTutorialLeadsThroughItsLessonsInOrderAndEndsWithTheEndPopUpBackToTheMenuWithThePlayersOwnGear()
    {
        StartWithProfile();
        Profile.PlayerRods.Add(new CRods { ID = 5, amount = 1 }); // the player's own rod
        var (rods, slots) = (Profile.PlayerRods.ToList(), Profile.PlayerSlotsEquip.ToList());
        var map = new TutorialMap();
        var (tutorial, player, rod) = (map.Tutorial, map.Player, map.Player.currentRod);
        var line = rod.fishingLine.currentLineHandler;
        var hook = rod.currentHook.transform;
        var fish = Child(player, "Fish", typeof(FishEntity)).GetComponent<FishEntity>();
        FrameLoop.Run(20); // the first pop-up comes 0.3 s after the start

        Assert.Same(tutorial.PlayerRods, Profile.PlayerRods); // the tutorial lends its own gear
        Assert.True(tutorial.currentTutorialPopUp);
        Assert.True(player.firstPersonController.frezzePosition);
        FishCatchPanel panel = null;
        var steps = new List<(int, float)>
        {
            Complete(tutorial, () => Enter(map.Trigger, player)), // walk to the jetty
            Complete(tutorial, () => Profile.PlayerSlotsEquip[1].rod.status = CRods.Status.InHand), // take the float rod
            Complete(tutorial, () => { hook.position = new Vector3(0, -1, 10); line.PhisicsLineOut = 10; }), // cast
            Complete(tutorial, () => { hook.position = new Vector3(0, 1, 1); line.PhisicsLineOut = 0; }), // reel in
            Complete(tutorial, () => { hook.position = new Vector3(0, -1, 10); line.PhisicsLineOut = 10; }), // cast again
            Complete(tutorial, () => fish.SetCurrentFishInFight(rod)), // a bite: the fish in the fight completes lesson 6 too
            Complete(tutorial, () => { fish.ResetCurrentFishInFight(); panel = map.OpenCatchPanel(); }), // landed
        };
        Assert.False(panel.keepBtn.interactable); // lesson 8 is to release
        panel.ReleaseButton();
        steps.Add(Complete(tutorial, () => Profile.PlayerSlotsEquip[0].rod.status = CRods.Status.InHand)); // the spinning rod
        steps.Add(Complete(tutorial, () => { rod.currentLure = Child(player, "Lure", typeof(FLure)).GetComponent<FLure>(); rod.currentLure.transform.position = new Vector3(0, -1, 10); }));
        steps.Add(Complete(tutorial, () => panel = map.OpenCatchPanel())); // landed
        Assert.False(panel.releaseBtn.interactable); // lesson 11 is to keep
        steps.Add(Complete(tutorial, () => panel.KeepButton()));
        line.PhisicsLineOut = 0; // reeled in: the map refuses to teleport with line out
        var locationMap = map.OpenMap();
        steps.Add(Complete(tutorial, () =>
        {
            locationMap.GoToSpawnerButton(0);
            FrameLoop.Step(); // the question is shown
            UnityEngine.Object.FindObjectOfType<MessageBoxScript>().YesButton();
        }));

        Assert.Equal(new[] { (1, 0f), (2, 2f), (3, 2f), (4, 2f), (5, 2f), (7, 0f), (8, 0f), (9, 2f), (10, 2f), (11, 0f), (12, 2f), (13, 0f) }, steps);
        Assert.Equal(new Vector3(50, 0, 50), player.transform.position);
        FrameLoop.Run(60);
        Assert.Null(tutorial.currentTutorialPopUp); // the end pop-up comes 2 s after the last lesson
        FrameLoop.Run(70);
        Assert.NotNull(tutorial.currentTutorialPopUp.GetComponent<WelcomeEndTutorialPopUpItem>());
        Assert.False(map.Hud.gameObject.activeSelf);
        Assert.True(player.firstPersonController.frezzePosition);

        tutorial.currentTutorialPopUp.GetComponent<WelcomeEndTutorialPopUpItem>().BackToMenu();
        FrameLoop.Run(120);
        Assert.Equal("Startowa", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.False(TutorialManager.Instance);
        Assert.Equal(rods, Profile.PlayerRods);
        Assert.Equal(slots, Profile.PlayerSlotsEquip);
    }

    [Fact]
    public void ALessonCountsOnlyWhileItIsTheCurrentOneAndItsPopUpWaitsForNoOther()
    {
        StartWithProfile();
        var map = new TutorialMap();
        var tutorial = map.Tutorial;
        FrameLoop.Run(20);
        var firstPopUp = tutorial.currentTutorialPopUp;

        Profile.PlayerSlotsEquip[1].rod.status = CRods.Status.InHand; // lesson 1's task, done first
        FrameLoop.Run(180);
        Assert.Equal(0, tutorial.acctualLessonIndex);

        Enter(map.Trigger, map.Player);
        Enter(map.Trigger, map.Player); // the trigger counts once
        Assert.Equal(1, tutorial.acctualLessonIndex);
        Assert.Same(firstPopUp, tutorial.currentTutorialPopUp); // lesson 1's pop-up is dropped while lesson 0's is open

        FrameLoop.Run(130); // the rod in hand now completes lesson 1
        Assert.Equal(2, tutorial.acctualLessonIndex);
        tutorial.CheckLessonPopUp(5);
        Assert.Equal(2, tutorial.acctualLessonIndex);
    }

    [Fact]
    public void CarpCaughtAtChristmasFillTheBarAndAThresholdGivesItsPrizeAndDecoratesTheTree()
    {
        StartWithProfile();
        FishingScene();
        Profile.ChristmasData.christmasFish = 9;
        var map = new ChristmasMap();
        FrameLoop.Run(10);
        Assert.Equal(0.18f, map.Bar.fillAmount, 3);

        map.Event.CheckChristmasFish(GameManager.FishSpecies.Perch); // as the catch panel's keep reports it
        Assert.Equal(9, Profile.ChristmasData.christmasFish);
        map.Event.CheckChristmasFish(GameManager.FishSpecies.CarpMirror);
        FrameLoop.Run(2);

        Assert.Equal((10, 0), (Profile.ChristmasData.christmasFish, Profile.ChristmasData.lastGetPrizeIndex));
        Assert.Equal(0.2f, map.Bar.fillAmount, 3);
        Assert.Equal(new[] { true, false, false, false }, map.PrizeIcons.Select(i => i.sprite == map.Reached));
        Assert.Equal(2, Assert.Single(Profile.PlayerBaits).ID);
        Assert.Equal(new[] { true, false, false, false }, map.Decorations.Select(d => d.activeSelf));
    }

    [Theory]
    [InlineData(GameManager.FishSpecies.Perch, 9, -1)]
    [InlineData(GameManager.FishSpecies.CarpMirror, 10, 0)]
    public void AFishKeptAtChristmasCountsIfItIsACarp(GameManager.FishSpecies species, int counted, int prize)
    {
        var (profile, _, hud) = FishingTests.Landed(species);
        profile.ChristmasData.christmasFish = 9;
        var map = new ChristmasMap();
        FrameLoop.Run(10);
        hud.ShowHideFishCatchPanel(true); // as the landing animation ends

        hud.fishCatchPanel.KeepButton();
        FrameLoop.Run(2);

        Assert.Equal((counted, prize), (profile.ChristmasData.christmasFish, profile.ChristmasData.lastGetPrizeIndex));
        Assert.Equal(counted / 50f, map.Bar.fillAmount, 3);
    }

    [Fact]
    public void TheFifthSockFoundGivesTheSockPrizeAndASockFoundBeforeIsGone()
    {
        StartWithProfile();
        var player = FishingScene();
        Profile.ChristmasData.sockCollectId.AddRange(new[] { 0, 1, 2, 3 });
        var map = new ChristmasMap();
        var (found, last) = (map.HideSock(2), map.HideSock(4));
        FrameLoop.Run(10);
        Assert.False(found);

        Enter(last, player); // its prompt shows
        Input.SetKey(KeyCode.E, true);
        FrameLoop.Step();
        Input.SetKey(KeyCode.E, false);
        FrameLoop.Run(80); // the icons are refreshed 1.3 s later

        Assert.False(last);
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Profile.ChristmasData.sockCollectId);
        Assert.Equal(1, Assert.Single(Profile.PlayerFloats).ID);
        var baits = Assert.Single(Profile.PlayerBaits);
        Assert.Equal((3, 50), (baits.ID, baits.amount));
        Assert.All(map.SockIcons, i => Assert.Same(map.Sock, i.sprite));
        Assert.True(Steamworks.SteamUserStats.GetAchievement("FIND_ALL_SOCKS", out bool achieved) && achieved);
    }

    [Fact]
    public void ZombieBassCaughtAtHalloweenFillTheBarAndAThresholdGivesItsPrize()
    {
        StartWithProfile();
        FishingScene();
        Profile.TotalZombiesFish = 9;
        var (quest, bar, icons, reached) = HalloweenMap();
        FrameLoop.Step();

        quest.CheckHalloweenFish(GameManager.FishSpecies.Perch); // as the catch panel's keep reports it
        Assert.Equal(9, Profile.TotalZombiesFish);
        quest.CheckHalloweenFish(GameManager.FishSpecies.ZombieBass);
        FrameLoop.Step();

        Assert.Equal(10, Profile.TotalZombiesFish);
        Assert.Equal(0.2f, bar.fillAmount, 3);
        Assert.Equal(new[] { true, false, false }, icons.Select(i => i.sprite == reached));
        var rod = Assert.Single(Profile.PlayerRods);
        Assert.Equal((7, 100), (rod.ID, rod.wear));
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<HalloweenPrize>());
    }

    [Fact]
    public void AFinishedHalloweenQuestLeavesTheMap()
    {
        StartWithProfile();
        FishingScene();
        Profile.TotalZombiesFish = 50;
        var (quest, _, _, _) = HalloweenMap();
        FrameLoop.Step();
        Assert.False(quest);
    }

    [Fact]
    public void TheTrophyWallKeepsTheHeaviestFishOfASpeciesTakenFromTheNet()
    {
        StartWithProfile();
        foreach (var weight in new[] { 1.5f, 1f, 2f })
            GameManager.Instance._playerData.AddFishToFishNet(GameManager.FishSpecies.Perch, weight, 5f);
        var rows = FishNetScreen().GetComponentsInChildren<FishNetItem>();

        foreach (var row in rows) row.AddToTrophy();

        var trophy = Assert.Single(Profile.PlayerTrophy);
        Assert.Equal((GameManager.FishSpecies.Perch, 2f), (trophy.fishSpecies, trophy.fishWeight));
        Assert.Equal(1f, Assert.Single(Profile.PlayerFishNet).weight); // the lighter fish stays in the net
        var view = UnityEngine.Object.FindObjectOfType<FishNetView>();
        view.BuildFishList();
        FrameLoop.Step();
        Assert.False(view.GetComponentInChildren<FishNetItem>().addTrophyButton.interactable);
    }

    [Fact]
    public void TheFishingLogWritesEachNewPersonalRecordAndItsEndWhenTheGameCloses()
    {
        StartWithProfile();
        FishingScene();
        var path = Path.Combine(Application.persistentDataPath, "catch.log");

        GameManager.Instance.CheckFishReccord((int)GameManager.FishSpecies.Perch, 2f); // as the catch panel checks a catch
        GameManager.Instance.CheckFishReccord((int)GameManager.FishSpecies.Perch, 1f);
        GameManager.Instance.CheckFishReccord((int)GameManager.FishSpecies.Perch, 2.5f);

        var log = File.ReadAllText(path);
        Assert.StartsWith("====== GAME FISHING LOG FILE ======\r\n------- Personal Best Information -------\r\nSpecimen: Perch\r\n" +
            "Current Biggest Caught: 0.00 KG\r\nCurrent Catch Weight: 2.00 KG\r\n", log);
        Assert.Equal(2, log.Split("Personal Best").Length - 1);
        Assert.Contains("Current Catch Weight: 2.50 KG", log);

        UnityEngine.Object.Destroy(FishingLogs.Instance.gameObject); // the game closes
        FrameLoop.Step();
        Assert.EndsWith("====== END OF LOG ENTRY ======" + Environment.NewLine, File.ReadAllText(path));
    }

    [Fact]
    public void TheResidencePlaysItsMusicAndEffectsAtTheSettingsVolumes()
    {
        StartWithProfile();
        SaveDataManager.Instance.SettingsData.MusicVolume = 0.6f;
        SaveDataManager.Instance.SettingsData.FXVolume = 0.4f;
        var (residence, _, aquarium) = ResidenceScene();
        FrameLoop.Step();

        Assert.Equal(0.06f, residence.GetComponent<AudioSource>().volume, 3); // a tenth of the setting, as the scene hub does
        Assert.Equal(0.04f, aquarium.GetComponent<AudioSource>().volume, 3);
        Assert.Equal(1f, UnityEngine.Object.FindObjectOfType<DarkTonic.MasterAudio.MasterAudio>().GetComponentInChildren<AudioSource>().volume);
    }

    [Fact]
    public void AtAnAquariumThePlayerSeesItsFishCountAndFeedsIt()
    {
        StartWithProfile();
        var (_, playerResidence, aquarium) = ResidenceScene();
        FrameLoop.Step();

        aquarium.GetType().GetMethod("OnTriggerStay", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(aquarium, new object[] { FScriptsHandler.Instance.m_PlayerMain.GetComponent<Collider>() });
        Input.SetKey(KeyCode.Mouse1, true);
        FrameLoop.Step();
        Input.SetKey(KeyCode.Mouse1, false);

        Assert.True(playerResidence.infoPanel.activeSelf);
        Assert.Equal(LanguageManager.Instance.GetText("RESIDENCE_AQUARIUM") + " 1", playerResidence.infoPanelLabel.text);
        Assert.EndsWith(": 0 / " + Profile.PlayerAquarium[0].maxCapacity, playerResidence.infoPanelText.text);
        var food = Assert.Single(aquarium.feedList);
        Assert.Same(aquarium.fishContainer, food.transform.parent);
    }

    [Theory]
    [InlineData("no rod", 0)]
    [InlineData("lure in the air", 1)]
    [InlineData("lure", 2)]
    [InlineData("hook under the camera", 5)] // the underwater camera is on
    [InlineData("fish", 3)]
    [InlineData("fish landed", 4)]
    public void QuickHelpShowsTheHelpForTheStageOfTheCast(string stage, int shown)
    {
        StartWithProfile();
        var player = FishingScene();
        new GameObject("Water") { tag = "Water" }; // the surface at y 0
        var help = new GameObject("QuickHelp");
        help.SetActive(false);
        var quickHelp = Wire(help.AddComponent<QuickHelp>());
        FrameLoop.LoadSerialized(quickHelp.contentText.gameObject.AddComponent<LocalizationUIText>(), null);
        help.SetActive(true);
        var rod = player.currentRod;
        if (stage == "no rod") player.currentRod = null;
        if (stage.StartsWith("lure"))
        {
            rod.currentLure = Child(player, "Lure", typeof(FLure)).GetComponent<FLure>();
            rod.currentLure.transform.position = new Vector3(0, stage == "lure" ? -1 : 1, 10);
        }
        if (stage.StartsWith("hook")) player.underWaterCamera = new GameObject("UnderwaterCamera");
        if (stage.StartsWith("fish")) rod.currentFish = Child(player, "Fish", typeof(FFish)).GetComponent<FFish>();
        if (stage == "fish landed") rod.currentFish.isGetFish = true;

        GameManager.Instance.player.PressButton("quickHelpKey");
        FrameLoop.Run(2);
        Assert.True(quickHelp.content.activeSelf);
        Assert.Equal("QUICK_HELP_STAGE_" + shown, quickHelp.contentText.GetComponent<LocalizationUIText>().key);

        GameManager.Instance.player.PressButton("quickHelpKey");
        FrameLoop.Run(2);
        Assert.False(quickHelp.content.activeSelf);
    }

    [Theory]
    [InlineData("tackle out of the water", 1)]
    [InlineData("no tackle", 6)]
    [InlineData("tackle cast", 2)] // in the water, with more than 5 m of line out
    [InlineData("fish taking", 3)]
    [InlineData("fish reeled in", 4)] // a fish on, no line out
    [InlineData("fish landed", 5)]
    public void TheHelpHintFollowsTheRodLineAndFish(string stage, int shown)
    {
        StartWithProfile();
        var player = FishingScene();
        var go = new GameObject("HelpNotifications", typeof(Image));
        go.SetActive(false);
        var hint = Wire(go.AddComponent<HelpNotifications>());
        hint.contentStageLanguageKey = new[] { "JANUARY", "FEBRUARY", "MARCH", "APRIL", "MAY", "JUNE", "JULY" };
        go.SetActive(true);
        var rod = player.currentRod;
        var tackle = rod.LureHookWaterDisplacement = Child(player, "Tackle", typeof(FWaterDisplacement)).GetComponent<FWaterDisplacement>();
        if (stage == "no tackle") rod.LureHookWaterDisplacement = null;
        tackle.IsInWater = stage != "tackle out of the water";
        rod.fishingLine.currentLineHandler.PhisicsLineOut = stage == "fish reeled in" ? 0 : 10;
        var fish = Child(player, "Fish", typeof(FFish)).GetComponent<FFish>();
        if (stage == "fish taking") rod.takeFish = fish;
        if (stage is "fish reeled in" or "fish landed") rod.currentFish = fish;
        fish.isGetFish = stage == "fish landed";

        FrameLoop.Run(2);

        Assert.Equal(LanguageManager.Instance.GetText(hint.contentStageLanguageKey[shown]), hint.textContent.text);
        Assert.True(hint.textContent.enabled);
    }
}

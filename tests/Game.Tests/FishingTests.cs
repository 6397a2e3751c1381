using System;
using System.Collections.Generic;
using System.Linq;
using IxveTor.UFS2;
using Rewired;
using RootMotion.FinalIK;
using UFS2.Gameplay;
using UFS2.ScriptableObjects;
using UnityEngine;
using Xunit;
using ItemType = GameManager.ItemType;

public class FishingTests
{
    /// <summary>
    /// What a fishing scene holds for a fish: the water (surface at y 0), the scene hub with its player, a rod
    /// whose line ends at a body, a lure cast under water, and one fish prefab (physics, scanner, AI, a model
    /// with its animator, IK, tail and jaw) with its data.
    /// </summary>
    internal class Pond
    {
        public FScriptsHandler Hub;
        public FRod Rod;
        public FLure Lure;
        public FishEntity Fish;

        public Pond(FishData data, float weight)
        {
            new GameObject("Water") { tag = "Water" };
            new GameObject("Canvas", typeof(Canvas));
            new GameObject("Scene", typeof(SceneSettings));
            Hub = new GameObject("Scripts").AddComponent<FScriptsHandler>();
            Hub.enabled = false; // its scene-loading overlay is no part of fishing
            Hub.m_PlayerMain = Inactive("Player").AddComponent<FPlayer>();
            Hub.fishFightData = ScriptableObject.CreateInstance<FishFightData>();
            Hub.waterFishSplash = new[] { new GameObject("Splash", typeof(AudioSource)) };

            var rodGo = Inactive("Rod");
            Rod = rodGo.AddComponent<FRod>();
            Rod.fishingLine = rodGo.AddComponent<FFishingLine>();
            Rod.fishingLine.currentLineHandler = rodGo.AddComponent<FLineHandler>();
            Rod.fishingLine.currentLineHandler.EndLineRigidbody_2 = new GameObject("LineEnd").AddComponent<Rigidbody>();

            var lureGo = new GameObject("Lure", typeof(Rigidbody), typeof(FWaterDisplacement));
            lureGo.transform.position = new Vector3(0, -1, 10);
            lureGo.GetComponent<Rigidbody>().isKinematic = true;
            lureGo.AddComponent<ConfigurableJoint>().connectedBody = Rod.fishingLine.currentLineHandler.EndLineRigidbody;
            Lure = lureGo.AddComponent<FLure>();
            Lure.currentRod = Rod;
            Lure.fishJoiner = new GameObject("Joiner", typeof(Rigidbody)).GetComponent<Rigidbody>();
            Lure.fishJoiner.transform.SetParent(lureGo.transform);

            var fishGo = new GameObject("Fish", typeof(Rigidbody), typeof(FishPhysics), typeof(FishScanner), typeof(LocalAvoidance));
            var model = new GameObject("Model", typeof(Animator), typeof(CCDIK)).transform;
            model.SetParent(fishGo.transform);
            var tail = new GameObject("TailRag").transform;
            tail.SetParent(model);
            var jaw = new GameObject("Jaw").transform;
            jaw.SetParent(model);
            fishGo.GetComponent<LocalAvoidance>().TailRag = tail;
            Fish = fishGo.AddComponent<FishEntity>();
            Fish.JointAnchor = jaw;
            Fish.InitializeData(data, weight);
            var player = ScriptableObject.CreateInstance<Obvious.Soap.Vector3Variable>();
            player.Value = new Vector3(0, 2, -50);
            Fish.Player_CurrentPosition = player;
        }

        static GameObject Inactive(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go;
        }
    }

    /// <summary>A new profile in the first slot, selected: what the profile menu does.</summary>
    static SaveDataManager.SavePlayerDataClass NewProfile()
    {
        SaveDataManager.Instance.ResetSpecifiedPlayerData(0);
        GameManager.Instance._playerData.currentPlayerProfileIndex = 0;
        return SaveDataManager.Instance.GetCurrentPlayerData();
    }

    /// <summary>A species' data asset (a perch unless named): its entries of the catalogue.</summary>
    static FishData FishOf(GameManager.FishSpecies species = GameManager.FishSpecies.Perch)
    {
        var data = ScriptableObject.CreateInstance<FishData>();
        var fish = GameManager.Instance.gameFish[(int)species];
        data.ID = (int)species;
        data.Species = species;
        data.Name = fish.Name;
        data.WeightMax = fish.maxWeight;
        data.MoveSpeed = 1;
        data.MoveMaxSpeed = 3;
        data.weightLengthCurve = fish.weightLengthCurve;
        data.modelPath = fish.modelPath;
        data.acceptFishBaits = fish.acceptFishBaits;
        data.acceptFishLures = fish.acceptFishLures;
        return data;
    }

    /// <summary>
    /// A location's fish spawner: the water (surface at y 0) over a 10 x 4 x 10 m lake volume, its target points
    /// baked by the scene's baker, and the spawner with the level's fish data: the location's species, each up to
    /// its catalogue weight.
    /// </summary>
    static FishSpawner Spawner(GameManager.GameLocations location, int count)
    {
        new GameObject("Water") { tag = "Water" };
        var lake = new GameObject("Lake", typeof(BoxCollider)).GetComponent<BoxCollider>();
        lake.size = new Vector3(10, 4, 10);
        lake.center = new Vector3(0, -2, 0);
        var scene = new GameObject("Fishery");
        scene.SetActive(false);
        var baker = SceneContent.Wire(Child(scene, "FishTargets", typeof(FishTargetBaker)).GetComponent<FishTargetBaker>());
        FrameLoop.LoadSerialized(baker, null);
        baker.Areas.Add(new FishTargetArea { Volumes = new Collider[] { lake } });
        var spawner = Child(scene, "FishSpawner", typeof(FishSpawner)).GetComponent<FishSpawner>();
        var level = ScriptableObject.CreateInstance<LevelFishData>();
        level.StartCount = count;
        level.FishesSetting = new List<LevelFishData.FishSetting>();
        foreach (var species in location.fishSpecies)
            level.FishesSetting.Add(new LevelFishData.FishSetting { FishData = FishOf(species), Weight = new Vector2(0.1f, GameManager.Instance.gameFish[(int)species].maxWeight) });
        SetField(spawner, "LevelFishData", level);
        SetField(spawner, "player_CurrentPosition", ScriptableObject.CreateInstance<Obvious.Soap.Vector3Variable>());
        spawner.ObjectPool = Child(spawner.gameObject, "Pool");
        scene.SetActive(true);
        return spawner;
    }

    /// <summary>
    /// A fishing scene from the start, as a new user meets it: the first profile with a spinning set rigged on the
    /// equipment screen (rod, reel, the 3.5 kg mono line, a spinner), the shore (EquipmentTests.Shore), the water
    /// (surface at y 0), the hub's splash and catch panel prefabs, the converter of fish weight to length, the chat's
    /// backend, and a fish area of 20 x 4 x 20 m from 15 m out: its target points, the fish manager and the spawner
    /// with the first lake's species (perch and black bullhead), twelve fish of 0.3 to 0.9 kg, drawn beyond 20 m once
    /// the first are placed.
    /// </summary>
    static FPlayer Lake()
    {
        EquipmentTests.BootWithProfile();
        var em = EquipmentTests.OpenEquipment();
        EquipmentTests.Rig(em, (ItemType.Rod, EquipmentTests.Give(ItemType.Rod, 1)), (ItemType.Reel, EquipmentTests.Give(ItemType.Reel, 0)), (ItemType.Line, EquipmentTests.Give(ItemType.Line, 0)), (ItemType.Bait, EquipmentTests.Give(ItemType.Bait, 1)));
        UnityEngine.Object.Destroy(em.gameObject);
        var player = EquipmentTests.Shore();
        var hub = FScriptsHandler.Instance;
        hub.waterFishSplash = Enumerable.Range(0, 4).Select(i => new GameObject("Splash" + i, typeof(AudioSource))).ToArray();
        hub.fishCatchPanel = CatchPanel();
        new GameObject("FishWeightToLength", typeof(UFS2.FishWeightToLength));
        new GameObject("Chat", typeof(ChatBackendPUN));
        new GameObject("Water") { tag = "Water" };

        var lake = new GameObject("Lake", typeof(BoxCollider)).GetComponent<BoxCollider>();
        lake.size = new Vector3(20, 4, 20);
        lake.center = new Vector3(0, -2, 25);
        var scene = new GameObject("Fishery");
        scene.SetActive(false);
        var baker = SceneContent.Wire(SceneContent.Child(scene.transform, "FishTargets", typeof(FishTargetBaker)).GetComponent<FishTargetBaker>());
        FrameLoop.LoadSerialized(baker, null);
        baker.Areas.Add(new FishTargetArea { Volumes = new Collider[] { lake } });
        var level = ScriptableObject.CreateInstance<LevelFishData>();
        (level.StartCount, level.DrawDistance, level.CullDistance) = (12, 20, 100);
        level.FishesSetting = GameManager.Instance.gameLocations[0].fishSpecies
            .Select(species => new LevelFishData.FishSetting { FishData = FishOf(species), Weight = new Vector2(0.3f, 0.9f) }).ToList();
        var manager = SceneContent.Child(scene.transform, "FishManager", typeof(FishEntityManager)).GetComponent<FishEntityManager>();
        FrameLoop.LoadSerialized(manager, null);
        SetField(manager, "levelFishData", level);
        var spawner = SceneContent.Child(scene.transform, "FishSpawner", typeof(FishSpawner)).GetComponent<FishSpawner>();
        FrameLoop.LoadSerialized(spawner, null);
        SetField(spawner, "LevelFishData", level);
        SetField(spawner, "player_CurrentPosition", typeof(FPlayer).GetField("player_CurrentPosition", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(player));
        spawner.ObjectPool = SceneContent.Child(spawner, "Pool");
        scene.SetActive(true);
        return player;
    }

    /// <summary>
    /// The catch screen of a fishing scene: the HUD that opens the catch panel from its prefab (texts, stars,
    /// net bar, record badge, sound; kept under an inactive root, as assets are outside the scene), the player's
    /// parts it reaches (controller, camera, rod, avatar), and the converter of fish weight to length.
    /// </summary>
    static HudManager CatchScreen(Pond pond)
    {
        new GameObject("FishWeightToLength", typeof(UFS2.FishWeightToLength));
        new GameObject("Chat", typeof(ChatBackendPUN));
        var player = pond.Hub.m_PlayerMain;
        FrameLoop.LoadSerialized(player, null);
        player.firstPersonController = player.gameObject.AddComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();
        player.m_Camera = player.gameObject.AddComponent<Camera>();
        player.currentRod = pond.Rod;
        player.fullBodyAvatar = player.gameObject.AddComponent<FullBodyAvatar>();
        SetField(player.fullBodyAvatar, "animator", player.gameObject.AddComponent<Animator>());

        pond.Hub.fishCatchPanel = CatchPanel();

        var hud = Child(pond.Hub.m_Canvas.gameObject, "HUD", typeof(HudManager)).GetComponent<HudManager>();
        hud.enabled = false; // its frame work (pointers, rod sections) is no part of the catch
        SetField(hud, "playermain", player); // as its FixedUpdate takes it from the hub
        pond.Hub.m_HudManager = hud;
        return hud;
    }

    /// <summary>The catch panel prefab (texts, stars, net bar, record badge, sound), kept under an inactive root, as assets are outside the scene.</summary>
    static GameObject CatchPanel()
    {
        var assets = new GameObject("Assets");
        assets.SetActive(false);
        var prefab = Child(assets, "FishCatchPanel", typeof(AudioSource), typeof(FishCatchPanel));
        var panel = prefab.GetComponent<FishCatchPanel>();
        foreach (var f in typeof(FishCatchPanel).GetFields())
            if (f.FieldType == typeof(UnityEngine.UI.Text))
                f.SetValue(panel, Child(prefab, f.Name, typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>());
        panel.netStars = Child(prefab, "Stars", typeof(FishNetStars)).GetComponent<FishNetStars>();
        panel.netStars.starsImage = new UnityEngine.UI.Image[0];
        panel.fishNetProgressBar = Child(prefab, "NetBar", typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>();
        panel.personalRecordImage = Child(prefab, "Record");
        return prefab;
    }

    /// <summary>A selected profile, and a fish landed (a 2 kg perch unless named): still the fish in fight, its catch panel not yet opened.</summary>
    internal static (SaveDataManager.SavePlayerDataClass profile, Pond pond, HudManager hud) Landed(
        GameManager.FishSpecies species = GameManager.FishSpecies.Perch, float weight = 2f)
    {
        GameBoot.Start();
        var profile = NewProfile();
        var pond = new Pond(FishOf(species), weight);
        var hud = CatchScreen(pond);
        FrameLoop.Step();
        pond.Fish.SetCurrentFishInFight(pond.Rod);
        return (profile, pond, hud);
    }

    static GameObject Child(GameObject parent, string name, params System.Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent.transform);
        return go;
    }

    internal static void SetField(object target, string name, object value) =>
        target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);

    [Fact]
    public void FishGoesFromIdleThroughInterestAndAttackIntoFightAndCatch()
    {
        GameBoot.Start();
        var pond = new Pond(FishOf(), 1f);
        var fish = pond.Fish;
        var spot = new GameObject("Spot").transform;
        spot.position = new Vector3(0, -2, 0);
        var waypoint = new GameObject("Waypoint").transform;
        waypoint.position = new Vector3(100, -2, 100);
        var attractor = new GameObject("Attractor").transform;
        attractor.position = new Vector3(0, -2, 1);
        var area = new FishTargetArea { OverallPoints = new List<FishTarget> { new FishTarget { Transform = waypoint } } };

        var log = new List<string>();
        System.Action fightIn = () => log.Add("fight enter"), fightOut = () => log.Add("fight exit"), caughtIn = () => log.Add("catch enter");
        FishFightState.OnEnter += fightIn;
        FishFightState.OnExit += fightOut;
        FishCatchState.OnEnter += caughtIn;
        try
        {
            FrameLoop.Step();
            Assert.True(fish.IsCulled);
            Assert.Equal(FishState.Idle, fish.CurrentFishState);

            fish.Draw(new FishTarget { Transform = spot, Area = area });
            fish.TryAttract(attractor);
            FrameLoop.Step();
            Assert.Equal(FishState.Interest, fish.CurrentFishState);

            fish.LostAttract();
            FrameLoop.Step();
            Assert.Equal(FishState.MoveToWaypoint, fish.CurrentFishState);

            // Drawn on its way, the fish keeps close to what draws it until it loses interest.
            fish.TryAttract(attractor);
            FrameLoop.Run(100);
            Assert.Equal(FishState.Interest, fish.CurrentFishState);
            Assert.True(Vector3.Distance(fish.transform.position, attractor.position) < 3f);
            fish.LostAttract();
            FrameLoop.Step();
            Assert.Equal(FishState.MoveToWaypoint, fish.CurrentFishState);

            // The lure is noticed; the fish attacks once 15 s have passed since it last dropped a target
            // (on entering MoveToWaypoint).
            fish.LureTarget = pond.Lure.transform;
            fish.rod = pond.Rod;
            float noticed = Time.time;
            while (fish.CurrentFishState == FishState.MoveToWaypoint && Time.time < noticed + 20) FrameLoop.Step();
            Assert.Equal(FishState.Atack, fish.CurrentFishState);
            Assert.InRange(Time.time - noticed, 15f, 15.1f);
            Assert.Equal(fish, FishEntity.CurrentFishInAttack);

            fish.IsInDistanceToLure = true;
            FrameLoop.Step();
            Assert.Equal(FishState.Fight, fish.CurrentFishState);
            Assert.Equal(fish, FishEntity.CurrentFishInFight);
            Assert.Null(FishEntity.CurrentFishInAttack); // the attack was exited

            fish.IsCatched = true;
            FrameLoop.Step();
            Assert.Equal(FishState.Catched, fish.CurrentFishState);
            Assert.Equal(new[] { "fight enter", "fight exit", "catch enter" }, log);
        }
        finally
        {
            FishFightState.OnEnter -= fightIn;
            FishFightState.OnExit -= fightOut;
            FishCatchState.OnEnter -= caughtIn;
        }
    }

    [Fact]
    public void CatchPanelShowsTheFishAndCountsTheCatch()
    {
        var (profile, _, hud) = Landed();
        profile.PlayerFishNetExp = 19; // one short of net level 2

        hud.ShowHideFishCatchPanel(true); // as the landing animation ends
        FrameLoop.Run(5);

        var panel = hud.fishCatchPanel;
        var length = GameManager.Instance.gameFish[1].weightLengthCurve.Evaluate(2f);
        Assert.InRange(length, 42f, 52f); // between the catalogue's 1.5 kg and 3 kg perch
        Assert.Equal(length.ToString("F2") + " cm", panel.fishLengthText.text);
        Assert.Equal("$ 12.00", panel.fishPriceText.text); // 2 kg x 6 coins
        Assert.Equal("+ 1", panel.boostExpText.text); // the fish outweighs the gear (1 kg without reel and line) by 1 kg
        Assert.Equal("9.00 EXP", panel.incomeExpKeepText.text); // 2 kg x 2 points x 2, + 1
        Assert.Equal("14.00 XP", panel.incomeExpText.text); // released: 1.5 times, rounded up
        Assert.Equal("19/20", panel.fishnetProgressText.text);
        Assert.Equal("5kg", panel.fishnetLevelText.text);
        Assert.Equal((0, 2), (profile.PlayerFishNetExp, profile.PlayerFishNetLevel)); // 19 + a quarter of 2 kg rounded up fills 20
        Assert.True(panel.personalRecordImage.activeSelf);
        Assert.Equal(2f, Assert.Single(profile.PlayerPersonalRecords).weight);
        Assert.Equal((1, 2f), (profile.TotalFish, profile.TotalFishWeight));
    }

    [Fact]
    public void KeptFishGoesIntoTheNetAndPaysItsExp()
    {
        var (profile, pond, hud) = Landed();
        hud.ShowHideFishCatchPanel(true);
        float exp = profile.PlayerExp;

        hud.fishCatchPanel.KeepButton();
        FrameLoop.Step();

        var kept = Assert.Single(profile.PlayerFishNet);
        Assert.Equal((GameManager.FishSpecies.Perch, 2f, 12f), (kept.species, kept.weight, kept.price));
        Assert.Equal(9f, profile.PlayerExp - exp); // the base exp and the equipment bonus, as the panel shows
        Assert.False(pond.Fish); // the kept fish leaves the water
        Assert.Null(FishEntity.CurrentFishInFight);
        Assert.Null(hud.fishCatchPanel);
    }

    [Fact]
    public void ReleasedFishPaysHalfMoreExpAndStaysOutOfTheNet()
    {
        var (profile, pond, hud) = Landed();
        hud.ShowHideFishCatchPanel(true);
        float exp = profile.PlayerExp;

        hud.fishCatchPanel.ReleaseButton();
        FrameLoop.Step();

        Assert.Empty(profile.PlayerFishNet);
        Assert.Equal(14f, profile.PlayerExp - exp); // as the panel shows
        Assert.False(pond.Fish);
        Assert.Null(hud.fishCatchPanel);
    }

    [Fact]
    public void FullNetRefusesTheFishUntilItsLevelHoldsMore()
    {
        var (profile, pond, hud) = Landed();
        profile.PlayerFishNet.Add(new GameManager.PlayerData.CFishNet { species = GameManager.FishSpecies.Perch, weight = 4f });
        hud.ShowHideFishCatchPanel(true);
        float exp = profile.PlayerExp;

        hud.fishCatchPanel.KeepButton(); // level 1 holds 5 kg
        Assert.Single(profile.PlayerFishNet);
        Assert.Equal("FISHNET_ISFULL", Assert.Single(GameManager.Instance.messageBoxStack).message_key);
        Assert.Equal(exp, profile.PlayerExp);
        Assert.True(hud.fishCatchPanel);
        Assert.Equal(pond.Fish, FishEntity.CurrentFishInFight);

        profile.PlayerFishNetLevel = 2; // 10 kg
        hud.fishCatchPanel.KeepButton();
        Assert.Equal(2, profile.PlayerFishNet.Count);
    }

    [Theory]
    [InlineData(true, 1, 0, 2f, true)]   // a lure the perch takes
    [InlineData(false, 0, 0, 2f, true)]  // a worm on a #16 hook, made for 0 to 3.5 kg
    [InlineData(false, 0, 1, 1f, false)] // a worm on a #8 hook, made for 1.4 kg and more
    [InlineData(false, 1, 0, 2f, false)] // a bait the perch does not take
    public void FishTargetsTheTackleOnlyIfItTakesTheBaitAndTheHookHoldsIt(bool lure, int baitId, int hookId, float weight, bool taken)
    {
        GameBoot.Start();
        var slot = NewProfile().PlayerSlotsEquip[0];
        var pond = new Pond(FishOf(), weight);
        slot.bait.ID = baitId;
        slot.hook.ID = hookId;
        pond.Rod.indexOfslot = 0;
        Transform tackle = pond.Lure.transform;
        if (lure) pond.Rod.currentLure = pond.Lure;
        else
        {
            var hook = Child(pond.Rod.gameObject, "Hook", typeof(FHook), typeof(FBait));
            hook.GetComponent<FHook>().currentRod = pond.Rod;
            pond.Rod.currentBait = hook.GetComponent<FBait>();
            tackle = hook.transform;
        }

        pond.Fish.SetLureTarget(tackle);

        Assert.Equal(taken ? tackle : null, pond.Fish.LureTarget);
        Assert.Equal(taken ? pond.Rod : null, pond.Fish.rod);
    }

    [Fact]
    public void PersonalRecordFollowsTheHeaviestCatchOfEachSpecies()
    {
        var (profile, _, _) = Landed();
        var game = GameManager.Instance;

        Assert.True(game.CheckFishReccord((int)GameManager.FishSpecies.Perch, 2f));
        Assert.False(game.CheckFishReccord((int)GameManager.FishSpecies.Perch, 2f));
        Assert.False(game.CheckFishReccord((int)GameManager.FishSpecies.Perch, 1.5f));
        Assert.True(game.CheckFishReccord((int)GameManager.FishSpecies.Perch, 3f));
        Assert.True(game.CheckFishReccord((int)GameManager.FishSpecies.BlackBullhead, 0.5f));

        Assert.Equal(new[] { (GameManager.FishSpecies.Perch, 3f), (GameManager.FishSpecies.BlackBullhead, 0.5f) },
            profile.PlayerPersonalRecords.ConvertAll(r => (r.fishSpecies, r.weight)));
    }

    [Fact]
    public void StrongerSkillOfAPairAndTheTimeBoostRaiseFishPriceAndExp()
    {
        GameBoot.Start();
        var profile = NewProfile();
        foreach (var skill in new[] { GameManager.Skills.cash_boost_10p, GameManager.Skills.cash_boost_5p, GameManager.Skills.exp_boost_10p, GameManager.Skills.exp_boost_5p })
            profile.PlayerSkills.Add(new GameManager.PlayerData.CSkills { skill = skill, isBuyed = true });
        profile.TimeBoostCash = profile.TimeBoostExp = 60;

        Assert.Equal(8.25f, GameManager.Instance.GetFishPrice((int)GameManager.FishSpecies.Perch, 1f)); // 6 x 1.1 x 1.25
        Assert.Equal(6f, GameManager.Instance.GetFishExp((int)GameManager.FishSpecies.Perch, 1f)); // 4 x 1.1 x 1.25, rounded up
    }

    [Fact]
    public void AquariumFishGrowsAndGetsHungryWithServerTime()
    {
        GameBoot.Start();
        var profile = NewProfile();
        var socket = ServerManager.Instance.socket.Instance;
        socket.RaiseEvent("ON_GET_SERVER_TIME", "{\"time\": 1000000}");
        FrameLoop.Run(6 * 60); // the time is taken each second, the aquariums are updated each 5 s
        Assert.True(GameManager.Instance._playerData.AddFishToAquarium(GameManager.FishSpecies.Perch, 1f));
        var fish = Assert.Single(profile.PlayerAquarium[0].fish);
        float feed = fish.currentFeed;

        socket.RaiseEvent("ON_GET_SERVER_TIME", "{\"time\": 1005000}");
        FrameLoop.Run(6 * 60);

        Assert.Equal(0.01f, fish.growthWeight, 4); // 1 kg x 5000 s x 0.000002
        Assert.Equal(feed - 0.1f, fish.currentFeed, 4); // 5000 s x 0.00002
        Assert.Equal(0.01f / 1.5f, fish.lifeTime, 4); // towards the aquarium's 1.5 kg of growth
    }

    [Fact]
    public void ALocationsFishSpawnFromItsData()
    {
        GameBoot.Start();
        NewProfile();
        var lake = GameManager.Instance.gameLocations[0]; // black bullhead and perch
        var spawner = Spawner(lake, 6);

        FrameLoop.Run(8); // a frame's wait, then a fish a frame

        var fish = spawner.ObjectPool.GetComponentsInChildren<FishEntity>();
        Assert.Equal(6, fish.Length);
        foreach (var f in fish)
        {
            var species = GameManager.Instance.gameFish[(int)f.Data.Species];
            Assert.Contains(f.Data.Species, lake.fishSpecies);
            Assert.InRange(f.Weight, 0.1f, species.maxWeight);
            var model = f.transform.GetChild(0);
            Assert.Equal(species.modelPath[0] + "(Clone)", model.name); // the species' model, its fish behaviour stripped
            Assert.Null(model.GetComponent<FFish>());
            Assert.Equal((model.Find("TailRag"), model), (f.GetComponent<LocalAvoidance>().TailRag, f.JointAnchor.parent));
        }
    }

    // A location whose baker holds two fish areas: the lake (10 x 4 x 10 m), and the bank beside it, over the land
    // (terrain), where no point is baked. Of two hooks, one lies in the lake, the other on the bank.
    [Fact]
    public void FishAreDrawnAroundAHookInTheLakeWhileAnotherLiesOnTheBank()
    {
        GameBoot.Start();
        NewProfile();
        new GameObject("Water") { tag = "Water" };
        new GameObject("Canvas", typeof(Canvas));
        new GameObject("Scene", typeof(SceneSettings));
        var hub = new GameObject("Scripts").AddComponent<FScriptsHandler>();
        hub.enabled = false; // its scene-loading overlay is no part of fishing
        hub.waterFishSplash = new[] { new GameObject("Splash", typeof(AudioSource)) };
        var land = new GameObject("Land", typeof(BoxCollider)) { layer = LayerMask.NameToLayer("Terrain") }.GetComponent<BoxCollider>();
        (land.center, land.size) = (new Vector3(20, -0.5f, 0), new Vector3(10, 1, 10));
        var scene = new GameObject("Fishery");
        scene.SetActive(false);
        var baker = SceneContent.Wire(SceneContent.Child(scene.transform, "FishTargets", typeof(FishTargetBaker)).GetComponent<FishTargetBaker>());
        FrameLoop.LoadSerialized(baker, null);
        baker.GroundLayerMask = LayerMask.GetMask("Terrain");
        void Area(string name, Vector3 center, Vector3 size)
        {
            var volume = SceneContent.Child(baker, name, typeof(BoxCollider), typeof(FishArea)).GetComponent<BoxCollider>();
            (volume.center, volume.size) = (center, size);
        }
        Area("Lake", new Vector3(0, -2, 0), new Vector3(10, 4, 10));
        Area("Bank", new Vector3(20, -1, 0), new Vector3(10, 2, 10));
        var level = ScriptableObject.CreateInstance<LevelFishData>();
        (level.StartCount, level.DrawDistance, level.CullDistance) = (6, 2, 100);
        level.FishesSetting = new List<LevelFishData.FishSetting> { new LevelFishData.FishSetting { FishData = FishOf(), Weight = new Vector2(0.3f, 0.9f) } };
        var manager = SceneContent.Child(scene.transform, "FishManager", typeof(FishEntityManager)).GetComponent<FishEntityManager>();
        FrameLoop.LoadSerialized(manager, null);
        SetField(manager, "levelFishData", level);
        var spawner = SceneContent.Child(scene.transform, "FishSpawner", typeof(FishSpawner)).GetComponent<FishSpawner>();
        FrameLoop.LoadSerialized(spawner, null);
        SetField(spawner, "LevelFishData", level);
        SetField(spawner, "player_CurrentPosition", ScriptableObject.CreateInstance<Obvious.Soap.Vector3Variable>());
        spawner.ObjectPool = SceneContent.Child(spawner, "Pool");
        foreach (var at in new[] { new Vector3(0, -1, 0), new Vector3(20, 0.1f, 0) })
        {
            var hook = UnityEngine.Object.Instantiate(GameManager.Instance.gameHooks[0].GetModelPrefab(), at, Quaternion.identity);
            hook.GetComponent<Rigidbody>().isKinematic = true; // lying still
        }
        scene.SetActive(true);

        FrameLoop.Run(600);

        var fish = spawner.ObjectPool.GetComponentsInChildren<FishEntity>();
        Assert.Equal(6, fish.Length);
        Assert.All(fish, f => Assert.False(f.IsCulled)); // each drawn at a point of the lake
    }

    // A far cast from the start: while the spinner flies off the open spool, the reel raises its unwinding sound once.
    [Fact]
    public void AFarCastPlaysTheSpoolsUnwindingSoundOnce()
    {
        var player = Lake();
        var input = ReInput.players.GetPlayer(0);
        FrameLoop.Run(120); // in the first 2 s of play the rod holders block taking a rod out
        input.PressButton("showSlot0");
        FrameLoop.Run(130); // and a rod just taken casts after 2 s
        var reel = player.currentRod.currentReel;
        var unwound = new List<Transform>();
        Action<float, Transform> sound = (_, from) => unwound.Add(from);
        FReel.OnThrowSpoolUnwindingGlobal += sound;
        try
        {
            input.SetButton("FarCastButton", true);
            FrameLoop.Run(60);
            input.SetButton("FarCastButton", false);
            for (float end = Time.time + 10; (player.currentRod.isThrowing || !player.currentRod.currentLure.waterDisplacement.IsInWater) && Time.time < end;) FrameLoop.Step();
        }
        finally
        {
            FReel.OnThrowSpoolUnwindingGlobal -= sound;
        }
        Assert.Equal(new[] { reel.transform }, unwound);
    }

    // From the start, through the game's own handlers: a near and a far cast, reeling, a bite let go, a bite struck, the
    // fight, the landing and the catch panel, and the fish kept.
    [Fact]
    public void ACastSpinnerIsTakenAndAStruckFishIsFoughtLandedAndKept()
    {
        var player = Lake();
        var input = ReInput.players.GetPlayer(0);
        void Hold(string action, int frames) { input.SetButton(action, true); FrameLoop.Run(frames); input.SetButton(action, false); FrameLoop.Step(); }
        void RunUntil(Func<bool> done, float seconds) { for (float end = Time.time + seconds; !done() && Time.time < end;) FrameLoop.Step(); }
        FrameLoop.Run(120); // in the first 2 s of play the rod holders block taking a rod out
        input.PressButton("showSlot0");
        FrameLoop.Run(130); // and a rod just taken casts after 2 s
        var rod = player.currentRod;
        var (line, lure, tip) = (rod.fishingLine.currentLineHandler, rod.currentLure, rod.fishingLine.rodLinePoints[0]);
        float Out() => Vector3.Distance(lure.transform.position, tip.position); // as the line runs from the rod's tip
        float Cast() => new Vector2(lure.transform.position.x, lure.transform.position.z - player.transform.position.z).magnitude;
        void Landed() => RunUntil(() => !rod.isThrowing && lure.waterDisplacement.IsInWater && lure.rigidbody.velocity.y > -1, 10);

        Hold("NearCastButton", 60); // the line to the left hand, then the power bar
        Landed();
        Assert.InRange(Cast(), 4f, 12f); // the near target, 12 m out looking level, short of it by the power missed
        Assert.Equal(Out(), line.PhisicsLineOut, 0.5f);
        Hold("Reeling", 600);
        Assert.Equal(0f, line.PhisicsLineOut);

        Hold("FarCastButton", 60); // a second's hold: the bar at 0.7 of (35 m + the spinner's 7)
        Landed();
        Assert.InRange(Cast(), 28f, 31f);
        Assert.Equal(Out(), line.PhisicsLineOut, 0.5f);
        var (lineOut, cast) = (line.PhisicsLineOut, Cast());
        Hold("Reeling", 60);
        Assert.InRange(line.PhisicsLineOut, lineOut - 2f, lineOut - 1f);
        Assert.InRange(Cast(), cast - 2f, cast - 0.5f);

        RunUntil(() => FishEntity.CurrentFishInFight, 300);
        var fish = FishEntity.CurrentFishInFight;
        Assert.Contains(fish.Data.acceptFishLures, l => l.baitId == lure.gameID); // a perch: the bullheads leave the spinner
        float bite = Time.time;
        RunUntil(() => !FishEntity.CurrentFishInFight, 10);
        Assert.InRange(Time.time - bite, 4.9f, 5.2f); // not struck, it spits the lure out
        Assert.False(fish.IsHooked);
        Assert.Equal(line.EndLineRigidbody, lure.CfgJoint.connectedBody); // back on the line

        Hold("Reeling", 1200); // in, and cast again where the fish are
        Hold("FarCastButton", 60);
        Landed();
        RunUntil(() => FishEntity.CurrentFishInFight, 300);
        fish = FishEntity.CurrentFishInFight;
        Hold("rodPullUpButton", 10);
        Assert.True(fish.IsHooked);
        input.SetButton("Reeling", true);
        RunUntil(() => line.PhisicsLineOut == 0 && fish.Stamina01 == 0, 120); // reeled in, and worn out
        input.SetButton("Reeling", false);
        Assert.Equal((true, 0f), (Placeholders.IsFishCanTaken.Value, fish.Stamina01)); // by the rod, out of the water
        Assert.Equal(FScriptsHandler.Instance.fishFightData.GetTuggingForceExhausted(fish), fish.WeightTugging);

        var hud = FScriptsHandler.Instance.m_HudManager;
        input.SetButton("rodPullUpButton", true); // held to take the fish by the line
        RunUntil(() => hud.fishCatchPanel, 5);
        input.SetButton("rodPullUpButton", false);
        FrameLoop.Run(5); // the panel counts up its price and exp
        var panel = hud.fishCatchPanel;
        float price = GameManager.Instance.GetFishPrice(fish.Data.ID, fish.Weight);
        Assert.Equal(GameManager.Instance.ConvertWeight(fish.Weight).ToString(), panel.fishWeightText.text);
        Assert.Equal(GameManager.Instance.ConvertWeightFishToLengthWithUnit(fish.Data.Species, fish.Weight), panel.fishLengthText.text);
        Assert.Equal("$ " + price.ToString("F2"), panel.fishPriceText.text);
        Assert.NotEqual("0 EXP", panel.incomeExpKeepText.text);

        panel.KeepButton();
        FrameLoop.Step();
        var kept = Assert.Single(SaveDataManager.Instance.GetCurrentPlayerData().PlayerFishNet);
        Assert.Equal((fish.Data.Species, fish.Weight, price), (kept.species, kept.weight, kept.price));
    }
}

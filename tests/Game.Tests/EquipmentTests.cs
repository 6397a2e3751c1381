/*
 * Drives the game's equipment screen, settings pages, key-binding page, language choice and set
 * switching through scene objects built by hand, then checks the profile and save data they
 * change. BootWithProfile (or GameBoot.Start) must run first, because Give, the screens and the
 * assertions all read the current profile through the SaveDataManager singleton. Give fills that
 * profile with items, and the Open helpers build each canvas inactive. Add, Children, Prefab and
 * Wire fill the canvas's references with child objects before it is activated and stepped. A test
 * then calls the UI's own handlers and advances frames with FrameLoop before asserting, since
 * several results only appear on the next frame. The prefab holder is static, so one holder serves
 * every screen built later.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Rewired;
using Xunit;
using ItemType = GameManager.ItemType;
using Slot = GameManager.PlayerData.CSlots;

/// <summary>Equipment sets (the equipment screen and its item popup), settings and language.</summary>
public class EquipmentTests
{
    /// <summary>
    /// Read again on each use, so after currentPlayerProfileIndex changes it returns the newly
    /// chosen profile's data.
    /// </summary>
    static SaveDataManager.SavePlayerDataClass Profile => Singleton<SaveDataManager>.Instance.GetCurrentPlayerData();

    // What the profile menu does when the first profile is chosen.
    internal static void BootWithProfile()
    {
        GameBoot.Start();
        // Must follow GameBoot.Start and come before Profile is read, since Profile follows this
        // index.
        GameManager.Instance._playerData.currentPlayerProfileIndex = 0;
        Profile.IsEnabled = true;
    }

    // Items as a shop purchase leaves them in the profile.
    internal static int Give(ItemType type, int id, int amount = 1, int wear = 100)
    {
        int uid = GameManager.GetUniqueNumber();
        // Each call adds a new entry with a fresh unique id, even when an entry with the same ID
        // exists. Two rods of ID 1 given separately therefore stay two stacks, which the reset
        // test relies on. A type with no case here, such as Leader, adds nothing but still uses up
        // a unique number.
        switch (type)
        {
            case ItemType.Rod: Profile.PlayerRods.Add(new GameManager.PlayerData.CRods { ID = id, amount = amount, uniqueId = uid, wear = wear }); break;
            case ItemType.Reel: Profile.PlayerReels.Add(new GameManager.PlayerData.CReels { ID = id, amount = amount, uniqueId = uid, wear = wear }); break;
            // Lines are the only items given a length, 150.
            case ItemType.Line: Profile.PlayerLines.Add(new GameManager.PlayerData.CLines { ID = id, amount = amount, uniqueId = uid, wear = wear, lenght = 150 }); break;
            case ItemType.Float: Profile.PlayerFloats.Add(new GameManager.PlayerData.CFloats { ID = id, amount = amount, uniqueId = uid, wear = wear }); break;
            case ItemType.Hook: Profile.PlayerHooks.Add(new GameManager.PlayerData.CHooks { ID = id, amount = amount, uniqueId = uid, wear = wear }); break;
            case ItemType.Bait: Profile.PlayerBaits.Add(new GameManager.PlayerData.CBaits { ID = id, amount = amount, uniqueId = uid, wear = wear }); break;
            case ItemType.Weight: Profile.PlayerWeights.Add(new GameManager.PlayerData.CWeights { ID = id, amount = amount, uniqueId = uid, wear = wear }); break;
        }
        return uid;
    }

    // ---- scene content: objects built as the engine loads them (inactive, serialized defaults, references) ----

    // A child object per empty reference to an engine object (text, image, button, container...), as the scene holds them.
    static void Wire(Component c)
    {
        // Serialized defaults are loaded first, so the checks below see the values the component
        // would have after loading.
        FrameLoop.LoadSerialized(c, null);
        foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            var t = f.FieldType;
            // Fields the inspector would not show are left alone, as are fields that already hold
            // an object. A reference assigned before Wire, such as playerHeader, therefore
            // survives.
            if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.IsDefined(typeof(HideInInspector), true) || (f.GetValue(c) as UnityEngine.Object) != null) continue;
            // Only GameObject fields and component types from the engine's own assembly get a
            // child. Fields typed as the game's scripts stay empty unless a helper sets them.
            if (t != typeof(GameObject) && !(typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(GameObject).Assembly)) continue;
            var go = new GameObject(f.Name);
            go.transform.SetParent(c.transform, false);
            // A Transform field takes the child's existing transform. Any other component type is
            // added to the child, so a Text field named msgText gets a child "msgText" carrying a
            // Text.
            f.SetValue(c, t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : (object)go.AddComponent(t));
        }
    }

    /// <summary>
    /// The active state is set before the component is added and wired. Passing active false gives
    /// an object that starts disabled, like the player header and signalizer.
    /// </summary>
    static T Add<T>(Transform parent, string name, bool active = true) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(active);
        go.transform.SetParent(parent, false);
        var c = go.AddComponent<T>();
        Wire(c);
        return c;
    }

    /// <summary>
    /// Builds count siblings named by index, e.g. "SetButton0" to "SetButton5", each with the given
    /// component types. They are not wired.
    /// </summary>
    static Transform[] Children(Transform parent, string name, int count, params Type[] types) =>
        Enumerable.Range(0, count).Select(i =>
        {
            var go = new GameObject(name + i, types);
            go.transform.SetParent(parent, false);
            return go.transform;
        }).ToArray();

    // Prefab assets: kept under an inactive holder, so only their copies live in the scene.
    static Transform prefabs;
    /// <summary>
    /// The holder is made inactive on first use, so a prefab's components never run until a screen
    /// copies them.
    /// </summary>
    static GameObject Prefab<T>(Action<T> setup = null) where T : Component
    {
        if (!prefabs) { var h = new GameObject("Prefabs"); h.SetActive(false); prefabs = h.transform; }
        var c = Add<T>(prefabs, typeof(T).Name);
        setup?.Invoke(c);
        return c.gameObject;
    }

    /// <summary>
    /// Text of the first message popup found, or null when none exists.
    /// </summary>
    static string Message => UnityEngine.Object.FindObjectOfType<MessagePopup>()?.msgText.text;

    // The equipment screen's canvas: the set buttons, the set view and the item popup.
    internal static EquipmentManager OpenEquipment()
    {
        var root = new GameObject("Equipment");
        root.SetActive(false);
        root.AddComponent<Canvas>();
        var em = root.AddComponent<EquipmentManager>();
        // Twelve sprite slots, so any item type's index finds an entry. The hover fill starts
        // empty.
        em.slotItemPrefab = Prefab<SlotItem>(s => { s.gameObject.AddComponent<Image>(); s.itemTypeSprite = new Sprite[12]; s.hoverProgress.fillAmount = 0; });
        em.slotItemInfoBarPrefab = Prefab<SlotInfoBarScript>(s => s.gameObject.AddComponent<Animator>());
        em.infoItemSlotInfoPrefab = Prefab<StatItemEquiped>();
        em.playerHeader = Add<PlayerHeader>(root.transform, "PlayerHeader", false);
        // Wired after the prefabs and header are assigned, so those references are kept and the
        // remaining empty ones get children.
        Wire(em);
        var sets = new GameObject("Sets").transform;
        sets.SetParent(root.transform, false);
        em.slotButtons = Children(sets, "SetButton", 6, typeof(Image), typeof(Hover));
        // Each set button's Hover gets its own references and a Text child for its label.
        foreach (var b in em.slotButtons) { Wire(b.GetComponent<Hover>()); new GameObject("Text", typeof(Text)).transform.SetParent(b, false); }
        em.resetButtons = Children(root.transform, "Reset", 6, typeof(Button)).Select(t => t.GetComponent<Button>()).ToArray();
        em.damageSignSlot = Children(root.transform, "Damage", 5, typeof(Image)).Select(t => t.GetComponent<Image>()).ToArray();
        // Three options, so sort indices 0 to 2 can be chosen and shown.
        em.sortDropdown.AddOptions(new List<string> { "", "", "" });
        // The popup container is disabled before EquipPopup is added, so the popup starts closed.
        em.popupItemsContent.gameObject.SetActive(false);
        var popup = em.popupItemsContent.gameObject.AddComponent<EquipPopup>();
        popup.installSignalizerOptionsContent = Add<InstallSignalizer>(popup.transform, "Signalizer", false);
        popup.FishListItemPrefab = Prefab<BaitFishListItem>();
        Wire(popup);
        popup.sortingTabsContents = Children(popup.transform, "Tabs", 11);
        root.SetActive(true);
        // Two frames run after activation before the screen is handed back.
        FrameLoop.Run(2);
        return em;
    }

    // The settings screen's canvas: its pages, labels and controls, the sliders with the scene's ranges.
    static SettingsManager OpenSettings()
    {
        // Built inactive like the equipment canvas and activated once every page and control
        // exists.
        var root = new GameObject("Settings");
        root.SetActive(false);
        root.AddComponent<Canvas>();
        var sm = root.AddComponent<SettingsManager>();
        sm.playerHeader = Add<PlayerHeader>(root.transform, "PlayerHeader", false);
        Wire(sm);
        sm.SettingsContents = Children(root.transform, "Page", 7);
        sm.controlsLabelText = Children(root.transform, "Label", 2, typeof(Text)).Select(t => t.GetComponent<Text>()).ToArray();
        sm.MaxFpsButtons = Children(root.transform, "MaxFps", 2, typeof(Button)).Select(t => t.GetComponent<Button>()).ToArray();
        // Slider.value clamps to the slider's range, which would be 0 to 1 without these ranges. A
        // saved mouse sensitivity of 2 would then read back as 1, whereas the settings test
        // expects 2 after applying. Shadow distance keeps its minimum of 0.
        FrameLoop.LoadSerialized(sm.mouseSensitivity, "{\"m_MinValue\":0.1,\"m_MaxValue\":5}");
        FrameLoop.LoadSerialized(sm.cursorSensitivity, "{\"m_MinValue\":0.1,\"m_MaxValue\":5}");
        FrameLoop.LoadSerialized(sm.fovSlider, "{\"m_MinValue\":40,\"m_MaxValue\":90}");
        FrameLoop.LoadSerialized(sm.shadowDistance, "{\"m_MaxValue\":500}");
        root.SetActive(true);
        FrameLoop.Step();
        return sm;
    }

    // The settings' key page: its row container and the row prefab (label, capture prompt, conflict marker, key caps).
    static KeyBindManager OpenKeyPage()
    {
        // The row prefab carries three key-cap prefabs, one per key a row can show.
        var root = new GameObject("KeyBinds");
        root.SetActive(false);
        var page = root.AddComponent<KeyBindManager>();
        page.slotPrefab = Prefab<KeyBindListItem>(row => row.KeyPrefabs = new[] { Prefab<KeyBindItem>(), Prefab<KeyBindItem>(), Prefab<KeyBindItem>() });
        Wire(page);
        root.SetActive(true);
        FrameLoop.Step();
        return page;
    }

    // The fishing scene's part that holds the sets: its canvas, the player (not woken: its character isn't
    // here), the inventory, the scene hub and the quick menu with a button per set on its first tab.
    static QuickMenu FishingScene(int sets)
    {
        // The player is added inactive, so only the quick menu, inventory and hub take part.
        var root = new GameObject("Fishing");
        root.SetActive(false);
        new GameObject("Canvas", typeof(Canvas)).transform.SetParent(root.transform, false);
        new GameObject("MasterAudio").transform.SetParent(root.transform, false);
        Add<SceneSettings>(root.transform, "SceneSettings");
        Add<InventoryManager>(root.transform, "Inventory");
        var hub = Add<FScriptsHandler>(root.transform, "FScriptsHandler");
        hub.m_PlayerMain = Add<FPlayer>(root.transform, "Player", false);
        var menu = Add<QuickMenu>(root.transform, "QuickMenu");
        menu.gameObject.AddComponent<AudioSource>();
        // The main container starts hidden, as a closed menu.
        menu.mainContainer.SetActive(false);
        // A single content page, "Sets", with no tab buttons, holding the set buttons.
        menu.Content = new[] { new GameObject("Sets") };
        menu.ContentButtonsList.Add(new QuickMenu.ContentButtonsClass { ContentButtons = new GameObject[0] });
        menu.Content[0].transform.SetParent(menu.mainContainer.transform, false);
        for (int i = 0; i < sets; i++)
        {
            // Image and Button are added after Add has wired the button, and slotID tells each
            // button which set it stands for.
            var b = Add<SelectSetButton>(menu.Content[0].transform, "Set" + i);
            b.gameObject.AddComponent<Image>();
            b.gameObject.AddComponent<Button>();
            b.slotID = i;
        }
        root.SetActive(true);
        FrameLoop.Step();
        return menu;
    }

    // The part of a fishing scene that takes sets in hand: its canvas, ground, the scene hub (its scene-loading overlay is
    // no part of this job) with the rods' action curves, the inventory, the ropes' updater, the HUD, the main camera with
    // its controller, and the player on the shore (controller, camera, light). The player's body and the gear are the
    // game's assets.
    internal static FPlayer Shore()
    {
        // Built inactive, then activated with one frame, once the player and hub are linked.
        var root = new GameObject("Fishing");
        root.SetActive(false);
        new GameObject("Canvas", typeof(Canvas)).transform.SetParent(root.transform, false);
        new GameObject("MasterAudio").transform.SetParent(root.transform, false);
        var land = SceneContent.Child(root.transform, "Land", typeof(BoxCollider)).GetComponent<BoxCollider>();
        land.size = new Vector3(100, 1, 20); // the shore, 10 m to the water's edge
        // With a height of 1 and its centre at -0.5, the ground's top is at y 0, so the player
        // placed at y 1 starts above it.
        land.center = new Vector3(0, -0.5f, 0);
        Add<SceneSettings>(root.transform, "SceneSettings");
        SceneContent.Child(root.transform, "Inventory", typeof(InventoryManager));
        SceneContent.Child(root.transform, "ObiFixedUpdater", typeof(Obi.ObiLateFixedUpdater));
        Hud(root.transform);
        var camera = SceneContent.Child(root.transform, "Camera", typeof(Camera), typeof(Crepuscular), typeof(Cinemachine.CinemachineBrain));
        // Tagged as the main camera, so lookups for the main camera find it.
        camera.tag = "MainCamera";
        Wire(camera.AddComponent<UFS2.Gameplay.GameCameraController>());
        var go = SceneContent.Child(root.transform, "Player", typeof(CharacterController));
        go.transform.position = new Vector3(0, 1, 0);
        // The first-person controller gets its serialized defaults but no wiring.
        FrameLoop.LoadSerialized(go.AddComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>(), null);
        var player = go.AddComponent<FPlayer>();
        FrameLoop.LoadSerialized(player, null);
        FishingTests.SetField(player, "isFishCanTaken", Placeholders.IsFishCanTaken); // the project's asset, shared with the line prefabs
        SceneContent.Wire(player);
        var hub = Add<FScriptsHandler>(root.transform, "FScriptsHandler");
        // The hub is disabled and points at this player before it is wired.
        hub.enabled = false;
        hub.m_PlayerMain = player;
        SceneContent.Wire(hub);
        // Each of the four rod actions gets a straight curve from (0,0) to (1,1).
        foreach (var action in new[] { hub.rodActionCurveSlow, hub.rodActionCurveMedium, hub.rodActionCurveFast, hub.rodActionCurveExtraFast })
            action.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        root.SetActive(true);
        FrameLoop.Step();
        return player;
    }

    // The fishing HUD: its panels and texts, bars of ten segments and the colours they take, the boxes holding the
    // reset-cast counter and the float depth, and the throw bar prefab.
    static void Hud(Transform root)
    {
        // The counter fill and leader text sit under their own named children and are assigned
        // before wiring, so Wire leaves them in place.
        var hud = SceneContent.Child(root, "HUD", typeof(HudManager)).GetComponent<HudManager>();
        hud.getQCounterFill = SceneContent.Child(SceneContent.Child(hud, "QCounter").transform, "Fill", typeof(Image)).GetComponent<Image>();
        hud.LeaderLevelText = SceneContent.Child(SceneContent.Child(hud, "Leader").transform, "Text", typeof(Text)).GetComponent<Text>();
        SceneContent.Wire(hud);
        // Every public Image[] or Text[] field becomes a bar of ten children named after the field
        // plus an index. Every Color[] field gets white, green, gray and red.
        foreach (var f in typeof(HudManager).GetFields())
            if (f.FieldType == typeof(Image[]) || f.FieldType == typeof(Text[]))
            {
                var bar = Array.CreateInstance(f.FieldType.GetElementType(), 10);
                for (int i = 0; i < bar.Length; i++) bar.SetValue(SceneContent.Child(hud, f.Name + i, f.FieldType.GetElementType()).GetComponent(f.FieldType.GetElementType()), i);
                f.SetValue(hud, bar);
            }
            else if (f.FieldType == typeof(Color[])) f.SetValue(hud, new[] { Color.white, Color.green, Color.gray, Color.red });
        hud.canvasThrowingBarPrefab = Prefab<CanvasThrowingBar>();
    }

    /// <summary>
    /// Re-read on each use, so it always shows the SaveDataManager's current settings.
    /// </summary>
    static SaveDataManager.SaveSettingsDataClass Settings => Singleton<SaveDataManager>.Instance.SettingsData;

    static EquipPopup Popup(EquipmentManager em) => em.popupItemsContent.GetComponent<EquipPopup>();
    static SlotItem[] SetView(EquipmentManager em) => em.slotItemsContent.GetComponentsInChildren<SlotItem>();

    /// <summary>
    /// First throws when no popup entry has that unique id, so a missing item fails the test at
    /// once.
    /// </summary>
    static SlotItem PopupItem(EquipmentManager em, int uid) => Popup(em).ItemsContainer.GetComponentsInChildren<SlotItem>().First(s => s.itemUniqueId == uid);

    // Clicks the set view's entry of the type, then the item with that unique id in the popup, then Equip.
    static void Equip(EquipmentManager em, ItemType type, int uid)
    {
        // Opens the popup for the set view's last entry of that type. A frame runs after Equip so
        // the screen can redraw the set.
        SetView(em).Last(s => s.itemType == type).ShowInPopup();
        PopupItem(em, uid).ShowInPopup();
        Popup(em).Equip();
        FrameLoop.Step();
    }

    internal static void Rig(EquipmentManager em, params (ItemType type, int uid)[] parts)
    {
        foreach (var (type, uid) in parts) Equip(em, type, uid);
    }

    // The queued question box shows on the next frame; its Yes button.
    static void Yes()
    {
        // One frame lets the queued box appear, and one more after Yes lets the answer take
        // effect.
        FrameLoop.Step();
        UnityEngine.Object.FindObjectOfType<MessageBoxScript>().YesButton();
        FrameLoop.Step();
    }

    // The machine's language, which the engine reports as the system language.
    static void OnSystemLanguage(string culture, Action test)
    {
        // The old culture is restored in finally, so a failing assertion does not leave later
        // tests in the changed culture.
        var before = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        try { test(); } finally { CultureInfo.CurrentCulture = before; }
    }

    static ItemType[] ViewTypes(EquipmentManager em) => SetView(em).Select(s => s.itemType).ToArray();

    [Fact]
    public void ASpinningSetIsRiggedOnTheEquipmentScreenAndBecomesUsable()
    {
        BootWithProfile();
        int rod = Give(ItemType.Rod, 1), reel = Give(ItemType.Reel, 0), line = Give(ItemType.Line, 0), lure = Give(ItemType.Bait, 1, 2);
        var em = OpenEquipment();
        // An empty set gives 2 before anything is rigged, and a usable set gives -1 after.
        Assert.Equal(2, Profile.PlayerSlotsEquip[0].CheckSlotAndRod());

        Rig(em, (ItemType.Rod, rod), (ItemType.Reel, reel), (ItemType.Line, line), (ItemType.Bait, lure));

        var set = Profile.PlayerSlotsEquip[0];
        Assert.Equal((rod, reel, line, lure), (set.rod.uniqueId, set.reel.uniqueId, set.line.uniqueId, set.bait.uniqueId));
        Assert.Equal((Slot.Status.Completed, Slot.Method.Spinning, -1), (set.status, set.method, set.CheckSlotAndRod()));
        Assert.Empty(Profile.PlayerRods);
        // A bait stack of 2 gives one piece to the set and keeps 1. A rod stack of 1 leaves the
        // list entirely.
        Assert.Equal(1, Profile.PlayerBaits.Single().amount);
        // The view lists a Leader entry between line and bait, though no leader was given.
        Assert.Equal(new[] { ItemType.Rod, ItemType.Reel, ItemType.Line, ItemType.Leader, ItemType.Bait }, ViewTypes(em));
    }

    [Fact]
    public void EachProfileGetsItsOwnEmptySets()
    {
        BootWithProfile();
        int rod = Give(ItemType.Rod, 1);
        var em = OpenEquipment();
        Equip(em, ItemType.Rod, rod);
        // The first screen is destroyed before the second profile's screen is opened.
        UnityEngine.Object.Destroy(em.gameObject);

        // Profile now reads profile 1, so the checks below look at a profile that was never
        // rigged.
        GameManager.Instance._playerData.currentPlayerProfileIndex = 1;
        OpenEquipment();

        Assert.True(Profile.PlayerSlotsEquip[0].rod.isNull);
        Assert.True(GameManager.Instance._playerData.PlayerSlotsEquipTemplate[0].rod.isNull);
        // Profile 0's own data still holds the rod equipped earlier.
        Assert.Equal(rod, Singleton<SaveDataManager>.Instance.PlayerData[0].PlayerSlotsEquip[0].rod.uniqueId);
    }

    [Fact]
    public void AFloatSetAsksForFloatWeightHookAndANaturalBaitInTurn()
    {
        BootWithProfile();
        int rod = Give(ItemType.Rod, 0), reel = Give(ItemType.Reel, 0), line = Give(ItemType.Line, 0);
        int ffloat = Give(ItemType.Float, 0), weight = Give(ItemType.Weight, 0), hook = Give(ItemType.Hook, 0);
        // A lure (ID 1) and a stack of 20 worms (ID 0).
        int lure = Give(ItemType.Bait, 1), worm = Give(ItemType.Bait, 0, 20);
        var em = OpenEquipment();
        Rig(em, (ItemType.Rod, rod), (ItemType.Reel, reel), (ItemType.Line, line));
        // After rod, reel and line, the view's last entry asks for a float.
        Assert.Equal(new[] { ItemType.Rod, ItemType.Reel, ItemType.Line, ItemType.Leader, ItemType.Float }, ViewTypes(em));
        Equip(em, ItemType.Float, ffloat);
        Assert.Equal(ItemType.Weight, ViewTypes(em).Last());
        Rig(em, (ItemType.Weight, weight), (ItemType.Hook, hook));
        // Without bait the set still reads 2.
        Assert.Equal(2, Profile.PlayerSlotsEquip[0].CheckSlotAndRod());

        // A lure doesn't go on a float rod: no Equip button, and a double click only tells so.
        SetView(em).Last().ShowInPopup();
        var item = PopupItem(em, lure);
        item.ShowInPopup();
        item.OnPointerClick(new PointerEventData { clickCount = 2 });
        Assert.False(Popup(em).equipButton.activeSelf);
        Assert.Equal(LanguageManager.Instance.GetText("CANT_EQUIP_ITEM"), Message);
        Assert.True(Profile.PlayerSlotsEquip[0].bait.isNull);

        // The worm is accepted by double click, and one frame later the set is complete and the
        // stack is 19.
        item = PopupItem(em, worm);
        item.ShowInPopup();
        item.OnPointerClick(new PointerEventData { clickCount = 2 });
        FrameLoop.Step();
        var set = Profile.PlayerSlotsEquip[0];
        Assert.Equal((worm, Slot.Status.Completed, Slot.Method.Float, -1), (set.bait.uniqueId, set.status, set.method, set.CheckSlotAndRod()));
        Assert.Equal(new[] { ItemType.Rod, ItemType.Reel, ItemType.Line, ItemType.Leader, ItemType.Float, ItemType.Weight, ItemType.Hook, ItemType.Bait }, ViewTypes(em));
        Assert.Equal(19, Profile.PlayerBaits.Single(b => b.ID == 0).amount);
    }

    [Fact]
    public void HooksAreFoundBySizeInTheSearch()
    {
        BootWithProfile();
        int small = Give(ItemType.Hook, 0), big = Give(ItemType.Hook, 1); // #16 and #8
        var em = OpenEquipment();
        Rig(em, (ItemType.Rod, Give(ItemType.Rod, 0)), (ItemType.Reel, Give(ItemType.Reel, 0)), (ItemType.Line, Give(ItemType.Line, 0)),
            (ItemType.Float, Give(ItemType.Float, 0)), (ItemType.Weight, Give(ItemType.Weight, 0)));
        // After the weight, the set view's last entry is the hook slot.
        SetView(em).Last().ShowInPopup(); // the hook

        int[] Found(string text)
        {
            // Each search sets the box's text, runs the live search, steps a frame and reads the
            // unique ids listed.
            em.searchInputField.text = text;
            em.searchRealtime();
            FrameLoop.Step();
            return em.popupItems.GetComponentsInChildren<SlotItem>().Select(s => s.itemUniqueId).ToArray();
        }
        Assert.Equal(new[] { small }, Found("#16"));
        Assert.Equal(new[] { big }, Found("#8"));
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(1, true)]
    public void ARodOfAnotherTypeTakesTheTackleOffTheSetButKeepsReelAndLine(int newRodId, bool otherType)
    {
        // With new rod ID 0, the same type as the old rod, float, weight, hook and bait stay on
        // the set and the bait stack stays at 19. With ID 1 they come off and the bait returns to
        // make 20. Reel and line stay in both cases, and the old rod goes back to the rod list.
        BootWithProfile();
        var em = OpenEquipment();
        int oldRod = Give(ItemType.Rod, 0);
        Rig(em, (ItemType.Rod, oldRod), (ItemType.Reel, Give(ItemType.Reel, 0)), (ItemType.Line, Give(ItemType.Line, 0)), (ItemType.Float, Give(ItemType.Float, 0)),
            (ItemType.Weight, Give(ItemType.Weight, 0)), (ItemType.Hook, Give(ItemType.Hook, 0)), (ItemType.Bait, Give(ItemType.Bait, 0, 20)));
        int newRod = Give(ItemType.Rod, newRodId, wear: 50);

        Equip(em, ItemType.Rod, newRod);

        var set = Profile.PlayerSlotsEquip[0];
        Assert.Equal((newRod, false, false), (set.rod.uniqueId, set.reel.isNull, set.line.isNull));
        Assert.Equal(otherType, set.ffloat.isNull && set.weight.isNull && set.hook.isNull && set.bait.isNull);
        Assert.Equal(otherType ? 20 : 19, Profile.PlayerBaits.Single().amount);
        Assert.Equal(oldRod, Profile.PlayerRods.Single().uniqueId);
    }

    [Fact]
    public void TakingPartsOffASetReturnsThemToTheirStacks()
    {
        BootWithProfile();
        // A stack of two rods and two lures, plus a separate worn rod (wear 40) of the same ID.
        int rod = Give(ItemType.Rod, 1, 2), lure = Give(ItemType.Bait, 1, 2);
        Give(ItemType.Rod, 1, wear: 40);
        var em = OpenEquipment();
        Rig(em, (ItemType.Rod, rod), (ItemType.Reel, Give(ItemType.Reel, 0)), (ItemType.Line, Give(ItemType.Line, 0)), (ItemType.Bait, lure));

        // Holding the line's entry takes the line and what hangs on it.
        SetView(em).Single(s => s.itemType == ItemType.Line).UnEquipButton();
        var set = Profile.PlayerSlotsEquip[0];
        // Only the line and the bait hanging on it come off, and the bait stack is back to 2.
        Assert.Equal((false, false, true, true), (set.rod.isNull, set.reel.isNull, set.line.isNull, set.bait.isNull));
        Assert.Equal(2, Profile.PlayerBaits.Single().amount);

        // The set's reset button, confirmed.
        em.ResetAllSlotByButton();
        Yes();
        Assert.Equal((true, true, Slot.Status.Empty, Slot.Method.None), (set.rod.isNull, set.reel.isNull, set.status, set.method));
        // The equipped rod rejoins its stack of two at wear 100, and the worn rod stays its own
        // entry.
        Assert.Equal(new[] { (100, 2), (40, 1) }, Profile.PlayerRods.Select(r => (r.wear, r.amount)));
        Assert.Equal(new[] { ItemType.Rod }, ViewTypes(em));
    }

    [Fact]
    public void DeletingAnItemTakesOnePieceAndTheLastOneRemovesIt()
    {
        BootWithProfile();
        int rod = Give(ItemType.Rod, 1, 2);
        var em = OpenEquipment();
        SetView(em).Single().ShowInPopup();

        // Each confirmed delete takes one piece: 2 becomes 1, then the entry and its popup item
        // go.
        PopupItem(em, rod).DeleteItem();
        Yes();
        Assert.Equal(1, Profile.PlayerRods.Single().amount);

        PopupItem(em, rod).DeleteItem();
        Yes();
        Assert.Empty(Profile.PlayerRods);
        Assert.Empty(Popup(em).ItemsContainer.GetComponentsInChildren<SlotItem>());
    }

    [Fact]
    public void AWornOutRodMakesTheSetUnusableUntilItIsRepairedForAFee()
    {
        BootWithProfile();
        var em = OpenEquipment();
        // A rod with wear 0 rigs into a complete set that reads 0 and shows set 0's damage sign.
        int rod = Give(ItemType.Rod, 1, wear: 0);
        Rig(em, (ItemType.Rod, rod), (ItemType.Reel, Give(ItemType.Reel, 0)), (ItemType.Line, Give(ItemType.Line, 0)), (ItemType.Bait, Give(ItemType.Bait, 1)));
        Assert.Equal(0, Profile.PlayerSlotsEquip[0].CheckSlotAndRod());
        Assert.True(em.damageSignSlot[0].gameObject.activeSelf);

        SetView(em).First().ShowInPopup();
        PopupItem(em, rod).ShowInPopup();
        Assert.True(Popup(em).repairButton.activeSelf);
        Popup(em).Repair();

        Assert.Equal((100, -1), (Profile.PlayerSlotsEquip[0].rod.wear, Profile.PlayerSlotsEquip[0].CheckSlotAndRod()));
        // Repairing takes the asserted fee from the cash and brings wear back to 100.
        Assert.Equal(200 - 8, Profile.PlayerCash);
        Assert.False(em.damageSignSlot[0].gameObject.activeSelf);
    }

    [Fact]
    public void ARodsLengthReadsAsTheCatalogueHoldsItOnASystemWithADecimalComma()
    {
        // Under German number formatting the catalogue's "3.9" must still read as 3.9, shown as
        // "3,90 m" in the popup item, its stats, the search results and the set view.
        OnSystemLanguage("de-DE", () =>
        {
            BootWithProfile();
            int rod = Give(ItemType.Rod, 0); // its length is "3.9" in the catalogue
            var em = OpenEquipment();
            SetView(em).Single().ShowInPopup();
            var item = PopupItem(em, rod);
            item.ShowInPopup();
            Assert.StartsWith("3,90 m\n", item.itemStatText.text);
            Assert.Contains(": 3,90 m\n", Popup(em).statsItemText.text);

            em.searchRealtime(); // the search box, left empty
            FrameLoop.Step();
            Assert.StartsWith("3,90 m\n", em.popupItems.GetComponentsInChildren<SlotItem>().Single().itemStatText.text);

            Equip(em, ItemType.Rod, rod);
            Assert.StartsWith("3,90 m\n", SetView(em).First().itemStatText.text);
        });
    }

    [Fact]
    public void AChangedSettingIsAppliedToTheSettingsAndSaved()
    {
        BootWithProfile();
        var sm = OpenSettings();
        // Page 3 holds the invert-mouse choice.
        sm.ShowContent(3);
        Assert.Equal(LanguageManager.Instance.GetText("SETTINGS_OFF"), sm.displayInvertMouseText.text);

        sm.SetInvertMouseMode(1);
        Assert.Equal(LanguageManager.Instance.GetText("SETTINGS_ON"), sm.displayInvertMouseText.text);
        Assert.True(sm.ApplyButton.activeSelf);
        sm.ApplySettings();

        Assert.True(Settings.IsMouseYInverted);
        // Sensitivity keeps the value 2, which fits the 0.1 to 5 range set in OpenSettings.
        Assert.Equal(2f, Settings.MouseSensitivityValue);
        Assert.False(sm.ApplyButton.activeSelf);

        // One second per frame for 61 frames lets 61 seconds of game time pass. The default of
        // 1/60 s is restored even if Run throws, and the settings are then read back from the save
        // file.
        FrameLoop.FrameDuration = 1f;
        try { FrameLoop.Run(61); } finally { FrameLoop.FrameDuration = 1f / 60f; }
        var saved = new SaveDataManager.SaveSettingsDataClass();
        ES3.LoadInto("SettingsData", Singleton<EasySaveSystemManager>.Instance.GetSettingsDataSaveDestination(), saved);
        Assert.True(saved.IsMouseYInverted);
    }

    [Fact]
    public void ApplyKeepsTheSavedSettingsOfThePagesNotOpened()
    {
        BootWithProfile();
        // Values for pages that are never opened: controls, water (with the two water keys and
        // shadow on water), and the frame cap.
        Settings.GamepadCursorSensitivityValue = 3.5f; // controls page
        Settings.BlurUnderwaterSetting = 0.7f;         // water page, with the two water keys and shadow on water
        PlayerPrefs.SetInt(SettingsManager._WaterPlanarModeKey, 3);
        PlayerPrefs.SetInt(SettingsManager._WaterSSRModeKey, 2);
        GameManager.Instance._playerData.Player[0].shadowOnWater = true;
        Settings.IsVSyncEnabled = false;
        Settings.MaxFpsIndex = 5;                      // 120 fps
        var sm = OpenSettings();

        // Only pages 4, 1 and 2 are opened and changed before applying.
        sm.ShowContent(4);
        sm.SetFishCursorMode(1);
        sm.ShowContent(1);
        sm.SetQualityMode(1);
        sm.SetBlurMode(1);
        sm.ShowContent(2);
        sm.musicVolume.value = 0.3f;
        sm.SetMusicVolume();
        sm.ApplySettings();

        Assert.Equal((3.5f, 0.7f), (Settings.GamepadCursorSensitivityValue, Settings.BlurUnderwaterSetting));
        Assert.Equal((3, 2), (PlayerPrefs.GetInt(SettingsManager._WaterPlanarModeKey), PlayerPrefs.GetInt(SettingsManager._WaterSSRModeKey)));
        Assert.True(GameManager.Instance._playerData.Player[0].shadowOnWater);
        // Index 5 gives a cap of 120.
        Assert.Equal((5, 120), (Settings.MaxFpsIndex, Application.targetFrameRate));
        Assert.True(Settings.IsResidenceMusicEnabled);
    }

    [Fact]
    public void TheMasterVolumeMovedBeforeAnotherSettingIsAppliedIsStoredWhenTheMenuCloses()
    {
        BootWithProfile();
        var sm = OpenSettings();
        sm.ShowContent(2);
        // The sound slider is moved, another setting is applied, and then the menu is destroyed.
        // One frame lets the closing store the volume.
        sm.soundVolume.value = 0.4f;
        sm.SetSoundVolume();
        sm.ShowContent(4);
        sm.SetFishCursorMode(1);
        sm.ApplySettings();
        UnityEngine.Object.Destroy(sm.gameObject);
        FrameLoop.Step();

        Assert.Equal(0.4f, Settings.MasterVolume);
    }

    [Fact]
    public void TheFrameCapChosenOnTheGraphicsPageIsKeptWhenTheMenuOrPageIsOpenedAgain()
    {
        BootWithProfile();
        Application.targetFrameRate = -1; // the engine's value at a start
        Settings.IsVSyncEnabled = false;
        // Index 8 gives a cap of 360.
        Settings.MaxFpsIndex = 8;         // 360 fps, the last entry, chosen in an earlier run
        var sm = OpenSettings();
        sm.SetQualityMode(1);
        sm.ApplySettings();
        Assert.Equal((8, 360), (Settings.MaxFpsIndex, Application.targetFrameRate));

        // Stepping up from the last entry wraps to index 0, which gives -1, no cap. Opening page 1
        // again must not bring back the old cap.
        sm.SetMaxFps(1); // wraps to the first entry, no cap
        sm.ApplySettings();
        sm.ShowContent(1);
        Assert.Equal((0, -1), (Settings.MaxFpsIndex, Application.targetFrameRate));
    }

    [Fact]
    public void ResettingTheSettingsToDefaultsShowsTheDefaultsOnThePage()
    {
        BootWithProfile();
        Settings.IsMouseYInverted = true;
        Settings.FOVValue = 70;
        var sm = OpenSettings();
        sm.ShowContent(3);
        Assert.Equal(LanguageManager.Instance.GetText("SETTINGS_ON"), sm.displayInvertMouseText.text);

        // Defaults are restored once the question is confirmed: mouse not inverted and an FOV of
        // 50.
        sm.DefualtButton();
        Yes();

        Assert.Equal((false, 50f), (Settings.IsMouseYInverted, Settings.FOVValue));
        Assert.Equal(LanguageManager.Instance.GetText("SETTINGS_OFF"), sm.displayInvertMouseText.text);
    }

    [Fact]
    public void AKeyIsCapturedOnItsRowAndRestoringTheDefaultsBringsEveryKeyBack()
    {
        GameBoot.Start();
        var page = OpenKeyPage();
        var keys = page.inputManager.keysbind;
        KeyBindListItem[] Rows() => page.containerSlot.GetComponentsInChildren<KeyBindListItem>();
        string Cap(KeyBindListItem row) => row.containerForKeyItem.GetComponentInChildren<KeyBindItem>().keyText.text;
        // Holds the key for one frame, then releases it for one frame.
        void Press(KeyCode key) { Input.SetKey(key, true); FrameLoop.Step(); Input.SetKey(key, false); FrameLoop.Step(); }
        var rows = Rows();
        // The first row shows "Move forward" on W.
        Assert.Equal(51, rows.Length); // one per key InputManager declares
        Assert.Equal(("Move forward", "W"), (rows[0].DescText.text, Cap(rows[0])));

        rows[0].OnClickSetKey(); // the row's button
        // Row 0 is already waiting for a key, so row 1's click takes nothing and keeps S.
        rows[1].OnClickSetKey(); // a second row can't capture meanwhile
        Press(KeyCode.Escape); // neither Escape nor Return is taken
        Press(KeyCode.Return);
        Press(KeyCode.UpArrow);
        Assert.Equal((KeyCode.UpArrow, KeyCode.S), (keys[0].key, keys[1].key));
        // The up arrow's key cap reads "UP".
        Assert.Equal("UP", Cap(rows[0]));

        page.RestoreDefualt();
        FrameLoop.Step();
        // After restoring and one frame, every key equals its default, and the rebuilt first row
        // shows W again.
        Assert.All(keys, k => Assert.Equal(k.defaultkey, k.key));
        Assert.Equal("W", Cap(Rows()[0]));
    }

    [Fact]
    public void RestoringTheDefaultsWhileARowWaitsForAKeyLeavesTheRowsFreeToCapture()
    {
        GameBoot.Start();
        var page = OpenKeyPage();
        // Row 0 is left waiting for a key while the defaults are restored. Afterwards row 0 must
        // capture again, which shows the restore cleared the waiting state.
        page.containerSlot.GetComponentsInChildren<KeyBindListItem>()[0].OnClickSetKey();

        page.RestoreDefualt();
        FrameLoop.Step();
        page.containerSlot.GetComponentsInChildren<KeyBindListItem>()[0].OnClickSetKey();
        Input.SetKey(KeyCode.UpArrow, true);
        FrameLoop.Step();
        Input.SetKey(KeyCode.UpArrow, false);
        FrameLoop.Step();

        Assert.Equal(KeyCode.UpArrow, page.inputManager.keysbind[0].key);
    }

    [Fact]
    public void ALanguageChosenInTheSettingsReplacesTheSystemLanguageAlsoAtTheNextStart()
    {
        OnSystemLanguage("de-DE", () =>
        {
            BootWithProfile();
            // A German system starts in German.
            Assert.Equal("German", LanguageManager.Instance.currentLanguage);
            var sm = OpenSettings();
            sm.ShowContent(0);
            sm.SetLanguage(1);
            // Option 1 shows as French before it is applied.
            Assert.Equal("French", sm.displayLanguageText.text);
            sm.ApplySettings();

            // Applying switches the game's language manager and I2 Localization together.
            Assert.Equal(("French", "French"), (LanguageManager.Instance.currentLanguage, I2.Loc.LocalizationManager.CurrentLanguage));
            Assert.Equal("Empty set", LanguageManager.Instance.GetText("SET_EMPTY"));
            // Booting again from the same save folder keeps French.
            GameBoot.Start(GameBoot.SaveFolder);
            Assert.Equal("French", LanguageManager.Instance.currentLanguage);
        });
    }

    [Fact]
    public void ASystemLanguageTheGameLacksStartsInEnglish()
    {
        OnSystemLanguage("sv-SE", () =>
        {
            // Swedish is not one of the game's languages, so the start falls back to English.
            GameBoot.Start();
            Assert.Equal("English", LanguageManager.Instance.currentLanguage);
        });
    }

    [Fact]
    public void AnUnknownTermReadsEmptyAndMonthsOutsideTheYearAsTheirNumber()
    {
        GameBoot.Start();
        Assert.Equal("", LanguageManager.Instance.GetText("NO_SUCH_TERM"));
        // Month 4 reads "April", and 13 reads as the number itself.
        Assert.Equal(("April", "13"), (LanguageManager.Instance.GetMonthName(4), LanguageManager.Instance.GetMonthName(13)));
    }

    // The fishing scene's player holding the first set's rod. Its avatar's animator has the avatar prefab's controller
    // (the start's Clips.Avatar); the player's own frame work (walking, hands, casting) is no part of switching.
    [Fact]
    public void SwitchingSetsPutsTheRodInHandAwayByTheHideClipsEvent()
    {
        GameBoot.Start();
        // A fresh profile 0 is selected, and its first two sets get rod ID 1, reel ID 0 and bait
        // ID 1 and are marked completed.
        Singleton<SaveDataManager>.Instance.ResetSpecifiedPlayerData(0); // a new profile, chosen
        GameManager.Instance._playerData.currentPlayerProfileIndex = 0;
        foreach (var set in Profile.PlayerSlotsEquip.Take(2))
        {
            set.rod.CopyValues(new GameManager.PlayerData.CRods { ID = 1, amount = 1, wear = 100 });
            set.reel.CopyValues(new GameManager.PlayerData.CReels { ID = 0, amount = 1, wear = 100 });
            set.bait.CopyValues(new GameManager.PlayerData.CBaits { ID = 1, amount = 1, wear = 100 });
            set.status = Slot.Status.Completed;
        }
        var root = new GameObject("Fishing");
        root.SetActive(false);
        new GameObject("Canvas", typeof(Canvas)).transform.SetParent(root.transform, false);
        new GameObject("MasterAudio").transform.SetParent(root.transform, false);
        Add<SceneSettings>(root.transform, "SceneSettings");
        var inventory = Add<InventoryManager>(root.transform, "Inventory");
        var player = SceneContent.Child(root.transform, "Player", typeof(UnityStandardAssets.Characters.FirstPerson.FirstPersonController), typeof(FPlayer)).GetComponent<FPlayer>();
        player.firstPersonController = player.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();
        // The controller and player are disabled, so only switching runs.
        player.firstPersonController.enabled = player.enabled = false;
        player.fullBodyAvatar = Add<FullBodyAvatar>(player.transform, "FullBodyAvatar"); // its animator on a child
        var animator = player.fullBodyAvatar.GetComponentInChildren<Animator>(true);
        animator.gameObject.AddComponent<FullBodyAvatarAnimEvents>();
        // The animator's controller carries the hide clip whose event puts the rod away.
        animator.runtimeAnimatorController = Clips.Avatar;
        Add<FScriptsHandler>(root.transform, "FScriptsHandler").enabled = false;
        var rodGo = new GameObject("Rod"); // a blank rod, not woken
        // The rod stays inactive, so none of its own start-up runs.
        rodGo.SetActive(false);
        var rod = rodGo.AddComponent<FRod>();
        rod.fishingLine = rodGo.AddComponent<FFishingLine>();
        rod.fishingLine.currentLineHandler = rodGo.AddComponent<FLineHandler>();
        rod.indexOfslot = 0;
        root.SetActive(true);
        // Set 0 is marked as the one in hand once the scene is active, then the blank rod is
        // assigned.
        inventory.SetIndexSlotOfRod(0);
        player.currentRod = rod;
        // 120 frames at the default 1/60 s make 2 s of game time.
        FrameLoop.Run(120); // a set change within 2 s of a rod support's is dropped; the clock starts at 0

        GameManager.Instance.player.PressButton("showSlot1");
        FrameLoop.Run(3);

        Assert.False(rod); // put away by the hide clip's DestroyRod
        Assert.Null(player.currentRod);
        Assert.Equal(GameManager.PlayerData.CRods.Status.InEquip, Profile.PlayerSlotsEquip[0].rod.status);
        Assert.Equal(-1, inventory.nextShowSlotIndex); // the second set was taken up, not retried on "rod error"
    }

    [Fact]
    public void TheQuickMenuOffersOnlyUsableSetsToTakeInHand()
    {
        BootWithProfile();
        var em = OpenEquipment();
        Rig(em, (ItemType.Rod, Give(ItemType.Rod, 1)), (ItemType.Reel, Give(ItemType.Reel, 0)), (ItemType.Line, Give(ItemType.Line, 0)), (ItemType.Bait, Give(ItemType.Bait, 1)));
        // The equipment screen is destroyed once set 0 is rigged, and a fishing scene with two set
        // buttons is built.
        UnityEngine.Object.Destroy(em.gameObject);
        var menu = FishingScene(2);

        // Opens the menu, and one frame fills the buttons.
        menu.ShowHide(false);
        FrameLoop.Step();
        var buttons = menu.GetComponentsInChildren<SelectSetButton>();
        // Set 0 is usable: its button is interactable and shows no empty mark. Set 1 shows the
        // mark.
        Assert.Equal((true, false), (buttons[0].GetComponent<Button>().interactable, buttons[0].emptyImage.enabled));
        Assert.True(buttons[1].emptyImage.enabled);

        // An empty set only shows the message and leaves the menu open.
        buttons[1].SelectSet();
        Assert.Equal(LanguageManager.Instance.GetText("SET_EMPTY"), Message);
        Assert.True(menu.isOn);

        // A usable set closes the menu and queues set 0 to come out.
        buttons[0].SelectSet();
        Assert.False(menu.isOn);
        Assert.Equal(0, FScriptsHandler.Instance.m_InventoryManager.nextShowSlotIndex);
    }

    [Fact]
    public void ASetsSlotKeyTakesItsRodWithReelLineAndLureInHand()
    {
        BootWithProfile();
        var em = OpenEquipment();
        Rig(em, (ItemType.Rod, Give(ItemType.Rod, 1)), (ItemType.Reel, Give(ItemType.Reel, 0)), (ItemType.Line, Give(ItemType.Line, 0)), (ItemType.Bait, Give(ItemType.Bait, 1)));
        UnityEngine.Object.Destroy(em.gameObject);
        var player = Shore();
        // 120 frames at 1/60 s each are the 2 s that must pass.
        FrameLoop.Run(120); // in the first 2 s of play the rod holders block taking a rod out

        ReInput.players.GetPlayer(0).PressButton("showSlot0");
        FrameLoop.Run(3);

        var rod = player.currentRod;
        Assert.Equal(GameManager.PlayerData.CRods.Status.InHand, Profile.PlayerSlotsEquip[0].rod.status);
        Assert.Equal((player.FullBodyAvatar.RodJoiner, player, player), (rod.transform.parent, rod.currentPlayer, rod.GetComponentInParent<FPlayer>()));
        // Rod, reel and line values follow the catalogue entries given.
        Assert.Equal((FRod.RodType.Spinning, 4f, 35f), (rod.rodType, rod.maxRodStrength, rod.throwForceMaxPower)); // the catalogue's spinning rod 1
        Assert.Equal((rod.reelContainer, 4f), (rod.currentReel.transform.parent, rod.currentReel.maxReelStrength));
        Assert.Equal(3.5f, rod.fishingLine.lineStrenght); // the 3.5 kg mono line
        var line = rod.fishingLine.currentLineHandler;
        Assert.Equal(FLineHandler.LineType.OneSegment, line.lineType);
        // The lure is ID 1, jointed to the line's end body.
        Assert.Equal((1, line.EndLineRigidbody), (rod.currentLure.gameID, rod.currentLure.GetComponent<ConfigurableJoint>().connectedBody));

        ReInput.players.GetPlayer(0).PressButton("showSlot1");
        FrameLoop.Step();
        // Set 1's key finds an empty set: the message shows and the rod in hand stays.
        Assert.Equal(LanguageManager.Instance.GetText("SET_EMPTY"), Message);
        Assert.Equal(rod, player.currentRod);
    }
}

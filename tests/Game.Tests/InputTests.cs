/*
 * Drives the game through its input layer and checks what the player, the camera and the boat do
 * in response. Most tests start the game on a fresh save folder and then build a small fishing
 * scene by hand with Spot, Dock and SpotCamera. They wire each object's references with the Set
 * reflection helper before activating it. Input is fed through player 0's buttons and axes (Pad),
 * and FrameLoop advances frames. Each assertion runs only after enough frames have passed for the
 * game's per-frame reads to catch up. Touch stands in for the physics engine's trigger callbacks
 * and first checks that the two boxes really do or do not overlap, so a wrong layout fails there.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Rewired;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ControllerType = GameManager.ControllerType;

/// <summary>Input (InputManager's Rewired actions, key maps, pads), the player's movement and the boat.</summary>
public class InputTests
{
    /// <summary>
    /// Every Hold, Walk and test input goes through player 0, so this is the only player whose maps
    /// and flags the tests observe.
    /// </summary>
    static Rewired.Player Pad => ReInput.players.GetPlayer(0);

    /// <summary>Holds an action for a little over a second, then lets it go.</summary>
    static void Hold(string action)
    {
        // The button stays down for all 66 frames and is released afterwards. The single Step
        // after the release lets the game see the let-go before the next action is fed.
        Pad.SetButton(action, true);
        FrameLoop.Run(66);
        Pad.SetButton(action, false);
        FrameLoop.Step();
    }

    /// <summary>Stick forward (or back) for the given frames, then let go.</summary>
    static void Walk(float forward, int frames)
    {
        // The axis keeps its value for every frame of the run and is then reset to 0. The last
        // Step lets the stop register, so distances measured afterwards include no leftover
        // motion.
        Pad.SetAxis("moveVertical", forward);
        FrameLoop.Run(frames);
        Pad.SetAxis("moveVertical", 0);
        FrameLoop.Step();
    }

    // ---- scene content of a fishing scene: objects as the engine loads them, references as the scene holds them ----

    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// With a null parent the object stays at the scene root. Passing false to SetParent keeps the
    /// new object's local values instead of preserving a world position.
    /// </summary>
    static GameObject Child(Transform parent, string name, params System.Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// The component is created with the object through the constructor's type list, so it exists
    /// from the start and GetComponent finds it.
    /// </summary>
    static T Add<T>(Transform parent, string name) where T : Component => Child(parent, name, typeof(T)).GetComponent<T>();

    /// <summary>
    /// The collider is added after any listed components, and its position is local to the parent.
    /// With a null parent that local position is the world position, which is how Land and Dock are
    /// placed.
    /// </summary>
    static BoxCollider Box(Transform parent, string name, Vector3 at, Vector3 size, bool trigger, params System.Type[] components)
    {
        var box = Child(parent, name, components).AddComponent<BoxCollider>();
        box.transform.localPosition = at;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// A new profile in the first slot, chosen (what the profile menu does), and a fishing spot: land (top at y 0, up
    /// to z 0), the scene hub with its canvas and HUD, and the player on the shore (controller, camera, avatar, light).
    /// </summary>
    static FPlayer Spot()
    {
        // The profile is reset and selected before anything that reads the current player's data
        // is built.
        SaveDataManager.Instance.ResetSpecifiedPlayerData(0);
        GameManager.Instance._playerData.currentPlayerProfileIndex = 0;
        new GameObject("Canvas", typeof(Canvas));
        new GameObject("Scene", typeof(SceneSettings));
        // Centre y -0.5 and height 1 put the top at y 0. Centre z -25 and depth 50 make the land
        // run from z -50 to the ledge at z 0.
        Box(null, "Land", new Vector3(0, -0.5f, -25), new Vector3(100, 1, 50), false);

        var go = new GameObject("Player", typeof(CharacterController));
        // The object stays inactive while its components are added and wired, so their Awake runs
        // only at activation, after every reference set below is in place.
        go.SetActive(false);
        go.layer = LayerMask.NameToLayer("Player");
        // At y 1 the default two-unit capsule rests on the land top at y 0. At z -1 it stands one
        // unit in from the ledge.
        go.transform.position = new Vector3(0, 1, -1);
        FrameLoop.LoadSerialized(go.AddComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>(), null);
        var player = go.AddComponent<FPlayer>();
        FrameLoop.LoadSerialized(player, null);
        // The MainCamera tag lets Camera.main find this child.
        Child(go.transform, "Camera", typeof(Camera), typeof(Crepuscular)).tag = "MainCamera";
        player.m_EagleCamera = Add<Camera>(go.transform, "EagleCamera");
        player.flashLight = Child(go.transform, "Flashlight");
        Set(player, "player_CurrentPosition", ScriptableObject.CreateInstance<Obvious.Soap.Vector3Variable>());
        var avatar = Child(go.transform, "Avatar", typeof(Animator)).AddComponent<FullBodyAvatar>();
        Set(avatar, "animator", avatar.GetComponent<Animator>());
        // Each body type gets its own bones and IK components, all children of the avatar, so
        // whichever setup the avatar picks has non-null parts.
        Set(avatar, "maleSetup", Body(avatar.transform));
        Set(avatar, "femaleSetup", Body(avatar.transform));

        var hub = new GameObject("Scripts");
        // The hub is inactive while the handler is configured. It is switched on before the
        // player, so the hub's components wake first.
        hub.SetActive(false);
        var handler = hub.AddComponent<FScriptsHandler>();
        handler.enabled = false; // its scene-loading overlay is no part of these jobs
        handler.m_PlayerMain = player;
        new GameObject("HUD").AddComponent<HudManager>().enabled = false; // only its prompts are used
        hub.SetActive(true);
        go.SetActive(true);
        return player;
    }

    static FullBodyAvatar.AvatarSetup Body(Transform avatar)
    {
        // Local helpers that keep every bone and IK object under the given avatar transform.
        Transform Bone(string name) => Child(avatar, name).transform;
        ArmIK Ik(string name) => Add<ArmIK>(avatar, name);
        return new FullBodyAvatar.AvatarSetup
        {
            renderers = new List<Renderer>(), armatureBoneNeck = Bone("Neck"), cameraPoint = Bone("CameraPoint"), rHandRodJoiner = Bone("RodJoiner"),
            leftArm_ArmIK = Ik("LeftArmIK"), leftArm_HandIK = Ik("LeftHandIK"), rightArm_ArmIK = Ik("RightArmIK"), rightArm_HandIK = Ik("RightHandIK"),
        };
    }

    /// <summary>
    /// A boat at its dock (boat place at z 3, the dock on the shore at z -1) and the HUD's boat prompt prefab. The boat
    /// (8 long, facing +z) holds its range trigger, a deck (top 1 below its origin, where boarders are put), the sit
    /// area, the exit zone in the stern, the helm in the bow, and an engine, or two oars reaching to the given depth.
    /// </summary>
    static Boat Dock(float? oarDepth = null)
    {
        // The Assets holder is inactive, like a prefab, so the prompt kept under it never runs
        // itself.
        new GameObject("_GAMEPLAY_V2");
        var assets = new GameObject("Assets");
        assets.SetActive(false);
        var prompt = Child(assets.transform, "BoatPrompt").AddComponent<GetDropRodPanel>();
        Set(prompt, "keyText", Add<Text>(prompt.transform, "Key"));
        Set(prompt, "infoText", Add<Text>(prompt.transform, "Info"));
        // The prompt gets four button images, named Button0 to Button3.
        Set(prompt, "buttonsImage", Enumerable.Range(0, 4).Select(i => Add<Image>(prompt.transform, "Button" + i)).ToArray());
        prompt.circleImage = Add<Image>(prompt.transform, "Circle");
        // The prompt reaches the HUD manager through the handler built by Spot, so Dock must run
        // after Spot.
        Set(FScriptsHandler.Instance.m_HudManager, "leaveBoatPanelPrefab", prompt.gameObject);

        // The dock trigger centred at (0, 1, -1) with size 6 spans z -4 to 2. That covers both the
        // player's shore spot and the back of the boat's range.
        var parking = Box(null, "Dock", new Vector3(0, 1, -1), new Vector3(6, 4, 6), true).gameObject.AddComponent<BoatParking>();
        parking.boatPlaceTransform = new GameObject("BoatPlace").transform;
        parking.boatPlaceTransform.position = new Vector3(0, 0, 3);

        var go = new GameObject("Boat", typeof(Animator), typeof(AudioSource));
        // As with the player, the boat is wired while inactive and switched on at the end.
        go.SetActive(false);
        go.layer = LayerMask.NameToLayer("Boat");
        go.transform.position = new Vector3(0, 0, 3);
        var body = go.AddComponent<Rigidbody>();
        body.useGravity = false; // the water holds it up and level, and slows it
        body.drag = 1;
        // Freezing the X and Z rotations keeps the hull level. Rotation about Y stays free for
        // steering.
        body.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        var range = go.AddComponent<BoxCollider>();
        // The range trigger, 8 long and centred on the boat origin at z 3, spans z -1 to 7 while
        // docked.
        range.size = new Vector3(4, 4, 8);
        range.isTrigger = true;
        var boat = go.AddComponent<Boat>();
        FrameLoop.LoadSerialized(boat, null);
        boat.steringType = Boat.SteringType.Engine;
        boat.currentParking = parking;
        // The deck centred at local y -1.5 with height 1 has its top 1 below the origin.
        Box(go.transform, "Deck", new Vector3(0, -1.5f, 0), new Vector3(3, 1, 8), false);
        var sit = Box(go.transform, "SitArea", Vector3.zero, new Vector3(3, 3, 8), true, typeof(BoatPlayerDetectSit));
        Set(sit.GetComponent<BoatPlayerDetectSit>(), "boxCollider", sit);
        Set(boat, "boatPlayerDetect", sit.GetComponent<BoatPlayerDetectSit>());
        // The stern zone at local z -2.5 with depth 3 covers local z -4 to -1. The helm zone is
        // its mirror image at local z 1 to 4.
        Box(go.transform, "Stern", new Vector3(0, 0, -2.5f), new Vector3(3, 3, 3), true, typeof(LeaveBoatScript));
        Box(go.transform, "Helm", new Vector3(0, 0, 2.5f), new Vector3(3, 3, 3), true, typeof(SteerBoatScript));
        var seat = Child(go.transform, "HelmSeat").transform;
        // The seat sits at the helm zone's centre, so a seated player ends up 2.5 ahead of the
        // boat origin.
        seat.localPosition = new Vector3(0, 0, 2.5f);
        Set(boat, "steringPlayerPositionTransform", seat);
        if (oarDepth is float depth)
        {
            boat.boatRows = new[] { BoatRow.RowSide.Left, BoatRow.RowSide.Right }.Select(side =>
            {
                var oar = Add<BoatRow>(go.transform, side + "Oar");
                oar.rowSide = side;
                oar.rowWaterPoint = Child(oar.transform, "Blade").transform;
                // This sets a world position, so both blades sit at x 0, z 3 and y equal to minus
                // depth. A depth of 0.5 puts the blade at y -0.5, and -0.5 puts it at y 0.5.
                oar.rowWaterPoint.position = new Vector3(0, -depth, 3);
                return oar;
            }).ToArray();
        }
        else
        {
            // The engine gets a back-reference to its boat and a splash point. The oars in the
            // other branch get only their side and blade.
            boat.boatEngine = Child(go.transform, "Engine", typeof(AudioSource)).AddComponent<BoatEngine>();
            boat.boatEngine.currentBoat = boat;
            boat.boatEngine.particlesSplashWater = Child(boat.boatEngine.transform, "Splash").transform;
        }
        go.SetActive(true);
        return boat;
    }

    /// <summary>
    /// What the engine raises for a trigger and a collider whose boxes begin ("Enter"), go on ("Stay") or stop ("Exit")
    /// overlapping: the trigger's handler, called where that happens in the test (checked against the boxes).
    /// </summary>
    static void Touch(string message, Component trigger, Component other)
    {
        // The assert clamps the trigger box's centre into the other box, which gives the other
        // box's point nearest that centre. The boxes overlap exactly when the trigger contains
        // that point. Enter and Stay require an overlap and Exit requires none. For example,
        // Aboard's Stay clamps the boat range's centre (0, 0, 3) into the player capsule (z -1.5
        // to -0.5) and gets z -0.5, which lies inside the range's z -1 to 7.
        Bounds a = trigger.GetComponent<Collider>().bounds, b = other.GetComponent<Collider>().bounds;
        Assert.Equal(message != "Exit", a.Contains(Vector3.Min(Vector3.Max(a.center, b.min), b.max)));
        // Only non-public instance methods are looked up. The null-conditional call skips any
        // script on the trigger that has no handler for this message.
        foreach (var script in trigger.GetComponents<MonoBehaviour>())
            script.GetType().GetMethod("OnTrigger" + message, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(script, new object[] { other.GetComponent<Collider>() });
    }

    /// <summary>The player boards the boat from the shore.</summary>
    static (FPlayer player, Boat boat) Aboard(float? oarDepth = null)
    {
        GameBoot.Start();
        var player = Spot();
        var boat = Dock(oarDepth);
        // Two frames let the freshly activated objects start before any trigger message arrives.
        FrameLoop.Run(2);
        Touch("Stay", boat, player); // the player is in the boat's range, the boat in its dock's
        // The boat's range, from z -1 to 7, overlaps the dock trigger's z -4 to 2, so the Enter
        // check passes.
        Touch("Enter", boat.currentParking, boat);
        Hold("isEnterLeaveBoat");
        return (player, boat);
    }

    /// <summary>Forward on the deck to the helm, and sitting down at it.</summary>
    static void TakeHelm()
    {
        // Twelve frames forward carry the player from where boarding set them down into the helm
        // zone.
        Walk(1, 12);
        Touch("Enter", Object.FindObjectOfType<SteerBoatScript>(), FScriptsHandler.Instance.m_PlayerMain);
        Hold("isStartStopSteringBoat");
    }

    // ---- input ----

    [Fact]
    public void PressedActionsBecomeTheFlagsTheGameReadsEachFrame()
    {
        GameBoot.Start();
        Spot();
        // runKey is held down, while jumping and headFlashLight are pressed once.
        Pad.SetButton("runKey", true);
        Pad.PressButton("jumping");
        Pad.PressButton("headFlashLight");
        Pad.SetAxis("moveHorizontal", -1);
        FrameLoop.Step();

        // The stick's -1 comes out scaled by 500 and by the frame's duration. At 1/60 s that is
        // about -8.333, checked to three decimals.
        Assert.Equal(-500 * Time.deltaTime, InputManager.movementAxis.x, 3);
        Assert.True(InputManager.isRunning && InputManager.isJumping && InputManager.isHeadFlashLight);
        FrameLoop.Step();
        Assert.False(InputManager.isJumping); // a press counts for its frame, a hold while held, a toggle until pressed again
        Assert.True(InputManager.isRunning && InputManager.isHeadFlashLight);
        Pad.SetButton("runKey", false);
        FrameLoop.Step();
        Assert.False(InputManager.isRunning);
    }

    [Fact]
    public void AfterTheMenuAndAMapAreLoadedEscapeOpensTheEscapeMenu()
    {
        GameBoot.Start();
        GameManager.Instance.LoadScene("Startowa");
        // The 120 frames let the loaded scene settle before the map load replaces it.
        FrameLoop.Run(120);
        var map = GameManager.Instance.gameLocations[0].sceneName;
        GameManager.Instance.LoadScene(map); // its loading screen stays on, waiting for the fish this map lacks
        FrameLoop.Run(5);
        Assert.Equal(map, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Spot();
        // Escape is checked with the quick menu present but closed, so the key can reach the
        // escape-menu branch.
        var quickMenu = new GameObject("QuickMenu").AddComponent<QuickMenu>();
        quickMenu.enabled = false; // its tabs are no part of this job; only its closed container is looked at
        quickMenu.mainContainer = Child(quickMenu.transform, "MainContainer");
        quickMenu.mainContainer.SetActive(false);

        Pad.PressButton("exitKey");
        FrameLoop.Run(3);
        // The result is read from the game manager's record of which additive scene it loaded
        // last.
        Assert.Equal("EscapeMenu", GameManager.Instance.addectiveSceneLoaded);
    }

    [Fact]
    public void InSandboxTheHeaderKeysCycleThroughEveryPageButTheRankings()
    {
        GameBoot.Start();
        SaveDataManager.Instance.ResetSpecifiedPlayerData(0);
        GameManager.Instance._playerData.currentPlayerProfileIndex = 0;
        SaveDataManager.Instance.GetCurrentPlayerData().GameMode = GameManager.PlayerData.CPlayer.GameMode.Sandbox;
        var canvas = new GameObject("Canvas", typeof(Canvas));
        canvas.SetActive(false);
        var header = SceneContent.Wire(Child(canvas.transform, "PlayerHeader", typeof(PlayerHeader)).GetComponent<PlayerHeader>());
        // Nine hover options are built and wired, one per header slot, which the header works
        // through by index.
        header.optionsHoverBtn = Enumerable.Range(0, 9).Select(i =>
            SceneContent.Wire(Child(header.transform, "Option" + i, typeof(Image), typeof(HeaderOptionsBarHover)).GetComponent<HeaderOptionsBarHover>())).ToArray();
        canvas.SetActive(true);
        FrameLoop.Step();

        string Page(string key)
        {
            Pad.PressButton(key);
            FrameLoop.Run(3);
            return GameManager.Instance.addectiveSceneLoaded;
        }
        // Six E presses step forward from the start through six pages and end on EscapeMenu. The
        // two Q presses that follow step back from there, to Help and then FishPedia.
        Assert.Equal(new[] { "SkillTree", "Quests", "PersonalRecords", "FishPedia", "Help", "EscapeMenu" }, Enumerable.Range(0, 6).Select(_ => Page("E")));
        Assert.Equal(new[] { "Help", "FishPedia" }, new[] { Page("Q"), Page("Q") });
    }

    [Fact]
    public void TheControllerTypeFollowsTheDeviceMovedLast()
    {
        GameBoot.Start();
        var game = GameManager.Instance;
        // A small camera movement alone is enough to switch the recorded device to keyboard and
        // mouse.
        Pad.SetAxis("cameraHorizontal", 0.2f);
        FrameLoop.Step();
        Assert.Equal(ControllerType.KeyboardMouse, game.controllerType);

        Pad.SetAxis("cameraHorizontal", 0);
        // The camera axis is zeroed first, so only the gamepad UI axis moves this frame.
        Pad.SetAxis("CameraVerticalGamepadUI", 1);
        FrameLoop.Step();
        Assert.Equal(ControllerType.GamePad, game.controllerType);

        Pad.SetAxis("cameraHorizontal", 0.2f); // both in one frame: the mouse wins
        FrameLoop.Step();
        Assert.Equal(ControllerType.KeyboardMouse, game.controllerType);
    }

    [Fact]
    public void TheEquipmentKeyOpensItsScreenOverTheSpotWhichPausesTheGameAndStopsWalking()
    {
        GameBoot.Start();
        Spot();
        // The stick stays forward and is never released. The zero movement axis asserted below
        // therefore comes from the pause, not from letting go.
        Pad.SetAxis("moveVertical", 1);
        Pad.PressButton("equipmentScene");
        FrameLoop.Run(5);

        Assert.Equal("Equipment", GameManager.Instance.addectiveSceneLoaded);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(Vector2.zero, InputManager.movementAxis);
    }

    [Fact]
    public void NearAndFarCastShutEachOtherOutUntilReleased()
    {
        GameBoot.Start();
        Spot();
        Pad.SetButton("NearCastButton", true);
        // Near is held for a frame before far goes down, so far arrives while near is active.
        FrameLoop.Step();
        Pad.SetButton("FarCastButton", true);
        FrameLoop.Step();
        Assert.True(InputManager.isCastNear);
        Assert.False(InputManager.isCastFar);

        Pad.SetButton("NearCastButton", false);
        FrameLoop.Step();
        Assert.False(InputManager.isCastNear || InputManager.isCastFar); // the far button held meanwhile needs a new press
        Pad.SetButton("FarCastButton", false);
        // Far has to be released for a frame and pressed again before it counts.
        FrameLoop.Step();
        Pad.SetButton("FarCastButton", true);
        FrameLoop.Step();
        Assert.True(InputManager.isCastFar);
    }

    [Fact]
    public void AButtonLetGoWhileAMessageHeldInputBackIsNotLeftPressed()
    {
        GameBoot.Start();
        Spot();
        Pad.SetButton("runKey", true);
        FrameLoop.Step();
        // The message box opens while run is still held, so the release below happens while it is
        // up.
        GameManager.Instance.CreateMessageBox("DELETE_ITEM", FScriptsHandler.Instance.m_Canvas.transform);
        FrameLoop.Step();
        Pad.SetButton("runKey", false);
        FrameLoop.Run(3);
        // While the box is up, the release is not read, and isRunning keeps its last value.
        Assert.True(InputManager.isRunning);

        Object.FindObjectOfType<MessageBoxScript>().NoButton();
        // Once the box is closed, one frame is enough for the release to register.
        FrameLoop.Step();
        Assert.False(InputManager.isRunning);
    }

    [Fact]
    public void SavedKeyMapsGainTheActionsANewVersionAddsAtTheNextStart()
    {
        // These are the library's default maps for map category 0 and layout 0, edited in memory.
        // The finally block empties both lists afterwards so later tests don't find these entries.
        var keyboard = ReInput.mapping.DefaultMap<KeyboardMap>(0, 0); // the input library's editor data of the game
        var mouse = ReInput.mapping.DefaultMap<MouseMap>(0, 0);
        try
        {
            keyboard.ButtonMaps.Add(new ActionElementMap("jumping"));
            mouse.AxisMaps.Add(new ActionElementMap("cameraHorizontal"));
            GameBoot.Start(); // the first run saves the player's maps
            // runKey is added before getUpRod. The expected saved list has them in the reverse
            // order, since new actions are taken from the end of the list.
            keyboard.ButtonMaps.Add(new ActionElementMap("runKey"));
            keyboard.ButtonMaps.Add(new ActionElementMap("getUpRod"));
            mouse.AxisMaps.Add(new ActionElementMap("cameraVertical"));
            // The second start reuses the first run's folder, so it loads the maps that run saved
            // and merges the new defaults into them.
            GameBoot.Start(GameBoot.SaveFolder);

            // The player's saved map, with the new actions after its own, taken from the end of the new list.
            string[] Names(IEnumerable<ActionElementMap> maps) => maps.Select(m => m.actionDescriptiveName).ToArray();
            Assert.Equal(new[] { "jumping", "getUpRod", "runKey" }, Names(ReInput.mapping.GetKeyboardMapInstanceSavedOrDefault(0, 0, 0).ButtonMaps));
            Assert.Equal(new[] { "cameraHorizontal", "cameraVertical" }, Names(ReInput.mapping.GetMouseMapInstanceSavedOrDefault(0, 0, 0).AxisMaps));
        }
        finally
        {
            keyboard.ButtonMaps.Clear();
            mouse.AxisMaps.Clear();
        }
    }

    [Fact]
    public void APadPluggedInOrOutShowsOnePopupAndTheGameCanShakeIt()
    {
        GameBoot.Start();
        var pad = ReInput.ConnectJoystick();
        // Connecting a pad gives a popup whose message text reads as shown.
        Assert.Equal("Gamepad connected!", Object.FindObjectOfType<GamepadPopup>().messageText.text);

        ReInput.DisconnectJoystick(pad);
        // Single requires exactly one popup after the disconnect, so the two events do not stack
        // two popups.
        Assert.Equal("Gamepad disconnected!", Object.FindObjectsOfType<GamepadPopup>().Single().messageText.text);

        pad = ReInput.ConnectJoystick();
        GameManager.Instance.ControllerVibrate(0.5f, 1);
        // The test expects motor 0 at the given 0.5 right away and back at 0 after 61 frames, just
        // past one second.
        Assert.Equal(0.5f, pad.GetVibration(0));
        FrameLoop.Run(61);
        Assert.Equal(0f, pad.GetVibration(0));
    }

    // ---- the player's movement ----

    [Fact]
    public void ThePlayerWalksWithTheStickAndRunsTwiceAsFastWithTheRunKey()
    {
        GameBoot.Start();
        var player = Spot();
        FrameLoop.Run(2);
        var controller = player.firstPersonController;
        float z = player.transform.position.z;
        // Walking backwards moves toward z -50, away from the ledge at z 0, so 60 frames of
        // walking and 60 of running both stay on land.
        Walk(-1, 60); // back, away from the water
        float walked = z - player.transform.position.z;
        Pad.SetButton("runKey", true);
        z = player.transform.position.z;
        Walk(-1, 60);
        float ran = z - player.transform.position.z;

        // At 60 frames to the second, as the falling test below reckons, the distance covered in
        // 60 frames should equal the speed per second, within 10%.
        Assert.InRange(walked, 0.9f * controller.m_WalkSpeed, 1.1f * controller.m_WalkSpeed);
        Assert.InRange(ran, 0.9f * controller.m_RunSpeed, 1.1f * controller.m_RunSpeed);
        // The height at the end shows the capsule still rests on the land top.
        Assert.Equal(1f, player.transform.position.y, 3);
    }

    [Fact]
    public void AJumpLiftsThePlayerOnceAndGravityBringsThemBackOntoTheGround()
    {
        GameBoot.Start();
        var player = Spot();
        FrameLoop.Run(2);
        float top = 0;
        for (int frame = 0; frame < 90; frame++)
        {
            // The second press at frame 20 comes about 0.33 s in, while the player is still
            // rising. Rising takes 10 / 19.62 ≈ 0.51 s, so that press must not add a second lift.
            if (frame == 0 || frame == 20) Pad.PressButton("jumping"); // the second press comes in the air
            FrameLoop.Step();
            top = Mathf.Max(top, player.transform.position.y);
        }

        // The jump starts from y 1, so the expected top is about 3.55.
        Assert.InRange(top, 3f, 4f); // 10 up against twice the gravity: 2.55 above the start
        Assert.Equal(1f, player.transform.position.y, 3);
        Assert.True(player.firstPersonController.m_CharacterController.isGrounded);
    }

    /// <summary>
    /// The prototyping first-person controller on a blank object (its camera tagged MainCamera) at the given place, and
    /// land with its top at y 0 up to its ledge at z 0.
    /// </summary>
    static IxveTor.Prototyping.FPSController Walker(Vector3 at)
    {
        // Only a frame reset happens here, with no game start. The prototyping controller
        // therefore runs without the game's managers or profile.
        FrameLoop.Reset();
        Box(null, "Land", new Vector3(0, -0.5f, -25), new Vector3(100, 1, 50), false);
        var go = new GameObject("Walker", typeof(CharacterController), typeof(IxveTor.Prototyping.FPSController));
        go.transform.position = at;
        Child(go.transform, "Camera", typeof(Camera)).tag = "MainCamera";
        FrameLoop.Run(2);
        return go.GetComponent<IxveTor.Prototyping.FPSController>();
    }

    static void Press(string button)
    {
        // The button is down for exactly one Step and released afterwards, so each call counts as
        // a single press.
        Input.SetButton(button, true);
        FrameLoop.Step();
        Input.SetButton(button, false);
    }

    [Fact]
    public void PastTheLedgeTheFirstPersonControllerFallsFasterAndFaster()
    {
        // At z 2 the walker is two units past the land's edge at z 0, with nothing underneath.
        var walker = Walker(new Vector3(0, 1, 2));
        float y = walker.transform.position.y;
        FrameLoop.Run(60);

        // Half of 9.81 over one second is about 4.9 units of drop.
        Assert.InRange(y - walker.transform.position.y, 4.5f, 5.5f); // half the gravity in a second
    }

    [Fact]
    public void TheFirstPersonControllerJumpsWhenJumpIsPressedAndComesBackOntoTheGround()
    {
        var walker = Walker(new Vector3(0, 1, -2));
        float top = 0;
        Press("Jump");
        for (int frame = 0; frame < 90; frame++)
        {
            FrameLoop.Step();
            top = Mathf.Max(top, walker.transform.position.y);
        }

        // Rising 7 against 9.81 gives 49 / 19.62 ≈ 2.5 units. From y 1 that is a top near 3.5.
        Assert.InRange(top, 3.3f, 3.7f); // 7 up against the gravity: 2.5 above the start
        Assert.Equal(1f, walker.transform.position.y, 3);
        Assert.True(walker.GetComponent<CharacterController>().isGrounded);
    }

    [Fact]
    public void EachCrouchPressLowersTheFirstPersonControllerAndItsCameraOrStandsItUpAgain()
    {
        var walker = Walker(new Vector3(0, 1, -2));
        var camera = Camera.main.transform;
        Press("Crouch");
        Assert.Equal(walker.crouchHeight, walker.GetComponent<CharacterController>().height);
        // The test expects the camera lowered by crouchSpeed and raised back to 0 on the next
        // press.
        Assert.Equal(-walker.crouchSpeed, camera.localPosition.y, 3);
        Press("Crouch");
        Assert.Equal(walker.standHeight, walker.GetComponent<CharacterController>().height);
        Assert.Equal(0f, camera.localPosition.y, 3);
    }

    // ---- the boat ----

    [Fact]
    public void ThePlayerBoardsTheBoatAtItsDockTakesTheHelmAndDrivesItOut()
    {
        var (player, boat) = Aboard();
        Assert.Same(player, boat.currentPlayerCharacter);
        TakeHelm();
        Assert.Equal(1, boat.currentSitPointIndex);
        float z = boat.transform.position.z;
        Walk(1, 180);
        // The Exit check only passes once the range's back end, at boat z minus 4, has cleared the
        // dock trigger's front at z 2.
        Touch("Exit", boat.currentParking, boat);

        Assert.True(boat.transform.position.z > z + 4);
        Assert.Equal(1f, boat.boatEngine.currentTorquePercent); // the throttle stays where the stick left it
        // The boat keeps facing +z, since it was only driven forward. Its helm seat at local z 2.5
        // is therefore at position plus 2.5 forward, and the player should be within 0.2 of it.
        Assert.InRange(Vector3.Distance(boat.transform.position + Vector3.forward * 2.5f, player.transform.position), 0, 0.2f); // at the helm
        Assert.False(boat.currentParking.isParkingRange);
    }

    [Fact]
    public void HoldingTheReturnKeyOutOnTheWaterBringsTheBoatBackToItsDock()
    {
        var (player, boat) = Aboard();
        TakeHelm();
        Walk(1, 180);
        Touch("Exit", boat.currentParking, boat);
        Hold("isStartStopSteringBoat"); // up from the helm, and back to the middle of the deck
        Walk(-1, 30);
        Touch("Exit", Object.FindObjectOfType<SteerBoatScript>(), player);
        Hold("isRestartPositionBoat");

        // The boat returns exactly to its boat place at (0, 0, 3), and the player is put at that
        // same point.
        Assert.Equal(new Vector3(0, 0, 3), boat.transform.position);
        Assert.Equal(0f, boat.boatEngine.currentTorquePercent);
        Assert.Equal(new Vector3(0, 0, 3), player.transform.position);
        Assert.Same(player, boat.currentPlayerCharacter);
    }

    [Fact]
    public void AtTheDockThePlayerStepsOffFromTheSternAndWalksAgain()
    {
        var (player, boat) = Aboard();
        // Walking 24 frames backwards takes the player from where boarding set them down into the
        // stern zone.
        Walk(-1, 24);
        Touch("Enter", Object.FindObjectOfType<LeaveBoatScript>(), player);
        Hold("isEnterLeaveBoat");

        Assert.Null(boat.currentPlayerCharacter);
        // The player is expected at exactly the dock's position, (0, 1, -1).
        Assert.Equal(boat.currentParking.transform.position, player.transform.position);
        float z = player.transform.position.z;
        Walk(-1, 30);
        // Walking backwards again for 30 frames must cover more than 2 units, which shows normal
        // walking is back.
        Assert.True(player.transform.position.z < z - 2);
    }

    [Fact]
    public void NoOneBoardsWithARodInHand()
    {
        GameBoot.Start();
        var player = Spot();
        var boat = Dock();
        var rod = new GameObject("Rod");
        // The rod object stays inactive, and only the player's reference and slot index are set.
        rod.SetActive(false);
        player.currentRod = rod.AddComponent<FRod>();
        player.currentRod.indexOfslot = 0;
        FrameLoop.Run(2);
        Touch("Stay", boat, player);
        Hold("isEnterLeaveBoat");

        Assert.Null(boat.currentPlayerCharacter);
        // The popup is expected to show the language manager's text for that key.
        Assert.Equal(LanguageManager.Instance.GetText("ENTER_TO_BOAT_WITH_ROD"), Object.FindObjectOfType<MessagePopup>().msgText.text);
    }

    [Theory]
    [InlineData(0.5f, true)]
    [InlineData(-0.5f, false)] // oars out of the water
    public void ABoatWithoutAnEngineIsRowedForwardWhileTheOarsAreInTheWater(float oarDepth, bool moves)
    {
        var (_, boat) = Aboard(oarDepth);
        TakeHelm();
        float z = boat.transform.position.z;
        Walk(1, 60);

        // Dock set every boat to the Engine type, yet a boat with oars and no engine is expected
        // to report Rows.
        Assert.Equal(Boat.SteringType.Rows, boat.steringType);
        // Over 60 frames the boat must gain more than 1 unit when the blades are below y 0, and
        // none when they are above it.
        Assert.Equal(moves, boat.transform.position.z > z + 1);
    }
    /// <summary>The fishing spot's camera: the brain with the game's controller, the player's virtual camera, the water (surface at y 0).</summary>
    static UFS2.Gameplay.GameCameraController SpotCamera()
    {
        // The water is only a tagged object with no collider or position data. The surface height
        // at y 0 is what the camera's position is measured against.
        new GameObject("Water") { tag = "Water" };
        var assets = new GameObject("Assets");
        assets.SetActive(false);
        FScriptsHandler.Instance.lornetkaMaskPrefab = Child(assets.transform, "BinocularsMask", typeof(Animator));
        var brain = new GameObject("CameraBrain", typeof(Camera), typeof(Cinemachine.CinemachineBrain));
        brain.SetActive(false);
        // The brain starts 2 above the surface. Moving it to y -1 below puts it underwater.
        brain.transform.position = new Vector3(0, 2, -1);
        var controller = brain.AddComponent<UFS2.Gameplay.GameCameraController>();
        Set(controller, "_PlayerCamera", Add<Cinemachine.CinemachineVirtualCamera>(null, "PlayerCamera"));
        brain.SetActive(true);
        FrameLoop.Step();
        return controller;
    }

    [Fact]
    public void ADiveCancelsTheZoomAndTheNextPressZoomsInAgain()
    {
        GameBoot.Start();
        Spot();
        var camera = SpotCamera();
        Pad.PressButton("underwaterZoomFloat");
        FrameLoop.Run(20);
        // A zoom press should give a field of view of 10 within 20 frames.
        Assert.Equal((true, 10f), (camera.IsCameraZoomIn, UFS2.Gameplay.GameCameraController.GetCurrentFov()));

        camera.transform.position = new Vector3(0, -1, -1);
        FrameLoop.Run(3);
        // After the dive the field of view returns to the value stored in the settings.
        Assert.Equal((false, Singleton<SaveDataManager>.Instance.SettingsData.FOVValue), (camera.IsCameraZoomIn, UFS2.Gameplay.GameCameraController.GetCurrentFov()));
        camera.transform.position = new Vector3(0, 2, -1);
        FrameLoop.Run(3);
        // The camera is back above the surface for three frames before the second press, which
        // must zoom in again.
        Pad.PressButton("underwaterZoomFloat");
        FrameLoop.Run(20);

        Assert.Equal((true, 10f), (camera.IsCameraZoomIn, UFS2.Gameplay.GameCameraController.GetCurrentFov()));
    }
}

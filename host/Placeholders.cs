// The models and prefabs the game's code loads by path (Resources.Load under "GameItemsPrefabs/", "FullBodyAvatar", and
// the prefab names PhotonNetwork.Instantiate loads): blank placeholders, as there is no art. Each is a template under
// the sleeping assets holder, built as FirstScene builds its prefabs (components added once it is parented there, so it
// never wakes), carrying just the components and children the code looks up on it, and registered in the Resources
// stand-in under the path the code loads. Item and fish paths are read from the game's data (GameManagerHelper.json),
// so an item or species added there gets its placeholder too.
using System;
using System.Collections.Generic;
using System.Reflection;
using Obi;
using Obvious.Soap;
using Photon.Pun;
using RootMotion.FinalIK;
using UnityEngine;
using Accessory = GameManager.GameAccesories.Type;

public static class Placeholders
{
    const string Items = "GameItemsPrefabs/";

    /// <summary>The "fish can be taken" variable asset: the line handlers set it, and a fishing scene's player reads it.</summary>
    public static BoolVariable IsFishCanTaken { get; private set; }

    public static void Build(GameObject assets, GameManagerHelper data)
    {
        var lines = LineHandlers(assets);
        foreach (var rod in data.gameRods) Resources.Register(Items + rod.modelPath, Rod(assets, rod.name, lines));
        foreach (var reel in data.gameReels) Resources.Register(Items + reel.modelPath, Reel(assets, reel.name));
        foreach (var line in data.gameLines) Resources.Register(Items + line.modelPath, Line(assets, line.name));
        foreach (var bait in data.gameBaits)
            Resources.Register(Items + bait.modelPath, bait.type == GameManager.GameBaits.Type.Spinning ? Lure(assets, bait.name) : Part(assets, bait.name, typeof(FBait)));
        foreach (var hook in data.gameHooks) Resources.Register(Items + hook.modelPath, Hook(assets, hook.name));
        foreach (var ffloat in data.gameFloats) Resources.Register(Items + ffloat.modelPath, Tackle(assets, ffloat.name, typeof(FFloat)));
        foreach (var feeder in data.gameFeeders) Resources.Register(Items + feeder.modelPath, Tackle(assets, feeder.name, typeof(FFeeder)));
        foreach (var weight in data.gameWeights) Resources.Register(Items + weight.modelPath, Weight(assets, weight.name));
        foreach (var accessory in data.gameAccesories)
            if (accessory.type == Accessory.RodSupport) Resources.Register(Items + accessory.modelPath, RodSupport(assets, accessory.name));
            else if (accessory.type == Accessory.Signalizers) Resources.Register(Items + accessory.modelPath, BiteAlarm(assets, accessory.name));
        foreach (var fish in data.gameFish)
        {
            foreach (var path in fish.modelPath) Resources.Register(Items + "Fish/" + path, Fish(assets, path, fish.speciesName));
            foreach (var path in fish.modelTrophyPath) Resources.Register(Items + "Fish Trophies/" + path, Part(assets, path));
        }
        Resources.Register("FullBodyAvatar", Avatar(assets));
        Resources.Register(nameof(MultiplayerRodEntity), RodEntity(assets));
        Resources.Register(nameof(MultiplayerFishEntity), Part(assets, nameof(MultiplayerFishEntity), typeof(PhotonView), typeof(MultiplayerFishEntity)));
    }

    // The line handlers a rod spawns, by its type (FFishingLine.ObiLinePrefab): float (float on connector 1, hook on 2),
    // spinning (lure on 1) and feeder (hook on 2, feeder on 3), sharing the "fish can be taken" variable.
    static GameObject[] LineHandlers(GameObject assets)
    {
        var canTake = IsFishCanTaken = ScriptableObject.CreateInstance<BoolVariable>();
        canTake.name = "isFishCanTaken";
        return new[]
        {
            LineHandler(assets, "FloatLine", FLineHandler.LineType.TwoSegment, canTake),
            LineHandler(assets, "SpinningLine", FLineHandler.LineType.OneSegment, canTake),
            LineHandler(assets, "FeederLine", FLineHandler.LineType.ThereSegment, canTake),
        };
    }

    // Connector 0 holds the rod end (a fixed joint to the rod tip, set when spawned); each further connector hangs on a
    // spring joint from connector 0 (1) or 1 (2 and 3), with a rope segment drawn to it. A connector is a bit of line:
    // light beside the tackle it carries.
    static GameObject LineHandler(GameObject assets, string name, FLineHandler.LineType type, BoolVariable canTake)
    {
        var go = Part(assets, name, typeof(ObiSolver), typeof(FLineHandler));
        var handler = go.GetComponent<FLineHandler>();
        handler.lineType = type;
        Set(handler, "isFishCanTaken", canTake);
        handler.LineConnector_0 = Part(go, "LineConnector_0", typeof(Rigidbody), typeof(FixedJoint)).GetComponent<FixedJoint>();
        SpringJoint Connector(int i, Joint from)
        {
            var joint = Part(go, "LineConnector_" + i, typeof(Rigidbody), typeof(SpringJoint)).GetComponent<SpringJoint>();
            joint.connectedBody = from.GetComponent<Rigidbody>();
            joint.GetComponent<Rigidbody>().mass = 0.05f;
            return joint;
        }
        ObiRope Rope(int i) => Part(go, "RopeSegment_" + i, typeof(MeshRenderer), typeof(ObiRope)).GetComponent<ObiRope>();
        handler.LineConnector_1 = Connector(1, handler.LineConnector_0);
        handler.obiRopeSegment_1 = Rope(1);
        if (type == FLineHandler.LineType.OneSegment) return go;
        handler.LineConnector_2 = Connector(2, handler.LineConnector_1);
        handler.obiRopeSegment_2 = Rope(2);
        if (type == FLineHandler.LineType.TwoSegment) return go;
        handler.LineConnector_3 = Connector(3, handler.LineConnector_1);
        handler.obiRopeSegment_3 = Rope(3);
        return go;
    }

    // A rod: four bones along its length (the bend's IK chain), a guide on each, the first (the tip) with the body the
    // line hangs from, the reel seat, and the line handlers it spawns.
    static GameObject Rod(GameObject assets, string name, GameObject[] lineHandlers)
    {
        var go = Part(assets, name, typeof(Rigidbody), typeof(BoxCollider), typeof(LineRenderer), typeof(CCDIK), typeof(FFishingLine), typeof(FRod));
        go.GetComponent<FRod>().reelContainer = Part(go, "ReelContainer").transform;
        var bones = new Transform[4];
        var guides = new Transform[4];
        for (int i = 0; i < bones.Length; i++)
        {
            bones[i] = Part(i == 0 ? go : bones[i - 1].gameObject, "Bone" + i).transform;
            bones[i].localPosition = new Vector3(0, 0, 0.5f);
        }
        for (int i = 0; i < guides.Length; i++)
            guides[i] = Part(bones[bones.Length - 1 - i].gameObject, "Guide" + i, i == 0 ? new[] { typeof(Rigidbody) } : new Type[0]).transform;
        guides[0].GetComponent<Rigidbody>().isKinematic = true;
        go.GetComponent<CCDIK>().solver.SetChain(bones, go.transform);
        var line = go.GetComponent<FFishingLine>();
        line.rodLinePoints = guides;
        line.ObiLinePrefab = lineHandlers;
        return go;
    }

    // A reel: its model carries the animator and the receiver of its clips' events; the spool, the line's points on
    // it, the handle the left hand takes ("Reel") and the bail it opens ("ReelUnlock").
    static GameObject Reel(GameObject assets, string name)
    {
        var go = Part(assets, name, typeof(FReel));
        var reel = go.GetComponent<FReel>();
        var model = Part(go, "Model", typeof(Animator), typeof(FReelEvents));
        reel.animator = model.GetComponent<Animator>();
        reel.animator.runtimeAnimatorController = Clips.Reel;
        reel.szpulaCenterPoint = Part(model, "SpoolCenter").transform;
        reel.linePointSzpula = Part(model, "SpoolLinePoint").transform;
        reel.linePointRoter = Part(model, "RotorLinePoint").transform;
        reel.lineFingerPoint = Part(model, "FingerLinePoint").transform;
        reel.SpoolObject = Part(model, "Spool", typeof(MeshRenderer)).transform;
        reel.handle = Part(model, "Handle").transform;
        reel.handle.tag = "Reel";
        reel.BailHandle = Part(model, "Bail").transform;
        reel.BailHandle.tag = "ReelUnlock";
        return go;
    }

    static GameObject Line(GameObject assets, string name)
    {
        var go = Part(assets, name, typeof(FLine));
        go.GetComponent<FLine>().lineMat = Material(name + " line");
        go.GetComponent<FLine>().szpulaMat = Material(name + " spool");
        return go;
    }

    // A tackle that hangs on the line: a body on a configurable joint (connected when the rod takes it) that holds it at
    // the line's end and lets it turn, its collider and its buoyancy.
    static GameObject Tackle(GameObject assets, string name, params Type[] components)
    {
        var types = new List<Type> { typeof(Rigidbody), typeof(BoxCollider), typeof(ConfigurableJoint), typeof(FWaterDisplacement) };
        types.AddRange(components);
        var go = Part(assets, name, types.ToArray());
        var joint = go.GetComponent<ConfigurableJoint>();
        joint.xMotion = joint.yMotion = joint.zMotion = ConfigurableJointMotion.Locked;
        return go;
    }

    // Lures and hooks are what a fish takes: tagged and layered as bait, with the body a hooked fish joins to.
    static GameObject Taken(GameObject assets, string name, Type component)
    {
        var go = Tackle(assets, name, component);
        go.tag = "BaitLure";
        go.layer = LayerMask.NameToLayer("BaitLure");
        var joiner = Part(go, "FishJoiner", typeof(Rigidbody), typeof(FixedJoint));
        joiner.GetComponent<FixedJoint>().connectedBody = go.GetComponent<Rigidbody>();
        return go;
    }

    // A lure neither floats nor sinks of itself: the line's weight takes it down slowly.
    static GameObject Lure(GameObject assets, string name)
    {
        var go = Taken(assets, name, typeof(FLure));
        go.GetComponent<FWaterDisplacement>().objectDisplacement = 0;
        go.GetComponent<FLure>().fishJoiner = go.transform.Find("FishJoiner").GetComponent<Rigidbody>();
        return go;
    }

    static GameObject Hook(GameObject assets, string name)
    {
        var go = Taken(assets, name, typeof(FHook));
        var hook = go.GetComponent<FHook>();
        hook.fishJoiner = go.transform.Find("FishJoiner").GetComponent<Rigidbody>();
        hook.baitContainer = Part(go, "BaitContainer").transform;
        return go;
    }

    static GameObject Weight(GameObject assets, string name)
    {
        var go = Part(assets, name, typeof(FWeight));
        go.GetComponent<FWeight>().weightObjects = new[] { Part(go, "Shot") };
        return go;
    }

    // A rod holder with two rests: for each, where the rod lies, the rest a bite alarm goes on (and its own model,
    // hidden then), the glow and pointer shown when aiming at it, and where its number label shows; a ground checker
    // under it, and the label prefab.
    static GameObject RodSupport(GameObject assets, string name)
    {
        var go = Part(assets, name, typeof(RodSupport));
        var support = go.GetComponent<RodSupport>();
        const int rests = 2;
        support.numOfRodSlots = rests;
        support.rodContainer = new Transform[rests];
        support.handlerRod = new GameObject[rests];
        support.handlerRodRenderer = new GameObject[rests];
        support.glowRod = new GameObject[rests];
        support.getRodPointer = new GameObject[rests];
        support.biteSignalizer = new BiteSignalizer[rests];
        var numberPoints = new Transform[rests];
        for (int i = 0; i < rests; i++)
        {
            var rest = Part(go, "Rest" + i);
            rest.transform.localPosition = new Vector3(0.3f * i - 0.15f, 0.5f, 0);
            support.rodContainer[i] = Part(rest, "RodContainer").transform;
            support.handlerRod[i] = Part(rest, "Handler");
            support.handlerRodRenderer[i] = Part(support.handlerRod[i], "Model", typeof(MeshRenderer));
            support.glowRod[i] = Part(rest, "Glow");
            support.getRodPointer[i] = Part(rest, "Pointer");
            numberPoints[i] = Part(rest, "NumberPoint").transform;
        }
        support.supportTerrainChecker = new[] { Part(go, "GroundChecker", typeof(RodSupportCheckGround)).GetComponent<RodSupportCheckGround>() };
        Set(support, "rodSlotNumberPoint", numberPoints);
        var label = Part(assets, "RodSlotNumber", typeof(RectTransform), typeof(UIrodPodSlotNumber));
        Set(label.GetComponent<UIrodPodSlotNumber>(), "slotNumbertext", Part(label, "Text", typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>());
        Set(support, "rodSlotNumberPrefab", label);
        return go;
    }

    // A bite alarm: its sound, and its LED, the second material of its renderer.
    static GameObject BiteAlarm(GameObject assets, string name)
    {
        var go = Part(assets, name, typeof(AudioSource), typeof(MeshRenderer), typeof(BiteSignalizer));
        go.GetComponent<MeshRenderer>().sharedMaterials = new[] { Material(name), Material(name + " LED") };
        go.GetComponent<BiteSignalizer>().ledRenderer = go.GetComponent<MeshRenderer>();
        return go;
    }

    // A fish model, on the fish layer: its animator, body, collider, bend IK aimed at the tail (its rag, on a spring
    // joint), the mesh with its level-of-detail group (no levels: no art), and the jaw (where the line joins) holding
    // the bait in the mouth.
    static GameObject Fish(GameObject assets, string name, GameManager.FishSpecies species)
    {
        var go = Part(assets, name, typeof(Animator), typeof(Rigidbody), typeof(BoxCollider), typeof(CCDIK), typeof(FFishRagDoll), typeof(FFish));
        var fish = go.GetComponent<FFish>();
        fish.fishSpecies = species;
        fish.m_Renderer = Part(go, "Mesh", typeof(SkinnedMeshRenderer), typeof(LODGroup)).GetComponent<SkinnedMeshRenderer>();
        var tail = Part(go, "TailRag", typeof(Rigidbody), typeof(SpringJoint));
        tail.transform.localPosition = new Vector3(0, 0, -0.5f);
        go.GetComponent<CCDIK>().solver.target = tail.transform;
        fish.jointAnchor = Part(go, "Jaw").transform;
        fish.jointAnchor.localPosition = new Vector3(0, 0, 0.5f);
        fish.baitContainer = Part(fish.jointAnchor.gameObject, "BaitContainer").transform;
        foreach (var part in go.GetComponentsInChildren<Transform>(true)) part.gameObject.layer = LayerMask.NameToLayer(UFS2.Definitions.Layers.Fish);
        return go;
    }

    // The player's body: its animator with the receiver of its clips' events, and one body setup (for either gender):
    // the neck, the camera at eye height, the hands' joiners and the arms' IK.
    static GameObject Avatar(GameObject assets)
    {
        var go = Part(assets, "FullBodyAvatar", typeof(FullBodyAvatar));
        var body = Part(go, "Body", typeof(Animator), typeof(FullBodyAvatarAnimEvents));
        body.GetComponent<Animator>().runtimeAnimatorController = Clips.Avatar;
        Transform Point(string name, float x, float y, float z)
        {
            var point = Part(body, name).transform;
            point.localPosition = new Vector3(x, y, z);
            return point;
        }
        ArmIK Ik(string name) => Part(body, name, typeof(ArmIK)).GetComponent<ArmIK>();
        var setup = new FullBodyAvatar.AvatarSetup
        {
            renderers = new List<Renderer>(),
            armatureBoneNeck = Point("Neck", 0, 1.5f, 0),
            cameraPoint = Point("CameraPoint", 0, 1.7f, 0.1f),
            rHandRodJoiner = Point("RodJoiner", 0.25f, 1.2f, 0.35f),
            lHandLineJoiner = Point("LineJoiner", -0.25f, 1.2f, 0.35f),
            lHandLineJoinerFish = Point("LineJoinerFish", -0.25f, 1.2f, 0.5f),
            lHandChwytakJoiner = Point("ChwytakJoiner", -0.25f, 1.2f, 0.5f),
            fishInArmsPoint = Point("FishInArms", 0, 1.2f, 0.5f),
            leftArm_ArmIK = Ik("LeftArmIK"),
            leftArm_HandIK = Ik("LeftHandIK"),
            rightArm_ArmIK = Ik("RightArmIK"),
            rightArm_HandIK = Ik("RightHandIK"),
        };
        var avatar = go.GetComponent<FullBodyAvatar>();
        Set(avatar, "animator", body.GetComponent<Animator>());
        Set(avatar, "maleSetup", setup);
        Set(avatar, "femaleSetup", setup);
        return go;
    }

    // The networked rod: its view, transform sync, and the two line connectors with the anchor the line is drawn to.
    static GameObject RodEntity(GameObject assets)
    {
        var go = Part(assets, nameof(MultiplayerRodEntity), typeof(PhotonView), typeof(Smooth.SmoothSyncPUN2), typeof(MultiplayerRodEntity));
        var entity = go.GetComponent<MultiplayerRodEntity>();
        for (int i = 1; i <= 2; i++)
        {
            var connector = Part(go, "LineConnector_" + i);
            Part(connector, "Anchor");
            Set(entity, "lineConnector_" + i, connector.transform);
        }
        Set(entity, "smoothSync", go.GetComponent<Smooth.SmoothSyncPUN2>());
        return go;
    }

    // An object under parent (the sleeping holder or a part of a template), given its components once parented there,
    // each with the engine's defaults for the serialized fields a prefab leaves empty.
    static GameObject Part(GameObject parent, string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        foreach (var type in components) FrameLoop.LoadSerialized(go.GetComponent(type) ?? go.AddComponent(type), null);
        return go;
    }

    // A blank material asset (no shader or textures: nothing is drawn).
    static Material Material(string name)
    {
        var material = (Material)Activator.CreateInstance(typeof(Material), true);
        material.name = name;
        return material;
    }

    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}

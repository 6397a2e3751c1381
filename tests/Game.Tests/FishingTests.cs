using System.Collections.Generic;
using IxveTor.UFS2;
using RootMotion.FinalIK;
using UFS2.Gameplay;
using UFS2.ScriptableObjects;
using UnityEngine;
using Xunit;

public class FishingTests
{
    /// <summary>
    /// What a fishing scene holds for a fish: the water (surface at y 0), the scene hub with its player, a rod
    /// whose line ends at a body, a lure cast under water, and one fish prefab (physics, scanner, AI, a model
    /// with its animator, IK, tail and jaw) with its data.
    /// </summary>
    class Pond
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

    /// <summary>A perch's data asset: its species' entries of the catalogue.</summary>
    static FishData Perch()
    {
        var data = ScriptableObject.CreateInstance<FishData>();
        var perch = GameManager.Instance.gameFish[(int)GameManager.FishSpecies.Perch];
        data.ID = (int)GameManager.FishSpecies.Perch;
        data.Species = GameManager.FishSpecies.Perch;
        data.WeightMax = perch.maxWeight;
        data.MoveSpeed = 1;
        data.MoveMaxSpeed = 3;
        data.weightLengthCurve = perch.weightLengthCurve;
        data.acceptFishBaits = perch.acceptFishBaits;
        data.acceptFishLures = perch.acceptFishLures;
        return data;
    }

    [Fact]
    public void FishGoesFromIdleThroughInterestAndAttackIntoFightAndCatch()
    {
        GameBoot.Start();
        var pond = new Pond(Perch(), 1f);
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

            // The lure is noticed; the fish attacks once 15 s have passed since it last left a lure.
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
}

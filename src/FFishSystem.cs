/*
 * Tracks objects and fish that are in the water and spawns fish near bait lures or the camera by
 * asking feeding zones to create them. It moves hidden fish between feeding zones and switches
 * fish on or off depending on how close they are to the camera and to baits. Static FFish events
 * keep the fish lists up to date, so a destroyed fish leaves the general list, the spawner list
 * and every bait's fishListCreated. SetupFeedingZones gives each zone a back-reference and its
 * group and zone indices, and GetNewTargetFeedingZone reads those indices, so setup has to run
 * before any fish asks for a new zone.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FFishSystem : Singleton<FFishSystem>
{
    /// <summary>
    /// Filled through AddInwaterObject without duplicates. FishOptimize scans it for entries tagged
    /// BaitLure.
    /// </summary>
    public List<FWaterDisplacement> inwaterObjects;
    /// <summary>
    /// Rebuilt from a scene search on each ReSpawnerSystem pass. Each entry's fishListCreated holds
    /// the spawned fish assigned to that bait.
    /// </summary>
    public List<FWaterDisplacement> baitsObjects;
    public List<FFish> inwaterFishObjects;        // полный массив всех рыб в бьюлде
    /// <summary>
    /// Entries are dropped when a fish raises OnDestroyed. Its count is capped against
    /// maximumFishPoints in EagleEyeFishSpawns.
    /// </summary>
    public List<FFish> inwaterFishObjectsSpawner; // масив рыб, созданных спавнером

    /// <summary>
    /// Per-bait fish quota used by GenerateOnFish when a hook object is passed. ReSpawnerSystem
    /// overwrites it, EagleEyeFishSpawns sets it to 20, and SetupFeedingZones adds zone populations
    /// to whatever value it already holds.
    /// </summary>
    [SerializeField] private int fishToSpawnAmount;
    /// <summary>
    /// Number of fish FishOptimize believes are active. It is compared with maxVievFishAmount, and
    /// RefreshCurrentFishView recounts it from scratch.
    /// </summary>
    public int currentFishViewAmount;

    /// <summary>
    /// While its isFishView flag is set, ReSpawnerSystem and RefreshFishOptimize do nothing.
    /// </summary>
    private OLDCODE.EagleEyes eagleEyes;
    [SerializeField] public bool isReadySetup;
    private float timerToReady;

    private void Start()
    {

    }

    /// <summary>
    /// The events are static, so they keep a reference to this component until it unsubscribes.
    /// Both DeleteInwaterFishObject and RemoveFishFromSpawner listen to OnDestroyed, so one
    /// destroyed fish is cleared from the general list, the bait lists and the spawner list.
    /// </summary>
    private void OnEnable()
    {
        FFish.OnInwaterEnter += AddInwaterFishObject;
        FFish.OnInwaterExit += DeleteInwaterFishObject;
        FFish.OnDestroyed += DeleteInwaterFishObject;
        FFish.OnDestroyed += RemoveFishFromSpawner;
    }

    /// <summary>
    /// Mirrors OnEnable exactly, so a disabled or destroyed system no longer receives fish events.
    /// </summary>
    private void OnDisable()
    {
        FFish.OnInwaterEnter -= AddInwaterFishObject;
        FFish.OnInwaterExit -= DeleteInwaterFishObject;
        FFish.OnDestroyed -= DeleteInwaterFishObject;
        FFish.OnDestroyed -= RemoveFishFromSpawner;
    }
    private void Update()
    {

    }

    private void FixedUpdate()
    {
    }

    public bool isNewSpawnerSystem = true;
    public bool viewDebugFish = true;
    public int maxVievFishAmount = 15;
    /// <summary>
    /// Total fish budget that ReSpawnerSystem splits across baits. It is also the cap on spawner
    /// fish in EagleEyeFishSpawns.
    /// </summary>
    private int maximumFishPoints = 20;

    #region SpawnSystem
    /// <summary>
    /// Runs one spawn pass around every bait. It collects baits, gives unassigned spawner fish to a
    /// bait, sets the per-bait quota, removes far fish, then calls GenerateOnFish once per bait.
    /// Each bait therefore gains or loses at most one fish per pass.
    /// </summary>
    private void ReSpawnerSystem()
    {
        if (eagleEyes.isFishView)
        {
            return;
        }

        // FindObjectsOfType returns only active objects by default, so baits on disabled objects
        // are not counted.
        baitsObjects.Clear();
        var allHookAO = FindObjectsOfType<FWaterDisplacement>();
        for (int i = 0; i < allHookAO.Length; i++)
        {
            if (allHookAO[i].tag == "BaitLure")
            {
                baitsObjects.Add(allHookAO[i]);
            }
        }

        // With no baits there is nothing to divide by, and ReassignFishOrDestroyHookObject would
        // have no list to pick from, so the whole pass is skipped.
        if (baitsObjects.Count > 0)
        {
            ReassignFishOrDestroyHookObject();
            // The division is between two ints and truncates before rounding. For example, 20
            // points over 3 baits gives 6 fish per bait, not 7.
            fishToSpawnAmount = Mathf.RoundToInt(maximumFishPoints / baitsObjects.Count);
            DeleteFishOffRange();
            for (var i = 0; i < baitsObjects.Count; i++)
            {
                GenerateOnFish(baitsObjects[i].transform.position, baitsObjects[i]);
            }
        }
    }

    /// <summary>
    /// Spawn pass centred on the camera instead of on baits. It first destroys spawner fish more
    /// than 30 units from the camera that are below y = 0 and not held by a joiner. It then makes
    /// one generation attempt with no hook object, unless the spawner list already holds
    /// maximumFishPoints fish.
    /// </summary>
    private void EagleEyeFishSpawns()
    {
        Vector3 eaglePos = FScriptsHandler.Instance.m_PlayerMain.currentCameraView.transform.position;
        for (int i = 0; i < inwaterFishObjectsSpawner.Count; i++)
        {
            if (Vector3.Distance(inwaterFishObjectsSpawner[i].transform.position, eaglePos) > 30)
            {
                if (inwaterFishObjectsSpawner[i].transform.position.y < 0 && inwaterFishObjectsSpawner[i].joiner == null)
                {
                    Destroy(inwaterFishObjectsSpawner[i].gameObject);
                }
            }
        }


        fishToSpawnAmount = 20;
        if (inwaterFishObjectsSpawner.Count >= maximumFishPoints)
        {
            return;
        }

        GenerateOnFish(eaglePos);
    }

    /// <summary>
    /// For each spawner fish assigned to a bait, if the fish is more than 30 units from that bait,
    /// below y = 0 and has no joiner, it is removed from that bait's list and destroyed.
    /// </summary>
    private void DeleteFishOffRange()
    {
        for (int f = 0; f < inwaterFishObjectsSpawner.Count; f++)
        {
            // When the underwater camera is in use, finding any fish within 15 units of the camera
            // ends the whole method. Fish later in the list are not checked on this call.
            if (FScriptsHandler.Instance.m_PlayerMain.underWaterCamera)
            {
                if (Vector3.Distance(inwaterFishObjectsSpawner[f].transform.position,
                FScriptsHandler.Instance.m_PlayerMain.currentCameraView.transform.position) < 15)
                {
                    return;
                }
            }

            for (int h = 0; h < baitsObjects.Count; h++)
            {
                if (baitsObjects[h].fishListCreated.Contains(inwaterFishObjectsSpawner[f]))
                {
                    if (Vector3.Distance(inwaterFishObjectsSpawner[f].transform.position,
                        baitsObjects[h].transform.position) > 30)
                    {
                        if (inwaterFishObjectsSpawner[f].transform.position.y < 0 && inwaterFishObjectsSpawner[f].joiner == null)
                        {
                            baitsObjects[h].fishListCreated.Remove(inwaterFishObjectsSpawner[f]);
                            Destroy(inwaterFishObjectsSpawner[f].gameObject);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Destroys at most one fish from this bait's list. The candidate is the first fish that is
    /// more than 10 units from the bait, has no joiner, is not searching for a lure and has
    /// isGetFish false.
    /// </summary>
    private void DeleteOneFishFromHookObject(FWaterDisplacement hookObject)
    {
        for (int o = 0; o < hookObject.fishListCreated.Count; o++)
        {
            if (Vector3.Distance(hookObject.fishListCreated[o].transform.position,
                hookObject.transform.position) > 10 &&
                hookObject.fishListCreated[o].joiner == null &&
                hookObject.fishListCreated[o].currentSearchBaitLure == null &&
                hookObject.fishListCreated[o].isGetFish == false)
            {
                // If that first candidate is within 15 units of the underwater camera, nothing is
                // destroyed on this call. The loop does not move on to another candidate.
                if (FScriptsHandler.Instance.m_PlayerMain.underWaterCamera)
                {
                    if (Vector3.Distance(hookObject.fishListCreated[o].transform.position,
                    FScriptsHandler.Instance.m_PlayerMain.currentCameraView.transform.position) < 15)
                    {
                        return;
                    }
                }
                Destroy(hookObject.fishListCreated[o].gameObject);
                return;
            }
        }
    }

    /// <summary>
    /// Removes the fish from every bait that lists it, so it can later be reassigned by
    /// ReassignFishOrDestroyHookObject.
    /// </summary>
    public void RemoveFishFromCurrentHook(FFish fish)
    {
        for (int o = 0; o < baitsObjects.Count; o++)
        {
            if (baitsObjects[o].fishListCreated.Contains(fish))
            {
                baitsObjects[o].fishListCreated.Remove(fish);
            }
        }
    }

    /// <summary>
    /// Any spawner fish that no bait lists is appended to one bait chosen at random. Fish already
    /// listed are left alone, so assignments stay stable across passes.
    /// </summary>
    private void ReassignFishOrDestroyHookObject()
    {
        for (int p = 0; p < inwaterFishObjectsSpawner.Count; p++)
        {
            bool stateFish = false;
            for (int o = 0; o < baitsObjects.Count; o++)
            {
                if (baitsObjects[o].fishListCreated.Contains(inwaterFishObjectsSpawner[p]))
                {
                    stateFish = true;
                }
            }
            if (stateFish == false)
            {
                // The int overload of Random.Range excludes its upper bound, so the index stays in
                // range only because the caller guarantees at least one bait.
                baitsObjects[Random.Range(0, baitsObjects.Count)].fishListCreated.Add(inwaterFishObjectsSpawner[p]);
            }
        }
    }

    /// <summary>
    /// Attempts to spawn one fish 20 to 25 units from currPosition. When a hook object is passed,
    /// it first compares that bait's list with fishToSpawnAmount. Above the quota it removes one
    /// fish instead, and at the quota it does nothing.
    /// </summary>
    private void GenerateOnFish(Vector3 currPosition, FWaterDisplacement hookObject = null)
    {
        if (feedingZoneGroup.Count == 0)
        {
            return;
        }
        // The Unity object conversion to bool is false both for null and for a destroyed object,
        // so camera-centred calls skip the quota check.
        if (hookObject)
        {
            if (fishToSpawnAmount < hookObject.fishListCreated.Count)
            {
                DeleteOneFishFromHookObject(hookObject);
                return;
            }
            else if (fishToSpawnAmount == hookObject.fishListCreated.Count)
            {
                return;
            }
        }

        bool generateState = false;

        // onUnitSphere gives a unit direction, so spawnPos lies 20 to 25 units from currPosition
        // in any direction. Its height is replaced below.
        Vector3 spawnPos = currPosition + Random.onUnitSphere * Random.Range(20f, 25f);
        if (Vector3.Distance(spawnPos, currPosition) < 15)
        {
            return;
        }
        // Depth of the water column at that x and z, measured down from y = 0. Spots shallower
        // than 0.3 units are rejected.
        float getWaterDeep = ProbeDeepToTerenFromWater(spawnPos);
        if (getWaterDeep < 0.3f)
        {
            return;
        }
        if (getWaterDeep == 0)
        {
            return;
        }

        // Places the fish in the lower half of the water column. With a depth of 4, y is chosen
        // between -4 and -2.
        spawnPos.y = Random.Range(-getWaterDeep, -(getWaterDeep * 0.5f));

        // Every zone whose centre is within its own rangeZone of currPosition (not spawnPos)
        // starts a spawn coroutine. Overlapping zones can therefore create several fish in one
        // call, all at the same spawnPos.
        for (int x = 0; x < feedingZoneGroup.Count; x++)
        {
            for (int i = 0; i < feedingZoneGroup[x].fishFeedingZones.Count; i++)
            {
                if (Vector3.Distance(currPosition, feedingZoneGroup[x].fishFeedingZones[i].transform.position) < feedingZoneGroup[x].fishFeedingZones[i].rangeZone)
                {
                    if (ProbeDeepToTerenBottom(spawnPos))
                    {
                        StartCoroutine(feedingZoneGroup[x].fishFeedingZones[i].GenerateOneFish(spawnPos, hookObject));
                        generateState = true;
                        Debug.Log("Generate fish in zone");
                    }
                }
            }
        }

        // If no zone matched, the first zone of the first group spawns the fish. This assumes that
        // group has at least one zone.
        if (generateState == false && ProbeDeepToTerenBottom(spawnPos)) // используется для спавна рыбы возле удочки если не в зоне кормежки
        {
            StartCoroutine(feedingZoneGroup[0].fishFeedingZones[0].GenerateOneFish(spawnPos, hookObject));
            Debug.Log("Generate fish first zone");
        }
    }
    #endregion

    public List<FeedingZoneGroup> feedingZoneGroup;

    [System.Serializable]
    public class FeedingZoneGroup
    {
        public List<FishFeedingZone> fishFeedingZones;
        public FishMoveType fishMoveType;
        public enum FishMoveType { None, Random, Loop, OneWay }
        public bool isRandom;
        public bool isLoop;
        public bool isNoRepeat;
        public Color connectLineGizmos = Color.red;
    }

    /// <summary>
    /// Starts the visibility pass as a coroutine, so enabling fish is spread over several frames.
    /// </summary>
    private void RefreshFishOptimize()
    {
        if (eagleEyes.isFishView)
        {
            return;
        }

        StartCoroutine(FishOptimize());
    }

    /// <summary>
    /// Must run before fish ask for new zones. The first loop adds every zone's
    /// AmountPopulationZone to fishToSpawnAmount. The second loop gives each zone its owner, its
    /// index inside the group and the group's index, which GetNewTargetFeedingZone uses to find
    /// neighbouring zones, and then starts that zone's initial population coroutine.
    /// </summary>
    private void SetupFeedingZones()
    {
        for (int g = 0; g < feedingZoneGroup.Count; g++)
        {
            for (int i = 0; i < feedingZoneGroup[g].fishFeedingZones.Count; i++)
            {
                for (int x = 0; x < feedingZoneGroup[g].fishFeedingZones[i].fishPopulation.Length; x++)
                {
                    fishToSpawnAmount += feedingZoneGroup[g].fishFeedingZones[i].fishPopulation[x].AmountPopulationZone;
                }
            }
        }

        for (int g = 0; g < feedingZoneGroup.Count; g++)
        {
            for (int i = 0; i < feedingZoneGroup[g].fishFeedingZones.Count; i++)
            {
                feedingZoneGroup[g].fishFeedingZones[i].fFishSystem = this;
                feedingZoneGroup[g].fishFeedingZones[i].Inedex = i;
                feedingZoneGroup[g].fishFeedingZones[i].InedexOfGroup = g;

                StartCoroutine(feedingZoneGroup[g].fishFeedingZones[i].GenerateFishPopulationOnStart());
            }
        }
    }

    /// <summary>
    /// Scripts on inactive GameObjects do not get Update calls, so this method moves hidden fish
    /// itself. They travel toward TargetPoint at 0.8 units per second, scaled by Time.deltaTime.
    /// </summary>
    private void FishDisabledMovement()
    {
        for (int g = 0; g < feedingZoneGroup.Count; g++)
        {
            for (int i = 0; i < feedingZoneGroup[g].fishFeedingZones.Count; i++)
            {
                for (int x = 0; x < feedingZoneGroup[g].fishFeedingZones[i].fisheshInFeedingZone.Count; x++)
                {
                    if (feedingZoneGroup[g].fishFeedingZones[i].fisheshInFeedingZone[x] != null)
                    {
                        if (!feedingZoneGroup[g].fishFeedingZones[i].fisheshInFeedingZone[x].gameObject.activeSelf)
                        {
                            Vector3 targetPoint = feedingZoneGroup[g].fishFeedingZones[i].fisheshInFeedingZone[x].TargetPoint;
                            feedingZoneGroup[g].fishFeedingZones[i].fisheshInFeedingZone[x].transform.position =
                                Vector3.MoveTowards(feedingZoneGroup[g].fishFeedingZones[i].fisheshInFeedingZone[x].transform.position,
                                targetPoint, Time.deltaTime * 0.8f);

                            // MoveTowards lands exactly on the target once the remaining distance
                            // is smaller than the step, so this comparison becomes true on
                            // arrival.
                            if (feedingZoneGroup[g].fishFeedingZones[i].fisheshInFeedingZone[x].transform.position == targetPoint)
                            {
                                feedingZoneGroup[g].fishFeedingZones[i].fisheshInFeedingZone[x].currentFeedingZone = GetNewTargetFeedingZone(feedingZoneGroup[g].fishFeedingZones[i].fisheshInFeedingZone[x]);
                                // The new target is the zone centre plus up to ±rangeZone on x and
                                // z, and 0.2 to 1 unit lower. For a zone at (10, -2, 5) with
                                // rangeZone 3, x falls in 7 to 13, y in -3 to -2.2, and z in 2 to
                                // 8.
                                feedingZoneGroup[g].fishFeedingZones[i].fisheshInFeedingZone[x].TargetPoint = feedingZoneGroup[g].fishFeedingZones[i].fisheshInFeedingZone[x].currentFeedingZone.transform.position +
                                    new Vector3(Random.Range(-feedingZoneGroup[g].fishFeedingZones[i].fisheshInFeedingZone[x].currentFeedingZone.rangeZone, feedingZoneGroup[g].fishFeedingZones[i].fisheshInFeedingZone[x].currentFeedingZone.rangeZone),
                                    Random.Range(-1f, -0.2f),
                                    Random.Range(-feedingZoneGroup[g].fishFeedingZones[i].fisheshInFeedingZone[x].currentFeedingZone.rangeZone, feedingZoneGroup[g].fishFeedingZones[i].fisheshInFeedingZone[x].currentFeedingZone.rangeZone));
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks the fish's next zone within its current group. It relies on the Inedex and
    /// InedexOfGroup values set by SetupFeedingZones, and it can change the fish's
    /// feedingZoneMoveState or position.
    /// </summary>
    public FishFeedingZone GetNewTargetFeedingZone(FFish currentFish)
    {
        int indexFeedingGroup = currentFish.currentFeedingZone.InedexOfGroup;
        int currFeedingIndex = currentFish.currentFeedingZone.Inedex;
        var maximalZonesFeading = feedingZoneGroup[indexFeedingGroup].fishFeedingZones.Count;
        FishFeedingZone newFeedingZone = null;
        int updateFeedZone = 0;
        switch (feedingZoneGroup[indexFeedingGroup].fishMoveType)
        {
            // None moves back and forth along the list, with feedingZoneMoveState 0 meaning
            // forward and 1 meaning backward. With 3 zones, a fish at index 2 in state 0 gets 3,
            // which is out of range. It switches to state 1 and goes to 1, and the second block
            // keeps index 1.
            case FFishSystem.FeedingZoneGroup.FishMoveType.None:
                {
                    if (currentFish.feedingZoneMoveState == 0)
                    {
                        updateFeedZone = currFeedingIndex + 1;
                        if (updateFeedZone >= maximalZonesFeading)
                        {
                            currentFish.feedingZoneMoveState = 1;
                            updateFeedZone = currFeedingIndex - 1;
                        }
                    }
                    // This is an if, not an else, so it also runs straight after a direction
                    // change above. At index 0 in state 1 the fish turns around and goes to index
                    // 1.
                    if (currentFish.feedingZoneMoveState == 1)
                    {
                        updateFeedZone = currFeedingIndex - 1;
                        if (updateFeedZone < 0)
                        {
                            currentFish.feedingZoneMoveState = 0;
                            updateFeedZone = currFeedingIndex + 1;
                        }
                    }

                    newFeedingZone = feedingZoneGroup[indexFeedingGroup].fishFeedingZones[updateFeedZone];
                }
                break;
            // Loop wraps from the last zone back to zone 0.
            case FFishSystem.FeedingZoneGroup.FishMoveType.Loop:
                {
                    updateFeedZone = currFeedingIndex + 1;
                    if (updateFeedZone >= maximalZonesFeading)
                    {
                        currentFish.feedingZoneMoveState = 0;
                        updateFeedZone = 0;
                    }
                    newFeedingZone = feedingZoneGroup[indexFeedingGroup].fishFeedingZones[updateFeedZone];
                }
                break;
            // Any zone in the group can be chosen, including the one the fish is already in.
            case FFishSystem.FeedingZoneGroup.FishMoveType.Random:
                {
                    updateFeedZone = Random.Range(0, maximalZonesFeading);
                    newFeedingZone = feedingZoneGroup[indexFeedingGroup].fishFeedingZones[updateFeedZone];
                }
                break;
            // OneWay teleports a fish that has passed the last zone to a random point around zone
            // 0 and sends it on to zone 1. With 4 zones, a fish at index 3 reappears near zone 0
            // and targets zone 1.
            case FFishSystem.FeedingZoneGroup.FishMoveType.OneWay:
                {
                    updateFeedZone = currFeedingIndex + 1;
                    if (updateFeedZone >= maximalZonesFeading)
                    {
                        currentFish.transform.position = feedingZoneGroup[indexFeedingGroup].fishFeedingZones[0].transform.position +
                        new Vector3(Random.Range(-feedingZoneGroup[indexFeedingGroup].fishFeedingZones[0].rangeZone, feedingZoneGroup[indexFeedingGroup].fishFeedingZones[0].rangeZone),
                            Random.Range(-1f, -0.2f),
                            Random.Range(-feedingZoneGroup[indexFeedingGroup].fishFeedingZones[0].rangeZone, feedingZoneGroup[indexFeedingGroup].fishFeedingZones[0].rangeZone));
                        updateFeedZone = 1;
                    }
                    newFeedingZone = feedingZoneGroup[indexFeedingGroup].fishFeedingZones[updateFeedZone];
                }
                break;
            default:
                break;
        }

        return newFeedingZone;
    }

    /// <summary>
    /// Draws each group's path in the editor: a chain of lines for None and OneWay, a closed ring
    /// for Loop, and every pair of zones for Random. OneWay also gets a black sphere on its last
    /// zone.
    /// </summary>
    private void OnDrawGizmos()
    {
        for (int g = 0; g < feedingZoneGroup.Count; g++)
        {
            FFishSystem.FeedingZoneGroup.FishMoveType dd = feedingZoneGroup[g].fishMoveType;

            switch (dd)
            {
                case FFishSystem.FeedingZoneGroup.FishMoveType.None:
                    {
                        for (int i = 0; i < feedingZoneGroup[g].fishFeedingZones.Count - 1; i++)
                        {
                            Gizmos.color = feedingZoneGroup[g].connectLineGizmos;
                            Gizmos.DrawLine(feedingZoneGroup[g].fishFeedingZones[i].transform.position,
                                feedingZoneGroup[g].fishFeedingZones[i + 1].transform.position);
                        }
                    }
                    break;
                case FFishSystem.FeedingZoneGroup.FishMoveType.Loop:
                    {
                        for (int i = 0; i < feedingZoneGroup[g].fishFeedingZones.Count - 1; i++)
                        {
                            Gizmos.color = feedingZoneGroup[g].connectLineGizmos;
                            Gizmos.DrawLine(feedingZoneGroup[g].fishFeedingZones[i].transform.position,
                                feedingZoneGroup[g].fishFeedingZones[i + 1].transform.position);
                        }
                        Gizmos.DrawLine(feedingZoneGroup[g].fishFeedingZones[feedingZoneGroup[g].fishFeedingZones.Count - 1].transform.position,
                               feedingZoneGroup[g].fishFeedingZones[0].transform.position);
                    }
                    break;
                case FFishSystem.FeedingZoneGroup.FishMoveType.Random:
                    {
                        for (int i = 0; i < feedingZoneGroup[g].fishFeedingZones.Count; i++)
                        {
                            for (int z = 0; z < feedingZoneGroup[g].fishFeedingZones.Count; z++)
                            {
                                Gizmos.color = feedingZoneGroup[g].connectLineGizmos;
                                Gizmos.DrawLine(feedingZoneGroup[g].fishFeedingZones[i].transform.position,
                                    feedingZoneGroup[g].fishFeedingZones[z].transform.position);
                            }
                        }
                    }
                    break;
                case FFishSystem.FeedingZoneGroup.FishMoveType.OneWay:
                    {
                        for (int i = 0; i < feedingZoneGroup[g].fishFeedingZones.Count - 1; i++)
                        {
                            Gizmos.color = feedingZoneGroup[g].connectLineGizmos;
                            Gizmos.DrawLine(feedingZoneGroup[g].fishFeedingZones[i].transform.position,
                                feedingZoneGroup[g].fishFeedingZones[i + 1].transform.position);
                        }
                        Gizmos.color = Color.black;
                        Gizmos.DrawSphere(feedingZoneGroup[g].fishFeedingZones[feedingZoneGroup[g].fishFeedingZones.Count - 1].transform.position, 0.3f);
                    }
                    break;
                default:
                    break;
            }

            // When viewDebugFish is set, a small sphere in the group's colour marks each fish that
            // is tracked in each zone.
            if (viewDebugFish)
            {
                for (int i = 0; i < feedingZoneGroup[g].fishFeedingZones.Count; i++)
                {
                    for (int qs = 0; qs < feedingZoneGroup[g].fishFeedingZones[i].fisheshInFeedingZone.Count; qs++)
                    {
                        if (feedingZoneGroup[g].fishFeedingZones[i].fisheshInFeedingZone[qs] != null)
                        {
                            Gizmos.color = feedingZoneGroup[g].connectLineGizmos;
                            Gizmos.DrawSphere(feedingZoneGroup[g].fishFeedingZones[i].fisheshInFeedingZone[qs].transform.position, 0.2f);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Subscribed to OnDestroyed, so destroyed fish drop out of the count that EagleEyeFishSpawns
    /// compares with maximumFishPoints.
    /// </summary>
    private void RemoveFishFromSpawner(FFish fish)
    {
        if (inwaterFishObjectsSpawner.Contains(fish))
        {
            inwaterFishObjectsSpawner.Remove(fish);
        }
    }

    /// <summary>
    /// Recounts active fish from inwaterFishObjects, which resyncs the counter that FishOptimize
    /// only adjusts by one at a time.
    /// </summary>
    private void RefreshCurrentFishView()
    {
        currentFishViewAmount = 0;
        for (int l = 0; l < inwaterFishObjects.Count; l++)
        {
            if (inwaterFishObjects[l].gameObject.activeSelf)
            {
                currentFishViewAmount++;
            }
        }

        Debug.Log("RefreshCurrentFishView: " + currentFishViewAmount);
    }

    /// <summary>
    /// Turns fish on or off by distance. Fish that are searching for or holding a bait are never
    /// touched here.
    /// </summary>
    private IEnumerator FishOptimize()
    {
        for (int l = 0; l < inwaterFishObjects.Count; l++)
        {
            if (inwaterFishObjects[l] != null)
            {
                if (!inwaterFishObjects[l].currentSearchBaitLure && !inwaterFishObjects[l].currentBaitLure)
                {

                    float distCam = Vector3.Distance(FScriptsHandler.Instance.m_PlayerMain.currentCameraView.transform.position, inwaterFishObjects[l].transform.position);
                    float distBaits = 0;
                    bool findState = false;

                    // distBaits keeps the distance to the last BaitLure in the list, while
                    // findState becomes true if any BaitLure in the list is in water.
                    for (int h = 0; h < inwaterObjects.Count; h++)
                    {
                        if (inwaterObjects[h].tag == "BaitLure")
                        {
                            distBaits = Vector3.Distance(inwaterObjects[h].transform.position, inwaterFishObjects[l].transform.position);

                            if (inwaterObjects[h].IsInWater)
                            {
                                findState = true;
                            }
                        }
                    }
                    Vector3 a = (inwaterFishObjects[l].transform.position - FScriptsHandler.Instance.m_PlayerMain.currentCameraView.transform.position).normalized;
                    float b = Vector3.Angle(a, FScriptsHandler.Instance.m_PlayerMain.m_Camera.transform.forward);
                    // A fish is a candidate for enabling only in the 10 to 15 unit ring around the
                    // bait, or, failing that, around the camera when the free camera is on. For
                    // example, distBaits 12 with a bait in water uses the first branch, and
                    // distBaits 5 with distCam 12 uses the second. A fish within 10 units of both
                    // is neither enabled nor disabled.
                    if ((findState && distBaits < 15) || distCam < 15)
                    {
                        if (findState && distBaits < 15 && distBaits > 10)
                        {
                            // Enabling also requires spare quota under maxVievFishAmount, a depth
                            // below -0.5, and ground beneath the fish. TimerToDisable is set to 5,
                            // and the yield limits this pass to one newly enabled fish per frame.
                            if (!inwaterFishObjects[l].gameObject.activeSelf && currentFishViewAmount < maxVievFishAmount && inwaterFishObjects[l].transform.position.y < -0.5f && ProbeDeepToTerenBottom(inwaterFishObjects[l].transform.position))
                            {
                                inwaterFishObjects[l].EnableFish();
                                inwaterFishObjects[l].TimerToDisable = 5;
                                currentFishViewAmount++;
                                yield return null;
                            }
                        }
                        else if (distCam < 15 && distCam > 10)
                        {
                            if (FScriptsHandler.Instance.playerManager.freeCamera)
                            {
                                if (!inwaterFishObjects[l].gameObject.activeSelf && currentFishViewAmount < maxVievFishAmount && inwaterFishObjects[l].transform.position.y < -0.5f && ProbeDeepToTerenBottom(inwaterFishObjects[l].transform.position))
                                {
                                    inwaterFishObjects[l].EnableFish();
                                    inwaterFishObjects[l].TimerToDisable = 5;
                                    currentFishViewAmount++;
                                    yield return null;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Beyond 15 units from both, an active fish is hidden only once its
                        // TimerToDisable has reached 0, and the counter is never taken below zero.
                        if (inwaterFishObjects[l].gameObject.activeSelf && inwaterFishObjects[l].TimerToDisable == 0 && currentFishViewAmount > 0)
                        {
                            inwaterFishObjects[l].gameObject.SetActive(false);
                            currentFishViewAmount--;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Returns true when a downward ray from the point hits the Terrain or UnderwaterObject layer
    /// at any distance, meaning there is ground below the point.
    /// </summary>
    private bool ProbeDeepToTerenBottom(Vector3 probeObject)
    {
        int layerMask = LayerMask.GetMask("Terrain") | LayerMask.GetMask("UnderwaterObject");
        if (Physics.Raycast(probeObject, -Vector3.up, out RaycastHit hit, Mathf.Infinity, layerMask))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Casts down from the water line at y = 0. If terrain is hit at y = -3.5, the result is 3.5.
    /// It returns 0 when nothing is below.
    /// </summary>
    private float ProbeDeepToTerenFromWater(Vector3 probeObject)
    {
        probeObject.y = 0;
        int layerMask = LayerMask.GetMask("Terrain") | LayerMask.GetMask("UnderwaterObject");
        if (Physics.Raycast(probeObject, -Vector3.up, out RaycastHit hit, Mathf.Infinity, layerMask))
        {
            return hit.distance;
        }

        return 0;
    }

    #region Managerments lists objects etc
    /// <summary>
    /// Duplicates are ignored, so repeated calls for the same object leave one entry.
    /// </summary>
    public void AddInwaterObject(FWaterDisplacement wIobj)
    {
        if (inwaterObjects.Contains(wIobj))
        {
            return;
        }

        inwaterObjects.Add(wIobj);
    }

    public void DeleteInwaterObject(FWaterDisplacement wIobj)
    {
        if (!inwaterObjects.Contains(wIobj))
        {
            return;
        }

        inwaterObjects.Remove(wIobj);
    }

    /// <summary>
    /// Subscribed to OnInwaterEnter. The Contains check keeps a fish that enters water several
    /// times from being listed more than once.
    /// </summary>
    public void AddInwaterFishObject(FFish wIobj)
    {
        if (inwaterFishObjects.Contains(wIobj))
        {
            return;
        }

        inwaterFishObjects.Add(wIobj);
    }

    /// <summary>
    /// Subscribed to both OnInwaterExit and OnDestroyed. Bait assignments are cleared even if the
    /// fish was not in inwaterFishObjects.
    /// </summary>
    public void DeleteInwaterFishObject(FFish wIobj)
    {
        if (inwaterFishObjects.Contains(wIobj))
        {
            inwaterFishObjects.Remove(wIobj);
        }
        RemoveFishFromCurrentHook(wIobj);
    }
    #endregion
}

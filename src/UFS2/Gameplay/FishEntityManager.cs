/*
 * Tracks every fish in the scene and decides, each frame and on timers, which fish are hidden
 * (culled) and where they are placed again, measured against a list of registered cull transforms.
 * The host side (not MultiplayerFishSpawner.IsSlave) hides fish far from every cull transform and
 * re-places them in a distance ring around a transform chosen at random. A timer marks transforms
 * with fewer than five fish nearby as pending; while any are pending, the farthest fish is culled
 * every six seconds so it can be placed near them. Other coroutines spread AI raycasts and growth
 * rolls over the fish list; on a slave, culled fish are simply drawn again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Obvious.Soap;
using IxveTor.UFS2;
using UFS2.ScriptableObjects;
using UnityEngine;

namespace UFS2.Gameplay
{
    public class FishEntityManager : Singleton<FishEntityManager>
    {
        /// <summary>
        /// Filled from the scene in Start, replacing any serialized contents, then kept in step by
        /// FishSpawner's spawn and despawn events.
        /// </summary>
        [SerializeField]
        private List<FishEntity> _FisheshList;
        /// <summary>
        /// Round-robin cursor for CullUpdater; it wraps to 0 once it passes the end of the list.
        /// </summary>
        [SerializeField]
        private int _IterationPos = 0;
        /// <summary>
        /// Per-frame budget shared by FishAIRaycastingCoroutine and CullUpdater, each visiting this
        /// many list slots per frame.
        /// </summary>
        [Tooltip("How many times check raycast on fish, use this for optimiziation fish scanners")]
        [SerializeField]
        private int _RayPerFrame = 5;
        [SerializeField]
        private LevelFishData levelFishData;
        [SerializeField]
        private FloatVariable fishGrowInterval;
        [SerializeField]
        private Vector2IntVariable FishGrowRate;
        /// <summary>
        /// Set false while a placement coroutine runs, so Update skips CullUpdater and only one
        /// fish is being placed at a time.
        /// </summary>
        private bool isUpdating = true;
        /// <summary>
        /// Stays true until FishSpawner raises OnStartFishesSpawned; until then placements accept
        /// any distance and wait only one frame.
        /// </summary>
        private bool isInitializationLoading = true;
        /// <summary>
        /// Listeners apply the change; the manager only passes the proposed new weight and never
        /// writes it itself.
        /// </summary>
        public static event Action<FishEntity, float> OnGrowFish;
        public static event Action<FishEntity> OnFishReachMaxSize;

        public List<FishEntity> AllFishes => _FisheshList;
        
        /// <summary>
        /// Holds transforms registered before an instance exists; Start replays them and then drops
        /// the buffer.
        /// </summary>
        private static List<Transform> transformsCulledBeforeInitialize;

        List<Transform> cullTransforms = new List<Transform>();
        /// <summary>
        /// Subset of cullTransforms with too few fish nearby; a non-empty list widens
        /// DespawnCullDistance and enables the farthest-fish despawn.
        /// </summary>
        List<Transform> cullTransformsPending = new List<Transform>();
        public List<Transform> CullTransforms => cullTransforms;

        /// <summary>
        /// While any transform is pending, the limit becomes DrawDistance + 20 instead of
        /// CullDistance, e.g. DrawDistance 50 gives 70.
        /// </summary>
        private float DespawnCullDistance
        {
            get
            {
                if(cullTransformsPending.Count != 0)
                {
                    return levelFishData.DrawDistance + 20;
                }

                return levelFishData.CullDistance;
            }
        }

        void Start()
        {
            // Start runs after OnEnable, so coroutines started there see the serialized list for
            // their first frame.
            _FisheshList = FindObjectsOfType<FishEntity>().ToList();
            if (transformsCulledBeforeInitialize != null)
            {
                foreach(var t in transformsCulledBeforeInitialize)
                {
                    AddTransformCull(t);
                }
                transformsCulledBeforeInitialize = null;
            }
        }

        private void OnEnable()
        {
            FishSpawner.OnSpawnFish += AddFish;
            FishSpawner.OnDespawnFish += RemoveFish;
            FishSpawner.OnStartFishesSpawned += FishSpawner_OnStartFishesSpawned;

            // Coroutines are started on every enable and stopped together in OnDisable.
            StartCoroutine(CullTransformsPendingCoroutine());
            StartCoroutine(FarthestFishDespawnCoroutine());
            StartCoroutine(FishAIRaycastingCoroutine());
            StartCoroutine(FishGrowCoroutine());
        }

        private void OnDisable()
        {
            FishSpawner.OnSpawnFish -= AddFish;
            FishSpawner.OnDespawnFish -= RemoveFish;
            FishSpawner.OnStartFishesSpawned -= FishSpawner_OnStartFishesSpawned;

            StopAllCoroutines();
            // StopAllCoroutines can end a placement before it sets isUpdating back to true, which
            // would otherwise leave CullUpdater paused for good.
            isUpdating = true;
        }

        private void FishSpawner_OnStartFishesSpawned()
        {
            isInitializationLoading = false;
        }

        IEnumerator SpawnFishInPointCoroutine(FishEntity entity)
        {
            var maxTriesInFrame = 15;
            var triesPerFrame = 0;
            var maxTries = 100;
            var totalTries = 0;

            // Placements must land outside DrawDistance once loading ends, so fish appear out of
            // view; during loading any distance from 0 is allowed.
            var cullDistance = isInitializationLoading ? 0 : levelFishData.DrawDistance;

            // The first pick favours a pending transform; later picks draw from all transforms.
            var cullTransform = GetRandomCullingTransform(true);
            // StartCoroutine runs this body up to its first yield immediately, so the pause takes
            // effect within the same CullUpdater call.
            isUpdating = false;

            // The condition allows tries 0 through 100, i.e. 101 attempts, before giving up and
            // leaving the fish culled.
            while (totalTries <= maxTries)
            {
                var point = FishTargetBaker.GetRandomTarget(entity.Data.BehaviourType, cullTransform);
                if (point != null && !FishTargetBaker.Instance.CheckIfFishCanBeSpawnedInArea(entity, point.Area))
                {
                    point = null;
                }

                //comprobacion de distance respecto al transform de culling y su distance
                if (point != null)
                {
                    // With no cull transform, conditions starts at 0 and any allowed point is
                    // accepted without a distance check.
                    var conditions = (cullTransform == null) ? 0 : 1;
                    if (conditions > 0)
                    {
                        var distance = Vector3.Distance(cullTransform.position, point.Transform.position);

                        // Point must lie in the ring between the minimum and DespawnCullDistance,
                        // e.g. 50 < d < 70, so CullUpdater does not cull it again at once.
                        if (distance > cullDistance && distance < DespawnCullDistance)
                        {
                            conditions--;
                        }
                    }

                    if (conditions <= 0)
                    {
                        entity.Draw(point);

                        if (isInitializationLoading)
                        {
                            yield return null;
                        }
                        else
                        {
                            yield return new WaitForSeconds(0.1f);
                        }
                        break;
                    }
                }

                triesPerFrame++;
                totalTries++;
                // After 16 failed tries the frame is yielded and a new random transform is drawn,
                // which may lie elsewhere with better points.
                if (triesPerFrame > maxTriesInFrame)
                {
                    yield return null;
                    cullTransform = GetRandomCullingTransform(false);
                    triesPerFrame = 0;
                }
            }

            // Reached after success or after all tries, resuming CullUpdater either way.
            isUpdating = true;
        }

        /// <summary>
        /// Every three seconds checks one cull transform, round-robin, and marks it pending when
        /// fewer than five fish lie within DrawDistance + 10.
        /// </summary>
        IEnumerator CullTransformsPendingCoroutine()
        {
            int countingFishesInCullTransform = 5;
            // Read once when the coroutine starts; a later change to DrawDistance is not seen
            // until re-enable.
            var cullDist = levelFishData.DrawDistance + 10;
            var countTransform = 0;

            while (true)
            {
                ValidateTransformsList();

                if (cullTransforms != null && cullTransforms.Count > 0)
                {
                    if(countTransform >= cullTransforms.Count)
                    {
                        countTransform = 0;
                    }

                    var cullTransfor = cullTransforms[countTransform];
                    var inRangeFishes = 0;
                    var countTransformsHelper = countTransform++;

                    if(_FisheshList != null && _FisheshList.Count > 0)
                    {
                        foreach (var item in _FisheshList)
                        {
                            if (Vector3.Distance(cullTransfor.position, item.transform.position) < cullDist)
                            {
                                inRangeFishes++;

                                // Counting stops at the threshold, since only "at least five"
                                // matters.
                                if(inRangeFishes >= countingFishesInCullTransform)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    // Transforms enter and leave pending as their count crosses five, so the list
                    // reflects the latest check of each transform.
                    if (inRangeFishes >= countingFishesInCullTransform)
                    {
                        //remove
                        if (cullTransformsPending.Contains(cullTransfor))
                        {
                            cullTransformsPending.Remove(cullTransfor);
                        }
                    } else if (!cullTransformsPending.Contains(cullTransfor)) {

                        cullTransformsPending.Add(cullTransfor);
                    }                    
                }

                yield return new WaitForSeconds(3);
            }
        }

        /// <summary>
        /// Cull fishes that are away of CullTransform
        /// </summary>
        /// <returns></returns>
        IEnumerator FarthestFishDespawnCoroutine()
        {
            // Runs on the host only while some transform is pending; culls at most one fish per
            // six seconds.
            while (true)
            {
                if(!MultiplayerFishSpawner.IsSlave && cullTransformsPending.Count > 0)
                {
                    FishEntity farthestFish = null;
                    float farthestDist = 0;

                    foreach (var fish in _FisheshList)
                    {
                        // Skips the fish in a fight, attacking fish, fish interacting with a
                        // player, and fish already culled.
                        if (fish != null && FishEntity.CurrentFishInFight != fish &&
                            fish.CurrentFishState != FishState.Atack && !MultiplayerFishSpawner.CheckFishInteractionWithPlayer(
                                fish) && !fish.IsCulled)
                        {
                            //Adherence algorithm: buscar el transform que esté más cerca de la posición de este pez.
                            float closestTransformDist = float.MaxValue;
                            foreach (var trans in cullTransforms)
                            {
                                var dist = Vector3.Distance(fish.transform.position, trans.position);
                                if (dist < closestTransformDist)
                                {
                                    closestTransformDist = dist;
                                }
                            }

                            //ahora comprobar si la distancia encontrada es mayor que la distancia más lejana encontrada (para todos los peces).
                            if (closestTransformDist > farthestDist)
                            {
                                farthestDist = closestTransformDist;
                                farthestFish = fish;
                            }
                        }
                    }
                    
                    //cull this fish if found
                    if (farthestFish != null)
                    {
                        // On a later frame CullUpdater finds this fish culled and re-places it,
                        // preferring a pending transform.
                        farthestFish.Cull();
                    }
                }

                yield return new WaitForSeconds(6f);
            }
        }

        /// <summary>
        /// Spreads AI raycasts over the fish list, _RayPerFrame per frame, on host and slave alike;
        /// culled fish and the fighting fish are skipped.
        /// </summary>
        IEnumerator FishAIRaycastingCoroutine()
        {
            int fishIndex = 0;
            while (true)
            {
                // When _RayPerFrame exceeds the fish count, the cursor wraps and the same fish can
                // be visited twice in one frame.
                for (int i = 0; i < _RayPerFrame; i++)
                {
                    if (_FisheshList.Count > 0)
                    {
                        if (fishIndex >= _FisheshList.Count)
                        {
                            fishIndex = 0;
                        }

                        var fish = _FisheshList[fishIndex];
                        fishIndex++;
                        if (fish != null && FishEntity.CurrentFishInFight != fish)
                        {
                            if (!fish.IsCulled)
                            {
                                fish.EnableAIRaycasting();
                            }
                        }
                    }
                }

                yield return null;
            }
        }

        /// <summary>
        /// On the host, rolls growth for one eligible fish per step, waiting fishGrowInterval
        /// divided by the fish count between steps, so each fish is visited about once per
        /// interval.
        /// </summary>
        IEnumerator FishGrowCoroutine()
        {
            int fishIndex = 0;
            while (true)
            {
                if (!MultiplayerFishSpawner.IsSlave)
                {
                    if (fishGrowInterval != null && FishGrowRate != null)
                    {
                        if (_FisheshList != null && _FisheshList.Count > 0)
                        {
                            if (fishIndex >= _FisheshList.Count)
                            {
                                fishIndex = 0;
                            }

                            var fish = _FisheshList[fishIndex];
                            fishIndex++;

                            if (fish != null && FishEntity.CurrentFishInFight != fish &&
                                fish.CurrentFishState != FishState.Atack && !MultiplayerFishSpawner.CheckFishInteractionWithPlayer(
                                    fish) && !fish.IsCulled && !IsFishNearCullTransform(fish))
                            {
                                // First throws if the fish's data has no entry in FishesSetting.
                                var fishData = levelFishData.FishesSetting.First(element => element.FishData == fish.Data);
                                var maxWeight = fishData.Weight.y;
                                // With integer bounds Random.Range excludes the upper bound; e.g.
                                // maxWeight 10 and rate (5, 10) picking 7 adds 0.7.
                                var maxWeightPercentage = maxWeight * ((UnityEngine.Random.Range(FishGrowRate.Value.x, FishGrowRate.Value.y)) * 0.01f);
                                var weight = fish.Weight + maxWeightPercentage;
                                // A roll that would pass the maximum raises OnFishReachMaxSize
                                // instead of growing the fish.
                                if (weight > maxWeight)
                                {
                                    OnFishReachMaxSize?.Invoke(fish);
                                }
                                else
                                {
                                    OnGrowFish?.Invoke(fish, weight);
                                }
                            }

                            // The wait uses the current count, so adding fish shortens the step.
                            yield return new WaitForSeconds(fishGrowInterval.Value / _FisheshList.Count);
                            continue;
                        }
                    }
                }

                // Fallback wait used on a slave, when either variable is unset, or when the list
                // is empty.
                yield return new WaitForSeconds(1f);
            }
        }

        /// <summary>
        /// Host-only cull pass: checks up to _RayPerFrame fish, starting at most one placement per
        /// call and returning right after it.
        /// </summary>
        void CullUpdater()
        {
            if (MultiplayerFishSpawner.IsSlave) return;

            for (int i = 0; i < _RayPerFrame; i++)
            {
                if (_FisheshList != null && _FisheshList.Count > 0)
                {
                    if (_IterationPos >= _FisheshList.Count)
                    {
                        _IterationPos = 0;
                    }

                    var fish = _FisheshList[_IterationPos];
                    _IterationPos++;

                    if (fish != null && FishEntity.CurrentFishInFight != fish && fish.CurrentFishState != FishState.Atack &&
                        !MultiplayerFishSpawner.CheckFishInteractionWithPlayer(fish))
                    {
                        // Each transform beyond DespawnCullDistance counts down once; reaching
                        // zero means the fish is far from all of them. With no transforms the
                        // count starts at 0, so any eligible fish is culled and re-placed.
                        int conditions = cullTransforms.Count;
                        foreach (var cullTransform in cullTransforms)
                        {
                            bool isFarAway = Vector3.Distance(cullTransform.position, fish.transform.position) > DespawnCullDistance;
                            if (!fish.IsCulled & isFarAway)
                            {
                                conditions--;
                            }
                        }
                        
                        // A fish already culled, e.g. by FarthestFishDespawnCoroutine or after a
                        // failed placement, is placed again.
                        if (fish.IsCulled)
                        {
                            StartCoroutine(SpawnFishInPointCoroutine(fish));
                            return;
                        }
                        else if (conditions <= 0)
                        {
                            fish.Cull();
                            StartCoroutine(SpawnFishInPointCoroutine(fish));
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when both lists are empty.
        /// </summary>
        Transform GetRandomCullingTransform(bool preferPending)
        {
            Transform cullTransformResult = null;
            if(preferPending && cullTransformsPending.Count > 0)
            {
                cullTransformResult = cullTransformsPending[UnityEngine.Random.Range(0, cullTransformsPending.Count)];
            }
            else if(cullTransforms.Count > 0)
            {
                cullTransformResult = cullTransforms[UnityEngine.Random.Range(0, cullTransforms.Count)];
            }
            return cullTransformResult;
        }

        /// <summary>
        /// Fixed 10-unit radius used only to keep growth rolls away from fish right next to a
        /// transform.
        /// </summary>
        bool IsFishNearCullTransform(FishEntity fishEntity)
        {
            var result = false;

            foreach (var cullTransform in cullTransforms)
            {
                if(Vector3.Distance(fishEntity.transform.position, cullTransform.position) <= 10)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// On a slave, draws every culled fish each frame so no fish stays hidden there.
        /// </summary>
        void RemoveCull()
        {
            if (!MultiplayerFishSpawner.IsSlave) return;
            if (_FisheshList != null && _FisheshList.Count > 0)
            {
                foreach (var fish in _FisheshList)
                {
                    if (fish != null && fish.IsCulled)
                    {
                        fish.Draw();
                    }
                }
            }
        }

        /// <summary>
        /// Destroyed transforms are pruned before CullUpdater reads the lists.
        /// </summary>
        void Update()
        {
            ValidateTransformsList();
            
            if (!MultiplayerFishSpawner.IsSlave)
            {
                if (isUpdating)
                {
                    CullUpdater();
                }

            }
            else
            {
                RemoveCull();
            }
        }

        /// <summary>
        /// Adds the transform to both lists, so it starts out pending until a check finds five fish
        /// near it. Adding the same transform twice stores it twice.
        /// </summary>
        public static void AddTransformCull(Transform t)
        {
            if(Instance == null)
            {
                if(transformsCulledBeforeInitialize == null)
                {
                    transformsCulledBeforeInitialize = new List<Transform>();
                }

                transformsCulledBeforeInitialize.Add(t);       
            }

            else
            { 
                Instance.cullTransforms.Add(t);
                Instance.cullTransformsPending.Add(t); 
            }
        }

        /// <summary>
        /// Does nothing without an instance; List.Remove takes out one occurrence from each list.
        /// </summary>
        public static void RemoveTransformCull(Transform t)
        {
            if (!Instance) return;
            Instance.cullTransforms.Remove(t);
            Instance.cullTransformsPending.Remove(t);
        }

        /// <summary>
        /// Performs validation to remove all destroyed transforms
        /// </summary>
        void ValidateTransformsList()
        {
            // Unity's overloaded == treats destroyed objects as null, so this prunes them as well.
            cullTransforms.RemoveAll(element => element == null);
            cullTransformsPending.RemoveAll(element => element == null);
        }

        /// <summary>
        /// The level data index is ignored here.
        /// </summary>
        void AddFish(FishEntity fish, int levelFishDataIndex)
        {
            _FisheshList.Add(fish);
        }

        void RemoveFish(FishEntity fish)
        {
            _FisheshList.Remove(fish);
        }

        /// <summary>
        /// Plain, non-component record of one fish with static cull and draw events.
        /// </summary>
        public class Fish
        {
            public static event Action<Fish> OnCull;
            public static event Action<Fish> OnDraw;

            private FishData fishData;
            private Transform lastTarget;
            private Vector3 position;
            private Vector3 eulerRotation;
            private float weight;
            private bool isCulled;

            public float DistanceTo(Vector3 position)
            {
                return Vector3.Distance(position, this.position);
            }

            /// <summary>
            /// Repeated calls raise OnCull once until Show clears the flag.
            /// </summary>
            public void Cull()
            {
                if (isCulled) return;
                isCulled = true;
                OnCull?.Invoke(this);
            }

            public void Show()
            {
                if (!isCulled) return;
                isCulled = false;
                OnDraw?.Invoke(this);
            }
        }
    }
}

/*
 * Builds fish for a level and keeps the population topped up. Each fish is a new root object
 * holding a model instantiated from the level's fish data; the model's physics parts are stripped,
 * and LocalAvoidance, FishEntity, FishPhysics, Rigidbody and FishScanner are added to the root,
 * which is parented under ObjectPool. An instance that is not a slave spawns the starting batch
 * and replaces fish that spit the bait, die or finish an interaction; the master also adds fish
 * over time up to a cap. A slave only mirrors networked spawn and delete messages. Static events
 * announce spawns and despawns.
 */
using System.Collections;
using UnityEngine;
using Sirenix.Utilities;
using Obvious.Soap;

using IxveTor.UFS2;
using UFS2.ScriptableObjects;
using UFS2.Definitions;
using Voxus.Random;
using System;

namespace UFS2.Gameplay
{
    public class FishSpawner : MonoBehaviour
    {
        /// <summary>
        /// The int is the position of the fish's setting in LevelFishData.FishesSetting.
        /// </summary>
        public static event Action<FishEntity, int> OnSpawnFish;
        public static event Action<FishEntity> OnDespawnFish;
        /// <summary>
        /// Raised once WaitForStartFishGenerated has counted enough spawns.
        /// </summary>
        public static event Action OnStartFishesSpawned;
        [SerializeField]
        private LevelFishData LevelFishData;
        [SerializeField]
        private Vector3Variable player_CurrentPosition;
        [SerializeField]
        private FloatVariable lineTension;
        [Range(0,100)]
        public int InstantiateCount = 1;
        public int FishPoolMaxSize = 100;

        public bool IsTriggerCollider = false;
        public GameObject ObjectPool;

        #region ServerLogic

        /// <summary>
        /// Old-fish kills reuse the spit-out handler, so both lead to one replacement fish.
        /// OnDisable removes the same handlers so the static events stop calling a disabled
        /// spawner.
        /// </summary>
        void OnEnable()
        {
            // Events
            FishEntity.OnPostSpitOutBait += FishEntity_OnPostSpitOutBait;
            FishEntity.OnOldFishKill += FishEntity_OnPostSpitOutBait;

            MultiplayerFishSpawner.OnNetworkedFishSpawn += MultiplayerFishSpawner_OnNetworkedFishSpawn;
            MultiplayerFishSpawner.OnNetworkedFishDelete += MultiplayerFishSpawner_OnNetworkedFishDelete;
            MultiplayerFishSpawner.OnFishDeleteAfterInteraction += MultiplayerFishSpawner_OnFishDeleteAfterInteraction;
        }

        void OnDisable()
        {
            // Events
            FishEntity.OnPostSpitOutBait -= FishEntity_OnPostSpitOutBait;
            FishEntity.OnOldFishKill -= FishEntity_OnPostSpitOutBait;

            MultiplayerFishSpawner.OnNetworkedFishSpawn -= MultiplayerFishSpawner_OnNetworkedFishSpawn;
            MultiplayerFishSpawner.OnNetworkedFishDelete -= MultiplayerFishSpawner_OnNetworkedFishDelete;
            MultiplayerFishSpawner.OnFishDeleteAfterInteraction -= MultiplayerFishSpawner_OnFishDeleteAfterInteraction;
        }

        private void FishEntity_OnPostSpitOutBait(FishEntity fish)
        {
            // Replacement is left to non-slaves; a slave gets its fish through
            // OnNetworkedFishSpawn instead.
            if (!MultiplayerFishSpawner.IsSlave)
                InstantiateNewFish(1);
        }

        private void MultiplayerFishSpawner_OnNetworkedFishSpawn(MultiplayerFishSpawner.NetworkedFish networkedFish)
        {
            if (!MultiplayerFishSpawner.IsSlave) return;

            // The entity is stored back on the networked record so that the later delete message
            // can find the object to destroy.
            networkedFish.fishEntity = InstantiateNewFish(networkedFish.fishID, networkedFish.fishWeight, networkedFish.position, networkedFish.targetAreaID);
        }

        private void MultiplayerFishSpawner_OnNetworkedFishDelete(MultiplayerFishSpawner.NetworkedFish networkedFish)
        {
            if (!MultiplayerFishSpawner.IsSlave) return;

            FishEntity fish = networkedFish.fishEntity;
            // Null when the record never received an entity, so a delete for a missing fish does
            // nothing.
            if (fish != null)
            {
                OnDespawnFish?.Invoke(fish);
                UltimateWater.Utilities.Destroy(fish.gameObject);
            }
        }

        private void MultiplayerFishSpawner_OnFishDeleteAfterInteraction()
        {
            if (!MultiplayerFishSpawner.IsSlave)
                InstantiateNewFish(1);
        }
        #endregion

        #region Fish spawn and despawn event subscription
        void Start()
        {
            // A slave starts with zero, so WaitForStartFishGenerated raises OnStartFishesSpawned
            // immediately, inside Start.
            int count = MultiplayerFishSpawner.IsSlave ? 0 : LevelFishData.StartCount;
            InstantiateNewFish(count);
            // This order works because InstantiateNewFish waits a frame before its first spawn, so
            // this coroutine subscribes before any fish it has to count.
            StartCoroutine(WaitForStartFishGenerated(count));
        }

        IEnumerator WaitForStartFishGenerated(int count)
        {
            // Every OnSpawnFish raise counts, including replacements and extra fish spawned in the
            // meantime, not only the starting batch.
            Action<FishEntity, int> OnFishSpawn = (obj, levelFishDataIndex) => { count -= 1; };
            OnSpawnFish += OnFishSpawn;
            while (count > 0)
                yield return null;

            OnStartFishesSpawned?.Invoke();
            OnSpawnFish -= OnFishSpawn;
        }

        #endregion

        #region Fish spawn and despawn realization
        /// <summary>
        /// Only raises OnDespawnFish; destroying the object is left to the caller.
        /// </summary>
        public static void Despawn(FishEntity fish)
        {
            OnDespawnFish?.Invoke(fish);
        }

        public void KillFishes()
        {
            // Listeners hear of each active fish under the pool before its object is destroyed.
            foreach (var poolItem in ObjectPool.GetComponentsInChildren<FishEntity>())
            {
                OnDespawnFish?.Invoke(poolItem);
                UltimateWater.Utilities.Destroy(poolItem.gameObject);
            }
        }

        private float lastSpawnTime = 0;
        private const float spawnCooldown = 1;
        void Update()
        {
            InstantiateExtraFish();
        }
        public void InstantiateExtraFish()
        {
            // Only the master adds fish over time.
            if (!MultiplayerFishSpawner.IsMaster) return;

            var playerAreaCount = FishEntityManager.Instance.CullTransforms.Count;
            var fishCount = FishEntityManager.Instance.AllFishes.Count;
            var maxFishesCount = LevelFishData.StartCount;
            // The cap is replaced, not raised: with 10 player areas it is 70 even if StartCount is
            // larger. For example, 65 fish and more than a second since the last spawn queue one
            // more fish.
            if (playerAreaCount >= 7) maxFishesCount = 70;
            if (playerAreaCount >= 14) maxFishesCount = 120;
            if (fishCount < maxFishesCount && Time.time - lastSpawnTime >= spawnCooldown)
            {
                lastSpawnTime = Time.time; 
                // The fish appears a frame later; the one-second cooldown stops the frames in
                // between from queuing more.
                InstantiateNewFish(1);
            }
        }

        public FishEntity InstantiateNewFish(int fishIndex, float weight, Vector3 position, int targetAreaID)
        {
            // An out-of-range index logs an error and returns null, so networked callers may store
            // a null entity.
            if (fishIndex < 0 || fishIndex >= LevelFishData.FishesSetting.Count)
            {
                Debug.LogError("Invalid fish index specified for spawning.");
                return null;
            }

            var setting = LevelFishData.FishesSetting[fishIndex];

            var loadedResource = setting.FishData.LoadFishResource(weight);
            var fishObject = new GameObject("FishObject " + setting.FishData.Name + " " + weight);
            var model = Instantiate(loadedResource, fishObject.transform);
            model.transform.localPosition = Vector3.zero;
            model.transform.localRotation = Quaternion.identity;
            // jointAnchor is read before FFish is destroyed below.
            var jointAnchor = model.GetComponent<FFish>().jointAnchor;

            // The spring joint's transform is kept as the tail bone for LocalAvoidance, even
            // though the joint itself is destroyed.
            var start = model.GetComponentInChildren<SpringJoint>().transform; // for shortcut
            if (start.TryGetComponent<Collider>(out var startCollider))
                Destroy(startCollider);
            // The remaining colliders become triggers and every model rigidbody is removed,
            // leaving the added root Rigidbody as the only simulated body.
            model.GetComponentsInChildren<Collider>().ForEach(x => x.isTrigger = true);
            Destroy(model.GetComponent<FFishRagDoll>());
            Destroy(model.GetComponent<FFish>());
            Destroy(model.GetComponentInChildren<SpringJoint>());
            model.GetComponentsInChildren<Rigidbody>().ForEach(x => Destroy(x));

            var targetArea = FishTargetBaker.Instance.Areas[targetAreaID]; // Получаем зону из FishTargetBaker.

            var sphere = fishObject.AddComponent<LocalAvoidance>();
            sphere.TailRag = start;
            // The swim target comes from the given area and is chosen by the fish's behaviour
            // type.
            sphere.Target = targetArea.GetRandomTarget(setting.FishData.BehaviourType).Transform;

            var entity = fishObject.AddComponent<FishEntity>();
            var physics = fishObject.AddComponent<FishPhysics>();
            var rigidbody = fishObject.AddComponent<Rigidbody>();
            var scanner = fishObject.AddComponent<FishScanner>();
            rigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;

            var animator = model.GetComponent<Animator>();
            // With CullCompletely, the animator stops entirely while its renderers are off screen.
            animator.cullingMode = AnimatorCullingMode.CullCompletely;

            // ImportData runs before FishPhysics.Start, which is why it assigns the Rigidbody
            // itself.
            physics.ImportData(setting.FishData, weight);
            entity.InitializeData(setting.FishData, weight);
            entity.Player_CurrentPosition = player_CurrentPosition;
            entity.CurrentArea = targetArea; // Присваиваем текущую зону сущности рыбы.
            // Position is set before parenting; assigning the parent keeps the world position, and
            // living under ObjectPool lets KillFishes find the fish.
            entity.transform.position = position;
            entity.transform.parent = ObjectPool.transform;
            entity.JointAnchor = jointAnchor;

            OnSpawnFish?.Invoke(entity, fishIndex);
            return entity;
        }

        /// <summary>
        /// Builds a visual-only copy: every collider, rigidbody and ragdoll part is destroyed, no
        /// behaviour is added, and the model is scaled from weight. The copy is neither announced
        /// through OnSpawnFish nor parented under the pool.
        /// </summary>
        public GameObject InstantiateFishDummy(int fishIndex, float weight, Vector3 position)
        {
            if (fishIndex < 0 || fishIndex >= LevelFishData.FishesSetting.Count)
            {
                Debug.LogError("Invalid fish index specified for spawning.");
                return null;
            }

            var setting = LevelFishData.FishesSetting[fishIndex];

            var loadedResource = setting.FishData.LoadFishResource(weight);
            var fishObject = new GameObject("FishObject " + setting.FishData.Name + " " + weight);
            fishObject.transform.position = position;

            var model = Instantiate(loadedResource, fishObject.transform);
            model.transform.localPosition = Vector3.zero;
            model.transform.localRotation = Quaternion.identity;
            var jointAnchor = model.GetComponent<FFish>().jointAnchor;

            if (model.GetComponentInChildren<SpringJoint>().transform.TryGetComponent<Collider>(out var startCollider))
                Destroy(startCollider);
            model.GetComponentsInChildren<Collider>().ForEach(x => Destroy(x));
            Destroy(model.GetComponent<FFishRagDoll>());
            Destroy(model.GetComponent<FFish>());
            Destroy(model.GetComponentInChildren<SpringJoint>());
            model.GetComponentsInChildren<Rigidbody>().ForEach(x => Destroy(x));

            var animator = model.GetComponent<Animator>();
            animator.cullingMode = AnimatorCullingMode.CullCompletely;

            model.transform.localScale = setting.FishData.GetFishScale(weight);

            return fishObject;
        }
        /// <summary>
        /// Runs in a coroutine that waits one frame and then builds one fish per frame, so a count
        /// of 30 finishes 31 frames later.
        /// </summary>
        public void InstantiateNewFish(int count)
        {
            StartCoroutine(Counter());

            IEnumerator Counter()
            {
                yield return null;

                // The generator is reseeded from Unity's random value on each call, so batches
                // differ between calls.
                var gaussian = new RandomGaussian(0.2f, 0.4f);
                gaussian.SetSeed(UnityEngine.Random.value);

                for (int i = 0; i < count; i++)
                {
                    var levelFihsDatastHelper = LevelFishData.GetRandomFishDataToSpawn();

                    // This is the index of the chosen setting, sent with OnSpawnFish; IndexOf
                    // yields -1 if the setting is not in the list.
                    var index = LevelFishData.FishesSetting.IndexOf(levelFihsDatastHelper);

                    var weightRange = levelFihsDatastHelper.Weight;

                    // The sample is clamped to 0..1 before being mapped onto the weight range, so
                    // samples outside it pin to the range ends. For example, a range of 1 to 5
                    // with a sample of 0.25 gives a weight of 2.
                    var value = Mathf.Clamp01(gaussian.Get());

                    var weight = Mathf.Lerp(weightRange.x, weightRange.y, value);

                    var loadedResource = levelFihsDatastHelper.FishData.LoadFishResource(weight);
                    var fishObject = new GameObject("FishObject " + levelFihsDatastHelper.FishData.Name + " " + weight);
                    var model = Instantiate(loadedResource, fishObject.transform);
                    model.transform.localPosition = Vector3.zero;
                    model.transform.localRotation = Quaternion.identity;
                    var jointAnchor = model.GetComponent<FFish>().jointAnchor;

                    var start = model.GetComponentInChildren<SpringJoint>().transform; // for shortcut
                    if (start.TryGetComponent<Collider>(out var startCollider))
                        Destroy(startCollider);
                    model.GetComponentsInChildren<Collider>().ForEach(x => x.isTrigger = true);
                    Destroy(model.GetComponent<FFishRagDoll>());
                    Destroy(model.GetComponent<FFish>());
                    Destroy(model.GetComponentInChildren<SpringJoint>());
                    model.GetComponentsInChildren<Rigidbody>().ForEach(x => Destroy(x));

                    var sphere = fishObject.AddComponent<LocalAvoidance>();
                    sphere.TailRag = start;

                    var entity = fishObject.AddComponent<FishEntity>();
                    var physics = fishObject.AddComponent<FishPhysics>();
                    var rigidbody = fishObject.AddComponent<Rigidbody>();
                    var scanner = fishObject.AddComponent<FishScanner>();
                    rigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;

                    var animator = model.GetComponent<Animator>();
                    // The start target depends on the fish's depth type; the fish is placed at
                    // that target and takes its area.
                    var start_target = GetStartFishTarget(levelFihsDatastHelper.FishData.FishDeepType);
                    var target = start_target;
                    sphere.Target = target.Transform;
                    
                    animator.cullingMode = AnimatorCullingMode.CullCompletely;

                    physics.ImportData(levelFihsDatastHelper.FishData, weight);
                    entity.InitializeData(levelFihsDatastHelper.FishData, weight);
                    entity.Player_CurrentPosition = player_CurrentPosition;
                    entity.CurrentArea = target.Area;
                    entity.transform.position = target.Transform.position;
                    entity.transform.parent = ObjectPool.transform;
                    entity.JointAnchor = jointAnchor;

                    OnSpawnFish?.Invoke(entity, index);

                    yield return null;
                }
            }
        }

        /// <summary>
        /// Picks a random target for the depth type and falls back through overall, bottom and
        /// surface targets while the result is null. For example, a surface fish with no surface
        /// targets gets an overall target, or else a bottom one. It can still return null when no
        /// targets exist.
        /// </summary>
        private FishTarget GetStartFishTarget(FishDeepType deepType)
        {
            FishTarget target = null;
            switch (deepType)
            {
                case FishDeepType.Overall:
                    target = FishTargetBaker.GetRandomOverallTarget();
                    break;
                case FishDeepType.Bottom:
                    target = FishTargetBaker.GetRandomBottomTarget();
                    break;
                case FishDeepType.Surface:
                    target = FishTargetBaker.GetRandomSurfaceTarget();
                    break;
                default:
                    target = FishTargetBaker.GetRandomOverallTarget();
                    break;
            }
            if (target == null)
                target = FishTargetBaker.GetRandomOverallTarget();
            if (target == null)
                target = FishTargetBaker.GetRandomBottomTarget();
            if (target == null)
                target = FishTargetBaker.GetRandomSurfaceTarget();

                return target;
        }


        #endregion

    }
}

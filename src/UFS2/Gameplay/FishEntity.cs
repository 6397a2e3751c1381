/*
 * Runs one fish in the scene. A state machine is ticked each frame and moves the fish between
 * idling, swimming to waypoints, being attracted, attacking a lure, fighting and being caught,
 * with separate transition rules for single-player and online play. Static properties hold the one
 * fish that is attacking and the one that is fighting; every instance shares them, and each change
 * is announced through static events. Lure targeting starts at the avoidance AI's hit callback and
 * goes through SetLureTarget, which checks bait, lure and hook acceptance before it stores the rod
 * and lure. OnEnable subscribes to events from rods, reels, hooks, lures and the catch panel, and
 * several of those handlers end in TryDestroyFish. Other helpers swap LOD materials for an
 * "EagleEye" look and either park the fish out of sight (Cull) or place it back (Draw).
 */
using IxveTor.UFS2;
using System;
using RootMotion.FinalIK;
using Firesplash.UnityAssets.SocketIO;
using Lean.Pool;
using Newtonsoft.Json.Linq;
using Photon.Pun;
using UnityEngine;
using UFS2.ScriptableObjects;
using Random = UnityEngine.Random;
using System.Linq;
using Sirenix.Utilities;

namespace UFS2.Gameplay
{
    public class FishEntity : FishFSM
    {
        #region Static

        /// <summary>
        /// Backing fields shared by every fish. The Set methods below refuse to overwrite a
        /// non-null value, so when callers use them, at most one fish holds each slot.
        /// </summary>
        private static FishEntity _CurrentFishInFight;
        private static FishEntity _CurrentFishInAttack;

        /// <summary>
        /// The setter raises OnSetCurrentFishInFight on every assignment, including null, so
        /// listeners see both the start and the end of a fight.
        /// </summary>
        public static FishEntity CurrentFishInFight
        {
            get => _CurrentFishInFight;
            set
            {
                _CurrentFishInFight = value;
                OnSetCurrentFishInFight?.Invoke(value);
            }
        }

        /// <summary>
        /// Same pattern as the fight slot: every assignment, null included, is passed to
        /// OnSetCurrentFishInAttack listeners.
        /// </summary>
        public static FishEntity CurrentFishInAttack
        {
            get => _CurrentFishInAttack;
            set
            {
                _CurrentFishInAttack = value;
                OnSetCurrentFishInAttack?.Invoke(value);
            }
        }

        public static event Action<FishEntity> OnSetCurrentFishInFight;
        public static event Action<FishEntity> OnSetCurrentFishInAttack;

        public static event Action<Transform> OnBaitLock;
        /// <summary>
        /// Raised in pairs around releasing the fight slot in SpitOutBait and TryDestroyFish. Every
        /// enabled fish also listens to the post event itself, through OnEnable.
        /// </summary>
        public static event Action<FishEntity> OnPreSpitOutBait;
        public static event Action<FishEntity> OnPostSpitOutBait;
        public static event Action<FishEntity> OnOldFishKill;
        public static event Action OnFishHooked;

        /// <summary>
        /// Static, so a single value is shared by all fish instances.
        /// </summary>
        public static float StaminaModifier = 1;

        public static float GlobalSpeedModifier = 1;

        /// <summary>
        /// Supplies the player position used by _DistanceToPlayer. It must be assigned, either
        /// serialized or through the setter, before Update evaluates the attack checks.
        /// </summary>
        [SerializeField] private Obvious.Soap.Vector3Variable player_CurrentPosition;
        public Obvious.Soap.Vector3Variable Player_CurrentPosition
        {
            set => player_CurrentPosition = value;
        }

        #endregion

        #region Properties

        public Transform JointAnchor
        {
            get => _JointAnchor;
            set => _JointAnchor = value;
        }

        /// <summary>
        /// Multiplies the anchor's local position component-wise by the scale of the first child,
        /// which is the scale set in InitializeData. Example: local position (0, 0, 0.5) with child
        /// scale (2, 2, 2) gives (0, 0, 1).
        /// </summary>
        public Vector3 GetJointAnchorPositionScaled => Vector3.Scale(JointAnchor.localPosition, transform.GetChild(0).localScale);

        public FishData Data => _Data;

        public FishPhysics Physics => _Physics;

        public LocalAvoidance AI => _AI;

        public Transform Target
        {
            get => _AI.Target;
            set => _AI.Target = value;
        }

        public FishScanner FishScanner => _FishScanner;

        public float Weight => _Weight;

        /// <summary>
        /// Setting true raises OnFishHooked every time, even if the fish was already hooked.
        /// Setting false raises nothing.
        /// </summary>
        public bool IsHooked
        {
            get => _IsHooked;
            set
            {
                _IsHooked = value;
                if (_IsHooked)
                {
                    OnFishHooked?.Invoke();
                }
            }
        }

        private bool _IsHooked;
        public float LastCatchTime
        {
            get => lastCatchTime;
            set => lastCatchTime = value;
        }

        public FishState CurrentFishState => _State;

        public bool IsCanFight => _IsCanFight;

        #region Dev

        // Checks
        bool _CanInteractWithRod => rod && (FScriptsHandler.Instance.m_PlayerMain.currentRod == null ||  FScriptsHandler.Instance.m_PlayerMain.currentRod == rod);
        /// <summary>
        /// An attack needs all of these: the player is not closer than 3.5 units, no other fish is
        /// attacking, no fish is fighting, a lure exists, the catch cooldown has passed, the lure
        /// is under water, and the rod is free for this fish. Example: with the player 2 units away
        /// the threshold flag is true, so attacking is blocked.
        /// </summary>
        bool _IsCanAttack => !_IsDistanceToPlayerTresholdReached && 
                             (CurrentFishInAttack == null || CurrentFishInAttack == this) && 
                             CurrentFishInFight == null && 
                             LureTarget && CanFightWithLure() &&
                             GameWaterSystem.IsPositionUnderWater(LureTarget.position) && 
                             _CanInteractWithRod;
        /// <summary>
        /// A fight continues only while this fish holds the fight slot, still has a lure target,
        /// and the player either has no current rod or holds this fish's rod.
        /// </summary>
        bool _IsCanFight => CurrentFishInFight == this && LureTarget && _CanInteractWithRod;

        // Requests
        bool _IsCanSendRequest => lastServerRequestTime + 0.2f < Time.time;

        // Identificators

        bool _IsDistanceToPlayerTresholdReached => _DistanceToPlayer < 3.5f;
        /// <summary>
        /// Straight-line distance between the shared player position and this fish. It is read by
        /// the 3.5-unit threshold and the dev label.
        /// </summary>
        float _DistanceToPlayer => Vector3.Distance(player_CurrentPosition.Value, transform.position);
        

        // Parameters
        float nextCatchDelayInterval = 15f;

        #endregion

        #endregion

        #region Var

        /// <summary>
        /// Set by Draw(FishTarget). SetRandomWaypoint picks random targets from this area.
        /// </summary>
        public FishTargetArea CurrentArea;
        /// <summary>
        /// Written by SetLureTarget and cleared by ResetBaitRefferences. Its presence is part of
        /// both the attack and the fight checks.
        /// </summary>
        public Transform LureTarget;
        /// <summary>
        /// Created only when Start runs online. StateSwitchMultiplayer moves it to the networked
        /// fish position every frame.
        /// </summary>
        public Transform networkedTarget;
        public FRod rod;
        public float WeightTugging;
        public float FightTime;
        public float Stamina01;
        public bool IsCatched;

        /// <summary>
        /// Starts as true, so Start culls the fish unless IsCulled was set to false before Start
        /// ran.
        /// </summary>
        private bool _IsCulled = true;
        
        [SerializeField] FishData _Data;

        [SerializeField] Transform _JointAnchor;

        /// <summary>
        /// Written only by InitializeData. SetLureTarget reads it for the hook weight check.
        /// </summary>
        float _Weight;

        FishPhysics _Physics;
        FishScanner _FishScanner;
        Animator _Animator;
        LocalAvoidance _AI;
        CCDIK _IK;
        
        /// <summary>
        /// Stamped by ResetBaitRefferences. CanFightWithLure measures the catch cooldown from this
        /// time.
        /// </summary>
        float lastCatchTime;
        /// <summary>
        /// Time of the last control request or cancel. _IsCanSendRequest uses it to allow at most
        /// one request every 0.2 seconds.
        /// </summary>
        float lastServerRequestTime;
        #endregion

        #region Unity Functions

        /// <summary>
        /// Order matters here. _IK and _Animator must be found before SetIKAndAnimatorLayers, and
        /// _Physics must be found before Cull or Draw touch the rigidbody.
        /// </summary>
        private void Start()
        {
            _IK = GetComponentInChildren<CCDIK>();
            _Physics = GetComponent<FishPhysics>();
            _FishScanner = GetComponent<FishScanner>();
            _Animator = GetComponentInChildren<Animator>();
            
            _AI = GetComponent<LocalAvoidance>();
            _AI.OnLureHit += _AI_OnBaitHit;
            
            _Physics.OnEnterWater += BuildSplash;
            // Mass is the same for every fish, whatever its Weight.
            _Physics.Rbody.mass = 15;

            // The FSM must exist before Cull or Draw, because both call ChangeState.
            InitializeFSM(this);     
            SetIKAndAnimatorLayers(0);
            
            // The original materials are captured before any EagleEyeRender call, because eagle
            // mode builds its copies from this array and restores it when switched off.
            SetUpRendererMaterialsOriginal();
            
            // Draw() without arguments moves the fish to Target.position, so a fish that is not
            // culled needs an AI target already set.
            if(IsCulled) Cull();
            else Draw();

            // Networked Version
            if (MultiplayerFishSpawner.IsOnline)
            {
                // The helper is a sibling under the same parent, named with an "_NT" suffix.
                // OnDestroy removes it.
                networkedTarget = new GameObject(name + "_NT").GetComponent<Transform>();
                networkedTarget.SetParent(transform.parent);
            }
        }

        /// <summary>
        /// Destroys the networked helper and the eagle material copies. Those copies were made with
        /// new Material and belong to this fish.
        /// </summary>
        private void OnDestroy()
        {
            base.OnDestroy();
            if (networkedTarget != null) Destroy(networkedTarget.gameObject);

            CleanupRendererMaterialsEagle();
        }

        public void ResetRotate()
        {
            _AI.ResetRoot();
        }

        #region AI Section

        /// <summary>
        /// A raycast hit from the avoidance AI becomes a candidate lure target. SetLureTarget may
        /// still reject it.
        /// </summary>
        private void _AI_OnBaitHit(RaycastHit obj)
        {
            SetLureTarget(obj.transform);
        }

        /// <summary>
        /// Ignored while any fish is fighting. The rod is found from an FLure or FHook component on
        /// the target, and any other object is ignored.
        /// </summary>
        public void SetLureTarget(Transform target)
        {
            if (CurrentFishInFight) return;

            FRod rod = null;
            if (target.TryGetComponent(out FLure lure))
            {
                rod = lure.currentRod;
            } else if (target.TryGetComponent(out FHook hook))
            {
                rod = hook.currentRod;
            }

            if(rod)
            {
                bool interestInLure = false;
                // The index is looked up from the bait ID in the rod's equip slot. That same index
                // is tested against the lure list first and then against the bait list.
                int itemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Bait, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[rod.indexOfslot].bait.ID);
                if (rod.currentLure && IsLureAccepted(itemIndex))
                {
                    interestInLure = true;
                }
                else
                {
                    if (rod.currentBait && IsBaitAccepted(itemIndex))
                    {
                        interestInLure = true;
                    }
                }

                bool canHook = false;
                // With no bait on the rod, hooking passes. With bait, the equipped hook's
                // CheckIsFishAccept(Weight) decides.
                if(!rod.currentBait)
                {             
                    canHook = true;
                }
                else
                {
                    itemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Hook, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[rod.indexOfslot].hook.ID);
                    canHook= GameManager.Instance.gameHooks[itemIndex].CheckIsFishAccept(Weight);
                }
                
                // Both checks must pass. Otherwise the previous rod and LureTarget are left
                // unchanged.
                if(interestInLure && canHook)
                {
                    this.rod = rod;
                    LureTarget = target;
                }
            }
        }

        /// <summary>
        /// Clears the lure and rod links and stamps LastCatchTime, which starts the cooldown in
        /// CanFightWithLure. The rod's fish link is cleared only if it points at this fish, so a
        /// link held by another fish survives.
        /// </summary>
        public void ResetBaitRefferences()
        {
            LureTarget = null;
            if (rod && rod.currentFishEntity == this) rod.currentFishEntity = null;
            rod = null;
            LastCatchTime = Time.time;
        }

        #endregion

        #region Current Fish Manager

        /// <summary>
        /// The first caller wins. This is a no-op whenever any fish, this one included, already
        /// holds the attack slot.
        /// </summary>
        public void SetCurrentFishInAttack()
        {
            if (CurrentFishInAttack) return;
            CurrentFishInAttack = this;
        }

        public void ResetCurrentFishInAttack()
        {
            if (CurrentFishInAttack == this) CurrentFishInAttack = null;
        }
        
        /// <summary>
        /// Claims the fight slot and links rod and fish both ways. If another fish already holds
        /// the slot, the rod is left untouched.
        /// </summary>
        public void SetCurrentFishInFight(FRod rod)
        {
            if (CurrentFishInFight) return;
            CurrentFishInFight = this;
            rod.currentFishEntity = this;
            this.rod = rod;
        }

        /// <summary>
        /// References are cleared before the slot is released. So when the null assignment raises
        /// OnSetCurrentFishInFight, this fish already has no rod or lure.
        /// </summary>
        public void ResetCurrentFishInFight()
        {
            ResetBaitRefferences();
            if (CurrentFishInFight == this) CurrentFishInFight = null;
        }

        #endregion

        public void EnableAIRaycasting() => _AI.IsUpdateEnabled = true;
        
        #region Events

        /// <summary>
        /// The fish argument is not checked, so every enabled fish goes Idle whenever any fish
        /// spits out bait.
        /// </summary>
        private void FishEntity_OnPostSpitOutBait(FishEntity fish)
        {
            ChangeState(FishState.Idle);
        }

        /// <summary>
        /// Growth events are broadcast to all fish. Only the named fish acts, and TryGrowFish can
        /// still refuse.
        /// </summary>
        private void FishEntityManager_OnGrowFish(FishEntity fish, float weightNew)
        {
            if (fish != this) return;
            
            TryGrowFish(weightNew);
        }

        /// <summary>
        /// Same filter as growth. TryKillOldFish applies its own refusals.
        /// </summary>
        private void FishEntityManager_OnFishReachMaxSize(FishEntity fish)
        {
            if (fish != this) return;
            
            TryKillOldFish();
        }

        #endregion

        #region Fish Wesh

        /// <summary>
        /// One weight drives both the CCDIK solver and the Jump, Attack and Fight animator layers.
        /// Start passes 0, which switches all four off.
        /// </summary>
        public void SetIKAndAnimatorLayers(float weight)
        {
            _IK.solver.SetIKPositionWeight(weight);
            _Animator.SetLayerWeight(_Animator.GetLayerIndex("Jump"), weight);
            _Animator.SetLayerWeight(_Animator.GetLayerIndex("Attack"), weight);
            _Animator.SetLayerWeight(_Animator.GetLayerIndex("Fight"), weight);
        }

        public float GetIKAndAnimatorLayers() => _IK.solver.GetIKPositionWeight();

        #region EagleFish

        /// <summary>
        /// Cached by SetUpRendererMaterialsOriginal. EagleEyeRender returns early when no LOD group
        /// was found.
        /// </summary>
        private LODGroup lodGroup;
        /// <summary>
        /// One entry per LOD, holding only the first renderer's materials.
        /// </summary>
        private Material[][] rendererMaterialsOriginal;
        private Material[][] rendererMaterialsEagle;

        /// <summary>
        /// LODs with no renderer get an empty array, so indices stay aligned with GetLODs for the
        /// material swaps in EagleEyeRender.
        /// </summary>
        public void SetUpRendererMaterialsOriginal()
        {
            lodGroup = GetComponentInChildren<LODGroup>();
            if (lodGroup != null)
            {
                var lods = lodGroup.GetLODs();
                rendererMaterialsOriginal = new Material[lods.Length][];

                for (int i = 0; i < lods.Length; i++)
                {
                    var renderer = lods[i].renderers.Length > 0 ? lods[i].renderers[0] : null;
                    if (renderer != null)
                    {
                        rendererMaterialsOriginal[i] = renderer.sharedMaterials;
                    }
                    else
                    {
                        rendererMaterialsOriginal[i] = new Material[0];
                    }
                }
            }
        }
        /// <summary>
        /// Destroys every eagle copy and nulls the array, so the next enabled EagleEyeRender call
        /// rebuilds them.
        /// </summary>
        private void CleanupRendererMaterialsEagle()
        {
            if (rendererMaterialsEagle != null)
            {
                foreach (var materialArray in rendererMaterialsEagle)
                {
                    materialArray.ForEach(element => Destroy(element));
                }

                rendererMaterialsEagle = null;
            }
        }
        
        /// <summary>
        /// Clones the LOD group's first child under the skinned renderer's transform and resets the
        /// clone's local transform. It gives the clone the old mesh, puts the clone into LOD 0 slot
        /// 0, then destroys the original skinned renderer.
        /// </summary>
        private void LODCorrection()
        {
            LODGroup lodGroup = gameObject.GetComponentInChildren<LODGroup>();
            
            if (lodGroup == null)
            {
                Debug.LogError("Fish have not LOD Group: " + name);
                return;
            }

            SkinnedMeshRenderer skinnedMeshRenderer = lodGroup.GetComponent<SkinnedMeshRenderer>();

            if (lodGroup.transform.childCount == 0)
            {
                Debug.LogWarning("Problem with lods in fish " + gameObject.name);
                return;
            }
            // Needs a SkinnedMeshRenderer on the LOD group object itself, and one on the cloned
            // child for the lines below.
            GameObject block = Instantiate(lodGroup.transform.GetChild(0).gameObject, skinnedMeshRenderer.transform);

            block.transform.localPosition = Vector3.zero;
            block.transform.localRotation = Quaternion.identity;
            block.transform.localScale = Vector3.one;

            SkinnedMeshRenderer newSkinnedMeshRenderer = block.GetComponent<SkinnedMeshRenderer>();

            newSkinnedMeshRenderer.sharedMesh = skinnedMeshRenderer.sharedMesh;

            LOD[] lods = lodGroup.GetLODs();
            lods[0].renderers[0] = newSkinnedMeshRenderer;
            lodGroup.SetLODs(lods);

            Destroy(skinnedMeshRenderer);
        }
        
        /// <summary>
        /// Replaces skinned rendering with a plain MeshRenderer and MeshFilter on the root, using
        /// the first skinned renderer's material and shared mesh. It then disables that renderer
        /// and the Animator.
        /// </summary>
        private void InstallMeshRenderer()
        {
            SkinnedMeshRenderer skinned = GetComponentInChildren<SkinnedMeshRenderer>();

            var meshRenderer = gameObject.AddComponent<MeshRenderer>();
            var mesh = gameObject.AddComponent<MeshFilter>();

            // Reading .material gives the renderer's own instance, not the shared asset.
            meshRenderer.material = skinned.material;
            mesh.sharedMesh = skinned.sharedMesh;

            skinned.enabled = false;

            
            
            _Animator.enabled = false;
        }

        #endregion

        #region Mono

        /// <summary>
        /// Each subscription here has a matching removal in OnDisable. Keep both lists in step, or
        /// handlers keep firing for disabled fish.
        /// </summary>
        void OnEnable()
        {
            FPlayer.OnFishPicked += FPlayer_OnFishPicked;
            
            // all back scenarios destroy fish
            FishCatchPanel.OnFishKeepGlobal += TryDestroyFish;
            // Keep, release, rod damage, reel damage, line cut and equipment break all go to
            // TryDestroyFish, which acts only on the fish that holds the fight slot.
            FishCatchPanel.OnFishReleaseGlobal += TryDestroyFish;
            FRod.OnRodDamagedGlobal += FRod_OnRodDamagedGlobal;
            FReel.OnReelDamagedGlobal += FReel_OnReelDamagedGlobal;
            FRod.OnLineCutedGlobal += FRod_OnLineCutedGlobal;
                    
            // Any hook or lure crossing the water surface reaches OnLureChangeWaterState on every
            // enabled fish.
            FHook.OnHookWaterExit += OnLureChangeWaterState;
            FHook.OnHookWaterEnter += OnLureChangeWaterState;
            FLure.OnLureEnterWater += OnLureChangeWaterState;
            FLure.OnLureExitWater += OnLureChangeWaterState;
            OnPostSpitOutBait += FishEntity_OnPostSpitOutBait;
            FRod.OnEquipmentBreak += FRodOnEQBreak;
            FishEntityManager.OnGrowFish += FishEntityManager_OnGrowFish;
            FishEntityManager.OnFishReachMaxSize += FishEntityManager_OnFishReachMaxSize;
        }

        /// <summary>
        /// Mirror of OnEnable, in the same order.
        /// </summary>
        void OnDisable()
        {
            FPlayer.OnFishPicked -= FPlayer_OnFishPicked;
            
            // all back scenarios destroy fish
            FishCatchPanel.OnFishKeepGlobal -= TryDestroyFish;
            FishCatchPanel.OnFishReleaseGlobal -= TryDestroyFish;
            FRod.OnRodDamagedGlobal -= FRod_OnRodDamagedGlobal;
            FReel.OnReelDamagedGlobal -= FReel_OnReelDamagedGlobal;
            FRod.OnLineCutedGlobal -= FRod_OnLineCutedGlobal;
                    
            FHook.OnHookWaterExit -= OnLureChangeWaterState;
            FHook.OnHookWaterEnter -= OnLureChangeWaterState;
            FLure.OnLureEnterWater -= OnLureChangeWaterState;
            FLure.OnLureExitWater -= OnLureChangeWaterState;
            OnPostSpitOutBait -= FishEntity_OnPostSpitOutBait;
            FRod.OnEquipmentBreak -= FRodOnEQBreak;
            FishEntityManager.OnGrowFish -= FishEntityManager_OnGrowFish;
            FishEntityManager.OnFishReachMaxSize -= FishEntityManager_OnFishReachMaxSize;
        }

        /// <summary>
        /// Only the fighting fish is marked. The Fight case in the state switch then moves it to
        /// Catched.
        /// </summary>
        private void FPlayer_OnFishPicked()
        {
            if (CurrentFishInFight != this) return;
            IsCatched = true;
        }

        private void FRod_OnLineCutedGlobal(Transform obj)
        {
            TryDestroyFish();
        }

        private void FReel_OnReelDamagedGlobal(Transform obj)
        {
            TryDestroyFish();
        }

        private void FRod_OnRodDamagedGlobal(Transform obj)
        {
            TryDestroyFish();
        }

        private void FRodOnEQBreak(object obj)
        {
            TryDestroyFish();
        }

        /// <summary>
        /// Every fish not in a fight drops its lure and rod. Because ResetBaitRefferences stamps
        /// LastCatchTime, each such fish also restarts its 15-second cooldown.
        /// </summary>
        private void OnLureChangeWaterState()
        {
            if (CurrentFishInFight == this) return;
            ResetBaitRefferences();
        }

        /// <summary>
        /// A culled fish skips both the FSM tick and all transition checks. Transitions are chosen
        /// after this frame's FSM update.
        /// </summary>
        public void Update()
        {
            if (IsCulled) return;
            
             _FSM.Update();
             
             if (MultiplayerFishSpawner.IsOnline)
             {
                 StateSwitchMultiplayer();
                 return;
             }
             
             StateSwitchSingleplayer();
        }

        /// <summary>
        /// Single-player transitions. Some states have no case body, so only code outside this
        /// switch moves the fish out of them.
        /// </summary>
        private void StateSwitchSingleplayer()
        {
            switch (_State)
            {
                case FishState.Idle:
                    // In Idle, all three checks run in the same frame. More than one ChangeState
                    // can therefore be called, and the Interest check is the last one called.
                    if (_StateChangeTime < Time.time)
                    {
                        ChangeState(FishState.MoveToWaypoint);
                    }

                    if (_IsCanAttack)
                    {
                        ChangeState(FishState.Atack);
                    }

                    if (_IsAtracted)
                    {
                        ChangeState(FishState.Interest);
                    }
            
                    break;
                case FishState.Atack:
                    // A failed attack clears the lure links and sets a 2-second idle timer before
                    // the fish returns to Idle.
                    if(!_IsCanAttack || Target == null)
                    {
                        ResetBaitRefferences();
                        SetStateTimer(2);
                        ChangeState(FishState.Idle);
                        break;
                    }
            
                    if (IsInDistanceToLure)
                    {
                        ChangeState(FishState.Fight);
                    }
            
                    // If the lure leaves the water, the fish goes Idle but keeps its references.
                    // ResetBaitRefferences is not called on this path.
                    if (Target && !GameWaterSystem.IsPositionUnderWater(Target.position))
                    {
                        ChangeState(FishState.Idle);
                    }
                    break;
                case FishState.MoveToWaypoint:
                    if(Target == null)
                    {
                        ChangeState(FishState.Idle);
                        break;
                    }
            
                    // Arrival means the remaining distance is no more than the current speed.
                    // Example: at 1.2 units/s with 1.0 units left, the fish is treated as arrived,
                    // then idles for 0.5 to 5 seconds.
                    if(GetDistanceToTarget() <= _Physics.Rbody.velocity.magnitude)
                    {
                        ChangeState(FishState.Idle);
                        SetStateTimer(Random.Range(.5f, 5));
                    }
            
                    if (_IsAtracted)
                    {
                        ChangeState(FishState.Interest);
                    }

                    if (_IsCanAttack)
                    {
                        ChangeState(FishState.Atack);
                    }
            
                    break;
                case FishState.Fight:
                    // Losing fight conditions releases the slot and references. Return here acts
                    // like break, because nothing follows the switch.
                    if (!_IsCanFight)
                    {
                        ResetCurrentFishInFight();
                        ChangeState(FishState.Idle);
                        return;
                    }
                    
                    if (IsCatched)
                    {
                        ChangeState(FishState.Catched);
                    }
                    break;
                // Interest ends in Idle if the target is gone, or in MoveToWaypoint once
                // attraction is lost.
                case FishState.Interest:
                    if(Target == null)
                    {
                        ChangeState(FishState.Idle);
                        break;
                    }

                    if (!_IsAtracted)
                    {
                        ChangeState(FishState.MoveToWaypoint);
                    }
                    break;
                case FishState.Dash:
                    break;
                case FishState.Stun:
                    break;
                case FishState.Catched:
                    break;
                case FishState.BaitEat:
                    break;
            }
        }

        /// <summary>
        /// Multiplayer transitions. networkedTarget must exist, which holds when Start ran while
        /// online. The out overload gives direct and insider flags, and the bool overload gives the
        /// indirect result.
        /// </summary>
        private void StateSwitchMultiplayer()
        {
            var networkedFish = MultiplayerFishSpawner.GetNetworkedFish(this);
            
            networkedTarget.position = networkedFish.position;
            MultiplayerFishSpawner.CheckFishInteractionWithPlayer(this, out bool direct, out bool insider);
            bool indirectInteraction = MultiplayerFishSpawner.CheckFishInteractionWithPlayer(this);
            
            switch (_State)
            {
                // Local Idle and MoveToWaypoint states are converted to their multiplayer versions
                // on the next tick.
                case FishState.Idle:
                case FishState.MoveToWaypoint:
                    ChangeState(FishState.MultiplayerIdle);
                    break;
                
                case FishState.MultiplayerIdle:

                    // Interaction with the local player comes first. After that, the master runs
                    // its own idle timer, while other clients move whenever they are more than 0.2
                    // units from the target.
                    if (HandleInteractionWithLocalPlayer() || direct) break;
                    
                    if (MultiplayerFishSpawner.IsMaster)
                    {
                        if (_StateChangeTime < Time.time) ChangeState(FishState.MultiplayerMoveToWaypoint);
                        break;
                    }

                    if (GetDistanceToTarget() > 0.2f) ChangeState(FishState.MultiplayerMoveToWaypoint);
                    break;
            
                case FishState.MultiplayerMoveToWaypoint:
                    if (HandleInteractionWithLocalPlayer() || direct) break;

                    // The master uses the same arrival rule and random idle timer as
                    // single-player. Other clients only return to idle, with no timer.
                    if (MultiplayerFishSpawner.IsMaster)
                    {
                        if (Target == null)
                        {
                            ChangeState(FishState.MultiplayerIdle);
                            break;
                        }

                        if (GetDistanceToTarget() <= _Physics.Rbody.velocity.magnitude)
                        {
                            ChangeState(FishState.MultiplayerIdle);
                            SetStateTimer(Random.Range(.5f, 5));
                        }
                    }
                    else
                    {
                        if (Target == null || GetDistanceToTarget() <= _Physics.Rbody.velocity.magnitude)
                        {
                            ChangeState(FishState.MultiplayerIdle);
                        }
                    }
                    break;
                case FishState.MultiplayerHide:
                    // The fish stays hidden while the indirect interaction check reports true.
                    if (indirectInteraction) break;
                    ChangeState(FishState.MultiplayerIdle);
                    break;
                case FishState.Atack:
                    // Unlike single-player, an attack also ends once the local player's
                    // interaction is no longer direct. It sets no idle timer.
                    if (!direct || !_IsCanAttack || Target == null)
                    {
                        ResetBaitRefferences();
                        ChangeState(FishState.MultiplayerIdle);
                        break;
                    }
                    
                    if (IsInDistanceToLure)
                    {
                        ChangeState(FishState.Fight);
                    }
            
                    
                    break;
                case FishState.Fight:
                    // The fight also ends when the interaction is no longer direct, releasing the
                    // slot and references.
                    if (!direct || !_IsCanFight)
                    {
                        ResetCurrentFishInFight();
                        ChangeState(FishState.MultiplayerIdle);
                        break;
                    }
                    
                    if (IsCatched)
                    {
                        ChangeState(FishState.Catched);
                    }
                    break;
                case FishState.Interest:
                    
                    if (!direct || Target == null)
                    {
                        ChangeState(FishState.MultiplayerIdle);
                        break;
                    }

                    // This goes to the single-player MoveToWaypoint state. The case above converts
                    // it to MultiplayerIdle on the next tick.
                    if (!_IsAtracted)
                    {
                        ChangeState(FishState.MoveToWaypoint);
                    }
                    break;
                case FishState.Dash:
                    break;
                case FishState.Stun:
                    break;
                case FishState.Catched:
                    break;
                case FishState.BaitEat:
                    break;
            }
        }
        
        /// <summary>
        /// In dev mode only, draws the fighting fish's distance to the player at its screen
        /// position.
        /// </summary>
        public void OnGUI()
        {
            if (!GameManager.IsDevModeAllowed)
            {
                return;
            }

            if (CurrentFishInFight == null)
            {
                return;
            }
            
            if (CurrentFishInFight == this)
            {
                var label = string.Format("Distance: {0}",_DistanceToPlayer);

                if (Camera.main == null)
                {
                    return;
                }

                Vector3 pos = Camera.main.WorldToScreenPoint(gameObject.transform.position);
                Vector2 size = GUI.skin.label.CalcSize(new GUIContent(label));
                // Screen space has its origin at the bottom, while GUI rectangles use the top, so
                // y is flipped with Screen.height.
                GUI.Label(new Rect(pos.x, Screen.height - pos.y, size.x, size.y), label);                
            }
        }
        
        #endregion

        #endregion
        
        ///////////////////////////////////////////////////////////////

        #endregion

        #region Workaround

        public bool IsCulled { get => _IsCulled; set => _IsCulled = value; }

        #endregion

        ///////////////////////////////////////////////////////////////
        #region Procedures

        public void TryAttract(Transform target)
        {
            // Ignored once the fish is attracted or scared. At 0.5 units or more the fish becomes
            // attracted; closer than that it becomes scared. Example: at 0.3 units the scared flag
            // is set.
            if (_IsAtracted || _IsScarred) return;

            Target = target;
            if (Vector3.Distance(transform.position, target.position) >= 0.5f)
            {
                _IsAtracted = true;
            }
            else
            {
                _IsScarred = true;
            }
        }

        /// <summary>
        /// Read by the state switches: _IsAtracted leads to Interest and also drives
        /// HandleInteractionWithLocalPlayer. LostAttract clears _IsAtracted.
        /// </summary>
        private bool _IsAtracted = false;
        private bool _IsScarred = false;

        #endregion
        ///////////////////////////////////////////////////////////////

        #region AI

        public bool IsInDistanceToLure;
        /// <summary>
        /// Both flags are public and written elsewhere. IsInDistanceToLure is what moves the fish
        /// from Atack to Fight.
        /// </summary>
        public bool IsInDistanceToBait;
        #endregion

        ///////////////////////////////////////////////////////////////

        #region Hooking Procedure

        public bool IsLureAccepted(int id)
        {
            // Linear scan comparing each entry's baitId with the given index. Both outcomes are
            // logged.
            foreach (GameManager.AcceptFishBait item in Data.acceptFishLures)
            {
                if (item.baitId == id)
                {
                    Debug.Log(gameObject.name+" accept lure");
                    return true;
                }
            }
            Debug.Log(gameObject.name+" is not accept lure");
            return false;
        }

        public bool IsBaitAccepted(int id)
        {
            // Same scan as IsLureAccepted, over the accepted bait list.
            foreach (var item in Data.acceptFishBaits)
            {
                if (item.baitId == id)
                {
                    Debug.Log(gameObject.name + " accept bait");
                    return true;
                }
            }
            Debug.Log(gameObject.name + " is not accept bait");
            return false;
        }
        
        /// <summary>
        /// Eagle mode needs a material. The copies are built once from it and the original
        /// textures, then reused until CleanupRendererMaterialsEagle runs, even if a later call
        /// passes a different material.
        /// </summary>
        public void EagleEyeRender(bool isEagleEyeEnabled = false, Material eagleMaterial = null, float opacity = 0f)
        {
            if (lodGroup == null)
                return;

            if (isEagleEyeEnabled && eagleMaterial == null)
            {
                throw new System.ArgumentNullException("eagleMaterial", "Eagle Eye mode is enabled, but no material was provided.");
            }

            if (isEagleEyeEnabled)
            {
                if (rendererMaterialsEagle == null)
                {
                    // One copy per original material per LOD, so the indices match
                    // rendererMaterialsOriginal exactly.
                    rendererMaterialsEagle = new Material[rendererMaterialsOriginal.Length][];   
                    for (int i = 0; i < rendererMaterialsOriginal.Length; i++)
                    {
                        rendererMaterialsEagle[i] = new Material[rendererMaterialsOriginal[i].Length];
                        for (int j = 0; j < rendererMaterialsOriginal[i].Length; j++)
                        {
                            rendererMaterialsEagle[i][j] = new Material(eagleMaterial);
                            rendererMaterialsEagle[i][j].mainTexture = rendererMaterialsOriginal[i][j].mainTexture;
                        }
                    }
                }

                // The layer marks which material set is applied, so repeated calls skip the swap
                // and only update opacity.
                if (lodGroup.gameObject.layer != LayerMask.NameToLayer("EagleEye"))
                {
                    lodGroup.gameObject.layer = LayerMask.NameToLayer("EagleEye");
                    var lods = lodGroup.GetLODs();
                    for (int i = 0; i < lods.Length; i++)
                    {
                        if (lods[i].renderers.Length > 0 && lods[i].renderers[0] != null)
                        {
                            lods[i].renderers[0].sharedMaterials = rendererMaterialsEagle[i];
                        }
                    }
                }

                // Opacity is written to every copy on each enabled call.
                foreach (var eagleMaterialArray in rendererMaterialsEagle)
                {
                    foreach (var material in eagleMaterialArray)
                    {
                        material.SetFloat("_Opacity", opacity);
                    }
                }
            }
            else
            {
                // Restores the original shared materials and the Fish layer. The eagle copies are
                // kept for reuse.
                if (lodGroup.gameObject.layer != LayerMask.NameToLayer("Fish"))
                {
                    lodGroup.gameObject.layer = LayerMask.NameToLayer("Fish");
                    var lods = lodGroup.GetLODs();
                    for (int i = 0; i < lods.Length; i++)
                    {
                        if (lods[i].renderers.Length > 0 && lods[i].renderers[0] != null)
                        {
                            lods[i].renderers[0].sharedMaterials = rendererMaterialsOriginal[i];
                        }
                    }
                }
            }
        }


        public void SpitOutBait()
        {
            // Only the fighting fish can spit out bait.
            if (CurrentFishInFight != this) return;
            
            // Order: pre event, then release of the slot and links, then joint removal, then post
            // event. The post event sends every enabled fish to Idle.
            OnPreSpitOutBait?.Invoke(this);
            ResetCurrentFishInFight();
            
            Physics.RemoveJoint();
            OnPostSpitOutBait?.Invoke(this);
        }

        #endregion

        ///////////////////////////////////////////////////////////////

        #region Fight

        #endregion

        ///////////////////////////////////////////////////////////////

        #region States

        public void LostAttract()
        {
            _IsAtracted = false;
        }
        #endregion

        ///////////////////////////////////////////////////////////////
        #region Effects

        public void Cull()
        {
            // Parks the fish far above the scene as a still kinematic body. Update then skips it
            // because IsCulled is set.
            Physics.Rbody.isKinematic = true;
            Physics.Rbody.velocity = Vector3.zero;
            transform.position = new Vector3(0, 1000, 0);
            IsCulled = true;
            ChangeState(FishState.Idle);
        }

        public void Draw()
        {
            // Requires a non-null Target. This overload also freezes rigidbody rotation; the
            // FishTarget overload does not.
            transform.position = Target.position;
            Physics.Rbody.isKinematic = false;
            Physics.Rbody.freezeRotation = true;
            
            IsCulled = false;
            ChangeState(FishState.Idle);
        }
        
        public void Draw(FishTarget target)
        {
            // Also stores the target's area, which later random waypoints come from.
            CurrentArea = target.Area;
            transform.position = target.Transform.position;
            Physics.Rbody.isKinematic = false;
            
            IsCulled = false;
            ChangeState(FishState.Idle);
        }
        
        private void BuildSplash()
        {
            Vector3 newPos = transform.position;
            Rigidbody body = Physics.Rbody;
            // No splash for a fish rising faster than 0.3 units/s.
            if (body.velocity.y > 0.3f)
            {
                return;
            }

            Vector3 velocity = Vector3.one * transform.localScale.x;
            
            // Size grows with the fish's x scale and its vertical speed, with a floor of 0.07.
            // Example: scale 1 at -5 units/s gives 0.2 per axis, volume 0.1, and a splash scale of
            // 0.3. At -1 units/s the factor is 0.04, so the floor 0.07 is used.
            velocity *= Mathf.Max(0.07f, 0.04f * Mathf.Abs(body.velocity.y));
            var poolIndex = 0;
            GameObject r = LeanPool.Spawn(FScriptsHandler.Instance.waterFishSplash[poolIndex]);
            float waterLevel;
            GameWaterSystem.FindWaterLevelAtLocation(transform.position, out waterLevel);
            // The splash is placed just above the sampled water level, directly above or below the
            // fish.
            r.transform.position = new Vector3(newPos.x, waterLevel+0.05f, newPos.z);
            r.GetComponent<AudioSource>().volume = 0.5f * velocity.x;
            // Volume is set before the clamp, so it uses the unclamped size.
            velocity = Vector3.ClampMagnitude(velocity, 1f);
            r.transform.localScale = velocity * 1.5f;
        }

        #endregion
        ///////////////////////////////////////////////////////////////
        #region Other Methods
        public void SetAIEnabled(bool value) => _AI.IsEnabled = value;

        public void SetRandomWaypoint(float moveSpeed)
        {
            // A null target, or a target without a transform, leaves the current target and speed
            // unchanged. The speed written here skips the clamp in MoveSpeed.
            FishTarget target = CurrentArea.GetRandomTarget(_Data.BehaviourType);
            if (target == null) return;
            
            if (target.Transform == null) return;

            _AI.Target = target.Transform;
            _AI.MoveSpeed = moveSpeed;
        }

        public float MoveSpeed
        {
            get => _AI.MoveSpeed;
            set
            {
                // Clamped to 0..Data.MoveMaxSpeed. Example: 12 with a maximum of 8 stores 8.
                var clampValue = Mathf.Clamp(value, 0f, Data.MoveMaxSpeed);
                _AI.MoveSpeed = clampValue;
            }
        }

        /// <summary>
        /// Animation additional speed for synchronize swim animation with target AI speed
        /// </summary>
        public float GetMoveSpeedAnimation()
        {
            // Example: an AI speed of 2 gives an animation speed of 0.5.
            return _AI.MoveSpeed * 0.25f;
        }
        /// <summary>
        /// Requires a non-null AI target.
        /// </summary>
        public float GetDistanceToTarget() => Vector3.Distance(_AI.Target.position, transform.position);

        public void SetAnimatorFloat(string s, float f)
        {
            if (_Animator == null)
            {
                Debug.LogWarning("There is no animator");
                return;
            }

            _Animator.SetFloat(s, f);
        }

        public void SetAnimatorBool(string s, bool b)
        {
            if (_Animator == null)
            {
                Debug.LogWarning("There is no animator");
                return;
            }

            _Animator.SetBool(s, b);
        }

        public void ClampMaxDistance(float maxDistance, Transform targetTransform)
        {
            // Pulls the fish back onto a sphere around the target. Example: with a maximum of 5
            // and the fish 8 units away along x, it ends up 5 units away along x.
            if (Vector3.Distance(transform.position, targetTransform.position) > maxDistance)
            {
                Vector3 directionToFish = (transform.position - targetTransform.position).normalized;

                transform.position = targetTransform.position + directionToFish * maxDistance;
            }
        }
        #endregion

        ///////////////////////////////////////////////////////////////

        #region Data

        
        public void InitializeData(FishData data, float weight)
        {
            // The scale goes on the first child, the same child used by
            // GetJointAnchorPositionScaled.
            _Data = data;
            _Weight = weight;
            transform.GetChild(0).localScale = data.GetFishScale(weight);
        }

        #endregion

        ///////////////////////////////////////////////////////////////

        #region Checks

        private float GetDistanceThreshold(Vector3 target, float speed)
        {
            // Distance from the target to a point that lies speed units ahead of the joint anchor
            // along the fish's forward axis.
            Vector3 predictedPosition = JointAnchor.position + transform.forward * speed;
            return Vector3.Distance(target, predictedPosition);
        }

        private bool CanFightWithLure()
        {
            // Example: LastCatchTime at 100 with the 15-second interval allows attacks only after
            // time 115.
            return LastCatchTime + nextCatchDelayInterval < Time.time;
        }

        private void SetStateTimer(float timer)
        {
            // Stores an absolute time. The Idle cases compare it with Time.time.
            _StateChangeTime = timer + Time.time;
        }
        
        private bool HandleInteractionWithLocalPlayer()
        {
            // Priority: hiding from an insider, then attacking on direct interaction, then asking
            // for control when the fish wants the lure. Only the first two return true, which
            // makes the callers skip their own movement logic.
            bool result = false;
            MultiplayerFishSpawner.CheckFishInteractionWithPlayer(this, out bool direct, out bool insider);
            var networkedFish = MultiplayerFishSpawner.GetNetworkedFish(this);

            if (insider)
            {
                ChangeState(FishState.MultiplayerHide);
                result = true;
            }
            else if (direct)
            {
                ChangeState(FishState.Atack);
                result = true;
            }
            else if (_IsCanAttack || _IsAtracted)
            {
                // If the local actor already controls the networked fish, a local multiplayer
                // entity is spawned. Otherwise a control request is sent, at most once per 0.2
                // seconds.
                if (networkedFish.actorInControl == PhotonNetwork.LocalPlayer.ActorNumber)
                {
                    MultiplayerFishSpawner.SpawnMultiplayerFishEntity(this);
                }
                else if(_IsCanSendRequest)
                {
                    MultiplayerFishSpawner.FishControlRequest(this);
                    lastServerRequestTime = Time.time;
                }
            }
            else if (networkedFish.actorInControl == PhotonNetwork.LocalPlayer.ActorNumber && _IsCanSendRequest)
            {
                // Control held locally that is no longer wanted is released, under the same
                // 0.2-second throttle.
                MultiplayerFishSpawner.FishControlRequestCancel(this);
                lastServerRequestTime = Time.time;
            }

            return result;
        }

        #endregion

        ///////////////////////////////////////////////////////////////

        #region Fish Management
        #endregion

        ///////////////////////////////////////////////////////////////

        #region Bait Management

        public void ReJoinChwytak(Rigidbody newJoin)
        {
            // Reuses an existing ConfigurableJoint or adds one.
            if (!TryGetComponent(out ConfigurableJoint joint))
            {
                joint = gameObject.AddComponent<ConfigurableJoint>();
            }
            // The joint anchor's world offset is converted into this fish's local space.
            joint.anchor = transform.InverseTransformVector(JointAnchor.position - transform.position);
            // Auto-configuration is turned off so the connected anchor stays at the connected
            // body's origin.
            joint.autoConfigureConnectedAnchor = false;
            joint.connectedAnchor = Vector3.zero;
            
            // Position is locked to the connected body while rotation stays free, so the fish
            // pivots around its anchor.
            joint.xMotion = ConfigurableJointMotion.Locked;
            joint.yMotion = ConfigurableJointMotion.Locked;
            joint.zMotion = ConfigurableJointMotion.Locked;

            joint.angularXMotion = ConfigurableJointMotion.Free;
            joint.angularYMotion = ConfigurableJointMotion.Free;
            joint.angularZMotion = ConfigurableJointMotion.Free;
            
            joint.connectedBody = newJoin;
            joint.projectionMode = JointProjectionMode.PositionAndRotation;
        }
        #endregion

        ///////////////////////////////////////////////////////////////

        #region Fish Destruction (or back to spawner?)

        private void TryDestroyFish()
        {
            // Acts only on the fighting fish.
            if (CurrentFishInFight != this) return;
            Debug.Log("DestroyFish now");
            FishSpawner.Despawn(CurrentFishInFight);
            // Unity destroys the object at the end of the frame, so the events and resets below
            // still run on this instance.
            Destroy(gameObject);

            OnPreSpitOutBait?.Invoke(this);
            OnPostSpitOutBait?.Invoke(this);
            ResetCurrentFishInFight();
            ResetCurrentFishInAttack();
        }

        public void TryGrowFish(float weightNew)
        {
            // Growth is skipped while the fish fights, attacks, interacts with a player online, or
            // is culled. Otherwise it only rescales through InitializeData.
            if (CurrentFishInFight == this || CurrentFishState == FishState.Atack || MultiplayerFishSpawner.CheckFishInteractionWithPlayer(this) || IsCulled) return;
            
            InitializeData(Data, weightNew);
            
        }

        public void TryKillOldFish()
        {
            // Same refusals as TryGrowFish. The kill event is raised after Destroy is requested,
            // while the object still exists this frame.
            if (CurrentFishInFight == this || CurrentFishState == FishState.Atack || MultiplayerFishSpawner.CheckFishInteractionWithPlayer(this) || IsCulled) return;
            
            FishSpawner.Despawn(this);
            Destroy(gameObject);

            OnOldFishKill?.Invoke(this);
        }
        
        #endregion
        
        ///////////////////////////////

        private void TryAttachNearFish()
        {
            // Does nothing while any fish is fighting.
            if (CurrentFishInFight != null) return;
            
            float dist = Mathf.Infinity;
            var lure = FindObjectOfType<FLure>();
            
            FishEntity nearLureFish = null;
            // Picks the closest of all FishEntity objects, this one included, to the first FLure
            // found.
            foreach (var item in FindObjectsOfType<FishEntity>())
            {
                var curDist = Vector3.Distance(lure.transform.position, item.transform.position);
                if (curDist < dist)
                {
                    nearLureFish = item;
                    dist = curDist;
                }
            }
            
            Debug.Log($"FISH ATTACH {nearLureFish}");
            
            if (nearLureFish != null)
            {
                // SetLureTarget may reject the lure, but the Atack state is set anyway.
                nearLureFish.SetLureTarget(lure.transform);
                nearLureFish.ChangeState(FishState.Atack);
            }
        }

        public void ToggleFishLabel()
        {
            // Flips the enabled state of the LocalAvoidance component.
            AI.enabled = !AI.enabled;
        }
    }
}

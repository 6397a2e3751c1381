/*
 * Simulates one fish in the scene. In its free state it wanders through the water between random
 * points, looks for a baited hook or lure, and swims to it. When it reaches the bait it takes it,
 * is tied to the rod's line end by a SpringJoint, and fights the reel until its stamina runs out
 * and it is landed. Update picks the per-frame behaviour: fish-view freeze, exhausted drifting
 * once stamina is zero, or FreeMoveNew. It then runs FightingRealistic, which changes how far the
 * joint lets the fish go. FixedUpdate treats world height 0 as the water surface to detect
 * entering and leaving water, and drives splashes, material gloss and animator values. Take and
 * JoinFish bind the fish to a rod, UnJoinFish releases it, and GetFish swaps to a locked
 * ConfigurableJoint; static events report water transitions, hooking, disabling and destruction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static GameManager;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;
using System.Linq;
using static FLineHandler;

/// <summary>
/// Needs a Collider, Animator, Rigidbody and SkinnedMeshRenderer; Start fetches the first three
/// from this object, and most methods use them without null checks.
/// </summary>
public class FFish : MonoBehaviour
{

    [SerializeField] private UFS2.ScriptableObjects.FishData data;
    /// <summary>
    /// Matched against GameManager.gameFish entries to find which baits and lures this fish
    /// accepts.
    /// </summary>
    public GameManager.FishSpecies fishSpecies;
    /// <summary>
    /// Start copies its shared materials into orginalMaterials, SetMaterialSmootness edits its
    /// materials, and its visibility gates ShowWaterFX.
    /// </summary>
    public SkinnedMeshRenderer m_Renderer;
    public Transform leftHandHandlerFishView, rightHandHandlerFishView;
    /// <summary>
    /// While true, Update makes the body kinematic and sets the animator's fishView flag, skipping
    /// all movement and fighting; FixedUpdate stops after the gloss update.
    /// </summary>
    [HideInInspector] public bool isFishView;

    /// <summary>
    /// Set by Take and cleared by UnJoinFish; fighting, unhook and boost logic dereference it while
    /// the fish is taken.
    /// </summary>
    [HideInInspector] public FRod currentRod;
    public Transform baitContainer;
    /// <summary>
    /// A non-null joint is the "hooked" signal for movement code. Start overwrites it with
    /// GetComponent, so it begins null unless the object already has a SpringJoint.
    /// </summary>
    public SpringJoint joiner;
    /// <summary>
    /// Its local position becomes the joint anchor, and a taken bait is moved to its world
    /// position.
    /// </summary>
    public Transform jointAnchor;
    /// <summary>
    /// Rigidbody at the end of the line; joint lengths are measured from jointAnchor to it.
    /// </summary>
    [HideInInspector] private Rigidbody currentJoinObject;
    private Collider colider;
    /// <summary>
    /// Updated by CheckIsWater: true while the fish's y is below 0.
    /// </summary>
    public bool isInWater;
    /// <summary>
    /// True from a successful Take until UnJoinFish; Take returns at once while it is set.
    /// </summary>
    private bool isTake;
    /// <summary>
    /// Counts up only while taken and the rod has no currentFish; it is reset only when the fish
    /// drops the bait.
    /// </summary>
    private float takeTimer = 0f;
    public float waterDrag = 3f;
    /// <summary>
    /// Cooldown of 2–5 s after a bait is chosen. FreeMoveNew counts it down, and SearchingBait does
    /// nothing while it is positive.
    /// </summary>
    private float takeDelay = 0f;
    /// <summary>
    /// Animator turn value computed by SetAngularAnim and passed on in FixedUpdate while in water.
    /// </summary>
    private float angularVelocityY;
    /// <summary>
    /// Seconds a taken fish holds the bait before letting go if the rod never registers it; Take
    /// replaces the default with a random range.
    /// </summary>
    private float dropTimer = 2f;
    /// <summary>
    /// Seconds until AddJump may fire again; AddJump resets it to a whole number from 5 to 14.
    /// </summary>
    private float jumpDelay = 5f;
    public float objectDisplacement;
    private Animator animator;
    [HideInInspector] public Rigidbody rigidbody;
    private float waterHeightPosition;
    /// <summary>
    /// Fixed at 1 in Start; used as drag out of water and when landed.
    /// </summary>
    private float normalDrag;
    /// <summary>
    /// Forward speed used with Translate in units per second; the animator gets a quarter of it
    /// while in water.
    /// </summary>
    [SerializeField] private float speed;
    /// <summary>
    /// Countdown to choosing a new wander target; when it reaches 0, FreeMoveNew plans a new
    /// target.
    /// </summary>
    [SerializeField] private float timeMove;
    /// <summary>
    /// Hooked time summed by CheckUnnhookFish and reset by JoinFish.
    /// </summary>
    private float timeCatch;
    private float timeToTake;
    private float timeFeeding = 30f;
    /// <summary>
    /// Vector3.zero means no target yet and forces FreeMoveNew to pick one.
    /// </summary>
    private Vector3 nextTargetPosition = Vector3.zero;
    /// <summary>
    /// Last underwater position with more than 0.3 units of water below it; after any collision the
    /// fish swims back to it.
    /// </summary>
    private Vector3 lastValidPosition = Vector3.zero;
    /// <summary>
    /// Starts at 1 s so the first unhook check comes soon; after that it is rearmed to 30 s.
    /// </summary>
    private float checkUnhookTimer = 1f;

    /// <summary>
    /// Set to a random point in the feeding zone by RandomNewDstPointFreeMove, and to the current
    /// position by JoinFish.
    /// </summary>
    [HideInInspector] public Vector3 TargetPoint;
    [HideInInspector] public FFishSystem fFishSystem;
    /// <summary>
    /// Transform the fish is swimming toward to bite; null means it is wandering.
    /// </summary>
    public Transform currentSearchBaitLure;
    [HideInInspector] public FLure currentSearchLure;
    private FHook currentSearchHook;
    /// <summary>
    /// Rigidbody of the taken hook or lure; Take parents it to baitContainer, and UnJoinFish
    /// returns it to the fish's parent.
    /// </summary>
    [HideInInspector] public Rigidbody currentBaitLure;
    /// <summary>
    /// Spawn position captured in Start; UnJoinFish(true) teleports the fish back to it.
    /// </summary>
    private Vector3 startPosition;
    public ParticleSystem bubbleParticle;
    /// <summary>
    /// Set by GetFish once the fish is landed; it stops free movement, fighting and surface
    /// splashes.
    /// </summary>
    public bool isGetFish;
    /// <summary>
    /// Rises toward 1 at 0.75 per second, so it takes about 1.33 s, while the fish is close to the
    /// rod and the player pulls up; otherwise it drops to 0.
    /// </summary>
    [HideInInspector] public float getFishCounter = 0f;
    /// <summary>
    /// -1 means no boost time is armed; TryAddBoostStamina sets it 7–15 s into the future.
    /// </summary>
    private float _StaminaBoostLastTime = -1f;
    /// <summary>
    /// Boosts still available; each boost uses one and grows with the count that remains.
    /// </summary>
    private int _MaxStaminaBoosts = 3;
    /// <summary>
    /// Distance to the rod recorded when a boost is armed; -1 means none is recorded. The fish must
    /// get closer than this for a boost to fire.
    /// </summary>
    private float _LastDistanceToRod = -1f;
    private bool isFeeding;
    [HideInInspector] public FishFeedingZone currentFeedingZone;
    [HideInInspector] public int feedingZoneMoveState;
    private TextMesh currentDebugText;
    private float pullUpStaminaDrop = 2f;
    private float normalStaminaDrop = 0.5f;
    /// <summary>
    /// Counted down toward zero in Update by frame time.
    /// </summary>
    [HideInInspector] public float TimerToDisable;
    /// <summary>
    /// Snapshot of the renderer's shared materials taken in Start.
    /// </summary>
    [HideInInspector] public List<Material> orginalMaterials = new List<Material>();
    
    /// <summary>
    /// Raised by CheckIsWater only on the transition below y 0.
    /// </summary>
    public static event Action<FFish> OnInwaterEnter;
    /// <summary>
    /// Raised by CheckIsWater only on the transition back to y 0 or above.
    /// </summary>
    public static event Action<FFish> OnInwaterExit;
    /// <summary>
    /// Raised by OnDestroy when a fish system is set, except for a disabled fish under the old
    /// spawner.
    /// </summary>
    public static event Action<FFish> OnDestroyed;
    /// <summary>
    /// Raised by OnDisable only when the fish is at or below the surface.
    /// </summary>
    public static event Action<FFish> OnDisabled;
    /// <summary>
    /// Raised by JoinFish only when the main player has an underWaterCamera.
    /// </summary>
    public static event Action<FFish> OnFishHook;
    /// <summary>
    /// Seconds of active fighting, summed by FightingRealistic and reset in Start.
    /// </summary>
    public float fightingTime = 0;
    /// <summary>
    /// True while the player pulls up with reel drag engaged; during a forced retreat it makes the
    /// fish head toward the player instead.
    /// </summary>
    private bool fishingReel;
    /// <summary>
    /// Seconds of continuous pull-up; only the first 2 s reduce the fish's pull.
    /// </summary>
    private float pullingTime;
    public static event Action<Transform> OnFishHookUnityEventGlobal;
    [Serializable]
    public class FishHookEvent : UnityEvent<Transform> { }
    public FishHookEvent OnFishHookUnityEvent;
    /// <summary>
    /// Set to true the first time stamina reaches zero.
    /// </summary>
    private bool isExhausted;
    /// <summary>
    /// -1 means no exhausted kick is scheduled; TryExhaustedMove arms it 1–3 s ahead.
    /// </summary>
    private float exhaustedMoveTime = -1f;
    /// <summary>
    /// Multiplier on exhausted kicks; each kick lowers it by 0.1 with a floor of 0.01 (1, 0.9, 0.8
    /// …), so later kicks are weaker.
    /// </summary>
    private float exhaustedMod = 1f;
    /// <summary>
    /// Earliest Time.time for the next surface splash in SplashUpdate.
    /// </summary>
    private float lastTimeCreateSplash;
    /// <summary>
    /// Last gloss value applied; the -1 start ensures the first call writes to the materials.
    /// </summary>
    private float currentSmoothiess = -1f;
    private bool isShowWaterFX = true;

    /// <summary>
    /// An exhausted kick adds one of these at random, pushing the fish up, down or only backward.
    /// </summary>
    private Vector3[] randomMoveList = { Vector3.up, Vector3.down, Vector3.zero };

    /// <summary>
    /// Stamina scaled by weight; Start sets fishStamina to fishWeight, so this reads 1 when fresh.
    /// Example: weight 4, stamina 1 gives 0.25.
    /// </summary>
    public float FishStamina => fishStamina / fishWeight;

    public float fishWeight = 0.2f;
    /// <summary>
    /// Recomputed by FightingRealistic while taken, then read by the hooked speed formula in
    /// FreeMoveNew.
    /// </summary>
    public float fishStrenght = 1f;
    /// <summary>
    /// Raw stamina on the same scale as fishWeight; reel drag wears it down and TryAddBoostStamina
    /// can add to it.
    /// </summary>
    public float fishStamina = 1f;

    private bool switchEagle;
    /// <summary>
    /// Target speed while chasing a lure, but the 3–6 clamp that follows applies as well.
    /// </summary>
    private float attackAgresive = 2.5f;
    /// <summary>
    /// Set by any collision; while true, FreeMoveNew only steers back toward lastValidPosition.
    /// </summary>
    bool forceToLastValidPosition;

    /// <summary>
    /// Drains stamina per second as reelingDrag × maxReelStrength × mod × 0.016 ×
    /// FishDebugger.ForceMod, with ×1.5 for fish over 150. Example: drag 0.5, strength 10, weight
    /// 200, mod 1 and ForceMod 1 drain 0.12 per second. Needs currentRod and its reel.
    /// </summary>
    private void StaminaMoveTowards(float mod = 1f)
    {
        var reel = currentRod.currentReel;
        float mod2 = fishWeight > 150f ? 1.5f : 1f;
        var value = reel.reelingDrag * reel.maxReelStrength;
        fishStamina -= value * mod2 * mod * 0.016f * Time.deltaTime * FishDebugger.ForceMod;
    }

    private void Start()
    {
        colider = GetComponent<Collider>();
        animator = GetComponent<Animator>();
        rigidbody = GetComponent<Rigidbody>();
        joiner = GetComponent<SpringJoint>();
        normalDrag = 1f;
        startPosition = transform.position;
        waterHeightPosition = 0f;
        orginalMaterials = new List<Material>();
        orginalMaterials.AddRange(m_Renderer.sharedMaterials);

        // Moves the fish first among its siblings in the hierarchy.
        transform.SetAsFirstSibling();

        RandomNewDstPointFreeMove();

        // Under the old spawner, a fish that starts underwater deactivates one frame later and
        // waits for EnableFish.
        if (transform.position.y < 0f && !fFishSystem.isNewSpawnerSystem)
        {
            StartCoroutine(SetDisable());
        }

        fightingTime = 0f;

        // Stamina equal to weight makes FishStamina start at 1.
        fishStamina = fishWeight;
    }

    /// <summary>
    /// Waiting one frame lets Start and the first Update finish before the object is deactivated.
    /// </summary>
    private IEnumerator SetDisable()
    {
        yield return null;
        gameObject.SetActive(false);
    }

    private void Update()
    {
        if (isFishView)
        {
            rigidbody.isKinematic = true;
            animator.SetFloat("speed", 0f);
            animator.SetBool("fishView", true);
            if (currentDebugText) Destroy(currentDebugText);
            return;
        }

        // While the player has a currentChwytak, only Z rotation is frozen and rotation is reset
        // once when the constraint changes; otherwise the body is unconstrained.
        if (currentRod && currentRod.currentPlayer && currentRod.currentPlayer.currentChwytak)
        {
            if (rigidbody.constraints != RigidbodyConstraints.FreezeRotationZ)
            {
                rigidbody.constraints = RigidbodyConstraints.FreezeRotationZ;
                rigidbody.rotation = Quaternion.identity;
            }
        }
        else
        {
            if (rigidbody.constraints != RigidbodyConstraints.None)
                rigidbody.constraints = RigidbodyConstraints.None;
        }

        // Zero stamina replaces all steering: the fish drifts on physics kicks underwater, and out
        // of water the animator speed rises.
        if (fishStamina <= 0f)
        {
            if (!isExhausted)
            {
                isExhausted = true;
            }

            if (transform.position.y < 0)
            {
                // Called every frame with a new force of 1–2, but the impulse only lands when
                // TryExhaustedMove's own timer expires.
                TryExhaustedMove(Random.Range(1f, 2f));
                animator.SetFloat("speed", rigidbody.velocity.magnitude * 0.5f);
                animator.SetFloat("AngularVelocityY", rigidbody.angularVelocity.magnitude);

                if (colider != null)
                {
                    // Quarter of the collider's bounds diagonal; deeper than that, the jump
                    // animation is cleared.
                    float deep = colider.bounds.size.magnitude * 0.25f;
                    if (transform.position.y < -deep)
                    {
                        animator.SetBool("jump", false);
                    }
                }
            }

            else
            {
                float speedf = animator.GetFloat("speed");
                // Out of water the animator speed rises toward 3 by 1 per second.
                speedf = Mathf.MoveTowards(speedf, 3f, Time.deltaTime);
                animator.SetFloat("speed", speedf);
            }
        }

        else
            FreeMoveNew();

        // Fighting and FX run after movement whatever the stamina.
        FightingRealistic();
        ShowWaterFX();

        jumpDelay = Mathf.MoveTowards(jumpDelay, 0f, Time.deltaTime);
        TimerToDisable = Mathf.MoveTowards(TimerToDisable, 0f, Time.deltaTime);
        // Keeps stamina from going negative after drains in this frame.
        fishStamina = Mathf.Clamp(fishStamina, 0, float.PositiveInfinity);

        // Runs last so a drop in this frame happens after the fight update.
        UnJoinFishHandler();
    }

    private void FixedUpdate()
    {
        CheckIsWater();
        SplashUpdate();

        // Gloss is 0.1 below y 0.2 and 0.8 above it; the cache in SetMaterialSmootness makes
        // repeat values cost nothing.
        if (m_Renderer.enabled)
        {
            if (transform.position.y < 0.2f)
                SetMaterialSmootness(0.1f);
            else
                SetMaterialSmootness(0.8f);
        }

        if (isFishView)
            return;

        if (isGetFish == false)
        {
            if (animator.runtimeAnimatorController != null)
            {
                // With stamina exactly 0 the swim animation uses a fixed 0.15 instead of the
                // current speed.
                float speed2 = fishStamina == 0f ? 0.15f : speed;
                if (isInWater)
                {
                    animator.SetFloat("speed", speed2 * 0.25f);
                    animator.SetFloat("AngularVelocityY", angularVelocityY);
                }
                else
                {
                    animator.SetFloat("speed", 0.1f);
                    animator.SetFloat("AngularVelocityY", 0f);
                }
            }
        }

        else
        {

            {
                if (animator.runtimeAnimatorController != null)
                {
                    animator.SetFloat("speed", 0.1f);
                    animator.SetFloat("AngularVelocityY", 0f);
                }
            }
        }
    }

    /// <summary>
    /// A taken fish whose rod has not set currentFish lets go after dropTimer seconds. Example:
    /// dropTimer 4 releases about 4 s after Take unless the rod registers a fish first.
    /// </summary>
    private void UnJoinFishHandler()
    {
        if (!currentRod)
        {
            return;
        }
        if (isTake == true)
        {
            if (!currentRod.currentFish)
            {
                takeTimer += Time.deltaTime;
                if (takeTimer > dropTimer)
                {
                    UnJoinFish();
                    takeTimer = 0f;
                }
            }
        }
    }

    void PlaySoundFight()
    {
        Random.Range(0, FScriptsHandler.Instance.fishBubbleSound.Length - 1);
    }


    /// <summary>
    /// Accessing Renderer.materials gives per-renderer material instances; the cache check keeps
    /// this loop from running each physics step.
    /// </summary>
    private void SetMaterialSmootness(float value)
    {
        if (currentSmoothiess == value)
        {
            return;
        }

        foreach (Material mat in m_Renderer.materials)
        {
            mat.SetFloat("_GlossMapScale", value);
        }
        currentSmoothiess = value;
    }

    /// <summary>
    /// Finds the fish system lazily, then asks the current zone's system for a new zone. Without a
    /// current zone it changes nothing.
    /// </summary>
    private void SetNewFeedingZoneDst()
    {
        if (fFishSystem == null)
            fFishSystem = FindObjectOfType<FFishSystem>();

        if (currentFeedingZone == null)
            return;

        currentFeedingZone = currentFeedingZone.fFishSystem.GetNewTargetFeedingZone(this);
    }

    /// <summary>
    /// Vector3.Angle is unsigned (0–180), so the test passes for targets within 80° of facing while
    /// speed is above 0.8, or when the body spins with squared angular speed above 1. A non-zero
    /// value is reset to 0 on the next call, so it lasts at most one call.
    /// </summary>
    private void SetAngularAnim(Vector3 targetPosition)
    {
        float angleToTarget = Vector3.Angle(targetPosition - transform.position, transform.forward);
        if (angularVelocityY == 0f)
        {
            if ((angleToTarget > -80f && angleToTarget < 80f && speed > 0.8f) || rigidbody.angularVelocity.sqrMagnitude > 1f)
            {
                if (rigidbody.angularVelocity.sqrMagnitude > 1f)
                {
                    angularVelocityY = rigidbody.angularVelocity.sqrMagnitude;
                    return;
                }
                angularVelocityY = angleToTarget;
                return;
            }
        }
        angularVelocityY = 0f;
    }

    private Vector3 RandomSphereMovePoint()
    {
        // Any direction at 2–20 units, so the point may be above water or in terrain; FreeMoveNew
        // checks depth before using it.
        return transform.position + Random.onUnitSphere * Random.Range(2f, 20f);
    }

    /// <summary>
    /// Scans the in-water objects tagged BaitLure and, on success, sets currentSearchBaitLure and a
    /// 2–5 s takeDelay. A "return" ends the whole scan for this update, while "continue" tries the
    /// next object. Before lesson 4 of a tutorial, or during takeDelay, nothing is searched.
    /// </summary>
    private void SearchingBait()
    {
        if (TutorialManager.Instance && TutorialManager.Instance.acctualLessonIndex < 4)
            return;

        if (takeDelay > 0f)
            return;

        var gameManager = GameManager.Instance;

        for (int i = 0; i < fFishSystem.inwaterObjects.Count; i++)
        {
            var inwaterObject = fFishSystem.inwaterObjects[i];
            if (inwaterObject.tag != "BaitLure" || inwaterObject.isFreeze)
                continue;

            // A bait within 7 units of the player stops the search entirely for this update.
            if (Vector3.Distance(inwaterObject.transform.position, FScriptsHandler.Instance.m_PlayerMain.transform.position) < 7f)
                return;

            float distanceToBait = Vector3.Distance(transform.position, inwaterObject.transform.position);

            if (!TutorialManager.Instance)
            {
                // Outside the tutorial only baits within 90° of facing count; Angle is unsigned,
                // so only the upper bound matters.
                float angleToBait = Vector3.Angle(inwaterObject.transform.position - transform.position, transform.forward);
                if (angleToBait < -90f || angleToBait > 90f)
                    continue;
            }

            bool isAttractivePlayer = Singleton<SaveDataManager>.Instance.HasCurrentPlayerSkill(GameManager.Skills.attractive_player_10p)
                || Singleton<SaveDataManager>.Instance.HasCurrentPlayerSkill(GameManager.Skills.attractive_player_5p);

            FHook hook;
            if (inwaterObject.TryGetComponent<FHook>(out hook))
            {
                if (hook.isLookingDisable)
                {
                    currentSearchBaitLure = null;
                    continue;
                }
                if (!hook.currentRod)
                {
                    currentSearchBaitLure = null;
                    continue;
                }
                if (!hook.currentRod.currentBait)
                {
                    currentSearchBaitLure = null;
                    continue;
                }
                // Baits on less than 2 units of physical line are ignored.
                if (hook.currentRod.fishingLine.currentLineHandler.PhisicsLineOut < 2f)
                {
                    currentSearchBaitLure = null;
                    continue;
                }

                // Collects this species' accepted-bait entries whose baitId matches the rod's bait
                // index; duplicate entries are skipped.
                List<GameManager.AcceptFishBait> acceptBaits = new List<GameManager.AcceptFishBait>();
                for (int j = 0; j < gameManager.gameFish.Length; j++)
                {
                    var gameFish = gameManager.gameFish[j];
                    if (gameFish.speciesName != fishSpecies || gameFish.acceptFishBaits.Count == 0)
                        continue;

                    for (int k = 0; k < gameFish.acceptFishBaits.Count; k++)
                    {
                        if (gameFish.acceptFishBaits[k].baitId == gameManager.GetIndexByItemId(GameManager.ItemType.Bait, hook.currentRod.currentBait.gameID))
                        {
                            if (!acceptBaits.Contains(gameFish.acceptFishBaits[k]))
                            {
                                Debug.Log("Bait fit - Added to take: " + gameFish);
                                acceptBaits.Add(gameFish.acceptFishBaits[k]);
                            }
                        }
                        else
                        {
                            Debug.Log("Bait dosnt match - Continue: " + gameFish);
                        }
                    }
                }

                if (acceptBaits.Count == 0)
                {
                    Debug.Log("fish: " + fishSpecies + " " + fishWeight + "kg. Fish not accept bait");
                    currentSearchBaitLure = null;
                    return;
                }

                // Only the first matching entry's band is used: with min 0.2 and max 0.7, a roll
                // of 0.5 passes, and a roll of 0.8 ends this scan.
                float takeChance = Random.Range(0f, 1f);
                if (takeChance < acceptBaits[0].min || takeChance > acceptBaits[0].max)
                {
                    Debug.Log("fish: " + fishSpecies + " " + fishWeight + "kg. lure has low efficiency");
                    currentSearchBaitLure = null;
                    return;
                }

                // A hook moving faster than 0.2 is not approached.
                if (hook.rigidbody.velocity.magnitude > 0.2f)
                {
                    currentSearchBaitLure = null;
                    continue;
                }

                Vector2 hookFishSizeAccept = gameManager.gameHooks[gameManager._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Hook, hook.gameID)].GetFishAcceptWeightBySize();
                Debug.Log("hookFishSizeAccept: " + hookFishSizeAccept);

                // Fish outside the hook's accepted weight range skip it and increment its
                // hookNotAcceptFishCounter.
                if (fishWeight < hookFishSizeAccept.x || fishWeight > hookFishSizeAccept.y)
                {
                    Debug.Log("Nie prawidlowy rozmiar haczyka: " + fishSpecies + " " + fishWeight + "kg. hook range:" + hookFishSizeAccept);
                    hook.hookNotAcceptFishCounter++;
                    currentSearchBaitLure = null;
                    continue;
                }

                // Fish over 2 do not approach hooks when the rod is closer than 8 units.
                if (Vector3.Distance(hook.currentRod.transform.position, transform.position) < 8f && fishWeight > 2f)
                {
                    currentSearchBaitLure = null;
                    continue;
                }

                if (!hook.currentRod.currentBait.CheckBaitEfficacy(distanceToBait))
                {
                    currentSearchBaitLure = null;
                    continue;
                }

                currentSearchHook = hook;
                transform.LookAt(hook.transform.position);
            }

            FLure lure;
            if (inwaterObject.TryGetComponent<FLure>(out lure))
            {
                if (lure.isLookingDisable)
                {
                    currentSearchBaitLure = null;
                    continue;
                }
                if (!lure.currentRod)
                {
                    currentSearchBaitLure = null;
                    continue;
                }
                if (!lure.currentRod.currentLure)
                {
                    currentSearchBaitLure = null;
                    continue;
                }
                if (lure.currentRod.fishingLine.currentLineHandler.PhisicsLineOut < 2f)
                {
                    currentSearchBaitLure = null;
                    continue;
                }

                // With the feeding zone's fishTakeTesting set, all species, chance and efficacy
                // checks are skipped; this branch needs currentFeedingZone to be set.
                if (!currentFeedingZone.fishTakeTesting)
                {
                    List<GameManager.AcceptFishBait> acceptLures = new List<GameManager.AcceptFishBait>();
                    for (int j = 0; j < gameManager.gameFish.Length; j++)
                    {
                        var gameFish = gameManager.gameFish[j];
                        if (gameFish.speciesName != fishSpecies || gameFish.acceptFishLures.Count == 0)
                            continue;

                        for (int k = 0; k < gameFish.acceptFishLures.Count; k++)
                        {
                            if (gameFish.acceptFishLures[k].baitId == gameManager.GetIndexByItemId(GameManager.ItemType.Bait, lure.currentRod.currentLure.gameID))
                            {
                                if (!acceptLures.Contains(gameFish.acceptFishLures[k]))
                                {
                                    Debug.Log("Bait fit - Added to take");
                                    acceptLures.Add(gameFish.acceptFishLures[k]);
                                }
                            }
                            else
                            {
                                Debug.Log("Bait dosnt match - Continue");
                            }
                        }
                    }

                    if (acceptLures.Count == 0)
                    {
                        Debug.Log("fish: " + fishSpecies + " " + fishWeight + "kg. Fish not accept bait");
                        currentSearchBaitLure = null;
                        return;
                    }

                    float takeChance = Random.Range(0f, 1f);
                    if (takeChance < acceptLures[0].min || takeChance > acceptLures[0].max)
                    {
                        Debug.Log("fish: " + fishSpecies + " " + fishWeight + "kg. lure has low efficiency");
                        currentSearchBaitLure = null;
                        return;
                    }

                    if (!lure.CheckBaitEfficacy(distanceToBait))
                    {
                        Debug.Log("Lure efficacy low");
                        currentSearchBaitLure = null;
                        continue;
                    }
                }

                Debug.Log("Search lure success");
                currentSearchLure = lure;
                transform.LookAt(lure.transform.position);
            }

            // Also reached by a tagged object that has neither FHook nor FLure, which then becomes
            // the target without checks.
            currentSearchBaitLure = inwaterObject.transform;
            takeDelay = Random.Range(2f, 5f);
            return;
        }
    }

    /// <summary>
    /// Marks the fish as landed: gravity on, mass 3, collider off, and the line swapped to a locked
    /// ConfigurableJoint. It needs currentRod and currentBaitLure.
    /// </summary>
    private void GetFish()
    {
        if (animator.runtimeAnimatorController != null)
        {
            animator.SetBool("jump", false);
            animator.SetFloat("AngularVelocityY", 0f);
        }
        isGetFish = true;
        speed = 0f;
        rigidbody.mass = 3f;
        rigidbody.useGravity = true;
        rigidbody.drag = normalDrag;
        rigidbody.angularDrag = normalDrag * 0.2f;
        GetComponent<Collider>().enabled = false;
        ReJoinInOutWater();
    }

    private bool CheckUnnhookFish()
    {
        if (TutorialManager.Instance)
            return false;

        if (isGetFish)
            return false;

        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().GameMode == GameManager.PlayerData.CPlayer.GameMode.Normal)
            return false;

        // Summed only after the tutorial, landed and Normal-mode exits, and counted before the 30
        // s check interval.
        timeCatch += Time.deltaTime;
        checkUnhookTimer = Mathf.MoveTowards(checkUnhookTimer, 0f, Time.deltaTime);
        if (checkUnhookTimer > 0f)
            return false;

        checkUnhookTimer = 30f;
        float unhookChance = timeCatch * 0.02f;

        if (Vector3.Distance(transform.position, currentRod.transform.position) < 10f)
            return false;

        var gameManager = GameManager.Instance;
        Vector2 acceptWeight = Vector2.zero;
        if (currentRod.currentHook)
        {
            acceptWeight = gameManager.gameHooks[gameManager._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Hook, currentRod.currentHook.gameID)].GetFishAcceptWeightBySize();
        }
        if (currentRod.currentLure)
        {
            acceptWeight = gameManager.gameBaits[gameManager._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Bait, currentRod.currentLure.gameID)].weightFishAccept;
        }

        float weightMismatch = 0f;
        if (fishWeight < acceptWeight.x)
            weightMismatch = acceptWeight.x - fishWeight;
        else if (fishWeight > acceptWeight.y)
            weightMismatch = fishWeight - acceptWeight.y;

        unhookChance += weightMismatch * 5f;

        if (currentRod.currentHook
            && gameManager.gameHooks[gameManager._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Hook, currentRod.currentHook.gameID)].zadzior != 0
            && unhookChance > 30f && weightMismatch < 1f)
        {
            unhookChance -= 30f;
        }

        return false;
    }

    /// <summary>
    /// Gives an exhausted, still hooked fish up to three second winds while the player reels it
    /// closer. A boost is armed when the fish is at least 5 units from the rod, then fires once
    /// time passes the armed moment and the fish is closer than the recorded distance.
    /// </summary>
    private void TryAddBoostStamina()
    {
        if (isGetFish)
            return;

        if (fishStamina > 0f)
            return;

        if (_MaxStaminaBoosts > 0)
        {
            float distanceToRod = Vector3.Distance(transform.position, currentRod.transform.position);
            float minBoostDistance = 5f;
            if (distanceToRod < minBoostDistance)
                return;

            _LastDistanceToRod = _LastDistanceToRod == -1f ? distanceToRod : _LastDistanceToRod;
            _StaminaBoostLastTime = _StaminaBoostLastTime == -1f ? Random.Range(7f, 15f) + Time.time : _StaminaBoostLastTime;

            if (Time.time >= _StaminaBoostLastTime && distanceToRod < _LastDistanceToRod)
            {
                // Boost size is weight × remaining boosts × 0.1: weight 10 gets 3, then 2, then 1
                // stamina.
                float boost = _MaxStaminaBoosts > 0 ? fishWeight * _MaxStaminaBoosts * 0.1f : fishWeight * 0.01f;
                fishStamina += boost;
                _MaxStaminaBoosts--;
                _StaminaBoostLastTime = -1f;
                // Halving the recorded distance means the next boost needs the fish reeled in
                // twice as close.
                _LastDistanceToRod *= 0.5f;
            }
        }
    }

    /// <summary>
    /// Turns the body dynamic and, on a 1–3 s timer, kicks it backward with a random vertical bias
    /// and a yaw spin, each kick scaled by the shrinking exhaustedMod. Mass follows weight clamped
    /// to 1–40.
    /// </summary>
    private void TryExhaustedMove(float force)
    {
        rigidbody.isKinematic = false;
        rigidbody.angularDrag = 0.55f;
        rigidbody.drag = 1f;
        rigidbody.mass = Mathf.Clamp(fishWeight, 1f, 40f);

        if (exhaustedMoveTime == -1f)
            exhaustedMoveTime = Random.Range(1f, 3f) + Time.time;

        if (Time.time > exhaustedMoveTime)
        {
            Vector3 randomMove = randomMoveList[Random.Range(0, randomMoveList.Length)];
            Vector3 moveDirection = -transform.forward + randomMove;
            rigidbody.AddForce(moveDirection * force * exhaustedMod, ForceMode.Impulse);
            rigidbody.AddTorque(transform.up * force * exhaustedMod, ForceMode.Impulse);
            exhaustedMod = Mathf.Clamp(exhaustedMod - 0.1f, 0.01f, 1f);
            exhaustedMoveTime = -1f;
        }

        if (colider == null)
            return;

        if (isGetFish)
            return;

        // Bounds diagonal × 1.5 (the 2.5 cap is higher); a diagonal of 0.4 gives 0.6. Above that
        // height, velocity is cut to 65% per call.
        float maxHeight = Mathf.Clamp(colider.bounds.size.magnitude * 1.5f, 0f, colider.bounds.size.magnitude * 2.5f);
        if (transform.position.y > maxHeight)
        {
            rigidbody.velocity *= 0.65f;
        }
    }

    private Transform _PlayerTransform;
    private float randomSpeed;

    /// <summary>
    /// Steers the unhooked or hooked fish each frame. A pending collision retreat takes priority.
    /// Otherwise, when the target is reached, the timer runs out or no target exists, it replans:
    /// it handles an approached bait (biting within 0.3), or picks a random depth-checked point and
    /// searches for bait. Between replans it turns toward the target and translates forward at a
    /// speed that depends on the state.
    /// </summary>
    void FreeMoveNew()
    {
        if (isGetFish)
            return;

        // Unity's bool conversion of the Transform caches the player's transform after the first
        // lookup.
        _PlayerTransform = _PlayerTransform == true ? _PlayerTransform : FindObjectOfType<FScriptsHandler>().m_PlayerMain.transform;

        takeDelay = Mathf.MoveTowards(takeDelay, 0f, Time.deltaTime);
        timeMove = Mathf.MoveTowards(timeMove, 0f, Time.deltaTime);

        if (currentSearchBaitLure)
        {
            // A hook or lure flagged isLookingDisable, for example already taken, is dropped as a
            // target and the collider is re-enabled.
            if (currentSearchHook && currentSearchHook.isLookingDisable)
            {
                currentSearchBaitLure = null;
                currentSearchHook = null;
                currentSearchLure = null;
                colider.enabled = true;
            }
            if (currentSearchLure && currentSearchLure.isLookingDisable == true)
            {
                currentSearchBaitLure = null;
                currentSearchHook = null;
                currentSearchLure = null;
                colider.enabled = true;
            }
        }

        if (isInWater)
        {
            rigidbody.isKinematic = false;
            rigidbody.mass = fishWeight * 10f;
            rigidbody.angularDrag = 3f;
            rigidbody.useGravity = false;
            // Lowest acceptable target height: weight 0.4 gives -0.2, and any weight of 1 or more
            // gives -0.5.
            float deepFish = -(Mathf.Clamp01(fishWeight) * 0.5f);

            // Collision retreat: the fish turns toward lastValidPosition and always returns before
            // normal steering.
            if (forceToLastValidPosition && lastValidPosition != Vector3.zero)
            {
                Quaternion targetDstRotation = Quaternion.LookRotation(lastValidPosition - transform.position); // build rotation
                float probeDistance = Vector3.Distance(transform.position, lastValidPosition);

                rigidbody.rotation = Quaternion.Slerp(rigidbody.rotation, targetDstRotation, Time.deltaTime * (5f + speed));

                // When hooked and the reel drag is above 0.99, the fish only rotates and does not
                // move.
                if (joiner && currentRod.currentReel.reelingDrag > 0.99f)
                    return;

                rigidbody.transform.Translate(Vector3.forward * Time.deltaTime * speed);

                // Speed moves toward clamp01(distance) × 0.25 + 0.1, which is 0.35 at 1 unit or
                // more, slowing near the spot.
                speed = Mathf.MoveTowards(speed, (Mathf.Clamp01(probeDistance) * 0.25f) + 0.1f, Time.deltaTime);
                SetAngularAnim(lastValidPosition);

                // The retreat ends within 0.2 units or when timeMove runs out.
                if (probeDistance < 0.2f || timeMove == 0)
                {
                    forceToLastValidPosition = false;
                }
                else if (joiner)
                {
                    if (probeDistance < 0.2f || timeMove == 0)
                    {
                        forceToLastValidPosition = false;
                    }
                }

                // While the player reels, the retreat heads toward the player instead.
                if (fishingReel)
                {
                    Vector3 playerPos = _PlayerTransform.position;

                    Quaternion targetDstRotator = Quaternion.LookRotation(playerPos - transform.position); // build rotation
                    float probeDistanceRotator = Vector3.Distance(transform.position, playerPos);

                    rigidbody.rotation = Quaternion.Slerp(rigidbody.rotation, targetDstRotator, Time.deltaTime * (5f + speed));
                    rigidbody.transform.Translate(Vector3.forward * Time.deltaTime * speed);
                    speed = Mathf.MoveTowards(speed, (Mathf.Clamp01(probeDistanceRotator) * 0.25f) + 0.1f, Time.deltaTime);
                    SetAngularAnim(playerPos);

                    return;
                }

                return;
            }



            if (Vector3.Distance(transform.position, nextTargetPosition) < 0.25f || timeMove == 0 || nextTargetPosition == Vector3.zero)
            {
                Vector3 randomChwytakPosition = Vector3.zero;
                if (currentSearchBaitLure)
                {
                    // A target lifted above 0.15 is dropped.
                    if (currentSearchBaitLure.transform.position.y > 0.15f)
                    {
                        currentSearchBaitLure = null;
                        colider.enabled = true;
                        return;
                    }

                    randomChwytakPosition = currentSearchBaitLure.position;

                    // Within 1.5 units the collider is disabled so the fish can reach the bait;
                    // within 0.3 it bites.
                    if (Vector3.Distance(transform.position, currentSearchBaitLure.transform.position) < 1.5)
                    {
                        colider.enabled = false;
                        if (Vector3.Distance(transform.position, currentSearchBaitLure.transform.position) < 0.3f)
                        {
                            Take(currentSearchBaitLure);
                            colider.enabled = true;
                            Debug.Log("Take");
                        }
                    }
                    else
                    {
                        colider.enabled = true;
                    }
                }
                else
                {
                    colider.enabled = true;
                    randomChwytakPosition = RandomSphereMovePoint();
                    SearchingBait();
                }





                // Levels pitch and roll and slows toward 0.05 during the replan frame.
                Quaternion rotation2 = Quaternion.Euler(0f, rigidbody.transform.localEulerAngles.y, 0f);
                rigidbody.rotation = Quaternion.Slerp(rigidbody.rotation, rotation2, Time.deltaTime * speed);
                speed = Mathf.MoveTowards(speed, 0.05f, Time.deltaTime * 0.5f);
                rigidbody.transform.Translate(Vector3.forward * Time.deltaTime * speed);

                // A point is accepted when it is below deepFish and terrain lies beneath it.
                // Otherwise a fish without a bait target returns without a new timeMove, so it
                // tries again next frame.
                if (randomChwytakPosition.y < deepFish && ProbeDeepToTerenBottom(randomChwytakPosition))
                {

                }
                else
                if (!currentSearchBaitLure)
                {
                    randomChwytakPosition = lastValidPosition;
                    return;
                }

                // Saved as a retreat point only if more than 0.3 units of water lie below and the
                // fish is underwater.
                if (ProbeDeepWaterToTerrain(transform.position) > 0.3f && transform.position.y < 0f)
                {
                    lastValidPosition = transform.position;
                }

                if (firstPoint)
                {
                    firstPoint.transform.position = lastValidPosition;
                }
                nextTargetPosition = randomChwytakPosition;
                // Hooked fish replan every 5–15 s, free fish every 8–15 s.
                if (joiner)
                {
                    timeMove = Random.Range(5f, 15f);
                }
                else timeMove = Random.Range(8f, 15f);
            }
            else
            {
                Quaternion targetDstRotation = Quaternion.LookRotation(nextTargetPosition - transform.position); // build rotation

                // Turns toward the target, then keeps only yaw so the fish stays level.
                rigidbody.rotation = Quaternion.Slerp(rigidbody.rotation, targetDstRotation, Time.deltaTime * (5f * speed));
                Quaternion rotation2 = Quaternion.Euler(0f, rigidbody.transform.localEulerAngles.y, 0f);

                rigidbody.rotation = Quaternion.Slerp(rigidbody.rotation, rotation2, Time.deltaTime * (1f + speed * 0.5f));

                if (currentSearchBaitLure)
                {
                    if (currentSearchLure)
                    {
                        speed = Mathf.MoveTowards(speed, attackAgresive, Time.deltaTime);
                    }
                    // Chasing a bait clamps speed to 3–6 units per second.
                    speed = Mathf.Clamp(speed, 3, 6);
                }
                else if (joiner)
                {
                    // Hooked speed combines depth (faster near the surface), weight × strength in
                    // 0.3–1.5, and timeMove × 8, scaled by stamina in 0.5–1 and capped at 2.
                    // Example: y -0.5, strength 1, weight 5, timeMove 3 target (0.5 + 1 + 24) × 1,
                    // so speed climbs to the 2 cap.
                    float speedByDeep = Mathf.Clamp01(1 - Mathf.Clamp01(Mathf.Abs(transform.position.y))) * Mathf.Clamp(fishStrenght, 0.3f, 1);
                    float speedByWeight = Mathf.Clamp(((fishWeight * 0.2f) * fishStrenght), 0.3f, 1.5f);
                    speed = Mathf.MoveTowards(speed, (speedByWeight + speedByDeep + (timeMove * 8)) * Mathf.Clamp(fishStamina, 0.5f, 1f), Time.deltaTime);
                    speed = Mathf.Clamp(speed, 0.1f, 2f);
                }
                else
                {
                    // timeMove is non-zero here, since zero triggers a replan; 10 s left targets
                    // 0.15, and 0.5 s targets 3, clamped to 2.
                    speed = Mathf.MoveTowards(speed, 1.5f / timeMove, Time.deltaTime);
                    speed = Mathf.Clamp(speed, 0.1f, 2f);
                }

                SetAngularAnim(nextTargetPosition);

                if (!animator.GetBool("jump"))
                {
                    rigidbody.transform.Translate(Vector3.forward * Time.deltaTime * speed);
                }

                if (joiner)
                {
                    // Signed angle from forward to world up around world Z; within ±60° with the
                    // fish shallower than its bounds height, it jumps.
                    float upDotFwd = Vector3.SignedAngle(transform.forward, Vector3.up, Vector3.forward);
                    float deep = transform.position.y;
                    if (upDotFwd > -60f && upDotFwd < 60f)
                    {
                        if (deep > -colider.bounds.size.y)
                        {
                            AddJump();
                            return;
                        }
                    }
                    if (animator.runtimeAnimatorController != null)
                    {
                        animator.SetBool("jump", false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs only while the fish is taken on a SpringJoint and not landed. It updates the land
    /// counter, optional stamina boost, stamina drain and fish strength, then moves the joint's
    /// maxDistance. A stronger fish lengthens it toward its current distance, and a weaker one lets
    /// the reel shorten it toward the line paid out.
    /// </summary>
    void FightingRealistic()
    {
        if (joiner == null) return;
        if (isGetFish == true)
        {
            return;
        }

        if (!isTake)
            return;

        // Keeps the taken bait pinned at the baitContainer origin.
        if (currentBaitLure)
            currentBaitLure.transform.localPosition = Vector3.zero;

        if (colider)
        {
            // Landing reach is half the bounds diagonal plus 3 units.
            float fishDeep = (colider.bounds.size.magnitude * 0.5f) + 3f;

            if (Vector3.Distance(transform.position, currentRod.transform.position) < fishDeep && InputManager.isPullUpRod)
            {
                rigidbody.mass = Mathf.Clamp(fishWeight, 1f, 15f);
                getFishCounter = Mathf.MoveTowards(getFishCounter, 1f, Time.deltaTime * 0.75f);
            }
            else if (currentRod.fishingLine.linelenghtDiferent > 0 && Vector3.Distance(transform.position, currentRod.transform.position) < 5)
            {
                getFishCounter = 0;
            }
            else
            {
                getFishCounter = 0;
            }
        }

        if (CheckUnnhookFish() == true && getFishCounter == 0)
            return;

        TryAddBoostStamina();

        // Stamina is clamped to 0.1–1 so an exhausted fish still has a little pull and a strong
        // one is capped.
        float stamina = Mathf.Clamp(fishStamina, 0.1f, 1f);

        fightingTime += Time.deltaTime;

        fishStrenght = ((fishWeight * 0.5f) * stamina) - currentRod.currentReel.maxReelStrength;
        fishStrenght = Mathf.Clamp01(fishStrenght);

        // Weight × stamina minus reel strength: weight 8, stamina 1 and reel 5 give 3, clamped to
        // 1, so the fish takes line. Weight 3 gives -2, clamped to -1, so the reel reels in at 10
        // units per second.
        float fishDragOuter = (fishWeight * stamina) - currentRod.currentReel.maxReelStrength;
        float pulingTimeMod = 0;

        if (currentRod.currentPlayer)
        {
            if (InputManager.isPullUpRod)
            {
                pullingTime += Time.deltaTime;
                if (currentRod.currentPlayer.handPullUp < 1f)
                {
                    if (currentRod.currentReel.reelingDrag > 0f)
                    {
                        if (currentRod.currentReel.reelingDrag < 1f)
                        {
                            fishingReel = true;
                        }
                        int reelingTimer = 2;
                        // Only the first 2 s of a pull-up subtract handPullUp × line strength ×
                        // 0.25 / weight and add 0.5 to the stamina drain.
                        if (pullingTime < reelingTimer)
                        {
                            float apullDragOut = ((currentRod.currentPlayer.handPullUp * currentRod.fishingLine.currentLineStrenght) * 0.25f) / fishWeight;
                            fishDragOuter -= apullDragOut;
                            fishStrenght -= apullDragOut;
                            pulingTimeMod = 0.5f;
                        }
                    }
                }
                else if (currentRod.currentReel.reelingDrag > 0f)
                {
                    fishingReel = true;
                }
            }
            else
            {
                if (pullingTime != 0)
                {
                    pullingTime = 0;
                }
                fishingReel = false;
            }
            float reelSpeed = currentRod.currentReel.reelingSpeed;
            // The drain runs every fight frame while a player holds the rod, even without a
            // pull-up.
            StaminaMoveTowards(reelSpeed + pulingTimeMod);
        }

        // When the player moves under the object named _GAMEPLAY_V2, the joint snaps to the
        // current distance.
        if (currentRod.currentPlayer != null && currentRod.currentPlayer.firstPersonController.m_CharacterController.velocity != Vector3.zero && currentRod.currentPlayer.transform.parent.name == "_GAMEPLAY_V2")
        {
            joiner.maxDistance = Vector3.Distance(jointAnchor.transform.position, currentJoinObject.transform.position);
        }

        fishDragOuter = Mathf.Clamp(fishDragOuter, -1, 1);
        Debug.Log($">>> Drag FISH debug: {fishDragOuter}");

        if (fishDragOuter > 0f)
        {
            joiner.maxDistance = Mathf.MoveTowards(joiner.maxDistance, Vector3.Distance(jointAnchor.transform.position, currentJoinObject.transform.position), Time.deltaTime * fishDragOuter);
        }
        else
        {
            if (currentRod.fishingLine.currentLineHandler.lineType == LineType.OneSegment)
            {
                joiner.maxDistance = Mathf.MoveTowards(joiner.maxDistance, (currentRod.fishingLine.currentLineHandler.PhisicsLineOut), Time.deltaTime * Mathf.Abs(fishDragOuter) * 10f);
            }
            else
            {
                // Multi-segment lines also allow the second connector's length plus 0.5.
                joiner.maxDistance = Mathf.MoveTowards(joiner.maxDistance, ((currentRod.fishingLine.currentLineHandler.PhisicsLineOut) + currentRod.fishingLine.currentLineHandler.LineConnector_2.maxDistance) + 0.5f, Time.deltaTime * Mathf.Abs(fishDragOuter) * 10f);
            }
        }
        // The joint never shortens below 0.6 units.
        joiner.maxDistance = Mathf.Clamp(joiner.maxDistance, 0.6f, float.PositiveInfinity);
    }

    /// <summary>
    /// Launches a surface jump with an up-and-forward push and a yaw spin, then spawns a splash at
    /// water height. ForceMode.Acceleration ignores mass, so multiplying by mass gives heavier fish
    /// a larger velocity change.
    /// </summary>
    void AddJump()
    {
        if (jumpDelay > 0) return;
        Debug.Log("Jump start");
        rigidbody.AddForce((Vector3.up + transform.forward) * Random.Range(0.05f, 0.1f) * rigidbody.mass, ForceMode.Acceleration);
        rigidbody.AddTorque(Vector3.up * Random.Range(0.5f, 1f) * rigidbody.mass, ForceMode.Acceleration);

        BuildSplashJump(new Vector3(transform.position.x, waterHeightPosition, transform.position.z));

        if (animator.runtimeAnimatorController != null)
        {
            animator.SetBool("jump", true);
        }
        jumpDelay = Random.Range(5, 15);
    }

    public void OnEnableFormFishSystem()
    {
    }

    /// <summary>
    /// Does nothing while hooked. Without a zone it requests one and stops. Inside the zone's range
    /// it switches zones, then picks TargetPoint within ±rangeZone of the zone centre on X and Z,
    /// at a depth between the terrain depth under the centre and the surface.
    /// </summary>
    public void RandomNewDstPointFreeMove()
    {
        if (joiner != null) return;

        if (!currentFeedingZone)
        {
            SetNewFeedingZoneDst();
            return;
        }

        if (Vector3.Distance(transform.position, currentFeedingZone.transform.position) < currentFeedingZone.rangeZone)
        {
            SetNewFeedingZoneDst();
        }

        float ded = ProbeDeepWaterToTerrain(currentFeedingZone.transform.position);
        if (currentFeedingZone)
        {
            TargetPoint = new Vector3(currentFeedingZone.transform.position.x + Random.Range(-currentFeedingZone.rangeZone, currentFeedingZone.rangeZone), Random.Range(-ded, 0), currentFeedingZone.transform.position.z + Random.Range(-currentFeedingZone.rangeZone, currentFeedingZone.rangeZone));
        }
        else
        {
            TargetPoint = transform.position + Random.onUnitSphere * 5f;
            TargetPoint = new Vector3(TargetPoint.x, Random.Range(-ded, 0), TargetPoint.z);
        }
    }

    /// <summary>
    /// Ties the fish to the line end with a 1500-strength spring joint. Its maxDistance starts at
    /// the current distance so the fish is not yanked at the bite.
    /// </summary>
    public void JoinFish(Rigidbody joinObject)
    {
        currentJoinObject = joinObject;

        TargetPoint = transform.position;
        Debug.Log("ON FISH HOOK!!!!!!!!!!!!");

        // A joint is added only when none exists; an existing one must already be referenced by
        // joiner.
        if (GetComponent<SpringJoint>() == null)
            joiner = this.transform.gameObject.AddComponent<SpringJoint>();

        joiner.anchor = jointAnchor.localPosition;
        joiner.autoConfigureConnectedAnchor = false;
        joiner.connectedAnchor = Vector3.zero;
        joiner.spring = 1500;

        joiner.maxDistance = Vector3.Distance(jointAnchor.transform.position, currentJoinObject.transform.position);
        joiner.connectedBody = currentJoinObject;

        timeCatch = 0f;


        ShowWaterBubbleFX();

        if (FScriptsHandler.Instance.m_PlayerMain.underWaterCamera)
        {
            OnFishHookUnityEventGlobal?.Invoke(transform);
            OnFishHook?.Invoke(this);
            OnFishHookUnityEvent?.Invoke(this.transform);
        }
    }

    /// <summary>
    /// Removes both joint types, clears the rod's references, restores full stamina, and returns
    /// the bait to the fish's parent with physics and searching re-enabled. Destroy takes effect at
    /// the end of the frame, so joiner is cleared at once.
    /// </summary>
    public void UnJoinFish(bool resetPosition = false)
    {
        SpringJoint springJoint;
        if (TryGetComponent<SpringJoint>(out springJoint))
            Destroy(springJoint);

        ConfigurableJoint springJoint2;
        if (TryGetComponent<ConfigurableJoint>(out springJoint2))
            Destroy(springJoint2);

        joiner = null;


        isTake = false;
        if (currentRod)
        {
            currentRod.takeFish = null;
        }
        if (currentRod)
        {
            currentRod.currentFish = null;
        }
        currentRod = null;
        isGetFish = false;
        currentSearchBaitLure = null;

        currentSearchLure = null;
        currentSearchHook = null;

        fishStamina = fishWeight;

        if (currentBaitLure != null)
        {
            currentBaitLure.transform.SetParent(transform.parent);

            FHook hk;
            if (currentBaitLure.TryGetComponent<FHook>(out hk))
            {
                hk.isLookingDisable = false;
                hk.rigidbody.isKinematic = false;
            }

            FLure lr;
            if (currentBaitLure.TryGetComponent<FLure>(out lr))
            {
                lr.isLookingDisable = false;
                lr.rigidbody.isKinematic = false;
            }

            currentBaitLure = null;
        }

        if (resetPosition)
        {
            transform.position = startPosition;
        }
    }


    /// <summary>
    /// Swaps the spring for a ConfigurableJoint with locked linear motion and free rotation,
    /// teleporting newJoin onto the anchor first so the lock does not snap. Needs currentBaitLure.
    /// </summary>
    public void ReJoin(Rigidbody newJoin)
    {
        if (joiner != null)
            Destroy(joiner);

        joiner = null;

        ConfigurableJoint confi = this.gameObject.AddComponent<ConfigurableJoint>();
        confi.anchor = jointAnchor.localPosition;
        confi.autoConfigureConnectedAnchor = false;
        confi.connectedAnchor = Vector3.zero;
        confi.xMotion = ConfigurableJointMotion.Locked;
        confi.yMotion = ConfigurableJointMotion.Locked;
        confi.zMotion = ConfigurableJointMotion.Locked;
        confi.angularXMotion = ConfigurableJointMotion.Free;
        confi.angularYMotion = ConfigurableJointMotion.Free;
        confi.angularZMotion = ConfigurableJointMotion.Free;

        newJoin.transform.position = jointAnchor.position;
        confi.connectedBody = newJoin;


        currentBaitLure.transform.SetParent(transform.parent);
    }

    /// <summary>
    /// Like ReJoin, but it reuses an existing ConfigurableJoint and does not move newJoin.
    /// </summary>
    public void ReJoinChwytak(Rigidbody newJoin)
    {
        if (joiner != null)
            Destroy(joiner);

        joiner = null;

        ConfigurableJoint confi;
        if (TryGetComponent<ConfigurableJoint>(out confi))
        {
            confi = this.gameObject.GetComponent<ConfigurableJoint>();
        }
        else
        {
            confi = this.gameObject.AddComponent<ConfigurableJoint>();
        }
        confi.anchor = jointAnchor.localPosition;
        confi.autoConfigureConnectedAnchor = false;
        confi.connectedAnchor = Vector3.zero;
        confi.xMotion = ConfigurableJointMotion.Locked;
        confi.yMotion = ConfigurableJointMotion.Locked;
        confi.zMotion = ConfigurableJointMotion.Locked;
        confi.angularXMotion = ConfigurableJointMotion.Free;
        confi.angularYMotion = ConfigurableJointMotion.Free;
        confi.angularZMotion = ConfigurableJointMotion.Free;

        confi.connectedBody = newJoin;

        currentBaitLure.transform.SetParent(transform.parent);
    }


    /// <summary>
    /// Bites a hook or lure only if the fish holds nothing and the rod has neither a currentFish
    /// nor a takeFish. JoinFish runs before the bait is moved to the mouth, so the joint's start
    /// length is taken from the line end's position. Hooks on feeder rods are held 10–20 s before
    /// dropping, other hooks 1–10 s, lures 2–10 s.
    /// </summary>
    public void Take(Transform takeObject)
    {
        if (isTake == true)
        {
            return;
        }

        FHook fHook;
        if (takeObject.TryGetComponent<FHook>(out fHook))
        {
            if (!fHook.currentRod)
            {
                return;
            }
            if (fHook.currentRod.currentFish)
            {
                return;
            }
            if (fHook.currentRod.takeFish)
            {
                return;
            }
            if (Singleton<SaveDataManager>.Instance.SettingsData.IsControllerVibrationEnabled)
                GameManager.Instance.ControllerVibrate(0.5f, 1);
            Debug.Log("Branie Haczyk!!");
            currentRod = fHook.currentRod;
            currentRod.takeFish = this;
            currentBaitLure = fHook.rigidbody;
            Rigidbody endJoinObject = currentRod.fishingLine.currentLineHandler.EndLineRigidbody_0;



            JoinFish(endJoinObject);

            currentBaitLure.transform.SetParent(baitContainer);
            currentBaitLure.detectCollisions = false;
            currentBaitLure.isKinematic = true;
            currentBaitLure.transform.position = jointAnchor.position;
            currentBaitLure.transform.localEulerAngles = fHook.rotationInFishJaw;

            isTake = true;
            isGetFish = false;
            fHook.isLookingDisable = true;
            currentSearchBaitLure = null;
            currentSearchLure = null;
            currentSearchHook = null;
            fHook.transform.localPosition = Vector3.zero;

            if (fHook.currentRod.currentFeeder)
            {
                dropTimer = Random.Range(10f, 20f);
            }
            else
            {
                dropTimer = Random.Range(1f, 10f);
            }
            return;
        }

        FLure fLure;
        if (takeObject.TryGetComponent<FLure>(out fLure))
        {
            Debug.Log("Branie Lure!!");
            if (!fLure.currentRod)
            {
                return;
            }
            if (fLure.currentRod.currentFish)
            {
                return;
            }
            if (fLure.currentRod.takeFish)
            {
                return;
            }
            if (Singleton<SaveDataManager>.Instance.SettingsData.IsControllerVibrationEnabled)
                GameManager.Instance.ControllerVibrate(0.5f, 1);
            currentRod = fLure.currentRod;
            currentRod.takeFish = this;
            currentBaitLure = fLure.rigidbody;
            Rigidbody endJoinObject = currentRod.fishingLine.currentLineHandler.EndLineRigidbody_0;

            JoinFish(endJoinObject);

            currentBaitLure.isKinematic = true;
            currentBaitLure.detectCollisions = false;
            currentBaitLure.transform.position = jointAnchor.position;
            currentBaitLure.transform.localEulerAngles = fLure.rotationInFishJaw;
            currentBaitLure.transform.SetParent(baitContainer);

            isTake = true;
            isGetFish = false;
            fLure.isLookingDisable = true;
            currentSearchBaitLure = null;
            currentSearchLure = null;
            currentSearchHook = null;

            dropTimer = Random.Range(2f, 10f);
        }
    }

    /// <summary>
    /// Line type picks the component: one-segment lines expect an FLure on the taken object, two
    /// and three segments an FHook.
    /// </summary>
    public void ReJoinInOutWater()
    {
        if (currentRod.fishingLine.currentLineHandler.lineType == LineType.OneSegment)
        {
            ReJoin(currentBaitLure.GetComponent<FLure>().fishJoiner);
        }
        if (currentRod.fishingLine.currentLineHandler.lineType == LineType.TwoSegment)
        {
            ReJoin(currentBaitLure.GetComponent<FHook>().fishJoiner);
        }
        if (currentRod.fishingLine.currentLineHandler.lineType == LineType.ThereSegment)
        {
            ReJoin(currentBaitLure.GetComponent<FHook>().fishJoiner);
        }
        currentBaitLure.detectCollisions = true;
        currentBaitLure.isKinematic = false;
        Debug.Log("Out Water rejoin");
    }



    /// <summary>
    /// Casts from the surface (y 0) straight down onto the Terrain layer and returns water depth;
    /// terrain at y -3.2 gives 3.2, and no hit gives 0.
    /// </summary>
    private float ProbeDeepWaterToTerrain(Vector3 probeObject)
    {
        int terrainLayerMask = LayerMask.GetMask("Terrain");

        float output = 0f;

        RaycastHit hitDeep;
        if (Physics.Raycast(new Vector3(probeObject.x, 0f, probeObject.z), -Vector3.up, out hitDeep, float.PositiveInfinity, terrainLayerMask))
        {
            output = hitDeep.distance;
        }

        return output;
    }

    /// <summary>
    /// True when any Terrain-layer surface lies below the point.
    /// </summary>
    private bool ProbeDeepToTerenBottom(Vector3 probeObject)
    {
        int terrainLayerMask = LayerMask.GetMask("Terrain");

        RaycastHit hitDeep;
        if (Physics.Raycast(probeObject, -Vector3.up, out hitDeep, float.PositiveInfinity, terrainLayerMask))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Runs only while the fish is visible; it switches itself off for good when no FScriptsHandler
    /// exists.
    /// </summary>
    void ShowWaterFX()
    {
        if (!m_Renderer.isVisible)
            return;

        if (!isShowWaterFX)
            return;

        if (FScriptsHandler.Instance == null)
        {
            Debug.LogWarning("Warning! Show Water FX can be used beacuse no FScriptHandler on Scene");
            isShowWaterFX = false;
            return;
        }
    }

    /// <summary>
    /// Starts the bubble particles if they are not already emitting; needs colider.
    /// </summary>
    void ShowWaterBubbleFX()
    {
        if (bubbleParticle == null)
        {
            return;
        }
        if (!bubbleParticle.isEmitting)
        {
            bubbleParticle.Play();
        }
        if (waterHeightPosition - colider.bounds.size.y <= transform.position.y)
        {
            if (waterHeightPosition + colider.bounds.size.y > transform.position.y)
            {
                if (!bubbleParticle.isEmitting)
                {
                    bubbleParticle.Play();
                }
            }
        }
    }

    /// <summary>
    /// Spawns a pooled splash at y 0.05 when speed reaches minVelocityMag; index 0 is for fish
    /// under 0.4. Size per axis is 0.1 × speed × scale.x, and the magnitude clamp caps each axis
    /// near 0.577. Example: speed 3 gives 0.3, and speed 10 gives 0.577.
    /// </summary>
    private void BuildSplash(Vector3 contactPosition, float minVelocityMag = 0.5f)
    {
        if (!rigidbody)
            return;

        if (rigidbody.velocity.magnitude < minVelocityMag)
            return;


        Vector3 size = Vector3.one * (0.1f * rigidbody.velocity.magnitude) * transform.localScale.x;

        int objectIndex = 1;

        if (fishWeight < 0.4f)
            objectIndex = 0;
        var newObject = Lean.Pool.LeanPool.Spawn(FScriptsHandler.Instance.waterFishSplash[objectIndex]);
        newObject.transform.position = new Vector3(contactPosition.x, 0.05f, contactPosition.z);

        size = Vector3.ClampMagnitude(size, 1f);
        newObject.transform.localScale = size;
    }

    /// <summary>
    /// Instantiates rather than pools, sizes by vertical speed only, and places the splash at y
    /// 0.2.
    /// </summary>
    private void BuildSplashJump(Vector3 contactPosition)
    {
        Vector3 size = Vector3.one * (0.1f * Mathf.Abs(rigidbody.velocity.y) * transform.localScale.x);
        int objectIndex = 1;

        if (fishWeight < 0.4f)
            objectIndex = 0;


        var newObject = Instantiate(FScriptsHandler.Instance.waterFishSplash[objectIndex]);
        newObject.transform.position = new Vector3(contactPosition.x, 0.2f, contactPosition.z);

        size = Vector3.ClampMagnitude(size, 1f);
        newObject.transform.localScale = size;
    }

    /// <summary>
    /// Near the surface (within a quarter of the bounds diagonal) a splash may spawn at most once
    /// per second, and only at speed 0.75 or more.
    /// </summary>
    void SplashUpdate()
    {
        if (colider == null) return;


        if (isGetFish)
            return;
        Vector3 probePoint = transform.position;
        probePoint.y = 0.05f;

        float fishDeep = colider.bounds.size.magnitude * 0.25f;
        if (transform.position.y > -fishDeep)
        {
            if (lastTimeCreateSplash < Time.time)
            {
                BuildSplash(probePoint, 0.75f);
                lastTimeCreateSplash = Time.time + 1f;
            }
        }
    }

    /// <summary>
    /// Acts only on transitions across y 0, switching drag, gravity and the events. Leaving the
    /// water unhooked drops the bait target and zeroes timeMove so the fish replans when it
    /// re-enters.
    /// </summary>
    void CheckIsWater()
    {
        if (!colider)
        {
            return;
        }
        if (!rigidbody)
        {
            return;
        }
        if (transform.position.y < 0)
        {
            if (!isInWater)
            {
                isInWater = true;
                rigidbody.drag = waterDrag;
                rigidbody.useGravity = false;
                OnInwaterEnter?.Invoke(this);
            }
        }
        else
        {
            if (isInWater)
            {
                isInWater = false;
                rigidbody.drag = normalDrag;
                rigidbody.useGravity = true;
                OnInwaterExit?.Invoke(this);

                if (!joiner)
                {
                    timeMove = 0f;
                    if(currentSearchBaitLure)
                        currentSearchBaitLure = null;
                }
            }
        }
    }

    /// <summary>
    /// A minimum of 0 means any entry into a Water trigger splashes.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        if (col.transform.tag == "Water")
            BuildSplash(this.transform.position, 0f);
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Water")
            BuildSplash(this.transform.position, 0.1f);
    }

    /// <summary>
    /// Skipped for a disabled fish under the old spawner, or when no fish system is assigned.
    /// </summary>
    private void OnDestroy()
    {
        if (fFishSystem == null)
            return;

        if (enabled == false && fFishSystem.isNewSpawnerSystem == false)
            return;

        OnDestroyed?.Invoke(this);
    }
    /// <summary>
    /// Any contact sends the fish back to its last valid position.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        forceToLastValidPosition = true;
    }

    private void OnEnable()
    {
        if (fFishSystem)
            RandomNewDstPointFreeMove();
    }

    /// <summary>
    /// Notifies only fish at or below the surface and removes the position marker.
    /// </summary>
    private void OnDisable()
    {
        if (fFishSystem == null)
            return;

        if (transform.position.y <= 0)
            OnDisabled?.Invoke(this);

        if (firstPoint)
        {
            Destroy(firstPoint.gameObject);
        }
    }

    /// <summary>
    /// Invisible, collider-less sphere created by EnableFish that FreeMoveNew keeps on
    /// lastValidPosition.
    /// </summary>
    private GameObject firstPoint;

    /// <summary>
    /// Activates the fish, seeds lastValidPosition with the current position so the retreat has a
    /// target, and creates the marker.
    /// </summary>
    public void EnableFish()
    {
        gameObject.SetActive(true);

        lastValidPosition = transform.position;

        firstPoint = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        firstPoint.GetComponent<MeshRenderer>().enabled = false;
        Destroy(firstPoint.GetComponent<Collider>());
        firstPoint.transform.localScale = Vector3.one * (0.17f);
        firstPoint.transform.position = lastValidPosition;
    }
}

/*
 * Drives a hook or feeder on the fishing line. Each frame, Update reads the rod's state to freeze
 * water displacement while a fish is caught, lean the hook while it floats, and run an idle timer
 * that can show a hint popup. FixedUpdate raycasts to the bottom to raise a feeder's displacement
 * near the ground, then raises static enter/exit events when the water and ground states change.
 * HideRenderer and ShowRenderer share one cached renderer list, and ShowRenderer also runs when
 * the catch state exits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.Utilities;
using UFS2.Gameplay;
using UnityEngine;
using Random = UnityEngine.Random;

public class FHook : MonoBehaviour
{
    [HideInInspector] public int gameID = -1;

    /// <summary>
    /// Both rigidbody and Rigidbody are filled from the same component in Start; the lower-case
    /// field is the one used by the rotation code.
    /// </summary>
    [HideInInspector] public Rigidbody rigidbody;
    [HideInInspector] public FWaterDisplacement waterDisplacement;
    [HideInInspector] public FRod currentRod;
    /// <summary>
    /// Must be assigned in the Inspector, because Start sets its mass directly.
    /// </summary>
    [Tooltip("Punkt połaczenia z rybą")] public Rigidbody fishJoiner;
    public Transform baitContainer;
    public Vector3 rotationInFishJaw = Vector3.zero;

    /// <summary>
    /// These are static, so every hook shares them and subscribers are not told which hook raised
    /// them. Each one fires only on a state change found in FixedUpdate.
    /// </summary>
    public static event Action OnHookWaterEnter,
        OnHookWaterExit,
        OnFeederWaterEnter,
        OnFeederWaterExit,
        OnFeederGroundEnter,
        OnFeederGroundExit;

    public bool isLookingDisable = false;

    private bool isInWater;

    private float hookTimer = 0f;
    /// <summary>
    /// Works with hookTimer in AddHookNotAcceptedCount. This class only resets it, and the popup
    /// needs it above 5.
    /// </summary>
    public int hookNotAcceptFishCounter = 0;

    private float originalObjectDisplacement;
    private float currentDistanceToBottom;
    /// <summary>
    /// One threshold in meters serves both the ground state and the displacement blend, so entering
    /// and leaving the ground both switch at 1 m.
    /// </summary>
    private float feederLiftDistanceToBottom = 1f;

    private ConfigurableJoint _CfgJoint;

    public ConfigurableJoint CfgJoint
    {
        get => _CfgJoint;
        private set => _CfgJoint = value;
    }

    private Rigidbody _Rigidbody;

    public Rigidbody Rigidbody
    {
        get => _Rigidbody;
        private set => _Rigidbody = value;
    }

    private List<Renderer> hidenRenderers;

    public bool IsFeederOnGround { get; private set; }

    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
        waterDisplacement = GetComponent<FWaterDisplacement>();
        fishJoiner.mass = 0.01f; //ten sam co wedka

        CfgJoint = GetComponent<ConfigurableJoint>();
        Rigidbody = GetComponent<Rigidbody>();

        // Kept so DisplcementController can restore the Inspector value after raising it for a
        // feeder.
        originalObjectDisplacement = waterDisplacement.objectDisplacement;
    }

    void OnEnable()
    {
        // Paired with OnDisable, so re-enabling the hook does not subscribe ShowRenderer twice.
        FishEntityManager.AddTransformCull(this.transform);

        FishCatchState.OnExit += ShowRenderer;
    }

    void OnDisable()
    {
        FishEntityManager.RemoveTransformCull(this.transform);

        FishCatchState.OnExit -= ShowRenderer;
    }

    void Update()
    {
        // currentRod is never set in this class; until it is assigned, Update does nothing, but
        // FixedUpdate still runs.
        if (!currentRod) return;

        waterDisplacement.useSplashes = !currentRod.isThrowing;

        if (currentRod.currentFish) //jesli wyholowana jest ryba to rzutowanie ustaje i mniejsza dynamika ruchu
        {
            waterDisplacement.isFreeze = true;
            AddHookNotAcceptedCount(true);
        }
        else
        {
            waterDisplacement.isFreeze = false;

            if (waterDisplacement.IsInWater)
            {
                // Keeps the yaw and sets roll in degrees from x velocity: velocity.x of 0 gives
                // -1°, and 3 gives 2°. A Slerp factor of deltaTime eases toward it over about a
                // second.
                Quaternion newRotation = Quaternion.Euler(0, rigidbody.transform.localEulerAngles.y,
                    rigidbody.velocity.x - 1);
                rigidbody.rotation = Quaternion.Slerp(rigidbody.rotation, newRotation, Time.deltaTime * 1);

                // Idle time counts only while the hook is in water, no fish is on and the rod is
                // not taking one; every other case resets it.
                if (currentRod.takeFish)
                    AddHookNotAcceptedCount(true);
                else
                    AddHookNotAcceptedCount(false);
            }
            else
                AddHookNotAcceptedCount(true);
        }

        // isLookingDisable is cleared once the rod neither takes nor holds a fish.
        if (!currentRod.takeFish && !currentRod.currentFish && isLookingDisable)
            isLookingDisable = false;
    }

    public void HideRenderer()
    {
        // Hide and Show act on the same cached list, so showing restores exactly the renderers
        // that were enabled at the first call.
        FindEnabledRenderers();

        hidenRenderers.Where(r => r != null).ForEach(r => r.enabled = false);
    }

    public void ShowRenderer()
    {
        FindEnabledRenderers();

        hidenRenderers.Where(r => r != null).ForEach(r => r.enabled = true);
    }

    private void FindEnabledRenderers()
    {
        // The list is built once; renderers added or enabled later are never touched.
        if (hidenRenderers is not null)
            return;

        hidenRenderers = new List<Renderer>();

        // Falls back to this transform and stores it, so baitContainer stays set from then on.
        baitContainer = baitContainer == null ? transform : baitContainer;

        foreach (var renderer in baitContainer.GetComponentsInChildren<Renderer>())
            if (renderer.enabled)
                hidenRenderers.Add(renderer);
    }

    /// <summary>
    /// isInWater starts false, so a hook that is already in water raises enter on its first physics
    /// step. The feeder events ride on the hook's transition only when the rod holds a feeder.
    /// </summary>
    private void FeederInWaterUpdateHandler()
    {
        if (waterDisplacement.IsInWater)
        {
            if (!isInWater)
            {
                isInWater = true;

                OnHookWaterEnter?.Invoke();

                if (currentRod && currentRod.currentFeeder)
                {
                    OnFeederWaterEnter?.Invoke();
                }
            }
        }
        else
        {
            if (isInWater)
            {
                isInWater = false;

                OnHookWaterExit?.Invoke();

                if (currentRod && currentRod.currentFeeder)
                {
                    OnFeederWaterExit?.Invoke();
                }
            }
        }
    }

    private void FeederOnGroundUpdateHandler()
    {
        // Out of water or without a feeder, IsFeederOnGround keeps its last value and no events
        // fire.
        if (waterDisplacement.IsInWater && currentRod && currentRod.currentFeeder)
        {
            if (IsFeederOnGround)
            {
                // Example: a grounded feeder 1.4 m above the bottom fires exit, while a lifted one
                // at 0.8 m fires enter.
                if (currentDistanceToBottom > feederLiftDistanceToBottom)
                {
                    IsFeederOnGround = false;

                    OnFeederGroundExit?.Invoke();
                }
            }
            else
            {
                if (currentDistanceToBottom <= feederLiftDistanceToBottom)
                {
                    IsFeederOnGround = true;

                    OnFeederGroundEnter?.Invoke();
                }
            }
        }
    }

    void FixedUpdate()
    {
        // Must run first, because it refreshes currentDistanceToBottom, which the ground handler
        // reads in the same step.
        DisplcementController();

        FeederInWaterUpdateHandler();
        FeederOnGroundUpdateHandler();
    }

    private void AddHookNotAcceptedCount(bool reset)
    {
        // In Realistic mode, or for a rod that is not the player's current one, nothing changes,
        // not even a reset.
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().GameMode == GameManager.PlayerData.CPlayer.GameMode.Realistic) return;

        if (FScriptsHandler.Instance.m_PlayerMain.currentRod != currentRod) return;

        if (reset)
        {
            hookTimer = 0f;
            hookNotAcceptFishCounter = 0;
        }
        else
        {
            hookTimer += Time.deltaTime;
            // Example: after 300 s of idle water time with the counter at 6, the popup shows and
            // both values restart. With the counter at 5, the timer keeps growing.
            if (hookTimer >= 300f && hookNotAcceptFishCounter > 5)
            {
                hookTimer = 0f;
                hookNotAcceptFishCounter = 0;

                GameManager.Instance.ShowMessagePopup(
                    LanguageManager.Instance.GetText("HOOK_NOT_ACCEPT_FISH_INFO"),
                    FScriptsHandler.Instance.m_Canvas.transform);
            }
        }
    }

    private void DisplcementController()
    {
        // Dynamiczne zwiększanie rozmiaru displacement'u bobbera jeśli znajdzie się w pobliżu terenu
        if (currentRod && !currentRod.currentFishEntity && waterDisplacement.IsInWater)
        {
            const float checkRadius = 10f; // Only changes the bobber displacement if terrain is less or equal to 10 meters below the bobber
            const float yOffset = 1f; // Terrain detection must be performed slightly over bobber

            // Casting from 1 m above with a length of 11 reaches 10 m below the hook. A hit within
            // that upper 1 m gives a negative distance.
            var objPoint = transform.position + Vector3.up * yOffset;


            currentDistanceToBottom = checkRadius; // Default for raycast miss
            if (Physics.Raycast(objPoint, Vector3.down, out var hit, checkRadius + yOffset, LayerMask.GetMask("Terrain", "UnderwaterObject")))
            {
                currentDistanceToBottom = hit.distance - yOffset;
            }

            if (currentRod.currentFeeder)
            {
                // Lerp clamps its factor: 0 m to the bottom gives 10, 0.5 m gives halfway between
                // 10 and the original, and 1 m or more, including a miss, gives the original.
                var displacement = Mathf.Lerp(checkRadius, originalObjectDisplacement, currentDistanceToBottom / feederLiftDistanceToBottom);
                waterDisplacement.objectDisplacement = displacement;
            }
        }
        else
        {
            // Restores the original when there is no rod, a fish entity is on, or the hook is out
            // of water. A non-feeder hook in water keeps whatever value it has.
            waterDisplacement.objectDisplacement = originalObjectDisplacement;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // The ground popup needs the hook out of water, no fish on, more than 5 units of line out,
        // and the hook more than 5 m from the rod.
        if (!waterDisplacement.IsInWater)
        {
            if (!currentRod) return;
            if (!currentRod.fishingLine) return;
            if (!currentRod.fishingLine.currentLineHandler) return;
            if (currentRod.currentFish) return;

            if (currentRod.fishingLine.currentLineHandler.PhisicsLineOut > 5f &&
                Vector3.Distance(transform.position, currentRod.transform.position) > 5f)
            {
                GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("HOOK_ON_THE_GROUND"), FScriptsHandler.Instance.m_Canvas.transform, true);
            }
        }
    }
}

/*
 * Drives a fishing float: each physics step it rescales the buoyancy handed to its water
 * displacement component from the equipped float and weight data and the current submersion depth,
 * moves its box collider in and out of water, and raises shared static enter/exit events on each
 * water-state change. Each frame it also applies player depth changes to the line's second
 * segment, scales a visual child with distance from the line end, and keeps a water drop effect on
 * the surface. At start it may add a point light when the float's material is emissive.
 */
using System;
using Newtonsoft.Json.Bson;
using UnityEngine;
using UltimateWater;
using UFS2.Gameplay;

public class FFloat : MonoBehaviour
{
    [HideInInspector] public Rigidbody rigidbody;
    [HideInInspector] public FWaterDisplacement waterDisplacement;
    [HideInInspector] public FRod currentRod;

    /// <summary>
    /// Base buoyancy, copied to the water displacement at start and rescaled in water by submersion
    /// depth.
    /// </summary>
    public float floatDisplacement;
    BoxCollider collider;
    Vector3 colliderCenterOriginal;
    ConfigurableJoint joint;

    /// <summary>
    /// Depth currently applied as the line's second segment length; newDeepth holds the pending
    /// value compared with it each frame.
    /// </summary>
    public float currentFloatDeepth = 0.2f;
    public float newDeepth = 0.21f;

    /// <summary>
    /// Static, so listeners receive enter and exit from every float instance.
    /// </summary>
    public static event Action OnFloatEnterWater = null;
    public static event Action OnFloatExitWater = null;


    [SerializeField] WaterInteractive waterInteractive = null;
    Transform currentWaterDrop = null;
    /// <summary>
    /// Default used only when no WaterInteractive is set; otherwise replaced by that component's
    /// Multiplier in Start.
    /// </summary>
    float startWaterInteractiveMultiple = 5f;

    [SerializeField] Transform scallingObject = null;

    /// <summary>
    /// Last reported water state, so the events fire only on a change rather than every physics
    /// step.
    /// </summary>
    bool isInWater = false;

    bool destroyDropFx = false;


    /// <summary>
    /// Adds a KWS water interaction component at half strength; called once from Start.
    /// </summary>
    void KW_Interact()
    {
        var sphereCollider = gameObject.AddComponent<KWS.KWS_InteractWithWater>();
        sphereCollider.StrengthMultiplier = 0.5f;
    }

    private void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
        waterDisplacement = GetComponent<FWaterDisplacement>();
        waterDisplacement.objectDisplacement = floatDisplacement;
        collider = GetComponent<BoxCollider>();
        colliderCenterOriginal = collider.center;
        joint = GetComponent<ConfigurableJoint>();
        KW_Interact();

        // Applies the initial depth to the line; this needs the rod to already have a spawned line
        // handler.
        if (currentRod)
            currentRod.fishingLine.currentLineHandler.SetSegmentTwoLenght(currentFloatDeepth);

        if (waterInteractive)
        {
            waterInteractive.enabled = false;
            startWaterInteractiveMultiple = waterInteractive.Multiplier;
        }

        // Surface interaction stays off for the first 3 seconds, after which
        // EnableWaterInteractive turns it back on.
        Invoke(nameof(EnableWaterInteractive), 3f);
        SetUpFluoFloat();
    }
    
    private void OnEnable()
    {
        FishCatchState.OnExit += ShowRenderer;
    }

    private void OnDisable()
    {
        FishCatchState.OnExit -= ShowRenderer;
        // Exit is raised on every disable, whatever isInWater holds.
        OnFloatExitWater?.Invoke();
    }
    
    private void Update()
    {
        if (currentRod)
        {
            // No splashes are produced while the rod is casting.
            waterDisplacement.useSplashes = !currentRod.isThrowing;
        }

        ShowWaterFX();
        SetDeepth();
        Scalling();
    }      

    private void FixedUpdate()
    {
        DisplcementController();

        if (waterDisplacement.IsInWater)
        {
            if (!isInWater)
            {
                OnFloatEnterWater?.Invoke();
                isInWater = true;
            }
        }
        else
        {
            if (isInWater)
            {
                OnFloatExitWater?.Invoke();
                isInWater = false;
            }
        }
    }

    private void OnDestroy()
    {
        if (currentWaterDrop)
            Destroy(currentWaterDrop.gameObject);
    }

    public void HideRenderer()
    {
        Renderer renderer;
        if (TryGetComponent(out renderer))
        {
            renderer.enabled = false;
        }
    }

    public void ShowRenderer()
    {
        Renderer renderer;
        if (TryGetComponent(out renderer))
        {
            renderer.enabled = true;
        }
    }

    void Scalling()
    {
        if (scallingObject == null)
            return;

        if (!currentRod.fishingLine)
            return;

        if (!currentRod.fishingLine.currentLineHandler)
            return;

        if (!currentRod.fishingLine.currentLineHandler.EndLineRigidbody_0)
            return;

        float maxSize = Singleton<SaveDataManager>.Instance.SettingsData.FloatSizeValue;
        float floatDistance = Vector3.Distance(currentRod.fishingLine.currentLineHandler.EndLineRigidbody_0.transform.position, scallingObject.transform.position);


        if (waterInteractive)
        {
            // Ripple strength is inversely proportional to the visual scale: with a base of 5,
            // scale 1 gives 2.5 and scale 2 gives 1.25.
            waterInteractive.Multiplier = startWaterInteractiveMultiple / (scallingObject.localScale.x * 2f); 
        }

        // With the camera underwater the visual snaps back to normal size at once.
        if (Singleton<GameCameraController>.Instance.IsInWater)
        {
            scallingObject.localScale = Vector3.one;
            return;
        }

        if (waterDisplacement.IsInWater&&!currentRod.currentFish)
        {
            // This evaluates to 1 + 0.4 × distance, then is capped at the player's float size
            // setting: 5 units away gives 3, cut to 2 if the setting is 2.
            float scale = 1 + (floatDistance * 0.4f / maxSize * maxSize);
            scale = Mathf.Clamp(scale, 0, maxSize);

            // Grows toward the target by at most 5 units of scale per second, and shrinks back to
            // 1 at 10 per second when out of water or a fish is on.
            scallingObject.localScale = Vector3.MoveTowards(scallingObject.localScale, Vector3.one * scale, Time.deltaTime * 5f);
        }
        else
        {
            scallingObject.localScale = Vector3.MoveTowards(scallingObject.localScale, Vector3.one, Time.deltaTime * 10f);
        }

    }

    void EnableWaterInteractive()
    {
        if (waterInteractive)
        {
            waterInteractive.enabled = true;
        }
    }

    /// <summary>
    /// Only acts once a rod and weight are attached.
    /// </summary>
    void DisplcementController()
    {
        if (!currentRod)
            return;

        if (!currentRod.currentWeight)
            return;

        if (waterDisplacement.IsInWater)
        {
            // Indices for the float, bait and weight equipped in this rod's slot; any unknown item
            // (negative index) leaves displacement and collider untouched this step.
            int currentFloatIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Float, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentRod.indexOfslot].ffloat.ID);
            int currentBaitIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Bait, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentRod.indexOfslot].bait.ID);
            int currentWeightIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Weight, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentRod.indexOfslot].weight.ID);

            if (currentFloatIndex < 0 || currentBaitIndex < 0 || currentWeightIndex < 0)
                return;

            GameManager.GameFloats currnetGameFloat = GameManager.Instance.gameFloats[currentFloatIndex];
            GameManager.GameBaits currentGameBaits = GameManager.Instance.gameBaits[currentBaitIndex];
            GameManager.GameWeights currnetGameWeight = GameManager.Instance.gameWeights[currentWeightIndex];

            // A float whose displacement is below the weight's weight gets a neutral depth of 10
            // instead of 0.05, so it stays in the low-buoyancy branch much deeper.
            float objectDepthByNeutral = 0.05f;
            if (currnetGameFloat.displacement < ((currentGameBaits.weight * 0) + currnetGameWeight.weight))
            {
                objectDepthByNeutral = 10f;
            }

            float displacement = floatDisplacement;
            // Example with floatDisplacement 0.1 and neutral 0.05: depth 0.025 gives t 0.5 and
            // 0.15; depth 0.525 gives t 0.5 between 0.3 and 1.0, so 0.65. Zero or negative base
            // values skip this scaling.
            if (displacement > 0)
            {
                if (waterDisplacement.depth > objectDepthByNeutral)
                {
                    float t = Mathf.InverseLerp(objectDepthByNeutral, 1f, waterDisplacement.depth);
                    displacement = Mathf.Lerp(displacement * 3, displacement * 10, t);
                }
                else
                {
                    float t = Mathf.InverseLerp(0, objectDepthByNeutral, waterDisplacement.depth);
                    displacement = Mathf.Lerp(0, displacement * 3, t);
                }
            }

            // Final buoyancy is bounded to -1..10 before being handed to the displacement
            // component.
            displacement = Mathf.Clamp(displacement, -1, 10);
            waterDisplacement.objectDisplacement = displacement;

            Vector3 velo = rigidbody.velocity;
            // When nearly still (under 1 unit/s) and terrain below is nearer than the set depth,
            // the collider shifts 0.07 forward; ProbeDeep returns 0 when nothing is hit, which
            // also triggers the shift.
            if (velo.magnitude < 1f && ProbeDeep(transform) < currentFloatDeepth)
                collider.center = new Vector3(0, colliderCenterOriginal.y, 0.07f);
            else
                collider.center = new Vector3(0, colliderCenterOriginal.y, 0f);
        }
        else
        {
            // Out of water the collider centre is placed half its height from the joint anchor
            // toward the float's origin, keeping only the y component.
            Vector3 anchor = joint.anchor;
            Vector3 dir = -anchor.normalized;
            float halfHight = collider.size.y / 2;

            Vector3 newPos = anchor + dir * halfHight;
            collider.center = new Vector3(0, newPos.y, 0);
        }
    }

    float ProbeDeep(Transform probeObject)
    {

        // Only the Terrain layer counts; the straight-down distance is returned, or 0 if nothing
        // is hit.
        int layerMask = LayerMask.GetMask("Terrain");

        float depth = 0f;
        RaycastHit hit;
        if (Physics.Raycast(probeObject.transform.position, -Vector3.up, out hit, Mathf.Infinity, layerMask))
        {
            depth = hit.distance;
        }

        return depth;
    }

    void SetDeepth()
    {
        if (currentRod == null)
            return;

        if (!currentRod.currentHook)
            return;

        // Depth changes are ignored with no hook, once more than 2 units of line are out, or with
        // a fish on.
        if (currentRod.fishingLine.currentLineHandler.PhisicsLineOut > 2f)
            return;

        if (currentRod.currentFish)
            return;

        // Applies the value set on an earlier frame, so input changes reach the line one frame
        // later.
        if (newDeepth != currentFloatDeepth)
        {
            currentRod.fishingLine.currentLineHandler.SetSegmentTwoLenght(newDeepth);
            currentFloatDeepth = newDeepth;
        }

        if (InputManager.isDeepthFloatUp)
        {
            // Steps of 0.1 m within 0.15..2.5 m; each change is stored in the slot's float save
            // data and shown in a popup.
            newDeepth += 0.1f;
            newDeepth = Mathf.Clamp(newDeepth, 0.15f, 2.5f);
            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentRod.indexOfslot].ffloat.lastSetGroundValue = newDeepth;
            GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("SET_FLOAT_DEEPTH_TO") + newDeepth.ToString("F2") + " m", FScriptsHandler.Instance.m_Canvas.transform, true, true);
        }

        if (InputManager.isDeepthFloatDown)
        { 
            newDeepth -= 0.1f;
            newDeepth = Mathf.Clamp(newDeepth, 0.15f, 2.5f);
            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentRod.indexOfslot].ffloat.lastSetGroundValue = newDeepth;
            GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("SET_FLOAT_DEEPTH_TO") + newDeepth.ToString("F2") + " m", FScriptsHandler.Instance.m_Canvas.transform, true, true);
        }

        // Scroll adjusts by 0.02 m per unit only when the Leeder selector is active and time is
        // not stopped; e.g. 0.20 with one notch up becomes 0.22.
        if (FScriptsHandler.Instance.m_HudManager.selectorRodSetting == HudManager.SelectorRodSetting.Leeder && (Input.mouseScrollDelta.y != 0f && Time.timeScale != 0f))
        {
            newDeepth += Input.mouseScrollDelta.y * 0.02f;
            newDeepth = Mathf.Clamp(newDeepth, 0.15f, 2.5f);
            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentRod.indexOfslot].ffloat.lastSetGroundValue = newDeepth;
            GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("SET_FLOAT_DEEPTH_TO") + newDeepth.ToString("F2") + " m", FScriptsHandler.Instance.m_Canvas.transform, true, true);
        }
    }

    void DestroyDelayFxDrop()
    {
        if (!currentWaterDrop)
            return;

        Destroy(currentWaterDrop.gameObject);
        // Resetting the flag lets a later drop effect be scheduled for removal again.
        destroyDropFx = false;
    }

    void ShowWaterFX()
    {
        // The water surface is taken as y = 0: within 0.1 of it the drop effect follows the
        // float's x and z on the surface.
        float probeFloatWater = 0 - transform.position.y;

        if (probeFloatWater < 0.1f && probeFloatWater > -0.1f)
        {               
            if (currentWaterDrop)
            {
                Vector3 dropperPos = new Vector3(transform.position.x, 0, transform.position.z);
                currentWaterDrop.position = dropperPos;
            }
        }
        else
        {
            if (currentWaterDrop)
            {
                // The flag makes sure only one delayed removal is scheduled while the float stays
                // away from the surface.
                if (!destroyDropFx)                
                    Invoke(nameof(DestroyDelayFxDrop), 4f);

                destroyDropFx = true;
            }
        }
    }

    void SetUpFluoFloat()
    {
        if (scallingObject == null)
            return;

        Renderer renderer = scallingObject.GetComponentInChildren<Renderer>();
        if (renderer == null) 
            return;

        var material = renderer.material;
        // A light is added only for materials with emission enabled and an emission colour whose
        // strongest channel is at least 0.2.
        if (material == null || !material.IsKeywordEnabled("_EMISSION")) 
            return;

        if (material.GetColor("_EmissionColor").maxColorComponent < 0.2f)
            return;

        // A green-tinted, shadowless point light with a range of 1, placed at the float's origin
        // as its child.
        var lightObj = new GameObject("FluoLight");
        lightObj.transform.SetParent(transform);
        lightObj.transform.localPosition = Vector3.zero;

        var light = lightObj.AddComponent<Light>();
        light.type = LightType.Point;
        light.range = 1f;
        light.intensity = 2f;
        light.color = new Color(0.6f, 1f, 0.3f);
        light.bounceIntensity = 0f;
        light.shadows = LightShadows.None;
    }
}

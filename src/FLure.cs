/*
 * Controls a lure during the retrieve. Each frame, Update turns the lure toward its horizontal
 * travel and wobbles it, keeps the water-drop effect at the surface, and sorts its motion into a
 * MoveType using smoothed speed factors and a one-second settle delay. percentEfficacy measures
 * how long that settled type has matched LureMoveType. While a fish is fighting, displacement
 * freezes and fishJoiner is active, and the fight-state events turn all colliders off and back on.
 * FixedUpdate raises static water enter/exit events when the state changes, and CheckBaitEfficacy
 * decides a take only by tutorial state and distance from the rod.
 */
using UFS2.Gameplay;
using UnityEngine;

public class FLure : HookBaitLureBase
{
    public static FLure CurrentLure;

    /// <summary>
    /// The values MoveTypeController produces; None also marks a lure that is above water or near
    /// the rod.
    /// </summary>
    public enum MoveType
    {
        None,
        PowolnyWleczony,
        Wleczony,
        Opadający,
        PowolnyOpadający
    }

    [HideInInspector] public int gameID = -1;
    public Vector3 rotationInFishJaw = Vector3.zero;
    /// <summary>
    /// The retrieve this lure rewards: percentEfficacy climbs only while currentMoveType equals it.
    /// </summary>
    public MoveType LureMoveType = MoveType.Wleczony;
    [HideInInspector] public Rigidbody rigidbody;
    [HideInInspector] public FWaterDisplacement waterDisplacement;
    [HideInInspector] public FRod currentRod;
    [Tooltip("Punkt połaczenia z rybą")] public Rigidbody fishJoiner;
    public Transform hook;
    Vector3 hookPositionStart;

    /// <summary>
    /// Static and shared by every lure; OnLureExitWater also fires from OnDisable.
    /// </summary>
    public static event System.Action OnLureEnterWater, OnLureExitWater;

    public bool isLookingDisable = false;

    private bool isInWater;
    [Tooltip("maksymalny kąt odchylenia przynetu przy sciaganiu, rotacja w osi Y")]
    public float rotateVeloMaxAngle = 10;
    [Tooltip("predkosc odchylenia przynetu przy sciaganiu, rotacja w osi Y")]
    public float rotateVeloMaxSpeed = 3f;

    Animator animator;

    /// <summary>
    /// Starts at 3 and sizes the trigger sphere in Start. CheckBaitEfficacy later overwrites it
    /// with 51, but the sphere keeps the radius it got in Start.
    /// </summary>
    float takeRange = 3;

    /// <summary>
    /// Ranges from 0 to 1, rising while the settled move type matches LureMoveType and falling
    /// otherwise.
    /// </summary>
    [HideInInspector] public float percentEfficacy;
    [HideInInspector] public MoveType currentMoveType;
    MoveType newMoveType;

    /// <summary>
    /// Time that the candidate move type has differed from the current one.
    /// </summary>
    float delayMoveTypeTimer;
    float moveTowardsFactor;
    float moveUpperFactor;

    ConfigurableJoint cfgJoint;

    public ConfigurableJoint CfgJoint => cfgJoint;

    public Rigidbody LineConnector => cfgJoint.connectedBody;

    Transform currentWaterDrop;

    Vector3 lastPos;
    Rigidbody lastConnectedBody;
    float rotateVelo;
    bool destroyDropFx;

    void Start()
    {
        // Stored so Update can pin the hook back to this offset every frame.
        if (hook)
            hookPositionStart = hook.localPosition;

        rigidbody = GetComponent<Rigidbody>();
        waterDisplacement = GetComponent<FWaterDisplacement>();
        animator = GetComponent<Animator>();

        cfgJoint = GetComponent<ConfigurableJoint>();

        if (fishJoiner)
        {
            FixedJoint fj = fishJoiner.GetComponent<FixedJoint>();
            // Only an unconnected FixedJoint is wired: to the parent's Rigidbody if it has one,
            // otherwise to this lure's own.
            if (fj && !fj.connectedBody)
            {
                if (fj.transform.parent.GetComponent<Rigidbody>())
                    fj.connectedBody = fj.transform.parent.GetComponent<Rigidbody>();

                else
                    fj.connectedBody = transform.GetComponent<Rigidbody>();
            }
        }

        // Adds a trigger sphere sized by takeRange, which is 3 at this point.
        SetupSphereCollider();
    }

    private void OnEnable()
    {
        // Fight start turns off colliders and water displacement. Fight end, or any fish spitting
        // out a bait, brings them back.
        FishFightState.OnEnter += DisableColliders;
        FishFightState.OnExit += EnableColliders;
        FishEntity.OnPostSpitOutBait += EnablePhysics;
        UFS2.Gameplay.FishEntityManager.AddTransformCull(this.transform);        
    }

    private void OnDisable()
    {
        FishFightState.OnEnter -= DisableColliders;
        FishFightState.OnExit -= EnableColliders;        
        FishEntity.OnPostSpitOutBait -= EnablePhysics;

        FishEntityManager.RemoveTransformCull(this.transform);

        // Fires even if the lure was out of water. isInWater keeps its value, so re-enabling the
        // lure in water raises no enter event.
        OnLureExitWater?.Invoke();
    }

    void Update()
    {
        RotationToVelocity();
        ShowWaterFX();
        MoveTypeController();

        // fishJoiner is active, and displacement frozen, only while some fish is in a fight.
        if (FishEntity.CurrentFishInFight)//jesli wyholowana jest ryba to rzutowanie ustaje i mniejsza dynamika ruchu
        {
            waterDisplacement.isFreeze = true;
            fishJoiner.gameObject.SetActive(true);
        }
        else
        {
            waterDisplacement.isFreeze = false;
            fishJoiner.gameObject.SetActive(false);
        }

        // Undoes any drift of the hook child every frame.
        if (hook)
            hook.localPosition = hookPositionStart;

        if (FishEntity.CurrentFishInFight && isLookingDisable)
            isLookingDisable = false;

        // The animator is driven by speed only below y 0.2; RotationToVelocity zeroes it above
        // that.
        if(animator && transform.position.y < 0.2f && animator.runtimeAnimatorController !=null)
        {
            animator.SetFloat("Speed", rigidbody.velocity.magnitude);
        }
    }

    void FixedUpdate()
    {
        // Events fire only on a change of state; isInWater starts false.
        if (waterDisplacement.IsInWater)
        {
            if (!isInWater)
            {
                isInWater = true;

                OnLureEnterWater?.Invoke();
            }
        }
        else
        {
            if (isInWater)
            {
                isInWater = false;

                OnLureExitWater?.Invoke();
            }
        }
    }

    private void EnablePhysics(FishEntity fish)
    {
        // Clears every rigidbody constraint and turns collisions back on, whichever fish spat out
        // its bait.
        rigidbody.constraints = RigidbodyConstraints.None;
        rigidbody.detectCollisions = true;
        EnableColliders();
    }

    private void DisableColliders()
    {
        waterDisplacement.IsEnabled = false;

        // This also covers the trigger sphere added by SetupSphereCollider.
        foreach (var col in gameObject.GetComponentsInChildren<Collider>())
            col.enabled = false;

    }

    private void EnableColliders()
    {
        waterDisplacement.IsEnabled = true;

        foreach (var col in gameObject.GetComponentsInChildren<Collider>())
            col.enabled = true;
    }

    private void RotationToVelocity()
    {
        if (!waterDisplacement)
            return;

        // Above world y 0.02, the lure turns freely under physics; above 0.2, its animation speed
        // is also set to zero.
        if (transform.position.y > 0.02f)
        {
            if (transform.position.y > 0.2f && animator)
            {
                animator.SetFloat("Speed", 0f);
            }

            rigidbody.freezeRotation = false;
            return;
        }

        if (currentRod.fishingLine.linelenghtDiferent <= 0) // jeżeli kręcona jest u wędki to nie obsługujemy rotacji
            return;

        var velo = new Vector3(rigidbody.velocity.x, 0, rigidbody.velocity.z);

        // Faces horizontal travel with a Slerp factor of speed × 5 × deltaTime. At 60 fps, 2 m/s
        // turns about 17% of the way per frame, and it snaps fully at 12 m/s.
        if (velo != Vector3.zero)
        {
            Quaternion newRotation = Quaternion.LookRotation(velo, Vector3.up);
            transform.rotation = Quaternion.Slerp(transform.rotation, newRotation,
                rigidbody.velocity.magnitude * 5 * Time.deltaTime);
        }

        //rotacja przynety w przeciwnym kierunku wsunięcia od ruchu wędki
        if (rotateVeloMaxAngle > 0)
            rotateVelo = rotateVeloMaxAngle * (1 - Mathf.PingPong(Time.time * (rigidbody.velocity.normalized.magnitude * rotateVeloMaxSpeed), 2));
        else if (rotateVeloMaxAngle == 0)
            rotateVelo = Time.time * (rigidbody.velocity.normalized.magnitude * rotateVeloMaxSpeed);// szybkiee w jednym kierunku

        // rotateVelo is a per-frame rotation step. The normalized magnitude is 1 while moving, so
        // PingPong sweeps 0 to 2 and the step swings between +max and -max; with max 10 and speed
        // 3, one full swing takes 4/3 s. With max 0, the step is Time.time × speed and keeps
        // growing. A negative max leaves the previous step.
        if (rigidbody.velocity.magnitude > 0)
        {
            if (rotateVeloMaxAngle == 0)
            {
                transform.Rotate(Vector3.forward, rotateVelo);
            }
            else
            {
                // The side force scales with the same signed step, so it changes direction with
                // the wobble.
                transform.Rotate(Vector3.up, rotateVelo);
                // ewentualnie dodanie siły w przepciwnym kierunku obrotu
                rigidbody.AddForce(transform.right * rotateVelo, ForceMode.Acceleration);
            }
        }
    }

    private void MoveTypeController()
    {
        // Uses the same water query as ShowWaterFX; the lure counts as above water once it is 0.1
        // over the level.
        GameWaterSystem.FindWaterLevelAtLocation(transform.position,
                out float waterLevel);

        // Within 5 m of the rod, everything resets to None and zero, so no efficacy builds near
        // the rod.
        if (transform.position.y > waterLevel + 0.1f ||
            Vector3.Distance(currentRod.transform.position, transform.position) < 5f)
        {
            moveTowardsFactor = 0f;
            moveUpperFactor = 0f;
            percentEfficacy = 0f;

            currentMoveType = MoveType.None;
            newMoveType = MoveType.None;
            return;
        }

        float moveY = (Mathf.Abs(rigidbody.velocity.x) + Mathf.Abs(rigidbody.velocity.z)) / 2; //podpowierzchniowy
        // The horizontal factor moves toward 1.5 × the mean of |vx| and |vz| at 0.5 per second.
        // For example, vx 0.4 and vz 0 give a target of 0.3, which takes about 0.6 s to reach from
        // 0.
        moveTowardsFactor = Mathf.MoveTowards(moveTowardsFactor, Mathf.Clamp01(moveY * 1.5f), Time.deltaTime * 0.5f);

        float moveUp = -rigidbody.velocity.y;// powierzchniowy
        // Sinking speed drives the second factor; for example, vy -0.2 gives a target of 0.26.
        moveUpperFactor = Mathf.MoveTowards(moveUpperFactor, Mathf.Clamp01(moveUp * 1.3f), Time.deltaTime * 0.5f);

        // Branches are tested in order, so 0.01 to 0.1 counts as slow dragging. A horizontal
        // factor of exactly 1 matches none and gives None, and the sinking types need the
        // horizontal factor at or below 0.01.
        if (moveTowardsFactor > 0.01f && moveTowardsFactor < 0.5f)
            newMoveType = MoveType.PowolnyWleczony;
        else if (moveTowardsFactor >= 0.5f && moveTowardsFactor < 1.0f)
            newMoveType = MoveType.Wleczony;
        else if (moveTowardsFactor <= 0.1f)
        {
            if (moveUpperFactor > 0f && moveUpperFactor < 0.4f)
                newMoveType = MoveType.PowolnyOpadający;
            else if (moveUpperFactor >= 0.4f && moveUpperFactor < 0.8f)
                newMoveType = MoveType.Opadający;
            else
                newMoveType = MoveType.None;
        }
        else
            newMoveType = MoveType.None;

        // Compares the settled type, not this frame's candidate. Rising at 0.4 per second it fills
        // in 2.5 s; falling at 0.2 per second it empties in 5 s.
        if (currentMoveType == LureMoveType)
            percentEfficacy = Mathf.MoveTowards(percentEfficacy, 1f, Time.deltaTime * 0.4f);
        else
            percentEfficacy = Mathf.MoveTowards(percentEfficacy, 0f, Time.deltaTime * 0.2f);

        // A candidate must differ for more than 1 s of total time. The timer is cleared only on a
        // switch, so short differences add up.
        if (newMoveType != currentMoveType)
        {
            delayMoveTypeTimer += Time.deltaTime;
            if (delayMoveTypeTimer > 1f)
            {
                currentMoveType = newMoveType;
                delayMoveTypeTimer = 0f;
            }
        }
    }

    /// <summary>
    /// Returns true in a tutorial, false within 5 m of the rod, and true otherwise. The range and
    /// efficacy figures only feed the log lines.
    /// </summary>
    public bool CheckBaitEfficacy(float distanceToFish) // distance to fish - odleglość od ryby do przynety 
    {
        if (TutorialManager.Instance)
            return true;

        float playerSkillBonus = 0;

        GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Bait, gameID);
        int baitEfficacy = 100;
        // The 10% skill takes precedence over the 5% one.
        if (Singleton<SaveDataManager>.Instance.HasCurrentPlayerSkill(GameManager.Skills.attractive_player_10p)) playerSkillBonus = 0.1f;
        else if (Singleton<SaveDataManager>.Instance.HasCurrentPlayerSkill(
                     GameManager.Skills.attractive_player_5p)) playerSkillBonus = 0.05f;

        float distanceToRod = Vector3.Distance(currentRod.transform.position, transform.position);
        if (distanceToRod < 5) // jeżeli zbyt blisko wędki
            return false;

        float bonusDistance = Mathf.Clamp((12f - distanceToRod) * 10f, 0, 50);


        float currentEfficacy = baitEfficacy;
        currentEfficacy = baitEfficacy;

        // With efficacy 100 this gives 51, or 56.1 in the log with the 10% skill.
        takeRange = 1 + (currentEfficacy * 0.5f); // domyślny
        var rand = Random.Range(0, 1);

        Debug.Log("Bait efficacy range: " + (takeRange + (takeRange * playerSkillBonus)) +
                  " Bait current efficacy > rand: " + currentEfficacy + "/" + rand);

        if (takeRange + (takeRange * playerSkillBonus) < distanceToFish)
            Debug.Log("Lure distans is too high");
        if (rand < currentEfficacy)
            Debug.Log("Lure efficacy is too low");

        return true;
    }

    private void DestroyDelayFxDrop()
    {
        if (!currentWaterDrop)
            return;

        Destroy(currentWaterDrop.gameObject);
        // Clearing the flag lets a later exit from the surface band schedule another removal.
        destroyDropFx = false;
    }

    private void ShowWaterFX()
    {
        GameWaterSystem.FindWaterLevelAtLocation(transform.position, out float waterLevel);

        float distance = waterLevel - transform.position.y;

        // Within 0.1 of the water level, the drop follows the lure at y 0. Once outside, its
        // removal is scheduled 4 s later, and destroyDropFx stops it being scheduled twice.
        if (distance < 0.1f && distance > -0.1f) //vfx do wody przy wyciąganiu przynety
        {
            if (currentWaterDrop)
                currentWaterDrop.position = new Vector3(transform.position.x, 0, transform.position.z);
        }
        else
        {
            if (currentWaterDrop && !destroyDropFx)
            {
                Invoke("DestroyDelayFxDrop", 4);
                destroyDropFx = true;
            }
        }
    }

    void SetupSphereCollider()
    {
        SphereCollider sphereCollider = gameObject.AddComponent<SphereCollider>();
        sphereCollider.enabled = true;
        sphereCollider.radius = takeRange;
        sphereCollider.isTrigger = true;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (!waterDisplacement.IsInWater)
        {
            if (!currentRod) return;
            if (!currentRod.fishingLine) return;
            if (!currentRod.fishingLine.currentLineHandler) return;
            if (currentRod.currentFish) return;

            // Unlike the hook, there is no check on distance from the rod: more than 5 units of
            // line out is enough.
            if (currentRod.fishingLine.currentLineHandler.PhisicsLineOut > 5f)
            {
                GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("HOOK_ON_THE_GROUND"), FScriptsHandler.Instance.m_Canvas.transform, true);
            }
        }
    }

    private void OnDestroy()
    {
        // The drop effect is a separate object, so it is removed along with the lure.
        if (currentWaterDrop)
            Destroy(currentWaterDrop.gameObject);
    }
}

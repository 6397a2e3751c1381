/*
 * Runs a hooked fish's fight. Enter joins the fish body to the end of the fishing line and pins
 * the hidden lure or hook to the fish's jaw anchor, and Exit undoes all of that. Each Execute
 * first decides whether the fish lets go (SpitOutHandler), then applies the speed cap and the
 * three-yank line cut for heavy fish, and moves the fish through FightBehaviourHandler or
 * BaitBehaviourHandler. Both handlers call StaminaHandler, HandleLine and HandleFishAnimator, so
 * FightTime, Stamina01, WeightTugging and line tension feed back into each other every frame. Once
 * isSpitoutBite is set, Execute does nothing more until Exit.
 */
using System.Collections.Generic;
using UFS2.Gameplay;
using UFS2.ScriptableObjects;
using UnityEngine;

public class FishFightState : IState
{
    /// <summary>
    /// Seconds after Enter before an unhooked fish gets its first take check. Bait adds 3.5 s, so a
    /// bait's first check comes at 8.5 s.
    /// </summary>
    static float takeTimeAmount = 5f;
    /// <summary>
    /// Seconds a hooked fish may go without positive line tension before it spits the bait.
    /// </summary>
    static float spitOutBaitTimeThresholdWhenNoTension = 15;

    FishEntity entity;
    FHook bait;
    FLure lure;
    FRod rod;
    /// <summary>
    /// Absolute Time.time of the next take check. Each bait attempt moves it 2 s later.
    /// </summary>
    float takeTime;
    /// <summary>
    /// Remaining take checks for bait, set to 3 on Enter. The check that brings it to 0 spits the
    /// bait.
    /// </summary>
    float baitTakeAttempts;
    bool isStrikeEnter;
    bool isSpitoutBite;
    /// <summary>
    /// HandleLine refreshes this whenever tension is positive, and SpitOutHandler compares it
    /// against spitOutBaitTimeThresholdWhenNoTension.
    /// </summary>
    float lastTimeWhenTensionApplied;
    
    /// <summary>
    /// Wiggle cycle: wigglingActive lasts 1 s, then wigglingCooldown lasts 3 s. wigglingTimer holds
    /// the end time of the current phase.
    /// </summary>
    float wigglingTimer;
    float wigglingAmount;
    bool wigglingActive;
    bool wigglingCooldown;

    /// <summary>
    /// Heading passed to MoveInDirection during a fight. It is replaced only when changeTime has
    /// passed.
    /// </summary>
    Vector3 moveDirection;
    float changeTime;

    /// <summary>
    /// Yank tracking for fish heavier than 100. yankTimer ends the 2 s cooldown after each counted
    /// yank, and only Enter resets yankCount.
    /// </summary>
    float yankTimer;
    int yankCount;
    bool yankCooldown;

    /// <summary>
    /// Rigidbodies the hook and lure joints were connected to before being pinned to the fish.
    /// SettingBait and SettingLure restore them on release.
    /// </summary>
    Rigidbody defaultBaitBody;
    Rigidbody defaultLurebody;

    /// <summary>
    /// These events are static, so subscribers hear them from every fish in any fight.
    /// </summary>
    public static event System.Action OnEnter;
    public static event System.Action OnExit;
    public static event System.Action OnFishCanTake;
    public static event System.Action OnFishStrikeEnter;
    public static event System.Action OnFishYank;

    bool isTimerCanChange => changeTime < Time.time;
    /// <summary>
    /// Both a point 0.25 above the fish's pivot and the jaw anchor must be underwater. If either is
    /// above the surface, the fish counts as out of water.
    /// </summary>
    bool isInWater => GameWaterSystem.IsPositionUnderWater(entity.transform.position + (Vector3.up * 0.25f)) && GameWaterSystem.IsPositionUnderWater(entity.JointAnchor.position);
    /// <summary>
    /// Speed cap from move speed over drag. For example, MoveSpeed 4 and drag 2 give a cap of 2.
    /// </summary>
    float velocityLimit => entity.MoveSpeed / entity.Physics.Rbody.drag;

    /// <summary>
    /// Layers the obstacle rays in RaycastForObstacles can hit.
    /// </summary>
    LayerMask obstacleMask = LayerMask.GetMask("Default", "Terrain", "UnderwaterObject", "Bridges");

    public FishFightState(FishEntity entity)
    {
        this.entity = entity;
    }

    /// <summary>
    /// Raises the fish body mass to 15 for the fight (Exit sets it back to 1), registers the fish
    /// with the rod, and joins it to the line's end rigidbody at the scaled jaw anchor. It reads
    /// rod.fishingLine, so rod must be assigned first, as Enter does.
    /// </summary>
    void ConnectFishToLine(Rigidbody rb)
    {
        entity.Physics.Rbody.mass = 15f;
        entity.SetCurrentFishInFight(rod);

        var lineRbody = rod.fishingLine.currentLineHandler.EndLineRigidbody;

        entity.Physics.AttachFishToBody(lineRbody, entity.GetJointAnchorPositionScaled);
    }
    /// <summary>
    /// Clears lure, bait and rod, then takes the lure or hook from LureTarget, checking for a lure
    /// first. If neither component is present, all three stay null. It then resets every per-fight
    /// timer and counter, disables the AI and makes the fish's colliders solid.
    /// </summary>
    public void Enter()
    {
        OnEnter?.Invoke();
        bait = null;
        this.lure = null;
        rod = null;

        if (entity.LureTarget.TryGetComponent<FLure>(out var lure))
        {
            this.lure = lure;
            this.rod = lure.currentRod;

            ConnectFishToLine(lure.rigidbody);

            SettingLure(lure, true);
            
        }
        else if (entity.LureTarget.TryGetComponent<FHook>(out var _bait))
        {
            bait = _bait;
            this.rod = _bait.currentRod;
                        
            ConnectFishToLine(_bait.rigidbody);

            SettingBait(_bait, true);
        }

        // For example, entering at Time.time 100 gives a first take check at 105 for a lure and at
        // 108.5 for bait.
        takeTime = Time.time + takeTimeAmount;
        if (bait) takeTime += 3.5f;

        baitTakeAttempts = 3;

        isStrikeEnter = false;
        isSpitoutBite = false;

        lastTimeWhenTensionApplied = Time.time;

        moveDirection = entity.transform.forward;
        // Set to now so the first DirectionChangeHandler call may pick a heading at once.
        changeTime = Time.time;

        entity.MoveSpeed = entity.Data.MoveMaxSpeed;
        entity.Target = null;

        // Colliders are solid during the fight. SpitOutBait turns them back into triggers.
        SetCollidersTrigger(false);
        entity.SetAIEnabled(false);
        entity.ResetRotate();
        
        entity.Physics.ResetTail();
        // Starts at the full active tugging force to match the Stamina01 of 1 set below.
        entity.WeightTugging = FScriptsHandler.Instance.fishFightData.GetTuggingForceActiveFight(entity);

        entity.FightTime = 0f;
        entity.Stamina01 = 1f;

        yankTimer = Time.time;
        yankCount = 0;
        yankCooldown = false;

        if (Singleton<SaveDataManager>.Instance.SettingsData.IsControllerVibrationEnabled)
        {
            GameManager.Instance.ControllerVibrate(0.5f, 1);
        }
    }


    public void Execute()
    {
        if (entity.IsCatched) return;

        SpitOutHandler();

        // After a spit-out, the rest of the fight logic is skipped every frame until the state is
        // exited.
        if (isSpitoutBite) return;

        VelocityLimitHandler();
        EnterStrike();

        // The hidden lure or hook is moved to the jaw anchor each frame so it travels with the
        // fish.
        if (lure)
        {
            lure.transform.position = entity.JointAnchor.position;
        }
        if (bait)
        {
            bait.transform.position = entity.JointAnchor.position;
        }

        if (lure)
        {
            FightBehaviourHandler();
        }

        // An unhooked fish on bait fights only if it is Aggressive or PassivePredator; other types
        // keep following the bait through BaitBehaviourHandler. Once hooked, every type fights.
        if (bait)
        {
            if (!entity.IsHooked)
            {
                if (entity.Data.BehaviourType == FishBehaviourType.Aggressive || entity.Data.BehaviourType == FishBehaviourType.PassivePredator)
                {
                    FightBehaviourHandler();
                }
                else
                {
                    BaitBehaviourHandler();
                }
            }
            else
            {
                FightBehaviourHandler();
            }          
        }
    }

    /// <summary>
    /// Reattaches and shows the lure or hook and restores the fish body to mass 1, gravity on and
    /// both drags 1. It also removes the speed cap by setting -1, resets animator values, clears
    /// IsHooked and zeroes line tension. LastCatchTime is stamped with the exit time.
    /// </summary>
    public void Exit()
    {
        if (lure) SettingLure(lure, false);
        if (bait) SettingBait(bait, false);

        OnExit?.Invoke();

        var body = entity.Physics.Rbody;
        body.mass = 1;
        body.useGravity = true;
        body.angularDrag = 1;
        body.drag = 1;

        entity.Physics.ResetTail();
        entity.Physics.VelocityLimit = -1f;

        entity.SetAnimatorFloat("AngularVelocityY", 0f);
        entity.SetAnimatorFloat("speed", 0f);
        entity.SetAnimatorBool("jump", false);
        entity.SetIKAndAnimatorLayers(0f);

        entity.IsHooked = false;

        entity.LastCatchTime = Time.time; 

        if(rod && rod.fishingLine)
        {
            rod.fishingLine.CurrentLineTension = 0f;
        }
    }

    /// <summary>
    /// Each check returns on a match, in this order: the fish can no longer fight; a hooked fish
    /// has had no tension for 15 s; an unhooked fish's take time has passed. For bait entered at
    /// t=0, checks at 8.5, 10.5 and 12.5 s each invoke OnFishCanTake and nudge the fish, and the
    /// third one leaves 0 attempts and spits the bait. A lure spits on its first check at 5 s.
    /// </summary>
    void SpitOutHandler()
    {
        if (isSpitoutBite)
        {
            return;
        }
        // bait spit out
        if (!entity.IsCanFight)
        {
            SpitOutBait();
            return;
        }
        if (entity.IsHooked && lastTimeWhenTensionApplied + spitOutBaitTimeThresholdWhenNoTension < Time.time)
        {
            SpitOutBait();
            return;
        }

        if (!entity.IsHooked && takeTime < Time.time)
        {
            if (bait && baitTakeAttempts > 0)
            {
                OnFishCanTake?.Invoke();

                baitTakeAttempts--;
                takeTime += 2;

                // The impulse nudge goes randomly down, right or left relative to LureTarget.
                var testDirections = new Vector3[] { -entity.LureTarget.up, entity.LureTarget.right, -entity.LureTarget.right };
                var dir = testDirections[Random.Range(0, testDirections.Length)];
                entity.Physics.MoveInDirection(dir, 10, 15, Time.deltaTime, ForceMode.Impulse);

                if (baitTakeAttempts <= 0)
                {
                    SpitOutBait();
                }
            }

            if (lure)
            {
                SpitOutBait();
            }
        }
        
    }

    /// <summary>
    /// Sets the physics speed cap every frame. Only fish with Data.Weight above 100 can yank. A
    /// velocity over 2.5 times the cap counts once, and then no further yank is counted for 2 s.
    /// The third counted yank cuts the line. With a cap of 2, only speeds over 5 count.
    /// </summary>
    void VelocityLimitHandler()
    {
        entity.Physics.VelocityLimit = velocityLimit;

        if (entity.Data.Weight > 100)
        {
            if (yankCooldown)
            {
                if (Time.time > yankTimer)
                {
                    yankCooldown = false;
                }
            }
            else
            {
                if (entity.Physics.Rbody.velocity.magnitude > velocityLimit * 2.5f)
                {
                    yankCount++;
                    yankTimer = Time.time + 2f;
                    yankCooldown = true;
                    if (yankCount >= 3)
                    {
                        rod.CutLine(true);
                        OnFishYank?.Invoke();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Calls the entity's own SpitOutBait and turns colliders back into triggers. It vibrates the
    /// controller if the fish was not caught and vibration is enabled. It then sets isSpitoutBite
    /// so SpitOutHandler and Execute stop.
    /// </summary>
    void SpitOutBait()
    {
        entity.SpitOutBait();
        SetCollidersTrigger(true);

        if (!entity.IsCatched)
        {
            if(Singleton<SaveDataManager>.Instance.SettingsData.IsControllerVibrationEnabled)
            {
                GameManager.Instance.ControllerVibrate(0.5f, 1);
            }
        }

        isSpitoutBite = true;
    }

    /// <summary>
    /// Raises OnFishStrikeEnter once per fight, on the first Execute where the fish is hooked. Only
    /// Enter clears isStrikeEnter.
    /// </summary>
    void EnterStrike()
    {
        if (!entity.IsHooked || isStrikeEnter)
        {
            return;
        }
        isStrikeEnter = true;

        OnFishStrikeEnter?.Invoke();
    }


    /// <summary>
    /// Stamina falls linearly from 1 to 0 as FightTime reaches the fight time from fishFightData,
    /// and tugging blends from the weak force to the active force along with it. For example,
    /// FightTime 30 of 60 gives stamina 0.5 and tugging halfway between weak and active. At 0
    /// stamina the exhausted force is used instead, capped at 90.
    /// </summary>
    void StaminaHandler()
    {
        entity.Stamina01 = 1 - Mathf.Clamp01(entity.FightTime / FScriptsHandler.Instance.fishFightData.GetFightTime(entity));

        float activeTugging = FScriptsHandler.Instance.fishFightData.GetTuggingForceActiveFight(entity);
        float weakTugging = FScriptsHandler.Instance.fishFightData.GetTuggingForceWeakFight(entity);
        float exhaustedTugging = FScriptsHandler.Instance.fishFightData.GetTuggingForceExhausted(entity);
        entity.WeightTugging = Mathf.Lerp(weakTugging, activeTugging, entity.Stamina01);

        if (entity.Stamina01 <= 0)
        {
            entity.WeightTugging = exhaustedTugging;
            entity.WeightTugging = Mathf.Min(entity.WeightTugging, 90f);
        }
    }

    /// <summary>
    /// Being out of water or facing an obstacle pulls the next heading change to within 0.2 s. When
    /// the timer runs out, the cases are taken in order: out of water with a clear path, dive
    /// straight down for 0.5 to 1 s; an obstacle, take the escape direction, which is zero if none
    /// was found; otherwise, a random direction relative to the m_PlayerMain transform, held for 3
    /// to 7 s.
    /// </summary>
    void DirectionChangeHandler()
    {
        Vector3 alleyEscapeDirection = GetAlleyEscapeDirection(out var directionChangeNeeded, out var escapeFound);

        if (!isInWater || directionChangeNeeded)
        {
            changeTime = Mathf.Min(changeTime, Time.time + 0.2f);
        }
       
        if (!isTimerCanChange)
        {
            return;
        }

        if (!isInWater && !directionChangeNeeded)
        {
            ChangeTime(0.5f, 1f);
            moveDirection = -Vector3.up;
            return;
        }

        if (directionChangeNeeded)
        {
            ChangeTime();
            moveDirection = alleyEscapeDirection;
            return;
        }

        ChangeTime();

        // Candidates come from the m_PlayerMain axes: two back-diagonals, forward, two
        // front-diagonals and both sides. Up-forward and down-forward are added only when the fish
        // is more than 6 units away.
        var t = FScriptsHandler.Instance.m_PlayerMain.transform;
        var forward = t.forward;
        var right = t.right;
        var up = t.up;
        var distance = Vector3.Distance(t.position, entity.transform.position);

        List<Vector3> dirList = new List<Vector3>
        {
            right + -forward,
            -right + -forward,
            forward,
            right + forward,
            -right + forward,          
            right,
            -right
        };

        if (distance > 6)
        {
            dirList.Add(up + forward);
            dirList.Add(-up + forward);
        }
        var index = Random.Range(0, dirList.Count);
        moveDirection = dirList[index];
    }

    /// <summary>
    /// Keeps the fish's joint length equal to the line paid out and sets tension to twice
    /// GetTension of WeightTugging. Any positive tension refreshes lastTimeWhenTensionApplied. With
    /// reel drag under 1 and tension above the reel's pull force, SetRopeLenght gets a length
    /// scaled by the excess: tension 25 over a pull force of 20 gives a factor of 0.5, so the
    /// length is MoveSpeed × deltaTime × 0.5.
    /// </summary>
    void HandleLine()
    {
        FRod frod = FScriptsHandler.Instance.m_PlayerMain.currentRod;
        FFishingLine line = rod.fishingLine;

        float reelingDrag = rod.currentReel.reelingDrag;
        float linePullForce = rod.currentReel.LinePullingForce;

        entity.Physics.SetJointDistance(line.currentLineHandler.ObiLineOut);

        line.CurrentLineTension = line.GetTension(entity.WeightTugging) * 2;

        if (line.CurrentLineTension > 0)
        {
            lastTimeWhenTensionApplied = Time.time;

            if (reelingDrag < 1 && line.CurrentLineTension > linePullForce)
            {
                float dif = Mathf.Clamp01((line.CurrentLineTension - linePullForce) / 10f);
                float length = entity.MoveSpeed * Time.deltaTime * dif;
                line.currentLineHandler.SetRopeLenght(length, rod); 
            }
        }
    }

    /// <summary>
    /// Wiggling starts when the fish is out of water or its joint is under tension. It lasts 1 s,
    /// then a 3 s cooldown must pass before it can start again. The animator speed moves at 4 units
    /// per second toward 1.7 times the move-speed animation while wiggling, and toward the plain
    /// value otherwise. The jump flag is on whenever the fish is out of water.
    /// </summary>
    void HandleFishAnimator(bool jaw = false)
    {
        if (wigglingCooldown)
        {
            if (Time.time > wigglingTimer)
            {
                wigglingActive = false;
                wigglingCooldown = false;
            }
        }
        else
        {
            if (wigglingActive)
            {
                if (Time.time > wigglingTimer)
                {
                    wigglingActive = false;
                    wigglingCooldown = true;
                    wigglingTimer = Time.time + 3;
                }
            }
            else
            {
                if (!isInWater || entity.Physics.IsJointTension)
                {
                    wigglingActive = true;
                    wigglingCooldown = false;
                    wigglingTimer = Time.time + 1;
                }
            }
        }
        
        wigglingAmount = Mathf.MoveTowards(wigglingAmount, wigglingActive ? entity.GetMoveSpeedAnimation() * 1.7f : entity.GetMoveSpeedAnimation(), Time.deltaTime * 4);
        entity.SetAnimatorFloat("AngularVelocityY", 0f);
        entity.SetAnimatorFloat("speed", wigglingAmount);
        entity.SetAnimatorBool("jump", !isInWater);
        entity.SetAnimatorBool("jaw", jaw);
    }

    /// <summary>
    /// The fish swims along LureTarget's forward with the jaw animation on. Its speed eases toward
    /// 40% of its current value at up to 1 unit per second, so the target keeps shrinking frame by
    /// frame. For example, MoveSpeed 2 aims at 0.8.
    /// </summary>
    void BaitBehaviourHandler()
    {
        StaminaHandler();

        moveDirection = entity.LureTarget.forward;

        float newMoveSpeed = Mathf.MoveTowards(entity.MoveSpeed, entity.MoveSpeed * 0.4f, Time.deltaTime);
        float rotateSpeed = 3;
        entity.MoveSpeed = newMoveSpeed;

        entity.Physics.MoveInDirection(moveDirection, entity.MoveSpeed, rotateSpeed, Time.deltaTime, ForceMode.Acceleration);

        HandleLine();
        HandleFishAnimator(true);
    }

    /// <summary>
    /// Advances FightTime, which drains stamina. Speed is lerped by stamina from 70% of
    /// Data.MoveSpeed up to MoveMaxSpeed, but once stamina reaches 0 it drops to 30% of
    /// Data.MoveSpeed. The controller vibrates while linelenghtDiferent exceeds 0.8.
    /// </summary>
    void FightBehaviourHandler()
    {
        entity.FightTime += Time.deltaTime;
        StaminaHandler();
        DirectionChangeHandler();

        float newMoveSpeed = Mathf.Lerp(entity.Data.MoveSpeed * 0.7f, entity.Data.MoveMaxSpeed, entity.Stamina01);
        if(entity.Stamina01 <= 0)
        {
            newMoveSpeed = entity.Data.MoveSpeed * 0.3f;
        }
        float rotateSpeed = 3;
        entity.MoveSpeed = newMoveSpeed;
        entity.Physics.MoveInDirection(moveDirection, entity.MoveSpeed, rotateSpeed, Time.deltaTime, ForceMode.Acceleration);

        HandleLine();
        HandleFishAnimator();
        if (rod.fishingLine.linelenghtDiferent > 0.8f)
        {
            if (Singleton<SaveDataManager>.Instance.SettingsData.IsControllerVibrationEnabled)
            {
                GameManager.Instance.ControllerVibrate(0.5f, 1);
            }
        }

    }

    /// <summary>
    /// Casts five rays: straight ahead, and forward tilted up, down, right and left. With no hit it
    /// returns forward and reports that no change is needed. On a hit it builds nine candidates
    /// around the direction from the hit point to the fish: that direction itself, plus four turned
    /// 30° and four turned 70° from it, spaced 90° apart around it. The first clear candidate is
    /// returned. If all are blocked, zero is returned with directionChangeNeeded still true.
    /// </summary>
    Vector3 GetAlleyEscapeDirection(out bool directionChangeNeeded, out bool escapeFound)
    {
        var stepDir = Vector3.zero;
        directionChangeNeeded = true; // true = need change dirction, false = no change
        escapeFound = false;

        var fishTransform = entity.transform;
        var fishRight = fishTransform.transform.right;
        var fishUp = fishTransform.transform.up;
        var forward = fishTransform.transform.forward;

        var dirList = new List<Vector3>()
        {
            forward,
            (fishUp + forward).normalized,
            (-fishUp + forward).normalized,
            (fishRight + forward).normalized,
            (-fishRight + forward).normalized
        };

        bool obstacleFound = false;
        Vector3 obstacleNormal = Vector3.zero;
        Vector3 obstaclePoint = Vector3.zero;

        foreach (var dir in dirList)
        {
            if (RaycastForObstacles(dir, out obstacleNormal, out obstaclePoint))
            {
                obstacleFound = true;
                break;
            }
        }

        if (obstacleFound)
        {
            directionChangeNeeded = true;

            var directionOppositeObstacle = (fishTransform.position - obstaclePoint).normalized;
            // Up is the helper axis unless the away direction is almost vertical, where the cross
            // product would be near zero. In that case right is used.
            var asisDir = Mathf.Abs(Vector3.Dot(directionOppositeObstacle, Vector3.up)) < 0.99f ? Vector3.up : Vector3.right;
            var perpendicular = Vector3.Cross(asisDir, directionOppositeObstacle).normalized;

            void add30and70deg(List<Vector3> lst)
            {
                void addRotatedDirections(float angle)
                {
                    for (int step = 0; step < 4; step++)
                    {
                        var newDir = directionOppositeObstacle;

                        newDir = Quaternion.AngleAxis(angle, perpendicular) * newDir;
                        newDir = Quaternion.AngleAxis(90 * step, directionOppositeObstacle) * newDir;
                        newDir.Normalize();

                        lst.Add(newDir);
                    }
                }

                addRotatedDirections(30f);
                addRotatedDirections(70f);
            }

            dirList.Clear();

            dirList.Add(directionOppositeObstacle);
            add30and70deg(dirList);

            // Sorted by descending dot product with forward, so the smallest turn is tried first.
            dirList.Sort((a, b) => (Vector3.Dot(forward, b).CompareTo(Vector3.Dot(forward, a))));

            foreach (var checkingDir in dirList)
            {
                if (!RaycastForObstacles(checkingDir, out var _, out var _))
                {
                    stepDir = checkingDir;
                    directionChangeNeeded = true;
                    escapeFound = true;
                    break;
                }
            }
        }
        else
        {
            stepDir = forward;
            directionChangeNeeded = false;
            escapeFound = true;
        }

        if (!escapeFound)
        {
            Debug.Log($"Fish fight rotation return zero");
        }

        return stepDir;
    }

    /// <summary>
    /// GetComponentsInChildren covers colliders on the fish and its active children.
    /// </summary>
    void SetCollidersTrigger(bool value)
    {
        foreach(var col in entity.GetComponentsInChildren<Collider>())
        {
            col.isTrigger = value;
        }
    }
    /// <summary>
    /// By default changeTime lands a random 3 to 7 s ahead.
    /// </summary>
    void ChangeTime(float min = 3f, float max = 7f)
    {
        changeTime = Time.time + Random.Range(min, max);
    }
    /// <summary>
    /// Checks for obstacles in the specified direction from the entity.
    /// </summary>
    /// <param name="direction">The direction to cast the ray.</param>
    /// <param name="hitNormal">The normal of the surface hit by the raycast, if any.</param>
    /// <param name="hitPoint">The point of impact of the raycast, if any.</param>
    /// <param name="originBackwardOffset">Offset behind the fish to reduce chance of hard collider being closer than hittable obstacle.</param>
    /// <returns>True if the raycast hits an obstacle; otherwise, false.</returns>
    bool RaycastForObstacles(Vector3 direction, out Vector3 hitNormal, out Vector3 hitPoint, float originBackwardOffset = 0.2f)
    {
        // Create a backward offset in the opposite direction of 'direction'
        var origin = -direction * originBackwardOffset + entity.transform.position;

        // Additional safety distance to check further than it's expected.
        var jointDistance = Vector3.Distance(entity.JointAnchor.position, entity.transform.position) + originBackwardOffset + 0.5f;

        // For a jaw anchor 0.3 from the pivot, the ray length is 0.3 + 0.2 + 0.5 = 1.
        bool hit = Physics.Raycast(origin, direction, out var hitInfo, jointDistance, obstacleMask);

        if (hit)
        {
            // Store the normal of the surface hit, useful for calculating bounce directions.
            hitNormal = hitInfo.normal;
            // Store the exact point where the raycast hit, useful for placing objects or further calculations.
            hitPoint = hitInfo.point;

            return hit;
        }
        else
        {
            // On a miss, both outputs are zero vectors.
            hitNormal = Vector3.zero;
            hitPoint = Vector3.zero;

            return hit;
        }
    }

    /// <summary>
    /// With true, records the joint's connected body and hides the hook. It passes the fish's
    /// velocity to that body and detaches it, then makes the hook kinematic with no collider or
    /// joint collisions. The hook is anchored at the fish's scaled jaw anchor, and gravity on the
    /// line's end rigidbody is turned off. With false it reverses these steps, moving the hook to
    /// the saved body only if one exists.
    /// </summary>
    void SettingBait(FHook bait, bool isJoinedToFish)
    {
        var lineFromRod = bait?.currentRod?.fishingLine?.currentLineHandler?.EndLineRigidbody;

        if (isJoinedToFish)
        {
            defaultBaitBody = bait.CfgJoint.connectedBody;

            bait.HideRenderer();
            bait.rigidbody.rotation = entity.JointAnchor.rotation;

            bait.CfgJoint.connectedBody.velocity = entity.Physics.Rbody.velocity;
            bait.CfgJoint.connectedBody = null;
            bait.GetComponent<Collider>().enabled = false;
            bait.Rigidbody.isKinematic = true;
            bait.CfgJoint.enableCollision = false;
            bait.CfgJoint.autoConfigureConnectedAnchor = false;
            bait.CfgJoint.connectedAnchor = entity.GetJointAnchorPositionScaled;

            if (lineFromRod)
            {
                lineFromRod.useGravity = false;
            }
        }
        else
        {
            bait.ShowRenderer();
            bait.CfgJoint.connectedBody = defaultBaitBody;
            bait.GetComponent<Collider>().enabled = true;
            bait.Rigidbody.isKinematic = false;
            bait.CfgJoint.enableCollision = true;
            bait.CfgJoint.autoConfigureConnectedAnchor = false;
            bait.CfgJoint.connectedAnchor = Vector3.zero;
            if (defaultBaitBody)
            {
                bait.transform.position = defaultBaitBody.position;
            }

            if (lineFromRod)
            {
                lineFromRod.useGravity = true;
            }
        }
    }

    /// <summary>
    /// Applies the same pinning and release as SettingBait to a lure, always moving it back to the
    /// saved body on release.
    /// </summary>
    void SettingLure(FLure lure, bool isJoinedToFish)
    {
        var lineFromRod = lure.currentRod.fishingLine.currentLineHandler.EndLineRigidbody;

        if (isJoinedToFish)
        {
            defaultLurebody = lure.CfgJoint.connectedBody;

            lure.HideRenderer();
            lure.CfgJoint.connectedBody.velocity = entity.Physics.Rbody.velocity;
            lure.rigidbody.rotation = entity.JointAnchor.rotation;
            lure.CfgJoint.connectedBody = null;
            lure.GetComponent<Collider>().enabled = false;
            lure.rigidbody.isKinematic = true;
            lure.CfgJoint.enableCollision = false;
            lure.CfgJoint.autoConfigureConnectedAnchor = false;
            lure.CfgJoint.connectedAnchor = entity.GetJointAnchorPositionScaled;

            lineFromRod.useGravity = false;
        }
        else
        {
            lure.ShowRenderer();
            lure.CfgJoint.connectedBody = defaultLurebody;
            lure.GetComponent<Collider>().enabled = true;
            lure.rigidbody.isKinematic = false;
            lure.CfgJoint.enableCollision = true;
            lure.CfgJoint.autoConfigureConnectedAnchor = false;
            lure.CfgJoint.connectedAnchor = Vector3.zero;
            lure.transform.position = defaultLurebody.position;

            lineFromRod.useGravity = true;
        }

    }

}

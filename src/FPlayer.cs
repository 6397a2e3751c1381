/*
 * Runs the first-person angler each frame. Update copies input into the FirstPersonController and
 * hands rods over through CheckAndConnectRod. It then drives, in a fixed order, the avatar's arms,
 * casting, the underwater camera, splashes, the flashlight, fish picking, the angler view and the
 * keep-above-water check. Last, it scales movement and look speed by GetReelingForce and
 * GetPlayerHandPower. Casting has two phases: while a cast button is held a Prepare method builds
 * power, and on release the matching Throw method fires once, because throwMode records which cast
 * was armed. A completed pick raises OnFishPicked, which PickFishEvent handles by attaching the
 * line according to fish weight.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static GameManager;
using Obvious.Soap;
using UFS2.Gameplay;

public class FPlayer : MonoBehaviour
{
    /// <summary>
    /// Used here only by SetMouseCursor for cursor locking. Per-frame look sensitivity and hand
    /// mode are driven on firstPersonController.m_MouseLook instead.
    /// </summary>
    [SerializeField] private UnityStandardAssets.Characters.FirstPerson.MouseLook m_MouseLook;
    private CharacterController characterController;

    [Space]
    public ThrowMode throwMode;
    /// <summary>
    /// Base land speeds. Start overwrites both initial values with the controller's own walk and
    /// run speeds before Update first scales them.
    /// </summary>
    [HideInInspector] private float walkingSpeed = 1f;
    private float runningSpeed = 2f;
    /// <summary>
    /// Cast cooldown in seconds. It counts down in Update only while the rod is not throwing, both
    /// Prepare methods refuse to charge while it is above zero, and it is set back to 2 after a far
    /// throw or a rejected near throw. Its starting value of 2 also blocks casting for the first
    /// two seconds after a rod is held.
    /// </summary>
    private float throwDelay = 2f;
    /// <summary>
    /// In-water speeds are assigned to the controller directly each frame, without the smoothing
    /// and reeling-force scaling used on land.
    /// </summary>
    private float walkSpeedInWater = 1.7f;
    private float runSpeedInWater = 2.5f;
    public FishingMode fishingMode = FishingMode.Automatic;
    public Camera m_Camera;
    public Transform CameraTransform;
    public Camera m_EagleCamera;
    /// <summary>
    /// True once PutLineToLeftHandHelper has parented a line connector to the hand, and false again
    /// after OutLineFromLeftHandHelper. PrepareNearThrow builds near-cast power only while this is
    /// true, and ThrowNear rejects a cast when it is false.
    /// </summary>
    private bool isLeftHandConnectLine;
    /// <summary>
    /// Makes OnPlayerFirstUpdate fire once, on the first Update that runs after no SceneLoader
    /// instance remains.
    /// </summary>
    private bool _PlayerFirstUpdate = false;
    /// <summary>
    /// Guards IsFishCanTaken_OnValueChanged so a second true value does not restart the pick timer;
    /// FishCatchPanel_OnFishKeepGlobal clears it.
    /// </summary>
    private bool isPickingFish = false;
    public static event System.Action OnChangeCameraToUnderwater;
    public static event System.Action OnChangeCameraOutUnderwater;
    public static event System.Action OnPlayerFirstUpdate;
    /// <summary>
    /// PickFishHandler and Timer report pick progress as a 0 to 1 fraction. ResetTimer instead
    /// passes the raw fishTakeTime, which is 0 or 0.01 at that point.
    /// </summary>
    public static event System.Action<float> OnFishPicking;
    public static event System.Action OnFishPicked;
    public static event System.Action<FPlayer> OnThrowFar;
    public static event System.Action<FPlayer> OnThrowNear;
    public static event System.Action<FPlayer> OnRodJam;

    /// <summary>
    /// Positions from the previous physics step; FixedUpdate differences against them to get player
    /// and boat velocity for the movement animation.
    /// </summary>
    private Vector3 lastPlayerPos;
    private Vector3 lastBoatPos;

    public Transform FirstPersonCharacter;
    public GameObject flashLight;
    public UnityStandardAssets.Characters.FirstPerson.FirstPersonController firstPersonController;

    [HideInInspector] public bool isZoom;
    /// <summary>
    /// Captured from the main camera in Start.
    /// </summary>
    [HideInInspector] public float lastCameraFov;

    #region Hands Connected / Rod 
    public FullBodyAvatar fullBodyAvatar;
    public FRod assignRod;
    [HideInInspector] public FRod currentRod;
    [HideInInspector] public Chwytak currentChwytak;

    /// <summary>
    /// Resolves the avatar lazily, so callers reached before Start still get a camera point instead
    /// of a null reference on the field.
    /// </summary>
    public Transform CameraPivot
    {
        get
        {
            if (fullBodyAvatar == null)
            {
                fullBodyAvatar = FullBodyAvatar.GetAvatar();
            }

            return fullBodyAvatar.CameraPoint;
        }
    }
    /// <summary>
    /// Same lazy lookup as CameraPivot. Most code here goes through this property, while
    /// FixedUpdate and CheckAndConnectRod read the field, which Start assigns.
    /// </summary>
    public FullBodyAvatar FullBodyAvatar
    {
        get
        {
            if (fullBodyAvatar == null)
            {
                fullBodyAvatar = FullBodyAvatar.GetAvatar();
            }

            return fullBodyAvatar;
        }
    }

    #endregion

    #region PickFish
    /// <summary>
    /// Shared Soap variables. This class sets the throw flags and power while a cast is charged or
    /// released, and other components can observe them.
    /// </summary>
    [SerializeField] private BoolVariable IsThrowFarPreparing;
    [SerializeField] private BoolVariable IsThrowFar;
    [SerializeField] private BoolVariable IsThrowNearPreparing;
    [SerializeField] private BoolVariable IsThrowNear;
    [SerializeField] private FloatVariable ThrowPower;
    /// <summary>
    /// Gate for fish picking. PickFishHandler and HandsAnimation read it, and
    /// FishEntity_OnPreSpitOutBait clears it.
    /// </summary>
    [SerializeField] private BoolVariable isFishCanTaken;
    [SerializeField] private Vector3Variable player_CurrentPosition;
    /// <summary>
    /// x is the fish weight at which the slowdown reaches its full amount and y is that full
    /// amount. GetReelingForce and GetPlayerHandPower feed weight / x as the Lerp fraction, so fish
    /// heavier than x give exactly y.
    /// </summary>
    [SerializeField] private Vector2Variable fishMaxWeightToHandsPower;
    /// <summary>
    /// Values act as weight thresholds in FishEntity.Weight units. PickFishEvent compares with
    /// "&lt;", while the angler-view code casts them to int and compares with "&gt;=".
    /// </summary>
    public enum FishSize
    {
        VerySmall = 1,
        Small = 6,
        Medium = 35,
        Big = 100,
    };

    public enum FishingMode
    {
        Manual = 0,
        Automatic = 1,
        SurfCasting = 2,
        None = -1,
    }

    /// <summary>
    /// Records which cast is being prepared. Each Throw method returns at once unless throwMode
    /// matches its own cast, so releasing a button that was never armed does nothing.
    /// </summary>
    public enum ThrowMode
    {
        None = 0,
        Near = 1,
        Far = 2,
    }

    /// <summary>
    /// Seconds that pull-up has been held on a takeable fish. MoveTowards in PickFishHandler caps
    /// it at fishTakeTimeTarget, so about two seconds of holding completes a pick.
    /// </summary>
    private float fishTakeTime = 0f;
    private float fishTakeTimeTarget => 2f;
    /// <summary>
    /// Last position where the player stood at least 0.1 above the water surface, or where no water
    /// was found. PreventWalkUnderWaterHandler moves the player back here.
    /// </summary>
    private Vector3 lastSafeLandPosition;
    #endregion


    void Start()
    {
        // Hides the cursor for first-person play.
        GameManager.Instance.SetMouseCurrsor(false);
        m_Camera = Camera.main;
        m_EagleCamera.enabled = false;
        // The main camera is the active view until the underwater camera replaces it.
        currentCameraView = m_Camera;

        characterController = GetComponent<CharacterController>();
        firstPersonController = GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();

        FScriptsHandler.Instance.AffectDisplaySetting();
        FScriptsHandler.Instance.AffectGraphicsSetting();
        FScriptsHandler.Instance.AffectControlsSetting();
        FScriptsHandler.Instance.AffectPostProccesingFromSettings();

        // These base speeds must be read before Update first runs, because Update lerps the
        // controller's speeds every frame and would otherwise feed its own output back in as the
        // base.
        walkingSpeed = firstPersonController.m_WalkSpeed;
        runningSpeed = firstPersonController.m_RunSpeed;
        lastCameraFov = m_Camera.fieldOfView;


        fullBodyAvatar = FullBodyAvatar.GetAvatar();
        fullBodyAvatar.transform.SetParent(transform);
        // Parents the avatar under the player one unit below the player's origin.
        fullBodyAvatar.transform.SetLocalPositionAndRotation(new Vector3(0, -1f, 0), Quaternion.identity);
        // PlayerSexIndex 0 maps to true.
        fullBodyAvatar.SetGender(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSexIndex == 0);
        // Hidden in first-person view. It is shown again while the underwater camera or the angler
        // view is active.
        fullBodyAvatar.ShowHead(false);

        // Mouse look rotates the player body and the avatar's camera point instead of a camera of
        // its own.
        firstPersonController.cameraTransform = CameraPivot;
        firstPersonController.m_MouseLook.Init(transform, CameraPivot);

        InputManager.isHeadFlashLight = false;
        flashLight.SetActive(false);
        // The flashlight is zeroed on the camera point so it follows the view's pitch and yaw.
        flashLight.transform.SetParent(fullBodyAvatar.CameraPoint);
        flashLight.transform.SetLocalPositionAndRotation(Vector3.zero, Quaternion.identity);

        RandomizeSpawnPointInMultiplayer();
    }

    void Update()
    {
        // While any SceneLoader instance exists, nothing below runs, including the first-update
        // event.
        if (Singleton<SceneLoader>.Instance != null)
            return;

        if (!_PlayerFirstUpdate)
        {
            OnPlayerFirstUpdate?.Invoke();
            _PlayerFirstUpdate = true;
        }

        firstPersonController.horizontal = InputManager.movementAxis.x;
        firstPersonController.vertical = InputManager.movementAxis.y;
        firstPersonController.isJumping = InputManager.isJumping;
        firstPersonController.isRuning = InputManager.isRunning;
        // Hand mode comes from the controller setup of the current player profile, reread every
        // frame.
        firstPersonController.m_MouseLook.ControllerHandMode = GameManager.Instance._playerData.Player[GameManager.Instance._playerData.currentPlayerProfileIndex].controllerSetup;

        // Publishes the position to the shared Vector3 variable for other components.
        player_CurrentPosition.Value = transform.position;

        // Rod handover runs first so every handler below sees the rod placed in hand this frame.
        CheckAndConnectRod();
        HandsAnimation();
        ThrowInput();
        UnderWaterCameraControler();
        DetectWaterStep();
        FlashlightHandler();

        PickFishHandler();
        ViewAnglerHandler();
        PreventWalkUnderWaterHandler();

        if (firstPersonController.isWater)
        {
            firstPersonController.m_WalkSpeed = walkSpeedInWater;
            firstPersonController.m_RunSpeed = runSpeedInWater;
        }
        else
        {
            // Moves the speed toward base × GetReelingForce by a fraction of deltaTime × 8 each
            // frame. For example, with a base of 1.5 and force 0.5 the target is 0.75, and at 60
            // fps each frame covers about 13% of the remaining gap.
            firstPersonController.m_WalkSpeed = Mathf.Lerp(firstPersonController.m_WalkSpeed, walkingSpeed * GetReelingForce(), Time.deltaTime * 8f );
            firstPersonController.m_RunSpeed = Mathf.Lerp(firstPersonController.m_RunSpeed, runningSpeed * GetReelingForce(), Time.deltaTime * 8f );
        }

        // Look speed is the saved sensitivity times GetPlayerHandPower, smoothed the same way as
        // walking speed, so a heavy fish on a tight line slows turning.
        firstPersonController.m_MouseLook.XSensitivity = Mathf.Lerp(firstPersonController.m_MouseLook.XSensitivity, Singleton<SaveDataManager>.Instance.SettingsData.MouseSensitivityValue * GetPlayerHandPower(), Time.deltaTime * 8f);
        firstPersonController.m_MouseLook.YSensitivity = Mathf.Lerp(firstPersonController.m_MouseLook.YSensitivity, Singleton<SaveDataManager>.Instance.SettingsData.MouseSensitivityValue * GetPlayerHandPower(), Time.deltaTime * 8f);
        
        // With no rod in hand, any saved rod still marked InUse is set back to InEquip. The
        // cooldown and slot-status code below is then skipped.
        if (currentRod == null)
        {
            for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods.Count; i++)
            {
                if(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].status == GameManager.PlayerData.CRods.Status.InUse)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].status = GameManager.PlayerData.CRods.Status.InEquip;
                }
            }
            return;
        }

        // The cooldown is frozen while the rod is mid-throw and counts down at one per second
        // otherwise.
        if (throwDelay > 0 && !currentRod.isThrowing)
        {
            throwDelay = Mathf.MoveTowards(throwDelay, 0f, Time.deltaTime);
        }

        // The equipped slot's rod is marked InUse while the rod reports itself in use, and InHand
        // otherwise. Empty slots are left alone.
        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentRod.indexOfslot].rod.isNull)
        {
            if (currentRod.CheckIsInUse())
            {
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentRod.indexOfslot].rod.status = GameManager.PlayerData.CRods.Status.InUse;
            }
            else
            {
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentRod.indexOfslot].rod.status = GameManager.PlayerData.CRods.Status.InHand;
            }
        }
    }

    void FixedUpdate()
    {
        Vector3 playerVelocity = Vector3.zero;
        Vector3 boatVelocity = Vector3.zero;
        // Guards the velocity division against a zero physics step.
        if (Time.fixedDeltaTime > 0)
        {
            // Finite-difference velocity. For example, 0.1 units moved over a 0.02 s step gives 5
            // units per second.
            playerVelocity = (transform.position - lastPlayerPos) / Time.fixedDeltaTime;
            lastPlayerPos = transform.position;

            if (Singleton<Boat>.Instance)
            {
                if (Singleton<Boat>.Instance.currentPlayerCharacter)
                {
                    // Boat velocity counts only while the boat has a current player character.
                    boatVelocity = (Singleton<Boat>.Instance.transform.position - lastBoatPos) / Time.fixedDeltaTime;
                }
                // lastBoatPos updates even when the player is not aboard, so the first difference
                // after boarding spans just one step.
                lastBoatPos = Singleton<Boat>.Instance.transform.position;
            }
        }

        fullBodyAvatar.MovementAnimation(firstPersonController.transform.forward, firstPersonController.transform.right, playerVelocity, boatVelocity, firstPersonController.m_WalkSpeed, firstPersonController.m_RunSpeed);
    }

    void OnEnable()
    {
        // The class listens to its own static OnFishPicked, so a pick raised by PickFishHandler or
        // Timer reaches PickFishEvent on every enabled player.
        FPlayer.OnFishPicked += PickFishEvent;
        FishCatchPanel.OnFishKeepGlobal += FishCatchPanel_OnFishKeepGlobal;
        FishEntity.OnPreSpitOutBait += FishEntity_OnPreSpitOutBait;
        // Registers the player transform with FishEntityManager's cull list; OnDisable removes it.
        FishEntityManager.AddTransformCull(transform);
        UnityStandardAssets.Characters.FirstPerson.FirstPersonController.OnJumpGlobal += FirstPersonController_OnJumpGlobal;
        UnityStandardAssets.Characters.FirstPerson.FirstPersonController.OnLandingGlobal += FirstPersonController_OnLandingGlobal;
    }

    void OnDisable()
    {
        FPlayer.OnFishPicked -= PickFishEvent;
        FishCatchPanel.OnFishKeepGlobal -= FishCatchPanel_OnFishKeepGlobal;
        FishEntity.OnPreSpitOutBait -= FishEntity_OnPreSpitOutBait;
        FishEntityManager.RemoveTransformCull(transform);
        UnityStandardAssets.Characters.FirstPerson.FirstPersonController.OnJumpGlobal -= FirstPersonController_OnJumpGlobal;
        UnityStandardAssets.Characters.FirstPerson.FirstPersonController.OnLandingGlobal -= FirstPersonController_OnLandingGlobal;
    }

    void OnDestroy()
    {
        // Clears saved rod statuses, such as the InUse and InHand marks written by Update, when
        // the player object goes away.
        Singleton<SaveDataManager>.Instance.ResetRodStatuses();
    }

    private void FishEntity_OnPreSpitOutBait(FishEntity fish)
    {
        // A fish about to spit the bait can no longer be picked, and the line end is returned to
        // physics so it is no longer held in place.
        isFishCanTaken.Value = false;
        fish.rod.fishingLine.currentLineHandler.EndLineRigidbody.isKinematic = false;
    }

    private void FirstPersonController_OnJumpGlobal(Transform t)
    {
        FullBodyAvatar.Jump();
    }

    private void FirstPersonController_OnLandingGlobal(Transform t)
    {
        FullBodyAvatar.Land();
    }

    private void PickFishHandler()
    {
        // Leaves a tiny 0.01 instead of 0 while picking is still possible, so the timer restarts
        // from near zero on the next pull.
        void ResetTimer()
        {
            fishTakeTime = FishEntity.CurrentFishInFight && !FishEntity.CurrentFishInFight.IsCatched && isFishCanTaken.Value ? 0.01f : 0f;
            OnFishPicking?.Invoke(fishTakeTime);
        }

        // No fight, a fish not yet takeable, or a fish already caught: the timer resets and
        // progress is reported.
        if (FishEntity.CurrentFishInFight == null || !isFishCanTaken.Value || FishEntity.CurrentFishInFight.IsCatched)
        {
            ResetTimer();
            return;
        }

        if (InputManager.isPullUpRod)
        {
            // Rises at one per second. MoveTowards lands exactly on the 2-second target, which
            // makes the equality check below reliable for floats.
            fishTakeTime = Mathf.MoveTowards(fishTakeTime, fishTakeTimeTarget, Time.deltaTime);
        } else
        {
            ResetTimer();
        }

        // Progress fraction. For example, one second of holding gives 1 / 2 = 0.5.
        OnFishPicking?.Invoke(fishTakeTime / fishTakeTimeTarget);

        if (fishTakeTime == fishTakeTimeTarget)
        {
            // Resetting before raising the event keeps the timer from firing again on the next
            // frame.
            ResetTimer();
            OnFishPicked?.Invoke();
        }
    }

    /// <summary>
    /// Toggles the angler fish view with the camera-change input while a fish under 35 is in a
    /// fight, the same value as FishSize.Medium. When the view is not allowed, the input flag is
    /// cleared so a press cannot carry over into a later fight.
    /// </summary>
    private void ViewAnglerHandler()
    {
        // Opening the fish reception panel does not work for these fish.
        if (FishEntity.CurrentFishInFight == null || FishEntity.CurrentFishInFight.Weight >= 35f || !GameManager.Instance.fishCatchPanel)
        {
            InputManager.isCameraChange = false;
            return;
        }

        if (InputManager.isCameraChange)
        {
            // Fish of 35 or more returned above, so DestroyFishViewAngler's heavy-fish refusal
            // does not apply here.
            if (currentAnglerFishView)
            {
                DestroyFishViewAngler();
                return;
            }
            else
            {
                ViewAngler();
            }
        }
    }

    private void PreventWalkUnderWaterHandler()
    {
        Vector3 currentPlayerPosition = transform.position;

        if (GameWaterSystem.FindWaterLevelAtLocation(currentPlayerPosition, out var waterLevel))
        {
            // Positive when the player's origin is below the water surface.
            float distanceToWater = waterLevel - currentPlayerPosition.y;

            // Two bands with a gap between them: 0.1 or more above water saves the position, and
            // any depth below water snaps back. For example, with the water at 10, a y of 10.05
            // gives -0.05, so nothing happens.
            if (distanceToWater <= -0.1f)
            {
                lastSafeLandPosition = currentPlayerPosition;
            }
            else if (distanceToWater > 0f)
            {
                transform.position = lastSafeLandPosition;
                // The controller's lastValidPosition is kept in step with the snap, as SpawnPlayer
                // also does.
                firstPersonController.lastValidPosition = lastSafeLandPosition;
            }
        }
        else
        {
            lastSafeLandPosition = currentPlayerPosition;
        }
    }

    /// <summary>
    /// On true, with the arm pulled up, no pick running and a fight active, it starts Timer to pick
    /// after 3.5 s. On false during a pick, it runs Timer in its report-zero branch.
    /// </summary>
    private void IsFishCanTaken_OnValueChanged(bool isCanTaken)
    {
        if (FishEntity.CurrentFishInFight)
        {
            Vector3.Distance(transform.position, FishEntity.CurrentFishInFight.transform.position);
        }
        if (handPullUp > 0 & isCanTaken && !isPickingFish && FishEntity.CurrentFishInFight)
        {
            isPickingFish = true;
            StopCoroutine("Timer");
            StartCoroutine(Timer(isPickingFish));
        }
        else if (!isCanTaken && isPickingFish)
        {
            isPickingFish = false;
            StopCoroutine("Timer");
            StartCoroutine(Timer(isPickingFish));
        }
    }

    /// <summary>
    /// In picking mode it reports progress each frame over 3.5 seconds, so 1.75 s in gives 0.5. It
    /// then raises OnFishPicked if a fight is still active. Otherwise it reports 0 once and ends.
    /// </summary>
    internal static System.Collections.IEnumerator Timer(bool isPicking)
    {
        if (isPicking)
        {
            float timeStart = Time.time;
            float maxTime = 3.5f;

            float endTime = timeStart + maxTime;
            while (Time.time < endTime)
            {
                FPlayer.OnFishPicking?.Invoke((Time.time - timeStart) / maxTime);
                Debug.Log(">>>>>>>>>>>>>>>>>>>TRY PICK");
                yield return null;
            }

            if (FishEntity.CurrentFishInFight)
            {
                OnFishPicked?.Invoke();
            }

        }
        else
        {
            OnFishPicking?.Invoke(0f);
            Debug.Log("NOT PICK <<<<<<<<<<<<<<<<<<<<<<");
        }
    }

    public float GetCurrentGearStrength()
    {
        if (!currentRod)
            return 1;
        if (!currentRod.currentReel)
            return 1;
        if (!currentRod.currentLine)
            return 1;

        float rodStrength = currentRod.maxRodStrength;
        float reelStrength = currentRod.currentReel.maxReelStrength;
        float currentLineStrength = currentRod.currentLine.strength;

        return Mathf.Min(rodStrength, reelStrength, currentLineStrength);
    }

    private void FishCatchPanel_OnFishKeepGlobal()
    {
        // After the catch panel keeps the fish, picking ends and the line end goes back to
        // physics.
        isPickingFish = false;

        // Assumes a rod is still in hand.
        currentRod.fishingLine.currentLineHandler.EndLineRigidbody.isKinematic = false;
    }
    /// <summary>
    /// Chooses how the fish is held by weight. Below 1 it goes to the left hand, from 1 up to 6 it
    /// goes through the Chwytak, and 6 or more goes to FishConnectToNone through either remaining
    /// branch. For example, 3.2 takes the Chwytak path. A fish must be in the fight when this runs.
    /// </summary>
    private void PickFishEvent()
    {
        float fishWeight = FishEntity.CurrentFishInFight.Weight;

        if (fishWeight < (float)FishSize.VerySmall)
        {
            FishConnectToLHand();
        }
        else if (fishWeight < (float)FishSize.Small)
        {
            FishConnectToLHandWithChwytak();
        }
        else if (fishWeight < (float)FishSize.Medium)
        {
            FishConnectToNone();
        }
        else
        {
            FishConnectToNone();
        }
    }

    /// <summary>
    /// Smoothed pull amount set in HandsAnimation, up to 0.7 normally and 0.5 while picking. It
    /// reaches 0.3 to hook a fish and must be above zero for IsFishCanTaken_OnValueChanged to start
    /// a pick.
    /// </summary>
    [HideInInspector] public float handPullUp = 0;
    private float rotRodLeftRight = 0;
    private float rotRodUpDown = 0;
    /// <summary>
    /// Phase fed to Mathf.PingPong while a cast is charged. Reset to 0 after each throw so the next
    /// charge starts from zero power.
    /// </summary>
    private float throwTimer = 0;
    /// <summary>
    /// Rod whose renderers are cached in currentRodRenderers, together with each renderer's enabled
    /// state at caching time.
    /// </summary>
    private FRod currentRodInHand;
    private Dictionary<Renderer, bool> currentRodRenderers;

    /// <summary>
    /// Builds when none exists and destroy is false, and destroys when one exists and destroy is
    /// true; any other combination does nothing. Building needs a fish in the fight, because that
    /// fish is rejoined to the new object's fishJoint.
    /// </summary>
    private void BuildDestroyChwytak(bool destroy = false)
    {
        if (currentChwytak == null && !destroy)
        {
            currentChwytak = Instantiate(FScriptsHandler.Instance.ChwytakPrefab, FullBodyAvatar.ChwytakJoiner).GetComponent<Chwytak>();
            currentChwytak.transform.localPosition = Vector3.zero;
            currentChwytak.transform.localEulerAngles = Vector3.zero;

            currentChwytak.currentFish = FishEntity.CurrentFishInFight;
            currentChwytak.currentFish.ReJoinChwytak(currentChwytak.fishJoint);
        }
        if (currentChwytak != null && destroy)
        {
            // The left arm returns to Idle before the held object disappears.
            FullBodyAvatar.LeftArmControl(FullBodyAvatar.ArmLeft.Idle);
            Destroy(currentChwytak.gameObject);
            currentChwytak = null;
        }
    }

    /// <summary>
    /// Only returns the left arm to Idle; no object is destroyed here.
    /// </summary>
    public void DestroyCurrentFish()
    {
        FullBodyAvatar.LeftArmControl(FullBodyAvatar.ArmLeft.Idle);
    }

    private void FishConnectToLHand()
    {
        // The arm state is switched, and the reel hand released, only on entry, so repeated calls
        // do not restart the Catch animation.
        if (FullBodyAvatar.CurrentArmLeftState != FullBodyAvatar.ArmLeft.Catch)
        {
            InteractiveLeftHand(null);
            FullBodyAvatar.LeftArmControl(FullBodyAvatar.ArmLeft.Catch);
        }

        // Both line types attach the same EndLineRigidbody to LineJoinerFish.
        if (currentRod.fishingLine.currentLineHandler.lineType == FLineHandler.LineType.OneSegment)
        {
            PutLineToLeftHandHelper(currentRod.fishingLine.currentLineHandler.EndLineRigidbody.transform, FullBodyAvatar.LineJoinerFish, 3);
        }
        else
        {
            PutLineToLeftHandHelper(currentRod.fishingLine.currentLineHandler.EndLineRigidbody.transform, FullBodyAvatar.LineJoinerFish, 3);
        }

        // The player cannot move or turn while holding the fish. isLeftHandVisable lets
        // HandsAnimation release the line once the fight ends.
        firstPersonController.frezzePosition = true;
        firstPersonController.frezzeRotation = true;
        isLeftHandVisable = true;
    }

    private void FishConnectToLHandWithChwytak()
    {
        if (FullBodyAvatar.CurrentArmLeftState != FullBodyAvatar.ArmLeft.CatchChwytak)
        {
            InteractiveLeftHand(null);
            FullBodyAvatar.LeftArmControl(FullBodyAvatar.ArmLeft.CatchChwytak);
        }

        // One-segment lines attach EndLineRigidbody and two-segment lines attach
        // EndLineRigidbody_2. buildChwytak makes the connector end up on the Chwytak's fishJoint.
        if (currentRod.fishingLine.currentLineHandler.lineType == FLineHandler.LineType.OneSegment)
        {
            PutLineToLeftHandHelper(currentRod.fishingLine.currentLineHandler.EndLineRigidbody.transform, FullBodyAvatar.ChwytakJoiner, 4, true);
        }
        else
        {
            PutLineToLeftHandHelper(currentRod.fishingLine.currentLineHandler.EndLineRigidbody_2.transform, FullBodyAvatar.ChwytakJoiner, 4, true);
        }

        firstPersonController.frezzePosition = true;
        firstPersonController.frezzeRotation = true;
        isLeftHandVisable = true;
    }

    /// <summary>
    /// Fish too large to hold open the angler view instead. The reel hand is released only when no
    /// hand hold is already active.
    /// </summary>
    private void FishConnectToNone()
    {
        ViewAngler();
        firstPersonController.frezzePosition = true;
        firstPersonController.frezzeRotation = true;

        if (!isLeftHandVisable)
        {
            InteractiveLeftHand(null);
        }
        isLeftHandVisable = true;
    }

    /// <summary>
    /// Walk and run multiplier. It starts at 1, and with a rod, line and fish it loses 0.2 plus
    /// line tension × the weight-based slow rate. For example, with x 50, y 0.6, a fish of 25 and
    /// tension 1: 1 − 0.2 − 0.3 = 0.5. The result is clamped to 0.1 to 1.
    /// </summary>
    public float GetReelingForce()
    {
        float playerWalkSpeedRestraintCoefficient = 1f;

        if (currentRod && currentRod.fishingLine && FishEntity.CurrentFishInFight)
        {
            // linelenghtDiferent is clamped to 0 to 1 and used as line tension.
            float tensionCoefficient = Mathf.Clamp01(currentRod.fishingLine.linelenghtDiferent);

            playerWalkSpeedRestraintCoefficient -= 0.2f;

            float playerSlowRateAtMaxFishWeight = Mathf.Lerp(0, fishMaxWeightToHandsPower.Value.y, FishEntity.CurrentFishInFight.Weight / fishMaxWeightToHandsPower.Value.x);

            playerWalkSpeedRestraintCoefficient -= tensionCoefficient * playerSlowRateAtMaxFishWeight;
        }

        playerWalkSpeedRestraintCoefficient = Mathf.Clamp(playerWalkSpeedRestraintCoefficient, 0.1f, 1f);

        return playerWalkSpeedRestraintCoefficient;
    }

    /// <summary>
    /// Look-speed and pull-rate multiplier. It is 0.85 without rod or line. With them, the
    /// strongman skills add 0.1 or 0.05 (the larger wins). With no fish, tension × 0.2 is taken
    /// off. With a fish, 0.3 plus tension × the weight slow rate is taken off. For example, no
    /// skill, x 50, y 0.6, fish 25, tension 1 gives 0.85 − 0.3 − 0.3 = 0.25. The result is clamped
    /// to 0.2 to 1.2.
    /// </summary>
    public float GetPlayerHandPower()
    {
        float playerTurnSpeedRestraintCoefficient = 0.85f;

        if (currentRod && currentRod.fishingLine)
        {
            playerTurnSpeedRestraintCoefficient += Singleton<SaveDataManager>.Instance.HasCurrentPlayerSkill(Skills.strongman_10p)
                ? 0.1f
                : Singleton<SaveDataManager>.Instance.HasCurrentPlayerSkill(Skills.strongman_5p)
                    ? 0.05f
                    : 0f;

            float tensionCoefficient = Mathf.Clamp01(currentRod.fishingLine.linelenghtDiferent);

            if (!FishEntity.CurrentFishInFight)
            {
                playerTurnSpeedRestraintCoefficient -= tensionCoefficient * 0.2f;
            }
            else
            {
                playerTurnSpeedRestraintCoefficient -= 0.3f;

                float cameraSlowRateAtMaxFishWeight = Mathf.Lerp(0, fishMaxWeightToHandsPower.Value.y, FishEntity.CurrentFishInFight.Weight / fishMaxWeightToHandsPower.Value.x);

                playerTurnSpeedRestraintCoefficient -= tensionCoefficient * cameraSlowRateAtMaxFishWeight;
            }   
        }

        playerTurnSpeedRestraintCoefficient = Mathf.Clamp(playerTurnSpeedRestraintCoefficient, 0.2f, 1.2f);

        return playerTurnSpeedRestraintCoefficient;
    }

    /// <summary>
    /// Estimates the cast distance the same way GetMaxThrowLength does and returns false when it
    /// exceeds the line length saved for the rod's slot.
    /// </summary>
    private bool CheckLineLenght()
    {
        float lineLenght = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentRod.indexOfslot].line.lenght;
        float throwDistance = 0;

        if (throwMode == ThrowMode.Near)
        {
            // Uses the quaternion x component of the camera's local rotation, not an angle. After
            // clamping to −2 to 0, the distance is 4 to 12 units. For example, x = 0.1 gives dy −1
            // and 8 units, and any negative x gives 12.
            float dy = -m_Camera.transform.localRotation.x * 10;
            dy = (3f + Mathf.Clamp(dy, -2f, 0f)) * 4;

            Vector3 checkPos = transform.position + transform.forward * dy;
            // forward is unit length, so this distance equals dy.
            throwDistance = Vector3.Distance(transform.position, checkPos);
        }
        else
        {
            float ekstraLureWeightForCalc = 0;
            if (currentRod.currentLure)
            {
                int index = GameManager.Instance.GetIndexByItemId(ItemType.Bait, currentRod.currentLure.gameID);
                ekstraLureWeightForCalc += GameManager.Instance.gameBaits[index].weight;
            }
            if (currentRod.currentWeight)
            {
                ekstraLureWeightForCalc += currentRod.currentWeight.weight;
            }

            // Far estimate: (max throw force + bait weight + sinker weight) × charged power. For
            // example, (20 + 0.5 + 1.5) × 0.5 = 11.
            Vector3 checkPos = transform.position + transform.forward * ((currentRod.throwForceMaxPower + ekstraLureWeightForCalc) * currentRod.throwPower) ; ;
            throwDistance = Vector3.Distance(transform.position, checkPos);
        }

        Debug.Log("throwDistance: " + throwDistance);

        if (throwDistance > lineLenght)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same estimate as CheckLineLenght, clamped to 0 up to the line length. ThrowFar uses it as
    /// the throw force, so a far cast is held within the line. It reads throwPower and throwMode,
    /// so it must run before ThrowFar resets them.
    /// </summary>
    private float GetMaxThrowLength()
    {
        float lineLenght = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentRod.indexOfslot].line.lenght;
        float throwDistance = 0;

        if (throwMode == ThrowMode.Near)
        {
            float dy = -m_Camera.transform.localRotation.x * 10;
            dy = (3f + Mathf.Clamp(dy, -2f, 0f)) * 4;

            Vector3 checkPos = transform.position + transform.forward * dy;
            throwDistance = Vector3.Distance(transform.position, checkPos);
        }
        else
        {
            float ekstraLureWeightForCalc = 0;
            if (currentRod.currentLure)
            {
                int index = GameManager.Instance.GetIndexByItemId(ItemType.Bait, currentRod.currentLure.gameID);
                ekstraLureWeightForCalc += GameManager.Instance.gameBaits[index].weight;
            }
            if (currentRod.currentWeight)
            {
                ekstraLureWeightForCalc += currentRod.currentWeight.weight;
            }

            Vector3 checkPos = transform.position + transform.forward * ((currentRod.throwForceMaxPower + ekstraLureWeightForCalc) * currentRod.throwPower); ;
            throwDistance = Vector3.Distance(transform.position, checkPos);
        }
        return Mathf.Clamp(throwDistance, 0, lineLenght);
    }

    private void ThrowInput()
    {
        // No casting while any fish is in a fight.
        if (FishEntity.CurrentFishInFight != null)
            return;

        // Without a rod, the throwing bar is hidden and the avatar's reel and throw states are
        // reset every frame.
        if (!currentRod)
        {
            FScriptsHandler.Instance.m_HudManager.ShowHideThrowingBar(false );
            FullBodyAvatar.ReelLockUnlockReset();
            FullBodyAvatar.ThrowReset();
        }

        if (!currentRod)
            return;

        if (!currentRod.currentReel)
            return;

        if (currentRod.currentFish)
            return;

        if (currentRod.takeFish)
            return;


        // Each frame the held button charges. On other frames the matching Throw method runs, but
        // it acts only when throwMode shows that cast was armed, so it fires on the first frame
        // after release.
        if (InputManager.isCastFar)
        {
            PrepareFarThrow();
        }
        else
        {
            ThrowFar();
        }

        if (InputManager.isCastNear)
        {
            PrepareNearThrow();
        }
        else
        {
            ThrowNear();
        }
    }

    private void PrepareFarThrow()
    {
        if (!currentRod)
            return;

        if (!currentRod.currentReel)
            return;

        if (!currentRod.fishingLine)
            return;

        // Far casts need the hand off the reel handle and the bail closed. Line still out from an
        // earlier cast also blocks charging.
        if (currentRod.currentReel.isHandOnHandle)
            return;

        if (currentRod.currentReel.isBailOpen)
            return;

        if (FullBodyAvatar.IsThrowInProgress)
            return;

        if (currentRod.fishingLine.currentLineHandler.PhisicsLineOut > 0)
            return;

        if (throwDelay > 0f)
            return;

        if (Time.timeScale.Equals(0))
            return;

        if (currentRod.isDamaged)
        {
            GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("ROD_DAMAGE"), FScriptsHandler.Instance.m_Canvas.transform, false, true);
            return;
        }

        if (currentRod.currentReel.isDamaged)
        {
            GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("REEL_DAMAGE"), FScriptsHandler.Instance.m_Canvas.transform, false, true);
            return;
        }

        if (!currentRod.currentLure && !currentRod.currentHook)
        {
            GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("BAIT_ON_HOOK_EMPTY"), FScriptsHandler.Instance.m_Canvas.transform, false, true);
            return;
        }

        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentRod.indexOfslot].status != GameManager.PlayerData.CSlots.Status.Completed)
        {
            GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("SET_EMPTY"), FScriptsHandler.Instance.m_Canvas.transform, false, true);
            return;
        }

        throwMode = ThrowMode.Far;
        // The shared ThrowPower is written from throwTimer before it advances, so it trails the
        // rod's throwPower by one frame.
        ThrowPower.Value = Mathf.Lerp(0f, 1f, Mathf.PingPong(throwTimer, 1f));
        IsThrowFarPreparing.Value = true;

        // Power follows PingPong: 0 to 1 over about 1.43 s at 0.7 per second, then back down,
        // repeating. For example, 2 s of holding gives throwTimer 1.4 and power 0.6.
        throwTimer += Time.deltaTime * 0.7f;
        currentRod.throwPower = Mathf.Lerp(0f, 1f, Mathf.PingPong(throwTimer, 1f));
        currentRod.throwPowerForSounds = currentRod.throwPower;
        // isThrowing freezes the cast cooldown and blocks the underwater camera until the throw
        // resolves.
        currentRod.isThrowing = true;

        FScriptsHandler.Instance.m_HudManager.ShowHideThrowingBar(true, currentRod.throwPower, currentRod.throwMinPower);
    }

    private void ThrowFar() 
    {
        if (throwMode != ThrowMode.Far)
            return;

        if (!currentRod)
            return;

        if (!currentRod.fishingLine.currentLineHandler)
            return;

        // A zero power means nothing was charged, so the release is ignored.
        if (currentRod.throwPower == 0)
            return;

        if (currentRod.fishingLine.currentLineHandler.PhisicsLineOut > 0)
            return;

        if (Time.timeScale.Equals(0))
            return;

        FScriptsHandler.Instance.m_HudManager.ShowHideThrowingBar(false );
        IsThrowFar.Value = true;

        float addPower = 0;
        if (currentRod.currentLure)
        {
            int index = GameManager.Instance.GetIndexByItemId(ItemType.Bait, currentRod.currentLure.gameID);
            addPower = GameManager.Instance.gameBaits[index].weight;
        }
        if (currentRod.currentWeight)
        {
            addPower += currentRod.currentWeight.weight;
        }

        // Must run while throwPower and throwMode still hold the charged values, since the next
        // lines clear them.
        currentRod.throwForcePower = GetMaxThrowLength();

        currentRod.throwPower = 0;
        FullBodyAvatar.Throw(FullBodyAvatar.ThrowMethod.Far);

        // Event
        OnThrowFar?.Invoke(this);

        Debug.Log("Throw far Power: " + (currentRod.throwForceMaxPower + addPower).ToString());
        // Disarms the far cast, starts the 2-second cooldown and restarts the power phase for the
        // next charge.
        throwMode = ThrowMode.None;
        throwDelay = 2f;
        throwTimer = 0f;
    }

    private void PrepareNearThrow() 
    {
        if (!currentRod)
            return;

        if (!currentRod.currentReel)
            return;

        if (!currentRod.fishingLine)
            return;

        if (FullBodyAvatar.IsThrowInProgress)
            return;

        if (currentRod.currentReel.isHandOnHandle)
            return;

        // Line out blocks only a fresh near cast. Once a near cast has started,
        // PutLineToLeftHandHelper sets PhisicsLineOut above zero, and charging must go on.
        if(currentRod.fishingLine.currentLineHandler.PhisicsLineOut > 0 && throwMode == ThrowMode.None)
            return;

        if (throwDelay > 0)
            return;

        if (currentRod.isDamaged)
        {
            GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("ROD_DAMAGE"), FScriptsHandler.Instance.m_Canvas.transform, false, true);
            return;
        }

        if (currentRod.currentReel.isDamaged)
        {
            GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("REEL_DAMAGE"), FScriptsHandler.Instance.m_Canvas.transform, false, true);
            return;
        }

        if (!currentRod.currentLure && !currentRod.currentHook)
        {
            GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("BAIT_ON_HOOK_EMPTY"), FScriptsHandler.Instance.m_Canvas.transform, false, true);
            return;
        }

        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentRod.indexOfslot].status != GameManager.PlayerData.CSlots.Status.Completed)
        {
            GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("SET_EMPTY"), FScriptsHandler.Instance.m_Canvas.transform, false, true);
            return;
        }

        // Power charges only after the line has reached the hand. Sound power is scaled to 30%.
        if (isLeftHandConnectLine)
        {
            throwTimer += Time.deltaTime * 0.7f;
            currentRod.throwPower = Mathf.Lerp(0f, 1f, Mathf.PingPong(throwTimer, 1f));
            currentRod.throwPowerForSounds = currentRod.throwPower * 0.3f;
            currentRod.throwNearPower = currentRod.throwPower;
            FScriptsHandler.Instance.m_HudManager.ShowHideThrowingBar(true, currentRod.throwPower, currentRod.throwMinNearPower);

            float dy = -m_Camera.transform.localRotation.x * 10;
            // Same 4 to 12-unit near distance as CheckLineLenght, used to place the target marker
            // on the water.
            dy = (3f + Mathf.Clamp(dy, -2f, 0f)) * 4;

            Vector3 checkPos = transform.position + transform.forward * dy;
            ShowHideNearThrowTarget(checkPos);

            // Normalises the distance by the 12-unit maximum, so it ranges from about 0.33 to 1.
            // For example, 8 units gives 0.67. The bar's reply is stored in notValidTargetValue.
            float dd = Vector3.Distance(checkPos, transform.position) / 12f;
            notValidTargetValue = FScriptsHandler.Instance.m_HudManager.currentCanvasThrowinigBar.GetComponent<CanvasThrowingBar>().SetTargetBar(dd);
        }

        // With the bail closed and no near cast armed, the avatar is sent to work the reel. Once
        // the bail is open, the left arm takes the line from LineConnector_1 toward LineJoiner.
        if (!currentRod.currentReel.isBailOpen && throwMode == ThrowMode.None)
        {

            FullBodyAvatar.ReelControl(true);
        }
        else if (currentRod.currentReel.isBailOpen)
        {
            FullBodyAvatar.LeftArmControl(FullBodyAvatar.ArmLeft.CastNear);

            PutLineToLeftHandHelper(currentRod.fishingLine.currentLineHandler.LineConnector_1.transform, FullBodyAvatar.LineJoiner, 3);

            currentRod.isThrowing = true;
        }

        // Arming happens even when the earlier steps only asked the reel to open, so releasing at
        // that stage reaches ThrowNear's zero-power cancel.
        throwMode = ThrowMode.Near;
        IsThrowNearPreparing.Value = true;
    }

    private void ThrowNear() 
    {
        if (throwMode != ThrowMode.Near)
            return;

        if (!currentRod)
            return;

        if (!currentRod.fishingLine.currentLineHandler)
            return;


        FScriptsHandler.Instance.m_HudManager.ShowHideThrowingBar(false );
        IsThrowNear.Value = true;
        

        // Released with no charge: the cast is cancelled, the bail closed if open and the line
        // taken back from the hand. No cooldown is set on this path.
        if (currentRod.throwPower == 0)
        {
            FullBodyAvatar.LeftArmControl(FullBodyAvatar.ArmLeft.Idle);

            if (currentRod.currentReel.isBailOpen)
            {
                currentRod.currentReel.LockUnlockKablag();
            }

            OutLineFromLeftHandHelper(currentRod.fishingLine.currentLineHandler.LineConnector_1.transform);
            throwMode = ThrowMode.None;
            throwTimer = 0;
            currentRod.isThrowing = false;

            ShowHideNearThrowTarget(Vector3.zero, true);
            return;
        }

        // Too little power, no line in hand, or a cast longer than the line rejects the throw with
        // the same cleanup plus the 2-second cooldown. Only the line-length case shows a message.
        if(currentRod.throwPower < currentRod.throwMinNearPower || isLeftHandConnectLine == false || !CheckLineLenght())
        {
            if (!CheckLineLenght())
            {
                GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("LOW_LINE_LENGHT"), FScriptsHandler.Instance.m_Canvas.transform, false, true);
            }

            currentRod.throwPower = 0;

            if (currentRod.currentReel.isBailOpen)
            {
                currentRod.currentReel.LockUnlockKablag();
            }

            FullBodyAvatar.LeftArmControl(FullBodyAvatar.ArmLeft.Idle);
            OutLineFromLeftHandHelper(currentRod.fishingLine.currentLineHandler.LineConnector_1.transform);
            throwMode = ThrowMode.None;
            currentRod.isThrowing = false;

            throwDelay = 2f;

            ShowHideNearThrowTarget(Vector3.zero, true);
            return;
        }

        float addPower = 0;
        if (currentRod.currentLure)
        {
            int index = GameManager.Instance.GetIndexByItemId(ItemType.Bait, currentRod.currentLure.gameID);
            addPower = GameManager.Instance.gameBaits[index].weight;
        }
        if (currentRod.currentWeight)
        {
            addPower += currentRod.currentWeight.weight;
        }

        // Near force is (max near force + bait weight + sinker weight) × power. For example, (8 +
        // 0.5) × 0.6 = 5.1. The line stays in the hand here; ThrowNearAnimationEvent releases it.
        currentRod.throwForcePower = (currentRod.throwForceMaxNearPower + addPower) * currentRod.throwPower;
        currentRod.throwPower = 0;
        Debug.Log("Throw near Power: " + (currentRod.throwForceMaxNearPower + addPower).ToString());
        FullBodyAvatar.Throw(FullBodyAvatar.ThrowMethod.Near);
        FullBodyAvatar.LeftArmControl(FullBodyAvatar.ArmLeft.Idle);

        // Events
        OnThrowNear?.Invoke(this);

        throwMode = ThrowMode.None;
        throwDelay = 2f;
        throwTimer = 0;
    }

    [HideInInspector] public Transform currentNearThrowTarget;
    public float notValidTargetValue = 0f;
    /// <summary>
    /// There are three cases. Hiding with no marker does nothing. An existing marker is destroyed
    /// on hide, or otherwise moved to the target with its height set to the water level. With no
    /// marker, one is created but not placed until the next call. The field is not cleared after
    /// Destroy; Unity's overloaded null check reports the destroyed marker as null once the object
    /// has been removed.
    /// </summary>
    public void ShowHideNearThrowTarget (Vector3 targetPosition, bool isHide = false)
    {
        if(isHide && currentNearThrowTarget == null)
        {
            return;
        }

        if(currentNearThrowTarget != null)
        {
            if (isHide)
            {
                Destroy(currentNearThrowTarget.gameObject);
            }
            else
            {
                GameWaterSystem.FindWaterLevelAtLocation(targetPosition, out var waterLevel);
                targetPosition.y = waterLevel;
                currentNearThrowTarget.position = targetPosition;
            }
        }
        else
        {
            currentNearThrowTarget = Instantiate(FScriptsHandler.Instance.nearThrowTargetPrefab, FScriptsHandler.Instance.transform).transform;
        }
    }

    /// <summary>
    /// Pins a line connector to a hand point. It makes the connector kinematic, optionally builds
    /// the Chwytak, reparents the line handler to the rod and parents the connector at zero offset
    /// to the Chwytak's fishJoint if one exists, or else to the hand point. It then recomputes line
    /// out as the distance back to LineConnector_0 and sets isLeftHandConnectLine. With a fish in
    /// the fight, the fish's gravity is off during the move and restored afterward.
    /// </summary>
    private void PutLineToLeftHandHelper(Transform connector, Transform lHandPoint, float speed = 1, bool buildChwytak = false)
    {        
        connector.GetComponent<Rigidbody>().isKinematic = true;
        isLeftHandConnectLine = false;
        connector.position = Vector3.MoveTowards(connector.position, lHandPoint.position, Time.deltaTime * speed);

        currentRod.fishingLine.currentLineHandler.PhisicsLineOut = Vector3.Distance(connector.position, currentRod.fishingLine.currentLineHandler.LineConnector_0.transform.position) * 0.5f;

        if (FishEntity.CurrentFishInFight)
        {
            FishEntity.CurrentFishInFight.Physics.Rbody.useGravity = false;
        }

        // On two-segment lines with a fish, the middle body is moved with the connector while
        // kinematic, then parented to the same point. The float is snapped to it with its motion
        // cleared, and the body is returned to physics.
        if (FishEntity.CurrentFishInFight && currentRod.fishingLine.currentLineHandler.lineType == FLineHandler.LineType.TwoSegment)
        {
            Rigidbody phyBody = currentRod.fishingLine.currentLineHandler.EndLineRigidbody_1;
            phyBody.isKinematic = true;
            phyBody.position = Vector3.MoveTowards(phyBody.position, lHandPoint.position, Time.deltaTime * speed);
        }

        if (buildChwytak)
            BuildDestroyChwytak();

        Transform updatedParent = currentChwytak ? currentChwytak.fishJoint.transform : lHandPoint;
        currentRod.fishingLine.currentLineHandler.transform.SetParent(currentRod.transform);
        currentRod.fishingLine.currentLineHandler.transform.localPosition = Vector3.zero;
        connector.SetParent(updatedParent);
        connector.localPosition = Vector3.zero;
        currentRod.fishingLine.currentLineHandler.PhisicsLineOut = Vector3.Distance(connector.position, currentRod.fishingLine.currentLineHandler.LineConnector_0.transform.position);

        isLeftHandConnectLine = true;

        if (FishEntity.CurrentFishInFight)
        {
            FishEntity.CurrentFishInFight.Physics.Rbody.useGravity = true;

            if (FishEntity.CurrentFishInFight.Physics.Collider)
            {
                FishEntity.CurrentFishInFight.Physics.Collider.enabled = true;
            }

            if (currentRod.fishingLine.currentLineHandler.lineType == FLineHandler.LineType.TwoSegment)
            {
                Rigidbody phyBody = currentRod.fishingLine.currentLineHandler.EndLineRigidbody_1;
                phyBody.transform.SetParent(updatedParent);
                phyBody.transform.localPosition = Vector3.zero;
                currentRod.currentFloat.transform.position = phyBody.position;
                currentRod.currentFloat.rigidbody.velocity = Vector3.zero;
                currentRod.currentFloat.rigidbody.angularVelocity = Vector3.zero;
                currentRod.currentFloat.rigidbody.useGravity = true;
                phyBody.isKinematic = false;
            }

            FullBodyAvatar.LookAtFishInHand();
        }
    }

    /// <summary>
    /// Reverses PutLineToLeftHandHelper. The connector returns to physics under the line handler,
    /// the handler goes back under obiFixedUpdater, line out becomes 0 (which lets PrepareFarThrow
    /// pass its line-out guard) and any Chwytak is destroyed.
    /// </summary>
    public void OutLineFromLeftHandHelper(Transform connector)
    {
        connector.GetComponent<Rigidbody>().isKinematic = false;
        currentRod.fishingLine.currentLineHandler.transform.SetParent(currentRod.fishingLine.obiFixedUpdater.transform);
        currentRod.fishingLine.currentLineHandler.transform.localEulerAngles = Vector3.zero;
        connector.transform.SetParent(currentRod.fishingLine.currentLineHandler.transform);
        currentRod.fishingLine.currentLineHandler.PhisicsLineOut = 0;
        isLeftHandConnectLine = false;
        if (currentRod.fishingLine.currentLineHandler.lineType == FLineHandler.LineType.TwoSegment)
        {
            currentRod.fishingLine.currentLineHandler.EndLineRigidbody_1.transform.SetParent(currentRod.fishingLine.currentLineHandler.transform);
        }

        BuildDestroyChwytak(true);
    }

    public void UnlockLockReel()
    {
        if (!currentRod.currentReel.isBailOpen)
        {
            FullBodyAvatar.ReelControl(true);
        }
        else
        {
            FullBodyAvatar.ReelControl(false, true);
        }
    }

    /// <summary>
    /// Rods change hands through assignRod. Setting assignRod requests a rod, and on the next
    /// Update it moves here, assignRod is cleared and the rod becomes currentRod. Requesting the
    /// rod already in hand leaves everything as it is.
    /// </summary>
    private void CheckAndConnectRod()
    {
        if (!assignRod)
        {
            return;
        }
        if (assignRod == currentRod)
        {
            return;
        }

        if (currentRod) 
        {
            // The previous rod is dropped under the player's parent with its collider re-enabled.
            currentRod.transform.SetParent(transform.parent);
            currentRod.GetComponent<BoxCollider>().enabled = true;
            currentRod = null;
        }

        currentRod = assignRod;
        assignRod = null;

        currentRod.GetComponent<BoxCollider>().enabled = false;

        currentRod.GetComponent<Rigidbody>().isKinematic = true;
        currentRod.transform.SetParent(fullBodyAvatar.RodJoiner);
        currentRod.transform.localPosition = Vector3.zero;
        // World rotation is copied from RodJoiner, while position is zeroed locally.
        currentRod.transform.rotation = fullBodyAvatar.RodJoiner.rotation;
        currentRod.currentPlayer = this;
    }

    /// <summary>
    /// True while a fish is held or shown after a pick. HandsAnimation clears it and releases the
    /// line once no fish is in the fight.
    /// </summary>
    public bool isLeftHandVisable;
    [HideInInspector] public Camera currentCameraView;
    [HideInInspector] public GameObject underWaterCamera;

    private void UnderWaterCameraControler()
    {
        // Losing the rod tears down any open underwater camera before the other checks.
        if (currentRod == null && underWaterCamera)
        {
            DestroyUnderwaterCamera();
            return;
        }

        if (currentRod == null)
            return;

        if (!currentRod.fishingLine)
            return;

        if (!currentRod.fishingLine.currentLineHandler)
            return;

        if (currentRod.isThrowing)
            return;

        if (GameManager.Instance.addectiveSceneLoading)
            return;

        if (GameManager.Instance.addectiveSceneLoaded != "none")
            return;

        if (Singleton<GameCameraController>.Instance.IsCameraZoomIn)
            return;

        // Realistic game mode forbids the underwater view unless dev mode is allowed.
        if(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().GameMode == GameManager.PlayerData.CPlayer.GameMode.Realistic && !GameManager.Instance.isDevModeAllowed)
            return;

        if (Time.timeScale == 0)
            return;

        #region Widok podwodny - nie marnowanie zasobow

        // With under 1 unit of line out, the view is closed and not offered.
        if (currentRod.fishingLine.currentLineHandler.PhisicsLineOut < 1)
        {
            if (underWaterCamera != null)
            {
                DestroyUnderwaterCamera();
            }
            return;
        }

        if (currentRod.LureHookWaterDisplacement)
        {
            // Checking if underwater view is within the reservoir.
            GameWaterSystem.FindWaterLevelAtLocation(currentRod.LureHookWaterDisplacement.transform.position, out var waterLevel);

            // A lure or hook more than 0.2 above the water surface closes the view, unless a fish
            // is on the rod.
            if (currentRod.LureHookWaterDisplacement.transform.position.y > waterLevel + 0.2f && !currentRod.currentFish)
            {

                if (underWaterCamera != null)
                {
                    DestroyUnderwaterCamera();
                }

                return;
            }
        }

        #endregion

        // The view exists only while the input flag is held. It is created when the lure is in
        // water, and closed as soon as the flag clears.
        if (InputManager.isUnderwaterCamera)
        {
            if (underWaterCamera == null)
            {
                if (!currentRod.LureHookWaterDisplacement.IsInWater)
                    return;

                underWaterCamera = Instantiate(FScriptsHandler.Instance.underWaterCameraPrefab, FScriptsHandler.Instance.transform);
                underWaterCamera.GetComponent<SmoothFollowUnderwater>().currentRod = currentRod;

                Camera myCamera = Camera.main;
                currentCameraView = myCamera;
                myCamera.rect = new Rect(0f, 0f, 1f, 1f);

                // Player movement and look are disabled while the underwater view is active, and
                // the avatar's head is shown.
                firstPersonController.enabled = false;
                FullBodyAvatar.ShowHead(true);

                OnChangeCameraToUnderwater?.Invoke();
            }
        }
        else
        {
            if (underWaterCamera != null)
            {
                DestroyUnderwaterCamera();
            }
        }

    }

    /// <summary>
    /// Restores first-person control and the main camera, clears the input flag so the view is not
    /// recreated next frame, and hides the head again.
    /// </summary>
    private void DestroyUnderwaterCamera()
    {
        firstPersonController.enabled = true;
        currentCameraView = m_Camera;
        Destroy(underWaterCamera.gameObject);
        underWaterCamera = null;
        InputManager.isUnderwaterCamera = false;
        FullBodyAvatar.ShowHead(false);
        // The GPU Instancer managers get the main camera a frame later, after the underwater
        // camera's Destroy has taken effect.
        StartCoroutine(SetGpuInstancerCamera(m_Camera));
        OnChangeCameraOutUnderwater?.Invoke();
    }

    IEnumerator SetGpuInstancerCamera(Camera newCam)
    {
        yield return null;
        // Both managers are looked up by type and are optional; each is updated only if present.
        GPUInstancer.GPUInstancerTreeManager instancerManager = FindObjectOfType<GPUInstancer.GPUInstancerTreeManager>();
        if (instancerManager)
        {
            instancerManager.SetCamera(newCam);
        }
        GPUInstancer.GPUInstancerDetailManager detailManager = FindObjectOfType<GPUInstancer.GPUInstancerDetailManager>();
        if (detailManager)
        {
            detailManager.SetCamera(newCam);
        }
    }

    public float MouseSensitivityY = 2f;
    public float MouseSensitivityX = 2f;

    public void SetMouseCursor(bool visable)
    {
        m_MouseLook.SetCursorLock(visable);
        m_MouseLook.UpdateCursorLock();
    }

    /// <summary>
    /// Teleports the player and, with a rod in hand, drags the line end bodies to the player. The
    /// float and lure then follow body 1, the hook body 2 and the feeder body 3. Bodies are moved
    /// first so the tackle reads their new positions.
    /// </summary>
    public void SpawnPlayer(Transform newPosition)
    {
        Debug.Log("Spawn to: " + newPosition.position.ToString());
        transform.position = newPosition.position;
        // The controller's lastValidPosition is kept in step with the teleport.
        firstPersonController.lastValidPosition = newPosition.position;
        // Uses the target's local Euler angles as the player's local rotation.
        transform.localEulerAngles = newPosition.localEulerAngles;

        if (currentRod)
        {

            if (currentRod.fishingLine.currentLineHandler.EndLineRigidbody_1)
            {
                currentRod.fishingLine.currentLineHandler.EndLineRigidbody_1.position = transform.position;
            }
            if (currentRod.fishingLine.currentLineHandler.EndLineRigidbody_2)
            {
                currentRod.fishingLine.currentLineHandler.EndLineRigidbody_2.position = transform.position;
            }
            if (currentRod.fishingLine.currentLineHandler.EndLineRigidbody_3)
            {
                currentRod.fishingLine.currentLineHandler.EndLineRigidbody_3.position = transform.position;
            }
            if (currentRod.currentFloat)
            {
                currentRod.currentFloat.transform.position = currentRod.fishingLine.currentLineHandler.EndLineRigidbody_1.position;
            }
            if (currentRod.currentHook)
            {
                currentRod.currentHook.transform.position = currentRod.fishingLine.currentLineHandler.EndLineRigidbody_2.position;
            }
            if (currentRod.currentLure)
            {
                currentRod.currentLure.transform.position = currentRod.fishingLine.currentLineHandler.EndLineRigidbody_1.position;
            }
            if (currentRod.currentFeeder)
            {
                currentRod.currentFeeder.transform.position = currentRod.fishingLine.currentLineHandler.EndLineRigidbody_3.position;
            }
        }
    }

    #region Fish Angler View

    /// <summary>
    /// Non-null while the angler view is open. ViewAnglerHandler toggles on it.
    /// </summary>
    public AnglerViewFish currentAnglerFishView;

    private void ShowAnglerFishView(GameManager.FishSpecies fishSpecies, float fishWeight)
    {
        if (currentAnglerFishView)
        {
            return;
        }
        // Prefab index 3 is used for every species and weight.
        GameObject fishAnglerPref = FScriptsHandler.Instance.fishAnglerViewPrefab[3];
        currentAnglerFishView = Instantiate(fishAnglerPref, transform.position, transform.rotation, transform.parent).GetComponent<AnglerViewFish>();
        // Placed half the CharacterController height below the player's position, under the
        // player's parent.
        currentAnglerFishView.transform.position = new Vector3(transform.position.x, transform.position.y - characterController.height / 2, transform.position.z);

        currentAnglerFishView.currentFish = FishEntity.CurrentFishInFight;

        FullBodyAvatar.ShowHead(true);

        // Fish of 6 or more hide the rod and its tackle while the view is open.
        if (FishEntity.CurrentFishInFight.Weight >= (int)FishSize.Small)
            ToggleRodVisibility(false);

        InputManager.isCameraChange = false;
    }

    /// <summary>
    /// Fish of 35 or more keep the view unless the call comes from the panel. Closing restores the
    /// hidden head, rod visibility and the hook and lure renderers, and clears the camera-change
    /// input.
    /// </summary>
    public void DestroyFishViewAngler(bool fromPanel = false)
    {
        if (!currentAnglerFishView)
        {
            return;
        }

        if (FishEntity.CurrentFishInFight && FishEntity.CurrentFishInFight.Weight >= (int)FishSize.Medium && !fromPanel)
        {
            return;
        }
        Destroy(currentAnglerFishView.gameObject);
        currentAnglerFishView = null;
        FullBodyAvatar.ShowHead(false);
        ToggleRodVisibility(true);

        currentRod.currentHook?.ShowRenderer();
        currentRod.currentLure?.ShowRenderer();

        InputManager.isCameraChange = false;
    }

    #endregion

    #region Spawn In Multiplayer

    /// <summary>
    /// In a multiplayer room, the spawn is raised 0.5 to 3 units and moved exactly 1 unit
    /// horizontally in a random direction, since the range is 1 to 1.
    /// </summary>
    private void RandomizeSpawnPointInMultiplayer()
    {
        if (MultiplayerManager.InRoomLocationStatic)
        {
            Vector2 yRange = new Vector2(0.5f, 3f);
            Vector2 xzRange = new Vector2(1f, 1f);

            float ranY = UnityEngine.Random.Range(yRange.x, yRange.y);
            Vector2 randomInsideSphere = UnityEngine.Random.insideUnitCircle.normalized * UnityEngine.Random.Range(xzRange.x, xzRange.y);

            transform.position += new Vector3(randomInsideSphere.x, ranY, randomInsideSphere.y);
        }
    }

    #endregion

    #region Water Step

    /// <summary>
    /// Live step splashes. Destroyed entries are pruned before counting, and at most 10 exist at
    /// once.
    /// </summary>
    private List<GameObject> splashStepList = new List<GameObject>();
    private float delayStepSplash = 0.5f;

    void DetectWaterStep()
    {
        // Limits splashes to one per half second while walking.
        delayStepSplash = Mathf.MoveTowards(delayStepSplash, 0f, Time.deltaTime);

        if (delayStepSplash > 0f)
        {
            return;
        }

        if (firstPersonController.isWater && firstPersonController.m_Input != Vector2.zero)
        {
            splashStepList.RemoveAll((GameObject element) => element == null);

            // At the cap the delay is not reset, so the check repeats every frame until an entry
            // is destroyed.
            if (splashStepList.Count < 10)
            {
                GameWaterSystem.FindWaterLevelAtLocation(transform.position, out var waterLevel);
                // Splash sits 0.1 above the surface, 0.1 ahead of the player, or 0.6 ahead when
                // moving forward.
                Vector3 step1 = new Vector3(transform.position.x, waterLevel + 0.1f, transform.position.z) + transform.forward * 0.1f;
                if (firstPersonController.m_Input.y > 0)
                {
                    step1 = new Vector3(transform.position.x, waterLevel + 0.1f, transform.position.z) + transform.forward * 0.6f;
                }
                GameObject step1go = Instantiate(FScriptsHandler.Instance.waterFishSplash[3], step1, Quaternion.identity);
                step1go.transform.localScale = Vector3.one * UnityEngine.Random.Range(0.05f, 0.3f);
                splashStepList.Add(step1go);
                delayStepSplash = 0.5f;
            }
        }
    }

    #endregion

    #region AnimationEvent
    /// <summary>
    /// Called by the near-throw animation to release LineConnector_1, which ThrowNear leaves
    /// attached to the hand.
    /// </summary>
    public void ThrowNearAnimationEvent()
    {
        OutLineFromLeftHandHelper(currentRod.fishingLine.currentLineHandler.LineConnector_1.transform);
    }

    #endregion

    #region Rod render controll

    /// <summary>
    /// Hides or restores the rod, its tackle and the line. The renderer cache is rebuilt only when
    /// the rod in hand changes. Restoring re-enables just the renderers that were enabled when the
    /// cache was made, so renderers that were off stay off.
    /// </summary>
    private void ToggleRodVisibility(bool setEnable)
    {
        if (currentRod == null)
            return;
        if(currentRodInHand == null || currentRodInHand != currentRod)
        {
            currentRodInHand = currentRod;
            currentRodRenderers = new Dictionary<Renderer, bool>();
            // Cache rod
            AddRenderers(currentRodInHand);
            // Cache lure, float, sinker etc.
            AddRenderers(currentRodInHand.currentLure);
            AddRenderers(currentRodInHand.currentFloat);
            AddRenderers(currentRodInHand.currentHook);
            AddRenderers(currentRodInHand.currentFeeder);
            AddRenderers(currentRodInHand.currentBait);
            AddRenderers(currentRodInHand.currentLine);
            AddRenderers(currentRodInHand.currentWeight);
        }
        // Apply
        foreach(var x in currentRodRenderers)
        {
            // Disabling turns every cached renderer off; enabling applies the stored states.
            x.Key.enabled = setEnable && x.Value;
        }

        currentRodInHand.fishingLine.currentLineHandler.ToggleLineVisibility(setEnable);
    }

    /// <summary>
    /// Null-safe. Records every child renderer once; duplicates keep their first recorded state.
    /// </summary>
    void AddRenderers(MonoBehaviour rodEquipment)
    {
        if(rodEquipment == null)
        {
            return;
        }

        foreach (var renderer in rodEquipment.gameObject.GetComponentsInChildren<Renderer>().ToList())
        {
            if (!currentRodRenderers.ContainsKey(renderer))
            {
                currentRodRenderers.Add(renderer, renderer.enabled);
            }
        }
    }
    #endregion

    /// <summary>
    /// Drives the avatar's hands and rod pose each frame. It turns input, line direction, camera
    /// pitch and pick progress into targets for the pull amount and the two rod angles, then moves
    /// toward them at rates tied to GetPlayerHandPower.
    /// </summary>
    private void HandsAnimation()
    {
        #region if null

        if (!currentRod)
        {
            FullBodyAvatar.HandsIdle();
            return;
        }

        if (!currentRod.currentReel)
            return;

        // Once no fish is in the fight, a hand still holding the line lets go of EndLineRigidbody.
        if (!FishEntity.CurrentFishInFight && isLeftHandVisable)
        {
            isLeftHandVisable = false;
            OutLineFromLeftHandHelper(currentRod.fishingLine.currentLineHandler.EndLineRigidbody.transform);
        }

        #endregion

        // Pitch-following and the pose weights below apply only while the left arm is in IK mode.
        bool isLooking = FullBodyAvatar.CurrentArmLeftState == FullBodyAvatar.ArmLeft.IK ? true : false;

        #region fight with fish

        FishEntity fishRod = FishEntity.CurrentFishInFight;

        if (fishRod)
        {
            FullBodyAvatar.SetFishOnRod(FullBodyAvatar.FishOnRod.Hook);
        }
        else
        {
            FullBodyAvatar.SetFishOnRod(FullBodyAvatar.FishOnRod.None);
        }
        #endregion

        if (currentRod.currentReel.isHandOnHandle)
        {
            FullBodyAvatar.SetFingersLeft(FullBodyAvatar.FingersLeft.OnReelHandle);
        }
        else
        {
            FullBodyAvatar.SetFingersLeft(FullBodyAvatar.FingersLeft.Idle);
        }

        if (InputManager.isPullUpRod)
        {
            FullBodyAvatar.SetFingersRight(FullBodyAvatar.FingersRight.OnRodTight);
        }
        else
        {
            FullBodyAvatar.SetFingersRight(FullBodyAvatar.FingersRight.OnRodLoose);
        }

            float playerPullRate = GetPlayerHandPower();
        // An unhooked fish in the fight makes the pull very fast, rate 7. For example, rising from
        // 0 toward 0.7, handPullUp passes 0.3 in about 0.04 s, which hooks the fish and raises
        // OnRodJam.
        if (fishRod && !fishRod.IsHooked)
        {
            playerPullRate = 7f;
            if(handPullUp >= 0.3f)
            {
                fishRod.IsHooked = true;
                OnRodJam?.Invoke(this);
            }
        }

        float tPullUp = InputManager.isPullUpRod ? 1 : 0;
        float tFlectionLeft = 0f;
        float tFlectionUp = 0f;

        float tConnectorDistance = Vector3.Distance(currentRod.fishingLine.currentLineHandler.EndLineRigidbody.transform.position, transform.position);
        // Side bend applies only with over 1 unit of line out, no throw in progress and the line
        // end more than 5 units away.
        if (!currentRod.isThrowing && currentRod.fishingLine.currentLineHandler.PhisicsLineOut > 1 && (tConnectorDistance > 5))
        {
            Vector3 connectorDirection = currentRod.fishingLine.currentLineHandler.EndLineRigidbody.transform.position - transform.position;
            connectorDirection.y = 0f;
            connectorDirection.Normalize();

            Vector3 pDirection = transform.forward;
            pDirection.y = 0f;
            pDirection.Normalize();

            // Horizontal signed angle from the line to the player's facing, divided by 45 and
            // clamped. For example, 22.5° gives 0.5, and 90° gives 1.
            tFlectionLeft = Mathf.Clamp(Vector3.SignedAngle(connectorDirection, pDirection, Vector3.up) / 45f, -1f, 1f);
        }

        if (isLooking)
        {
            // Euler x under 180 gives a negative fraction of MaximumX; above 180 wraps to a
            // positive fraction of −MinimumX. For example, 30 with MaximumX 60 gives −0.5.
            if (CameraPivot.localEulerAngles.x < 180)
            {
                tFlectionUp = UnityEngine.Mathf.InverseLerp(0f, firstPersonController.m_MouseLook.MaximumX, CameraPivot.localEulerAngles.x);
                tFlectionUp *= -1;
            }
            else
            {
                tFlectionUp = UnityEngine.Mathf.InverseLerp(0f, -firstPersonController.m_MouseLook.MinimumX, 360f - CameraPivot.localEulerAngles.x);
            }
        }

        #region StatusTest

        // Pull strength is 0.7 at level, falling to 0.2 at full positive flection and 0.3 at full
        // negative, so tPullUp tops out at 0.7.
        float tSpeedPunchRod = 0.7f;
        if (tFlectionUp > 0)
        {
            tSpeedPunchRod = Mathf.Lerp(0.7f, 0.2f, tFlectionUp);
        }
        else
        {
            tSpeedPunchRod = Mathf.Lerp(0.7f, 0.3f, -tFlectionUp);
        }
        tPullUp *= tSpeedPunchRod;

        // Pulling straightens the side bend by at most 28%, since tPullUp × 0.4 is at most 0.28.
        float tClampLeftRot = Mathf.Lerp(tFlectionLeft, 0f, tPullUp * 0.4f);

        #endregion

        // The offset is added after the pull strength is chosen, so it does not change
        // tSpeedPunchRod.
        tFlectionUp += 0.2f; // przesuniecei sztuczne

        // While a fish can be taken, the pose follows pick progress instead, up to a 0.5 pull with
        // no bend.
        if (isFishCanTaken.Value)
        {
            tPullUp = fishTakeTime / fishTakeTimeTarget * 0.5f;
            tClampLeftRot = 0f;
            tFlectionUp = 0f;
        }

        // Rises at the pull rate per second. It falls toward 0 at one per second, but toward a
        // nonzero target at the pull rate.
        handPullUp = Mathf.MoveTowards(handPullUp, tPullUp, (tPullUp == 0 ? Time.deltaTime : Time.deltaTime * playerPullRate) );
        rotRodLeftRight = Mathf.MoveTowards(rotRodLeftRight, tClampLeftRot, Time.deltaTime * 2);

        // The rod lifts at three times the pull rate and drops at a fixed 3 per second.
        if(tFlectionUp > rotRodUpDown)
        {
            rotRodUpDown = Mathf.MoveTowards(rotRodUpDown, tFlectionUp, Time.deltaTime * playerPullRate * 3);
        }
        else
        {
            rotRodUpDown = Mathf.MoveTowards(rotRodUpDown, tFlectionUp, Time.deltaTime * 3);
        }

        // Pose weights are 1 while looking (IK) and 0 otherwise.
        FullBodyAvatar.RodPullUp(handPullUp, isLooking ? 1f : 0f);
        FullBodyAvatar.RodAngle(rotRodLeftRight, rotRodUpDown, (isLooking) ? 1f : 0f, (isLooking) ? 1f : 0f);
    }

    /// <summary>
    /// Null returns the left arm to Idle and takes the hand off the reel handle. A "Reel" tag puts
    /// the hand on the reel handle by IK, and "ReelUnlock" reaches for the bail handle with the
    /// hand off the handle. Other tags do nothing.
    /// </summary>
    public void InteractiveLeftHand(Transform interactiveObject)
    {
        if (interactiveObject == null)
        {
            FullBodyAvatar.LeftArmControl(FullBodyAvatar.ArmLeft.Idle);
            if (currentRod && currentRod.currentReel)
            {
                currentRod.currentReel.isHandOnHandle = false;
            }
            return;
        }

        switch (interactiveObject.tag)
        {
            case "Reel":
                FullBodyAvatar.LeftArmControl(FullBodyAvatar.ArmLeft.IK, currentRod.currentReel.handle);
                if (currentRod && currentRod.currentReel)
                {
                    currentRod.currentReel.isHandOnHandle = true;
                }
                break;

            case "ReelUnlock":
                FullBodyAvatar.LeftArmControl(FullBodyAvatar.ArmLeft.IK, currentRod.currentReel.BailHandle);
                if (currentRod && currentRod.currentReel)
                {
                    currentRod.currentReel.isHandOnHandle = false;
                }
                break;

            default:
                break;
        }
    }
    #region Player Flash Light
    /// <summary>
    /// Opens the angler view for the fish in the fight; does nothing without one.
    /// </summary>
    private void ViewAngler()
    {
        if (!FishEntity.CurrentFishInFight)
        {
            return;
        }

        ShowAnglerFishView(FishEntity.CurrentFishInFight.Data.Species, FishEntity.CurrentFishInFight.Weight);
    }

    private void FlashlightHandler()
    {
        if (InputManager.isHeadFlashLight)
        {
            // The light turns on only if a ChatManager exists and chat is closed or the game is
            // paused. It turns off as soon as the input flag clears.
            if (Singleton<ChatManager>.Instance != null && (Singleton<ChatManager>.Instance.IsChatOpen == false || Time.timeScale == 0) && flashLight.activeSelf == false)
            {
                flashLight.SetActive(true);
            }

        }
        else
        {
            if (flashLight.activeSelf)
            {
                flashLight.SetActive(false);
            }
        }
    }

    #endregion
}

/*
 * Runs the player of a fishing game: body movement and mouse look, water handling, footsteps, and
 * the whole rod cycle of holding, aiming, casting, striking, hooking, landing and cutting. Update
 * handles movement, the rod pose, catching and landing, camera zoom, casting input and the head
 * flashlight, while FixedUpdate handles mouse look, attaching or dropping the rod in the right
 * hand, and writing the rod's status into save data. The steps share state through the cast flags,
 * RodPullUp, currentRod and the "ThrowRod" integer on interactiveObjectsAnimator, where -1 means
 * idle and the other values mark cast and landing phases. Start must cache the camera and
 * animators before any of this runs, and nearly every rod step does nothing until AutoJointRod has
 * set currentRod.
 */
using System.Collections;
using System.Collections.Generic;
using RootMotion.FinalIK;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(AudioSource))]
public class PlayerMain : MonoBehaviour {
    /// <summary>
    /// Start initialises it with the player and camera transforms, and RotateView drives it in
    /// FixedUpdate.
    /// </summary>
    [SerializeField] private UnityStandardAssets.Characters.FirstPerson.MouseLook m_MouseLook;
    [SerializeField] private float m_JumpSpeed;
    [SerializeField] private float m_StickToGroundForce;
    [SerializeField] private float m_GravityMultiplier;
    /// <summary>
    /// PlayFootStepAudio picks only from index 1 upward and then swaps the played clip into slot 0,
    /// so each of these footstep arrays keeps its most recent clip at the front.
    /// </summary>
    [SerializeField] private AudioClip[] m_FootstepSounds;
    [SerializeField] private AudioClip[] m_FootstepSoundsWater;
    [SerializeField] private AudioClip[] m_FootstepSoundsBridge;
    [SerializeField] private AudioClip[] m_FootstepSoundsStone;
    [SerializeField] private AudioClip m_JumpSound;
    [SerializeField] private AudioClip m_LandSound;

    private CharacterController characterController;
    [HideInInspector] public Animator animator;
    private AudioSource m_AudioSource;
    /// <summary>
    /// Set to a small downward push while grounded, and recomputed from gravity on every airborne
    /// frame rather than accumulated.
    /// </summary>
    private Vector3 verticalVelocity;
    private bool m_Jump;
    /// <summary>
    /// Set by setmJump and cleared by unsetmJump; while true it keeps root motion on and adds a
    /// forward push when strafing right.
    /// </summary>
    [HideInInspector] public bool m_Jumping;

    /// <summary>
    /// Local camera position captured in Start and restored whenever the first-person view is
    /// selected.
    /// </summary>
    private Vector3 mainCameraStartPosition;
    /// <summary>
    /// Points at the main camera, or at the underwater camera while that one is active.
    /// </summary>
    [HideInInspector] public Camera currentCameraView;
    [HideInInspector] public GameObject underWaterCamera;
    /// <summary>
    /// Depth of the player below the water plane: negative when below, clamped to 0 when at or
    /// above it (see CheckGround).
    /// </summary>
    [HideInInspector] public float m_underWaterlevel;
    public GameObject waterFXStepfootPrefab;

    public Camera m_Camera;
    public Sex sex;

    /// <summary>
    /// Current camera mode; FishView pauses walking and mouse look.
    /// </summary>
    public CameraTypeView m_CameraTypeView;

    public Transform ThirdPersonCameraPoint;
    public Transform ThirdPersonCameraFishPoint;

    //Zoom
    private bool isZoomCamera=false;

    public GameObject currentRightHandObject;

    /// <summary>
    /// Null whenever no rod is attached; only AutoJointRod assigns or clears it.
    /// </summary>
    public Rod currentRod = null;

    public Podbierak podbierak;
    public Chwytak chwytak;

    public Transform interactiveObjects;
    private InteractionControl interactionControl;
    [HideInInspector] public Animator interactiveObjectsAnimator;
    public Transform leftHand;
    public Transform leftHandFishLinePoint;
    public Vector3 leftHandPodbierakDefinePosition;
    public Transform rightHandJointPoint;
    public HeadFlashlight headFlashlight;
    /// <summary>
    /// Normalised time (0 to 0.95) of the "PullUpRod" clip on animator layer 3, i.e. how far the
    /// rod is raised.
    /// </summary>
    [HideInInspector] public float RodPullUp = 0f;
    float cameraFollowDistance = 2f;
    /// <summary>
    /// Tag of the last collider the CharacterController touched, set in OnControllerColliderHit;
    /// "Bridge" and "Stone" choose footstep sets.
    /// </summary>
    string groundTypeTag="";

    /// <summary>
    /// Set while the strike input raises the rod and cleared only once RodPullUp has fallen back to
    /// exactly 0 with little line out; while set, no new cast can start.
    /// </summary>
    bool throwLocked = false;
    /// <summary>
    /// True from the start of either cast until it is reset; it freezes walking input and marks the
    /// rod as InUse in save data.
    /// </summary>
    [HideInInspector] public bool isThrowStarted = false;
    /// <summary>
    /// The two pre-cast flags make PlayerFishAndPullUpRod skip its work while a near target is
    /// being aimed or the far power bar is charging.
    /// </summary>
    [HideInInspector] public bool preCastNearFlag;
    [HideInInspector] public bool preCastFarFlag;

    /// <summary>
    /// Near-cast aiming mode, toggled by the targeting input.
    /// </summary>
    bool throwTargeting = false;
    [HideInInspector] public bool isThrowStartTargeting = false;
    [HideInInspector] public bool isThrowStartFar = false;

    /// <summary>
    /// Fills the component and camera references every other method relies on; interactiveObjects
    /// must be assigned, and the camera is cached before MouseLook.Init and SetCameraViewType
    /// because both use it.
    /// </summary>
    void Start() {

        animator = GetComponent<Animator>();
        interactiveObjectsAnimator = interactiveObjects.GetComponent<Animator>();
        m_AudioSource = GetComponent<AudioSource>();
        characterController = GetComponent<CharacterController>();
        m_Camera = Camera.main;
        currentCameraView = m_Camera;
        // Replaces the default of 60 with the camera's real field of view, so zooming out returns
        // to the scene's setting.
        startCameraFieldOfView = m_Camera.fieldOfView;
        mainCameraStartPosition = m_Camera.transform.localPosition;

        m_MouseLook.Init(transform, m_Camera.transform);

        m_Jumping = false;

        GameManager.Instance.SetMouseCurrsor(false);
        InputManager.isHeadFlashLight = false;
        SetCameraViewType(CameraTypeView.FirstPerson);
    }

    /// <summary>
    /// Field-of-view end points for zoomInOutTargetCamera: the starting view and the zoomed aiming
    /// view.
    /// </summary>
    private float startCameraFieldOfView = 60f;
    private float zoomTargetCameraFieldOfView = 40f;

    /// <summary>
    /// Order matters: a cast reset runs first so the rest of the frame sees the line pulled in,
    /// movement runs before the water depth is measured, and the rod pose is updated before
    /// catching, landing and casting read its state.
    /// </summary>
    private void Update() {
        if (InputManager.isCastReset) {
            ResetCast();
        }

        AutomaticCharacterController();
        UnderWaterCameraControler();

        CheckGround();

        LeftRightRod();
        PlayerFishAndPullUpRod();
        ConnectingLineToHand();
        CheckAndCatchFish();
        CheckGetFishFromWater();
        zoomInOutTargetCamera(isZoomCamera);

        PlayerThrowRodControl();

        // Turns the lamp on only when input asks for it and it is off, and turns it off whenever
        // input no longer asks for it.
        if (headFlashlight) {
            if (!headFlashlight.gameObject.activeSelf && InputManager.isHeadFlashLight) {
                headFlashlight.gameObject.SetActive(true);
            }
            else if (!InputManager.isHeadFlashLight) {
                headFlashlight.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// AutoJointRod runs before the rod checks, so currentRod already reflects this step's attach
    /// or detach.
    /// </summary>
    private void FixedUpdate() {
        RotateView();
        AutoJointRod();

        if (currentRod != null) {
            // With the rod idle ("ThrowRod" -1), the left hand leaves the reel when no line is out
            // and grabs it when line is out.
            if(interactiveObjectsAnimator.GetInteger("ThrowRod") == -1&& currentRod.fishingLine.ropeOut == 0f) {
                if (ScriptsHandler.Instance.m_InteractionControl.LeftHandInteractionWithReel) {
                    ScriptsHandler.Instance.m_InteractionControl.StopReelInteractionWithLeftHand();
                }

            }
            else if (interactiveObjectsAnimator.GetInteger("ThrowRod") == -1 && currentRod.fishingLine.ropeOut > 0f) {
                if (!ScriptsHandler.Instance.m_InteractionControl.LeftHandInteractionWithReel) {
                    ScriptsHandler.Instance.m_InteractionControl.StartReelInteractionWithLeftHand();
                }
            }

            // Saves the rod's status each physics step: InUse while line is out or a cast is being
            // aimed or thrown, InHand while it is just held.
            if (currentRod != null) {
                if (currentRod.fishingLine.ropeOut == 0) {
                    if (isThrowStarted || throwTargeting) {
                        SaveDataManager.Instance.GetCurrentPlayerData().PlayerRods[currentRod.rodIndex].status = GameManager.PlayerData.CRods.Status.InUse;
                    } else {
                        SaveDataManager.Instance.GetCurrentPlayerData().PlayerRods[currentRod.rodIndex].status = GameManager.PlayerData.CRods.Status.InHand;
                    }

                } else {
                    SaveDataManager.Instance.GetCurrentPlayerData().PlayerRods[currentRod.rodIndex].status = GameManager.PlayerData.CRods.Status.InUse;
                }
            }
        }
    }

    /// <summary>
    /// Turns the rod toward the end of the line. The signed angle between the direction to the line
    /// end and the player's forward axis is divided by 70 and clamped, so 35° gives 0.5 and
    /// anything past 70° gives ±1. The clip played is chosen from the sign of that target, and its
    /// normalised time comes from the smoothed rotRodLeftRight.
    /// </summary>
    void LeftRightRod() {
        if (currentRod == null)
            return;
        Vector3 directionToPoint = currentRod.fishingLine.currentLineHandler.EndLineRigidbody_1.position - transform.position;
        float dist = Vector3.Distance(currentRod.fishingLine.currentLineHandler.EndLineRigidbody_1.position, transform.position);
        float angle = Mathf.Clamp( Vector3.SignedAngle(directionToPoint, transform.forward, Vector3.up) / 70f,-1f,1f);

        // Within 5 m of the line end the rod is steered back to centre.
        if (dist < 5f) {
            angle = 0;
        }
        // Moves by at most Time.deltaTime per call, so a full swing from 0 to 1 takes at least a
        // second; Update and PlayerFishAndPullUpRod can both call this in one frame.
        rotRodLeftRight = Mathf.MoveTowards(rotRodLeftRight, angle, Time.deltaTime);

        if (angle < 0)//направление в право
            interactiveObjectsAnimator.Play("RodLeft", 5, Mathf.Abs(rotRodLeftRight));

        if (angle > 0)//в лево
            interactiveObjectsAnimator.Play("RodRight", 5, Mathf.Abs(rotRodLeftRight));//другая анимация
        else
            interactiveObjectsAnimator.Play("RodLeft", 5, Mathf.Abs(rotRodLeftRight));
    }

    void ResetRodPulls() {
        RodPullUp = 0f;
        rotRodLeftRight = 0f;
    }

    /// <summary>
    /// Sets how far the rod is raised. With more than 2 units of line out, holding the strike input
    /// lifts it toward 0.95; otherwise it follows the camera's pitch. With less line out it sinks
    /// to 0.
    /// </summary>
    void PlayerFishAndPullUpRod() {
        if (preCastNearFlag)
            return;
        if (preCastFarFlag)
            return;

        if (currentRod != null) {
            // While a cast animation plays, all rod pose layers are held at their start.
            if (currentRod.isTrowing) {
                interactiveObjectsAnimator.Play("RodLeft", 5, 0);
                interactiveObjectsAnimator.Play("RodRight", 5, 0);
                interactiveObjectsAnimator.Play("PullUpRod", 3, 0);
                return;
            }

            float shakeForece = 0f;
            if (currentRod.fishingLine.ropeOut > 2) {
                if (InputManager.isPullUpRod) // подсечь
                {
                    shakeForece = currentRod.currentRodStrength;
                    // A stronger rod rises more slowly: strength 0.3 gives a rate of 1.0 per
                    // second, and strength 0.8 gives 0.5 per second.
                    RodPullUp = Mathf.MoveTowards(RodPullUp, 0.95f,Time.deltaTime * (1.3f - currentRod.currentRodStrength));
                    throwLocked = true;
                } else {
                    // localRotation.x is the quaternion's x component, not an angle. For example x
                    // = 0 gives 0.3 × 1.3 = 0.39, x = -0.2 (looking up) gives 0.65, and any x of
                    // 0.3 or more gives 0.
                    upDownCameraPos = -(m_Camera.transform.localRotation.x - 0.3f);
                    upDownCameraPos = Mathf.Clamp01(upDownCameraPos * 1.3f);
                    upDownCameraPos = Mathf.Clamp(upDownCameraPos, 0f, 0.95f);
                    RodPullUp = Mathf.MoveTowards(RodPullUp,upDownCameraPos, Time.deltaTime * 1.3f);
                }
                LeftRightRod();
            } else {
                RodPullUp = Mathf.MoveTowards(RodPullUp,0f, Time.deltaTime * 2f);
                // MoveTowards lands exactly on its target, so this equality check does release the
                // lock once the rod is fully lowered.
                if (RodPullUp == 0f) {
                    throwLocked = false;
                }
            }

            // shakeForece stays 0 unless the strike input is held, so shaking only happens during
            // a strike; for example strength 0.5 at RodPullUp 0.8 gives 0.8.
            if (RodPullUp != 0) {
                interactiveObjectsAnimator.SetFloat("ShakeRod",(shakeForece *2) * RodPullUp);
            } else {
                interactiveObjectsAnimator.SetFloat("ShakeRod", 0f);
            }
            interactiveObjectsAnimator.Play("PullUpRod", 3, RodPullUp);
        }
    }

    /// <summary>
    /// Runs the two cast flows, near aiming and far power throw. It returns at once unless the rod
    /// is whole, not locked by a strike, not already throwing, has no line out and no fish, the
    /// catch panel is closed, no additive scene is loaded, and the rod's equipment slot is
    /// Completed.
    /// </summary>
    void PlayerThrowRodControl() {
        if (currentRod != null) {
            if (currentRod.isDamage) {
                return;
            }
            if (throwLocked)
                return;
            if (currentRod.isTrowing) {
                return;
            }

            if (currentRod.fishingLine.ropeOut > 0f) {
                return;
            }

            if (currentRod.fishingLine.fishObject) {
                return;
            }

            if (ScriptsHandler.Instance.m_HudManager.fishCatchPanel) {
                return;
            }

            if(GameManager.Instance.addectiveSceneLoaded != "none") {
                return;
            }

            if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentRod.indexOfslot].status != GameManager.PlayerData.CSlots.Status.Completed) {
                return;
            }

            float throwPower = 0;

            //Kid trow near
            if (!isThrowStartTargeting && !isThrowStartFar && !isThrowStarted) {
                // The first targeting press enters aiming and returns, so the far-cast block below
                // is skipped for that frame; a second press cancels aiming and undoes its state.
                if (InputManager.isCastTargeting && throwTargeting == false) {//Если нажали левую кнопку мыши (RecastTargeting)
                    throwTargeting = true;
                    interactiveObjectsAnimator.SetInteger("ThrowRod", 0);
                    return;
                } else if (InputManager.isCastTargeting && throwTargeting == true) {//Если нажали левую кнопку мыши (RecastTargeting)
                    isThrowStarted = false;
                    throwTargeting = false;
                    preCastNearFlag = false;
                    ScriptsHandler.Instance.m_CanvasManager.StopThrowingBar();
                    interactiveObjectsAnimator.SetInteger("ThrowRod", -1);
                    isZoomCamera = false;
                    currentRod.DestroyThrowtarget();
                    currentRod.fishingLine.reel.UnlockKablag(false);
                    return;
                } else if (throwTargeting) {
                    // Aim power comes from the camera quaternion's x: x = 0.2 gives 0.6, and x =
                    // -0.1 gives 1.2, which is clamped to 1. Looking down hard bottoms out at 0.2.
                    throwPower = 1-(m_Camera.transform.localRotation.x*2);
                    throwPower = Mathf.Clamp(throwPower,0.2f,1f);
                    // The near target uses a fixed range of 10; a false result aborts the whole
                    // aim and shows a popup.
                    if (currentRod.SetThrowTarget(10f, throwPower, true)) {
                        interactiveObjectsAnimator.ResetTrigger("StopThrowing");
                        isZoomCamera = true;
                        preCastNearFlag = true;
                    } else {
                        isThrowStartTargeting = false;
                        isZoomCamera = false;
                        throwTargeting = false;
                        preCastNearFlag = false;
                        isThrowStarted = false;
                        ScriptsHandler.Instance.m_CanvasManager.StopThrowingBar();
                        interactiveObjectsAnimator.SetInteger("ThrowRod", -1);
                        currentRod.fishingLine.reel.UnlockKablag(false);
                        GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("WRONG_ROD_THROW"), ScriptsHandler.Instance.m_Canvas.transform);
                        return;
                    }

                    if (preCastNearFlag) {
                        ScriptsHandler.Instance.m_CanvasManager.ShowHideThrowingBar(true, throwPower);
                        // Confirming with the far-cast input launches the near cast ("ThrowRod"
                        // 1). Setting isThrowStartTargeting here keeps the far-cast block below
                        // from also running.
                        if (InputManager.isCastFar && throwTargeting) {
                            interactiveObjectsAnimator.SetInteger("ThrowRod", 1);
                            isThrowStartTargeting = true;
                            throwTargeting = false;

                            preCastNearFlag = false;
                            isThrowStarted = true;

                            currentRod.HideThrowTarget();
                            ScriptsHandler.Instance.m_CanvasManager.StopThrowingBar();
                            isZoomCamera = false;
                        }
                    }

                    
                }
            }

            //Man trow far
            if (!isThrowStartTargeting && !isThrowStartFar && !throwTargeting) {
                // Far cast: on every frame the far input is set, the cast stays in charging
                // ("ThrowRod" 2) with the bar shown. On the first frame without that input, the
                // bar's value becomes the throw power.
                float powerValue = 0.0f;
                if (InputManager.isCastFar) {//Если нажали правую кнопку мыши (RecastFar)
                    interactiveObjectsAnimator.SetInteger("ThrowRod", 2);
                    preCastFarFlag = true;
                    ScriptsHandler.Instance.m_CanvasManager.ShowHideThrowingBar(true, 0);
                    isThrowStarted = true;
                } else if (preCastFarFlag) {
                    powerValue = ScriptsHandler.Instance.m_CanvasManager.StopThrowingBar();
                    currentRod.targetThrowPower = powerValue;

                    Debug.Log("currentRod.targetThrowPower: " + currentRod.targetThrowPower.ToString());
                    throwPower = powerValue;
                    // Clamped to at least 0.01 so even an empty bar gives a small throw; it is
                    // passed with the rod's own throwRange.
                    throwPower = Mathf.Clamp(throwPower, 0.01f, 1f);
                    if (currentRod.SetThrowTarget(currentRod.throwRange, throwPower, false)) {
                        interactiveObjectsAnimator.ResetTrigger("StopThrowing");
                        isThrowStartFar = true;
                        preCastFarFlag = false;
                        interactiveObjectsAnimator.SetInteger("ThrowRod", 3);
                    } else {
                        isThrowStartFar = false;
                        preCastFarFlag = false;
                        isThrowStarted = false;
                        interactiveObjectsAnimator.SetInteger("ThrowRod", -1);
                        currentRod.HideThrowTarget();
                        ScriptsHandler.Instance.m_CanvasManager.StopThrowingBar();
                        GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("WRONG_ROD_THROW"), ScriptsHandler.Instance.m_Canvas.transform);
                    }
                }
            }
    
        }
    }

    /// <summary>
    /// Pulls the line fully in and idles the rod, but only when a rod is held, no fish is on the
    /// line or biting the hook or lure, and no cast is being aimed or thrown.
    /// </summary>
    public void ResetCast() {
        if (currentRod == null) {
            return;
        }

        if(currentRod.fishingLine.fishObject != null) {
            return;
        }

        if (throwTargeting) {
            return;
        }

        if (isThrowStarted) {
            return;
        }

        if (currentRod.fishingLine.lure != null && currentRod.fishingLine.lure.takeFish) {
            return;
        }

        if (currentRod.fishingLine.hook != null && currentRod.fishingLine.hook.takeFish) {
            return;
        }

        currentRod.fishingLine.ropeOut = 0;
        SetAnimationToIdleByLineOut(0);
    }

    private float zoomTime = 0f;
    /// <summary>
    /// Eases the field of view toward the zoom or start value. zoomTime grows each frame and is
    /// used as the Lerp factor, so by the time it reaches 1 second the value lands exactly on the
    /// target; the equality checks then reset zoomTime.
    /// </summary>
    void zoomInOutTargetCamera(bool isIn) {
        
        if (isIn && m_Camera.fieldOfView == zoomTargetCameraFieldOfView) {
            zoomTime = 0;
            return;
        } else if (!isIn && m_Camera.fieldOfView == startCameraFieldOfView) {
            zoomTime = 0;
            return;
        }

        zoomTime += Time.deltaTime;
        if (isIn) {
            m_Camera.fieldOfView = Mathf.Lerp(m_Camera.fieldOfView, zoomTargetCameraFieldOfView, zoomTime);
        } else {
            m_Camera.fieldOfView = Mathf.Lerp(m_Camera.fieldOfView, startCameraFieldOfView, zoomTime);
        }
    }

    /// <summary>
    /// Does nothing unless lineOut is 0; otherwise it returns the rod to idle, zeroes the pull-up
    /// and left/right layers, rebinds the reel's animation and frees the left hand from the reel.
    /// </summary>
    public void SetAnimationToIdleByLineOut(float lineOut) {
        if (lineOut == 0) {
            if (interactiveObjectsAnimator.GetInteger("ThrowRod") != -1) {
                interactiveObjectsAnimator.SetInteger("ThrowRod", -1);
            }
            interactiveObjectsAnimator.Play("PullUpRod", 3, 0);
            interactiveObjectsAnimator.Play("RodRight", 5, 0);
            interactiveObjectsAnimator.Play("RodLeft", 5, 0);
            currentRod.fishingLine.reel.RebindAnim();
            if (ScriptsHandler.Instance.m_InteractionControl.LeftHandInteractionWithReel) {
                ScriptsHandler.Instance.m_InteractionControl.StopReelInteractionWithLeftHand();
            }
        }
    }

    /// <summary>
    /// Passes the reeling speed to the "Reeling" animator float.
    /// </summary>
    public void ReelindAddactiveAnim(float speed) {
        interactiveObjectsAnimator.SetFloat("Reeling", speed);
    }

    /// <summary>
    /// Brings a hooked fish out of the water. Landing starts when the fish is within 3.5 m of the
    /// rod connector on the ground plane (heights ignored) and less than 3 units of line remain. A
    /// kinematic hand point then marks a landing in progress, and the fish's weight decides between
    /// the hand and the Podbierak.
    /// </summary>
    public void CheckGetFishFromWater() {
        if (currentRod == null)
            return;

        if (currentRod.fishingLine.fishObject == null)
            return;

        // No landing while the fish is already in the hand or with the Chwytak, the Podbierak is
        // done, or the fish sits in it.
        if (ScriptsHandler.Instance.m_InteractionControl.leftHandPoster== InteractionControl.LeftHandPoster.HandFish) {
            return;
        }

        if (ScriptsHandler.Instance.m_InteractionControl.leftHandPoster == InteractionControl.LeftHandPoster.HandChwytak) {
            return;
        }

        if (podbierak!=null && podbierak.isDone) {
            return;
        }

        if (currentRod.fishingLine.fishObject.stage == FishMovement.Stage.onPodbierak) {
            return;
        }

        Vector3 a = this.currentRod.fishingLine.toRodConnector.position;
        Vector3 b = this.currentRod.fishingLine.fishObject.transform.position;

        // Example: connector at (0, 5, 0) and fish at (3, 0, 0) are 3 m apart on the ground plane,
        // so with 2 units of line out landing begins.
        if (Vector3.Distance(new Vector3(a.x,0, a.z), new Vector3(b.x, 0, b.z)) < 3.5f && currentRod.fishingLine.ropeOut < 3f) {
            this.currentRod.fishingLine.ropeOut = 0f;
            currentRod.fishingLine.fishObject.stage = FishMovement.Stage.getFish;

            if (ScriptsHandler.Instance.m_InteractionControl.LeftHandInteractionWithReel) {
                ScriptsHandler.Instance.m_InteractionControl.StopReelInteractionWithLeftHand();
            }

            currentRod.fishingLine.handFishHandPoint.GetComponent<Rigidbody>().isKinematic = true;
            interactiveObjectsAnimator.SetInteger("ThrowRod", -3);

            // The lure is checked first, so a hook's body is released only when there is no lure.
            if (currentRod.fishingLine.lure) {
                currentRod.fishingLine.lure.rigidbody.isKinematic = false;
            }
            else if (currentRod.fishingLine.hook) {
                currentRod.fishingLine.hook.rigidbody.isKinematic = false;
            }
        }


        if (currentRod.fishingLine.handFishHandPoint.GetComponent<Rigidbody>().isKinematic) {


            // Fish under 1.5 weight move to the left hand at 3 units per second and are handed
            // over on arrival; heavier fish need the Podbierak.
            if(currentRod.fishingLine.fishObject.fishStats.current_weight<1.5f) {
                currentRod.fishingLine.handFishHandPoint.transform.position = Vector3.MoveTowards(currentRod.fishingLine.handFishHandPoint.transform.position, ScriptsHandler.Instance.m_InteractionControl.LeftHandFish.transform.position, Time.deltaTime * 3f);
                if (currentRod.fishingLine.handFishHandPoint.transform.position == ScriptsHandler.Instance.m_InteractionControl.LeftHandFish.transform.position) {
                    GetFishToHand();
                }
            } else {
                // Heavier fish switch the left hand to the Podbierak pose, unless that hand is
                // still on the reel.
                if (!ScriptsHandler.Instance.m_InteractionControl.LeftHandInteractionWithReel) {
                    ScriptsHandler.Instance.m_InteractionControl.leftHandPoster = InteractionControl.LeftHandPoster.HandPodbierak;
                }

                // This path moves the hand point to podbierak.fishPoint, so it needs podbierak to
                // be set whenever the left hand is working with it.
                if (ScriptsHandler.Instance.m_InteractionControl.LeftHandInteractionWithPodbierak) {
                    currentRod.fishingLine.handFishHandPoint.transform.position = Vector3.MoveTowards(currentRod.fishingLine.handFishHandPoint.transform.position, podbierak.fishPoint.transform.position, Time.deltaTime * 2f);
                    if (currentRod.fishingLine.handFishHandPoint.transform.position == podbierak.fishPoint.transform.position) {
                        // The parent check runs the hand-over only once. Setting the stage to
                        // onPodbierak makes the guard at the top return on later frames, and the
                        // hand point's physics is released.
                        if (currentRod.fishingLine.fishObject.transform.parent != podbierak.fishPoint.transform) {
                            currentRod.fishingLine.fishObject.transform.SetParent(podbierak.fishPoint.transform);
                            interactiveObjectsAnimator.SetBool("isGetPodbierak", true);
                            podbierak.animator.SetBool("GetPodbierak", true);

                            currentRod.fishingLine.fishObject.stage = FishMovement.Stage.onPodbierak;
                            currentRod.fishingLine.fishObject.GetComponent<Rigidbody>().isKinematic = true;
                            currentRod.fishingLine.handFishHandPoint.GetComponent<Rigidbody>().isKinematic = false;
                            podbierak.fish = currentRod.fishingLine.fishObject.transform;
                            Debug.Log("Fish in podbierak");
                        }
                    }
                }

            }
            

            
        }
    }

    /// <summary>
    /// Ends a landing: removes the Podbierak and the Chwytak, pulls in the line if the rod is not
    /// idle, resets the hand and rod animation, then destroys the fish and its hand helper. It
    /// needs currentRod and a fish on the line.
    /// </summary>
    public void DestroyCurrentFish() {
        if (podbierak != null) {
            ScriptsHandler.Instance.m_InteractionControl.StopPodbierakInteractionWithLeftHand();
            Destroy(podbierak.gameObject);
        }
        // With a Chwytak present, CreateChwytak(true) goes down its destroy branch.
        if (chwytak) {
            CreateChwytak(true);
        }

        if (interactiveObjectsAnimator.GetInteger("ThrowRod") != -1) {
            currentRod.fishingLine.ropeOut = 0;
            interactiveObjectsAnimator.SetInteger("ThrowRod", -1);
        }
        interactiveObjectsAnimator.SetBool("isFishHand", false);
        interactiveObjectsAnimator.SetBool("isFish", false);
        
        interactiveObjectsAnimator.Play("PullUpRod", 3, 0);
        interactiveObjectsAnimator.Play("RodRight", 5, 0);
        interactiveObjectsAnimator.Play("RodLeft", 5, 0);
        currentRod.fishingLine.handFishHandPoint.GetComponent<Rigidbody>().isKinematic = false;
        currentRod.fishingLine.reel.RebindAnim();

        ScriptsHandler.Instance.m_InteractionControl.leftHandPoster = InteractionControl.LeftHandPoster.None;
        Destroy(currentRod.fishingLine.fishObject.gameObject);

        if (currentRod.fishingLine.lineHookHandHelper) {
            Destroy(currentRod.fishingLine.lineHookHandHelper.gameObject);
            currentRod.fishingLine.lineHookHandHelper = null;
        }
        currentRod.fishingLine.fishObject = null;
    }

    /// <summary>
    /// Undoes the Podbierak landing pose and pulls the line in, but leaves the fish and the
    /// Podbierak object alone.
    /// </summary>
    public void ResetPodbierakFishing() {
        ScriptsHandler.Instance.m_InteractionControl.leftHandPoster = InteractionControl.LeftHandPoster.None;
        interactiveObjectsAnimator.SetBool("isFishHand", false);
        interactiveObjectsAnimator.SetBool("isFish", false);

        interactiveObjectsAnimator.Play("PullUpRod", 3, 0);
        interactiveObjectsAnimator.Play("RodRight", 5, 0);
        interactiveObjectsAnimator.Play("RodLeft", 5, 0);
        currentRod.fishingLine.handFishHandPoint.GetComponent<Rigidbody>().isKinematic = false;
        currentRod.fishingLine.reel.RebindAnim();
        currentRod.fishingLine.ropeOut = 0f;
    }

    /// <summary>
    /// A fish already being landed (getFish or onPodbierak) makes the cut return before anything
    /// happens; any other hooked fish is released first.
    /// </summary>
    public void CutLine() {
        Debug.Log("Cut line");

        if (currentRod.fishingLine.fishObject != null) {
            if (currentRod.fishingLine.fishObject.stage == FishMovement.Stage.getFish) {
                return;
            }
            else if (currentRod.fishingLine.fishObject.stage == FishMovement.Stage.onPodbierak) {
                return;
            }
            currentRod.fishingLine.fishObject.unHook();
            currentRod.fishingLine.fishObject = null;
            interactiveObjectsAnimator.SetBool("isFish", false);
            currentRod.fishingLine.ropeOut = 0;
        }

        // Leaves the underwater view only when it is switched on, then cuts the items and hides
        // the rod after the delays in DoneCutLineAndMessageBox.
        if (InputManager.isUnderwaterCamera) {
            DestroyUnderwaterCamera();
        }

        ScriptsHandler.Instance.m_InventoryManager.CutItems();

        StartCoroutine(DoneCutLineAndMessageBox());
    }

    /// <summary>
    /// Unlike CutLine, the rod is still hidden and the question box still appears when CutFish
    /// skips a fish that is being landed.
    /// </summary>
    public void RodDamage() {
        CutFish();
        StartCoroutine(DoneDamageRodAndMessageBox());
    }

    /// <summary>
    /// Releases a hooked fish unless it is already being landed; the popup appears only when a fish
    /// was actually released.
    /// </summary>
    public void CutFish() {
        if (currentRod.fishingLine.fishObject != null) {
            if (currentRod.fishingLine.fishObject.stage == FishMovement.Stage.getFish) {
                return;
            } else if (currentRod.fishingLine.fishObject.stage == FishMovement.Stage.onPodbierak) {
                return;
            }
            currentRod.fishingLine.fishObject.unHook();
            currentRod.fishingLine.fishObject = null;
            interactiveObjectsAnimator.SetBool("isFish", false);
            currentRod.fishingLine.ropeOut = 0;
            if (InputManager.isUnderwaterCamera) {
                DestroyUnderwaterCamera();
            }

            GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("CUT_FISH"), ScriptsHandler.Instance.m_Canvas.transform);
        }
    }

    /// <summary>
    /// Idles the rod at once, hides it after 1 second and shows the message box 1 second later.
    /// </summary>
    private IEnumerator DoneCutLineAndMessageBox() {
        SetAnimationToIdleByLineOut(0);
        yield return new WaitForSeconds(1f);
        ScriptsHandler.Instance.m_InventoryManager.HideRod();
        yield return new WaitForSeconds(1f);
        GameManager.Instance.CreateMessageBox("CUT_LINE", ScriptsHandler.Instance.m_Canvas.transform);
    }

    private IEnumerator DoneDamageRodAndMessageBox() {
        SetAnimationToIdleByLineOut(0);
        yield return new WaitForSeconds(1f);
        ScriptsHandler.Instance.m_InventoryManager.HideRod();
        yield return new WaitForSeconds(1f);
        GameManager.Instance.CreateMessageBox("ROD_DAMAGE_QUESTION", ScriptsHandler.Instance.m_Canvas.transform);
    }

    /// <summary>
    /// The HandFish check makes repeat calls do nothing. The fish's animator is stopped, and a
    /// short line of 1.5 plus a helper keeps the line attached to the fish in hand.
    /// </summary>
    public void GetFishToHand() {
        if(ScriptsHandler.Instance.m_InteractionControl.leftHandPoster == InteractionControl.LeftHandPoster.HandFish) {
            return;
        }
        var logic = currentRod.fishingLine.fishObject;

        ScriptsHandler.Instance.m_InteractionControl.leftHandPoster = InteractionControl.LeftHandPoster.HandFish;
        interactiveObjectsAnimator.SetBool("isFishHand", true);
        logic.GetComponent<FishStats>().fishAnimator.SetBool("outhook", true);
        logic.GetComponent<FishStats>().fishAnimator.SetFloat("speed", 0);
        logic.GetComponent<FishStats>().fishAnimator.SetBool("jump", false);

        currentRod.fishingLine.ropeOut = 1.5f;

        currentRod.fishingLine.AddLineHelperHand();
    }

    /// <summary>
    /// Any Podbierak is removed first: the fish is unparented before the Podbierak is destroyed so
    /// it is not destroyed along with it, and ResetPodbierakFishing also pulls the line to 0.
    /// </summary>
    public void GetFishToChwytak() {
        if (ScriptsHandler.Instance.m_InteractionControl.leftHandPoster == InteractionControl.LeftHandPoster.HandChwytak) {
            return;
        }

        if (podbierak != null) {
            currentRod.fishingLine.fishObject.transform.SetParent(null);
            ScriptsHandler.Instance.m_InteractionControl.StopPodbierakInteractionWithLeftHand();
            Destroy(podbierak.gameObject);
            ResetPodbierakFishing();
        }
        var logic = currentRod.fishingLine.fishObject;

        ScriptsHandler.Instance.m_InteractionControl.leftHandPoster = InteractionControl.LeftHandPoster.HandChwytak;
        interactiveObjectsAnimator.SetBool("isFishHand", false);
        logic.GetComponent<FishStats>().fishAnimator.SetBool("outhook", true);
        logic.GetComponent<FishStats>().fishAnimator.SetFloat("speed", 0);
        logic.GetComponent<FishStats>().fishAnimator.SetBool("jump", false);
    }


    /// <summary>
    /// Creates the Podbierak at the left hand when there is none; when one exists, it is destroyed
    /// only if destroy is true. Unity reports a destroyed object as null, so a later call creates a
    /// fresh one.
    /// </summary>
    public void CreatePodbierak(bool destroy = false) {
        if (podbierak == null) {
            GameObject m_ = Instantiate(ScriptsHandler.Instance.PodbierakPrefab, leftHand.transform.position, Quaternion.identity);
            podbierak = m_.GetComponent<Podbierak>();
            m_.transform.SetParent(leftHand);
            m_.transform.localPosition = Vector3.zero;
            m_.transform.localEulerAngles = Vector3.zero;
            interactiveObjectsAnimator.SetBool("isPutPodbierak", true);
        } else {
            if (destroy) {
                ScriptsHandler.Instance.m_InteractionControl.StopPodbierakInteractionWithLeftHand();
                Destroy(podbierak.gameObject);
            }
        }
    }

    /// <summary>
    /// Works like CreatePodbierak, but the Chwytak is not parented here: Setup is given the fish's
    /// transform and the left hand, so a fish must be on the line.
    /// </summary>
    public void CreateChwytak(bool destroy = false) {
        if (chwytak == null) {
            GameObject m_ = Instantiate(ScriptsHandler.Instance.ChwytakPrefab, leftHand.transform.position, Quaternion.identity);
            chwytak = m_.GetComponent<Chwytak>();
            chwytak.Setup(currentRod.fishingLine.fishObject.transform, leftHand);
            interactiveObjectsAnimator.SetBool("isFishChwytak", true);
        } else {
            if (destroy) {
                ScriptsHandler.Instance.m_InteractionControl.StopChwytakInteractionWithLeftHand();
                interactiveObjectsAnimator.SetBool("isFishChwytak", false);
                Destroy(chwytak.gameObject);
            }
        }
    }

    /// <summary>
    /// rotRodLeftRight starts half-turned and is eased toward the line in LeftRightRod.
    /// SetCameraViewType resets upDownCameraPos to 0.
    /// </summary>
    private float rotRodLeftRight = 0.5f;
    private float upDownCameraPos = 0.5f;

    /// <summary>
    /// While the fish is held ("isFishHand"), the line's hand point is pinned to the left-hand line
    /// point every frame.
    /// </summary>
    void ConnectingLineToHand() {
        if (!interactiveObjectsAnimator.GetBool("isFishHand")) {
            return;
        }
        currentRod.fishingLine.handFishHandPoint.position = leftHandFishLinePoint.position;
        currentRod.fishingLine.handFishHandPoint.transform.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// On catch input, takes the fish biting the hook, or the lure's fish only when there is no
    /// hook. It is caught only if its stage is still the enum's default and the line has no fish
    /// yet.
    /// </summary>
    void CheckAndCatchFish() {
        if (currentRod == null)
            return;

        if (InputManager.isCatch) {
            Hook hook = currentRod.fishingLine.hook;
            Lure lure = currentRod.fishingLine.lure;
            FishMovement fishInZoneToCatch = null;
            if (hook != null) {
                if (hook.takeFish != null)
                    fishInZoneToCatch = hook.takeFish.GetComponent<FishMovement>();
            } else {
                if (lure != null && lure.takeFish != null)
                    fishInZoneToCatch = lure.takeFish.GetComponent<FishMovement>();
            }

            if (fishInZoneToCatch && fishInZoneToCatch.stage == default(FishMovement.Stage) && currentRod.fishingLine.fishObject == null) {
                interactiveObjectsAnimator.SetTrigger("isTake");
                fishInZoneToCatch.SetIsCatch();
                currentRod.fishingLine.fishObject = fishInZoneToCatch;
                interactiveObjectsAnimator.SetBool("isFish", true);
            }
        }
    }

    /// <summary>
    /// Switches FishView back to FirstPerson, or FirstPerson to FishView only while the catch panel
    /// is open; third person is never entered from here.
    /// </summary>
    void SetCameraViewTypeByInput() {
        if (InputManager.isCameraChange) {
            if (m_CameraTypeView == CameraTypeView.FishView) {
                SetCameraViewType(CameraTypeView.FirstPerson);
            } else {
                if (ScriptsHandler.Instance.m_HudManager.fishCatchPanel && m_CameraTypeView == CameraTypeView.FirstPerson) {
                    SetCameraViewType(CameraTypeView.FishView);
                }
            }

        }
    }

    /// <summary>
    /// Every switch clears the camera's local rotation and upDownCameraPos. First person turns
    /// SmoothFollow off and restores the start position; the other two modes turn it on with their
    /// own target and view mode.
    /// </summary>
    public void SetCameraViewType(CameraTypeView cameraTypeView) {
        m_CameraTypeView = cameraTypeView;
        upDownCameraPos = 0;
        m_Camera.transform.localRotation = Quaternion.identity;
        switch (cameraTypeView) {
            case CameraTypeView.FirstPerson:
                m_Camera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().enabled = false;
                m_Camera.transform.localPosition = mainCameraStartPosition;

                break;
            case CameraTypeView.ThirdPerson:
                m_Camera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().enabled = true;
                m_Camera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().target = ThirdPersonCameraPoint;
                m_Camera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().target.transform.localEulerAngles = new Vector3(0, 0, 0);
                m_Camera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().viewMode = UnityStandardAssets.Utility.SmoothFollow.ViewMode.ThirdPerson;
                break;
            case CameraTypeView.FishView:
                m_Camera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().enabled = true;
                m_Camera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().target = ThirdPersonCameraFishPoint;
                m_Camera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().viewMode = UnityStandardAssets.Utility.SmoothFollow.ViewMode.FishView;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Attaches or drops the rod in the right hand. A rod is attached only when
    /// currentRightHandObject is set, no rod is current and its FixedJoint is still free. Clearing
    /// currentRightHandObject drops the current rod; changing it while a rod is held has no effect.
    /// </summary>
    void AutoJointRod() {
        if (rightHandJointPoint == null) {
            return;
        }

        if (currentRightHandObject != null) {

            if(currentRod != null) {
                return;
            }

            // The object needs a FixedJoint, a Rigidbody and a Rod. It is snapped to the joint
            // point before the joint is connected, so the joint locks it in the hand pose.
            if (currentRightHandObject.GetComponent<FixedJoint>().connectedBody == null) {
                rightHandJointPoint.gameObject.SetActive(true);
                currentRightHandObject.transform.SetParent(transform);

                currentRightHandObject.transform.position = rightHandJointPoint.position;
                currentRightHandObject.transform.rotation = rightHandJointPoint.rotation;

                currentRightHandObject.GetComponent<FixedJoint>().connectedBody = rightHandJointPoint.GetComponent<Rigidbody>();

                rightHandJointPoint.parent.transform.GetComponent<HandPoser>().poseRoot = currentRightHandObject.GetComponent<Rod>().rHandPoser;
                rightHandJointPoint.parent.transform.GetComponent<HandPoser>().weight = 1;

                currentRightHandObject.GetComponent<Rigidbody>().isKinematic = false;
                currentRod = currentRightHandObject.GetComponent<Rod>();
                ScriptsHandler.Instance.m_InventoryManager.SetIndexSlotOfRod(currentRod.indexOfslot);
                // A rod picked up with line already out goes back to the reel grip ("ThrowRod"
                // -2).
                if(currentRod.fishingLine.ropeOut > 0) {
                    ScriptsHandler.Instance.m_InteractionControl.StartReelInteractionWithLeftHand();
                    interactiveObjectsAnimator.SetInteger("ThrowRod", -2);
                }
            }
        } else {

            // Drop path: clears the hand pose and reel grip, tells the inventory no slot is held
            // (-1), and idles the rod.
            if(currentRod == null) {
                return;
            }
            if (rightHandJointPoint.parent.transform.GetComponent<HandPoser>().poseRoot) {
                rightHandJointPoint.parent.transform.GetComponent<HandPoser>().poseRoot = null;
            }
            if (ScriptsHandler.Instance.m_InteractionControl.LeftHandInteractionWithReel) {
                ScriptsHandler.Instance.m_InteractionControl.StopReelInteractionWithLeftHand();
            }
            rightHandJointPoint.gameObject.SetActive(false);
            currentRod = null;
            ScriptsHandler.Instance.m_InventoryManager.SetIndexSlotOfRod(-1);
            interactiveObjectsAnimator.SetInteger("ThrowRod", -1);
        }
    }

    /// <summary>
    /// Example: player at y 9.4 with the water at 10 gives -0.6; at y 11 it gives 0.
    /// </summary>
    void CheckGround() {
        
        m_underWaterlevel = transform.position.y - ScriptsHandler.Instance.WaterObject.position.y;

        if (m_underWaterlevel > 0) {
            m_underWaterlevel = 0;
        }
    }

    Vector3 lastPositionOnTerrainTemp;
    Vector3 lastPositionTemp;
    /// <summary>
    /// Moves the player mostly through animator root motion driven by the walk and strafe
    /// parameters, and adds direct CharacterController moves for diagonal clips. Handles gravity
    /// and recovery from deep water. Movement is paused while the underwater camera, the catch
    /// panel or FishView is active.
    /// </summary>
    void AutomaticCharacterController() {
        if (underWaterCamera) {
            return;
        }

        if (ScriptsHandler.Instance.m_HudManager.fishCatchPanel) {
            animator.SetFloat("PlayerWalk", 0);
            animator.SetFloat("PlayerStrafe", 0);
            return;
        }

        if(m_CameraTypeView == CameraTypeView.FishView) {
            return;
        }

        bool motionIsMoved = false;

        bool outOfWater = false;
        bool dontControll = false;

        float walkSpeed = 1f;
        float horizontalInput = CrossPlatformInputManager.GetAxis("Horizontal");
        float verticalInput = CrossPlatformInputManager.GetAxis("Vertical");

        if (isThrowStarted) {
            horizontalInput = 0f;
            verticalInput = 0f;
        }

        // The last land position is updated only while grounded above the water plane; a jump
        // returns the player there from deep water.
        if (characterController.isGrounded) {
            verticalVelocity.y = -m_StickToGroundForce;
            if(transform.position.y > ScriptsHandler.Instance.WaterObject.position.y)
                lastPositionOnTerrainTemp = transform.position;

        } else {
            verticalVelocity = Physics.gravity * m_GravityMultiplier * Time.fixedDeltaTime;
            characterController.Move(verticalVelocity * Time.fixedDeltaTime);
        }

        // At or below the water plane, jumping is blocked.
        if (transform.position.y <= ScriptsHandler.Instance.WaterObject.position.y) {
            dontControll = true;
        } else {
            dontControll = false;
        }

        // A metre or more below the water the controller is disabled and input is zeroed. Jump
        // teleports the player to the last land spot; otherwise the player drifts at 0.01 units
        // per second toward the last position recorded above that depth.
        if (transform.position.y <= ScriptsHandler.Instance.WaterObject.position.y - 1f) {
            outOfWater = true;
            characterController.enabled = false;

            if (CrossPlatformInputManager.GetButtonDown("Jump")) {
                transform.position = lastPositionOnTerrainTemp;
            } else {
                transform.position = Vector3.MoveTowards(transform.position, lastPositionTemp, Time.deltaTime * 0.01f);
            }
            
            verticalInput = 0f;
            horizontalInput = 0f;
        } else {
            outOfWater = false;
            lastPositionTemp = transform.position;
            characterController.enabled = true;
        }
        animator.SetFloat("PlayerWalk", verticalInput);
        animator.SetFloat("PlayerStrafe", horizontalInput);


        AnimatorClipInfo[] animatorClip = animator.GetCurrentAnimatorClipInfo(0);

        // Running doubles the speed only when no rod is held.
        if (InputManager.isRunning && !currentRod) {
            walkSpeed = 2f;
        } else {
            walkSpeed = 1f;
        }

        if (CrossPlatformInputManager.GetButtonDown("Jump") && !dontControll) {
            animator.SetTrigger("Jump");
        }

        animator.SetFloat("WalkSpeed", walkSpeed);

        // These checks read the first clip on layer 0, so the base layer must always be playing a
        // clip. Diagonal forward clips with matching strafe input add a manual move at 1.5 times
        // the walk speed.
        if (animatorClip[0].clip.name == "WalkFwdCrossRightLoop" || animatorClip[0].clip.name == "RunFwdLoop") {
            if (horizontalInput > 0) {
                characterController.Move((transform.forward + transform.right) * Time.deltaTime * walkSpeed * 1.5f);
                motionIsMoved = true;
            }
        }

        if (m_Jumping && horizontalInput > 0) {
            characterController.Move((transform.forward) * Time.deltaTime * walkSpeed);
            motionIsMoved = false;
        }

        if (animatorClip[0].clip.name == "WalkFwdCrossLeftLoop" || animatorClip[0].clip.name == "RunFwdLoop") {
            if (horizontalInput < 0) {
                characterController.Move((transform.forward - transform.right) * Time.deltaTime * walkSpeed * 1.5f);
                motionIsMoved = true;
            }
        }

        if (animatorClip[0].clip.name == "WalkBwdCrossRightLoop") {
            if (horizontalInput > 0) {
                characterController.Move((-transform.forward + transform.right) * Time.deltaTime);
                motionIsMoved = true;
            }
        }

        if (animatorClip[0].clip.name == "WalkBwdCrossLeftLoop") {
            if (horizontalInput < 0) {
                characterController.Move((-transform.forward - transform.right) * Time.deltaTime);
                motionIsMoved = true;
            }
        }

        // Root motion is turned off when there is no input, when the character was moved manually,
        // or when it is in deep water, except while jumping; otherwise the animation moves the
        // character. Example: pure forward input on a walk clip leaves root motion on.
        if (((verticalInput == 0 && horizontalInput == 0) || (motionIsMoved || outOfWater))) {
            if (m_Jumping) {
                animator.applyRootMotion = true;
            } else {
                animator.applyRootMotion = false;
            }
        } else {
            animator.applyRootMotion = true;
        }
    }

    /// <summary>
    /// Both recovery positions are also reset, so water recovery does not pull the player back
    /// toward the old spot.
    /// </summary>
    public void SpawnPlayer(Transform newPosition) {
        Debug.Log("Spawn to: " + newPosition.position.ToString());
        transform.position = newPosition.position;
        lastPositionTemp = newPosition.position;
        lastPositionOnTerrainTemp = newPosition.position;
        transform.localEulerAngles = newPosition.localEulerAngles;
    }

    public void SetMouseCursor(bool visable) {
        m_MouseLook.SetCursorLock(visable);
        m_MouseLook.UpdateCursorLock();
    }

    /// <summary>
    /// Skipped under the same conditions as movement, with the rotate parameter zeroed while the
    /// catch panel is open. MouseLook turns both the body and the camera, and its yaw value drives
    /// "PlayerRotate".
    /// </summary>
    void RotateView() {
        if (underWaterCamera) {
            return;
        }

        if (ScriptsHandler.Instance.m_HudManager.fishCatchPanel) {
            animator.SetFloat("PlayerRotate", 0);
            return;
        }

        if (m_CameraTypeView == CameraTypeView.FishView) {
            return;
        }

        
        m_MouseLook.LookRotation(transform, m_Camera.transform);
        
        animator.SetFloat("PlayerRotate", m_MouseLook.RotYvalue);
    }

    /// <summary>
    /// Ignored while the catch panel is open.
    /// </summary>
    public void setmJump() {
        if (ScriptsHandler.Instance.m_HudManager.fishCatchPanel) {
            return;
        }
        m_Jumping = true;
    }

    /// <summary>
    /// Ending a jump plays a landing footstep.
    /// </summary>
    public void unsetmJump() {
        m_Jumping = false;
        PlayFootStepAudio();
    }

    public enum Sex {
        Male,
        Female
    }

    /// <summary>
    /// Camera modes handled by SetCameraViewType.
    /// </summary>
    public enum CameraTypeView {
        FirstPerson,
        ThirdPerson,
        FishView
    }

    /// <summary>
    /// A level of 0 means at or above the water, so the tag decides the set; below the water the
    /// water clips play and a ripple is spawned. Example: with [A, B, C], picking n = 2 plays C and
    /// gives [C, B, A], so C cannot be picked on the next step.
    /// </summary>
    public void PlayFootStepAudio() {
        if (m_underWaterlevel == 0) {
            if (groundTypeTag == "Bridge") {
                int n = UnityEngine.Random.Range(1, m_FootstepSoundsBridge.Length);
                m_AudioSource.clip = m_FootstepSoundsBridge[n];
                m_AudioSource.PlayOneShot(m_AudioSource.clip,0.3f);
                m_FootstepSoundsBridge[n] = m_FootstepSoundsBridge[0];
                m_FootstepSoundsBridge[0] = m_AudioSource.clip;
            } else if (groundTypeTag == "Stone") {
                int n = UnityEngine.Random.Range(1, m_FootstepSoundsStone.Length);
                m_AudioSource.clip = m_FootstepSoundsStone[n];
                m_AudioSource.PlayOneShot(m_AudioSource.clip, 0.3f);
                m_FootstepSoundsStone[n] = m_FootstepSoundsStone[0];
                m_FootstepSoundsStone[0] = m_AudioSource.clip;
            }else {
                int n = UnityEngine.Random.Range(1, m_FootstepSounds.Length);
                m_AudioSource.clip = m_FootstepSounds[n];
                m_AudioSource.PlayOneShot(m_AudioSource.clip, 0.3f);
                m_FootstepSounds[n] = m_FootstepSounds[0];
                m_FootstepSounds[0] = m_AudioSource.clip;
            }
        } else {
            int n = UnityEngine.Random.Range(1, m_FootstepSoundsWater.Length);
            m_AudioSource.clip = m_FootstepSoundsWater[n];
            m_AudioSource.PlayOneShot(m_AudioSource.clip, 0.3f);
            m_FootstepSoundsWater[n] = m_FootstepSoundsWater[0];
            m_FootstepSoundsWater[0] = m_AudioSource.clip;

            Debug.Log("m_underWaterlevel: " + m_underWaterlevel.ToString());
            PlayStepWaterEffect();
            
        }
    }

    /// <summary>
    /// Places the ripple 0.05 above the water plane under the player, facing the player's heading,
    /// without a parent.
    /// </summary>
    void PlayStepWaterEffect() {
        GameObject prefab = Instantiate(waterFXStepfootPrefab);
        prefab.transform.position = new Vector3(transform.position.x, ScriptsHandler.Instance.WaterObject.transform.position.y + 0.05f, transform.position.z);
        prefab.transform.localEulerAngles = transform.localEulerAngles;
    }

    /// <summary>
    /// Shows the underwater view that follows the end of the line. It is not available in Realistic
    /// mode, during a throw or while the catch panel is open, and any existing view is removed once
    /// less than 5 units of line are out.
    /// </summary>
    void UnderWaterCameraControler() {
        if (currentRod == null)
            return;

        if (currentRod.isTrowing)
            return;

        if (ScriptsHandler.Instance.m_HudManager.fishCatchPanel) {
            return;
        }

        if(SaveDataManager.Instance.GetCurrentPlayerData().GameMode== GameManager.PlayerData.CPlayer.GameMode.Realistic) {
            return;
        }

        if (currentRod.fishingLine.ropeOut<5) {

            if (underWaterCamera != null)
                DestroyUnderwaterCamera();
            return;
        }


        if (InputManager.isUnderwaterCamera) {

            if (underWaterCamera == null) {

                // Created under the ScriptsHandler object and sized to the full screen. The main
                // camera is deactivated and the underwater camera's AudioListener is enabled, so
                // only one listener is active.
                underWaterCamera = Instantiate(ScriptsHandler.Instance.underWaterCameraPrefab, ScriptsHandler.Instance.transform);
                underWaterCamera.GetComponent<SmoothFollowUnderwater>().target = currentRod.fishingLine.lastPointDisplacement.transform;


                Camera underwaterCamera = underWaterCamera.GetComponentInChildren<Camera>();
                currentCameraView = underwaterCamera;

                //Disable main camera 
                underwaterCamera.rect = new Rect(0f, 0f, 1f, 1f);
                m_Camera.gameObject.SetActive(false);
                underwaterCamera.GetComponentInChildren<AudioListener>().enabled = true;
            }
        } else {
            //Destroy underwater camera
            if (underWaterCamera != null) {
                DestroyUnderwaterCamera();
            }
        }
    }

    /// <summary>
    /// Clearing the input flag keeps the next Update from creating the view again; underWaterCamera
    /// then reads as null once Unity has destroyed the object.
    /// </summary>
    private void DestroyUnderwaterCamera() {
        m_Camera.gameObject.SetActive(true);
        currentCameraView = m_Camera;
        if (underWaterCamera != null) {
            Destroy(underWaterCamera.gameObject);
        }
        InputManager.isUnderwaterCamera = false;
    }

    /// <summary>
    /// Records the tag of every collider the controller touches while moving, not only the ground.
    /// </summary>
    private void OnControllerColliderHit(ControllerColliderHit hit) {
        groundTypeTag = hit.transform.tag;
    }
}

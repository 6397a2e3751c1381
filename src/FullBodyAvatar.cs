/*
 * Drives a fishing player's full-body character by writing Unity Animator parameters, animator
 * layer weights and FinalIK ArmIK solver targets. Static accessors find or create the one local
 * avatar and create remote copies; SetGender then chooses which body setup is active. Callers feed
 * MovementAnimation their velocities every frame. Hand methods set bools and triggers, while
 * Update eases the arm IK toward the targets that LeftArmIK and RightArmIK store. PlayTPPAnimation
 * fades layer weights with a single coroutine and later restores the weights captured in Start, so
 * Start must run before Idle is restored or IsRodFishing is read.
 */
using RootMotion.FinalIK;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class FullBodyAvatar : MonoBehaviour
{
    /// <summary>
    /// These forward to the active AvatarSetup; until SetGender assigns one, the default struct
    /// holds null references.
    /// </summary>
    public Transform CameraPoint => CurrentAvatarSetup.cameraPoint;
    public Transform RodJoiner => CurrentAvatarSetup.rHandRodJoiner;
    public Transform LineJoiner => CurrentAvatarSetup.lHandLineJoiner;
    public Transform LineJoinerFish => CurrentAvatarSetup.lHandLineJoinerFish;
    public Transform ChwytakJoiner => CurrentAvatarSetup.lHandChwytakJoiner;
    public Transform FishInArms => CurrentAvatarSetup.fishInArmsPoint;

    /// <summary>
    /// These record the last value passed to the matching setter; they are not read back from the
    /// animator.
    /// </summary>
    public FingersRight CurrentFingersRightState { get; private set; }
    public FingersLeft CurrentFingersLeftState { get; private set; }
    public ArmLeft CurrentArmLeftState { get; private set; }
    public AvatarSetup CurrentAvatarSetup { get; private set; }
    public TPPAnimation CurrentTPPAnimation { get; private set; }

    /// <summary>
    /// Each value is cast to int and used as an animator layer index, so the order must match the
    /// layer order in the animator controller.
    /// </summary>
    public enum AnimatorLayers
    {
        Movement,
        ThirdPersonView,
        RightHand,
        PullUp,
        LeftHand, 
        HandsRotationFish,
        HandsRotationFishVertical,
        RightHandFingers
    }

    /// <summary>
    /// Throw(Far) sets ReelUnlock and ThrowFar, and ReelControl(true) sets ReelUnlock, so either
    /// keeps this true until ThrowReset or ReelLockUnlockReset clears the bools.
    /// </summary>
    public bool IsThrowInProgress => animator.GetBool("RightHand_ReelUnlock") ||
                                     animator.GetBool("RightHand_ThrowFar") ||
                                     animator.GetBool("RightHand_ThrowNear");

    public bool IsRodFishing
    {
        get
        {
            // The hashes are computed in Start, and the vertical layer weight only rises above
            // zero when RodAngle is called with a nonzero weightVertical.
            var currentStateHash = animator.GetCurrentAnimatorStateInfo((int)AnimatorLayers.RightHand).shortNameHash;
            return (currentStateHash == RightIdle_Rod || currentStateHash == FishingHandsUp) &&
                animator.GetLayerWeight((int)AnimatorLayers.HandsRotationFishVertical) > 0;
        }
    }


    public bool IsJumping => isJumping;

    [SerializeField, Tooltip("Adjusts the momentum of animator state transitions in the Movement layer; higher values result in faster changes, while lower values produce smoother movements")]
    private float animatorMovementMomentum = 0.1f;
    public bool TPPMovement { get; set; }

    /// <summary>
    /// With TPPMovement set, the default 0.1 becomes 0.3, so each Lerp in MovementAnimation closes
    /// 30% of the remaining gap per call instead of 10%.
    /// </summary>
    public float AnimatorMovementMomentum
    {
        get
        {
            if (TPPMovement == true)
            {
                return animatorMovementMomentum*3;
            }

            return animatorMovementMomentum;
        }
    }

    /// <summary>
    /// Used as a per-second rate in MoveTowards; at 2, a weight or lerp factor goes from 0 to 1 in
    /// 0.5 seconds.
    /// </summary>
    [SerializeField, Tooltip("Controls the speed at which hands are attached or detached from IK targets")]
    private float IKWeightChangeSpeed = 2f;

    /// <summary>
    /// LeftArmControl maps each value to one combination of the three left-hand animator bools.
    /// </summary>
    public enum ArmLeft
    {
        Idle,
        IK,
        CastNear,
        Catch,
        CatchChwytak
    }
    public enum FingersLeft
    {
        Idle,
        OnReelHandle
    }
    /// <summary>
    /// Two animator bools encode these three states, and OnRodTight also sets OnRod.
    /// </summary>
    public enum FingersRight
    {
        Idle,
        OnRodLoose,
        OnRodTight
    }

    /// <summary>
    /// PlayTPPAnimation maps each non-Idle value to one animator bool and one set of layers left at
    /// full weight; while any non-Idle value is current, HandsIdle does nothing.
    /// </summary>
    public enum TPPAnimation
    {
        Idle,
        MiddleFishView,
        BigFishView,
        ThrowFar,
        ThrowNear,
        RodJam,
        Take,
        PutDown
    }
    public enum ThrowMethod
    {
        Far,
        Near
    }
    public enum FishOnRod
    {
        None,
        Hook
    }

    /// <summary>
    /// One per body variant. SetGender copies the chosen one into CurrentAvatarSetup. Each arm has
    /// an ArmIK and a HandIK solver, and SmoothIKUpdate keeps exactly one of each pair active.
    /// </summary>
    [Serializable]
    public struct AvatarSetup
    {
        public Avatar avatar;
        public List<Renderer> renderers;
        public Transform armatureBoneNeck;

        public ArmIK leftArm_ArmIK;
        public ArmIK leftArm_HandIK;
        public ArmIK rightArm_ArmIK;
        public ArmIK rightArm_HandIK;

        public Transform cameraPoint;
        public Transform rHandRodJoiner;
        public Transform lHandLineJoiner;
        public Transform lHandLineJoinerFish;
        public Transform lHandChwytakJoiner;
        public Transform fishInArmsPoint;
    }

    #region Setup
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private AvatarSetup maleSetup;
    [SerializeField]
    private AvatarSetup femaleSetup;

    /// <summary>
    /// Caches the local avatar that GetAvatar returns.
    /// </summary>
    private static FullBodyAvatar existingPlayerAvatar;
    private static List<FullBodyAvatar> existingRemotePlayerAvatars;

    /// <summary>
    /// Layer weights captured in Start; RestoreOriginalLayerWeights fades back to them.
    /// </summary>
    private Dictionary<AnimatorLayers, float> originalLayerWeights;

    /// <summary>
    /// Holds the single running layer-fade coroutine; each new fade stops this one first, so two
    /// fades never fight over the weights.
    /// </summary>
    private Coroutine layerWeightsChangeCoroutine;

    public static FullBodyAvatar ExistingPlayerAvatar { get => existingPlayerAvatar; private set => existingPlayerAvatar = value; }
    public static List<FullBodyAvatar> ExistingRemotePlayerAvatars
    {
        get
        {
            // Creates the list lazily and drops destroyed avatars, which compare equal to null in
            // Unity, on every access, so Contains and Last only see live instances.
            existingRemotePlayerAvatars ??= new List<FullBodyAvatar>();
            existingRemotePlayerAvatars.RemoveAll(element => element == null);
            return existingRemotePlayerAvatars;
        }
    }

    public static FullBodyAvatar GetAvatar()
    {
        // The Unity bool conversion is also false for a destroyed object, so a destroyed local
        // avatar is looked up or created again.
        if (!ExistingPlayerAvatar)
        {
            // Takes the first active avatar in instance-ID order that is not registered as remote,
            // so remote copies are never adopted as the local one.
            ExistingPlayerAvatar = FindObjectsByType<FullBodyAvatar>(FindObjectsInactive.Exclude,FindObjectsSortMode.InstanceID).FirstOrDefault(element => !ExistingRemotePlayerAvatars.Contains(element));

            if (ExistingPlayerAvatar == null) 
            {
                ExistingPlayerAvatar = Instantiate(Resources.Load<GameObject>("FullBodyAvatar")).GetComponent<FullBodyAvatar>();
            }

            // AlwaysAnimate keeps the local body animating even when no camera renders it.
            ExistingPlayerAvatar.animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        }

        return ExistingPlayerAvatar;
    }

    /// <summary>
    /// Always instantiates a fresh prefab and registers it as remote before returning it, which
    /// keeps GetAvatar from picking it; CullUpdateTransforms lets Unity skip its transform updates
    /// while it is off-screen.
    /// </summary>
    public static FullBodyAvatar GetAvatarRemote()
    {
        GameObject newPlayerAvatarGameObject = Instantiate(Resources.Load<GameObject>("FullBodyAvatar"));
        ExistingRemotePlayerAvatars.Add(newPlayerAvatarGameObject.GetComponent<FullBodyAvatar>());
        var results = ExistingRemotePlayerAvatars.Last();
        results.animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
        return ExistingRemotePlayerAvatars.Last();
    }

    /// <summary>
    /// Both setups are disabled first, so only the chosen setup's renderers and arm-level ArmIK
    /// objects stay on. The HandIK objects are left to SmoothIKUpdate, which toggles them each
    /// frame.
    /// </summary>
    public void SetGender(bool male = true)
    {
        DisableSetup(maleSetup);
        DisableSetup(femaleSetup);
        CurrentAvatarSetup = male ? maleSetup : femaleSetup;
        EnableSetup(CurrentAvatarSetup);

        Vector3 euler = Vector3.zero;
        if (!male)
        {
            euler.x = 3;
        }
        // The female setup gets a 3-degree X tilt on the animator transform; the male setup gets
        // none.
        animator.transform.localEulerAngles = euler;

        void DisableSetup(AvatarSetup avatarSetup)
        {
            avatarSetup.renderers.ForEach(element => element.enabled = false);
            avatarSetup.leftArm_ArmIK.gameObject.SetActive(false);
            avatarSetup.rightArm_ArmIK.gameObject.SetActive(false);
        }
        void EnableSetup(AvatarSetup avatarSetup)
        {
            avatarSetup.renderers.ForEach(element => element.enabled = true);
            avatarSetup.leftArm_ArmIK.gameObject.SetActive(true);
            avatarSetup.rightArm_ArmIK.gameObject.SetActive(true);
            animator.avatar = avatarSetup.avatar;
        }
    }

    /// <summary>
    /// A neck scale of (1,0,0) flattens the neck and every child bone along Y and Z, which hides
    /// the head while the bone hierarchy stays in place.
    /// </summary>
    public void ShowHead(bool toggle = true)
    {
        if (toggle == true)
        {
            CurrentAvatarSetup.armatureBoneNeck.localScale = Vector3.one;
        }
        else
        {
            CurrentAvatarSetup.armatureBoneNeck.localScale = new Vector3(1, 0, 0);
        }
    }
    #endregion

    #region Movement
    /// <summary>
    /// Reads the starting weight of each enum layer before any fade changes it, and seeds
    /// lastRotation so the first MovementAnimation call sees no rotation.
    /// </summary>
    void Start()
    {
        originalLayerWeights = new Dictionary<AnimatorLayers, float>();
        foreach (AnimatorLayers layer in Enum.GetValues(typeof(AnimatorLayers)))
        {
            originalLayerWeights[layer] = animator.GetLayerWeight((int)layer);
        }

        lastRotation = transform.rotation;

        RightIdle_Rod = Animator.StringToHash("RightIdle_Rod");
        FishingHandsUp = Animator.StringToHash("FishingHandsUp");
    }

    /// <summary>
    /// Smoothed animator inputs carried between MovementAnimation calls.
    /// </summary>
    private float forward = 0;
    private float right = 0;
    private float angular = 0;
    private Quaternion lastRotation;

    public void MovementAnimation(FirstPersonController firstPersonController, Vector3 baselineVelocity)
    {
        // Convenience overload that takes facing, velocity and walk and run speeds from the
        // controller.
        MovementAnimation(firstPersonController.transform.forward, firstPersonController.transform.right, firstPersonController.m_CharacterController.velocity, baselineVelocity, firstPersonController.m_WalkSpeed, firstPersonController.m_RunSpeed);
    }

    /// <summary>
    /// Velocity is flattened, taken relative to the baseline and projected on the facing axes, then
    /// divided by walkSpeed. For example, walkSpeed 2 and a forward speed of 3 give 1.5, and the
    /// first call with momentum 0.1 moves forward from 0 to 0.15.
    /// </summary>
    public void MovementAnimation(Vector3 orientationForward, Vector3 orientationRight, Vector3 velocity, Vector3 baselineVelocity, float walkSpeed, float runSpeed)
    {
        // Only horizontal motion drives the blend, so falling or jumping does not register as
        // walking.
        velocity.y = 0;
        baselineVelocity.y = 0;

        velocity -= baselineVelocity;

        float localForwardVelocity = Vector3.Dot(velocity, orientationForward);
        float localRightVelocity = Vector3.Dot(velocity, orientationRight);

        // If walkSpeed is zero this gives infinity or NaN. Clamp limits infinity, but NaN passes
        // through Clamp and is caught by the checks below.
        localForwardVelocity /= walkSpeed;
        localRightVelocity /= walkSpeed;

        forward = Mathf.Lerp(forward, localForwardVelocity, AnimatorMovementMomentum);
        right = Mathf.Lerp(right, localRightVelocity, AnimatorMovementMomentum);

        // Forward may reach 1.3 so running forward goes past the walk blend, while backward and
        // strafe stop at 1.
        forward = Mathf.Clamp(forward,-1,1.3f);
        right = Mathf.Clamp(right, - 1, 1);

        if (float.IsNaN(forward))
        {
            forward = 0;
        }
        if (float.IsNaN(right))
        {
            right = 0;
        }

        // Lerp only approaches its target, so values under 0.01 are snapped to zero so the blend
        // tree can come fully to rest.
        animator.SetFloat("Movement_PlayerWalk", Mathf.Abs(forward) < 0.01f ? 0 : forward);
        animator.SetFloat("Movement_PlayerStrafe", Mathf.Abs(right) < 0.01f ? 0 : right);

        Quaternion currentRotation = transform.rotation;
        // Rotation since the previous call. ToAngleAxis reports 0 to 360 degrees, so 350 is
        // remapped to -10.
        Quaternion deltaRotation = Quaternion.Inverse(lastRotation) * currentRotation;

        deltaRotation.ToAngleAxis(out float rotationDegrees, out Vector3 rotationAxis);
        rotationDegrees = rotationDegrees > 180 ? rotationDegrees - 360 : rotationDegrees;

        // The sign is made relative to +Y; for example, 10 degrees about (0,-1,0) becomes -10.
        if (rotationAxis.y < 0)
        {
            rotationDegrees = -rotationDegrees;
        }

        // Dividing by deltaTime gives degrees per second; the step is skipped while time is paused
        // to avoid dividing by zero.
        if (Time.deltaTime > 0)
        {
            angular = Mathf.Lerp(angular, rotationDegrees  / Time.deltaTime, AnimatorMovementMomentum);
        }

        lastRotation = currentRotation;

        animator.SetFloat("Movement_PlayerRotate", angular);

        // This flag is true above walkSpeed. With walk 2 and run 5, a speed of 4 gives
        // Lerp(1.2,1.8,0.8) = 1.68, and a speed of 1 gives Lerp(0.7,1.2,0.2) = 0.8. Lerp clamps
        // its factor, so speeds above runSpeed stay at 1.8.
        var walking = velocity.magnitude > walkSpeed;
        float velocityMultiplier = 1;
        if (walking)
        {
            velocityMultiplier = Mathf.Lerp(1.2f, 1.8f, velocity.magnitude / runSpeed);
        }
        else if(velocity.magnitude > 0.001f)
        {
            velocityMultiplier = Mathf.Lerp(0.7f, 1.2f, velocity.magnitude / runSpeed);
        }
        else
        {
            velocityMultiplier = 1;
        }

        if(velocityMultiplier < 0.1)
        {
            velocityMultiplier = 0;
        }

        animator.SetFloat("Movement_MultiplierVelocity", velocityMultiplier);

        // 45 degrees per second gives 0.5 and 90 or more gives 1; anything under 0.1, about 9
        // degrees per second, is snapped to 0.
        float angularMultiplier = Mathf.Clamp01(Mathf.Abs(angular) / 90);

        if (angularMultiplier < 0.1)
        {
            angularMultiplier = 0;
        }

        animator.SetFloat("Movement_MultiplierAngular", angularMultiplier);
    }
    #endregion

    #region Hands
    /// <summary>
    /// Returns while a third-person animation is playing, so it does not cut it short. RodPullUp
    /// and RodAngle only move their layer weights one frame step, so this must be called every
    /// frame for those weights to reach zero.
    /// </summary>
    public void HandsIdle()
    {
        if (CurrentTPPAnimation != TPPAnimation.Idle)
        {
            return;
        }
        RodPullUp(0);
        RodAngle();
        RightArmIK();
        LeftArmIK();
        SetFingersRight(FingersRight.Idle);
        SetFingersLeft(FingersLeft.Idle);
        SetFishOnRod(FishOnRod.None);
        ReelLockUnlockReset();
        ThrowReset();
        LeftArmControl(ArmLeft.Idle);
    }
    /// <summary>
    /// Both cases clear RightHand_isCatch; only the fish flag differs.
    /// </summary>
    public void SetFishOnRod(FishOnRod fishOnRod)
    {
        switch (fishOnRod)
        {
            case FishOnRod.None:
                animator.SetBool("RightHand_isCatch", false);
                animator.SetBool("RightHand_isFish", false);
                break;
            case FishOnRod.Hook:
                animator.SetBool("RightHand_isCatch", false);
                animator.SetBool("RightHand_isFish", true);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// The slot variant and the plain variant fire different animator triggers.
    /// </summary>
    public void ShowRod(bool bySlot = true)
    {
        if (bySlot)
        {
            animator.SetTrigger("RightHand_ShowRodBySlot");
        }
        else
        {
            animator.SetTrigger("RightHand_GetRod");
        }
    }
    public void HideRod(bool bySlot = true)
    {
        if (bySlot)
        {
            animator.SetTrigger("RightHand_HideRodToSlot");
        }
        else
        {
            animator.SetTrigger("RightHand_DropRod");
        }
    }

    public void SetFingersRight(FingersRight fingers)
    {
        CurrentFingersRightState = fingers;
        switch (fingers)
        {
            case FingersRight.Idle:
                animator.SetBool("RightHandFingers_OnRod", false);
                animator.SetBool("RightHandFingers_OnRodPowered", false);
                break;
            case FingersRight.OnRodLoose:
                animator.SetBool("RightHandFingers_OnRod", true);
                animator.SetBool("RightHandFingers_OnRodPowered", false);
                break;
            case FingersRight.OnRodTight:
                animator.SetBool("RightHandFingers_OnRod", true);
                animator.SetBool("RightHandFingers_OnRodPowered", true);
                break;
            default:
                break;
        }
    }

    public void SetFingersLeft(FingersLeft fingers)
    {
        CurrentFingersLeftState = fingers;
        switch (fingers)
        {
            case FingersLeft.Idle:
                animator.SetBool("LeftHand_OnReel", false);
                break;
            case FingersLeft.OnReelHandle:
                animator.SetBool("LeftHand_OnReel", true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The PullUp layer weight moves toward the requested weight at 4 per second, reaching full
    /// weight from zero in 0.25 seconds over repeated calls. The amount scrubs the PullUpRodFishing
    /// clip by normalized time, and it is clamped to at least 0.02, so 0 plays the clip at 0.02.
    /// </summary>
    public void RodPullUp(float amount, float weight = 0)
    {
        var currentWeight = animator.GetLayerWeight((int)AnimatorLayers.PullUp);
        if (currentWeight != weight)
        {
            animator.SetLayerWeight((int)AnimatorLayers.PullUp, Mathf.MoveTowards(currentWeight, weight, Time.deltaTime * 4));
        }

        var playerNoFish = 0.02f;
        amount = Mathf.Clamp(amount, playerNoFish, 1);
        animator.Play("PullUpRodFishing", (int)AnimatorLayers.PullUp, amount);
    }
    /// <summary>
    /// Both rotation layers step toward their weights whenever either one differs. The sign of each
    /// amount picks the clip and its absolute value is the normalized time. Vertical amounts keep a
    /// magnitude of at least 0.02, so 0 becomes +0.02 on the Up clip and -0.01 becomes -0.02 on the
    /// Down clip. Horizontal has no minimum, so 0 plays the Left clip at time 0.
    /// </summary>
    public void RodAngle(float amountHorizontal = 0, float amountVertical = 0, float weightHorizontal = 0, float weightVertical = 0)
    {
        var currentWeightHorizontal = animator.GetLayerWeight((int)AnimatorLayers.HandsRotationFish);
        var currentWeightVertical = animator.GetLayerWeight((int)AnimatorLayers.HandsRotationFishVertical);
        if (currentWeightHorizontal != weightHorizontal || currentWeightVertical != weightVertical)
        {
            animator.SetLayerWeight((int)AnimatorLayers.HandsRotationFish, Mathf.MoveTowards(currentWeightHorizontal, weightHorizontal, Time.deltaTime * 4));
            animator.SetLayerWeight((int)AnimatorLayers.HandsRotationFishVertical, Mathf.MoveTowards(currentWeightVertical, weightVertical, Time.deltaTime * 4));
        }

        amountHorizontal = Mathf.Clamp(amountHorizontal, -1, 1);
        amountVertical = Mathf.Clamp(amountVertical, -1, 1);

        var minValue = 0.02f;

        if (Mathf.Abs(amountVertical) < minValue)
        {
            if (amountVertical >= 0)
            {
                amountVertical = minValue;
            }
            else
            {
                amountVertical = -minValue;
            }
        }

        animator.Play(amountHorizontal > 0 ? "FishingHandsRightRot" : "FishingHandsLeftRot", (int)AnimatorLayers.HandsRotationFish, Mathf.Abs(amountHorizontal));
        animator.Play(amountVertical > 0 ? "FishingHandsUpRot" : "FishingHandsDownRot", (int)AnimatorLayers.HandsRotationFishVertical, Mathf.Abs(amountVertical));
    }
    public void ReelLockUnlockReset()
    {
        animator.SetBool("RightHand_ReelLock", false);
        animator.SetBool("RightHand_ReelUnlock", false);
    }
    public void ThrowReset()
    {
        animator.SetBool("RightHand_ThrowFar", false);
        animator.SetBool("RightHand_ThrowNear", false);
    }
    /// <summary>
    /// Both resets run first, so only the chosen method's bools stay set; a far throw also sets
    /// ReelUnlock.
    /// </summary>
    public void Throw(ThrowMethod throwMethod)
    {
        ReelLockUnlockReset();
        ThrowReset();
        switch (throwMethod)
        {
            case ThrowMethod.Far:
                animator.SetBool("RightHand_ReelUnlock", true);
                animator.SetBool("RightHand_ThrowFar", true);
                break;
            case ThrowMethod.Near:
                animator.SetBool("RightHand_ThrowNear", true);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// With the default arguments, both reel bools are cleared.
    /// </summary>
    public void ReelControl(bool reelUnlock=false, bool reelLock=false)
    {
        animator.SetBool("RightHand_ReelUnlock", reelUnlock);
        animator.SetBool("RightHand_ReelLock", reelLock);
    }
    /// <summary>
    /// LeftArmIK() runs first and clears any IK target, so every state starts without left IK. Only
    /// the IK state with a non-null target assigns a new one, with rotation off and the arm-level
    /// solver. The state is recorded after the animator bools are set.
    /// </summary>
    public void LeftArmControl(ArmLeft armLeft, Transform ikTarget = null)
    {
        LeftArmIK();
        switch (armLeft)
        {
            case ArmLeft.Idle:
                animator.SetBool("LeftHand_PreCast", false);
                animator.SetBool("LeftHand_GrabLineFish", false);
                animator.SetBool("LeftHand_isFishChwytak", false);
                break;
            case ArmLeft.IK:
                animator.SetBool("LeftHand_PreCast", false);
                animator.SetBool("LeftHand_GrabLineFish", false);
                animator.SetBool("LeftHand_isFishChwytak", false);
                if (ikTarget != null)
                {
                    LeftArmIK(ikTarget);
                }
                break;
            case ArmLeft.CastNear:
                animator.SetBool("LeftHand_PreCast", true);
                animator.SetBool("LeftHand_GrabLineFish", false);
                animator.SetBool("LeftHand_isFishChwytak", false);
                break;
            case ArmLeft.Catch:
                animator.SetBool("LeftHand_PreCast", false);
                animator.SetBool("LeftHand_GrabLineFish", true);
                animator.SetBool("LeftHand_isFishChwytak", false);
                break;
            case ArmLeft.CatchChwytak:
                animator.SetBool("LeftHand_PreCast", false);
                animator.SetBool("LeftHand_GrabLineFish", false);
                animator.SetBool("LeftHand_isFishChwytak", true);
                break;
            default:
                break;
        }
        CurrentArmLeftState = armLeft;
    }
    /// <summary>
    /// Per-arm IK request: the target transform, the last blended position and rotation, the blend
    /// factor, and flags for rotation and for using the hand solver instead of the arm solver.
    /// </summary>
    private Transform leftArm_IKTarget;
    private Vector3 leftArm_IKTargetPos;
    private Quaternion leftArm_IKTargetRot;
    private float leftArm_Lerp;
    private bool leftArm_IKWithRotation;
    private bool leftArm_IKByHand;
    /// <summary>
    /// The blend factor is reset to 0, so each new target is eased in from the solver's current IK
    /// position. A null target makes SmoothIKUpdate fade both weights to 0.
    /// </summary>
    public void LeftArmIK(Transform ikTarget = null, bool withRotation = false, bool byHand = false)
    {
        leftArm_IKTarget = ikTarget;
        leftArm_Lerp = 0;
        leftArm_IKWithRotation = withRotation;
        leftArm_IKByHand = byHand;
    }
    private Transform rightArm_IKTarget;
    private Vector3 rightArm_IKTargetPos;
    private Quaternion rightArm_IKTargetRot;
    private float rightArm_Lerp;
    private bool rightArm_IKWithRotation;
    private bool rightArm_IKByHand;
    public void RightArmIK(Transform ikTarget = null, bool withRotation = false, bool byHand = false)
    {
        rightArm_IKTarget = ikTarget;
        rightArm_Lerp = 0;
        rightArm_IKWithRotation = withRotation;
        rightArm_IKByHand = byHand;
    }
    void Update()
    {
        SmoothIKUpdate();
    }

    /// <summary>
    /// Returns until a setup with a left ArmIK is assigned by SetGender. For each arm, the flag
    /// picks the active solver, and the other solver is deactivated and its weights are zeroed at
    /// once.
    /// </summary>
    void SmoothIKUpdate()
    {
        if (CurrentAvatarSetup.leftArm_ArmIK == null)
        {
            return;
        }

        ArmIK activeArmIK_Left;
        ArmIK inactiveArmIk_Left;
        if (leftArm_IKByHand)
        {
            activeArmIK_Left = CurrentAvatarSetup.leftArm_HandIK;
            inactiveArmIk_Left = CurrentAvatarSetup.leftArm_ArmIK;
        }
        else
        {
            activeArmIK_Left = CurrentAvatarSetup.leftArm_ArmIK;
            inactiveArmIk_Left = CurrentAvatarSetup.leftArm_HandIK;
        }

        activeArmIK_Left.gameObject.SetActive(true);
        inactiveArmIk_Left.gameObject.SetActive(false);

        inactiveArmIk_Left.solver.IKPositionWeight = 0;
        inactiveArmIk_Left.solver.IKRotationWeight = 0;
        if (leftArm_IKTarget != null)
        {
            // The factor grows by IKWeightChangeSpeed times deltaTime, for example about 0.033 per
            // frame at 60 fps with speed 2, and reaches 1 in 0.5 seconds. The lerp starts from
            // last frame's IKPosition, so the approach compounds and lands exactly on the target
            // once the factor is 1.
            leftArm_Lerp = Mathf.MoveTowards(leftArm_Lerp, 1, Time.deltaTime * IKWeightChangeSpeed);
            leftArm_IKTargetPos = Vector3.Lerp(activeArmIK_Left.solver.IKPosition, leftArm_IKTarget.position, leftArm_Lerp);
            leftArm_IKTargetRot = Quaternion.Lerp(activeArmIK_Left.solver.IKRotation, leftArm_IKTarget.rotation, leftArm_Lerp);
            
            activeArmIK_Left.solver.IKPosition = leftArm_IKTargetPos;
            activeArmIK_Left.solver.IKPositionWeight = Mathf.MoveTowards(activeArmIK_Left.solver.IKPositionWeight, 1, Time.deltaTime * IKWeightChangeSpeed);

            // Without the rotation flag, the IK rotation is left as it is and only its weight
            // fades to zero, so the animation keeps the hand's orientation.
            if (leftArm_IKWithRotation)
            {
                activeArmIK_Left.solver.IKRotation = leftArm_IKTargetRot;
                activeArmIK_Left.solver.IKRotationWeight = Mathf.MoveTowards(activeArmIK_Left.solver.IKRotationWeight, 1, Time.deltaTime * IKWeightChangeSpeed);
            }
            else
            {
                activeArmIK_Left.solver.IKRotationWeight = Mathf.MoveTowards(activeArmIK_Left.solver.IKRotationWeight, 0, Time.deltaTime * IKWeightChangeSpeed);
            }
        }
        else
        {
            // With no target, IKPosition is left unchanged and both weights fade out, so the hand
            // eases back to the animated pose.
            activeArmIK_Left.solver.IKPositionWeight = Mathf.MoveTowards(activeArmIK_Left.solver.IKPositionWeight, 0, Time.deltaTime * IKWeightChangeSpeed);
            activeArmIK_Left.solver.IKRotationWeight = Mathf.MoveTowards(activeArmIK_Left.solver.IKRotationWeight, 0, Time.deltaTime * IKWeightChangeSpeed);
        }

        // Right arm, handled in the same way as the left.
        ArmIK activeArmIK_Right;
        ArmIK inactiveArmIk_Right;
        if (rightArm_IKByHand)
        {
            activeArmIK_Right = CurrentAvatarSetup.rightArm_HandIK;
            inactiveArmIk_Right = CurrentAvatarSetup.rightArm_ArmIK;
        }
        else
        {
            activeArmIK_Right = CurrentAvatarSetup.rightArm_ArmIK;
            inactiveArmIk_Right = CurrentAvatarSetup.rightArm_HandIK;
        }

        activeArmIK_Right.gameObject.SetActive(true);
        inactiveArmIk_Right.gameObject.SetActive(false);

        inactiveArmIk_Right.solver.IKPositionWeight = 0;
        inactiveArmIk_Right.solver.IKRotationWeight = 0;

        if (rightArm_IKTarget != null)
        {
            rightArm_Lerp = Mathf.MoveTowards(rightArm_Lerp, 1, Time.deltaTime * IKWeightChangeSpeed);
            rightArm_IKTargetPos = Vector3.Lerp(activeArmIK_Right.solver.IKPosition, rightArm_IKTarget.position, rightArm_Lerp);
            rightArm_IKTargetRot = Quaternion.Lerp(activeArmIK_Right.solver.IKRotation, rightArm_IKTarget.rotation, rightArm_Lerp);

            activeArmIK_Right.solver.IKPosition = rightArm_IKTargetPos;
            activeArmIK_Right.solver.IKPositionWeight = Mathf.MoveTowards(activeArmIK_Right.solver.IKPositionWeight, 1, Time.deltaTime * IKWeightChangeSpeed);

            if (rightArm_IKWithRotation)
            {
                activeArmIK_Right.solver.IKRotation = rightArm_IKTargetRot;
                activeArmIK_Right.solver.IKRotationWeight = Mathf.MoveTowards(activeArmIK_Right.solver.IKRotationWeight, 1, Time.deltaTime * IKWeightChangeSpeed);
            }
            else
            {
                activeArmIK_Right.solver.IKRotationWeight = Mathf.MoveTowards(activeArmIK_Right.solver.IKRotationWeight, 0, Time.deltaTime * IKWeightChangeSpeed);
            }
        }
        else
        {
            activeArmIK_Right.solver.IKPositionWeight = Mathf.MoveTowards(activeArmIK_Right.solver.IKPositionWeight, 0, Time.deltaTime * IKWeightChangeSpeed);
            activeArmIK_Right.solver.IKRotationWeight = Mathf.MoveTowards(activeArmIK_Right.solver.IKRotationWeight, 0, Time.deltaTime * IKWeightChangeSpeed);
        }
    }
    #endregion

    /// <summary>
    /// The guard sets the Movement_Jump bool only once per jump; Land clears it, and a Land call
    /// with no jump in progress does nothing.
    /// </summary>
    public void Jump()
    {
        if (isJumping)
        {
            return;
        }
        isJumping = true;
        animator.SetBool("Movement_Jump", true);
    }
    public void Land()
    {
        if (!isJumping)
        {
            return;
        }
        isJumping = false;
        animator.SetBool("Movement_Jump", false);
    }
    #region TPP

    /// <summary>
    /// All seven third-person bools are cleared first, so at most one is set. The animation is
    /// recorded for HandsIdle to check. Idle fades back to the weights captured in Start; every
    /// other value fades its listed layers to 1 and all others to 0.
    /// </summary>
    public void PlayTPPAnimation(TPPAnimation animation)
    {
        animator.SetBool("Movement_MFV", false);
        animator.SetBool("Movement_BFV", false);
        animator.SetBool("ThirdPersonView_ThrowFar", false);
        animator.SetBool("ThirdPersonView_ThrowNear", false);
        animator.SetBool("ThirdPersonView_ThrowRodJam", false);
        animator.SetBool("ThirdPersonView_Take", false);
        animator.SetBool("ThirdPersonView_PutDown", false);

        CurrentTPPAnimation = animation;
        switch (animation)
        {
            case TPPAnimation.Idle:
                RestoreOriginalLayerWeights();
                break;
            case TPPAnimation.MiddleFishView:
                animator.SetBool("Movement_MFV", true);

                // The fish-view cases keep only the Movement layer.
                var exceptionMiddleFishView = new List<AnimatorLayers>();
                exceptionMiddleFishView.Add(AnimatorLayers.Movement);
                CullAllLayers(exceptionMiddleFishView);
                break;
            case TPPAnimation.BigFishView:
                animator.SetBool("Movement_BFV", true);

                var exceptionBigFishView = new List<AnimatorLayers>();
                exceptionBigFishView.Add(AnimatorLayers.Movement);
                CullAllLayers(exceptionBigFishView);
                break;
            case TPPAnimation.ThrowFar:
                animator.SetBool("ThirdPersonView_ThrowFar", true);
                // Throw and rod-jam cases also keep the fingers layer, while Take and PutDown keep
                // only Movement and ThirdPersonView.
                var exceptionThrowFar = new List<AnimatorLayers>();
                exceptionThrowFar.Add(AnimatorLayers.Movement);
                exceptionThrowFar.Add(AnimatorLayers.ThirdPersonView);

                exceptionThrowFar.Add(AnimatorLayers.RightHandFingers);
                CullAllLayers(exceptionThrowFar);
                break;
            case TPPAnimation.ThrowNear:
                animator.SetBool("ThirdPersonView_ThrowNear", true);
                var exceptionThrowNear = new List<AnimatorLayers>();
                exceptionThrowNear.Add(AnimatorLayers.Movement);
                exceptionThrowNear.Add(AnimatorLayers.ThirdPersonView);

                exceptionThrowNear.Add(AnimatorLayers.RightHandFingers);
                CullAllLayers(exceptionThrowNear);
                break;
            case TPPAnimation.RodJam:
                animator.SetBool("ThirdPersonView_ThrowRodJam", true);
                var exceptionRodJam = new List<AnimatorLayers>();
                exceptionRodJam.Add(AnimatorLayers.Movement);
                exceptionRodJam.Add(AnimatorLayers.ThirdPersonView);

                exceptionRodJam.Add(AnimatorLayers.RightHandFingers);
                CullAllLayers(exceptionRodJam);
                break;
            case TPPAnimation.Take:
                animator.SetBool("ThirdPersonView_Take", true);
                var exceptionTake = new List<AnimatorLayers>();
                exceptionTake.Add(AnimatorLayers.Movement);
                exceptionTake.Add(AnimatorLayers.ThirdPersonView);
                CullAllLayers(exceptionTake);
                break;
            case TPPAnimation.PutDown:
                animator.SetBool("ThirdPersonView_PutDown", true);
                var exceptionPutDown = new List<AnimatorLayers>();
                exceptionPutDown.Add(AnimatorLayers.Movement);
                exceptionPutDown.Add(AnimatorLayers.ThirdPersonView);
                CullAllLayers(exceptionPutDown);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Kept layers get a weight of 1, not their original weight; a null list fades every layer to
    /// 0.
    /// </summary>
    private void CullAllLayers(List<AnimatorLayers> except = null)
    {
        Dictionary<AnimatorLayers, float> targetWeights = new Dictionary<AnimatorLayers, float>();

        foreach (AnimatorLayers layer in Enum.GetValues(typeof(AnimatorLayers)))
        {
            targetWeights[layer] = (except != null && except.Contains(layer)) ? 1 : 0;
        }

        if (layerWeightsChangeCoroutine != null)
        {
            StopCoroutine(layerWeightsChangeCoroutine);
        }

        layerWeightsChangeCoroutine = StartCoroutine(LayerWeightsChangeCoroutine(targetWeights));
    }

    private void RestoreOriginalLayerWeights()
    {
        if (layerWeightsChangeCoroutine != null)
        {
            StopCoroutine(layerWeightsChangeCoroutine);
        }

        layerWeightsChangeCoroutine = StartCoroutine(LayerWeightsChangeCoroutine(originalLayerWeights));
    }

    /// <summary>
    /// Start weights are read when the coroutine begins, and the fade is linear over 1 second. On
    /// the last frame the ratio can exceed 1, but Lerp clamps it, and the final loop writes the
    /// exact targets. If the coroutine is stopped partway, the weights stay where they are and the
    /// next fade starts from them.
    /// </summary>
    private IEnumerator LayerWeightsChangeCoroutine(Dictionary<AnimatorLayers, float> targetWeights)
    {

        Dictionary<AnimatorLayers, float> startWeights = new Dictionary<AnimatorLayers, float>();
        foreach (var layer in targetWeights.Keys)
        {
            startWeights[layer] = animator.GetLayerWeight((int)layer);
        }

        float duration = 1;
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            float lerpRatio = elapsedTime / duration;

            foreach (var layer in targetWeights.Keys)
            {
                float newWeight = Mathf.Lerp(startWeights[layer], targetWeights[layer], lerpRatio);
                animator.SetLayerWeight((int)layer, newWeight);
            }

            yield return null;
        }

        foreach (var layer in targetWeights.Keys)
        {
            animator.SetLayerWeight((int)layer, targetWeights[layer]);
        }
    }


    
    public void LookAtFishInHand()
    {
        // Sets the camera point's world pitch to 20 degrees, tilting it downward, and keeps its
        // yaw and roll.
        Vector3 euler = CurrentAvatarSetup.cameraPoint.eulerAngles;
        euler.x = 20f;
        CurrentAvatarSetup.cameraPoint.eulerAngles = euler;
    }

    #endregion

    public Transform GetBoneTransform(HumanBodyBones humanBodyBones)
    {
        return animator.GetBoneTransform(humanBodyBones);
    }

    /// <summary>
    /// Backing state for IsJumping, Jump and Land.
    /// </summary>
    bool isJumping = false;

    /// <summary>
    /// Animator state hashes filled in Start and compared in IsRodFishing.
    /// </summary>
    private int RightIdle_Rod;
    private int FishingHandsUp;
}

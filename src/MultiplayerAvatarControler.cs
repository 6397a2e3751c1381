/*
 * Mirrors one player's avatar state across a Photon room. On the owning client, Update runs
 * UpdateLocal each frame, which follows the local FPlayer and packs two things: a flag set, and
 * half-precision hand and flashlight poses in a byte buffer. OnPhotonSerializeView sends both. On
 * every other client, the same two fields are overwritten by received data, and UpdateRemote
 * unpacks them each frame to drive a FullBodyAvatar: gender, jumps, movement, fingers, arm IK,
 * one-shot animations, collider and flashlight. Rod and throw events set short-lived animation
 * flags that a timer coroutine clears. Boat spawn events bind the remote player's boat so its
 * velocity feeds the movement animation.
 */
using System;
using System.Collections;
using System.Linq;
using Photon.Pun;
using RootMotion.FinalIK;
using TMPro;
using UFS2.Gameplay;
using UnityEngine;

/// <summary>
/// The same component acts as sender when photonView.IsMine and as receiver otherwise, so most
/// methods branch on ownership or are only reached from one side.
/// </summary>
public class MultiplayerAvatarControler : MonoBehaviourPun, IPunObservable
{
    #region Variables

    [SerializeField] private Transform visual;
    [SerializeField] private TMP_Text text;
    [SerializeField] private Collider coll;
    [SerializeField] private Light flashlight;
    /// <summary>
    /// Added to the player's world position without being rotated, so the offset keeps a fixed
    /// world direction whichever way the player faces.
    /// </summary>
    [SerializeField] private Vector3 positionOffset;
    /// <summary>
    /// Used as a rate, not a time: each frame it is multiplied by Time.deltaTime to form a
    /// Lerp/Slerp factor. For example, a value of 10 at 60 fps gives about 0.167 per frame. Any
    /// value at or above the frame rate makes the factor reach 1, which snaps to the target. The
    /// same value also smooths the estimated remote velocity.
    /// </summary>
    [SerializeField, Tooltip("Lower values increase smoothing and delay, higher values decrease smoothing and improve response time.")]
    private float handSmoothTimeIK;

    private FPlayer fPlayer;
    private FullBodyAvatar fullBodyAvatar;

    /// <summary>
    /// Looked up by owner actor number while the remote is rod fishing and is kept once found.
    /// </summary>
    private Transform reelHandleRemote;
    private MultiplayerBoatEntity multiplayerBoatEntity;

    /// <summary>
    /// remoteVelocity, previousPosition and lastUpdateTime form a running velocity estimate from
    /// this transform's movement, seeded in Start.
    /// </summary>
    private Vector3 remoteVelocity;
    private Vector3 previousPosition;
    private float lastUpdateTime;

    private Coroutine smoothChangeIKModeCoroutine;
    private Coroutine finishTPPAnimation;
    public static event Action<MultiplayerAvatarControler> OnUpdateRemote;

    /// <summary>
    /// Local hand bones are read only on the owner. The remote hand transforms are IK targets
    /// created lazily in UpdateRemote as children of this object.
    /// </summary>
    private Transform leftArm_Hand_Local, rightArm_Hand_Local, leftArm_Hand_Remote, rightArm_Hand_Remote;

    private bool isMaleCurrent;
    /// <summary>
    /// Records which left-arm IK mode is active. It must be changed before
    /// SmoothChangeIKModeCoroutine starts, because the coroutine reads it to pick the direction of
    /// the switch.
    /// </summary>
    private bool isLeftHandOnReelHandle;

    /// <summary>
    /// A value of -1 means no jump is in progress. Any value of zero or more is the number of
    /// seconds since the remote Jump call.
    /// </summary>
    private float jumpTimer = -1;

    /// <summary>
    /// Written by PackStateBits on the owner and replaced wholesale by received data on remotes. It
    /// is sent as an int.
    /// </summary>
    private StateBits stateBits;
    [Flags]
    public enum StateBits
    {
        Jumping = 1 << 0,
        MFV = 1 << 1,
        BFV = 1 << 2,
        IsMale = 1 << 3,
        FingersRightOnRod = 1 << 4,
        FingersLeftOnReel = 1 << 5,
        IsRodFishing = 1 << 6,
        TPP_OnThrowFar = 1 << 7,
        TPP_OnThrowNear = 1 << 8,
        TPP_OnRodJam = 1 << 9,
        TPP_OnRodTake = 1 << 10,
        TPP_OnRodPutDown = 1 << 11,
        OnBoat = 1 << 12,
        UsingFlashlight = 1 << 13,
    }

    /// <summary>
    /// Holds 18 half floats of 2 bytes each, 36 bytes in total: two positions (3 + 3), then three
    /// quaternions (4 + 4 + 4). On remotes, each received array replaces this one.
    /// </summary>
    private byte[] valueBits = new byte[sizeof(ushort) * 18];

    #endregion

    #region Init

    /// <summary>
    /// Does nothing on remote instances, so fPlayer stays null there. On the owner, UpdateLocal
    /// skips its work until this has run.
    /// </summary>
    public void Init(FPlayer fPlayer)
    {
        if (!photonView.IsMine)
        {
            return;
        }

        // Hides this client's own name tag, collider and flashlight model, which exist only to
        // represent the player to others.
        text.gameObject.SetActive(false);
        coll.gameObject.SetActive(false);
        flashlight.gameObject.SetActive(false);

        this.fPlayer = fPlayer;

        // Sets the Photon nickname from the save data.
        photonView.Owner.NickName = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerName;

        // A sex index of 0 maps to male. The bit is written only here, because later PackStateBits
        // calls leave it untouched by passing null.
        PackStateBits(isMale: Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSexIndex == 0);

        leftArm_Hand_Local = this.fPlayer.FullBodyAvatar.GetBoneTransform(HumanBodyBones.LeftHand);
        rightArm_Hand_Local = this.fPlayer.FullBodyAvatar.GetBoneTransform(HumanBodyBones.RightHand);
    }

    #endregion

    #region Update

    private void UpdateLocal()
    {
        // Guards the frames between spawn and Init.
        if (fPlayer == null)
        {
            return;
        }

        // Keeps the networked object on the local player every frame. Remote hand targets are
        // expressed relative to this transform.
        transform.SetPositionAndRotation(fPlayer.transform.position + positionOffset, fPlayer.transform.rotation);

        // True only when a Boat singleton exists and its currentPlayerCharacter reference is set.
        bool onBoat = Singleton<Boat>.Instance && Singleton<Boat>.Instance.currentPlayerCharacter;
        bool usingFlashlight = fPlayer.flashLight.activeSelf;

        // The TPP flags and isMale are omitted, so their bits keep whatever the event handlers and
        // Init last wrote.
        PackStateBits(
            jumping: fPlayer.FullBodyAvatar.IsJumping,
            mfv: fPlayer.FullBodyAvatar.CurrentTPPAnimation == FullBodyAvatar.TPPAnimation.MiddleFishView,
            bfv: fPlayer.FullBodyAvatar.CurrentTPPAnimation == FullBodyAvatar.TPPAnimation.BigFishView,
            fingersRightOnRod: fPlayer.currentRod != null,
            fingersLeftOnReel: fPlayer.FullBodyAvatar.CurrentFingersLeftState != FullBodyAvatar.FingersLeft.Idle,
            isRodFishing: fPlayer.FullBodyAvatar.IsRodFishing,
            onBoat: onBoat,
            usingFlashlight: usingFlashlight);

        // pack data about hands and flashlight
        PackValueBits(
            transform.InverseTransformPoint(leftArm_Hand_Local.position),
            transform.InverseTransformPoint(rightArm_Hand_Local.position),
            leftArm_Hand_Local.rotation,
            rightArm_Hand_Local.rotation,
            fPlayer.flashLight.transform.rotation);
    }

    /// <summary>
    /// Runs every frame on non-owned instances. It rebuilds the visible avatar from the last
    /// received stateBits and valueBits, so it keeps re-applying the same state until new data
    /// arrives.
    /// </summary>
    private void UpdateRemote()
    {
        // unpack data about id's
        UnpackStateBits(
            out bool jumping,
            out bool mfv,
            out bool bfv,
            out bool isMale,
            out bool fingersRightOnRod,
            out bool fingersLeftOnReel,
            out bool isRodFishing,
            out bool tppOnThrowFar,
            out bool tppOnThrowNear,
            out bool tppOnRodJam,
            out bool tppOnRodTake,
            out bool tppOnRodPutDown,
            out bool onBoat,
            out bool usingFlashlight);

        // unpack data about hands and flashlight
        UnpackValueBits(
            out Vector3 leftArm_IKTargetPos,
            out Vector3 rightArm_IKTargetPos,
            out Quaternion leftArm_IKTargetRot,
            out Quaternion rightArm_IKTargetRot,
            out Quaternion flashlight_Rot);

        // The name tag is turned off every frame. The billboard code below still turns it toward
        // the camera, keeping only yaw so it stays upright.
        text.gameObject.SetActive(false);
        if (Camera.main != null)
        {
            text.transform.LookAt(Camera.main.transform);
            text.transform.rotation = Quaternion.Euler(0, text.transform.rotation.eulerAngles.y, 0);
        }

        // The avatar is fetched on the first remote frame and starts as male. isMaleCurrent
        // records this, so the gender check below switches only when the received bit differs.
        if (fullBodyAvatar == null)
        {
            fullBodyAvatar = FullBodyAvatar.GetAvatarRemote();
            fullBodyAvatar.SetGender(true);
            fullBodyAvatar.TPPMovement = true;
            fullBodyAvatar.transform.SetParent(visual);
            fullBodyAvatar.transform.SetLocalPositionAndRotation(Vector3.zero, Quaternion.identity);
            isMaleCurrent = true;
        }

        if (isMale != isMaleCurrent)
        {
            isMaleCurrent = isMale;
            fullBodyAvatar.SetGender(isMaleCurrent);
        }

        // Jump
        if (jumpTimer >= 0)
        {
            // The timer advances before the jump bit is read, so a jump started this frame counts
            // from 0.
            jumpTimer += Time.deltaTime;
        }
        if (jumping)
        {
            // Jump is called only on the transition from idle, not on every frame while the bit is
            // set.
            if (jumpTimer == -1)
            {
                jumpTimer = 0;
                fullBodyAvatar.Jump();
            }
        }
        else
        {
            // Landing waits for at least 0.4 s of jump time. For example, if the bit clears after
            // 0.25 s, Land fires about 0.15 s later on the first frame the timer passes 0.4. If
            // the bit is held longer, Land fires on the first frame it clears.
            if (jumpTimer >= 0.4f)
            {
                fullBodyAvatar.Land();
                jumpTimer = -1;
            }
        }

        // Movement Animation
        UpdateRemoteVelocity();
        var smoothing = 2f;
        var maxAcceleration = 5f;
        var boatVelocity = multiplayerBoatEntity ? multiplayerBoatEntity.RemoteVelocity : Vector3.zero;
        fullBodyAvatar.MovementAnimation(transform.forward, transform.right, remoteVelocity, boatVelocity, smoothing, maxAcceleration);

        // Fingers
        fullBodyAvatar.SetFingersRight(fingersRightOnRod ? FullBodyAvatar.FingersRight.OnRodLoose : FullBodyAvatar.FingersRight.Idle);
        fullBodyAvatar.SetFingersLeft(fingersLeftOnReel ? FullBodyAvatar.FingersLeft.OnReelHandle : FullBodyAvatar.FingersLeft.Idle);

        // IK
        if (!leftArm_Hand_Remote)
        {
            // Both targets are created once and parented to this object. That way, their
            // localPosition is in the same space as the owner's InverseTransformPoint values, and
            // they become the arm IK targets.
            leftArm_Hand_Remote = new GameObject("leftArm_Hand_Remote").transform;
            rightArm_Hand_Remote = new GameObject("rightArm_Hand_Remote").transform;
            leftArm_Hand_Remote.SetParent(transform);
            rightArm_Hand_Remote.SetParent(transform);
            fullBodyAvatar.LeftArmIK(leftArm_Hand_Remote, true, true);
            fullBodyAvatar.RightArmIK(rightArm_Hand_Remote, true, true);
            isLeftHandOnReelHandle = false;
        }
        // While the remote is fishing, the right-hand target is clamped into a local box. For
        // example, a received position of (0.6, 1.0, 0.5) becomes (0.4, 1.2, 0.5). The rotation
        // then gets a local 30° pitch followed by a 15° yaw offset.
        if (isRodFishing)
        {
            // IK Offset for Right Hand on Rod
            var floatRangeV3 = new Vector3(0.1f, 1.2f, 0.4f); // min values for x, y, z
            var floatRangeV3_1 = new Vector3(0.4f, 1.5f, 0.6f); // max values for x, y, z
            rightArm_IKTargetPos.x = Mathf.Clamp(rightArm_IKTargetPos.x, floatRangeV3.x, floatRangeV3_1.x); // x-axis
            rightArm_IKTargetPos.y = Mathf.Clamp(rightArm_IKTargetPos.y, floatRangeV3.y, floatRangeV3_1.y); // y-axis
            rightArm_IKTargetPos.z = Mathf.Clamp(rightArm_IKTargetPos.z, floatRangeV3.z, floatRangeV3_1.z); // z-axis

            // Offset
            rightArm_IKTargetRot *= Quaternion.AngleAxis(30, Vector3.right) * Quaternion.AngleAxis(15, Vector3.up);
        }
        // The search matches a MultiplayerRodEntity whose parent PhotonView has the same owner
        // actor number as this one. It repeats every fishing frame until a rod with a reel handle
        // is found.
        if (isRodFishing && !reelHandleRemote)
        {
            var multiplayerRod = FindObjectsOfType<MultiplayerRodEntity>()
            .FirstOrDefault(element => element.GetComponentInParent<PhotonView>()?.Owner.ActorNumber == photonView.Owner.ActorNumber);

            if (multiplayerRod != null)
            {
                reelHandleRemote = multiplayerRod.ReelHandleRemote;
            }
        }
        // The IK mode changes only when the wanted mode differs from isLeftHandOnReelHandle. Any
        // pending switch coroutine is stopped first, so that only one switch runs at a time.
        if (isRodFishing && reelHandleRemote)
        {
            // Changing IK
            if (!isLeftHandOnReelHandle)
            {
                isLeftHandOnReelHandle = true;
                if (smoothChangeIKModeCoroutine != null)
                {
                    StopCoroutine(smoothChangeIKModeCoroutine);
                }
                smoothChangeIKModeCoroutine = StartCoroutine(SmoothChangeIKModeCoroutine());
            }
        }
        else
        {
            // Changing IK
            if (isLeftHandOnReelHandle)
            {
                isLeftHandOnReelHandle = false;
                if (smoothChangeIKModeCoroutine != null)
                {
                    StopCoroutine(smoothChangeIKModeCoroutine);
                }
                smoothChangeIKModeCoroutine = StartCoroutine(SmoothChangeIKModeCoroutine());
            }
        }
        // Frame-rate-scaled smoothing toward the received targets. Positions move in local space
        // and rotations in world space, which matches how UpdateLocal packed them.
        leftArm_Hand_Remote.localPosition = Vector3.Lerp(leftArm_Hand_Remote.localPosition, leftArm_IKTargetPos, Time.deltaTime * handSmoothTimeIK);
        rightArm_Hand_Remote.localPosition = Vector3.Lerp(rightArm_Hand_Remote.localPosition, rightArm_IKTargetPos, Time.deltaTime * handSmoothTimeIK);
        leftArm_Hand_Remote.rotation = Quaternion.Slerp(leftArm_Hand_Remote.rotation, leftArm_IKTargetRot, Time.deltaTime * handSmoothTimeIK);
        rightArm_Hand_Remote.rotation = Quaternion.Slerp(rightArm_Hand_Remote.rotation, rightArm_IKTargetRot, Time.deltaTime * handSmoothTimeIK);

        // The checks run in priority order: MFV, BFV, then throw far, throw near, jam, take and
        // put down. Each animation starts only if it is not already playing. MFV keeps the arm IK,
        // while the other animations detach both arms first.
        if (mfv)
        {
            if (fullBodyAvatar.CurrentTPPAnimation != FullBodyAvatar.TPPAnimation.MiddleFishView)
            {
                fullBodyAvatar.PlayTPPAnimation(FullBodyAvatar.TPPAnimation.MiddleFishView);
            }
        }
        else if (bfv)
        {
            if (fullBodyAvatar.CurrentTPPAnimation != FullBodyAvatar.TPPAnimation.BigFishView)
            {
                fullBodyAvatar.LeftArmIK(null);
                fullBodyAvatar.RightArmIK(null);
                fullBodyAvatar.PlayTPPAnimation(FullBodyAvatar.TPPAnimation.BigFishView);
            }
        }
        else if (tppOnThrowFar)
        {
            if (fullBodyAvatar.CurrentTPPAnimation != FullBodyAvatar.TPPAnimation.ThrowFar)
            {
                fullBodyAvatar.LeftArmIK(null);
                fullBodyAvatar.RightArmIK(null);
                fullBodyAvatar.PlayTPPAnimation(FullBodyAvatar.TPPAnimation.ThrowFar);
            }
        }
        else if (tppOnThrowNear)
        {
            if (fullBodyAvatar.CurrentTPPAnimation != FullBodyAvatar.TPPAnimation.ThrowNear)
            {
                fullBodyAvatar.LeftArmIK(null);
                fullBodyAvatar.RightArmIK(null);
                fullBodyAvatar.PlayTPPAnimation(FullBodyAvatar.TPPAnimation.ThrowNear);
            }
        }
        else if (tppOnRodJam)
        {
            if (fullBodyAvatar.CurrentTPPAnimation != FullBodyAvatar.TPPAnimation.RodJam)
            {
                fullBodyAvatar.LeftArmIK(null);
                fullBodyAvatar.RightArmIK(null);
                fullBodyAvatar.PlayTPPAnimation(FullBodyAvatar.TPPAnimation.RodJam);
            }
        }
        else if (tppOnRodTake)
        {
            if (fullBodyAvatar.CurrentTPPAnimation != FullBodyAvatar.TPPAnimation.Take)
            {
                fullBodyAvatar.LeftArmIK(null);
                fullBodyAvatar.RightArmIK(null);
                fullBodyAvatar.PlayTPPAnimation(FullBodyAvatar.TPPAnimation.Take);
            }
        }
        else if (tppOnRodPutDown)
        {
            if (fullBodyAvatar.CurrentTPPAnimation != FullBodyAvatar.TPPAnimation.PutDown)
            {
                fullBodyAvatar.LeftArmIK(null);
                fullBodyAvatar.RightArmIK(null);
                fullBodyAvatar.PlayTPPAnimation(FullBodyAvatar.TPPAnimation.PutDown);
            }
        }
        else if (fullBodyAvatar.CurrentTPPAnimation != FullBodyAvatar.TPPAnimation.Idle)
        {
            // remote id's
            fullBodyAvatar.CurrentAvatarSetup.leftArm_HandIK.solver.IKPosition = leftArm_Hand_Remote.position;
            fullBodyAvatar.CurrentAvatarSetup.leftArm_HandIK.solver.IKRotation = leftArm_Hand_Remote.rotation;
            fullBodyAvatar.CurrentAvatarSetup.leftArm_HandIK.solver.IKPositionWeight = .8f;
            fullBodyAvatar.CurrentAvatarSetup.leftArm_HandIK.solver.IKRotationWeight = .8f;
            fullBodyAvatar.LeftArmIK(leftArm_Hand_Remote, true, true);
            isLeftHandOnReelHandle = false;
            fullBodyAvatar.CurrentAvatarSetup.rightArm_HandIK.solver.IKPosition = rightArm_Hand_Remote.position;
            fullBodyAvatar.CurrentAvatarSetup.rightArm_HandIK.solver.IKRotation = rightArm_Hand_Remote.rotation;
            fullBodyAvatar.CurrentAvatarSetup.rightArm_HandIK.solver.IKPositionWeight = .8f;
            fullBodyAvatar.CurrentAvatarSetup.rightArm_HandIK.solver.IKRotationWeight = .8f;
            fullBodyAvatar.RightArmIK(rightArm_Hand_Remote, true, true);

            fullBodyAvatar.PlayTPPAnimation(FullBodyAvatar.TPPAnimation.Idle);
        }

        // The collider is off while the remote player is on a boat.
        coll.enabled = !onBoat;

        // The rotation is applied only while the light is shown. Otherwise the last value stays.
        flashlight.gameObject.SetActive(usingFlashlight);
        if (usingFlashlight)
        {
            flashlight.transform.rotation = flashlight_Rot;
        }

        // This static event fires after every remote update. Owned instances never raise it.
        OnUpdateRemote?.Invoke(this);
    }

    /// <summary>
    /// The new sample is the displacement divided by the elapsed time, then blended into the
    /// running estimate. For example, moving 0.05 m in 1/60 s gives a sample of 3 m/s. The guard
    /// skips a zero interval, which would otherwise divide by zero.
    /// </summary>
    private void UpdateRemoteVelocity()
    {
        float timeSinceLastUpdate = Time.time - lastUpdateTime;
        if (timeSinceLastUpdate > 0)
        {
            Vector3 currentPosition = transform.position;
            Vector3 newVelocity = (currentPosition - previousPosition) / timeSinceLastUpdate;
            remoteVelocity = Vector3.Lerp(remoteVelocity, newVelocity, Time.deltaTime * handSmoothTimeIK);
            previousPosition = currentPosition;
            lastUpdateTime = Time.time;
        }
    }

    /// <summary>
    /// Every parameter is nullable, and null leaves its bit unchanged, so callers can update any
    /// subset. For example, PackStateBits(tppOnThrowFar: true) sets only TPP_OnThrowFar.
    /// </summary>
    private void PackStateBits(
        bool? jumping = null, bool? mfv = null, bool? bfv = null, bool? isMale = null, bool? fingersRightOnRod = null,
        bool? fingersLeftOnReel = null, bool? isRodFishing = null, bool? tppOnThrowFar = null, bool? tppOnThrowNear = null,
        bool? tppOnRodJam = null, bool? tppOnRodTake = null, bool? tppOnRodPutDown = null, bool? onBoat = null, bool? usingFlashlight = null)
    {
        // NONOPTIMIZED
        void UpdateBit(bool? value, StateBits bit)
        {
            if (value.HasValue)
            {
                if (value.Value) stateBits |= bit;
                else stateBits &= ~bit;
            }
        }

        UpdateBit(jumping, StateBits.Jumping);
        UpdateBit(mfv, StateBits.MFV);
        UpdateBit(bfv, StateBits.BFV);
        UpdateBit(isMale, StateBits.IsMale);
        UpdateBit(fingersRightOnRod, StateBits.FingersRightOnRod);
        UpdateBit(fingersLeftOnReel, StateBits.FingersLeftOnReel);
        UpdateBit(isRodFishing, StateBits.IsRodFishing);
        UpdateBit(tppOnThrowFar, StateBits.TPP_OnThrowFar);
        UpdateBit(tppOnThrowNear, StateBits.TPP_OnThrowNear);
        UpdateBit(tppOnRodJam, StateBits.TPP_OnRodJam);
        UpdateBit(tppOnRodTake, StateBits.TPP_OnRodTake);
        UpdateBit(tppOnRodPutDown, StateBits.TPP_OnRodPutDown);
        UpdateBit(onBoat, StateBits.OnBoat);
        UpdateBit(usingFlashlight, StateBits.UsingFlashlight);
    }

    /// <summary>
    /// Each flag is read on its own, so several can be true together. UpdateRemote resolves
    /// overlapping animation flags by its priority order.
    /// </summary>
    private void UnpackStateBits(
        out bool jumping, out bool mfv, out bool bfv, out bool isMale, out bool fingersRightOnRod,
        out bool fingersLeftOnReel, out bool isRodFishing, out bool tppOnThrowFar, out bool tppOnThrowNear,
        out bool tppOnRodJam, out bool tppOnRodTake, out bool tppOnRodPutDown, out bool onBoat, out bool usingFlashlight)
    {
        // NONOPTIMIZED
        jumping = (stateBits & StateBits.Jumping) != 0;
        mfv = (stateBits & StateBits.MFV) != 0;
        bfv = (stateBits & StateBits.BFV) != 0;
        isMale = (stateBits & StateBits.IsMale) != 0;
        fingersRightOnRod = (stateBits & StateBits.FingersRightOnRod) != 0;
        fingersLeftOnReel = (stateBits & StateBits.FingersLeftOnReel) != 0;
        isRodFishing = (stateBits & StateBits.IsRodFishing) != 0;
        tppOnThrowFar = (stateBits & StateBits.TPP_OnThrowFar) != 0;
        tppOnThrowNear = (stateBits & StateBits.TPP_OnThrowNear) != 0;
        tppOnRodJam = (stateBits & StateBits.TPP_OnRodJam) != 0;
        tppOnRodTake = (stateBits & StateBits.TPP_OnRodTake) != 0;
        tppOnRodPutDown = (stateBits & StateBits.TPP_OnRodPutDown) != 0;
        onBoat = (stateBits & StateBits.OnBoat) != 0;
        usingFlashlight = (stateBits & StateBits.UsingFlashlight) != 0;
    }

    /// <summary>
    /// Writes the 18 values as half floats in a fixed order that UnpackValueBits must match
    /// exactly. Half precision carries a 10-bit mantissa, so values near 1 m resolve to about
    /// 0.001. The representable range is ±65504.
    /// </summary>
    private void PackValueBits(Vector3 leftArm_IKTargetPos, Vector3 rightArm_IKTargetPos, Quaternion leftArm_IKTargetRot, Quaternion rightArm_IKTargetRot, Quaternion flashlight_Rot)
    {
        // NONOPTIMIZED
        int offset = 0;
        void PackFloat(float value)
        {
            // FloatToHalf yields a 16-bit pattern. BitConverter writes it in machine byte order,
            // and it is read back the same way.
            byte[] temp = BitConverter.GetBytes(Mathf.FloatToHalf(value));
            Array.Copy(temp, 0, valueBits, offset, temp.Length);
            // The offset advances by 2 bytes per value. It is a captured local that restarts at 0
            // on each call.
            offset += sizeof(short);
        }

        PackFloat(leftArm_IKTargetPos.x); PackFloat(leftArm_IKTargetPos.y); PackFloat(leftArm_IKTargetPos.z);
        PackFloat(rightArm_IKTargetPos.x); PackFloat(rightArm_IKTargetPos.y); PackFloat(rightArm_IKTargetPos.z);

        PackFloat(leftArm_IKTargetRot.x); PackFloat(leftArm_IKTargetRot.y); PackFloat(leftArm_IKTargetRot.z); PackFloat(leftArm_IKTargetRot.w);
        PackFloat(rightArm_IKTargetRot.x); PackFloat(rightArm_IKTargetRot.y); PackFloat(rightArm_IKTargetRot.z); PackFloat(rightArm_IKTargetRot.w);

        PackFloat(flashlight_Rot.x); PackFloat(flashlight_Rot.y); PackFloat(flashlight_Rot.z); PackFloat(flashlight_Rot.w);
    }

    /// <summary>
    /// Reads back from offset 0 in the same order as PackValueBits. The buffer must hold at least
    /// 36 bytes.
    /// </summary>
    private void UnpackValueBits(out Vector3 leftArm_IKTargetPos, out Vector3 rightArm_IKTargetPos, out Quaternion leftArm_IKTargetRot, out Quaternion rightArm_IKTargetRot, out Quaternion flashlight_Rot)
    {
        // NONOPTIMIZED
        int offset = 0;
        float UnpackFloat()
        {
            float value = Mathf.HalfToFloat(BitConverter.ToUInt16(valueBits, offset));
            offset += sizeof(short);
            return value;
        }

        leftArm_IKTargetPos.x = UnpackFloat(); leftArm_IKTargetPos.y = UnpackFloat(); leftArm_IKTargetPos.z = UnpackFloat();
        rightArm_IKTargetPos.x = UnpackFloat(); rightArm_IKTargetPos.y = UnpackFloat(); rightArm_IKTargetPos.z = UnpackFloat();

        leftArm_IKTargetRot.x = UnpackFloat(); leftArm_IKTargetRot.y = UnpackFloat(); leftArm_IKTargetRot.z = UnpackFloat(); leftArm_IKTargetRot.w = UnpackFloat();
        rightArm_IKTargetRot.x = UnpackFloat(); rightArm_IKTargetRot.y = UnpackFloat(); rightArm_IKTargetRot.z = UnpackFloat(); rightArm_IKTargetRot.w = UnpackFloat();

        flashlight_Rot.x = UnpackFloat(); flashlight_Rot.y = UnpackFloat(); flashlight_Rot.z = UnpackFloat(); flashlight_Rot.w = UnpackFloat();
    }

    /// <summary>
    /// The write side sends an int and then a byte array, and the read side must receive them in
    /// that same order and with those same types.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.IsWriting)
        {
            // NONOPTIMIZED
            stream.SendNext((int)stateBits);
            stream.SendNext(valueBits);
        }
        else
        {
            // NONOPTIMIZED
            stateBits = (StateBits)(int)stream.ReceiveNext();
            // The received array replaces the field, so the remote unpacks whatever arrived last.
            valueBits = (byte[])stream.ReceiveNext();
        }
    }
    #endregion

    #region Action

    /// <summary>
    /// Static FPlayer events reach every instance, so the ownership check limits the reaction to
    /// this client's own controller. The flag stays set for 2.5 s, and then FinishTPPAnimation
    /// clears it.
    /// </summary>
    private void FPlayer_OnThrowFar(FPlayer fp)
    {
        if (!photonView.IsMine)
        {
            return;
        }

        PackStateBits(tppOnThrowFar: true);

        // Restarting the timer keeps an older timer from clearing the new flag early. Because each
        // handler only sets its own bit, a flag set earlier stays until this newer timer ends.
        if (finishTPPAnimation != null)
        {
            StopCoroutine(finishTPPAnimation);
        }
        finishTPPAnimation = StartCoroutine(FinishTPPAnimation(2.5f));
    }

    /// <summary>
    /// The throw-near flag stays set for 1.5 s.
    /// </summary>
    private void FPlayer_OnThrowNear(FPlayer fp)
    {
        if (!photonView.IsMine)
        {
            return;
        }

        PackStateBits(tppOnThrowNear: true);

        if (finishTPPAnimation != null)
        {
            StopCoroutine(finishTPPAnimation);
        }
        finishTPPAnimation = StartCoroutine(FinishTPPAnimation(1.5f));
    }

    /// <summary>
    /// The rod-jam flag stays set for 2 s.
    /// </summary>
    private void FPlayer_OnRodJam(FPlayer fp)
    {
        if (!photonView.IsMine)
        {
            return;
        }

        PackStateBits(tppOnRodJam: true);

        if (finishTPPAnimation != null)
        {
            StopCoroutine(finishTPPAnimation);
        }
        finishTPPAnimation = StartCoroutine(FinishTPPAnimation(2f));
    }

    /// <summary>
    /// This handler is shared by RodSupport and BoatRodSupport. The take flag stays set for 2 s.
    /// </summary>
    private void RodSupport_OnRodTake(FRod fRod)
    {
        if (!photonView.IsMine)
        {
            return;
        }

        PackStateBits(tppOnRodTake: true);

        if (finishTPPAnimation != null)
        {
            StopCoroutine(finishTPPAnimation);
        }
        finishTPPAnimation = StartCoroutine(FinishTPPAnimation(2f));
    }

    /// <summary>
    /// This handler is also shared by both rod supports. The put-down flag stays set for 2 s.
    /// </summary>
    private void RodSupport_OnRodPutDown(FRod fRod)
    {
        if (!photonView.IsMine)
        {
            return;
        }

        PackStateBits(tppOnRodPutDown: true);

        if (finishTPPAnimation != null)
        {
            StopCoroutine(finishTPPAnimation);
        }
        finishTPPAnimation = StartCoroutine(FinishTPPAnimation(2f));
    }

    /// <summary>
    /// A spawned boat is bound when its owner actor number matches this avatar's owner. Its
    /// RemoteVelocity then feeds the movement animation.
    /// </summary>
    private void MultiplayerBoatEntity_OnRemoteBoatSpawn(MultiplayerBoatEntity boat)
    {
        if (boat.photonView.OwnerActorNr == photonView.OwnerActorNr)
        {
            multiplayerBoatEntity = boat;
        }
    }

    /// <summary>
    /// The binding is released only for the exact boat that was bound.
    /// </summary>
    private void MultiplayerBoatEntity_OnRemoteBoatDespawn(MultiplayerBoatEntity boat)
    {
        if (multiplayerBoatEntity == boat)
        {
            multiplayerBoatEntity = null;
        }
    }

    #endregion

    #region Coroutines

    /// <summary>
    /// There is no yield before the end, so the whole switch runs in the frame it is started. The
    /// method detaches the left arm, then copies one solver's IK target onto the other: HandIK onto
    /// ArmIK when moving to the reel handle, and the reverse otherwise. Finally it reattaches the
    /// left arm either to the reel handle or to the remote hand target.
    /// </summary>
    private IEnumerator SmoothChangeIKModeCoroutine()
    {
        fullBodyAvatar.LeftArmIK(null);

        IKSolverArm startArm, endArm;
        if (isLeftHandOnReelHandle)
        {
            startArm = fullBodyAvatar.CurrentAvatarSetup.leftArm_ArmIK.solver;
            endArm = fullBodyAvatar.CurrentAvatarSetup.leftArm_HandIK.solver;
        }
        else
        {
            startArm = fullBodyAvatar.CurrentAvatarSetup.leftArm_HandIK.solver;
            endArm = fullBodyAvatar.CurrentAvatarSetup.leftArm_ArmIK.solver;
        }
        startArm.IKPosition = endArm.IKPosition;
        startArm.IKRotation = endArm.IKRotation;
        if (isLeftHandOnReelHandle)
        {
            fullBodyAvatar.LeftArmIK(reelHandleRemote);
        }
        else
        {
            fullBodyAvatar.LeftArmIK(leftArm_Hand_Remote, true, true);
        }
        yield break;
    }

    /// <summary>
    /// After the delay, this clears all five transient animation flags together.
    /// </summary>
    private IEnumerator FinishTPPAnimation(float duration)
    {
        yield return new WaitForSeconds(duration);
        PackStateBits(tppOnThrowFar: false, tppOnThrowNear: false, tppOnRodJam: false, tppOnRodTake: false, tppOnRodPutDown: false);
    }

    #endregion

    #region Unity messages

    /// <summary>
    /// Ownership decides the direction of each frame: the owner packs state, and every other client
    /// renders it.
    /// </summary>
    private void Update()
    {
        if (photonView.IsMine)
        {
            UpdateLocal();
            return;
        }
        UpdateRemote();
    }

    void Start()
    {
        // Only remote avatars are registered for culling. OnDestroy removes them under the same
        // condition.
        if (!photonView.IsMine)
        {
            FishEntityManager.AddTransformCull(transform);
        }

        // Seeds the velocity estimate at the current position, so the first sample is not measured
        // from the origin.
        remoteVelocity = Vector3.zero;
        previousPosition = transform.position;
        lastUpdateTime = Time.time;
    }

    void OnDestroy()
    {
        if (!photonView.IsMine)
        {
            FishEntityManager.RemoveTransformCull(transform);
        }
    }

    /// <summary>
    /// These are static events, so every subscription is removed in OnDisable. Without that,
    /// disabled or destroyed controllers would still be invoked.
    /// </summary>
    private void OnEnable()
    {
        FPlayer.OnThrowFar += FPlayer_OnThrowFar;
        FPlayer.OnThrowNear += FPlayer_OnThrowNear;
        FPlayer.OnRodJam += FPlayer_OnRodJam;
        RodSupport.OnRodTake += RodSupport_OnRodTake;
        RodSupport.OnRodPutDown += RodSupport_OnRodPutDown;
        BoatRodSupport.OnRodTake += RodSupport_OnRodTake;
        BoatRodSupport.OnRodPutDown += RodSupport_OnRodPutDown;

        MultiplayerBoatEntity.OnRemoteBoatSpawn += MultiplayerBoatEntity_OnRemoteBoatSpawn;
        MultiplayerBoatEntity.OnRemoteBoatDespawn += MultiplayerBoatEntity_OnRemoteBoatDespawn;
    }

    private void OnDisable()
    {
        FPlayer.OnThrowFar -= FPlayer_OnThrowFar;
        FPlayer.OnThrowNear -= FPlayer_OnThrowNear;
        FPlayer.OnRodJam -= FPlayer_OnRodJam;
        RodSupport.OnRodTake -= RodSupport_OnRodTake;
        RodSupport.OnRodPutDown -= RodSupport_OnRodPutDown;
        BoatRodSupport.OnRodTake -= RodSupport_OnRodTake;
        BoatRodSupport.OnRodPutDown -= RodSupport_OnRodPutDown;

        MultiplayerBoatEntity.OnRemoteBoatSpawn -= MultiplayerBoatEntity_OnRemoteBoatSpawn;
        MultiplayerBoatEntity.OnRemoteBoatDespawn -= MultiplayerBoatEntity_OnRemoteBoatDespawn;
    }
    #endregion
}

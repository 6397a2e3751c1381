/*
 * Runs a fishing reel each frame. It reads player input to change and save reel speed and drag,
 * and it winds line in by lowering the line handler's PhisicsLineOut while the hand is on the
 * handle. It also lets line slip out when a hooked fish's weight beats the drag-scaled strength.
 * Changes of state become paired instance UnityEvents and static Global events, mostly fired once
 * per start and stop through bool flags. Update runs LineOutDragByFish before its player and
 * line-handler checks, then Reeling, SoundsFX, LineFX and CalculateReeldStrength in that order.
 * The Animator shares bail and line-out state with FReelEvents through the Unlock, Lock,
 * LineOutunlock, LineOut and Reeling parameters.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using UFS2.Gameplay;

public class FReel : MonoBehaviour
{
    [SerializeField] public float reelingSpeed = 1;
    /// <summary>
    /// The setter clamps to 0–1, so stepping up by 0.04 from 0.98 gives 1 rather than 1.02. The
    /// serialized backing field below is not clamped when it is set from the Inspector.
    /// </summary>
    public float reelingDrag
    {
        get { return _reelingDrag; }
        set { _reelingDrag = Mathf.Clamp01(value); }
    }
    [SerializeField] private float _reelingDrag = 1;
    /// <summary>
    /// Reeling clamps reelingSpeed to reelSpeedMin..reelSpeedMax each frame and then multiplies it
    /// by reelSpeedFactor. At the 1.0 maximum the base winding rate is 3 before hand power.
    /// </summary>
    private float reelSpeedFactor = 3;
    private float reelSpeedStep = 1;
    private float reelSpeedMax = 1;
    private float reelSpeedMin = 0.1f;
   
    /// <summary>
    /// Added to or subtracted from reelingDrag on each frame that InputManager.isReelDragUp or
    /// isReelDragDown is true, so going from 0 to 1 takes 25 such frames.
    /// </summary>
    private float reelDragStep = 0.04f;
    public float maxReelStrength = 10;

    public Transform armatureLHandUnlockPoster;
    public Transform szpulaCenterPoint;
    public Transform linePointSzpula;
    public Transform linePointRoter;
    public Transform lineFingerPoint;
    public Transform handle;
    public Transform BailHandle;
    public Transform SpoolObject;
    [HideInInspector] public bool isBlockLineByFinger;
    [HideInInspector] public bool isBailOpen;
    [HideInInspector] public bool isHandOnHandle;

    private float currentReelingSpeed;

    [HideInInspector] public bool isDamaged;

    public static event System.Action<Transform> OnReelDamagedGlobal;
    public AudioClip[] audioClips;
    public Animator animator;
    public Type type;

    public enum Type
    {
        Normal, Casting
    }
    [HideInInspector]
    public FRod currentRod;

    public float CurretnReelingSpeed { get => currentReelingSpeed; set => currentReelingSpeed = value; }

    /// <summary>
    /// Drag-scaled force: drag 0.5 with maxReelStrength 10 gives 5. LineOutDragByFish compares fish
    /// weight against the same product.
    /// </summary>
    public float LinePullingForce => reelingDrag * maxReelStrength;
    public float currentReelStrength = 0f;
    /// <summary>
    /// Tension as a fraction of maxReelStrength. currentReelStrength is copied from line tension
    /// without clamping, so this goes above 1 when tension is above maxReelStrength.
    /// </summary>
    public float CurrentReelStrength01 => currentReelStrength / maxReelStrength;

    private void Start()
    {
        // Seeds the remembered speed. Reeling restores reelingSpeed from lastReelingSpeed whenever
        // max-speed input is not held, so this keeps the serialized value on the first frame.
        lastReelingSpeed = reelingSpeed;
    }

    /// <summary>
    /// Bail state seen on the previous SoundsFX pass; a difference fires one open or close event.
    /// </summary>
    private bool lastBailState;
    /// <summary>
    /// Speed chosen by the player, restored after isReelSpeedMax has forced reelingSpeed to 1.
    /// </summary>
    private float lastReelingSpeed;

    /// <summary>
    /// The line-out effect flag, its 0–1 ramp, and the PhisicsLineOut value from the previous
    /// LineFX frame, used to measure how fast line is leaving.
    /// </summary>
    private bool isLineOut;
    private float lineOutAmount;
    private float lastPhisicsLineOut;

    /// <summary>
    /// True while FishEntity.CurrentFishInFight was non-null on the last LineFX pass, so line-burst
    /// start and stop fire once per fight.
    /// </summary>
    private bool isFishFight;

    /// <summary>
    /// Playing flags and 0–1 ramps for the slow and fast drag-slip sounds, driven by LineFX.
    /// </summary>
    private bool isReelDragSlow;
    private bool isReelDragFast;
    private float reelDragSlowAmount;
    private float reelDragFastAmount;

    #region Events

    [System.Serializable]
    public class ReelingEvent : UnityEvent<float, Transform> { }
    [System.Serializable]
    public class ReelingUnityEvent : UnityEvent<float, float> { }
    [System.Serializable]
    public class SpoolUnityEvent : UnityEvent<float, Transform> { }
    [System.Serializable]
    public class ReelPlayTranform : UnityEvent<Transform> { }

    public ReelPlayTranform OnReelDamaged;
    public static event System.Action<Transform> OnDragValueChangedGlobal;
    public ReelPlayTranform OnDragValueChanged;
    private float lineoutAnimSpeed;
    public static event System.Action<Transform> OnSpeedValueChangedGlobal;
    public ReelPlayTranform OnSpeedValueChanged;
    public static event System.Action<Transform> OnBailOpenGlobal;
    public static event System.Action<Transform> OnBailCloseGlobal;
    public ReelPlayTranform OnBailOpen;
    public ReelPlayTranform OnBailClose;
    public static event System.Action<float, Transform> OnReelingStartGlobal;
    public static event System.Action<float, Transform> OnReelingStartDamagedGlobal;
    public ReelingEvent OnReelingStart;
    public ReelingEvent OnReelingStartDamaged;
    public static event System.Action<float, float> OnReelingGlobal;
    public ReelingUnityEvent OnReeling;
    public static event System.Action<Transform> OnReelingStopGlobal;
    public static event System.Action<Transform> OnReelingStopDamagedGlobal;
    public ReelPlayTranform OnReelingStop;
    public ReelPlayTranform OnReelingStopDamaged;
    public static event System.Action<float, Transform> OnThrowSpoolUnwindingGlobal;
    public SpoolUnityEvent OnThrowSpoolUnwinding;
    public static event System.Action<float, Transform> OnThrowSpoolUnwindingWithDragGlobal;
    public SpoolUnityEvent OnThrowSpoolUnwindingWithDrag;
    public static event System.Action<FReel> OnDamage;
    private bool isThrowingSoundPlayed;

    public static event System.Action<float, Transform> OnLineOutStartGlobal;
    public static event System.Action<float, float> OnLineOutGlobal;
    public static event System.Action<Transform> OnLineOutStopGlobal;

    public static event System.Action<float, Transform> OnLineBurstSmallStartGlobal;
    public static event System.Action<float, float> OnLineBurstSmallGlobal;
    public static event System.Action<Transform> OnLineBurstSmallStopGlobal;

    public static event System.Action<float, Transform> OnLineBurstMediumStartGlobal;
    public static event System.Action<float, float> OnLineBurstMediumGlobal;
    public static event System.Action<Transform> OnLineBurstMediumStopGlobal;

    public static event System.Action<float, Transform> OnReelDragSlowStartGlobal;
    public static event System.Action<float, float> OnReelDragSlowGlobal;
    public static event System.Action<Transform> OnReelDragSlowStopGlobal;

    public static event System.Action<float, Transform> OnReelDragFastStartGlobal;
    public static event System.Action<float, float> OnReelDragFastGlobal;
    public static event System.Action<Transform> OnReelDragFastStopGlobal;


    /// <summary>
    /// Set when a reeling start event fires and cleared on stop. Start and stop are therefore sent
    /// once each time CurretnReelingSpeed changes between zero and positive.
    /// </summary>
    private bool isReeling;

    #endregion

    private void Update()
    {
        // Taking the hand off the handle stops reeling even on frames where the early returns
        // below skip Reeling.
        if (isHandOnHandle == false && CurretnReelingSpeed > 0)
        {
            CurretnReelingSpeed = 0;
            animator.SetFloat("Reeling", CurretnReelingSpeed);
        }

        // Line slipping under a fish is applied before the checks for a player and a line handler
        // below.
        if (!currentRod) return;

        LineOutDragByFish();

        if (!currentRod.currentPlayer) return;
        if (!currentRod.fishingLine.currentLineHandler) return;
        Reeling();
        SoundsFX();
        LineFX();
        CalculateReeldStrength();

        if (currentRod.currentPlayer.fishingMode == FPlayer.FishingMode.SurfCasting)
        {
            isBlockLineByFinger = isBlockLineByFinger = InputManager.isBlockLineFinger;

            // The reel is unlocked through the player only when it has stopped and the left hand
            // is off the handle.
            if (InputManager.isReelUnlockLock && CurretnReelingSpeed == 0 && isHandOnHandle == false)
                currentRod.currentPlayer.UnlockLockReel();
        }

        // Once any line is out and no cast is in progress, the left hand goes onto the handle.
        // When the line is fully wound in, the hand is released, unless a fish is hooked but not
        // yet landed (isGetFish false).
        if(currentRod.fishingLine.currentLineHandler.PhisicsLineOut > 0 && isHandOnHandle == false && currentRod.isThrowing == false && currentRod.currentPlayer.isLeftHandVisable == false)
        {
            if (handle)
                currentRod.currentPlayer.InteractiveLeftHand(handle);
        }
        else if (currentRod.fishingLine.currentLineHandler.PhisicsLineOut == 0 && isHandOnHandle == true && currentRod.isThrowing == false)
        {
            if(currentRod.currentFish)
            {
                if(currentRod.currentFish.isGetFish)
                    currentRod.currentPlayer.InteractiveLeftHand(null);
            }
            else
            {
                currentRod.currentPlayer.InteractiveLeftHand(null);
            }
        }
    }

    /// <summary>
    /// Copies the current line tension into currentReelStrength. When maxReelStrength is zero,
    /// currentReelStrength keeps its last value.
    /// </summary>
    private void CalculateReeldStrength()
    {
        if (!currentRod) return;
        if (!currentRod.fishingLine) return;

        if (maxReelStrength == 0) return;

        currentReelStrength = currentRod.fishingLine.CurrentLineTension;
    }

    /// <summary>
    /// Breaks the reel once. It is ignored if the reel is already damaged or a tutorial manager
    /// exists. Otherwise it writes wear 0 for the reel into the current rod's save slot, shows the
    /// localized message, raises the damaged events, sets isDamaged and raises the equipment-break
    /// event. From then on Reeling pins drag at 0.5 and SoundsFX uses the damaged reeling events.
    /// </summary>
    public void Damage()
    {
        if (isDamaged) return;

        if (TutorialManager.Instance) return;

        SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentRod.indexOfslot].SetWearRodReel(GameManager.ItemType.Reel, 0);
        // Message
        GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("SET_DAMAGED"), FScriptsHandler.Instance.m_Canvas.transform, false, true);
        // Sounds
        OnReelDamaged?.Invoke(transform);
        OnReelDamagedGlobal?.Invoke(transform);

        // Damaged
        isDamaged = true;
        OnDamage?.Invoke(this);
        FRod.OnEquipmentBreak?.Invoke(currentRod);
    }

    /// <summary>
    /// Turns state changes into audio events. Bail events fire only on a change. Reeling start and
    /// stop fire on transitions, and isDamaged at that moment picks the damaged variants. The
    /// throw-unwinding sound fires once while the lure is airborne, until the bail changes or
    /// reeling starts. The drag line-out event fires every frame that lineoutAnimSpeed is positive.
    /// </summary>
    private void SoundsFX()
    {
        // Controls
        if (lastBailState != isBailOpen)
        {
            if (isBailOpen)
            {
                OnBailOpen?.Invoke(transform);
                OnBailOpenGlobal?.Invoke(transform);
            }
            else
            {
                OnBailClose?.Invoke(transform);
                OnBailCloseGlobal?.Invoke(transform);
            }

            lastBailState = isBailOpen;
            // Changing the bail re-arms the throw-unwinding sound.
            isThrowingSoundPlayed = false;
        }

        // Reeling
        if (CurretnReelingSpeed > 0)
        {
            // Example: a reeling speed of 3 gives 0.6 for both arguments.
            const float reelPitchMultiplier = 0.2f;
            OnReeling?.Invoke(CurretnReelingSpeed * reelPitchMultiplier, CurretnReelingSpeed * reelPitchMultiplier);

            OnReelingGlobal?.Invoke(CurretnReelingSpeed * reelPitchMultiplier, CurretnReelingSpeed * reelPitchMultiplier);
            if (!isDamaged)
            {
                if (!isReeling)
                {
                    OnReelingStart?.Invoke(CurretnReelingSpeed * reelPitchMultiplier, transform);
                    OnReelingStartGlobal?.Invoke(CurretnReelingSpeed * reelPitchMultiplier, transform);
                    isReeling = true;
                }
            }
            else
            {
                if (!isReeling)
                {
                    OnReelingStartDamaged?.Invoke(CurretnReelingSpeed * reelPitchMultiplier, transform);
                    OnReelingStartDamagedGlobal?.Invoke(CurretnReelingSpeed * reelPitchMultiplier, transform);
                    isReeling = true;
                }
            }

            // Reeling also re-arms the throw-unwinding sound.
            isThrowingSoundPlayed = false;
        }
        else
        {
            if (!isDamaged)
            {
                if (isReeling)
                {
                    OnReelingStop?.Invoke(transform);
                    OnReelingStopGlobal?.Invoke(transform);
                    isReeling = false;
                }
            }
            else
            {
                if (isReeling)
                {
                    OnReelingStopDamaged?.Invoke(transform);
                    OnReelingStopDamagedGlobal?.Invoke(transform);
                    isReeling = false;
                }
            }
        }

        //Throw spool unwinding
        if(animator.GetBool("LineOutunlock"))
        {
            if (!currentRod.LureHookWaterDisplacement.IsInWater && currentRod.isThrowing)
            {
                if (!isThrowingSoundPlayed)
                {
                    OnThrowSpoolUnwinding?.Invoke(1, transform);
                    OnThrowSpoolUnwindingGlobal?.Invoke(1, transform);
                    isThrowingSoundPlayed = true;
                    // Returning here skips the drag line-out event on the frame the throw sound
                    // starts.
                    return;
                }
            }
        }
        // lineoutAnimSpeed is set by LineOutDragByFish earlier in the same Update.
        if (lineoutAnimSpeed > 0)
        {
            //Line out
            Debug.Log("LineoutAnimSpeed transform: " + transform);
            OnThrowSpoolUnwindingWithDrag?.Invoke(animator.GetFloat("LineOut"), transform);
            OnThrowSpoolUnwindingWithDragGlobal?.Invoke(animator.GetFloat("LineOut"), transform);
        }
    }

    /// <summary>
    /// Measures how much line left since the last frame and moves three effect amounts toward 0 or
    /// 1 with MoveTowards. PlayEffect then turns each amount into start, pitch and stop events. The
    /// line-burst events fire once at the start and once at the end of a fight.
    /// </summary>
    private void LineFX()
    {
        // The PhisicsLineOut change is multiplied by deltaTime, not divided. For example, 0.05
        // more line at 0.02 s per frame gives 0.001, which is then compared against 0.0007 below.
        float amountChangeSpeed = (currentRod.fishingLine.currentLineHandler.PhisicsLineOut - lastPhisicsLineOut) * Time.deltaTime;
        lastPhisicsLineOut = currentRod.fishingLine.currentLineHandler.PhisicsLineOut;

        // ln amount lock
        if (amountChangeSpeed > 0 && isBailOpen == true && currentRod.currentPlayer.throwMode != FPlayer.ThrowMode.Near && CurretnReelingSpeed <= 0 && FishEntity.CurrentFishInFight == null)
        {
            // Free spool during a non-Near throw, with no reeling and no fight, ramps up in 0.2 s
            // and fades out in about 0.33 s.
            lineOutAmount = Mathf.MoveTowards(lineOutAmount, 1, Time.deltaTime * 5);
        }
        else
        {
            lineOutAmount = Mathf.MoveTowards(lineOutAmount, 0, Time.deltaTime * 3);
        }

        // ln start out, stop    
        PlayEffect(lineOutAmount, 0.02f, ref isLineOut, ref OnLineOutStartGlobal, ref OnLineOutGlobal, ref OnLineOutStopGlobal);

        // line burst effect
        if (FishEntity.CurrentFishInFight == null)
        {
            if(isFishFight == true)
            {
                isFishFight = false;
                OnLineBurstSmallStopGlobal?.Invoke(transform);
                OnLineBurstMediumStopGlobal?.Invoke(transform);
            }
        }
        else
        {
            if(isFishFight == false)
            {
                isFishFight = true;

                // The burst sound plays only with drag below 0.95. Pitch falls from 1 at drag 0
                // toward 0.5 at full drag, so drag 0.4 gives 0.8. Fish weight under 35 picks the
                // small variant.
                if(reelingDrag < 0.95f)
                {
                    var pitch = Mathf.Lerp(1, 0.5f, reelingDrag);

                    // Which sound should we play
                    if (FishEntity.CurrentFishInFight.Weight < 35)
                        OnLineBurstSmallStartGlobal?.Invoke(pitch, transform);
                    else
                        OnLineBurstMediumStartGlobal?.Invoke(pitch, transform);
                }           
            }
        }

        // Reel drag
        if (amountChangeSpeed <= 0 || FishEntity.CurrentFishInFight == null)
        {
            // The drag-slip sounds fade when no line is leaving or no fight is on.
            reelDragSlowAmount = Mathf.MoveTowards(reelDragSlowAmount, 0, Time.deltaTime * 3);
            reelDragFastAmount = Mathf.MoveTowards(reelDragFastAmount, 0, Time.deltaTime * 3);
        }
        else
        {
            // Line loss below 0.0007 per frame picks the slow sound and anything faster picks the
            // fast one. Each ramps up in about 0.07 s while the other fades.
            if(amountChangeSpeed < 0.0007f)
            {
                reelDragSlowAmount = Mathf.MoveTowards(reelDragSlowAmount, 1, Time.deltaTime * 15);
                reelDragFastAmount = Mathf.MoveTowards(reelDragFastAmount, 0, Time.deltaTime * 3);
            }
            else
            {
                reelDragSlowAmount = Mathf.MoveTowards(reelDragSlowAmount, 0, Time.deltaTime * 3);
                reelDragFastAmount = Mathf.MoveTowards(reelDragFastAmount, 1, Time.deltaTime * 15);
            }
        }
        
        const float reelDragPitch = 1.0f;

        // slow
        PlayEffect(reelDragSlowAmount, reelDragPitch, ref isReelDragSlow, ref OnReelDragSlowStartGlobal, ref OnReelDragSlowGlobal, ref OnReelDragSlowStopGlobal);

        // fast
        PlayEffect(reelDragFastAmount, reelDragPitch, ref isReelDragFast, ref OnReelDragFastStartGlobal, ref OnReelDragFastGlobal, ref OnReelDragFastStopGlobal);

        // Shared code
        void PlayEffect(float effectAmount, float pitchMultiplier, ref bool isEffectPlaying, ref Action<float, Transform> onEffectStart, ref Action<float, float> onEffectPitch, ref Action<Transform> onEffectStop)
        {
            // The first positive amount fires start, every positive frame fires pitch with the
            // amount times the multiplier, and the first zero fires stop. The ref flag keeps the
            // playing state in the caller's field.
            if(effectAmount > 0)
            {
                if (isEffectPlaying == false)
                {
                    isEffectPlaying = true;

                    onEffectStart?.Invoke(effectAmount * pitchMultiplier, transform);
                }

                onEffectPitch?.Invoke(effectAmount * pitchMultiplier, effectAmount * pitchMultiplier);
            }
            else
            {
                if (isEffectPlaying == true)
                {
                    isEffectPlaying = false;

                    onEffectStop?.Invoke(transform);
                }
            }
        }
    }

    private void PlayChangeDragSound()
    {

    }

    /// <summary>
    /// Reel input is ignored while the angler fish view exists or the debug panel is visible.
    /// </summary>
    private bool CanReel()
    {
        if (AnglerViewFish.Instance != null)
        {
            return false;
        }

        if (SRDebug.Instance.IsDebugPanelVisible)
            return false;

        return true;
    }

    /// <summary>
    /// Handles reel input each frame. Key and scroll changes to speed and drag are saved to the
    /// rod's slot as setting 0 (speed) or 1 (drag), then both values are clamped. With the hand on
    /// the handle and reeling input held, the line is shortened at a rate set by speed,
    /// reelSpeedFactor and player hand power. Reeling while the bail is open closes it.
    /// </summary>
    private void Reeling()
    {
        if (!CanReel()) return;

        // Control
        if (InputManager.isReelSpeedUp)
        {
            // Holding speed-up raises speed by 0.2 per second with reelSpeedStep 1, so going from
            // 0.1 to 1 takes 4.5 s. lastReelingSpeed follows, so the max-speed override can be
            // undone.
            reelingSpeed += Time.deltaTime * reelSpeedStep * 0.2f;
            lastReelingSpeed = reelingSpeed;

            SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentRod.indexOfslot].SetReelSettings(0, reelingSpeed);

            OnSpeedValueChanged?.Invoke(transform);
            OnSpeedValueChangedGlobal?.Invoke(transform);
        }

        if (InputManager.isReelSpeedDown)
        {
            reelingSpeed -= Time.deltaTime * reelSpeedStep * 0.2f;
            lastReelingSpeed = reelingSpeed;

            SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentRod.indexOfslot].SetReelSettings(0, reelingSpeed);

            OnSpeedValueChanged?.Invoke(transform);
            OnSpeedValueChangedGlobal?.Invoke(transform);
        }

        if (InputManager.isReelDragUp)
        {
            reelingDrag += reelDragStep;
            SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentRod.indexOfslot].SetReelSettings(1, reelingDrag);

            OnDragValueChangedGlobal?.Invoke(transform);
        }

        if (InputManager.isReelDragDown)
        {
            reelingDrag -= reelDragStep;
            SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentRod.indexOfslot].SetReelSettings(1, reelingDrag);

            OnDragValueChangedGlobal?.Invoke(transform);
        }

        // Setting rod mouse scroll
        if (FScriptsHandler.Instance.m_HudManager.selectorRodSetting == HudManager.SelectorRodSetting.Speed && Input.mouseScrollDelta.y != 0 && Time.timeScale != 0)
        {
            // One scroll notch adds 0.04 to speed, or to drag below, before the clamp.
            reelingSpeed += Input.mouseScrollDelta.y * 0.04f;
            lastReelingSpeed = reelingSpeed;
            OnSpeedValueChangedGlobal?.Invoke(transform);

            SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentRod.indexOfslot].SetReelSettings(0, reelingSpeed);
        }

        if (FScriptsHandler.Instance.m_HudManager.selectorRodSetting == HudManager.SelectorRodSetting.Drag && Input.mouseScrollDelta.y != 0 && Time.timeScale != 0)
        {
            reelingDrag += Input.mouseScrollDelta.y * 0.04f;

            SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentRod.indexOfslot].SetReelSettings(1, reelingDrag);
            OnSpeedValueChangedGlobal?.Invoke(transform);
        }

        // Max-speed input forces 1 only while held. Releasing it restores lastReelingSpeed, which
        // keys and scroll also update.
        if (InputManager.isReelSpeedMax)
        {
            reelingSpeed = 1;
        }
        else
        {
            reelingSpeed = lastReelingSpeed;
        }

        // Settings clamping
        reelingSpeed = Mathf.Clamp(reelingSpeed, reelSpeedMin, reelSpeedMax);
        reelingDrag = Mathf.Clamp(reelingDrag, 0f, 1f);

        //Damaged
        if (isDamaged)
        {
            // A damaged reel has its drag fixed at 0.5 every frame, overriding input.
            reelingDrag = 0.5f;
        }

        // Without the hand on the handle nothing below runs, so no line is wound and the bail
        // stays as it is.
        if (isHandOnHandle == false)
        {
            CurretnReelingSpeed = 0;
            animator.SetFloat("Reeling", CurretnReelingSpeed);
            return;
        }

        if (InputManager.isReelReeling)
        {
            // Reel Physics setup

            if(Mathf.Clamp01(currentRod.fishingLine.linelenghtDiferent) > 0.8f)
            {
                currentReelingSpeed = reelingSpeed * reelSpeedFactor * (1.5f - Mathf.Clamp01(currentRod.fishingLine.linelenghtDiferent));
            }
            else
            {
                currentReelingSpeed = reelingSpeed * reelSpeedFactor;
            }

            // Winding rate: speed 1, factor 3 and hand power 1 give PhisicsLineOut falling by 3
            // per second.
            CurretnReelingSpeed = reelingSpeed * reelSpeedFactor * currentRod.currentPlayer.GetPlayerHandPower();

            // On a gamepad, when a fish is on and linelenghtDiferent is above 0.8, the controller
            // vibrates.
            if (GameManager.Instance.controllerType == GameManager.ControllerType.GamePad)
            {
                if (currentRod.currentFish != null)
                {
                    if (currentRod.fishingLine.linelenghtDiferent > 0.8f)
                    {
                        GameManager.Instance.ControllerVibrate(0.4f, 1);
                    }
                }
            }

            // Winding pauses while the HUD line-cut timer is non-zero.
            if(FScriptsHandler.Instance.m_HudManager.lineCutTimer == 0)
            {
                //Reel line
                if (currentRod.fishingLine.linelenghtDiferent < 0)
                {
                    currentRod.fishingLine.currentLineHandler.PhisicsLineOut = Mathf.MoveTowards(currentRod.fishingLine.currentLineHandler.PhisicsLineOut, 0, Time.deltaTime * CurretnReelingSpeed * 2);
                }
                else
                {
                    currentRod.fishingLine.currentLineHandler.PhisicsLineOut = Mathf.MoveTowards(currentRod.fishingLine.currentLineHandler.PhisicsLineOut, 0, Time.deltaTime * CurretnReelingSpeed);
                }
            }

            //Left hand off
            if(currentRod.fishingLine.currentLineHandler.PhisicsLineOut == 0 && isHandOnHandle == true)
            {
                currentRod.currentPlayer.InteractiveLeftHand(null);
                InputManager.ResetMouseButtonsTriggers();
            }
        }
        else
        {
            CurretnReelingSpeed = 0;
        }

        animator.SetFloat("Reeling", CurretnReelingSpeed);

        // Reeling with the bail open flips it closed and sets the Lock animator flag.
        if (isBailOpen && CurretnReelingSpeed > 0)
        {
            isBailOpen = false;
            animator.SetBool("Lock", true);
        }
    }

    /// <summary>
    /// With the bail closed and a fish hooked or taking, line slips out when the fish's effective
    /// weight beats maxReelStrength times drag. Effective weight is its weight times
    /// linelenghtDiferent clamped to 0–1. The slip rate grows with line strength and reaches zero
    /// at full drag. With the bail open and no finger on the line, line pays out by
    /// linelenghtDiferent each frame and LineOutunlock is set for SoundsFX.
    /// </summary>
    private void LineOutDragByFish()
    {
        #region Lineout with drag

        if(!isBailOpen)
        {
            if(currentRod.currentFish || currentRod.takeFish)
            {
                if (currentRod.currentFish && currentRod.currentFish.isGetFish)
                {
                    lineoutAnimSpeed = 0f;
                    animator.SetFloat("LineOut", lineoutAnimSpeed);
                    return;
                }

                // Example: maxReelStrength 10 and drag 0.3 give 3. A fish of weight 8 at
                // linelenghtDiferent 0.5 has effective weight 4, so it pulls line.
                var fixedMaxReelStrength = maxReelStrength * reelingDrag;

                float fishWeight = 0;

                if(currentRod.currentFish)
                {
                    fishWeight = currentRod.currentFish.fishWeight * Mathf.Clamp01(currentRod.fishingLine.linelenghtDiferent);
                }

                // takeFish overrides currentFish when both are present.
                if (currentRod.takeFish)
                {
                    fishWeight = currentRod.takeFish.fishWeight * Mathf.Clamp01(currentRod.fishingLine.linelenghtDiferent);
                }

                if (fishWeight > fixedMaxReelStrength && reelingDrag < 1)
                {
                    // Example: line strength 5 and drag 0.3 make PhisicsLineOut grow by 7 per
                    // second. At linelenghtDiferent 0.5 the animation speed is (1+0.5)*0.7 = 1.05.
                    currentRod.fishingLine.currentLineHandler.PhisicsLineOut += Time.deltaTime * (5f + currentRod.fishingLine.currentLineStrenght) * (1f - reelingDrag);
                    lineoutAnimSpeed = (1 + Mathf.Clamp01(currentRod.fishingLine.linelenghtDiferent)) * (1f - reelingDrag);
                }
                else
                {
                    // Once the fish no longer beats the drag, the animation speed decays at 0.2
                    // per second.
                    lineoutAnimSpeed = Mathf.MoveTowards(lineoutAnimSpeed, 0, Time.deltaTime * 0.2f);
                }
            }
            else
            {
                lineoutAnimSpeed = 0f;
            }

            animator.SetFloat("LineOut", lineoutAnimSpeed);
        }
        #endregion

        #region Torque input

        if (isBailOpen && isBlockLineByFinger == false)
        {
            if (currentRod.fishingLine.linelenghtDiferent > 0)
            {
                // This is not scaled by deltaTime, so each frame pays out exactly
                // linelenghtDiferent.
                currentRod.fishingLine.currentLineHandler.PhisicsLineOut += currentRod.fishingLine.linelenghtDiferent * 1f;
                animator.SetBool("LineOutunlock", true);
            }
            else
            {
                animator.SetBool("LineOutunlock", false);
            }
        }
        else
        {
            animator.SetBool("LineOutunlock", false);
        }

        #endregion
    }

    /// <summary>
    /// A Casting reel toggles isBailOpen directly. Other reels clear both animator flags and set
    /// Unlock or Lock. FReelEvents.UnjoinHandKablak later reads those flags to set isBailOpen and
    /// clears them again.
    /// </summary>
    public void LockUnlockKablag()
    {
        if(type == Type.Casting)
        {
            isBailOpen = !isBailOpen;
            return;
        }

        animator.SetBool("Unlock", false);
        animator.SetBool("Lock", false);

        if (!isBailOpen)
        {
            animator.SetBool("Unlock", true);
        }
        else
        {
            animator.SetBool("Lock", true);
        }
    }

    private void CheckIsBaitIsInWaterAndLockReel()
    {
        Debug.Log("Double");
        if (isBailOpen)
        {
            // Puts the left hand on the handle when the bail is open.
            currentRod.currentPlayer.InteractiveLeftHand(handle);
        }
    }
}

/*
 * Drives a fishing reel for the rod it is attached to. While that rod is in the player's right
 * hand, input adjusts reeling speed and drag within fixed ranges, holding the reel button with the
 * left hand on the reel rolls line in with animation and sound, and currentReelStrength is
 * recomputed. Whenever line tension exceeds the drag and no pre-cast flag is set, line pays out at
 * a rate that falls as drag rises, whether or not the rod is held. Damage marks the reel broken,
 * which pins the drag at 0 from then on.
 */
using UnityEngine;

public class Reel : MonoBehaviour
{

    public AudioSource _audioSourceReeling;
    public AudioSource _audioSourceLineOut;
    public AudioSource _audioSourceLineOutByThrowing;

    /// <summary>
    /// Divisor in CalculateReelStrenght.
    /// </summary>
    public float maxReelStrength = 5;

    [HideInInspector]
    public float currentReelStrength;

    //Damage
    public bool isDamage = false;

    [SerializeField]
    public float reelingSpeed = 1.0f;

    /// <summary>
    /// Reeling speed is doubled for the animator and sound and halved again for RollLine, so the
    /// line is rolled in at reelingSpeed itself.
    /// </summary>
    private float reelSpeedFactor = 2.0f;
    private float reelSpeedStep = 0.05f;
    private float reelSpeedMax = 1.0f;
    private float reelSpeedMin = 0.1f;

    private float reelDragStep = 0.1f;

    [SerializeField]
    public float reelingDrag = 1;

    public RootMotion.FinalIK.InteractionObject interactionObject;
    public RootMotion.FinalIK.InteractionObject interactionUnlockObject;

    [HideInInspector]
    public Rod currentRod;

    //Animation
    public bool isKablagOpen;

    public Animator animator;
    public GameObject szpulaObject;

    public Transform SzpulaLinepoint_0;
    public Transform SzpulaLinepoint_1;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // These guards stop all reel input, line payout and animator and sound updates, including
        // while the debug panel is shown.
        if (currentRod == null) return;
        if (ScriptsHandler.Instance == null) return;
        if (ScriptsHandler.Instance.m_PlayerMain == null) return;
        if (SRDebug.Instance.IsDebugPanelVisible) return;

        if (ScriptsHandler.Instance.m_PlayerMain.currentRightHandObject == currentRod.gameObject)
        {
            if (!isDamage)
            {
                //Change reeling speed
                if (InputManager.isReelSpeedUp) reelingSpeed += reelSpeedStep;
                // Steps are applied in every frame in which the flag is set, then clamped to
                // 0.1..1.
                if (InputManager.isReelSpeedDown) reelingSpeed -= reelSpeedStep;



                reelingSpeed = Mathf.Clamp(reelingSpeed, reelSpeedMin, reelSpeedMax);

                //Change drag
                if (InputManager.isReelDragUp) reelingDrag += reelDragStep;
                if (InputManager.isReelDragDown) reelingDrag -= reelDragStep;

                // The mouse wheel adds to the key steps, e.g. one wheel notch of 1 raises drag by
                // 0.1 before clamping to 0..1.
                reelingDrag += Input.mouseScrollDelta.y * reelDragStep;

                reelingDrag = Mathf.Clamp(reelingDrag, 0, 1);
            }
            else
            {
                // A damaged reel ignores speed and drag input and holds drag at 0; in this class
                // only Damage sets isDamage.
                reelingDrag = 0;
            }

            //Reeling line
            if (InputManager.isReelReeling &&
                ScriptsHandler.Instance.m_InteractionControl.LeftHandInteractionWithReel &&
                currentRod.fishingLine.ropeOut > 0)
            {
                // Animator speed ranges 0.2..2 across the reelingSpeed range 0.1..1.
                animator.SetFloat("Reeling", reelingSpeed * reelSpeedFactor);
                currentRod.fishingLine.RollLine(reelingSpeed * reelSpeedFactor * (1 / 2.0f));

                ScriptsHandler.Instance.m_PlayerMain.ReelindAddactiveAnim(reelingSpeed * reelSpeedFactor);
                if (_audioSourceReeling.enabled)
                {
                    if (!_audioSourceReeling.isPlaying)
                    {
                        _audioSourceReeling.Play();
                    }

                    if (_audioSourceReeling.isPlaying)
                    {
                        // Pitch is the doubled speed clamped to 1..2: speed 0.3 gives 0.6 and so
                        // pitch 1, while speed 0.8 gives 1.6.
                        _audioSourceReeling.pitch = Mathf.Clamp(reelingSpeed * reelSpeedFactor, 1, 2);
                    }
                }

                // Reeling closes the kablag.
                UnlockKablag(false);
            }

            else
            {
                animator.SetFloat("Reeling", 0);
                ScriptsHandler.Instance.m_PlayerMain.ReelindAddactiveAnim(0);
                if (_audioSourceReeling.enabled)
                {
                    if (_audioSourceReeling.isPlaying)
                    {
                        _audioSourceReeling.Stop();
                    }
                }
            }


            CalculateReelStrenght();
        }

        //Get Line Out
        if (currentRod.fishingLine.ropeTension > reelingDrag &&
            !ScriptsHandler.Instance.m_PlayerMain.preCastNearFlag &&
            !ScriptsHandler.Instance.m_PlayerMain.preCastFarFlag)
        {
            // Payout per frame is deltaTime times (3 minus drag): with a 0.02 s frame, drag 1
            // gives 0.04 and drag 0 gives 0.06. The animator gets 30 times that, 1.2 at drag 1,
            // and the pitch 2 minus that, about 1.96.
            float lineOutSpeed = Time.deltaTime * (3f - reelingDrag);
            currentRod.fishingLine.ropeOut += lineOutSpeed;

            animator.SetFloat("LineOut", (lineOutSpeed * 30));

            if (_audioSourceLineOut.enabled)
            {
                if (!_audioSourceLineOut.isPlaying)
                {
                    _audioSourceLineOut.Play();
                }

                if (_audioSourceLineOut.isPlaying)
                {
                    _audioSourceLineOut.pitch = 2 - lineOutSpeed;
                }
            }
        }
        else
        {
            animator.SetFloat("LineOut", 0);
            if (_audioSourceLineOut.enabled)
            {
                if (_audioSourceLineOut.isPlaying)
                {
                    _audioSourceLineOut.Stop();
                }
            }
        }

        //LineOut On Trow
        if (currentRod != null)
        {
            if (currentRod.isTrowing)
            {
                // This sound is started when a throw begins but never stopped here, so it plays to
                // its end.
                if (!_audioSourceLineOutByThrowing.isPlaying)
                {
                    if (_audioSourceLineOutByThrowing.enabled)
                    {
                        _audioSourceLineOutByThrowing.Play();
                    }
                }

                animator.SetBool("LineOutunlock", true);
            }
            else
            {
                animator.SetBool("LineOutunlock", false);
            }
        }
    }

    /// <summary>
    /// Sets the reel's wear to 0 in the equipped slot given by the rod's slot index.
    /// </summary>
    public void Damage()
    {
        SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentRod.indexOfslot].SetWearRodReel(
            GameManager.ItemType.Reel, 0);
        isDamage = true;
    }

    /// <summary>
    /// When opening, the animator is rebound first, and its isKablagOpen = false is then
    /// overwritten with true.
    /// </summary>
    public void UnlockKablag(bool val)
    {
        if (val) RebindAnim();

        animator.SetBool("Unlock", val);
        isKablagOpen = val;
    }

    public void RebindAnim()
    {
        animator.Rebind();
        isKablagOpen = false;
    }

    /// <summary>
    /// Tension times line strength divided by maxReelStrength, scaled by drag and clamped to 0..1.
    /// Example: tension 0.5, lineMaxStrength 4, maxReelStrength 5 and drag 0.8 give 0.4 times 0.8,
    /// which is 0.32.
    /// </summary>
    private void CalculateReelStrenght()
    {
        currentReelStrength = (currentRod.fishingLine.ropeTension * currentRod.fishingLine.lineMaxStrength /
                               maxReelStrength) * reelingDrag;
        currentReelStrength = Mathf.Clamp(currentReelStrength, 0, 1);
    }
}

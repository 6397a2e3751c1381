/*
 * Shows the lure retrieve pointer while the lure is in the water and no hooked fish is being
 * fought. Each frame, Update sets visibility and drives the animator's Take flag for a fish that
 * is biting but not hooked. It also sizes the rect and, outside a take, writes the localized name
 * of the lure's move type and tints the pointer by the lure's efficacy. The names are read from
 * the language manager once in Start. The canvas group, fades, rect and original size come from
 * HUDCanvasGroupBase.
 */
using DG.Tweening;
using UFS2.Gameplay;
using UnityEngine;
using UnityEngine.UI;

public class SpinningPointerUI : HUDCanvasGroupBase {
    private Animator animator;
    public Text moveTypeText;
    public Image PointerImage;
    public GameObject moveTypeObject;

    /// <summary>
    /// Set every frame, true while a fish is in the fight but not yet hooked.
    /// </summary>
    [HideInInspector] public bool isTake;

    private string lift_drop_text;
    private string slow_lift_drop_text;
    private string slow_straight_text;
    private string straight_text;

    private void SetCanvasVisibility(bool value, bool immediate = true) {
        // Falls back to this object's CanvasGroup when none is assigned, because the calls below
        // need one.
        canvasGroup = canvasGroup ? canvasGroup : GetComponent<CanvasGroup>();

        if (value) {
            // Immediate calls pass a zero duration. Otherwise showing takes 0.1 and hiding 0.4,
            // both linear.
            SetOn(immediate ? 0f : 0.1f, Ease.Linear);
        }
        else {
            SetOff(immediate ? 0f : 0.4f, Ease.Linear);
        }

        // After each call the group blocks no raycasts, takes no input and follows its parent
        // groups.
        canvasGroup.blocksRaycasts = false;
        canvasGroup.ignoreParentGroups = false;
        canvasGroup.interactable = false;
    }

    void Start() {
        animator = GetComponent<Animator>();
        // Starts hidden with no fade.
        SetCanvasVisibility(false);

        lift_drop_text = LanguageManager.Instance.GetText("LURE_METHOD_LIFT_DROP");
        slow_lift_drop_text = LanguageManager.Instance.GetText("LURE_METHOD_SLOW_LIFT_DROP");
        slow_straight_text = LanguageManager.Instance.GetText("LURE_METHOD_SLOW_STRAIGHT");
        straight_text = LanguageManager.Instance.GetText("LURE_METHOD_STRAIGHT");
    }


    private void OnEnable() {
    }


    private void OnDisable() {
    }

    /// <summary>
    /// Each link from the handler down to the lure is tested, so a missing handler, player, rod or
    /// lure counts as not in water instead of throwing.
    /// </summary>
    private bool LureIsInWater() {
        if(FScriptsHandler.Instance == null) {
            return false;
        }
        if(FScriptsHandler.Instance.m_PlayerMain == null) {
            return false;
        }
        if (!FScriptsHandler.Instance.m_PlayerMain.currentRod) {
            return false;
        }
        if (!FScriptsHandler.Instance.m_PlayerMain.currentRod.currentLure) {
            return false;
        }

        return FScriptsHandler.Instance.m_PlayerMain.currentRod.currentLure.waterDisplacement.IsInWater;
    }

    void Update() {
        // A lure in water keeps the pointer shown while the fish in the fight is not hooked. Once
        // the fish is hooked the pointer fades out over 0.4.
        bool isInWater = LureIsInWater() && (!FishEntity.CurrentFishInFight || !FishEntity.CurrentFishInFight.IsHooked);

        SetCanvasVisibility(isInWater, false);


        isTake = FishEntity.CurrentFishInFight && !FishEntity.CurrentFishInFight.IsHooked;

        animator.SetBool("Take", isTake);

        // This runs before the text is rewritten below, so the label object follows the text from
        // the previous frame.
        if (moveTypeText.text != "") {
            moveTypeObject.SetActive(true);
        }else {
            moveTypeObject.SetActive(false);
        }
        UpdateUIWidth();
        // During a take, the text and pointer color keep their last values.
        if (!isTake) {
            if (FScriptsHandler.Instance)
                if (FScriptsHandler.Instance.m_PlayerMain)
                    if (FScriptsHandler.Instance.m_PlayerMain.currentRod)
                        if (FScriptsHandler.Instance.m_PlayerMain.currentRod.currentLure) {
                            float waterHeight;
                            GameWaterSystem.FindWaterLevelAtLocation(FScriptsHandler.Instance.m_PlayerMain.currentRod.currentLure.transform.position, out waterHeight);
                            // More than 0.1 above the water level counts as above water, which
                            // clears the move type and turns the pointer white.
                            if (FScriptsHandler.Instance.m_PlayerMain.currentRod.currentLure.transform.position.y > waterHeight + 0.1f) {
                                moveTypeText.text = "";
                                PointerImage.color = Color.white;
                            } else {
                                switch (FScriptsHandler.Instance.m_PlayerMain.currentRod.currentLure.currentMoveType) {
                                        case FLure.MoveType.None:
                                        moveTypeText.text = "";
                                        break;
                                        case FLure.MoveType.Opadający:
                                        moveTypeText.text = lift_drop_text;
                                        break;
                                        case FLure.MoveType.PowolnyOpadający:
                                        moveTypeText.text = slow_lift_drop_text;
                                        break;
                                        case FLure.MoveType.PowolnyWleczony:
                                        moveTypeText.text = slow_straight_text;
                                        break;
                                        case FLure.MoveType.Wleczony:
                                        moveTypeText.text = straight_text;
                                        break;
                                    // Unlisted move types leave the previous text in place.
                                    default:
                                        break;
                                }
                                // Color.Lerp clamps its factor, so an efficacy of 0.5 gives a
                                // color halfway between white and green, and values over 1 stay
                                // green.
                                PointerImage.color = Color.Lerp(Color.white, Color.green, FScriptsHandler.Instance.m_PlayerMain.currentRod.currentLure.percentEfficacy);
                            }
                        }
        }
    }
    private void UpdateUIWidth() {
        // Zero width with the original height while fully transparent, original size otherwise.
        if (canvasGroup.alpha > 0) {
            rectTransform.sizeDelta = originalSizeDelta;
        } else {
            rectTransform.sizeDelta = new Vector2(0, originalSizeDelta.y);
        }
    }
}

/*
 * Shows and hides a HUD pointer for the float. The float entering water fades it in over 0.1 s,
 * and leaving water fades it out over 0.4 s with a cubic ease-in. Fish fight events set the
 * Animator's Take bool through IsEnabled, and isInWater keeps those events from showing the
 * pointer while the float is out of water.
 */
using UnityEngine;
using UFS2.Gameplay;

public class FloatPointerUI : HUDCanvasGroupBase
{
    Animator animator;

    bool _IsEnabled;
    bool isInWater;
    float fadeInDuration = 0.1f;
    float fadeOutDuration = 0.4f;

    [HideInInspector]
    public float floatDeep;

    bool IsEnabled
    {
        get
        {
            return _IsEnabled;
        }
        set
        {
            _IsEnabled = value;
            // Every assignment, even of the same value, is pushed to the Animator.
            animator.SetBool("Take", value);
        }
    }

    void Start()
    {
        animator = GetComponent<Animator>();
        SetOff(0f);
    }

    void OnEnable()
    {
        FFloat.OnFloatEnterWater += FFloat_OnFloatEnterWater;
        FFloat.OnFloatExitWater += FFloat_OnFloatExitWater;

        FishFightState.OnFishCanTake += FishFightState_OnFishCanTake;
        FishFightState.OnFishStrikeEnter += FishFightState_OnFishStrikeEnter;
        FishFightState.OnExit += FishFightState_OnExit;
    }

    void OnDisable()
    {
        floatDeep = 0;
        // Disabling clears the depth and hides the pointer at once, so it reappears only after a
        // later SetOn.
        SetOff(0f);

        FFloat.OnFloatEnterWater -= FFloat_OnFloatEnterWater;
        FFloat.OnFloatExitWater -= FFloat_OnFloatExitWater;

        FishFightState.OnFishCanTake -= FishFightState_OnFishCanTake;
        FishFightState.OnFishStrikeEnter -= FishFightState_OnFishStrikeEnter;
        FishFightState.OnExit -= FishFightState_OnExit;
    }

    void Update()
    {
        UpdateUIWidth();
    }

    void FishFightState_OnFishStrikeEnter()
    {
        // A strike hides the pointer instantly; it returns when the fight ends if the float is
        // still in water.
        SetOff(0f);
    }

    void FishFightState_OnExit()
    {
        if (isInWater)
        {
            SetOn(fadeInDuration);
        }
        IsEnabled = false;
    }

    void FishFightState_OnFishCanTake()
    {
        if (isInWater)
        {
            SetOn(fadeInDuration);
        }
        IsEnabled = true;
    }

    void FFloat_OnFloatExitWater()
    {
        isInWater = false;
        SetOff(fadeOutDuration, DG.Tweening.Ease.InCubic);
    }

    void FFloat_OnFloatEnterWater()
    {
        isInWater = true;
        SetOn(fadeInDuration);
    }

    private void UpdateUIWidth()
    {
        if (canvasGroup.alpha <= 0)
        {
            rectTransform.sizeDelta = new Vector2(0f, originalSizeDelta.y);
        }
        else
        {
            rectTransform.sizeDelta = originalSizeDelta;
        }
    }
}

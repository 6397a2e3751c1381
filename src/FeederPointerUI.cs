/*
 * Drives a HUD pointer for the feeder from static gameplay events. Feeder water and ground events
 * and fish spit-out or fight events set Animator bools. Water entry and exit also show or hide the
 * element through the base class, and Update resizes it from its alpha each frame.
 */
using UnityEngine;
using UFS2.Gameplay;

public class FeederPointerUI : HUDCanvasGroupBase
{
    private Animator animator;

    private void Start()
    {
        // The handlers below use this cached animator, so they rely on Start having run before the
        // first event arrives.
        animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        // Each subscription has a matching removal in OnDisable; the events are static, so a
        // missing removal would keep calling handlers on a disabled pointer.
        FHook.OnFeederWaterEnter += FHook_OnFeederHookInWater;
        FHook.OnFeederWaterExit += FHook_OnFeederHookOutWater;

        FHook.OnFeederGroundEnter += FHook_OnFeederGroundEnter;
        FHook.OnFeederGroundExit += FHook_OnFeederGroundExit;

        FishEntity.OnPostSpitOutBait += FishEntity_OnPostSpitOutBait;

        FishFightState.OnEnter += FishFightState_OnEnter;
        FishFightState.OnExit += FishFightState_OnExit;
    }

    private void OnDisable()
    {
        FHook.OnFeederWaterEnter -= FHook_OnFeederHookInWater;
        FHook.OnFeederWaterExit -= FHook_OnFeederHookOutWater;

        FHook.OnFeederGroundEnter -= FHook_OnFeederGroundEnter;
        FHook.OnFeederGroundExit -= FHook_OnFeederGroundExit;

        FishEntity.OnPostSpitOutBait -= FishEntity_OnPostSpitOutBait;

        FishFightState.OnEnter -= FishFightState_OnEnter;
        FishFightState.OnExit -= FishFightState_OnExit;
    }

    private void Update()
    {
        UpdateUIWidth();
    }

    private void FHook_OnFeederGroundExit()
    {
        animator.SetBool("Grounded", false);
    }

    private void FHook_OnFeederGroundEnter()
    {
        animator.SetBool("Grounded", true);
    }

    private void FishEntity_OnPostSpitOutBait(FishEntity fish)
    {
        animator.SetBool("Take", false);
    }

    private void FishFightState_OnEnter()
    {
        animator.SetBool("Take", true);
    }

    private void FishFightState_OnExit()
    {
        animator.SetBool("Take", false);
    }

    private void FHook_OnFeederHookOutWater()
    {
        animator.SetBool("InWater", false);
        SetOff(0f);
    }

    private void FHook_OnFeederHookInWater()
    {
        animator.SetBool("InWater", true);
        SetOn(0f);
    }

    private void UpdateUIWidth()
    {
        // A fully transparent pointer keeps its height but gets zero width; any visible alpha
        // restores the size recorded by the base class.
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

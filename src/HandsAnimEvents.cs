/*
 * Receives animation events from the hands rig and forwards them to the inspector-assigned player,
 * clearing this object's Animator flags when an action ends. The reel, finger-block and throw
 * handlers mirror the full-body version, but blocking the line here does not move the left hand.
 */
using UnityEngine;
using static FPlayer;

public class HandsAnimEvents : MonoBehaviour {

    public FPlayer player;
    Animator animator;

    /// <summary>
    /// The Animator must be on the same object; ResetThrow and UnlockReel write its bools.
    /// </summary>
    void Start() {
        animator = GetComponent<Animator>();
    }

    public void UnlockReel() {
        if (!player) {
            return;
        }
        // After the reel state is toggled, both lock and unlock bools are cleared so neither hand
        // animation starts again.
        player.currentRod.currentReel.LockUnlockKablag();
        animator.SetBool("RHandReelUnlock", false);
        animator.SetBool("RHandReelLock", false);
    }

    public void UnlockReelWithHandAnimation() {
        if (!player) {
            return;
        }
        player.UnlockLockReel();
    }

    /// <summary>
    /// Clears both throw flags, so whichever throw was playing returns to idle.
    /// </summary>
    public void ResetThrow() {
        animator.SetBool("RHandThrowFar", false);
        animator.SetBool("RHandThrowNear", false);
    }

    public void BlockLineByFinger() {
        if (!player) {
            return;
        }
        if (!player.currentRod) {
            return;
        }
        if (player.fishingMode == FishingMode.None) {
            return;
        }
        player.currentRod.currentReel.isBlockLineByFinger = true;
    }

    public void UnBlockLineByFinger() {
        if (!player) {
            return;
        }
        if (player.fishingMode == FishingMode.None) {
            return;
        }
        if (!player.currentRod) {
            return;
        }
        // A charged throw is released as a far throw before the finger block is lifted.
        if (player.currentRod.throwForcePower > 0) {
            player.currentRod.ForceThrow(false);
        }
        player.currentRod.currentReel.isBlockLineByFinger = false;
    }

    public void UnBlockLineByFingerNear() {
        if (!player) {
            return;
        }
        if (player.fishingMode == FishingMode.None) {
            return;
        }
        if (!player.currentRod) {
            return;
        }
        if (player.currentRod.throwForcePower > 0) {
            player.currentRod.ForceThrow(true);
        }
        player.currentRod.currentReel.isBlockLineByFinger = false;
        // The near variant also moves the line from the left-hand helper to the first line
        // connector.
        player.OutLineFromLeftHandHelper(player.currentRod.fishingLine.currentLineHandler.LineConnector_1.transform);
    }

    public void PutHandOnReel() {
        if (!player) {
            return;
        }
        // Only moves the hand when line is out and it is not already on the reel handle.
        if (player.currentRod.fishingLine.currentLineHandler.PhisicsLineOut > 0 && !player.currentRod.currentReel.isHandOnHandle) {
            player.InteractiveLeftHand(player.currentRod.currentReel.handle);
        }
    }

    //catch behaviours
    public void CatchFish() {
        player.currentRod.CastFish();
    }
    public void DestroyCurrentFish() {
        player.currentRod.DestroyCurrentFish();
    }

    public void ShowFishPanel() {
        FScriptsHandler.Instance.m_HudManager.ShowHideFishCatchPanel(true);
    }

    public void DestroyRod() {
        if (!player) {
            return;
        }
        if (!player.currentRod) {
            return;
        }
        Destroy(player.currentRod.gameObject);
        player.currentRod = null;
    }
}

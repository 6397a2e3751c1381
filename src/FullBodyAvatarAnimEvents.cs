/*
 * Receives animation events from the full-body avatar and turns them into actions on the owning
 * player's rod, reel, hands and HUD. The player is found lazily in the parents and cached; most
 * handlers return early when it is missing, and several also check for a rod or an active fishing
 * mode.
 */
using UnityEngine;
using static FPlayer;

public class FullBodyAvatarAnimEvents : MonoBehaviour {

    private FPlayer player;
    /// <summary>
    /// Uses the cached reference, and searches the parents again only while it is missing or
    /// destroyed.
    /// </summary>
    FPlayer Player {
        get {
            if (!player) {
                player = GetComponentInParent<FPlayer>();
            }
            return player;
        }
    }
    /// <summary>
    /// Returns null without a player, so callers must check Player first.
    /// </summary>
    FullBodyAvatar FBA {
        get {
            if (!Player) {
                return null;
            }
            return Player.FullBodyAvatar;
        }
    }


    /// <summary>
    /// Clearing currentRod after Destroy makes later events see no rod and return early.
    /// </summary>
    public void DestroyRod() {
        if (!Player) {
            return;
        }
        if (!Player.currentRod) {
            return;
        }

        Destroy(Player.currentRod.gameObject);
        Player.currentRod = null;

    }

    /// <summary>
    /// Besides setting the finger-block flag, it moves the left hand onto the bail handle through
    /// the rod's own player reference.
    /// </summary>
    public void BlockLineByFinger() {
        if (!Player) {
            return;
        }
        if (!Player.currentRod) {
            return;
        }
        if (Player.fishingMode == FishingMode.None) {
            return;
        }
        Player.currentRod.currentReel.isBlockLineByFinger = true;
        Player.currentRod.currentPlayer.InteractiveLeftHand(Player.currentRod.currentReel.BailHandle);
    }
    /// <summary>
    /// Toggles the reel lock, then clears the avatar's lock/unlock animation state so the event
    /// does not repeat.
    /// </summary>
    public void UnlockReel() {
        if (!Player) {
            return;
        }
        Player.currentRod.currentReel.LockUnlockKablag();
        FBA.ReelLockUnlockReset();
    }
    public void UnlockReelWithHandAnimation() {
        if (!Player) {
            return;
        }
        Player.UnlockLockReel();
    }

    public void PutHandOnReel() {
        if (!Player) {
            return;
        }
        // The hand goes to the reel handle only when line is out and the hand is not already on
        // it.
        if (Player.currentRod.fishingLine.currentLineHandler.PhisicsLineOut > 0 && !Player.currentRod.currentReel.isHandOnHandle) {
            Player.InteractiveLeftHand(Player.currentRod.currentReel.handle);
        }
    }

    public void UnBlockLineByFinger() {
        if (!Player) {
            return;
        }
        if (Player.fishingMode == FishingMode.None) {
            return;
        }
        if (!Player.currentRod) {
            return;
        }
        // A charged throw is released as a far throw before the finger lets go of the line; the
        // near variant passes true instead.
        if (Player.currentRod.throwForcePower > 0) {
            Player.currentRod.ForceThrow(false);
        }
        Player.currentRod.currentReel.isBlockLineByFinger = false;
    }
    public void UnBlockLineByFingerNear() {
        if (!Player) {
            return;
        }
        if (Player.fishingMode == FishingMode.None) {
            return;
        }
        if (!Player.currentRod) {
            return;
        }
        if (Player.currentRod.throwForcePower > 0) {
            Player.currentRod.ForceThrow(true);
        }
        Player.currentRod.currentReel.isBlockLineByFinger = false;
        // Also hands the line from the left-hand helper to the line's first connector.
        Player.OutLineFromLeftHandHelper(Player.currentRod.fishingLine.currentLineHandler.LineConnector_1.transform);
    }
    public void ResetThrow() {
        if (!Player) {
            return;
        }
        FBA.ThrowReset();
    }
    public void CatchFish() {
        if (!Player) {
            return;
        }
        Player.currentRod.CastFish();
    }
    public void ShowFishPanel() {
        if (!Player) {
            return;
        }

        FScriptsHandler.Instance.m_HudManager.ShowHideFishCatchPanel(true);
    }
    public void DestroyCurrentFish() {
        if (!Player) {
            return;
        }
        Player.currentRod.DestroyCurrentFish();
    }

}

// The animation assets the player's avatar and the reels hold: the controllers their prefabs' Animators refer to, as
// the engine loads them with the prefab. There is no art, so each clip is blank and carries only the events the
// game's scripts wait for (FullBodyAvatarAnimEvents on the avatar's animator object, FReelEvents on the reel's).
using UnityEngine;
using Layer = FullBodyAvatar.AnimatorLayers;

public static class Clips
{
    /// <summary>
    /// The full-body avatar's controller. A far throw unlocks the reel, then swings and lets the line go; a near throw
    /// lets the line go from the hand; locking or unlocking the reel by hand flips the bail; hiding the rod to its
    /// slot puts it away; the left hand taking the fish (by the line or with the gripper) opens the catch panel.
    /// </summary>
    public static readonly RuntimeAnimatorController Avatar = new RuntimeAnimatorController { name = "FullBodyAvatar" }
        .AddState((int)Layer.RightHand, "RightHand_ReelUnlock", false, Clip("UnlockReel"))
        .AddState((int)Layer.RightHand, "RightHand_ReelLock", false, Clip("UnlockReel"))
        .AddState((int)Layer.RightHand, "RightHand_ThrowFar", false, Clip("UnBlockLineByFinger", "ResetThrow"))
        .AddState((int)Layer.RightHand, "RightHand_ThrowNear", false, Clip("UnBlockLineByFingerNear", "ResetThrow"))
        .AddState((int)Layer.RightHand, "RightHand_HideRodToSlot", true, Clip("DestroyRod"))
        .AddState((int)Layer.LeftHand, "LeftHand_GrabLineFish", false, Clip("ShowFishPanel"))
        .AddState((int)Layer.LeftHand, "LeftHand_isFishChwytak", false, Clip("ShowFishPanel"));

    /// <summary>A spinning reel's controller: the bail opens or closes, the hand taking it and letting it go.</summary>
    public static readonly RuntimeAnimatorController Reel = new RuntimeAnimatorController { name = "Reel" }
        .AddState(0, "Unlock", false, Clip("JoinHandKablak", "UnjoinHandKablak"))
        .AddState(0, "Lock", false, Clip("JoinHandKablak", "UnjoinHandKablak"));

    // A blank clip carrying its events, in order.
    static AnimationClip Clip(params string[] events)
    {
        var clip = new AnimationClip { name = string.Join("+", events) };
        clip.events = System.Array.ConvertAll(events, e => new AnimationEvent { functionName = e });
        return clip;
    }
}

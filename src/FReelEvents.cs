/*
 * Moves the player's left hand onto and off the parent FReel's bail handle, and on release turns
 * the Unlock or Lock flag set by LockUnlockKablag into isBailOpen.
 */
using UnityEngine;

public class FReelEvents : MonoBehaviour
{
    private FReel reel;

    private void Start()
    {
        reel = transform.parent.GetComponent<FReel>();
    }

    public void JoinHandKablak()
    {
        // While the reel is turning, the bail is marked closed and the hand stays where it is.
        if(reel.animator.GetFloat("Reeling") > 0)
        {
            reel.isBailOpen = false;
            return;
        }

        reel.currentRod.currentPlayer.InteractiveLeftHand(reel.BailHandle);
    }

    public void UnjoinHandKablak()
    {
        if (reel.isHandOnHandle == true)
            return;

        reel.currentRod.currentPlayer.InteractiveLeftHand(null);

        if(reel.animator.GetBool("Unlock"))
        {
            reel.isBailOpen = true;
        }
           
        // Lock is checked after Unlock, so if both are set the bail ends up closed.
        if (reel.animator.GetBool("Lock"))
        {
            reel.isBailOpen = false;
        }
            
        reel.animator.SetBool("Unlock", false);
        reel.animator.SetBool("Lock", false);
    }
}

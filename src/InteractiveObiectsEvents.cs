/*
 * Public parameterless methods that act on the rod in the player's right hand through
 * ScriptsHandler: unlocking its reel through InteractionControl, starting and stopping a throw,
 * and destroying it. Each non-empty method returns early when the player has no currentRod, and
 * then takes the Rod from currentRightHandObject.
 */
using UnityEngine;

public class InteractiveObiectsEvents : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The unlock only starts while the reel animator's "Unlock" bool is false, so repeated calls
    /// do not restart it.
    /// </summary>
    public void UnlockReel()
    {
        if (!ScriptsHandler.Instance.m_PlayerMain.currentRod)
            return;

        Rod _Rod = ScriptsHandler.Instance.m_PlayerMain.currentRightHandObject.GetComponent<Rod>();

        if (_Rod  != null)
        {
            if (_Rod.fishingLine.reel != null)
            {
                if (!_Rod.fishingLine.reel.animator.GetBool("Unlock"))
                {
                    ScriptsHandler.Instance.m_InteractionControl.StartReelUnlockInteractionWithLeftHand();
                }
            }
        }

    }

    public void ThrowCurrentRod()
    {
        if (!ScriptsHandler.Instance.m_PlayerMain.currentRod)
            return;

        Rod _Rod = ScriptsHandler.Instance.m_PlayerMain.currentRightHandObject.GetComponent<Rod>();

        if (_Rod != null)
        {
            _Rod.Throw();
        }
    }

    /// <summary>
    /// Ends the throw by clearing the rod's isTrowing flag directly.
    /// </summary>
    public void StopThrowCurrentRod()
    {
        if (!ScriptsHandler.Instance.m_PlayerMain.currentRod)
            return;

        Rod _Rod = ScriptsHandler.Instance.m_PlayerMain.currentRightHandObject.GetComponent<Rod>();
        Debug.Log("STOP");
        if (_Rod != null)
        {
            _Rod.isTrowing = false;
        }
    }

    public void ShowRodFromSlot()
    {
    }

    /// <summary>
    /// Destroy removes the rod's whole GameObject at the end of the current frame.
    /// </summary>
    public void HideRodToSlot()
    {
        if (!ScriptsHandler.Instance.m_PlayerMain.currentRod)
            return;

        Destroy(ScriptsHandler.Instance.m_PlayerMain.currentRightHandObject.GetComponent<Rod>().gameObject);
    }

    public void ShowFishCatchPanel()
    {

    }
}

/*
 * A trigger zone that tells the HUD whether the player is in the boat-leaving area. Entering sets
 * the HUD flag and calls ShowLeaveBoatPanel with false; exiting clears the flag and passes true,
 * the value BoatRodSupport passes on its panel-hiding path.
 */
using UnityEngine;

public class LeaveBoatScript : MonoBehaviour
{
    Boat boatParent;
    void Start()
    {
        boatParent = FindObjectOfType<Boat>();
    }
    void Update()
    {
     
    }

    void OnTriggerEnter(Collider other)
    {
        // Only colliders on the Player layer change the flag; other objects passing through are
        // ignored.
        if (LayerMask.NameToLayer("Player") == other.gameObject.layer)
        {
            FScriptsHandler.Instance.m_HudManager.isInLeaveBoatCollider = true;
            FScriptsHandler.Instance.m_HudManager.ShowLeaveBoatPanel(false, "");
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (LayerMask.NameToLayer("Player") == other.gameObject.layer)
        {
            FScriptsHandler.Instance.m_HudManager.isInLeaveBoatCollider = false;
            FScriptsHandler.Instance.m_HudManager.ShowLeaveBoatPanel(true, "");
        }
    }
}

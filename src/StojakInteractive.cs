/*
 * Rod rest slot. The player's current rod can be dropped onto it, and its box collider is switched
 * off while anything is parented under it and back on when it is empty.
 */
using UnityEngine;


public class StojakInteractive : MonoBehaviour
{
    BoxCollider boxColider;

    private void Start()
    {
        boxColider = GetComponent<BoxCollider>();
    }

    private void FixedUpdate()
    {
        // Any child counts as occupied, not only a rod. The enabled checks avoid rewriting the
        // flag every step.
        if (CheckSlot())
        {
            if (boxColider.enabled) boxColider.enabled = false;
        }
        else
        {
            if (!boxColider.enabled) boxColider.enabled = true;
        }
    }

    public void DropRodOnSlot()
    {
        if (FScriptsHandler.Instance.m_PlayerMain.currentRod == null) return;

        // Parents the rod first, then zeroes its local rotation and position so it sits exactly at
        // the slot's origin.
        FScriptsHandler.Instance.m_PlayerMain.currentRod.transform.SetParent(this.transform);
        FScriptsHandler.Instance.m_PlayerMain.currentRod.transform.localEulerAngles = new Vector3(0, 0, 0);
        FScriptsHandler.Instance.m_PlayerMain.currentRod.transform.localPosition = Vector3.zero;
        // Freeing the joint and making the body kinematic keeps physics from pulling the rod away
        // from the slot.
        FScriptsHandler.Instance.m_PlayerMain.currentRod.GetComponent<FixedJoint>().connectedBody = null;
        FScriptsHandler.Instance.m_PlayerMain.currentRod.GetComponent<Rigidbody>().isKinematic = true;

        int currentRodIndex = FScriptsHandler.Instance.m_PlayerMain.currentRod.indexOfslot;

        {
            // Marks the rod's saved equipment entry, found by the rod's indexOfslot, as InOut.
            // That index must be within PlayerSlotsEquip.
            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentRodIndex].rod.status = GameManager.PlayerData.CRods.Status.InOut;
        }
    }

    bool CheckSlot()
    {
        if (this.transform.childCount > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}

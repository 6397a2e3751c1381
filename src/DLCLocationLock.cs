/*
 * Shows the location button only while DLCManager reports mapID as unlocked. It rechecks at start
 * and on every OnUpdateDLCContents event, subscribing only while enabled.
 */
using UnityEngine;

public class DLCLocationLock : MonoBehaviour
{
    public int mapID;
    public GameObject locationButton;


    void Start()
    {
        Refresh();
    }

    private void OnEnable()
    {
        DLCManager.OnUpdateDLCContents += Refresh;
    }

    private void OnDisable()
    {
        DLCManager.OnUpdateDLCContents -= Refresh;
    }

    private void Refresh()
    {
        string nameDLC;
        // The DLC name output is discarded.
        locationButton.SetActive(DLCManager.Instance.IsLevelUnlocked(mapID, out nameDLC));
    }

}

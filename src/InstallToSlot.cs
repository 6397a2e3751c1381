/*
 * Slot buttons built by InstallSignalizer; each passes its slotIndex on, then opens the signalizer
 * list or uninstalls.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstallToSlot : MonoBehaviour
{
    public int slotIndex = -1;
    private InstallSignalizer installSignalizer;

    public Image icon;
    public Text nameText;
    void Start()
    {
        // Found in Start, so the buttons work only after Start; slotIndex stays -1 until
        // RefreshSlots assigns it.
        installSignalizer = FindObjectOfType<InstallSignalizer>();
    }

    void Update()
    {

    }

    public void AddSignalizator()
    {
        installSignalizer.currentSelectedSlotIndex = slotIndex;
        installSignalizer.ShowEquipedSignalizers();
    }

    public void ResetSignalizator()
    {
        installSignalizer.currentSelectedSlotIndex = slotIndex;
        installSignalizer.UninstallSignalizer();
    }
}

/*
 * Shows and edits the signalizer slots of one rod-support accessory owned by the player.
 * RefreshSlots builds one slot per rod handler found on the accessory's model prefab, showing the
 * installed signalizer or an empty slot. A slot's buttons set currentSelectedSlotIndex, then open
 * the list of free signalizers or uninstall the current one. Choosing from the list marks that
 * signalizer as in use and stores its uniqueId in the matching slot field of the rod support's
 * saved entry. Each change ends by rebuilding the slots and refreshing the equip popup's sorting.
 */
using UnityEngine;
using static GameManager;

public class InstallSignalizer : MonoBehaviour
{
    public Transform slotsSignalizersContainer;

    public GameObject equipedSignalizersWindow;
    public Transform equipedSignalizersContainer;

    public GameObject slotSignalizerPrefab;
    public GameObject slotEmptySignalizerPrefab;
    public GameObject equipedSignalizerPrefab;

    /// <summary>
    /// Index into GameManager.Instance.gameAccesories of the rod support, used to reach its model
    /// prefab and RodSupport component.
    /// </summary>
    public int gameId;
    /// <summary>
    /// Slot being edited, 0 to 2, set by InstallToSlot just before it calls ShowEquipedSignalizers
    /// or UninstallSignalizer; 0, 1 and 2 map to signalizerSlotUniqid_1, _2 and _3.
    /// </summary>
    public int currentSelectedSlotIndex = 0;

    private EquipPopup equipPopup;

    public int playerUniqueId;
    /// <summary>
    /// Index into the current player's PlayerAccessories of the rod support being edited; gameId
    /// and this must be set before the object is enabled, since OnEnable builds the slots from them
    /// right away.
    /// </summary>
    public int playerIndexItem;

    void Start()
    {

    }

    void Update()
    {

    }

    private void OnEnable()
    {
        // The popup is looked up on each enable, and RefreshSlots uses it immediately to show its
        // stats and buttons.
        equipPopup = FindObjectOfType<EquipPopup>();
        RefreshSlots();
    }

    private void RefreshSlots()
    {
        // Any open signalizer list is closed and the old slot objects are removed before the slots
        // are built again.
        equipedSignalizersWindow.SetActive(false);

        equipPopup.statsAndButtonsContainer.SetActive(true);

        GameManager.TruncateContainer(slotsSignalizersContainer);

        var rs = GameManager.Instance.gameAccesories[gameId].GetModelPrefab().GetComponent<RodSupport>();

        // One slot per non-null handler on the RodSupport, up to three; a stored uniqueId above -1
        // means a signalizer is installed, and its item id is looked up to show its icon and name.
        if (rs.handlerRod.Length > 0 && rs.handlerRod[0] != null)
        {
            if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[playerIndexItem].signalizerSlotUniqid_1 > -1)
            {
                int itemID = GameManager.Instance._playerData.GetItemIdByUniqueId(ItemType.Accesories, SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[playerIndexItem].signalizerSlotUniqid_1);
                var slot = Instantiate(slotSignalizerPrefab, slotsSignalizersContainer).GetComponent<InstallToSlot>();
                
                slot.icon.sprite = GameManager.Instance.gameAccesories[itemID].GetIconImage();
                slot.nameText.text = GameManager.Instance.gameAccesories[itemID].GetName();
                
                // slotIndex tells the slot's buttons which signalizerSlotUniqid field they act on.
                slot.slotIndex = 0;
            }
            else
            {
                var slotItemEmpty = Instantiate(slotEmptySignalizerPrefab, slotsSignalizersContainer).GetComponent<InstallToSlot>();
                slotItemEmpty.slotIndex = 0;
            }
        }

        if (rs.handlerRod.Length > 1 && rs.handlerRod[1] != null)
        {
            if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[playerIndexItem].signalizerSlotUniqid_2 > -1)
            {
                int itemID = GameManager.Instance._playerData.GetItemIdByUniqueId(ItemType.Accesories, SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[playerIndexItem].signalizerSlotUniqid_2);
                var slot = Instantiate(slotSignalizerPrefab, slotsSignalizersContainer).GetComponent<InstallToSlot>();
               
                slot.icon.sprite = GameManager.Instance.gameAccesories[itemID].GetIconImage();
                slot.nameText.text = GameManager.Instance.gameAccesories[itemID].GetName();
               
                slot.slotIndex = 1;
            }
            else
            {
                var slotItemEmpty = Instantiate(slotEmptySignalizerPrefab, slotsSignalizersContainer).GetComponent<InstallToSlot>();
                slotItemEmpty.slotIndex = 1;
            }

            // The third slot is checked inside the second slot's block, so it appears only when a
            // second handler exists as well.
            if(rs.handlerRod.Length > 2 && rs.handlerRod[2] != null)
            {
                if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[playerIndexItem].signalizerSlotUniqid_3 > -1)
                {
                    int itemID = GameManager.Instance._playerData.GetItemIdByUniqueId(ItemType.Accesories, SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[playerIndexItem].signalizerSlotUniqid_3);
                    var slot = Instantiate(slotSignalizerPrefab, slotsSignalizersContainer).GetComponent<InstallToSlot>();
                   
                    slot.icon.sprite = GameManager.Instance.gameAccesories[itemID].GetIconImage();
                    slot.nameText.text = GameManager.Instance.gameAccesories[itemID].GetName();
                   
                    slot.slotIndex = 2;
                }
                else
                {
                    var slotItemEmpty = Instantiate(slotEmptySignalizerPrefab, slotsSignalizersContainer).GetComponent<InstallToSlot>();
                    slotItemEmpty.slotIndex = 2;
                }
            }
        }
    }

    public void ShowEquipedSignalizers()
    {
        equipedSignalizersWindow.SetActive(false);
        GameManager.TruncateContainer(equipedSignalizersContainer);

        // Lists only accessories not already in use whose catalogue type is Signalizers, so a
        // signalizer installed in any slot is left out.
        var hasSignalizers = false;
        for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories.Count; i++)
        {
            if (!SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[i].isUse)
            {
                int index = GameManager.Instance._playerData.GetItemIdByUniqueId(ItemType.Accesories, SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[i].uniqueId);
                if(GameManager.Instance.gameAccesories[index].type == GameAccesories.Type.Signalizers)
                {
                    var eq = Instantiate(equipedSignalizerPrefab, equipedSignalizersContainer).GetComponent<SignalizerItem>();
                    eq.icon.sprite = GameManager.Instance.gameAccesories[index].GetIconImage();
                    eq.nametext.text = GameManager.Instance.gameAccesories[index].GetName().ToUpper();
                    eq.uniqueId = SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[i].uniqueId;
                    hasSignalizers = true;
                }      
            }
        }
        // With nothing to offer, a popup is shown under the EquipmentManager and the list window
        // stays hidden.
        if (!hasSignalizers)
        {
            GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("SIGNALIZATOR_NOT_FOUND"), FindObjectOfType<EquipmentManager>().transform, true, true);
            return;
        }
        // While it is open, the list takes the place of the popup's stats and buttons;
        // SelectSignalizerEquip swaps them back.
        equipedSignalizersWindow.SetActive(true);
        equipPopup.statsAndButtonsContainer.SetActive(false);

    }

    public void SelectSignalizerEquip(int uniqeId)
    {
        for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories.Count; i++)
        {
            // The matching accessory is flagged in use and its uniqueId written into the field for
            // the selected slot; with no match nothing is stored, but the list still closes and
            // the slots are rebuilt.
            if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[i].uniqueId == uniqeId)
            {
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[i].isUse = true;

                if (currentSelectedSlotIndex == 0)
                {
                    SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[playerIndexItem].signalizerSlotUniqid_1 = uniqeId;
                }
                else if (currentSelectedSlotIndex == 1)
                {
                    SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[playerIndexItem].signalizerSlotUniqid_2 = uniqeId;
                }
                else if(currentSelectedSlotIndex == 2)
                {
                    SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[playerIndexItem].signalizerSlotUniqid_3 = uniqeId;
                }
            }
        }
       
        equipedSignalizersWindow.SetActive(false);
        equipPopup.statsAndButtonsContainer.SetActive(true);
        // Plays the AudioSource on the EquipmentManager object once the signalizer is stored.
        FindObjectOfType<EquipmentManager>().GetComponent<AudioSource>().Play();
        equipPopup.RefreshSort();
        RefreshSlots();
    }


    public void UninstallSignalizer()
    {
        if (currentSelectedSlotIndex == 0)
        {
            // The installed signalizer's position in PlayerAccessories is looked up from the
            // slot's uniqueId before the slot is reset to -1, since that id is gone afterwards;
            // clearing isUse puts it back in the free list.
            var indexSelector = GameManager.Instance._playerData.GetPlayerItemIndexByUniqueId(ItemType.Accesories, SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[playerIndexItem].signalizerSlotUniqid_1);
            SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[indexSelector].isUse = false;
            SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[playerIndexItem].signalizerSlotUniqid_1 = -1;

        }
        else if (currentSelectedSlotIndex == 1)
        {
            var indexSelector = GameManager.Instance._playerData.GetPlayerItemIndexByUniqueId(ItemType.Accesories, SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[playerIndexItem].signalizerSlotUniqid_2);
            SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[indexSelector].isUse = false;
            SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[playerIndexItem].signalizerSlotUniqid_2 = -1;
        }
        else if (currentSelectedSlotIndex == 2)
        {
            var indexSelector = GameManager.Instance._playerData.GetPlayerItemIndexByUniqueId(ItemType.Accesories, SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[playerIndexItem].signalizerSlotUniqid_3);
            SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[indexSelector].isUse = false;
            SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[playerIndexItem].signalizerSlotUniqid_3 = -1;
        }

        // Rebuilding turns the cleared slot into an empty one whose button can install again.
        RefreshSlots();
        equipPopup.RefreshSort();
    }


}

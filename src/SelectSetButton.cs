/*
 * Shows one saved equipment set as a quick-menu button: its label, rod and bait icons, and a
 * colour for empty, normal or currently used. Clicking it, if the set checks out, asks the
 * inventory to switch to this slot and closes the menu. The display is rebuilt each time the
 * button is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectSetButton : MonoBehaviour {

    public int slotID;
    public Text setNameText;

    public Image rodImage;
    public Image baitImage;
    public Image emptyImage;
    public Image damageImage;

    public Color setEmptyColor;
    public Color setNormalColor;
    public Color currentSetColor;

    QuickMenu quickMenu;

    void Start() {
        quickMenu = FindObjectOfType<QuickMenu>();
    }

    void Update() {

    }

    /// <summary>
    /// The label shows the slot number counted from 1, so slotID 0 reads as set 1. An empty rod
    /// shows only the empty icon and returns before the button's interactable state is touched.
    /// </summary>
    private void OnEnable() {
        setNameText.text = LanguageManager.Instance.GetText("SET_EQUIPMENT").ToUpper() + " " + (slotID + 1);
        GameManager.PlayerData.CRods currentRod = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[slotID].rod;
        GameManager.PlayerData.CBaits currentBait = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[slotID].bait;

        //empty slot
        if (currentRod.isNull) {
            rodImage.enabled = false;
            baitImage.enabled = false;
            damageImage.enabled = false;
            emptyImage.enabled = true;
            GetComponent<Image>().color = setEmptyColor;
            return;
        }

        emptyImage.enabled = false;
        rodImage.enabled = true;
        baitImage.enabled = true;
        damageImage.enabled = false;
        GetComponent<Image>().color = setNormalColor;

        if (!currentRod.isNull) {
            // Icons are found by turning the stored item ID into an index in the game's rod and
            // bait lists.
            rodImage.sprite = GameManager.Instance.gameRods[GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Rod, currentRod.ID)].GetIconImage();
        }
        else {
            rodImage.enabled = false;
        }

        if (!currentBait.isNull) {
            baitImage.sprite = GameManager.Instance.gameBaits[GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Bait, currentBait.ID)].GetIconImage();
        }
        else {
            baitImage.enabled = false;
        }

        // The set the player is holding now is highlighted, overriding the normal colour.
        if (FScriptsHandler.Instance.m_PlayerMain.currentRod && FScriptsHandler.Instance.m_PlayerMain.currentRod.indexOfslot == slotID) {
            GetComponent<Image>().color = currentSetColor;
        }

        // -1 means the set can be used. Any other result disables the button, and 0 or 1 also show
        // the damage icon. In the tutorial, a usable set keeps whatever interactable state it
        // already had.
        int check = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[slotID].CheckSlotAndRod();
        if (check != -1) {
            GetComponent<Button>().interactable = false;
            if (check == 0 || check == 1) {
                damageImage.enabled = true;
            }
        }
        else {
            if (TutorialManager.Instance) {
                return;
            }
            GetComponent<Button>().interactable = true;
        }
    }

    /// <summary>
    /// 2 reports an empty set and 0 or 1 a damaged one; any other non -1 result returns silently.
    /// Nothing happens while the current rod is in use.
    /// </summary>
    public void SelectSet() {
        int check = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[slotID].CheckSlotAndRod();
        if (check != -1) {
            if (check == 2) {
                GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("SET_EMPTY"), FScriptsHandler.Instance.m_Canvas.transform);
            }
            if (check == 0 || check == 1) {
                GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("SET_DAMAGED"), FScriptsHandler.Instance.m_Canvas.transform);
            }
            return;
        }

        if (FScriptsHandler.Instance.m_PlayerMain.currentRod && FScriptsHandler.Instance.m_PlayerMain.currentRod.CheckIsInUse()) {
            return;
        }

        FScriptsHandler.Instance.m_InventoryManager.nextShowSlotIndex = slotID;
        quickMenu.ShowHide(true);
        quickMenu.PlayClickSound();
    }
}

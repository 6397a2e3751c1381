/*
 * Runs an equipment screen that shows the player's saved tackle sets, rebuilds the parts of the
 * selected set as rows, empties a set back into inventory, deletes inventory items, and lists,
 * searches and sorts inventory items in a popup. Start waits one frame, makes sure the saved set
 * list exists, adapts the header and camera to the scene it was opened from, and opens a first set
 * through ShowPlayerSlot. ShowPlayerSlot stores currentSlotIndex, which SetResetButtons,
 * ShowRefreshItems, UnEquipAll and the popup code then use to index PlayerSlotsEquip without their
 * own range checks. All item data is read from and written to
 * Singleton<SaveDataManager>.Instance.GetCurrentPlayerData(), and ShowRefreshItems writes a set's
 * method and status back into it while it draws. A snapshot of the in-use set taken in Start is
 * compared in OnDestroy to tell the fishing scene whether it must reassign the rod.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity component that drives the screen from inspector references. Most arrays here (slotButtons,
/// resetButtons, damageSignSlot) are indexed by the same set index as PlayerSlotsEquip, so their
/// order in the inspector must match the saved set order.
/// </summary>
public class EquipmentManager : MonoBehaviour
{
    /// <summary>
    /// Normal shows normalItemsContent and Popup shows popupItemsContent; HidePopupByBtn reads this
    /// to decide whether the back button closes the popup or leaves the whole screen.
    /// </summary>
    public enum ViewMode { Normal, Popup }
    public ViewMode viewMode;
    /// <summary>
    /// Index into PlayerSlotsEquip of the set being shown. It stays -1 until ShowPlayerSlot accepts
    /// an index, and it is only changed there, so every method that indexes with it must run after
    /// a successful ShowPlayerSlot call.
    /// </summary>
    public int currentSlotIndex = -1;


    /// <summary>
    /// Shown only when the screen is opened over the fishing scene or a Residence; hidden otherwise
    /// by Start.
    /// </summary>
    public PlayerHeader playerHeader;
    /// <summary>
    /// This screen's own camera: in a Residence its pose is copied from Camera.main, and its
    /// AudioListener is switched off when the scene already has another listener.
    /// </summary>
    public Camera mCamera;
    /// <summary>
    /// Enabled together with playerHeader in Start, so both follow the same scene check.
    /// </summary>
    public Image mainContentMaskImage;

    /// <summary>
    /// Shows the label of the selected set, copied from the Text child of the matching slot button.
    /// </summary>
    public Text infoSlotName;
    /// <summary>
    /// One button per set, in PlayerSlotsEquip order. Each is read for its child Text (set name),
    /// its Hover component (selection highlight) and its sibling index, which ShowInfoSlotBar uses
    /// to place the info bar just below it.
    /// </summary>
    public Transform[] slotButtons;
    /// <summary>
    /// One reset button per set; SetResetButtons shows at most the button of the selected set.
    /// </summary>
    public Button[] resetButtons;
    /// <summary>
    /// One warning image per set; checkAndShowDamageSignSlot indexes PlayerSlotsEquip by this
    /// array's index, so it must not be longer than the saved set list.
    /// </summary>
    public Image[] damageSignSlot;
    /// <summary>
    /// Parent of the rows that show the selected set's parts; ShowRefreshItems clears it on every
    /// call before building new rows.
    /// </summary>
    public Transform slotItemsContent;
    /// <summary>
    /// Visible in Normal view mode; swapped with popupItemsContent by ShowHidePopupContent and
    /// HidePopupByBtn.
    /// </summary>
    public Transform normalItemsContent;
    /// <summary>
    /// Visible in Popup view mode; it carries the EquipPopup component that receives the item type,
    /// unique id and set index and that handles the date sort.
    /// </summary>
    public Transform popupItemsContent;

    /// <summary>
    /// Row prefab used both for set rows and for popup inventory rows; it must carry a SlotItem
    /// component with delete button, stat text, name text and icon references.
    /// </summary>
    public GameObject slotItemPrefab;

    /// <summary>
    /// Prefab of the warning bar under a slot button; it needs an Animator with a "Hide" trigger
    /// and a SlotInfoBarScript whose infoBarText shows the message.
    /// </summary>
    public GameObject slotItemInfoBarPrefab;
    /// <summary>
    /// Parent of the stat rows made by CreateItemsStatsEquiped; ShowRefreshItems clears it together
    /// with slotItemsContent.
    /// </summary>
    public Transform infoSlotContainer;
    /// <summary>
    /// Prefab of one stat row; it must carry a StatItemEquiped component.
    /// </summary>
    public GameObject infoItemSlotInfoPrefab;
    /// <summary>
    /// The single warning bar now shown, or null when none. ShowInfoSlotBar and ShowRefreshItems
    /// replace or hide it, ResetAllSlot destroys it.
    /// </summary>
    private GameObject infoBarSlotAnim;

    public Image brandLogoImage;

    public bool debugMode;
    /// <summary>
    /// Item type of the pending delete; set by other code before DeleteItemConfirmYes runs.
    /// </summary>
    [HideInInspector] public GameManager.ItemType itemtypeToDelete;
    /// <summary>
    /// Unique id of the pending delete; -1 means nothing is pending, and DeleteItemConfirmYes
    /// returns early on -1 and sets it back to -1 when done.
    /// </summary>
    [HideInInspector] public int uniqueIdItemToDelete = -1;

    [Tooltip("Change Set Name PopUp")]
    public GameObject setNmaePopUp;
    [Tooltip("Change Set Display Transform")]
    public Transform setNmaeTransform;

    /// <summary>
    /// Snapshot of the set used by the current rod, taken in Start and compared in
    /// CheckChangecInCurrentRodSlot when the screen closes. All stay -1 when there is no current
    /// rod; only rod and reel also record wear, so a wear change on the other parts is not
    /// detected.
    /// </summary>
    int lastCurrentSlotRodUniqueId = -1;
    int lastCurrentSlotRodWear = -1;
    int lastCurrentSlotReelUniqueId = -1;
    int lastCurrentSlotReelWear = -1;
    int lastCurrentSlotLineUniqueId = -1;
    int lastCurrentSlotLeaderUniqueId = -1;
    int lastCurrentSlotHookUniqueId = -1;
    int lastCurrentSlotFloatUniqueId = -1;
    int lastCurrentSlotFeederUniqueId = -1;
    int lastCurrentSlotBaitUniqueId = -1;
    int lastCurrentSlotWeightUniqueId = -1;

    //Search
    public Text[] CustomNamesText;

    /// <summary>
    /// Item type the popup list shows; searchRealtime picks its branch by it and the sort comparers
    /// pick the catalog list by it, so it must be set before either runs.
    /// </summary>
    public GameManager.ItemType itemsDisplayType;
    /// <summary>
    /// Search query; fewer than two characters means no filter, longer text filters rows by item
    /// name.
    /// </summary>
    public InputField searchInputField;
    [HideInInspector] public List<SlotItem> search_items = new List<SlotItem>();

    /// <summary>
    /// Container of popup inventory rows that searchRealtime rebuilds and SortFilter reorders by
    /// sibling index.
    /// </summary>
    public Transform popupItems;

    // sort
    public Dropdown sortDropdown;
    /// <summary>
    /// Last sort option chosen in the dropdown; -1 until OnChangeSort runs.
    /// </summary>
    private int dropdownIndex = -1;
    private string sortType;
    /// <summary>
    /// Option list reused by BuildDropDown; it is cleared before refilling so repeated calls do not
    /// add duplicates.
    /// </summary>
    public List<Dropdown.OptionData> dropDownOptions = new List<Dropdown.OptionData>();

    #region MAIN Functions

    /// <summary>
    /// Coroutine start: the screen is set up one frame late, then one set is opened and the
    /// dropdown labels are localized.
    /// </summary>
    IEnumerator Start()
    {
        Debug.Log("[EquipmentManager.cs] Start method is called.");

        // Resumes on the next frame, so objects created in the same frame have run their own start
        // code before the save data and scene objects are read.
        yield return null;

        Debug.Log("[EquipmentManager.cs] After yield return null.");

        // Equipment manager
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods == null)
        {
            // The inventory-list checks only log; they do not create anything, so they leave the
            // lists exactly as they were.
            Debug.Log("[EquipmentManager.cs] PlayerRods is null.");
        }
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels == null)
        {
            Debug.Log("[EquipmentManager.cs] PlayerReels is null.");
        }
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines == null)
        {
            Debug.Log("[EquipmentManager.cs] PlayerLines is null.");
        }
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders == null)
        {
            Debug.Log("[EquipmentManager.cs] PlayerLeaders is null.");
        }
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks == null)
        {
            Debug.Log("[EquipmentManager.cs] PlayerHooks is null.");
        }
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats == null)
        {
            Debug.Log("[EquipmentManager.cs] PlayerFloats is null.");
        }
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders == null)
        {
            Debug.Log("[EquipmentManager.cs] PlayerFeeders is null.");
        }
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits == null)
        {
            Debug.Log("[EquipmentManager.cs] PlayerBaits is null.");
        }
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights == null)
        {
            Debug.Log("[EquipmentManager.cs] PlayerWeights is null.");
        }
        // A missing or empty set list is replaced with copies of the template's sets, so no profile
        // shares a set with the template or another profile. This must happen before any code
        // below indexes PlayerSlotsEquip.
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip == null)
        {
            Debug.Log("[EquipmentManager.cs] PlayerSlotsEquip is null.");
        }

        // The null check runs first so that the Count read in the next check always has a list to
        // read.
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip == null)
        {
            Debug.Log("[EquipmentManager.cs] PlayerSlotsEquip is null. Initializing with PlayerSlotsEquipTemplate.");
            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip = GameManager.Instance._playerData.PlayerSlotsEquipTemplate.ConvertAll(s => JsonUtility.FromJson<GameManager.PlayerData.CSlots>(JsonUtility.ToJson(s)));
        }

        // An existing but empty list is filled the same way as a missing one; afterwards the list
        // has as many sets as the template, which the later indexing by slot index depends on.
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip.Count == 0)
        {
            Debug.Log("[EquipmentManager.cs] PlayerSlotsEquip is empty. Initializing with PlayerSlotsEquipTemplate.");
            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip = GameManager.Instance._playerData.PlayerSlotsEquipTemplate.ConvertAll(s => JsonUtility.FromJson<GameManager.PlayerData.CSlots>(JsonUtility.ToJson(s)));
        }



        // Three cases decide the header and camera: opened over the fishing scene (FScriptsHandler
        // exists), opened in a Residence, or neither, in which case the header and mask are off.
        if (FScriptsHandler.Instance != null) // has Fscript
        {
            Debug.Log("[EquipmentManager.cs] FScriptsHandler.Instance is not null.");

            playerHeader.gameObject.SetActive(true);
            mainContentMaskImage.enabled = true;

            // The snapshot is only taken when a rod is in hand; without one all last-values stay
            // -1 and CheckChangecInCurrentRodSlot returns false before comparing.
            if (FScriptsHandler.Instance.m_PlayerMain.currentRod != null)
            {
                // Set index the held rod was built from; it indexes PlayerSlotsEquip and
                // slotButtons directly, so it must be within both.
                int indexOfSlot = FScriptsHandler.Instance.m_PlayerMain.currentRod.indexOfslot;
                Debug.Log("[EquipmentManager.cs] Current rod is null.");
                // Records unique ids of every part and wear of rod and reel, so OnDestroy can tell
                // whether the in-use set was changed while this screen was open.
                lastCurrentSlotRodUniqueId = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfSlot].rod.uniqueId;
                lastCurrentSlotRodWear = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfSlot].rod.wear;
                lastCurrentSlotReelUniqueId = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfSlot].reel.uniqueId;
                lastCurrentSlotReelWear = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfSlot].reel.wear;
                lastCurrentSlotLineUniqueId = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfSlot].line.uniqueId;
                lastCurrentSlotLeaderUniqueId = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfSlot].leader.uniqueId;
                lastCurrentSlotHookUniqueId = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfSlot].hook.uniqueId;
                lastCurrentSlotFloatUniqueId = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfSlot].ffloat.uniqueId;
                lastCurrentSlotFeederUniqueId = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfSlot].feeder.uniqueId;
                lastCurrentSlotBaitUniqueId = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfSlot].bait.uniqueId;
                lastCurrentSlotWeightUniqueId = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfSlot].weight.uniqueId;

                // Makes the label of the set in use blink, marking which set the held rod comes
                // from.
                slotButtons[indexOfSlot].GetComponentInChildren<Text>().GetComponent<BlinkText>().enabled = true;

                Debug.Log("[EquipmentManager.cs] Last equipment data retrieved from SaveDataManager.");
            }
            else
            {
                Debug.Log("[EquipmentManager.cs] Current rod is null.");
            }

            // Hides the fishing scene's canvas while this screen is open; OnDestroy shows it
            // again, so both must stay paired.
            FScriptsHandler.Instance.m_Canvas.gameObject.SetActive(false);
        }
        else if (FindObjectOfType<Residence>() != null) // residence
        {
            Debug.Log("[EquipmentManager.cs] FScriptsHandler.Instance is null. Found Residence GameObject.");
            playerHeader.gameObject.SetActive(true);
            mainContentMaskImage.enabled = true;
            // Copies pose of the scene's main camera so this screen's camera looks at the same
            // view in the Residence.
            mCamera.transform.position = Camera.main.transform.position;
            mCamera.transform.rotation = Camera.main.transform.rotation;
        }
        else
        {
            Debug.Log("[EquipmentManager.cs] FScriptsHandler.Instance is null. No Residence found.");
            playerHeader.gameObject.SetActive(false);
            mainContentMaskImage.enabled = false;
        }


        // Chooses the first set to show: the set of the held rod in the fishing scene, otherwise
        // set 0. ShowPlayerSlot ignores an index not below the set count, leaving currentSlotIndex
        // unchanged.
        if (FScriptsHandler.Instance == null)
        {
            Debug.Log("[EquipmentManager.cs] FScriptsHandler.Instance is null. Showing default player slot.");
            ShowPlayerSlot(0);
        }
        else if (FScriptsHandler.Instance.m_PlayerMain.currentRod)
        {
            Debug.Log("[EquipmentManager.cs] Current rod is not null. Showing player slot based on current rod.");
            ShowPlayerSlot(FScriptsHandler.Instance.m_PlayerMain.currentRod.indexOfslot);
        }
        else
        {
            Debug.Log("[EquipmentManager.cs] Current rod is null. Showing default player slot.");
            ShowPlayerSlot(0);
        }

        //Deactivate Correspond Camera
        if (FindObjectsOfType<AudioListener>().Length > 1)
        {
            mCamera.GetComponent<AudioListener>().enabled = false;
        }

        // Reads the label from the slot button at the index ShowPlayerSlot stored just above.
        infoSlotName.text = slotButtons[currentSlotIndex].GetComponentInChildren<Text>().text;

        // Relabels the first three options with localized text; the dropdown must already hold at
        // least three options, and their order matches SortFilter's cases 0, 1 and 2.
        sortDropdown.options[0].text = LanguageManager.Instance.GetText("SORT_BY_DATE");
        sortDropdown.options[1].text = LanguageManager.Instance.GetText("SORT_BY_LEVEL");
        sortDropdown.options[2].text = LanguageManager.Instance.GetText("SORT_BY_NAME");
    }

    /// <summary>
    /// Opens the popup for accessories and sets itemsDisplayType, so searchRealtime and the sort
    /// comparers take their accessory branches.
    /// </summary>
    public void ShowAccesoriesInPopup()
    {
        ShowHidePopupContent(true, GameManager.ItemType.Accesories);
        itemsDisplayType = GameManager.ItemType.Accesories;
    }

    #endregion

    /// <summary>
    /// Opens the shop as an additive scene through GameManager; this screen stays loaded.
    /// </summary>
    public void GoToShop()
    {
        GameManager.Instance.LoadAddectiveScene("shop");
    }


    /// <summary>
    /// Normal and Suggested
    /// </summary>
    /// <param name="visable"></param>
    public void ShowHidePopupContent(bool visable = true, GameManager.ItemType itemtype = GameManager.ItemType.Rod, int uniqueId = -1)
    {
        // Showing the popup first hands EquipPopup the item type, unique id (-1 by default) and
        // selected set index, then swaps the two containers and enters Popup mode. Hiding only
        // swaps back and sets Normal; it does not rebuild the set rows as HidePopupByBtn does.
        if (visable == true)
        {
            // These three values are written before the popup object is activated, so the popup
            // already holds them when it becomes active.
            popupItemsContent.GetComponent<EquipPopup>().uniqueId = uniqueId;
            popupItemsContent.GetComponent<EquipPopup>().itemType = itemtype;
            popupItemsContent.GetComponent<EquipPopup>().currentSlotindex = currentSlotIndex;
            normalItemsContent.gameObject.SetActive(false);
            popupItemsContent.gameObject.SetActive(true);
            viewMode = ViewMode.Popup;

        }
        else
        {

            normalItemsContent.gameObject.SetActive(true);
            popupItemsContent.gameObject.SetActive(false);
            viewMode = ViewMode.Normal;
        }
    }

    /// <summary>
    /// Back button. In Normal mode it leaves the screen: back to the last content of MainGameScene
    /// if one exists, else to the escape menu when over the fishing scene, else by unloading the
    /// additive scene. In every case it then returns to Normal view and rebuilds the selected set.
    /// </summary>
    public void HidePopupByBtn()
    {
        if (viewMode == ViewMode.Normal)
        {
            // MainGameScene is searched first, so it wins over the fishing-scene and unload cases
            // when it is present.
            MainGameScene mainGameScene = FindObjectOfType<MainGameScene>();
            if (mainGameScene)
            {
                mainGameScene.BackToLastContent();
            }
            else
            if (FScriptsHandler.Instance != null)
            {
                GameManager.Instance.LoadAddectiveScene("EscapeMenu");
            }
            else
            {
                GameManager.Instance.UnloadAddectiveScene();
            }
        }

        // Runs in both modes: after closing the popup the set is redrawn, since a choice in the
        // popup may have changed the set's parts.
        normalItemsContent.gameObject.SetActive(true);
        popupItemsContent.gameObject.SetActive(false);

        ShowPlayerSlot(currentSlotIndex);
        viewMode = ViewMode.Normal;
    }

    /// <summary>
    /// Show Notice Sign if rod or reel are broken
    /// </summary>
    public void checkAndShowDamageSignSlot()
    {
        // Turns the warning image of each set on or off by the set's CheckSlotAndRod code. Codes 0
        // and 1 show it; ShowRefreshItems maps these codes to the rod-damage and reel-damage
        // messages, while -1, 2 and 3 hide it.
        Debug.Log("[EquipmentManager.cs] checkAndShowDamageSignSlot");
        for (int i = 0; i < damageSignSlot.Length; i++)
        {
            // CheckSlotAndRod is called up to twice per set, once per compared code.
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[i].CheckSlotAndRod() == 0
                || Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[i].CheckSlotAndRod() == 1)
            {
                damageSignSlot[i].gameObject.SetActive(true);
            }
            else
            {
                damageSignSlot[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets the reset buttons and slot highlight for currentSlotIndex. All reset buttons are hidden
    /// first; then the selected set's button is shown unless its code is 3 (the code
    /// ShowRefreshItems labels as a set in use), so a set in use cannot be reset from here.
    /// </summary>
    private void SetResetButtons()
    {
        Debug.Log("[EquipmentManager.cs] SetResetButtons");
        for (int i = 0; i < resetButtons.Length; i++)
        {
            resetButtons[i].gameObject.SetActive(false);
        }

        // With currentSlotIndex still -1 no reset button is shown and, in the loop below, no slot
        // button is marked selected.
        if (currentSlotIndex > -1)
        {
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].CheckSlotAndRod() == 3)
            {
                resetButtons[currentSlotIndex].gameObject.SetActive(false);
            }
            else
            {
                resetButtons[currentSlotIndex].gameObject.SetActive(true);
            }
        }

        // Exactly the button whose index equals currentSlotIndex gets isSelected true; all others
        // are cleared, so only one highlight remains.
        for (int i = 0; i < slotButtons.Length; i++)
        {
            if (i == currentSlotIndex)
            {
                slotButtons[i].GetComponent<Hover>().isSelected = true;
            }
            else
            {
                slotButtons[i].GetComponent<Hover>().isSelected = false;
            }
        }
    }

    /// <summary>
    /// Redraws the selected set: refreshes damage signs, shows or hides the warning bar for the
    /// set's code, clears both row containers, then adds one row per part in a fixed order. It
    /// stops at the first missing required part, and it writes the set's method and status back
    /// into save data as it goes.
    /// </summary>
    public void ShowRefreshItems()
    {
        Debug.Log("[EquipmentManager.cs] ShowRefreshItems");
        Debug.Log("[EquipmentManager.cs] ShowRefreshItems currentSlotIndex: " + currentSlotIndex);
        Debug.Log("[EquipmentManager.cs] ShowRefreshItems SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip.Count: " + Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip.Count);

        checkAndShowDamageSignSlot();

        // Code of the selected set: -1 gets no warning, 0 rod damaged, 1 reel damaged, 2
        // incomplete set, 3 set in use. Values outside these leave the bar as it is.
        int status = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].CheckSlotAndRod();
        switch (status)
        {
            case -1:
                // With no warning for this set, an existing bar is told to play its Hide animation
                // and dropped from the field, so the next ShowInfoSlotBar creates a new one.
                if (infoBarSlotAnim != null)
                {
                    if (infoBarSlotAnim.transform.GetSiblingIndex() == slotButtons[currentSlotIndex].transform.GetSiblingIndex() + 1)
                    {
                        Destroy(infoBarSlotAnim);
                    }

                    infoBarSlotAnim.GetComponent<Animator>().SetTrigger("Hide");
                    infoBarSlotAnim = null;
                }

                break;
            case 0:
                ShowInfoSlotBar(currentSlotIndex, LanguageManager.Instance.GetText("ROD_DAMAGE"));
                break;
            case 1:
                ShowInfoSlotBar(currentSlotIndex, LanguageManager.Instance.GetText("REEL_DAMAGE"));
                break;
            case 2:
                ShowInfoSlotBar(currentSlotIndex, LanguageManager.Instance.GetText("INCOMPLETE_SET"));
                break;
            case 3:
                ShowInfoSlotBar(currentSlotIndex, LanguageManager.Instance.GetText("INUSE_SET"));
                break;
        }

        // Both containers are emptied before new rows are added, so calling this again never
        // doubles rows.
        GameManager.TruncateContainer(slotItemsContent);
        GameManager.TruncateContainer(infoSlotContainer);

        #region Show on Menu Slot


        // Create Show Items

        GameManager.PlayerData.CRods CRod = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].rod;
        // Parts of the selected set, read once here and used in the chain below; the chain reads
        // isNull on each to decide whether to draw a filled or empty row and whether to stop.
        GameManager.PlayerData.CReels CReel = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].reel;
        GameManager.PlayerData.CLines CLine = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].line;
        GameManager.PlayerData.CHooks CHook = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].hook;
        GameManager.PlayerData.CFloats CFloat = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].ffloat;
        GameManager.PlayerData.CBaits CBait = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].bait;
        GameManager.PlayerData.CFeeders CFeeder = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].feeder;
        GameManager.PlayerData.CLeaders CLeader = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].leader;
        GameManager.PlayerData.CWeights CWeight = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].weight;

        // A missing rod draws one empty rod row and nothing else. With a rod, reel and line
        // follow, and a missing reel or line draws its empty row and ends the method. Example: rod
        // and reel set, line missing gives three rows (rod, reel, empty line) and no leader or
        // tackle rows.
        if (CRod.isNull)
        {
            CreateItemSlotSetRod(CRod);
        }
        else
        {
            CreateItemSlotSetRod(CRod);
            if (CReel.isNull)
            {
                CreateItemSlotSetReel(CReel);
                return;
            }
            else
            {
                CreateItemSlotSetReel(CReel);
            }

            if (CLine.isNull)
            {
                CreateItemSlotSetLine(CLine);
                return;
            }
            else
            {
                CreateItemSlotSetLine(CLine);
            }

            // The leader row is drawn either way, but unlike reel and line a missing leader does
            // not stop the chain, so a set without leader can still be completed.
            if (CLeader.isNull)
            {
                CreateItemSlotSetLeader(CLeader);
            }
            else
            {
                CreateItemSlotSetLeader(CLeader);
            }

            // Rod type comes from the catalog entry found by the rod's item ID; the tackle rows
            // that follow depend on this type.
            int indexGameRod = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Rod, CRod.ID);
            switch (GameManager.Instance.gameRods[indexGameRod].type)
            {
                // Universal rod: with float, feeder and bait all missing, three empty rows are
                // offered (float, feeder, natural bait) and the stored method is left as it was.
                // Otherwise the first present part, checked in the order float, feeder, bait,
                // picks Float, Feeder or Spinning; bait alone also marks the set Completed.
                case GameManager.GameRods.Type.Universal:
                    if (CFloat.isNull && CFeeder.isNull && CBait.isNull)
                    {
                        CreateItemSlotSetFloat(CFloat);
                        CreateItemSlotSetFeeder(CFeeder);
                        CreateItemSlotSetBait(CBait, true);
                    }
                    else if (!CFloat.isNull)
                    {
                        CreateItemSlotSetFloat(CFloat);
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].method = GameManager.PlayerData.CSlots.Method.Float;
                    }
                    else if (!CFeeder.isNull)
                    {
                        CreateItemSlotSetFeeder(CFeeder);
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].method = GameManager.PlayerData.CSlots.Method.Feeder;
                    }
                    else if (!CBait.isNull)
                    {
                        CreateItemSlotSetBait(CBait);
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].method = GameManager.PlayerData.CSlots.Method.Spinning;
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].status = GameManager.PlayerData.CSlots.Status.Completed;
                    }
                    break;

                // Spinning and casting rods need only a bait (shown as not natural): missing bait
                // draws an empty row and stops; present bait sets method Spinning and status
                // Completed, and the method switch below has no Spinning case, so no more rows
                // follow.
                case GameManager.GameRods.Type.Spinning:
                case GameManager.GameRods.Type.Casting:
                    if (CBait.isNull)
                    {
                        CreateItemSlotSetBait(CBait);
                        return;
                    }
                    else
                    {
                        CreateItemSlotSetBait(CBait);
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].method = GameManager.PlayerData.CSlots.Method.Spinning;
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].status = GameManager.PlayerData.CSlots.Status.Completed;
                    }
                    break;

                // Feeder rod: missing feeder draws an empty row and stops; otherwise method
                // Feeder, and hook and bait follow in the method switch.
                case GameManager.GameRods.Type.Feeder:
                    if (CFeeder.isNull)
                    {
                        CreateItemSlotSetFeeder(CFeeder);
                        return;
                    }
                    else
                    {
                        CreateItemSlotSetFeeder(CFeeder);
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].method = GameManager.PlayerData.CSlots.Method.Feeder;
                    }
                    break;

                // Float rod: missing float draws an empty row and stops; otherwise method Float,
                // and weight, hook and bait follow in the method switch.
                case GameManager.GameRods.Type.Float:
                    if (CFloat.isNull)
                    {
                        CreateItemSlotSetFloat(CFloat);
                        return;
                    }
                    else
                    {
                        CreateItemSlotSetFloat(CFloat);
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].method = GameManager.PlayerData.CSlots.Method.Float;
                    }
                    break;
            }


            // Reads the method just written (or left stored in the Universal all-empty case).
            // Float needs weight, hook, bait in that order; Feeder needs hook and bait. Each
            // missing part draws its empty row and stops; a full chain marks the set Completed.
            switch (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].method)
            {
                case GameManager.PlayerData.CSlots.Method.Float:
                    // Weight comes only in the Float method; in the Feeder method the chain goes
                    // straight to the hook.
                    if (CWeight.isNull)
                    {
                        CreateItemSlotSetWeight(CWeight);
                        return;
                    }
                    else
                    {
                        CreateItemSlotSetWeight(CWeight);
                    }

                    if (CHook.isNull)
                    {
                        CreateItemSlotSetHook(CHook);
                        return;
                    }
                    else
                    {
                        CreateItemSlotSetHook(CHook);
                    }

                    if (CBait.isNull)
                    {
                        CreateItemSlotSetBait(CBait, true);
                        return;
                    }
                    else
                    {
                        // Baits in Float and Feeder sets are drawn with isBaitNatural true, unlike
                        // the Spinning bait above.
                        CreateItemSlotSetBait(CBait, true);
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].status = GameManager.PlayerData.CSlots.Status.Completed;
                    }

                    break;
                case GameManager.PlayerData.CSlots.Method.Feeder:
                    // Example for a Feeder set with hook but no bait: rows rod, reel, line,
                    // leader, feeder, hook and an empty natural bait, and status is not set to
                    // Completed.
                    if (CHook.isNull)
                    {
                        CreateItemSlotSetHook(CHook);
                        return;
                    }
                    else
                    {
                        CreateItemSlotSetHook(CHook);
                    }

                    if (CBait.isNull)
                    {
                        CreateItemSlotSetBait(CBait, true);
                        return;
                    }
                    else
                    {
                        CreateItemSlotSetBait(CBait, true);
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].status = GameManager.PlayerData.CSlots.Status.Completed;
                    }
                    break;

            }
        }

        #endregion

    }

    /// <summary>
    /// Each CreateItemSlotSet method adds one row under slotItemsContent, hands it the part and the
    /// current set index, sets its item type and calls SetupItem last, after all fields are set.
    /// Set rows hide their delete button; only popup rows show it. Here isBaitNatural is also
    /// passed on, false unless the caller asks for true.
    /// </summary>
    private void CreateItemSlotSetBait(GameManager.PlayerData.CBaits bait, bool isBaitNatural = false)
    {
        Debug.Log("[EquipmentManager.cs] CreateItemSlotSetBait isBaitNatural: " + isBaitNatural);
        SlotItem slotItem = Instantiate(slotItemPrefab, slotItemsContent).GetComponent<SlotItem>();
        slotItem.currentSlotIndex = currentSlotIndex;
        slotItem.bait = bait;
        slotItem.isBaitNatural = isBaitNatural;
        slotItem.itemType = GameManager.ItemType.Bait;
        slotItem.deleteItemButton.gameObject.SetActive(false);
        slotItem.SetupItem();
    }

    /// <summary>
    /// Same row pattern for the rod; the part object may be a null part (isNull true), which the
    /// row shows as an empty rod place.
    /// </summary>
    private void CreateItemSlotSetRod(GameManager.PlayerData.CRods rod)
    {
        Debug.Log("[EquipmentManager.cs] CreateItemSlotSetRod");
        SlotItem slotItem = Instantiate(slotItemPrefab, slotItemsContent).GetComponent<SlotItem>();
        slotItem.currentSlotIndex = currentSlotIndex;
        slotItem.rod = rod;
        slotItem.itemType = GameManager.ItemType.Rod;
        slotItem.deleteItemButton.gameObject.SetActive(false);
        slotItem.SetupItem();
    }

    /// <summary>
    /// Same row pattern for the reel; ShowRefreshItems calls it for both missing and present reels.
    /// </summary>
    private void CreateItemSlotSetReel(GameManager.PlayerData.CReels reel)
    {
        Debug.Log("[EquipmentManager.cs] CreateItemSlotSetReel");
        SlotItem slotItem = Instantiate(slotItemPrefab, slotItemsContent).GetComponent<SlotItem>();
        slotItem.currentSlotIndex = currentSlotIndex;
        slotItem.reel = reel;
        slotItem.itemType = GameManager.ItemType.Reel;
        slotItem.deleteItemButton.gameObject.SetActive(false);
        slotItem.SetupItem();
    }

    /// <summary>
    /// Same row pattern for the line.
    /// </summary>
    private void CreateItemSlotSetLine(GameManager.PlayerData.CLines line)
    {
        Debug.Log("[EquipmentManager.cs] CreateItemSlotSetLine");
        SlotItem slotItem = Instantiate(slotItemPrefab, slotItemsContent).GetComponent<SlotItem>();
        slotItem.currentSlotIndex = currentSlotIndex;
        slotItem.line = line;
        slotItem.itemType = GameManager.ItemType.Line;
        slotItem.deleteItemButton.gameObject.SetActive(false);
        slotItem.SetupItem();
    }

    /// <summary>
    /// Same row pattern for the leader.
    /// </summary>
    private void CreateItemSlotSetLeader(GameManager.PlayerData.CLeaders leader)
    {
        Debug.Log("[EquipmentManager.cs] CreateItemSlotSetLeader");
        SlotItem slotItem = Instantiate(slotItemPrefab, slotItemsContent).GetComponent<SlotItem>();
        slotItem.currentSlotIndex = currentSlotIndex;
        slotItem.leader = leader;
        slotItem.itemType = GameManager.ItemType.Leader;
        slotItem.deleteItemButton.gameObject.SetActive(false);
        slotItem.SetupItem();
    }

    /// <summary>
    /// Same row pattern for the float; the field is named ffloat on both the set and the row.
    /// </summary>
    private void CreateItemSlotSetFloat(GameManager.PlayerData.CFloats ffloat)
    {
        Debug.Log("[EquipmentManager.cs] CreateItemSlotSetFloat");
        SlotItem slotItem = Instantiate(slotItemPrefab, slotItemsContent).GetComponent<SlotItem>();
        slotItem.currentSlotIndex = currentSlotIndex;
        slotItem.ffloat = ffloat;
        slotItem.itemType = GameManager.ItemType.Float;
        slotItem.deleteItemButton.gameObject.SetActive(false);
        slotItem.SetupItem();
    }

    /// <summary>
    /// Same row pattern for the hook.
    /// </summary>
    private void CreateItemSlotSetHook(GameManager.PlayerData.CHooks hook)
    {
        Debug.Log("[EquipmentManager.cs] CreateItemSlotSetHook");
        SlotItem slotItem = Instantiate(slotItemPrefab, slotItemsContent).GetComponent<SlotItem>();
        slotItem.currentSlotIndex = currentSlotIndex;
        slotItem.hook = hook;
        slotItem.itemType = GameManager.ItemType.Hook;
        slotItem.deleteItemButton.gameObject.SetActive(false);
        slotItem.SetupItem();
    }

    /// <summary>
    /// Same row pattern for the feeder.
    /// </summary>
    private void CreateItemSlotSetFeeder(GameManager.PlayerData.CFeeders feeder)
    {
        Debug.Log("[EquipmentManager.cs] CreateItemSlotSetFeeder");
        SlotItem slotItem = Instantiate(slotItemPrefab, slotItemsContent).GetComponent<SlotItem>();
        slotItem.currentSlotIndex = currentSlotIndex;
        slotItem.feeder = feeder;
        slotItem.itemType = GameManager.ItemType.Feeder;
        slotItem.deleteItemButton.gameObject.SetActive(false);
        slotItem.SetupItem();
    }

    /// <summary>
    /// Same row pattern for the weight, which only Float-method sets show.
    /// </summary>
    private void CreateItemSlotSetWeight(GameManager.PlayerData.CWeights weight)
    {
        Debug.Log("[EquipmentManager.cs] CreateItemSlotSetWeight");
        SlotItem slotItem = Instantiate(slotItemPrefab, slotItemsContent).GetComponent<SlotItem>();
        slotItem.currentSlotIndex = currentSlotIndex;
        slotItem.weight = weight;
        slotItem.itemType = GameManager.ItemType.Weight;
        slotItem.deleteItemButton.gameObject.SetActive(false);
        slotItem.SetupItem();
    }

    /// <summary>
    /// Adds one stat row for an equipped item to infoSlotContainer. An index of -1 adds nothing.
    /// The row gets a back reference to this manager before Setup, so Setup can already use it.
    /// </summary>
    public void CreateItemsStatsEquiped(GameManager.ItemType itemType, int index)
    {
        Debug.Log("[EquipmentManager.cs] CreateItemsStatsEquiped index: " + index);
        if (index == -1)
        {
            return;
        }
        StatItemEquiped infoBar = Instantiate(infoItemSlotInfoPrefab, infoSlotContainer).GetComponent<StatItemEquiped>();
        infoBar.equipmentManager = this;
        infoBar.Setup(itemType, index);
    }

    #region Slot Functions
    /// <summary>
    /// Set Current Item
    /// </summary>
    /// <param name="index"></param>
    public void ShowPlayerSlot(int index)
    {
        // Opens the set at index: an index equal to or above the saved set count is ignored and
        // nothing changes. Otherwise it stores the index, updates the label, then runs
        // SetResetButtons and ShowRefreshItems in that order, both of which read the new
        // currentSlotIndex. Callers must not pass a negative index.
        Debug.Log($"[EquipmentManager.cs] ShowPlayerSlot[{index}]");
        Debug.Log("[EquipmentManager.cs] SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip.Count: " + Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip.Count);

        // Example: with 3 saved sets, index 3 returns here and currentSlotIndex keeps its old
        // value.
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip.Count <= index)
        {
            return;
        }

        currentSlotIndex = index;

        infoSlotName.text = slotButtons[currentSlotIndex].GetComponentInChildren<Text>().text;

        SetResetButtons();
        ShowRefreshItems();
    }

    /// <summary>
    /// Only asks for confirmation: it opens a message box with the RESET_SLOT_QUESTION key on this
    /// object's Canvas transform, so this GameObject must have a Canvas component.
    /// </summary>
    public void ResetAllSlotByButton()
    {
        Debug.Log("[EquipmentManager.cs] ResetAllSlotByButton");
        GameManager.Instance.CreateMessageBox("RESET_SLOT_QUESTION", GetComponent<Canvas>().transform, 1);
    }

    /// <summary>
    /// Empties the selected set into inventory, redraws it, then destroys the warning bar if one is
    /// set. The bar is destroyed after the redraw, so any bar the redraw left in place is removed
    /// too.
    /// </summary>
    public void ResetAllSlot()
    {
        Debug.Log("[EquipmentManager.cs] ResetAllSlot");
        UnEquipAll();
        ShowRefreshItems();
        if (infoBarSlotAnim != null)
        {
            Destroy(infoBarSlotAnim.gameObject);
        }
    }

    /// <summary>
    /// Moves every part of the selected set back into inventory, then marks the set Empty with
    /// method None. For each present part it looks for a matching inventory entry and raises its
    /// amount by 1; if none matches it adds a copy of the part as a new entry. In both paths the
    /// set's part is set to null.
    /// </summary>
    public void UnEquipAll()
    {
        Debug.Log("[EquipmentManager.cs] UnEquipAll currentSlotIndex: " + currentSlotIndex);
        GameManager.PlayerData.CRods CRod = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].rod;
        GameManager.PlayerData.CReels CReel = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].reel;
        GameManager.PlayerData.CLines CLine = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].line;
        GameManager.PlayerData.CHooks CHook = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].hook;
        GameManager.PlayerData.CFloats CFloat = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].ffloat;
        GameManager.PlayerData.CBaits CBait = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].bait;
        GameManager.PlayerData.CFeeders CFeeder = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].feeder;
        GameManager.PlayerData.CLeaders CLeader = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].leader;
        GameManager.PlayerData.CWeights CWeight = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].weight;


        // itemFound is reset before each part's search, so a match for one part never carries over
        // to the next.
        bool itemFound = false;
        if (!CRod.isNull)
        {
            itemFound = false;
            for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods.Count; i++)
            {
                // Rods match on item ID and wear, so rods of the same model with different wear
                // stay separate entries. Example: equipped rod ID 7, wear 40 and inventory entry
                // ID 7, wear 40, amount 1 gives amount 2; wear 39 in inventory gives a new entry.
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].ID == CRod.ID && Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].wear == CRod.wear)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].amount += 1;
                    // Only the rod's matched entry also gets status InEquip; the other part types
                    // change only their amount.
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].status = GameManager.PlayerData.CRods.Status.InEquip;
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].rod.SetToNull();
                    itemFound = true;
                }
            }

            // No entry matched: a new CRods receives the slot's values through CopyValues before
            // the slot's rod is nulled, so the copy keeps the data the nulling clears.
            if (!itemFound)
            {
                // add rod to inventory
                GameManager.PlayerData.CRods rod = new GameManager.PlayerData.CRods();
                rod.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].rod);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].rod.SetToNull();
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods.Add(rod);
            }
        }

        // **********  REEL *********
        if (!CReel.isNull)
        {
            itemFound = false;
            for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels.Count; i++)
            {
                // Reels match on item ID and wear, like rods.
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i].ID == CReel.ID && Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i].wear == CReel.wear)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i].amount += 1;
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].reel.SetToNull();
                    itemFound = true;
                }
            }

            if (!itemFound)
            {
                // add reel to inventory
                GameManager.PlayerData.CReels reel = new GameManager.PlayerData.CReels();
                reel.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].reel);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].reel.SetToNull();
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels.Add(reel);
            }
        }
        // **********  LINE *********
        if (!CLine.isNull)
        {
            itemFound = false;
            for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines.Count; i++)
            {
                // Lines match on item ID and length, so spools of different length stay separate
                // entries.
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i].ID == CLine.ID && Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i].lenght == CLine.lenght)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i].amount += 1;
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].line.SetToNull();
                    itemFound = true;
                }
            }
            if (!itemFound)
            {
                // add line to inventory
                GameManager.PlayerData.CLines line = new GameManager.PlayerData.CLines();
                line.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].line);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].line.SetToNull();
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines.Add(line);
            }
        }

        // **********  FLOAT *********
        if (!CFloat.isNull)
        {
            itemFound = false;
            for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats.Count; i++)
            {
                // Floats and the parts after it match on item ID only; wear or length are not
                // compared.
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[i].ID == CFloat.ID)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[i].amount += 1;
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].ffloat.SetToNull();
                    itemFound = true;
                }
            }
            if (!itemFound)
            {
                // add float to inventory
                GameManager.PlayerData.CFloats ffloat = new GameManager.PlayerData.CFloats();
                ffloat.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].ffloat);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].ffloat.SetToNull();
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats.Add(ffloat);
            }
        }

        // **********  HOOK *********
        if (!CHook.isNull)
        {
            itemFound = false;
            for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks.Count; i++)
            {
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i].ID == CHook.ID)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i].amount += 1;
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].hook.SetToNull();
                    itemFound = true;
                }
            }

            if (!itemFound)
            {
                // add hook to inventory
                GameManager.PlayerData.CHooks hook = new GameManager.PlayerData.CHooks();
                hook.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].hook);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].hook.SetToNull();
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks.Add(hook);
            }
        }

        // **********  BAIT *********
        if (!CBait.isNull)
        {
            itemFound = false;
            for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits.Count; i++)
            {
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i].ID == CBait.ID)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i].amount += 1;
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].bait.SetToNull();
                    itemFound = true;
                }
            }

            if (!itemFound)
            {
                // add bait to inventory
                GameManager.PlayerData.CBaits bait = new GameManager.PlayerData.CBaits();
                bait.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].bait);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].bait.SetToNull();
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits.Add(bait);
            }
        }

        // **********  FEEDER *********
        if (!CFeeder.isNull)
        {
            itemFound = false;
            for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders.Count; i++)
            {
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders[i].ID == CFeeder.ID)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders[i].amount += 1;
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].feeder.SetToNull();
                    itemFound = true;
                }
            }

            if (!itemFound)
            {
                // add feeder to inventory
                GameManager.PlayerData.CFeeders feeder = new GameManager.PlayerData.CFeeders();
                feeder.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].feeder);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].feeder.SetToNull();
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders.Add(feeder);
            }
        }

        // **********  LEADER *********
        if (!CLeader.isNull)
        {
            itemFound = false;
            for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders.Count; i++)
            {
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[i].ID == CLeader.ID)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[i].amount += 1;
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].leader.SetToNull();
                    itemFound = true;
                }
            }

            if (!itemFound)
            {
                // add leader to inventory
                GameManager.PlayerData.CLeaders Leader = new GameManager.PlayerData.CLeaders();
                Leader.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].leader);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].leader.SetToNull();
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders.Add(Leader);
            }
        }

        // **********  WEIGHT *********
        if (!CWeight.isNull)
        {
            itemFound = false;
            for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights.Count; i++)
            {
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights[i].ID == CWeight.ID)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights[i].amount += 1;
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].weight.SetToNull();
                    itemFound = true;
                }
            }

            if (!itemFound)
            {
                // add weight to inventory
                GameManager.PlayerData.CWeights weight = new GameManager.PlayerData.CWeights();
                weight.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].weight);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].weight.SetToNull();
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights.Add(weight);
            }
        }

        // Set after all parts are returned: status Empty and method None, so the next
        // ShowRefreshItems starts the chain from an empty rod.
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].status = GameManager.PlayerData.CSlots.Status.Empty;
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].method = GameManager.PlayerData.CSlots.Method.None;
    }

    /// <summary>
    /// Reports whether the set of the held rod changed since Start. It returns false without a
    /// fishing scene or held rod, and otherwise compares each recorded value with the set now; the
    /// first difference returns true. The set is found through the rod's indexOfslot at call time.
    /// </summary>
    private bool CheckChangecInCurrentRodSlot()
    {
        if (FScriptsHandler.Instance == null)
            return false;
        if (!FScriptsHandler.Instance.m_PlayerMain.currentRod)
            return false;
        int indexOfSlot = FScriptsHandler.Instance.m_PlayerMain.currentRod.indexOfslot;
        // An indexOfSlot of -1 skips all comparisons and returns false.
        if (indexOfSlot != -1)
        {
            // Example: bait unique id 5 at open and 9 now returns true here-or-later on the first
            // differing field; all equal means false at the end.
            if (lastCurrentSlotRodUniqueId != Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfSlot].rod.uniqueId)
            {
                return true;
            }
            if (lastCurrentSlotRodWear != Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfSlot].rod.wear)
            {
                return true;
            }

            if (lastCurrentSlotReelUniqueId != Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfSlot].reel.uniqueId)
            {
                return true;
            }
            if (lastCurrentSlotReelWear != Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfSlot].reel.wear)
            {
                return true;
            }

            if (lastCurrentSlotLineUniqueId != Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfSlot].line.uniqueId)
            {
                return true;
            }

            if (lastCurrentSlotLeaderUniqueId != Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfSlot].leader.uniqueId)
            {
                return true;
            }

            if (lastCurrentSlotHookUniqueId != Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfSlot].hook.uniqueId)
            {
                return true;
            }

            if (lastCurrentSlotFloatUniqueId != Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfSlot].ffloat.uniqueId)
            {
                return true;
            }

            if (lastCurrentSlotFeederUniqueId != Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfSlot].feeder.uniqueId)
            {
                return true;
            }

            if (lastCurrentSlotBaitUniqueId != Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfSlot].bait.uniqueId)
            {
                return true;
            }

            if (lastCurrentSlotWeightUniqueId != Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfSlot].weight.uniqueId)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Shows a warning bar directly below a slot button, at the button's sibling index plus one.
    /// Example: button at sibling 3 gives the bar sibling 4. If the current bar already sits at
    /// that position it is kept and its text is not changed; otherwise the old bar gets the Hide
    /// trigger and a new bar is created with the text.
    /// </summary>
    private void ShowInfoSlotBar(int indexOfSlot, string textOfInfo)
    {
        int siblingIndex = slotButtons[indexOfSlot].transform.GetSiblingIndex() + 1;
        if (infoBarSlotAnim != null)
        {
            if (infoBarSlotAnim.transform.GetSiblingIndex() == siblingIndex)
            {
                return;
            }
            // The old bar is not destroyed here; it is only sent the Hide trigger and dropped from
            // the field.
            infoBarSlotAnim.GetComponent<Animator>().SetTrigger("Hide");
            infoBarSlotAnim = null;
        }
        // The bar is created under the buttons' common parent so its sibling index places it in
        // the same list as the buttons.
        infoBarSlotAnim = Instantiate(slotItemInfoBarPrefab, slotButtons[indexOfSlot].transform.parent);
        infoBarSlotAnim.transform.SetSiblingIndex(siblingIndex);
        infoBarSlotAnim.GetComponent<SlotInfoBarScript>().infoBarText.text = textOfInfo;
    }
    #endregion


    /// <summary>
    /// Deletes the pending item (itemtypeToDelete, uniqueIdItemToDelete) from inventory. The entry
    /// is found by unique id, its amount is lowered by GetGameItemAmount for its item ID, and it is
    /// removed when the amount drops to 0 or below. Matching popup rows are then destroyed or
    /// refreshed, and the pending id is cleared.
    /// </summary>
    public void DeleteItemConfirmYes()
    {
        if (uniqueIdItemToDelete == -1)
        {
            return;
        }

        int playerItemIndex = GameManager.Instance._playerData.GetPlayerItemIndexByUniqueId(itemtypeToDelete, uniqueIdItemToDelete);

        // amountToDelete is overwritten in every listed case; ItemId keeps the item ID for the row
        // refresh below.
        int amountToDelete = 1;
        int ItemId = 0;

        bool itemCleared = false;

        switch (itemtypeToDelete)
        {
            case GameManager.ItemType.Rod:
                // Example: entry amount 3 and GetGameItemAmount 1 leaves 2 and the entry stays;
                // entry amount 1 reaches 0 and the entry is removed with itemCleared set.
                amountToDelete = GameManager.Instance.GetGameItemAmount(itemtypeToDelete, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[playerItemIndex].ID);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[playerItemIndex].amount -= amountToDelete;
                ItemId = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[playerItemIndex].ID;
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[playerItemIndex].amount <= 0)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods.RemoveAt(playerItemIndex);
                    itemCleared = true;
                }
                break;
            case GameManager.ItemType.Reel:
                amountToDelete = GameManager.Instance.GetGameItemAmount(itemtypeToDelete, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[playerItemIndex].ID);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[playerItemIndex].amount -= amountToDelete;
                ItemId = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[playerItemIndex].ID;
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[playerItemIndex].amount <= 0)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels.RemoveAt(playerItemIndex);
                    itemCleared = true;
                }
                break;
            case GameManager.ItemType.Line:
                amountToDelete = GameManager.Instance.GetGameItemAmount(itemtypeToDelete, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[playerItemIndex].ID);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[playerItemIndex].amount -= amountToDelete;
                ItemId = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[playerItemIndex].ID;
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[playerItemIndex].amount <= 0)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines.RemoveAt(playerItemIndex);
                    itemCleared = true;
                }
                break;
            case GameManager.ItemType.Leader:
                amountToDelete = GameManager.Instance.GetGameItemAmount(itemtypeToDelete, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[playerItemIndex].ID);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[playerItemIndex].amount -= amountToDelete;
                ItemId = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[playerItemIndex].ID;
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[playerItemIndex].amount <= 0)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders.RemoveAt(playerItemIndex);
                    itemCleared = true;
                }
                break;
            case GameManager.ItemType.Float:
                amountToDelete = GameManager.Instance.GetGameItemAmount(itemtypeToDelete, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[playerItemIndex].ID);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[playerItemIndex].amount -= amountToDelete;
                ItemId = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[playerItemIndex].ID;
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[playerItemIndex].amount <= 0)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats.RemoveAt(playerItemIndex);
                    itemCleared = true;
                }
                break;
            case GameManager.ItemType.Feeder:
                amountToDelete = GameManager.Instance.GetGameItemAmount(itemtypeToDelete, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders[playerItemIndex].ID);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders[playerItemIndex].amount -= amountToDelete;
                ItemId = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders[playerItemIndex].ID;
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders[playerItemIndex].amount <= 0)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders.RemoveAt(playerItemIndex);
                    itemCleared = true;
                }
                break;
            // Groundbaits and accessories can be deleted here, even though a set has no place for
            // them.
            case GameManager.ItemType.Groundbaits:
                amountToDelete = GameManager.Instance.GetGameItemAmount(itemtypeToDelete, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerGroundbaits[playerItemIndex].ID);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerGroundbaits[playerItemIndex].amount -= amountToDelete;
                ItemId = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerGroundbaits[playerItemIndex].ID;
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerGroundbaits[playerItemIndex].amount <= 0)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerGroundbaits.RemoveAt(playerItemIndex);
                    itemCleared = true;
                }
                break;
            case GameManager.ItemType.Hook:
                amountToDelete = GameManager.Instance.GetGameItemAmount(itemtypeToDelete, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[playerItemIndex].ID);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[playerItemIndex].amount -= amountToDelete;
                ItemId = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[playerItemIndex].ID;
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[playerItemIndex].amount <= 0)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks.RemoveAt(playerItemIndex);
                    itemCleared = true;
                }
                break;
            case GameManager.ItemType.Weight:
                amountToDelete = GameManager.Instance.GetGameItemAmount(itemtypeToDelete, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights[playerItemIndex].ID);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights[playerItemIndex].amount -= amountToDelete;
                ItemId = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights[playerItemIndex].ID;
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights[playerItemIndex].amount <= 0)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights.RemoveAt(playerItemIndex);
                    itemCleared = true;
                }
                break;
            case GameManager.ItemType.Accesories:
                amountToDelete = GameManager.Instance.GetGameItemAmount(itemtypeToDelete, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[playerItemIndex].ID);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[playerItemIndex].amount -= amountToDelete;
                ItemId = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[playerItemIndex].ID;
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[playerItemIndex].amount <= 0)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories.RemoveAt(playerItemIndex);
                    itemCleared = true;
                }
                break;
            case GameManager.ItemType.Bait:
                amountToDelete = GameManager.Instance.GetGameItemAmount(itemtypeToDelete, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[playerItemIndex].ID);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[playerItemIndex].amount -= amountToDelete;
                ItemId = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[playerItemIndex].ID;
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[playerItemIndex].amount <= 0)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits.RemoveAt(playerItemIndex);
                    itemCleared = true;
                }
                break;

        }

        // Popup rows of the deleted item are found by type and unique id. A cleared item loses its
        // row and the popup re-sorts; otherwise the row is set up again with the item ID so it
        // shows the new amount.
        SlotItem[] allSlotsInUI = popupItemsContent.GetComponentsInChildren<SlotItem>();
        for (int i = 0; i < allSlotsInUI.Length; i++)
        {
            if (allSlotsInUI[i].itemType == itemtypeToDelete && allSlotsInUI[i].itemUniqueId == uniqueIdItemToDelete)
            {
                if (itemCleared)
                {
                    Destroy(allSlotsInUI[i].gameObject);
                    FindObjectOfType<EquipPopup>().RefreshSort();
                }
                else
                {
                    allSlotsInUI[i].Setup(itemtypeToDelete, ItemId, uniqueIdItemToDelete);
                }
            }
        }

        // Cleared after every run, so a second confirm without a new selection does nothing.
        uniqueIdItemToDelete = -1;
    }

    /// <summary>
    /// On closing over the fishing scene, flags reAssignRod when the in-use set changed, and shows
    /// the fishing canvas again that Start hid. Outside the fishing scene nothing happens.
    /// </summary>
    void OnDestroy()
    {
        if (FScriptsHandler.Instance != null)
        {
            // CheckChangecInCurrentRodSlot only reads data, so calling it for the log and again
            // for the test gives the same answer.
            Debug.Log("Close equipment: " + CheckChangecInCurrentRodSlot());
            if (CheckChangecInCurrentRodSlot())
            {
                FScriptsHandler.Instance.m_InventoryManager.reAssignRod = true;
            }
            FScriptsHandler.Instance.m_Canvas.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the rename popup for set id, which counts from 1: id 1 edits CustomNamesText[0]. The
    /// popup receives the id and the label it should update.
    /// </summary>
    public void ChangeSetName(int id)
    {
        GameObject setupName = (GameObject)Instantiate(setNmaePopUp, setNmaeTransform);
        SetNamePopUpItem gu = setupName.GetComponent<SetNamePopUpItem>();
        gu.SetID = id;
        gu.customNameText = CustomNamesText[id - 1];
    }

    #region search

    /// <summary>
    /// Rebuilds the popup inventory list for itemsDisplayType. It clears popupItems, collects the
    /// player's entries of that type (List.Contains drops repeats of the same object), and adds a
    /// row with a delete button for each. A query shorter than two characters lists all entries; a
    /// longer one keeps entries whose catalog name contains it, compared in upper case.
    /// </summary>
    public void searchRealtime()
    {
        GameManager.TruncateContainer(popupItems);

        switch (itemsDisplayType)
        {
            case GameManager.ItemType.Bait:
                // Example: "a" lists every bait; "wo" matches a catalog name containing "WO" in
                // upper case, whatever its original case.
                if (searchInputField.text.Length < 2)
                {
                    List<GameManager.PlayerData.CBaits> realCbaitRealtime = new List<GameManager.PlayerData.CBaits>();

                    for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits.Count; i++)
                    {
                        if (!realCbaitRealtime.Contains(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i]))
                        {
                            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i].amount = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i].amount;
                            realCbaitRealtime.Add(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i]);
                        }
                    }

                    for (int index = 0; index < realCbaitRealtime.Count; index++)
                    {
                        SlotItem slotItem = Instantiate(slotItemPrefab, popupItems).GetComponent<SlotItem>();
                        slotItem.currentSlotIndex = currentSlotIndex;
                        slotItem.bait = realCbaitRealtime[index];
                        slotItem.bait.amount = realCbaitRealtime[index].amount;
                        slotItem.isBaitNatural = false;
                        slotItem.itemType = GameManager.ItemType.Bait;
                        slotItem.deleteItemButton.gameObject.SetActive(true);

                        // The amount is appended to the stat text only when more than one is
                        // owned, here before SetupItem runs.
                        if (slotItem.bait.amount > 1) slotItem.itemStatText.text += "\nx " + (realCbaitRealtime[index].amount);

                        slotItem.SetupItem();
                    }
                }
                else
                {
                    List<GameManager.PlayerData.CBaits> realCbaitRealtime = new List<GameManager.PlayerData.CBaits>();

                    for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits.Count; i++)
                    {
                        if (!realCbaitRealtime.Contains(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i]))
                        {
                            realCbaitRealtime.Add(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i]);
                        }
                    }

                    for (int index = 0; index < realCbaitRealtime.Count; index++)
                    {
                        // Each entry's catalog name is fetched by item ID and upper-cased, as is
                        // the query, so the match ignores letter case.
                        if (GameManager.Instance.GetGameItemName(GameManager.ItemType.Bait, realCbaitRealtime[index].ID).ToUpper().Contains(searchInputField.text.ToUpper()))
                        {
                            SlotItem slotItem = Instantiate(slotItemPrefab, popupItems).GetComponent<SlotItem>();
                            slotItem.currentSlotIndex = currentSlotIndex;
                            slotItem.bait = realCbaitRealtime[index];
                            slotItem.bait.amount = realCbaitRealtime[index].amount;
                            slotItem.isBaitNatural = false;
                            slotItem.itemType = GameManager.ItemType.Bait;
                            slotItem.deleteItemButton.gameObject.SetActive(true);

                            if (slotItem.bait.amount > 1) slotItem.itemStatText.text += "\nx " + (realCbaitRealtime[index].amount);

                            slotItem.SetupItem();
                        }
                    }
                }

                break;

            case GameManager.ItemType.Reel:
                if (searchInputField.text.Length < 2)
                {
                    List<GameManager.PlayerData.CReels> realCreelRealtime = new List<GameManager.PlayerData.CReels>();

                    for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels.Count; i++)
                    {
                        if (!realCreelRealtime.Contains(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i]))
                        {
                            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i].amount = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i].amount;
                            realCreelRealtime.Add(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i]);
                        }
                    }

                    for (int index = 0; index < realCreelRealtime.Count; index++)
                    {
                        SlotItem slotItem = Instantiate(slotItemPrefab, popupItems).GetComponent<SlotItem>();
                        slotItem.currentSlotIndex = currentSlotIndex;
                        slotItem.reel = realCreelRealtime[index];
                        slotItem.reel.amount = realCreelRealtime[index].amount;
                        slotItem.isBaitNatural = false;
                        slotItem.itemType = GameManager.ItemType.Reel;
                        slotItem.deleteItemButton.gameObject.SetActive(true);

                        // Reel rows follow the bait pattern: amount text added before SetupItem
                        // when more than one is owned.
                        if (slotItem.reel.amount > 1) slotItem.itemStatText.text += "\nx " + (realCreelRealtime[index].amount);

                        slotItem.SetupItem();
                    }
                }
                else
                {
                    List<GameManager.PlayerData.CReels> realCreelRealtime = new List<GameManager.PlayerData.CReels>();

                    for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels.Count; i++)
                    {
                        if (!realCreelRealtime.Contains(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i]))
                        {
                            realCreelRealtime.Add(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i]);
                        }
                    }

                    for (int index = 0; index < realCreelRealtime.Count; index++)
                    {
                        if (GameManager.Instance.GetGameItemName(GameManager.ItemType.Reel, realCreelRealtime[index].ID).ToUpper().Contains(searchInputField.text.ToUpper()))
                        {
                            SlotItem slotItem = Instantiate(slotItemPrefab, popupItems).GetComponent<SlotItem>();
                            slotItem.currentSlotIndex = currentSlotIndex;
                            slotItem.reel = realCreelRealtime[index];
                            slotItem.reel.amount = realCreelRealtime[index].amount;
                            slotItem.isBaitNatural = false;
                            slotItem.itemType = GameManager.ItemType.Reel;
                            slotItem.deleteItemButton.gameObject.SetActive(true);

                            if (slotItem.reel.amount > 1) slotItem.itemStatText.text += "\nx " + (realCreelRealtime[index].amount);

                            slotItem.SetupItem();
                        }
                    }
                }

                break;

            case GameManager.ItemType.Weight:
                if (searchInputField.text.Length < 2)
                {
                    List<GameManager.PlayerData.CWeights> realCweightRealtime = new List<GameManager.PlayerData.CWeights>();

                    for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights.Count; i++)
                    {
                        if (!realCweightRealtime.Contains(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights[i]))
                        {
                            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights[i].amount = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights[i].amount;
                            realCweightRealtime.Add(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights[i]);
                        }
                    }

                    for (int index = 0; index < realCweightRealtime.Count; index++)
                    {
                        SlotItem slotItem = Instantiate(slotItemPrefab, popupItems).GetComponent<SlotItem>();
                        slotItem.currentSlotIndex = currentSlotIndex;
                        slotItem.weight = realCweightRealtime[index];
                        slotItem.weight.amount = realCweightRealtime[index].amount;
                        slotItem.isBaitNatural = false;
                        slotItem.itemType = GameManager.ItemType.Weight;
                        slotItem.deleteItemButton.gameObject.SetActive(true);
                        // Weight rows run SetupItem first, then replace the stat text with the
                        // catalog weight in whole grams plus the amount, only when more than one
                        // is owned. Example: catalog weight 12.6 and amount 3 gives "13g" then "x
                        // 3" on the next line.
                        slotItem.SetupItem();

                        int gameItemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Weight, realCweightRealtime[index].ID);

                        if (slotItem.weight.amount > 1)
                        {
                            slotItem.itemStatText.text = GameManager.Instance.gameWeights[gameItemIndex].weight.ToString("F0") + "g" + "\nx " + (realCweightRealtime[index].amount);
                        }
                    }
                }
                else
                {
                    List<GameManager.PlayerData.CWeights> realCweightRealtime = new List<GameManager.PlayerData.CWeights>();

                    for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights.Count; i++)
                    {
                        if (!realCweightRealtime.Contains(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights[i]))
                        {
                            realCweightRealtime.Add(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights[i]);
                        }
                    }

                    for (int index = 0; index < realCweightRealtime.Count; index++)
                    {
                        if (GameManager.Instance.GetGameItemName(GameManager.ItemType.Weight, realCweightRealtime[index].ID).ToUpper().Contains(searchInputField.text.ToUpper()))
                        {
                            SlotItem slotItem = Instantiate(slotItemPrefab, popupItems).GetComponent<SlotItem>();
                            slotItem.currentSlotIndex = currentSlotIndex;
                            slotItem.weight = realCweightRealtime[index];
                            slotItem.weight.amount = realCweightRealtime[index].amount;
                            slotItem.isBaitNatural = false;
                            slotItem.itemType = GameManager.ItemType.Weight;
                            slotItem.deleteItemButton.gameObject.SetActive(true);
                            slotItem.SetupItem();

                            int gameItemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Weight, realCweightRealtime[index].ID);

                            if (slotItem.weight.amount > 1)
                            {
                                slotItem.itemStatText.text = GameManager.Instance.gameWeights[gameItemIndex].weight.ToString("F0") + "g" + "\nx " + (realCweightRealtime[index].amount);
                            }

                        }
                    }
                }

                break;

            case GameManager.ItemType.Leader:
                if (searchInputField.text.Length < 2)
                {
                    List<GameManager.PlayerData.CLeaders> realCleaderRealtime = new List<GameManager.PlayerData.CLeaders>();

                    for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders.Count; i++)
                    {
                        if (!realCleaderRealtime.Contains(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[i]))
                        {
                            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[i].amount = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[i].amount;
                            realCleaderRealtime.Add(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[i]);
                        }
                    }

                    for (int index = 0; index < realCleaderRealtime.Count; index++)
                    {
                        SlotItem slotItem = Instantiate(slotItemPrefab, popupItems).GetComponent<SlotItem>();
                        slotItem.currentSlotIndex = currentSlotIndex;
                        slotItem.leader = realCleaderRealtime[index];
                        slotItem.leader.amount = realCleaderRealtime[index].amount;
                        slotItem.isBaitNatural = false;
                        slotItem.itemType = GameManager.ItemType.Leader;
                        slotItem.deleteItemButton.gameObject.SetActive(true);

                        // Leader rows follow the bait pattern for the amount text.
                        if (slotItem.leader.amount > 1) slotItem.itemStatText.text += "\nx " + (realCleaderRealtime[index].amount);

                        slotItem.SetupItem();
                    }
                }
                else
                {
                    List<GameManager.PlayerData.CLeaders> realCleaderRealtime = new List<GameManager.PlayerData.CLeaders>();

                    for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders.Count; i++)
                    {
                        if (!realCleaderRealtime.Contains(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[i]))
                        {
                            realCleaderRealtime.Add(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[i]);
                        }
                    }

                    for (int index = 0; index < realCleaderRealtime.Count; index++)
                    {
                        if (GameManager.Instance.GetGameItemName(GameManager.ItemType.Leader, realCleaderRealtime[index].ID).ToUpper().Contains(searchInputField.text.ToUpper()))
                        {
                            SlotItem slotItem = Instantiate(slotItemPrefab, popupItems).GetComponent<SlotItem>();
                            slotItem.currentSlotIndex = currentSlotIndex;
                            slotItem.leader = realCleaderRealtime[index];
                            slotItem.leader.amount = realCleaderRealtime[index].amount;
                            slotItem.isBaitNatural = false;
                            slotItem.itemType = GameManager.ItemType.Leader;
                            slotItem.deleteItemButton.gameObject.SetActive(true);

                            if (slotItem.leader.amount > 1) slotItem.itemStatText.text += "\nx " + (realCleaderRealtime[index].amount);

                            slotItem.SetupItem();
                        }
                    }
                }

                break;

            case GameManager.ItemType.Line:
                if (searchInputField.text.Length < 2)
                {
                    List<GameManager.PlayerData.CLines> realClineRealtime = new List<GameManager.PlayerData.CLines>();

                    for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines.Count; i++)
                    {
                        if (!realClineRealtime.Contains(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i]))
                        {
                            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i].amount = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i].amount;
                            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i].lenght = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i].lenght;
                            realClineRealtime.Add(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i]);
                        }
                    }

                    for (int index = 0; index < realClineRealtime.Count; index++)
                    {
                        SlotItem slotItem = Instantiate(slotItemPrefab, popupItems).GetComponent<SlotItem>();
                        slotItem.currentSlotIndex = currentSlotIndex;
                        slotItem.line = realClineRealtime[index];
                        slotItem.line.amount = realClineRealtime[index].amount;
                        slotItem.line.lenght = realClineRealtime[index].lenght;
                        slotItem.isBaitNatural = false;
                        slotItem.itemType = GameManager.ItemType.Line;
                        slotItem.deleteItemButton.gameObject.SetActive(true);
                        // Line rows always replace the stat text after SetupItem: line strength
                        // through ConvertWeight, then the owned length through
                        // ConvertLenghtWithUnit with no decimals.
                        slotItem.SetupItem();

                        // Catalog index found by item ID; it indexes gameLines, so the line's ID
                        // must exist in the catalog.
                        int gameItemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Line, realClineRealtime[index].ID);

                        slotItem.itemStatText.text = GameManager.Instance.ConvertWeight(GameManager.Instance.gameLines[gameItemIndex].strength);
                        slotItem.itemStatText.text += "\n" + GameManager.Instance.ConvertLenghtWithUnit(realClineRealtime[index].lenght, "F0");
                    }

                }
                else
                {
                    List<GameManager.PlayerData.CLines> realClineRealtime = new List<GameManager.PlayerData.CLines>();

                    for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines.Count; i++)
                    {
                        if (!realClineRealtime.Contains(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i]))
                        {
                            realClineRealtime.Add(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i]);
                        }
                    }

                    for (int index = 0; index < realClineRealtime.Count; index++)
                    {
                        if (GameManager.Instance.GetGameItemName(GameManager.ItemType.Line, realClineRealtime[index].ID).ToUpper().Contains(searchInputField.text.ToUpper()))
                        {
                            SlotItem slotItem = Instantiate(slotItemPrefab, popupItems).GetComponent<SlotItem>();
                            slotItem.currentSlotIndex = currentSlotIndex;
                            slotItem.line = realClineRealtime[index];
                            slotItem.line.amount = realClineRealtime[index].amount;
                            slotItem.line.lenght = realClineRealtime[index].lenght;
                            slotItem.isBaitNatural = false;
                            slotItem.itemType = GameManager.ItemType.Line;
                            slotItem.deleteItemButton.gameObject.SetActive(true);
                            slotItem.SetupItem();

                            int gameItemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Line, realClineRealtime[index].ID);

                            slotItem.itemStatText.text = GameManager.Instance.ConvertWeight(GameManager.Instance.gameLines[gameItemIndex].strength);
                            slotItem.itemStatText.text += "\n" + GameManager.Instance.ConvertLenghtWithUnit(realClineRealtime[index].lenght, "F0");
                        }
                    }
                }

                break;

            case GameManager.ItemType.Hook:
                if (searchInputField.text.Length < 2)
                {
                    List<GameManager.PlayerData.CHooks> realChookRealtime = new List<GameManager.PlayerData.CHooks>();

                    for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks.Count; i++)
                    {
                        if (!realChookRealtime.Contains(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i]))
                        {
                            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i].amount = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i].amount;
                            realChookRealtime.Add(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i]);
                        }
                    }

                    for (int index = 0; index < realChookRealtime.Count; index++)
                    {
                        SlotItem slotItem = Instantiate(slotItemPrefab, popupItems).GetComponent<SlotItem>();
                        slotItem.currentSlotIndex = currentSlotIndex;
                        slotItem.hook = realChookRealtime[index];
                        slotItem.hook.amount = realChookRealtime[index].amount;
                        slotItem.isBaitNatural = false;
                        slotItem.itemType = GameManager.ItemType.Hook;
                        slotItem.deleteItemButton.gameObject.SetActive(true);
                        // Hook rows replace the stat text with the catalog size text after
                        // SetupItem.
                        slotItem.SetupItem();

                        int gameItemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Hook, realChookRealtime[index].ID);
                        slotItem.itemStatText.text = GameManager.Instance.gameHooks[gameItemIndex].GetSizetext();
                    }
                }
                else
                {
                    List<GameManager.PlayerData.CHooks> realChookRealtime = new List<GameManager.PlayerData.CHooks>();

                    for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks.Count; i++)
                    {
                        if (!realChookRealtime.Contains(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i]))
                        {
                            realChookRealtime.Add(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i]);
                        }
                    }

                    for (int index = 0; index < realChookRealtime.Count; index++)
                    {
                        if (GameManager.Instance.GetGameItemName(GameManager.ItemType.Hook, realChookRealtime[index].ID).ToUpper().Contains(searchInputField.text.ToUpper()))
                        {
                            SlotItem slotItem = Instantiate(slotItemPrefab, popupItems).GetComponent<SlotItem>();
                            slotItem.currentSlotIndex = currentSlotIndex;
                            slotItem.hook = realChookRealtime[index];
                            slotItem.hook.amount = realChookRealtime[index].amount;
                            slotItem.isBaitNatural = false;
                            slotItem.itemType = GameManager.ItemType.Hook;
                            slotItem.deleteItemButton.gameObject.SetActive(true);
                            slotItem.SetupItem();

                            int gameItemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Hook, realChookRealtime[index].ID);
                            slotItem.itemStatText.text = GameManager.Instance.gameHooks[gameItemIndex].GetSizetext();
                        }
                    }
                }

                // bring match Hook type when search
                if (searchInputField.text.StartsWith("#") && searchInputField.text.Length >= 2)
                {
                    // A query starting with "#" and at least two characters long also lists the
                    // hooks whose size text contains it, as the shop's size search does.
                    List<GameManager.PlayerData.CHooks> realChookRealtime = new List<GameManager.PlayerData.CHooks>();

                    // The size pass adds rows after the name-matched rows; it compares the catalog
                    // size text as is against the upper-cased query.
                    for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks.Count; i++)
                    {
                        if (!realChookRealtime.Contains(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i]))
                        {
                            realChookRealtime.Add(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i]);
                        }
                    }

                    for (int index = 0; index < realChookRealtime.Count; index++)
                    {
                        if (GameManager.Instance.gameHooks[GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Hook, realChookRealtime[index].ID)].GetSizetext().Contains(searchInputField.text.ToUpper()))
                        {
                            SlotItem slotItem = Instantiate(slotItemPrefab, popupItems).GetComponent<SlotItem>();
                            slotItem.currentSlotIndex = currentSlotIndex;
                            slotItem.hook = realChookRealtime[index];
                            slotItem.hook.amount = realChookRealtime[index].amount;
                            slotItem.isBaitNatural = false;
                            slotItem.itemType = GameManager.ItemType.Hook;
                            slotItem.deleteItemButton.gameObject.SetActive(true);
                            slotItem.SetupItem();

                            int gameItemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Hook, realChookRealtime[index].ID);
                            slotItem.itemStatText.text = GameManager.Instance.gameHooks[gameItemIndex].GetSizetext();
                        }
                    }
                }

                break;

            case GameManager.ItemType.Float:
                if (searchInputField.text.Length < 2)
                {
                    List<GameManager.PlayerData.CFloats> realCfloatRealtime = new List<GameManager.PlayerData.CFloats>();

                    for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats.Count; i++)
                    {
                        if (!realCfloatRealtime.Contains(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[i]))
                        {
                            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[i].amount = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[i].amount;
                            realCfloatRealtime.Add(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[i]);
                        }
                    }

                    for (int index = 0; index < realCfloatRealtime.Count; index++)
                    {
                        SlotItem slotItem = Instantiate(slotItemPrefab, popupItems).GetComponent<SlotItem>();
                        slotItem.currentSlotIndex = currentSlotIndex;
                        slotItem.ffloat = realCfloatRealtime[index];
                        slotItem.ffloat.amount = realCfloatRealtime[index].amount;
                        slotItem.isBaitNatural = false;
                        slotItem.itemType = GameManager.ItemType.Float;
                        slotItem.deleteItemButton.gameObject.SetActive(true);
                        slotItem.SetupItem();

                        int gameItemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Float, realCfloatRealtime[index].ID);
                        // Float rows show the catalog displacement in whole grams after SetupItem.
                        slotItem.itemStatText.text = GameManager.Instance.gameFloats[gameItemIndex].displacement.ToString("F0") + "g";
                    }
                }
                else
                {
                    List<GameManager.PlayerData.CFloats> realCfloatRealtime = new List<GameManager.PlayerData.CFloats>();

                    for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats.Count; i++)
                    {
                        if (!realCfloatRealtime.Contains(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[i]))
                        {
                            realCfloatRealtime.Add(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[i]);
                        }
                    }

                    for (int index = 0; index < realCfloatRealtime.Count; index++)
                    {
                        if (GameManager.Instance.GetGameItemName(GameManager.ItemType.Float, realCfloatRealtime[index].ID).ToUpper().Contains(searchInputField.text.ToUpper()))
                        {
                            SlotItem slotItem = Instantiate(slotItemPrefab, popupItems).GetComponent<SlotItem>();
                            slotItem.currentSlotIndex = currentSlotIndex;
                            slotItem.ffloat = realCfloatRealtime[index];
                            slotItem.ffloat.amount = realCfloatRealtime[index].amount;
                            slotItem.isBaitNatural = false;
                            slotItem.itemType = GameManager.ItemType.Float;
                            slotItem.deleteItemButton.gameObject.SetActive(true);
                            slotItem.SetupItem();

                            int gameItemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Float, realCfloatRealtime[index].ID);
                            slotItem.itemStatText.text = GameManager.Instance.gameFloats[gameItemIndex].displacement.ToString("F0") + "g";
                        }
                    }
                }

                break;

            case GameManager.ItemType.Feeder:
                if (searchInputField.text.Length < 2)
                {
                    List<GameManager.PlayerData.CFeeders> realCfeederRealtime = new List<GameManager.PlayerData.CFeeders>();

                    for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders.Count; i++)
                    {
                        if (!realCfeederRealtime.Contains(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders[i]))
                        {
                            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders[i].amount = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders[i].amount;
                            realCfeederRealtime.Add(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders[i]);
                        }
                    }

                    for (int index = 0; index < realCfeederRealtime.Count; index++)
                    {
                        SlotItem slotItem = Instantiate(slotItemPrefab, popupItems).GetComponent<SlotItem>();
                        slotItem.currentSlotIndex = currentSlotIndex;
                        slotItem.feeder = realCfeederRealtime[index];
                        slotItem.feeder.amount = realCfeederRealtime[index].amount;
                        slotItem.isBaitNatural = false;
                        slotItem.itemType = GameManager.ItemType.Feeder;
                        slotItem.deleteItemButton.gameObject.SetActive(true);
                        slotItem.SetupItem();

                        int gameItemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Feeder, realCfeederRealtime[index].ID);
                        // Feeder rows show the catalog weight in whole grams after SetupItem.
                        slotItem.itemStatText.text = GameManager.Instance.gameFeeders[gameItemIndex].weight.ToString("F0") + "g";
                    }
                }
                else
                {
                    List<GameManager.PlayerData.CFeeders> realCfeederRealtime = new List<GameManager.PlayerData.CFeeders>();

                    for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders.Count; i++)
                    {
                        if (!realCfeederRealtime.Contains(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders[i]))
                        {
                            realCfeederRealtime.Add(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders[i]);
                        }
                    }

                    for (int index = 0; index < realCfeederRealtime.Count; index++)
                    {
                        if (GameManager.Instance.GetGameItemName(GameManager.ItemType.Feeder, realCfeederRealtime[index].ID).ToUpper().Contains(searchInputField.text.ToUpper()))
                        {
                            SlotItem slotItem = Instantiate(slotItemPrefab, popupItems).GetComponent<SlotItem>();
                            slotItem.currentSlotIndex = currentSlotIndex;
                            slotItem.feeder = realCfeederRealtime[index];
                            slotItem.feeder.amount = realCfeederRealtime[index].amount;
                            slotItem.isBaitNatural = false;
                            slotItem.itemType = GameManager.ItemType.Feeder;
                            slotItem.deleteItemButton.gameObject.SetActive(true);
                            slotItem.SetupItem();

                            int gameItemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Feeder, realCfeederRealtime[index].ID);
                            slotItem.itemStatText.text = GameManager.Instance.gameFeeders[gameItemIndex].weight.ToString("F0") + "g";
                        }
                    }
                }

                break;

            case GameManager.ItemType.Rod:
                if (searchInputField.text.Length < 2)
                {
                    List<GameManager.PlayerData.CRods> realCrodRealtime = new List<GameManager.PlayerData.CRods>();

                    for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods.Count; i++)
                    {
                        if (!realCrodRealtime.Contains(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i]))
                        {
                            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].amount = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].amount;
                            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].status = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].status;
                            realCrodRealtime.Add(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i]);
                        }
                    }

                    for (int index = 0; index < realCrodRealtime.Count; index++)
                    {
                        SlotItem slotItem = Instantiate(slotItemPrefab, popupItems).GetComponent<SlotItem>();
                        slotItem.currentSlotIndex = currentSlotIndex;
                        slotItem.rod = realCrodRealtime[index];
                        slotItem.rod.amount = realCrodRealtime[index].amount;
                        slotItem.isBaitNatural = false;
                        slotItem.itemType = GameManager.ItemType.Rod;
                        slotItem.deleteItemButton.gameObject.SetActive(true);
                        slotItem.SetupItem();

                        // Rod catalog length is a string: commas become dots and it is parsed with
                        // the invariant culture, so "3,60" and "3.60" both give 3.6, shown with
                        // two decimals. If parsing fails, the stat text keeps what SetupItem wrote
                        // and the strength line is appended to it.
                        int gameItemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Rod, realCrodRealtime[index].ID);

                        if (float.TryParse(GameManager.Instance.gameRods[gameItemIndex].length.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out float parseLenght))
                        {
                            slotItem.itemStatText.text = GameManager.Instance.ConvertLenghtWithUnit(parseLenght, "F2");
                        }
                        // Strength is appended on a new line in both parse outcomes.
                        slotItem.itemStatText.text += "\n" + GameManager.Instance.ConvertWeight(GameManager.Instance.gameRods[gameItemIndex].strength);
                    }
                }
                else
                {
                    List<GameManager.PlayerData.CRods> realCrodRealtime = new List<GameManager.PlayerData.CRods>();

                    for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods.Count; i++)
                    {
                        if (!realCrodRealtime.Contains(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i]))
                        {
                            realCrodRealtime.Add(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i]);
                        }
                    }

                    for (int index = 0; index < realCrodRealtime.Count; index++)
                    {
                        if (GameManager.Instance.GetGameItemName(GameManager.ItemType.Rod, realCrodRealtime[index].ID).ToUpper().Contains(searchInputField.text.ToUpper()))
                        {
                            SlotItem slotItem = Instantiate(slotItemPrefab, popupItems).GetComponent<SlotItem>();
                            slotItem.currentSlotIndex = currentSlotIndex;
                            slotItem.rod = realCrodRealtime[index];
                            slotItem.rod.amount = realCrodRealtime[index].amount;
                            slotItem.isBaitNatural = false;
                            slotItem.itemType = GameManager.ItemType.Rod;
                            slotItem.deleteItemButton.gameObject.SetActive(true);
                            slotItem.SetupItem();

                            int gameItemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Rod, realCrodRealtime[index].ID);

                            if (float.TryParse(GameManager.Instance.gameRods[gameItemIndex].length.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out float parseLenght))
                            {
                                slotItem.itemStatText.text = GameManager.Instance.ConvertLenghtWithUnit(parseLenght, "F2");
                            }
                            slotItem.itemStatText.text += "\n" + GameManager.Instance.ConvertWeight(GameManager.Instance.gameRods[gameItemIndex].strength);
                        }
                    }
                }

                break;

            case GameManager.ItemType.Accesories:
                // Accessory rows are filled by hand: set index 0, catalog index and unique id set
                // directly, icon and name taken from the catalog after SetupItem, and the stat
                // text cleared. Rows of other types do not get gameItemIndex here, so the sort
                // comparers rely on SetupItem for it.
                if (searchInputField.text.Length < 2) // no search
                {
                    List<GameManager.PlayerData.CAccesories> realAccesoryList = new List<GameManager.PlayerData.CAccesories>();

                    for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories.Count; i++)
                    {
                        if (!realAccesoryList.Contains(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[i]))
                        {
                            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[i].amount = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[i].amount;
                            realAccesoryList.Add(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[i]);
                        }
                    }

                    for (int index = 0; index < realAccesoryList.Count; index++)
                    {
                        SlotItem slotItem = Instantiate(slotItemPrefab, popupItems).GetComponent<SlotItem>();
                        slotItem.isBaitNatural = false;
                        slotItem.currentSlotIndex = 0;
                        // gameItemIndex indexes gameAccesories just below, so the accessory ID
                        // must exist in the catalog.
                        slotItem.gameItemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Accesories, realAccesoryList[index].ID);
                        slotItem.itemUniqueId = realAccesoryList[index].uniqueId;
                        slotItem.itemType = GameManager.ItemType.Accesories;
                        slotItem.deleteItemButton.gameObject.SetActive(true);

                        slotItem.SetupItem();
                        slotItem.itemIconImage.sprite = GameManager.Instance.gameAccesories[slotItem.gameItemIndex].GetIconImage();
                        slotItem.itemNameText.text = GameManager.Instance.gameAccesories[slotItem.gameItemIndex].GetName();
                        slotItem.itemStatText.text = "";
                    }
                }
                else
                {
                    List<GameManager.PlayerData.CAccesories> realAccesoryList = new List<GameManager.PlayerData.CAccesories>();

                    for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories.Count; i++)
                    {
                        if (!realAccesoryList.Contains(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[i]))
                        {
                            realAccesoryList.Add(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[i]);
                        }
                    }

                    for (int index = 0; index < realAccesoryList.Count; index++)
                    {
                        if (GameManager.Instance.GetGameItemName(GameManager.ItemType.Accesories, realAccesoryList[index].ID).ToUpper().Contains(searchInputField.text.ToUpper()))
                        {
                            SlotItem slotItem = Instantiate(slotItemPrefab, popupItems).GetComponent<SlotItem>();
                            slotItem.isBaitNatural = false;
                            slotItem.currentSlotIndex = 0;
                            slotItem.gameItemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Accesories, realAccesoryList[index].ID);
                            slotItem.itemUniqueId = realAccesoryList[index].uniqueId;
                            slotItem.itemType = GameManager.ItemType.Accesories;
                            slotItem.deleteItemButton.gameObject.SetActive(true);

                            slotItem.SetupItem();
                            slotItem.itemIconImage.sprite = GameManager.Instance.gameAccesories[slotItem.gameItemIndex].GetIconImage();
                            slotItem.itemNameText.text = GameManager.Instance.gameAccesories[slotItem.gameItemIndex].GetName();
                            slotItem.itemStatText.text = "";
                        }
                    }
                }

                break;
        }
    }
    #endregion

    #region Sort

    /// <summary>
    /// Dropdown handler: stores the chosen option and applies it to the popup rows.
    /// </summary>
    public void OnChangeSort()
    {
        dropdownIndex = sortDropdown.value;
        SortFilter(dropdownIndex);
    }

    /// <summary>
    /// Reorders the active popup rows under popupItems. Option 0 hands the date order to
    /// EquipPopup.RefreshSort and returns; 1 sorts by level and 2 by name, and 3 (strength) is
    /// accepted only for rods, reels, lines and leaders. The sorted order is then applied by
    /// setting each row's sibling index.
    /// </summary>
    private void SortFilter(int indexSort)
    {
        List<SlotItem> list = new List<SlotItem>();

        // GetComponentsInChildren without an argument skips inactive objects, so hidden rows are
        // not reordered.
        list.AddRange(popupItems.GetComponentsInChildren<SlotItem>());

        if (itemsDisplayType == GameManager.ItemType.Rod || itemsDisplayType == GameManager.ItemType.Reel || itemsDisplayType == GameManager.ItemType.Line || itemsDisplayType == GameManager.ItemType.Leader)
        {
            switch (indexSort)
            {
                case 0:
                    popupItemsContent.GetComponent<EquipPopup>().RefreshSort();
                    return;
                case 1:
                    // List.Sort is not stable, so rows with equal level or name may swap places
                    // between sorts.
                    list.Sort(CompareListByLevel);
                    break;
                case 2:
                    list.Sort(CompareListByName);
                    break;
                case 3:
                    list.Sort(CompareListByStrength);
                    break;
            }
        }
        else
        {
            switch (indexSort)
            {
                case 0:
                    popupItemsContent.GetComponent<EquipPopup>().RefreshSort();
                    return;
                case 1:
                    list.Sort(CompareListByLevel);
                    break;
                case 2:
                    list.Sort(CompareListByName);
                    break;
            }
        }

        // Sibling index j puts row j at position j under its parent, so the visible order follows
        // the sorted list.
        for (int j = 0; j < list.Count; j++)
            list[j].transform.SetSiblingIndex(j);
    }

    /// <summary>
    /// Orders by the name text shown on each row, using string.CompareTo, which compares with the
    /// current culture's rules.
    /// </summary>
    private int CompareListByName(SlotItem i1, SlotItem i2)
    {
        return i1.itemNameText.text.CompareTo(i2.itemNameText.text);
    }

    /// <summary>
    /// Orders by catalog strength of the item type shown, ascending; types other than rod, reel,
    /// line and leader compare as equal (0).
    /// </summary>
    private int CompareListByStrength(SlotItem i1, SlotItem i2)
    {
        switch (itemsDisplayType)
        {
            case GameManager.ItemType.Rod:
                return GameManager.Instance.gameRods[i1.gameItemIndex].strength.CompareTo(GameManager.Instance.gameRods[i2.gameItemIndex].strength);
            case GameManager.ItemType.Reel:
                return GameManager.Instance.gameReels[i1.gameItemIndex].strength.CompareTo(GameManager.Instance.gameReels[i2.gameItemIndex].strength);
            case GameManager.ItemType.Line:
                return GameManager.Instance.gameLines[i1.gameItemIndex].strength.CompareTo(GameManager.Instance.gameLines[i2.gameItemIndex].strength);
            case GameManager.ItemType.Leader:
                return GameManager.Instance.gameLeaders[i1.gameItemIndex].strength.CompareTo(GameManager.Instance.gameLeaders[i2.gameItemIndex].strength);
            default:
                return 0;
        }
    }

    /// <summary>
    /// Orders by catalog level, ascending, looking each row up by its gameItemIndex in the catalog
    /// list of the shown type.
    /// </summary>
    private int CompareListByLevel(SlotItem i1, SlotItem i2)
    {
        switch (itemsDisplayType)
        {
            case GameManager.ItemType.Bait:
                return GameManager.Instance.gameBaits[i1.gameItemIndex].Level.CompareTo(GameManager.Instance.gameBaits[i2.gameItemIndex].Level);
            case GameManager.ItemType.Reel:
                return GameManager.Instance.gameReels[i1.gameItemIndex].Level.CompareTo(GameManager.Instance.gameReels[i2.gameItemIndex].Level);
            case GameManager.ItemType.Rod:
                return GameManager.Instance.gameRods[i1.gameItemIndex].Level.CompareTo(GameManager.Instance.gameRods[i2.gameItemIndex].Level);
            case GameManager.ItemType.Line:
                return GameManager.Instance.gameLines[i1.gameItemIndex].Level.CompareTo(GameManager.Instance.gameLines[i2.gameItemIndex].Level);
            case GameManager.ItemType.Weight:
                return GameManager.Instance.gameWeights[i1.gameItemIndex].Level.CompareTo(GameManager.Instance.gameWeights[i2.gameItemIndex].Level);
            case GameManager.ItemType.Leader:
                return GameManager.Instance.gameLeaders[i1.gameItemIndex].Level.CompareTo(GameManager.Instance.gameLeaders[i2.gameItemIndex].Level);
            case GameManager.ItemType.Hook:
                return GameManager.Instance.gameHooks[i1.gameItemIndex].Level.CompareTo(GameManager.Instance.gameHooks[i2.gameItemIndex].Level);
            case GameManager.ItemType.Feeder:
                return GameManager.Instance.gameFeeders[i1.gameItemIndex].Level.CompareTo(GameManager.Instance.gameFeeders[i2.gameItemIndex].Level);
            case GameManager.ItemType.Float:
                return GameManager.Instance.gameFloats[i1.gameItemIndex].Level.CompareTo(GameManager.Instance.gameFloats[i2.gameItemIndex].Level);
            case GameManager.ItemType.Accesories:
                return GameManager.Instance.gameAccesories[i1.gameItemIndex].Level.CompareTo(GameManager.Instance.gameAccesories[i2.gameItemIndex].Level);
            default:
                return -1;
        }
    }
    #endregion

    /// <summary>
    /// Rebuilds the sort dropdown with three localized options in the order date, level, name,
    /// matching SortFilter's cases 0, 1 and 2. Both the stored list and the dropdown are cleared
    /// first, so repeated calls leave exactly three options.
    /// </summary>
    public void BuildDropDown()
    {
        dropDownOptions.Clear();
        sortDropdown.ClearOptions();
        Dropdown.OptionData sortByDate = new Dropdown.OptionData();
        sortByDate.text = LanguageManager.Instance.GetText("SORT_BY_DATE");
        Dropdown.OptionData sortByLevel = new Dropdown.OptionData();
        sortByLevel.text = LanguageManager.Instance.GetText("SORT_BY_LEVEL");
        Dropdown.OptionData sortByName = new Dropdown.OptionData();
        sortByName.text = LanguageManager.Instance.GetText("SORT_BY_NAME");
        dropDownOptions.Add(sortByDate);
        dropDownOptions.Add(sortByLevel);
        dropDownOptions.Add(sortByName);
        sortDropdown.AddOptions(dropDownOptions);
    }
}

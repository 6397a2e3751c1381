/*
 * Runs the equipment pop-up for one gear category of one equipment slot. It lists the player's
 * owned items of that category plus the item currently in the slot, shows a detail panel for the
 * clicked row, and moves items between the inventory lists and the slot. The category comes from
 * itemType and the listed slot from currentSlotindex; OnEnable finds the EquipmentManager, which
 * later calls need for the row prefab, the active slot index and the message canvas. A click goes
 * through SelectItem or SelectItemAccesory, which record currentItemSelected and call
 * ShowItemDetails. Equip, Repair and UnEquipButton then act on that selection by editing the
 * current player data from SaveDataManager, and each path ends by rebuilding the list or closing
 * the pop-up.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class EquipPopup : MonoBehaviour
{
/// <summary>
/// Raised at the very start of Equip, before any check or change. It therefore fires even when a
/// reel is refused or no inventory entry matches. Subscribers get no arguments and must read the
/// player data themselves.
/// </summary>
public static event System.Action OnItemEquipGlobal;
/// <summary>
/// Raised by Repair after wear has been set back to 100 on every matching copy, but before any
/// repair cost is taken from the player's cash.
/// </summary>
public static event System.Action OnItemRepairGlobal;

    /// <summary>
    /// Parent of the SlotItem rows. ShowItemsSort clears it on every rebuild, and each row builder
    /// inserts its row at the top with SetAsFirstSibling.
    /// </summary>
    public Transform ItemsContainer;
    /// <summary>
    /// Detail panel for every category except baits. A reset in ShowItemsSort hides it, OnEnable
    /// hides it, and ShowItemDetails shows it when a non-bait row is picked.
    /// </summary>
    public Transform ItemsInfoContainer;
    /// <summary>
    /// Separate detail panel for baits, with its own image, texts and fish list. The bait branch of
    /// ShowItemDetails fills this panel instead of ItemsInfoContainer.
    /// </summary>
    public Transform ItemsInfoContainerBait;
    /// <summary>
    /// The equip buttons come as a plain and a bait pair. SelectItem always sets both to the same
    /// state, so the button matches whichever panel is visible.
    /// </summary>
    public GameObject equipButton;
    public GameObject equipButtonBait;
    /// <summary>
    /// ShowItemDetails shows this button when GetRepairCost returns a positive price or the -1
    /// free-repair marker. The bait copy below is hidden there every time.
    /// </summary>
    public GameObject repairButton;
    public GameObject repairButtonBait;
    /// <summary>
    /// SelectItem hides both unequip buttons on every selection, whether or not the clicked row is
    /// equipped.
    /// </summary>
    public GameObject unEquipButton;
    public GameObject unEquipButtonBait;
    /// <summary>
    /// Receives the repair price as "$ N". A free repair (cost -1) is written as "$ 0".
    /// </summary>
    public Text reapairCost; 
    
    /// <summary>
    /// ShowItemsSort turns both containers back on at every rebuild.
    /// </summary>
    public GameObject statsAndButtonsContainer;
    public GameObject statsAndButtonsContainerBait;
    /// <summary>
    /// ShowItemsSort hides both 3D buttons at every rebuild. Show3D displays the item equipped in
    /// the slot, not the selected row.
    /// </summary>
    public Button view3DButton;
    public Button view3DButtonBait;
    public int uniqueId = -1;

    /// <summary>
    /// Category the pop-up works on. It picks the inventory list in ShowItemsSort, the panel in
    /// ShowItemDetails and the branch in Equip, Repair and UnEquip. Cast to int, it also selects
    /// the tab group in sortingTabsContents.
    /// </summary>
    public GameManager.ItemType itemType;
    /// <summary>
    /// Slot whose equipped item is listed and labelled EQUIPPED. Equip, UnEquip, SelectItem and
    /// Show3D read equipmentManager.currentSlotIndex instead. Both must name the same slot for the
    /// list to match what gets changed.
    /// </summary>
    public int currentSlotindex;

    public Image logoBrandImage;
    public Image bigImage;
    public Text nameItemText;
    public Text statsItemText;
    public Text descriptionItemText;

    public Image logoBrandImageBait;
    public Image bigImageBait;
    public Text nameItemTextBait;
    public Text TypeTextBait;
    public Text LevelTextBait;
    public Text WeightTextBait;
    public Text descriptionItemTextBait;
    public Text takesOnTextBait;
    public Text NoneFishTextBait;
    /// <summary>
    /// Receives one FishListItemPrefab instance for each fish that accepts the selected bait.
    /// </summary>
    public Transform TakingFishBaitContainer;
    public GameObject FishListItemPrefab;
    /// <summary>
    /// ShowItemDetails sets this scrollbar's value back to 1 each time a bait is shown.
    /// </summary>
    public Scrollbar FishListItemScrollBar;

    /// <summary>
    /// Tab groups indexed by (int)itemType. OnEnable shows the group for the current category and
    /// OnDisable hides it, so the array needs an entry at every category value the pop-up is opened
    /// with.
    /// </summary>
    public Transform[] sortingTabsContents;

    /// <summary>
    /// Last tab chosen through ShowItemsFromSort. RefreshSort replays it, so the rebuild after a
    /// repair keeps the same filter. Each OnEnable resets it to ALL.
    /// </summary>
    string currentSortString = "ALL";

    /// <summary>
    /// Assigned in OnEnable. It supplies the row prefab, the active slot index, the pop-up close
    /// call and the canvas for messages, so no listing, equip or repair call works before OnEnable
    /// has run.
    /// </summary>
    EquipmentManager equipmentManager;
    /// <summary>
    /// The clicked row. ShowItemDetails reads its gameItemIndex, and Repair and Equip read its
    /// unique id. Each rebuild moves this reference to the new row with the same type and unique
    /// id.
    /// </summary>
    SlotItem currentItemSelected;

    /// <summary>
    /// Row built for the slot's equipped item in the latest rebuild. SelectItem compares the
    /// clicked row with it by reference to decide whether the equip button may appear.
    /// </summary>
    [SerializeField]
    SlotItem currentItemEquiped;

    /// <summary>
    /// Extra options panel that SelectItemAccesory shows only for an unused rod-support accessory.
    /// Both selection handlers hide it first.
    /// </summary>
    public InstallSignalizer installSignalizerOptionsContent;
   
    void Start()
    {
        
    }

    /// <summary>
    /// Rebuilds the list with the remembered tab and passes resetInfoContainer false, so the detail
    /// panels and the selection stay as they are.
    /// </summary>
    public void RefreshSort()
    {
        ShowItemsSort(currentSortString, false);
    }

    /// <summary>
    /// Tab handler. It remembers the tab for later refreshes and rebuilds with a reset, which hides
    /// both detail panels and drops the selection.
    /// </summary>
    public void ShowItemsFromSort(string sortName)
    {
        currentSortString = sortName;
        ShowItemsSort(sortName,true);
    }

    /// <summary>
    /// Rebuilds the list for itemType filtered by sortName. Each inventory entry whose catalogue
    /// type matches the tab gets a row, then the slot's equipped item is added with isEquiped true.
    /// Every row moves to first sibling, so the display is in reverse and the equipped row ends on
    /// top: inventory A, B, C with equipped E shows E, C, B, A. An unknown tab name or category
    /// creates no rows, leaves AvailableCount at 0 and shows the empty notice.
    /// </summary>
    public void ShowItemsSort(string sortName, bool resetInfoContainer = false)
    {
        // Old rows are cleared first, so repeated calls do not stack duplicates.
        GameManager.TruncateContainer(ItemsContainer);

        // A reset also drops the selection, so the reselection step in the row builders has
        // nothing to carry over.
        if (resetInfoContainer)
        {
            ItemsInfoContainer.gameObject.SetActive(false);
            ItemsInfoContainerBait.gameObject.SetActive(false);

            currentItemSelected = null;
        }

        statsAndButtonsContainer.SetActive(true);
        statsAndButtonsContainerBait.SetActive(true);

        // Counts every row created, including the equipped one. Only its test against zero is
        // used, to decide on the empty notice.
        int AvailableCount = 0;

        view3DButton.gameObject.SetActive(false);
        view3DButtonBait.gameObject.SetActive(false);

        Debug.Log("ShowItemsFromSort " + sortName);

        switch (itemType)
        {

            case GameManager.ItemType.Rod:
                switch (sortName)
                {
                    // ALL lists every owned rod without reading catalogue data, so no type lookup
                    // can fail on this tab.
                    case "ALL":
                        

                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods.Count; i++)
                        {
                            CreateItemSlotRod(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i]);
                            AvailableCount++;
                        }

                        // The equipped rod is kept in the slot rather than in PlayerRods, so it is
                        // added separately. isNull marks an empty slot part and skips the row.
                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].rod.isNull)
                        {
                            CreateItemSlotRod(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].rod,true);
                            AvailableCount++;
                        }
                        break;
                    // Type tabs pass each rod's unique id to GetItemIdByUniqueId and use the
                    // result to index gameRods for the type test. Only rods of the tab's type get
                    // a row.
                    case "UNIVERSAL":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods.Count; i++)
                        {
                            int rodIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].uniqueId);

                            if (GameManager.Instance.gameRods[rodIndex].type == GameManager.GameRods.Type.Universal)
                            {
                                CreateItemSlotRod(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i]);
                                AvailableCount++;
                            }
                        }

                        // In every rod tab the equipped rod is added without a type test, so it
                        // appears even when its type differs from the tab's.
                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].rod.isNull)
                        {
                            CreateItemSlotRod(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].rod, true);
                            AvailableCount++;
                        }
                        break;
                    // FLOAT keeps rods whose catalogue type is Float; together with the tabs
                    // below, each rod type has its own filter.
                    case "FLOAT":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods.Count; i++)
                        {
                            int rodIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].uniqueId);

                            if (GameManager.Instance.gameRods[rodIndex].type == GameManager.GameRods.Type.Float)
                            {
                                CreateItemSlotRod(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i]);
                                AvailableCount++;
                            }
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].rod.isNull)
                        {
                            CreateItemSlotRod(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].rod, true);
                            AvailableCount++;
                        }
                        break;
                    case "SPINNING":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods.Count; i++)
                        {
                            int rodIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].uniqueId);

                            if (GameManager.Instance.gameRods[rodIndex].type == GameManager.GameRods.Type.Spinning)
                            {
                                CreateItemSlotRod(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i]);
                                AvailableCount++;
                            }
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].rod.isNull)
                        {
                            CreateItemSlotRod(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].rod, true);
                            AvailableCount++;
                        }
                        break;
                    case "CASTING":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods.Count; i++)
                        {
                            int rodIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].uniqueId);

                            if (GameManager.Instance.gameRods[rodIndex].type == GameManager.GameRods.Type.Casting)
                            {
                                CreateItemSlotRod(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i]);
                                AvailableCount++;
                            }
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].rod.isNull)
                        {
                            CreateItemSlotRod(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].rod, true);
                            AvailableCount++;
                        }
                        break;
                    case "FEEDER":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods.Count; i++)
                        {
                            int rodIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].uniqueId);

                            if (GameManager.Instance.gameRods[rodIndex].type == GameManager.GameRods.Type.Feeder)
                            {
                                CreateItemSlotRod(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i]);
                                AvailableCount++;
                            }
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].rod.isNull)
                        {
                            CreateItemSlotRod(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].rod, true);
                            AvailableCount++;
                        }
                        break;
                }
                break;
            // Reel tabs cover Universal, Spinning and Casting. Any other tab name matches no case,
            // creates no rows and ends in the empty notice.
            case GameManager.ItemType.Reel:
                switch (sortName)
                {
                    case "ALL":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels.Count; i++)
                        {
                            CreateItemSlotReel(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i]);
                            AvailableCount++;
                        }

                        // As with rods, the equipped reel is added after the inventory rows and so
                        // shows first.
                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].reel.isNull)
                        {
                            CreateItemSlotReel(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].reel,true);
                            AvailableCount++;
                        }
                        break;
                    case "UNIVERSAL":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels.Count; i++)
                        {
                            int reelIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i].uniqueId);

                            // The reel type is read through the same unique-id-to-id lookup used
                            // for rods, indexing gameReels.
                            if (GameManager.Instance.gameReels[reelIndex].type == GameManager.GameReels.Type.Universal)
                            {
                                CreateItemSlotReel(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i]);
                                AvailableCount++;
                            }
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].reel.isNull)
                        {
                            CreateItemSlotReel(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].reel, true);
                            AvailableCount++;
                        }
                        break;
                    case "SPINNING":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels.Count; i++)
                        {
                            int reelIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i].uniqueId);

                            if (GameManager.Instance.gameReels[reelIndex].type == GameManager.GameReels.Type.Spinning)
                            {
                                CreateItemSlotReel(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i]);
                                AvailableCount++;
                            }
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].reel.isNull)
                        {
                            CreateItemSlotReel(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].reel, true);
                            AvailableCount++;
                        }
                        break;
                    case "CASTING":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels.Count; i++)
                        {
                            int reelIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i].uniqueId);

                            if (GameManager.Instance.gameReels[reelIndex].type == GameManager.GameReels.Type.Casting)
                            {
                                CreateItemSlotReel(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i]);
                                AvailableCount++;
                            }
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].reel.isNull)
                        {
                            CreateItemSlotReel(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].reel, true);
                            AvailableCount++;
                        }
                        break;
                }
                break;
            // Line tabs filter by the gameLines type: Mono, Fluro or Braid.
            case GameManager.ItemType.Line:
                switch (sortName)
                {
                    case "ALL":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines.Count; i++)
                        {
                            CreateItemSlotLine(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i]);
                            AvailableCount++;
                        }

                        // The equipped line is added in every line tab, regardless of its type.
                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].line.isNull)
                        {
                            CreateItemSlotLine(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].line,true);
                            AvailableCount++;
                        }
                        break;
                    case "MONO":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines.Count; i++)
                        {
                            int lineIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i].uniqueId);

                            if (GameManager.Instance.gameLines[lineIndex].type == GameManager.GameLines.Type.Mono)
                            {
                                CreateItemSlotLine(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i]);
                                AvailableCount++;
                            }
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].line.isNull)
                        {
                            CreateItemSlotLine(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].line, true);
                            AvailableCount++;
                        }
                        break;
                    case "FLURO":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines.Count; i++)
                        {
                            int lineIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i].uniqueId);

                            if (GameManager.Instance.gameLines[lineIndex].type == GameManager.GameLines.Type.Fluro)
                            {
                                CreateItemSlotLine(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i]);
                                AvailableCount++;
                            }
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].line.isNull)
                        {
                            CreateItemSlotLine(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].line, true);
                            AvailableCount++;
                        }
                        break;
                    case "BRAID":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines.Count; i++)
                        {
                            int lineIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i].uniqueId);

                            if (GameManager.Instance.gameLines[lineIndex].type == GameManager.GameLines.Type.Braid)
                            {
                                CreateItemSlotLine(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i]);
                                AvailableCount++;
                            }
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].line.isNull)
                        {
                            CreateItemSlotLine(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].line, true);
                            AvailableCount++;
                        }
                        break;
                }
                break;
            // Float tabs filter by the gameFloats type: Slider or Waggler.
            case GameManager.ItemType.Float:
                switch (sortName)
                {
                    case "ALL":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats.Count; i++)
                        {
                            CreateItemSlotFloat(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[i]);
                            AvailableCount++;
                        }

                        // The slot keeps its float in a field named ffloat, which is tested for
                        // isNull here.
                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].ffloat.isNull)
                        {
                            CreateItemSlotFloat(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].ffloat, true);
                            AvailableCount++;
                        }
                        break;
                    case "SLIDER":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats.Count; i++)
                        {
                            int floatIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[i].uniqueId);

                            if (GameManager.Instance.gameFloats[floatIndex].type == GameManager.GameFloats.Type.Slider)
                            {
                                CreateItemSlotFloat(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[i]);
                                AvailableCount++;
                            }
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].ffloat.isNull)
                        {
                            CreateItemSlotFloat(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].ffloat, true);
                            AvailableCount++;
                        }
                        break;
                       
                    case "WAGGLER":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats.Count; i++)
                        {
                            int floatIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[i].uniqueId);

                            if (GameManager.Instance.gameFloats[floatIndex].type == GameManager.GameFloats.Type.Waggler)
                            {
                                CreateItemSlotFloat(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[i]);
                                AvailableCount++;
                            }
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].ffloat.isNull)
                        {
                            CreateItemSlotFloat(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].ffloat, true);
                            AvailableCount++;
                        }
                        break;
                }
                break;
            // Leader tabs filter by the gameLeaders type: Mono, Steel, Titanium or Wire.
            case GameManager.ItemType.Leader:

                switch (sortName)
                {
                    case "ALL":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders.Count; i++)
                        {
                            CreateItemSlotLeader(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[i]);
                            AvailableCount++;
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].leader.isNull)
                        {
                            CreateItemSlotLeader(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].leader, true);
                            AvailableCount++;
                        }
                        break;
                    case "MONO":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders.Count; i++)
                        {
                            int leaderIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[i].uniqueId);

                            if (GameManager.Instance.gameLeaders[leaderIndex].type == GameManager.GameLeaders.Type.Mono)
                            {
                                CreateItemSlotLeader(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[i]);
                                AvailableCount++;
                            }
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].leader.isNull)
                        {
                            CreateItemSlotLeader(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].leader, true);
                            AvailableCount++;
                        }
                        break;
                    case "STEEL":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders.Count; i++)
                        {
                            int leaderIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[i].uniqueId);

                            if (GameManager.Instance.gameLeaders[leaderIndex].type == GameManager.GameLeaders.Type.Steel)
                            {
                                CreateItemSlotLeader(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[i]);
                                AvailableCount++;
                            }
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].leader.isNull)
                        {
                            CreateItemSlotLeader(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].leader, true);
                            AvailableCount++;
                        }
                        break;
                    case "TITANIUM":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders.Count; i++)
                        {
                            int leaderIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[i].uniqueId);

                            if (GameManager.Instance.gameLeaders[leaderIndex].type == GameManager.GameLeaders.Type.Titanium)
                            {
                                CreateItemSlotLeader(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[i]);
                                AvailableCount++;
                            }
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].leader.isNull)
                        {
                            CreateItemSlotLeader(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].leader, true);
                            AvailableCount++;
                        }
                        break;
                    case "WIRE":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders.Count; i++)
                        {
                            int leaderIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[i].uniqueId);

                            if (GameManager.Instance.gameLeaders[leaderIndex].type == GameManager.GameLeaders.Type.Wire)
                            {
                                CreateItemSlotLeader(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[i]);
                                AvailableCount++;
                            }
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].leader.isNull)
                        {
                            CreateItemSlotLeader(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].leader, true);
                            AvailableCount++;
                        }
                        break;
                }
                break;
            // Feeders have only one type tab besides ALL.
            case GameManager.ItemType.Feeder:
                switch (sortName)
                {
                    case "ALL":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders.Count; i++)
                        {
                            CreateItemSlotFeeder(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders[i]);
                            AvailableCount++;
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].feeder.isNull)
                        {
                            CreateItemSlotFeeder(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].feeder, true);
                            AvailableCount++;
                        }
                        break;
                    case "FEEDER":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders.Count; i++)
                        {
                            int feederIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders[i].uniqueId);

                            if (GameManager.Instance.gameFeeders[feederIndex].type == GameManager.GameFeeders.Type.Feeder)
                            {
                                CreateItemSlotFeeder(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders[i]);
                                AvailableCount++;
                            }
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].feeder.isNull)
                        {
                            CreateItemSlotFeeder(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].feeder, true);
                            AvailableCount++;
                        }
                        break;
                }
                break;
            // Hook tabs filter by the gameHooks type: Aberdeen, Bait, Circle, Octopus or Treble.
            case GameManager.ItemType.Hook:
                switch (sortName)
                {
                    case "ALL":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks.Count; i++)
                        {
                            CreateItemSlotHook(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i]);
                            AvailableCount++;
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].hook.isNull)
                        {
                            CreateItemSlotHook(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].hook, true);
                            AvailableCount++;
                        }
                        break;
                    case "ABERDEEN":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks.Count; i++)
                        {
                            int hookIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i].uniqueId);

                            if (GameManager.Instance.gameHooks[hookIndex].type == GameManager.GameHooks.Type.Aberdeen)
                            {
                                CreateItemSlotHook(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i]);
                                AvailableCount++;
                            }
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].hook.isNull)
                        {
                            CreateItemSlotHook(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].hook, true);
                            AvailableCount++;
                        }
                        break;
                    case "BAIT":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks.Count; i++)
                        {
                            int hookIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i].uniqueId);

                            if (GameManager.Instance.gameHooks[hookIndex].type == GameManager.GameHooks.Type.Bait)
                            {
                                CreateItemSlotHook(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i]);
                                AvailableCount++;
                            }
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].hook.isNull)
                        {
                            CreateItemSlotHook(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].hook, true);
                            AvailableCount++;
                        }
                        break;
                    case "CIRCLE":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks.Count; i++)
                        {
                            int hookIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i].uniqueId);

                            if (GameManager.Instance.gameHooks[hookIndex].type == GameManager.GameHooks.Type.Circle)
                            {
                                CreateItemSlotHook(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i]);
                                AvailableCount++;
                            }
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].hook.isNull)
                        {
                            CreateItemSlotHook(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].hook, true);
                            AvailableCount++;
                        }
                        break;
                    case "OCTOPUS":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks.Count; i++)
                        {
                            int hookIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i].uniqueId);

                            if (GameManager.Instance.gameHooks[hookIndex].type == GameManager.GameHooks.Type.Octopus)
                            {
                                CreateItemSlotHook(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i]);
                                AvailableCount++;
                            }
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].hook.isNull)
                        {
                            CreateItemSlotHook(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].hook, true);
                            AvailableCount++;
                        }
                        break;
                    case "TREBLE":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks.Count; i++)
                        {
                            int hookIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i].uniqueId);

                            if (GameManager.Instance.gameHooks[hookIndex].type == GameManager.GameHooks.Type.Treble)
                            {
                                CreateItemSlotHook(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i]);
                                AvailableCount++;
                            }
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].hook.isNull)
                        {
                            CreateItemSlotHook(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].hook, true);
                            AvailableCount++;
                        }
                        break;
                }
                break;
            // Bait rows work differently. The id from GetItemIdByUniqueId is turned into a
            // catalogue index with GetIndexByItemId, where -1 means no catalogue entry. Each row
            // is also told its bait type, so SelectItem can later apply the rod rules.
            case GameManager.ItemType.Bait:
                switch (sortName)
                {
                    // ALL keeps only Natural and Spinning baits. An entry of any other type, or
                    // one with no catalogue entry, gets no row.
                    case "ALL":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits.Count; i++)
                        {
                            int baitId = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i].uniqueId);
                            int baitIndex = GameManager.Instance.GetIndexByItemId(itemType, baitId);

                            // A missing catalogue entry is logged with its id and skipped, instead
                            // of indexing gameBaits with -1.
                            if (baitIndex == -1)
                            {
                                Debug.LogWarning(string.Format("[ITEM DOESNT EXIST] Item with ID {0} doesnt exists in GameBaits", baitId));
                            }
                            else
                            {
                                if (GameManager.Instance.gameBaits[baitIndex].type == GameManager.GameBaits.Type.Natural)
                                {
                                    CreateItemSlotBait(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i],false,GameManager.GameBaits.Type.Natural);
                                    AvailableCount++;
                                }

                                if (GameManager.Instance.gameBaits[baitIndex].type == GameManager.GameBaits.Type.Spinning)
                                {
                                    CreateItemSlotBait(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i],false, GameManager.GameBaits.Type.Spinning);
                                    AvailableCount++;
                                }

                                
                            }
                        }

                        // The equipped bait passes the same two type tests as the inventory, so it
                        // appears only when it is Natural or Spinning.
                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].bait.isNull)
                        {
                            // The equipped bait already carries its item ID, so only the
                            // conversion to a catalogue index is needed.
                            int baitIndex = GameManager.Instance.GetIndexByItemId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].bait.ID);
                            if (GameManager.Instance.gameBaits[baitIndex].type == GameManager.GameBaits.Type.Natural)
                            {
                                CreateItemSlotBait(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].bait,true, GameManager.GameBaits.Type.Natural);
                                AvailableCount++;
                            }

                            if (GameManager.Instance.gameBaits[baitIndex].type == GameManager.GameBaits.Type.Spinning)
                            {
                                CreateItemSlotBait(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].bait, true, GameManager.GameBaits.Type.Spinning);
                                AvailableCount++;
                            }
                        }
                        break;
                    // The BAIT tab shows Natural baits only, including the equipped one when it is
                    // Natural.
                    case "BAIT":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits.Count; i++)
                        {
                            int baitId = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i].uniqueId);
                            int baitIndex = GameManager.Instance.GetIndexByItemId(itemType, baitId);

                            if (baitIndex == -1)
                            {
                                Debug.LogWarning(string.Format("[ITEM DOESNT EXIST] Item with ID {0} doesnt exists in GameBaits", baitId));
                            }
                            else
                            {
                                if (GameManager.Instance.gameBaits[baitIndex].type == GameManager.GameBaits.Type.Natural)
                                {
                                    CreateItemSlotBait(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i],false, GameManager.GameBaits.Type.Natural);
                                    AvailableCount++;
                                }
                            }

                            
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].bait.isNull)
                        {
                            int baitIndex = GameManager.Instance.GetIndexByItemId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].bait.ID);

                            if (GameManager.Instance.gameBaits[baitIndex].type == GameManager.GameBaits.Type.Natural)
                            {
                                CreateItemSlotBait(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].bait,true, GameManager.GameBaits.Type.Natural);
                                AvailableCount++;
                            }
                        }
                        break;
                    // The LURE tab shows Spinning baits only, including the equipped one when it
                    // is Spinning.
                    case "LURE":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits.Count; i++)
                        {
                            int baitId = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i].uniqueId);
                            int baitIndex = GameManager.Instance.GetIndexByItemId(itemType, baitId);

                            if (baitIndex == -1)
                            {
                                Debug.LogWarning(string.Format("[ITEM DOESNT EXIST] Item with ID {0} doesnt exists in GameBaits", baitId));
                            }
                            else
                            {
                                if (GameManager.Instance.gameBaits[baitIndex].type == GameManager.GameBaits.Type.Spinning)
                                {
                                    CreateItemSlotBait(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i],false, GameManager.GameBaits.Type.Spinning);
                                    AvailableCount++;
                                }
                            }
                               
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].bait.isNull)
                        {
                            int baitIndex = GameManager.Instance.GetIndexByItemId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].bait.ID);

                            if (GameManager.Instance.gameBaits[baitIndex].type == GameManager.GameBaits.Type.Spinning)
                            {
                                CreateItemSlotBait(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].bait, true, GameManager.GameBaits.Type.Spinning);
                                AvailableCount++;
                            }
                        }
                        break;
                }
                break;
            // Weights have only the ALL tab, and every owned weight is listed.
            case GameManager.ItemType.Weight:
                switch (sortName)
                {
                    case "ALL":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights.Count; i++)
                        {
                            CreateItemSlotWeight(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights[i]);
                            AvailableCount++;
                        }

                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].weight.isNull)
                        {
                            CreateItemSlotWeight(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotindex].weight, true);
                            AvailableCount++;
                        }
                        break;
                }
                break;
            // Accessories have no equipped-slot entry. Their rows go through the generic
            // CreateItemSlot, which reads isUse to mark accessories in use. The Natural bait type
            // passed here only fills the parameter.
            case GameManager.ItemType.Accesories:

                switch (sortName)
                {
                    case "ALL":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories.Count; i++)
                        {
                            CreateItemSlot(
                                itemType, 
                                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[i].ID,
                                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[i].uniqueId,
                                GameManager.GameBaits.Type.Natural,
                                false
                                );
                            AvailableCount++;
                        }
                        break;
                    // Filtered accessory tabs resolve the type the same way as rods, using the
                    // GetItemIdByUniqueId result to index gameAccesories.
                    case "ROD_SUPPORT":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories.Count; i++)
                        {

                            int accessoriesIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[i].uniqueId);

                            if (GameManager.Instance.gameAccesories[accessoriesIndex].type == GameManager.GameAccesories.Type.RodSupport)
                            {
                                CreateItemSlot(
                                itemType,
                                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[i].ID,
                                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[i].uniqueId,
                                GameManager.GameBaits.Type.Natural,
                                false
                                );
                                AvailableCount++;
                            }
                        }
                        break;
                    // BITE_SIGNALIZERS keeps accessories of type Signalizers; SelectItemAccesory
                    // later hides the equip button for this type.
                    case "BITE_SIGNALIZERS":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories.Count; i++)
                        {

                            int accessoriesIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[i].uniqueId);

                            if (GameManager.Instance.gameAccesories[accessoriesIndex].type == GameManager.GameAccesories.Type.Signalizers)
                            { 
                                CreateItemSlot(
                                 itemType,
                                 Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[i].ID,
                                 Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[i].uniqueId,
                                 GameManager.GameBaits.Type.Natural,
                                 false
                                 );
                                AvailableCount++;
                            }   
                        }
                        break;
                    case "SLINGSHOTS":
                        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories.Count; i++)
                        {

                            int accessoriesIndex = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[i].uniqueId);

                            if (GameManager.Instance.gameAccesories[accessoriesIndex].type == GameManager.GameAccesories.Type.Slingshots)
                            {
                                CreateItemSlot(
                                 itemType,
                                 Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[i].ID,
                                 Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[i].uniqueId,
                                 GameManager.GameBaits.Type.Natural,
                                 false
                                 );
                                AvailableCount++;
                            }
                        }
                        break;

                }
                break;

        }

        // With no rows, a localised notice is shown on the EquipmentManager's canvas and the list
        // stays empty.
        if (AvailableCount == 0) 
        {
            GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("EQUIPMENT_ITEMS_EMPTY"), equipmentManager.GetComponent<Canvas>().transform);
        }

        Debug.Log("ItemsAvailableCount " + AvailableCount);
    }

    /// <summary>
    /// Builds one rod row. It instantiates the row prefab under ItemsContainer, moves it to the
    /// top, stores the rod data and slot index on it, and calls Setup. An equipped row gets the
    /// EQUIPPED label, loses its delete button and becomes currentItemEquiped; other rows show a
    /// delete button. If the previous selection has the same type and unique id, the new row takes
    /// over the highlight and becomes currentItemSelected, so the selection points at a row still
    /// in the container.
    /// </summary>
    void CreateItemSlotRod(GameManager.PlayerData.CRods rod, bool isEquiped = false)
    {
        SlotItem item = Instantiate(equipmentManager.slotItemPrefab, ItemsContainer).GetComponent<SlotItem>();
        // Top insertion reverses the creation order. The equipped row is created last, so it ends
        // first.
        item.transform.SetAsFirstSibling();

        item.itemType = GameManager.ItemType.Rod;
        item.rod = rod;
        item.currentSlotIndex = currentSlotindex;

        // Setup receives the pop-up's itemType field, the rod's catalogue ID and unique id, false,
        // and the equipped flag.
        item.Setup(itemType, rod.ID, rod.uniqueId, false, isEquiped);

        if (isEquiped)
        {
            item.itemStatusText.gameObject.SetActive(true);
            item.itemStatusText.text = LanguageManager.Instance.GetText("EQUIPPED").ToUpper();

            // Only the equipped row is stored here; the last equipped row built in a rebuild is
            // the one SelectItem compares against.
            currentItemEquiped = item;

            item.deleteItemButton.gameObject.SetActive(false);
        }
        else
        {
            item.itemStatusText.gameObject.SetActive(false);
            item.deleteItemButton.gameObject.SetActive(true);
        }

        // currentItemSelected is a Unity object, so its bool test is Unity's null check. The match
        // uses type and unique id rather than reference, because the row it refers to belongs to
        // the cleared list.
        if (currentItemSelected && currentItemSelected.itemType == item.itemType && currentItemSelected.itemUniqueId == item.itemUniqueId)
        {
            item.SetColorItem(currentItemSelected.selectedColor);
            currentItemSelected = item;

        }
    }

    /// <summary>
    /// Reel version of the rod row builder. The reel data stored on the row is what Repair falls
    /// back to when the row's unique id cannot be resolved.
    /// </summary>
    void CreateItemSlotReel(GameManager.PlayerData.CReels reel, bool isEquiped = false)
    {
        SlotItem item = Instantiate(equipmentManager.slotItemPrefab, ItemsContainer).GetComponent<SlotItem>();
        item.transform.SetAsFirstSibling();

        item.itemType = GameManager.ItemType.Reel;
        item.reel = reel;
        item.currentSlotIndex = currentSlotindex;
        item.Setup(itemType, reel.ID, reel.uniqueId, false, isEquiped);

        if (isEquiped)
        {
            item.itemStatusText.gameObject.SetActive(true);
            item.itemStatusText.text = LanguageManager.Instance.GetText("EQUIPPED").ToUpper();

            // An equipped reel row becomes the comparison target for SelectItem, as with rods.
            currentItemEquiped = item;

            item.deleteItemButton.gameObject.SetActive(false);
        }
        else
        {
            item.itemStatusText.gameObject.SetActive(false);
            item.deleteItemButton.gameObject.SetActive(true);
        }

        if (currentItemSelected && currentItemSelected.itemType == item.itemType && currentItemSelected.itemUniqueId == item.itemUniqueId)
        {
            item.SetColorItem(currentItemSelected.selectedColor);
            currentItemSelected = item;

        }
    }

    /// <summary>
    /// Line version of the row builder; apart from the stored data field it works exactly like
    /// CreateItemSlotRod.
    /// </summary>
    void CreateItemSlotLine(GameManager.PlayerData.CLines line, bool isEquiped = false)
    {
        SlotItem item = Instantiate(equipmentManager.slotItemPrefab, ItemsContainer).GetComponent<SlotItem>();
        item.transform.SetAsFirstSibling();

        item.itemType = GameManager.ItemType.Line;
        item.line = line;
        item.currentSlotIndex = currentSlotindex;
        item.Setup(itemType, line.ID, line.uniqueId, false, isEquiped);

        if (isEquiped)
        {
            item.itemStatusText.gameObject.SetActive(true);
            item.itemStatusText.text = LanguageManager.Instance.GetText("EQUIPPED").ToUpper();

            currentItemEquiped = item;

            item.deleteItemButton.gameObject.SetActive(false);
        }
        else
        {
            item.itemStatusText.gameObject.SetActive(false);
            item.deleteItemButton.gameObject.SetActive(true);
        }

        if (currentItemSelected && currentItemSelected.itemType == item.itemType && currentItemSelected.itemUniqueId == item.itemUniqueId)
        {
            item.SetColorItem(currentItemSelected.selectedColor);
            currentItemSelected = item;

        }
    }

    /// <summary>
    /// Float version of the row builder. The data is stored in the row's ffloat field.
    /// </summary>
    void CreateItemSlotFloat(GameManager.PlayerData.CFloats ffloat, bool isEquiped = false)
    {
        SlotItem item = Instantiate(equipmentManager.slotItemPrefab, ItemsContainer).GetComponent<SlotItem>();
        item.transform.SetAsFirstSibling();

        item.itemType = GameManager.ItemType.Float;
        item.ffloat = ffloat;
        item.currentSlotIndex = currentSlotindex;
        item.Setup(itemType, ffloat.ID, ffloat.uniqueId, false, isEquiped);

        if (isEquiped)
        {
            item.itemStatusText.gameObject.SetActive(true);
            item.itemStatusText.text = LanguageManager.Instance.GetText("EQUIPPED").ToUpper();

            currentItemEquiped = item;

            item.deleteItemButton.gameObject.SetActive(false);
        }
        else
        {
            item.itemStatusText.gameObject.SetActive(false);
            item.deleteItemButton.gameObject.SetActive(true);
        }

        if (currentItemSelected && currentItemSelected.itemType == item.itemType && currentItemSelected.itemUniqueId == item.itemUniqueId)
        {
            item.SetColorItem(currentItemSelected.selectedColor);
            currentItemSelected = item;

        }
    }

    /// <summary>
    /// Leader version of the row builder, with the same labelling and reselection steps.
    /// </summary>
    void CreateItemSlotLeader(GameManager.PlayerData.CLeaders leader, bool isEquiped = false)
    {
        SlotItem item = Instantiate(equipmentManager.slotItemPrefab, ItemsContainer).GetComponent<SlotItem>();
        item.transform.SetAsFirstSibling();

        item.itemType = GameManager.ItemType.Leader;
        item.leader = leader;
        item.currentSlotIndex = currentSlotindex;
        item.Setup(itemType, leader.ID, leader.uniqueId, false, isEquiped);

        if (isEquiped)
        {
            item.itemStatusText.gameObject.SetActive(true);
            item.itemStatusText.text = LanguageManager.Instance.GetText("EQUIPPED").ToUpper();

            currentItemEquiped = item;

            item.deleteItemButton.gameObject.SetActive(false);
        }
        else
        {
            item.itemStatusText.gameObject.SetActive(false);
            item.deleteItemButton.gameObject.SetActive(true);
        }

        if (currentItemSelected && currentItemSelected.itemType == item.itemType && currentItemSelected.itemUniqueId == item.itemUniqueId)
        {
            item.SetColorItem(currentItemSelected.selectedColor);
            currentItemSelected = item;
        }
    }

    /// <summary>
    /// Feeder version of the row builder, with the same labelling and reselection steps.
    /// </summary>
    void CreateItemSlotFeeder(GameManager.PlayerData.CFeeders feeder, bool isEquiped = false)
    {
        SlotItem item = Instantiate(equipmentManager.slotItemPrefab, ItemsContainer).GetComponent<SlotItem>();

        item.transform.SetAsFirstSibling();

        item.itemType = GameManager.ItemType.Feeder;
        item.feeder = feeder;
        item.currentSlotIndex = currentSlotindex;
        item.Setup(itemType, feeder.ID, feeder.uniqueId, false, isEquiped);

        if (isEquiped)
        {
            item.itemStatusText.gameObject.SetActive(true);
            item.itemStatusText.text = LanguageManager.Instance.GetText("EQUIPPED").ToUpper();

            currentItemEquiped = item;

            item.deleteItemButton.gameObject.SetActive(false);
        }
        else
        {
            item.itemStatusText.gameObject.SetActive(false);
            item.deleteItemButton.gameObject.SetActive(true);
        }

        if (currentItemSelected && currentItemSelected.itemType == item.itemType && currentItemSelected.itemUniqueId == item.itemUniqueId)
        {
            item.SetColorItem(currentItemSelected.selectedColor);
            currentItemSelected = item;
        }
    }

    /// <summary>
    /// Hook version of the row builder, with the same labelling and reselection steps.
    /// </summary>
    void CreateItemSlotHook(GameManager.PlayerData.CHooks hook, bool isEquiped = false)
    {
        SlotItem item = Instantiate(equipmentManager.slotItemPrefab, ItemsContainer).GetComponent<SlotItem>();
        item.transform.SetAsFirstSibling();

        item.itemType = GameManager.ItemType.Hook;
        item.hook = hook;
        item.currentSlotIndex = currentSlotindex;
        item.Setup(itemType, hook.ID, hook.uniqueId, false, isEquiped);

        if (isEquiped)
        {
            item.itemStatusText.gameObject.SetActive(true);
            item.itemStatusText.text = LanguageManager.Instance.GetText("EQUIPPED").ToUpper();

            currentItemEquiped = item;

            item.deleteItemButton.gameObject.SetActive(false);
        }
        else
        {
            item.itemStatusText.gameObject.SetActive(false);
            item.deleteItemButton.gameObject.SetActive(true);
        }

        if (currentItemSelected && currentItemSelected.itemType == item.itemType && currentItemSelected.itemUniqueId == item.itemUniqueId)
        {
            item.SetColorItem(currentItemSelected.selectedColor);
            currentItemSelected = item;

        }
    }

    /// <summary>
    /// Bait version of the row builder. It also records the bait type passed in from ShowItemsSort,
    /// which SelectItem reads to decide whether the slot's rod may take this bait.
    /// </summary>
    void CreateItemSlotBait(GameManager.PlayerData.CBaits bait, bool isEquiped = false, GameManager.GameBaits.Type baitType = GameManager.GameBaits.Type.Natural)
    {
        SlotItem item = Instantiate(equipmentManager.slotItemPrefab, ItemsContainer).GetComponent<SlotItem>();
        item.transform.SetAsFirstSibling();

        item.itemType = GameManager.ItemType.Bait;
        item.bait = bait;

        // isBaitNatural is only set to true here. A Spinning row keeps whatever value the prefab
        // holds.
        if (baitType == GameManager.GameBaits.Type.Natural) item.isBaitNatural = true;
        item.baitType = baitType;

        item.currentSlotIndex = currentSlotindex;
        item.Setup(itemType, bait.ID, bait.uniqueId, false, isEquiped);

        if (isEquiped)
        {
            item.itemStatusText.gameObject.SetActive(true);
            item.itemStatusText.text = LanguageManager.Instance.GetText("EQUIPPED").ToUpper();

            currentItemEquiped = item;

            item.deleteItemButton.gameObject.SetActive(false);
        }
        else
        {
            item.itemStatusText.gameObject.SetActive(false);
            item.deleteItemButton.gameObject.SetActive(true);
        }

        if (currentItemSelected && currentItemSelected.itemType == item.itemType && currentItemSelected.itemUniqueId == item.itemUniqueId)
        {
            item.SetColorItem(currentItemSelected.selectedColor);
            currentItemSelected = item;

        }
    }

    /// <summary>
    /// Weight version of the row builder, with the same labelling and reselection steps.
    /// </summary>
    void CreateItemSlotWeight(GameManager.PlayerData.CWeights weight, bool isEquiped = false)
    {

        SlotItem item = Instantiate(equipmentManager.slotItemPrefab, ItemsContainer).GetComponent<SlotItem>();
        item.transform.SetAsFirstSibling();

        item.itemType = GameManager.ItemType.Weight;
        item.weight = weight;
        item.currentSlotIndex = currentSlotindex;
        item.Setup(itemType, weight.ID, weight.uniqueId, false, isEquiped);

        if (isEquiped)
        {
            item.itemStatusText.gameObject.SetActive(true);
            item.itemStatusText.text = LanguageManager.Instance.GetText("EQUIPPED").ToUpper();

            currentItemEquiped = item;

            item.deleteItemButton.gameObject.SetActive(false);
        }
        else
        {
            item.itemStatusText.gameObject.SetActive(false);
            item.deleteItemButton.gameObject.SetActive(true);
        }

        if (currentItemSelected && currentItemSelected.itemType == item.itemType && currentItemSelected.itemUniqueId == item.itemUniqueId)
        {
            item.SetColorItem(currentItemSelected.selectedColor);
            currentItemSelected = item;
        }
    }

    /// <summary>
    /// Generic row builder used for accessories. After the usual labelling and reselection it
    /// handles accessories specially. A player entry with isUse true shows INUSE_SET, loses its
    /// delete button and is painted with equipedColor; an entry not in use has its status label
    /// hidden.
    /// </summary>
    void CreateItemSlot(GameManager.ItemType itemType, int id, int uniqueIdItem, GameManager.GameBaits.Type baitType = GameManager.GameBaits.Type.Natural, bool isEquiped = false)
    {
        SlotItem item = Instantiate(equipmentManager.slotItemPrefab, ItemsContainer).GetComponent<SlotItem>();
        item.transform.SetAsFirstSibling();

        item.itemType = itemType;
        item.baitType = baitType;

        item.Setup(itemType, id, uniqueIdItem, false, false);

        if (isEquiped)
        {
            item.itemStatusText.gameObject.SetActive(true);
            item.itemStatusText.text = LanguageManager.Instance.GetText("EQUIPPED").ToUpper();

            currentItemEquiped = item;

            item.deleteItemButton.gameObject.SetActive(false);
            Debug.Log("Create item " + uniqueIdItem);
        }
        else
        {
            item.itemStatusText.gameObject.SetActive(false);
            item.deleteItemButton.gameObject.SetActive(true);
        }

        if (currentItemSelected && currentItemSelected.itemType == item.itemType && currentItemSelected.itemUniqueId == item.itemUniqueId)
        {
            item.SetColorItem(currentItemSelected.selectedColor);
            currentItemSelected = item;
        }

        // This runs after the reselection step, so an in-use accessory shows equipedColor even
        // when it was the selected row.
        if(itemType == GameManager.ItemType.Accesories)
        {
            // The index into PlayerAccessories is found by unique id and used directly to read
            // isUse.
            int index = GameManager.Instance._playerData.GetPlayerItemIndexByUniqueId(GameManager.ItemType.Accesories, uniqueIdItem);

            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[index].isUse)
            {
                item.deleteItemButton.gameObject.SetActive(false);

                item.itemStatusText.gameObject.SetActive(true);
                item.itemStatusText.text = LanguageManager.Instance.GetText("INUSE_SET").ToUpper();
                item.SetColorItem(item.equipedColor);
            }
            else
            {
                item.itemStatusText.gameObject.SetActive(false);
            }
        }    
    }

    /// <summary>
    /// Each time the pop-up opens it starts fresh. The selection is cleared, the EquipmentManager
    /// is found, the non-bait panel is hidden, and the list is rebuilt on the ALL tab, which also
    /// resets the remembered tab. The category's tab group is then shown.
    /// </summary>
    void OnEnable()
    {
        currentItemSelected = null;

        // This must come before ShowItemsFromSort, because building rows uses
        // equipmentManager.slotItemPrefab.
        equipmentManager = FindObjectOfType<EquipmentManager>();

        ItemsInfoContainer.gameObject.SetActive(false);
        ShowItemsFromSort("ALL");

        sortingTabsContents[((int)itemType)].gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides this category's tab group and clears the hover state of the sixth entry of
    /// equipmentManager.slotButtons.
    /// </summary>
    void OnDisable()
    {
        sortingTabsContents[((int)itemType)].gameObject.SetActive(false);
        equipmentManager.slotButtons[5].GetComponent<Hover>().UnSelect();
    }

   /// <summary>
   /// Row click handler for non-accessory items. The previous row is set back to white, the clicked
   /// row is highlighted and recorded, and its details are shown. Clicking the equipped row hides
   /// both the equip and unequip buttons. Otherwise the equip button is shown, and for baits it is
   /// hidden again unless the bait type suits the slot's rod.
   /// </summary>
   public  void SelectItem(int uniqueIdItem, SlotItem thisObject)
    {

        installSignalizerOptionsContent.gameObject.SetActive(false);


        // Reference comparison with the row built for the equipped item in the latest rebuild.
        if (currentItemEquiped == thisObject)
        {
            if (currentItemSelected != null)
            {
                currentItemSelected.SetColorItem(Color.white);
            }

            currentItemSelected = thisObject;
            currentItemSelected.SetColorItem(currentItemSelected.selectedColor);

            ShowItemDetails(uniqueIdItem);
            equipButton.SetActive(false);
            equipButtonBait.SetActive(false);

            unEquipButton.SetActive(false);
            unEquipButtonBait.SetActive(false);
            
            // Returns before the bait rules, which only matter for items that could be equipped.
            return;
        }

        if (currentItemSelected != null)
        {
            currentItemSelected.SetColorItem(Color.white);
        }

        currentItemSelected = thisObject;
        currentItemSelected.SetColorItem(currentItemSelected.selectedColor);

        ShowItemDetails(uniqueIdItem);
        equipButton.SetActive(true);
        equipButtonBait.SetActive(true);

        unEquipButton.SetActive(false);
        unEquipButtonBait.SetActive(false);

        // Bait rules, based on the rod in equipmentManager.currentSlotIndex. Casting and Spinning
        // rods accept only Spinning baits. A Universal rod accepts Spinning baits when the slot
        // has no hook and Natural baits when it has one. Every other rod type accepts only Natural
        // baits. Example: a Natural bait keeps the button for a Universal rod with a hook, but
        // loses it when the hook slot is empty.
        if (itemType == GameManager.ItemType.Bait && uniqueIdItem > -1)
        {
            // The rod's catalogue index comes from the slot's rod ID through
            // GetGameItemIndexByItemId.
            int rodID = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].rod.ID;
            int rodIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Rod, rodID);

            if(GameManager.Instance.gameRods[rodIndex].type == GameManager.GameRods.Type.Casting || GameManager.Instance.gameRods[rodIndex].type == GameManager.GameRods.Type.Spinning)
            {
                int baitId = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, uniqueIdItem);

                if (thisObject.baitType != GameManager.GameBaits.Type.Spinning)
                {
                    equipButton.SetActive(false);
                    equipButtonBait.SetActive(false);
                    return;
                }
            }
            else if (GameManager.Instance.gameRods[rodIndex].type == GameManager.GameRods.Type.Universal)
            {
                // On a Universal rod, the hook slot decides which of the two bait kinds is
                // allowed.
                if(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].hook.isNull)
                {
                    if (thisObject.baitType != GameManager.GameBaits.Type.Spinning)

                    {
                        equipButton.SetActive(false);
                        equipButtonBait.SetActive(false);
                        return;
                    }
                }
                else
                {
                    if (thisObject.baitType != GameManager.GameBaits.Type.Natural)
                    {
                        equipButton.SetActive(false);
                        equipButtonBait.SetActive(false);
                        return;
                    }
                }
            }
            else
            {
                // The remaining rod types, such as Float and Feeder rods, fall here and take
                // Natural baits only.
                if (thisObject.baitType != GameManager.GameBaits.Type.Natural)
                {
                    equipButton.SetActive(false);
                    equipButtonBait.SetActive(false);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Row click handler for accessories. It resolves the item id and catalogue index from the
    /// unique id, moves the highlight and then sets the equip button. The button is hidden when the
    /// accessory is in use, when the entry read at itemId is a signalizer, or when
    /// FScriptsHandler.Instance is absent. An unused rod support also opens
    /// installSignalizerOptionsContent with the ids it needs. The details are shown last.
    /// </summary>
    public void SelectItemAccesory(int uniqueIdItem, SlotItem thisObject)
    {
        int itemId = GameManager.Instance._playerData.GetItemIdByUniqueId(GameManager.ItemType.Accesories, uniqueIdItem);
        int gameItemIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Accesories, itemId);

        installSignalizerOptionsContent.gameObject.SetActive(false);

        if (currentItemSelected != null)
        {
            currentItemSelected.SetColorItem(Color.white);
        }

        currentItemSelected = thisObject;
        currentItemSelected.SetColorItem(currentItemSelected.selectedColor);

        // Index into the player's accessory list. The in-use test uses it, and the signalizer
        // panel receives it.
        int index = GameManager.Instance._playerData.GetPlayerItemIndexByUniqueId(GameManager.ItemType.Accesories, uniqueIdItem);

        // An accessory already in use hides the equip button.
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[index].isUse)
        {
            equipButton.SetActive(false);
        }
        else
        {
            equipButton.SetActive(true);

            // Only an unused rod support gets the install panel. The panel receives the catalogue
            // id, the player's unique id and the list index before it is shown.
            if(GameManager.Instance.gameAccesories[gameItemIndex].type == GameManager.GameAccesories.Type.RodSupport)
            {
                installSignalizerOptionsContent.gameId = itemId;
                installSignalizerOptionsContent.playerUniqueId = uniqueIdItem;
                installSignalizerOptionsContent.playerIndexItem = index;

                installSignalizerOptionsContent.gameObject.SetActive(true);
            }
        }

        // This test runs after the in-use branch, so it can hide a button that the else branch has
        // just shown.
        if(GameManager.Instance.gameAccesories[itemId].type == GameManager.GameAccesories.Type.Signalizers)
        {
            equipButton.SetActive(false);
        }


        // The last test wins: without FScriptsHandler.Instance the button stays hidden whatever
        // the checks above decided. Equip also returns early for accessories in that case.
        if (!FScriptsHandler.Instance)
        {
            equipButton.SetActive(false);
        }

        // ShowItemDetails runs after the button logic. It sets the repair buttons but leaves the
        // equip button alone.
        ShowItemDetails(uniqueIdItem);
    }



    /// <summary>
    /// Fills the detail panel for the selected row. It reads the catalogue index from
    /// currentItemSelected.gameItemIndex, so the caller must set currentItemSelected first, and it
    /// stops when the unique id or the index is -1. Each category writes an image, a name and a
    /// stats text built line by line as "Label: value", then the description and brand logo. Baits
    /// use their own panel and add a fish list, and at the end the repair button is set from
    /// GetRepairCost.
    /// </summary>
    void ShowItemDetails(int uniqueIdItem)
    {

        // A -1 unique id shows nothing, and the panels and repair button keep their previous
        // state.
        if (uniqueIdItem == -1) return;

        int thisItemId = currentItemSelected.gameItemIndex;

        // A gameItemIndex of -1 also stops here, before any catalogue array is read.
        if (thisItemId == -1) return;
        

        switch (itemType)
        {
            case GameManager.ItemType.Rod:

                ItemsInfoContainer.gameObject.SetActive(true);
                bigImage.sprite = GameManager.Instance.gameRods[thisItemId].GetIconImage();
                nameItemText.text = GameManager.Instance.gameRods[thisItemId].name;
                // The stats text is replaced with = on its first line and then extended with +=,
                // so text from an earlier selection never remains.
                statsItemText.text = LanguageManager.Instance.GetText("TYPE") + ": ";
                statsItemText.text += GameManager.Instance.gameRods[thisItemId].type.ToString() + "\n";
                statsItemText.text += LanguageManager.Instance.GetText("STRENGTH") + ": ";
                // Strength is passed through GameManager.ConvertWeight before display.
                statsItemText.text += GameManager.Instance.ConvertWeight(GameManager.Instance.gameRods[thisItemId].strength) + "\n";
                // The catalogue length is a string. A comma is changed to a dot and the value is
                // parsed with the invariant culture, so "2,4" and "2.4" both read as 2.4 on any
                // system locale. A value that fails to parse leaves out the Length line.
                float currentRodLenght = 0;
                if (float.TryParse(GameManager.Instance.gameRods[thisItemId].length.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out currentRodLenght))
                {
                    statsItemText.text += LanguageManager.Instance.GetText("LENGTH") + ": ";
                    statsItemText.text += GameManager.Instance.ConvertLenghtWithUnit(currentRodLenght) + "\n";
                }
                statsItemText.text += LanguageManager.Instance.GetText("CW_ROD") + ": ";
                // Casting weight is shown as a range from cw.x to cw.y, each formatted by
                // ConvertWeightGramWithOz.
                statsItemText.text += GameManager.Instance.ConvertWeightGramWithOz(GameManager.Instance.gameRods[thisItemId].cw.x) + " - " + GameManager.Instance.ConvertWeightGramWithOz(GameManager.Instance.gameRods[thisItemId].cw.y) + "\n";

                statsItemText.text += LanguageManager.Instance.GetText("LEVEL") + ": ";
                statsItemText.text += GameManager.Instance.gameRods[thisItemId].Level.ToString() + "\n";

                statsItemText.text += LanguageManager.Instance.GetText("PRICE") + ": ";
                statsItemText.text += GameManager.Instance.gameRods[thisItemId].PriceNormal.ToString() + "\n";
                // In dev mode the computed repair cost is added for inspection. It has no trailing
                // newline and is always the last stats line.
                if (GameManager.Instance.isDevModeAllowed)
                {
                    int cost = GetRepairCost(uniqueIdItem, thisItemId);
                    statsItemText.text += "[DevMode] Repair Cost: " + cost + " $";
                }

                descriptionItemText.text = GameManager.Instance.gameRods[thisItemId].GetDescription();

                // The brand logo is shown only when a logo path is set. Otherwise the Image is
                // disabled, so the previous item's logo does not stay on screen.
                if (!string.IsNullOrEmpty(GameManager.Instance.gameRods[thisItemId].logoBrandImagePath))
                {
                    logoBrandImage.enabled = true;
                    logoBrandImage.sprite = GameManager.Instance.gameRods[thisItemId].GetLogoBrandImage();
                }
                else
                {
                    logoBrandImage.enabled = false;
                }
                break;
            // Reels show type, strength, level and price, with no length or casting-weight lines.
            case GameManager.ItemType.Reel:


                ItemsInfoContainer.gameObject.SetActive(true);
                bigImage.sprite = GameManager.Instance.gameReels[thisItemId].GetIconImage();
                nameItemText.text = GameManager.Instance.gameReels[thisItemId].name;
                statsItemText.text = LanguageManager.Instance.GetText("TYPE") + ": ";
                statsItemText.text += GameManager.Instance.gameReels[thisItemId].type.ToString() + "\n";
                statsItemText.text += LanguageManager.Instance.GetText("STRENGTH") + ": ";
                statsItemText.text += GameManager.Instance.ConvertWeight(GameManager.Instance.gameReels[thisItemId].strength) + "\n";

                statsItemText.text += LanguageManager.Instance.GetText("LEVEL") + ": ";
                statsItemText.text += GameManager.Instance.gameReels[thisItemId].Level.ToString() + "\n";

                statsItemText.text += LanguageManager.Instance.GetText("PRICE") + ": ";
                statsItemText.text += GameManager.Instance.gameReels[thisItemId].PriceNormal.ToString() + "\n";
                if (GameManager.Instance.isDevModeAllowed)
                {
                    int cost = GetRepairCost(uniqueIdItem, thisItemId);
                    statsItemText.text += "[DevMode] Repair Cost: " + cost + " $";
                }

                descriptionItemText.text = GameManager.Instance.gameReels[thisItemId].GetDescription();

                if (!string.IsNullOrEmpty(GameManager.Instance.gameReels[thisItemId].logoBrandImagePath))
                {
                    logoBrandImage.enabled = true;
                    logoBrandImage.sprite = GameManager.Instance.gameReels[thisItemId].GetLogoBrandImage();
                }
                else
                {
                    logoBrandImage.enabled = false;
                }
                break;
            // The line size is printed with a fixed mm suffix and is not converted, unlike the
            // strength line below.
            case GameManager.ItemType.Line:


                ItemsInfoContainer.gameObject.SetActive(true);
                bigImage.sprite = GameManager.Instance.gameLines[thisItemId].GetIconImage();
                nameItemText.text = GameManager.Instance.gameLines[thisItemId].name;
                statsItemText.text = LanguageManager.Instance.GetText("TYPE") + ": ";
                statsItemText.text += GameManager.Instance.gameLines[thisItemId].type.ToString() + "\n";

                statsItemText.text += LanguageManager.Instance.GetText("SIZE") + ": ";
                statsItemText.text += GameManager.Instance.gameLines[thisItemId].size.ToString() + " mm\n";
                statsItemText.text += LanguageManager.Instance.GetText("STRENGTH") + ": ";
                statsItemText.text += GameManager.Instance.ConvertWeight(GameManager.Instance.gameLines[thisItemId].strength) + "\n";

                statsItemText.text += LanguageManager.Instance.GetText("LEVEL") + ": ";
                statsItemText.text += GameManager.Instance.gameLines[thisItemId].Level.ToString() + "\n";


                statsItemText.text += LanguageManager.Instance.GetText("PRICE") + ": ";
                statsItemText.text += GameManager.Instance.gameLines[thisItemId].PriceNormal.ToString() + "\n";
                if (GameManager.Instance.isDevModeAllowed)
                {
                    int cost = GetRepairCost(uniqueIdItem, thisItemId);
                    statsItemText.text += "[DevMode] Repair Cost: " + cost + " $";
                }

                descriptionItemText.text = GameManager.Instance.gameLines[thisItemId].GetDescription();

                if (!string.IsNullOrEmpty(GameManager.Instance.gameLines[thisItemId].logoBrandImagePath))
                {
                    logoBrandImage.enabled = true;
                    logoBrandImage.sprite = GameManager.Instance.gameLines[thisItemId].GetLogoBrandImage();
                }
                else
                {
                    logoBrandImage.enabled = false;
                }
                break;
            // Floats show displacement, in grams with ounces, instead of strength.
            case GameManager.ItemType.Float:


                ItemsInfoContainer.gameObject.SetActive(true);
                bigImage.sprite = GameManager.Instance.gameFloats[thisItemId].GetIconImage();
                nameItemText.text = GameManager.Instance.gameFloats[thisItemId].name;
                statsItemText.text = LanguageManager.Instance.GetText("TYPE") + ": ";
                statsItemText.text += GameManager.Instance.gameFloats[thisItemId].type.ToString() + "\n";
                statsItemText.text += LanguageManager.Instance.GetText("DISPLACEMENT") + ": ";
                statsItemText.text += GameManager.Instance.ConvertWeightGramWithOz(GameManager.Instance.gameFloats[thisItemId].displacement) + "\n";

                statsItemText.text += LanguageManager.Instance.GetText("LEVEL") + ": ";
                statsItemText.text += GameManager.Instance.gameFloats[thisItemId].Level.ToString() + "\n";

                statsItemText.text += LanguageManager.Instance.GetText("PRICE") + ": ";
                statsItemText.text += GameManager.Instance.gameFloats[thisItemId].PriceNormal.ToString() + "\n";
                if (GameManager.Instance.isDevModeAllowed)
                {
                    int cost = GetRepairCost(uniqueIdItem, thisItemId);
                    statsItemText.text += "[DevMode] Repair Cost: " + cost + " $";
                }

                descriptionItemText.text = GameManager.Instance.gameFloats[thisItemId].GetDescription();

                if (!string.IsNullOrEmpty(GameManager.Instance.gameFloats[thisItemId].logoBrandImagePath))
                {
                    logoBrandImage.enabled = true;
                    logoBrandImage.sprite = GameManager.Instance.gameFloats[thisItemId].GetLogoBrandImage();
                }
                else
                {
                    logoBrandImage.enabled = false;
                }
                break;
            // Hooks use GetName and GetSizetext, and their colour is shown through a localisation
            // key.
            case GameManager.ItemType.Hook:


                ItemsInfoContainer.gameObject.SetActive(true);
                bigImage.sprite = GameManager.Instance.gameHooks[thisItemId].GetIconImage();
                nameItemText.text = GameManager.Instance.gameHooks[thisItemId].GetName();
                statsItemText.text = LanguageManager.Instance.GetText("TYPE") + ": ";
                statsItemText.text += GameManager.Instance.gameHooks[thisItemId].type.ToString() + "\n";
                statsItemText.text += LanguageManager.Instance.GetText("SIZE") + ": ";
                statsItemText.text += GameManager.Instance.gameHooks[thisItemId].GetSizetext() + "\n";
                statsItemText.text += LanguageManager.Instance.GetText("COLOR") + ": ";
                // The key is the colour enum name in upper case plus _COLOR. A value named Red
                // would look up RED_COLOR.
                statsItemText.text += LanguageManager.Instance.GetText(GameManager.Instance.gameHooks[thisItemId].color.ToString().ToUpper() + "_COLOR") + "\n";

                statsItemText.text += LanguageManager.Instance.GetText("LEVEL") + ": ";
                statsItemText.text += GameManager.Instance.gameHooks[thisItemId].Level.ToString() + "\n";

                statsItemText.text += LanguageManager.Instance.GetText("PRICE") + ": ";
                statsItemText.text += GameManager.Instance.gameHooks[thisItemId].PriceNormal.ToString() + "\n";
                if (GameManager.Instance.isDevModeAllowed)
                {
                    int cost = GetRepairCost(uniqueIdItem, thisItemId);
                    statsItemText.text += "[DevMode] Repair Cost: " + cost + " $";
                }

                descriptionItemText.text = GameManager.Instance.gameHooks[thisItemId].GetDescription();

                if (!string.IsNullOrEmpty(GameManager.Instance.gameHooks[thisItemId].logoBrandImagePath))
                {
                    logoBrandImage.enabled = true;
                    logoBrandImage.sprite = GameManager.Instance.gameHooks[thisItemId].GetLogoBrandImage();
                }
                else
                {
                    logoBrandImage.enabled = false;
                }
                break;
            // Baits fill the separate bait panel, where type, level and weight each have their own
            // Text.
            case GameManager.ItemType.Bait:

                ItemsInfoContainerBait.gameObject.SetActive(true);
                bigImageBait.sprite = GameManager.Instance.gameBaits[thisItemId].GetIconImage();
                nameItemTextBait.text = GameManager.Instance.gameBaits[thisItemId].GetName();
                TypeTextBait.text = LanguageManager.Instance.GetText("TYPE") + ": ";
                // The localisation key is the bait type in upper case plus _TYPE. Spinning gives
                // SPINNING_TYPE.
                TypeTextBait.text += LanguageManager.Instance.GetText(GameManager.Instance.gameBaits[thisItemId].type.ToString().ToUpper() + "_TYPE") + "\n";

                LevelTextBait.text = LanguageManager.Instance.GetText("LEVEL") + ": ";
                LevelTextBait.text += GameManager.Instance.gameBaits[thisItemId].Level.ToString() + "\n";

                // Only Spinning baits show a weight, in grams. For other baits the text is
                // cleared, so an earlier weight does not remain.
                if (GameManager.Instance.gameBaits[thisItemId].type == GameManager.GameBaits.Type.Spinning)
                {
                    WeightTextBait.text = LanguageManager.Instance.GetText("WEIGHT") + ": ";
                    WeightTextBait.text += GameManager.Instance.gameBaits[thisItemId].weight.ToString() + " g\n";
                }
                else
                {
                    WeightTextBait.text = "";
                }

                // Dev mode adds the repair cost to the weight text, because the bait panel has no
                // stats text.
                if (GameManager.Instance.isDevModeAllowed)
                {
                    int cost = GetRepairCost(uniqueIdItem, thisItemId);
                    WeightTextBait.text += "[DevMode] Repair Cost: " + cost + " $";
                }

                descriptionItemTextBait.text = GameManager.Instance.gameBaits[thisItemId].GetDescription();

                if (!string.IsNullOrEmpty(GameManager.Instance.gameBaits[thisItemId].logoBrandImagePath))
                {
                    logoBrandImageBait.enabled = true;
                    logoBrandImageBait.sprite = GameManager.Instance.gameBaits[thisItemId].GetLogoBrandImage();
                }
                else
                {
                    logoBrandImageBait.enabled = false;
                }


                // The fish list is cleared and its scrollbar value set to 1 before it is filled
                // again.
                GameManager.TruncateContainer(TakingFishBaitContainer);
                FishListItemScrollBar.value = 1;

                // Collects every fish whose accepted lists contain this bait's catalogue id.
                List<GameManager.GameFish> fishList = new List<GameManager.GameFish>();

                #region Check Fish List

                // Spinning baits are checked against each fish's acceptFishLures, and other baits
                // against acceptFishBaits. A fish with two matching entries is added twice.
                if( GameManager.Instance.gameBaits[thisItemId].type == GameManager.GameBaits.Type.Spinning)
                {
                    for (int i = 0; i < GameManager.Instance.gameFish.Length; i++)
                    {
                        for (int j = 0; j < GameManager.Instance.gameFish[i].acceptFishLures.Count; j++)
                        {
                            if (GameManager.Instance.gameFish[i].acceptFishLures[j].baitId == GameManager.Instance.gameBaits[thisItemId].id)
                            {
                                fishList.Add(GameManager.Instance.gameFish[i]);
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < GameManager.Instance.gameFish.Length; i++)
                    {
                        for (int j = 0; j < GameManager.Instance.gameFish[i].acceptFishBaits.Count; j++)
                        {
                            if (GameManager.Instance.gameFish[i].acceptFishBaits[j].baitId == GameManager.Instance.gameBaits[thisItemId].id)
                            {
                                fishList.Add(GameManager.Instance.gameFish[i]);
                            }
                        }
                    }
                }
                


                // Ordered by display name from GetFishName.
                GameManager.GameFish[] orderedFishList = fishList.OrderBy(fish => fish.GetFishName()).ToArray();

                #endregion

                //Filtr fish only on current map
                List<GameManager.GameFish> newOrderedFishList = new List<GameManager.GameFish>();

                // When FScriptsHandler.Instance is present, only fish whose species appears in a
                // location with the current scene's sceneID are kept. The result follows the
                // location's species order, so it is sorted by name again below. Without the
                // handler, the unfiltered list is used.
                if (FScriptsHandler.Instance)
                {
                    int currentSceneID = FScriptsHandler.Instance.m_SceneSettings.sceneID;

                    for (int i = 0; i < GameManager.Instance.gameLocations.Length; i++)
                    {

                        if (GameManager.Instance.gameLocations[i].sceneID == currentSceneID)
                        {
                            for (int j = 0; j < GameManager.Instance.gameLocations[i].fishSpecies.Length; j++)
                            {

                                for (int k = 0; k < orderedFishList.Length; k++)
                                {
                                    if (orderedFishList[k].speciesName == GameManager.Instance.gameLocations[i].fishSpecies[j])
                                    {
                                        newOrderedFishList.Add(orderedFishList[k]);
                                    }
                                }
                            }
                        }
                    }
                    orderedFishList = newOrderedFishList.ToArray();
                }

                // An empty result shows NO_FISH_IN_LIST and clears the header. Otherwise the
                // TAKES_ON header is shown and the notice is cleared.
                if (orderedFishList.Length == 0)
                {
                    takesOnTextBait.text = "";
                    NoneFishTextBait.text = LanguageManager.Instance.GetText("NO_FISH_IN_LIST");
                }
                else
                {
                    takesOnTextBait.text = LanguageManager.Instance.GetText("TAKES_ON");
                    NoneFishTextBait.text = "";
                }

                // This second sort restores name order after the location filter.
                orderedFishList = orderedFishList.OrderBy(fish => fish.GetFishName()).ToArray();

                for (int i = 0; i < orderedFishList.Length; i++)
                {
                    {
                        // Each list row receives the fish's name and the icon returned by
                        // GetFishIcon(10).
                        BaitFishListItem newListItem = Instantiate(FishListItemPrefab, TakingFishBaitContainer).GetComponent<BaitFishListItem>();
                        newListItem.fishName = orderedFishList[i].GetFishName();
                        newListItem.fishIcon = orderedFishList[i].GetFishIcon(10);
                    }                  
                }
                break;

            // Feeders show only type, level and price.
            case GameManager.ItemType.Feeder:

                ItemsInfoContainer.gameObject.SetActive(true);
                bigImage.sprite = GameManager.Instance.gameFeeders[thisItemId].GetIconImage();
                nameItemText.text = GameManager.Instance.gameFeeders[thisItemId].name;
                statsItemText.text = LanguageManager.Instance.GetText("TYPE") + ": ";
                statsItemText.text += GameManager.Instance.gameFeeders[thisItemId].type.ToString() + "\n";

                statsItemText.text += LanguageManager.Instance.GetText("LEVEL") + ": ";
                statsItemText.text += GameManager.Instance.gameFeeders[thisItemId].Level.ToString() + "\n";

                statsItemText.text += LanguageManager.Instance.GetText("PRICE") + ": ";
                statsItemText.text += GameManager.Instance.gameFeeders[thisItemId].PriceNormal.ToString() + "\n";
                if (GameManager.Instance.isDevModeAllowed)
                {
                    int cost = GetRepairCost(uniqueIdItem, thisItemId);
                    statsItemText.text += "[DevMode] Repair Cost: " + cost + " $";
                }

                descriptionItemText.text = GameManager.Instance.gameFeeders[thisItemId].GetDescription();

                if (!string.IsNullOrEmpty(GameManager.Instance.gameFeeders[thisItemId].logoBrandImagePath))
                {
                    logoBrandImage.enabled = true;
                    logoBrandImage.sprite = GameManager.Instance.gameFeeders[thisItemId].GetLogoBrandImage();
                }
                else
                {
                    logoBrandImage.enabled = false;
                }
                break;
            // Leaders show type, strength through ConvertWeight, level and price, and use GetName
            // for the title.
            case GameManager.ItemType.Leader:

                ItemsInfoContainer.gameObject.SetActive(true);
                bigImage.sprite = GameManager.Instance.gameLeaders[thisItemId].GetIconImage();
                nameItemText.text = GameManager.Instance.gameLeaders[thisItemId].GetName();
                statsItemText.text = LanguageManager.Instance.GetText("TYPE") + ": ";
                statsItemText.text += GameManager.Instance.gameLeaders[thisItemId].type.ToString() + "\n";
                statsItemText.text += LanguageManager.Instance.GetText("STRENGTH") + ": ";
                statsItemText.text += GameManager.Instance.ConvertWeight(GameManager.Instance.gameLeaders[thisItemId].strength) + "\n";

                statsItemText.text += LanguageManager.Instance.GetText("LEVEL") + ": ";
                statsItemText.text += GameManager.Instance.gameLeaders[thisItemId].Level.ToString() + "\n";

                statsItemText.text += LanguageManager.Instance.GetText("PRICE") + ": ";
                statsItemText.text += GameManager.Instance.gameLeaders[thisItemId].PriceNormal.ToString() + "\n";
                if (GameManager.Instance.isDevModeAllowed)
                {
                    int cost = GetRepairCost(uniqueIdItem, thisItemId);
                    statsItemText.text += "[DevMode] Repair Cost: " + cost + " $";
                }

                descriptionItemText.text = GameManager.Instance.gameLeaders[thisItemId].GetDescription();

                if (!string.IsNullOrEmpty(GameManager.Instance.gameLeaders[thisItemId].logoBrandImagePath))
                {
                    logoBrandImage.enabled = true;
                    logoBrandImage.sprite = GameManager.Instance.gameLeaders[thisItemId].GetLogoBrandImage();
                }
                else
                {
                    logoBrandImage.enabled = false;
                }
                break;
            // Weights show their own weight under ITEM_WEIGHT and have no type line.
            case GameManager.ItemType.Weight:

                ItemsInfoContainer.gameObject.SetActive(true);
                bigImage.sprite = GameManager.Instance.gameWeights[thisItemId].GetIconImage();
                nameItemText.text = GameManager.Instance.gameWeights[thisItemId].GetName();
                statsItemText.text = LanguageManager.Instance.GetText("ITEM_WEIGHT") + ": ";
                statsItemText.text += GameManager.Instance.ConvertWeightGramWithOz(GameManager.Instance.gameWeights[thisItemId].weight) + "\n";

                statsItemText.text += LanguageManager.Instance.GetText("LEVEL") + ": ";
                statsItemText.text += GameManager.Instance.gameWeights[thisItemId].Level.ToString() + "\n";

                statsItemText.text += LanguageManager.Instance.GetText("PRICE") + ": ";
                statsItemText.text += GameManager.Instance.gameWeights[thisItemId].PriceNormal.ToString() + "\n";
                if (GameManager.Instance.isDevModeAllowed)
                {
                    int cost = GetRepairCost(uniqueIdItem, thisItemId);
                    statsItemText.text += "[DevMode] Repair Cost: " + cost + " $";
                }

                descriptionItemText.text = GameManager.Instance.gameWeights[thisItemId].GetDescription();

                if (!string.IsNullOrEmpty(GameManager.Instance.gameWeights[thisItemId].logoBrandImagePath))
                {
                    logoBrandImage.enabled = true;
                    logoBrandImage.sprite = GameManager.Instance.gameWeights[thisItemId].GetLogoBrandImage();
                }
                else
                {
                    logoBrandImage.enabled = false;
                }
                break;
            // Accessories show only level and price.
            case GameManager.ItemType.Accesories:

                ItemsInfoContainer.gameObject.SetActive(true);
                bigImage.sprite = GameManager.Instance.gameAccesories[thisItemId].GetIconImage();
                nameItemText.text = GameManager.Instance.gameAccesories[thisItemId].GetName();

                statsItemText.text = LanguageManager.Instance.GetText("LEVEL") + ": ";
                statsItemText.text += GameManager.Instance.gameAccesories[thisItemId].Level.ToString() + "\n";

                statsItemText.text += LanguageManager.Instance.GetText("PRICE") + ": ";
                statsItemText.text += GameManager.Instance.gameAccesories[thisItemId].PriceNormal.ToString() + "\n";
                if (GameManager.Instance.isDevModeAllowed)
                {
                    int cost = GetRepairCost(uniqueIdItem, thisItemId);
                    statsItemText.text += "[DevMode] Repair Cost: " + cost + " $";
                }

                descriptionItemText.text = GameManager.Instance.gameAccesories[thisItemId].GetDescription();

                if (!string.IsNullOrEmpty(GameManager.Instance.gameAccesories[thisItemId].logoBrandImagePath))
                {
                    logoBrandImage.enabled = true;
                    logoBrandImage.sprite = GameManager.Instance.gameAccesories[thisItemId].GetLogoBrandImage();
                }
                else
                {
                    logoBrandImage.enabled = false;
                }
                break;
        }

        // GetRepairCost prices only rods and reels, so other categories get 0 and the button is
        // hidden. A positive cost shows the price. -1, from a zero-priced rod or reel, shows a
        // free repair. 0, from no match or wear at 100, hides the button.
        int cointCost = GetRepairCost(uniqueIdItem, thisItemId);

        if (cointCost > 0)
        {
            repairButton.SetActive(true);
            reapairCost.text = "$ " + cointCost;
        }
        else if (cointCost == -1)
        {
            repairButton.SetActive(true);
            reapairCost.text = "$ 0";
        }
        else
        {
            repairButton.SetActive(false);
        }

        // The bait repair button is hidden every time.
        repairButtonBait.SetActive(false);
        Debug.Log("Reperuj " + cointCost);
    }

    bool FishOnMap(GameManager.GameFish[] list, GameManager.FishSpecies species)
    {
        for (int i = 0; i < list.Length; i++)
        {
            if(list[i].speciesName == species)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the price of restoring a rod or reel to full wear. The price is 15% of the catalogue
    /// price truncated to int, or -1 when that price is 0. It is 0 when no worn entry matches the
    /// unique id or the category is neither rod nor reel. Inventory and all slots are searched, and
    /// a later match overwrites an earlier one. The free_repair skill then halves a positive cost,
    /// rounding the discount up: price 999 gives 149, minus 75, which is 74.
    /// </summary>
    int GetRepairCost(int uniqueIdItem, int itemGameIndex)
    {
        int cost = 0;

        switch (itemType)
        {
            case GameManager.ItemType.Rod:
                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods.Count; i++)
                {
                    // Wear below 100 counts as damage. An entry at 100 leaves the cost unchanged.
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].uniqueId == uniqueIdItem && Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].wear < 100)
                    {
                        // For inventory rods, the price comes from the catalogue index the caller
                        // passed in, not from this entry's ID.
                        float price = GameManager.Instance.gameRods[itemGameIndex].GetPrice();

                        if (price == 0)
                        {
                            cost = -1;
                        }
                        else
                        {
                            // The cast truncates: price 1000 gives 150, and price 10 gives 1.
                            cost = (int)(price * 0.15f);
                        }
                    }
                    
                }

                // Equipped rods are checked too, because an equipped rod is not in PlayerRods.
                // Here the catalogue index comes from the slot's own rod ID.
                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[i].rod.uniqueId == uniqueIdItem && Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[i].rod.wear < 100)
                    {
                        int rodGameIndex = GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Rod, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[i].rod.ID);

                        float price = GameManager.Instance.gameRods[rodGameIndex].GetPrice();
                        if (price == 0)
                        {
                            cost = -1;
                        }
                        else
                        {
                            cost = (int)(price * 0.15f);
                        }
                    }
                }
                break;
            case GameManager.ItemType.Reel:
                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i].uniqueId == uniqueIdItem && Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i].wear < 100)
                    {
                        float price = GameManager.Instance.gameReels[itemGameIndex].GetPrice();

                        if (price == 0)
                        {
                            cost = -1;
                        }
                        else
                        {
                            cost = (int)(price * 0.15f);
                        }

                    }
                }

                // Equipped reels use the catalogue index passed in by the caller.
                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[i].reel.uniqueId == uniqueIdItem && Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[i].reel.wear < 100)
                    {
                        float price = GameManager.Instance.gameReels[itemGameIndex].GetPrice();

                        if (price == 0)
                        {
                            cost = -1;
                        }
                        else
                        {
                            cost = (int)(price * 0.15f);
                        }
                    }
                }
                break;
        }

        // Only a positive cost is discounted, so the -1 free marker and 0 pass through unchanged.
        // Example: 150 becomes 150 - ceil(75) = 75, and 1 becomes 1 - ceil(0.5) = 0.
        if(cost > 0 && Singleton<SaveDataManager>.Instance.HasCurrentPlayerSkill(GameManager.Skills.free_repair))
        {
            cost -= Mathf.CeilToInt(cost * 0.5f);
        }

        return cost;
    }

    /// <summary>
    /// Repair button handler for the selected row. It finds the catalogue index and prices the
    /// repair, and refuses when cash is short outside sandbox mode. It then sets wear to 100 on
    /// every inventory and slot copy with the selected unique id and raises OnItemRepairGlobal.
    /// Finally it charges a positive cost and rebuilds the list with the current tab.
    /// </summary>
    public void Repair()
    {
        int currentUniqueId = 0;
        // The item id is resolved from the row's unique id. When that returns -1, rods and reels
        // fall back to the ID stored on the row, and other categories keep index 0.
        int itemId = GameManager.Instance._playerData.GetItemIdByUniqueId(itemType, currentItemSelected.itemUniqueId);

        if (itemId != -1)
        {
            // The value stored here is the catalogue index that GetRepairCost uses for pricing.
            currentUniqueId = GameManager.Instance._playerData.GetGameItemIndexByItemId(itemType, itemId);
        }
        else
        {
            if (itemType == GameManager.ItemType.Rod)
            {
                currentUniqueId = GameManager.Instance._playerData.GetGameItemIndexByItemId(itemType, currentItemSelected.rod.ID);
            }

            if (itemType == GameManager.ItemType.Reel)
            {
                currentUniqueId = GameManager.Instance._playerData.GetGameItemIndexByItemId(itemType, currentItemSelected.reel.ID);
            }
        }


        // A cost of -1 or 0 is never charged, because only a positive cost is subtracted further
        // down.
        int cointCost = GetRepairCost(currentItemSelected.itemUniqueId, currentUniqueId);

        // Sandbox sessions skip the cash check. A positive cost is still subtracted later.
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerCash < cointCost && !Singleton<SaveDataManager>.Instance.IsCurrentlySandbox())
        {
            GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("CASH_OUT_REPAIR"), equipmentManager.GetComponent<Canvas>().transform);
            return;
        }


        // Every matching copy is reset, not only the first, so the inventory entry and any slot
        // holding the same unique id end with the same wear. Other categories change nothing here.
        switch (itemType)
        {
            case GameManager.ItemType.Rod:
                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].uniqueId == currentItemSelected.itemUniqueId)
                    {
                        // 100 is the wear value that GetRepairCost treats as needing no repair, so
                        // the row's repair button disappears after the rebuild.
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].wear = 100;
                    }
                }

                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[i].rod.uniqueId == currentItemSelected.itemUniqueId)
                    {
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[i].rod.wear = 100;
                    }
                }
                break;
            case GameManager.ItemType.Reel:
                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i].uniqueId == currentItemSelected.itemUniqueId)
                    {
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i].wear = 100;
                    }
                }

                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[i].reel.uniqueId == currentItemSelected.itemUniqueId)
                    {
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[i].reel.wear = 100;
                    }
                }
                break;
        }

        OnItemRepairGlobal?.Invoke();

        // The charge is passed to AddSubPlayerCashValue as a negative amount.
        if (cointCost > 0)
        {
            GameManager.Instance._playerData.AddSubPlayerCashValue(-cointCost);
        }

        // The row's damage marker and the slot markers are updated directly, before the list is
        // rebuilt.
        currentItemSelected.damageSignImage.gameObject.SetActive(false);
        equipmentManager.checkAndShowDamageSignSlot();
        repairButton.SetActive(false);
        repairButtonBait.SetActive(false);
        // The rebuild keeps the tab and selection, because RefreshSort does not reset the panels.
        RefreshSort();
    }

    bool CheckIsItemEquiped(GameManager.ItemType itemType, int uniqueIdItem)
    {
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip.Count; i++)
        {
            switch (itemType)
            {
                case GameManager.ItemType.Rod:
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[i].rod.uniqueId == uniqueIdItem)
                    {
                        return true;
                    }
                    break;
                case GameManager.ItemType.Reel:
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[i].reel.uniqueId == uniqueIdItem)
                    {
                        return true;
                    }
                    break;
                case GameManager.ItemType.Line:
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[i].line.uniqueId == uniqueIdItem)
                    {
                        return true;
                    }
                    break;
                case GameManager.ItemType.Float:
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[i].ffloat.uniqueId == uniqueIdItem)
                    {
                        return true;
                    }
                    break;
                case GameManager.ItemType.Leader:
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[i].leader.uniqueId == uniqueIdItem)
                    {
                        return true;
                    }
                    break;
                case GameManager.ItemType.Feeder:
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[i].feeder.uniqueId == uniqueIdItem)
                    {
                        return true;
                    }
                    break;
                case GameManager.ItemType.Hook:
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[i].hook.uniqueId == uniqueIdItem)
                    {
                        return true;
                    }
                    break;
                case GameManager.ItemType.Bait:
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[i].bait.uniqueId == uniqueIdItem)
                    {
                        return true;
                    }
                    break;
                case GameManager.ItemType.Weight:
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[i].weight.uniqueId == uniqueIdItem)
                    {
                        return true;
                    }
                    break;
            }
        }

        return false;
    }

    /// <summary>
    /// Checks that a candidate rod fits the reel already in the active slot. A Casting rod needs a
    /// Casting reel, and any other rod needs a non-Casting reel. An empty reel slot always passes.
    /// Example: a Spinning rod with a Casting reel fails, and a Universal rod with a Spinning reel
    /// passes.
    /// </summary>
    bool ValidateRodByReelTypes(int newRodId)
    {
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].reel.isNull) return true;

        int rodGameIndex = GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Rod, newRodId);
        int reelGameIndex = GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Reel, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].reel.ID);

        if(GameManager.Instance.gameRods[rodGameIndex].type == GameManager.GameRods.Type.Casting)
        {
            if (GameManager.Instance.gameReels[reelGameIndex].type == GameManager.GameReels.Type.Casting)
            {               
                return true;
            }
            else
            {              
                return false;
            }
        }
        else
        {
            if(GameManager.Instance.gameReels[reelGameIndex].type == GameManager.GameReels.Type.Casting)
            {               
                return false;
            }
            else
            {               
                return true;
            }
        }
    }

    /// <summary>
    /// Mirror check of a candidate reel against the equipped rod, with the same rule that Casting
    /// pairs only with Casting. An empty rod slot always passes.
    /// </summary>
    bool ValidateReelByRodTypes(int newReelId)
    {
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].rod.isNull) return true;

        int rodGameIndex = GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Rod, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].rod.ID);
        int reelGameIndex = GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Reel, newReelId);

        if (GameManager.Instance.gameReels[reelGameIndex].type == GameManager.GameReels.Type.Casting)
        {
            if (GameManager.Instance.gameRods[rodGameIndex].type == GameManager.GameRods.Type.Casting)
            {
              
                return true;
            }
            else
            {             
                return false;
            }
        }
        else
        {
            if (GameManager.Instance.gameRods[rodGameIndex].type == GameManager.GameRods.Type.Casting)
            {          
                return false;
            }
            else
            {               
                return true;
            }
        }
    }

    /// <summary>
    /// Equip button handler. For most categories it returns the current item to the inventory with
    /// UnEquip, copies the selected inventory entry into the active slot with amount 1, and takes
    /// one from the stack, removing the entry at zero. It then closes the pop-up. Rods and reels
    /// add type-compatibility rules, and accessories are marked in use instead of moving into a
    /// slot. ShowRefreshItems runs at the end unless a branch returns early.
    /// </summary>
    public void Equip()
    {

            // Raised before any of the checks below.
            OnItemEquipGlobal?.Invoke();

        switch (itemType)
        {
            case GameManager.ItemType.Rod:
                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods.Count; i++)
                {
                    if(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].uniqueId == currentItemSelected.itemUniqueId)
                    {
                        // The type-change rules apply only when a rod is already equipped. An
                        // empty slot takes the new rod directly.
                        if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].rod.isNull)
                        {
                            int currRodGameIndex = GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Rod, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].rod.ID);
                            int newRodGameIndex = GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Rod, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].ID);

                            // When the rod type changes, the reel is removed only if it no longer
                            // fits, while float, feeder, weight, hook and bait are always removed.
                            // Line and leader stay. Switching between two rods of the same type
                            // keeps everything.
                            if (GameManager.Instance.gameRods[currRodGameIndex].type != GameManager.Instance.gameRods[newRodGameIndex].type)
                            {
                                if (!ValidateRodByReelTypes(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].ID))
                                {
                                    UnEquip(GameManager.ItemType.Reel);
                                }

                                UnEquip(GameManager.ItemType.Float);
                                UnEquip(GameManager.ItemType.Feeder);
                                UnEquip(GameManager.ItemType.Weight);
                                UnEquip(GameManager.ItemType.Hook);
                                UnEquip(GameManager.ItemType.Bait);

                                Debug.Log("Unequip all");
                            }
                        }

                        // The old rod goes back to inventory first. If it merges into the selected
                        // entry's stack, that stack grows before it shrinks. Example: equipping
                        // from a stack of 2 leaves 1, and from a stack of 1 the entry is removed.
                        UnEquip(GameManager.ItemType.Rod);
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].rod.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i]);
                        // The slot always holds a single item, whatever the size of the stack it
                        // came from.
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].rod.amount = 1;
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].amount--;
                        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].amount <= 0)
                        {
                            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods.Remove(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i]);
                        }

                        // The pop-up closes once the rod is equipped, and the loop still runs to
                        // its end.
                        equipmentManager.HidePopupByBtn();
                    }
                }
                break;
            case GameManager.ItemType.Reel:
                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i].uniqueId == currentItemSelected.itemUniqueId)
                    {
                        // A reel that does not fit the equipped rod is refused with
                        // REEL_TYPE_INVALID. The method returns before the current reel is touched
                        // and before ShowRefreshItems.
                        if(!ValidateReelByRodTypes(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i].ID))
                        {
                            Debug.Log("Nie odpowiedni typ wedki do wybranego kolowrotka");
                            GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("REEL_TYPE_INVALID"), equipmentManager.GetComponent<Canvas>().transform);
                            return;
                        }

                        UnEquip(GameManager.ItemType.Reel);
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].reel.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i]);
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].reel.amount = 1;
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i].amount--;
                        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i].amount <= 0)
                        {
                            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels.Remove(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i]);
                        }

                        equipmentManager.HidePopupByBtn();
                    }
                }
                break;
            case GameManager.ItemType.Line:
                // Lines and the categories below unequip before searching, so the slot is already
                // empty when the selected entry is copied in.
                UnEquip(GameManager.ItemType.Line);
                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i].uniqueId == currentItemSelected.itemUniqueId)
                    {
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].line.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i]);
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].line.amount = 1;
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i].amount--;
                        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i].amount <= 0)
                        {
                            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines.Remove(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i]);
                        }

                        equipmentManager.HidePopupByBtn();
                    }
                }
                break;
            case GameManager.ItemType.Float:
                UnEquip(GameManager.ItemType.Float);
                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[i].uniqueId == currentItemSelected.itemUniqueId)
                    {
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].ffloat.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[i]);
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].ffloat.amount = 1;
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[i].amount--;
                        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[i].amount <= 0)
                        {
                            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats.Remove(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[i]);
                        }

                        equipmentManager.HidePopupByBtn();
                    }
                }
                break;
            case GameManager.ItemType.Hook:
                UnEquip(GameManager.ItemType.Hook);
                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i].uniqueId == currentItemSelected.itemUniqueId)
                    {
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].hook.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i]);
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].hook.amount = 1;
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i].amount--;
                        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i].amount <= 0)
                        {
                            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks.Remove(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i]);
                        }

                        equipmentManager.HidePopupByBtn();
                    }
                }
                break;
            case GameManager.ItemType.Bait:
                // No bait-type check is made here. The compatibility rules exist only in
                // SelectItem's button logic.
                UnEquip(GameManager.ItemType.Bait);
                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i].uniqueId == currentItemSelected.itemUniqueId)
                    {
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].bait.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i]);
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].bait.amount = 1;
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i].amount--;
                        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i].amount <= 0)
                        {
                            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits.Remove(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i]);
                        }

                        equipmentManager.HidePopupByBtn();
                    }
                }
                break;
            case GameManager.ItemType.Feeder:
                UnEquip(GameManager.ItemType.Feeder);
                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders[i].uniqueId == currentItemSelected.itemUniqueId)
                    {
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].feeder.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders[i]);
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].feeder.amount = 1;
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders[i].amount--;
                        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders[i].amount <= 0)
                        {
                            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders.Remove(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders[i]);
                        }
                        equipmentManager.HidePopupByBtn();
                    }
                }
                break;
            case GameManager.ItemType.Leader:
                UnEquip(GameManager.ItemType.Leader);
                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[i].uniqueId == currentItemSelected.itemUniqueId)
                    {
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].leader.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[i]);
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].leader.amount = 1;
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[i].amount--;
                        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[i].amount <= 0)
                        {
                            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders.Remove(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[i]);
                        }

                        equipmentManager.HidePopupByBtn();
                    }
                }
                break;
            case GameManager.ItemType.Weight:
                UnEquip(GameManager.ItemType.Weight);
                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights[i].uniqueId == currentItemSelected.itemUniqueId)
                    {
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].weight.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights[i]);
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].weight.amount = 1;
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights[i].amount--;
                        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights[i].amount <= 0)
                        {
                            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights.Remove(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights[i]);
                        }

                        equipmentManager.HidePopupByBtn();
                    }
                }
                break;
            case GameManager.ItemType.Accesories:
                // Accessories need FScriptsHandler.Instance. Without it the method returns before
                // ShowRefreshItems.
                if (!FScriptsHandler.Instance) return;
                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[i].uniqueId == currentItemSelected.itemUniqueId)
                    {
                        // While m_PlayerMain has a current rod, the accessory is refused with
                        // CANT_USE_ITEM_BY_ROD. This branch finds the canvas with a new
                        // FindObjectOfType call.
                        if (FScriptsHandler.Instance.m_PlayerMain.currentRod)
                        {
                            GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("CANT_USE_ITEM_BY_ROD"), FindObjectOfType<EquipmentManager>().GetComponent<Canvas>().transform);
                        }
                        else
                        {
                            // An accessory already in use is left alone. Otherwise it is flagged
                            // isUse, its ID and unique id are passed to the inventory manager's
                            // assign fields, and UnloadAddectiveScene is called.
                            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[i].isUse == false)
                            {
                                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[i].isUse = true;
                                FScriptsHandler.Instance.m_InventoryManager.assignAccesoryId = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[i].ID;
                                FScriptsHandler.Instance.m_InventoryManager.assignAccesoryUniqueID = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[i].uniqueId;

                                Debug.Log("Use accesoty id: " + currentItemSelected.itemUniqueId);

                                GameManager.Instance.UnloadAddectiveScene();
                            }
                        }
                    }
                }
                break;
        }

        // Runs after every branch that did not return early.
        equipmentManager.ShowRefreshItems();
    }

    /// <summary>
    /// Unequip button handler. It removes the item of the pop-up's itemType field from the active
    /// slot and clears the parts that depend on it. Removing a rod also clears reel, float, feeder,
    /// weight, hook, line, bait and leader; removing a reel clears the same parts except the rod.
    /// UnEquip does nothing for an empty part, and the pop-up then closes.
    /// </summary>
    public void UnEquipButton(GameManager.ItemType itemtype)
    {
        UnEquip(itemType);

        if(itemType == GameManager.ItemType.Rod)
        {
            UnEquip(GameManager.ItemType.Reel);
            UnEquip(GameManager.ItemType.Float);
            UnEquip(GameManager.ItemType.Feeder);
            UnEquip(GameManager.ItemType.Weight);
            UnEquip(GameManager.ItemType.Hook);
            UnEquip(GameManager.ItemType.Line);
            UnEquip(GameManager.ItemType.Bait);
            UnEquip(GameManager.ItemType.Leader);
        }

        if(itemType == GameManager.ItemType.Reel)
        {
            UnEquip(GameManager.ItemType.Float);
            UnEquip(GameManager.ItemType.Feeder);
            UnEquip(GameManager.ItemType.Weight);
            UnEquip(GameManager.ItemType.Hook);
            UnEquip(GameManager.ItemType.Line);
            UnEquip(GameManager.ItemType.Bait);
            UnEquip(GameManager.ItemType.Leader);
        }

        equipmentManager.HidePopupByBtn();
    }

    /// <summary>
    /// Moves the active slot's item of the given category back to the inventory and empties that
    /// slot part. If an equivalent inventory entry exists, only its amount is raised; otherwise a
    /// new entry built from the slot data is added. Equivalence is ID plus wear for rods and reels,
    /// ID plus lenght for lines, and ID alone for the rest. An empty slot part returns at once.
    /// </summary>
    void UnEquip(GameManager.ItemType itemTypeS)
    {
        switch (itemTypeS)
        {
            case GameManager.ItemType.Rod:
                // isNull marks an empty slot part, so there is nothing to return.
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].rod.isNull)
                {
                    return;
                }

                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods.Count; i++)
                {
                    // Example: a slot rod with ID 7 and wear 80 merges into an ID 7, wear 80 stack
                    // of 2, making 3. It does not merge into an ID 7, wear 100 entry; a new entry
                    // is added instead, so the damaged rod keeps its own wear.
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].ID == Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].rod.ID && Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].wear == Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].rod.wear)
                    {
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].rod.SetToNull();
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].amount++;
                        return;
                    }
                }

                // A new CRods is created and filled, so the inventory entry is a different object
                // from the slot's, which SetToNull clears on the next statement.
                GameManager.PlayerData.CRods newRodSlot = new GameManager.PlayerData.CRods();
                newRodSlot.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].rod);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods.Add(newRodSlot);

                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].rod.SetToNull();
                break;
            case GameManager.ItemType.Reel:
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].reel.isNull)
                {
                    return;
                }

                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels.Count; i++)
                {
                    // Reels merge by ID and wear like rods, so a damaged reel does not join a
                    // stack of undamaged ones.
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i].ID == Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].reel.ID && Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i].wear == Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].reel.wear)
                    {
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].reel.SetToNull();
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i].amount++;
                        return;
                    }
                }

                GameManager.PlayerData.CReels newReelSlot = new GameManager.PlayerData.CReels();
                newReelSlot.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].reel);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels.Add(newReelSlot);

                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].reel.SetToNull();
                break;
            case GameManager.ItemType.Line:
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].line.isNull)
                {
                    return;
                }

                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines.Count; i++)
                {
                    // Lines merge only when the remaining lenght is equal, so a shortened spool is
                    // kept as its own entry.
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i].ID == Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].line.ID && Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i].lenght == Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].line.lenght)
                    {
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].line.SetToNull();
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i].amount++;
                        return;
                    }
                }

                GameManager.PlayerData.CLines newLineSlot = new GameManager.PlayerData.CLines();
                newLineSlot.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].line);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines.Add(newLineSlot);

                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].line.SetToNull();
                break;
            case GameManager.ItemType.Float:
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].ffloat.isNull)
                {
                    return;
                }

                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats.Count; i++)
                {
                    // Floats merge on ID alone, as do the hook, bait, feeder, leader and weight
                    // branches below.
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[i].ID == Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].ffloat.ID)
                    {
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].ffloat.SetToNull();
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[i].amount++;
                        return;
                    }
                }

                GameManager.PlayerData.CFloats newFloatSlot = new GameManager.PlayerData.CFloats();
                newFloatSlot.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].ffloat);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats.Add(newFloatSlot);

                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].ffloat.SetToNull();
                break;
            case GameManager.ItemType.Hook:
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].hook.isNull)
                {
                    return;
                }

                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i].ID == Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].hook.ID)
                    {
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].hook.SetToNull();
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i].amount++;
                        return;
                    }
                }

                GameManager.PlayerData.CHooks newHookSlot = new GameManager.PlayerData.CHooks();
                newHookSlot.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].hook);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks.Add(newHookSlot);

                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].hook.SetToNull();
                break;
            case GameManager.ItemType.Bait:
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].bait.isNull)
                {
                    return;
                }

                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i].ID == Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].bait.ID)
                    {
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].bait.SetToNull();
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i].amount++;
                        return;
                    }
                }

                GameManager.PlayerData.CBaits newBaitSlot = new GameManager.PlayerData.CBaits();
                newBaitSlot.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].bait);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits.Add(newBaitSlot);

                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].bait.SetToNull();

                Debug.Log("UnEquip bait " + Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].bait.isNull);
                break;
            case GameManager.ItemType.Feeder:
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].feeder.isNull)
                {
                    return;
                }

                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders[i].ID == Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].feeder.ID)
                    {
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].feeder.SetToNull();
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders[i].amount++;
                        return;
                    }
                }

                GameManager.PlayerData.CFeeders newFeederSlot = new GameManager.PlayerData.CFeeders();
                newFeederSlot.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].feeder);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders.Add(newFeederSlot);

                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].feeder.SetToNull();
                break;
            case GameManager.ItemType.Leader:
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].leader.isNull)
                {
                    return;
                }

                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[i].ID == Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].leader.ID)
                    {
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].leader.SetToNull();
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[i].amount++;
                        return;
                    }
                }

                GameManager.PlayerData.CLeaders newLeaderSlot = new GameManager.PlayerData.CLeaders();
                newLeaderSlot.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].leader);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders.Add(newLeaderSlot);

                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].leader.SetToNull();
                break;
            case GameManager.ItemType.Weight:
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].weight.isNull)
                {
                    return;
                }

                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights[i].ID == Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].weight.ID)
                    {
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].weight.SetToNull();
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights[i].amount++;
                        return;
                    }
                }

                GameManager.PlayerData.CWeights newWeightSlot = new GameManager.PlayerData.CWeights();
                newWeightSlot.CopyValues(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].weight);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights.Add(newWeightSlot);

                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].weight.SetToNull();
                break;
        }
    }

    /// <summary>
    /// Opens the item viewer for the item equipped in the active slot of the pop-up's category, not
    /// for the selected row. It finds the catalogue index from the slot's ID, then passes the 3D
    /// prefab, this transform, the name and the brand logo to ShowItemViewer. Accessories have no
    /// branch, so nothing opens for them.
    /// </summary>
    public void Show3D()
    {
        // Stays -1 unless a branch assigns it. Categories without a branch never use it.
        int currentUniqueId = -1;
        switch (itemType)
        {
            case GameManager.ItemType.Rod:
                currentUniqueId = GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Rod, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].rod.ID);
                GameManager.Instance.ShowItemViewer(GameManager.Instance.gameRods[currentUniqueId].Get3DModelViewPrefab(), transform, GameManager.Instance.gameRods[currentUniqueId].name, GameManager.Instance.gameRods[currentUniqueId].GetLogoBrandImage());

                break;
            case GameManager.ItemType.Reel:
                currentUniqueId = GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Reel, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].reel.ID);
                GameManager.Instance.ShowItemViewer(GameManager.Instance.gameReels[currentUniqueId].Get3DModelViewPrefab(), transform, GameManager.Instance.gameReels[currentUniqueId].name, GameManager.Instance.gameReels[currentUniqueId].GetLogoBrandImage());
                break;
            case GameManager.ItemType.Line:
                currentUniqueId = GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Line, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].line.ID);
                GameManager.Instance.ShowItemViewer(GameManager.Instance.gameLines[currentUniqueId].Get3DModelViewPrefab(), transform, GameManager.Instance.gameLines[currentUniqueId].name, GameManager.Instance.gameLines[currentUniqueId].GetLogoBrandImage());
                break;
            case GameManager.ItemType.Float:
                currentUniqueId = GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Float, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].ffloat.ID);
                GameManager.Instance.ShowItemViewer(GameManager.Instance.gameFloats[currentUniqueId].Get3DModelViewPrefab(), transform, GameManager.Instance.gameFloats[currentUniqueId].name, GameManager.Instance.gameFloats[currentUniqueId].GetLogoBrandImage());
                break;
            case GameManager.ItemType.Leader:
                currentUniqueId = GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Leader, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].leader.ID);
                GameManager.Instance.ShowItemViewer(GameManager.Instance.gameLeaders[currentUniqueId].Get3DModelViewPrefab(), transform, GameManager.Instance.gameLeaders[currentUniqueId].name, GameManager.Instance.gameLeaders[currentUniqueId].GetLogoBrandImage());
                break;
            case GameManager.ItemType.Feeder:
                currentUniqueId = GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Feeder, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].feeder.ID);
                GameManager.Instance.ShowItemViewer(GameManager.Instance.gameFeeders[currentUniqueId].Get3DModelViewPrefab(), transform, GameManager.Instance.gameFeeders[currentUniqueId].name, GameManager.Instance.gameFeeders[currentUniqueId].GetLogoBrandImage());
                break;
            case GameManager.ItemType.Hook:
                currentUniqueId = GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Hook, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].hook.ID);
                GameManager.Instance.ShowItemViewer(GameManager.Instance.gameHooks[currentUniqueId].Get3DModelViewPrefab(), transform, GameManager.Instance.gameHooks[currentUniqueId].name, GameManager.Instance.gameHooks[currentUniqueId].GetLogoBrandImage());
                break;
            case GameManager.ItemType.Bait:
                currentUniqueId = GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Bait, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].bait.ID);
                GameManager.Instance.ShowItemViewer(GameManager.Instance.gameBaits[currentUniqueId].Get3DModelViewPrefab(), transform, GameManager.Instance.gameBaits[currentUniqueId].name, GameManager.Instance.gameBaits[currentUniqueId].GetLogoBrandImage());
                break;
            case GameManager.ItemType.Weight:
                currentUniqueId = GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Weight, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[equipmentManager.currentSlotIndex].weight.ID);
                GameManager.Instance.ShowItemViewer(GameManager.Instance.gameWeights[currentUniqueId].Get3DModelViewPrefab(), transform, GameManager.Instance.gameWeights[currentUniqueId].name, GameManager.Instance.gameWeights[currentUniqueId].GetLogoBrandImage());
                break;
        }
    }
}

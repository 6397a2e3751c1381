/*
 * Drives one equipment or inventory cell on the equipment screen. It fills the icon, name and stat
 * labels either from the equipped-item fields held on the component (SetupItem) or from an item
 * type, catalogue id and unique id, adding saved stack counts for inventory items (Setup). Hover
 * and click callbacks show item stats through the EquipmentManager and EquipPopup. Outside the
 * popup, hovering arms a hold-to-unequip bar that Update fills with held time. A full bar calls
 * UnEquipButton, which moves the item, and for rods, reels and lines the gear that depends on it,
 * from the current equipment slot back into the saved inventory lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Start and SetColorItem both use an Image component on this same GameObject, separate from the
/// child images referenced below.
/// </summary>
public class SlotItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public Image itemIconImage;
    public Text itemNameText;
    public Text itemStatText;
    public Text itemStatusText;
    public Image addIconImage;
    public Image damageSignImage;
    public Image bgHoverImage;
    /// <summary>
    /// Fill bar for hold-to-unequip, driven by Update; once its fill reaches 1, Update calls
    /// UnEquipButton.
    /// </summary>
    public Image hoverProgress;
    public Image damageImage;
    /// <summary>
    /// Unequip hints for mouse and gamepad; OnPointerEnter shows the one for the active controller
    /// type, and OnPointerExit hides both.
    /// </summary>
    public GameObject UnequipImage;
    public GameObject UnequipImageGamePad;
    public Button deleteItemButton;
    /// <summary>
    /// Set only outside the equip popup, by OnPointerEnter, and cleared by OnPointerExit; Update
    /// fills the unequip bar only while it is true. SerializeField makes it visible in the
    /// Inspector.
    /// </summary>
    [SerializeField]
    private bool isHovered = false;

    public GameManager.ItemType itemType;
    /// <summary>
    /// Spinning until SetupItem shows a bait, when it is overwritten with that bait's catalogue
    /// type.
    /// </summary>
    public GameManager.GameBaits.Type baitType = GameManager.GameBaits.Type.Spinning;
    /// <summary>
    /// True when the cell shows the add icon and the CHOOSE prompt instead of an item; both setup
    /// methods reset it to false first and set it back for an empty slot.
    /// </summary>
    public bool isEmpty = true;
    /// <summary>
    /// Read only by Start, to choose between the two bait background sprites.
    /// </summary>
    public bool isBaitNatural;

    /// <summary>
    /// -1 marks a cell with no item, and Update keeps the unequip bar still while it is -1.
    /// SetupItem fills it from the equipped item's uniqueId, and Setup fills it from its argument.
    /// </summary>
    public int itemUniqueId = -1;
    /// <summary>
    /// Index into the GameManager catalogue arrays (gameRods, gameReels and so on) for the shown
    /// item; OnPointerEnter passes it to CreateItemsStatsEquiped.
    /// </summary>
    public int gameItemIndex = -1;

    /// <summary>
    /// Equipment slot this cell belongs to. ShowInPopup checks the rod in this slot, whereas
    /// UnEquip works on EquipmentManager.currentSlotIndex instead.
    /// </summary>
    public int currentSlotIndex;

    public Color equipedColor = Color.white;
    public Color selectedColor = Color.white;

    public AudioSource hoverAudioSource;

    /// <summary>
    /// Equipped items read by SetupItem, where only the field matching itemType matters and its
    /// isNull flag decides whether the cell shows as empty. Setup reads only rod and reel, for
    /// wear, and only when isEquiped is true.
    /// </summary>
    public GameManager.PlayerData.CRods rod;
    public GameManager.PlayerData.CReels reel;
    public GameManager.PlayerData.CBaits bait;
    public GameManager.PlayerData.CLines line;
    public GameManager.PlayerData.CLeaders leader;
    public GameManager.PlayerData.CHooks hook;
    public GameManager.PlayerData.CFeeders feeder;
    public GameManager.PlayerData.CFloats ffloat;
    public GameManager.PlayerData.CWeights weight;

    /// <summary>
    /// Background sprites chosen by Start, which reads indices 0 to 6, 8, 9 and 11, so a Feeder
    /// cell needs at least 12 entries.
    /// </summary>
    public Sprite[] itemTypeSprite;

    /// <summary>
    /// Hides the hover highlight and sets this GameObject's own Image sprite to the background for
    /// itemType; a type with no case keeps the sprite it already had.
    /// </summary>
    private void Start()
    {
        bgHoverImage.enabled = false;
        switch (itemType)
        {

            case GameManager.ItemType.Rod:
                // Each case indexes the array directly, so an index past its end throws here
                // during Start.
                GetComponent<Image>().sprite = itemTypeSprite[0];
                break;
            case GameManager.ItemType.Reel:
                GetComponent<Image>().sprite = itemTypeSprite[1];
                break;
            case GameManager.ItemType.Line:
                GetComponent<Image>().sprite = itemTypeSprite[2];

                break;
            case GameManager.ItemType.Float:
                GetComponent<Image>().sprite = itemTypeSprite[3];

                break;
            case GameManager.ItemType.Hook:
                GetComponent<Image>().sprite = itemTypeSprite[4];
                break;
            case GameManager.ItemType.Bait:
                // Natural baits use index 5; every other bait uses index 6.
                if (isBaitNatural)
                {
                    GetComponent<Image>().sprite = itemTypeSprite[5];
                }
                else
                {
                    GetComponent<Image>().sprite = itemTypeSprite[6];
                }
                break;
            case GameManager.ItemType.Feeder:
                GetComponent<Image>().sprite = itemTypeSprite[11];
                break;
            case GameManager.ItemType.Weight:
                GetComponent<Image>().sprite = itemTypeSprite[8];
                break;
            case GameManager.ItemType.Leader:
                GetComponent<Image>().sprite = itemTypeSprite[9];
                break;
            // Accessories share the Leader background at index 9.
            case GameManager.ItemType.Accesories:
                GetComponent<Image>().sprite = itemTypeSprite[9];
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Seconds the right mouse button has been held, reset to zero on any frame it is up; Update
    /// may overwrite it with the gamepad button's held time while hovered.
    /// </summary>
    private float timePressed;
    /// <summary>
    /// Tracks the right mouse button from its down frame to its up frame, whether or not this cell
    /// is hovered.
    /// </summary>
    private bool isPressed;
    /// <summary>
    /// Turns held time into the fill of hoverProgress and unequips once the bar is full. Example:
    /// holding the right mouse button for 0.5 s over a filled, hovered cell gives fillAmount 0.5.
    /// At 1 s or more the fill reaches 1, since Image clamps fillAmount to the 0 to 1 range, and
    /// UnEquipButton runs.
    /// </summary>
    private void Update()
    {
        if (Input.GetMouseButtonDown(1))
            isPressed = true;
        if (Input.GetMouseButtonUp(1))
            isPressed = false;

        // Unscaled delta time keeps the hold counting when Time.timeScale is 0.
        timePressed = (isPressed) ? timePressed + Time.unscaledDeltaTime : 0f;

        if (isHovered)
        {
            // A positive held time on the cameraThirdPersonChangeSide action replaces the mouse
            // time, so either input can drive the bar.
            if (GameManager.Instance.player.GetButtonTimePressed("cameraThirdPersonChangeSide") > 0)
            {
                timePressed = (float)GameManager.Instance.player.GetButtonTimePressed("cameraThirdPersonChangeSide");
            }
            // Empty cells never fill, since their itemUniqueId is -1.
            if (itemUniqueId != -1)
            {
                hoverProgress.fillAmount = timePressed;
            }
        }
        // This check does not depend on isHovered; within this class, only OnPointerEnter and
        // OnPointerExit reset the fill to 0.
        if (hoverProgress.fillAmount == 1)
        {
            UnEquipButton();
            Debug.Log("Unequip");
        }
    }

    /// <summary>
    /// Renders the cell from the equipped-item field that matches itemType. It first assumes a
    /// filled cell and hides the damage and status marks. Each case then either switches to the
    /// empty look (add icon, CHOOSE prompt, itemUniqueId -1) when the field isNull, or finds the
    /// catalogue index from the item's ID and fills icon, name and stats. Only rods and reels show
    /// damage marks, and only when wear is exactly 0.
    /// </summary>
    public void SetupItem()
    {
        isEmpty = false;
        addIconImage.enabled = false;
        itemIconImage.enabled = true;
        damageSignImage.gameObject.SetActive(false);
        damageImage.gameObject.SetActive(false);
        itemStatusText.gameObject.SetActive(false);

        // Catalogue index of the shown item, filled by each case's own lookup.
        int indexs = 0;
        switch (itemType)
        {
            case GameManager.ItemType.Rod:

                // Empty slot: show the add icon and CHOOSE prompt and clear the unique id, leaving
                // gameItemIndex as it was; the other types repeat this branch.
                if (rod.isNull)
                {
                    isEmpty = true;
                    addIconImage.enabled = true;
                    itemIconImage.enabled = false;
                    itemNameText.text = "";
                    itemStatText.text = LanguageManager.Instance.GetText("CHOOSE").ToUpper();
                    itemUniqueId = -1;
                    break;
                }

                // Maps the catalogue ID to an index into GameManager.gameRods; the same index is
                // kept in gameItemIndex for the hover stats.
                indexs = GameManager.Instance._playerData.GetGameItemIndexByItemId(itemType, rod.ID);

                itemIconImage.sprite = GameManager.Instance.gameRods[indexs].GetIconImage();
                itemNameText.text = GameManager.Instance.gameRods[indexs].name;
                float n;
                // The catalogue stores rod length as text. A comma decimal separator is turned
                // into a dot and the value is parsed with the invariant culture, so "2,70" and
                // "2.70" both give 2.7, shown with two decimals. If parsing fails, the length line
                // is skipped and the strength line below is appended to whatever the label already
                // held.
                if (float.TryParse(GameManager.Instance.gameRods[indexs].length.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out n))
                {
                    itemStatText.text = GameManager.Instance.ConvertLenghtWithUnit(n, "F2");
                }
                // Strength always goes on a second line, after the length.
                itemStatText.text += "\n" + GameManager.Instance.ConvertWeight(GameManager.Instance.gameRods[indexs].strength);
                // Wear of exactly 0 shows the damage sign and overlay; any other value hides them.
                if (rod.wear == 0)
                {
                    damageSignImage.gameObject.SetActive(true);
                    damageImage.gameObject.SetActive(true);
                }
                else
                {
                    damageSignImage.gameObject.SetActive(false);
                    damageImage.gameObject.SetActive(false);
                }

                itemUniqueId = rod.uniqueId;
                gameItemIndex = indexs;
                Debug.Log("Rod:" + rod.ID + " wear: " + rod.wear);
                break;
            case GameManager.ItemType.Reel:
                if (reel.isNull)
                {
                    isEmpty = true;
                    addIconImage.enabled = true;
                    itemIconImage.enabled = false;
                    itemNameText.text = "";
                    itemStatText.text = LanguageManager.Instance.GetText("CHOOSE").ToUpper(); ;
                    itemUniqueId = -1;
                    break;
                }

                indexs = GameManager.Instance._playerData.GetGameItemIndexByItemId(itemType, reel.ID);

                itemIconImage.sprite = GameManager.Instance.gameReels[indexs].GetIconImage();
                itemNameText.text = GameManager.Instance.gameReels[indexs].name;
                // Reels show strength only, with the same wear-0 damage rule as rods.
                itemStatText.text = GameManager.Instance.ConvertWeight(GameManager.Instance.gameReels[indexs].strength);

                if (reel.wear == 0)
                {
                    damageSignImage.gameObject.SetActive(true);
                    damageImage.gameObject.SetActive(true);
                }
                else
                {
                    damageSignImage.gameObject.SetActive(false);
                    damageImage.gameObject.SetActive(false);
                }

                itemUniqueId = reel.uniqueId;
                gameItemIndex = indexs;
                break;
            case GameManager.ItemType.Line:
                if (line.isNull)
                {
                    isEmpty = true;
                    addIconImage.enabled = true;
                    itemIconImage.enabled = false;
                    itemNameText.text = "";
                    itemStatText.text = LanguageManager.Instance.GetText("CHOOSE").ToUpper();
                    itemUniqueId = -1;
                    break;
                }

                indexs = GameManager.Instance._playerData.GetGameItemIndexByItemId(itemType, line.ID);

                itemIconImage.sprite = GameManager.Instance.gameLines[indexs].GetIconImage();
                itemNameText.text = GameManager.Instance.gameLines[indexs].name;
                itemStatText.text = GameManager.Instance.ConvertWeight(GameManager.Instance.gameLines[indexs].strength);
                // Line length comes from the equipped line itself, not the catalogue, and is shown
                // with no decimals.
                itemStatText.text += "\n" + GameManager.Instance.ConvertLenghtWithUnit(line.lenght, "F0");

                itemUniqueId = line.uniqueId;
                gameItemIndex = indexs;
                break;
            case GameManager.ItemType.Float:
                if (ffloat.isNull)
                {
                    isEmpty = true;
                    addIconImage.enabled = true;
                    itemIconImage.enabled = false;
                    itemNameText.text = "";
                    itemStatText.text = LanguageManager.Instance.GetText("CHOOSE").ToUpper();
                    itemUniqueId = -1;
                    break;
                }

                indexs = GameManager.Instance._playerData.GetGameItemIndexByItemId(itemType, ffloat.ID);

                itemIconImage.sprite = GameManager.Instance.gameFloats[indexs].GetIconImage();
                itemNameText.text = GameManager.Instance.gameFloats[indexs].name;
                // Floats show their catalogue displacement through the gram-with-ounce converter.
                itemStatText.text = GameManager.Instance.ConvertWeightGramWithOz(GameManager.Instance.gameFloats[indexs].displacement);

                itemUniqueId = ffloat.uniqueId;
                gameItemIndex = indexs;
                break;
            case GameManager.ItemType.Hook:
                if (hook.isNull)
                {
                    isEmpty = true;
                    addIconImage.enabled = true;
                    itemIconImage.enabled = false;
                    itemNameText.text = "";
                    itemStatText.text = LanguageManager.Instance.GetText("CHOOSE").ToUpper(); ;
                    itemUniqueId = -1;
                    break;
                }

                indexs = GameManager.Instance._playerData.GetGameItemIndexByItemId(itemType, hook.ID);

                itemIconImage.sprite = GameManager.Instance.gameHooks[indexs].GetIconImage();
                itemNameText.text = GameManager.Instance.gameHooks[indexs].GetName();
                // Hooks show a size text from the catalogue rather than a converted number.
                itemStatText.text = GameManager.Instance.gameHooks[indexs].GetSizetext();

                itemUniqueId = hook.uniqueId;
                gameItemIndex = indexs;
                break;
            case GameManager.ItemType.Bait:
                if (bait.isNull)
                {
                    isEmpty = true;
                    addIconImage.enabled = true;
                    itemIconImage.enabled = false;
                    itemNameText.text = "";
                    itemStatText.text = LanguageManager.Instance.GetText("CHOOSE").ToUpper(); ;
                    itemUniqueId = -1;
                    break;
                }
                // baitType comes from GameManager.GetIndexByItemId, a separate lookup from the
                // _playerData one used for the icon and name below.
                baitType = GameManager.Instance.gameBaits[GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Bait, bait.ID)].type;
                indexs = GameManager.Instance._playerData.GetGameItemIndexByItemId(itemType, bait.ID);

                itemIconImage.sprite = GameManager.Instance.gameBaits[indexs].GetIconImage();
                itemNameText.text = GameManager.Instance.gameBaits[indexs].GetName();
                // Only spinning baits get a weight line, in grams with no conversion; for other
                // bait types itemStatText is not assigned here.
                if (GameManager.Instance.gameBaits[indexs].type == GameManager.GameBaits.Type.Spinning)
                {
                    itemStatText.text = GameManager.Instance.gameBaits[indexs].weight.ToString() + " g";
                }
                itemUniqueId = bait.uniqueId;
                gameItemIndex = indexs;
                break;
            case GameManager.ItemType.Feeder:
                if (feeder.isNull)
                {
                    isEmpty = true;
                    addIconImage.enabled = true;
                    itemIconImage.enabled = false;
                    itemNameText.text = "";
                    itemStatText.text = LanguageManager.Instance.GetText("CHOOSE").ToUpper(); ;
                    itemUniqueId = -1;
                    break;
                }

                indexs = GameManager.Instance._playerData.GetGameItemIndexByItemId(itemType, feeder.ID);

                itemIconImage.sprite = GameManager.Instance.gameFeeders[indexs].GetIconImage();
                itemNameText.text = GameManager.Instance.gameFeeders[indexs].name;
                // Feeders, like weights below, show grams with an ounce value through
                // ConvertWeightGramWithOz.
                itemStatText.text = GameManager.Instance.ConvertWeightGramWithOz(GameManager.Instance.gameFeeders[indexs].weight);

                itemUniqueId = feeder.uniqueId;
                gameItemIndex = indexs;
                break;
            case GameManager.ItemType.Leader:
                if (leader.isNull)
                {
                    isEmpty = true;
                    addIconImage.enabled = true;
                    itemIconImage.enabled = false;
                    itemNameText.text = "";
                    itemStatText.text = LanguageManager.Instance.GetText("CHOOSE").ToUpper();
                    itemUniqueId = -1;
                    break;
                }

                indexs = GameManager.Instance._playerData.GetGameItemIndexByItemId(itemType, leader.ID);

                itemIconImage.sprite = GameManager.Instance.gameLeaders[indexs].GetIconImage();
                itemNameText.text = GameManager.Instance.gameLeaders[indexs].GetName();
                itemStatText.text = GameManager.Instance.ConvertWeight(GameManager.Instance.gameLeaders[indexs].strength);

                itemUniqueId = leader.uniqueId;
                gameItemIndex = indexs;
                break;
            case GameManager.ItemType.Weight:
                if (weight.isNull)
                {
                    isEmpty = true;
                    addIconImage.enabled = true;
                    itemIconImage.enabled = false;
                    itemNameText.text = "";
                    itemStatText.text = LanguageManager.Instance.GetText("CHOOSE").ToUpper(); ;
                    itemUniqueId = -1;
                    break;
                }

                indexs = GameManager.Instance._playerData.GetGameItemIndexByItemId(itemType, weight.ID);

                itemIconImage.sprite = GameManager.Instance.gameWeights[indexs].GetIconImage();
                itemNameText.text = GameManager.Instance.gameWeights[indexs].GetName();
                itemStatText.text = GameManager.Instance.ConvertWeightGramWithOz(GameManager.Instance.gameWeights[indexs].weight);

                itemUniqueId = weight.uniqueId;
                gameItemIndex = indexs;
                break;
            case GameManager.ItemType.Accesories:

                itemIconImage.sprite = GameManager.Instance.gameAccesories[indexs].GetIconImage();
                itemNameText.text = GameManager.Instance.gameAccesories[indexs].GetName();
                itemStatText.text = "";
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Renders the cell from explicit values instead of the equipped fields: itemType and id pick
    /// the catalogue entry, and uniqueId is stored. For inventory items (isEquiped false), the
    /// saved player data supplies stack count, line length and, for rods and reels, wear. The
    /// itemType parameter shadows the field, so the field is not changed here.
    /// </summary>
    public void Setup(GameManager.ItemType itemType, int id, int uniqueId, bool isEmpty = false, bool isEquiped = false)
    {
        // The isEmpty parameter shadows the field, hence this.isEmpty; the cell is first reset to
        // the filled look.
        this.isEmpty = false;
        addIconImage.enabled = false;
        itemIconImage.enabled = true;
        damageSignImage.gameObject.SetActive(false);
        damageImage.gameObject.SetActive(false);
        itemStatusText.gameObject.SetActive(false);

        // Empty cells return early, keeping the previous itemUniqueId and gameItemIndex.
        if (isEmpty)
        {
            this.isEmpty = true;
            addIconImage.enabled = true;
            itemIconImage.enabled = false;
            itemNameText.text = "";
            itemStatText.text = LanguageManager.Instance.GetText("CHOOSE").ToUpper();
            return;
        }

        int index = GameManager.Instance._playerData.GetGameItemIndexByItemId(itemType, id);
        // Stays 0 for equipped items, which never read the saved player lists below.
        int indexP = 0;
        if (!isEquiped)
        {
            // Position of this stack in the saved list for its type (PlayerRods, PlayerReels and
            // so on), found by unique id.
            indexP = GameManager.Instance._playerData.GetPlayerItemIndexByUniqueId(itemType, uniqueId);
        }

        Debug.Log(itemType.ToString() + " id: " + id.ToString() + " playerItemIndex: " + indexP + " currentSlotIndex:" + currentSlotIndex.ToString());
        itemUniqueId = uniqueId;
        gameItemIndex = index;
        // itemUniqueId and gameItemIndex are set before the switch, so they hold the new item even
        // for a type with no case.
        switch (itemType)
        {
            case GameManager.ItemType.Rod:
                itemIconImage.sprite = GameManager.Instance.gameRods[index].GetIconImage();
                itemNameText.text = GameManager.Instance.gameRods[index].name;
                float n;
                if (float.TryParse(GameManager.Instance.gameRods[index].length.Replace(',','.'), NumberStyles.Float, CultureInfo.InvariantCulture, out n))
                {
                    itemStatText.text = GameManager.Instance.ConvertLenghtWithUnit(n, "F2");
                }
                itemStatText.text += "\n" + GameManager.Instance.ConvertWeight(GameManager.Instance.gameRods[index].strength);
                // Inventory rods read count and wear from the saved stack. Equipped rods read wear
                // from the rod field, which must be set before this call.
                if (!isEquiped)
                {
                    // The count appears only for stacks of two or more; for example, amount 3 adds
                    // "x 3" on a new line.
                    if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerRods[indexP].amount > 1)
                    {
                        itemStatText.text += "\nx " + SaveDataManager.Instance.GetCurrentPlayerData().PlayerRods[indexP].amount;
                    }

                    // Inventory rods use the saved stack's wear, not the rod field's.
                    if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerRods[indexP].wear == 0)
                    {
                        damageSignImage.gameObject.SetActive(true);
                        damageImage.gameObject.SetActive(true);
                    }
                    else
                    {
                        damageSignImage.gameObject.SetActive(false);
                        damageImage.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (rod.wear == 0)
                    {
                        damageSignImage.gameObject.SetActive(true);
                        damageImage.gameObject.SetActive(true);
                    }
                    else
                    {
                        damageSignImage.gameObject.SetActive(false);
                        damageImage.gameObject.SetActive(false);
                    }
                }

                break;
            case GameManager.ItemType.Reel:
                itemIconImage.sprite = GameManager.Instance.gameReels[index].GetIconImage();
                itemNameText.text = GameManager.Instance.gameReels[index].name;
                itemStatText.text = GameManager.Instance.ConvertWeight(GameManager.Instance.gameReels[index].strength);

                if (!isEquiped)
                {
                    if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerReels[indexP].amount > 1)
                    {
                        itemStatText.text += "\nx " + SaveDataManager.Instance.GetCurrentPlayerData().PlayerReels[indexP].amount;
                    }

                    if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerReels[indexP].wear == 0)
                    {
                        damageSignImage.gameObject.SetActive(true);
                        damageImage.gameObject.SetActive(true);
                    }
                    else
                    {
                        damageSignImage.gameObject.SetActive(false);
                        damageImage.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (reel.wear == 0)
                    {
                        damageSignImage.gameObject.SetActive(true);
                        damageImage.gameObject.SetActive(true);
                    }
                    else
                    {
                        damageSignImage.gameObject.SetActive(false);
                        damageImage.gameObject.SetActive(false);
                    }
                }
                break;
            case GameManager.ItemType.Line:
                itemIconImage.sprite = GameManager.Instance.gameLines[index].GetIconImage();
                itemNameText.text = GameManager.Instance.gameLines[index].name;
                itemStatText.text = GameManager.Instance.ConvertWeight(GameManager.Instance.gameLines[index].strength);
                if (!isEquiped)
                {
                    // Inventory lines add their own length, and for several spools the count
                    // follows on the same line after a slash, as " / x 2". Equipped lines show
                    // strength only.
                    itemStatText.text += "\n" + GameManager.Instance.ConvertLenghtWithUnit(SaveDataManager.Instance.GetCurrentPlayerData().PlayerLines[indexP].lenght, "F0");
                    if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerLines[indexP].amount > 1)
                    {
                        itemStatText.text += " / x " + SaveDataManager.Instance.GetCurrentPlayerData().PlayerLines[indexP].amount;
                    }
                }

                break;
            case GameManager.ItemType.Float:
                itemIconImage.sprite = GameManager.Instance.gameFloats[index].GetIconImage();
                itemNameText.text = GameManager.Instance.gameFloats[index].name;
                itemStatText.text = GameManager.Instance.ConvertWeightGramWithOz(GameManager.Instance.gameFloats[index].displacement);
                if (!isEquiped)
                {
                    if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerFloats[indexP].amount > 1)
                    {
                        itemStatText.text += "\nx " + SaveDataManager.Instance.GetCurrentPlayerData().PlayerFloats[indexP].amount;
                    }
                }
                break;
            case GameManager.ItemType.Hook:
                itemIconImage.sprite = GameManager.Instance.gameHooks[index].GetIconImage();
                itemNameText.text = GameManager.Instance.gameHooks[index].GetName();
                itemStatText.text = GameManager.Instance.gameHooks[index].GetSizetext();
                if (!isEquiped)
                {
                    if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerHooks[indexP].amount > 1)
                    {
                        itemStatText.text += "\nx " + SaveDataManager.Instance.GetCurrentPlayerData().PlayerHooks[indexP].amount;
                    }
                }
                break;
            case GameManager.ItemType.Bait:
                itemIconImage.sprite = GameManager.Instance.gameBaits[index].GetIconImage();
                itemNameText.text = GameManager.Instance.gameBaits[index].GetName();
                if (GameManager.Instance.gameBaits[index].type == GameManager.GameBaits.Type.Spinning)
                {
                    itemStatText.text = GameManager.Instance.gameBaits[index].weight.ToString() + " g";
                }
                if (!isEquiped)
                {
                    if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerBaits[indexP].amount > 1)
                    {
                        itemStatText.text += "\nx " + SaveDataManager.Instance.GetCurrentPlayerData().PlayerBaits[indexP].amount;
                    }
                }

                break;
            case GameManager.ItemType.Feeder:
                itemIconImage.sprite = GameManager.Instance.gameFeeders[index].GetIconImage();
                itemNameText.text = GameManager.Instance.gameFeeders[index].name;
                // Unlike SetupItem, feeders here show raw grams with a " g" suffix rather than
                // ConvertWeightGramWithOz; weights below do the same.
                itemStatText.text = GameManager.Instance.gameFeeders[index].weight.ToString() + " g";
                if (!isEquiped)
                {
                    if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerFeeders[indexP].amount > 1)
                    {
                        itemStatText.text += "\nx " + SaveDataManager.Instance.GetCurrentPlayerData().PlayerFeeders[indexP].amount;
                    }
                }

                break;

            case GameManager.ItemType.Leader:
                itemIconImage.sprite = GameManager.Instance.gameLeaders[index].GetIconImage();
                itemNameText.text = GameManager.Instance.gameLeaders[index].GetName();
                itemStatText.text = GameManager.Instance.ConvertWeight(GameManager.Instance.gameLeaders[index].strength);
                if (!isEquiped)
                {
                    if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerLeaders[indexP].amount > 1)
                    {
                        itemStatText.text += "\nx " + SaveDataManager.Instance.GetCurrentPlayerData().PlayerLeaders[indexP].amount;
                    }
                }
                break;

            case GameManager.ItemType.Weight:
                itemIconImage.sprite = GameManager.Instance.gameWeights[index].GetIconImage();
                itemNameText.text = GameManager.Instance.gameWeights[index].GetName();
                itemStatText.text = GameManager.Instance.gameWeights[index].weight.ToString() + " g";
                if (!isEquiped)
                {
                    if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerWeights[indexP].amount > 1)
                    {
                        itemStatText.text += "\nx " + SaveDataManager.Instance.GetCurrentPlayerData().PlayerWeights[indexP].amount;
                    }
                }
                break;
            case GameManager.ItemType.Accesories:

                // Accessories show icon and name only, with no count line.
                itemIconImage.sprite = GameManager.Instance.gameAccesories[index].GetIconImage();
                itemNameText.text = GameManager.Instance.gameAccesories[index].GetName();
                itemStatText.text = "";
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Opens the item picker for this cell. Nothing happens if the rod equipped in this cell's slot
    /// has status InOut or InUse. Otherwise, Normal view mode opens the inline picker filtered to
    /// itemType, and Popup mode hands this cell to EquipPopup.SelectItem. Accessories skip the rod
    /// check and always go to EquipPopup.SelectItemAccesory.
    /// </summary>
    public void ShowInPopup()
    {
        if (itemType != GameManager.ItemType.Accesories)
        {
            // The rod check uses this cell's own currentSlotIndex. While that rod is in InOut or
            // InUse, the picker stays closed for every non-accessory type in the slot.
            if (!SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].rod.isNull)
            {
                if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].rod.status == GameManager.PlayerData.CRods.Status.InOut
                    || SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentSlotIndex].rod.status == GameManager.PlayerData.CRods.Status.InUse)
                {
                    return;
                }
            }

            // Normal (inline) mode shows the picker content and rebuilds the sort dropdown.
            if (FindObjectOfType<EquipmentManager>().viewMode == EquipmentManager.ViewMode.Normal)
            {
                // Receives the cell's current unique id, which is -1 for an empty cell.
                FindObjectOfType<EquipmentManager>().ShowHidePopupContent(true, itemType, itemUniqueId);
                FindObjectOfType<EquipmentManager>().itemsDisplayType = itemType;
                // Rods, reels, lines and leaders get an extra sort-by-strength option, appended
                // after the list BuildDropDown builds.
                if (itemType == GameManager.ItemType.Rod || itemType == GameManager.ItemType.Reel || itemType == GameManager.ItemType.Line || itemType == GameManager.ItemType.Leader)
                {
                    FindObjectOfType<EquipmentManager>().BuildDropDown();
                    Dropdown.OptionData data = new Dropdown.OptionData();
                    data.text = LanguageManager.Instance.GetText("SORT_BY_STRENGTH");
                    List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
                    options.Add(data);
                    FindObjectOfType<EquipmentManager>().sortDropdown.AddOptions(options);
                }
                else
                {
                    FindObjectOfType<EquipmentManager>().BuildDropDown();
                }
            }

            // Checked separately from the Normal branch, so a view mode that is neither Normal nor
            // Popup does nothing.
            if (FindObjectOfType<EquipmentManager>().viewMode == EquipmentManager.ViewMode.Popup)
            {
                FindObjectOfType<EquipPopup>().SelectItem(itemUniqueId, this);
            }
        }
        else
        {

            // FindObjectOfType returns null when no EquipPopup exists in the scene, so this path
            // needs the popup to be open.
            FindObjectOfType<EquipPopup>().SelectItemAccesory(itemUniqueId, this);
        }
    }

    /// <summary>
    /// Tints this GameObject's own Image, the same one whose sprite Start sets.
    /// </summary>
    public void SetColorItem(Color newColor)
    {
        GetComponent<Image>().color = newColor;
    }

    /// <summary>
    /// Shows the stats for this item through EquipmentManager.CreateItemsStatsEquiped and lights
    /// the hover background. Outside the equip popup, it also arms hold-to-unequip. If the player's
    /// current rod is cast, it shows stats and returns early, so isHovered stays false and the bar
    /// cannot fill.
    /// </summary>
    public void OnPointerEnter(PointerEventData pointerEventData)
    {
        //when this is used in popup dont use compare
        if (!FindObjectOfType<EquipPopup>())
        {
            if (FScriptsHandler.Instance)
            {
                // currentRod may be null; Unity's object truth test then skips the cast check.
                FRod rodP = FScriptsHandler.Instance.m_PlayerMain.currentRod;
                if (rodP)
                {
                    if (rodP.isRodCast)
                    {
                        FindObjectOfType<EquipmentManager>().CreateItemsStatsEquiped(itemType, gameItemIndex);
                        bgHoverImage.enabled = true;
                        return;
                    }
                }
            }
            // Shows the unequip hint that matches the active controller type.
            if (GameManager.Instance.controllerType == GameManager.ControllerType.GamePad)
            {
                UnequipImage.gameObject.SetActive(false);
                UnequipImageGamePad.gameObject.SetActive(true);
            }
            else
            {
                UnequipImage.gameObject.SetActive(true);
                UnequipImageGamePad.gameObject.SetActive(false);
            }
            isHovered = true;
            // Resets the bar so each hover starts from empty.
            hoverProgress.fillAmount = 0;
        }
        // Also runs in popup mode, where no unequip hint is shown and isHovered is not set.
        FindObjectOfType<EquipmentManager>().CreateItemsStatsEquiped(itemType, gameItemIndex);
        bgHoverImage.enabled = true;
    }

    /// <summary>
    /// Records this cell's type and unique id on the EquipmentManager, then opens a message box
    /// with the DELETE_PLAYER_ITEM_QUESTION key under the manager's canvas. This method removes
    /// nothing itself.
    /// </summary>
    public void DeleteItem()
    {
        EquipmentManager em = FindObjectOfType<EquipmentManager>();
        em.itemtypeToDelete = itemType;
        em.uniqueIdItemToDelete = itemUniqueId;
        Debug.Log("Delete item uid:" + itemUniqueId);
        GameManager.Instance.CreateMessageBox("DELETE_PLAYER_ITEM_QUESTION", em.GetComponent<Canvas>().transform);
    }

    /// <summary>
    /// Reverses OnPointerEnter. Outside the popup, it hides both unequip hints and disarms the bar.
    /// In every case, it truncates the EquipmentManager's info container and hides the brand logo
    /// and the hover background.
    /// </summary>
    public void OnPointerExit(PointerEventData pointerEventData)
    {
        if (!FindObjectOfType<EquipPopup>())
        {
            UnequipImage.gameObject.SetActive(false);
            UnequipImageGamePad.gameObject.SetActive(false);

            isHovered = false;
            hoverProgress.fillAmount = 0;
        }

        GameManager.TruncateContainer(FindObjectOfType<EquipmentManager>().infoSlotContainer);
        FindObjectOfType<EquipmentManager>().brandLogoImage.enabled = false;
        bgHoverImage.enabled = false;
    }

    /// <summary>
    /// Acts only while an EquipPopup exists, and single clicks do nothing here. On a double click
    /// (clickCount exactly 2), it equips the popup's selected item when the equip button is active,
    /// and otherwise shows the CANT_EQUIP_ITEM message.
    /// </summary>
    public void OnPointerClick(PointerEventData pointerEventData)
    {
        //only show the popup if some item slot is selected
        EquipPopup equipPopup = FindObjectOfType<EquipPopup>();
        if (!equipPopup)
        {
            return;
        }

        //if two clicks then equip the current item selected
        if (pointerEventData.clickCount == 2)
        {
            if (equipPopup.equipButton.activeSelf)
            {
                equipPopup.Equip();
            }
            else
            {
                GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("CANT_EQUIP_ITEM"), FindObjectOfType<EquipmentManager>().GetComponent<Canvas>().transform, false, true);
            }
        }
    }

    /// <summary>
    /// Unequips this cell's type from the EquipmentManager's current slot, then the parts that
    /// depend on it, and refreshes the item view once at the end. A rod takes the eight other types
    /// with it, and a reel takes all of those except the rod. A line takes the leader, bait,
    /// feeder, hook, weight and float. Other types unequip only themselves, and each call does
    /// nothing for a type whose slot is already empty.
    /// </summary>
    public void UnEquipButton()
    {
        EquipmentManager em = FindObjectOfType<EquipmentManager>();
        UnEquip(itemType);

        // Order among the dependents does not change the saved result, because each UnEquip call
        // touches only its own type's slot field and inventory list.
        if (itemType == GameManager.ItemType.Rod)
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
        if (itemType == GameManager.ItemType.Reel)
        {
            UnEquip(GameManager.ItemType.Float);
            UnEquip(GameManager.ItemType.Feeder);
            UnEquip(GameManager.ItemType.Weight);
            UnEquip(GameManager.ItemType.Hook);
            UnEquip(GameManager.ItemType.Line);
            UnEquip(GameManager.ItemType.Bait);
            UnEquip(GameManager.ItemType.Leader);
        }
        if (itemType == GameManager.ItemType.Line)
        {
            UnEquip(GameManager.ItemType.Leader);
            UnEquip(GameManager.ItemType.Bait);
            UnEquip(GameManager.ItemType.Feeder);
            UnEquip(GameManager.ItemType.Hook);
            UnEquip(GameManager.ItemType.Weight);
            UnEquip(GameManager.ItemType.Float);
        }
        // Refresh runs once, after all moves, so the view is rebuilt from the final saved state.
        em.ShowRefreshItems();

    }
    /// <summary>
    /// Moves one equipped item of the given type from PlayerSlotsEquip[em.currentSlotIndex] back to
    /// that type's saved inventory list. If an inventory entry matches, its amount grows by one and
    /// the slot is cleared. Otherwise, a copy of the equipped item is appended as a new entry and
    /// then the slot is cleared. Rods and reels match on ID and wear, lines on ID and length, and
    /// the rest on ID alone. The parameter shadows the itemType field.
    /// </summary>
    private void UnEquip(GameManager.ItemType itemType)
    {
        EquipmentManager em = FindObjectOfType<EquipmentManager>();

        // One local per case, each assigned only inside its own case.
        GameManager.PlayerData.CRods newRodEquip;
        GameManager.PlayerData.CReels newReelEquip;
        GameManager.PlayerData.CLines newLineEquip;
        GameManager.PlayerData.CFloats newFloatEquip;
        GameManager.PlayerData.CHooks newHookEquip;
        GameManager.PlayerData.CBaits newBaitEquip;
        GameManager.PlayerData.CFeeders newFeederEquip;
        GameManager.PlayerData.CLeaders newLeaderEquip;
        GameManager.PlayerData.CWeights newWeightEquip;
        switch (itemType)
        {

            case GameManager.ItemType.Rod:
                // An empty slot leaves both the slot and the inventory unchanged.
                if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].rod.isNull)
                {
                    break;
                }
                // Example: an equipped rod with ID 5 and wear 80, plus an inventory rod with ID 5,
                // wear 80 and amount 2, gives amount 3. If the inventory rod has wear 100 instead,
                // nothing matches and a separate entry with wear 80 is added.
                for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerRods.Count; i++)
                {
                    if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerRods[i].ID == SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].rod.ID
                        && SaveDataManager.Instance.GetCurrentPlayerData().PlayerRods[i].wear == SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].rod.wear)
                    {
                        SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].rod.SetToNull();
                        SaveDataManager.Instance.GetCurrentPlayerData().PlayerRods[i].amount += 1;
                        // Return rather than break: the first matching entry takes the item, and
                        // later matches are never touched.
                        return;
                    }
                }
                // The copy is taken before SetToNull, because CopyValues reads from the slot that
                // is about to be cleared.
                newRodEquip = new GameManager.PlayerData.CRods();
                newRodEquip.CopyValues(SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].rod);
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerRods.Add(newRodEquip);
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].rod.SetToNull();
                break;
            case GameManager.ItemType.Reel:
                if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].reel.isNull)
                {
                    break;
                }
                // Reels follow the rod rule and stack only with the same ID and the same wear.
                for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerReels.Count; i++)
                {
                    if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerReels[i].ID == SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].reel.ID
                        && SaveDataManager.Instance.GetCurrentPlayerData().PlayerReels[i].wear == SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].reel.wear)
                    {
                        SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].reel.SetToNull();
                        SaveDataManager.Instance.GetCurrentPlayerData().PlayerReels[i].amount += 1;
                        return;
                    }
                }
                newReelEquip = new GameManager.PlayerData.CReels();
                newReelEquip.CopyValues(SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].reel);
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerReels.Add(newReelEquip);
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].reel.SetToNull();
                break;
            case GameManager.ItemType.Line:
                if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].line.isNull)
                {
                    break;
                }
                for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerLines.Count; i++)
                {
                    // Lines stack only with the same ID and the same length; a line of length 100
                    // does not join a stack of length 150.
                    if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerLines[i].ID == SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].line.ID
                        && SaveDataManager.Instance.GetCurrentPlayerData().PlayerLines[i].lenght == SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].line.lenght)
                    {
                        SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].line.SetToNull();
                        SaveDataManager.Instance.GetCurrentPlayerData().PlayerLines[i].amount += 1;
                        return;
                    }
                }
                newLineEquip = new GameManager.PlayerData.CLines();
                newLineEquip.CopyValues(SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].line);
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerLines.Add(newLineEquip);
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].line.SetToNull();
                break;
            case GameManager.ItemType.Float:
                if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].ffloat.isNull)
                {
                    break;
                }
                for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerFloats.Count; i++)
                {
                    // Floats, and the hook, bait, feeder, leader and weight cases below, stack on
                    // ID alone.
                    if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerFloats[i].ID == SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].ffloat.ID)
                    {
                        SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].ffloat.SetToNull();
                        SaveDataManager.Instance.GetCurrentPlayerData().PlayerFloats[i].amount += 1;
                        return;
                    }
                }
                newFloatEquip = new GameManager.PlayerData.CFloats();
                newFloatEquip.CopyValues(SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].ffloat);
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerFloats.Add(newFloatEquip);
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].ffloat.SetToNull();
                break;
            case GameManager.ItemType.Hook:
                if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].hook.isNull)
                {
                    break;
                }

                for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerHooks.Count; i++)
                {
                    if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerHooks[i].ID == SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].hook.ID)
                    {
                        SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].hook.SetToNull();
                        SaveDataManager.Instance.GetCurrentPlayerData().PlayerHooks[i].amount += 1;
                        return;
                    }
                }
                newHookEquip = new GameManager.PlayerData.CHooks();
                newHookEquip.CopyValues(SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].hook);
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerHooks.Add(newHookEquip);
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].hook.SetToNull();
                break;
            case GameManager.ItemType.Bait:
                if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].bait.isNull)
                {
                    break;
                }
                for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerBaits.Count; i++)
                {
                    if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerBaits[i].ID == SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].bait.ID)
                    {
                        SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].bait.SetToNull();
                        SaveDataManager.Instance.GetCurrentPlayerData().PlayerBaits[i].amount += 1;
                        return;
                    }
                }
                newBaitEquip = new GameManager.PlayerData.CBaits();
                newBaitEquip.CopyValues(SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].bait);
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerBaits.Add(newBaitEquip);
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].bait.SetToNull();
                Debug.Log("UnEquip bait " + SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].bait.isNull);
                break;
            case GameManager.ItemType.Feeder:
                if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].feeder.isNull)
                {
                    break;
                }
                for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerFeeders.Count; i++)
                {
                    if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerFeeders[i].ID == SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].feeder.ID)
                    {
                        SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].feeder.SetToNull();
                        SaveDataManager.Instance.GetCurrentPlayerData().PlayerFeeders[i].amount += 1;
                        return;
                    }
                }
                newFeederEquip = new GameManager.PlayerData.CFeeders();
                newFeederEquip.CopyValues(SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].feeder);
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerFeeders.Add(newFeederEquip);
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].feeder.SetToNull();
                break;

            case GameManager.ItemType.Leader:
                if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].leader.isNull)
                {
                    break;
                }
                for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerLeaders.Count; i++)
                {
                    if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerLeaders[i].ID == SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].leader.ID)
                    {
                        SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].leader.SetToNull();
                        SaveDataManager.Instance.GetCurrentPlayerData().PlayerLeaders[i].amount += 1;
                        return;
                    }
                }
                newLeaderEquip = new GameManager.PlayerData.CLeaders();
                newLeaderEquip.CopyValues(SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].leader);
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerLeaders.Add(newLeaderEquip);
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].leader.SetToNull();
                break;
            case GameManager.ItemType.Weight:
                if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].weight.isNull)
                {
                    break;
                }
                for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerWeights.Count; i++)
                {
                    if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerWeights[i].ID == SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].weight.ID)
                    {
                        SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].weight.SetToNull();
                        SaveDataManager.Instance.GetCurrentPlayerData().PlayerWeights[i].amount += 1;
                        return;
                    }
                }
                newWeightEquip = new GameManager.PlayerData.CWeights();
                newWeightEquip.CopyValues(SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].weight);
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerWeights.Add(newWeightEquip);
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[em.currentSlotIndex].weight.SetToNull();
                break;

            default:
                break;
        }
    }
}

/*
 * Drives one product card in the shop grid. Start caches ShopManager, looks up the item's catalog
 * index and level requirement, marks free items, and enables or disables the buy and basket
 * buttons by comparing price and level with the saved player data. It then fills a subtitle and
 * stat text for the item type; baits instead get a list of fish that accept them, narrowed to the
 * current scene's location when a scene handler exists. The buy and basket handlers route through
 * ShopManager and the save data, raise shared static events and re-run the affordability check.
 * Clicking the card opens its detail view.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;

public class ShopItem : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// The value -1 marks an unconfigured card, and Start stops right after caching ShopManager.
    /// </summary>
    public int itemID = -1;
    public Image itemImage;
    public Text itemName;
    public Text itemPrice;
    public Text itemPriceOff;
    public Text itemDesc;
    public Button buyButton;
    public Button addToBasketButton;
    public Text levelText;
    public Text colorText;
    public Image brandLogo;
    public Image ownedImage;
    /// <summary>
    /// When set, the buy, basket and click handlers all return without doing anything.
    /// </summary>
    public bool isCommingSoon;

    [Header("FishList")]
    public GameObject baitTakeFishList;
    public GameObject baitTakeFishListContent;
    public GameObject fishListItemPrefab;
    public Scrollbar fishListItemScrollBar;

    [Header("Other")]
    [SerializeField]
    Image isnewImage;
    /// <summary>
    /// Converted by ShopManager into a GameManager.ItemType, which picks both the catalog array and
    /// the switch branch in Start.
    /// </summary>
    public ShopManager.Categories category;
    /// <summary>
    /// Passed unchanged to the basket and to ShopManager.BuyItem along with the category and id.
    /// </summary>
    public string sortName = "ALL";
    /// <summary>
    /// Compared with the player's cash in SetButtonsByLevelAndPrice; exactly 0 also swaps the price
    /// label to "FREE".
    /// </summary>
    public float itemPriceValue;
    public Color overPriceColor = Color.red;
    /// <summary>
    /// Cached in Start, so the button handlers rely on Start having run first.
    /// </summary>
    ShopManager shopManager;

    /// <summary>
    /// Read by Start from ShopManager for most categories; boat and homepage cards keep whatever
    /// value the field already holds.
    /// </summary>
    public int levelReq;

    /// <summary>
    /// Both events are static, so every card raises the same event and subscribers cannot tell
    /// which card fired it.
    /// </summary>
    public static event System.Action OnUIBuyGlobal;
    public static event System.Action OnUIAddBasketGlobal;

    // Start is called before the first frame update
    void Start()
    {
        // Cached before the itemID check so even unconfigured cards keep a manager reference.
        shopManager = FindObjectOfType<ShopManager>();

        if (itemID == -1)
            return;

        // Boat, package and set cards skip the level lookup and the stat text. They use whatever
        // levelReq is already in the field.
        if (category == ShopManager.Categories.Boats || category == ShopManager.Categories.Homepage)
        {
            // Only an exact 0 replaces the label; any other price keeps the text already assigned
            // to itemPrice.
            if (itemPriceValue == 0)
            {
                itemPrice.text = "FREE";
            }
            SetButtonsByLevelAndPrice();
            return;
        }

        // Category to item type, then item id to the position in GameManager's per-type array;
        // that index is used for every catalog read below.
        var itemTpe = shopManager.CastItemCategoryToType(category);
        var index = GameManager.Instance._playerData.GetGameItemIndexByItemId(itemTpe, itemID);

        // Must come before SetButtonsByLevelAndPrice, which compares this value against the
        // player's level.
        levelReq = shopManager.GetLevelReq(itemTpe, index);

        if (itemPriceValue == 0)
        {
            itemPrice.text = "FREE";
        }

        SetButtonsByLevelAndPrice();

        // Default layout shows the stat text and hides the fish list; only the bait branch flips
        // the two.
        itemDesc.gameObject.SetActive(true);
        baitTakeFishList.SetActive(false);

        // Each case sets the "new" badge from the catalog entry's isNew flag, writes a short
        // subtitle into colorText and builds rich-text stats with bold values; a type not listed
        // leaves the texts as they are.
        switch (itemTpe)
        {
            case GameManager.ItemType.Rod:

                if (GameManager.Instance.gameRods[index].isNew)
                {
                    isnewImage.enabled = true;
                }
                else
                {
                    isnewImage.enabled = false;
                }

                // The rod type goes through the language table as an upper-case key, unlike the
                // line, float and leader types, which are shown raw.
                colorText.text = LanguageManager.Instance.GetText(GameManager.Instance.gameRods[index].type.ToString().ToUpper());
                itemDesc.text = LanguageManager.Instance.GetText("LENGTH") + ": <b>" + GameManager.Instance.gameRods[index].length + "m</b>";
                itemDesc.text += "\n" + LanguageManager.Instance.GetText("STRENGTH") + ": <b>" + GameManager.Instance.ConvertWeight(GameManager.Instance.gameRods[index].strength) + "</b>";
                // Casting weight is shown as the x and y of cw joined by " - ".
                itemDesc.text += "\n" + LanguageManager.Instance.GetText("CW_ROD") + ": <b>" + GameManager.Instance.gameRods[index].cw.x + " - " + GameManager.Instance.gameRods[index].cw.y + "</b>";
                break;
            case GameManager.ItemType.Reel:
                if (GameManager.Instance.gameReels[index].isNew)
                {
                    isnewImage.enabled = true;
                }
                else
                {
                    isnewImage.enabled = false;
                }
                // Gear ratio is printed as its x and y joined by a colon.
                colorText.text = LanguageManager.Instance.GetText("SIZE") + " " + GameManager.Instance.gameReels[index].size.ToString().ToUpper();
                itemDesc.text = LanguageManager.Instance.GetText("GEAR_RATIO") + ": <b>" + GameManager.Instance.gameReels[index].gearRatio.x + ":" + GameManager.Instance.gameReels[index].gearRatio.y + "</b>";
                itemDesc.text += "\n" + LanguageManager.Instance.GetText("STRENGTH") + ": <b>" + GameManager.Instance.ConvertWeight(GameManager.Instance.gameReels[index].strength) + "</b>";
                break;
            case GameManager.ItemType.Line:
                if (GameManager.Instance.gameLines[index].isNew)
                {
                    isnewImage.enabled = true;
                }
                else
                {
                    isnewImage.enabled = false;
                }
                colorText.text = GameManager.Instance.gameLines[index].type.ToString().ToUpper();
                itemDesc.text = LanguageManager.Instance.GetText("SIZE") + ": <b>" + GameManager.Instance.gameLines[index].size + "</b>";
                itemDesc.text += "\n" + LanguageManager.Instance.GetText("STRENGTH") + ": <b>" + GameManager.Instance.ConvertWeight(GameManager.Instance.gameLines[index].strength) + "</b>";
                break;
            case GameManager.ItemType.Bait:
                if (GameManager.Instance.gameBaits[index].isNew)
                {
                    isnewImage.enabled = true;
                }
                else
                {
                    isnewImage.enabled = false;
                }
                // Natural baits are matched against each fish's acceptFishBaits; every other bait
                // uses acceptFishLures and shows its color list as the subtitle.
                if (GameManager.Instance.gameBaits[index].type == GameManager.GameBaits.Type.Natural)
                {
                    colorText.text = LanguageManager.Instance.GetText(GameManager.Instance.gameBaits[index].type.ToString().ToUpper());

                    itemDesc.gameObject.SetActive(false);
                    baitTakeFishList.SetActive(true);
                    // Rows from an earlier fill are cleared first so the list never stacks
                    // duplicates from a previous Start.
                    GameManager.TruncateContainer(baitTakeFishListContent.transform);
                    // Resets the scrollbar to value 1 so the list starts at the same end each time
                    // it is shown.
                    fishListItemScrollBar.value = 1;

                    GameManager.GameFish[] fishTakeBait = null;

                    // Collects every fish whose accepted-bait entries contain this bait's id; a
                    // fish with the id in two entries is added twice.
                    var acceptedGbFish = new List<GameManager.GameFish>();
                    for (int i = 0; i < GameManager.Instance.gameFish.Length; i++)
                        for (int t = 0; t < GameManager.Instance.gameFish[i].acceptFishBaits.Count; t++)
                        { 
                            if (GameManager.Instance.gameFish[i].acceptFishBaits[t].baitId == GameManager.Instance.gameBaits[index].id)
                                acceptedGbFish.Add(GameManager.Instance.gameFish[i]);
                    }


                    fishTakeBait = acceptedGbFish.OrderBy(o => o.GetFishName()).ToArray();

                    var fishById = new List<GameManager.GameFish>();
                    // When a scene handler exists, only fish whose species appear in locations
                    // with the current scene id are kept; if no location matches, the list ends up
                    // empty. Without a handler every accepting fish is shown.
                    if (FScriptsHandler.Instance)
                    {
                        int sceneId = FScriptsHandler.Instance.m_SceneSettings.sceneID;

                        for (int l = 0; l < GameManager.Instance.gameLocations.Length; l++)
                        {
                            if (GameManager.Instance.gameLocations[l].sceneID == sceneId)
                            {
                                // The outer loop walks the location's species list, so matches
                                // come out in that list's order and a species shared by two
                                // matching locations is added once per location.
                                for (int fId = 0; fId < GameManager.Instance.gameLocations[l].fishSpecies.Length; fId++)
                                {
                                    for (int i = 0; i < fishTakeBait.Length; i++)
                                    {
                                        if (fishTakeBait[i].speciesName == GameManager.Instance.gameLocations[l].fishSpecies[fId])
                                        {
                                            fishById.Add(fishTakeBait[i]);
                                        }
                                    }
                                }
                            }
                        }

                        fishTakeBait = fishById.ToArray();
                    }

                    // Sorted again because the scene filter rebuilt the array in location-species
                    // order.
                    fishTakeBait = fishTakeBait.OrderBy(o => o.GetFishName()).ToArray();

                    for (int i = 0; i < fishTakeBait.Length; i++)
                    {
                        // One prefab row per remaining fish, each given the display name and an
                        // icon from GetFishIcon.
                        BaitFishListItem fli = Instantiate(fishListItemPrefab, baitTakeFishListContent.transform).GetComponent<BaitFishListItem>();
                        fli.fishName = fishTakeBait[i].GetFishName();
                        fli.fishIcon = fishTakeBait[i].GetFishIcon(10f);
                    }
                }
                else
                {
                    // Lures show their color list in place of a type name.
                    colorText.text = GameManager.Instance.gameBaits[index].GetColorsListString().ToUpper();

                    itemDesc.gameObject.SetActive(false);
                    baitTakeFishList.SetActive(true);
                    GameManager.TruncateContainer(baitTakeFishListContent.transform);
                    fishListItemScrollBar.value = 1;

                    GameManager.GameFish[] fishTakeBait = null;

                    // Same pipeline as the natural-bait branch, but keyed on acceptFishLures.
                    var acceptedLureFish = new List<GameManager.GameFish>();
                    for (int i = 0; i < GameManager.Instance.gameFish.Length; i++)
                        for (int t = 0; t < GameManager.Instance.gameFish[i].acceptFishLures.Count; t++)
                        {
                            if (GameManager.Instance.gameFish[i].acceptFishLures[t].baitId == GameManager.Instance.gameBaits[index].id)
                                acceptedLureFish.Add(GameManager.Instance.gameFish[i]);
                        }

                    fishTakeBait = acceptedLureFish.OrderBy(o => o.GetFishName()).ToArray();

                    var fishById = new List<GameManager.GameFish>();
                    if (FScriptsHandler.Instance)
                    {
                        int sceneId = FScriptsHandler.Instance.m_SceneSettings.sceneID;

                        for (int l = 0; l < GameManager.Instance.gameLocations.Length; l++)
                        {
                            if (GameManager.Instance.gameLocations[l].sceneID == sceneId)
                            {
                                for (int fId = 0; fId < GameManager.Instance.gameLocations[l].fishSpecies.Length; fId++)
                                {
                                    for (int i = 0; i < fishTakeBait.Length; i++)
                                    {
                                        if (fishTakeBait[i].speciesName == GameManager.Instance.gameLocations[l].fishSpecies[fId])
                                        {
                                            fishById.Add(fishTakeBait[i]);
                                        }
                                    }
                                }
                            }
                        }

                        fishTakeBait = fishById.ToArray();
                    }

                    // Re-sorted by display name after the location filter, as in the natural
                    // branch.
                    fishTakeBait = fishTakeBait.OrderBy(o => o.GetFishName()).ToArray();

                    for (int i = 0; i < fishTakeBait.Length; i++)
                    {
                        BaitFishListItem fli = Instantiate(fishListItemPrefab, baitTakeFishListContent.transform).GetComponent<BaitFishListItem>();
                        fli.fishName = fishTakeBait[i].GetFishName();
                        fli.fishIcon = fishTakeBait[i].GetFishIcon(10f);
                    }
                }
                break;
            case GameManager.ItemType.Hook:
                if (GameManager.Instance.gameHooks[index].isNew)
                {
                    isnewImage.enabled = true;
                }
                else
                {
                    isnewImage.enabled = false;
                }
                // The hook's size text serves as both the subtitle and the first stat line.
                colorText.text = GameManager.Instance.gameHooks[index].GetSizetext();
                itemDesc.text = LanguageManager.Instance.GetText("SIZE") + ": <b>" + GameManager.Instance.gameHooks[index].GetSizetext() + "</b>";
                itemDesc.text += "\n" + LanguageManager.Instance.GetText("TYPE") + ": <b>" + GameManager.Instance.gameHooks[index].type + "</b>";
                itemDesc.text += "\n" + LanguageManager.Instance.GetText("AMOUNT") + ": <b>" + GameManager.Instance.gameHooks[index].amount + "</b>";
                break;
            case GameManager.ItemType.Float:
                if (GameManager.Instance.gameFloats[index].isNew)
                {
                    isnewImage.enabled = true;
                }
                else
                {
                    isnewImage.enabled = false;
                }
                colorText.text = GameManager.Instance.gameFloats[index].type.ToString().ToUpper();
                itemDesc.text = LanguageManager.Instance.GetText("WEIGHT") + ": <b>" + GameManager.Instance.gameFloats[index].weight + "g</b>";
                break;
            case GameManager.ItemType.Feeder:
                if (GameManager.Instance.gameFeeders[index].isNew)
                {
                    isnewImage.enabled = true;
                }
                else
                {
                    isnewImage.enabled = false;
                }
                // Feeder capacity goes into the subtitle, with its bold tags, while weight fills
                // the stat text.
                colorText.text = LanguageManager.Instance.GetText("CAPACITY") + ": <b>" + GameManager.Instance.gameFeeders[index].capacity + "g</b>";
                itemDesc.text = LanguageManager.Instance.GetText("WEIGHT") + ": <b>" + GameManager.Instance.gameFeeders[index].weight + "g</b>";
                break;
            case GameManager.ItemType.Leader:
                if (GameManager.Instance.gameLeaders[index].isNew)
                {
                    isnewImage.enabled = true;
                }
                else
                {
                    isnewImage.enabled = false;
                }
                colorText.text = GameManager.Instance.gameLeaders[index].type.ToString().ToUpper();
                itemDesc.text = LanguageManager.Instance.GetText("SIZE") + ": <b>" + GameManager.Instance.gameLeaders[index].size + "</b>";
                itemDesc.text += "\n" + LanguageManager.Instance.GetText("STRENGTH") + ": <b>" + GameManager.Instance.ConvertWeight(GameManager.Instance.gameLeaders[index].strength) + "</b>";
                break;
            case GameManager.ItemType.Weight:
                if (GameManager.Instance.gameWeights[index].isNew)
                {
                    isnewImage.enabled = true;
                }
                else
                {
                    isnewImage.enabled = false;
                }
                colorText.text = GameManager.Instance.gameWeights[index].type.ToString().ToUpper();
                itemDesc.text = LanguageManager.Instance.GetText("WEIGHT") + ": <b>" + GameManager.Instance.gameWeights[index].weight + "g</b>";
                itemDesc.text += "\n" + LanguageManager.Instance.GetText("AMOUNT") + ": <b>" + GameManager.Instance.gameWeights[index].amount + "</b>";
                break;
            case GameManager.ItemType.Accesories:
                if (GameManager.Instance.gameAccesories[index].isNew)
                {
                    isnewImage.enabled = true;
                }
                else
                {
                    isnewImage.enabled = false;
                }
                // Accessories get only a subtitle; itemDesc keeps its existing text.
                colorText.text = GameManager.Instance.gameAccesories[index].type.ToString().ToUpper();
                break;
        }
    }

    /// <summary>
    /// Buttons are disabled and the price turned overPriceColor when the price exceeds the player's
    /// cash or levelReq exceeds the player's level, unless sandbox mode is on. Example: price 150
    /// with cash 100 disables both buttons; price 150 with cash 150 passes because the test is
    /// strictly greater. Every other case resets the price to white and enables both buttons.
    /// </summary>
    public void SetButtonsByLevelAndPrice()
    {
        if (itemPriceValue > Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerCash || levelReq > Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLevel)
        {
            if (!Singleton<SaveDataManager>.Instance.IsCurrentlySandbox())
            {
                itemPrice.color = overPriceColor;
                buyButton.interactable = false;
                addToBasketButton.interactable = false;
                return;
            }
        }

        itemPrice.color = Color.white;
        buyButton.interactable = true;
        addToBasketButton.interactable = true;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Adds one entry to the saved basket, then refreshes the basket counter and the MyBasketInfo
    /// panel, which must exist in the scene for the lookup to succeed.
    /// </summary>
    public void AddToBasket()
    {
        if (isCommingSoon)
            return;

        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.AddToBasket(category, itemID, itemPriceValue, sortName);

        shopManager.UpdatebasketCounter();
        OnUIAddBasketGlobal?.Invoke();
        FindObjectOfType<MyBasketInfo>().UpdateMyBasket();

        // Re-runs the price and level check after the basket change.
        SetButtonsByLevelAndPrice();
    }

    /// <summary>
    /// Buys a quantity of 1 through ShopManager, shows the confirmation popup and then re-runs the
    /// price check so the buttons match the player's new cash.
    /// </summary>
    public void BuyItemOneByButton()
    {
        if (isCommingSoon)
            return;

        shopManager.BuyItem(category, itemID, 1, itemPriceValue, sortName);
        GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("BUY_ONE_DONE"), shopManager.transform, true, true);
        OnUIBuyGlobal?.Invoke();
        SetButtonsByLevelAndPrice();
    }

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        if (isCommingSoon)
            return;

        // The card is stored as the current item before ShowShopItem runs, so the detail view can
        // refer back to it.
        shopManager.currentItemShop = gameObject;
        shopManager.ShowShopItem(category, itemID, sortName);
    }
}

/*
 * Backs the detail page for a single offered item. Start finds ShopManager, looks up the item's
 * level requirement, and greys out the price and disables both buttons when the player lacks the
 * cash or level, outside sandbox mode. The buttons add the item to the saved basket or buy one
 * unit, raise this page's own static events, and a third handler asks ShopManager to show a 3D
 * model.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopOfferPage : MonoBehaviour
{
    public Text itemName;
    public Text itemDescription;
    public Text itemPrice;
    public Text itemPriceOff;

    public Color overPriceColor = Color.red;
    public Button buyButton;
    public Button addToBasketButton;
    ShopManager shopManager;
    public string sortName = "ALL";

    public Text[] itemStatsLabels;
    public Text[] itemStatsValues;

    public Image itemImage;
    public Image brandLogo;
    public Image[] itemRenders;

    public ShopManager.Categories category;
    public int itemID;
    /// <summary>
    /// Kept separate from category and used only by Show3DModel.
    /// </summary>
    public ShopManager.Categories itemCategory;
    public float itemPriceValue;
    /// <summary>
    /// Filled in Start from ShopManager and used only in that same check.
    /// </summary>
    int levelReq;

    public static event System.Action OnUIBuyGlobal;
    public static event System.Action OnUIAddBasketGlobal;

    // Start is called before the first frame update
    void Start()
    {
        shopManager = FindObjectOfType<ShopManager>();

        // A page without a price label skips the lookup and the button setup entirely.
        if (itemPrice == null)
            return;

        // This local hides the itemCategory field, so the field keeps its assigned value for
        // Show3DModel.
        var itemCategory = shopManager.CastItemCategoryToType(category);
        var index = GameManager.Instance._playerData.GetGameItemIndexByItemId(itemCategory, itemID);

        levelReq = shopManager.GetLevelReq(itemCategory, index);

        // Same rule as the shop cards: strictly more than cash, or a level above the player's,
        // disables buying unless sandbox mode is on.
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
    /// Unlike the shop card, the buttons are not rechecked after adding to the basket.
    /// </summary>
    public void AddToBasket()
    {
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.AddToBasket(category, itemID, itemPriceValue, sortName);

        shopManager.UpdatebasketCounter();
        OnUIAddBasketGlobal?.Invoke();
        FindObjectOfType<MyBasketInfo>().UpdateMyBasket();
    }

    public void Show3DModel()
    {
        Debug.Log("Show: " + itemCategory + " id:" + itemID);
        shopManager.Show3Dmodel(itemCategory, itemID);
    }

    public void BuyItemOneByButton()
    {
        shopManager.BuyItem(category, itemID, 1, itemPriceValue, sortName);
        OnUIBuyGlobal?.Invoke();
        GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("BUY_ONE_DONE"), shopManager.transform, true, true);
    }
}

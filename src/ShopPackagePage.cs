/*
 * Backs the package detail page. Start caches ShopManager and sets the price color and button
 * state from the player's cash, level and sandbox mode. Its handlers add the package to the saved
 * basket, buy one unit through ShopManager and raise this page's static events, or request a 3D
 * model for the category and id.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPackagePage : MonoBehaviour
{
    public Text itemName;
    public Text itemPrice;
    public Text itemPriceOff;

    public Text statsLabel;
    public Text statsValue;

    public Color overPriceColor = Color.red;
    public Button buyButton;
    public Button addToBasketButton;
    ShopManager shopManager;
    public string sortName = "ALL";

    public ShopManager.Categories category;
    public int itemID;
    public float itemPriceValue;
    /// <summary>
    /// Public and not looked up in Start, so it must be set before Start for the level check to
    /// mean anything.
    /// </summary>
    public int levelReq;

    public Transform packageItemsContent;

    public static event System.Action OnUIBuyGlobal;
    public static event System.Action OnUIAddBasketGlobal;

    // Start is called before the first frame update
    void Start()
    {
        shopManager = FindObjectOfType<ShopManager>();

        // Runs after shopManager is cached, though the check itself reads only the save data.
        SetButtonsByLevelAndPrice();
    }

    /// <summary>
    /// Price strictly above cash or levelReq above the player's level disables both buttons and
    /// colors the price, except in sandbox mode.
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

    public void AddToBasket()
    {
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.AddToBasket(category, itemID, itemPriceValue, sortName);

        shopManager.UpdatebasketCounter();
        OnUIAddBasketGlobal?.Invoke();
        FindObjectOfType<MyBasketInfo>().UpdateMyBasket();
    }

    /// <summary>
    /// Button state is not refreshed here after the purchase.
    /// </summary>
    public void BuyItemOneByButton()
    {
        shopManager.BuyItem(category, itemID, 1, itemPriceValue, sortName);
        OnUIBuyGlobal?.Invoke();
        GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("BUY_ONE_DONE"), shopManager.transform, true, true);
    }

    public void Show3DModel()
    {
        // Passes category itself, while ShopOfferPage passes its separate itemCategory field.
        shopManager.Show3Dmodel(category, itemID);
    }
}

/*
 * Keeps the basket summary panel in step with the current player's saved basket. UpdateMyBasket
 * recomputes per-group quantities through CountItems and shows the basket total. It enables the
 * buy-all button only when the total is affordable or the save is sandbox, and hides both bulk
 * buttons when the basket is empty. BasketItem rows call it after quantity changes, and RemoveAll
 * empties the saved basket before using the same refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyBasketInfo : MonoBehaviour
{
    public Text amountInBasket;
    public Text amountFishingItems;
    public Text amountFishingPackages;
    public Text amountFishingSets;
    public Text totalPrice;

    public Button BuyAllButton;
    public Button RemoveAllButton;

    /// <summary>
    /// Initialized in .Start
    /// </summary>
    [HideInInspector]
    public ShopManager shopManager;

    // Use this for initialization
    void Start()
    {
        // shopManager is found here, so RemoveAll depends on Start having run first.
        shopManager = FindObjectOfType<ShopManager>();
        UpdateMyBasket();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void UpdateMyBasket()
    {
        // Each count sums amounts, not entries: an entry with sortname "ALL" and amount 3 plus a
        // "SETS" entry with amount 2 give ALL 5, ITEMS 3, PACKAGES 0 and SETS 2.
        amountInBasket.text = CountItems("ALL").ToString();
        amountFishingItems.text = CountItems("ITEMS").ToString();
        amountFishingPackages.text = CountItems("PACKAGES").ToString();
        amountFishingSets.text = CountItems("SETS").ToString();
        float tprice = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.GetTotalPrice();
        totalPrice.text = "$ " + tprice;

        // Unlike the per-row check in BasketItem, this compares the whole basket total with the
        // player's cash.
        if (tprice > Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerCash && !Singleton<SaveDataManager>.Instance.IsCurrentlySandbox())
        {
            BuyAllButton.interactable = false;
        }
        else
        {
            BuyAllButton.interactable = true;
        }

        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems.Count == 0)
        {
            BuyAllButton.gameObject.SetActive(false);
            RemoveAllButton.gameObject.SetActive(false);
        }
        else
        {
            BuyAllButton.gameObject.SetActive(true);
            RemoveAllButton.gameObject.SetActive(true);
        }

        // Forces the layout to recalculate immediately, so the changed texts and button visibility
        // resize the panel in the same frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
    }
    /// <summary>
    /// Any sortName other than the four handled cases leaves total at 0; ITEMS covers every
    /// sortname that is neither SETS nor PACKAGES.
    /// </summary>
    private int CountItems(string sortName = "ALL")
    {
        int total = 0;
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems.Count; i++)
        {
            switch (sortName)
            {
                case "PACKAGES":
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].sortname == "PACKAGES")
                    {
                        total += Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].amount;
                    }
                    break;
                case "SETS":
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].sortname == "SETS")
                    {
                        total += Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].amount;
                    }
                    break;
                case "ALL":
                        total += Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].amount;
                    break;
                case "ITEMS":
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].sortname != "SETS" &&
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].sortname != "PACKAGES")
                    {
                        total += Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].amount;
                    }
                    break;
            }
        }
        return total;
    }
    public void RemoveAll()
    {
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems.Clear();
        // The item view's rows are cleared only while the shop shows the Basket category; in other
        // categories its contents are left as they are.
        if (shopManager.categories == ShopManager.Categories.Basket)
        {
            GameManager.TruncateContainer(shopManager.ViewItemsContent);
        }
        shopManager.UpdatebasketCounter();
        UpdateMyBasket();
    }
}

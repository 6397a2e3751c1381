/*
 * Drives one row of the shop basket view, tied to a saved basket entry through ID. Each handler
 * scans the current player's saved PlayerShopBasket.basketItems for entries whose id equals ID. It
 * changes the saved entry, copies the result into the amount and price fields, and redraws the
 * row. The shopManager reference, assigned from outside, lets the row refresh the shop's basket
 * counter and summary, open the item view and hand purchases over. Quantities are kept between 1
 * and 99 in the saved entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BasketItem : MonoBehaviour
{
    /// <summary>
    /// Sort group label shown after the category and passed on to ShowShopItem and BuyItem; it
    /// stays "ALL" unless set before use.
    /// </summary>
    public string sortName = "ALL";

    public Text itemName;
    public Text itemCategory;
    public Text itemPrice;
    public Text itemPriceOff;
    public InputField inputQty;
    public Button buyButton;
    public Color overPriceColor = Color.red;
    /// <summary>
    /// Key matched against the saved entry's id in every handler; itemID is the separate value
    /// passed to ShowShopItem and BuyItem.
    /// </summary>
    public int ID;
    public ShopManager.Categories category;
    public int itemID;
    /// <summary>
    /// Last price written by updatePrice; BuyItemOneByButton divides it by amount.
    /// </summary>
    public float price;
    public int amount;

    /// <summary>
    /// Initialized in ShopManager.UpdateMyBasket
    /// </summary>
    [HideInInspector]
    public ShopManager shopManager;

    // Use this for initialization
    void Start()
    {
        // Runs once, so the label and quantity field reflect whatever category, sortName and
        // amount held before the first frame.
        itemCategory.text = category.ToString() + " -> " + sortName;
        Debug.Log("amount: " + amount);
        inputQty.text = amount.ToString();
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Adds value (negative to subtract) to every saved entry matching ID and clamps it to 1..99:
    /// 99 + 1 gives 100 and is stored as 99, and 1 - 1 gives 0 and is stored as 1. It then mirrors
    /// the result into inputQty and amount and reprices the row.
    /// </summary>
    public void AddSubAmount(int value)
    {
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems.Count; i++)
        {
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].id == ID)
            {
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].amount += value;
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].amount < 1)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].amount = 1;
                }
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].amount > 99)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].amount = 99;
                }
                inputQty.text = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].amount.ToString();
                amount = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].amount;
                updatePrice();
                GameManager.Instance.PlayOnClickSound();
            }
        }
    }

    /// <summary>
    /// The price comes from the saved entry's GetPrize. The buy button is disabled and the price
    /// coloured when the price exceeds the player's cash, unless the save is sandbox.
    /// </summary>
    public void updatePrice()
    {
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems.Count; i++)
        {
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].id == ID)
            {
                float thisprice = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].GetPrize();
                itemPrice.text = "$ " + thisprice;
                price = thisprice;
                // Sandbox saves never lock the button; otherwise a price of 120 against 100 cash
                // disables it and colours the price overPriceColor, while 100 against 100 keeps it
                // enabled.
                if (thisprice > Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerCash && !Singleton<SaveDataManager>.Instance.IsCurrentlySandbox())
                {
                    buyButton.interactable = false;
                    itemPrice.color = overPriceColor;
                }
                else
                {
                    buyButton.interactable = true;
                    itemPrice.color = Color.white;
                }
            }
        }
    }
    /// <summary>
    /// Handler for the quantity field. int.Parse throws on empty or non-numeric text before the
    /// saved entry changes. Parsed values are clamped to 1..99 as in AddSubAmount, and then both
    /// the basket summary and this row's price are refreshed.
    /// </summary>
    public void onChangeInputQtyValue()
    {
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems.Count; i++)
        {
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].id == ID)
            {
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].amount = int.Parse(inputQty.text);
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].amount < 1)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].amount = 1;
                }
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].amount > 99)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].amount = 99;
                }
                amount = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].amount;
                shopManager.myBasketInfo.UpdateMyBasket();
                updatePrice();
            }
        }

    }

    /// <summary>
    /// Removes the matching saved entry, updates the shop's basket counter and summary, and
    /// destroys this row's GameObject; Destroy takes effect at the end of the frame, so the rest of
    /// the loop still runs.
    /// </summary>
    public void RemoveItem()
    {
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems.Count; i++)
        {
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i].id == ID)
            {
                GameManager.Instance.PlayOnClickSound();
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems.Remove(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems[i]);
                shopManager.UpdatebasketCounter();
                shopManager.myBasketInfo.UpdateMyBasket();
                updatePrice();
                Destroy(this.gameObject);
            }
        }
    }

    /// <summary>
    /// Records this row as the shop's current item before ShowShopItem opens the item view for
    /// category, itemID and sortName.
    /// </summary>
    public void ShowItem()
    {
        GameManager.Instance.PlayOnClickSound();
        shopManager.currentItemShop = gameObject;
        shopManager.ShowShopItem(category, itemID, sortName);
    }
    /// <summary>
    /// Buys the current amount at the unit price of the line total last set by updatePrice, then
    /// removes the entry from the basket.
    /// </summary>
    public void BuyItemOneByButton()
    {
        GameManager.Instance.PlayOnClickSound();
        // Example: price 30 with amount 3 passes a unit price of 10. RemoveItem runs after
        // BuyItem, so the entry leaves the basket only after the purchase call returns.
        shopManager.BuyItem(category, itemID, amount, price / amount, sortName);
        RemoveItem();
        Debug.Log("Buy: " + amount + " by " + price);
        GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("BUY_ONE_DONE"), shopManager.transform, true, true);
    }
}

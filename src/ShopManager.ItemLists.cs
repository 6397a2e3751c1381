/*
 * Builds the shop's card lists under the scroll content `ViewItemsContent` from the catalog arrays
 * on `GameManager.Instance`. Packages and sets use the package prefab, discounted gear uses the
 * item prefab, and basket entries use the basket prefab. The sort helpers then reorder the
 * `ShopItem` cards already in that container. Sorting reads `levelText`, `itemName` and
 * `itemPriceValue`, which the builders fill in, so the builders must run before `SortFilter`. None
 * of these methods removes existing children, so each call adds cards to whatever
 * `ViewItemsContent` already holds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ShopManager : MonoBehaviour
{
    #region Packages And Sets

    /// <summary>
    /// Adds one package card for every entry in `gamePackages` whose `isInShop` flag is set, in
    /// array order. It produces the same cards as the "PACKAGES" case of `ShowItemsFromSort`, so a
    /// change to either one has to be mirrored in the other.
    /// </summary>
    private void ShowPackages()
    {
        // The bound is read from the array on every pass. An empty `gamePackages` array adds no
        // cards and leaves the container unchanged.
        for (int i = 0; i < GameManager.Instance.gamePackages.Length; i++)
        {
            // Entries with `isInShop` false are skipped completely. No hidden or placeholder card
            // is created for them.
            if (GameManager.Instance.gamePackages[i].isInShop)
            {
                // The prefab must carry a `ShopItem` on its root object. Otherwise `GetComponent`
                // yields null and the first field assignment below throws, leaving a bare clone
                // under `ViewItemsContent`.
                var shopItem = Instantiate(ShopPackagePrefab, ViewItemsContent).GetComponent<ShopItem>();
                shopItem.itemImage.sprite = GameManager.Instance.gamePackages[i].GetImage();
                shopItem.itemName.text = GameManager.Instance.gamePackages[i].name;
                // "F2" always prints two decimals using the current culture's separator, so a
                // price of 4.5 is shown as "$ 4.50".
                shopItem.itemPrice.text = "$ " + GameManager.Instance.gamePackages[i].GetPrice().ToString("F2");
                shopItem.itemDesc.text = GameManager.Instance.gamePackages[i].GetDescription("SHORT");
                // The category is copied from the manager's `categories` field as it stands at
                // call time. It is not a fixed enum value, unlike the gear cards in
                // `ShowPromotionItems`.
                shopItem.category = categories;
                shopItem.itemID = GameManager.Instance.gamePackages[i].id;
                // This tag is what separates package cards from set cards, because both share the
                // same category. It is the same string that `ShowItemsFromSort` and the basket
                // lookup switch on.
                shopItem.sortName = "PACKAGES";
                // The raw numeric price is kept alongside the formatted text so that
                // `CompareListByPrice` can order cards without parsing "$ 4.50" back into a
                // number.
                shopItem.itemPriceValue = GameManager.Instance.gamePackages[i].GetPrice();
                // `CompareListByLevel` parses this exact shape back out. It takes the text after
                // the colon and strips the size tags and spaces. Changing the markup or the
                // separator here would break level sorting.
                shopItem.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" + GameManager.Instance.gamePackages[i].Level.ToString() + "</size>";
                shopItem.isCommingSoon = GameManager.Instance.gamePackages[i].isComimngSooon;
                // `levelReq` receives the raw integer level, while `levelText` only carries it as
                // formatted markup.
                shopItem.levelReq = GameManager.Instance.gamePackages[i].Level;

                int itemSaleOff = GameManager.Instance.gamePackages[i].SaleOff;

                if (itemSaleOff > 0) // If item has a Sale off the label is display with the % of the Off Sale
                {
                    // For example, a `SaleOff` of 15 gives the label "-15% off". The value is
                    // shown as given, with no upper limit applied here.
                    shopItem.itemPriceOff.text = "-" + itemSaleOff.ToString() + "% off";
                }
                else // if not the label is disable
                {
                    // Only the label component is disabled. Its text stays as it was in the prefab
                    // and is simply not drawn.
                    shopItem.itemPriceOff.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Works like `ShowPackages` but reads `gameSets` and tags each card "SETS". It uses the same
    /// package prefab, so set cards and package cards look alike and are told apart only by
    /// `sortName`.
    /// </summary>
    private void ShowSetsPackages()
    {
        for (int i = 0; i < GameManager.Instance.gameSets.Length; i++)
        {
            // Sets not flagged `isInShop` produce no card at all.
            if (GameManager.Instance.gameSets[i].isInShop)
            {
                var shopItem = Instantiate(ShopPackagePrefab, ViewItemsContent).GetComponent<ShopItem>();
                shopItem.itemImage.sprite = GameManager.Instance.gameSets[i].GetImage();
                shopItem.itemName.text = GameManager.Instance.gameSets[i].name;
                shopItem.itemPrice.text = "$ " + GameManager.Instance.gameSets[i].GetPrice().ToString("F2");
                shopItem.itemDesc.text = GameManager.Instance.gameSets[i].GetDescription("SHORT");
                // The set card takes the manager's current `categories` value, the same as the
                // package cards.
                shopItem.category = categories;
                shopItem.itemID = GameManager.Instance.gameSets[i].id;
                // The basket lookup in `ShowBasketItems` resolves an entry against `gameSets` only
                // when this exact string is stored as its `sortname`.
                shopItem.sortName = "SETS";
                shopItem.itemPriceValue = GameManager.Instance.gameSets[i].GetPrice();
                // Keep this markup identical to the package version, because level sorting parses
                // every card's `levelText` the same way.
                shopItem.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" + GameManager.Instance.gameSets[i].Level.ToString() + "</size>";
                shopItem.isCommingSoon = GameManager.Instance.gameSets[i].isComimngSooon;
                shopItem.levelReq = GameManager.Instance.gameSets[i].Level;
                // A `SaleOff` of zero or less hides the label below. A positive value shows it as
                // a percentage.
                int itemSaleOff = GameManager.Instance.gameSets[i].SaleOff;

                if (itemSaleOff > 0) // If item has a Sale off the label is display with the % of the Off Sale
                {
                    shopItem.itemPriceOff.text = "-" + itemSaleOff.ToString() + "% off";
                }
                else // if not the label is disable
                {
                    shopItem.itemPriceOff.enabled = false;
                }
            }
        }
    }

    #endregion Packages And Sets

    #region Promotions

    /// <summary>
    /// Lists discounted gear from ten catalog arrays, scanned one after another in a fixed order:
    /// rods, reels, lines, floats, leaders, feeders, hooks, baits, weights and accessories. Cards
    /// appear in that scan order until `SortFilter` reorders them. Each card's category is
    /// hard-coded per array. `sortName`, `isCommingSoon` and `levelReq` are not set here, so these
    /// cards keep whatever values the item prefab holds.
    /// </summary>
    private void ShowPromotionItems()
    {
        //Rods
        for (int i = 0; i < GameManager.Instance.gameRods.Length; i++)
        {
            // Only items that are both in the shop and have a positive `SaleOff` qualify. Because
            // of this, every card built in this method has a discount.
            if (GameManager.Instance.gameRods[i].isInShop && GameManager.Instance.gameRods[i].SaleOff > 0)
            {
                // Gear uses `ShopItemPrefab` instead of the package prefab. That prefab must also
                // expose the `brandLogo` image that is set a few lines below.
                var shopItem = Instantiate(ShopItemPrefab, ViewItemsContent).GetComponent<ShopItem>();
                // Gear cards take `GetIconImage()`, while package and set cards use `GetImage()`.
                shopItem.itemImage.sprite = GameManager.Instance.gameRods[i].GetIconImage();
                shopItem.itemName.text = GameManager.Instance.gameRods[i].name;
                shopItem.itemPrice.text = "$ " + GameManager.Instance.gameRods[i].GetPrice().ToString("F2");
                shopItem.itemDesc.text = GameManager.Instance.gameRods[i].GetDescription("SHORT");
                // The category is fixed per catalog here, so a card keeps its real type whatever
                // tab the manager's `categories` field points at.
                shopItem.category = Categories.Rods;
                shopItem.itemID = GameManager.Instance.gameRods[i].id;
                shopItem.itemPriceValue = GameManager.Instance.gameRods[i].GetPrice();
                shopItem.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" + GameManager.Instance.gameRods[i].Level.ToString() + "</size>";
                // The brand logo is optional. A null sprite hides the image instead of drawing an
                // empty one.
                Sprite logoBrandImage = GameManager.Instance.gameRods[i].GetLogoBrandImage();

                // Sprite is a Unity object, so this check is also true for a sprite that has been
                // destroyed, not only for a plain null reference.
                if (logoBrandImage == null)
                {
                    shopItem.brandLogo.enabled = false;
                }
                else
                {
                    shopItem.brandLogo.sprite = logoBrandImage;
                }
                // `SaleOff` is read again even though the filter above already checked it. Both
                // reads take the same field on the same rod.
                int itemSaleOff = GameManager.Instance.gameRods[i].SaleOff;

                if (itemSaleOff > 0) // If item has a Sale off the label is display with the % of the Off Sale
                {
                    shopItem.itemPriceOff.text = "-" + itemSaleOff.ToString() + "% off";
                }
                else // if not the label is disable
                {
                    shopItem.itemPriceOff.enabled = false;
                }
            }
        }
        //Reels
        for (int i = 0; i < GameManager.Instance.gameReels.Length; i++)
        {
            // The reel pass uses the same rule as rods: the item must be in the shop and
            // discounted.
            if (GameManager.Instance.gameReels[i].isInShop && GameManager.Instance.gameReels[i].SaleOff > 0)
            {
                var shopItem = Instantiate(ShopItemPrefab, ViewItemsContent).GetComponent<ShopItem>();
                shopItem.itemImage.sprite = GameManager.Instance.gameReels[i].GetIconImage();
                shopItem.itemName.text = GameManager.Instance.gameReels[i].name;
                shopItem.itemPrice.text = "$ " + GameManager.Instance.gameReels[i].GetPrice().ToString("F2");
                shopItem.itemDesc.text = GameManager.Instance.gameReels[i].GetDescription("SHORT");
                // Reel cards are tagged `Categories.Reels` whatever category the shop currently
                // shows.
                shopItem.category = Categories.Reels;
                shopItem.itemID = GameManager.Instance.gameReels[i].id;
                shopItem.itemPriceValue = GameManager.Instance.gameReels[i].GetPrice();
                shopItem.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" + GameManager.Instance.gameReels[i].Level.ToString() + "</size>";
                Sprite logoBrandImage = GameManager.Instance.gameReels[i].GetLogoBrandImage();

                if (logoBrandImage == null)
                {
                    shopItem.brandLogo.enabled = false;
                }
                else
                {
                    shopItem.brandLogo.sprite = logoBrandImage;
                }

                int itemSaleOff = GameManager.Instance.gameReels[i].SaleOff;

                if (itemSaleOff > 0) // If item has a Sale off the label is display with the % of the Off Sale
                {
                    shopItem.itemPriceOff.text = "-" + itemSaleOff.ToString() + "% off";
                }
                else // if not the label is disable
                {
                    shopItem.itemPriceOff.enabled = false;
                }
            }
        }
        //Lines
        for (int i = 0; i < GameManager.Instance.gameLines.Length; i++)
        {
            // Lines are filtered the same way. A line with a `SaleOff` of 0 never reaches the card
            // code.
            if (GameManager.Instance.gameLines[i].isInShop && GameManager.Instance.gameLines[i].SaleOff > 0)
            {
                var shopItem = Instantiate(ShopItemPrefab, ViewItemsContent).GetComponent<ShopItem>();
                shopItem.itemImage.sprite = GameManager.Instance.gameLines[i].GetIconImage();
                shopItem.itemName.text = GameManager.Instance.gameLines[i].name;
                shopItem.itemPrice.text = "$ " + GameManager.Instance.gameLines[i].GetPrice().ToString("F2");
                shopItem.itemDesc.text = GameManager.Instance.gameLines[i].GetDescription("SHORT");
                // Line cards are tagged `Categories.Lines`, and the card itself holds that tag.
                shopItem.category = Categories.Lines;
                shopItem.itemID = GameManager.Instance.gameLines[i].id;
                shopItem.itemPriceValue = GameManager.Instance.gameLines[i].GetPrice();
                shopItem.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" + GameManager.Instance.gameLines[i].Level.ToString() + "</size>";
                Sprite logoBrandImage = GameManager.Instance.gameLines[i].GetLogoBrandImage();

                if (logoBrandImage == null)
                {
                    shopItem.brandLogo.enabled = false;
                }
                else
                {
                    shopItem.brandLogo.sprite = logoBrandImage;
                }

                int itemSaleOff = GameManager.Instance.gameLines[i].SaleOff;

                if (itemSaleOff > 0) // If item has a Sale off the label is display with the % of the Off Sale
                {
                    shopItem.itemPriceOff.text = "-" + itemSaleOff.ToString() + "% off";
                }
                else // if not the label is disable
                {
                    shopItem.itemPriceOff.enabled = false;
                }
            }
        }
        //Floats
        for (int i = 0; i < GameManager.Instance.gameFloats.Length; i++)
        {
            // Floats follow the same discounted-and-in-shop filter.
            if (GameManager.Instance.gameFloats[i].isInShop && GameManager.Instance.gameFloats[i].SaleOff > 0)
            {
                var shopItem = Instantiate(ShopItemPrefab, ViewItemsContent).GetComponent<ShopItem>();
                shopItem.itemImage.sprite = GameManager.Instance.gameFloats[i].GetIconImage();
                shopItem.itemName.text = GameManager.Instance.gameFloats[i].name;
                shopItem.itemPrice.text = "$ " + GameManager.Instance.gameFloats[i].GetPrice().ToString("F2");
                shopItem.itemDesc.text = GameManager.Instance.gameFloats[i].GetDescription("SHORT");
                // Float cards carry `Categories.Floats`, set explicitly per card.
                shopItem.category = Categories.Floats;
                shopItem.itemID = GameManager.Instance.gameFloats[i].id;
                shopItem.itemPriceValue = GameManager.Instance.gameFloats[i].GetPrice();
                shopItem.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" + GameManager.Instance.gameFloats[i].Level.ToString() + "</size>";
                Sprite logoBrandImage = GameManager.Instance.gameFloats[i].GetLogoBrandImage();

                if (logoBrandImage == null)
                {
                    shopItem.brandLogo.enabled = false;
                }
                else
                {
                    shopItem.brandLogo.sprite = logoBrandImage;
                }

                int itemSaleOff = GameManager.Instance.gameFloats[i].SaleOff;

                if (itemSaleOff > 0) // If item has a Sale off the label is display with the % of the Off Sale
                {
                    shopItem.itemPriceOff.text = "-" + itemSaleOff.ToString() + "% off";
                }
                else // if not the label is disable
                {
                    shopItem.itemPriceOff.enabled = false;
                }
            }
        }
        //Leaders
        for (int i = 0; i < GameManager.Instance.gameLeaders.Length; i++)
        {
            // Leaders use the same filter and build steps. Only the source array and the category
            // differ.
            if (GameManager.Instance.gameLeaders[i].isInShop && GameManager.Instance.gameLeaders[i].SaleOff > 0)
            {
                var shopItem = Instantiate(ShopItemPrefab, ViewItemsContent).GetComponent<ShopItem>();
                shopItem.itemImage.sprite = GameManager.Instance.gameLeaders[i].GetIconImage();
                shopItem.itemName.text = GameManager.Instance.gameLeaders[i].name;
                shopItem.itemPrice.text = "$ " + GameManager.Instance.gameLeaders[i].GetPrice().ToString("F2");
                shopItem.itemDesc.text = GameManager.Instance.gameLeaders[i].GetDescription("SHORT");
                shopItem.category = Categories.Leaders;
                shopItem.itemID = GameManager.Instance.gameLeaders[i].id;
                shopItem.itemPriceValue = GameManager.Instance.gameLeaders[i].GetPrice();
                shopItem.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" + GameManager.Instance.gameLeaders[i].Level.ToString() + "</size>";
                Sprite logoBrandImage = GameManager.Instance.gameLeaders[i].GetLogoBrandImage();

                if (logoBrandImage == null)
                {
                    shopItem.brandLogo.enabled = false;
                }
                else
                {
                    shopItem.brandLogo.sprite = logoBrandImage;
                }

                int itemSaleOff = GameManager.Instance.gameLeaders[i].SaleOff;

                if (itemSaleOff > 0) // If item has a Sale off the label is display with the % of the Off Sale
                {
                    shopItem.itemPriceOff.text = "-" + itemSaleOff.ToString() + "% off";
                }
                else // if not the label is disable
                {
                    shopItem.itemPriceOff.enabled = false;
                }
            }
        }
        //Feeders
        for (int i = 0; i < GameManager.Instance.gameFeeders.Length; i++)
        {
            // Feeders come after leaders in the scan, so before sorting their cards sit below the
            // leader cards.
            if (GameManager.Instance.gameFeeders[i].isInShop && GameManager.Instance.gameFeeders[i].SaleOff > 0)
            {
                var shopItem = Instantiate(ShopItemPrefab, ViewItemsContent).GetComponent<ShopItem>();
                shopItem.itemImage.sprite = GameManager.Instance.gameFeeders[i].GetIconImage();
                shopItem.itemName.text = GameManager.Instance.gameFeeders[i].name;
                shopItem.itemPrice.text = "$ " + GameManager.Instance.gameFeeders[i].GetPrice().ToString("F2");
                shopItem.itemDesc.text = GameManager.Instance.gameFeeders[i].GetDescription("SHORT");
                shopItem.category = Categories.Feeders;
                shopItem.itemID = GameManager.Instance.gameFeeders[i].id;
                shopItem.itemPriceValue = GameManager.Instance.gameFeeders[i].GetPrice();
                shopItem.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" + GameManager.Instance.gameFeeders[i].Level.ToString() + "</size>";
                Sprite logoBrandImage = GameManager.Instance.gameFeeders[i].GetLogoBrandImage();

                if (logoBrandImage == null)
                {
                    shopItem.brandLogo.enabled = false;
                }
                else
                {
                    shopItem.brandLogo.sprite = logoBrandImage;
                }
                int itemSaleOff = GameManager.Instance.gameFeeders[i].SaleOff;

                if (itemSaleOff > 0) // If item has a Sale off the label is display with the % of the Off Sale
                {
                    shopItem.itemPriceOff.text = "-" + itemSaleOff.ToString() + "% off";
                }
                else // if not the label is disable
                {
                    shopItem.itemPriceOff.enabled = false;
                }
            }
        }
        //Hooks
        for (int i = 0; i < GameManager.Instance.gameHooks.Length; i++)
        {
            // Hooks follow the same filter, but their display name comes from `GetName()`.
            if (GameManager.Instance.gameHooks[i].isInShop && GameManager.Instance.gameHooks[i].SaleOff > 0)
            {
                var shopItem = Instantiate(ShopItemPrefab, ViewItemsContent).GetComponent<ShopItem>();
                shopItem.itemImage.sprite = GameManager.Instance.gameHooks[i].GetIconImage();
                // Hooks and baits take their label from `GetName()`, while every other gear type
                // here reads the `name` field directly.
                shopItem.itemName.text = GameManager.Instance.gameHooks[i].GetName();
                shopItem.itemPrice.text = "$ " + GameManager.Instance.gameHooks[i].GetPrice().ToString("F2");
                shopItem.itemDesc.text = GameManager.Instance.gameHooks[i].GetDescription("SHORT");
                shopItem.category = Categories.Hooks;
                shopItem.itemID = GameManager.Instance.gameHooks[i].id;
                shopItem.itemPriceValue = GameManager.Instance.gameHooks[i].GetPrice();
                shopItem.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" + GameManager.Instance.gameHooks[i].Level.ToString() + "</size>";
                Sprite logoBrandImage = GameManager.Instance.gameHooks[i].GetLogoBrandImage();

                if (logoBrandImage == null)
                {
                    shopItem.brandLogo.enabled = false;
                }
                else
                {
                    shopItem.brandLogo.sprite = logoBrandImage;
                }

                int itemSaleOff = GameManager.Instance.gameHooks[i].SaleOff;

                if (itemSaleOff > 0) // If item has a Sale off the label is display with the % of the Off Sale
                {
                    shopItem.itemPriceOff.text = "-" + itemSaleOff.ToString() + "% off";
                }
                else // if not the label is disable
                {
                    shopItem.itemPriceOff.enabled = false;
                }
            }
        }
        //Baits
        for (int i = 0; i < GameManager.Instance.gameBaits.Length; i++)
        {
            // Baits are scanned after hooks with the same discount filter.
            if (GameManager.Instance.gameBaits[i].isInShop && GameManager.Instance.gameBaits[i].SaleOff > 0)
            {
                var shopItem = Instantiate(ShopItemPrefab, ViewItemsContent).GetComponent<ShopItem>();
                shopItem.itemImage.sprite = GameManager.Instance.gameBaits[i].GetIconImage();
                // As with hooks, the bait label comes from `GetName()` and not from the `name`
                // field.
                shopItem.itemName.text = GameManager.Instance.gameBaits[i].GetName();
                shopItem.itemPrice.text = "$ " + GameManager.Instance.gameBaits[i].GetPrice().ToString("F2");
                shopItem.itemDesc.text = GameManager.Instance.gameBaits[i].GetDescription("SHORT");
                // Bait cards are always tagged `Categories.Baits`, even though the basket maps
                // both `Baits` and `Lures` onto this array.
                shopItem.category = Categories.Baits;
                shopItem.itemID = GameManager.Instance.gameBaits[i].id;
                shopItem.itemPriceValue = GameManager.Instance.gameBaits[i].GetPrice();
                shopItem.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" + GameManager.Instance.gameBaits[i].Level.ToString() + "</size>";
                Sprite logoBrandImage = GameManager.Instance.gameBaits[i].GetLogoBrandImage();

                if (logoBrandImage == null)
                {
                    shopItem.brandLogo.enabled = false;
                }
                else
                {
                    shopItem.brandLogo.sprite = logoBrandImage;
                }

                int itemSaleOff = GameManager.Instance.gameBaits[i].SaleOff;

                if (itemSaleOff > 0) // If item has a Sale off the label is display with the % of the Off Sale
                {
                    shopItem.itemPriceOff.text = "-" + itemSaleOff.ToString() + "% off";
                }
                else // if not the label is disable
                {
                    shopItem.itemPriceOff.enabled = false;
                }
            }
        }
        //Weights
        for (int i = 0; i < GameManager.Instance.gameWeights.Length; i++)
        {
            // Weights use the same discounted-and-in-shop test.
            if (GameManager.Instance.gameWeights[i].isInShop && GameManager.Instance.gameWeights[i].SaleOff > 0)
            {
                var shopItem = Instantiate(ShopItemPrefab, ViewItemsContent).GetComponent<ShopItem>();
                shopItem.itemImage.sprite = GameManager.Instance.gameWeights[i].GetIconImage();
                shopItem.itemName.text = GameManager.Instance.gameWeights[i].name;
                shopItem.itemPrice.text = "$ " + GameManager.Instance.gameWeights[i].GetPrice().ToString("F2");
                shopItem.itemDesc.text = GameManager.Instance.gameWeights[i].GetDescription("SHORT");
                shopItem.category = Categories.Weights;
                shopItem.itemID = GameManager.Instance.gameWeights[i].id;
                shopItem.itemPriceValue = GameManager.Instance.gameWeights[i].GetPrice();
                shopItem.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" + GameManager.Instance.gameWeights[i].Level.ToString() + "</size>";
                Sprite logoBrandImage = GameManager.Instance.gameWeights[i].GetLogoBrandImage();

                if (logoBrandImage == null)
                {
                    shopItem.brandLogo.enabled = false;
                }
                else
                {
                    shopItem.brandLogo.sprite = logoBrandImage;
                }

                int itemSaleOff = GameManager.Instance.gameWeights[i].SaleOff;

                if (itemSaleOff > 0) // If item has a Sale off the label is display with the % of the Off Sale
                {
                    shopItem.itemPriceOff.text = "-" + itemSaleOff.ToString() + "% off";
                }
                else // if not the label is disable
                {
                    shopItem.itemPriceOff.enabled = false;
                }
            }
        }
        //Accesories
        for (int i = 0; i < GameManager.Instance.gameAccesories.Length; i++)
        {
            // Accessories are the last array scanned, so before any sort their cards end up at the
            // bottom of the list.
            if (GameManager.Instance.gameAccesories[i].isInShop && GameManager.Instance.gameAccesories[i].SaleOff > 0)
            {
                var shopItem = Instantiate(ShopItemPrefab, ViewItemsContent).GetComponent<ShopItem>();
                shopItem.itemImage.sprite = GameManager.Instance.gameAccesories[i].GetIconImage();
                shopItem.itemName.text = GameManager.Instance.gameAccesories[i].name;
                shopItem.itemPrice.text = "$ " + GameManager.Instance.gameAccesories[i].GetPrice().ToString("F2");
                shopItem.itemDesc.text = GameManager.Instance.gameAccesories[i].GetDescription("SHORT");
                // The category spelling `Accesories` is the enum member as declared and must match
                // wherever else it is used.
                shopItem.category = Categories.Accesories;
                shopItem.itemID = GameManager.Instance.gameAccesories[i].id;
                shopItem.itemPriceValue = GameManager.Instance.gameAccesories[i].GetPrice();
                shopItem.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" + GameManager.Instance.gameAccesories[i].Level.ToString() + "</size>";
                Sprite logoBrandImage = GameManager.Instance.gameAccesories[i].GetLogoBrandImage();

                if (logoBrandImage == null)
                {
                    shopItem.brandLogo.enabled = false;
                }
                else
                {
                    shopItem.brandLogo.sprite = logoBrandImage;
                }

                int itemSaleOff = GameManager.Instance.gameAccesories[i].SaleOff;

                if (itemSaleOff > 0) // If item has a Sale off the label is display with the % of the Off Sale
                {
                    shopItem.itemPriceOff.text = "-" + itemSaleOff.ToString() + "% off";
                }
                else // if not the label is disable
                {
                    shopItem.itemPriceOff.enabled = false;
                }
            }
        }
    }

    #endregion Promotions

    #region Basket Items

    /// <summary>
    /// Builds one basket row per entry in the current player's saved basket. Each entry's category
    /// picks which catalog to search, and its `itemID` is matched against each catalog's `id` to
    /// fetch the name, unit price and discount. The row's total price is the unit price times the
    /// stored amount.
    /// </summary>
    private void ShowBasketItems()
    {
        //Get basket items
        GameManager.PlayerData.CBasket playerBasket = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket;

        // The bound reads `basketItems.Count`, so an empty basket creates no rows.
        for (int i = 0; i < playerBasket.basketItems.Count; i++)
        {
            // These defaults survive when no catalog entry matches. The row then shows an empty
            // name, price 0, no discount label and an empty sort name.
            float _price = 0;
            string _name = "";
            int _itemSaleOff = 0;
            string _Sortname = "";
            // The stored category decides which catalog is searched. An item is looked up only in
            // the array that belongs to its recorded category.
            switch (playerBasket.basketItems[i].category)
            {
                //Packages and Sets
                case Categories.Homepage:
                    // Packages and sets are stored under `Categories.Homepage`, so the saved
                    // `sortname` string is what decides between `gamePackages` and `gameSets`.
                    switch (playerBasket.basketItems[i].sortname)
                    {
                        case "PACKAGES":
                            for (int j = 0; j < GameManager.Instance.gamePackages.Length; j++)
                            {
                                // The loop does not stop at the first match. If two packages share
                                // an id, the last one in the array supplies the values.
                                if (GameManager.Instance.gamePackages[j].id == playerBasket.basketItems[i].itemID)
                                {
                                    _name = GameManager.Instance.gamePackages[j].name;
                                    _price = GameManager.Instance.gamePackages[j].GetPrice();
                                    _itemSaleOff = GameManager.Instance.gamePackages[j].SaleOff;
                                    // The sort name is written as a literal, so a matched package
                                    // row is always tagged "PACKAGES".
                                    _Sortname = "PACKAGES";
                                }
                            }
                            break;

                        case "SETS":
                            for (int j = 0; j < GameManager.Instance.gameSets.Length; j++)
                            {
                                // A set is found only by id equality inside `gameSets`. An id that
                                // also exists in `gamePackages` has no effect here.
                                if (GameManager.Instance.gameSets[j].id == playerBasket.basketItems[i].itemID)
                                {
                                    _name = GameManager.Instance.gameSets[j].name;
                                    _price = GameManager.Instance.gameSets[j].GetPrice();
                                    _itemSaleOff = GameManager.Instance.gameSets[j].SaleOff;
                                    _Sortname = "SETS";
                                }
                            }
                            break;

                        // Any other `sortname` under `Homepage` leaves the defaults in place,
                        // which produces a nameless row priced at 0.
                        default: break;
                    }

                    break;

                //Rods
                case Categories.Rods:
                    // For gear, the whole rod array is scanned by id, and a later duplicate id
                    // overrides an earlier one.
                    for (int j = 0; j < GameManager.Instance.gameRods.Length; j++)
                    {
                        if (GameManager.Instance.gameRods[j].id == playerBasket.basketItems[i].itemID)
                        {
                            // Gear names go through `GetGameItemName` with the item type and id,
                            // not through the array entry's `name` field as the shop cards do.
                            _name = GameManager.Instance.GetGameItemName(GameManager.ItemType.Rod, playerBasket.basketItems[i].itemID);
                            _price = GameManager.Instance.gameRods[j].GetPrice();
                            _itemSaleOff = GameManager.Instance.gameRods[j].SaleOff;
                            // For gear the row's sort name is the item's `type` value turned into
                            // text, not a category string.
                            _Sortname = GameManager.Instance.gameRods[j].type.ToString();
                        }
                    }
                    break;

                //Reel
                case Categories.Reels:
                    // Reel entries are resolved only against `gameReels`.
                    for (int j = 0; j < GameManager.Instance.gameReels.Length; j++)
                    {
                        if (GameManager.Instance.gameReels[j].id == playerBasket.basketItems[i].itemID)
                        {
                            _name = GameManager.Instance.GetGameItemName(GameManager.ItemType.Reel, playerBasket.basketItems[i].itemID);
                            _price = GameManager.Instance.gameReels[j].GetPrice();
                            _itemSaleOff = GameManager.Instance.gameReels[j].SaleOff;
                            _Sortname = GameManager.Instance.gameReels[j].type.ToString();
                        }
                    }
                    break;

                //Line
                case Categories.Lines:
                    for (int j = 0; j < GameManager.Instance.gameLines.Length; j++)
                    {
                        if (GameManager.Instance.gameLines[j].id == playerBasket.basketItems[i].itemID)
                        {
                            // Lines are named through `GetGameItemName` with `ItemType.Line`,
                            // using the basket's stored id.
                            _name = GameManager.Instance.GetGameItemName(GameManager.ItemType.Line, playerBasket.basketItems[i].itemID);
                            _price = GameManager.Instance.gameLines[j].GetPrice();
                            _itemSaleOff = GameManager.Instance.gameLines[j].SaleOff;
                            _Sortname = GameManager.Instance.gameLines[j].type.ToString();
                        }
                    }
                    break;

                //Leader
                case Categories.Leaders:
                    // Leader entries are searched in `gameLeaders` only.
                    for (int j = 0; j < GameManager.Instance.gameLeaders.Length; j++)
                    {
                        if (GameManager.Instance.gameLeaders[j].id == playerBasket.basketItems[i].itemID)
                        {
                            _name = GameManager.Instance.GetGameItemName(GameManager.ItemType.Leader, playerBasket.basketItems[i].itemID);
                            _price = GameManager.Instance.gameLeaders[j].GetPrice();
                            _itemSaleOff = GameManager.Instance.gameLeaders[j].SaleOff;
                            _Sortname = GameManager.Instance.gameLeaders[j].type.ToString();
                        }
                    }
                    break;

                //Floats
                case Categories.Floats:
                    // Float entries are matched by id in `gameFloats`.
                    for (int j = 0; j < GameManager.Instance.gameFloats.Length; j++)
                    {
                        if (GameManager.Instance.gameFloats[j].id == playerBasket.basketItems[i].itemID)
                        {
                            _name = GameManager.Instance.GetGameItemName(GameManager.ItemType.Float, playerBasket.basketItems[i].itemID);
                            _price = GameManager.Instance.gameFloats[j].GetPrice();
                            _itemSaleOff = GameManager.Instance.gameFloats[j].SaleOff;
                            _Sortname = GameManager.Instance.gameFloats[j].type.ToString();
                        }
                    }
                    break;

                //Hooks
                case Categories.Hooks:
                    // Hook entries are matched by id in `gameHooks`, and the name comes from the
                    // lookup helper.
                    for (int j = 0; j < GameManager.Instance.gameHooks.Length; j++)
                    {
                        if (GameManager.Instance.gameHooks[j].id == playerBasket.basketItems[i].itemID)
                        {
                            _name = GameManager.Instance.GetGameItemName(GameManager.ItemType.Hook, playerBasket.basketItems[i].itemID);
                            _price = GameManager.Instance.gameHooks[j].GetPrice();
                            _itemSaleOff = GameManager.Instance.gameHooks[j].SaleOff;
                            _Sortname = GameManager.Instance.gameHooks[j].type.ToString();
                        }
                    }
                    break;

                //Feeders
                case Categories.Feeders:
                    // Feeder entries are matched by id in `gameFeeders`.
                    for (int j = 0; j < GameManager.Instance.gameFeeders.Length; j++)
                    {
                        if (GameManager.Instance.gameFeeders[j].id == playerBasket.basketItems[i].itemID)
                        {
                            _name = GameManager.Instance.GetGameItemName(GameManager.ItemType.Feeder, playerBasket.basketItems[i].itemID);
                            _price = GameManager.Instance.gameFeeders[j].GetPrice();
                            _itemSaleOff = GameManager.Instance.gameFeeders[j].SaleOff;
                            _Sortname = GameManager.Instance.gameFeeders[j].type.ToString();
                        }
                    }
                    break;

                //laures
                case Categories.Baits:
                // Both the `Baits` and the `Lures` categories fall through to this case and are
                // looked up in `gameBaits`.
                case Categories.Lures:
                    for (int j = 0; j < GameManager.Instance.gameBaits.Length; j++)
                    {
                        if (GameManager.Instance.gameBaits[j].id == playerBasket.basketItems[i].itemID)
                        {
                            _name = GameManager.Instance.GetGameItemName(GameManager.ItemType.Bait, playerBasket.basketItems[i].itemID);
                            _price = GameManager.Instance.gameBaits[j].GetPrice();
                            _itemSaleOff = GameManager.Instance.gameBaits[j].SaleOff;
                            _Sortname = GameManager.Instance.gameBaits[j].type.ToString();
                        }
                    }
                    break;

                //Weights
                case Categories.Weights:
                    // Weight entries are matched by id in `gameWeights`.
                    for (int j = 0; j < GameManager.Instance.gameWeights.Length; j++)
                    {
                        if (GameManager.Instance.gameWeights[j].id == playerBasket.basketItems[i].itemID)
                        {
                            _name = GameManager.Instance.GetGameItemName(GameManager.ItemType.Weight, playerBasket.basketItems[i].itemID);
                            _price = GameManager.Instance.gameWeights[j].GetPrice();
                            _itemSaleOff = GameManager.Instance.gameWeights[j].SaleOff;
                            _Sortname = GameManager.Instance.gameWeights[j].type.ToString();
                        }
                    }
                    break;

                //Accesories
                case Categories.Accesories:
                    // Accessory entries are matched by id in `gameAccesories` and named with
                    // `ItemType.Accesories`.
                    for (int j = 0; j < GameManager.Instance.gameAccesories.Length; j++)
                    {
                        if (GameManager.Instance.gameAccesories[j].id == playerBasket.basketItems[i].itemID)
                        {
                            _name = GameManager.Instance.GetGameItemName(GameManager.ItemType.Accesories, playerBasket.basketItems[i].itemID);
                            _price = GameManager.Instance.gameAccesories[j].GetPrice();
                            _itemSaleOff = GameManager.Instance.gameAccesories[j].SaleOff;
                            _Sortname = GameManager.Instance.gameAccesories[j].type.ToString();
                        }
                    }
                    break;

                // Any category without a case here keeps the defaults, yet still gets a row below.
                default: break;
            }

            //Instance the Prefab for each basket Item and fill the information.
            BasketItem item = Instantiate(BasketItemPrefab, ViewItemsContent).GetComponent<BasketItem>();
            // The row keeps a reference back to this manager, and the prefab's `BasketItem` must
            // sit on its root for this assignment to work.
            item.shopManager = this;
            // `ID` holds the basket entry's own id, while `itemID` below holds the catalog item it
            // refers to. These are two separate keys.
            item.ID = playerBasket.basketItems[i].id;
            item.category = playerBasket.basketItems[i].category;
            item.amount = playerBasket.basketItems[i].amount;

            item.sortName = _Sortname;  // Store name of Categories ot the Sortname of item to store it on the ShopItem for the Sort filter.
            item.itemID = playerBasket.basketItems[i].itemID;

            // The discount label on basket rows reads "% Off" with a capital O, unlike the shop
            // cards. Zero or less hides it.
            if (_itemSaleOff > 0)    // If item has a Sale off the label is display with the % of the Off Sale
            {
                item.itemPriceOff.text = "-" + _itemSaleOff.ToString() + "% Off";
            }
            else    // if not the label is disable
            {
                item.itemPriceOff.enabled = false;
            }

            // The total is the unit price times the amount. For example, 2.5 × 3 stores 7.5. The
            // price stored here is the total, not the unit price.
            item.price = _price * playerBasket.basketItems[i].amount;
            item.itemName.text = _name;
            // This text has no "F2" format, unlike the shop cards, so 7.5 is shown as "$ 7.5" and
            // a whole number such as 6 as "$ 6".
            item.itemPrice.text = "$ " + (_price * playerBasket.basketItems[i].amount).ToString();
            // The quantity field shows the stored amount as a plain integer.
            item.inputQty.text = playerBasket.basketItems[i].amount.ToString();
        }
    }

    #endregion Basket Items

    #region Sort Items

    /// <summary>
    /// Fills in the three sort labels and restores the last saved choice. The dropdown must already
    /// have at least three options, or indexing `options[2]` throws.
    /// </summary>
    private void BuildSortDropdownList()
    {
        // Indexes 0, 1 and 2 stand for level, name and price, in the same order as the cases in
        // `SortFilter`.
        sortDropdown.options[0].text = LanguageManager.Instance.GetText("SORT_BY_LEVEL");
        sortDropdown.options[1].text = LanguageManager.Instance.GetText("SORT_BY_NAME");
        sortDropdown.options[2].text = LanguageManager.Instance.GetText("SORT_BY_PRICE");

        // Without a saved key, the default is 0, which means the list is sorted by level.
        int currentValue = PlayerPrefs.GetInt("SORTING_ITEMS_BY", 0);

        sortDropdown.value = currentValue;
    }

    /// <summary>
    /// Handles a new dropdown choice. It saves the choice under the same key that
    /// `BuildSortDropdownList` reads, then reorders the current cards.
    /// </summary>
    public void SetSortFilterDropdown()
    {
        int currentValue = sortDropdown.value;

        // Saving before sorting means the choice persists even if the sort itself throws.
        PlayerPrefs.SetInt("SORTING_ITEMS_BY", currentValue);

        SortFilter(currentValue);
    }

    /// <summary>
    /// This uses the current culture's ordinal string order, applied to the displayed name text.
    /// </summary>
    private int CompareListByName(ShopItem i1, ShopItem i2)
    {
        return i1.itemName.text.CompareTo(i2.itemName.text);
    }

    /// <summary>
    /// Recovers each card's level from its `levelText` markup instead of from `levelReq`. This
    /// works for gear cards too, which never set `levelReq`.
    /// </summary>
    private int CompareListByLevel(ShopItem i1, ShopItem i2)
    {
        // For example, "Level: <size=21>5</size>" splits at the colon into " <size=21>5</size>",
        // and stripping the tags and spaces leaves "5". This requires that the localized LEVEL
        // text contains no colon of its own.
        string item1LevelString = i1.levelText.text.Split(':')[1].Replace("<size=21>", "").Replace("</size>", "").Replace(" ", "");
        string item2LevelString = i2.levelText.text.Split(':')[1].Replace("<size=21>", "").Replace("</size>", "").Replace(" ", "");
        // `int.Parse` throws if anything other than an integer remains after stripping, and that
        // exception aborts the whole sort.
        return int.Parse(item1LevelString).CompareTo(int.Parse(item2LevelString));
    }

    private int CompareListByPrice(ShopItem i1, ShopItem i2)
    {
        // Compares the numeric price stored when the card was built, so a card built without that
        // value keeps the field's default.
        return i1.itemPriceValue.CompareTo(i2.itemPriceValue);
    }

    /// <summary>
    /// Reorders the `ShopItem` cards in place by level, name or price. Any other index leaves their
    /// current order untouched.
    /// </summary>
    private void SortFilter(int indexSort)
    {
        List<ShopItem> shopItems = new List<ShopItem>();

        // `GetComponentsInChildren` returns only active objects and searches the whole hierarchy,
        // so inactive cards are neither sorted nor moved.
        shopItems.AddRange(ViewItemsContent.GetComponentsInChildren<ShopItem>());

        switch (indexSort)
        {
            case 0:
                // `List.Sort` is not stable, so cards with equal levels may swap places between
                // two sorts.
                shopItems.Sort(CompareListByLevel);
                break;

            case 1:
                shopItems.Sort(CompareListByName);
                break;

            case 2:
                shopItems.Sort(CompareListByPrice);
                break;

            default:
                break;
        }

        // Giving the i-th sorted card sibling index i moves the sorted cards into the first slots
        // in order. Other children of `ViewItemsContent` are pushed after them.
        for (int i = 0; i < shopItems.Count; i++)
        {
            shopItems[i].transform.SetSiblingIndex(i);
        }
    }

    #endregion Sort Items

    #region Show Shop Items

    /// <summary>
    /// Show all Items of the inicial Page
    /// </summary>
    ///
    public IEnumerator ShowItemsFromSort(string sortName)
    {
        // Runs as a coroutine, but every card is created in the first step before the single
        // yield. The caller therefore has the whole list as soon as the first `MoveNext` returns.
        switch (sortName)
        {
            //Set and Packages
            case "PACKAGES":
                // Builds the same package cards as `ShowPackages`, including the "PACKAGES" tag
                // and the level markup.
                for (int i = 0; i < GameManager.Instance.gamePackages.Length; i++)
                {
                    if (GameManager.Instance.gamePackages[i].isInShop)
                    {
                        var shopItem = Instantiate(ShopPackagePrefab, ViewItemsContent).GetComponent<ShopItem>();
                        shopItem.itemImage.sprite = GameManager.Instance.gamePackages[i].GetImage();
                        shopItem.itemName.text = GameManager.Instance.gamePackages[i].name;
                        shopItem.itemPrice.text = "$ " + GameManager.Instance.gamePackages[i].GetPrice().ToString("F2");
                        shopItem.itemDesc.text = GameManager.Instance.gamePackages[i].GetDescription("SHORT");
                        // Like `ShowPackages`, this uses the manager's current `categories` value
                        // and not a fixed enum member.
                        shopItem.category = categories;
                        shopItem.itemID = GameManager.Instance.gamePackages[i].id;
                        shopItem.sortName = "PACKAGES";
                        shopItem.itemPriceValue = GameManager.Instance.gamePackages[i].GetPrice();
                        shopItem.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" + GameManager.Instance.gamePackages[i].Level.ToString() + "</size>";
                        shopItem.isCommingSoon = GameManager.Instance.gamePackages[i].isComimngSooon;
                        shopItem.levelReq = GameManager.Instance.gamePackages[i].Level;
                        int itemSaleOff = GameManager.Instance.gamePackages[i].SaleOff;

                        if (itemSaleOff > 0) // If item has a Sale off the label is display with the % of the Off Sale
                        {
                            shopItem.itemPriceOff.text = "-" + itemSaleOff.ToString() + "% off";
                        }
                        else // if not the label is disable
                        {
                            shopItem.itemPriceOff.enabled = false;
                        }
                    }
                }
                // Only the branch that matches the given sort name runs, so at most one list is
                // added per call.
                break;

            // Builds the same set cards as `ShowSetsPackages`. Keep both in step, because the
            // basket and the sort depend on the same fields.
            case "SETS":
                for (int i = 0; i < GameManager.Instance.gameSets.Length; i++)
                {
                    if (GameManager.Instance.gameSets[i].isInShop)
                    {
                        var shopItem = Instantiate(ShopPackagePrefab, ViewItemsContent).GetComponent<ShopItem>();
                        shopItem.itemImage.sprite = GameManager.Instance.gameSets[i].GetImage();
                        shopItem.itemName.text = GameManager.Instance.gameSets[i].name;
                        shopItem.itemPrice.text = "$ " + GameManager.Instance.gameSets[i].GetPrice().ToString("F2");
                        shopItem.itemDesc.text = GameManager.Instance.gameSets[i].GetDescription("SHORT");
                        shopItem.category = categories;
                        shopItem.itemID = GameManager.Instance.gameSets[i].id;
                        shopItem.sortName = "SETS";
                        shopItem.itemPriceValue = GameManager.Instance.gameSets[i].GetPrice();
                        shopItem.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" + GameManager.Instance.gameSets[i].Level.ToString() + "</size>";
                        shopItem.isCommingSoon = GameManager.Instance.gameSets[i].isComimngSooon;
                        shopItem.levelReq = GameManager.Instance.gameSets[i].Level;
                        int itemSaleOff = GameManager.Instance.gameSets[i].SaleOff;

                        if (itemSaleOff > 0) // If item has a Sale off the label is display with the % of the Off Sale
                        {
                            shopItem.itemPriceOff.text = "-" + itemSaleOff.ToString() + "% off";
                        }
                        else // if not the label is disable
                        {
                            shopItem.itemPriceOff.enabled = false;
                        }

                        shopItem = null;
                    }
                }
                break;

            // Any other sort name adds no cards. It only writes a log line, and the coroutine then
            // ends normally.
            default:
                Debug.Log("No anima data right there.");
                break;
        }
        // A single null yield pauses for one frame before the coroutine finishes.
        yield return null;
    }

    #endregion Show Shop Items
}

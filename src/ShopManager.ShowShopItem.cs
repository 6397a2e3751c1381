/*
 * Builds the shop's detail view for one item. ShowShopItem empties ViewItemsContent, rebuilds the
 * upper links and the scroll position, and then scans the GameManager table that belongs to the
 * requested category for entries whose id equals itemID. A package or set gets a ShopPackagePage
 * whose inner list is filled through QuickShowShopItem, one entry per contained item, and the bait
 * type decides between the Baits and Lures categories. Every other listed category gets a
 * ShopOfferPage built from ShopItemPagePrefab, holding name, description, price, sale badge, brand
 * logo, render images and two stats columns aligned by line breaks. Each page also receives the
 * id, category, sort name and price as fields, and all data comes from GameManager.Instance and
 * all labels from LanguageManager.Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Globalization;

public partial class ShopManager : MonoBehaviour
{
    /// <summary>
    /// Clears the item view and builds the detail page for the entry whose id equals itemID, in the
    /// table chosen by category. Packages and sets are reached only through Homepage with sortname
    /// "PACKAGES" or "SETS". Any other sortname under Homepage, and the Basket and Favorites
    /// categories, leave the view empty, as does an itemID with no match. The loops do not stop at
    /// the first match, so two entries with the same id give two pages stacked in the same
    /// container.
    /// </summary>
    public void ShowShopItem(Categories category, int itemID, string sortname = "ALL")
    {
        // content and ViewItemsContent are the same Transform, and every page below is
        // instantiated under it.
        Transform content = this.ViewItemsContent;
        // The switch reads this copy, while every page stores the category argument itself. The
        // two never differ, because neither is reassigned anywhere in the method.
        Categories selectedCategory = category;
        // Clearing has to come first because pages are added to this same container; without it
        // the previous detail page would stay above the new one. Every early return below happens
        // after this point, so it leaves an empty view rather than a stale one.
        GameManager.TruncateContainer(ViewItemsContent);
        // The upper links are built from the currentSort field, not from the sortname argument.
        BuildUpperLinks(currentSort);
        // Resets the scroll to the top, since 1 is the top of Unity's normalized position, so a
        // new page does not open at the previous page's scroll offset. Skipped when the parent has
        // no ScrollRect.
        if (this.ViewItemsContent.parent.GetComponent<ScrollRect>() != null)
        {
            // GetComponent is called a second time here after the null check. Nothing in between
            // changes the parent, so the same ScrollRect is found both times.
            this.ViewItemsContent.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
        }
     
        // There is no default case; a category not listed here leaves the view cleared and empty.
        switch (selectedCategory)
        {
            
            // Homepage is the only case that can build two kinds of page, and it picks between
            // them by the sortname string rather than by the category value.
            case ShopManager.Categories.Homepage:
                // The comparison is exact and case sensitive. "packages" or the default "ALL"
                // therefore matches neither branch, and the case ends at its break with nothing
                // built.
                if (sortname == "PACKAGES")
                {
                    // Walks gamePackages from index 0 to its end in order. An empty array builds
                    // nothing and leaves the view cleared.
                    for (int i = 0; i < GameManager.Instance.gamePackages.Length; i++)
                    {
                        // Only the id is compared. Name, level, price and coming-soon state play
                        // no part in choosing the entry.
                        if (GameManager.Instance.gamePackages[i].id == itemID)
                        {
                            // A coming-soon package ends the whole method here, after the view was
                            // cleared, so nothing is shown for it.
                            if (GameManager.Instance.gamePackages[i].isComimngSooon)
                            {
                                // Because of this return, packages after this one in gamePackages
                                // are never checked, while a page already built for an earlier
                                // entry with the same id stays in the container.
                                return;
                            }

                            // The prefab is created as a child of content, and GetComponent reads
                            // ShopPackagePage from the new root object. Every field written below
                            // belongs to that component, so the prefab root needs it.
                            ShopPackagePage shopPackagePage = UnityEngine.Object.Instantiate<GameObject>(this.ShopPackagePagePrefab, content).GetComponent<ShopPackagePage>();
                            // The package's own name field is shown directly, with no
                            // LanguageManager lookup.
                            shopPackagePage.itemName.text = GameManager.Instance.gamePackages[i].name;

                            // statsLabel and statsValue are two columns matched row by row through
                            // their line breaks. A row added to one must be added to the other at
                            // the same position. Here the rows are Type, then Level.
                            shopPackagePage.statsLabel.text = LanguageManager.Instance.GetText("TYPE") + "\n";
                            // The first row uses "=" on both columns, so any text saved in the
                            // prefab is replaced. The later rows use "+=", and each row ends with
                            // "\n", so both texts finish with a trailing line break.
                            shopPackagePage.statsValue.text = LanguageManager.Instance.GetText("PACKAGE") + "\n";
                            shopPackagePage.statsLabel.text += LanguageManager.Instance.GetText("LEVEL") + "\n";
                            // Level is printed through plain ToString, so a level of 5 shows "5"
                            // on the same row as the LEVEL label.
                            shopPackagePage.statsValue.text += GameManager.Instance.gamePackages[i].Level.ToString() + "\n";
                            // The package price uses default number formatting, while the single
                            // items below use "F2", which always shows two decimals.
                            shopPackagePage.itemPrice.text = "$ " + GameManager.Instance.gamePackages[i].GetPrice().ToString();

                            // A SaleOff of 15 shows "-15%". The page is a fresh instance, so
                            // disabling the text affects only this page.
                            if (GameManager.Instance.gamePackages[i].SaleOff > 0)
                            {
                                // Zero and negative values go to the else branch, so only a
                                // positive SaleOff produces a label.
                                shopPackagePage.itemPriceOff.text = "-" + GameManager.Instance.gamePackages[i].SaleOff.ToString() + "%";
                            }
                            else
                            {
                                // Only the Text component is disabled and its GameObject stays
                                // active. The offer pages further down switch the whole GameObject
                                // instead.
                                shopPackagePage.itemPriceOff.enabled = false;
                            }

                            // itemID is the argument, which equals the matched package's id, so
                            // the stored id and the package shown agree.
                            shopPackagePage.itemID = itemID;
                            shopPackagePage.category = category;
                            // In this branch sortname can only be "PACKAGES", so that is the value
                            // the page keeps.
                            shopPackagePage.sortName = sortname;
                            // The numeric price sits beside the formatted itemPrice text, and both
                            // come from GetPrice on the same package.
                            shopPackagePage.itemPriceValue = GameManager.Instance.gamePackages[i].GetPrice();
                            // levelReq receives the same Level number that the Level row shows.
                            shopPackagePage.levelReq = GameManager.Instance.gamePackages[i].Level;

                            // Adds one entry per item in the package, parented to the page's
                            // packageItemsContent, with the amount taken from the package entry.
                            // An empty itemsPackage gives a page with no entries.
                            for (int j = 0; j < GameManager.Instance.gamePackages[i].itemsPackage.Length; j++)
                            {
                                // Baits are split by their bait type: Natural goes under the Baits
                                // category, Spinning under Lures. A bait of any other type gets no
                                // entry in the list.
                                if (GameManager.Instance.gamePackages[i].itemsPackage[j].itemType == GameManager.ItemType.Bait)
                                {
                                    // The index returned here is used directly on gameBaits, so a
                                    // package should only name bait ids that exist in that table.
                                    int baitItemIndex = GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Bait, GameManager.Instance.gamePackages[i].itemsPackage[j].itemId);
                                    // The Natural or Spinning choice is read from the gameBaits
                                    // entry found by id, not from the package entry, which only
                                    // says that the item is a bait.
                                    if (GameManager.Instance.gameBaits[baitItemIndex].type == GameManager.GameBaits.Type.Natural)
                                    {
                                        // The fourth argument is the package entry's itemAmount,
                                        // so a package listing a natural bait with itemAmount 10
                                        // shows that entry with amount 10. The entry goes into
                                        // packageItemsContent, not into the main view.
                                        QuickShowShopItem(Categories.Baits, GameManager.Instance.gamePackages[i].itemsPackage[j].itemId, shopPackagePage.packageItemsContent, GameManager.Instance.gamePackages[i].itemsPackage[j].itemAmount);
                                    }
                                    else if (GameManager.Instance.gameBaits[baitItemIndex].type == GameManager.GameBaits.Type.Spinning)
                                    {
                                        // This is the same call as the Natural branch with only
                                        // the category changed, so amount and container are
                                        // handled the same way.
                                        QuickShowShopItem(Categories.Lures, GameManager.Instance.gamePackages[i].itemsPackage[j].itemId, shopPackagePage.packageItemsContent, GameManager.Instance.gamePackages[i].itemsPackage[j].itemAmount);
                                    }


                                }
                                else
                                {
                                    // Every non-bait item takes its category from
                                    // CastItemTypeToShopCategory.
                                    QuickShowShopItem(this.CastItemTypeToShopCategory(GameManager.Instance.gamePackages[i].itemsPackage[j].itemType), GameManager.Instance.gamePackages[i].itemsPackage[j].itemId, shopPackagePage.packageItemsContent, GameManager.Instance.gamePackages[i].itemsPackage[j].itemAmount);
                                }

                                // Rebuilds the list layout right away instead of at the end of the
                                // frame, so the container's size is current after each added
                                // entry. This runs once per item.
                                LayoutRebuilder.ForceRebuildLayoutImmediate(shopPackagePage.packageItemsContent.GetComponent<RectTransform>());
                            }

                        }
                    }
                }
                else if (sortname == "SETS")
                {
                    // Sets have their own table, gameSets, which is scanned from start to end like
                    // gamePackages. An empty table builds nothing.
                    for (int k = 0; k < GameManager.Instance.gameSets.Length; k++)
                    {
                        // Matching is by id alone, so several sets sharing an id each get a page
                        // unless the coming-soon return fires first.
                        if (GameManager.Instance.gameSets[k].id == itemID)
                        {
                            // As with packages, a coming-soon set returns here and leaves the view
                            // empty.
                            if (GameManager.Instance.gameSets[k].isComimngSooon)
                            {
                                // As with packages, this return also stops the scan of later sets,
                                // while pages already built for earlier sets with this id remain.
                                return;
                            }

                            // Sets reuse ShopPackagePagePrefab, so a set page has the same layout
                            // and component type as a package page.
                            ShopPackagePage shopPackagePage = UnityEngine.Object.Instantiate<GameObject>(this.ShopPackagePagePrefab, content).GetComponent<ShopPackagePage>();
                            // The set's name field is shown as it is stored.
                            shopPackagePage.itemName.text = GameManager.Instance.gameSets[k].name;

                            // Same two-column layout as packages, with a Type row and a Level row.
                            shopPackagePage.statsLabel.text = LanguageManager.Instance.GetText("TYPE") + "\n";
                            // The localized FISHING_SET text in the Type row is the only stats
                            // text that tells a set page from a package page.
                            shopPackagePage.statsValue.text = LanguageManager.Instance.GetText("FISHING_SET") + "\n";
                            shopPackagePage.statsLabel.text += LanguageManager.Instance.GetText("LEVEL") + "\n";
                            // The Level row shows the set's Level, and levelReq below gets the
                            // same number.
                            shopPackagePage.statsValue.text += GameManager.Instance.gameSets[k].Level.ToString() + "\n";
                            // As for packages, no "F2" format is given here. Default formatting
                            // keeps only the digits the number needs, while the single item pages
                            // pad to two decimals.
                            shopPackagePage.itemPrice.text = "$ " + GameManager.Instance.gameSets[k].GetPrice().ToString();

                            // Only a positive SaleOff shows the "-N%" text. Zero or a negative
                            // value disables the text instead.
                            if (GameManager.Instance.gameSets[k].SaleOff > 0)
                            {
                                shopPackagePage.itemPriceOff.text = "-" + GameManager.Instance.gameSets[k].SaleOff.ToString() + "%";
                            }
                            else
                            {
                                // Disables only the Text component, as in the package branch.
                                shopPackagePage.itemPriceOff.enabled = false;
                            }

                            // The page keeps the requested id and the requested category, which is
                            // Homepage here.
                            shopPackagePage.itemID = itemID;
                            shopPackagePage.category = category;
                            // Inside this branch sortname is always "SETS", so this stores the
                            // same value the package branch would.
                            shopPackagePage.sortName = "SETS";
                            // The numeric price comes from the same GetPrice method as the text
                            // above.
                            shopPackagePage.itemPriceValue = GameManager.Instance.gameSets[k].GetPrice();
                            // levelReq matches the Level row of this page.
                            shopPackagePage.levelReq = GameManager.Instance.gameSets[k].Level;

                            // Iterates the set's itemsPackage array, whose entries carry itemType
                            // and itemId like a package's. The itemAmount field of these entries
                            // is not read in this loop.
                            for (int l = 0; l < GameManager.Instance.gameSets[k].itemsPackage.Length; l++)
                            {
                                // Unlike packages, a set entry's amount is not read from the set
                                // itself. It is looked up by item type and id through
                                // GetGameItemAmount, so the count shown is the item's own amount.
                                // It is computed for every entry, before the bait split below.
                                int itemAmount = GameManager.Instance.GetGameItemAmount(GameManager.Instance.gameSets[k].itemsPackage[l].itemType, GameManager.Instance.gameSets[k].itemsPackage[l].itemId);

                                // The bait check uses the set entry's itemType. The Natural or
                                // Spinning split that follows needs the gameBaits entry found
                                // through GetIndexByItemId.
                                if (GameManager.Instance.gameSets[k].itemsPackage[l].itemType == GameManager.ItemType.Bait)
                                {
                                    // As with packages, the index is used directly, and only
                                    // Ground and Spinning baits get an entry.
                                    int baitItemIndex = GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Bait, GameManager.Instance.gameSets[k].itemsPackage[l].itemId);
                                    // A Natural bait maps to the Baits category, as in the package
                                    // loop.
                                    if (GameManager.Instance.gameBaits[baitItemIndex].type == GameManager.GameBaits.Type.Natural)
                                    {
                                        // Passes the itemAmount looked up above, not a number
                                        // stored in the set.
                                        QuickShowShopItem(Categories.Baits, GameManager.Instance.gameSets[k].itemsPackage[l].itemId, shopPackagePage.packageItemsContent, itemAmount);
                                    }
                                    else if (GameManager.Instance.gameBaits[baitItemIndex].type == GameManager.GameBaits.Type.Spinning)
                                    {
                                        // A Spinning bait goes to Lures with the same looked-up
                                        // amount and the same container.
                                        QuickShowShopItem(Categories.Lures, GameManager.Instance.gameSets[k].itemsPackage[l].itemId, shopPackagePage.packageItemsContent, itemAmount);
                                    }


                                }
                                else
                                {
                                    // Non-bait set entries take their category from
                                    // CastItemTypeToShopCategory and receive the looked-up amount
                                    // like the bait entries.
                                    QuickShowShopItem(this.CastItemTypeToShopCategory(GameManager.Instance.gameSets[k].itemsPackage[l].itemType), GameManager.Instance.gameSets[k].itemsPackage[l].itemId, shopPackagePage.packageItemsContent, itemAmount);
                                }

                                // Forces a layout pass on the set's item list after each entry,
                                // the same as in the package loop.
                                LayoutRebuilder.ForceRebuildLayoutImmediate(shopPackagePage.packageItemsContent.GetComponent<RectTransform>());
                            }
                        }
                    }

                }

                // This break is reached after either Homepage branch, or directly when sortname is
                // neither "PACKAGES" nor "SETS".
                break;

            // Rods, like every single-item category below, use ShopItemPagePrefab and a
            // ShopOfferPage instead of the package page.
            case ShopManager.Categories.Rods:
                // There is no break after a match, so every rod with this id gets its own page.
                for (int m = 0; m < GameManager.Instance.gameRods.Length; m++)
                {
                    // The sortname argument is not read in this case, so a rod is found by its id
                    // whatever sort was requested.
                    if (GameManager.Instance.gameRods[m].id == itemID)
                    {
                        // The stats columns are reset before filling. Column 0 is later set with
                        // "=", but in the other categories column 1 is only appended to with "+=".
                        // This reset is what keeps any prefab text from ending up in front of
                        // "SKU".
                        ShopOfferPage shopOfferPage = UnityEngine.Object.Instantiate<GameObject>(this.ShopItemPagePrefab, content).GetComponent<ShopOfferPage>();
                        // Indexes 0 and 1 are used for both stats arrays, so the prefab's
                        // ShopOfferPage needs at least two labels and two values, or these lines
                        // throw.
                        shopOfferPage.itemStatsLabels[0].text = "";
                        shopOfferPage.itemStatsValues[0].text = "";
                        shopOfferPage.itemStatsLabels[1].text = "";
                        shopOfferPage.itemStatsValues[1].text = "";
                        // The name is looked up by item type and id through GetGameItemName, while
                        // the other texts come from the matched rod entry.
                        shopOfferPage.itemName.text = GameManager.Instance.GetGameItemName(GameManager.ItemType.Rod, itemID);
                        // GetDescription is asked for the "FULL" text of the matched rod.
                        shopOfferPage.itemDescription.text = GameManager.Instance.gameRods[m].GetDescription("FULL");
                        // ToString("F2") always gives two decimals, so 12.5 becomes "$ 12.50". The
                        // decimal separator follows the current culture.
                        shopOfferPage.itemPrice.text = "$ " + GameManager.Instance.gameRods[m].GetPrice().ToString("F2");
                        // itemImage gets the rod's icon, while the larger render images are set
                        // further down.
                        shopOfferPage.itemImage.sprite = GameManager.Instance.gameRods[m].GetIconImage();
                        // The brand sprite is fetched once and tested for null before it is used.
                        Sprite logoBrandImage = GameManager.Instance.gameRods[m].GetLogoBrandImage();
                        // A rod without a brand sprite hides the logo Image rather than showing
                        // the prefab's sprite.
                        if (logoBrandImage == null)
                        {
                            // Disabling the Image stops it from drawing, but its GameObject stays
                            // active.
                            shopOfferPage.brandLogo.enabled = false;
                        }
                        else
                        {
                            // Only the sprite is replaced here. The Image keeps whatever enabled
                            // state the prefab gave it.
                            shopOfferPage.brandLogo.sprite = logoBrandImage;
                        }
                        
                        shopOfferPage.itemID = itemID;
                        shopOfferPage.category = category;

                        // itemCategory is also set to the requested category, so on a rod page
                        // both category fields hold Rods.
                        shopOfferPage.itemCategory = category;

                        // sortName carries the name of the rod's type enum value.
                        shopOfferPage.sortName = GameManager.Instance.gameRods[m].type.ToString();
                        // The numeric price kept on the page comes from GetPrice, like the
                        // formatted text.
                        shopOfferPage.itemPriceValue = GameManager.Instance.gameRods[m].GetPrice();

                        // Both branches set the badge's active state, so the result never depends
                        // on how the prefab was saved. A SaleOff of 20 shows "- 20%", with a
                        // space, unlike the package text.
                        if (GameManager.Instance.gameRods[m].SaleOff > 0)
                        {
                            shopOfferPage.itemPriceOff.gameObject.SetActive(true);
                            shopOfferPage.itemPriceOff.text = "- " + GameManager.Instance.gameRods[m].SaleOff.ToString() + "%";
                        }
                        else
                        {
                            shopOfferPage.itemPriceOff.gameObject.SetActive(false);
                        }

                        shopOfferPage.itemID = itemID;
                        shopOfferPage.category = category;
                        shopOfferPage.sortName = GameManager.Instance.gameRods[m].type.ToString();

                        shopOfferPage.itemPriceValue = GameManager.Instance.gameRods[m].GetPrice();

                        // Fills one render slot per entry in imageRendersPath, so itemRenders must
                        // have at least that many slots or the index runs past its end. Slots
                        // beyond that count keep the enabled state they have in the prefab.
                        for (int i = 0; i < GameManager.Instance.gameRods[m].imageRendersPath.Length; i++)
                        {
                            // Each used slot is enabled before its sprite is set, so a slot saved
                            // disabled in the prefab still shows.
                            shopOfferPage.itemRenders[i].enabled = true;
                            // GetRenderImage receives the same index i that walks
                            // imageRendersPath, so slot i shows render i.
                            shopOfferPage.itemRenders[i].sprite = GameManager.Instance.gameRods[m].GetRenderImage(i);
                        }

                        // Column 0 has six rows: Type, Strength, Length, CW, Action, Level. The
                        // values are appended in the same order further down, one line each. The
                        // two texts line up only while their line counts match.
                        shopOfferPage.itemStatsLabels[0].text = LanguageManager.Instance.GetText("TYPE") + "\n";
                        // Each label is its own LanguageManager key, so the label column follows
                        // the current language while most values are raw numbers or enum names.
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("STRENGTH") + "\n";
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LENGTH") + "\n";
                        // CW_ROD labels the cw range that is printed as a single row further down.
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("CW_ROD") + "\n";
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("ACTION_ROD") + "\n";
                        // LEVEL is the sixth label, and the value column ends with Level as its
                        // sixth row.
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LEVEL") + "\n";

                        // Column 1 holds construction type, segment count and SKU. The SKU label
                        // is fixed text, not a LanguageManager key.
                        shopOfferPage.itemStatsLabels[1].text = LanguageManager.Instance.GetText("CONSTRUCT_TYPE") + "\n";
                        // SEGMENTS_COUNT pairs with numOfSegments in the value column.
                        shopOfferPage.itemStatsLabels[1].text += LanguageManager.Instance.GetText("SEGMENTS_COUNT") + "\n";
                        shopOfferPage.itemStatsLabels[1].text += "SKU\n";

                        // type.ToString() gives the member name of the rod type, not a translated
                        // text.
                        shopOfferPage.itemStatsValues[0].text = GameManager.Instance.gameRods[m].type.ToString() + "\n";
                        // strength goes through ConvertWeight, which is a different converter from
                        // ConvertWeightGramWithOz, the one used for the cw range.
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.ConvertWeight(GameManager.Instance.gameRods[m].strength) + "\n";
                        

                        // length is stored as text, and a comma is turned into a dot before
                        // parsing, so "2,70" becomes "2.70". When the text still does not parse,
                        // no length line is added, and every later value sits one row above its
                        // label.
                        if (float.TryParse(GameManager.Instance.gameRods[m].length.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out float rodLenght))
                        {
                            // The parsed number is passed with the "F2" format to
                            // ConvertLenghtWithUnit, so "2,70" is parsed to 2.7 and then formatted
                            // from there.
                            shopOfferPage.itemStatsValues[0].text += GameManager.Instance.ConvertLenghtWithUnit(rodLenght, "F2") + "\n";
                        }
                        
                        // cw is shown as a range from cw.x to cw.y, each passed through
                        // ConvertWeightGramWithOz and joined by " - ".
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.ConvertWeightGramWithOz(GameManager.Instance.gameRods[m].cw.x) 
                                                                 + " - " + GameManager.Instance.ConvertWeightGramWithOz(GameManager.Instance.gameRods[m].cw.y) + "\n";
                        // action is printed through its ToString with no translation.
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.gameRods[m].action.ToString() + "\n";
                        // Level closes column 0 as the sixth value row.
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.gameRods[m].Level.ToString() + "\n";

                        // constructionType opens column 1 and lines up with CONSTRUCT_TYPE. It
                        // uses "=", so this column does not depend on the reset above.
                        shopOfferPage.itemStatsValues[1].text = GameManager.Instance.gameRods[m].constructionType.ToString() + "\n";
                        // numOfSegments lines up with SEGMENTS_COUNT, so a rod with 2 segments
                        // shows "2".
                        shopOfferPage.itemStatsValues[1].text += GameManager.Instance.gameRods[m].numOfSegments.ToString() + "\n";
                        // The SKU shown is the item id itself.
                        shopOfferPage.itemStatsValues[1].text += itemID.ToString() + "\n";
                    }
                }
                // Leaves the switch only after the whole gameRods table has been scanned.
                break;

            // Reels follow the rod layout; only the stats rows differ.
            case ShopManager.Categories.Reels:
                // Scans gameReels with the same rule as rods: the id must match, and sortname is
                // ignored.
                for (int n = 0; n < GameManager.Instance.gameReels.Length; n++)
                {
                    if (GameManager.Instance.gameReels[n].id == itemID)
                    {
                        // A reel page comes from the same ShopItemPagePrefab as a rod page and
                        // needs the same two stats columns.
                        ShopOfferPage shopOfferPage = UnityEngine.Object.Instantiate<GameObject>(this.ShopItemPagePrefab, content).GetComponent<ShopOfferPage>();
                        shopOfferPage.itemStatsLabels[0].text = "";
                        shopOfferPage.itemStatsValues[0].text = "";
                        shopOfferPage.itemStatsLabels[1].text = "";
                        shopOfferPage.itemStatsValues[1].text = "";

                        // The name is looked up with ItemType.Reel and the requested id.
                        shopOfferPage.itemName.text = GameManager.Instance.GetGameItemName(GameManager.ItemType.Reel, itemID);
                        // The matched reel supplies the "FULL" description.
                        shopOfferPage.itemDescription.text = GameManager.Instance.gameReels[n].GetDescription("FULL");
                        // The price uses "F2" like every single item page, so 40 shows "$ 40.00".
                        shopOfferPage.itemPrice.text = "$ " + GameManager.Instance.gameReels[n].GetPrice().ToString("F2");
                        // The icon goes to itemImage, and the renders are set separately below.
                        shopOfferPage.itemImage.sprite = GameManager.Instance.gameReels[n].GetIconImage();
                        Sprite logoBrandImage = GameManager.Instance.gameReels[n].GetLogoBrandImage();
                        // A missing brand sprite disables the logo Image, as for rods.
                        if (logoBrandImage == null)
                        {
                            shopOfferPage.brandLogo.enabled = false;
                        }
                        else
                        {
                            // With a sprite present, only the sprite is assigned and the Image
                            // keeps its prefab state.
                            shopOfferPage.brandLogo.sprite = logoBrandImage;
                        }

                        // A positive SaleOff turns the badge on with "- N%" text. Otherwise the
                        // badge GameObject is turned off.
                        if (GameManager.Instance.gameReels[n].SaleOff > 0)
                        {
                            shopOfferPage.itemPriceOff.gameObject.SetActive(true);
                            shopOfferPage.itemPriceOff.text = "- " + GameManager.Instance.gameReels[n].SaleOff.ToString() + "%";
                        }
                        else
                        {
                            shopOfferPage.itemPriceOff.gameObject.SetActive(false);
                        }


                        // The reel case writes these fields once, before the render loop.
                        shopOfferPage.itemID = itemID;
                        shopOfferPage.category = category;

                        // itemCategory mirrors category, so both fields hold Reels.
                        shopOfferPage.itemCategory = category;

                        // sortName takes the ToString name of the reel type.
                        shopOfferPage.sortName = GameManager.Instance.gameReels[n].type.ToString();

                        // The numeric price is stored from GetPrice.
                        shopOfferPage.itemPriceValue = GameManager.Instance.gameReels[n].GetPrice();

                        // Render slots follow imageRendersPath as for rods, so itemRenders needs
                        // at least that many slots.
                        for (int i = 0; i < GameManager.Instance.gameReels[n].imageRendersPath.Length; i++)
                        {
                            shopOfferPage.itemRenders[i].enabled = true;
                            shopOfferPage.itemRenders[i].sprite = GameManager.Instance.gameReels[n].GetRenderImage(i);
                        }

                        // Five rows: Type, Max drag strength, Size, Gear ratio and Level. The
                        // value lines below follow the same order.
                        shopOfferPage.itemStatsLabels[0].text = LanguageManager.Instance.GetText("TYPE") + "\n";
                        // MAX_DRAG_STRENGTH pairs with the strength value, which passes through
                        // ConvertWeight below.
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("MAX_DRAG_STRENGTH") + "\n";
                        // SIZE pairs with the reel's size, which is printed with no unit.
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("SIZE") + "\n";
                        // GEAR_RATIO pairs with the x:y text built from gearRatio.
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("GEAR_RATIO") + "\n";
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LEVEL") + "\n";

                        // Appends to the empty text left by the reset, so column 1 holds only
                        // "SKU". The value side gets the id the same way.
                        shopOfferPage.itemStatsLabels[1].text += "SKU\n";

                        // The Type row shows the ToString name of the reel type.
                        shopOfferPage.itemStatsValues[0].text = GameManager.Instance.gameReels[n].type.ToString() + "\n";
                        // The reel's strength uses ConvertWeight, the same converter as rod
                        // strength.
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.ConvertWeight(GameManager.Instance.gameReels[n].strength) + "\n";
                        // size is printed by ToString with no unit added, so a size of 3000 shows
                        // "3000".
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.gameReels[n].size.ToString() + "\n";
                        // The gear ratio is built from gearRatio.x and gearRatio.y; x of 5.2 and y
                        // of 1 give "5.2:1".
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.gameReels[n].gearRatio.x.ToString() + ":" + GameManager.Instance.gameReels[n].gearRatio.y.ToString() + "\n";
                        // Level is the fifth value row and matches LEVEL as the fifth label.
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.gameReels[n].Level.ToString() + "\n";

                        // Appending to the emptied value text leaves column 1 with the id as its
                        // only row, so an id of 1024 shows "1024" opposite "SKU".
                        shopOfferPage.itemStatsValues[1].text += itemID.ToString() + "\n";
                    }
                }
                // Ends the reel case after every reel with this id has a page.
                break;

            // Lines show five stats rows, with size in millimetres and a numeric length.
            case ShopManager.Categories.Lines:
                // Scans gameLines for every entry whose id equals the requested one.
                for (int lineIndex = 0; lineIndex < GameManager.Instance.gameLines.Length; lineIndex++)
                {
                    if (GameManager.Instance.gameLines[lineIndex].id == itemID)
                    {
                        // Lines use the single item prefab and component, like rods and reels.
                        ShopOfferPage shopOfferPage = UnityEngine.Object.Instantiate<GameObject>(this.ShopItemPagePrefab, content).GetComponent<ShopOfferPage>();
                        shopOfferPage.itemStatsLabels[0].text = "";
                        shopOfferPage.itemStatsValues[0].text = "";
                        shopOfferPage.itemStatsLabels[1].text = "";
                        shopOfferPage.itemStatsValues[1].text = "";

                        // The name is looked up with ItemType.Line and the requested id.
                        shopOfferPage.itemName.text = GameManager.Instance.GetGameItemName(GameManager.ItemType.Line, itemID);
                        // The line's "FULL" description fills the description text.
                        shopOfferPage.itemDescription.text = GameManager.Instance.gameLines[lineIndex].GetDescription("FULL");
                        // The price is shown with two decimals and a "$ " prefix.
                        shopOfferPage.itemPrice.text = "$ " + GameManager.Instance.gameLines[lineIndex].GetPrice().ToString("F2");
                        shopOfferPage.itemImage.sprite = GameManager.Instance.gameLines[lineIndex].GetIconImage();

                        // The logo is hidden when the line has no brand sprite.
                        Sprite logoBrandImage = GameManager.Instance.gameLines[lineIndex].GetLogoBrandImage();
                        if (logoBrandImage == null)
                        {
                            shopOfferPage.brandLogo.enabled = false;
                        }
                        else
                        {
                            shopOfferPage.brandLogo.sprite = logoBrandImage;
                        }

                        // The sale badge follows the same positive-only rule as the other single
                        // items.
                        if (GameManager.Instance.gameLines[lineIndex].SaleOff > 0)
                        {
                            shopOfferPage.itemPriceOff.gameObject.SetActive(true);
                            shopOfferPage.itemPriceOff.text = "- " + GameManager.Instance.gameLines[lineIndex].SaleOff.ToString() + "%";
                        }
                        else
                        {
                            shopOfferPage.itemPriceOff.gameObject.SetActive(false);
                        }


                        // The page keeps the id and category it was opened with.
                        shopOfferPage.itemID = itemID;
                        shopOfferPage.category = category;

                        // itemCategory also receives Lines.
                        shopOfferPage.itemCategory = category;

                        // sortName stores the ToString name of the line type.
                        shopOfferPage.sortName = GameManager.Instance.gameLines[lineIndex].type.ToString();

                        // The numeric price for the page comes from GetPrice.
                        shopOfferPage.itemPriceValue = GameManager.Instance.gameLines[lineIndex].GetPrice();

                        // One render slot is filled per imageRendersPath entry of this line.
                        for (int i = 0; i < GameManager.Instance.gameLines[lineIndex].imageRendersPath.Length; i++)
                        {
                            shopOfferPage.itemRenders[i].enabled = true;
                            shopOfferPage.itemRenders[i].sprite = GameManager.Instance.gameLines[lineIndex].GetRenderImage(i);
                        }

                        // Rows are Type, Strength, Size, Length and Level, and the values below
                        // follow this order.
                        shopOfferPage.itemStatsLabels[0].text = LanguageManager.Instance.GetText("TYPE") + "\n";
                        // STRENGTH pairs with strength, which is converted by ConvertWeight.
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("STRENGTH") + "\n";
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("SIZE") + "\n";
                        // LENGTH pairs with the numeric length that is passed to
                        // ConvertLenghtWithUnit.
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LENGTH") + "\n";
                        // LEVEL is the fifth label, matching the fifth value row.
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LEVEL") + "\n";

                        // Column 1 holds only SKU for lines.
                        shopOfferPage.itemStatsLabels[1].text += "SKU\n";

                        // The Type row shows the ToString name of the line type.
                        shopOfferPage.itemStatsValues[0].text = GameManager.Instance.gameLines[lineIndex].type.ToString() + "\n";
                        // Line strength uses ConvertWeight like rod and reel strength.
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.ConvertWeight(GameManager.Instance.gameLines[lineIndex].strength) + "\n";
                        // size is printed as stored with "mm" appended; 0.25 gives "0.25mm".
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.gameLines[lineIndex].size.ToString() + "mm\n";
                        // Unlike a rod's, a line's length is already a number and goes straight to
                        // ConvertLenghtWithUnit.
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.ConvertLenghtWithUnit(GameManager.Instance.gameLines[lineIndex].length, "F2") + "\n";
                        // Level is the fifth row on both sides.
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.gameLines[lineIndex].Level.ToString() + "\n";

                        // The SKU value is the requested id.
                        shopOfferPage.itemStatsValues[1].text += itemID.ToString() + "\n";
                    }
                }
                // Ends the Lines case.
                break;

            // Floats show only Type, Displacement and Level.
            case ShopManager.Categories.Floats:
                // Scans gameFloats for entries matching the requested id.
                for (int floatIndex = 0; floatIndex < GameManager.Instance.gameFloats.Length; floatIndex++)
                {
                    if (GameManager.Instance.gameFloats[floatIndex].id == itemID)
                    {
                        // A float page is built from the shared single item prefab.
                        ShopOfferPage shopOfferPage = UnityEngine.Object.Instantiate<GameObject>(this.ShopItemPagePrefab, content).GetComponent<ShopOfferPage>();
                        shopOfferPage.itemStatsLabels[0].text = "";
                        shopOfferPage.itemStatsValues[0].text = "";
                        shopOfferPage.itemStatsLabels[1].text = "";
                        shopOfferPage.itemStatsValues[1].text = "";

                        // The name is looked up with ItemType.Float.
                        shopOfferPage.itemName.text = GameManager.Instance.GetGameItemName(GameManager.ItemType.Float, itemID);
                        // The float's "FULL" description fills the description text.
                        shopOfferPage.itemDescription.text = GameManager.Instance.gameFloats[floatIndex].GetDescription("FULL");
                        // The price is formatted with "F2" and a "$ " prefix.
                        shopOfferPage.itemPrice.text = "$ " + GameManager.Instance.gameFloats[floatIndex].GetPrice().ToString("F2");
                        shopOfferPage.itemImage.sprite = GameManager.Instance.gameFloats[floatIndex].GetIconImage();

                        Sprite logoBrandImage = GameManager.Instance.gameFloats[floatIndex].GetLogoBrandImage();
                        // A null brand sprite disables the logo.
                        if (logoBrandImage == null)
                        {
                            shopOfferPage.brandLogo.enabled = false;
                        }
                        else
                        {
                            shopOfferPage.brandLogo.sprite = logoBrandImage;
                        }

                        // Only a positive SaleOff shows the badge.
                        if (GameManager.Instance.gameFloats[floatIndex].SaleOff > 0)
                        {
                            shopOfferPage.itemPriceOff.gameObject.SetActive(true);
                            shopOfferPage.itemPriceOff.text = "- " + GameManager.Instance.gameFloats[floatIndex].SaleOff.ToString() + "%";
                        }
                        else
                        {
                            shopOfferPage.itemPriceOff.gameObject.SetActive(false);
                        }

                        // The requested id and category are stored on the page.
                        shopOfferPage.itemID = itemID;
                        shopOfferPage.category = category;

                        // itemCategory also receives Floats.
                        shopOfferPage.itemCategory = category;

                        // sortName is the ToString name of the float type.
                        shopOfferPage.sortName = GameManager.Instance.gameFloats[floatIndex].type.ToString();

                        // The numeric price comes from GetPrice.
                        shopOfferPage.itemPriceValue = GameManager.Instance.gameFloats[floatIndex].GetPrice();

                        // Render slots are filled from imageRendersPath.
                        for (int i = 0; i < GameManager.Instance.gameFloats[floatIndex].imageRendersPath.Length; i++)
                        {
                            shopOfferPage.itemRenders[i].enabled = true;
                            shopOfferPage.itemRenders[i].sprite = GameManager.Instance.gameFloats[floatIndex].GetRenderImage(i);
                        }

                        shopOfferPage.itemStatsLabels[0].text = LanguageManager.Instance.GetText("TYPE") + "\n";
                        // DISPLACEMENT pairs with the converted displacement value.
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("DISPLACEMENT") + "\n";
                        // LEVEL is the third label and matches the third value row.
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LEVEL") + "\n";

                        // Column 1 carries only the SKU row.
                        shopOfferPage.itemStatsLabels[1].text += "SKU\n";

                        // The Type row shows the float type name.
                        shopOfferPage.itemStatsValues[0].text = GameManager.Instance.gameFloats[floatIndex].type.ToString() + "\n";
                        // Displacement goes through ConvertWeightGramWithOz, the same converter
                        // used for weights.
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.ConvertWeightGramWithOz(GameManager.Instance.gameFloats[floatIndex].displacement) + "\n";
                        // Level is the third value row.
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.gameFloats[floatIndex].Level.ToString() + "\n";

                        // The float's SKU is the requested id.
                        shopOfferPage.itemStatsValues[1].text += itemID.ToString() + "\n";
                    }
                }
                // Ends the Floats case.
                break;

            // Leaders show Type, Strength, Size in millimetres and Level.
            case ShopManager.Categories.Leaders:
                // Scans gameLeaders for entries matching the requested id.
                for (int leaderIndex = 0; leaderIndex < GameManager.Instance.gameLeaders.Length; leaderIndex++)
                {
                    if (GameManager.Instance.gameLeaders[leaderIndex].id == itemID)
                    {
                        // A leader page uses the single item prefab.
                        ShopOfferPage shopOfferPage = UnityEngine.Object.Instantiate<GameObject>(this.ShopItemPagePrefab, content).GetComponent<ShopOfferPage>();
                        shopOfferPage.itemStatsLabels[0].text = "";
                        shopOfferPage.itemStatsValues[0].text = "";
                        shopOfferPage.itemStatsLabels[1].text = "";
                        shopOfferPage.itemStatsValues[1].text = "";

                        // The name is looked up with ItemType.Leader.
                        shopOfferPage.itemName.text = GameManager.Instance.GetGameItemName(GameManager.ItemType.Leader, itemID);
                        // The leader's "FULL" description fills the description text.
                        shopOfferPage.itemDescription.text = GameManager.Instance.gameLeaders[leaderIndex].GetDescription("FULL");
                        // The price keeps two decimals with "F2".
                        shopOfferPage.itemPrice.text = "$ " + GameManager.Instance.gameLeaders[leaderIndex].GetPrice().ToString("F2");
                        shopOfferPage.itemImage.sprite = GameManager.Instance.gameLeaders[leaderIndex].GetIconImage();

                        Sprite logoBrandImage = GameManager.Instance.gameLeaders[leaderIndex].GetLogoBrandImage();
                        // A null brand sprite disables the logo.
                        if (logoBrandImage == null)
                        {
                            shopOfferPage.brandLogo.enabled = false;
                        }
                        else
                        {
                            shopOfferPage.brandLogo.sprite = logoBrandImage;
                        }

                        // Only a positive SaleOff shows the badge.
                        if (GameManager.Instance.gameLeaders[leaderIndex].SaleOff > 0)
                        {
                            shopOfferPage.itemPriceOff.gameObject.SetActive(true);
                            shopOfferPage.itemPriceOff.text = "- " + GameManager.Instance.gameLeaders[leaderIndex].SaleOff.ToString() + "%";
                        }
                        else
                        {
                            shopOfferPage.itemPriceOff.gameObject.SetActive(false);
                        }

                        // The page stores the requested id and category.
                        shopOfferPage.itemID = itemID;
                        shopOfferPage.category = category;

                        // itemCategory also receives Leaders.
                        shopOfferPage.itemCategory = category;

                        // sortName is the ToString name of the leader type.
                        shopOfferPage.sortName = GameManager.Instance.gameLeaders[leaderIndex].type.ToString();

                        // The numeric price comes from GetPrice.
                        shopOfferPage.itemPriceValue = GameManager.Instance.gameLeaders[leaderIndex].GetPrice();

                        // Render slots are filled from imageRendersPath.
                        for (int i = 0; i < GameManager.Instance.gameLeaders[leaderIndex].imageRendersPath.Length; i++)
                        {
                            shopOfferPage.itemRenders[i].enabled = true;
                            shopOfferPage.itemRenders[i].sprite = GameManager.Instance.gameLeaders[leaderIndex].GetRenderImage(i);
                        }

                        shopOfferPage.itemStatsLabels[0].text = LanguageManager.Instance.GetText("TYPE") + "\n";
                        // STRENGTH pairs with strength run through ConvertWeight.
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("STRENGTH") + "\n";
                        // SIZE pairs with a size that gets "mm" appended.
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("SIZE") + "\n";
                        // LEVEL is the fourth label, matching the fourth value row.
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LEVEL") + "\n";

                        // Column 1 holds only SKU.
                        shopOfferPage.itemStatsLabels[1].text += "SKU\n";

                        // The Type row shows the leader type name.
                        shopOfferPage.itemStatsValues[0].text = GameManager.Instance.gameLeaders[leaderIndex].type.ToString() + "\n";
                        // Leader strength uses ConvertWeight like line strength.
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.ConvertWeight(GameManager.Instance.gameLeaders[leaderIndex].strength) + "\n";
                        // The size is printed as stored with "mm" appended, so 0.3 shows "0.3mm".
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.gameLeaders[leaderIndex].size.ToString() + "mm\n";
                        // Level is the fourth value row.
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.gameLeaders[leaderIndex].Level.ToString() + "\n";

                        // The leader's SKU is the requested id.
                        shopOfferPage.itemStatsValues[1].text += itemID.ToString() + "\n";
                    }
                }
                // Ends the Leaders case.
                break;

            // Feeders show Type, Weight and Level.
            case ShopManager.Categories.Feeders:
                // Scans gameFeeders for entries matching the requested id.
                for (int feederIndex = 0; feederIndex < GameManager.Instance.gameFeeders.Length; feederIndex++)
                {
                    if (GameManager.Instance.gameFeeders[feederIndex].id == itemID)
                    {
                        // A feeder page uses the single item prefab.
                        ShopOfferPage shopOfferPage = UnityEngine.Object.Instantiate<GameObject>(this.ShopItemPagePrefab, content).GetComponent<ShopOfferPage>();
                        shopOfferPage.itemStatsLabels[0].text = "";
                        shopOfferPage.itemStatsValues[0].text = "";
                        shopOfferPage.itemStatsLabels[1].text = "";
                        shopOfferPage.itemStatsValues[1].text = "";

                        // The name is looked up with ItemType.Feeder.
                        shopOfferPage.itemName.text = GameManager.Instance.GetGameItemName(GameManager.ItemType.Feeder, itemID);
                        // The feeder's "FULL" description fills the description text.
                        shopOfferPage.itemDescription.text = GameManager.Instance.gameFeeders[feederIndex].GetDescription("FULL");
                        // The price keeps two decimals.
                        shopOfferPage.itemPrice.text = "$ " + GameManager.Instance.gameFeeders[feederIndex].GetPrice().ToString("F2");
                        shopOfferPage.itemImage.sprite = GameManager.Instance.gameFeeders[feederIndex].GetIconImage();

                        Sprite logoBrandImage = GameManager.Instance.gameFeeders[feederIndex].GetLogoBrandImage();
                        // A null brand sprite disables the logo.
                        if (logoBrandImage == null)
                        {
                            shopOfferPage.brandLogo.enabled = false;
                        }
                        else
                        {
                            shopOfferPage.brandLogo.sprite = logoBrandImage;
                        }

                        // Only a positive SaleOff shows the badge.
                        if (GameManager.Instance.gameFeeders[feederIndex].SaleOff > 0)
                        {
                            shopOfferPage.itemPriceOff.gameObject.SetActive(true);
                            shopOfferPage.itemPriceOff.text = "- " + GameManager.Instance.gameFeeders[feederIndex].SaleOff.ToString() + "%";
                        }
                        else
                        {
                            shopOfferPage.itemPriceOff.gameObject.SetActive(false);
                        }

                        // The page stores the requested id and category.
                        shopOfferPage.itemID = itemID;
                        shopOfferPage.category = category;

                        // itemCategory also receives Feeders.
                        shopOfferPage.itemCategory = category;

                        // sortName is the ToString name of the feeder type.
                        shopOfferPage.sortName = GameManager.Instance.gameFeeders[feederIndex].type.ToString();

                        // The numeric price comes from GetPrice.
                        shopOfferPage.itemPriceValue = GameManager.Instance.gameFeeders[feederIndex].GetPrice();

                        // Render slots are filled from imageRendersPath.
                        for (int i = 0; i < GameManager.Instance.gameFeeders[feederIndex].imageRendersPath.Length; i++)
                        {
                            shopOfferPage.itemRenders[i].enabled = true;
                            shopOfferPage.itemRenders[i].sprite = GameManager.Instance.gameFeeders[feederIndex].GetRenderImage(i);
                        }

                        shopOfferPage.itemStatsLabels[0].text = LanguageManager.Instance.GetText("TYPE") + "\n";
                        // WEIGHT pairs with weight converted by ConvertWeightGramWithOz.
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("WEIGHT") + "\n";
                        // LEVEL is the third label.
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LEVEL") + "\n";

                        // Column 1 holds only SKU.
                        shopOfferPage.itemStatsLabels[1].text += "SKU\n";

                        // The Type row shows the feeder type name.
                        shopOfferPage.itemStatsValues[0].text = GameManager.Instance.gameFeeders[feederIndex].type.ToString() + "\n";
                        // Feeder weight uses ConvertWeightGramWithOz, as float displacement does,
                        // rather than ConvertWeight.
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.ConvertWeightGramWithOz(GameManager.Instance.gameFeeders[feederIndex].weight) + "\n";
                        // Level is the third value row.
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.gameFeeders[feederIndex].Level.ToString() + "\n";

                        // The feeder's SKU is the requested id.
                        shopOfferPage.itemStatsValues[1].text += itemID.ToString() + "\n";
                    }
                }
                // Ends the Feeders case.
                break;

            // Hooks show Type, Size, Amount, Color and Level.
            case ShopManager.Categories.Hooks:
                // Scans gameHooks for entries matching the requested id.
                for (int hookIndex = 0; hookIndex < GameManager.Instance.gameHooks.Length; hookIndex++)
                {
                    if (GameManager.Instance.gameHooks[hookIndex].id == itemID)
                    {
                        // A hook page uses the single item prefab.
                        ShopOfferPage shopOfferPage = UnityEngine.Object.Instantiate<GameObject>(this.ShopItemPagePrefab, content).GetComponent<ShopOfferPage>();
                        shopOfferPage.itemStatsLabels[0].text = "";
                        shopOfferPage.itemStatsValues[0].text = "";
                        shopOfferPage.itemStatsLabels[1].text = "";
                        shopOfferPage.itemStatsValues[1].text = "";

                        // The name is looked up with ItemType.Hook.
                        shopOfferPage.itemName.text = GameManager.Instance.GetGameItemName(GameManager.ItemType.Hook, itemID);
                        // The hook's "FULL" description fills the description text.
                        shopOfferPage.itemDescription.text = GameManager.Instance.gameHooks[hookIndex].GetDescription("FULL");
                        // The price keeps two decimals.
                        shopOfferPage.itemPrice.text = "$ " + GameManager.Instance.gameHooks[hookIndex].GetPrice().ToString("F2");
                        shopOfferPage.itemImage.sprite = GameManager.Instance.gameHooks[hookIndex].GetIconImage();

                        Sprite logoBrandImage = GameManager.Instance.gameHooks[hookIndex].GetLogoBrandImage();
                        // A null brand sprite disables the logo.
                        if (logoBrandImage == null)
                        {
                            shopOfferPage.brandLogo.enabled = false;
                        }
                        else
                        {
                            shopOfferPage.brandLogo.sprite = logoBrandImage;
                        }

                        // Only a positive SaleOff shows the badge.
                        if (GameManager.Instance.gameHooks[hookIndex].SaleOff > 0)
                        {
                            shopOfferPage.itemPriceOff.gameObject.SetActive(true);
                            shopOfferPage.itemPriceOff.text = "- " + GameManager.Instance.gameHooks[hookIndex].SaleOff.ToString() + "%";
                        }
                        else
                        {
                            shopOfferPage.itemPriceOff.gameObject.SetActive(false);
                        }

                        // The page stores the requested id and category.
                        shopOfferPage.itemID = itemID;
                        shopOfferPage.category = category;

                        // itemCategory also receives Hooks.
                        shopOfferPage.itemCategory = category;

                        // sortName is the ToString name of the hook type.
                        shopOfferPage.sortName = GameManager.Instance.gameHooks[hookIndex].type.ToString();

                        // The numeric price comes from GetPrice.
                        shopOfferPage.itemPriceValue = GameManager.Instance.gameHooks[hookIndex].GetPrice();

                        // Render slots are filled from imageRendersPath.
                        for (int i = 0; i < GameManager.Instance.gameHooks[hookIndex].imageRendersPath.Length; i++)
                        {
                            shopOfferPage.itemRenders[i].enabled = true;
                            shopOfferPage.itemRenders[i].sprite = GameManager.Instance.gameHooks[hookIndex].GetRenderImage(i);
                        }

                        shopOfferPage.itemStatsLabels[0].text = LanguageManager.Instance.GetText("TYPE") + "\n";
                        // SIZE pairs with the text returned by GetSizetext.
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("SIZE") + "\n";
                        // AMOUNT pairs with the hook's amount field.
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("AMOUNT") + "\n";
                        // COLOR pairs with the stored color value.
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("COLOR") + "\n";
                        // LEVEL is the fifth label, matching the fifth value row.
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LEVEL") + "\n";

                        // Column 1 holds only SKU.
                        shopOfferPage.itemStatsLabels[1].text += "SKU\n";

                        // The Type row shows the hook type name.
                        shopOfferPage.itemStatsValues[0].text = GameManager.Instance.gameHooks[hookIndex].type.ToString() + "\n";
                        // The size text comes from GetSizetext rather than from a raw field.
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.gameHooks[hookIndex].GetSizetext() + "\n";
                        // amount is printed through ToString, so 10 hooks show "10".
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.gameHooks[hookIndex].amount.ToString() + "\n";
                        // color is appended as stored, with no ToString call and no translation.
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.gameHooks[hookIndex].color + "\n";
                        // Level is the fifth value row.
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.gameHooks[hookIndex].Level.ToString() + "\n";

                        // The hook's SKU is the requested id.
                        shopOfferPage.itemStatsValues[1].text += itemID.ToString() + "\n";
                    }
                }
                // Ends the Hooks case.
                break;

            // Baits and Lures share the gameBaits table. Which stats are shown depends on the
            // matched bait's type, not on which of the two categories was requested.
            case ShopManager.Categories.Baits:
            // Both category values fall through to the same body, so a Lures request can open a
            // Natural bait, and a Baits request a Spinning one, whenever the id matches.
            case ShopManager.Categories.Lures:
                // Scans gameBaits, the single table used by both categories.
                for (int baitIndex = 0; baitIndex < GameManager.Instance.gameBaits.Length; baitIndex++)
                {
                    // Only the id decides the match, whatever category was requested.
                    if (GameManager.Instance.gameBaits[baitIndex].id == itemID)
                    {
                        // A bait page uses the single item prefab.
                        ShopOfferPage shopOfferPage = UnityEngine.Object.Instantiate<GameObject>(this.ShopItemPagePrefab, content).GetComponent<ShopOfferPage>();
                        shopOfferPage.itemStatsLabels[0].text = "";
                        shopOfferPage.itemStatsValues[0].text = "";
                        shopOfferPage.itemStatsLabels[1].text = "";
                        shopOfferPage.itemStatsValues[1].text = "";

                        // The name is looked up with ItemType.Bait for both categories.
                        shopOfferPage.itemName.text = GameManager.Instance.GetGameItemName(GameManager.ItemType.Bait, itemID);
                        // The bait's "FULL" description fills the description text.
                        shopOfferPage.itemDescription.text = GameManager.Instance.gameBaits[baitIndex].GetDescription("FULL");
                        // The price keeps two decimals.
                        shopOfferPage.itemPrice.text = "$ " + GameManager.Instance.gameBaits[baitIndex].GetPrice().ToString("F2");
                        shopOfferPage.itemImage.sprite = GameManager.Instance.gameBaits[baitIndex].GetIconImage();

                        Sprite logoBrandImage = GameManager.Instance.gameBaits[baitIndex].GetLogoBrandImage();
                        // A null brand sprite disables the logo.
                        if (logoBrandImage == null)
                        {
                            shopOfferPage.brandLogo.enabled = false;
                        }
                        else
                        {
                            shopOfferPage.brandLogo.sprite = logoBrandImage;
                        }

                        // Only a positive SaleOff shows the badge.
                        if (GameManager.Instance.gameBaits[baitIndex].SaleOff > 0)
                        {
                            shopOfferPage.itemPriceOff.gameObject.SetActive(true);
                            shopOfferPage.itemPriceOff.text = "- " + GameManager.Instance.gameBaits[baitIndex].SaleOff.ToString() + "%";
                        }
                        else
                        {
                            shopOfferPage.itemPriceOff.gameObject.SetActive(false);
                        }

                        // The page stores the requested id and category.
                        shopOfferPage.itemID = itemID;
                        shopOfferPage.category = category;

                        // itemCategory holds whichever of Baits or Lures was requested, not a
                        // value derived from the bait's type.
                        shopOfferPage.itemCategory = category;

                        // sortName is the ToString name of the bait type, for example "Natural" or
                        // "Spinning".
                        shopOfferPage.sortName = GameManager.Instance.gameBaits[baitIndex].type.ToString();

                        // The numeric price comes from GetPrice.
                        shopOfferPage.itemPriceValue = GameManager.Instance.gameBaits[baitIndex].GetPrice();

                        // Render slots are filled from imageRendersPath.
                        for (int i = 0; i < GameManager.Instance.gameBaits[baitIndex].imageRendersPath.Length; i++)
                        {
                            shopOfferPage.itemRenders[i].enabled = true;
                            shopOfferPage.itemRenders[i].sprite = GameManager.Instance.gameBaits[baitIndex].GetRenderImage(i);
                        }

                        // Ground baits show Type, Amount and Level.
                        if (GameManager.Instance.gameBaits[baitIndex].type == GameManager.GameBaits.Type.Natural)
                        {
                            // This branch covers type Natural and writes three label rows.
                            shopOfferPage.itemStatsLabels[0].text = LanguageManager.Instance.GetText("TYPE") + "\n";
                            shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("AMOUNT") + "\n";
                            shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LEVEL") + "\n";

                            // Column 1 holds only SKU.
                            shopOfferPage.itemStatsLabels[1].text += "SKU\n";

                            // The Type row shows the enum name, so a Natural bait reads "Natural".
                            shopOfferPage.itemStatsValues[0].text = GameManager.Instance.gameBaits[baitIndex].type.ToString() + "\n";
                            // amount is printed through ToString as the second row.
                            shopOfferPage.itemStatsValues[0].text += GameManager.Instance.gameBaits[baitIndex].amount.ToString() + "\n";
                            // Level is the third value row, matching LEVEL.
                            shopOfferPage.itemStatsValues[0].text += GameManager.Instance.gameBaits[baitIndex].Level.ToString() + "\n";

                            // The bait's SKU is the requested id.
                            shopOfferPage.itemStatsValues[1].text += itemID.ToString() + "\n";
                        }
                        else if (GameManager.Instance.gameBaits[baitIndex].type == GameManager.GameBaits.Type.Spinning)
                        {
                            // Spinning baits show Type, Weight, Color and Level. A bait of any
                            // other type matches neither branch, so both stats columns stay as the
                            // reset left them.
                            shopOfferPage.itemStatsLabels[0].text = LanguageManager.Instance.GetText("TYPE") + "\n";
                            // WEIGHT pairs with weight converted by ConvertWeightGramWithOz.
                            shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("WEIGHT") + "\n";
                            shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("COLOR") + "\n";
                            shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LEVEL") + "\n";

                            // Column 1 holds only SKU for spinning baits as well.
                            shopOfferPage.itemStatsLabels[1].text += "SKU\n";

                            // The Type row of a spinning bait shows typeOfLure, not type, while
                            // sortName above still uses type.
                            shopOfferPage.itemStatsValues[0].text = GameManager.Instance.gameBaits[baitIndex].typeOfLure.ToString() + "\n";
                            // Spinning bait weight uses ConvertWeightGramWithOz, like weights and
                            // feeders.
                            shopOfferPage.itemStatsValues[0].text += GameManager.Instance.ConvertWeightGramWithOz(GameManager.Instance.gameBaits[baitIndex].weight) + "\n";
                            // All colors come as one string from GetColorsListString and take a
                            // single row. A line break inside that string would push the Level
                            // value below its label.
                            shopOfferPage.itemStatsValues[0].text += GameManager.Instance.gameBaits[baitIndex].GetColorsListString() + "\n";
                            // Level is the fourth value row, matching LEVEL as the fourth label.
                            shopOfferPage.itemStatsValues[0].text += GameManager.Instance.gameBaits[baitIndex].Level.ToString() + "\n";

                            // The SKU is the requested id.
                            shopOfferPage.itemStatsValues[1].text += itemID.ToString() + "\n";
                        }


                    }
                }
                // Ends the shared Baits and Lures case.
                break;

            // Weights show Type, Weight and Level.
            case ShopManager.Categories.Weights:
                // Scans gameWeights for entries matching the requested id.
                for (int weightIndex = 0; weightIndex < GameManager.Instance.gameWeights.Length; weightIndex++)
                {
                    if (GameManager.Instance.gameWeights[weightIndex].id == itemID)
                    {
                        // A weight page uses the single item prefab.
                        ShopOfferPage shopOfferPage = UnityEngine.Object.Instantiate<GameObject>(this.ShopItemPagePrefab, content).GetComponent<ShopOfferPage>();
                        shopOfferPage.itemStatsLabels[0].text = "";
                        shopOfferPage.itemStatsValues[0].text = "";
                        shopOfferPage.itemStatsLabels[1].text = "";
                        shopOfferPage.itemStatsValues[1].text = "";

                        // The name is looked up with ItemType.Weight.
                        shopOfferPage.itemName.text = GameManager.Instance.GetGameItemName(GameManager.ItemType.Weight, itemID);
                        // The weight's "FULL" description fills the description text.
                        shopOfferPage.itemDescription.text = GameManager.Instance.gameWeights[weightIndex].GetDescription("FULL");
                        // The price keeps two decimals.
                        shopOfferPage.itemPrice.text = "$ " + GameManager.Instance.gameWeights[weightIndex].GetPrice().ToString("F2");
                        shopOfferPage.itemImage.sprite = GameManager.Instance.gameWeights[weightIndex].GetIconImage();

                        Sprite logoBrandImage = GameManager.Instance.gameWeights[weightIndex].GetLogoBrandImage();
                        // A null brand sprite disables the logo.
                        if (logoBrandImage == null)
                        {
                            shopOfferPage.brandLogo.enabled = false;
                        }
                        else
                        {
                            shopOfferPage.brandLogo.sprite = logoBrandImage;
                        }

                        // Only a positive SaleOff shows the badge.
                        if (GameManager.Instance.gameWeights[weightIndex].SaleOff > 0)
                        {
                            shopOfferPage.itemPriceOff.gameObject.SetActive(true);
                            shopOfferPage.itemPriceOff.text = "- " + GameManager.Instance.gameWeights[weightIndex].SaleOff.ToString() + "%";
                        }
                        else
                        {
                            shopOfferPage.itemPriceOff.gameObject.SetActive(false);
                        }

                        // The page stores the requested id and category.
                        shopOfferPage.itemID = itemID;
                        shopOfferPage.category = category;

                        // itemCategory also receives Weights.
                        shopOfferPage.itemCategory = category;

                        // sortName is the ToString name of the weight type.
                        shopOfferPage.sortName = GameManager.Instance.gameWeights[weightIndex].type.ToString();

                        // The numeric price comes from GetPrice.
                        shopOfferPage.itemPriceValue = GameManager.Instance.gameWeights[weightIndex].GetPrice();

                        // Render slots are filled from imageRendersPath.
                        for (int i = 0; i < GameManager.Instance.gameWeights[weightIndex].imageRendersPath.Length; i++)
                        {
                            shopOfferPage.itemRenders[i].enabled = true;
                            shopOfferPage.itemRenders[i].sprite = GameManager.Instance.gameWeights[weightIndex].GetRenderImage(i);
                        }

                        shopOfferPage.itemStatsLabels[0].text = LanguageManager.Instance.GetText("TYPE") + "\n";
                        // WEIGHT pairs with weight converted by ConvertWeightGramWithOz.
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("WEIGHT") + "\n";
                        // LEVEL is the third label.
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LEVEL") + "\n";

                        // Column 1 holds only SKU.
                        shopOfferPage.itemStatsLabels[1].text += "SKU\n";

                        // The Type row shows the weight type name.
                        shopOfferPage.itemStatsValues[0].text = GameManager.Instance.gameWeights[weightIndex].type.ToString() + "\n";
                        // The weight value uses ConvertWeightGramWithOz.
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.ConvertWeightGramWithOz(GameManager.Instance.gameWeights[weightIndex].weight) + "\n";
                        // Level is the third value row.
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.gameWeights[weightIndex].Level.ToString() + "\n";

                        // The SKU is the requested id.
                        shopOfferPage.itemStatsValues[1].text += itemID.ToString() + "\n";
                    }
                }
                // Ends the Weights case.
                break;

            // Accessories show only Type and Level.
            case ShopManager.Categories.Accesories:
                // Scans gameAccesories for entries matching the requested id.
                for (int accessoryIndex = 0; accessoryIndex < GameManager.Instance.gameAccesories.Length; accessoryIndex++)
                {
                    if (GameManager.Instance.gameAccesories[accessoryIndex].id == itemID)
                    {
                        // An accessory page uses the single item prefab.
                        ShopOfferPage shopOfferPage = UnityEngine.Object.Instantiate<GameObject>(this.ShopItemPagePrefab, content).GetComponent<ShopOfferPage>();
                        shopOfferPage.itemStatsLabels[0].text = "";
                        shopOfferPage.itemStatsValues[0].text = "";
                        shopOfferPage.itemStatsLabels[1].text = "";
                        shopOfferPage.itemStatsValues[1].text = "";

                        // The name is looked up with ItemType.Accesories.
                        shopOfferPage.itemName.text = GameManager.Instance.GetGameItemName(GameManager.ItemType.Accesories, itemID);
                        // The accessory's "FULL" description fills the description text.
                        shopOfferPage.itemDescription.text = GameManager.Instance.gameAccesories[accessoryIndex].GetDescription("FULL");
                        // The price keeps two decimals.
                        shopOfferPage.itemPrice.text = "$ " + GameManager.Instance.gameAccesories[accessoryIndex].GetPrice().ToString("F2");
                        shopOfferPage.itemImage.sprite = GameManager.Instance.gameAccesories[accessoryIndex].GetIconImage();

                        Sprite logoBrandImage = GameManager.Instance.gameAccesories[accessoryIndex].GetLogoBrandImage();
                        // A null brand sprite disables the logo.
                        if (logoBrandImage == null)
                        {
                            shopOfferPage.brandLogo.enabled = false;
                        }
                        else
                        {
                            shopOfferPage.brandLogo.sprite = logoBrandImage;
                        }

                        // Only a positive SaleOff shows the badge.
                        if (GameManager.Instance.gameAccesories[accessoryIndex].SaleOff > 0)
                        {
                            shopOfferPage.itemPriceOff.gameObject.SetActive(true);
                            shopOfferPage.itemPriceOff.text = "- " + GameManager.Instance.gameAccesories[accessoryIndex].SaleOff.ToString() + "%";
                        }
                        else
                        {
                            shopOfferPage.itemPriceOff.gameObject.SetActive(false);
                        }

                        // The page stores the requested id and category.
                        shopOfferPage.itemID = itemID;
                        shopOfferPage.category = category;

                        // itemCategory also receives Accesories.
                        shopOfferPage.itemCategory = category;

                        // sortName is the ToString name of the accessory type.
                        shopOfferPage.sortName = GameManager.Instance.gameAccesories[accessoryIndex].type.ToString();

                        // The numeric price comes from GetPrice.
                        shopOfferPage.itemPriceValue = GameManager.Instance.gameAccesories[accessoryIndex].GetPrice();

                        // Render slots are filled from imageRendersPath.
                        for (int i = 0; i < GameManager.Instance.gameAccesories[accessoryIndex].imageRendersPath.Length; i++)
                        {
                            shopOfferPage.itemRenders[i].enabled = true;
                            shopOfferPage.itemRenders[i].sprite = GameManager.Instance.gameAccesories[accessoryIndex].GetRenderImage(i);
                        }

                        shopOfferPage.itemStatsLabels[0].text = LanguageManager.Instance.GetText("TYPE") + "\n";
                        // LEVEL is the second and last label.
                        shopOfferPage.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LEVEL") + "\n";

                        // Column 1 holds only SKU.
                        shopOfferPage.itemStatsLabels[1].text += "SKU\n";

                        // The Type row shows the accessory type name.
                        shopOfferPage.itemStatsValues[0].text = GameManager.Instance.gameAccesories[accessoryIndex].type.ToString() + "\n";
                        // Level is the second value row.
                        shopOfferPage.itemStatsValues[0].text += GameManager.Instance.gameAccesories[accessoryIndex].Level.ToString() + "\n";

                        // The SKU is the requested id.
                        shopOfferPage.itemStatsValues[1].text += itemID.ToString() + "\n";
                    }
                }
                // Ends the Accessories case.
                break;

            // Nothing is built for Basket, so the cleared view stays empty.
            case ShopManager.Categories.Basket:
                // The itemID argument is not read for Basket.
                break;

            // Favorites builds nothing either, and the view stays empty.
            case ShopManager.Categories.Favorites:
                // The itemID argument is not read for Favorites either.
                break;
        }


    }
}

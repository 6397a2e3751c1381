/*
 * Builds item detail cards for the shop. It takes a category and an item id, finds the entry with
 * that id in the matching `GameManager.Instance` catalog array, and spawns a copy of
 * `ShopQuickItemPagePrefab` under the given parent. It then fills the copy's name, description,
 * icon, brand logo and two stat columns. Each column is a pair of text fields, one for labels and
 * one for values, with rows separated by newlines; both fields are built row by row in the same
 * order, so line n of the labels sits beside line n of the values. Localized label text comes from
 * `LanguageManager.Instance`, while item names and unit conversions come from
 * `GameManager.Instance`. The method keeps no state of its own, and the created card is left as a
 * child of the parent rather than returned.
 */
using System.Globalization;
using UnityEngine;

public partial class ShopManager : MonoBehaviour
{
    /// <summary>
    /// Lays out one card for each catalog entry whose id equals `itemID`. The `amount` only matters
    /// above 1: then the name gets a quantity suffix and an AMOUNT row is added to both
    /// first-column fields. With the default 0, or with 1, neither appears. A category with no case
    /// here, or an id that matches no entry, creates nothing at all. Every branch assumes the
    /// prefab's `ShopOfferPage` has at least two entries in `itemStatsLabels` and in
    /// `itemStatsValues`.
    /// </summary>
    public void QuickShowShopItem(Categories category, int itemID, Transform content, int amount = 0)
    {
        // The card is parented to `content` itself, so removing or arranging earlier cards under
        // the same parent is left to whoever owns `content`.
        Transform buttonsParent = content;
        // Each case scans its own catalog array; Baits and Lures share one. Every case repeats the
        // same steps: clear the four stat fields, store id and category, set name, description,
        // icon and logo, then write matching label and value rows.
        switch (category)
        {
            #region Rods
            case Categories.Rods:
                // A plain linear search that does not stop at the first hit, so every entry
                // carrying `itemID` gets its own card. If ids in `gameRods` are unique this yields
                // exactly one card, and none when the id is absent.
                for (int i = 0; i < GameManager.Instance.gameRods.Length; i++)
                {
                    if (GameManager.Instance.gameRods[i].id == itemID)
                    {
                        // `Instantiate` clones the prefab under `buttonsParent`, and
                        // `GetComponent` then reads `ShopOfferPage` from the clone's root object.
                        // That component must sit on the prefab's top object for any of the field
                        // writes below to work.
                        ShopOfferPage page = Instantiate(ShopQuickItemPagePrefab, buttonsParent).GetComponent<ShopOfferPage>();
                        // The four stat fields are blanked first so the prefab's own text never
                        // shows through. Branches below that build the second column with `+=`
                        // rely on this empty start.
                        page.itemStatsLabels[0].text = ("");
                        page.itemStatsValues[0].text = ("");
                        page.itemStatsLabels[1].text = ("");
                        page.itemStatsValues[1].text = ("");
                        // The display name is looked up through `GetGameItemName` by item type and
                        // id rather than read from the array entry.
                        page.itemName.text = (GameManager.Instance.GetGameItemName(GameManager.ItemType.Rod, itemID));
                        page.itemID = itemID;
                        page.itemCategory = Categories.Rods;
                        // Quantity suffix example: amount 3 turns the name into the looked-up name
                        // followed by " x 3"; amount 1 leaves it unchanged.
                        if (amount > 1)
                        {
                            page.itemName.text += (" x " + amount.ToString());
                        }
                        // The "FULL" key selects which description variant `GetDescription`
                        // returns; the icon and brand logo are read from the same catalog entry.
                        page.itemDescription.text = (GameManager.Instance.gameRods[i].GetDescription("FULL"));
                        page.itemImage.sprite = GameManager.Instance.gameRods[i].GetIconImage();
                        Sprite logoBrandImage = GameManager.Instance.gameRods[i].GetLogoBrandImage();
                        // When the entry has no brand sprite, the logo component is disabled
                        // instead of showing an empty image. When a sprite exists it is assigned,
                        // but `enabled` is not touched, so it keeps whatever the prefab set.
                        if (logoBrandImage == null)
                        {
                            page.brandLogo.enabled = false;
                        }
                        else
                        {
                            page.brandLogo.sprite = logoBrandImage;
                        }

                        // Rod label rows in order are TYPE, optional AMOUNT, STRENGTH, LENGTH,
                        // CW_ROD, ACTION_ROD and LEVEL. The value rows built below must follow
                        // exactly this order, or each value would sit beside the wrong label.
                        page.itemStatsLabels[0].text = LanguageManager.Instance.GetText("TYPE") + "\n";
                        // The AMOUNT label is added under the same `amount > 1` test as its value
                        // row further down; both must use the same test to keep the two fields the
                        // same length.
                        if (amount > 1)
                        {
                            page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("AMOUNT") + "\n";
                        }
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("STRENGTH") + "\n";
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LENGTH") + "\n";
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("CW_ROD") + "\n";
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("ACTION_ROD") + "\n";
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LEVEL") + "\n";
                        // Only the rod card fills the second column beyond SKU, adding
                        // construction type and segment count. The SKU label itself is a fixed
                        // string that is not passed through `LanguageManager`.
                        page.itemStatsLabels[1].text = LanguageManager.Instance.GetText("CONSTRUCT_TYPE") + "\n";
                        page.itemStatsLabels[1].text += LanguageManager.Instance.GetText("SEGMENTS_COUNT") + "\n";
                        page.itemStatsLabels[1].text += "SKU\n";
                        // The type is written with `ToString`, so the row shows the enum member
                        // name rather than a localized word.
                        page.itemStatsValues[0].text = (GameManager.Instance.gameRods[i].type.ToString() + "\n");
                        if (amount > 1)
                        {
                            page.itemStatsValues[0].text += amount.ToString() + "\n";
                        }
                        // `ConvertWeight` turns the rod's strength into display text; the unit
                        // shown is decided inside `GameManager`.
                        page.itemStatsValues[0].text += GameManager.Instance.ConvertWeight(GameManager.Instance.gameRods[i].strength) + "\n";
                        float output;
                        // Rod length is stored as a string. Replacing a comma with a dot and
                        // parsing with the invariant culture accepts either decimal separator on
                        // any device locale; for example "2,70" and "2.70" both become 2.7f. When
                        // parsing fails, no length value row is appended.
                        if (float.TryParse(GameManager.Instance.gameRods[i].length.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out output))
                        {
                            // The parsed length goes to `ConvertLenghtWithUnit` together with the
                            // "F2" format string, which returns the text used for the row.
                            page.itemStatsValues[0].text += GameManager.Instance.ConvertLenghtWithUnit(output, "F2") + "\n";
                        }
                        // The CW_ROD row is built from the two components of `cw`, each converted
                        // on its own by `ConvertWeightGramWithOz` and joined with " - ", so both
                        // ends of the range land on one line.
                        page.itemStatsValues[0].text += GameManager.Instance.ConvertWeightGramWithOz(GameManager.Instance.gameRods[i].cw.x) + " - " + GameManager.Instance.ConvertWeightGramWithOz(GameManager.Instance.gameRods[i].cw.y) + "\n";
                        // `action` and `Level` are written with `ToString`, giving enum names or
                        // plain numbers without localization.
                        page.itemStatsValues[0].text += GameManager.Instance.gameRods[i].action.ToString() + "\n";
                        page.itemStatsValues[0].text += GameManager.Instance.gameRods[i].Level.ToString() + "\n";
                        // The second value column mirrors its labels: construction type, segment
                        // count, then `itemID` as the SKU value, so the SKU shown is the numeric
                        // item id.
                        page.itemStatsValues[1].text = (GameManager.Instance.gameRods[i].constructionType.ToString() + "\n");
                        page.itemStatsValues[1].text += (GameManager.Instance.gameRods[i].numOfSegments.ToString() + "\n");
                        page.itemStatsValues[1].text += (itemID.ToString() + "\n");
                    }
                }
                break;
            #endregion
            #region Reels
            // The reel card's first column holds TYPE, optional AMOUNT, MAX_DRAG_STRENGTH, SIZE,
            // GEAR_RATIO and LEVEL; the second column holds only SKU.
            case Categories.Reels:
                for (int i = 0; i < GameManager.Instance.gameReels.Length; i++)
                {
                    if (GameManager.Instance.gameReels[i].id == itemID)
                    {
                        ShopOfferPage page = Instantiate(ShopQuickItemPagePrefab, buttonsParent).GetComponent<ShopOfferPage>();
                        page.itemStatsLabels[0].text = ("");
                        page.itemStatsValues[0].text = ("");
                        page.itemStatsLabels[1].text = ("");
                        page.itemStatsValues[1].text = ("");
                        // Here id and category are stored before the name, unlike the rod branch.
                        // The order has no effect, since nothing in this method reads them back.
                        page.itemID = itemID;
                        page.itemCategory = Categories.Reels;
                        page.itemName.text = (GameManager.Instance.GetGameItemName(GameManager.ItemType.Reel, itemID));
                        if (amount > 1)
                        {
                            page.itemName.text += (" x " + amount.ToString());
                        }
                        page.itemDescription.text = (GameManager.Instance.gameReels[i].GetDescription("FULL"));
                        page.itemImage.sprite = GameManager.Instance.gameReels[i].GetIconImage();
                        Sprite logoBrandImage = GameManager.Instance.gameReels[i].GetLogoBrandImage();
                        if (logoBrandImage == null)
                        {
                            page.brandLogo.enabled = false;
                        }
                        else
                        {
                            page.brandLogo.sprite = logoBrandImage;
                        }

                        page.itemStatsLabels[0].text = LanguageManager.Instance.GetText("TYPE") + "\n";
                        if (amount > 1)
                        {
                            page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("AMOUNT") + "\n";
                        }
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("MAX_DRAG_STRENGTH") + "\n";
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("SIZE") + "\n";
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("GEAR_RATIO") + "\n";
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LEVEL") + "\n";
                        // The second label field still holds the empty string from the reset, so
                        // this `+=` leaves it as just the SKU row; the same holds in every later
                        // branch.
                        page.itemStatsLabels[1].text += "SKU\n";
                        page.itemStatsValues[0].text = (GameManager.Instance.gameReels[i].type.ToString() + "\n");
                        if (amount > 1)
                        {
                            page.itemStatsValues[0].text += amount.ToString() + "\n";
                        }
                        // The MAX_DRAG_STRENGTH value comes from the reel's `strength` field and
                        // uses the same `ConvertWeight` as rod, line and leader strength.
                        page.itemStatsValues[0].text += GameManager.Instance.ConvertWeight(GameManager.Instance.gameReels[i].strength) + "\n";
                        page.itemStatsValues[0].text += (GameManager.Instance.gameReels[i].size.ToString() + "\n");
                        // Gear ratio is written as x, a colon, then y. Each float uses
                        // `ToString()` with the current culture; for example, x 5.2 and y 1 give
                        // "5.2:1" where the culture uses a dot.
                        page.itemStatsValues[0].text += (GameManager.Instance.gameReels[i].gearRatio.x.ToString() + ":" + GameManager.Instance.gameReels[i].gearRatio.y.ToString() + "\n");
                        page.itemStatsValues[0].text += GameManager.Instance.gameReels[i].Level.ToString() + "\n";
                        page.itemStatsValues[1].text += (itemID.ToString() + "\n");
                    }
                }
                break;
            #endregion
            #region Lines
            // The line card's first column holds TYPE, optional AMOUNT, STRENGTH, SIZE, LENGTH and
            // LEVEL.
            case Categories.Lines:
                for (int i = 0; i < GameManager.Instance.gameLines.Length; i++)
                {
                    if (GameManager.Instance.gameLines[i].id == itemID)
                    {
                        ShopOfferPage page = Instantiate(ShopQuickItemPagePrefab, buttonsParent).GetComponent<ShopOfferPage>();
                        page.itemStatsLabels[0].text = ("");
                        page.itemStatsValues[0].text = ("");
                        page.itemStatsLabels[1].text = ("");
                        page.itemStatsValues[1].text = ("");
                        page.itemID = itemID;
                        page.itemCategory = Categories.Lines;
                        // Like every branch, the name is requested with this category's own
                        // `GameManager.ItemType` member and the same `itemID`.
                        page.itemName.text = (GameManager.Instance.GetGameItemName(GameManager.ItemType.Line, itemID));
                        if (amount > 1)
                        {
                            page.itemName.text += (" x " + amount.ToString());
                        }
                        page.itemDescription.text = (GameManager.Instance.gameLines[i].GetDescription("FULL"));
                        page.itemImage.sprite = GameManager.Instance.gameLines[i].GetIconImage();
                        Sprite logoBrandImage = GameManager.Instance.gameLines[i].GetLogoBrandImage();
                        if (logoBrandImage == null)
                        {
                            page.brandLogo.enabled = false;
                        }
                        else
                        {
                            page.brandLogo.sprite = logoBrandImage;
                        }

                        page.itemStatsLabels[0].text = LanguageManager.Instance.GetText("TYPE") + "\n";
                        if (amount > 1)
                        {
                            page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("AMOUNT") + "\n";
                        }
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("STRENGTH") + "\n";
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("SIZE") + "\n";
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LENGTH") + "\n";
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LEVEL") + "\n";
                        page.itemStatsLabels[1].text += "SKU\n";
                        page.itemStatsValues[0].text = (GameManager.Instance.gameLines[i].type.ToString() + "\n");
                        if (amount > 1)
                        {
                            page.itemStatsValues[0].text += amount.ToString() + "\n";
                        }
                        page.itemStatsValues[0].text += GameManager.Instance.ConvertWeight(GameManager.Instance.gameLines[i].strength) + "\n";
                        // Line size is shown with a literal "mm" suffix and no unit conversion;
                        // for example 0.25 becomes "0.25mm". Strength and length, by contrast, go
                        // through `GameManager`'s converters.
                        page.itemStatsValues[0].text += (GameManager.Instance.gameLines[i].size.ToString() + "mm\n");
                        // Unlike rods, line length is already numeric, so it goes to
                        // `ConvertLenghtWithUnit` with "F2" directly, with no string parsing step.
                        page.itemStatsValues[0].text += GameManager.Instance.ConvertLenghtWithUnit(GameManager.Instance.gameLines[i].length, "F2") + "\n";
                        page.itemStatsValues[0].text += GameManager.Instance.gameLines[i].Level.ToString() + "\n";
                        page.itemStatsValues[1].text += (itemID.ToString() + "\n");
                    }
                }
                break;
            #endregion
            #region Floats
            // The float card shows only TYPE, optional AMOUNT, DISPLACEMENT and LEVEL, plus the
            // SKU column.
            case Categories.Floats:
                for (int i = 0; i < GameManager.Instance.gameFloats.Length; i++)
                {
                    if (GameManager.Instance.gameFloats[i].id == itemID)
                    {
                        ShopOfferPage page = Instantiate(ShopQuickItemPagePrefab, buttonsParent).GetComponent<ShopOfferPage>();
                        page.itemStatsLabels[0].text = ("");
                        page.itemStatsValues[0].text = ("");
                        page.itemStatsLabels[1].text = ("");
                        page.itemStatsValues[1].text = ("");
                        page.itemID = itemID;
                        page.itemCategory = Categories.Floats;
                        page.itemName.text = (GameManager.Instance.GetGameItemName(GameManager.ItemType.Float, itemID));
                        if (amount > 1)
                        {
                            page.itemName.text += (" x " + amount.ToString());
                        }
                        page.itemDescription.text = (GameManager.Instance.gameFloats[i].GetDescription("FULL"));
                        page.itemImage.sprite = GameManager.Instance.gameFloats[i].GetIconImage();
                        Sprite logoBrandImage = GameManager.Instance.gameFloats[i].GetLogoBrandImage();
                        if (logoBrandImage == null)
                        {
                            page.brandLogo.enabled = false;
                        }
                        else
                        {
                            page.brandLogo.sprite = logoBrandImage;
                        }

                        page.itemStatsLabels[0].text = LanguageManager.Instance.GetText("TYPE") + "\n";
                        if (amount > 1)
                        {
                            page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("AMOUNT") + "\n";
                        }
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("DISPLACEMENT") + "\n";
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LEVEL") + "\n";
                        page.itemStatsLabels[1].text += "SKU\n";
                        page.itemStatsValues[0].text = (GameManager.Instance.gameFloats[i].type.ToString() + "\n");
                        if (amount > 1)
                        {
                            page.itemStatsValues[0].text += amount.ToString() + "\n";
                        }
                        // Displacement is formatted by `ConvertWeightGramWithOz`, the same
                        // converter used for the rod casting range and for feeder, lure and sinker
                        // weights.
                        page.itemStatsValues[0].text += GameManager.Instance.ConvertWeightGramWithOz(GameManager.Instance.gameFloats[i].displacement) + "\n";
                        page.itemStatsValues[0].text += GameManager.Instance.gameFloats[i].Level.ToString() + "\n";
                        page.itemStatsValues[1].text += (itemID.ToString() + "\n");
                    }
                }
                break;
            #endregion
            #region Leaders
            // The leader card's first column holds TYPE, optional AMOUNT, STRENGTH, SIZE and
            // LEVEL.
            case Categories.Leaders:
                for (int i = 0; i < GameManager.Instance.gameLeaders.Length; i++)
                {
                    if (GameManager.Instance.gameLeaders[i].id == itemID)
                    {
                        ShopOfferPage page = Instantiate(ShopQuickItemPagePrefab, buttonsParent).GetComponent<ShopOfferPage>();
                        page.itemStatsLabels[0].text = ("");
                        page.itemStatsValues[0].text = ("");
                        page.itemStatsLabels[1].text = ("");
                        page.itemStatsValues[1].text = ("");
                        page.itemID = itemID;
                        page.itemCategory = Categories.Leaders;
                        page.itemName.text = (GameManager.Instance.GetGameItemName(GameManager.ItemType.Leader, itemID));
                        if (amount > 1)
                        {
                            page.itemName.text += (" x " + amount.ToString());
                        }
                        page.itemDescription.text = (GameManager.Instance.gameLeaders[i].GetDescription("FULL"));
                        page.itemImage.sprite = GameManager.Instance.gameLeaders[i].GetIconImage();
                        Sprite logoBrandImage = GameManager.Instance.gameLeaders[i].GetLogoBrandImage();
                        if (logoBrandImage == null)
                        {
                            page.brandLogo.enabled = false;
                        }
                        else
                        {
                            page.brandLogo.sprite = logoBrandImage;
                        }

                        page.itemStatsLabels[0].text = LanguageManager.Instance.GetText("TYPE") + "\n";
                        if (amount > 1)
                        {
                            page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("AMOUNT") + "\n";
                        }
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("STRENGTH") + "\n";
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("SIZE") + "\n";
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LEVEL") + "\n";
                        page.itemStatsLabels[1].text += "SKU\n";
                        page.itemStatsValues[0].text = (GameManager.Instance.gameLeaders[i].type.ToString() + "\n");
                        if (amount > 1)
                        {
                            page.itemStatsValues[0].text += amount.ToString() + "\n";
                        }
                        page.itemStatsValues[0].text += GameManager.Instance.ConvertWeight(GameManager.Instance.gameLeaders[i].strength) + "\n";
                        // As with lines, leader size gets a fixed "mm" suffix without conversion,
                        // while strength passes through `ConvertWeight`.
                        page.itemStatsValues[0].text += (GameManager.Instance.gameLeaders[i].size.ToString() + "mm\n");
                        page.itemStatsValues[0].text += GameManager.Instance.gameLeaders[i].Level.ToString() + "\n";
                        page.itemStatsValues[1].text += (itemID.ToString() + "\n");
                    }
                }
                break;
            #endregion
            #region Feeders
            // The feeder card's first column holds TYPE, optional AMOUNT, WEIGHT and LEVEL.
            case Categories.Feeders:
                for (int i = 0; i < GameManager.Instance.gameFeeders.Length; i++)
                {
                    if (GameManager.Instance.gameFeeders[i].id == itemID)
                    {
                        ShopOfferPage page = Instantiate(ShopQuickItemPagePrefab, buttonsParent).GetComponent<ShopOfferPage>();
                        page.itemStatsLabels[0].text = ("");
                        page.itemStatsValues[0].text = ("");
                        page.itemStatsLabels[1].text = ("");
                        page.itemStatsValues[1].text = ("");
                        page.itemID = itemID;
                        page.itemCategory = Categories.Feeders;
                        page.itemName.text = (GameManager.Instance.GetGameItemName(GameManager.ItemType.Feeder, itemID));
                        if (amount > 1)
                        {
                            page.itemName.text += (" x " + amount.ToString());
                        }
                        page.itemDescription.text = (GameManager.Instance.gameFeeders[i].GetDescription("FULL"));
                        page.itemImage.sprite = GameManager.Instance.gameFeeders[i].GetIconImage();
                        Sprite logoBrandImage = GameManager.Instance.gameFeeders[i].GetLogoBrandImage();
                        if (logoBrandImage == null)
                        {
                            page.brandLogo.enabled = false;
                        }
                        else
                        {
                            page.brandLogo.sprite = logoBrandImage;
                        }

                        page.itemStatsLabels[0].text = LanguageManager.Instance.GetText("TYPE") + "\n";
                        if (amount > 1)
                        {
                            page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("AMOUNT") + "\n";
                        }
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("WEIGHT") + "\n";
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LEVEL") + "\n";
                        page.itemStatsLabels[1].text += "SKU\n";
                        page.itemStatsValues[0].text = (GameManager.Instance.gameFeeders[i].type.ToString() + "\n");
                        if (amount > 1)
                        {
                            page.itemStatsValues[0].text += amount.ToString() + "\n";
                        }
                        // Feeder weight goes through `ConvertWeightGramWithOz`. In this method
                        // `ConvertWeight` is used only for strength-type values.
                        page.itemStatsValues[0].text += GameManager.Instance.ConvertWeightGramWithOz(GameManager.Instance.gameFeeders[i].weight) + "\n";
                        page.itemStatsValues[0].text += GameManager.Instance.gameFeeders[i].Level.ToString() + "\n";
                        page.itemStatsValues[1].text += (itemID.ToString() + "\n");
                    }
                }
                break;
            #endregion 
            #region Hooks
            // The hook card's first column holds TYPE, optional AMOUNT, SIZE, COLOR and LEVEL.
            case Categories.Hooks:
                for (int i = 0; i < GameManager.Instance.gameHooks.Length; i++)
                {
                    if (GameManager.Instance.gameHooks[i].id == itemID)
                    {
                        ShopOfferPage page = Instantiate(ShopQuickItemPagePrefab, buttonsParent).GetComponent<ShopOfferPage>();
                        page.itemStatsLabels[0].text = ("");
                        page.itemStatsValues[0].text = ("");
                        page.itemStatsLabels[1].text = ("");
                        page.itemStatsValues[1].text = ("");
                        // In this branch the name is set before `itemID` and `itemCategory`; the
                        // resulting card is the same as in the other branches.
                        page.itemName.text = (GameManager.Instance.GetGameItemName(GameManager.ItemType.Hook, itemID));
                        if (amount > 1)
                        {
                            page.itemName.text += (" x " + amount.ToString());
                        }
                        page.itemID = itemID;
                        page.itemCategory = Categories.Hooks;
                        page.itemDescription.text = (GameManager.Instance.gameHooks[i].GetDescription("FULL"));
                        page.itemImage.sprite = GameManager.Instance.gameHooks[i].GetIconImage();
                        Sprite logoBrandImage = GameManager.Instance.gameHooks[i].GetLogoBrandImage();
                        if (logoBrandImage == null)
                        {
                            page.brandLogo.enabled = false;
                        }
                        else
                        {
                            page.brandLogo.sprite = logoBrandImage;
                        }

                        page.itemStatsLabels[0].text = LanguageManager.Instance.GetText("TYPE") + "\n";
                        if (amount > 1)
                        {
                            page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("AMOUNT") + "\n";
                        }
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("SIZE") + "\n";
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("COLOR") + "\n";
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LEVEL") + "\n";
                        page.itemStatsLabels[1].text += "SKU\n";
                        page.itemStatsValues[0].text = (GameManager.Instance.gameHooks[i].type.ToString() + "\n");
                        if (amount > 1)
                        {
                            page.itemStatsValues[0].text += amount.ToString() + "\n";
                        }
                        // Hook size text comes from the hook's own `GetSizetext` rather than a
                        // `GameManager` converter. The `color` field is added by plain string
                        // concatenation, so it is shown as stored and not localized.
                        page.itemStatsValues[0].text += GameManager.Instance.gameHooks[i].GetSizetext() + "\n";
                        page.itemStatsValues[0].text += GameManager.Instance.gameHooks[i].color + "\n";
                        page.itemStatsValues[0].text += GameManager.Instance.gameHooks[i].Level.ToString() + "\n";
                        page.itemStatsValues[1].text += (itemID.ToString() + "\n");
                    }
                }
                break;
            #endregion 
            #region Baits
            // Baits and Lures fall through to the single `gameBaits` array, and the name lookup
            // uses `ItemType.Bait` for both. The card's content therefore depends only on `itemID`
            // and on the matched entry's own type.
            case Categories.Baits:
            case Categories.Lures:
                for (int i = 0; i < GameManager.Instance.gameBaits.Length; i++)
                {
                    if (GameManager.Instance.gameBaits[i].id == itemID)
                    {
                        ShopOfferPage page = Instantiate(ShopQuickItemPagePrefab, buttonsParent).GetComponent<ShopOfferPage>();
                        page.itemStatsLabels[0].text = ("");
                        page.itemStatsValues[0].text = ("");
                        page.itemStatsLabels[1].text = ("");
                        page.itemStatsValues[1].text = ("");
                        page.itemID = itemID;
                        // The stored category is the one passed in rather than a fixed value, so a
                        // card opened as Lures records Lures and one opened as Baits records
                        // Baits.
                        page.itemCategory = category;
                        page.itemName.text = (GameManager.Instance.GetGameItemName(GameManager.ItemType.Bait, itemID));
                        if (amount > 1)
                        {
                            page.itemName.text += (" x " + amount.ToString());
                        }
                        page.itemDescription.text = (GameManager.Instance.gameBaits[i].GetDescription("FULL"));
                        page.itemImage.sprite = GameManager.Instance.gameBaits[i].GetIconImage();
                        Sprite logoBrandImage = GameManager.Instance.gameBaits[i].GetLogoBrandImage();
                        if (logoBrandImage == null)
                        {
                            page.brandLogo.enabled = false;
                        }
                        else
                        {
                            page.brandLogo.sprite = logoBrandImage;
                        }

                        // Only Natural and Spinning fill the stats. For any other bait type both
                        // columns stay blank from the reset above, while the name, description,
                        // picture and logo are still shown.
                        if (GameManager.Instance.gameBaits[i].type == GameManager.GameBaits.Type.Natural)
                        {
                            // Natural baits get the shortest stat block: TYPE, optional AMOUNT and
                            // LEVEL, with the type written by its enum name.
                            page.itemStatsLabels[0].text = LanguageManager.Instance.GetText("TYPE") + "\n";
                            if (amount > 1)
                            {
                                page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("AMOUNT") + "\n";
                            }
                            page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LEVEL") + "\n";
                            page.itemStatsLabels[1].text += "SKU\n";
                            page.itemStatsValues[0].text = (GameManager.Instance.gameBaits[i].type.ToString() + "\n");
                            if (amount > 1)
                            {
                                page.itemStatsValues[0].text += amount.ToString() + "\n";
                            }
                            page.itemStatsValues[0].text += GameManager.Instance.gameBaits[i].Level.ToString() + "\n";
                            page.itemStatsValues[1].text += (itemID.ToString() + "\n");
                        }
                        else if (GameManager.Instance.gameBaits[i].type == GameManager.GameBaits.Type.Spinning)
                        {
                            // Spinning lures add WEIGHT and COLOR rows between AMOUNT and LEVEL;
                            // the value rows below keep that order.
                            page.itemStatsLabels[0].text = LanguageManager.Instance.GetText("TYPE") + "\n";
                            if (amount > 1)
                            {
                                page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("AMOUNT") + "\n";
                            }
                            page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("WEIGHT") + "\n";
                            page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("COLOR") + "\n";
                            page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LEVEL") + "\n";
                            page.itemStatsLabels[1].text += "SKU\n";
                            // The TYPE row here shows `typeOfLure` rather than `type`, which in
                            // this branch is always Spinning.
                            page.itemStatsValues[0].text = (GameManager.Instance.gameBaits[i].typeOfLure.ToString() + "\n");
                            if (amount > 1)
                            {
                                page.itemStatsValues[0].text += amount.ToString() + "\n";
                            }
                            // Lure weight uses `ConvertWeightGramWithOz`. The COLOR row takes a
                            // single line from `GetColorsListString`, so that string must contain
                            // no newline; otherwise LEVEL would move off its label.
                            page.itemStatsValues[0].text += GameManager.Instance.ConvertWeightGramWithOz(GameManager.Instance.gameBaits[i].weight) + "\n";
                            page.itemStatsValues[0].text += GameManager.Instance.gameBaits[i].GetColorsListString() + "\n";
                            page.itemStatsValues[0].text += GameManager.Instance.gameBaits[i].Level.ToString() + "\n";
                            page.itemStatsValues[1].text += (itemID.ToString() + "\n");
                        }
                    }
                }
                break;
            #endregion 
            #region Weights
            // The sinker card's first column holds TYPE, optional AMOUNT, WEIGHT and LEVEL.
            case Categories.Weights:
                for (int i = 0; i < GameManager.Instance.gameWeights.Length; i++)
                {
                    if (GameManager.Instance.gameWeights[i].id == itemID)
                    {
                        ShopOfferPage page = Instantiate(ShopQuickItemPagePrefab, buttonsParent).GetComponent<ShopOfferPage>();
                        page.itemStatsLabels[0].text = ("");
                        page.itemStatsValues[0].text = ("");
                        page.itemStatsLabels[1].text = ("");
                        page.itemStatsValues[1].text = ("");
                        page.itemID = itemID;
                        page.itemCategory = Categories.Weights;
                        page.itemName.text = (GameManager.Instance.GetGameItemName(GameManager.ItemType.Weight, itemID));
                        if (amount > 1)
                        {
                            page.itemName.text += (" x " + amount.ToString());
                        }
                        page.itemDescription.text = (GameManager.Instance.gameWeights[i].GetDescription("FULL"));
                        page.itemImage.sprite = GameManager.Instance.gameWeights[i].GetIconImage();
                        Sprite logoBrandImage = GameManager.Instance.gameWeights[i].GetLogoBrandImage();
                        if (logoBrandImage == null)
                        {
                            page.brandLogo.enabled = false;
                        }
                        else
                        {
                            page.brandLogo.sprite = logoBrandImage;
                        }

                        page.itemStatsLabels[0].text = LanguageManager.Instance.GetText("TYPE") + "\n";
                        if (amount > 1)
                        {
                            page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("AMOUNT") + "\n";
                        }
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("WEIGHT") + "\n";
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LEVEL") + "\n";
                        page.itemStatsLabels[1].text += "SKU\n";
                        page.itemStatsValues[0].text = (GameManager.Instance.gameWeights[i].type.ToString() + "\n");
                        if (amount > 1)
                        {
                            page.itemStatsValues[0].text += amount.ToString() + "\n";
                        }
                        // Weight is formatted by `ConvertWeightGramWithOz`, as for feeders, floats
                        // and spinning lures.
                        page.itemStatsValues[0].text += GameManager.Instance.ConvertWeightGramWithOz(GameManager.Instance.gameWeights[i].weight) + "\n";
                        page.itemStatsValues[0].text += GameManager.Instance.gameWeights[i].Level.ToString() + "\n";
                        page.itemStatsValues[1].text += (itemID.ToString() + "\n");

                    }
                }
                break;
            #endregion
            #region Accesories
            // Accessories get the smallest card: TYPE, optional AMOUNT and LEVEL in the first
            // column, plus SKU.
            case Categories.Accesories:
                for (int i = 0; i < GameManager.Instance.gameAccesories.Length; i++)
                {
                    if (GameManager.Instance.gameAccesories[i].id == itemID)
                    {
                        ShopOfferPage page = Instantiate(ShopQuickItemPagePrefab, buttonsParent).GetComponent<ShopOfferPage>();
                        page.itemStatsLabels[0].text = ("");
                        page.itemStatsValues[0].text = ("");
                        page.itemStatsLabels[1].text = ("");
                        page.itemStatsValues[1].text = ("");
                        page.itemID = itemID;
                        page.itemCategory = Categories.Accesories;
                        // The name lookup uses the `ItemType.Accesories` member, spelled exactly
                        // as the enum declares it.
                        page.itemName.text = (GameManager.Instance.GetGameItemName(GameManager.ItemType.Accesories, itemID));
                        if (amount > 1)
                        {
                            page.itemName.text += (" x " + amount.ToString());
                        }
                        page.itemDescription.text = (GameManager.Instance.gameAccesories[i].GetDescription("FULL"));
                        page.itemImage.sprite = GameManager.Instance.gameAccesories[i].GetIconImage();
                        Sprite logoBrandImage = GameManager.Instance.gameAccesories[i].GetLogoBrandImage();
                        if (logoBrandImage == null)
                        {
                            page.brandLogo.enabled = false;
                        }
                        else
                        {
                            page.brandLogo.sprite = logoBrandImage;
                        }

                        page.itemStatsLabels[0].text = LanguageManager.Instance.GetText("TYPE") + "\n";
                        if (amount > 1)
                        {
                            page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("AMOUNT") + "\n";
                        }
                        page.itemStatsLabels[0].text += LanguageManager.Instance.GetText("LEVEL") + "\n";
                        page.itemStatsLabels[1].text += "SKU\n";
                        page.itemStatsValues[0].text = (GameManager.Instance.gameAccesories[i].type.ToString() + "\n");
                        if (amount > 1)
                        {
                            page.itemStatsValues[0].text += amount.ToString() + "\n";
                        }
                        // As in every branch, LEVEL is the last first-column row, so both
                        // first-column fields end with a trailing newline after it.
                        page.itemStatsValues[0].text += GameManager.Instance.gameAccesories[i].Level.ToString() + "\n";
                        // The SKU value is again the numeric `itemID` with a trailing newline,
                        // matching the single SKU label row.
                        page.itemStatsValues[1].text += (itemID.ToString() + "\n");
                    }
                }
                break;
                #endregion
        }
    }
}

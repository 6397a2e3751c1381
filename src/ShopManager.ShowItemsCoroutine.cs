/*
 * Rebuilds the shop's item grid for the current category and a sort key, as a Unity coroutine that
 * spreads the instantiation over frames. It prepares the content container, shows the bottom bar's
 * loading panel, builds the upper links and rewinds the scroll view, then picks one branch by the
 * categories field. Each equipment branch maps the sort key to a type filter and walks the
 * matching GameManager table. For every entry that passes the shop, type and tournament-level
 * checks it fills one ShopItem prefab, and marks the tile owned when the current player's save
 * data holds or equips that id. Basket and Homepage hand off to other methods of the class. At the
 * end the links are built again, the loading panel is hidden and SortFilter runs with the
 * dropdown's value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ShopManager : MonoBehaviour
{
    /// <summary>
    /// Must be started as a coroutine, for example through StartCoroutine, so that each yield
    /// return null resumes on a later frame. sortName is an upper-case key such as "ALL" or
    /// "SPINNING", and its meaning depends on the categories field. In the equipment branches, a
    /// key the chosen branch does not list leaves that branch's default type in place, so it still
    /// shows items. In Homepage, an unlisted key adds nothing.
    /// </summary>
    public IEnumerator<object> ShowItemsCoroutine(string sortName)
    {

        // Runs on the same container every branch instantiates into, and before the first
        // Instantiate, so the container is prepared before this call's new tiles are added.
        GameManager.TruncateContainer(ViewItemsContent);

        // Found by a scene-wide search rather than a stored reference. Unity's bool conversion on
        // the result skips the panel when no BottomBar exists or the one found has been destroyed.
        BottomBar bb = FindObjectOfType<BottomBar>();
        if (bb) {
            // Stays visible for the whole build, which can span several frames because of the
            // yields below. It is switched off only after the category switch ends.
            bb.LoadingStuffPanel.SetActive(true);
        }

        // BuildUpperLinks runs here, before any tile exists, and again after the switch with the
        // same sortName. Both calls come from this method.
        BuildUpperLinks(sortName);
        // currentSort is set before the first yield. Any code that reads it while the tiles are
        // still being built across frames sees the new key, not the previous one.
        currentSort = sortName;

        // Counts only tiles actually created, within whichever single branch runs. Entries skipped
        // by a filter do not advance it, so the pause cadence follows the number of shown items,
        // not the table size.
        int groupCounter = 0;
        // The ScrollRect is looked for on the container's parent, not on the container itself.
        ScrollRect sr = ViewItemsContent.parent.GetComponent<ScrollRect>();
        // When the parent has no ScrollRect, the scroll position is left alone and the build
        // continues normally.
        if (sr != null) {
            // In Unity a vertical normalized position of 1 is the top of the scroll range. The new
            // list therefore starts at the top instead of at the offset left over from the
            // previous category or key.
            sr.verticalNormalizedPosition = 1;
        }
        // Exactly one branch runs per call. The categories field chooses it, not a parameter, so
        // that field must be set before the coroutine starts.
        switch (categories)
        {
            // An unlisted category builds no tiles. The steps after the switch still run: links
            // are built, the loading panel is hidden and SortFilter is called.
            default:
                break;
            case Categories.Rods:
                // Universal is both the default and the UNIVERSAL mapping. An unlisted key, such
                // as the lines key "MONO", therefore lists only universal rods.
                GameManager.GameRods.Type type = GameManager.GameRods.Type.Universal;
                // When true, the loop's type test is bypassed, so "ALL" lists rods of every type.
                // In that mode type keeps its Universal default but never decides anything.
                bool chestItem = false;
                switch (sortName) {
                    case "ALL":
                        chestItem = true;
                        break;
                    case "UNIVERSAL":
                        type = GameManager.GameRods.Type.Universal;
                        break;
                    case "FLOAT":
                        type = GameManager.GameRods.Type.Float;
                        break;
                    case "SPINNING":
                        type = GameManager.GameRods.Type.Spinning;
                        break;
                    case "CASTING":
                        type = GameManager.GameRods.Type.Casting;
                        break;
                    case "FEEDER":
                        type = GameManager.GameRods.Type.Feeder;
                        break;
                }
                // Walks the rod table in array order, so tiles are created in the order the rods
                // are stored. SortFilter only runs after the switch.
                for (var i = 0; i < GameManager.Instance.gameRods.Length; i++) {
                    // An entry is skipped if it is not offered in the shop, if its type differs
                    // from the chosen one outside "ALL" mode, or if IsLevelAllowedInTournament
                    // rejects its Level. All three must pass. For example, a universal rod in the
                    // shop with an allowed level shows under "ALL" and "UNIVERSAL" but not under
                    // "FLOAT".
                    if(!GameManager.Instance.gameRods[i].isInShop
                       || !(GameManager.Instance.gameRods[i].type == type || chestItem)
                       || !IsLevelAllowedInTournament(GameManager.Instance.gameRods[i].Level))
                        continue;

                    // The prefab is instantiated directly under ViewItemsContent and its ShopItem
                    // is fetched from the new object. The prefab's root must carry ShopItem,
                    // because GetComponent here searches only that object and not its children.
                    ShopItem tmpInstance = Instantiate(ShopItemPrefab, ViewItemsContent).GetComponent<ShopItem>();
                    tmpInstance.itemImage.sprite = GameManager.Instance.gameRods[i].GetIconImage();
                    // Rods, reels, lines, floats, leaders and feeders read the entry's name field
                    // directly. Hooks, lures, baits, weights and accessories call GetName()
                    // instead.
                    tmpInstance.itemName.text = GameManager.Instance.gameRods[i].name;
                    // The price gets a "$ " prefix and the "F2" standard format, which gives two
                    // decimals in the current culture. In a culture using a decimal point, a price
                    // of 12.5 shows as "$ 12.50".
                    tmpInstance.itemPrice.text = "$ " + GameManager.Instance.gameRods[i].GetPrice().ToString("F2");
                    // Every branch of this switch passes "SHORT" to GetDescription.
                    tmpInstance.itemDesc.text = GameManager.Instance.gameRods[i].GetDescription("SHORT");
                    // The tile stores the category, itemID and numeric price alongside its display
                    // text. The tile itself therefore carries which entry it shows and its cost.
                    tmpInstance.category = categories;
                    tmpInstance.itemID = GameManager.Instance.gameRods[i].id;
                    // GetPrice() is called a second time for the raw number instead of parsing the
                    // text. The tile keeps the same value that was formatted into itemPrice,
                    // unrounded.
                    tmpInstance.itemPriceValue = GameManager.Instance.gameRods[i].GetPrice();
                    // Builds rich text from the localized "LEVEL" label, a colon, and the level
                    // wrapped in a size tag. A level of 5 gives the translated label followed by
                    // ": <size=21>5</size>", so the number is drawn at size 21.
                    tmpInstance.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" +
                                                 GameManager.Instance.gameRods[i].Level + "</size>";

                    // First source of ownership: the current player's equip slots.
                    // GetCurrentPlayerData() is called again on each pass and in each test, so
                    // every comparison uses whatever it returns at that moment.
                    for (int j = 0; j < SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip.Count; j++) {
                        // The activeSelf test makes repeated matches harmless. Once one slot
                        // matches, later matches leave the badge as it is, so a rod held in two
                        // slots still shows a single badge.
                        if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[j].rod.ID ==
                            GameManager.Instance.gameRods[i].id && tmpInstance.ownedImage.gameObject.activeSelf == false) {
                            tmpInstance.ownedImage.gameObject.SetActive(true);
                        }
                    }

                    // Second source of ownership: the player's rod inventory. Either list alone is
                    // enough, so a rod that is equipped but not in PlayerRods, or owned but not
                    // equipped, is still marked. The badge is only ever switched on here, so its
                    // off state comes from the prefab.
                    for (int j = 0; j < SaveDataManager.Instance.GetCurrentPlayerData().PlayerRods.Count; j++) {
                        if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerRods[j].ID == GameManager.Instance.gameRods[i].id
                            && tmpInstance.ownedImage.gameObject.activeSelf == false) {
                            tmpInstance.ownedImage.gameObject.SetActive(true);
                        }
                    }

                    // With no brand sprite, the Image is disabled instead of keeping whatever
                    // sprite the prefab had. Otherwise the sprite is replaced and the component's
                    // enabled state stays as the prefab set it.
                    Sprite logoBrand = GameManager.Instance.gameRods[i].GetLogoBrandImage();
                    if (logoBrand == null) {
                        tmpInstance.brandLogo.enabled = false;
                    }
                    else {
                        tmpInstance.brandLogo.sprite = logoBrand;
                    }

                    // SaleOff is read as an integer percent. A positive value fills the label, so
                    // 15 gives "-15% off". Zero or any negative value disables the label. The
                    // price text above is not changed by this value.
                    int saleoff = GameManager.Instance.gameRods[i].SaleOff;
                    if (saleoff > 0) {
                        tmpInstance.itemPriceOff.text = "-" + saleoff + "% off";
                    }
                    else {
                        tmpInstance.itemPriceOff.enabled = false;
                    }

                    // The coroutine pauses after every tenth created tile and resumes on the next
                    // frame. With 25 matching rods, the tiles are made 10, 10 and 5 per frame.
                    groupCounter++;
                    // The counter is a local variable, so the cadence restarts at zero on every
                    // call. A new call never inherits a partial count from an earlier one.
                    if (groupCounter % 10 == 0)
                        yield return null;
                }

                // Leaves the category switch. Every branch, including ones that built nothing,
                // ends in the same trailing steps after it.
                break;

            // Same flow as rods, over the reel table. Reels list no "FLOAT" or "FEEDER" keys, so
            // those keys fall back to Universal here.
            case Categories.Reels:
                GameManager.GameReels.Type typeReels = GameManager.GameReels.Type.Universal;
                // As with rods, only "ALL" sets this flag. It waives the type test, and typeReels
                // stays at Universal without effect.
                bool chestItemReels = false;
                switch (sortName) {
                    case "ALL":
                        chestItemReels = true;
                        break;
                    case "UNIVERSAL":
                        typeReels = GameManager.GameReels.Type.Universal;
                        break;
                    case "SPINNING":
                        typeReels = GameManager.GameReels.Type.Spinning;
                        break;
                    case "CASTING":
                        typeReels = GameManager.GameReels.Type.Casting;
                        break;
                }

                // The three-part filter matches the rod branch: in the shop, type equal to
                // typeReels unless in "ALL" mode, and a level IsLevelAllowedInTournament accepts.
                for (var i = 0; i < GameManager.Instance.gameReels.Length; i++) {
                    if (!GameManager.Instance.gameReels[i].isInShop
                        || !(GameManager.Instance.gameReels[i].type == typeReels || chestItemReels)
                        || !IsLevelAllowedInTournament(GameManager.Instance.gameReels[i].Level))
                        continue;

                    // Each created tile goes under the same container as in every branch. Only the
                    // source table and the equip-slot member differ from rods.
                    ShopItem tmpInstance = Instantiate(ShopItemPrefab, ViewItemsContent).GetComponent<ShopItem>();
                    tmpInstance.itemImage.sprite = GameManager.Instance.gameReels[i].GetIconImage();
                    tmpInstance.itemName.text = GameManager.Instance.gameReels[i].name;
                    tmpInstance.itemPrice.text = "$ " + GameManager.Instance.gameReels[i].GetPrice().ToString("F2");
                    tmpInstance.itemDesc.text = GameManager.Instance.gameReels[i].GetDescription("SHORT");
                    tmpInstance.category = categories;
                    tmpInstance.itemID = GameManager.Instance.gameReels[i].id;
                    tmpInstance.itemPriceValue = GameManager.Instance.gameReels[i].GetPrice();
                    tmpInstance.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" +
                                                 GameManager.Instance.gameReels[i].Level + "</size>";

                    // From this branch on, the brand logo is set before the ownership checks,
                    // while rods do it after. The order does not change the result, since the two
                    // steps touch different parts of the tile.
                    Sprite logoBrand = GameManager.Instance.gameReels[i].GetLogoBrandImage();
                    if (logoBrand == null) {
                        tmpInstance.brandLogo.enabled = false;
                    }
                    else {
                        tmpInstance.brandLogo.sprite = logoBrand;
                    }

                    // Compares the reel in each equip slot against this entry's id. The loop below
                    // then checks the player's reel inventory.
                    for (int j = 0; j < SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip.Count; j++) {
                        if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[j].reel.ID ==
                            GameManager.Instance.gameReels[i].id
                            && tmpInstance.ownedImage.gameObject.activeSelf == false) {
                            tmpInstance.ownedImage.gameObject.SetActive(true);
                        }
                    }

                    for (int j = 0; j < SaveDataManager.Instance.GetCurrentPlayerData().PlayerReels.Count; j++) {
                        if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerReels[j].ID ==
                            GameManager.Instance.gameReels[i].id
                            && tmpInstance.ownedImage.gameObject.activeSelf == false) {
                            tmpInstance.ownedImage.gameObject.SetActive(true);
                        }
                    }

                    // Same sale rule as rods: a positive percent fills the label, and zero or
                    // below disables it.
                    int saleoff = GameManager.Instance.gameReels[i].SaleOff;
                    if (saleoff > 0) {
                        tmpInstance.itemPriceOff.text = "-" + saleoff + "% off";
                    }
                    else {
                        tmpInstance.itemPriceOff.enabled = false;
                    }

                    // The pause after every tenth tile applies within reels just as within rods,
                    // counted from zero for this call.
                    groupCounter++;
                    if (groupCounter % 10 == 0)
                        yield return null;
                }

                break;

            case Categories.Lines:
                // Mono is the default, so an unlisted key lists only mono lines, the same as
                // "MONO".
                GameManager.GameLines.Type typeLines = GameManager.GameLines.Type.Mono;
                bool chestItemLines = false;
                switch (sortName) {
                    case "ALL":
                        chestItemLines = true;
                        break;
                    case "MONO":
                        typeLines = GameManager.GameLines.Type.Mono;
                        break;
                    case "FLURO":
                        typeLines = GameManager.GameLines.Type.Fluro;
                        break;
                    case "BRAID":
                        typeLines = GameManager.GameLines.Type.Braid;
                        break;
                }

                // Same filter, on the lines table: in the shop, the chosen line type unless "ALL",
                // and an allowed tournament level.
                for (var i = 0; i < GameManager.Instance.gameLines.Length; i++) {
                    if (!GameManager.Instance.gameLines[i].isInShop
                        || !(GameManager.Instance.gameLines[i].type == typeLines || chestItemLines)
                        || !IsLevelAllowedInTournament(GameManager.Instance.gameLines[i].Level))
                        continue;

                    ShopItem tmpInstance = Instantiate(ShopItemPrefab, ViewItemsContent).GetComponent<ShopItem>();
                    tmpInstance.itemImage.sprite = GameManager.Instance.gameLines[i].GetIconImage();
                    tmpInstance.itemName.text = GameManager.Instance.gameLines[i].name;
                    tmpInstance.itemPrice.text = "$ " + GameManager.Instance.gameLines[i].GetPrice().ToString("F2");
                    tmpInstance.itemDesc.text = GameManager.Instance.gameLines[i].GetDescription("SHORT");
                    tmpInstance.category = categories;
                    tmpInstance.itemID = GameManager.Instance.gameLines[i].id;
                    tmpInstance.itemPriceValue = GameManager.Instance.gameLines[i].GetPrice();
                    tmpInstance.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" +
                                                 GameManager.Instance.gameLines[i].Level + "</size>";

                    Sprite logoBrand = GameManager.Instance.gameLines[i].GetLogoBrandImage();
                    if (logoBrand == null) {
                        tmpInstance.brandLogo.enabled = false;
                    }
                    else {
                        tmpInstance.brandLogo.sprite = logoBrand;
                    }

                    // Equip slots hold the line in their line member, and its ID is compared with
                    // this entry's id.
                    for (int j = 0; j < SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip.Count; j++) {
                        if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[j].line.ID ==
                            GameManager.Instance.gameLines[i].id
                            && tmpInstance.ownedImage.gameObject.activeSelf == false) {
                            tmpInstance.ownedImage.gameObject.SetActive(true);
                        }
                    }

                    // Inventory check against PlayerLines. As elsewhere, a match in either list
                    // shows the owned badge once.
                    for (int j = 0; j < SaveDataManager.Instance.GetCurrentPlayerData().PlayerLines.Count; j++) {
                        if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerLines[j].ID ==
                            GameManager.Instance.gameLines[i].id
                            && tmpInstance.ownedImage.gameObject.activeSelf == false) {
                            tmpInstance.ownedImage.gameObject.SetActive(true);
                        }
                    }

                    int saleoff = GameManager.Instance.gameLines[i].SaleOff;
                    if (saleoff > 0) {
                        tmpInstance.itemPriceOff.text = "-" + saleoff + "% off";
                    }
                    else {
                        tmpInstance.itemPriceOff.enabled = false;
                    }

                    groupCounter++;
                    if (groupCounter % 10 == 0)
                        yield return null;
                }

                break;

            case Categories.Floats:
                // Slider is the default, so an unlisted key lists slider floats. Six keys map to
                // float types, and "POLEFLOATS" is written as one word.
                GameManager.GameFloats.Type typeFloats = GameManager.GameFloats.Type.Slider;
                bool chestItemFloat = false;
                switch (sortName) {
                    case "ALL":
                        chestItemFloat = true;
                        break;
                    case "SLIDER":
                        typeFloats = GameManager.GameFloats.Type.Slider;
                        break;
                    case "WAGGLER":
                        typeFloats = GameManager.GameFloats.Type.Waggler;
                        break;
                    case "POLEFLOATS":
                        typeFloats = GameManager.GameFloats.Type.PoleFloats;
                        break;
                    case "SPORT":
                        typeFloats = GameManager.GameFloats.Type.Sport;
                        break;
                    case "BALL":
                        typeFloats = GameManager.GameFloats.Type.Ball;
                        break;
                    case "SINKER":
                        typeFloats = GameManager.GameFloats.Type.Sinker;
                        break;
                }

                // Same filter, on the floats table.
                for (var i = 0; i < GameManager.Instance.gameFloats.Length; i++) {
                    if (!GameManager.Instance.gameFloats[i].isInShop
                        || !(GameManager.Instance.gameFloats[i].type == typeFloats || chestItemFloat)
                        || !IsLevelAllowedInTournament(GameManager.Instance.gameFloats[i].Level))
                        continue;

                    ShopItem tmpInstance = Instantiate(ShopItemPrefab, ViewItemsContent).GetComponent<ShopItem>();
                    tmpInstance.itemImage.sprite = GameManager.Instance.gameFloats[i].GetIconImage();
                    tmpInstance.itemName.text = GameManager.Instance.gameFloats[i].name;
                    tmpInstance.itemPrice.text = "$ " + GameManager.Instance.gameFloats[i].GetPrice().ToString("F2");
                    tmpInstance.itemDesc.text = GameManager.Instance.gameFloats[i].GetDescription("SHORT");
                    tmpInstance.category = categories;
                    tmpInstance.itemID = GameManager.Instance.gameFloats[i].id;
                    tmpInstance.itemPriceValue = GameManager.Instance.gameFloats[i].GetPrice();
                    tmpInstance.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" +
                                                 GameManager.Instance.gameFloats[i].Level + "</size>";

                    Sprite logoBrand = GameManager.Instance.gameFloats[i].GetLogoBrandImage();
                    if (logoBrand == null) {
                        tmpInstance.brandLogo.enabled = false;
                    }
                    else {
                        tmpInstance.brandLogo.sprite = logoBrand;
                    }

                    // For floats the equip-slot member is named ffloat, and its ID is compared
                    // with the entry's id.
                    for (int j = 0; j < SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip.Count; j++) {
                        if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[j].ffloat.ID ==
                            GameManager.Instance.gameFloats[i].id
                            && tmpInstance.ownedImage.gameObject.activeSelf == false) {
                            tmpInstance.ownedImage.gameObject.SetActive(true);
                        }
                    }

                    for (int j = 0; j < SaveDataManager.Instance.GetCurrentPlayerData().PlayerFloats.Count; j++) {
                        if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerFloats[j].ID ==
                            GameManager.Instance.gameFloats[i].id
                            && tmpInstance.ownedImage.gameObject.activeSelf == false) {
                            tmpInstance.ownedImage.gameObject.SetActive(true);
                        }
                    }

                    int saleoff = GameManager.Instance.gameFloats[i].SaleOff;
                    if (saleoff > 0) {
                        tmpInstance.itemPriceOff.text = "-" + saleoff + "% off";
                    }
                    else {
                        tmpInstance.itemPriceOff.enabled = false;
                    }

                    groupCounter++;
                    if (groupCounter % 10 == 0)
                        yield return null;
                }

                break;

            case Categories.Leaders:
                // Mono is the default, so an unlisted key lists mono leaders. These leader keys
                // are separate from the "MONO" key handled in the Lines branch, since only one
                // branch runs per call.
                GameManager.GameLeaders.Type typeLeaders = GameManager.GameLeaders.Type.Mono;
                bool chestItemLeaders = false;
                switch (sortName) {
                    case "ALL":
                        chestItemLeaders = true;
                        break;
                    case "MONO":
                        typeLeaders = GameManager.GameLeaders.Type.Mono;
                        break;
                    case "STEEL":
                        typeLeaders = GameManager.GameLeaders.Type.Steel;
                        break;
                    case "TITANIUM":
                        typeLeaders = GameManager.GameLeaders.Type.Titanium;
                        break;
                    case "WIRE":
                        typeLeaders = GameManager.GameLeaders.Type.Wire;
                        break;
                }

                // Same filter, on the leaders table.
                for (var i = 0; i < GameManager.Instance.gameLeaders.Length; i++) {
                    if (!GameManager.Instance.gameLeaders[i].isInShop
                        || !(GameManager.Instance.gameLeaders[i].type == typeLeaders || chestItemLeaders)
                        || !IsLevelAllowedInTournament(GameManager.Instance.gameLeaders[i].Level))
                        continue;

                    ShopItem tmpInstance = Instantiate(ShopItemPrefab, ViewItemsContent).GetComponent<ShopItem>();
                    tmpInstance.itemImage.sprite = GameManager.Instance.gameLeaders[i].GetIconImage();
                    tmpInstance.itemName.text = GameManager.Instance.gameLeaders[i].name;
                    tmpInstance.itemPrice.text = "$ " + GameManager.Instance.gameLeaders[i].GetPrice().ToString("F2");
                    tmpInstance.itemDesc.text = GameManager.Instance.gameLeaders[i].GetDescription("SHORT");
                    tmpInstance.category = categories;
                    tmpInstance.itemID = GameManager.Instance.gameLeaders[i].id;
                    tmpInstance.itemPriceValue = GameManager.Instance.gameLeaders[i].GetPrice();
                    tmpInstance.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" +
                                                 GameManager.Instance.gameLeaders[i].Level + "</size>";

                    Sprite logoBrand = GameManager.Instance.gameLeaders[i].GetLogoBrandImage();
                    if (logoBrand == null) {
                        tmpInstance.brandLogo.enabled = false;
                    }
                    else {
                        tmpInstance.brandLogo.sprite = logoBrand;
                    }

                    // Equip slots hold the leader in their leader member.
                    for (int j = 0; j < SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip.Count; j++) {
                        if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[j].leader.ID ==
                            GameManager.Instance.gameLeaders[i].id
                            && tmpInstance.ownedImage.gameObject.activeSelf == false) {
                            tmpInstance.ownedImage.gameObject.SetActive(true);
                        }
                    }

                    for (int j = 0; j < SaveDataManager.Instance.GetCurrentPlayerData().PlayerLeaders.Count; j++) {
                        if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerLeaders[j].ID ==
                            GameManager.Instance.gameLeaders[i].id
                            && tmpInstance.ownedImage.gameObject.activeSelf == false) {
                            tmpInstance.ownedImage.gameObject.SetActive(true);
                        }
                    }

                    int saleoff = GameManager.Instance.gameLeaders[i].SaleOff;
                    if (saleoff > 0) {
                        tmpInstance.itemPriceOff.text = "-" + saleoff + "% off";
                    }
                    else {
                        tmpInstance.itemPriceOff.enabled = false;
                    }

                    groupCounter++;
                    if (groupCounter % 10 == 0)
                        yield return null;
                }

                break;

            case Categories.Feeders:
                // Feeder is the default. The key "SINKERS", plural, maps to Type.Sinker, while the
                // Floats branch uses "SINKER" for its own Sinker type. Each key only matches
                // within its own branch.
                GameManager.GameFeeders.Type typeFeeders = GameManager.GameFeeders.Type.Feeder;
                bool chestItemFeeders = false;
                switch (sortName) {
                    case "ALL":
                        chestItemFeeders = true;
                        break;
                    case "FEEDER":
                        typeFeeders = GameManager.GameFeeders.Type.Feeder;
                        break;
                    case "SINKERS":
                        typeFeeders = GameManager.GameFeeders.Type.Sinker;
                        break;
                }

                // Same filter, on the feeders table.
                for (var i = 0; i < GameManager.Instance.gameFeeders.Length; i++) {
                    if (!GameManager.Instance.gameFeeders[i].isInShop
                        || !(GameManager.Instance.gameFeeders[i].type == typeFeeders || chestItemFeeders)
                        || !IsLevelAllowedInTournament(GameManager.Instance.gameFeeders[i].Level))
                        continue;

                    ShopItem tmpInstance = Instantiate(ShopItemPrefab, ViewItemsContent).GetComponent<ShopItem>();
                    tmpInstance.itemImage.sprite = GameManager.Instance.gameFeeders[i].GetIconImage();
                    tmpInstance.itemName.text = GameManager.Instance.gameFeeders[i].name;
                    tmpInstance.itemPrice.text = "$ " + GameManager.Instance.gameFeeders[i].GetPrice().ToString("F2");
                    tmpInstance.itemDesc.text = GameManager.Instance.gameFeeders[i].GetDescription("SHORT");
                    tmpInstance.category = categories;
                    tmpInstance.itemID = GameManager.Instance.gameFeeders[i].id;
                    tmpInstance.itemPriceValue = GameManager.Instance.gameFeeders[i].GetPrice();
                    tmpInstance.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" +
                                                 GameManager.Instance.gameFeeders[i].Level + "</size>";

                    Sprite logoBrand = GameManager.Instance.gameFeeders[i].GetLogoBrandImage();
                    if (logoBrand == null) {
                        tmpInstance.brandLogo.enabled = false;
                    }
                    else {
                        tmpInstance.brandLogo.sprite = logoBrand;
                    }

                    // Equip slots hold this item in their feeder member, and the inventory check
                    // below uses PlayerFeeders.
                    for (int j = 0; j < SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip.Count; j++) {
                        if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[j].feeder.ID ==
                            GameManager.Instance.gameFeeders[i].id
                            && tmpInstance.ownedImage.gameObject.activeSelf == false) {
                            tmpInstance.ownedImage.gameObject.SetActive(true);
                        }
                    }

                    for (int j = 0; j < SaveDataManager.Instance.GetCurrentPlayerData().PlayerFeeders.Count; j++) {
                        if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerFeeders[j].ID ==
                            GameManager.Instance.gameFeeders[i].id
                            && tmpInstance.ownedImage.gameObject.activeSelf == false) {
                            tmpInstance.ownedImage.gameObject.SetActive(true);
                        }
                    }

                    int saleoff = GameManager.Instance.gameFeeders[i].SaleOff;
                    if (saleoff > 0) {
                        tmpInstance.itemPriceOff.text = "-" + saleoff + "% off";
                    }
                    else {
                        tmpInstance.itemPriceOff.enabled = false;
                    }

                    groupCounter++;
                    if (groupCounter % 10 == 0)
                        yield return null;
                }

                break;

            case Categories.Hooks:
                // Aberdeen is the default and the "ABERDEEN" mapping. Eight keys are listed, and
                // an unlisted one lists Aberdeen hooks.
                GameManager.GameHooks.Type typeHooks = GameManager.GameHooks.Type.Aberdeen;
                bool chestItemHooks = false;
                switch (sortName) {
                    case "ALL":
                        chestItemHooks = true;
                        break;
                    case "ABERDEEN":
                        typeHooks = GameManager.GameHooks.Type.Aberdeen;
                        break;
                    case "BAIT":
                        typeHooks = GameManager.GameHooks.Type.Bait;
                        break;
                    case "CIRCLE":
                        typeHooks = GameManager.GameHooks.Type.Circle;
                        break;
                    case "OCTOPUS":
                        typeHooks = GameManager.GameHooks.Type.Octopus;
                        break;
                    case "TREBLE":
                        typeHooks = GameManager.GameHooks.Type.Treble;
                        break;
                    case "CARP":
                        typeHooks = GameManager.GameHooks.Type.Carp;
                        break;
                    case "LIVEBAIT":
                        typeHooks = GameManager.GameHooks.Type.LiveBait;
                        break;
                    case "WIDEGAP":
                        typeHooks = GameManager.GameHooks.Type.WideGap;
                        break;
                }

                // Same filter, on the hooks table.
                for (var i = 0; i < GameManager.Instance.gameHooks.Length; i++) {
                    if (!GameManager.Instance.gameHooks[i].isInShop
                        || !(GameManager.Instance.gameHooks[i].type == typeHooks || chestItemHooks)
                        || !IsLevelAllowedInTournament(GameManager.Instance.gameHooks[i].Level))
                        continue;

                    ShopItem tmpInstance = Instantiate(ShopItemPrefab, ViewItemsContent).GetComponent<ShopItem>();
                    tmpInstance.itemImage.sprite = GameManager.Instance.gameHooks[i].GetIconImage();
                    // Hooks take their display name from GetName() rather than the name field.
                    tmpInstance.itemName.text = GameManager.Instance.gameHooks[i].GetName();
                    tmpInstance.itemPrice.text = "$ " + GameManager.Instance.gameHooks[i].GetPrice().ToString("F2");
                    tmpInstance.itemDesc.text = GameManager.Instance.gameHooks[i].GetDescription("SHORT");
                    tmpInstance.category = categories;
                    tmpInstance.itemID = GameManager.Instance.gameHooks[i].id;
                    tmpInstance.itemPriceValue = GameManager.Instance.gameHooks[i].GetPrice();
                    tmpInstance.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" +
                                                 GameManager.Instance.gameHooks[i].Level + "</size>";

                    Sprite logoBrand = GameManager.Instance.gameHooks[i].GetLogoBrandImage();
                    if (logoBrand == null) {
                        tmpInstance.brandLogo.enabled = false;
                    }
                    else {
                        tmpInstance.brandLogo.sprite = logoBrand;
                    }

                    // Equip slots hold the hook in their hook member, and the inventory loop below
                    // uses PlayerHooks.
                    for (int j = 0; j < SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip.Count; j++) {
                        if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[j].hook.ID ==
                            GameManager.Instance.gameHooks[i].id
                            && tmpInstance.ownedImage.gameObject.activeSelf == false) {
                            tmpInstance.ownedImage.gameObject.SetActive(true);
                        }
                    }

                    for (int j = 0; j < SaveDataManager.Instance.GetCurrentPlayerData().PlayerHooks.Count; j++) {
                        if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerHooks[j].ID ==
                            GameManager.Instance.gameHooks[i].id
                            && tmpInstance.ownedImage.gameObject.activeSelf == false) {
                            tmpInstance.ownedImage.gameObject.SetActive(true);
                        }
                    }

                    int saleoff = GameManager.Instance.gameHooks[i].SaleOff;
                    if (saleoff > 0) {
                        tmpInstance.itemPriceOff.text = "-" + saleoff + "% off";
                    }
                    else {
                        tmpInstance.itemPriceOff.enabled = false;
                    }

                    groupCounter++;
                    if (groupCounter % 10 == 0)
                        yield return null;
                }

                break;

            case Categories.Lures:
                // Lures come from the gameBaits table, not a table of their own. None is both the
                // default and the "NONE" mapping, so an unlisted key lists only entries whose
                // typeOfLure is None.
                GameManager.GameBaits.TypeLure typeLures = GameManager.GameBaits.TypeLure.None;
                bool chestItemLures = false;
                switch (sortName) {
                    case "ALL":
                        chestItemLures = true;
                        break;
                    case "SPOONS":
                        typeLures = GameManager.GameBaits.TypeLure.Spoons;
                        break;
                    case "SPINNERS":
                        typeLures = GameManager.GameBaits.TypeLure.Spinners;
                        break;
                    case "SOFTBAITS":
                        typeLures = GameManager.GameBaits.TypeLure.Softbaits;
                        break;
                    case "MINNOWS":
                        typeLures = GameManager.GameBaits.TypeLure.Minnows;
                        break;
                    case "TOPWATERS":
                        typeLures = GameManager.GameBaits.TypeLure.TopWaters;
                        break;
                    case "FROGS":
                        typeLures = GameManager.GameBaits.TypeLure.Frogs;
                        break;
                    case "CRANKBAITS":
                        typeLures = GameManager.GameBaits.TypeLure.Crankbaits;
                        break;
                    case "SPINNERBAITS":
                        typeLures = GameManager.GameBaits.TypeLure.SpinnersBait;
                        break;
                    case "NONE":
                        typeLures = GameManager.GameBaits.TypeLure.None;
                        break;
                }

                for (var i = 0; i < GameManager.Instance.gameBaits.Length; i++) {
                    // Here the type test is split in two. type must be Spinning in every mode, and
                    // "ALL" waives only the typeOfLure test. "ALL" therefore lists every Spinning
                    // bait in the shop with an allowed level, and never a bait of another type.
                    if (!GameManager.Instance.gameBaits[i].isInShop
                        || GameManager.Instance.gameBaits[i].type != GameManager.GameBaits.Type.Spinning
                        || !IsLevelAllowedInTournament(GameManager.Instance.gameBaits[i].Level)
                        || (!chestItemLures && GameManager.Instance.gameBaits[i].typeOfLure != typeLures))
                        continue;

                    ShopItem tmpInstance = Instantiate(ShopItemPrefab, ViewItemsContent).GetComponent<ShopItem>();
                    tmpInstance.itemImage.sprite = GameManager.Instance.gameBaits[i].GetIconImage();
                    tmpInstance.itemName.text = GameManager.Instance.gameBaits[i].GetName();
                    tmpInstance.itemPrice.text = "$ " + GameManager.Instance.gameBaits[i].GetPrice().ToString("F2");
                    tmpInstance.itemDesc.text = GameManager.Instance.gameBaits[i].GetDescription("SHORT");
                    tmpInstance.category = categories;
                    tmpInstance.itemID = GameManager.Instance.gameBaits[i].id;
                    tmpInstance.itemPriceValue = GameManager.Instance.gameBaits[i].GetPrice();
                    tmpInstance.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" +
                                                 GameManager.Instance.gameBaits[i].Level + "</size>";

                    Sprite logoBrand = GameManager.Instance.gameBaits[i].GetLogoBrandImage();
                    if (logoBrand == null) {
                        tmpInstance.brandLogo.enabled = false;
                    }
                    else {
                        tmpInstance.brandLogo.sprite = logoBrand;
                    }

                    // Ownership uses the bait member of each equip slot and the PlayerBaits list.
                    // The Baits branch uses the same two sources.
                    for (int j = 0; j < SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip.Count; j++) {
                        if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[j].bait.ID ==
                            GameManager.Instance.gameBaits[i].id
                            && tmpInstance.ownedImage.gameObject.activeSelf == false) {
                            tmpInstance.ownedImage.gameObject.SetActive(true);
                        }
                    }

                    for (int j = 0; j < SaveDataManager.Instance.GetCurrentPlayerData().PlayerBaits.Count; j++) {
                        if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerBaits[j].ID ==
                            GameManager.Instance.gameBaits[i].id
                            && tmpInstance.ownedImage.gameObject.activeSelf == false) {
                            tmpInstance.ownedImage.gameObject.SetActive(true);
                        }
                    }

                    int saleoff = GameManager.Instance.gameBaits[i].SaleOff;
                    if (saleoff > 0) {
                        tmpInstance.itemPriceOff.text = "-" + saleoff + "% off";
                    }
                    else {
                        tmpInstance.itemPriceOff.enabled = false;
                    }

                    groupCounter++;
                    if (groupCounter % 10 == 0)
                        yield return null;
                }

                break;

            case Categories.Baits:
                // Also reads gameBaits. Only "NATURAL" and "LIVE" are mapped; an unlisted key
                // keeps TypeBait.None and lists only Natural entries whose typeOfBait is None.
                GameManager.GameBaits.TypeBait typeBaits = GameManager.GameBaits.TypeBait.None;
                bool chestItemBaits = false;
                switch (sortName) {
                    case "ALL":
                        chestItemBaits = true;
                        break;
                    case "NATURAL":
                        typeBaits = GameManager.GameBaits.TypeBait.Natural;
                        break;
                    case "LIVE":
                        typeBaits = GameManager.GameBaits.TypeBait.Live;
                        break;
                }

                for (var i = 0; i < GameManager.Instance.gameBaits.Length; i++) {
                    // Only entries of type Natural pass, so an entry shows in at most one of Lures
                    // and Baits.
                    if (!GameManager.Instance.gameBaits[i].isInShop
                        || GameManager.Instance.gameBaits[i].type != GameManager.GameBaits.Type.Natural
                        || !IsLevelAllowedInTournament(GameManager.Instance.gameBaits[i].Level)
                        || (!chestItemBaits && GameManager.Instance.gameBaits[i].typeOfBait != typeBaits))
                        continue;

                    ShopItem tmpInstance = Instantiate(ShopItemPrefab, ViewItemsContent).GetComponent<ShopItem>();
                    tmpInstance.itemImage.sprite = GameManager.Instance.gameBaits[i].GetIconImage();
                    tmpInstance.itemName.text = GameManager.Instance.gameBaits[i].GetName();
                    tmpInstance.itemPrice.text = "$ " + GameManager.Instance.gameBaits[i].GetPrice().ToString("F2");
                    tmpInstance.itemDesc.text = GameManager.Instance.gameBaits[i].GetDescription("SHORT");
                    tmpInstance.category = categories;
                    tmpInstance.itemID = GameManager.Instance.gameBaits[i].id;
                    tmpInstance.itemPriceValue = GameManager.Instance.gameBaits[i].GetPrice();
                    tmpInstance.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" +
                                                 GameManager.Instance.gameBaits[i].Level + "</size>";

                    Sprite logoBrand = GameManager.Instance.gameBaits[i].GetLogoBrandImage();
                    if (logoBrand == null) {
                        tmpInstance.brandLogo.enabled = false;
                    }
                    else {
                        tmpInstance.brandLogo.sprite = logoBrand;
                    }

                    // Same bait member and PlayerBaits list as the Lures branch, so an id owned or
                    // equipped there is marked here too.
                    for (int j = 0; j < SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip.Count; j++) {
                        if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[j].bait.ID ==
                            GameManager.Instance.gameBaits[i].id
                            && tmpInstance.ownedImage.gameObject.activeSelf == false) {
                            tmpInstance.ownedImage.gameObject.SetActive(true);
                        }
                    }

                    for (int j = 0; j < SaveDataManager.Instance.GetCurrentPlayerData().PlayerBaits.Count; j++) {
                        if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerBaits[j].ID ==
                            GameManager.Instance.gameBaits[i].id
                            && tmpInstance.ownedImage.gameObject.activeSelf == false) {
                            tmpInstance.ownedImage.gameObject.SetActive(true);
                        }
                    }

                    int saleoff = GameManager.Instance.gameBaits[i].SaleOff;
                    if (saleoff > 0) {
                        tmpInstance.itemPriceOff.text = "-" + saleoff + "% off";
                    }
                    else {
                        tmpInstance.itemPriceOff.enabled = false;
                    }

                    groupCounter++;
                    if (groupCounter % 10 == 0)
                        yield return null;
                }

                break;

            case Categories.Weights:
                // Ball is the default, so a key not listed here lists ball weights, the same as
                // "BALL".
                GameManager.GameWeights.Type typeWeights = GameManager.GameWeights.Type.Ball;
                bool chestItemWeights = false;
                switch (sortName) {
                    case "ALL":
                        chestItemWeights = true;
                        break;
                    case "TEARDROP":
                        typeWeights = GameManager.GameWeights.Type.Teardrop;
                        break;
                    case "BALL":
                        typeWeights = GameManager.GameWeights.Type.Ball;
                        break;
                    case "OLIVE":
                        typeWeights = GameManager.GameWeights.Type.Olive;
                        break;
                }

                // Same filter, on the weights table.
                for (var i = 0; i < GameManager.Instance.gameWeights.Length; i++) {
                    if (!GameManager.Instance.gameWeights[i].isInShop
                        || !(GameManager.Instance.gameWeights[i].type == typeWeights || chestItemWeights)
                        || !IsLevelAllowedInTournament(GameManager.Instance.gameWeights[i].Level))
                        continue;

                    ShopItem tmpInstance = Instantiate(ShopItemPrefab, ViewItemsContent).GetComponent<ShopItem>();
                    tmpInstance.itemImage.sprite = GameManager.Instance.gameWeights[i].GetIconImage();
                    tmpInstance.itemName.text = GameManager.Instance.gameWeights[i].GetName();
                    tmpInstance.itemPrice.text = "$ " + GameManager.Instance.gameWeights[i].GetPrice().ToString("F2");
                    tmpInstance.itemDesc.text = GameManager.Instance.gameWeights[i].GetDescription("SHORT");
                    tmpInstance.category = categories;
                    tmpInstance.itemID = GameManager.Instance.gameWeights[i].id;
                    tmpInstance.itemPriceValue = GameManager.Instance.gameWeights[i].GetPrice();
                    tmpInstance.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" +
                                                 GameManager.Instance.gameWeights[i].Level + "</size>";

                    Sprite logoBrand = GameManager.Instance.gameWeights[i].GetLogoBrandImage();
                    if (logoBrand == null) {
                        tmpInstance.brandLogo.enabled = false;
                    }
                    else {
                        tmpInstance.brandLogo.sprite = logoBrand;
                    }

                    // Equip slots hold the weight in their weight member, and the inventory check
                    // below uses PlayerWeights.
                    for (int j = 0; j < SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip.Count; j++) {
                        if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[j].weight.ID ==
                            GameManager.Instance.gameWeights[i].id
                            && tmpInstance.ownedImage.gameObject.activeSelf == false) {
                            tmpInstance.ownedImage.gameObject.SetActive(true);
                        }
                    }

                    for (int j = 0; j < SaveDataManager.Instance.GetCurrentPlayerData().PlayerWeights.Count; j++) {
                        if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerWeights[j].ID ==
                            GameManager.Instance.gameWeights[i].id
                            && tmpInstance.ownedImage.gameObject.activeSelf == false) {
                            tmpInstance.ownedImage.gameObject.SetActive(true);
                        }
                    }

                    int saleoff = GameManager.Instance.gameWeights[i].SaleOff;
                    if (saleoff > 0) {
                        tmpInstance.itemPriceOff.text = "-" + saleoff + "% off";
                    }
                    else {
                        tmpInstance.itemPriceOff.enabled = false;
                    }

                    groupCounter++;
                    if (groupCounter % 10 == 0)
                        yield return null;
                }

                break;

            case Categories.Accesories:
                // RodSupport is the default and the "ROD_SUPPORT" mapping. "BITE_SIGNALIZERS" maps
                // to Type.Signalizers.
                GameManager.GameAccesories.Type typeAccesories = GameManager.GameAccesories.Type.RodSupport;
                bool chestItemAccesories = false;
                switch (sortName) {
                    case "ALL":
                        chestItemAccesories = true;
                        break;
                    case "ROD_SUPPORT":
                        typeAccesories = GameManager.GameAccesories.Type.RodSupport;
                        break;
                    case "BITE_SIGNALIZERS":
                        typeAccesories = GameManager.GameAccesories.Type.Signalizers;
                        break;
                    case "SLINGSHOTS":
                        typeAccesories = GameManager.GameAccesories.Type.Slingshots;
                        break;
                }

                // Same filter, on the accessories table.
                for (var i = 0; i < GameManager.Instance.gameAccesories.Length; i++) {
                    if (!GameManager.Instance.gameAccesories[i].isInShop
                        || !(GameManager.Instance.gameAccesories[i].type == typeAccesories || chestItemAccesories)
                        || !IsLevelAllowedInTournament(GameManager.Instance.gameAccesories[i].Level))
                        continue;

                    ShopItem tmpInstance = Instantiate(ShopItemPrefab, ViewItemsContent).GetComponent<ShopItem>();
                    tmpInstance.itemImage.sprite = GameManager.Instance.gameAccesories[i].GetIconImage();
                    tmpInstance.itemName.text = GameManager.Instance.gameAccesories[i].GetName();
                    tmpInstance.itemPrice.text = "$ " + GameManager.Instance.gameAccesories[i].GetPrice().ToString("F2");
                    tmpInstance.itemDesc.text = GameManager.Instance.gameAccesories[i].GetDescription("SHORT");
                    tmpInstance.category = categories;
                    tmpInstance.itemID = GameManager.Instance.gameAccesories[i].id;
                    tmpInstance.itemPriceValue = GameManager.Instance.gameAccesories[i].GetPrice();
                    tmpInstance.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" +
                                                 GameManager.Instance.gameAccesories[i].Level + "</size>";

                    Sprite logoBrand = GameManager.Instance.gameAccesories[i].GetLogoBrandImage();
                    if (logoBrand == null) {
                        tmpInstance.brandLogo.enabled = false;
                    }
                    else {
                        tmpInstance.brandLogo.sprite = logoBrand;
                    }

                    // Accessories are checked only against PlayerAccessories, with no equip-slot
                    // pass. An accessory shows the owned badge only when it is in that list.
                    for (int j = 0; j < SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories.Count; j++) {
                        if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[j].ID ==
                            GameManager.Instance.gameAccesories[i].id
                            && tmpInstance.ownedImage.gameObject.activeSelf == false) {
                            tmpInstance.ownedImage.gameObject.SetActive(true);
                        }
                    }

                    int saleoff = GameManager.Instance.gameAccesories[i].SaleOff;
                    if (saleoff > 0) {
                        tmpInstance.itemPriceOff.text = "-" + saleoff + "% off";
                    }
                    else {
                        tmpInstance.itemPriceOff.enabled = false;
                    }

                    // With the every-tenth pause, 12 shown accessories are built as 10 in one
                    // frame and 2 in the next.
                    groupCounter++;
                    if (groupCounter % 10 == 0)
                        yield return null;
                }

                break;

            case Categories.Basket:

                // Called as a plain method, not yielded on, so this coroutine adds no frame pauses
                // of its own in this branch.
                ShowBasketItems();
                break;

            case Categories.Homepage:

                // sortName is used as a section key. "ALL" runs all three sections, "PROMOTE",
                // "PACKAGES" and "SETS" each run one, and any other key adds nothing.
                switch (sortName) {
                    case "ALL":
                        // Called in this order: packages, then sets, then promotions. Each is a
                        // plain call, so none is waited on across frames.
                        ShowPackages();
                        ShowSetsPackages();
                        ShowPromotionItems();
                    break;
                    case "PROMOTE":
                        ShowPromotionItems();
                    break;
                    case "PACKAGES":
                        ShowPackages();
                    break;
                    case "SETS":
                        ShowSetsPackages();
                    break;
                }

                break;
        }

        // Runs after the last tile of this call is created, with the same key as the first call.
        BuildUpperLinks(sortName);
        // This result is used without a check, so the build relies on a BottomBar being present
        // when it finishes.
        BottomBar findBottomBar = FindObjectOfType<BottomBar>();
        // Hides the panel shown at the start, which stayed on through every yielded frame before
        // this point.
        findBottomBar.LoadingStuffPanel.SetActive(false);

        // Runs once per call, after the switch and all its yields, with the dropdown's current
        // index.
        SortFilter(sortDropdown.value);
    }
}

/*
 * Tests the shop, fishing licences and DLC map locks by building each scene's objects in code,
 * stepping the frame loop so their startup runs, calling the same methods the UI buttons call, and
 * then checking the current profile's cash, inventory and basket. Every test first boots the game
 * with GameBoot.Start, and most also pick profile slot 0 through StartWithProfile before any scene
 * is built. Results are read through Player and Owned, which look at the save data each time they
 * are called. The player's starting cash is 200, and the worked prices below rely on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SceneContent;
using ItemType = GameManager.ItemType;

public class ShopTests
{
    /// <summary>
    /// The profile is fetched again on every access, so a test that changes the chosen slot or the
    /// game mode sees the change at once.
    /// </summary>
    static SaveDataManager.SavePlayerDataClass Player => Singleton<SaveDataManager>.Instance.GetCurrentPlayerData();

    /// <summary>A fresh start with the first profile slot chosen, as the profile menu does.</summary>
    static void StartWithProfile()
    {
        GameBoot.Start();
        // Player reads whichever profile is current, so the slot has to be chosen before the game
        // mode is set through Player on the next line.
        GameManager.Instance._playerData.currentPlayerProfileIndex = 0;
        Player.GameMode = GameManager.PlayerData.CPlayer.GameMode.Normal;
    }

    /// <summary>How many of a catalogue item the player holds.</summary>
    static int Owned(ItemType type, int id)
    {
        var p = Player;
        // Each inventory list is turned into (id, amount) pairs so that one query can serve all
        // seven item types; any other type throws.
        IEnumerable<(int id, int amount)> items = type switch
        {
            ItemType.Rod => p.PlayerRods.Select(i => (i.ID, i.amount)),
            ItemType.Reel => p.PlayerReels.Select(i => (i.ID, i.amount)),
            ItemType.Line => p.PlayerLines.Select(i => (i.ID, i.amount)),
            ItemType.Float => p.PlayerFloats.Select(i => (i.ID, i.amount)),
            ItemType.Hook => p.PlayerHooks.Select(i => (i.ID, i.amount)),
            ItemType.Bait => p.PlayerBaits.Select(i => (i.ID, i.amount)),
            ItemType.Weight => p.PlayerWeights.Select(i => (i.ID, i.amount)),
            _ => throw new ArgumentException(type.ToString()),
        };
        // Every entry with the id is added up, so several stacks of one item count together, and
        // an item the player lacks gives 0.
        return items.Where(i => i.id == id).Sum(i => i.amount);
    }

    // ---- The scene content the jobs need: the shop's canvas and prefabs, the map menu, the DLC map buttons ----

    /// <summary>The shop scene: the manager wired to its panels and prefabs; its Start runs.</summary>
    static ShopManager OpenShop()
    {
        var prefabs = new GameObject("ShopPrefabs");
        // Components added under an inactive root do not wake up, so the templates keep their
        // startup for the copies the shop makes later.
        prefabs.SetActive(false); // the templates stay asleep, their copies wake
        var card = Wire(Child(prefabs.transform, "ShopItem", typeof(ShopItem)).GetComponent<ShopItem>());

        var quickPage = Child(prefabs.transform, "QuickItemPage", typeof(ShopOfferPage)).GetComponent<ShopOfferPage>();
        // Two label slots and two value slots are built for the item stats shown on the quick item
        // page.
        quickPage.itemStatsLabels = new[] { 0, 1 }.Select(i => Child(quickPage, "Labels" + i, typeof(Text)).GetComponent<Text>()).ToArray();
        quickPage.itemStatsValues = new[] { 0, 1 }.Select(i => Child(quickPage, "Values" + i, typeof(Text)).GetComponent<Text>()).ToArray();

        var shop = new GameObject("Shop", typeof(Canvas)).AddComponent<ShopManager>();
        // Single items and packages are drawn from the same card template.
        shop.ShopItemPrefab = shop.ShopPackagePrefab = card.gameObject;
        shop.ShopPackagePagePrefab = Wire(Child(prefabs.transform, "PackagePage", typeof(ShopPackagePage)).GetComponent<ShopPackagePage>()).gameObject;
        shop.ShopQuickItemPagePrefab = Wire(quickPage).gameObject;
        shop.UpperLinkPrefab = Wire(Child(prefabs.transform, "UpperLink", typeof(UpperLink)).GetComponent<UpperLink>()).gameObject;
        shop.BasketItemPrefab = Wire(Child(prefabs.transform, "BasketItem", typeof(BasketItem)).GetComponent<BasketItem>()).gameObject;
        // Fifteen category buttons, each with a Text and a HoverText, are built to match the
        // fifteen sub-category panels below.
        shop.CategoriesButton = Enumerable.Range(0, 15).Select(i => Child(shop, "Category" + i, typeof(Text), typeof(HoverText)).transform).ToArray();
        var header = Child(shop, "PlayerHeader");
        header.SetActive(false); // the player header (another screen's job) stays asleep: the shop hides it at Start outside play
        shop.playerHeader = header.AddComponent<PlayerHeader>();
        shop.UpperBasketCounter = Child(shop, "BasketCounter");
        Child(shop.UpperBasketCounter.transform, "Count", typeof(Text));
        shop.SubCategoriesParent = Enumerable.Range(0, 15).Select(i => Child(shop, "SubCategories" + i).transform).ToArray();
        // All panels start hidden, and ShowCategoryAndSubCategory reveals the one that is chosen.
        foreach (var panel in shop.SubCategoriesParent) panel.gameObject.SetActive(false);
        foreach (var sort in new[] { "PACKAGES", "SETS" })
        {
            // The links go under panel 0, the Homepage panel, and are named after their sort so
            // HomepageCards can find them by name.
            var link = Child(shop.SubCategoriesParent[0], sort, typeof(Text), typeof(subCategoryShop)).GetComponent<subCategoryShop>();
            link.sortingName = sort;
            link.category = ShopManager.Categories.Homepage;
        }
        shop.myBasketInfo = Wire(Child(shop, "MyBasket", typeof(MyBasketInfo)).GetComponent<MyBasketInfo>());
        Wire(shop).sortDropdown.AddOptions(new List<string> { "level", "name", "price" });
        // One frame lets the shop's Start run against the wiring above.
        FrameLoop.Step();
        return shop;
    }

    /// <summary>Types into the search field (its change event runs the search); gives the first card listed.</summary>
    static ShopItem Search(ShopManager shop, string text)
    {
        shop.searchField.text = text;
        // The live search is called directly after the text is set, and the next frame lets the
        // listed cards appear.
        shop.SearchLiveTime();
        FrameLoop.Step();
        return shop.ViewItemsContent.GetComponentInChildren<ShopItem>();
    }

    /// <summary>Clicks the Homepage category, then its PACKAGES or SETS link; gives the cards listed (in id order).</summary>
    static ShopItem[] HomepageCards(ShopManager shop, string sort)
    {
        shop.ShowCategoryAndSubCategory((int)ShopManager.Categories.Homepage);
        FrameLoop.Step();
        // The link's click handler is called with no pointer data, as a plain click.
        shop.SubCategoriesParent[0].Find(sort).GetComponent<subCategoryShop>().OnPointerClick(null);
        FrameLoop.Step();
        // Cards from an earlier listing may still be under the content, so only those tagged with
        // the Homepage category are kept.
        return shop.ViewItemsContent.GetComponentsInChildren<ShopItem>().Where(c => c.category == ShopManager.Categories.Homepage).ToArray();
    }

    // ---- The shop ----

    [Fact]
    public void OpeningACategoryListsItsItems()
    {
        StartWithProfile();
        var shop = OpenShop();

        shop.ShowCategoryAndSubCategory((int)ShopManager.Categories.Rods);
        FrameLoop.Run(5);

        // Both sides are put in id order, so the check ignores the order the shop lists cards in.
        var listed = shop.ViewItemsContent.GetComponentsInChildren<ShopItem>().Select(c => c.itemID).OrderBy(id => id);
        Assert.Equal(GameManager.Instance.gameRods.Where(r => r.isInShop).Select(r => r.id).OrderBy(id => id), listed);
    }

    [Fact]
    public void BuyingAnItemPaysItsSalePriceAndPutsItInTheInventory()
    {
        StartWithProfile();
        // The card shows the sale price: 60 less 10% is 54.
        var card = Search(OpenShop(), "Spinning rod 1"); // 60, 10% off
        Assert.Equal(("$ 54.00", "-10% off"), (card.itemPrice.text, card.itemPriceOff.text));

        card.BuyItemOneByButton();

        // The 54 shown on the card is the amount paid: 200 − 54 = 146.
        Assert.Equal(146f, Player.PlayerCash);
        var rod = Assert.Single(Player.PlayerRods);
        Assert.Equal((1, 1, 54f), (rod.ID, rod.amount, rod.buyPrice));
    }

    /// <summary>
    /// The skill takes its share off the sale price, not the list price: 54 × 0.95 = 51.3 and 54 ×
    /// 0.9 = 48.6.
    /// </summary>
    [Theory]
    [InlineData(GameManager.Skills.merchant_5p, 51.3f)]
    [InlineData(GameManager.Skills.merchant_10p, 48.6f)]
    public void MerchantSkillTakesItsShareOffTheSalePrice(GameManager.Skills skill, float price)
    {
        StartWithProfile();
        Player.PlayerSkills.Add(new GameManager.PlayerData.CSkills { skill = skill, isBuyed = true });
        Search(OpenShop(), "Spinning rod 1").BuyItemOneByButton(); // 54 after the sale

        // The cash is compared to two decimal places, since the float results of the percentage
        // may not be exact.
        Assert.Equal(200f - price, Player.PlayerCash, 2);
    }

    [Theory]
    [InlineData("Float rod 1", 39.99f, false)]    // 40: a cent short
    [InlineData("Braided line 1", 200f, false)]   // level 3 needed, the player has 1
    [InlineData("Float rod 1", 40f, true)]        // exactly the price
    public void CardSellsOnlyWhatThePlayerCanPayForAtHisLevel(string item, float cash, bool sells)
    {
        StartWithProfile();
        Player.PlayerCash = cash;
        var card = Search(OpenShop(), item);

        // Both the buy button and the basket button follow the same check of cash and level.
        Assert.Equal(sells, card.buyButton.interactable);
        Assert.Equal(sells, card.addToBasketButton.interactable);
        if (!sells) return;
        card.BuyItemOneByButton();
        Assert.Equal(0f, Player.PlayerCash);
        Assert.Equal(1, Owned(ItemType.Rod, 0));
        // With the cash at exactly 0 after the purchase, the same card stops selling.
        Assert.False(card.buyButton.interactable); // nothing left to pay with
    }

    [Fact]
    public void SandboxSellsEverythingForNothing()
    {
        StartWithProfile();
        Player.GameMode = GameManager.PlayerData.CPlayer.GameMode.Sandbox;
        // The rod costs 450 and needs level 5, both beyond a new profile, so an enabled button and
        // untouched cash show that sandbox mode lifts both limits.
        var card = Search(OpenShop(), "Spinning rod 2"); // 450, level 5

        Assert.True(card.buyButton.interactable);
        card.BuyItemOneByButton();
        Assert.Equal(200f, Player.PlayerCash);
        Assert.Equal(1, Owned(ItemType.Rod, 2));
    }

    [Theory]
    [InlineData("PACKAGES", 0)] // Lure pack 1: 45, two of one lure and one of another
    [InlineData("SETS", 1)]     // Spinning set 1: 100, rod, reel, line and lure
    public void BuyingAPackageOrSetPaysItsPriceAndGivesEveryItemInIt(string sort, int id)
    {
        StartWithProfile();
        var shop = OpenShop();
        // Clicking the card opens the pack's page under the item content, and the next frame
        // builds it.
        HomepageCards(shop, sort)[id].OnPointerClick(null); // opens its page
        FrameLoop.Step();
        var page = shop.ViewItemsContent.GetComponentInChildren<ShopPackagePage>();
        Assert.True(page.buyButton.interactable);

        page.BuyItemOneByButton();

        var pack = sort == "SETS" ? GameManager.Instance.gameSets[id] : GameManager.Instance.gamePackages[id];
        Assert.Equal(200f - pack.GetPrice(), Player.PlayerCash);
        foreach (var entry in pack.itemsPackage)
            Assert.Equal(entry.itemAmount * GameManager.Instance.GetGameItemAmount(entry.itemType, entry.itemId), Owned(entry.itemType, entry.itemId));
    }

    [Fact]
    public void BasketGathersCardsAndBuyAllPaysForThemAll()
    {
        StartWithProfile();
        var shop = OpenShop();
        var rod = Search(shop, "Float rod 1"); // 40
        rod.AddToBasket();
        rod.AddToBasket();
        HomepageCards(shop, "SETS")[0].AddToBasket(); // Float set 1: 80, holds the same rod

        // Two rods at 40 plus the set at 80 make 160. The basket counts three units of which one
        // is a set, while the header shows 2, one for the rod entry and one for the set entry.
        Assert.Equal(("3", "1", "$ 160"), (shop.myBasketInfo.amountInBasket.text, shop.myBasketInfo.amountFishingSets.text, shop.myBasketInfo.totalPrice.text));
        Assert.Equal("2", shop.UpperBasketCounter.GetComponentInChildren<Text>().text);
        Assert.True(shop.myBasketInfo.BuyAllButton.interactable);

        shop.BuyAllFromBasket();

        // 200 − 160 = 40; the set's rod joins the two bought rods to make three, and its reel is
        // the only reel owned.
        Assert.Equal(40f, Player.PlayerCash);
        Assert.Equal(3, Owned(ItemType.Rod, 0));
        Assert.Equal(1, Owned(ItemType.Reel, 0));
        Assert.Empty(Player.PlayerShopBasket.basketItems);
        Assert.False(shop.myBasketInfo.BuyAllButton.gameObject.activeSelf);
    }

    [Fact]
    public void BasketRowsAndBuyAllPayForTheAmountsOfGearAndPackages()
    {
        StartWithProfile();
        Player.PlayerCash = 500f;
        var shop = OpenShop();
        var pack = HomepageCards(shop, "PACKAGES")[0]; // Lure pack 1: 45
        pack.AddToBasket();
        pack.AddToBasket();
        var waggler = Search(shop, "Waggler 1"); // 5
        for (int i = 0; i < 3; i++) waggler.AddToBasket();
        // The set shares id 0 with the pack, so the basket has to keep them apart by kind, and the
        // rows below show that it does.
        HomepageCards(shop, "SETS")[0].AddToBasket(); // Float set 1: 80, the same id as the pack
        shop.ShowBasket();
        FrameLoop.Step();
        var rows = shop.ViewItemsContent.GetComponentsInChildren<BasketItem>();
        // Rows keep the order things were added in, and each row's price is its amount times the
        // unit price: 2 × 45 = 90, 3 × 5 = 15, 1 × 80 = 80.
        Assert.Equal(new[] { ("$ 90", 2), ("$ 15", 3), ("$ 80", 1) }, rows.Select(r => (r.itemPrice.text, r.amount)));
        Assert.Equal(("2", "1"), (shop.myBasketInfo.amountFishingPackages.text, shop.myBasketInfo.amountFishingSets.text));

        rows[1].BuyItemOneByButton();
        // Buying one row pays only for that row: 500 − 15 = 485 for three floats.
        Assert.Equal((485f, 3), (Player.PlayerCash, Owned(ItemType.Float, 0)));
        rows[0].BuyItemOneByButton();
        // The pack row pays 90 and gives two packs of two and one lures, making 4 and 2.
        Assert.Equal((395f, 4, 2), (Player.PlayerCash, Owned(ItemType.Bait, 1), Owned(ItemType.Bait, 2)));

        rows[2].AddSubAmount(1); // the set row's +: two sets
        FrameLoop.Step();
        pack = HomepageCards(shop, "PACKAGES")[0];
        pack.AddToBasket();
        pack.AddToBasket();
        shop.BuyAllFromBasket();

        // The set row now holds 2 sets and the pack was added twice again: 395 − 160 − 90 = 145.
        // Floats are 3 + 2 = 5, and the lures are 4 + 4 = 8 and 2 + 2 = 4.
        Assert.Equal(395f - 2 * 80 - 2 * 45, Player.PlayerCash);
        Assert.Equal((2, 5, 8, 4), (Owned(ItemType.Rod, 0), Owned(ItemType.Float, 0), Owned(ItemType.Bait, 1), Owned(ItemType.Bait, 2)));
        Assert.Empty(Player.PlayerShopBasket.basketItems);
    }

    [Fact]
    public void PackageCardsListedBySortShowTheirNameAndGoToTheBasketAsPackages()
    {
        StartWithProfile();
        var shop = OpenShop();
        var homepage = HomepageCards(shop, "PACKAGES");
        // The sort listing is started as a coroutine, and the next frame runs it.
        shop.StartCoroutine(shop.ShowItemsFromSort("PACKAGES"));
        FrameLoop.Step();
        // The Homepage cards listed earlier are removed, leaving only the card the sort listing
        // made.
        var card = Assert.Single(shop.ViewItemsContent.GetComponentsInChildren<ShopItem>().Except(homepage));
        Assert.Equal("Lure pack 1", card.itemName.text);

        card.AddToBasket();
        shop.ShowBasket();
        FrameLoop.Step();
        var row = Assert.Single(shop.ViewItemsContent.GetComponentsInChildren<BasketItem>());
        Assert.Equal(("Lure pack 1", "$ 45"), (row.itemName.text, row.itemPrice.text));
    }

    [Fact]
    public void BasketCostingMoreThanThePlayerHasCannotBeBought()
    {
        StartWithProfile();
        var shop = OpenShop();
        // The spinning rod at its sale price (54) plus spinning set 1 (100) is 154, which 200
        // covers; float set 1 (80) then lifts the total to 234, which is more than the player has.
        Search(shop, "Spinning rod 1").AddToBasket(); // 54
        var sets = HomepageCards(shop, "SETS");
        sets[1].AddToBasket(); // 100
        Assert.True(shop.myBasketInfo.BuyAllButton.interactable);

        sets[0].AddToBasket(); // 80 more: 234
        Assert.False(shop.myBasketInfo.BuyAllButton.interactable);
    }

    // ---- Fishing licences ----

    /// <summary>The map menu: its root (which holds the pop-ups) and the map selection screen, awake.</summary>
    static FreeFishing OpenMapMenu()
    {
        var menu = new GameObject("MainGameScene").AddComponent<MainGameScene>();
        var screen = Child(menu, "FreeFishing");
        // The screen is kept inactive while its fields are filled, so its startup runs only once
        // they are in place.
        screen.SetActive(false);
        var maps = screen.AddComponent<FreeFishing>();
        // One hover icon is built for each game location and named after it.
        maps.locationSelectionIcons = GameManager.Instance.gameLocations.Select(l => Child(maps, l.name, typeof(Image), typeof(Hover)).GetComponent<Hover>()).ToArray();
        Wire(maps);
        Child(maps.goFishingBtn, "Text", typeof(Text));
        screen.SetActive(true);
        FrameLoop.Step();
        return maps;
    }

    [Fact]
    public void LicenceIsSoldForItsPriceAndOpensTheMap()
    {
        StartWithProfile();
        var maps = OpenMapMenu();
        Player.PlayerCash = 99f;
        maps.ShowMapSelection(1); // River 1: licence 100

        Assert.True(maps.licenceLockedGameObject.activeSelf);
        Assert.False(maps.goMultiplayerBtn.interactable);
        // With 99 against a price of 100, the go button refuses the purchase. Neither the licences
        // nor the cash change, and a message pop-up appears under the menu root.
        maps.LoadMap(); // the go button buys the licence
        Assert.Empty(Player.PlayerLicenses);
        Assert.Equal(99f, Player.PlayerCash);
        Assert.NotNull(maps.GetComponentInParent<MainGameScene>().GetComponentInChildren<MessagePopup>());

        Player.PlayerCash = 100f;
        maps.LoadMap();
        // With exactly 100 the licence for map 1 is bought, leaving 0, and both go buttons come
        // on.
        Assert.Equal(1, Assert.Single(Player.PlayerLicenses).mapId);
        Assert.Equal(0f, Player.PlayerCash);
        Assert.False(maps.licenceLockedGameObject.activeSelf);
        Assert.True(maps.goFishingBtn.interactable && maps.goMultiplayerBtn.interactable);
    }

    // ---- DLC ----

    static DLCLocationLock MapButtonLock(int mapID)
    {
        var go = new GameObject("DLCLock" + mapID);
        // The lock's fields are set while it is inactive, so on activation it finds its map id and
        // button already in place.
        go.SetActive(false);
        var dlcLock = go.AddComponent<DLCLocationLock>();
        dlcLock.mapID = mapID;
        dlcLock.locationButton = Child(dlcLock, "LocationButton");
        go.SetActive(true);
        FrameLoop.Step();
        return dlcLock;
    }

    [Fact]
    public void DlcLocationStaysLockedUntilSteamHasTheDlcInstalled()
    {
        GameBoot.Start();
        var dlcMap = MapButtonLock(2); // the DLC's map
        var freeMap = MapButtonLock(0);
        Assert.False(dlcMap.locationButton.activeSelf);
        Assert.True(freeMap.locationButton.activeSelf);

        var appId = new AppId_t(100001);
        // The DLC is registered as both available and installed; the finally block removes it so
        // later tests start without it.
        SteamApps.AddDlc(appId, "Location pack 1", available: true, installed: true);
        try
        {
            // Refresh makes the manager look at the installed DLC again, which unlocks map 2's
            // button.
            DLCManager.Instance.Refresh();
            Assert.True(dlcMap.locationButton.activeSelf);
            Assert.Equal("Location pack 1", DLCManager.Instance.GetDLCContent(appId).name);
        }
        finally { SteamApps.RemoveDlc(appId); }
    }
}

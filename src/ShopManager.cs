/*
 * Drives a shop screen. Start decides from the scene context whether the player header and content
 * mask show, then opens the stored category, refreshes the basket badge and builds the sort
 * dropdown. Navigation goes through ShowCategoryAndSubCategory and ShowBasket. They record the
 * open sub-category panel, the chosen sub-category and the chosen item in shared fields, then
 * start ShowItemsCoroutine with "ALL". SearchLiveTime bypasses that path and fills
 * ViewItemsContent directly from GameManager's item arrays. BuildUpperLinks turns the same shared
 * fields into a breadcrumb, so their values at call time decide how many levels it draws.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class ShopManager : MonoBehaviour
{
        /// <summary>
        /// Shown only when the shop runs with an FScriptsHandler instance or a Residence in the
        /// scene, and hidden otherwise.
        /// </summary>
        public PlayerHeader playerHeader;

        /// <summary>
        /// Switched on and off together with playerHeader in Start, so the two always match.
        /// </summary>
        public Image mainContentMaskImage;

        /// <summary>
        /// Breadcrumb container. SearchLiveTime and BuildUpperLinks pass it to
        /// GameManager.TruncateContainer, and BuildUpperLinks then fills it with link and separator
        /// instances.
        /// </summary>
        public Transform QuickLinkContent;
        /// <summary>
        /// Parent for search-result cards; SearchLiveTime instantiates one ShopItemPrefab here per
        /// matching item.
        /// </summary>
        public Transform ViewItemsContent;
        /// <summary>
        /// Indexed by Categories value (see ShopManager.Categories.cs). Each entry needs a Text
        /// for the breadcrumb label and a HoverText for the selection reset.
        /// </summary>
        public Transform[] CategoriesButton;
        /// <summary>
        /// Indexed by Categories value. The Basket and Favorites slots are never read here, but
        /// every other value passed to ShowCategoryAndSubCategory needs a panel at its index.
        /// </summary>
        public Transform[] SubCategoriesParent;
        /// <summary>
        /// Its text decides SearchLiveTime's path. A lone "#" lists hook sizes, any other text
        /// under two characters restores the category view, and longer text runs the name search.
        /// </summary>
        public InputField searchField;
        public Dropdown sortDropdown;
        /// <summary>
        /// Made visible in Start only when GameManager reports the Tournament scene type.
        /// </summary>
        public Text tournamentEquipmentLimitLabel;

        /// <summary>
        /// BuildUpperLinks instantiates one of these per breadcrumb level, up to three: category,
        /// sub-category, item.
        /// </summary>
        public GameObject UpperLinkPrefab;
        /// <summary>
        /// Placed before the second and third breadcrumb links, so levels are always separated.
        /// </summary>
        public GameObject UpperLinkSeperatorPrefab;

        /// <summary>
        /// Deactivated whenever the basket is empty. Its child Text holds the item count, which
        /// UpdatebasketCounter caps at "+9".
        /// </summary>
        public GameObject UpperBasketCounter;
        /// <summary>
        /// Not read or written here.
        /// </summary>
        public MyBasketInfo myBasketInfo;

        public GameObject ShopItemPrefab;
        public GameObject ShopPackagePrefab;
        public GameObject BasketItemPrefab;
        public GameObject ShopItemPagePrefab;
        public GameObject ShopPackagePagePrefab;

        /// <summary>
        /// The sub-category panel currently shown, taken from SubCategoriesParent, or null when
        /// none is open. ShowCategoryAndSubCategory compares against it to toggle a panel closed;
        /// HideSubCategory deactivates it and sets it back to null.
        /// </summary>
        private GameObject currentSubCategoryPanel = null;
        /// <summary>
        /// Becomes the second breadcrumb level in BuildUpperLinks, which reads its Text component
        /// for the label. Cleared on every category change and on ShowBasket.
        /// </summary>
        [HideInInspector] public GameObject currentSubCategory = null; //NOTE: this is for the refresh content list
        /// <summary>
        /// May hold a ShopItem or a BasketItem; BuildUpperLinks takes the name from whichever
        /// component is present. Cleared by HideSubCategory, ShowBasket and every category change.
        /// </summary>
        [HideInInspector] public GameObject currentItemShop = null; //NOTE: this is for the refresh content list

        public GameObject ShopQuickItemPagePrefab;
        /// <summary>
        /// Rods unless set in the Inspector; Start opens this value. Its int value indexes
        /// CategoriesButton and SubCategoriesParent.
        /// </summary>
        public Categories categories = Categories.Rods;


        /// <summary>
        /// Static, so subscribers need no reference to a ShopManager instance, and a handler stays
        /// attached until it is removed explicitly.
        /// </summary>
        public static event Action OnUIBuyGlobal;
        public static event Action OnUIAddBasketGlobal;

        /// <summary>
        /// Not played in the code shown here.
        /// </summary>
        public AudioSource addBasketSound;

        /// <summary>
        /// Start disables this camera's AudioListener when the scene holds more than one, because
        /// Unity expects a single active listener. The camera must carry that component.
        /// </summary>
        public Camera mCamera;

        /// <summary>
        /// Steps run in a fixed order: pick header and mask visibility by context, open the stored
        /// category, refresh the basket badge, build the sort dropdown, resolve duplicate audio
        /// listeners, then set the tournament label.
        /// </summary>
        private void Start()
        {
                //NOTE: temporary since the Shop will only be opened in-game or in the Residence
                if (FScriptsHandler.Instance)
                {
                        // In-game path. It shows header and mask, turns off FScriptsHandler's
                        // canvas, and moves the object named MasterAudio to the player's transform
                        // point.
                        playerHeader.gameObject.SetActive(true);
                        mainContentMaskImage.enabled = true;
                        FScriptsHandler.Instance.m_Canvas.gameObject.SetActive(false); //NOTE: ugly but works like a chann
                        // GameObject.Find returns null when no active object has that name, so
                        // this line needs a MasterAudio object in the scene.
                        GameObject.Find("MasterAudio").transform.position = FScriptsHandler.Instance.PlayerTransformPoint.position;
                }
                else if (FindObjectOfType<Residence>() != null)
                {
                        // A Residence in the scene gets the same header and mask as the in-game
                        // path, but canvases and audio are left untouched.
                        playerHeader.gameObject.SetActive(true);
                        mainContentMaskImage.enabled = true;
                }
                else
                {
                        // Neither FScriptsHandler nor Residence is present, so header and mask are
                        // both off.
                        playerHeader.gameObject.SetActive(false);
                        mainContentMaskImage.enabled = false;
                }

                // Opens the stored category and its sub-category panel. If the bottom bar's
                // loading panel is active, ShowCategoryAndSubCategory accepts only Rods, which
                // matches the field's default.
                ShowCategoryAndSubCategory((int)categories);
                // Reads the saved basket so the badge is correct from the first frame.
                UpdatebasketCounter();
                BuildSortDropdownList();

                // FindObjectsOfType counts only active AudioListener components. With two or more,
                // the shop camera's own listener is disabled and the other one keeps working.
                if (FindObjectsOfType<AudioListener>().Length > 1)
                {
                        mCamera.GetComponent<AudioListener>().enabled = false;
                }

                //NOTE: only if user is in Tournament mode
                tournamentEquipmentLimitLabel.gameObject.SetActive(GameManager.Instance.currentSceneLoadedType == GameManager.SceneLoadedType.Tournament);
        }

        /// <summary>
        /// Rebuilds the result list from the search text. It returns early while the debug panel is
        /// visible. Input under two characters either lists hooks by size (lone "#") or reopens the
        /// current category. Longer input matches uppercase names across every item array. Only
        /// items flagged isInShop get a card.
        /// </summary>
        public void SearchLiveTime()
        {
                // Leaves the shop list untouched while SRDebug's panel is visible.
                if (SRDebug.Instance.IsDebugPanelVisible)
                {
                        return;
                }
                // Covers lengths 0 and 1. An empty string never starts with "#", so only the
                // one-character text "#" reaches the size branch below.
                if (searchField.text.Length < 2)
                {
                        // With the text exactly "#", every in-shop hook whose size text contains
                        // "#" is listed.
                        if (searchField.text.StartsWith("#")) //NOTE fallback if user searchs for size only
                        {
                                // Both containers are truncated and the sub-category panel closed
                                // before cards are added. HideSubCategory also clears
                                // currentItemShop.
                                GameManager.TruncateContainer(ViewItemsContent);
                                GameManager.TruncateContainer(QuickLinkContent);
                                HideSubCategory();

                                for (int i = 0; i < GameManager.Instance.gameHooks.Length; i++)
                                {
                                        // Only the search text is uppercased; GetSizetext is
                                        // compared as returned. Uppercasing leaves "#" and digits
                                        // unchanged.
                                        if (GameManager.Instance.gameHooks[i].GetSizetext().Contains(searchField.text.ToUpper()) && GameManager.Instance.gameHooks[i].isInShop)
                                        {
                                                // Each card gets name, icon, price text, short
                                                // description, category, id, numeric price, level,
                                                // brand logo and sale label, in the same way in
                                                // every block below.
                                                GameObject g = Instantiate(ShopItemPrefab, ViewItemsContent);
                                                ShopItem it = g.GetComponent<ShopItem>();
                                                it.itemImage.sprite = GameManager.Instance.gameHooks[i].GetIconImage();
                                                it.itemName.text = GameManager.Instance.GetGameItemName(GameManager.ItemType.Hook, GameManager.Instance.gameHooks[i].id);
                                                // "F2" gives two decimals, so a price of 12.5 shows
                                                // as "$ 12.50".
                                                it.itemPrice.text = "$ " + GameManager.Instance.gameHooks[i].GetPrice().ToString("F2");
                                                it.itemDesc.text = GameManager.Instance.gameHooks[i].GetDescription("SHORT");
                                                // The card records its category next to itemID,
                                                // which ties the id to the array it came from.
                                                it.category = Categories.Hooks;
                                                it.itemID = GameManager.Instance.gameHooks[i].id;
                                                // The raw price is kept as a number beside the
                                                // formatted text.
                                                it.itemPriceValue = GameManager.Instance.gameHooks[i].GetPrice();
                                                // Builds a rich-text label. Level 7 becomes the
                                                // localized "LEVEL" text followed by ":
                                                // <size=21>7</size>", so only the number is resized.
                                                it.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" + GameManager.Instance.gameHooks[i].Level.ToString() + "</size>";

                                                // A null logo disables the brand Image instead of
                                                // showing an empty sprite.
                                                Sprite brand = GameManager.Instance.gameHooks[i].GetLogoBrandImage();
                                                if (brand == null)
                                                {
                                                        it.brandLogo.enabled = false;
                                                }
                                                else
                                                {
                                                        it.brandLogo.sprite = brand;
                                                }

                                                // A SaleOff of 15 shows "-15% off"; zero or a
                                                // negative value disables the label.
                                                int salein = GameManager.Instance.gameHooks[i].SaleOff;
                                                if (salein > 0)
                                                {
                                                        it.itemPriceOff.text = "-" + salein.ToString() + "% off";
                                                }
                                                else
                                                {
                                                        it.itemPriceOff.enabled = false;
                                                }
                                        }
                                }
                                // Returns so the single "#" never reaches the name search.
                                return;
                        }
                        // Reached by a cleared field or a single non-"#" character. After a longer
                        // search has closed the panel, this reopens the category with its panel.
                        // If the panel is still open, the same call toggles it closed instead and
                        // shows "ALL".
                        ShowCategoryAndSubCategory((int)categories); //NOTE: added back click
                        return;
                }
                // Two or more characters clear both containers and close any sub-category panel
                // before matching.
                GameManager.TruncateContainer(ViewItemsContent);
                GameManager.TruncateContainer(QuickLinkContent);
                HideSubCategory();

                // The name and the query are both uppercased, so "sp" matches "Spin Rod" through
                // "SPIN ROD". Cards appear in block order: rods, reels, lines, floats, leaders,
                // feeders, hooks by name, hooks by size for "#" queries, baits, weights.
                for (int i = 0; i < GameManager.Instance.gameRods.Length; i++)
                {
                        if (GameManager.Instance.GetGameItemName(GameManager.ItemType.Rod, GameManager.Instance.gameRods[i].id).ToUpper().Contains(searchField.text.ToUpper()) && GameManager.Instance.gameRods[i].isInShop)
                        {
                                GameObject g = Instantiate(ShopItemPrefab, ViewItemsContent);
                                ShopItem it = g.GetComponent<ShopItem>();
                                it.itemImage.sprite = GameManager.Instance.gameRods[i].GetIconImage();
                                it.itemName.text = GameManager.Instance.GetGameItemName(GameManager.ItemType.Rod, GameManager.Instance.gameRods[i].id);
                                it.itemPrice.text = "$ " + GameManager.Instance.gameRods[i].GetPrice().ToString("F2");
                                it.itemDesc.text = GameManager.Instance.gameRods[i].GetDescription("SHORT");
                                // Rod cards carry Categories.Rods so their id refers to gameRods.
                                it.category = Categories.Rods;
                                it.itemID = GameManager.Instance.gameRods[i].id;
                                it.itemPriceValue = GameManager.Instance.gameRods[i].GetPrice();
                                it.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" + GameManager.Instance.gameRods[i].Level.ToString() + "</size>";

                                Sprite brand = GameManager.Instance.gameRods[i].GetLogoBrandImage();
                                if (brand == null)
                                {
                                        it.brandLogo.enabled = false;
                                }
                                else
                                {
                                        it.brandLogo.sprite = brand;
                                }

                                int salein = GameManager.Instance.gameRods[i].SaleOff;
                                if (salein > 0)
                                {
                                        it.itemPriceOff.text = "-" + salein.ToString() + "% off";
                                }
                                else
                                {
                                        it.itemPriceOff.enabled = false;
                                }
                        }
                }
                // Reels, matched by localized name as above.
                for (int i = 0; i < GameManager.Instance.gameReels.Length; i++)
                {
                        if (GameManager.Instance.GetGameItemName(GameManager.ItemType.Reel, GameManager.Instance.gameReels[i].id).ToUpper().Contains(searchField.text.ToUpper()) && GameManager.Instance.gameReels[i].isInShop)
                        {
                                GameObject g = Instantiate(ShopItemPrefab, ViewItemsContent);
                                ShopItem it = g.GetComponent<ShopItem>();
                                it.itemImage.sprite = GameManager.Instance.gameReels[i].GetIconImage();
                                it.itemName.text = GameManager.Instance.GetGameItemName(GameManager.ItemType.Reel, GameManager.Instance.gameReels[i].id);
                                it.itemPrice.text = "$ " + GameManager.Instance.gameReels[i].GetPrice().ToString("F2");
                                it.itemDesc.text = GameManager.Instance.gameReels[i].GetDescription("SHORT");
                                // Reel cards are tagged Reels so their id maps to gameReels.
                                it.category = Categories.Reels;
                                it.itemID = GameManager.Instance.gameReels[i].id;
                                it.itemPriceValue = GameManager.Instance.gameReels[i].GetPrice();
                                it.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" + GameManager.Instance.gameReels[i].Level.ToString() + "</size>";

                                Sprite brand = GameManager.Instance.gameReels[i].GetLogoBrandImage();
                                if (brand == null)
                                {
                                        it.brandLogo.enabled = false;
                                }
                                else
                                {
                                        it.brandLogo.sprite = brand;
                                }

                                int salein = GameManager.Instance.gameReels[i].SaleOff;
                                if (salein > 0)
                                {
                                        it.itemPriceOff.text = "-" + salein.ToString() + "% off";
                                }
                                else
                                {
                                        it.itemPriceOff.enabled = false;
                                }
                        }
                }
                // Lines, matched by localized name.
                for (int i = 0; i < GameManager.Instance.gameLines.Length; i++)
                {
                        if (GameManager.Instance.GetGameItemName(GameManager.ItemType.Line, GameManager.Instance.gameLines[i].id).ToUpper().Contains(searchField.text.ToUpper()) && GameManager.Instance.gameLines[i].isInShop)
                        {
                                GameObject g = Instantiate(ShopItemPrefab, ViewItemsContent);
                                ShopItem it = g.GetComponent<ShopItem>();
                                it.itemImage.sprite = GameManager.Instance.gameLines[i].GetIconImage();
                                it.itemName.text = GameManager.Instance.GetGameItemName(GameManager.ItemType.Line, GameManager.Instance.gameLines[i].id);
                                it.itemPrice.text = "$ " + GameManager.Instance.gameLines[i].GetPrice().ToString("F2");
                                it.itemDesc.text = GameManager.Instance.gameLines[i].GetDescription("SHORT");
                                it.category = Categories.Lines;
                                it.itemID = GameManager.Instance.gameLines[i].id;
                                it.itemPriceValue = GameManager.Instance.gameLines[i].GetPrice();
                                it.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" + GameManager.Instance.gameLines[i].Level.ToString() + "</size>";

                                Sprite brand = GameManager.Instance.gameLines[i].GetLogoBrandImage();
                                if (brand == null)
                                {
                                        it.brandLogo.enabled = false;
                                }
                                else
                                {
                                        it.brandLogo.sprite = brand;
                                }

                                int salein = GameManager.Instance.gameLines[i].SaleOff;
                                if (salein > 0)
                                {
                                        it.itemPriceOff.text = "-" + salein.ToString() + "% off";
                                }
                                else
                                {
                                        it.itemPriceOff.enabled = false;
                                }
                        }
                }
                // Floats, matched by localized name.
                for (int i = 0; i < GameManager.Instance.gameFloats.Length; i++)
                {
                        if (GameManager.Instance.GetGameItemName(GameManager.ItemType.Float, GameManager.Instance.gameFloats[i].id).ToUpper().Contains(searchField.text.ToUpper()) && GameManager.Instance.gameFloats[i].isInShop)
                        {
                                GameObject g = Instantiate(ShopItemPrefab, ViewItemsContent);
                                ShopItem it = g.GetComponent<ShopItem>();
                                it.itemImage.sprite = GameManager.Instance.gameFloats[i].GetIconImage();
                                it.itemName.text = GameManager.Instance.GetGameItemName(GameManager.ItemType.Float, GameManager.Instance.gameFloats[i].id);
                                it.itemPrice.text = "$ " + GameManager.Instance.gameFloats[i].GetPrice().ToString("F2");
                                it.itemDesc.text = GameManager.Instance.gameFloats[i].GetDescription("SHORT");
                                it.category = Categories.Floats;
                                it.itemID = GameManager.Instance.gameFloats[i].id;
                                it.itemPriceValue = GameManager.Instance.gameFloats[i].GetPrice();
                                it.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" + GameManager.Instance.gameFloats[i].Level.ToString() + "</size>";

                                Sprite brand = GameManager.Instance.gameFloats[i].GetLogoBrandImage();
                                if (brand == null)
                                {
                                        it.brandLogo.enabled = false;
                                }
                                else
                                {
                                        it.brandLogo.sprite = brand;
                                }

                                int salein = GameManager.Instance.gameFloats[i].SaleOff;
                                if (salein > 0)
                                {
                                        it.itemPriceOff.text = "-" + salein.ToString() + "% off";
                                }
                                else
                                {
                                        it.itemPriceOff.enabled = false;
                                }
                        }
                }
                // Leaders, matched by localized name.
                for (int i = 0; i < GameManager.Instance.gameLeaders.Length; i++)
                {
                        if (GameManager.Instance.GetGameItemName(GameManager.ItemType.Leader, GameManager.Instance.gameLeaders[i].id).ToUpper().Contains(searchField.text.ToUpper()) && GameManager.Instance.gameLeaders[i].isInShop)
                        {
                                GameObject g = Instantiate(ShopItemPrefab, ViewItemsContent);
                                ShopItem it = g.GetComponent<ShopItem>();
                                it.itemImage.sprite = GameManager.Instance.gameLeaders[i].GetIconImage();
                                it.itemName.text = GameManager.Instance.GetGameItemName(GameManager.ItemType.Leader, GameManager.Instance.gameLeaders[i].id);
                                it.itemPrice.text = "$ " + GameManager.Instance.gameLeaders[i].GetPrice().ToString("F2");
                                it.itemDesc.text = GameManager.Instance.gameLeaders[i].GetDescription("SHORT");
                                it.category = Categories.Leaders;
                                it.itemID = GameManager.Instance.gameLeaders[i].id;
                                it.itemPriceValue = GameManager.Instance.gameLeaders[i].GetPrice();
                                it.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" + GameManager.Instance.gameLeaders[i].Level.ToString() + "</size>";

                                Sprite brand = GameManager.Instance.gameLeaders[i].GetLogoBrandImage();
                                if (brand == null)
                                {
                                        it.brandLogo.enabled = false;
                                }
                                else
                                {
                                        it.brandLogo.sprite = brand;
                                }

                                int salein = GameManager.Instance.gameLeaders[i].SaleOff;
                                if (salein > 0)
                                {
                                        it.itemPriceOff.text = "-" + salein.ToString() + "% off";
                                }
                                else
                                {
                                        it.itemPriceOff.enabled = false;
                                }
                        }
                }
                // Feeders, matched by localized name.
                for (int i = 0; i < GameManager.Instance.gameFeeders.Length; i++)
                {
                        if (GameManager.Instance.GetGameItemName(GameManager.ItemType.Feeder, GameManager.Instance.gameFeeders[i].id).ToUpper().Contains(searchField.text.ToUpper()) && GameManager.Instance.gameFeeders[i].isInShop)
                        {
                                GameObject g = Instantiate(ShopItemPrefab, ViewItemsContent);
                                ShopItem it = g.GetComponent<ShopItem>();
                                it.itemImage.sprite = GameManager.Instance.gameFeeders[i].GetIconImage();
                                it.itemName.text = GameManager.Instance.GetGameItemName(GameManager.ItemType.Feeder, GameManager.Instance.gameFeeders[i].id);
                                it.itemPrice.text = "$ " + GameManager.Instance.gameFeeders[i].GetPrice().ToString("F2");
                                it.itemDesc.text = GameManager.Instance.gameFeeders[i].GetDescription("SHORT");
                                it.category = Categories.Feeders;
                                it.itemID = GameManager.Instance.gameFeeders[i].id;
                                it.itemPriceValue = GameManager.Instance.gameFeeders[i].GetPrice();
                                it.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" + GameManager.Instance.gameFeeders[i].Level.ToString() + "</size>";

                                Sprite brand = GameManager.Instance.gameFeeders[i].GetLogoBrandImage();
                                if (brand == null)
                                {
                                        it.brandLogo.enabled = false;
                                }
                                else
                                {
                                        it.brandLogo.sprite = brand;
                                }

                                int salein = GameManager.Instance.gameFeeders[i].SaleOff;
                                if (salein > 0)
                                {
                                        it.itemPriceOff.text = "-" + salein.ToString() + "% off";
                                }
                                else
                                {
                                        it.itemPriceOff.enabled = false;
                                }
                        }
                }
                // Hooks matched by name; the size match for "#" queries follows.
                for (int i = 0; i < GameManager.Instance.gameHooks.Length; i++)
                {
                        if (GameManager.Instance.GetGameItemName(GameManager.ItemType.Hook, GameManager.Instance.gameHooks[i].id).ToUpper().Contains(searchField.text.ToUpper()) && GameManager.Instance.gameHooks[i].isInShop)
                        {
                                GameObject g = Instantiate(ShopItemPrefab, ViewItemsContent);
                                ShopItem it = g.GetComponent<ShopItem>();
                                it.itemImage.sprite = GameManager.Instance.gameHooks[i].GetIconImage();
                                it.itemName.text = GameManager.Instance.GetGameItemName(GameManager.ItemType.Hook, GameManager.Instance.gameHooks[i].id);
                                it.itemPrice.text = "$ " + GameManager.Instance.gameHooks[i].GetPrice().ToString("F2");
                                it.itemDesc.text = GameManager.Instance.gameHooks[i].GetDescription("SHORT");
                                it.category = Categories.Hooks;
                                it.itemID = GameManager.Instance.gameHooks[i].id;
                                it.itemPriceValue = GameManager.Instance.gameHooks[i].GetPrice();
                                it.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" + GameManager.Instance.gameHooks[i].Level.ToString() + "</size>";

                                Sprite brand = GameManager.Instance.gameHooks[i].GetLogoBrandImage();
                                if (brand == null)
                                {
                                        it.brandLogo.enabled = false;
                                }
                                else
                                {
                                        it.brandLogo.sprite = brand;
                                }

                                int salein = GameManager.Instance.gameHooks[i].SaleOff;
                                if (salein > 0)
                                {
                                        it.itemPriceOff.text = "-" + salein.ToString() + "% off";
                                }
                                else
                                {
                                        it.itemPriceOff.enabled = false;
                                }
                        }
                }

                // A query of two or more characters starting with "#" also runs the size match.
                // For example "#1" is found in size texts "#1", "#10" and "#12", because Contains
                // matches any substring.
                if (searchField.text.StartsWith("#")) //NOTE fallback if user searchs for size only
                {
                        for (int i = 0; i < GameManager.Instance.gameHooks.Length; i++)
                        {
                                if (GameManager.Instance.gameHooks[i].GetSizetext().Contains(searchField.text.ToUpper()) && GameManager.Instance.gameHooks[i].isInShop)
                                {
                                        GameObject g = Instantiate(ShopItemPrefab, ViewItemsContent);
                                        ShopItem it = g.GetComponent<ShopItem>();
                                        it.itemImage.sprite = GameManager.Instance.gameHooks[i].GetIconImage();
                                        it.itemName.text = GameManager.Instance.GetGameItemName(GameManager.ItemType.Hook, GameManager.Instance.gameHooks[i].id);
                                        it.itemPrice.text = "$ " + GameManager.Instance.gameHooks[i].GetPrice().ToString("F2");
                                        it.itemDesc.text = GameManager.Instance.gameHooks[i].GetDescription("SHORT");
                                        it.category = Categories.Hooks;
                                        it.itemID = GameManager.Instance.gameHooks[i].id;
                                        it.itemPriceValue = GameManager.Instance.gameHooks[i].GetPrice();
                                        it.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" + GameManager.Instance.gameHooks[i].Level.ToString() + "</size>";

                                        Sprite brand = GameManager.Instance.gameHooks[i].GetLogoBrandImage();
                                        if (brand == null)
                                        {
                                                it.brandLogo.enabled = false;
                                        }
                                        else
                                        {
                                                it.brandLogo.sprite = brand;
                                        }

                                        int salein = GameManager.Instance.gameHooks[i].SaleOff;
                                        if (salein > 0)
                                        {
                                                it.itemPriceOff.text = "-" + salein.ToString() + "% off";
                                        }
                                        else
                                        {
                                                it.itemPriceOff.enabled = false;
                                        }
                                }
                        }
                }

                // Baits, matched by localized name, listed after the hook results.
                for (int i = 0; i < GameManager.Instance.gameBaits.Length; i++)
                {
                        if (GameManager.Instance.GetGameItemName(GameManager.ItemType.Bait, GameManager.Instance.gameBaits[i].id).ToUpper().Contains(searchField.text.ToUpper()) && GameManager.Instance.gameBaits[i].isInShop)
                        {
                                GameObject g = Instantiate(ShopItemPrefab, ViewItemsContent);
                                ShopItem it = g.GetComponent<ShopItem>();
                                it.itemImage.sprite = GameManager.Instance.gameBaits[i].GetIconImage();
                                it.itemName.text = GameManager.Instance.GetGameItemName(GameManager.ItemType.Bait, GameManager.Instance.gameBaits[i].id);
                                it.itemPrice.text = "$ " + GameManager.Instance.gameBaits[i].GetPrice().ToString("F2");
                                it.itemDesc.text = GameManager.Instance.gameBaits[i].GetDescription("SHORT");
                                it.category = Categories.Baits;
                                it.itemID = GameManager.Instance.gameBaits[i].id;
                                it.itemPriceValue = GameManager.Instance.gameBaits[i].GetPrice();
                                it.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" + GameManager.Instance.gameBaits[i].Level.ToString() + "</size>";

                                Sprite brand = GameManager.Instance.gameBaits[i].GetLogoBrandImage();
                                if (brand == null)
                                {
                                        it.brandLogo.enabled = false;
                                }
                                else
                                {
                                        it.brandLogo.sprite = brand;
                                }

                                int salein = GameManager.Instance.gameBaits[i].SaleOff;
                                if (salein > 0)
                                {
                                        it.itemPriceOff.text = "-" + salein.ToString() + "% off";
                                }
                                else
                                {
                                        it.itemPriceOff.enabled = false;
                                }
                        }
                }
                // Weights are the last block, so their cards end the list.
                for (int i = 0; i < GameManager.Instance.gameWeights.Length; i++)
                {
                        if (GameManager.Instance.GetGameItemName(GameManager.ItemType.Weight, GameManager.Instance.gameWeights[i].id).ToUpper().Contains(searchField.text.ToUpper()) && GameManager.Instance.gameWeights[i].isInShop)
                        {
                                GameObject g = Instantiate(ShopItemPrefab, ViewItemsContent);
                                ShopItem it = g.GetComponent<ShopItem>();
                                it.itemImage.sprite = GameManager.Instance.gameWeights[i].GetIconImage();
                                it.itemName.text = GameManager.Instance.GetGameItemName(GameManager.ItemType.Weight, GameManager.Instance.gameWeights[i].id);
                                it.itemPrice.text = "$ " + GameManager.Instance.gameWeights[i].GetPrice().ToString("F2");
                                it.itemDesc.text = GameManager.Instance.gameWeights[i].GetDescription("SHORT");
                                it.category = Categories.Weights;
                                it.itemID = GameManager.Instance.gameWeights[i].id;
                                it.itemPriceValue = GameManager.Instance.gameWeights[i].GetPrice();
                                it.levelText.text = LanguageManager.Instance.GetText("LEVEL") + ": <size=21>" + GameManager.Instance.gameWeights[i].Level.ToString() + "</size>";

                                Sprite brand = GameManager.Instance.gameWeights[i].GetLogoBrandImage();
                                if (brand == null)
                                {
                                        it.brandLogo.enabled = false;
                                }
                                else
                                {
                                        it.brandLogo.sprite = brand;
                                }

                                int salein = GameManager.Instance.gameWeights[i].SaleOff;
                                if (salein > 0)
                                {
                                        it.itemPriceOff.text = "-" + salein.ToString() + "% off";
                                }
                                else
                                {
                                        it.itemPriceOff.enabled = false;
                                }
                        }
                }
        }

        /// <summary>
        /// Switches the view to the category with this int value and starts
        /// ShowItemsCoroutine("ALL"). Calling it again for the category whose panel is open closes
        /// that panel and reloads "ALL" without changing categories. Basket and Favorites skip
        /// panel handling. The int must be a valid Categories value, and outside Basket and
        /// Favorites also a valid SubCategoriesParent index, or indexing throws.
        /// </summary>
        public void ShowCategoryAndSubCategory(int index)
        {
                //NOTE: prevent the user from going to a subcategory till data is loaded
                BottomBar bottomBar = FindObjectOfType<BottomBar>();
                // While the bottom bar's loading panel is active, every index except Rods is
                // ignored, so Start's default call still goes through.
                if (bottomBar && bottomBar.LoadingStuffPanel.activeSelf && index != (int)Categories.Rods) { return; }

                // For Basket and Favorites any panel that is already open stays open, because this
                // whole block is skipped.
                if (index != (int)Categories.Basket && index != (int)Categories.Favorites) //NOTE: there is no Basket or Favorites subcategory so don't toggle when request
                {
                        if (currentSubCategoryPanel != null)
                        {
                                // Same panel as before: the call acts as a toggle. It clears the
                                // sub-category, hides the panel (which also clears
                                // currentItemShop) and shows all items. The early return keeps
                                // categories as it was.
                                if (currentSubCategoryPanel == SubCategoriesParent[index].gameObject)
                                {
                                        currentSubCategory = null;
                                        HideSubCategory();

                                        StartCoroutine(ShowItemsCoroutine("ALL"));
                                        return;
                                }
                                else
                                {
                                        // A different panel is open, so it is hidden and
                                        // deselected before the new one is shown. At most one
                                        // panel is active at a time.
                                        HideSubCategory();

                                        SubCategoriesParent[index].gameObject.SetActive(true);
                                        currentSubCategoryPanel = SubCategoriesParent[index].gameObject;
                                }
                        }
                        else
                        {
                                // No panel is open, so the requested one is simply shown and
                                // recorded.
                                SubCategoriesParent[index].gameObject.SetActive(true);
                                currentSubCategoryPanel = SubCategoriesParent[index].gameObject;
                        }
                }

                // The int is cast without a check, so an out-of-range value is stored as-is.
                categories = (Categories)index;
                // Clearing both selections keeps BuildUpperLinks down to the category level until
                // a sub-category or item is chosen again.
                currentSubCategory = null;
                currentItemShop = null;
                StartCoroutine(ShowItemsCoroutine("ALL"));
        }

        /// <summary>
        /// Clears the selected state and restores normal text color on every category button. Each
        /// CategoriesButton entry must carry a HoverText, or GetComponent returns null and the loop
        /// throws.
        /// </summary>
        private void UnselectHoverButtonsCategory()
        {
                for (int i = 0; i < CategoriesButton.Length; i++)
                {
                        HoverText comp = CategoriesButton[i].GetComponent<HoverText>();
                        if (comp.isSelected)
                        {
                                comp.isSelected = false;
                                comp.currText.color = comp.normalColor;
                        }
                }
        }

        /// <summary>
        /// Closes the open sub-category panel. It deselects its HoverText children, deactivates the
        /// panel, and clears both the panel reference and currentItemShop. It does nothing when no
        /// panel is open.
        /// </summary>
        private void HideSubCategory()
        {
                if (currentSubCategoryPanel == null) { return; }

                // GetComponentsInChildren also includes the panel's own components and, by
                // default, only active objects. The panel is still active here because it is
                // deactivated only afterwards.
                HoverText[] textElem = currentSubCategoryPanel.transform.GetComponentsInChildren<HoverText>();
                foreach (HoverText comp in textElem)
                {
                        if (comp.isSelected)
                        {
                                comp.isSelected = false;
                                comp.currText.color = comp.normalColor;
                        }
                }

                currentSubCategoryPanel.gameObject.SetActive(false);
                currentSubCategoryPanel = null;
                currentItemShop = null;
        }

        /// <summary>
        /// Rebuilds the breadcrumb from categories, currentSubCategory and currentItemShop, with up
        /// to three links separated by separators. Every link carries the category index. sortName
        /// becomes the second link's subCategory, and the third link gets an empty one.
        /// </summary>
        private void BuildUpperLinks(string sortName)
        {
                GameManager.TruncateContainer(QuickLinkContent);

                // The first link is always created. For Favorites neither branch runs, so its text
                // and index keep the prefab's values.
                GameObject uppLink = Instantiate(UpperLinkPrefab, QuickLinkContent); //NOTE: only add the parent categories
                if (categories == Categories.Basket)
                {
                        // Basket has no category button, so its label comes from LanguageManager's
                        // "CART" text.
                        uppLink.GetComponent<UpperLink>().nameText.text = LanguageManager.Instance.GetText("CART");
                        uppLink.GetComponent<UpperLink>().categoryIndex = (int)categories;
                }
                else if (categories != Categories.Favorites)
                {
                        // The label is copied from the category button's Text, so every
                        // CategoriesButton entry needs a Text component.
                        uppLink.GetComponent<UpperLink>().nameText.text = CategoriesButton[(int)categories].GetComponent<Text>().text;
                        uppLink.GetComponent<UpperLink>().categoryIndex = (int)categories;
                }

                // Second level: the chosen sub-category, labelled from its Text component.
                if (currentSubCategory != null)
                {
                        Instantiate(UpperLinkSeperatorPrefab, QuickLinkContent);
                        GameObject uppLink2 = Instantiate(UpperLinkPrefab, QuickLinkContent);
                        uppLink2.GetComponent<UpperLink>().nameText.text = currentSubCategory.GetComponent<Text>().text;
                        uppLink2.GetComponent<UpperLink>().categoryIndex = (int)categories;
                        uppLink2.GetComponent<UpperLink>().subCategory = sortName;

                        // useSelected is set on the sub-category link only when an item level
                        // follows it.
                        if (currentItemShop != null) { uppLink2.GetComponent<UpperLink>().useSelected = true; }
                }

                // Third level: the chosen item. This can appear even without a sub-category,
                // giving category, separator, item.
                if (currentItemShop != null)
                {
                        Instantiate(UpperLinkSeperatorPrefab, QuickLinkContent);
                        GameObject uppLink3 = Instantiate(UpperLinkPrefab, QuickLinkContent);
                        // If the object has neither ShopItem nor BasketItem, the link keeps the
                        // prefab's text.
                        if (currentItemShop.GetComponent<ShopItem>())
                        {
                                uppLink3.GetComponent<UpperLink>().nameText.text = currentItemShop.GetComponent<ShopItem>().itemName.text;
                        }
                        else if (currentItemShop.GetComponent<BasketItem>())
                        {
                                uppLink3.GetComponent<UpperLink>().nameText.text = currentItemShop.GetComponent<BasketItem>().itemName.text;
                        }

                        uppLink3.GetComponent<UpperLink>().categoryIndex = (int)categories;
                        uppLink3.GetComponent<UpperLink>().subCategory = "";
                        uppLink3.GetComponent<UpperLink>().useSelected = false;
                }
        }

        /// <summary>
        /// Opens the basket view. Unlike ShowCategoryAndSubCategory, it is blocked entirely while
        /// the loading panel is active, with no Rods exception. It closes any sub-category panel
        /// and clears category-button highlights, because the basket has no panel or button of its
        /// own.
        /// </summary>
        public void ShowBasket()
        {
                //NOTE: prevent the user from going to a subcategory till data is loaded
                BottomBar bottomBar = FindObjectOfType<BottomBar>();
                if (bottomBar && bottomBar.LoadingStuffPanel.activeSelf) { return; }

                HideSubCategory();
                UnselectHoverButtonsCategory();

                categories = Categories.Basket;
                currentSubCategory = null;
                currentItemShop = null;
                StartCoroutine(ShowItemsCoroutine("ALL"));
        }

        /// <summary>
        /// Hands the scene name "Equipment" to GameManager.LoadAddectiveScene.
        /// </summary>
        public void GoToEquipment()
        {
                GameManager.Instance.LoadAddectiveScene("Equipment");
        }

        /// <summary>
        /// Sets the basket badge from the current player's saved basket. 0 items hides it, 5 shows
        /// "5", and 12 shows "+9".
        /// </summary>
        public void UpdatebasketCounter()
        {
                int count = 0;
                string counted = "";

                // The badge is hidden first, so the early return for an empty basket leaves it
                // hidden.
                UpperBasketCounter.SetActive(false);
                // Requires SaveDataManager's instance and current player data to exist when this
                // runs.
                count = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerShopBasket.basketItems.Count;
                if (count == 0)
                {
                        return;
                }
                // Any count of 10 or more is shown as "+9", so the badge stays short.
                if (count > 9)
                {
                        counted = "+9";
                }
                else
                {
                        counted = count.ToString();
                }
                UpperBasketCounter.SetActive(true);
                UpperBasketCounter.GetComponentInChildren<Text>().text = counted;
        }

        /// <summary>
        /// Returns true unless the loaded scene is a tournament whose content type is Players. In
        /// that case the level must lie in the tournament's levelRange.
        /// </summary>
        private bool IsLevelAllowedInTournament(int level)
        {
                bool containsItem = true;
                if (GameManager.Instance.currentSceneLoadedType == GameManager.SceneLoadedType.Tournament && TournamentManager.Instance.currentPlayTournament.tournamentType == TournamentManager.TournamentContentType.Players)
                {
                        // Both bounds are inclusive. With a range of (5, 10), levels 5 and 10 pass
                        // and 4 and 11 fail.
                        containsItem = level >= TournamentManager.Instance.currentPlayTournament.levelRange.x && level <= TournamentManager.Instance.currentPlayTournament.levelRange.y;
                }

                return containsItem;
        }
}

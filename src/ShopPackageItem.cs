/*
 * Describes one entry listed inside a package, holding its name and amount labels plus the item
 * type and id it stands for. Start only caches the scene's ShopManager and ShopPackagePage;
 * selection is an empty handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPackageItem : MonoBehaviour
{
    public Text nameText;
    public Text amountText;
    ShopManager shopManager;
    ShopPackagePage shopPackagePage;

    /// <summary>
    /// Position of this entry within the package's list.
    /// </summary>
    public int index = 0;
    public GameManager.ItemType itemType;
    public int itemID;

    // Start is called before the first frame update
    void Start()
    {
        shopManager = FindObjectOfType<ShopManager>();
        shopPackagePage = FindObjectOfType<ShopPackagePage>();
    }

    void FixedUpdate()
    {
    }

    /// <summary>
    /// Maps the rod through weight item types to the matching shop categories; any type not listed,
    /// such as accessories, falls back to Rods.
    /// </summary>
    private ShopManager.Categories CastItemTypeToShopCategory(GameManager.ItemType _itemType)
    {
        switch (itemType)
        {
            case GameManager.ItemType.Rod:
                return ShopManager.Categories.Rods;
            case GameManager.ItemType.Reel:
                return ShopManager.Categories.Reels;
            case GameManager.ItemType.Line:
                return ShopManager.Categories.Lines;
            case GameManager.ItemType.Leader:
                return ShopManager.Categories.Leaders;
            case GameManager.ItemType.Float:
                return ShopManager.Categories.Floats;
            case GameManager.ItemType.Hook:
                return ShopManager.Categories.Hooks;
            case GameManager.ItemType.Bait:
                return ShopManager.Categories.Baits;
            case GameManager.ItemType.Feeder:
                return ShopManager.Categories.Feeders;
            case GameManager.ItemType.Weight:
                return ShopManager.Categories.Weights;

            default:
                return ShopManager.Categories.Rods;
        }
    }

    public void SelectItem()
    {
    }
}

/*
 * Fills one cosmetic shop tile from its public fields and opens a larger render pop-up of the
 * item. Start reads those fields only once, so they must be set before it runs. The rarity string
 * picks matching tile and pop-up backgrounds, and CharCreationUIManager.RenderPopUp keeps at most
 * one render pop-up open.
 */
using UnityEngine;
using UnityEngine.UI;

public class CosmeticItem : MonoBehaviour
{
    [SerializeField] private Sprite[] RaritySprites;
    [SerializeField] private Sprite[] PopUpRaritySprites;

    [SerializeField] private Image BackgroundImage;
    [SerializeField] private Text ItemNameText;
    [SerializeField] private Text ItemPriceText;
    [SerializeField] private Text LevelText;
    [SerializeField] private Text RequireLevelText;
    [SerializeField] private GameObject PopUpPrefab;

    public GameObject LevelTextGameObject;
    public Image ItemImage;

    private CharCreationUIManager charCreation;

    [HideInInspector] public string rarity;
    [HideInInspector] public string ItemName;
    [HideInInspector] public float ItemPrice;
    [HideInInspector] public int Itemlevel;

    [SerializeField] private GameObject[] ItemPanels;
    public GameObject LockedBackground;
    void Start()
    {
        charCreation = FindObjectOfType<CharCreationUIManager>();
        BackgroundImage.sprite = GetBackgroundSprite();
        ItemNameText.text = ItemName;
        // The float price uses default formatting; for example, 12.5 gives "$12.5".
        ItemPriceText.text = "$" + ItemPrice;
        LevelText.text = Itemlevel.ToString();
        // Fills the placeholder in the text set up in the scene; at level 5, "%item::level%"
        // becomes "5".
        RequireLevelText.text = RequireLevelText.text.Replace("%item::level%", Itemlevel.ToString());
        ItemPanels[0].SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void ShowLargeRender()
    {
        // Returns if a render pop-up is already open; CosmeticRenderPopup.ClosePopUp clears this
        // reference.
        if(charCreation.RenderPopUp)
        {
            return;
        }

        CosmeticRenderPopup popUp = Instantiate(PopUpPrefab, charCreation.PopUpTransform).GetComponent<CosmeticRenderPopup>();
        popUp.backgroundImage.sprite = GetBackgroundPopUpSprite();
        popUp.renderImage.sprite = ItemImage.sprite;
        
        charCreation.RenderPopUp = popUp.gameObject;
    }

    Sprite GetBackgroundSprite()
    {
        // Maps Common, Rare, Epic and Legendary to indexes 0 to 3; any other string, including one
        // in different case, yields a null sprite.
        switch (rarity)
        {
            case "Common":
            return RaritySprites[0];
            case "Rare":
            return RaritySprites[1];
            case "Epic":
            return RaritySprites[2];
            case "Legendary":
            return RaritySprites[3];
            default:
            return null;
        }
    }

    Sprite GetBackgroundPopUpSprite()
    {
        switch (rarity)
        {
            case "Common":
            return PopUpRaritySprites[0];
            case "Rare":
            return PopUpRaritySprites[1];
            case "Epic":
            return PopUpRaritySprites[2];
            case "Legendary":
            return PopUpRaritySprites[3];
            default:
            return null;
        }
    }
}

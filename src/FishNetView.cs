/*
 * Shows the player's fish net. BuildFishList clears the container, refreshes the capacity and
 * level info, then instantiates one FishNetItem per saved PlayerFishNet entry, passing it species,
 * weight, uid, list index, canvas and price, and sums those prices for the sell-all label. The
 * list is rebuilt on each enable and again from FishNetItem.DestroyEvent after a row is removed.
 * Update hides the sell-all controls whenever the net is empty, and SellAllFishButton sells every
 * row in the container.
 */
using UnityEngine;
using UnityEngine.UI;

public class FishNetView : MonoBehaviour
{
    public GameObject fishNetItemPrefab;
    public Transform fishListContainer;
    public Text fishnetLevelText;
    public Text fishnetLevelWeightText;
    public Text fishnetLevelWeightUnitText;
    public Text fishnetLevelExpText;
    public Image fishNetProgressbar;
    public Transform canvasTransform;
    [SerializeField]
    private Button sellAllFishButton;
    [SerializeField]
    private Text sellAllPriceText;
    private float allFishPrice;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // This is checked every frame, so the sell-all controls follow the saved net count without
        // being told of changes.
        if(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNet.Count == 0)
        {
            sellAllPriceText.enabled = false;
            sellAllFishButton.enabled = false;
        }
        else
        {
            sellAllPriceText.enabled = true;
            sellAllFishButton.enabled = true;
        }
    }

    private void OnEnable()
    {
        BuildFishList();
    }
    public void BuildFishList()
    {
        // The total restarts at zero because the list is rebuilt from scratch on each call.
        allFishPrice = 0;
        GameManager.TruncateContainer(fishListContainer);
        RefreshFishNetInfos();
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNet.Count; i++)
        {
            
            GameObject aux = Instantiate(fishNetItemPrefab, fishListContainer);
            FishNetItem fishNetItem = aux.GetComponent<FishNetItem>();
            fishNetItem.fishSpecies = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNet[i].species;
            fishNetItem.fishWeight = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNet[i].weight;
            fishNetItem.uid = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNet[i].uid;
            // The index drives the row number and the alternating background in FishNetItem.
            fishNetItem.indexOfList = i;
            fishNetItem.canvasTransform = canvasTransform;
            // A stored price of 0 falls back to GameManager.GetFishPrice for the entry's species
            // and weight; any other stored price is used as it is.
            if(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNet[i].price == 0)
            {
                fishNetItem.price = GameManager.Instance.GetFishPrice
                ((int)Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNet[i].species,
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNet[i].weight);
            } else
            {
                fishNetItem.price = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNet[i].price;
            }
            allFishPrice += fishNetItem.price;
            // The label is rewritten on each pass with two decimals. With an empty net it keeps
            // its earlier text, but Update hides it then.
            sellAllPriceText.text = "$ " + allFishPrice.ToString("F2");
        }
    }

    private void RefreshFishNetInfos()
    {
        float totalCapacity =  GameManager.Instance._playerData.GetFishNetCapacity();
        fishnetLevelWeightText.text = GameManager.Instance.ConvertWeightWithoutUnit(GameManager.Instance._playerData.GetUsedFishNet()).ToString("F1") + "/" + GameManager.Instance.ConvertWeightWithoutUnit(totalCapacity);
        fishnetLevelWeightUnitText.text = GameManager.Instance.GetUnitWeight().ToUpper();
        // PlayerFishNetLevel starts at 1, while fishNetMaxExp is indexed from 0. Level 1 reads
        // fishNetMaxExp[0], and the label adds the 1 back.
        int level = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNetLevel - 1;
        float currentExp = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNetExp;
        float maxExp = GameManager.Instance._playerData.fishNetMaxExp[level];
        // The bar fills by the exp ratio; for example, 30 of 120 exp fills a quarter of the bar.
        float fillAmount = currentExp / maxExp;
        fishNetProgressbar.fillAmount = fillAmount;
        fishnetLevelExpText.text = $"{Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNetExp} / {GameManager.Instance._playerData.fishNetMaxExp[level]}";

        fishnetLevelText.text = LanguageManager.Instance.GetText("LEVEL") + " " + (level+1).ToString();
    }

    public void SellAllFishButton()
    {
        // The rows are collected first, since each sale changes the saved list and starts that
        // row's removal.
        FishNetItem[] fishNetItems = fishListContainer.GetComponentsInChildren<FishNetItem>();

        foreach(FishNetItem fishNetItem in fishNetItems)
        {
            fishNetItem.SellFishNoSound();
        }
    }



}

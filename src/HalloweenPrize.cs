/*
 * Shows one prize from the Halloween quest and adds it to the current player's saved inventory. On
 * Start, the first-person controller's position and rotation are frozen. After ShowClose, any key
 * press unfreezes the view and destroys the panel. Setup reads the same index from three parallel
 * arrays for the sprite, the item type and the game ID.
 */
using UnityEngine;
using UnityEngine.UI;

using static GameManager.PlayerData;

public class HalloweenPrize : MonoBehaviour
{
    [SerializeField] private Text itemNameText;
    [SerializeField] private Text closeText;
    [SerializeField] private Sprite[] prizeTypeSprite;
    /// <summary>
    /// This array must line up index by index with prizeTypeSprite and prizeGameId and be at least
    /// as long as any index passed to Setup.
    /// </summary>
    [SerializeField] private GameManager.ItemType[] prizeItemType;
    [SerializeField] private int[] prizeGameId;


    private bool isClose;

    private void Start()
    {
        closeText.enabled = false;
        FScriptsHandler.Instance.m_PlayerMain.firstPersonController.frezzePosition = true;
        FScriptsHandler.Instance.m_PlayerMain.firstPersonController.frezzeRotation = true;
    }

    private void Update()
    {
        // Key presses are ignored until ShowClose has set isClose.
        if (isClose && Input.anyKeyDown)
        {
            FScriptsHandler.Instance.m_PlayerMain.firstPersonController.UnFrezzeLook();
            Destroy(gameObject);
        }
    }

    public void Setup(int prizeIndex)
    {
        GetComponent<Image>().sprite = prizeTypeSprite[prizeIndex];
        itemNameText.text =
            GameManager.Instance.GetGameItemName(prizeItemType[prizeIndex], prizeGameId[prizeIndex]);


        // Rod, reel and float prizes are stored as a single new item at wear 100 with a buy price
        // of 0. Each gets its own unique number from the game manager.
        switch (prizeItemType[prizeIndex])
        {
            case GameManager.ItemType.Rod:
                CRods prizeRod = new CRods();

                prizeRod.amount = 1;
                prizeRod.ID = prizeGameId[prizeIndex];
                prizeRod.wear = 100;
                prizeRod.buyPrice = 0;
                prizeRod.uniqueId = GameManager.GetUniqueNumber();
          
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerRods.Add(prizeRod);
                break;
            case GameManager.ItemType.Reel:
                CReels prizeReels = new CReels();

                prizeReels.amount = 1;
                prizeReels.ID = prizeGameId[prizeIndex];
                prizeReels.wear = 100;
                prizeReels.buyPrice = 0;
                prizeReels.uniqueId = GameManager.GetUniqueNumber();
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerReels.Add(prizeReels);

                break;


            case GameManager.ItemType.Line:
                break;
            case GameManager.ItemType.Float:
                CFloats prizeFloats = new CFloats();

                prizeFloats.amount = 1;
                prizeFloats.ID = prizeGameId[prizeIndex];
                prizeFloats.wear = 100;
                prizeFloats.buyPrice = 0;
                prizeFloats.uniqueId = GameManager.GetUniqueNumber();
                
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerFloats.Add(prizeFloats);


                break;
        }
    }

    public void ShowClose()
    {
        isClose = true;
        closeText.enabled = true;
    }
}

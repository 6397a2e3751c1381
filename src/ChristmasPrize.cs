/*
 * Shows the Christmas reward popup and adds the chosen prize to the current player's save data.
 * Start freezes the player's position and rotation. Setup then fills the texts, prize image and
 * four decoration counters for one prize index. The arrays prizeTypeImage, prizeItemType and
 * prizeGameId are read by that same index. After ShowClose, any key press unfreezes the player's
 * look and removes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using static GameManager.PlayerData;

public class ChristmasPrize : MonoBehaviour
{
    [SerializeField]
    private Text itemNameText;

    [SerializeField]
    private Text prizeDescriptionText;

    [SerializeField]
    private Text closeText;

    [SerializeField]
    private Transform[] prizeTypeImage;

    /// <summary>
    /// Read with the same index as prizeGameId, so both arrays must cover every prize index passed
    /// to Setup.
    /// </summary>
    [SerializeField]
    private GameManager.ItemType[] prizeItemType;
    [SerializeField]
    private int[] prizeGameId;

    /// <summary>
    /// Setup writes slots 0 to 3, so this array needs at least four entries.
    /// </summary>
    [SerializeField]
    private Text[] decorationValueText;
    private bool isClose;


    private void Start()
    {
        closeText.enabled = false;
        // The player stays frozen until Update calls UnFrezzeLook on close.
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
        // Index 1 grants no item: it clears both texts and shows image slot 4 instead of slot 1.
        if (prizeIndex == 1)
        {
            itemNameText.text = "";
            prizeDescriptionText.text = "";
            prizeTypeImage[4].gameObject.SetActive(true);
        }
        else
        {
            itemNameText.text = "";
            prizeDescriptionText.text = LanguageManager.Instance.GetText("REWARD_CHRISTMAS");

            // Each of the four listed types adds one item with wear 100, buy price 0 and a fresh
            // unique id to the matching inventory list. Any other type adds nothing, but its image
            // and name are still shown below.
            switch (prizeItemType[prizeIndex])
            {
                case GameManager.ItemType.Bait:
                    CBaits bait = new CBaits();
                    bait.amount = 1;
                    bait.ID = prizeGameId[prizeIndex];
                    bait.wear = 100;
                    bait.buyPrice = 0;
                    bait.uniqueId = GameManager.GetUniqueNumber();
                    SaveDataManager.Instance.GetCurrentPlayerData().PlayerBaits.Add(bait);
                    break;
                case GameManager.ItemType.Rod:
                    CRods rod = new CRods();
                    rod.amount = 1;
                    rod.ID = prizeGameId[prizeIndex];
                    rod.wear = 100;
                    rod.buyPrice = 0;
                    rod.uniqueId = GameManager.GetUniqueNumber();
                    SaveDataManager.Instance.GetCurrentPlayerData().PlayerRods.Add(rod);
                    break;
                case GameManager.ItemType.Reel:
                    CReels reel = new CReels();
                    reel.amount = 1;
                    reel.ID = prizeGameId[prizeIndex];
                    reel.wear = 100;
                    reel.buyPrice = 0;
                    reel.uniqueId = GameManager.GetUniqueNumber();
                    SaveDataManager.Instance.GetCurrentPlayerData().PlayerReels.Add(reel);
                    break;
                case GameManager.ItemType.Float:
                    CFloats float_ = new CFloats();
                    float_.amount = 1;
                    float_.ID = prizeGameId[prizeIndex];
                    float_.wear = 100;
                    float_.buyPrice = 0;
                    float_.uniqueId = GameManager.GetUniqueNumber();
                    SaveDataManager.Instance.GetCurrentPlayerData().PlayerFloats.Add(float_);
                    break;
                default:
                    break;
            }

            prizeTypeImage[prizeIndex].gameObject.SetActive(true);

            itemNameText.text = GameManager.Instance.GetGameItemName(prizeItemType[prizeIndex], prizeGameId[prizeIndex]);
        }


        // All four counters are reset first, then the first prizeIndex + 1 slots are marked done.
        // For example, prizeIndex 2 shows "1 / 1" in slots 0 to 2 and "0 / 1" in slot 3. An index
        // above 3 leaves all four slots at "0 / 1".
        decorationValueText[0].text = "0 / 1";
        decorationValueText[1].text = "0 / 1";
        decorationValueText[2].text = "0 / 1";
        decorationValueText[3].text = "0 / 1";
        switch (prizeIndex)
        {
            case 0:
                decorationValueText[0].text = "1 / 1";
                break;
            case 1:
                decorationValueText[0].text = "1 / 1";
                decorationValueText[1].text = "1 / 1";
                break;
            case 2:
                decorationValueText[0].text = "1 / 1";
                decorationValueText[1].text = "1 / 1";
                decorationValueText[2].text = "1 / 1";
                break;
            case 3:
                decorationValueText[0].text = "1 / 1";
                decorationValueText[1].text = "1 / 1";
                decorationValueText[2].text = "1 / 1";
                decorationValueText[3].text = "1 / 1";
                break;
            default:
                break;
        }
    }

    public void ShowClose()
    {
        isClose = true;
        closeText.enabled = true;
    }

}

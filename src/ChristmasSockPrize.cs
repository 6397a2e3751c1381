/*
 * Shows a two-item Christmas reward popup and adds both items to the current save. Start freezes
 * the player. Setup adds one float with id prizeGameId[prizeIndex] and a bait stack with id
 * prizeGameId[prizeIndex2]. It then shows their names in the snowman and cookie texts. After
 * ShowClose, any key unfreezes the player's look and destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using static GameManager.PlayerData;

public class ChristmasSockPrize : MonoBehaviour
{
    [SerializeField]
    private Text snowManNameText;

    [SerializeField]
    private Text cookieManNameText;

    [SerializeField]
    private Text prizeDescriptionText;

    [SerializeField]
    private Text closeText;
    /// <summary>
    /// prizeItemType and prizeGameId are parallel and read with both indices, so both indices must
    /// be in range.
    /// </summary>
    [SerializeField]
    private GameManager.ItemType[] prizeItemType;
    [SerializeField]
    private int[] prizeGameId;

    private bool isClose;

    private void Start()
    {
        closeText.enabled = false;
        FScriptsHandler.Instance.m_PlayerMain.firstPersonController.frezzePosition = true;
        FScriptsHandler.Instance.m_PlayerMain.firstPersonController.frezzeRotation = true;
    }

    public void Setup(int prizeIndex, int prizeIndex2)
    {

        prizeDescriptionText.text = LanguageManager.Instance.GetText("REWARD_CHRISTMAS");
        CFloats float_ = new CFloats();
        float_.amount = 1;
        float_.ID = prizeGameId[prizeIndex];
        float_.wear = 100;
        float_.buyPrice = 0;
        float_.uniqueId = GameManager.GetUniqueNumber();
        SaveDataManager.Instance.GetCurrentPlayerData().PlayerFloats.Add(float_);

        CBaits bait = new CBaits();
        bait.amount = 1;
        bait.ID = prizeGameId[prizeIndex2];
        bait.wear = 100;
        // This overrides the earlier amount of 1, so the bait is added as a stack of 50.
        bait.amount = 50;
        bait.buyPrice = 0;
        bait.uniqueId = GameManager.GetUniqueNumber();
        SaveDataManager.Instance.GetCurrentPlayerData().PlayerBaits.Add(bait);

        // Name lookups take their types from prizeItemType, while the inventory lists used above
        // are fixed to floats and baits.
        snowManNameText.text = GameManager.Instance.GetGameItemName(prizeItemType[prizeIndex], prizeGameId[prizeIndex]);
        cookieManNameText.text = GameManager.Instance.GetGameItemName(prizeItemType[prizeIndex2], prizeGameId[prizeIndex2]);
    }

    private void Update()
    {
        // Closing works only after ShowClose.
        if (isClose && Input.anyKeyDown)
        {
            FScriptsHandler.Instance.m_PlayerMain.firstPersonController.UnFrezzeLook();
            Destroy(gameObject);
        }
    }

    public void ShowClose()
    {
        isClose = true;
        closeText.enabled = true;
    }
}

/*
 * A panel that lists boost tokens and shows whether the XP and cash boosts are running. OnEnable
 * adds one TokenPrefabItem per token under the XP or cash container and sets the status images,
 * and OnDisable passes both containers to GameManager.TruncateContainer. Update refreshes the
 * remaining-time text while a boost is active. Start registers the BoostTokens component on this
 * object with GameManager.
 */
using System.Collections.Generic;

using UFS2.Tokens;

using UnityEngine;
using UnityEngine.UI;

public class TokensPanel : MonoBehaviour
{
    /// <summary>
    /// Index 0 holds XP entries and index 1 cash entries; both indexes are read, so the array needs
    /// at least two items.
    /// </summary>
    [SerializeField] private Transform[] tokensTranform;
    [SerializeField] private GameObject tokenPrefab;

    /// <summary>
    /// Each status array pairs an inactive object at index 0 with an active object at index 1 that
    /// shows the remaining time.
    /// </summary>
    [SerializeField] private GameObject[] xpBoostImages;
    [SerializeField] private GameObject[] cashBoostSprite;
    public void Start()
    {
        GameManager.Instance.boostTokensModule = gameObject.GetComponent<BoostTokens>();
    }

    public void OnEnable()
    {
        InitializeFields();
        InitializeBoostImages();
    }

    public void OnDisable()
    {
        GameManager.TruncateContainer(tokensTranform[0]);
        GameManager.TruncateContainer(tokensTranform[1]);
    }

    /// <summary>
    /// Only the active object's text changes here. Switching between the inactive and active
    /// objects happens in InitializeBoostImages, on enable and after a token is used, so a boost
    /// that ends while the panel is open keeps its active image until then.
    /// </summary>
    public void Update()
    {
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostCash > 0)
        {
            cashBoostSprite[1].GetComponentInChildren<Text>().text = GameManager.Instance._playerData.GetCashBoostTime();
        }
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostExp > 0)
        {
            xpBoostImages[1].GetComponentInChildren<Text>().text = GameManager.Instance._playerData.GetExpBoostTime();
        }
    }

    /// <summary>
    /// Runs on enable; entries are added in the order BoostTokens.GetBoostTokens returns them.
    /// </summary>
    public void InitializeFields()
    {
        List<BoostToken> xpTokens = BoostTokens.GetBoostTokens(BoostToken.tokenType.TokenXP);
        List<BoostToken> cashTokens = BoostTokens.GetBoostTokens(BoostToken.tokenType.TokenCash);
        for (int i = 0; i < xpTokens.Count; i++)
        {
            GameObject newItem = Instantiate(tokenPrefab, tokensTranform[0]);
            newItem.GetComponent<TokenPrefabItem>().Initialize(xpTokens[i]);
        }
        for (int i = 0; i < cashTokens.Count; i++)
        {
            GameObject newItem = Instantiate(tokenPrefab, tokensTranform[1]);
            newItem.GetComponent<TokenPrefabItem>().Initialize(cashTokens[i]);
        }
    }

    /// <summary>
    /// For each boost, a time above 0 shows index 1 with the remaining time, and 0 or less shows
    /// index 0 with the inactive text.
    /// </summary>
    public void InitializeBoostImages()
    {
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostExp > 0)
        {
            xpBoostImages[0].SetActive(false);
            xpBoostImages[1].SetActive(true);
            xpBoostImages[1].GetComponentInChildren<Text>().text = GameManager.Instance._playerData.GetExpBoostTime();
        }
        else
        {
            xpBoostImages[0].SetActive(true);
            xpBoostImages[1].SetActive(false);
            xpBoostImages[0].GetComponentInChildren<Text>().text = LanguageManager.Instance.GetText("BOOST_INACTIVE");
        }

        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostCash > 0)
        {
            cashBoostSprite[0].SetActive(false);
            cashBoostSprite[1].SetActive(true);
            cashBoostSprite[1].GetComponentInChildren<Text>().text = GameManager.Instance._playerData.GetCashBoostTime();
        }
        else
        {
            cashBoostSprite[0].SetActive(true);
            cashBoostSprite[1].SetActive(false);
            cashBoostSprite[0].GetComponentInChildren<Text>().text = LanguageManager.Instance.GetText("BOOST_INACTIVE");
        }
    }

    public void HideTokenPanel()
    {
        gameObject.SetActive(false);
    }
}

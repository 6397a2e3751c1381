/*
 * A UI entry for one boost token that shows its count as x{amount}, its duration in minutes and an
 * XP or cash sprite. UseToken takes one token through BoostTokens, redraws this entry, adds the
 * duration times 60 to the player's matching boost timer, and asks the TokensPanel to redraw its
 * boost status.
 */
using UFS2.Tokens;

using UnityEngine;
using UnityEngine.UI;

public class TokenPrefabItem : MonoBehaviour
{
    [SerializeField] private Text amountText;
    [SerializeField] private Text timeText;
    [SerializeField] private Image tokenImage;
    /// <summary>
    /// Index 0 is the XP sprite and index 1 the cash sprite.
    /// </summary>
    [SerializeField] private Sprite[] tokensSprites;

    [SerializeField] private BoostToken token;

    public void Initialize(BoostToken tokenvalue)
    {
        token = tokenvalue;
        amountText.text = string.Format("x{0}", token.amount);
        timeText.text = string.Format("{0} {1}", token.durationTime, LanguageManager.Instance.GetText("MINUTES_LONG"));
        switch (token.type)
        {
            case BoostToken.tokenType.TokenXP:
                tokenImage.sprite = tokensSprites[0];
                break;
            case BoostToken.tokenType.TokenCash:
                tokenImage.sprite = tokensSprites[1];
                break;
        }

        // An entry with zero tokens is still shown but cannot be clicked.
        if (token.amount == 0) GetComponent<Button>().interactable = false;
    }

    public void UseToken()
    {
        // One token is taken from the entry BoostTokens finds by duration and type, and then this
        // entry's text is redrawn from its stored token.
        BoostTokens.GetBoostToken(token.durationTime, token.type).SubAmount(1);
        RefreshData(token);

        switch (token.type)
        {
            case BoostToken.tokenType.TokenXP:
                try
                {
                    // Minutes are multiplied by 60, so a 15-minute token adds 900. Errors are only
                    // logged, so the status images are still refreshed afterwards.
                    GameManager.Instance._playerData.AddExpBoostTime(token.durationTime * 60);
                }
                catch (System.Exception e)
                {
                    Debug.LogError(e);
                }
                break;
            case BoostToken.tokenType.TokenCash:
                try
                {
                    GameManager.Instance._playerData.AddCashBoostTime(token.durationTime * 60);
                }
                catch (System.Exception e)
                {
                    Debug.LogError(e);
                }
                break;
            default:
                Debug.LogError("Token dont have a Type");
                break;
        }

        FindObjectOfType<TokensPanel>().InitializeBoostImages();
    }

    private void RefreshData(BoostToken token)
    {
        amountText.text = string.Format("x{0}", token.amount);
        timeText.text = string.Format("{0} {1}", token.durationTime, LanguageManager.Instance.GetText("MINUTES_LONG"));

        // An emptied entry also turns off Hover and resets its background to Hover's normalImage.
        if (token.amount == 0)
        {
            GetComponent<Button>().interactable = false;
            GetComponent<Hover>().enabled = false;
            GetComponent<Image>().sprite = GetComponent<Hover>().normalImage;
        }
    }
}

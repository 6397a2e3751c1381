/*
 * Shows one tournament prize and pays it out when collected, then removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentRewardPopUpItem : MonoBehaviour
{

    public string tournamentName = "";
    public Text tournamentNameText;
    public Text positionText;
    public Text cashText;
    public Text rankingpointsText;
    public int position;
    public int cash;
    public int rankingPoints;

    // Use this for initialization
    void Start()
    {
        // position is zero-based; 0 is shown as 1.
        int index = position + 1;
        cashText.text = cash.ToString();
        rankingpointsText.text = rankingPoints.ToString();
        positionText.text = index.ToString();
        tournamentNameText.text = tournamentName;
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void CollectButton()
    {
        // Only position 0, shown as first place, counts as a tournament win in the save data.
        if(position == 0)
        {
            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerTournamentsWon++;
        }

        // cash and rankingPoints must be set before the button is used; both go through the player
        // data's add-or-subtract methods.
        GameManager.Instance._playerData.AddSubPlayerCashValue(cash);
        GameManager.Instance._playerData.AddSubPlayerRankingPoints(rankingPoints);
        GameManager.Instance.PlayOnClickSound();
        Destroy(gameObject);
    }
}

/*
 * Shows one collectable ranking reward and claims it by its zero-based position in GameManager's
 * rankingReward table.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingRewardPopUpItem : MonoBehaviour {

    public Text positionText;
    public Text cashText;
    public Text expText;
    public Text questpointsText;
    public int position;
    public void CollectButton()
    {
        // The reward is granted by position before the popup item destroys itself.
        GameManager.Instance._playerData.CollectRewardFromRankingButton(position);
        GameManager.Instance.PlayOnClickSound();
        Destroy(gameObject);
    }
    // Use this for initialization
    void Start () {
        // The displayed rank is one-based: position 0 shows as 1.
        int index = position+1;
        cashText.text = GameManager.Instance.rankingReward[position].cash.ToString();
        expText.text = GameManager.Instance.rankingReward[position].exp.ToString();
        questpointsText.text= GameManager.Instance.rankingReward[position].questPoints.ToString();
        positionText.text = index.ToString();
    }
    // Update is called once per frame
    void Update () {
		
	}
}

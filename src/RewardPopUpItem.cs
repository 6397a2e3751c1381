/*
 * A popup that pays out one quest reward. id holds the quest uid and type selects the player-data
 * call: Common, Epic and Legendary go to the daily reward method, while Weekly and Monthly go to
 * their own methods. The popup then destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardPopUpItem : MonoBehaviour
{

    public Text rewardText;
    public int id;
    public GameManager.GameQuest.Type type;

    public void ClaimRewardButton()
    {
        switch (type)
        {
            case GameManager.GameQuest.Type.Common:
                GameManager.Instance._playerData.GetRewardFromQuest(id);
                break;
            case GameManager.GameQuest.Type.Epic:
                GameManager.Instance._playerData.GetRewardFromQuest(id);
                break;
            case GameManager.GameQuest.Type.Legendary:
                GameManager.Instance._playerData.GetRewardFromQuest(id);
                break;
            case GameManager.GameQuest.Type.Weekly:
                GameManager.Instance._playerData.GetRewardFromWeeklyQuest(id);
                break;
            case GameManager.GameQuest.Type.Monthly:
                GameManager.Instance._playerData.GetRewardFromMonthlyQuest(id);
                break;
            default:
                break;
        }

        // Runs whatever the type is, so a type matching no case closes the popup without any
        // payout.
        Destroy(gameObject);
    }
    // Start is called before the first frame update
    void Start()
    {

    }
}

/*
 * Pays out one rentier reward when its button is pressed: the id field selects an entry in
 * GameManager's rentierRewards, whose cash, experience and quest points go to the player, and then
 * the item's own GameObject is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class RentierItem : MonoBehaviour
{
    public Text moneyText;
    public Text expText;
    public Text questPointText;
    /// <summary>
    /// Must be set to a valid rentierRewards index before the button is used, since -1 would fail
    /// the lookup.
    /// </summary>
    public int id = -1;

    public void RentierRewardButton()
    {
        GameManager.Instance._playerData.AddSubPlayerCashValue(GameManager.Instance.rentierRewards[id].cash);
        GameManager.Instance._playerData.AddSubPlayerExp(GameManager.Instance.rentierRewards[id].exp);
        GameManager.Instance._playerData.AddSubPlayerQuestPoints(GameManager.Instance.rentierRewards[id].questPoint);

        Destroy(gameObject);
    }

    /// <summary>
    /// GetComponentInParent also checks g itself, so this hides g or its nearest ancestor that
    /// carries an Image.
    /// </summary>
    public void DisableParentItem(GameObject g)
    {
        g.GetComponentInParent<Image>().gameObject.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {

    }
}

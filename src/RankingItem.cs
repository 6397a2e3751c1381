// One row of the ranking list, filled by RankingManager.
using UnityEngine;
using UnityEngine.UI;

public class RankingItem : MonoBehaviour
{
    [HideInInspector]
    public int position;

    public Text posText;
    public Text nameText;
    public Text totalWeightText;
    public Text biggestfishText;
    public Text amountOfFishText;
    public Text rankingPointsText;
}

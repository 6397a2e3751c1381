using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Text fields filled by RankingManager.ShowPlayerLead; holds no logic of its own.
/// </summary>
public class RewardRankItem : MonoBehaviour
{
    public Text cash;
    public Text exp;
    public Text questPoints;
    public Text points;
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {

    }
}

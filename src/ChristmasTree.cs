/*
 * On every physics step, activates tree prize objects 0 through the save's lastGetPrizeIndex.
 * treePrizes must have more entries than that index. A value of -1 or lower shows none.
 */
using UnityEngine;

public class ChristmasTree : MonoBehaviour
{
    [SerializeField]
    private GameObject[] treePrizes;

    private int playerProfileIndex;

    private void Start()
    { 
        playerProfileIndex = GameManager.Instance._playerData.currentPlayerProfileIndex;
    }

    private void FixedUpdate()
    {
        for (int i = 0; i <= SaveDataManager.Instance.GetCurrentPlayerData().ChristmasData.lastGetPrizeIndex; i++)
        {
            if (!treePrizes[i].activeSelf)
            {
                treePrizes[i].SetActive(true);
            }
        }
    }
}

/*
 * Tracks how many ZombieBass the player has caught toward the Halloween quest and shows the prizes
 * earned. The catch count is kept in the current player's save data. Refresh sets the progress bar
 * and marks reached prize slots, and CheckHalloweenFish adds a catch and opens a prize panel at
 * each threshold. Once the last threshold is reached, the "Done" trigger fires every 2 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class HalloweenQuestManager : MonoBehaviour
{
    [SerializeField] private Sprite[] prizesSprite;
    [SerializeField] private Image[] prizesImage;
    [SerializeField] private Image progressBar;
    [SerializeField] private GameObject prizesPrefab;
    /// <summary>
    /// This is the count that fills the progress bar. A saved total at or above it removes the
    /// quest on Start.
    /// </summary>
    [SerializeField] private int maxFishTotal = 50;


    private HalloweenPrize currentShowPrize;

    /// <summary>
    /// These are the catch counts that unlock each prize. They share indexes with prizesImage and
    /// with the prize arrays in HalloweenPrize.
    /// </summary>
    [SerializeField] private int[] prizeFishTotal;

    private bool isStarted;

    private Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        if (SaveDataManager.Instance.GetCurrentPlayerData().TotalZombiesFish >= maxFishTotal)
        {
            // Destroy takes effect at the end of the frame, so Start still gets the animator and
            // refreshes the display first.
            QuestDestroy();
        }

        animator = GetComponent<Animator>();

        Refresh();
    }


    void Update()
    {
        if (isStarted)
            animator.SetBool("isStarted", true);
    }

    private void Refresh()
    {
        int fishTotal = SaveDataManager.Instance.GetCurrentPlayerData().TotalZombiesFish;


        // With a total of 25 and a maximum of 50, the bar is filled to 0.5.
        float progress = (float) fishTotal / (float) maxFishTotal;

        progressBar.fillAmount = progress;


        for (int i = 0; i < prizeFishTotal.Length; i++)
        {
            if (prizeFishTotal[i] <= fishTotal)
            {
                // prizesSprite[1] is used as the sprite for a prize that has been reached.
                prizesImage[i].sprite = prizesSprite[1];

                if (i == prizeFishTotal.Length - 1)
                {
                    InvokeRepeating("DoneQuest", 2, 2);
                }
            }
        }
    }

    public void CheckHalloweenFish(GameManager.FishSpecies fishSpecies)
    {
        if (fishSpecies != GameManager.FishSpecies.ZombieBass)
            return;

        SaveDataManager.Instance.GetCurrentPlayerData().TotalZombiesFish += 1;

        Refresh();

        int totalFish = SaveDataManager.Instance.GetCurrentPlayerData().TotalZombiesFish;

        for (int i = 0; i < prizeFishTotal.Length; i++)
        {
            // A prize opens only when the total equals a threshold exactly, so a catch that passes
            // a threshold without landing on it shows nothing.
            if (prizeFishTotal[i] == totalFish)
                ShowPrize(i);
        }
    }

    private void ShowPrize(int indexPrize)
    {
        // While a prize panel is still open, a newly reached prize is not shown. Unity's null
        // check becomes false once that panel has been destroyed.
        if (currentShowPrize)
            return;

        // The panel is created under this object's parent, so it does not disappear when this
        // object is destroyed.
        currentShowPrize = Instantiate(prizesPrefab, transform.parent).GetComponent<HalloweenPrize>();

        currentShowPrize.Setup(indexPrize);
    }


    private void DoneQuest()
    {
        animator.SetTrigger("Done");
    }

    private void QuestDestroy()
    {
        Destroy(gameObject);
    }

    public void SetStarted()
    {
        isStarted = true;
    }
}

/*
 * Runs a seasonal quest. Catching any of five carp species raises a per-player fish count kept in
 * save data. That count fills a progress bar up to maxFishTotal and unlocks prize images at the
 * counts in prizeFishTotal. Collected sock indexes fill sock slots and give a prize when the fifth
 * arrives, and both paths unlock a Steam achievement once. Shortly after Start the manager opens a
 * welcome pop-up and freezes the player's look and movement; ChristmasPlayerData is the
 * serializable state it reads and writes through SaveDataManager.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System.Collections;

/// <summary>
/// Per-player quest state; a lastGetPrizeIndex of -1 means no fish prize has been given yet.
/// </summary>
[System.Serializable]
public sealed class ChristmasPlayerData
{
    public int christmasFish = 0;
    public List<int> sockCollectId = new List<int>();
    public bool isChristamasEventDone = false;
    public int lastGetPrizeIndex = -1;

    public void ResetValues()
    {
        christmasFish = 0;
        sockCollectId.Clear();
        isChristamasEventDone = false;
        lastGetPrizeIndex = -1;
    }
}

public class ChristmasEventManager : MonoBehaviour
{
    [SerializeField] private Sprite[] prizesSprite;
    [SerializeField] private Image[] prizesImage;
    [SerializeField] private Image progressBar;

    [SerializeField] private GameObject prizesPrefab;
    [SerializeField] private GameObject WelcomePrefab;
    [SerializeField] private GameObject SockPrizesPrefab;
    [SerializeField] private GameObject SockAnimatePrefab;

    [SerializeField] private AudioSource audioSource;

    [SerializeField] private Sprite sockSprite;
    [SerializeField] private Image[] socksImage;


    private ChristmasPrize currentShowPrize;
    private ChristmasSockPrize currentSocketShowPrize;

    [HideInInspector] private WelcomePopUp currentWelcome;
    public WelcomePopUp CurrentWelcome
    {
        get
        {
            return currentWelcome;
        }
    }

    /// <summary>
    /// Fish counts at which each prize unlocks; entry i pairs with prizesImage[i] and is the index
    /// passed to ShowPrize.
    /// </summary>
    [SerializeField] private int[] prizeFishTotal;
    [SerializeField] private int maxFishTotal = 50;

    private bool isStarted = false;

    private Animator animator;

    private int currentPlayerProfileIndex;

    private FScriptsHandler fScriptsHandler;
    // Start is called before the first frame update
    void Start()
    {
        currentPlayerProfileIndex = GameManager.Instance._playerData.currentPlayerProfileIndex;
        fScriptsHandler = FindObjectOfType<FScriptsHandler>();
         
        animator = GetComponent<Animator>();
        Refresh();
        // Invoke calls the welcome pop-up by method name after 0.1 seconds, so renaming
        // ShowWelcomePopUp breaks it without a compile error.
        Invoke("ShowWelcomePopUp", 0.1f);
    }

    // Update is called once per frame
    void Update()
    {
        // With dev mode on, pressing X counts one common carp through the same path as a real
        // catch.
        if(GameManager.Instance.isDevModeAllowed && Input.GetKeyDown(KeyCode.X))
        {
            CheckChristmasFish(GameManager.FishSpecies.CarpCommon);
        }
        
        // Once SetStarted runs, the animator bool is set again every frame; nothing here clears
        // it.
        if(isStarted)
        {
            animator.SetBool("isStarted", true);
        }
    }
    
    void ShowWelcomePopUp()
    {
        currentWelcome = Instantiate(WelcomePrefab, transform.parent).GetComponent<WelcomePopUp>();
        fScriptsHandler.m_PlayerMain.firstPersonController.frezzeRotation = true;
        fScriptsHandler.m_PlayerMain.firstPersonController.frezzePosition = true;
    }
    public void Refresh()
    {
        int fishTotal = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().ChristmasData.christmasFish;
        // Float division gives the bar fill; for example, 25 of 50 fish gives 0.5.
        float progress = ((float)fishTotal) / ((float)maxFishTotal);

        progressBar.fillAmount = progress;

        for (int i = 0; i < prizeFishTotal.Length; i++)
        {
            // Reached thresholds switch to prizesSprite[1]; unreached ones are left as they are.
            if(prizeFishTotal[i] <= fishTotal)
            {
                prizesImage[i].sprite = prizesSprite[1];
            }
        }

        // One slot per collected entry is filled in order, whichever sock index was collected.
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().ChristmasData.sockCollectId.Count; i++)
        {
            socksImage[i].sprite = sockSprite;
        }
    }

    public void CheckChristmasFish(GameManager.FishSpecies fishSpecies)
    {
        
        if(fishSpecies == GameManager.FishSpecies.CarpCommon ||
            fishSpecies == GameManager.FishSpecies.CarpMirror ||
            fishSpecies == GameManager.FishSpecies.CarpSezan ||
            fishSpecies == GameManager.FishSpecies.CarpCrucian ||
            fishSpecies == GameManager.FishSpecies.CarpGrass)
        {
            // The count is written to save data before Refresh, so the bar and images show the new
            // catch.
            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().ChristmasData.christmasFish++;
            Refresh();

            int fishNumber =  Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().ChristmasData.christmasFish;

            //Decor Christmas Tree STEAM ACHIEVEMENTS
            if(fishNumber >= 50 && !Singleton<SaveDataManager>.Instance.IsCurrentlySandbox())
            {
                // Reached only at 50 or more fish outside sandbox mode. GetAchievement must
                // succeed and report the achievement still locked; StoreStats runs only if
                // SetAchievement succeeds.
                if(Steamworks.SteamUserStats.GetAchievement("DECORATE_CHRISTMAS_TREE", out bool check))
                {
                    if(check == false)
                    {
                        
                        if(Steamworks.SteamUserStats.SetAchievement("DECORATE_CHRISTMAS_TREE") == true)
                        {
                            Steamworks.SteamUserStats.StoreStats();
                        }
                    }   
                }
            }

                

            for (int i = 0; i < prizeFishTotal.Length; i++)
            {
                // Matching on equality fires each threshold once, on the catch that lands exactly
                // on it; with thresholds 10 and 25, the 25th fish shows prize 1.
                if (prizeFishTotal[i] == fishNumber)
                {
                    ShowPrize(i);
                }
            }
        }
    }

    void ShowPrize(int indexPrize)
    {
        // While a prize pop-up is still alive, new prizes are skipped, and a skipped index is not
        // recorded in lastGetPrizeIndex.
        if(currentShowPrize)
        {
            return;
        }
        currentShowPrize = Instantiate(prizesPrefab, transform.parent).GetComponent<ChristmasPrize>();
        currentShowPrize.Setup(indexPrize);
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().ChristmasData.lastGetPrizeIndex = indexPrize;
    }

    public void RefreshData()
    {
        StartCoroutine(RefreshDataIE());
    }
    IEnumerator RefreshDataIE()
    {
        yield return new WaitForSeconds(1.3f);
        Refresh();
        
    }
    public void AddSock(int sockIndex)
    {
        // Indexes are appended without a duplicate check, so a repeated index also counts toward
        // the five.
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().ChristmasData.sockCollectId.Add(sockIndex);

        // Only the exact fifth entry triggers the prize and achievement, so they fire once unless
        // sockCollectId is cleared.
        if(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().ChristmasData.sockCollectId.Count == 5)
        {
            currentSocketShowPrize = Instantiate(SockPrizesPrefab, transform.parent).GetComponent<ChristmasSockPrize>();
            currentSocketShowPrize.Setup(0,1);

            //CHRISTMAS ACHIE
            if(Steamworks.SteamUserStats.GetAchievement("FIND_ALL_SOCKS", out bool check))
            {
                if(check == false)
                {
                    if(Steamworks.SteamUserStats.SetAchievement("FIND_ALL_SOCKS") == true)
                    {
                        Steamworks.SteamUserStats.StoreStats();
                    }
                }   
            }   
        }

       
        GameObject sock = Instantiate(SockAnimatePrefab, transform.parent);
        ChristmasSockAnimate christmasSockAnimate = sock.GetComponent<ChristmasSockAnimate>();
        // The animation gets the new count, not the sock index, so the first sock collected gets
        // ID 1.
        christmasSockAnimate.sockID = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().ChristmasData.sockCollectId.Count;


        
    }

    void DoneQuest()
    {
        animator.SetTrigger("Done");
    }

    void QuestDestroy()
    {
        
        Destroy(gameObject);

    }

    public void SetStarted()
    {
        isStarted = true;
    }

    public void PlayGetSockSound()
    {
        audioSource.Play();
    }
}

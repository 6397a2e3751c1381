/*
 * Drives the home menu screen: it switches between the panels in homeContents, fills the header,
 * profile, fish net and residence readouts from the current player's save data, and routes menu
 * buttons to PlayerHeader panels or scene loads. OnEnable runs GetData at once and ShowContent
 * after the frame ends, and ShowContent refreshes the data again and recolors buttons depending on
 * tutorial and residence state. GoFishing depends on lastPlayLocationIndex, which only GetData
 * sets. Whether a fishing scene is running (FScriptsHandler.Instance present) or the residence is
 * loaded (GameManager.Instance.playerResidence set) decides which buttons and lists appear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Home : MonoBehaviour
{
    [Header("Go Fishing")]
    public Image GoFishingImage;
    public Text GoFishingText;
    public Text GoFishingNameText;
    [Header("Header")]
    public Text levelValueText;
    public Text xPValueText;
    public Image xpProgressBarImage;
    [Header("Profile")]
    public RawImage profileAvatar;
    public Text profileLevelValueText;
    public Text profileXpValueText;
    public Image profileXpProgressBarImage;
    public Text profileGametimeValueText;
    public Text profileFishCaughtValueText;
    public Text profileRankingPointsValueText;
    public Text profileTournamentsValueText;
    public Text completedDailyQuestsValueText;
    public Text completedWeeklyQuestsValueText;
    public Text completedMonthlyQuestsValueText;
    [Header("Residence")]
    public Text ResidenceFishAquariumsText;
    public Text ResidenceTotalAquariumsText;
    public Text ResidenceTotalTrophiesText;
    [Header("Fish Net")]
    public Text FishNetLevelText;
    public Text FishNetCapacityText;
    public Text FishNetTotalFishText;
    public Text FishNetXpText;
    public Image FishNetLevelProgress;

    public Text FishStatsWeightText;
    public Text FishStatsAmoutText;

    public Button ShowFishNetButton;
    public Button ShowResidenceButton;

    public GameObject[] homeContents;

    public GameObject tournamentsGameObject;
    public GameObject tournamentsBannedGameObject;
    public GameObject inventoryGameObject;
    public GameObject ShopGameObject;

    public BaitFishListItem BaitFishListItemPrefab;
    public GameObject BaitFishListScrollView;

    [SerializeField] private Sprite ResidenceSprite;
    [SerializeField] private Sprite TournamentSprite;
    [SerializeField] private LocalizationUIText tournamentLocalizationText;

    public Color activePanelColor;
    public Color inactivePanelColor;
    public Color inactiveTextColor;
    /// <summary>
    /// Index into GameManager.Instance.gameLocations, copied from the player profile in GetData and
    /// used by GoFishing to pick the scene to load.
    /// </summary>
    int lastPlayLocationIndex;
    private MainGameScene mgscene;
    /// <summary>
    /// Raised at the start of ShowContent with the requested index, including -1, before any panel
    /// is toggled.
    /// </summary>
    public static event Action<int> OnShowContent;
    /// <summary>
    /// Index passed to the latest ShowContent call; Update reads it to decide where the back input
    /// goes.
    /// </summary>
    public int lastDisplayedContent;

    private void Start()
    {
        // The residence button is hidden both inside a fishing scene and when already in the
        // residence, so it stays visible only when neither holds.
        if(FScriptsHandler.Instance != null)
        {
            ShowResidenceButton.gameObject.SetActive(false);
        }
        if (GameManager.Instance.playerResidence)
        {
            ShowResidenceButton.gameObject.SetActive(false);
        }

        mgscene = FindObjectOfType<MainGameScene>();

        ShowFisheshOnMap();
    }

    private void FixedUpdate()
    {
            // Keeps the tournaments ban overlay in step with the server ban flag; SetActive is
            // called only when the state actually differs.
            if (ServerManager.isBanned)
            {
                if (!tournamentsBannedGameObject.activeSelf)
                {
                    tournamentsBannedGameObject.SetActive(true);
                }
            }
            else
            {
                if (tournamentsBannedGameObject.activeSelf)
                {
                    tournamentsBannedGameObject.SetActive(false);
                }
            }
    }


    private void Update()
    {
        // Back input goes from content 2 (the panel OnEnable opens for forceShowFishNet) back to
        // content 1, and from any other content to content 0.
        if (InputManager.isBPressed || InputManager.isExit)
        {
            if(lastDisplayedContent == 2)
            {
                ShowContent(1);
            }
            else
            {
                ShowContent(0);
            }
        }
    }

    private void ShowFisheshOnMap()
    {
        // The bait fish list is filled only in a fishing scene outside the residence; otherwise
        // the scroll view is hidden and nothing is instantiated.
        if(GameManager.Instance.playerResidence != null || FScriptsHandler.Instance == null)
        {
            BaitFishListScrollView.gameObject.SetActive(false);
            return;
        }

        int playLocationIndex = GameManager.Instance._playerData.Player[GameManager.Instance._playerData.currentPlayerProfileIndex].
            lastPlayLocationIndex;

        GameManager.FishSpecies[] test = GameManager.Instance.gameLocations[playLocationIndex].fishSpecies;

        GameManager.FishSpecies left = GameManager.Instance.gameFish[0].speciesName;
        // One list item per species listed for the last played location, matched to its GameFish
        // entry by species name; a location with 2 species yields 2 items.
        foreach (var item in test)
        {
            GameManager.GameFish fundObject = GameManager.Instance.gameFish.ToList().FirstOrDefault(x => x.speciesName == item);
            BaitFishListItem baitFishListItem = Instantiate(BaitFishListItemPrefab, BaitFishListScrollView.transform);
            baitFishListItem.Initialize(fundObject);
        }
    }



    public void ShowContent(int index)
    {
        OnShowContent?.Invoke(index);

        // All panels are hidden first so at most one is active; index -1 leaves every panel hidden
        // and skips the data refresh and button coloring below.
        for (int i = 0; i < homeContents.Length; i++)
        {
            homeContents[i].SetActive(false);
        }
        lastDisplayedContent = index;

        if (index == -1)
        {
            return;
        }

        homeContents[index].SetActive(true);
        
        // Every panel switch reloads the values, so readouts stay current.
        GetData();

        // While a tutorial runs, the inventory and shop entries are greyed out, matching
        // OpenInventory and OpenShop, which ignore clicks in that case.
        if (TutorialManager.Instance)
        {
            // Set buttons inactive
            inventoryGameObject.GetComponent<Image>().color = inactivePanelColor;
            inventoryGameObject.GetComponentInChildren<Text>().color = inactiveTextColor;

            ShopGameObject.GetComponent<Image>().color = inactivePanelColor;
            ShopGameObject.GetComponentInChildren<Text>().color = inactiveTextColor;

            return;
        }

        // Set buttons active
        inventoryGameObject.GetComponent<Image>().color = activePanelColor;
        inventoryGameObject.GetComponentInChildren<Text>().color = activePanelColor;

        ShopGameObject.GetComponent<Image>().color = activePanelColor;
        ShopGameObject.GetComponentInChildren<Text>().color = activePanelColor;

        // In the residence the Go Fishing tile is drawn with the inactive colors.
        if (GameManager.Instance.playerResidence)
        {
            GoFishingImage.color = inactivePanelColor;
            GoFishingText.color = inactiveTextColor;
        }
    }

    /// <summary>
    /// Copies the current profile's values into the readouts of every panel, whichever one is
    /// shown, and stores lastPlayLocationIndex for GoFishing.
    /// </summary>
    void GetData()
    {
        //Fish Net
        int currentPlayerProfileIndex = GameManager.Instance._playerData.currentPlayerProfileIndex;
        FishNetLevelText.text = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNetLevel.ToString();
        FishNetCapacityText.text = GameManager.Instance.ConvertWeight(GameManager.Instance._playerData.GetFishNetCapacity());
        FishNetTotalFishText.text = GameManager.Instance.ConvertWeight(GameManager.Instance._playerData.GetUsedFishNet());
        FishNetXpText.text = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNetExp.ToString() + " XP";
        // Fish net progress uses the max XP of the current level, stored zero-based: at level 1
        // with 40 XP and fishNetMaxExp[0] = 200 the bar fills to 0.2. The level must be at least
        // 1.
        FishNetLevelProgress.fillAmount = (float)Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNetExp / (float) GameManager.Instance._playerData.fishNetMaxExp[Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNetLevel - 1];

        
        // Shown as used/capacity, both in the weight format produced by ConvertWeight.
        FishStatsWeightText.text = GameManager.Instance.ConvertWeight(GameManager.Instance._playerData.GetUsedFishNet()) + "/" +
            GameManager.Instance.ConvertWeight(GameManager.Instance._playerData.GetFishNetCapacity());
        if(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNet.Count == 0)
        {
            FishStatsAmoutText.text = "0";
        }
        else
        {
            FishStatsAmoutText.text = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNet.Count.ToString();
        }

        // The fish net button is clickable only when the net holds at least one fish.
        if(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNet.Count == 0)
        {
            ShowFishNetButton.interactable = false;
        }
        else
        {
            ShowFishNetButton.interactable = true;
        }

        // Profiles
        lastPlayLocationIndex = GameManager.Instance._playerData.Player[GameManager.Instance._playerData.currentPlayerProfileIndex].lastPlayLocationIndex;
        // The Go Fishing tile shows the first map image and the name of the last played location.
        GoFishingImage.sprite = GameManager.Instance.gameLocations[lastPlayLocationIndex].GetScreenMapImage(0);
        GoFishingNameText.text = GameManager.Instance.gameLocations[lastPlayLocationIndex].name;
        // Inside a fishing scene the Go Fishing label is hidden, matching GoFishing, which then
        // loads no scene.
        if(FScriptsHandler.Instance != null)
        {
            GoFishingText.enabled = false;
        }
        else
        {
            GoFishingText.enabled = true;
        }

        levelValueText.text = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLevel.ToString();
        xPValueText.text = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerExp.ToString() + " XP";
        // Cast to float so the ratio is fractional: 250 XP of 1000 gives a fill of 0.25.
        xpProgressBarImage.fillAmount = (float)Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerExp /
                                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMaxExp;

        //Profile
        profileLevelValueText.text = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLevel.ToString();
        profileXpValueText.text = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerExp.ToString() + " XP";
        profileXpProgressBarImage.fillAmount = (float)Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerExp /
                                                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMaxExp;
        // Game time is shown in whole hours: 7200 seconds gives "2h".
        profileGametimeValueText.text = Mathf.RoundToInt(GameManager.Instance._playerData.GetGameTimeInSeconds() / 3600).ToString() + "h";
        profileFishCaughtValueText.text = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TotalFish.ToString();
        profileRankingPointsValueText.text = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRankingPoints.ToString();
        completedDailyQuestsValueText.text = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().CompletedDailyQuests.ToString();
        completedWeeklyQuestsValueText.text = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().CompletedWeeklyQuests.ToString();
        completedMonthlyQuestsValueText.text = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().CompletedMonthlyQuests.ToString();
        profileTournamentsValueText.text = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerTournamentsWon.ToString();

        //Residence
        ResidenceFishAquariumsText.text = GetAquariumsFish("CURRENT").ToString();
        ResidenceTotalAquariumsText.text = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium.Count.ToString();
        ResidenceTotalTrophiesText.text = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerTrophy.Count.ToString();
    }

    /// <summary>
    /// Sums over all saved aquariums: "CURRENT" adds each aquarium's fish count, "MAX" adds its
    /// maxCapacity, and any other string returns 0. Aquariums holding 3 and 2 fish give 5 for
    /// "CURRENT".
    /// </summary>
    private int GetAquariumsFish(string valueType)
    {
        int fish = 0;
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium.Count; i++)
        {
            if(valueType == "CURRENT")
            fish += Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[i].fish.Count;
            if (valueType == "MAX")
                fish += Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[i].maxCapacity;
        }
        return fish;
    }

    public void GoToResidence()
    {
        // The residence scene is not loaded from inside a fishing scene.
        if (FScriptsHandler.Instance != null)
        {
            return;
        }

        GameManager.Instance.LoadScene("Residence", false);
    }

    public void OpenSettings()
    {
        FindObjectOfType<PlayerHeader>().ShowSettings();
    }

    public void OpenInventory()
    {
        // Opening the inventory, shop and gameplay panels through PlayerHeader is blocked while a
        // tutorial is running.
        if (TutorialManager.Instance)
            return;

        FindObjectOfType<PlayerHeader>().ShowEquipment();
    }

    public void OpenShop()
    {
        if (TutorialManager.Instance)
            return;

        FindObjectOfType<PlayerHeader>().ShowShop();
    }

    public void Gameplay()
    {
        if (TutorialManager.Instance)
            return;

        FindObjectOfType<PlayerHeader>().ShowGameplay();
    }


    public void GoFishing()
    {
        // The additive scene is unloaded first in every case; the location scene is loaded only
        // outside a fishing scene, using the index GetData last stored.
        GameManager.Instance.UnloadAddectiveScene();

        if (FScriptsHandler.Instance == null)
        {
            GameManager.Instance.LoadScene(GameManager.Instance.gameLocations[lastPlayLocationIndex].sceneName, false);
        }
    }

    public void OpenTournaments()
    {
        // In sandbox mode the tournaments tile opens the residence panel instead, matching the
        // sprite and label swap in OnEnable.
        if (Singleton<SaveDataManager>.Instance.IsCurrentlySandbox())
        {
            FindObjectOfType<PlayerHeader>().ShowResidence();
        }
        else
        {
            FindObjectOfType<PlayerHeader>().ShowTournaments();
        }
    }

    public void PlayOnClickSound()
    {
        GameManager.Instance.PlayOnClickSound();
    }

    private void OnEnable()
    {
        // The coroutine delays ShowContent to the end of the frame, while GetData runs at once so
        // the readouts are filled immediately.
        StartCoroutine(ShowContentDelay(0));

        GetData();

        // The same tile doubles as the residence entry in sandbox mode: its sprite and
        // localization key switch with the mode.
        if (Singleton<SaveDataManager>.Instance.IsCurrentlySandbox())
        {
            tournamentsGameObject.GetComponent<Image>().sprite = ResidenceSprite;
            tournamentLocalizationText.key = "RESIDENCE_GRID";
        }
        else
        {
            tournamentsGameObject.GetComponent<Image>().sprite = TournamentSprite;
            tournamentLocalizationText.key = "TOURNAMENTS";
        }

    }

    IEnumerator ShowContentDelay(int index)
    {
        yield return new WaitForEndOfFrame();

        // A pending forceShowFishNet request opens content 2 once and clears the flag, so later
        // enables fall back to the requested index.
        if (GameManager.Instance._playerData.forceShowFishNet)
        {
            ShowContent(2);
            GameManager.Instance._playerData.forceShowFishNet = false;
        }
        else
        {
            ShowContent(index);
        }
       
    }
}

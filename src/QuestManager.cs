/*
 * Drives the quest screen, which has three tabs (daily, weekly and monthly), each backed by a list
 * in the current player's save data and shown as cards built from prefabs into its own container.
 * OnEnable selects tab 0 through ChangeQuestConent. That method restyles the tab buttons, records
 * the tab in currentShowQuestIndex and calls ShowQuests, which clears all three containers and
 * rebuilds only the selected one. Every frame, Update advances the player data's daily, weekly and
 * monthly timers and then refreshes the countdowns, quest points and localized headers. Start
 * picks the header, mask and camera pose from whichever scene objects exist, and OnDestroy
 * restores the canvas that Start hid.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static GameManager;
using Random = UnityEngine.Random;
public class QuestManager : Singleton<QuestManager>
{
    [SerializeField] private Image mainContentMaskImage;
    [SerializeField] private Camera mCamera;
    [SerializeField] private PlayerHeader playerHeader;

    /// <summary>
    /// -1 means no tab is shown; 0 is daily, 1 weekly and 2 monthly. ChangeQuestConent returns
    /// early when asked for the tab already shown, so OnDisable resets this to -1 to force a full
    /// rebuild on the next OnEnable.
    /// </summary>
    private int currentShowQuestIndex = -1;

    public Transform QuestContainer;

    public Transform WeeklyQuestContainer;

    public Transform MonthlyQuestContainer;

    /// <summary>
    /// QuestTypeContent and QuestTypeButtonImage are indexed in step with the tab numbers, and
    /// ChangeQuestConent loops over three entries, so each array needs at least three elements.
    /// </summary>
    public GameObject[] QuestTypeContent;

    /// <summary>
    /// Only element 0 is read, for both the selected and the unselected tab buttons.
    /// </summary>
    public Sprite[] QuestTypeButtonSprites;

    public Image[] QuestTypeButtonImage;

    public AudioSource RewardAudioSource;

    /// <summary>
    /// Indexed by rarity in ShowQuests: 0 is Common, 1 Epic and 2 Legendary.
    /// </summary>
    public GameObject[] QuestItemPrefabs;

    /// <summary>
    /// Indexed by objective group: 0 for catch count and by species, 1 for by weight and total
    /// weight, 2 for spend time.
    /// </summary>
    public GameObject[] WeeklyQuestItemPrefabs;

    /// <summary>
    /// The monthly grouping differs from the weekly one: 0 for catch count and total weight, 1 for
    /// by weight and by species, 2 for spend time.
    /// </summary>
    public GameObject[] MonthlyQuestItemPrefabs;

    /// <summary>
    /// Instantiated by WeeklyQuestItem.GetRewardButton under this manager's transform, so the popup
    /// outlives the card that spawned it.
    /// </summary>
    public GameObject RewardPopUpPrefab;

    public Text timerText;

    public Text WeeklytimerText;

    public Text MonthlytimerText;

    public Text questpointsText;


    public Text QuestPointsTitlelText;

    public Text DailyCategoryText;
    public Text WeeklyCategoryText;
    public Text MonthlyCategoryText;
    /// <summary>
    /// Sets up one of three layouts. If FScriptsHandler exists, the header and mask are shown, the
    /// handler's canvas is hidden and its player camera pose is copied to mCamera. Otherwise, if a
    /// Residence is in the scene, the header and mask are shown and the pose comes from
    /// Camera.main, with no canvas touched. In any other scene, the header and mask are hidden.
    /// </summary>
    void Start()
    {
        if (FScriptsHandler.Instance)
        {
            playerHeader.gameObject.SetActive(true);
            mainContentMaskImage.enabled = true;
            // Hidden for as long as this screen lives; OnDestroy turns it back on.
            FScriptsHandler.Instance.m_Canvas.gameObject.SetActive(false);
            mCamera.transform.position = FScriptsHandler.Instance.m_PlayerMain.m_Camera.transform.position;
            mCamera.transform.rotation = FScriptsHandler.Instance.m_PlayerMain.m_Camera.transform.rotation;
        }
        else
        {

            if (FindObjectOfType<Residence>() != null)
            {
                playerHeader.gameObject.SetActive(true);
                mainContentMaskImage.enabled = true;
                mCamera.transform.position = Camera.main.transform.position;
                mCamera.transform.rotation = Camera.main.transform.rotation;
            }
            else
            {
                playerHeader.gameObject.SetActive(false);
                mainContentMaskImage.enabled = false;
            }

        }
    }
    /// <summary>
    /// The three timers are ticked before ShowTimer so that the countdown text reflects the state
    /// of this frame.
    /// </summary>
    void Update()
    {
        GameManager.Instance._playerData.QuestTimer();
        GameManager.Instance._playerData.WeeklyQuestTimer();
        GameManager.Instance._playerData.MonthlyQuestTimer();
        ShowTimer();
    }

    /// <summary>
    /// Opening the screen always lands on the daily tab. This works only because OnDisable has
    /// reset currentShowQuestIndex to -1; without that, reopening on tab 0 would skip the rebuild.
    /// </summary>
    private void OnEnable()
    {
        ChangeQuestConent(0);
    }
    /// <summary>
    /// The timer labels are hidden here and re-enabled by ShowTimer on the next Update after the
    /// screen is shown again.
    /// </summary>
    private void OnDisable()
    {
        timerText.gameObject.SetActive(false);
        WeeklytimerText.gameObject.SetActive(false);
        MonthlytimerText.gameObject.SetActive(false);
        currentShowQuestIndex = -1;
    }
    /// <summary>
    /// Undoes the canvas hiding done in Start. The null check covers scenes without the handler,
    /// where Start did not touch any canvas.
    /// </summary>
    private void OnDestroy()
    {
        if (FScriptsHandler.Instance != null)
        {
            FScriptsHandler.Instance.m_Canvas.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// QUEST CONTAINER
    /// </summary>
    private void InstantiateDailyQuest(int i, int cardindex)
    {
        // i indexes PlayerQuest and cardindex selects the rarity prefab. Daily cards show quest
        // points, not a cash reward, and store indexOfPlayerQuest so that ChangeQuest can later
        // replace this exact slot.
        var questitem = Instantiate(QuestItemPrefabs[cardindex], QuestContainer).GetComponent<QuestItem>();
        questitem.titleText.text = GameManager.Instance.GetQuestDescription(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[i].gameQuest);
        questitem.uid = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[i].uid;

        questitem.SetProgress(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[i].curentObjectiveProgress, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[i].gameQuest.objectiveValue);
        questitem.pointsText.text = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[i].gameQuest.points.ToString();
        questitem.indexOfPlayerQuest = i;
    }

    /// <summary>
    /// WEEKLY QUEST CONTAINER
    /// </summary>
    private void InstantiateWeeklyQuest(int i, int cardindex)
    {
        // A weekly card receives its description, localized category, "$"-prefixed cash reward and
        // progress. Its uid lets the card find its save-data entry again by value rather than by
        // position.
        var questitem = Instantiate(WeeklyQuestItemPrefabs[cardindex], WeeklyQuestContainer).GetComponent<WeeklyQuestItem>();
        questitem.QuestDescriptionText.text = GameManager.Instance.GetQuestDescription(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].gameQuest);
        questitem.QuestTypeText.text = GetQuestCategory(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].gameQuest);

        questitem.uid = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].uid;
        questitem.RewardText.text = "$" + Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].gameQuest.reward.ToString();

        questitem.SetProgress(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].curentObjectiveProgress, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].gameQuest.objectiveValue);
        questitem.indexOfPlayerQuest = i;
    }

    /// <summary>
    /// MONTHLY QUEST CONTAINER
    /// </summary>
    private void InstantiateMonthlyQuest(int i, int cardindex)
    {
        // Fills the same fields as a weekly card; only the prefab set and the source list differ.
        var questitem = Instantiate(MonthlyQuestItemPrefabs[cardindex], MonthlyQuestContainer).GetComponent<MonthlyQuestItem>();
        questitem.QuestDescriptionText.text = GameManager.Instance.GetQuestDescription(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].gameQuest);
        questitem.uid = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].uid;
        questitem.QuestTypeText.text = GetQuestCategory(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].gameQuest);
        questitem.RewardText.text = "$" + Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].gameQuest.reward.ToString();

        questitem.SetProgress(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].curentObjectiveProgress, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].gameQuest.objectiveValue);
        questitem.indexOfPlayerQuest = i;
    }

    /// <summary>
    /// SHOW QUESTS
    /// </summary>
    public void ShowQuests()
    {
        // All three containers are cleared even though only one is rebuilt, so hidden tabs never
        // keep stale cards. Daily cards are chosen by rarity, weekly and monthly cards by
        // objective type. An index of -1 or any other value leaves every container empty.
        GameManager.TruncateContainer(QuestContainer);
        GameManager.TruncateContainer(WeeklyQuestContainer);
        GameManager.TruncateContainer(MonthlyQuestContainer);
        switch (currentShowQuestIndex)
        {
            //DAILY
            case 0:
                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest.Count; i++)
                {
                    // Only Common, Epic and Legendary are matched here. A daily entry of any other
                    // Type value, such as Weekly or Monthly, gets no card.
                    switch (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[i].gameQuest.type)
                    {
                        case GameQuest.Type.Common:
                            InstantiateDailyQuest(i, 0);
                            break;
                        case GameQuest.Type.Epic:
                            InstantiateDailyQuest(i, 1);
                            break;
                        case GameQuest.Type.Legendary:
                            InstantiateDailyQuest(i, 2);
                            break;
                        default:
                            break;
                    }
                }
                break;

            //WEEKLY
            case 1:
                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest.Count; i++)
                {
                    // The same objective can use a different prefab per tab. For example,
                    // Catch_fish_total_weight uses weekly prefab 1 but monthly prefab 0. Objective
                    // types not listed get no card.
                    switch (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].gameQuest.questObjectiveType)
                    {
                        case GameQuest.QuestObjectiveType.Catch_fish:
                        case GameQuest.QuestObjectiveType.Catch_fish_by_species:
                            InstantiateWeeklyQuest(i, 0);
                            break;
                        case GameQuest.QuestObjectiveType.Catch_fish_by_weight:
                        case GameQuest.QuestObjectiveType.Catch_fish_total_weight:
                            InstantiateWeeklyQuest(i, 1);
                            break;
                        case GameQuest.QuestObjectiveType.Spend_time:
                            InstantiateWeeklyQuest(i, 2);
                            break;
                        default:
                            break;
                    }
                }
                break;
            //MONTHLY
            case 2:
                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest.Count; i++)
                {
                    switch (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].gameQuest.questObjectiveType)
                    {
                        case GameQuest.QuestObjectiveType.Catch_fish:
                        case GameQuest.QuestObjectiveType.Catch_fish_total_weight:
                            InstantiateMonthlyQuest(i, 0);
                            break;
                        case GameQuest.QuestObjectiveType.Catch_fish_by_weight:
                        case GameQuest.QuestObjectiveType.Catch_fish_by_species:
                            InstantiateMonthlyQuest(i, 1);
                            break;
                        case GameQuest.QuestObjectiveType.Spend_time:
                            InstantiateMonthlyQuest(i, 2);
                            break;
                        default:
                            break;
                    }
                }
                break;
            default:
                break;
        }

    }
    /// <summary>
    /// Re-rolls the quest at the given list position in the player data, then rebuilds the current
    /// tab so the new card appears. The index is a list position, so it only stays meaningful until
    /// that list is rebuilt.
    /// </summary>
    public void ChangeQuest(int indexOfPlayerQuest)
    {
        GameManager.Instance._playerData.RandomAndChangeOneQuest(indexOfPlayerQuest);
        ShowQuests();
    }

    /// <summary>
    /// Runs every frame. Outside sandbox, the points label reads points over cap; for example, 12
    /// points with a cap of 50 gives "12/50". In sandbox it shows the infinity sign instead.
    /// </summary>
    private void ShowTimer()
    {
        timerText.text = GameManager.Instance._playerData.GetMidnightTime();
        WeeklytimerText.text = GameManager.Instance._playerData.GetWeeklyMidnightTime();
        MonthlytimerText.text = GameManager.Instance._playerData.GetMonthlyMidnightTime();
        if (Singleton<SaveDataManager>.Instance.IsCurrentlySandbox())
        {
            questpointsText.text = "∞";
        }
        else
        {
            questpointsText.text = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().QuestPoints.ToString() + "/" + Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PointsCap.ToString();
        }


        // Localized strings are fetched every frame, so a language change shows up without
        // reopening the screen.
        QuestPointsTitlelText.text = LanguageManager.Instance.GetText("QUEST_POINTS");
        DailyCategoryText.text = LanguageManager.Instance.GetText("DAILY_QUESTS");
        WeeklyCategoryText.text = LanguageManager.Instance.GetText("WEEKLY_QUESTS");
        MonthlyCategoryText.text = LanguageManager.Instance.GetText("MONTHLY_QUESTS");


        // Turns back on the labels that OnDisable hid.
        timerText.gameObject.SetActive(true);
        WeeklytimerText.gameObject.SetActive(true);
        MonthlytimerText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Re-clicking the current tab returns at once without a rebuild. Otherwise all three buttons
    /// are reset to white with a black label and their animators enabled. The selected button is
    /// then made dark gray with a white label and its animator stopped, and ShowQuests builds its
    /// cards.
    /// </summary>
    public void ChangeQuestConent(int index)
    {
        if (currentShowQuestIndex == index) { return; }
        for (int i = 0; i < 3; i++)
        {

            QuestTypeContent[i].SetActive(false);
            QuestTypeButtonImage[i].sprite = QuestTypeButtonSprites[0];
            QuestTypeButtonImage[i].color = new Color32(255, 255, 255, 255);
            QuestTypeButtonImage[i].gameObject.GetComponentInChildren<Text>().color = new Color32(0, 0, 0, 255);
            QuestTypeButtonImage[i].gameObject.GetComponentInChildren<Animator>().enabled = true;

        }
        QuestTypeContent[index].SetActive(true);
        QuestTypeButtonImage[index].sprite = QuestTypeButtonSprites[0];
        QuestTypeButtonImage[index].color = new Color32(58, 58, 58, 255);
        QuestTypeButtonImage[index].gameObject.GetComponentInChildren<Text>().color = new Color32(255, 255, 255, 255);

        // Rebind resets the Animator to its default state before it is disabled, so the selected
        // button is not frozen in the middle of its animation.
        QuestTypeButtonImage[index].gameObject.GetComponentInChildren<Animator>().Rebind();
        QuestTypeButtonImage[index].gameObject.GetComponentInChildren<Animator>().enabled = false;

        currentShowQuestIndex = index;
        ShowQuests();

    }

    /// <summary>
    /// Maps an objective type to its localized category label. Any type not listed yields an empty
    /// string.
    /// </summary>
    private string GetQuestCategory(GameQuest gamequest)
    {
        string txt = "";
        switch (gamequest.questObjectiveType)
        {
            case GameQuest.QuestObjectiveType.Catch_fish:
                txt = LanguageManager.Instance.GetText("QUEST_CATCH_FISH_CATEGORY");
                break;
            case GameQuest.QuestObjectiveType.Catch_fish_by_species:
                txt = LanguageManager.Instance.GetText("QUEST_FISH_BY_SPECIES_CATEGORY");
                break;
            case GameQuest.QuestObjectiveType.Catch_fish_by_weight:
                txt = LanguageManager.Instance.GetText("QUEST_FISH_BY_WEIGHT_CATEGORY");
                break;
            case GameQuest.QuestObjectiveType.Catch_fish_total_weight:
                txt = LanguageManager.Instance.GetText("QUEST_FISH_TOTAL_WEIGHT_CATEGORY");
                break;
            case GameQuest.QuestObjectiveType.Spend_time:
                txt = LanguageManager.Instance.GetText("QUEST_SPEND_TIME_CATEGORY");
                break;
            default:
                break;
        }

        return txt;
    }
}

/*
 * Runs an animated panel that lists the player's quest progress for one of three tabs: daily,
 * weekly or monthly. F3 toggles whether the panel is shown, unless an additive scene is loaded.
 * CapsLock cycles the tab while the panel is shown, and each tab change rebuilds the list through
 * ShowQuest. ShowQuest clears the container, highlights the active tab's category image and spawns
 * one QuestFisheryProgressItem per quest, passing the list index and tab. Weekly and monthly rows
 * appear only for quests that have been revealed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class QuestFisheryProgress : MonoBehaviour
{
    Animator anim;

    public Transform QuestProgressContainer;
    public Transform QuestProgress;
    public GameObject QuestProgressPrefab;

    /// <summary>
    /// Sprite 0 is the unselected tab look and sprite 1 the selected one; CategoryImages is ordered
    /// like Tab.
    /// </summary>
    public Sprite[] CategorySprites;
    public Image[] CategoryImages;

    public GameObject completeQuest;
    [HideInInspector]
    public bool isShow = false;

    /// <summary>
    /// These numeric values must match QuestFisheryProgressItem.Tab, because ShowQuest passes the
    /// tab across by casting.
    /// </summary>
    private enum Tab
    {
        Daily = 0,
        Weekly = 1,
        Monthly = 2,
    }
    Tab tab;

    void Start()
    {
        tab = Tab.Daily;
        anim = GetComponent<Animator>();
        ShowQuest();
    }

    public void ShowQuest()
    {
        // With no quests of any kind the panel deactivates itself, but the rest of the method
        // still runs and clears the container.
        if(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest.Count == 0 
            && Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest.Count == 0
            && Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest.Count == 0)
        {
            gameObject.SetActive(false);
        }
        GameManager.TruncateContainer(QuestProgressContainer);

        // Every tab image is first reset to the small unselected look; the case below then
        // enlarges only the current tab.
        for (int i = 0; i < CategoryImages.Length; i++)
        {
            CategoryImages[i].sprite = CategorySprites[0];
            CategoryImages[i].rectTransform.sizeDelta= new Vector2(47.5f,53.5f);
        }

        Debug.Log("Category: "+ tab.ToString());
        switch (tab)
        {
            case Tab.Daily:
                GameManager.TruncateContainer(QuestProgressContainer);

                CategoryImages[0].sprite = CategorySprites[1];
                CategoryImages[0].rectTransform.sizeDelta= new Vector2(58,65.5f);
                
                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest.Count; i++)
                {
                    // Only the index and tab are handed to the row. The row's Start reads the
                    // quest again from the save and replaces QuestTitleText with the tab label.
                    QuestFisheryProgressItem go = Instantiate(QuestProgressPrefab, QuestProgressContainer).GetComponent<QuestFisheryProgressItem>();
                    go.index = i;
                    go.tab_category = (QuestFisheryProgressItem.Tab)tab;
                    go.QuestTitleText.text = GetQuestDescription(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[i].gameQuest);
                    // The percent is progress over objective times 100, rounded and not clamped.
                    // So 3 of 5 shows 60%, and 7 of 5 shows 140% until the row's own update
                    // rewrites it.
                    go.QuestPercentText.text = string.Format("{0}%", Mathf.Round(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[i].curentObjectiveProgress / Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[i].gameQuest.objectiveValue * 100));
                }
                break;
            case Tab.Weekly:
                GameManager.TruncateContainer(QuestProgressContainer);
                
                CategoryImages[1].sprite = CategorySprites[1];
                CategoryImages[1].rectTransform.sizeDelta= new Vector2(58,65.5f);

                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest.Count; i++)
                {
                    // Weekly quests not yet revealed get no row, so the indexes handed out can
                    // skip numbers while still pointing into the full list.
                    if(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].isShowed)
                    {
                        QuestFisheryProgressItem go = Instantiate(QuestProgressPrefab, QuestProgressContainer).GetComponent<QuestFisheryProgressItem>();
                        go.index = i;
                        go.tab_category = (QuestFisheryProgressItem.Tab)tab;
                        go.QuestTitleText.text = GetQuestDescription(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].gameQuest);
                        go.QuestPercentText.text = string.Format("{0}%", Mathf.Round(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].curentObjectiveProgress / Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].gameQuest.objectiveValue * 100));
                    }
                }
                break;
            case Tab.Monthly:
                GameManager.TruncateContainer(QuestProgressContainer);

                CategoryImages[2].sprite = CategorySprites[1];
                CategoryImages[2].rectTransform.sizeDelta= new Vector2(58,65.5f);

                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest.Count; i++)
                {
                    if(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].isShowed)
                    {
                        QuestFisheryProgressItem go = Instantiate(QuestProgressPrefab, QuestProgressContainer).GetComponent<QuestFisheryProgressItem>();
                        go.index = i;
                        go.tab_category = (QuestFisheryProgressItem.Tab)tab;
                        go.QuestTitleText.text = GetQuestDescription(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].gameQuest);
                        go.QuestPercentText.text = string.Format("{0}%", Mathf.Round(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].curentObjectiveProgress / Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].gameQuest.objectiveValue * 100));
                    }
                }
                break;
            default:
                break;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F3))
        {
            // Any value other than "none" in addectiveSceneLoaded blocks the toggle.
            if (GameManager.Instance.addectiveSceneLoaded != "none") return;

            isShow = !isShow;
        }

        if (Input.GetKeyDown(KeyCode.CapsLock))
        {
            if (!isShow) return;

            // Steps Daily, then Weekly, then Monthly, and wraps back to Daily after Monthly.
            int currenttab = (int)tab + 1;

            if (currenttab > 2)
                currenttab = 0;

            tab = (Tab)currenttab;
            Debug.Log(tab);
            ShowQuest();
        }

        // Set every frame, so the animator always follows isShow.
        anim.SetBool("IsShow", isShow);
    }

    /// <summary>
    /// Builds a localized description from the quest's objective. The {NUMBER}, {WEIGHT} or {TIME}
    /// placeholder in the language text is replaced with the objective value, a converted weight or
    /// minutes. The species case also appends the fish name indexed by objectivefishSpecies.
    /// Unknown types give an empty string.
    /// </summary>
    string GetQuestDescription(GameManager.GameQuest gamequest)
    {
        string description = "";
        switch (gamequest.questObjectiveType)
        {
            case GameManager.GameQuest.QuestObjectiveType.Catch_fish:
                description = LanguageManager.Instance.GetText("QUEST_CATCH_FISH").Replace("{NUMBER}", string.Format("{0}", gamequest.objectiveValue));
                break;
            case GameManager.GameQuest.QuestObjectiveType.Catch_fish_by_species:
                description = LanguageManager.Instance.GetText("QUEST_FISH_BY_SPECIES").Replace("{WEIGHT}", GameManager.Instance.ConvertWeight(gamequest.objectiveValue) + " ") + ": " + GameManager.Instance.gameFish[(int)gamequest.objectivefishSpecies].GetFishName();
                break;
            case GameManager.GameQuest.QuestObjectiveType.Catch_fish_by_weight:
                description = LanguageManager.Instance.GetText("QUEST_FISH_BY_WEIGHT").Replace("{WEIGHT}", GameManager.Instance.ConvertWeight(gamequest.objectiveValue) ?? "");
                break;
            case GameManager.GameQuest.QuestObjectiveType.Catch_fish_total_weight:
                description = LanguageManager.Instance.GetText("QUEST_FISH_TOTAL_WEIGHT").Replace("{WEIGHT}", GameManager.Instance.ConvertWeight(gamequest.objectiveValue) ?? "");
                break;
            case GameManager.GameQuest.QuestObjectiveType.Spend_time:
                description = LanguageManager.Instance.GetText("QUEST_SPEND_TIME").Replace("{TIME}", string.Format("{0} min", gamequest.objectiveValue));
                break;
            default:
                break;
        }

        return description;
    }

    /// <summary>
    /// Rebuilds the list each time the panel is enabled, but only when there is at least one daily
    /// quest.
    /// </summary>
    public void OnEnable()
    {
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest.Count > 0)
        {
            ShowQuest();
        }
    }
}

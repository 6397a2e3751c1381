/*
 * One row of the progress panel, tied to a quest in the daily, weekly or monthly list of the
 * current save. Start picks the quest by index and tab and fills in the tab label and the
 * description. Every LateUpdate then checks that the quest is still in its list, refreshes the
 * description after a language change and shows the clamped percent. The first time progress
 * reaches the target, the row shows the tick, raises the static completion event and triggers the
 * parent animator.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class QuestFisheryProgressItem : MonoBehaviour
{
    public enum Tab
    {
        Daily = 0,
        Weekly = 1,
        Monthly = 2,
    }

    public int index;

    public Text QuestTitleText, QuestDescText, QuestPercentText;

    public Image TickImage;

    public float maxProgress;
    public float currentProgress;
    public bool ifcompletesound;

    /// <summary>
    /// Replaced in Start by the entry from the save list chosen by tab and index.
    /// </summary>
    GameManager.PlayerData.CQuest currentQuest = new GameManager.PlayerData.CQuest();

    public Tab tab_category;

    string lastLanguage = "";

    public static event Action<Transform> OnQuestCompleteOnMapGlobal;

    void Start()
    {
        //get current quest
        switch (tab_category)
        {
            case Tab.Daily:
                currentQuest = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[index];
                QuestTitleText.text = LanguageManager.Instance.GetText("DAILY_TASK");
                break;
            case Tab.Weekly:
                currentQuest = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[index];
                QuestTitleText.text = LanguageManager.Instance.GetText("WEEKLY_TASK");
                break;
            case Tab.Monthly:
                currentQuest = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[index];
                QuestTitleText.text = LanguageManager.Instance.GetText("MONTHLY_TASK");
                break;
            default:
                break;
        }

        

        QuestDescText.text = GameManager.Instance.GetQuestDescription(currentQuest.gameQuest);
        maxProgress = currentQuest.gameQuest.objectiveValue;

        lastLanguage = LanguageManager.Instance.currentLanguage;
    }

    void UpdateQuest()
    {
        switch (tab_category)
        {
            case Tab.Daily:
                // Once the quest is no longer found in its list by List.Contains, the row destroys
                // itself and skips the rest.
                if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest.Contains(currentQuest))
                {
                    Destroy(this.gameObject);
                    return;
                }
                break;
            case Tab.Weekly:
                if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest.Contains(currentQuest))
                {
                    Destroy(this.gameObject);
                    return;
                }
                break;
            case Tab.Monthly:
                if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest.Contains(currentQuest))
                {
                    Destroy(this.gameObject);
                    return;
                }
                break;
            default:
                break;
        }

        // The description is rebuilt only when the current language differs from the one last
        // used.
        if (lastLanguage != LanguageManager.Instance.currentLanguage)
        {
            QuestDescText.text = GameManager.Instance.GetQuestDescription(currentQuest.gameQuest);
            lastLanguage = LanguageManager.Instance.currentLanguage;
        }
        

        currentProgress = currentQuest.curentObjectiveProgress;
        // Example: 7 of 5 gives 140, which is clamped to 100 for display.
        float percent = (currentProgress / maxProgress) * 100;

        percent = Mathf.Clamp(percent, 0, 100);

        QuestPercentText.text = percent.ToString("F0") + "%";

        if (currentProgress >= maxProgress)
        {
            TickImage.gameObject.SetActive(true);
            // ifcompletesound makes the event and the IsComplete trigger fire once per row, while
            // the tick is switched on again every frame.
            if (!ifcompletesound)
            {
                OnQuestCompleteOnMapGlobal?.Invoke(FScriptsHandler.Instance.transform);
                
                GetComponentInParent<Animator>().SetTrigger("IsComplete");
                ifcompletesound = true;
            }
        }
    }

    private void LateUpdate()
    {
        //update quest 
        UpdateQuest();
    }
}

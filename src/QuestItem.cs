/*
 * Shows one daily quest on the QuestManager screen with a progress bar, a label and two buttons.
 * SetProgress, called from outside or from SetQuestContent, stores the current and target values
 * and draws them; the helpers look up the quest's objective type in PlayerQuest by uid. Each
 * frame, ButtonController hides the first button when the player data does not allow a change and
 * swaps to the second button once the target is reached. ChangeMissionButton and GetRewardButton
 * forward to QuestManager; the reward path spawns a pop-up and removes this item.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class QuestItem : MonoBehaviour
{

    public Image progressBarImage;
    public Text titleText;
    public Text progressText;
    public Text pointsText;
    public Text inProgressText;
    public Button[] buttonsAction;
    public int uid;
    public int indexOfPlayerQuest;
    public float maxProgress;
    public float currentProgress;

    QuestManager questManager;

    public static event Action OnQuestCompleteGlobal;

    // Start is called before the first frame update
    void Start()
    {
        questManager = FindObjectOfType<QuestManager>();
        // The first button is shown at start, and ButtonController may hide it again in the first
        // Update.
        buttonsAction[0].gameObject.SetActive(true);
    }

    void ButtonController()
    {
        // This runs only while the first button is visible, so once hidden it stays hidden for
        // this item.
        if (buttonsAction[0].gameObject.activeSelf && !GameManager.Instance._playerData.CheckisChangeQuest())
        {
            buttonsAction[0].gameObject.SetActive(false);
            inProgressText.gameObject.SetActive(true);
        }


        // The maxProgress > 0 test avoids treating the initial 0/0 as complete.
        if (currentProgress >= maxProgress && maxProgress > 0)
        {
            buttonsAction[0].gameObject.SetActive(false);
            buttonsAction[1].gameObject.SetActive(true);
            inProgressText.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        ButtonController();
        SetQuestContent(); //per frame simple.
    }

    void SetQuestContent()
    {
        // While the label still holds the placeholder "Title", the content has not been set. After
        // the first fill this check stops the per-frame work. Here indexOfPlayerQuest selects the
        // quest, not uid.
        if (titleText.text == "Title")
        {
            titleText.text = GameManager.Instance.GetQuestDescription(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[indexOfPlayerQuest].gameQuest);
            progressText.text = SetProgressTextValue(currentProgress, maxProgress);
            SetProgress(currentProgress, maxProgress);
        }
    }

    public void SetProgress(float progress, float fullprogress)
    {
        currentProgress = progress;
        maxProgress = fullprogress;
        progressText.text = SetProgressTextValue(progress, maxProgress);
        // SetProgressValue returns raw progress, so dividing by the target gives the 0 to 1 fill.
        // Example: 3 of 10 gives 0.3. A weight quest stays empty until the target is met, then
        // fills fully.
        float progressvalue = SetProgressValue(progress, maxProgress) / maxProgress;  //change value from 0 to 1
        progressBarImage.fillAmount = progressvalue;
    }

    /// <summary>
    /// If several entries share the uid, the last one decides the type; if none matches, the
    /// Catch_fish default applies.
    /// </summary>
    float SetProgressValue(float progress, float fullprogress)
    {
        GameManager.GameQuest.QuestObjectiveType questObjectiveType = GameManager.GameQuest.QuestObjectiveType.Catch_fish;

        //search for id
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest.Count; i++)
        {
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[i].uid == uid)
            {
                questObjectiveType = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[i].gameQuest.questObjectiveType;
            }
        }

        switch (questObjectiveType)
        {
            case GameManager.GameQuest.QuestObjectiveType.Catch_fish_by_weight:
                if (progress >= fullprogress)
                        return progress;
                else
                    return 0;
            default:
                return progress;
        }
    }

    string SetProgressTextValue(float progress, float fullprogress)
    {
        GameManager.GameQuest.QuestObjectiveType questObjectiveType = GameManager.GameQuest.QuestObjectiveType.Catch_fish;
        
        //search for id
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest.Count; i++)
        {
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[i].uid == uid)
            {
                questObjectiveType = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[i].gameQuest.questObjectiveType;
            }
        }

        switch (questObjectiveType)
        {
            case GameManager.GameQuest.QuestObjectiveType.Catch_fish_by_weight:
                if (progress >= fullprogress)
                    return GameManager.Instance.ConvertWeightWithoutUnit(fullprogress).ToString("F1") + "/" + GameManager.Instance.ConvertWeightWithoutUnit(fullprogress).ToString("F1");
                else
                    return GameManager.Instance.ConvertWeightWithoutUnit(0).ToString("F1") + "/" + GameManager.Instance.ConvertWeightWithoutUnit(fullprogress).ToString("F1");
            case GameManager.GameQuest.QuestObjectiveType.Catch_fish_total_weight:
            case GameManager.GameQuest.QuestObjectiveType.Catch_fish_by_species:
                // Weight-based types show converted values with two decimals.
                return GameManager.Instance.ConvertWeightWithoutUnit(progress).ToString("F2") + "/" + GameManager.Instance.ConvertWeightWithoutUnit(fullprogress).ToString("F2");
            case GameManager.GameQuest.QuestObjectiveType.Catch_fish:
            case GameManager.GameQuest.QuestObjectiveType.Spend_time:
                // Counts and minutes are clamped to the target, so 7 of 5 shows 5/5.
                return Mathf.Clamp(progress, 0, fullprogress).ToString("F0") + "/" + fullprogress.ToString();
            default:
                return progress.ToString() + "/" + fullprogress.ToString();
        }
    }

    public void ChangeMissionButton()
    {
        questManager.ChangeQuest(uid);
    }

    /// <summary>
    /// For the matching entry, raises OnQuestCompleteGlobal and creates QuestManager's reward
    /// pop-up with the uid, reward and type. This item is then destroyed at the end of the frame.
    /// </summary>
    public void GetRewardButton()
    {
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest.Count; i++)
        {
            if(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[i].uid == uid){
                OnQuestCompleteGlobal?.Invoke();
                RewardPopUpItem rewardpopup = Instantiate(questManager.RewardPopUpPrefab, questManager.transform).GetComponent<RewardPopUpItem>();
                rewardpopup.id = uid;
                rewardpopup.rewardText.text = "$" + Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[i].gameQuest.reward.ToString();
                rewardpopup.type = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[i].gameQuest.type;
                Destroy(this.gameObject);
            }
        }
    }

}

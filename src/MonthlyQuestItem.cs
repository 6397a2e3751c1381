/*
 * Shows one monthly quest as a card that starts hidden and can be revealed by spending quest
 * points. The card's state lives in the current player's PlayerMonthlyQuest list, matched by uid.
 * In Start, isShowed decides which face is drawn. ShowCardButton sets isShowed and deducts
 * QuestPoints, and the progress helpers read the quest's objective type from the same entry.
 * SetProgress must be called from outside. Update then swaps the progress widgets for the reward
 * button once current reaches max, and GetRewardButton hands off to QuestManager's reward pop-up
 * before destroying the card.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MonthlyQuestItem : MonoBehaviour
{

    /// <summary>
    /// Key used to find this card's entry in PlayerMonthlyQuest. Every lookup here scans the list
    /// for it instead of using indexOfPlayerQuest.
    /// </summary>
    public int uid;
    public int indexOfPlayerQuest;
    /// <summary>
    /// Quest points taken from the player when the card is revealed; the number is also shown on
    /// the hidden card face.
    /// </summary>
    public int PointsCost = 5;

    public float maxProgress;
    public float currentProgress;

    public Sprite WeeklyQuestShowSprite;
    Animator WeeklyQuestShowCardAnim;

    AudioSource audiosource;
    public AudioClip[] audios;

    public Text PointsText;
    public Text QuestTypeText;
    public Text RewardText;
    public Text QuestDescriptionText;
    public Text ProgressText;
    public Text InProgressText;
    public Button RewardButton;
    public Image ProgressBorderImage;
    public Image ProgressBarImage;

    public GameObject OtwartaKartaItems;
    Image BackgroundCardImage;

    QuestManager questManager;
    public static event Action OnUnlockCardQuestErrorGlobal;
    public static event Action OnUnlockCardQuestGlobal;
    // Start is called before the first frame update
    void Start()
    {
        audiosource = GetComponent<AudioSource>();
        questManager = FindObjectOfType<QuestManager>();
        WeeklyQuestShowCardAnim = GetComponent<Animator>();
        PointsText.text = PointsCost.ToString();   // set points number
        BackgroundCardImage = GetComponent<Image>();

        // A card already revealed in the save is drawn revealed straight away, with no Show
        // animation and no point cost.
        if(isShowed()){
            GetComponent<Image>().sprite = WeeklyQuestShowSprite;
            PointsText.gameObject.SetActive(false);
            QuestTypeText.gameObject.SetActive(false);
            OtwartaKartaItems.SetActive(true);

        }
        
    }

    /// <summary>
    /// Returns the isShowed flag of the first entry whose uid matches. A uid missing from the list
    /// counts as not revealed.
    /// </summary>
    public bool isShowed()
    {
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest.Count ; i++)
        {
            if(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].uid == uid){ 
                return Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].isShowed;
            }
        } 
        return false;
    }

    public void ShowCardButton()
    {
        // Revealing twice would charge twice, so a card that is already revealed ignores the
        // click.
        if(isShowed())
            return;

        // Example: with 3 points and a cost of 5, nothing is deducted; only the error event and
        // the InsufficientPoints animation run.
        if(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().QuestPoints < PointsCost){
            OnUnlockCardQuestErrorGlobal?.Invoke();
            WeeklyQuestShowCardAnim.SetTrigger("InsufficientPoints");
            return;
        }
        
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().QuestPoints -= PointsCost;
        OnUnlockCardQuestGlobal?.Invoke();
        WeeklyQuestShowCardAnim.SetTrigger("Show");

        // The flag is set on every entry sharing this uid, so isShowed returns true from then on.
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest.Count ; i++)
        {
            if(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].uid == uid){ 
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].isShowed = true;
            }
        }  
    }

    /// <summary>
    /// Applies the same revealed look that Start applies to a card already revealed in the save.
    /// </summary>
    public void ShowWeeklyQuest()
    {
        GetComponent<Image>().sprite = WeeklyQuestShowSprite;
        PointsText.gameObject.SetActive(false);
        QuestTypeText.gameObject.SetActive(false);
        OtwartaKartaItems.SetActive(true);
    }

    /// <summary>
    /// Stores both values so ButtonController can compare them each frame, then fills the label and
    /// the bar from them.
    /// </summary>
    public void SetProgress(float progress, float fullprogress)
    {
        currentProgress = progress;
        maxProgress = fullprogress;
        ProgressText.text = SetProgressTextValue(progress, maxProgress);
        float progressvalue = SetProgressValue(progress, maxProgress);
        ProgressBarImage.fillAmount = progressvalue;
    }

    /// <summary>
    /// Returns the bar's fill amount. For every objective type except Catch_fish_by_weight it is
    /// progress divided by the target; that type gives the raw progress once the target is met and
    /// 0 before it. Example: 3 of 10 fish gives 0.3. If no entry matches the uid, the Catch_fish
    /// branch is used.
    /// </summary>
    float SetProgressValue(float progress, float fullprogress)
    {
        GameManager.GameQuest.QuestObjectiveType questObjectiveType = GameManager.GameQuest.QuestObjectiveType.Catch_fish;

        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest.Count; i++)
        {
            Debug.Log(uid);
            if(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].uid == uid){ 
                questObjectiveType = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].gameQuest.questObjectiveType;
            }
        }

        switch (questObjectiveType)
        {
            case GameManager.GameQuest.QuestObjectiveType.Catch_fish:
                return progress / fullprogress;
            case GameManager.GameQuest.QuestObjectiveType.Catch_fish_by_species:
                return progress / fullprogress;
            case GameManager.GameQuest.QuestObjectiveType.Catch_fish_by_weight:
                if (progress >= fullprogress)
                        return progress;
                else
                    return 0;
            case GameManager.GameQuest.QuestObjectiveType.Catch_fish_total_weight:
                return progress / fullprogress;
            case GameManager.GameQuest.QuestObjectiveType.Spend_time:
                return progress / fullprogress;
            default:
                return progress / fullprogress;
        }
    }

    /// <summary>
    /// Builds the "current/target" label by objective type. Counts and minutes are clamped to the
    /// target and shown whole, so 7 of 5 shows 5/5. Weights go through ConvertWeightWithoutUnit
    /// with two decimals. The single-fish weight case shows either the full target or zero over the
    /// target, with one decimal.
    /// </summary>
    string SetProgressTextValue(float progress, float fullprogress)
    {
        GameManager.GameQuest.QuestObjectiveType questObjectiveType = GameManager.GameQuest.QuestObjectiveType.Catch_fish;

        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest.Count; i++)
        {
            Debug.Log(uid);
            if(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].uid == uid){ 
                questObjectiveType = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].gameQuest.questObjectiveType;
            }
        }

        Debug.Log(questObjectiveType);
        switch (questObjectiveType)
        {
            case GameManager.GameQuest.QuestObjectiveType.Catch_fish:
                return Mathf.Clamp(progress, 0, fullprogress).ToString("F0") + "/" + fullprogress.ToString();
            case GameManager.GameQuest.QuestObjectiveType.Catch_fish_by_species:
                return GameManager.Instance.ConvertWeightWithoutUnit(progress).ToString("F2") + "/" + GameManager.Instance.ConvertWeightWithoutUnit(fullprogress).ToString("F2");
            case GameManager.GameQuest.QuestObjectiveType.Catch_fish_by_weight:
                if (progress >= fullprogress)
                    return GameManager.Instance.ConvertWeightWithoutUnit(fullprogress).ToString("F1") + "/" + GameManager.Instance.ConvertWeightWithoutUnit(fullprogress).ToString("F1");
                else
                    return GameManager.Instance.ConvertWeightWithoutUnit(0).ToString("F1") + "/" + GameManager.Instance.ConvertWeightWithoutUnit(fullprogress).ToString("F1");
            case GameManager.GameQuest.QuestObjectiveType.Catch_fish_total_weight:
                return GameManager.Instance.ConvertWeightWithoutUnit(progress).ToString("F2") + "/" + GameManager.Instance.ConvertWeightWithoutUnit(fullprogress).ToString("F2");
            case GameManager.GameQuest.QuestObjectiveType.Spend_time:
                return Mathf.Clamp(progress, 0, fullprogress).ToString("F0") + "/" + fullprogress.ToString();
            default:
                return GameManager.Instance.ConvertWeightWithoutUnit(progress).ToString("F2") + "/" + GameManager.Instance.ConvertWeightWithoutUnit(fullprogress).ToString("F2");
        }
    }

    /// <summary>
    /// For the matching entry, plays QuestManager's reward sound and spawns its reward pop-up as a
    /// child of QuestManager, passing the uid, reward amount and quest type. Destroy only removes
    /// the card after the current frame, so the loop still runs to the end.
    /// </summary>
    public void GetRewardButton()
    {
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest.Count; i++)
        {
            if(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].uid == uid){ 
                questManager.RewardAudioSource.Play();
                RewardPopUpItem rewardpopup = Instantiate(questManager.RewardPopUpPrefab, questManager.transform).GetComponent<RewardPopUpItem>();
                rewardpopup.id = uid;
                rewardpopup.rewardText.text = "$" + Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].gameQuest.reward.ToString();
                rewardpopup.type = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].gameQuest.type;
                Destroy(this.gameObject);
            }
        }
    }

    void ButtonController()
    {

        // The maxProgress > 0 test keeps the reward hidden before SetProgress has supplied a
        // target, while both values are still 0.
        if (currentProgress >= maxProgress && maxProgress > 0)
        {
            RewardButton.gameObject.SetActive(true);

            ProgressBorderImage.gameObject.SetActive(false);
            InProgressText.gameObject.SetActive(false);
            ProgressText.gameObject.SetActive(false);
            ProgressBarImage.gameObject.SetActive(false);
        }
    }

        // Update is called once per frame
    void Update()
    {
        ButtonController();
    }
}

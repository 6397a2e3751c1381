/*
 * One weekly quest card, tied to its entry in PlayerWeeklyQuest by uid. The card starts face down.
 * ShowCardButton spends PointsCost quest points to reveal it and marks isShowed in the save data,
 * and Start turns an already-revealed card face up directly. QuestManager fills the texts and
 * calls SetProgress. Each frame, ButtonController swaps the progress widgets for the reward button
 * once the target is reached. GetRewardButton then spawns a RewardPopUpItem carrying the uid and
 * type, and destroys the card.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WeeklyQuestItem : MonoBehaviour
{
    public int uid;
    public int indexOfPlayerQuest;
    public float maxProgress;
    public float currentProgress;
    public Sprite WeeklyQuestShowSprite;
    private Animator WeeklyQuestShowCardAnim;
    private AudioSource audiosource;
    public AudioClip[] audios;
    public Text PointsText;
    public Text QuestTypeText;
    public Text RewardText;
    public Text QuestDescriptionText;
    public Text ProgressText;
    public Text InProgressText;
    /// <summary>
    /// Default cost is 5 unless set otherwise on the prefab; Start copies the value into
    /// PointsText.
    /// </summary>
    public int PointsCost = 5;
    public Button RewardButton;
    public Image ProgressBorderImage;
    public Image ProgressBarImage;
    public GameObject OtwartaKartaItems;
    private Image BackgroundCardImage;
    private QuestManager questManager;
    /// <summary>
    /// SetProgress is called by QuestManager right after Instantiate, before this runs, so it must
    /// not depend on anything set up here.
    /// </summary>
    void Start()
    {

        audiosource = GetComponent<AudioSource>();
        questManager = FindObjectOfType<QuestManager>();
        WeeklyQuestShowCardAnim = GetComponent<Animator>();

        PointsText.text = PointsCost.ToString();
        BackgroundCardImage = GetComponent<Image>();

        if (isShowed())
        {
            GetComponent<Image>().sprite = WeeklyQuestShowSprite;
            PointsText.gameObject.SetActive(false);
            QuestTypeText.gameObject.SetActive(false);
            OtwartaKartaItems.SetActive(true);
        }
    }
    /// <summary>
    /// Static, so a subscriber hears these events from every weekly card, not from one instance.
    /// </summary>
    public static event Action OnUnlockCardQuestErrorGlobal;
    public static event Action OnUnlockCardQuestGlobal;

    /// <summary>
    /// Looks the entry up by uid and returns its isShowed flag; with no matching entry the card
    /// counts as not shown.
    /// </summary>
    public bool isShowed() {

        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest.Count; i++)
        {
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].uid == uid)
            {
                return Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].isShowed;
            }
        }

        return false;
    }
    public void ShowCardButton()
    {
        if (isShowed())
        {
            return;
        }
        // With too few points, nothing is deducted; only the error event and the animation trigger
        // fire.
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().QuestPoints < PointsCost)
        {
            OnUnlockCardQuestErrorGlobal?.Invoke();
            WeeklyQuestShowCardAnim.SetTrigger("InsufficientPoints");

            return;
        }
   
        // Points are deducted before the entry is marked. The loop does not stop at the first
        // match, so every entry with this uid is marked as shown.
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().QuestPoints -= PointsCost;
        OnUnlockCardQuestGlobal?.Invoke();
        WeeklyQuestShowCardAnim.SetTrigger("Show");

        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest.Count; i++)
        {
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].uid == uid)
            {
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].isShowed = true;

            }
        }
    }

    /// <summary>
    /// Applies the same face-up changes as Start, without any cost or isShowed check.
    /// </summary>
    public void ShowWeeklyQuest()
    {
        GetComponent<Image>().sprite = WeeklyQuestShowSprite;
        PointsText.gameObject.SetActive(false);
        QuestTypeText.gameObject.SetActive(false);
        OtwartaKartaItems.SetActive(true);
    }
    /// <summary>
    /// Stores both values so ButtonController can compare them every frame. maxProgress must be set
    /// before SetProgressValue, which divides by the field rather than by its parameter.
    /// </summary>
    public void SetProgress(float progress, float fullprogress)
    {
        currentProgress = progress;
        maxProgress = fullprogress;
        ProgressText.text = SetProgressTextValue(currentProgress, maxProgress);
        var val = SetProgressValue(progress, maxProgress);
        ProgressBarImage.fillAmount = val;
    }

    private float SetProgressValue(float progress, float fullprogress)
    {
        // Falls back to Catch_fish when no entry has this uid.
        GameManager.GameQuest.QuestObjectiveType questObjectiveType = GameManager.GameQuest.QuestObjectiveType.Catch_fish;
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest.Count; i++)
        {
            Debug.Log(uid);
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].uid == uid)
            {
                questObjectiveType = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].gameQuest.questObjectiveType;
            }
        }
        // A by-weight objective reports 0 until progress reaches the target, then reports progress
        // itself. Every other type reports a fraction; for example, 3 of 10 gives 0.3.
        switch (questObjectiveType)
        {
            case GameManager.GameQuest.QuestObjectiveType.Catch_fish_by_weight:
                if (progress >= fullprogress)
                {
                    return progress;
                }
                else
                {
                    return 0;
                }
            case GameManager.GameQuest.QuestObjectiveType.Catch_fish:
            case GameManager.GameQuest.QuestObjectiveType.Spend_time:
            case GameManager.GameQuest.QuestObjectiveType.Catch_fish_total_weight:
            case GameManager.GameQuest.QuestObjectiveType.Catch_fish_by_species:
            default:
                return progress / maxProgress;

        }
    }
    private string SetProgressTextValue(float progress, float fullprogress)
    {
        GameManager.GameQuest.QuestObjectiveType questObjectiveType = GameManager.GameQuest.QuestObjectiveType.Catch_fish;

        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest.Count; i++)
        {
            Debug.Log(uid);
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].uid == uid)
            {
                questObjectiveType = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].gameQuest.questObjectiveType;
            }
        }

        Debug.Log(questObjectiveType);
        // By weight shows either target/target or 0/target, converted by ConvertWeightWithoutUnit.
        // Total weight and by species show two decimals. Catch count and spend time are clamped,
        // so 12 of a target of 10 reads "10/10".
        switch (questObjectiveType)
        {
            case GameManager.GameQuest.QuestObjectiveType.Catch_fish_by_weight:
                if (progress >= fullprogress)
                {
                    return GameManager.Instance.ConvertWeightWithoutUnit(fullprogress).ToString() + "/" + GameManager.Instance.ConvertWeightWithoutUnit(fullprogress).ToString("F1");
                }
                else
                {
                    return GameManager.Instance.ConvertWeightWithoutUnit(0f).ToString("F1") + "/" + GameManager.Instance.ConvertWeightWithoutUnit(fullprogress).ToString("F1");
                }
            case GameManager.GameQuest.QuestObjectiveType.Catch_fish_total_weight:
            case GameManager.GameQuest.QuestObjectiveType.Catch_fish_by_species:
                return GameManager.Instance.ConvertWeightWithoutUnit(progress).ToString("F2") + "/" + GameManager.Instance.ConvertWeightWithoutUnit(fullprogress).ToString("F2");
            case GameManager.GameQuest.QuestObjectiveType.Catch_fish:
            case GameManager.GameQuest.QuestObjectiveType.Spend_time:
                return Mathf.Clamp(progress,0, fullprogress).ToString("F0") + "/" + fullprogress.ToString();
            default:
                return GameManager.Instance.ConvertWeightWithoutUnit(progress).ToString("F2") + "/" + GameManager.Instance.ConvertWeightWithoutUnit(fullprogress).ToString("F2");


        }

    }
    /// <summary>
    /// The popup is parented to QuestManager, so it survives this card's Destroy. Its type comes
    /// from gameQuest.type, and that type picks which payout method RewardPopUpItem calls.
    /// </summary>
    public void GetRewardButton()
    {

        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest.Count; i++)
        {

            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].uid == uid)
            {

                questManager.RewardAudioSource.Play();

                var rewardpopup = Instantiate(questManager.RewardPopUpPrefab, questManager.transform).GetComponent<RewardPopUpItem>();
                rewardpopup.id = uid;
                rewardpopup.rewardText.text = "$" + Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].gameQuest.reward.ToString();
                rewardpopup.type = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].gameQuest.type;

                Destroy(gameObject);
            }
        }



    }
    /// <summary>
    /// The maxProgress &gt; 0 test keeps a card with no target yet from showing the reward button.
    /// Nothing here hides the button again once it is shown.
    /// </summary>
    private void ButtonController()
    {
        if (currentProgress >= maxProgress && maxProgress > 0)
        {
            RewardButton.gameObject.SetActive(true);
            ProgressBorderImage.gameObject.SetActive(false);
            InProgressText.gameObject.SetActive(false);
            ProgressText.gameObject.SetActive(false);
            ProgressBarImage.gameObject.SetActive(false);
        }

    }

    void Update()
    {
        ButtonController();
    }
}

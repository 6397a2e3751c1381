/*
 * Runs the level-up popup: on Start it shows the new level and experience progress, pays a cash
 * reward, checks for a newly reached map and a skill point, and, when FScriptsHandler exists,
 * freezes the first-person player and shows the cursor. CloseLevelPopUp hides the cursor and
 * unfreezes looking before asking GameManager to close the popup. Every enable also raises the
 * static OnLevelUpGlobal event.
 */
using UnityEngine;
using UnityEngine.UI;
using Steamworks;
public class LevelUpPanel : MonoBehaviour
{
    public Text LevelText;
    public Text RewardText;
    public Text MapNameText;
    public Text expBoostText;
    public Text cashBoostText;
    public Text progressExpText;
    public GameObject NewMapIcon;
    public GameObject addSkillPointObject;
    public Image progressBar;


    private Animator animator;
    private float closeTimer = 0;

    public static event System.Action OnLevelUpGlobal;
    void Start()
    {
        animator = GetComponent<Animator>();
        Popup();
        CheckNewMap();
        CheckAddPoint();

        if (FScriptsHandler.Instance)
        {
            GameManager.Instance.SetMouseCurrsor(true);
            FScriptsHandler.Instance.m_PlayerMain.firstPersonController.frezzePosition = true;
            FScriptsHandler.Instance.m_PlayerMain.firstPersonController.frezzeRotation = true;
        }
    }

    private void OnEnable()
    {
        OnLevelUpGlobal?.Invoke();
    }

    private bool AllMapUnlocked()
    {
        for (int i = 0; i < GameManager.Instance.gameLocations.Length; i++)
        {
            // Returns false as soon as an enabled location needs a higher level; in sandbox the
            // condition never holds, so the result there is always true.
            if (GameManager.Instance.gameLocations[i].isEnabled && 
                SaveDataManager.Instance.GetCurrentPlayerData().PlayerLevel < GameManager.Instance.gameLocations[i].levelrequired
                && !SaveDataManager.Instance.IsCurrentlySandbox())
            {
                return false;
            }
        }
        return true;
    }

    private void CheckNewMap()
    {
        // The all-maps Steam achievement is set only outside sandbox and only when the read
        // succeeds and reports it locked; stats are stored only after a successful set.
        if (AllMapUnlocked() && !SaveDataManager.Instance.IsCurrentlySandbox())
        {
            bool isUnlocked;
            if (SteamUserStats.GetAchievement("ALL_MAPS_ACHIEVEMENT", out isUnlocked))
            {
                if (!isUnlocked)
                {
                    if (SteamUserStats.SetAchievement("ALL_MAPS_ACHIEVEMENT"))
                    {
                        SteamUserStats.StoreStats();
                    }
                }
            }


        }
        for (int i = 0; i < GameManager.Instance.gameLocations.Length; i++)
        {
            // A map counts as new when its required level equals the current level exactly; if
            // several match, the last one's name is shown, and with none the icon is left as it
            // was.
            if (GameManager.Instance.gameLocations[i].isEnabled && SaveDataManager.Instance.GetCurrentPlayerData().PlayerLevel == GameManager.Instance.gameLocations[i].levelrequired)
            {
                NewMapIcon.SetActive(true);
                MapNameText.text = GameManager.Instance.gameLocations[i].name;
            }
        }
    }

    private void CheckAddPoint()
    {
        if (SaveDataManager.Instance.GetCurrentPlayerData().GameMode == GameManager.PlayerData.CPlayer.GameMode.Realistic) return;

        // A skill point is shown on even levels below 41, e.g. level 40 shows it while 39 and 42
        // do not; Realistic mode returns above and never shows it.
        if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerLevel % 2 == 0 && SaveDataManager.Instance.GetCurrentPlayerData().PlayerLevel < 41)
        {
            addSkillPointObject.SetActive(true);
        }
    }
    private void Popup()
    {
        
        // The reward is ten cash per level, e.g. level 7 pays 70, and it is added each time Start
        // runs.
        float rewardValue = SaveDataManager.Instance.GetCurrentPlayerData().PlayerLevel * 10;
        LevelText.text = SaveDataManager.Instance.GetCurrentPlayerData().PlayerLevel.ToString();
        // Experience is rounded to a whole number by formatting with F0 and parsing back as long
        // before formatNumber.
        progressExpText.text = GameManager.Instance.formatNumber(long.Parse(SaveDataManager.Instance.GetCurrentPlayerData().PlayerExp.ToString("F0"))) + "/" + GameManager.Instance.formatNumber(long.Parse(SaveDataManager.Instance.GetCurrentPlayerData().PlayerMaxExp.ToString("F0")));
        progressBar.fillAmount = SaveDataManager.Instance.GetCurrentPlayerData().PlayerExp / SaveDataManager.Instance.GetCurrentPlayerData().PlayerMaxExp;
        RewardText.text = rewardValue.ToString();
        expBoostText.text = "x1";
        cashBoostText.text = "x1";

        GameManager.Instance._playerData.AddSubPlayerCashValue(rewardValue);
    }

    public void CloseLevelPopUp()
    {
        if (FScriptsHandler.Instance)
        {
            GameManager.Instance.SetMouseCurrsor(false);
            FScriptsHandler.Instance.m_PlayerMain.firstPersonController.UnFrezzeLook();
        }
        GameManager.Instance.CloseLevelUpPopUp();
    }
}

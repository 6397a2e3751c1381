/*
 * Runs the skill tree screen. It fills the tree slots with icons from the game's skill data, shows
 * details for the selected skill, buys it, and refunds all points for a cash price. SelectSkill
 * records which skill is chosen, and BuySkill reads that choice, so a purchase always applies to
 * the skill whose panel was last shown. Player state is read and written through the current
 * profile of SaveDataManager. In sandbox mode points show as infinite and the reset costs no cash.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Steamworks;
using Object = UnityEngine.Object;

public class SkillManager : MonoBehaviour
{
    [SerializeField]
    private Image mainContentMaskImage;
    [SerializeField]
    private Camera mCamera;
    [SerializeField]
    private PlayerHeader playerHeader;
    /// <summary>
    /// One UI tree. skillSprites and skillSlot are parallel arrays indexed by the same position, so
    /// skillSlot must be at least as long as skillSprites.
    /// </summary>
    [System.Serializable]
    public class Tree
    {
        public Image[] skillSprites;
        public SkillSlot[] skillSlot;
    }

    public Tree[] tree;

    public Text SkillPointsText;

    public GameObject skillInfoHandler;
    
    public Text skillTitleText;
    public Text skillDescText;
    public Text skilLCostText;
    public Text infoText;

    public Button buyButton;

    /// <summary>
    /// The last selection made by SelectSkill, which BuySkill uses as the target.
    /// </summary>
    private int currentSelectedtree;
    private int currentSelectedskill;

    public Color priceColor;
    [Header("Restetowanie Umiejek")]
    [SerializeField] private float resetSkillPrice;
    [SerializeField] private GameObject ResetSkillPopUp;
    private CosmeticPopUpItem slillresetpoup;
    [SerializeField] private Transform SkillResetTransform;
    [SerializeField] private Animator SkillResetAnimator;
    [SerializeField] private Text skillsResetCostText;

    /// <summary>
    /// Works out the refund first, then asks for confirmation through a popup. Only the confirmed
    /// callback changes saved data.
    /// </summary>
    public void ResetSkills()
    {
        var player = GameManager.Instance._playerData.Player[GameManager.Instance._playerData.currentPlayerProfileIndex];
        // The refund is the sum of the point cost of every owned skill entry.
        var points_to_give = 0;
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSkills.Count; i++)
        {
            var owned = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSkills[i];
            bool found = false;
            foreach (var gameTree in GameManager.Instance.gameSkills)
            {
                foreach (var gameSkill in gameTree.skill)
                {
                    // The found flag stops one owned entry from being counted twice when several
                    // trees hold the same skill enum.
                    if (!found && gameSkill.skillenum == owned.skill)
                    {
                        points_to_give += gameSkill.costSkillPoints;
                        found = true;
                    }
                }
            }
        }
        // The popup is offered only when the player can pay or is in sandbox. Otherwise the
        // animator plays its refusal trigger.
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerCash >= resetSkillPrice || Singleton<SaveDataManager>.Instance.IsCurrentlySandbox())
        {
            CreateSkillResetPopUp(LanguageManager.Instance.GetText("SKILL_RESET_TITLE"),
                LanguageManager.Instance.GetText( "SKILL_RESET"), () =>
            {
                // points_to_give is captured when the popup is created, so the refund uses the sum
                // taken at that moment.
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSkills = new List<GameManager.PlayerData.CSkills>();
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSkillsPoint += points_to_give;
                if (!Singleton<SaveDataManager>.Instance.IsCurrentlySandbox())
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerCash -= resetSkillPrice;
                }

                // Clears the bought tint on every hovered skill image so the tree looks unowned
                // again.
                foreach (var skillitem in FindObjectsOfType<SkillHover>())
                {
                    skillitem.gameObject.GetComponent<Image>().color = Color.white;
                }
                skillInfoHandler.gameObject.SetActive(false);
                UpdateSkillPointsText();
                LoadSkillIcons();
            });
        }
        else
        {
            SkillResetAnimator.SetTrigger("NoBuy");
        }
    }

    /// <summary>
    /// In Realistic mode UI tree i reads game tree i + 2, so UI tree 1 slot 3 shows
    /// gameSkills[3].skill[3]. Other modes map the trees one to one. The treeId written here is
    /// what each SkillSlot later uses to look up its skill.
    /// </summary>
    public void LoadSkillIcons()
    {
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().GameMode == GameManager.PlayerData.CPlayer.GameMode.Realistic)
        {
            for (int i = 0; i < tree.Length; i++)
            {
                for (int j = 0; j < tree[i].skillSprites.Length; j++)
                {
                    tree[i].skillSprites[j].sprite = GameManager.Instance.gameSkills[i + 2].skill[j].icon;
                    tree[i].skillSlot[j].treeId = i + 2;
                }
            }
        } else
        {
            for (int i = 0; i < tree.Length; i++)
            {
                for (int j = 0; j < tree[i].skillSprites.Length; j++)
                {
                    tree[i].skillSprites[j].sprite = GameManager.Instance.gameSkills[i].skill[j].icon;
                    tree[i].skillSlot[j].treeId = i;
                }
            }
        }
    }

    /// <summary>
    /// Performs no checks of its own. It relies on SelectSkill having shown an interactable button
    /// only for an affordable skill whose prerequisites are owned.
    /// </summary>
    public void BuySkill()
    {
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSelectedTree = currentSelectedtree;
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSkillsPoint -=
            GameManager.Instance.gameSkills[currentSelectedtree].skill[currentSelectedskill].costSkillPoints;

        UpdateSkillPointsText();

        GameManager.PlayerData.CSkills skill = new GameManager.PlayerData.CSkills();
        skill.skill = GameManager.Instance.gameSkills[currentSelectedtree].skill[currentSelectedskill].skillenum;
        skill.isBuyed = true;

        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSkills.Add(skill);

        // Re-selecting refreshes the panel, which now takes the owned branch and hides the buy
        // button.
        SelectSkill(currentSelectedskill, currentSelectedtree);
        // Buying the last skill of a tree clears the selected tree to -1.
        if(GameManager.Instance.gameSkills[currentSelectedtree].skill.Length - 1 == currentSelectedskill)
        {
            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSelectedTree = -1;
        }

        if (Singleton<SaveDataManager>.Instance.HasCurrentPlayerSkill(GameManager.Skills.scrooge))
        {
            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().AmountOfQuestChangesAvailable += 1;
        }

        // Each achievement fires only at an exact owned count: 1, 10 or 20. It also needs a
        // non-sandbox game, a successful read showing the achievement still locked, and a
        // successful unlock before the stats are stored. The && chain stops at the first false
        // part.
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSkills.Count == 1 && !Singleton<SaveDataManager>.Instance.IsCurrentlySandbox() 
            && SteamUserStats.GetAchievement("FIRST_SKILL_ACHIEVEMENT", out bool value) && !value && SteamUserStats.SetAchievement("FIRST_SKILL_ACHIEVEMENT"))
        {
            SteamUserStats.StoreStats();
        }
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSkills.Count == 10 && !Singleton<SaveDataManager>.Instance.IsCurrentlySandbox()
            && SteamUserStats.GetAchievement("TEN_SKILL_ACHIEVEMENT", out bool value1) && !value1 && SteamUserStats.SetAchievement("TEN_SKILL_ACHIEVEMENT"))
        {
            SteamUserStats.StoreStats();
        }
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSkills.Count == 20 && !Singleton<SaveDataManager>.Instance.IsCurrentlySandbox()
            && SteamUserStats.GetAchievement("ALL_SKILL_ACHIEVEMENT", out bool value2) && !value2 && SteamUserStats.SetAchievement("ALL_SKILL_ACHIEVEMENT"))
        {
            SteamUserStats.StoreStats();
        }
    }

    /// <summary>
    /// requireSkillsId holds indices into the same tree's skill array. It returns false at the
    /// first missing prerequisite, and an empty list means the skill is always available.
    /// </summary>
    public bool BuyCheck(int index, int treeid)
    {
        int[] requireSkillsIds = GameManager.Instance.gameSkills[treeid].skill[index].requireSkillsId;
        for (int i = 0; i < requireSkillsIds.Length; i++)
        {
            if (!Singleton<SaveDataManager>.Instance.HasCurrentPlayerSkill(GameManager.Instance.gameSkills[treeid].skill[requireSkillsIds[i]].skillenum))
            {
                return false;
            }
        }
        return true;
    }

    public void SelectSkill(int index, int treeid)
    {
        skillInfoHandler.gameObject.SetActive(true);
        //UI info
        skillTitleText.text = LanguageManager.Instance.GetText(GameManager.Instance.gameSkills[treeid].skill[index].titleSkillLangKey);
        // Builds a rich-text colour tag from priceColor. For example, red and a cost of 3 give
        // "<color=#FF0000> 3 </color>" after the localised label.
        skilLCostText.text = LanguageManager.Instance.GetText("PRICE_POINTS_TEXT") + string.Format(" <color=#{0}> {1} </color>", ColorUtility.ToHtmlStringRGB(priceColor), GameManager.Instance.gameSkills[treeid].skill[index].costSkillPoints);
        skillDescText.text = LanguageManager.Instance.GetText(GameManager.Instance.gameSkills[treeid].skill[index].descSkillLangKey);

        currentSelectedtree = treeid;
        currentSelectedskill = index;

        // Three outcomes follow. An owned skill hides the button and shows the bought text. A
        // skill with its prerequisites met shows the button, clickable only if points cover the
        // cost. Any other skill hides the button and shows the cannot-buy text.
        if (Singleton<SaveDataManager>.Instance.HasCurrentPlayerSkill(GameManager.Instance.gameSkills[treeid].skill[index].skillenum))
        {
            //Check if player already have this skill
            buyButton.gameObject.SetActive(false);
            infoText.gameObject.SetActive(true);
            infoText.text = LanguageManager.Instance.GetText("BUYED_SKILL");
        }
        else
        {
            //Check if player can buy this skill if not then disable this button
            if (BuyCheck(index, treeid))
            {
                buyButton.gameObject.SetActive(true);
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSkillsPoint >= GameManager.Instance.gameSkills[treeid].skill[index].costSkillPoints)
                {
                    buyButton.interactable = true;
                    infoText.gameObject.SetActive(false);
                }
                else
                {
                    buyButton.interactable = false;
                    infoText.gameObject.SetActive(false);
                }
            }
            else
            {
                buyButton.gameObject.SetActive(false);
                infoText.gameObject.SetActive(true);
                infoText.text = LanguageManager.Instance.GetText("CANT_BUY_SKILL");
            }
        }
    }

    void Start()
    {
        // When FScriptsHandler exists, its canvas is hidden while this screen lives, and OnDestroy
        // shows it again. A Residence scene only shows the header and mask. Anywhere else both are
        // hidden.
        if(FScriptsHandler.Instance)
        {
            playerHeader.gameObject.SetActive(true);
            mainContentMaskImage.enabled = true;
            FScriptsHandler.Instance.m_Canvas.gameObject.SetActive(false);
        }
        else if (FindObjectOfType<Residence>() != null)
        {
            playerHeader.gameObject.SetActive(true);
            mainContentMaskImage.enabled = true;
        }
        else
        {
            playerHeader.gameObject.SetActive(false);
            mainContentMaskImage.enabled = false;
        }
    }

    void OnDestroy()
    {
        if (FScriptsHandler.Instance != null)
            FScriptsHandler.Instance.m_Canvas.gameObject.SetActive(true);
    }

    private void OnEnable()
    {
        // -1 means no profile is chosen. The steps below all read current player data, so they are
        // skipped.
        if(GameManager.Instance._playerData.currentPlayerProfileIndex == -1)
        {
            return;
        }
        skillInfoHandler.gameObject.SetActive(false);
        UpdateSkillPointsText();
        // "f0" rounds to whole units, so 1500.0 becomes "1500$".
        skillsResetCostText.text = resetSkillPrice.ToString("f0") + "$";
        LoadSkillIcons();
    }
    /// <summary>
    /// Spawns the confirmation popup under SkillResetTransform and stores the callback on it. The
    /// reference kept is the most recent popup.
    /// </summary>
    public void CreateSkillResetPopUp(string title, string content, System.Action action)
    {
        slillresetpoup = Instantiate(ResetSkillPopUp, SkillResetTransform).GetComponent<CosmeticPopUpItem>();
        slillresetpoup.title = title;
        slillresetpoup.content = content;
        slillresetpoup.action = action;
    }

    private void UpdateSkillPointsText()
    {
        if (Singleton<SaveDataManager>.Instance.IsCurrentlySandbox())
        {
            // Sandbox shows an infinity sign instead of the stored point count.
            SkillPointsText.text = "∞";
            return;
        }
        SkillPointsText.text = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSkillsPoint.ToString();
    }
}

/*
 * Drives the player header: it fills the name, level, cash, experience, boost timers and friend
 * counter from the current save data, hides option buttons that do not apply in the current scene
 * or mode, and opens menu pages either inside a MainGameScene or as an additive scene. RB/E and
 * LB/Q step a static index through ShowContentArray with wrap-around and call the page at the new
 * index. Each static Show method then writes back its own position, so later steps start from the
 * page actually shown. OnEnable runs SetSandboxProperties, which adds or removes the Rankings
 * entry and so shifts the later indices.
 */
using System.Collections.Generic;
using HeathenEngineering.SteamApi.Foundation;
using UnityEngine;
using UnityEngine.UI;

using Steamworks;
using System;
using Rewired.UI.ControlMapper;

public class PlayerHeader : MonoBehaviour
{
    public GameObject optionsBar;

    public Text playerNameText;
    public Text playerLevelText;
    public Text playerCashText;
    public Text playerFriendsText;
    public Text playerRewardsText;
    public Text playerExpText;
    public Text ExpBoostTimeText;
    public Text CashBoostTimeText;

    public Text ToNextLevelText;

    public Image LevelProgress;

    /// <summary>
    /// Cached in Start. CheckAndUpdatePlayerStats reads only its profile index, and every other
    /// stat comes from SaveDataManager.
    /// </summary>
    private GameManager.PlayerData currentPlayerData;

    /// <summary>
    /// OnEnable indexes this by fixed position up to 8, so the Inspector array needs at least nine
    /// entries in the order those checks assume.
    /// </summary>
    public HeaderOptionsBarHover[] optionsHoverBtn;

    bool isVersionPanelOpen;
    public GameObject VersionInfoPanel;
    public GameObject skillNewImage;
    public GameObject QuestCompleteImage;
    public GameObject goResidenceButton;

    /// <summary>
    /// Being static, the position survives the header being disabled or recreated and is shared
    /// with the static Show methods; ResetContentIndex returns it to the escape menu.
    /// </summary>
    public static int mainmenuContentIndex = 0;
    delegate void ShowContent();
    /// <summary>
    /// Shoulder-key pages in cycle order: 0 EscapeMenu, 1 Skills, 2 Quests, 3 FishRecords, 4
    /// Rankings, 5 Fishpedia, 6 Help. Each static Show method writes its own number here to
    /// mainmenuContentIndex, so a reorder must change those numbers too. In sandbox Rankings is taken
    /// out, and Fishpedia and Help write 4 and 5.
    /// </summary>
    List<ShowContent> ShowContentArray;

    public void ResetContentIndex()
    {
        mainmenuContentIndex = 0;
    }

    public PlayerHeader()
    {
        // Built in the constructor with all seven pages, so Rankings sits at index 4 until
        // SetSandboxProperties removes it.
        ShowContentArray = new List<ShowContent>()
        {
            ShowEscapeMenu,
            ShowSkills,
            ShowQuests,
            ShowFishRecords,
            ShowRankings,
            ShowFishpedia,
            ShowHelp,
        };
    }
    /// <summary>
    /// Wraps to 0 after the last entry: with seven pages 6 goes to 0, and with six in sandbox 5
    /// goes to 0.
    /// </summary>
    void incrementCurrentContent()
    {
        if(mainmenuContentIndex < ShowContentArray.Count - 1)
        {
            mainmenuContentIndex++;
        }
        else
        {
            mainmenuContentIndex = 0;
        }
    }

    /// <summary>
    /// Wraps from 0 to the last entry, which is 6 normally or 5 once Rankings is removed.
    /// </summary>
    void decrementCurrentContent()
    {
        if (mainmenuContentIndex > 0)
        {
            mainmenuContentIndex--;
        }
        else
        {
            mainmenuContentIndex = ShowContentArray.Count - 1;
        }
    }
    void Start()
    {
        currentPlayerData = GameManager.Instance._playerData;

        CheckAndUpdatePlayerStats();
        // tokensUI starts hidden whatever state it was saved in.
        tokensUI.SetActive(false);
    }

    public void OnDisable()
    {
        tokensUI.SetActive(false);
    }

    /// <summary>
    /// This runs on every enable because the scene, tutorial and game mode can differ each time the
    /// header appears. A profile index of -1 means no profile is loaded, so sandbox setup and
    /// friend polling are skipped.
    /// </summary>
    void OnEnable()
    {
        // set player properties
        if (GameManager.Instance._playerData.currentPlayerProfileIndex != -1)
        {
            SetSandboxProperties();

            // Realistic mode hides the button at index 7 and every other mode shows it, so a mode
            // change between enables brings it back.
            if(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().GameMode == GameManager.PlayerData.CPlayer.GameMode.Realistic)
            {
               
                optionsHoverBtn[7].gameObject.SetActive(false);
            }
            else
            {
                optionsHoverBtn[7].gameObject.SetActive(true);
            }
           

            UpdateFriends();
            // Polls every 10 seconds, starting 10 seconds after this call, on top of the immediate
            // update above.
            InvokeRepeating("UpdateFriends", 10, 10f);
        }
        
        // From here on the checks only hide buttons, so a button hidden by the tutorial or
        // residence checks stays hidden even if the mode check above showed it.
        if (FScriptsHandler.Instance != null)
        {
            optionsHoverBtn[0].gameObject.SetActive(false);
            goResidenceButton.SetActive(false);

            if (FScriptsHandler.Instance.m_HudManager.fishCatchPanel)
            {
                optionsHoverBtn[1].gameObject.SetActive(false);
            }

            if (TutorialManager.Instance)
            {
                optionsHoverBtn[0].gameObject.SetActive(false); //homeScene
                optionsHoverBtn[1].gameObject.SetActive(false);//skills
                optionsHoverBtn[2].gameObject.SetActive(false);//quest
                optionsHoverBtn[3].gameObject.SetActive(false);//records
                optionsHoverBtn[4].gameObject.SetActive(false);//fishpedia
                optionsHoverBtn[7].gameObject.SetActive(false);//toggle dev mode
                optionsHoverBtn[8].gameObject.SetActive(false);//settings
            }
        }

        // This check does not depend on the FScriptsHandler branch, so both can apply in the same
        // scene.
        if (FindObjectOfType<Residence>() != null)
        {
            optionsHoverBtn[0].gameObject.SetActive(false);
            optionsHoverBtn[7].gameObject.SetActive(false); //dev
            optionsHoverBtn[8].gameObject.SetActive(false); //settings
            optionsHoverBtn[4].gameObject.SetActive(false); //fishpedia
        }
    }
    #region quick content switch
    /// <summary>
    /// Switching is blocked while a message box, the debug panel, a name popup or a Window is open,
    /// or while a search field or MultiplayerAddectiveScene has focus, so typing E or Q into a
    /// field does not change the page.
    /// </summary>
    public void QuickSceneChange(bool directionRight)
    {
        if (GameManager.Instance.messageBoxStack.Count > 0)
        {
            return;
        }
        if (SRDebug.Instance.IsDebugPanelVisible)
        {
            return;
        }
        
        if (FindObjectOfType<SetNamePopUpItem>())
        {
            return;
        }

        if (FindObjectOfType<Window>())
        {
            return;
        }
        
        // disable if on input field
        if (FindObjectOfType<ShopManager>() && FindObjectOfType<ShopManager>().searchField.isFocused)
        {
            return;
        }
        if (FindObjectOfType<FishPediaManager>() && FindObjectOfType<FishPediaManager>().searchText.isFocused)
        {
            return;
        }
        if (FindObjectOfType<EquipmentManager>() && FindObjectOfType<EquipmentManager>().searchInputField.isFocused)
        {
            return;
        }
        if (MultiplayerAddectiveScene.IsFocused)
        {
            return;
        }

        
        // Example: on Quests (2), a right step moves to 3 and calls ShowFishRecords, which writes
        // 3 again. A left step from EscapeMenu (0) goes to the last entry and calls ShowHelp.
        if (directionRight)
        {
            incrementCurrentContent();
        }
        else
        {
            decrementCurrentContent();
        }

        // need to show from index
        ShowContentArray[mainmenuContentIndex]();
        return;
    }
    #endregion
    /// <summary>
    /// Does nothing until a profile is loaded; after that it refreshes the skills and quest badges,
    /// reads page-switch input and updates the stats every frame.
    /// </summary>
    void Update()
    {
        if (GameManager.Instance._playerData.currentPlayerProfileIndex == -1) return;

        /*Showing near uppgrades icon on skills */

        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().GameMode != GameManager.PlayerData.CPlayer.GameMode.Realistic)
        {
            // This is reached only outside Realistic mode. The badge shows while unspent points
            // exist and ShowSkillsAnimation is still set, and ShowSkills clears that flag. In
            // Realistic mode the badge is left as it is.
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSkillsPoint > 0)
            {
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().ShowSkillsAnimation == false)
                {
                    skillNewImage.SetActive(false);
                }
                else
                {
                    skillNewImage.SetActive(true);
                }

            }
            else
            {
                skillNewImage.SetActive(false);
            }
        }

        // Right takes priority: if RB or E and LB or Q go down in the same frame, only the right
        // step runs.
        if (GameManager.Instance.player.GetButtonDown("RB") || GameManager.Instance.player.GetButtonDown("E"))
        {
            QuickSceneChange(true);
        }
        else if (GameManager.Instance.player.GetButtonDown("LB") || GameManager.Instance.player.GetButtonDown("Q"))
        {
            QuickSceneChange(false);
        }

        CheckAndUpdatePlayerStats();

        CheckQuestCompleteIcon();
    }
    void CheckQuestCompleteIcon()
    {
        bool isAnyQuestCompleted = false;

        // The loop scans every quest. The badge shows if at least one quest's progress has reached
        // its objective value, and an empty quest list leaves it hidden.
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest.Count; i++)
        {
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[i].curentObjectiveProgress >= Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[i].gameQuest.objectiveValue)
            {
                isAnyQuestCompleted = true;
            }
        }

        QuestCompleteImage.SetActive(isAnyQuestCompleted);
    }

    public void PlayOnClickSound()
    {
        GameManager.Instance.PlayOnClickSound();
    }

    /// <summary>
    /// Counts immediate Steam friends and how many of them are running a game whose app id matches
    /// SteamSettings.current.applicationId. For example, 3 of 12 friends playing this game gives "3
    /// / 12".
    /// </summary>
    void UpdateFriends()
    {
        int friendCount;

        // Any exception from the Steam call counts as zero friends, so the label still updates,
        // reading 0 / 0.
        try
        {
            friendCount = SteamFriends.GetFriendCount(EFriendFlags.k_EFriendFlagImmediate);
        }
        catch (Exception)
        {
            friendCount = 0;
        }
        
        int playing = 0;

            // Clamping to 0 makes the loop below run no iterations.
            if (friendCount == -1)
            {
                Debug.Log("GetFriendCount returned -1, the current user is not logged in.\n");
                friendCount = 0;
            }

            for (int i = 0; i < friendCount; i++)
            {
                var steamId = SteamFriends.GetFriendByIndex(i, EFriendFlags.k_EFriendFlagImmediate);
                FriendGameInfo_t gameInfo;

                if (SteamFriends.GetFriendGamePlayed(steamId, out gameInfo) == true && gameInfo.m_gameID.AppID().m_AppId == SteamSettings.current.applicationId.m_AppId)
                {
                    playing++;
                }
            }

        playerFriendsText.text = playing.ToString() + " / " + friendCount.ToString();


    }
    /// <summary>
    /// Each call writes the name first, then stops in sandbox so the ∞ and 99 placeholders from
    /// SetSandboxProperties are not overwritten.
    /// </summary>
    public void CheckAndUpdatePlayerStats()
    {
        playerNameText.text = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerName;

        // set player properties
        if (Singleton<SaveDataManager>.Instance.IsCurrentlySandbox()) return;

        if (currentPlayerData.currentPlayerProfileIndex == -1)
        {
            return;
        }

        // Update calls this every frame, so subtracting Time.unscaledDeltaTime counts the boost
        // down in real seconds, even while the time scale is 0. At zero or below, the label shows
        // 00:00.
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostExp > 0)
        {
            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostExp -= Time.unscaledDeltaTime;
            ExpBoostTimeText.text = GameManager.Instance._playerData.GetExpBoostTime();
        }
        else
        {
            ExpBoostTimeText.text = "00:00";
        }

        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostCash > 0)
        {
            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostCash -= Time.unscaledDeltaTime;
            CashBoostTimeText.text = GameManager.Instance._playerData.GetCashBoostTime();
        }
        else
        {
            CashBoostTimeText.text = "00:00";
        }

        playerLevelText.text = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLevel.ToString();
        string cashFormatted = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerCash.ToString("F0");

        playerCashText.text = cashFormatted;

        playerRewardsText.text = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerTournamentsWon.ToString();

        // Experience is rounded to whole numbers first. With 250 of 1000, the label reads the
        // formatted 250 / 1000, the next-level text reads 750 XP and the bar fills to 0.25.
        float playerExp = (float)System.Math.Round(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerExp, 0);
        float playerMaxExp = (float)System.Math.Round(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMaxExp, 0);
        float leftXP = playerMaxExp - playerExp;
        playerExpText.text = GameManager.Instance.formatNumber(long.Parse(playerExp.ToString("F0"))) + " / " + GameManager.Instance.formatNumber(long.Parse(playerMaxExp.ToString("F0")));
        ToNextLevelText.text = GameManager.Instance.formatNumber(long.Parse(leftXP.ToString("F0"))) + " XP";
        LevelProgress.fillAmount = playerExp / playerMaxExp;
    }

    /// <summary>
    /// Selects only the button at index and clears the rest; an index outside the array, such as
    /// -1, clears them all. HeaderOptionsBarHover.Update then shows the hover sprite on the
    /// selected one.
    /// </summary>
    public void SetSelectedOptionBtn(int index)
    {
        for (int i = 0; i < optionsHoverBtn.Length; i++)
        {
            if(i == index)
            {
                optionsHoverBtn[i].isSelected = true;
            }
            else
            {
                optionsHoverBtn[i].isSelected = false;
            }
        }
    }

    /// <summary>
    /// The options bar is hidden while the version panel is open and shown again when it closes.
    /// </summary>
    public void ShowHideVersionInfoPanel()
    {
        isVersionPanelOpen = !isVersionPanelOpen;
        VersionInfoPanel.SetActive(isVersionPanelOpen);
        optionsBar.SetActive(!isVersionPanelOpen);
    }

    /// <summary>
    /// The Show methods share one pattern. Inside a MainGameScene they switch its content only when
    /// it differs; otherwise they load the named additive scene unless it is already loaded.
    /// Without a MainGameScene, Home falls back to the escape menu.
    /// </summary>
    public void ShowHome()
    {
        var scene = FindObjectOfType<MainGameScene>();
        if (scene)
        {
            if (scene.currentContent != MainGameScene.Content.Home)
            {
                scene.ShowContent(MainGameScene.Content.Home);

                // The instance Show methods also hide tokensUI, but only when the content actually
                // changes.
                tokensUI.SetActive(false);
            }
        }
        else
        {
            ShowEscapeMenu();
        }
    }

    public void ShowEquipment()
    {
        var scene = FindObjectOfType<MainGameScene>();
        if (scene)
        {
            if (scene.currentContent != MainGameScene.Content.Equipment)
            {
                scene.ShowContent(MainGameScene.Content.Equipment);

                tokensUI.SetActive(false);
            }
        }
        else
        {
            if (GameManager.Instance.addectiveSceneLoaded != "Equipment")
            {
                GameManager.Instance.LoadAddectiveScene("Equipment");
            }
        }
    }

    public void ShowShop()
    {
        var scene = FindObjectOfType<MainGameScene>();
        if (scene)
        {
            if (scene.currentContent != MainGameScene.Content.Shop)
            {
                scene.ShowContent(MainGameScene.Content.Shop);

                tokensUI.SetActive(false);
            }
        }
        else
        {
            if (GameManager.Instance.addectiveSceneLoaded != "Shop")
            {
                GameManager.Instance.LoadAddectiveScene("Shop");
            }
        }
    }

    /// <summary>
    /// The static Show methods are the entries of ShowContentArray. Each one ends by writing its
    /// own cycle position, even when nothing changed, so calling one directly keeps the
    /// quick-switch index in step.
    /// </summary>
    public static void ShowFishRecords()
    {
        var scene = FindObjectOfType<MainGameScene>();
        if (scene)
        {
            if (scene.currentContent != MainGameScene.Content.Records)
            {
                scene.ShowContent(MainGameScene.Content.Records);
            }
        }
        else
        {
            if (GameManager.Instance.addectiveSceneLoaded != "PersonalRecords")
            {
                GameManager.Instance.LoadAddectiveScene("PersonalRecords");
            }
        }

        mainmenuContentIndex = 3;
    }

    public static void ShowRankings()
    {
        var scene = FindObjectOfType<MainGameScene>();
        if (scene)
        {
            if (scene.currentContent != MainGameScene.Content.Ranking)
            {
                scene.ShowContent(MainGameScene.Content.Ranking);
            }
        }
        else
        {
            if (GameManager.Instance.addectiveSceneLoaded != "Ranking")
            {
                GameManager.Instance.LoadAddectiveScene("Ranking");
            }
        }
        mainmenuContentIndex = 4;
    }

    /// <summary>
    /// This method has no additive-scene fallback, so without a MainGameScene it does nothing.
    /// </summary>
    public void ShowGameplay()
    {
        var scene = FindObjectOfType<MainGameScene>();
        if (scene)
        {
            if (scene.currentContent != MainGameScene.Content.Gameplay)
            {
                scene.ShowContent(MainGameScene.Content.Gameplay);

                tokensUI.SetActive(false);
            }
        }
    }

    public void ShowTournaments()
    {
        var scene = FindObjectOfType<MainGameScene>();
        if (scene)
        {
            if (scene.currentContent != MainGameScene.Content.Tournament)
            {
                scene.ShowContent(MainGameScene.Content.Tournament);

                tokensUI.SetActive(false);
            }
        }
        else
        {
            if (GameManager.Instance.addectiveSceneLoaded != "Tournaments")
            {
                GameManager.Instance.LoadAddectiveScene("Tournaments");
            }
        }
    }

    public void ShowSettings()
    {
        var scene = FindObjectOfType<MainGameScene>();
        if (scene)
        {
            if (scene.currentContent != MainGameScene.Content.Settings)
            {
                scene.ShowContent(MainGameScene.Content.Settings);

                tokensUI.SetActive(false);
            }
        }
        else
        {
            if (GameManager.Instance.addectiveSceneLoaded != "Settings")
            {
                GameManager.Instance.LoadAddectiveScene("Settings");
            }
        }
    }

    /// <summary>
    /// Clearing ShowSkillsAnimation hides the skills badge on the next Update. Inside a
    /// MainGameScene the flag is cleared only when the page actually changes, while the additive
    /// path clears it on every call.
    /// </summary>
    public static void ShowSkills()
    {
        var scene = FindObjectOfType<MainGameScene>();
        if (scene)
        {
            if (scene.currentContent != MainGameScene.Content.Skills)
            {
                scene.ShowContent(MainGameScene.Content.Skills);

                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().ShowSkillsAnimation == true)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().ShowSkillsAnimation = false;
                }
            }
        }
        else
        {
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().ShowSkillsAnimation == true)
            {
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().ShowSkillsAnimation = false;
            }
            if (GameManager.Instance.addectiveSceneLoaded != "SkillTree")
            {
                GameManager.Instance.LoadAddectiveScene("SkillTree");
            }
        }

        mainmenuContentIndex = 1;
    }

    public static void ShowQuests()
    {
        var scene = FindObjectOfType<MainGameScene>();
        if (scene)
        {
            if (scene.currentContent != MainGameScene.Content.Quests)
            {
                scene.ShowContent(MainGameScene.Content.Quests);
            }
        }
        else
        {
            if (GameManager.Instance.addectiveSceneLoaded != "Quests")
            {
                GameManager.Instance.LoadAddectiveScene("Quests");
            }
        }

        mainmenuContentIndex = 2;
    }

    public static void ShowHelp()
    {
        var scene = FindObjectOfType<MainGameScene>();
        if (scene)
        {
            if (scene.currentContent != MainGameScene.Content.Help)
            {
                scene.ShowContent(MainGameScene.Content.Help);
            }
        }
        else
        {
            if (GameManager.Instance.addectiveSceneLoaded != "Help")
            {
                GameManager.Instance.LoadAddectiveScene("Help");
            }
        }
        mainmenuContentIndex = Singleton<SaveDataManager>.Instance.IsCurrentlySandbox() ? 5 : 6;
    }
    public void ShowCharacterCustomize()
    {
        var scene = FindObjectOfType<MainGameScene>();
        if (scene)
        {
            if (scene.currentContent != MainGameScene.Content.CharacterCustomize)
            {
                scene.ShowContent(MainGameScene.Content.CharacterCustomize);

                tokensUI.SetActive(false);
            }
        }
        else
        {
            if (GameManager.Instance.addectiveSceneLoaded != "CharacterCustomize")
            {
                GameManager.Instance.LoadAddectiveScene("CharacterCustomize");
            }
        }
    }
    /// <summary>
    /// Does nothing while FScriptsHandler exists. Otherwise it unloads the current additive scene
    /// before loading the Residence scene.
    /// </summary>
    public void ShowResidence()
    {
        if (FScriptsHandler.Instance != null) return;

        GameManager.Instance.UnloadAddectiveScene();
        GameManager.Instance.LoadScene("Residence", false);
    }
    /// <summary>
    /// Never looks for a MainGameScene and always takes the additive path, which is why ShowHome
    /// can use it as its fallback.
    /// </summary>
    public static void ShowEscapeMenu()
    {
        if (GameManager.Instance.addectiveSceneLoaded != "EscapeMenu")
        {
            GameManager.Instance.LoadAddectiveScene("EscapeMenu");
        }
        mainmenuContentIndex = 0;
    }

    public static void ShowFishpedia()
    {
        var scene = FindObjectOfType<MainGameScene>();
        if (scene)
        {
            if (scene.currentContent != MainGameScene.Content.Fishpedia)
            {
                scene.ShowContent(MainGameScene.Content.Fishpedia);
            }
        }
        else
        {
            if (GameManager.Instance.addectiveSceneLoaded != "FishPedia")
            {
                GameManager.Instance.LoadAddectiveScene("FishPedia");
            }
        }

        mainmenuContentIndex = Singleton<SaveDataManager>.Instance.IsCurrentlySandbox() ? 4 : 5;
    }

    /// <summary>
    /// Hidden in Start, in OnDisable and by each instance Show method that changes content;
    /// ShowTokens toggles it through the animator.
    /// </summary>
    [SerializeField] public GameObject tokensUI;
    [SerializeField] private Animator tokenUIAnimator;

    [SerializeField] private GameObject _playerExpBoost;
    [SerializeField] private GameObject _playerCashBoost;
    [SerializeField] private Text _nextLevelXPText;
    [SerializeField] private GameObject _nextLevel;
    [SerializeField] private GameObject _wonTournaments;
    [SerializeField] private GameObject _rankingsButton;
    /// <summary>
    /// Opening activates tokensUI before firing show, so the animator can play. Closing only fires
    /// hide and leaves tokensUI active here.
    /// </summary>
    public void ShowTokens()
    {
        bool valueToSet = !tokensUI.activeSelf;
        if (valueToSet == true)
        {
            tokensUI.SetActive(valueToSet);
            tokenUIAnimator.SetTrigger("show");
        }
        else
        {
            tokenUIAnimator.SetTrigger("hide");
        }
    }

    /// <summary>
    /// Called from OnEnable when a profile is loaded. It shows or hides the non-sandbox widgets and
    /// keeps the Rankings entry in ShowContentArray in step with the mode.
    /// </summary>
    private void SetSandboxProperties()
    {
        if (!Singleton<SaveDataManager>.Instance.IsCurrentlySandbox())
        { //left game
            _playerExpBoost.SetActive(true);
            _playerCashBoost.SetActive(true);
            _wonTournaments.SetActive(true);
            _rankingsButton.SetActive(true);
            _nextLevel.SetActive(true);
            // Delegates to the same static method compare equal, so a new ShowRankings delegate
            // matches the list entry, and repeated enables do not insert a second copy.
            if (ShowContentArray[4] != new ShowContent(ShowRankings)) // two buttons above, need to be the same
            {
                ShowContentArray.Insert(4, ShowRankings); // fill rankings in array
            }
        }
        else
        { // right game is sandbox
            playerExpText.text = "∞";
            playerCashText.text = "∞";
            playerLevelText.text = "99";

            _nextLevelXPText.text = "FISH WITHOUT LIMITS";
            _playerExpBoost.SetActive(false);
            _playerCashBoost.SetActive(false);
            _wonTournaments.SetActive(false);
            _rankingsButton.SetActive(false);
            _nextLevel.SetActive(false);

            LevelProgress.fillAmount = 1f;
            // Removing only when index 4 holds Rankings means repeated sandbox enables leave the
            // list at six entries.
            if (ShowContentArray[4] == new ShowContent(ShowRankings))
            {
                ShowContentArray.RemoveAt(4);
            }

            // A missing slot list is seeded with a new list copied from the template, so later
            // changes to the player's list do not alter the template list itself.
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip == null)
            {
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip = new List<GameManager.PlayerData.CSlots>(GameManager.Instance._playerData.PlayerSlotsEquipTemplate);
            }
        }
    }
}

/*
 * Runs the catch result panel for the fish in FishEntity.CurrentFishInFight. Initialize fills the
 * labels, records the catch in player data, shows keep-net progress and may unlock achievements.
 * Update then steps a counter state machine that reveals cash, cash boost, exp and exp boost, one
 * stage per frame. Keep and release, from the buttons or the LB and RB inputs, pay exp, credit
 * quests and rankings, raise a static event and ask the HUD to close the panel. OnDestroy undoes
 * the input and chat changes made in Initialize.
 */
using UnityEngine;
using System;
using Firesplash.UnityAssets.SocketIO;
using UFS2.Gameplay;

public class FishCatchPanel : MonoBehaviour
{
    class FishEmit
    {
        public string fishName;
        public string fishSpecies;
        public string fishWeight;
    }

    //Panel
    public UnityEngine.UI.Text fishNameText;
    public UnityEngine.UI.Text fishWeightText;
    public UnityEngine.UI.Text fishLengthText;
    public UnityEngine.UI.Text fishPriceText;
    public UnityEngine.UI.Text fishExpText;
    public UnityEngine.UI.Text fightTimeText;
    public float counterSpeed = 10f;
    public int fishID = -1;
    public UnityEngine.UI.Text newRecordText;
    public UnityEngine.UI.Text incomeExpKeepText;
    public UnityEngine.UI.Text incomeExpText;
    [HideInInspector]
    public FPlayer playerMain;

    private AudioSource audioSource;

    public Texture2D rotateCamFishCursor;

    private float fishObjectRot;
    public float fishWeight;
    public float fishFightTime;
    public GameObject[] SoundsFishBtn;
    public GameObject personalRecordImage;
    public UnityEngine.UI.Text boostCashText;
    public UnityEngine.UI.Text boostExpText;
    private float boostCashTime;
    private float boostExpTime;
    //Counter
    public enum CounterStage { Cash, BoostCash, Exp, BoostExp, Done }
    /// <summary>
    /// Public and serialized, so its starting value comes from the Inspector, Cash if never
    /// changed; CounterValues only moves it forward and nothing here resets it.
    /// </summary>
    public CounterStage counterStage;
    private float dstCashValue;
    private float currentCashValue;
    private float dstExpValue;
    private float currentExpValue;
    public UnityEngine.UI.Button keepBtn;
    public UnityEngine.UI.Button releaseBtn;
    public FishNetStars netStars;
    private HalloweenQuestManager halloweenQuest;
    private ChristmasEventManager christmasQuest;
    public UnityEngine.UI.Image fishNetProgressBar;
    public UnityEngine.UI.Text fishnetProgressText;
    public UnityEngine.UI.Text fishnetLevelText;
    public UnityEngine.UI.Text fishnetNextLevelText;

    public static event Action OnFishKeepGlobal;
    public static event Action OnFishReleaseGlobal;

    /// <summary>
    /// Needs playerMain assigned and a fish in the fight, because it reads the fish's ID, species,
    /// weight and fight time from FishEntity.CurrentFishInFight without a null check.
    /// </summary>
    public void Initialize()
    {
        GameManager.Instance.fishCatchPanel = this;
        // Zeroes the stored movement input of the first-person controller; the chat object hidden
        // next is re-enabled in OnDestroy.
        playerMain.firstPersonController.m_Input = Vector2.zero;
        if (FScriptsHandler.Instance.m_chatManager != null)
        {
            FScriptsHandler.Instance.m_chatManager.gameObject.SetActive(false);
        }

        halloweenQuest = FindObjectOfType<HalloweenQuestManager>();
        christmasQuest = FindObjectOfType<ChristmasEventManager>();

        audioSource = GetComponent<AudioSource>();
        boostCashText.gameObject.SetActive(false);
        boostExpText.gameObject.SetActive(false);
        boostCashTime = SaveDataManager.Instance.GetCurrentPlayerData().TimeBoostCash;
        boostExpTime = SaveDataManager.Instance.GetCurrentPlayerData().TimeBoostExp;
        FScriptsHandler.Instance.m_PlayerMain.m_Camera.transform.localEulerAngles = Vector3.zero;

        int id = FishEntity.CurrentFishInFight.Data.ID;
        GameManager.FishSpecies fishType = FishEntity.CurrentFishInFight.Data.Species;
        float weight = FishEntity.CurrentFishInFight.Weight;
        float time = FishEntity.CurrentFishInFight.FightTime;

        dstCashValue = GameManager.Instance.GetFishPrice(id, weight);
        dstExpValue = GameManager.Instance.GetFishExp(id, weight);
        // The exp target is never below 1, even when the computed exp is 0 or a fraction.
        if (dstExpValue < 1)
        {
            dstExpValue = 1;
        }

        fishNameText.text = GameManager.Instance.gameFish[id].GetFishName();
        fishWeightText.text = GameManager.Instance.ConvertWeight(weight).ToString();
        fishLengthText.text =
            GameManager.Instance.ConvertWeightFishToLengthWithUnit(fishType, weight);

        netStars.SetStarsByFishWeight((GameManager.FishSpecies)id, weight);

        // Labels start at zero; CounterValues overwrites them with the real values over the next
        // frames.
        fishPriceText.text = "$ 0";
        incomeExpKeepText.text = "0 EXP";
        fishExpText.text = "0 EXP";
        incomeExpText.text = "0 XP";
        newRecordText.text = "";
        fightTimeText.text = GameManager.Instance.FormatTimeSeconds(time);

        // The catch is counted and its weight added to the totals when the panel opens, so it
        // counts whether the player later keeps or releases it.
        GameManager.Instance._playerData.AddFishAmount();
        SaveDataManager.Instance.GetCurrentPlayerData().TotalFishWeight += weight;

        SetAchivmentZombieFish();


        // Fish net levels are 1-based, so level n reads fishNetMaxExp[n - 1]; for example 30 exp
        // at level 2 with a cap of 120 fills the bar to 0.25. Bar and text are read before
        // AddFishNetExp below, so they show the progress before this fish.
        fishNetProgressBar.fillAmount =
            SaveDataManager.Instance.GetCurrentPlayerData().PlayerFishNetExp / (float)GameManager.Instance._playerData
            .fishNetMaxExp[SaveDataManager.Instance.GetCurrentPlayerData().PlayerFishNetLevel - 1];
        fishnetProgressText.text = SaveDataManager.Instance.GetCurrentPlayerData().PlayerFishNetExp + "/" +
                                   GameManager.Instance._playerData
                                       .fishNetMaxExp[SaveDataManager.Instance.GetCurrentPlayerData().PlayerFishNetLevel - 1];
        fishnetLevelText.text = GameManager.Instance._playerData.GetFishNetCapacity() + "kg";
        fishnetNextLevelText.text = GameManager.Instance._playerData.GetFishNetNextCapacity() + "kg";
        GameManager.Instance._playerData.AddFishNetExp(weight);

        // Invoke calls by method name after half a second, so renaming AddFishTournament breaks
        // the call without a compile error.
        Invoke("AddFishTournament", .5f);

        if (GameManager.Instance.CheckFishReccord(id, weight))
        {
            newRecordText.text = LanguageManager.Instance.GetText("NEW_PERSONAL_RECORD");
            personalRecordImage.SetActive(true);
        }

        // Steam achievement
        if (playerMain.currentRod.currentFloat != null && !SaveDataManager.Instance.IsCurrentlySandbox())
        {
            // Only a catch made with a float outside sandbox counts; the achievement is set only
            // if reading it succeeded and it is still locked, and stats are stored only after a
            // successful set.
            bool achievementValue = false;
            bool achievementValueResult = Steamworks.SteamUserStats.GetAchievement("FLOAT_CATCH_ACHIEVEMENT", out achievementValue);
            if (achievementValueResult == true && achievementValue == false)
            {
                bool setAchievementResult = Steamworks.SteamUserStats.SetAchievement("FLOAT_CATCH_ACHIEVEMENT");
                if (setAchievementResult == true)
                {
                    Steamworks.SteamUserStats.StoreStats();
                }
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        // While a tutorial manager exists, this branch handles input and returns, so CounterValues
        // and the checks after it run only when there is none. In lesson 8, LB is ignored, and the
        // keep button is disabled while tutUpdateBool is false; lesson 11 does the same for RB and
        // the release button.
        if (TutorialManager.Instance)
        {
           if (!TutorialManager.Instance.tutUpdateBool && TutorialManager.Instance.acctualLessonIndex == 8) //Keep
            {
                keepBtn.interactable = false;
            }
            if (!TutorialManager.Instance.tutUpdateBool && TutorialManager.Instance.acctualLessonIndex == 11) //Realease
            {
                releaseBtn.interactable = false;
            } 
            if (GameManager.Instance.player.GetButtonDown("LB"))
            {
                if (TutorialManager.Instance.acctualLessonIndex == 8) return;
                KeepButton();
            }
            if (GameManager.Instance.player.GetButtonDown("RB"))
            {
                 if (TutorialManager.Instance.acctualLessonIndex == 11) return;
               ReleaseButton();
            }
            return;
        }
        if (GameManager.Instance.player.GetButtonDown("LB"))
        {
            KeepButton();
        }
        if (GameManager.Instance.player.GetButtonDown("RB"))
        {
            ReleaseButton();
        }

        // One stage advances per call, so with both boosts the counters reach Done on the fifth
        // frame.
        CounterValues(counterStage);
        if (TutorialManager.Instance)
        {
           if (!TutorialManager.Instance.tutUpdateBool && TutorialManager.Instance.acctualLessonIndex == 8) //Keep
            {
                keepBtn.interactable = false;
            }
            if (!TutorialManager.Instance.tutUpdateBool && TutorialManager.Instance.acctualLessonIndex == 11) //Realease
            {
                releaseBtn.interactable = false;
            } 
        }
    }

    private void AddFishTournament()
    {
        // Runs only in tournament scenes with a tournament manager present; the current fish is
        // read again here, half a second after Initialize.
        if (GameManager.Instance.currentSceneLoadedType != GameManager.SceneLoadedType.Tournament)
        {
            return;
        }
        if (TournamentManager.Instance)
        {
            var id = FishEntity.CurrentFishInFight.Data.ID;
            var weight = FishEntity.CurrentFishInFight.Weight;
            TournamentManager.Instance.AddFishTournament((GameManager.FishSpecies)id, weight, FScriptsHandler.Instance.m_PlayerMain, FScriptsHandler.Instance.m_SceneSettings.sceneID);
        }
    }

    /// <summary>
    /// Performs the step for the given stage, moves counterStage to the next stage, then rewrites
    /// the cash and exp labels. The Done stage only stops the sound and returns without touching
    /// the labels.
    /// </summary>
    private void CounterValues(CounterStage stage)
    {
        int id = FishEntity.CurrentFishInFight.Data.ID;
        float weight = FishEntity.CurrentFishInFight.Weight;
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }
        switch (stage)
        {
            case CounterStage.Cash:
                // Clamp with the price as both value and upper bound only lifts prices below 1 up
                // to 1; for example 0.4 shows as 1, while 7.5 stays 7.5.
                currentCashValue = Mathf.Clamp(GameManager.Instance.GetFishPrice(id, weight), 1, GameManager.Instance.GetFishPrice(id, weight));
                if (!audioSource.isPlaying)
                {
                    audioSource.Play();
                }
                if (boostCashTime > 0)
                {
                    counterStage = CounterStage.BoostCash;
                }
                else
                {
                    counterStage = CounterStage.Exp;
                }


                break;
            case CounterStage.BoostCash:
                // The boost text's active flag marks that the 25 percent bonus was computed, so
                // this runs once; a price of 8 shows + 2.00. The cash counter is then set back to
                // the unboosted price.
                if (!boostCashText.gameObject.activeSelf)
                {
                    dstCashValue = currentCashValue + (currentCashValue * 0.25f);
                    boostCashText.gameObject.SetActive(true);
                    boostCashText.text = "+ " + ((currentCashValue * 0.25f).ToString("F2"));
                }
                currentCashValue = GameManager.Instance.GetFishPrice(id, weight);
                if (!audioSource.isPlaying)
                {
                    audioSource.Play();
                }
                counterStage = CounterStage.Exp;
                break;

            case CounterStage.Exp:
                if (dstExpValue < 1)
                {
                    dstExpValue = 1;
                }
                // The exp counter jumps straight to its target from Initialize, again kept at
                // least 1.
                currentExpValue = dstExpValue;
                if (!audioSource.isPlaying)
                {
                    audioSource.Play();
                }
                // An exp boost stage follows when a timed exp boost is active or the equipment
                // adds exp for this fish.
                if (boostExpTime > 0 || GameManager.Instance.GetFishExpFromEquipment(id, weight) > 0)
                {
                    counterStage = CounterStage.BoostExp;
                }
                else
                {
                    counterStage = CounterStage.Done;
                }
                break;

            case CounterStage.BoostExp:
                if (!boostExpText.gameObject.activeSelf)
                {
                    // Bonus is 25 percent of the exp while a timed boost runs, plus the equipment
                    // exp, rounded up; for example 10 exp with a boost and 3 from equipment gives
                    // 2.5 + 3 = 5.5, shown as + 6, for a total of 16.
                    float addBust = 0;
                    if (boostExpTime > 0)
                    {
                        addBust = currentExpValue * .25f;
                    }
                    addBust += GameManager.Instance.GetFishExpFromEquipment(id, weight);
                    addBust = Mathf.Ceil(addBust);

                    dstExpValue = currentExpValue + addBust;
                    boostExpText.gameObject.SetActive(true);
                    boostExpText.text = "+ " + (addBust.ToString("F0"));
                }
                currentExpValue = dstExpValue;
                if (!audioSource.isPlaying)
                {
                    audioSource.Play();
                }
                counterStage = CounterStage.Done;
                break;

            case CounterStage.Done:
                if (audioSource.isPlaying)
                {
                    audioSource.Stop();
                }
                return;
        }
        // Cash is rounded to a whole number for the check; above 1000 the rounded value goes
        // through formatNumber, otherwise two decimals show, so 999.4 reads $ 999.40.
        if (long.Parse(currentCashValue.ToString("F0")) > 1000)
        {
            fishPriceText.text = "$ " + GameManager.Instance.formatNumber(long.Parse(currentCashValue.ToString("F0")));
        }
        else
        {
            fishPriceText.text = "$ " + currentCashValue.ToString("F2");
        }
        fishExpText.text = currentExpValue.ToString("F2") + " EXP";
        //Keep and release
        if (currentExpValue > 1000)
        {
            incomeExpKeepText.text = GameManager.Instance.formatNumber(long.Parse(currentExpValue.ToString("F0"))) + " EXP";
            incomeExpText.text = GameManager.Instance.formatNumber(long.Parse(Mathf.Ceil(currentExpValue * 1.5f).ToString("F0"))) + " XP";
        }
        else
        {
            incomeExpKeepText.text = currentExpValue.ToString("F2") + " EXP";
            incomeExpText.text = Mathf.Ceil(currentExpValue * 1.5f).ToString("F2") + " XP";
        }
    }

    #region Button

    public void PlaySoundBtn(int index)
    {
        // Creates a new instance of the sound prefab on every call; index must be within
        // SoundsFishBtn.
        Instantiate(SoundsFishBtn[index]);
    }

    /// <summary>
    /// If the keep net refuses the fish, a message box opens, the panel stays open, and no exp or
    /// quest credit is given. Keeping pays the exp and the equipment bonus the panel shows, with
    /// no 1.5 factor.
    /// </summary>
    public void KeepButton()
    {
        // With no fish in the fight, nothing is credited and the panel just closes.
        if (FishEntity.CurrentFishInFight)
        {
            int fishId = FishEntity.CurrentFishInFight.Data.ID;
            float fishWeight = FishEntity.CurrentFishInFight.Weight;
            float fishPrice = GameManager.Instance.GetFishPrice(fishId, fishWeight);

            if (!GameManager.Instance._playerData.AddFishToFishNet((GameManager.FishSpecies)fishId, fishWeight, fishPrice))
            {
                GameManager.Instance.CreateMessageBox("FISHNET_ISFULL", transform.parent);
                return;
            }

            float exp = GameManager.Instance.GetFishExp(fishId, fishWeight) + GameManager.Instance.GetFishExpFromEquipment(fishId, fishWeight);
            GameManager.Instance._playerData.AddSubPlayerExp(exp);
            GameManager.Instance._playerData.AddFishToQuest((GameManager.FishSpecies)fishId, fishWeight);

            //Halloween
            if (halloweenQuest)
            {
                halloweenQuest.CheckHalloweenFish((GameManager.FishSpecies)fishId);
            }

            //Christmas
            if (christmasQuest)
            {
                christmasQuest.CheckChristmasFish((GameManager.FishSpecies)fishId);
            }

            OnFishKeepGlobal?.Invoke();

            // Ranking points are the weight rounded to a whole number times the species'
            // rankingPoint, at least 1; weight 0.4 rounds to 0 and becomes 1, and weight 2.6 with
            // 5 points gives 15.
            int fishPoints = Mathf.RoundToInt(fishWeight) * GameManager.Instance.gameFish[fishId].rankingPoint;
            if (fishPoints < 1)
                fishPoints = 1;

            // Rankings and the catch chat message are sent only when Steam is initialized and the
            // game is not in sandbox mode.
            if (SteamManager.Initialized && !SaveDataManager.Instance.IsCurrentlySandbox())
            {
                ServerManager.Instance.AddFishToRankings((GameManager.FishSpecies)fishId, fishWeight, fishPoints, FScriptsHandler.Instance.m_SceneSettings.sceneID);
                ChatBackendPUN.Instance.SendMessageFishCatch(fishId, fishWeight);
            }
        }

        // In tutorial lesson 11, while tutUpdateBool is false, keeping also notifies the tutorial
        // manager.
        if (TutorialManager.Instance)
        {
            if (!TutorialManager.Instance.tutUpdateBool && TutorialManager.Instance.acctualLessonIndex == 11) //Realease
            {
                 TutorialManager.Instance.FishCatchPanelInvoke();
            }
        }
        FScriptsHandler.Instance.m_HudManager.ShowHideFishCatchPanel(false);
    }

    public void ReleaseButton()
    {
        if (FishEntity.CurrentFishInFight)
        {
            int fishID = FishEntity.CurrentFishInFight.Data.ID;
            float fishWeight = FishEntity.CurrentFishInFight.Weight;
            float fishPrice = GameManager.Instance.GetFishPrice(fishID, fishWeight);
            float exp = GameManager.Instance.GetFishExp(fishID, fishWeight) + GameManager.Instance.GetFishExpFromEquipment(fishID, fishWeight);
            // Release pays the exp and the equipment bonus plus half, rounded up. For example, 9
            // becomes 13.5, paid as 14. Unlike keep, there is no keep-net capacity check.
            exp = Mathf.Ceil((exp + (exp / 2)));
            GameManager.Instance._playerData.AddSubPlayerExp(exp);
            GameManager.Instance._playerData.AddFishToQuest((GameManager.FishSpecies)fishID, fishWeight);

            int fishPoints = Mathf.RoundToInt(fishWeight) * GameManager.Instance.gameFish[fishID].rankingPoint;
            if (fishPoints < 1)
                fishPoints = 1;

            if (SteamManager.Initialized && !SaveDataManager.Instance.IsCurrentlySandbox())
            {
                ServerManager.Instance.AddFishToRankings((GameManager.FishSpecies)fishID, fishWeight, fishPoints, FScriptsHandler.Instance.m_SceneSettings.sceneID);
                ChatBackendPUN.Instance.SendMessageFishCatch(fishID, fishWeight);
            }

            // Unlike keep, release runs no seasonal quest checks, and its event fires after the
            // rankings calls.
            OnFishReleaseGlobal?.Invoke();
        }


        FScriptsHandler.Instance.m_HudManager.ShowHideFishCatchPanel(false);
    }

    #endregion

    public void SetMouseCursor(bool isRotate)
    {
        // A null texture restores the default cursor; the rotate cursor's hotspot is its top-left
        // corner.
        if (isRotate)
        {
            Cursor.SetCursor(rotateCamFishCursor, Vector2.zero, CursorMode.Auto);
        }
        else
        {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }
    }

    #region Navigation

    void OnDestroy()
    {
        // Look is unfrozen only when GameManager.currentLevelPopUp is not set.
        if (!GameManager.Instance.currentLevelPopUp)
        {
            FScriptsHandler.Instance.m_PlayerMain.firstPersonController.UnFrezzeLook();
        }

        GameManager.Instance.fishCatchPanel = null;
        // Any exception while reaching the chat manager ends the method here, so
        // DestroyFishViewAngler is then skipped.
        try
        {
            if (FScriptsHandler.Instance.m_chatManager)
            {
                FScriptsHandler.Instance.m_chatManager.gameObject.SetActive(true);
            }
        }
        catch
        {
            return;
        }

        FScriptsHandler.Instance.m_PlayerMain.DestroyFishViewAngler();
    }

    void SetAchivmentZombieFish()
    {
        int id = FishEntity.CurrentFishInFight.Data.ID;
        float weight = FishEntity.CurrentFishInFight.Weight;

        if (id != (int)GameManager.FishSpecies.ZombieBass)
        {
            return;
        }

        if (SaveDataManager.Instance.IsCurrentlySandbox())
        {
            return;
        }

        // Runs for a zombie bass outside sandbox once the stored count is at least 35; this method
        // reads that count but never changes it.
        if (SaveDataManager.Instance.GetCurrentPlayerData().TotalZombiesFish >= 35)
        {
            bool achievementValue = false;
            bool achievementValueResult = Steamworks.SteamUserStats.GetAchievement("FISH_OR_TRICK", out achievementValue);
            if (achievementValueResult == true && achievementValue == false)
            {
                bool setAchievementResult = Steamworks.SteamUserStats.SetAchievement("FISH_OR_TRICK");
                if (setAchievementResult == true)
                {
                    Steamworks.SteamUserStats.StoreStats();
                }
            }
        }

    }

    #endregion
}

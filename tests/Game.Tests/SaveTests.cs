using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UFS2.Tokens;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameManager;
using static GameManager.PlayerData;

// Saves (local Easy Save files and the Steam cloud copy) and the progress they keep: quests, levels, skills, rewards.
public class SaveTests
{
    static SaveDataManager Saves => Singleton<SaveDataManager>.Instance;
    static GameManager.PlayerData Player => GameManager.Instance._playerData;
    static string CloudFile => Path.Combine(GameBoot.SaveFolder, "SteamCloud", "PlayerSaveDataES3Final");

    // What the profile menu does when a slot is created and chosen.
    static SaveDataManager.SavePlayerDataClass SelectProfile(int index = 0)
    {
        var profile = Saves.PlayerData[index];
        profile.IsEnabled = true;
        profile.PlayerName = "Angler";
        Player.currentPlayerProfileIndex = index;
        return profile;
    }

    // The menu scene's canvas, which holds the popups.
    static Transform MenuCanvas() => new GameObject("MainGameScene", typeof(MainGameScene)).transform;

    static T Ui<T>(Transform parent = null) where T : Component
    {
        var go = new GameObject(typeof(T).Name, typeof(T));
        if (parent != null) go.transform.SetParent(parent, false);
        return go.GetComponent<T>();
    }

    static void Wire(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

    // ---- Saves ------------------------------------------------------------------------------------------------------

    [Fact]
    public void AutosaveGoesToTheCloudAndRestoresTheProfileOnAMachineWithoutLocalFiles()
    {
        GameBoot.Start();
        SelectProfile().PlayerCash = 1234;
        FrameLoop.Run(61 * 60);

        Assert.True(File.Exists(CloudFile));

        string folder = GameBoot.SaveFolder;
        foreach (var file in Directory.GetFiles(folder)) File.Delete(file);
        GameBoot.Start(folder);
        FrameLoop.Run(60);

        var restored = Saves.PlayerData[0];
        Assert.True(restored.IsEnabled);
        Assert.Equal("Angler", restored.PlayerName);
        Assert.Equal(1234, restored.PlayerCash);
        Assert.Equal("Angler", UnityEngine.Object.FindObjectOfType<ProfileCreation>().profileSlotNames[0].text);

        // The restored file is written encrypted again, so the next save goes through.
        restored.PlayerCash = 4321;
        Singleton<SteamStorage>.Instance.SaveAllPlayerDataToCloude();
        Assert.Contains("4321", File.ReadAllText(CloudFile));
    }

    [Fact]
    public void AProfileSavedAtOneStartIsLoadedAtTheNext()
    {
        GameBoot.Start();
        SelectProfile().PlayerCash = 777;
        var second = SelectProfile(1);
        second.PlayerName = "Mariner";
        Saves.SettingsData.FOVValue = 75;
        Player.currentPlayerProfileIndex = 0;
        FrameLoop.Run(61 * 60); // the autosave

        Assert.DoesNotContain("Angler", File.ReadAllText(Singleton<EasySaveSystemManager>.Instance.GetPlayerDataSaveDestination()));
        GameBoot.Start(GameBoot.SaveFolder);

        Assert.Equal(("Angler", true, 777f), (Saves.PlayerData[0].PlayerName, Saves.PlayerData[0].IsEnabled, Saves.PlayerData[0].PlayerCash));
        Assert.Equal(("Mariner", true, 200f), (Saves.PlayerData[1].PlayerName, Saves.PlayerData[1].IsEnabled, Saves.PlayerData[1].PlayerCash));
        Assert.Equal(new[] { "Angler", "Mariner", "" }, UnityEngine.Object.FindObjectOfType<ProfileCreation>().profileSlotNames.Select(t => t.text));
        Assert.Equal(75f, Saves.SettingsData.FOVValue);
    }

    [Fact]
    public void AResetEmptiesOnlyItsOwnSlot()
    {
        GameBoot.Start();
        var kept = SelectProfile();
        var reset = SelectProfile(1);
        reset.PlayerName = "Mariner";
        reset.PlayerCash = 150;
        Player.currentPlayerProfileIndex = 0;
        BoostTokens.GetBoostToken(10, BoostToken.tokenType.TokenXP).AddAmount(1);

        Player.Player[1].ResetProfile(1); // the profile menu's reset of the second slot

        var fresh = Saves.PlayerData[1];
        Assert.Equal(("", false, 200f), (fresh.PlayerName, fresh.IsEnabled, fresh.PlayerCash));
        Assert.Equal(("Angler", true, 1), (kept.PlayerName, kept.IsEnabled, BoostTokens.GetBoostToken(10, BoostToken.tokenType.TokenXP).amount));
        Assert.All(fresh.PlayerBoostTokens, token => Assert.Equal(0, token.amount));
        Assert.Equal((4, 4), (kept.PlayerAquarium.Count, fresh.PlayerAquarium.Count));
    }

    [Fact]
    public void EmptyProfilesAreNotUploaded()
    {
        GameBoot.Start();
        Player.currentPlayerProfileIndex = 0;

        Assert.True(Singleton<EasySaveSystemManager>.Instance.AreAllProfilesEmpty());
        Singleton<SteamStorage>.Instance.SaveAllPlayerDataToCloude();

        Assert.False(File.Exists(CloudFile));
    }

    // ---- Quests -----------------------------------------------------------------------------------------------------

    [Fact]
    public void QuestScreenDrawsTheQuestsAndACompletedQuestPaysItsReward()
    {
        GameBoot.Start();
        var profile = SelectProfile();
        // What the quest screen does every frame.
        Player.QuestTimer();
        Player.WeeklyQuestTimer();
        Player.MonthlyQuestTimer();

        Assert.Equal(3, profile.PlayerQuest.Count);
        Assert.All(profile.PlayerWeeklyQuest, q => Assert.Equal(GameQuest.Type.Weekly, q.gameQuest.type));
        Assert.All(profile.PlayerMonthlyQuest, q => Assert.Equal(GameQuest.Type.Monthly, q.gameQuest.type));
        Assert.Equal(3, profile.PlayerMonthlyQuest.Select(q => q.gameQuest).Distinct().Count());
        var drawn = profile.PlayerQuest.Select(q => q.uid).ToList();
        Player.QuestTimer();
        Assert.Equal(drawn, profile.PlayerQuest.Select(q => q.uid));

        // Fish of the quest's kind are caught (as the catch panel reports them) until it is done.
        var quest = profile.PlayerQuest.First(q => q.gameQuest.questObjectiveType != GameQuest.QuestObjectiveType.Spend_time);
        var goal = quest.gameQuest;
        for (int i = 0; i < goal.objectiveValue && quest.curentObjectiveProgress < goal.objectiveValue; i++)
            Player.AddFishToQuest(goal.objectivefishSpecies, goal.objectiveValue);
        Assert.Equal(goal.objectiveValue, quest.curentObjectiveProgress);

        Player.GetRewardFromQuest(quest.uid);
        Assert.Equal(200 + goal.reward, profile.PlayerCash);
        Assert.Equal(goal.points, profile.QuestPoints);
        Assert.Equal(1, profile.CompletedDailyQuests);
        Assert.DoesNotContain(quest, profile.PlayerQuest);
    }

    [Fact]
    public void ADailySetHoldsAtMostOneEpicOrLegendaryQuest()
    {
        GameBoot.Start();
        var profile = SelectProfile();
        int special = 0;
        for (int day = 0; day < 200; day++)
        {
            profile.TimerQuest = 0;
            Player.QuestTimer();
            int count = profile.PlayerQuest.Count(q => q.gameQuest.type != GameQuest.Type.Common);
            Assert.InRange(count, 0, 1);
            special += count;
        }
        Assert.InRange(special, 1, 199);
    }

    [Theory]
    [InlineData(0, new[] { 0, 0, 0, 0 }, new[] { .4f, .4f, .4f, .4f }, 3f)] // a count, kept at the goal
    [InlineData(1, new[] { 0, 0 }, new[] { .4f, .3f }, .3f)]               // one fish's weight: the last fish counts
    [InlineData(1, new[] { 0, 0 }, new[] { .6f, .1f }, .5f)]               // ... until one reached the goal
    [InlineData(2, new[] { 0, 1 }, new[] { .4f, .7f }, 1.1f)]              // total weight
    [InlineData(6, new[] { 0, 1 }, new[] { 1f, .5f }, .5f)]                // weight of the quest's species only
    public void CatchesAdvanceADailyQuestByItsObjective(int questIndex, int[] species, float[] weights, float progress)
    {
        GameBoot.Start();
        var profile = SelectProfile();
        var quest = new CQuest { gameQuest = GameManager.Instance.gameQuests[questIndex], uid = GetUniqueNumber() };
        profile.PlayerQuest.Add(quest);

        for (int i = 0; i < species.Length; i++) Player.AddFishToQuest((FishSpecies)species[i], weights[i]);

        Assert.Equal(progress, quest.curentObjectiveProgress, 3);
    }

    [Fact]
    public void AWeeklyQuestCountsCatchesOnlyOnceItsCardIsBoughtWithQuestPoints()
    {
        GameBoot.Start();
        var profile = SelectProfile();
        Player.WeeklyQuestTimer();
        var quest = profile.PlayerWeeklyQuest.First(q => q.gameQuest.questObjectiveType == GameQuest.QuestObjectiveType.Catch_fish);
        var card = new GameObject("WeeklyCard", typeof(Image), typeof(Animator)).AddComponent<WeeklyQuestItem>();
        card.PointsText = Ui<Text>();
        card.uid = quest.uid;
        FrameLoop.Step();

        profile.QuestPoints = 4;
        card.ShowCardButton();
        Player.AddFishToQuest(FishSpecies.BlackBullhead, 1f);
        Assert.Equal(4, profile.QuestPoints);
        Assert.Equal(0, quest.curentObjectiveProgress);

        profile.QuestPoints = 5;
        card.ShowCardButton();
        Player.AddFishToQuest(FishSpecies.BlackBullhead, 1f);
        Assert.Equal(0, profile.QuestPoints);
        Assert.Equal(1, quest.curentObjectiveProgress);
    }

    [Fact]
    public void ADailyQuestChangeReplacesTheQuestWhileChangesAreLeft()
    {
        GameBoot.Start();
        var profile = SelectProfile();
        Player.QuestTimer();
        int uid = profile.PlayerQuest[1].uid;

        Player.RandomAndChangeOneQuest(uid);
        Assert.Equal(0, profile.AmountOfQuestChangesAvailable);
        Assert.True(profile.PlayerQuest[1].isChanged);
        Assert.NotEqual(uid, profile.PlayerQuest[1].uid);

        var kept = profile.PlayerQuest.Select(q => q.uid).ToList();
        Player.RandomAndChangeOneQuest(profile.PlayerQuest[0].uid);
        Assert.Equal(kept, profile.PlayerQuest.Select(q => q.uid));
    }

    [Fact]
    public void QuestPointsStopAtTheCapWhileTheCashIsStillPaid()
    {
        GameBoot.Start();
        var profile = SelectProfile();
        var quest = new CQuest { gameQuest = GameManager.Instance.gameQuests[5], uid = GetUniqueNumber() };
        profile.PlayerQuest.Add(quest);
        profile.QuestPoints = profile.PointsCap - 1;

        Player.GetRewardFromQuest(quest.uid);

        Assert.Equal(profile.PointsCap, profile.QuestPoints);
        Assert.Equal(200 + quest.gameQuest.reward, profile.PlayerCash);
    }

    // ---- Levels, skills, rewards ------------------------------------------------------------------------------------

    [Fact]
    public void ExperienceRaisesLevelsWithSkillPointsAndTokens()
    {
        GameBoot.Start();
        var profile = SelectProfile();
        var canvas = MenuCanvas();

        Player.AddSubPlayerExp(400);

        // Levels cost 100, 126 and 159 exp (each cap x1.26, rounded); even levels give a skill point.
        Assert.Equal(4, profile.PlayerLevel);
        Assert.Equal(15, profile.PlayerExp);
        Assert.Equal(200, profile.PlayerMaxExp);
        Assert.Equal(2, profile.PlayerSkillsPoint);
        Assert.Equal(3, BoostTokens.GetBoostToken(10, BoostToken.tokenType.TokenXP).amount);
        Assert.Equal(3, BoostTokens.GetBoostToken(10, BoostToken.tokenType.TokenCash).amount);
        Assert.Equal(1, canvas.childCount);
    }

    [Fact]
    public void ASandboxProfileEarnsNoExperience()
    {
        GameBoot.Start();
        var profile = SelectProfile();
        profile.GameMode = CPlayer.GameMode.Sandbox;

        Player.AddSubPlayerExp(250);

        Assert.Equal(1, profile.PlayerLevel);
        Assert.Equal(0, profile.PlayerExp);
    }

    static SkillManager SkillScreen()
    {
        var go = new GameObject("Skills");
        go.SetActive(false);
        var skills = go.AddComponent<SkillManager>();
        skills.tree = new SkillManager.Tree[0];
        skills.skillInfoHandler = new GameObject("SkillInfo");
        skills.skillTitleText = Ui<Text>();
        skills.skillDescText = Ui<Text>();
        skills.skilLCostText = Ui<Text>();
        skills.infoText = Ui<Text>();
        skills.SkillPointsText = Ui<Text>();
        skills.buyButton = Ui<Button>();
        Wire(skills, "skillsResetCostText", Ui<Text>());
        go.SetActive(true);
        return skills;
    }

    [Fact]
    public void ASkillIsBoughtWithSkillPointsOnceItsRequiredSkillIsOwned()
    {
        GameBoot.Start();
        var profile = SelectProfile();
        profile.PlayerSkillsPoint = 3;
        var skills = SkillScreen();

        skills.SelectSkill(4, 0); // cash boost 10%, needs cash boost 5%
        Assert.False(skills.buyButton.gameObject.activeSelf);

        skills.SelectSkill(0, 0);
        Assert.True(skills.buyButton.interactable);
        skills.BuySkill();
        skills.SelectSkill(4, 0);
        Assert.True(skills.buyButton.gameObject.activeSelf && skills.buyButton.interactable);
        skills.BuySkill();

        Assert.Equal(0, profile.PlayerSkillsPoint);
        Assert.Equal("0", skills.SkillPointsText.text);
        Assert.True(Saves.HasCurrentPlayerSkill(Skills.cash_boost_5p) && Saves.HasCurrentPlayerSkill(Skills.cash_boost_10p));
        Assert.Equal(33, GameManager.Instance.GetFishPrice(1, 5f), 3); // 5 kg x 6 coins, +10%
    }

    [Fact]
    public void ASkillCostingMoreThanThePointsCannotBeBoughtAndScroogeGivesQuestChanges()
    {
        GameBoot.Start();
        var profile = SelectProfile();
        profile.PlayerSkillsPoint = 1;
        var skills = SkillScreen();

        skills.SelectSkill(3, 0); // scrooge costs 2
        Assert.False(skills.buyButton.interactable);

        profile.PlayerSkillsPoint = 2;
        skills.SelectSkill(3, 0);
        skills.BuySkill();
        Assert.Equal(2, profile.AmountOfQuestChangesAvailable);
        Player.QuestTimer();
        Assert.Equal(2, profile.AmountOfQuestChangesAvailable);
    }

    [Fact]
    public void ResettingTheSkillsGivesBackThePointsTheyCost()
    {
        GameBoot.Start();
        var profile = SelectProfile();
        profile.PlayerSkillsPoint = 3;
        var skills = SkillScreen();
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var popup = SceneContent.Child(prefabs.transform, "ResetSkillPopUp", typeof(CosmeticPopUpItem));
        SceneContent.Wire(popup.GetComponent<CosmeticPopUpItem>());
        Wire(skills, "ResetSkillPopUp", popup);
        Wire(skills, "SkillResetTransform", skills.transform);
        skills.SelectSkill(0, 0); // costs 1
        skills.BuySkill();
        skills.SelectSkill(3, 0); // scrooge costs 2
        skills.BuySkill();

        skills.ResetSkills();
        skills.GetComponentInChildren<CosmeticPopUpItem>().YesButton();

        Assert.Empty(profile.PlayerSkills);
        Assert.Equal(3, profile.PlayerSkillsPoint);
    }

    [Fact]
    public void TheRentierSkillOffersOneRewardADay()
    {
        GameBoot.Start();
        var profile = SelectProfile();
        profile.PlayerSkills.Add(new CSkills { skill = Skills.rentier, isBuyed = true });
        var canvas = MenuCanvas();

        Player.RentierReward();
        Player.RentierReward();

        var offered = Assert.Single(canvas.GetComponentsInChildren<RentierItem>());
        var reward = GameManager.Instance.rentierRewards[offered.id];
        offered.RentierRewardButton();
        Assert.Equal(200 + reward.cash, profile.PlayerCash);
        Assert.Equal(reward.exp, profile.PlayerExp);
        Assert.Equal(reward.questPoint, profile.QuestPoints);
    }

    [Theory]
    [InlineData(true, 1)]
    [InlineData(false, 0)]
    public void TheMainMenuOffersTheRentierRewardWhenItOpens(bool rentier, int offers)
    {
        GameBoot.Start();
        var profile = SelectProfile();
        if (rentier) profile.PlayerSkills.Add(new CSkills { skill = Skills.rentier, isBuyed = true });

        GameManager.Instance.LoadScene("Startowa"); // the chosen profile goes to the main menu
        FrameLoop.Run(120);
        var menu = new GameObject("MainGameScene", typeof(Canvas), typeof(MainGameScene)); // the menu scene's root
        FrameLoop.Run(180);

        Assert.Equal(offers, menu.GetComponentsInChildren<RentierItem>().Length);
    }

    [Fact]
    public void ARankingRewardFromTheServerIsCollectedFromItsPopup()
    {
        GameBoot.Start();
        var profile = SelectProfile();
        var canvas = MenuCanvas();
        var popup = new GameObject("RankingRewardPopUp").AddComponent<RankingRewardPopUpItem>();
        popup.positionText = Ui<Text>(popup.transform);
        popup.cashText = Ui<Text>(popup.transform);
        popup.expText = Ui<Text>(popup.transform);
        popup.questpointsText = Ui<Text>(popup.transform);
        new GameObject("Rewards").AddComponent<RewardsManager>().RankingRewardPopUpPrefab = popup.gameObject;

        ServerManager.Instance.socket.Instance.RaiseEvent("ON_GET_REWARDS_OWN",
            "[{\"REWARD_TYPE\":\"Ranking\",\"REWARD\":\"{\\\"ID\\\":7,\\\"POSITION\\\":1}\"}]");
        FrameLoop.Run(150);

        var shown = Assert.Single(canvas.GetComponentsInChildren<RankingRewardPopUpItem>());
        Assert.Equal("2", shown.positionText.text);
        shown.CollectButton();
        Assert.Equal(200 + 300, profile.PlayerCash);
        Assert.Equal(2, profile.PlayerLevel); // 200 exp: level 2 with 100 left
        Assert.Equal(20, profile.QuestPoints);
        Assert.Empty(ServerManager.Instance.rewardsOwnData);
    }

    [Fact]
    public void ABoostTokenFromTheTokensPanelStartsTheBoost()
    {
        GameBoot.Start();
        var profile = SelectProfile();
        MenuCanvas();
        Player.AddSubPlayerExp(100); // level 2: one token of each kind

        var item = new GameObject("Token", typeof(Image), typeof(Button), typeof(Hover)).AddComponent<TokenPrefabItem>();
        Wire(item, "amountText", Ui<Text>(item.transform));
        Wire(item, "timeText", Ui<Text>(item.transform));
        Wire(item, "tokenImage", Ui<Image>(item.transform));
        Wire(item, "tokensSprites", new Sprite[2]);
        var go = new GameObject("TokensPanel");
        go.SetActive(false);
        var panel = go.AddComponent<TokensPanel>();
        Wire(panel, "tokenPrefab", item.gameObject);
        var xpList = new GameObject("XP").transform;
        Wire(panel, "tokensTranform", new[] { xpList, new GameObject("Cash").transform });
        GameObject[] Views() => new[] { Ui<Text>().gameObject, Ui<Text>().gameObject }; // inactive and active view
        var xpViews = Views();
        Wire(panel, "xpBoostImages", xpViews);
        Wire(panel, "cashBoostSprite", Views());
        go.SetActive(true);

        xpList.GetComponentInChildren<TokenPrefabItem>().UseToken();

        Assert.Equal(0, BoostTokens.GetBoostToken(10, BoostToken.tokenType.TokenXP).amount);
        Assert.Equal(600, profile.TimeBoostExp);
        Assert.True(xpViews[1].activeSelf);
        Assert.Equal(13, GameManager.Instance.GetFishExp(1, 2.5f)); // 2.5 kg x 2 points x 2 = 10, +25%
    }
}

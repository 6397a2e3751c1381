/*
 * Loads a player's saved profiles and per-profile data from SPrefs, where each value is a JSON
 * array string that JsonHelper turns into a typed array and then into a fresh List.
 * currentPlayerProfileIndex picks which profile's keys are read. LoadAllPlayerData runs every
 * per-profile loader in a fixed order and then applies sandbox overrides. Beside loading, the
 * class counts caught fish and unlocks Steam achievements for them, answers skill checks, pays
 * ranking rewards and shows the welcome tutorial. Many of these methods read and write the current
 * player record held by Singleton<SaveDataManager> rather than this object's own lists, so the two
 * stores are kept separately.
 */
using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using Random = UnityEngine.Random;

public partial class GameManager : MonoBehaviour
{
    public partial class PlayerData
    {
        /// <summary>
        /// Chooses which profile's keys the loaders read. The starting value is -1, and every Load
        /// method except LoadPlayerProfiles returns without touching anything while it is -1. Any
        /// other value is appended to the key prefix, so index 2 makes LoadEquipment(ItemType.Rod)
        /// read "PLAYER_RODS_2".
        /// </summary>
        public int currentPlayerProfileIndex = -1;
        private List<GameQuest> tempQuests = new();

        #region New Save System

        /// <summary>
        /// Adds one fish to the current save record and, outside sandbox mode, unlocks the
        /// fish-count achievements that the new total has reached.
        /// </summary>
        public void AddFishAmount()
        {
            // The count goes up before the sandbox check, so sandbox catches are still counted
            // even though they never unlock anything.
            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TotalFish++;
            
            #region Steamworks

            // In sandbox mode the method returns here, so no Steam calls are made at all.
            if (Singleton<SaveDataManager>.Instance.IsCurrentlySandbox())
                return;
            
            // One out variable is reused by all three checks. It is written by each GetAchievement
            // call before it is read, so no value carries over between thresholds.
            bool achievementUnlocked;
            // The three thresholds are tested on their own with >=, so a single call can grant
            // more than one. For example, a record loaded at 300 fish that never got the 20-fish
            // achievement gets both on its next catch. Each grant needs GetAchievement to succeed
            // and report the achievement still locked, and StoreStats runs only if SetAchievement
            // returned true.
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TotalFish >= 20)
                if (SteamUserStats.GetAchievement("TOTAL_FISH_20_ACHIEVEMENT", out achievementUnlocked) && !achievementUnlocked)
                    if (SteamUserStats.SetAchievement("TOTAL_FISH_20_ACHIEVEMENT"))
                        SteamUserStats.StoreStats();
                
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TotalFish >= 300)
                if (SteamUserStats.GetAchievement("TOTAL_FISH_300_ACHIEVEMENT", out achievementUnlocked) && !achievementUnlocked)
                    if (SteamUserStats.SetAchievement("TOTAL_FISH_300_ACHIEVEMENT"))
                        SteamUserStats.StoreStats();
                
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TotalFish >= 5000)
                if (SteamUserStats.GetAchievement("TOTAL_FISH_5K_ACHIEVEMENT", out achievementUnlocked) && !achievementUnlocked)
                    if (SteamUserStats.SetAchievement("TOTAL_FISH_5K_ACHIEVEMENT"))
                        SteamUserStats.StoreStats();
            
            #endregion
            
        }

        /// <summary>
        /// Tells whether the current save record owns the given skill. It uses SaveDataManager's
        /// PlayerSkills list, not the list that LoadSkills fills on this object.
        /// </summary>
        public bool PlayerHasSkill(Skills skill)
        {
            // Realistic mode turns off every skill: the answer is false even if the skill is in
            // the list.
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().GameMode == PlayerData.CPlayer.GameMode.Realistic)
                return false;
            
            // A linear scan that stops at the first matching entry, so duplicate entries make no
            // difference. An empty list gives false.
            for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSkills.Count; i++)
            {
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSkills[i].skill == skill)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Pays the cash, experience and quest points of the ranking reward at index pos through
        /// the AddSub methods of instance._playerData.
        /// </summary>
        public void CollectRewardFromRankingButton(int pos)
        {
            // The loop only acts when i equals pos. A pos that is negative or not below
            // rankingReward.Length therefore matches nothing, pays nothing and throws nothing. A
            // valid pos pays exactly once.
            for (int i = 0; i < GameManager.Instance.rankingReward.Length; i++)
            {
                if (i == pos)
                {
                    instance._playerData.AddSubPlayerCashValue(instance.rankingReward[pos].cash);
                    instance._playerData.AddSubPlayerExp(instance.rankingReward[pos].exp);
                    instance._playerData.AddSubPlayerQuestPoints(instance.rankingReward[pos].questPoints);
                }
            }
        }

        public void ShowStartTutorialPanel()
        {
            // The popup is created only while the current record's HideTutorialPopUp is false. It
            // is parented to the transform of the MainGameScene object that FindObjectOfType finds
            // in the scene.
            if (!Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().HideTutorialPopUp)
                Instantiate(instance.WelcomeTutorialPopUp, FindObjectOfType<MainGameScene>().gameObject.transform);
        }

        [Serializable]
        public partial class CPlayer
        {
            public bool tutPopHide;

            public bool isEnabled;

            /// <summary>
            /// ResetProfile sets this to GameMode.None.
            /// </summary>
            public GameMode gameMode;

            public float playerExp;

            public int playerSkillsPoint;

            public int playerRewards;

            public int playerFishNetExp;

            public int playerRankingPoints;

            public int playerTournamentsWon;

            public float timeBoostExp;

            public float timeBoostCash;

            public int totalFish;

            public int playerSexIndex;

            public bool blurSetting;

            public bool bloomSetting;

            public bool chromaticAbberation;

            public bool invertMouse;

            public bool invertMouseX;

            public int lastPlayLocationIndex;

            public float gameTime;

            public int textureQualityMode;

            public int LastChoosenRefreshRate;

            public int MaxFpsIndex;

            public int waterMeshDetail;

            public int waterWavesDetail;

            public int waterReflectionsDetail;

            public int waterDynamicWavesDetail;

            public int waterVolumetric;

            /// <summary>
            /// The three quest timers are longs, and ResetProfile sets all of them back to 0.
            /// </summary>
            public long timerQuest;

            public long weeklytimerQuest;

            public long monthlytimerQuest;

            public int questPoints;

            public float fisheryTime;

            public float totalFishWeight;

            public int totalZombiesFish;

            /// <summary>
            /// A long timestamp for the aquarium. ResetProfile sets it to 0.
            /// </summary>
            public long lastAquariumUpdateTime;

            public long lastRentierReward;

            public bool toggleFirstStartHelpPanel;

            public bool smoothCamera;

            public int unitWeight;

            public int unitLenght;

            public int timeZone;

            public int temperature;

            public bool shadowOnWater;

            public bool realisticLineIndicator;

            public int completedDailyQuests;
            public int completedWeeklyQuests;
            public int completedMonthlyQuests;

            /// <summary>
            /// Used twice in ResetProfile, as the starting playerCash and as pointsCap, so both
            /// start at 200.
            /// </summary>
            private const int PLAYER_CASH = 200;

            /// <summary>
            /// Resets this CPlayer's own fields and the save data's slot at clickedProfileIndex, so
            /// the two must refer to the same profile.
            /// </summary>
            public void ResetProfile(int clickedProfileIndex)
            {
                // The save data slot is reset first. The clears further down then run on the
                // collections of that freshly reset slot, looked up again by the same index.
                Singleton<SaveDataManager>.Instance.ResetSpecifiedPlayerData(clickedProfileIndex);
                tutPopHide = false;

                isEnabled = false;

                gameMode = PlayerData.CPlayer.GameMode.None;

                // The profile becomes unnamed at level 1, with 0 of 100 experience and
                // playerSelectedTree at -1.
                playerName = "";
                playerLevel = 1;
                playerExp = 0;
                playerMaxExp = 100;
                playerSkillsPoint = 0;
                playerSelectedTree = -1;

                playerCash = PLAYER_CASH;
                playerRewards = 0;

                playerFishNetLevel = 1;
                playerFishNetExp = 0;

                playerRankingPoints = 0;
                playerTournamentsWon = 0;

                lastAquariumUpdateTime = 0;

                timeBoostExp = 0;
                timeBoostCash = 0;

                totalFish = 0;
                totalZombiesFish = 0;

                playerSexIndex = 0;

                toggleFirstStartHelpPanel = false;

                // Audio defaults: main volume 1.0, ambient volume 0.5 and effects volume 0.2.
                mainSoundVolume = 1.0f;
                ambienVolume = 0.5f;
                fxVolume = 0.2f;

                blurSetting = false;
                bloomSetting = false;
                chromaticAbberation = false;

                antiAliasing = 3;
                ambientOccultion = true;

                mouseSensitivity = 2.0f;
                invertMouse = false;
                invertMouseX = false;

                fov = 50;

                currentController = ControllerType.KeyboardMouse;
                fishCursor = true;

                lastPlayLocationIndex = 0;
                gameTime = 0;

                smoothCamera = false;

                lightshaft = true;

                controllerSetup = 1;
                controllerVibration = true;

                fogIntesity = 1.0f;

                unitWeight = 0;
                unitLenght = 0;

                timeZone = 0;
                temperature = 0;

                shadowDistance = 500;

                depthOfField = true;

                shadowOnWater = false;

                waterReflection = true;
                vSync = 1;

                textureQualityMode = 0;

                LastChoosenRefreshRate = 0;
                MaxFpsIndex = 0;

                // In Unity, -1 returns the engine's frame cap to the platform default. This takes
                // effect at once for the running application, not just for the stored profile.
                Application.targetFrameRate = -1;

                floatSize = 1f;

                // The null-conditional operator makes a missing list a no-op instead of an
                // exception.
                Singleton<SaveDataManager>.Instance.GetSpecifiedPlayerData(clickedProfileIndex).PlayerFishNet?.Clear();
                Singleton<SaveDataManager>.Instance.GetSpecifiedPlayerData(clickedProfileIndex).PlayerTrophy?.Clear();

                // If PlayerAquarium is null, the bound i < null is false, so the loop never runs.
                // Aquarium entries themselves are kept, and only the fish inside each one are
                // removed.
                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetSpecifiedPlayerData(clickedProfileIndex).PlayerAquarium?.Count; i++)
                    Singleton<SaveDataManager>.Instance.GetSpecifiedPlayerData(clickedProfileIndex).PlayerAquarium[i]?.fish.Clear();

                timerQuest = 0;
                weeklytimerQuest = 0;
                monthlytimerQuest = 0;
                            
                // Skills, personal records and licenses are emptied in the save slot. Sandbox mode
                // refills licenses later in SetValuesForSandboxMode.
                Singleton<SaveDataManager>.Instance.GetSpecifiedPlayerData(clickedProfileIndex).PlayerSkills?.Clear();
                Singleton<SaveDataManager>.Instance.GetSpecifiedPlayerData(clickedProfileIndex).PlayerPersonalRecords?.Clear();
                Singleton<SaveDataManager>.Instance.GetSpecifiedPlayerData(clickedProfileIndex).PlayerLicenses?.Clear();

                // Boost tokens work like aquariums: each token stays in the list and only has its
                // amount reset. A null list skips the loop through the same null comparison.
                for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetSpecifiedPlayerData(clickedProfileIndex).PlayerBoostTokens?.Count; i++)
                    Singleton<SaveDataManager>.Instance.GetSpecifiedPlayerData(clickedProfileIndex).PlayerBoostTokens[i]?.ResetAmount();

                // changeQuestCount starts at 1. pointsCap is set from PLAYER_CASH, so it starts at
                // 200.
                changeQuestCount = 1;
                pointsCap = PLAYER_CASH;
                questPoints = 0;

                totalFishWeight = 0;

                SkillPointAnim = true;

                realisticLineIndicator = false;

                showChat = true;
                
                // The five custom set names are reset to "Custom 1" through "Custom 5".
                Set1Name = "Custom 1";
                Set2Name = "Custom 2";
                Set3Name = "Custom 3";
                Set4Name = "Custom 4";
                Set5Name = "Custom 5";

                completedDailyQuests = 0;
                completedWeeklyQuests = 0;
                completedMonthlyQuests = 0;

                backgroundMusic = true;
            }
        }

        /// <summary>
        /// Replaces the Player list with every profile stored under "PLAYER_PROFILES". This key has
        /// no profile suffix, so the method does not depend on currentPlayerProfileIndex.
        /// </summary>
        public void LoadPlayerProfiles()
        {
            var playerDataJson = SPrefs.GetString("PLAYER_PROFILES");

            // If there is no stored value, Player keeps whatever it held before. It is not
            // cleared.
            if (string.IsNullOrEmpty(playerDataJson))
            {
                Debug.Log("PlayerPrefs are empty!");
                return;
            }

            // The JSON is read as an array of CPlayer. A new list is built from that array and
            // assigned to Player, so any code still holding the old list reference does not see
            // the loaded profiles.
            CPlayer[] playerData = JsonHelper.FromJson<CPlayer>(playerDataJson);

            List<CPlayer> _tempProfiles = new List<CPlayer>();
            _tempProfiles.AddRange(playerData);
            Player = _tempProfiles;

            Debug.Log("Load player profiles");
            // The logging walks GameManager.Instance._playerData.Player, the global instance's
            // list, not necessarily the list just assigned on this object.
            foreach (CPlayer player in GameManager.Instance._playerData.Player)
            {
                Debug.Log("LoadPlayerProfiles: " + player.playerName);
            }
        }

        private void SetSlotsTemplates()
        {
        }

        /// <summary>
        /// Reloads one equipment category for the selected profile. Each case uses the same steps:
        /// clear the list, read "PLAYER_&lt;CATEGORY&gt;_&lt;index&gt;", return if the value is
        /// empty, otherwise deserialize and replace the list.
        /// </summary>
        public void LoadEquipment(ItemType itemType)
        {
            // With no profile selected (-1), the current lists are left untouched.
            if (currentPlayerProfileIndex == -1) return;

            string equipmentData = "";

            // The switch has no default case, so an ItemType with no case here changes nothing.
            switch (itemType)
            {
                case ItemType.Rod:

                    // The clear comes before the read, so a profile with no saved rods ends up
                    // with an empty list instead of the previous profile's rods.
                    PlayerRods.Clear();

                    equipmentData = SPrefs.GetString("PLAYER_RODS_" + currentPlayerProfileIndex.ToString());
                    if (string.IsNullOrEmpty(equipmentData))
                    {
                        return;
                    }

                    // Once deserialized, the array is copied into a new List that replaces
                    // PlayerRods. The list cleared above is then discarded rather than refilled.
                    CRods[] rodData = JsonHelper.FromJson<CRods>(equipmentData);

                    List<CRods> _tempRods = new List<CRods>();
                    _tempRods.AddRange(rodData);
                    PlayerRods = _tempRods;

                    Debug.Log("Load player rods");

                    break;
                case ItemType.Reel:

                    PlayerReels.Clear();

                    equipmentData = SPrefs.GetString("PLAYER_REELS_" + currentPlayerProfileIndex.ToString());
                    if (string.IsNullOrEmpty(equipmentData))
                    {
                        return;
                    }

                    CReels[] reelData = JsonHelper.FromJson<CReels>(equipmentData);

                    List<CReels> _tempReels = new List<CReels>();
                    _tempReels.AddRange(reelData);
                    PlayerReels = _tempReels;

                    Debug.Log("Load player reels");

                    break;

                case ItemType.Line:

                    PlayerLines.Clear();

                    equipmentData = SPrefs.GetString("PLAYER_LINES_" + currentPlayerProfileIndex.ToString());
                    if (string.IsNullOrEmpty(equipmentData))
                    {
                        return;
                    }

                    CLines[] linesData = JsonHelper.FromJson<CLines>(equipmentData);

                    List<CLines> _templines = new List<CLines>();
                    _templines.AddRange(linesData);
                    PlayerLines = _templines;
                    Debug.Log("Load player lines");

                    break;


                case ItemType.Float:

                    PlayerFloats.Clear();

                    equipmentData = SPrefs.GetString("PLAYER_FLOATS_" + currentPlayerProfileIndex.ToString());
                    if (string.IsNullOrEmpty(equipmentData))
                    {
                        return;
                    }

                    CFloats[] floatData = JsonHelper.FromJson<CFloats>(equipmentData);

                    List<CFloats> _tempFloat = new List<CFloats>();
                    _tempFloat.AddRange(floatData);
                    PlayerFloats = _tempFloat;

                    Debug.Log("Load player floats");

                    break;

                case ItemType.Leader:

                    PlayerLeaders.Clear();

                    equipmentData = SPrefs.GetString("PLAYER_LEADERS_" + currentPlayerProfileIndex.ToString());
                    if (string.IsNullOrEmpty(equipmentData))
                    {
                        return;
                    }

                    CLeaders[] leaderData = JsonHelper.FromJson<CLeaders>(equipmentData);

                    List<CLeaders> _tempLeader = new List<CLeaders>();
                    _tempLeader.AddRange(leaderData);
                    PlayerLeaders = _tempLeader;

                    Debug.Log("Load player leaders");

                    break;


                case ItemType.Feeder:

                    PlayerFeeders.Clear();

                    equipmentData = SPrefs.GetString("PLAYER_FEEDERS_" + currentPlayerProfileIndex.ToString());
                    if (string.IsNullOrEmpty(equipmentData))
                    {
                        return;
                    }

                    CFeeders[] feederData = JsonHelper.FromJson<CFeeders>(equipmentData);

                    List<CFeeders> _tempFeeders = new List<CFeeders>();
                    _tempFeeders.AddRange(feederData);
                    PlayerFeeders = _tempFeeders;

                    Debug.Log("Load player feeders");

                    break;

                case ItemType.Hook:

                    PlayerHooks.Clear();

                    equipmentData = SPrefs.GetString("PLAYER_HOOKS_" + currentPlayerProfileIndex.ToString());
                    if (string.IsNullOrEmpty(equipmentData))
                    {
                        return;
                    }

                    CHooks[] hooksData = JsonHelper.FromJson<CHooks>(equipmentData);

                    List<CHooks> _tempHooks = new List<CHooks>();
                    _tempHooks.AddRange(hooksData);
                    PlayerHooks = _tempHooks;
                    Debug.Log("Load player hooks");

                    break;
                case ItemType.Bait:

                    PlayerBaits.Clear();

                    equipmentData = SPrefs.GetString("PLAYER_BAITS_" + currentPlayerProfileIndex.ToString());
                    if (string.IsNullOrEmpty(equipmentData))
                    {
                        return;
                    }

                    CBaits[] baitData = JsonHelper.FromJson<CBaits>(equipmentData);

                    List<CBaits> _tempBaits = new List<CBaits>();
                    _tempBaits.AddRange(baitData);
                    PlayerBaits = _tempBaits;
                    Debug.Log("Load player baits");

                    break;

                case ItemType.Weight:

                    PlayerWeights.Clear();

                    equipmentData = SPrefs.GetString("PLAYER_WEIGHTS_" + currentPlayerProfileIndex.ToString());
                    if (string.IsNullOrEmpty(equipmentData))
                    {
                        return;
                    }

                    CWeights[] weightsData = JsonHelper.FromJson<CWeights>(equipmentData);

                    List<CWeights> _tempWeights = new List<CWeights>();
                    _tempWeights.AddRange(weightsData);
                    PlayerWeights = _tempWeights;
                    Debug.Log("Load player weights");

                    break;

                // The accessories case also logs the raw JSON before checking it, so an empty
                // value shows up in the log as "equipmentData:" with nothing after it.
                case ItemType.Accesories:
                    PlayerAccesories.Clear();
                    equipmentData = SPrefs.GetString("PLAYER_ACCESORIES_" + currentPlayerProfileIndex.ToString());
                    Debug.Log("equipmentData:" + equipmentData);
                    if (string.IsNullOrEmpty(equipmentData))
                    {
                        return;
                    }

                    CAccesories[] accessoryData = JsonHelper.FromJson<CAccesories>(equipmentData);

                    List<CAccesories> _tempAccessories = new List<CAccesories>();
                    _tempAccessories.AddRange(accessoryData);
                    PlayerAccesories = _tempAccessories;
                    Debug.Log("Load player accesories");

                    break;

                case ItemType.Groundbaits:

                    PlayerGroundbaits.Clear();

                    equipmentData = SPrefs.GetString("PLAYER_GROUNDBAITS_" + currentPlayerProfileIndex.ToString());
                    if (string.IsNullOrEmpty(equipmentData))
                    {
                        return;
                    }

                    CGroundbaits[] groundbaitData = JsonHelper.FromJson<CGroundbaits>(equipmentData);

                    List<CGroundbaits> _tempGroundbaits = new List<CGroundbaits>();
                    _tempGroundbaits.AddRange(groundbaitData);
                    PlayerGroundbaits = _tempGroundbaits;
                    Debug.Log("Load player groundbaits");

                    break;
            }
        }

        /// <summary>
        /// Loads everything for the selected profile: the eleven equipment categories, then slots,
        /// basket, fish net, the three quest lists, aquarium, trophies, skills, personal records,
        /// licences and tokens. When currentPlayerProfileIndex is -1, every loader returns at once
        /// and only the sandbox step can change anything.
        /// </summary>
        public void LoadAllPlayerData()
        {
            LoadEquipment(ItemType.Rod);
            LoadEquipment(ItemType.Reel);
            LoadEquipment(ItemType.Line);
            LoadEquipment(ItemType.Float);
            LoadEquipment(ItemType.Leader);
            LoadEquipment(ItemType.Feeder);
            LoadEquipment(ItemType.Hook);
            LoadEquipment(ItemType.Bait);
            LoadEquipment(ItemType.Weight);
            LoadEquipment(ItemType.Accesories);
            LoadEquipment(ItemType.Groundbaits);

            LoadEquipmentSlots();

            LoadShopBasket();

            LoadFishNet();
            LoadQuests();
            LoadWeeklyQuests();
            LoadMonthlyQuests();
            LoadAquarium();
            LoadTrophy();
            LoadSkills();
            LoadPersonalRecords();
            LoadLicences();
            LoadTokens();

            // Runs after every loader. It has its own sandbox check, so in normal play it does
            // nothing.
            SetValuesForSandboxMode();
        }

        /// <summary>
        /// In sandbox mode, fills the current save record with large amounts of resources and all
        /// the map licenses it lists. Outside sandbox it returns at once.
        /// </summary>
        void SetValuesForSandboxMode()
        {
            if (!Singleton<SaveDataManager>.Instance.IsCurrentlySandbox())
                return;

            var player = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData();
            
            // Cash, quest points, skill points and quest changes are all set to 1000000 each time
            // this runs. They are set, not added.
            player.PlayerCash = 1000000;
            player.QuestPoints = 1000000;
            
            // Experience and max experience are both 1, and the level is fixed at 99.
            player.PlayerExp = 1;
            player.PlayerMaxExp = 1;
            player.PlayerLevel = 99;
            player.PlayerSkillsPoint = 1000000;
            
            // The fish net level becomes the length of fishNetMaxExp. For example, a 10-entry
            // array gives level 10.
            player.PlayerFishNetLevel = GameManager.Instance._playerData.fishNetMaxExp.Length;

            player.AmountOfQuestChangesAvailable = 1000000;
            
            // adding all licences
            player.PlayerLicenses.Clear();
            // The list is cleared just above, so running this again never duplicates licenses. The
            // entries added are map ids 0, 1, 3, 4, 5, 6 and 7, seven in all.
            player.PlayerLicenses.Add(new()
            {
                mapId = 0,
            });
            player.PlayerLicenses.Add(new()
            {
                mapId = 1,
            });
            player.PlayerLicenses.Add(new()
            {
                mapId = 3,
            });
            player.PlayerLicenses.Add(new()
            {
                mapId = 4,
            });
            player.PlayerLicenses.Add(new()
            {
                mapId = 5,
            });
            player.PlayerLicenses.Add(new()
            {
                mapId = 6,
            });
            player.PlayerLicenses.Add(new()
            {
                mapId = 7,
            });
        }

        /// <summary>
        /// Reloads the equipment slots from "PLAYER_EQUIPSLOTS_&lt;index&gt;", clearing them first
        /// so a missing value leaves no slots.
        /// </summary>
        public void LoadEquipmentSlots()
        {
            if (currentPlayerProfileIndex == -1) return;

            PlayerSlotsEquip.Clear();
            // Called after the clear and before the read, so anything it might add is replaced
            // when saved slot data exists.
            SetSlotsTemplates();
            string equipmentData = SPrefs.GetString("PLAYER_EQUIPSLOTS_" + currentPlayerProfileIndex.ToString());
            if (string.IsNullOrEmpty(equipmentData))
            {
                return;
            }

            CSlots[] slotData = JsonHelper.FromJson<CSlots>(equipmentData);

            List<CSlots> _tempSlots = new List<CSlots>();
            _tempSlots.AddRange(slotData);
            PlayerSlotsEquip = _tempSlots;
            Debug.Log("Load player equipment slots");
        }

        /// <summary>
        /// Reloads the basket items for the selected profile from "PLAYER_BASKET_&lt;index&gt;".
        /// </summary>
        public void LoadShopBasket()
        {
            if (currentPlayerProfileIndex == -1) return;

            // Only the basket's item list is cleared and replaced. The PlayerShopBasket object
            // itself stays the same.
            PlayerShopBasket.basketItems.Clear();

            string equipmentData = SPrefs.GetString("PLAYER_BASKET_" + currentPlayerProfileIndex.ToString());
            if (string.IsNullOrEmpty(equipmentData))
            {
                return;
            }

            CBasket.CBasketItem[] basketData = JsonHelper.FromJson<CBasket.CBasketItem>(equipmentData);

            List<CBasket.CBasketItem> _tempBasket = new List<CBasket.CBasketItem>();
            _tempBasket.AddRange(basketData);
            PlayerShopBasket.basketItems = _tempBasket;

            Debug.Log("Load player shop basket");
        }

        /// <summary>
        /// Reloads the fish net from "PLAYER_FISHNET_&lt;index&gt;" and leaves it empty when
        /// nothing is stored.
        /// </summary>
        public void LoadFishNet()
        {
            if (currentPlayerProfileIndex == -1) return;

            PlayerFishNet.Clear();

            string fishData = SPrefs.GetString("PLAYER_FISHNET_" + currentPlayerProfileIndex.ToString());
            if (string.IsNullOrEmpty(fishData))
            {
                return;
            }

            CFishNet[] fishNetData = JsonHelper.FromJson<CFishNet>(fishData);

            List<CFishNet> fishes = new List<CFishNet>();
            fishes.AddRange(fishNetData);
            PlayerFishNet = fishes;

            Debug.Log("Load player fishnet");
        }

        /// <summary>
        /// Reloads trophies from "PLAYER_TROPHY_&lt;index&gt;" using the same clear-then-replace
        /// steps.
        /// </summary>
        public void LoadTrophy()
        {
            if (currentPlayerProfileIndex == -1) return;

            PlayerTrophy.Clear();

            string equipmentData = SPrefs.GetString("PLAYER_TROPHY_" + currentPlayerProfileIndex.ToString());
            if (string.IsNullOrEmpty(equipmentData))
            {
                return;
            }

            CTrophy[] trophyData = JsonHelper.FromJson<CTrophy>(equipmentData);

            List<CTrophy> fishes = new List<CTrophy>();
            fishes.AddRange(trophyData);
            PlayerTrophy = fishes;

            Debug.Log("Load player trophy");
        }

        /// <summary>
        /// Fills this object's PlayerLicences from "PLAYER_LICENCES_&lt;index&gt;". ResetProfile
        /// and the sandbox step work on the save record's PlayerLicenses list instead.
        /// </summary>
        public void LoadLicences()
        {
            if (currentPlayerProfileIndex == -1) return;

            PlayerLicences.Clear();

            string equipmentData = SPrefs.GetString("PLAYER_LICENCES_" + currentPlayerProfileIndex.ToString());
            if (string.IsNullOrEmpty(equipmentData))
            {
                return;
            }

            CLicences[] licences = JsonHelper.FromJson<CLicences>(equipmentData);

            List<CLicences> fishes = new List<CLicences>();
            fishes.AddRange(licences);
            PlayerLicences = fishes;

            Debug.Log("Load player licences");
        }

        /// <summary>
        /// Aquariums are handled differently from the other loaders: the list is not cleared, only
        /// the fish inside each existing aquarium.
        /// </summary>
        public void LoadAquarium()
        {
            if (currentPlayerProfileIndex == -1) return;

            // With no saved data, the method returns after this loop, so the same aquarium entries
            // stay in place, each with no fish.
            for (int j = 0; j < PlayerAquarium.Count; j++) PlayerAquarium[j].fish.Clear();

            string aquariumDataString = SPrefs.GetString("PLAYER_AQUARIUM_" + currentPlayerProfileIndex.ToString());

            if (string.IsNullOrEmpty(aquariumDataString))
            {
                return;
            }

            CAquarium[] aquariumData = JsonHelper.FromJson<CAquarium>(aquariumDataString);

            List<CAquarium> aquariums = new List<CAquarium>();
            aquariums.AddRange(aquariumData);
            // With saved data, the whole list is replaced, so the number of aquariums comes from
            // the saved JSON.
            PlayerAquarium = aquariums;
            Debug.Log("Load player aquarium");
        }

        /// <summary>
        /// Reloads this object's skill list from "PLAYER_SKILLS_&lt;index&gt;". PlayerHasSkill does
        /// not read this list.
        /// </summary>
        public void LoadSkills()
        {
            if (currentPlayerProfileIndex == -1) return;

            PlayerSkills.Clear();

            string skillsData = SPrefs.GetString("PLAYER_SKILLS_" + currentPlayerProfileIndex.ToString());
            if (string.IsNullOrEmpty(skillsData))
            {
                return;
            }

            CSkills[] skillData = JsonHelper.FromJson<CSkills>(skillsData);

            List<CSkills> skills = new List<CSkills>();
            skills.AddRange(skillData);
            PlayerSkills = skills;
            Debug.Log("Load player skills");
        }

        public void LoadPersonalRecords()
        {
            if (currentPlayerProfileIndex == -1) return;

            PlayerPersonalRecords.Clear();

            string prData = SPrefs.GetString("PLAYER_PERSONAL_RECORDS_" + currentPlayerProfileIndex.ToString());
            if (string.IsNullOrEmpty(prData))
            {
                return;
            }

            CPersonalRecords[] PRData = JsonHelper.FromJson<CPersonalRecords>(prData);

            List<CPersonalRecords> personalRecords = new List<CPersonalRecords>();
            personalRecords.AddRange(PRData);
            PlayerPersonalRecords = personalRecords;

            Debug.Log("Load player personal records");
        }

        /// <summary>
        /// The daily, weekly and monthly quest loaders share the CQuest type and differ only in key
        /// prefix and target list. Each leaves its list empty when its key holds no value.
        /// </summary>
        public void LoadQuests()
        {
            if (currentPlayerProfileIndex == -1) return;

            PlayerQuest.Clear();

            string questsData = SPrefs.GetString("PLAYER_QUESTS_" + currentPlayerProfileIndex.ToString());
            if (string.IsNullOrEmpty(questsData))
            {
                return;
            }

            CQuest[] questData = JsonHelper.FromJson<CQuest>(questsData);

            List<CQuest> quests = new List<CQuest>();
            quests.AddRange(questData);
            PlayerQuest = quests;
            Debug.Log("Load player quests");
        }

        public void LoadWeeklyQuests()
        {
            if (currentPlayerProfileIndex == -1) return;

            PlayerWeeklyQuest.Clear();

            string questsData = SPrefs.GetString("PLAYER_WEEKLY_QUESTS_" + currentPlayerProfileIndex.ToString());
            if (string.IsNullOrEmpty(questsData))
            {
                return;
            }

            CQuest[] questData = JsonHelper.FromJson<CQuest>(questsData);

            List<CQuest> quests = new List<CQuest>();
            quests.AddRange(questData);
            PlayerWeeklyQuest = quests;
            Debug.Log("Load player weekly quests");
        }

        public void LoadMonthlyQuests()
        {
            if (currentPlayerProfileIndex == -1) return;

            PlayerMonthlyQuest.Clear();

            string questsData = SPrefs.GetString("PLAYER_MONTHLY_QUESTS_" + currentPlayerProfileIndex.ToString());
            if (string.IsNullOrEmpty(questsData))
            {
                return;
            }

            CQuest[] questData = JsonHelper.FromJson<CQuest>(questsData);

            List<CQuest> quests = new List<CQuest>();
            quests.AddRange(questData);
            PlayerMonthlyQuest = quests;
            Debug.Log("Load player monthly quests");
        }

        /// <summary>
        /// Reloads boost tokens from "PLAYER_TOKENS_&lt;index&gt;". Like the aquarium, the existing
        /// tokens are kept and reset rather than cleared.
        /// </summary>
        public void LoadTokens()
        {
            if (currentPlayerProfileIndex == -1) return;

            // The amounts are reset on the global instance's token list. With no saved data, those
            // tokens stay in place with reset amounts.
            for (int i = 0; i < GameManager.instance._playerData.PlayerBoostTokens.Count; i++) GameManager.instance._playerData.PlayerBoostTokens[i].ResetAmount();

            string tokensData = SPrefs.GetString("PLAYER_TOKENS_" + currentPlayerProfileIndex.ToString());

            if (string.IsNullOrEmpty(tokensData))
            {
                return;
            }

            UFS2.Tokens.BoostToken[] tokenData = JsonHelper.FromJson<UFS2.Tokens.BoostToken>(tokensData);

            List<UFS2.Tokens.BoostToken> tokens = new List<UFS2.Tokens.BoostToken>();
            tokens.AddRange(tokenData);
            // When data exists, this object's PlayerBoostTokens is replaced by a new list of the
            // deserialized tokens.
            PlayerBoostTokens = tokens;
            Debug.Log("Load player tokens");
        }

        #endregion
    }
}

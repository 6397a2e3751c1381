/*
 * Holds the game's settings and per-profile player data in memory as a singleton. Two nested
 * serializable classes carry the values, and their setters clamp numeric settings to the Min/Max
 * constants declared at the top. On Start the manager creates three default profiles.
 * LoadSettingsDataFromGameManager and LoadPlayerDataFromSPrefs then fill SettingsData and each
 * profile from GameManager by copying same-named fields through reflection; the profile load then
 * also copies GameManager's shared item, quest and token lists into each profile. Current-profile
 * lookups read GameManager's currentPlayerProfileIndex, which the profile load moves through each
 * profile and then restores.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using static GameManager;
using System.Reflection;
using System.Linq;
using UFS2.Tokens;
using static GameManager.PlayerData;
using System.Diagnostics;
using System.IO;

// Class which manges player and settings data
public sealed class SaveDataManager : Singleton<SaveDataManager>
{
    // Sensitivity definitions
    public const float MinMouseSensitivityValue = 0.1f;
    /// <summary>
    /// Each Min/Max pair in this block is passed to Mathf.Clamp by the matching property setter, so
    /// these constants are the only limits a value set through a property can reach.
    /// </summary>
    public const float MaxMouseSensitivityValue = 5f;
    /// <summary>
    /// Gamepad cursor sensitivity uses the same 0.1 to 5 span as the mouse, clamped in
    /// GamepadCursorSensitivityValue's setter.
    /// </summary>
    public const float MinGamepadCursorSensitivityValue = 0.1f;
    public const float MaxGamepadCursorSensitivityValue = 5f;

    // FOV definitions
    public const float MinFOVValue = 40f;
    /// <summary>
    /// With the 40 to 90 range, setting FOVValue to 30 stores 40 and setting 120 stores 90; the
    /// field's default of 50 lies inside.
    /// </summary>
    public const float MaxFOVValue = 90f;

    // Fog definitions
    public const float MinFogIntensityValue = 0f;
    /// <summary>
    /// Fog intensity is a 0 to 1 fraction; its field default of 1 sits at the top of the range.
    /// </summary>
    public const float MaxFogIntensityValue = 1f;

    // Float size definitions
    public const float MinFloatSizeValue = 1f;
    /// <summary>
    /// A float size of 0.5 is raised to 1, which is also the field default; 12 is lowered to 10.
    /// </summary>
    public const float MaxFloatSizeValue = 10f;

    // Volumes
    public const float MinMasterVolume = 0f;
    /// <summary>
    /// All volume pairs in this block span 0 to 1, so volumes are stored as fractions; setting
    /// MasterVolume to 1.4 stores 1 and -0.2 stores 0.
    /// </summary>
    public const float MaxMasterVolume = 1f;

    public const float MinMusicVolume = 0f;
    public const float MaxMusicVolume = 1f;

    public const float MinFXVolume = 0f;
    public const float MaxFXVolume = 1f;

    public const float MinUnderwaterVolume = 0f;
    public const float MaxUnderwaterVolume = 1f;

    public const float MinUIVolume = 0f;
    public const float MaxUIVolume = 1f;

    public const float MinEnviroVolume = 0f;
    public const float MaxEnviroVolume = 1f;

    public const float MinWeatherVolume = 0f;
    public const float MaxWeatherVolume = 1f;

    public const float MinVehicleVolume = 0f;
    public const float MaxVehicleVolume = 1f;

    public const float MinWaterVolume = 0f;
    public const float MaxWaterVolume = 1f;

    // Shadow distance defintions
    public const float MinShadowDistanceValue = 0f;
    /// <summary>
    /// The shadow default of 500 is already the maximum, so a set of 600 also stores 500, while 0
    /// is accepted.
    /// </summary>
    public const float MaxShadowDistanceValue = 500f;

    // Suclass which contains all settings informations which are equate with PlayerPrefs
    [Serializable]
    public sealed class SaveSettingsDataClass
    {
        // Sensivity settings
        private float mouseSensitivity = 2f;
        /// <summary>
        /// LoadSettingsDataFromGameManager fills these private fields by matching their names
        /// against CPlayer's fields, so renaming one silently stops it being loaded. Values copied
        /// that way are written straight to the field and skip the clamping setters below.
        /// </summary>
        private float cursorSensitivity = 2f;

        // Mouse invertion
        private bool invertMouse;
        /// <summary>
        /// IsMouseYInverted is backed by invertMouse, while only the X flag has an axis-named
        /// field; the reflection copy matches on these field names, not on the property names.
        /// </summary>
        private bool invertMouseX;

        // Settings which states if camera should have smooth movement
        private bool smoothCamera;

        // Controler vibration setting
        private bool controllerVibration = true;


        // FOV setting
        private float fov = 50f;

        // Fog setting
        private float fogIntesity = 1f;

        // float size settings
        private float floatSize = 1f;
        private bool fishCursor = true;
        private bool realisticLineIndicator;

        private bool lightshaft = true;
        private bool showChat = true;


        // Unit settings
        private int unitWeight;
        /// <summary>
        /// The unit and time indices are stored as given, with no range check in their setters.
        /// </summary>
        private int unitLenght;
        private int timeZone;
        private int temperature;



        // Volumes
        private float mainSoundVolume = 1f;
        /// <summary>
        /// This field backs MusicVolume, so a CPlayer field named ambienVolume is what the
        /// reflection load copies into the music volume.
        /// </summary>
        private float ambienVolume = 0.5f;
        private float fxVolume = 0.5f;
        private float underwaterVolume = 0.5f;
        private float uiVolume = 0.5f;
        private float enviroVolume = 0.5f;
        private float weatherVolume = 0.5f;
        private float vehicleVolume = 0.5f;
        private float waterVolume = 0.5f;
        private bool residenceMusic = true;


        // VFX quality settings
        private int textureQualityMode;
        private int waterPlanarIndex;
        private int waterSSRModeIndex;

        /// <summary>
        /// Kept as an int, 1 for on and 0 for off; IsVSyncEnabled reads any other value, such as 2
        /// copied in by reflection, as off.
        /// </summary>
        private int vSync = 1;

        /// <summary>
        /// MaxFpsIndex is a public field with no wrapping property, so it is also among the fields
        /// the reflection load scans and fills by this exact name.
        /// </summary>
        [SerializeField]
        public int MaxFpsIndex;
        private bool blurSetting;

        /// <summary>
        /// BlurUnderwaterSetting's setter stores any value unclamped.
        /// </summary>
        private float blurUnderwaterSetting = 0.5f;
        private bool bloomSetting;
        private bool chromaticAbberation;
        /// <summary>
        /// Anti-aliasing starts at index 3; AntiAliasingModeIndex accepts any int.
        /// </summary>
        private int antiAliasing = 3;
        private bool ambientOccultion = true;
        private bool waterReflection = true;

        // Shadow settings
        private float shadowDistance = 500f;

        // Background music setting
        private bool backgroundMusic = true;

        #region Properties
        [SerializeField]
        public float MouseSensitivityValue
        {
            get
            {
                return mouseSensitivity;
            }
            set
            {
                // Mathf.Clamp replaces values below the minimum with the minimum and above the
                // maximum with the maximum, so 0.05 becomes 0.1 and 7 becomes 5.
                mouseSensitivity = Mathf.Clamp(value, MinMouseSensitivityValue, MaxMouseSensitivityValue);
            }
        }
        [SerializeField]
        public float GamepadCursorSensitivityValue
        {
            get
            {
                return cursorSensitivity;
            }
            set
            {
                cursorSensitivity = Mathf.Clamp(value, MinGamepadCursorSensitivityValue, MaxGamepadCursorSensitivityValue);
            }
        }

        [SerializeField]
        public bool IsMouseYInverted
        {
            get
            {
                return invertMouse;
            }
            set
            {
                invertMouse = value;
            }
        }

        [SerializeField]
        public bool IsMouseXInverted
        {
            get
            {
                return invertMouseX;
            }
            set
            {
                invertMouseX = value;
            }
        }

        [SerializeField]
        public bool IsSmoothCameraEnabled
        {
            get
            {
                return smoothCamera;
            }
            set
            {
                smoothCamera = value;
            }
        }

        [SerializeField]
        public bool IsControllerVibrationEnabled
        {
            get
            {
                return controllerVibration;
            }
            set
            {
                controllerVibration = value;
            }
        }

        [SerializeField]
        public float FOVValue
        {
            get
            {
                return fov;
            }
            set
            {
                // Setting 30 stores 40; setting 65 stores 65 unchanged.
                fov = Mathf.Clamp(value, MinFOVValue, MaxFOVValue);
            }
        }

        [SerializeField]
        public float FogIntensityValue
        {
            get
            {
                return fogIntesity;
            }
            set
            {
                fogIntesity = Mathf.Clamp(value, MinFogIntensityValue, MaxFogIntensityValue);
            }
        }

        [SerializeField]
        public float FloatSizeValue
        {
            get
            {
                return floatSize;
            }
            set
            {
                floatSize = Mathf.Clamp(value, MinFloatSizeValue, MaxFloatSizeValue);
            }
        }

        [SerializeField]
        public bool IsFishCursorEnabled
        {
            get
            {
                return fishCursor;
            }
            set
            {
                fishCursor = value;
            }
        }

        [SerializeField]
        public bool IsLineIndicatorEnabledOnRealistic
        {
            get
            {
                return realisticLineIndicator;
            }
            set
            {
                realisticLineIndicator = value;
            }
        }

        [SerializeField]
        public bool IsLightShaftEnabled
        {
            get
            {
                return lightshaft;
            }
            set
            {
                lightshaft = value;
            }
        }

        [SerializeField]
        public bool IsChatEnabled
        {
            get
            {
                return showChat;
            }
            set
            {
                showChat = value;
            }
        }

        [SerializeField]
        public int WeightUnitIndex
        {
            get
            {
                return unitWeight;
            }
            set
            {
                unitWeight = value;
            }
        }

        [SerializeField]
        public int LengthUnitIndex
        {
            get
            {
                return unitLenght;
            }
            set
            {
                unitLenght = value;
            }
        }

        [SerializeField]
        public int TimeConventionIndex
        {
            get
            {
                return timeZone;
            }
            set
            {
                timeZone = value;
            }
        }

        [SerializeField]
        public int TemperatureUnitIndex
        {
            get
            {
                return temperature;
            }
            set
            {
                temperature = value;
            }
        }

        [SerializeField]
        public float MasterVolume
        {
            get
            {
                return mainSoundVolume;
            }
            set
            {
                // Setting 1.4 stores 1.
                mainSoundVolume = Mathf.Clamp(value, MinMasterVolume, MaxMasterVolume);
            }
        }

        [SerializeField]
        public float MusicVolume
        {
            get
            {
                return ambienVolume;
            }
            set
            {
                ambienVolume = Mathf.Clamp(value, MinMusicVolume, MaxMusicVolume);
            }
        }

        [SerializeField]
        public float FXVolume
        {
            get
            {
                return fxVolume;
            }
            set
            {
                fxVolume = Mathf.Clamp(value, MinFXVolume, MaxFXVolume);
            }
        }

        [SerializeField]
        public float UnderwaterVolume
        {
            get
            {
                return underwaterVolume;
            }
            set
            {
                underwaterVolume = Mathf.Clamp(value, MinUnderwaterVolume, MaxUnderwaterVolume);
            }
        }

        [SerializeField]
        public float UIVolume
        {
            get
            {
                return uiVolume;
            }
            set
            {
                uiVolume = Mathf.Clamp(value, MinUIVolume, MaxUIVolume);
            }
        }

        [SerializeField]
        public float EnviroVolume
        {
            get
            {
                return enviroVolume;
            }
            set
            {
                enviroVolume = Mathf.Clamp(value, MinEnviroVolume, MaxEnviroVolume);
            }
        }

        [SerializeField]
        public float WeatherVolume
        {
            get
            {
                return weatherVolume;
            }
            set
            {
                weatherVolume = Mathf.Clamp(value, MinWeatherVolume, MaxMusicVolume);
            }
        }

        [SerializeField]
        public float VehicleVolume
        {
            get
            {
                return vehicleVolume;
            }
            set
            {
                vehicleVolume = Mathf.Clamp(value, MinVehicleVolume, MaxVehicleVolume);
            }
        }

        [SerializeField]
        public float WaterVolume
        {
            get
            {
                return waterVolume;
            }
            set
            {
                waterVolume = Mathf.Clamp(value, MinWaterVolume, MaxWaterVolume);
            }
        }

        [SerializeField]
        public bool IsResidenceMusicEnabled
        {
            get
            {
                return residenceMusic;
            }
            set
            {
                residenceMusic = value;
            }
        }

        [SerializeField]
        public int TextureQualityModeIndex
        {
            get
            {
                return textureQualityMode;
            }
            set
            {
                textureQualityMode = value;
            }
        }

        public int WaterPlanarModeIndex
        {
            get
            {
                return waterPlanarIndex;
            }
            set
            {
                waterPlanarIndex = value;
            }
        }

        public int WaterSSRModeIndex
        {
            get
            {
                return waterSSRModeIndex;
            }
            set
            {
                waterSSRModeIndex = value;
            }
        }

        [SerializeField]
        public bool IsVSyncEnabled
        {
            get
            {
                // True only when the stored int is exactly 1.
                return vSync == 1;
            }
            set
            {
                // Converts the flag back to the 1/0 encoding used by the vSync field.
                vSync = value ? 1 : 0;
            }
        }

        [SerializeField]
        public bool IsBlurEnabled
        {
            get
            {
                return blurSetting;
            }
            set
            {
                blurSetting = value;
            }
        }

        [SerializeField]
        public float BlurUnderwaterSetting
        {
            get
            {
                return blurUnderwaterSetting;
            }
            set
            {
                blurUnderwaterSetting = value;
            }
        }

        [SerializeField]
        public bool IsBloomEnabled
        {
            get
            {
                return bloomSetting;
            }
            set
            {
                bloomSetting = value;
            }
        }

        [SerializeField]
        public bool IsChromaticAberrationEnabled
        {
            get
            {
                return chromaticAbberation;
            }
            set
            {
                chromaticAbberation = value;
            }
        }

        [SerializeField]
        public int AntiAliasingModeIndex
        {
            get
            {
                return antiAliasing;
            }
            set
            {
                antiAliasing = value;
            }
        }

        [SerializeField]
        public bool IsAmbientOcclusionEnabled
        {
            get
            {
                return ambientOccultion;
            }
            set
            {
                ambientOccultion = value;
            }
        }

        [SerializeField]
        public bool IsWaterReflectionEnabled
        {
            get
            {
                return waterReflection;
            }
            set
            {
                waterReflection = value;
            }
        }

        [SerializeField]
        public float ShadowDistanceValue
        {
            get
            {
                return shadowDistance;
            }
            set
            {
                // Setting -10 stores 0 and 600 stores 500.
                shadowDistance = Mathf.Clamp(value, MinShadowDistanceValue, MaxShadowDistanceValue);
            }
        }

        [SerializeField]
        public bool IsBackgroundMusicEnabled
        {
            get
            {
                return backgroundMusic;
            }
            set
            {
                backgroundMusic = value;
            }
        }
        #endregion
    }

    // Class which contains all player data informations which are equate with PlayerPrefs and GameManager - c_player
    [Serializable]
    public sealed class SavePlayerDataClass
    {
        // Tutorial tips on/off switcher
        private bool tutPopHide;

        // Player enable setting (for profile check)
        private bool isEnabled;

        // Player game mode (default or sandbox)
        private CPlayer.GameMode gameMode;

        // Player profile data
        private string playerName;
        /// <summary>
        /// Like the other private fields here, this is filled by LoadPlayerDataFromSPrefs only when
        /// CPlayer has a field with the same name. The list properties further down are
        /// auto-properties whose hidden fields do not carry these names, so that method assigns
        /// them explicitly instead.
        /// </summary>
        private int playerLevel;
        private float playerExp;
        private int playerSkillsPoint;
        /// <summary>
        /// The constructor sets this to -1 rather than leaving it at 0.
        /// </summary>
        private int playerSelectedTree;
        /// <summary>
        /// The constructor starts this at 100, with the level at 1 and cash at 200.
        /// </summary>
        private float playerMaxExp;
        private float playerCash;
        private int playerRewards;

        // Player fish net progress
        private int playerFishNetLevel;
        private int playerFishNetExp;

        // Player rank progress
        private int playerRankingPoints;
        private int playerTournamentsWon;

        // Player aqaurium data
        private long lastAquariumUpdateTime;

        // Boost tokens variable
        private float timeBoostExp;
        private float timeBoostCash;

        // Total catch variables
        private int totalFish;
        private int totalZombiesFish;

        // Player sex
        private int playerSexIndex;

        // Popup to starting menu
        private bool toggleFirstStartHelpPanel;

        // Timers quest variables
        private long timerQuest;
        /// <summary>
        /// Weekly and monthly quest timers are stored as long values, like the daily TimerQuest.
        /// </summary>
        private long weeklytimerQuest;
        private long monthlytimerQuest;

        // Quests refresh limit
        private int changeQuestCount = 1;

        // Points cap ( for daily quests )
        private int pointsCap = 200;

        // Quest points
        private int questPoints;

        // Total fish weight
        private float totalFishWeight;

        // Skills animation text
        private bool SkillPointAnim = true;

        // Custom sets name
        private List<string> setNames = new List<string>() 
        {
            Set1Name,
            Set2Name, 
            Set3Name, 
            Set4Name, 
            Set5Name
        };

        /// <summary>
        /// Static initializers run before any instance is created, so the setNames initializer
        /// above already sees these strings even though they are declared after it. Being static,
        /// they are not among the instance fields the reflection load scans.
        /// </summary>
        private static string Set1Name = "Custom 1";
        private static string Set2Name = "Custom 2";
        private static string Set3Name = "Custom 3";
        private static string Set4Name = "Custom 4";
        private static string Set5Name = "Custom 5";

        // Completed quests
        private int completedDailyQuests;
        private int completedWeeklyQuests;
        private int completedMonthlyQuests;

        // Game time variable which is counting how long was player playing
        private float gameTime;

        // Realtier variables
        private long lastRentierReward;

        // Christmas event data
        [SerializeField]
        public ChristmasPlayerData ChristmasData = new ChristmasPlayerData();

        #region Properties
        [SerializeField]
        public bool HideTutorialPopUp
        {
            get
            {
                return tutPopHide;
            }
            set
            {
                tutPopHide = value;
            }
        }

        [SerializeField]
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                isEnabled = value;
            }
        }

        [SerializeField]
        public CPlayer.GameMode GameMode
        {
            get
            {
                return gameMode;
            }
            set
            {
                gameMode = value;
            }
        }

        [SerializeField]
        public string PlayerName
        {
            get
            {
                return playerName;
            }
            set
            {
                playerName = value;
            }
        }

        [SerializeField]
        public int PlayerLevel
        {
            get
            {
                return playerLevel;
            }
            set
            {
                playerLevel = value;
            }
        }

        [SerializeField]
        public float PlayerExp
        {
            get
            {
                return playerExp;
            }
            set
            {
                playerExp = value;
            }
        }

        [SerializeField]
        public int PlayerSkillsPoint
        {
            get
            {
                return playerSkillsPoint;
            }
            set
            {
                playerSkillsPoint = value;
            }
        }

        [SerializeField]
        public int PlayerSelectedTree
        {
            get
            {
                return playerSelectedTree;
            }
            set
            {
                playerSelectedTree = value;
            }
        }

        [SerializeField]
        public float PlayerMaxExp
        {
            get
            {
                return playerMaxExp;
            }
            set
            {
                playerMaxExp = value;
            }
        }

        [SerializeField]
        public float PlayerCash
        {
            get
            {
                return playerCash;
            }
            set
            {
                playerCash = value;
            }
        }

        [SerializeField]
        public int PlayerRewards
        {
            get
            {
                return playerRewards;
            }
            set
            {
                playerRewards = value;
            }
        }

        [SerializeField]
        public int PlayerFishNetLevel
        {
            get
            {
                return playerFishNetLevel;
            }
            set
            {
                playerFishNetLevel = value;
            }
        }

        [SerializeField]
        public int PlayerFishNetExp
        {
            get
            {
                return playerFishNetExp;
            }
            set
            {
                playerFishNetExp = value;
            }
        }

        [SerializeField]
        public int PlayerRankingPoints
        {
            get
            {
                return playerRankingPoints;
            }
            set
            {
                playerRankingPoints = value;
            }
        }

        [SerializeField]
        public int PlayerTournamentsWon
        {
            get
            {
                return playerTournamentsWon;
            }
            set
            {
                playerTournamentsWon = value;
            }
        }

        [SerializeField]
        public long LastAquariumUpdateTime
        {
            get
            {
                return lastAquariumUpdateTime;
            }
            set
            {
                lastAquariumUpdateTime = value;
            }
        }

        [SerializeField]
        public float TimeBoostExp
        {
            get
            {
                return timeBoostExp;
            }
            set
            {
                timeBoostExp = value;
            }
        }

        [SerializeField]
        public float TimeBoostCash
        {
            get
            {
                return timeBoostCash;
            }
            set
            {
                timeBoostCash = value;
            }
        }

        [SerializeField]
        public int TotalFish
        {
            get
            {
                return totalFish;
            }
            set
            {
                totalFish = value;
            }
        }

        [SerializeField]
        public int TotalZombiesFish
        {
            get
            {
                return totalZombiesFish;
            }
            set
            {
                totalZombiesFish = value;
            }
        }

        [SerializeField]
        public int PlayerSexIndex
        {
            get
            {
                return playerSexIndex;
            }
            set
            {
                playerSexIndex = value;
            }
        }

        /// <summary>
        /// Backed by toggleFirstStartHelpPanel; the reflection load matches that field name, not
        /// HideStartHelpPanel.
        /// </summary>
        [SerializeField]
        public bool HideStartHelpPanel
        {
            get
            {
                return toggleFirstStartHelpPanel;
            }
            set
            {
                toggleFirstStartHelpPanel = value;
            }
        }

        [SerializeField]
        public long TimerQuest
        {
            get
            {
                return timerQuest;
            }
            set
            {
                timerQuest = value;
            }
        }

        [SerializeField]
        public long WeeklyTimerQuest
        {
            get
            {
                return weeklytimerQuest;
            }
            set
            {
                weeklytimerQuest = value;
            }
        }

        [SerializeField]
        public long MonthlyTimerQuest
        {
            get
            {
                return monthlytimerQuest;
            }
            set
            {
                monthlytimerQuest = value;
            }
        }

        /// <summary>
        /// Backed by changeQuestCount, which starts at 1.
        /// </summary>
        [SerializeField]
        public int AmountOfQuestChangesAvailable
        {
            get
            {
                return changeQuestCount;
            }
            set
            {
                changeQuestCount = value;
            }
        }

        /// <summary>
        /// Defaults to 200 through the field initializer.
        /// </summary>
        [SerializeField]
        public int PointsCap
        {
            get
            {
                return pointsCap;
            }
            set
            {
                pointsCap = value;
            }
        }

        [SerializeField]
        public int QuestPoints
        {
            get
            {
                return questPoints;
            }
            set
            {
                questPoints = value;
            }
        }

        [SerializeField]
        public float TotalFishWeight
        {
            get
            {
                return totalFishWeight;
            }
            set
            {
                totalFishWeight = value;
            }
        }

        /// <summary>
        /// Backed by SkillPointAnim, which starts true.
        /// </summary>
        [SerializeField]
        public bool ShowSkillsAnimation
        {
            get
            {
                return SkillPointAnim;
            }
            set
            {
                SkillPointAnim = value;
            }
        }
        /// <summary>
        /// LoadPlayerDataFromSPrefs replaces this list with a new five-entry list built from the
        /// matching GameManager player's set names.
        /// </summary>
        [SerializeField]
        public List<string> SetNames
        {
            get
            {
                return setNames;
            }
            set
            {
                setNames = value;
            }
        }

        [SerializeField]
        public int CompletedDailyQuests
        {
            get
            {
                return completedDailyQuests;
            }
            set
            {
                completedDailyQuests = value;
            }
        }

        [SerializeField]
        public int CompletedWeeklyQuests
        {
            get
            {
                return completedWeeklyQuests;
            }
            set
            {
                completedWeeklyQuests = value;
            }
        }

        [SerializeField]
        public int CompletedMonthlyQuests
        {
            get
            {
                return completedMonthlyQuests;
            }
            set
            {
                completedMonthlyQuests = value;
            }
        }

        [SerializeField]
        public float GameTime
        {
            get
            {
                return gameTime;
            }
            set
            {
                gameTime = value;
            }
        }

        [SerializeField]
        public long LastRentierRewardTime
        {
            get
            {
                return lastRentierReward;
            }
            set
            {
                lastRentierReward = value;
            }
        }
        #endregion

        // Arrays of player's equip
        #region PlayerEquipment
        [SerializeField]
        public List<CRods> PlayerRods
        {
            get;
            set;
        }

        [SerializeField]
        public List<CReels> PlayerReels
        {
            get;
            set;
        }

        [SerializeField]
        public List<CLines> PlayerLines
        {
            get;
            set;
        }

        [SerializeField]
        public List<CLeaders> PlayerLeaders
        {
            get;
            set;
        }

        [SerializeField]
        public List<CBaits> PlayerBaits
        {
            get;
            set;
        }

        [SerializeField]
        public List<CHooks> PlayerHooks
        {
            get;
            set;
        }


        [SerializeField]
        public List<CFloats> PlayerFloats
        {
            get;
            set;
        }

        [SerializeField]
        public List<CFeeders> PlayerFeeders
        {
            get;
            set;
        }

        [SerializeField]
        public List<CWeights> PlayerWeights
        {
            get;
            set;
        }

        /// <summary>
        /// Instance field behind PlayerAccessories. The reflection copy fills it if CPlayer has a
        /// field named PlayerAccesories, but LoadPlayerDataFromSPrefs then overwrites it with its
        /// own list copy.
        /// </summary>
        private List<CAccesories> PlayerAccesories;
        [SerializeField]
        public List<CAccesories> PlayerAccessories
        {
            get
            {
                return PlayerAccesories;
            }
            set
            {
                PlayerAccesories = value;
            }
        }

        [SerializeField]
        public List<CGroundbaits> PlayerGroundbaits
        {
            get;
            set;
        }

        [SerializeField]
        public List<CSlots> PlayerSlotsEquip
        {
            get;
            set;
        }

        [SerializeField]
        public CBasket PlayerShopBasket
        {
            get;
            set;
        }

        [SerializeField]
        public List<CFishNet> PlayerFishNet
        {
            get;
            set;
        }

        [SerializeField]
        public List<CAquarium> PlayerAquarium
        {
            get;
            set;
        }

        [SerializeField]
        public List<CTrophy> PlayerTrophy
        {
            get;
            set;
        }
        #endregion

        // Array of player quests
        #region PlayerQuest
        [SerializeField]
        public List<CQuest> PlayerQuest
        {
            get;
            set;
        }

        [SerializeField]
        public List<CQuest> PlayerWeeklyQuest
        {
            get;
            set;
        }

        [SerializeField]
        public List<CQuest> PlayerMonthlyQuest
        {
            get;
            set;
        }
        #endregion

        // Array of player skills
        #region PlayerSkills
        [SerializeField]
        public List<CSkills> PlayerSkills
        {
            get;
            set;
        }
        #endregion

        // Array of player personal records
        #region PlayerPersonalRecords
        [SerializeField]
        public List<CPersonalRecords> PlayerPersonalRecords
        {
            get;
            set;
        }
        #endregion

        #region Licenses
        /// <summary>
        /// Field behind PlayerLicenses. As with the accessories field, any reflection-copied value
        /// is replaced by the explicit licence list copy later in LoadPlayerDataFromSPrefs.
        /// </summary>
        private List<CLicences> PlayerLicences;
        [SerializeField]
        public List<CLicences> PlayerLicenses
        {
            get
            {
                return PlayerLicences;
            }
            set
            {
                PlayerLicences = value;
            }
        }
        #endregion

        #region PlayerBoostTokens
        [SerializeField]
        public List<BoostToken> PlayerBoostTokens
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Builds a fresh profile with starting values and empty lists. Slots and boost tokens are
        /// seeded from GameManager's _playerData, so GameManager.Instance and its _playerData must
        /// exist before CreatePlayerData, ResetSpecifiedPlayerData or any other code builds a
        /// profile.
        /// </summary>
        public SavePlayerDataClass()
        {
            playerName = "";
            playerLevel = 1;
            playerSelectedTree = -1;
            playerMaxExp = 100;
            playerCash = 200;
            playerFishNetLevel = 1;

            PlayerRods = new List<CRods>();
            PlayerReels = new List<CReels>();
            PlayerLines = new List<CLines>();
            PlayerLeaders = new List<CLeaders>();
            PlayerBaits = new List<CBaits>();
            PlayerHooks = new List<CHooks>();
            PlayerFloats = new List<CFloats>();
            PlayerFeeders = new List<CFeeders>();
            PlayerWeights = new List<CWeights>();
            PlayerAccessories = new List<CAccesories>();

            PlayerGroundbaits = new List<CGroundbaits>();
            // A separate list built from the template's entries, so adding or removing slots in
            // this profile does not change the template list.
            PlayerSlotsEquip = new List<CSlots>(GameManager.Instance._playerData.PlayerSlotsEquipTemplate);

            PlayerShopBasket = new CBasket();

            PlayerFishNet = new List<CFishNet>();

            // Aquariums are the only collection that starts non-empty, with four default entries.
            PlayerAquarium = new List<CAquarium>()
            {
                new CAquarium(),
                new CAquarium(),
                new CAquarium(),
                new CAquarium()
            };

            PlayerTrophy = new List<CTrophy>();

            PlayerQuest = new List<CQuest>();

            PlayerWeeklyQuest = new List<CQuest>();

            PlayerMonthlyQuest = new List<CQuest>();

            PlayerSkills = new List<CSkills>();

            PlayerPersonalRecords = new List<CPersonalRecords>();

            PlayerLicenses = new List<CLicences>();

            // Each profile gets its own copy of _playerData's tokens, so using a token in one
            // profile leaves the others' tokens as they are.
            PlayerBoostTokens = JsonHelper.FromJson<BoostToken>(JsonHelper.ToJson(GameManager.Instance._playerData.PlayerBoostTokens.ToArray())).ToList();
        }
    }

    // Method which returns actual player data (selected profile in menu)
    public SavePlayerDataClass GetCurrentPlayerData()
    {
        // Read afresh on every call, so changing currentPlayerProfileIndex switches which profile
        // this and every method built on it returns.
        int actualIndex = GameManager.Instance._playerData.currentPlayerProfileIndex;

        // Check if index is coretly selected in CPlayerData class in GameManager
        if (actualIndex < 0 || actualIndex >= PlayerData.Count)
        {
            // Logging does not stop the method; the list indexer below then throws
            // ArgumentOutOfRangeException for the same index.
            UnityEngine.Debug.LogError(string.Format("Invalid index of player data! [Index = {0}]", actualIndex));
        }

        return PlayerData[actualIndex];
    }

    /// <summary>
    /// Same lookup as GetCurrentPlayerData but with an explicit index, and the same log-then-index
    /// behaviour on a bad index.
    /// </summary>
    public SavePlayerDataClass GetSpecifiedPlayerData(int index)
    {
        if (index < 0 || index >= PlayerData.Count)
        {
            UnityEngine.Debug.LogError("Invalid index of player data!");
        }

        return PlayerData[index];
    }

    public void ResetSpecifiedPlayerData(int index)
    {
        // There is no bounds check; the index must already exist in PlayerData. The entry gets a
        // fresh profile with the constructor defaults, including its own copy of GameManager's
        // boost tokens.
        PlayerData[index] = new SavePlayerDataClass();
    }

    /// <summary>
    /// Replaces SettingsData with a new object holding the field-initializer defaults; code still
    /// holding the old object keeps seeing the old values.
    /// </summary>
    public void ResetSettingsData()
    {
        SettingsData = new SaveSettingsDataClass();
    }

    /// <summary>
    /// Unity calls Start on this component before its first frame update, so after that PlayerData
    /// holds the three profiles that the load methods index by position.
    /// </summary>
    private void Start()
    {
        CreatePlayerData();
    }

    /// <summary>
    /// Appends rather than replaces, so calling this again after Start leaves six profiles.
    /// </summary>
    public void CreatePlayerData()
    {
        PlayerData.Add(new SavePlayerDataClass());
        PlayerData.Add(new SavePlayerDataClass());
        PlayerData.Add(new SavePlayerDataClass());
    }

    // Method which loads settings from the first GameManager player into SettingsData
    public void LoadSettingsDataFromGameManager()
    {
        UnityEngine.Debug.Log("LoadSettingsDataFromGameManager");

        // Settings come only from player 0, whatever currentPlayerProfileIndex is; an empty Player
        // list makes this line throw.
        GameManager.PlayerData.CPlayer player = GameManager.Instance._playerData.Player[0];
        // Private and public instance fields are both included, so the private backing fields and
        // the public MaxFpsIndex are all candidates.
        FieldInfo[] myFieldInfo = typeof(SaveSettingsDataClass).GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);

        foreach (var item in myFieldInfo)
        {
            // Looks up a CPlayer field with exactly the same name; fields with no counterpart keep
            // their current values.
            FieldInfo fi = typeof(CPlayer).GetField(item.Name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
            if (fi != null)
            {
                // Writes the field directly and bypasses the property setters, so an FOV of 120
                // copied this way stays 120. FieldInfo.SetValue throws if the source value cannot
                // be assigned to the target field's type.
                item.SetValue(SettingsData, fi.GetValue(player));
            }
        }
    }

    // Method which loads all GameManager player profiles into PlayerData
    public void LoadPlayerDataFromSPrefs()
    {
        UnityEngine.Debug.Log("LoadPlayerDataFromSPrefs");

        // Saved because the loop points currentPlayerProfileIndex at every profile in turn; it is
        // restored after the loop.
        int currentProfIndex = GameManager.Instance._playerData.currentPlayerProfileIndex;

        FieldInfo[] myFieldInfo = typeof(SavePlayerDataClass).GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);

        // GameManager player i fills PlayerData[i], so PlayerData must have at least as many
        // entries as GameManager's Player list; Start supplies three, and a fourth GameManager
        // player would make PlayerData[3] throw.
        for (int i = 0; i < GameManager.Instance._playerData.Player.Count; i++)
        {    
            CPlayer player = GameManager.Instance._playerData.Player[i];

            foreach (var item in myFieldInfo)
            {
                // Each field of SavePlayerDataClass is matched by name against CPlayer. A CPlayer
                // field with an unassignable type makes SetValue throw and stops the whole load.
                FieldInfo fi = typeof(CPlayer).GetField(item.Name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                if (fi != null)
                {
                    item.SetValue(PlayerData[i], fi.GetValue(player));
                }
            }
            // LoadAllPlayerData runs with the index pointing at profile i. The list copies below
            // read _playerData's shared lists only after it returns, so each profile gets whatever
            // that call leaves there for index i.
            GameManager.Instance._playerData.currentPlayerProfileIndex = i;
            GameManager.Instance._playerData.LoadAllPlayerData();

            // The five set names come from GameManager's player i and replace the default Custom 1
            // to Custom 5 list.
            SavePlayerDataClass data = PlayerData[i];
            List<string> nameList = new List<string>();
            nameList.Add(GameManager.Instance._playerData.Player[i].Set1Name);
            nameList.Add(GameManager.Instance._playerData.Player[i].Set2Name);
            nameList.Add(GameManager.Instance._playerData.Player[i].Set3Name);
            nameList.Add(GameManager.Instance._playerData.Player[i].Set4Name);
            nameList.Add(GameManager.Instance._playerData.Player[i].Set5Name);
            data.SetNames = nameList;

            // These run after the reflection copy, so they replace any same-named field it set.
            // Each profile gets its own new list, so adding or removing items in one profile's
            // list does not change another profile's list or GameManager's. Aquariums and tokens,
            // which are changed in place, are copied item by item as well.
            PlayerData[i].PlayerRods = new List<CRods>(GameManager.Instance._playerData.PlayerRods);
            PlayerData[i].PlayerReels = new List<CReels>(GameManager.Instance._playerData.PlayerReels);
            PlayerData[i].PlayerLines = new List<CLines>(GameManager.Instance._playerData.PlayerLines);
            PlayerData[i].PlayerLeaders = new List<CLeaders>(GameManager.Instance._playerData.PlayerLeaders);
            PlayerData[i].PlayerBaits = new List<CBaits>(GameManager.Instance._playerData.PlayerBaits);
            PlayerData[i].PlayerHooks = new List<CHooks>(GameManager.Instance._playerData.PlayerHooks);
            PlayerData[i].PlayerFloats = new List<CFloats>(GameManager.Instance._playerData.PlayerFloats);
            PlayerData[i].PlayerFeeders = new List<CFeeders>(GameManager.Instance._playerData.PlayerFeeders);
            PlayerData[i].PlayerWeights = new List<CWeights>(GameManager.Instance._playerData.PlayerWeights);
            PlayerData[i].PlayerAccessories = new List<CAccesories>(GameManager.Instance._playerData.PlayerAccesories);
            PlayerData[i].PlayerGroundbaits = new List<CGroundbaits>(GameManager.Instance._playerData.PlayerGroundbaits);
            PlayerData[i].PlayerSlotsEquip = new List<CSlots>(GameManager.Instance._playerData.PlayerSlotsEquip);
            // The shop basket is not copied from GameManager; every loaded profile gets a new
            // empty CBasket.
            PlayerData[i].PlayerShopBasket = new CBasket();
            PlayerData[i].PlayerFishNet = new List<CFishNet>(GameManager.Instance._playerData.PlayerFishNet);
            PlayerData[i].PlayerAquarium = JsonHelper.FromJson<CAquarium>(JsonHelper.ToJson(GameManager.Instance._playerData.PlayerAquarium.ToArray())).ToList();
            PlayerData[i].PlayerTrophy = new List<CTrophy>(GameManager.Instance._playerData.PlayerTrophy);
            PlayerData[i].PlayerQuest = new List<CQuest>(GameManager.Instance._playerData.PlayerQuest);
            PlayerData[i].PlayerWeeklyQuest = new List<CQuest>(GameManager.Instance._playerData.PlayerWeeklyQuest);
            PlayerData[i].PlayerMonthlyQuest = new List<CQuest>(GameManager.Instance._playerData.PlayerMonthlyQuest);
            PlayerData[i].PlayerSkills = new List<CSkills>(GameManager.Instance._playerData.PlayerSkills);
            PlayerData[i].PlayerPersonalRecords = new List<CPersonalRecords>(GameManager.Instance._playerData.PlayerPersonalRecords);
            PlayerData[i].PlayerLicenses = new List<CLicences>(GameManager.Instance._playerData.PlayerLicences);
            PlayerData[i].PlayerBoostTokens = JsonHelper.FromJson<BoostToken>(JsonHelper.ToJson(GameManager.Instance._playerData.PlayerBoostTokens.ToArray())).ToList();
        }

        // Restores the index saved before the loop, so current-profile lookups point where they
        // did before loading. If anything in the loop throws, this line is skipped and the index
        // stays at the profile being loaded.
        GameManager.Instance._playerData.currentPlayerProfileIndex = currentProfIndex;

        // Looks for the batch file under Application.dataPath. If it is present, Process.Start
        // launches it as a separate process, and this method continues without waiting for it to
        // finish.
        if (System.IO.File.Exists(Application.dataPath + "//UFS2_Saves_Backup_fix.bat"))
        {
            EasySaveSystemManager.WriteSaveLog("Backup bat start.");
            Process.Start(Application.dataPath + "//UFS2_Saves_Backup_fix.bat");
        }
        else
        {
            // A missing batch file is only logged through EasySaveSystemManager; the profiles
            // loaded above stay in place.
            EasySaveSystemManager.WriteSaveError("Backup bat not found!");
        }

        // Logs each profile's name after loading, including profiles left at the constructor's
        // empty name.
        foreach (var profile in PlayerData)
        {
            UnityEngine.Debug.Log("Data after loading from Prefs: " + profile.PlayerName);
        }
    }

    /// <summary>
    /// Follows currentPlayerProfileIndex through GetCurrentPlayerData, so a bad index throws here
    /// as well.
    /// </summary>
    public bool IsCurrentlySandbox()
    {
        var player = GetCurrentPlayerData();
        return player.GameMode == CPlayer.GameMode.Sandbox;
    }

    public bool HasCurrentPlayerSkill(Skills skill)
    {
        // A linear scan that calls GetCurrentPlayerData on each check. It returns true at the
        // first entry whose skill matches and false when the list is empty or has no match.
        for (int i = 0; i < GetCurrentPlayerData().PlayerSkills.Count; i++)
        {
            if (GetCurrentPlayerData().PlayerSkills[i].skill == skill)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Marks every rod of the current profile, and the rod held by each equip slot, as InEquip.
    /// Each guard logs and returns before anything is changed.
    /// </summary>
    public void ResetRodStatuses()
    {
        if (GetCurrentPlayerData().PlayerRods == null)
        {
            UnityEngine.Debug.LogError("PlayerRods is null!");
            return;
        }

        if (GameManager.Instance._playerData.currentPlayerProfileIndex < 0)
        {
            UnityEngine.Debug.LogError("Current player data is null!");
            return;
        }
        if (GetCurrentPlayerData().PlayerSlotsEquip == null)
        {
            UnityEngine.Debug.LogError("PlayerSlotsEquip is null!");
            return;
        }

        // Rods are updated first, so if a slot later fails, every rod in the list has already been
        // reset.
        for (int i = 0; i < GetCurrentPlayerData().PlayerRods.Count; i++)
            GetCurrentPlayerData().PlayerRods[i].status = CRods.Status.InEquip;

        // Writes through each slot's rod reference; a slot whose rod is null throws
        // NullReferenceException after the earlier slots have been updated.
        for (int i = 0; i < GetCurrentPlayerData().PlayerSlotsEquip.Count; i++)
            GetCurrentPlayerData().PlayerSlotsEquip[i].rod.status = CRods.Status.InEquip;
    }

    /// <summary>
    /// Empties the basket of every profile, not only the current one, by giving each profile a new
    /// CBasket.
    /// </summary>
    public void ResetPlayerBaskets()
    {
        for(int i = 0; i < PlayerData.Count; i++)
            PlayerData[i].PlayerShopBasket = new CBasket();
    }

    // Variables which keeps all settings/player data informations
    public SaveSettingsDataClass SettingsData = new SaveSettingsDataClass();
    /// <summary>
    /// Profiles are addressed by position, filled by CreatePlayerData on Start, and GameManager's
    /// currentPlayerProfileIndex picks which entry counts as current.
    /// </summary>
    public List<SavePlayerDataClass> PlayerData = new List<SavePlayerDataClass>();
}

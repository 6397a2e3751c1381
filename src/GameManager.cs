/*
 * Holds one persistent manager object that survives scene loads and serves the rest of the game as
 * a hub. It keeps the item catalogues and looks items up by id for counts, display names and array
 * positions. It owns single-instance UI popups and a queue of message boxes, one of which is shown
 * per frame from Update. It also handles pausing, opening the escape menu as an additive scene and
 * formatting numbers and times. Each frame, Update runs the scene-exit check, the message-box
 * queue, additive-scene handling, the developer keys and game-time accounting in that order, and a
 * five-second repeating call ticks the aquarium timers.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Numerics;
using Rewired;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UFS2.Gameplay;
using UFS2.Tokens;
using Firesplash.UnityAssets.SocketIO;
using UnityEngine.SceneManagement;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Backing field for Instance; it is set only in Awake, by the first GameManager to wake.
    /// </summary>
    private static GameManager instance;
    public static GameState CurrentGameState;
    public ePlatform Platform;
    public bool isDevModeAllowed;
    public bool addectiveSceneLoading;
    public GameObject sceneLoaderPrefab;

    public SceneLoadedType currentSceneLoadedType;

    public static GameManager Instance
    {
        get { return instance; }
    }

    public BoostTokens boostTokensModule;

    #region game assets
    public GameRods[] gameRods;
    public GameReels[] gameReels;
    public GameLines[] gameLines;
    public GameLeaders[] gameLeaders;
    public GameBaits[] gameBaits;
    public GameHooks[] gameHooks;
    public GameFloats[] gameFloats;
    public GameFeeders[] gameFeeders;
    public GameWeights[] gameWeights;
    public GameAccesories[] gameAccesories;
    public GameGroundbait[] gameGroundbaits;
    public GameFish[] gameFish;

    //paczki
    public GamePackages[] gamePackages;
    public GameDLC[] gameDLC;
    public GamePackages[] gameSets;

    //Dlc
    public GameLocations[] gameLocations;

    //Quests
    public GameQuest[] gameQuests;
    public GameQuest gameHalloweenQuests;

    //Skills
    public GameSkills[] gameSkills;

    #region rewards

    public RankingRewards[] rankingReward;
    public RentierRewards[] rentierRewards;
    #endregion

    #region  save data

    public PlayerData _playerData;

    public GameObject MessagePopupPrefab;
    public GameObject MessagePopupAccesoryPrefab;
    /// <summary>
    /// At most one generic message popup exists at a time; ShowMessagePopup either refuses or
    /// replaces based on this reference.
    /// </summary>
    private GameObject currentMessagePopup;
    private GameObject currentMessageAccesoryPopup;
    public GameObject LevelPopUpPrefab;

    [HideInInspector]
    public GameObject currentLevelPopUp;
    public GameObject rewardPopUp;
    public GameObject WelcomeTutorialPopUp;
    public GameObject rentierRewardPopUp;
    public GameObject canvasItemViewerPrefab;

    [HideInInspector]
    public ItemsViewer currentItemsViewer;

    public AudioSource audioSource;
    public AudioClip hoverButtonSound;
    public AudioClip clickButtonSound;
    public AnimationCurve reelspeedCurve;

    #endregion

    /// <summary>
    /// Rewired player 0, used for controller vibration; assigned in Awake and fetched again in
    /// Start.
    /// </summary>
    public Player player;


    #endregion

    #region Rewired 
    public Transform CurrentlyScrollable;

    /// <summary>
    /// DontDestroyOnLoad runs before the duplicate check, but a second copy that arrives with a
    /// later scene is destroyed at once and returns before touching instance, so the first manager
    /// stays the singleton.
    /// </summary>
    private void Awake()
    {
        player = ReInput.players.GetPlayer(0);

        DontDestroyOnLoad(this);
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }
    }
    #endregion

    /// <summary>
    /// Returns false when there is no live manager; Unity's bool conversion also treats a destroyed
    /// instance as absent.
    /// </summary>
    public static bool IsDevModeAllowed
    {
        get
        {
            if (!instance)
                return false;
            return instance.isDevModeAllowed;
        }
    }
    #region Sounds

    /// <summary>
    /// Skips silently when no AudioSource is assigned, so UI buttons can call this from scenes
    /// without sound set up.
    /// </summary>
    public void PlayOnClickSound()
    {
        if (!audioSource)
        {
            return;
        }
        audioSource.PlayOneShot(clickButtonSound);
    }
    public void PlayHoverSound()
    {
        if (!audioSource)
        {
            return;
        }
        audioSource.PlayOneShot(hoverButtonSound);
    }
    #endregion

    /// <summary>
    /// Reads the sex index of the selected profile, so a profile must be selected first; an index
    /// of -1 would fail the array access.
    /// </summary>
    public static int GetPlayerSexIndex()
    {
        return Instance._playerData.Player[Instance._playerData.currentPlayerProfileIndex].playerSexIndex;
    }

    /// <summary>
    /// Opens a single item viewer; a null item or an already open viewer makes the call a no-op.
    /// When a PlayerHeader exists in the scene, its parent replaces the given canvas, so the viewer
    /// appears under the header's canvas whatever the caller passed. The brand logo image is shown
    /// only when a sprite is given, and hidden otherwise so a stale logo never shows.
    /// </summary>
    public void ShowItemViewer(GameObject itemObject, Transform canvasTransform, string itemName, Sprite logoBrand = null)
    {
        if (itemObject == null)
        {
            return;
        }

        if (currentItemsViewer)
        {
            return;
        }

        Debug.Log("Show item: " + itemObject.name);
        PlayerHeader playerHeader = FindObjectOfType<PlayerHeader>();

        if (playerHeader)
        {
            canvasTransform = playerHeader.transform.parent;
        }
        currentItemsViewer = Instantiate(canvasItemViewerPrefab, canvasTransform).GetComponent<ItemsViewer>();
        currentItemsViewer.assignItemView = itemObject;
        currentItemsViewer.nameText.text = itemName;


        if (logoBrand)
        {
            currentItemsViewer.logoBrand.sprite = logoBrand;
            currentItemsViewer.logoBrand.enabled = true;
        }
        else
        {
            currentItemsViewer.logoBrand.enabled = false;
        }
    }

    /// <summary>
    /// Ignores the call while a level-up popup is still present, so repeated level events create
    /// only one popup.
    /// </summary>
    public void ShowLevelUpPopUp(Transform canvas_tramsform)
    {
        if (currentLevelPopUp != null)
        {
            return;
        }
        currentLevelPopUp = Instantiate(LevelPopUpPrefab, canvas_tramsform);
    }

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so currentLevelPopUp still compares
    /// non-null for the rest of this frame; CheckLevel then runs against the player's current
    /// level.
    /// </summary>
    public void CloseLevelUpPopUp()
    {
        if (currentLevelPopUp == null)
        {
            return;
        }
        Destroy(currentLevelPopUp);
        Instance._playerData.CheckLevel();
    }

    /// <summary>
    /// With deleteLast false an existing popup wins and the new text is dropped; with true the old
    /// popup is destroyed and replaced. For example, two calls with deleteLast true in one frame
    /// leave only the second popup. Passing animEnable false turns off the prefab's Animator, so
    /// the popup shows in its static prefab state.
    /// </summary>
    public void ShowMessagePopup(string MsgText, Transform canvas_tramsform, bool deleteLast = false, bool animEnable = true)
    {
        if (deleteLast == false)
        {
            if (currentMessagePopup != null)
            {
                return;
            }
        }
        else
        {
            if (currentMessagePopup != null)
            {
                Destroy(currentMessagePopup);
            }
        }

        currentMessagePopup = Instantiate(MessagePopupPrefab, canvas_tramsform);
        currentMessagePopup.GetComponent<MessagePopup>().msgText.text = MsgText;
        if (animEnable == false)
        {
            currentMessagePopup.GetComponent<Animator>().enabled = false;
        }
    }

    /// <summary>
    /// Same keep-or-replace rule as ShowMessagePopup, but for the accessory popup, which has its
    /// own prefab and reference and has no animation switch.
    /// </summary>
    public void ShowMessageAccesoryPopup(string MsgText, Transform canvas_tramsform, bool deleteLast = false)
    {
        if (deleteLast == false)
        {
            if (currentMessageAccesoryPopup != null)
            {
                return;
            }
        }
        else
        {
            if (currentMessageAccesoryPopup != null)
            {
                Destroy(currentMessageAccesoryPopup);
            }
        }

        currentMessageAccesoryPopup = Instantiate(MessagePopupAccesoryPrefab, canvas_tramsform);
        currentMessageAccesoryPopup.GetComponent<MessagePopup>().msgText.text = MsgText;
    }

    /// <summary>
    /// Format long to message. 
    /// for example ex 1000 -> 1K , 1000000 -> 1M , 1000000000 -> 1B
    /// </summary>
    public string formatNumber(long num)
    {
        //How many decimal points you want to round to. For no decimal points use 2 and round to less than 500
        long d = (long)Math.Pow(10, (int)Math.Max(0, Math.Log10(num) - 2));//last 2 digits don't count. 2 is just a magic number that looks nice
        if (num >= 1000000000) // Billions
        {
            num = (num / d * d); //Rounds off insignificant digits
            return (num / 1000000000D).ToString("0.##") + "B"; //2 decimal place in the string
        }
        if (num >= 1000000) // Millions
        {
            num = (num / d * d); //Rounds off insignificant digits
            return (num / 1000000D).ToString("0.##") + "M";
        }
        if (num >= 1000) // Thousands
        {
            num = (num / d * d); //Rounds off insignificant digitsz
            return (num / 1000D).ToString("0.##") + "K";
        }
        return num.ToString("F2"); // Below 1000
    }

    /// <summary>
    /// Truncates to whole hundredths, then splits into minutes and seconds, dropping the
    /// hundredths. For 125.678 seconds, hundredths is 12567, minutes is 2, seconds is 567 / 100 =
    /// 5, giving "02:05". Minutes are not wrapped into hours, so 3600 seconds prints "60:00".
    /// </summary>
    public string FormatTimeSeconds(float elapsed)
    {
        int hundredths = (int)(elapsed * 100);

        int minutes = hundredths / 6000;
        int seconds = (hundredths % 6000) / 100;

        return $"{minutes:00}:{seconds:00}";
    }

    public void DeleteCurrentMessageAccesoryPopup()
    {
        if (currentMessageAccesoryPopup != null)
        {
            Destroy(currentMessageAccesoryPopup);
        }
    }

    #region Message Box;
    [HideInInspector]
    public MessageBox currentMessageView;

    /// <summary>
    /// Set to Wait each time a message box is shown; other code updates it to report the user's
    /// answer.
    /// </summary>
    [HideInInspector]
    public MessageBox.Status lastMsgStatus;

    /// <summary>
    /// Shows at most one box per frame: if a box is already current it returns at once, otherwise
    /// it views the entry at index 0, makes it current, and the next loop pass returns. Boxes
    /// therefore appear in the order they were added, each waiting until DestroyMessageBoxList
    /// clears the current one.
    /// </summary>
    private void CheckMessagesBox()
    {
        if (messageBoxStack.Count == 0)
        {
            return;
        }

        for (int i = 0; i < messageBoxStack.Count; ++i)
        {
            if (currentMessageView != null)
            {
                return;
            }
            MessageBox mBox = messageBoxStack[i];
            mBox.View();
            currentMessageView = mBox;
            lastMsgStatus = MessageBox.Status.Wait;
        }

    }
    /// <summary>
    /// Only queues the box; nothing is shown until CheckMessagesBox runs in a later Update. msgText
    /// is stored as a message key, msgCode defaults to -1 and prefabIndex selects which entry of
    /// MessageBoxesPrefab the box uses.
    /// </summary>
    public void CreateMessageBox(string msgText, Transform dstParent, int msgCode = -1, int prefabIndex = 0)
    {
        MessageBox mBox = new MessageBox();
        mBox.indexOfPrefabs = prefabIndex;
        mBox.dstParent = dstParent;
        mBox.message_key = msgText;
        mBox.indexOfMessageType = msgCode;

        messageBoxStack.Add(mBox);
    }

    public GameObject[] MessageBoxesPrefab;

    /// <summary>
    /// Removing the current box and clearing currentMessageView lets CheckMessagesBox show the next
    /// queued box on the following Update.
    /// </summary>
    public void DestroyMessageBoxList()
    {

        messageBoxStack.Remove(currentMessageView);
        currentMessageView = null;
    }
    #endregion

    /// <summary>
    /// Passes the seconds value to Rewired as the vibration duration on motor 0, so the vibration
    /// stops by itself after that time.
    /// </summary>
    public void ControllerVibrate(float stregth, int seconds)
    {
        player.SetVibration(0, stregth, seconds);
    }

    IEnumerator StopVibrate(int seconds)
    {
        yield return new WaitForSeconds((float)seconds);
        player.SetVibration(0, 0f, (float)seconds);
    }

    private bool isShowedControllerBuggy = false;
    /// <summary>
    /// Static and reset in every Start, then set true only when the active scene at startup is
    /// named "Prezencyjna".
    /// </summary>
    public static bool IsGameLoadedFromFirstScene = false;

    private void Start()
    {
        IsGameLoadedFromFirstScene = false;

        if(SceneManager.GetActiveScene().name == "Prezencyjna")
        {
            Debug.Log(">>>>>>>>>>>>>>>>>>>>>>> Game Loaded from Prezencyjna   version "+ Application.version);
            IsGameLoadedFromFirstScene = true;
        }

        // CHECK_VERSION_DATE holds Unix seconds as a string. When it parses, it is compared
        // against a fixed threshold, which only writes a log line, and the value is then rewritten
        // with the current time. If the stored string does not parse as a uint, nothing is
        // rewritten; a missing key creates it.
        if (PlayerPrefs.HasKey("CHECK_VERSION_DATE"))
        {
            if (uint.TryParse(PlayerPrefs.GetString("CHECK_VERSION_DATE"), out uint lastNumber))
            {
                Debug.Log("sprawdzanie pliku wersji gry");


                if (lastNumber < 1660718648)
                {
                    Debug.Log("Data wersji gry przedawniona");
                }

                Debug.Log("Pliku wersji gry... OK");

                CreateCheckFile();

                Debug.Log("Aktualizacja Pliku wersji gry... OK");
            }
        }
        else
        {
            CreateCheckFile();
        }


        // Invoked by method name, so renaming AquariumsUpdate silently stops the aquarium timers;
        // the first call runs five seconds after Start and then every five seconds.
        InvokeRepeating("AquariumsUpdate", 5, 5);

        player = ReInput.players.GetPlayer(0);
    }

    /// <summary>
    /// Stores seconds since 1970-01-01 UTC as an unsigned integer string; for example, exactly one
    /// day after the epoch gives "86400".
    /// </summary>
    private void CreateCheckFile()
    {
        DateTime epochStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        uint cur_time = (uint)(System.DateTime.UtcNow - epochStart).TotalSeconds;
        string lastLoginFormatted = cur_time.ToString();
        PlayerPrefs.SetString("CHECK_VERSION_DATE", lastLoginFormatted);
        Debug.Log("Create version file: " + lastLoginFormatted);
    }

    /// <summary>
    /// Builds the text by placeholder replacement on localized templates; an objective type without
    /// a case returns an empty string. The species case indexes gameFish by casting the species
    /// enum, so gameFish must be ordered to match FishSpecies. Weights go through ConvertWeight,
    /// while time is printed as the raw objective value followed by " min".
    /// </summary>
    public string GetQuestDescription(GameQuest gamequest)
    {
        string questDescription = "";

        switch (gamequest.questObjectiveType)
        {
            case GameQuest.QuestObjectiveType.Catch_fish:
                questDescription = LanguageManager.Instance.GetText("QUEST_CATCH_FISH").Replace("{NUMBER}", string.Format("{0}", gamequest.objectiveValue));
                break;
            case GameQuest.QuestObjectiveType.Catch_fish_by_species:
                questDescription = LanguageManager.Instance.GetText("QUEST_FISH_BY_SPECIES").Replace("{WEIGHT}", $"{Instance.ConvertWeight(gamequest.objectiveValue)} ") + $": {Instance.gameFish[(int)gamequest.objectivefishSpecies].GetFishName()}";
                break;
            case GameQuest.QuestObjectiveType.Catch_fish_by_weight:
                questDescription = LanguageManager.Instance.GetText("QUEST_FISH_BY_WEIGHT").Replace("{WEIGHT}", $"{Instance.ConvertWeight(gamequest.objectiveValue)}");
                break;
            case GameQuest.QuestObjectiveType.Catch_fish_total_weight:
                questDescription = LanguageManager.Instance.GetText("QUEST_FISH_TOTAL_WEIGHT").Replace("{WEIGHT}", $"{Instance.ConvertWeight(gamequest.objectiveValue)}");
                break;
            case GameQuest.QuestObjectiveType.Spend_time:
                questDescription = LanguageManager.Instance.GetText("QUEST_SPEND_TIME").Replace("{TIME}", $"{gamequest.objectiveValue} min");
                break;

        }
        return questDescription;
    }

    #region Personal Record
    public static Action<PersonalRecordArgs> OnCheckFishPersonalRecord;
    #endregion

    /// <summary>
    /// Only the real singleton closes the server socket; a duplicate destroyed in Awake returns
    /// here without touching the shared connection.
    /// </summary>
    private void OnDestroy()
    {
        if (instance != this)
        {
            return;
        }
        Debug.Log("GameManager Destroy");
        if (ServerManager.Instance)
        {
            ServerManager.Instance.socket.Instance.Close();
        }

    }

    /// <summary>
    /// Returns true only when a boat with a player character exists, the player holds a rod with a
    /// current fish, that fish is not in the water, and time is not frozen. Any missing link in
    /// that chain, a fish still in the water or a timeScale of 0 makes it return false.
    /// </summary>
    public bool ChechIfPlayerShouldBeStoppedFromDoingAnything()
    {
        if (Singleton<Boat>.Instance == null)
        {
            return false;
        }

        if (Singleton<Boat>.Instance.currentPlayerCharacter == null)
        {
            return false;
        }

        if (FScriptsHandler.Instance == null)
        {
            return false;
        }


        if (FScriptsHandler.Instance.m_PlayerMain == null)
        {
            return false;
        }

        if (FScriptsHandler.Instance.m_PlayerMain.currentRod == null)
        {
            return false;
        }

        if (FScriptsHandler.Instance.m_PlayerMain.currentRod.currentFish == null)
        {
            return false;
        }


        if (FScriptsHandler.Instance.m_PlayerMain.currentRod.currentFish.isInWater == true)
        {
            return false;
        }

        if (Time.timeScale == 0f)
        {
            return false;
        }

        return true;
    }
    #region UPDATES

    [HideInInspector]
    public PlayerResidence playerResidence;

    /// <summary>
    /// CheckSceneExit runs before CheckMessagesBox, so an exit request in a frame where a box is
    /// queued but not yet shown still sees a non-empty queue and is deferred.
    /// </summary>
    private void Update()
    {
        CheckSceneExit();
        CheckMessagesBox();
        AddectiveScenesControler();
        DevButtons();

        _playerData.UpdateGameTime();
    }

    private void FixedUpdate()
    {
    }

    private void AquariumsUpdate()
    {
        _playerData.AquariumsTimer();
    }

    /// <summary>
    /// The developer keys are available only to accounts whose Steam id is in the fixed set, or
    /// when the current Steam beta branch name contains "test" in any letter case; everyone else
    /// returns here. The set is rebuilt on every call, that is once per frame.
    /// </summary>
    private void DevButtons()
    {
        HashSet<ulong> steamID = new HashSet<ulong>();
        steamID.Add((ulong)76561198005454076);
        steamID.Add((ulong)76561198858088612);
        steamID.Add((ulong)76561198134227923);
        steamID.Add((ulong)76561198053487790);
        steamID.Add((ulong)76561198313646091);
        steamID.Add((ulong)76561198805769253);
        steamID.Add((ulong)76561198396981325);
        steamID.Add((ulong)76561199366610894);
        if (!steamID.Contains(SteamUser.GetSteamID().m_SteamID))
        {
            if (SteamApps.GetCurrentBetaName(out var beta, 100))
            {
                beta = beta.ToLower();
                if (!beta.Contains("test"))
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }


        // Holding left Shift and pressing right Shift toggles dev mode and shows an ON or OFF
        // popup that replaces any existing one. The popup goes on the gameplay canvas when
        // FScriptsHandler exists, otherwise on the first Canvas found.
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.RightShift))
        {
            isDevModeAllowed = !isDevModeAllowed;

            Transform canvasTransform;

            if (FScriptsHandler.Instance)
            {
                canvasTransform = FScriptsHandler.Instance.m_Canvas.transform;
            }
            else
            {
                canvasTransform = FindObjectOfType<Canvas>().transform;
            }

            if (isDevModeAllowed)
            {
                instance.ShowMessagePopup("Dev mode ON", canvasTransform, true);
            }
            else
            {
                instance.ShowMessagePopup("Dev mode OFF", canvasTransform, true);
            }
        }

        if (isDevModeAllowed == false)
        {
            return;
        }

        // Every key after this point changes profile data, so they need a selected profile; -1
        // means none is selected.
        if (_playerData.currentPlayerProfileIndex == -1)
        {
            return;
        }

        // EXP
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha1))
        {
            _playerData.AddSubPlayerExp(500f);
        }

        // Add Fish to quest
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha2))
        {
            _playerData.AddFishToQuest((FishSpecies)UnityEngine.Random.Range(0, 4), UnityEngine.Random.Range(0.2f, 3f));
        }

        // Fish to Fishnet
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha3))
        {
            FishSpecies fishSpecies = (FishSpecies)UnityEngine.Random.Range(0, 8);
            float weight = UnityEngine.Random.Range(0.2f, 2f);
            _playerData.AddFishToFishNet(FishSpecies.GrouperMalabar, weight, Instance.GetFishPrice((int)fishSpecies, weight));
            _playerData.AddFishToFishNet(FishSpecies.BaikalBlackGrayling, weight, Instance.GetFishPrice((int)fishSpecies, weight));
        }

        // QUEST POINTS
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha4))
        {
            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().QuestPoints += 50;
        }

        //CASH
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha5))
        {
            _playerData.AddSubPlayerCashValue(1000f);
        }

        // Clear Version File
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha0))
        {
            PlayerPrefs.DeleteKey("CHECK_VERSION_DATE");
        }

        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha6))
        {
            // Left Shift with 6 adds 30 percent of the rounded maximum experience; for a maximum
            // of 1000, that adds 300.
            float expPlus = (float)System.Math.Round(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMaxExp, 0);
            _playerData.AddSubPlayerExp(expPlus * 0.3f);
        }
    }
    #endregion

    #region Utilities
    /// <summary>
    /// Builds eight digits from four rounds, each taking two distinct values from 0 to 4 in random
    /// order, then parses them. For example, the pairs "31", "04", "12", "40" give 31041240. A
    /// leading 0 is lost in parsing, giving a seven-digit result, and the largest possible value,
    /// 43434343, fits in an int.
    /// </summary>
    public static int GetUniqueNumber()
    {
        string randomId = "";

        for (int j = 0; j < 4; j++)
        {
            int[] items = Enumerable.Range(0, 5).OrderBy(n => Guid.NewGuid())
                     .Take(2).ToArray();
            for (int i = 0; i < items.Length; i++)
            {
                {
                    randomId += items[i].ToString();
                }
            }
        }
        return System.Int32.Parse(randomId);
    }
    #endregion

    #region Game Assets Managment 
    /// <summary>
    /// Returns the first match by id. Rods, reels, lines and accessories count as 1 when present;
    /// leaders, floats, hooks, baits, feeders and weights return their stored amount. An unknown id
    /// or an item type without a case returns 0.
    /// </summary>
    public int GetGameItemAmount(ItemType itemType, int itemID)
    {
        switch (itemType)
        {
            case ItemType.Rod:
                for (int i = 0; i < gameRods.Length; ++i)
                {

                    if (gameRods[i].id == itemID)
                    {
                        return 1;
                    }
                }
                break;
            case ItemType.Reel:
                for (int i = 0; i < gameReels.Length; ++i)
                {

                    if (gameReels[i].id == itemID)
                    {
                        return 1;
                    }

                }
                break;
            case ItemType.Line:

                for (int i = 0; i < gameLines.Length; ++i)
                {
                    if (gameLines[i].id == itemID)
                    {
                        return 1;
                    }
                }
                break;
            case ItemType.Leader:

                for (int i = 0; i < gameLeaders.Length; ++i)
                {


                    if (gameLeaders[i].id == itemID)
                    {
                        return gameLeaders[i].amount;
                    }
                }
                break;
            case ItemType.Float:

                for (int i = 0; i < gameFloats.Length; ++i)
                {

                    if (gameFloats[i].id == itemID)
                    {
                        return gameFloats[i].amount;
                    }
                }
                break;
            case ItemType.Hook:
                for (int i = 0; i < gameHooks.Length; ++i)
                {

                    if (gameHooks[i].id == itemID)
                    {
                        return gameHooks[i].amount;
                    }
                }
                break;
            case ItemType.Bait:
                for (int i = 0; i < gameBaits.Length; ++i)
                {
                    if (gameBaits[i].id == itemID)
                    {
                        return gameBaits[i].amount;
                    }
                }
                break;
            case ItemType.Feeder:

                for (int i = 0; i < gameFeeders.Length; ++i)
                {

                    if (gameFeeders[i].id == itemID)
                    {
                        return gameFeeders[i].amount;
                    }
                }
                break;
            case ItemType.Weight:
                for (int i = 0; i < gameWeights.Length; ++i)
                {

                    if (gameWeights[i].id == itemID)
                    {
                        return gameWeights[i].amount;
                    }
                }
                break;
            case ItemType.Accesories:
                for (int i = 0; i < gameAccesories.Length; ++i)
                {

                    if (gameAccesories[i].id == itemID)
                    {
                        return 1;
                    }
                }
                break;
            default:
                break;
        }
        return 0;
    }

    /// <summary>
    /// Rods, reels, lines, floats and feeders use localized text when their language key is
    /// non-empty and fall back to the raw name. The other types delegate to the item's own GetName.
    /// When nothing matches, a fixed fallback string is returned rather than null, so callers
    /// always get text.
    /// </summary>
    public string GetGameItemName(ItemType itemType, int itemID)
    {
        switch (itemType)
        {
            case ItemType.Rod:
                for (int i = 0; i < gameRods.Length; ++i)
                {

                    if (gameRods[i].id == itemID)
                    {
                        if (gameRods[i].name_language_key != "")
                        {
                            return LanguageManager.Instance.GetText(gameRods[i].name_language_key);
                        }
                        return gameRods[i].name;
                    }
                }
                break;
            case ItemType.Reel:
                for (int i = 0; i < gameReels.Length; ++i)
                {

                    if (gameReels[i].id == itemID)
                    {
                        if (gameReels[i].name_language_key != "")
                        {
                            return LanguageManager.Instance.GetText(gameReels[i].name_language_key);
                        }

                        return gameReels[i].name;
                    }

                }
                break;
            case ItemType.Line:

                for (int i = 0; i < gameLines.Length; ++i)
                {
                    if (gameLines[i].id == itemID)
                    {

                        if (gameLines[i].name_language_key != "")
                        {
                            return LanguageManager.Instance.GetText(gameLines[i].name_language_key);
                        }

                        return gameLines[i].name;
                    }
                }
                break;
            case ItemType.Leader:

                for (int i = 0; i < gameLeaders.Length; ++i)
                {

                    if (gameLeaders[i].id == itemID)
                    {
                        return gameLeaders[i].GetName();
                    }

                }
                break;
            case ItemType.Float:

                for (int i = 0; i < gameFloats.Length; ++i)
                {

                    if (gameFloats[i].id == itemID)
                    {
                        if (gameFloats[i].name_language_key != "")
                        {
                            return LanguageManager.Instance.GetText(gameFloats[i].name_language_key);
                        }
                        return gameFloats[i].name;
                    }
                }
                break;
            case ItemType.Hook:
                for (int i = 0; i < gameHooks.Length; ++i)
                {

                    if (gameHooks[i].id == itemID)
                    {

                        return gameHooks[i].GetName();
                    }
                }
                break;
            case ItemType.Bait:
                for (int i = 0; i < gameBaits.Length; ++i)
                {

                    if (gameBaits[i].id == itemID)
                    {

                        return gameBaits[i].GetName();
                    }
                }
                break;
            case ItemType.Feeder:

                for (int i = 0; i < gameFeeders.Length; ++i)
                {

                    if (gameFeeders[i].id == itemID)
                    {
                        if (gameFeeders[i].name_language_key != "")
                        {
                            return LanguageManager.Instance.GetText(gameFeeders[i].name_language_key);
                        }

                        return gameFeeders[i].name;
                    }
                }
                break;
            case ItemType.Weight:
                for (int i = 0; i < gameWeights.Length; ++i)
                {

                    if (gameWeights[i].id == itemID)
                    {
                        return gameWeights[i].GetName();
                    }
                }
                break;
            case ItemType.Accesories:
                for (int i = 0; i < gameAccesories.Length; ++i)
                {

                    if (gameAccesories[i].id == itemID)
                    {
                        return gameAccesories[i].GetName();
                    }
                }
                break;
            default:
                break;
        }
        return "brak w funkcji GetGameItemName";
    }

    /// <summary>
    /// Returns the array position of the first item with this id in the catalogue for the given
    /// type, or -1 when no item matches or the type has no case.
    /// </summary>
    public int GetIndexByItemId(ItemType itemType, int itemID)
    {
        switch (itemType)
        {
            case ItemType.Rod:
                for (int i = 0; i < gameRods.Length; ++i)
                {

                    if (gameRods[i].id == itemID)
                    {
                        return i;
                    }
                }
                break;
            case ItemType.Reel:
                for (int i = 0; i < gameReels.Length; ++i)
                {

                    if (gameReels[i].id == itemID)
                    {
                        return i;
                    }

                }
                break;
            case ItemType.Line:

                for (int i = 0; i < gameLines.Length; ++i)
                {
                    if (gameLines[i].id == itemID)
                    {
                        return i;
                    }
                }
                break;
            case ItemType.Leader:

                for (int i = 0; i < gameLeaders.Length; ++i)
                {

                    if (gameLeaders[i].id == itemID)
                    {
                        return i;
                    }
                }
                break;
            case ItemType.Float:

                for (int i = 0; i < gameFloats.Length; ++i)
                {

                    if (gameFloats[i].id == itemID)
                    {
                        return i;
                    }
                }
                break;
            case ItemType.Hook:
                for (int i = 0; i < gameHooks.Length; ++i)
                {

                    if (gameHooks[i].id == itemID)
                    {
                        return i;
                    }
                }
                break;
            case ItemType.Bait:
                for (int i = 0; i < gameBaits.Length; ++i)
                {

                    if (gameBaits[i].id == itemID)
                    {
                        return i;
                    }
                }
                break;
            case ItemType.Feeder:

                for (int i = 0; i < gameFeeders.Length; ++i)
                {

                    if (gameFeeders[i].id == itemID)
                    {
                        return i;
                    }
                }
                break;
            case ItemType.Weight:
                for (int i = 0; i < gameWeights.Length; ++i)
                {

                    if (gameWeights[i].id == itemID)
                    {
                        return i;
                    }
                }
                break;
            case ItemType.Accesories:
                for (int i = 0; i < gameAccesories.Length; ++i)
                {

                    if (gameAccesories[i].id == itemID)
                    {
                        return i;
                    }
                }
                break;
            default:
                break;
        }

        return -1;
    }

    #endregion

    private bool isGamePauzed;

    /// <summary>
    /// Works as a toggle and does nothing while an additive scene is loaded. Pausing needs gameplay
    /// scripts present and multiplayer to allow pausing; it freezes time and calls
    /// SetMouseCurrsor(true). Resuming needs only the gameplay scripts; it restores time, and calls
    /// SetMouseCurrsor(false) only when no fish catch panel is set, so the catch panel keeps its
    /// cursor state.
    /// </summary>
    public void PauseGame()
    {
        if (addectiveSceneLoaded != "none")
        {
            return;
        }

        if (isGamePauzed == false)
        {
            if (FScriptsHandler.Instance != null && MultiplayerManager.Instance.CanGameBePaused)
            {
                SetMouseCurrsor(true);
                Time.timeScale = 0f;
                isGamePauzed = true;
            }
        }
        else
        {
            if (FScriptsHandler.Instance != null)
            {
                if (!fishCatchPanel)
                {
                    SetMouseCurrsor(false);
                }
                Time.timeScale = 1f;
                isGamePauzed = false;
            }

        }
        Debug.Log("Pause game " + isGamePauzed.ToString());
    }

    //EscapeMenu
    private void CheckSceneExit()
    {
        //If players use mini maps to exit 
        if (addectiveSceneLoaded != "none")
        {
            return;
        }

        if (FScriptsHandler.Instance == null)
        {
            return;
        }

        if (SRDebug.Instance.IsDebugPanelVisible)
        {
            return;
        }

        if (FishEntity.CurrentFishInFight)
        {
            return;
        }

        // If the exit request is deferred by queued message boxes, an open quick menu or an open
        // chat, the exit flags stay set, so the escape menu opens on a later frame once these
        // clear. The flags are reset only after the menu scene load is started.
        if (InputManager.isExit || InputManager.isExitByMenu)
        {
            if (Instance.messageBoxStack.Count == 0)
            {
                if (Singleton<QuickMenu>.Instance.transform.GetChild(0).gameObject.activeSelf)
                {
                    return;
                }

                ChatManager chatManager = Singleton<ChatManager>.Instance;
                if (chatManager && chatManager.IsChatOpen)
                {
                    return;
                }

                Instance.LoadAddectiveScene("EscapeMenu");
                InputManager.isExit = false;
                InputManager.isExitByMenu = false;
            }
        }
    }
    #region Tools
    [HideInInspector]
    public FishCatchPanel fishCatchPanel;
    /// <summary>
    /// Null means no cursor state has been recorded yet, which a plain bool could not express.
    /// </summary>
    private System.Nullable<bool> lastCursorStatus = null;
    #endregion
}

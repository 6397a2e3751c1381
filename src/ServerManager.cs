/*
 * Connects the game to a Socket.IO server through one MonoBehaviour that persists across scene
 * loads. Start registers a listener for each server reply, connects, and schedules a player-data
 * upload every minute; Update polls the server clock about once a second. Outgoing requests are
 * built from the current save profile and Steam ID into small payload classes. These are
 * serialized with JsonUtility and sent through EmitWithID, which stamps a rolling event counter on
 * each one. Replies are parsed back into those classes and merged into TournamentManager lists or
 * handed to a RankingManager in the scene. While apiTestRunning is set, most listeners send their
 * payloads to a diagnostic coroutine instead, which runs one stage of requests and records the
 * replies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

using UnityEngine.SceneManagement;

using Firesplash.UnityAssets.SocketIO;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

using TMPro;

using I2.Loc;

public class ServerManager : MonoBehaviour
{
    public string serverVersion;
    /// <summary>
    /// Firesplash wrapper; its Instance property provides On, Emit, Connect and IsConnected, and
    /// the API test pings the host taken from socketIOAddress.
    /// </summary>
    public SocketIOCommunicator socket;
    /// <summary>
    /// FormerlySerializedAs keeps inspector references that were saved under the field name
    /// UserData; DisplayName is sent as PLAYER_NAME by UpdatePlayerData.
    /// </summary>
    [FormerlySerializedAs("UserData")]
    public HeathenEngineering.SteamApi.Foundation.SteamUserData userData;



    /// <summary>
    /// The first ServerManager to run Awake claims this slot and any later copy destroys its own
    /// GameObject, so other code reaches the surviving object through Instance across scene loads.
    /// </summary>
    private static ServerManager instance;
    public static ServerManager Instance
    {
        get {
            return instance;
        }
    }


    /// <summary>
    /// Value returned by GetServerTime; RepeatTime refreshes it each second, either from the last
    /// server reply or from the local Unix clock in seconds.
    /// </summary>
    public long serverTime;

    /// <summary>
    /// Set when the first server time reply arrives; nothing in this class clears it again.
    /// </summary>
    public bool isServerTimeUpdated;

    /// <summary>
    /// Holds the last raw time from the server; RepeatTime copies it into serverTime on the next
    /// tick, so serverTime lags each reply by up to one poll.
    /// </summary>
    long serverTimeOnStart;

    /// <summary>
    /// DontDestroyOnLoad runs before the duplicate check, but a duplicate's GameObject is then
    /// passed to Destroy, which removes it at the end of the frame, so only the first instance
    /// keeps running.
    /// </summary>
    void Awake(){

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

    ChatManager chatManager;

    #region Start Update

    /// <summary>
    /// Set to true whenever a participants list arrives and never reset in this class, so a caller
    /// that wants to detect the next reply has to clear it first.
    /// </summary>
    public bool getParticipantReady;

    /// <summary>
    /// Static, so the ban state survives scene changes and is readable without the instance;
    /// OnGetBannedPlayer rewrites it on every ban reply.
    /// </summary>
    public static bool isBanned;

    /// <summary>
    /// Listeners are registered before Connect so that no early event is missed. The ones that
    /// check apiTestRunning pass their payloads to TestServerResponse while a test runs, so their
    /// normal handlers do not update any state during a test.
    /// </summary>
    public void Start(){

        socket.Instance.On("ON_GET_REWARDS_OWN", (string payload) => {
            if (!apiTestRunning) OnGetOwnRewards(payload);
            else TestServerResponse("ON_GET_REWARDS_OWN", payload);
        });

        socket.Instance.On("ON_GET_RANKING_OWN", (string payload) => {
            if (!apiTestRunning) OnGetOwnRanking(payload);
            else TestServerResponse("ON_GET_RANKING_OWN", payload);
        });

        socket.Instance.On("ON_GET_RANKING_PLAYERS", (string payload) => {
            if (!apiTestRunning) OnGetPlayersRanking(payload);
            else TestServerResponse("ON_GET_RANKING_PLAYERS", payload);
        });

        socket.Instance.On("ON_GET_RANKING_LOCATION_OWN", (string payload) => {
            if (!apiTestRunning) OnGetOwnRankingLocation(payload);
            else TestServerResponse("ON_GET_RANKING_LOCATION_OWN", payload);
        });

        socket.Instance.On("ON_GET_RANKING_LOCATION_PLAYERS", (string payload) => {
            if (!apiTestRunning) OnGetPlayersRankingLocation(payload);
            else TestServerResponse("ON_GET_RANKING_LOCATION_PLAYERS", payload);
        });


        // Server time replies are also diverted during a test, which is why
        // WaitForResponseOrTimeout can be told to skip them while it waits for another answer.
        socket.Instance.On("ON_GET_SERVER_TIME", (string payload) => {
            if (!apiTestRunning) OnGetServerTime(payload);
            else TestServerResponse("ON_GET_SERVER_TIME", payload);
        });

        // Fires on every connect, including reconnects; PlayerReconnect decides from the stored
        // chat room data whether to rejoin.
        socket.Instance.On("CONNECT", (string payload) => {

            Debug.Log("Po³¹czono z serwerem UFS2_server");

            PlayerReconnect();
        });


        socket.Instance.On("ON_GET_TOURNAMENTS", (string payload) => {
            if (!apiTestRunning) OnGetTournaments(payload);
            else TestServerResponse("ON_GET_TOURNAMENTS", payload);
        });
        // The participant, join, create, delete and ban listeners skip the test check, so they
        // keep updating TournamentManager and isBanned even while an API test runs.
        socket.Instance.On("ON_GET_TOURNAMENT_PARTICIPANTS", (string payload) => {
            OnGetTournamentParticipants(payload);
        });

        socket.Instance.On("ON_JOIN_TOURNAMENT_FAILED", (string payload) => {
            OnJoinTournamentFailed(payload);
        });

        socket.Instance.On("ON_JOIN_TOURNAMENT_SUCCESS", (string payload) => {
            OnJoinTournamentSuccess(payload);
        });

        socket.Instance.On("ON_GET_TOURNAMENT_JOINED_IDS", (string payload) => {
            if (!apiTestRunning) OnGetTournamentJoinedIds(payload);
            else TestServerResponse("ON_GET_TOURNAMENT_JOINED_IDS", payload);
        });

        socket.Instance.On("ON_CREATE_TOURNAMENT", (string payload) => {
            OnCreateTournament(payload);
        });

        socket.Instance.On("ON_GET_TOURNAMENT_INVITES", (string payload) => {
            if (!apiTestRunning) OnGetTournamentInvites(payload);
            else TestServerResponse("ON_GET_TOURNAMENT_INVITES", payload);
        });

        socket.Instance.On("ON_GET_DELETE_TOURNAMENT", (string payload) => {
            OnGetTournamentDeleteByPlayer();
        });

        socket.Instance.On("ON_GET_BANNED", (string payload) => {
            OnGetBannedPlayer(payload);
        });


        // Connect is called only after every listener above is in place.
        socket.Instance.Connect();

        // The first upload runs after 60 seconds and then every 60 seconds; InvokeRepeating calls
        // the method by name, so the string must match UpdatePlayerData exactly.
        InvokeRepeating("UpdatePlayerData", 60, 60);
    }

    // Update is called once per frame
    void Update()
    {

        // unscaledDeltaTime keeps the poll running while Time.timeScale is 0, and MoveTowards
        // stops the countdown at 0 instead of letting it go negative.
        getTimeTimer = Mathf.MoveTowards(getTimeTimer, 0, Time.unscaledDeltaTime);

        if (getTimeTimer <= 0)
        {
            RepeatTime();
            getTimeTimer = 1;
        }

        // Runs every frame but does nothing once the first player upload has succeeded.
        FirstPlayerUpdate();

    }

    /// <summary>
    /// Seconds until the next time poll; it starts at 1, so the first poll comes about one second
    /// after the object starts.
    /// </summary>
    float getTimeTimer = 1;

    /// <summary>
    /// When connected, it asks the server for a new time and publishes the value from the previous
    /// reply. When disconnected, it falls back to the local clock so that serverTime keeps moving
    /// offline.
    /// </summary>
    private void RepeatTime()
    {
        if (socket.Instance.IsConnected())
        {
            socket.Instance.Emit("GET_TIME_FROM_SERVER");
            // Copies the last received value, which stays at the field default of 0 until the
            // first ON_GET_SERVER_TIME reply arrives.
            serverTime = serverTimeOnStart;
        }
        else
        {         
            // Converting the local DateTime to DateTimeOffset applies the local offset, so
            // ToUnixTimeSeconds yields epoch seconds in UTC.
            long unixTime = ((DateTimeOffset)DateTime.Now).ToUnixTimeSeconds();
            serverTime = unixTime;
        }
    }
    /// <summary>
    /// Reads the time property as text and parses it as a long; a missing key or non-numeric text
    /// throws here and leaves the previous value in place.
    /// </summary>
    public void OnGetServerTime(String data)
    {
        long milliseconds = long.Parse(JObject.Parse(data)["time"].ToString());
        serverTimeOnStart = milliseconds;
        isServerTimeUpdated = true;
    }
    public long GetServerTime()
    {
        return serverTime;
    }
    private bool isFirstUpdate;
    /// <summary>
    /// Sends the first player upload as soon as Steam and the socket are both ready, rather than
    /// waiting 60 seconds for InvokeRepeating; once isFirstUpdate is set it does nothing.
    /// </summary>
    private void FirstPlayerUpdate()
    {
        if (!SteamManager.Initialized) return;
        if (!socket.Instance.IsConnected()) return;
        if (!isFirstUpdate)
        {
            
            UpdatePlayerData();
        }
    }
    /// <summary>
    /// Uploads a snapshot of the current profile. It returns silently while Steam is not
    /// initialized, the socket is down or no profile is selected.
    /// </summary>
    public void UpdatePlayerData()
    {

        if (!SteamManager.Initialized) return;
        if (!socket.Instance.IsConnected()) return;
        // -1 means no profile is selected; returning here also leaves isFirstUpdate false, so
        // FirstPlayerUpdate tries again on the next frame.
        if(GameManager.Instance._playerData.currentPlayerProfileIndex == -1) return;

        // COUNTRY carries the enum name of Application.systemLanguage, for example English, rather
        // than a region.
        PlayerData playerDataServer = new PlayerData
        {
            PROFILE_INDEX = GameManager.Instance._playerData.currentPlayerProfileIndex,
            PLAYER_ID = Steamworks.SteamUser.GetSteamID().m_SteamID.ToString(),
            PLAYER_NAME = userData.DisplayName,
            PLAYER_PROFILE_NAME = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerName,
            GAME_VERSION = Application.version,
            PLAYER_LEVEL = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLevel,
            COUNTRY = Application.systemLanguage.ToString(),
            PLAYER_CASH = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerCash,
            TOTAL_FISH = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TotalFish,
            TOTAL_FISH_WEIGHT = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TotalFishWeight,
        };

        string JSonPlayerData = JsonUtility.ToJson(playerDataServer);

        EmitWithID("UPDATE_PLAYER_DATA", JSonPlayerData);
        // Set only after a real emit, so the early returns above keep FirstPlayerUpdate retrying.
        isFirstUpdate = true;

    }
    /// <summary>
    /// Only the exact text yes sets the flag; any other value, including a different casing, clears
    /// it.
    /// </summary>
    void OnGetBannedPlayer(String data)
    {
        if(JObject.Parse(data)["isBanned"].ToString() == "yes")
        {
            isBanned = true;
        }
        else
        {
            isBanned = false;
        }

        Debug.Log("isBanned: " + isBanned);
    }


    /// <summary>
    /// Reused for every AddFishToRankings call; each field is overwritten before sending, so
    /// nothing carries over from one catch to the next.
    /// </summary>
    RankingFishData rankingFishData = new RankingFishData();

    /// <summary>
    /// Builds a ranking entry from the current profile and the caught fish and sends it as
    /// ADD_FISH_TO_RANKINGS.
    /// </summary>
    public void AddFishToRankings(GameManager.FishSpecies fishSpecies, float fishWeight, int points, int mapId)
    {
        int _currentPlayerProfileIndex = GameManager.Instance._playerData.currentPlayerProfileIndex;
        rankingFishData.PLAYER_ID = Steamworks.SteamUser.GetSteamID().m_SteamID.ToString();
        rankingFishData.PLAYER_NAME = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerName;
        rankingFishData.PROFILE_INDEX = _currentPlayerProfileIndex;
        rankingFishData.GAME_MODE = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().GameMode.ToString();     
        // FISH_ID is the enum's underlying integer, so reordering GameManager.FishSpecies changes
        // the ids that are sent.
        rankingFishData.FISH_ID = (int)fishSpecies;
        rankingFishData.FISH_WEIGHT = fishWeight;
        rankingFishData.POINTS = points;
        rankingFishData.MAP_ID = mapId;

        string JSonRankingFishData = JsonUtility.ToJson(rankingFishData);
        EmitWithID("ADD_FISH_TO_RANKINGS", JSonRankingFishData);
    }

    /// <summary>
    /// Reused request body for GetRankingPlayers; from, to and GAME_MODE are all overwritten on
    /// each call.
    /// </summary>
    GetRankingsData getRankingsData = new GetRankingsData();

    /// <summary>
    /// Requests ranking rows between from and to for the current save's game mode; the answer
    /// arrives in OnGetPlayersRanking.
    /// </summary>
    public void GetRankingPlayers(int from, int to)
    {
        int _currentPlayerProfileIndex = GameManager.Instance._playerData.currentPlayerProfileIndex;

        getRankingsData.from = from;
        getRankingsData.to = to;
        getRankingsData.GAME_MODE = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().GameMode.ToString();

        string JSongetRankingsData = JsonUtility.ToJson(getRankingsData);
        EmitWithID("GET_RANKINGS_PLAYERS", JSongetRankingsData);
    }
    /// <summary>
    /// Requests the current Steam account's position for the active profile and game mode; the
    /// answer arrives as ON_GET_RANKING_OWN.
    /// </summary>
    public void GetOwnRankingPosition()
    {
        int _currentPlayerProfileIndex = GameManager.Instance._playerData.currentPlayerProfileIndex;

        RankingOwnData rankingOwnData = new RankingOwnData
        {
            PLAYER_ID = Steamworks.SteamUser.GetSteamID().m_SteamID.ToString(),
            PROFILE_INDEX = _currentPlayerProfileIndex,
            GAME_MODE = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().GameMode.ToString(),
          
        };

        string JRankingOwnData = JsonUtility.ToJson(rankingOwnData);

        EmitWithID("GET_RANKINGS_OWN", JRankingOwnData);
    }

    /// <summary>
    /// Refilled on every players-ranking reply; RankingManager receives this same list object, so
    /// later refills change the list it was given.
    /// </summary>
    public List<RankingPlayersData> rankingPlayersData;
    void OnGetPlayersRanking(String data)
    {
        // The reply is turned into an array of rows by passing it through JsonHelper.fixJson and
        // then JsonHelper.FromJson.
        RankingPlayersData[] ranking = JsonHelper.FromJson<RankingPlayersData>(JsonHelper.fixJson(data));
        rankingPlayersData.Clear();

        rankingPlayersData.AddRange(ranking);

        // A RankingManager must be loaded when the reply arrives, because FindObjectOfType returns
        // null otherwise and this call then throws.
        FindObjectOfType<RankingManager>().ShowRankingData(rankingPlayersData);
    }
    public GetRankingOwnData rankingOwnData = new GetRankingOwnData();
    void OnGetOwnRanking(String data)
    {

        // JsonUtility.FromJson creates a new object, so fields missing from the payload take their
        // defaults instead of keeping old values.
        rankingOwnData = JsonUtility.FromJson<GetRankingOwnData>(data);

        FindObjectOfType<RankingManager>().ShowOwnRankingData(rankingOwnData);
    }

    public List<RankingPlayersLocationData> rankingPlayersLocationData;
    /// <summary>
    /// Reused request body for GetRankingPlayersLocation; every field is rewritten on each call.
    /// </summary>
    GetRankingsLocationData getRankingsLocationData = new GetRankingsLocationData();

    /// <summary>
    /// Same as GetRankingPlayers, restricted to one location; the answer arrives in
    /// OnGetPlayersRankingLocation.
    /// </summary>
    public void GetRankingPlayersLocation(int from, int to, int locationID)
    {
        int _currentPlayerProfileIndex = GameManager.Instance._playerData.currentPlayerProfileIndex;

        getRankingsLocationData.from = from;
        getRankingsLocationData.to = to;
        getRankingsLocationData.locationID = locationID;
        getRankingsLocationData.GAME_MODE = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().GameMode.ToString();
        

        string JSongetRankingsLocationData = JsonUtility.ToJson(getRankingsLocationData);
        EmitWithID("GET_RANKINGS_LOCATION_PLAYERS", JSongetRankingsLocationData);
    }
    /// <summary>
    /// Own ranking position within one location for the current profile and game mode.
    /// </summary>
    public void GetOwnRankingPositionLocation(int locationID)
    {
        int _currentPlayerProfileIndex = GameManager.Instance._playerData.currentPlayerProfileIndex;

        RankingOwnLocationData rankingOwnLocationData = new RankingOwnLocationData
        {
            PLAYER_ID = Steamworks.SteamUser.GetSteamID().m_SteamID.ToString(),
            PROFILE_INDEX = _currentPlayerProfileIndex,
            GAME_MODE = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().GameMode.ToString(),
            locationID = locationID,
        };

        string JRankingOwnLocationData = JsonUtility.ToJson(rankingOwnLocationData);
        EmitWithID("GET_RANKINGS_LOCATION_OWN", JRankingOwnLocationData);
    }
    /// <summary>
    /// Clears and refills rankingPlayersLocationData from the reply, then passes the same list to
    /// RankingManager.
    /// </summary>
    void OnGetPlayersRankingLocation(String data)
    {
        RankingPlayersLocationData[] rankingLocation = JsonHelper.FromJson<RankingPlayersLocationData>(JsonHelper.fixJson(data));
        rankingPlayersLocationData.Clear();

        rankingPlayersLocationData.AddRange(rankingLocation);

        FindObjectOfType<RankingManager>().ShowRankingLocationData(rankingPlayersLocationData);  
    }
    public GetRankingOwnLocationData rankingOwnLocationData = new GetRankingOwnLocationData();
    /// <summary>
    /// Replaces the stored own-location result and passes it to RankingManager, which must be
    /// loaded.
    /// </summary>
    void OnGetOwnRankingLocation(String data)
    {
        rankingOwnLocationData = JsonUtility.FromJson<GetRankingOwnLocationData>(data);

        FindObjectOfType<RankingManager>().ShowOwnRankingLocationData(rankingOwnLocationData);
        
    }

    PlayerChatData playerChatData = new PlayerChatData();
    /// <summary>
    /// Chat room record; PlayerReconnect reads its ID, and ChatDisconnect resets ID, LOCATION_ID
    /// and PLAYERS.
    /// </summary>
    public GetPlayerChatRoomData getPlayerChatRoomData = new GetPlayerChatRoomData();

    /// <summary>
    /// Random.Range with integer bounds excludes the upper bound, so the generated ids run from
    /// 100000 to 9999998.
    /// </summary>
    void TestAddPlayerChat()
    {
        int _currentPlayerProfileIndex = GameManager.Instance._playerData.currentPlayerProfileIndex;


        playerChatData.PLAYER_ID = UnityEngine.Random.Range(100000, 9999999).ToString();
        playerChatData.PLAYER_NAME = "Gracz_" + playerChatData.PLAYER_ID;
        playerChatData.COUNTRY = LocalizationManager.CurrentLanguageCode;
        playerChatData.LOCATION_ID = "0";
    }

    void PlayerReconnect()
    {
        if (getPlayerChatRoomData.ID != "" && playerChatData.LOCATION_ID != "-1")
        {
            ReJoinToChat();
        }
    }
    /// <summary>
    /// Stores the given ChatManager and overwrites playerChatData with the Steam id, the profile
    /// name, the current I2 language code and the passed location id.
    /// </summary>
    public void JoinToChat(string locationId, ChatManager currentChat)
    {
        chatManager = currentChat;

        int _currentPlayerProfileIndex = GameManager.Instance._playerData.currentPlayerProfileIndex;

        playerChatData.PLAYER_ID = Steamworks.SteamUser.GetSteamID().m_SteamID.ToString();
        playerChatData.PLAYER_NAME = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerName;
        playerChatData.COUNTRY = LocalizationManager.CurrentLanguageCode;
        playerChatData.LOCATION_ID = locationId;
    }

    void ReJoinToChat()
    {

        int _currentPlayerProfileIndex = GameManager.Instance._playerData.currentPlayerProfileIndex;

        ReconnectPlayerData reconnectPlayerData = new ReconnectPlayerData();
        reconnectPlayerData.PLAYER_ID = Steamworks.SteamUser.GetSteamID().m_SteamID.ToString();
        reconnectPlayerData.PLAYER_NAME = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerName;
        reconnectPlayerData.ROOM_ID = getPlayerChatRoomData.ID;
        reconnectPlayerData.LOCATION_ID = getPlayerChatRoomData.LOCATION_ID;
    }

    public void SendChatMessage(string message, string country)
    {
        int _currentPlayerProfileIndex = GameManager.Instance._playerData.currentPlayerProfileIndex;

        Message emitMessage = new Message();
        emitMessage.PLAYER_ID = Steamworks.SteamUser.GetSteamID().m_SteamID.ToString();
        emitMessage.PLAYER_NAME = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerName;
        emitMessage.COUNTRY = country;
        emitMessage.MESSAGE = message;
    }
    public void OnGetMessage(String data)
    {

        Message playerChatMessage = new Message();

        playerChatMessage = JsonUtility.FromJson<Message>(data);

        Debug.Log("data: " + data + " playerChatMessage:" + playerChatMessage.PLAYER_NAME);
    }



    /// <summary>
    /// Replaces the whole room record, which is the state PlayerReconnect checks on the next
    /// connect.
    /// </summary>
    void OnGetChatJoinToRoom(String data)
    {
        getPlayerChatRoomData = JsonUtility.FromJson<GetPlayerChatRoomData>(data);
     
    }


    void OnGetPlayerJoinToRoom(String data)
    {
        Message playerChatMessage = new Message();
        playerChatMessage = JsonUtility.FromJson<Message>(data);

        Debug.Log("data: " + data + " playerChatMessage:" + playerChatMessage.PLAYER_NAME);

    }


    void OnLeavePlayerFromRoom(String data)
    {
        Message playerChatMessage = new Message();
        playerChatMessage = JsonUtility.FromJson<Message>(data);

        Debug.Log("Gracz wyszed³ z pokoju data: " + data + " playerChatMessage:" + playerChatMessage.PLAYER_NAME);
    }

    void OnGetFishMessage(String data)
    {
        FishMessage fishMessage = new FishMessage();
        fishMessage = JsonUtility.FromJson<FishMessage>(data);

        Debug.Log("Gracz zlapal rybe: " + fishMessage.FISH_ID + " weight: " + fishMessage.FISH_WEIGHT);
    }

    /// <summary>
    /// Resets the room record so that the room test in PlayerReconnect is no longer met after an
    /// explicit disconnect; -1 marks no location.
    /// </summary>
    public void ChatDisconnect()
    {
        getPlayerChatRoomData.ID = "";
        getPlayerChatRoomData.LOCATION_ID = "-1";
        getPlayerChatRoomData.PLAYERS = "";
    }

    /// <summary>
    /// Replaces rewardsOwnData with the rows in the reply; an empty array leaves the list empty.
    /// </summary>
    void OnGetOwnRewards(String data)
    {
        GetRewardOwnData[] getRewardOwnData = JsonHelper.FromJson<GetRewardOwnData>(JsonHelper.fixJson(data));
        rewardsOwnData.Clear();

        rewardsOwnData.AddRange(getRewardOwnData);
    }
    public List<GetRewardOwnData> rewardsOwnData;


    /// <summary>
    /// Requests rewards for the current Steam account and profile; the answer arrives as
    /// ON_GET_REWARDS_OWN.
    /// </summary>
    public void GetOwnRewards()
    {
        int _currentPlayerProfileIndex = GameManager.Instance._playerData.currentPlayerProfileIndex;

        RewardOwnData rewardOwnData = new RewardOwnData
        {
            PLAYER_ID = Steamworks.SteamUser.GetSteamID().m_SteamID.ToString(),
            PLAYER_NAME = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerName,
            PROFILE_INDEX = _currentPlayerProfileIndex,

        };

        string JrewardOwnData = JsonUtility.ToJson(rewardOwnData);

        EmitWithID("GET_REWARDS_OWN", JrewardOwnData);

    }

    #endregion

    #region Tournament

    /// <summary>
    /// Sent with socket.Instance.Emit directly, so the request has no payload and no SOC_EV_ID,
    /// unlike requests that go through EmitWithID.
    /// </summary>
    public void GetAllTournaments()
    {
        socket.Instance.Emit("GET_TOURNAMENTS");
    }

    /// <summary>
    /// The payload is the bare id as text, which EmitWithID cannot parse as an object, so it is
    /// sent without SOC_EV_ID.
    /// </summary>
    public void GetTournament(int tournamentId)
    {
        Debug.Log("Get tournament emit");
        EmitWithID("GET_TOURNAMENT", tournamentId.ToString());
    }

    /// <summary>
    /// Reconciles TournamentManager.tournaments with the server list in three passes: it updates
    /// entries whose id matches, appends unmatched rows, then drops local entries that are missing
    /// from the payload. An empty payload therefore empties the local list.
    /// </summary>
    void OnGetTournaments(string data)
    {
        TournamentData[] tournamentData = JsonHelper.FromJson<TournamentData>(JsonHelper.fixJson(data));

        for (int i = 0; i < tournamentData.Length; i++)
        {
            // Despite its name, this flag becomes true when a local tournament with the same id
            // already exists. Only the timing fields of such an entry are refreshed, so its name,
            // rules and creator stay as first received.
            bool isTournamentNew = false;
            for (int j = 0; j < TournamentManager.Instance.tournaments.Count; j++)
            {
                if (TournamentManager.Instance.tournaments[j].id == tournamentData[i].ID)
                {
                    TournamentManager.Instance.tournaments[j].timeToEnd = tournamentData[i].TIME_TO_END_S;
                    // Minutes left, truncated toward zero. With TIME_START 1000, DURATION 30 and
                    // serverTime 1300, (1000 + 1800 - 1300) / 60 = 25. After the end the value
                    // turns negative, for example -90 / 60 = -1.
                    TournamentManager.Instance.tournaments[j].timeLeft = (int)((tournamentData[i].TIME_START + tournamentData[i].DURATION * 60 - serverTime) / 60);
                    TournamentManager.Instance.tournaments[j].timeStart = tournamentData[i].TIME_START;
                    TournamentManager.Instance.tournaments[j].timeCreate = tournamentData[i].TIME_CREATE_S;
                    isTournamentNew = true;
                }
            }
           
            if (!isTournamentNew)
            {
                TournamentManager.CTournament tournament = new TournamentManager.CTournament();
                tournament.id = tournamentData[i].ID;
                tournament.tournamentName = tournamentData[i].NAME;
                // Enum.Parse throws ArgumentException for a name that matches no member, which
                // stops the rest of this handler, including the pruning pass.
                tournament.tournamentType = (TournamentManager.TournamentContentType)Enum.Parse(typeof(TournamentManager.TournamentContentType), tournamentData[i].TYPE);
                tournament.type = (TournamentManager.TournamentType)Enum.Parse(typeof(TournamentManager.TournamentType), tournamentData[i].VISABLE_TYPE);
                tournament.tournamentTask = (TournamentManager.CTournament.TournamentTask)Enum.Parse(typeof(TournamentManager.CTournament.TournamentTask), tournamentData[i].TASK);
                tournament.tournamentMethod = (TournamentManager.CTournament.TournamentMethod)Enum.Parse(typeof(TournamentManager.CTournament.TournamentMethod), tournamentData[i].METHOD);
                tournament.mapId = tournamentData[i].MAP_ID;
                tournament.duration = tournamentData[i].DURATION;
                tournament.participantMaximum = tournamentData[i].PARTICIPANTS_MAX;
                tournament.entryFee = tournamentData[i].ENTRY_FEE;
                // The level bounds are packed as x = minimum and y = maximum; CreateTournament
                // reads them back with int casts.
                tournament.levelRange = new Vector2(tournamentData[i].LEVEL_MIN, tournamentData[i].LEVEL_MAX);
                tournament.timeStart = tournamentData[i].TIME_START;
                tournament.creatorPlayerId = tournamentData[i].CREATOR_PLAYER_ID;
                tournament.creatorPlayerName = tournamentData[i].CREATOR_PLAYER_NAME;
                tournament.creatorProfileIndex = tournamentData[i].CREATOR_PROFILE_INDEX;
                tournament.timeLeft = (int)((tournament.timeStart + tournament.duration * 60 - serverTime) / 60);
               
                tournament.timeToEnd = tournamentData[i].TIME_TO_END_S;
                tournament.timeCreate = tournamentData[i].TIME_CREATE_S;
                TournamentManager.Instance.tournaments.Add(tournament);
            }
        }
        // Removing element j shifts the next element into slot j, so j-- makes the loop check that
        // slot again. For a local list [A, B, C] and a payload [A, C], B is removed and C, now at
        // index 1, is still checked.
        for (int j = 0; j < TournamentManager.Instance.tournaments.Count; j++)
        {
            bool isTournamentExist = false;
            for (int i = 0; i < tournamentData.Length; i++)
            {
                if (TournamentManager.Instance.tournaments[j].id == tournamentData[i].ID)
                {
                    isTournamentExist = true;
                }
            }
            if(!isTournamentExist)
            {
                TournamentManager.Instance.tournaments.Remove(TournamentManager.Instance.tournaments[j]);
                j--;
            }
        }

        Debug.Log("Odebrano liste turniejów z serwera: " + tournamentData.Length);
    }

    public void GetTournamentParticipants(int tournamentId)
    {
        EmitWithID("GET_TOURNAMENT_PARTICIPANTS", tournamentId.ToString());
    }

    /// <summary>
    /// Merges participants into tournaments already known locally. Rows whose TOURNAMENT_ID matches
    /// no local tournament are dropped, and existing participants are only updated or appended,
    /// never removed.
    /// </summary>
    void OnGetTournamentParticipants(string data)
    {
        // Raised before parsing, so it is already true even if the parse below throws.
        getParticipantReady = true;
        TournamentParticipantsData[] tournamentData = JsonHelper.FromJson<TournamentParticipantsData>(JsonHelper.fixJson(data));
        Debug.Log("Odebrano liste uczestników turniejów z serwera: " + tournamentData.Length);

        for (int i = 0; i < tournamentData.Length; i++)
        {
            for (int j = 0; j < TournamentManager.Instance.tournaments.Count; j++)
            {
                if (TournamentManager.Instance.tournaments[j].id == tournamentData[i].TOURNAMENT_ID)
                {
                    // True here means a participant with the same player id and profile index is
                    // already listed; their stats are overwritten, while playerName keeps its
                    // first value.
                    bool isParticipantNew = false;
                    for (int k = 0; k < TournamentManager.Instance.tournaments[j].tournamentParticipants.Count; k++)
                    {
                        if (TournamentManager.Instance.tournaments[j].tournamentParticipants[k].playerId == tournamentData[i].PLAYER_ID && TournamentManager.Instance.tournaments[j].tournamentParticipants[k].profile_index == tournamentData[i].PROFILE_INDEX)
                        {
                            TournamentManager.Instance.tournaments[j].tournamentParticipants[k].player_level = tournamentData[i].PLAYER_LEVEL;

                            TournamentManager.Instance.tournaments[j].tournamentParticipants[k].tournaments_won = tournamentData[i].TOURNAMENTS_WON;
                            TournamentManager.Instance.tournaments[j].tournamentParticipants[k].rankings_points = tournamentData[i].RANKING_POINTS;
                            TournamentManager.Instance.tournaments[j].tournamentParticipants[k].value = tournamentData[i].VALUE;
                            TournamentManager.Instance.tournaments[j].tournamentParticipants[k].bestFishId = tournamentData[i].BEST_FISH_ID;
                            TournamentManager.Instance.tournaments[j].tournamentParticipants[k].status= tournamentData[i].STATUS;
                            TournamentManager.Instance.tournaments[j].tournamentParticipants[k].joined_timeleft = tournamentData[i].JOINED_TIMELEFT;
                            isParticipantNew = true;
                        }
                    }
                    if (!isParticipantNew)
                    {
                        TournamentManager.CTournament.TournamentParticipant tournamentParticipants = new TournamentManager.CTournament.TournamentParticipant();
                        tournamentParticipants.playerId = tournamentData[i].PLAYER_ID;
                        tournamentParticipants.playerName = tournamentData[i].PLAYER_NAME;
                        tournamentParticipants.profile_index = tournamentData[i].PROFILE_INDEX;
                        tournamentParticipants.player_level = tournamentData[i].PLAYER_LEVEL;
                        tournamentParticipants.tournaments_won = tournamentData[i].TOURNAMENTS_WON;
                        tournamentParticipants.rankings_points = tournamentData[i].RANKING_POINTS;
                        tournamentParticipants.bestFishId = tournamentData[i].BEST_FISH_ID;
                        tournamentParticipants.value = tournamentData[i].VALUE;
                        tournamentParticipants.status = tournamentData[i].STATUS;
                        tournamentParticipants.joined_timeleft = tournamentData[i].JOINED_TIMELEFT;

                        TournamentManager.Instance.tournaments[j].tournamentParticipants.Add(tournamentParticipants);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends the local profile's level, wins and ranking points together with the tournament id and
    /// capacity; the server answers with ON_JOIN_TOURNAMENT_SUCCESS or ON_JOIN_TOURNAMENT_FAILED.
    /// </summary>
    public void JoinToTournament(TournamentManager.CTournament tournament)
    {

        int _currentPlayerProfileIndex = GameManager.Instance._playerData.currentPlayerProfileIndex;
        TournamentJoinData tournamentJoinData = new TournamentJoinData
        {
            PLAYER_ID = Steamworks.SteamUser.GetSteamID().m_SteamID.ToString(),
            PLAYER_NAME = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerName,
            PROFILE_INDEX = _currentPlayerProfileIndex,
            TOURNAMENT_ID = tournament.id,
            PARTICIPANTS_MAX = tournament.participantMaximum,
            PLAYER_LEVEL = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLevel,
            TOURNAMENTS_WON = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerTournamentsWon,
            RANKING_POINTS = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRankingPoints,
        };

        string tournamentJoinDataJson = JsonUtility.ToJson(tournamentJoinData);
        EmitWithID("JOIN_TOURNAMENT", tournamentJoinDataJson);
    }

    void OnJoinTournamentFailed(string data)
    {      
        Debug.Log("B³¹d do³aczenia, limit uczestników");
    }

    /// <summary>
    /// The success payload is read as the bare tournament id.
    /// </summary>
    void OnJoinTournamentSuccess(string data)
    {
        Debug.Log("Do³aczenie do turnieju: " + data);

        int tournamentId;
        // Non-numeric text is ignored, and the id is appended without checking whether it is
        // already present.
        if (int.TryParse(data, out tournamentId)){
            TournamentManager.Instance.myTournamentsIds.Add(tournamentId);
        }
    }

    /// <summary>
    /// Requests every tournament the current profile has joined; OnGetTournamentJoinedIds replaces
    /// myTournamentsIds with the answer.
    /// </summary>
    public void GetTournamentJoinedIds()
    {
        int _currentPlayerProfileIndex = GameManager.Instance._playerData.currentPlayerProfileIndex;

        TournamentJoinData tournamentJoinData = new TournamentJoinData
        {
            PLAYER_ID = Steamworks.SteamUser.GetSteamID().m_SteamID.ToString(),
            PROFILE_INDEX = _currentPlayerProfileIndex,
  
        };

        string tournamentJoinDataJson = JsonUtility.ToJson(tournamentJoinData);
        EmitWithID("GET_JOINED_TOURNAMENT_IDS", tournamentJoinDataJson);
    }

    void OnGetTournamentJoinedIds(string data)
    {
        Debug.Log("OnGetTournamentJoinedIds: " + data);
        TournamentJoinedIdsData[] tournamentData = JsonHelper.FromJson<TournamentJoinedIdsData>(JsonHelper.fixJson(data));

        // Cleared before refilling, so an empty reply leaves no joined tournaments in the local
        // list.
        TournamentManager.Instance.myTournamentsIds.Clear();

        for (int i = 0; i < tournamentData.Length; i++)
        {
            TournamentManager.Instance.myTournamentsIds.Add(tournamentData[i].TOURNAMENT_ID);
        }
    }

    /// <summary>
    /// Flattens a CTournament and its invite list into TournamentCreatorData. The int casts
    /// truncate the level range, so 5.9 becomes 5. OnCreateTournament handles the reply that
    /// carries the new id.
    /// </summary>
    public void CreateTournament(TournamentManager.CTournament tournament, List<TournamentManager.CInviteSend> invitePlayers)
    {
        int _currentPlayerProfileIndex = GameManager.Instance._playerData.currentPlayerProfileIndex;


        // ID is never assigned here, so it is sent with its default value, and the server's answer
        // supplies the real id.
        TournamentCreatorData tournamentData = new TournamentCreatorData
        {
            NAME = tournament.tournamentName,
            TYPE = tournament.tournamentType.ToString(),
            TYPE_PLAYER_TOURNAMENT = tournament.type.ToString(),
            TASK = tournament.tournamentTask.ToString(),
            METHOD = tournament.tournamentMethod.ToString(),
            MAP_ID = tournament.mapId,
            DURATION = tournament.duration,
            ENTRY_FEE = tournament.entryFee,
            PARTICIPANTS_MAX = tournament.participantMaximum,
            LEVEL_MIN = (int)tournament.levelRange.x,
            LEVEL_MAX = (int)tournament.levelRange.y,
            PLAYER_ID = Steamworks.SteamUser.GetSteamID().m_SteamID.ToString(),
            PLAYER_NAME = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerName,
            PROFILE_INDEX = _currentPlayerProfileIndex,

            INVITES = JsonHelper.ToJson(invitePlayers.ToArray()),
        };

        string tournamentDataJson = JsonUtility.ToJson(tournamentData);
        
        EmitWithID("CREATE_TOURNAMENT", tournamentDataJson);
    }

    /// <summary>
    /// The reply is read as the new tournament id; non-numeric text changes nothing.
    /// </summary>
    void OnCreateTournament(string data)
    {
        int tournamentId;
        if (int.TryParse(data, out tournamentId)){
            // -1 means no tournament id was assigned, so the creator state is left unchanged.
            if(tournamentId == -1) return;
            TournamentManager.Instance.currentCreatorTournament.id = tournamentId;

           
            // The id is stored on currentCreatorTournament either way; the creator screen is
            // notified only when one is loaded.
            TournamentPlayerCreator playerCreator =  FindObjectOfType<TournamentPlayerCreator>();
            if(playerCreator != null)
            {
                Debug.Log("Create tournament id:" + tournamentId);
                playerCreator.CreateSuccess();
            }
        }
    }

    /// <summary>
    /// Marks the local Steam user's active profile as ready in the given tournament.
    /// </summary>
    public void ReadyTournament(TournamentManager.CTournament tournament)
    {
        int _currentPlayerProfileIndex = GameManager.Instance._playerData.currentPlayerProfileIndex;

        TournamentJoinData tournamentJoinData = new TournamentJoinData
        {
            PLAYER_ID = Steamworks.SteamUser.GetSteamID().m_SteamID.ToString(),
            PROFILE_INDEX = _currentPlayerProfileIndex,
            TOURNAMENT_ID = tournament.id
        };

        string tournamentJoinDataJson = JsonUtility.ToJson(tournamentJoinData);
        EmitWithID("READY_TOURNAMENT", tournamentJoinDataJson);
    }

    /// <summary>
    /// Sends the same READY_TOURNAMENT event, but for the passed participant's id and profile
    /// rather than the local Steam user.
    /// </summary>
    public void AutoReadyTournament(TournamentManager.CTournament.TournamentParticipant participant, int tournament_id)
    {
        TournamentJoinData tournamentJoinData = new TournamentJoinData
        {
            PLAYER_ID = participant.playerId,
            PROFILE_INDEX = participant.profile_index,
            TOURNAMENT_ID = tournament_id
        };

        string tournamentJoinDataJson = JsonUtility.ToJson(tournamentJoinData);
        EmitWithID("READY_TOURNAMENT", tournamentJoinDataJson);
    }

    /// <summary>
    /// Only PLAYER_ID is set, so invites are requested per Steam account rather than per profile;
    /// the other fields are sent with their default values.
    /// </summary>
    public void GetTournamentInvites()
    {
        TournamentJoinData tournamentJoinData = new TournamentJoinData
        {
            PLAYER_ID = Steamworks.SteamUser.GetSteamID().m_SteamID.ToString(),
        };

        string tournamentJoinDataJson = JsonUtility.ToJson(tournamentJoinData);
        EmitWithID("GET_INVITES_TOURNAMENT", tournamentJoinDataJson);
    }

    /// <summary>
    /// Uses the same add-then-prune pass as OnGetTournaments, keyed on tournament id. Unseen
    /// invites are appended, invites missing from the reply are removed, and invites already
    /// present are left untouched.
    /// </summary>
    void OnGetTournamentInvites(string data)
    {
        TournamentInvitesData[] tournamentData = JsonHelper.FromJson<TournamentInvitesData>(JsonHelper.fixJson(data));
        
        for (int i = 0; i < tournamentData.Length; i++)
        {
            // Despite its name, this flag is true when the invite is already listed.
            bool isTournamentNew = false;
            for (int j = 0; j < TournamentManager.Instance.myTournamentInvites.Count; j++)
            {
                if (TournamentManager.Instance.myTournamentInvites[j].tournamentId == tournamentData[i].TOURNAMENT_ID)
                {
                    isTournamentNew = true;
                }
            }

            if (!isTournamentNew)
            {
                TournamentManager.CInvite tournament = new TournamentManager.CInvite();
                tournament.tournamentId = tournamentData[i].TOURNAMENT_ID;
                tournament.tournamentName = tournamentData[i].TOURNAMENT_NAME;
                tournament.playerSenderName = tournamentData[i].SEND_PLAYER_NAME;
                TournamentManager.Instance.myTournamentInvites.Add(tournament);
            }
        }
        // As in OnGetTournaments, j-- makes the loop check the element that moved into the removed
        // slot.
        for (int j = 0; j < TournamentManager.Instance.myTournamentInvites.Count; j++)
        {
            bool isTournamentExist = false;
            for (int i = 0; i < tournamentData.Length; i++)
            {
                if (TournamentManager.Instance.myTournamentInvites[j].tournamentId == tournamentData[i].TOURNAMENT_ID)
                {
                    isTournamentExist = true;
                }
            }
            if (!isTournamentExist)
            {
                TournamentManager.Instance.myTournamentInvites.Remove(TournamentManager.Instance.myTournamentInvites[j]);
                j--;
            }
        }

    }

    /// <summary>
    /// Asks the server to start the given tournament; the request carries only its id.
    /// </summary>
    public void StartPlayerTournament(int tournamentId)
    {
        TournamentJoinedIdsData tournamentJoinedIdsData = new TournamentJoinedIdsData
        {
            TOURNAMENT_ID = tournamentId,
        };

        string tournamentJoinDataJson = JsonUtility.ToJson(tournamentJoinedIdsData);
        EmitWithID("START_TOURNAMENT", tournamentJoinDataJson);
    }

    /// <summary>
    /// Each catch carries the tournament's TASK name and the map id; mapId is 0 when the caller
    /// omits it.
    /// </summary>
    public void TournamentSendFish(int fishId, float weight, TournamentManager.CTournament tournament, int mapId = 0)
    {
        TournamentFishData tournamentData = new TournamentFishData
        {

            TOURNAMENT_ID = tournament.id,
            PLAYER_ID = Steamworks.SteamUser.GetSteamID().m_SteamID.ToString(),
            PROFILE_INDEX = GameManager.Instance._playerData.currentPlayerProfileIndex,
            TASK = tournament.tournamentTask.ToString(),
            FISH_ID = fishId,
            FISH_WEIGHT = weight,
            MAP_ID = mapId,

        };

        string tournamentDataJson = JsonUtility.ToJson(tournamentData);
        EmitWithID("ADD_FISH_TOURNAMENT", tournamentDataJson);
    }

    /// <summary>
    /// Variant that takes a bare tournament id; TASK and MAP_ID are left at their default values.
    /// </summary>
    public void TournamentSendFishTESt(int fishId, float weight, int tournamentID) 
    {
        TournamentFishData tournamentData = new TournamentFishData
        {

            TOURNAMENT_ID = tournamentID,
            PLAYER_ID = Steamworks.SteamUser.GetSteamID().m_SteamID.ToString(),
            PROFILE_INDEX = GameManager.Instance._playerData.currentPlayerProfileIndex,
            FISH_ID = fishId,
            FISH_WEIGHT = weight,

        };
        string tournamentDataJson = JsonUtility.ToJson(tournamentData);
        EmitWithID("ADD_FISH_TOURNAMENT", tournamentDataJson);
    }
    /// <summary>
    /// Sends only the tournament id; the server's ON_GET_DELETE_TOURNAMENT event triggers
    /// OnGetTournamentDeleteByPlayer.
    /// </summary>
    public void DeletePlayerTournament(int tournamentId)
    {
        TournamentJoinedIdsData tournamentJoinedIdsData = new TournamentJoinedIdsData
        {
            TOURNAMENT_ID = tournamentId,
        };

        string tournamentJoinDataJson = JsonUtility.ToJson(tournamentJoinedIdsData);
        EmitWithID("DELETE_TOURNAMENT", tournamentJoinDataJson);
    }

    /// <summary>
    /// Ignores the payload. If a TournamentScene is loaded, it empties the local tournament list
    /// and calls ChangeType with the name of the current content type for the three types checked
    /// here; for any other type only the list is cleared.
    /// </summary>
    void OnGetTournamentDeleteByPlayer()
    {
        TournamentScene tournamentScene = FindObjectOfType<TournamentScene>();
        if(tournamentScene)
        {
            TournamentManager.Instance.tournaments.Clear();

            if(tournamentScene.currentTournamentContentType == TournamentManager.TournamentContentType.CreatorTournament)
            {
                tournamentScene.ChangeType("CreatorTournament");
            }
            if (tournamentScene.currentTournamentContentType == TournamentManager.TournamentContentType.MyTournaments)
            {
                tournamentScene.ChangeType("MyTournaments");
            }
            if (tournamentScene.currentTournamentContentType == TournamentManager.TournamentContentType.Players)
            {
                tournamentScene.ChangeType("Players");
            }
        }
    }

    /// <summary>
    /// One tournament row from ON_GET_TOURNAMENTS. TYPE, VISABLE_TYPE, TASK and METHOD must be
    /// exact enum member names, because OnGetTournaments parses them with Enum.Parse.
    /// </summary>
    [Serializable]
    class TournamentData
    {
        public int ID;
        public string NAME;
        public string TYPE;
        public string VISABLE_TYPE;

        public string TASK;
        public string METHOD;
        public int MAP_ID;
        public int DURATION; //MIN
        public int PARTICIPANTS_MAX;
        public int ENTRY_FEE;
        public int LEVEL_MIN;
        public int LEVEL_MAX;

        public string CREATOR_PLAYER_ID;
        public int CREATOR_PROFILE_INDEX;
        public string CREATOR_PLAYER_NAME;

        /// <summary>
        /// Combined with DURATION * 60 and serverTime to compute timeLeft, so TIME_START is treated
        /// in the same unit as serverTime.
        /// </summary>
        public long TIME_START;
        /// <summary>
        /// Copied unchanged into CTournament.timeToEnd, both for new tournaments and on every
        /// refresh.
        /// </summary>
        public int TIME_TO_END_S;
        public int TIME_CREATE_S;

    }

    /// <summary>
    /// One participant row. TOURNAMENT_ID selects the local tournament, and PLAYER_ID together with
    /// PROFILE_INDEX identifies the entry within it.
    /// </summary>
    [Serializable]
    class TournamentParticipantsData
    {
        public int ID;
        public int TOURNAMENT_ID;
        public string PLAYER_ID;
        public string PLAYER_NAME;
        public int PROFILE_INDEX;
        public int PLAYER_LEVEL;

        public int TOURNAMENTS_WON;
        public int RANKING_POINTS;

        public int BEST_FISH_ID;
        public float VALUE;

        public int JOINED_TIMELEFT;
        public string STATUS;
    }

    /// <summary>
    /// Shared request body for joining, listing joined ids, readying and fetching invites; each
    /// caller fills only some fields, and the rest are sent with their default values.
    /// </summary>
    [Serializable]
    class TournamentJoinData
    {
        public int TOURNAMENT_ID;
        public int PARTICIPANTS_MAX;

        public string PLAYER_ID;
        public string PLAYER_NAME;
        public int PROFILE_INDEX;
        public int PLAYER_LEVEL;

        public int TOURNAMENTS_WON;
        public int RANKING_POINTS;

    }

    /// <summary>
    /// Single-id body, used both to parse joined-id rows and to send START_TOURNAMENT and
    /// DELETE_TOURNAMENT.
    /// </summary>
    [Serializable]
    class TournamentJoinedIdsData
    {
        public int TOURNAMENT_ID;

    }
    /// <summary>
    /// Invite row; OnGetTournamentInvites copies only TOURNAMENT_ID, TOURNAMENT_NAME and
    /// SEND_PLAYER_NAME.
    /// </summary>
    [Serializable]
    class TournamentInvitesData
    {
        public int TOURNAMENT_ID;
        public string TOURNAMENT_NAME;

        public string PLAYER_ID;
        public string SEND_PLAYER_NAME;

    }
    /// <summary>
    /// Body for CREATE_TOURNAMENT. TYPE_PLAYER_TOURNAMENT is filled from CTournament.type, the same
    /// field that VISABLE_TYPE fills when tournaments come back.
    /// </summary>
    [Serializable]
    class TournamentCreatorData
    {
        public int ID;
        public string NAME;
        public string TYPE;
        public string TYPE_PLAYER_TOURNAMENT;

        public string TASK;
        public string METHOD;
        public int MAP_ID;
        public int DURATION; //MIN
        public int PARTICIPANTS_MAX;
        public int ENTRY_FEE;
        public int LEVEL_MIN;
        public int LEVEL_MAX;

        public string PLAYER_ID;
        public string PLAYER_NAME;
        public int PROFILE_INDEX;

        /// <summary>
        /// Already a JSON string, so it reaches the server as an escaped string inside the outer
        /// JSON, not as a nested array.
        /// </summary>
        public string INVITES;


    }

    /// <summary>
    /// Body for ADD_FISH_TOURNAMENT, filled by both TournamentSendFish variants.
    /// </summary>
    [Serializable]
    class TournamentFishData
    {
        public int TOURNAMENT_ID;

        public string PLAYER_ID;
        public int PROFILE_INDEX;

        public string TASK;
        public int FISH_ID;
        public float FISH_WEIGHT;
        public int MAP_ID;
    }

    #endregion

    #region Api test

    /// <summary>
    /// Order matters, because StartAPITest advances the stage by integer value and wraps back to
    /// None after the last member.
    /// </summary>
    enum APITestStage
    {
        None,
        RewardsAndOwnRanking,
        ServerTime,
        OtherPlayersRanking,
        UpdatePlayerData,
        Tournaments_0
    }

    /// <summary>
    /// While true, the listeners that check this flag call TestServerResponse instead of their
    /// handlers, so rankings, tournaments, time, rewards and invites are not updated during a test.
    /// </summary>
    public bool apiTestRunning = false;
    APITestStage apiTestStage = APITestStage.None;

    /// <summary>
    /// Filled by TestServerResponse and by the timeout, and read by the test coroutine; only the
    /// latest reply is kept.
    /// </summary>
    bool testServerWasTimeout = false;
    string testServerEventNameLast = null;
    string testServerResponseLast = null;

    /// <summary>
    /// Records only the latest reply's event name and payload; earlier replies are overwritten.
    /// </summary>
    private void TestServerResponse(string eventName, string payload)
    {
        testServerEventNameLast = eventName;
        testServerResponseLast = payload;
    }

    /// <summary>
    /// Called before each test emit so that an earlier reply cannot be taken as the answer to the
    /// next request.
    /// </summary>
    void ResetResponse()
    {
        testServerWasTimeout = false;
        testServerEventNameLast = null;
        testServerResponseLast = null;
    }

    /// <summary>
    /// Waits up to 5 seconds of Time.time for a test reply. A true flag stops that event's arrival
    /// from ending the wait: with filterOut_Time true, an ON_GET_SERVER_TIME reply sets
    /// acceptResponse and the loop keeps yielding. Any other event name ends the wait with
    /// testServerWasTimeout still false.
    /// </summary>
    IEnumerator WaitForResponseOrTimeout(bool filterOut_Time = true, bool filterOut_Rewards = true, bool filterOut_Invites = true)
    {
        testServerWasTimeout = false;
        var timeout = 5.0f;
        var timeStart = Time.time;

        // Time.time is scaled, so the 5-second limit stretches with Time.timeScale and does not
        // run out while it is 0.
        while (Time.time - timeStart < timeout)
        {
            if (testServerEventNameLast != null) {
                var acceptResponse = false;
                if (filterOut_Time && testServerEventNameLast == "ON_GET_SERVER_TIME") acceptResponse = true;
                if (filterOut_Rewards && testServerEventNameLast == "ON_GET_REWARDS_OWN") acceptResponse = true;
                if (filterOut_Invites && testServerEventNameLast == "ON_GET_TOURNAMENT_INVITES") acceptResponse = true;
                // A skipped event name stays in testServerEventNameLast until the next reply
                // overwrites it, so each later frame checks it again and keeps waiting.
                if (!acceptResponse) yield break;
            }

            yield return null;
        }

        testServerWasTimeout = true;
    }

    /// <summary>
    /// Each call runs the next test stage and writes the results to uiText and to a file.
    /// </summary>
    public void StartAPITest(TextMeshProUGUI uiText)
    {
        // A call made while a test coroutine is running is ignored and does not advance the stage.
        if (apiTestRunning) return;

        // Advances one stage per call and wraps around. With six enum values, Tournaments_0 (5)
        // plus one is 6, and 6 % 6 gives None, which destroys the test panel instead of running a
        // test.
        apiTestStage = (APITestStage)(((int)apiTestStage + 1) % Enum.GetValues(typeof(APITestStage)).Length);
        if (apiTestStage == APITestStage.None)
        {
            Destroy(uiText.transform.parent.gameObject);
            return;
        }

        StartCoroutine(RunAPITest());
        // Local coroutine that captures uiText. It sets apiTestRunning first so that listeners
        // start diverting replies, then writes the socket status and a ping result before sending
        // the stage's requests.
        IEnumerator RunAPITest()
        {
            apiTestRunning = true;
            uiText.text = "";

            uiText.text += String.Format("Socket status: {0}\n", socket.Instance.Status);
            uiText.text += "Socket socket ID: " + socket.Instance.SocketID + "\n";
            uiText.text += "Socket address: " + socket.socketIOAddress + "\n";
            uiText.text += "\n//////////////////////////////////////////////////////////////////////////////\n\n";

            using (var pingSender = new System.Net.NetworkInformation.Ping())
            {
                // The host is the text before the first colon of socketIOAddress, so for a
                // host:port value only the host is pinged.
                var ipAddr = socket.socketIOAddress.Split(':')[0];
                try
                {
                    // Ping.Send is synchronous, so this frame waits for a reply or the ping
                    // timeout; a failure status or a thrown exception is written to the panel and
                    // the test continues.
                    var reply = pingSender.Send(ipAddr);
                    if (reply.Status == IPStatus.Success)
                        uiText.text += String.Format("Ping to {0} successful: Time={1}ms\n", reply.Address, reply.RoundtripTime);
                    else
                        uiText.text += String.Format("Ping to {0} failed: {1}\n", reply.Address, reply.Status);
                }
                catch (Exception e) {
                    uiText.text += $"Failed to ping {ipAddr}: {e.Message}\n";
                }
            }

            uiText.text += $"\n/////////////////////////////////////     API TEST STAGE: {apiTestStage}     /////////////////////////////////////////\n\n";

            if (apiTestStage == APITestStage.RewardsAndOwnRanking)
            {
                uiText.text += "\nEmitting event: GET_REWARDS_OWN\n";
                ResetResponse();
                GetOwnRewards();
                // The rewards filter is off here, so the ON_GET_REWARDS_OWN reply ends the wait,
                // while server time and invite replies are skipped.
                yield return WaitForResponseOrTimeout(true, false, true);

                if (!testServerWasTimeout) uiText.text += $"Received response for {testServerEventNameLast}: {testServerResponseLast}\n";
                else uiText.text += $"Response timeout\n";

                uiText.text += "\nEmitting event: GET_RANKINGS_OWN\n";
                ResetResponse();
                GetOwnRankingPosition();
                yield return WaitForResponseOrTimeout(true, true, true);

                if (!testServerWasTimeout) uiText.text += $"Received response for {testServerEventNameLast}: {testServerResponseLast}\n";
                else uiText.text += $"Response timeout\n";

                uiText.text += "\nEmitting event: GET_RANKINGS_LOCATION_OWN\n"; // only for a specific location/lake
                ResetResponse();
                GetOwnRankingPositionLocation(2);
                yield return WaitForResponseOrTimeout(true, true, true);

                if (!testServerWasTimeout) uiText.text += $"Received response for {testServerEventNameLast}: {testServerResponseLast}\n";
                else uiText.text += $"Response timeout\n";

                uiText.text += "\nEmitting event: ADD_FISH_TO_RANKINGS\n"; // add a fish that was caught to the rankings table
                // The list holds only 2, so Random.Range(0, 1) always returns index 0 and the
                // switch takes case 2: CharArctic, weight 1.2, 5 points.
                var locations = new List<int> { 2 };
                var locationId = locations[UnityEngine.Random.Range(0, locations.Count)];
                var fish = GameManager.FishSpecies.Perch;
                float weight = 1.0f;
                int points = 1;

                switch (locationId)
                {
                    case 0:
                        fish = GameManager.FishSpecies.Bluegill;
                        weight = 0.7966322f;
                        points = 4;
                        break;
                    case 1:
                        fish = GameManager.FishSpecies.Asp;
                        weight = 1.2f;
                        points = 5;
                        break;
                    case 2:
                        fish = GameManager.FishSpecies.CharArctic;
                        weight = 1.2f;
                        points = 5;
                        break;
                    case 3:
                        fish = GameManager.FishSpecies.Tench;
                        weight = 1.2f;
                        points = 5;
                        break;
                    case 4:
                        fish = GameManager.FishSpecies.Tench;
                        weight = 1.2f;
                        points = 5;
                        break;
                }

                uiText.text += String.Format("Fish: {0}     Weight: {1}     Points: {2}      Map ID: {3}\n", fish, weight, points, locationId);
                ResetResponse();
                AddFishToRankings(fish, weight, points, locationId);
                yield return WaitForResponseOrTimeout(true, true, true);

                if (!testServerWasTimeout) uiText.text += $"Received response for {testServerEventNameLast}: {testServerResponseLast}\n";
                else uiText.text += $"Response timeout\n";
            }

            if (apiTestStage == APITestStage.ServerTime)
            { 
                uiText.text += $"\nEmitting event: GET_TIME_FROM_SERVER\n";
                ResetResponse();
                RepeatTime();
                // The time filter is off, so the first ON_GET_SERVER_TIME reply ends the wait; the
                // once-a-second poll in Update can also be what supplies it.
                yield return WaitForResponseOrTimeout(false, true, true);

                if (!testServerWasTimeout) uiText.text += $"Received response for {testServerEventNameLast}: {testServerResponseLast}\n";
                else uiText.text += $"Response timeout\n";
            }

            if (apiTestStage == APITestStage.OtherPlayersRanking)
            {
                uiText.text += "\nEmitting event: GET_RANKINGS_PLAYERS\n";
                ResetResponse();
                GetRankingPlayers(15, 0);
                yield return WaitForResponseOrTimeout();

                if (!testServerWasTimeout) uiText.text += $"Received response for {testServerEventNameLast}: {testServerResponseLast}\n";
                else uiText.text += $"Response timeout\n";

                uiText.text += "\nEmitting event: GET_RANKINGS_LOCATION_PLAYERS\n";
                ResetResponse();
                GetRankingPlayersLocation(15, 0, 2);
                yield return WaitForResponseOrTimeout();

                if (!testServerWasTimeout) uiText.text += $"Received response for {testServerEventNameLast}: {testServerResponseLast}\n";
                else uiText.text += $"Response timeout\n";

                uiText.text += "\nEmitting event: GET_JOINED_TOURNAMENT_IDS\n";
                ResetResponse();
                GetTournamentJoinedIds();
                yield return WaitForResponseOrTimeout();

                if (!testServerWasTimeout) uiText.text += $"Received response for {testServerEventNameLast}: {testServerResponseLast}\n";
                else uiText.text += $"Response timeout\n";

                uiText.text += "\nEmitting event: GET_INVITES_TOURNAMENT\n";
                ResetResponse();
                GetTournamentInvites();
                // The invites filter is off, so the ON_GET_TOURNAMENT_INVITES reply counts as the
                // answer.
                yield return WaitForResponseOrTimeout(true, true, false);

                if (!testServerWasTimeout) uiText.text += $"Received response for {testServerEventNameLast}: {testServerResponseLast}\n";
                else uiText.text += $"Response timeout\n";
            }

            if (apiTestStage == APITestStage.UpdatePlayerData)
            {
                uiText.text += "\nEmitting event: UPDATE_PLAYER_DATA\n";
                ResetResponse();
                UpdatePlayerData();
                yield return WaitForResponseOrTimeout();

                if (!testServerWasTimeout) uiText.text += $"Received response for {testServerEventNameLast}: {testServerResponseLast}\n";
                else uiText.text += $"Response timeout\n";
            }

            if (apiTestStage == APITestStage.Tournaments_0)
            {
                uiText.text += "\nEmitting event: GET_TOURNAMENTS\n";
                ResetResponse();
                GetAllTournaments();
                yield return WaitForResponseOrTimeout();

                if (!testServerWasTimeout) uiText.text += $"Received response for {testServerEventNameLast}: {testServerResponseLast}\n";
                else uiText.text += $"Response timeout\n";
            }

            // Each stage writes its own file under persistentDataPath, and StreamWriter overwrites
            // the file from an earlier run of the same stage.
            var fileName = $"ServerAPITest_Stage_{apiTestStage}.txt";
            using (var outFile = new StreamWriter(Path.Combine(Application.persistentDataPath, fileName)))
            {
                outFile.Write(uiText.text);
            }

            // The DONE banner is appended after the file is written, so it appears on screen but
            // not in the file; apiTestRunning is cleared last, so listeners keep diverting replies
            // until then.
            yield return new WaitForSeconds(1);
            uiText.text += "\n/////////////////////////////////////     API TEST DONE     /////////////////////////////////////////\n\n";
            apiTestRunning = false;
        }
    }

    #endregion

 
    /// <summary>
    /// Rolling counter stamped into each object payload; it runs from 0 to 9999 and then wraps.
    /// </summary>
    private int socketEventID = 0;
    /// <summary>
    /// Sends every request except GetAllTournaments and the time poll; dataIsPlainText is passed
    /// through to the Firesplash Emit unchanged.
    /// </summary>
    private void EmitWithID(string eventName, string jsonData, bool dataIsPlainText = false)
    {
        string jsonDataId = jsonData;

        // We need to append the SOC_EV_ID to the JSON object payload for identification purposes
        // If the payload is invalid JSON (a number or a string), this operation will fail
        try {
            JObject jsonObj = JObject.Parse(jsonData);
            jsonObj["SOC_EV_ID"] = socketEventID;
            jsonDataId = jsonObj.ToString(Formatting.None);
        } catch {
            jsonDataId = jsonData;
        }

        socket.Instance.Emit(eventName, jsonDataId, dataIsPlainText);
        socketEventID++;
        // After an emit stamped 9999 the counter becomes 10000 and is reset to 0, so ids repeat
        // every 10000 emits.
        if (socketEventID >= 10000) socketEventID = 0;
    }

    /// <summary>
    /// Payload for UPDATE_PLAYER_DATA. JsonUtility writes public fields under these exact names, so
    /// renaming a field changes the key the server receives.
    /// </summary>
    [Serializable]
    public class PlayerData
    {

        public string PLAYER_ID;
        public string COUNTRY;
        public string PLAYER_NAME;
        public string PLAYER_PROFILE_NAME;
        public string GAME_VERSION;
        public int PROFILE_INDEX;
        public int PLAYER_LEVEL;
        public float PLAYER_CASH;
        public float TOTAL_FISH_WEIGHT;
        public int TOTAL_FISH;
    }

    /// <summary>
    /// Payload for ADD_FISH_TO_RANKINGS, reused through the rankingFishData field.
    /// </summary>
    class RankingFishData
    {
        public string PLAYER_ID;
        public string PLAYER_NAME;
        public int PROFILE_INDEX;
        public int POINTS;
        public int FISH_ID;
        public float FISH_WEIGHT;
        public string GAME_MODE;
        public int MAP_ID;
    }

    /// <summary>
    /// Range request for GET_RANKINGS_PLAYERS; the lowercase from and to are sent as written.
    /// </summary>
    class GetRankingsData
    {
        public int from;
        public int to;
        public string GAME_MODE;
    }

    /// <summary>
    /// One row of the players ranking reply, held in rankingPlayersData and shown by
    /// RankingManager.
    /// </summary>
    [Serializable]
    public class RankingPlayersData
    {
        public string PLAYER_ID;
        public string PLAYER_NAME;
        public int PROFILE_INDEX;
        public float TOTAL_FISH_WEIGHT;
        public int BEST_FISH_ID;
        public float BEST_FISH_WEIGHT;
        public int TOTAL_FISH;
        public int POINTS;
    }

    [Serializable]
    class RankingOwnData
    {
        public string PLAYER_ID;
        public int PROFILE_INDEX;
        public string GAME_MODE;
    }

    /// <summary>
    /// Own ranking reply: the same totals as a ranking row plus POSITION.
    /// </summary>
    [Serializable]
    public class GetRankingOwnData
    {

        public string PLAYER_ID;
        public string PLAYER_NAME;
        public int PROFILE_INDEX;
        public float TOTAL_FISH_WEIGHT;
        public int BEST_FISH_ID;
        public float BEST_FISH_WEIGHT;
        public int TOTAL_FISH;
        public int POINTS;

        public int POSITION;
    }

    /*location rankings*/

    [Serializable]
    public class PlayerLocationData
    {

        public string PLAYER_ID;
        public string COUNTRY;
        public string PLAYER_NAME;
        public string PLAYER_PROFILE_NAME;
        public string GAME_VERSION;
        public int PROFILE_INDEX;
        public int PLAYER_LEVEL;
        public float PLAYER_CASH;
        public float TOTAL_FISH_WEIGHT;
        public int TOTAL_FISH;
        public int LOCATION_ID;
    }
    /// <summary>
    /// Location range request; locationID selects the map and is sent under that camel-case name.
    /// </summary>
    class GetRankingsLocationData
    {
        public int from;
        public int to;
        public string GAME_MODE;
        public int locationID;
    }

    /// <summary>
    /// Location ranking row; it adds MAP_ID to the fields of the global row.
    /// </summary>
    [Serializable]
    public class RankingPlayersLocationData
    {
        public string PLAYER_ID;
        public string PLAYER_NAME;
        public int PROFILE_INDEX;
        public float TOTAL_FISH_WEIGHT;
        public int BEST_FISH_ID;
        public float BEST_FISH_WEIGHT;
        public int TOTAL_FISH;
        public int POINTS;
        public int MAP_ID;
    }

    [Serializable]
    class RankingOwnLocationData
    {
        public string PLAYER_ID;
        public int PROFILE_INDEX;
        public string GAME_MODE;
        public int locationID;
    }
    /// <summary>
    /// Own ranking reply for one location: position, totals and MAP_ID.
    /// </summary>
    [Serializable]
    public class GetRankingOwnLocationData
    {

        public string PLAYER_ID;
        public string PLAYER_NAME;
        public int PROFILE_INDEX;
        public float TOTAL_FISH_WEIGHT;
        public int BEST_FISH_ID;
        public float BEST_FISH_WEIGHT;
        public int TOTAL_FISH;
        public int POINTS;
        public int POSITION;
        public int MAP_ID;
    }

    /*Reward*/
    [Serializable]
    class RewardOwnData
    {
        public string PLAYER_ID;
        public string PLAYER_NAME;
        public int PROFILE_INDEX;
    }
    /// <summary>
    /// Reward row kept in rewardsOwnData; REWARD_TYPE and REWARD are both kept as plain strings.
    /// </summary>
    [Serializable]
    public class GetRewardOwnData
    {
        public string REWARD_TYPE;
        public string REWARD;
    }
    [Serializable]
    public class PlayerChatData
    {
        public string PLAYER_ID;
        public string PLAYER_NAME;
        public string COUNTRY;
        public string LOCATION_ID;
    }

    /// <summary>
    /// Chat room record filled from a room reply. PlayerReconnect checks its ID, and ChatDisconnect
    /// resets ID, LOCATION_ID and PLAYERS.
    /// </summary>
    [Serializable]
    public class GetPlayerChatRoomData
    {
        public string ID;
        public string LOCATION_ID;
        public string PLAYERS;
        public int MAX_PLAYERS;
    }
    /// <summary>
    /// Rejoin body; ReJoinToChat copies ROOM_ID and LOCATION_ID from getPlayerChatRoomData.
    /// </summary>
    [Serializable]
    public class ReconnectPlayerData
    {
        public string PLAYER_ID;
        public string PLAYER_NAME;
        public string COUNTRY;
        public string ROOM_ID;
        public string LOCATION_ID;
    }
    /// <summary>
    /// Chat message body, used both for outgoing text and for parsing room and join messages.
    /// </summary>
    [Serializable]
    public class Message
    {
        public string MESSAGE_TYPE;
        public string PLAYER_ID;
        public string PLAYER_NAME;
        public string COUNTRY;
        public string LOCATION_ID;
        public string MESSAGE;
    }
    /// <summary>
    /// Catch notice carrying a player's fish id and weight.
    /// </summary>
    [Serializable]
    public class FishMessage
    {
        public string PLAYER_ID;
        public string PLAYER_NAME;
        public int FISH_ID;
        public float FISH_WEIGHT;
    }
}
